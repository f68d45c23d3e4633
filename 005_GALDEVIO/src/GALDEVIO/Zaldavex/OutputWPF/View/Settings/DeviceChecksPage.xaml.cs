/*
 * Page showing the device checks, bound to the device settings view model. It reads the checks
 * from the device each time it is shown and writes nothing back.
 */
using Newtonsoft.Json;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using System.Windows;
using System.Windows.Controls;
namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    public partial class DeviceChecksPage : UserControl, IContent
    {
        public DeviceChecksPage()
        {
            InitializeComponent();

            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext =
                parentDlg.GetDeviceSettingsVM();

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        /// <summary>
        /// This is empty, so leaving the page sends nothing to the device.
        /// </summary>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            if (parentDlg != null)
            {
                parentDlg.GetDeviceSettingsVM().ReadChecksFromDevice(false);
            }
        }

        /// <summary>
        /// This is empty, so navigation away from this page is never cancelled.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {

        }
    }
}
