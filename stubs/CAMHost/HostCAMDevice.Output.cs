// The device interfaces of the stand-in device (see HostCAMDevice.cs) besides ICAMDevice, IhybridBase
// and IModulatedLaser: output device, output head, axes X and Z, retainer, drum, suction and
// configuration. The axes move at once: the position moved to is what the status reports.
using System;
using System.Collections.Generic;
using System.Linq;
using CAMDeviceLib;

namespace CAMHost
{
    public partial class HostCAMDevice
    {
        /// <summary>
        /// Keeps every device value in the shared Settings object, so each setter writes the field
        /// or collection that the matching getter later reads back, and the axis positions live in
        /// the three properties here. Per-channel data sits in dictionaries keyed by channel
        /// number: a getter asked for an unknown channel leaves its ref output as it was or gives
        /// the type's default through TryGetValue. LaserChannel creates and stores a channel's
        /// parameter record on first use, so a get before any set returns that new record's values.
        /// Milling-head and suction values travel as fixed-position double arrays, and the bearing
        /// and clamp setters call OnDrumStateChanged after storing the new status.
        /// </summary>
        public double AxisXPosition { get; set; }
        public double AxisZPosition { get; set; }
        public double AxisZMillingPosition { get; set; }

        #region ICAMOutputDevice, ICAMSwitchableOutputDevice, IDeviceConf
        public void GetSerialNumber(out uint u_puiSerialNumber)
        {
            u_puiSerialNumber = Settings.SerialNumber;
        }

        public void GetOutputTechnology(out _EOutputTechnologyType u_peType)
        {
            u_peType = Settings.OutputTechnology;
        }

        public void GetDeviceTypeID(out _EDeviceTypeID u_peDeviceTypeID)
        {
            u_peDeviceTypeID = Settings.DeviceTypeID;
        }

        public void GetSuportedIndustrySectors(out uint u_pIndustrySectors)
        {
            u_pIndustrySectors = Settings.SupportedIndustrySectors;
        }

        public void GetSpecials(ref sbyte u_pboShutDownAfterOutput, ref sbyte u_pboPowerOn, ref sbyte u_pboReferenceBeforeOutput, ref _EMoveAfterOutput u_peMoveAfterOutput, ref double u_pdbPositionMM, ref sbyte u_pboAdvanceFast, ref uint u_puiEngravingSteps, ref double u_pdbEncoder0OffsetPerJob, ref sbyte u_pboMultiLayerOutput, ref sbyte u_pboMultiLayerBG100DuringLastStep, ref int u_pinMultiLayerBeginAt)
        {
            HostDeviceSettings s = Settings;
            u_pboShutDownAfterOutput = s.ShutDownAfterOutput;
            u_pboPowerOn = s.PowerOnAfterOutput;
            u_pboReferenceBeforeOutput = s.ReferenceBeforeOutput;
            u_peMoveAfterOutput = s.MoveAfterOutput;
            u_pdbPositionMM = s.MoveAfterOutputPositionMM;
            u_pboAdvanceFast = s.AdvanceFast;
            u_puiEngravingSteps = s.EngravingSteps;
            u_pdbEncoder0OffsetPerJob = s.Encoder0OffsetPerJob;
            u_pboMultiLayerOutput = s.MultiLayerOutput;
            u_pboMultiLayerBG100DuringLastStep = s.MultiLayerBG100DuringLastStep;
            u_pinMultiLayerBeginAt = s.MultiLayerBeginAt;
        }

        public void SetSpecials(sbyte u_boShutDownAfterOutput, sbyte u_boPowerOn, sbyte u_boReferenceBeforeOutput, _EMoveAfterOutput u_eMoveAfterOutput, double u_dbPositionMM, sbyte u_boAdvanceFast, uint u_uiEngravingSteps, double u_dbEncoder0OffsetPerJob, sbyte u_boMultiLayerOutput, int u_inMultiLayerBeginAt)
        {
            HostDeviceSettings s = Settings;
            s.ShutDownAfterOutput = u_boShutDownAfterOutput;
            s.PowerOnAfterOutput = u_boPowerOn;
            s.ReferenceBeforeOutput = u_boReferenceBeforeOutput;
            s.MoveAfterOutput = u_eMoveAfterOutput;
            s.MoveAfterOutputPositionMM = u_dbPositionMM;
            s.AdvanceFast = u_boAdvanceFast;
            s.EngravingSteps = u_uiEngravingSteps;
            s.Encoder0OffsetPerJob = u_dbEncoder0OffsetPerJob;
            s.MultiLayerOutput = u_boMultiLayerOutput;
            s.MultiLayerBeginAt = u_inMultiLayerBeginAt;
        }

