/*
 * Three stroke positions; Center is 0, and so it is the default value.
 */
namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public enum StrokePosition
    {
        Center = 0,
        Outside = 1,
        Inside = 2,
    }
}
