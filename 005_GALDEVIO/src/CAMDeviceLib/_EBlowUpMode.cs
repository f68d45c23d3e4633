/*
 * Three int codes, 0 to 2, for never, always or user-defined blow-up.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EBlowUpMode'
    public enum _EBlowUpMode // : int 
    {
        BlowUpMode_Never = 0,
        BlowUpMode_Always = 1,
        BlowUpMode_Userdefined = 2,
    }
}
