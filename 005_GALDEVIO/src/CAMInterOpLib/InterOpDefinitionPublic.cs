/*
 * Declares two native COM interfaces so managed code can call a COM object through them. IDeviceVM
 * carries a long series of calls that pass axis, temperature, pressure, laser and message data as
 * plain values, enums, strings and SAFEARRAYs. A few of its calls run dialogs or measurements and
 * return results through out or ref arguments. IGetInfoFromJobWizardCB has one method that fills a
 * structure for the caller. No member has PreserveSig, so each call checks the HRESULT the native
 * method returns and throws when it reports failure, instead of returning an error code.
 */
namespace CAMInterOpLib
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The order of the methods below fixes their COM vtable slots, so adding, removing or
    /// reordering members breaks every caller compiled against the native interface; append new
    /// members at the end only. Its GUID and layout must stay equal to the native definition.
    /// </summary>
    [Guid("66ABF1D4-0C95-4155-8C4D-9E86D105E1E9"), ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IDeviceVM
    {
        /// <summary>
        /// InternalCall means the method has no managed body; the call goes through the COM
        /// object's vtable. Wherever a bool appears in these COM signatures it is marshaled as a
        /// 2-byte VARIANT_BOOL, not as a 4-byte Win32 BOOL.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetCAMOutputModule([In, MarshalAs(UnmanagedType.Interface)] ICAMOutputModule u_pOutputModule);
        /// <summary>
        /// A BSTR is allocated from the managed string for the length of the call, and a null
        /// string is passed as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetDlgTitle([In, MarshalAs(UnmanagedType.BStr)] string u_bstrDlgTitle);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRevisionString([In, MarshalAs(UnmanagedType.BStr)] string u_bstrRevision);
        /// <summary>
        /// The dialog result arrives only through the out flag. The native side writes a
        /// VARIANT_BOOL into the caller's slot.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShowEmergencyStopDlg(out bool u_pboOk);
        /// <summary>
        /// The window handle is passed as a 64-bit integer whatever the process bitness. A caller
        /// holding an IntPtr converts it with ToInt64, and the native parameter is read as a 64-bit
        /// value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShowServiceReminderDlg([In] long u_hWnd, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrRemindText);
        /// <summary>
        /// Each enum argument is passed as its underlying integer, so the numeric values of the
        /// managed enums must match the native ones. Five doubles come before the bool and two
        /// after it, and nothing in the types stops two of them from being swapped.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateAxisParameter([In] double u_dbAxisXSpindleAscentMmPerSteps, [In] double u_dbSpeedFactor, [In] double u_dbDistanceHomeStart, [In] double u_dbDistanceMaxMm, [In] bool u_boAxisZAvailable, [In] _EZAxisType u_eZAxisType, [In] double u_dbAxisZSpindleAscentMmPerSteps, [In] double u_dbDistanceMaxZ);
        /// <summary>
        /// Six arguments share _EAxisLEDStatus and three are bool, so swapped arguments still
        /// compile; only the declared order keeps them apart. The Z variant below takes no
        /// displayed position. The milling variant also has no right-sensor argument, so argument
        /// lists cannot be copied from one to another.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateHeadPositionXAndSensorAndSwitches([In] double u_dbHeadPositionXMM, [In] double u_dbDisplayedHeadPositionXMM, [In] _EAxisLEDStatus u_eLEDStatusLeftSwitch, [In] _EAxisLEDStatus u_eLEDStatusLeftSensor, [In] _EAxisLEDStatus u_eLEDStatusRightSwitch, [In] _EAxisLEDStatus u_eLEDStatusRightSensor, [In] _EAxisLEDStatus u_eLEDStatusMoving, [In] _EAxisLEDStatus u_eLEDStatusReferencing, [In] bool u_boMoving, [In] bool u_boReferencing, [In] bool boIsXAxisBusy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateHeadPositionZAndSensorAndSwitches([In] double u_dbHeadPositionZMM, [In] _EAxisLEDStatus u_eLEDStatusLeftSwitch, [In] _EAxisLEDStatus u_eLEDStatusLeftSensor, [In] _EAxisLEDStatus u_eLEDStatusRightSwitch, [In] _EAxisLEDStatus u_eLEDStatusRightSensor, [In] _EAxisLEDStatus u_eLEDStatusMoving, [In] _EAxisLEDStatus u_eLEDStatusReferencing, [In] bool u_boMoving, [In] bool u_boReferencing, [In] bool u_boAxisBusy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateServiceAccess([In] bool u_boServiceAccess);
        /// <summary>
        /// Each array is sent as a SAFEARRAY tagged with its listed element type: VT_BSTR for
        /// strings, VT_INT for the int arrays and VT_I4 for the enum arrays. The marshaler does not
        /// check that the six arrays have equal lengths, so callers must keep any
        /// element-by-element relation between them themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateDevicePanelMsgList([In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] u_astrMsgList, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_INT)] int[] u_ainErrorID, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] _EPanelMsgType[] u_aeMsgTypeList, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_BSTR)] string[] u_astrButtonText, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_INT)] int[] u_aeButtonCmdID, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_I4)] _EPanelMsgAnimation[] u_aeAnimation, [In] bool u_boDbgMode, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrDbgMessages, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrBuffer_MissingRow_Underrun, [In] bool u_boAsError);
        /// <summary>
        /// Twelve threshold doubles follow the labels in groups of four per temperature: warning
        /// min, warning max, error min, error max. Each group has the same types, so only the order
        /// keeps them apart.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateTemperatureSetup([In] bool u_boMonitorTemp1, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrTemp1Label, [In] bool u_boMonitorTemp2, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrTemp2Label, [In] bool u_boMonitorTemp3, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrTemp3Label, [In] double u_dbCoolingTemperatureWarningMin, [In] double u_dbCoolingTemperatureWarningMax, [In] double u_dbCoolingTemperatureErrorMin, [In] double u_dbCoolingTemperatureErrorMax, [In] double u_dbCoolingTemperature2WarningMin, [In] double u_dbCoolingTemperature2WarningMax, [In] double u_dbCoolingTemperature2ErrorMin, [In] double u_dbCoolingTemperature2ErrorMax, [In] double u_dbCoolingTemperature3WarningMin, [In] double u_dbCoolingTemperature3WarningMax, [In] double u_dbCoolingTemperature3ErrorMin, [In] double u_dbCoolingTemperature3ErrorMax, [In] bool u_boSupportsSecondTemp1);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateTemperatures([In] double u_dbTemp1, [In] double u_dbAdditionalTemp1, [In] double u_dbTemp2, [In] double u_dbTemp3);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateQueueBufferStatus([In] double u_dbSWQueueFillingPercent, [In] double u_dbHWQueueFillingPercent);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdatePrintingFormParameter([In] double u_dbCircumference, [In] double u_dbScreenLength, [In] double u_dbLeftScreenOffset, [In] double u_dbRightScreenOffset, [In] bool u_boIsCrashSensorAvailable, [In] bool m_boIsEndless);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateRotationDriveParameter([In] double u_dbMinDrumSpeedMPS, [In] double u_dbMaxDrumSpeedMPS, [In] bool u_boPrintformLockingSupported, [In] bool u_boSupportTensionRollerClaws);
        /// <summary>
        /// The uint arguments are unsigned 32-bit values, and a negative int cast to uint reaches
        /// the native side as a large positive number.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateEVRARIAEncoderParameter([In] double u_dbCurrentDrumSpeedMPS, [In] uint u_uiEVRARIAPulses, [In] uint u_uiPulsesMin, [In] uint u_uiPulsesMax, [In] uint u_uiEncoderPulsesA, [In] uint u_uiEncoderPulsesB, [In] bool u_boEVRARIAStable, [In] bool u_boIsSyncImpulse, [In] double u_dbMaxPixelFrequency);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateSuctionSetup([In] bool u_boSupportsSuction, [In] _EVacuumSensorAvailability u_SensorAvailability, [In] double u_dbSuctionWarningMin, [In] double u_dbSuctionWarningMax, [In] double u_dbSuctionErrorMin, [In] double u_dbSuctionErrorMax);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateSuctionParameter([In] bool u_boSuctionOn, [In] double u_dbSuctionValue, [In] double u_dbExhaustErrorLevel, [In] bool u_boSuctionWarning, [In] bool u_boSuctionError);
        /// <summary>
        /// The interval count is an unsigned 32-bit value passed separately from the thresholds.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateAirPressureSetup([In] bool u_boMonitorPressure, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrPressureLabel, [In] double u_dbPressureWarningMin, [In] double u_dbPressureWarningMax, [In] double u_dbPressureErrorMin, [In] double u_dbPressureErrorMax, [In] uint u_uiNrOfIntervals);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdatePressure([In] double u_dbPressure, [In] bool u_boDisplayDrumVacuum, [In] double u_dbDrumVacuum, [In] double u_dbDrumVacuumErrorLevel);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateCoverAndPrintformLockStateAndTensionRollerClaws([In] bool u_boCoverClosedState, [In] bool u_boCoverLocked, [In] bool u_boPrintformLocked, [In] bool u_boTensionRollerClawsClosed);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateFixingSystem([In] int u_inFixingID);
        /// <summary>
        /// The count is passed apart from the VT_R8 SAFEARRAY, and the array carries its own
        /// bounds. The marshaler does not relate the two, so the count and the array length are
        /// kept consistent only by the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateLaserPowerSetup([In] uint u_uiNrOfPowerDisplays, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_R8)] double[] u_pdbRequiredPowerWatt, [In] double u_dbWarningTolerance, [In] double u_dbErrorTolerance);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateLaserInstable([In] uint u_uiChannelNr, [In] bool u_boInstableUp, [In] bool u_boInstableDown, [In] bool u_boFlash, [In] uint u_uiFlashLaserInstableValuePercent);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateLaserPower([In] uint u_uiChannelNr, [In] double u_pdbPowerWatt);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateExposureIntensity([In] double u_dbExposureIntensity, [In] double u_dbCurrentExposeIntensity);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateTailstockForce([In] bool u_boDisplayTailstockForce, [In] double u_dbValuePercent, [In] double u_dbMinValuePercent, [In] double u_dbMaxValuePercent);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetAxisTestProgressAsync([In] double u_dbPercent);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetFocusWizardSupport([In] _ESupportFocusWizard u_eSupportFocusWizard);
        /// <summary>
        /// The job name goes as a BSTR, and each enum as its integer value. The last argument is
        /// marshaled according to the layout of _SimpleMQTT_I40_Data.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnJobTermination([In] _EEngraveCmdMode u_eCmdMode, [In] _EJobTerminationResult u_eJobTerminationResult, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrJobName, [In] _SimpleMQTT_I40_Data u_I40Data);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetNrOfChannels([In] uint u_uiNrOfChannels);
        /// <summary>
        /// With [In, Out] ref, the caller's value is sent in and whatever the native side writes is
        /// copied back into the same variable. The variable must therefore be initialised before
        /// the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OpenRetainerSelectionDialogForEmulation([In, Out] ref int u_pinRetainerID);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RetainerValid([In] bool u_boValid, [In] int u_inRetainerNr, [In] bool u_boManXZeroPosAllowed, [In] bool u_boVariableRetainerSizeSupported, [In] _EPrintformMeasurementMode u_ePrintformMeasurementMode, [In] bool u_boAutoFocusAllowed);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPrintformMeasurementValid();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetPrintformMeasurementInvalid();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateMeasureProgress([In] bool u_boInit, [In] bool u_boExit, [In] int u_inPercent);
        /// <summary>
        /// The argument is passed as a COM interface pointer for ID3DPrintform, with the tolerance
        /// as a separate double.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Set3DPrintformData([In, MarshalAs(UnmanagedType.Interface)] ID3DPrintform u_pI3DPrintformData, [In] double u_dbTolerance);
        /// <summary>
        /// The tolerance is sent in and may come back changed, because the parameter is in/out.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Show3DPrintformData([In, Out] ref double u_dbTolerance);
        /// <summary>
        /// These values are 4-byte floats, unlike the doubles used elsewhere, so double values are
        /// narrowed at the call. All data goes in one flat VT_INT SAFEARRAY, and the two uint
        /// counts are passed beside it without the marshaler checking them against its length.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetRawDataFor3DPrintform([In] float u_flCircumference, [In] float dbScreenLength, [In] float dbStartOffset, [In] float dbTolerance, [In] int inMeasureReferenceValue, [In] float dbSensorResolution, [In] int inMeasureMinValue, [In] int inMeasureMaxValue, [In] uint uiNrOfArrays, [In] uint uiArraySize, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_INT)] int[] pinArrays);
        /// <summary>
        /// Thirteen results come back through out arguments, and the last one is an out SAFEARRAY.
        /// The marshaler turns the SAFEARRAY the native side returns into a new managed int array.
        /// Out values have no defined meaning before the call, so callers should read them only
        /// after it returns without throwing; u_pboOk then holds the success flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnAutoDepthCalibrationMeasuringReady([In] bool u_boOnlyForCheck, [In] bool u_boSurfaceCompensation, [In] uint u_uiArraySize, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_INT)] int[] u_pinArray, [In] int u_inMinValue, [In] int u_inMaxValue, [In] int u_inReferencePulseValue, [In] double dbMeasuredCircumference, out double u_dbStartY, out double u_dbEngraveHeight, out double u_dbCircumferenceMaterial, out double u_dbCircumference, out double u_dbSpeedMPS, out double u_dbRes, out uint u_uiMoveOffset, out uint u_uiStepWidth, out uint u_uiIndexForMeasureBegin, out uint u_uiDepthArraySize, out uint u_uiArraySizeSurfaceCompensation, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_INT)] out int[] u_pinArraySurfaceCompensation, out bool u_pboOk);
        /// <summary>
        /// Same input shape as the surface-array part of the previous method, but nothing is
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnAutoDepthCalibrationMeasuringSurfaceCompensationReady([In] bool u_boOnlyForCheck, [In] uint u_uiArraySize, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_INT)] int[] u_pinSurfaceArray, [In] int u_inMinValue, [In] int u_inMaxValue, [In] int u_inReferencePulseValue);
        /// <summary>
        /// The curve values go as a VT_UINT SAFEARRAY. The separate size argument is not tied to
        /// the array length by the marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ShowAutoDepthCalibrationCurve([In] uint u_uiCalibrationCurveSize, [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UINT)] uint[] u_pinCalibrationCurveValues, [In] double u_dbMaxDepthMM);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateAdditionalErrorInfos();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnPreDeviceChanged();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void OnDeviceChanged();
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ChangeTypeOfOutputDevice([In] _ETypeOfOutputDevice u_eType);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateHeadPositionMillingZAndSensorAndSwitches([In] double u_dbHeadPositionZMM, [In] _EAxisLEDStatus u_eLEDStatusLeftSwitch, [In] _EAxisLEDStatus u_eLEDStatusLeftSensor, [In] _EAxisLEDStatus u_eLEDStatusRightSwitch, [In] _EAxisLEDStatus u_eLEDStatusMoving, [In] _EAxisLEDStatus u_eLEDStatusReferencing, [In] bool u_boMoving, [In] bool u_boReferencing, [In] bool u_boAxisBusy);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetMeasurePrintformActive([In] bool u_boMeasurePrintformActive);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateMillingAxisParameter([In] bool u_boAxisZMillingAvailable, [In] double u_dbAxisZMillingSpindleAscentMmPerSteps);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateAxisMoveAllowed([In] bool u_boAxisXMoveAllowed, [In] bool u_boAxisZMoveAllowed, [In] bool u_boAxisZMillingMoveAllowed);
        /// <summary>
        /// The result is written through the out VARIANT_BOOL. A failing HRESULT throws before that
        /// value can be read.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void RebootRequired(out bool u_pboOk);
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ManXZeroPosChanged();
    }

    /// <summary>
    /// This callback uses the same IUnknown-based declaration style, so its GUID and
    /// method order must match the native definition.
    /// </summary>
    [Guid("911287DB-C10B-497E-94B1-133AC118EA2D"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), ComImport]
    public interface IGetInfoFromJobWizardCB
    {
        /// <summary>
        /// The structure is marshaled out only, so nothing is sent in and the native side must fill
        /// every field the caller reads. The uint argument selects which object's data is wanted.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDataFromJobWizard([In] uint u_uiArrangerInfoObjNr, out CAMInterOpLib._SimpleCreateJobParamsToArranger u_pCreateJobStruct);
    }
}
