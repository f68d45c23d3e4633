/*
 * Modal OK/Cancel dialog bound to the main window's device settings view model, where a button
 * copies the live force sensor reading into the sensor value field.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows.Navigation;
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    public partial class CalibrateTailstockForceSensorDialog : ModernUI.Windows.Controls.ModernDialog
    {
        public CalibrateTailstockForceSensorDialog() : base(MessageBoxButton.OKCancel)
        {
            InitializeComponent();
          OutputWPFDlg parentDlg = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext =
                parentDlg.GetDeviceSettingsVM();
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        private void AssignSensorValue_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // Copies the force field's current value into the sensor value field, so the present
            // reading can be taken over without retyping it.
            this.FloatField_SensorValue.Value = this.FloatField_ForceSensor.Value;
        }
    }
}
