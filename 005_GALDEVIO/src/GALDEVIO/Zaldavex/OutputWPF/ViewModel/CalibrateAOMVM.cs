/*
 * View model for the AOM calibration wizard page. It sweeps the RF value through 4096 steps on the
 * device's output head, records one reading per step into a rising (on) curve, a falling (off)
 * curve or both, and derives a smoothed, non-decreasing average curve that Save writes back to the
 * device. Sweeps run on the UI thread through DispatcherTimers: StartMeasure starts a one-second
 * warm-up countdown in PreDelayTimer, which then starts a chain of one-shot DelayTimer ticks that
 * each call GetValueFromAOM once. When the counter runs out, MeasureFinished closes the shutter
 * and, for calibration runs, CalcCurve builds the average curve and MarkingX. PageClosed stops a
 * running sweep and can offer to save an unsaved result.
 */
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using CAMDeviceLib;
using CAMInterOpLib;
using TextMgrLib;
using RegistryModuleLib;
using _EEmulationMode = RegistryModuleLib._EEmulationMode;
using _EBlowUpMode = CAMDeviceLib._EBlowUpMode;


namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Klasse für CalibrateAOMVM
    /// </summary>
    public class CalibrateAOMVM : AOMWizardPageBaseVM
    {
        #region Konstanten
        /// <summary>
        /// Number of points per curve and of RF steps per sweep. Every curve collection holds this
        /// many entries, indexed 0 to 4095, and a sweep counts m_uiNrOfSampleMeasures down from
        /// 4095. CalcCurve hard-codes the indices 4091 to 4095, so that code must change together
        /// with this value.
        /// </summary>
        private const uint cuiMaxPower = 4096;
        /// <summary>
        /// Emulated devices use 1 second instead (see StartMeasure).
        /// </summary>
        private const uint cuiPreDelayTimeSec = 20; //Wartezeit in Sekunden vor dem eigentlichen Messen
        private const uint cuiMinSaveableDelayTimeBoth = 100; //Minimum der Pausenzeit in msek für Messung in beide Richtungen
        /// <summary>
        /// With the 100 above this is 200 ms. PageClosed only offers saving a single-direction run
        /// whose delay reached this value.
        /// </summary>
        private const uint cuiMinSaveableDelayTime = 2 * cuiMinSaveableDelayTimeBoth; //Minimum der Pausenzeit in msek für Messung in eine Richtung
        /// <summary>
        /// Shortest step delay that fast measurement ramps down to. The reduction is MeasureDelay
        /// minus this value, floored at 0. Init also uses its value 50 as the rounding remainder
        /// when it proposes m_uiMaxPower.
        /// </summary>
        private const int c_inFastMeasurementDelayTimeMsec = 50;
        private const int c_inFastMeasurementStartPercentage = 25;
        private const int c_inFastMeasurementReductionPercentage = 25;
        #endregion


        #region Member Variablen
        /// <summary>
        /// Set by MeasureFinished. While it is true, Init keeps the recorded curves instead of
        /// clearing them.
        /// </summary>
        private bool m_boMeasurementReady; //Messung fertig?

        /// <summary>
        /// True letzte Messung wurde abgespeichert
        /// </summary>
        protected bool m_boLastMeasurementSaved;
        /// <summary>
        /// Timer
        /// </summary>
        protected DispatcherTimer m_Timer;
        /// <summary>
        /// Timer für die PreDelayZeit
        /// </summary>
        protected DispatcherTimer m_PreDelayTimer;
        /// <summary>
        /// Member für die Aktuelle höchst Laserleistung
        /// </summary>
        protected uint m_uiMaxPower; //Aktuelle höchste Laserleistung
        /// <summary>
        /// Anzahl der Userstützstellen
        /// </summary>
        protected uint m_uiNrOfSampleMeasures; //Anzahl der Samplemeasures
        /// <summary>
        /// MeasureModeForDevice
        /// </summary>
        protected int m_inMeasureModeForDevice;
        /// <summary>
        /// Aktuell etwas zu messen?
        /// </summary>
        protected bool m_boDoMeasure; //Aktuell etwas zu messen ?
        /// <summary>
        /// Aktuell im PreDelay?
        /// </summary>
        protected bool m_boPreDoMeasure; //Aktuell im Predelay ?
        /// <summary>
        /// Pausenzeit bei der letzten Messung
        /// </summary>
        protected uint m_uiDelayTimeOfLastMeasurement;// Pausenzeit bei der letzten Messung
        /// <summary>
        /// Min-Zeit vor der Messung
        /// </summary>
        protected uint m_uiPreDelayTimeSec; //Min Zeit vor der Messung
        /// <summary>
        /// Member für den Sensor Wert
        /// </summary>
        protected uint m_uiSensorValue;
        /// <summary>
        /// Member für den Leistungswert
        /// </summary>
        protected double m_dbPowerToSensorValue;
        /// <summary>
        /// Sensor reading at zero power, read in Init. GetValueFromAOM subtracts it from each
        /// reading and stores 0 for readings at or below it.
        /// </summary>
        protected uint m_uiSensorOffset;
        /// <summary>
        /// Member für die On-Kurve
        /// </summary>
        protected ObservableCollection<double> m_adbOnArray;
        /// <summary>
        /// Member für die Off-Kurve
        /// </summary>
        protected ObservableCollection<double> m_adbOffArray;

        /// <summary>
        /// Member für die Leistung -On-Kurve
        /// </summary>
        protected ObservableCollection<double> m_adbOnLaserPowerArray;
        /// <summary>
        /// Member für die Leistung  Off-Kurve
        /// </summary>
        protected ObservableCollection<double> m_adbOffLaserPowerArray;
        /// <summary>
        /// Member für die Delaytimebeschreibung
        /// </summary>
        private string m_strDelayTimeDescription;

        /// <summary>
        /// Member für Messung läuft
        /// </summary>
        protected bool m_boDuringMeasurement; //Messung, kommunikation mit AOM läuft
        /// <summary>
        /// Member für Wartezeit
        /// </summary>
        protected uint m_uiDelayMSec; //Wartezeit
        /// <summary>
        /// Member für die MessMode
        /// </summary>
        protected int m_inMeasureMode; //Modus
        /// <summary>
        /// Member für FastMeasurement
        /// </summary>
        protected bool m_boFastMeasurement;

        /// <summary>
        /// Sensorvalues
        /// </summary>
        protected ObservableCollection<double> m_dbSensorValues;
        /// <summary>
        /// Index where the computed curve last rises, shown as a marker. -1 means no marker.
        /// </summary>
        private double m_dbMarkingX;

        /// <summary>
        /// Taken from the device-name output of ManageLSU2: any nonzero value counts as attached.
        /// </summary>
        private bool m_boIsLSU2Attached;

        #region Commands
        /// <summary>
        /// Both commands are created lazily by their properties.
        /// </summary>
        private RelayCommand m_StartMeasureCommand;
        private RelayCommand m_SaveCommand;
        #endregion

        /// <summary>
        /// Last Used Delay Time
        /// </summary>
        private int m_inLastUsedDelayTime;
        /// <summary>
        /// In fast mode, the number of milliseconds the step delay may drop below MeasureDelay:
        /// MeasureDelay - 50, never below 0. It is 0 when FastMeasurement is off.
        /// </summary>
        private int m_inDelayTimeReduction;
        /// <summary>
        /// Number of steps over which the delay ramps between full and reduced. It is ten steps per
        /// millisecond of reduction, capped at 1024.
        /// </summary>
        private int m_inNrOfSamplesDuringDelayTimeManipulation;
        /// <summary>
        /// Rising sweep: steps with a counter below this value, which means RF above 1024, get a
        /// shortened delay.
        /// </summary>
        private int m_inFasterMeasurementSampleNrForRaising;
        /// <summary>
        /// Falling sweep: steps with a counter above this value, which means RF above 1024, get a
        /// shortened delay.
        /// </summary>
        private int m_inFasterMeasurementSampleNrForFalling;
        #endregion

        #region Konstruktor
        /// <summary>
        /// Konstruktor
        /// </summary>
        public CalibrateAOMVM(uint u_uiChannelNr, DeviceSettingsVM u_DeviceSettingsVM, ICAMDevice u_pCAMDevice)
            : base(u_uiChannelNr, u_DeviceSettingsVM, u_pCAMDevice)
        {
            // Default until Init derives a proposal from the retainer fixing parameters.
            m_uiMaxPower = 500;
            m_uiNrOfSampleMeasures = cuiMaxPower - 1;
            // The curves are allocated at full length so GetValueFromAOM and CalcCurve can write
            // by index. These four collections are only ever written by index and never resized.
            m_adbOnArray = new ObservableCollection<double>(new double[cuiMaxPower]);
            m_adbOffArray = new ObservableCollection<double>(new double[cuiMaxPower]);
            m_adbOnLaserPowerArray = new ObservableCollection<double>(new double[cuiMaxPower]);
            m_adbOffLaserPowerArray = new ObservableCollection<double>(new double[cuiMaxPower]);
            // Default delay of 200 ms, the minimum PageClosed accepts for saving a
            // single-direction run.
            m_uiDelayMSec = cuiMinSaveableDelayTime;
            // Both directions by default. The field is set directly: the MeasureMode setter
            // indexes graph entry 0, which doesn't exist yet because SensorGraphData is still
            // empty.
            m_inMeasureMode = 2;
            m_dbSensorValues = new ObservableCollection<double>();
            m_SensorGraphData = new ObservableCollection<ChartRequestInfo>();
            m_dbMarkingX = -1;
            OnlyVerify = false;
            m_ePageNr = EAOMPage.AOMPage_CalibrateAOM;

            double dPower = 0;
            sbyte cDeviceName = 0;
            // ManageLSU2 is called with 0 and reports the attached device through cDeviceName.
            // PageOpened repeats this query.
            m_pCAMDevice.ManageLSU2(ref cDeviceName, 0, ref dPower);
            IsLSU2Attached = Convert.ToBoolean(cDeviceName);
        }
        #endregion

        /// <summary>
        /// Delaytimevisibility
        /// </summary>
        public Visibility DelayTimeVisibility
        {
            get
            {
                // Visible only while a measurement runs and there is text. Clearing
                // DelayTimeDescription or ending the measurement hides it, and both setters raise
                // the change for this property.
                if ((!string.IsNullOrEmpty(m_strDelayTimeDescription)) && (this.DuringMeasurement))
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Eigenschsaft um eine Beschreibung für die Delaytime zu setzen
        /// </summary>
        public string DelayTimeDescription
        {
            set
            {
                if (m_strDelayTimeDescription != value)
                {
                    m_strDelayTimeDescription = value;
                    OnPropertyChanged("DelayTimeDescription");
                    // The visibility depends on this text, so its change is raised as well.
                    OnPropertyChanged("DelayTimeVisibility");
                }
            }
            get
            {
                return m_strDelayTimeDescription;
            }
        }

        /// <summary>
        /// Eigenschaft für die Messung 
        /// </summary>
        public bool DuringMeasurement
        {
            set
            {
                if (m_boDuringMeasurement != value)
                {
                    m_boDuringMeasurement = value;
                    OnPropertyChanged("DuringMeasurement");
                    OnPropertyChanged("DelayTimeVisibility");
                    // IsBusy returns this flag, so its change is raised too.
                    OnPropertyChanged("IsBusy");
                    // Queued on the current dispatcher so that WPF queries the commands'
                    // CanExecute again after the flag has changed.
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
                    // Tells the settings view model that properties relevant to moving between
                    // wizard pages have changed.
                    m_DeviceSettingsVM.PropertiesForCanMoveToPageChanged();
                }
            }
            get
            {
                return m_boDuringMeasurement;
            }
        }
        /// <summary>
        /// Eigenschaft für nur verifizieren
        /// </summary>
        public bool OnlyVerify { get; set; }

        /// <summary>
        /// Eigenschaft für die Wartezeit
        /// </summary>
        public uint MeasureDelay
        {
            // Step delay in milliseconds for DelayTimer. A non-fast run uses the value recorded at
            // its start (m_inLastUsedDelayTime), so changing this property during such a run
            // doesn't change its steps. Fast mode reads it on every step.
            set
            {
                if (m_uiDelayMSec != value)
                {
                    m_uiDelayMSec = value;
                    OnPropertyChanged("MeasureDelay");
                }
            }
            get
            {
                return m_uiDelayMSec;
            }
        }

        /// <summary>
        /// 0 sweeps only the rising (on) curve, 1 only the falling (off) curve, and 2 both, rising
        /// first. A new value zeroes the affected curves and rebuilds the chart entries after the
        /// average curve: entry 1 holds the rising curve in modes 0 and 2 and the falling curve in
        /// mode 1, and entry 2 holds the falling curve in mode 2. Entry 0 must already exist; Init
        /// creates it.
        /// </summary>
        public int MeasureMode
        {
            set
            {
                if (m_inMeasureMode != value)
                {
                    m_inMeasureMode = value;
                    OnPropertyChanged("MeasureMode");
                    //Die Kurve die auch immer existiert und nicht aus der Userkurve ist immer löschen
                    while (SensorGraphData.Count > 1)
                    {
                        // This also drops the power curves that GetValueFromAOM appended, because
                        // they sit past index 0.
                        m_SensorGraphData.RemoveAt(1);
                    }

                    // A copy is edited and then assigned, so the SensorGraphData setter raises a
                    // change and the chart reloads.
                    ObservableCollection<ChartRequestInfo> adbSensorGraphDataTmp = new ObservableCollection<ChartRequestInfo>(SensorGraphData);

                    adbSensorGraphDataTmp[0].GraphMode = _ERasterGraphMode.RasterGraphMode_Normal;

                    if ((m_inMeasureMode == 0) || (m_inMeasureMode == 2))
                    {
                        for (int i=0;i<(int)cuiMaxPower;++i)
                        {
                            m_adbOnArray[i] = 0.0;
                        }

                        adbSensorGraphDataTmp.Add(new ChartRequestInfo(Brushes.Green, 1.0, 1.0, m_adbOnArray, EGraphLineType.GraphLineType_Polyline, OnlyVerify ? Resources.Strings.RaisingEdgeW : Resources.Strings.RaisingEdge, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN));
                    }

                    if ((m_inMeasureMode == 1) || (m_inMeasureMode == 2))
                    {
                        for (int i = 0; i < (int)cuiMaxPower; ++i)
                        {
                            m_adbOffArray[i] = 0.0;
                        }

                        adbSensorGraphDataTmp.Add(new ChartRequestInfo(Brushes.Red, 1.0, 1.0, m_adbOffArray, EGraphLineType.GraphLineType_Polyline, OnlyVerify ? Resources.Strings.FallingEdgeW : Resources.Strings.FallingEdge, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN));
                    }

                    SensorGraphData = adbSensorGraphDataTmp;

                    // The device sweeps only in direction 0 or 1. Mode 2 starts with the rising
                    // sweep, and DelayTimer switches to direction 1 afterwards.
                    m_inMeasureModeForDevice = ((m_inMeasureMode == 2) ? 0 : m_inMeasureMode);
                } 
            }
            get
            {
                return m_inMeasureMode;
            }
        }

        /// <summary>
        /// Eigenschaft für die Messung abgeschlossen
        /// </summary>
        public bool MeasurementReady
        {
            set
            {
                if (m_boMeasurementReady != value)
                {
                    m_boMeasurementReady = value;
                    OnPropertyChanged("MeasurementReady");
                    System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(new Action(CommandManager.InvalidateRequerySuggested));
                    m_DeviceSettingsVM.PropertiesForCanMoveToPageChanged();
                }
            }
            get
            {
                return m_boMeasurementReady;
            }
        }

        /// <summary>
        /// Eigenschaft für die schnelle Messung
        /// </summary>
        public bool FastMeasurement
        {
            set
            {
                if (m_boFastMeasurement != value)
                {
                    m_boFastMeasurement = value;
                    OnPropertyChanged("FastMeasurement");
                }
            }
            get
            {
                return m_boFastMeasurement;
            }
        }

        /// <summary>
        /// Raises a change on every assignment, even when the reference is the same. Callers
        /// therefore always assign a freshly edited copy.
        /// </summary>
        public ObservableCollection<ChartRequestInfo> SensorGraphData
        {
            set
            {
                m_SensorGraphData = value;
                OnPropertyChanged("SensorGraphData");
            }
            get
            {
                return m_SensorGraphData;
            }
        }

        public double MarkingX
        {
            set
            {
                if (m_dbMarkingX != value)
                {
                    m_dbMarkingX = value;
                    OnPropertyChanged("MarkingX");
                }
            }
            get
            {
                return m_dbMarkingX;
            }
        }

        /// <summary>
        /// When true, GetValueFromAOM takes each reading from the power reported by the device
        /// instead of the raw sensor value.
        /// </summary>
        public bool IsLSU2Attached
        {
            get { return m_boIsLSU2Attached; }
            protected set 
            {
                if (m_boIsLSU2Attached != value)
                {
                    m_boIsLSU2Attached = value;
                    OnPropertyChanged("IsLSU2Attached");
                }
            }
        }

        #region Commands
        /// <summary>
        /// Command für das Messstarten
        /// </summary>
        public ICommand StartMeasureCommand
        {
            get
            {
                if (m_StartMeasureCommand == null)
                {
                    m_StartMeasureCommand = new RelayCommand (StartMeasure);
                }

                return m_StartMeasureCommand;
            }
        }

        /// <summary>
        /// Works as a toggle. When idle, it prepares the curves, asks for shutter confirmation
        /// where needed and starts the warm-up countdown. When a countdown or sweep is running, it
        /// cancels it, stops both timers and closes the shutter. Any exception closes the shutter,
        /// ends the measurement and shows an error dialog.
        /// </summary>
        private void StartMeasure()
        {
            try
            {
                if (!m_boDoMeasure && !m_boPreDoMeasure)
                {
                    // Kept for PageClosed, which only offers saving when this delay reached the
                    // minimum.
                    m_uiDelayTimeOfLastMeasurement = this.MeasureDelay;
                    // Used as the delay for every step of a non-fast run, and as the delay that
                    // starts the falling half in mode 2.
                    m_inLastUsedDelayTime = (int)this.MeasureDelay;

                    if (FastMeasurement)
                    {
                        // Example with MeasureDelay 200: the reduction is 150 ms and the ramp
                        // length is min(1500, 1024) = 1024 steps, so the delay slides between 200
                        // and 50 ms. With MeasureDelay 50 or less the reduction is 0, and every
                        // step keeps MeasureDelay.
                        m_inDelayTimeReduction = Math.Max((int)this.MeasureDelay - c_inFastMeasurementDelayTimeMsec, 0);
                        m_inNrOfSamplesDuringDelayTimeManipulation = Math.Min(m_inDelayTimeReduction * 10, 1024);
                        // These thresholds are step-counter values; DelayTimer shows how they map
                        // to RF.
                        m_inFasterMeasurementSampleNrForRaising = 3 * 1024;
                        m_inFasterMeasurementSampleNrForFalling = 1 * 1024;
                    }
                    else
                    {
                        m_inDelayTimeReduction = 0;
                        m_inNrOfSamplesDuringDelayTimeManipulation = 0;
                        m_inFasterMeasurementSampleNrForRaising = 0;
                        m_inFasterMeasurementSampleNrForFalling = 0;
                    }
                    
                    // From here on, a second StartMeasure call takes the cancel branch.
                    m_boPreDoMeasure = true;

                    m_uiNrOfSampleMeasures = cuiMaxPower - 1;

                    _EEmulationMode eEmulationMode;
                    IGeneralSettings pGS = null;
                    try
                    {
                        ArionGlobals.DllGetArionRegistry(ref pGS, false);
                        (pGS as ICAMSettings).GetEmulationMode(out eEmulationMode);
                    }
                    finally
                    {
                        // The registry COM reference is released in finally, even when the query
                        // throws.
                        if (pGS != null)
                        {
                            Marshal.ReleaseComObject(pGS);
                        }
                    }
                    DuringMeasurement = true;

                    // A copy is edited and then assigned, so the chart receives a change
                    // notification.
                    ObservableCollection<ChartRequestInfo> adbSensorGraphDataTmp = new ObservableCollection<ChartRequestInfo>(SensorGraphData);

                    adbSensorGraphDataTmp[0].GraphMode = _ERasterGraphMode.RasterGraphMode_Normal;

                    // Only a calibration run resets the average curve. In verify mode,
                    // m_dbSensorValues and entry 0 keep their current contents, and those are what
                    // Save writes in that mode.
                    if (!OnlyVerify)
                    {
                        m_dbSensorValues.Clear();
                        for (uint i = 0; i < cuiMaxPower; ++i)
                        {
                            // double.MinValue marks points that have not been measured yet.
                            m_dbSensorValues.Add(double.MinValue);
                        }

                        adbSensorGraphDataTmp[0] = new ChartRequestInfo(Brushes.Blue, 2.0, 1.0, m_dbSensorValues, EGraphLineType.GraphLineType_Polyline, Resources.Strings.AverageCurve, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN);
                    }

                    if ((m_inMeasureMode == 0) || (m_inMeasureMode == 2))
                    {
                        for (int i = 0; i < (int)cuiMaxPower; ++i)
                        {
                            m_adbOnArray[i] = double.MinValue;
                        }

                        // Entry 1 must already exist, and in mode 2 entry 2 as well. Init or the
                        // MeasureMode setter creates them.
                        adbSensorGraphDataTmp[1] = new ChartRequestInfo(Brushes.Green, 1.0, 1.0, m_adbOnArray, EGraphLineType.GraphLineType_Polyline, OnlyVerify ? Resources.Strings.RaisingEdgeW : Resources.Strings.RaisingEdge, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN);
                    }

                    if ((m_inMeasureMode == 1) || (m_inMeasureMode == 2))
                    {
                        for (int i = 0; i < (int)cuiMaxPower; ++i)
                        {
                            m_adbOffArray[i] = double.MinValue;
                        }
                        // The falling curve sits at entry 2 when both directions run, and at entry
                        // 1 otherwise.
                        adbSensorGraphDataTmp[(m_inMeasureMode == 2)?2:1] = new ChartRequestInfo(Brushes.Red, 1.0, 1.0, m_adbOffArray, EGraphLineType.GraphLineType_Polyline, OnlyVerify ? Resources.Strings.FallingEdgeW : Resources.Strings.FallingEdge, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN);
                    }

                    for (int i = 0; i < (int)cuiMaxPower; ++i)
                    {
                        m_adbOnLaserPowerArray[i] = double.MinValue;
                        m_adbOffLaserPowerArray[i] = double.MinValue;
                    }

                    SensorGraphData = adbSensorGraphDataTmp;

                    // The falling-only sweep asks for shutter confirmation and opens the shutter
                    // before the warm-up. The other modes ask in PreDelayTimer once the countdown
                    // has ended.
                    if (m_inMeasureMode == 1)
                    {
                        String strMessage = GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.IDS_AOMSHUTTEROPEN;

                        ZaldavexTextMgr.ShowCustomDialog(GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.IDS_AOMSHUTTEROPENTITLE, strMessage, 52);

                        // Any answer other than yes cancels before the device is touched. All
                        // three flags are reset, so the next call starts a new run.
                        if (ZaldavexTextMgr.GetResult() != (int)ZaldavexTextMgr.EDialogResult.DR_YES)
                        {
                            m_boDoMeasure = false;
                            m_boPreDoMeasure = false;
                            DuringMeasurement = false;
                            return;
                        }
                        // The shutter is opened only on devices that implement IModulatedLaser.
                        if(m_pCAMDevice is IModulatedLaser)
                            ((IModulatedLaser)m_pCAMDevice).SetShutter(Convert.ToSByte(true));

                    }

                    // Initial call that sends RF 0 in the current verify or calibrate mode before
                    // the warm-up.
                    GetValueFromAOM(true, false, false);

                    // Each run gets a new timer that ticks once per second. PreDelayTimer counts
                    // m_uiPreDelayTimeSec down and then starts the sweep.
                    m_PreDelayTimer = new DispatcherTimer();
                    m_PreDelayTimer.Tick += PreDelayTimer;
                    m_PreDelayTimer.Interval = new TimeSpan(0, 0, 0, 1);
                    m_PreDelayTimer.Stop();
                    m_PreDelayTimer.Start();

                    // Emulated devices wait 1 second instead of 20.
                    m_uiPreDelayTimeSec = m_DeviceSettingsVM.DeviceEmulation != 0 ? 1 : cuiPreDelayTimeSec;

                    String strErrorPreDelayString = ((this.MeasureMode == 1) ? GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.IDS_AOMPREDELAYTEXTFALLINGDOWN : GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.IDS_AOMPREDELAYTEXT);
                    // The format string receives the number of seconds left.
                    DelayTimeDescription = String.Format(strErrorPreDelayString, m_uiPreDelayTimeSec);
                }
                else
                {
                    // Cancel path. Both timers are stopped and dropped, so no later tick can
                    // continue the sweep.
                    if (m_PreDelayTimer != null)
                    {
                        m_PreDelayTimer.Stop();
                    }
                    m_PreDelayTimer = null;
                    if (m_Timer != null)
                    {
                        m_Timer.Stop();
                    }
                    m_Timer = null;

                    m_boDoMeasure = false;
                    m_boPreDoMeasure = false;
                    m_uiNrOfSampleMeasures = cuiMaxPower - 1;
                    // uint.MaxValue means no countdown or progress value has been shown.
                    // GetValueFromAOM compares against it to decide when to update the text.
                    m_uiPreDelayTimeSec = uint.MaxValue;
                    DelayTimeDescription = "";
                    DuringMeasurement = false;

                    CloseShutter();

                    // Restores the starting direction. This matters when a mode-2 run is cancelled
                    // during its falling half.
                    m_inMeasureModeForDevice = ((m_inMeasureMode == 2) ? 0 : m_inMeasureMode);
                }
            }
            catch (Exception ex)
            {
                // Closes the shutter so a failure doesn't leave it open.
                CloseShutter();
                DuringMeasurement = false;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));

            }

        }
        

        /// <summary>
        /// Command für das Speichern
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                if(m_SaveCommand == null)
                {
                    m_SaveCommand = new RelayCommand(Save);
                }

                return m_SaveCommand;
            }
        }

        
        /// <summary>
        /// Methode die man zum Messung abspeichern ausführen muss
        /// </summary>
        private void Save()
        {
            // Writes the current average curve to the output head. The channel is addressed as
            // m_uiChannelNr - 1 because the device index is zero-based. Verify mode uses
            // SetAOMCalibrationCurve and leaves the saved flag and the marker alone. A calibration
            // run uses SetAOMCalibrationCurveFx_To_Fy, recomputes MarkingX from the same values
            // and marks the result as saved, so PageClosed won't ask again.
            if (OnlyVerify)
            {
                uint[] adwValues = new uint[m_dbSensorValues.Count];
                for (int i = 0; i < m_dbSensorValues.Count; ++i)
                {
                    // Each value is truncated to uint.
                    adwValues[i] = (uint)m_dbSensorValues[i];
                }

                (m_pCAMDevice as IOutputHead).SetAOMCalibrationCurve(m_uiChannelNr - 1, cuiMaxPower, adwValues);
            }
            else
            {
                uint[] adwFyWerte = null;
                    adwFyWerte = new uint[m_dbSensorValues.Count];

                for (int i = 0; i < m_dbSensorValues.Count; ++i)
                {
                    adwFyWerte[i] = (uint)m_dbSensorValues[i];
                }
                (m_pCAMDevice as IOutputHead).SetAOMCalibrationCurveFx_To_Fy(m_uiChannelNr - 1, (uint)adwFyWerte.Length, adwFyWerte);

                // Scans from the end for the last step where the curve still rises. Example: if
                // the values increase up to index 3800 and stay flat afterwards, the scan stops at
                // i = 3799 and the marker is 3800. No rise at all, or a rise only into the final
                // point 4095, gives -1.
                int inPoint = -1;

                // Indexes up to 4095, which relies on m_dbSensorValues holding cuiMaxPower
                // entries. Init and a calibration StartMeasure refill it to that length.
                for (int i = (int)cuiMaxPower - 2; i >= 0; --i)
                {
                    if (adwFyWerte[i + 1] > adwFyWerte[i])
                    {
                        inPoint = i + 1;
                        break;
                    }
                }

                if (inPoint != -1 && inPoint < (int)cuiMaxPower - 1)
                {
                    MarkingX = inPoint;
                }
                else
                {
                    MarkingX = -1;
                }
                m_boLastMeasurementSaved = true;
            }
        }

        /// <summary>
        /// Initialisieren
        /// </summary>
        public void Init()
        {
            // Refreshes the three sensor reference values that GetValueFromAOM uses to convert
            // between readings and power. Without an output head, the previous values stay.
            IOutputHead pOutputHead = (m_pCAMDevice as IOutputHead);
            if (pOutputHead != null)
            {
                pOutputHead.GetAOMSensorPowerRefValues(ref m_uiSensorValue, ref m_dbPowerToSensorValue, ref m_uiSensorOffset);
            }
            // The curves of a finished measurement survive this call. MeasurementReady is cleared
            // at the end, however, so the next Init resets them.
            if (!m_boMeasurementReady)
            {
                m_dbSensorValues.Clear();
                for (int i = 0; i < cuiMaxPower; ++i)
                {
                    m_dbSensorValues.Add(double.MinValue);
                    m_adbOnArray[i] = 0;
                    m_adbOffArray[i] = 0;
                    m_adbOnLaserPowerArray[i] = double.MinValue;
                    m_adbOffLaserPowerArray[i] = double.MinValue;
                }

                // Builds the three base chart entries that StartMeasure indexes: average (0),
                // rising (1) and falling (2).
                ObservableCollection<ChartRequestInfo> adbSensorGraphDataTmp = new ObservableCollection<ChartRequestInfo>();
                adbSensorGraphDataTmp.Add(new ChartRequestInfo(Brushes.Blue, 2.0, 1.0, m_dbSensorValues, EGraphLineType.GraphLineType_Polyline, Resources.Strings.AverageCurve, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN));
                adbSensorGraphDataTmp.Add(new ChartRequestInfo(Brushes.Green, 1.0, 1.0, m_adbOnArray, EGraphLineType.GraphLineType_Polyline, Resources.Strings.RaisingEdge, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN));
                adbSensorGraphDataTmp.Add(new ChartRequestInfo(Brushes.Red, 1.0, 1.0, m_adbOffArray, EGraphLineType.GraphLineType_Polyline, Resources.Strings.FallingEdge, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN));

                SensorGraphData = adbSensorGraphDataTmp;
            }
            #region Max Power Vorschlag
            //Maximale Leistung abfragen
            double dblMaxPower = -1;

            const int c_inMultiplePowerLines = 16;
            // With retainer detection mode 0 only retainer 1 is queried; otherwise retainers 1 to
            // 16 are queried.
            uint uiMultipleLinesChannelNr = (m_DeviceSettingsVM.GetConfiguration.RetainerDetectionMode == 0) ? (uint)1 : (uint)c_inMultiplePowerLines;

            // Without the hybrid interface, dblMaxPower stays -1 and m_uiMaxPower keeps its value.
            IhybridBase pHybridBase = m_pCAMDevice as IhybridBase;
            if (pHybridBase != null)
            {
                double dbRepeatMinMm = 0.0;
                double dbRepeatMaxMm = 0.0;
                double dbScreenLengthMinMm = 0.0;
                double dbScreenLengthMaxMm = 0.0;
                _EBlowUpMode eBlowupMode = _EBlowUpMode.BlowUpMode_Never;
                double dbBlowUpValueFrom = 0;
                double dbBlowUpValueTo = 0;
                _EFocusDifferenceMode eFocusDifferenceMode = _EFocusDifferenceMode.FocusDifferenceMode_None;
                double dbFocusDifference = 0;
                sbyte boSupportsStripping = 0, boActivateCenterDiscDrive = 0;
                double dbPowerRequired0 = 0.0;
                double dbPowerRequired1 = 0.0;
                double dbPowerRequired2 = 0.0;
                double dbSuctionPower = 0.0;
                double dbHomeStartMM = 0;
                double dbRightRetainerWidthMM = 0;
                double dbRightRetainerWidthForDisc = 0;
                double dbMaxDrumSpeedRPM = 0;
                sbyte boSupportVariableRetainerSize = 0;
                sbyte boUseLeftCenterDisc = 0;
                sbyte boUseRightCenterDisc=0;
                sbyte boAllowHeadDiscMoveOverRetainer = 0;
                double dbReducedHeadWidthLeft = 0;
                double dbReducedHeadWidthRight = 0;
                int inProtectCrashSensor = 0;
                sbyte boUseFixCircumference = 0;
                sbyte boUseFixScreenLength = 0;
                uint uiEncoder0Offset = 0;

                for (int inRetainerNr = 1; inRetainerNr <= uiMultipleLinesChannelNr; ++inRetainerNr)
                {
                    pHybridBase.GetFixingParameters(inRetainerNr,
                                                    ref dbRepeatMinMm,
                                                    ref dbRepeatMaxMm,
                                                    ref dbScreenLengthMinMm,
                                                    ref dbScreenLengthMaxMm,
                                                    ref eBlowupMode,
                                                    ref dbBlowUpValueFrom,
                                                    ref dbBlowUpValueTo,
                                                    ref eFocusDifferenceMode,
                                                    ref dbFocusDifference,
                                                    ref boSupportsStripping,
                                                    ref boActivateCenterDiscDrive,
                                                    ref dbPowerRequired0,
                                                    ref dbPowerRequired1,
                                                    ref dbPowerRequired2,
                                                    ref dbSuctionPower,
                                                    ref dbHomeStartMM,
                                                    ref dbRightRetainerWidthMM,
                                                    ref dbRightRetainerWidthForDisc,
                                                    ref dbMaxDrumSpeedRPM,
                                                    ref boSupportVariableRetainerSize,
                                                    ref boUseLeftCenterDisc,
                                                    ref boUseRightCenterDisc,
                                                    ref boAllowHeadDiscMoveOverRetainer,
                                                    ref dbReducedHeadWidthLeft,
                                                    ref dbReducedHeadWidthRight,
                                                    ref inProtectCrashSensor,
                                                    ref boUseFixCircumference,
                                                    ref boUseFixScreenLength,
                                                    ref uiEncoder0Offset);

                     // Channel 3 uses dbPowerRequired2, channel 2 uses dbPowerRequired1, and any other
                     // channel uses dbPowerRequired0.
                     dblMaxPower = Math.Max(dblMaxPower, (m_uiChannelNr == (uint)3 ? dbPowerRequired2 : (m_uiChannelNr == (uint)2 ? dbPowerRequired1 : dbPowerRequired0)));
                }
            }

            //Solley die Maximale Leistungsanzeige setzen wenn man was anderes als -1 bekommen hat
            if (dblMaxPower != -1)
            {
                // Proposal: the required power plus 5 %, rounded to whole hundreds, plus 100 when
                // the tens digit is above 5 and plus 50 otherwise. Example: 300 becomes 315, with
                // hundreds 3 and tens 1, giving 350. 380 becomes 399, with tens 9, giving 400. The
                // delay constants only supply the numbers 100 and 50 here.
                dblMaxPower *= 1.05;
                uint uiHundert = (uint)(dblMaxPower / 100);
                uint uiZehn = (uint)((dblMaxPower - uiHundert * 100.0) / 10.0);
                m_uiMaxPower = (uint)(uiHundert * (int)cuiMinSaveableDelayTimeBoth) + (uint)((uiZehn > 5) ? 100 : c_inFastMeasurementDelayTimeMsec);
            }
             #endregion
            // Cleared so the recorded curves are reset on the next Init and navigation is
            // rechecked.
            MeasurementReady = false;

            DuringMeasurement = false;
        }

        /// <summary>
        /// Tick handler of the one-second warm-up timer. It counts m_uiPreDelayTimeSec down and
        /// updates the text each second. The tick after the count reaches 0 stops the timer, asks
        /// to open the shutter for modes 0 and 2, takes the first sample and starts the DelayTimer
        /// chain. With 20 seconds, the sweep therefore begins on the 21st tick.
        /// </summary>
        private void PreDelayTimer(object sender, EventArgs e)
        {
            try
            {
                if (m_uiPreDelayTimeSec > 0)
                {
                    --m_uiPreDelayTimeSec;
                    String strErrorPreDelayString = ((this.MeasureMode == 1) ? GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.IDS_AOMPREDELAYTEXTFALLINGDOWN : GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.IDS_AOMPREDELAYTEXT);
                    DelayTimeDescription = String.Format(strErrorPreDelayString, m_uiPreDelayTimeSec);
                }
                else
                {
                    if (m_PreDelayTimer != null)
                    {
                        m_PreDelayTimer.Stop();
                    }
                    m_PreDelayTimer = null;
                    // From now on, this field holds the last shown progress percentage.
                    m_uiPreDelayTimeSec = uint.MaxValue;
                    m_boPreDoMeasure = false;
                    DelayTimeDescription = "";

                    if (this.MeasureMode != 1)
                    {
                        String strMessage = GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.IDS_AOMSHUTTEROPEN;

                        ZaldavexTextMgr.ShowCustomDialog(GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.IDS_AOMSHUTTEROPENTITLE, strMessage, 52);

                        // Declining leaves the shutter closed and the sweep unstarted.
                        // m_boPreDoMeasure is already false, so the page is idle again.
                        if (ZaldavexTextMgr.GetResult() != (int)ZaldavexTextMgr.EDialogResult.DR_YES)
                        {
                            DuringMeasurement = false;
                            return;
                        }
                        if (m_pCAMDevice is IModulatedLaser)
                            ((IModulatedLaser)m_pCAMDevice).SetShutter(Convert.ToSByte(true));
                    }

                    m_boDoMeasure = true;
                    // The counter starts at 4095. This first call sends RF 1 (rising) or RF 4095
                    // (falling) and, for a rising sweep, only writes 0 to on-curve index 0.
                    m_uiNrOfSampleMeasures = cuiMaxPower - 1;
                    GetValueFromAOM(false, true, false);
                    m_Timer = new DispatcherTimer();
                    m_Timer.Tick += DelayTimer;

                    // The first step waits the full MeasureDelay, even in fast mode.
                    m_Timer.Interval = new TimeSpan(0, 0, 0, 0, (int)MeasureDelay);
                    m_Timer.Stop();
                    m_Timer.Start();
                }
            }
            catch (Exception ex)
            {
                if (m_PreDelayTimer != null)
                {
                    m_PreDelayTimer.Stop();
                }
                m_PreDelayTimer = null;
                CloseShutter();
                DuringMeasurement = false;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        
        /// <summary>
        /// One-shot step handler. Each tick discards its timer, takes the next sample and creates a
        /// new timer, so every step can have its own interval. It counts m_uiNrOfSampleMeasures
        /// from 4095 down to 1. At 1 it takes the final sample and then either finishes or, in mode
        /// 2 after the rising half, switches to the falling half.
        /// </summary>
        private void DelayTimer(object sender, EventArgs e)
        {
            if (m_Timer != null)
            {
                m_Timer.Stop();
            }
            m_Timer = null;

            try
            {
                if (m_uiNrOfSampleMeasures > 1)
                {
                    // The counter is decremented before sampling, because GetValueFromAOM derives
                    // the RF value and the target index from the new count.
                    --m_uiNrOfSampleMeasures;
                    GetValueFromAOM(false, false, false);
                    m_Timer = new DispatcherTimer();
                    m_Timer.Tick += DelayTimer;

                    int inDelayTimeMsec = m_inLastUsedDelayTime;
 
                    // Rising example with MeasureDelay 200: steps down to counter 3072 (RF 1024)
                    // keep 200 ms. At counter 2560 the factor is 512 / 1024 = 0.5, giving 200 - 75
                    // = 125 ms. From counter 2048 on (RF 2048 and above) the delay is 50 ms.
                    // Falling is the mirror image: 50 ms from RF 4094 down to 2048, rising back to
                    // 200 ms at RF 1024 and below.
                    if (FastMeasurement)
                    {
                        if ((m_inMeasureModeForDevice == 0) && (m_uiNrOfSampleMeasures < m_inFasterMeasurementSampleNrForRaising))
                        {
                            inDelayTimeMsec = (int)MeasureDelay - (int)(Math.Min((double)(m_inFasterMeasurementSampleNrForRaising - m_uiNrOfSampleMeasures) / m_inNrOfSamplesDuringDelayTimeManipulation, 1.0) * m_inDelayTimeReduction);
                        }
                        else if ((m_inMeasureModeForDevice == 1) && (m_uiNrOfSampleMeasures > m_inFasterMeasurementSampleNrForFalling))
                        {
                            inDelayTimeMsec = (int)MeasureDelay - (int)(Math.Min((double)(m_uiNrOfSampleMeasures - m_inFasterMeasurementSampleNrForFalling) / m_inNrOfSamplesDuringDelayTimeManipulation, 1.0) * m_inDelayTimeReduction);
                        }
                        else
                        {
                            inDelayTimeMsec = (int)MeasureDelay;
                        }
                        // Only fast mode updates the last used delay. The mode-2 switch below
                        // starts the falling half with this value.
                        m_inLastUsedDelayTime = inDelayTimeMsec;
                    }
                    m_Timer.Interval = new TimeSpan(0, 0, 0, 0, inDelayTimeMsec);
                    m_Timer.Stop();
                    m_Timer.Start();
                }
                else
                {
                    // In modes 0 and 1 the single sweep ends here.
                    if (this.MeasureMode != 2)
                    {
                        GetValueFromAOM(false, false, true);
                        m_uiNrOfSampleMeasures = cuiMaxPower - 1;
                        MeasureFinished();
                    }
                    else if(m_inMeasureModeForDevice == 0) //Modus beide - Kanten und Modus auf Steigend
                    {
                        // Final rising sample. The same counter then restarts for the falling
                        // half, with no second warm-up and no second shutter dialog.
                        GetValueFromAOM(false, false, true);
                        m_uiNrOfSampleMeasures = cuiMaxPower - 1;
                        m_inMeasureModeForDevice = 1;
                        GetValueFromAOM(false, true, false);
                        m_Timer = new DispatcherTimer();
                        m_Timer.Tick += DelayTimer;
                        m_Timer.Interval = new TimeSpan(0, 0, 0, 0, m_inLastUsedDelayTime);
                        m_Timer.Stop();
                        m_Timer.Start();
                    }
                    else //Modus beide - Kanten wenn man Modus auf Fallend stellt messung beenden
                    {
                        GetValueFromAOM(false, false, true);
                        m_uiNrOfSampleMeasures = cuiMaxPower - 1;
                        MeasureFinished();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure stops the chain, closes the shutter and ends the measurement.
                if (m_Timer != null)
                {
                    m_Timer.Stop();
                }
                m_Timer = null;
                CloseShutter();
                DuringMeasurement = false;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }
        
        
         
        /// <summary>
        /// Hole die Werte von AOM
        /// </summary>
        /// <param name="u_boInit">True wenn initialisieren gewünscht wird</param>
        /// <param name="u_boSetFirst">True gesetzt den ersten Wert</param>
        /// <param name="u_boSetLast">True gesetzt den letzten Wert</param>
        private void GetValueFromAOM(bool u_boInit, bool u_boSetFirst, bool u_boSetLast)
        {
            // Sends one RF value to the output head and stores the returned reading. RF comes from
            // the counter: rising uses 4096 - count and falling uses count, so counter 4095 gives
            // RF 1 or 4095. Each reading is stored at the index of the RF sent by the previous
            // call. Rising counter 4094 sends RF 2 and stores at index 1; falling counter 4094
            // sends RF 4094 and stores at index 4095. The final call repeats the last RF and fills
            // index 4095 (rising) or index 1 (falling).
            uint uiValue = 0;
            uint uiPower = 0;
            IOutputHead pOutputHead = (m_pCAMDevice as IOutputHead);
            if (u_boInit)
            {
                // The init call sends RF 0, discards the reading and stores nothing.
                if (pOutputHead != null)
                {
                    double dDummy = 0;
                    pOutputHead.VerifyAOMCalibrationCurve(
                                                                                    m_uiChannelNr - 1,
                                    (OnlyVerify) ? _EAOMVerifyMode.AOMVerifyMode_VerifyCalibration : _EAOMVerifyMode.AOMVerifyMode_DoCalibration,
                                    0,
                                    ref uiValue,
                                    ref dDummy,
                                    ref uiPower);
                }
                return;
            }
            if (u_boSetLast)
            {
                // Forces the counter to 1, so RF becomes 4095 (rising) or 1 (falling).
                m_uiNrOfSampleMeasures = 1;
            }

            uint uiRF = (m_inMeasureModeForDevice == 0) ? (cuiMaxPower - m_uiNrOfSampleMeasures) : m_uiNrOfSampleMeasures;
            // RF is clamped to at most 4095.
            uiRF = Math.Min(Math.Max(uiRF, 0), (cuiMaxPower - 1));
            double dPowerAOM = 0;
            if (pOutputHead != null)
            {
                pOutputHead.VerifyAOMCalibrationCurve(m_uiChannelNr - 1,
                                    (OnlyVerify) ? _EAOMVerifyMode.AOMVerifyMode_VerifyCalibration : _EAOMVerifyMode.AOMVerifyMode_DoCalibration,
                                    uiRF,
                                    ref uiValue,
                                    ref dPowerAOM,
                                    ref uiPower);
            }

            // The reported power divided by 10, scaled so that m_uiMaxPower maps to 4095. Example:
            // uiPower 2500 with m_uiMaxPower 500 gives 250 * 4095 / 500 = 2047.
            uint uiLaserPower = (uint)((uiPower / 10.0 * (cuiMaxPower - 1)) / m_uiMaxPower);

            // With an LSU2 attached, the reading is replaced by the reported power, scaled so that
            // m_dbPowerToSensorValue maps to 4095.
            if(IsLSU2Attached)
                uiValue = (uint)(dPowerAOM * (cuiMaxPower - 1) / m_dbPowerToSensorValue);

            // Verify mode converts the reading to power as (reading - offset) *
            // m_dbPowerToSensorValue / m_uiSensorValue, using 0 when the reading is below the
            // offset. It then rescales the result so that m_uiMaxPower maps to 4095.
            if (OnlyVerify)
            {
                double dRealPowerValue;
                if (m_uiSensorOffset > uiValue)
                {
                    dRealPowerValue = 0;
                }
                else
                {
                    dRealPowerValue = ((uiValue - m_uiSensorOffset) * m_dbPowerToSensorValue) / m_uiSensorValue;
                }
                uiValue = (uint)(dRealPowerValue * (cuiMaxPower - 1) / m_uiMaxPower);
            }

            if (u_boSetFirst)
            {
                // Only the rising curve gets a fixed 0 at index 0.
                if ((m_inMeasureModeForDevice == 0))
                {
                    m_adbOnArray[0] = 0;
                }
            }
            else
            {
                // The last sample goes to 4095 or 1. Otherwise the index is 4095 - count for
                // rising and count + 1 for falling.
                uint uiMeasureNr = (u_boSetLast) ? ((m_inMeasureModeForDevice == 0) ? cuiMaxPower - 1 : 1) : Math.Min(Math.Max((m_inMeasureModeForDevice == 0) ? (cuiMaxPower - (m_uiNrOfSampleMeasures + 1)) : (m_uiNrOfSampleMeasures + 1), 0), (cuiMaxPower - 1));

                if (m_inMeasureModeForDevice == 0)
                {
                    // The offset is removed; readings at or below it become 0.
                    if (uiValue > m_uiSensorOffset)
                    {
                        m_adbOnArray[(int)uiMeasureNr] = uiValue - m_uiSensorOffset;
                    }
                    else
                    {
                        m_adbOnArray[(int)uiMeasureNr] = 0;
                    }

                    m_adbOnLaserPowerArray[(int)uiMeasureNr] = uiLaserPower;
                    // Index 0 of the power curve has no reading of its own, so it copies index 1.
                    if (uiMeasureNr == 1)
                    {
                        m_adbOnLaserPowerArray[0] = uiLaserPower;
                    }

                    // The chart is rebuilt only on every tenth step and on the last one, about 410
                    // times per sweep.
                    if ((m_uiNrOfSampleMeasures % 10 == 0) | u_boSetLast)
                    {
                        ObservableCollection<ChartRequestInfo> adbSensorGraphDataTmp = new ObservableCollection<ChartRequestInfo>(SensorGraphData);
                        adbSensorGraphDataTmp[1] = new ChartRequestInfo(Brushes.Green, 1.0, 1.0, m_adbOnArray, EGraphLineType.GraphLineType_Polyline, OnlyVerify ? Resources.Strings.RaisingEdgeW : Resources.Strings.RaisingEdge, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN);
                        // The rising power curve goes to entry 2 in mode 0 and entry 3 in mode 2,
                        // and is appended the first time.
                        if (m_inMeasureMode == 0)
                        {
                            if (adbSensorGraphDataTmp.Count > 2)
                            {
                                adbSensorGraphDataTmp[2] = new ChartRequestInfo(new BrushConverter().ConvertFrom("#FF1EBF1E") as SolidColorBrush, 1.0, 1.0, m_adbOnLaserPowerArray, EGraphLineType.GraphLineType_Polyline, Resources.Strings.RaisingPower, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, 0.0, m_uiMaxPower);
                            }
                            else
                            {
                                adbSensorGraphDataTmp.Add(new ChartRequestInfo(new BrushConverter().ConvertFrom("#FF1EBF1E") as SolidColorBrush, 1.0, 1.0, m_adbOnLaserPowerArray, EGraphLineType.GraphLineType_Polyline, Resources.Strings.RaisingPower, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, 0, m_uiMaxPower));
                            }
                        }
                        else
                        {
                            if (adbSensorGraphDataTmp.Count > 3)
                            {
                                adbSensorGraphDataTmp[3] = new ChartRequestInfo(new BrushConverter().ConvertFrom("#FF1EBF1E") as SolidColorBrush, 1.0, 1.0, m_adbOnLaserPowerArray, EGraphLineType.GraphLineType_Polyline, Resources.Strings.RaisingPower, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, 0.0, m_uiMaxPower);
                            }
                            else
                            {
                                adbSensorGraphDataTmp.Add(new ChartRequestInfo(new BrushConverter().ConvertFrom("#FF1EBF1E") as SolidColorBrush, 1.0, 1.0, m_adbOnLaserPowerArray, EGraphLineType.GraphLineType_Polyline, Resources.Strings.RaisingPower, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, 0.0, m_uiMaxPower));
                            }
                        }

                        SensorGraphData = adbSensorGraphDataTmp;
                    }
                }
                else
                {
                    if (uiValue > m_uiSensorOffset)
                    {
                        m_adbOffArray[(int)uiMeasureNr] = uiValue - m_uiSensorOffset;
                    }
                    else
                    {
                        m_adbOffArray[(int)uiMeasureNr] = 0;
                    }
                    m_adbOffLaserPowerArray[(int)uiMeasureNr] = uiLaserPower;
                    if (uiMeasureNr == 1)
                    {
                        m_adbOffLaserPowerArray[0] = uiLaserPower;
                    }

                    if ((m_uiNrOfSampleMeasures % 10 == 0) | u_boSetLast)
                    {
                        ObservableCollection<ChartRequestInfo> adbSensorGraphDataTmp = new ObservableCollection<ChartRequestInfo>(SensorGraphData);
                        // The falling curve and its power curve go to entries 1 and 2 in mode 1,
                        // and to entries 2 and 4 in mode 2, where the rising power curve already
                        // holds entry 3.
                        if (m_inMeasureMode == 1)
                        {
                            adbSensorGraphDataTmp[1] = new ChartRequestInfo(Brushes.Red, 1.0, 1.0, m_adbOffArray, EGraphLineType.GraphLineType_Polyline, OnlyVerify ? Resources.Strings.FallingEdgeW : Resources.Strings.FallingEdge, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN);
                            if (adbSensorGraphDataTmp.Count > 2)
                            {
                                adbSensorGraphDataTmp[2] = new ChartRequestInfo(Brushes.RosyBrown, 1.0, 1.0, m_adbOffLaserPowerArray, EGraphLineType.GraphLineType_Polyline, Resources.Strings.FallingPower, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, 0.0, m_uiMaxPower);
                            }
                            else
                            {
                                adbSensorGraphDataTmp.Add(new ChartRequestInfo(Brushes.RosyBrown, 1.0, 1.0, m_adbOffLaserPowerArray, EGraphLineType.GraphLineType_Polyline, Resources.Strings.FallingPower, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, 0, m_uiMaxPower));
                            }
                        }
                        else
                        {
                            adbSensorGraphDataTmp[2] = new ChartRequestInfo(Brushes.Red, 1.0, 1.0, m_adbOffArray, EGraphLineType.GraphLineType_Polyline, OnlyVerify ? Resources.Strings.FallingEdgeW : Resources.Strings.FallingEdge, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN);
                            if (adbSensorGraphDataTmp.Count > 4)
                            {
                                adbSensorGraphDataTmp[4] = new ChartRequestInfo(Brushes.RosyBrown, 1.0, 1.0, m_adbOffLaserPowerArray, EGraphLineType.GraphLineType_Polyline, Resources.Strings.FallingPower, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, 0.0, m_uiMaxPower);
                            }
                            else
                            {
                                adbSensorGraphDataTmp.Add(new ChartRequestInfo(Brushes.RosyBrown, 1.0, 1.0, m_adbOffLaserPowerArray, EGraphLineType.GraphLineType_Polyline, Resources.Strings.FallingPower, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, 0.0, m_uiMaxPower));
                            }
                        }

                        SensorGraphData = adbSensorGraphDataTmp;
                    }
                }

                // Mode 2 counts both halves over 8191 steps. Example: rising counter 2048 gives
                // 2047 * 100 / 8191 = 24 %, and falling counter 4095 gives 50 %. Single-direction
                // runs use (4095 - count) * 100 / 4095. The final sample shows 99 %.
                int inPercentage = 0;
                if (MeasureMode == 2)
                {
                    uint uiMax = cuiMaxPower * 2 - 1;
                    inPercentage = (int)((((m_inMeasureModeForDevice == 0) ? (cuiMaxPower - 1 - m_uiNrOfSampleMeasures) : (uiMax - m_uiNrOfSampleMeasures)) * 100.0) / uiMax);
                }
                else
                {
                    inPercentage = (int)((((float)cuiMaxPower - 1 - (float)m_uiNrOfSampleMeasures) * 100.0) / ((float)cuiMaxPower - 1));
                }

                // m_uiPreDelayTimeSec holds the last shown percentage, so the text changes only
                // when the whole percent changes.
                if (m_uiPreDelayTimeSec != inPercentage)
                {
                    m_uiPreDelayTimeSec = (uint)inPercentage;
                    DelayTimeDescription = String.Format(GALDEVIO.Zaldavex.OutputWPF.Resources.Strings.IDS_AOM_PROGRESS, inPercentage);
                }
            }
        }

        /// <summary>
        /// Ends a completed sweep. It closes the shutter and marks the result ready and unsaved,
        /// which makes PageClosed offer to save it. It then restores the starting direction, sends
        /// the RF 0 init call and, for calibration runs, computes the average curve.
        /// </summary>
        private void MeasureFinished()
        {
            CloseShutter();
            MeasurementReady = true;
            DuringMeasurement = false;
            DelayTimeDescription = "";
            m_boLastMeasurementSaved = false;
            m_boDoMeasure = false;
            m_uiNrOfSampleMeasures = cuiMaxPower - 1;
            m_inMeasureModeForDevice = ((m_inMeasureMode == 2) ? 0 : m_inMeasureMode);
            GetValueFromAOM(true, false, false);
            if (!OnlyVerify)
            {
                CalcCurve();
            }
        }



        /// <summary>
        /// Builds the average curve from the recorded curves: mode 0 uses the rising curve, mode 1
        /// the falling curve and mode 2 the mean of both, each truncated to ushort. The values are
        /// forced to be non-decreasing, smoothed with fixed weights and written to
        /// m_dbSensorValues, chart entry 0 and MarkingX. A curve that never rises leaves all three
        /// unchanged.
        /// </summary>
        private void CalcCurve()
        {
            ushort[] adwValues = new ushort[cuiMaxPower];
            int i = 0;
            while (i < cuiMaxPower)
            {
                adwValues[i++] = 0;
            }

            ushort wPrevValue = adwValues[0];
            ushort wMaxValue = 0;
            ushort wMinValue = (ushort)(cuiMaxPower - 1);
            ushort wMaxIndex = 0;
            ushort wMinIndex = 0;
            for (uint i2 = 0; i2 < cuiMaxPower; ++i2)
            {
                if (m_inMeasureMode == 0)
                {
                    adwValues[i2] = (ushort)m_adbOnArray[(int)i2];
                }
                else if (m_inMeasureMode == 1)
                {
                    adwValues[i2] = (ushort)m_adbOffArray[(int)i2];
                }
                else
                {
                    // Mode 2: the mean of the rising and falling readings at the same index, for
                    // example 100 and 120 give 110.
                    adwValues[i2] = (ushort)((m_adbOnArray[(int)i2] + m_adbOffArray[(int)i2]) / 2.0);
                }
                // Running maximum: a dip is raised to the previous value, so 10, 12, 11, 15
                // becomes 10, 12, 12, 15.
                if (wPrevValue > adwValues[i2])
                {
                    adwValues[i2] = wPrevValue;
                }
                else
                {
                    wPrevValue = adwValues[i2];
                }
                // The strict comparison keeps the first index that reaches the maximum.
                if (wMaxValue < adwValues[i2])
                {
                    wMaxIndex = (ushort)i2;
                    wMaxValue = adwValues[(int)i2];
                }
                // Smallest non-zero value. With >= the last index carrying it wins, which on a
                // non-decreasing curve is the end of that plateau.
                if ((adwValues[(int)i2] != 0) && (wMinValue >= adwValues[(int)i2]))
                {
                    wMinIndex = (ushort)i2;
                    wMinValue = adwValues[(int)i2];
                }
            }

            // Flat or all-zero curves stop here. Example: all zeros leave wMaxValue at 0, which is
            // not above the initial wMinValue of 4095, so the sensor values, the chart and
            // MarkingX keep their previous contents.
            if ((wMaxValue <= wMinValue) || (wMaxIndex <= wMinIndex))
            {
                return;
            }
            ushort[] adwValuesSmoothed = new ushort[cuiMaxPower];
            for (int i3 = 0; i3 < (int)cuiMaxPower; ++i3)
            {
                adwValuesSmoothed[i3] = adwValues[i3];
            }

            // The first point is copied unsmoothed, and the last point is handled the same way
            // below.
            adwValuesSmoothed[0] = adwValues[0];

            // Index 1 uses the weights 1-2-1 divided by 4, and index 2 the weights 1-2-4-2-1
            // divided by 10.
            uint dwsum = (uint)(1.0 * adwValues[0]);
            dwsum += (uint)(2.0 * (double)adwValues[1]);
            dwsum += (uint)(1.0 * (double)adwValues[2]);
            adwValuesSmoothed[1] = (ushort)((double)dwsum / 4.0);

            dwsum = (uint)(1.0 * (double)adwValues[0]);
            dwsum += (uint)(2.0 * (double)adwValues[1]);
            dwsum += (uint)(4.0 * (double)adwValues[2]);
            dwsum += (uint)(2.0 * (double)adwValues[3]);
            dwsum += (uint)(1.0 * (double)adwValues[4]);
            adwValuesSmoothed[2] = (ushort)((double)dwsum / 10.0);

            // Points 3 to 4092 use the weights 1-2-4-8-4-2-1, which sum to 22. Example: with 0 up
            // to index i4 and 22 from i4 + 1 on, the result at i4 is (4 + 2 + 1) * 22 / 22 = 7.
            for (int i4 = 3; i4 < (int)cuiMaxPower - 3; ++i4)
            {
                dwsum = (uint)(1.0 * (double)adwValues[i4 - 3]);
                dwsum += (uint)(2.0 * (double)adwValues[i4 - 2]);
                dwsum += (uint)(4.0 * (double)adwValues[i4 - 1]);
                dwsum += (uint)(8.0 * (double)adwValues[i4 - 0]);
                dwsum += (uint)(4.0 * (double)adwValues[i4 + 1]);
                dwsum += (uint)(2.0 * (double)adwValues[i4 + 2]);
                dwsum += (uint)(1.0 * (double)adwValues[i4 + 3]);
                adwValuesSmoothed[i4] = (ushort)((double)dwsum / 22.0);
            }

            // Indices 4093 and 4094 mirror the start, with the 5-point and 3-point weights.
            dwsum = (uint)(1.0 * (double)adwValues[4091]);
            dwsum += (uint)(2.0 * (double)adwValues[4092]);
            dwsum += (uint)(4.0 * (double)adwValues[4093]);
            dwsum += (uint)(2.0 * (double)adwValues[4094]);
            dwsum += (uint)(1.0 * (double)adwValues[4095]);
            adwValuesSmoothed[4093] = (ushort)((double)dwsum / 10.0);

            dwsum = (uint)(1.0 * (double)adwValues[4093]);
            dwsum += (uint)(2.0 * (double)adwValues[4094]);
            dwsum += (uint)(1.0 * (double)adwValues[4095]);
            adwValuesSmoothed[4094] = (ushort)((double)dwsum / 4.0);

            adwValuesSmoothed[4095] = adwValues[4095];

            for (int i5 = 0; i5 < (int)cuiMaxPower; ++i5)
            {
                m_dbSensorValues[i5] = (double)adwValuesSmoothed[i5];
            }
            // A copy is edited and then assigned, so the chart shows the new average curve.
            ObservableCollection<ChartRequestInfo> adbSensorGraphDataTmp = new ObservableCollection<ChartRequestInfo>(SensorGraphData);
            adbSensorGraphDataTmp[0] = new ChartRequestInfo(Brushes.Blue, 2.0, 1.0, m_dbSensorValues, EGraphLineType.GraphLineType_Polyline, Resources.Strings.AverageCurve, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal, null, double.NaN, double.NaN);
            SensorGraphData = adbSensorGraphDataTmp;

            // Same marker rule as in Save: the last index where the smoothed curve still rises, or
            // -1.
            int inPoint = -1;

            for (int i6 = (int)cuiMaxPower - 2; i6 >= 0; --i6)
            {
                if (adwValuesSmoothed[i6 + 1] > adwValuesSmoothed[i6])
                {
                    inPoint = i6 + 1;
                    break;
                }
            }

            if (inPoint != -1 && inPoint < (int)cuiMaxPower - 1)
            {
                MarkingX = inPoint;
            }
            else
            {
                MarkingX = -1;
            }
        }
        #endregion
                       
        /// <summary>
        /// DisplayName
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return Resources.Strings.AOMWizard_CalibrateAOM;
            }
        }

        /// <summary>
        /// DisplayName in Gross
        /// </summary>
        public override string DisplayNameUpper
        {
            get
            {
                return Resources.Strings.AOMWizard_CalibrateAOM.ToUpper();
            }
        }

        /// <summary>
        /// Überprüfen ob die Messung noch läuft.
        /// </summary>
        public override bool IsBusy
        {
            get
            {
                // True from the start of the warm-up until the sweep ends or is cancelled.
                return DuringMeasurement;
            }
        }



        /// <summary>
        /// Alles in Ordnung
        /// </summary>
        internal override bool IsValid()
        {
            // The page always reports itself as valid.
            return true;
        }

        /// <summary>
        /// Seite geöffnet
        /// </summary>
        public override void PageOpened()
        {
            // Checks again for an LSU2 each time the page opens. Init then reloads the sensor
            // references and the max power proposal.
            double dDummy = 0;
            sbyte cDeviceType = 0;
            m_pCAMDevice.ManageLSU2(ref cDeviceType, 0, ref dDummy);
            IsLSU2Attached = Convert.ToBoolean(cDeviceType);
            Init();
        }

        /// <summary>
        /// Seite geschlossen
        /// </summary>
        /// <param name="u_boFromDispose">True wenn Dispose-Methode ausgeführ wird</param>
        public override void PageClosed(bool u_boFromDispose)
        {
            try
            {
                // A running warm-up or sweep is stopped here.
                if ((this.DuringMeasurement) && (m_PreDelayTimer != null))
                {
                    m_PreDelayTimer.Stop();
                    m_PreDelayTimer = null;
                    m_boPreDoMeasure = false;
                    m_uiPreDelayTimeSec = uint.MaxValue;
                    DelayTimeDescription = "";
                    CloseShutter();
                    DuringMeasurement = false;
                }
                // Only one of the two timers exists at a time. When the first block has ended the
                // measurement, DuringMeasurement is false and this block is skipped.
                if ((this.DuringMeasurement) && (m_Timer != null))
                {
                    m_Timer.Stop();
                    m_Timer = null;
                    CloseShutter();
                    DuringMeasurement = false;
                }
                if (!u_boFromDispose)
                {
                    if ((m_boMeasurementReady) && (!m_boLastMeasurementSaved))
                    {
                        // The saving threshold is 200 ms for a single direction and 100 ms for
                        // both, checked against the delay of the last run and the current
                        // MeasureMode. Verify runs are never offered for saving here.
                        if (((m_uiDelayTimeOfLastMeasurement >= cuiMinSaveableDelayTime) && MeasureMode < 2)
                            || ((m_uiDelayTimeOfLastMeasurement >= cuiMinSaveableDelayTimeBoth) && MeasureMode == 2))
                        {
                            if (!OnlyVerify)
                            {
                                ZaldavexTextMgr.ShowQuestionDialog(EQuestionNr.QuestionNr_SaveAOMCurveValues, 4);
                                // Any answer other than yes closes the page without saving.
                                if (ZaldavexTextMgr.GetResult() != (int)ZaldavexTextMgr.EDialogResult.DR_YES)
                                {
                                    return;
                                }
                                this.Save();
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Methode um die ChannelNr zu setzen
        /// </summary>
        public override void SetChannelNr(uint u_uiChannelNr)
        {
            // Re-initialises only when the channel actually changes. The channel decides which
            // power requirement Init reads and which device channel (m_uiChannelNr - 1) the calls
            // address.
            if (m_uiChannelNr != u_uiChannelNr)
            {
                m_uiChannelNr = u_uiChannelNr;
                Init();
            }
        }

        /// <summary>
        /// Managed Resourcen aufräumen
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
        }

        /// <summary>
        /// Nicht Managed Resourcen aufräumen
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
            base.DisposeUnmanagedResources();
        }

    }
}
