/*
 * Marks go Up or Down; Up, being 0, is the default.
 */
namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public enum MarksLocation
    {
        Up = 0,
        Down = 1,
    }
}
