/*
 * A manual control page for a UV exposer test. It binds its root element to the main window's
 * device view model and asks that view model to stop the UV exposer when the user navigates away
 * from the page. The other navigation callbacks are empty.
 */
using GALDEVIO.ModernUI.Windows.Navigation;
using FragmentNavigationEventArgs = GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs;
using NavigationEventArgs = GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs;
using NavigatingCancelEventArgs = GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

namespace GALDEVIO.Zaldavex.OutputWPF.View.ManualControl
{
    /// <summary>
    /// Interaction logic for UVExposerTestPage.xaml
    /// </summary>
    public partial class UVExposerTestPage : Page, GALDEVIO.ModernUI.Windows.IContent
    {
        public UVExposerTestPage()
        {
            OutputWPFDlg l_Main = Application.Current.MainWindow as OutputWPFDlg;
            // Page_UVExposerTest is created by InitializeComponent, so the data context can only
            // be set after it.
            InitializeComponent();
            Page_UVExposerTest.DataContext = l_Main.GetDeviceVM();
        }
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// The stop request is sent in the navigating-from callback, while the page is being left;
        /// it is skipped when the main window is not an OutputWPFDlg.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            OutputWPFDlg l_Main = Application.Current.MainWindow as OutputWPFDlg;
            if (l_Main != null)
            {
                l_Main.GetDeviceVM().SetStopUVExposer();
            }
        }
    }
}
