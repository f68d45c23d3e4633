/*
 * Focus difference handling: none 0, a single difference 1, multiple differences 2.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EFocusDifferenceMode'
    public enum _EFocusDifferenceMode // : int 
    {
        FocusDifferenceMode_None = 0,
        FocusDifferenceMode_Single = 1,
        FocusDifferenceMode_Multiple = 2,
    }
}