        public void IsMovementAfterEngraveAllowed(out sbyte u_pboAllowed)
        {
            u_pboAllowed = Settings.MovementAfterEngraveAllowed;
        }

        public void GetMaxSkipAndLeadingspaceAdvanceSpeed(out _ESkipAndLSAdvSpeed u_peSkipAndLeadingspaceAdvanceSpeed)
        {
            u_peSkipAndLeadingspaceAdvanceSpeed = Settings.MaxSkipAndLeadingspaceAdvanceSpeed;
        }

        public void GetPowerOnSpecials(ref _StructPowerOn u_pStructPowerOn)
        {
            u_pStructPowerOn = Settings.PowerOn;
        }

        public void SetPowerOnSpecials(_StructPowerOn u_StructPowerOn)
        {
            Settings.PowerOn = u_StructPowerOn;
        }

        public void GetNrOfAdditionalEncoder0Offsets(out uint u_puiNrOfSettings)
        {
            u_puiNrOfSettings = (uint)Settings.AdditionalEncoder0Offsets.Count;
        }

        public void GetAdditionalEncoder0OffsetsByNr(uint u_uiIndex, ref _StructEncoder0Setting u_pSettings)
        {
            u_pSettings = Settings.AdditionalEncoder0Offsets[(int)u_uiIndex];
        }

        public void GetIndustry4_0_Parameter(ref sbyte u_pboSupport, ref string u_pbstrFolderName, ref string u_pbstrFileName, ref int u_pinNrOfLoggedDays, ref sbyte u_pboIndustry4_0_XMLPerJob)
        {
            u_pboSupport = Settings.Industry4_0Support;
            u_pbstrFolderName = Settings.Industry4_0FolderName;
            u_pbstrFileName = Settings.Industry4_0FileName;
            u_pinNrOfLoggedDays = Settings.Industry4_0NrOfLoggedDays;
            u_pboIndustry4_0_XMLPerJob = Settings.Industry4_0XMLPerJob;
        }

        public void SetIndustry4_0_Parameter(sbyte u_boSupport, string u_bstrFolderName, string u_bstrFileName, int u_inNrOfLoggedDay, sbyte u_boIndustry4_0_XMLPerJob)
        {
            Settings.Industry4_0Support = u_boSupport;
            Settings.Industry4_0FolderName = u_bstrFolderName ?? string.Empty;
            Settings.Industry4_0FileName = u_bstrFileName ?? string.Empty;
            Settings.Industry4_0NrOfLoggedDays = u_inNrOfLoggedDay;
            Settings.Industry4_0XMLPerJob = u_boIndustry4_0_XMLPerJob;
        }

        /// <summary>The topics and payloads the device reports over MQTT, as set on the stand-in.</summary>
        public void GetMQTTDeviceData(sbyte u_boDemoMode, out string[] u_ppbstrTopics, out string[] u_ppbstrPayloads)
        {
            u_ppbstrTopics = Settings.MQTTTopics.ToArray();
            u_ppbstrPayloads = Settings.MQTTPayloads.ToArray();
        }

        public void GetOnflyRasterCorrOfDevice(out uint u_puiQuantity, out uint[] u_ppuiValues, out sbyte u_pboEnableCalibration)
        {
            u_ppuiValues = (uint[])Settings.OnflyRasterCorrection.Clone();
            u_puiQuantity = (uint)u_ppuiValues.Length;
            u_pboEnableCalibration = Settings.OnflyRasterCalibrationEnabled;
        }

        public void SetOnflyRasterCorrOfDevice(uint u_uiQuantity, uint[] u_puiValues, sbyte u_boEnableCalibration)
        {
            Settings.OnflyRasterCorrection = u_puiValues.Take((int)u_uiQuantity).ToArray();
            Settings.OnflyRasterCalibrationEnabled = u_boEnableCalibration;
        }

        public void GetEnergySavingParameter(out sbyte u_pboSupports, out _SEnergySavingParams u_pstructEnergySavingParams)
        {
            u_pboSupports = Settings.SupportsEnergySaving;
            u_pstructEnergySavingParams = Settings.EnergySaving;
        }

        public void SetEnergySavingParameter(_SEnergySavingParams u_structEnergySavingParams)
        {
            Settings.EnergySaving = u_structEnergySavingParams;
        }

        public void SetTypeOfOutputDevice(_ETypeOfOutputDevice u_eTypeOfOutputDevice)
        {
            Settings.TypeOfOutputDevice = u_eTypeOfOutputDevice;
        }

        public void GetConfiguration(out _SimpleDeviceConfigStruct u_pstructDeviceConfig)
        {
            u_pstructDeviceConfig = Settings.Configuration;
        }

        public void SetConfiguration(ref _SimpleDeviceConfigStruct u_pstructDeviceConfig)
        {
            Settings.Configuration = u_pstructDeviceConfig;
        }
        #endregion

