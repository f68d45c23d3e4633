using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// ArionInterOpTypesLib types that the code uses and no first-commit file declares, written from their callers.
namespace ArionInterOpTypesLib
{
    public enum _EAccessLevel
    {
    }

    [ComImport, Guid("EEB089B5-917B-4AD4-9733-A3A7544CE560")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IServiceAccess
    {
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
