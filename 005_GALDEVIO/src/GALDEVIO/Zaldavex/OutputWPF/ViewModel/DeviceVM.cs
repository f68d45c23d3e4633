/*
 * Device view model exposed to COM: it holds device, axis, sensor, test-pattern, calibration and
 * job state for a WPF view, and it connects the plugin dialog lifecycle to an output module. The
 * constructor records the dispatcher of the thread that creates the object. SetViewModels stores
 * the settings view model and, when one is given, starts the IoT client from its info service
 * settings. DisposeManagedResources tears this down in a fixed order: it disposes panel messages,
 * cancels the token source, waits for the helper task, stops and disposes the MQTT client, and
 * finally disposes the token source.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Resources;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using ZaldavexInterOpTypesLib = ArionInterOpTypesLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using CAMInterOpLib;
using CAMDeviceLib;
using UnitMgrLib;
using _EGUIMode = CAMInterOpLib._EGUIMode;
using _EDeviceTypeID = CAMDeviceLib._EDeviceTypeID;
using GALDEVIO.Zaldavex.MQTTConnector;
using MQTTnet;
using MQTTnet.Protocol;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using MQTTnet.Extensions.ManagedClient;
using System.Windows.Forms;
using System.Runtime.InteropServices.ComTypes;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    [Guid("B6BC7184-FA9E-40CB-A518-FC9FA8631E0A")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public partial class DeviceVM : ViewModelBase, IDeviceVM, IUnitSinkObj
    {
        #region Members

        /// <summary>
        /// Set once in the constructor and fixed for the object's lifetime; it is the dispatcher of
        /// whichever thread ran the constructor.
        /// </summary>
        private readonly System.Windows.Threading.Dispatcher m_UIThreadDispatcher;

        private DeviceSettingsVM m_DeviceSettingsVM;

        /// <summary>
        /// Private object kept only for locking, so no outside code can take the same monitor.
        /// </summary>
        private object m_LockMQTTData = new object();
        /// <summary>
        /// Starts with no termination result, no I40 data, no pending I40 update and an empty job
        /// name, so readers see defined values before any job is reported.
        /// </summary>
        private SMQTTJobData m_sMQTTJobData = new SMQTTJobData()
        {
            eJobTerminationResult = null,
            structI40Data = null,
            boI40Update = false,
            strJobName = String.Empty
        };

        private bool m_boFirstRun = true;
        /// <summary>
        /// Cap on displayed files, defaulting to 12.
        /// </summary>
        private int m_inMaxNrOfDisplayedFiles = 12;
        /// <summary>
        /// Stays null until a client is created; DisposeManagedResources checks for null before
        /// stopping it, so disposing without a client is allowed.
        /// </summary>
        private CMQTTClientwithQueue m_MQTTClient = null;
        /// <summary>
        /// Cancelled at the start of disposal and disposed only at its end, after the helper task
        /// and the client are finished with.
        /// </summary>
        private CancellationTokenSource m_CTS = null;
        /// <summary>
        /// Waited on synchronously during disposal; a null value skips the wait.
        /// </summary>
        private Task m_taskMQTTHelper = null;
        private Exception m_MQTTHelperTaskException = null;

        private ICAMOutputModule m_pOutputModule = null;
        private CAMDeviceLib.ICAMDevice m_pCAMDevice = null;
        private ID3DPrintform m_pI3DPrintformData = null;

        /// <summary>
        /// Per-axis motion flags for X, Z and Z milling, all cleared at construction.
        /// </summary>
        private bool m_boXMoving = false;
        private bool m_boXReferencing = false;
        private bool m_boIsXAxisBusy = false;
        private bool m_boZMoving = false;
        private bool m_boZReferencing = false;
        private bool m_boZAxisBusy = false;
        private bool m_boZMillingMoving = false;
        private bool m_boZMillingReferencing = false;
        private bool m_boZMillingAxisBusy = false;

        /// <summary>
        /// Move permissions for each axis start as false, so no axis is movable until the flags are
        /// set.
        /// </summary>
        private bool m_boAxisXMoveAllowed = false;

        private bool m_boAxisZMoveAllowed = false;

        private bool m_boAxisZMillingMoveAllowed = false;

        /// <summary>
        /// Command objects for each axis are grouped by axis; their parameter types select
        /// reference direction, absolute or relative moves, manual jogging, or circumference
        /// targets.
        /// </summary>
        private RelayCommand<EAxisDirection> m_ReferenceXCommand;
        private RelayCommand<MoveAxisParams> m_MoveToXCommand;
        private RelayCommand<MoveAxisParams> m_MoveXCommand;
        private RelayCommand<ManualMoveAxisParams> m_ManualMoveXCommand;
        private RelayCommand m_StopXCommand;

        private RelayCommand<EAxisDirection> m_ReferenceZCommand;
        private RelayCommand<MoveAxisParams> m_MoveToZCommand;
        private RelayCommand<MoveAxisParams> m_MoveZCommand;
        private RelayCommand<MoveToCircumParams> m_MoveToCircumCommand;
        private RelayCommand<ManualMoveAxisParams> m_ManualMoveZCommand;
        private RelayCommand m_StopZCommand;
        private RelayCommand<ResetCalibrationManualParams> m_ResetCalibrationManCommand;

        private RelayCommand<EAxisDirection> m_ReferenceZMillingCommand;
        private RelayCommand<MoveToCircumParams> m_MoveMillingToCircumCommand;
        private RelayCommand<MoveAxisParams> m_MoveZMillingCommand;
        private RelayCommand m_StopZMillingCommand;

        /// <summary>
        /// -1 lies outside the 1..3 range noted here, so the initial value matches no fixing.
        /// </summary>
        private int m_inCurrentFixingID = -1;   // 1..3

        private bool m_boPrintformMeasurementActive = false;

        private bool m_boDeviceChangedAndReadNewValues = false;

        private bool m_boRebootRequiredLogActive = false;

        private uint m_uiNrOfChannels = 0;

        private string m_strDlgTitle;
        private string m_strRevision;
        /// <summary>
        /// Head positions start at Double.MaxValue rather than 0, so a real position of 0 cannot be
        /// confused with the initial value.
        /// </summary>
        private double m_dbHeadPositionXMM = Double.MaxValue;
        private double m_dbDisplayedHeadPositionXMM = Double.MaxValue;
        private double m_dbHeadPositionZMM = Double.MaxValue;
        private double m_dbHeadPositionZMillingMM = Double.MaxValue;
        /// <summary>
        /// Owns its PanelMsgInfo entries: DisposeManagedResources disposes each entry and then
        /// empties the list.
        /// </summary>
        private ObservableCollection<PanelMsgInfo> m_DevicePanelMsgList = new ObservableCollection<PanelMsgInfo>();
        private string m_strBufferString_MissingRow_BufferUnderrun = "";
        private bool m_boBufferIsError_MissingRow_BufferUnderrun;
        private bool m_boShowDbgInfo = false;
        private string m_strDbgInfoText = "";
        private bool m_boIsDarkTheme;

        private ObservableCollection<LaserPowerDisplay> m_LaserPowerDisplayList = new ObservableCollection<LaserPowerDisplay>();
        private double m_dbTemperature1 = 0.0;
        private double m_dbSecondTemperature1 = 0.0;
        private double m_dbTemperature2 = 0.0;
        private double m_dbTemperature3 = 0.0;
        private double m_dbTemperature1MinWarning = 0.0;
        private double m_dbTemperature1MaxWarning = 0.0;
        private double m_dbTemperature1MinError = 0.0;
        private double m_dbTemperature1MaxError = 0.0;
        private double m_dbTemperature2MinWarning = 0.0;
        private double m_dbTemperature2MaxWarning = 0.0;
        private double m_dbTemperature2MinError = 0.0;
        private double m_dbTemperature2MaxError = 0.0;
        private double m_dbTemperature3MinWarning = 0.0;
        private double m_dbTemperature3MaxWarning = 0.0;
        private double m_dbTemperature3MinError = 0.0;
        private double m_dbTemperature3MaxError = 0.0;
        private string m_strLabelTemp1;
        private string m_strLabelTemp2;
        private string m_strLabelTemp3;
        /// <summary>
        /// All temperature and pressure readouts start collapsed, so the view hides them until they
        /// are made visible.
        /// </summary>
        private Visibility m_viTemperature1Visible = Visibility.Collapsed;
        private Visibility m_viTemperature2Visible = Visibility.Collapsed;
        private Visibility m_viTemperature3Visible = Visibility.Collapsed;
        private bool m_boSupportsSecondTemperature1 = false;
        private double m_dbPressure = 0.0;
        private double m_dbPressureMinWarning = 0.0;
        private double m_dbPressureMaxWarning = 0.0;
        private double m_dbPressureMinError = 0.0;
        private double m_dbPressureMaxError = 0.0;
        private uint m_uiPressureDisplayIntervals = 0;
        private string m_strLabelPressure;
        private Visibility m_viPressureVisible = Visibility.Collapsed;
        private Visibility m_QueueBufferVisible = Visibility.Collapsed;
        private double m_dbSWQueueFillingPercent = 0.0;
        private double m_dbHWQueueFillingPercent = 0.0;

        /// <summary>
        /// GUI mode defaults to the professional WPF mode.
        /// </summary>
        private _EGUIMode m_eGUIMode = _EGUIMode.GUIMode_professionalWPF;

        private ZaldavexInterOpTypesLib._EAccessLevel m_eAccessLevel;
        private bool m_boIsJobEditor;
        private bool m_boJobEditorDeviceChangedAllowed = true;
        private List<CDeviceInfo> m_JobEditor_DeviceList = new List<CDeviceInfo>();
        private CDeviceInfo m_JobEditor_SelectedDevice;
        private List<CRetainerInfo> m_JobEditor_RetainerList = new List<CRetainerInfo>();
        private CRetainerInfo m_JobEditor_SelectedRetainer;
        private bool m_boMachineActionActive = false;

        private bool m_boJobStartAllowed = false;
        private bool m_boIsAnalogSupported;
        private bool m_boIsDigitalSupported;

        /// <summary>
        /// Device type, technology and industry flags start undefined or false until a device is
        /// read.
        /// </summary>
        private _EDeviceTypeID m_eDeviceTypeID = CAMDeviceLib._EDeviceTypeID.DeviceTypeID_Undefined;
        private bool m_boIsTextileIndustry = false;
        private bool m_boIsGraphicalIndustry = false;
        private CAMDeviceLib._EOutputTechnologyType m_eOutputTechnologyType = CAMDeviceLib._EOutputTechnologyType.OutputTechnologyType_Undefined;
        private double m_dbCircumferenceMM;
        private double m_dbMinCircumferenceMM;
        private double m_dbMaxCircumferenceMM;
        private double m_dbScreenLengthMM;
        private double m_dbMinScreenLengthMM;
        private double m_dbMaxScreenLengthMM;
        private double m_dbLeftScreenOffsetMM;
        private double m_dbRightScreenOffsetMM;

        /// <summary>
        /// BindingList raises change notifications, so a bound control follows edits to the
        /// circumference choices; screen lengths below use the same type.
        /// </summary>
        private BindingList<string> m_AllCircums = new BindingList<string>();

        private bool m_boIsListEditable;

        private BindingList<string> m_AllScreenLengths = new BindingList<string>();
        private bool m_boIsCrashSensorAvailable;
        private bool m_boIsEndlessAndFinite;
        /// <summary>
        /// Output device type defaults to Endless.
        /// </summary>
        private ETypeOfOutputDevice m_eTypeOfOutputDevice = ETypeOfOutputDevice.Endless;

        private RelayCommand<ETypeOfOutputDevice> m_TypeOfOutputDeviceCommand;

        private bool m_boIsFixedRetainer;
        private CAMInterOpLib._ESupportFocusWizard m_eSupportFocusWizard;
        /// <summary>
        /// Drum speed bounds default to 0.1 and 18.0 in the field's unit; the test pattern speed
        /// below uses the same bounds and starts at 8.0.
        /// </summary>
        private double m_dbMinDrumSpeedMPS = 0.1;
        private double m_dbMaxDrumSpeedMPS = 18.0;
        private bool m_boParallelOutput = false;
        private bool m_boSpeedClippedByPixelFrequency = false;
        private bool m_boSpeedClippedByCentrifugalForce = false;

        private double m_dbAxisXSpeedFactor = 1;
        private double m_dbAxisXSpindleAscentMmPerSteps = 1.0;
        private double m_dbAxisXDistanceHomeStartMM;
        /// <summary>
        /// X and Z maximum distances default to Double.MaxValue, so no limit applies until real
        /// limits are set.
        /// </summary>
        private double m_dbAxisXDistanceMaxMM = Double.MaxValue;

        private bool m_boAxisZAvailable = false;
        private CAMDeviceLib._EZAxisType m_eZAxisType = CAMDeviceLib._EZAxisType.ZAxisType_StepperMotorOnUCB;
        private double m_dbAxisZDistanceMaxMM = Double.MaxValue;
        private double m_dbAxisZSpindleAscentMmPerSteps = 1.0;
        private double m_dbAxisZMillingSpindleAscentMmPerSteps = 1.0;
        private bool m_boAxisZMillingAvailable = false;
        private bool m_boCoverLock;
        private bool m_boCoverClosedState;
        private bool m_boManualMoveXHomeSlow;
        private bool m_boManualMoveXHomeFast;
        private bool m_boManualMoveXFrontSlow;
        private bool m_boManualMoveXFrontFast;
        private _EAxisLEDStatus m_LEDStatusLeftSwitch;
        private _EAxisLEDStatus m_LEDStatusRightSwitch;
        private _EAxisLEDStatus m_LEDStatusLeftSensor;
        private _EAxisLEDStatus m_LEDStatusRightSensor;
        /// <summary>
        /// X right sensor and Z front sensor start enabled; the pre-end sensor variant starts
        /// disabled.
        /// </summary>
        private bool m_boIsXRightSensorEnabled = true;
        private bool m_boIsXRightSensorPreEndSensor = false;
        private _EAxisLEDStatus m_LEDStatusMoving;
        private _EAxisLEDStatus m_LEDStatusReferencing;
        private bool m_boManualMoveZHomeSlow;
        private bool m_boManualMoveZFrontSlow;
        private _EAxisLEDStatus m_LEDStatusZHomeSwitch;
        private _EAxisLEDStatus m_LEDStatusZFrontSwitch;
        private _EAxisLEDStatus m_LEDStatusZHomeSensor;
        private _EAxisLEDStatus m_LEDStatusZFrontSensor;
        private bool m_boIsZFrontSensorEnabled = true;
        private _EAxisLEDStatus m_LEDStatusZMoving;
        private _EAxisLEDStatus m_LEDStatusZReferencing;

        private _EAxisLEDStatus m_LEDStatusZMillingHomeSwitch;
        private _EAxisLEDStatus m_LEDStatusZMillingFrontSwitch;
        private _EAxisLEDStatus m_LEDStatusZMillingHomeSensor;
        private _EAxisLEDStatus m_LEDStatusZMillingMoving;
        private _EAxisLEDStatus m_LEDStatusZMillingReferencing;

        private PrintformMeasurement3DVM m_PrintformMeasurement3DVM;

        private ManXZeroPosChangedCB m_ManXZeroPosChangedCB;

        private double m_dbTestPatternCircumferenceMM;

        private double m_dbTestPatternDrumSpeedMPS = 8.0;
        private double m_dbMinTestPatternDrumSpeedMPS = 0.1;
        private double m_dbMaxTestPatternDrumSpeedMPS = 18.0;

        private double m_dbTestPatternResX = 20.0;
        private double m_dbTestPatternResY = 20.0;
        private double m_dbTestPatternResXMin = 0.1;
        private double m_dbTestPatternResXMax = 1000.0;  // just some default
        private double m_dbTestPatternResYMin = 0.1;
        private double m_dbTestPatternResYMax = 1000.0;  // just some default
        private double m_dbTestPatternPowerLimit = 100.0;
        private double m_dbTestPatternThickness;
        private double m_dbTestPatternStartX;
        private double m_dbTestPatternStartY;
        private double m_dbTestFileWidth;
        private double m_dbTestFileHeight;

        private bool m_boCorrectBeamPositionYAllowed;

        private int m_inLaserBeamCorrectionX1;

        private int m_inLaserBeamCorrectionY1;

        private int m_inLaserBeamCorrectionX2;

        private int m_inLaserBeamCorrectionY2;

        private int m_inLaserBeamCorrectionX3;

        private int m_inLaserBeamCorrectionY3;

        private int m_inLaserBeamPosY1;

        private int m_inLaserBeamPosY2;

        private int m_inLaserBeamPosY3;

        private int m_inLaserBeamPosY4;

        private int m_inLaserBeamPosY5;

        private int m_inLaserBeamPosY6;

        /// <summary>
        /// Defaults for interlaced channel alignment: channel distance 0.254, resolution 40.0, step
        /// size 0.00005 and 5 parts.
        /// </summary>
        private double m_dbTestChannelDistanceInterlaced = 0.254;
        private double m_dbTestPatternInterlacedResX = 40.0;
        private double m_dbTestInterlacedStepSize = 0.00005;
        private int m_inTestInterlacedParts = 5;

        private int m_inChannelAlignment_InterlacedBestColumn = 1;
        private string m_strOverlapInfoInterlaced;
        private EFocusWizardStage m_eChannelAlignmentInterlaced_Stage = EFocusWizardStage.Stage_1;

        private bool m_boChannelAlignmentWasStarted = false;
        private bool m_boChannelAlignmentInterlacedWasStarted = false;

        private double m_dbDeltaDistanceMM;
        private double m_dbLastDistanceMM;
        private double m_dbFocusDistanceMM;
        private EFocusWizardStage m_eFocusWizardStage = EFocusWizardStage.Stage_1;
        /// <summary>
        /// The focus wizard defaults to 11 columns and the mill distance wizard below to 5; the
        /// best-column fields choose among these.
        /// </summary>
        private int m_inFocusWizard_NrOfFocusColumns = 11;
        private int m_inFocusWizard_BestColumn;

        private double m_dbTestPatternOriginalResX = 1.0;
        private double m_dbTestPatternOriginalResY = 1.0;

        private double m_dbCurrentJobWidth;
        private double m_dbCurrentJobHeight;
        private _EFocusWizardEngravingMode m_eFocusWizard_EngravingMode;
        private bool m_boFocusWizard_UseCircumferenceAsOutputHeight;
        private ELoadedTestPattern m_eLastLoadedTestPattern;
        private bool m_boTestPatternsAvailable;
        private bool m_boEngravingModeCurrentJobAvailable;
        private bool m_boEngravingModeCurrentJobPossible;
        private double m_dbFocusWizard_Thickness;
        private int m_inFocusWizard_StepSize;
        /// <summary>
        /// Starts at uint.MaxValue instead of 0, so channel 0 is not implied before a channel is
        /// set.
        /// </summary>
        private uint m_uiLaserChannelNr = uint.MaxValue;
        private uint m_uiNrOfFocusWizard_EngravingPhases = 1;
        private ulong m_ulFocusWizardVisibilityFlags;
        private double m_dbLastMillingHead_SurfaceOffsetMm;
        private double m_dbMillingHead_SurfaceOffsetMm;
        private double m_dbDeltaDistanceMillToSurfaceMM;
        private EFocusWizardStage m_eMillDistanceWizardStage = EFocusWizardStage.Stage_1;
        private int m_inMillDistance_NrOfColumns = 5;
        private int m_inMillDistance_BestColumn;
        private double m_dbMillingHead_Width;
        private double m_dbMillDistance_StepAscent;
        private int m_inMillDistance_StepSize;
        private double m_dbMillingHead_DrumSpeedMPS;
        private uint m_uiNrOfMillDistance_EngravingPhases = 1;

        private string m_strOverlapInfo;

        private bool m_boChannelAlignmentPowerAdjustable;

        private int m_inBeamOffsetYLargerThan6Channels;

        /// <summary>
        /// UV exposure defaults: intensity 100.0 and time 2000.
        /// </summary>
        private double m_dbDesiredUVExposeIntensity = 100.0;
        private int m_inUVExposeTime = 2000;

        private bool m_boFocusUserAdjustable;

        private double m_dbCurrentDrumSpeedMPS;
        private string m_strDrumSpeedWithUnit;
        private uint m_uiCurrentEVRARIAPulses = 0;
        private uint m_uiMinEVRARIAPulses = 0;
        /// <summary>
        /// Pulse count range defaults to 0..5000, and the readings start at 0 with stability
        /// assumed true.
        /// </summary>
        private uint m_uiMaxEVRARIAPulses = 5000;
        private uint m_uiCurrentEncoderAPulses = 0;
        private uint m_uiCurrentEncoderBPulses = 0;
        private bool m_boIsEVRARIAStable = true;
        private bool m_boIsSyncImpulse;
        private double m_dbMaxPixelFrequency;

        private bool m_boUpdateEVRARIAEncoderSettings;

        private double m_dbCurrentSuctionVacuumPercent;
        private double m_dbCurrentExhaustLevelPercent;
        private bool m_boSuctionOn;
        private bool m_boSuctionError;
        private bool m_boSuctionWarning;
        private bool m_boImmediateStop;
        private bool m_boTestAxisX = true;
        private bool m_boTestAxisFast;
        private Visibility m_AxisTestProgressVisibility = Visibility.Collapsed;
        private double m_dbAxisTestProgress;
        private bool m_boUseOnflyRasterCorrection;
        private bool m_boSetOnflyRasterCorrectionGraphDataAllowed;
        private ObservableCollection<double> m_dbOnflyRasterCorrectionGraphArray = new ObservableCollection<double>();
        private double m_dbInflateUserValueFrom;
        /// <summary>
        /// Inflate value range defaults to 0..100.0.
        /// </summary>
        private double m_dbInflateUserValueTo = 100.0;
        private double m_dbInflateUserValue;
        private bool m_boInflateUserDefined;
        private bool m_boInflateAlways;
        private RelayCommand<double> m_SetInflateUserValueCommand;
        private RelayCommand m_CancelInflateUserValueCommand;

        private bool m_boIsDrumVacuumUsed;
        private double m_dbDrumVacuumPercent;
        private Visibility m_DrumVacuumVisibility = Visibility.Collapsed;

        /// <summary>
        /// Drum vacuum error level defaults to 100.0, and the vacuum readout starts collapsed.
        /// </summary>
        private double m_dbDrumVacuumErrorLevel = 100.0;

        private RelayCommand<bool> m_DrumVacuumCommand;

        private bool m_boTensionRollerClawsOpened;

        private RelayCommand<bool> m_TensionRollerClawsCommand;

        private bool m_boIsTensionRollerClawsUsed;

        private bool m_boIsUserPowerRangeAllowed;
        private double m_dbMinUserPowerValue;
        /// <summary>
        /// User power range defaults to 0..1000.0.
        /// </summary>
        private double m_dbMaxUserPowerValue = 1000.0;
        private double m_dbUserPowerValue;
        private RelayCommand<double> m_SetUserPowerValueCommand;
        private RelayCommand m_CancelUserPowerValueCommand;

        private RelayCommand<double> m_StartDrumCommand;
        private RelayCommand<double> m_StartDrumDuringPauseCommand;
        private RelayCommand m_StopDrumCommand;

        private RelayCommand<UpdateEVRARIAParams> m_UpdateEVRARIA_EncoderDataCommand;

        private RelayCommand m_StartDrumStopTestCommand;

        private GALDEVIO.Zaldavex.OutputWPF.View.Settings.RotationDriveStopTestDlg m_DrumStopTestDlg;
        private BackgroundWorker m_DrumStopTestBgWorker;
        /// <summary>
        /// Created unsignaled, so a wait on it blocks until Set is called.
        /// </summary>
        private ManualResetEvent m_DrumStopTestBgWorkerEvent = new ManualResetEvent(false);

        private RelayCommand<double> m_StartSuctionCommand;
        private RelayCommand m_StopSuctionCommand;

        private RelayCommand<UVLampTestParams> m_StartUVExposerCommand;
        private RelayCommand m_StopUVExposerCommand;

        private bool m_boMeasureProgressActive;
        private int m_inMeasurePrintformDonePercent;

        private RelayCommand<TestAxisParams> m_StartAxisTestCommand;
        private RelayCommand m_StopAxisTestCommand;
        private bool m_boAnalyzedPrintformValid;

        private RelayCommand<AutoPowerLimitParams> m_AutoPowerLimitStartCommand;
        private RelayCommand<EngraveFocusWizardDigitalParams> m_FocusWizardDigitalStartCommand;
        private RelayCommand m_EditScreenLengthCommand;
        private RelayCommand m_EditCircumferenceCommand;
        private RelayCommand m_EditTestCircumferenceCommand;
        private RelayCommand m_StartMeasureCircumferenceCommand;
        private RelayCommand<MeasurePrintformParams> m_StartMeasurePrintformCommand;
        private RelayCommand m_StopMeasureCommand;
        private RelayCommand m_SetLeftRetainerCommand;
        private RelayCommand m_SetRightRetainerCommand;
        private bool m_boPrintformLockActive;
        private RelayCommand<bool> m_PrintformLockCommand;
        private bool m_boIsPrintformLockingUsed;
        private bool m_boIsApplicationBusy;
        private AutoDepthCalibrationVM m_AutoDepthCalibrationVM;

        private RelayCommand<EngraveFocusWizardParams> m_FocusWizardStartCommand;
        private RelayCommand m_FocusWizardSetBestColumnCommand;

        private RelayCommand m_FocusWizardBestColumnAddCommand;

        private RelayCommand m_FocusWizardBestColumnSubCommand;

        private RelayCommand m_FocusWizardApplyCommand;

        private RelayCommand m_FocusWizardCancelCommand;

        private RelayCommand<MillingCalibrationParams> m_MillingToSurfaceDistanceCalibrationStartCommand;

        private IUnitManager m_pUnitManager = null;
        /// <summary>
        /// Units default to metric with "mm" as the displayed unit text.
        /// </summary>
        private _EUnitMode m_eUnitMode = _EUnitMode.UnitMode_Metric;

        private string m_strUnitExtTxt = "mm";

        private RelayCommand m_MillingToSurfaceDistanceCalibrationSetBestColumnCommand;
        private RelayCommand m_MillingToSurfaceDistanceCalibrationBestAddCommand;

        private RelayCommand m_MillingToSurfaceDistanceCalibrationBestSubCommand;

        private RelayCommand m_MillingToSurfaceDistanceCalibrationApplyCommand;

        private RelayCommand m_MillingToSurfaceDistanceCalibrationCancelCommand;

        private RelayCommand<EngraveChannelAlignmentAnalogParams> m_ChannelAlignmentAnalogStartCommand;

        private RelayCommand<EngraveChannelAlignmentParams> m_ChannelAlignmentStartCommand;

        private RelayCommand<EngraveChannelAlignmentInterlacedParams> m_ChannelAlignmentInterlacedStartCommand;

        private RelayCommand m_ChannelAlignmentInterlacedPauseCommand;

        private RelayCommand m_TestPatternStopCommand;

        private RelayCommand m_NextPossibleResXEngraveCommand;

        private RelayCommand m_PreviousPossibleResXEngraveCommand;

        private RelayCommand m_NextPossibleInterlacedResXEngraveCommand;

        private RelayCommand m_PreviousPossibleInterlacedResXEngraveCommand;

        private RelayCommand m_ChannelAlignment_InterlacedSetBestColumnCommand;

        private RelayCommand<EngraveStrippingParams> m_StrippingStartCommand;

        private RelayCommand m_StrippingStopCommand;

        private bool m_boJobActive;
        private uint m_uiJobDonePercent;

        #endregion

        #region Constructor
        /// <summary>
        /// Dispatcher.CurrentDispatcher returns or creates the dispatcher of the calling thread, so
        /// the object must be built on the UI thread for m_UIThreadDispatcher to refer to that
        /// thread.
        /// </summary>
        public DeviceVM()
        {
            m_UIThreadDispatcher = Dispatcher.CurrentDispatcher;
        }

        #endregion

        #region IDeviceVM Interface implementation

        /// <summary>
        /// Forwards the close notification to the output module; the module must be assigned before
        /// the dialog closes, or the call throws.
        /// </summary>
        public void OnPluginDlgClosed()
        {
            if (null == m_pOutputModule)
            {
                throw ZaldavexExceptions.CreateException(7, 0, 1);
            }

            m_pOutputModule.OnPluginDlgClosed();
        }

        /// <summary>
        /// Returns false to veto closing while MachineActionActive is true, and true otherwise.
        /// </summary>
        public bool OnPluginDlgClosing()
        {
            if (MachineActionActive)
                return false;

            return true;
        }

        #endregion

        #region Commands
        #endregion

        /// <summary>
        /// Because this is async void, the caller can neither await the IoT start nor catch its
        /// exceptions; they are raised on the synchronization context that was current when the
        /// method was called.
        /// </summary>
        public async void SetViewModels(DeviceSettingsVM u_DeviceSettingsVM)
        {
            m_DeviceSettingsVM = u_DeviceSettingsVM;

            // A null argument still overwrites the stored settings view model with null but skips
            // the IoT start.
            if (null != m_DeviceSettingsVM)
            {
                await InitializeIoTClientAndStart(m_DeviceSettingsVM.GetInfoServiceSettings.IOT_UseService, 
                    m_DeviceSettingsVM.GetInfoServiceSettings.IoTServiceParameter);
            }
        }

        /// <summary>
        /// IMPORTANT:
        /// This method has two purposes
        /// --> 1. This notification method gets called, if the TabItem is newly added or closed.
        ///        e.g. if the user presses LOAD and reads a new configuration to connect
        ///        and "normal" GUI mode is used
        ///
        /// --> 2. This notification method gets called on application shutdown 
        ///        AND ALSO before the PRINT TAB is CLOSED
        /// </summary>
        protected override async void DisposeManagedResources()
        {
            // Each message is disposed before the list is cleared, because Clear alone would drop
            // the entries without releasing them.
            foreach (PanelMsgInfo pPanelMsg in m_DevicePanelMsgList)
            {
                pPanelMsg.Dispose();
            }

            m_DevicePanelMsgList.Clear();

            // Cancellation is signalled before the Wait below, so a helper task that observes this
            // token can finish instead of keeping the Wait blocked.
            if (null != m_CTS)
            {
                m_CTS.Cancel();
            }

            // Task.Wait blocks the calling thread and reports a faulted or cancelled task as
            // AggregateException; catching it lets disposal go on to stop the client.
            try
            {
                if (null != m_taskMQTTHelper)
                    m_taskMQTTHelper.Wait();
            }
            catch (AggregateException)
            {
                // ignore
            }

            // This is the first real await in an async void method, so everything from here on may
            // run after DisposeManagedResources has already returned to its caller.
            if (null != m_MQTTClient)
            {
                await m_MQTTClient.ClientStopAsync();

                m_MQTTClient.MqttClient.ConnectedAsync -= async (args) => await HandleConnected(args);
                m_MQTTClient.MqttClient.DisconnectedAsync -= async (args) => await HandleDisConnected(args);
                m_MQTTClient.MqttClient.ConnectingFailedAsync -= async (args) => await HandleConnectingFailed(args);

                // Setting the field to null after Dispose makes a second disposal skip this block.
                m_MQTTClient.Dispose();
                m_MQTTClient = null;
            }

            // The token source is disposed only after the helper task has been waited on and the
            // client stopped, so neither can touch a disposed source during shutdown.
            if (null != m_CTS)
            {
                m_CTS.Dispose();
                m_CTS = null;
            }

            // Drops the settings view model reference; a later SetViewModels call supplies a new
            // one.
            m_DeviceSettingsVM = null;
        }
    }//class DeviceVM
}
