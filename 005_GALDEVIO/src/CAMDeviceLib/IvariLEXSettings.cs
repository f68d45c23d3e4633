/*
 * Declares a COM interface, based on IUnknown and matched by the IID in its Guid attribute, that
 * sets and reads the exposing technology and two supported-mode flags; each getter returns through
 * out parameters what its setter takes.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    [ComImport()]
    [Guid("72505E2D-A257-4495-8F47-5D6D4125F601")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IvariLEXSettings
    {
        // Members local to this interface
        // Methods
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetExposingTechnology([In()] _EExposingTechnology u_eType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetExposingTechnology(out _EExposingTechnology u_peType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSupportedVariLEXModes([In()] sbyte u_boSupportsIR, [In()] sbyte u_boSupportsUV);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSupportedVariLEXModes(out sbyte u_pboSupportsIR, out sbyte u_pboSupportsUV);
    }
}
