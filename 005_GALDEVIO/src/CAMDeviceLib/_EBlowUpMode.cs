using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EBlowUpMode'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EBlowUpMode")]
    public enum _EBlowUpMode // : int 
    {
        /// <summary>
        /// Userdefined differs from Never and Always, which need no extra setting.
        /// </summary>
        BlowUpMode_Never = 0,
        BlowUpMode_Always = 1,
        BlowUpMode_Userdefined = 2,
    }
}
