/*
 * Page layout control that the statistic viewer places on each FixedPage, bound to that page's
 * StatisticPageHelper.
 */
using System.Windows.Controls;

namespace GALDEVIO.JobReportWPF.Statistic
{
    /// <summary>
    /// Interaction logic for StatisticPageTemplate.xaml
    /// </summary>
    public partial class StatisticPageTemplate : UserControl
    {
        public StatisticPageTemplate()
        {
            InitializeComponent();
        }
    }

}
