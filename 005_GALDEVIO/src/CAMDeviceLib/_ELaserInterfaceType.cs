/*
 * Laser connection codes 0 to 5, each naming a laser family and a direct or tunneled link;
 * Iradion_None is 5, a separate code from None at 0.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._ELaserInterfaceType'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._ELaserInterfaceType")]
    public enum _ELaserInterfaceType // : int 
    {
        LaserInterface_None = 0,
        LaserInterface_AutoDetect_RS232_Direct = 1,
        LaserInterface_CoherentJ_TCP_Direct = 2,
        LaserInterface_IPGYLR_TCP_Tunneled = 3,
        LaserInterface_ElEnBladeRF_TCP_Tunneled = 4,
        LaserInterface_Iradion_None = 5,
    }
}
