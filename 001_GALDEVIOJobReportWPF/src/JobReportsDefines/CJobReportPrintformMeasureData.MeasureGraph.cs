using System.Collections.ObjectModel;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// Rest of CJobReportPrintformMeasureData: the chart series of the measured rows.
    /// </summary>
    public partial class CJobReportPrintformMeasureData
    {
        private ObservableCollection<ChartRequestInfo> m_PrintformMeasureGraph;
    }
}
