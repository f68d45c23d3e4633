using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// RegistryModuleLib types that the code uses and no first-commit file declares, written from their callers.
namespace RegistryModuleLib
{
    public enum _ECreateTIFFOutput
    {
    }

    public enum _EEmulationMode
    {
        EmulationMode_NoEmulation = 0,
        EmulationMode_EmulationForJobEditor = 1,
        EmulationMode_EmulationForCAMTest = 2,
    }

    public enum _ELengthUnit
    {
    }

    public enum _EObserverEvent
    {
        ObserverEvent_SetMixedSetup,
    }

    public enum _EUnitMode
    {
    }

    public enum _ECheckPDFX
    {
        CheckPDFX_Any = 1,
    }

    [StructLayout(LayoutKind.Sequential, Pack = 8)]
    public struct _SimplePDFPresetParams
    {
        public double dbImportRes;
        public sbyte boCAMConvertToLyr;
        public sbyte boInvert;
        public sbyte boCalibrated;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrProfileFile;
        public _ECheckPDFX eCheckPDFX;
        [MarshalAs(UnmanagedType.BStr)]
        public string bstrPDFXVersion;
    }

    /// <summary>
    /// Default meshes of endless output, queried from the registry settings object.
    /// </summary>
    [ComImport, Guid("BECFF546-EC7A-4C99-8D2B-7A1949B2691E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEndlessOutputParamReg
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNrOfDefaultMesh(out ushort u_pusNrOfMeshs);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDefaultMeshByNr([In] ushort u_usNr, out int u_pinMesh);
    }

    /// <summary>
    /// The observer interface as RegistryModuleLib imports it (same IID as CalibrationLib.IObserving).
    /// </summary>
    [ComImport, Guid("DA232AC3-DE4C-11D3-823C-00508B03223A")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObserving
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void InformObservers([In] _EObserverEvent u_eReason, [In] ref byte u_pvData, [In] int u_inDataSize);
    }
}
