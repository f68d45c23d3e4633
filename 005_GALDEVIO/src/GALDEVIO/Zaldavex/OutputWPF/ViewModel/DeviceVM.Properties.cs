/*
 * Declares the bindable properties of the device view model, from channel count, panel messages
 * and sensor readings to job editor selections, technology flags and drum size limits. Most
 * setters compare with the backing field and raise PropertyChanged only on a real change, often
 * also notifying derived properties that read the same field. Some setters act beyond
 * notification: AccessLevel rebuilds the menu and updates laser power visibility,
 * JobEditor_SelectedDevice starts an asynchronous device change, and JobEditor_SelectedRetainer
 * may clear the arranger job after asking the user. Values that OnDeviceChanged fills in, such as
 * the technology type and size limits, are only read here.
 */
using CAMDeviceLib;
using CAMInterOpLib;
using _EGUIMode = CAMInterOpLib._EGUIMode;
using _EOutputTechnologyType = CAMDeviceLib._EOutputTechnologyType;
using ZaldavexInterOpTypesLib = ArionInterOpTypesLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class DeviceVM
    {
        #region ICAMGUIDevice
        /// <summary>
        /// Raises the notification only when the channel count actually changes.
        /// </summary>
        public uint NrOfChannels
        {
            get
            {
                return m_uiNrOfChannels;
            }
            set
            {
                if (m_uiNrOfChannels != value)
                {
                    m_uiNrOfChannels = value;
                    OnPropertyChanged("NrOfChannels");
                }
            }
        }

        public string CAMDlgTitle
        {
            get
            {
                return m_strDlgTitle;
            }
        }

        public string RevisionString { get { return m_strRevision; } }
        #endregion ICAMGUIDevice


        #region ICAMGUIDevicePanel
        /// <summary>
        /// The same collection instance is returned each time, so bindings see item changes through
        /// its own collection notifications.
        /// </summary>
        public ObservableCollection<PanelMsgInfo> DevicePanelMsgList
        {
            get
            {
                return m_DevicePanelMsgList;
            }
        }

        public string BufferString_MissingRow_BufferUnderrun
        {
            set
            {
                if (m_strBufferString_MissingRow_BufferUnderrun != value)
                {
                    m_strBufferString_MissingRow_BufferUnderrun = value;
                    OnPropertyChanged("BufferString_MissingRow_BufferUnderrun");
                }
            }
            get
            {
                return m_strBufferString_MissingRow_BufferUnderrun;
            }
        }

        /// <summary>
        /// Changing this flag also refreshes IsQueueBufferVisible, because an underrun error keeps
        /// the queue buffer visible even when no job is running.
        /// </summary>
        public bool BufferIsError_MissingRow_BufferUnderrun
        {
            set
            {
                if (m_boBufferIsError_MissingRow_BufferUnderrun != value)
                {
                    m_boBufferIsError_MissingRow_BufferUnderrun = value;
                    OnPropertyChanged("BufferIsError_MissingRow_BufferUnderrun");
                    OnPropertyChanged("IsQueueBufferVisible");
                }
            }
            get
            {
                return m_boBufferIsError_MissingRow_BufferUnderrun;
            }
        }

        /// <summary>
        /// Debug info can only be switched on with service access: setting true under any other
        /// access level stores false.
        /// </summary>
        public bool ShowDbgInfo
        {
            set
            {
                bool boShow = value && IsServiceAccess;

                if (m_boShowDbgInfo != boShow)
                {
                    m_boShowDbgInfo = boShow;
                    OnPropertyChanged("ShowDbgInfo");
                }
            }
            get
            {
                return m_boShowDbgInfo;
            }
        }

        public string DbgInfoText
        {
            set
            {
                if (m_strDbgInfoText != value)
                {
                    m_strDbgInfoText = value;
                    OnPropertyChanged("DbgInfoText");
                }
            }
            get
            {
                return m_strDbgInfoText;
            }
        }

        /// <summary>
        /// Passes the new theme on to every current panel message and laser power display so they
        /// restyle with it.
        /// </summary>
        public bool IsDarkTheme
        {
            set
            {
                if (m_boIsDarkTheme != value)
                {
                    m_boIsDarkTheme = value;
                    OnPropertyChanged("IsDarkTheme");
                    foreach (var elem in DevicePanelMsgList)
                    {
                        elem.IsDarkTheme = value;
                    }
                    foreach (var elem in m_LaserPowerDisplayList)
                    {
                        elem.IsDarkTheme = value;
                    }
                }
            }
            get
            {
                return m_boIsDarkTheme;
            }
        }

        /// <summary>
        /// True whenever the laser power list has any entry; the entries themselves are not
        /// inspected.
        /// </summary>
        public bool IsLaserPowerVisible
        {
            get
            {
                // Note: even if on LPs list should be enough, 
                // make sure that LaserPower is really visible in Device, if really needed use LP's internal method for IsLaserPowerPannelVisible 
                return m_LaserPowerDisplayList.Count > 0;
            }
        }

        public ObservableCollection<LaserPowerDisplay> LaserPowerDisplayList
        {
            get
            {
                return m_LaserPowerDisplayList;
            }
        }

        /// <summary>
        /// Plain getters with no change notification; raising it is left to the code that writes
        /// each backing field.
        /// </summary>
        public double Temperature1 { get { return m_dbTemperature1; } }
        public double SecondTemperature1 { get { return m_dbSecondTemperature1; } }
        public double Temperature2 { get { return m_dbTemperature2; } }
        public double Temperature3 { get { return m_dbTemperature3; } }
        public double Temperature1MinWarning { get { return m_dbTemperature1MinWarning; } }
        public double Temperature1MaxWarning { get { return m_dbTemperature1MaxWarning; } }
        public double Temperature1MinError { get { return m_dbTemperature1MinError; } }
        public double Temperature1MaxError { get { return m_dbTemperature1MaxError; } }
        public double Temperature2MinWarning { get { return m_dbTemperature2MinWarning; } }
        public double Temperature2MaxWarning { get { return m_dbTemperature2MaxWarning; } }
        public double Temperature2MinError { get { return m_dbTemperature2MinError; } }
        public double Temperature2MaxError { get { return m_dbTemperature2MaxError; } }
        public double Temperature3MinWarning { get { return m_dbTemperature3MinWarning; } }
        public double Temperature3MaxWarning { get { return m_dbTemperature3MaxWarning; } }
        public double Temperature3MinError { get { return m_dbTemperature3MinError; } }
        public double Temperature3MaxError { get { return m_dbTemperature3MaxError; } }

        public string Label_Temperature1 { get { return m_strLabelTemp1; } }
        public string Label_Temperature2 { get { return m_strLabelTemp2; } }
        public string Label_Temperature3 { get { return m_strLabelTemp3; } }
        /// <summary>
        /// Visibility values meant for direct binding to an element's Visibility.
        /// </summary>
        public Visibility IsTemperature1Visible { get { return m_viTemperature1Visible; } }
        public Visibility IsTemperature2Visible { get { return m_viTemperature2Visible; } }
        public Visibility IsTemperature3Visible { get { return m_viTemperature3Visible; } }

        public bool SupportsSecondTemperature1 { get { return m_boSupportsSecondTemperature1; } }

        public double Pressure { get { return m_dbPressure; } }
        public double PressureMinWarning { get { return m_dbPressureMinWarning; } }
        public double PressureMaxWarning { get { return m_dbPressureMaxWarning; } }
        public double PressureMinError { get { return m_dbPressureMinError; } }
        public double PressureMaxError { get { return m_dbPressureMaxError; } }
        public uint PressureDisplayIntervals { get { return m_uiPressureDisplayIntervals; } }

        public string Label_Pressure { get { return m_strLabelPressure; } }
        public Visibility IsPressureVisible { get { return m_viPressureVisible; } }



        /// <summary>
        /// Collapsed when no job is active or printform measurement is running, unless an underrun
        /// error is flagged; in every other case m_QueueBufferVisible decides. Example: an active
        /// job without measurement returns m_QueueBufferVisible, and no job but an underrun error
        /// also returns it.
        /// </summary>
        public Visibility IsQueueBufferVisible
        {
            get
            {
                if (!m_boJobActive || m_boPrintformMeasurementActive)
                {
                    if (!BufferIsError_MissingRow_BufferUnderrun)
                    {
                        return Visibility.Collapsed;
                    }
                }

                return m_QueueBufferVisible;
            }
        }

        public double SWQueueFillingPercent { get { return m_dbSWQueueFillingPercent; } }
        public double HWQueueFillingPercent { get { return m_dbHWQueueFillingPercent; } }

        /// <summary>
        /// Any GUI mode other than professional WPF counts as a smart device.
        /// </summary>
        public bool IsSmartDevice
        {
            get
            {
                return m_eGUIMode != _EGUIMode.GUIMode_professionalWPF;
            }
        }

        public _EGUIMode GUIMode
        {
            get
            {
                return m_eGUIMode;
            }
        }

        /// <summary>
        /// Only the service level counts here, whereas IsPrivilegedUserAccess is true for every
        /// level except standard.
        /// </summary>
        public bool IsServiceAccess
        {
            get { return m_eAccessLevel == ZaldavexInterOpTypesLib._EAccessLevel.AccessLevel_Service; }
        }

        public bool IsPrivilegedUserAccess
        {
            get { return m_eAccessLevel != ZaldavexInterOpTypesLib._EAccessLevel.AccessLevel_Standard; }
        }

        /// <summary>
        /// A new access level refreshes both derived flags, the menu, service access listeners,
        /// each laser power display's value visibility, and the focus wizard and mill distance
        /// column limits that depend on the level.
        /// </summary>
        public virtual ZaldavexInterOpTypesLib._EAccessLevel AccessLevel
        {
            get
            {
                return m_eAccessLevel;
            }
            set
            {
                if (m_eAccessLevel != value)
                {
                    m_eAccessLevel = value;
                    OnPropertyChanged("AccessLevel");
                    OnPropertyChanged("IsServiceAccess");
                    OnPropertyChanged("IsPrivilegedUserAccess");
                    NotifyRebuildMenu();

                    NotifyServiceAccessChanged();

                    foreach (LaserPowerDisplay lpd in m_LaserPowerDisplayList)
                    {
                        // Values stay visible when a user power range is allowed or service access
                        // is active.
                        lpd.UpdateValueVisibility(IsUserPowerRangeAllowed || IsServiceAccess);
                    }

                    OnPropertyChanged("FocusWizard_NrOfFocusColumnsMin");
                    OnPropertyChanged("FocusWizard_BestColumnMin");
                    OnPropertyChanged("FocusWizard_BestColumnMax");
                    OnPropertyChanged("MillDistance_BestColumnMin");
                    OnPropertyChanged("MillDistance_BestColumnMax");
                }
            }
        }

        /// <summary>
        /// On a change, notifies job editor listeners and rebuilds the menu; OnDeviceChanged sets
        /// it from the device's job editor mode.
        /// </summary>
        public bool IsJobEditor
        {
            get
            {
                return m_boIsJobEditor;
            }
            set
            {
                if (m_boIsJobEditor != value)
                {
                    m_boIsJobEditor = value;

                    OnPropertyChanged("IsJobEditor");

                    NotifyJobEditorChanged();
                    NotifyRebuildMenu();
                }
            }
        }

        /// <summary>
        /// Compared by reference, so assigning a new list with equal content still notifies.
        /// </summary>
        public List<CDeviceInfo> JobEditor_DeviceList
        {
            get { return m_JobEditor_DeviceList; }
            set
            {
                if (m_JobEditor_DeviceList != value)
                {
                    m_JobEditor_DeviceList = value;
                    OnPropertyChanged("JobEditor_DeviceList");
                }
            }
        }

        /// <summary>
        /// Selecting a device switches the active CAM device asynchronously in job editor
        /// emulation, but only while m_boJobEditorDeviceChangedAllowed is set and the selection is
        /// not null; the wait cursor set here is cleared at the end of OnDeviceChanged.
        /// </summary>
        public CDeviceInfo JobEditor_SelectedDevice
        {
            get { return m_JobEditor_SelectedDevice; }
            set
            {
                if (m_JobEditor_SelectedDevice != value)
                {
                    // Debug output only; the null checks keep the message valid when either the
                    // old or the new selection is unset.
                    System.Diagnostics.Debug.WriteLine("JobEditor device changed. From: " + (m_JobEditor_SelectedDevice != null ? m_JobEditor_SelectedDevice.DisplayDeviceName : "null") + " To: " + (value != null ? value.DisplayDeviceName : "null"));

                    m_JobEditor_SelectedDevice = value;
                    OnPropertyChanged("JobEditor_SelectedDevice");

                    if (m_boJobEditorDeviceChangedAllowed && m_JobEditor_SelectedDevice != null)
                    {
                        Mouse.OverrideCursor = Cursors.Wait;
                        m_pOutputModule.ChangeCAMDevice_Async(m_JobEditor_SelectedDevice.DeviceName, GUIMode, _EEmulationMode.EmulationMode_EmulationForJobEditor);
                    }
                }
            }
        }

        public List<CRetainerInfo> JobEditor_RetainerList
        {
            get { return m_JobEditor_RetainerList; }
            set
            {
                if (m_JobEditor_RetainerList != value)
                {
                    m_JobEditor_RetainerList = value;
                    OnPropertyChanged("JobEditor_RetainerList");
                }
            }
        }

        /// <summary>
        /// Applies a newly selected retainer to a device that supports changeable fixing systems.
        /// If the device's current fixing ID already matches, or the new ID is 0 or less (a null
        /// selection maps to 0), only the selection is stored.
        /// </summary>
        public CRetainerInfo JobEditor_SelectedRetainer
        {
            get { return m_JobEditor_SelectedRetainer; }
            set
            {
                if (m_JobEditor_SelectedRetainer != value)
                {
                    CRetainerInfo stSelectedRetainerOld = m_JobEditor_SelectedRetainer;

                    m_JobEditor_SelectedRetainer = value;

                    OnPropertyChanged("JobEditor_SelectedRetainer");

                    if ((m_pCAMDevice is CAMDeviceLib.IChangableFixingSystem pChangableFixingSystem))
                    {
                        int nActRetainerID = 0;
                        sbyte boValid = 0;
                        pChangableFixingSystem.GetFixingID(ref nActRetainerID, ref boValid);

                        int retainer_id = m_JobEditor_SelectedRetainer == null ? 0 : m_JobEditor_SelectedRetainer.RetainerID;
                        if ((nActRetainerID != retainer_id) && (retainer_id > 0))
                        {
                            // The arranger is reached through the main window; if that is not an
                            // OutputWPFDlg, the selection changes without touching the device.
                            if (Application.Current.MainWindow is OutputWPFDlg mainWindow)
                            {
                                ArrangerVM arrangerVM = mainWindow.GetArrangerVM();

                                // Defaults to Yes, so an empty arranger switches retainers without
                                // asking.
                                int nAnswer = (int)System.Windows.MessageBoxResult.Yes;
                                uint uiObjects;

                                arrangerVM.ArrangerItf.GetNrOfObjects(out uiObjects);

                                if (uiObjects > 0)
                                {
                                    ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_LyrPositionAllObjectsLost,
                                        System.Windows.MessageBoxButton.YesNo);
                                    // The dialog result is read as an int and compared with
                                    // MessageBoxResult.Yes below.
                                    nAnswer = ZaldavexTextMgr.GetResult();
                                }

                                if (nAnswer == (int)System.Windows.MessageBoxResult.Yes)
                                {
                                    // The job and regions are removed before the new fixing ID is
                                    // set on the device.
                                    arrangerVM.RemoveJob(false);
                                    arrangerVM.RemoveRegions();
                                    pChangableFixingSystem.SetFixingID(retainer_id);
                                }
                                else
                                {
                                    // On No, the previous selection is restored and announced
                                    // again so the bound control returns to it; the device keeps
                                    // its fixing ID.
                                    m_JobEditor_SelectedRetainer = stSelectedRetainerOld;
                                    OnPropertyChanged("JobEditor_SelectedRetainer");
                                }
                            }
                        }
                    }
                }
            }
        }

        public bool MachineActionActive
        {
            get { return m_boMachineActionActive; }
            set
            {
                if (m_boMachineActionActive != value)
                {
                    m_boMachineActionActive = value;
                    OnPropertyChanged("MachineActionActive");
                }
            }
        }

        /// <summary>
        /// FocusWizard_GravurePossible is notified as well whenever this flag changes.
        /// </summary>
        public bool JobStartAllowed
        {
            get { return m_boJobStartAllowed; }
            set
            {
                if (m_boJobStartAllowed != value)
                {
                    m_boJobStartAllowed = value;

                    OnPropertyChanged("JobStartAllowed");
                    OnPropertyChanged("FocusWizard_GravurePossible");
                }
            }
        }

        public bool IsAnalogSupported
        {
            get { return m_boIsAnalogSupported; }
        }

        public bool IsDigitalSupported
        {
            get { return m_boIsDigitalSupported; }
        }

        public bool IsTextileIndustry
        {
            get { return m_boIsTextileIndustry; }
        }

        public bool IsGraphicalIndustry
        {
            get { return m_boIsGraphicalIndustry; }
        }

        // Logic to get device technology ...
        #region DeviceTechnology
        public bool IsDLXTechnology
        {
            get
            {

                // Reads m_eOutputTechnologyType, which OnDeviceChanged fills only for
                // ICAMOutputDevice devices.
                return (m_eOutputTechnologyType == _EOutputTechnologyType.OutputTechnologyType_DLX);
            }
        }

        public bool IsLEXTechnology
        {
            get
            {
                return (m_eOutputTechnologyType == _EOutputTechnologyType.OutputTechnologyType_LEX);
            }
        }

        public bool IsLENTechnology
        {
            get
            {
                return (m_eOutputTechnologyType == _EOutputTechnologyType.OutputTechnologyType_LEN);
            }
        }

        public bool IsSmartLEX
        {
            get
            {
                // True for exactly three device type IDs and false for any other.
                return (m_eDeviceTypeID == CAMDeviceLib._EDeviceTypeID.DeviceTypeID_LEX69XX) ||
                       (m_eDeviceTypeID == CAMDeviceLib._EDeviceTypeID.DeviceTypeID_LEX70XX) ||
                       (m_eDeviceTypeID == CAMDeviceLib._EDeviceTypeID.DeviceTypeID_LEX80XX);
            }
        }

        public bool IsKronos
        {
            get
            {
                // True for exactly three device type IDs and false for any other.
                return (m_eDeviceTypeID == CAMDeviceLib._EDeviceTypeID.DeviceTypeID_DLE861XF) ||
                       (m_eDeviceTypeID == CAMDeviceLib._EDeviceTypeID.DeviceTypeID_DLE861XC) ||
                       (m_eDeviceTypeID == CAMDeviceLib._EDeviceTypeID.DeviceTypeID_DLE761X);
            }
        }
        #endregion

        /// <summary>
        /// Auto-properties without change notification; OnDeviceChanged raises the notifications
        /// for the spiral modes after setting them.
        /// </summary>
        public bool IsSpiralBlockMode { set; get; }
        public bool IsSpiralInterlacedMode { set; get; }

        /// <summary>
        /// These auto-properties raise no change notification when assigned.
        /// </summary>
        public bool ValidRetainer { set; get; }
        public int CurrentRetainerNr { set; get; }
        public bool ManXZeroPosAllowed { get; set; }
        public bool VariableRetainerSizeSupported { get; set; }
        public bool AutoFocusAllowed { get; set; }
        public CAMInterOpLib._EPrintformMeasurementMode PrintformMeasurementMode { get; set; }
        #endregion ICAMGUIDevicePanel

        #region ICAMGUICircumference
        public double CurrentCircumference
        {
            get
            {
                return m_dbCircumferenceMM;
            }
        }


        public double MinCircumferenceMM
        {
            get { return m_dbMinCircumferenceMM; }
        }

        public double MaxCircumferenceMM
        {
            get { return m_dbMaxCircumferenceMM; }
        }

        /// <summary>
        /// Current screen length in mm; DrumStartXMax is derived from it.
        /// </summary>
        public double CurrentScreenLength
        {
            get
            {
                return m_dbScreenLengthMM;
            }
        }

        public double MinScreenLengthMM
        {
            get { return m_dbMinScreenLengthMM; }
        }

        public double MaxScreenLengthMM
        {
            get { return m_dbMaxScreenLengthMM; }
        }

        public double LeftScreenOffsetMM
        {
            get { return m_dbLeftScreenOffsetMM; }
        }

        /// <summary>
        /// Same value as LeftScreenOffsetMM.
        /// </summary>
        public double DrumStartXMin
        {
            get { return m_dbLeftScreenOffsetMM; }
        }

        /// <summary>
        /// Milling start position: the left offset plus the amount by which the hovering head box
        /// start exceeds its length, never less than DrumStartXMin. Example: start 30 and length 20
        /// add 10, while start 10 and length 20 add 0. Devices without IOutputHeadMoveable keep
        /// both at 0 and return DrumStartXMin.
        /// </summary>
        public double DrumStartXMinMilling
        {
            get
            {
                double dbHoveringUnderHeadBoxLength = 0.0;
                double dbHoveringUnderHeadBoxStart = 0.0;

                var pCAMDeviceMove = m_pCAMDevice as CAMDeviceLib.IOutputHeadMoveable;
                if (pCAMDeviceMove != null)
                {
                    pCAMDeviceMove.GetMillingHooveringHeadBoxParams(ref dbHoveringUnderHeadBoxLength, ref dbHoveringUnderHeadBoxStart);
                }

                return DrumStartXMin + Math.Max(dbHoveringUnderHeadBoxStart - dbHoveringUnderHeadBoxLength, 0.0);
            }
        }

        public double RightScreenOffsetMM
        {
            get { return m_dbRightScreenOffsetMM; }
        }

        /// <summary>
        /// Largest allowed drum start: screen length minus the larger of the right offset and the
        /// hover head offset, the latter counted only when the device detects the printform at
        /// focus position. Example: screen length 1000, right offset 20 and hover offset 35 with
        /// detection at focus give 965, and 980 without it.
        /// </summary>
        public double DrumStartXMax
        {
            get
            {
                sbyte boIsPrintformDetectionAtFocusPosition = 0;
                double dbHoverHeadOffset = 0;

                var pCAMDeviceFocus = m_pCAMDevice as CAMDeviceLib.IhybridBase;
                if (pCAMDeviceFocus != null)
                {
                    pCAMDeviceFocus.IsPrintingformDetectionAtFocusPosition(out boIsPrintformDetectionAtFocusPosition);

                    double dbLeftRoller = 0, dbRightRoller = 0, dbBeamToRetainerRefPos = 0, dbLeftHeadWidth = 0, dbRightHeadWidth = 0;
                    // Of these distances only the hover head offset is used; the others are read
                    // and left unused.
                    pCAMDeviceFocus.GetHeadDistances(ref dbLeftRoller, ref dbRightRoller, ref dbHoverHeadOffset, ref dbBeamToRetainerRefPos, ref dbLeftHeadWidth, ref dbRightHeadWidth,
                                                     CAMDeviceLib._EHeadSize.HeadSize_Original);
                }

                double dbFocusHeadOffset = (boIsPrintformDetectionAtFocusPosition != 0) ? dbHoverHeadOffset : 0.0;

                return m_dbScreenLengthMM - Math.Max(m_dbRightScreenOffsetMM, dbFocusHeadOffset);
            }
        }

        /// <summary>
        /// The setter always raises the notification, even when the same list is assigned again.
        /// </summary>
        public BindingList<string> AllCircums
        {
            get { return m_AllCircums; }
            set
            {
                m_AllCircums = value;
                OnPropertyChanged("AllCircums");
            }
        }

        public bool IsListEditable
        {
            get { return m_boIsListEditable; }
            set
            {
                if (m_boIsListEditable != value)
                {
                    m_boIsListEditable = value;
                    OnPropertyChanged("IsListEditable");
                }
            }
        }

        public BindingList<string> AllScreenLengths
        {
            get { return m_AllScreenLengths; }
            set
            {
                m_AllScreenLengths = value;
                OnPropertyChanged("AllScreenLengths");
            }
        }
        #endregion ICAMGUICircumference

        #region ICAMGUITypeOfOutputDevice
        public bool IsCrashSensorAvailable
        {
            get { return m_boIsCrashSensorAvailable; }
        }

        /// <summary>
        /// Set in OnDeviceChanged from the system info, independent of the current type reported by
        /// IsEndless and IsFinite.
        /// </summary>
        public bool IsEndlessAndFinite { get { return m_boIsEndlessAndFinite; } }

        public bool IsEndless { get { return m_eTypeOfOutputDevice == ETypeOfOutputDevice.Endless; } }

        public bool IsFinite { get { return m_eTypeOfOutputDevice == ETypeOfOutputDevice.Finite; } }

        /// <summary>
        /// The command is created on first access and reused afterwards; its parameter is passed to
        /// TypeOfOutputDevice.
        /// </summary>
        public ICommand TypeOfOutputDeviceCommand
        {
            get
            {
                if (m_TypeOfOutputDeviceCommand == null)
                {
                    m_TypeOfOutputDeviceCommand = new RelayCommand<ETypeOfOutputDevice>(
                        (p) => TypeOfOutputDevice(p));
                }

                return m_TypeOfOutputDeviceCommand;
            }
        }
        #endregion ICAMGUITypeOfOutputDevice
    }
}
