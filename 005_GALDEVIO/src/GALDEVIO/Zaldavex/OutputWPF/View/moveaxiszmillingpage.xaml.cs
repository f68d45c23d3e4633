/*
 * Page whose controls bind to the main window's shared DeviceVM through its Page_HeadMove element.
 * Its IContent navigation callbacks do nothing, so the page keeps no navigation state.
 */
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for MoveAxisZMillingPage.xaml
    /// </summary>
    public partial class MoveAxisZMillingPage : Page, IContent
    {
        GALDEVIO.Zaldavex.OutputWPF.ViewModel.DeviceVM m_OutputDeviceVM;

        public MoveAxisZMillingPage()
        {
            // Get DataContext
            OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;
            // The main window must be an OutputWPFDlg, or dlg is null and this line throws.
            // Page_HeadMove exists only after InitializeComponent, so its DataContext is set
            // afterwards.
            this.m_OutputDeviceVM = dlg.GetDeviceVM();

            InitializeComponent();

            // Set the DataContext depending on OnMode
            this.Page_HeadMove.DataContext = this.m_OutputDeviceVM;
        }

        #region IContent Members

        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
        }
        #endregion
    }
}
