// The output module's part of the device (stand-in, see HostOutputModule.cs): the active device of the
// module manager, the device's limits, tool moves (the position moved to is pushed to the device view
// model as the device reports it), tests and test patterns (a test pattern runs as a job of its command
// mode and ends on its own, HostOutputModule.cs), the focus difference of the active device,
// circumference and screen-length lists, materials and undercut curves. Commands without an answer
// are recorded in DeviceCommands. A panel button's command can be done when it is possible or a panel
// message has its button; done, it is recorded and takes its messages off (HostOutputModule.PanelMessages.cs).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using CAMInterOpLib;

namespace CAMHost
{
    /// <summary>The values of a test pattern the host hands out (focus, channel alignment, power limit, depth).</summary>
    public class HostTestPattern
    {
        public double DrumSpeedMPS;
        public double PowerLimit;
        public double ResX;
        public double ResY;
        public double Thickness;
        public double Width;
        public double Height;
        public double StartY;
        public double StepSize;
        public int NrOfColumns;
        public _EFocusWizardEngravingMode Mode;
        public bool ParallelOutput;
        public bool PowerAdjustable;
    }

    public partial class HostOutputModule
    {
        /// <summary>The module manager of the host; its active device is the output device.</summary>
        public HostModuleMgr ModuleMgr { get; set; } = new HostModuleMgr();

        public _EGUIMode GUIMode { get; set; } = _EGUIMode.GUIMode_professionalWPF;
        public _EEmulationMode EmulationMode { get; private set; }
        public bool ScreenTypesAvailable { get; set; }
        /// <summary>Service access for the device's modifiable jobs: off unless it is given.</summary>
        public bool ServiceAccessAvailable { get; set; }
        public bool DebugMode { get; private set; }

        public double MinCircumference { get; set; }
        public double MaxCircumference { get; set; }
        public double MinScreenLength { get; set; }
        public double MaxScreenLength { get; set; }
        public double LeftScreenOffset { get; set; }
        public double RightScreenOffset { get; set; }
        public double MinDrumSpeedMPS { get; set; }
        public double MaxDrumSpeedMPS { get; set; }
        public bool Multibeam { get; set; }
        public uint SingleBeamChannel { get; set; }
        public uint AvailableChannels { get; set; } = 1;
        public uint UsedChannels { get; set; } = 1;
        public double HeadDistance { get; set; }
        public bool AnalogSupport { get; set; }
        public bool DigitalSupport { get; set; }

        /// <summary>Every device command received, in order ("SuctionTest Start 50", ...).</summary>
        public List<string> DeviceCommands { get; } = new List<string>();
        public List<uint> LoggingEvents { get; } = new List<uint>();
        public HashSet<_EPanelMsgButtonID> PossiblePanelMessageButtons { get; } = new HashSet<_EPanelMsgButtonID>();
        public List<_EPanelMsgButtonID> PanelMessageButtonCmds { get; } = new List<_EPanelMsgButtonID>();
        /// <summary>Error texts by error id: message, add. error, add. warning, add. status, description, customer and service description.</summary>
        public Dictionary<int, string[]> ErrorDescriptions { get; } = new Dictionary<int, string[]>();

        public int FixingID { get; set; }
        public double MeasuredCircumference { get; set; }
        public bool SensorTestFailed { get; set; }
        public _EEngraveTestPatternInfo LastTestPattern { get; private set; }

        public HostTestPattern FocusTestPattern { get; set; } = new HostTestPattern();
        public HostTestPattern DefaultFocusTestPattern { get; set; } = new HostTestPattern();
        public HostTestPattern ChannelAlignment { get; set; } = new HostTestPattern();
        public HostTestPattern ChannelAlignmentAnalog { get; set; } = new HostTestPattern();
        public HostTestPattern AutoPowerLimit { get; set; } = new HostTestPattern();
        public HostTestPattern AutoDepthCalibration { get; set; } = new HostTestPattern();
        /// <summary>The resolutions in X the device can engrave, ascending.</summary>
        public List<double> PossibleResX { get; } = new List<double>();
        public ulong FocusWizardVisibilityFlags { get; set; }
        public uint NrOfFocusWizardPhases { get; set; }
        public bool FocusWizardJobAvailable { get; set; }
        public bool FocusWizardJobPossible { get; set; }

