using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

// Declarations of TextMgrLib types that the code uses and no first-commit file declares (written from their callers).
namespace TextMgrLib
{
    public enum ETextNr
    {
    }

    public enum EConfirmationNr
    {
    }
}
