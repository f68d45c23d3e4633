/*
 * Binds the X-axis move page to the shared device view model. On each arrival it refreshes that
 * view model's right-sensor flags from the device settings. Because the refresh runs on every
 * OnNavigatedTo, settings changed while the page was away take effect when it is shown again.
 */
using System.Windows;
using System.Windows.Controls;

using System.Windows.Threading;

using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for MoveAxisXPage.xaml
    /// </summary>
    public partial class MoveAxisXPage : Page, GALDEVIO.ModernUI.Windows.IContent
    {
        private DeviceVM m_OutputDeviceVM;

        public MoveAxisXPage()
        {
            OutputWPFDlg dlg = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
            m_OutputDeviceVM = dlg.GetDeviceVM();

            InitializeComponent();
            this.Page_Move.DataContext = m_OutputDeviceVM;
        }

        #region IContent implementation

        public void OnFragmentNavigation(GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            OutputWPFDlg dlg = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
            if (dlg != null)
            {
            // The enabled flag is the inverse of the settings' disable flag:
            // AxisX_DisableSensorRight true gives IsXRightSensorEnabled false, and false gives
            // true.
            dlg.GetDeviceVM().IsXRightSensorEnabled = (!dlg.GetDeviceSettingsVM().GetAxisParameters.AxisX_DisableSensorRight);
            // Whether the right sensor is treated as a pre-end sensor follows the configuration's
            // SupportsPreEndSensor.
            dlg.GetDeviceVM().IsXRightSensorPreEndSensor = dlg.GetDeviceSettingsVM().GetConfiguration.SupportsPreEndSensor;
            }
        }

        public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }

        #endregion
    }
}