        public bool CircumListEditable { get; set; } = true;
        public List<double> OutputCircums { get; } = new List<double>();
        public List<double> OutputLengths { get; } = new List<double>();
        public List<double> DefaultOutputCircums { get; } = new List<double>();
        public List<double> DefaultOutputLengths { get; } = new List<double>();

        public string DefaultMaterialName { get; set; } = string.Empty;
        public string DefaultUndercutCurve { get; set; } = string.Empty;
        public string DefaultInlayTextFontName { get; set; } = string.Empty;
        public uint MaxNrOfInlayObjects { get; set; }
        /// <summary>The materials (list position = material id) and their default thickness.</summary>
        public List<string> Materials { get; } = new List<string>();
        public Dictionary<string, double> MaterialThicknesses { get; } = new Dictionary<string, double>();
        public Dictionary<string, ushort[]> UndercutCurves { get; } = new Dictionary<string, ushort[]>();

        private void Record(string u_strFormat, params object[] u_aArgs)
        {
            DeviceCommands.Add(string.Format(CultureInfo.InvariantCulture, u_strFormat, u_aArgs));
        }

        #region device
        public void GetDeviceName(out string u_pbstrDeviceName)
        {
            u_pbstrDeviceName = ModuleMgr.ActiveDevice.DeviceName;
        }

        public void GetMachineGUIMode(out _EGUIMode eGUIMode)
        {
            eGUIMode = GUIMode;
        }

        /// <summary>
        /// The named device of the module manager becomes the active one; the view models are told
        /// before and after. An unknown name changes nothing.
        /// </summary>
        public void ChangeCAMDevice_Async(string u_bstrNewCAMDevice, _EGUIMode u_eGUIMode, _EEmulationMode u_eEmulationMode)
        {
            HostCAMDevice device = ModuleMgr.Devices.FirstOrDefault(d => d.DeviceName == u_bstrNewCAMDevice);
            if (device == null)
            {
                return;
            }
            ArrangerVM?.OnPreDeviceChanged();
            DeviceVM?.OnPreDeviceChanged();
            DeviceSettingsVM?.OnPreDeviceChanged();
            ModuleMgr.ActiveDevice = device;
            GUIMode = u_eGUIMode;
            EmulationMode = u_eEmulationMode;
            ArrangerVM?.OnDeviceChanged();
            DeviceVM?.OnDeviceChanged();
            DeviceSettingsVM?.OnDeviceChanged();
            PushDeviceState();
        }

        public void AreScreenTypesAvailable(out sbyte u_pboAvailable)
        {
            u_pboAvailable = Convert.ToSByte(ScreenTypesAvailable);
        }

        public void IsServiceAccessAvailableForDevice(out sbyte u_pboAvailable)
        {
            u_pboAvailable = Convert.ToSByte(ServiceAccessAvailable);
        }

        public void GetDeviceProperties(out double u_pdbMinCircumference, out double u_pdbMaxCircumference, out double u_pdbMinScreenLength, out double u_pdbMaxScreenLength, out double u_pdbLeftScreenOffset, out double u_pdbRightScreenOffset)
        {
            u_pdbMinCircumference = MinCircumference;
            u_pdbMaxCircumference = MaxCircumference;
            u_pdbMinScreenLength = MinScreenLength;
            u_pdbMaxScreenLength = MaxScreenLength;
            u_pdbLeftScreenOffset = LeftScreenOffset;
            u_pdbRightScreenOffset = RightScreenOffset;
        }

        public void GetDrumProperties(double u_dbCircumference, double u_dbThickness, out double u_pdbMinSpeed, out double u_pdbMaxSpeed)
        {
            u_pdbMinSpeed = MinDrumSpeedMPS;
            u_pdbMaxSpeed = MaxDrumSpeedMPS;
        }

        public void GetDeviceHeadInfo(out sbyte u_pboMultibeam, out uint u_puiSingleBeamChannel, out uint u_puiAvailableChannels, out uint u_puiUsedChannels, out double u_pdbHeadDistMm)
        {
            u_pboMultibeam = Convert.ToSByte(Multibeam);
            u_puiSingleBeamChannel = SingleBeamChannel;
            u_puiAvailableChannels = AvailableChannels;
            u_puiUsedChannels = UsedChannels;
            u_pdbHeadDistMm = HeadDistance;
        }

        public void GetAnalogDigitalSupports(out sbyte u_pboAnalogSupport, out sbyte u_pboDigitalSupport)
        {
            u_pboAnalogSupport = Convert.ToSByte(AnalogSupport);
            u_pboDigitalSupport = Convert.ToSByte(DigitalSupport);
        }

