namespace GALDEVIO.Zaldavex.OutputWPF
{
    using System;
    using System.Windows;
    using GALDEVIO.ModernUI.Windows.Controls;

    using CAMInterOpLib;

    using GALDEVIO.Zaldavex.OutputWPF.ViewModel.Settings;
    using GALDEVIO.Zaldavex.BasicCLRLib;

    /// <summary>
    /// The LEX power-sensor test window; the host drives it through ILEXPowerSensorDlg.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(true),
    System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None),
    System.Runtime.InteropServices.Guid("5C0B7E2D-3F4A-4B8E-9D61-2A7F0C3E8B14")]
    public partial class LEXPowerSensorView : ILEXPowerSensorDlg
    {
        private LEXPowerSensorVM m_LEXPowerSensViewModel = null;
        private ITestSelfCalibrationSensorDlgCB m_LEXPowerSensorCalibDlgCB = null;

        public LEXPowerSensorView()
            : base()
        {
            this.InitializeComponent();

            this.m_LEXPowerSensViewModel = new LEXPowerSensorVM(true);
            this.DataContext = this.m_LEXPowerSensViewModel;

            // This runs after DataContext is set, so the validations attach to bindings that
            // already have their source.
            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }

        public void ShowWPF(Window u_wndParent,
            ITestSelfCalibrationSensorDlgCB u_pPowerSensorCalibCB,
            ICAMOutputModule u_pCAMOutputModule)
        {
            this.m_LEXPowerSensViewModel.SetViewModel(u_pCAMOutputModule);
            this.m_LEXPowerSensViewModel.IsSmartGUI = true;

            this.m_LEXPowerSensorCalibDlgCB = u_pPowerSensorCalibCB;

            this.ShowInTaskbar = false;
            this.Owner = u_wndParent;
            this.Show();

            // The test starts only after Show, so the window is visible while the test runs.
            this.m_LEXPowerSensViewModel.StartSensorTest();
        }

        #region ILEXPowerSensorDlg
        public void ShowUI(IntPtr u_hParentWnd, bool u_boIsSmartGUI,
            ITestSelfCalibrationSensorDlgCB u_pPowerSensorCalibCB,
            ICAMOutputModule u_pCAMOutputModule)
        {
            this.m_LEXPowerSensViewModel.SetViewModel(u_pCAMOutputModule);
            this.m_LEXPowerSensViewModel.IsSmartGUI = u_boIsSmartGUI;

            this.m_LEXPowerSensorCalibDlgCB = u_pPowerSensorCalibCB;

            this.ShowInTaskbar = false;
            if (u_hParentWnd != IntPtr.Zero)
            {
                System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
                helper.Owner = u_hParentWnd;
            }
            this.Show();

            this.m_LEXPowerSensViewModel.StartSensorTest();
        }

        /// <summary>
        /// The view model is the callback the host feeds with ideal and measured sensor values.
        /// </summary>
        public void GetLEXPowerSensorCalibItf(out ITestSelfCalibrationSensorCB u_pLEXPowerSensorCalib)
        {
            u_pLEXPowerSensorCalib = this.m_LEXPowerSensViewModel;
        }
        #endregion

        public void HideUI()
        {
            // Close raises Closed, which runs Window_Closed. That handler already calls
            // StopSensorTest, so StopSensorTest runs twice on this path and must tolerate a
            // repeat. Dispose comes last.
            this.Close();

            this.m_LEXPowerSensViewModel.StopSensorTest();
            this.m_LEXPowerSensViewModel.Dispose();
        }

        private void Window_Closed(Object sender, EventArgs e)
        {
            // This is an event handler, so errors are shown to the user instead of being thrown
            // into the dispatcher.
            try
            {
                this.m_LEXPowerSensViewModel.StopSensorTest();

                // The callback is null if the window closes before ShowWPF has set it.
                if (this.m_LEXPowerSensorCalibDlgCB != null)
                {
                    this.m_LEXPowerSensorCalibDlgCB.AbortPowerSensorTest();
                }
            }
            catch (Exception p_exc)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(p_exc));
            }
        }
    }
}
