/*
 * Code-behind for the skipping and milling settings page, bound to the device settings view model.
 * Each navigation to the page calls ReadSkipMillHooverSettingsFromDevice on that view model, and
 * the other navigation callbacks do nothing.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
    {
    /// <summary>
    /// Interaktionslogik für SkippingAndMillingSettingsPage.xaml
    /// </summary>
    public partial class SkippingAndMillingSettingsPage : UserControl, IContent
        {
        #region Constuction

        public SkippingAndMillingSettingsPage()
            {
            this.InitializeComponent();

            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext = zTheMainWindow.GetDeviceSettingsVM();

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
            }

        #endregion

        #region Operations

        #region IContent Members

        /// <summary>
        /// The ModernUI event argument types are written out in full because
        /// System.Windows.Navigation, which is also imported, declares types with the same names.
        /// </summary>
        public void OnFragmentNavigation(GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
            { }

        public void OnNavigatedFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
            {
            }

        public void OnNavigatedTo(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
            {
            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            // Skips the read when the main window is not an OutputWPFDlg, so navigation still
            // completes.
            if (zTheMainWindow != null)
                {
                zTheMainWindow.GetDeviceSettingsVM().ReadSkipMillHooverSettingsFromDevice();
                }
            }

        public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
            { }
        #endregion

        #endregion Operations

        }
    }
