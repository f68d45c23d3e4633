using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDEVIO.JobReportWPF.ViewModel;
using GALDEVIO.JobReportWPF.JobReportsDefines;
using GALDEVIO.ModernUI.Windows.Navigation;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.JobReportWPF.Statistic
{
    /// <summary>
    /// Interaction logic for JobReportStatisticSearch.xaml
    /// </summary>
    public partial class JobReportStatisticSearch : UserControl, GALDEVIO.ModernUI.Windows.IContent 
    {
        private JobReportVM        m_JobReporteVM  = null;
        
        public JobReportStatisticSearch()
        {
            // Requires the main window to be a MainWindow. The shared view model is taken before
            // the XAML loads.
            MainWindow MainView = System.Windows.Application.Current.MainWindow as MainWindow;
            m_JobReporteVM = MainView.GetJobReportsVM();
            InitializeComponent();           
        }


        private void OnKeyDown_Filter(object sender, KeyEventArgs e)
        {
            // The filter is applied on Return or when the box loses focus (its binding), not on each keystroke.
            if (e.Key == Key.Return)
            {
                m_JobReporteVM.StatisticSearchFilter = SearchFilterBox.Text;
            }
        }

        private void Button_X_Click(object sender, RoutedEventArgs e)
        {
            // Clears the filter in the view model and puts the cursor back in the box.
            m_JobReporteVM.StatisticSearchFilter = string.Empty;
            SearchFilterBox.Focus();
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
            // Marks statistics as the current main page before the chart data is refreshed.
            m_JobReporteVM.SelectedMainPage = EMainPageHelper.MainPage_Statistics;
            m_JobReporteVM.UpdateChartData();
        }

        /// <summary>Called when the content is navigating from.</summary>
        /// <param name="e">Event data for the event.</param>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }        
    }    
}
