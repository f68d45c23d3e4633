using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Choice of one value from a list of dimensions (e.g. the retainer circumferences); the pages
    /// set its items and selection through the ComboBox members.
    /// </summary>
    public class WPFDimensionList : ComboBox
    {
    }
}
