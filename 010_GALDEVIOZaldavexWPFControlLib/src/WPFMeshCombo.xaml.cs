#pragma warning disable 1591

namespace GALDEVIO.Zaldavex.WPFControlLib {
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Markup;
    
    
    /// <summary>
    /// MeshCombo
    /// </summary>
    public partial class WPFMeshCombo : System.Windows.Controls.ComboBox {

        ~WPFMeshCombo()
        {
        }
        /// <summary>
        /// Returns the zero-based position of the selected item, or -1 when nothing is selected;
        /// selecting the third entry returns 2.
        /// </summary>
        public int GetSelectedMesh()
        {
            if (this.SelectedIndex!=-1)
            {
                return int.Parse(this.SelectedIndex.ToString());
            }
            else
            {
                // A ComboBox reports -1 when it has no selection, so callers get that same value
                // here.
                return -1;
            }
        }
    }
}

#pragma warning restore 1591
