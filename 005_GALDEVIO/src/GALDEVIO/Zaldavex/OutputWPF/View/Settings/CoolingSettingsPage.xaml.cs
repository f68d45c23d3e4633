/*
 * Settings page for the chiller, bound to the device settings view model. Three temperature gauges
 * and their text blocks are bound to the device view model to show live readings. Settings are
 * read from the device on arrival and written back once the page has been left.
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
    public partial class CoolingSettingsPage : UserControl, IContent
    {
        

        public CoolingSettingsPage()
        {
            InitializeComponent();

            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext =
                parentDlg.GetDeviceSettingsVM();

            // The actual temperatures come from the device view model rather than the page's
            // settings context, so each gauge and each text block is given that view model
            // separately.
            ActualTemp1_Gauge.DataContext = parentDlg.GetDeviceVM();
            ActualTemp1_TextBlock.DataContext = parentDlg.GetDeviceVM();
            ActualTemp2_Gauge.DataContext = parentDlg.GetDeviceVM();
            ActualTemp2_TextBlock.DataContext = parentDlg.GetDeviceVM();
            ActualTemp3_Gauge.DataContext = parentDlg.GetDeviceVM();
            ActualTemp3_TextBlock.DataContext = parentDlg.GetDeviceVM();

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        /// <summary>
        /// The page has no apply of its own: leaving it writes the chiller settings.
        /// </summary>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            if (parentDlg != null)
            {
                parentDlg.GetDeviceSettingsVM().WriteCoolingSettingsToDevice();
            }
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            if (parentDlg != null)
            {
                parentDlg.GetDeviceSettingsVM().ReadCoolingSettingsFromDevice(false);
            }
        }

        /// <summary>
        /// This is empty, so the page can always be left and the write in OnNavigatedFrom follows.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {

        }
    }
}
