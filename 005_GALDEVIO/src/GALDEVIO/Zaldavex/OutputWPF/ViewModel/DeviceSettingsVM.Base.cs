/*
 * Bridges the CAM host and the WPF device settings pages. SetCAMOutputModule is the host's entry:
 * it stores the host's flags, registers with the unit manager, fetches the active CAM device and
 * reads its identity and configuration. A device switch takes two calls. OnPreDeviceChanged stops
 * calibration work and timers and releases the old COM device; OnDeviceChanged fetches and rereads
 * the new one and asks for a menu rebuild. Service access changes recompute which settings tabs
 * are enabled, from the device's interfaces and configuration. Disposing unregisters from the unit
 * manager and releases the held COM references.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Input;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.View.Settings;
using CAMInterOpLib;
using ArionInterOpTypesLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Base piece of the device settings view model: COM identity, fields, events, nested types,
    /// the host entry (CAMInterOpLib.IDeviceSettingsVM) and the view model wiring. The settings of
    /// each page are read and written in DeviceSettingsVM.Pages.cs, the commands live in
    /// DeviceSettingsVM.cs and DeviceSettingsVM.PowerOffAndJobOptions.cs.
    /// </summary>
    [ComVisible(true)]
    [Guid("6F1D2C84-3B57-4E0A-9C21-8D5E47A1B093")]
    [ClassInterface(ClassInterfaceType.None)]
    public partial class DeviceSettingsVM
    {
        #region delegates and events
        public delegate void PolicyChangedActionHandler(object sender);
        public delegate void ApplicationBusyChangedHandler(object sender, bool u_boIsApplicationBusy);
        public delegate void RebuildMenuHandler(object sender);
        public delegate void AccessLevelChangedHandler(object sender, _EAccessLevel u_eAccessLevel);
        private delegate void NotifyApplicationBusyChangedHandler();

        /// <summary>
        /// Callback of the settings page: which device tabs the hardware supports; the page answers
        /// whether the device panel stays pinned.
        /// </summary>
        public delegate void SettingsPageSelectorCB(bool boCoolingVisible,
               bool boUVExposerVisible, bool boLaserPowerSimmerVisible, bool boLaserPowerPID_Or_SelfControlledVisible,
               bool boAOMCalibrationVisisble, bool boSuctionVisible, bool boSelfCalibrationVisible, bool boChannelSettingsVisible,
               bool boPolicySettingsVisible, bool boSkippingAndMillingSettingsVisible, out bool boDisplayAlwaysDevicePanel);

        /// <summary>
        /// Each event is null until something subscribes; the Notify methods and the AccessLevel
        /// setter check for that before raising.
        /// </summary>
        public event PolicyChangedActionHandler PolicyChangedActionEvent;
        public event ApplicationBusyChangedHandler ApplicationBusyChangedEvent;
        public event RebuildMenuHandler RebuildMenuEvent;
        public event AccessLevelChangedHandler AccessLevelChangedEvent;
        #endregion delegates and events

        #region fields
        /// <summary>
        /// Set by SetCAMOutputModule, which throws when given null.
        /// </summary>
        private ICAMOutputModule m_pOutputModule;
        /// <summary>
        /// The active device as a COM reference; capabilities are probed by casting it to the more
        /// specific device interfaces (ICAMOutputDevice, IhybridBase, IOutputHead,
        /// IvariLEXSettings). It is null between OnPreDeviceChanged and OnDeviceChanged, and when
        /// the module manager returns no ICAMDevice.
        /// </summary>
        private CAMDeviceLib.ICAMDevice m_pCAMDevice;
        /// <summary>
        /// Obtained in SetCAMOutputModule; released and nulled by Unbind.
        /// </summary>
        private UnitMgrLib.IUnitManager m_pUnitManager;
        private DeviceVM m_DeviceVM;
        private ArrangerVM m_ArrangerVM;

        /// <summary>
        /// Passed by the host; IsServiceAccess combines it with the flag granted through DeviceVM.
        /// </summary>
        private bool m_boServiceAccessForGUI;
        private bool m_boIsCADStation;
        private bool m_boInfoMgtSupport;
        private bool m_boI40Support;
        private bool m_boIsServiceAccess;
        private bool m_boIsJobEditor;
        private bool m_boIsApplicationBusy;
        private bool m_boDisplayAlwaysDevicePanel;
        /// <summary>
        /// Starts at the standard level until ServiceAccess or another caller sets AccessLevel.
        /// </summary>
        private _EAccessLevel m_eAccessLevel = _EAccessLevel.AccessLevel_Standard;
        private string m_strActiveDeviceName = "";
        private uint m_uiSerialNr;

        private LinkCollection m_SettingsLinks;
        /// <summary>
        /// Null until SetLinksByView; UpdateSettingsLinks then skips the callback.
        /// </summary>
        private SettingsPageSelectorCB m_SettingsPageSelectorCB;

        private CUVExposerSettings m_UVExposerSettings;
        private CCounterParameter m_CounterParameter;
        private CChecks m_Checks;
        private CAxisParameters m_AxisParameters;
        private CSkipMillHooverSettings m_SkipMillHooverSettings;
        private CUserSettings m_UserSettings = new CUserSettings();
        private CSelfCalibParams m_SelfCalibParams = new CSelfCalibParams();
        private CPolicySettings m_PolicySettings = new CPolicySettings();
        private CInfoServiceSettings m_InfoServiceSettings = new CInfoServiceSettings();
        private CConfiguration m_Configuration = new CConfiguration();
        private CChannelParameters m_ChannelParameters = new CChannelParameters();
        private CCurrentDeviceSettingsParameter m_CurrentDeviceSettingsParameter = new CCurrentDeviceSettingsParameter();
        private CRetainerParameters m_RetainerParameters = new CRetainerParameters();
        private Dictionary<int, CRetainerSettings> m_RetainerSettings = new Dictionary<int, CRetainerSettings>();
        private int m_inRetainerNr = 1;
        private CRetainerSettings m_RetainerPageSettings;
        private int m_inLaserPowerChannelNr = 1;
        private CDevicePageParameters m_DevicePageParameters = new CDevicePageParameters();
        private CSensorCalibration m_SensorCalibration = new CSensorCalibration();

        private ShootTimerWindow m_SingleShootDlg;
        /// <summary>
        /// These three flags, together with the busy flag, decide OnPluginDlgClosing.
        /// </summary>
        private bool m_boIsShooting;
        private bool m_boIsCalibrationActive;
        private bool m_boIsSensorTestActive;
        private CalibrateAOMVM m_AOMCalibrationVM;
        private uint m_uiAOMChannelNr = 1;
        private bool m_boFocusWizardDigitalConfirmed;
        /// <summary>
        /// Null until the LEN focus adjustment dialog reports once; afterwards it holds the user's
        /// accept or reject.
        /// </summary>
        private bool? m_boLENFocusAdjustmentResult;
        private System.Windows.Threading.DispatcherTimer m_LaserStatusSPSTimer;
        private System.Windows.Threading.DispatcherTimer m_LoggingServiceTimer;
        private string m_strLastDriveError = "";

        /// <summary>
        /// Commands are created on first read, as ServiceAccessCommand shows.
        /// </summary>
        private ICommand m_UVExposerApplyCommand, m_UVExposerCancelCommand, m_UVExposerResetCommand;
        private ICommand m_CounterApplyCommand, m_CounterCancelCommand, m_CounterResetCommand;
        private ICommand m_DeviceChecksApplyCommand, m_DeviceChecksCancelCommand, m_DeviceChecksResetCommand;
        private ICommand m_SkippingSettingsApplyCommand, m_SkippingSettingsCancelCommand, m_MillSettingsResetCommand, m_HooverSettingsResetCommand;
        private ICommand m_UserSettingsApplyCommand, m_UserSettingsCancelCommand, m_UserSettingsResetCommand, m_UserSettingsSaveCommand, m_UserSettingsRestoreCommand;
        private ICommand m_SelfCalibApplyCommand, m_SelfCalibResetCommand, m_SelfCalibCancelCommand;
        private ICommand m_ChangeSelfCalibChannelNrCommand, m_ChangeSelfCalibSingleShotChannelNrCommand, m_ChangeSelfCalibSingleShotControlValueCommand;
        private ICommand m_GetSelfCalibControlValueForShotCommand, m_SetSelfCalibMeasuredAsDesiredCommand, m_SelfCalibShootCommand;
        private ICommand m_PolicySettingsApplyCommand, m_PolicySettingsCancelCommand, m_PolicySettingsResetCommand;
        private ICommand m_AutoPowerOffCommand;
        private ICommand m_ServiceAccessCommand, m_OpenSettingsDialogCommand, m_AssignSensorValueCommand;
        #endregion fields

        #region constructor
        public DeviceSettingsVM()
        {
        }
        #endregion constructor

        #region CAMInterOpLib.IDeviceSettingsVM
        /// <summary>
        /// Host entry: stores the output module and the host's flags, fetches the active device
        /// and reads the configuration every page needs.
        /// </summary>
        public void SetCAMOutputModule(ICAMOutputModule u_pCAMDevice, bool u_boServiceAccessForGUI, bool u_boIsCADStation, bool u_boInfoMgtSupport, bool u_boI40Support)
        {
            m_pOutputModule = u_pCAMDevice;
            if (m_pOutputModule == null)
            {
                // Thrown before any flag is stored or any device fetched.
                throw (ZaldavexExceptions.CreateException(SPAEntryPoint.Output, (uint)TextMgrLib.ETextNr.TextNr_NullPointer, (uint)0x01));
            }
            m_boServiceAccessForGUI = u_boServiceAccessForGUI;
            m_boIsCADStation = u_boIsCADStation;
            m_boInfoMgtSupport = u_boInfoMgtSupport;
            m_boI40Support = u_boI40Support;

            // Registering as a unit sink makes UnitChanged refresh all bindings when units change.
            // With no unit manager, the object gets no such calls.
            ArionGlobals.DllGetUnitMgr(ref m_pUnitManager, false);
            if (m_pUnitManager != null)
            {
                m_pUnitManager.AddUnitSinkObjToList(this);
            }
            // The device is fetched before its identity is read, since ReadDeviceIdentity reads
            // only through m_pCAMDevice and returns at once when it is null.
            FetchActiveCAMDevice();
            ReadDeviceIdentity();
        }

        public void CheckForLaserState(bool boLaserOn, bool boAutoPowerOnMechanism, bool boLaserOffByKey)
        {
            // The laser is off although nothing switched it off by key: with the auto power on
            // mechanism the laser is brought back, as the stand-by button does.
            if (!boLaserOn && boAutoPowerOnMechanism && !boLaserOffByKey && m_pCAMDevice is CAMDeviceLib.IOutputHead pOutputHead)
            {
                // Only devices that also implement IOutputHead are restarted here; others are left
                // alone.
                pOutputHead.RestartLaserAndTerminateThread();
            }
        }

        public void OnPreDeviceChanged()
        {
            // Calibration work and timers are stopped and the AOM wizard closed before the device
            // reference goes away.
            StopSelfCalibAndTimers();
            CloseAOMCalibrationWizard();
            if (m_pCAMDevice != null && Marshal.IsComObject(m_pCAMDevice))
            {
                // Released only when it is a runtime-callable wrapper. The field is nulled either
                // way, so code that checks m_pCAMDevice for null skips the old device until
                // OnDeviceChanged.
                Marshal.ReleaseComObject(m_pCAMDevice);
            }
            m_pCAMDevice = null;
        }

        public void OnDeviceChanged()
        {
            FetchActiveCAMDevice();
            ReadDeviceIdentity();
            // Subscribers rebuild the menu once the new device's identity and configuration are in
            // place.
            NotifyRebuildMenu();
        }

        public void IsI40Supported(out sbyte u_pboIsSupported)
        {
            // Converts the flag given to SetCAMOutputModule to 1 or 0.
            u_pboIsSupported = Convert.ToSByte(IsI40SupportAllowed);
        }
        #endregion CAMInterOpLib.IDeviceSettingsVM

        #region device
        private void FetchActiveCAMDevice()
        {
            IModuleMgr_InterOp pModuleMgr = null;
            try
            {
                ArionGlobals.DllGetModuleMgr_InterOp(ref pModuleMgr);
                object pVariant;
                pModuleMgr.GetActiveCAMDevice_InterOp(out pVariant);
                // A variant that is not an ICAMDevice leaves m_pCAMDevice null.
                m_pCAMDevice = pVariant as CAMDeviceLib.ICAMDevice;
            }
            finally
            {
                // The module manager is released in finally, so it goes even when
                // GetActiveCAMDevice_InterOp throws.
                if (pModuleMgr != null && Marshal.IsComObject(pModuleMgr))
                {
                    Marshal.ReleaseComObject(pModuleMgr);
                }
            }
        }

        /// <summary>
        /// Name, serial number, technology, configuration and info service settings of the active
        /// device.
        /// </summary>
        private void ReadDeviceIdentity()
        {
            if (m_pCAMDevice == null)
            {
                return;
            }
            m_pCAMDevice.GetDeviceName(out m_strActiveDeviceName);
            // Only output devices report serial number, technology and type ID; for other devices
            // these keep the values they held before.
            if (m_pCAMDevice is CAMDeviceLib.ICAMOutputDevice pOutputDevice)
            {
                pOutputDevice.GetSerialNumber(out m_uiSerialNr);
                pOutputDevice.GetOutputTechnology(out CAMDeviceLib._EOutputTechnologyType eTechnology);
                OutputTechnology = eTechnology;
                pOutputDevice.GetDeviceTypeID(out CAMDeviceLib._EDeviceTypeID eDeviceTypeID);
                DeviceTypeID = eDeviceTypeID;
            }
            // Configuration and info service settings are read before the name notification, so
            // bindings refreshed by ActiveDeviceName see the new values.
            ReadConfigureParameters();
            // Read before DeviceVM takes the settings over (IOutputWPFItf.SetViewModels): its IoT
            // reporting starts from them, and the arranger asks for the I4.0 support.
            ReadInfoServiceParameters();
            OnPropertyChanged("ActiveDeviceName");
        }

        public string ActiveDeviceName
        {
            get { return m_strActiveDeviceName; }
        }

        public CAMDeviceLib._EOutputTechnologyType OutputTechnology { get; private set; }

        public CAMDeviceLib._EDeviceTypeID DeviceTypeID { get; private set; }

        public bool IsVariLEX
        {
            get { return m_pCAMDevice is CAMDeviceLib.IvariLEXSettings; }
        }

        /// <summary>
        /// Analog (relief) output: every technology but the binary LEN heads.
        /// </summary>
        public bool SupportsAnalog
        {
            // Any technology value other than LEN counts as analog, including the value it holds
            // before any device was read.
            get { return OutputTechnology != CAMDeviceLib._EOutputTechnologyType.OutputTechnologyType_LEN; }
        }

        public bool IsSafetyPLCPresent { get; private set; }

        public bool IsSmartGUI
        {
            get
            {
                // Without an output module the GUI counts as not smart; otherwise the module is
                // asked on every read.
                if (m_pOutputModule == null)
                {
                    return false;
                }
                _EGUIMode eGUIMode;
                m_pOutputModule.GetMachineGUIMode(out eGUIMode);
                return eGUIMode == _EGUIMode.GUIMode_smart;
            }
        }

        public bool IsI40SupportAllowed
        {
            get { return m_boI40Support; }
        }

        public bool IsPowerAdjustable
        {
            get { return m_Configuration.SupportsSettingLaserPower; }
        }

        public bool HasCX9020 { get; private set; }

        /// <summary>
        /// Emulation mode of the registry (0: real device).
        /// </summary>
        public int DeviceEmulation
        {
            get
            {
                RegistryModuleLib.IGeneralSettings pIGenSettings = null;
                try
                {
                    // The registry object is fetched on every read and released in finally,
                    // whether GetEmulationMode succeeds or throws.
                    ArionGlobals.DllGetArionRegistry(ref pIGenSettings, false);
                    RegistryModuleLib._EEmulationMode eMode;
                    (pIGenSettings as RegistryModuleLib.ICAMSettings).GetEmulationMode(out eMode);
                    return (int)eMode;
                }
                finally
                {
                    if (pIGenSettings != null)
                    {
                        Marshal.ReleaseComObject(pIGenSettings);
                    }
                }
            }
        }
        #endregion device

        #region access level
        public bool IsServiceAccess
        {
            // True when DeviceVM granted service access or the host passed the service access
            // flag.
            get { return m_boIsServiceAccess || m_boServiceAccessForGUI; }
        }

        public _EAccessLevel AccessLevel
        {
            get { return m_eAccessLevel; }
            set
            {
                // Setting the current level again does nothing. A new level is stored, notified,
                // sent to AccessLevelChangedEvent subscribers and then triggers a menu rebuild, in
                // that order.
                if (m_eAccessLevel != value)
                {
                    m_eAccessLevel = value;
                    OnPropertyChanged("AccessLevel");
                    if (AccessLevelChangedEvent != null)
                    {
                        AccessLevelChangedEvent(this, m_eAccessLevel);
                    }
                    NotifyRebuildMenu();
                }
            }
        }

        /// <summary>
        /// Asks for the service code (ServiceAccessValidationDialog) and takes the level it grants.
        /// </summary>
        public ICommand ServiceAccessCommand
        {
            get
            {
                if (m_ServiceAccessCommand == null)
                {
                    // Created on first read and reused afterwards.
                    m_ServiceAccessCommand = new RelayCommand(() => ServiceAccess());
                }
                return m_ServiceAccessCommand;
            }
        }

        private void ServiceAccess()
        {
            ServiceAccessValidationDialog dlg = new ServiceAccessValidationDialog(m_pOutputModule);
            // ShowDialog returns a nullable bool; only true changes the level, so cancelling or
            // closing leaves it as it was.
            if (dlg.ShowDialog() == true)
            {
                AccessLevel = dlg.GetAccessLevel;
            }
        }

        /// <summary>
        /// DeviceVM changed the service access: the settings tabs follow.
        /// </summary>
        public void ServiceAccessChangedEventHandler(object sender)
        {
            DeviceVM deviceVM = sender as DeviceVM;
            // A sender that is not a DeviceVM counts as no service access.
            m_boIsServiceAccess = deviceVM != null && deviceVM.IsServiceAccess;
            OnPropertyChanged("IsServiceAccess");
            // The AOM tab and the service information tab both depend on IsServiceAccess, so the
            // links are recomputed.
            UpdateSettingsLinks();
        }

        /// <summary>
        /// DeviceVM got new labels for the cooling temperatures: the cooling page reads its
        /// chiller settings again.
        /// </summary>
        public void CoolingTempLabelsChangedEventHandler(object sender)
        {
            ReadCoolingSettingsFromDevice(true);
        }

        public void IsJobEditorChangedEventHandler(object sender)
        {
            DeviceVM deviceVM = sender as DeviceVM;
            m_boIsJobEditor = deviceVM != null && deviceVM.IsJobEditor;
            OnPropertyChanged("IsJobEditor");
        }

        public bool IsJobEditor
        {
            get { return m_boIsJobEditor; }
        }
        #endregion access level

        #region view models and events
        /// <summary>
        /// Stores the references only; nothing is subscribed here.
        /// </summary>
        public void SetViewModels(DeviceVM u_DeviceVM, ArrangerVM u_ArrangerVM)
        {
            m_DeviceVM = u_DeviceVM;
            m_ArrangerVM = u_ArrangerVM;
        }

        private void NotifyApplicationBusyChanged()
        {
            if (ApplicationBusyChangedEvent != null)
            {
                ApplicationBusyChangedEvent(this, m_boIsApplicationBusy);
            }
        }

        private void NotifyPolicyChanged()
        {
            if (PolicyChangedActionEvent != null)
            {
                PolicyChangedActionEvent(this);
            }
        }

        private void NotifyRebuildMenu()
        {
            if (RebuildMenuEvent != null)
            {
                RebuildMenuEvent(this);
            }
        }

        public void OnPluginDlgClosed()
        {
            StopSelfCalibAndTimers();
        }

        /// <summary>
        /// The main window may close unless a calibration or a shot is running.
        /// </summary>
        public bool OnPluginDlgClosing()
        {
            // Any one running activity blocks closing: a running sensor test alone, for example,
            // returns false.
            return !IsCalibrationActive && !IsShooting && !IsSensorTestActive && !IsApplicationBusy;
        }

        public void PropertiesForCanMoveToPageChanged()
        {
            OnPropertyChanged("AOMCalibrationVM");
        }
        #endregion view models and events

        #region settings links
        /// <summary>
        /// The settings page hands over its tab links and the callback that gets the visible tabs.
        /// </summary>
        public void SetLinksByView(LinkCollection u_Links, SettingsPageSelectorCB u_SettingsPageSelectorCB)
        {
            m_SettingsLinks = u_Links;
            // Kept so later UpdateSettingsLinks calls, such as after a service access change, can
            // report the tabs again.
            m_SettingsPageSelectorCB = u_SettingsPageSelectorCB;
            // Applied at once so the newly given links match the current device.
            UpdateSettingsLinks();
        }

        public bool DisplayAlwaysDevicePanel
        {
            get { return m_boDisplayAlwaysDevicePanel; }
            set
            {
                if (m_boDisplayAlwaysDevicePanel != value)
                {
                    m_boDisplayAlwaysDevicePanel = value;
                    OnPropertyChanged("DisplayAlwaysDevicePanel");
                }
            }
        }

        /// <summary>
        /// Enables the settings tabs the device supports and tells the page which ones are shown.
        /// </summary>
        private void UpdateSettingsLinks()
        {
            // Cooling, self calibration and the skip and mill tab hinge on the device being a
            // hybrid; the other tabs depend on the configuration or technology.
            bool boCooling = m_pCAMDevice is CAMDeviceLib.IhybridBase;
            bool boUVExposer = m_Configuration.HasUVExposerOption;
            bool boSimmer = OutputTechnology == CAMDeviceLib._EOutputTechnologyType.OutputTechnologyType_LEX;
            bool boLaserPower = m_Configuration.SupportsSettingLaserPower;
            bool boAOM = false;
            // The device is asked about AOM calibration only with service access, so without it
            // the tab stays disabled whatever the device supports.
            if (m_pCAMDevice != null && IsServiceAccess)
            {
                sbyte boPossible = 0;
                m_pCAMDevice.IsAOMCalibrationPossible(out boPossible);
                boAOM = Convert.ToBoolean(boPossible);
            }
            bool boSuction = m_Configuration.SupportsSuction;
            bool boSelfCalibration = false;
            if (m_pCAMDevice is CAMDeviceLib.IhybridBase pHybrid)
            {
                sbyte boPossible = 0;
                pHybrid.IsSelfCalibrationPossible(out boPossible);
                boSelfCalibration = Convert.ToBoolean(boPossible);
            }
            // Example: one channel that is not parallel gives false; four channels, or one
            // parallel channel, give true.
            bool boChannelSettings = m_ChannelParameters.NrOfChannels > 1 || m_ChannelParameters.IsParallel;
            bool boPolicy = IsServiceAccess;
            bool boSkipAndMill = m_Configuration.HasMillingHead || m_pCAMDevice is CAMDeviceLib.IhybridBase;

            if (m_SettingsLinks != null)
            {
                // Links whose sub page has no case here keep their enabled state.
                foreach (Link link in m_SettingsLinks)
                {
                    switch (link.SubPage)
                    {
                        case ESubPage.PageCooling: link.ItemEnabled = boCooling; break;
                        case ESubPage.PagePulseOverlap: link.ItemEnabled = boUVExposer; break;
                        case ESubPage.PageLaserSimmer: link.ItemEnabled = boSimmer; break;
                        case ESubPage.PageLaserOutputSettings: link.ItemEnabled = boLaserPower; break;
                        case ESubPage.PageAOMUMD40: link.ItemEnabled = boAOM; break;
                        case ESubPage.PageAirNitro: link.ItemEnabled = boSuction; break;
                        case ESubPage.PageSelfCalibration: link.ItemEnabled = boSelfCalibration; break;
                        case ESubPage.PageChannelSettings: link.ItemEnabled = boChannelSettings; break;
                        case ESubPage.PageSkipAndMillSettings: link.ItemEnabled = boSkipAndMill; break;
                        case ESubPage.PageServiceInformationsSettings: link.ItemEnabled = boPolicy; break;
                    }
                }
            }
            if (m_SettingsPageSelectorCB != null)
            {
                bool boDisplayAlways;
                // The page gets the same flags as the links. Its out answer becomes
                // DisplayAlwaysDevicePanel, which notifies only when it differs.
                m_SettingsPageSelectorCB(boCooling, boUVExposer, boSimmer, boLaserPower, boAOM, boSuction,
                    boSelfCalibration, boChannelSettings, boPolicy, boSkipAndMill, out boDisplayAlways);
                DisplayAlwaysDevicePanel = boDisplayAlways;
            }
        }
        #endregion settings links

        #region IUnitSinkObj
        public void UnitChanged()
        {
            // An empty name refreshes every binding, so values shown in units are redrawn.
            OnPropertyChanged("");
        }

        public void Unbind()
        {
            if (m_pUnitManager != null && Marshal.IsComObject(m_pUnitManager))
            {
                // Only a COM wrapper is released; the field is nulled in either case.
                Marshal.ReleaseComObject(m_pUnitManager);
            }
            m_pUnitManager = null;
        }
        #endregion IUnitSinkObj

        #region IDeviceSettingsVMCallback
        /// <summary>
        /// The user confirmed the digital focus wizard step (FocusWizardDigitalDialog OK).
        /// </summary>
        public void OnFocusWizardDigitalDialogOK()
        {
            // Stays true once set; nothing here resets it.
            m_boFocusWizardDigitalConfirmed = true;
            OnPropertyChanged("FocusWizardDigitalConfirmed");
        }

        public bool FocusWizardDigitalConfirmed
        {
            get { return m_boFocusWizardDigitalConfirmed; }
        }

        /// <summary>
        /// The LEN focus adjustment dialog was closed: true when the user accepted the focus.
        /// </summary>
        public void OnLENFocusAdjustmentDialogOK(bool u_boResult)
        {
            m_boLENFocusAdjustmentResult = u_boResult;
            OnPropertyChanged("LENFocusAdjustmentResult");
        }

        public bool? LENFocusAdjustmentResult
        {
            get { return m_boLENFocusAdjustmentResult; }
        }
        #endregion IDeviceSettingsVMCallback

        #region ViewModelBase
        protected override void DisposeManagedResources()
        {
            StopSelfCalibAndTimers();
        }

        protected override void DisposeUnmanagedResources()
        {
            if (m_pUnitManager != null)
            {
                // Removal has to come before Unbind, which nulls m_pUnitManager.
                m_pUnitManager.RemoveUnitSinkObjFromList(this);
            }
            Unbind();
            if (m_pCAMDevice != null && Marshal.IsComObject(m_pCAMDevice))
            {
                Marshal.ReleaseComObject(m_pCAMDevice);
            }
            m_pCAMDevice = null;
        }
        #endregion ViewModelBase
    }

    /// <summary>
    /// Entry points of the SPA error numbers DeviceSettingsVM raises (error = entry point + text number).
    /// </summary>
    public enum SPAEntryPoint
    {
        /// <summary>
        /// With Output at 0, the error number equals the text number alone.
        /// </summary>
        Output = 0,
    }

    /// <summary>
    /// Module of the errors raised without a text number.
    /// </summary>
    public enum ModuleCodes
    {
        ModuleCode_OutputWPF_CodeBehind = 0,
    }

    /// <summary>
    /// Buttons of the text manager's question box: Yes together with No is its YesNo box
    /// (TextMgrLib.EBoxType.BoxType_YesNo, 4).
    /// </summary>
    [Flags]
    public enum MesgBoxButton
    {
        /// <summary>
        /// As zero, No sets no bit, so Yes | No has the value 4 of Yes alone.
        /// </summary>
        MesgBoxButton_No = 0,
        MesgBoxButton_Yes = 4,
    }

    /// <summary>
    /// Results of the text manager's question box (TextMgrLib.EResult).
    /// </summary>
    public enum MesgBoxResult
    {
        MesgBoxResult_Yes = 6,
    }
}
