/*
 * Drives a scope page that records device signals and chosen inputs as live graph lines.
 * SetScopeMeasurementParams sends the chosen scope signals, up to six digital and four analog
 * inputs, and optional wave-generator levels to the device. A BackgroundWorker then polls
 * GetScopeMeasurementData about once a second and posts each batch to the UI thread. There,
 * SetDataToGraphArray splits the interleaved samples into fixed-size per-channel buffers behind
 * GraphData. All channels share one list of buffers, m_adbGraphValues, laid out as scope signals
 * first, then the digital block and the analog block. Update keeps input selections within their
 * caps and refreshes the laser status flags. PageOpened reads the desired laser power, and
 * PageClosed stops the run and may write that power back.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using System.ComponentModel;
using System.Collections.ObjectModel;
using DeviceCtrlSvrLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using System.Linq;
using System.Windows.Input;
using GALDEVIO.Zaldavex;
using CAMServiceToolWPF.VideoSensorControls;

using CAMInterOpLib;
using _EDeviceTypeID = DeviceCtrlSvrLib._EDeviceTypeID;
using System.Runtime.InteropServices;
using System.Windows.Media.Animation;

namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// m_pCAMDeviceCtrl, m_ServiceToolVM, m_boGetSetAllowed, Successful and OnPropertyChanged are
    /// not declared in this class and are used from PagesBaseVM.
    /// </summary>
    public class ScopeMeasurementVM : PagesBaseVM
    {    
        /// <summary>
        /// Masks tested against the OR of the CW channel status and the PID channel 0 status, so a
        /// flag counts as set if either word carries it.
        /// </summary>
        private const ulong m_culStatusLaserPsuEnabledBySwitch = 0x100000000UL;
        private const ulong m_culStatusCycleTimeoutEnabled = 0x1000000000000UL;
        private const ulong m_culStatusLaserStandbyEnabled = 0x800000000000000UL;

        /// <summary>
        /// Seconds left until warm-up ends, copied from the PID status in Update and shown as m:ss
        /// by LaserWarmUpTime.
        /// </summary>
        private int m_inLaserWarmUpTime;
        private bool m_boLaserWarmUpPhase;
        private bool m_boLaserInstablePhase;
        private bool m_boEnergySavingState;
        private bool m_boAutoPowerOff;            
        private bool m_boScopeSelected;
        private bool m_boScopeInputsSelected;
        /// <summary>
        /// Desired power in watts, read in PageOpened from the PID status (tenths of a watt divided
        /// by 10). PageClosed writes it back to the device.
        /// </summary>
        private double m_dbCurrentLaserPower;
        /// <summary>
        /// Holds the last value passed to SetLaserPowerDesired.
        /// </summary>
        private double m_dbCurrentDesiredLaserPower;

        /// <summary>
        /// Created by the first StartScopeMeasurement and null until then. StartAllowed,
        /// StopAllowed and ReadScopeValuesBusy all handle the null case.
        /// </summary>
        private BackgroundWorker m_bgWorkerReadScopeValues = null;
        /// <summary>
        /// Starts unsignalled and is reset before each run. The worker sets it when its loop ends
        /// or throws, so WaitOne in StopScopeMeasurement returns only after the worker has stopped
        /// calling the device.
        /// </summary>
        private ManualResetEvent m_ResetEventReadScopeValues;

        /// <summary>
        /// Captured in the constructor, so the view model must be built on the UI thread. The
        /// worker posts every batch to this dispatcher.
        /// </summary>
        private readonly Dispatcher m_UIThreadDispatcher = null;

        private bool m_boIsSafetyPLCPresent = false;

        private _EDeviceTypeID m_eCurrentDeviceID = _EDeviceTypeID.DeviceTypeID_Undefined;

        private bool m_boUseWaveGenerator = false;
        private double m_dbPower1 = 0.0;
        private double m_dbPower2 = 0.0;
        private int m_inDuration = 0;

        /// <summary>
        /// Offsets of the digital and analog blocks in m_adbGraphValues. For example, with N scope
        /// signals the digital buffers are N..N+5 and the analog buffers are N+6..N+9.
        /// </summary>
        private int m_inDIStartIndex = 0;
        private int m_inAIStartIndex = 0;
        /// <summary>
        /// One buffer per possible graph line, created in InitScopeList in scope, digital, analog
        /// order. Each buffer holds at most DisplayTime*1000/SamplePeriod values.
        /// </summary>
        List<LimitedSizeObservableCollection<double>> m_adbGraphValues = new List<LimitedSizeObservableCollection<double>>();

        /// <summary>
        /// Rebuilt as a new collection for every batch by SetDataToGraphArray. ReInitGraphArrays
        /// empties it at the start of a run.
        /// </summary>
        private ObservableCollection<ChartRequestInfo> m_GraphData = null;

        /// <summary>
        /// The display time and sample period are set on their fields, because their setters
        /// resize the graph buffers that InitScopeList creates. Power1 = -1 marks the wave levels as
        /// not yet taken from the laser (see PageOpened).
        /// </summary>
        public ScopeMeasurementVM(ref CAMDeviceControl u_pCAMDeviceCtrl, ref CAMServiceToolVM u_ServiceToolVM, bool u_boIsEmulation)
            : base(ref u_pCAMDeviceCtrl, ref u_ServiceToolVM, u_boIsEmulation)
        {
            // Must come before anything that posts to the UI thread, because the worker uses this
            // dispatcher for every batch.
            m_UIThreadDispatcher = Dispatcher.CurrentDispatcher;
            m_ResetEventReadScopeValues = new ManualResetEvent(false);
            m_inDisplayTime = Constants.DisplayTimeSec;
            m_inSamplePeriod = Constants.SamplePeriodTimeMSec;
            // InitScopeList divides by SamplePeriod, so both fields must already be set here. A
            // zero sample period would throw DivideByZeroException.
            InitScopeList();
            // The device type and the safety PLC flag are read before InitIOItems, because it
            // needs both to build the input lists.
            m_eCurrentDeviceID = u_ServiceToolVM.GetDeviceTypeID();
            m_boIsSafetyPLCPresent = u_ServiceToolVM.IsSafetyPLCPresent;
            // The per-device input names exist for the device types PLCIOVM.FirstDeviceID to
            // DeviceTypeID_MarkerEnd - 1.
            InitIOItems(m_eCurrentDeviceID >= PLCIOVM.FirstDeviceID && m_eCurrentDeviceID < _EDeviceTypeID.DeviceTypeID_MarkerEnd);
            Power1 = -1.0;
            // An empty collection makes the first batch after a start take the first-time branch
            // of SetDataToGraphArray.
            GraphData = new ObservableCollection<ChartRequestInfo>();
        }

        public string AxisXDescription
        {
            get
            {
                // Uses integer division. For example, SamplePeriod 100 ms and DisplayTime 10 give
                // "Time [1/10sec] => max. displayed time: 10sec". A sample period above 1000 ms
                // shows 1/0.
                return String.Format("Time [1/{0}sec] => max. displayed time: {1}sec", (1000/SamplePeriod), DisplayTime);
            }
        }
        public string AxisYDescription { get { return "Power [W]"; } }

        /// <summary>
        /// The sample count of the first graph line. It grows with each batch until the buffer
        /// capacity is reached.
        /// </summary>
        public int MaxAxisXValue { get; private set; }

        /// <summary>
        /// Only the maximum values are assigned in this class, by SetYGraphScaling. The minimum
        /// values keep their default of 0.
        /// </summary>
        public int MaxAxisYValue { get; private set; }
        public int MinAxisYValue { get; private set; }

        public int MaxAxisYValueRight { get; private set; }
        public int MinAxisYValueRight { get; private set; }
        
        /// <summary>
        /// Only when this is true does SetScopeMeasurementParams send Power1, Power2 and Duration.
        /// Otherwise those struct fields keep their default values.
        /// </summary>
        public bool UseWaveGenerator { 
            get { return m_boUseWaveGenerator; }
            set 
            {
                if(m_boUseWaveGenerator != value)
                {
                    m_boUseWaveGenerator = value;
                    OnPropertyChanged("UseWaveGenerator");
                }
            }
        }

        /// <summary>
        /// Wave level in watts. It is sent as tenths of a watt cast to UInt16, so 45.6 W is sent as
        /// 456.
        /// </summary>
        public double Power1 
        {
            get { return m_dbPower1; }
            set 
            {
                if(m_dbPower1 != value)
                {
                    m_dbPower1 = value;
                    OnPropertyChanged("Power1");
                }
            }
        }

        public double Power2 
        { 
            get { return m_dbPower2; }
            set 
            {
                if(m_dbPower2 != value)
                {
                    m_dbPower2 = value;
                    OnPropertyChanged("Power2");
                }
            }
        }

        /// <summary>
        /// Period in milliseconds, with a floor of 1000. For example, 250 is stored as 1000, and
        /// the change event is raised only if the stored value differs.
        /// </summary>
        public int Duration 
        { 
            get { return m_inDuration; }
            set 
            {
                if (value < 1000) value = 1000;
                if (m_inDuration != value)
                {
                    m_inDuration = value;
                    OnPropertyChanged("Duration");
                }
            }
        }
       
        public bool StartAllowed
        {
            // Before the first start there is no worker, so only GetSetAllowed counts. After that,
            // a start also needs the worker to be idle.
            get { return ((m_bgWorkerReadScopeValues == null) ? GetSetAllowed : (!m_bgWorkerReadScopeValues.IsBusy && GetSetAllowed)); }
        }

        public bool StopAllowed
        {
            get { return ((m_bgWorkerReadScopeValues == null) ? false : (m_bgWorkerReadScopeValues.IsBusy && GetSetAllowed)); }
        }

        public string LaserWarmUpTime
        {
            // For example, 125 seconds gives "2:05" and 9 seconds gives "0:09".
            get { return string.Format("{0}:{1:D2}", m_inLaserWarmUpTime / 60, m_inLaserWarmUpTime % 60); }
        }
        public bool LaserWarmUpPhase
        {
            get { return m_boLaserWarmUpPhase; }
        }
        public bool LaserInstablePhase
        {
            get { return m_boLaserInstablePhase; }
        }
        public bool IsEnergySavingState
        {
            get { return m_boEnergySavingState; }
        }
        public bool IsAutoPowerOff
        {
            get { return m_boAutoPowerOff; }
        }    
        /// <summary>
        /// Recomputed in Update. It is true if any scope signal, digital slot or analog slot is
        /// selected.
        /// </summary>
        public bool ScopeSelected
        {
            get { return m_boScopeSelected; }
        }
        /// <summary>
        /// Controls whether checked inputs become digital and analog scope slots, both in Update
        /// and in SetScopeMeasurementParams.
        /// </summary>
        public bool ScopeInputsSelected
        {
            get { return m_boScopeInputsSelected; }
            set 
            {
                if(m_boScopeInputsSelected != value)
                {
                    m_boScopeInputsSelected = value;
                    OnPropertyChanged("ScopeInputsSelected");
                }
            }
        }

        public bool ReadScopeValuesBusy
        {
            get { return ((m_bgWorkerReadScopeValues == null) ? false : m_bgWorkerReadScopeValues.IsBusy); }
        }

        /// <summary>
        /// Start, Stop and busy state all depend on this flag, so the UI is told to re-read all of
        /// them whenever it changes. As on every page, it is never true without service access.
        /// </summary>
        public override bool GetSetAllowed 
        {
            get { return m_boGetSetAllowed; }
            set 
            {
                value = value && m_ServiceToolVM.ServiceAccess;
                if(m_boGetSetAllowed != value)
                {
                    m_boGetSetAllowed = value;
                    OnPropertyChanged("GetSetAllowed");
                    OnPropertyChanged("StartAllowed");
                    OnPropertyChanged("StopAllowed");
                    OnPropertyChanged("ReadScopeValuesBusy");
                }
            }
        }

        public ObservableCollection<ChartRequestInfo> GraphData 
        {
            get { return m_GraphData;  }
            // Raises both events on every assignment, even for the same reference.
            // SetDataToGraphArray assigns a fresh collection each batch, so the chart re-reads the
            // lines every time.
            set
            {
                m_GraphData = value;

                OnPropertyChanged("GraphData");
                OnPropertyChanged("GraphDataSize");
            }
        }

        public int GraphDataSize { get { return (m_GraphData != null) ? m_GraphData.Count : 0; } }

        private bool m_boRightScaleSelected;
        public bool RightScaleSelected
        {
            get { return m_boRightScaleSelected; }
            set
            {
                if (m_boRightScaleSelected != value)
                {
                    m_boRightScaleSelected = value;
                    OnPropertyChanged("RightScaleSelected");
                }
            }
        }

        private List<ScopeListItem> m_ScopeListDI = new List<ScopeListItem>();
        private List<ScopeListItem> m_ScopeListAI = new List<ScopeListItem>();
        private List<ScopeListItem> m_ScopeList = null;
        /// <summary>
        /// List&lt;T&gt; keeps reference equality, so a different list of the same length is copied
        /// item by item into the existing ScopeListItem objects without a change event, and bound
        /// items stay the same. A first assignment or a length change replaces the list and raises
        /// the event.
        /// </summary>
        public List<ScopeListItem> ScopeList
        {
            get { return m_ScopeList; }
            set
            {
                if (m_ScopeList != null && m_ScopeList.Count == value.Count)
                {
                    if (!m_ScopeList.Equals(value))
                    {
                        for (int i = 0; i < m_ScopeList.Count; ++i)
                        {
                            m_ScopeList[i].Update(value[i]);
                        }
                    }
                }
                else
                {
                    m_ScopeList = value;

                    OnPropertyChanged("ScopeList");
                }
            }
        }

        private int m_inSamplePeriod;
        /// <summary>
        /// Rebuilds the scope-signal buffers with capacity DisplayTime*1000/SamplePeriod; for
        /// example, 10 s at 50 ms gives 200 values. The graph lines pick up the new buffers when
        /// the next batch reassigns Data.
        /// </summary>
        public int SamplePeriod
        {
            get { return m_inSamplePeriod; }
            set
            {
                if (m_inSamplePeriod != value)
                {
                    m_inSamplePeriod = value;

                    OnPropertyChanged("SamplePeriod");
                    OnPropertyChanged("AxisXDescription");

                    int inDisplayStacksize = (DisplayTime * 1000) / SamplePeriod;
                    for (int i = 0; i < ScopeList.Count; ++i)
                    {
                        m_adbGraphValues[i].Clear();
                        m_adbGraphValues[i] = new LimitedSizeObservableCollection<double>(inDisplayStacksize);
                    }
                }
            }
        }

        private int m_inDisplayTime;
        /// <summary>
        /// Uses the same capacity rule as SamplePeriod. For example, raising 10 s to 20 s at 100 ms
        /// changes the capacity from 100 to 200 and drops the values already held.
        /// </summary>
        public int DisplayTime
        {
            get { return m_inDisplayTime; }
            set
            {
                if (m_inDisplayTime != value)
                {
                    m_inDisplayTime = value;

                    OnPropertyChanged("DisplayTime");
                    OnPropertyChanged("AxisXDescription");

                    int inDisplayStacksize = (DisplayTime * 1000) / SamplePeriod;
                    for (int i = 0; i < ScopeList.Count; ++i)
                    {
                        m_adbGraphValues[i].Clear();
                        m_adbGraphValues[i] = new LimitedSizeObservableCollection<double>(inDisplayStacksize);
                    }
                }
            }
        }

        /// <summary>
        /// Snapshot of the checkbox states after the last Update. It is compared index by index to
        /// find which inputs the user changed since then.
        /// </summary>
        private DisplayedIOList m_LastDigitalInputs = null;

        private DisplayedIOList m_DigitalInputs = null;
        /// <summary>
        /// The first assignment wraps a copy in a new DisplayedIOList and raises the event. Later
        /// assignments update that object in place, so bindings keep the same instance. The value
        /// must not be null, because Equals is called on it.
        /// </summary>
        public DisplayedIOList DigitalInputs
        {
            get { return m_DigitalInputs; }
            set
            {
                if (!value.Equals(m_DigitalInputs))
                {
                    if (m_DigitalInputs == null)
                    {
                        m_DigitalInputs = new DisplayedIOList(value, m_boIsSafetyPLCPresent);

                        OnPropertyChanged("DigitalInputs");
                    }
                    else
                    {
                        m_DigitalInputs.Update(value);
                    }
                }
            }
        }

        private DisplayedIOList m_LastAnalogInputs = null;

        private DisplayedIOList m_AnalogInputs = null;
        /// <summary>
        /// Follows the same rules as DigitalInputs: the first assignment copies, later ones update
        /// in place, and the value must not be null.
        /// </summary>
        public DisplayedIOList AnalogInputs
        {
            get { return m_AnalogInputs; }
            set
            {
                if (!value.Equals(m_AnalogInputs))
                {
                    if (m_AnalogInputs == null)
                    {
                        m_AnalogInputs = new DisplayedIOList(value, m_boIsSafetyPLCPresent);

                        OnPropertyChanged("AnalogInputs");
                    }
                    else
                    {
                        m_AnalogInputs.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Cap on checked digital inputs. It matches the six digital slots that InitScopeList
        /// creates.
        /// </summary>
        private const int m_cinMaxNrOfSelectableDIs = 6;
        /// <summary>
        /// Checked digital inputs in the order they were checked, oldest first, so an extra check
        /// can evict the oldest one.
        /// </summary>
        private List<DisplayedIO> m_listSelectionsDI = new List<DisplayedIO>();

        private const int m_cinMaxNrOfSelectableAIs = 4;
        /// <summary>
        /// Analog inputs count as checked while their value is non-zero. At most four can be
        /// checked, matching the four analog slots.
        /// </summary>
        private List<DisplayedIO> m_listSelectionsAI = new List<DisplayedIO>();

        private RelayCommand<string> m_SetCommand = null;
        public ICommand SetCommand
        {
            get
            {
                // Created on first access and reused after that, so every binding gets the same
                // command object.
                if (m_SetCommand == null) m_SetCommand = new RelayCommand<string>(SetCmd);

                return m_SetCommand;
            }
        }

        private void SetCmd(string u_strSet)
        {
            // Nothing but Stop is done without the tool's service access (the machine's service
            // switch).
            if (!m_ServiceToolVM.ServiceAccess && u_strSet != "Stop")
                return;
            // Disabling GetSetAllowed for the command also disables Start and Stop while it runs.
            // It is restored on success and in the catch block.
            Successful = false;
            GetSetAllowed = false;

            try
            {
                switch (u_strSet)
                {
                    case "Start": StartScopeMeasurement(); break;
                    case "Stop": StopScopeMeasurement(); break;
                    // An unknown command text throws, which the catch below turns into an error
                    // dialog.
                    default: throw new Exception("Invalid button command: " + u_strSet + " (not implemented)");
                }

                Successful = true;
                // The setter ANDs the value with ServiceAccess. After a Stop without service
                // access, the buttons therefore stay disabled.
                GetSetAllowed = true;
            }
            catch (Exception e)
            {
                GetSetAllowed = true;

                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e));
            }
        }

        /// <summary>
        /// Reconciles input checkboxes against the last snapshot, rebuilds the digital and analog
        /// slots, then reads the channel status for the laser flags. u_deviceStatusBits is not
        /// read; the status comes from GetChannelStatus and GetChannelStatusPID. The index-by-index
        /// comparison relies on the current and last lists having the same count and order, which
        /// InitIOItems sets up by copying.
        /// </summary>
        public override void Update(ref byte[] u_deviceStatusBits)
        {
            #region binary inputs

            // A newly checked input is appended to the selection order and a newly unchecked one
            // is removed.
            for (int i = 0; i < m_DigitalInputs.IO.Count; ++i)
            {
                if (m_DigitalInputs.IO[i].ValueBool != m_LastDigitalInputs.IO[i].ValueBool)
                {
                    if (m_DigitalInputs.IO[i].ValueBool) m_listSelectionsDI.Add(m_DigitalInputs.IO[i]);
                    else m_listSelectionsDI.Remove(m_DigitalInputs.IO[i]);
                }
            }

            // Evicts at most one input per call. For example, if A to F are checked and then G,
            // the list holds seven entries; the entry with A's ID is unchecked and removed,
            // leaving B to G.
            if (m_listSelectionsDI.Count > m_cinMaxNrOfSelectableDIs)
            {
                foreach (DisplayedIO di in m_DigitalInputs.IO)
                {
                    if (di.Prop.ID == m_listSelectionsDI[0].Prop.ID)
                    {
                        di.ValueBool = false;
                        m_listSelectionsDI.RemoveAt(0);
                        break;
                    }
                }
            }

            // The snapshot is taken after the eviction, so the forced unchecking is not seen as a
            // user change on the next call.
            m_LastDigitalInputs.Update(m_DigitalInputs);

            // All slots are cleared first, so inputs unchecked since the last call drop out of the
            // scope. Checked inputs then fill slots from index 0 in list order.
            for (int i = 0; i < m_ScopeListDI.Count; ++i)
            {
                m_ScopeListDI[i].Index = -1;
                m_ScopeListDI[i].Name = string.Empty;
                m_ScopeListDI[i].Selected = false;
            }

            if (ScopeInputsSelected)
            {
                int index = 0;
                for (int i = 0; i < DigitalInputs.IO.Count; ++i)
                {
                    if (DigitalInputs.IO[i].ValueBool)
                    {
                        // The slot index is a one-bit mask of the input ID; for example, ID 3
                        // gives 8.
                        m_ScopeListDI[index].Index = 1 << DigitalInputs.IO[i].Prop.ID;
                        m_ScopeListDI[index].Name = DigitalInputs.IO[i].Name;
                        m_ScopeListDI[index].Selected = true;
                        ++index;
                    }
                }
            }
            #endregion

            #region Analog inputs

            for (int i = 0; i < m_AnalogInputs.IO.Count; ++i)
            {
                // An analog change is any change of its real value. Non-zero counts as selected,
                // so setting an input back to 0 removes it from the selection order.
                if (m_AnalogInputs.IO[i].ValueReal != m_LastAnalogInputs.IO[i].ValueReal)
                {
                    if (m_AnalogInputs.IO[i].ValueReal != 0) m_listSelectionsAI.Add(m_AnalogInputs.IO[i]);
                    else m_listSelectionsAI.Remove(m_AnalogInputs.IO[i]);
                }
            }

            // Evicts the oldest analog selection by setting its value to 0 once more than four are
            // non-zero.
            if (m_listSelectionsAI.Count > m_cinMaxNrOfSelectableAIs)
            {
                foreach (DisplayedIO ai in m_AnalogInputs.IO)
                {
                    if (ai.Prop.ID == m_listSelectionsAI[0].Prop.ID)
                    {
                        ai.ValueReal = 0;
                        m_listSelectionsAI.RemoveAt(0);
                        break;
                    }
                }
            }

            m_LastAnalogInputs.Update(m_AnalogInputs);
            
            // Clears the analog slots and refills them in list order from inputs with a non-zero
            // value.
            for (int i = 0; i < m_ScopeListAI.Count; ++i)
            {
                m_ScopeListAI[i].Index = -1;
                m_ScopeListAI[i].Name = string.Empty;
                m_ScopeListAI[i].Selected = false;
            }

            if (ScopeInputsSelected)
            {
                int index = 0;
                for (int i = 0; i < AnalogInputs.IO.Count; ++i)
                {
                    if (AnalogInputs.IO[i].ValueReal != 0)
                    {
                        m_ScopeListAI[index].Index = 1 << AnalogInputs.IO[i].Prop.ID;
                        m_ScopeListAI[index].Name = AnalogInputs.IO[i].Name;
                        m_ScopeListAI[index].Selected = true;
                        ++index;
                    }
                }
            }
            #endregion

            int intWarmUpTime;
            _ChannelStatus tagChannelStatusCW = new _ChannelStatus();
            _ChannelStatusPID tagChannelStatusPID = new _ChannelStatusPID();
            // The CW status and the PID status of channel 0 are merged into one word. The warm-up
            // time comes from the PID status only.
            m_pCAMDeviceCtrl.GetChannelStatus(ref tagChannelStatusCW);
            ulong ulBD_STATUS_BITS = tagChannelStatusCW.ui64ChannelStatus;
            m_pCAMDeviceCtrl.GetChannelStatusPID(0, ref tagChannelStatusPID);
            ulBD_STATUS_BITS |= tagChannelStatusPID.ui64ChannelStatus;
            intWarmUpTime = tagChannelStatusPID.wTimeUnitlWarmUpSec;

            // For example, with the PSU bit set and 30 s left, the warm-up phase is true. With the
            // bit set and 0 s left, the instable phase is true. With the bit clear, both are
            // false.
            bool bLaserWarmUpPhase = ((ulBD_STATUS_BITS & m_culStatusLaserPsuEnabledBySwitch) != 0) && (intWarmUpTime > 0);
            bool bLaserOutputInstablePhase = ((ulBD_STATUS_BITS & m_culStatusLaserPsuEnabledBySwitch) != 0) && (intWarmUpTime == 0);
            bool bEnergySavingState = (ulBD_STATUS_BITS & m_culStatusLaserStandbyEnabled) != 0;
            bool bCycleTimeoutEnabled = ((ulBD_STATUS_BITS & m_culStatusCycleTimeoutEnabled) != 0);

            // Checks the scope list, then the digital slots, then the analog slots, and stops at
            // the first selected item.
            bool bScopeSelected = false;
            for (int i = 0; i < ScopeList.Count; ++i)
            {
                if (ScopeList[i].Selected)
                {
                    bScopeSelected = true;
                    break;
                }
            }
            if(!bScopeSelected)
            {
                for (int i = 0; i < m_ScopeListDI.Count; ++i)
                {
                    if (m_ScopeListDI[i].Selected)
                    {
                        bScopeSelected = true;
                        break;
                    }
                }
            }
            if (!bScopeSelected)
            {
                for (int i = 0; i < m_ScopeListAI.Count; ++i)
                {
                    if (m_ScopeListAI[i].Selected)
                    {
                        bScopeSelected = true;
                        break;
                    }
                }
            }
            if (bScopeSelected != m_boScopeSelected)
            {
                m_boScopeSelected = bScopeSelected;
                OnPropertyChanged("ScopeSelected");
            }

            // A change in warm-up state also re-raises Start, Stop and busy, so bound views
            // re-read them together.
            if(bLaserWarmUpPhase != m_boLaserWarmUpPhase)
            {
                m_boLaserWarmUpPhase = bLaserWarmUpPhase;

                OnPropertyChanged("StartAllowed");
                OnPropertyChanged("StopAllowed");
                OnPropertyChanged("LaserWarmUpPhase");
                OnPropertyChanged("ReadScopeValuesBusy");
            }
           
            if(intWarmUpTime != m_inLaserWarmUpTime)
            {
                m_inLaserWarmUpTime = intWarmUpTime;

                OnPropertyChanged("LaserWarmUpTime");
            }

            if(bLaserOutputInstablePhase != m_boLaserInstablePhase)
            {
                m_boLaserInstablePhase = bLaserOutputInstablePhase;

                OnPropertyChanged("LaserInstablePhase");
            }

            if (bEnergySavingState != m_boEnergySavingState)
            {
                m_boEnergySavingState = bEnergySavingState;

                OnPropertyChanged("IsEnergySavingState");
            }

            // IsAutoPowerOff follows the cycle-timeout bit, not the standby bit.
            if(bCycleTimeoutEnabled != m_boAutoPowerOff)
            {
                m_boAutoPowerOff = bCycleTimeoutEnabled;

                OnPropertyChanged("IsAutoPowerOff");
            }
        }

        public override void OnClosing()
        {
            // Closing the page runs the same stop and power restore as PageClosed.
            PageClosed();
        }
        
        public void PageOpened()
        {
            _ChannelStatusPID tagChannelStatusPID = new _ChannelStatusPID();
            // Pre-filled with the last known power. After the call, uiPowerSoll10Watt is read back
            // as the current desired power; for example, 123 becomes 12.3 W.
            tagChannelStatusPID.uiPowerSoll10Watt = (UInt32)(m_dbCurrentLaserPower*10.0);
            m_pCAMDeviceCtrl.GetChannelStatusPID(0, ref tagChannelStatusPID);

            m_dbCurrentLaserPower = tagChannelStatusPID.uiPowerSoll10Watt / 10.0;
            // Only the first open finds the -1 that the constructor set. It seeds Power1 with the
            // current power and Power2 with 80% of it; for example, 50 W gives 40 W. Later opens
            // keep the user's levels and only refresh m_dbCurrentLaserPower.
            if (Power1 == -1.0)
            {
                Power1 = m_dbCurrentLaserPower;
                Power2 = m_dbCurrentLaserPower * 0.8;

                SetYGraphScaling();
            }
        }

        /// <summary>
        /// Stops any run, then reads the merged status again. If neither cycle timeout nor standby
        /// is set, it writes back the power read in PageOpened, returning the desired power to its
        /// value at open.
        /// </summary>
        public void PageClosed()
        {
            StopScopeMeasurement();

            _ChannelStatus tagChannelStatusCW = new _ChannelStatus();
            m_pCAMDeviceCtrl.GetChannelStatus(ref tagChannelStatusCW);
            ulong ulBDStatusBits = tagChannelStatusCW.ui64ChannelStatus;
            _ChannelStatusPID tagChannelStatusPID = new _ChannelStatusPID();
            m_pCAMDeviceCtrl.GetChannelStatusPID(0, ref tagChannelStatusPID);
            ulBDStatusBits |= tagChannelStatusPID.ui64ChannelStatus;
            
            bool bCycleTimeoutEnabled = ((ulBDStatusBits & m_culStatusCycleTimeoutEnabled) != 0);
            bool bAutoLaserOffEnabled = ((ulBDStatusBits & m_culStatusLaserStandbyEnabled) != 0);

            if (!(bCycleTimeoutEnabled || bAutoLaserOffEnabled))
            {
                SetLaserPowerDesired(m_dbCurrentLaserPower);
            }
        }

        /// <summary>
        /// Rounds the highest of the current power, Power1 and Power2, plus 15, up past the next
        /// multiple of 50. For example, 80 gives (95/50=1)+1=2, so 100; 35 gives 50/50=1, so 100; 0
        /// gives 50. Both axis maxima are set, and the event is raised for the left one.
        /// </summary>
        void SetYGraphScaling()
        {
            int intMinAxisRunPowerDestinationPower = (int)Math.Floor((((((int)((Math.Max(Math.Max(m_dbCurrentLaserPower, Power1), Power2) + 15.0) / 50.0) + 1) * 50.0))));
            if (intMinAxisRunPowerDestinationPower != MaxAxisYValue)
            {
                MaxAxisYValueRight = MaxAxisYValue = intMinAxisRunPowerDestinationPower;

                OnPropertyChanged("MaxAxisYValue");
            }
        }

        /// <summary>
        /// Sends one channel parameter set with power mode 0. Watts become tenths of a watt,
        /// truncated; for example, 12.35 W becomes 123.
        /// </summary>
        void SetLaserPowerDesired(double u_dbPowerDesiredWatt)
        {
            this.m_dbCurrentDesiredLaserPower = u_dbPowerDesiredWatt;
            ChannelParamsManaged[] tagChannelParamsUpdate = new ChannelParamsManaged[1];

            tagChannelParamsUpdate[0] = new ChannelParamsManaged
            {
                byLaserPowerMode = Convert.ToByte(0),
                uiPower10Watt = (UInt32)(u_dbPowerDesiredWatt * 10.0)
            };

            m_pCAMDeviceCtrl.SetChannelParams_Managed(tagChannelParamsUpdate);
        }

        /// <summary>
        /// Empties every buffer and the line list, so the next batch builds the graph lines from
        /// scratch.
        /// </summary>
        void ReInitGraphArrays()
        {
            for (int i = 0; i < m_adbGraphValues.Count; ++i) m_adbGraphValues[i].Clear();

            GraphData.Clear();
        }

        /// <summary>
        /// Samples arrive interleaved, with one value per selected channel per row, in scope,
        /// digital, analog order. For example, two scope signals and one digital input with 6
        /// floats give two rows. GraphData is copied into a new collection that is assigned at the
        /// end.
        /// </summary>
        void SetDataToGraphArray(float[] u_aflScopeData)
        {
            int inArrayLength = u_aflScopeData.Length;
            if (inArrayLength == 0) return;

            ObservableCollection<ChartRequestInfo> newChartRequestInfo = new ObservableCollection<ChartRequestInfo>(GraphData);

            bool boEnableUpdateGUI = false;
            for (int i = 0; i < ScopeList.Count; ++i)
            {
                if (ScopeList[i].Selected)
                {
                    boEnableUpdateGUI = true;
                    break;
                }
            }
            for (int i = 0; i < m_ScopeListDI.Count; ++i)
            {
                if (m_ScopeListDI[i].Selected)
                {
                    boEnableUpdateGUI = true;
                    break;
                }
            }
            for (int i = 0; i < m_ScopeListAI.Count; ++i)
            {
                if (m_ScopeListAI[i].Selected)
                {
                    boEnableUpdateGUI = true;
                    break;
                }
            }

            // Also keeps the loop below from spinning, because with nothing selected inIndex would
            // never advance.
            if (!boEnableUpdateGUI) return;

            int inIndex = 0;
            // The array length must be a whole number of rows. A partial last row indexes past the
            // array, and the exception is caught and logged by the dispatched call in the worker.
            while (inIndex < inArrayLength)
            {
                // Scope signals.
                for (int i = 0; i < ScopeList.Count; ++i)
                {
                    if (ScopeList[i].Selected)
                    {
                        m_adbGraphValues[i].AddItem(u_aflScopeData[inIndex++]);
                    }
                }

                // Digital inputs.
                for (int i = 0; i < m_ScopeListDI.Count; ++i)
                {
                    if (m_ScopeListDI[i].Selected)
                    {
                        m_adbGraphValues[i + m_inDIStartIndex].AddItem(u_aflScopeData[inIndex++]);
                    }
                }

                // Analog inputs.
                for (int i = 0; i < m_ScopeListAI.Count; ++i)
                {
                    if (m_ScopeListAI[i].Selected)
                    {
                        m_adbGraphValues[i + m_inAIStartIndex].AddItem(u_aflScopeData[inIndex++]);
                    }
                }
            }

            // Builds one graph line per selected channel in the same order as the rows. Scope
            // lines use each item's colour, name and value limits, which are NaN from
            // InitScopeList.
            if (newChartRequestInfo.Count == 0)
            {   // First time.
                for (int i = 0; i < ScopeList.Count; ++i)
                {
                    if (ScopeList[i].Selected)
                    {
                        newChartRequestInfo.Add(new ChartRequestInfo(ScopeList[i].Color, 1, 1, m_adbGraphValues[i], EGraphLineType.GraphLineType_Polyline, ScopeList[i].Name, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, ScopeList[i].MinValue, ScopeList[i].MaxValue));
                    }
                }

                // Digital inputs.
                for (int i = 0; i < m_ScopeListDI.Count; ++i)
                {
                    if (m_ScopeListDI[i].Selected)
                    {
                        newChartRequestInfo.Add(new ChartRequestInfo(m_ScopeListDI[i].Color, 1, 1, m_adbGraphValues[i + m_inDIStartIndex], EGraphLineType.GraphLineType_Polyline, m_ScopeListDI[i].Name, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, m_ScopeListDI[i].MinValue, m_ScopeListDI[i].MaxValue));
                    }
                }

                // Analog inputs.
                for (int i = 0; i < m_ScopeListAI.Count; ++i)
                {
                    if (m_ScopeListAI[i].Selected)
                    {
                        newChartRequestInfo.Add(new ChartRequestInfo(m_ScopeListAI[i].Color, 1, 1, m_adbGraphValues[i + m_inAIStartIndex], EGraphLineType.GraphLineType_Polyline, m_ScopeListAI[i].Name, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, m_ScopeListAI[i].MinValue, m_ScopeListAI[i].MaxValue));
                    }
                }
            }
            else
            {
                // Later batches reassign Data by position. This matches only while the same set of
                // slots is selected as when the lines were built.
                int inIndexToBeUpdated = 0;

                // Scope signals.
                for (int i = 0; i < ScopeList.Count; ++i)
                {
                    if (ScopeList[i].Selected)
                    {
                        newChartRequestInfo[inIndexToBeUpdated++].Data = m_adbGraphValues[i];
                    }
                }

                // Digital inputs.
                for (int i = 0; i < m_ScopeListDI.Count; ++i)
                {
                    if (m_ScopeListDI[i].Selected)
                    {
                        newChartRequestInfo[inIndexToBeUpdated++].Data = m_adbGraphValues[i + m_inDIStartIndex];
                    }
                }

                // Analog inputs.
                for (int i = 0; i < m_ScopeListAI.Count; ++i)
                {
                    if (m_ScopeListAI[i].Selected)
                    {
                        newChartRequestInfo[inIndexToBeUpdated++].Data = m_adbGraphValues[i + m_inAIStartIndex];
                    }
                }
            }

            GraphData = newChartRequestInfo;

            // The first line's count sets the x-axis length.
            if (newChartRequestInfo.Count > 0)
            {
                if(MaxAxisXValue != newChartRequestInfo[0].Data.Count)
                {
                    MaxAxisXValue = newChartRequestInfo[0].Data.Count;
                    OnPropertyChanged("MaxAxisXValue");
                }
            }
        }

        private void InitScopeList()
        {
            // Enum.GetNames returns names sorted by value. The loop skips the first name and
            // treats the remaining ones as flags 1, 2, 4 and so on.
            string[] names = Enum.GetNames(typeof(DeviceCtrlSvrLib._EScopeSignals));
            int inScopeListLength = names.Length;

            List<ScopeListItem> scopeList = new List<ScopeListItem>();

            int inDisplayStacksize = (DisplayTime*1000)/SamplePeriod;
            for (int i = 1; i < inScopeListLength; ++i)
            {
                // Looks up the flag name for 2^(i-1); for example, i=3 looks up the name for 4.
                // The unit is appended, then everything up to and including the first '_' is
                // removed. A name without '_' is kept whole because IndexOf returns -1.
                string strLabelName = ((_EScopeSignals)Enum.Parse(typeof(_EScopeSignals), Convert.ToInt32(Math.Pow(2, i - 1)).ToString())).ToString();
                SolidColorBrush brColor;
                double dbMinValue = double.NaN;
                double dbMaxValue = double.NaN;
                switch (i)
                {
                    case 1: 
                        brColor = Brushes.Blue; 
                        strLabelName += " [W]";
                        break;
                    case 2: 
                        brColor = Brushes.Red; 
                        strLabelName += " [W]";
                        break;
                    case 3:
                        brColor = Brushes.Green;
                        strLabelName += " [%]";
                        break;
                    case 4: 
                        brColor = Brushes.Orange; 
                        strLabelName += " [°C]";
                        break;
                    case 5: brColor = Brushes.Magenta; break;
                    case 6: brColor = Brushes.Cyan; break;
                    case 7: brColor = Brushes.Brown; break;
                    default: brColor = Brushes.Black; break;
                }
                
                // Every scope signal starts selected, and its index is its flag value. Each one
                // gets a buffer at the same position in m_adbGraphValues.
                scopeList.Add(new ScopeListItem(strLabelName.Remove(0, strLabelName.IndexOf('_', 0) + 1), (int)Math.Pow(2, i - 1), true, brColor, dbMinValue, dbMaxValue));
                m_adbGraphValues.Add(new LimitedSizeObservableCollection<double>(inDisplayStacksize));
            }

            ScopeList = scopeList;

            // The digital block starts right after the scope signals, so a digital slot i uses
            // buffer i + m_inDIStartIndex.
            m_inDIStartIndex = scopeList.Count;
            for (int i = 0; i < m_cinMaxNrOfSelectableDIs; ++i)
            {
                string strLabelName = string.Empty;
                SolidColorBrush brColor;
                double dbMinValue = double.NaN;
                double dbMaxValue = double.NaN;
                switch (i)
                {
                    case 0: brColor = Brushes.Magenta; break;
                    case 1: brColor = Brushes.Cyan; break;
                    case 2: brColor = Brushes.DarkBlue; break;
                    case 3: brColor = Brushes.Salmon; break;
                    case 4: brColor = Brushes.BlueViolet; break;
                    case 5: brColor = Brushes.YellowGreen; break;
                    default: brColor = Brushes.Black; break;
                }

                // Digital slots start blank, with index 0 and unselected. Update or
                // SetScopeMeasurementParams fills them when inputs are checked.
                m_ScopeListDI.Add(new ScopeListItem(strLabelName, 0, false, brColor, dbMinValue, dbMaxValue));
                m_adbGraphValues.Add(new LimitedSizeObservableCollection<double>(inDisplayStacksize));
            }

            // The analog block follows the six digital buffers.
            m_inAIStartIndex = m_ScopeListDI.Count + m_inDIStartIndex;
            for (int i = 0; i < m_cinMaxNrOfSelectableAIs; ++i)
            {
                string strLabelName = string.Empty;
                SolidColorBrush brColor;
                double dbMinValue = double.NaN;
                double dbMaxValue = double.NaN;
                switch (i)
                {
                    case 0: brColor = Brushes.Firebrick; break;
                    case 1: brColor = Brushes.Gray; break;
                    case 2: brColor = Brushes.LimeGreen; break;
                    case 3: brColor = Brushes.DarkGoldenrod; break;
                    default: brColor = Brushes.Black; break;
                }

                m_ScopeListAI.Add(new ScopeListItem(strLabelName, 0, false, brColor, dbMinValue, dbMaxValue));
                m_adbGraphValues.Add(new LimitedSizeObservableCollection<double>(inDisplayStacksize));
            }
        }

        /// <summary>
        /// Builds the device request from the current selections and sends it. It returns false if
        /// no scope signal, digital input or analog input is selected, and StartScopeMeasurement
        /// then starts no worker. Even a request with nothing selected is still sent.
        /// </summary>
        private bool SetScopeMeasurementParams()
        {
            _SScopeMeasurement tagScopeMeasurementParam = new _SScopeMeasurement();

            for (int i = 0; i < ScopeList.Count; ++i)
            {
                if (ScopeList[i].Selected)
                {
                    tagScopeMeasurementParam.m_eSignals |= (_EScopeSignals)ScopeList[i].Index;
                }
            }

            for (int i = 0; i < m_ScopeListDI.Count; ++i)
            {
                m_ScopeListDI[i].Index = -1;
                m_ScopeListDI[i].Name = string.Empty;
                m_ScopeListDI[i].Selected = false;
            }

            if (ScopeInputsSelected)
            {
                // Inputs are sorted by ID before slots are assigned, so the slot order follows the
                // order of the ID bits in the mask.
                List<DisplayedIO> sortedDigitalInput = DigitalInputs.IO.OrderBy(x => x.Prop.ID).ToList();

                int index = 0;
                for (int i = 0; i < sortedDigitalInput.Count; ++i)
                {
                    if (sortedDigitalInput[i].ValueBool)
                    {
                        // The digital mask is 64-bit. For example, checked IDs 2 and 5 give 4 + 32
                        // = 36.
                        tagScopeMeasurementParam.m_qwDISignals |= 1UL << sortedDigitalInput[i].Prop.ID;
                        m_ScopeListDI[index].Index = 1 << sortedDigitalInput[i].Prop.ID;
                        m_ScopeListDI[index].Name = sortedDigitalInput[i].Name;
                        m_ScopeListDI[index].Selected = true;
                        ++index;
                    }
                }
            }

            for (int i = 0; i < m_ScopeListAI.Count; ++i)
            {
                m_ScopeListAI[i].Index = -1;
                m_ScopeListAI[i].Name = string.Empty;
                m_ScopeListAI[i].Selected = false;
            }

            if (ScopeInputsSelected)
            {
                List<DisplayedIO> sortedAnalogInput = AnalogInputs.IO.OrderBy(x => x.Prop.ID).ToList();

                int index = 0;
                for (int i = 0; i < sortedAnalogInput.Count; ++i)
                {
                    if (sortedAnalogInput[i].ValueReal != 0)
                    {
                        // The analog mask is 32-bit and built the same way from inputs with a
                        // non-zero value.
                        tagScopeMeasurementParam.m_dwAISignals |= 1U << sortedAnalogInput[i].Prop.ID;
                        m_ScopeListAI[index].Index = 1 << sortedAnalogInput[i].Prop.ID;
                        m_ScopeListAI[index].Name = sortedAnalogInput[i].Name;
                        m_ScopeListAI[index].Selected = true;
                        ++index;
                    }
                }
            }

            // Cast to UInt16. The sample period also sets the buffer capacity, so the device rate
            // and the graph length stay matched.
            tagScopeMeasurementParam.m_wSamplePeriodMS = (UInt16)SamplePeriod;

            if(UseWaveGenerator)
            {
                tagScopeMeasurementParam.m_wDesiredLaserPower1_Watt10 = (UInt16)(Power1 * 10);
                tagScopeMeasurementParam.m_wDesiredLaserPower2_Watt10 = (UInt16)(Power2 * 10);
                tagScopeMeasurementParam.m_wDesiredValuePeriodMS = (UInt16)Duration;
            }
            m_pCAMDeviceCtrl.SetScopeMeasurement(ref tagScopeMeasurementParam);

            return ((tagScopeMeasurementParam.m_eSignals != 0) || (tagScopeMeasurementParam.m_qwDISignals != 0) || (tagScopeMeasurementParam.m_dwAISignals != 0));
        }
        
        private void StartScopeMeasurement()
        {
            // Stopping first clears the device selection and cancels a running worker, so two runs
            // never overlap.
            StopScopeMeasurement();

            // The worker and its handlers are created once and reused for every later run.
            if (m_bgWorkerReadScopeValues == null)
            {
                m_bgWorkerReadScopeValues = new BackgroundWorker();
                m_bgWorkerReadScopeValues.WorkerSupportsCancellation = true;
                m_bgWorkerReadScopeValues.DoWork += new DoWorkEventHandler(BgWorkerReadScopeValuesDoWork);
                m_bgWorkerReadScopeValues.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorkerReadScopeValuesCompleted);
            }

            if (SetScopeMeasurementParams())
            {
                // Clears the buffers before the worker starts, so its first batch takes the
                // first-time branch.
                ReInitGraphArrays();

                // Resetting before RunWorkerAsync makes a later Stop wait for this run, not for
                // the signal left by the previous one.
                m_ResetEventReadScopeValues.Reset();
                m_bgWorkerReadScopeValues.RunWorkerAsync();
            }

            OnPropertyChanged("StartAllowed");
            OnPropertyChanged("StopAllowed");
            OnPropertyChanged("ReadScopeValuesBusy");
        }

        /// <summary>
        /// Sends an empty selection to the device, then cancels the worker. It blocks the calling
        /// thread until the worker signals that its loop has ended. If the worker is not busy,
        /// there is no wait.
        /// </summary>
        private void StopScopeMeasurement()
        {
            _SScopeMeasurement tagScopeMeasurementParam = new _SScopeMeasurement();
            tagScopeMeasurementParam.m_eSignals = DeviceCtrlSvrLib._EScopeSignals.ScopeSignal_None;
            tagScopeMeasurementParam.m_qwDISignals = 0;
            tagScopeMeasurementParam.m_dwAISignals = 0;
            m_pCAMDeviceCtrl.SetScopeMeasurement(ref tagScopeMeasurementParam);

            if (m_bgWorkerReadScopeValues != null)
            {
                if (m_bgWorkerReadScopeValues.IsBusy)
                {
                    m_bgWorkerReadScopeValues.CancelAsync();
                    System.Threading.Thread.Sleep(200);
                    m_ResetEventReadScopeValues.WaitOne();
                }
            }

            OnPropertyChanged("StartAllowed");
            OnPropertyChanged("StopAllowed");
            OnPropertyChanged("ReadScopeValuesBusy");
        }

        private void InitIOItems(bool u_boDisplayNames)
        {
            // For a device in range, the per-device name table is chosen by offset from
            // FirstDeviceID; FirstDeviceID itself uses entry 0. Otherwise the plain Prop table is
            // used.
            DigitalInputs = new DisplayedIOList(u_boDisplayNames ? DI.PropNamesPerDevice[m_eCurrentDeviceID - PLCIOVM.FirstDeviceID] : DI.Prop , m_boIsSafetyPLCPresent);
            // The snapshots start as copies, so the first Update finds no changes.
            m_LastDigitalInputs = new DisplayedIOList(DigitalInputs, m_boIsSafetyPLCPresent);
            AnalogInputs = new DisplayedIOList(u_boDisplayNames ? AI.PropNamesPerDevice[m_eCurrentDeviceID - PLCIOVM.FirstDeviceID] : AI.Prop, m_boIsSafetyPLCPresent);
            m_LastAnalogInputs = new DisplayedIOList(AnalogInputs, m_boIsSafetyPLCPresent);
        }

        private void BgWorkerReadScopeValuesDoWork(object sender, DoWorkEventArgs e)
        {
            // A DoWork event cancelled here still has a worker whose CancellationPending stays
            // true, which the posted lambda also checks.
            BackgroundWorker worker = (BackgroundWorker)sender;

            try
            {
                // Polls the device about once per second and hands each batch to the UI thread
                // without waiting for it, because StopScopeMeasurement blocks the UI thread until
                // this loop ends. A batch still queued when Stop runs sees the cancellation and is
                // dropped. Cancellation is checked after every blocking step, so Stop is not
                // delayed by a stale batch.
                while (!worker.CancellationPending)
                {
                    float[] aflScopeData;
                    // Blocks until the device returns data. The one-second sleep comes on top of
                    // this call, so each cycle lasts at least a second.
                    m_pCAMDeviceCtrl.GetScopeMeasurementData(out aflScopeData);

                    if (worker.CancellationPending) break;

                    // Exceptions inside the posted call are logged there and never reach this
                    // loop.
                    m_UIThreadDispatcher.InvokeAsync(() =>
                        {
                            try
                            {
                                if (!worker.CancellationPending) SetDataToGraphArray(aflScopeData);
                            }
                            catch(Exception ee)
                            {
                                ArionGlobals.LOGFORBASE(string.Format("BGWorker thread - SetDataToGraphArray excepted with exception {0} ", ee));
                            }
                        }
                    );

                    if (worker.CancellationPending) break;

                    System.Threading.Thread.Sleep(1000);
                }

                // Signals StopScopeMeasurement that the loop has ended. Marking the result
                // cancelled keeps the completion handler from showing a dialog.
                m_ResetEventReadScopeValues.Set();

                e.Cancel = true;
            }
            catch (Exception ee)
            {
                // The event is set on failure too, so a Stop waiting on it does not hang. The
                // exception goes into Result for the completion handler.
                m_ResetEventReadScopeValues.Set();

                ArionGlobals.LOGFORBASE(string.Format("BGWorker thread was {0}cancelled - Thread has excepted with exception {1}", worker.CancellationPending ? "" : "NOT ", ee));

                e.Result = ee;
            }
        }

        /// <summary>
        /// Shows an error dialog only for a run that ended with an exception and was not cancelled.
        /// In every case it refreshes the button states, because IsBusy is now false.
        /// </summary>
        private void BgWorkerReadScopeValuesCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!e.Cancelled && e.Result is Exception)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException((Exception)e.Result));
            }

            OnPropertyChanged("StartAllowed");
            OnPropertyChanged("StopAllowed");
            OnPropertyChanged("ReadScopeValuesBusy");
        }
    }
}
