/*
 * Clamp state as an int: 0 is open, 1 is closed.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EClampStatus'
    public enum _EClampStatus // : int 
    {
        ClampStatus_Open = 0,
        ClampStatus_Closed = 1,
    }
}
