/*
 * Settings page for the device's counters, bound to the device settings view model. It reads the
 * counter settings from the device each time it is shown.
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
    public partial class CounterSettingsPage : UserControl, IContent
    {
        public CounterSettingsPage()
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
        /// Unlike the channel, configure and cooling pages, leaving this page writes nothing back
        /// to the device.
        /// </summary>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            if (parentDlg != null)
            {
                // The read happens only when the main window is an OutputWPFDlg; otherwise the
                // page keeps whatever values it already shows.
                parentDlg.GetDeviceSettingsVM().ReadCounterSettingsFromDevice(false);
            }
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {

        }
    }
}
