#pragma warning disable 1591

namespace CAMInterOpLib {
    using System;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Interface for WPF-Output-module.
    /// </summary>
    [ComImportAttribute()]
    [GuidAttribute("E05B5664-F2D5-44BB-A262-74B9F11F30A6")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IOutputWPFItf {
        
        /// <summary>
        ///Show Output-WPF window. <br />
        ///Input parameters: isProfessionalGUI, Top level window handle, window region. <br />
        ///Output parameters: –
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowOutputWPFDlg([InAttribute()] bool u_boIsProfessionalGUI, [InAttribute()] long u_hParentWnd, [InAttribute()] tagRECT u_Rect);
        
        /// <summary>
        ///Close Output-WPF window. <br />
        ///Input parameters: –<br />
        ///Output parameters: –
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CloseOutputWPFDlg();

        /// <summary>
        /// Check if an Output WPF dialog was closed. <br />
        /// Input parameters: - <br />
        /// Output parameters: True if the dialog is closed <br />
        /// If there was no Output WPF dialog shown, the method returns false
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool IsClosed();

        /// <summary>
        ///This function passes the pointers to the view models to the output WPF. <br />
        ///Input parameters: Pointers to view models. <br />
        ///Output parameters: –
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetViewModels([InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] IJobStatusVM u_pJobStatusVM, [InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] IArrangerVM u_pArrangerVM, [InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] IDeviceVM u_pDeviceVM, [InAttribute()] [MarshalAsAttribute(UnmanagedType.Interface)] IDeviceSettingsVM u_pDeviceSettingsVM, [InAttribute()] bool u_boIsAutoRelCalSupported, [InAttribute()] bool u_boIsPrintASupported);
        
        /// <summary>
        /// Get window handle of top level window at the end of the main routine. <br />
        /// Input parameters: – <br />
        /// Output parameters: Window handle
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetWindowHandle(out long u_pHWND);

        /// <summary>
        /// Show policy page<br />
        /// Input parameters: –<br />
        /// Output parameters: –
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowPolicyPage();

        /// <summary>
        /// Show job version selection dialog<br />
        /// Input parameters: Parent window handle<br />
        /// Input parameters: SAFEARRAY with paths <br />
        /// Input parameters: SAFEARRAY with creator names <br />
        /// Input parameters: SAFEARRAY with create times <br />
        /// Output parameters: Selected path <br />
        /// Output parameters: User Cancel
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowJobVersionSelectDlg([InAttribute()] long u_hParentWnd, [InAttribute()] [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] u_pPaths, [InAttribute()] [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] u_pCreators, [InAttribute()] [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] u_pTimes, [MarshalAsAttribute(UnmanagedType.BStr)] out string u_pstrPath, out sbyte u_pboCanceled);
        
        /// <summary>
        /// Show job 4000 selection dialog<br />
        /// Input parameters: Parent window handle<br />
        /// Input parameters: Header format of the job to select<br />
        /// Input parameters: Array of job-remarks of NRA4000 jobs<br />
        /// Input parameters: SafeArray with number of files in each sub job<br />
        /// Input parameters: SafeArray with sub job filenames<br />
        /// Output parameters: Selected job
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowJob4000SelectDlg([InAttribute()] long u_hParentWnd, [InAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] string u_bstrHeaderFormat, [InAttribute()] [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] u_pJobRemarks, [InAttribute()] [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_INT)] int[] u_pNrOfFilesInSubJob, [InAttribute()] [MarshalAsAttribute(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] u_pSubJobFiles, out int u_pinSelectedJob);
        
        /// <summary>
        /// Show order nr change dialog<br />
        /// Input parameters: Parent window handle<br />
        /// Input parameters/output parameters: Order number<br />
        /// Input parameters/output parameters: Number of copies<br />
        /// Input parameters: Flag shownrofcopies<br />
        /// Output parameters: User Cancel
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowJobOrderNrChangeDlg([InAttribute()] long u_hParentWnd, [InAttribute()] [OutAttribute()] [MarshalAsAttribute(UnmanagedType.BStr)] ref string u_bstrOrderNr, [InAttribute()] [OutAttribute()] ref int u_pinNrOfCopies, [InAttribute()] sbyte u_boShowNrOfCopies, out sbyte u_pboCanceled);
        
        /// <summary>
        /// Show job specials confirmation dialog<br />
        /// Input parameters: Parent window handle<br />
        /// Input parameters/output parameters: Flag power off after job<br />
        /// Input parameters/output parameters: Flag power on after job<br />
        /// Input parameters/output parameters: Flag test output<br />
        /// Input parameters/output parameters: Flag measure printform
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowJobSpecialsConfirmationDlg([InAttribute()] long u_hParentWnd, [InAttribute()] [OutAttribute()] ref sbyte u_pboPowerOff, [InAttribute()] [OutAttribute()] ref sbyte u_pboPowerOn, [InAttribute()] [OutAttribute()] ref sbyte u_pboTestOutput, [InAttribute()] [OutAttribute()] ref sbyte u_pboMeasurePrintform);
        
        /// <summary>
        /// Show printform measurement dialog<br />
        /// Input parameters: Parent window handle<br />
        /// Input parameters/output parameters: Measurement algorithm<br />
        /// Input parameters/output parameters: Number of rows<br />
        /// Input parameters/output parameters: Measurement offset<br />
        /// Input parameters/output parameters: Tolerance<br />
        /// Input parameters/output parameters: SPS-Mode<br />
        /// Input parameters/output parameters: Ask for sms information<br />
        /// Input parameters: Flag if sms messaging is allowed<br />
        /// Input parameters: Value of SPS-Sensor-Distance in mm<br />
        /// Input parameters: Value of max screen length in mm<br />
        /// Output parameters: Result of Dialog: True = CancelButton false = OKButton
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowPrintformMeasurementDlg([InAttribute()] long u_hParentWnd, [InAttribute()] [OutAttribute()] ref int u_pinMeasureAlign, [InAttribute()] [OutAttribute()] ref uint u_puiRows, [InAttribute()] [OutAttribute()] ref double u_pdbOffset, [InAttribute()] [OutAttribute()] ref double u_pdbTolerance, [InAttribute()] [OutAttribute()] ref int u_pinMode, [InAttribute()] [OutAttribute()] ref sbyte u_pboInformSMS, [InAttribute()] sbyte u_boSMSMessagingAllowed, [InAttribute()] double u_dbCrashSensorDist, [InAttribute()] double u_dbMaxScreenLength, out bool u_boResult);
        
        /// <summary>
        /// This function opens the production calibration WPF window. <br />
        /// Input parameters: isProfessionalGUI <br />
        /// Input parameters: Top level window handle<br />
        /// Output parameters: –
        /// </summary><remarks>Before this function is called, SetViewModels() must be called!</remarks>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ShowProductionCalibWPFDlg([InAttribute()] bool u_boIsProfessionalGUI, [InAttribute()] long u_hParentWnd);
        
        /// <summary>
        /// This function closes the production calibration WPF window. <br />
        /// Input parameters: –<br />
        /// Output parameters: –
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void CloseProductionCalibWPFDlg();

        /// <summary>
        /// Check if the production calibration WPF window was closed. <br />
        /// Input parameters: - <br />
        /// Output parameters: True if the window is closed <br />
        /// If there was no production calibration WPF window shown, the method returns false
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        bool IsProdCalibDlgClosed();

        /// <summary>
        /// Get window handle of top level window at the end of the main routine. <br />
        /// Input parameters: – <br />
        /// Output parameters: Window handle
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetProdCalibWindowHandle(out long u_pHWND);
    }
}
