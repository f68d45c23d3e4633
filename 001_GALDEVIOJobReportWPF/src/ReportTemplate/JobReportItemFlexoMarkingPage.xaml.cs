using System.Windows.Controls;

namespace GALDEVIO.JobReportWPF.ReportTemplate
{
    /// <summary>
    /// Print page with the relief/gravure, marking and inlay data of one job object.
    /// The DataContext is a JobReportVM made for this page.
    /// </summary>
    public partial class JobReportItemFlexoMarkingPage : UserControl
    {
        public JobReportItemFlexoMarkingPage()
        {
            InitializeComponent();
        }
    }
}
