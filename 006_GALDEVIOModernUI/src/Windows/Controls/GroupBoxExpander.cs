using System.Windows.Controls;

namespace GALDEVIO.ModernUI.Windows.Controls
{
    /// <summary>A group box whose content can be folded away (shown as an Expander).</summary>
    public class GroupBoxExpander : Expander
    {
    }
}
