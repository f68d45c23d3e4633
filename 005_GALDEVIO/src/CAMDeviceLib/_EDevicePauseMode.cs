/*
 * Pause request codes: 0 means no pause, 1 pause now, 2 pause once the queue empties.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EDevicePauseMode'
    public enum _EDevicePauseMode // : int 
    {
        DevicePauseMode_None = 0,
        DevicePauseMode_Immediately = 1,
        DevicePauseMode_AfterQueueEmpty = 2,
    }
}