        #region IOutputHead
        public void GetNrOfChannels(out uint u_puiNumberOfChannels)
        {
            u_puiNumberOfChannels = (uint)Settings.Channels.Count;
        }

        /// <summary>The channels from 0 to u_uiNumberOfChannels - 1 are kept (new ones with their defaults).</summary>
        public void SetNrOfChannels(uint u_uiNumberOfChannels)
        {
            foreach (uint uiChannel in Settings.Channels.Keys.Where(ui => ui >= u_uiNumberOfChannels).ToList())
            {
                Settings.Channels.Remove(uiChannel);
            }
            for (uint ui = 0; ui < u_uiNumberOfChannels; ui++)
            {
                if (!Settings.Channels.ContainsKey(ui))
                {
                    Settings.Channels[ui] = new _ChannelInfo { uiChannelId = ui };
                }
            }
        }

        /// <summary>Enables or disables one of the device's channels (GetInfo reports it).</summary>
        public void SetChannelEnable(uint u_uiChannel, sbyte u_boEnable, sbyte u_boStoreRegistry)
        {
            _ChannelInfo info;
            if (Settings.Channels.TryGetValue(u_uiChannel, out info))
            {
                info.boEnabled = u_boEnable;
                Settings.Channels[u_uiChannel] = info;
            }
        }

        public void GetNrOfAvailableChannels(out uint u_puiNumberOfChannels)
        {
            u_puiNumberOfChannels = Settings.NrOfAvailableChannels;
        }

        public void GetInfo(uint u_uiChannel, ref _ChannelInfo u_ppChannelInfo)
        {
            _ChannelInfo info;
            if (Settings.Channels.TryGetValue(u_uiChannel, out info))
            {
                u_ppChannelInfo = info;
            }
        }

        public void GetMultiBeam(out sbyte u_pboMultiBeam, out uint u_puiSingleBeamChannel)
        {
            u_pboMultiBeam = Settings.MultiBeam;
            u_puiSingleBeamChannel = Settings.SingleBeamChannel;
        }

        public void SetMultiBeam(sbyte u_boMultiBeam, uint u_uiSingleBeamChannel)
        {
            Settings.MultiBeam = u_boMultiBeam;
            Settings.SingleBeamChannel = u_uiSingleBeamChannel;
        }

        public void SetLaserOn(sbyte u_boLaserOn)
        {
            Settings.LaserOn = u_boLaserOn;
        }

        public void GetLaserOn(out sbyte u_pboLaserOn)
        {
            u_pboLaserOn = Settings.LaserOn;
        }

        /// <summary>The laser is switched on again (the power-on times are the device's).</summary>
        public void OnRestartLaserAt(_StructPowerOn u_StructPowerOn, sbyte u_boWaitUntilFinished)
        {
            Settings.LaserOn = 1;
        }

        public void RestartLaserAndTerminateThread()
        {
            Settings.LaserOn = 1;
        }

        public void IsLaserPowerOnMechanismActivated(out sbyte u_pboOn)
        {
            u_pboOn = Settings.LaserPowerOnMechanismActivated;
        }

        /// <summary>A facility is a bit of Facilities: switched on (u_boFront) or off.</summary>
        public void SetFacilities(_EFacilities u_eFacilities, sbyte u_boFront)
        {
            Settings.Facilities = u_boFront != 0 ? Settings.Facilities | (uint)u_eFacilities : Settings.Facilities & ~(uint)u_eFacilities;
        }

        public void GetFacilities(out uint u_puiStatus)
        {
            u_puiStatus = Settings.Facilities;
        }

        public void GetChannelStatus(uint u_uiChannel, out ulong u_pui64ChannelStatus, ref ushort u_pusTimeTilWarmUpSec)
        {
            Settings.ChannelStatus.TryGetValue(u_uiChannel, out u_pui64ChannelStatus);
            u_pusTimeTilWarmUpSec = Settings.TimeTilWarmUpSec;
        }

        public void SetLaserPowerDesired(uint u_uiChannel, double u_dbPowerDesired)
        {
            Settings.LaserPowerDesired[u_uiChannel] = u_dbPowerDesired;
        }

        public void GetLaserPowerDesired(uint u_uiChannel, out double u_pdbPowerDesired)
        {
            Settings.LaserPowerDesired.TryGetValue(u_uiChannel, out u_pdbPowerDesired);
        }

        public void GetLaserStatusSPS(uint u_uiChannel, ref double u_pdbPressure)
        {
            double dbPressure;
            if (Settings.LaserPressure.TryGetValue(u_uiChannel, out dbPressure))
            {
                u_pdbPressure = dbPressure;
            }
        }

