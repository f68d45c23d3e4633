/*
 * Int-backed driver interface codes; MaxValue is 1, the same value as QSDMaxi_Tunneled, which
 * makes it an inclusive upper bound.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EAOMDriverInterface'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EAOMDriverInterface")]
    public enum _EAOMDriverInterface // : int 
    {
        AOMDrvItf_None = 0,
        AOMDrvItf_QSDMaxi_Tunneled = 1,
        AOMDrvItf_MaxValue = 1,
    }
}
