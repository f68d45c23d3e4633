// Stand-in for the native CAM application's active output device (CAMDeviceLib.ICAMDevice, also
// answering as the device interfaces OutputWPF casts it to: IhybridBase, IModulatedLaser, the output
// device, head, axes, retainer, drum, suction and configuration, in HostCAMDevice.Output.cs). Every setting the device
// pages read and write is kept in Settings: a value set is read back, ExportSettingsToFile writes
// them as JSON and ImportSettingsFromFile reads them back. Commands without an answer (shutdown,
// reset, single shot, ...) are recorded. Members nothing in the project calls are in
// HostCAMDevice.Generated.cs and do nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using CAMDeviceLib;

namespace CAMHost
{
    /// <summary>The parameters of one retainer (fixing), as GetFixingParameters names them.</summary>
    public class HostFixing
    {
        public double RepeatMinMm, RepeatMaxMm, ScreenLengthMinMm, ScreenLengthMaxMm;
        public _EBlowUpMode BlowUpMode;
        public double BlowUpValueFrom, BlowUpValueTo;
        public _EFocusDifferenceMode FocusDifferenceMode;
        public double FocusDifference;
        public sbyte SupportsStripping, ActivateCenterDiscDrive;
        public double PowerRequired0, PowerRequired1, PowerRequired2, SuctionPower, HomeStartMM, RightRetainerWidthMM, RightRetainerWidthForDisc, MaxDrumSpeedRPM;
        public sbyte SupportVariableRetainerSize, UseLeftCenterDisc, UseRightCenterDisc, AllowHeadDiscMoveOverRetainer;
        public double ReducedHeadWidthLeft, ReducedHeadWidthRight;
        public int ProtectCrashSensor;
        public sbyte UseFixCircumference, UseFixScreenLength;
        public uint Encoder0Offset;
        // variable power, drum vacuum and focus difference list of the retainer
        public sbyte SetVariablePower;
        public double PowerMinRange, PowerMaxRange, VariablePower;
        public sbyte DrumVacuumActivate, DrumVacuumDisplayGauge, DrumRotationOnlyWithVacuum;
        public uint DrumVacuumErrorLevelPercent;
        public _EFocusDifferenceListMode FocusDiffListMode;
        public double[] FocusDiffResX = new double[0], FocusDiffForResX = new double[0], FocusDiffCircum = new double[0], FocusDiffForCircum = new double[0];
        // print form measuring, centrifugal and tailstock force limits, clamping bar, manual X zero position, inverter ramps
        public _EPrintformMeasurementMode PrintformMeasurementMode;
        public sbyte PrintformMeasurementAutoFocus;
        public sbyte CentrifugalForceLimit;
        public double MaxCentrifugalForceN, MaxMaterialWeightKG, MaxMaterialWeightThicknessReferenceMM;
        public sbyte DrumClampingBar;
        public double DrumClampingBarErrorTolerancePercent;
        public sbyte ManualXZeroPosAllowed;
        public sbyte TailstockForceLimit;
        public double MinTailstockForceN, MaxTailstockForceN;
        public sbyte UseRampSettings;
        public _ERampGeneratorMode RampMode;
        public double RampUpTimeSec, RampDownTimeSec, RampInitialRoundingSec, RampFinalRoundingSec, OFF3RampDownSec;
    }

    /// <summary>The laser control of one channel, as Get/SetLaserParams and Get/SetLaserParamsSPS name it.</summary>
    public class HostLaserChannel
    {
        public double CycleTime, MaxDuty, Offset, PGain, IGain, DGain, CriticalValue, ProportionFactor, UncontrolledControlValue;
        public uint PT1Factor;
        public double VacuumSensorGain, VacuumSensorOffset, VacuumThreshold, OperatingPressureThresholdLower, OperatingPressureThresholdUpper;
        public uint AutoFreshgasDurationSec, AutoFreshgasIntervalMin;
        public _EEvacuationSystemMode FillMode;
    }

    /// <summary>A named end ring of the variable retainer.</summary>
    public class HostEndRing
    {
        public string Name = string.Empty;
        public double LeftWidthMM, RightWidthMM, LengthMM;
        public sbyte Editable;
    }

    /// <summary>Every setting of the device (the content of an exported settings file).</summary>
    public class HostDeviceSettings
    {
        public _SystemInfo SystemInfo;
        public _ETypeOfOutputDevice TypeOfOutputDevice;
        public sbyte InJobEditorMode, AOMCalibrationPossible, SafetyControllerPresent, LSU2Attached;
        public _EPLCType PLCType;
        public double LSU2PowerWatt;
        /// <summary>RepeatMin, RepeatMax, ScreenLengthMin, ScreenLengthMax, OffsetLeft, OffsetRight, Circumference, ScreenLength, MaxEngravingDepthForAM (mm).</summary>
        public double[] Capabilities = new double[9];
        public Dictionary<int, HostFixing> Fixings = new Dictionary<int, HostFixing>();
        public int CurrentRetainerNr;
        public sbyte CurrentRetainerValid;
        public sbyte SupportsVariableRetainerSize;
        public double VariableRetainerLeft, VariableRetainerRight;
        /// <summary>LeftRoller, RightRoller, CrashSensorDist, BeamToRetainerRefPos, LeftHeadWidth, RightHeadWidth by head size.</summary>
        public Dictionary<_EHeadSize, double[]> HeadDistances = new Dictionary<_EHeadSize, double[]>();
        public List<HostEndRing> EndRings = new List<HostEndRing>();
        public List<KeyValuePair<string, double>> Circums = new List<KeyValuePair<string, double>>();
        public double DistortionTolerancePercent;
        public sbyte[] Checks = new sbyte[14];
        /// <summary>ServiceScheduleDays, LaserServiceHours, UVExposerServiceHours.</summary>
        public uint[] CheckIntervals = new uint[3];
        public sbyte AllowPowerOff, AllowPowerOn;
        /// <summary>Width, Height, LaggingDistanceToChannel0MM, MaxCtrlValue, PWMThreshold, PWMWidthMM, PWMDutyMax, PWMDutyMin.</summary>
        public double[] UVLampParams = new double[8];
        public sbyte UseSkipFull;
        public double SkipLeftSafetyDistance, SkipRightSafetyDistance, SkipMinimalWidth;
        public sbyte SelfCalibrationPossible;
        public double SelfCalibSensorPosXMM, SelfCalibMeasureTimeMSec, SelfCalibCoolingTimeMSec, SelfCalibServiceWarningLevel, SelfCalibTolerancePercent, SelfCalibFiberLimitCtrlValuePercent;
        public int SelfCalibTimeSinceLastMeasurementSec = -1;
        /// <summary>Desired and measured value (percent) by channel.</summary>
        public Dictionary<uint, double[]> SelfCalibChannels = new Dictionary<uint, double[]>();
        public double ExternalSensorValuePercent;
        public ulong Policies;
        public _SimplePolicyDataStruct PolicyData;
        public sbyte PoliciesDefined;
        public sbyte MeasurePrintform;
        public double MeasurePrintformTolerance;
        public int MeasureAlignment, MeasureShowMode;
        public uint MeasureRows;
        public double MeasureStartOffset;
        public sbyte MeasureInformPerSMS;
        public sbyte LoadCDSAllowed, TestOutputModeAllowed, HistoryWithoutSAAllowed, ChangeEncoder0OffsetWithoutSAAllowed, StandardAsPrivilegedUserAllowed;
        public Dictionary<_EOperatingHoursID, uint> OperationHours = new Dictionary<_EOperatingHoursID, uint>();
        /// <summary>The ablation counters the device supports, with their value.</summary>
        public Dictionary<_EAblationCubageID, double> AblationCubages = new Dictionary<_EAblationCubageID, double>();
        /// <summary>The warning of an ablation counter: shown (0/1) and its limit.</summary>
        public Dictionary<_EAblationCubageID, sbyte> AblationCubageWarnings = new Dictionary<_EAblationCubageID, sbyte>();
        public Dictionary<_EAblationCubageID, double> AblationCubageLimits = new Dictionary<_EAblationCubageID, double>();
        public sbyte MultiLayerEnabled;
        public double UsedBlowUpValue;
        public sbyte InverterRampGenParameterSupported, UseInfoService, SupportLowResolutionOutput, EnableDifferentFocusDifferenceForGalvano, PrintingformDetectionAtFocusPosition;
        public double MinSpeedMPS, MaxSpeedMPS;
        public string PLCEthernetIP = string.Empty;
        public uint FinishedSignalPulseDurationSec;
        public sbyte MillingAllowed, HooveringAllowed, SkippingAllowed, ActivateMilling, ActivateHoovering, ActivateSkipping;
        public double NormalRampDownTimeSec, SS1RampDownTimeSec, SS1DelayTimeToSTO;
        /// <summary>The sensors' readings (percent) and their calibrations: sensor value (percent) to pressure (mbar), force (N), thickness (mm) of the clamping bar's minimum and maximum point.</summary>
        public double BlowUpSensorPercent, BlowUpSensorRefPercent, BlowUpPressureRefMb;
        public double TailstockForceSensorPercent, TailstockForceCalibSensorPercent, TailstockForceCalibForceN;
        public double DrumClampingBarSensorPercent, DrumClampingSensorMinPercent, DrumClampingThicknessMinMm, DrumClampingSensorMaxPercent, DrumClampingThicknessMaxMm;
        public _EUseCoolingRS485Device RS485Chiller;
        public sbyte UseChillerRegulation;
        public uint RequiredCoolingWaterFlow100MLPM;
        public double PowerWarningTolerance, PowerErrorTolerance, LaserPowerCtrlServiceWarningLevel;
        public double[] RequiredPower = new double[0];
        public Dictionary<int, double> FocusDifferences = new Dictionary<int, double>();

