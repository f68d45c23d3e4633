using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EClampStatus'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EClampStatus")]
    public enum _EClampStatus // : int 
    {
        /// <summary>
        /// Clamp position values; Open is 0.
        /// </summary>
        ClampStatus_Open = 0,
        ClampStatus_Closed = 1,
    }
}
