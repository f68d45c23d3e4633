using System;
using System.Windows.Interop;
using GALDEVIO.ModernUI.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Confirms the job specials before output, opened by the host through
    /// IOutputWPFItf.ShowJobSpecialsConfirmationDlg. The flags change only on OK.
    /// </summary>
    public partial class JobSpecialsConfirmationDlg : ModernDialog
    {
        public JobSpecialsConfirmationDlg()
            : base()
        {
            InitializeComponent();
        }

        public bool PowerOff { get; set; }

        public bool PowerOn { get; set; }

        public bool TestOutput { get; set; }

        public bool MeasurePrintform { get; set; }

        public void ShowSpecialsDlg(IntPtr u_hParentWnd, ref bool u_boPowerOff, ref bool u_boPowerOn, ref bool u_boTestOutput, ref bool u_boMeasurePrintform)
        {
            PowerOff = u_boPowerOff;
            PowerOn = u_boPowerOn;
            TestOutput = u_boTestOutput;
            MeasurePrintform = u_boMeasurePrintform;
            // The flags raise no change notification, so the check boxes read them when the
            // DataContext is set, after the host's values are in.
            DataContext = this;

            if (u_hParentWnd.ToInt64() != 0)
            {
                WindowInteropHelper helper = new WindowInteropHelper(this);
                helper.Owner = u_hParentWnd;
            }

            if (ShowDialog() == true)
            {
                u_boPowerOff = PowerOff;
                u_boPowerOn = PowerOn;
                u_boTestOutput = TestOutput;
                u_boMeasurePrintform = MeasurePrintform;
            }
        }
    }
}
