using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Order number and number of copies of a job, opened by the host through
    /// IOutputWPFItf.ShowJobOrderNrChangeDlg. The copies field shows only when asked for.
    /// </summary>
    public partial class JobOrderNumberChangeDlg : ModernDialog
    {
        public JobOrderNumberChangeDlg(string u_strOrderNr, int u_inNrOfCopies, bool u_boShowNrOfCopies)
            : base()
        {
            // The values raise no change notification, so they are set before the DataContext.
            OrderNr = u_strOrderNr;
            ShowNrOfCopies = u_boShowNrOfCopies;
            NrOfCopies = u_inNrOfCopies;

            InitializeComponent();
            DataContext = this;
        }

        public string OrderNr { get; set; }

        public int NrOfCopies { get; set; }

        public bool ShowNrOfCopies { get; private set; }
    }
}
