using System;
using System.Globalization;
using System.Windows;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Entry of a mesh value that is not among the presets of WPFMeshList ("Edit Values..."). OK
    /// takes a whole number above zero; other text keeps the dialog open.
    /// </summary>
    public partial class ModifyMeshListDlg : ModernDialog
    {
        private int m_inMesh;

        public ModifyMeshListDlg(int u_inMesh)
            : base(MessageBoxButton.OKCancel)
        {
            InitializeComponent();
            m_inMesh = u_inMesh;
            Mesh_Text.Text = u_inMesh.ToString(CultureInfo.CurrentCulture);
            Mesh_Text.SelectAll();
            Mesh_Text.Focus();
        }

        /// <summary>
        /// The mesh entered; the one passed in until OK was given a valid value.
        /// </summary>
        public int GetMesh()
        {
            return m_inMesh;
        }

        protected override void OnOK()
        {
            int inMesh;
            bool boValid = int.TryParse(Mesh_Text.Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out inMesh) && inMesh > 0;
            if (boValid)
                m_inMesh = inMesh;
            else
                Mesh_Text.SelectAll();
            m_boCloseWindowAfterOK_Cancel = boValid;
        }

        protected override void OnCancel()
        {
            m_boCloseWindowAfterOK_Cancel = true;
        }
    }
}