        // output device (ICAMOutputDevice)
        public uint SerialNumber;
        public _EOutputTechnologyType OutputTechnology;
        public _EDeviceTypeID DeviceTypeID;
        public uint SupportedIndustrySectors;
        public sbyte ShutDownAfterOutput, PowerOnAfterOutput, ReferenceBeforeOutput, AdvanceFast, MultiLayerOutput, MultiLayerBG100DuringLastStep, MovementAfterEngraveAllowed;
        public _EMoveAfterOutput MoveAfterOutput;
        public double MoveAfterOutputPositionMM, Encoder0OffsetPerJob;
        public uint EngravingSteps;
        public int MultiLayerBeginAt;
        public _ESkipAndLSAdvSpeed MaxSkipAndLeadingspaceAdvanceSpeed;
        public _StructPowerOn PowerOn;
        public List<_StructEncoder0Setting> AdditionalEncoder0Offsets = new List<_StructEncoder0Setting>();
        public sbyte Industry4_0Support, Industry4_0XMLPerJob;
        public string Industry4_0FolderName = string.Empty, Industry4_0FileName = string.Empty;
        public int Industry4_0NrOfLoggedDays;
        public uint[] OnflyRasterCorrection = new uint[0];
        public sbyte OnflyRasterCalibrationEnabled;
        public _SimpleDeviceConfigStruct Configuration;
        public sbyte SupportsEnergySaving;
        public _SEnergySavingParams EnergySaving;
        // output head (IOutputHead)
        public Dictionary<uint, _ChannelInfo> Channels = new Dictionary<uint, _ChannelInfo>();
        public uint NrOfAvailableChannels;
        public sbyte MultiBeam, LaserOn, LaserPowerOnMechanismActivated;
        public uint SingleBeamChannel;
        public Dictionary<uint, ulong> ChannelStatus = new Dictionary<uint, ulong>();
        public ushort TimeTilWarmUpSec;
        public Dictionary<uint, double> LaserPowerDesired = new Dictionary<uint, double>();
        public Dictionary<uint, double> LaserPressure = new Dictionary<uint, double>();
        public Dictionary<uint, HostLaserChannel> LaserChannels = new Dictionary<uint, HostLaserChannel>();
        public double MinRowsBetweenOverlap, MaxRowsBetweenOverlap;
        public Dictionary<uint, uint[]> AOMCalibrationCurves = new Dictionary<uint, uint[]>();
        public Dictionary<uint, uint[]> AOMCalibrationCurvesFxToFy = new Dictionary<uint, uint[]>();
        public uint AOMSensorRef, AOMSensorOffset;
        public double AOMPowerRefValue;
        public uint Facilities;
        public double MainFrequencyHz, SimmerFrequencyHz, SimmerDutyCyclePercent, SimmerDelayMs, PowerRatedPercent;
        public uint OffSync;
        public double ChannelWidthMM;
        public sbyte LaserRestartSupported, LaserRestartEnabled;
        public double LaserRestartStartPosMm;
        // axes (IStepperMotor, IOutputHeadMoveable)
        public double AxisXSpindleAscent, AxisXDistanceMax, AxisXDistanceHomeStart, AxisXSpeedFactor, AxisXClearanceCompensation;
        public double AxisZSpindleAscent, AxisZCalibrateCircumferenceMm, AxisZCalibrateDistanceMm, AxisZClearanceCompensation;
        public uint SwitchesAndSensorsZ;
        public sbyte AxisXSensorHome, AxisXSensorFront, AxisZSensorHome, AxisZSensorFront;
        /// <summary>The X axis protocol: the values measured, their step width, on or off.</summary>
        public float[] AxisXProtocol = new float[0];
        public double AxisXProtocolStepWidthMM;
        public sbyte AxisXProtocolEnabled;
        public double FocusSensorResolution, FocusSensorReferenceValueMM;
        public int FocusSensorPulseValue;
        /// <summary>SurfaceOffset, ToLaserOffset, HeadWidth, MaxDepth, SpeedMPS, FeedX, FeedXAtMaxDepth, FeedZ (mm).</summary>
        public double[] MillingHead = new double[8];
        public sbyte MillingDirectionEndToBegin, MillingDeeperAtBeginAndEnd;
        public double LaserBoxWidthMm, HeadBoxWidthMm;
        // retainers, drum, suction
        public int FixingID;
        public sbyte FixingIsDetecting;
        public Dictionary<int, string> FixingNames = new Dictionary<int, string>();
        public Dictionary<int, sbyte> FixingEnabled = new Dictionary<int, sbyte>();
        public double PixelFrequency;
        public _EBearingStatus BearingStatus;
        public _EClampStatus ClampStatus;
        /// <summary>The drum vacuum switched on (SetDrumVacuum).</summary>
        public sbyte DrumVacuumOn;
        /// <summary>WarningMin, WarningMax, ErrorMin, ErrorMax, InletZeroRef, OutletZeroRef, DualSensorGain, MaxExhaustErrorLevel, StartupDelaySec, ShutdownDelaySec, ShutdownSuctionPercent.</summary>
        public double[] Suction = new double[11];
        /// <summary>The values (percent) the two analog suction sensors measure.</summary>
        public double[] SuctionSensorPercent = new double[2];
        public List<string> MQTTTopics = new List<string>();
        public List<string> MQTTPayloads = new List<string>();
    }

