/*
 * Settings page for the device's configuration parameters, bound to the main window's device
 * settings view model. It reads the parameters on arrival and writes them when the page is left,
 * with no explicit apply. On a device with a CX9020, when the PLC address box loses focus, a bare
 * dotted four-part address is turned into a config URL.
 */
using Newtonsoft.Json;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
     public partial class ConfigureDevicePage : UserControl, IContent
    {
        public ConfigureDevicePage()
        {

            InitializeComponent();

            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext =
                parentDlg.GetDeviceSettingsVM();

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }
                
        private void PLCIPAddress_LostFocus(Object sender, System.Windows.RoutedEventArgs eventArgs)
        {
            string newPLCIPAddress = this.PLCEthIntIP_TextBox.Text;
            if(string.IsNullOrEmpty(newPLCIPAddress))
            {
                return;
            }
            else
            {
                OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;

                if(parentDlg != null)
                {
                    if(parentDlg.GetDeviceSettingsVM().HasCX9020)
                    {
                        Regex ipRegex = new Regex(@"^\d{1,3}\.\d{1,3}\.\d{1,3}\.\d{1,3}$");
                        bool containsHTTP = (newPLCIPAddress.IndexOf("http://", 0) != -1);
                        if (ipRegex.IsMatch(containsHTTP ? newPLCIPAddress.Substring(7) : newPLCIPAddress))
                        {
                            if (containsHTTP == false)
                                newPLCIPAddress = newPLCIPAddress.Insert(0, "http://");

                            if (newPLCIPAddress.IndexOf("/config") == -1)
                                newPLCIPAddress += "/config";
                        } 
                    }
                }
            }
            this.PLCEthIntIP_TextBox.Text = newPLCIPAddress;
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        /// <summary>
        /// The page has no apply of its own: leaving it writes its values to the device.
        /// </summary>
        public void OnNavigatedFrom(NavigationEventArgs e)
        {
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            if (parentDlg != null)
            {
                parentDlg.GetDeviceSettingsVM().WriteConfigureParameters();
            }
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            if (parentDlg != null)
            {
                parentDlg.GetDeviceSettingsVM().ReadConfigureParameters();
            }
        }

        /// <summary>
        /// This is empty, so leaving this page is never cancelled.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }
    }
}
