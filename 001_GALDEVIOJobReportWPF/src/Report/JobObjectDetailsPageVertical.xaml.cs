/*
 * Code-behind for a user control that fetches the report view model from the main window and then
 * loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.JobReportWPF.ViewModel;

namespace GALDEVIO.JobReportWPF.Report
{
    /// <summary>
    /// Interaction logic for JobObjectDetailsPageVertical.xaml
    /// </summary>
    public partial class JobObjectDetailsPageVertical : UserControl
    {
        private JobReportVM m_JobReportVM;
        public JobObjectDetailsPageVertical()
        {
            // The cast expects the application's main window to be a MainWindow, and it must
            // already exist when this control is created.
            MainWindow thisMainWindow = Application.Current.MainWindow as MainWindow;
            m_JobReportVM = thisMainWindow.GetJobReportsVM();

            InitializeComponent();
        }
    }
}
