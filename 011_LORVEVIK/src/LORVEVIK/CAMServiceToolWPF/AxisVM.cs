/*
 * Backs an axis service page: it reads status and servo motion values for the X, Z and milling Z
 * axes through the device control interface, exposes them as bindable properties, and sends moves,
 * reference runs, stops and servo motion settings back. Two string-keyed relay commands route UI
 * requests: GetCommand reads status or motion values, and SetCommand moves, references, stops or
 * writes motion values. A move turns the Params properties into one parameter block and hands it
 * to a BackgroundWorker, whose completion handler refreshes status and stores the steps done. The
 * flags Successful, GetSetAllowed, StopAllowed and AxisInMovement are shared by these routines,
 * which clear them on entry and restore them on exit. The two motion structs are shared between
 * reading and writing motion values, so a write resends whatever the last read left in them.
 */
namespace LORVEVIK.CAMServiceToolWPF
{
    using GALDEVIO;
    using GALDEVIO.Zaldavex.BasicCLRLib;
    using System;
    using System.ComponentModel;
    using System.Security;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Input;
    /// <summary>
    /// Derives from PagesBaseVM, which supplies m_pCAMDeviceCtrl, m_ServiceToolVM, Successful,
    /// GetSetAllowed, m_boUpdateTimerActivated and OnPropertyChanged used throughout this class.
    /// </summary>
    public class AxisVM : PagesBaseVM
    {
        /// <summary>
        /// Reads the hardware info once so the first Update call has a device status byte array.
        /// The three text properties start with a fixed filler text and are announced by hand,
        /// because they are auto-properties that raise no change notification themselves.
        /// </summary>
        public AxisVM(ref DeviceCtrlSvrLib.CAMDeviceControl u_pCAMDeviceCtrl, ref CAMServiceToolVM u_ServiceToolVM, bool u_boIsEmulation) : base(ref u_pCAMDeviceCtrl, ref u_ServiceToolVM, u_boIsEmulation)
        {
            DeviceCtrlSvrLib.ICAMDeviceControl pCAMDeviceCtrl = u_pCAMDeviceCtrl;
            DeviceCtrlSvrLib._HardwareInfo sHardwareInfo = new DeviceCtrlSvrLib._HardwareInfo();
            pCAMDeviceCtrl.GetHardwareInfo(ref sHardwareInfo);
            this.StatusPosAbsoluteText = "xxxxxxxx";
            this.OnPropertyChanged("StatusPosAbsoluteText");
            this.StatusSTOPosAbsoluteText = "xxxxxxxx";
            this.OnPropertyChanged("StatusSTOPosAbsoluteText");
            this.ParamsDistanceDoneText = "xxxxxxxx";
            this.OnPropertyChanged("ParamsDistanceDoneText");
            // Update only reads axis status when the base timer flag or the worker flag is set; on
            // a fresh instance the worker flag is false, so whether this call reaches the device
            // depends on the base class flag.
            this.Update(ref sHardwareInfo.abyDeviceStatus);
        }

        /// <summary>
        /// Copies the device's current motion parameters into the Servo properties (EWHOLEAXIS_Z)
        /// and the Servo2 properties (EWHOLEAXIS_MILLING_Z), each only when the device config
        /// reports that servo. The structs are fields, not locals, so SetMotionStatus later resends
        /// every member it does not overwrite with the values read here.
        /// </summary>
        private void GetMotionStatus()
        {
            if (m_ServiceToolVM.DeviceConfig.HasServoAxisZ)
            {
                m_pCAMDeviceCtrl.GetLinearAxisMotionParameter(DeviceCtrlSvrLib._ELinearAxis.EWHOLEAXIS_Z, ref m_MotionParaLin_Laser);
                // The float fields widen exactly to double, so a device value of 0.1f shows as
                // 0.100000001490116 in the UI.
                this.AxisZ_Servo_MoveAcceleration = m_MotionParaLin_Laser.sMotionParaLin.flAccelearationMMPerSEC2;
                this.AxisZ_Servo_MoveDeceleration = m_MotionParaLin_Laser.sMotionParaLin.flDecelearationMMPerSEC2;
                // Stop deceleration and stop jerk sit in the outer struct, not in sMotionParaLin,
                // which matters because SetMotionStatus only sends the inner part.
                this.AxisZ_Servo_StopDeceleration = m_MotionParaLin_Laser.flStopDecelearationMMPerSEC2;
                this.AxisZ_Servo_Jerk = m_MotionParaLin_Laser.sMotionParaLin.flJerkMMPerSEC3;
                this.AxisZ_Servo_StopJerk = m_MotionParaLin_Laser.flStopJerkMMPerSEC3;
                this.AxisZ_Servo_VelocitySlow = m_MotionParaLin_Laser.sMotionParaLin.flVelocitySlowMMPerSEC;
                this.AxisZ_Servo_VelocityFast = m_MotionParaLin_Laser.sMotionParaLin.flVelocityFastMMPerSEC;
            }
            if (m_ServiceToolVM.DeviceConfig.HasDualServoAxisZ)
            {
                m_pCAMDeviceCtrl.GetLinearAxisMotionParameter(DeviceCtrlSvrLib._ELinearAxis.EWHOLEAXIS_MILLING_Z, ref m_MotionParaLin_Milling);
                this.AxisZ_Servo2_MoveAcceleration = m_MotionParaLin_Milling.sMotionParaLin.flAccelearationMMPerSEC2;
                this.AxisZ_Servo2_MoveDeceleration = m_MotionParaLin_Milling.sMotionParaLin.flDecelearationMMPerSEC2;
                this.AxisZ_Servo2_StopDeceleration = m_MotionParaLin_Milling.flStopDecelearationMMPerSEC2;
                this.AxisZ_Servo2_Jerk = m_MotionParaLin_Milling.sMotionParaLin.flJerkMMPerSEC3;
                this.AxisZ_Servo2_StopJerk = m_MotionParaLin_Milling.flStopJerkMMPerSEC3;
                this.AxisZ_Servo2_VelocitySlow = m_MotionParaLin_Milling.sMotionParaLin.flVelocitySlowMMPerSEC;
                this.AxisZ_Servo2_VelocityFast = m_MotionParaLin_Milling.sMotionParaLin.flVelocityFastMMPerSEC;
            }
        }

        /// <summary>
        /// Created on the first binding read and cached, so the view keeps one command instance;
        /// the string command parameter picks the action in GetCmd.
        /// </summary>
        public ICommand GetCommand
        {
            get
            {
                if (m_GetCommand == null)
                {
                    this.m_GetCommand = new RelayCommand<string>(new Action<string>(GetCmd));
                }
                return m_GetCommand;
            }
        }

