/*
 * Declares COM interop interfaces through which managed code calls native objects; no logic runs
 * here, and the runtime forwards each call to the native vtable slot given by the member's
 * position in its declaration. The GUID on each interface is the identifier used when a native
 * object is cast to it. IModulatedLaser extends IModulatedLaserForCAD and repeats that interface's
 * members with new, ahead of its own, because an IUnknown-based interop interface gets no slots
 * from its base. None of the methods use PreserveSig, so a failing HRESULT from the native side
 * surfaces as a thrown exception rather than a return value.
 */
using System;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    /// <summary>
    /// Slots follow the three IUnknown methods in declaration order, so inserting or reordering
    /// members here would make calls land on a different native function.
    /// </summary>
    [ComImport, Guid("FF9AD631-16B0-4547-9BED-009683C28157"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEncoder
    {
        // methods
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Set0Offset([In] uint u_ui0Offset);

        /// <summary>
        /// The caller's current value is sent in and is replaced by the value the native side
        /// writes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Get0Offset([In, Out] ref uint u_pui0Offset);
    }

    /// <summary>
    /// The members marked new must match IModulatedLaserForCAD in order and signature; they occupy
    /// the first slots after IUnknown, and the members declared only here follow them.
    /// </summary>
    [ComImport, Guid("9D81E0F7-57A7-4333-81B0-72809FEB0E46"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IModulatedLaser : IModulatedLaserForCAD
    {
        // methods
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetStatus(
            [In] uint u_uiChannel,
            [In, Out] ref _AOMLaserState u_ppStatus);

        /// <summary>
        /// The element count travels in its own argument beside a SAFEARRAY of 16-bit unsigned
        /// values built from the managed array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetDutyCycleArray(
            [In] uint u_uiArraySize,
            [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI2)] ushort[] u_pusArray,
            [In] ushort u_usMaxDutyCycle,
            [In] double u_dbPowerRatePercent,
            [In] double u_dbPowerOfMaxDutyCycle);

        /// <summary>
        /// The native side supplies the SAFEARRAY, and the marshaler turns it into a new ushort
        /// array; the count and the other values come back through separate outputs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetDutyCycleArray(
            out uint u_puiArraySize,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI2)] out ushort[] u_ppusArray,
            out ushort u_pusMaxDutyCycle,
            out double u_pdbPowerRatePercent,
            out double u_pdbPowerOfMaxDutyCycle);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetPowerDaysUntilMaximum(
            [In] uint u_uiPowerDaysUntilMaximum);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void GetPowerDaysUntilMaximumAndDelayedDays(
           [In, Out] ref uint u_puiPowerDaysUntilMaximum, [In, Out] ref uint u_puiOperatingDelayedDays);

        [MethodImpl(MethodImplOptions.InternalCall)]
        new void SetPowerDaysDelayed(
            [In] uint u_uiPowerDaysDelayed);

        /// <summary>
        /// Flag arguments in these interfaces are single signed bytes rather than bool, so no bool
        /// conversion takes place in marshaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetShutter(
            [In] sbyte u_boOpen);

        /// <summary>
        /// The three ref outputs are filled by one call, so the values returned come from the same
        /// native request.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPower(
            [In] uint u_inChannelNr,
            [In, Out] ref double u_pdbWatt,
            [In, Out] ref double u_pdbPowerCtrlValuePercent,
            [In, Out] ref sbyte u_pboIsStable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SupportsPWMControlled(
            out sbyte u_pboSupportsPWM);

        /// <summary>
        /// Every parameter after the channel is out, so no initial values are sent and all eight
        /// are written back by the native call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAOMDriverStatus([In] uint u_inChannelNr,
            out sbyte u_pboConnectionOK, out sbyte u_pboTempError, out sbyte u_pboVSWRError,
            out double u_pdbRFPowerChannelA_Watt, out double u_pdbRFPowerChannelB_Watt, out double u_pdbRFPowerReflectedChannelA_Watt, out double u_pdbRFPowerReflectedChannelB_Watt, out double u_pdbPowerStageTemp);
    }

    /// <summary>
    /// Like the other interfaces, slot order is fixed by the order of the members below.
    /// </summary>
    [ComImport, Guid("19B77EDA-FEAF-4369-B7F4-B75D416CAAFC"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDrum
    {
        // methods
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OffDrum();

        /// <summary>
        /// Speed, stability, waiting flags, desired speed and power flag are all read back in one
        /// call through ref parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetStatusDrum(
            [In, Out] ref double u_pdbSpeedCurrentMps,
            [In, Out] ref sbyte u_pboIsStable,
            [In, Out] ref sbyte u_pboIsWaitingForSafetyEnable,
            [In, Out] ref sbyte u_pboIsWaitingForBrakeResistorCooldown,
            [In, Out] ref double u_pdbSpeedDesiredMps,
            [In, Out] ref sbyte u_pboPowerOn);

        /// <summary>
        /// The getter returns the same thirteen values, in the same order, that SetParamsDrum
        /// takes, so a read-modify-write can pass them back positionally.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetParamsDrum(
            [In, Out] ref double u_pdbDrumSpeedMinRpMin,
            [In, Out] ref double u_pdbDrumSpeedMaxRpMin,
            [In, Out] ref double u_pdbDrumSpeedReferenceLowerRpMin,
            [In, Out] ref double u_pdbDrumSpeedReferenceRpMin,
            [In, Out] ref double u_pdbPGain,
            [In, Out] ref double u_pdbIGain,
            [In, Out] ref double u_pdbDGain,
            [In, Out] ref double u_pdbCutSpeedMinMps,
            [In, Out] ref double u_pdbCutSpeedMaxMps,
            [In, Out] ref double u_pdbTimeoutSec,
            [In, Out] ref double u_pdbDrumSpeedTolerancePercent,
            [In, Out] ref double u_pdbDrumSpeedErrorTolerancePercent,
            [In, Out] ref sbyte u_pboInvertDirection);

        /// <summary>
        /// Argument positions mirror GetParamsDrum; swapping two doubles would still compile but
        /// would send each value to the wrong native parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetParamsDrum(
            [In] double u_dbDrumSpeedMinRpMin,
            [In] double u_dbDrumSpeedMaxRpMin,
            [In] double u_dbDrumSpeedReferenceLowerRpMin,
            [In] double u_dbDrumSpeedReferenceRpMin,
            [In] double u_dbPGain,
            [In] double u_dbIGain,
            [In] double u_dbDGain,
            [In] double u_dbCutSpeedMinMps,
            [In] double u_dbCutSpeedMaxMps,
            [In] double u_dbTimeoutSec,
            [In] double u_dbDrumSpeedTolerancePercent,
            [In] double u_dbDrumSpeedErrorTolerancePercent,
            [In] sbyte u_boInvertDirection);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPixelFrequency(
            [In] double u_dbPixelFreq);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPixelFrequency(
            [In, Out] ref double u_pdbPixelFreq);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SupportsBearing(
            out sbyte u_pboBearing);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SupportsClamp(
            out sbyte u_pboClamp);

        /// <summary>
        /// The enum crosses the boundary as its underlying integer value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetBearingStatus(
            [In] _EBearingStatus u_eStatus);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetBearingStatus(
            out _EBearingStatus u_peStatus);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetClampStatus(
            [In] _EClampStatus u_eStatus);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetClampStatus(
            out _EClampStatus u_peStatus);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSupportsBearing(
            [In] sbyte u_boBearing);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSupportsClamp(
            [In] sbyte u_boClamp);

        /// <summary>
        /// Two unsigned integers and a flag are passed by value; GetVirtualDrumEncoder returns two
        /// flags, not the two integers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetVirtualDrumEncoder(
            [In] uint u_uiEnablePatt1,
            [In] uint u_uiEnablePatt2,
            [In] sbyte u_boSetAlsoActivatedMotor);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetVirtualDrumEncoder(
            out sbyte u_pboUseVirtualDrumEncoder,
            out sbyte u_pboSetAlsoActivatedMotor);

        /// <summary>
        /// A single out double; no initial value is sent to the native side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRetainerDetectionSpeed(
        out double u_pdbDrumSpeedRpMin);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRetainerDetectionSpeed(
            [In] double u_dbDrumSpeedRpMin);
    }

    /// <summary>
    /// Declares the base interface with its own GUID, so an object can be cast to this smaller
    /// interface alone; changes here must be repeated in IModulatedLaser.
    /// </summary>
    [ComImport, Guid("DB7A64CA-1951-415F-A876-230EF2467E28"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IModulatedLaserForCAD
    {
        // methods
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetStatus(
            [In] uint u_uiChannel,
            [In, Out] ref _AOMLaserState u_ppStatus);
        /// <summary>
        /// Same array and count convention as the redeclared member in IModulatedLaser.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDutyCycleArray(
            [In] uint u_uiArraySize,
            [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI2)] ushort[] u_pusArray,
            [In] ushort u_usMaxDutyCycle,
            [In] double u_dbPowerRatePercent,
            [In] double u_dbPowerOfMaxDutyCycle);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDutyCycleArray(
            out uint u_puiArraySize,
            [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI2)] out ushort[] u_ppusArray,
            out ushort u_pusMaxDutyCycle,
            out double u_pdbPowerRatePercent,
            out double u_pdbPowerOfMaxDutyCycle);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPowerDaysUntilMaximum(
            [In] uint u_uiPowerDaysUntilMaximum);

        /// <summary>
        /// Both counts come back together through ref parameters, with the caller's values sent in
        /// first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPowerDaysUntilMaximumAndDelayedDays(
           [In, Out] ref uint u_puiPowerDaysUntilMaximum, [In, Out] ref uint u_puiOperatingDelayedDays);

        /// <summary>
        /// Last slot of this interface; IModulatedLaser's own members come after its copy of this
        /// one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPowerDaysDelayed(
            [In] uint u_uiPowerDaysDelayed);
    }
}