        public void SetAOMCalibrationCurve(uint u_uiChannel, uint u_uiNrOfEntries, uint[] u_puiArray)
        {
            Settings.AOMCalibrationCurves[u_uiChannel] = u_puiArray.Take((int)u_uiNrOfEntries).ToArray();
        }

        public void SetAOMCalibrationCurveFx_To_Fy(uint u_uiChannel, uint u_uiNrOfEntries, uint[] u_puiArray)
        {
            Settings.AOMCalibrationCurvesFxToFy[u_uiChannel] = u_puiArray.Take((int)u_uiNrOfEntries).ToArray();
        }

        /// <summary>The stand-in's laser gives the power asked for; the LSU2 reads its power.</summary>
        public void VerifyAOMCalibrationCurve(uint u_uiChannel, _EAOMVerifyMode u_eMode, uint u_uiPowerDesired, ref uint u_puiPowerActual, ref double u_pdbPowerActualWattLSU2, ref uint u_puiLaserPower)
        {
            u_puiPowerActual = u_uiPowerDesired;
            u_puiLaserPower = u_uiPowerDesired;
            u_pdbPowerActualWattLSU2 = Settings.LSU2PowerWatt;
        }

        public void GetAOMSensorPowerRefValues(ref uint u_uiSensorRef, ref double u_dbPowerRefValue, ref uint u_puiSensorOffset)
        {
            u_uiSensorRef = Settings.AOMSensorRef;
            u_dbPowerRefValue = Settings.AOMPowerRefValue;
            u_puiSensorOffset = Settings.AOMSensorOffset;
        }

        public void SetPulsedLaserParams(double u_dbMainFrequencyHz, uint u_uiOffSync, double u_dbSimmerFrequencyHz, double u_dbSimmerDutyCylcePercent, double u_dbSimmerDelayMs, double u_dbPowerRatedPercent, sbyte u_boSaveToRegistry)
        {
            Settings.MainFrequencyHz = u_dbMainFrequencyHz;
            Settings.OffSync = u_uiOffSync;
            Settings.SimmerFrequencyHz = u_dbSimmerFrequencyHz;
            Settings.SimmerDutyCyclePercent = u_dbSimmerDutyCylcePercent;
            Settings.SimmerDelayMs = u_dbSimmerDelayMs;
            Settings.PowerRatedPercent = u_dbPowerRatedPercent;
        }

        public void GetPulsedLaserParams(ref double u_pdbMainFrequencyHz, ref uint u_puiOffSync, ref double u_pdbSimmerFrequencyHz, ref double u_pdbSimmerDutyCylcePercent, ref double u_pdbSimmerDelayMs, ref double u_pdbPowerRatedPercent)
        {
            u_pdbMainFrequencyHz = Settings.MainFrequencyHz;
            u_puiOffSync = Settings.OffSync;
            u_pdbSimmerFrequencyHz = Settings.SimmerFrequencyHz;
            u_pdbSimmerDutyCylcePercent = Settings.SimmerDutyCyclePercent;
            u_pdbSimmerDelayMs = Settings.SimmerDelayMs;
            u_pdbPowerRatedPercent = Settings.PowerRatedPercent;
        }

        private HostLaserChannel LaserChannel(uint u_uiChannel)
        {
            HostLaserChannel channel;
            if (!Settings.LaserChannels.TryGetValue(u_uiChannel, out channel))
            {
                channel = new HostLaserChannel();
                Settings.LaserChannels[u_uiChannel] = channel;
            }
            return channel;
        }

        public void SetLaserParams(uint u_uiChannel, double u_dbCycleTime, uint u_uiPT1Factor, double u_dbMaxDuty, double u_dbOffset, double u_dbPGain, double u_dbIGain, double u_dbDGain, double u_dbCriticalValue, double u_dbProportionFactor, double u_dbUncontrolledControlValue)
        {
            HostLaserChannel c = LaserChannel(u_uiChannel);
            c.CycleTime = u_dbCycleTime;
            c.PT1Factor = u_uiPT1Factor;
            c.MaxDuty = u_dbMaxDuty;
            c.Offset = u_dbOffset;
            c.PGain = u_dbPGain;
            c.IGain = u_dbIGain;
            c.DGain = u_dbDGain;
            c.CriticalValue = u_dbCriticalValue;
            c.ProportionFactor = u_dbProportionFactor;
            c.UncontrolledControlValue = u_dbUncontrolledControlValue;
        }

