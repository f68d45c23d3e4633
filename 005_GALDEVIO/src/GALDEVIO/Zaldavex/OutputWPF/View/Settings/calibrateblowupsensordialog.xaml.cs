/*
 * OK/Cancel dialog that uses the device settings view model from the main window as its
 * DataContext. It refreshes all child bindings so their exception-based validations run at once.
 * One button copies the pressure sensor field's value into the sensor value field.
 */
using System.Windows;
using System.Windows.Controls;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    /// <summary>
    /// Interaction logic for CalibrateBlowUpSensorDialog.xaml
    /// </summary>
    public partial class CalibrateBlowUpSensorDialog : ModernDialog
    {
        public CalibrateBlowUpSensorDialog()
            : base(MessageBoxButton.OKCancel)
        {
            InitializeComponent();

            OutputWPFDlg wpfMain = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext = wpfMain.GetDeviceSettingsVM();
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        #region Events

        private void AssignSensorValue_Click(object sender, RoutedEventArgs e)
        {
            FloatField_SensorValue.Value = FloatField_PressureSensor.Value;
        }

        #endregion
    }
}
