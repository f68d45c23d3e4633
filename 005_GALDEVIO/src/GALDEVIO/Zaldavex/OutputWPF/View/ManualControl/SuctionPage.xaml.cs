/*
 * A manual control page for a suction test. It binds its root element to the main window's device
 * view model and asks that view model to stop suction whenever the user navigates away from the
 * page. The remaining content-interface callbacks are empty.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using GALDEVIO.ModernUI.Windows.Navigation;
using FragmentNavigationEventArgs = GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs;
using NavigationEventArgs = GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs;
using NavigatingCancelEventArgs = GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs;

namespace GALDEVIO.Zaldavex.OutputWPF.View.ManualControl
{
    /// <summary>
    /// Interaction logic for SuctionPage.xaml
    /// </summary>
    public partial class SuctionPage : Page , GALDEVIO.ModernUI.Windows.IContent
    {
        public SuctionPage()
        {
            OutputWPFDlg l_Main = Application.Current.MainWindow as OutputWPFDlg;
            // Page_SuctionTest only exists after InitializeComponent, so the data context is
            // assigned afterwards.
            InitializeComponent();
            Page_SuctionTest.DataContext = l_Main.GetDeviceVM();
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
        /// Suction is stopped while leaving the page, before the next page is shown; the stop is
        /// skipped when the main window is not an OutputWPFDlg.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            OutputWPFDlg l_Main = Application.Current.MainWindow as OutputWPFDlg;
            if (l_Main != null)
            {
                l_Main.GetDeviceVM().SetStopSuction();
            }
        }
    }
}