        public void GetLaserParams(uint u_uiChannel, ref double u_pdbCycleTime, ref uint u_puiPT1Factor, ref double u_pdbMaxDuty, ref double u_pdbOffset, ref double u_pdbPGain, ref double u_pdbIGain, ref double u_pdbDGain, ref double u_pdbCriticalValue, ref double u_pdbProportionFactor, ref double u_pdbUncontrolledControlValue)
        {
            HostLaserChannel c = LaserChannel(u_uiChannel);
            u_pdbCycleTime = c.CycleTime;
            u_puiPT1Factor = c.PT1Factor;
            u_pdbMaxDuty = c.MaxDuty;
            u_pdbOffset = c.Offset;
            u_pdbPGain = c.PGain;
            u_pdbIGain = c.IGain;
            u_pdbDGain = c.DGain;
            u_pdbCriticalValue = c.CriticalValue;
            u_pdbProportionFactor = c.ProportionFactor;
            u_pdbUncontrolledControlValue = c.UncontrolledControlValue;
        }

        public void SetLaserParamsSPS(uint u_uiChannel, double u_dbVacuumSensorGain, double u_dbVacuumSensorOffset, double u_dbVacuumThreshold, double u_dbOperatingPressureThresholdLower, double u_dbOperatingPressureThresholdUpper, uint u_uiAutoFreshgasDurationSec, uint u_uiAutoFreshgasIntervalMin, _EEvacuationSystemMode u_eFillMode)
        {
            HostLaserChannel c = LaserChannel(u_uiChannel);
            c.VacuumSensorGain = u_dbVacuumSensorGain;
            c.VacuumSensorOffset = u_dbVacuumSensorOffset;
            c.VacuumThreshold = u_dbVacuumThreshold;
            c.OperatingPressureThresholdLower = u_dbOperatingPressureThresholdLower;
            c.OperatingPressureThresholdUpper = u_dbOperatingPressureThresholdUpper;
            c.AutoFreshgasDurationSec = u_uiAutoFreshgasDurationSec;
            c.AutoFreshgasIntervalMin = u_uiAutoFreshgasIntervalMin;
            c.FillMode = u_eFillMode;
        }

        public void GetLaserParamsSPS(uint u_uiChannel, ref double u_pdbVacuumSensorGain, ref double u_pdbVacuumSensorOffset, ref double u_pdbVacuumThreshold, ref double u_pdbOperatingPressureThresholdLower, ref double u_pdbOperatingPressureThresholdUpper, ref uint u_puiAutoFreshgasDurationSec, ref uint u_puiAutoFreshgasIntervalMin, ref _EEvacuationSystemMode u_peFillMode)
        {
            HostLaserChannel c = LaserChannel(u_uiChannel);
            u_pdbVacuumSensorGain = c.VacuumSensorGain;
            u_pdbVacuumSensorOffset = c.VacuumSensorOffset;
            u_pdbVacuumThreshold = c.VacuumThreshold;
            u_pdbOperatingPressureThresholdLower = c.OperatingPressureThresholdLower;
            u_pdbOperatingPressureThresholdUpper = c.OperatingPressureThresholdUpper;
            u_puiAutoFreshgasDurationSec = c.AutoFreshgasDurationSec;
            u_puiAutoFreshgasIntervalMin = c.AutoFreshgasIntervalMin;
            u_peFillMode = c.FillMode;
        }

        public void SetRowsBetweenOverlap(double u_dbMinOverlap, double u_dbMaxOverlap)
        {
            Settings.MinRowsBetweenOverlap = u_dbMinOverlap;
            Settings.MaxRowsBetweenOverlap = u_dbMaxOverlap;
        }

        public void GetRowsBetweenOverlap(out double u_pdbMinOverlap, out double u_pdbMaxOverlap)
        {
            u_pdbMinOverlap = Settings.MinRowsBetweenOverlap;
            u_pdbMaxOverlap = Settings.MaxRowsBetweenOverlap;
        }

        public void GetChannelWidth(out double u_pdbChannelWidthMM)
        {
            u_pdbChannelWidthMM = Settings.ChannelWidthMM;
        }

        public void GetLaserRestartWithinFile(out sbyte u_pboIsSupported, out sbyte u_pboEnabled, out double u_pdbStartPosMm)
        {
            u_pboIsSupported = Settings.LaserRestartSupported;
            u_pboEnabled = Settings.LaserRestartEnabled;
            u_pdbStartPosMm = Settings.LaserRestartStartPosMm;
        }

        public void SetLaserRestartWithinFile(sbyte u_pboEnabled, double u_dbStartPosMm)
        {
            Settings.LaserRestartEnabled = u_pboEnabled;
            Settings.LaserRestartStartPosMm = u_dbStartPosMm;
        }
        #endregion

        #region IStepperMotor, IOutputHeadMoveable
        /// <summary>Moves X by u_dbPosition.</summary>
        public void MoveAxisX(double u_dbPosition, sbyte u_boFast)
        {
            AxisXPosition += u_dbPosition;
        }

