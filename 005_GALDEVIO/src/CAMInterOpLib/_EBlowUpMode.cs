/*
 * Enumerates blow-up modes: never, always, or user-defined.
 */
#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// A BlowUpMode_Userdefined value of 2 relies on settings that are stored elsewhere.
    /// </summary>
    public enum _EBlowUpMode {
        
        BlowUpMode_Never = 0,
        
        BlowUpMode_Always = 1,
        
        BlowUpMode_Userdefined = 2,
    }
}
