using System;
using System.Windows;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for AutoPowerOn.xaml
    /// </summary>
    public partial class AutoPowerOn : ModernDialog
    {
        private DeviceSettingsVM m_DeviceSettingsVM;
        /// <summary>
        /// The power-on schedule as the device holds it; OnOK writes the chosen days back into it.
        /// </summary>
        private CAMDeviceLib._StructPowerOn m_PowerOnDetails;

        public AutoPowerOn() : base((MessageBoxButton?)null)
        {
            InitializeComponent();

            // Application.Current.MainWindow must be an OutputWPFDlg, or the next line throws.
            OutputWPFDlg wpfDlg = (Application.Current.MainWindow as OutputWPFDlg);
            this.DataContext = wpfDlg.GetArrangerVM();
            // The device values are read before the bindings are refreshed, so validation runs on
            // them.
            wpfDlg.GetArrangerVM().ReadAutoPowerOnOffPropertiesFromDevice();
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);

            // The day check boxes start with the days stored on the device.
            m_DeviceSettingsVM = wpfDlg.GetDeviceSettingsVM();
            sbyte sbAllowPowerOff, sbAllowPowerOn, sbAutoPowerOff, sbAutoPowerOn;
            m_DeviceSettingsVM.GetAutoPowerOffOnValuesAndDetails(out sbAllowPowerOff, out sbAllowPowerOn, out sbAutoPowerOff, out sbAutoPowerOn, out m_PowerOnDetails);
            CheckBox_Mon.IsChecked = m_PowerOnDetails.Mon.boIsActivated != 0;
            CheckBox_Tue.IsChecked = m_PowerOnDetails.Tue.boIsActivated != 0;
            CheckBox_Wed.IsChecked = m_PowerOnDetails.Wed.boIsActivated != 0;
            CheckBox_Thu.IsChecked = m_PowerOnDetails.Thu.boIsActivated != 0;
            CheckBox_Fri.IsChecked = m_PowerOnDetails.Fri.boIsActivated != 0;
            CheckBox_Sat.IsChecked = m_PowerOnDetails.Sat.boIsActivated != 0;
            CheckBox_Sun.IsChecked = m_PowerOnDetails.Sun.boIsActivated != 0;
        }

        /// <summary>
        /// Gets whether the user has enabled the auto power-on/off mode.
        /// </summary>
        /// <returns></returns>
        public bool? IsAutoPowerOnActivated()
        {
            return CheckBox_AutoPowerOn.IsChecked;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // The caller reads the schedule back from the device after the dialog closes
            // (DeviceSettingsVM.AutoPowerOff), so the chosen days are written to it here.
            m_PowerOnDetails.Mon.boIsActivated = Convert.ToSByte(CheckBox_Mon.IsChecked == true);
            m_PowerOnDetails.Tue.boIsActivated = Convert.ToSByte(CheckBox_Tue.IsChecked == true);
            m_PowerOnDetails.Wed.boIsActivated = Convert.ToSByte(CheckBox_Wed.IsChecked == true);
            m_PowerOnDetails.Thu.boIsActivated = Convert.ToSByte(CheckBox_Thu.IsChecked == true);
            m_PowerOnDetails.Fri.boIsActivated = Convert.ToSByte(CheckBox_Fri.IsChecked == true);
            m_PowerOnDetails.Sat.boIsActivated = Convert.ToSByte(CheckBox_Sat.IsChecked == true);
            m_PowerOnDetails.Sun.boIsActivated = Convert.ToSByte(CheckBox_Sun.IsChecked == true);
            m_DeviceSettingsVM.SetAutoPowerOffOnDetails(m_PowerOnDetails);
            // Setting DialogResult closes a dialog shown with ShowDialog.
            this.DialogResult = true;
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
