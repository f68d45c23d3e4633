/*
 * Friendly-name format: 0 with X wildcards, 1 as configured.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EFriendlyName'
    public enum _EFriendlyName // : int 
    {
        FriendlyName_With_X_Wildcards = 0,
        FriendlyName_As_Configured = 1,
    }
}
