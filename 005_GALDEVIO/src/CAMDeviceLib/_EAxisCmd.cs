/*
 * Axis command codes with gaps: values 1 to 4 and 6 are unassigned, and Invalid uses 255, the
 * largest byte value.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EAxisCmd'
    public enum _EAxisCmd // : int 
    {
        AxisCmd_Stop = 0,
        AxisCmd_HomingWithoutMovement = 5,
        AxisCmd_Homing = 7,
        AxisCmd_MoveAbs = 8,
        AxisCmd_MoveRel = 9,
        AxisCmd_MoveVelo = 10,
        AxisCmd_Invalid = 255,
    }
}
