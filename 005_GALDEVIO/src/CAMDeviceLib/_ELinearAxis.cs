/*
 * Two Z axes, laser 0 and milling 1; Last equals 1, an inclusive bound.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._ELinearAxis'
    public enum _ELinearAxis // : int 
    {
        LinearAxis_Z_Laser = 0,
        LinearAxis_Z_Milling = 1,
        LinearAxis_Last = 1,
    }
}
