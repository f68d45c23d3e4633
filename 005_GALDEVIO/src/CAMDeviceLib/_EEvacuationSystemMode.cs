using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EEvacuationSystemMode'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EEvacuationSystemMode")]
    public enum _EEvacuationSystemMode // : int 
    {
        /// <summary>
        /// Off is 3, not 0. A zeroed value therefore selects AutoCatalyst.
        /// </summary>
        EvacuationSystemMode_AutoCatalyst = 0,
        EvacuationSystemMode_AutoFreshgas = 1,
        EvacuationSystemMode_Evacuate = 2,
        EvacuationSystemMode_Off = 3,
    }
}
