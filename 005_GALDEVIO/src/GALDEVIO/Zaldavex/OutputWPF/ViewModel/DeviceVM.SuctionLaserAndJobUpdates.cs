/*
 * Takes hardware status and configuration callbacks through the IDeviceVM interface and turns them
 * into bindable view-model state: suction, air pressure, drum vacuum, laser power, exposure
 * intensity, tailstock force, retainer, calibration wizard and 3D measurement data. Most methods
 * compare each incoming value with the stored one and call OnPropertyChanged only when it differs,
 * so bindings refresh only on real changes. Some methods also query the device through
 * m_pCAMDevice, cast to CAMDeviceLib interfaces, or through m_pOutputModule. UpdateLaserInstable
 * and UpdateLaserPower depend on the display list that UpdateLaserPowerSetup builds, and they
 * ignore channels the list does not hold. RetainerValid reads the
 * m_boDeviceChangedAndReadNewValues flag to force one full refresh and then clears it.
 */
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;
using System.Data.SQLite;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using UnitMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class DeviceVM : ViewModelBase, IDeviceVM, IUnitSinkObj
    {
        #region IDeviceVM

        /// <summary>
        /// Turns the suction configuration into three visibility states and four threshold values.
        /// Each one is stored and announced only when it differs from the current value. The double
        /// comparisons are exact, so any difference in a threshold raises its notification.
        /// </summary>
        public void UpdateSuctionSetup(
            [In]bool u_boSupportsSuction, 
            [In]_EVacuumSensorAvailability u_SensorAvailability,
            [In]double u_dbSuctionWarningMin, 
            [In]double u_dbSuctionWarningMax, 
            [In]double u_dbSuctionErrorMin, 
            [In]double u_dbSuctionErrorMax
            )
        {
            // The analog sensor display is shown only when suction is supported and the sensor
            // kind is one of the three analog variants. Example: Vacuum_2AnalogSensors with
            // suction supported gives Visible here, Collapsed for the plain suction display, and
            // false for the combined flag.
            Visibility lvSuctionSensorVisibility =
                (
                    (
                        u_SensorAvailability == _EVacuumSensorAvailability.Vacuum_AnalogSensor ||
                        u_SensorAvailability == _EVacuumSensorAvailability.Vacuum_2AnalogSensors ||
                        u_SensorAvailability == _EVacuumSensorAvailability.Vacuum_AnalogSensorAndDigitalErrorSignal
                    ) &&
                    u_boSupportsSuction
                ) ?
                Visibility.Visible : Visibility.Collapsed;


            // This is the same analog test, negated, so the sensor display and the plain suction
            // display never show together. If suction is not supported, both are Collapsed.
            Visibility lvSuctionVisibility =
                (
                    !(
                        u_SensorAvailability == _EVacuumSensorAvailability.Vacuum_AnalogSensor ||
                        u_SensorAvailability == _EVacuumSensorAvailability.Vacuum_2AnalogSensors ||
                        u_SensorAvailability == _EVacuumSensorAvailability.Vacuum_AnalogSensorAndDigitalErrorSignal
                    ) &&
                    u_boSupportsSuction
                ) ?
                Visibility.Visible : Visibility.Collapsed;

            // The combined flag is true only for the analog-sensor-plus-digital-error-signal kind.
            // That kind also makes the analog sensor display visible above.
            bool lboIsSuctionAndSensorVisible = (u_SensorAvailability == _EVacuumSensorAvailability.Vacuum_AnalogSensorAndDigitalErrorSignal) && u_boSupportsSuction;
            
            if (this.IsSuctionSensorVisible != lvSuctionSensorVisibility)
            {
                this.IsSuctionSensorVisible = lvSuctionSensorVisibility;
                this.OnPropertyChanged("IsSuctionSensorVisible");
            }

            if (this.IsSuctionVisible != lvSuctionVisibility)
            {
                this.IsSuctionVisible = lvSuctionVisibility;
                this.OnPropertyChanged("IsSuctionVisible");
            }

            if (this.IsSuctionAndSensorVisible != lboIsSuctionAndSensorVisible)
            {
                this.IsSuctionAndSensorVisible = lboIsSuctionAndSensorVisible;
                this.OnPropertyChanged("IsSuctionAndSensorVisible");
            }

            if (this.SuctionMinWarning != u_dbSuctionWarningMin)
            {
                this.SuctionMinWarning = u_dbSuctionWarningMin;
                this.OnPropertyChanged("SuctionMinWarning");
            }

            if (this.SuctionMaxWarning != u_dbSuctionWarningMax)
            {
                this.SuctionMaxWarning = u_dbSuctionWarningMax;
                this.OnPropertyChanged("SuctionMaxWarning");
            }

            if (this.SuctionMinError != u_dbSuctionErrorMin)
            {
                this.SuctionMinError = u_dbSuctionErrorMin;
                this.OnPropertyChanged("SuctionMinError");
            }

            if (this.SuctionMaxError != u_dbSuctionErrorMax)
            {
                this.SuctionMaxError = u_dbSuctionErrorMax;
                this.OnPropertyChanged("SuctionMaxError");
            }
        }

        /// <summary>
        /// Stores live suction and exhaust readings and the status flags. Readings are zeroed while
        /// suction is off, unless service access is active.
        /// </summary>
        public void UpdateSuctionParameter(
            [In]bool u_boSuctionOn, 
            [In]double u_dbSuctionValue, 
            [In]double u_dbExhaustValue,
            [In]bool u_boSuctionWarning,
            [In]bool u_boSuctionError
            )
        {
            // Example: suction off, reading 42.3, no service access. The stored value and the
            // label become 0 and "0.0 %". With service access, the raw 42.3 passes through as
            // "42.3 %".
            double ldbSuctionValue = (u_boSuctionOn || this.IsServiceAccess) ? u_dbSuctionValue : 0;
            if (m_dbCurrentSuctionVacuumPercent != ldbSuctionValue)
            {
                m_dbCurrentSuctionVacuumPercent = ldbSuctionValue;
                this.OnPropertyChanged("CurrentSuctionVacuumPercent");
                // The label is rebuilt only together with a value change. The check below covers
                // the case where the value never changed.
                this.Label_Suction = string.Format("{0:0.0} %",ldbSuctionValue);
                this.OnPropertyChanged("Label_Suction");
            }

            // If the incoming value equals the stored one, the branch above is skipped, and
            // Label_Suction could stay empty. This fills it from the same value so the display is
            // never blank.
            if (String.IsNullOrEmpty(this.Label_Suction))
            {
                this.Label_Suction = string.Format("{0:0.0} %", ldbSuctionValue);
                this.OnPropertyChanged("Label_Suction");
            }
            
            // The exhaust level follows the same rule as suction: it is zero unless suction is on
            // or service access is active.
            double ldbExhaustLevelValue = (u_boSuctionOn || this.IsServiceAccess) ? u_dbExhaustValue : 0;
            if (m_dbCurrentExhaustLevelPercent != ldbExhaustLevelValue)
            {
                m_dbCurrentExhaustLevelPercent = ldbExhaustLevelValue;
                this.OnPropertyChanged("CurrentExhaustLevelPercent");
            }

            // The three flags are stored without a change check, so CurrentSuctionStatus is raised
            // on every call. Its getter can then re-evaluate them.
            m_boSuctionOn = u_boSuctionOn;
            m_boSuctionWarning = u_boSuctionWarning;
            m_boSuctionError = u_boSuctionError;

            this.OnPropertyChanged("CurrentSuctionStatus");
        }

        /// <summary>
        /// Applies the air pressure monitoring configuration: visibility, label, warning and error
        /// limits, and the number of display intervals. Each value is stored in its field and
        /// announced only when it changed.
        /// </summary>
        public void UpdateAirPressureSetup(
            [In]bool u_boMonitorPressure, 
            [In][MarshalAs(UnmanagedType.BStr)] string u_strPressureLabel, 
            [In]double u_dbPressureWarningMin, 
            [In]double u_dbPressureWarningMax, 
            [In]double u_dbPressureErrorMin, 
            [In]double u_dbPressureErrorMax,
            [In]uint u_uiNrOfIntervals
            )
        {
            // Monitoring off collapses the pressure display. The limits below are still stored, so
            // they are ready when monitoring is switched on again.
            Visibility lvPressureVisibility = u_boMonitorPressure ? Visibility.Visible : Visibility.Collapsed;
            if (m_viPressureVisible != lvPressureVisibility)
            {
                m_viPressureVisible = lvPressureVisibility;
                this.OnPropertyChanged("IsPressureVisible");
            }

            if (m_strLabelPressure != u_strPressureLabel)
            {
                m_strLabelPressure = u_strPressureLabel;
                this.OnPropertyChanged("Label_Pressure");
            }

            if (m_dbPressureMinWarning != u_dbPressureWarningMin)
            {
                m_dbPressureMinWarning = u_dbPressureWarningMin;
                this.OnPropertyChanged("PressureMinWarning");
            }

            if (m_dbPressureMaxWarning != u_dbPressureWarningMax)
            {
                m_dbPressureMaxWarning = u_dbPressureWarningMax;
                this.OnPropertyChanged("PressureMaxWarning");
            }

            if (m_dbPressureMinError != u_dbPressureErrorMin)
            {
                m_dbPressureMinError = u_dbPressureErrorMin;
                this.OnPropertyChanged("PressureMinError");
            }

            if (m_dbPressureMaxError != u_dbPressureErrorMax)
            {
                m_dbPressureMaxError = u_dbPressureErrorMax;
                this.OnPropertyChanged("PressureMaxError");
            }

            if (m_uiPressureDisplayIntervals != u_uiNrOfIntervals)
            {
                m_uiPressureDisplayIntervals = u_uiNrOfIntervals;

                this.OnPropertyChanged("PressureDisplayIntervals");
            }
        }

        /// <summary>
        /// Updates the pressure reading and the drum vacuum display. Each part has its own change
        /// check.
        /// </summary>
        public void UpdatePressure(
            [In]double u_dbPressure, 
            [In]bool u_boDisplayDrumVacuum,
            [In]double u_dbDrumVacuum,
            [In]double u_dbDrumVacuumErrorLevel)
        {
            if (m_dbPressure != u_dbPressure)
            {
                m_dbPressure = u_dbPressure;
                // InflatePrintingFormActive is raised together with Pressure, so both refresh
                // whenever the pressure changes.
                this.OnPropertyChanged("Pressure");
                this.OnPropertyChanged("InflatePrintingFormActive");
            }

            // The == and != operators have equal precedence and group left to right. The test
            // reads as "(currently visible) differs from the requested display flag", so
            // visibility is reassigned only when it actually flips.
            if (this.IsDrumVacuumVisible == Visibility.Visible != u_boDisplayDrumVacuum)
            {
                m_DrumVacuumVisibility = u_boDisplayDrumVacuum ? Visibility.Visible : Visibility.Collapsed;
                this.OnPropertyChanged("IsDrumVacuumVisible");
            }
            if (m_dbDrumVacuumPercent != u_dbDrumVacuum)
            {
                m_dbDrumVacuumPercent = u_dbDrumVacuum;
                // DrumVacuumActive is raised together with DrumVacuumPercent whenever the drum
                // vacuum value changes.
                this.OnPropertyChanged("DrumVacuumActive");
                this.OnPropertyChanged("DrumVacuumPercent");
            }
            if (m_dbDrumVacuumErrorLevel != u_dbDrumVacuumErrorLevel)
            {
                m_dbDrumVacuumErrorLevel = u_dbDrumVacuumErrorLevel;
                this.OnPropertyChanged("DrumVacuumErrorLevel");
            }
        }

        /// <summary>
        /// Assigns the four cover, lock and claw states directly, with no change check here. Any
        /// notification is left to the property setters.
        /// </summary>
        public void UpdateCoverAndPrintformLockStateAndTensionRollerClaws(
            [In]bool u_boCoverClosedState,
            [In]bool u_boCoverLocked,
            [In]bool u_boPrintformLocked, 
            [In]bool u_boTensionRollerClawsOpened)
        {
            this.CoverLock = u_boCoverLocked;
            this.CoverClosedState = u_boCoverClosedState;
            this.PrintformLockActive = u_boPrintformLocked ;
            this.TensionRollerClawsOpened = u_boTensionRollerClawsOpened;   
        }

        /// <summary>
        /// Loads the parameters of the given fixing from the device and publishes the inflate, drum
        /// vacuum, user power and retainer mode state. The ID is stored first, whatever its value.
        /// </summary>
        public void UpdateFixingSystem([In] Int32 u_inFixingID)
        {
            m_inCurrentFixingID = u_inFixingID;

            // These defaults are published when u_inFixingID is 0 or negative. Example: ID 0 gives
            // inflate mode Never (both inflate flags false), user range 0 to 100, user value 0,
            // drum vacuum off, user power range disallowed, and a non-fixed retainer.
            CAMDeviceLib._EBlowUpMode lBlowUpMode = CAMDeviceLib._EBlowUpMode.BlowUpMode_Never;
            SByte lboDrumVacuumUsed = 0;
            SByte lboEnableInflateUserPowerRange = 0;
            Double ldbInflateUserPowerRangeFrom = 0.0;
            Double ldbInflateUserPowerRangeTo = 100.0;
            Double ldbInflateUserValue = 0.0;

            double ldbMinUserPowerValue = 0.0;
            double ldbMaxUserPowerValue = 0.0;
            double ldbUserPowerValue = 0.0;

            bool lboIsFixedRetainer = false;

            if (u_inFixingID > 0)
            {
                CAMDeviceLib.IhybridBase lhybridDevice = m_pCAMDevice as CAMDeviceLib.IhybridBase;

                CAMDeviceLib._SimpleDeviceConfigStruct lDeviceConfiguration;

                double ldbMinInflateValue = 0.0;
                double ldbMaxInflateValue = 0.0;
                double ldbInflateValue = 0.0;
                double ldbMinInflateFocusDifferenceValue = 0.0;
                CAMDeviceLib._EFocusDifferenceMode lFocusDifferenceMode = CAMDeviceLib._EFocusDifferenceMode.FocusDifferenceMode_None;
                double ldbMaxInflateFocusDifferenceValue = 0.0;
                SByte lboUseVacuumTable = 0;
                SByte lboUseLaserControl = 0;
                double ldbInflateFocusDifferenceValue = 0.0;
                double ldbMaxFocusDifference = 0.0;
                double ldbMaxEntryDifference = 0.0;
                double ldbFocusDifferenceResetPosition = 0.0;
                double ldbFocusDifferenceResetSpeed = 0.0;
                double ldbBiDirectionalCorrectionMinEntryDifference = 0.0;
                double ldbBiDirectionalCorrectionFactor = 0.0;
                double ldbBiDirectionalBoostCorrectionFactor = 0.0;
                SByte lboUseBidirectionalCorrection = 0;
                SByte lboUseBidirectionalBoostCorrection = 0;
                SByte lboUseSensitiveSensor = 0;
                SByte lboValidRetainerFocusPosition = 0;
                double ldbMinHeadingDistanceMM = 0.0;
                double ldbMinHeadingSpeedMMPS = 0.0;
                Int32 linRecommendedPosition = 0;
                SByte lboCircumferenceFixed = 0;
                SByte lboScreenLengthFixed = 0;
                UInt32 luiRecommendedRetainer = 0;

                // Most of these outputs are discarded. Only the blow-up mode and the user power
                // range bounds from this call reach the properties below.
                lhybridDevice.GetFixingParameters(
                    u_inFixingID,
                    ref ldbMinInflateValue,
                    ref ldbMaxInflateValue,
                    ref ldbInflateValue,
                    ref ldbMinInflateFocusDifferenceValue,
                    ref lBlowUpMode,
                    ref ldbInflateUserPowerRangeFrom,
                    ref ldbInflateUserPowerRangeTo,
                    ref lFocusDifferenceMode,
                    ref ldbMaxInflateFocusDifferenceValue,
                    ref lboUseVacuumTable,
                    ref lboUseLaserControl,
                    ref ldbInflateFocusDifferenceValue,
                    ref ldbMaxFocusDifference,
                    ref ldbMaxEntryDifference,
                    ref ldbFocusDifferenceResetPosition,
                    ref ldbFocusDifferenceResetSpeed,
                    ref ldbBiDirectionalCorrectionMinEntryDifference,
                    ref ldbBiDirectionalCorrectionFactor,
                    ref ldbBiDirectionalBoostCorrectionFactor,
                    ref lboUseBidirectionalCorrection,
                    ref lboUseBidirectionalBoostCorrection,
                    ref lboUseSensitiveSensor,
                    ref lboValidRetainerFocusPosition,
                    ref ldbMinHeadingDistanceMM,
                    ref ldbMinHeadingSpeedMMPS,
                    ref linRecommendedPosition,
                    ref lboCircumferenceFixed,
                    ref lboScreenLengthFixed,
                    ref luiRecommendedRetainer);

                SByte lboDrumVacuumFlag = 0;
                UInt32 luiMaxDegradationTimeSec = 0;
                SByte lboValidRetainerForDrumVacuum = 0;

                // Only lboDrumVacuumUsed from this call is published. The flag, degradation time
                // and retainer validity are discarded.
                lhybridDevice.GetFixingDrumVacuumParams(u_inFixingID, ref lboDrumVacuumUsed, ref lboDrumVacuumFlag, ref luiMaxDegradationTimeSec, ref lboValidRetainerForDrumVacuum);

                // This call takes no fixing ID, so the published inflate user value is the one the
                // device reports as currently in use.
                lhybridDevice.GetUsedBlowUpValue(out ldbInflateUserValue);

                CAMDeviceLib.IDeviceConf lDeviceConf = m_pCAMDevice as CAMDeviceLib.IDeviceConf;

                lDeviceConf.GetConfiguration(out lDeviceConfiguration);

                // Variable power values are read only when the device can both set and get laser
                // power. Otherwise the user power range stays disallowed with all values at 0.
                if (lDeviceConfiguration.boSupportsSettingLaserPower != 0 && lDeviceConfiguration.boSupportsGettingLaserPower != 0)
                {
                    lhybridDevice.GetFixingVariablePowerRange(
                        u_inFixingID,
                        ref lboEnableInflateUserPowerRange,
                        ref ldbMinUserPowerValue,
                        ref ldbMaxUserPowerValue);

                    lhybridDevice.GetFixingVariablePower(
                        u_inFixingID,
                        out ldbUserPowerValue);
                }

                // The retainer counts as fixed only when the device configuration selects fixed
                // retainer mode. This is evaluated only for a positive fixing ID.
                lboIsFixedRetainer = lDeviceConfiguration.eRetainerSelectionMode == CAMDeviceLib._ERetainerSelectionMode.ERetainerSelectionMode_Fixed;
            }

            // The results are written through properties, with no explicit notification here. This
            // step runs for both the default path and the device path.
            this.IsFixedRetainer = lboIsFixedRetainer;

            this.IsInflateUserDefined = lBlowUpMode == CAMDeviceLib._EBlowUpMode.BlowUpMode_Userdefined;
            this.IsInflateAlways = lBlowUpMode == CAMDeviceLib._EBlowUpMode.BlowUpMode_Always;
            this.InflateUserValueFrom = ldbInflateUserPowerRangeFrom;
            this.InflateUserValueTo = ldbInflateUserPowerRangeTo;
            this.InflateUserValue = ldbInflateUserValue;

            // The device returns flags as SByte. Convert.ToBoolean maps any nonzero value to true.
            this.IsDrumVacuumUsed = Convert.ToBoolean(lboDrumVacuumUsed);

            this.IsUserPowerRangeAllowed = Convert.ToBoolean(lboEnableInflateUserPowerRange);
            this.MinUserPowerValue = ldbMinUserPowerValue;
            this.MaxUserPowerValue = ldbMaxUserPowerValue;
            this.UserPowerValue = ldbUserPowerValue;
        }

        /// <summary>
        /// Rebuilds or refreshes the per-channel laser power displays from the required power and
        /// percentage tolerances. It also decides whether the exposure intensity display shows.
        /// </summary>
        public void UpdateLaserPowerSetup(
            [In] UInt32 u_uiNrOfPowerDisplays,
            [In, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_R8)] double[] u_pdbRequiredPowerWatt,
            [In]double u_dbWarningTolerance,
            [In]double u_dbErrorTolerance)
        {
            CAMDeviceLib.ICAMOutputDevice lICAMOutputDev = m_pCAMDevice as CAMDeviceLib.ICAMOutputDevice;
            CAMDeviceLib._EOutputTechnologyType lTechnology;
            lICAMOutputDev.GetOutputTechnology(out lTechnology);

            CAMDeviceLib.IDeviceConf lDeviceConf = m_pCAMDevice as CAMDeviceLib.IDeviceConf;
            CAMDeviceLib._SimpleDeviceConfigStruct lDeviceConfiguration;
            lDeviceConf.GetConfiguration(out lDeviceConfiguration);

            // Because && binds tighter than ?:, the display is Visible only when the technology is
            // DLX and the UV exposer option flag is nonzero.
            IsExposureIntensityVisible = lTechnology == CAMDeviceLib._EOutputTechnologyType.OutputTechnologyType_DLX && Convert.ToBoolean(lDeviceConfiguration.boHasUVExposerOption) ? Visibility.Visible : Visibility.Collapsed;
            OnPropertyChanged("IsExposureIntensityVisible");
            
            // Update the Laser Power Displays

            // No Power Displays necessary
            if (u_uiNrOfPowerDisplays == 0)
            {
                // With no displays requested, the list is emptied and the laser power visibility
                // is re-raised so its binding re-evaluates.
                m_LaserPowerDisplayList.Clear();
                OnPropertyChanged("LaserPowerDisplayList");

                OnPropertyChanged("IsLaserPowerVisible");
            }
            else // laserpower display is necessary
            {
                if (u_pdbRequiredPowerWatt == null || u_uiNrOfPowerDisplays > u_pdbRequiredPowerWatt.Length)
                {
                    // The array must hold at least as many entries as displays requested. A null
                    // array or a shorter array raises the exception before the list is touched.
                    throw ZaldavexExceptions.CreateException(6, 0, 1);
                }

                // A count mismatch discards all existing displays, so the loop below creates fresh
                // ones. With a matching count, the existing instances are kept and updated in
                // place.
                if (u_uiNrOfPowerDisplays != m_LaserPowerDisplayList.Count)
                {
                    m_LaserPowerDisplayList.Clear();
                }

                for (uint luiPowerDisplayNr = 0; luiPowerDisplayNr < u_uiNrOfPowerDisplays; luiPowerDisplayNr++)
                {
                    // The tolerances are percentages of the required power. Example: 10 W
                    // required, warning 5, error 10 gives a warning band of 9.5 to 10.5 W and an
                    // error band of 9 to 11 W.
                    double ldbMinWarningPower = u_pdbRequiredPowerWatt[luiPowerDisplayNr] * u_dbWarningTolerance / 100 ;
                    double ldbMinErrorPower = u_pdbRequiredPowerWatt[luiPowerDisplayNr] * u_dbErrorTolerance / 100;
                    
                    double ldbMinWarningValue = u_pdbRequiredPowerWatt[luiPowerDisplayNr] - ldbMinWarningPower;
                    double ldbMaxWarningValue = u_pdbRequiredPowerWatt[luiPowerDisplayNr] + ldbMinWarningPower;
                    double ldbMinErrorValue = u_pdbRequiredPowerWatt[luiPowerDisplayNr] - ldbMinErrorPower;
                    double ldbMaxErrorValue = u_pdbRequiredPowerWatt[luiPowerDisplayNr] + ldbMinErrorPower;

                    if (luiPowerDisplayNr < m_LaserPowerDisplayList.Count)
                    {
                        m_LaserPowerDisplayList[(int)luiPowerDisplayNr].Update(ldbMinWarningValue, ldbMaxWarningValue, ldbMinErrorValue, ldbMaxErrorValue);
                    }
                    else
                    {
                        // New displays take the current theme. Displays updated in place keep the
                        // theme they already have.
                        LaserPowerDisplay lNewLaserPowerDisplay = new LaserPowerDisplay(ldbMinWarningValue, ldbMaxWarningValue, ldbMinErrorValue, ldbMaxErrorValue);
                        lNewLaserPowerDisplay.IsDarkTheme = IsDarkTheme;
                        m_LaserPowerDisplayList.Add(lNewLaserPowerDisplay);
                    }

                    // The measured value is shown only when a user power range is allowed or
                    // service access is active.
                    m_LaserPowerDisplayList[(int)luiPowerDisplayNr].UpdateValueVisibility(m_boIsUserPowerRangeAllowed || IsServiceAccess);
                }

                OnPropertyChanged("LaserPowerDisplayList");
                OnPropertyChanged("IsLaserPowerVisible");
            }
        }

        /// <summary>
        /// Forwards instability and flash state to one channel's display. A channel number at or
        /// beyond the list count is ignored, which includes every channel when
        /// UpdateLaserPowerSetup has not built any displays.
        /// </summary>
        public void UpdateLaserInstable(
            [In]UInt32 u_uiChannelNr,
            [In]bool u_boInstableUp,
            [In]bool u_boInstableDown,
            [In]bool u_boFlash,
            [In]UInt32 u_uiFlashLaserInstableValuePercent)
        {
            if (m_LaserPowerDisplayList.Count > u_uiChannelNr)
            {
                this.m_LaserPowerDisplayList[(int)u_uiChannelNr].UpdateLaserInstable(u_boInstableUp, u_boInstableDown, u_boFlash, u_uiFlashLaserInstableValuePercent);
            }
        }

        /// <summary>
        /// Passes a measured power to one channel's display. Channels the list does not hold are
        /// ignored.
        /// </summary>
        public void UpdateLaserPower(
            [In]UInt32 u_uiChannelNr,
            [In]Double u_pdbPowerWatt)
        {
            if ((int)u_uiChannelNr < m_LaserPowerDisplayList.Count)
            {
                this.m_LaserPowerDisplayList[(int)u_uiChannelNr].UpdatePower(u_pdbPowerWatt);
            }
        }

        /// <summary>
        /// Updates the exposure intensity value, its label, the current exposer percentage and the
        /// on/off state. Each is announced only when it changed.
        /// </summary>
        public void UpdateExposureIntensity(
            [In]double u_dbExposureIntensity,
            [In]double u_dbCurrentExposerIntensityPercent)
        {
            if (this.ExposureIntensity != u_dbExposureIntensity)
            {
                this.ExposureIntensity = u_dbExposureIntensity;
                this.OnPropertyChanged("ExposureIntensity");
                this.Label_ExposureIntensity = string.Format("{0:0.0} %", u_dbExposureIntensity);
                this.OnPropertyChanged("Label_ExposureIntensity");
            }
            // This fills the label when the value matched the stored one and the branch above was
            // skipped, so the label is never left empty.
            if (String.IsNullOrEmpty(this.Label_ExposureIntensity))
            {
                this.Label_ExposureIntensity = string.Format("{0:0.0} %", u_dbExposureIntensity);
                this.OnPropertyChanged("Label_ExposureIntensity");
            }

            if (this.CurrentExposerIntensityPercent != u_dbCurrentExposerIntensityPercent)
            {
                this.CurrentExposerIntensityPercent = u_dbCurrentExposerIntensityPercent;
                this.OnPropertyChanged("CurrentExposerIntensityPercent");
            }

            // Exposure counts as on for any percentage above zero. Example: 0 means off, 0.1 means
            // on. A flip also raises CurrentUVExposerStatus.
            if (this.IsExposureOn != (u_dbCurrentExposerIntensityPercent > 0))
            {
                this.IsExposureOn = u_dbCurrentExposerIntensityPercent > 0;
                this.OnPropertyChanged("IsExposureOn");
                this.OnPropertyChanged("CurrentUVExposerStatus");
            }
        }

        /// <summary>
        /// Updates tailstock force visibility and its three percentages. The percentages are
        /// applied only while the display is visible.
        /// </summary>
        public void UpdateTailstockForce(
            [In, MarshalAs(UnmanagedType.I1)]bool u_boDisplayTailstockForce,
            [In]double u_dbValuePercent,
            [In]double u_dbMinValuePercent,
            [In]double u_dbMaxValuePercent
            )
        {
            bool lboDisplayTailstockForce = this.IsTailstockForceVisible == Visibility.Visible;

            // The local flag is updated to the requested state, so a call that makes the display
            // visible also applies the values in that same call.
            if (lboDisplayTailstockForce != u_boDisplayTailstockForce)
            {
                lboDisplayTailstockForce = u_boDisplayTailstockForce;
                this.IsTailstockForceVisible = lboDisplayTailstockForce ? Visibility.Visible : Visibility.Collapsed;
                this.OnPropertyChanged("IsTailstockForceVisible");
            }

            // While the display is hidden, incoming values are dropped rather than stored. The
            // stored percentages keep their last visible state.
            if (lboDisplayTailstockForce)
            {
                if (this.TailstockForcePercent != u_dbValuePercent)
                {
                    this.TailstockForcePercent = u_dbValuePercent;
                    this.OnPropertyChanged("TailstockForcePercent");
                }

                if (this.MinTailstockForcePercent != u_dbMinValuePercent)
                {
                    this.MinTailstockForcePercent = u_dbMinValuePercent;
                    this.OnPropertyChanged("MinTailstockForcePercent");
                }

                if (this.MaxTailstockForcePercent != u_dbMaxValuePercent)
                {
                    this.MaxTailstockForcePercent = u_dbMaxValuePercent;
                    this.OnPropertyChanged("MaxTailstockForcePercent");
                }
            }
        }

        private delegate void SetAxisTestDelegate(double u_dbProgressPercent);

        /// <summary>
        /// May be called off the UI thread. It queues SetAxisTestHandler on the UI dispatcher and
        /// returns without waiting for it to run.
        /// </summary>
        public void SetAxisTestProgressAsync([In]double u_dbPercent)
        {
            this.m_UIThreadDispatcher.BeginInvoke(new SetAxisTestDelegate(this.SetAxisTestHandler), new object[] { u_dbPercent });
        }
        private void SetAxisTestHandler(double u_dbProgressPercent)
        {
            // double.MaxValue is the end marker: it collapses the progress display.
            // AxisTestProgress is still assigned MaxValue afterwards. Nothing here makes the
            // display visible again.
            if (u_dbProgressPercent == double.MaxValue)
            {
                AxisTestProgressVisibility = Visibility.Collapsed;
            }
            AxisTestProgress = u_dbProgressPercent;
        }

        /// <summary>
        /// Stores the channel count only when it differs. No notification is raised here.
        /// </summary>
        public void SetNrOfChannels(
            [In]UInt32 u_uiNrOfChannels)
        {
            if (this.NrOfChannels != u_uiNrOfChannels)
            {
                this.NrOfChannels = u_uiNrOfChannels;
            }
        }

        /// <summary>
        /// A change in focus wizard support raises FocusWizardSupported and rebuilds the menu. An
        /// unchanged value does nothing.
        /// </summary>
        public void SetFocusWizardSupport([In]_ESupportFocusWizard u_eSupportFocusWizard)
        {
            if (m_eSupportFocusWizard != u_eSupportFocusWizard)
            {
                m_eSupportFocusWizard = u_eSupportFocusWizard;
                OnPropertyChanged("FocusWizardSupported");
                NotifyRebuildMenu();
            }

        }

        /// <summary>
        /// Reports every finished job through SetMQTTJobResult, then advances or resets the
        /// calibration wizard stage that matches the command mode. Any result other than OK takes
        /// the reset path. Modes not listed below only produce the MQTT report.
        /// </summary>
        public void OnJobTermination(
            [In]_EEngraveCmdMode u_eCmdMode, 
            [In]_EJobTerminationResult u_eJobTerminationResult, 
            [In][MarshalAs(UnmanagedType.BStr)] string u_strJobName, 
            [In]_SimpleMQTT_I40_Data u_I40_Data)
        {
            SetMQTTJobResult(u_eJobTerminationResult, u_strJobName, u_I40_Data);

            if (u_eJobTerminationResult == _EJobTerminationResult.OK)
            {
                if(u_eCmdMode == _EEngraveCmdMode.EngraveCmdMode_CalibrateFocus ||
                   u_eCmdMode == _EEngraveCmdMode.EngraveCmdMode_CalibrateFocusWithCurrentJob)
                {
                    // A successful focus calibration moves Stage_1 to Stage_2 and Stage_3 to
                    // Stage_4, clearing the chosen best column. In any other stage, success
                    // changes nothing.
                    if (FocusWizardStage == EFocusWizardStage.Stage_1)
                    {
                        this.FocusWizard_BestColumn = 0; // invalidate value
                        FocusWizardStage = EFocusWizardStage.Stage_2;
                    }
                    else if (FocusWizardStage == EFocusWizardStage.Stage_3)
                    {
                        this.FocusWizard_BestColumn = 0; // invalidate value
                        FocusWizardStage = EFocusWizardStage.Stage_4;
                    }
                }
                else if(u_eCmdMode == _EEngraveCmdMode.EngraveCmdMode_CalibrateInterlacedLaserBeam)
                { 
                    // A successful interlaced alignment advances only from Stage_1. The started
                    // flag is cleared whether or not the stage moved.
                    if (ChannelAlignmentInterlaced_Stage == EFocusWizardStage.Stage_1)
                    {
                        ChannelAlignmentInterlaced_Stage = EFocusWizardStage.Stage_2;
                    }
                    this.ChannelAlignmentInterlacedWasStarted = false;
                }
                else if (u_eCmdMode == _EEngraveCmdMode.EngraveCmdMode_CalibrateLaserBeam)
                {
                    this.ChannelAlignmentWasStarted = false;
                }
                else if (u_eCmdMode == _EEngraveCmdMode.EngraveCmdMode_MillingCalibrationDistanceToPrintformSurface)
                {
                    // A successful milling distance calibration advances only from Stage_1 to
                    // Stage_2.
                    if(MillDistanceStage == EFocusWizardStage.Stage_1)
                    {
                        MillDistanceStage = EFocusWizardStage.Stage_2;
                    }
                }
            }
            else
            {
                if (u_eCmdMode == _EEngraveCmdMode.EngraveCmdMode_CalibrateFocus ||
                    u_eCmdMode == _EEngraveCmdMode.EngraveCmdMode_CalibrateFocusWithCurrentJob)
                {
                    // A failed focus calibration always returns the wizard to Stage_1, from
                    // whatever stage it was in.
                    FocusWizardStage = EFocusWizardStage.Stage_1;
                }
                else if (u_eCmdMode == _EEngraveCmdMode.EngraveCmdMode_CalibrateInterlacedLaserBeam)
                {
                    // A failure resets the interlaced alignment to Stage_1 and clears its started
                    // flag, the same as success does.
                    ChannelAlignmentInterlaced_Stage = EFocusWizardStage.Stage_1;
                    this.ChannelAlignmentInterlacedWasStarted = false;
                }
                else if (u_eCmdMode == _EEngraveCmdMode.EngraveCmdMode_CalibrateLaserBeam)
                {
                    this.ChannelAlignmentWasStarted = false;
                }
                else if (u_eCmdMode == _EEngraveCmdMode.EngraveCmdMode_MillingCalibrationDistanceToPrintformSurface)
                {
                    MillDistanceStage = EFocusWizardStage.Stage_1;
                }
            }

        }

        /// <summary>
        /// Shows a modal retainer picker, starting from the given ID.
        /// </summary>
        public void OpenRetainerSelectionDialogForEmulation(
            [In, Out]ref Int32 u_inRetainerID)
        {
            View.RetainerSelectionForEmulationDlg lRetSelDlg = new View.RetainerSelectionForEmulationDlg(u_inRetainerID, 1, 16);

            bool? ldboDlgResult = lRetSelDlg.ShowDialog();
            // ShowDialog returns a nullable bool. Only an explicit true writes the selection back,
            // so cancel or close leaves u_inRetainerID unchanged.
            if (ldboDlgResult == true)
            {
                u_inRetainerID = lRetSelDlg.RetainerID;
            }
        }

        /// <summary>
        /// Publishes the retainer state. The full reload runs only when validity or the retainer
        /// number changed, or when m_boDeviceChangedAndReadNewValues requests a refresh after a
        /// device change.
        /// </summary>
        public void RetainerValid(
            [In]bool u_boValid,
            [In]Int32 u_inRetainerNr,
            [In]bool u_boManXZeroPosAllowed,
            [In]bool u_boVariableRetainerSizeSupported,
            [In]_EPrintformMeasurementMode u_ePrintformMeasurementMode,
            [In]bool u_boAutoFocusAllowed
            )
        {
            if ((ValidRetainer != Convert.ToBoolean(u_boValid)) || (CurrentRetainerNr != u_inRetainerNr) || m_boDeviceChangedAndReadNewValues)
            {
                ValidRetainer = Convert.ToBoolean(u_boValid);
                CurrentRetainerNr = u_inRetainerNr;

                OnPropertyChanged("ValidRetainer");
                OnPropertyChanged("CurrentRetainerNr");

                if (ValidRetainer)
                {
                    // For a valid retainer, the circumference and screen length fixed flags are
                    // read from the fixing parameters for this retainer number. All other outputs
                    // are discarded.
                    if (m_pCAMDevice != null)
                    {
                        SByte lboCircumferenceFixed = 0;
                        SByte lboScreenLengthFixed = 0;

                        CAMDeviceLib.IhybridBase lhybridDevice = m_pCAMDevice as CAMDeviceLib.IhybridBase;
                        // If the device does not implement IhybridBase, both flags stay 0 and are
                        // published as not fixed.
                        if (lhybridDevice != null)
                        {
                            double ldbMinInflateValue = 0.0;
                            double ldbMaxInflateValue = 0.0;
                            double ldbInflateValue = 0.0;
                            double ldbMinInflateFocusDifferenceValue = 0.0;
                            CAMDeviceLib._EBlowUpMode lBlowUpMode = CAMDeviceLib._EBlowUpMode.BlowUpMode_Never;
                            double ldbInflateUserPowerRangeFrom = 0.0;
                            double ldbInflateUserPowerRangeTo = 0.0;
                            CAMDeviceLib._EFocusDifferenceMode lFocusDifferenceMode = CAMDeviceLib._EFocusDifferenceMode.FocusDifferenceMode_None;
                            double ldbMaxInflateFocusDifferenceValue = 0.0;
                            SByte lboUseVacuumTable = 0;
                            SByte lboUseLaserControl = 0;
                            double ldbInflateFocusDifferenceValue = 0.0;
                            double ldbMaxFocusDifference = 0.0;
                            double ldbMaxEntryDifference = 0.0;
                            double ldbFocusDifferenceResetPosition = 0.0;
                            double ldbFocusDifferenceResetSpeed = 0.0;
                            double ldbBiDirectionalCorrectionMinEntryDifference = 0.0;
                            double ldbBiDirectionalCorrectionFactor = 0.0;
                            double ldbBiDirectionalBoostCorrectionFactor = 0.0;
                            SByte lboUseBidirectionalCorrection = 0;
                            SByte lboUseBidirectionalBoostCorrection = 0;
                            SByte lboUseSensitiveSensor = 0;
                            SByte lboValidRetainerFocusPosition = 0;
                            double ldbMinHeadingDistanceMM = 0.0;
                            double ldbMinHeadingSpeedMMPS = 0.0;
                            Int32 linRecommendedPosition = 0;
                            UInt32 luiRecommendedRetainer = 0;

                            lhybridDevice.GetFixingParameters(
                                u_inRetainerNr,
                                ref ldbMinInflateValue,
                                ref ldbMaxInflateValue,
                                ref ldbInflateValue,
                                ref ldbMinInflateFocusDifferenceValue,
                                ref lBlowUpMode,
                                ref ldbInflateUserPowerRangeFrom,
                                ref ldbInflateUserPowerRangeTo,
                                ref lFocusDifferenceMode,
                                ref ldbMaxInflateFocusDifferenceValue,
                                ref lboUseVacuumTable,
                                ref lboUseLaserControl,
                                ref ldbInflateFocusDifferenceValue,
                                ref ldbMaxFocusDifference,
                                ref ldbMaxEntryDifference,
                                ref ldbFocusDifferenceResetPosition,
                                ref ldbFocusDifferenceResetSpeed,
                                ref ldbBiDirectionalCorrectionMinEntryDifference,
                                ref ldbBiDirectionalCorrectionFactor,
                                ref ldbBiDirectionalBoostCorrectionFactor,
                                ref lboUseBidirectionalCorrection,
                                ref lboUseBidirectionalBoostCorrection,
                                ref lboUseSensitiveSensor,
                                ref lboValidRetainerFocusPosition,
                                ref ldbMinHeadingDistanceMM,
                                ref ldbMinHeadingSpeedMMPS,
                                ref linRecommendedPosition,
                                ref lboCircumferenceFixed,
                                ref lboScreenLengthFixed,
                                ref luiRecommendedRetainer);
                        }

                        IsCircumferenceFixed = Convert.ToBoolean(lboCircumferenceFixed);
                        IsScreenLengthFixed = Convert.ToBoolean(lboScreenLengthFixed);
                        TestPatternCircumference = CurrentCircumference;

                        // Device limits are read only for retainer numbers up to 16. Above that,
                        // the stored limits and the circumference and screen length lists are left
                        // as they were.
                        if (CurrentRetainerNr <= 16)
                        {
                            double ldbMinCircumferenceMM;
                            double ldbMaxCircumferenceMM;
                            double ldbMinScreenLengthMM;
                            double ldbMaxScreenLengthMM;
                            double ldbLeftScreenOffsetMM;
                            double ldbRightScreenOffsetMM;

                            m_pOutputModule.GetDeviceProperties(
                                out ldbMinCircumferenceMM,
                                out ldbMaxCircumferenceMM,
                                out ldbMinScreenLengthMM,
                                out ldbMaxScreenLengthMM,
                                out ldbLeftScreenOffsetMM,
                                out ldbRightScreenOffsetMM);

                            this.m_dbMinCircumferenceMM = ldbMinCircumferenceMM;
                            this.m_dbMaxCircumferenceMM = ldbMaxCircumferenceMM;
                            this.m_dbMinScreenLengthMM = ldbMinScreenLengthMM;
                            this.m_dbMaxScreenLengthMM = ldbMaxScreenLengthMM;
                            this.m_dbLeftScreenOffsetMM = ldbLeftScreenOffsetMM;
                            this.m_dbRightScreenOffsetMM = ldbRightScreenOffsetMM;

                            OnPropertyChanged("MinCircumferenceMM");
                            OnPropertyChanged("MaxCircumferenceMM");
                            OnPropertyChanged("MinScreenLengthMM");
                            OnPropertyChanged("MaxScreenLengthMM");
                            OnPropertyChanged("LeftScreenOffsetMM");
                            OnPropertyChanged("RightScreenOffsetMM");

                            // The lists are loaded after the new limits are stored and announced.
                            LoadCircumferences();
                            LoadScreenLengths();
                        }
                    }
                }
                else
                {
                    // An invalid retainer clears the fixed flags and auto focus and drops the
                    // measurement mode to None. The notifications below then run for both
                    // branches.
                    IsCircumferenceFixed = false;
                    IsScreenLengthFixed = false;
                    AutoFocusAllowed = false;

                    PrintformMeasurementMode = _EPrintformMeasurementMode.PrintformMeasurementMode_None;
                }

                OnPropertyChanged("IsCircumferenceFixed");
                OnPropertyChanged("IsScreenLengthFixed");
                OnPropertyChanged("PrintformMeasurementMode");
                OnPropertyChanged("AutoFocusAllowed");
            }

            // These three checks run only for a valid retainer. Each compares the current value
            // with the argument OR'ed with the refresh flag. Example: valid retainer, flag clear,
            // current false, argument true gives true != false, so the value becomes true.
            if ((ManXZeroPosAllowed != (Convert.ToBoolean(u_boManXZeroPosAllowed) || m_boDeviceChangedAndReadNewValues)) && ValidRetainer)
            {
                ManXZeroPosAllowed = Convert.ToBoolean(u_boManXZeroPosAllowed) && ValidRetainer;

                OnPropertyChanged("ManXZeroPosAllowed");
            }

            if ((VariableRetainerSizeSupported != (Convert.ToBoolean(u_boVariableRetainerSizeSupported) || m_boDeviceChangedAndReadNewValues)) && ValidRetainer)
            {
                VariableRetainerSizeSupported = Convert.ToBoolean(u_boVariableRetainerSizeSupported) && ValidRetainer;
                OnPropertyChanged("VariableRetainerSizeSupported");
            }

            if ((AutoFocusAllowed != (Convert.ToBoolean(u_boAutoFocusAllowed) || m_boDeviceChangedAndReadNewValues)) && ValidRetainer)
            {
                AutoFocusAllowed = Convert.ToBoolean(u_boAutoFocusAllowed) && ValidRetainer;

                this.OnPropertyChanged("AutoFocusAllowed");
                // Auto focus availability affects the menu, so the menu is rebuilt after it
                // changes.
                NotifyRebuildMenu();
            }

            // A mode change, or a pending refresh, is applied only for a valid retainer. An
            // invalid retainer has already set the mode to None above.
            if (PrintformMeasurementMode != u_ePrintformMeasurementMode || m_boDeviceChangedAndReadNewValues)
            {
                // only set measurement data for valid printform
                if (ValidRetainer)
                {
                    PrintformMeasurementMode = ValidRetainer ? u_ePrintformMeasurementMode : _EPrintformMeasurementMode.PrintformMeasurementMode_None;
                    OnPropertyChanged("PrintformMeasurementMode");
                    NotifyRebuildMenu();
                }
            }

            // The refresh flag is cleared at the end, so a device change forces exactly one full
            // re-read.
            m_boDeviceChangedAndReadNewValues = false;
        }

        /// <summary>
        /// Marks the analyzed printform as valid. SetPrintformMeasurementInvalid below clears it.
        /// </summary>
        public void SetPrintformMeasurementValid()
        {
            this.AnalyzedPrintformValid = true;
        }

        public void SetPrintformMeasurementInvalid()
        {
            this.AnalyzedPrintformValid = false;
        }

        /// <summary>
        /// Drives the measurement progress display. Init switches it on before the percentage is
        /// set, and exit switches it off afterwards. A call with both true stores the percentage
        /// and leaves the display inactive.
        /// </summary>
        public void UpdateMeasureProgress(
            [In]bool u_boInit, 
            [In]bool u_boExit, 
            [In]Int32 u_inPercent)
        {
            if (u_boInit == true)
            {
                MeasureProgressActive = true;
            }
            MeasurePrintformDonePercent = u_inPercent;
            if (u_boExit == true)
            {
                MeasureProgressActive = false;
            }
        }

        /// <summary>
        /// Keeps the 3D printform data reference and passes the tolerance to the measurement view
        /// model. It does not open a view.
        /// </summary>
        public void Set3DPrintformData(
            [In]CAMInterOpLib.ID3DPrintform u_pI3DPrintformData,
            [In]double u_dbTolerance)
        {
            m_pI3DPrintformData = u_pI3DPrintformData;

            GetMeasurement3DVM().DisplayPrintFormTolerance = u_dbTolerance;
        }

        /// <summary>
        /// The tolerance is passed by ref but only read here. It is applied to the measurement view
        /// model before the modal dialog opens on that same view model.
        /// </summary>
        public void Show3DPrintformData(ref double u_dbTolerance)
        {
            GetMeasurement3DVM().DisplayPrintFormTolerance = u_dbTolerance;
            
            GALDEVIO.Zaldavex.OutputWPF.View.Measurement.AnalyzedPrintFormDlg lAnalyzedPrintFormDlg = new View.Measurement.AnalyzedPrintFormDlg(GetMeasurement3DVM());
            lAnalyzedPrintFormDlg.ShowDialog();        
        }

        /// <summary>
        /// Forwards the raw measurement grid unchanged to the measurement view model. Validating
        /// the array counts and sizes is left to SetData.
        /// </summary>
        public void SetRawDataFor3DPrintform(
            float u_flCircumference,
            float dbScreenLength,
            float dbStartOffset,
            float dbTolerance,
            Int32 inMeasureReferenceValue,
            float dbSensorResolution,
            Int32 inMeasureMinValue,
            Int32 inMeasureMaxValue,
            UInt32 uiNrOfArrays,
            UInt32 uiArraySize,
            Int32[] pinArrays)
        {
            this.GetMeasurement3DVM().SetData(u_flCircumference,dbScreenLength,dbStartOffset,dbTolerance,inMeasureReferenceValue,dbSensorResolution,inMeasureMinValue,inMeasureMaxValue,uiNrOfArrays,uiArraySize,pinArrays);
        }

        #endregion
    }
}
