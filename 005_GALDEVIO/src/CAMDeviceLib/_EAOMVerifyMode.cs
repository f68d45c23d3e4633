/*
 * Three consecutive int codes, 0 to 2, naming the AOM calibration and verification modes.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EAOMVerifyMode'
    public enum _EAOMVerifyMode // : int 
    {
        AOMVerifyMode_DoCalibration = 0,
        AOMVerifyMode_VerifyCalibration = 1,
        AOMVerifyMode_FastSteps = 2,
    }
}
