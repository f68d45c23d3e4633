/*
 * Each facility is a distinct single bit from 0x1 to 0x10000, so members can be OR-ed into one int
 * without overlap, and None (0) is the empty set; for example, CrashSensor | CoverLock gives 0x4 |
 * 0x8 = 0xC.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EFacilities'
    public enum _EFacilities // : int 
    {
        Facilities_None = 0,
        Facilities_LeftCenterDisk = 0x1,
        Facilities_RightCenterDisk = 0x2,
        Facilities_CrashSensor = 0x4,
        Facilities_CoverLock = 0x8,
        Facilities_CounterBearing = 0x10,
        Facilities_TensionRollerClaws = 0x20,
        Facilities_ShutterOpen = 0x40,
        Facilities_ModeApertureOpen = 0x80,
        Facilities_UVLampOn = 0x100,
        Facilities_VirtualEndSwitch = 0x200,
        Facilities_2ndHomeSensor = 0x400,
        Facilities_CenterDiskDrive = 0x800,
        Facilities_UVExpCooling = 0x1000,
        Facilities_MoveMillingHead = 0x2000,
        Facilities_RotateMillingHead = 0x4000,
        Facilities_MoveSlowHomeAfterSensorReached = 0x8000,
        Facilities_SupportRingRolls = 0x10000,
    }
}
