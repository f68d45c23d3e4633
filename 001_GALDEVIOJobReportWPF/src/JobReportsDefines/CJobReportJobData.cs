/*
 * Holds one job's report record as properties a WPF view can bind to through
 * INotifyPropertyChanged. It covers identity, engraving times, laser power, channel counts, output
 * and sleeve settings, movement after output, environment readings and device options. Nearly
 * every setter stores the value only when it differs from the current one, then raises
 * PropertyChanged with the property's name. A few setters reshape what they store: OpenArea
 * divides by 100, the engrave start and stop times can drop their last three characters, and
 * OutputTechnologyType, OutputMode and MoveAfterOutput set a matching label from
 * Properties.Resources before announcing themselves. The full constructor writes most fields
 * directly, so those setter rules apply only to assignments made afterwards.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using CAMDeviceLib;
using CAMInterOpLib;
using _EOutputTechnologyType = CAMInterOpLib._EOutputTechnologyType;
using _EPrintformMeasurementMode = CAMInterOpLib._EPrintformMeasurementMode;
using _ETypeOfOutputDevice = CAMInterOpLib._ETypeOfOutputDevice;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// CJobReportJobData
    /// </summary>
    public class CJobReportJobData: INotifyPropertyChanged
    {
        #region private memebers

        /// <summary>
        /// JobId starts at -1 and keeps it until a value is assigned, as do JobStatus and the three
        /// full-area settings further down. The setters accept any int, including further negative
        /// values.
        /// </summary>
        private int m_inJobId = -1;
        private string m_strJobName = "";
        private string m_strEngraveStartTime = "";
        private string m_strEngraveStopTime = "";
        private string m_strDeviceName = "";
        private string m_strHostName = "";
        private string m_strUserName = "";

        /// <summary>
        /// The laser power bounds are stored independently. Nothing here checks that LaserPwrMin is
        /// at or below LaserPwrMax.
        /// </summary>
        private double m_dbLaserPwrMin = 0;
        private double m_dbLaserPwrMax = 0;
        private string m_strJobWarnings = "";
        private string m_strJobStatusText = "";
        /// <summary>
        /// The channel counts, the delayed rows and the engraving steps are uint, so a negative
        /// count cannot be stored, and the initial 0 is shown as 0.
        /// </summary>
        private uint m_uiDelayedRows = 0;
        private bool m_boIsMultibeam = false;
        private uint m_uiNrOfChannels = 0;
        private uint m_uiEngravingSteps = 0;
        private uint m_uiNrOfChannelsMin = 0;
        private uint m_uiNrOfChannelsMax = 0;
        /// <summary>
        /// JobType starts at the None member of the measurement-mode enum from CAMInterOpLib.
        /// Neither the default constructor nor the field initialiser ties it to any label.
        /// </summary>
        private _EPrintformMeasurementMode m_eJobType = _EPrintformMeasurementMode.PrintformMeasurementMode_None;

        private double m_dbOpenArea = 0;
        private int m_inJobStatus = -1;

        /// <summary>
        /// Kept as a plain int. This class does not map it to an enum or a label.
        /// </summary>
        private int m_inIndustrySectorMachineType = 0;
        private string m_strMachineSerial = "";

        private double m_dbExposerIntensity = 0;
        private double m_dbExposeTime = 0;
        /// <summary>
        /// Starts at Undefined, which matches the UV label that m_strOutputTechnologyString is
        /// initialised with. The two must agree, because the OutputTechnologyType setter rewrites
        /// the label only when the enum value actually changes.
        /// </summary>
        _EOutputTechnologyType m_eOutputTechnologyType = _EOutputTechnologyType.OutputTechnologyType_Undefined;
        private double m_dbAdditionalEncoderNullOffset = 0;

        /// <summary>
        /// Starts at Both while m_strOutputModeString stays null. The OutputMode setter labels only
        /// Endless and Finite, so Both has no label unless OutputModeString is set directly.
        /// </summary>
        _ETypeOfOutputDevice m_eOutputMode = _ETypeOfOutputDevice.TypeOfOutputDevice_Both;
        /// <summary>
        /// Set only through GeneralLenghtUnit. Neither constructor assigns it, so it stays 0 unless
        /// that property is set.
        /// </summary>
        uint m_uiGeneralLenghtUnit = 0;
        uint m_uiRetainer = 0;
        double m_dbRetainerSizeLeft = 0;
        double m_dbRetainerSizeRight = 0;
        double m_dbCircum = 0;
        double m_dbWidth = 0;
        bool m_boTestOutput = false;
        bool m_boFastAdvance = false;
        bool m_boBlowUpSleeve = false;
        bool m_boPowerOffAfter = false;
        /// <summary>
        /// Starts at Home, paired with the Home label in m_strMoveAfterOutputString. Assigning Home
        /// later therefore raises nothing and keeps that label.
        /// </summary>
        _EMoveAfterOutput m_eMoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_Home;
        double m_dbMoveAfterAngravePos = 0;
        string m_strPowerOnAt = "";
        double m_dbMoveHeadThickness = 0;
        double m_dbMoveHeadCircum = 0;
        double m_dbHumidity = 0;
        double m_dbEnvironmentTemp = 0;

        /// <summary>
        /// Has no initialiser, so OutputModeString returns null until OutputMode becomes Endless or
        /// Finite or the label is assigned directly.
        /// </summary>
        private string m_strOutputModeString;
        /// <summary>
        /// Starts as an empty list. The full constructor replaces it with a new list built from its
        /// array, so later changes to that array do not reach this list.
        /// </summary>
        List<int> m_DeviceGraph = new List<int>();

        string m_strBIVersion = "";

        /// <summary>
        /// The default label is read from the resources when the instance is created, so it follows
        /// the resource culture in effect at that moment.
        /// </summary>
        string m_strOutputTechnologyString = Properties.Resources.EnumString_OutputTechnology_UV_Mode;
        /// <summary>
        /// Starts null. The DeviceNameSNrString setter tests for the empty string, not null, so the
        /// first assignment of any value, including an empty string, raises a change.
        /// </summary>
        private string m_strDeviceNameSNr;
        /// <summary>
        /// The default label matches the Home default of m_eMoveAfterOutput, so a new instance
        /// shows the Home label without any setter running.
        /// </summary>
        string m_strMoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Home;

        /// <summary>
        /// These three int settings start at -1, from both the initialiser and the default
        /// constructor. They are exposed through the matching Int properties without any
        /// conversion.
        /// </summary>
        int m_inSkipFullAreas = -1;
        int m_inMillFullAreasAfterEngrave = -1;
        int m_inHooverAfterEngrave = -1;

        /// <summary>
        /// The mask expose mode starts at MaskOnly while its label field starts empty. No setter in
        /// this class derives the label from the mode, so MaskExposeModeString has to be assigned
        /// separately.
        /// </summary>
        _EMaskExposeMode m_eMaskExposeMode = _EMaskExposeMode.MaskExposeMode_MaskOnly;
        string m_strMaskExposeModeString = "";
        /// <summary>
        /// These device option flags both start false. Neither constructor sets them; only their
        /// properties do.
        /// </summary>
        bool m_boHasUVExposerOption = false;
        bool m_boHasPulsExtentionOption = false;

        #endregion

        #region constructor

        /// <summary>
        /// Default constructor
        /// </summary>
        public CJobReportJobData()
        {
            // Repeats the field initialisers for the identity, laser, channel, status, machine,
            // exposure, environment and full-area fields. The output, retainer, movement, label
            // and device-graph fields keep only their initialisers. Writing the fields directly
            // raises no PropertyChanged.
            this.m_inJobId = -1;
            this.m_strJobName = "";
            this.m_strEngraveStartTime = "";
            this.m_strEngraveStopTime = "";
            this.m_strDeviceName = "";
            this.m_strHostName = "";
            this.m_strUserName = "";

            this.m_dbLaserPwrMin = 0;
            this.m_dbLaserPwrMax = 0;
            this.m_strJobWarnings = "";
            this.m_strJobStatusText = "";
            this.m_uiDelayedRows = 0;
            this.m_boIsMultibeam = false;
            this.m_uiNrOfChannels = 0;
            this.m_uiEngravingSteps = 0;
            this.m_uiNrOfChannelsMin = 0;
            this.m_uiNrOfChannelsMax = 0;
            this.m_eJobType = _EPrintformMeasurementMode.PrintformMeasurementMode_None;

            this.m_dbOpenArea = 0;
            this.m_inJobStatus = -1;

            this.m_inIndustrySectorMachineType = 0;
            this.m_strMachineSerial = "";

            this.m_dbExposerIntensity = 0;
            this.m_dbExposeTime = 0;
            this.m_eOutputTechnologyType = _EOutputTechnologyType.OutputTechnologyType_Undefined;
            this.m_dbAdditionalEncoderNullOffset = 0;

            this.m_strBIVersion = "";
            this.m_dbHumidity = 0;
            this.m_dbEnvironmentTemp = 0;

            this.m_inSkipFullAreas = -1;
            this.m_inMillFullAreasAfterEngrave = -1;
            this.m_inHooverAfterEngrave = -1;
        }

        /// <summary>
        /// This constructor assigns most backing fields directly. OutputTechnologyType, OutputMode
        /// and MoveAfterOutput go through their setters, so their labels follow the given values.
        /// GeneralLenghtUnit, IsVariLex and
        /// IsInfoSelected are not set here.
        /// </summary>
        public CJobReportJobData(
                                 int u_inJobId, 
                                 string u_strJobName, 
                                 string u_strEngraveStartTime, 
                                 string u_strEngraveStopTime, 
                                 string u_strDeviceName, 
                                 string u_strHostName, 
                                 string u_strUserName, 

                                 double u_dbLaserPwrMin,
                                 double u_dbLaserPwrMax,
                                 string u_strJobWarnings,
                                 string u_strJobStatusText,
                                 uint u_uiDelayedRows,
                                 bool u_boIsMultibeam,
                                 uint u_uiNrOfChannels,
                                 uint u_uiEngravingSteps,
                                 uint u_uiNrOfChannelsMin,
                                 uint u_uiNrOfChannelsMax,
                                 _EPrintformMeasurementMode u_eJobType,

                                 double u_dbOpenArea,
                                 int u_inJobStatus,


                                 int u_inIndustrySectorMachineType, 
                                 string u_strMachineSerial,
                                 
                                 double u_dbExposerIntensity,
                                 double u_dbExposeTime,
                                 _EOutputTechnologyType u_eOutputTechnologyType,
                                 double u_dbAdditionalEncoderNullOffset,
                                 _ETypeOfOutputDevice u_eOutputMode,
                                 uint u_uiRetainer,
                                 double u_dbRetainerSizeLeft,
                                 double u_dbRetainerSizeRight,
                                 double u_dbCircum,
                                 double u_dbWidth,
                                 bool u_boTestOutput,
                                 bool u_boFastAdvance,
                                 bool u_boBlowUpSleeve,
                                 bool u_boPowerOffAfter,
                                 _EMoveAfterOutput u_eMoveAfterOutput,
                                 double u_dbMoveAfterAngravePos,
                                 string u_strPowerOnAt,
                                 double u_dbMoveHeadThickness,
                                 double u_dbMoveHeadCircum,
                                 int[] u_DeviceGraph,
                                 string u_strBIVersion,
                                 double u_dbHumidity,
                                 double u_dbEnvironmentTemp,
                                 int u_inSkipFullAreas,
                                 int u_inMillFullAreasAfterEngrave,
                                 int u_inHooverAfterEngrave,
                                 _EMaskExposeMode u_eMaskExposeMode
                                 )
        {
            // The values are stored exactly as given, so the trimming done by the engrave time
            // setters and the division done by the OpenArea setter do not apply here. Example:
            // u_dbOpenArea = 2500 is stored as 2500, whereas assigning OpenArea = 2500 afterwards
            // stores 25.
            this.m_inJobId = u_inJobId;
            this.m_strJobName = u_strJobName;
            this.m_strEngraveStartTime = u_strEngraveStartTime;
            this.m_strEngraveStopTime = u_strEngraveStopTime;
            this.m_strDeviceName = u_strDeviceName;
            this.m_strHostName = u_strHostName;
            this.m_strUserName = u_strUserName;

            this.m_dbLaserPwrMin = u_dbLaserPwrMin;
            this.m_dbLaserPwrMax = u_dbLaserPwrMax;
            this.m_strJobWarnings = u_strJobWarnings;
            this.m_strJobStatusText = u_strJobStatusText;
            this.m_uiDelayedRows = u_uiDelayedRows;
            this.m_boIsMultibeam = u_boIsMultibeam;
            this.m_uiNrOfChannels = u_uiNrOfChannels;
            this.m_uiEngravingSteps = u_uiEngravingSteps;
            this.m_uiNrOfChannelsMin = u_uiNrOfChannelsMin;
            this.m_uiNrOfChannelsMax = u_uiNrOfChannelsMax;
            this.m_eJobType = u_eJobType;

            this.m_dbOpenArea = u_dbOpenArea;
            this.m_inJobStatus = u_inJobStatus;

            this.m_inIndustrySectorMachineType = u_inIndustrySectorMachineType;
            this.m_strMachineSerial = u_strMachineSerial;
            

            this.m_dbExposerIntensity = u_dbExposerIntensity;
            this.m_dbExposeTime = u_dbExposeTime;
            // Going through the setter derives OutputTechnologyString. DLX sets the IR label.
            // Undefined equals the initial value, so the setter does nothing and the UV label from
            // the field initialiser stays.
            this.OutputTechnologyType = u_eOutputTechnologyType;
            this.m_dbAdditionalEncoderNullOffset = u_dbAdditionalEncoderNullOffset;

            // Goes through the setter so that Endless or Finite get their label. Passing Both
            // equals the initial value and leaves OutputModeString null.
            this.OutputMode = u_eOutputMode;
            this.m_uiRetainer = u_uiRetainer;
            this.m_dbRetainerSizeLeft = u_dbRetainerSizeLeft;
            this.m_dbRetainerSizeRight = u_dbRetainerSizeRight;
            this.m_dbCircum = u_dbCircum;
            this.m_dbWidth = u_dbWidth;
            this.m_boTestOutput = u_boTestOutput;

            this.m_boFastAdvance = u_boFastAdvance;
            this.m_boBlowUpSleeve = u_boBlowUpSleeve;
            this.m_boPowerOffAfter = u_boPowerOffAfter;
            // Goes through the setter so the movement label follows the value. Passing Home equals
            // the initial value, so the setter does nothing and the Home label from the
            // initialiser remains.
            this.MoveAfterOutput = u_eMoveAfterOutput;
            this.m_dbMoveAfterAngravePos = u_dbMoveAfterAngravePos;
            this.m_strPowerOnAt = u_strPowerOnAt;
            this.m_dbMoveHeadThickness = u_dbMoveHeadThickness;
            this.m_dbMoveHeadCircum = u_dbMoveHeadCircum;
            // The List<int> constructor copies the array's elements into a new list, and a null
            // array makes it throw ArgumentNullException.
            this.m_DeviceGraph = new List<int>(u_DeviceGraph);
            this.m_strBIVersion = u_strBIVersion;
            this.m_dbHumidity = u_dbHumidity;
            this.m_dbEnvironmentTemp = u_dbEnvironmentTemp;
            this.m_inSkipFullAreas = u_inSkipFullAreas;
            this.m_inMillFullAreasAfterEngrave = u_inMillFullAreasAfterEngrave;
            this.m_inHooverAfterEngrave = u_inHooverAfterEngrave;
            // Only the mode is stored. MaskExposeModeString keeps its empty initial value.
            this.m_eMaskExposeMode = u_eMaskExposeMode;
        }

        #endregion

        #region public properties

        /// <summary>
        /// A plain auto-property with no change notification. Assigning it raises no
        /// PropertyChanged, so a bound view is not told of the new value. The full constructor does
        /// not set it, so it starts false.
        /// </summary>
        public bool IsInfoSelected { get; set; }
        /// <summary>
        /// JobId
        /// </summary>
        public int JobId
        {
            get
            {
                return this.m_inJobId;
            }
            set
            {
                // Like most setters here, the equality test stops repeated assignments from
                // raising PropertyChanged, so bound views refresh only on real changes.
                if (this.m_inJobId != value)
                {
                    this.m_inJobId = value;
                    this.OnPropertyChanged("JobId");
                }
            }
        }

        /// <summary>
        /// DatabaseJobName
        /// </summary>
        public string JobName
        {
            get
            {
                return this.m_strJobName;
            }
            set
            {
                if (this.m_strJobName != value)
                {
                    this.m_strJobName = value;
                    this.OnPropertyChanged("JobName");
                }
            }
        }

        /// <summary>
        /// DatabaseStartEngraveTime
        /// </summary>
        public string EngraveStartTime
        {
            get
            {
                return this.m_strEngraveStartTime;
            }
            set
            {
                if (this.m_strEngraveStartTime != value)
                {
                    // Values of at most 2 characters are stored unchanged. A longer value whose
                    // second-to-last character is a colon loses its last three characters; any
                    // other value is stored as given. Example: a 19-character value with a colon
                    // at index 17 keeps only its first 16 characters.
                    if (value.Length > 2)
                    {
                        if (value[value.Length - 2] == ':')
                        {
                            this.m_strEngraveStartTime = value.Remove(value.Length - 3);
                        }
                        else
                        {
                            this.m_strEngraveStartTime = value;
                        }
                    }
                    else
                    {
                        this.m_strEngraveStartTime = value;
                    }

                    // Announced whichever branch stored the value, so listeners read the trimmed
                    // form when one applies.
                    this.OnPropertyChanged("EngraveStartTime");
                }
            }
        }

        /// <summary>
        /// DatabaseStopEngraveTime
        /// </summary>
        public string EngraveStopTime
        {
            get
            {
                return this.m_strEngraveStopTime;
            }
            set
            {
                if (this.m_strEngraveStopTime != value)
                {
                    // Same rule as EngraveStartTime. Example: a 10-character value with a colon at
                    // index 8 is stored as its first 7 characters, while a value of 2 characters
                    // or fewer is kept as it is.
                    if (value.Length > 2)
                    {
                        if (value[value.Length - 2] == ':')
                        {
                            this.m_strEngraveStopTime = value.Remove(value.Length - 3);
                        }
                        else
                        {
                            this.m_strEngraveStopTime = value;
                        }
                    }
                    else
                    {
                        this.m_strEngraveStopTime = value;
                    }
                    this.OnPropertyChanged("EngraveStopTime");
                }
            }
        }

        /// <summary>
        /// DeviceName
        /// </summary>
        public string DeviceName
        {
            get
            {
                return this.m_strDeviceName;
            }
            set
            {
                if (this.m_strDeviceName != value)
                {
                    this.m_strDeviceName = value;
                    this.OnPropertyChanged("DeviceName");
                }
            }
        }

        /// <summary>
        /// HostName
        /// </summary>
        public string HostName
        {
            get
            {
                return this.m_strHostName;
            }
            set
            {
                if (this.m_strHostName != value)
                {
                    this.m_strHostName = value;
                    this.OnPropertyChanged("HostName");
                }
            }
        }

        /// <summary>
        /// UserName
        /// </summary>
        public string UserName
        {
            get
            {
                return this.m_strUserName;
            }
            set
            {
                if (this.m_strUserName != value)
                {
                    this.m_strUserName = value;
                    this.OnPropertyChanged("UserName");
                }
            }
        }

        /// <summary>
        /// DatabaseLaserPwrMin
        /// </summary>
        public double LaserPwrMin
        {
            get
            {
                return this.m_dbLaserPwrMin;
            }
            set
            {
                // Doubles are compared exactly, so a value that differs only in its last digits
                // still counts as a change. NaN is never equal to itself, so assigning NaN raises
                // the event every time.
                if (this.m_dbLaserPwrMin != value)
                {
                    this.m_dbLaserPwrMin = value;
                    this.OnPropertyChanged("LaserPwrMin");
                }
            }
        }

        /// <summary>
        /// DatabaseLaserPwrMax
        /// </summary>
        public double LaserPwrMax
        {
            get
            {
                return this.m_dbLaserPwrMax;
            }
            set
            {
                if (this.m_dbLaserPwrMax != value)
                {
                    this.m_dbLaserPwrMax = value;
                    this.OnPropertyChanged("LaserPwrMax");
                }
            }
        }

        /// <summary>
        /// DatabaseJobWarnings
        /// </summary>
        public string JobWarnings
        {
            get
            {
                return this.m_strJobWarnings;
            }
            set
            {
                if (this.m_strJobWarnings != value)
                {
                    this.m_strJobWarnings = value;
                    this.OnPropertyChanged("JobWarnings");
                }
            }
        }

        /// <summary>
        /// DatabaseJobStatusText
        /// </summary>
        public string JobStatusText
        {
            get
            {
                return this.m_strJobStatusText;
            }
            set
            {
                if (this.m_strJobStatusText != value)
                {
                    this.m_strJobStatusText = value;
                    this.OnPropertyChanged("JobStatusText");
                }
            }
        }

        /// <summary>
        /// DatabaseDelayedRows
        /// </summary>
        public uint DelayedRows
        {
            get
            {
                return this.m_uiDelayedRows;
            }
            set
            {
                if (this.m_uiDelayedRows != value)
                {
                    this.m_uiDelayedRows = value;
                    this.OnPropertyChanged("DelayedRows");
                }
            }
        }

        /// <summary>
        /// DatabaseIsMultibeam
        /// </summary>
        public bool IsMultibeam
        {
            get
            {
                return this.m_boIsMultibeam;
            }
            set
            {
                if (this.m_boIsMultibeam != value)
                {
                    // Stored separately from the channel counts. Setting it does not change
                    // NrOfChannels or its minimum and maximum.
                    this.m_boIsMultibeam = value;
                    this.OnPropertyChanged("IsMultibeam");
                }
            }
        }

        /// <summary>
        /// DatabaseNrOfChannels
        /// </summary>
        public uint NrOfChannels
        {
            get
            {
                return this.m_uiNrOfChannels;
            }
            set
            {
                if (this.m_uiNrOfChannels != value)
                {
                    this.m_uiNrOfChannels = value;
                    this.OnPropertyChanged("NrOfChannels");
                }
            }
        }

        /// <summary>
        /// DatabaseEngravingSteps
        /// </summary>
        public uint EngravingSteps
        {
            get
            {
                return this.m_uiEngravingSteps;
            }
            set
            {
                if (this.m_uiEngravingSteps != value)
                {
                    this.m_uiEngravingSteps = value;
                    this.OnPropertyChanged("EngravingSteps");
                }
            }
        }

        /// <summary>
        /// DatabaseNrOfChannelsMin
        /// </summary>
        public uint NrOfChannelsMin
        {
            get
            {
                return this.m_uiNrOfChannelsMin;
            }
            set
            {
                // The minimum and maximum channel counts are stored independently. Nothing here
                // keeps NrOfChannelsMin at or below NrOfChannelsMax.
                if (this.m_uiNrOfChannelsMin != value)
                {
                    this.m_uiNrOfChannelsMin = value;
                    this.OnPropertyChanged("NrOfChannelsMin");
                }
            }
        }

        /// <summary>
        /// DatabaseNrOfChannelsMax
        /// </summary>
        public uint NrOfChannelsMax
        {
            get
            {
                return this.m_uiNrOfChannelsMax;
            }
            set
            {
                if (this.m_uiNrOfChannelsMax != value)
                {
                    this.m_uiNrOfChannelsMax = value;
                    this.OnPropertyChanged("NrOfChannelsMax");
                }
            }
        }

        /// <summary>
        /// DatabaseJobType
        /// </summary>
        public _EPrintformMeasurementMode JobType
        {
            get
            {
                return this.m_eJobType;
            }
            set
            {
                // Enum values are compared by their underlying number, so an integer cast to the
                // enum type is stored and announced like a named member, even if it matches none.
                if (this.m_eJobType != value)
                {
                    this.m_eJobType = value;
                    this.OnPropertyChanged("JobType");
                }
            }
        }

        /// <summary>
        /// DatabaseOpenArea
        /// </summary>
        public double OpenArea
        {
            get
            {
                return this.m_dbOpenArea;
            }
            set
            {
                if (this.m_dbOpenArea != value)
                {
                    //Open area field in database stored as value which need to divide with 100 to give correct value
                    this.m_dbOpenArea = value / 100;
                    // Example: assigning 4550 stores 45.5 and announces OpenArea, and the getter
                    // returns that divided value.
                    this.OnPropertyChanged("OpenArea");
                }
            }
        }

        /// <summary>
        /// DatabaseJobStatus
        /// </summary>
        public int JobStatus
        {
            get
            {
                return this.m_inJobStatus;
            }
            set
            {
                if (this.m_inJobStatus != value)
                {
                    // Accepts any int. JobStatusText is a separate property and is not derived
                    // from this value.
                    this.m_inJobStatus = value;
                    this.OnPropertyChanged("JobStatus");
                }
            }
        }

        /// <summary>
        /// DatabaseIndustrySectorMachineType
        /// </summary>
        public int IndustrySectorMachineType
        {
            get
            {
                return this.m_inIndustrySectorMachineType;
            }
            set
            {
                if (this.m_inIndustrySectorMachineType != value)
                {
                    this.m_inIndustrySectorMachineType = value;
                    this.OnPropertyChanged("IndustrySectorMachineType");
                }
            }
        }

        /// <summary>
        /// DatabaseMachineSerial
        /// </summary>
        public string MachineSerial
        {
            get
            {
                return this.m_strMachineSerial;
            }
            set
            {
                if (this.m_strMachineSerial != value)
                {
                    this.m_strMachineSerial = value;
                    this.OnPropertyChanged("MachineSerial");
                }
            }
        }

        /// <summary>
        /// DatabaseExposerIntensity
        /// </summary>
        public double ExposerIntensity
        {
            get
            {
                return this.m_dbExposerIntensity;
            }
            set
            {
                if (this.m_dbExposerIntensity != value)
                {
                    this.m_dbExposerIntensity = value;
                    this.OnPropertyChanged("ExposerIntensity");
                }
            }
        }

        /// <summary>
        /// DatabaseExposeTime
        /// </summary>
        public double ExposeTime
        {
            get
            {
                return this.m_dbExposeTime;
            }
            set
            {
                if (this.m_dbExposeTime != value)
                {
                    this.m_dbExposeTime = value;
                    this.OnPropertyChanged("ExposeTime");
                }
            }
        }

        /// <summary>
        /// IsVariLex
        /// </summary>
        public bool IsVariLex { get; set; }

        /// <summary>
        /// OutputTechnologyType
        /// </summary>
        public _EOutputTechnologyType OutputTechnologyType
        {
            get
            {
                return this.m_eOutputTechnologyType;
            }
            set
            {
                if (this.m_eOutputTechnologyType != value)
                {
                    this.m_eOutputTechnologyType = value;
                    // The two checks are independent. Any technology other than Undefined or DLX
                    // leaves OutputTechnologyString as it was; for example, switching from DLX to
                    // a third member keeps the IR label.
                    if (this.m_eOutputTechnologyType == _EOutputTechnologyType.OutputTechnologyType_Undefined)
                    {
                        this.OutputTechnologyString = Properties.Resources.EnumString_OutputTechnology_UV_Mode;
                    }
                    if (this.m_eOutputTechnologyType == _EOutputTechnologyType.OutputTechnologyType_DLX)
                    {
                        this.OutputTechnologyString = Properties.Resources.EnumString_OutputTechnology_IR_Mode;
                    }

                    // Raised after OutputTechnologyString, so a listener reacting to
                    // OutputTechnologyType already reads the matching label.
                    this.OnPropertyChanged("OutputTechnologyType");
                }
            }
        }

        /// <summary>
        /// OutputTechnologyString
        /// </summary>
        public string OutputTechnologyString
        {
            get
            {
                return this.m_strOutputTechnologyString;
            }
            set
            {
                // Also passes when the stored label is null, so assigning null over null still
                // raises a change. Any other repeated value raises nothing.
                if (this.m_strOutputTechnologyString != value || this.m_strOutputTechnologyString == null)
                {
                    this.m_strOutputTechnologyString = value;
                    this.OnPropertyChanged("OutputTechnologyString");
                }
            }
        }

        /// <summary>
        /// DatabaseAdditionalEncoderNullOffset
        /// </summary>
        public double AdditionalEncoderNullOffset
        {
            get
            {
                return this.m_dbAdditionalEncoderNullOffset;
            }
            set
            {
                if (this.m_dbAdditionalEncoderNullOffset != value)
                {
                    this.m_dbAdditionalEncoderNullOffset = value;
                    this.OnPropertyChanged("AdditionalEncoderNullOffset");
                }
            }
        }

        /// <summary>
        /// GeneralLenghtUnit
        /// </summary>
        public uint GeneralLenghtUnit
        {
            get
            {
                return this.m_uiGeneralLenghtUnit;
            }
            set
            {
                if (this.m_uiGeneralLenghtUnit != value)
                {
                    this.m_uiGeneralLenghtUnit = value;
                    this.OnPropertyChanged("OutputGeneralLenghtUnit");
                }
            }
        }

        /// <summary>
        /// OutputMode
        /// </summary>
        public _ETypeOfOutputDevice OutputMode
        {
            get
            {
                return this.m_eOutputMode;
            }
            set
            {
                if (this.m_eOutputMode != value)
                {
                    this.m_eOutputMode = value;
                    // Only Endless and Finite set a label. Every other mode, including the
                    // initial Both, leaves OutputModeString unchanged. The label is set before
                    // OutputMode is announced.
                    if (this.m_eOutputMode == _ETypeOfOutputDevice.TypeOfOutputDevice_Endless)
                    {
                        this.OutputModeString = Properties.Resources.EnumString_OutputDevice_Endless;
                    }
                    if (this.m_eOutputMode == _ETypeOfOutputDevice.TypeOfOutputDevice_Finite)
                    {
                        this.OutputModeString = Properties.Resources.EnumString_OutputDevice_Finite;
                    }
                    this.OnPropertyChanged("OutputMode");
                }
            }
        }

        /// <summary>
        /// JobOutputModeString
        /// </summary>
        public string OutputModeString
        {
            get
            {
                return this.m_strOutputModeString;
            }
            set
            {
                // A plain string comparison. The field starts null, so the first label that
                // OutputMode sets always raises a change.
                if (this.m_strOutputModeString != value)
                {
                    this.m_strOutputModeString = value;
                    this.OnPropertyChanged("OutputModeString");
                }
            }
        }

        /// <summary>
        /// DatabaseRetainer
        /// </summary>
        public uint Retainer
        {
            get
            {
                return this.m_uiRetainer;
            }
            set
            {
                if (this.m_uiRetainer != value)
                {
                    // Retainer and the left and right retainer sizes are stored independently. A
                    // size is kept even when Retainer is 0.
                    this.m_uiRetainer = value;
                    this.OnPropertyChanged("Retainer");
                }
            }
        }

        /// <summary>
        /// DatabaseRetainerSizeLeft
        /// </summary>
        public double RetainerSizeLeft
        {
            get
            {
                return this.m_dbRetainerSizeLeft;
            }
            set
            {
                if (this.m_dbRetainerSizeLeft != value)
                {
                    this.m_dbRetainerSizeLeft = value;
                    this.OnPropertyChanged("RetainerSizeLeft");
                }
            }
        }

        /// <summary>
        /// DatabaseRetainerSizeRight
        /// </summary>
        public double RetainerSizeRight
        {
            get
            {
                return this.m_dbRetainerSizeRight;
            }
            set
            {
                if (this.m_dbRetainerSizeRight != value)
                {
                    this.m_dbRetainerSizeRight = value;
                    this.OnPropertyChanged("RetainerSizeRight");
                }
            }
        }

        /// <summary>
        /// DatabaseCircum
        /// </summary>
        public double Circum
        {
            get
            {
                return this.m_dbCircum;
            }
            set
            {
                if (this.m_dbCircum != value)
                {
                    // Stored as given, with no unit conversion. GeneralLenghtUnit is kept
                    // separately and is not applied to this value or to Width.
                    this.m_dbCircum = value;
                    this.OnPropertyChanged("Circum");
                }
            }
        }

        /// <summary>
        /// DatabaseWidth
        /// </summary>
        public double Width
        {
            get
            {
                return this.m_dbWidth;
            }
            set
            {
                if (this.m_dbWidth != value)
                {
                    this.m_dbWidth = value;
                    this.OnPropertyChanged("Width");
                }
            }
        }

        /// <summary>
        /// DatabaseTestOutput
        /// </summary>
        public bool TestOutput
        {
            get
            {
                return this.m_boTestOutput;
            }
            set
            {
                if (this.m_boTestOutput != value)
                {
                    // This flag and the three after it raise their event only when toggled, so
                    // setting the same value twice announces it once.
                    this.m_boTestOutput = value;
                    this.OnPropertyChanged("TestOutput");
                }
            }
        }

        /// <summary>
        /// DatabaseFastAdvance
        /// </summary>
        public bool FastAdvance
        {
            get
            {
                return this.m_boFastAdvance;
            }
            set
            {
                if (this.m_boFastAdvance != value)
                {
                    this.m_boFastAdvance = value;
                    this.OnPropertyChanged("FastAdvance");
                }
            }
        }

        /// <summary>
        /// DatabaseBlowUpSleeve
        /// </summary>
        public bool BlowUpSleeve
        {
            get
            {
                return this.m_boBlowUpSleeve;
            }
            set
            {
                if (this.m_boBlowUpSleeve != value)
                {
                    this.m_boBlowUpSleeve = value;
                    this.OnPropertyChanged("BlowUpSleeve");
                }
            }
        }

        /// <summary>
        /// DatabasePowerOffAfter
        /// </summary>
        public bool PowerOffAfter
        {
            get
            {
                return this.m_boPowerOffAfter;
            }
            set
            {
                if (this.m_boPowerOffAfter != value)
                {
                    this.m_boPowerOffAfter = value;
                    this.OnPropertyChanged("PowerOffAfter");
                }
            }
        }

        /// <summary>
        /// MoveAfterOutput
        /// </summary>
        public _EMoveAfterOutput MoveAfterOutput
        {
            get
            {
                return this.m_eMoveAfterOutput;
            }
            set
            {
                if (this.m_eMoveAfterOutput != value)
                {
                    this.m_eMoveAfterOutput = value;
                    // Compares against the literal 0, so whichever member of the enum has the
                    // value 0 gets the no-movement label, and this test runs before the named
                    // members. A value that matches none of the branches also falls back to the
                    // no-movement label, so MoveAfterOutputString is set on every change.
                    if (this.m_eMoveAfterOutput == 0)
                    {
                        this.MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_NoMovement;
                    }
                    else if (this.m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_Home)
                    {
                        this.MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Home;
                    }
                    else if (this.m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_Front)
                    {
                        this.MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Front;
                    }
                    else if (this.m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_ScreenStart)
                    {
                        this.MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_ScreenStart;
                    }
                    else if (this.m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_ScreenCenter)
                    {
                        this.MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_ScreenCenter;
                    }
                    else if (this.m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_ScreenEnd)
                    {
                        this.MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_ScreenEnd;
                    }
                    else if (this.m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_Position)
                    {
                        this.MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Position;
                    }
                    else if (this.m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_Left)
                    {
                        this.MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Left;
                    }
                    else if (this.m_eMoveAfterOutput == _EMoveAfterOutput.MoveAfterOutput_Right)
                    {
                        this.MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_Right;
                    }
                    else
                    {
                        this.MoveAfterOutputString = Properties.Resources.EnumString_MoveAfterOutput_NoMovement;
                    }

                    // Raised after MoveAfterOutputString, so listeners of MoveAfterOutput see the
                    // updated label.
                    this.OnPropertyChanged("MoveAfterOutput");
                }
            }
        }

        /// <summary>
        /// MoveAfterOutputString
        /// </summary>
        public string MoveAfterOutputString
        {
            get
            {
                return this.m_strMoveAfterOutputString;
            }
            set
            {
                // Same null rule as OutputTechnologyString: assigning while the stored label is
                // null always raises a change.
                if (this.m_strMoveAfterOutputString != value || this.m_strMoveAfterOutputString == null)
                {
                    this.m_strMoveAfterOutputString = value;
                    this.OnPropertyChanged("MoveAfterOutputString");
                }
            }
        }

        /// <summary>
        /// DatabaseMoveAfterAngravePos
        /// </summary>
        public double MoveAfterAngravePos
        {
            get
            {
                return this.m_dbMoveAfterAngravePos;
            }
            set
            {
                if (this.m_dbMoveAfterAngravePos != value)
                {
                    this.m_dbMoveAfterAngravePos = value;
                    this.OnPropertyChanged("MoveAfterAngravePos");
                }
            }
        }

        /// <summary>
        /// DatabasePowerOnAt
        /// </summary>
        public string PowerOnAt
        {
            get
            {
                return this.m_strPowerOnAt;
            }
            set
            {
                if (this.m_strPowerOnAt != value)
                {
                    // Kept as a string exactly as given, with no parsing or trimming like the
                    // engrave times receive.
                    this.m_strPowerOnAt = value;
                    this.OnPropertyChanged("PowerOnAt");
                }
            }
        }

        /// <summary>
        /// DatabaseMoveHeadThickness
        /// </summary>
        public double MoveHeadThickness
        {
            get
            {
                return this.m_dbMoveHeadThickness;
            }
            set
            {
                if (this.m_dbMoveHeadThickness != value)
                {
                    this.m_dbMoveHeadThickness = value;
                    this.OnPropertyChanged("MoveHeadThickness");
                }
            }
        }

        /// <summary>
        /// DatabaseMoveHeadCircum
        /// </summary>
        public double MoveHeadCircum
        {
            get
            {
                return this.m_dbMoveHeadCircum;
            }
            set
            {
                if (this.m_dbMoveHeadCircum != value)
                {
                    this.m_dbMoveHeadCircum = value;
                    this.OnPropertyChanged("MoveHeadCircum");
                }
            }
        }

        /// <summary>
        /// DatabaseJobmManualDeviceGraph
        /// </summary>
        public List<int> DeviceGraph
        {
            get
            {
                return this.m_DeviceGraph;
            }
            set
            {
                // Compares list references, so adding or removing items in the current list raises
                // nothing; only assigning a different list is announced. The new list is stored as
                // it is, whereas the constructor makes a copy.
                if (this.m_DeviceGraph != value)
                {
                    this.m_DeviceGraph = value;
                    this.OnPropertyChanged("DeviceGraph");
                }
            }
        }

        /// <summary>
        /// DatabaseBIVersion
        /// </summary>
        public string BIVersion
        {
            get
            {
                return this.m_strBIVersion;
            }
            set
            {
                if (this.m_strBIVersion != value)
                {
                    this.m_strBIVersion = value;
                    this.OnPropertyChanged("BIVersion");
                }
            }
        }

        /// <summary>
        /// DatabaseHumidity
        /// </summary>
        public double Humidity
        {
            get
            {
                return this.m_dbHumidity;
            }
            set
            {
                if (this.m_dbHumidity != value)
                {
                    // Stored as given with no range check, and the same holds for EnvironmentTemp.
                    this.m_dbHumidity = value;
                    this.OnPropertyChanged("Humidity");
                }
            }
        }

        /// <summary>
        /// DatabaseEnvironmentTemp
        /// </summary>
        public double EnvironmentTemp
        {
            get
            {
                return this.m_dbEnvironmentTemp;
            }
            set
            {
                if (this.m_dbEnvironmentTemp != value)
                {
                    this.m_dbEnvironmentTemp = value;
                    this.OnPropertyChanged("EnvironmentTemp");
                }
            }
        }

        /// <summary>
        /// DeviceNameSNrString
        /// </summary>
        public string DeviceNameSNrString
        {
            get
            {
                return this.m_strDeviceNameSNr;
            }
            set
            {
                // Workaround: the "" is workaround to force the update. When pressing "merge the new database", the precitant was not triggered. But with "" always. Even before merge cmd clicked.
                if (this.m_strDeviceNameSNr != value || this.m_strDeviceNameSNr == "")
                {
                    // Because the test passes whenever the stored value is empty, assigning an
                    // empty string raises DeviceNameSNrString every time. A repeated non-empty
                    // value raises it only once.
                    this.m_strDeviceNameSNr = value;
                    this.OnPropertyChanged("DeviceNameSNrString");
                }
            }
        }

        /// <summary>
        /// MaskExposeMode of the device
        /// </summary>
        public _EMaskExposeMode MaskExposeMode
        {
            get
            {
                return this.m_eMaskExposeMode;
            }
            set
            {
                if (this.m_eMaskExposeMode != value)
                {
                    // Setting the mode does not update MaskExposeModeString; the label has to be
                    // assigned on its own.
                    this.m_eMaskExposeMode = value;
                    this.OnPropertyChanged("MaskExposeMode");
                }
            }
        }

        /// <summary>
        /// MaskExposeModeString
        /// </summary>
        public string MaskExposeModeString
        {
            get
            {
                return this.m_strMaskExposeModeString;
            }
            set
            {
                if (this.m_strMaskExposeModeString != value)
                {
                    this.m_strMaskExposeModeString = value;
                    this.OnPropertyChanged("MaskExposeModeString");
                }
            }
        }

        /// <summary>
        /// HasUVExposerOption of the device
        /// </summary>
        public bool HasUVExposerOption
        {
            get
            {
                return this.m_boHasUVExposerOption;
            }
            set
            {
                if (this.m_boHasUVExposerOption != value)
                {
                    // The option flags are not linked to any other property here. Setting one
                    // changes nothing else in the instance.
                    this.m_boHasUVExposerOption = value;
                    this.OnPropertyChanged("HasUVExposerOption");
                }
            }
        }

        /// <summary>
        /// HasPulsExtentionOption of the device
        /// </summary>
        public bool HasPulsExtentionOption
        {
            get
            {
                return this.m_boHasPulsExtentionOption;
            }
            set
            {
                if (this.m_boHasPulsExtentionOption != value)
                {
                    this.m_boHasPulsExtentionOption = value;
                    this.OnPropertyChanged("HasPulsExtentionOption");
                }
            }
        }

        public int SkipFullAreasInt 
        {
            get
            {
                return this.m_inSkipFullAreas;
            }
            set
            {
                // Starts at -1 from both the initialiser and the default constructor. The full
                // constructor stores its argument directly, without raising this event.
                if (this.m_inSkipFullAreas != value)
                {
                    this.m_inSkipFullAreas = value;
                    this.OnPropertyChanged("SkipFullAreasInt");
                }
            }
        }

        public int MillFullAreasAfterEngraveInt 
        {
            get
            {
                return this.m_inMillFullAreasAfterEngrave;
            }
            set
            {
                if (this.m_inMillFullAreasAfterEngrave != value)
                {
                    // Same pattern as SkipFullAreasInt: the int is stored without conversion and
                    // announced only on a change.
                    this.m_inMillFullAreasAfterEngrave = value;
                    this.OnPropertyChanged("MillFullAreasAfterEngraveInt");
                }
            }
        }

        public int HooverAfterEngraveInt 
        {
            get
            {
                return this.m_inHooverAfterEngrave;
            }
            set
            {
                if (this.m_inHooverAfterEngrave != value)
                {
                    // Starts at -1 like the other two full-area settings, and is announced only
                    // when the value changes.
                    this.m_inHooverAfterEngrave = value;
                    this.OnPropertyChanged("HooverAfterEngraveInt");
                }
            }
        }
        #endregion

        #region INotifyPropertyChanged Members
        /// <summary>
        /// PropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// OnPropertyChanged
        /// </summary>
        /// <param name="propertyName"></param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copies the delegate to a local first, so a handler removed between the null check
            // and the call cannot leave a null delegate to invoke.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        /// <summary>
        /// VerifyPropertyName
        /// </summary>
        /// <param name="propertyName"></param>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                // Throws only when ThrowOnInvalidPropertyName returns true. Nothing in this class
                // assigns it, so the base getter returns false unless a derived class overrides
                // it. Calls to VerifyPropertyName are left out of builds without the DEBUG symbol.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }
        /// <summary>
        /// ThrowOnInvalidPropertyName
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion
    }
}
