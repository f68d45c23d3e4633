/*
 * Declares a COM interface for finding CAM devices. It reports how many devices are available and
 * which one is connected, and it returns names, display names or device objects for a given device
 * number. It also returns the active device. Device objects come back as untyped IUnknown
 * references, which callers cast to the interface they need.
 */
#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    [ComImportAttribute()]
    [GuidAttribute("EE178D2C-354D-4F4B-93DD-EE01AF3575AC")]
    [InterfaceTypeAttribute(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IModuleMgr_InterOp {
        
        /// <summary>
        /// The object is a runtime wrapper around IUnknown. Casting it to a COM interface type
        /// performs a QueryInterface, which throws InvalidCastException if the device does not
        /// support that interface.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetActiveCAMDevice_InterOp([MarshalAsAttribute(UnmanagedType.IUnknown)] out object u_ppDeviceUnk);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetConnectedCAMDevice_InterOp(out uint u_puiConnectedDevice);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetNrOfAvailableCAMDevices_InterOp(out uint u_puiNrOfDevices);
        
        /// <summary>
        /// u_uiNr selects the same device numbering that GetDisplayDeviceName_InterOp and
        /// GetDevice_InterOp take.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDeviceName_InterOp([InAttribute()] uint u_uiNr, [MarshalAsAttribute(UnmanagedType.BStr)] out string u_pstrDeviceName);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDisplayDeviceName_InterOp([InAttribute()] uint u_uiNr, [MarshalAsAttribute(UnmanagedType.BStr)] out string u_pstrDisplayDeviceName);
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetDevice_InterOp([InAttribute()] uint u_uiNr, [MarshalAsAttribute(UnmanagedType.IUnknown)] out object u_ppDeviceUnk);
    }
}
