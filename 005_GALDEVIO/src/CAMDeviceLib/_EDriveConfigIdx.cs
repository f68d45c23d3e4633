/*
 * Numbers drive configurations 0 to 5, each defined as its predecessor plus one; Any is 0xFF
 * (255), far outside that range.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EDriveConfigIdx'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EDriveConfigIdx")]
    public enum _EDriveConfigIdx // : int 
    {
        DriveConfigIdx_AX5140_AM8571_xRx0_Kronos_861x = 0,
        DriveConfigIdx_TestCabinet = DriveConfigIdx_AX5140_AM8571_xRx0_Kronos_861x + 1,
        DriveConfigIdx_SK550P_ASM80LP4 = DriveConfigIdx_TestCabinet + 1,
        DriveConfigIdx_AX5112_AM8562_xPx0_Helios_8011 = DriveConfigIdx_SK550P_ASM80LP4 + 1,
        DriveConfigIdx_AX5112_AM8562_xPx0_bestLEN_871x = DriveConfigIdx_AX5112_AM8562_xPx0_Helios_8011 + 1,
        DriveConfigIdx_AX5206_ASM80LP4_LEN931x = DriveConfigIdx_AX5112_AM8562_xPx0_bestLEN_871x + 1,
        /// <summary>
        /// Evaluates to 5 + 1 - 1 = 5, the same value as the LEN931x entry, so Last is an inclusive
        /// bound.
        /// </summary>
        DriveConfigIdx_Last = DriveConfigIdx_AX5206_ASM80LP4_LEN931x + 1 - 1,
    DriveConfigIdx_Any = 0xFF,
    }
}