        /// <summary>The host lets the user choose the retainer of the emulated device and reports it.</summary>
        public void SetFixingIDForEmulation()
        {
            if (DeviceVM == null)
            {
                return;
            }
            int inFixingID = FixingID;
            DeviceVM.OpenRetainerSelectionDialogForEmulation(ref inFixingID);
            FixingID = inFixingID;
            DeviceVM.UpdateFixingSystem(FixingID);
        }

        public void OnPluginDlgClosed()
        {
            Record("OnPluginDlgClosed");
        }

        /// <summary>The host would show the dialog the device asks for; the stand-in records it.</summary>
        public void OnShowDlgCallback(CAMDeviceLib._ECallbackMsg u_eCallbackMsg)
        {
            Record("OnShowDlgCallback {0}", u_eCallbackMsg);
        }

        public void ShowDataSetDlg()
        {
            Record("ShowDataSetDlg");
        }

        public void ToggleDebugMode()
        {
            DebugMode = !DebugMode;
        }

        public void SendCAMLoggingEvent(uint u_dwEvent)
        {
            LoggingEvents.Add(u_dwEvent);
        }

        public void CanDoPanelMessageButtonCmd(_EPanelMsgButtonID u_ePanelMsgButtonID, out sbyte u_pboResult)
        {
            u_pboResult = Convert.ToSByte(PossiblePanelMessageButtons.Contains(u_ePanelMsgButtonID) || HasPanelMessageButton(u_ePanelMsgButtonID));
        }

        public void DoPanelMessageButtonCmd(_EPanelMsgButtonID u_ePanelMsgButtonID)
        {
            PanelMessageButtonCmds.Add(u_ePanelMsgButtonID);
            PanelMessageButtonCmdDone(u_ePanelMsgButtonID);
        }

        public void GetDescriptionForError(int u_inErrorIDS, sbyte u_boIsPanelMessage, out string u_pbstrErrorMsg, out string u_pbstrAddError, out string u_pbstrAddWarning, out string u_pbstrAddStatus, out string u_pbstrErrorDescription, out string u_psbtrCustomerDescription, out string u_pbstrServiceDescription)
        {
            string[] astrTexts;
            if (!ErrorDescriptions.TryGetValue(u_inErrorIDS, out astrTexts))
            {
                astrTexts = new string[0];
            }
            string[] astr = Enumerable.Range(0, 7).Select(i => i < astrTexts.Length ? astrTexts[i] ?? string.Empty : string.Empty).ToArray();
            u_pbstrErrorMsg = astr[0];
            u_pbstrAddError = astr[1];
            u_pbstrAddWarning = astr[2];
            u_pbstrAddStatus = astr[3];
            u_pbstrErrorDescription = astr[4];
            u_psbtrCustomerDescription = astr[5];
            u_pbstrServiceDescription = astr[6];
        }
        #endregion

