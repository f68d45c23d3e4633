/*
 * Code-behind that only loads the raster details layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

// interne Glue Implemtierung
using GALDEVIO.JobReportWPF.ViewModel;

namespace GALDEVIO.JobReportWPF.Report
{
    public partial class JobRasterDetailsPage : UserControl
    {
        public JobRasterDetailsPage()
        {
            InitializeComponent();
        }
    }
}
