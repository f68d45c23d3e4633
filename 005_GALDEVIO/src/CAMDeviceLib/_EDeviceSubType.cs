/*
 * Beam configuration of a device: single beam 0, multi-beam 1, interlaced multi-beam 2.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EDeviceSubType'
    public enum _EDeviceSubType // : int 
    {
        DeviceSubType_SingleBeam = 0,
        DeviceSubType_MultiBeam = 1,
        DeviceSubType_MultiBeamInterlaced = 2,
    }
}
