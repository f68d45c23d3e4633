/*
 * Where to move after output, coded 0 to 8: no movement, home, front, three screen points, an
 * explicit position, then left (7) and right (8).
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EMoveAfterOutput'
    public enum _EMoveAfterOutput // : int 
    {
        MoveAfterOutput_NoMovement = 0,
        MoveAfterOutput_Home = 1,
        MoveAfterOutput_Front = 2,
        MoveAfterOutput_ScreenStart = 3,
        MoveAfterOutput_ScreenCenter = 4,
        MoveAfterOutput_ScreenEnd = 5,
        MoveAfterOutput_Position = 6,
        MoveAfterOutput_Left = 7,
        MoveAfterOutput_Right = 8,
    }
}
