using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// DeviceCtrlSvrLib types that the code uses and no first-commit file declares, written from their callers.
namespace DeviceCtrlSvrLib
{
    public enum _EAdvanceDirection
    {
    }

    public enum _EAxisActors
    {
    }

    public enum _EAxisCmd
    {
    }

    public enum _ELinearAxis
    {
    }

    public enum _EScopeSignals
    {
    }

    public enum _EUCXTestFkt
    {
    }

    public enum _EAMUMode
    {
    }

    public enum _ECATSlaveStatus
    {
    }

    public enum _EFacilities
    {
    }

    public enum _EIPGStatus
    {
    }

    public enum _EPLCAnalogInput
    {
    }

    public enum _EPLCAnalogOutput
    {
    }

    public enum _EPLCDigitalInput
    {
    }

    public enum _EPLCDigitalOutput
    {
    }

    public enum _EVCOSelectorID
    {
    }

    public enum _EOutputQueueMode
    {
    }

    public enum _EBankId
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _AxisParams
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _AxisParamsMC
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _AxisStatus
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
    public struct _SUHXPeriphValues
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _TriggerParams
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _ChannelStatus
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _ChannelStatusPID
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _DrumParams
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _DeviceConfig
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _EVRARIAAndEncoderPulses
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _OutputParams
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _OutputStatus
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SScopeMeasurement
    {
    }

    [ComImport, Guid("15FB4CDD-8E24-4B94-8990-48B184163F57")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICAMDeviceControl
    {
    }

    [ComImport, Guid("A2462280-74C3-4C8F-ACA7-018308367CEA")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IUCXDeviceControl
    {
    }
}
