using System.Collections.ObjectModel;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// Information about the safety PLC shared by the safety PLC pages: the state of the printform
    /// measurement module's hot connect, whether analog outputs are forced (reported by the IO page)
    /// and the module states of the safety controller (shown by SafetyControllerModuleStatesDialog).
    /// </summary>
    public class PLCInformationVM : ViewModelBase
    {
        bool m_boPrintformMeasurementModuleHotConnectStatusInvalid;
        bool m_boPLCAnalogOutValuesForced;

        public bool PrintformMeasurementModuleHotConnectStatusInvalid
        {
            get { return m_boPrintformMeasurementModuleHotConnectStatusInvalid; }
            set
            {
                if (m_boPrintformMeasurementModuleHotConnectStatusInvalid != value)
                {
                    m_boPrintformMeasurementModuleHotConnectStatusInvalid = value;
                    OnPropertyChanged("PrintformMeasurementModuleHotConnectStatusInvalid");
                }
            }
        }

        public bool PLCAnalogOutValuesForced
        {
            get { return m_boPLCAnalogOutValuesForced; }
            set
            {
                if (m_boPLCAnalogOutValuesForced != value)
                {
                    m_boPLCAnalogOutValuesForced = value;
                    OnPropertyChanged("PLCAnalogOutValuesForced");
                }
            }
        }

        public ObservableCollection<SafetyControllerModuleStateListItem> SafetyControllerModuleStates { get; } = new ObservableCollection<SafetyControllerModuleStateListItem>();

        protected override void DisposeManagedResources() { }

        protected override void DisposeUnmanagedResources() { }
    }
}
