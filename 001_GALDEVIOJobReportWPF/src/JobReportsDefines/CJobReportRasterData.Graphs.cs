using System.Collections.ObjectModel;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.JobReportWPF.JobReportsDefines
{
    /// <summary>
    /// Rest of CJobReportRasterData: the chart series of the raster and dot gain graphs.
    /// </summary>
    public partial class CJobReportRasterData
    {
        private ObservableCollection<ChartRequestInfo> m_RasterGraphData;
        private ObservableCollection<ChartRequestInfo> m_DotGainGraphData;
    }
}