        #region moves and tests
        /// <summary>
        /// Moves an axis of the active device at once: reference to 0, move to a position, move by a distance (u_dbValue),
        /// to a circumference (the surface radius of the form, u_dbValue its thickness); a manual move
        /// runs until stop. The device view model gets the new position as the device pushes it.
        /// </summary>
        public void ToolMove(sbyte u_boAxisX, _EToolMoveCmd __MIDL__ICAMOutputModule0000, sbyte u_boFast, double u_dbPosition, double u_dbValue, sbyte u_boUseForMillingAxis)
        {
            HostCAMDevice device = ModuleMgr.ActiveDevice;
            bool boX = u_boAxisX != 0;
            bool boMilling = u_boUseForMillingAxis != 0;
            double dbPos = boX ? device.AxisXPosition : (boMilling ? device.AxisZMillingPosition : device.AxisZPosition);
            switch (__MIDL__ICAMOutputModule0000)
            {
                case _EToolMoveCmd.ToolMoveCmd_Reference:
                    dbPos = 0.0;
                    break;
                case _EToolMoveCmd.ToolMoveCmd_MoveTo:
                    dbPos = u_dbPosition;
                    break;
                case _EToolMoveCmd.ToolMoveCmd_Move:
                    dbPos += u_dbValue;
                    break;
                case _EToolMoveCmd.ToolMoveCmd_MoveToCircum:
                    dbPos = u_dbPosition / (2 * Math.PI) + u_dbValue;
                    break;
            }
            bool boMoving = __MIDL__ICAMOutputModule0000 == _EToolMoveCmd.ToolMoveCmd_ManualMove;
            _EAxisLEDStatus eMovingLED = boMoving ? _EAxisLEDStatus.On_Green : _EAxisLEDStatus.Off;
            if (boX)
            {
                device.AxisXPosition = dbPos;
                DeviceVM?.UpdateHeadPositionXAndSensorAndSwitches(dbPos, dbPos, _EAxisLEDStatus.Off, _EAxisLEDStatus.Off, _EAxisLEDStatus.Off, _EAxisLEDStatus.Off, eMovingLED, _EAxisLEDStatus.Off, boMoving, false, boMoving);
            }
            else if (boMilling)
            {
                device.AxisZMillingPosition = dbPos;
                DeviceVM?.UpdateHeadPositionMillingZAndSensorAndSwitches(dbPos, _EAxisLEDStatus.Off, _EAxisLEDStatus.Off, _EAxisLEDStatus.Off, eMovingLED, _EAxisLEDStatus.Off, boMoving, false, boMoving);
            }
            else
            {
                device.AxisZPosition = dbPos;
                DeviceVM?.UpdateHeadPositionZAndSensorAndSwitches(dbPos, _EAxisLEDStatus.Off, _EAxisLEDStatus.Off, _EAxisLEDStatus.Off, _EAxisLEDStatus.Off, eMovingLED, _EAxisLEDStatus.Off, boMoving, false, boMoving);
            }
        }

        public void AxisTest(sbyte u_boAxisX, _EAxisTestCmd u_eAxisTestCmd, double u_dbTotalLength, double u_dbInitialAdvance, double u_dbFinalAdvance, sbyte u_boReferenceFirst, sbyte u_boFast, uint u_uiDelay, uint u_uiCycles)
        {
            Record("AxisTest {0} {1} {2} {3} {4} {5} {6} {7} {8}", u_boAxisX != 0 ? "X" : "Z", u_eAxisTestCmd, u_dbTotalLength, u_dbInitialAdvance, u_dbFinalAdvance, u_boReferenceFirst, u_boFast, u_uiDelay, u_uiCycles);
        }

        public void RotationDriveEVRARIATest(_ERotationDriveEVRARIACmd u_eCmd, double u_dbDrumSpeedMPS, uint u_uiSetEVRARIAPulses, uint u_uiEncoder0Offset, sbyte u_boDoNotKeepSpeedValue)
        {
            Record("RotationDriveEVRARIATest {0} {1} {2} {3} {4}", u_eCmd, u_dbDrumSpeedMPS, u_uiSetEVRARIAPulses, u_uiEncoder0Offset, u_boDoNotKeepSpeedValue);
        }

        public void SuctionTest(_ESuctionCmd u_eCmd, double u_dbValuePercent)
        {
            Record("SuctionTest {0} {1}", u_eCmd, u_dbValuePercent);
            PushSuction(u_eCmd, u_dbValuePercent);
        }

        public void UVLampExposeTest(_EUVLampCmd u_eCmd, double u_dbDesiredIntensityPercent, int u_inTimeMSec)
        {
            Record("UVLampExposeTest {0} {1} {2}", u_eCmd, u_dbDesiredIntensityPercent, u_inTimeMSec);
            PushExposure(u_eCmd, u_dbDesiredIntensityPercent);
        }

        public void ResetAxisZCalibrationManual(double u_dbCircumference, double u_dbThickness)
        {
            Record("ResetAxisZCalibrationManual {0} {1}", u_dbCircumference, u_dbThickness);
        }

        /// <summary>The measured circumference is reported to the arranger view model.</summary>
        public void StartMeasureCircumference()
        {
            Record("StartMeasureCircumference");
            ArrangerVM?.SetMeasuredCircumference(MeasuredCircumference);
        }

        /// <summary>The device engraves the test pattern as a job of its command mode, unless a job runs.</summary>
        public void EngraveTestPattern(ref _EEngraveTestPatternInfo u_pInfo)
        {
            LastTestPattern = u_pInfo;
            if (JobActive)
            {
                return;
            }
            JobStatusVM?.UpdateTestPatternCmdModeActive(u_pInfo.eEngraveCmdMode);
            RunJob(u_pInfo.eEngraveCmdMode, u_pInfo.eEngraveCmdMode.ToString());
        }

