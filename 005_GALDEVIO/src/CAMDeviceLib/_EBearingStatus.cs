/*
 * Four bearing states; each Invalid variant is its valid state plus 2, so bit 0 separates Down
 * from Up.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EBearingStatus'
    public enum _EBearingStatus // : int 
    {
        BearingStatus_Up = 0,
        BearingStatus_Down = 1,
        BearingStatus_UpInvalid = 2,
        BearingStatus_DownInvalid = 3,
    }
}
