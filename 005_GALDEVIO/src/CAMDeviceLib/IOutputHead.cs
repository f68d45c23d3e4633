/*
 * Declares a managed COM interface through which .NET code drives a native head object. The
 * runtime turns each call into a call through the native pointer's vtable and converts arguments
 * as their attributes say. Every method returns void, so under default HRESULT translation a
 * failing native result arrives as an exception, not as a return code. Scalars come back through
 * out or ref parameters, arrays through SAFEARRAYs, and text through BSTRs. Many settings come as
 * Set/Get pairs with matching parameter order, so a signature change on one side usually calls for
 * checking its partner.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    /// <summary>
    /// COM interop view of the head interface: the GUID and IUnknown layout must match the native
    /// type. Methods
    /// bind by vtable slot, so their order must not change. Reordering, inserting or removing a
    /// member silently calls the wrong native function.
    /// </summary>
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("CA5052D6-EBA4-465C-AB30-0D23C5E970FD")]
    public interface IOutputHead
    {
        /// <summary>
        /// Because the parameter is out, callers need not initialize the count before the call; the
        /// native side supplies it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNrOfChannels(out uint u_puiNumberOfChannels);

        /// <summary>
        /// The [In][Out] ref struct is sent to native code and copied back afterwards, so the
        /// caller's _ChannelInfo is both input and result; its managed layout has to match the
        /// native struct field for field.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetInfo([In] uint u_uiChannel, [In][Out] ref _ChannelInfo u_ppChannelInfo);

        /// <summary>
        /// Flags here, like the store-registry argument, are typed sbyte rather than bool, so each
        /// crosses the boundary as a single signed byte.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetChannelPositionCorrection([In] uint u_uiChannel, [In] double u_dbOffsetX, [In] double u_dbOffsetY, [In] sbyte u_boStoreRegistry);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetChannelEnable([In] uint u_uiChannel, [In] sbyte u_boEnable, [In] sbyte u_boStoreRegistry);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMultiBeam([In] sbyte u_boMultiBeam, [In] uint u_uiSingleBeamChannel);

        /// <summary>
        /// Returns the same pair SetMultiBeam takes, in the same order, through out parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMultiBeam(out sbyte u_pboMultiBeam, out uint u_puiSingleBeamChannel);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNrOfChannels([In] uint u_uiNumberOfChannels);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLaserOn([In] sbyte u_boLaserOn);

        /// <summary>
        /// _StructPowerOn is passed by value, so anything the native side changes in it is not
        /// visible to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnRestartLaserAt([In] _StructPowerOn u_StructPowerOn, [In] sbyte u_boWaitUntilFinished);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLaserOn(out sbyte u_pboLaserOn);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsLaserPowerOnMechanismActivated(out sbyte u_pboOn);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNrOfAvailableChannels(out uint u_puiNumberOfChannels);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFacilities([In] _EFacilities u_eFacilities, [In] sbyte u_boFront);

        /// <summary>
        /// The status comes back as a 64-bit out value. The trailing ref ushort is marked optional
        /// with a default of 0 and is copied back after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetChannelStatus([In] uint u_uiChannel, out ulong u_pui64ChannelStatus, [Optional, In, DefaultParameterValue((ushort)0), Out] ref ushort u_pusTimeTilWarmUpSec);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMaxAvailableNrOfChannels(out uint u_puiMaxNumberOfChannels);

        /// <summary>
        /// The three trailing [In][Out] refs send the caller's current values in and overwrite them
        /// with what the native side writes. Callers should therefore initialize them even when
        /// they only need the results.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void VerifyAOMCalibrationCurve([In] uint u_uiChannel, [In] _EAOMVerifyMode u_eMode, [In] uint u_uiPowerDesired, [In][Out] ref uint u_puiPowerActual, [In][Out] ref double u_pdbPowerActualWattLSU2, [In][Out] ref uint u_puiLaserPower);

        /// <summary>
        /// The marshaler builds a SAFEARRAY of unsigned ints from the managed array.
        /// u_uiNrOfEntries travels separately, and nothing in this signature ties it to the array's
        /// Length, so the caller keeps them consistent. For example, a 256-element array goes with
        /// a count of 256.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAOMCalibrationCurve([In] uint u_uiChannel, [In] uint u_uiNrOfEntries, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UINT)] uint[] u_puiArray);

        /// <summary>
        /// The marshaler creates a new managed array from the SAFEARRAY the native side returns.
        /// Its Length therefore reflects that array, while the separate out count is whatever the
        /// native code reports.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAOMCalibrationCurve([In] uint u_uiChannel, out uint u_puiNrOfEntries, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UINT)] out uint[] u_ppuiArray);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAOMSensorPowerRefValues([In] uint u_uiSensorRef, [In] double u_dbPowerRefValue, [In] uint u_uiSensorOffset);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAOMSensorPowerRefValues([In][Out] ref uint u_uiSensorRef, [In][Out] ref double u_dbPowerRefValue, [In][Out] ref uint u_puiSensorOffset);

        /// <summary>
        /// Uses the same count-plus-SAFEARRAY convention as SetAOMCalibrationCurve, with the count
        /// kept consistent by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAOMMaxPowerDesiredValues([In] uint u_uiNrOfValues, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UINT)] uint[] u_puiPowerValues);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAOMMaxPowerDesiredValues(out uint u_puiNrOfValues, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UINT)] out uint[] u_ppuiPowerValues);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLaserPowerDesired([In] uint u_uiChannel, [In] double u_dbPowerDesired);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLaserPowerDesired([In] uint u_uiChannel, out double u_pdbPowerDesired);

        /// <summary>
        /// Marshals exactly like SetAOMCalibrationCurve: channel, separate entry count, then a
        /// VT_UINT SAFEARRAY.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAOMCalibrationCurveFx_To_Fy([In] uint u_uiChannel, [In] uint u_uiNrOfEntries, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UINT)] uint[] u_puiArray);

        /// <summary>
        /// The minimum and maximum levels are two separate SAFEARRAYs of doubles that share the
        /// single count argument before them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetChannelLevels([In] uint u_uiNumberOfChannels, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8), In] double[] u_pdbChannelMinLevel, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] u_pdbChannelMaxLevel);

        /// <summary>
        /// All three results are out parameters; both arrays are allocated by the marshaler from
        /// the returned SAFEARRAYs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAvailableChannelLevels(out uint u_puiNumberOfChannels, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_ppdbChannelMinLevel, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_ppdbChannelMaxLevel);

        /// <summary>
        /// Takes no arguments, so only the HRESULT crosses back, surfacing as an exception on
        /// failure.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RestartLaserAndTerminateThread();

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPulsedLaserParams([In] double u_dbMainFrequencyHz, [In] uint u_uiOffSync, [In] double u_dbSimmerFrequencyHz, [In] double u_dbSimmerDutyCylcePercent, [In] double u_dbSimmerDelayMs, [In] double u_dbPowerRatedPercent, [In] sbyte u_boSaveToRegistry);

        /// <summary>
        /// The refs follow the same order as SetPulsedLaserParams' parameters, without the trailing
        /// save flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPulsedLaserParams([In][Out] ref double u_pdbMainFrequencyHz, [In][Out] ref uint u_puiOffSync, [In][Out] ref double u_pdbSimmerFrequencyHz, [In][Out] ref double u_pdbSimmerDutyCylcePercent, [In][Out] ref double u_pdbSimmerDelayMs, [In][Out] ref double u_pdbPowerRatedPercent);

        /// <summary>
        /// Ten of the eleven values after the channel are doubles, so swapping two of them still
        /// compiles. Only the position in this list decides which native parameter receives each
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLaserParams([In] uint u_uiChannel, [In] double u_dbCycleTime, [In] uint u_uiPT1Factor, [In] double u_dbMaxDuty, [In] double u_dbOffset, [In] double u_dbPGain, [In] double u_dbIGain, [In] double u_dbDGain, [In] double u_dbCriticalValue, [In] double u_dbProportionFactor, [In] double u_dbUncontrolledControlValue);

        /// <summary>
        /// Mirrors SetLaserParams' order with [In][Out] refs, so each variable's current value is
        /// sent before being overwritten.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLaserParams([In] uint u_uiChannel, [In][Out] ref double u_pdbCycleTime, [In][Out] ref uint u_puiPT1Factor, [In][Out] ref double u_pdbMaxDuty, [In][Out] ref double u_pdbOffset, [In][Out] ref double u_pdbPGain, [In][Out] ref double u_pdbIGain, [In][Out] ref double u_pdbDGain, [In][Out] ref double u_pdbCriticalValue, [In][Out] ref double u_pdbProportionFactor, [In][Out] ref double u_pdbUncontrolledControlValue);

        /// <summary>
        /// _EEvacuationSystemMode is passed as its underlying integer value, so the managed enum's
        /// values have to match the native ones.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLaserParamsSPS([In] uint u_uiChannel, [In] double u_dbVacuumSensorGain, [In] double u_dbVacuumSensorOffset, [In] double u_dbVacuumThreshold, [In] double u_dbOperatingPressureThresholdLower, [In] double u_dbOperatingPressureThresholdUpper, [In] uint u_uiAutoFreshgasDurationSec, [In] uint u_uiAutoFreshgasIntervalMin, [In] _EEvacuationSystemMode u_eFillMode);

        /// <summary>
        /// Same order as SetLaserParamsSPS; the fill mode also comes back through a ref, not an
        /// out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLaserParamsSPS([In] uint u_uiChannel, [In][Out] ref double u_pdbVacuumSensorGain, [In][Out] ref double u_pdbVacuumSensorOffset, [In][Out] ref double u_pdbVacuumThreshold, [In][Out] ref double u_pdbOperatingPressureThresholdLower, [In][Out] ref double u_pdbOperatingPressureThresholdUpper, [In][Out] ref uint u_puiAutoFreshgasDurationSec, [In][Out] ref uint u_puiAutoFreshgasIntervalMin, [In][Out] ref _EEvacuationSystemMode u_peFillMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLaserStatusSPS([In] uint u_uiChannel, [In][Out] ref double u_pdbPressure);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsLaserPressureSupported(out sbyte u_boIsPossible);

        /// <summary>
        /// Mixes directions: u_pboIsPossible is out only, while the resolution, row count, overlap
        /// and single-beam flag are in/out refs.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void CheckIfResXPossible([In] _EChannelDistanceMode u_eMode, [In][Out] ref double u_pdbPossibleResX, out sbyte u_pboIsPossible, [In][Out] ref uint u_puiNrOfRowsBetween, [In][Out] ref double u_pdbOverlap, [In][Out] ref sbyte u_pboIsSingleBeamMode);

        /// <summary>
        /// u_pdbPossibleResX is both the starting value sent in and the result written back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNextResXPossible([In] _EChannelDistanceMode u_eMode, [In] sbyte u_boIncrement, [In][Out] ref double u_pdbPossibleResX);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetChannelWidth([In] double u_dbChannelWidthMM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetChannelWidth(out double u_pdbChannelWidthMM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFacilities(out uint u_puiStatus);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRealChannelDistance([In] double u_dbChannelDistance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRealChannelDistance(out double u_pdbChannelDistance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetResForChannelDistance([In] _EChannelDistanceMode u_eMode, [In] double u_dbInterlacedChannelDistance, [In][Out] ref double u_pdbPossibleResX, [In][Out] ref uint u_puiNrOfRowsBetween, [In][Out] ref double u_pdbOverlap);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNextResXForChannelDistancePossible([In] _EChannelDistanceMode u_eMode, [In] sbyte u_boIncrement, [In] double u_dbInterlacedChannelDistance, [In][Out] ref double u_pdbPossibleResX);

        /// <summary>
        /// The marshaler copies the returned BSTR into a managed string and frees the native BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLastRestoreFromCDS([MarshalAs(UnmanagedType.BStr)] out string u_pbstrLastImport);

        /// <summary>
        /// The thread count is out only, but the sub-thread count is an [In][Out] ref, so the
        /// caller's value for it is sent as well.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNrOfRIPThreads([In] _ERIPParamsType u_eRIPParams, out uint u_puiNrOfRIPThreads, [In][Out] ref uint u_puiNrOfSubThreads);

        /// <summary>
        /// The third parameter has no [In], but as a by-value uint it is input-only either way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNrOfRIPThreads([In] _ERIPParamsType u_eRIPParams, [In] uint u_uiNrOfRIPThreads, uint u_uiNrOfSubThreads);

        /// <summary>
        /// This and the following cache and queue accessors each take the same _ERIPParamsType
        /// selector, so a Get reads back the value a Set stored for that selector.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRIPCacheSize([In] _ERIPParamsType u_eRIPParams, out uint u_puiCacheSizeMB);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRIPCacheSize([In] _ERIPParamsType u_eRIPParams, [In] uint u_uiCacheSizeMB);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetObjectCacheSize([In] _ERIPParamsType u_eRIPParams, out uint u_puiCacheSizeMB);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetObjectCacheSize([In] _ERIPParamsType u_eRIPParams, [In] uint u_uiCacheSizeMB);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDataQueueSize([In] _ERIPParamsType u_eRIPParams, out uint u_puiDataQueueSizeSec);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDataQueueSize([In] _ERIPParamsType u_eRIPParams, [In] uint u_uiDataQueueSizeSec);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRowsBetweenOverlap([In] double u_dbMinOverlap, [In] double u_dbMaxOverlap);

        /// <summary>
        /// Returns the two overlap bounds in the same order SetRowsBetweenOverlap takes them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRowsBetweenOverlap(out double u_pdbMinOverlap, out double u_pdbMaxOverlap);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDataQueueSizeFillLevel(out uint u_puiFillLevelPercent);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDataQueueSizeFillLevel([In] uint u_uiFillLevelPercent);

        /// <summary>
        /// The three results are out parameters in order: supported flag, enabled flag, start
        /// position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLaserRestartWithinFile(out sbyte u_pboIsSupported, out sbyte u_pboEnabled, out double u_pdbStartPosMm);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLaserRestartWithinFile([In] sbyte u_pboEnabled, [In] double u_dbStartPosMm);

        /// <summary>
        /// Both addresses come back as BSTRs converted to managed strings; the port is a 16-bit
        /// unsigned out value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHeadEthInterfaceSettings([MarshalAs(UnmanagedType.BStr)] out string u_pbstrHostIP, [MarshalAs(UnmanagedType.BStr)] out string u_pbstrTargetIP, out ushort u_pusPort);

        /// <summary>
        /// For the call, the marshaler allocates a BSTR for each string and frees it afterwards; a
        /// null string is passed as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetHeadEthInterfaceSettings([In][MarshalAs(UnmanagedType.BStr)] string u_bstrHostIP, [In][MarshalAs(UnmanagedType.BStr)] string u_bstrTargetIP, [In] ushort u_usPort);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAOMTestLevels([In] double u_dbAOMTestLevel_1of3, [In] double u_dbAOMTestLevel_2of3, [In] double u_dbAOMTestLevel_3of3);

        /// <summary>
        /// Returns the three test levels in the same order SetAOMTestLevels accepts them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAOMTestLevels(out double u_pdbAOMTestLevel_1of3, out double u_pdbAOMTestLevel_2of3, out double u_pdbAOMTestLevel_3of3);
    }
}
