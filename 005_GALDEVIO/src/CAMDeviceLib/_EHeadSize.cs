using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EHeadSize'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EHeadSize")]
    public enum _EHeadSize // : int 
    {
        /// <summary>
        /// Original head size is 0, the default value.
        /// </summary>
        HeadSize_Original = 0,
        HeadSize_Reduced = 1,
    }
}
