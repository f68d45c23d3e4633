/*
 * Fetches the shared view model from the main window and tells its scope measurement part when
 * this page is opened and when it is left.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

namespace LORVEVIK.CAMServiceToolWPF.Views {
    /// <summary>
    /// Interaktionslogik für ScopeMeasurementPage.xaml
    /// </summary>
    public partial class ScopeMeasurementPage : Page, IContent {
        private CAMServiceToolVM m_CAMServiceToolVM;

        /// <summary>
        /// Requires the application's main window to be a MainWindow; the view model is read before
        /// InitializeComponent runs.
        /// </summary>
        public ScopeMeasurementPage() {
            //Die Daten nach der 1. Verwendung halten
            MainWindow pMainWindow = Application.Current.MainWindow as MainWindow;
            m_CAMServiceToolVM = pMainWindow.GetCAMServiceToolVM();
            InitializeComponent();
        }

        public void OnFragmentNavigation(FragmentNavigationEventArgs e) {}

        public void OnNavigatedFrom(NavigationEventArgs e) {}

        public void OnNavigatedTo(NavigationEventArgs e) {
            m_CAMServiceToolVM.ScopeMeasurement.PageOpened();
        }

        /// <summary>
        /// PageClosed is called as soon as leaving begins, before the navigation completes.
        /// </summary>
        public void OnNavigatingFrom(NavigatingCancelEventArgs e) {
            m_CAMServiceToolVM.ScopeMeasurement.PageClosed();
        }
    }
}