    public partial class HostCAMDevice : ICAMDevice, IhybridBase, IModulatedLaser, ICAMOutputDevice, ICAMSwitchableOutputDevice, IOutputHead, IOutputHeadMoveable,
        IStepperMotor, IChangableFixingSystem, IDrum, ISuction, IDeviceConf
    {
        public string DeviceName { get; set; } = "Emulated device";
        public string DisplayName { get; set; } = "Emulated device";
        public HostDeviceSettings Settings { get; set; } = new HostDeviceSettings();

        /// <summary>Commands received without an answer, in order ("Reset 1048576 0 1", ...).</summary>
        public List<string> Commands { get; } = new List<string>();
        public Dictionary<_EPLCAnalogOutput, double> AnalogOutputs { get; } = new Dictionary<_EPLCAnalogOutput, double>();
        public bool ShutterOpen { get; private set; }

        private HostFixing Fixing(int u_inRetainerNr)
        {
            HostFixing fixing;
            if (!Settings.Fixings.TryGetValue(u_inRetainerNr, out fixing))
            {
                fixing = new HostFixing();
                Settings.Fixings[u_inRetainerNr] = fixing;
            }
            return fixing;
        }

        #region ICAMDevice
        public void GetDeviceName(out string u_pstrDeviceName)
        {
            u_pstrDeviceName = DeviceName;
        }

        public void GetTypeOfOutputDevice(out _ETypeOfOutputDevice u_peTypeOfOutputDevice)
        {
            u_peTypeOfOutputDevice = Settings.TypeOfOutputDevice;
        }

        public void GetSystemInfo(ref _SystemInfo u_pSysInfo)
        {
            u_pSysInfo = Settings.SystemInfo;
        }

        public void GetDeviceCapabilities(ref double u_pdbRepeatMinMm, ref double u_pdbRepeatMaxMm, ref double u_pdbScreenLengthMinMm, ref double u_pdbScreenLengthMaxMm, ref double u_pdbScreenOffsetLeftMm, ref double u_pdbScreenOffsetRightMm, ref double u_pdbCircumferenceMm, ref double u_pdbScreenLengthMm, ref double u_pdbMaximumEngravingDepthForAM)
        {
            double[] c = Settings.Capabilities;
            u_pdbRepeatMinMm = c[0];
            u_pdbRepeatMaxMm = c[1];
            u_pdbScreenLengthMinMm = c[2];
            u_pdbScreenLengthMaxMm = c[3];
            u_pdbScreenOffsetLeftMm = c[4];
            u_pdbScreenOffsetRightMm = c[5];
            u_pdbCircumferenceMm = c[6];
            u_pdbScreenLengthMm = c[7];
            u_pdbMaximumEngravingDepthForAM = c[8];
        }

        public void IsInJobEditorMode(out sbyte u_pboInJobEditorMode)
        {
            u_pboInJobEditorMode = Settings.InJobEditorMode;
        }

        public void IsAOMCalibrationPossible(out sbyte u_boIsPossible)
        {
            u_boIsPossible = Settings.AOMCalibrationPossible;
        }

        public void IsET200SafetyControllerPresent(out sbyte u_boIsPersent, ref _EPLCType u_eActualPLCType)
        {
            u_boIsPersent = Settings.SafetyControllerPresent;
            u_eActualPLCType = Settings.PLCType;
        }

        /// <summary>Reports whether the LSU2 power sensor is attached and its power.</summary>
        public void ManageLSU2(ref sbyte u_pboIsAttached, sbyte u_boPowerSensorCal0, ref double u_pdbPExtWatt)
        {
            u_pboIsAttached = Settings.LSU2Attached;
            u_pdbPExtWatt = Settings.LSU2PowerWatt;
        }

        public void ForceSetAnalogOutPLCValue(_EPLCAnalogOutput u_eAnalogOutput, double u_dbValue)
        {
            AnalogOutputs[u_eAnalogOutput] = u_dbValue;
        }

        public void ShutDown(_EShutdownMode u_eShutdownMode, _EDevicePauseMode u_eDevicePauseMode)
        {
            Commands.Add("ShutDown " + u_eShutdownMode + " " + u_eDevicePauseMode);
        }

        /// <summary>The stand-in keeps no factory settings: the reset is recorded, the settings stay.</summary>
        public void Reset(ulong u_uiResetFlags, int u_inRetainerNr, sbyte u_boSaveToDEV)
        {
            Commands.Add("Reset " + u_uiResetFlags + " " + u_inRetainerNr + " " + u_boSaveToDEV);
        }

        public void ExportSettingsToFile(string u_bstrFileName)
        {
            File.WriteAllText(u_bstrFileName, JsonSerializer.Serialize(Settings, HostArranger.JsonOptions));
        }

        public void ImportSettingsFromFile(string u_bstrFileName)
        {
            Settings = JsonSerializer.Deserialize<HostDeviceSettings>(File.ReadAllText(u_bstrFileName), HostArranger.JsonOptions);
        }
        #endregion

        #region IhybridBase: retainers and heads
        public void GetFixingParameters(int u_inRetainerNr, ref double u_pdbRepeatMinMm, ref double u_pdbRepeatMaxMm, ref double u_pdbScreenLengthMinMm, ref double u_pdbScreenLengthMaxMm, ref _EBlowUpMode u_peBlowUpMode, ref double u_pdbBlowUpValueFrom, ref double u_pdbBlowUpValueTo, ref _EFocusDifferenceMode u_peFocusDifference, ref double u_pdbFocusDifference, ref sbyte u_pboSupportsStripping, ref sbyte u_boActivateCenterDiscDrive, ref double u_pdbPowerRequired0, ref double u_pdbPowerRequired1, ref double u_pdbPowerRequired2, ref double u_pdbSuctionPower, ref double u_pdbHomeStartMM, ref double u_pdbRightRetainerWidthMM, ref double u_pdbRightRetainerWidthForDisc, ref double u_pdbMaxDrumSpeedRPM, ref sbyte u_pboSupportVariableRetainerSize, ref sbyte u_pboUseLeftCenterDisc, ref sbyte u_pboUseRightCenterDisc, ref sbyte u_pboAllowHeadDiscMoveOverRetainer, ref double u_pdbdbReducedHeadWidthLeft, ref double u_pdbdbReducedHeadWidthRight, ref int u_pinProtectCrashSensor, ref sbyte u_pboUseFixCircumference, ref sbyte u_pboUseFixScreenLength, ref uint u_puiEncoder0Offset)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            u_pdbRepeatMinMm = f.RepeatMinMm;
            u_pdbRepeatMaxMm = f.RepeatMaxMm;
            u_pdbScreenLengthMinMm = f.ScreenLengthMinMm;
            u_pdbScreenLengthMaxMm = f.ScreenLengthMaxMm;
            u_peBlowUpMode = f.BlowUpMode;
            u_pdbBlowUpValueFrom = f.BlowUpValueFrom;
            u_pdbBlowUpValueTo = f.BlowUpValueTo;
            u_peFocusDifference = f.FocusDifferenceMode;
            u_pdbFocusDifference = f.FocusDifference;
            u_pboSupportsStripping = f.SupportsStripping;
            u_boActivateCenterDiscDrive = f.ActivateCenterDiscDrive;
            u_pdbPowerRequired0 = f.PowerRequired0;
            u_pdbPowerRequired1 = f.PowerRequired1;
            u_pdbPowerRequired2 = f.PowerRequired2;
            u_pdbSuctionPower = f.SuctionPower;
            u_pdbHomeStartMM = f.HomeStartMM;
            u_pdbRightRetainerWidthMM = f.RightRetainerWidthMM;
            u_pdbRightRetainerWidthForDisc = f.RightRetainerWidthForDisc;
            u_pdbMaxDrumSpeedRPM = f.MaxDrumSpeedRPM;
            u_pboSupportVariableRetainerSize = f.SupportVariableRetainerSize;
            u_pboUseLeftCenterDisc = f.UseLeftCenterDisc;
            u_pboUseRightCenterDisc = f.UseRightCenterDisc;
            u_pboAllowHeadDiscMoveOverRetainer = f.AllowHeadDiscMoveOverRetainer;
            u_pdbdbReducedHeadWidthLeft = f.ReducedHeadWidthLeft;
            u_pdbdbReducedHeadWidthRight = f.ReducedHeadWidthRight;
            u_pinProtectCrashSensor = f.ProtectCrashSensor;
            u_pboUseFixCircumference = f.UseFixCircumference;
            u_pboUseFixScreenLength = f.UseFixScreenLength;
            u_puiEncoder0Offset = f.Encoder0Offset;
        }

        public void SetFixingParameters(int u_inNr, double u_dbRepeatMinMm, double u_dbRepeatMaxMm, double u_dbScreenLengthMinMm, double u_dbScreenLengthMaxMm, _EBlowUpMode u_eBlowUpMode, double u_dbBlowUpValueFrom, double u_dbBlowUpValueTo, _EFocusDifferenceMode u_eFocusDifference, double u_dbFocusDifference, sbyte u_boSupportsStripping, sbyte u_boActivateCenterDiscDrive, double u_dbPowerRequired0, double u_dbPowerRequired1, double u_dbPowerRequired2, double u_dbSuctionPower, double u_dbHomeStartMM, double u_dbRightRetainerWidthMM, double u_dbRightRetainerWidthForDisc, double u_dbMaxDrumSpeedRPM, sbyte u_boSupportVariableRetainerSize, sbyte u_boUseLeftCenterdisc, sbyte u_boUseRightCenterdisc, sbyte u_boAllowHeadDiscMoveOverRetainer, double u_dbReducedHeadWidthLeft, double u_dbReducedHeadWidthRight, int u_inProtectCrashSensor, sbyte u_boUseFixCircumference, sbyte u_boUseFixScreenLength, uint u_uiEncoder0Offset)
        {
            HostFixing f = Fixing(u_inNr);
            f.RepeatMinMm = u_dbRepeatMinMm;
            f.RepeatMaxMm = u_dbRepeatMaxMm;
            f.ScreenLengthMinMm = u_dbScreenLengthMinMm;
            f.ScreenLengthMaxMm = u_dbScreenLengthMaxMm;
            f.BlowUpMode = u_eBlowUpMode;
            f.BlowUpValueFrom = u_dbBlowUpValueFrom;
            f.BlowUpValueTo = u_dbBlowUpValueTo;
            f.FocusDifferenceMode = u_eFocusDifference;
            f.FocusDifference = u_dbFocusDifference;
            f.SupportsStripping = u_boSupportsStripping;
            f.ActivateCenterDiscDrive = u_boActivateCenterDiscDrive;
            f.PowerRequired0 = u_dbPowerRequired0;
            f.PowerRequired1 = u_dbPowerRequired1;
            f.PowerRequired2 = u_dbPowerRequired2;
            f.SuctionPower = u_dbSuctionPower;
            f.HomeStartMM = u_dbHomeStartMM;
            f.RightRetainerWidthMM = u_dbRightRetainerWidthMM;
            f.RightRetainerWidthForDisc = u_dbRightRetainerWidthForDisc;
            f.MaxDrumSpeedRPM = u_dbMaxDrumSpeedRPM;
            f.SupportVariableRetainerSize = u_boSupportVariableRetainerSize;
            f.UseLeftCenterDisc = u_boUseLeftCenterdisc;
            f.UseRightCenterDisc = u_boUseRightCenterdisc;
            f.AllowHeadDiscMoveOverRetainer = u_boAllowHeadDiscMoveOverRetainer;
            f.ReducedHeadWidthLeft = u_dbReducedHeadWidthLeft;
            f.ReducedHeadWidthRight = u_dbReducedHeadWidthRight;
            f.ProtectCrashSensor = u_inProtectCrashSensor;
            f.UseFixCircumference = u_boUseFixCircumference;
            f.UseFixScreenLength = u_boUseFixScreenLength;
            f.Encoder0Offset = u_uiEncoder0Offset;
        }

