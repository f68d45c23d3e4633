// Members of the host interfaces that nothing in the project calls, written from the InterOpLibs
// declarations: empty bodies, out values their defaults. The called members are hand-written in
// HostCAMDevice.cs and HostCAMDevice.Output.cs.
namespace CAMHost
{
    public partial class HostCAMDevice
    {
        void global::CAMDeviceLib.ICAMDevice.GetHeadCapabilities(ref global::System.Double u_pdbFocusMinum, ref global::System.Double u_pdbFocusMaxum, ref global::System.Double u_pdbPulsLengthMinus, ref global::System.Double u_pdbPulsLengthMaxus, ref global::System.Double u_pdbMaxRasterGraphValue) { }
        void global::CAMDeviceLib.ICAMDevice.GetCustomDeviceName(global::CAMDeviceLib._EFriendlyName u_eFriendlyName, out global::System.String u_pstrCustomDeviceName, ref global::System.UInt32 u_puiLettersinFirstColor) { u_pstrCustomDeviceName = default; }
        void global::CAMDeviceLib.ICAMDevice.GetGUIMode(out global::CAMDeviceLib._EGUIMode u_peGUIMode) { u_peGUIMode = default; }
        void global::CAMDeviceLib.ICAMDevice.GetLegacyZoomSampleDistributionsPerRepeat(out global::System.SByte u_pboLegacyZoomSampleDistributionX, out global::System.SByte u_pboLegacyZoomSampleDistributionY) { u_pboLegacyZoomSampleDistributionX = default; u_pboLegacyZoomSampleDistributionY = default; }
        void global::CAMDeviceLib.ICAMDevice.SetLegacyZoomSampleDistributionsPerRepeat(global::System.SByte u_boLegacyZoomSampleDistributionX, global::System.SByte u_boLegacyZoomSampleDistributionY) { }
        void global::CAMDeviceLib.ICAMDevice.GetCorrectBeamPositionYAllowed(out global::System.SByte u_pboCorrectBeamPositionYAllowed) { u_pboCorrectBeamPositionYAllowed = default; }
        void global::CAMDeviceLib.ICAMDevice.SetCorrectBeamPositionYAllowed(global::System.SByte u_boCorrectBeamPositionYAllowed) { }
        void global::CAMDeviceLib.ICAMDevice.GetLegacyDropCalculationForPDF_LEN_DLE(out global::System.SByte u_pboLegacyDropCalculationPDF_LEN_DLE) { u_pboLegacyDropCalculationPDF_LEN_DLE = default; }
        void global::CAMDeviceLib.ICAMDevice.SetLegacyDropCalculationForPDF_LEN_DLE(global::System.SByte u_boLegacyDropCalculationPDF_LEN_DLE) { }
        void global::CAMDeviceLib.ICAMDevice.SetDeviceCapabilities(global::System.Double u_dbRepeatMinMm, global::System.Double u_dbRepeatMaxMm, global::System.Double u_dbScreenLengthMinMm, global::System.Double u_dbScreenLengthMaxMm, global::System.Double u_dbMaximumEngravingDepthForAM) { }
        void global::CAMDeviceLib.ICAMDevice.IsAOMPresent(out global::System.SByte u_boIsPersent) { u_boIsPersent = default; }
        void global::CAMDeviceLib.ICAMDevice.IsShootingAndDigitalAOMTestingPossible(out global::System.SByte u_boIsPossible) { u_boIsPossible = default; }
        void global::CAMDeviceLib.ICAMDevice.IsAnalogAOMInfoPossible(out global::System.SByte u_boIsPossible, out global::System.SByte u_boIsOnlyNanoDriver) { u_boIsPossible = default; u_boIsOnlyNanoDriver = default; }
        void global::CAMDeviceLib.ICAMDeviceForCAD.GetAvailableGUIModes(out global::System.UInt32 u_puiAvailGUIModes) { u_puiAvailGUIModes = default; }
        void global::CAMDeviceLib.IhybridBase.SetHeadDistances(global::System.Double u_dbLeftRoller, global::System.Double u_dbRightRoller, global::System.Double u_dbCrashSensorDist, global::System.Double u_dbBeamToRetainerRefPos, global::System.Double u_dbLeftHeadWidth, global::System.Double u_dbRightHeadWidth) { }
        void global::CAMDeviceLib.IhybridBase.HasTensionRollerClawAndCounterBearing(ref global::System.SByte u_pboClaw, ref global::System.SByte u_pboCounterBearing) { }
        void global::CAMDeviceLib.IhybridBase.GetOnflyExposeParams(out global::System.Double u_pdbExposeIntensity) { u_pdbExposeIntensity = default; }
        void global::CAMDeviceLib.IhybridBase.SetBlowUpValue(global::System.Double u_dbBlowupValue) { }
        void global::CAMDeviceLib.IhybridBase.StartSelfCalibrationOrSensorTest(global::CAMDeviceLib._ECalibrationMode u_eCalibrationMode, global::System.Double u_dbMaxCtrlValueForService, global::CAMInterOpLib.ITestSelfCalibrationSensorCB u_pTestSelfCalibrationSensorCB) { }
        void global::CAMDeviceLib.IhybridBase.IsLaserReCalibrationPossible(out global::System.SByte u_pboPossible) { u_pboPossible = default; }
        void global::CAMDeviceLib.IhybridBase.GetLaserServiceWarningInfo(out global::System.SByte u_pboDisplayWarning, out global::System.Int32 u_pinAllowedPostponeDays, out global::System.UInt32 u_puiHoursRunning) { u_pboDisplayWarning = default; u_pinAllowedPostponeDays = default; u_puiHoursRunning = default; }
        void global::CAMDeviceLib.IhybridBase.ResetLaserServiceWarning() { }
        void global::CAMDeviceLib.IhybridBase.SendEventWithDataToLoggingService(ref global::CAMDeviceLib._UserDefLoggingStruct u_pEventStruct, global::System.SByte u_boWait) { }
        void global::CAMDeviceLib.IhybridBase.SetEmulateReferencing(global::System.SByte u_boEmulate) { }
        void global::CAMDeviceLib.IhybridBase.GetEmulateReferencing(out global::System.SByte u_pboEmulate) { u_pboEmulate = default; }
        void global::CAMDeviceLib.IhybridBase.SetStrippingParameter(global::System.Double u_dbStrippingSpeedMps, global::System.Double u_dbStrippingPower, global::System.Double u_dbStrippingResX) { }
        void global::CAMDeviceLib.IhybridBase.GetBlowUpValueDisplayingData(out global::System.Double u_pdbMaxDisplayedValue_mb, out global::System.Int32 u_pinIntervals) { u_pdbMaxDisplayedValue_mb = default; u_pinIntervals = default; }
        void global::CAMDeviceLib.IhybridBase.SetBlowUpValueDisplayingData(global::System.Double u_dbMaxDisplayedValue_mb, global::System.Int32 u_inIntervals) { }
        void global::CAMDeviceLib.IhybridBase.GetSupportPlateOverride(out global::System.SByte u_pboSupportPlate) { u_pboSupportPlate = default; }
        void global::CAMDeviceLib.IhybridBase.SetSupportPlateOverride(global::System.SByte u_boSupportPlate) { }
        void global::CAMDeviceLib.IhybridBase.GetNitrogenFlowRateParams(out global::System.Double u_pdbMinPercent, out global::System.Double u_pdbMaxPercent) { u_pdbMinPercent = default; u_pdbMaxPercent = default; }
        void global::CAMDeviceLib.IhybridBase.SetNitrogenFlowRateParams(global::System.Double u_dbMinPercent, global::System.Double u_dbMaxPercent) { }
        void global::CAMDeviceLib.IhybridBase.GetLaserPowerSensorValue(global::System.UInt32 u_uiChannelNr, out global::System.Double u_pdbSensorPercent) { u_pdbSensorPercent = default; }
        void global::CAMDeviceLib.IhybridBase.IsCoverOpenDuringPostMovementAvailable(out global::System.SByte u_pboIsAvailable) { u_pboIsAvailable = default; }
        void global::CAMDeviceLib.IhybridBase.GetSupportPlateClampingBar(out global::System.SByte u_pboSupportsPlateClampingBar) { u_pboSupportsPlateClampingBar = default; }
        void global::CAMDeviceLib.IhybridBase.GetEnablePulseExtension(out global::System.SByte u_pboEnable) { u_pboEnable = default; }
        void global::CAMDeviceLib.IhybridBase.SetEnablePulseExtension(global::System.SByte u_boEnable) { }
        void global::CAMDeviceLib.IhybridBase.SetFocusDifferenceMode(global::System.Int32 u_inRetainerNr, global::CAMDeviceLib._EFocusDifferenceMode u_eFocusDifferenceMode) { }
        void global::CAMDeviceLib.IhybridBase.GetFocusDifferenceMode(global::System.Int32 u_inRetainerNr, ref global::CAMDeviceLib._EFocusDifferenceMode u_peFocusDifferenceMode) { }
        void global::CAMDeviceLib.IhybridBase.SetEnableDifferentFocusDifferenceForGalvano(global::System.SByte u_boEnable) { }
        void global::CAMDeviceLib.IhybridBase.DrumOnWithSlowestPossibleSpeedAndNoStatusServiceSwitch() { }
        void global::CAMDeviceLib.IhybridBase.SetFixingMillingAndHooveringParams(global::System.Int32 u_inRetainerNr, global::System.SByte u_boAllowMilling, global::System.SByte u_boAllowHoovering) { }
        void global::CAMDeviceLib.IhybridBase.GetFixingMillingAndHooveringParams(global::System.Int32 u_inRetainerNr, ref global::System.SByte u_pboAlloweMilling, ref global::System.SByte u_pboAllowHoovering) { }
        void global::CAMDeviceLib.IhybridBase.IsExposeIntensityAllowed(out global::System.SByte u_pboIsExposeIntensityAllowed) { u_pboIsExposeIntensityAllowed = default; }
        void global::CAMDeviceLib.IhybridBase.GetAX5000MotionParameter(ref global::CAMDeviceLib._SMotionParaRot u_psRotationDrivePara) { }
        void global::CAMDeviceLib.IhybridBase.SetLinearAxisMotionParameter(ref global::CAMDeviceLib._SMotionParaLin u_psRotationDrivePara) { }
        void global::CAMDeviceLib.IhybridBase.GetLinearAxisMotionParameter(global::CAMDeviceLib._ELinearAxis u_eLinearAxis, ref global::CAMDeviceLib._SMotionParaLinPlusStopPara u_psRotationDrivePara) { }
        void global::CAMDeviceLib.IhybridBase.ResetAfterStopWorking() { }
        void global::CAMDeviceLib.IhybridBase.RequestNORD_SK550Data(global::CAMDeviceLib.IAX5000SettingsCB u_pIAX5000SettingsCB, global::System.SByte u_boRequestForAxisXDrive, global::System.SByte u_boReadMessages, global::System.SByte u_boReadParameters, global::System.SByte u_boWriteParameters) { }
        void global::CAMDeviceLib.IhybridBase.SetNORD_SK550RampParameter(global::CAMDeviceLib.IAX5000SettingsCB u_pIAX5000SettingsCB, global::System.Double u_dbRampUpTimeSec, global::System.Double u_dbRampDownTimeSec, global::System.Double u_dbRampRoundingPercent, global::System.Double u_dbOFF3RampDownTimeSec) { }
        void global::CAMDeviceLib.IhybridBase.IsLaserReCalibrationPositionEditable(out global::System.SByte u_pboEditable) { u_pboEditable = default; }
        void global::CAMDeviceLib.IModulatedLaser.GetPower(global::System.UInt32 u_inChannelNr, ref global::System.Double u_pdbWatt, ref global::System.Double u_pdbPowerCtrlValuePercent, ref global::System.SByte u_pboIsStable) { }
        void global::CAMDeviceLib.IModulatedLaser.SupportsPWMControlled(out global::System.SByte u_pboSupportsPWM) { u_pboSupportsPWM = default; }
        void global::CAMDeviceLib.IModulatedLaser.GetAOMDriverStatus(global::System.UInt32 u_inChannelNr, out global::System.SByte u_pboConnectionOK, out global::System.SByte u_pboTempError, out global::System.SByte u_pboVSWRError, out global::System.Double u_pdbRFPowerChannelA_Watt, out global::System.Double u_pdbRFPowerChannelB_Watt, out global::System.Double u_pdbRFPowerReflectedChannelA_Watt, out global::System.Double u_pdbRFPowerReflectedChannelB_Watt, out global::System.Double u_pdbPowerStageTemp) { u_pboConnectionOK = default; u_pboTempError = default; u_pboVSWRError = default; u_pdbRFPowerChannelA_Watt = default; u_pdbRFPowerChannelB_Watt = default; u_pdbRFPowerReflectedChannelA_Watt = default; u_pdbRFPowerReflectedChannelB_Watt = default; u_pdbPowerStageTemp = default; }
        public void GetStatus(global::System.UInt32 u_uiChannel, ref global::CAMDeviceLib._AOMLaserState u_ppStatus) { }
        public void SetDutyCycleArray(global::System.UInt32 u_uiArraySize, global::System.UInt16[] u_pusArray, global::System.UInt16 u_usMaxDutyCycle, global::System.Double u_dbPowerRatePercent, global::System.Double u_dbPowerOfMaxDutyCycle) { }
        public void GetDutyCycleArray(out global::System.UInt32 u_puiArraySize, out global::System.UInt16[] u_ppusArray, out global::System.UInt16 u_pusMaxDutyCycle, out global::System.Double u_pdbPowerRatePercent, out global::System.Double u_pdbPowerOfMaxDutyCycle) { u_puiArraySize = default; u_ppusArray = default; u_pusMaxDutyCycle = default; u_pdbPowerRatePercent = default; u_pdbPowerOfMaxDutyCycle = default; }
        public void SetPowerDaysUntilMaximum(global::System.UInt32 u_uiPowerDaysUntilMaximum) { }
        public void GetPowerDaysUntilMaximumAndDelayedDays(ref global::System.UInt32 u_puiPowerDaysUntilMaximum, ref global::System.UInt32 u_puiOperatingDelayedDays) { }
        public void SetPowerDaysDelayed(global::System.UInt32 u_uiPowerDaysDelayed) { }
        void global::CAMDeviceLib.ICAMOutputDevice.SetNrOfAdditionalEncoder0Offsets(global::System.UInt32 u_uiNrOfSettings) { }
        void global::CAMDeviceLib.ICAMOutputDevice.SetAdditionalEncoder0OffsetsByNr(global::System.UInt32 u_uiNrOfSettings, global::CAMDeviceLib._StructEncoder0Setting u_Settings) { }
        void global::CAMDeviceLib.ICAMOutputDevice.GetDeviceStatusBit(global::CAMDeviceLib._EDeviceStatusBits u_eDeviceStatusBitIndex, out global::System.SByte u_pboBit) { u_pboBit = default; }
        void global::CAMDeviceLib.ICAMOutputDevice.IsLSUServiceMode(out global::System.SByte u_pboIsLSUServiceMode) { u_pboIsLSUServiceMode = default; }
        void global::CAMDeviceLib.ICAMOutputDevice.RestartTimerForEnergySaving() { }
        void global::CAMDeviceLib.IOutputHead.SetChannelPositionCorrection(global::System.UInt32 u_uiChannel, global::System.Double u_dbOffsetX, global::System.Double u_dbOffsetY, global::System.SByte u_boStoreRegistry) { }
        void global::CAMDeviceLib.IOutputHead.GetMaxAvailableNrOfChannels(out global::System.UInt32 u_puiMaxNumberOfChannels) { u_puiMaxNumberOfChannels = default; }
        void global::CAMDeviceLib.IOutputHead.GetAOMCalibrationCurve(global::System.UInt32 u_uiChannel, out global::System.UInt32 u_puiNrOfEntries, out global::System.UInt32[] u_ppuiArray) { u_puiNrOfEntries = default; u_ppuiArray = default; }
        void global::CAMDeviceLib.IOutputHead.SetAOMSensorPowerRefValues(global::System.UInt32 u_uiSensorRef, global::System.Double u_dbPowerRefValue, global::System.UInt32 u_uiSensorOffset) { }
        void global::CAMDeviceLib.IOutputHead.SetAOMMaxPowerDesiredValues(global::System.UInt32 u_uiNrOfValues, global::System.UInt32[] u_puiPowerValues) { }
        void global::CAMDeviceLib.IOutputHead.GetAOMMaxPowerDesiredValues(out global::System.UInt32 u_puiNrOfValues, out global::System.UInt32[] u_ppuiPowerValues) { u_puiNrOfValues = default; u_ppuiPowerValues = default; }
        void global::CAMDeviceLib.IOutputHead.SetChannelLevels(global::System.UInt32 u_uiNumberOfChannels, global::System.Double[] u_pdbChannelMinLevel, global::System.Double[] u_pdbChannelMaxLevel) { }
        void global::CAMDeviceLib.IOutputHead.GetAvailableChannelLevels(out global::System.UInt32 u_puiNumberOfChannels, out global::System.Double[] u_ppdbChannelMinLevel, out global::System.Double[] u_ppdbChannelMaxLevel) { u_puiNumberOfChannels = default; u_ppdbChannelMinLevel = default; u_ppdbChannelMaxLevel = default; }
        void global::CAMDeviceLib.IOutputHead.IsLaserPressureSupported(out global::System.SByte u_boIsPossible) { u_boIsPossible = default; }
        void global::CAMDeviceLib.IOutputHead.CheckIfResXPossible(global::CAMDeviceLib._EChannelDistanceMode u_eMode, ref global::System.Double u_pdbPossibleResX, out global::System.SByte u_pboIsPossible, ref global::System.UInt32 u_puiNrOfRowsBetween, ref global::System.Double u_pdbOverlap, ref global::System.SByte u_pboIsSingleBeamMode) { u_pboIsPossible = default; }
        void global::CAMDeviceLib.IOutputHead.GetNextResXPossible(global::CAMDeviceLib._EChannelDistanceMode u_eMode, global::System.SByte u_boIncrement, ref global::System.Double u_pdbPossibleResX) { }
        void global::CAMDeviceLib.IOutputHead.SetChannelWidth(global::System.Double u_dbChannelWidthMM) { }
        void global::CAMDeviceLib.IOutputHead.SetRealChannelDistance(global::System.Double u_dbChannelDistance) { }
        void global::CAMDeviceLib.IOutputHead.GetRealChannelDistance(out global::System.Double u_pdbChannelDistance) { u_pdbChannelDistance = default; }
        void global::CAMDeviceLib.IOutputHead.GetResForChannelDistance(global::CAMDeviceLib._EChannelDistanceMode u_eMode, global::System.Double u_dbInterlacedChannelDistance, ref global::System.Double u_pdbPossibleResX, ref global::System.UInt32 u_puiNrOfRowsBetween, ref global::System.Double u_pdbOverlap) { }
        void global::CAMDeviceLib.IOutputHead.GetNextResXForChannelDistancePossible(global::CAMDeviceLib._EChannelDistanceMode u_eMode, global::System.SByte u_boIncrement, global::System.Double u_dbInterlacedChannelDistance, ref global::System.Double u_pdbPossibleResX) { }
        void global::CAMDeviceLib.IOutputHead.GetLastRestoreFromCDS(out global::System.String u_pbstrLastImport) { u_pbstrLastImport = default; }
        void global::CAMDeviceLib.IOutputHead.GetNrOfRIPThreads(global::CAMDeviceLib._ERIPParamsType u_eRIPParams, out global::System.UInt32 u_puiNrOfRIPThreads, ref global::System.UInt32 u_puiNrOfSubThreads) { u_puiNrOfRIPThreads = default; }
        void global::CAMDeviceLib.IOutputHead.SetNrOfRIPThreads(global::CAMDeviceLib._ERIPParamsType u_eRIPParams, global::System.UInt32 u_uiNrOfRIPThreads, global::System.UInt32 u_uiNrOfSubThreads) { }
        void global::CAMDeviceLib.IOutputHead.GetRIPCacheSize(global::CAMDeviceLib._ERIPParamsType u_eRIPParams, out global::System.UInt32 u_puiCacheSizeMB) { u_puiCacheSizeMB = default; }
        void global::CAMDeviceLib.IOutputHead.SetRIPCacheSize(global::CAMDeviceLib._ERIPParamsType u_eRIPParams, global::System.UInt32 u_uiCacheSizeMB) { }
        void global::CAMDeviceLib.IOutputHead.GetObjectCacheSize(global::CAMDeviceLib._ERIPParamsType u_eRIPParams, out global::System.UInt32 u_puiCacheSizeMB) { u_puiCacheSizeMB = default; }
        void global::CAMDeviceLib.IOutputHead.SetObjectCacheSize(global::CAMDeviceLib._ERIPParamsType u_eRIPParams, global::System.UInt32 u_uiCacheSizeMB) { }
        void global::CAMDeviceLib.IOutputHead.GetDataQueueSize(global::CAMDeviceLib._ERIPParamsType u_eRIPParams, out global::System.UInt32 u_puiDataQueueSizeSec) { u_puiDataQueueSizeSec = default; }
        void global::CAMDeviceLib.IOutputHead.SetDataQueueSize(global::CAMDeviceLib._ERIPParamsType u_eRIPParams, global::System.UInt32 u_uiDataQueueSizeSec) { }
        void global::CAMDeviceLib.IOutputHead.GetDataQueueSizeFillLevel(out global::System.UInt32 u_puiFillLevelPercent) { u_puiFillLevelPercent = default; }
        void global::CAMDeviceLib.IOutputHead.SetDataQueueSizeFillLevel(global::System.UInt32 u_uiFillLevelPercent) { }
        void global::CAMDeviceLib.IOutputHead.GetHeadEthInterfaceSettings(out global::System.String u_pbstrHostIP, out global::System.String u_pbstrTargetIP, out global::System.UInt16 u_pusPort) { u_pbstrHostIP = default; u_pbstrTargetIP = default; u_pusPort = default; }
        void global::CAMDeviceLib.IOutputHead.SetHeadEthInterfaceSettings(global::System.String u_bstrHostIP, global::System.String u_bstrTargetIP, global::System.UInt16 u_usPort) { }
        void global::CAMDeviceLib.IOutputHead.SetAOMTestLevels(global::System.Double u_dbAOMTestLevel_1of3, global::System.Double u_dbAOMTestLevel_2of3, global::System.Double u_dbAOMTestLevel_3of3) { }
        void global::CAMDeviceLib.IOutputHead.GetAOMTestLevels(out global::System.Double u_pdbAOMTestLevel_1of3, out global::System.Double u_pdbAOMTestLevel_2of3, out global::System.Double u_pdbAOMTestLevel_3of3) { u_pdbAOMTestLevel_1of3 = default; u_pdbAOMTestLevel_2of3 = default; u_pdbAOMTestLevel_3of3 = default; }
        void global::CAMDeviceLib.IOutputHeadMoveable.GetAxisZRamp(out global::System.Int16 u_pshNrOfEntries, out global::System.UInt16[] u_ppusArray, out global::System.Int32 u_pinMinFreqSlow, out global::System.Int32 u_pinMaxFreqSlow, out global::System.Int32 u_pinExpandSlow, out global::System.Int32 u_pinMinFreqFast, out global::System.Int32 u_pinMaxFreqFast, out global::System.Int32 u_pinExpandFast) { u_pshNrOfEntries = default; u_ppusArray = default; u_pinMinFreqSlow = default; u_pinMaxFreqSlow = default; u_pinExpandSlow = default; u_pinMinFreqFast = default; u_pinMaxFreqFast = default; u_pinExpandFast = default; }
        void global::CAMDeviceLib.IOutputHeadMoveable.SetAxisZRamp(global::System.Int16 u_shNrOfEntries, global::System.UInt16[] u_ppusArray, global::System.Int32 u_inMinFreqSlow, global::System.Int32 u_inMaxFreqSlow, global::System.Int32 u_inExpandSlow, global::System.Int32 u_inMinFreqFast, global::System.Int32 u_inMaxFreqFast, global::System.Int32 u_inExpandFast, ref global::System.SByte u_pboIsInRange) { }
        void global::CAMDeviceLib.IOutputHeadMoveable.GetAxisZHomeSensorParams(ref global::System.Double u_pdbSensorReferencing) { }
        void global::CAMDeviceLib.IOutputHeadMoveable.SetAxisZHomeSensorParams(global::System.Double u_dbSensorReferencing, ref global::System.SByte u_pboIsInRange) { }
        void global::CAMDeviceLib.IOutputHeadMoveable.GetAxisZRampFrequencyRange(global::System.SByte u_boShortStepping, out global::System.Int32 u_pinMinFrequency, out global::System.Int32 u_pinMaxFrequency) { u_pinMinFrequency = default; u_pinMaxFrequency = default; }
        void global::CAMDeviceLib.IOutputHeadMoveable.GetHooveringHeadParams(ref global::System.Double u_pdbHooveringHeadSurfaceOffsetMm, ref global::System.Double u_pdbHooveringHeadToLaserOffsetMm, ref global::System.Double u_pdbHeadWidthMm, ref global::System.Double u_pdbSpeedMPS, ref global::System.Double u_pdbFeedX, ref global::System.SByte u_pboMillingOnDuringHoovering) { }
        void global::CAMDeviceLib.IOutputHeadMoveable.SetHooveringHeadParams(global::System.Double u_dbHooveringHeadSurfaceOffsetMm, global::System.Double u_dbHooveringHeadToLaserOffsetMm, global::System.Double u_dbHeadWidthMm, global::System.Double u_dbSpeedMps, global::System.Double u_dbFeedX, global::System.SByte u_boMillingOnDuringHoovering) { }
        void global::CAMDeviceLib.IOutputHeadMoveable.SetMillingHooveringHeadBoxParams(global::System.Double u_dbLaserBoxWidthMm, global::System.Double u_dbHeadBoxWidthMm) { }
        void global::CAMDeviceLib.IStepperMotor.GetAxisXHomeSensorParams(ref global::System.Double u_pdbReferencingMm, ref global::System.Double u_pdbSearchingMm) { }
        void global::CAMDeviceLib.IStepperMotor.SetAxisXHomeSensorParams(global::System.Double u_dbReferencingMm, global::System.Double u_dbSearchingMm, ref global::System.SByte u_pboIsInRange) { }
        void global::CAMDeviceLib.IStepperMotor.GetAxisXRamp(out global::System.Int16 u_pshNrOfEntries, out global::System.UInt16[] u_ppusArray, out global::System.Int32 u_pinMinFreqSlow, out global::System.Int32 u_pinMaxFreqSlow, out global::System.Int32 u_pinExpandSlow, out global::System.Int32 u_pinMinFreqFast, out global::System.Int32 u_pinMaxFreqFast, out global::System.Int32 u_pinExpandFast) { u_pshNrOfEntries = default; u_ppusArray = default; u_pinMinFreqSlow = default; u_pinMaxFreqSlow = default; u_pinExpandSlow = default; u_pinMinFreqFast = default; u_pinMaxFreqFast = default; u_pinExpandFast = default; }
        void global::CAMDeviceLib.IStepperMotor.SetAxisXRamp(global::System.Int16 u_shNrOfEntries, global::System.UInt16[] u_pusArray, global::System.Int32 u_inMinFreqSlow, global::System.Int32 u_inMaxFreqSlow, global::System.Int32 u_inExpandSlow, global::System.Int32 u_inMinFreqFast, global::System.Int32 u_inMaxFreqFast, global::System.Int32 u_inExpandFast, ref global::System.SByte u_pboIsInRange) { }
        void global::CAMDeviceLib.IStepperMotor.ImportAxisXProtocolFromFile(global::System.String u_bstrFileName, global::System.Double u_dbMeasureStepWidthMM) { }
        void global::CAMDeviceLib.IStepperMotor.GetAxisXRampFrequencyRange(global::System.SByte u_boShortStepping, out global::System.Int32 u_pinMinFrequency, out global::System.Int32 u_pinMaxFrequency) { u_pinMinFrequency = default; u_pinMaxFrequency = default; }
        void global::CAMDeviceLib.IChangableFixingSystem.GetParamsChangeableFixingSystem(ref global::System.Double u_pu_dbTimeoutSec) { }
        void global::CAMDeviceLib.IChangableFixingSystem.SetParamsChangeableFixingSystem(global::System.Double u_dbTimeoutSec) { }
        void global::CAMDeviceLib.IChangableFixingSystem.UpdateFixingSystem(global::CAMDeviceLib._EUpdateFixing u_eParameter) { }
        void global::CAMDeviceLib.IChangableFixingSystem.SetFixingNameFromID(global::System.Int32 u_inRetainerNr, global::System.String u_bstrName) { }
        void global::CAMDeviceLib.IDrum.OffDrum() { }
        void global::CAMDeviceLib.IDrum.GetStatusDrum(ref global::System.Double u_pdbSpeedCurrentMps, ref global::System.SByte u_pboIsStable, ref global::System.SByte u_pboIsWaitingForSafetyEnable, ref global::System.SByte u_pboIsWaitingForBrakeResistorCooldown, ref global::System.Double u_pdbSpeedDesiredMps, ref global::System.SByte u_pboPowerOn) { }
        void global::CAMDeviceLib.IDrum.GetParamsDrum(ref global::System.Double u_pdbDrumSpeedMinRpMin, ref global::System.Double u_pdbDrumSpeedMaxRpMin, ref global::System.Double u_pdbDrumSpeedReferenceLowerRpMin, ref global::System.Double u_pdbDrumSpeedReferenceRpMin, ref global::System.Double u_pdbPGain, ref global::System.Double u_pdbIGain, ref global::System.Double u_pdbDGain, ref global::System.Double u_pdbCutSpeedMinMps, ref global::System.Double u_pdbCutSpeedMaxMps, ref global::System.Double u_pdbTimeoutSec, ref global::System.Double u_pdbDrumSpeedTolerancePercent, ref global::System.Double u_pdbDrumSpeedErrorTolerancePercent, ref global::System.SByte u_pboInvertDirection) { }
        void global::CAMDeviceLib.IDrum.SetParamsDrum(global::System.Double u_dbDrumSpeedMinRpMin, global::System.Double u_dbDrumSpeedMaxRpMin, global::System.Double u_dbDrumSpeedReferenceLowerRpMin, global::System.Double u_dbDrumSpeedReferenceRpMin, global::System.Double u_dbPGain, global::System.Double u_dbIGain, global::System.Double u_dbDGain, global::System.Double u_dbCutSpeedMinMps, global::System.Double u_dbCutSpeedMaxMps, global::System.Double u_dbTimeoutSec, global::System.Double u_dbDrumSpeedTolerancePercent, global::System.Double u_dbDrumSpeedErrorTolerancePercent, global::System.SByte u_boInvertDirection) { }
        void global::CAMDeviceLib.IDrum.SetPixelFrequency(global::System.Double u_dbPixelFreq) { }
        void global::CAMDeviceLib.IDrum.SupportsBearing(out global::System.SByte u_pboBearing) { u_pboBearing = default; }
        void global::CAMDeviceLib.IDrum.SupportsClamp(out global::System.SByte u_pboClamp) { u_pboClamp = default; }
        void global::CAMDeviceLib.IDrum.GetBearingStatus(out global::CAMDeviceLib._EBearingStatus u_peStatus) { u_peStatus = default; }
        void global::CAMDeviceLib.IDrum.GetClampStatus(out global::CAMDeviceLib._EClampStatus u_peStatus) { u_peStatus = default; }
        void global::CAMDeviceLib.IDrum.SetSupportsBearing(global::System.SByte u_boBearing) { }
        void global::CAMDeviceLib.IDrum.SetSupportsClamp(global::System.SByte u_boClamp) { }
        void global::CAMDeviceLib.IDrum.SetVirtualDrumEncoder(global::System.UInt32 u_uiEnablePatt1, global::System.UInt32 u_uiEnablePatt2, global::System.SByte u_boSetAlsoActivatedMotor) { }
        void global::CAMDeviceLib.IDrum.GetVirtualDrumEncoder(out global::System.SByte u_pboUseVirtualDrumEncoder, out global::System.SByte u_pboSetAlsoActivatedMotor) { u_pboUseVirtualDrumEncoder = default; u_pboSetAlsoActivatedMotor = default; }
        void global::CAMDeviceLib.IDrum.GetRetainerDetectionSpeed(out global::System.Double u_pdbDrumSpeedRpMin) { u_pdbDrumSpeedRpMin = default; }
        void global::CAMDeviceLib.IDrum.SetRetainerDetectionSpeed(global::System.Double u_dbDrumSpeedRpMin) { }
        void global::CAMDeviceLib.ISuction.GetVacuumSensorAvailability(ref global::CAMDeviceLib._EVacuumSensorAvailability u_peIsAvailable, ref global::System.Double u_pdbInletSensorZeroRefPercent, ref global::System.Double u_pdbOutletSensorZeroRefPercent, ref global::System.Double u_pdbDualSensorGain, ref global::System.Double u_pdbMaxExhaustErrorLevel, ref global::System.SByte u_pboDoAutoContinueAfterSuctionWarning) { }
        void global::CAMDeviceLib.ISuction.SetVacuumSensorAvailability(global::CAMDeviceLib._EVacuumSensorAvailability u_eIsAvailable, global::System.SByte u_boDoAutoContinueAfterSuctionWarning) { }
    }
}
