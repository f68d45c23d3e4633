/*
 * Declares a COM interface with a fixed GUID, derived from IUnknown, through which a caller drives
 * a device view model. The caller first hands over an output module, then pushes setup values such
 * as axis data and temperature, suction, pressure and laser limits. After that it streams live
 * readings and states. Dialog methods return their results through out or ref parameters instead
 * of return values.
 */
using CAMInterOpLib;
using System;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
   /// <summary>
   /// The GUID is the interface ID that callers query for. Because the interface is IUnknown-based
   /// with no IDispatch, each method is reached only by its vtable slot, which follows declaration
   /// order. Inserting, removing or reordering members, or changing a signature, breaks callers
   /// built against the current layout.
   /// </summary>
   [GuidAttribute("4688BD36-4186-43D5-A034-958737F2AD90")]
   [ComVisibleAttribute(true)]
   [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
   public interface IDeviceVM
   {
      /// <summary>
      /// The same output module setter appears on IJobStatusVM, so each view model receives the
      /// module pointer through its own call.
      /// </summary>
      void SetCAMOutputModule([In] ICAMOutputModule u_pOutputModule);
      void SetDlgTitle([In] string u_strDlgTitle);
      void SetRevisionString([In] string u_strRevision);
      /// <summary>
      /// The dialog outcome comes back through the out parameter, marshalled as a one-byte bool.
      /// The method itself carries no data beyond its COM status.
      /// </summary>
      void ShowEmergencyStopDlg([MarshalAs(UnmanagedType.I1)] out bool u_pboOk);
      /// <summary>
      /// The window handle arrives as IntPtr, a raw pointer-sized value, next to the reminder text.
      /// </summary>
      void ShowServiceReminderDlg([In] IntPtr u_HWND, [In] string u_strRemindText);
      /// <summary>
      /// X-axis and Z-axis parameters arrive in one call. The Z spindle ascent and Z maximum travel
      /// are passed even when the Z availability flag beside them is false.
      /// </summary>
      void UpdateAxisParameter([In] double u_dbAxisXSpindleAscentMmPerSteps, [In] double u_dbSpeedFactor
            , [In] double u_dbDistanceHomeStart, [In] double u_dbDistanceMaxMm, [In] bool u_boAxisZAvailable
            , [In] double u_dbAxisZSpindleAscentMmPerSteps, [In] double u_dbDistanceMaxZ);
      /// <summary>
      /// Bools without MarshalAs use the COM default, a two-byte VARIANT_BOOL, unlike the
      /// parameters marked I1 elsewhere, so a native caller must pass matching widths. Both an
      /// actual and a displayed X head position are supplied.
      /// </summary>
      void UpdateHeadPositionXAndSensorAndSwitches([In] double u_dbHeadPositionXMM
            , [In] double u_dbDisplayedHeadPositionXMM
            , [In] EAxisLEDStatus u_eLEDStatusLeftSwitch, [In] EAxisLEDStatus u_eLEDStatusLeftSensor
            , [In] EAxisLEDStatus u_eLEDStatusRightSwitch, [In] EAxisLEDStatus u_eLEDStatusRightSensor
            , [In] EAxisLEDStatus u_eLEDStatusMoving, [In] EAxisLEDStatus u_eLEDStatusReferencing
            , [In] bool u_boMoving, [In] string u_strMovingText, [In] bool u_boReferencing, [In] bool boIsXAxisBusy);
      /// <summary>
      /// This mirrors the X-axis update for Z, but has no displayed position and no moving text.
      /// </summary>
      void UpdateHeadPositionZAndSensorAndSwitches([In] double u_dbHeadPositionZMM
            , [In] EAxisLEDStatus u_eLEDStatusLeftSwitch, [In] EAxisLEDStatus u_eLEDStatusLeftSensor
            , [In] EAxisLEDStatus u_eLEDStatusRightSwitch, [In] EAxisLEDStatus u_eLEDStatusRightSensor
            , [In] EAxisLEDStatus u_eLEDStatusMoving, [In] EAxisLEDStatus u_eLEDStatusReferencing
            , [In] bool u_boMoving, [In] bool u_boReferencing, [In] bool u_boAxisBusy);
      void UpdateServiceAccess([In, MarshalAs(UnmanagedType.I1)] bool u_boServiceAccess);
      /// <summary>
      /// Arrays without a size attribute marshal as SAFEARRAYs under COM interop and carry their
      /// own lengths. Messages, error IDs, types, button texts, command IDs and animations each
      /// arrive as a separate array.
      /// </summary>
      void UpdateDevicePanelMsgList([In] string[] u_astrMsgList
            , [In] int[] u_ainErrorID
            , [In] EPanelMsgType[] u_aeMsgTypeList
            , [In] string[] u_astrButtonText
            , [In] int[] u_aeButtonCmdID
            , [In] EPanelMsgAnimation[] u_aeAnimation
            , [In] bool u_boDbgMode
            , [In] string u_bstrDbgMessages
            , [In] string u_strBuffer_MissingRow_Underrun
            , [In] bool u_boAsError);
      /// <summary>
      /// Each of three temperature channels gets a monitor flag, a label, and warning and error
      /// minimum and maximum values. The final flag follows the third channel's limits.
      /// </summary>
      void UpdateTemperatureSetup([In, MarshalAs(UnmanagedType.I1)] bool u_boMonitorTemp1, [In] string u_strTemp1Label, [In, MarshalAs(UnmanagedType.I1)] bool u_boMonitorTemp2, [In] string u_strTemp2Label, [In, MarshalAs(UnmanagedType.I1)] bool u_boMonitorTemp3, [In] string u_strTemp3Label, [In] double u_dbCoolingTemperatureWarningMin, [In] double u_dbCoolingTemperatureWarningMax
            , [In] double u_dbCoolingTemperatureErrorMin, [In] double u_dbCoolingTemperatureErrorMax
            , [In] double u_dbCoolingTemperature2WarningMin, [In] double u_dbCoolingTemperature2WarningMax
            , [In] double u_dbCoolingTemperature2ErrorMin, [In] double u_dbCoolingTemperature2ErrorMax
            , [In] double u_dbCoolingTemperature3WarningMin, [In] double u_dbCoolingTemperature3WarningMax
            , [In] double u_dbCoolingTemperature3ErrorMin, [In] double u_dbCoolingTemperature3ErrorMax
                        , [In, MarshalAs(UnmanagedType.I1)] bool u_boSupportsSecondTemp1);
      /// <summary>
      /// Four readings arrive: one for each of the three channels, plus an additional reading for
      /// the first channel.
      /// </summary>
      void UpdateTemperatures([In] double u_dbTemp1, [In] double u_dbAdditionalTemp1, [In] double u_dbTemp2, [In] double u_dbTemp3);
      void UpdateQueueBufferStatus([In] double u_dbSWQueueFillingPercent, [In] double u_dbHWQueueFillingPercent);
      void UpdatePrintingFormParameter([In] double u_dbCircumference, [In] double u_dbScreenLength
            , [In] double u_dbLeftScreenOffset, [In] double u_dbRightScreenOffset, [In, MarshalAs(UnmanagedType.I1)] bool u_boIsCrashSensorAvailable
            , [In, MarshalAs(UnmanagedType.I1)] bool m_boIsEndless);
      void UpdateRotationDriveParameter([In] double u_dbMinDrumSpeedMPS, [In] double u_dbMaxDrumSpeedMPS, [In, MarshalAs(UnmanagedType.I1)] bool u_boPrintformLockingSupported, [In, MarshalAs(UnmanagedType.I1)] bool u_boSupportTensionRollerClaws);
      void UpdateEVRARIAEncoderParameter([In] double u_dbCurrentDrumSpeedMPS, [In] uint u_uiEVRARIAPulses, [In] uint u_uiPulsesMin, [In] uint u_uiPulsesMax, [In] uint u_uiEncoderPulsesA, [In] uint u_uiEncoderPulsesB, [In] bool u_boEVRARIAStable, [In] bool u_boIsSyncImpulse, [In] double u_dbMaxPixelFrequency);
      /// <summary>
      /// The vacuum sensor availability enum crosses as a four-byte integer.
      /// </summary>
      void UpdateSuctionSetup([In] bool u_boSupportsSuction, [In, MarshalAs(UnmanagedType.I4)] CAMDeviceLib._EVacuumSensorAvailability u_SensorAvailability, [In] double u_dbSuctionWarningMin, [In] double u_dbSuctionWarningMax, [In] double u_dbSuctionErrorMin, [In] double u_dbSuctionErrorMax);
      void UpdateSuctionParameter([In] bool u_boSuctionOn, [In] double u_dbSuctionValue, [In] bool u_boSuctionWarning, [In] bool u_boSuctionError);
      void UpdateAirPressureSetup([In] bool u_boMonitorPressure, [In] string u_strPressureLabel, [In] double u_dbPressureWarningMin, [In] double u_dbPressureWarningMax, [In] double u_dbPressureErrorMin, [In] double u_dbPressureErrorMax, [In] uint u_uiNrOfIntervals);
      void UpdatePressure([In] double u_dbPressure, [In] double u_dbDrumVacuum);
      void UpdateCoverAndPrintformLockStateAndTensionRollerClaws([In, MarshalAs(UnmanagedType.I1)] bool u_boCoverClosedState, [In, MarshalAs(UnmanagedType.I1)] bool u_boCoverLocked, [In, MarshalAs(UnmanagedType.I1)] bool u_boPrintformLocked, [In, MarshalAs(UnmanagedType.I1)] bool u_boTensionRollerClawsClosed);
      void UpdateFixingSystem([In] int u_inFixingID);
      /// <summary>
      /// Laser power is set up as a display count, an array of required watts, and one warning and
      /// one error tolerance shared by all entries. UpdateLaserPower then reports one channel's
      /// measured watts at a time, selected by channel number.
      /// </summary>
      void UpdateLaserPowerSetup([In] uint u_uiNrOfPowerDisplays, [In] double[] u_pdbRequiredPowerWatt, [In] double u_dbWarningTolerance, [In] double u_dbErrorTolerance);
      void UpdateLaserPower([In] uint u_uiChannelNr, [In] double u_pdbPowerWatt);
      void UpdateExposureIntensity([In] double u_dbExposureIntensity);
      void UpdateTailstockForce([In, MarshalAs(UnmanagedType.I1)] bool u_boDisplayTailstockForce, [In] double u_dbValuePercent, [In] double u_dbMinValuePercent, [In] double u_dbMaxValuePercent);
      void SetAxisTestProgressAsync([In] double u_dbPercent);
      void SetFocusWizardSupport([In, MarshalAs(UnmanagedType.I4)] _ESupportFocusWizard u_eSupportFocusWizard);
      /// <summary>
      /// Both enums cross as four-byte integers.
      /// </summary>
      void OnJobTermination([In, MarshalAs(UnmanagedType.I4)] _EEngraveCmdMode u_eCmdMode, [In] EJobTerminationResult u_eJobTerminationResult);
      void SetNrOfChannels([In] uint u_uiNrOfChannels);
      /// <summary>
      /// The retainer ID travels both ways: the caller supplies a value and reads back whatever the
      /// dialog leaves in it.
      /// </summary>
      void OpenRetainerSelectionDialogForEmulation([In, Out, MarshalAs(UnmanagedType.I4)] ref int u_inRetainerID);
      /// <summary>
      /// The flag-like values here are typed SByte rather than bool, so callers pass raw signed
      /// bytes.
      /// </summary>
      void RetainerValid([In] SByte u_boValid, [In] int u_inRetainerNr, [In] SByte u_boManXZeroPosAllowed, [In] SByte u_boVariableRetainerSizeSupported, [In, MarshalAs(UnmanagedType.I4)] CAMDeviceLib._EPrintformMeasurementMode u_ePrintformMeasurementMode, [In] SByte u_boAutoFocusAllowed);
      void SetPrintformMeasurementValid();
      void SetPrintformMeasurementInvalid();
      /// <summary>
      /// One method covers the whole progress sequence, with separate flags for starting and ending
      /// alongside the percent value.
      /// </summary>
      void UpdateMeasureProgress([In, MarshalAs(UnmanagedType.I1)] bool u_boInit, [In, MarshalAs(UnmanagedType.I1)] bool u_boExit, [In, MarshalAs(UnmanagedType.I4)] int u_inPercent);
      void Set3DPrintformData([In] ID3DPrintform u_pI3DPrintformData, [In] ID3DPrintformDisplay u_pI3DPrintformDisplay, [In] double u_dbTolerance);
      /// <summary>
      /// The tolerance is passed by ref, so the caller reads back the value left after the display.
      /// </summary>
      void Show3DPrintformData([In, Out] ref double u_dbTolerance);
      /// <summary>
      /// The inputs are a pulse array with its length, its minimum, maximum and reference values,
      /// and a measured circumference. The outputs are position, height, circumference, speed,
      /// resolution, stepping and index values, a surface compensation array with its size, and a
      /// success flag. The out int[] comes back as a SAFEARRAY allocated by the callee.
      /// </summary>
      void OnAutoDepthCalibrationMeasuringReady([In, MarshalAs(UnmanagedType.I1)] bool u_boOnlyForCheck
         , [In, MarshalAs(UnmanagedType.I1)] bool u_boSurfaceCompensation
         , [In, MarshalAs(UnmanagedType.U4)] uint u_uiArraySize, [In] int[] u_pinArray
         , [In, MarshalAs(UnmanagedType.I4)] int u_inMinValue, [In, MarshalAs(UnmanagedType.I4)] int u_inMaxValue, [In, MarshalAs(UnmanagedType.I4)] int u_inReferencePulseValue
         , [In] double dbMeasuredCircumference
         , out double u_dbStartY, out double u_dbEngraveHeight, out double u_dbCircumferenceMaterial, out double u_dbCircumference
         , out double u_dbSpeedMPS, out double u_dbRes
         , [MarshalAs(UnmanagedType.U4)] out uint u_uiMoveOffset, [MarshalAs(UnmanagedType.U4)] out uint u_uiStepWidth, [MarshalAs(UnmanagedType.U4)] out uint u_uiIndexForMeasureBegin, [MarshalAs(UnmanagedType.U4)] out uint u_uiDepthArraySize, [MarshalAs(UnmanagedType.U4)] out uint u_uiArraySizeSurfaceCompensation
         , out int[] u_pinArraySurfaceCompensation, [MarshalAs(UnmanagedType.I1)] out bool u_pboOk);
      void OnAutoDepthCalibrationMeasuringSurfaceCompensationReady([In, MarshalAs(UnmanagedType.I1)] bool u_boOnlyForCheck, [In, MarshalAs(UnmanagedType.U4)] uint u_uiArraySize, [In] int[] u_pinSurfaceArray, [In, MarshalAs(UnmanagedType.I4)] int u_inMinValue, [In, MarshalAs(UnmanagedType.I4)] int u_inMaxValue, [In, MarshalAs(UnmanagedType.I4)] int u_inReferencePulseValue);
      /// <summary>
      /// The curve arrives as an unsigned array together with its element count and a maximum depth
      /// in millimetres.
      /// </summary>
      void ShowAutoDepthCalibrationCurve([In, MarshalAs(UnmanagedType.U4)] uint u_uiCalibrationCurveSize, [In] uint[] u_pinCalibrationCurveValues, [In] double u_dbMaxDepthMM);
      void UpdateAdditionalErrorInfos();
      void OnPreDeviceChanged();
      void OnDeviceChanged();
   }




}
