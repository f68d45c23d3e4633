using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EAblationCubageID'
    [TypeIdentifier("10E6173E-8CD9-43AF-889B-F61606D65935", "CAMDeviceLib._EAblationCubageID")]
    public enum _EAblationCubageID // : int 
    {
        /// <summary>
        /// The values identify the filter whose ablation volume is meant.
        /// </summary>
        AblationCubage_ActivatedCarbonFilter = 0,
        AblationCubage_ParticleFilter = 1,
    }
}
