/*
 * Code-behind for the simmer settings page, bound to the device settings view model of the main
 * window. Each navigation to the page reads the laser power parameters again, and the other
 * navigation callbacks do nothing.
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
    /// Interaktionslogik für SimmerSettingsPage.xaml
    /// </summary>
    public partial class SimmerSettingsPage : UserControl, IContent
        {
        #region Construction
        public SimmerSettingsPage()
            {
            InitializeComponent();
            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            // Requires the main window to be an OutputWPFDlg when the page is constructed, while
            // the navigation handler checks for null.
            this.DataContext = zTheMainWindow.GetDeviceSettingsVM();

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
            }

        #endregion Construction


        #region Operations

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
                // Runs on every navigation to the page, not once in the constructor, so each
                // return to the page repeats the read.
                zTheMainWindow.GetDeviceSettingsVM().ReadLaserPowerParameters();
                }
            }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
            { }
        #endregion

       #endregion Operations
        }
    }
