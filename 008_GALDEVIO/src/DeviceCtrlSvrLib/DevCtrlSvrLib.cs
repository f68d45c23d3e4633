/*
 * Declares the numbers and binary layout shared with a COM device-control server: positions of
 * device status indicators, device model identifiers, and a hardware information record laid out
 * for marshaling. The record holds two identifiers in the model numbering, one as the device type
 * and one as the detected backplane. It also packs the status indicators into a fixed 24-byte
 * array whose positions are the status enum's values. All three depend on exact numbers and field
 * order.
 */
using System.Runtime.InteropServices;

namespace DeviceCtrlSvrLib;

/// <summary>
/// The values are those of the COM type library; only the number crosses the interop boundary,
/// so changing one makes the two sides read different status bits.
/// </summary>
public enum _EDeviceStatusBits
{
  /// <summary>
  /// Ready is 0, which is also the value of default(_EDeviceStatusBits), so an unassigned variable
  /// of this type reads as Ready. The values run without gaps or duplicates from 0x0 to 0x9C, 157
  /// positions in all. They are not flag masks, so OR-ing two of them yields another position
  /// rather than a combination.
  /// </summary>
  DeviceStatus_Ready = 0x0,
  DeviceStatus_ErrorRepeatSensor = 0x1,
  DeviceStatus_ErrorCoverOpen = 0x2,
  DeviceStatus_ErrorLaserCoverOpen = 0x3,
  DeviceStatus_ErrorNoScreen = 0x4,
  DeviceStatus_ErrorAirPressure = 0x5,
  DeviceStatus_ErrorSecurity = 0x6,
  DeviceStatus_ErrorCCU = 0x7,
  DeviceStatus_ErrorAxisX = 0x8,
  DeviceStatus_ErrorAxisY = 0x9,
  DeviceStatus_ErrorWatchdogOverrun = 0xA,
  DeviceStatus_ErrorSanity = 0xB,
  DeviceStatus_ErrorEmergencyOff = 0xC,
  DeviceStatus_ErrorAirFilterLevel = 0xD,
  DeviceStatus_Error28VPowerSupply = 0xE,
  DeviceStatus_ErrorSensorOrSwitchAxisX = 0xF,
  DeviceStatus_ErrorResetted = 0x10,
  DeviceStatus_ErrorAxisZ = 0x11,
  DeviceStatus_ErrorCounterBearingDown = 0x12,
  DeviceStatus_ErrorTensionRollerClawsOpen = 0x13,
  DeviceStatus_ErrorUVLamp = 0x14,
  DeviceStatus_ErrorInvalidReferenceVoltage = 0x15,
  DeviceStatus_ErrorHardwareOverTemperature = 0x16,
  DeviceStatus_ErrorDigitalGauge = 0x17,
  DeviceStatus_ErrorDataOutput = 0x18,
  DeviceStatus_ErrorSensorOrSwitchAxisZ = 0x19,
  DeviceStatus_ErrorConnectionLost = 0x1A,
  DeviceStatus_ErrorDrumVacuum = 0x1B,
  DeviceStatus_ErrorClampingBarOpen = 0x1C,
  DeviceStatus_ErrorAxisYWrongDir = 0x1D,
  DeviceStatus_ErrorAxisYNoDrumSpeed = 0x1E,
  DeviceStatus_ErrorAxisYOverSpeed = 0x1F,
  /// <summary>
  /// Status, warning and error entries share one numbering and interleave. 0x20 to 0x27 are Status
  /// entries and 0x28 to 0x2A are Warnings, then errors resume at 0x2B, with warnings again at 0x4F
  /// and 0x92. The kind of an entry therefore cannot be told from its numeric range.
  /// </summary>
  DeviceStatus_StatusShutterOpen = 0x20,
  DeviceStatus_StatusServiceSwitch = 0x21,
  DeviceStatus_StatusScreenScanActive = 0x22,
  DeviceStatus_StatusCoverLockedByAxisX = 0x23,
  DeviceStatus_StatusCoverClosedAndLocked = 0x24,
  DeviceStatus_StatusRotationDriveSafetyDisabled = 0x25,
  DeviceStatus_StatusRotationDriveBelowSSMLimit = 0x26,
  DeviceStatus_StatusSupportRingNotInstalled = 0x27,
  DeviceStatus_WarningOutputChecksum = 0x28,
  DeviceStatus_WarningEVRARIAInstable = 0x29,
  DeviceStatus_WarningEmulationOnPLCActive = 0x2A,
  DeviceStatus_ErrorMCZAxis = 0x2B,
  DeviceStatus_ErrorMCMillingAxis = 0x2C,
  DeviceStatus_ErrorMountigTableFront = 0x2D,
  DeviceStatus_ErrorET200SSumError = 0x2E,
  DeviceStatus_ErrorET200SProfinet = 0x2F,
  DeviceStatus_ErrorBackCover1Open = 0x30,
  DeviceStatus_ErrorBackCover2Open = 0x31,
  DeviceStatus_ErrorBackCover3Open = 0x32,
  DeviceStatus_ErrorBackCover4Open = 0x33,
  DeviceStatus_ErrorBackCover5Open = 0x34,
  DeviceStatus_ErrorBackCover6Open = 0x35,
  DeviceStatus_ErrorBeamCover1Open = 0x36,
  DeviceStatus_ErrorBeamCover2Open = 0x37,
  DeviceStatus_ErrorSafetyQuitRequired = 0x38,
  DeviceStatus_ErrorRotationDriveOverload = 0x39,
  DeviceStatus_ErrorRotationDriveMotorTemp = 0x3A,
  DeviceStatus_ErrorShutterAndCoverOpen = 0x3B,
  DeviceStatus_ErrorShutterOpenAndNoBeamStop = 0x3C,
  DeviceStatus_ErrorCoverLock = 0x3D,
  DeviceStatus_ErrorET200SHeartbeatReleased = 0x3E,
  DeviceStatus_ErrorET200SCommunication = 0x3F,
  DeviceStatus_ErrorUVCoolingPWS = 0x40,
  DeviceStatus_ErrorUVLaserPWS = 0x41,
  DeviceStatus_ErrorIRLaserPWS = 0x42,
  DeviceStatus_ErrorPeltierCoolingPWS = 0x43,
  DeviceStatus_ErrorUVExposerPWS = 0x44,
  DeviceStatus_ErrorAxisXPWS = 0x45,
  DeviceStatus_ErrorDrumVacuumWireBreak = 0x46,
  DeviceStatus_ErrorAxisYSwiveledOut = 0x47,
  DeviceStatus_ErrorPinBoxSensor1 = 0x48,
  DeviceStatus_ErrorPinBoxSensor2 = 0x49,
  DeviceStatus_ErrorPinBoxSensor3 = 0x4A,
  DeviceStatus_ErrorET200SConfigRestartNeeded = 0x4B,
  DeviceStatus_ErrorCoherentVSWRLimit = 0x4C,
  DeviceStatus_ErrorCoherentRFSWR = 0x4D,
  DeviceStatus_ErrorCoherentTempShutdown = 0x4E,
  DeviceStatus_WarningCoherentTemp = 0x4F,
  DeviceStatus_ErrorCoherent48VSupply = 0x50,
  DeviceStatus_ErrorCoherent48VCurrent = 0x51,
  DeviceStatus_ErrorCoherent5VSupply = 0x52,
  DeviceStatus_ErrorCoherentI2CCommunication = 0x53,
  DeviceStatus_ErrorCoherentMicrocontroller = 0x54,
  DeviceStatus_ErrorSafetyFeedbackLaser = 0x55,
  DeviceStatus_ErrorSafetyFeedbackUVLaser = 0x56,
  DeviceStatus_ErrorSafetyFeedbackCooling = 0x57,
  DeviceStatus_ErrorSafetyFeedbackUVCooling = 0x58,
  DeviceStatus_ErrorSafetyFeedbackXDrive = 0x59,
  DeviceStatus_ErrorSafetyFeedbackZDrive = 0x5A,
  DeviceStatus_ErrorSafetyFeedbackSuction = 0x5B,
  DeviceStatus_ErrorSafetyFeedbackUVExposure = 0x5C,
  DeviceStatus_ErrorSafetyFeedbackVacuumPump = 0x5D,
  DeviceStatus_ErrorPinBoxSensor4 = 0x5E,
  DeviceStatus_ErrorLaserPWS_ModuleFailure = 0x5F,
  DeviceStatus_ErrorAOMPWS_ModuleFailure = 0x60,
  DeviceStatus_ErrorChillerPWS_ModuleFailure = 0x61,
  DeviceStatus_ErrorSuctionPWS_ModuleFailure = 0x62,
  DeviceStatus_ErrorXAxisPWS_ModuleFailure = 0x63,
  DeviceStatus_ErrorRotationDrivePWS_ModuleFailure = 0x64,
  DeviceStatus_ErrorSupportRingDiscrepancy = 0x65,
  DeviceStatus_ErrorSafetyComponentChanged = 0x66,
  DeviceStatus_ErrorTailstockForce = 0x67,
  DeviceStatus_ErrorDiscrepancyCoverlock1 = 0x68,
  DeviceStatus_ErrorDiscrepancyCoverlock2 = 0x69,
  DeviceStatus_ErrorDiscrepancyESTOPButton1 = 0x6A,
  DeviceStatus_ErrorDiscrepancyESTOPButton2 = 0x6B,
  DeviceStatus_ErrorDiscrepancyBackCover1 = 0x6C,
  DeviceStatus_ErrorDiscrepancyBackCover2 = 0x6D,
  DeviceStatus_ErrorDiscrepancyBackCover3 = 0x6E,
  DeviceStatus_ErrorDiscrepancyBackCover4 = 0x6F,
  DeviceStatus_ErrorDiscrepancyBackCover5 = 0x70,
  DeviceStatus_ErrorDiscrepancyBackCover6 = 0x71,
  DeviceStatus_ErrorDiscrepancyBeamCover1 = 0x72,
  DeviceStatus_ErrorDiscrepancyBeamCover2 = 0x73,
  DeviceStatus_ErrorDiscrepancyShutter = 0x74,
  DeviceStatus_ErrorDiscrepancyServiceKey = 0x75,
  DeviceStatus_ErrorDiscrepancyLaserKey = 0x76,
  DeviceStatus_ErrorSafetyFeedbackAOM = 0x77,
  DeviceStatus_ErrorZAxisPWS_ModuleFailure = 0x78,
  DeviceStatus_ErrorDiscrepancyTailstockLock = 0x79,
  DeviceStatus_ErrorDiscrepancyShutterTempOk = 0x7A,
  DeviceStatus_ErrorShutterOverTemp = 0x7B,
  DeviceStatus_ErrorTailstockUnlocked = 0x7C,
  DeviceStatus_ErrorLicenceDongle = 0x7D,
  DeviceStatus_ErrorAxisYConfiguration = 0x7E,
  DeviceStatus_ErrorSafetyFeedbackZMillingDrive = 0x7F,
  DeviceStatus_ErrorMCZAxis_Drive = 0x80,
  DeviceStatus_ErrorMCMillingAxis_Drive = 0x81,
  DeviceStatus_ErrorHCOption_DualZAxisMissing = 0x82,
  DeviceStatus_ErrorHCOption_PFMSensorMissing = 0x83,
  DeviceStatus_ErrorHCOption_TailstockPressureMissing = 0x84,
  DeviceStatus_ErrorMCZAxis_MotionCmd = 0x85,
  DeviceStatus_ErrorMCMillingAxis_MotionCmd = 0x86,
  DeviceStatus_Error24VSystemPWS = 0x87,
  DeviceStatus_ErrorRotationDrvSpeedAboveSMSLimit = 0x88,
  DeviceStatus_ErrorSensorOrSwitchAxisZMilling = 0x89,
  DeviceStatus_ErrorSwLimitAxisZ = 0x8A,
  DeviceStatus_ErrorSwLimitAxisZMilling = 0x8B,
  DeviceStatus_ErrorAxisXConfiguration = 0x8C,
  DeviceStatus_ErrorPinBoxSensor5 = 0x8D,
  DeviceStatus_ErrorPinBoxSensor6 = 0x8E,
  DeviceStatus_ErrorInvalidSafetyAddress = 0x8F,
  DeviceStatus_ErrorNotAllTSGsInRun = 0x90,
  DeviceStatus_ErrorEStopTSGNotInRun = 0x91,
  DeviceStatus_WarningWrongSafetyCRC = 0x92,
  DeviceStatus_ErrorNoAxisXCoupling = 0x93,
  DeviceStatus_ErrorAxelSupportPulledOut = 0x94,
  DeviceStatus_ErrorLaserCircuitBreaker = 0x95,
  DeviceStatus_ErrorChillerCircuitBreaker = 0x96,
  DeviceStatus_ErrorDrivesCircuitBreaker = 0x97,
  DeviceStatus_ErrorAOMCircuitBreaker = 0x98,
  DeviceStatus_ErrorSuctionCircuitBreaker = 0x99,
  /// <summary>
  /// 0x9A (154) and the two positions after it still fit within the 192 positions that the
  /// 24-byte abyDeviceStatus array in _HardwareInfo can hold.
  /// </summary>
  DeviceStatus_ErrorECMasterHasLostFrames = 0x9A,
  /// <summary>
  /// These last two continue the same numbering at 0x9B and 0x9C (155 and 156) despite their
  /// different prefixes.
  /// </summary>
  OutputOkStatus = 0x9B,
  DeviceStatusBit_SSMLimitActive = 0x9C
}

