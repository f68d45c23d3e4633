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
    }

    public enum _EPrintformMeasurementMode
    {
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
}
