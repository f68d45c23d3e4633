/*
 * Laser power control modes: PID-controlled 0, PWM-controlled 1, self-controlled 2, stored as int
 * codes.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._ELaserPowerMode'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._ELaserPowerMode")]
    public enum _ELaserPowerMode // : int 
    {
        LaserPowerMode_PIDControlled = 0,
        LaserPowerMode_PWMControlled = 1,
        LaserPowerMode_SelfControlled = 2,
    }
}
