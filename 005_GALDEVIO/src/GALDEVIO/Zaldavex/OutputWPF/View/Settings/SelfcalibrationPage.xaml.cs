/*
 * Navigation code-behind for the self calibration page. Each navigation to it reads the self
 * calibration data through the device settings view model. Leaving is refused while a calibration,
 * a sensor test or a shot runs, or while the self calibration shoot dialog is open. Otherwise the
 * view model's self calibration and timers are stopped before the page goes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using FragmentNavigationEventArgs = GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs;
using NavigationEventArgs = GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs;
using NavigatingCancelEventArgs = GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
    {
    /// <summary>
    /// Interaction logic for SelfCalibrationPage.xaml
    /// </summary>
    public partial class SelfCalibrationPage : UserControl, IContent
        {
        #region Attributes
        #endregion Attributes

        #region Construction
        public SelfCalibrationPage()
            {
            InitializeComponent();

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
            }
        #endregion Construction


        #region Operation

        #region IContent Members

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
           { }

        public void OnNavigatedFrom(NavigationEventArgs e)
           { }

        public void OnNavigatedTo(NavigationEventArgs e)
            {
            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            if (zTheMainWindow != null)
                {
                zTheMainWindow.GetDeviceSettingsVM().ReadSelfCalibDataFromDevice(false,false);
                }
            }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
            {
            bool zboCalibRunning = false;
            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            // Without an OutputWPFDlg main window there is no view model, so the check below finds
            // nothing running and navigation goes ahead.
            DeviceSettingsVM zTheVM = (zTheMainWindow != null) ? zTheMainWindow.GetDeviceSettingsVM() : null;
            if (zTheVM != null)
                {
                zboCalibRunning = zTheVM.IsCalibrationActive || zTheVM.IsSensorTestActive || zTheVM.IsShooting || zTheVM.IsSelfCalibShootDlgOpen;
                }
            // Setting Cancel keeps the page shown; stopping is skipped in that case so the running
            // operation is not cut off.
            e.Cancel = zboCalibRunning;
            if(!zboCalibRunning)
                {
                if (zTheVM!=null)
                    {
                    // Called only once navigation away is allowed, so the calibration and its
                    // timers do not keep running after the page is left.
                    zTheVM.StopSelfCalibAndTimers();
                    }
                }
            }

        #endregion

        #endregion Operation
        }
    }
