/*
 * Bit values for the left, middle and right GUI parts; All equals 1|2|4.
 */
namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public enum EDisableGUIMode
    {
        None = 0,
        Left = 0x1,
        Middle = 0x2,
        Right = 0x4,
        All = 0x7,
    }
}
