/*
 * Two keyboard states; Normal is 0, so it is the default.
 */
namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public enum KeyboardState
    {
        Normal = 0,
        Hidden = 1,
    }
}
