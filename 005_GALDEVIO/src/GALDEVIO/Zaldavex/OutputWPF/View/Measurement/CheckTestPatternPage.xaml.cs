/*
 * A measurement view hosted in the main window takes its view models from that window and blocks
 * navigation away while a job is active. The constructor binds the named panels to the
 * device-settings and job-status view models. The navigation hook asks the job-status view model
 * whether a job is running and cancels the navigation if so.
 */
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using System.Windows;
using System.Windows.Controls;
using SPAF = GALDEVIO.Zaldavex.OutputWPF;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Measurement
{
    /// <summary>
    /// CheckTestPatternPage.xaml 的交互逻辑
    /// </summary>
    public partial class CheckTestPatternPage : UserControl, ModernUI.Windows.IContent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CheckTestPatternPage()
        {
            // Must run before the next lines, because the named elements only exist once the XAML
            // is loaded.
            InitializeComponent();
            // Requires the main window to be an OutputWPFDlg; otherwise parent is null and the
            // next line throws.
            SPAF.OutputWPFDlg parent = Application.Current.MainWindow as SPAF.OutputWPFDlg;
            Grid_DummyForDeviceSettingsVM.DataContext = parent.GetDeviceSettingsVM();
            // Both job-status panels are bound to whatever GetJobStatusVM returns.
            Panel_Job_Status.DataContext = parent.GetJobStatusVM();

            Panel_Job_Status_Measurement.DataContext = parent.GetJobStatusVM();
        }

        /// <summary>
        /// Interface realized function
        /// </summary>
        /// <param name="e"></param>
        public void OnFragmentNavigation(ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
        }

        /// <summary>
        /// Interface realized function
        /// </summary>
        /// <param name="e"></param>
        public void OnNavigatedFrom(ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Interface realized function
        /// </summary>
        /// <param name="e"></param>
        public void OnNavigatedTo(ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Interface realized function
        /// </summary>
        /// <param name="e"></param>
        public void OnNavigatingFrom(ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            bool isActive = false;
            // No null check after the cast, so a main window of another type throws here.
            JobStatusVM vm = (Application.Current.MainWindow as SPAF.OutputWPFDlg).GetJobStatusVM();
            // If vm is null, isActive stays false and navigation proceeds.
            vm?.IsJobActive(out isActive); // 不允许正在打印或测量时切换接口页面

            // Setting Cancel to true keeps the user on this page until the job ends.
            e.Cancel = isActive;
        }
    }
}
