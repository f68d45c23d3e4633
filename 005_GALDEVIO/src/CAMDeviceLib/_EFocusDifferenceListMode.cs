/*
 * A focus-difference list is keyed by resolution (0), circumference (1) or both (2); these are
 * plain codes, not bit flags.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EFocusDifferenceListMode'
    public enum _EFocusDifferenceListMode // : int 
    {
        FocusDifferenceListMode_Resolution = 0,
        FocusDifferenceListMode_Circumference = 1,
        FocusDifferenceListMode_ResolutionAndCircumference = 2,
    }
}