/// <summary>
/// The values must stay identical to the type library entry, since only the number crosses the
/// interop boundary.
/// </summary>
public enum _EDeviceTypeID
{
  DeviceTypeID_MarkerBegin = 0,
  /// <summary>
  /// MarkerBegin and Undefined share 0, the default for the enum, so Enum.ToString or Enum.GetName
  /// on 0 may return either name. A switch also cannot list both as separate cases, because their
  /// label values are equal.
  /// </summary>
  DeviceTypeID_Undefined = 0,
  DeviceTypeID_Morpheus621X = 1,
  DeviceTypeID_ecoLEN531X = 2,
  DeviceTypeID_bestLEN541X = 3,
  DeviceTypeID_Agrios51XX = 4,
  DeviceTypeID_rotaLEN551X = 5,
  DeviceTypeID_Helios6010 = 6,
  DeviceTypeID_Morpheus631XF = 7,
  DeviceTypeID_bestLEN641X = 8,
  DeviceTypeID_LEN4000bL = 9,
  DeviceTypeID_Neos5010 = 10,
  DeviceTypeID_bestLEN841X = 11,
  DeviceTypeID_NeosFCLD = 12,
  DeviceTypeID_MAX4000 = 13,
  DeviceTypeID_DLE6510 = 14,
  DeviceTypeID_rotaLEN561X = 15,
  DeviceTypeID_LEX68XX = 16,
  DeviceTypeID_Agrios52XX = 17,
  DeviceTypeID_rotaLEX6630F = 18,
  DeviceTypeID_TestMachine = 19,
  DeviceTypeID_LEX68XXC = 20,
  DeviceTypeID_LEX861X = 21,
  DeviceTypeID_LEX69XX = 22,
  DeviceTypeID_DLX7XX = 23,
  DeviceTypeID_LEX70XX = 24,
  DeviceTypeID_DLE761X = 25,
  DeviceTypeID_bestLEN511X = 26,
  DeviceTypeID_GalvanoDevice = 27,
  DeviceTypeID_DeveloperDevice = 28,
  DeviceTypeID_variLEX7XXX = 29,
  DeviceTypeID_ecoLEN731X = 30,
  DeviceTypeID_bestLEN741X = 31,
  DeviceTypeID_variLEX82XX = 32,
  DeviceTypeID_variLEX81XX = 33,
  DeviceTypeID_rotaLEN751X = 34,
  DeviceTypeID_secuLEN761X = 35,
  DeviceTypeID_variLEX81XXT = 36,
  DeviceTypeID_DLE861XC = 37,
  DeviceTypeID_DLE861XF = 38,
  DeviceTypeID_DLE8011 = 39,
  DeviceTypeID_LEN831X = 40,
  DeviceTypeID_LEN871X = 41,
  DeviceTypeID_LEX80XX = 42,
  DeviceTypeID_LEX891X = 43,
  DeviceTypeID_LEN931X = 44,
  /// <summary>
  /// MarkerEnd is one past the last model (44), so the models run contiguously from 1 through
  /// MarkerEnd - 1. The entries after MarkerEnd are not in that range.
  /// </summary>
  DeviceTypeID_MarkerEnd = 45,
  /// <summary>
  /// Numbering resumes past MarkerEnd at 46 and continues without gaps to 58. Code that accepts
  /// these thirteen identifiers has to test for them explicitly; for example, 54 fails a value &lt;
  /// 45 check.
  /// </summary>
  DT_ATLAS_NXT = 46,
  DT_ATLAS_MULTI_COLOR_PLC = 47,
  DT_ATLAS_RATED_PLC = 48,
  DT_ATLAS_PLC_CUT_OFF = 49,
  DT_ATLAS_NXT_PRINTFORM1 = 50,
  DT_ATLAS_NXT_PRINTFORM2 = 51,
  DT_DSR_SPEED_PLC = 52,
  DT_ATLAS_FIBER = 53,
  DeviceTypeID_Orion = 54,
  DeviceTypeID_Pluto = 55,
  eDeviceTypeID_TCPDevice = 56,
  eDeviceTypeID_Iradion_CAN = 57,
  eDeviceTypeID_Twister = 58
}

