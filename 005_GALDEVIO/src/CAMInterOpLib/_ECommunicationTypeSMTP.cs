/*
 * Enumerates SMTP communication types: normal or SSL.
 */
#pragma warning disable 1591

namespace CAMInterOpLib {
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// Normal is 0, so a default-initialized field means plain SMTP.
    /// </summary>
    public enum _ECommunicationTypeSMTP {
        
        Normal = 0,
        
        SSL = 1,
    }
}
