/*
 * A Button subclass that adds no members and so behaves as Button.
 */
using System.Windows.Controls;

namespace GALDEVIO.ModernUI.Windows.Controls
{
    public class ModernButton : Button
    {
    }
}
