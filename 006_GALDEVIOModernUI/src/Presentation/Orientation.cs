/*
 * A two-valued direction; Horizontal is 0, the default value.
 */
namespace GALDEVIO.ModernUI.Presentation
{
    public enum Orientation
    {
        Horizontal,
        Vertical
    }
}
