/*
 * View model for a power sensor test. It shows a two-series chart in which series 0 is the
 * measured sensor curve and series 1 is the ideal range, and it takes new values through
 * SetIdealValues and UpdateMeasuredValues. StartSensorTest passes this object to the output module
 * and starts a background worker that polls the module's status once per second; StopSensorTest
 * cancels the worker, wakes it and waits for it. Each update publishes a new SensorGraphData
 * collection so that bindings see a property change. Updates made on other threads are marshalled
 * to the dispatcher captured in the constructor, and the worker's result decides whether the curve
 * is drawn blue or red.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel.Settings
// ReSharper restore CheckNamespace
{
    public partial class LEXPowerSensorVM : ViewModelBase, ITestSelfCalibrationSensorCB
    {
        /// <summary>
        /// The one list behind series 0. Every rebuilt series 0 points at this same instance, and
        /// UpdateMeasuredValues refills it in place.
        /// </summary>
        private ObservableCollection<double> m_dbSensorValues;
        private bool m_boIsSmartGUI;
        private bool m_boMeasurementReady;
        /// <summary>
        /// Set by SetViewModel. While it is null, StartSensorTest and StopSensorTest skip the
        /// module calls and the worker skips its polling loop.
        /// </summary>
        private ICAMOutputModule m_pOutputModule;
        private BackgroundWorker m_BgWorker;
        /// <summary>
        /// Auto-reset event. A Set from StopSensorTest ends the worker's one-second wait early and
        /// releases only that one wait.
        /// </summary>
        private AutoResetEvent m_BgWorkerTimeoutEvent;
        /// <summary>
        /// Manual-reset event. The worker resets it when a run begins and sets it when the run
        /// ends, and StopSensorTest waits on it.
        /// </summary>
        private ManualResetEvent m_BgWorkerTerminationEvent;
        /// <summary>
        /// Dispatcher of the thread that builds this object; chart updates coming from other
        /// threads are queued on it.
        /// </summary>
        private readonly Dispatcher m_dispatcher;
        #region public functions

        /// <summary>
        /// Builds series 0 in blue over the empty sensor list and series 1 in green over its own
        /// empty list. Later code replaces entries by position, so index 0 must stay the measured
        /// curve and index 1 the ideal range.
        /// </summary>
        public LEXPowerSensorVM(bool u_boIsSmartGUI)
        {
            m_dbSensorValues = new ObservableCollection<double>();
            m_SensorGraphData = new ObservableCollection<ChartRequestInfo>();
            m_BgWorkerTimeoutEvent = new AutoResetEvent(false);
            m_BgWorkerTerminationEvent = new ManualResetEvent(false);
            m_dispatcher = Dispatcher.CurrentDispatcher;
            
            m_dbSensorValues.Clear();
            m_SensorGraphData.Add(new ChartRequestInfo(Brushes.Blue,
                                                            1,
                                                            1,
                                                            m_dbSensorValues,
                                                            EGraphLineType.GraphLineType_Polyline,
                                                            ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_SensorCurve),
                                                            EGraphInputMode.GraphInputMode_ReadOnly,
                                                            _ERasterGraphMode.RasterGraphMode_Normal));
            
            // Series 1 starts with no points; SetIdealValues replaces the whole entry later.
            ObservableCollection<double> lvec = new ObservableCollection<double>();
            m_SensorGraphData.Add(new ChartRequestInfo(Brushes.Green,
                                                            25,
                                                            0.4,
                                                            lvec,
                                                            EGraphLineType.GraphLineType_Polyline,
                                                            ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_IdealRange),
                                                            EGraphInputMode.GraphInputMode_ReadOnly,
                                                            _ERasterGraphMode.RasterGraphMode_Normal));

            // Goes through the setter so that a change notification is raised, even though the
            // field already holds this collection.
            SensorGraphData = m_SensorGraphData;
           
            IsSmartGUI = u_boIsSmartGUI;
        }

        delegate void SetGraphDataDelegate(ObservableCollection<ChartRequestInfo> u_Collection);
        /// <summary>
        /// Publishing a new collection through the property raises PropertyChanged for
        /// SensorGraphData.
        /// </summary>
        void SetGraphData(ObservableCollection<ChartRequestInfo> u_Collection)
        {
            SensorGraphData = u_Collection;
        }

        /// <summary>
        /// Copies the array into a new list and rebuilds series 1 from it inside a copy of the
        /// current collection, leaving series 0 unchanged. For example, {0.2, 0.5} gives a green
        /// series of two points, and an empty array gives an empty series. A null array throws when
        /// its Length is read.
        /// </summary>
        public void SetIdealValues([In] double[] u_adbIdealValues)
        {
            ObservableCollection<ChartRequestInfo> lvec = new ObservableCollection<ChartRequestInfo>(SensorGraphData);

            ObservableCollection<double> lvecIdealValues = new ObservableCollection<double>();
            for (uint i = 0; i < u_adbIdealValues.Length; i++)
            {
                lvecIdealValues.Add(u_adbIdealValues[i]);
            }
            lvec[1] = new ChartRequestInfo(Brushes.Green,
                25,
                0.4,
                lvecIdealValues,
                EGraphLineType.GraphLineType_Polyline,
                ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_IdealRange),
                EGraphInputMode.GraphInputMode_ReadOnly,
                _ERasterGraphMode.RasterGraphMode_Normal);

            // The copy made above may be out of date by the time the dispatcher runs. The queued
            // action therefore copies SensorGraphData again at that moment and swaps in only entry
            // 1, so a series 0 update made in between is kept. BeginInvoke returns before the
            // chart changes.
            if (m_dispatcher.Thread != Thread.CurrentThread)
            {
                m_dispatcher.BeginInvoke(new Action(() => { ObservableCollection<ChartRequestInfo> lcur = new ObservableCollection<ChartRequestInfo>(SensorGraphData); lcur[1] = lvec[1]; SetGraphData(lcur); }));
            	return;
            }
            // On the dispatcher thread the copy is current, so it is published directly.
            SetGraphData(lvec);
        }

        /// <summary>
        /// Refills the shared sensor list and rebuilds series 0 around it. The curve is blue if the
        /// last finished test reported ready and red otherwise, so a value array that arrives
        /// before any test has finished is drawn red.
        /// </summary>
        public void UpdateMeasuredValues([In] double[] u_adbSensorValues)
        {
            ObservableCollection<ChartRequestInfo> lvec = new ObservableCollection<ChartRequestInfo>(SensorGraphData);

            m_dbSensorValues.Clear();
            for (uint i = 0; i < u_adbSensorValues.Length; i++)
            {
                m_dbSensorValues.Add(u_adbSensorValues[i]);
            }
            lvec[0] = new ChartRequestInfo(m_boMeasurementReady ? Brushes.Blue : Brushes.Red,
                1,
                1,
                m_dbSensorValues,
                EGraphLineType.GraphLineType_Polyline,
                ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_SensorCurve),
                EGraphInputMode.GraphInputMode_ReadOnly,
                _ERasterGraphMode.RasterGraphMode_Normal);

            // As in SetIdealValues, the queued action swaps only entry 0 into a fresh copy, so an
            // ideal-values update made in between is kept.
            if (m_dispatcher.Thread != Thread.CurrentThread)
            {
                m_dispatcher.BeginInvoke(new Action(() => { ObservableCollection<ChartRequestInfo> lcur = new ObservableCollection<ChartRequestInfo>(SensorGraphData); lcur[0] = lvec[0]; SetGraphData(lcur); }));
            	return;
            }
            SetGraphData(lvec);
        }
        #endregion

        #region public properties

        /// <summary>
        /// Gets or sets the sensor graph data.
        /// </summary>
        /// <value>The sensor graph data.</value>
        public ObservableCollection<ChartRequestInfo> SensorGraphData
        {
            get { return m_SensorGraphData; }
            // Raises the change on every assignment, even when the same instance is assigned
            // again, so bindings always re-read the value.
            set
            {
                m_SensorGraphData = value;
                OnPropertyChanged("SensorGraphData");
            }
        }

        public bool IsSmartGUI
        {
            get { return m_boIsSmartGUI; }
            set
            {
                m_boIsSmartGUI = value;
                OnPropertyChanged("IsSmartGUI");
            }
        }

        private RelayCommand m_CancelCommand;
        public ICommand CancelCommand
        {
            get
            {
                // Created on first read and then reused, so every binding gets the same command
                // instance.
                if (m_CancelCommand == null)
                    m_CancelCommand = new RelayCommand(() => Cancel());
                return m_CancelCommand;
            }
        }
    #endregion public properties

        #region private functions

        private void Cancel()
        {
        }

        #endregion

        #region public functions

        
        /// <summary>
        /// Must be called before StartSensorTest for the module to be started and polled.
        /// </summary>
        public void SetViewModel(ICAMOutputModule u_pOutputModule)
        {
            m_pOutputModule = u_pOutputModule;
        }

        /// <summary>
        /// Passes this object to the module as the callback for the sensor test. A polling worker
        /// is created only when none is running, so a repeated call while a test runs does not
        /// start a second worker.
        /// </summary>
        public void StartSensorTest()
        {
            if (m_pOutputModule != null)
            {
                m_pOutputModule.StartSensorTest(this);
            }

            if (m_BgWorker == null || !m_BgWorker.IsBusy)
            {
                m_BgWorker = new BackgroundWorker();
                // Needed because StopSensorTest calls CancelAsync, which throws
                // InvalidOperationException on a worker without cancellation support.
                m_BgWorker.WorkerSupportsCancellation = true;
                m_BgWorker.DoWork += new DoWorkEventHandler(BgWorker_DoWork);
                m_BgWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(BgWorker_RunWorkerCompleted);

                m_BgWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Stops the module, then ends the worker in three steps: it requests cancellation, sets
        /// the timeout event so the worker leaves its one-second wait at once, and blocks until the
        /// worker signals that it has ended. The caller is held for at most the status poll that is
        /// already running.
        /// </summary>
        public void StopSensorTest()
        {
            if (m_pOutputModule != null)
            {
                m_pOutputModule.StopSensorTest();
            }

            if (m_BgWorker != null)
            {
                m_BgWorker.CancelAsync();
                m_BgWorkerTimeoutEvent.Set();
                // The worker sets this event in the finally block of DoWork, before
                // RunWorkerCompleted is raised, so this wait does not depend on the completion
                // handler running.
                m_BgWorkerTerminationEvent.WaitOne();
                // Clears a signal the worker did not consume, for example when it left the loop
                // because of the status flags. Otherwise the next run's first wait would return at
                // once.
                m_BgWorkerTimeoutEvent.Reset();
                m_BgWorker = null;
            }
        }
        #endregion
    
        /// <summary>
        /// Acts only when the state changes. It rebuilds series 0 in blue when ready and red when
        /// not, over the shared sensor list, keeps series 1, and publishes a new collection.
        /// Because the field starts as false, a first result of false changes nothing here, and the
        /// curve keeps the colour it was last built with.
        /// </summary>
        private void MeasurementReady(bool u_boMeasurementReady)
        {
            if (m_boMeasurementReady != u_boMeasurementReady)
            {
                m_boMeasurementReady = u_boMeasurementReady;
                //NOTE: OnPropertyChanged ist von PropertyVersorgungsnotwendig ist, dort wird
                //das SetzendesObjects getrackt und wenn es sich geändert hat dann
                //neues Setzen aller abhaengiger Bindungen
                ObservableCollection<ChartRequestInfo> lvec = new ObservableCollection<ChartRequestInfo>();
                lvec.Add(new ChartRequestInfo(m_boMeasurementReady ? Brushes.Blue : Brushes.Red,
                    1,
                    1,
                    m_dbSensorValues,
                    EGraphLineType.GraphLineType_Polyline,
                    ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_SensorCurve),
                    EGraphInputMode.GraphInputMode_ReadOnly,
                    _ERasterGraphMode.RasterGraphMode_Normal));

                // Taken from the backing field, so the ideal range that was set last is carried
                // over.
                lvec.Add(m_SensorGraphData[1]);
                SensorGraphData = lvec;
            }
        }

        /// <summary>
        /// Polls the module about once per second until cancellation is requested, the timeout
        /// event is set, the module reports an error, or the test is no longer started. The result
        /// is true only when the last status read shows neither started nor error. Because both
        /// flags start at 0, a run that never polls also yields true.
        /// </summary>
        private void BgWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                BackgroundWorker bw = sender as BackgroundWorker;
                // Reset at the start, so StopSensorTest waits for this run and not for a signal
                // left by the previous one.
                m_BgWorkerTerminationEvent.Reset();

                sbyte bStarted = 0;
                sbyte bError = 0;

                if (m_pOutputModule != null)
                {
                    while (!bw.CancellationPending)
                    {
                        // Returns false after 1000 ms, which sets the polling interval, and
                        // returns true at once when StopSensorTest sets the event.
                        if (m_BgWorkerTimeoutEvent.WaitOne(1000))
                            break;

                        m_pOutputModule.GetSensorTestStatus(out bStarted, out bError);
                        // For example, started=1 and error=0 keeps polling; started=0 and error=0
                        // ends the loop with result true; error=1 ends it with result false.
                        if (Convert.ToBoolean(bError) || (!Convert.ToBoolean(bStarted)))
                            break;
                    }
                }

                if (bw.CancellationPending)
                {
                    // Marks the run as cancelled, so RunWorkerCompleted takes its Cancelled branch
                    // and never reads Result.
                    e.Cancel = true;
                }

                e.Result = !Convert.ToBoolean(bStarted) && !Convert.ToBoolean(bError);
                // Reached after any loop exit, whether or not the run was cancelled, so the module
                // is told the test has finished.
                m_pOutputModule.SensorTestFinished();
            }
            catch (Exception excep)
            {
                e.Result = false;
                // If this call throws, BackgroundWorker passes the exception to RunWorkerCompleted
                // as e.Error.
                ZaldavexExceptions.ThrowExceptionAsSPAException(excep);
            }
            finally
            {
                // Runs on every exit, including exceptions, so the wait in StopSensorTest returns
                // for any run that entered DoWork.
                m_BgWorkerTerminationEvent.Set();
            }
        }

        /// <summary>
        /// An error only shows a dialog and leaves the curve colour as it was. A cancellation turns
        /// the curve red; a normal end turns it blue when the test stopped without an error, red
        /// otherwise.
        /// </summary>
        private void BgWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Reading e.Result throws when Error is set or the run was cancelled, so both cases
            // are handled before the Result branch.
            if (e.Error != null)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e.Error));
            }
            else if (e.Cancelled)
            {
                MeasurementReady(false);
            }
            else
            {
                MeasurementReady((bool)e.Result);
            }
        }
    
        /// <summary>
        /// Both overrides are empty. A running worker is ended only through StopSensorTest.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }
 
        protected override void DisposeUnmanagedResources()
        {
         
        }
   } // EOF CLASS
} // EOF NAMESPACE
