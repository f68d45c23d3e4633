/*
 * Picks one of two drives by index: X is 0, Y is 1.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EAX5000Drive'
    public enum _EAX5000Drive // : int 
    {
        AX5000Drive_X = 0,
        AX5000Drive_Y = 1,
    }
}
