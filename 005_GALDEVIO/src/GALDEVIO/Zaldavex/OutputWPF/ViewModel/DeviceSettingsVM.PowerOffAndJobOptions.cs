/*
 * Exposes the device settings page's power-off, policy and job options by reading and writing
 * values on the current CAM device held in m_pCAMDevice. Each getter or setter casts that device
 * to the interface it needs (IOutputHead, ICAMOutputDevice, IhybridBase, IStepperMotor,
 * IChangableFixingSystem) and does nothing, leaving its defaults, when the cast fails. Many job
 * options share one record that GetSpecials reads and SetSpecials writes, so each setter reads the
 * whole record first and writes it back with only its own fields replaced. The command handlers
 * ask the user through ZaldavexTextMgr before acting and then re-read the device so the view shows
 * the new state.
 */
using CAMDeviceLib;
using CAMInterOpLib;
using Newtonsoft.Json;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using GALDEVIO.Zaldavex.OutputWPF.View;
using System;
using System.Windows;
using System.Windows.Input;
using TextMgrLib;
using UnitMgrLib;
using _EBlowUpMode = CAMDeviceLib._EBlowUpMode;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel {
    public partial class DeviceSettingsVM : ViewModelBase, IDeviceSettingsVM, IUnitSinkObj,IDeviceSettingsVMCallback, ITestSelfCalibrationSensorDlgCB, ISinamicsSettingsCB, IAX5000SettingsCB {
        /// <summary>
        /// Created on first access and cached in m_PolicySettingsCancelCommand, so every binding
        /// gets the same RelayCommand instance.
        /// </summary>
        public ICommand PolicySettingsCancelCommand {
            get {
                if (m_PolicySettingsCancelCommand == null) {
                    m_PolicySettingsCancelCommand = new RelayCommand(PolicySettingsCancel);
                }

                return m_PolicySettingsCancelCommand;
            }
        }

        /// <summary>
        /// Restore last saved setup
        /// </summary>
        private void PolicySettingsCancel() {
            //Reset unsaved settings to settings of CamDevice
            ReadPolicySettingsFromDevice(true);
        }

        /// <summary>
        /// Lazily created and cached like the cancel command; running it calls PolicySettingsReset.
        /// </summary>
        public ICommand PolicySettingsResetCommand {
            get {
                if (m_PolicySettingsResetCommand == null) {
                    m_PolicySettingsResetCommand = new RelayCommand(PolicySettingsReset);
                }

                return m_PolicySettingsResetCommand;
            }
        }
        /// <summary>
        /// Set all policies of the device to their default values
        /// </summary>
        private void PolicySettingsReset() {
            // The dialog is shown first and its answer is fetched afterwards with GetResult, so
            // the device is only touched when the user picks Yes.
            ZaldavexTextMgr.ShowQuestionDialog(EQuestionNr.QuestionNr_DeviceResetToDefaults, (uint)(MesgBoxButton.MesgBoxButton_Yes |
            MesgBoxButton.MesgBoxButton_No));
            if (ZaldavexTextMgr.GetResult() == (uint)MesgBoxResult.MesgBoxResult_Yes) {
                // The null check is reached only after a Yes answer, so a missing device raises an
                // exception only when a reset is actually requested.
                if (m_pCAMDevice == null) {
                    throw ZaldavexExceptions.CreateException(ModuleCodes.ModuleCode_OutputWPF_CodeBehind);
                }

                // Resets the policy settings on the device using the flag value and arguments as
                // given here.
                m_pCAMDevice.Reset(0x00100000, 0, Convert.ToSByte(true));
                // Re-reading with true also overwrites any unsaved edits on the page, the same way
                // the cancel command does.
                ReadPolicySettingsFromDevice(true); //Refresh to see changes immediately.
            }
        }

        /// <summary>
        /// Cached RelayCommand for AutoPowerOff, built once on first access.
        /// </summary>
        public ICommand AutoPowerOffCommand {
            get {
                if (m_AutoPowerOffCommand == null) {
                    m_AutoPowerOffCommand = new RelayCommand(AutoPowerOff);
                }

                return m_AutoPowerOffCommand;
            }
        }
        /// <summary>
        /// Disable the power of the laser diode
        /// </summary>
        private void AutoPowerOff() {
            // These stay at 0 when the device is not an IOutputHead, so the laser counts as off
            // and the else branch below is taken.
            sbyte LaserOn = 0;
            sbyte PowerOnMechanismActivated = 0;
            UInt64 eLaserStatus = 0;
            IOutputHead pOutputHead = m_pCAMDevice as IOutputHead;
            if (pOutputHead != null) {
                ushort usChannelInfo = 0;
                // Only the status word of channel 0 is read; the channel info is fetched but not
                // used here.
                pOutputHead.GetChannelStatus(0, out eLaserStatus, ref usChannelInfo);
                pOutputHead.GetLaserOn(out LaserOn);
                pOutputHead.IsLaserPowerOnMechanismActivated(out PowerOnMechanismActivated);
            }

            // Output counts as running only when this single bit is set in the status word; every
            // other bit is ignored by the mask.
            UInt64 COMMAND_RUNNING = 0x0800000000000000;
            bool OutputIsRunning = (eLaserStatus & COMMAND_RUNNING) == COMMAND_RUNNING;

            // Stand-by is offered only when the laser is on and no output is running; in every
            // other case the laser is restarted and its thread ended instead.
            if (LaserOn != 0 && !OutputIsRunning) {


                ZaldavexTextMgr.ShowQuestionDialog(EQuestionNr.QuestionNr_DeviceToStandBy, (uint)(MesgBoxButton.MesgBoxButton_Yes |
                    MesgBoxButton.MesgBoxButton_No));
                if (ZaldavexTextMgr.GetResult() == (uint)MesgBoxResult.MesgBoxResult_Yes) {
                    sbyte boAllowPowerOff = 0;
                    sbyte boAllowPowerOn = 0;
                    // When the device is not an IhybridBase both flags stay 0, so the auto
                    // power-on dialog below is skipped.
                    if (m_pCAMDevice is IhybridBase pHybrid) {
                        pHybrid.GetAllowedPowerStates(ref boAllowPowerOff, ref boAllowPowerOn);
                    }

                    // The device is shut down before the laser is switched off on the output head.
                    m_pCAMDevice.ShutDown(_EShutdownMode.ShutdownMode_Normal, _EDevicePauseMode.DevicePauseMode_None);

                    if (pOutputHead != null) {
                        pOutputHead.SetLaserOn(0);
                    }

                    // The auto power-on dialog appears only when the device reports that powering
                    // on is allowed.
                    if (Convert.ToBoolean(boAllowPowerOn)) {
                        // The details are locked while the dialog is open and unlocked again with
                        // true, true after it is confirmed; on cancel no further call follows
                        // here.
                        m_ArrangerVM.SetAutoPowerOnDetailsAllowed(false, false);
                        AutoPowerOn apo = new AutoPowerOn();
                        // ShowDialog returns a nullable bool; only an explicit true counts as
                        // confirmation.
                        bool? result = apo.ShowDialog();
                        if (result != null && (bool)result) {
                            bool? isAutoPowerOnActivated = apo.IsAutoPowerOnActivated();
                            m_ArrangerVM.SetAutoPowerOnDetailsAllowed(true, true);

                            sbyte sbAllowPowerOff = 0;
                            sbyte sbAllowPowerOn = 0;
                            sbyte sbAutoPowerOff = 0;
                            sbyte sbAutoPowerOn = 0;
                            CAMDeviceLib._StructPowerOn stPowerOnDetails;
                            // The power-on schedule is read back from the device after the dialog
                            // closes, so the check below uses the schedule the device holds at
                            // that moment.
                            GetAutoPowerOffOnValuesAndDetails(out sbAllowPowerOff, out sbAllowPowerOn, out sbAutoPowerOff, out sbAutoPowerOn, out stPowerOnDetails);

                            // A null or false answer from the dialog leaves the schedule untouched
                            // and shows no warning.
                            if (isAutoPowerOnActivated != null && (bool)isAutoPowerOnActivated) {
                                // At least one weekday must be active; otherwise auto power-on is
                                // switched off on the arranger and a warning is shown.
                                if (stPowerOnDetails.Mon.boIsActivated != 0 || stPowerOnDetails.Tue.boIsActivated != 0 || stPowerOnDetails.Wed.boIsActivated != 0 || stPowerOnDetails.Thu.boIsActivated != 0 || stPowerOnDetails.Fri.boIsActivated != 0 || stPowerOnDetails.Sat.boIsActivated != 0 || stPowerOnDetails.Sun.boIsActivated != 0) {

                                    int Weekday;
                                    uint Hour;
                                    uint Minute;

                                    DateTime curTime = DateTime.Now;
                                    // GetNextPowerOn gives the next scheduled start time; the
                                    // weekday, hour and minute out values are not used further
                                    // here.
                                    DateTime operationon = GetNextPowerOn(stPowerOnDetails, out Weekday, out Hour, out Minute);
                                    TimeSpan timeSpanTilPoweron = operationon - curTime;
                                    // Example: now 08:00:00 and next power-on 08:00:10 gives 10
                                    // seconds, so the flag is true; a start at 08:01:00 gives 60
                                    // seconds and false.
                                    bool boIsLessThan20SecToNextPowerOn = timeSpanTilPoweron.TotalSeconds < 20;

                                    if (pOutputHead != null) { 
                                        // The schedule and the short-interval flag are passed
                                        // together so the output head can plan the laser restart.
                                        pOutputHead.OnRestartLaserAt(stPowerOnDetails, Convert.ToSByte(boIsLessThan20SecToNextPowerOn));
                                    }
                                } else {
                                    // Auto power-on is cleared on the arranger and its details are
                                    // unlocked before the user is told that no day was chosen.
                                    m_ArrangerVM.Options_AutoPowerOn = false;
                                    m_ArrangerVM.SetAutoPowerOnDetailsAllowed(true, true);
                                    ZaldavexTextMgr.ShowWarningDialog(EWarningNr.WarningNr_NoPowerOnDaySelected);
                                }
                            }
                        }
                    }
                }
            } else {
                // Reached when the laser is off or output is running; with no output head nothing
                // happens.
                if (pOutputHead != null) {
                    pOutputHead.RestartLaserAndTerminateThread();
                }
            }
        }
       
        /// <summary>
        /// The setter raises PropertyChanged only when the value really changes, then queues
        /// NotifyApplicationBusyChanged on the UI dispatcher with BeginInvoke, so that handler runs
        /// later and not inside the setter.
        /// </summary>
        public bool IsApplicationBusy {
            get { return m_boIsApplicationBusy; }
            set {
                if (m_boIsApplicationBusy != value) {
                    m_boIsApplicationBusy = value;
                    OnPropertyChanged("IsApplicationBusy");
                    Application.Current.Dispatcher.BeginInvoke(new NotifyApplicationBusyChangedHandler(NotifyApplicationBusyChanged));
                }
            }
        }

        /// <summary>
        /// Sets and restores the start of the mark in the image file after a data error 
        /// </summary>
        public void GetLaserRestartWithinFile(out sbyte u_sbSupported, out sbyte u_sbEnabled, out double u_dbPos) {
            // Outputs start at 0 so callers get "not supported, disabled, position 0" when the
            // device is not an IOutputHead.
            u_dbPos = 0;
            u_sbSupported = 0;
            u_sbEnabled = 0;
            if (m_pCAMDevice is IOutputHead oOutputDevice) {
                oOutputDevice.GetLaserRestartWithinFile(out u_sbSupported, out u_sbEnabled, out u_dbPos);
                // Only when the feature is supported but switched off is the position replaced
                // with the X axis origin.
                if (Convert.ToBoolean(u_sbSupported) && (Convert.ToBoolean(u_sbEnabled) == false)) {
                    if (m_pCAMDevice is IStepperMotor pxMotorCtrl) {
                        double pdbOrigin = 0;
                        sbyte IsAbsolutCoordSystem = 0;
                        sbyte pbsRefOK = 0;
                        sbyte XAxisIs2points = 0;
                        pxMotorCtrl.GetAxisXStatus(ref pdbOrigin, ref pbsRefOK, ref IsAbsolutCoordSystem, ref XAxisIs2points);
                        // The origin is used only in an absolute coordinate system and when it is
                        // not negative; for example an origin of 12.5 becomes the position, while
                        // -3 keeps the value from the device.
                        if (Convert.ToBoolean(IsAbsolutCoordSystem) && pdbOrigin >= 0) {
                            u_dbPos = pdbOrigin;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the restart-within-file setting; a test output never keeps continue-engraving on.
        /// </summary>
        public void SetLaserRestartWithinFile(bool u_boTestoutput, bool u_boContinueEngraving, double u_dbPos) {
            if (m_pCAMDevice is IOutputHead oOutputDevice) {
                // Test output overrides the request: true, true is sent to the device as false.
                if (u_boTestoutput && u_boContinueEngraving) {
                    u_boContinueEngraving = false;
                }

                oOutputDevice.SetLaserRestartWithinFile(Convert.ToSByte(u_boContinueEngraving), u_dbPos);
            }
        }
        /// <summary>
        /// Returns the fast-advance flag from the shared specials record and the maximum skip and
        /// leading-space advance speed.
        /// </summary>
        public void GetFastAdvance(out sbyte u_sbFastAdvance, out _ESkipAndLSAdvSpeed u_SkipAndLeadingspaceAdvanceSpeed) {
            u_sbFastAdvance = 0;
            // This speed is the default when the device is not an ICAMOutputDevice.
            u_SkipAndLeadingspaceAdvanceSpeed = _ESkipAndLSAdvSpeed.SkipAndLSAdvSpeed_OutputSpeedExcept1stLS;
            if (m_pCAMDevice is ICAMOutputDevice oOutputDevice) {
                oOutputDevice.GetMaxSkipAndLeadingspaceAdvanceSpeed(out u_SkipAndLeadingspaceAdvanceSpeed);
                sbyte bsShutDownAfterOutput = 0, bsPowerOn = 0, bsReferenceBeforeOutput = 0;
                _EMoveAfterOutput eMoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_NoMovement;
                double dbPositionMM = 0;
                double dbEncoder0OffsetPerJob = 0;
                uint uiEngravingSteps = 0;
                sbyte bsMultiLayerOutput = 0, bsMultiLayerBG100DuringLastStep = 0;
                int inMultiLayerBeginAt = 0;
                // The whole specials record has to be read even though only the fast-advance flag
                // is passed back to the caller.
                oOutputDevice.GetSpecials(ref bsShutDownAfterOutput, ref bsPowerOn, ref bsReferenceBeforeOutput,
                                                 ref eMoveAfterOutput, ref dbPositionMM, ref u_sbFastAdvance,
                                                 ref uiEngravingSteps, ref dbEncoder0OffsetPerJob,
                                                 ref bsMultiLayerOutput, ref bsMultiLayerBG100DuringLastStep, ref inMultiLayerBeginAt);
            }
        }

        /// <summary>
        /// Read-modify-write of the specials record: only the fast-advance flag is replaced by the
        /// caller's value.
        /// </summary>
        public void SetFastAdvance(bool u_boFastAdvance) {
            if (m_pCAMDevice is ICAMOutputDevice oOutputDevice) {
                sbyte bsShutDownAfterOutput = 0, bsPowerOn = 0, bsReferenceBeforeOutput = 0;
                sbyte bsFastAdvance = 0;
                sbyte bsMultiLayerOutput = 0, bsMultiLayerBG100DuringLastStep = 0;
                _EMoveAfterOutput eMoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_NoMovement;
                double dbPositionMM = 0;
                double dbEncoder0OffsetPerJob = 0;
                uint uiEngravingSteps = 0;
                int inMultiLayerBeginAt = 0;

                // Reading first keeps the other fields as the device has them; writing zeros there
                // would overwrite those settings.
                oOutputDevice.GetSpecials(ref bsShutDownAfterOutput, ref bsPowerOn,
                                                 ref bsReferenceBeforeOutput, ref eMoveAfterOutput,
                                                 ref dbPositionMM, ref bsFastAdvance,
                                                 ref uiEngravingSteps, ref dbEncoder0OffsetPerJob,
                                                 ref bsMultiLayerOutput, ref bsMultiLayerBG100DuringLastStep,
                                                 ref inMultiLayerBeginAt);

                // SetSpecials takes one argument fewer than GetSpecials; the multi-layer BG100
                // flag that was read is not passed back.
                oOutputDevice.SetSpecials(bsShutDownAfterOutput, bsPowerOn, bsReferenceBeforeOutput,
                    eMoveAfterOutput, dbPositionMM, Convert.ToSByte(u_boFastAdvance),
                    uiEngravingSteps, dbEncoder0OffsetPerJob, bsMultiLayerOutput,
                    inMultiLayerBeginAt);
            }
        }
        /// <summary>
        /// Returns whether print-form measuring is active, whether the automatic mode applies to
        /// the current retainer, and the tolerance.
        /// </summary>
        public void GetMeasurePrintingForm(out sbyte u_sbMeasurePrintingForm, out sbyte u_sbMeasurePrintingFormEnabled,
           out double u_dbTolerance) {
            u_sbMeasurePrintingForm = 0;
            u_sbMeasurePrintingFormEnabled = 0;
            u_dbTolerance = 0;
            // Without a Z axis sensor all three outputs stay 0 and the device is not queried.
            if (!GetConfiguration.AxisZ_SupportsSensor) {
                return;
            }

            CAMDeviceLib._EPrintformMeasurementMode eMeasurePrintingFormMode = CAMDeviceLib._EPrintformMeasurementMode.PrintformMeasurementMode_None;

            // The retainer number stays 0 when the device has no changeable fixing system, which
            // skips the per-retainer check below.
            IChangableFixingSystem pFixingControl = m_pCAMDevice as IChangableFixingSystem;
            int inRetainerNr = 0;
            if (pFixingControl != null) {

                sbyte boHolderIsEmpty = 0;
                pFixingControl.GetFixingID(ref inRetainerNr, ref boHolderIsEmpty);


            }

            IhybridBase pHybrid = m_pCAMDevice as IhybridBase;

            if (pHybrid != null) {
                pHybrid.GetMeasurePrintform(ref u_sbMeasurePrintingForm, ref u_dbTolerance);

                // Only a positive retainer number is checked; with 0 the mode stays None.
                if (0 < inRetainerNr) {
                    sbyte boIsAllowed = 0;
                    pHybrid.IsPrintformMeasuringAllowedForRetainer(inRetainerNr, ref eMeasurePrintingFormMode,
                        ref boIsAllowed);
                }
            }

            // The enabled flag is 1 only when the device reports the automatic mode for the
            // current retainer; the allowed flag it returns is not consulted.
            u_sbMeasurePrintingFormEnabled = Convert.ToSByte(eMeasurePrintingFormMode == CAMDeviceLib._EPrintformMeasurementMode.PrintformMeasurementMode_Auto);
        }

        /// <summary>
        /// Writes the measuring flag and tolerance; skipped without a Z axis sensor or an
        /// IhybridBase device.
        /// </summary>
        public void SetMeasurePrintingForm(bool u_boMeasurePrintingForm, double u_dbTolerance) {
            if (!GetConfiguration.AxisZ_SupportsSensor) {
                return;
            }

            if (m_pCAMDevice is IhybridBase pHybrid) {
                pHybrid.SetMeasurePrintform(Convert.ToSByte(u_boMeasurePrintingForm), u_dbTolerance);
            }
        }

        /// <summary>
        /// Returns whether moving after output is allowed, plus the move mode and position taken
        /// from the specials record.
        /// </summary>
        public void GetMoveAfterOutput(out sbyte u_sbMoveAfterOutputAllowed,
            out _EMoveAfterOutput u_eMoveAfterOutput, out double u_dbMoveAfterOutputPosition) {
            u_sbMoveAfterOutputAllowed = 0;
            u_eMoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_NoMovement;
            u_dbMoveAfterOutputPosition = 0;

            if (m_pCAMDevice is ICAMOutputDevice pICAMOutputDevice) {
                // The allowed flag comes from a separate call; the mode and position are filled
                // directly from GetSpecials below.
                pICAMOutputDevice.IsMovementAfterEngraveAllowed(out u_sbMoveAfterOutputAllowed);
                sbyte bsShutDownAfterOutput = 0;

                sbyte bsPowerOn = 0;
                sbyte bsReferenceBeforeOutput = 0;
                sbyte bsFastAdvance = 0;
                sbyte bsMultiLayerOutput = 0, bsMultiLayerBG100DuringLastStep = 0;
                uint uiEngravingSteps = 0;
                int inMultiLayerBeginAt = 0;
                double dbEncoder0OffsetPerJob = 0;

                // Mode and position are read into the caller's out parameters, so they keep their
                // defaults when the device is not an ICAMOutputDevice.
                pICAMOutputDevice.GetSpecials(ref bsShutDownAfterOutput, ref bsPowerOn, ref bsReferenceBeforeOutput, ref u_eMoveAfterOutput, ref u_dbMoveAfterOutputPosition,
                    ref bsFastAdvance, ref uiEngravingSteps, ref dbEncoder0OffsetPerJob, ref bsMultiLayerOutput, ref bsMultiLayerBG100DuringLastStep, ref inMultiLayerBeginAt);
            }
        }

        /// <summary>
        /// Replaces only the move mode and position in the specials record and keeps every other
        /// field as read.
        /// </summary>
        public void SetMoveAfterOutput(_EMoveAfterOutput u_eMoveAfterOutput,
            double u_dbMoveAfterOutputPosition) {
            if (m_pCAMDevice is ICAMOutputDevice pICAMOutputDevice) {
                sbyte bsShutDownAfterOutput = 0;
                sbyte bsPowerOn = 0, bsReferenceBeforeOutput = 0;
                sbyte bsFastAdvance = 0, bsMultiLayerOutput = 0, bsMultiLayerBG100DuringLastStep = 0;
                _EMoveAfterOutput eMoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_NoMovement;
                double dbPositionMM = 0, dbEncoder0OffsetPerJob = 0;
                uint uiEngravingSteps = 0;
                int inMultiLayerBeginAt = 0;
                // The values read for mode and position are discarded; the caller's values go into
                // SetSpecials instead.
                pICAMOutputDevice.GetSpecials(ref bsShutDownAfterOutput, ref bsPowerOn, ref bsReferenceBeforeOutput, ref eMoveAfterOutput, ref dbPositionMM,
                                                  ref bsFastAdvance, ref uiEngravingSteps, ref dbEncoder0OffsetPerJob, ref bsMultiLayerOutput, ref bsMultiLayerBG100DuringLastStep,
                                                  ref inMultiLayerBeginAt);
                pICAMOutputDevice.SetSpecials(bsShutDownAfterOutput, bsPowerOn, bsReferenceBeforeOutput,
                    u_eMoveAfterOutput, u_dbMoveAfterOutputPosition,
                    bsFastAdvance, uiEngravingSteps, dbEncoder0OffsetPerJob, bsMultiLayerOutput,
                    inMultiLayerBeginAt);
            }
        }

        /// <summary>
        /// Builds the list of named per-job Y offsets for a selector, with index 0 meaning no
        /// offset, and reports which entry matches the device's current offset.
        /// </summary>
        public void GetYOffsetForJob(out sbyte u_sbYOffsetForJobAllowed, out string[] u_astrNames,
            out int u_inCurIndex, out string u_strOffset) {
            u_sbYOffsetForJobAllowed = 0;
            u_astrNames = null;
            // Index -1 means the current offset matches no list entry; the caller then sees the
            // numeric value as text.
            u_inCurIndex = -1;
            u_strOffset = "";
            if (!GetConfiguration.SupportsEncoder0OffsetsPerJob) {
                return;
            }

            // Reached only when the configuration flag is true, so the allowed flag is always 1
            // here.
            u_sbYOffsetForJobAllowed = Convert.ToSByte(GetConfiguration.SupportsEncoder0OffsetsPerJob);

            if (m_pCAMDevice is ICAMOutputDevice pICAMOutputDevice) {
                double dbEncoder0OffsetPerJob = 0;
                sbyte bsShutDownAfterOutput = 0, bsPowerOn = 0, bsReferenceBeforeOutput = 0;
                _EMoveAfterOutput eMoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_NoMovement;
                double dbPositionMM = 0;
                sbyte bsFastAdvance = 0;
                uint uiEngravingSteps = 0;
                sbyte bsMultiLayerOutput = 0, bsMultiLayerBG100DuringLastStep = 0;
                int inMultiLayerBeginAt = 0;

                pICAMOutputDevice.GetSpecials(ref bsShutDownAfterOutput, ref bsPowerOn, ref bsReferenceBeforeOutput,
                                                 ref eMoveAfterOutput, ref dbPositionMM, ref bsFastAdvance,
                                                 ref uiEngravingSteps, ref dbEncoder0OffsetPerJob, ref bsMultiLayerOutput, ref bsMultiLayerBG100DuringLastStep,
                                                 ref inMultiLayerBeginAt);
                // The numeric text is the fallback shown when no named entry matches.
                u_strOffset = dbEncoder0OffsetPerJob.ToString();
                // An offset of 0 preselects the "none" entry, unless a named entry with offset 0
                // is found later in the loop.
                if (dbEncoder0OffsetPerJob == 0) {
                    u_inCurIndex = 0;
                }
                //iterate through all AdditionalEncoder0Offsets

                uint inNrOfAdditionalEncoder0Offsets = 0;
                pICAMOutputDevice.GetNrOfAdditionalEncoder0Offsets(out inNrOfAdditionalEncoder0Offsets);


                // One slot more than the device's entries because slot 0 holds the "none" text and
                // entry n goes to slot n+1.
                u_astrNames = new string[inNrOfAdditionalEncoder0Offsets + 1];
                u_astrNames[0] = Strings.IDS_NONE;
                for (uint inIndex = 0; inIndex < inNrOfAdditionalEncoder0Offsets; inIndex++) {
                    CAMDeviceLib._StructEncoder0Setting stEncoder0Setting;
                    stEncoder0Setting = new CAMDeviceLib._StructEncoder0Setting();

                    pICAMOutputDevice.GetAdditionalEncoder0OffsetsByNr(inIndex, ref stEncoder0Setting);
                    u_astrNames[inIndex + 1] = stEncoder0Setting.bstrName;
                    // Example: entries A=5 and B=10 with current offset 10 give names [none, A, B]
                    // and index 2; current 7 gives index -1 and text "7". A later equal offset
                    // overrides an earlier one.
                    if (stEncoder0Setting.dbOffset == dbEncoder0OffsetPerJob)
                        u_inCurIndex = (int)inIndex + 1;
                }
                // With a match the text becomes the entry's name, or the "none" text at index 0.
                if (u_inCurIndex != -1)
                    u_strOffset = u_astrNames[u_inCurIndex];
            }
        }

        /// <summary>
        /// Writes the per-job offset picked by index; u_astrNames must be laid out as
        /// GetYOffsetForJob builds it, with at least u_inSelIndex + 1 entries.
        /// </summary>
        public void SetYOffsetForJob(int u_inSelIndex, string[] u_astrNames, out double u_dbOffsetMM) {
            double dbOffset_mm = 0;
            // A negative index leaves the device untouched and returns 0.
            if (u_inSelIndex >= 0) {
                if (m_pCAMDevice is ICAMOutputDevice pICAMOutputDevice) {
                    uint inNrOfAdditionalEncoder0Offsets = 0;
                    pICAMOutputDevice.GetNrOfAdditionalEncoder0Offsets(out inNrOfAdditionalEncoder0Offsets);
                    string[] astrNames = new String[inNrOfAdditionalEncoder0Offsets];

                    //iterate through all AdditionalEncoder0Offsets
                    for (uint inIndex = 0; inIndex < inNrOfAdditionalEncoder0Offsets; inIndex++) {
                        CAMDeviceLib._StructEncoder0Setting stEncoder0Setting;
                        stEncoder0Setting = new CAMDeviceLib._StructEncoder0Setting();

                        pICAMOutputDevice.GetAdditionalEncoder0OffsetsByNr(inIndex, ref stEncoder0Setting);
                        astrNames[inIndex] = stEncoder0Setting.bstrName;
                    }
                    // Index 0 is the "none" entry and writes an offset of 0.
                    if (u_inSelIndex == 0) {
                        dbOffset_mm = 0;
                    } else if (u_inSelIndex > 0) {
                        CAMDeviceLib._StructEncoder0Setting stEncoder0Setting;
                        stEncoder0Setting = new CAMDeviceLib._StructEncoder0Setting();
                        // The list index is one higher than the device entry number because slot 0
                        // is "none".
                        pICAMOutputDevice.GetAdditionalEncoder0OffsetsByNr((uint)(u_inSelIndex - 1), ref stEncoder0Setting);
                        // If the caller's text still matches the device entry name, that entry's
                        // stored offset is used; otherwise the text is parsed as a number, for
                        // example "2.5" gives 2.5 and unparsable text gives 0.
                        if (stEncoder0Setting.bstrName == u_astrNames[u_inSelIndex]) {
                            dbOffset_mm = stEncoder0Setting.dbOffset;
                        } else {
                            if (!double.TryParse(u_astrNames[u_inSelIndex], out dbOffset_mm)) {
                                dbOffset_mm = 0;
                            }
                        }
                    }
                    sbyte bsShutDownAfterOutput = 0, bsPowerOn = 0, bsReferenceBeforeOutput = 0;

                    _EMoveAfterOutput eMoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_NoMovement;
                    double dbPositionMM = 0;
                    double dbEncoder0OffsetPerJob = 0;
                    uint uiEngravingSteps = 0; 
                    sbyte bsFastAdvance = 0;
                    sbyte bsMultiLayerOutput = 0, bsMultiLayerBG100DuringLastStep = 0;
                    int inMultiLayerBeginAt = 0;

                    pICAMOutputDevice.GetSpecials(ref bsShutDownAfterOutput, ref bsPowerOn, ref bsReferenceBeforeOutput,
                                                     ref eMoveAfterOutput, ref dbPositionMM, ref bsFastAdvance,
                                                     ref uiEngravingSteps, ref dbEncoder0OffsetPerJob, ref bsMultiLayerOutput, ref bsMultiLayerBG100DuringLastStep,
                                                     ref inMultiLayerBeginAt);

                    // Only the per-job encoder 0 offset is replaced. Every other field is
                    // written back exactly as it was read.
                    pICAMOutputDevice.SetSpecials(bsShutDownAfterOutput, bsPowerOn,
                                                     bsReferenceBeforeOutput, eMoveAfterOutput, dbPositionMM, bsFastAdvance,
                                                     uiEngravingSteps, dbOffset_mm, bsMultiLayerOutput, inMultiLayerBeginAt);
                }
            }
            // The caller always receives the value that was chosen, which is 0 when nothing was
            // written.
            u_dbOffsetMM = dbOffset_mm;
        }

        /// <summary>
        /// Writes a per-job offset typed as text; unparsable text, or no ICAMOutputDevice, gives 0.
        /// </summary>
        public void SetYOffsetForJob(string u_strOffset, out double u_dbOffsetMM) {
            double dbOffset_mm = 0;
            if (m_pCAMDevice is ICAMOutputDevice pICAMOutputDevice) {
                // double.TryParse uses the current culture, so the decimal separator depends on
                // the system settings.
                if (!double.TryParse(u_strOffset, out dbOffset_mm)) {
                    dbOffset_mm = 0;
                }

                sbyte bsShutDownAfterOutput = 0, bsPowerOn = 0, bsReferenceBeforeOutput = 0;

                _EMoveAfterOutput eMoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_NoMovement;
                double dbPositionMM = 0;
                double dbEncoder0OffsetPerJob = 0;
                uint uiEngravingSteps = 0;
                sbyte bsFastAdvance = 0;
                sbyte bsMultiLayerOutput = 0, bsMultiLayerBG100DuringLastStep = 0;
                int inMultiLayerBeginAt = 0;

                pICAMOutputDevice.GetSpecials(ref bsShutDownAfterOutput, ref bsPowerOn, ref bsReferenceBeforeOutput,
                                                 ref eMoveAfterOutput, ref dbPositionMM, ref bsFastAdvance,
                                                 ref uiEngravingSteps, ref dbEncoder0OffsetPerJob, ref bsMultiLayerOutput, ref bsMultiLayerBG100DuringLastStep,
                                                 ref inMultiLayerBeginAt);

                // Only the per-job offset slot gets the new value; the other fields go back as
                // read.
                pICAMOutputDevice.SetSpecials(bsShutDownAfterOutput, bsPowerOn,
                                                 bsReferenceBeforeOutput, eMoveAfterOutput, dbPositionMM, bsFastAdvance,
                                                 uiEngravingSteps, dbOffset_mm, bsMultiLayerOutput, inMultiLayerBeginAt);

            }
            u_dbOffsetMM = dbOffset_mm;
        }

        /// <summary>
        /// Returns what the device allows for power-off and power-on, the auto power-off and
        /// power-on flags, and the power-on schedule.
        /// </summary>
        public void GetAutoPowerOffOnValuesAndDetails(out sbyte u_sbAllowPowerOff,
            out sbyte u_sbAllowPowerOn, out sbyte u_sbAutoPowerOff,
            out sbyte u_sbAutoPowerOn, out CAMDeviceLib._StructPowerOn u_PowerOnDetails) {
            // Every output starts at 0 or default, so a device lacking either interface yields
            // all-off values and an empty schedule.
            u_sbAllowPowerOff = u_sbAllowPowerOn = u_sbAutoPowerOff = u_sbAutoPowerOn = 0;
            u_PowerOnDetails = default;

            if (m_pCAMDevice is IhybridBase pIDeviceHybrid) {
                pIDeviceHybrid.GetAllowedPowerStates(ref u_sbAllowPowerOff, ref u_sbAllowPowerOn);
            }

            
            if (m_pCAMDevice is ICAMOutputDevice pICAMOutputDevice) {
                sbyte bsReferenceBeforeOutput = 0;
                _EMoveAfterOutput eMoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_NoMovement;
                double dbPositionMM = 0;
                sbyte bsFastAdvance = 0;
                uint uiEngravingSteps = 0;
                double dbEncoder0OffsetPerJob = 0;
                sbyte bsMultiLayerOutput = 0, bsMultiLayerBG100DuringLastStep = 0;
                int inMultiLayerBeginAt = 0;
                // The first two slots of the specials record are read as the auto power-off and
                // auto power-on flags.
                pICAMOutputDevice.GetSpecials(ref u_sbAutoPowerOff, ref u_sbAutoPowerOn,
                ref bsReferenceBeforeOutput, ref eMoveAfterOutput, ref dbPositionMM, 
                ref bsFastAdvance, ref uiEngravingSteps, ref dbEncoder0OffsetPerJob,
                ref bsMultiLayerOutput, ref bsMultiLayerBG100DuringLastStep, ref inMultiLayerBeginAt);
                // The power-on schedule comes from a separate call, not from the specials record.
                pICAMOutputDevice.GetPowerOnSpecials(ref u_PowerOnDetails);

                // Auto power-on is reported as off whenever auto power-off is off, matching the
                // rule the setter enforces.
                if (u_sbAutoPowerOff == 0) {
                    u_sbAutoPowerOn = 0;
                }
            }
        }

        /// <summary>
        /// Writes the two auto power flags into the first two slots of the specials record.
        /// </summary>
        public void SetAutoPowerOffOnValues(bool u_boAutoPowerOff, bool u_boAutoPowerOn) {
            // Power-on depends on power-off: true, false and false, true both end with power-on
            // false; only true, true keeps both on.
            if (!u_boAutoPowerOff) {
                u_boAutoPowerOn = false;
            }

            if (m_pCAMDevice is ICAMOutputDevice pICAMOutputDevice) {
                sbyte bsShutDownAfterOutput = 0, bsPowerOn = 0;
                sbyte bsReferenceBeforeOutput = 0;
                _EMoveAfterOutput eMoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_NoMovement;
                double dbPositionMM = 0;
                sbyte bsFastAdvance = 0;
                uint uiEngravingSteps = 0;
                double dbEncoder0OffsetPerJob = 0;
                sbyte bsMultiLayerOutput = 0, bsMultiLayerBG100DuringLastStep = 0;
                int inMultiLayerBeginAt = 0;
                pICAMOutputDevice.GetSpecials(ref bsShutDownAfterOutput, ref bsPowerOn,
               ref bsReferenceBeforeOutput, ref eMoveAfterOutput, ref dbPositionMM,
               ref bsFastAdvance, ref uiEngravingSteps, ref dbEncoder0OffsetPerJob,
               ref bsMultiLayerOutput, ref bsMultiLayerBG100DuringLastStep, ref inMultiLayerBeginAt);
                // The two slots read by GetSpecials are ignored and replaced by the caller's
                // flags; the other fields are written back as read.
                pICAMOutputDevice.SetSpecials(Convert.ToSByte(u_boAutoPowerOff), Convert.ToSByte(u_boAutoPowerOn), bsReferenceBeforeOutput,
                    eMoveAfterOutput, dbPositionMM, bsFastAdvance, uiEngravingSteps, dbEncoder0OffsetPerJob, bsMultiLayerOutput,
                    inMultiLayerBeginAt);
            }
        }
        /// <summary>
        /// Passes the weekday schedule to the device unchanged; nothing happens without an
        /// ICAMOutputDevice.
        /// </summary>
        public void SetAutoPowerOffOnDetails(CAMDeviceLib._StructPowerOn u_AutoPowerOnDetails) {
            if (m_pCAMDevice is ICAMOutputDevice pICAMOutputDevice) {
                pICAMOutputDevice.SetPowerOnSpecials(u_AutoPowerOnDetails);
            }
        }
        /// <summary>
        /// Each flag is converted to sbyte as 0 or 1 before it is passed on.
        /// </summary>
        public void SetMilling_Hoovering_Skipping(bool u_boActivateMilling, bool u_boActivateHoovering,
            bool u_boActivateSkipping) {
            if (m_pCAMDevice is IhybridBase pIDeviceHybrid) {
                pIDeviceHybrid.SetMilling_Hoovering_Skipping(Convert.ToSByte(u_boActivateMilling), Convert.ToSByte(u_boActivateHoovering),
                    Convert.ToSByte(u_boActivateSkipping));
            }
        }
        /// <summary>
        /// The ref arguments are left as the caller passed them when the device is not an
        /// IhybridBase.
        /// </summary>
        public void GetMilling_Hoovering_Skipping(ref sbyte u_pboMillingAllowed, ref sbyte u_pboHooveringAllowed,
            ref sbyte u_pboSkippingAllowed, ref sbyte u_pboActivateMilling, ref sbyte u_pboActivateHoovering,
            ref sbyte u_pboActivateSkipping) {
            if (m_pCAMDevice is IhybridBase pIDeviceHybrid) {
                pIDeviceHybrid.GetMilling_Hoovering_Skipping(ref u_pboMillingAllowed, ref u_pboHooveringAllowed,
                    ref u_pboSkippingAllowed, ref u_pboActivateMilling, ref u_pboActivateHoovering,
                    ref u_pboActivateSkipping);
            }
        }
        /// <summary>
        /// Returns the left retainer width as the manual X zero offset, or 0 when the device is not
        /// hybrid or manual X zero is not allowed.
        /// </summary>
        public double GetManXZeroPosOffset() {
            if (m_pCAMDevice is IhybridBase pHybrid) {
                sbyte boIsManualXZeroPosAllowed = 0;
                pHybrid.IsManualXZeroPosAllowed(out boIsManualXZeroPosAllowed);

                if (Convert.ToBoolean(boIsManualXZeroPosAllowed)) {
                    double dbLeftRetainerWidth = 0, dbRightRetainerWidth = 0;
                    // Both widths are read, but only the left one is returned.
                    pHybrid.GetVariableRetainerSize(ref dbLeftRetainerWidth, ref dbRightRetainerWidth);
                    return dbLeftRetainerWidth;
                }
            }
            return 0;
        }

        /// <summary>
        /// Passes both widths straight to the device; nothing happens when it is not an
        /// IhybridBase.
        /// </summary>
        public void SetVariableRetainerSizes(double u_dbLeftRetainerWidth, double u_dbRightRetainerWidth) {
            if (m_pCAMDevice is IhybridBase hybridBase) {
                hybridBase.SetVariableRetainerSize(u_dbLeftRetainerWidth, u_dbRightRetainerWidth);
            }
        }

        /// <summary>
        /// u_inRetainerNr of -1 asks for the retainer currently fixed; without a fixing system it
        /// means retainer 1.
        /// </summary>
        public double GetVariableRetainerMaxWidth(int u_inRetainerNr) {
            double dbBeamToRetainerRefPos = 0, dbMaxVariableRetainerWidth = 0, OffsetLeft = 0, OffsetRight = 0, dbDummy = 0;
            sbyte boUsedVariableRetainer = 0;
            var inRetainerNr = 0;
            var outputDevice = m_pCAMDevice as IhybridBase;
            var pFixingControl = m_pCAMDevice as IChangableFixingSystem;
            // With a fixing system the current retainer ID is read from the device; any other
            // number given by the caller is used as it is.
            if (pFixingControl != null && u_inRetainerNr == -1) {
                sbyte boHolderIsEmpty = 0;
                pFixingControl.GetFixingID(ref inRetainerNr, ref boHolderIsEmpty);
            }
            else {
                // Example: -1 without a fixing system gives retainer 1, and 3 gives retainer 3.
                inRetainerNr = u_inRetainerNr == -1 ? 1 : u_inRetainerNr;
            }

            if (outputDevice != null) {
                double dbLeftRoller = 0, dbRightRoller = 0, dbCrashSensorDist = 0;
                // Only the beam-to-retainer reference position is used from these head distances.
                outputDevice.GetHeadDistances(ref dbLeftRoller, ref dbRightRoller, ref dbCrashSensorDist,
                    ref dbBeamToRetainerRefPos, ref dbDummy, ref dbDummy, _EHeadSize.HeadSize_Original);

                _EBlowUpMode eBlowUp = _EBlowUpMode.BlowUpMode_Never;
                double dbStartHeight = 0, dbJobHeight = 0;
                _EFocusDifferenceMode eFocusDifference = _EFocusDifferenceMode.FocusDifferenceMode_None;
                double dbFocusDifferenceOffset = 0;
                sbyte inFocusDifferenceDelay = 0, inCentrifugalHeightCompensation = 0;
                double dbHeightFactor = 0, dbMaximumHeight = 0, dbMaximumDynamicHeight = 0, dbPK = 0, dbIK = 0;
                double dbMaxVariableRetainerSizeOffset = 0, dbHeightHysteresis = 0, dbOffsetX = 0;
                sbyte inMaxVariableRetainerDifference = 0, inFixingMaterialOption = 0, inFixingMaterialBrightness = 0;
                double dbAutoAdjustValue = 0, dbVariableRetainerSize = 0;
                int inBoardSurfaceMode = 0;
                sbyte boProgressivePower = 0, inVariableFastAdvance = 0;
                uint inEngraveHead = 0;
                // Of this long parameter list only the maximum variable retainer size offset
                // enters the result below.
                outputDevice.GetFixingParameters(inRetainerNr, ref dbDummy, ref dbDummy, ref OffsetLeft, ref OffsetRight,
                    ref eBlowUp, ref dbStartHeight, ref dbJobHeight, ref eFocusDifference,
                    ref dbFocusDifferenceOffset, ref inFocusDifferenceDelay, ref inCentrifugalHeightCompensation,
                    ref dbHeightFactor, ref dbMaximumHeight, ref dbMaximumDynamicHeight, ref dbPK, ref dbIK,
                    ref dbMaxVariableRetainerSizeOffset, ref dbHeightHysteresis, ref dbOffsetX,
                    ref boUsedVariableRetainer, ref inMaxVariableRetainerDifference, ref inFixingMaterialOption,
                    ref inFixingMaterialBrightness, ref dbAutoAdjustValue, ref dbVariableRetainerSize,
                    ref inBoardSurfaceMode, ref boProgressivePower, ref inVariableFastAdvance, ref inEngraveHead);
                var dbPrinterRetainerWidth = GetRetainerSettings(inRetainerNr).VariableRetainerSize;

                // The maximum width is the beam-to-retainer reference position minus the retainer
                // offset, clamped at 0. Example: position 300, offset 20 gives 280; offset 320 gives 0.
                dbMaxVariableRetainerWidth =
                    Math.Max(0, dbBeamToRetainerRefPos - dbMaxVariableRetainerSizeOffset);
            }
            // Stays 0 when the device is not an IhybridBase.
            return dbMaxVariableRetainerWidth;
        }

        /// <summary>
        /// Returns the allowed range of printing length for the current fixing; the minimum is
        /// never below the sum of the left and right offsets.
        /// </summary>
        public void GetVariableRetainerMinMaxPrintingLength(out double u_dbMin, out double u_dbMax) {
            double dbMaxPrintingLength = 0;
            // The axis offsets are the default and are replaced by the variable retainer's screen
            // offsets when that feature is on.
            double OffsetLeft = GetAxisParameters.Offset_Left;
            double OffsetRight = GetAxisParameters.Offset_Right;
            double dbMinPrintingLength = 0;
            if (m_pCAMDevice is IhybridBase pHybrid) {
                sbyte boVarRetainerSupported = 0;
                pHybrid.SupportsVariableRetainerSize(ref boVarRetainerSupported);
                sbyte boVarRetainerEnabled;
                double dbMaxVariableRetainerSize = 0, dbMinRetainerSize = 0;
                _EBlowUpMode eBlowUp = _EBlowUpMode.BlowUpMode_Never;
                double dbStartHeight = 0, dbJobHeight = 0;
                _EFocusDifferenceMode eFocusDifference = _EFocusDifferenceMode.FocusDifferenceMode_None;
                double dbFocusDifferenceOffset = 0;
                sbyte inFocusDifferenceDelay = 0, inCentrifugalHeightCompensation = 0;
                double dbHeightFactor = 0, dbMaximumHeight = 0, dbMaximumDynamicHeight = 0, dbPK = 0, dbIK = 0, dbDK = 0;
                double dbHeightHysteresis = 0, dbOffsetX = 0;
                sbyte boUsedVariableRetainer = 0, inMaxVariableRetainerDifference = 0, inFixingMaterialOption = 0, inFixingMaterialBrightness = 0;
                double dbAutoAdjustValue = 0, dbVariableRetainerSize = 0;
                int inBoardSurfaceMode = 0;
                sbyte boProgressivePower = 0, inVariableFastAdvance = 0;
                uint inEngraveHead = 0;
                pHybrid.GetCurrentFixingParameters(out boVarRetainerEnabled, ref dbMaxVariableRetainerSize, ref dbMinRetainerSize, ref dbMinPrintingLength
                    , ref dbMaxPrintingLength, ref eBlowUp, ref dbStartHeight, ref dbJobHeight, ref eFocusDifference, ref dbFocusDifferenceOffset, ref inFocusDifferenceDelay,
                    ref inCentrifugalHeightCompensation, ref dbHeightFactor,
                    ref dbMaximumHeight, ref dbMaximumDynamicHeight, ref dbPK, ref dbIK, ref dbDK, ref dbHeightHysteresis, ref dbOffsetX, ref boUsedVariableRetainer,
                    ref inMaxVariableRetainerDifference, ref inFixingMaterialOption, ref inFixingMaterialBrightness, ref dbAutoAdjustValue, ref dbVariableRetainerSize, ref inBoardSurfaceMode, ref boProgressivePower, ref inVariableFastAdvance, ref inEngraveHead);

                // Screen offsets are used only when the device both supports variable retainers
                // and reports them enabled for the current fixing.
                if (Convert.ToBoolean(boVarRetainerSupported) && Convert.ToBoolean(boVarRetainerEnabled)) {

                    GetVariableRetainerScreenOffsets(out OffsetLeft, out OffsetRight);
                }
            }

            // Example: device minimum 100 with offsets 30 and 40 gives 100; offsets 80 and 40 give
            // 120. Without a hybrid device the maximum stays 0.
            u_dbMin = Math.Max(dbMinPrintingLength, OffsetRight + OffsetLeft);
            u_dbMax = dbMaxPrintingLength;
        }
    }
}
