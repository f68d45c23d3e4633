/*
 * Code-behind for a self calibration page whose device status panel is bound to the device view
 * model of the main window. The constructor needs that window to be an OutputWPFDlg.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.CAMCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
    {
    /// <summary>
    /// Interaction logic for SelfCalibrationAOMPage.xaml
    /// </summary>
    public partial class SelfCalibrationAOMPage : UserControl
        {
        #region Attributes
        #endregion Attributes
        #region Construction
        public SelfCalibrationAOMPage()
            {
            InitializeComponent();
            OutputWPFDlg zTheMainWindow = Application.Current.MainWindow as OutputWPFDlg;
            // Only the status panel gets a data context here.
            Panel_DeviceStatus.DataContext = zTheMainWindow.GetDeviceVM();
            }
        #endregion Construction
        }
    }
