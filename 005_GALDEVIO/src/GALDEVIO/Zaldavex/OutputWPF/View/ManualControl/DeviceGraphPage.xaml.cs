/*
 * A navigation page that shows device graph data. It binds its root element to the device view
 * model taken from the main window. Each time the page is navigated to, it asks that view model to
 * read the graph data again. The other navigation callbacks required by the content interface do
 * nothing.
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
    /// Interaktionslogik für DeviceGraphPage.xaml
    /// </summary>
    public partial class DeviceGraphPage : Page, GALDEVIO.ModernUI.Windows.IContent
    {
        /// <summary>
        /// The device view model obtained from the main window when the page is built; it is used
        /// only as the page's data context.
        /// </summary>
        private OutputWPF.ViewModel.DeviceVM m_OutputDeviceVM;
        /// <summary>
        /// Initializes a new instance of the <see cref="DeviceGraphPage"/> class.
        /// </summary>
        public DeviceGraphPage()
        {
            OutputWPFDlg l_Main = Application.Current.MainWindow as OutputWPFDlg;


            m_OutputDeviceVM = l_Main.GetDeviceVM();
            // InitializeComponent creates Page_DeviceGraph, so it must run before the data context
            // is assigned.
            InitializeComponent();
                        
            Page_DeviceGraph.DataContext = m_OutputDeviceVM;
        }
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        /// <summary>
        /// Runs on every arrival at the page, so graph data is reloaded on each visit; nothing is
        /// read when the main window is not an OutputWPFDlg.
        /// </summary>
        public void OnNavigatedTo(NavigationEventArgs e)
        {
            
            OutputWPFDlg l_Main = Application.Current.MainWindow as OutputWPFDlg;
            if (l_Main != null)
            {
                l_Main.GetDeviceVM().ReadOnflyDeviceGraphData();
            }


        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }
    }
}
