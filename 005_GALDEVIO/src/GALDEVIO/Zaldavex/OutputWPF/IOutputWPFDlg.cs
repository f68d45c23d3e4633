namespace GALDEVIO.Zaldavex.OutputWPF {
    using System.Runtime.InteropServices;
    using System;
    using System.Linq;
    using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
    
    
    /// <summary>
    /// This interface provides methods to show the communication
    /// dialog and to update.
    /// </summary>
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComVisible(true)]
    [Guid("7E5AB67C-0FB0-49B0-9E7E-BE8102CE5FD6")]
    public interface IOutputWPFDlg {
        
        #region void ShowOutputWPFDlg(bool,IntPtr,ref RECT)
        /// <summary>
        /// Shows the Output WPF window
        /// </summary>
        /// <param name="u_boIsProfessionalGUI" type="System.Boolean">
        ///   <para>ARION GUI Mode is Professional (1). If this is false then it's a pure GUI hence (0) </para>
        /// </param>
        /// <param name="u_hParentWnd" type="System.IntPtr">
        ///   <para>Parent window</para>
        /// </param>
        /// <param name="u_Rect" type="OutputWPF.RECT">
        ///   <para>Location and size in which the window will be displayed</para>
        /// </param>
        /// <returns>
        /// <para>void</para>
        /// </returns>
        void ShowOutputWPFDlg([In] bool u_boIsProfessionalGUI, [In] IntPtr u_hParentWnd, [In] [Optional] ref RECT u_Rect);
        #endregion ShowOutputWPFDlg(bool,IntPtr,ref RECT)
        #region void CloseOutputWPFDlg()
        /// <summary>
        /// Close the Output WPF Dialog
        /// </summary>
        /// <returns>
        /// <para>void</para>
        /// </returns>
        void CloseOutputWPFDlg();
        #endregion CloseOutputWPFDlg()
        #region bool IsClosed()
        /// <summary>
        /// Returns true, when the dialog is closed.
        /// </summary>
        [return: MarshalAs(UnmanagedType.I1)]
        bool IsClosed();
        #endregion IsClosed()
        #region void SetViewModels(JobStatusVM,ArrangerVM, DeviceVM,DeviceSettingsVM)
        /// <summary>
        /// Set the ViewModels to pass all necessary Information from native C++ part to WPF part
        /// </summary>
        /// <param name="u_rJobStatusVM" type="OutputWPF.ViewModel.JobStatusVM">
        ///   <para>View Model for the Job Status Display</para>
        /// </param>
        /// <param name="u_rArrangerVM" type="OutputWPF.ViewModel.ArrangerVM">
        ///   <para>View Model for the Arranger Display</para>
        /// </param>
        /// <param name="u_rDeviceVM" type="OutputWPF.ViewModel.DeviceVM">
        ///   <para>View Model for the Device Display</para>
        /// </param>
        /// <param name="u_rDeviceSettingsVM" type="OutputWPF.ViewModel.DeviceSettingsVM">
        ///   <para>View Model for the Device Settings</para>
        /// </param>
        /// <returns>
        /// <para>void</para>
        /// </returns>
        void SetViewModels([In] OutputWPF.ViewModel.JobStatusVM u_rJobStatusVM, [In] OutputWPF.ViewModel.ArrangerVM u_rArrangerVM, [In] OutputWPF.ViewModel.DeviceVM u_rDeviceVM, [In] OutputWPF.ViewModel.DeviceSettingsVM u_rDeviceSettingsVM);
        #endregion SetViewModels(JobStatusVM,ArrangerVM, DeviceVM,DeviceSettingsVM)
        #region void GetWindowHandle(out IntPtr)
        /// <summary>
        /// Gets the Window Handle of the Output  Window
        /// </summary>
        /// <param name="u_pHWND" type="System.IntPtr@">
        ///   <para>Window Handle</para>
        /// </param>
        /// <returns>
        /// <para>void</para>
        /// </returns>
        void GetWindowHandle(out IntPtr u_pHWND);
        #endregion GetWindowHandle(out IntPtr)
        #region void ShowPolicyPage()
        /// <summary>
        /// Shows the policy page
        /// </summary>
        void ShowPolicyPage();
        #endregion ShowPolicyPage()
        #region void ShowJobVersionSelectDlg(IntPtr,string*,string*,string*,out string,out bool)
        /// <summary>
        /// Shows the Select Job Version Dialog
        /// </summary>
        /// <param name="u_hParentWnd" type="System.IntPtr">
        ///   <para>Parent Window Handle of the Dialog</para>
        /// </param>
        /// <param name="u_pPaths" type="System.String[]">
        ///   <para>Paths to all saved jobs</para>
        /// </param>
        /// <param name="u_pCreators" type="System.String[]">
        ///   <para>Creator string of the saved jobs ( folder names )</para>
        /// </param>
        /// <param name="u_pTimes" type="System.String[]">
        ///   <para>Times string of the saved jobs (folder names)</para>
        /// </param>
        /// <param name="u_pstrPath" type="System.String@">
        ///   <para>Path to the button that was pressed </para>
        /// </param>
        /// <param name="u_pboCanceled" type="System.Boolean@">
        ///   <para>False if Cancel Button was pressed</para>
        /// </param>
        /// <returns>
        /// <para>void</para>
        /// </returns>
        void ShowJobVersionSelectDlg([In] IntPtr u_hParentWnd, [In] String[] u_pPaths, [In] String[] u_pCreators, [In] String[] u_pTimes, out String u_pstrPath, [MarshalAs(UnmanagedType.I1)] out bool u_pboCanceled);
        #endregion ShowJobVersionSelectDlg(IntPtr,string*,string*,string*,out string,out bool)
        #region void ShowJob4000SelectDlg(IntPtr,string,string*,int*,string*,out int)
        /// <summary>
        /// Shows the Creation and Status Display for Version Managed Jobs
        /// </summary>
        /// <param name="u_hParentWnd" type="System.IntPtr">
        ///   <para>Parent Window Handle of the Dialog</para>
        /// </param>
        /// <param name="u_strHeaderFormat" type="System.String">
        ///   <para>Format of the Header</para>
        /// </param>
        /// <param name="u_pJobRemarks" type="System.String[]">
        ///   <para>Jobremarks</para>
        /// </param>
        /// <param name="u_pNrOfFilesInSubJob" type="System.Int32[]">
        ///   <para>Number of Files in Subjob</para>
        /// </param>
        /// <param name="u_pSubJobFiles" type="System.String[]">
        ///   <para>Files that takes part of the jobremark</para>
        /// </param>
        /// <param name="u_pinSelectedJob" type="System.Int32@">
        ///   <para>Selected choice that was pressed</para>
        /// </param>
        /// <returns>
        /// <para>void</para>
        /// </returns>
        void ShowJob4000SelectDlg([In] IntPtr u_hParentWnd, [In] String u_strHeaderFormat, [In] String[] u_pJobRemarks, [In] int[] u_pNrOfFilesInSubJob, [In] String[] u_pSubJobFiles, [MarshalAs(UnmanagedType.I4)] out int u_pinSelectedJob);
        #endregion ShowJob4000SelectDlg(IntPtr,string,string*,int*,string*,out int)
        #region void ShowJobOrderNrChangeDlg(IntPtr,ref String,ref int,bool,out bool)
        /// <summary>
        /// Shows the Job Order No Change Dialog
        /// </summary>
        /// <param name="u_hParentWnd" type="System.IntPtr">
        ///   <para>Parent Window Handle</para>
        /// </param>
        /// <param name="u_strOrderNr" type="System.String@">
        ///   <para>Order no of the Job and the entered value in the change order no dialog</para>
        /// </param>
        /// <param name="u_inNrOfCopies" type="System.Int32@">
        ///   <para>Default Number of copies of the Job</para>
        /// </param>
        /// <param name="u_boShowNrOfCopies" type="System.Boolean">
        ///   <para>True if Number of Copies should be shown</para>
        /// </param>
        /// <param name="u_pboCanceled" type="System.Boolean@">
        ///   <para>False if Cancel Key has been pressed</para>
        /// </param>
        /// <returns>
        /// <para>void</para>
        /// </returns>
        void ShowJobOrderNrChangeDlg([In] IntPtr u_hParentWnd, [In] [Out] ref string u_strOrderNr, [MarshalAs(UnmanagedType.I4)] [In] [Out] ref int u_inNrOfCopies, [In] bool u_boShowNrOfCopies, [MarshalAs(UnmanagedType.I1)] out bool u_pboCanceled);
        #endregion ShowJobOrderNrChangeDlg(IntPtr,ref String,ref int,bool,out bool)
        #region void ShowJobSpecialsConfirmationDlg(IntPtr,bool*,int*,bool*,bool*, bool*)
        /// <summary>
        /// Shows the Job Specials Dialog
        /// </summary>
        /// <param name="u_hParentWnd" type="System.IntPtr">
        ///   <para>Parent Window Handle</para>
        /// </param>
        /// <param name="u_pboPowerOff" type="System.Boolean@">
        ///   <para>Power Off State</para>
        /// </param>
        /// <param name="u_pboPowerOn" type="System.Boolean@">
        ///   <para>Power On State</para>
        /// </param>
        /// <param name="u_pboTestOutput" type="System.Boolean@">
        ///   <para>Testoutput State</para>
        /// </param>
        /// <param name="u_pboMeasurePrintform" type="System.Boolean@">
        ///   <para>Measure State</para>
        /// </param>
        /// <returns>
        /// <para>void</para>
        /// </returns>
        void ShowJobSpecialsConfirmationDlg([In] IntPtr u_hParentWnd, [In] [Out] [MarshalAs(UnmanagedType.I1)] ref bool u_pboPowerOff, [In] [Out] [MarshalAs(UnmanagedType.I1)] ref bool u_pboPowerOn, [In] [Out] [MarshalAs(UnmanagedType.I1)] ref bool u_pboTestOutput, [In] [Out] [MarshalAs(UnmanagedType.I1)] ref bool u_pboMeasurePrintform);
        #endregion ShowJobSpecialsConfirmationDlg(IntPtr,bool*,int*,bool*,bool*, bool*)
        #region void ShowPrintformMeasurementDlg(IntPtr,int*,uint*,double*,int*,bool*,bool,double,double,out bool)
        /// <summary>
        /// Show the Print Form Measurement Dialog
        /// </summary>
        /// <param name="u_hParentWnd" type="System.IntPtr">
        ///   <para>Window Handle</para>
        /// </param>
        /// <param name="u_inMeasureAlign" type="System.Int32@">
        ///   <para>Measurement Align</para>
        /// </param>
        /// <param name="u_uiRows" type="System.UInt32@">
        ///   <para>Preload Rows</para>
        /// </param>
        /// <param name="u_dbOffset" type="System.Double@">
        ///   <para>Offset in mm of the printform</para>
        /// </param>
        /// <param name="u_dbTolerance" type="System.Double@">
        ///   <para>Tolerance Value</para>
        /// </param>
        /// <param name="u_inMode" type="System.Int32@">
        ///   <para>Mode of the Measurement</para>
        /// </param>
        /// <param name="u_boInformSMS" type="System.Boolean@">
        ///   <para>Determines whether a message is send to SMS after measurement</para>
        /// </param>
        /// <param name="u_boSMSMessagingAllowed" type="System.Boolean">
        ///   <para>Determines whether messaging to SMS is allowed</para>
        /// </param>
        /// <param name="u_dbCrashSensorDist" type="System.Double">
        ///   <para>Distance of the crash sensor from first image position</para>
        /// </param>
        /// <param name="u_dbMaxScreenLength" type="System.Double">
        ///   <para>Maximum screen length</para>
        /// </param>
        /// <param name="u_boResult" type="System.Boolean@">
        ///   <para>True if Measurement started</para>
        /// </param>
        /// <returns>
        /// <para>void</para>
        /// </returns>
        void ShowPrintformMeasurementDlg([In] IntPtr u_hParentWnd, [MarshalAs(UnmanagedType.I4)] [In] [Out] ref int u_inMeasureAlign, [MarshalAs(UnmanagedType.U4)] [In] [Out] ref uint u_uiRows, [In] [Out] ref double u_dbOffset, [In] [Out] ref double u_dbTolerance, [MarshalAs(UnmanagedType.I4)] [In] [Out] ref int u_inMode, [MarshalAs(UnmanagedType.I1)] [In] [Out] ref bool u_boInformSMS, [MarshalAs(UnmanagedType.I1)] [In] bool u_boSMSMessagingAllowed, [In] double u_dbCrashSensorDist, [In] double u_dbMaxScreenLength, [MarshalAs(UnmanagedType.I1)] out bool u_boResult);
        #endregion ShowPrintformMeasurementDlg(IntPtr,int*,uint*,double*,int*,bool*,bool,double,double,out bool)
    }
}