        /// <summary>The parameters of the current retainer and whether it is valid.</summary>
        public void GetCurrentFixingParameters(out sbyte u_pboRetainerValid, ref double u_pdbRepeatMinMm, ref double u_pdbRepeatMaxMm, ref double u_pdbScreenLengthMinMm, ref double u_pdbScreenLengthMaxMm, ref _EBlowUpMode u_peBlowUpMode, ref double u_pdbBlowUpValueFrom, ref double u_pdbBlowUpValueTo, ref _EFocusDifferenceMode u_peFocusDifference, ref double u_pdbFocusDifference, ref sbyte u_pboSupportsStripping, ref sbyte u_pboActivateCenterDiscDrive, ref double u_pdbPowerRequired0, ref double u_pdbPowerRequired1, ref double u_pdbPowerRequired2, ref double u_pdbSuctionPower, ref double u_pdbHomeStartMM, ref double u_pdbRightRetainerWidthMM, ref double u_pdbRightRetainerWidthForDisc, ref double u_pdbMaxDrumSpeedRPM, ref sbyte u_pboSupportVariableRetainerSize, ref sbyte u_pboUseLeftCenterDisc, ref sbyte u_pboUseRightCenterDisc, ref sbyte u_pboAllowHeadDiscMoveOverRetainer, ref double u_pdbdbReducedHeadWidthLeft, ref double u_pdbdbReducedHeadWidthRight, ref int u_pinProtectCrashSensor, ref sbyte u_pboUseFixCircumference, ref sbyte u_pboUseFixScreenLength, ref uint u_puiEncoder0Offset)
        {
            u_pboRetainerValid = Settings.CurrentRetainerValid;
            GetFixingParameters(Settings.CurrentRetainerNr, ref u_pdbRepeatMinMm, ref u_pdbRepeatMaxMm, ref u_pdbScreenLengthMinMm, ref u_pdbScreenLengthMaxMm, ref u_peBlowUpMode, ref u_pdbBlowUpValueFrom, ref u_pdbBlowUpValueTo, ref u_peFocusDifference, ref u_pdbFocusDifference, ref u_pboSupportsStripping, ref u_pboActivateCenterDiscDrive, ref u_pdbPowerRequired0, ref u_pdbPowerRequired1, ref u_pdbPowerRequired2, ref u_pdbSuctionPower, ref u_pdbHomeStartMM, ref u_pdbRightRetainerWidthMM, ref u_pdbRightRetainerWidthForDisc, ref u_pdbMaxDrumSpeedRPM, ref u_pboSupportVariableRetainerSize, ref u_pboUseLeftCenterDisc, ref u_pboUseRightCenterDisc, ref u_pboAllowHeadDiscMoveOverRetainer, ref u_pdbdbReducedHeadWidthLeft, ref u_pdbdbReducedHeadWidthRight, ref u_pinProtectCrashSensor, ref u_pboUseFixCircumference, ref u_pboUseFixScreenLength, ref u_puiEncoder0Offset);
        }

        public void GetFocusDifference(int u_inRetainerNr, ref double u_pdbFocusDifference)
        {
            double dbValue;
            if (Settings.FocusDifferences.TryGetValue(u_inRetainerNr, out dbValue))
            {
                u_pdbFocusDifference = dbValue;
            }
        }

        public void SetFocusDifference(int u_inRetainerNr, double u_dbFocusDifference)
        {
            Settings.FocusDifferences[u_inRetainerNr] = u_dbFocusDifference;
        }

        public void SupportsVariableRetainerSize(ref sbyte u_pboSupports)
        {
            u_pboSupports = Settings.SupportsVariableRetainerSize;
        }

        public void SetVariableRetainerSize(double u_dbLeftSize, double u_dbRightSize)
        {
            Settings.VariableRetainerLeft = u_dbLeftSize;
            Settings.VariableRetainerRight = u_dbRightSize;
        }

        public void GetVariableRetainerSize(ref double u_pdbLeftSize, ref double u_pdbRightSize)
        {
            u_pdbLeftSize = Settings.VariableRetainerLeft;
            u_pdbRightSize = Settings.VariableRetainerRight;
        }

        public void GetHeadDistances(ref double u_pdbLeftRoller, ref double u_pdbRightRoller, ref double u_pdbCrashSensorDist, ref double u_pdbBeamToRetainerRefPos, ref double u_pdbLeftHeadWidth, ref double u_pdbRightHeadWidth, _EHeadSize u_eHeadSize)
        {
            double[] d;
            if (!Settings.HeadDistances.TryGetValue(u_eHeadSize, out d))
            {
                d = new double[6];
            }
            u_pdbLeftRoller = d[0];
            u_pdbRightRoller = d[1];
            u_pdbCrashSensorDist = d[2];
            u_pdbBeamToRetainerRefPos = d[3];
            u_pdbLeftHeadWidth = d[4];
            u_pdbRightHeadWidth = d[5];
        }

        public void GetNrOfEndRings(out ushort u_pusNrOfEndRings)
        {
            u_pusNrOfEndRings = (ushort)Settings.EndRings.Count;
        }

        public void GetEndRingByNr(ushort u_usNr, out string u_pbstrName, out double u_pdbLeftWidthMM, out double u_pdbRightWidthMM, out double u_pdbLengthMM, out sbyte u_pboEditable)
        {
            HostEndRing ring = Settings.EndRings[u_usNr];
            u_pbstrName = ring.Name;
            u_pdbLeftWidthMM = ring.LeftWidthMM;
            u_pdbRightWidthMM = ring.RightWidthMM;
            u_pdbLengthMM = ring.LengthMM;
            u_pboEditable = ring.Editable;
        }

        public void SetEndRingByNr(ushort u_usNr, string u_bstrName, double u_dbLeftWidthMM, double u_dbRightWidthMM, double u_dbLengthMM, sbyte u_boEditable)
        {
            Settings.EndRings[u_usNr] = new HostEndRing { Name = u_bstrName ?? string.Empty, LeftWidthMM = u_dbLeftWidthMM, RightWidthMM = u_dbRightWidthMM, LengthMM = u_dbLengthMM, Editable = u_boEditable };
        }

        public void AppendEndRing(string u_bstrName, double u_dbLeftWidthMM, double u_dbRightWidthMM, double u_dbLengthMM, sbyte u_boEditable)
        {
            Settings.EndRings.Add(new HostEndRing { Name = u_bstrName ?? string.Empty, LeftWidthMM = u_dbLeftWidthMM, RightWidthMM = u_dbRightWidthMM, LengthMM = u_dbLengthMM, Editable = u_boEditable });
        }

        public void RemoveEndRing(ushort u_usNr)
        {
            Settings.EndRings.RemoveAt(u_usNr);
        }

        public void GetNrOfCircums(out ushort u_pusNrOfCircums)
        {
            u_pusNrOfCircums = (ushort)Settings.Circums.Count;
        }

        public void GetCircumByNr(ushort u_usNr, out string u_pbstrName, out double u_pdbCircumMM)
        {
            u_pbstrName = Settings.Circums[u_usNr].Key;
            u_pdbCircumMM = Settings.Circums[u_usNr].Value;
        }

        public void SetCircumByNr(ushort u_usNr, string u_bstrName, double u_dbCircumMM)
        {
            Settings.Circums[u_usNr] = new KeyValuePair<string, double>(u_bstrName ?? string.Empty, u_dbCircumMM);
        }

        public void AppendCircum(string u_bstrName, double u_dbCircumMM)
        {
            Settings.Circums.Add(new KeyValuePair<string, double>(u_bstrName ?? string.Empty, u_dbCircumMM));
        }

        public void RemoveCircum(ushort u_usNr)
        {
            Settings.Circums.RemoveAt(u_usNr);
        }

