/*
 * GUI mode codes, with Undefined at 0 ahead of smart (1) and professionalWPF (2).
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EGUIMode'
    public enum _EGUIMode // : int 
    {
        GUIMode_Undefined = 0,
        GUIMode_smart = 1,
        GUIMode_professionalWPF = 2,
    }
}
