namespace GALDEVIO.Zaldavex.OutputWPF
{
    using System;
    using System.Runtime.InteropServices;
    using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
    using System.Windows;
    using System.Windows.Interop;

    using CAMInterOpLib;
    using GALDEVIO.Zaldavex.BasicCLRLib;
    using GALDEVIO.Zaldavex.OutputWPF.View;
    using GALDEVIO.Zaldavex.OutputWPF.View.JobSpooling;
    using GALDEVIO.Zaldavex.OutputWPF.ProductionCalib.View;

    using TextMgrLib;

    /// <summary>
    /// The native host creates this class through COM by this fixed Guid. ClassInterfaceType.None
    /// exposes only IOutputWPFItf. Changing the Guid breaks existing registrations.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None),
    Guid("2BE40C38-7525-43AF-9422-FF2C1030355E"),
    ComVisible(true)]
    public class OutputWPFItf : IOutputWPFItf, IDisposable
    {
        /// <summary>
        /// Both dialogs are created on first use and reused for later calls.
        /// </summary>
        private OutputWPFDlg m_OutputDlg = null;
        private ProductionCalibWPFDlg m_ProdCalibDlg = null; 

        public OutputWPFItf()
        {
        }

        #region Disposal
        private bool m_boDisposed = false;
        private object m_DisposedLocker = new object();

        /// <summary>
        /// Only the production calibration view model is disposed. The output dialog is not touched
        /// here.
        /// </summary>
        protected void DisposeManagedResources()
        {
            // Disposing of ProdCalibDlg only
            if (this.m_ProdCalibDlg != null && this.m_ProdCalibDlg.ProductionCalibVM != null)
            {
                this.m_ProdCalibDlg.ProductionCalibVM.Dispose();
            }
        }

        protected void DisposeUnmanagedResources()
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // The lock and the flag make Dispose run its work once, even with concurrent calls.
            // Later calls do nothing.
            lock (m_DisposedLocker)
            {
                if (!this.m_boDisposed)
                {
                    if (disposing)
                        this.DisposeManagedResources();

                    this.DisposeUnmanagedResources();

                    this.m_boDisposed = true;
                }
            }
        }
        #endregion

        /// <summary>
        /// The constructor flag takes effect only when the dialog is first created. Later calls
        /// with a different flag reuse the existing dialog.
        /// </summary>
        public void ShowOutputWPFDlg(bool u_boIsProfessionalGUI, long u_hParentWnd, tagRECT u_rRect)
        {
            try
            {
                if (this.m_OutputDlg == null)
                {
                    this.m_OutputDlg = new OutputWPFDlg(!u_boIsProfessionalGUI);
                }

                this.m_OutputDlg.ShowOutputWPFDlg(u_boIsProfessionalGUI, u_hParentWnd, u_rRect);
            }
            catch (Exception p_exc)
            {
                // Every COM entry point passes its exceptions to
                // ZaldavexExceptions.ThrowExceptionAsSPAException and does not let them escape
                // unconverted.
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public void CloseOutputWPFDlg()
        {
            try
            {
                if (this.m_OutputDlg != null)
                {
                    this.m_OutputDlg.CloseOutputWPFDlg();
                }
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public bool IsClosed()
        {
            try
            {
                if (this.m_OutputDlg != null)
                {
                    return m_OutputDlg.IsClosed();
                }
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }

            // A dialog that was never shown is not reported as closed.
            return false;
        }

        public void SetViewModels(IJobStatusVM u_pJobStatusVM,
            IArrangerVM u_pArrangerVM, IDeviceVM u_pDeviceVM, IDeviceSettingsVM u_pDeviceSettingsVM,
            bool u_boIsAutoRelCalSupported, bool u_boIsPrintASupported)
        {
            try
            {
                if (this.m_OutputDlg == null)
                {
                    // If another IDeviceSettingsVM implementation is passed, the as-cast gives
                    // null and reading IsSmartGUI throws, which lands in the catch. The flag is
                    // ignored if ShowOutputWPFDlg already created the dialog.
                    this.m_OutputDlg = new OutputWPFDlg((u_pDeviceSettingsVM as DeviceSettingsVM).IsSmartGUI);
                }

                // Each as-cast passes null for any implementation other than these concrete view
                // models.
                this.m_OutputDlg.SetViewModels(u_pJobStatusVM as JobStatusVM,
                u_pArrangerVM as ArrangerVM,
                u_pDeviceVM as DeviceVM,
                u_pDeviceSettingsVM as DeviceSettingsVM,
                u_boIsAutoRelCalSupported, u_boIsPrintASupported);
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public void GetWindowHandle(out long u_HWND)
        {
            // The caller gets 0 when no dialog exists.
            u_HWND = 0;

            try
            {
                if (this.m_OutputDlg != null)
                {
                    this.m_OutputDlg.GetWindowHandle(out u_HWND);
                }
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public void ShowPolicyPage()
        {
            try
            {
                if (this.m_OutputDlg != null)
                {
                    this.m_OutputDlg.ShowPolicyPage();
                }
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public void ShowJobVersionSelectDlg(long u_hParentWnd,
            string[] u_pPaths, string[] u_pCreators, string[] u_pTimes,
            out string u_pstrPath, out sbyte u_pboCanceled)
        {
            // Init Out-Parameters...
            u_pstrPath = String.Empty;
            // Canceled is preset to 1, so an exception before the dialog returns reports a cancel.
            // The sbyte flags use 1 for true and 0 for false.
            u_pboCanceled = Convert.ToSByte(true);

            try
            {
                JobVersionSelectVM pVersionSelectVM = new JobVersionSelectVM();
                pVersionSelectVM.SetVersions(u_pPaths, u_pCreators, u_pTimes);

                pVersionSelectVM.ShowVersionSelectDlg((IntPtr)u_hParentWnd);
                Boolean boCanceled;
                pVersionSelectVM.GetResult(out u_pstrPath, out boCanceled);
                // The flag becomes 1 when the dialog was cancelled or nothing was selected.
                u_pboCanceled = Convert.ToSByte(boCanceled);
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public void ShowJob4000SelectDlg(long u_hParentWnd, string u_strHeaderFormat,
            string[] u_pJobRemarks, int[] u_pNrOfFilesInSubJob, string[] u_pSubJobFiles,
            out int u_pinSelectedJob)
        {
            // init out-parameters...
            u_pinSelectedJob = -1;

            // The value -1 stays unless the dialog writes a selection before any exception.
            try
            {
                SubJob4000SelectVM pSubJobSelectVM = new SubJob4000SelectVM();
                pSubJobSelectVM.SetSubJobs(u_strHeaderFormat, u_pJobRemarks, u_pNrOfFilesInSubJob, u_pSubJobFiles);

                pSubJobSelectVM.ShowSubJobSelectDlg((IntPtr)u_hParentWnd, out u_pinSelectedJob);
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public void ShowJobOrderNrChangeDlg(long u_hParentWnd, ref string u_strOrderNr,
            ref int u_inNrOfCopies, sbyte u_boShowNrOfCopies, out sbyte u_pboCanceled)
        {
            // init out-parameters...
            u_pboCanceled = Convert.ToSByte(true);

            try
            {
                JobOrderNumberChangeDlg pChangeDlg = new JobOrderNumberChangeDlg(u_strOrderNr, u_inNrOfCopies, Convert.ToBoolean(u_boShowNrOfCopies));

                Nullable<bool> boDlgRetVal = pChangeDlg.ShowDialog();

                // A null or false result leaves u_pboCanceled at 1 and both ref values as the
                // caller passed them.
                if (boDlgRetVal.HasValue)
                {
                    if (boDlgRetVal == true)
                    {
                        u_strOrderNr = pChangeDlg.OrderNr;
                        u_inNrOfCopies = pChangeDlg.NrOfCopies;

                        // OK button clicked :-)
                        u_pboCanceled = Convert.ToSByte(false);
                    }
                }
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public void ShowJobSpecialsConfirmationDlg(long u_hParentWnd,
            ref sbyte u_pboPowerOff, ref sbyte u_pboPowerOn, ref sbyte u_pboTestOutput,
            ref sbyte u_pboMeasurePrintform)
        {
            try
            {
                JobSpecialsConfirmationDlg pSpecials = new JobSpecialsConfirmationDlg();

                // Any nonzero sbyte reads as true. The values are written back as 1 or 0 only
                // after the dialog returns without throwing.
                Boolean boPowerOff = Convert.ToBoolean(u_pboPowerOff);
                Boolean boPowerOn = Convert.ToBoolean(u_pboPowerOn);
                Boolean boTestOutput = Convert.ToBoolean(u_pboTestOutput);
                Boolean boMeasurePrintform = Convert.ToBoolean(u_pboMeasurePrintform);

                pSpecials.ShowSpecialsDlg((IntPtr)u_hParentWnd,
                    ref boPowerOff, ref boPowerOn, ref boTestOutput, ref boMeasurePrintform);

                u_pboPowerOff = Convert.ToSByte(boPowerOff);
                u_pboPowerOn = Convert.ToSByte(boPowerOn);
                u_pboTestOutput = Convert.ToSByte(boTestOutput);
                u_pboMeasurePrintform = Convert.ToSByte(boMeasurePrintform);
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public void ShowPrintformMeasurementDlg(long u_hParentWnd, ref int u_inMeasureAlign,
            ref uint u_uiRows, ref double u_dbOffset, ref double u_dbTolerance,
            ref int u_inMode,
            ref sbyte u_boInformSMS, sbyte u_boSMSMessagingAllowed,
            double u_dbCrashSensorDist, double u_dbMaxScreenLength,
            out bool u_pboResult)
        {
            // The ref values are overwritten only on OK. On cancel or a closed window the caller
            // keeps its own values.
            u_pboResult = false;

            try
            {
                PrintformMeasurementParamsDlg pDlg = new PrintformMeasurementParamsDlg
                    ((IntPtr)u_hParentWnd,
                    u_inMeasureAlign, u_uiRows, u_dbOffset, u_dbTolerance,
                    u_inMode,
                    Convert.ToBoolean(u_boInformSMS),
                    Convert.ToBoolean(u_boSMSMessagingAllowed),
                    u_dbCrashSensorDist, u_dbMaxScreenLength);

                Nullable<bool> boDlgRetVal = pDlg.ShowDialog();

                if (boDlgRetVal.HasValue)
                {
                    if (boDlgRetVal == true)
                    {
                        u_pboResult = true;

                        u_inMeasureAlign = pDlg.Alignment;
                        u_uiRows = (uint)pDlg.NrOfRows;
                        u_dbOffset = pDlg.Offset;
                        u_dbTolerance = pDlg.Tolerance;
                        u_inMode = pDlg.Mode;
                        u_boInformSMS = Convert.ToSByte(pDlg.InformPerSMS);
                    }
                }
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        #region Production Calibration
        public void ShowProductionCalibWPFDlg(bool u_boIsProfessionalGUI, long u_hParentWnd)
        {
            try
            {
                if (this.m_ProdCalibDlg == null)
                {
                    this.m_ProdCalibDlg = new ProductionCalibWPFDlg();
                }

                m_ProdCalibDlg.ShowProductionCalibDlg((IntPtr)u_hParentWnd);
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public void CloseProductionCalibWPFDlg()
        {
            try
            {
                if (this.m_ProdCalibDlg != null)
                {
                    this.m_ProdCalibDlg.CloseProductionCalibDlg();
                }
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }

        public bool IsProdCalibDlgClosed()
        {
            try
            {
                if (this.m_ProdCalibDlg != null)
                {
                    return this.m_ProdCalibDlg.IsClosed;
                }
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }

            return false;
        }

        public void GetProdCalibWindowHandle(out long u_HWND)
        {
            u_HWND = 0;

            try
            {
                if (this.m_ProdCalibDlg != null)
                {
                    // Handle is IntPtr.Zero while the window has no HWND yet, so 0 is returned
                    // then.
                    WindowInteropHelper wndInteropHelper = new WindowInteropHelper(this.m_ProdCalibDlg);
                    u_HWND = (long)wndInteropHelper.Handle;
                }
            }
            catch (Exception p_exc)
            {
                ZaldavexExceptions.ThrowExceptionAsSPAException(p_exc);
            }
        }
        #endregion
    }
}
