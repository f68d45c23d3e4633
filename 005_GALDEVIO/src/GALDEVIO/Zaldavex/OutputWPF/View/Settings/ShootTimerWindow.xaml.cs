using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.ComponentModel;
using System.Windows.Threading;

using GALDEVIO.Zaldavex.CAMCLRLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.ModernUI.Windows;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
    {
    /// <summary>
    /// Interaction logic for ShootTimerWindow.xaml
    /// </summary>
    public partial class ShootTimerWindow : ModernDialog, INotifyPropertyChanged
        {
        #region constants and defines

        #endregion constants and defines

        #region types

        /// <summary>
        /// Callbacks from the caller. A false result from ShutterOpenCB cancels the shot and closes
        /// the window.
        /// </summary>
        public delegate void SetSingleShotCB();
        public delegate void CancelSingleShotCB();
        public delegate bool ShutterOpenCB();

        #endregion types

        #region class methods
        #endregion class methods

        #region init / exit

        /// <summary>
        /// Counts down u_uiTimeTillShot seconds, then opens the shutter unless u_boNOTShutterOpen
        /// is set, and sets the shot. It closes u_uiShootTime milliseconds later. Null set and
        /// cancel callbacks are skipped.
        /// </summary>
        public ShootTimerWindow(uint u_uiTimeTillShot,uint u_uiShootTime, bool u_boNOTShutterOpen,SetSingleShotCB u_SetSingleShotCB,CancelSingleShotCB u_CancelSingleShotCB,ShutterOpenCB u_ShutterOpenCB)
        {
            // set color of blob next to close button to orange
            base.TitleBlobBrush = System.Windows.Media.Brushes.Orange;

            InitializeComponent();

            DataContext = this;

            CurrentTime = u_uiTimeTillShot;
            ShutterWillBeOpened = false;

            m_uiShootTimeMSec = u_uiShootTime;
            m_boKeepShutterClosed = u_boNOTShutterOpen;
            m_SetSingleShotCB = u_SetSingleShotCB;
            m_CancelSingleShotCB = u_CancelSingleShotCB;
            m_ShutterOpenCB = u_ShutterOpenCB;

            m_Timer = new DispatcherTimer();
            m_Timer.Tick += TimerTillShot_Tick;
            // One tick per second, and each tick lowers CurrentTime by one. A start value of 3
            // gives the shot at about 3 s.
            m_Timer.Interval = new TimeSpan(0,0, 0,1);
            // Stop then Start puts the first tick one full interval after this point.
            m_Timer.Stop();
            m_Timer.Start();
        }

        #endregion init / exit

        #region public functions

        public uint CurrentTime
        {
            get
            {
                return m_uiCurrentTime;
            }

            set
            {
                if (m_uiCurrentTime != value)
                {
                    m_uiCurrentTime = value;
                    OnPropertyChanged("CurrentTime");
                    // ShowLaserLogo is derived from CurrentTime, so its change is raised together
                    // with it.
                    OnPropertyChanged("ShowLaserLogo");
                }
            }
        }

        public bool ShutterWillBeOpened
        {
            get
            {
                return m_boShutterWillBeOpened;
            }

            set
            {
                if (m_boShutterWillBeOpened != value)
                {
                    m_boShutterWillBeOpened = value;
                    OnPropertyChanged("ShutterWillBeOpened");
                }
            }
        }

        public bool ShowLaserLogo
        {
            get
            {
                // True once the countdown has reached zero.
                return (CurrentTime<1);
            }
        }
        /// <summary>
        /// Stops whichever timer is running without calling the cancel callback or closing the
        /// window.
        /// </summary>
        public void KillTimer()
        {
            if (m_Timer != null)
                {
                m_Timer.Stop();
                }
        }

        #endregion public functions

        #region private functions

        // the cross thread update caused a problem
        // was solved as proposed at:
        // http://stackoverflow.com/questions/2128257/exception-update-viewer-must-be-called-on-thread-viewer-was-created-on
        // is a difficult issue...

        // callback function for timer tick to update the time on shootscreen (countdown)
        private void TimerTillShot_Tick(object sender, System.EventArgs e)
            {
            CurrentTime--;

            if (CurrentTime == 0)
                {
                // Stopped first because Dispatcher.Invoke below pumps messages, and a further tick
                // there would decrement again.
                m_Timer.Stop();

                try
                    {
                    // open laser shutter
                    // already done in TimerStart() in Shot.cs

                    if (!m_boKeepShutterClosed)
                        {
                        // trigger an update of the text "Shutter will be opened", before opening the shutter
                        ShutterWillBeOpened = true;

                        // trigger an immediate update of the UI, before opening the shutter                        
                        // http://stackoverflow.com/questions/25890262/how-to-update-wpf-ui-from-another-function-in-the-same-thread
                        // wait without blocking the UI thread
                        base.Dispatcher.Invoke(delegate () { }, DispatcherPriority.ContextIdle);                        
                        }


                    if (m_ShutterOpenCB != null)
                    {                       

                    // Defaults to success so that with the shutter kept closed the shot still goes
                    // ahead.
                    bool boShutterOpenSuccess = true;

                    // open shutter only if m_boKeepShutterClosed is false
                    if (!m_boKeepShutterClosed)
                        {
                        // A false result or an exception here cancels the shot and closes the
                        // window.
                        boShutterOpenSuccess = m_ShutterOpenCB();
                        }

                        if (boShutterOpenSuccess)
                        {
                            // update the text "Shutter will be opened"
                            ShutterWillBeOpened = false;

                            // api call single shoot at that time, to get the laser logo shown to early
                            if (m_SetSingleShotCB != null)
                                {
                                m_SetSingleShotCB();
                                }

                            // The countdown timer is replaced by a one-shot timer whose tick ends
                            // the shot. With a shoot time of 500 the window closes about half a
                            // second after the shot is set.
                            m_Timer = null;
                            m_Timer = new DispatcherTimer();
                            m_Timer.Tick += TimerShoot_Tick;
                            m_Timer.Interval = new TimeSpan(0, 0, 0, 0, (int)m_uiShootTimeMSec);
                            m_Timer.Stop();
                            m_Timer.Start();
                            }
                        else
                            {
                            if (m_CancelSingleShotCB != null)
                                {
                                m_CancelSingleShotCB();
                                }
                            this.Close();
                            }
                        }
                    }
                catch (Exception ex)
                    {
                    // Any failure while opening the shutter or setting the shot calls cancel
                    // before the error is shown.
                    if (m_CancelSingleShotCB != null)
                        {
                        m_CancelSingleShotCB();
                        }

                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                    this.Close();
                    }
                }
        }

        // callback function for timer tick to trigger a single shot
        private void TimerShoot_Tick(object sender, System.EventArgs e)
            {
            // Stopped and dropped so this tick runs only once.
            m_Timer.Stop();
            m_Timer = null;

            if (m_CancelSingleShotCB != null)
                {
                m_CancelSingleShotCB();                
                }

            this.Close();
            }

        // callback function for cancel button
        private void Button_Click(object sender, RoutedEventArgs e)
            {
            // Cancel works in both phases. m_Timer is null only after the shot timer has fired or
            // cancel has run.
            if (m_Timer != null)
                {
                m_Timer.Stop();
                m_Timer = null;
                }

            if (m_CancelSingleShotCB != null)
                {
                m_CancelSingleShotCB();
                }

            this.Close();
            }

        // The framework's OK and Cancel, the close button of the title bar and Alt+F4 only close
        // the window: while a timer still runs, closing stops it and cancels as the Cancel button does
        protected override void OnClosing(CancelEventArgs e)
            {
            if ((m_Timer != null) && m_Timer.IsEnabled)
                {
                m_Timer.Stop();
                m_Timer = null;

                if (m_CancelSingleShotCB != null)
                    {
                    m_CancelSingleShotCB();
                    }
                }

            base.OnClosing(e);
            }

        #endregion private functions



        #region PropertyChanged stuff

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
            {
            // Copied to a local so that a handler removed between the check and the call cannot
            // cause a null reference.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                {
                handler(this, new PropertyChangedEventArgs(propertyName));
                }
            }

        /// <summary>
        /// Calls to this method are removed from builds where DEBUG is not defined.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
            {
            // Verify that the property name matches a real,
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
                {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    {
                    throw new Exception(msg);
                    }
                }
            }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        #endregion PropertyChanged stuff






        #region class attributes and controls

        /// <summary>
        /// Holds the countdown timer first and the shot timer after it. It is null once the shot
        /// has ended or was cancelled.
        /// </summary>
        private DispatcherTimer m_Timer;

        // shoot time like used in settings
        private UInt32 m_uiShootTimeMSec;
        // flag controlling if shutter is opened or kept closed
        private Boolean m_boKeepShutterClosed = true;

        // call back function for shot.cs to take the image
        // must be called immediately before opening the laser shutter
        private SetSingleShotCB m_SetSingleShotCB;

        // call back function for shot.cs to cancel the single shot
        // must not be called at the end and in stop shutter (should be taken care of automatically there)
        private CancelSingleShotCB m_CancelSingleShotCB;

        // call back function for shot.cs to open the laser shutter
        private ShutterOpenCB m_ShutterOpenCB;

        // time till shot in seconds, used as class attribute to allow for updating GUI
        private UInt32 m_uiCurrentTime;

        // flag indicating if shutter will be opened
        private bool m_boShutterWillBeOpened;

        #endregion class attributes and controls
        }
    }
