/*
 * Settings page whose controls bind to the device settings view model, except the device combo
 * box, which binds to the device view model. Each time the page is navigated to, it re-reads the
 * general settings. The other navigation hooks are empty.
 */
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    public partial class GeneralSettingsPage : UserControl, GALDEVIO.ModernUI.Windows.IContent
    {
        public GeneralSettingsPage()
        {
            InitializeComponent();

            OutputWPFDlg pMainApp = (Application.Current.MainWindow as OutputWPFDlg);
            this.DataContext = pMainApp.GetDeviceSettingsVM();
            // The device choice is the job editor's, which the device view model holds.
            Device_Combo.DataContext = pMainApp.GetDeviceVM();

            // Placed after both data contexts are assigned, so the combo box binding is covered
            // too.
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        public void OnFragmentNavigation(GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
            OutputWPFDlg pMainApp = (Application.Current.MainWindow as OutputWPFDlg);
            // Navigation can arrive when the main window is not an OutputWPFDlg; in that case the
            // read is skipped.
            if (pMainApp != null)
            {
                pMainApp.GetDeviceSettingsVM().ReadGeneralSettings();
            }
        }

        public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
        }
    }
}
