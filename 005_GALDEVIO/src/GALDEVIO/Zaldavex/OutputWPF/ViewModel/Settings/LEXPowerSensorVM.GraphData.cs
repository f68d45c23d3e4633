using System.Collections.ObjectModel;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel.Settings
{
    public partial class LEXPowerSensorVM
    {
        /// <summary>
        /// Entry 0: the measured sensor curve, entry 1: the ideal range (see the constructor).
        /// </summary>
        private ObservableCollection<ChartRequestInfo> m_SensorGraphData;
    }
}
