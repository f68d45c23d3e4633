#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The values are shared with the host, so keep Normal at 0 and SSL at 1.
    /// </summary>
    [TypeIdentifierAttribute("D7B70077-772A-46FC-83C7-B685D6C34814", "CAMInterOpLib._ECommunicationTypeSMTP")]
    public enum _ECommunicationTypeSMTP {
        
        Normal = 0,
        
        SSL = 1,
    }
}
