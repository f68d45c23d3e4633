using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EGUIMode'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EGUIMode")]
    public enum _EGUIMode // : int 
    {
        /// <summary>
        /// Undefined is 0, so a zeroed value means no GUI mode was chosen.
        /// </summary>
        GUIMode_Undefined = 0,
        GUIMode_smart = 1,
        GUIMode_professionalWPF = 2,
    }
}