        public void SensorTestFinished()
        {
            SensorTestCB = null;
        }

        public void GetSensorTestStatus(out sbyte u_pboIsActive, out sbyte u_pboHasExcepted)
        {
            u_pboIsActive = Convert.ToSByte(SensorTestCB != null);
            u_pboHasExcepted = Convert.ToSByte(SensorTestFailed);
        }
        #endregion

        #region test patterns and focus wizard
        public void GetChannelAlignmentData(out sbyte u_pboParallelOutput, out double u_pdbChannelAlignmentDrumSpeedMPS, out sbyte u_pboPowerAdjustable, out double u_pdbChannelAlignmentPowerLimit, out double u_pdbChannelAlignmentResX, out double u_pdbChannelAlignmentResY, out double u_pdbTestFileWidth, out double u_pdbTestFileHeight)
        {
            HostTestPattern p = ChannelAlignment;
            u_pboParallelOutput = Convert.ToSByte(p.ParallelOutput);
            u_pdbChannelAlignmentDrumSpeedMPS = p.DrumSpeedMPS;
            u_pboPowerAdjustable = Convert.ToSByte(p.PowerAdjustable);
            u_pdbChannelAlignmentPowerLimit = p.PowerLimit;
            u_pdbChannelAlignmentResX = p.ResX;
            u_pdbChannelAlignmentResY = p.ResY;
            u_pdbTestFileWidth = p.Width;
            u_pdbTestFileHeight = p.Height;
        }

        public void GetChannelAlignmentDataAnalog(out double u_pdbChannelAlignmentDrumSpeedMPS, out double u_pdbChannelAlignmentPowerLimit, out double u_pdbChannelAlignmentResX, out double u_pdbChannelAlignmentThickness, out double u_pdbTestFileWidth, out double u_pdbTestFileHeight)
        {
            HostTestPattern p = ChannelAlignmentAnalog;
            u_pdbChannelAlignmentDrumSpeedMPS = p.DrumSpeedMPS;
            u_pdbChannelAlignmentPowerLimit = p.PowerLimit;
            u_pdbChannelAlignmentResX = p.ResX;
            u_pdbChannelAlignmentThickness = p.Thickness;
            u_pdbTestFileWidth = p.Width;
            u_pdbTestFileHeight = p.Height;
        }

        public void GetAutoPowerLimitData(out double u_pdbSpeed, out double u_pdbPowerLimit, out double u_pdbResX, out double u_pdbWidth, out double u_pdbHeight)
        {
            HostTestPattern p = AutoPowerLimit;
            u_pdbSpeed = p.DrumSpeedMPS;
            u_pdbPowerLimit = p.PowerLimit;
            u_pdbResX = p.ResX;
            u_pdbWidth = p.Width;
            u_pdbHeight = p.Height;
        }

        public void GetAutoDepthCalibrationData(out double u_pdbSpeed, out double u_pdbPowerLimit, out double u_pdbResX, out double u_pdbWidth, out double u_pdbHeight)
        {
            HostTestPattern p = AutoDepthCalibration;
            u_pdbSpeed = p.DrumSpeedMPS;
            u_pdbPowerLimit = p.PowerLimit;
            u_pdbResX = p.ResX;
            u_pdbWidth = p.Width;
            u_pdbHeight = p.Height;
        }

        public void GetFocusTestPatternData(_EFocusWizardEngravingMode u_eMode, sbyte u_boFocusWizardDigital, out double u_pdbDrumSpeedMPS, out double u_pdbPowerLimit, out double u_pdbThickness, out double u_pdbTestFileResX, out double u_pdbTestFileResY, out double u_pdbTestFileWidth, out double u_pdbTestFileHeight, out double u_pdbTestFileStartY)
        {
            HostTestPattern p = FocusTestPattern;
            u_pdbDrumSpeedMPS = p.DrumSpeedMPS;
            u_pdbPowerLimit = p.PowerLimit;
            u_pdbThickness = p.Thickness;
            u_pdbTestFileResX = p.ResX;
            u_pdbTestFileResY = p.ResY;
            u_pdbTestFileWidth = p.Width;
            u_pdbTestFileHeight = p.Height;
            u_pdbTestFileStartY = p.StartY;
        }

