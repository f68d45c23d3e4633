using System.Windows.Controls;

namespace GALDEVIO.JobReportWPF.ReportTemplate
{
    /// <summary>
    /// Print page with the data of one job.
    /// The DataContext is a JobReportVM made for this page.
    /// </summary>
    public partial class JobReportItemMainPage : UserControl
    {
        public JobReportItemMainPage()
        {
            InitializeComponent();
        }
    }
}
