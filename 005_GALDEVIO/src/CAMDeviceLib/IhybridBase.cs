/*
 * Declares the managed view of a native COM interface through which callers read and write device
 * settings and start a few device actions. The settings cover power tolerances, per-retainer
 * parameter sets, end-ring and circumference lists, checks, calibration, ablation cubage, vacuum,
 * clamping, force limits and drive ramps. Many settings come as Get/Set pairs whose parameter
 * lists mirror each other, and many take a retainer number first to pick which stored set is read
 * or written. No method returns a value, so results come back through out and ref parameters.
 * Because no method is marked PreserveSig, a failing HRESULT from the native object reaches the
 * caller as an exception rather than a return code.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    /// <summary>
    /// The GUID and the order of members define the native vtable, so each method's slot is fixed
    /// by its position. Inserting, removing or reordering members shifts every later slot and calls
    /// the wrong native method. ComImport matches this to the native interface by GUID. InterfaceIsIUnknown means there is no IDispatch, so
    /// late-bound or scripting callers cannot use it.
    /// </summary>
    [Guid("922DE6D8-B632-4269-A89E-C7BCE8C2ACA7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [ComImport]
    public interface IhybridBase
    {
        /// <summary>
        /// The first three parameters are ref, so the caller must pass initialized variables; their
        /// values are sent in and then overwritten. The required powers arrive as a SAFEARRAY of
        /// doubles, which the marshaler turns into a new managed array. The channel count is a
        /// separate out value, and the marshaler does not compare it with the array's Length.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPowerParams([In, Out] ref double u_pdbPowerWarningTolerance, [In, Out] ref double u_pdbPowerErrorTolerance, [In, Out] ref double u_pdbLaserPowerCtrlServiceWarningLevel, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_ppdbRequiredPower, out uint u_puiNumberOfChannels);

        /// <summary>
        /// Of the values GetPowerParams returns, only the two tolerances are written here. The
        /// service warning level has its own setter below, and no method in this interface takes a
        /// required-power array back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPowerParams([In] double u_dbPowerWarningTolerance, [In] double u_dbPowerErrorTolerance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPowerCtrlServiceLevel([In] double u_dbLaserPowerCtrlServiceWarningLevel);

        /// <summary>
        /// Takes 30 arguments by value, in the same order that GetFixingParameters returns them
        /// after the retainer number. Many adjacent arguments are doubles, so swapping two of them
        /// still compiles and marshals without error; only the native side sees the wrong values.
        /// The sbyte flags go over as single signed bytes, so C# bool values must be converted
        /// first. Enum arguments are passed as their underlying integers.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingParameters([In] int u_inNr, [In] double u_dbRepeatMinMm, [In] double u_dbRepeatMaxMm, [In] double u_dbScreenLengthMinMm, [In] double u_dbScreenLengthMaxMm, [In] _EBlowUpMode u_eBlowUpMode, [In] double u_dbBlowUpValueFrom, [In] double u_dbBlowUpValueTo, [In] _EFocusDifferenceMode u_eFocusDifference, [In] double u_dbFocusDifference, [In] sbyte u_boSupportsStripping, [In] sbyte u_boActivateCenterDiscDrive, [In] double u_dbPowerRequired0, [In] double u_dbPowerRequired1, [In] double u_dbPowerRequired2, [In] double u_dbSuctionPower, [In] double u_dbHomeStartMM, [In] double u_dbRightRetainerWidthMM, [In] double u_dbRightRetainerWidthForDisc, [In] double u_dbMaxDrumSpeedRPM, [In] sbyte u_boSupportVariableRetainerSize, [In] sbyte u_boUseLeftCenterdisc, [In] sbyte u_boUseRightCenterdisc, [In] sbyte u_boAllowHeadDiscMoveOverRetainer, [In] double u_dbReducedHeadWidthLeft, [In] double u_dbReducedHeadWidthRight, [In] int u_inProtectCrashSensor, [In] sbyte u_boUseFixCircumference, [In] sbyte u_boUseFixScreenLength, [In] uint u_uiEncoder0Offset);

        /// <summary>
        /// The 29 outputs are ref, so each needs an initialized local even though the native side
        /// writes it. The order matches SetFixingParameters, so for a read-modify-write the same
        /// locals can be passed straight back. The twelfth argument lacks the p in its name but is
        /// still passed by reference.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingParameters([In] int u_inRetainerNr, [In][Out] ref double u_pdbRepeatMinMm, [In][Out] ref double u_pdbRepeatMaxMm, [In][Out] ref double u_pdbScreenLengthMinMm, [In][Out] ref double u_pdbScreenLengthMaxMm, [In][Out] ref _EBlowUpMode u_peBlowUpMode, [In][Out] ref double u_pdbBlowUpValueFrom, [In][Out] ref double u_pdbBlowUpValueTo, [In][Out] ref _EFocusDifferenceMode u_peFocusDifference, [In][Out] ref double u_pdbFocusDifference, [In][Out] ref sbyte u_pboSupportsStripping, [In][Out] ref sbyte u_boActivateCenterDiscDrive, [In][Out] ref double u_pdbPowerRequired0, [In][Out] ref double u_pdbPowerRequired1, [In][Out] ref double u_pdbPowerRequired2, [In][Out] ref double u_pdbSuctionPower, [In][Out] ref double u_pdbHomeStartMM, [In][Out] ref double u_pdbRightRetainerWidthMM, [In][Out] ref double u_pdbRightRetainerWidthForDisc, [In][Out] ref double u_pdbMaxDrumSpeedRPM, [In][Out] ref sbyte u_pboSupportVariableRetainerSize, [In][Out] ref sbyte u_pboUseLeftCenterDisc, [In][Out] ref sbyte u_pboUseRightCenterDisc, [In][Out] ref sbyte u_pboAllowHeadDiscMoveOverRetainer, [In][Out] ref double u_pdbdbReducedHeadWidthLeft, [In][Out] ref double u_pdbdbReducedHeadWidthRight, [In][Out] ref int u_pinProtectCrashSensor, [In][Out] ref sbyte u_pboUseFixCircumference, [In][Out] ref sbyte u_pboUseFixScreenLength, [In][Out] ref uint u_puiEncoder0Offset);

        /// <summary>
        /// Reads one focus difference value for the chosen retainer. The matching mode has its own
        /// pair of methods, SetFocusDifferenceMode and GetFocusDifferenceMode.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFocusDifference([In] int u_inRetainerNr, [In][Out] ref double u_pdbFocusDifference);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFocusDifference([In] int u_inRetainerNr, [In] double u_dbFocusDifference);

        /// <summary>
        /// The flag is ref, so whatever the caller stores in it is sent in as well as read back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SupportsVariableRetainerSize([In][Out] ref sbyte u_pboSupports);

        /// <summary>
        /// The left and right sizes come back through GetVariableRetainerSize in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetVariableRetainerSize([In] double u_dbLeftSize, [In] double u_dbRightSize);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetVariableRetainerSize([In][Out] ref double u_pdbLeftSize, [In][Out] ref double u_pdbRightSize);

        /// <summary>
        /// Takes six distances by value, in the order GetHeadDistances returns them. There is no
        /// head-size selector here, unlike the getter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetHeadDistances([In] double u_dbLeftRoller, [In] double u_dbRightRoller, [In] double u_dbCrashSensorDist, [In] double u_dbBeamToRetainerRefPos, [In] double u_dbLeftHeadWidth, [In] double u_dbRightHeadWidth);

        /// <summary>
        /// The head-size argument is optional in C#. When a caller omits it, the compiler supplies
        /// HeadSize_Original at the call site, so the native method still receives a value. The six
        /// distance outputs are ref and need initialized variables.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHeadDistances([In][Out] ref double u_pdbLeftRoller, [In][Out] ref double u_pdbRightRoller, [In][Out] ref double u_pdbCrashSensorDist, [In][Out] ref double u_pdbBeamToRetainerRefPos, [In][Out] ref double u_pdbLeftHeadWidth, [In][Out] ref double u_pdbRightHeadWidth, [In] _EHeadSize u_eHeadSize = _EHeadSize.HeadSize_Original);

        /// <summary>
        /// The power is given twice, once as an enum mode and once as a number, together with a
        /// channel index and a time value. CancelSingleShot below takes no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSingleShot([In] _ESingleShotPower u_eSingleShotPower, [In] double u_dbSingleShotPower, [In] uint uiChannel, [In] double u_dbTimeToShot);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CancelSingleShot();

        /// <summary>
        /// Returns 14 one-byte flags followed by three unsigned counts. SetChecks takes the same 17
        /// values in the same order, so a read-modify-write can reuse the locals.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetChecks([In][Out] ref sbyte u_pboPower, [In][Out] ref sbyte u_pDrumCheck, [In][Out] ref sbyte u_pboLaserWater, [In][Out] ref sbyte u_pboSuction, [In][Out] ref sbyte u_pboHeartBeat, [In][Out] ref sbyte u_pboDeviceStatusCheck, [In][Out] ref sbyte u_pboChannelStatusCheck, [In][Out] ref sbyte u_pboHardwareFirmwareCheck, [In][Out] ref sbyte u_pboNIOSLogging, [In][Out] ref sbyte u_pboDetailedLogging, [In][Out] ref sbyte u_pboUploadLoggingBackup, [In][Out] ref sbyte u_pboShowHexCode, [In][Out] ref sbyte u_pboCheckPLCHeartBeat, [In][Out] ref sbyte u_pboCheckPLCRevision, [In][Out] ref uint u_puiServiceScheduleDays, [In][Out] ref uint u_puiLaserServiceHours, [In][Out] ref uint u_puiUVExposerServiceHours);

        /// <summary>
        /// Starts the end-ring list pattern: a count here, then get and set by number, append, and
        /// remove. Numbers are ushort, so the index range cannot exceed 65535.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNrOfEndRings(out ushort u_pusNrOfEndRings);

        /// <summary>
        /// The name comes back as a BSTR; the marshaler copies it into a managed string and frees
        /// the native one. The widths, length and editable flag are plain out values and need no
        /// initialization.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEndRingByNr([In] ushort u_usNr, [MarshalAs(UnmanagedType.BStr)] out string u_pbstrName, out double u_pdbLeftWidthMM, out double u_pdbRightWidthMM, out double u_pdbLengthMM, out sbyte u_pboEditable);

        /// <summary>
        /// The marshaler allocates a BSTR copy of the name for the duration of the call and frees
        /// it afterwards.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEndRingByNr([In] ushort u_usNr, [In][MarshalAs(UnmanagedType.BStr)] string u_bstrName, [In] double u_dbLeftWidthMM, [In] double u_dbRightWidthMM, [In] double u_dbLengthMM, [In] sbyte u_boEditable);

        /// <summary>
        /// Takes the same fields as SetEndRingByNr but no number, so the native side chooses the
        /// position.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void AppendEndRing([In][MarshalAs(UnmanagedType.BStr)] string u_bstrName, [In] double u_dbLeftWidthMM, [In] double u_dbRightWidthMM, [In] double u_dbLengthMM, [In] sbyte u_boEditable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveEndRing([In] ushort u_usNr);

        /// <summary>
        /// Takes no retainer number. It begins with a one-byte out flag, followed by the same 29
        /// ref outputs, in the same order, as GetFixingParameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCurrentFixingParameters(out sbyte u_pboRetainerValid, [In][Out] ref double u_pdbRepeatMinMm, [In][Out] ref double u_pdbRepeatMaxMm, [In][Out] ref double u_pdbScreenLengthMinMm, [In][Out] ref double u_pdbScreenLengthMaxMm, [In][Out] ref _EBlowUpMode u_peBlowUpMode, [In][Out] ref double u_pdbBlowUpValueFrom, [In][Out] ref double u_pdbBlowUpValueTo, [In][Out] ref _EFocusDifferenceMode u_peFocusDifference, [In][Out] ref double u_pdbFocusDifference, [In][Out] ref sbyte u_pboSupportsStripping, [In][Out] ref sbyte u_pboActivateCenterDiscDrive, [In][Out] ref double u_pdbPowerRequired0, [In][Out] ref double u_pdbPowerRequired1, [In][Out] ref double u_pdbPowerRequired2, [In][Out] ref double u_pdbSuctionPower, [In][Out] ref double u_pdbHomeStartMM, [In][Out] ref double u_pdbRightRetainerWidthMM, [In][Out] ref double u_pdbRightRetainerWidthForDisc, [In][Out] ref double u_pdbMaxDrumSpeedRPM, [In][Out] ref sbyte u_pboSupportVariableRetainerSize, [In][Out] ref sbyte u_pboUseLeftCenterDisc, [In][Out] ref sbyte u_pboUseRightCenterDisc, [In][Out] ref sbyte u_pboAllowHeadDiscMoveOverRetainer, [In][Out] ref double u_pdbdbReducedHeadWidthLeft, [In][Out] ref double u_pdbdbReducedHeadWidthRight, [In][Out] ref int u_pinProtectCrashSensor, [In][Out] ref sbyte u_pboUseFixCircumference, [In][Out] ref sbyte u_pboUseFixScreenLength, [In][Out] ref uint u_puiEncoder0Offset);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDistortionTolerancePercent(out double u_pdbDistortionTolerance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDistortionTolerancePercent([In] double u_dbDistortionTolerance);

        /// <summary>
        /// Circumferences use the same list pattern as end rings, but each entry holds only a name
        /// and one value in millimetres.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNrOfCircums(out ushort u_pusNrOfCircums);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCircumByNr([In] ushort u_usNr, [MarshalAs(UnmanagedType.BStr)] out string u_pbstrName, out double u_pdbCircumMM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCircumByNr([In] ushort u_usNr, [In][MarshalAs(UnmanagedType.BStr)] string u_bstrName, [In] double u_dbCircumMM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void AppendCircum([In][MarshalAs(UnmanagedType.BStr)] string u_bstrName, [In] double u_dbCircumMM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void RemoveCircum([In] ushort u_usNr);

        /// <summary>
        /// Per retainer, sends a flag together with a minimum and maximum.
        /// GetFixingVariablePowerRange returns the same three values as ref parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingVariablePowerRange([In] int u_inRetainerNr, [In] sbyte u_boSetVariable, [In] double u_dbPowerMinRange, [In] double u_dbPowerMaxRange);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingVariablePowerRange([In] int u_inRetainerNr, [In][Out] ref sbyte u_pboSetVariable, [In][Out] ref double u_pdbPowerMinRange, [In][Out] ref double u_pdbPowerMaxRange);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingVariablePower([In] int u_inRetainerNr, [In] double u_dbPower);

        /// <summary>
        /// Unlike the range getter above, this uses out, so the caller need not initialize the
        /// variable. Getters in this interface mix out and ref; with ref, the caller's current
        /// value is also sent in.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingVariablePower([In] int u_inRetainerNr, out double u_pdbPower);

        /// <summary>
        /// The 17 values are passed by value in the order GetChecks returns them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetChecks([In] sbyte u_boPower, [In] sbyte u_boDrumCheck, [In] sbyte u_boLaserWater, [In] sbyte u_boSuction, [In] sbyte u_boHeartBeat, [In] sbyte u_boDeviceStatusCheck, [In] sbyte u_boChannelStatusCheck, [In] sbyte u_boHardwareFirmwareCheck, [In] sbyte u_boNIOSLogging, [In] sbyte u_boDetailedLogging, [In] sbyte u_boUploadLoggingBackup, [In] sbyte u_boShowHexCode, [In] sbyte u_boCheckPLCHeartBeat, [In] sbyte u_boCheckPLCRevision, [In] uint u_uiServiceScheduleDays, [In] uint u_uiLaserServiceHours, [In] uint u_uiUVExposerServiceHours);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAllowedPowerStates([In] sbyte u_boAllowPowerOff, [In] sbyte u_boAllowPowerOn);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllowedPowerStates([In][Out] ref sbyte u_pboAllowPowerOff, [In][Out] ref sbyte u_pboAllowPowerOn);

        /// <summary>
        /// Both flags are ref and are written back by the native call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void HasTensionRollerClawAndCounterBearing([In][Out] ref sbyte u_pboClaw, [In][Out] ref sbyte u_pboCounterBearing);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetOnflyExposeParams(out double u_pdbExposeIntensity);

        /// <summary>
        /// Takes eight doubles. GetUVLampParams returns them in the same order through ref
        /// parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetUVLampParams([In] double u_dbWidth, [In] double u_dbHeight, [In] double u_dbUVLampLaggingDistanceToChannel0MM, [In] double u_dbMaxCtrlValue, [In] double u_dbUVLampPWMThreshold, [In] double u_dbUVLampPWMWidthMM, [In] double u_dbUVLampPWMDutyMax, [In] double u_dbUVLampPWMDutyMin);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetUVLampParams([In][Out] ref double u_pdbWidth, [In][Out] ref double u_pdbHeight, [In][Out] ref double u_pdbUVLampLaggingDistanceToChannel0MM, [In][Out] ref double u_pdbMaxCtrlValue, [In][Out] ref double u_pdbUVLampPWMThreshold, [In][Out] ref double u_pdbUVLampPWMWidthMM, [In][Out] ref double u_pdbUVLampPWMDutyMax, [In][Out] ref double u_pdbUVLampPWMDutyMin);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetBlowUpValue([In] double u_dbBlowupValue);

        /// <summary>
        /// Returns one flag and three distances. SetSkipFullParams takes them in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSkipFullParams([In][Out] ref sbyte u_pboUseSkipFull, [In][Out] ref double u_pdbLeftSafetyDistance, [In][Out] ref double u_pdbRightSafetyDistance, [In][Out] ref double u_pdbMinimalSkipWidth);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSkipFullParams([In] sbyte u_boUseSkipFull, [In] double u_dbLeftSafetyDistance, [In] double u_dbRightSafetyDistance, [In] double u_dbMinimalSkipWidth);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsSelfCalibrationPossible(out sbyte u_pboSelfCalibration);

        /// <summary>
        /// The callback parameter is marshaled as an interface, so the native side receives a COM
        /// pointer to the managed object. That object must implement
        /// CAMInterOpLib.ITestSelfCalibrationSensorCB. The mode enum and the control value are
        /// passed by value alongside it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void StartSelfCalibrationOrSensorTest([In] _ECalibrationMode u_eCalibrationMode, [In] double u_dbMaxCtrlValueForService, [In] [MarshalAs(UnmanagedType.Interface)] CAMInterOpLib.ITestSelfCalibrationSensorCB u_pTestSelfCalibrationSensorCB);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void StopSelfCalibrationOrSensorTest();

        /// <summary>
        /// The sensor position here has the X before MM in its name, while the getter puts it
        /// after; both refer to the first argument slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSelfCalibrationParams([In] double u_dbSensorPosXMM, [In] double u_dbMeasureTimeMSec, [In] double u_dbCoolingTimeMSec, [In] double u_dbServiceWarningLevel, [In] double u_dbTolerancePercent);

        /// <summary>
        /// Not a mirror of the setter. It returns the five settable values first, then an int time
        /// in seconds and a further percent value that no setter in this interface accepts.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSelfCalibrationParams([In][Out] ref double u_pdbSensorPosMMX, [In][Out] ref double u_pdbMeasureTimeMSec, [In][Out] ref double u_pdbCoolingTimeMSec, [In][Out] ref double u_pdbServiceWarningLevel, [In][Out] ref double u_pdbTolerancePercent, [In][Out] ref int u_pinTimeSinceLastMeasurementSec, [In][Out] ref double u_pdbSelfCalibFiberLimitCtrlValuePercent);

        /// <summary>
        /// Sets a desired value and a control value for one channel. The getter instead returns the
        /// desired value and a measured value, so the second argument differs in meaning between
        /// the two.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSelfCalibrationParamsForChannel([In] uint u_uiChannelNr, [In] double u_dbDesiredValuePercent, [In] double u_dbCtrlValueButNotIfNegative);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSelfCalibrationParamsForChannel([In] uint u_uiChannelNr, [In][Out] ref double u_pdbDesiredValuePercent, [In][Out] ref double u_pdbMeasuredValuePercent);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsLaserReCalibrationPossible(out sbyte u_pboPossible);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetExternalSensorValue(out double u_dbValuePercent);

        /// <summary>
        /// The 64-bit policy word, the struct and the flag are all ref, so initialized values must
        /// be passed in. No bit layout for the word is defined in this interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPolicies([In][Out] ref ulong u_pui64Policies, [In][Out] ref _SimplePolicyDataStruct u_pPolicyData, [In][Out] ref sbyte u_pboPoliciesDefined);

        /// <summary>
        /// Here the struct is passed by value, so the marshaler copies it for the call. GetPolicies
        /// passes it by reference instead.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPolicies([In] ulong u_ui64Policies, [In] _SimplePolicyDataStruct u_PolicyData, [In] sbyte u_boPoliciesDefined);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMeasurePrintform([In][Out] ref sbyte u_pboMeasurePrintForm, [In][Out] ref double u_pdbTolerance);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMeasurePrintform([In] sbyte u_boMeasurePrintForm, [In] double u_dbTolerance);

        /// <summary>
        /// Returns six values through ref parameters, including two ints and an unsigned row count.
        /// SetMeasurePrintform above covers only the flag and the tolerance.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMeasurePrintformParams([In][Out] ref int u_pinMeasureAligment, [In][Out] ref uint u_puiNrOfRowsToMeasure, [In][Out] ref double u_pdbStartOffset, [In][Out] ref double u_pdbTolerance, [In][Out] ref int u_pinShowMode, [In][Out] ref sbyte u_pboInformPerSMS);

        /// <summary>
        /// Per retainer, sends an enum mode and an autofocus flag.
        /// IsPrintformMeasuringAllowedForRetainer returns both as ref parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPrintformMeasuringAllowedForRetainer([In] int u_inActRetainerNr, [In] _EPrintformMeasurementMode u_eMeasurePrintformMode, [In] sbyte u_boAutoFocus);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsPrintformMeasuringAllowedForRetainer([In] int u_inActRetainerNr, [In][Out] ref _EPrintformMeasurementMode u_peMeasurePrintformMode, [In][Out] ref sbyte u_pboAutoFocus);

        /// <summary>
        /// Returns three out values that need no initialization. ResetLaserServiceWarning below
        /// takes no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLaserServiceWarningInfo(out sbyte u_pboDisplayWarning, out int u_pinAllowedPostponeDays, out uint u_puiHoursRunning);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ResetLaserServiceWarning();

        /// <summary>
        /// The struct is passed as a pointer because of ref. The [In] attribute tells the marshaler
        /// not to copy native changes back into the caller's struct.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SendEventWithDataToLoggingService([In] ref _UserDefLoggingStruct u_pEventStruct, [In] sbyte u_boWait);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEmulateReferencing([In] sbyte u_boEmulate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEmulateReferencing(out sbyte u_pboEmulate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLoadCDSAllowed([In] sbyte u_boAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsLoadCDSAllowed(out sbyte u_pboAllowed);

        /// <summary>
        /// The enum chooses which counter is written. GetOperationHours reads the same counter back
        /// through an out parameter.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetOperationHours([In] _EOperatingHoursID u_eOperationHoursID, [In] uint u_uiHours);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetOperationHours([In] _EOperatingHoursID u_eOperationHoursID, out uint u_puiHours);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetStrippingParameter([In] double u_dbStrippingSpeedMps, [In] double u_dbStrippingPower, [In] double u_dbStrippingResX);

        /// <summary>
        /// Each cubage method below takes the same enum ID first, so the supports query can be
        /// checked for an ID before that ID is used with the setters and getters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SupportsAblationCubage([In] _EAblationCubageID u_eAblationCubageID, out sbyte u_pboSupports);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAblationCubages([In] _EAblationCubageID u_eAblationCubageID, [In] double u_dbCubage);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAblationCubages([In] _EAblationCubageID u_eAblationCubageID, out double u_pdbCubage);

        /// <summary>
        /// Per ID, stores a flag together with a limit. GetAblationCubageWarning returns both as
        /// out values in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAblationCubageWarning([In] _EAblationCubageID u_eAblationCubageID, [In] sbyte u_boShowWarning, [In] double u_dbCubageLimit);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAblationCubageWarning([In] _EAblationCubageID u_eAblationCubageID, out sbyte u_pboShowWarning, out double u_pdbCubageLimit);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetUsedBlowUpValue(out double u_pdbBlowupValue);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetUsedBlowUpValue([In]double u_dbBlowupValue);

        /// <summary>
        /// The unit enum selects the unit in which the single out value is returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCurrrentBlowUpSensorValue([In] _EBlowupValueUnit u_eUnit, out double u_pdbBlowupValue);

        /// <summary>
        /// Returns one calibration pair: a sensor reference in percent and a pressure reference in
        /// millibar. SetBlowUpValueCalibrationData takes them in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetBlowUpValueCalibrationData(out double u_pdbSensorRefValue_Percent, out double u_pdbPressureRefValue_mb);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetBlowUpValueCalibrationData([In] double u_dbSensorRefValue_Percent, [In] double u_dbPressureRefValue_mb);

        /// <summary>
        /// Returns a maximum in millibar and an int interval count. The setter takes them in the
        /// same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetBlowUpValueDisplayingData(out double u_pdbMaxDisplayedValue_mb, out int u_pinIntervals);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetBlowUpValueDisplayingData([In] double u_dbMaxDisplayedValue_mb, [In] int u_inIntervals);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTestOutputModeAllowed([In] sbyte u_boAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsTestOutputModeAllowed(out sbyte u_pboAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetHistoryWithoutSAAllowed([In] sbyte u_boAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsHistoryWithoutSAAllowed(out sbyte u_pboAllowed);

        /// <summary>
        /// Per retainer, sends three flags and an unsigned percent level. The getter returns the
        /// same four values as ref parameters in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingDrumVacuumParams([In]int u_inRetainerNr, [In]sbyte u_boActivate, [In]sbyte u_boDisplayGauge, [In]uint u_uiErrorLevelPercent, [In]sbyte u_boDrumRotationAllowedOnlyWithVacuum);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingDrumVacuumParams([In]int u_inRetainerNr, [In] [Out]ref sbyte u_pboActivate, [In][Out]ref sbyte u_pboDisplayGauge, [In][Out]ref uint u_puiErrorLevelPercent, [In][Out]ref sbyte u_pboDrumRotationAllowedOnlyWithVacuum);

        /// <summary>
        /// Takes only an on/off flag and no retainer number, unlike the vacuum parameter methods
        /// above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDrumVacuum([In]sbyte u_boOn);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSupportPlateOverride(out sbyte u_pboSupportPlate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSupportPlateOverride([In] sbyte u_boSupportPlate);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNitrogenFlowRateParams(out double u_pdbMinPercent, out double u_pdbMaxPercent);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNitrogenFlowRateParams([In]double u_dbMinPercent, [In]double u_dbMaxPercent);

        /// <summary>
        /// Per retainer, returns a flag and a tolerance in percent. SetFixingDrumClampingBarParams
        /// takes them in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingDrumClampingBarParams([In]int u_inRetainerNr, [In][Out]ref sbyte u_pboActivate, [In][Out]ref double u_pdbErrorTolerancePercent);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingDrumClampingBarParams([In]int u_inRetainerNr, [In]sbyte u_boActivate, [In]double u_dbErrorTolerancePercent);

        /// <summary>
        /// Returns two sensor/thickness pairs, minimum first and maximum second, interleaved as
        /// sensor, thickness, sensor, thickness. The setter uses the same interleaved order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDrumClampingCalibrationData(out double u_pdbSensorMinPercent, out double u_pdbThicknessMinMm, out double u_pdbSensorMaxPercent, out double u_pdbThicknessMaxMm);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDrumClampingCalibrationData([In] double u_dbSensorMinPercent, [In] double u_dbThicknessMinMm, [In] double u_dbSensorMaxPercent, [In] double u_dbThicknessMaxMm);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCurrrentDrumClampingBarSensorValue(out double u_pdbSensorPercent);

        /// <summary>
        /// Per retainer, with a ref flag. IsManualXZeroPosAllowed below takes no retainer number
        /// and returns its flag through out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingManualXZeroPosAllowed([In] int u_inRetainerNr, [In][Out] ref sbyte u_pboAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingManualXZeroPosAllowed([In] int u_inRetainerNr, [In] sbyte u_boAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsManualXZeroPosAllowed(out sbyte u_pboAllowed);

        /// <summary>
        /// Takes a channel number and returns one sensor value in percent.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLaserPowerSensorValue([In] uint u_uiChannelNr, out double u_pdbSensorPercent);

        /// <summary>
        /// Every parameter is input-only, so any data this call reads can reach the caller only
        /// through the callback object passed in.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSinamicsParameter([In][MarshalAs(UnmanagedType.Interface)] ISinamicsSettingsCB u_pISinamicsSettingsCB, [In] _EReadSinamicsParameter u_eParameterGroup);

        /// <summary>
        /// Takes two groups of arrays, each with its own count: resolution values with matching
        /// focus differences, and circumference values with matching focus differences. Each array
        /// is sent as a SAFEARRAY of doubles. The counts are separate arguments that the marshaler
        /// does not check against array lengths. For three resolutions, pass 3 and two arrays of
        /// length 3.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingFocusDiffListEx(
          [In] int u_inRetainerNr,
          [In] _EFocusDifferenceListMode u_eMode,
          [In] uint u_uiArraySizeResX,
          [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] u_adbResX,
          [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] u_adbFocusDifferenceResX,
          [In] uint u_uiArraySizeCircumference,
          [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] u_adbCircumference,
          [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] u_adbFocusDifferenceCircumference);

        /// <summary>
        /// The mode, both counts and all four arrays are out. The marshaler builds new managed
        /// arrays from the returned SAFEARRAYs, so no arrays need to be allocated beforehand.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingFocusDiffListEx(
          [In] int u_inRetainerNr,
          out _EFocusDifferenceListMode u_peMode,
          out uint u_puiArraySizeResX,
          [Out][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_adbResX,
          [Out][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_adbFocusDifferenceResX,
          out uint u_puiArraySizeCircumference,
          [Out][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_adbCircumference,
          [Out][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] out double[] u_adbFocusDifferenceCircumference);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetInfoServiceParams([In] sbyte u_boUseInfoService);

        /// <summary>
        /// The flag is ref even though its name lacks the p used elsewhere, so the caller's value
        /// is sent in and overwritten.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetInfoServiceParams([In][Out] ref sbyte u_boUseInfoService);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsCoverOpenDuringPostMovementAvailable(out sbyte u_pboIsAvailable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSupportLowResolutionOutput(out sbyte u_pboSupportLowRes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetSupportLowResolutionOutput([In] sbyte u_boSupportLowRes);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSupportPlateClampingBar(out sbyte u_pboSupportsPlateClampingBar);

        /// <summary>
        /// Per retainer, sends a flag, a force limit in newtons, a weight in kilograms and a
        /// reference thickness in millimetres. The getter returns the same values as ref parameters
        /// in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingCentrifugalForceLimitParams(
          [In] int u_inRetainerNr,
          [In] sbyte u_boActivate,
          [In] double u_dbMaxCentrifugalForceN,
          [In] double u_dbMaxMaterialWeightKG,
          [In] double u_dbMaxMaterialWeightThicknessReferenceMM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingCentrifugalForceLimitParams(
          [In] int u_inRetainerNr,
          [In] [Out] ref sbyte u_pboActivate,
          [In] [Out] ref double u_pdbMaxCentrifugalForceN,
          [In] [Out] ref double u_pdbMaxMaterialWeightKG,
          [In] [Out] ref double u_pdbMaxMaterialWeightThicknessReferenceMM);

        /// <summary>
        /// Two inputs go in by value: a thickness and a circumference, both in millimetres. Two
        /// speeds come back as out values, minimum first.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMinMaxSpeedForMaterialThicknessAndCircumference(
          [In] double u_dbThicknessMM,
          [In] double u_dbCircumferenceMm,
          out double u_pdbMinSpeedMPS,
          out double u_pdbMaxSpeedMPS);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEnablePulseExtension(out sbyte u_pboEnable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEnablePulseExtension([In] sbyte u_boEnable);

        /// <summary>
        /// The address is exchanged as a BSTR string. This interface imposes no format on it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetPLCEthernetIP([MarshalAs(UnmanagedType.BStr)] out string u_pbstrPLCEthernetIP);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPLCEthernetIP([In][MarshalAs(UnmanagedType.BStr)] string u_bstrPLCEthernetIP);

        /// <summary>
        /// Per retainer, returns a flag, an enum mode and five times in seconds.
        /// SetFixingInverterRampGeneratorParams takes the same eight values in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingInverterRampGeneratorParams(
          [In] int u_inRetainerNr,
          [In] [Out] ref sbyte u_pboUseRampSettings,
          [In] [Out] ref _ERampGeneratorMode u_peMode,
          [In] [Out] ref double u_pdbRampUpTimeSec,
          [In] [Out] ref double u_pdbRampDownTimeSec,
          [In] [Out] ref double u_pdbRampInitialRoundingSec,
          [In] [Out] ref double u_pdbRampFinalRoundingSec,
          [In] [Out] ref double u_pdbOFF3RampDownSec);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingInverterRampGeneratorParams(
          [In] int u_inRetainerNr,
          [In] sbyte u_boUseRampSettings,
          [In] _ERampGeneratorMode u_eMode,
          [In] double u_dbRampUpTimeSec,
          [In] double u_dbRampDownTimeSec,
          [In] double u_dbRampInitialRoundingSec,
          [In] double u_dbRampFinalRoundingSec,
          [In] double u_dbOFF3RampDownSec);

        /// <summary>
        /// A separate one-byte out flag, not tied to any retainer number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsInverterRampGenParameterSupported(out sbyte u_pboSupported);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFinishedSignalPulseDuration(out uint u_puiPulseDurationSec);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFinishedSignalPulseDuration([In] uint u_uiPulseDurationSec);

        /// <summary>
        /// Per retainer, sends a flag and a minimum and maximum force in newtons. The getter
        /// returns them as ref parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingTailstockForceLimitParams(
          [In] int u_inRetainerNr,
          [In] sbyte u_boActivate,
          [In] double u_dbMinTailstockForceN,
          [In] double u_dbMaxTailstockForceN);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingTailstockForceLimitParams(
          [In] int u_inRetainerNr,
          [In] [Out] ref sbyte u_pboActivate,
          [In] [Out] ref double u_pdbMinTailstockForceN,
          [In] [Out] ref double u_pdbMaxTailstockForceN);

        /// <summary>
        /// Calibration here is a single pair of sensor percent and force, unlike the two-point
        /// clamping data above.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTailstockForceCalibrationData(out double u_pdbSensorPercent, out double u_pdbForce);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetTailstockForceCalibrationData([In] double u_dbSensorPercent, [In] double u_dbForce);

        /// <summary>
        /// Both outputs are ref, so the current sensor value and force are written into
        /// caller-initialized variables.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetTailstockForceValue([In] [Out] ref double u_pdbSensorPercent, [In] [Out] ref double u_pdbForce);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetStandardAsPrivilegedUserAllowed([In] sbyte u_boAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsStandardAsPrivilegedUserAllowed(out sbyte u_pboAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFocusDifferenceMode([In] int u_inRetainerNr, [In] _EFocusDifferenceMode u_eFocusDifferenceMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFocusDifferenceMode([In] int u_inRetainerNr, [In] [Out] ref _EFocusDifferenceMode u_peFocusDifferenceMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEnableDifferentFocusDifferenceForGalvano(out sbyte u_pboEnable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEnableDifferentFocusDifferenceForGalvano([In] sbyte u_boEnable);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void DrumOnWithSlowestPossibleSpeedAndNoStatusServiceSwitch();

        /// <summary>
        /// Returns two out flags. SetEnableMultiLayerOutput takes them in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetEnableMultiLayerOutput(out sbyte u_pboEnable, out sbyte u_pboMultiLayerBG100DuringLastStep);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetEnableMultiLayerOutput([In] sbyte u_boEnable, [In] sbyte u_boMultiLayerBG100DuringLastStep);

        /// <summary>
        /// Per retainer, stores whether milling and hoovering are allowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFixingMillingAndHooveringParams([In] int u_inRetainerNr, [In] sbyte u_boAllowMilling, [In] sbyte u_boAllowHoovering);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetFixingMillingAndHooveringParams([In] int u_inRetainerNr, [In] [Out] ref sbyte u_pboAlloweMilling, [In] [Out] ref sbyte u_pboAllowHoovering);

        /// <summary>
        /// Takes three activation flags. GetMilling_Hoovering_Skipping returns six: the three
        /// allowed flags first, then the three activation flags in the same order as here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMilling_Hoovering_Skipping([In] sbyte u_boActivateMilling, [In] sbyte u_boActivateHoovering, [In] sbyte u_boActivateSkipping);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetMilling_Hoovering_Skipping(
          [In] [Out] ref sbyte u_pboMillingAllowed,
          [In] [Out] ref sbyte u_pboHooveringAllowed,
          [In] [Out] ref sbyte u_pboSkippingAllowed,
          [In] [Out] ref sbyte u_pboActivateMilling,
          [In] [Out] ref sbyte u_pboActivateHoovering,
          [In] [Out] ref sbyte u_pboActivateSkipping);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsExposeIntensityAllowed(out sbyte u_pboIsExposeIntensityAllowed);

        /// <summary>
        /// The struct is ref with in and out, so its current contents are sent in and replaced by
        /// the native values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAX5000MotionParameter([In] [Out] ref _SMotionParaRot u_psRotationDrivePara);

        /// <summary>
        /// The setter takes no axis selector, and its struct type differs from the one
        /// GetLinearAxisMotionParameter fills. A value read there cannot be passed straight back
        /// here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetLinearAxisMotionParameter([In] ref _SMotionParaLin u_psRotationDrivePara);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetLinearAxisMotionParameter([In] _ELinearAxis u_eLinearAxis, [In] [Out] ref _SMotionParaLinPlusStopPara u_psRotationDrivePara);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsPrintingformDetectionAtFocusPosition(out sbyte u_pboIsPrintingformDetectionAtFocusPosition);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void ResetAfterStopWorking();

        /// <summary>
        /// Returns three ramp values through ref parameters, so they need initialized variables.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDefaultRampGeneratorParams([In] [Out] ref double u_pdbNormalRampDownTimeSec, [In] [Out] ref double u_pdbSS1RampDownTimeSec, [In] [Out] ref double u_pdbSS1DelayTimeToSTO);

        /// <summary>
        /// Like GetSinamicsParameter, this takes only inputs: a callback object and four flags. Any
        /// results can only come back through the callback.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RequestNORD_SK550Data([In] [MarshalAs(UnmanagedType.Interface)] IAX5000SettingsCB u_pIAX5000SettingsCB, [In] sbyte u_boRequestForAxisXDrive, [In] sbyte u_boReadMessages, [In] sbyte u_boReadParameters, [In] sbyte u_boWriteParameters);

        /// <summary>
        /// Sends the callback object along with four ramp values. Nothing is returned through
        /// parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNORD_SK550RampParameter([In] [MarshalAs(UnmanagedType.Interface)] IAX5000SettingsCB u_pIAX5000SettingsCB, [In] double u_dbRampUpTimeSec, [In] double u_dbRampDownTimeSec, [In] double u_dbRampRoundingPercent, [In] double u_dbOFF3RampDownTimeSec);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetChangeEncoder0OffsetWithoutSAAllowed([In] sbyte u_boAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsChangeEncoder0OffsetWithoutSAAllowed(out sbyte u_pboAllowed);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void IsLaserReCalibrationPositionEditable(out sbyte u_pboEditable);

        /// <summary>
        /// Returns an enum, a flag and an unsigned flow value as out parameters.
        /// SetRS485ComChillerParameters takes them in the same order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRS485ComChillerParameters(out _EUseCoolingRS485Device u_peUseRS485ComToChiller, out sbyte u_pboUseChillerRegulation, out uint u_puiRequiredCoolingWaterFlow100MLPM);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRS485ComChillerParameters([In] _EUseCoolingRS485Device u_eUseRS485ComToChiller, [In] sbyte u_boUseChillerRegulation, [In] uint u_uiRequiredCoolingWaterFlow100MLPM);
    }
}