        public void MoveToAxisX(double u_dbPosition, sbyte u_boFast)
        {
            AxisXPosition = u_dbPosition;
        }

        public void MoveAxisXReference(sbyte u_boHome)
        {
            AxisXPosition = 0.0;
        }

        public void GetAxisXStatus(ref double u_pdbCurrent, ref sbyte u_pbMoving, ref sbyte u_pboPositionValid, ref sbyte u_pboBusy)
        {
            u_pdbCurrent = AxisXPosition;
            u_pbMoving = 0;
            u_pboPositionValid = 1;
            u_pboBusy = 0;
        }

        public void GetAxisXParams(ref double u_pdbSpindleAscent, ref double u_pdbDistanceMaxX, ref double u_pdbDistanceHomeStart, ref double u_pdbSpeedFactor, ref double u_pdbClearanceCompensation)
        {
            u_pdbSpindleAscent = Settings.AxisXSpindleAscent;
            u_pdbDistanceMaxX = Settings.AxisXDistanceMax;
            u_pdbDistanceHomeStart = Settings.AxisXDistanceHomeStart;
            u_pdbSpeedFactor = Settings.AxisXSpeedFactor;
            u_pdbClearanceCompensation = Settings.AxisXClearanceCompensation;
        }

        /// <summary>The screen offsets given with the X parameters are the device's capabilities (left, right).</summary>
        public void SetAxisXParams(double u_dbSpindleAscent, double u_dbDistanceMaxX, double u_dbDistanceHomeStart, double u_dbSpeedFactor, double u_dbClearanceCompensation, double u_dbScreenOffsetLeftMm, double u_dbScreenOffsetRightMm)
        {
            Settings.AxisXSpindleAscent = u_dbSpindleAscent;
            Settings.AxisXDistanceMax = u_dbDistanceMaxX;
            Settings.AxisXDistanceHomeStart = u_dbDistanceHomeStart;
            Settings.AxisXSpeedFactor = u_dbSpeedFactor;
            Settings.AxisXClearanceCompensation = u_dbClearanceCompensation;
            Settings.Capabilities[4] = u_dbScreenOffsetLeftMm;
            Settings.Capabilities[5] = u_dbScreenOffsetRightMm;
        }

        public void GetAxisXSensors(sbyte u_boDisabled, out sbyte u_pboSensorHome, out sbyte u_pboSensorFront)
        {
            u_pboSensorHome = Settings.AxisXSensorHome;
            u_pboSensorFront = Settings.AxisXSensorFront;
        }

        public void SetAxisXSensors(sbyte u_boDisabled, sbyte u_boSensorHome, sbyte u_boSensorFront)
        {
            Settings.AxisXSensorHome = u_boSensorHome;
            Settings.AxisXSensorFront = u_boSensorFront;
        }

        public void GetAxisXProtocol(out short u_pshNrOfEntries, out float[] u_ppflArray, out double u_pdbMeasureStepWidthMM)
        {
            u_ppflArray = Settings.AxisXProtocol.ToArray();
            u_pshNrOfEntries = (short)u_ppflArray.Length;
            u_pdbMeasureStepWidthMM = Settings.AxisXProtocolStepWidthMM;
        }

        public void EnableAxisXProtocol(sbyte u_boEnableProtocol)
        {
            Settings.AxisXProtocolEnabled = u_boEnableProtocol;
        }

        public void IsAxisXProtocolEnabled(out sbyte u_pboEnableProtocol)
        {
            u_pboEnableProtocol = Settings.AxisXProtocolEnabled;
        }

        public void SetAxisXProtocolStepSize(double u_dbMeasureStepWidthMM)
        {
            Settings.AxisXProtocolStepWidthMM = u_dbMeasureStepWidthMM;
        }

        public void MoveAxisZReference(sbyte u_boHome)
        {
            AxisZPosition = 0.0;
        }

        /// <summary>Z goes to the surface of a form of the repeat (circumference): its radius plus the offset.</summary>
        public void MoveAxisZRepeat(double u_dbRepeatMm, double u_dbOffsetMm, sbyte u_boIgnoreDrumOnToMoveAxisZ)
        {
            AxisZPosition = u_dbRepeatMm / (2 * Math.PI) + u_dbOffsetMm;
        }

        public void GetAxisZStatus(ref double u_pdbCurrent, ref sbyte u_pbMoving, ref sbyte u_pboPositionValid, ref sbyte u_pboBusy)
        {
            u_pdbCurrent = AxisZPosition;
            u_pbMoving = 0;
            u_pboPositionValid = 1;
            u_pboBusy = 0;
        }

