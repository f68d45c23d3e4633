using System.Windows;
using System.Windows.Controls;
// für Collections
using System.ComponentModel;

// interne Glue Implemtierung
using GALDEVIO.JobReportWPF.ViewModel;
using GALDEVIO.JobReportWPF.JobReportsDefines;

// DataLib classen
using ConstDef;

namespace GALDEVIO.JobReportWPF.Report
{
    public partial class JobOutputDetailsPage : UserControl
    {
        // zentrale Datenhaltung des JobReportView
        private JobReportVM m_JobReporteVM = null;

        public JobOutputDetailsPage()
        {
            // The view model is skipped at design time because the main window is not the
            // application's MainWindow there.
            if (DesignerProperties.GetIsInDesignMode(this) == false)
            {
                // abholen der zentralen Datenhaltung des JobReportView
                MainWindow thisMainWindow = (Application.Current.MainWindow as MainWindow);
                // Keeps the shared view model for this page, although nothing in this file reads
                // it.
                m_JobReporteVM = thisMainWindow.GetJobReportsVM();
            }

            InitializeComponent();
        }
    }
}