        /// <summary>
        /// Clears Successful and GetSetAllowed while running and sets both back afterwards. A
        /// parameter that matches no case does nothing and still ends with Successful true.
        /// UpdateAxisStatus catches its own exceptions, so the catch below mainly serves
        /// GetMotionStatus.
        /// </summary>
        private void GetCmd(string u_strGet)
        {
            this.Successful = false;
            this.GetSetAllowed = false;
            try
            {
                switch (u_strGet)
                {
                    case "AxisStatus":
                        this.UpdateAxisStatus();
                        break;

                    case "Motion":
                        this.GetMotionStatus();
                        break;
                }
                this.Successful = true;
                this.GetSetAllowed = true;
            }
            catch (Exception exception)
            {
                // GetSetAllowed is restored so the buttons work again, while Successful stays
                // false as the sign that the read failed.
                this.GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exception));
            }
        }

        /// <summary>
        /// Same lazy pattern as GetCommand; the parameter selects the action in SetCmd.
        /// </summary>
        public ICommand SetCommand
        {
            get
            {
                if (m_SetCommand == null)
                {
                    this.m_SetCommand = new RelayCommand<string>(new Action<string>(SetCmd));
                }
                return m_SetCommand;
            }
        }

        private void SetCmd(string u_strSet)
        {
            // Nothing but Stop is done without the tool's service access (the machine's service
            // switch).
            if (!m_ServiceToolVM.ServiceAccess && u_strSet != "Stop")
                return;
            // Cleared before the switch so bound controls are disabled while the device call runs
            // on the UI thread.
            this.Successful = false;
            this.GetSetAllowed = false;
            try
            {
                switch (u_strSet)
                {
                    // Move and Reference share one routine; the flag only changes the
                    // uiStepsReferencing value sent to the device.
                    case "Move":
                        this.Move(false);
                        break;

                    case "Reference":
                        this.Move(true);
                        break;

                    case "Stop":
                        // Stop toggles StopAllowed rather than GetSetAllowed, although this method
                        // still clears GetSetAllowed around it.
                        this.Stop();
                        break;

                    case "Motion":
                        // SetMotionStatus has no catch of its own, so device failures land in the
                        // catch below.
                        this.SetMotionStatus();
                        break;
                }
                this.Successful = true;
                this.GetSetAllowed = true;
            }
            catch (Exception exception)
            {
                this.GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exception));
            }
        }

        /// <summary>
        /// Writes the bindable servo values back into the stored structs and sends only the inner
        /// sMotionParaLin, so the stop deceleration and stop jerk shown for each servo are not
        /// sent. Members not assigned here keep whatever GetMotionStatus last read, or their
        /// defaults if Motion was never fetched.
        /// </summary>
        private void SetMotionStatus()
        {
            if (m_ServiceToolVM.DeviceConfig.HasServoAxisZ)
            {
                // The target axis is set explicitly, so the call addresses the right servo even if
                // GetMotionStatus never filled this struct.
                m_MotionParaLin_Laser.sMotionParaLin.eLinearAxis = DeviceCtrlSvrLib._ELinearAxis.EWHOLEAXIS_Z;
                // The double to float cast rounds to the nearest float, so an entry of 0.1 is sent
                // as 0.100000001490116.
                m_MotionParaLin_Laser.sMotionParaLin.flAccelearationMMPerSEC2 = (float)this.AxisZ_Servo_MoveAcceleration;
                m_MotionParaLin_Laser.sMotionParaLin.flDecelearationMMPerSEC2 = (float)this.AxisZ_Servo_MoveDeceleration;
                m_MotionParaLin_Laser.sMotionParaLin.flJerkMMPerSEC3 = (float)this.AxisZ_Servo_Jerk;
                m_MotionParaLin_Laser.sMotionParaLin.flVelocitySlowMMPerSEC = (float)this.AxisZ_Servo_VelocitySlow;
                m_MotionParaLin_Laser.sMotionParaLin.flVelocityFastMMPerSEC = (float)this.AxisZ_Servo_VelocityFast;
                // Both servos get the same raw enum value 255 as their axis command before
                // sending.
                m_MotionParaLin_Laser.sMotionParaLin.eAxisCmd = (DeviceCtrlSvrLib._EAxisCmd)255;
                m_pCAMDeviceCtrl.SetLinearAxisMotionParameter(ref m_MotionParaLin_Laser.sMotionParaLin);
            }
            // Checked independently of HasServoAxisZ, so with both flags set two separate device
            // calls are made, Z first.
            if (m_ServiceToolVM.DeviceConfig.HasDualServoAxisZ)
            {
                m_MotionParaLin_Milling.sMotionParaLin.eLinearAxis = DeviceCtrlSvrLib._ELinearAxis.EWHOLEAXIS_MILLING_Z;
                m_MotionParaLin_Milling.sMotionParaLin.flAccelearationMMPerSEC2 = (float)this.AxisZ_Servo2_MoveAcceleration;
                m_MotionParaLin_Milling.sMotionParaLin.flDecelearationMMPerSEC2 = (float)this.AxisZ_Servo2_MoveDeceleration;
                m_MotionParaLin_Milling.sMotionParaLin.flJerkMMPerSEC3 = (float)this.AxisZ_Servo2_Jerk;
                m_MotionParaLin_Milling.sMotionParaLin.flVelocitySlowMMPerSEC = (float)this.AxisZ_Servo2_VelocitySlow;
                m_MotionParaLin_Milling.sMotionParaLin.flVelocityFastMMPerSEC = (float)this.AxisZ_Servo2_VelocityFast;
                m_MotionParaLin_Milling.sMotionParaLin.eAxisCmd = (DeviceCtrlSvrLib._EAxisCmd)255;
                m_pCAMDeviceCtrl.SetLinearAxisMotionParameter(ref m_MotionParaLin_Milling.sMotionParaLin);
            }
        }

        /// <summary>
        /// Reads one status block for the selected axis and fans it out into the Status properties.
        /// The X and Z calls pass StatusShowHidden converted to an sbyte, 1 or 0; the milling call
        /// takes no such flag. For an AxisType outside the three cases no call is made and the
        /// default-filled struct is shown.
        /// </summary>
        private void UpdateAxisStatus()
        {
            this.Successful = false;
            this.GetSetAllowed = false;
            try
            {
                EAxisType axisType = this.AxisType;
                bool boParamsShowHidden = this.StatusShowHidden;
                // Resetting both positions to 0 first means a nonzero reading raises
                // PropertyChanged even when it equals the previous value; a reading of 0 after 0
                // raises nothing.
                this.StatusPosAbsolute = 0;
                this.StatusSTOPosAbsolute = 0;
                DeviceCtrlSvrLib._AxisStatus sAxisStatus = new DeviceCtrlSvrLib._AxisStatus();
                switch (axisType)
                {
                    case EAxisType.AxisType_X:
                        m_pCAMDeviceCtrl.GetAxisXStatus(ref sAxisStatus, Convert.ToSByte(boParamsShowHidden));
                        break;

                    case EAxisType.AxisType_Z:
                        m_pCAMDeviceCtrl.GetAxisZStatus(ref sAxisStatus, Convert.ToSByte(boParamsShowHidden));
                        break;

                    case EAxisType.AxisType_Milling:
                        m_pCAMDeviceCtrl.GetAxisZMillingStatus(ref sAxisStatus);
                        break;
                }
                // uiSteps is a uint and the cast is unchecked by default, so values above
                // int.MaxValue turn negative, for example 3000000000 becomes -1294967296.
                this.StatusRemainingDistance = (int)sAxisStatus.uiSteps;
                // Either the invalid flag or the uint.MaxValue marker counts as invalid; the
                // property then gets int.MaxValue, the same value its field starts with.
                if (Convert.ToBoolean(sAxisStatus.boPositionInvalid) || (sAxisStatus.uiAbsolutePositionSlowSteps == uint.MaxValue))
                {
                    this.StatusPosAbsoluteText = "Position invalid";
                    this.OnPropertyChanged("StatusPosAbsoluteText");
                    this.StatusPosAbsolute = int.MaxValue;
                }
                else
                {
                    this.StatusPosAbsolute = (int)sAxisStatus.uiAbsolutePositionSlowSteps;
                }
                // The STO position is judged separately, so one position can be invalid while the
                // other is shown.
                if (Convert.ToBoolean(sAxisStatus.boSTOPositionInvalid) || (sAxisStatus.uiSTOPositionSlowSteps == uint.MaxValue))
                {
                    this.StatusSTOPosAbsoluteText = "Position invalid";
                    this.OnPropertyChanged("StatusSTOPosAbsoluteText");
                    this.StatusSTOPosAbsolute = int.MaxValue;
                }
                else
                {
                    this.StatusSTOPosAbsolute = (int)sAxisStatus.uiSTOPositionSlowSteps;
                }
                // Each sbyte flag becomes true for any nonzero value through Convert.ToBoolean.
                this.StatusMoving = Convert.ToBoolean(sAxisStatus.boIsMoving);
                this.StatusSensorHome = Convert.ToBoolean(sAxisStatus.boHomeSensor);
                this.StatusSwitchHome = Convert.ToBoolean(sAxisStatus.boHomeSwitch);
                this.StatusSensorFront = Convert.ToBoolean(sAxisStatus.boFrontSensor);
                this.StatusSwitchFront = Convert.ToBoolean(sAxisStatus.boFrontSwitch);
                // Limit flags are only refreshed for Z or milling when the config has a servo Z;
                // for X, or without a servo Z, they keep their last values.
                if (m_ServiceToolVM.DeviceConfig.HasServoAxisZ && ((axisType == EAxisType.AxisType_Z) || (axisType == EAxisType.AxisType_Milling)))
                {
                    this.StatusLimitMin = Convert.ToBoolean(sAxisStatus.boHomeSwLimit);
                    this.StatusLimitMax = Convert.ToBoolean(sAxisStatus.boFrontSwLimit);
                }
                this.Successful = true;
                this.GetSetAllowed = true;
            }
            catch (Exception exception)
            {
                this.GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exception));
            }
        }

        /// <summary>
        /// Runs on the UI thread, builds one parameter block and starts the worker; it returns
        /// before the axis moves. AxisInMovement stays true until the completion handler or the
        /// catch below clears it, while GetSetAllowed is re-enabled at once.
        /// </summary>
        private void Move(bool u_boReference)
        {
            this.Successful = false;
            this.GetSetAllowed = false;
            this.AxisInMovement = true;
            try
            {
                EAxisType axisType = this.AxisType;
                bool boParamsSearch = this.ParamsSearch;
                bool boParamsFast = this.ParamsFast;
                bool boParamsEmulate = this.ParamsEmulate;
                // With ParamsMoves 0 the body never runs and nothing is sent. boMoveAgain is not
                // set to true anywhere below, so any other value, including negatives that wrap to
                // large uints such as -1 to 4294967295, runs the body once.
                for (uint uiMovesLeft = (uint)this.ParamsMoves; uiMovesLeft > 0; uiMovesLeft--)
                {
                    bool boMoveAgain = false;
                    // The ramp array is allocated with 256 (0x100) zero entries while boSetRamp is
                    // false; the same two defaults appear in the SAxisThreadParams constructor.
                    DeviceCtrlSvrLib._AxisParams sAxisParams = new DeviceCtrlSvrLib._AxisParams {
                        boNotIsPostMovement = 1,
                        ausRamp = new ushort[0x100],
                        boSetRamp = Convert.ToSByte(false),
                        boSearchMode = Convert.ToSByte(boParamsSearch),
                        boFastMode = Convert.ToSByte(boParamsFast),
                        boEmulateMovement = Convert.ToSByte(boParamsEmulate)
                    };
                    // DirectionHome, that is AxisMoveType 0, sends direction value 0; every other
                    // AxisMoveType, including values other than 1, sends 1.
                    sAxisParams.eAdvanceDirection = this.DirectionHome ? ((DeviceCtrlSvrLib._EAdvanceDirection)0) : ((DeviceCtrlSvrLib._EAdvanceDirection)1);
                    // A negative ParamsDistanceToDo wraps in this cast, for example -5 is sent as
                    // 4294967291.
                    sAxisParams.uiSteps = (uint)this.ParamsDistanceToDo;
                    // For a reference run -1 is cast to uint, giving 4294967295; a plain move
                    // sends 0. MoveAxis maps any nonzero value here to the milling referencing
                    // flag.
                    sAxisParams.uiStepsReferencing = (uint)(u_boReference ? -1 : 0);
                    sAxisParams.uiFrequencyMinHz = (uint)this.ParamsFMin;
                    sAxisParams.uiFrequencyMaxHz = (uint)this.ParamsFMax;
                    sAxisParams.inRampExpandFactor = this.ParamsExpandFactor;
                    sAxisParams.uiFastToSlowFactor = (uint)this.ParamsFastSlow;
                    // Choosing none sends the fixed value 0x8000 and ignores the home and front
                    // choices; otherwise home adds 0x100 and front adds 0x400, so both give 0x500
                    // and neither gives 0.
                    if (this.ParamsInvertedSensorNone)
                    {
                        sAxisParams.eSensorsInverted = (DeviceCtrlSvrLib._EAxisActors)0x8000;
                    }
                    else
                    {
                        int inSensorsInverted = 0;
                        if (this.ParamsInvertedSensorHome)
                        {
                            inSensorsInverted |= 0x100;
                        }
                        if (this.ParamsInvertedSensorFront)
                        {
                            inSensorsInverted |= 0x400;
                        }
                        sAxisParams.eSensorsInverted = (DeviceCtrlSvrLib._EAxisActors)inSensorsInverted;
                    }
                    // Disabled sensors are encoded exactly like inverted ones, with the same
                    // values and the same precedence of the none option.
                    if (this.ParamsDisabledSensorNone)
                    {
                        sAxisParams.eSensorsDisabled = (DeviceCtrlSvrLib._EAxisActors)0x8000;
                    }
                    else
                    {
                        int inSensorsDisabled = 0;
                        if (this.ParamsDisabledSensorHome)
                        {
                            inSensorsDisabled |= 0x100;
                        }
                        if (this.ParamsDisabledSensorFront)
                        {
                            inSensorsDisabled |= 0x400;
                        }
                        sAxisParams.eSensorsDisabled = (DeviceCtrlSvrLib._EAxisActors)inSensorsDisabled;
                    }
                    // Set before the worker starts so Update calls during the move keep re-reading
                    // axis status; the completion handler clears it. It is set even when the
                    // worker turns out to be busy.
                    this.m_boMoveAxisWorkerStarted = true;
                    SAxisThreadParams sThreadParams = new SAxisThreadParams {
                        eAxisType = axisType,
                        sAxisParams = sAxisParams
                    };
                    // Created once and reused; handlers are attached only at creation, so each
                    // completion runs the handler once.
                    if (this.m_MoveAxisBgWorker == null)
                    {
                        this.m_MoveAxisBgWorker = new BackgroundWorker();
                        this.m_MoveAxisBgWorker.DoWork += new DoWorkEventHandler(this.MoveAxisBgWorker_DoWork);
                        this.m_MoveAxisBgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.MoveAxisBgWorker_RunWorkerCompleted);
                    }
                    // If a previous move is still running, this block is dropped without any
                    // message and Move ends as if it had started.
                    if (!this.m_MoveAxisBgWorker.IsBusy)
                    {
                        this.m_MoveAxisBgWorker.RunWorkerAsync(sThreadParams);
                    }
                    if (!boMoveAgain)
                    {
                        break;
                    }
                }
                // Successful is left false here, but SetCmd sets it true right after Move returns;
                // the completion handler sets it true again after a run.
                this.Successful = false;
                this.GetSetAllowed = true;
            }
            catch (Exception exception)
            {
                this.GetSetAllowed = true;
                // Cleared here because no worker was started that could clear it.
                this.AxisInMovement = false;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exception));
            }
        }

        /// <summary>
        /// Drops the device reference; every device call afterwards throws a
        /// NullReferenceException, which the try blocks turn into error dialogs.
        /// </summary>
        public void ReleaseAllInterfaces()
        {
            this.m_pCAMDeviceCtrl = null;
        }

        /// <summary>
        /// Stops by sending a parameter block with boStop set and other fields at defaults through
        /// the same set calls that moves use; milling gets its own smaller struct. It runs on the
        /// UI thread and clears AxisInMovement directly; a running worker's completion clears it
        /// again later.
        /// </summary>
        private void Stop()
        {
            this.Successful = false;
            this.StopAllowed = false;
            try
            {
                EAxisType axisType = this.AxisType;
                DeviceCtrlSvrLib._AxisParams sAxisParams = new DeviceCtrlSvrLib._AxisParams();
                // Receives the device's step count, which Stop does not use afterwards.
                uint puiDoneSteps = 0;
                sAxisParams.boNotIsPostMovement = 1;
                sAxisParams.ausRamp = new ushort[0x100];
                sAxisParams.boStop = Convert.ToSByte(true);
                switch (axisType)
                {
                    case EAxisType.AxisType_X:
                        m_pCAMDeviceCtrl.SetAxisXParams(ref sAxisParams, ref puiDoneSteps);
                        break;

                    case EAxisType.AxisType_Z:
                        m_pCAMDeviceCtrl.SetAxisZParams(ref sAxisParams, ref puiDoneSteps);
                        break;

                    case EAxisType.AxisType_Milling:
                    {
                        DeviceCtrlSvrLib._AxisParamsMC sAxisParamsMC = new DeviceCtrlSvrLib._AxisParamsMC {
                            boStop = Convert.ToSByte(true)
                        };
                        m_pCAMDeviceCtrl.SetAxisZMillingParams(ref sAxisParamsMC, ref puiDoneSteps);
                        break;
                    }
                }
                this.Successful = true;
                this.StopAllowed = true;
                this.AxisInMovement = false;
            }
            catch (Exception exception)
            {
                this.AxisInMovement = false;
                this.StopAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exception));
            }
        }

        /// <summary>
        /// Runs on the worker thread. SAxisThreadParams is a class, so MoveAxis fills uiDoneSteps
        /// on the same object that becomes e.Result.
        /// </summary>
        private void MoveAxisBgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            SAxisThreadParams sThreadParams = (SAxisThreadParams)e.Argument;
            this.MoveAxis(ref sThreadParams);
            e.Result = sThreadParams;
        }

        /// <summary>
        /// BackgroundWorker raises this on the thread whose synchronization context started it,
        /// here the UI thread. The flags at the end are reset after every run, whatever its
        /// outcome.
        /// </summary>
        private void MoveAxisBgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled)
            {
                if (e.Error != null)
                {
                    // e.Error is only set by exceptions leaving DoWork; MoveAxis catches its own,
                    // shows the dialog itself and returns normally, so the else branch then runs
                    // with uiDoneSteps still 0.
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e.Error));
                }
                else
                {
                    SAxisThreadParams sThreadParams = (SAxisThreadParams)e.Result;
                    this.Successful = true;
                    this.UpdateAxisStatus();
                    // Unchecked cast, so step counts above int.MaxValue show as negative numbers.
                    this.ParamsDistanceDone = (int)sThreadParams.uiDoneSteps;
                }
            }
            this.GetSetAllowed = true;
            this.AxisInMovement = false;
            this.m_boMoveAxisWorkerStarted = false;
        }

        /// <summary>
        /// Makes the blocking device call for the chosen axis on the worker thread and records the
        /// steps done. For milling only the emulate, fast, referencing, stop, direction and step
        /// fields are copied into _AxisParamsMC; frequencies, ramp, search mode and sensor masks
        /// are not passed there.
        /// </summary>
        private bool MoveAxis(ref SAxisThreadParams u_rsThreadParams)
        {
            try
            {
                uint puiDoneSteps = 0;
                switch (u_rsThreadParams.eAxisType)
                {
                    case EAxisType.AxisType_X:
                        m_pCAMDeviceCtrl.SetAxisXParams(ref u_rsThreadParams.sAxisParams, ref puiDoneSteps);
                        break;

                    case EAxisType.AxisType_Z:
                        m_pCAMDeviceCtrl.SetAxisZParams(ref u_rsThreadParams.sAxisParams, ref puiDoneSteps);
                        break;

                    case EAxisType.AxisType_Milling:
                    {
                        DeviceCtrlSvrLib._AxisParamsMC sAxisParamsMC = new DeviceCtrlSvrLib._AxisParamsMC {
                            boEmulateMovement = u_rsThreadParams.sAxisParams.boEmulateMovement,
                            boFastMode = u_rsThreadParams.sAxisParams.boFastMode,
                            boReferencing = (u_rsThreadParams.sAxisParams.uiStepsReferencing != 0) ? Convert.ToSByte(true) : Convert.ToSByte(false),
                            boStop = u_rsThreadParams.sAxisParams.boStop,
                            eAdvanceDirection = u_rsThreadParams.sAxisParams.eAdvanceDirection,
                            uiSteps = u_rsThreadParams.sAxisParams.uiSteps
                        };
                        m_pCAMDeviceCtrl.SetAxisZMillingParams(ref sAxisParamsMC, ref puiDoneSteps);
                        break;
                    }
                }
                // In the service tool's emulation mode the worker waits 5000 ms after the call, so
                // AxisInMovement and the worker flag stay set that long before completion runs.
                // ParamsEmulate is a different setting that travels inside the parameter block.
                if (m_ServiceToolVM.IsEmulation)
                {
                    Thread.Sleep(5000);
                }
                // Written only after the call succeeds; on an exception the object keeps 0 from
                // its constructor.
                u_rsThreadParams.uiDoneSteps = puiDoneSteps;
                return true;
            }
            catch (Exception exception)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exception));
            }
            return false;
        }

        /// <summary>
        /// Ignores the status bytes it receives; it only re-reads axis status through the device
        /// when the base update timer flag is on or a move worker is running.
        /// </summary>
        public override void Update(ref byte[] u_deviceStatusBits)
        {
            if (this.m_boUpdateTimerActivated || this.m_boMoveAxisWorkerStarted)
            {
                this.UpdateAxisStatus();
            }
        }

        /// <summary>
        /// Also announces DirectionHome and DirectionFront because both derive from this value: 0
        /// means home, 1 means front, anything else makes both false.
        /// </summary>
        public int AxisMoveType
        {
            get
            {
                return this.m_inAxisMoveType;
            }
            set
            {
                if (this.m_inAxisMoveType != value)
                {
                    this.m_inAxisMoveType = value;
                    base.OnPropertyChanged("AxisMoveType");
                    base.OnPropertyChanged("DirectionHome");
                    base.OnPropertyChanged("DirectionFront");
                }
            }
        }

        /// <summary>
        /// Set by Move and cleared by the completion handler, by Stop, or by Move's own catch.
        /// </summary>
        public bool AxisInMovement
        {
            get
            {
                return this.m_boAxisInMovement;
            }
            set
            {
                if (this.m_boAxisInMovement != value)
                {
                    this.m_boAxisInMovement = value;
                    base.OnPropertyChanged("AxisInMovement");
                }
            }
        }

        /// <summary>
        /// Announces AxisX, AxisZ and AxisMilling too, since those three flags derive from it; the
        /// field defaults to AxisType_X, value 0.
        /// </summary>
        public EAxisType AxisType
        {
            get
            {
                return this.m_eAxisType;
            }
            set
            {
                if (this.m_eAxisType != value)
                {
                    this.m_eAxisType = value;
                    base.OnPropertyChanged("AxisType");
                    base.OnPropertyChanged("AxisX");
                    base.OnPropertyChanged("AxisZ");
                    base.OnPropertyChanged("AxisMilling");
                }
            }
        }

        /// <summary>
        /// Setting true selects X; setting false is ignored, so X is only deselected when another
        /// axis flag is set true.
        /// </summary>
        public bool AxisX
        {
            get
            {
                return (this.AxisType == EAxisType.AxisType_X);
            }
            set
            {
                if (value)
                {
                    this.AxisType = EAxisType.AxisType_X;
                }
            }
        }

        /// <summary>
        /// Servo values belong to the EWHOLEAXIS_Z struct and Servo2 values to
        /// EWHOLEAXIS_MILLING_Z; GetMotionStatus fills them and SetMotionStatus casts them to float
        /// and sends them.
        /// </summary>
        public double AxisZ_Servo_Jerk
        {
            get
            {
                return this.m_dbAxisZ_Servo_Jerk;
            }
            set
            {
                if (this.m_dbAxisZ_Servo_Jerk != value)
                {
                    this.m_dbAxisZ_Servo_Jerk = value;
                    base.OnPropertyChanged("AxisZ_Servo_Jerk");
                }
            }
        }

        public double AxisZ_Servo_MoveAcceleration
        {
            get
            {
                return this.m_dbAxisZ_Servo_MoveAcceleration;
            }
            set
            {
                if (this.m_dbAxisZ_Servo_MoveAcceleration != value)
                {
                    this.m_dbAxisZ_Servo_MoveAcceleration = value;
                    base.OnPropertyChanged("AxisZ_Servo_MoveAcceleration");
                }
            }
        }

        public double AxisZ_Servo_MoveDeceleration
        {
            get
            {
                return this.m_dbAxisZ_Servo_MoveDeceleration;
            }
            set
            {
                if (this.m_dbAxisZ_Servo_MoveDeceleration != value)
                {
                    this.m_dbAxisZ_Servo_MoveDeceleration = value;
                    base.OnPropertyChanged("AxisZ_Servo_MoveDeceleration");
                }
            }
        }

        /// <summary>
        /// Filled by GetMotionStatus from the outer stop field but not read by SetMotionStatus, so
        /// edits here are not sent; the same holds for AxisZ_Servo_StopJerk.
        /// </summary>
        public double AxisZ_Servo_StopDeceleration
        {
            get
            {
                return this.m_dbAxisZ_Servo_StopDeceleration;
            }
            set
            {
                if (this.m_dbAxisZ_Servo_StopDeceleration != value)
                {
                    this.m_dbAxisZ_Servo_StopDeceleration = value;
                    base.OnPropertyChanged("AxisZ_Servo_StopDeceleration");
                }
            }
        }

        public double AxisZ_Servo_StopJerk
        {
            get
            {
                return this.m_dbAxisZ_Servo_StopJerk;
            }
            set
            {
                if (this.m_dbAxisZ_Servo_StopJerk != value)
                {
                    this.m_dbAxisZ_Servo_StopJerk = value;
                    base.OnPropertyChanged("AxisZ_Servo_StopJerk");
                }
            }
        }

        public double AxisZ_Servo_VelocityFast
        {
            get
            {
                return this.m_dbAxisZ_Servo_VelocityFast;
            }
            set
            {
                if (this.m_dbAxisZ_Servo_VelocityFast != value)
                {
                    this.m_dbAxisZ_Servo_VelocityFast = value;
                    base.OnPropertyChanged("AxisZ_Servo_VelocityFast");
                }
            }
        }

        public double AxisZ_Servo_VelocitySlow
        {
            get
            {
                return this.m_dbAxisZ_Servo_VelocitySlow;
            }
            set
            {
                if (this.m_dbAxisZ_Servo_VelocitySlow != value)
                {
                    this.m_dbAxisZ_Servo_VelocitySlow = value;
                    base.OnPropertyChanged("AxisZ_Servo_VelocitySlow");
                }
            }
        }

        /// <summary>
        /// Servo2 values are only filled and sent when the config reports a dual servo Z; otherwise
        /// they stay at their default 0.0.
        /// </summary>
        public double AxisZ_Servo2_Jerk
        {
            get
            {
                return this.m_dbAxisZ_Servo2_Jerk;
            }
            set
            {
                if (this.m_dbAxisZ_Servo2_Jerk != value)
                {
                    this.m_dbAxisZ_Servo2_Jerk = value;
                    base.OnPropertyChanged("AxisZ_Servo2_Jerk");
                }
            }
        }

        public double AxisZ_Servo2_MoveAcceleration
        {
            get
            {
                return this.m_dbAxisZ_Servo2_MoveAcceleration;
            }
            set
            {
                if (this.m_dbAxisZ_Servo2_MoveAcceleration != value)
                {
                    this.m_dbAxisZ_Servo2_MoveAcceleration = value;
                    base.OnPropertyChanged("AxisZ_Servo2_MoveAcceleration");
                }
            }
        }

        public double AxisZ_Servo2_MoveDeceleration
        {
            get
            {
                return this.m_dbAxisZ_Servo2_MoveDeceleration;
            }
            set
            {
                if (this.m_dbAxisZ_Servo2_MoveDeceleration != value)
                {
                    this.m_dbAxisZ_Servo2_MoveDeceleration = value;
                    base.OnPropertyChanged("AxisZ_Servo2_MoveDeceleration");
                }
            }
        }

        /// <summary>
        /// Like the first servo's stop values, this and AxisZ_Servo2_StopJerk are read from the
        /// device but not written back.
        /// </summary>
        public double AxisZ_Servo2_StopDeceleration
        {
            get
            {
                return this.m_dbAxisZ_Servo2_StopDeceleration;
            }
            set
            {
                if (this.m_dbAxisZ_Servo2_StopDeceleration != value)
                {
                    this.m_dbAxisZ_Servo2_StopDeceleration = value;
                    base.OnPropertyChanged("AxisZ_Servo2_StopDeceleration");
                }
            }
        }

        public double AxisZ_Servo2_StopJerk
        {
            get
            {
                return this.m_dbAxisZ_Servo2_StopJerk;
            }
            set
            {
                if (this.m_dbAxisZ_Servo2_StopJerk != value)
                {
                    this.m_dbAxisZ_Servo2_StopJerk = value;
                    base.OnPropertyChanged("AxisZ_Servo2_StopJerk");
                }
            }
        }

        public double AxisZ_Servo2_VelocityFast
        {
            get
            {
                return this.m_dbAxisZ_Servo2_VelocityFast;
            }
            set
            {
                if (this.m_dbAxisZ_Servo2_VelocityFast != value)
                {
                    this.m_dbAxisZ_Servo2_VelocityFast = value;
                    base.OnPropertyChanged("AxisZ_Servo2_VelocityFast");
                }
            }
        }

        public double AxisZ_Servo2_VelocitySlow
        {
            get
            {
                return this.m_dbAxisZ_Servo2_VelocitySlow;
            }
            set
            {
                if (this.m_dbAxisZ_Servo2_VelocitySlow != value)
                {
                    this.m_dbAxisZ_Servo2_VelocitySlow = value;
                    base.OnPropertyChanged("AxisZ_Servo2_VelocitySlow");
                }
            }
        }

        /// <summary>
        /// Setting false is ignored, as with AxisX.
        /// </summary>
        public bool AxisZ
        {
            get
            {
                return (this.AxisType == EAxisType.AxisType_Z);
            }
            set
            {
                if (value)
                {
                    this.AxisType = EAxisType.AxisType_Z;
                }
            }
        }

        public bool AxisMilling
        {
            get
            {
                return (this.AxisType == EAxisType.AxisType_Milling);
            }
            set
            {
                if (value)
                {
                    this.AxisType = EAxisType.AxisType_Milling;
                }
            }
        }

        /// <summary>
        /// Reads the field directly; setting true stores 0 through AxisMoveType, and setting false
        /// is ignored.
        /// </summary>
        public bool DirectionHome
        {
            get
            {
                return (this.m_inAxisMoveType == 0);
            }
            set
            {
                if (value)
                {
                    this.AxisMoveType = 0;
                }
            }
        }

        /// <summary>
        /// Setting true stores 1 through AxisMoveType; Move sends direction 1 for this and for any
        /// other value but 0.
        /// </summary>
        public bool DirectionFront
        {
            get
            {
                return (this.m_inAxisMoveType == 1);
            }
            set
            {
                if (value)
                {
                    this.AxisMoveType = 1;
                }
            }
        }

        /// <summary>
        /// Unlike most properties here, the six sensor option setters raise PropertyChanged on
        /// every assignment, even when the value is unchanged.
        /// </summary>
        public bool ParamsDisabledSensorFront
        {
            get
            {
                return this.m_boParamsDisabledSensorFront;
            }
            set
            {
                this.m_boParamsDisabledSensorFront = value;
                base.OnPropertyChanged("ParamsDisabledSensorFront");
            }
        }

        public bool ParamsDisabledSensorHome
        {
            get
            {
                return this.m_boParamsDisabledSensorHome;
            }
            set
            {
                this.m_boParamsDisabledSensorHome = value;
                base.OnPropertyChanged("ParamsDisabledSensorHome");
            }
        }

        /// <summary>
        /// When true, Move sends 0x8000 as the disabled mask and ignores the home and front
        /// choices.
        /// </summary>
        public bool ParamsDisabledSensorNone
        {
            get
            {
                return this.m_boParamsDisabledSensorNone;
            }
            set
            {
                this.m_boParamsDisabledSensorNone = value;
                base.OnPropertyChanged("ParamsDisabledSensorNone");
            }
        }

        /// <summary>
        /// Starts at int.MaxValue and is set from the worker's done-step count in the completion
        /// handler.
        /// </summary>
        public int ParamsDistanceDone
        {
            get
            {
                return this.m_inParamsDistanceDone;
            }
            set
            {
                if (this.m_inParamsDistanceDone != value)
                {
                    this.m_inParamsDistanceDone = value;
                    base.OnPropertyChanged("ParamsDistanceDone");
                }
            }
        }

        /// <summary>
        /// Auto-property without change notification; code that assigns it must call
        /// OnPropertyChanged itself, as the constructor does.
        /// </summary>
        public string ParamsDistanceDoneText { get; set; }

        public int ParamsDistanceToDo
        {
            get
            {
                return this.m_inParamsDistanceToDo;
            }
            set
            {
                if (this.m_inParamsDistanceToDo != value)
                {
                    this.m_inParamsDistanceToDo = value;
                    base.OnPropertyChanged("ParamsDistanceToDo");
                }
            }
        }

        /// <summary>
        /// Sent per move as boEmulateMovement; separate from the service tool's IsEmulation flag,
        /// which only adds the wait in MoveAxis.
        /// </summary>
        public bool ParamsEmulate
        {
            get
            {
                return this.m_boParamsEmulate;
            }
            set
            {
                if (this.m_boParamsEmulate != value)
                {
                    this.m_boParamsEmulate = value;
                    base.OnPropertyChanged("ParamsEmulate");
                }
            }
        }

        public bool ParamsFast
        {
            get
            {
                return this.m_boParamsFast;
            }
            set
            {
                if (this.m_boParamsFast != value)
                {
                    this.m_boParamsFast = value;
                    base.OnPropertyChanged("ParamsFast");
                }
            }
        }

        /// <summary>
        /// Sent as uiFastToSlowFactor for X and Z; negative values wrap in the uint cast.
        /// </summary>
        public int ParamsFastSlow
        {
            get
            {
                return this.m_inParamsFastSlow;
            }
            set
            {
                if (this.m_inParamsFastSlow != value)
                {
                    this.m_inParamsFastSlow = value;
                    base.OnPropertyChanged("ParamsFastSlow");
                }
            }
        }

        /// <summary>
        /// Sent as uiFrequencyMaxHz for X and Z moves and not copied for milling; negative values
        /// wrap in the uint cast.
        /// </summary>
        public int ParamsFMax
        {
            get
            {
                return this.m_inParamsFMax;
            }
            set
            {
                if (this.m_inParamsFMax != value)
                {
                    this.m_inParamsFMax = value;
                    base.OnPropertyChanged("ParamsFMax");
                }
            }
        }

        /// <summary>
        /// Sent as uiFrequencyMinHz; nothing here checks that it stays below ParamsFMax.
        /// </summary>
        public int ParamsFMin
        {
            get
            {
                return this.m_inParamsFMin;
            }
            set
            {
                if (this.m_inParamsFMin != value)
                {
                    this.m_inParamsFMin = value;
                    base.OnPropertyChanged("ParamsFMin");
                }
            }
        }

        /// <summary>
        /// Passed unchanged as the int inRampExpandFactor, with no uint cast.
        /// </summary>
        public int ParamsExpandFactor
        {
            get
            {
                return this.m_inParamsExpandFactor;
            }
            set
            {
                if (this.m_inParamsExpandFactor != value)
                {
                    this.m_inParamsExpandFactor = value;
                    base.OnPropertyChanged("ParamsExpandFactor");
                }
            }
        }

        public bool ParamsInvertedSensorFront
        {
            get
            {
                return this.m_boParamsInvertedSensorFront;
            }
            set
            {
                this.m_boParamsInvertedSensorFront = value;
                base.OnPropertyChanged("ParamsInvertedSensorFront");
            }
        }

        public bool ParamsInvertedSensorHome
        {
            get
            {
                return this.m_boParamsInvertedSensorHome;
            }
            set
            {
                this.m_boParamsInvertedSensorHome = value;
                base.OnPropertyChanged("ParamsInvertedSensorHome");
            }
        }

        public bool ParamsInvertedSensorNone
        {
            get
            {
                return this.m_boParamsInvertedSensorNone;
            }
            set
            {
                this.m_boParamsInvertedSensorNone = value;
                base.OnPropertyChanged("ParamsInvertedSensorNone");
            }
        }

        /// <summary>
        /// Only decides whether Move sends anything: 0 sends nothing, any other value sends one
        /// block.
        /// </summary>
        public int ParamsMoves
        {
            get
            {
                return this.m_inParamsMoves;
            }
            set
            {
                if (this.m_inParamsMoves != value)
                {
                    this.m_inParamsMoves = value;
                    base.OnPropertyChanged("ParamsMoves");
                }
            }
        }

        /// <summary>
        /// Sent as boSearchMode for X and Z; not copied for milling.
        /// </summary>
        public bool ParamsSearch
        {
            get
            {
                return this.m_boParamsSearch;
            }
            set
            {
                if (this.m_boParamsSearch != value)
                {
                    this.m_boParamsSearch = value;
                    base.OnPropertyChanged("ParamsSearch");
                }
            }
        }

        /// <summary>
        /// Filled from uiSteps on each status read and starts at int.MaxValue.
        /// </summary>
        public int StatusRemainingDistance
        {
            get
            {
                return this.m_inStatusRemainingDistance;
            }
            set
            {
                if (this.m_inStatusRemainingDistance != value)
                {
                    this.m_inStatusRemainingDistance = value;
                    base.OnPropertyChanged("StatusRemainingDistance");
                }
            }
        }

        public bool StatusSensorFront
        {
            get
            {
                return this.m_boStatusSensorFront;
            }
            set
            {
                if (this.m_boStatusSensorFront != value)
                {
                    this.m_boStatusSensorFront = value;
                    base.OnPropertyChanged("StatusSensorFront");
                }
            }
        }

        public bool StatusSensorHome
        {
            get
            {
                return this.m_boStatusSensorHome;
            }
            set
            {
                if (this.m_boStatusSensorHome != value)
                {
                    this.m_boStatusSensorHome = value;
                    base.OnPropertyChanged("StatusSensorHome");
                }
            }
        }

        public bool StatusSwitchFront
        {
            get
            {
                return this.m_boStatusSwitchFront;
            }
            set
            {
                if (this.m_boStatusSwitchFront != value)
                {
                    this.m_boStatusSwitchFront = value;
                    base.OnPropertyChanged("StatusSwitchFront");
                }
            }
        }

        public bool StatusSwitchHome
        {
            get
            {
                return this.m_boStatusSwitchHome;
            }
            set
            {
                if (this.m_boStatusSwitchHome != value)
                {
                    this.m_boStatusSwitchHome = value;
                    base.OnPropertyChanged("StatusSwitchHome");
                }
            }
        }

        /// <summary>
        /// Refreshed from the device's moving flag on each status read, separately from
        /// AxisInMovement, which tracks the worker.
        /// </summary>
        public bool StatusMoving
        {
            get
            {
                return this.m_boStatusMoving;
            }
            set
            {
                if (this.m_boStatusMoving != value)
                {
                    this.m_boStatusMoving = value;
                    base.OnPropertyChanged("StatusMoving");
                }
            }
        }

        /// <summary>
        /// Passed to the X and Z status calls as 1 or 0; the milling status call does not take it.
        /// </summary>
        public bool StatusShowHidden
        {
            get
            {
                return this.m_boStatusShowHidden;
            }
            set
            {
                if (this.m_boStatusShowHidden != value)
                {
                    this.m_boStatusShowHidden = value;
                    base.OnPropertyChanged("StatusShowHidden");
                }
            }
        }

        /// <summary>
        /// Starts true and is only cleared while Stop runs.
        /// </summary>
        public bool StopAllowed
        {
            get
            {
                return this.m_boStopAllowed;
            }
            set
            {
                if (this.m_boStopAllowed != value)
                {
                    this.m_boStopAllowed = value;
                    base.OnPropertyChanged("StopAllowed");
                }
            }
        }

        /// <summary>
        /// Refreshed from boHomeSwLimit, and StatusLimitMax from boFrontSwLimit, only for Z or
        /// milling with a servo Z configured.
        /// </summary>
        public bool StatusLimitMin
        {
            get
            {
                return this.m_boStatusLimitMin;
            }
            set
            {
                if (this.m_boStatusLimitMin != value)
                {
                    this.m_boStatusLimitMin = value;
                    base.OnPropertyChanged("StatusLimitMin");
                }
            }
        }

        public bool StatusLimitMax
        {
            get
            {
                return this.m_boStatusLimitMax;
            }
            set
            {
                if (this.m_boStatusLimitMax != value)
                {
                    this.m_boStatusLimitMax = value;
                    base.OnPropertyChanged("StatusLimitMax");
                }
            }
        }

        /// <summary>
        /// Holds int.MaxValue when the device reports the position invalid, and 0 briefly at the
        /// start of each status read.
        /// </summary>
        public int StatusPosAbsolute
        {
            get
            {
                return this.m_inStatusPosAbsolute;
            }
            set
            {
                if (this.m_inStatusPosAbsolute != value)
                {
                    this.m_inStatusPosAbsolute = value;
                    base.OnPropertyChanged("StatusPosAbsolute");
                }
            }
        }

        /// <summary>
        /// Auto-property; UpdateAxisStatus and the constructor raise its change notification by
        /// hand.
        /// </summary>
        public string StatusPosAbsoluteText { get; set; }

        public int StatusSTOPosAbsolute
        {
            get
            {
                return this.m_inStatusSTOPosAbsolute;
            }
            set
            {
                if (this.m_inStatusSTOPosAbsolute != value)
                {
                    this.m_inStatusSTOPosAbsolute = value;
                    base.OnPropertyChanged("StatusSTOPosAbsolute");
                }
            }
        }

        public string StatusSTOPosAbsoluteText { get; set; }

        /// <summary>
        /// Set by Move and cleared by the completion handler; while true, Update keeps re-reading
        /// axis status.
        /// </summary>
        private bool m_boMoveAxisWorkerStarted;

        /// <summary>
        /// Holds the EWHOLEAXIS_Z motion values between GetMotionStatus and SetMotionStatus, so
        /// members not edited in the UI are resent as read.
        /// </summary>
        private DeviceCtrlSvrLib._SMotionParaLinPlusStopPara m_MotionParaLin_Laser;

        private DeviceCtrlSvrLib._SMotionParaLinPlusStopPara m_MotionParaLin_Milling;

        private EAxisType m_eAxisType;

        private bool m_boStatusSensorHome;

        private bool m_boStatusSensorFront;

        private bool m_boStatusSwitchHome;

        private bool m_boStatusSwitchFront;

        private bool m_boStatusLimitMin;

        private bool m_boStatusLimitMax;

        private bool m_boStatusMoving;

        private bool m_boStatusShowHidden;

        /// <summary>
        /// int.MaxValue at start matches the marker UpdateAxisStatus stores for invalid positions.
        /// </summary>
        private int m_inStatusRemainingDistance = int.MaxValue;

        private int m_inStatusPosAbsolute = int.MaxValue;

        private int m_inStatusSTOPosAbsolute = int.MaxValue;

        private bool m_boParamsInvertedSensorHome;

        private bool m_boParamsInvertedSensorFront;

        private bool m_boParamsInvertedSensorNone;

        private bool m_boParamsDisabledSensorHome;

        private bool m_boParamsDisabledSensorFront;

        private bool m_boParamsDisabledSensorNone;

        private int m_inParamsFMin;

        private int m_inParamsFMax;

        private int m_inParamsExpandFactor;

        private int m_inParamsFastSlow;

        /// <summary>
        /// Default move length of 0x3e8, that is 1000 steps.
        /// </summary>
        private int m_inParamsDistanceToDo = 0x3e8;

        private int m_inParamsDistanceDone = int.MaxValue;

        /// <summary>
        /// One move by default, so Move sends a block unless the user sets 0.
        /// </summary>
        private int m_inParamsMoves = 1;

        /// <summary>
        /// Fast mode is on by default, so boFastMode is sent as 1 until the user clears it.
        /// </summary>
        private bool m_boParamsFast = true;

        private bool m_boParamsSearch;

        private bool m_boParamsEmulate;

        /// <summary>
        /// 0 by default, so the home direction is selected on a fresh instance.
        /// </summary>
        private int m_inAxisMoveType;

        private bool m_boStopAllowed = true;

        private bool m_boAxisInMovement;

        private double m_dbAxisZ_Servo_MoveAcceleration;

        private double m_dbAxisZ_Servo_MoveDeceleration;

        private double m_dbAxisZ_Servo_StopDeceleration;

        private double m_dbAxisZ_Servo_Jerk;

        private double m_dbAxisZ_Servo_StopJerk;

        private double m_dbAxisZ_Servo_VelocitySlow;

        private double m_dbAxisZ_Servo_VelocityFast;

        private double m_dbAxisZ_Servo2_MoveAcceleration;

        private double m_dbAxisZ_Servo2_MoveDeceleration;

        private double m_dbAxisZ_Servo2_StopDeceleration;

        private double m_dbAxisZ_Servo2_Jerk;

        private double m_dbAxisZ_Servo2_StopJerk;

        private double m_dbAxisZ_Servo2_VelocitySlow;

        private double m_dbAxisZ_Servo2_VelocityFast;

        private RelayCommand<string> m_GetCommand;

        private RelayCommand<string> m_SetCommand;

        /// <summary>
        /// Created on the first move and reused for every later one.
        /// </summary>
        private BackgroundWorker m_MoveAxisBgWorker;

        
        /// <summary>
        /// Carries one move from the UI thread into the worker and back: the axis choice and
        /// parameter block go in, uiDoneSteps comes out. Being a class, the object passed to
        /// RunWorkerAsync is the same one read from e.Result.
        /// </summary>
        public class SAxisThreadParams
        {
            public DeviceCtrlSvrLib._AxisParams sAxisParams;

            public AxisVM.EAxisType eAxisType;

            public uint uiDoneSteps;

            /// <summary>
            /// Starts with the same defaults Move uses, boNotIsPostMovement 1 and a 256-entry ramp
            /// array, plus axis X and zero steps done; Move's object initializer then replaces
            /// sAxisParams and eAxisType.
            /// </summary>
            public SAxisThreadParams()
            {
                sAxisParams = new DeviceCtrlSvrLib._AxisParams();
                sAxisParams.boNotIsPostMovement = 1;
                sAxisParams.ausRamp = new ushort[0x100];
                eAxisType = AxisVM.EAxisType.AxisType_X;
                uiDoneSteps = 0;
            }
        }


        /// <summary>
        /// Picks which device call each routine uses: X and Z share _AxisParams, while Milling uses
        /// _AxisParamsMC for moves and stops and its own status call.
        /// </summary>
        public enum EAxisType
        {
            AxisType_X,
            AxisType_Z,
            AxisType_Milling
        }
    }
}
