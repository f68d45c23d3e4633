using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EChannelDistanceMode'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EChannelDistanceMode")]
    public enum _EChannelDistanceMode // : int 
    {
        /// <summary>
        /// The values are not in name order; Block is 1 and the interlaced spiral mode is 2.
        /// </summary>
        ChannelDistanceMode_InterlacedCylindric = 0,
        ChannelDistanceMode_Block = 1,
        ChannelDistanceMode_InterlacedSpiral = 2,
    }
}
