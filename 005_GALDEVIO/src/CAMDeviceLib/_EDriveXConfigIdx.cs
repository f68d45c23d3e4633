/*
 * Numbers X-drive configurations 0 to 2; Any is 0xFF, outside that range.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EDriveXConfigIdx'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EDriveXConfigIdx")]
    public enum _EDriveXConfigIdx // : int 
    {
        DriveXConfigIdx_AX5112_AM8561_xJx0_Helios8011 = 0,
        DriveXConfigIdx_AX5112_AM8561_xJx0_bestLEN871x = DriveXConfigIdx_AX5112_AM8561_xJx0_Helios8011 + 1,
        DriveXConfigIdx_AX5206_AM8561_xJx0_LEN931x = DriveXConfigIdx_AX5112_AM8561_xJx0_bestLEN871x + 1,
        /// <summary>
        /// Evaluates to 2 + 1 - 1 = 2, equal to the LEN931x entry, so Last is inclusive.
        /// </summary>
        DriveXConfigIdx_Last = DriveXConfigIdx_AX5206_AM8561_xJx0_LEN931x + 1 - 1,
    DriveXConfigIdx_Any = 0xFF,
    }
}
