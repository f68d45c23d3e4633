/*
 * Declares IGeneralSettings, an embedded IUnknown-based COM interface whose two methods each hand
 * back a log name as an out BSTR.
 */
#pragma warning disable 108, 114, 219, 162, 1591

namespace RegistryModuleLib
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    
    [global::System.Runtime.InteropServices.GuidAttribute("73E05561-E50A-11D3-ABAA-00902788CDDD")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface IGeneralSettings
    {
        
        /// <summary>
        /// Void signatures without PreserveSig turn a failing HRESULT into an exception. The
        /// returned BSTR is copied into a managed string and freed by the marshaller.
        /// </summary>
        void GetLogName(
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string LogName);
        
        void GetDefaultLogName(
                    [global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)] out string LogName);
    }
}
#pragma warning restore 1591
