namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Asks for one double value between u_dbMin and u_dbMax, shown with its unit; the caller reads
    /// Value after OK (the dialog's own button, closing with true).
    /// </summary>
    public partial class ModifyValueDbDlg : GALDEVIO.ModernUI.Windows.Controls.ModernDialog
    {
        public ModifyValueDbDlg(double u_dbValue, string u_strUnit, double u_dbMin, double u_dbMax)
        {
            Value = u_dbValue;
            Unit = u_strUnit;
            MinValue = u_dbMin;
            MaxValue = u_dbMax;

            InitializeComponent();

            DataContext = this;
        }

        public double Value { get; set; }

        public string Unit { get; private set; }

        public double MinValue { get; private set; }

        public double MaxValue { get; private set; }
    }
}
