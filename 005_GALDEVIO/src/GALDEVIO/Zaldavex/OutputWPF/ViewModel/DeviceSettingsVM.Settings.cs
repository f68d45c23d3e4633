/*
 * Holds the values of the device settings pages and dialogs as nested plain data classes, one
 * class per page or group, with no logic of their own beyond defaults, two bit helpers and a copy
 * method. Almost all members are auto-properties that raise no change notification and apply no
 * range or consistency checks, so limits and cross-field rules must come from whatever fills or
 * writes them. CPolicySettings keeps its policy switches as bits of a single ulong, and its bool
 * properties each read or write one bit. CPolicySettings and CConfiguration also keep device
 * structs in public fields and expose some struct members as bool properties stored as sbyte 0 or
 * 1. Array and string members start empty, not null.
 */
using System;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// The settings groups behind the settings pages (Get* properties of DeviceSettingsVM). Each is
    /// filled by a Read*FromDevice method and written back by its Write*ToDevice method
    /// (DeviceSettingsVM.Pages.cs); the pages bind to their members.
    /// </summary>
    public partial class DeviceSettingsVM
    {
        /// <summary>
        /// The PWM values here are independent doubles, so nothing keeps PWMDutyMin at or below
        /// PWMDutyMax or keeps any value inside a range.
        /// </summary>
        public class CUVExposerSettings
        {
            public double Width { get; set; }
            public double Height { get; set; }
            public double LaggingDistanceToChannel0MM { get; set; }
            public double MaxCtrlValue { get; set; }
            public double PWMThreshold { get; set; }
            public double PWMWidthMM { get; set; }
            public double PWMDutyMax { get; set; }
            public double PWMDutyMin { get; set; }
        }

        public class CCounterParameter
        {
            /// <summary>
            /// OperatingHours is a uint, so it cannot hold a negative count.
            /// </summary>
            public uint OperatingHours { get; set; }
            /// <summary>
            /// Each support flag pairs with the ablated value and warning flag of the same filter
            /// by name only, and all six members are set independently.
            /// </summary>
            public bool Filter_SupportAblatedActiveCarbon { get; set; }
            public bool Filter_SupportAblatedParticle { get; set; }
            public double Filter_AblatedActiveCarbon { get; set; }
            public double Filter_AblatedParticle { get; set; }
            /// <summary>Whether the device warns when the filter's ablated volume reaches its limit.</summary>
            public bool Filter_WarningActiveCarbon { get; set; }
            public bool Filter_WarningParticle { get; set; }
        }

        /// <summary>
        /// Plain switches of the checks page plus three uint service intervals, which have zero as
        /// their lowest possible value.
        /// </summary>
        public class CChecks
        {
            public bool Power { get; set; }
            public bool DrumCheck { get; set; }
            public bool LaserWater { get; set; }
            public bool Suction { get; set; }
            public bool HeartBeat { get; set; }
            public bool DeviceStatusCheck { get; set; }
            public bool ChannelStatusCheck { get; set; }
            public bool HardwareFirmwareCheck { get; set; }
            public bool NIOSLogging { get; set; }
            public bool DetailedLogging { get; set; }
            public bool UploadLoggingBackup { get; set; }
            public bool ShowHexCode { get; set; }
            public bool CheckPLCHeartBeat { get; set; }
            public bool CheckPLCRevision { get; set; }
            public uint ServiceScheduleDays { get; set; }
            public uint LaserServiceHours { get; set; }
            public uint UVExposerServiceHours { get; set; }
            public bool StandardAsPrivilegedUserAllowed { get; set; }
        }

        /// <summary>
        /// Spindle, distance, calibration and sensor values of the X and Z axes as separate doubles
        /// and flags, with no conversion between them here.
        /// </summary>
        public class CAxisParameters
        {
            public double Offset_Left { get; set; }
            public double Offset_Right { get; set; }
            /// <summary>Steps per mm of the X spindle (1 / spindle ascent).</summary>
            public double AxisX_SpindleAscentSteps { get; set; }
            public double AxisX_DistanceMax { get; set; }
            public double AxisX_DistanceHomeStart { get; set; }
            public double AxisX_SpeedFactor { get; set; }
            public double AxisX_ClearanceCompensation { get; set; }
            public bool AxisX_DisableSensorRight { get; set; }
            public double AxisZ_SpindleAscentSteps { get; set; }
            public double AxisZ_CalibrateCircumferenceMm { get; set; }
            public double AxisZ_CalibrateDistanceMm { get; set; }
            public double AxisZ_ClearanceCompensation { get; set; }
            public bool AxisZ_DisableSensorRight { get; set; }
            public double AxisZ_SensorResolution { get; set; }
            public double AxisZ_SensorReferenceValueMM { get; set; }
            /// <summary>The X axis protocol (axis protocol dialog): on or off, its step width and the values measured.</summary>
            public bool AxisX_ProtocolEnabled { get; set; }
            public double AxisX_ProtocolStepWidthMM { get; set; }
            /// <summary>
            /// Starts as an empty array rather than null, so code reading the measured values can
            /// use Length without a null check; its elements are float while the step width beside
            /// it is double.
            /// </summary>
            public float[] AxisX_Protocol { get; set; } = new float[0];
        }

        /// <summary>
        /// Milling, hoovering and skipping each have an Allowed flag and an Activate flag, and they
        /// are kept independent, so an Activate flag can be true while the matching Allowed flag is
        /// false.
        /// </summary>
        public class CSkipMillHooverSettings
        {
            public bool UseSkipFull { get; set; }
            /// <summary>
            /// The two safety distances and the minimal skip width are plain doubles with no
            /// ordering rule between them.
            /// </summary>
            public double LeftSafetyDistance { get; set; }
            public double RightSafetyDistance { get; set; }
            public double MinimalSkipWidth { get; set; }
            public bool MillingAllowed { get; set; }
            public bool HooveringAllowed { get; set; }
            public bool SkippingAllowed { get; set; }
            public bool ActivateMilling { get; set; }
            public bool ActivateHoovering { get; set; }
            public bool ActivateSkipping { get; set; }
        }

        /// <summary>
        /// The unit choices are raw ints, while the language uses the interop enum type directly.
        /// </summary>
        public class CUserSettings
        {
            public int UnitMode { get; set; }
            public int Unit { get; set; }
            public int UnitPrecision { get; set; }
            public CAMInterOpLib.ELanguage SelectedLanguage { get; set; }
        }

        /// <summary>
        /// Parameters and results of the self calibration; ShootingTime defaults to 1000 and both
        /// channel numbers default to 1, so a new instance points at channel 1 rather than 0.
        /// </summary>
        public class CSelfCalibParams
        {
            public double SensorPosX { get; set; }
            public double MeasureTimeMSec { get; set; }
            public double CoolingTimeMSec { get; set; }
            public double ServiceWarningLevel { get; set; }
            public double TolerancePercent { get; set; }
            /// <summary>
            /// An int of seconds, so an elapsed time above int.MaxValue cannot be stored.
            /// </summary>
            public int TimeSinceLastMeasurementSec { get; set; }
            public double FiberLimitCtrlValuePercent { get; set; }
            /// <summary>Length of one single shot in milliseconds.</summary>
            public double ShootingTime { get; set; } = 1000;
            public bool ShootOnSensor { get; set; }
            public bool SelfCalibrated { get; set; }
            public int ChannelNr { get; set; } = 1;
            public int ChannelNrSingleShot { get; set; } = 1;
            public double ControlValue { get; set; }
            public double ControlValueSingleShot { get; set; }
            public double MeasuredValueSingleShot { get; set; }
            /// <summary>
            /// Both percent arrays start empty, and nothing here ties their lengths together, so
            /// code that pairs desired and measured values by index must check both lengths.
            /// </summary>
            public double[] DesiredValuesPercent { get; set; } = new double[0];
            public double[] MeasuredValuesPercent { get; set; } = new double[0];
        }

        /// <summary>
        /// Bit-packed policy switches plus the order-number struct and two file dialog flags;
        /// assigning Policies directly replaces every switch at once, and the bool properties
        /// change only their own bit.
        /// </summary>
        public class CPolicySettings
        {
            public ulong Policies { get; set; }
            /// <summary>
            /// A public field, not a property, so the order-number wrappers below can assign
            /// members of the struct in place; through a property the compiler would reject
            /// assigning a member of the returned copy.
            /// </summary>
            public CAMDeviceLib._SimplePolicyDataStruct PolicyData;
            /// <summary>
            /// Kept apart from Policies, so a Policies value of 0 still counts as a real set of
            /// switches whenever PoliciesDefined is true.
            /// </summary>
            public bool PoliciesDefined { get; set; }

            /// <summary>
            /// True when any bit of the flag is set in Policies: for flag 0x4, Policies 0x5 gives
            /// 0x5 &amp; 0x4 = 0x4, so true, and Policies 0x1 gives 0, so false.
            /// </summary>
            private bool Get(EPolicyFlags u_eFlag) { return (Policies & (ulong)u_eFlag) != 0; }

            /// <summary>
            /// Sets or clears the flag's bits and leaves all other bits as they were.
            /// </summary>
            private void Set(EPolicyFlags u_eFlag, bool u_boValue)
            {
                // True ORs the bits in and false ANDs with the complement: from Policies 0x5,
                // Set(0x4, false) gives 0x5 & ~0x4 = 0x1, and Set(0x2, true) then gives 0x1 | 0x2
                // = 0x3.
                Policies = u_boValue ? Policies | (ulong)u_eFlag : Policies & ~(ulong)u_eFlag;
            }

            /// <summary>
            /// Each wrapper uses the same flag in its getter and setter, so a value that is set
            /// reads back unchanged.
            /// </summary>
            public bool NoCreateJob { get { return Get(EPolicyFlags.Policy_NoCreateJob); } set { Set(EPolicyFlags.Policy_NoCreateJob, value); } }
            public bool NoSaveJob { get { return Get(EPolicyFlags.Policy_NoSaveJob); } set { Set(EPolicyFlags.Policy_NoSaveJob, value); } }
            public bool LoadOnlyFromPendingList { get { return Get(EPolicyFlags.Policy_LoadOnlyFromPendingList); } set { Set(EPolicyFlags.Policy_LoadOnlyFromPendingList, value); } }
            public bool AutoLoadJobs { get { return Get(EPolicyFlags.Policy_AutoLoadJobs); } set { Set(EPolicyFlags.Policy_AutoLoadJobs, value); } }
            public bool DisplayControls { get { return Get(EPolicyFlags.Policy_DisplayControls); } set { Set(EPolicyFlags.Policy_DisplayControls, value); } }
            public bool BeginAtAllowed { get { return Get(EPolicyFlags.Policy_BeginAtAllowed); } set { Set(EPolicyFlags.Policy_BeginAtAllowed, value); } }
            public bool ScaleXAllowed { get { return Get(EPolicyFlags.Policy_ScaleXAllowed); } set { Set(EPolicyFlags.Policy_ScaleXAllowed, value); } }
            public bool ScaleYAllowed { get { return Get(EPolicyFlags.Policy_ScaleYAllowed); } set { Set(EPolicyFlags.Policy_ScaleYAllowed, value); } }
            /// <summary>
            /// This wrapper's name differs from its flag: it reads and writes
            /// Policy_DefaultInlayBelowSurface.
            /// </summary>
            public bool UseInlayObjects { get { return Get(EPolicyFlags.Policy_DefaultInlayBelowSurface); } set { Set(EPolicyFlags.Policy_DefaultInlayBelowSurface, value); } }
            public bool ExposureIntensityFixed { get { return Get(EPolicyFlags.Policy_ExposureIntensityFixed); } set { Set(EPolicyFlags.Policy_ExposureIntensityFixed, value); } }
            public bool RasterModeFixed { get { return Get(EPolicyFlags.Policy_RasterModeFixed); } set { Set(EPolicyFlags.Policy_RasterModeFixed, value); } }
            public bool LineWorkAllowed { get { return Get(EPolicyFlags.Policy_LineWorkAllowed); } set { Set(EPolicyFlags.Policy_LineWorkAllowed, value); } }
            public bool LineWorkSettingsFixed { get { return Get(EPolicyFlags.Policy_LineWorkSettingsFixed); } set { Set(EPolicyFlags.Policy_LineWorkSettingsFixed, value); } }
            public bool OrientationFixed { get { return Get(EPolicyFlags.Policy_OrientationFixed); } set { Set(EPolicyFlags.Policy_OrientationFixed, value); } }
            public bool OutputModeFixed { get { return Get(EPolicyFlags.Policy_OutputModeFixed); } set { Set(EPolicyFlags.Policy_OutputModeFixed, value); } }
            public bool OutputModeInvertedFor { get { return Get(EPolicyFlags.Policy_OutputModeInvertedFor); } set { Set(EPolicyFlags.Policy_OutputModeInvertedFor, value); } }
            /// <summary>Rules of the job's order number, kept in the policy data.</summary>
            public bool UseOrderNrPrefix { get { return PolicyData.boUseOrderNrPrefix != 0; } set { PolicyData.boUseOrderNrPrefix = Convert.ToSByte(value); } }
            /// <summary>
            /// Convert.ToSByte stores true as 1 and false as 0, and the getters test for non-zero,
            /// so any non-zero byte already in the struct reads as true and becomes 1 once it is
            /// set again.
            /// </summary>
            public bool CheckOrderNrLength { get { return PolicyData.boCheckOrderNrLength != 0; } set { PolicyData.boCheckOrderNrLength = Convert.ToSByte(value); } }
            public bool TestOrderNr { get { return PolicyData.boTestOrderNr != 0; } set { PolicyData.boTestOrderNr = Convert.ToSByte(value); } }
            /// <summary>Settings of the file dialogs, kept beside the device policies.</summary>
            public bool UseSameOpenAndSaveDir { get; set; }
            public bool PopupAsList { get; set; }
        }

        /// <summary>
        /// Folder and file name default to empty strings and IoTServiceParameter to a new
        /// CMQTTServiceInfo, so a new instance has no null members and owns its own parameter
        /// object.
        /// </summary>
        public class CInfoServiceSettings
        {
            public bool UseInfoServiceManager { get; set; }
            public bool Industry4_0_Support { get; set; }
            public string Industry4_0_FolderName { get; set; } = "";
            public string Industry4_0_FileName { get; set; } = "";
            public int Industry4_0_NrOfLoggedDays { get; set; }
            public bool Industry4_0_XMLPerJob { get; set; }
            public bool IOT_UseService { get; set; }
            public CMQTTServiceInfo IoTServiceParameter { get; set; } = new CMQTTServiceInfo();
        }

        /// <summary>
        /// Mixes plain flags with wrappers over two device structs held in public fields (Config
        /// and EnergySaving).
        /// </summary>
        public class CConfiguration
        {
            /// <summary>
            /// A public field so the wrappers below can change struct members in place; reassigning
            /// Config as a whole replaces every value those wrappers show.
            /// </summary>
            public CAMDeviceLib._SimpleDeviceConfigStruct Config;
            public bool AxisZ_SupportsSensor { get; set; }
            public int AxisZ_Type { get; set; }
            public bool HasMillingHead { get; set; }
            public bool HasOnflyUVExposer { get; set; }
            public bool HasUVExposerOption { get; set; }
            public bool IsManualRetainer { get; set; }
            public CAMDeviceLib._ERetainerDetectionMode RetainerDetectionMode { get; set; }
            public bool SupportsDeviceGraph { get; set; }
            public bool SupportsEncoder0OffsetsPerJob { get; set; }
            public bool SupportsPreEndSensor { get; set; }
            public bool SupportsSuction { get; set; }
            public bool SupportsSettingLaserPower { get; set; }
            public bool SupportsGettingLaserPower { get; set; }
            /// <summary>The device page's values of the configuration (Config) the device writes back.</summary>
            public bool AxisX_2ndHomeSensor { get { return Config.boHas2ndHomeSensorAxisX != 0; } set { Config.boHas2ndHomeSensorAxisX = Convert.ToSByte(value); } }
            public bool Use2ndHomeSensorForCalibration { get { return Config.boUse2ndHomeSensorForCalibration != 0; } set { Config.boUse2ndHomeSensorForCalibration = Convert.ToSByte(value); } }
            /// <summary>
            /// The enum and the COM port number pass straight through without conversion, unlike
            /// the sbyte-backed bools around them.
            /// </summary>
            public CAMDeviceLib._EAOMDriverInterface AOMDriverInterface { get { return Config.eAOMDriverInterface; } set { Config.eAOMDriverInterface = value; } }
            public uint COMPort { get { return Config.uiCOMPort; } set { Config.uiCOMPort = value; } }
            public bool MonitorNitroUnderpressure { get { return Config.boMonitorNitroUnderpressure != 0; } set { Config.boMonitorNitroUnderpressure = Convert.ToSByte(value); } }
            public bool HasInflatePrintformUnit { get { return Config.boHasInflatePrintformUnit != 0; } set { Config.boHasInflatePrintformUnit = Convert.ToSByte(value); } }
            public bool DisplayInflatedPressure { get { return Config.boDisplayInflatedPressure != 0; } set { Config.boDisplayInflatedPressure = Convert.ToSByte(value); } }
            /// <summary>Power states the device may take on its own (auto power off, scheduled power on).</summary>
            public bool AllowPowerOff { get; set; }
            public bool AllowPowerOn { get; set; }
            public bool MultiLayerAllowed { get; set; }
            /// <summary>
            /// Kept as the raw sbyte rather than wrapped as a bool, so values other than 0 and 1
            /// pass through unchanged.
            /// </summary>
            public sbyte MultiLayerBG100DuringLastStep { get; set; }
            public bool SupportsEnergySaving { get; set; }
            /// <summary>
            /// A public field for the same reason as Config, so EnergySavingMode can write its
            /// struct member in place.
            /// </summary>
            public CAMDeviceLib._SEnergySavingParams EnergySaving;
            /// <summary>
            /// Only the mode member of EnergySaving has a property here; its other members are
            /// reached through the field itself.
            /// </summary>
            public CAMDeviceLib._EEnergySavingMode EnergySavingMode { get { return EnergySaving.eEnergySavingMode; } set { EnergySaving.eEnergySavingMode = value; } }
        }

        public class CChannelParameters
        {
            public uint NrOfChannels { get; set; }
            public bool IsParallel { get; set; }
            public bool MultiBeam { get; set; }
            public uint SingleBeamChannel { get; set; }
            public double ChannelWidthMM { get; set; }
            /// <summary>The enabled channels, first and last (1-based; 0 when none is enabled).</summary>
            public int EnableChannelsFrom { get; set; }
            public int EnableChannelsTo { get; set; }
            /// <summary>
            /// Minimum and maximum overlap are independent doubles, and nothing here keeps
            /// MinOverlap at or below MaxOverlap.
            /// </summary>
            public double MinOverlap { get; set; }
            public double MaxOverlap { get; set; }
        }

        public class CCurrentDeviceSettingsParameter
        {
            public double CircumferenceMM { get; set; }
            public double ScreenLengthMM { get; set; }
            public double MaxEngravingDepthMM { get; set; }
        }

        public class CRetainerParameters
        {
            public double TailStock_CrashSensorDistance { get; set; }
            public double LeftRoller { get; set; }
            public double RightRoller { get; set; }
            public double BeamToRetainerRefPos { get; set; }
        }

        /// <summary>
        /// Settings of one retainer (printform holder) as the arranger and the menu use them.
        /// </summary>
        public class CRetainerSettings
        {
            /// <summary>
            /// A new instance allows circumferences from 0 up to the MaxCircumference default of
            /// 6000, since MinCircumference keeps the default 0; MaxScreenLength has no default and
            /// starts at 0.
            /// </summary>
            public double MinCircumference { get; set; }
            public double MaxCircumference { get; set; } = 6000;
            public double MinScreenLength { get; set; }
            public double MaxScreenLength { get; set; }
            public bool IsFixedCircumference { get; set; }
            /// <summary>
            /// FixedScreenLength holds the length used with this flag; both are kept even while the
            /// flag is false.
            /// </summary>
            public bool IsFixedScreenLength { get; set; }
            public double FixedScreenLength { get; set; }
            public bool SupportsStripping { get; set; }
            public CAMInterOpLib._EPrintformMeasurementMode MeasurementPrintFormMode { get; set; }
            public double VariableRetainerSize { get; set; }
            /// <summary>The retainer page's values (DeviceSettingsVM.WriteRetainerSettingsToDevice).</summary>
            public bool IsEnabled { get; set; }
            public bool SupportsVariableRetainerSize { get; set; }
            public bool UseLeftCenterDisc { get; set; }
            public bool UseRightCenterDisc { get; set; }
            public bool AllowHeadDiscMoveOver { get; set; }
            public int ProtectCrashSensor { get; set; }
            public CAMDeviceLib._EBlowUpMode BlowUpMode { get; set; }
            public CAMDeviceLib._EFocusDifferenceMode FocusDifferenceMode { get; set; }
            public double RightRetainerWidthMM { get; set; }
            public double RightRetainerWidthForDiscMM { get; set; }
            public bool AdjustPowerRange { get; set; }
            public double AdjustPowerMin { get; set; }
            public double AdjustPowerMax { get; set; }
            public bool DrumVacuum { get; set; }
            public bool CentrifugalForceLimit { get; set; }
            public bool DrumClampingBar { get; set; }
            public bool ManualXZeroPosAllowed { get; set; }
            public bool TailstockForceSensor { get; set; }
            public bool RampGenerator { get; set; }
            public CAMDeviceLib._ERampGeneratorMode RampMode { get; set; }
            /// <summary>The inverter ramps of the retainer (axis ramp dialog).</summary>
            public double RampUpTimeSec { get; set; }
            public double RampDownTimeSec { get; set; }
            public double RampInitialRoundingSec { get; set; }
            public double RampFinalRoundingSec { get; set; }
            public double OFF3RampDownSec { get; set; }

            /// <summary>
            /// MemberwiseClone gives a shallow copy, so the doubles, bools and ints become
            /// independent values, and a change to one copy's fields does not show in the other.
            /// </summary>
            public CRetainerSettings Copy()
            {
                return (CRetainerSettings)MemberwiseClone();
            }
        }

        /// <summary>
        /// A sensor calibration dialog (blow-up, tailstock force, drum clamping bar): the sensor's
        /// reading when the dialog opened and the calibration the device holds, written on OK. The
        /// calibration is a sensor value (percent) and the reference it stands for (blow-up: mbar,
        /// tailstock: N, drum clamping bar: thickness mm of the minimum point).
        /// </summary>
        public class CSensorCalibration
        {
            public double SensorValue { get; set; }
            public double SensorRefValue { get; set; }
            public double RefValue { get; set; }
            /// <summary>Drum clamping bar only: the maximum point and the shown retainer's error tolerance.</summary>
            public double SensorMaxRefValue { get; set; }
            public double MaxRefValue { get; set; }
            public double ErrorTolerancePercent { get; set; }
        }

        /// <summary>
        /// Values of the pages that have no group of their own (cooling, suction, laser power,
        /// simmer, rotation drive, admin, general).
        /// </summary>
        public class CDevicePageParameters
        {
            public int RS485Chiller { get; set; }
            public bool UseChillerRegulation { get; set; }
            public uint RequiredCoolingWaterFlow100MLPM { get; set; }
            /// <summary>
            /// The warning and error thresholds each have a min and a max, and nothing here orders
            /// them against one another.
            /// </summary>
            public double SuctionWarningThresholdMinPercent { get; set; }
            public double SuctionWarningThresholdMaxPercent { get; set; }
            public double SuctionErrorThresholdMinPercent { get; set; }
            public double SuctionErrorThresholdMaxPercent { get; set; }
            public double InletSensorZeroRefPercent { get; set; }
            public double OutletSensorZeroRefPercent { get; set; }
            /// <summary>The two suction sensors' readings when the suction page opened.</summary>
            public double InletSensorActualPercent { get; set; }
            public double OutletSensorActualPercent { get; set; }
            public double DualSensorGain { get; set; }
            public double MaxExhaustErrorLevel { get; set; }
            public double SuctionStartupDelaySec { get; set; }
            public double SuctionShutdownDelaySec { get; set; }
            public double ShutdownSuctionPercent { get; set; }
            public double PowerWarningTolerance { get; set; }
            public double PowerErrorTolerance { get; set; }
            public double LaserPowerCtrlServiceWarningLevel { get; set; }
            /// <summary>
            /// Starts as an empty array rather than null, so readers can use Length without a null
            /// check; its length is not tied to any channel count here.
            /// </summary>
            public double[] RequiredPower { get; set; } = new double[0];
            public double LaserPressure { get; set; }
            /// <summary>Laser control of the channel the laser power page shows (LaserPowerChannelNr).</summary>
            public uint LaserPT1Factor { get; set; }
            public bool LaserPIDUncontrolled { get; set; }
            public bool LaserPurge { get; set; }
            public double MainFrequencyHz { get; set; }
            public uint OffSync { get; set; }
            public double SimmerFrequencyHz { get; set; }
            public double SimmerDutyCyclePercent { get; set; }
            public double SimmerDelayMs { get; set; }
            public double PowerRatedPercent { get; set; }
            public double NormalRampDownTimeSec { get; set; }
            public double SS1RampDownTimeSec { get; set; }
            public double SS1DelayTimeToSTO { get; set; }
            public bool InverterRampGenSupported { get; set; }
            public uint FinishedSignalPulseDurationSec { get; set; }
            /// <summary>
            /// Kept as plain text that defaults to empty; it is not parsed or checked as an address
            /// here.
            /// </summary>
            public string PLCEthernetIP { get; set; } = "";
            public bool TestOutputModeAllowed { get; set; }
            public bool HistoryWithoutSAAllowed { get; set; }
            public bool LoadCDSAllowed { get; set; }
            public bool ChangeEncoder0OffsetWithoutSAAllowed { get; set; }
            public double DistortionTolerancePercent { get; set; }
            public bool SupportLowResolutionOutput { get; set; }
        }
    }
}
