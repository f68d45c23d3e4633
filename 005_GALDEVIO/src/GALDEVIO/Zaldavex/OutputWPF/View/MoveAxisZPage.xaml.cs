/*
 * Provides the page for moving the Z axis. It takes the device view model from the main window and
 * binds the head-move control to it. Each time the page is navigated to, it sets the front-sensor
 * flag from the axis settings.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using GALDEVIO.ModernUI.Windows.Controls;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{

    public partial class MoveAxisZPage : Page, IContent
    {

        public MoveAxisZPage()
        {
            // The page and the main window share one device view model instance, and this
            // constructor expects the main window to be an OutputWPFDlg.
            OutputWPFDlg wnd = Application.Current.MainWindow as OutputWPFDlg;
            m_OutputDeviceVM = wnd.GetDeviceVM();

            InitializeComponent();

            Page_HeadMove.DataContext = m_OutputDeviceVM;
        }

        #region IContent Member
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            OutputWPFDlg wnd = Application.Current.MainWindow as OutputWPFDlg;
            if (wnd != null)
            {
                // Read again on every arrival, so a sensor change made in the settings shows here.
                // AxisZ_DisableSensorRight true gives IsZFrontSensorEnabled false, and false gives
                // true.
                wnd.GetDeviceVM().IsZFrontSensorEnabled = !wnd.GetDeviceSettingsVM().GetAxisParameters.AxisZ_DisableSensorRight;
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }
        #endregion

        DeviceVM m_OutputDeviceVM;

    }
}
