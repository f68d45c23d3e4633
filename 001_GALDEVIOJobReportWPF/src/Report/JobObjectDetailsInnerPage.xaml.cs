/*
 * Code-behind for a user control whose constructor only loads its XAML layout, with no other
 * logic.
 */
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.JobReportWPF.Report
{
    /// <summary>
    /// Interaction logic for JobObjectDetailsInnerPage.xaml
    /// </summary>
    public partial class JobObjectDetailsInnerPage : UserControl
    {
        public JobObjectDetailsInnerPage()
        {
            InitializeComponent();
        }
    }
}
