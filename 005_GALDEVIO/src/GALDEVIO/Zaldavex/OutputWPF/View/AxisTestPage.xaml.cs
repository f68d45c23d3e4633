/*
 * Binds the axis test page to the main window's shared device view model, and a separate grid to
 * the main window's device settings view model.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for AxisTestPage.xaml
    /// </summary>
    public partial class AxisTestPage : Page
    {
        private DeviceVM m_OutputDeviceVM;

        public AxisTestPage()
        {
            OutputWPFDlg dlg = (System.Windows.Application.Current.MainWindow as OutputWPFDlg);
            m_OutputDeviceVM = dlg.GetDeviceVM();

            InitializeComponent();

            // Both named elements exist only after InitializeComponent, so the view models are
            // assigned after it.
            Grid_DummyForDeviceSettingsVM.DataContext = dlg.GetDeviceSettingsVM();
            this.Page_AxisTest.DataContext = m_OutputDeviceVM;
        }
    }
}
