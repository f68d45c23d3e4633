/*
 * Energy-saving codes 0 to 3; code 3 names a power change followed by laser off.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EEnergySavingMode'
    public enum _EEnergySavingMode // : int 
    {
        ESMode_None = 0,
        ESMode_LaserOff = 1,
        ESMode_LaserPowerChange = 2,
        ESMode_LaserPowerChangeAndThenOff = 3,
    }
}
