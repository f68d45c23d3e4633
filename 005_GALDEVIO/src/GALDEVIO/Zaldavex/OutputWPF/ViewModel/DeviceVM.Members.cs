/*
 * Part of the DeviceVM view model that turns the state of the CAM output module and CAM device
 * into bindable WPF properties, most of whose setters raise PropertyChanged only when the stored
 * value really changes. Handlers called by the job status and settings view models copy job, busy
 * and access state in, and they also pass job state on to SetMQTTJobStatus and
 * SetMQTTJobDonePercent. The test pattern readers fill the shared test pattern fields straight
 * from the output module through out parameters, announce them together and record which pattern
 * was loaded last; the focus, milling and alignment wizards read and reset these same fields. Most
 * readers return early when there is no output module or the device lacks the queried interface,
 * and the earlier values then stay in place. The nested PanelMsgInfo class models one panel
 * message line, runs its button through the owning DeviceVM's output module and fetches the error
 * help texts when the help is opened.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;

using GALDEVIO.Zaldavex.BasicCLRLib;
using CAMInterOpLib;
using CAMDeviceLib;
using UnitMgrLib;
using ZaldavexInterOpTypesLib = ArionInterOpTypesLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// The members the other DeviceVM pieces, the views and the other view models use and no
    /// piece declared: events with their Notify methods, the handlers of the JobStatusVM and
    /// DeviceSettingsVM events, the device state properties and the readers of the test pattern
    /// data.
    /// </summary>
    public partial class DeviceVM
    {
        #region Events
        /// <summary>
        /// Each of these events carries only the sender, so subscribers read the new state back
        /// from this view model's properties; they are raised through the private Notify methods
        /// below.
        /// </summary>
        public delegate void HeadPosChangedHandler(object sender);
        public event HeadPosChangedHandler HeadPosChangedEvent;

        public delegate void PrintformMeasurementChangedHandler(object sender);
        public event PrintformMeasurementChangedHandler PrintformMeasurementChangedEvent;

        public delegate void ServiceAccessChangedHandler(object sender);
        public event ServiceAccessChangedHandler ServiceAccessChangedEvent;

        public delegate void CoolingTempLabelsChangedHandler(object sender);
        public event CoolingTempLabelsChangedHandler CoolingTempLabelsChangedEvent;

        public delegate void JobEditorChangedHandler(object sender);
        public event JobEditorChangedHandler JobEditorChangedEvent;

        public delegate void RebuildMenuHandler(object sender);
        public event RebuildMenuHandler RebuildMenuEvent;

        /// <summary>
        /// Callback type with no arguments; SetManXZeroPosChangedCB holds at most one instance of
        /// it at a time.
        /// </summary>
        public delegate void ManXZeroPosChangedCB();

        /// <summary>
        /// The null-conditional Invoke makes every Notify method do nothing while no handler is
        /// subscribed, so they can be called during setup without checks.
        /// </summary>
        private void NotifyHeadPosChanged()
        {
            HeadPosChangedEvent?.Invoke(this);
        }

        private void NotifyPrintformMeasurementChanged()
        {
            PrintformMeasurementChangedEvent?.Invoke(this);
        }

        private void NotifyServiceAccessChanged()
        {
            ServiceAccessChangedEvent?.Invoke(this);
        }

        private void NotifyCoolingTempLabelsChanged()
        {
            CoolingTempLabelsChangedEvent?.Invoke(this);
        }

        private void NotifyJobEditorChanged()
        {
            JobEditorChangedEvent?.Invoke(this);
        }

        private void NotifyRebuildMenu()
        {
            RebuildMenuEvent?.Invoke(this);
        }

        /// <summary>
        /// Replaces any callback stored before, and passing null clears it; unlike the events, only
        /// one callback can be held.
        /// </summary>
        public void SetManXZeroPosChangedCB(ManXZeroPosChangedCB u_CB)
        {
            m_ManXZeroPosChangedCB = u_CB;
        }
        #endregion

        #region Event handlers (JobStatusVM, DeviceSettingsVM)
        /// <summary>
        /// The MQTT status is set on every call, even when nothing changed, while the bindings are
        /// told only about a real change of the active flag.
        /// </summary>
        public void UpdateJobActiveEventHandler(object sender, string jobName, bool active, bool aborted)
        {
            SetMQTTJobStatus(active, jobName);

            // IsQueueBufferVisible is raised with JobActive because its value changes along with
            // the job state.
            if (m_boJobActive != active)
            {
                m_boJobActive = active;
                OnPropertyChanged("JobActive");
                OnPropertyChanged("IsQueueBufferVisible");
            }
        }

        /// <summary>
        /// Goes through the property setters, which decide themselves whether to raise a
        /// notification.
        /// </summary>
        public void UpdateMachineActionActiveEventHandler(object sender, bool active)
        {
            MachineActionActive = active;
        }

        public void UpdateJobStartAllowedEventHandler(object sender, bool u_boJobStartAllowed)
        {
            JobStartAllowed = u_boJobStartAllowed;
        }

        /// <summary>
        /// As with the job state, the percentage goes to MQTT on every call, but JobDonePercent is
        /// raised only when it differs from the stored value, e.g. 40 then 40 again notifies once.
        /// </summary>
        public void UpdateJobDonePercentEventHandler(object sender, uint u_uiPercentDone)
        {
            SetMQTTJobDonePercent(u_uiPercentDone);

            if (m_uiJobDonePercent != u_uiPercentDone)
            {
                m_uiJobDonePercent = u_uiPercentDone;
                OnPropertyChanged("JobDonePercent");
            }
        }

        public void ApplicationBusyChangedEventHandler(object sender, bool u_boIsApplicationBusy)
        {
            IsApplicationBusy = u_boIsApplicationBusy;
        }

        /// <summary>
        /// The AccessLevel setter is declared elsewhere in DeviceVM; this handler only forwards the
        /// new level.
        /// </summary>
        public void AccessLevelChangedEventHandler(object sender, ZaldavexInterOpTypesLib._EAccessLevel u_eAccessLevel)
        {
            AccessLevel = u_eAccessLevel;
        }
        #endregion

        #region IUnitSinkObj
        public void Unbind()
        {
            // The unit manager drops its sinks: the reference is released without removing this
            // sink again.
            if (m_pUnitManager != null)
            {
                Marshal.ReleaseComObject(m_pUnitManager);
            }
            m_pUnitManager = null;
        }

        /// <summary>
        /// With no bound unit manager (before binding or after Unbind) the unit mode and unit text
        /// keep their last values and no property is raised.
        /// </summary>
        public void UnitChanged()
        {
            if (m_pUnitManager == null)
                return;

            m_pUnitManager.GetUnitMode(out m_eUnitMode);
            // Metric mode asks for the millimetre text and any other mode for the inch text, and
            // the result lands in m_strUnitExtTxt, which UnitExtText returns.
            m_pUnitManager.GetLengthUnitText((m_eUnitMode == UnitMgrLib._EUnitMode.UnitMode_Metric ? UnitMgrLib._ELengthUnit.LengthUnit_mm : UnitMgrLib._ELengthUnit.LengthUnit_inch), out m_strUnitExtTxt, 1);

            // Every formatted string that carries the unit text is announced again so that the
            // views rebuild it in the new unit.
            OnPropertyChanged("HeadPositionXStringWithUnitExt");
            OnPropertyChanged("HeadPositionZStringWithUnitExt");
            OnPropertyChanged("HeadPositionZMillingStringWithUnitExt");
            OnPropertyChanged("CurrentDrumSpeedStringWithUnit");
            OnPropertyChanged("UnitExtText");
        }

        public string UnitExtText { get { return m_strUnitExtTxt; } }

        /// <summary>
        /// Starts with 2 digits and keeps them when no unit manager is bound; the ushort from the
        /// manager widens to int without loss.
        /// </summary>
        public int GetUnitFractalDigits()
        {
            ushort usFractalDigits = 2;
            if (m_pUnitManager != null)
            {
                m_pUnitManager.GetFractalDigits(out usFractalDigits);
            }
            return usFractalDigits;
        }
        #endregion

        #region Sub view models
        /// <summary>
        /// Lazily creates the auto depth calibration view model with the device object held at
        /// creation time and returns that same instance on every later call.
        /// </summary>
        public AutoDepthCalibrationVM GetAutoDepthCalibrationVM()
        {
            // Created on first use for the active device; OnPreDeviceChanged drops it.
            if (m_AutoDepthCalibrationVM == null)
            {
                m_AutoDepthCalibrationVM = new AutoDepthCalibrationVM(this, m_pCAMDevice);
            }
            return m_AutoDepthCalibrationVM;
        }

        /// <summary>
        /// Created on first use and kept afterwards; unlike the depth calibration view model it
        /// takes no device.
        /// </summary>
        public PrintformMeasurement3DVM GetMeasurement3DVM()
        {
            if (m_PrintformMeasurement3DVM == null)
            {
                m_PrintformMeasurement3DVM = new PrintformMeasurement3DVM();
            }
            return m_PrintformMeasurement3DVM;
        }

        /// <summary>
        /// The last loaded test pattern is marked before the wizard opens, so code that looks at it
        /// while the wizard starts already sees the depth calibration.
        /// </summary>
        public void OpenAutoDepthCalibWizard()
        {
            m_eLastLoadedTestPattern = ELoadedTestPattern.AutoDepthCalibration;
            GetAutoDepthCalibrationVM().OpenAutoDepthCalibWizard();
        }

        public void CloseAutoDepthCalibWizard()
        {
            GetAutoDepthCalibrationVM().CloseAutoDepthCalibWizard();
        }
        #endregion

        #region Job state and machine
        public bool JobActive { get { return m_boJobActive; } }
        public uint JobDonePercent { get { return m_uiJobDonePercent; } }

        /// <summary>
        /// Raised only on a change, so the repeated identical busy reports from
        /// ApplicationBusyChangedEventHandler do not redraw the bindings.
        /// </summary>
        public bool IsApplicationBusy
        {
            get { return m_boIsApplicationBusy; }
            set
            {
                if (m_boIsApplicationBusy != value)
                {
                    m_boIsApplicationBusy = value;
                    OnPropertyChanged("IsApplicationBusy");
                }
            }
        }

        private bool m_boIsSafetyPLCPresent;
        public bool IsSafetyPLCPresent
        {
            get { return m_boIsSafetyPLCPresent; }
            set
            {
                if (m_boIsSafetyPLCPresent != value)
                {
                    m_boIsSafetyPLCPresent = value;
                    OnPropertyChanged("IsSafetyPLCPresent");
                }
            }
        }

        /// <summary>
        /// Any non-zero value of the support enum counts as supported; only its zero value turns
        /// the wizard off.
        /// </summary>
        public bool FocusWizardSupported
        {
            get { return Convert.ToInt32(m_eSupportFocusWizard) != 0; }
        }

        public _ESupportFocusWizard SupportFocusWizard { get { return m_eSupportFocusWizard; } }

        /// <summary>
        /// Restarts the energy saving time of the device: a user action on the dialog counts as
        /// activity, so a device waiting in energy saving is brought back.
        /// </summary>
        public void RestartTimerForEnergySaving()
        {
            // Without an output module nothing happens. Otherwise the host is asked first, and the
            // exit command is sent only when it reports that the button command can run now.
            if (m_pOutputModule != null)
            {
                sbyte boCanDo = 0;
                m_pOutputModule.CanDoPanelMessageButtonCmd(_EPanelMsgButtonID.PanelMsgButtonID_ExitEnergySaving, out boCanDo);
                if (Convert.ToBoolean(boCanDo))
                {
                    m_pOutputModule.DoPanelMessageButtonCmd(_EPanelMsgButtonID.PanelMsgButtonID_ExitEnergySaving);
                }
            }
        }

        /// <summary>
        /// Nothing happens when the type is unchanged, so neither the device nor the menu is
        /// touched again for a repeated value.
        /// </summary>
        public void TypeOfOutputDevice(ETypeOfOutputDevice u_eType)
        {
            if (m_eTypeOfOutputDevice != u_eType)
            {
                // Only devices that expose ICAMSwitchableOutputDevice get the new type; the cast
                // between the two enums goes by their underlying numbers.
                ICAMSwitchableOutputDevice pSwitchable = m_pCAMDevice as ICAMSwitchableOutputDevice;
                if (pSwitchable != null)
                {
                    pSwitchable.SetTypeOfOutputDevice((CAMDeviceLib._ETypeOfOutputDevice)u_eType);
                }

                // The field is updated even when the device could not be switched, and IsEndless,
                // IsFinite, the thickness visibility and the menu are refreshed from it.
                m_eTypeOfOutputDevice = u_eType;
                OnPropertyChanged("IsEndless");
                OnPropertyChanged("IsFinite");
                OnPropertyChanged("FW_ThicknessVisibility");
                NotifyRebuildMenu();
            }
        }

        /// <summary>
        /// Tied to IsEndless, which is why TypeOfOutputDevice raises this name together with it.
        /// </summary>
        public Visibility FW_ThicknessVisibility
        {
            get { return IsEndless ? Visibility.Visible : Visibility.Collapsed; }
        }

        private void InitJobEditorDeviceTypes()
        {
            // Only the job editor can switch between the devices the module manager knows.
            m_boJobEditorDeviceChangedAllowed = false;

            List<CDeviceInfo> DeviceList = new List<CDeviceInfo>();
            CDeviceInfo SelectedDevice = null;
            List<CRetainerInfo> RetainerList = new List<CRetainerInfo>();
            CRetainerInfo SelectedRetainer = null;

            // Outside the job editor the method skips all host queries and publishes empty lists
            // with no selection.
            if (m_boIsJobEditor)
            {
                string strActiveDevice = null;
                if (m_pOutputModule != null)
                {
                    m_pOutputModule.GetDeviceName(out strActiveDevice);
                }

                IModuleMgr_InterOp pModuleMgr = null;
                // The try/finally releases the module manager COM object even when one of the
                // interop calls throws in between.
                try
                {
                    ArionGlobals.DllGetModuleMgr_InterOp(ref pModuleMgr);
                    uint uiNrOfDevices = 0;
                    pModuleMgr.GetNrOfAvailableCAMDevices_InterOp(out uiNrOfDevices);
                    // Devices are numbered 0 to count minus one on the host, and that index is
                    // stored in CDeviceInfo as an int.
                    for (uint uiNr = 0; uiNr < uiNrOfDevices; uiNr++)
                    {
                        string strName, strDisplayName;
                        pModuleMgr.GetDeviceName_InterOp(uiNr, out strName);
                        pModuleMgr.GetDisplayDeviceName_InterOp(uiNr, out strDisplayName);
                        CDeviceInfo Info = new CDeviceInfo(strName, strDisplayName, (int)uiNr);
                        DeviceList.Add(Info);
                        // The active device is matched by its internal name, not its display name;
                        // when nothing matches, SelectedDevice stays null.
                        if (strName == strActiveDevice)
                            SelectedDevice = Info;
                    }
                }
                finally
                {
                    if (pModuleMgr != null)
                        Marshal.ReleaseComObject(pModuleMgr);
                }

                // Retainers are listed only for devices that implement IChangableFixingSystem;
                // other devices get an empty retainer list.
                IChangableFixingSystem pFixingSystem = m_pCAMDevice as IChangableFixingSystem;
                if (pFixingSystem != null)
                {
                    int inActRetainerID = 0;
                    sbyte boDetecting = 0;
                    pFixingSystem.GetFixingID(ref inActRetainerID, ref boDetecting);

                    // The retainer numbers run from 1 to 16, as in the retainer selection for the
                    // emulation.
                    for (int inID = 1; inID <= 16; inID++)
                    {
                        // Name and enable flag are read for every number, but only enabled
                        // retainers are added, so a disabled active retainer leaves the selection
                        // null.
                        string strRetainerName;
                        sbyte boEnable;
                        pFixingSystem.GetFixingNameFromID(inID, out strRetainerName);
                        pFixingSystem.GetFixingEnableFromID(inID, out boEnable);
                        if (!Convert.ToBoolean(boEnable))
                            continue;
                        CRetainerInfo Info = new CRetainerInfo(strRetainerName, inID, true);
                        RetainerList.Add(Info);
                        if (inID == inActRetainerID)
                            SelectedRetainer = Info;
                    }
                }
            }

            // The lists are new objects on every call, so bindings see a reference change rather
            // than edits of an old list.
            JobEditor_DeviceList = DeviceList;
            JobEditor_SelectedDevice = SelectedDevice;
            JobEditor_RetainerList = RetainerList;
            // The selected retainer is written to the field and announced afterwards, unlike the
            // other three values, which go through their properties.
            m_JobEditor_SelectedRetainer = SelectedRetainer;
            OnPropertyChanged("JobEditor_SelectedRetainer");

            // Reopened only after all lists and selections have been replaced, so the changes made
            // above happen with the flag false.
            m_boJobEditorDeviceChangedAllowed = true;
        }
        #endregion

        #region Axes
        public bool AxisXMoveAllowed { get { return m_boAxisXMoveAllowed; } }
        public bool AxisZMoveAllowed { get { return m_boAxisZMoveAllowed; } }
        public bool AxisZMillingMoveAllowed { get { return m_boAxisZMillingMoveAllowed; } }
        /// <summary>
        /// True as soon as any one of the three axes may move.
        /// </summary>
        public bool AxisAnyMoveAllowed { get { return m_boAxisXMoveAllowed || m_boAxisZMoveAllowed || m_boAxisZMillingMoveAllowed; } }

        public bool AxisZAvailable { get { return m_boAxisZAvailable; } }
        public bool AxisZMillingAvailable { get { return m_boAxisZMillingAvailable; } }
        /// <summary>
        /// Each axis type property compares the one stored Z axis type; AxisZServoOnNC counts both
        /// the single and the dual servo type.
        /// </summary>
        public bool AxisZSteppingControlled { get { return m_eZAxisType == CAMDeviceLib._EZAxisType.ZAxisType_StepperMotorOnUCB; } }
        public bool AxisZServoOnNC { get { return m_eZAxisType == CAMDeviceLib._EZAxisType.ZAxisType_ServoOnNC || m_eZAxisType == CAMDeviceLib._EZAxisType.ZAxisType_DualServoOnNC; } }
        public bool AxisZDualServoOnNC { get { return m_eZAxisType == CAMDeviceLib._EZAxisType.ZAxisType_DualServoOnNC; } }

        public double AxisXSpindleAscentMMPerSteps { get { return m_dbAxisXSpindleAscentMmPerSteps; } }
        /// <summary>
        /// The reciprocal of the ascent, e.g. 0.005 mm per step gives 200 steps per mm; a zero
        /// ascent gives infinity in double arithmetic rather than an exception.
        /// </summary>
        public double AxisXSpindleAscentStepsPerMM { get { return 1.0 / m_dbAxisXSpindleAscentMmPerSteps; } }
        public double AxisXDistanceHomeStartMM { get { return m_dbAxisXDistanceHomeStartMM; } }
        public double AxisXDistanceMaxMM { get { return m_dbAxisXDistanceMaxMM; } }
        public double AxisZSpindleAscentMmPerSteps { get { return m_dbAxisZSpindleAscentMmPerSteps; } }
        public double AxisZSpindleAscentStepsPerMM { get { return 1.0 / m_dbAxisZSpindleAscentMmPerSteps; } }
        public double AxisZDistanceMaxMM { get { return m_dbAxisZDistanceMaxMM; } }
        public double AxisZMillingSpindleAscentMmPerSteps { get { return m_dbAxisZMillingSpindleAscentMmPerSteps; } }
        public double AxisZMillingSpindleAscentStepsPerMM { get { return 1.0 / m_dbAxisZMillingSpindleAscentMmPerSteps; } }
        /// <summary>
        /// Millimetres times 1000, e.g. 0.005 mm per step reads as 5 micrometres per step.
        /// </summary>
        public double AxisZSpindleAscentMikrometerPerSteps { get { return m_dbAxisZSpindleAscentMmPerSteps * 1000.0; } }

        public bool IsMovementXActive { get { return m_boXMoving; } }
        public bool IsReferencingXActive { get { return m_boXReferencing; } }
        public bool IsMovementZActive { get { return m_boZMoving; } }
        public bool IsReferencingZActive { get { return m_boZReferencing; } }
        public bool IsMovementZMillingActive { get { return m_boZMillingMoving; } }
        public bool IsReferencingZMillingActive { get { return m_boZMillingReferencing; } }
        /// <summary>
        /// True while any axis moves or references, counting both kinds of activity for all three
        /// axes.
        /// </summary>
        public bool IsMovementAnyActive
        {
            get { return m_boXMoving || m_boXReferencing || m_boZMoving || m_boZReferencing || m_boZMillingMoving || m_boZMillingReferencing; }
        }

        public bool IsXRightSensorEnabled
        {
            get { return m_boIsXRightSensorEnabled; }
            set { if (m_boIsXRightSensorEnabled != value) { m_boIsXRightSensorEnabled = value; OnPropertyChanged("IsXRightSensorEnabled"); } }
        }

        public bool IsXRightSensorPreEndSensor
        {
            get { return m_boIsXRightSensorPreEndSensor; }
            set { if (m_boIsXRightSensorPreEndSensor != value) { m_boIsXRightSensorPreEndSensor = value; OnPropertyChanged("IsXRightSensorPreEndSensor"); } }
        }

        public bool IsZFrontSensorEnabled
        {
            get { return m_boIsZFrontSensorEnabled; }
            set { if (m_boIsZFrontSensorEnabled != value) { m_boIsZFrontSensorEnabled = value; OnPropertyChanged("IsZFrontSensorEnabled"); } }
        }

        public _EAxisLEDStatus LEDStatusLeftSwitch { get { return m_LEDStatusLeftSwitch; } set { SetLED(ref m_LEDStatusLeftSwitch, value, "LEDStatusLeftSwitch"); } }
        public _EAxisLEDStatus LEDStatusRightSwitch { get { return m_LEDStatusRightSwitch; } set { SetLED(ref m_LEDStatusRightSwitch, value, "LEDStatusRightSwitch"); } }
        public _EAxisLEDStatus LEDStatusLeftSensor { get { return m_LEDStatusLeftSensor; } set { SetLED(ref m_LEDStatusLeftSensor, value, "LEDStatusLeftSensor"); } }
        public _EAxisLEDStatus LEDStatusRightSensor { get { return m_LEDStatusRightSensor; } set { SetLED(ref m_LEDStatusRightSensor, value, "LEDStatusRightSensor"); } }
        public _EAxisLEDStatus LEDStatusMoving { get { return m_LEDStatusMoving; } set { SetLED(ref m_LEDStatusMoving, value, "LEDStatusMoving"); } }
        public _EAxisLEDStatus LEDStatusReferencing { get { return m_LEDStatusReferencing; } set { SetLED(ref m_LEDStatusReferencing, value, "LEDStatusReferencing"); } }
        public _EAxisLEDStatus LEDStatusZHomeSwitch { get { return m_LEDStatusZHomeSwitch; } set { SetLED(ref m_LEDStatusZHomeSwitch, value, "LEDStatusZHomeSwitch"); } }
        public _EAxisLEDStatus LEDStatusZFrontSwitch { get { return m_LEDStatusZFrontSwitch; } set { SetLED(ref m_LEDStatusZFrontSwitch, value, "LEDStatusZFrontSwitch"); } }
        public _EAxisLEDStatus LEDStatusZHomeSensor { get { return m_LEDStatusZHomeSensor; } set { SetLED(ref m_LEDStatusZHomeSensor, value, "LEDStatusZHomeSensor"); } }
        public _EAxisLEDStatus LEDStatusZFrontSensor { get { return m_LEDStatusZFrontSensor; } set { SetLED(ref m_LEDStatusZFrontSensor, value, "LEDStatusZFrontSensor"); } }
        public _EAxisLEDStatus LEDStatusZMoving { get { return m_LEDStatusZMoving; } set { SetLED(ref m_LEDStatusZMoving, value, "LEDStatusZMoving"); } }
        public _EAxisLEDStatus LEDStatusZReferencing { get { return m_LEDStatusZReferencing; } set { SetLED(ref m_LEDStatusZReferencing, value, "LEDStatusZReferencing"); } }
        public _EAxisLEDStatus LEDStatusZMillingHomeSwitch { get { return m_LEDStatusZMillingHomeSwitch; } set { SetLED(ref m_LEDStatusZMillingHomeSwitch, value, "LEDStatusZMillingHomeSwitch"); } }
        public _EAxisLEDStatus LEDStatusZMillingFrontSwitch { get { return m_LEDStatusZMillingFrontSwitch; } set { SetLED(ref m_LEDStatusZMillingFrontSwitch, value, "LEDStatusZMillingFrontSwitch"); } }
        public _EAxisLEDStatus LEDStatusZMillingHomeSensor { get { return m_LEDStatusZMillingHomeSensor; } set { SetLED(ref m_LEDStatusZMillingHomeSensor, value, "LEDStatusZMillingHomeSensor"); } }
        public _EAxisLEDStatus LEDStatusZMillingMoving { get { return m_LEDStatusZMillingMoving; } set { SetLED(ref m_LEDStatusZMillingMoving, value, "LEDStatusZMillingMoving"); } }
        public _EAxisLEDStatus LEDStatusZMillingReferencing { get { return m_LEDStatusZMillingReferencing; } set { SetLED(ref m_LEDStatusZMillingReferencing, value, "LEDStatusZMillingReferencing"); } }

        /// <summary>
        /// Shared by all LED properties: the field is passed by ref and the given name is raised
        /// only on a change, so each name string must match its property name exactly.
        /// </summary>
        private void SetLED(ref _EAxisLEDStatus u_rField, _EAxisLEDStatus u_eValue, string u_strName)
        {
            if (u_rField != u_eValue)
            {
                u_rField = u_eValue;
                OnPropertyChanged(u_strName);
            }
        }

        /// <summary>
        /// Switching the tested axis changes all three derived values below, so their names are
        /// raised together with this one.
        /// </summary>
        public bool IsTestAxisX
        {
            get { return m_boTestAxisX; }
            set
            {
                if (m_boTestAxisX != value)
                {
                    m_boTestAxisX = value;
                    OnPropertyChanged("IsTestAxisX");
                    OnPropertyChanged("AxisTestXOrZResolution");
                    OnPropertyChanged("AxisTestXOrZMaxDistance");
                    OnPropertyChanged("AxisTestXOrZStringWithUnitExt");
                }
            }
        }

        /// <summary>
        /// Uses the maximum distance of whichever axis is selected for the test.
        /// </summary>
        public double AxisTestXOrZMaxDistance { get { return m_boTestAxisX ? m_dbAxisXDistanceMaxMM : m_dbAxisZDistanceMaxMM; } }
        /// <summary>
        /// The X resolution includes the speed factor and the Z one does not, e.g. 0.01 mm per step
        /// with a factor of 4 gives 0.04 for X.
        /// </summary>
        public double AxisTestXOrZResolution { get { return m_boTestAxisX ? m_dbAxisXSpindleAscentMmPerSteps * m_dbAxisXSpeedFactor : m_dbAxisZSpindleAscentMmPerSteps; } }
        public string AxisTestXOrZStringWithUnitExt { get { return m_boTestAxisX ? HeadPositionXStringWithUnitExt : HeadPositionZStringWithUnitExt; } }

        public Visibility AxisTestProgressVisibility
        {
            get { return m_AxisTestProgressVisibility; }
            set { if (m_AxisTestProgressVisibility != value) { m_AxisTestProgressVisibility = value; OnPropertyChanged("AxisTestProgressVisibility"); } }
        }

        public double AxisTestProgress
        {
            get { return m_dbAxisTestProgress; }
            set { if (m_dbAxisTestProgress != value) { m_dbAxisTestProgress = value; OnPropertyChanged("AxisTestProgress"); } }
        }
        #endregion

        #region Drum, retainer, printform
        public double MinDrumSpeedMPS { get { return m_dbMinDrumSpeedMPS; } }
        public double MaxDrumSpeedMPS { get { return m_dbMaxDrumSpeedMPS; } }
        /// <summary>
        /// Converts metres per second to turns per minute over the circumference in mm, e.g. 5 m/s
        /// at 1000 mm gives 5 × 60000 / 1000 = 300; a circumference of zero or less gives 0 instead
        /// of dividing.
        /// </summary>
        public double MinDrumSpeedRPM { get { return m_dbCircumferenceMM > 0 ? m_dbMinDrumSpeedMPS * 60000.0 / m_dbCircumferenceMM : 0.0; } }
        public double MaxDrumSpeedRPM { get { return m_dbCircumferenceMM > 0 ? m_dbMaxDrumSpeedMPS * 60000.0 / m_dbCircumferenceMM : 0.0; } }
        public double CurrentDrumSpeedMPS { get { return m_dbCurrentDrumSpeedMPS; } }
        public string CurrentDrumSpeedStringWithUnit { get { return m_strDrumSpeedWithUnit; } }
        public uint CurrentEVRARIAPulses { get { return m_uiCurrentEVRARIAPulses; } }
        public uint MinEVRARIAPulses { get { return m_uiMinEVRARIAPulses; } }
        public uint MaxEVRARIAPulses { get { return m_uiMaxEVRARIAPulses; } }
        public uint CurrentEncoderAPulses { get { return m_uiCurrentEncoderAPulses; } }
        public uint CurrentEncoderBPulses { get { return m_uiCurrentEncoderBPulses; } }
        public bool IsEVRARIAStable { get { return m_boIsEVRARIAStable; } }
        public bool IsSyncImpulse { get { return m_boIsSyncImpulse; } }
        public double MaxPixelFrequency { get { return m_dbMaxPixelFrequency; } }
        /// <summary>
        /// Both bounds are inclusive, so a speed equal to the minimum or maximum counts as valid.
        /// </summary>
        public bool IsValidDrumSpeed { get { return m_dbCurrentDrumSpeedMPS >= m_dbMinDrumSpeedMPS && m_dbCurrentDrumSpeedMPS <= m_dbMaxDrumSpeedMPS; } }
        /// <summary>
        /// Requires a valid speed and a stable EVRARIA signal at the same time.
        /// </summary>
        public bool IsValidEVRARIAEncoderUpdate { get { return IsValidDrumSpeed && m_boIsEVRARIAStable; } }
        public bool SpeedClippedByPixelFrequency { get { return m_boSpeedClippedByPixelFrequency; } }
        public bool SpeedClippedByCentrifugalForce
        {
            get { return m_boSpeedClippedByCentrifugalForce; }
            set { if (m_boSpeedClippedByCentrifugalForce != value) { m_boSpeedClippedByCentrifugalForce = value; OnPropertyChanged("SpeedClippedByCentrifugalForce"); } }
        }
        public bool IsParallelOutput { get { return m_boParallelOutput; } }

        /// <summary>
        /// Asks the host for the speed range of the drum at the current circumference and the
        /// test pattern thickness; a maximum below the rotation drive's marks the speed as clipped.
        /// </summary>
        private void CheckForSpeedRange()
        {
            if (m_pOutputModule == null || m_dbCircumferenceMM <= 0)
                return;

            double dbMinSpeed, dbMaxSpeed;
            // The host takes the current circumference and the test pattern thickness and returns
            // the allowed minimum and maximum drum speed.
            m_pOutputModule.GetDrumProperties(m_dbCircumferenceMM, m_dbTestPatternThickness, out dbMinSpeed, out dbMaxSpeed);

            // Set through the property, so the flag is announced whenever it flips, e.g. a host
            // maximum of 8 against a drive maximum of 10 sets it.
            SpeedClippedByCentrifugalForce = dbMaxSpeed < m_dbMaxDrumSpeedMPS;

            // The upper clamp applies only for a positive maximum, so a host maximum of 0 leaves
            // the test speed unlimited from above.
            if (m_dbTestPatternDrumSpeedMPS > dbMaxSpeed && dbMaxSpeed > 0)
            {
                TestPatternDrumSpeedMPS = dbMaxSpeed;
            }
            // The lower clamp runs after the upper one, so when the minimum exceeds the maximum
            // the test speed ends at the minimum.
            if (m_dbTestPatternDrumSpeedMPS < dbMinSpeed)
            {
                TestPatternDrumSpeedMPS = dbMinSpeed;
            }
        }

        /// <summary>
        /// Plain auto-properties: setting them raises no PropertyChanged.
        /// </summary>
        public bool IsCircumferenceFixed { get; set; }
        public bool IsScreenLengthFixed { get; set; }

        public bool IsFixedRetainer
        {
            get { return m_boIsFixedRetainer; }
            set { if (m_boIsFixedRetainer != value) { m_boIsFixedRetainer = value; OnPropertyChanged("IsFixedRetainer"); } }
        }

        public bool CoverLock
        {
            get { return m_boCoverLock; }
            set { if (m_boCoverLock != value) { m_boCoverLock = value; OnPropertyChanged("CoverLock"); } }
        }

        public bool CoverClosedState
        {
            get { return m_boCoverClosedState; }
            set { if (m_boCoverClosedState != value) { m_boCoverClosedState = value; OnPropertyChanged("CoverClosedState"); } }
        }

        public bool PrintformLockActive
        {
            get { return m_boPrintformLockActive; }
            set { if (m_boPrintformLockActive != value) { m_boPrintformLockActive = value; OnPropertyChanged("PrintformLockActive"); } }
        }

        public bool IsPrintformLockingUsed
        {
            get { return m_boIsPrintformLockingUsed; }
            set { if (m_boIsPrintformLockingUsed != value) { m_boIsPrintformLockingUsed = value; OnPropertyChanged("IsPrintformLockingUsed"); } }
        }

        public bool TensionRollerClawsOpened
        {
            get { return m_boTensionRollerClawsOpened; }
            set { if (m_boTensionRollerClawsOpened != value) { m_boTensionRollerClawsOpened = value; OnPropertyChanged("TensionRollerClawsOpened"); } }
        }

        public bool IsTensionRollerClawsUsed
        {
            get { return m_boIsTensionRollerClawsUsed; }
            set { if (m_boIsTensionRollerClawsUsed != value) { m_boIsTensionRollerClawsUsed = value; OnPropertyChanged("IsTensionRollerClawsUsed"); } }
        }

        public bool IsInflateUserDefined
        {
            get { return m_boInflateUserDefined; }
            set { if (m_boInflateUserDefined != value) { m_boInflateUserDefined = value; OnPropertyChanged("IsInflateUserDefined"); } }
        }

        public bool IsInflateAlways
        {
            get { return m_boInflateAlways; }
            set { if (m_boInflateAlways != value) { m_boInflateAlways = value; OnPropertyChanged("IsInflateAlways"); } }
        }

        public double InflateUserValueFrom
        {
            get { return m_dbInflateUserValueFrom; }
            set { if (m_dbInflateUserValueFrom != value) { m_dbInflateUserValueFrom = value; OnPropertyChanged("InflateUserValueFrom"); } }
        }

        public double InflateUserValueTo
        {
            get { return m_dbInflateUserValueTo; }
            set { if (m_dbInflateUserValueTo != value) { m_dbInflateUserValueTo = value; OnPropertyChanged("InflateUserValueTo"); } }
        }

        public double InflateUserValue
        {
            get { return m_dbInflateUserValue; }
            set { if (m_dbInflateUserValue != value) { m_dbInflateUserValue = value; OnPropertyChanged("InflateUserValue"); } }
        }

        /// <summary>
        /// Derived from the pressure value; any pressure above zero counts as an active inflation.
        /// </summary>
        public bool InflatePrintingFormActive { get { return m_dbPressure > 0.0; } }

        public bool IsDrumVacuumUsed
        {
            get { return m_boIsDrumVacuumUsed; }
            set { if (m_boIsDrumVacuumUsed != value) { m_boIsDrumVacuumUsed = value; OnPropertyChanged("IsDrumVacuumUsed"); } }
        }

        public Visibility IsDrumVacuumVisible { get { return m_DrumVacuumVisibility; } }
        public double DrumVacuumPercent { get { return m_dbDrumVacuumPercent; } }
        public double DrumVacuumErrorLevel { get { return m_dbDrumVacuumErrorLevel; } }
        /// <summary>
        /// Any vacuum percentage above zero counts as active, so an exact 0.0 is the only inactive
        /// value.
        /// </summary>
        public bool DrumVacuumActive { get { return m_dbDrumVacuumPercent > 0.0; } }

        public bool IsUserPowerRangeAllowed
        {
            get { return m_boIsUserPowerRangeAllowed; }
            set { if (m_boIsUserPowerRangeAllowed != value) { m_boIsUserPowerRangeAllowed = value; OnPropertyChanged("IsUserPowerRangeAllowed"); } }
        }

        public double MinUserPowerValue
        {
            get { return m_dbMinUserPowerValue; }
            set { if (m_dbMinUserPowerValue != value) { m_dbMinUserPowerValue = value; OnPropertyChanged("MinUserPowerValue"); } }
        }

        public double MaxUserPowerValue
        {
            get { return m_dbMaxUserPowerValue; }
            set { if (m_dbMaxUserPowerValue != value) { m_dbMaxUserPowerValue = value; OnPropertyChanged("MaxUserPowerValue"); } }
        }

        public double UserPowerValue
        {
            get { return m_dbUserPowerValue; }
            set { if (m_dbUserPowerValue != value) { m_dbUserPowerValue = value; OnPropertyChanged("UserPowerValue"); } }
        }

        /// <summary>
        /// A change of the analysis result also rebuilds the menu, after the property itself has
        /// been announced.
        /// </summary>
        public bool AnalyzedPrintformValid
        {
            get { return m_boAnalyzedPrintformValid; }
            set
            {
                if (m_boAnalyzedPrintformValid != value)
                {
                    m_boAnalyzedPrintformValid = value;
                    OnPropertyChanged("AnalyzedPrintformValid");
                    NotifyRebuildMenu();
                }
            }
        }

        public bool MeasureProgressActive
        {
            get { return m_boMeasureProgressActive; }
            set { if (m_boMeasureProgressActive != value) { m_boMeasureProgressActive = value; OnPropertyChanged("MeasureProgressActive"); } }
        }

        public int MeasurePrintformDonePercent
        {
            get { return m_inMeasurePrintformDonePercent; }
            set { if (m_inMeasurePrintformDonePercent != value) { m_inMeasurePrintformDonePercent = value; OnPropertyChanged("MeasurePrintformDonePercent"); } }
        }

        public bool PrintformMeasurementActive { get { return m_boPrintformMeasurementActive; } }

        private bool m_boDrumStopTestActive;
        public bool DrumStopTestActive
        {
            get { return m_boDrumStopTestActive; }
            // OnDrumStopTestActiveChanged runs only on a real change and after the binding
            // notification, so it already sees the new value.
            set { if (m_boDrumStopTestActive != value) { m_boDrumStopTestActive = value; OnPropertyChanged("DrumStopTestActive"); OnDrumStopTestActiveChanged(); } }
        }

        /// <summary>
        /// Keeps the caller's values unchanged when the device lacks IhybridBase; note that the
        /// device call takes the alignment before the row count.
        /// </summary>
        public void ReadMeasurePrintformParams(ref uint u_uiNrOfRows, ref int u_inAlignment, ref double u_dbStartOffset, ref double u_dbTolerance, ref int u_inMode, ref sbyte u_boInformSMS)
        {
            IhybridBase pHybrid = m_pCAMDevice as IhybridBase;
            if (pHybrid != null)
            {
                pHybrid.GetMeasurePrintformParams(ref u_inAlignment, ref u_uiNrOfRows, ref u_dbStartOffset, ref u_dbTolerance, ref u_inMode, ref u_boInformSMS);
            }
        }

        /// <summary>
        /// Reloads the circumference and screen length lists of the device, e.g. after another
        /// page changed them.
        /// </summary>
        public void CheckForAvailableCircumferencesAndScreenLengths()
        {
            LoadCircumferences();
            LoadScreenLengths();
        }

        private void LoadCircumferences()
        {
            if (m_pOutputModule == null)
                return;

            BindingList<string> allCircs = new BindingList<string>();
            uint outNumber;
            sbyte outFree;
            // The same call that gives the number of entries gives the editable flag, which is
            // applied after the loop.
            m_pOutputModule.GetOutputCircumListSize(out outNumber, out outFree);
            for (uint i = 0; i < outNumber; ++i)
            {
                double outCircum;
                sbyte outEnab;
                m_pOutputModule.GetOutputCircumByNr(i, out outCircum, out outEnab);
                // Disabled entries are skipped, so list positions do not match the host's entry
                // numbers.
                if (Convert.ToBoolean(outEnab))
                {
                    // Each value is stored as text formatted with the current culture.
                    allCircs.Add(outCircum.ToString());
                }
            }

            // The whole list object is replaced, also when it stays empty for a host with no
            // entries.
            IsListEditable = Convert.ToBoolean(outFree);
            AllCircums = allCircs;
        }

        /// <summary>
        /// Works like LoadCircumferences but has no editable flag to read.
        /// </summary>
        private void LoadScreenLengths()
        {
            if (m_pOutputModule == null)
                return;

            BindingList<string> allScrLens = new BindingList<string>();
            uint outNumber;
            m_pOutputModule.GetOutputLengthListSize(out outNumber);
            for (uint i = 0; i < outNumber; ++i)
            {
                double outLength;
                sbyte outEnab;
                m_pOutputModule.GetOutputLengthByNr(i, out outLength, out outEnab);
                if (Convert.ToBoolean(outEnab))
                {
                    allScrLens.Add(outLength.ToString());
                }
            }

            AllScreenLengths = allScrLens;
        }
        #endregion

        #region Suction, exposure, tailstock
        public double CurrentSuctionVacuumPercent { get { return m_dbCurrentSuctionVacuumPercent; } }
        public double CurrentExhaustLevelPercent { get { return m_dbCurrentExhaustLevelPercent; } }
        public bool IsSuctionOn { get { return m_boSuctionOn; } }

        /// <summary>
        /// The suction status as one value: error before warning before on.
        /// </summary>
        public _EAxisLEDStatus CurrentSuctionStatus
        {
            get
            {
                if (m_boSuctionError)
                    return _EAxisLEDStatus.On_Red;
                if (m_boSuctionWarning)
                    return _EAxisLEDStatus.On_Yellow;
                return m_boSuctionOn ? _EAxisLEDStatus.On_Green : _EAxisLEDStatus.Off;
            }
        }

        /// <summary>
        /// These display values are auto-properties with no change notification; views see a new
        /// value only when its name is raised explicitly.
        /// </summary>
        public Visibility IsSuctionSensorVisible { get; set; } = Visibility.Collapsed;
        public Visibility IsSuctionVisible { get; set; } = Visibility.Collapsed;
        public bool IsSuctionAndSensorVisible { get; set; }
        public double SuctionMinWarning { get; set; }
        public double SuctionMaxWarning { get; set; }
        public double SuctionMinError { get; set; }
        public double SuctionMaxError { get; set; }
        public string Label_Suction { get; set; }

        public Visibility IsExposureIntensityVisible { get; set; } = Visibility.Collapsed;
        public double ExposureIntensity { get; set; }
        public string Label_ExposureIntensity { get; set; }
        public double CurrentExposerIntensityPercent { get; set; }
        public bool IsExposureOn { get; set; }
        /// <summary>
        /// Mirrors IsExposureOn and, like it, raises no notification of its own.
        /// </summary>
        public bool CurrentUVExposerStatus { get { return IsExposureOn; } }

        public double DesiredUVExposeIntensity
        {
            get { return m_dbDesiredUVExposeIntensity; }
            set { if (m_dbDesiredUVExposeIntensity != value) { m_dbDesiredUVExposeIntensity = value; OnPropertyChanged("DesiredUVExposeIntensity"); } }
        }

        public int UVExposeTime
        {
            get { return m_inUVExposeTime; }
            set { if (m_inUVExposeTime != value) { m_inUVExposeTime = value; OnPropertyChanged("UVExposeTime"); } }
        }

        public Visibility IsTailstockForceVisible { get; set; } = Visibility.Collapsed;
        public double TailstockForcePercent { get; set; }
        public double MinTailstockForcePercent { get; set; }
        public double MaxTailstockForcePercent { get; set; }
        #endregion

        #region Test patterns
        /// <summary>
        /// Holds the circumference the test pattern was loaded for, which every reader below copies
        /// from the current circumference.
        /// </summary>
        public double TestPatternCircumference
        {
            get { return m_dbTestPatternCircumferenceMM; }
            set { if (m_dbTestPatternCircumferenceMM != value) { m_dbTestPatternCircumferenceMM = value; OnPropertyChanged("TestPatternCircumference"); } }
        }

        public double TestPatternDrumSpeedMPS
        {
            get { return m_dbTestPatternDrumSpeedMPS; }
            set { if (m_dbTestPatternDrumSpeedMPS != value) { m_dbTestPatternDrumSpeedMPS = value; OnPropertyChanged("TestPatternDrumSpeedMPS"); } }
        }

        /// <summary>
        /// Read-only limits; CheckForSpeedRange clamps against the host's drum range, not against
        /// these fields.
        /// </summary>
        public double MinTestPatternDrumSpeedMPS { get { return m_dbMinTestPatternDrumSpeedMPS; } }
        public double MaxTestPatternDrumSpeedMPS { get { return m_dbMaxTestPatternDrumSpeedMPS; } }

        public double TestPatternResX
        {
            get { return m_dbTestPatternResX; }
            set { if (m_dbTestPatternResX != value) { m_dbTestPatternResX = value; OnPropertyChanged("TestPatternResX"); } }
        }

        public double TestPatternResY
        {
            get { return m_dbTestPatternResY; }
            set { if (m_dbTestPatternResY != value) { m_dbTestPatternResY = value; OnPropertyChanged("TestPatternResY"); } }
        }

        public double TestPatternResYMin { get { return m_dbTestPatternResYMin; } }

        public double TestPatternPowerLimit
        {
            get { return m_dbTestPatternPowerLimit; }
            set { if (m_dbTestPatternPowerLimit != value) { m_dbTestPatternPowerLimit = value; OnPropertyChanged("TestPatternPowerLimit"); } }
        }

        public double TestPatternThickness
        {
            get { return m_dbTestPatternThickness; }
            set { if (m_dbTestPatternThickness != value) { m_dbTestPatternThickness = value; OnPropertyChanged("TestPatternThickness"); } }
        }

        public double TestPatternStartX
        {
            get { return m_dbTestPatternStartX; }
            set { if (m_dbTestPatternStartX != value) { m_dbTestPatternStartX = value; OnPropertyChanged("TestPatternStartX"); } }
        }

        public double TestPatternStartY
        {
            get { return m_dbTestPatternStartY; }
            set { if (m_dbTestPatternStartY != value) { m_dbTestPatternStartY = value; OnPropertyChanged("TestPatternStartY"); } }
        }

        public double TestPatternWidth
        {
            get { return m_dbTestFileWidth; }
            set { if (m_dbTestFileWidth != value) { m_dbTestFileWidth = value; OnPropertyChanged("TestPatternWidth"); } }
        }

        public double TestPatternHeight
        {
            get { return m_dbTestFileHeight; }
            set { if (m_dbTestFileHeight != value) { m_dbTestFileHeight = value; OnPropertyChanged("TestPatternHeight"); } }
        }

        /// <summary>
        /// The pattern start ranges are the drum range in X and the circumference in Y.
        /// </summary>
        public double TestPatternStartXMax { get { return DrumStartXMax; } }
        public double TestPatternStartYMax { get { return m_dbCircumferenceMM; } }
        // The focus wizard pattern must fit as a whole: its start ends its own size before the limit.
        public double TestPatternStartXFocusWizardMax { get { return Math.Max(DrumStartXMax - m_dbTestFileWidth, 0.0); } }
        /// <summary>
        /// As in X, the size is taken off and the result never drops below 0, e.g. circumference
        /// 800 and height 50 give 750, and a height above the circumference gives 0.
        /// </summary>
        public double TestPatternStartYFocusWizardMax { get { return Math.Max(m_dbCircumferenceMM - m_dbTestFileHeight, 0.0); } }

        public bool TestPatternsAvailable { get { return m_boTestPatternsAvailable; } }
        public bool EngravingModeCurrentJobAvailable { get { return m_boEngravingModeCurrentJobAvailable; } }
        public bool EngravingModeCurrentJobPossible { get { return m_boEngravingModeCurrentJobPossible; } }
        public string OverlapInfo { get { return m_strOverlapInfo; } }
        public string OverlapInfoInterlaced { get { return m_strOverlapInfoInterlaced; } }
        public bool ChannelAlignmentPowerAdjustable { get { return m_boChannelAlignmentPowerAdjustable; } }

        public EFocusWizardStage FocusWizardStage
        {
            get { return m_eFocusWizardStage; }
            set { if (m_eFocusWizardStage != value) { m_eFocusWizardStage = value; OnPropertyChanged("FocusWizardStage"); } }
        }

        public int FocusWizard_BestColumn
        {
            get { return m_inFocusWizard_BestColumn; }
            set { if (m_inFocusWizard_BestColumn != value) { m_inFocusWizard_BestColumn = value; OnPropertyChanged("FocusWizard_BestColumn"); } }
        }

        /// <summary>
        /// The column count is the upper bound of the best column and the service-level minimum, so
        /// both are raised along with it.
        /// </summary>
        public int FocusWizard_NrOfFocusColumns
        {
            get { return m_inFocusWizard_NrOfFocusColumns; }
            set { if (m_inFocusWizard_NrOfFocusColumns != value) { m_inFocusWizard_NrOfFocusColumns = value; OnPropertyChanged("FocusWizard_NrOfFocusColumns"); OnPropertyChanged("FocusWizard_BestColumnMax"); OnPropertyChanged("FocusWizard_NrOfFocusColumnsMin"); } }
        }

        // Below service access the number of focus columns is not reduced below the device's.
        public int FocusWizard_NrOfFocusColumnsMin { get { return IsServiceAccess ? 1 : m_inFocusWizard_NrOfFocusColumns; } }
        /// <summary>
        /// Columns are counted from 1; the best column fields are reset to 0 when a wizard closes.
        /// </summary>
        public int FocusWizard_BestColumnMin { get { return 1; } }
        public int FocusWizard_BestColumnMax { get { return m_inFocusWizard_NrOfFocusColumns; } }
        public int MillDistance_BestColumnMin { get { return 1; } }
        public int MillDistance_BestColumnMax { get { return m_inMillDistance_NrOfColumns; } }
        /// <summary>
        /// The step between two focus columns in Z axis steps, which the user sets: the start command
        /// engraves with its distance in mm (FocusWizard_StepAscent) and the best column computes with it.
        /// </summary>
        public int FocusWizard_StepSize
        {
            get { return m_inFocusWizard_StepSize; }
            set { if (m_inFocusWizard_StepSize != value) { m_inFocusWizard_StepSize = value; OnPropertyChanged("FocusWizard_StepSize"); OnPropertyChanged("FocusWizard_StepAscent"); } }
        }

        /// <summary>The step in mm: the step count times the Z spindle ascent; a distance set is rounded to whole steps.</summary>
        public double FocusWizard_StepAscent
        {
            get { return m_inFocusWizard_StepSize * m_dbAxisZSpindleAscentMmPerSteps; }
            // Rounded with the default midpoint-to-even rule, e.g. ascent 0.005 and 0.0125 mm give
            // 2.5 and so 2 steps, which read back as 0.01 mm.
            set { FocusWizard_StepSize = (int)Math.Round(value / m_dbAxisZSpindleAscentMmPerSteps); }
        }

        /// <summary>
        /// The engraving mode of the focus test pattern read from the host and chosen by the user, handed
        /// to the start command; the pattern data of a chosen mode are read from the host.
        /// </summary>
        public _EFocusWizardEngravingMode FocusWizard_EngravingMode
        {
            get { return m_eFocusWizard_EngravingMode; }
            set
            {
                // The field is set before reading because ReadFocusTestPatternData uses
                // m_eFocusWizard_EngravingMode; its UpdateFocusWizardProperties step raises this
                // property, which does not happen without an output module.
                if (m_eFocusWizard_EngravingMode != value)
                {
                    m_eFocusWizard_EngravingMode = value;
                    ReadFocusTestPatternData(false, false, true);
                }
            }
        }

        /// <summary>The channels of the device (1 to its number of channels); the index of the chosen one is the start command's channel.</summary>
        public IEnumerable<uint> FocusWizard_Channels
        {
            // A new list is built on every read, e.g. a device with 4 channels gives 1, 2, 3, 4; a
            // device without IOutputHead gives an empty list.
            get
            {
                uint uiChannels = 0;
                IOutputHead pOutputHead = m_pCAMDevice as IOutputHead;
                if (pOutputHead != null)
                {
                    pOutputHead.GetNrOfChannels(out uiChannels);
                }
                List<uint> lstChannels = new List<uint>();
                for (uint ui = 1; ui <= uiChannels; ui++)
                {
                    lstChannels.Add(ui);
                }
                return lstChannels;
            }
        }
        public double FocusDistanceMM { get { return m_dbFocusDistanceMM; } }
        /// <summary>
        /// Needs both the job start permission and the host's report that engraving the current job
        /// is possible.
        /// </summary>
        public bool FocusWizard_GravurePossible { get { return m_boJobStartAllowed && m_boEngravingModeCurrentJobPossible; } }

        public EFocusWizardStage ChannelAlignmentInterlaced_Stage
        {
            get { return m_eChannelAlignmentInterlaced_Stage; }
            set { if (m_eChannelAlignmentInterlaced_Stage != value) { m_eChannelAlignmentInterlaced_Stage = value; OnPropertyChanged("ChannelAlignmentInterlaced_Stage"); } }
        }

        public int ChannelAlignment_InterlacedBestColumn
        {
            get { return m_inChannelAlignment_InterlacedBestColumn; }
            set { if (m_inChannelAlignment_InterlacedBestColumn != value) { m_inChannelAlignment_InterlacedBestColumn = value; OnPropertyChanged("ChannelAlignment_InterlacedBestColumn"); } }
        }

        public bool ChannelAlignmentWasStarted
        {
            get { return m_boChannelAlignmentWasStarted; }
            set { if (m_boChannelAlignmentWasStarted != value) { m_boChannelAlignmentWasStarted = value; OnPropertyChanged("ChannelAlignmentWasStarted"); } }
        }

        public bool ChannelAlignmentInterlacedWasStarted
        {
            get { return m_boChannelAlignmentInterlacedWasStarted; }
            set { if (m_boChannelAlignmentInterlacedWasStarted != value) { m_boChannelAlignmentInterlacedWasStarted = value; OnPropertyChanged("ChannelAlignmentInterlacedWasStarted"); } }
        }

        public EFocusWizardStage MillDistanceStage
        {
            get { return m_eMillDistanceWizardStage; }
            set { if (m_eMillDistanceWizardStage != value) { m_eMillDistanceWizardStage = value; OnPropertyChanged("MillDistanceStage"); } }
        }

        public int MillDistance_BestColumn
        {
            get { return m_inMillDistance_BestColumn; }
            set { if (m_inMillDistance_BestColumn != value) { m_inMillDistance_BestColumn = value; OnPropertyChanged("MillDistance_BestColumn"); } }
        }

        /// <summary>
        /// Read by ReadMillingCalibData, and MillingCalibClosed resets it to the value read there.
        /// </summary>
        public double MillingHead_SurfaceOffsetMm { get { return m_dbMillingHead_SurfaceOffsetMm; } }

        /// <summary>Width of one milled column (the milling head's width).</summary>
        public double MillingHead_Width { get { return m_dbMillingHead_Width; } }

        /// <summary>
        /// Number of milled columns and the distance step between two of them: the best column the
        /// user picks is turned into the new surface offset with these.
        /// </summary>
        public int MillDistance_NrOfColumns
        {
            get { return m_inMillDistance_NrOfColumns; }
            set { if (m_inMillDistance_NrOfColumns != value) { m_inMillDistance_NrOfColumns = value; OnPropertyChanged("MillDistance_NrOfColumns"); OnPropertyChanged("MillDistance_BestColumnMax"); } }
        }

        /// <summary>
        /// Raised on a change only; unlike the focus step it is stored in mm and not derived from a
        /// step count.
        /// </summary>
        public double MillDistance_StepAscent
        {
            get { return m_dbMillDistance_StepAscent; }
            set { if (m_dbMillDistance_StepAscent != value) { m_dbMillDistance_StepAscent = value; OnPropertyChanged("MillDistance_StepAscent"); } }
        }

        /// <summary>
        /// The on-the-fly raster correction of the device graph page: switching it writes the
        /// device's correction values back with the new flag.
        /// </summary>
        public bool UseOnflyRasterCorrection
        {
            get { return m_boUseOnflyRasterCorrection; }
            set
            {
                if (m_boUseOnflyRasterCorrection != value)
                {
                    // The field changes before the device is written, so the flag sent below is
                    // the new value.
                    m_boUseOnflyRasterCorrection = value;
                    CAMDeviceLib.ICAMOutputDevice pOutputDevice = m_pCAMDevice as CAMDeviceLib.ICAMOutputDevice;
                    if (pOutputDevice != null)
                    {
                        // The graph values are truncated toward zero into uint for the device,
                        // e.g. 12.7 is written as 12.
                        uint[] auiValues = new List<double>(m_dbOnflyRasterCorrectionGraphArray).ConvertAll(x => (uint)x).ToArray();
                        // The device receives the whole correction table again with the new enable
                        // flag, not only the flag.
                        pOutputDevice.SetOnflyRasterCorrOfDevice((uint)auiValues.Length, auiValues, Convert.ToSByte(value));
                    }
                    OnPropertyChanged("UseOnflyRasterCorrection");
                }
            }
        }

        /// <summary>
        /// The same collection instance stays in place; ReadOnflyDeviceGraphData clears and refills
        /// it.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<double> OnflyRasterCorrectionGraphArray { get { return m_dbOnflyRasterCorrectionGraphArray; } }

        /// <summary>
        /// Reads the focus wizard settings of the host (visibility flags and number of engraving
        /// phases) after the device or the access level changed.
        /// </summary>
        private void UpdateFocusWizardProperties()
        {
            if (m_pOutputModule == null)
                return;

            // The flags and the phase count are written straight into their fields through out
            // parameters and raise no notification here.
            m_pOutputModule.GetFocusWizardVisibilityFlags(out m_ulFocusWizardVisibilityFlags);
            m_pOutputModule.GetNrOfPhasesForFocusTestEngraving(out m_uiNrOfFocusWizard_EngravingPhases);

            sbyte boAvailable = 0;
            m_pOutputModule.IsFocusWizardEngraveableJobAvailable(out boAvailable);
            m_boEngravingModeCurrentJobAvailable = Convert.ToBoolean(boAvailable);
            sbyte boPossible = 0;
            m_pOutputModule.IsFocusWizardEngraveableJobPossible(out boPossible);
            m_boEngravingModeCurrentJobPossible = Convert.ToBoolean(boPossible);

            // Every focus wizard binding that depends on these host values or on the access level
            // is raised again, also those whose value is computed on each read.
            OnPropertyChanged("EngravingModeCurrentJobAvailable");
            OnPropertyChanged("EngravingModeCurrentJobPossible");
            OnPropertyChanged("FocusWizard_GravurePossible");
            OnPropertyChanged("FocusWizard_NrOfFocusColumnsMin");
            OnPropertyChanged("FocusWizard_EngravingMode");
            OnPropertyChanged("FocusWizard_Channels");
            OnPropertyChanged("FocusWizard_BestColumnMin");
            OnPropertyChanged("FocusWizard_BestColumnMax");
        }

        /// <summary>
        /// boJobRelatedOnly false first loads the host defaults; the mode data are read when boAll
        /// is set or boOnlyEngravingMode is clear. The engraving mode setter passes (false, false,
        /// true), so only the data of the chosen mode are read again.
        /// </summary>
        public void ReadFocusTestPatternData(bool boAll, bool boOnlyEngravingMode, bool boJobRelatedOnly)
        {
            if (m_pOutputModule == null)
                return;

            // The default data come with their own order of out parameters, with the thickness
            // last, unlike GetFocusTestPatternData.
            if (!boJobRelatedOnly)
            {
                int inNrOfColumns;
                _EFocusWizardEngravingMode eMode;
                double dbStepSize;
                m_pOutputModule.GetDefaultFocusTestPatternData(0, out inNrOfColumns, out eMode, out m_dbTestPatternDrumSpeedMPS, out m_dbTestPatternPowerLimit,
                    out m_dbTestPatternResX, out m_dbTestPatternResY, out dbStepSize, out m_dbTestPatternThickness);
                // The column count goes through its property to raise the dependent bounds, while
                // the mode goes to the field because its setter would start another read.
                FocusWizard_NrOfFocusColumns = inNrOfColumns;
                m_eFocusWizard_EngravingMode = eMode;
                // The default step in mm is turned into a whole number of Z steps through the
                // FocusWizard_StepAscent setter.
                FocusWizard_StepAscent = dbStepSize;
            }

            if (boAll || !boOnlyEngravingMode)
            {
                // When it runs, this read overwrites the speed, power, thickness and resolution
                // taken from the defaults and also sets width, height and start Y.
                m_pOutputModule.GetFocusTestPatternData(m_eFocusWizard_EngravingMode, 0, out m_dbTestPatternDrumSpeedMPS, out m_dbTestPatternPowerLimit,
                    out m_dbTestPatternThickness, out m_dbTestPatternResX, out m_dbTestPatternResY, out m_dbTestFileWidth, out m_dbTestFileHeight, out m_dbTestPatternStartY);
            }

            // The current job size is refreshed on every call, even when both data reads were
            // skipped.
            m_pOutputModule.GetCurrentJobSize(out m_dbCurrentJobWidth, out m_dbCurrentJobHeight);
            // The original resolutions are saved after the reads, so they hold whichever values
            // were read last.
            m_dbTestPatternOriginalResX = m_dbTestPatternResX;
            m_dbTestPatternOriginalResY = m_dbTestPatternResY;
            m_dbTestPatternCircumferenceMM = m_dbCircumferenceMM;
            m_eLastLoadedTestPattern = ELoadedTestPattern.FocusWizard;
            m_boTestPatternsAvailable = true;
            // Runs before NotifyTestPatternProperties, so the wizard's host values are current
            // when the pattern bindings update.
            UpdateFocusWizardProperties();
            NotifyTestPatternProperties();
        }

        /// <summary>
        /// Reads the same fields as ReadFocusTestPatternData but passes 1 where that method passes
        /// 0, and leaves the original resolutions and the focus wizard properties untouched.
        /// </summary>
        public void ReadFocusTestPatternDigitalData(bool u_boFocusAdjustableByZAxis)
        {
            if (m_pOutputModule == null)
                return;

            m_boFocusUserAdjustable = u_boFocusAdjustableByZAxis;
            m_pOutputModule.GetFocusTestPatternData(m_eFocusWizard_EngravingMode, 1, out m_dbTestPatternDrumSpeedMPS, out m_dbTestPatternPowerLimit,
                out m_dbTestPatternThickness, out m_dbTestPatternResX, out m_dbTestPatternResY, out m_dbTestFileWidth, out m_dbTestFileHeight, out m_dbTestPatternStartY);
            m_dbTestPatternCircumferenceMM = m_dbCircumferenceMM;
            m_eLastLoadedTestPattern = ELoadedTestPattern.FocusWizardDigital;
            NotifyTestPatternProperties();
        }

        public void ReadChannelAlignmentTestPatternData()
        {
            if (m_pOutputModule == null)
                return;

            // A device with analog output and no digital output uses the analog call, which gives
            // no Y resolution, parallel flag or power-adjustable flag, so those keep their earlier
            // values.
            if (m_boIsAnalogSupported && !m_boIsDigitalSupported)
            {
                m_pOutputModule.GetChannelAlignmentDataAnalog(out m_dbTestPatternDrumSpeedMPS, out m_dbTestPatternPowerLimit, out m_dbTestPatternResX,
                    out m_dbTestPatternThickness, out m_dbTestFileWidth, out m_dbTestFileHeight);
            }
            else
            {
                sbyte boParallel, boPowerAdjustable;
                m_pOutputModule.GetChannelAlignmentData(out boParallel, out m_dbTestPatternDrumSpeedMPS, out boPowerAdjustable, out m_dbTestPatternPowerLimit,
                    out m_dbTestPatternResX, out m_dbTestPatternResY, out m_dbTestFileWidth, out m_dbTestFileHeight);
                m_boParallelOutput = Convert.ToBoolean(boParallel);
                m_boChannelAlignmentPowerAdjustable = Convert.ToBoolean(boPowerAdjustable);
                OnPropertyChanged("IsParallelOutput");
                OnPropertyChanged("ChannelAlignmentPowerAdjustable");
            }

            // Only the X resolution is saved as original for the channel alignment.
            m_dbTestPatternOriginalResX = m_dbTestPatternResX;
            m_dbTestPatternCircumferenceMM = m_dbCircumferenceMM;
            m_eLastLoadedTestPattern = ELoadedTestPattern.ChannelAlignment;
            NotifyTestPatternProperties();
        }

        /// <summary>
        /// Like the other readers, it fills the fields directly and announces them at the end
        /// through NotifyTestPatternProperties.
        /// </summary>
        public void ReadAutoPowerLimitTestPatternData()
        {
            if (m_pOutputModule == null)
                return;

            m_pOutputModule.GetAutoPowerLimitData(out m_dbTestPatternDrumSpeedMPS, out m_dbTestPatternPowerLimit, out m_dbTestPatternResX, out m_dbTestFileWidth, out m_dbTestFileHeight);
            m_dbTestPatternCircumferenceMM = m_dbCircumferenceMM;
            m_eLastLoadedTestPattern = ELoadedTestPattern.AutoPowerLimit;
            NotifyTestPatternProperties();
        }

        /// <summary>
        /// Same pattern as ReadAutoPowerLimitTestPatternData; only the host call and the recorded
        /// pattern type differ.
        /// </summary>
        public void ReadAutoDepthCalibrationTestPatternData()
        {
            if (m_pOutputModule == null)
                return;

            m_pOutputModule.GetAutoDepthCalibrationData(out m_dbTestPatternDrumSpeedMPS, out m_dbTestPatternPowerLimit, out m_dbTestPatternResX, out m_dbTestFileWidth, out m_dbTestFileHeight);
            m_dbTestPatternCircumferenceMM = m_dbCircumferenceMM;
            m_eLastLoadedTestPattern = ELoadedTestPattern.AutoDepthCalibration;
            NotifyTestPatternProperties();
        }

        /// <summary>
        /// Devices without IOutputHeadMoveable leave all milling values as they were.
        /// </summary>
        public void ReadMillingCalibData()
        {
            IOutputHeadMoveable pMoveable = m_pCAMDevice as IOutputHeadMoveable;
            if (pMoveable == null)
                return;

            // Only the surface offset, width and drum speed are kept; the other milling parameters
            // are read into locals and then dropped.
            double dbToLaserOffset = 0, dbMaxDepth = 0, dbFeedX = 0, dbFeedXAtMaxDepth = 0, dbFeedZ = 0;
            sbyte boEndToBegin = 0, boDeeper = 0;
            pMoveable.GetMillingHeadParams(ref m_dbMillingHead_SurfaceOffsetMm, ref dbToLaserOffset, ref m_dbMillingHead_Width, ref dbMaxDepth,
                ref m_dbMillingHead_DrumSpeedMPS, ref dbFeedX, ref dbFeedXAtMaxDepth, ref dbFeedZ, ref boEndToBegin, ref boDeeper);
            // The offset read here is the one MillingCalibClosed restores, and the correction
            // delta starts again from zero.
            m_dbLastMillingHead_SurfaceOffsetMm = m_dbMillingHead_SurfaceOffsetMm;
            m_dbDeltaDistanceMillToSurfaceMM = 0.0;
            m_dbTestPatternCircumferenceMM = m_dbCircumferenceMM;
            OnPropertyChanged("MillingHead_SurfaceOffsetMm");
            OnPropertyChanged("MillingHead_Width");
            NotifyTestPatternProperties();
        }

        /// <summary>
        /// The collection is cleared before the device check, so a device without ICAMOutputDevice
        /// ends with an empty graph.
        /// </summary>
        public void ReadOnflyDeviceGraphData()
        {
            CAMDeviceLib.ICAMOutputDevice pOutputDevice = m_pCAMDevice as CAMDeviceLib.ICAMOutputDevice;
            m_dbOnflyRasterCorrectionGraphArray.Clear();
            if (pOutputDevice != null)
            {
                uint uiQuantity;
                uint[] auiValues;
                sbyte boEnable;
                pOutputDevice.GetOnflyRasterCorrOfDevice(out uiQuantity, out auiValues, out boEnable);
                m_boUseOnflyRasterCorrection = Convert.ToBoolean(boEnable);
                // The loop stops at the reported count or at the array end, whichever comes first,
                // and never runs on a null array.
                for (uint i = 0; auiValues != null && i < uiQuantity && i < auiValues.Length; i++)
                {
                    m_dbOnflyRasterCorrectionGraphArray.Add(auiValues[i]);
                }
            }
            OnPropertyChanged("OnflyRasterCorrectionGraphArray");
            OnPropertyChanged("UseOnflyRasterCorrection");
        }

        /// <summary>
        /// Raises every test pattern value the readers write straight into fields.
        /// </summary>
        private void NotifyTestPatternProperties()
        {
            OnPropertyChanged("TestPatternCircumference");
            OnPropertyChanged("TestPatternDrumSpeedMPS");
            OnPropertyChanged("TestPatternPowerLimit");
            OnPropertyChanged("TestPatternThickness");
            OnPropertyChanged("TestPatternResX");
            OnPropertyChanged("TestPatternResY");
            OnPropertyChanged("TestPatternStartX");
            OnPropertyChanged("TestPatternStartY");
            OnPropertyChanged("TestPatternWidth");
            OnPropertyChanged("TestPatternHeight");
            OnPropertyChanged("TestPatternsAvailable");
        }

        public void FocusWizardClosed()
        {
            // Leaving the page cancels an open focus correction and starts the wizard anew.
            if (m_pOutputModule != null && FocusWizardStage != EFocusWizardStage.Stage_1)
            {
                // The call reads the current stage before the reset below, so the order of these
                // steps matters.
                m_pOutputModule.UpdateFocusDifference(1, m_uiLaserChannelNr, m_dbLastDistanceMM, m_dbFocusDistanceMM);
            }
            FocusWizardStage = EFocusWizardStage.Stage_1;
            FocusWizard_BestColumn = 0;
            m_eLastLoadedTestPattern = ELoadedTestPattern.None;
        }

        /// <summary>
        /// Discards any offset change made during the calibration by going back to the value
        /// ReadMillingCalibData read.
        /// </summary>
        public void MillingCalibClosed()
        {
            MillDistanceStage = EFocusWizardStage.Stage_1;
            MillDistance_BestColumn = 0;
            m_dbMillingHead_SurfaceOffsetMm = m_dbLastMillingHead_SurfaceOffsetMm;
            OnPropertyChanged("MillingHead_SurfaceOffsetMm");
        }
        #endregion

        #region PanelMsgInfo
        /// <summary>
        /// One line of the device panel: message text, type, button and animation as the host
        /// pushes them, and the help texts of its error, read from the host when the help is
        /// opened.
        /// </summary>
        public class PanelMsgInfo : INotifyPropertyChanged, IDisposable
        {
            private DeviceVM m_DeviceVM;
            private bool m_boErrorHelpStatus;
            private bool m_boIsDarkTheme;
            private RelayCommand m_ButtonCommand;

            /// <summary>
            /// The theme is copied once at construction; later theme changes reach the line only
            /// through its IsDarkTheme setter.
            /// </summary>
            public PanelMsgInfo(DeviceVM u_DeviceVM)
            {
                m_DeviceVM = u_DeviceVM;
                // A null view model is accepted; the button then stays disabled and no help text
                // is read.
                if (u_DeviceVM != null)
                    m_boIsDarkTheme = u_DeviceVM.IsDarkTheme;
            }

            public string MsgText { get; set; }
            public int ErrorID { get; set; }
            public EPanelMsgType MsgType { get; set; }
            public string ButtonText { get; set; }
            public _EPanelMsgAnimation OriginalPanelMsgAnimation { get; set; }
            public _EPanelMsgButtonID MsgButtonID { get; set; }
            public double ProgressPercent { get; set; }
            /// <summary>
            /// Handed to the host with the error help request; it is true unless set otherwise.
            /// </summary>
            public bool IsPanelMessage { get; set; } = true;

            /// <summary>
            /// Only ReadErrorDescription writes these texts, so they keep their last values after
            /// the help is closed.
            /// </summary>
            public string ErrorMsg { get; private set; }
            public string AddError { get; private set; }
            public string AddWarning { get; private set; }
            public string AddStatus { get; private set; }
            public string ErrorDescription { get; private set; }
            public string CustomerDescription { get; private set; }
            public string ServiceDescription { get; private set; }

            public bool IsDarkTheme
            {
                get { return m_boIsDarkTheme; }
                set { if (m_boIsDarkTheme != value) { m_boIsDarkTheme = value; OnPropertyChanged("IsDarkTheme"); } }
            }

            /// <summary>
            /// Opening the help (true) reads the texts of the error in the current language from
            /// the host; closing it keeps them.
            /// </summary>
            public bool ErrorHelpStatus
            {
                get { return m_boErrorHelpStatus; }
                set
                {
                    if (m_boErrorHelpStatus != value)
                    {
                        m_boErrorHelpStatus = value;
                        if (value)
                            ReadErrorDescription();
                        OnPropertyChanged("ErrorHelpStatus");
                    }
                }
            }

            /// <summary>
            /// The command is created on first access; its enable check asks the host each time WPF
            /// queries it.
            /// </summary>
            public ICommand ButtonCommand
            {
                get
                {
                    if (m_ButtonCommand == null)
                    {
                        m_ButtonCommand = new RelayCommand(() => DoButtonCmd(), () => CanDoButtonCmd());
                    }
                    return m_ButtonCommand;
                }
            }

            private bool CanDoButtonCmd()
            {
                ICAMOutputModule pModule = m_DeviceVM?.GetCAMOutputModule();
                // With no module, for example after Dispose, or with no button assigned, the host
                // is not asked and the button stays disabled.
                if (pModule == null || MsgButtonID == _EPanelMsgButtonID.PanelMsgButtonID_None)
                    return false;
                sbyte boResult = 0;
                pModule.CanDoPanelMessageButtonCmd(MsgButtonID, out boResult);
                return Convert.ToBoolean(boResult);
            }

            /// <summary>
            /// The null-conditional calls make the command do nothing once Dispose has cleared the
            /// view model.
            /// </summary>
            private void DoButtonCmd()
            {
                m_DeviceVM?.GetCAMOutputModule()?.DoPanelMessageButtonCmd(MsgButtonID);
            }

            private void ReadErrorDescription()
            {
                ICAMOutputModule pModule = m_DeviceVM?.GetCAMOutputModule();
                // An error ID of 0 reads no texts and keeps the earlier ones.
                if (pModule == null || ErrorID == 0)
                    return;

                string strErrorMsg, strAddError, strAddWarning, strAddStatus, strErrorDescription, strCustomerDescription, strServiceDescription;
                pModule.GetDescriptionForError(ErrorID, Convert.ToSByte(IsPanelMessage), out strErrorMsg, out strAddError, out strAddWarning, out strAddStatus,
                    out strErrorDescription, out strCustomerDescription, out strServiceDescription);
                ErrorMsg = strErrorMsg;
                AddError = strAddError;
                AddWarning = strAddWarning;
                AddStatus = strAddStatus;
                ErrorDescription = strErrorDescription;
                CustomerDescription = strCustomerDescription;
                ServiceDescription = strServiceDescription;
                OnPropertyChanged("ErrorMsg");
                OnPropertyChanged("AddError");
                OnPropertyChanged("AddWarning");
                OnPropertyChanged("AddStatus");
                OnPropertyChanged("ErrorDescription");
                OnPropertyChanged("CustomerDescription");
                OnPropertyChanged("ServiceDescription");
            }

            /// <summary>
            /// Two lines are equal when the host pushed the same content for them; the help state
            /// is not part of it.
            /// </summary>
            public override bool Equals(object obj)
            {
                PanelMsgInfo Other = obj as PanelMsgInfo;
                if (Other == null)
                    return false;
                // Every host-pushed field is compared, the progress included, while
                // IsPanelMessage, the theme and the help state are not.
                return MsgText == Other.MsgText && ErrorID == Other.ErrorID && MsgType == Other.MsgType && ButtonText == Other.ButtonText &&
                       OriginalPanelMsgAnimation == Other.OriginalPanelMsgAnimation && MsgButtonID == Other.MsgButtonID && ProgressPercent == Other.ProgressPercent;
            }

            /// <summary>
            /// Leaves out the progress, so lines that differ only in progress share a hash code,
            /// while lines that are equal always have the same one.
            /// </summary>
            public override int GetHashCode()
            {
                return HashCode.Combine(MsgText, ErrorID, MsgType, ButtonText, OriginalPanelMsgAnimation, MsgButtonID);
            }

            /// <summary>
            /// Drops the link to the view model and all PropertyChanged subscribers; the line can
            /// then no longer run commands or read help texts.
            /// </summary>
            public void Dispose()
            {
                m_DeviceVM = null;
                PropertyChanged = null;
            }

            public event PropertyChangedEventHandler PropertyChanged;

            private void OnPropertyChanged(string u_strPropertyName)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(u_strPropertyName));
            }
        }
        #endregion
    }
}
