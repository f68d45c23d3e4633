/*
 * Binds EVRARIA_EncoderTestPage to the main window's shared device view model, and tells the
 * device to stop the drum whenever navigation away from the page begins.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for EVRARIA_EncoderTestPage.xaml
    /// </summary>
    public partial class EVRARIA_EncoderTestPage : Page, GALDEVIO.ModernUI.Windows.IContent
    {
        private DeviceVM m_OutputDeviceVM;
        public EVRARIA_EncoderTestPage()
        {
            OutputWPFDlg dlg = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
            m_OutputDeviceVM = dlg.GetDeviceVM();

            InitializeComponent();
            // The named page element exists only after InitializeComponent, so the binding follows
            // it.
            this.Page_EVRARIAEncoderTest.DataContext = m_OutputDeviceVM;
        }

        #region IContent implementation

        public void OnFragmentNavigation(GALDEVIO.ModernUI.Windows.Navigation.FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(GALDEVIO.ModernUI.Windows.Navigation.NavigationEventArgs e)
        {
        }

        public void OnNavigatingFrom(GALDEVIO.ModernUI.Windows.Navigation.NavigatingCancelEventArgs e)
        {
            // The main window is looked up again here instead of using m_OutputDeviceVM. If the
            // main window is not an OutputWPFDlg, no stop is sent.
            OutputWPFDlg dlg = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
            if(dlg != null)
            {
                // Don´t forget to stop Drum when leaving this page!!!!
                dlg.GetDeviceVM().SetStopDrum();
            }
        }

        #endregion
    }
}
