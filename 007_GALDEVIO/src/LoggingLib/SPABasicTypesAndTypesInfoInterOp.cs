/*
 * Declares two imported COM interfaces, both IUnknown-based, for attaching a listener to a logger:
 * ILogger holds its listener as an IUnknown-marshalled object property, and ILoggingListener
 * exposes a Destination string marshalled as BStr.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace LoggingLib
{
    [Guid("0751C5DF-C83B-11D3-92DB-0050041CE3D6"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface ILogger
    {
        /// <summary>
        /// An IUnknown-based interface is called by vtable slot in declaration order, so these
        /// accessors must not be reordered or have members inserted before them.
        /// </summary>
        [DispId(0x60010002)]
        object Listener { [return: MarshalAs(UnmanagedType.IUnknown)]
        [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.IUnknown)]
        [param: In] set; }
    }

    [ComImport, Guid("58B650F5-C997-11D3-92DB-0050041CE3D6"), 
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ILoggingListener
    {
        [DispId(0x60010001)]
        string Destination { [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall)] [param: MarshalAs(UnmanagedType.BStr)]
        [param: In] set; }
    }
}
