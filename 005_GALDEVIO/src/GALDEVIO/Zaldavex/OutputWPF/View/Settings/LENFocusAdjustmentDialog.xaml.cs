/*
 * Shows a lens focus adjustment dialog and reports the user's choice through an optional callback.
 * The controls bind to the device settings, device and job status view models taken from the main
 * window. The constructor sets up the data contexts and builds enable bindings for OK and Cancel
 * from the device state. OK reports true, while Cancel and the OnClose override report false.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    /// <summary>
    /// Interaction logic for LENFocusAdjustment.xaml
    /// </summary>
    public partial class LENFocusAdjustmentDialog : ModernDialog
    {
        /// <summary>
        /// May be null; every report checks it before calling it.
        /// </summary>
        IDeviceSettingsVMCallback m_pCallback;

        public LENFocusAdjustmentDialog(IDeviceSettingsVMCallback u_pCallback) : base(null)
        {
            m_pCallback = u_pCallback;

            InitializeComponent();
            // The main window must be an OutputWPFDlg, since all the data contexts and binding
            // sources below come from its view models.
            OutputWPFDlg dlg = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext = dlg.GetDeviceSettingsVM();
            StopButton.DataContext = dlg.GetDeviceVM();
            DeviceStatus_Panel.DataContext = dlg.GetDeviceVM();
            Panel_Job_Status.DataContext = dlg.GetJobStatusVM();

            // OK's IsEnabled combines IsServiceAccess with the negated MachineActionActive through
            // the AND converter, so it depends on both service access and an idle machine.
            MultiBinding IsEnabledMultiBinding = new MultiBinding();
            IsEnabledMultiBinding.Converter = new MultiBoolToBool_AND_Converter();
            IsEnabledMultiBinding.Bindings.Add(new System.Windows.Data.Binding("IsServiceAccess") { Source = dlg.GetDeviceVM() });
            IsEnabledMultiBinding.Bindings.Add(new System.Windows.Data.Binding("MachineActionActive") { Source = dlg.GetDeviceVM(), Converter = new BoolNegateConverter() });
            Button_OK.SetBinding(Button.IsEnabledProperty, IsEnabledMultiBinding);

            // Cancel's IsEnabled depends only on the negated MachineActionActive, without the
            // service access check.
            MultiBinding IsEnabledMultiBinding2 = new MultiBinding();
            IsEnabledMultiBinding2.Converter = new MultiBoolToBool_AND_Converter();
            IsEnabledMultiBinding2.Bindings.Add(new System.Windows.Data.Binding("MachineActionActive") { Source = dlg.GetDeviceVM(), Converter = new BoolNegateConverter() });
            IsEnabledMultiBinding2.Bindings.Add(new System.Windows.Data.Binding("MachineActionActive") { Source = dlg.GetDeviceVM(), Converter = new BoolNegateConverter() });
            Button_Cancel.SetBinding(Button.IsEnabledProperty, IsEnabledMultiBinding2);

            // Runs after every data context and binding is in place, so the refresh sees their
            // sources.
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // The dialog closes before the callback receives the result.
            Close();

            if (m_pCallback != null)
                m_pCallback.OnLENFocusAdjustmentDialogOK(true);
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            Close();

            if (m_pCallback != null)
                m_pCallback.OnLENFocusAdjustmentDialogOK(false);
        }

        protected override void OnClose()
        {
            if (m_pCallback != null)
                m_pCallback.OnLENFocusAdjustmentDialogOK(false);
        }
    }
}