        public void GetAxisZParams(ref double u_pdbSpindleAscent, ref double u_pdbCalibrateCircumferenceMm, ref double u_pdbCalibrateDistanceMm, ref double u_pdbClearanceCompensation)
        {
            u_pdbSpindleAscent = Settings.AxisZSpindleAscent;
            u_pdbCalibrateCircumferenceMm = Settings.AxisZCalibrateCircumferenceMm;
            u_pdbCalibrateDistanceMm = Settings.AxisZCalibrateDistanceMm;
            u_pdbClearanceCompensation = Settings.AxisZClearanceCompensation;
        }

        public void SetAxisZParams(double u_dbSpindleAscent, double u_dbCalibrateCircumferenceMm, double u_dbCalibrateDistanceMm, double u_dbClearanceCompensation)
        {
            Settings.AxisZSpindleAscent = u_dbSpindleAscent;
            Settings.AxisZCalibrateCircumferenceMm = u_dbCalibrateCircumferenceMm;
            Settings.AxisZCalibrateDistanceMm = u_dbCalibrateDistanceMm;
            Settings.AxisZClearanceCompensation = u_dbClearanceCompensation;
        }

        public void GetSwitchesAndSensorsZ(uint u_uiOutputFlags, ref uint u_puiSwitchesAndSensors)
        {
            u_puiSwitchesAndSensors = Settings.SwitchesAndSensorsZ;
        }

        public void GetAxisZSensors(sbyte u_boDisabled, out sbyte u_pboSensorHome, out sbyte u_pboSensorFront)
        {
            u_pboSensorHome = Settings.AxisZSensorHome;
            u_pboSensorFront = Settings.AxisZSensorFront;
        }

        public void SetAxisZSensors(sbyte u_boDisabled, sbyte u_boSensorHome, sbyte u_boSensorFront)
        {
            Settings.AxisZSensorHome = u_boSensorHome;
            Settings.AxisZSensorFront = u_boSensorFront;
        }

        public void GetFocusSensorParams(ref double u_pdbResolution, ref double u_pdbReferenceValueMM)
        {
            u_pdbResolution = Settings.FocusSensorResolution;
            u_pdbReferenceValueMM = Settings.FocusSensorReferenceValueMM;
        }

        public void SetFocusSensorParams(double u_dbResolution, double u_dbReferenceValueMM)
        {
            Settings.FocusSensorResolution = u_dbResolution;
            Settings.FocusSensorReferenceValueMM = u_dbReferenceValueMM;
        }

        public void GetFocusSensorPosition(out int u_pinPulseValue)
        {
            u_pinPulseValue = Settings.FocusSensorPulseValue;
        }

        public void GetMillingHeadParams(ref double u_pdbMillingHeadSurfaceOffsetMm, ref double u_pdbMillingHeadToLaserOffsetMm, ref double u_pdbHeadWidthMm, ref double u_pdbMaxDepthMm, ref double u_pdbSpeedMPS, ref double u_pdbFeedX, ref double u_pdbFeedXAtMaxDepth, ref double u_pdbFeedZ, ref sbyte u_pboDirectionEndToBegin, ref sbyte u_pboDeeperMillingAtBeginAndEnd)
        {
            double[] m = Settings.MillingHead;
            u_pdbMillingHeadSurfaceOffsetMm = m[0];
            u_pdbMillingHeadToLaserOffsetMm = m[1];
            u_pdbHeadWidthMm = m[2];
            u_pdbMaxDepthMm = m[3];
            u_pdbSpeedMPS = m[4];
            u_pdbFeedX = m[5];
            u_pdbFeedXAtMaxDepth = m[6];
            u_pdbFeedZ = m[7];
            u_pboDirectionEndToBegin = Settings.MillingDirectionEndToBegin;
            u_pboDeeperMillingAtBeginAndEnd = Settings.MillingDeeperAtBeginAndEnd;
        }

        public void SetMillingHeadParams(double u_dbMillingHeadSurfaceOffsetMm, double u_dbMillingHeadToLaserOffsetMm, double u_dbHeadWidthMm, double u_dbMaxDepthMm, double u_dbSpeedMps, double u_dbFeedX, double u_dbFeedXAtMaxDepth, double u_dbFeedZ, sbyte u_boDirectionEndToBegin, sbyte u_boDeeperMillingAtBeginAndEnd)
        {
            Settings.MillingHead = new double[] { u_dbMillingHeadSurfaceOffsetMm, u_dbMillingHeadToLaserOffsetMm, u_dbHeadWidthMm, u_dbMaxDepthMm, u_dbSpeedMps, u_dbFeedX, u_dbFeedXAtMaxDepth, u_dbFeedZ };
            Settings.MillingDirectionEndToBegin = u_boDirectionEndToBegin;
            Settings.MillingDeeperAtBeginAndEnd = u_boDeeperMillingAtBeginAndEnd;
        }

