/*
 * Moves the values of each settings page between the output device and this view model. Every Read
 * method checks which device interfaces m_pCAMDevice implements, queries them, stores the result
 * in a settings object held in a field, and raises PropertyChanged on the matching Get property so
 * the bindings refresh. Most Write methods push that object back through the same interfaces and
 * then read again, so the page shows what the device reports. Where a device call takes many
 * parameters but the page edits only a few, the write first reads the current values and passes
 * the unedited ones back unchanged. Retainer settings are cached per retainer number, end ring and
 * circumference lists are addressed by their index in a fresh device read, and dispatcher timers
 * refresh two pages while they are open.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.BasicCLRLib.RegistryWPF;
using GALDEVIO.Zaldavex.OutputWPF.View;
using CAMDeviceLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// The settings of each settings page: read from the device when the page opens (Read*),
    /// written back by its apply command (Write*).
    /// </summary>
    public partial class DeviceSettingsVM
    {
        #region settings groups
        /// <summary>
        /// Returns what ReadUVExposerSettingsFromDevice last stored. That method replaces the
        /// object only when the device implements IhybridBase, and WriteUVExposerSettingsToDevice
        /// skips the device when this is null.
        /// </summary>
        public CUVExposerSettings GetUVExposerSettings { get { return m_UVExposerSettings; } }
        /// <summary>
        /// Replaced by a new object on every ReadCounterSettingsFromDevice, so bindings must fetch
        /// it again on the GetCounterParameters notification rather than keep the old instance.
        /// </summary>
        public CCounterParameter GetCounterParameters { get { return m_CounterParameter; } }
        /// <summary>
        /// Created on first access so that WriteChecksToDevice and the admin read and write can use
        /// it before any ReadChecksFromDevice. A later read swaps in a new object, so holders of
        /// the old instance no longer see device values.
        /// </summary>
        public CChecks GetChecks { get { return m_Checks ?? (m_Checks = new CChecks()); } }
        /// <summary>
        /// Created on first access and afterwards updated in place: ReadConfigureParameters writes
        /// the left and right offsets into it, ReadAxisParameters fills the axis values, and
        /// WriteAxisParameters passes both groups back to the device.
        /// </summary>
        public CAxisParameters GetAxisParameters { get { return m_AxisParameters ?? (m_AxisParameters = new CAxisParameters()); } }
        public CSkipMillHooverSettings GetSkipMillHooverSettings { get { return m_SkipMillHooverSettings; } }
        public CUserSettings GetUserSettings { get { return m_UserSettings; } }
        public CSelfCalibParams GetSelfCalibParams { get { return m_SelfCalibParams; } }
        public CPolicySettings GetPolicySettings { get { return m_PolicySettings; } }
        public CInfoServiceSettings GetInfoServiceSettings { get { return m_InfoServiceSettings; } }
        /// <summary>
        /// Rebuilt from scratch by each ReadConfigureParameters; WriteConfigureParameters edits and
        /// sends the instance held here.
        /// </summary>
        public CConfiguration GetConfiguration { get { return m_Configuration; } }
        public CChannelParameters GetChannelParameters { get { return m_ChannelParameters; } }
        /// <summary>
        /// Filled by ReadConfigureParameters from the device capabilities; only the circumference,
        /// screen length and engraving depth are kept here.
        /// </summary>
        public CCurrentDeviceSettingsParameter GetCurrentDeviceSettingsParameter { get { return m_CurrentDeviceSettingsParameter; } }
        public CRetainerParameters GetRetainerParameters { get { return m_RetainerParameters; } }
        public CDevicePageParameters GetDevicePageParameters { get { return m_DevicePageParameters; } }
        #endregion settings groups

        #region UV exposer
        /// <summary>
        /// The command is created on first access and then reused, so every binding to it gets the
        /// same instance.
        /// </summary>
        public ICommand UVExposerApplyCommand
        {
            get
            {
                if (m_UVExposerApplyCommand == null)
                {
                    // The lambda calls UVExposerApply each time the command executes, not when the
                    // command is built.
                    m_UVExposerApplyCommand = new RelayCommand(() => UVExposerApply());
                }
                return m_UVExposerApplyCommand;
            }
        }

        /// <summary>
        /// One GetUVLampParams call returns all eight lamp values, which go into a new settings
        /// object. Without IhybridBase the previous object stays in place, but the notification is
        /// raised either way.
        /// </summary>
        public void ReadUVExposerSettingsFromDevice(bool u_boNotify)
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // The locals start at zero because C# requires ref arguments to be definitely
                // assigned before the call.
                double dbWidth = 0, dbHeight = 0, dbLagging = 0, dbMaxCtrl = 0, dbThreshold = 0, dbPWMWidth = 0, dbDutyMax = 0, dbDutyMin = 0;
                // The device fills the values by position: width, height, lagging distance,
                // maximum control value, PWM threshold, PWM width, maximum duty and minimum duty.
                // Swapping two doubles here would still compile but would exchange the values.
                pHybrid.GetUVLampParams(ref dbWidth, ref dbHeight, ref dbLagging, ref dbMaxCtrl, ref dbThreshold, ref dbPWMWidth, ref dbDutyMax, ref dbDutyMin);
                m_UVExposerSettings = new CUVExposerSettings
                {
                    Width = dbWidth, Height = dbHeight, LaggingDistanceToChannel0MM = dbLagging, MaxCtrlValue = dbMaxCtrl,
                    PWMThreshold = dbThreshold, PWMWidthMM = dbPWMWidth, PWMDutyMax = dbDutyMax, PWMDutyMin = dbDutyMin
                };
            }
            OnPropertyChanged("GetUVExposerSettings");
        }

        public void WriteUVExposerSettingsToDevice(bool u_boReadBack)
        {
            // Both conditions must hold. A write before any successful read therefore leaves the
            // device untouched, although the read back below still runs.
            if (m_pCAMDevice is IhybridBase pHybrid && m_UVExposerSettings != null)
            {
                CUVExposerSettings s = m_UVExposerSettings;
                // The arguments follow the same positional order as the GetUVLampParams call in
                // the read.
                pHybrid.SetUVLampParams(s.Width, s.Height, s.LaggingDistanceToChannel0MM, s.MaxCtrlValue, s.PWMThreshold, s.PWMWidthMM, s.PWMDutyMax, s.PWMDutyMin);
            }
            // Reading back replaces m_UVExposerSettings with the values the device now reports, so
            // the page shows the device state after the set rather than the edited object.
            if (u_boReadBack)
            {
                ReadUVExposerSettingsFromDevice(true);
            }
        }
        #endregion UV exposer

        #region counter
        /// <summary>
        /// A new counter object is built on each call. Without IhybridBase the page receives an
        /// object with its default values, not the previous readings.
        /// </summary>
        public void ReadCounterSettingsFromDevice(bool u_boNotify)
        {
            CCounterParameter counter = new CCounterParameter();
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                uint uiHours;
                // default(_EOperatingHoursID) is the zero value of that enum. CounterResetOPHours
                // resets that same ID, so a reset clears exactly the counter shown here.
                pHybrid.GetOperationHours(default(_EOperatingHoursID), out uiHours);
                counter.OperatingHours = uiHours;
                // The device returns its booleans as sbyte values. Convert.ToBoolean maps any
                // non-zero value to true, which is the same rule as the "!= 0" tests used
                // elsewhere in this class.
                sbyte boSupports;
                double dbCubage;
                // For each filter the support flag and the volume are both read. The volume is
                // stored even when the flag says the filter is unsupported; the write then skips
                // that filter.
                pHybrid.SupportsAblationCubage(_EAblationCubageID.AblationCubage_ActivatedCarbonFilter, out boSupports);
                counter.Filter_SupportAblatedActiveCarbon = Convert.ToBoolean(boSupports);
                pHybrid.GetAblationCubages(_EAblationCubageID.AblationCubage_ActivatedCarbonFilter, out dbCubage);
                counter.Filter_AblatedActiveCarbon = dbCubage;
                pHybrid.SupportsAblationCubage(_EAblationCubageID.AblationCubage_ParticleFilter, out boSupports);
                counter.Filter_SupportAblatedParticle = Convert.ToBoolean(boSupports);
                pHybrid.GetAblationCubages(_EAblationCubageID.AblationCubage_ParticleFilter, out dbCubage);
                counter.Filter_AblatedParticle = dbCubage;
                sbyte boShowWarning;
                double dbLimit;
                // Only the warning switch is kept from this call and dbLimit is dropped.
                // WriteAblationCubageWarning reads the limit again and passes it back, so the
                // device keeps its own limit.
                pHybrid.GetAblationCubageWarning(_EAblationCubageID.AblationCubage_ActivatedCarbonFilter, out boShowWarning, out dbLimit);
                counter.Filter_WarningActiveCarbon = boShowWarning != 0;
                pHybrid.GetAblationCubageWarning(_EAblationCubageID.AblationCubage_ParticleFilter, out boShowWarning, out dbLimit);
                counter.Filter_WarningParticle = boShowWarning != 0;
            }
            m_CounterParameter = counter;
            OnPropertyChanged("GetCounterParameters");
        }

        /// <summary>
        /// Writes the volumes first and then the warning switches, each only for filters the last
        /// read reported as supported. With u_boReadBack the counters are then read fresh from the
        /// device.
        /// </summary>
        public void WriteCounterSettingsToDevice(bool u_boReadBack)
        {
            // The volumes are written through the public WriteAblatedCubageToDevice, which can
            // also be called on its own, so one apply covers both volumes and warnings.
            WriteAblatedCubageToDevice();
            if (m_pCAMDevice is IhybridBase pHybrid && m_CounterParameter != null)
            {
                // The support flags come from the last ReadCounterSettingsFromDevice. A filter
                // reported as unsupported keeps the device's warning setting.
                if (m_CounterParameter.Filter_SupportAblatedActiveCarbon)
                {
                    WriteAblationCubageWarning(pHybrid, _EAblationCubageID.AblationCubage_ActivatedCarbonFilter, m_CounterParameter.Filter_WarningActiveCarbon);
                }
                if (m_CounterParameter.Filter_SupportAblatedParticle)
                {
                    WriteAblationCubageWarning(pHybrid, _EAblationCubageID.AblationCubage_ParticleFilter, m_CounterParameter.Filter_WarningParticle);
                }
            }
            if (u_boReadBack)
            {
                ReadCounterSettingsFromDevice(true);
            }
        }

        /// <summary>
        /// The ablated volumes of the filters the device counts.
        /// </summary>
        public void WriteAblatedCubageToDevice()
        {
            // Writes the page's edited volumes only for supported filters; the other filter's
            // volume is left as the device has it.
            if (m_pCAMDevice is IhybridBase pHybrid && m_CounterParameter != null)
            {
                if (m_CounterParameter.Filter_SupportAblatedActiveCarbon)
                {
                    pHybrid.SetAblationCubages(_EAblationCubageID.AblationCubage_ActivatedCarbonFilter, m_CounterParameter.Filter_AblatedActiveCarbon);
                }
                if (m_CounterParameter.Filter_SupportAblatedParticle)
                {
                    pHybrid.SetAblationCubages(_EAblationCubageID.AblationCubage_ParticleFilter, m_CounterParameter.Filter_AblatedParticle);
                }
            }
        }

        /// <summary>
        /// Switches a filter's warning; its limit stays as the device has it.
        /// </summary>
        private static void WriteAblationCubageWarning(IhybridBase u_pHybrid, _EAblationCubageID u_eID, bool u_boShowWarning)
        {
            sbyte boShowWarning;
            double dbLimit;
            // The current switch and limit are fetched only so the limit can be passed back
            // unchanged in the set below.
            u_pHybrid.GetAblationCubageWarning(u_eID, out boShowWarning, out dbLimit);
            // B turns the page's bool into the 0/1 sbyte the device expects, while dbLimit passes
            // through unchanged from the get above.
            u_pHybrid.SetAblationCubageWarning(u_eID, B(u_boShowWarning), dbLimit);
        }

        /// <summary>
        /// Sets the operating hours counter (the enum's zero ID) to 0 and then reads all counters
        /// again, so the page shows the value the device reports after the reset.
        /// </summary>
        private void CounterResetOPHours()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.SetOperationHours(default(_EOperatingHoursID), 0);
            }
            // The read back also runs when the device lacks IhybridBase; the page then shows a
            // default counter object.
            ReadCounterSettingsFromDevice(true);
        }
        #endregion counter

        #region device checks
        /// <summary>
        /// Fourteen switches and three service intervals come from one GetChecks call; the
        /// privileged-user permission comes from a separate call. The result is a new CChecks
        /// object that replaces the old one.
        /// </summary>
        public void ReadChecksFromDevice(bool u_boNotify)
        {
            CChecks checks = new CChecks();
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // All flags start at 0 so the ref arguments are assigned. Their order must match
                // GetChecks exactly, because a swap between two sbytes would still compile.
                sbyte boPower = 0, boDrumCheck = 0, boLaserWater = 0, boSuction = 0, boHeartBeat = 0, boDeviceStatusCheck = 0, boChannelStatusCheck = 0, boHardwareFirmwareCheck = 0, boNIOSLogging = 0, boDetailedLogging = 0, boUploadLoggingBackup = 0, boShowHexCode = 0, boCheckPLCHeartBeat = 0, boCheckPLCRevision = 0;
                uint uiDays = 0, uiLaserHours = 0, uiUVHours = 0;
                // Order of the returned values: the fourteen switches from power check to PLC
                // revision check, then service schedule days, laser service hours and UV exposer
                // service hours.
                pHybrid.GetChecks(ref boPower, ref boDrumCheck, ref boLaserWater, ref boSuction, ref boHeartBeat, ref boDeviceStatusCheck, ref boChannelStatusCheck, ref boHardwareFirmwareCheck, ref boNIOSLogging, ref boDetailedLogging, ref boUploadLoggingBackup, ref boShowHexCode, ref boCheckPLCHeartBeat, ref boCheckPLCRevision, ref uiDays, ref uiLaserHours, ref uiUVHours);
                checks.Power = boPower != 0; checks.DrumCheck = boDrumCheck != 0; checks.LaserWater = boLaserWater != 0; checks.Suction = boSuction != 0;
                checks.HeartBeat = boHeartBeat != 0; checks.DeviceStatusCheck = boDeviceStatusCheck != 0; checks.ChannelStatusCheck = boChannelStatusCheck != 0;
                checks.HardwareFirmwareCheck = boHardwareFirmwareCheck != 0; checks.NIOSLogging = boNIOSLogging != 0; checks.DetailedLogging = boDetailedLogging != 0;
                checks.UploadLoggingBackup = boUploadLoggingBackup != 0; checks.ShowHexCode = boShowHexCode != 0; checks.CheckPLCHeartBeat = boCheckPLCHeartBeat != 0; checks.CheckPLCRevision = boCheckPLCRevision != 0;
                checks.ServiceScheduleDays = uiDays; checks.LaserServiceHours = uiLaserHours; checks.UVExposerServiceHours = uiUVHours;
                sbyte boAllowed;
                // ReadAdminParameters reads and writes this same permission into GetChecks, so the
                // checks page and the admin page show one shared value.
                pHybrid.IsStandardAsPrivilegedUserAllowed(out boAllowed);
                checks.StandardAsPrivilegedUserAllowed = boAllowed != 0;
            }
            // Replacing the object drops any value ReadAdminParameters put into the previous
            // instance. This read fetches the permission itself, so the new object still carries
            // it.
            m_Checks = checks;
            OnPropertyChanged("GetChecks");
        }

        /// <summary>
        /// Writes whatever GetChecks holds. Before any read that is a newly created CChecks with
        /// its default values.
        /// </summary>
        public void WriteChecksToDevice(bool u_boReadBack)
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                CChecks c = GetChecks;
                // The argument order mirrors the GetChecks call in the read: fourteen converted
                // switches followed by the three unconverted service intervals.
                pHybrid.SetChecks(B(c.Power), B(c.DrumCheck), B(c.LaserWater), B(c.Suction), B(c.HeartBeat), B(c.DeviceStatusCheck),
                    B(c.ChannelStatusCheck), B(c.HardwareFirmwareCheck), B(c.NIOSLogging), B(c.DetailedLogging), B(c.UploadLoggingBackup),
                    B(c.ShowHexCode), B(c.CheckPLCHeartBeat), B(c.CheckPLCRevision), c.ServiceScheduleDays, c.LaserServiceHours, c.UVExposerServiceHours);
                // WriteAdminParameters calls the same setter with the same GetChecks property, so
                // whichever page is applied last decides the value.
                pHybrid.SetStandardAsPrivilegedUserAllowed(B(c.StandardAsPrivilegedUserAllowed));
            }
            if (u_boReadBack)
            {
                ReadChecksFromDevice(true);
            }
        }

        /// <summary>
        /// Converts a bool to the sbyte the device interfaces expect: Convert.ToSByte(true) is 1
        /// and Convert.ToSByte(false) is 0. Every bool-to-device conversion in this class goes
        /// through it.
        /// </summary>
        private static sbyte B(bool u_boValue)
        {
            return Convert.ToSByte(u_boValue);
        }
        #endregion device checks

        #region skipping, milling, hoovering
        /// <summary>
        /// Builds a new settings object from the skip-full parameters and the six milling,
        /// hoovering and skipping flags, then refreshes the axis parameters before raising the
        /// notification.
        /// </summary>
        public void ReadSkipMillHooverSettingsFromDevice()
        {
            CSkipMillHooverSettings s = new CSkipMillHooverSettings();
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                sbyte boUseSkipFull = 0;
                double dbLeft = 0, dbRight = 0, dbMinWidth = 0;
                // Returns whether skip-full is used, the left and right safety distances, and the
                // minimal skip width, in that order.
                pHybrid.GetSkipFullParams(ref boUseSkipFull, ref dbLeft, ref dbRight, ref dbMinWidth);
                s.UseSkipFull = boUseSkipFull != 0; s.LeftSafetyDistance = dbLeft; s.RightSafetyDistance = dbRight; s.MinimalSkipWidth = dbMinWidth;
                sbyte boMillingAllowed = 0, boHooveringAllowed = 0, boSkippingAllowed = 0, boActivateMilling = 0, boActivateHoovering = 0, boActivateSkipping = 0;
                // Of the six flags, the first three tell whether milling, hoovering or skipping is
                // allowed, and the last three tell whether each is activated.
                GetMilling_Hoovering_Skipping(ref boMillingAllowed, ref boHooveringAllowed, ref boSkippingAllowed, ref boActivateMilling, ref boActivateHoovering, ref boActivateSkipping);
                s.MillingAllowed = boMillingAllowed != 0; s.HooveringAllowed = boHooveringAllowed != 0; s.SkippingAllowed = boSkippingAllowed != 0;
                s.ActivateMilling = boActivateMilling != 0; s.ActivateHoovering = boActivateHoovering != 0; s.ActivateSkipping = boActivateSkipping != 0;
            }
            m_SkipMillHooverSettings = s;
            // The axis values are refreshed on every read of this page, including the read that
            // ends WriteSkipMillHooverSettingsToDevice.
            ReadAxisParameters();
            OnPropertyChanged("GetSkipMillHooverSettings");
        }

        /// <summary>
        /// Writes the skip-full parameters and the three activation flags; the allowed flags are
        /// only read. The settings are read again even when nothing was written.
        /// </summary>
        public void WriteSkipMillHooverSettingsToDevice()
        {
            if (m_pCAMDevice is IhybridBase pHybrid && m_SkipMillHooverSettings != null)
            {
                CSkipMillHooverSettings s = m_SkipMillHooverSettings;
                pHybrid.SetSkipFullParams(B(s.UseSkipFull), s.LeftSafetyDistance, s.RightSafetyDistance, s.MinimalSkipWidth);
                // Only the activation flags go back to the device; the allowed flags keep whatever
                // the device reported.
                SetMilling_Hoovering_Skipping(s.ActivateMilling, s.ActivateHoovering, s.ActivateSkipping);
            }
            ReadSkipMillHooverSettingsFromDevice();
        }
        #endregion skipping, milling, hoovering

        #region user settings
        /// <summary>
        /// Exposes the unit mode enum as an int so the page can bind it to an index. Both the
        /// getter and the setter require m_UserSettings to be non-null.
        /// </summary>
        public int SelectedUnitMode
        {
            get { return m_UserSettings.UnitMode; }
            set { m_UserSettings.UnitMode = value; OnPropertyChanged("SelectedUnitMode"); }
        }

        public int SelectedUnit
        {
            get { return m_UserSettings.Unit; }
            set { m_UserSettings.Unit = value; OnPropertyChanged("SelectedUnit"); }
        }

        /// <summary>
        /// Unit mode, unit and precision of the unit manager; the language of the registry.
        /// </summary>
        public void ReadUserSettingsFromDevice()
        {
            // Without a unit manager, the unit mode, unit and precision keep their previous
            // values, but the channel settings are still read.
            if (m_pUnitManager != null)
            {
                UnitMgrLib._EUnitMode eMode;
                UnitMgrLib._ELengthUnit eUnit;
                ushort usDigits;
                m_pUnitManager.GetUnitMode(out eMode);
                m_pUnitManager.GetLengthUnit(out eUnit);
                m_pUnitManager.GetFractalDigits(out usDigits);
                // Assigning through the properties rather than the fields raises a notification
                // for each of the two selections.
                SelectedUnitMode = (int)eMode;
                SelectedUnit = (int)eUnit;
                // The precision has no property of its own, so the page picks it up from the
                // GetUserSettings notification at the end of this method.
                m_UserSettings.UnitPrecision = usDigits;
            }
            // The page's beam settings: parallel printing with all beams (GetChannelParameters.MultiBeam).
            ReadChannelSettingsFromDevice(true);
            OnPropertyChanged("GetUserSettings");
        }

        public void WriteUserSettingsToDevice()
        {
            if (m_pUnitManager != null)
            {
                // The unit mode and length unit are sent back as the enums the unit manager uses,
                // cast from the int values the page bound.
                m_pUnitManager.SetUnitMode((UnitMgrLib._EUnitMode)SelectedUnitMode, 1);
                m_pUnitManager.SetLengthUnit((UnitMgrLib._ELengthUnit)SelectedUnit, 1);
            }
            // Multi-beam printing goes through IOutputHead, using the m_ChannelParameters filled
            // by the ReadChannelSettingsFromDevice call inside ReadUserSettingsFromDevice.
            if (m_pCAMDevice is IOutputHead pOutputHead)
            {
                pOutputHead.SetMultiBeam(B(m_ChannelParameters.MultiBeam), m_ChannelParameters.SingleBeamChannel);
            }
            // Reading back updates the selections and also re-reads the channel parameters, so the
            // beam switch shows the device's value.
            ReadUserSettingsFromDevice();
        }

        /// <summary>
        /// Index of a Windows language (primary language id of the LANGID) in the languages the
        /// text manager offers; English when it offers none of them.
        /// </summary>
        private static int GetLanguageIndex(UInt16 u_usLanguageId, UInt16 u_usLocaleId)
        {
            // Each entry's position in this array is the index returned to the caller, so
            // reordering the entries changes which index each language gets.
            ushort[] ausPrimaryLanguages = { 0x09, 0x07, 0x0C, 0x0A, 0x10, 0x19, 0x04, 0x11 };
            // Masking with 0x3FF keeps the low ten bits of the LANGID, which hold the primary
            // language. For example, 0x0407 & 0x3FF gives 0x007, found at index 1, and 0x0809
            // gives 0x009, found at index 0.
            int inIndex = Array.IndexOf(ausPrimaryLanguages, (ushort)(u_usLanguageId & 0x3FF));
            // Array.IndexOf returns -1 for a primary language not in the array; that case maps to
            // index 0.
            return inIndex < 0 ? 0 : inIndex;
        }
        #endregion user settings

        #region self calibration
        /// <summary>
        /// The channel number is 1-based and clamped between 1 and the channel count. With 4
        /// channels, 7 becomes 4 and 0 becomes 1. With a channel count of 0, the upper bound is
        /// raised to 1, so the result is 1.
        /// </summary>
        public int SelfCalibChannelNr
        {
            get { return m_SelfCalibParams.ChannelNr; }
            set
            {
                m_SelfCalibParams.ChannelNr = Math.Max(1, Math.Min(value, Math.Max(1, (int)m_ChannelParameters.NrOfChannels)));
                OnPropertyChanged("SelfCalibChannelNr");
                // SelfCalibDesiredValue is indexed by this channel, so it is notified as well,
                // which lets the page show the new channel's value.
                OnPropertyChanged("SelfCalibDesiredValue");
            }
        }

        public int SelfCalibSingleShotChannelNr
        {
            get { return m_SelfCalibParams.ChannelNrSingleShot; }
            set
            {
                // Same clamp as SelfCalibChannelNr. With 4 channels, 5 becomes 4 and -2 becomes 1.
                m_SelfCalibParams.ChannelNrSingleShot = Math.Max(1, Math.Min(value, Math.Max(1, (int)m_ChannelParameters.NrOfChannels)));
                OnPropertyChanged("SelfCalibSingleShotChannelNr");
            }
        }

        public double SelfCalibControlValueSingleShot
        {
            get { return m_SelfCalibParams.ControlValueSingleShot; }
            set
            {
                // The single-shot control value is a percentage clamped to 0..100. For example,
                // 120 becomes 100 and -5 becomes 0.
                m_SelfCalibParams.ControlValueSingleShot = Math.Max(0, Math.Min(value, 100));
                OnPropertyChanged("SelfCalibControlValueSingleShot");
            }
        }

        public double SelfCalibControlValue
        {
            // Read-only: the page shows this value but has no setter to change it.
            get { return m_SelfCalibParams.ControlValue; }
        }

        public double SelfCalibDesiredValue
        {
            get
            {
                // Converts the 1-based channel number to an array index. The length check returns
                // 0 while the desired-values array is shorter, for example before
                // ReadSelfCalibDataFromDevice has sized it.
                int inIndex = SelfCalibChannelNr - 1;
                return inIndex < m_SelfCalibParams.DesiredValuesPercent.Length ? m_SelfCalibParams.DesiredValuesPercent[inIndex] : 0;
            }
            set
            {
                int inIndex = SelfCalibChannelNr - 1;
                // An out-of-range index drops the value without error, but the notification is
                // raised anyway, so the page reverts to the getter's 0.
                if (inIndex < m_SelfCalibParams.DesiredValuesPercent.Length)
                {
                    m_SelfCalibParams.DesiredValuesPercent[inIndex] = value;
                }
                OnPropertyChanged("SelfCalibDesiredValue");
            }
        }

        /// <summary>
        /// The shot dialog counts as open while m_SingleShootDlg is set. Both
        /// OnSelfCalibCancelSingleShot and StopSelfCalibAndTimers clear it.
        /// </summary>
        public bool IsSelfCalibShootDlgOpen { get { return m_SingleShootDlg != null; } }
        public bool IsShooting { get { return m_boIsShooting; } }
        public bool IsCalibrationActive { get { return m_boIsCalibrationActive; } }
        public bool IsSensorTestActive { get { return m_boIsSensorTestActive; } }

        /// <summary>
        /// Self calibration parameters and the desired and measured value of every channel.
        /// </summary>
        public void ReadSelfCalibDataFromDevice(bool u_boParams, bool u_boNotify)
        {
            // Updates m_SelfCalibParams in place rather than replacing it, so existing references
            // see the new values. Without IhybridBase nothing is read, but both notifications are
            // still raised.
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                double dbSensorPos = 0, dbMeasure = 0, dbCooling = 0, dbWarning = 0, dbTolerance = 0, dbFiberLimit = 0;
                int inTimeSince = 0;
                // Seven values come back by position: sensor X position, measure time, cooling
                // time, service warning level, tolerance, seconds since the last measurement, and
                // fiber limit.
                pHybrid.GetSelfCalibrationParams(ref dbSensorPos, ref dbMeasure, ref dbCooling, ref dbWarning, ref dbTolerance, ref inTimeSince, ref dbFiberLimit);
                m_SelfCalibParams.SensorPosX = dbSensorPos;
                m_SelfCalibParams.MeasureTimeMSec = dbMeasure;
                m_SelfCalibParams.CoolingTimeMSec = dbCooling;
                m_SelfCalibParams.ServiceWarningLevel = dbWarning;
                m_SelfCalibParams.TolerancePercent = dbTolerance;
                m_SelfCalibParams.TimeSinceLastMeasurementSec = inTimeSince;
                m_SelfCalibParams.FiberLimitCtrlValuePercent = dbFiberLimit;
                // SelfCalibrated is derived from the time since the last measurement: a negative
                // value gives false, and 0 or more gives true.
                m_SelfCalibParams.SelfCalibrated = inTimeSince >= 0;

                // The channel count is refreshed first so both arrays match the device's current
                // channels. This read raises its own GetChannelParameters notification.
                ReadChannelSettingsFromDevice(false);
                // At least one element is used, so the arrays are never empty. For example, 3
                // channels give arrays of length 3 queried at indices 0, 1 and 2; 0 channels still
                // query index 0.
                uint uiChannels = Math.Max(1, m_ChannelParameters.NrOfChannels);
                double[] adbDesired = new double[uiChannels];
                double[] adbMeasured = new double[uiChannels];
                for (uint ui = 0; ui < uiChannels; ui++)
                {
                    // Passing the array elements by ref lets the device write straight into the
                    // new arrays.
                    pHybrid.GetSelfCalibrationParamsForChannel(ui, ref adbDesired[ui], ref adbMeasured[ui]);
                }
                // The arrays are replaced rather than filled in place, which is why
                // SelfCalibDesiredValue is notified below.
                m_SelfCalibParams.DesiredValuesPercent = adbDesired;
                m_SelfCalibParams.MeasuredValuesPercent = adbMeasured;
            }
            OnPropertyChanged("GetSelfCalibParams");
            OnPropertyChanged("SelfCalibDesiredValue");
        }

        public void WriteSelfCalibParamsToDevice(bool u_boReadBack)
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                CSelfCalibParams p = m_SelfCalibParams;
                // Only five values go back. The time since the last measurement and the fiber
                // limit are read-only on this page.
                pHybrid.SetSelfCalibrationParams(p.SensorPosX, p.MeasureTimeMSec, p.CoolingTimeMSec, p.ServiceWarningLevel, p.TolerancePercent);
                // The loop runs over the desired-values array from the last read, not over the
                // current channel count, so each channel written is one that was read.
                for (uint ui = 0; ui < p.DesiredValuesPercent.Length; ui++)
                {
                    // A negative control value leaves the channel's control value as it is.
                    pHybrid.SetSelfCalibrationParamsForChannel(ui, p.DesiredValuesPercent[ui], -1);
                }
            }
            if (u_boReadBack)
            {
                ReadSelfCalibDataFromDevice(true, true);
            }
        }

        /// <summary>
        /// The shot window's countdown ended: the device shoots once on the chosen channel.
        /// </summary>
        private void OnSelfCalibSetSingleShot()
        {
            // The shooting flag is raised and notified before the device call. It stays true
            // afterwards until OnSelfCalibCancelSingleShot or StopSelfCalibAndTimers clears it.
            m_boIsShooting = true;
            OnPropertyChanged("IsShooting");
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // Passes the enum's zero power value and converts the 1-based channel number to an
                // index (channel 1 becomes 0), along with the control value and the shooting time.
                pHybrid.SetSingleShot(default(_ESingleShotPower), m_SelfCalibParams.ControlValueSingleShot,
                    (uint)(m_SelfCalibParams.ChannelNrSingleShot - 1), m_SelfCalibParams.ShootingTime);
                double dbValue;
                // The external sensor is read as soon as SetSingleShot returns, and that reading
                // becomes the single-shot measured value.
                pHybrid.GetExternalSensorValue(out dbValue);
                m_SelfCalibParams.MeasuredValueSingleShot = dbValue;
                OnPropertyChanged("GetSelfCalibParams");
            }
        }

        /// <summary>
        /// Cancels any shot at the device, then clears the shooting flag and the dialog reference
        /// and notifies both, so the page leaves the shot state even without IhybridBase.
        /// </summary>
        private void OnSelfCalibCancelSingleShot()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.CancelSingleShot();
            }
            m_boIsShooting = false;
            m_SingleShootDlg = null;
            OnPropertyChanged("IsShooting");
            OnPropertyChanged("IsSelfCalibShootDlgOpen");
        }

        /// <summary>
        /// The shot window's countdown ended: the laser's shutter opens; false (the device has no
        /// shutter) cancels the shot.
        /// </summary>
        private bool OnSelfCalibShutterOpen()
        {
            // Only a device with IModulatedLaser has a shutter to open. For any other device the
            // false return makes the caller cancel the shot.
            if (m_pCAMDevice is IModulatedLaser pModulatedLaser)
            {
                pModulatedLaser.SetShutter(B(true));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Leaving the self calibration: a running calibration or sensor test is stopped, the shot
        /// window closed and the page timers stopped.
        /// </summary>
        public void StopSelfCalibAndTimers()
        {
            // The stop call goes to the device only while a calibration or sensor test is flagged.
            // The flags below are cleared in every case.
            if ((m_boIsCalibrationActive || m_boIsSensorTestActive) && m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.StopSelfCalibrationOrSensorTest();
            }
            m_boIsCalibrationActive = false;
            m_boIsSensorTestActive = false;
            if (m_SingleShootDlg != null)
            {
                // Here the dialog window is closed before the reference is dropped, whereas
                // OnSelfCalibCancelSingleShot only drops the reference.
                m_SingleShootDlg.Close();
                m_SingleShootDlg = null;
            }
            m_boIsShooting = false;
            // Both stop methods do nothing when their timer is not running, so this can be called
            // whether or not those pages were opened.
            StopLaserStatusSPSTimer();
            // Passing false stops the info service timer without re-reading the info service
            // values.
            StopLoggingServiceTimer(false);
        }

        /// <summary>
        /// ITestSelfCalibrationSensorDlgCB: the user aborted the power sensor test.
        /// </summary>
        public void AbortPowerSensorTest()
        {
            // Stops the test at the device and clears the sensor test flag; the notification lets
            // the page leave its test state.
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.StopSelfCalibrationOrSensorTest();
            }
            m_boIsSensorTestActive = false;
            OnPropertyChanged("IsSensorTestActive");
        }
        #endregion self calibration

        #region policies
        /// <summary>
        /// The policy flags of the device (EPolicyFlags) and whether any are defined.
        /// </summary>
        public void ReadPolicySettingsFromDevice(bool u_boNotify)
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // The policies arrive as a 64-bit flag mask, a data struct and a defined flag.
                // They are stored in the existing m_PolicySettings instance.
                ulong ui64Policies = 0;
                _SimplePolicyDataStruct policyData = new _SimplePolicyDataStruct();
                sbyte boDefined = 0;
                pHybrid.GetPolicies(ref ui64Policies, ref policyData, ref boDefined);
                m_PolicySettings.Policies = ui64Policies;
                m_PolicySettings.PolicyData = policyData;
                m_PolicySettings.PoliciesDefined = boDefined != 0;
            }
            OnPropertyChanged("GetPolicySettings");
        }

        /// <summary>
        /// Writes the policies; the arranger and the menu follow the change.
        /// </summary>
        public void WritePolicySettingsToDevice(bool u_boReadBack)
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // All three parts go back together, with the defined flag converted to 0/1.
                pHybrid.SetPolicies(m_PolicySettings.Policies, m_PolicySettings.PolicyData, B(m_PolicySettings.PoliciesDefined));
            }
            if (u_boReadBack)
            {
                ReadPolicySettingsFromDevice(true);
            }
            // Both notifications are raised after every call, whether or not the device was
            // written or read back.
            NotifyPolicyChanged();
            NotifyRebuildMenu();
        }
        #endregion policies

        #region auto power on
        /// <summary>
        /// The next activated weekday of the power-on schedule, from today on (today itself only
        /// while its time is still ahead). Weekday: 0 Monday .. 6 Sunday.
        /// </summary>
        private DateTime GetNextPowerOn(_StructPowerOn u_PowerOnDetails, out int u_inWeekday, out uint u_uiHour, out uint u_uiMinute)
        {
            // The array runs from Monday to Sunday, so an array index equals the weekday number
            // this method returns (0 for Monday through 6 for Sunday).
            _StructPowerOnDay[] aDays = { u_PowerOnDetails.Mon, u_PowerOnDetails.Tue, u_PowerOnDetails.Wed, u_PowerOnDetails.Thu,
                                          u_PowerOnDetails.Fri, u_PowerOnDetails.Sat, u_PowerOnDetails.Sun };
            DateTime now = DateTime.Now;
            // DayOfWeek counts from Sunday as 0; adding 6 and taking modulo 7 shifts Monday to 0.
            // Monday (1) becomes 0, Wednesday (3) becomes 2, Sunday (0) becomes 6.
            int inToday = ((int)now.DayOfWeek + 6) % 7;
            u_uiHour = 0;
            u_uiMinute = 0;
            // The offsets start at 1, so the first day checked is tomorrow and the last (offset 7)
            // is today's weekday one week ahead. For example, on Wednesday (2) with only Monday
            // activated, offset 5 gives (2+5)%7 = 0.
            for (int inDays = 1; inDays <= 7; inDays++)
            {
                int inDay = (inToday + inDays) % 7;
                if (aDays[inDay].boIsActivated != 0)
                {
                    u_inWeekday = inDay;
                    // u_uiHour and u_uiMinute are still 0 at this point, so the date returned is
                    // the start of that day, the given number of days after today.
                    return now.Date.AddDays(inDays).AddHours(u_uiHour).AddMinutes(u_uiMinute);
                }
            }
            // With no activated day, the weekday is -1 and DateTime.MaxValue is returned, so any
            // comparison treats the next power-on as unreachable.
            u_inWeekday = -1;
            return DateTime.MaxValue;
        }
        #endregion auto power on

        #region retainer
        /// <summary>
        /// Screen offsets of the variable retainer: its left and right end ring widths.
        /// </summary>
        private void GetVariableRetainerScreenOffsets(out double u_dbOffsetLeft, out double u_dbOffsetRight)
        {
            // Both outputs start at 0, and they stay 0 for a device without IhybridBase.
            u_dbOffsetLeft = 0;
            u_dbOffsetRight = 0;
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.GetVariableRetainerSize(ref u_dbOffsetLeft, ref u_dbOffsetRight);
            }
        }

        /// <summary>
        /// Settings of a retainer, read once from the device; null for a retainer number below 1.
        /// </summary>
        public CRetainerSettings GetRetainerSettings(int u_inRetainerNr)
        {
            // Retainer numbers are 1-based, so 0 and negative numbers return null without touching
            // the device or the cache.
            if (u_inRetainerNr < 1)
            {
                return null;
            }
            CRetainerSettings settings;
            // The first request for a number reads the device and caches the result. Later
            // requests return that same instance, so edits to it change the cache;
            // GetRetainerSettingsCopy exists for editing.
            if (!m_RetainerSettings.TryGetValue(u_inRetainerNr, out settings))
            {
                settings = ReadRetainerSettings(u_inRetainerNr);
                m_RetainerSettings[u_inRetainerNr] = settings;
            }
            return settings;
        }

        public CRetainerSettings GetRetainerSettingsCopy(int u_inRetainerNr)
        {
            CRetainerSettings settings = GetRetainerSettings(u_inRetainerNr);
            // Hands back a copy, so edits leave the cached settings untouched; a null result
            // passes through unchanged.
            return settings != null ? settings.Copy() : null;
        }

        private CRetainerSettings ReadRetainerSettings(int u_inRetainerNr)
        {
            // A new settings object is filled on each call; this method does not use the cache, so
            // callers decide whether to store it.
            CRetainerSettings settings = new CRetainerSettings();
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // Constructing CFixingParameters makes the single GetFixingParameters call, and
                // the fields below are picked from it.
                CFixingParameters f = new CFixingParameters(pHybrid, u_inRetainerNr);
                settings.MinCircumference = f.RepeatMin;
                settings.MaxCircumference = f.RepeatMax;
                settings.MinScreenLength = f.LengthMin;
                settings.MaxScreenLength = f.LengthMax;
                settings.IsFixedCircumference = f.FixCircum != 0;
                settings.IsFixedScreenLength = f.FixLength != 0;
                // The fixed screen length takes the maximum screen length from the fixing
                // parameters.
                settings.FixedScreenLength = f.LengthMax;
                settings.SupportsStripping = f.Stripping != 0;
                // Width of the retainer's variable (right) part; 0 without a variable retainer.
                settings.VariableRetainerSize = f.VarSize != 0 ? f.RightWidth : 0;
                _EPrintformMeasurementMode eMode = _EPrintformMeasurementMode.PrintformMeasurementMode_None;
                sbyte boAutoFocus = 0;
                // The auto focus flag is read here but not stored. WriteRetainerSettingsToDevice
                // reads it again and passes it back.
                pHybrid.IsPrintformMeasuringAllowedForRetainer(u_inRetainerNr, ref eMode, ref boAutoFocus);
                // The mode is converted through int between two enum types of the same name, which
                // relies on both defining the same numeric values.
                settings.MeasurementPrintFormMode = (CAMInterOpLib._EPrintformMeasurementMode)(int)eMode;

                settings.BlowUpMode = f.BlowUp;
                settings.FocusDifferenceMode = f.Focus;
                settings.SupportsVariableRetainerSize = f.VarSize != 0;
                settings.UseLeftCenterDisc = f.LeftDisc != 0;
                settings.UseRightCenterDisc = f.RightDisc != 0;
                settings.AllowHeadDiscMoveOver = f.MoveOver != 0;
                settings.ProtectCrashSensor = f.ProtectCrashSensor;
                settings.RightRetainerWidthMM = f.RightWidth;
                settings.RightRetainerWidthForDiscMM = f.RightWidthDisc;
                // These scratch variables are shared by all the calls below. Each call overwrites
                // them, and most calls keep only boActive.
                sbyte boActive = 0, boGauge = 0, boRotation = 0;
                uint uiErrorLevel = 0;
                double dbMin = 0, dbMax = 0, dbValue = 0;
                pHybrid.GetFixingVariablePowerRange(u_inRetainerNr, ref boActive, ref dbMin, ref dbMax);
                settings.AdjustPowerRange = boActive != 0;
                settings.AdjustPowerMin = dbMin;
                settings.AdjustPowerMax = dbMax;
                // Gauge, error level and rotation are read but not stored. The write fetches them
                // again so they stay as the device has them.
                pHybrid.GetFixingDrumVacuumParams(u_inRetainerNr, ref boActive, ref boGauge, ref uiErrorLevel, ref boRotation);
                settings.DrumVacuum = boActive != 0;
                pHybrid.GetFixingCentrifugalForceLimitParams(u_inRetainerNr, ref boActive, ref dbMin, ref dbMax, ref dbValue);
                settings.CentrifugalForceLimit = boActive != 0;
                pHybrid.GetFixingDrumClampingBarParams(u_inRetainerNr, ref boActive, ref dbValue);
                settings.DrumClampingBar = boActive != 0;
                pHybrid.GetFixingManualXZeroPosAllowed(u_inRetainerNr, ref boActive);
                settings.ManualXZeroPosAllowed = boActive != 0;
                pHybrid.GetFixingTailstockForceLimitParams(u_inRetainerNr, ref boActive, ref dbMin, ref dbMax);
                settings.TailstockForceSensor = boActive != 0;
                _ERampGeneratorMode eRampMode = default(_ERampGeneratorMode);
                double dbUp = 0, dbDown = 0, dbInitial = 0, dbFinal = 0, dbOFF3 = 0;
                // The ramp generator values are stored in full: switch, mode, up and down times,
                // initial and final rounding, and the OFF3 ramp down time.
                pHybrid.GetFixingInverterRampGeneratorParams(u_inRetainerNr, ref boActive, ref eRampMode, ref dbUp, ref dbDown, ref dbInitial, ref dbFinal, ref dbOFF3);
                settings.RampGenerator = boActive != 0;
                settings.RampMode = eRampMode;
                settings.RampUpTimeSec = dbUp;
                settings.RampDownTimeSec = dbDown;
                settings.RampInitialRoundingSec = dbInitial;
                settings.RampFinalRoundingSec = dbFinal;
                settings.OFF3RampDownSec = dbOFF3;
            }
            // The enable flag comes through a separate interface. Devices without it leave
            // IsEnabled at the default of the new settings object.
            if (m_pCAMDevice is IChangableFixingSystem pFixingSystem)
            {
                sbyte boEnable;
                pFixingSystem.GetFixingEnableFromID(u_inRetainerNr, out boEnable);
                settings.IsEnabled = boEnable != 0;
            }
            return settings;
        }

        /// <summary>
        /// A retainer's fixing parameters in the order IhybridBase.Get/SetFixingParameters pass them.
        /// </summary>
        private class CFixingParameters
        {
            /// <summary>
            /// The fields are public so they can be passed by ref to the device call. Their
            /// declaration order does not matter, but their order in the two calls below must match
            /// the interface.
            /// </summary>
            public double RepeatMin, RepeatMax, LengthMin, LengthMax, From, To, FocusDiff;
            /// <summary>
            /// These initial enum values only give the ref arguments a definite value; the
            /// constructor's call overwrites them.
            /// </summary>
            public _EBlowUpMode BlowUp = _EBlowUpMode.BlowUpMode_Never;
            public _EFocusDifferenceMode Focus = _EFocusDifferenceMode.FocusDifferenceMode_None;
            public sbyte Stripping, CenterDisc, VarSize, LeftDisc, RightDisc, MoveOver, FixCircum, FixLength;
            public double Power0, Power1, Power2, Suction, HomeStart, RightWidth, RightWidthDisc, MaxRPM, ReducedLeft, ReducedRight;
            public int ProtectCrashSensor;
            public uint Encoder0Offset;

            /// <summary>
            /// The constructor performs the device read, so each new instance holds the retainer's
            /// current parameters.
            /// </summary>
            public CFixingParameters(IhybridBase u_pHybrid, int u_inRetainerNr)
            {
                u_pHybrid.GetFixingParameters(u_inRetainerNr, ref RepeatMin, ref RepeatMax, ref LengthMin, ref LengthMax,
                    ref BlowUp, ref From, ref To, ref Focus, ref FocusDiff, ref Stripping, ref CenterDisc,
                    ref Power0, ref Power1, ref Power2, ref Suction, ref HomeStart, ref RightWidth, ref RightWidthDisc, ref MaxRPM,
                    ref VarSize, ref LeftDisc, ref RightDisc, ref MoveOver, ref ReducedLeft, ref ReducedRight,
                    ref ProtectCrashSensor, ref FixCircum, ref FixLength, ref Encoder0Offset);
            }

            /// <summary>
            /// Sends every field back in the same order the constructor read them, including any
            /// field a caller changed in between.
            /// </summary>
            public void Write(IhybridBase u_pHybrid, int u_inRetainerNr)
            {
                u_pHybrid.SetFixingParameters(u_inRetainerNr, RepeatMin, RepeatMax, LengthMin, LengthMax, BlowUp, From, To, Focus, FocusDiff, Stripping, CenterDisc,
                    Power0, Power1, Power2, Suction, HomeStart, RightWidth, RightWidthDisc, MaxRPM, VarSize, LeftDisc, RightDisc, MoveOver, ReducedLeft, ReducedRight,
                    ProtectCrashSensor, FixCircum, FixLength, Encoder0Offset);
            }
        }

        /// <summary>
        /// The retainer the retainer page shows; choosing another keeps the shown one's changes.
        /// </summary>
        public int RetainerNr
        {
            // The retainer number shown by the retainer page; WriteRetainerSettingsToDevice and
            // ReadRetainerPageSettings both use it.
            get { return m_inRetainerNr; }
            set
            {
                // Choosing the same number again does nothing, so no write or read happens.
                if (m_inRetainerNr != value)
                {
                    // The write must come before the assignment because
                    // WriteRetainerSettingsToDevice uses m_inRetainerNr. Swapping the lines would
                    // store the old retainer's edits under the new number.
                    WriteRetainerSettingsToDevice();
                    m_inRetainerNr = value;
                    OnPropertyChanged("RetainerNr");
                    // Loads the newly chosen retainer's settings from the device into the page.
                    ReadRetainerPageSettings();
                }
            }
        }

        /// <summary>
        /// The page edits this object directly; WriteRetainerSettingsToDevice sends its values and
        /// then replaces it with a fresh read.
        /// </summary>
        public CRetainerSettings GetRetainerPageSettings { get { return m_RetainerPageSettings; } }

        private void ReadRetainerPageSettings()
        {
            // The page settings come straight from the device through ReadRetainerSettings,
            // bypassing the cache that GetRetainerSettings keeps.
            m_RetainerPageSettings = ReadRetainerSettings(m_inRetainerNr);
            OnPropertyChanged("GetRetainerPageSettings");
        }

        /// <summary>
        /// Writes the retainer page's values of the shown retainer; the other values of each call
        /// stay as the device has them. The retainer's settings are read again.
        /// </summary>
        public void WriteRetainerSettingsToDevice()
        {
            // The page object and the number are taken once at the start. A null page object
            // returns before any device call and before the cache is touched.
            CRetainerSettings s = m_RetainerPageSettings;
            int inNr = m_inRetainerNr;
            if (s == null)
            {
                return;
            }
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // A fresh read supplies every value the page does not edit, so those values go
                // back exactly as the device has them.
                CFixingParameters f = new CFixingParameters(pHybrid, inNr);
                // Page values replace blow-up mode, focus difference mode, variable size, the two
                // centre discs, head-disc move-over, crash sensor protection and the two fixed
                // flags. The circumference and length limits go back as read, not from the page.
                pHybrid.SetFixingParameters(inNr, f.RepeatMin, f.RepeatMax, f.LengthMin, f.LengthMax, s.BlowUpMode, f.From, f.To, s.FocusDifferenceMode, f.FocusDiff,
                    f.Stripping, f.CenterDisc, f.Power0, f.Power1, f.Power2, f.Suction, f.HomeStart, f.RightWidth, f.RightWidthDisc, f.MaxRPM,
                    B(s.SupportsVariableRetainerSize), B(s.UseLeftCenterDisc), B(s.UseRightCenterDisc), B(s.AllowHeadDiscMoveOver), f.ReducedLeft, f.ReducedRight,
                    s.ProtectCrashSensor, B(s.IsFixedCircumference), B(s.IsFixedScreenLength), f.Encoder0Offset);

                _EPrintformMeasurementMode eMode = _EPrintformMeasurementMode.PrintformMeasurementMode_None;
                sbyte boActive = 0, boAutoFocus = 0, boGauge = 0, boRotation = 0;
                uint uiErrorLevel = 0;
                double db1 = 0, db2 = 0, db3 = 0;
                // The current mode is fetched only for its auto focus flag, which is passed back
                // unchanged alongside the page's mode.
                pHybrid.IsPrintformMeasuringAllowedForRetainer(inNr, ref eMode, ref boAutoFocus);
                pHybrid.SetPrintformMeasuringAllowedForRetainer(inNr, (_EPrintformMeasurementMode)(int)s.MeasurementPrintFormMode, boAutoFocus);
                pHybrid.SetFixingVariablePowerRange(inNr, B(s.AdjustPowerRange), s.AdjustPowerMin, s.AdjustPowerMax);
                // From here on, each feature follows the get-then-set pattern: only the switch
                // comes from the page, and the other values return as the device reported them.
                pHybrid.GetFixingDrumVacuumParams(inNr, ref boActive, ref boGauge, ref uiErrorLevel, ref boRotation);
                pHybrid.SetFixingDrumVacuumParams(inNr, B(s.DrumVacuum), boGauge, uiErrorLevel, boRotation);
                pHybrid.GetFixingCentrifugalForceLimitParams(inNr, ref boActive, ref db1, ref db2, ref db3);
                pHybrid.SetFixingCentrifugalForceLimitParams(inNr, B(s.CentrifugalForceLimit), db1, db2, db3);
                pHybrid.GetFixingDrumClampingBarParams(inNr, ref boActive, ref db1);
                pHybrid.SetFixingDrumClampingBarParams(inNr, B(s.DrumClampingBar), db1);
                // The manual X zero position is a single flag, so it is set directly without a
                // prior get.
                pHybrid.SetFixingManualXZeroPosAllowed(inNr, B(s.ManualXZeroPosAllowed));
                pHybrid.GetFixingTailstockForceLimitParams(inNr, ref boActive, ref db1, ref db2);
                pHybrid.SetFixingTailstockForceLimitParams(inNr, B(s.TailstockForceSensor), db1, db2);
                // The ramp generator values all come from the page, so no get precedes this set.
                pHybrid.SetFixingInverterRampGeneratorParams(inNr, B(s.RampGenerator), s.RampMode, s.RampUpTimeSec, s.RampDownTimeSec,
                    s.RampInitialRoundingSec, s.RampFinalRoundingSec, s.OFF3RampDownSec);
            }
            if (m_pCAMDevice is IChangableFixingSystem pFixingSystem)
            {
                pFixingSystem.SetFixingEnableFromID(inNr, B(s.IsEnabled));
            }
            // Removing the cache entry makes the next GetRetainerSettings call read this
            // retainer's new values from the device.
            m_RetainerSettings.Remove(inNr);
            ReadRetainerPageSettings();
        }

        /// <summary>
        /// Drops the retainer settings read so far; with u_boReadCurrent the retainer parameters of
        /// the device (head distances) are read again.
        /// </summary>
        public void ReadRetainerSettingsFromDevice(bool u_boReadCurrent, bool u_boNotify)
        {
            // The whole cache is cleared on every call, so every retainer is read from the device
            // again when next requested.
            m_RetainerSettings.Clear();
            if (u_boReadCurrent && m_pCAMDevice is IhybridBase pHybrid)
            {
                double dbLeft = 0, dbRight = 0, dbCrash = 0, dbBeam = 0, dbLeftHead = 0, dbRightHead = 0;
                // Of the six head distances, only the two roller positions, the crash sensor
                // distance and the beam offset are kept. The two head values are read but dropped.
                pHybrid.GetHeadDistances(ref dbLeft, ref dbRight, ref dbCrash, ref dbBeam, ref dbLeftHead, ref dbRightHead, _EHeadSize.HeadSize_Original);
                m_RetainerParameters = new CRetainerParameters
                {
                    LeftRoller = dbLeft, RightRoller = dbRight, TailStock_CrashSensorDistance = dbCrash, BeamToRetainerRefPos = dbBeam
                };
            }
            OnPropertyChanged("GetRetainerParameters");
            // The page settings are read again even when u_boReadCurrent is false.
            ReadRetainerPageSettings();
        }
        #endregion retainer

        #region variable retainer lists
        public void GetVariableRetainerList(ref ObservableCollection<RetainerSizeItem> u_List)
        {
            // The list is cleared and refilled in device order, so an item's list index equals the
            // index the device uses in SetEndRingByNr and RemoveEndRing.
            u_List.Clear();
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                ushort usCount;
                pHybrid.GetNrOfEndRings(out usCount);
                for (ushort us = 0; us < usCount; us++)
                {
                    string strName;
                    double dbLeft, dbRight, dbLength;
                    sbyte boEditable;
                    pHybrid.GetEndRingByNr(us, out strName, out dbLeft, out dbRight, out dbLength, out boEditable);
                    // The editable flag from the device becomes the item's EditablePrintLength.
                    u_List.Add(new RetainerSizeItem(strName, dbLeft, dbRight, dbLength, boEditable != 0));
                }
            }
        }

        public void GetVariableRetainerEndRingByNr(ushort u_usNr, out string u_strName, out double u_dbLeftWidth, out double u_dbRightWidth, out double u_dbLength, out sbyte u_boCanBeRotated)
        {
            // All outputs get defaults first because out parameters must be assigned on every
            // path, including when the device lacks IhybridBase.
            u_strName = ""; u_dbLeftWidth = 0; u_dbRightWidth = 0; u_dbLength = 0; u_boCanBeRotated = 0;
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.GetEndRingByNr(u_usNr, out u_strName, out u_dbLeftWidth, out u_dbRightWidth, out u_dbLength, out u_boCanBeRotated);
            }
        }

        public void AddVariableRetainerItem(RetainerSizeItem u_Item, bool u_boNotify)
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // Appends the ring at the end of the device's list; existing rings are not checked
                // for duplicates.
                pHybrid.AppendEndRing(u_Item.Name, u_Item.LeftWidth, u_Item.RightWidth, u_Item.PrintLength, B(u_Item.EditablePrintLength));
            }
        }

        public void ModifyVariableRetainerItem(RetainerSizeItem u_OldItem, RetainerSizeItem u_NewItem)
        {
            // The device addresses rings by index, so the old item is located in a fresh device
            // list first. If it is not found (-1), nothing is changed.
            int inIndex = IndexOfEndRing(u_OldItem);
            if (inIndex >= 0 && m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.SetEndRingByNr((ushort)inIndex, u_NewItem.Name, u_NewItem.LeftWidth, u_NewItem.RightWidth, u_NewItem.PrintLength, B(u_NewItem.EditablePrintLength));
            }
        }

        public void RemoveVariableRetainerItem(RetainerSizeItem u_Item)
        {
            // Same lookup as ModifyVariableRetainerItem; an item not found on the device leaves
            // the list unchanged.
            int inIndex = IndexOfEndRing(u_Item);
            if (inIndex >= 0 && m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.RemoveEndRing((ushort)inIndex);
            }
        }

        private int IndexOfEndRing(RetainerSizeItem u_Item)
        {
            // A throwaway list is filled from the device on each call, so the index reflects the
            // device's current order.
            ObservableCollection<RetainerSizeItem> list = new ObservableCollection<RetainerSizeItem>();
            GetVariableRetainerList(ref list);
            for (int i = 0; i < list.Count; i++)
            {
                // Returns the first match by EqualsTo, so when two rings compare equal, the first
                // one is always the one modified or removed.
                if (list[i].EqualsTo(u_Item))
                {
                    return i;
                }
            }
            return -1;
        }

        public void GetVariableRetainerCircumferenceList(ref ObservableCollection<CircumferenceItem> u_List)
        {
            // Same scheme as the end ring list: cleared, then filled in device order so that list
            // indices are device indices.
            u_List.Clear();
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                ushort usCount;
                pHybrid.GetNrOfCircums(out usCount);
                for (ushort us = 0; us < usCount; us++)
                {
                    string strName;
                    double dbCircum;
                    pHybrid.GetCircumByNr(us, out strName, out dbCircum);
                    u_List.Add(new CircumferenceItem(strName, dbCircum));
                }
            }
        }

        public void GetVariableRetainerCircumferenceByNr(ushort u_usNr, out string u_strName, out double u_dbCircumference)
        {
            // Defaults are set first so the outs are assigned when the device lacks IhybridBase.
            u_strName = "";
            u_dbCircumference = 0;
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.GetCircumByNr(u_usNr, out u_strName, out u_dbCircumference);
            }
        }

        public void AddVariableRetainerCircumferenceItem(CircumferenceItem u_Item, bool u_boNotify)
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // Appends at the end of the device's circumference list.
                pHybrid.AppendCircum(u_Item.Name, u_Item.Circumference);
            }
        }

        public void ModifyVariableRetainerCircumferenceItem(CircumferenceItem u_OldItem, CircumferenceItem u_NewItem)
        {
            // Looks up the old item's device index in a fresh read; -1 skips the change.
            int inIndex = IndexOfCircumference(u_OldItem);
            if (inIndex >= 0 && m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.SetCircumByNr((ushort)inIndex, u_NewItem.Name, u_NewItem.Circumference);
            }
        }

        public void RemoveVariableRetainerCircumferenceItem(CircumferenceItem u_Item)
        {
            int inIndex = IndexOfCircumference(u_Item);
            if (inIndex >= 0 && m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.RemoveCircum((ushort)inIndex);
            }
        }

        /// <summary>
        /// Like IndexOfEndRing, this returns the first circumference that compares equal, or -1.
        /// </summary>
        private int IndexOfCircumference(CircumferenceItem u_Item)
        {
            ObservableCollection<CircumferenceItem> list = new ObservableCollection<CircumferenceItem>();
            GetVariableRetainerCircumferenceList(ref list);
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i].EqualsTo(u_Item))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// End rings to and from a text file the user picks: one "name;left;right;length;editable"
        /// line each.
        /// </summary>
        public void ExportVariableRetainerList()
        {
            // A cancelled dialog returns null, and the export then ends without creating a file.
            string strFile = SelectListFile(false, ".rtl");
            if (strFile == null)
            {
                return;
            }
            ObservableCollection<RetainerSizeItem> list = new ObservableCollection<RetainerSizeItem>();
            GetVariableRetainerList(ref list);
            // StreamWriter creates the file or overwrites an existing one, and the using block
            // closes it even if a write throws.
            using (StreamWriter writer = new StreamWriter(strFile))
            {
                foreach (RetainerSizeItem item in list)
                {
                    // The numbers go through D, so the decimal separator is always a point. A ring
                    // with widths 12.5 and 30, length 400 and an editable length is written as
                    // "Name;12.5;30;400;1".
                    writer.WriteLine(string.Join(";", item.Name, D(item.LeftWidth), D(item.RightWidth), D(item.PrintLength), item.EditablePrintLength ? "1" : "0"));
                }
            }
        }

        public void ImportVariableRetainerList()
        {
            // A cancelled dialog returns null and the import ends without touching the device.
            string strFile = SelectListFile(true, ".rtl");
            if (strFile == null)
            {
                return;
            }
            foreach (string strLine in File.ReadAllLines(strFile))
            {
                // A line is split on every semicolon, and only lines with exactly five fields are
                // imported; any other line is skipped.
                string[] astr = strLine.Split(';');
                if (astr.Length == 5)
                {
                    // Each ring is appended to the device without clearing the existing ones, so
                    // importing the same file twice gives each ring twice. A non-numeric field
                    // makes P throw, and rings appended before that line stay on the device.
                    AddVariableRetainerItem(new RetainerSizeItem(astr[0], P(astr[1]), P(astr[2]), P(astr[3]), astr[4] == "1"), false);
                }
            }
        }

        public void ExportVariableRetainerCircumferenceList()
        {
            // Same flow as ExportVariableRetainerList, with two fields per line: name and
            // circumference.
            string strFile = SelectListFile(false, ".ccl");
            if (strFile == null)
            {
                return;
            }
            ObservableCollection<CircumferenceItem> list = new ObservableCollection<CircumferenceItem>();
            GetVariableRetainerCircumferenceList(ref list);
            using (StreamWriter writer = new StreamWriter(strFile))
            {
                foreach (CircumferenceItem item in list)
                {
                    // For example, a circumference of 640.5 is written as "Name;640.5".
                    writer.WriteLine(string.Join(";", item.Name, D(item.Circumference)));
                }
            }
        }

        public void ImportVariableRetainerCircumferenceList()
        {
            string strFile = SelectListFile(true, ".ccl");
            if (strFile == null)
            {
                return;
            }
            foreach (string strLine in File.ReadAllLines(strFile))
            {
                string[] astr = strLine.Split(';');
                // Only lines with exactly two fields are imported; each is appended to the
                // device's list.
                if (astr.Length == 2)
                {
                    AddVariableRetainerCircumferenceItem(new CircumferenceItem(astr[0], P(astr[1])), false);
                }
            }
        }

        private static string D(double u_dbValue)
        {
            // Invariant culture keeps the file format independent of the system's decimal
            // separator: 12.5 is written as "12.5" even where the local format would use a comma.
            return u_dbValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        private static double P(string u_strValue)
        {
            // Parses with the invariant culture to match D, and throws FormatException for text
            // that is not a number.
            return double.Parse(u_strValue, System.Globalization.CultureInfo.InvariantCulture);
        }

        private string SelectListFile(bool u_boOpen, string u_strExtension)
        {
            // The dialog starts in the data directory from the registry module. strDataDir starts
            // empty so it has a value before the call.
            string strDataDir = "";
            RegistryModuleLib.IGeneralSettings pIGenSettings = null;
            try
            {
                ArionGlobals.DllGetArionRegistry(ref pIGenSettings, false);
                pIGenSettings.GetDataDir(out strDataDir);
            }
            finally
            {
                if (pIGenSettings != null)
                {
                    // The COM reference is released in the finally block, so it is released even
                    // when GetDataDir throws.
                    Marshal.ReleaseComObject(pIGenSettings);
                }
            }
            // Only the one extension is offered, and the open/save mode follows u_boOpen; the
            // remaining arguments are fixed dialog options.
            GALDEVIO.Zaldavex.WPFControlLib.SelectFileDialog pSelectFileDlg = new GALDEVIO.Zaldavex.WPFControlLib.SelectFileDialog(
                strDataDir, new string[] { u_strExtension }, u_boOpen, true, false, !u_boOpen, false, 0,
                CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF, GALDEVIO.Zaldavex.WPFControlLib.FileSelectOptions.None, true, false);
            // ShowDialog returns a nullable bool, and "== true" treats both false and null as a
            // cancel, which returns null.
            return pSelectFileDlg.ShowDialog() == true ? pSelectFileDlg.SelectedFileAndExtension : null;
        }
        #endregion variable retainer lists

        #region info service
        public void ReadInfoServiceParameters()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                sbyte boUse = 0;
                pHybrid.GetInfoServiceParams(ref boUse);
                // The info service manager counts as used only when the device reports it and
                // m_boInfoMgtSupport is also set.
                m_InfoServiceSettings.UseInfoServiceManager = boUse != 0 && m_boInfoMgtSupport;
            }
            if (m_pCAMDevice is ICAMOutputDevice pOutputDevice)
            {
                sbyte boSupport = 0, boXMLPerJob = 0;
                string strFolder = "", strFile = "";
                int inDays = 0;
                // Five values come from the output device: support flag, folder, file name, number
                // of logged days, and whether an XML file is written per job.
                pOutputDevice.GetIndustry4_0_Parameter(ref boSupport, ref strFolder, ref strFile, ref inDays, ref boXMLPerJob);
                m_InfoServiceSettings.Industry4_0_Support = boSupport != 0;
                m_InfoServiceSettings.Industry4_0_FolderName = strFolder;
                m_InfoServiceSettings.Industry4_0_FileName = strFile;
                m_InfoServiceSettings.Industry4_0_NrOfLoggedDays = inDays;
                m_InfoServiceSettings.Industry4_0_XMLPerJob = boXMLPerJob != 0;
            }
            // The IoT settings are read from the registry on every call, independent of which
            // device interfaces exist.
            ReadIoTServiceParameters();
            OnPropertyChanged("GetInfoServiceSettings");
        }

        /// <summary>
        /// Writes to the device interfaces and the registry, reads everything back, and then hands
        /// this view model to m_DeviceVM so the IoT service uses the new values.
        /// </summary>
        public void WriteInfoServiceParameters()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.SetInfoServiceParams(B(m_InfoServiceSettings.UseInfoServiceManager));
            }
            if (m_pCAMDevice is ICAMOutputDevice pOutputDevice)
            {
                CInfoServiceSettings s = m_InfoServiceSettings;
                // The folder and file name strings pass through unchanged; only the two flags are
                // converted with B.
                pOutputDevice.SetIndustry4_0_Parameter(B(s.Industry4_0_Support), s.Industry4_0_FolderName, s.Industry4_0_FileName, s.Industry4_0_NrOfLoggedDays, B(s.Industry4_0_XMLPerJob));
            }
            // The registry is written before the read back below, so that read picks up the values
            // just stored.
            WriteIoTServiceParameters();
            ReadInfoServiceParameters();
            // Switched on, the IoT service starts reporting the way the program's start does.
            if (m_DeviceVM != null)
            {
                m_DeviceVM.SetViewModels(this);
            }
        }

        /// <summary>
        /// The IoT reporting (DeviceVM's MQTT client) is the program's own, so its settings are kept
        /// with the program's other settings (ModifyRegistry, the IOT_* values); without a host
        /// name the broker is this machine's.
        /// </summary>
        private void ReadIoTServiceParameters()
        {
            // Each reader or writer creates its own ModifyRegistry instance.
            ModifyRegistry reg = new ModifyRegistry();
            CMQTTServiceInfo iot = m_InfoServiceSettings.IoTServiceParameter;
            // Only the exact text "1" switches the service on; a missing value or any other text
            // gives false.
            m_InfoServiceSettings.IOT_UseService = reg.Read("IOT_UseService") == "1";
            string strHostName = reg.Read("IOT_HostName");
            // An empty or missing host name falls back to "localhost".
            iot.IOT_HostName = string.IsNullOrEmpty(strHostName) ? "localhost" : strHostName;
            iot.IOT_UserName = reg.Read("IOT_UserName");
            // NetworkCredential converts the plain text from the registry into the SecureString
            // the settings object holds.
            iot.IOT_Password = new System.Net.NetworkCredential(string.Empty, reg.Read("IOT_Password")).SecurePassword;
            iot.IOT_ServerCertificateName = reg.Read("IOT_ServerCertificateName") ?? "";
            iot.IOT_ClientCertificateName = reg.Read("IOT_ClientCertificateName");
            iot.IOT_ClientCertificatePassword = new System.Net.NetworkCredential(string.Empty, reg.Read("IOT_ClientCertificatePassword")).SecurePassword;
            // ReadInt falls back to the value iot already holds. For example, a missing or
            // non-numeric "IOT_Port" keeps the current port. All arguments are evaluated before
            // SetIOT_Params runs, so each fallback is the old value.
            iot.SetIOT_Params(ReadInt(reg, "IOT_PublishCycleSec", iot.IOT_PublishCycleSec), ReadInt(reg, "IOT_ProtocolIndex", iot.IOT_ProtocolIndex),
                reg.Read("IOT_UseTLS") == "1", ReadInt(reg, "IOT_Port", iot.IOT_Port), reg.Read("IOT_DemoMode") == "1", reg.Read("IOT_UseJSON") == "1");
        }

        private void WriteIoTServiceParameters()
        {
            ModifyRegistry reg = new ModifyRegistry();
            CMQTTServiceInfo iot = m_InfoServiceSettings.IoTServiceParameter;
            // Flags are stored as "1" or "0", which matches the "== \"1\"" tests in
            // ReadIoTServiceParameters.
            reg.Write("IOT_UseService", m_InfoServiceSettings.IOT_UseService ? "1" : "0");
            // Null strings are stored as empty text. On read, an empty host name comes back as
            // "localhost".
            reg.Write("IOT_HostName", iot.IOT_HostName ?? "");
            reg.Write("IOT_UserName", iot.IOT_UserName ?? "");
            // NetworkCredential.Password turns the SecureString back into the plain text that is
            // written to the registry.
            reg.Write("IOT_Password", new System.Net.NetworkCredential(string.Empty, iot.IOT_Password).Password);
            reg.Write("IOT_ServerCertificateName", iot.IOT_ServerCertificateName ?? "");
            reg.Write("IOT_ClientCertificateName", iot.IOT_ClientCertificateName ?? "");
            reg.Write("IOT_ClientCertificatePassword", new System.Net.NetworkCredential(string.Empty, iot.IOT_ClientCertificatePassword).Password);
            // The numbers are stored with ToString() and read back with int.TryParse, both in the
            // current culture.
            reg.Write("IOT_PublishCycleSec", iot.IOT_PublishCycleSec.ToString());
            reg.Write("IOT_ProtocolIndex", iot.IOT_ProtocolIndex.ToString());
            reg.Write("IOT_UseTLS", iot.IOT_UseTLS ? "1" : "0");
            reg.Write("IOT_Port", iot.IOT_Port.ToString());
            reg.Write("IOT_DemoMode", iot.IOT_DemoMode ? "1" : "0");
            reg.Write("IOT_UseJSON", iot.IOT_UseJSON ? "1" : "0");
        }

        private static int ReadInt(ModifyRegistry u_Reg, string u_strName, int u_inDefault)
        {
            int inValue;
            // A missing value or text that does not parse gives the default. For example, "abc"
            // returns u_inDefault and "1883" returns 1883.
            return int.TryParse(u_Reg.Read(u_strName), out inValue) ? inValue : u_inDefault;
        }

        /// <summary>
        /// While the info service page is open its values are shown anew every 5 s (the IoT
        /// connection state changes on the MQTT client's threads); they are read from the device
        /// only when the page opens, so the user's changes stay until the page is left.
        /// </summary>
        public void StartLoggingServiceTimer(bool u_boImmediately)
        {
            // Any previous timer is stopped first, so only one timer ticks at a time.
            StopLoggingServiceTimer(false);
            m_LoggingServiceTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromSeconds(5) };
            // A tick only raises the notification and does not read the device, which keeps the
            // user's unapplied edits.
            m_LoggingServiceTimer.Tick += (s, e) => OnPropertyChanged("GetInfoServiceSettings");
            m_LoggingServiceTimer.Start();
            if (u_boImmediately)
            {
                ReadInfoServiceParameters();
            }
        }

        /// <summary>
        /// The final read happens only when a timer was running; with no timer, u_boReadLast has no
        /// effect.
        /// </summary>
        public void StopLoggingServiceTimer(bool u_boReadLast)
        {
            if (m_LoggingServiceTimer != null)
            {
                m_LoggingServiceTimer.Stop();
                m_LoggingServiceTimer = null;
                if (u_boReadLast)
                {
                    ReadInfoServiceParameters();
                }
            }
        }
        #endregion info service

        #region device configuration, channels, axes
        /// <summary>
        /// Configuration of the device (IDeviceConf), its capabilities and its PLC.
        /// </summary>
        public void ReadConfigureParameters()
        {
            // A new configuration object is built on each call, so values from a device that lacks
            // an interface fall back to the defaults of CConfiguration.
            CConfiguration conf = new CConfiguration();
            if (m_pCAMDevice is IDeviceConf pDeviceConf)
            {
                _SimpleDeviceConfigStruct config;
                pDeviceConf.GetConfiguration(out config);
                conf.Config = config;
                conf.AxisZ_Type = (int)config.eSupportsAxisZ;
                // The Z axis counts as supporting a sensor whenever its mode is not the enum's
                // zero value.
                conf.AxisZ_SupportsSensor = config.eSupportsAxisZ != default(_ESupportsAxisZ);
                conf.SupportsPreEndSensor = config.boSupportsPreEndSensor != 0;
                conf.SupportsSettingLaserPower = config.boSupportsSettingLaserPower != 0;
                conf.SupportsGettingLaserPower = config.boSupportsGettingLaserPower != 0;
                conf.HasUVExposerOption = config.boHasUVExposerOption != 0;
                // Both UV exposer properties come from the same device flag.
                conf.HasOnflyUVExposer = config.boHasUVExposerOption != 0;
                // The retainer counts as manual when the selection mode is the enum's zero value.
                conf.IsManualRetainer = config.eRetainerSelectionMode == default(_ERetainerSelectionMode);
            }
            conf.SupportsSuction = m_pCAMDevice is ISuction;
            // A milling head requires the device to implement both IOutputHeadMoveable and
            // IhybridBase.
            conf.HasMillingHead = m_pCAMDevice is IOutputHeadMoveable && m_pCAMDevice is IhybridBase;
            conf.SupportsDeviceGraph = m_pCAMDevice is IhybridBase;
            if (m_pCAMDevice is ICAMOutputDevice pOutputDevice)
            {
                uint uiOffsets;
                pOutputDevice.GetNrOfAdditionalEncoder0Offsets(out uiOffsets);
                conf.SupportsEncoder0OffsetsPerJob = uiOffsets > 0;
                sbyte boSupportsEnergySaving;
                // The out argument goes directly into conf.EnergySaving, which works because it is
                // a field; a property could not be passed as out.
                pOutputDevice.GetEnergySavingParameter(out boSupportsEnergySaving, out conf.EnergySaving);
                conf.SupportsEnergySaving = boSupportsEnergySaving != 0;
            }
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // boMultiLayer and boBG100DuringLastStep need no initial value because they are
                // passed as out arguments.
                sbyte boAllowPowerOff = 0, boAllowPowerOn = 0, boMultiLayer, boBG100DuringLastStep;
                pHybrid.GetAllowedPowerStates(ref boAllowPowerOff, ref boAllowPowerOn);
                conf.AllowPowerOff = boAllowPowerOff != 0;
                conf.AllowPowerOn = boAllowPowerOn != 0;
                pHybrid.GetEnableMultiLayerOutput(out boMultiLayer, out boBG100DuringLastStep);
                conf.MultiLayerAllowed = boMultiLayer != 0;
                // The last-step flag is stored as the raw sbyte, unlike the other flags here, and
                // WriteConfigureParameters passes it back unchanged.
                conf.MultiLayerBG100DuringLastStep = boBG100DuringLastStep;
            }
            m_Configuration = conf;
            // The interface checks above are already false for a null device; this check guards
            // the direct calls on m_pCAMDevice below.
            if (m_pCAMDevice != null)
            {
                sbyte boPresent = 0;
                _EPLCType ePLCType = _EPLCType.ePLCType_Any;
                // ePLCType goes in as "any" and comes back as the type found. Only the Beckhoff
                // type sets HasCX9020.
                m_pCAMDevice.IsET200SafetyControllerPresent(out boPresent, ref ePLCType);
                IsSafetyPLCPresent = boPresent != 0;
                HasCX9020 = ePLCType == _EPLCType.ePLCType_Beckhoff;

                double dbRepeatMin = 0, dbRepeatMax = 0, dbLengthMin = 0, dbLengthMax = 0, dbLeft = 0, dbRight = 0, dbCircum = 0, dbLength = 0, dbDepth = 0;
                // Of the nine capabilities, the circumference, screen length and engraving depth
                // go to the current settings object, and the left and right offsets go to the axis
                // parameters. The repeat and length limits are dropped.
                m_pCAMDevice.GetDeviceCapabilities(ref dbRepeatMin, ref dbRepeatMax, ref dbLengthMin, ref dbLengthMax, ref dbLeft, ref dbRight, ref dbCircum, ref dbLength, ref dbDepth);
                m_CurrentDeviceSettingsParameter = new CCurrentDeviceSettingsParameter { CircumferenceMM = dbCircum, ScreenLengthMM = dbLength, MaxEngravingDepthMM = dbDepth };
                // WriteAxisParameters passes these offsets back through SetAxisXParams.
                GetAxisParameters.Offset_Left = dbLeft;
                GetAxisParameters.Offset_Right = dbRight;
            }
            // The channels are read before UpdateSettingsLinks runs, so the links see the current
            // channel count.
            ReadChannelSettingsFromDevice(false);
            // The PLC's address and finished signal, shown on the device page too.
            ReadAdminParameters();
            OnPropertyChanged("GetConfiguration");
            OnPropertyChanged("GetCurrentDeviceSettingsParameter");
            // This runs last, after m_Configuration and the channel and admin values are in place.
            UpdateSettingsLinks();
        }

        /// <summary>
        /// Writes the device page's values: the configuration (with the Z axis mode and the laser
        /// power setting), the power states the device may take, multi layer output, energy saving
        /// and the PLC's values.
        /// </summary>
        public void WriteConfigureParameters()
        {
            CConfiguration conf = m_Configuration;
            if (m_pCAMDevice is IDeviceConf pDeviceConf)
            {
                // Of the device configuration struct, only the Z axis mode and the
                // laser-power-setting flag come from the page; the other members are sent back as
                // the last read returned them.
                conf.Config.eSupportsAxisZ = (_ESupportsAxisZ)conf.AxisZ_Type;
                conf.Config.boSupportsSettingLaserPower = B(conf.SupportsSettingLaserPower);
                // The struct is passed by ref, as the interface requires.
                pDeviceConf.SetConfiguration(ref conf.Config);
            }
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                pHybrid.SetAllowedPowerStates(B(conf.AllowPowerOff), B(conf.AllowPowerOn));
                pHybrid.SetEnableMultiLayerOutput(B(conf.MultiLayerAllowed), conf.MultiLayerBG100DuringLastStep);
            }
            // Energy saving is written only when the last read reported support for it.
            if (m_pCAMDevice is ICAMOutputDevice pOutputDevice && conf.SupportsEnergySaving)
            {
                pOutputDevice.SetEnergySavingParameter(conf.EnergySaving);
            }
            WriteAdminParameters();
            // Reading back rebuilds m_Configuration and also refreshes the channels, the admin
            // values and the settings links.
            ReadConfigureParameters();
        }

        public void ReadChannelSettingsFromDevice(bool u_boNotify)
        {
            // A new object is built, so without IOutputHead the page gets default channel values,
            // which other pages then read through m_ChannelParameters.
            CChannelParameters channels = new CChannelParameters();
            if (m_pCAMDevice is IOutputHead pOutputHead)
            {
                uint uiChannels;
                pOutputHead.GetNrOfChannels(out uiChannels);
                channels.NrOfChannels = uiChannels;
                // The parallel flag is taken from channel 0 only, and only when at least one
                // channel exists.
                if (uiChannels > 0)
                {
                    _ChannelInfo info = new _ChannelInfo();
                    pOutputHead.GetInfo(0, ref info);
                    channels.IsParallel = info.boIsParallel != 0;
                }
                for (uint ui = 0; ui < uiChannels; ui++)
                {
                    _ChannelInfo info = new _ChannelInfo();
                    pOutputHead.GetInfo(ui, ref info);
                    if (info.boEnabled != 0)
                    {
                        // EnableChannelsFrom becomes the first enabled channel, 1-based, with 0
                        // treated as not yet set. EnableChannelsTo becomes the last. For example,
                        // with channels 2, 3 and 5 of 6 enabled, the range is 2 to 5 and the gap
                        // at 4 is not recorded.
                        channels.EnableChannelsFrom = channels.EnableChannelsFrom == 0 ? (int)ui + 1 : channels.EnableChannelsFrom;
                        channels.EnableChannelsTo = (int)ui + 1;
                    }
                }
                double dbMinOverlap, dbMaxOverlap;
                pOutputHead.GetRowsBetweenOverlap(out dbMinOverlap, out dbMaxOverlap);
                channels.MinOverlap = dbMinOverlap;
                channels.MaxOverlap = dbMaxOverlap;
                sbyte boMultiBeam;
                uint uiSingleBeamChannel;
                pOutputHead.GetMultiBeam(out boMultiBeam, out uiSingleBeamChannel);
                channels.MultiBeam = boMultiBeam != 0;
                channels.SingleBeamChannel = uiSingleBeamChannel;
                double dbWidth;
                pOutputHead.GetChannelWidth(out dbWidth);
                channels.ChannelWidthMM = dbWidth;
            }
            m_ChannelParameters = channels;
            // The pages bind the new values whoever reads them.
            OnPropertyChanged("GetChannelParameters");
        }

        /// <summary>
        /// The channel page's values: the number of channels, the enabled ones (from .. to, kept
        /// in the registry) and the overlap between rows.
        /// </summary>
        public void WriteChannelSettingsToDevice()
        {
            // Writes the channel count, then enables exactly the channels in the From..To range
            // and disables the rest, and finally writes the overlap.
            CChannelParameters c = m_ChannelParameters;
            if (m_pCAMDevice is IOutputHead pOutputHead)
            {
                pOutputHead.SetNrOfChannels(c.NrOfChannels);
                for (uint ui = 0; ui < c.NrOfChannels; ui++)
                {
                    // Channels are compared 1-based. For example, with 6 channels and a range of 2
                    // to 4, indices 1, 2 and 3 are enabled and 0, 4 and 5 are disabled.
                    pOutputHead.SetChannelEnable(ui, B(ui + 1 >= c.EnableChannelsFrom && ui + 1 <= c.EnableChannelsTo), 1);
                }
                pOutputHead.SetRowsBetweenOverlap(c.MinOverlap, c.MaxOverlap);
            }
            // The read back shows the device's resulting range, which may differ from the page's
            // if the device changed the enables.
            ReadChannelSettingsFromDevice(true);
        }

        /// <summary>
        /// Spindles, sensors and screen offsets of the X and Z axes.
        /// </summary>
        public void ReadAxisParameters()
        {
            // The same lazily created axis object is updated in place, so the offsets from
            // ReadConfigureParameters stay in it.
            CAxisParameters axis = GetAxisParameters;
            if (m_pCAMDevice is IStepperMotor pStepper)
            {
                double dbAscent = 0, dbMax = 0, dbHome = 0, dbSpeed = 0, dbClearance = 0;
                pStepper.GetAxisXParams(ref dbAscent, ref dbMax, ref dbHome, ref dbSpeed, ref dbClearance);
                // The page shows the reciprocal of the device's spindle ascent. For example, 0.005
                // becomes 200. A value of 0 stays 0 so there is no division by zero;
                // WriteAxisParameters inverts it back.
                axis.AxisX_SpindleAscentSteps = dbAscent != 0 ? 1.0 / dbAscent : 0;
                axis.AxisX_DistanceMax = dbMax; axis.AxisX_DistanceHomeStart = dbHome; axis.AxisX_SpeedFactor = dbSpeed; axis.AxisX_ClearanceCompensation = dbClearance;
                sbyte boHome, boFront;
                // Only the front sensor's state is kept, as the right sensor's disable flag; the
                // home sensor's state is dropped here.
                pStepper.GetAxisXSensors(1, out boHome, out boFront);
                axis.AxisX_DisableSensorRight = boFront != 0;
                short shNrOfEntries;
                float[] aflProtocol;
                double dbStepWidth;
                sbyte boProtocol;
                pStepper.GetAxisXProtocol(out shNrOfEntries, out aflProtocol, out dbStepWidth);
                pStepper.IsAxisXProtocolEnabled(out boProtocol);
                // A null protocol from the device becomes an empty array, so bindings always get
                // an array.
                axis.AxisX_Protocol = aflProtocol ?? new float[0];
                axis.AxisX_ProtocolStepWidthMM = dbStepWidth;
                axis.AxisX_ProtocolEnabled = boProtocol != 0;
            }
            if (m_pCAMDevice is IOutputHeadMoveable pHeadMoveable)
            {
                double dbAscent = 0, dbCircum = 0, dbDistance = 0, dbClearance = 0, dbResolution = 0, dbReference = 0;
                pHeadMoveable.GetAxisZParams(ref dbAscent, ref dbCircum, ref dbDistance, ref dbClearance);
                // The Z axis uses the same reciprocal conversion as the X axis, with 0 staying 0.
                axis.AxisZ_SpindleAscentSteps = dbAscent != 0 ? 1.0 / dbAscent : 0;
                axis.AxisZ_CalibrateCircumferenceMm = dbCircum; axis.AxisZ_CalibrateDistanceMm = dbDistance; axis.AxisZ_ClearanceCompensation = dbClearance;
                sbyte boHome, boFront;
                pHeadMoveable.GetAxisZSensors(1, out boHome, out boFront);
                axis.AxisZ_DisableSensorRight = boFront != 0;
                pHeadMoveable.GetFocusSensorParams(ref dbResolution, ref dbReference);
                axis.AxisZ_SensorResolution = dbResolution;
                axis.AxisZ_SensorReferenceValueMM = dbReference;
            }
            // Without either interface nothing is read, but the notification still fires.
            OnPropertyChanged("GetAxisParameters");
        }

        public void WriteAxisParameters()
        {
            CAxisParameters axis = GetAxisParameters;
            if (m_pCAMDevice is IStepperMotor pStepper)
            {
                // Turns the page's value back into the device's ascent. For example, 200 becomes
                // 0.005. The left and right offsets come from ReadConfigureParameters.
                pStepper.SetAxisXParams(axis.AxisX_SpindleAscentSteps != 0 ? 1.0 / axis.AxisX_SpindleAscentSteps : 0, axis.AxisX_DistanceMax,
                    axis.AxisX_DistanceHomeStart, axis.AxisX_SpeedFactor, axis.AxisX_ClearanceCompensation, axis.Offset_Left, axis.Offset_Right);
                // The home sensor has no switch on the page: it keeps the device's setting.
                sbyte boHome, boFront;
                pStepper.GetAxisXSensors(1, out boHome, out boFront);
                pStepper.SetAxisXSensors(1, boHome, B(axis.AxisX_DisableSensorRight));
                pStepper.SetAxisXProtocolStepSize(axis.AxisX_ProtocolStepWidthMM);
                pStepper.EnableAxisXProtocol(B(axis.AxisX_ProtocolEnabled));
            }
            if (m_pCAMDevice is IOutputHeadMoveable pHeadMoveable)
            {
                pHeadMoveable.SetAxisZParams(axis.AxisZ_SpindleAscentSteps != 0 ? 1.0 / axis.AxisZ_SpindleAscentSteps : 0, axis.AxisZ_CalibrateCircumferenceMm,
                    axis.AxisZ_CalibrateDistanceMm, axis.AxisZ_ClearanceCompensation);
                sbyte boHome, boFront;
                pHeadMoveable.GetAxisZSensors(1, out boHome, out boFront);
                // Passes back the home sensor state read just above, so only the right sensor's
                // disable flag changes.
                pHeadMoveable.SetAxisZSensors(1, boHome, B(axis.AxisZ_DisableSensorRight));
                pHeadMoveable.SetFocusSensorParams(axis.AxisZ_SensorResolution, axis.AxisZ_SensorReferenceValueMM);
            }
            // The read back overwrites the page's axis values with what the device now reports.
            ReadAxisParameters();
        }

        /// <summary>
        /// Leaving the axis page drops unapplied changes.
        /// </summary>
        public void AxisParametersClosed()
        {
            // Reading the axis values again replaces any unapplied edits in the shared axis
            // object.
            ReadAxisParameters();
        }

        public int GetCurrentFocusSensorPosition()
        {
            int inPulse = 0;
            if (m_pCAMDevice is IOutputHeadMoveable pHeadMoveable)
            {
                // Returns 0 when the device cannot move its head, because inPulse starts at 0.
                pHeadMoveable.GetFocusSensorPosition(out inPulse);
            }
            return inPulse;
        }

        public void ForceSetAnalogValueForFocusSensor(double u_dbAnalogValue)
        {
            if (m_pCAMDevice != null)
            {
                // Writes the value to the PLC analog output with the enum's zero value.
                m_pCAMDevice.ForceSetAnalogOutPLCValue(default(_EPLCAnalogOutput), u_dbAnalogValue);
            }
        }

        /// <summary>
        /// Drives the Z axis to the focus of the given circumference; tells whether an axis is
        /// still moving.
        /// </summary>
        public void MoveForCalibrateFocusSensor(double u_dbCircumference, out bool u_boAnyAxisInMotion)
        {
            u_boAnyAxisInMotion = false;
            if (m_pCAMDevice is IOutputHeadMoveable pHeadMoveable)
            {
                // Starts the Z move and reads the status right after, so a caller polls this
                // method until u_boAnyAxisInMotion becomes false.
                pHeadMoveable.MoveAxisZRepeat(u_dbCircumference, 0, 0);
                double dbPos = 0;
                sbyte boMoving = 0, boValid = 0, boBusy = 0;
                pHeadMoveable.GetAxisZStatus(ref dbPos, ref boMoving, ref boValid, ref boBusy);
                // The axis counts as in motion while it is moving or the device reports itself
                // busy.
                u_boAnyAxisInMotion = boMoving != 0 || boBusy != 0;
            }
        }
        #endregion device configuration, channels, axes

        #region cooling, suction, laser power, simmer, rotation drive, admin, general
        /// <summary>
        /// The chiller the device talks to over RS485, its regulation and the required water flow.
        /// </summary>
        public void ReadCoolingSettingsFromDevice(bool u_boNotify)
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                _EUseCoolingRS485Device eChiller;
                sbyte boRegulation;
                uint uiFlow;
                // Returns the chiller type, whether it regulates, and the required water flow,
                // which are stored in the shared device page object.
                pHybrid.GetRS485ComChillerParameters(out eChiller, out boRegulation, out uiFlow);
                m_DevicePageParameters.RS485Chiller = (int)eChiller;
                m_DevicePageParameters.UseChillerRegulation = boRegulation != 0;
                m_DevicePageParameters.RequiredCoolingWaterFlow100MLPM = uiFlow;
            }
            OnPropertyChanged("GetDevicePageParameters");
        }

        public void WriteCoolingSettingsToDevice()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                CDevicePageParameters p = m_DevicePageParameters;
                // The chiller type goes back from the page's int via a cast to the enum, with the
                // regulation flag converted by B.
                pHybrid.SetRS485ComChillerParameters((_EUseCoolingRS485Device)p.RS485Chiller, B(p.UseChillerRegulation), p.RequiredCoolingWaterFlow100MLPM);
            }
            ReadCoolingSettingsFromDevice(true);
        }

        public void ReadSuctionSettingsFromDevice(bool u_boNotify)
        {
            // m_DevicePageParameters is updated in place; eleven threshold and timing values come
            // from one call and the two live sensor readings from another.
            if (m_pCAMDevice is ISuction pSuction)
            {
                CDevicePageParameters p = m_DevicePageParameters;
                double dbWarningThresholdMin = 0, dbWarningThresholdMax = 0, dbErrorThresholdMin = 0, dbErrorThresholdMax = 0, dbInletSensorZeroRef = 0, dbOutletSensorZeroRef = 0, dbDualSensorGain = 0, dbMaxExhaustErrorLevel = 0, dbStartupDelaySec = 0, dbShutdownDelaySec = 0, dbShutdownSuctionPercent = 0;
                // The order of the eleven ref values must match SetParamsSuction in
                // WriteSuctionSettingsToDevice.
                pSuction.GetParamsSuction(ref dbWarningThresholdMin, ref dbWarningThresholdMax, ref dbErrorThresholdMin, ref dbErrorThresholdMax, ref dbInletSensorZeroRef, ref dbOutletSensorZeroRef, ref dbDualSensorGain, ref dbMaxExhaustErrorLevel, ref dbStartupDelaySec, ref dbShutdownDelaySec, ref dbShutdownSuctionPercent);
                p.SuctionWarningThresholdMinPercent = dbWarningThresholdMin; p.SuctionWarningThresholdMaxPercent = dbWarningThresholdMax; p.SuctionErrorThresholdMinPercent = dbErrorThresholdMin;
                p.SuctionErrorThresholdMaxPercent = dbErrorThresholdMax; p.InletSensorZeroRefPercent = dbInletSensorZeroRef; p.OutletSensorZeroRefPercent = dbOutletSensorZeroRef; p.DualSensorGain = dbDualSensorGain;
                p.MaxExhaustErrorLevel = dbMaxExhaustErrorLevel; p.SuctionStartupDelaySec = dbStartupDelaySec; p.SuctionShutdownDelaySec = dbShutdownDelaySec; p.ShutdownSuctionPercent = dbShutdownSuctionPercent;
                double dbInlet = 0, dbOutlet = 0;
                // The live inlet and outlet readings are display-only;
                // WriteSuctionSettingsToDevice does not send them.
                pSuction.GetAnalog2SensorSuctionSensorValues(ref dbInlet, ref dbOutlet);
                p.InletSensorActualPercent = dbInlet;
                p.OutletSensorActualPercent = dbOutlet;
            }
            OnPropertyChanged("GetDevicePageParameters");
        }

        public void WriteSuctionSettingsToDevice()
        {
            if (m_pCAMDevice is ISuction pSuction)
            {
                CDevicePageParameters p = m_DevicePageParameters;
                pSuction.SetParamsSuction(p.SuctionWarningThresholdMinPercent, p.SuctionWarningThresholdMaxPercent, p.SuctionErrorThresholdMinPercent,
                    p.SuctionErrorThresholdMaxPercent, p.InletSensorZeroRefPercent, p.OutletSensorZeroRefPercent, p.DualSensorGain,
                    p.MaxExhaustErrorLevel, p.SuctionStartupDelaySec, p.SuctionShutdownDelaySec, p.ShutdownSuctionPercent);
            }
            ReadSuctionSettingsFromDevice(true);
        }

        public void SuctionSettingsOpened()
        {
            // Opening the page fills it from the device.
            ReadSuctionSettingsFromDevice(false);
        }

        /// <summary>
        /// Leaving the suction page writes its values (the page has no apply of its own).
        /// </summary>
        public void SuctionSettingsClosed()
        {
            // Because this calls WriteSuctionSettingsToDevice, leaving the page also reads the
            // values back.
            WriteSuctionSettingsToDevice();
        }

        public void ReadLaserPowerParameters()
        {
            CDevicePageParameters p = m_DevicePageParameters;
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                double dbWarning = 0, dbError = 0, dbServiceLevel = 0;
                double[] adbRequired;
                uint uiChannels;
                // The required power per channel comes back as an array, and a null array becomes
                // an empty one. The channel count is read but not kept.
                pHybrid.GetPowerParams(ref dbWarning, ref dbError, ref dbServiceLevel, out adbRequired, out uiChannels);
                p.PowerWarningTolerance = dbWarning; p.PowerErrorTolerance = dbError; p.LaserPowerCtrlServiceWarningLevel = dbServiceLevel;
                p.RequiredPower = adbRequired ?? new double[0];
            }
            if (m_pCAMDevice is IOutputHead pOutputHead)
            {
                double dbMain = 0, dbSimmerFreq = 0, dbSimmerDuty = 0, dbSimmerDelay = 0, dbRated = 0;
                uint uiOffSync = 0;
                // Pulsed laser values: main frequency, off sync, simmer frequency, simmer duty
                // cycle, simmer delay and rated power.
                pOutputHead.GetPulsedLaserParams(ref dbMain, ref uiOffSync, ref dbSimmerFreq, ref dbSimmerDuty, ref dbSimmerDelay, ref dbRated);
                p.MainFrequencyHz = dbMain; p.OffSync = uiOffSync; p.SimmerFrequencyHz = dbSimmerFreq;
                p.SimmerDutyCyclePercent = dbSimmerDuty; p.SimmerDelayMs = dbSimmerDelay; p.PowerRatedPercent = dbRated;

                // The laser control of the chosen channel: its filter (PT1 factor), whether the PID
                // controls nothing (no gains) and whether the gas is purged (fresh gas mode).
                double dbCycle = 0, dbMaxDuty = 0, dbOffset = 0, dbP = 0, dbI = 0, dbD = 0, dbCritical = 0, dbProportion = 0, dbUncontrolled = 0;
                uint uiPT1Factor = 0;
                // The channel is the 0-based index of the page's chosen laser channel.
                pOutputHead.GetLaserParams(LaserChannelIndex, ref dbCycle, ref uiPT1Factor, ref dbMaxDuty, ref dbOffset, ref dbP, ref dbI, ref dbD, ref dbCritical, ref dbProportion, ref dbUncontrolled);
                p.LaserPT1Factor = uiPT1Factor;
                // The PID counts as uncontrolled only when all three gains are exactly 0; a single
                // non-zero gain makes it controlled.
                p.LaserPIDUncontrolled = dbP == 0 && dbI == 0 && dbD == 0;
                double dbGain = 0, dbSensorOffset = 0, dbVacuum = 0, dbLower = 0, dbUpper = 0;
                uint uiDuration = 0, uiInterval = 0;
                // The initial value only satisfies the ref argument; the device overwrites it.
                _EEvacuationSystemMode eFillMode = _EEvacuationSystemMode.EvacuationSystemMode_AutoCatalyst;
                pOutputHead.GetLaserParamsSPS(LaserChannelIndex, ref dbGain, ref dbSensorOffset, ref dbVacuum, ref dbLower, ref dbUpper, ref uiDuration, ref uiInterval, ref eFillMode);
                // Purge is shown as on only in the fresh gas mode; any other fill mode shows as
                // off.
                p.LaserPurge = eFillMode == _EEvacuationSystemMode.EvacuationSystemMode_AutoFreshgas;
            }
            OnPropertyChanged("GetDevicePageParameters");
        }

        /// <summary>
        /// The channel the laser power page shows (1-based); choosing another keeps the shown
        /// one's changes and shows its values.
        /// </summary>
        public int LaserPowerChannelNr
        {
            get { return m_inLaserPowerChannelNr; }
            set
            {
                // Choosing the same channel again does nothing.
                if (m_inLaserPowerChannelNr != value)
                {
                    // The write must run before the number changes, because it uses
                    // LaserChannelIndex. Otherwise the old channel's edits would go to the new
                    // channel.
                    WriteLaserPowerParameters();
                    m_inLaserPowerChannelNr = value;
                    OnPropertyChanged("LaserPowerChannelNr");
                    ReadLaserPowerParameters();
                }
            }
        }

        private uint LaserChannelIndex
        {
            // Converts the 1-based channel number to a 0-based index, never below 0. Both 0 and 1
            // give 0, and 3 gives 2.
            get { return (uint)Math.Max(0, m_inLaserPowerChannelNr - 1); }
        }

        public void WriteLaserPowerParameters()
        {
            CDevicePageParameters p = m_DevicePageParameters;
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // Only the two tolerances and the service level are written; the required power
                // per channel is read-only here.
                pHybrid.SetPowerParams(p.PowerWarningTolerance, p.PowerErrorTolerance);
                pHybrid.SetPowerCtrlServiceLevel(p.LaserPowerCtrlServiceWarningLevel);
            }
            if (m_pCAMDevice is IOutputHead pOutputHead)
            {
                pOutputHead.SetPulsedLaserParams(p.MainFrequencyHz, p.OffSync, p.SimmerFrequencyHz, p.SimmerDutyCyclePercent, p.SimmerDelayMs, p.PowerRatedPercent, 1);

                // Only the filter and the purge change; the channel's other control values stay.
                double dbCycle = 0, dbMaxDuty = 0, dbOffset = 0, dbP = 0, dbI = 0, dbD = 0, dbCritical = 0, dbProportion = 0, dbUncontrolled = 0;
                uint uiPT1Factor = 0;
                pOutputHead.GetLaserParams(LaserChannelIndex, ref dbCycle, ref uiPT1Factor, ref dbMaxDuty, ref dbOffset, ref dbP, ref dbI, ref dbD, ref dbCritical, ref dbProportion, ref dbUncontrolled);
                // The device's other control values go back as read, so only the PT1 factor
                // changes. LaserPIDUncontrolled is shown but not written.
                pOutputHead.SetLaserParams(LaserChannelIndex, dbCycle, p.LaserPT1Factor, dbMaxDuty, dbOffset, dbP, dbI, dbD, dbCritical, dbProportion, dbUncontrolled);
                double dbGain = 0, dbSensorOffset = 0, dbVacuum = 0, dbLower = 0, dbUpper = 0;
                uint uiDuration = 0, uiInterval = 0;
                _EEvacuationSystemMode eFillMode = _EEvacuationSystemMode.EvacuationSystemMode_AutoCatalyst;
                pOutputHead.GetLaserParamsSPS(LaserChannelIndex, ref dbGain, ref dbSensorOffset, ref dbVacuum, ref dbLower, ref dbUpper, ref uiDuration, ref uiInterval, ref eFillMode);
                // The fill mode changes only when the page's purge flag differs from the device.
                // For example, if the device is in a third mode and purge is off, that third mode
                // is kept.
                if (p.LaserPurge != (eFillMode == _EEvacuationSystemMode.EvacuationSystemMode_AutoFreshgas))
                {
                    eFillMode = p.LaserPurge ? _EEvacuationSystemMode.EvacuationSystemMode_AutoFreshgas : _EEvacuationSystemMode.EvacuationSystemMode_AutoCatalyst;
                }
                pOutputHead.SetLaserParamsSPS(LaserChannelIndex, dbGain, dbSensorOffset, dbVacuum, dbLower, dbUpper, uiDuration, uiInterval, eFillMode);
            }
            // Reading back refreshes all the laser power values for the chosen channel.
            ReadLaserPowerParameters();
        }

        /// <summary>
        /// While the laser power page is open the laser gas pressure is polled every second.
        /// </summary>
        public void StartLaserStatusSPSTimer()
        {
            // Any previous timer is stopped first, so only one polls at a time.
            StopLaserStatusSPSTimer();
            m_LaserStatusSPSTimer = new System.Windows.Threading.DispatcherTimer { Interval = TimeSpan.FromSeconds(1) };
            m_LaserStatusSPSTimer.Tick += (s, e) => ReadLaserStatusSPS();
            m_LaserStatusSPSTimer.Start();
        }

        public void StopLaserStatusSPSTimer()
        {
            if (m_LaserStatusSPSTimer != null)
            {
                m_LaserStatusSPSTimer.Stop();
                m_LaserStatusSPSTimer = null;
            }
        }

        private void ReadLaserStatusSPS()
        {
            if (m_pCAMDevice is IOutputHead pOutputHead)
            {
                double dbPressure = 0;
                // The pressure is always taken from channel 0, whichever channel the page shows.
                pOutputHead.GetLaserStatusSPS(0, ref dbPressure);
                m_DevicePageParameters.LaserPressure = dbPressure;
                OnPropertyChanged("GetDevicePageParameters");
            }
        }

        public void ReadRotationDriveParameters()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                double dbNormal = 0, dbSS1 = 0, dbSS1Delay = 0;
                // Returns the normal ramp-down time, the SS1 ramp-down time and the SS1 delay to
                // STO, in that order.
                pHybrid.GetDefaultRampGeneratorParams(ref dbNormal, ref dbSS1, ref dbSS1Delay);
                m_DevicePageParameters.NormalRampDownTimeSec = dbNormal;
                m_DevicePageParameters.SS1RampDownTimeSec = dbSS1;
                m_DevicePageParameters.SS1DelayTimeToSTO = dbSS1Delay;
            }
            OnPropertyChanged("GetDevicePageParameters");
        }

        /// <summary>
        /// Asks the inverter of the rotation drive for its parameters; the answers arrive through
        /// the ISinamicsSettingsCB / IAX5000SettingsCB callbacks.
        /// </summary>
        public void ReadInverterParameterAndLimits()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                sbyte boSupported;
                pHybrid.IsInverterRampGenParameterSupported(out boSupported);
                // The request is sent only when the device reports support. The flag is stored
                // either way so the page can show whether inverter values are available.
                m_DevicePageParameters.InverterRampGenSupported = boSupported != 0;
                if (boSupported != 0)
                {
                    // This view model is passed as the callback target, and the request uses the
                    // enum's zero value.
                    pHybrid.GetSinamicsParameter(this, default(_EReadSinamicsParameter));
                }
            }
            OnPropertyChanged("GetDevicePageParameters");
        }

        public void ReadAdminParameters()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                CDevicePageParameters p = m_DevicePageParameters;
                sbyte sb;
                pHybrid.IsTestOutputModeAllowed(out sb); p.TestOutputModeAllowed = sb != 0;
                pHybrid.IsHistoryWithoutSAAllowed(out sb); p.HistoryWithoutSAAllowed = sb != 0;
                pHybrid.IsLoadCDSAllowed(out sb); p.LoadCDSAllowed = sb != 0;
                pHybrid.IsChangeEncoder0OffsetWithoutSAAllowed(out sb); p.ChangeEncoder0OffsetWithoutSAAllowed = sb != 0;
                // The privileged-user permission goes into GetChecks rather than the device page
                // object, which is why GetChecks is notified as well.
                pHybrid.IsStandardAsPrivilegedUserAllowed(out sb); GetChecks.StandardAsPrivilegedUserAllowed = sb != 0;
                string strIP;
                pHybrid.GetPLCEthernetIP(out strIP); p.PLCEthernetIP = strIP;
                uint uiPulse;
                // The PLC address and the finished signal pulse duration come from the device in
                // the same pass.
                pHybrid.GetFinishedSignalPulseDuration(out uiPulse); p.FinishedSignalPulseDurationSec = uiPulse;
            }
            OnPropertyChanged("GetDevicePageParameters");
            OnPropertyChanged("GetChecks");
        }

        public void WriteAdminParameters()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                CDevicePageParameters p = m_DevicePageParameters;
                pHybrid.SetTestOutputModeAllowed(B(p.TestOutputModeAllowed));
                pHybrid.SetHistoryWithoutSAAllowed(B(p.HistoryWithoutSAAllowed));
                pHybrid.SetLoadCDSAllowed(B(p.LoadCDSAllowed));
                pHybrid.SetChangeEncoder0OffsetWithoutSAAllowed(B(p.ChangeEncoder0OffsetWithoutSAAllowed));
                // This writes the same permission as WriteChecksToDevice, taken from the shared
                // GetChecks object.
                pHybrid.SetStandardAsPrivilegedUserAllowed(B(GetChecks.StandardAsPrivilegedUserAllowed));
                pHybrid.SetPLCEthernetIP(p.PLCEthernetIP);
                pHybrid.SetFinishedSignalPulseDuration(p.FinishedSignalPulseDurationSec);
            }
            // The read back refreshes both the device page and the checks object.
            ReadAdminParameters();
        }

        public void ReadGeneralSettings()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                double dbTolerance;
                pHybrid.GetDistortionTolerancePercent(out dbTolerance);
                m_DevicePageParameters.DistortionTolerancePercent = dbTolerance;
                sbyte boLowRes;
                pHybrid.GetSupportLowResolutionOutput(out boLowRes);
                m_DevicePageParameters.SupportLowResolutionOutput = boLowRes != 0;
            }
            OnPropertyChanged("GetDevicePageParameters");
        }

        public void WriteGeneralSettings()
        {
            if (m_pCAMDevice is IhybridBase pHybrid)
            {
                // Both general values go back in one apply; ReadGeneralSettings then shows what
                // the device reports.
                pHybrid.SetDistortionTolerancePercent(m_DevicePageParameters.DistortionTolerancePercent);
                pHybrid.SetSupportLowResolutionOutput(B(m_DevicePageParameters.SupportLowResolutionOutput));
            }
            ReadGeneralSettings();
        }

        /// <summary>
        /// Apply of the pages without a command of their own; the command parameter names the page.
        /// </summary>
        public ICommand ApplyPageCommand
        {
            get
            {
                // A new RelayCommand is built on every get. An unrecognised page name matches no
                // case and does nothing.
                return new RelayCommand<string>(x =>
                {
                    switch (x)
                    {
                        case "Suction": WriteSuctionSettingsToDevice(); break;
                        case "Cooling": WriteCoolingSettingsToDevice(); break;
                        case "LaserPower": WriteLaserPowerParameters(); break;
                        case "Admin": WriteAdminParameters(); break;
                        case "General": WriteGeneralSettings(); break;
                        case "Axis": WriteAxisParameters(); break;
                        case "InfoService": WriteInfoServiceParameters(); break;
                    }
                });
            }
        }
        #endregion cooling, suction, laser power, simmer, rotation drive, admin, general

        #region AOM calibration
        public CalibrateAOMVM AOMCalibrationVM
        {
            get { return m_AOMCalibrationVM; }
        }

        public uint AOMChannelNr
        {
            get { return m_uiAOMChannelNr; }
            set
            {
                // The number is stored even when no wizard is open, and the next
                // OpenAOMCalibrationWizard starts with it.
                m_uiAOMChannelNr = value;
                // The open wizard measures the channel chosen on the page.
                if (m_AOMCalibrationVM != null)
                {
                    // An open wizard switches to the channel chosen on the page.
                    m_AOMCalibrationVM.SetChannelNr(value);
                }
                OnPropertyChanged("AOMChannelNr");
            }
        }

        public void OpenAOMCalibrationWizard()
        {
            // Any wizard already open is disposed first, so only one wizard exists at a time.
            CloseAOMCalibrationWizard();
            // The wizard gets the chosen channel, this view model and the device.
            m_AOMCalibrationVM = new CalibrateAOMVM(m_uiAOMChannelNr, this, m_pCAMDevice);
            // Opening the page reads the sensor values and builds the curves the measurement fills.
            m_AOMCalibrationVM.IsCurrentPage = true;
            OnPropertyChanged("AOMCalibrationVM");
        }

        public bool IsAOMCalibrationBusy()
        {
            // With no open wizard the result is false.
            return m_AOMCalibrationVM != null && m_AOMCalibrationVM.IsBusy;
        }

        public void CloseAOMCalibrationWizard()
        {
            if (m_AOMCalibrationVM != null)
            {
                // The wizard is disposed before the reference is cleared, and the notification
                // lets the page drop its binding.
                m_AOMCalibrationVM.Dispose();
                m_AOMCalibrationVM = null;
                OnPropertyChanged("AOMCalibrationVM");
            }
        }
        #endregion AOM calibration
    }
}