        public void GetFixingVariablePowerRange(int u_inRetainerNr, ref sbyte u_pboSetVariable, ref double u_pdbPowerMinRange, ref double u_pdbPowerMaxRange)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            u_pboSetVariable = f.SetVariablePower;
            u_pdbPowerMinRange = f.PowerMinRange;
            u_pdbPowerMaxRange = f.PowerMaxRange;
        }

        public void SetFixingVariablePowerRange(int u_inRetainerNr, sbyte u_boSetVariable, double u_dbPowerMinRange, double u_dbPowerMaxRange)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            f.SetVariablePower = u_boSetVariable;
            f.PowerMinRange = u_dbPowerMinRange;
            f.PowerMaxRange = u_dbPowerMaxRange;
        }

        public void SetFixingVariablePower(int u_inRetainerNr, double u_dbPower)
        {
            Fixing(u_inRetainerNr).VariablePower = u_dbPower;
        }

        public void GetFixingVariablePower(int u_inRetainerNr, out double u_pdbPower)
        {
            u_pdbPower = Fixing(u_inRetainerNr).VariablePower;
        }

        public void GetFixingDrumVacuumParams(int u_inRetainerNr, ref sbyte u_pboActivate, ref sbyte u_pboDisplayGauge, ref uint u_puiErrorLevelPercent, ref sbyte u_pboDrumRotationAllowedOnlyWithVacuum)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            u_pboActivate = f.DrumVacuumActivate;
            u_pboDisplayGauge = f.DrumVacuumDisplayGauge;
            u_puiErrorLevelPercent = f.DrumVacuumErrorLevelPercent;
            u_pboDrumRotationAllowedOnlyWithVacuum = f.DrumRotationOnlyWithVacuum;
        }

        public void SetFixingDrumVacuumParams(int u_inRetainerNr, sbyte u_boActivate, sbyte u_boDisplayGauge, uint u_uiErrorLevelPercent, sbyte u_boDrumRotationAllowedOnlyWithVacuum)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            f.DrumVacuumActivate = u_boActivate;
            f.DrumVacuumDisplayGauge = u_boDisplayGauge;
            f.DrumVacuumErrorLevelPercent = u_uiErrorLevelPercent;
            f.DrumRotationOnlyWithVacuum = u_boDrumRotationAllowedOnlyWithVacuum;
        }

        public void SetDrumVacuum(sbyte u_boOn)
        {
            Settings.DrumVacuumOn = u_boOn;
            OnDrumStateChanged();
        }

        public void GetFixingCentrifugalForceLimitParams(int u_inRetainerNr, ref sbyte u_pboActivate, ref double u_pdbMaxCentrifugalForceN, ref double u_pdbMaxMaterialWeightKG, ref double u_pdbMaxMaterialWeightThicknessReferenceMM)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            u_pboActivate = f.CentrifugalForceLimit;
            u_pdbMaxCentrifugalForceN = f.MaxCentrifugalForceN;
            u_pdbMaxMaterialWeightKG = f.MaxMaterialWeightKG;
            u_pdbMaxMaterialWeightThicknessReferenceMM = f.MaxMaterialWeightThicknessReferenceMM;
        }

        public void SetFixingCentrifugalForceLimitParams(int u_inRetainerNr, sbyte u_boActivate, double u_dbMaxCentrifugalForceN, double u_dbMaxMaterialWeightKG, double u_dbMaxMaterialWeightThicknessReferenceMM)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            f.CentrifugalForceLimit = u_boActivate;
            f.MaxCentrifugalForceN = u_dbMaxCentrifugalForceN;
            f.MaxMaterialWeightKG = u_dbMaxMaterialWeightKG;
            f.MaxMaterialWeightThicknessReferenceMM = u_dbMaxMaterialWeightThicknessReferenceMM;
        }

        public void GetFixingDrumClampingBarParams(int u_inRetainerNr, ref sbyte u_pboActivate, ref double u_pdbErrorTolerancePercent)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            u_pboActivate = f.DrumClampingBar;
            u_pdbErrorTolerancePercent = f.DrumClampingBarErrorTolerancePercent;
        }

        public void SetFixingDrumClampingBarParams(int u_inRetainerNr, sbyte u_boActivate, double u_dbErrorTolerancePercent)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            f.DrumClampingBar = u_boActivate;
            f.DrumClampingBarErrorTolerancePercent = u_dbErrorTolerancePercent;
        }

        /// <summary>In mbar the reading goes through the calibration (the pressure reference at the sensor reference).</summary>
        public void GetCurrrentBlowUpSensorValue(_EBlowupValueUnit u_eUnit, out double u_pdbBlowupValue)
        {
            u_pdbBlowupValue = Settings.BlowUpSensorPercent;
            if (u_eUnit == _EBlowupValueUnit.BlowupValueUnit_mbar)
            {
                u_pdbBlowupValue = Settings.BlowUpSensorRefPercent != 0 ? Settings.BlowUpSensorPercent * Settings.BlowUpPressureRefMb / Settings.BlowUpSensorRefPercent : 0;
            }
        }

        public void GetBlowUpValueCalibrationData(out double u_pdbSensorRefValue_Percent, out double u_pdbPressureRefValue_mb)
        {
            u_pdbSensorRefValue_Percent = Settings.BlowUpSensorRefPercent;
            u_pdbPressureRefValue_mb = Settings.BlowUpPressureRefMb;
        }

        public void SetBlowUpValueCalibrationData(double u_dbSensorRefValue_Percent, double u_dbPressureRefValue_mb)
        {
            Settings.BlowUpSensorRefPercent = u_dbSensorRefValue_Percent;
            Settings.BlowUpPressureRefMb = u_dbPressureRefValue_mb;
        }

        /// <summary>The force goes through the calibration (the force at the calibrated sensor value).</summary>
        public void GetTailstockForceValue(ref double u_pdbSensorPercent, ref double u_pdbForce)
        {
            u_pdbSensorPercent = Settings.TailstockForceSensorPercent;
            u_pdbForce = Settings.TailstockForceCalibSensorPercent != 0 ? Settings.TailstockForceSensorPercent * Settings.TailstockForceCalibForceN / Settings.TailstockForceCalibSensorPercent : 0;
        }

        public void GetTailstockForceCalibrationData(out double u_pdbSensorPercent, out double u_pdbForce)
        {
            u_pdbSensorPercent = Settings.TailstockForceCalibSensorPercent;
            u_pdbForce = Settings.TailstockForceCalibForceN;
        }

        public void SetTailstockForceCalibrationData(double u_dbSensorPercent, double u_dbForce)
        {
            Settings.TailstockForceCalibSensorPercent = u_dbSensorPercent;
            Settings.TailstockForceCalibForceN = u_dbForce;
        }

        public void GetCurrrentDrumClampingBarSensorValue(out double u_pdbSensorPercent)
        {
            u_pdbSensorPercent = Settings.DrumClampingBarSensorPercent;
        }

        public void GetDrumClampingCalibrationData(out double u_pdbSensorMinPercent, out double u_pdbThicknessMinMm, out double u_pdbSensorMaxPercent, out double u_pdbThicknessMaxMm)
        {
            u_pdbSensorMinPercent = Settings.DrumClampingSensorMinPercent;
            u_pdbThicknessMinMm = Settings.DrumClampingThicknessMinMm;
            u_pdbSensorMaxPercent = Settings.DrumClampingSensorMaxPercent;
            u_pdbThicknessMaxMm = Settings.DrumClampingThicknessMaxMm;
        }

        public void SetDrumClampingCalibrationData(double u_dbSensorMinPercent, double u_dbThicknessMinMm, double u_dbSensorMaxPercent, double u_dbThicknessMaxMm)
        {
            Settings.DrumClampingSensorMinPercent = u_dbSensorMinPercent;
            Settings.DrumClampingThicknessMinMm = u_dbThicknessMinMm;
            Settings.DrumClampingSensorMaxPercent = u_dbSensorMaxPercent;
            Settings.DrumClampingThicknessMaxMm = u_dbThicknessMaxMm;
        }

        public void GetFixingManualXZeroPosAllowed(int u_inRetainerNr, ref sbyte u_pboAllowed)
        {
            u_pboAllowed = Fixing(u_inRetainerNr).ManualXZeroPosAllowed;
        }

        public void SetFixingManualXZeroPosAllowed(int u_inRetainerNr, sbyte u_boAllowed)
        {
            Fixing(u_inRetainerNr).ManualXZeroPosAllowed = u_boAllowed;
        }

        public void GetFixingTailstockForceLimitParams(int u_inRetainerNr, ref sbyte u_pboActivate, ref double u_pdbMinTailstockForceN, ref double u_pdbMaxTailstockForceN)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            u_pboActivate = f.TailstockForceLimit;
            u_pdbMinTailstockForceN = f.MinTailstockForceN;
            u_pdbMaxTailstockForceN = f.MaxTailstockForceN;
        }

        public void SetFixingTailstockForceLimitParams(int u_inRetainerNr, sbyte u_boActivate, double u_dbMinTailstockForceN, double u_dbMaxTailstockForceN)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            f.TailstockForceLimit = u_boActivate;
            f.MinTailstockForceN = u_dbMinTailstockForceN;
            f.MaxTailstockForceN = u_dbMaxTailstockForceN;
        }

        public void GetFixingInverterRampGeneratorParams(int u_inRetainerNr, ref sbyte u_pboUseRampSettings, ref _ERampGeneratorMode u_peMode, ref double u_pdbRampUpTimeSec, ref double u_pdbRampDownTimeSec, ref double u_pdbRampInitialRoundingSec, ref double u_pdbRampFinalRoundingSec, ref double u_pdbOFF3RampDownSec)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            u_pboUseRampSettings = f.UseRampSettings;
            u_peMode = f.RampMode;
            u_pdbRampUpTimeSec = f.RampUpTimeSec;
            u_pdbRampDownTimeSec = f.RampDownTimeSec;
            u_pdbRampInitialRoundingSec = f.RampInitialRoundingSec;
            u_pdbRampFinalRoundingSec = f.RampFinalRoundingSec;
            u_pdbOFF3RampDownSec = f.OFF3RampDownSec;
        }

        public void SetFixingInverterRampGeneratorParams(int u_inRetainerNr, sbyte u_boUseRampSettings, _ERampGeneratorMode u_eMode, double u_dbRampUpTimeSec, double u_dbRampDownTimeSec, double u_dbRampInitialRoundingSec, double u_dbRampFinalRoundingSec, double u_dbOFF3RampDownSec)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            f.UseRampSettings = u_boUseRampSettings;
            f.RampMode = u_eMode;
            f.RampUpTimeSec = u_dbRampUpTimeSec;
            f.RampDownTimeSec = u_dbRampDownTimeSec;
            f.RampInitialRoundingSec = u_dbRampInitialRoundingSec;
            f.RampFinalRoundingSec = u_dbRampFinalRoundingSec;
            f.OFF3RampDownSec = u_dbOFF3RampDownSec;
        }

        public void SetFixingFocusDiffListEx(int u_inRetainerNr, _EFocusDifferenceListMode u_eMode, uint u_uiArraySizeResX, double[] u_adbResX, double[] u_adbFocusDifferenceResX, uint u_uiArraySizeCircumference, double[] u_adbCircumference, double[] u_adbFocusDifferenceCircumference)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            f.FocusDiffListMode = u_eMode;
            f.FocusDiffResX = u_adbResX.Take((int)u_uiArraySizeResX).ToArray();
            f.FocusDiffForResX = u_adbFocusDifferenceResX.Take((int)u_uiArraySizeResX).ToArray();
            f.FocusDiffCircum = u_adbCircumference.Take((int)u_uiArraySizeCircumference).ToArray();
            f.FocusDiffForCircum = u_adbFocusDifferenceCircumference.Take((int)u_uiArraySizeCircumference).ToArray();
        }

        public void GetFixingFocusDiffListEx(int u_inRetainerNr, out _EFocusDifferenceListMode u_peMode, out uint u_puiArraySizeResX, out double[] u_adbResX, out double[] u_adbFocusDifferenceResX, out uint u_puiArraySizeCircumference, out double[] u_adbCircumference, out double[] u_adbFocusDifferenceCircumference)
        {
            HostFixing f = Fixing(u_inRetainerNr);
            u_peMode = f.FocusDiffListMode;
            u_puiArraySizeResX = (uint)f.FocusDiffResX.Length;
            u_adbResX = (double[])f.FocusDiffResX.Clone();
            u_adbFocusDifferenceResX = (double[])f.FocusDiffForResX.Clone();
            u_puiArraySizeCircumference = (uint)f.FocusDiffCircum.Length;
            u_adbCircumference = (double[])f.FocusDiffCircum.Clone();
            u_adbFocusDifferenceCircumference = (double[])f.FocusDiffForCircum.Clone();
        }

        public void GetDistortionTolerancePercent(out double u_pdbDistortionTolerance)
        {
            u_pdbDistortionTolerance = Settings.DistortionTolerancePercent;
        }

        public void SetDistortionTolerancePercent(double u_dbDistortionTolerance)
        {
            Settings.DistortionTolerancePercent = u_dbDistortionTolerance;
        }

        public void IsPrintformMeasuringAllowedForRetainer(int u_inActRetainerNr, ref _EPrintformMeasurementMode u_peMeasurePrintformMode, ref sbyte u_pboAutoFocus)
        {
            HostFixing f = Fixing(u_inActRetainerNr);
            u_peMeasurePrintformMode = f.PrintformMeasurementMode;
            u_pboAutoFocus = f.PrintformMeasurementAutoFocus;
        }

        public void SetPrintformMeasuringAllowedForRetainer(int u_inActRetainerNr, _EPrintformMeasurementMode u_eMeasurePrintformMode, sbyte u_boAutoFocus)
        {
            HostFixing f = Fixing(u_inActRetainerNr);
            f.PrintformMeasurementMode = u_eMeasurePrintformMode;
            f.PrintformMeasurementAutoFocus = u_boAutoFocus;
        }

        public void GetUsedBlowUpValue(out double u_pdbBlowupValue)
        {
            u_pdbBlowupValue = Settings.UsedBlowUpValue;
        }

        public void SetUsedBlowUpValue(double u_dbBlowupValue)
        {
            Settings.UsedBlowUpValue = u_dbBlowupValue;
        }

        public void GetMinMaxSpeedForMaterialThicknessAndCircumference(double u_dbThicknessMM, double u_dbCircumferenceMm, out double u_pdbMinSpeedMPS, out double u_pdbMaxSpeedMPS)
        {
            u_pdbMinSpeedMPS = Settings.MinSpeedMPS;
            u_pdbMaxSpeedMPS = Settings.MaxSpeedMPS;
        }

        public void GetEnableDifferentFocusDifferenceForGalvano(out sbyte u_pboEnable)
        {
            u_pboEnable = Settings.EnableDifferentFocusDifferenceForGalvano;
        }

        public void IsPrintingformDetectionAtFocusPosition(out sbyte u_pboIsPrintingformDetectionAtFocusPosition)
        {
            u_pboIsPrintingformDetectionAtFocusPosition = Settings.PrintingformDetectionAtFocusPosition;
        }

        /// <summary>Whether the current retainer allows the manual X zero position.</summary>
        public void IsManualXZeroPosAllowed(out sbyte u_pboAllowed)
        {
            u_pboAllowed = Fixing(Settings.CurrentRetainerNr).ManualXZeroPosAllowed;
        }
        #endregion

        #region IhybridBase: power, laser, self calibration
        public void GetPowerParams(ref double u_pdbPowerWarningTolerance, ref double u_pdbPowerErrorTolerance, ref double u_pdbLaserPowerCtrlServiceWarningLevel, out double[] u_ppdbRequiredPower, out uint u_puiNumberOfChannels)
        {
            u_pdbPowerWarningTolerance = Settings.PowerWarningTolerance;
            u_pdbPowerErrorTolerance = Settings.PowerErrorTolerance;
            u_pdbLaserPowerCtrlServiceWarningLevel = Settings.LaserPowerCtrlServiceWarningLevel;
            u_ppdbRequiredPower = (double[])Settings.RequiredPower.Clone();
            u_puiNumberOfChannels = (uint)u_ppdbRequiredPower.Length;
        }

        public void SetPowerParams(double u_dbPowerWarningTolerance, double u_dbPowerErrorTolerance)
        {
            Settings.PowerWarningTolerance = u_dbPowerWarningTolerance;
            Settings.PowerErrorTolerance = u_dbPowerErrorTolerance;
        }

        public void SetPowerCtrlServiceLevel(double u_dbLaserPowerCtrlServiceWarningLevel)
        {
            Settings.LaserPowerCtrlServiceWarningLevel = u_dbLaserPowerCtrlServiceWarningLevel;
        }

        public void GetAllowedPowerStates(ref sbyte u_pboAllowPowerOff, ref sbyte u_pboAllowPowerOn)
        {
            u_pboAllowPowerOff = Settings.AllowPowerOff;
            u_pboAllowPowerOn = Settings.AllowPowerOn;
        }

        public void SetAllowedPowerStates(sbyte u_boAllowPowerOff, sbyte u_boAllowPowerOn)
        {
            Settings.AllowPowerOff = u_boAllowPowerOff;
            Settings.AllowPowerOn = u_boAllowPowerOn;
        }

        public void SetSingleShot(_ESingleShotPower u_eSingleShotPower, double u_dbSingleShotPower, uint uiChannel, double u_dbTimeToShot)
        {
            Commands.Add("SetSingleShot " + u_eSingleShotPower + " " + u_dbSingleShotPower + " " + uiChannel + " " + u_dbTimeToShot);
        }

        public void CancelSingleShot()
        {
            Commands.Add("CancelSingleShot");
        }

        public void SetShutter(sbyte u_boOpen)
        {
            ShutterOpen = u_boOpen != 0;
        }

        public void SetUVLampParams(double u_dbWidth, double u_dbHeight, double u_dbUVLampLaggingDistanceToChannel0MM, double u_dbMaxCtrlValue, double u_dbUVLampPWMThreshold, double u_dbUVLampPWMWidthMM, double u_dbUVLampPWMDutyMax, double u_dbUVLampPWMDutyMin)
        {
            Settings.UVLampParams = new double[] { u_dbWidth, u_dbHeight, u_dbUVLampLaggingDistanceToChannel0MM, u_dbMaxCtrlValue, u_dbUVLampPWMThreshold, u_dbUVLampPWMWidthMM, u_dbUVLampPWMDutyMax, u_dbUVLampPWMDutyMin };
        }

        public void GetUVLampParams(ref double u_pdbWidth, ref double u_pdbHeight, ref double u_pdbUVLampLaggingDistanceToChannel0MM, ref double u_pdbMaxCtrlValue, ref double u_pdbUVLampPWMThreshold, ref double u_pdbUVLampPWMWidthMM, ref double u_pdbUVLampPWMDutyMax, ref double u_pdbUVLampPWMDutyMin)
        {
            double[] p = Settings.UVLampParams;
            u_pdbWidth = p[0];
            u_pdbHeight = p[1];
            u_pdbUVLampLaggingDistanceToChannel0MM = p[2];
            u_pdbMaxCtrlValue = p[3];
            u_pdbUVLampPWMThreshold = p[4];
            u_pdbUVLampPWMWidthMM = p[5];
            u_pdbUVLampPWMDutyMax = p[6];
            u_pdbUVLampPWMDutyMin = p[7];
        }

        public void IsSelfCalibrationPossible(out sbyte u_pboSelfCalibration)
        {
            u_pboSelfCalibration = Settings.SelfCalibrationPossible;
        }

        public void StopSelfCalibrationOrSensorTest()
        {
            Commands.Add("StopSelfCalibrationOrSensorTest");
        }

        public void SetSelfCalibrationParams(double u_dbSensorPosXMM, double u_dbMeasureTimeMSec, double u_dbCoolingTimeMSec, double u_dbServiceWarningLevel, double u_dbTolerancePercent)
        {
            Settings.SelfCalibSensorPosXMM = u_dbSensorPosXMM;
            Settings.SelfCalibMeasureTimeMSec = u_dbMeasureTimeMSec;
            Settings.SelfCalibCoolingTimeMSec = u_dbCoolingTimeMSec;
            Settings.SelfCalibServiceWarningLevel = u_dbServiceWarningLevel;
            Settings.SelfCalibTolerancePercent = u_dbTolerancePercent;
        }

        public void GetSelfCalibrationParams(ref double u_pdbSensorPosMMX, ref double u_pdbMeasureTimeMSec, ref double u_pdbCoolingTimeMSec, ref double u_pdbServiceWarningLevel, ref double u_pdbTolerancePercent, ref int u_pinTimeSinceLastMeasurementSec, ref double u_pdbSelfCalibFiberLimitCtrlValuePercent)
        {
            u_pdbSensorPosMMX = Settings.SelfCalibSensorPosXMM;
            u_pdbMeasureTimeMSec = Settings.SelfCalibMeasureTimeMSec;
            u_pdbCoolingTimeMSec = Settings.SelfCalibCoolingTimeMSec;
            u_pdbServiceWarningLevel = Settings.SelfCalibServiceWarningLevel;
            u_pdbTolerancePercent = Settings.SelfCalibTolerancePercent;
            u_pinTimeSinceLastMeasurementSec = Settings.SelfCalibTimeSinceLastMeasurementSec;
            u_pdbSelfCalibFiberLimitCtrlValuePercent = Settings.SelfCalibFiberLimitCtrlValuePercent;
        }

        /// <summary>The desired value of the channel; a negative control value leaves the measured one.</summary>
        public void SetSelfCalibrationParamsForChannel(uint u_uiChannelNr, double u_dbDesiredValuePercent, double u_dbCtrlValueButNotIfNegative)
        {
            double[] values;
            if (!Settings.SelfCalibChannels.TryGetValue(u_uiChannelNr, out values))
            {
                values = new double[2];
                Settings.SelfCalibChannels[u_uiChannelNr] = values;
            }
            values[0] = u_dbDesiredValuePercent;
            if (u_dbCtrlValueButNotIfNegative >= 0)
            {
                values[1] = u_dbCtrlValueButNotIfNegative;
            }
        }

        public void GetSelfCalibrationParamsForChannel(uint u_uiChannelNr, ref double u_pdbDesiredValuePercent, ref double u_pdbMeasuredValuePercent)
        {
            double[] values;
            if (Settings.SelfCalibChannels.TryGetValue(u_uiChannelNr, out values))
            {
                u_pdbDesiredValuePercent = values[0];
                u_pdbMeasuredValuePercent = values[1];
            }
        }

        public void GetExternalSensorValue(out double u_dbValuePercent)
        {
            u_dbValuePercent = Settings.ExternalSensorValuePercent;
        }

        public void GetRS485ComChillerParameters(out _EUseCoolingRS485Device u_peUseRS485ComToChiller, out sbyte u_pboUseChillerRegulation, out uint u_puiRequiredCoolingWaterFlow100MLPM)
        {
            u_peUseRS485ComToChiller = Settings.RS485Chiller;
            u_pboUseChillerRegulation = Settings.UseChillerRegulation;
            u_puiRequiredCoolingWaterFlow100MLPM = Settings.RequiredCoolingWaterFlow100MLPM;
        }

        public void SetRS485ComChillerParameters(_EUseCoolingRS485Device u_eUseRS485ComToChiller, sbyte u_boUseChillerRegulation, uint u_uiRequiredCoolingWaterFlow100MLPM)
        {
            Settings.RS485Chiller = u_eUseRS485ComToChiller;
            Settings.UseChillerRegulation = u_boUseChillerRegulation;
            Settings.RequiredCoolingWaterFlow100MLPM = u_uiRequiredCoolingWaterFlow100MLPM;
        }

        /// <summary>The stand-in device has no Sinamics drive to read: the request fails.</summary>
        public void GetSinamicsParameter(ISinamicsSettingsCB u_pISinamicsSettingsCB, _EReadSinamicsParameter u_eParameterGroup)
        {
            u_pISinamicsSettingsCB?.OnSinamicsRequestFailed(0);
        }

        public void IsInverterRampGenParameterSupported(out sbyte u_pboSupported)
        {
            u_pboSupported = Settings.InverterRampGenParameterSupported;
        }

        public void GetDefaultRampGeneratorParams(ref double u_pdbNormalRampDownTimeSec, ref double u_pdbSS1RampDownTimeSec, ref double u_pdbSS1DelayTimeToSTO)
        {
            u_pdbNormalRampDownTimeSec = Settings.NormalRampDownTimeSec;
            u_pdbSS1RampDownTimeSec = Settings.SS1RampDownTimeSec;
            u_pdbSS1DelayTimeToSTO = Settings.SS1DelayTimeToSTO;
        }
        #endregion

        #region IhybridBase: checks, policies, counters, options
        public void GetChecks(ref sbyte u_pboPower, ref sbyte u_pDrumCheck, ref sbyte u_pboLaserWater, ref sbyte u_pboSuction, ref sbyte u_pboHeartBeat, ref sbyte u_pboDeviceStatusCheck, ref sbyte u_pboChannelStatusCheck, ref sbyte u_pboHardwareFirmwareCheck, ref sbyte u_pboNIOSLogging, ref sbyte u_pboDetailedLogging, ref sbyte u_pboUploadLoggingBackup, ref sbyte u_pboShowHexCode, ref sbyte u_pboCheckPLCHeartBeat, ref sbyte u_pboCheckPLCRevision, ref uint u_puiServiceScheduleDays, ref uint u_puiLaserServiceHours, ref uint u_puiUVExposerServiceHours)
        {
            sbyte[] c = Settings.Checks;
            u_pboPower = c[0];
            u_pDrumCheck = c[1];
            u_pboLaserWater = c[2];
            u_pboSuction = c[3];
            u_pboHeartBeat = c[4];
            u_pboDeviceStatusCheck = c[5];
            u_pboChannelStatusCheck = c[6];
            u_pboHardwareFirmwareCheck = c[7];
            u_pboNIOSLogging = c[8];
            u_pboDetailedLogging = c[9];
            u_pboUploadLoggingBackup = c[10];
            u_pboShowHexCode = c[11];
            u_pboCheckPLCHeartBeat = c[12];
            u_pboCheckPLCRevision = c[13];
            u_puiServiceScheduleDays = Settings.CheckIntervals[0];
            u_puiLaserServiceHours = Settings.CheckIntervals[1];
            u_puiUVExposerServiceHours = Settings.CheckIntervals[2];
        }

        public void SetChecks(sbyte u_boPower, sbyte u_boDrumCheck, sbyte u_boLaserWater, sbyte u_boSuction, sbyte u_boHeartBeat, sbyte u_boDeviceStatusCheck, sbyte u_boChannelStatusCheck, sbyte u_boHardwareFirmwareCheck, sbyte u_boNIOSLogging, sbyte u_boDetailedLogging, sbyte u_boUploadLoggingBackup, sbyte u_boShowHexCode, sbyte u_boCheckPLCHeartBeat, sbyte u_boCheckPLCRevision, uint u_uiServiceScheduleDays, uint u_uiLaserServiceHours, uint u_uiUVExposerServiceHours)
        {
            Settings.Checks = new sbyte[] { u_boPower, u_boDrumCheck, u_boLaserWater, u_boSuction, u_boHeartBeat, u_boDeviceStatusCheck, u_boChannelStatusCheck, u_boHardwareFirmwareCheck, u_boNIOSLogging, u_boDetailedLogging, u_boUploadLoggingBackup, u_boShowHexCode, u_boCheckPLCHeartBeat, u_boCheckPLCRevision };
            Settings.CheckIntervals = new uint[] { u_uiServiceScheduleDays, u_uiLaserServiceHours, u_uiUVExposerServiceHours };
        }

        public void GetPolicies(ref ulong u_pui64Policies, ref _SimplePolicyDataStruct u_pPolicyData, ref sbyte u_pboPoliciesDefined)
        {
            u_pui64Policies = Settings.Policies;
            u_pPolicyData = Settings.PolicyData;
            u_pboPoliciesDefined = Settings.PoliciesDefined;
        }

        public void SetPolicies(ulong u_ui64Policies, _SimplePolicyDataStruct u_PolicyData, sbyte u_boPoliciesDefined)
        {
            Settings.Policies = u_ui64Policies;
            Settings.PolicyData = u_PolicyData;
            Settings.PoliciesDefined = u_boPoliciesDefined;
        }

        public void GetSkipFullParams(ref sbyte u_pboUseSkipFull, ref double u_pdbLeftSafetyDistance, ref double u_pdbRightSafetyDistance, ref double u_pdbMinimalSkipWidth)
        {
            u_pboUseSkipFull = Settings.UseSkipFull;
            u_pdbLeftSafetyDistance = Settings.SkipLeftSafetyDistance;
            u_pdbRightSafetyDistance = Settings.SkipRightSafetyDistance;
            u_pdbMinimalSkipWidth = Settings.SkipMinimalWidth;
        }

        public void SetSkipFullParams(sbyte u_boUseSkipFull, double u_dbLeftSafetyDistance, double u_dbRightSafetyDistance, double u_dbMinimalSkipWidth)
        {
            Settings.UseSkipFull = u_boUseSkipFull;
            Settings.SkipLeftSafetyDistance = u_dbLeftSafetyDistance;
            Settings.SkipRightSafetyDistance = u_dbRightSafetyDistance;
            Settings.SkipMinimalWidth = u_dbMinimalSkipWidth;
        }

        public void GetMilling_Hoovering_Skipping(ref sbyte u_pboMillingAllowed, ref sbyte u_pboHooveringAllowed, ref sbyte u_pboSkippingAllowed, ref sbyte u_pboActivateMilling, ref sbyte u_pboActivateHoovering, ref sbyte u_pboActivateSkipping)
        {
            u_pboMillingAllowed = Settings.MillingAllowed;
            u_pboHooveringAllowed = Settings.HooveringAllowed;
            u_pboSkippingAllowed = Settings.SkippingAllowed;
            u_pboActivateMilling = Settings.ActivateMilling;
            u_pboActivateHoovering = Settings.ActivateHoovering;
            u_pboActivateSkipping = Settings.ActivateSkipping;
        }

        public void SetMilling_Hoovering_Skipping(sbyte u_boActivateMilling, sbyte u_boActivateHoovering, sbyte u_boActivateSkipping)
        {
            Settings.ActivateMilling = u_boActivateMilling;
            Settings.ActivateHoovering = u_boActivateHoovering;
            Settings.ActivateSkipping = u_boActivateSkipping;
        }

        public void GetMeasurePrintform(ref sbyte u_pboMeasurePrintForm, ref double u_pdbTolerance)
        {
            u_pboMeasurePrintForm = Settings.MeasurePrintform;
            u_pdbTolerance = Settings.MeasurePrintformTolerance;
        }

        public void SetMeasurePrintform(sbyte u_boMeasurePrintForm, double u_dbTolerance)
        {
            Settings.MeasurePrintform = u_boMeasurePrintForm;
            Settings.MeasurePrintformTolerance = u_dbTolerance;
        }

        public void GetMeasurePrintformParams(ref int u_pinMeasureAligment, ref uint u_puiNrOfRowsToMeasure, ref double u_pdbStartOffset, ref double u_pdbTolerance, ref int u_pinShowMode, ref sbyte u_pboInformPerSMS)
        {
            u_pinMeasureAligment = Settings.MeasureAlignment;
            u_puiNrOfRowsToMeasure = Settings.MeasureRows;
            u_pdbStartOffset = Settings.MeasureStartOffset;
            u_pdbTolerance = Settings.MeasurePrintformTolerance;
            u_pinShowMode = Settings.MeasureShowMode;
            u_pboInformPerSMS = Settings.MeasureInformPerSMS;
        }

        public void SetOperationHours(_EOperatingHoursID u_eOperationHoursID, uint u_uiHours)
        {
            Settings.OperationHours[u_eOperationHoursID] = u_uiHours;
        }

        public void GetOperationHours(_EOperatingHoursID u_eOperationHoursID, out uint u_puiHours)
        {
            Settings.OperationHours.TryGetValue(u_eOperationHoursID, out u_puiHours);
        }

        public void SupportsAblationCubage(_EAblationCubageID u_eAblationCubageID, out sbyte u_pboSupports)
        {
            u_pboSupports = Convert.ToSByte(Settings.AblationCubages.ContainsKey(u_eAblationCubageID));
        }

        public void SetAblationCubages(_EAblationCubageID u_eAblationCubageID, double u_dbCubage)
        {
            Settings.AblationCubages[u_eAblationCubageID] = u_dbCubage;
        }

        public void GetAblationCubages(_EAblationCubageID u_eAblationCubageID, out double u_pdbCubage)
        {
            Settings.AblationCubages.TryGetValue(u_eAblationCubageID, out u_pdbCubage);
        }

        public void SetAblationCubageWarning(_EAblationCubageID u_eAblationCubageID, sbyte u_boShowWarning, double u_dbCubageLimit)
        {
            Settings.AblationCubageWarnings[u_eAblationCubageID] = u_boShowWarning;
            Settings.AblationCubageLimits[u_eAblationCubageID] = u_dbCubageLimit;
        }

        public void GetAblationCubageWarning(_EAblationCubageID u_eAblationCubageID, out sbyte u_pboShowWarning, out double u_pdbCubageLimit)
        {
            Settings.AblationCubageWarnings.TryGetValue(u_eAblationCubageID, out u_pboShowWarning);
            Settings.AblationCubageLimits.TryGetValue(u_eAblationCubageID, out u_pdbCubageLimit);
        }

        public void SetInfoServiceParams(sbyte u_boUseInfoService)
        {
            Settings.UseInfoService = u_boUseInfoService;
        }

        public void GetInfoServiceParams(ref sbyte u_boUseInfoService)
        {
            u_boUseInfoService = Settings.UseInfoService;
        }

        public void GetSupportLowResolutionOutput(out sbyte u_pboSupportLowRes)
        {
            u_pboSupportLowRes = Settings.SupportLowResolutionOutput;
        }

        public void SetSupportLowResolutionOutput(sbyte u_boSupportLowRes)
        {
            Settings.SupportLowResolutionOutput = u_boSupportLowRes;
        }

        /// <summary>Multi layer output allowed, and with BG100 during its last step (as GetSpecials reports it).</summary>
        public void GetEnableMultiLayerOutput(out sbyte u_pboEnable, out sbyte u_pboMultiLayerBG100DuringLastStep)
        {
            u_pboEnable = Settings.MultiLayerEnabled;
            u_pboMultiLayerBG100DuringLastStep = Settings.MultiLayerBG100DuringLastStep;
        }

        public void SetEnableMultiLayerOutput(sbyte u_boEnable, sbyte u_boMultiLayerBG100DuringLastStep)
        {
            Settings.MultiLayerEnabled = u_boEnable;
            Settings.MultiLayerBG100DuringLastStep = u_boMultiLayerBG100DuringLastStep;
        }

        public void GetPLCEthernetIP(out string u_pbstrPLCEthernetIP)
        {
            u_pbstrPLCEthernetIP = Settings.PLCEthernetIP;
        }

        public void SetPLCEthernetIP(string u_bstrPLCEthernetIP)
        {
            Settings.PLCEthernetIP = u_bstrPLCEthernetIP ?? string.Empty;
        }

        public void GetFinishedSignalPulseDuration(out uint u_puiPulseDurationSec)
        {
            u_puiPulseDurationSec = Settings.FinishedSignalPulseDurationSec;
        }

        public void SetFinishedSignalPulseDuration(uint u_uiPulseDurationSec)
        {
            Settings.FinishedSignalPulseDurationSec = u_uiPulseDurationSec;
        }

        public void SetLoadCDSAllowed(sbyte u_boAllowed)
        {
            Settings.LoadCDSAllowed = u_boAllowed;
        }

        public void IsLoadCDSAllowed(out sbyte u_pboAllowed)
        {
            u_pboAllowed = Settings.LoadCDSAllowed;
        }

        public void SetTestOutputModeAllowed(sbyte u_boAllowed)
        {
            Settings.TestOutputModeAllowed = u_boAllowed;
        }

        public void IsTestOutputModeAllowed(out sbyte u_pboAllowed)
        {
            u_pboAllowed = Settings.TestOutputModeAllowed;
        }

        public void SetHistoryWithoutSAAllowed(sbyte u_boAllowed)
        {
            Settings.HistoryWithoutSAAllowed = u_boAllowed;
        }

        public void IsHistoryWithoutSAAllowed(out sbyte u_pboAllowed)
        {
            u_pboAllowed = Settings.HistoryWithoutSAAllowed;
        }

        public void SetChangeEncoder0OffsetWithoutSAAllowed(sbyte u_boAllowed)
        {
            Settings.ChangeEncoder0OffsetWithoutSAAllowed = u_boAllowed;
        }

        public void IsChangeEncoder0OffsetWithoutSAAllowed(out sbyte u_pboAllowed)
        {
            u_pboAllowed = Settings.ChangeEncoder0OffsetWithoutSAAllowed;
        }

        public void SetStandardAsPrivilegedUserAllowed(sbyte u_boAllowed)
        {
            Settings.StandardAsPrivilegedUserAllowed = u_boAllowed;
        }

        public void IsStandardAsPrivilegedUserAllowed(out sbyte u_pboAllowed)
        {
            u_pboAllowed = Settings.StandardAsPrivilegedUserAllowed;
        }
        #endregion
    }
}
