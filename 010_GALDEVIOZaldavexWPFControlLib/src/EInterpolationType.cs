/*
 * Three interpolation choices; the zero value, and so the default, is None.
 */
namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public enum EInterpolationType
    {
        InterpolationType_None = 0,
        InterpolationType_Linear = 1,
        InterpolationType_Spline = 2,
    }
}
