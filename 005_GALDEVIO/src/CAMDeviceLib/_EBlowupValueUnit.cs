/*
 * Unit code for a blow-up value: 0 for percent, 1 for mbar.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EBlowupValueUnit'
    public enum _EBlowupValueUnit // : int 
    {
        BlowupValueUnit_Percent = 0,
        BlowupValueUnit_mbar = 1,
    }
}
