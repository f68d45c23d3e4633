/*
 * Channel spacing modes; Block sits at 1, between the interlaced cylindric (0) and interlaced
 * spiral (2) variants.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EChannelDistanceMode'
    public enum _EChannelDistanceMode // : int 
    {
        ChannelDistanceMode_InterlacedCylindric = 0,
        ChannelDistanceMode_Block = 1,
        ChannelDistanceMode_InterlacedSpiral = 2,
    }
}
