/*
 * Hosts the calibration page: the constructor binds its panels to the device-settings and
 * job-status view models fetched from the main window, and navigating away is refused while a job
 * is active.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Navigation;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Measurement
{
    /// <summary>
    /// Interaktionslogik für CalibrateTestPatternPage.xaml
    /// </summary>
    public partial class CalibrateTestPatternPage : UserControl, IContent
    {
        public CalibrateTestPatternPage()
        {
            InitializeComponent();
            OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
            Grid_DummyForDeviceSettingsVM.DataContext = outputWPFDlg.GetDeviceSettingsVM();
            Panel_Job_Status.DataContext = outputWPFDlg.GetJobStatusVM();
            Panel_Job_Status_Measurement.DataContext = outputWPFDlg.GetJobStatusVM();
        }

        public void OnFragmentNavigation (FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom (NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo (NavigationEventArgs e)
        {
        }

        /// <summary>
        /// If the main window or its status view model is missing, the null-conditional call is
        /// skipped and boJobIsActive stays false, so navigation is allowed.
        /// </summary>
        public void OnNavigatingFrom (NavigatingCancelEventArgs e)
        {
            bool boJobIsActive = false;

            (Application.Current.MainWindow as OutputWPFDlg)?.GetJobStatusVM()?.IsJobActive(out boJobIsActive);
            e.Cancel = boJobIsActive;
        }

    }
}
