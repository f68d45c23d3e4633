/*
 * Enumerates test commands for an axis.
 */
#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The values 0 to 2 are what cross the COM boundary, so the numbers must stay fixed.
    /// </summary>
    public enum _EAxisTestCmd {
        
        AxisTestCmd_Start = 0,
        
        AxisTestCmd_Stop = 1,
        
        AxisTestCmd_StopAndWait = 2,
    }
}
