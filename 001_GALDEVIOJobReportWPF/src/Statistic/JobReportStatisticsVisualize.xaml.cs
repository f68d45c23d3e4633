using GALDEVIO.JobReportWPF.JobChartDefines;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.JobReportWPF.ViewModel;
using GALDEVIO.JobReportWPF.JobReportsDefines;
using GALDEVIO.ModernUI.Windows.Navigation;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.JobReportWPF.Statistic
{
    //////////////////////////////////////////////////////////////////////////////////////////////
    /// <summary>
    /// Interaction logic for JobReportStatisticsVisualize.xaml
    /// </summary>
    //////////////////////////////////////////////////////////////////////////////////////////////
    public partial class JobReportStatisticsVisualize : UserControl, GALDEVIO.ModernUI.Windows.IContent 
    {
        private JobReportVM          m_JobReporteVM     = null;         /// <summary>ViewModel</summary>
        private bool                 m_boKeepContentsAlive = true;

        //////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// default constructor
        /// </summary>
        //////////////////////////////////////////////////////////////////////////////////////////
        public JobReportStatisticsVisualize()
        {
            InitializeComponent();
            // Requires the application's main window to be a MainWindow. The shared view model
            // comes from it and serves as the DataContext.
            MainWindow MainView = System.Windows.Application.Current.MainWindow as MainWindow;
            m_JobReporteVM = MainView.GetJobReportsVM();
            DataContext = m_JobReporteVM;
        }

        /// <summary>Called when the content is navigated to.</summary>
        /// <param name="e">Event data for the event.</param>
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        /// <summary>Called when the content is being navigated away from.</summary>
        /// <param name="e">Event data for the event.</param>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>Called when the content is navigating to.</summary>
        /// <param name="e">Event data for the event.</param>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // The parent must be a ModernFrame. Its KeepContentAlive value is saved and switched
            // off while this page is shown. OnNavigatingFrom puts the saved value back.
            ModernFrame Frame = this.Parent as ModernFrame;
            m_boKeepContentsAlive = Frame.KeepContentAlive;
            Frame.KeepContentAlive = false;
        }

        /// <summary>Called when the content is navigating from.</summary>
        /// <param name="e">Event data for the event.</param>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            ModernFrame Frame = this.Parent as ModernFrame;
            // Restores the value saved in OnNavigatedTo. Without a prior OnNavigatedTo, the
            // field's initial true is written.
            Frame.KeepContentAlive = m_boKeepContentsAlive;
        }
    }    
}
