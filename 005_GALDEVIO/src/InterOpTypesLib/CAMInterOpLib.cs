using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Declarations of CAMInterOpLib types that the code uses and no first-commit file declares (written from their callers).
namespace CAMInterOpLib
{
    [ComImport, Guid("0DDD6E4D-9F27-47F0-9725-23008B1F747F")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IArrangerPreviewCB
    {
    }

    [ComImport, Guid("954649BD-3D9F-4283-9206-89EFCEF56268")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IArrangerVM
    {
    }

    [ComImport, Guid("693C7882-0D56-4F38-9FB1-CE65BF16D8A7")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ID3DPrintform
    {
    }

    public enum _ESupportFocusWizard
    {
    }

    public enum _EToolMoveCmd
    {
    }

    public enum _ETypeOfOutputDevice
    {
    }

    public enum _EUVLampCmd
    {
    }

    public enum _EVacuumSensorAvailability
    {
    }

    public enum _EZAxisType
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _JobBorderParams
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _MarkingObjectParamStruct
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleCreateJobParamsFromArranger
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleCreateJobParamsToArranger
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleInfoServiceParamsStruct
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleMQTT_I40_Data
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleObjectInconsistenceInfo
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleOutputParameterStruct
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimplePendingJobInfoStruct
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleRasterParameterStruct
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimpleRelief3DParameterStruct
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructInlayObjectParams
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructLogFont
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _StructTextParams
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct tagRECT
    {
    }
}