/// <summary>
/// Sequential layout makes the declared field order the native order, so inserting, removing or
/// reordering a field changes every later offset. Pack=4 caps field alignment at four bytes.
/// </summary>
[StructLayout(LayoutKind.Sequential, Pack=4)]
public struct _HardwareInfo
{
  public _EBoardRevisionID eBoardRevisionID;
  /// <summary>
  /// Both identifiers marshal as plain integers, and a C# enum accepts any integer. A number the
  /// enum does not name, such as 59, therefore arrives without error, and Enum.IsDefined is needed
  /// to tell it apart.
  /// </summary>
  public _EDeviceTypeID eDeviceTypeID;
  public _EDeviceTypeID eDetectedBackplaneID;
  public uint uiRandomMode;
  public uint uiMinPulses;
  public uint uiMaxPulses;
  public uint uiEPU_MBU_ID;
  public uint uiSerialNumber;
  public uint uiNIOSModuleID;
  public uint uiUABID;
  public uint uiRetainer;
  /// <summary>
  /// Declared as sbyte so each takes one byte; a plain bool field would marshal as a four-byte
  /// value by default and shift every later offset.
  /// </summary>
  public sbyte boSupportsAnalogMode;
  public sbyte boSupportsSimmerMode;
  public sbyte boSupportsDigitalGauge;
  /// <summary>
  /// ByValArray embeds the elements inline rather than as a pointer, so this array contributes
  /// exactly 256 bytes to the layout and the next one 24.
  /// </summary>
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
  public sbyte[] acNIOSRevision;
  /// <summary>
  /// Holds one position per value of _EDeviceStatusBits, eight positions per byte. For example, the
  /// highest value 0x9C (156) falls in byte 156 / 8 = 19 of the 24.
  /// </summary>
  [MarshalAs(UnmanagedType.ByValArray, SizeConst = 24)]
  public byte[] abyDeviceStatus;
  /// <summary>
  /// The uint fields end on a four-byte boundary, and the three one-byte fields plus the 256- and
  /// 24-byte arrays then total 283 bytes. That count is odd, so the marshaler inserts one padding
  /// byte to put this ushort on a two-byte boundary. Being a ushort, the value cannot exceed 65535.
  /// </summary>
  public ushort usRemainingSvcTimeSec;
  public ushort usRemainingBrakeCoolingTimeSec;
  /// <summary>
  /// This one-byte field starts on a four-byte boundary after the two ushorts, so the marshaled
  /// size is rounded up with three trailing padding bytes to a multiple of four.
  /// </summary>
  public sbyte boSvcKeyActiveButExpired;
}
