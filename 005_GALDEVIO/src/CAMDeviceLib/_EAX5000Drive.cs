using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EAX5000Drive'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EAX5000Drive")]
    public enum _EAX5000Drive // : int 
    {
        /// <summary>
        /// Drive selectors; the values are 0 and 1.
        /// </summary>
        AX5000Drive_X = 0,
        AX5000Drive_Y = 1,
    }
}
