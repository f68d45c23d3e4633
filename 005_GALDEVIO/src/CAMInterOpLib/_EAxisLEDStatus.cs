/*
 * Enumerates LED states for an axis.
 */
#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// FirstColor aliases Off and LastColor aliases On_Green, so a loop over FirstColor through
    /// LastColor covers all four values, 0 to 3.
    /// </summary>
    public enum _EAxisLEDStatus {
        
        FirstColor = 0,
        
        Off = 0,
        
        On_Red = 1,
        
        On_Yellow = 2,
        
        On_Green = 3,
        
        LastColor = 3,
    }
}
