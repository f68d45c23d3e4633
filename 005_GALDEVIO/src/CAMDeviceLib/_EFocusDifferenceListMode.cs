using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EFocusDifferenceListMode'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EFocusDifferenceListMode")]
    public enum _EFocusDifferenceListMode // : int 
    {
        /// <summary>
        /// Value 2 combines the resolution and circumference criteria.
        /// </summary>
        FocusDifferenceListMode_Resolution = 0,
        FocusDifferenceListMode_Circumference = 1,
        FocusDifferenceListMode_ResolutionAndCircumference = 2,
    }
}
