using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// LORVEVIK.CAMTypesLib types that the code uses and no first-commit file declares, written from their callers.
namespace LORVEVIK.CAMTypesLib
{
    public enum _ETransmissionLayer
    {
        TransEmulation = 0,
        TransSinamicsUMI = 1,
        TransSinamicsEthernet = 2,
    }
}
