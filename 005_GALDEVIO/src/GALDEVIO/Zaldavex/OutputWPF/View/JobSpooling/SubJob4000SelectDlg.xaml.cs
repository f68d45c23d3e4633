using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View.JobSpooling
{
    /// <summary>
    /// Sub-job list of SubJob4000SelectVM; OK and Cancel come from ModernDialog.
    /// </summary>
    public partial class SubJob4000SelectDlg : ModernDialog
    {
        public SubJob4000SelectDlg()
            : base()
        {
            InitializeComponent();
        }
    }
}
