using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EExposingTechnology'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EExposingTechnology")]
    public enum _EExposingTechnology // : int 
    {
        /// <summary>
        /// IR is 0, so a zero-initialized value selects infrared.
        /// </summary>
        Technology_IR = 0,
        Technology_UV = 1,
    }
}
