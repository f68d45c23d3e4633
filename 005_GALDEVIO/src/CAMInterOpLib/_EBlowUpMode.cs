#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The numeric values cross the COM boundary unchanged, so existing values must stay fixed.
    /// </summary>
    [TypeIdentifierAttribute("D7B70077-772A-46FC-83C7-B685D6C34814", "CAMInterOpLib._EBlowUpMode")]
    public enum _EBlowUpMode {
        
        BlowUpMode_Never = 0,
        
        BlowUpMode_Always = 1,
        
        BlowUpMode_Userdefined = 2,
    }
}
