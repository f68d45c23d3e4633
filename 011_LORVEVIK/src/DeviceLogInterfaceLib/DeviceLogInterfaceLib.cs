/*
 * Declares the COM contract of a device logging module: the IUnknown-based interface
 * IDeviceLogModule plus the struct and enum it takes. A caller passes a _CAMLoggingInformation
 * holding a database path, a parent window handle and a dialog style to CreateUI. The other
 * methods set device data, collect or restore logging data, move the window, and list, resume or
 * cancel BITS jobs. Strings cross as BSTR and string arrays as SAFEARRAYs of BSTR.
 */
#pragma warning disable 108, 114, 219, 162, 1591

namespace DeviceLogInterfaceLib
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using System.Windows;
    using System.Windows.Controls;
    using CAMInterOpLib;
    using CAMDeviceLib;
    
    /// <summary>
    /// As an IUnknown-based imported interface, its methods are called through the vtable in
    /// declaration order, so reordering or inserting members breaks the calls after the change.
    /// </summary>
    [global::System.Runtime.InteropServices.GuidAttribute("F69A60EE-CCA8-4028-80D4-A7B035B8AE40")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDeviceLogModule
    {
        
        void CreateUI(
                    [global::System.Runtime.InteropServices.InAttribute()] _CAMLoggingInformation u_LoggingInfo);
        
        /// <summary>
        /// The upload flag travels as a signed byte rather than a bool, so it marshals as a single
        /// byte.
        /// </summary>
        void CollectLoggingInfo(
                    [global::System.Runtime.InteropServices.InAttribute()] sbyte u_boBITSUpload);
        
        void SetLoggingDeviceInfo(
                    [global::System.Runtime.InteropServices.InAttribute()] int u_eDeviceTypeID, 
                    [global::System.Runtime.InteropServices.InAttribute()] uint u_uiSerial, 
                    [global::System.Runtime.InteropServices.InAttribute()] sbyte u_boAltConfig);
        
        void RestoreDB(
                    [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string u_bstrDBPath, 
                    [global::System.Runtime.InteropServices.InAttribute()] sbyte u_boBITSUpload);
        
        void MoveWindow(
                    int u_inLeft, 
                    int u_inTop, 
                    int u_inRight, 
                    int u_inBottom);
        
        /// <summary>
        /// Each out parameter receives a SAFEARRAY of BSTR from the callee, which the marshaller
        /// converts into a managed string array and then frees.
        /// </summary>
        void GetBITSJobList(
                    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=global::System.Runtime.InteropServices.VarEnum.VT_BSTR)] out string[] u_pbstrGUID, 
                    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=global::System.Runtime.InteropServices.VarEnum.VT_BSTR)] out string[] u_pbstrTime, 
                    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=global::System.Runtime.InteropServices.VarEnum.VT_BSTR)] out string[] u_pbstrState, 
                    [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType=global::System.Runtime.InteropServices.VarEnum.VT_BSTR)] out string[] u_pbstrText);
        
        void ResumeBITSJobs();
        
        void CancelBITSJobs();
    }
    
    /// <summary>
    /// Fields are laid out in declaration order with 8-byte packing, so field order and types must
    /// match the native struct. The IntPtr handle makes the struct size differ between 32-bit and
    /// 64-bit processes.
    /// </summary>
    [global::System.Runtime.InteropServices.StructLayoutAttribute(global::System.Runtime.InteropServices.LayoutKind.Sequential, Pack=8)]
    public struct _CAMLoggingInformation
    {
        
        [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
        public string m_bstrDBPath;
        
        public System.IntPtr m_hwndParent;
        
        public _EHistoryDlgStyle m_eStyle;
    }

    public enum _EHistoryDlgStyle
    {
        
        DlgStyle_Standalone = 0,
        
        DlgStyle_Embedded = 1,
        
        DlgStyle_EmbeddedWPF = 2,
    }
}
#pragma warning restore 1591
