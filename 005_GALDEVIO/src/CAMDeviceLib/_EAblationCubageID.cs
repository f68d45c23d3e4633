/*
 * Two consecutive int IDs, 0 and 1, for the activated carbon filter and the particle filter.
 */
using System.Runtime.InteropServices;

namespace CAMDeviceLib
{
    // Generated from 'CAMDeviceLib._EAblationCubageID'
    public enum _EAblationCubageID // : int 
    {
        AblationCubage_ActivatedCarbonFilter = 0,
        AblationCubage_ParticleFilter = 1,
    }
}
