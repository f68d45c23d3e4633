/*
 * Records whether printform measuring is active and, only when that changes, refreshes
 * IsQueueBufferVisible, which reads the flag, and notifies printform measurement listeners.
 */
using CAMDeviceLib;
using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class DeviceVM
    {
        public void SetMeasurePrintformActive(bool u_boMeasuringActive)
        {
            if (m_boPrintformMeasurementActive != u_boMeasuringActive)
            {
                m_boPrintformMeasurementActive = u_boMeasuringActive;

                OnPropertyChanged("IsQueueBufferVisible");
                NotifyPrintformMeasurementChanged();
            }
        }
    }
}