        public void GetDefaultFocusTestPatternData(uint u_uiPhaseNr, out int u_pinNrOfColumns, out _EFocusWizardEngravingMode u_peMode, out double u_pdbDrumSpeedMPS, out double u_pdbPowerLimit, out double u_pdbTestFileResX, out double u_pdbTestFileResY, out double u_pdbStepSizeMM, out double u_pdbThicknessMM)
        {
            HostTestPattern p = DefaultFocusTestPattern;
            u_pinNrOfColumns = p.NrOfColumns;
            u_peMode = p.Mode;
            u_pdbDrumSpeedMPS = p.DrumSpeedMPS;
            u_pdbPowerLimit = p.PowerLimit;
            u_pdbTestFileResX = p.ResX;
            u_pdbTestFileResY = p.ResY;
            u_pdbStepSizeMM = p.StepSize;
            u_pdbThicknessMM = p.Thickness;
        }

        /// <summary>The next possible resolution up or down; the current one where there is none.</summary>
        public void GetNextPossibleResX(double u_dbCurrentResX, sbyte u_boIncrement, out double u_pdbNextPossibleResX, out string u_pbstrOverlapInfoString)
        {
            IEnumerable<double> next = u_boIncrement != 0 ? PossibleResX.Where(db => db > u_dbCurrentResX).OrderBy(db => db) : PossibleResX.Where(db => db < u_dbCurrentResX).OrderByDescending(db => db);
            u_pdbNextPossibleResX = next.DefaultIfEmpty(u_dbCurrentResX).First();
            u_pbstrOverlapInfoString = string.Empty;
        }

        public void GetFocusWizardVisibilityFlags(out ulong u_pui64Flags)
        {
            u_pui64Flags = FocusWizardVisibilityFlags;
        }

        public void GetNrOfPhasesForFocusTestEngraving(out uint u_uiNrOfPhases)
        {
            u_uiNrOfPhases = NrOfFocusWizardPhases;
        }

        public void IsFocusWizardEngraveableJobAvailable(out sbyte u_pboEngraveable)
        {
            u_pboEngraveable = Convert.ToSByte(FocusWizardJobAvailable);
        }

        public void IsFocusWizardEngraveableJobPossible(out sbyte u_pboPossible)
        {
            u_pboPossible = Convert.ToSByte(FocusWizardJobPossible);
        }

        /// <summary>The focus difference of the active device for its current retainer.</summary>
        public void GetFocusDifference(out double u_pdbFocusDifferenceMM)
        {
            HostCAMDevice device = ModuleMgr.ActiveDevice;
            u_pdbFocusDifferenceMM = 0.0;
            device.GetFocusDifference(device.Settings.CurrentRetainerNr, ref u_pdbFocusDifferenceMM);
        }

        /// <summary>The new focus difference (unless cancelled) becomes the active device's for its current retainer.</summary>
        public void UpdateFocusDifference(sbyte u_boCancel, uint u_uiChannelNr, double u_dbLastDistanceMM, double u_dbNewFocusDifferenceMM)
        {
            if (u_boCancel == 0)
            {
                HostCAMDevice device = ModuleMgr.ActiveDevice;
                device.SetFocusDifference(device.Settings.CurrentRetainerNr, u_dbNewFocusDifferenceMM);
            }
        }
        #endregion

        #region circumference and screen-length lists
        public void GetOutputCircumListSize(out uint u_puiNrOfCircums, out sbyte u_pboIsListEditable)
        {
            u_puiNrOfCircums = (uint)OutputCircums.Count;
            u_pboIsListEditable = Convert.ToSByte(CircumListEditable);
        }

        public void GetOutputCircumByNr(uint u_uiNr, out double u_pdbCircumference, out sbyte u_pboInsideRange)
        {
            u_pdbCircumference = OutputCircums[(int)u_uiNr];
            u_pboInsideRange = Convert.ToSByte(u_pdbCircumference >= MinCircumference && (MaxCircumference <= 0 || u_pdbCircumference <= MaxCircumference));
        }

        /// <summary>Sets entry u_uiNr; the number after the last entry appends.</summary>
        public void SetOutputCircumByNr(uint u_uiNr, double u_dbCircumference)
        {
            SetListEntry(OutputCircums, u_uiNr, u_dbCircumference);
        }

        public void RemoveOutputCircumByNr(uint u_uiNr)
        {
            OutputCircums.RemoveAt((int)u_uiNr);
        }

        public void ResetOutputCircum()
        {
            OutputCircums.Clear();
            OutputCircums.AddRange(DefaultOutputCircums);
        }

