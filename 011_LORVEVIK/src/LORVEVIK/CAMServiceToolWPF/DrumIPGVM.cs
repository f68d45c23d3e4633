/*
 * Serves a service page that reads and sets the drum drive and pulse-generator settings of a
 * device through the shared CAMDeviceControl, and runs a sweep test that writes its results to a
 * CSV file. Bound properties hold what the page shows: GetCmd and the periodic Update fill them
 * from hardware through UpdateDrum and UpdateEVRARIA, and SetCmd copies them back into device
 * parameter structures. StartCmd drives the same paths in a loop. For each drum speed it sets the
 * speed, then for each VCO selector it writes the properties, calls SetCmd("EVRARIA") and polls
 * UpdateEVRARIA, judging each step from the properties those calls update. The base-class flags
 * Successful and GetSetAllowed are the state shared by all of them: each hardware call clears both
 * first, so a failure leaves Successful false for the caller and GetSetAllowed locks the page
 * while a call runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using GALDEVIO.Zaldavex.CAMCLRLib;

using GALDEVIO.Zaldavex.BasicCLRLib;
using DeviceCtrlSvrLib;
using CAMInterOpLib;
using _EDeviceTypeID = DeviceCtrlSvrLib._EDeviceTypeID;

using System.Windows;
using System.Windows.Input;
using GALDEVIO.Zaldavex.WPFControlLib;
using LORVEVIK.CAMServiceToolWPF.Views;
using System.ComponentModel;

using System.IO;   // Dateioperationen

namespace LORVEVIK.CAMServiceToolWPF
{
    public partial class DrumIPGVM : PagesBaseVM
    {
        /// <summary>
        /// Pulse counts tried for each selector in the extended sweep, in ten rows of four columns.
        /// StartCmd picks the row as (selector - 1) % 10, so selectors 1 to 10 and 11 to 20 share
        /// the same rows. It walks the columns from index 3 down to 0. For selector 1 the order is
        /// 51361, 52704, 52683, then 40000. Selector 0, the Default entry, never reads this table.
        /// </summary>
        private static readonly UInt32[,] g_saacuiEVRARIAPulses = new UInt32[,] 
        {
            { 40000, 52683, 52704, 51361 },                 // uiVCOIndex: 1, uiPreScaler: 1
            { 80000, 105000, 105421, 103336 },              // uiVCOIndex: 2, uiPreScaler: 1
            { 160000, 210411, 210843, 207572 },             // uiVCOIndex: 3, uiPreScaler: 1
            { 320000, 420822, 421686, 417195 },             // uiVCOIndex: 4, uiPreScaler: 1
            { 640000, 840000, 843373, 837828 },             // uiVCOIndex: 5, uiPreScaler: 1
            { 1280000, 1682963, 1686746, 1680415 },         // uiVCOIndex: 6, uiPreScaler: 1
            { 2560000, 3387077, 3387096, 3369021 },         // uiVCOIndex: 7, uiPreScaler: 1
            { 5120000, 6770248, 6774193, 6754044 },         // uiVCOIndex: 8, uiPreScaler: 1
            { 10240000, 13516800, 13548387, 13530355 },     // uiVCOIndex: 9, uiPreScaler: 1
            { 20480000, 27306666, 27999901, 28000000 }      // uiVCOIndex: 10, uiPreScaler: 1
        };

        /// <summary>
        /// The number of columns in g_saacuiEVRARIAPulses. The pulse progress bar is scaled by it.
        /// </summary>
        private const Int32 EVRARIALoopCountMax = 4;


        //===========================================================
        private Int32 m_inDrumType = 0;
        /// <summary>
        /// Target speed in rpm. SetCmd sends it in PID and virtual mode, and StartCmd uses it as
        /// the first and lowest speed of the sweep.
        /// </summary>
        private Int32 m_inDrumSpeedRPM = 20;
        /// <summary>
        /// Min and max are written only by UpdateDrum, and only while CaptureMinMax is on, so these
        /// initial values stand until the first capture.
        /// </summary>
        private Int32 m_inDrumSpeedMinRPM = 20;
        private Int32 m_inDrumSpeedMaxRPM = 1200;
        /// <summary>
        /// Measured speed. UpdateDrum and UpdateEVRARIA overwrite it. StartCmd also sets it to the
        /// commanded speed just before it reads the speed back.
        /// </summary>
        private Int32 m_inDrumSpeedRealRPM = 0;
        /// <summary>
        /// PID gains. SetCmd sends them only in PID mode, while StartCmd sends them at every sweep
        /// step. A non-zero gain makes the sweep wait through DoIdle(10000) after each speed change
        /// and puts the gains in the report header.
        /// </summary>
        private Int32 m_inPID_P = 0;
        private Int32 m_inPID_I = 64;
        private Int32 m_inPID_D = 0;
        /// <summary>
        /// Mirrors the device's capture setting. The property setter sends each change to the
        /// device, and StopCmd clears it.
        /// </summary>
        private Boolean m_boCaptureMinMax = false;
        /// <summary>
        /// Cleared by StopCmd for the duration of its device call, so a stop button bound to it
        /// cannot be pressed again meanwhile.
        /// </summary>
        private Boolean m_boStopAllowed = true;
        private Boolean m_boInvertDirection = false;
        /// <summary>
        /// Percentage for uncontrolled mode. SetCmd multiplies it by 100 before sending it.
        /// </summary>
        private double m_dbDrumSpeedPercent = 0;
        /// <summary>
        /// Set point used only in virtual mode. SetCmd sends it rounded after multiplying by 100,
        /// and sends 0 in the other modes.
        /// </summary>
        private double m_dbMotorSetPointPercent = 0;
        /// <summary>
        /// Taken from a device status bit in Update, and only when a safety PLC is present.
        /// Otherwise it keeps its last value.
        /// </summary>
        private Boolean m_boSpeedBelowSSMLimit = true;

        /// <summary>
        /// The start list and end list hold separate item objects, so the two selections cannot
        /// affect each other. InitLists fills both with IDs 0 to 20.
        /// </summary>
        private BindingList<EVRARIAPreScalerListItem> m_VCOSelectorList;
        private EVRARIAPreScalerListItem m_SelectedVCOSelectorItem;
        private BindingList<EVRARIAPreScalerListItem> m_VCOSelectorEndList;
        private EVRARIAPreScalerListItem m_SelectedVCOSelectorEndItem;

        /// <summary>
        /// Raw status code from the device. StartCmd casts it to _EIPGStatus to decide whether an
        /// observation is OK, underrun or unstable.
        /// </summary>
        private Int32 m_inSelectedEVRARIAMode = 0;
        private Boolean m_boSelectedEVRARIAModeEnabled;
        /// <summary>
        /// Pulse count sent by SetCmd("EVRARIA"). UpdateEVRARIA overwrites it with the device
        /// value, and StartCmd overwrites it on every step. For that reason StartCmd copies the
        /// user's value once at the start.
        /// </summary>
        private Int32 m_inEVRARIAPulses = 78394;
        /// <summary>
        /// Offset sent together with the pulse count. StartCmd writes the user's start value back
        /// before each step, because each UpdateEVRARIA replaces it with what the device reports.
        /// </summary>
        private Int32 m_inEncoder0Offset = 4999;
        /// <summary>
        /// Int32.MaxValue for encoder counts and pixel frequency and NaN for the segmenter are what
        /// the page shows until the first successful UpdateEVRARIA replaces them.
        /// </summary>
        private Int32 m_inEncoderPulsesA = Int32.MaxValue;
        private Int32 m_inEncoderPulsesB = Int32.MaxValue;

        /// <summary>
        /// Changing SuppressOutput sends the new value to the device at once. SyncImpulse is only
        /// read back from the device.
        /// </summary>
        private Boolean m_boSuppressOutput;
        private Boolean m_boSyncImpulse;
        private Boolean m_boSyncImpulseEnabled;
        private double m_dbSegmenter = double.NaN;
        private Int32 m_inPixelFrequency = Int32.MaxValue;

        /// <summary>
        /// Sweep settings. ExtendedTest chooses table pulses over the single user value.
        /// MaxDrumSpeed and IncDrumSpeed bound and step the speed, and DrumSpeedTime is the
        /// observation time in seconds.
        /// </summary>
        private Boolean m_boExtendedTest = true;
        private Int32 m_inMaxDrumSpeed = 3000;
        private Int32 m_inIncDrumSpeed = 10;
        private Int32 m_inDrumSpeedTime = 45;      // Anzeigzeit der Drum speed. Min. IP Layer needs 20 sec. for checking the speed!
        /// <summary>
        /// Report path chosen through OpenOutputfile. While it is empty, StartCmd skips the sweep
        /// and only resets the drum.
        /// </summary>
        private String m_strOutputFileName = "";


        //===========================================================
        public DrumIPGVM(ref CAMDeviceControl u_pCAMDeviceCtrl, ref CAMServiceToolVM u_ServiceToolVM, Boolean u_boIsEmulation)
            : base(ref u_pCAMDeviceCtrl, ref u_ServiceToolVM, u_boIsEmulation)
        {
            // Hardware info is read once here so that the first Update gets the current device
            // status bits.
            _HardwareInfo stHardwareInfo = new _HardwareInfo();
            m_pCAMDeviceCtrl.GetHardwareInfo(ref stHardwareInfo);

            // InitLists must run before Update, because UpdateEVRARIA looks up the reported
            // selector in VCOSelectorList.
            InitLists();
            Update(ref stHardwareInfo.abyDeviceStatus);
        }


        //===========================================================
        #region Properties

        public Int32 DrumType
        {
            get { return m_inDrumType; }
            set
            {
                // Notifies all three type flags as well, so every radio button bound to them
                // refreshes when the type changes.
                if (m_inDrumType != value)
                {
                    m_inDrumType = value;
                    this.OnPropertyChanged("DrumType");
                    this.OnPropertyChanged("DrumTypeUncontrolled");
                    this.OnPropertyChanged("DrumTypePID");
                    this.OnPropertyChanged("DrumTypeVirtual");
                }
            }
        }

        /// <summary>
        /// True/False: Controlled or uncontrolled
        /// </summary>
        public Boolean DrumTypeUncontrolled
        {
            // Type 0 is uncontrolled, 1 is PID and 2 is virtual. Setting a flag to false is
            // ignored, so only the button being switched on decides the type.
            get { return (m_inDrumType == 0) ? true : false; }
            set { if (value) DrumType = 0; }
        }

        /// <summary>
        /// True/False: PID or uncontrolled 
        /// </summary>
        public Boolean DrumTypePID
        {
            // True only for type 1. SetCmd then sends the rpm speed together with the three gains.
            get { return (m_inDrumType == 1) ? true : false; }
            set { if (value) DrumType = 1; }
        }

        /// <summary>
        /// True/False: Virtual or PID
        /// </summary>
        public Boolean DrumTypeVirtual
        {
            // True only for type 2. SetCmd then sends the rpm speed with zero gains plus the motor
            // set point.
            get { return (m_inDrumType == 2) ? true : false; }
            set { if (value) DrumType = 2; }
        }


        /// <summary>
        /// Capture MinMax.
        /// </summary>
        public Boolean CaptureMinMax
        {
            get
            {
                return this.m_boCaptureMinMax;
            }
            set
            {
                // The device is told only on a real change. Both StopCmd's reset to false and a
                // user toggle go through here.
                if (m_boCaptureMinMax != value)
                {
                    m_boCaptureMinMax = value;
                    this.OnPropertyChanged("CaptureMinMax");
                    // The bool goes to the device as an SByte, 1 or 0. UpdateDrum reads min and
                    // max only while this flag is set.
                    m_pCAMDeviceCtrl.SetRotationSpeedCapture(Convert.ToSByte(value));
                }
            }
        }

        /// <summary>
        /// InvertDirection.
        /// </summary>
        public Boolean InvertDirection
        {
            get
            {
                return this.m_boInvertDirection;
            }
            set
            {
                if (m_boInvertDirection != value)
                {
                    m_boInvertDirection = value;
                    this.OnPropertyChanged("InvertDirection");
                }
            }
        }

        /// <summary>
        /// Drum speed.
        /// </summary>
        public double DrumSpeedPercent
        {
            get
            {
                return this.m_dbDrumSpeedPercent;
            }
            set
            {
                // Plain bound value. It reaches the device only when SetCmd("Drum") runs in
                // uncontrolled mode.
                if (m_dbDrumSpeedPercent != value)
                {
                    m_dbDrumSpeedPercent = value;
                    this.OnPropertyChanged("DrumSpeedPercent");
                }
            }
        }

        /// <summary>
        /// Drum speed.
        /// </summary>
        public Int32 DrumSpeed
        {
            get
            {
                return this.m_inDrumSpeedRPM;
            }
            set
            {
                // Plain bound value. No device call happens until SetCmd or StartCmd reads it.
                if (m_inDrumSpeedRPM != value)
                {
                    m_inDrumSpeedRPM = value;
                    this.OnPropertyChanged("DrumSpeed");
                }
            }
        }

        /// <summary>
        /// Drum speed min.
        /// </summary>
        public Int32 DrumSpeedMin
        {
            get
            {
                return this.m_inDrumSpeedMinRPM;
            }
            set
            {
                if (m_inDrumSpeedMinRPM != value)
                {
                    m_inDrumSpeedMinRPM = value;
                    this.OnPropertyChanged("DrumSpeedMin");
                }
            }
        }

        /// <summary>
        /// Drum speed max.
        /// </summary>
        public Int32 DrumSpeedMax
        {
            get
            {
                return this.m_inDrumSpeedMaxRPM;
            }
            set
            {
                if (m_inDrumSpeedMaxRPM != value)
                {
                    m_inDrumSpeedMaxRPM = value;
                    this.OnPropertyChanged("DrumSpeedMax");
                }
            }
        }

        /// <summary>
        /// Drum speed real.
        /// </summary>
        public Int32 DrumSpeedReal
        {
            get
            {
                return this.m_inDrumSpeedRealRPM;
            }
            set
            {
                // StartCmd writes the commanded speed here first, and the following UpdateDrum
                // replaces it with the measured one.
                if (m_inDrumSpeedRealRPM != value)
                {
                    m_inDrumSpeedRealRPM = value;
                    this.OnPropertyChanged("DrumSpeedReal");
                }
            }
        }

        /// <summary>
        /// PID P gain.
        /// </summary>
        public Int32 PID_P
        {
            get
            {
                return this.m_inPID_P;
            }
            set
            {
                if (m_inPID_P != value)
                {
                    m_inPID_P = value;
                    this.OnPropertyChanged("PID_P");
                }
            }
        }

        /// <summary>
        /// PID I gain.
        /// </summary>
        public Int32 PID_I
        {
            get
            {
                return this.m_inPID_I;
            }
            set
            {
                if (m_inPID_I != value)
                {
                    m_inPID_I = value;
                    this.OnPropertyChanged("PID_I");
                }
            }
        }

        /// <summary>
        /// PID D gain.
        /// </summary>
        public Int32 PID_D
        {
            get
            {
                return this.m_inPID_D;
            }
            set
            {
                if (m_inPID_D != value)
                {
                    m_inPID_D = value;
                    this.OnPropertyChanged("PID_D");
                }
            }
        }

        /// <summary>
        /// Motor Set Point digits.
        /// </summary>
        public double MotorSetPointPercent
        {
            get
            {
                return this.m_dbMotorSetPointPercent;
            }
            set
            {
                // Kept as a percentage. SetCmd converts it to the device unit only in virtual
                // mode.
                if (m_dbMotorSetPointPercent != value)
                {
                    m_dbMotorSetPointPercent = value;
                    this.OnPropertyChanged("MotorSetPointPercent");
                }
            }
        }

        /// <summary>
        /// StopAllowed.
        /// </summary>
        public Boolean StopAllowed
        {
            get
            {
                return this.m_boStopAllowed;
            }
            set
            {
                if (m_boStopAllowed != value)
                {
                    m_boStopAllowed = value;
                    this.OnPropertyChanged("StopAllowed");
                }
            }
        }

        /// <summary>
        /// SpeedBelowSSMLimit.
        /// </summary>
        public Boolean SpeedBelowSSMLimit
        {
            get
            {
                return this.m_boSpeedBelowSSMLimit;
            }
            set
            {
                // Written from the status bits in Update, never by SetCmd.
                if (m_boSpeedBelowSSMLimit != value)
                {
                    m_boSpeedBelowSSMLimit = value;
                    this.OnPropertyChanged("SpeedBelowSSMLimit");
                }
            }
        }


        /// <summary>
        /// All available pre-scaler.
        /// </summary>
        public BindingList<EVRARIAPreScalerListItem> VCOSelectorList
        {
            get { return m_VCOSelectorList; }
            set
            {
                if (m_VCOSelectorList != value)
                {
                    m_VCOSelectorList = value;
                    this.OnPropertyChanged("VCOSelectorList");
                }
            }
        }

        /// <summary>
        /// Selected pre-scaler item.
        /// </summary>
        public EVRARIAPreScalerListItem SelectedVCOSelector
        {
            get { return m_SelectedVCOSelectorItem; }
            set
            {
                // UpdateEVRARIA sets this to the item whose ID matches the device's selector. It
                // becomes null when no item has that ID. SetCmd and StartCmd read its ID.
                if (m_SelectedVCOSelectorItem != value)
                {
                    m_SelectedVCOSelectorItem = value;
                    this.OnPropertyChanged("SelectedVCOSelector");
                }
            }
        }

        /// <summary>
        /// All available pre-scaler.
        /// </summary>
        public BindingList<EVRARIAPreScalerListItem> VCOSelectorEndList
        {
            get { return m_VCOSelectorEndList; }
            set
            {
                if (m_VCOSelectorEndList != value)
                {
                    m_VCOSelectorEndList = value;
                    this.OnPropertyChanged("VCOSelectorEndList");
                }
            }
        }

        /// <summary>
        /// Selected pre-scaler item.
        /// </summary>
        public EVRARIAPreScalerListItem SelectedVCOSelectorEnd
        {
            get { return m_SelectedVCOSelectorEndItem; }
            set
            {
                // End of the sweep range. StartCmd runs only when the start ID is not greater than
                // this one.
                if (m_SelectedVCOSelectorEndItem != value)
                {
                    m_SelectedVCOSelectorEndItem = value;
                    this.OnPropertyChanged("SelectedVCOSelectorEnd");
                }
            }
        }

        /// <summary>
        /// Mode the EVRARIA Pulse Generator is currently operating:<BR/>
        /// 0: locked with regard to 90kHz<BR/>
        /// 1: possibly unlocked: frequency is slowly lower limit, proper operation is possible, but artefacts are to be expected<BR/>
        /// 2: unlocked: frequency is below lower limit, no proper operation is possible.
        /// </summary>
        public Int32 SelectedEVRARIAMode
        {
            get { return m_inSelectedEVRARIAMode; }
            set
            {
                // StartCmd compares this against the _EIPGStatus values after every UpdateEVRARIA.
                if (m_inSelectedEVRARIAMode != value)
                {
                    m_inSelectedEVRARIAMode = value;
                    this.OnPropertyChanged("SelectedEVRARIAMode");
                }
            }
        }

        public Boolean SelectedEVRARIAModeEnabled
        {
            get
            {
                return m_boSelectedEVRARIAModeEnabled;
            }
            set
            {
                if (m_boSelectedEVRARIAModeEnabled != value)
                {
                    m_boSelectedEVRARIAModeEnabled = value;
                    this.OnPropertyChanged("SelectedEVRARIAModeEnabled");
                }
            }
        }


        /// <summary>
        /// EVRARIA pulses.
        /// </summary>
        public Int32 EVRARIAPulses
        {
            get
            {
                return m_inEVRARIAPulses;
            }
            set
            {
                // Written by the user, by StartCmd per step, and by UpdateEVRARIA from the device,
                // in whichever order they run.
                if (m_inEVRARIAPulses != value)
                {
                    m_inEVRARIAPulses = value;
                    this.OnPropertyChanged("EVRARIAPulses");
                }
            }
        }

        /// <summary>
        /// 0-Offset.
        /// </summary>
        public Int32 Encoder0Offset
        {
            get
            {
                return m_inEncoder0Offset;
            }
            set
            {
                if (m_inEncoder0Offset != value)
                {
                    m_inEncoder0Offset = value;
                    this.OnPropertyChanged("Encoder0Offset");
                }
            }
        }


        /// <summary>
        /// Encoder A pulses.
        /// </summary>
        public Int32 EncoderPulsesA
        {
            get
            {
                return m_inEncoderPulsesA;
            }
            set
            {
                if (m_inEncoderPulsesA != value)
                {
                    m_inEncoderPulsesA = value;
                    this.OnPropertyChanged("EncoderPulsesA");
                }
            }
        }

        /// <summary>
        /// Encoder B pulses.
        /// </summary>
        public Int32 EncoderPulsesB
        {
            get
            {
                return m_inEncoderPulsesB;
            }
            set
            {
                if (m_inEncoderPulsesB != value)
                {
                    m_inEncoderPulsesB = value;
                    this.OnPropertyChanged("EncoderPulsesB");
                }
            }
        }

        /// <summary>
        /// SuppressOutput.
        /// </summary>
        public Boolean SuppressOutput
        {
            get
            {
                return m_boSuppressOutput;
            }
            set
            {
                // Only a real change reaches the device.
                if (m_boSuppressOutput != value)
                {
                    m_boSuppressOutput = value;
                    this.OnPropertyChanged("SuppressOutput");

                    // Successful is cleared before the device call, so an exception from UCXTest
                    // leaves it false. If the control does not implement IUCXDeviceControl,
                    // nothing is sent but Successful still ends true.
                    Successful = false;
                    // The flag travels as one byte, 0 or 1, passed by ref with a length of 1.
                    Byte byValue = Convert.ToByte(m_boSuppressOutput);
                    IUCXDeviceControl pUCXControl = m_pCAMDeviceCtrl as IUCXDeviceControl;
                    if (pUCXControl != null)
                        pUCXControl.UCXTest(_EUCXTestFkt.UCXTestFkt_SuppressOutput, ref byValue, 1);
                    Successful = true;
                }
            }
        }

        /// <summary>
        /// SyncImpulse.
        /// </summary>
        public Boolean SyncImpulse
        {
            get
            {
                return m_boSyncImpulse;
            }
            set
            {
                if (m_boSyncImpulse != value)
                {
                    m_boSyncImpulse = value;
                    this.OnPropertyChanged("SyncImpulse");
                }
            }
        }

        /// <summary>
        /// SyncImpulse.
        /// Sync EVRARIA segmenter impulse.
        /// </summary>
        public Boolean SyncImpulseEnabled
        {
            get
            {
                return m_boSyncImpulseEnabled;
            }
            set
            {
                if (m_boSyncImpulseEnabled != value)
                {
                    m_boSyncImpulseEnabled = value;
                    this.OnPropertyChanged("SyncImpulseEnabled");
                }
            }
        }

        /// <summary>
        /// double get encoder phase from NPG.
        /// </summary>
        public double Segmenter
        {
            get { return m_dbSegmenter; }
            set
            {
                // NaN never equals itself, so assigning NaN while the field already holds NaN
                // still passes this check and raises a notification.
                if (m_dbSegmenter != value)
                {
                    m_dbSegmenter = value;
                    this.OnPropertyChanged("Segmenter");
                }
            }
        }

        /// <summary>
        /// PixelFrequency.
        /// </summary>
        public Int32 PixelFrequency
        {
            get { return m_inPixelFrequency; }
            set
            {
                // UpdateEVRARIA derives this from the pulse count and the measured speed on every
                // refresh.
                if (m_inPixelFrequency != value)
                {
                    m_inPixelFrequency = value;
                    this.OnPropertyChanged("PixelFrequency");
                }
            }
        }

        //--------------------------------
        /// <summary>
        /// ExtendedTest.
        /// </summary>
        public Boolean ExtendedTest
        {
            get { return m_boExtendedTest; }
            set
            {
                if (m_boExtendedTest != value)
                {
                    m_boExtendedTest = value;
                    this.OnPropertyChanged("ExtendedTest");
                }
            }
        }

        /// <summary>
        /// MaxDrumSpeed.
        /// </summary>
        public Int32 MaxDrumSpeed
        {
            get { return m_inMaxDrumSpeed; }
            set
            {
                if (m_inMaxDrumSpeed != value)
                {
                    m_inMaxDrumSpeed = value;
                    this.OnPropertyChanged("MaxDrumSpeed");
                }
            }
        }

        /// <summary>
        /// IncDrumSpeed.
        /// </summary>
        public Int32 IncDrumSpeed
        {
            get { return m_inIncDrumSpeed; }
            set
            {
                if (m_inIncDrumSpeed != value)
                {
                    m_inIncDrumSpeed = value;
                    this.OnPropertyChanged("IncDrumSpeed");
                }
            }
        }

        /// <summary>
        /// DrumSpeedTime.
        /// </summary>
        public Int32 DrumSpeedTime
        {
            get { return m_inDrumSpeedTime; }
            set
            {
                // Read by StartCmd in seconds and turned into milliseconds for the observation
                // loop, so 45 becomes 45000 ms.
                if (m_inDrumSpeedTime != value)
                {
                    m_inDrumSpeedTime = value;
                    this.OnPropertyChanged("DrumSpeedTime");
                }
            }
        }

        /// <summary>
        /// OutputFileName.
        /// </summary>
        public String OutputFileName
        {
            get { return m_strOutputFileName; }
            set
            {
                // Set by OpenOutputfile. It becomes the empty string when the dialog is cancelled.
                if (m_strOutputFileName != value)
                {
                    m_strOutputFileName = value;
                    this.OnPropertyChanged("OutputFileName");
                }
            }
        }

        #endregion


        #region Buttons

        private RelayCommand<String> m_GetCommand = null;
        public ICommand GetCommand
        {
            get
            {
                // Each command is created on first access and reused afterwards, so every binding
                // gets the same instance.
                if (m_GetCommand == null)
                    m_GetCommand = new RelayCommand<String>(this.GetCmd);
                return m_GetCommand;
            }
        }

        /// <summary>
        /// Get.
        /// </summary>
        private void GetCmd(String u_strGet)
        {
            // The view's command parameter picks the block to read. Any other string does nothing.
            switch (u_strGet)
            {
                                case "Drum":
                    UpdateDrum();         // Get the values of HW
                                                            break;
                case "EVRARIA":
                    UpdateEVRARIA();          // Get the values of HW
                                                            break;
            }
        }

        private RelayCommand<String> m_SetCommand = null;
        public ICommand SetCommand
        {
            get
            {
                // Created lazily like the other commands. It passes the view's string to SetCmd.
                if (m_SetCommand == null)
                    m_SetCommand = new RelayCommand<String>(this.SetCmd);
                return m_SetCommand;
            }
        }

        /// <summary>
        /// Set.
        /// </summary>
        private void SetCmd(String u_strSet)
        {
            // Nothing is set without the tool's service access (the machine's service switch).
            if (!m_ServiceToolVM.ServiceAccess)
                return;
            // "Drum" sends drive parameters and "EVRARIA" sends output parameters. StartCmd also
            // calls this method with "EVRARIA" and checks Successful afterwards.
            switch (u_strSet)
            {
                case "Drum":
                    // Both flags are cleared first. They are set true together only after the
                    // device call succeeds, so a thrown exception leaves Successful false.
                    Successful = false;
                    GetSetAllowed = false;

                    try
                    {
                        // The three flags are read once, so exactly one of the mode branches below
                        // applies for the current DrumType.
                        Boolean boIsUncontrolled = DrumTypeUncontrolled;
                        Boolean boIsPID = DrumTypePID;
                        Boolean boIsVirtual = DrumTypeVirtual;
                        _DrumParams stDrumParams = new _DrumParams();

                        #region Copy properties

                        // Copy values from properties to stDrumParams-Variable
                        if (boIsUncontrolled == true)           // If uncontrolled is selected
                        {
                            Double dPercent = DrumSpeedPercent;
                            // Uncontrolled mode sends only the percentage times 100, so 12.5 %
                            // goes out as 1250. Convert.ToUInt32 rounds a fractional result, and a
                            // negative percentage throws, which the catch below reports.
                            stDrumParams.uiDrumSpeed10Permille = Convert.ToUInt32(100 * dPercent);
                        }
                        else if (boIsPID == true || boIsVirtual == true)
                        {
                            // PID and virtual mode send the speed in rpm. The percentage field
                            // stays at its default.
                            stDrumParams.uiDrumSpeedRpm = Convert.ToUInt32(DrumSpeed);
                            if (boIsVirtual == false)
                            {
                                stDrumParams.uiPGain = Convert.ToUInt32(PID_P);
                                stDrumParams.uiIGain = Convert.ToUInt32(PID_I);
                                stDrumParams.uiDGain = Convert.ToUInt32(PID_D);
                            }
                            else
                            {
                                // Virtual mode sends all three gains as 0, whatever the PID
                                // properties hold.
                                stDrumParams.uiPGain = stDrumParams.uiIGain = stDrumParams.uiDGain = 0;
                            }
                        }

                        // The set point is rounded with Math.Round before conversion, so 33.335 %
                        // becomes about 3334. It is forced to 0 outside virtual mode.
                        if (boIsVirtual == true)
                            stDrumParams.uiMotorSetPointForVirtual10Permille = Convert.ToUInt32(Math.Round(MotorSetPointPercent * 100));
                        else
                            stDrumParams.uiMotorSetPointForVirtual10Permille = 0;

                        #endregion

                        // The direction flag and the SSM wait apply only when the tool reports a
                        // safety PLC.
                        if (m_ServiceToolVM.IsSafetyPLCPresent == true)
                        {
                            stDrumParams.boInvertDirection = Convert.ToSByte(InvertDirection);

                            // The wait is needed only for a non-zero speed in either unit. A stop
                            // request, where both are 0, goes out at once.
                            if (stDrumParams.uiDrumSpeed10Permille != 0 || stDrumParams.uiDrumSpeedRpm != 0)
                            {
                                _HardwareInfo stHardwareInfo = new _HardwareInfo();
                                m_pCAMDeviceCtrl.GetHardwareInfo(ref stHardwareInfo);

                                //The SSM control is only determined when regenerating the control element (InitCtrl).
                                //So the speed is not above the SSM limit from the beginning.
                                if (NativeConverter.IsBitSet(_EDeviceStatusBits.DeviceStatusBit_SSMLimitActive, stHardwareInfo.abyDeviceStatus) == true)
                                {
                                    // Polls the status every 100 ms for at most 2 s, leaving early
                                    // as soon as the SSM-limit bit clears.
                                    DateTime dtNow = DateTime.Now;
                                    while ((DateTime.Now - dtNow).TotalSeconds < 2)
                                    {
                                        m_pCAMDeviceCtrl.GetHardwareInfo(ref stHardwareInfo);
                                        if (NativeConverter.IsBitSet(_EDeviceStatusBits.DeviceStatusBit_SSMLimitActive, stHardwareInfo.abyDeviceStatus) == false)
                                            break;
                                        System.Threading.Thread.Sleep(100);
                                    }
                                }

                            }
                        }

                        // Sent whether or not the bit cleared within the 2 s.
                        m_pCAMDeviceCtrl.SetDrumParams(ref stDrumParams);


                        Successful = true;
                        GetSetAllowed = true;
                    }
                    catch (Exception exc)
                    {
                        // On failure only GetSetAllowed is restored. Successful stays false for
                        // callers such as StartCmd.
                        GetSetAllowed = true;
                        ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
                    }
                    break;
                                case "EVRARIA":
                    // Same flag protocol as the drum branch. StartCmd reads the result through
                    // Successful.
                    Successful = false;
                    GetSetAllowed = false;

                    try
                    {
                        _OutputParams stOutputParams = new _OutputParams();

                        #region Copy properties

                        // Copy values from properties to stOutputParams-Variable
                        stOutputParams.eVCOSelectorID = (_EVCOSelectorID)SelectedVCOSelector.ID;
                        // Only the selector, pulse count and offset are copied.
                        // SelectedVCOSelector must be set when this runs, since its ID is read
                        // directly.
                        stOutputParams.uiEVRARIAPulses = (UInt32)EVRARIAPulses;
                        stOutputParams.uiEncoder0Offset = (UInt32)Encoder0Offset;

                        #endregion

                        // The parameters go to the device in one call. Any exception from it is
                        // shown to the user and leaves Successful false.
                        m_pCAMDeviceCtrl.SetOutputParams(ref stOutputParams);

                        Successful = true;
                        GetSetAllowed = true;
                    }
                    catch (Exception exc)
                    {
                        GetSetAllowed = true;
                        ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
                    }
                    break;
            }
        }

        private RelayCommand m_StopCommand = null;
        public ICommand StopCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                if (m_StopCommand == null)
                    m_StopCommand = new RelayCommand(this.StopCmd);
                return m_StopCommand;
            }
        }

        /// <summary>
        /// Stop.
        /// </summary>
        private void StopCmd()
        {
            // StopAllowed is cleared along with the other flags, so the stop control is locked
            // while the device call runs.
            Successful = false;
            GetSetAllowed = false;
            StopAllowed = false;

            try
            {
                // Stops by sending a newly constructed _DrumParams with no field set. StartCmd
                // resets the drum the same way when it finishes.
                _DrumParams stDrumParams = new _DrumParams();
                m_pCAMDeviceCtrl.SetDrumParams(ref stDrumParams);
                // Runs after the drum parameters are sent. Through the setter it also switches the
                // device's min/max capture off.
                CaptureMinMax = false;

                Successful = true;
                GetSetAllowed = true;
                StopAllowed = true;
            }
            catch (Exception exc)
            {
                // Both locks are released on failure too, so the page stays usable after the error
                // dialog.
                GetSetAllowed = true;
                StopAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
            }
        }


        private RelayCommand m_StartCommand = null;
        public ICommand StartCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                if (m_StartCommand == null)
                    m_StartCommand = new RelayCommand(this.StartCmd);
                return m_StartCommand;
            }
        }


        /// <summary>
        /// One sweep result: the desired speed, the measured speed, the selector the device
        /// reported, and whether the EVRARIA became unstable.
        /// </summary>
        private class SParams
        {
            /// <summary>
            /// Filled once per selector at each speed step and collected per selector for the
            /// report.
            /// </summary>
            public UInt32 uiDrumSpeedDesiredRpm = 0;
            public UInt32 uiDrumSpeedRealRpm = 0;
            public _EVCOSelectorID eVCOSelectorInUse = 0;
            public Boolean boInstable = false;
        }

        /// <summary>
        /// Start.
        /// </summary>
        private void StartCmd()
        {
            // Nothing is started without the tool's service access (the machine's service switch).
            if (!m_ServiceToolVM.ServiceAccess)
                return;
            // boRet stays false unless the sweep ran to the end without cancelling and the report
            // was written.
            Boolean boRet = false;
            Successful = false;
            GetSetAllowed = false;

            // All four windows are created before the try block, so both the normal path and the
            // catch can close them.
            ProgressWindow pgWindowProgressEVRARIATest = new ProgressWindow("Progress EVRARIA test");
            ProgressWindow pgWindowProgressVCOSelector = new ProgressWindow("Progress VCO selector");
            ProgressWindow pgWindowProgressTime = new ProgressWindow("Progress time");
            ProgressWindow pgWindowProgressEVRARIAPulses = new ProgressWindow("Progress EVRARIA pulses");

            try
            {
                // Every input is copied once here, because the sweep itself overwrites
                // SelectedVCOSelector, EVRARIAPulses, Encoder0Offset and DrumSpeedReal as it runs.
                _EVCOSelectorID eVCOSelectorIDStart = (_EVCOSelectorID)SelectedVCOSelector.ID;
                _EVCOSelectorID eVCOSelectorIDEnd = (_EVCOSelectorID)SelectedVCOSelectorEnd.ID;

                UInt32 uiObservationTime = (UInt32)DrumSpeedTime;
                UInt32 uiDrumSpeedMin = (UInt32)DrumSpeed;
                UInt32 uiDrumSpeedMax = (UInt32)MaxDrumSpeed;
                UInt32 uiIncDrumSpeed = (UInt32)IncDrumSpeed;
                UInt32 uiEVRARIAPulsesIfNoSpecificDrumSpeed = (UInt32)EVRARIAPulses;
                UInt32 uiEVRARIAPulsesEncoder0OffsetDefault = (UInt32)Encoder0Offset;

                Boolean boExtendedTest = ExtendedTest;

                // The gains are set once, and only uiDrumSpeedRpm changes per step. The percentage
                // field is never set, so every step commands the speed in rpm.
                _DrumParams stDrumParams = new _DrumParams();
                stDrumParams.uiPGain = (UInt32)PID_P;
                stDrumParams.uiIGain = (UInt32)PID_I;
                stDrumParams.uiDGain = (UInt32)PID_D;

                String strOutputFile = OutputFileName;

                // Without a report path nothing is swept. Control falls through to the reset
                // below, and the method ends with Successful false.
                if (String.IsNullOrEmpty(strOutputFile) == true)
                {
                    Successful = false;
                }
                else if (uiObservationTime > 0 && uiDrumSpeedMin > 0 && uiDrumSpeedMin <= uiDrumSpeedMax
                    && eVCOSelectorIDStart <= eVCOSelectorIDEnd
                    && uiIncDrumSpeed > 0 && uiEVRARIAPulsesIfNoSpecificDrumSpeed > 0)
                {
                    // Reached only with valid inputs: a positive observation time, increment and
                    // pulse count, a start speed between 1 and the maximum, and a start selector
                    // not after the end. The hardware info read here feeds only the report header.
                    _HardwareInfo stHardwareInfo = new _HardwareInfo();
                    m_pCAMDeviceCtrl.GetHardwareInfo(ref stHardwareInfo);
                    Window mainWindow = Application.Current.MainWindow;

                    // The windows are stacked one below the other at a fifth of the main window's
                    // width and height. The pulses window is shown only in an extended test, and
                    // the time window moves up to take its place otherwise.
                    pgWindowProgressEVRARIATest.Left = mainWindow.Left + (mainWindow.Width / 5);
                    pgWindowProgressEVRARIATest.Top = mainWindow.Top + (mainWindow.Height / 5);
                    pgWindowProgressEVRARIATest.Show();

                    pgWindowProgressVCOSelector.Left = mainWindow.Left + (mainWindow.Width / 5);
                    pgWindowProgressVCOSelector.Top = pgWindowProgressEVRARIATest.Top + pgWindowProgressEVRARIATest.Height;
                    pgWindowProgressVCOSelector.Show();

                    if (boExtendedTest == true)
                    {
                        pgWindowProgressEVRARIAPulses.Left = mainWindow.Left + (mainWindow.Width / 5);
                        pgWindowProgressEVRARIAPulses.Top = pgWindowProgressVCOSelector.Top + pgWindowProgressVCOSelector.Height;
                        pgWindowProgressEVRARIAPulses.Show();
                    }

                    pgWindowProgressTime.Left = mainWindow.Left + (mainWindow.Width / 5);
                    pgWindowProgressTime.Top = (boExtendedTest == true) ? pgWindowProgressEVRARIAPulses.Top + pgWindowProgressEVRARIAPulses.Height : pgWindowProgressVCOSelector.Top + pgWindowProgressVCOSelector.Height;
                    pgWindowProgressTime.Show();

                    // One list per selector ID, 0 to 20, matching the IDs InitLists creates, so a
                    // selector ID indexes its list directly.
                    List<SParams>[] aListParams = new List<SParams>[20 + 1];
                    for (Int32 inIdx = 0; inIdx < aListParams.Length; inIdx++)
                        aListParams[inIdx] = new List<SParams>();
                    UInt32 uiDrumSpeed = uiDrumSpeedMin;
                    Boolean boRepeat = true,
                            boCancelAll = false;
                    do
                    {
                        // Speeds step up from the minimum. The first speed that reaches or passes
                        // the maximum is clamped to it and ends the loop. With min 20, max 45 and
                        // step 10, the steps are 20, 30, 40 and 45. With min equal to max, there
                        // is a single pass.
                        if (uiDrumSpeedMax > uiDrumSpeed)
                            boRepeat = true;
                        else
                        {
                            boRepeat = false;
                            uiDrumSpeed = uiDrumSpeedMax;
                        }

                        if (pgWindowProgressEVRARIATest.IsVisible == true)
                        {
                            // Shows how far the speed has come between min and max: 30 rpm on a
                            // 20–45 range gives 40 %. With min equal to max, the bar jumps to 100
                            // %.
                            if ((uiDrumSpeedMax - uiDrumSpeedMin) > 0)
                                pgWindowProgressEVRARIATest.SetProgress(Math.Min(100.0 * (uiDrumSpeed - uiDrumSpeedMin) / (uiDrumSpeedMax - uiDrumSpeedMin), 100.0), false);
                            else
                                pgWindowProgressEVRARIATest.SetProgress(100.0, false);
                        }
                        // The inner bars restart at zero for each speed step.
                        if (pgWindowProgressVCOSelector.IsVisible == true)
                            pgWindowProgressVCOSelector.SetProgress(0.0, false);
                        if (pgWindowProgressEVRARIAPulses.IsVisible == true)
                            pgWindowProgressEVRARIAPulses.SetProgress(0.0, false);
                        if (pgWindowProgressTime.IsVisible == true)
                            pgWindowProgressTime.SetProgress(0.0, false);

                        stDrumParams.uiDrumSpeedRpm = uiDrumSpeed;
                        m_pCAMDeviceCtrl.SetDrumParams(ref stDrumParams);
                        // The commanded speed is shown first, and UpdateDrum below replaces it
                        // with the measured one.
                        DrumSpeedReal = (int)uiDrumSpeed;

                        if (stDrumParams.uiPGain > 0 || stDrumParams.uiIGain > 0 || stDrumParams.uiDGain > 0)
                        {
                            // In PID mode the sweep waits through DoIdle(10000) before measuring.
                            // With all gains zero, it measures at once.
                            m_ServiceToolVM.DoIdle(10000);
                        }

                        // UpdateDrum reports through Successful. A failed read cancels the whole
                        // sweep, not just this speed.
                        UpdateDrum();
                        if (Successful == true)
                        {
                            // The measured speed is captured once per speed step and recorded for
                            // every selector at that speed.
                            UInt32 uiDrumSpeedReal = (UInt32)DrumSpeedReal;

                            for (Int32 inVCOSelector = (Int32)eVCOSelectorIDStart; inVCOSelector <= (Int32)eVCOSelectorIDEnd; inVCOSelector++)
                            {
                                if (pgWindowProgressVCOSelector.IsVisible == true)
                                {
                                    // The selector bar shows the position of the current ID within
                                    // the start–end range. With start 1, end 5 and ID 3, it shows
                                    // 50 %.
                                    if ((eVCOSelectorIDEnd - eVCOSelectorIDStart) > 0)
                                        pgWindowProgressVCOSelector.SetProgress(Math.Min(100.0 * (inVCOSelector - (Int32)eVCOSelectorIDStart) / (eVCOSelectorIDEnd - eVCOSelectorIDStart), 100.0), false);
                                    else
                                        pgWindowProgressVCOSelector.SetProgress(100.0, false);
                                }

                                // Cleared once any observation for this selector reports an
                                // unstable status. This ends the pulse loop and marks the
                                // selector's result.
                                Boolean boStable = true;
                                // Starts at EVRARIALoopCountMax, because the index is pre-decremented
                                // before use.
                                Int32 inEVRARIALoopCount = EVRARIALoopCountMax;
                                // Runs once per pulse count: up to four times for selectors 1 to
                                // 20 in an extended test, and once otherwise.
                                do
                                {
                                    UInt32 uiEVRARIAPulses;

                                    if (boExtendedTest == true)
                                    {
                                        // The Default selector uses the user's pulse count even in
                                        // an extended test. Setting the count to 0 makes it a
                                        // single pass.
                                        if (inVCOSelector == 0)
                                        {
                                            uiEVRARIAPulses = uiEVRARIAPulsesIfNoSpecificDrumSpeed;
                                            inEVRARIALoopCount = 0;
                                        }
                                        else
                                        {
                                            // The count goes 4→3 first, so column 3 is used first
                                            // and column 0 last. Selector 12 reads row (12 - 1) %
                                            // 10 = 1, starting with 103336.
                                            uiEVRARIAPulses = g_saacuiEVRARIAPulses[(inVCOSelector - 1) % 10, --inEVRARIALoopCount];
                                        }
                                    }
                                    else
                                    {
                                        // Outside the extended test, every selector uses the
                                        // single user pulse count once.
                                        uiEVRARIAPulses = uiEVRARIAPulsesIfNoSpecificDrumSpeed;
                                        inEVRARIALoopCount = 0;
                                    }

                                    // First always finds a match, because the loop bounds come
                                    // from IDs in this same list. The properties are set so that
                                    // SetCmd("EVRARIA") sends them.
                                    SelectedVCOSelector = VCOSelectorList.First(x => x.ID == inVCOSelector);
                                    EVRARIAPulses = (Int32)uiEVRARIAPulses;
                                    Encoder0Offset = (Int32)uiEVRARIAPulsesEncoder0OffsetDefault;


                                    if (pgWindowProgressVCOSelector.IsVisible == true)
                                    {
                                        if ((eVCOSelectorIDEnd - eVCOSelectorIDStart) > 0)
                                            pgWindowProgressVCOSelector.SetProgress(Math.Min(100.0 * (inVCOSelector - (Int32)eVCOSelectorIDStart) / (eVCOSelectorIDEnd - eVCOSelectorIDStart), 100.0), false);
                                        else
                                            pgWindowProgressVCOSelector.SetProgress(100.0, false);
                                    }
                                    // Runs from 0 % at count 3 to 100 % at count 0. For Default
                                    // and non-extended runs the count is already 0, so this shows
                                    // 100 % at once.
                                    if (pgWindowProgressEVRARIAPulses.IsVisible == true)
                                        pgWindowProgressEVRARIAPulses.SetProgress(Math.Min(100.0 * ((EVRARIALoopCountMax - 1) - inEVRARIALoopCount) / (EVRARIALoopCountMax - 1), 100.0), false);
                                    if (pgWindowProgressTime.IsVisible == true)
                                        pgWindowProgressTime.SetProgress(0.0, false);

                                    // Sends the selector, pulse count and offset set above. The
                                    // service-access check inside was already passed at the top of
                                    // this method.
                                    SetCmd("EVRARIA");
                                    // SetCmd restores GetSetAllowed when it finishes, so the page
                                    // is locked again for the rest of the sweep.
                                    GetSetAllowed = false;
                                    boCancelAll = !Successful;

                                    // The observation time in milliseconds: 45 s gives 45000.
                                    UInt64 ui64ObservationTimeInMs = uiObservationTime * 1000;
                                    DateTime time = DateTime.Now;
                                    // The reference point is in milliseconds, derived from the
                                    // DateTime ticks, matching the bound. With 45 s the bound
                                    // is 45000 ms after the last OK reading.
                                    UInt64 ui64NowInMs = (UInt64)(time.Ticks / TimeSpan.TicksPerMillisecond);
                                    // Polls the device until the status turns unstable, an error
                                    // cancels the run, or no OK status has been seen for longer
                                    // than the observation time.
                                    do
                                    {
                                        // Each poll refreshes all EVRARIA properties from the
                                        // device. DoIdle(0) follows so the progress windows can
                                        // update.
                                        UpdateEVRARIA();
                                        m_ServiceToolVM.DoIdle(0);
                                        if (Successful == true && DrumSpeedReal > 0)        // Sometimes Drum does not spin and reports DrumSpeedReal == 0
                                        {
                                            // Only the three named statuses change anything. Any
                                            // other status neither restarts the timer nor cancels.
                                            switch ((_EIPGStatus)SelectedEVRARIAMode)
                                            {
                                                case _EIPGStatus.EVRARIAStatusOK:
                                                    // An OK status restarts the timer, so the time limit
                                                    // counts from the last OK reading.
                                                    time = DateTime.Now;
                                                    ui64NowInMs = (UInt64)(time.Ticks / TimeSpan.TicksPerMillisecond);
                                                    break;
                                                case _EIPGStatus.EVRARIAStatusUnderrun:
                                                    // An underrun cancels the whole sweep, not just this
                                                    // selector.
                                                    boCancelAll = true;
                                                    break;
                                                case _EIPGStatus.EVRARIAStatusUnstable:
                                                    // An unstable status ends this selector's
                                                    // observation. The selector is still recorded, and
                                                    // the sweep goes on.
                                                    boStable = false;
                                                    break;
                                            }
                                        }
                                        else
                                        {
                                            // A failed read, or a drum reporting 0 rpm, cancels
                                            // the whole sweep.
                                            boCancelAll = true;
                                        }

                                        if (boCancelAll) break;

                                        time = DateTime.Now;
                                        // Milliseconds since the last OK reading. With a 45000 ms
                                        // limit, the loop ends once this passes 45000.
                                        UInt64 ui64DiffInMs = (UInt64)(time.Ticks / TimeSpan.TicksPerMillisecond) - ui64NowInMs;
                                        if (ui64ObservationTimeInMs < ui64DiffInMs) break;          // we want to debounce the result
                                        if (pgWindowProgressTime.IsVisible == true)
                                            pgWindowProgressTime.SetProgress(Math.Min(100.0 * ui64DiffInMs / ui64ObservationTimeInMs, 100.0), false);
                                    } while (boStable == true);

                                    // A cancel leaves the pulse loop here, and the selector loop
                                    // and speed loop then check the same flag.
                                    if (boCancelAll) break;
                                } while (boStable == true && inEVRARIALoopCount > 0);

                                // A cancelled selector is not recorded.
                                if (boCancelAll == true) break;     // on error cancel all

                                // Records the speeds and the selector the device last reported.
                                // After UpdateEVRARIA that can differ from the one requested for
                                // Default.
                                SParams paramInsert = new SParams();
                                paramInsert.uiDrumSpeedDesiredRpm = uiDrumSpeed;
                                paramInsert.uiDrumSpeedRealRpm = uiDrumSpeedReal;
                                paramInsert.eVCOSelectorInUse = (_EVCOSelectorID)SelectedVCOSelector.ID;
                                paramInsert.boInstable = !boStable;
                                // A Default run is stored twice: under Default and under the
                                // selector the device reported. Its report line then sits among
                                // that selector's rows too.
                                if (inVCOSelector == 0)     // merge default to others
                                {
                                    aListParams[inVCOSelector].Add(paramInsert);
                                    aListParams[(Int32)paramInsert.eVCOSelectorInUse].Add(paramInsert);
                                }
                                else
                                {
                                    // For an explicit selector, only stable results are kept. An
                                    // INSTABLE line in the report can therefore come only from a
                                    // Default run.
                                    if (boStable == true)
                                        aListParams[inVCOSelector].Add(paramInsert);
                                }
                            }
                        }
                        else
                            boCancelAll = true;

                        // A cancel stops the speed loop before the next step.
                        if (boCancelAll) break;

                        uiDrumSpeed += uiIncDrumSpeed;
                    } while (boRepeat);

                    // The windows are hidden and closed once the sweep ends, whether it completed
                    // or was cancelled.
                    if (pgWindowProgressEVRARIATest != null)
                    {
                        if (pgWindowProgressEVRARIATest.IsVisible == true)
                            pgWindowProgressEVRARIATest.Hide();
                        pgWindowProgressEVRARIATest.Close();
                    }

                    if (pgWindowProgressVCOSelector != null)
                    {
                        if (pgWindowProgressVCOSelector.IsVisible == true)
                            pgWindowProgressVCOSelector.Hide();
                        pgWindowProgressVCOSelector.Close();
                    }

                    if (pgWindowProgressEVRARIAPulses != null)
                    {
                        if (pgWindowProgressEVRARIAPulses.IsVisible == true)
                            pgWindowProgressEVRARIAPulses.Hide();
                        pgWindowProgressEVRARIAPulses.Close();
                    }

                    if (pgWindowProgressTime != null)
                    {
                        if (pgWindowProgressTime.IsVisible == true)
                            pgWindowProgressTime.Hide();
                        pgWindowProgressTime.Close();
                    }

                    // The references are cleared, so the outer catch, if the reset below throws,
                    // does not close these windows a second time.
                    pgWindowProgressEVRARIATest = null;
                    pgWindowProgressVCOSelector = null;
                    pgWindowProgressEVRARIAPulses = null;
                    pgWindowProgressTime = null;

                    // The status written to the report depends only on whether the sweep was
                    // cancelled.
                    boRet = !boCancelAll;

                    // Write HDD output file
                    try
                    {
                        // StreamWriter creates or overwrites the chosen file. Any exception while
                        // writing is caught below and only turns the result to false, with no
                        // dialog.
                        using (StreamWriter file = new StreamWriter(strOutputFile))
                        {
                            String strLine;
                            // The board revision is added to the first header line only when the
                            // tool knows a positive revision ID.
                            if (m_ServiceToolVM.HWInfo.BoardRevisionID > 0)
                            {
                                String strBoardRevisionID = m_ServiceToolVM.HWInfo.BoardRevisionID.ToString();
                                // The module ID is printed as at least four lowercase hex digits
                                // after "0x".
                                strLine = String.Format("NIOS Revision: {0}, NIOS Module ID: 0x{1:x4}, Board revision: {2}\n", stHardwareInfo.acNIOSRevision.ToString(), stHardwareInfo.uiNIOSModuleID, strBoardRevisionID);
                            }
                            else
                            {
                                strLine = String.Format("NIOS Revision: {0}, NIOS Module ID: 0x{1:x4}", stHardwareInfo.acNIOSRevision.ToString(), stHardwareInfo.uiNIOSModuleID);
                            }
                            file.WriteLine(strLine);
                            // A non-extended run leaves an empty word in place of EXTENDED. The
                            // status reads ERROR if the sweep was cancelled.
                            strLine = String.Format("EVRARIA and VCO {0} test. Status: {1}", (boExtendedTest == true) ? "EXTENDED" : "", (boRet == true) ? "OK" : "ERROR");
                            file.WriteLine(strLine);
                            strLine = String.Format("EVRARIA: {0} pulses, 0-Offset: {1} pulses", uiEVRARIAPulsesIfNoSpecificDrumSpeed, uiEVRARIAPulsesEncoder0OffsetDefault);
                            file.WriteLine(strLine);
                            strLine = String.Format("Drumspeed min/max/increment: {0}/{1}/{2} rpm", uiDrumSpeedMin, uiDrumSpeedMax, uiIncDrumSpeed);
                            file.WriteLine(strLine);
                            // With any non-zero gain the header lists the three gains. Otherwise
                            // it reports the internal encoder.
                            if (stDrumParams.uiPGain > 0 || stDrumParams.uiIGain > 0 || stDrumParams.uiDGain > 0)
                                strLine = String.Format("Observationtime: {0} sec, P/I/D-Gain: {1}/{2}/{3}", uiObservationTime, stDrumParams.uiPGain, stDrumParams.uiIGain, stDrumParams.uiDGain);
                            else
                                strLine = String.Format("Observationtime: {0} sec, Internal encoder", uiObservationTime);
                            file.WriteLine(strLine);
                            // Data lines use semicolons, matching this column header.
                            strLine = "VCO-Selector;Drumspeed desired/rpm;Drumspeed real/rpm;Result";
                            file.WriteLine(strLine);

                            // Writes selector lists in ID order, so Default results come first.
                            for (Int32 inVCOSelector = 0; inVCOSelector < aListParams.Length; inVCOSelector++)
                            {
                                List<SParams> aListSortedParams = new List<SParams>();
                                Int32 inLen = (aListParams[inVCOSelector] != null) ? aListParams[inVCOSelector].Count : 0;
                                // A selection sort by desired rpm that removes each lowest entry
                                // from the source list. A list holding 40, 20, 30 is written as
                                // 20, 30, 40 and left empty afterwards.
                                while (inLen > 0)
                                {
                                    Int32 inLowest = 0;
                                    UInt32 uiDrumSpeedLowest = aListParams[inVCOSelector][0].uiDrumSpeedDesiredRpm;

                                    for (Int32 inIdx = 1; inIdx < inLen; inIdx++)
                                    {
                                        SParams paramTemp = aListParams[inVCOSelector][inIdx];
                                        // The strict comparison keeps the earlier entry when two
                                        // desired speeds are equal, so equal speeds keep their
                                        // recording order.
                                        if (uiDrumSpeedLowest > paramTemp.uiDrumSpeedDesiredRpm)
                                        {
                                            inLowest = inIdx;
                                            uiDrumSpeedLowest = paramTemp.uiDrumSpeedDesiredRpm;
                                        }
                                    }
                                    SParams paramInsert = aListParams[inVCOSelector][inLowest];
                                    aListSortedParams.Add(paramInsert);
                                    aListParams[inVCOSelector].RemoveAt(inLowest);
                                    inLen = aListParams[inVCOSelector].Count;
                                }
                                inLen = aListSortedParams.Count;
                                for (Int32 inIdx = 0; inIdx < inLen; inIdx++)
                                {
                                    SParams param = aListSortedParams[inIdx];
                                    if (inVCOSelector == 0)
                                        strLine = String.Format("Default({0});{1};{2};{3}", (Int32)param.eVCOSelectorInUse - 1, param.uiDrumSpeedDesiredRpm, param.uiDrumSpeedRealRpm, (param.boInstable == true) ? "INSTABLE" : "");
                                    else
                                        strLine = String.Format("{0};{1};{2};{3}", (Int32)param.eVCOSelectorInUse - 1, param.uiDrumSpeedDesiredRpm, param.uiDrumSpeedRealRpm, (param.boInstable == true) ? "INSTABLE" : "");
                                    file.WriteLine(strLine);
                                }
                            }

                            // The writer is closed inside the using block. The using statement
                            // then disposes it on exit.
                            file.Close();
                        }
                    }
                    catch (Exception)
                    {
                        boRet = false;
                    }
                }

                #region reset

                // The drum always gets default parameters at the end, whether the sweep ran, was
                // cancelled, or was skipped for invalid input.
                stDrumParams = new _DrumParams();
                m_pCAMDeviceCtrl.SetDrumParams(ref stDrumParams);
                #endregion

            }
            catch (Exception exc)
            {
                // Each window is closed only if it was not already cleared on the normal path.
                if (pgWindowProgressEVRARIATest != null)
                {
                    if (pgWindowProgressEVRARIATest.IsVisible == true)
                        pgWindowProgressEVRARIATest.Hide();
                    pgWindowProgressEVRARIATest.Close();
                }

                if (pgWindowProgressVCOSelector != null)
                {
                    if (pgWindowProgressVCOSelector.IsVisible == true)
                        pgWindowProgressVCOSelector.Hide();
                    pgWindowProgressVCOSelector.Close();
                }

                if (pgWindowProgressEVRARIAPulses != null)
                {
                    if (pgWindowProgressEVRARIAPulses.IsVisible == true)
                        pgWindowProgressEVRARIAPulses.Hide();
                    pgWindowProgressEVRARIAPulses.Close();
                }

                if (pgWindowProgressTime != null)
                {
                    if (pgWindowProgressTime.IsVisible == true)
                        pgWindowProgressTime.Hide();
                    pgWindowProgressTime.Close();
                }

                pgWindowProgressEVRARIATest = null;
                pgWindowProgressVCOSelector = null;
                pgWindowProgressEVRARIAPulses = null;
                pgWindowProgressTime = null;

                // After any exception the drum is also sent default parameters before the error is
                // shown.
                _DrumParams stDrumParams = new _DrumParams();
                m_pCAMDeviceCtrl.SetDrumParams(ref stDrumParams);
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
            }


            // Successful reflects the whole run. It is false when the sweep was skipped, cancelled
            // or could not be written.
            Successful = boRet;
            GetSetAllowed = true;

        }

        private RelayCommand m_OpenOutputFileCommand = null;
        public ICommand OpenOutputFileCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                if (m_OpenOutputFileCommand == null)
                    m_OpenOutputFileCommand = new RelayCommand(this.OpenOutputfile);
                return m_OpenOutputFileCommand;
            }
        }

        private void OpenOutputfile()
        {
            // Opens a file dialog starting at c:\ and filtered to CSV files. The remaining
            // arguments are passed as shown.
            SelectFileDialog FileDlg = new SelectFileDialog("c:\\", new String[] { "Comma separated Files (*.csv)|*.csv||" }, false, true,
                                                            false, false, false, 0, _EPDFLicenseMode.PDFLicenseMode_NoPDF, FileSelectOptions.None, true, false);
            Boolean? boDlgRes = FileDlg.ShowDialog();
            if (boDlgRes == true)
            {
                // The chosen file becomes the report path for the next StartCmd.
                OutputFileName = FileDlg.SelectedFileAndExtension;
            }
            else
            {
                // Cancelling clears the path, and StartCmd then skips the sweep.
                OutputFileName = "";
            }
        }

        #endregion


        #region Helper methods for initialization and to get DrumSpeed and DrumSpeedReal values

        private void InitLists()
        {
            BindingList<EVRARIAPreScalerListItem> items = new BindingList<EVRARIAPreScalerListItem>();
            BindingList<EVRARIAPreScalerListItem> itemsEnd = new BindingList<EVRARIAPreScalerListItem>();

            // Builds IDs 0 to 20. ID 0 is labelled Default, and every other ID is labelled with ID
            // minus 1, so the labels run 0 to 19.
            for (Int32 iVCOSelector = 0; iVCOSelector <= 20; iVCOSelector++)
            {
                items.Add(new EVRARIAPreScalerListItem((iVCOSelector == 0) ? "Default" : String.Format("{0}", (iVCOSelector - 1)), iVCOSelector));
                itemsEnd.Add(new EVRARIAPreScalerListItem((iVCOSelector == 0) ? "Default" : String.Format("{0}", (iVCOSelector - 1)), iVCOSelector));
            }
            VCOSelectorList = items;
            VCOSelectorEndList = itemsEnd;
            // The start defaults to Default and the end to the last ID, so a sweep started with
            // the defaults covers all 21 selectors.
            SelectedVCOSelector = VCOSelectorList[0];
            SelectedVCOSelectorEnd = VCOSelectorEndList[VCOSelectorEndList.Count - 1];
        }

        /// <summary>
        /// Reads the measured speed and, while capture is on, the min/max speeds. It reports
        /// through Successful, which StartCmd checks after each speed change.
        /// </summary>
        private void UpdateDrum()
        {
            Successful = false;
            GetSetAllowed = false;

            try
            {
                UInt32 uiDrumSpeedReal = 0;
                SByte bySpeedBelowSSMLimit = 0;

                // The below-limit byte returned here is not used. SpeedBelowSSMLimit comes from
                // the status bits in Update instead.
                m_pCAMDeviceCtrl.GetRotationSpeed(ref uiDrumSpeedReal, ref bySpeedBelowSSMLimit);

                DrumSpeedReal = (Int32)uiDrumSpeedReal;

                // Min and max are read only while capture is on, and otherwise keep their last
                // values.
                if (CaptureMinMax)
                {
                    UInt32 uiDrumSpeedMin = 0;
                    UInt32 uiDrumSpeedMax = 0;
                    m_pCAMDeviceCtrl.GetRotationSpeedMinMax(ref uiDrumSpeedMin, ref uiDrumSpeedMax);
                    DrumSpeedMin = (Int32)uiDrumSpeedMin;
                    DrumSpeedMax = (Int32)uiDrumSpeedMax;
                }

                Successful = true;
                GetSetAllowed = true;
            }
            catch (Exception exc)
            {
                // On failure the page is unlocked, the error is shown, and Successful stays false.
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
            }
        }


        /// <summary>
        /// Refreshes the selector, pulse counts, offset, status, segmenter position, speed, pixel
        /// frequency and sync impulse in one pass. StartCmd polls it during each observation and
        /// reads the results from these properties.
        /// </summary>
        private void UpdateEVRARIA()
        {
            Successful = false;
            GetSetAllowed = false;

            try
            {
                _EVRARIAAndEncoderPulses stEVRARIAAndEncoderPulses;

                _HardwareInfo stHardwareInfo = new _HardwareInfo();
                // The hardware info is read on every call, including each poll of a running sweep.
                m_pCAMDeviceCtrl.GetHardwareInfo(ref stHardwareInfo);

                // These device types have no EVRARIA data. The method returns with Successful still
                // false, so a sweep running on them cancels.
                if (stHardwareInfo.eDeviceTypeID == _EDeviceTypeID.DeviceTypeID_Orion
                    || stHardwareInfo.eDeviceTypeID == _EDeviceTypeID.DeviceTypeID_Pluto)
                {
                    // An early return leaves Successful false and the page still locked. A sweep
                    // running on these device types therefore cancels at the first poll.
                    return;
                }


                //Output params
                stEVRARIAAndEncoderPulses = new _EVRARIAAndEncoderPulses();
                // Both encoder counts go in as 5000 by ref, and whatever the device call leaves
                // there is shown.
                stEVRARIAAndEncoderPulses.uiEncoderPulsesA = 5000;
                stEVRARIAAndEncoderPulses.uiEncoderPulsesB = 5000;

                m_pCAMDeviceCtrl.GetEVRARIAAndEncoderPulses(ref stEVRARIAAndEncoderPulses);

                // FirstOrDefault gives null when no list item has the reported selector ID.
                SelectedVCOSelector = VCOSelectorList.FirstOrDefault(obj => obj.ID == (Int32)stEVRARIAAndEncoderPulses.eVCOSelectorID);

                EVRARIAPulses = (Int32)stEVRARIAAndEncoderPulses.uiEVRARIAPulses;
                Encoder0Offset = (Int32)stEVRARIAAndEncoderPulses.uiEncoder0Offset;
                EncoderPulsesA = (Int32)stEVRARIAAndEncoderPulses.uiEncoderPulsesA;
                EncoderPulsesB = (Int32)stEVRARIAAndEncoderPulses.uiEncoderPulsesB;
                // The status is stored as a number, and StartCmd casts it back to _EIPGStatus.
                SelectedEVRARIAMode = (Int32)stEVRARIAAndEncoderPulses.eEVRARIAStatus;

                double dbSegmenter = 0;
                m_pCAMDeviceCtrl.GetSegmenterPosition(ref dbSegmenter);
                Segmenter = dbSegmenter;

                UInt32 uiDrumSpeedReal = 0;
                SByte bySpeedBelowSSMLimit = 0;
                m_pCAMDeviceCtrl.GetRotationSpeed(ref uiDrumSpeedReal, ref bySpeedBelowSSMLimit);
                DrumSpeedReal = (Int32)uiDrumSpeedReal;

                // Pulses per revolution times rpm divided by 60, computed in unsigned 32-bit
                // integer arithmetic, so the division truncates. 78394 pulses at 600 rpm gives
                // 47036400 / 60 = 783940.
                PixelFrequency = (Int32)(stEVRARIAAndEncoderPulses.uiEVRARIAPulses * uiDrumSpeedReal / 60);

                SByte bySyncImpulse = 0;
                m_pCAMDeviceCtrl.GetSyncImpulse(ref bySyncImpulse);
                // A non-zero byte from the device reads as true.
                SyncImpulse = Convert.ToBoolean(bySyncImpulse);

                Successful = true;
                GetSetAllowed = true;
            }
            catch (Exception exc)
            {
                // On failure the page is unlocked, the error is shown, and Successful stays false.
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));

            }
        }



        /// <summary>
        /// Clears the device control reference. Every method here that talks to the device uses
        /// this field, so the call belongs after the page's last device access.
        /// </summary>
        public void ReleaseAllInterfaces()
        {
            //Release your interfaces.
            //Interfaces should not be used for there ref counting isn't exactly fit C#.
            m_pCAMDeviceCtrl = null;

        }

        /// <summary>
        /// Called with the device status bits, once by the constructor and otherwise from outside.
        /// It sets the SSM flag from those bits and, while the base class's update timer flag is
        /// on, reads the drum and EVRARIA values.
        /// </summary>
        public override void Update(ref Byte[] u_deviceStatusBits)
        {
            // The SSM bit is evaluated only when the tool reports a safety PLC. Without one,
            // SpeedBelowSSMLimit keeps its value.
            if (m_ServiceToolVM != null && m_ServiceToolVM.IsSafetyPLCPresent == true)
            {
                SpeedBelowSSMLimit = NativeConverter.IsBitSet(_EDeviceStatusBits.DeviceStatus_StatusRotationDriveBelowSSMLimit, u_deviceStatusBits);
            }
            if (m_boUpdateTimerActivated == true)
            {
                // Drum values are read before the EVRARIA values. Both calls set DrumSpeedReal, so
                // the later one wins.
                UpdateDrum();          // Get the values of HW
                UpdateEVRARIA();          // Get the values of HW
            }
        }

        #endregion

    } // end of class
} // end of namespace
