/*
 * Role of a device as an int: input 0, output 1, fake 2.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EDeviceType'
    public enum _EDeviceType // : int 
    {
        DeviceType_Input = 0,
        DeviceType_Output = 1,
        DeviceType_Fake = 2,
    }
}
