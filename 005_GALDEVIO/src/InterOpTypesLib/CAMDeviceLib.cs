using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Declarations of CAMDeviceLib types that the code uses and no first-commit file declares (written from their callers).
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
    }

    public enum _ESingleShotPower
    {
    }

    public enum _ESkipAndLSAdvSpeed
    {
    }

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

    public enum _EVacuumSensorAvailability
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SEnergySavingParams
    {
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

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleDeviceConfigStruct
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimplePolicyDataStruct
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructEncoder0Setting
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructPowerOn
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SystemInfo
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _UserDefLoggingStruct
    {
    }

    public enum _EArionCAMExceptions
    {
    }

    public enum _EDeviceResetType
    {
    }

    public enum _EMoveAxisFlags
    {
    }

    public enum _EOutputFlags
    {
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
    }

    public enum _ERetainerSelectionMode
    {
    }

    public enum _ESelfCalibMode
    {
    }

    public enum _ESpiralMode
    {
    }

    public enum _ESupportsAxisZ
    {
    }

    public enum _ESwitchesAndSensorsZ
    {
    }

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
}
