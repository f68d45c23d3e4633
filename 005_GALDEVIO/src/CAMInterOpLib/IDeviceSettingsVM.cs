/*
 * Declares a COM interface, matched by its GUID, through which managed code calls a native
 * device-settings object. The calls hand it the output module and station capabilities, report
 * laser state, signal device changes, and turn numeric drive and device fault codes into text.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMInterOpLib
{
    /// <summary>
    /// Being IUnknown-based, it is called only through its vtable, with no IDispatch late binding.
    /// </summary>
    [ComImport]
    [Guid("19A787DA-2704-4A78-8433-3308EA9FA977")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDeviceSettingsVM
    {
        /// <summary>
        /// The module is passed as a COM interface pointer, and each bool marshals by default as a
        /// four-byte Win32 BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCAMOutputModule([In, MarshalAs(UnmanagedType.Interface)] ICAMOutputModule u_pCAMDevice, [In] bool u_boServiceAccessForGUI, [In]bool u_boIsCADStation, [In]bool u_boInfoMgtSupport, [In]bool u_boI40Support);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CheckForLaserState([In] bool boLaserOn, [In]bool boAutoPowerOnMechanism, [In]bool boLaserOffByKey);

        /// <summary>
        /// The marshaller turns the returned BSTR into a managed string and frees the native copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSinamicsErrorStringFromCode([In] uint u_uiErrorCode, [In] uint u_uiErrorValue, [Out, MarshalAs(UnmanagedType.BStr)] out string u_pbstrString);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSinamicsWarningStringFromCode([In] uint u_uiWarningCode, [In] uint u_uiWarningValue, [Out, MarshalAs(UnmanagedType.BStr)] out string u_pbstrString);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAX5000ErrorStringFromCode([In] uint u_uiErrorCode, [Out, MarshalAs(UnmanagedType.BStr)] out string u_pbstrString);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPreDeviceChanged();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDeviceChanged();

        /// <summary>
        /// The answer arrives as a signed byte rather than a bool, so callers test it against zero.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsI40Supported(out sbyte u_pboIsSupported);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNORD_SK550ErrorStringFromCode([In] uint u_uiErrorCode, [Out, MarshalAs(UnmanagedType.BStr)] out string u_pbstrString);

        /// <summary>
        /// Unlike the other code lookups, this one also returns an error type through a second out
        /// parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSchneider_LXM32ErrorStringFromCode([In] uint u_uiErrorCode, [Out, MarshalAs(UnmanagedType.BStr)] out string u_pbstrString, out int u_pinErrorType);
    
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSMCCoolingDeviceErrorStringFromCode([In] uint u_uiErrorCode, [Out, MarshalAs(UnmanagedType.BStr)] out string u_pbstrString);
    }
}
