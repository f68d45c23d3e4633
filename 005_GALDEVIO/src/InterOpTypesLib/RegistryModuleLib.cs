using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Declarations of RegistryModuleLib types that the code uses and no first-commit file declares (written from their callers).
namespace RegistryModuleLib
{
    public enum _ECreateTIFFOutput
    {
    }

    public enum _EEmulationMode
    {
    }

    public enum _ELengthUnit
    {
    }

    public enum _EObserverEvent
    {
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

    [ComImport, Guid("BECFF546-EC7A-4C99-8D2B-7A1949B2691E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IEndlessOutputParamReg
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetNrOfDefaultMesh(out ushort u_pusNrOfMeshs);

        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetDefaultMeshByNr([In] ushort u_usNr, out int u_pinMesh);
    }

    [ComImport, Guid("890F9315-9DF2-431B-B8C3-58301FDE3B6C")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IObserving
    {
    }
}
