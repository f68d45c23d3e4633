/*
 * Enumerates ways of spacing channels: interlaced cylindric, block, or interlaced spiral.
 */
#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The numbering is not in the order of the names: InterlacedSpiral is 2, after Block at 1.
    /// </summary>
    public enum _EChannelDistanceMode {
        
        ChannelDistanceMode_InterlacedCylindric = 0,
        
        ChannelDistanceMode_Block = 1,
        
        ChannelDistanceMode_InterlacedSpiral = 2,
    }
}