        public void GetOutputLengthListSize(out uint u_puiNrOfLengths)
        {
            u_puiNrOfLengths = (uint)OutputLengths.Count;
        }

        public void GetOutputLengthByNr(uint u_uiNr, out double u_pdbLength, out sbyte u_pboInsideRange)
        {
            u_pdbLength = OutputLengths[(int)u_uiNr];
            u_pboInsideRange = Convert.ToSByte(u_pdbLength >= MinScreenLength && (MaxScreenLength <= 0 || u_pdbLength <= MaxScreenLength));
        }

        public void SetOutputLengthByNr(uint u_uiNr, double u_dbLength)
        {
            SetListEntry(OutputLengths, u_uiNr, u_dbLength);
        }

        public void RemoveOutputLengthByNr(uint u_uiNr)
        {
            OutputLengths.RemoveAt((int)u_uiNr);
        }

        public void ResetOutputLength()
        {
            OutputLengths.Clear();
            OutputLengths.AddRange(DefaultOutputLengths);
        }

        private static void SetListEntry(List<double> u_List, uint u_uiNr, double u_dbValue)
        {
            if (u_uiNr == u_List.Count)
            {
                u_List.Add(u_dbValue);
            }
            else
            {
                u_List[(int)u_uiNr] = u_dbValue;
            }
        }
        #endregion

        #region materials and undercut curves
        public void GetDefaultJobValues(ref string u_pbstrDefaultMaterialName, ref string u_pbstrDefaultUndercutCurve, ref string u_pbstrDefaultInlayTextFontName, ref uint u_puiMaxnrOfInlayObjects)
        {
            u_pbstrDefaultMaterialName = DefaultMaterialName;
            u_pbstrDefaultUndercutCurve = DefaultUndercutCurve;
            u_pbstrDefaultInlayTextFontName = DefaultInlayTextFontName;
            u_puiMaxnrOfInlayObjects = MaxNrOfInlayObjects;
        }

        public void GetMaterialList(out uint u_puiNrOfEntries, out string[] u_ppMaterialNames)
        {
            u_ppMaterialNames = Materials.ToArray();
            u_puiNrOfEntries = (uint)u_ppMaterialNames.Length;
        }

        public void GetMaterialIDFromName(string u_bstrMaterial, out int u_pinMaterialID)
        {
            u_pinMaterialID = Materials.IndexOf(u_bstrMaterial);
        }

        public void IsMaterialAvailableForSpeedCircumRes(string u_bstrMaterial, double u_dbSpeed, double u_dbCircum, double u_dbRes, out sbyte u_pboFound)
        {
            u_pboFound = Convert.ToSByte(Materials.Contains(u_bstrMaterial));
        }

        public void GetDefaultMaterialThickness(string u_bstrMaterialName, out double u_pdbThickness)
        {
            MaterialThicknesses.TryGetValue(u_bstrMaterialName ?? string.Empty, out u_pdbThickness);
        }

        public void GetUndercutCurveNames(out uint u_puiNrOfEntries, out string[] u_ppCurveNames)
        {
            u_ppCurveNames = UndercutCurves.Keys.ToArray();
            u_puiNrOfEntries = (uint)u_ppCurveNames.Length;
        }

        public void IsUndercutCurveAvailable(string u_bstrName, out sbyte u_pboIsAvailable)
        {
            u_pboIsAvailable = Convert.ToSByte(UndercutCurves.ContainsKey(u_bstrName ?? string.Empty));
        }

        public void GetUndercutCurveData(string u_bstrName, out uint u_pinArraySize, out ushort[] u_ppusArray)
        {
            ushort[] ausValues;
            if (!UndercutCurves.TryGetValue(u_bstrName ?? string.Empty, out ausValues))
            {
                ausValues = new ushort[0];
            }
            u_ppusArray = (ushort[])ausValues.Clone();
            u_pinArraySize = (uint)u_ppusArray.Length;
        }

        /// <summary>The curve u_bstrOldName is stored under u_bstrNewName with the new values.</summary>
        public void ModifyUndercutCurveData(string u_bstrOldName, string u_bstrNewName, uint u_inArraySize, ushort[] u_pusArray)
        {
            UndercutCurves.Remove(u_bstrOldName ?? string.Empty);
            UndercutCurves[u_bstrNewName ?? string.Empty] = u_pusArray.Take((int)u_inArraySize).ToArray();
        }
        #endregion
    }
}
