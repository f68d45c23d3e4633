/*
 * Declares two imported COM interfaces used for logging, each exposing one property: ILogger's
 * Listener gets and sets an IUnknown pointer, and ILoggingListener's Destination reads and writes
 * a string. Both are embedded interop types matched by GUID through TypeIdentifierAttribute. Being
 * IUnknown-based, their accessors are called by vtable position, so their order must not change.
 */
#pragma warning disable 108, 114, 219, 162, 1591

namespace LoggingLib
{
    using System.Diagnostics.CodeAnalysis;
    using System.Windows;
    using System.Windows.Controls;
    
    [global::System.Runtime.InteropServices.GuidAttribute("0751C5DF-C83B-11D3-92DB-0050041CE3D6")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface ILogger
    {
        
        [global::System.Runtime.InteropServices.DispIdAttribute(1610678274)]
        object Listener
        {
            // The property is typed object but marshalled as a raw IUnknown, so the getter returns
            // a runtime callable wrapper and the setter accepts any COM-visible object.
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            get;
            
            [param: global::System.Runtime.InteropServices.In()]
            [param: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.IUnknown)]
            set;
        }
    }
    
    [global::System.Runtime.InteropServices.GuidAttribute("58B650F5-C997-11D3-92DB-0050041CE3D6")]
    [global::System.Runtime.InteropServices.ComImportAttribute()]
    [global::System.Runtime.InteropServices.InterfaceTypeAttribute(global::System.Runtime.InteropServices.ComInterfaceType.InterfaceIsIUnknown)]
    [global::System.Runtime.InteropServices.TypeIdentifierAttribute()]
    public interface ILoggingListener
    {
        
        [global::System.Runtime.InteropServices.DispIdAttribute(1610678273)]
        string Destination
        {
            // The marshaller converts the BSTR to and from a managed string, allocating and
            // freeing the native copy.
            [return: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            
            [param: global::System.Runtime.InteropServices.In()]
            [param: global::System.Runtime.InteropServices.MarshalAsAttribute(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
    }
}
#pragma warning restore 1591
