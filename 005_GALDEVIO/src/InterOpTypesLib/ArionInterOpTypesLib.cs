using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Types of the access-level library that the code uses, written from their callers. Files name this library
// ArionInterOpTypesLib (most), ZaldavexInterOpTypesLib or GALDEVIO.Zaldavex.InterOpTypesLib; it is declared under
// the first name, and the other usings point at it.
namespace ArionInterOpTypesLib
{
    public enum _EAccessLevel
    {
        AccessLevel_Standard = 0,
        AccessLevel_Manufacturer = 1,
        AccessLevel_Service = 2,
    }

    /// <summary>
    /// Checks a typed service code against the output module and yields the access level.
    /// </summary>
    [ComImport, Guid("EEB089B5-917B-4AD4-9733-A3A7544CE560")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IServiceAccess
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetAccessLevel([In, MarshalAs(UnmanagedType.BStr)] string u_bstrServiceCode, [In, MarshalAs(UnmanagedType.Interface)] CAMInterOpLib.ICAMOutputModule u_pOutputModule, out _EAccessLevel u_peAccessLevel);
    }

    public enum EComponents
    {
        Component_Output,
    }

    public enum EOUTPUT_ERROR
    {
        OUTPUT_ERROR_INITIALIZE_FAILED,
    }

    public enum EMessageBoxIcon
    {
        MessageboxButtonsYesNo = 4,
        MessageboxIconInformation = 0x40,
        MessageboxResultYes = 6,
    }
}
