/*
 * Declares CAMDeviceLib enums and sequential structs that cross between managed and native code,
 * so member numbers and field order form the shared layout. Enums with explicit numbers map native
 * values one to one, and enums without them count from 0 in declaration order. Structs use Pack =
 * 8, so each field is aligned to its own size up to 8 bytes, and bool-like fields are single
 * signed bytes.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// CAMDeviceLib types that the code uses and no first-commit file declares, written from their callers.
namespace CAMDeviceLib
{
    public enum _EOperatingHoursID
    {
    }

    public enum _EPLCAnalogOutput
    {
    }

    public enum _EPLCType
    {
        /// <summary>
        /// No member is 0, so default(_EPLCType) and a zeroed field are unnamed values. Any sits at
        /// 0xFF, apart from 1 to 3.
        /// </summary>
        ePLCType_LEN = 1,
        ePLCType_VariLEX = 2,
        ePLCType_Beckhoff = 3,
        ePLCType_Any = 0xFF,
    }

    public enum _EPrintformMeasurementMode
    {
        PrintformMeasurementMode_None = 0,
        PrintformMeasurementMode_Auto = 1,
        PrintformMeasurementMode_WithoutDrum = 2,
    }

    public enum _ERIPParamsType
    {
    }

    public enum _ERampGeneratorMode
    {
    }

    public enum _EShutdownMode
    {
        ShutdownMode_Normal = 0,
    }

    public enum _ESingleShotPower
    {
    }

    public enum _ESkipAndLSAdvSpeed
    {
        SkipAndLSAdvSpeed_OutputSpeedExcept1stLS,
    }

    /// <summary>
    /// This is a separate type from CAMInterOpLib._ETypeOfOutputDevice, which adds the value 3.
    /// Casting that 3 into this enum gives an unnamed member.
    /// </summary>
    public enum _ETypeOfOutputDevice
    {
        TypeOfOutputDevice_Finite = 0,
        TypeOfOutputDevice_Endless = 1,
        TypeOfOutputDevice_Both = 2,
    }

    public enum _EUpdateFixing
    {
    }

    public enum _EUseCoolingRS485Device
    {
    }

    /// <summary>
    /// No member is 0, so a zeroed or default value has no name.
    /// </summary>
    public enum _EVacuumSensorAvailability
    {
        Vacuum_AnalogSensor = 1,
        Vacuum_2AnalogSensors = 2,
        Vacuum_AnalogSensorAndDigitalErrorSignal = 3,
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SEnergySavingParams
    {
        public _EEnergySavingMode eEnergySavingMode;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SMotionParaLin
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SMotionParaLinPlusStopPara
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SMotionParaRot
    {
    }

    /// <summary>
    /// The shown enums are int-sized, so eSelfCalibMode is at offset 0, eSupportsAxisZ at 4, and
    /// the four sbyte flags at 8 to 11. eRetainerSelectionMode follows at 12, then
    /// boHasUVExposerOption at 16 and boHas2ndHomeSensorAxisX at 17.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleDeviceConfigStruct
    {
        public _ESelfCalibMode eSelfCalibMode;
        public _ESupportsAxisZ eSupportsAxisZ;
        public sbyte boUse2ndHomeSensorForCalibration;
        public sbyte boSupportsPreEndSensor;
        public sbyte boSupportsGettingLaserPower;
        public sbyte boSupportsSettingLaserPower;
        public _ERetainerSelectionMode eRetainerSelectionMode;
        public sbyte boHasUVExposerOption;
        public sbyte boHas2ndHomeSensorAxisX;
        public _EAOMDriverInterface eAOMDriverInterface;
        public uint uiCOMPort;
        public sbyte boMonitorNitroUnderpressure;
        public sbyte boHasInflatePrintformUnit;
        public sbyte boDisplayInflatedPressure;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimplePolicyDataStruct
    {
        public sbyte boUseOrderNrPrefix;
        public sbyte boCheckOrderNrLength;
        public sbyte boTestOrderNr;
    }

    /// <summary>
    /// The BSTR field is a pointer. dbOffset lands at offset 8 in both 32-bit and 64-bit processes:
    /// on 32-bit, Pack = 8 pads the 4-byte pointer up to the double's 8-byte alignment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructEncoder0Setting
    {
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrName;
        public double dbOffset;
    }

    /// <summary>
    /// Each day struct holds one sbyte, so Mon to Sun take one byte each at offsets 0 to 6, in this
    /// order.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructPowerOn
    {
        public _StructPowerOnDay Mon;
        public _StructPowerOnDay Tue;
        public _StructPowerOnDay Wed;
        public _StructPowerOnDay Thu;
        public _StructPowerOnDay Fri;
        public _StructPowerOnDay Sat;
        public _StructPowerOnDay Sun;
    }

    /// <summary>
    /// The four sbyte flags fill offsets 0 to 3, eTypeOfOutput is at 4 and eSpiralMode at 8, giving
    /// a size of 12.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SystemInfo
    {
        public sbyte boSupportsScreens;
        public sbyte boSupportsSleeves;
        public sbyte boSupportsPlates;
        public sbyte boSupportsScreenOnDrum;
        public _ETypeOfOutputDevice eTypeOfOutput;
        public _ESpiralMode eSpiralMode;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _UserDefLoggingStruct
    {
    }

    public enum _EArionCAMExceptions
    {
        ArionCAMException_CheckSum,
    }

    /// <summary>
    /// Each member is its own bit, so values combine with |; for example, DeviceChecks | Mill is
    /// 0x5. The type has no [Flags] attribute, so ToString of a combination prints the number, "5",
    /// not the names.
    /// </summary>
    public enum _EDeviceResetType
    {
        ResetType_DeviceChecks = 0x1,
        ResetType_Hoover = 0x2,
        ResetType_Mill = 0x4,
        ResetType_SelfCalibSettings = 0x8,
        ResetType_UVExposerSettings = 0x10,
    }

    public enum _EMoveAxisFlags
    {
        MoveAxisFlags_Exact = 0x1,
    }

    public enum _EOutputFlags
    {
        OutputFlags_OnlyForSelfCalibrationWindow = 0x1,
    }

    public enum _EPrintMedium
    {
        PrintMedium_Screen = 0,
        PrintMedium_Sleeve = 1,
        PrintMedium_PlateOnDrum = 2,
        PrintMedium_ScreenOnDrum = 3,
    }

    public enum _ERetainerDetectionMode
    {
        RetainerDetectionMode_Scanner = 1,
    }

    public enum _ERetainerSelectionMode
    {
        ERetainerSelectionMode_Fixed = 0,
    }

    /// <summary>
    /// There are no explicit numbers, so SensorOnShutter is 0 and MotorizedX_ManualZ is 1.
    /// Inserting a member before them would shift both values.
    /// </summary>
    public enum _ESelfCalibMode
    {
        SelfCalibMode_SensorOnShutter,
        SelfCalibMode_MotorizedX_ManualZ,
    }

    public enum _ESpiralMode
    {
        SpiralMode_Block = 1,
        SpiralMode_Interlaced = 2,
    }

    public enum _ESupportsAxisZ
    {
        AxisZMode_Motorized = 1,
    }

    /// <summary>
    /// These are bit values, so test each one with &amp; against a combined value; for example, 0x3
    /// has both bits set.
    /// </summary>
    public enum _ESwitchesAndSensorsZ
    {
        SwitchesAndSensorsZ_ReferenceSensorConnected = 0x1,
        SwitchesAndSensorsZ_InterlockZ = 0x2,
    }

    /// <summary>
    /// C# names are case-sensitive, so CAMInterOpLib._ECAMFileType is a different type, and its 7
    /// has no name here.
    /// </summary>
    public enum _ECamFileType
    {
        ECamFileType_None = 0,
        ECamFileType_File = 1,
        ECamFileType_Template = 2,
        ECamFileType_TextObject = 3,
        ECamFileType_MarkingObject = 4,
        ECamFileType_InlayObject = 5,
        ECamFileType_Placeholder = 6,
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructPowerOnDay
    {
        public sbyte boIsActivated;
    }
}
