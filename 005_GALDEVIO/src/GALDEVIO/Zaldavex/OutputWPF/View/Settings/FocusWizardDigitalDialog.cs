/*
 * Shows the digital focus wizard as a dialog and wires its controls to several view models that
 * the main window provides. The constructor gives each part of the dialog its data source, then
 * builds the multi-bindings for the start, continue and close buttons in code. Only after that
 * does it ask the device view model to read the focus test pattern data. Closing the dialog
 * notifies the callback that was passed in.
 */
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    public partial class FocusWizardDigitalDialog : ModernDialog
    {
        /// <summary>
        /// Callback handed in by the creator; when it is null, OnClose does nothing.
        /// </summary>
        private IDeviceSettingsVMCallback m_pCallback;

        public FocusWizardDigitalDialog(IDeviceSettingsVMCallback u_pCallback, bool u_boFocusAdjustableByZAxis)
           : base()
        {
            m_pCallback = u_pCallback;

            // Must run before any named element such as Grid_DummyForDeviceSettingsVM is touched,
            // because those fields are only set here.
            InitializeComponent();

            // The main window must be an OutputWPFDlg, because pMainApp is used below without a
            // null check.
            OutputWPFDlg pMainApp = (Application.Current.MainWindow as OutputWPFDlg);
            Grid_DummyForDeviceSettingsVM.DataContext = pMainApp.GetDeviceSettingsVM();

            // The dialog itself takes the device view model, so its XAML bindings resolve there
            // unless a child element is given a data context of its own, as the grid, the continue
            // button and the job panel are.
            this.DataContext = pMainApp.GetDeviceVM();

            Button_ContinueJob.DataContext = pMainApp.GetJobStatusVM();

            // One enabled rule is shared by both job buttons. It takes JobStartPossible from the
            // job status view model and ValidRetainer and VariableRetainerConfirmed from the
            // arranger view model, and passes them to the AND-named converter.
            MultiBinding IsEnabledMultiBinding = new MultiBinding();
            IsEnabledMultiBinding.Converter = new MultiBoolToBool_AND_Converter();
            IsEnabledMultiBinding.Bindings.Add(new Binding("JobStartPossible") { Source = pMainApp.GetJobStatusVM() });
            IsEnabledMultiBinding.Bindings.Add(new Binding("ValidRetainer") { Source = pMainApp.GetArrangerVM() });
            IsEnabledMultiBinding.Bindings.Add(new Binding("VariableRetainerConfirmed") { Source = pMainApp.GetArrangerVM() });

            // The start button gets DisplayContinueJob negated and the continue button gets it
            // unchanged, so the two buttons always receive opposite inputs: with
            // DisplayContinueJob true, the start button's converter sees false and the continue
            // button's converter sees true.
            MultiBinding StartVisibilityMultiBinding = new MultiBinding();
            StartVisibilityMultiBinding.Converter = new MultiBooleanToVisibilityConverter();
            StartVisibilityMultiBinding.Bindings.Add(new Binding("DisplayContinueJob") { Source = pMainApp.GetJobStatusVM(),
               Converter = new BoolNegateConverter() });
            StartVisibilityMultiBinding.Bindings.Add(new Binding("DisplayContinueJob") { Source = pMainApp.GetJobStatusVM(),
               Converter = new BoolNegateConverter() });
            Button_StartJob.SetBinding(Button.VisibilityProperty, StartVisibilityMultiBinding);

            Button_StartJob.SetBinding(Button.IsEnabledProperty, IsEnabledMultiBinding);

            MultiBinding ContinueVisibilityMultiBinding = new MultiBinding();
            ContinueVisibilityMultiBinding.Converter = new MultiBooleanToVisibilityConverter();
            ContinueVisibilityMultiBinding.Bindings.Add(new Binding("DisplayContinueJob") { Source = pMainApp.GetJobStatusVM() });
            ContinueVisibilityMultiBinding.Bindings.Add(new Binding("DisplayContinueJob") { Source = pMainApp.GetJobStatusVM() });
            Button_ContinueJob.SetBinding(Button.VisibilityProperty, ContinueVisibilityMultiBinding);

            Button_ContinueJob.SetBinding(Button.IsEnabledProperty, IsEnabledMultiBinding);

            // MachineActionActive is negated, so while a device action runs the close button's
            // converter receives false inputs.
            MultiBinding CloseEnabledMultiBinding = new MultiBinding();
            CloseEnabledMultiBinding.Converter = new MultiBoolToBool_AND_Converter();
            CloseEnabledMultiBinding.Bindings.Add(new Binding("MachineActionActive")
            {
                Source = pMainApp.GetDeviceVM(),
                Converter = new BoolNegateConverter()
            });
            CloseEnabledMultiBinding.Bindings.Add(new Binding("MachineActionActive")
            {
                Source = pMainApp.GetDeviceVM(),
                Converter = new BoolNegateConverter()
            });

            this.SetBinding(ModernDialog.CloseButtonEnabledProperty, CloseEnabledMultiBinding);

            Panel_Job_Status.DataContext = pMainApp.GetJobStatusVM();

            // Runs after every data context and binding above is in place, so it covers all of
            // them.
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);

            // Reads the focus data last, once the bindings are live, passing on the Z-axis flag
            // given to the constructor.
            pMainApp.GetDeviceVM().ReadFocusTestPatternDigitalData(u_boFocusAdjustableByZAxis);
        }

        /// <summary>
        /// Fires for every close that reaches OnClose; nothing here checks how the dialog was
        /// closed.
        /// </summary>
        protected override void OnClose()
        {
            if (m_pCallback != null)
            {
                m_pCallback.OnFocusWizardDigitalDialogOK();
            }
        }
    }
}
