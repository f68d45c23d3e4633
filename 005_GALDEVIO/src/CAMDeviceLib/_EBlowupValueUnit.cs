using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EBlowupValueUnit'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EBlowupValueUnit")]
    public enum _EBlowupValueUnit // : int 
    {
        /// <summary>
        /// Selects whether the blow-up value is given in percent or in mbar.
        /// </summary>
        BlowupValueUnit_Percent = 0,
        BlowupValueUnit_mbar = 1,
    }
}
