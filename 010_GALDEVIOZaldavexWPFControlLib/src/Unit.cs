/*
 * Two fixed units, Cm and Inch, and two custom ones; Cm is the default.
 */
namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public enum Unit
    {
        Cm = 0,
        Inch = 1,
        Custom = 2,
        CustomTime = 3,
    }
}
