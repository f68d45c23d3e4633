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
        TypeOfOutputDevice_Finite = 0,
        TypeOfOutputDevice_Endless = 1,
        TypeOfOutputDevice_Both = 2,
        eOutputTravelingLabels = 3,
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

    public enum ETypeOfOutputDevice
    {
        Finite = 0,
        Endless = 1,
    }

    public enum _ECAMFileType
    {
        CAMFileType_CylinderTransferFile = 7,
    }

    public enum _EMaskExposeMode
    {
        MaskExposeMode_MaskOnly = 0,
        MaskExposeMode_MaskAndExpose = 1,
        MaskExposeMode_ExposeOnly = 2,
    }

    public enum ELanguage
    {
    }

    public enum _EReleaseFilter
    {
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _JobI40Params
    {
    }

    [ComImport, Guid("BE0B7F2A-6FA7-40AC-9486-928276CAF337")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface ICalibrator
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetCalibrationId([In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrCalibration, out int u_pinId);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetHalftoneModeFromCalibration([In] uint u_uiId, [In, Out] ref _EHalftoneMode u_peHalftoneMode);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetRasterStructOfCalibration([In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrCalibration, [In, Out] ref _SimpleRasterParameterStruct u_pRasterParams);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllAvailableMeshsOfCalibrations([In] sbyte u_boQuad, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrDeviceName, out uint u_puiCount, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_UI2)] out ushort[] u_pusMeshs);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void SetIEnumStringParameter([In] sbyte u_boQuad, [In] ushort u_usMesh, [In] _EScreenType u_eScreenType, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrDeviceName, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllCustomersWithProdProcessesSafeArray([In] _ETypeOfOutputDevice u_eTypeOfOutputDevice, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] u_pbstrCustomers, out uint u_puiCount, [In] int u_inReleaseFilter, [In] sbyte u_boHideDefaultCustomer);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllCustomersWithProdProcessesAndDeviceSafeArray([In, MarshalAs(UnmanagedType.BStr)] string u_bstrDeviceName, [In] _ETypeOfOutputDevice u_eTypeOfOutputDevice, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] u_pbstrCustomers, out uint u_puiCount, [In] int u_inReleaseFilter, [In] sbyte u_boHideDefaultCustomer);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllCalibrationsOfCustomerSafeArray([In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer, [In] _ETypeOfOutputDevice u_eTypeOfOutputDevice, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] u_pbstrCalibrations, out uint u_puiCount);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAllCalibrationsOfCustomerAndDeviceSafeArray([In, MarshalAs(UnmanagedType.BStr)] string u_bstrDeviceName, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer, [In] _ETypeOfOutputDevice u_eTypeOfOutputDevice, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_BSTR)] out string[] u_pbstrCalibrations, out uint u_puiCount);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CalibrationExists([In, MarshalAs(UnmanagedType.BStr)] string u_bstrCustomer, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrCalibration, out sbyte u_pboExists);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void CopyCalibration([In, MarshalAs(UnmanagedType.BStr)] string u_bstrSourceCustomer, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrSourceCalibration, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrTargetCustomer, [In, MarshalAs(UnmanagedType.BStr)] string u_bstrTargetCalibration);
    }

    /// <summary>
    /// The OLE error object (stdole IErrorInfo) as CAMInterOpLib imports it.
    /// </summary>
    [ComImport, Guid("1CF2B120-547D-101B-8E65-08002B2BA09C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IErrorInfo
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetGUID(out System.Guid u_pGUID);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetSource([MarshalAs(UnmanagedType.BStr)] out string u_pbstrSource);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDescription([MarshalAs(UnmanagedType.BStr)] out string u_pbstrDescription);
    }
}
