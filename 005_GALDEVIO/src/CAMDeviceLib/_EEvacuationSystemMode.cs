/*
 * Evacuation system modes: automatic catalyst 0, automatic fresh gas 1, evacuate 2, off 3.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EEvacuationSystemMode'
    public enum _EEvacuationSystemMode // : int 
    {
        EvacuationSystemMode_AutoCatalyst = 0,
        EvacuationSystemMode_AutoFreshgas = 1,
        EvacuationSystemMode_Evacuate = 2,
        EvacuationSystemMode_Off = 3,
    }
}
