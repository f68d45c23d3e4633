/*
 * Exposing technology code used by IvariLEXSettings: IR is 0, UV is 1.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EExposingTechnology'
    public enum _EExposingTechnology // : int 
    {
        Technology_IR = 0,
        Technology_UV = 1,
    }
}
