/*
 * Code-behind of a page control whose constructor only loads its XAML-defined layout.
 */
using System.Windows.Controls;

namespace GALDEVIO.JobReportWPF.Report
{
    public partial class JobPrintformMeasureDetailsPage : UserControl
    {
        public JobPrintformMeasureDetailsPage()
        {
            InitializeComponent();
        }
    }
}