        public void GetMillingHooveringHeadBoxParams(ref double u_pdbLaserBoxWidthMm, ref double u_pdbHeadBoxWidthMm)
        {
            u_pdbLaserBoxWidthMm = Settings.LaserBoxWidthMm;
            u_pdbHeadBoxWidthMm = Settings.HeadBoxWidthMm;
        }
        #endregion

        #region IChangableFixingSystem, IDrum, ISuction
        public void GetFixingID(ref int u_pinFixingID, ref sbyte u_pboIsDetecting)
        {
            u_pinFixingID = Settings.FixingID;
            u_pboIsDetecting = Settings.FixingIsDetecting;
        }

        public void SetFixingID(int u_inFixingID)
        {
            Settings.FixingID = u_inFixingID;
        }

        public void GetFixingNameFromID(int u_inRetainerNr, out string u_pbstrName)
        {
            if (!Settings.FixingNames.TryGetValue(u_inRetainerNr, out u_pbstrName))
            {
                u_pbstrName = string.Empty;
            }
        }

        public void GetFixingEnableFromID(int u_inRetainerNr, out sbyte u_pboEnable)
        {
            Settings.FixingEnabled.TryGetValue(u_inRetainerNr, out u_pboEnable);
        }

        public void SetFixingEnableFromID(int u_inRetainerNr, sbyte u_boEnable)
        {
            Settings.FixingEnabled[u_inRetainerNr] = u_boEnable;
        }

        public void GetPixelFrequency(ref double u_pdbPixelFreq)
        {
            u_pdbPixelFreq = Settings.PixelFrequency;
        }

        public void SetBearingStatus(_EBearingStatus u_eStatus)
        {
            Settings.BearingStatus = u_eStatus;
            OnDrumStateChanged();
        }

        public void SetClampStatus(_EClampStatus u_eStatus)
        {
            Settings.ClampStatus = u_eStatus;
            OnDrumStateChanged();
        }

        public void GetParamsSuction(ref double u_pdbSuctionWarningThresholdMinPercent, ref double u_pdbSuctionWarningThresholdMaxPercent, ref double u_pdbSuctionErrorThresholdMinPercent, ref double u_pdbSuctionErrorThresholdMaxPercent, ref double u_pdbInletSensorZeroRefPercent, ref double u_pdbOutletSensorZeroRefPercent, ref double u_pdbDualSensorGain, ref double u_pdbMaxExhaustErrorLevel, ref double u_pdbStartupDelaySec, ref double u_pdbShutdownDelaySec, ref double u_pdbShutdownSuctionPercent)
        {
            double[] s = Settings.Suction;
            u_pdbSuctionWarningThresholdMinPercent = s[0];
            u_pdbSuctionWarningThresholdMaxPercent = s[1];
            u_pdbSuctionErrorThresholdMinPercent = s[2];
            u_pdbSuctionErrorThresholdMaxPercent = s[3];
            u_pdbInletSensorZeroRefPercent = s[4];
            u_pdbOutletSensorZeroRefPercent = s[5];
            u_pdbDualSensorGain = s[6];
            u_pdbMaxExhaustErrorLevel = s[7];
            u_pdbStartupDelaySec = s[8];
            u_pdbShutdownDelaySec = s[9];
            u_pdbShutdownSuctionPercent = s[10];
        }

        public void SetParamsSuction(double u_dbSuctionWarningThresholdMinPercent, double u_dbSuctionWarningThresholdMaxPercent, double u_dbSuctionErrorThresholdMinPercent, double u_dbSuctionErrorThresholdMaxPercent, double u_dbInletSensorZeroRefPercent, double u_dOutletSensorZeroRefPercent, double u_dbDualSensorGain, double u_dbMaxExhaustErrorLevel, double u_dbStartupDelaySec, double u_dbShutdownDelaySec, double u_dbShutdownSuctionPercent)
        {
            Settings.Suction = new double[] { u_dbSuctionWarningThresholdMinPercent, u_dbSuctionWarningThresholdMaxPercent, u_dbSuctionErrorThresholdMinPercent, u_dbSuctionErrorThresholdMaxPercent, u_dbInletSensorZeroRefPercent, u_dOutletSensorZeroRefPercent, u_dbDualSensorGain, u_dbMaxExhaustErrorLevel, u_dbStartupDelaySec, u_dbShutdownDelaySec, u_dbShutdownSuctionPercent };
        }

        public void GetAnalog2SensorSuctionSensorValues(ref double u_pdbValue1Percent, ref double u_pdbValue2Percent)
        {
            u_pdbValue1Percent = Settings.SuctionSensorPercent[0];
            u_pdbValue2Percent = Settings.SuctionSensorPercent[1];
        }
        #endregion
    }
}
