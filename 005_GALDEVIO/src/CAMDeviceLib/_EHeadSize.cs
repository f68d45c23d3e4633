/*
 * Head size as an int: original is 0, reduced is 1.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EHeadSize'
    public enum _EHeadSize // : int 
    {
        HeadSize_Original = 0,
        HeadSize_Reduced = 1,
    }
}
