using System;
using System.Threading;
using System.Windows.Threading;
using DeviceCtrlSvrLib;
using CAMDeviceLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.CAMCLRLib;
using _EDeviceTypeID = DeviceCtrlSvrLib._EDeviceTypeID;
using _EDeviceStatusBits = DeviceCtrlSvrLib._EDeviceStatusBits;

namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// View model of the service tool main window. It owns the device control, reads the hardware
    /// info and the device configuration from it, holds the page view models (created on first use)
    /// and polls the hardware info every ReadingTimeFromDevCtrlSvrMSec, handing the status bits to
    /// the page shown.
    /// </summary>
    public class CAMServiceToolVM : ViewModelBase
    {
        #region Member variables
        DeviceCtrlSvrLib.CAMDeviceControl m_pCAMDeviceCtrl;
        readonly bool m_boIsEmulation;
        bool m_boServiceAccess;
        bool m_boHWStatusHelp;
        HardwareInfo m_HWInfo = new HardwareInfo();
        _DeviceConfig m_sDeviceConfig;
        ESPage m_eActivePage = ESPage.Page_General;

        DeviceConfigVM m_DeviceConfig;
        PLCIOVM m_PLCIO;
        AxisVM m_Axis;
        DrumIPGVM m_DrumIPG;
        AMUOutputVM m_AMUOutput;
        UCBVM m_UCB;
        ScopeMeasurementVM m_ScopeMeasurement;
        PLCInformationVM m_PLCInfo = new PLCInformationVM();

        Timer m_UpdateTimer;
        SynchronizationContext m_UIContext;
        int m_inUpdateRunning;
        #endregion

        /// <summary>
        /// Raised by NotifyRebuildMenu; the main window rebuilds its menu from AvailablePages.
        /// </summary>
        public event EventHandler RebuildMenu;

        /// <summary>
        /// Reads the hardware info and the device configuration, so that the PLC type, the device
        /// type and the service access are known before any page is built.
        /// </summary>
        public CAMServiceToolVM(DeviceCtrlSvrLib.CAMDeviceControl u_pCAMDeviceCtrl, bool u_boIsEmulation)
        {
            m_pCAMDeviceCtrl = u_pCAMDeviceCtrl;
            m_boIsEmulation = u_boIsEmulation;
            ReadHardwareInfo();
            m_pCAMDeviceCtrl.GetDeviceConfig(ref m_sDeviceConfig);
        }

        #region Properties
        public bool IsEmulation { get { return m_boIsEmulation; } }

        /// <summary>
        /// Get and Set on the pages are allowed while the machine's service switch is on and its
        /// service key has not expired (read with the hardware info).
        /// </summary>
        public bool ServiceAccess
        {
            get { return m_boServiceAccess; }
            private set
            {
                if (m_boServiceAccess != value)
                {
                    m_boServiceAccess = value;
                    OnPropertyChanged("ServiceAccess");
                    // The pages do not follow ServiceAccess on their own.
                    foreach (PagesBaseVM pPage in new PagesBaseVM[] { m_DeviceConfig, m_PLCIO, m_Axis, m_DrumIPG, m_AMUOutput, m_UCB, m_ScopeMeasurement })
                    {
                        if (pPage != null)
                            pPage.UpdateServiceAccess();
                    }
                }
            }
        }

        public HardwareInfo HWInfo { get { return m_HWInfo; } }

        /// <summary>
        /// While on, the General page shows the hardware status as the names of its set status bits
        /// instead of the hex value.
        /// </summary>
        public bool HWStatusHelp
        {
            get { return m_boHWStatusHelp; }
            set
            {
                if (m_boHWStatusHelp != value)
                {
                    m_boHWStatusHelp = value;
                    OnPropertyChanged("HWStatusHelp");
                    OnPropertyChanged("HWStatusText");
                }
            }
        }

        public string HWStatusText
        {
            get
            {
                if (!m_boHWStatusHelp || m_HWInfo.StructBase.abyDeviceStatus == null)
                    return m_HWInfo.DeviceStatus;
                System.Collections.Generic.List<string> listSetBits = new System.Collections.Generic.List<string>();
                foreach (_EDeviceStatusBits eBit in Enum.GetValues(typeof(_EDeviceStatusBits)))
                {
                    if (NativeConverter.IsBitSet(eBit, m_HWInfo.StructBase.abyDeviceStatus))
                        listSetBits.Add(eBit.ToString());
                }
                return String.Join(", ", listSetBits);
            }
        }

        /// <summary>
        /// PLC type as the device configuration holds it (a _EPLCType value).
        /// </summary>
        public byte PLCType { get { return m_sDeviceConfig.ePLCType; } }

        public bool PLCTypeAny { get { return (_EPLCType)PLCType == _EPLCType.ePLCType_Any; } }
        public bool PLCTypeLEN { get { return (_EPLCType)PLCType == _EPLCType.ePLCType_LEN; } }
        public bool PLCTypeVariLEX { get { return (_EPLCType)PLCType == _EPLCType.ePLCType_VariLEX; } }
        public bool PLCTypeBeckhoff { get { return (_EPLCType)PLCType == _EPLCType.ePLCType_Beckhoff; } }
        /// <summary>
        /// The LEN and VariLEX safety PLCs are the Siemens (ET200S) ones.
        /// </summary>
        public bool PLCTypeSiemens { get { return PLCTypeLEN || PLCTypeVariLEX; } }

        /// <summary>
        /// A safety PLC is present whenever the configuration names a PLC type.
        /// </summary>
        public bool IsSafetyPLCPresent { get { return !PLCTypeAny; } }

        /// <summary>
        /// The control board is a UCX: this PC has the UCX host address on one of its network
        /// interfaces (found by the UCB page).
        /// </summary>
        public bool IsUCX { get { return UCB.UCXHostItfFound; } }

        public PLCInformationVM PLCInfo { get { return m_PLCInfo; } }

        public DeviceConfigVM DeviceConfig { get { if (m_DeviceConfig == null) { CAMServiceToolVM pThis = this; m_DeviceConfig = new DeviceConfigVM(ref m_pCAMDeviceCtrl, ref pThis, m_boIsEmulation); } return m_DeviceConfig; } }
        public PLCIOVM PLCIO { get { if (m_PLCIO == null) { CAMServiceToolVM pThis = this; m_PLCIO = new PLCIOVM(ref m_pCAMDeviceCtrl, ref pThis, m_boIsEmulation); } return m_PLCIO; } }
        public AxisVM Axis { get { if (m_Axis == null) { CAMServiceToolVM pThis = this; m_Axis = new AxisVM(ref m_pCAMDeviceCtrl, ref pThis, m_boIsEmulation); } return m_Axis; } }
        public DrumIPGVM DrumIPG { get { if (m_DrumIPG == null) { CAMServiceToolVM pThis = this; m_DrumIPG = new DrumIPGVM(ref m_pCAMDeviceCtrl, ref pThis, m_boIsEmulation); } return m_DrumIPG; } }
        public AMUOutputVM AMUOutput { get { if (m_AMUOutput == null) { CAMServiceToolVM pThis = this; m_AMUOutput = new AMUOutputVM(ref m_pCAMDeviceCtrl, ref pThis, m_boIsEmulation); } return m_AMUOutput; } }
        public UCBVM UCB { get { if (m_UCB == null) { CAMServiceToolVM pThis = this; m_UCB = new UCBVM(ref m_pCAMDeviceCtrl, ref pThis, m_boIsEmulation); } return m_UCB; } }
        public ScopeMeasurementVM ScopeMeasurement { get { if (m_ScopeMeasurement == null) { CAMServiceToolVM pThis = this; m_ScopeMeasurement = new ScopeMeasurementVM(ref m_pCAMDeviceCtrl, ref pThis, m_boIsEmulation); } return m_ScopeMeasurement; } }

        /// <summary>
        /// The page shown; its view model gets the polled status. The first page shown (the General
        /// page at start) loads the device configuration once from the device, so that the Axis
        /// page knows a servo Z axis before the configuration page was opened.
        /// </summary>
        public ESPage ActivePage
        {
            get { return m_eActivePage; }
            set
            {
                m_eActivePage = value;
                if (!DeviceConfig.ConfigWasLoaded())
                {
                    DeviceConfig.GetDeviceConfigCommand.Execute(null);
                    DeviceConfig.SetConfigWasLoaded(true);
                }
                OnPropertyChanged("ActivePage");
            }
        }

        /// <summary>
        /// Pages the menu offers for this device.
        /// </summary>
        public ESPage[] AvailablePages
        {
            get
            {
                System.Collections.Generic.List<ESPage> pages = new System.Collections.Generic.List<ESPage> { ESPage.Page_General, ESPage.Page_DeviceConfig, ESPage.Page_UCB, ESPage.Page_IO };
                if (IsSafetyPLCPresent)
                    pages.Add(ESPage.Page_SafetyPLCIO);
                if (Convert.ToBoolean(m_sDeviceConfig.boUseAxisX) || Convert.ToBoolean(m_sDeviceConfig.boUseAxisZ))
                    pages.Add(ESPage.Page_Axis);
                pages.AddRange(new ESPage[] { ESPage.Page_DrumEVRARIA, ESPage.Page_AMUOutput, ESPage.Page_ScopeMeasurement, ESPage.Page_SK550PInfo, ESPage.Page_LoggingHistory });
                return pages.ToArray();
            }
        }
        #endregion

        #region Methods
        public _EDeviceTypeID GetDeviceTypeID()
        {
            return m_HWInfo.DeviceTypeID;
        }

        public uint GetDeviceTypeSerialNumber()
        {
            return m_HWInfo.StructBase.uiSerialNumber;
        }

        /// <summary>
        /// VariLEX machine with UV exposer (the alternative configuration of the logging).
        /// </summary>
        public sbyte IsVariLEXUV()
        {
            return Convert.ToSByte(PLCTypeVariLEX && Convert.ToBoolean(m_sDeviceConfig.boUseUVExposer));
        }

        /// <summary>
        /// The device configuration changed: the PLC type and the pages offered follow it.
        /// </summary>
        public void NotifyRebuildMenu()
        {
            m_pCAMDeviceCtrl.GetDeviceConfig(ref m_sDeviceConfig);
            OnPropertyChanged("PLCType");
            EventHandler handler = RebuildMenu;
            if (handler != null)
                handler(this, EventArgs.Empty);
        }

        /// <summary>
        /// Lets the UI thread handle its pending messages, and keeps doing so for u_inMilliSeconds.
        /// </summary>
        public void DoIdle(int u_inMilliSeconds)
        {
            DateTime dtEnd = DateTime.Now.AddMilliseconds(u_inMilliSeconds);
            do
            {
                DispatcherFrame frame = new DispatcherFrame();
                Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
                Dispatcher.PushFrame(frame);
                if (DateTime.Now < dtEnd)
                    Thread.Sleep(10);
            } while (DateTime.Now < dtEnd);
        }

        /// <summary>
        /// Starts polling the hardware info; each result is handed to the active page on the thread
        /// that called this (the UI thread).
        /// </summary>
        public void StartUpdateTimer()
        {
            m_UIContext = new DispatcherSynchronizationContext(Dispatcher.CurrentDispatcher);
            m_UpdateTimer = new Timer(o => m_UIContext.Post(p => UpdateActivePage(), null), null, Constants.ReadingTimeFromDevCtrlSvrMSec, Constants.ReadingTimeFromDevCtrlSvrMSec);
        }

        /// <summary>
        /// Reads the hardware info and passes its status bits to the view model of the active page.
        /// A tick that comes while the previous one still runs (e.g. in DoIdle) is skipped.
        /// </summary>
        public void UpdateActivePage()
        {
            if (Interlocked.Exchange(ref m_inUpdateRunning, 1) == 1)
                return;
            try
            {
                ReadHardwareInfo();
                byte[] abyStatus = m_HWInfo.StructBase.abyDeviceStatus;
                PagesBaseVM pPage = GetPageVM(m_eActivePage);
                if (pPage != null)
                    pPage.Update(ref abyStatus);
            }
            catch (Exception ex)
            {
                m_UpdateTimer.Change(Timeout.Infinite, Timeout.Infinite);
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
            finally
            {
                m_inUpdateRunning = 0;
            }
        }

        PagesBaseVM GetPageVM(ESPage u_ePage)
        {
            switch (u_ePage)
            {
                case ESPage.Page_DeviceConfig: return DeviceConfig;
                case ESPage.Page_IO:
                case ESPage.Page_SafetyPLCIO: return PLCIO;
                case ESPage.Page_Axis: return Axis;
                case ESPage.Page_DrumEVRARIA: return DrumIPG;
                case ESPage.Page_AMUOutput: return AMUOutput;
                case ESPage.Page_UCB: return UCB;
                case ESPage.Page_ScopeMeasurement: return ScopeMeasurement;
                default: return null;
            }
        }

        void ReadHardwareInfo()
        {
            _HardwareInfo sHWInfo = m_HWInfo.StructBase;
            m_pCAMDeviceCtrl.GetHardwareInfo(ref sHWInfo);
            m_HWInfo = new HardwareInfo(sHWInfo);
            OnPropertyChanged("HWInfo");
            OnPropertyChanged("HWStatusText");
            ServiceAccess = NativeConverter.IsBitSet(_EDeviceStatusBits.DeviceStatus_StatusServiceSwitch, sHWInfo.abyDeviceStatus) && !m_HWInfo.SvcKeyActiveButExpired;
        }
        #endregion

        protected override void DisposeManagedResources()
        {
            if (m_UpdateTimer != null)
                m_UpdateTimer.Dispose();
            foreach (PagesBaseVM pPage in new PagesBaseVM[] { m_ScopeMeasurement, m_Axis, m_PLCIO, m_DeviceConfig, m_DrumIPG, m_AMUOutput, m_UCB })
            {
                if (pPage != null)
                    pPage.OnClosing();
            }
        }

        protected override void DisposeUnmanagedResources() { }
    }
}
