using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace RegistryModuleLib
{
    /// <summary>
    /// Embedded declaration of the native registry settings interface. The methods are in vtable
    /// order, so they must not be reordered or have members inserted between them.
    /// </summary>
    [ComImport]
    [Guid("73E05561-E50A-11D3-ABAA-00902788CDDD")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IGeneralSettings
    {
        /// <summary>
        /// Each getter returns its string through a BStr out parameter rather than a return value.
        /// This mirrors the native signature, whose real return value is the HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDataDir([MarshalAs(UnmanagedType.BStr)] out string DataDir);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLogName([MarshalAs(UnmanagedType.BStr)] out string LogName);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDefaultLogName([MarshalAs(UnmanagedType.BStr)] out string LogName);
    }
}
