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

    public enum _EEngravingBorderMode
    {
    }

    public enum _EEngravingBorderDepthMode
    {
    }

    public enum _EGUIMode
    {
    }
}
