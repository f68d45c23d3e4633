using System.Windows.Controls;

namespace GALDEVIO.JobReportWPF.ReportTemplate
{
    /// <summary>
    /// Print page with the object, output and raster data of one job object.
    /// The DataContext is a JobReportVM made for this page.
    /// </summary>
    public partial class JobReportItemOutputRasterPage : UserControl
    {
        public JobReportItemOutputRasterPage()
        {
            InitializeComponent();
        }
    }
}
