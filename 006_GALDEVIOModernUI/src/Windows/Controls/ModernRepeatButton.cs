/*
 * A RepeatButton subclass that adds no members of its own.
 */
using System.Windows.Controls.Primitives;

namespace GALDEVIO.ModernUI.Windows.Controls
{
    public class ModernRepeatButton : RepeatButton
    {
    }
}
