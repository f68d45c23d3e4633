/*
 * A measurement page hosted in the main window binds its named elements to the main window's
 * device-settings, device and arranger view models. It also refuses to be navigated away from
 * while the job-status view model reports an active job. Unlike the constructor, the navigation
 * check tolerates a main window of another type.
 */
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using System.Windows;
using System.Windows.Controls;
using SPAF = GALDEVIO.Zaldavex.OutputWPF;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Measurement
{
    /// <summary>
    /// MeasureCircumferencePage.xaml 的交互逻辑
    /// </summary>
    public partial class MeasureCircumferencePage : Page, ModernUI.Windows.IContent
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public MeasureCircumferencePage()
        {
            // The cast yields null if the main window is not an OutputWPFDlg, and the bindings
            // below would then throw.
            SPAF.OutputWPFDlg parent = Application.Current.MainWindow as SPAF.OutputWPFDlg;
            InitializeComponent();
            Grid_DummyForDeviceSettingsVM.DataContext = parent.GetDeviceSettingsVM();
            // Descendants inherit this DataContext unless they set their own, as the next line
            // does.
            Page_MeasureCircumference.DataContext = parent.GetDeviceVM();
            DiameterTolerance_Dimension.DataContext = parent.GetArrangerVM();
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

            // The null-conditional call leaves vm null for another window type, so isActive stays
            // false and navigation is allowed.
            JobStatusVM vm = (Application.Current.MainWindow as SPAF.OutputWPFDlg)?.GetJobStatusVM();
            vm?.IsJobActive(out isActive); // 不允许正在打印或测量时切换接口页面
            // For example, while a measurement runs isActive is true, the navigation is cancelled
            // and the page stays.
            e.Cancel = isActive;
        }
    }
}
