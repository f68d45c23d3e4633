using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Adds or changes one entry of the circumference list (CircumferenceListVM): its name and its
    /// circumference within the device's limits. The item is edited in place and handed back as
    /// CircumferenceData; OK closes with true.
    /// </summary>
    public partial class ModifyCircumferenceDlg : GALDEVIO.ModernUI.Windows.Controls.ModernDialog
    {
        private DeviceSettingsVM m_DeviceSettingsVM;

        public ModifyCircumferenceDlg(DeviceSettingsVM u_DeviceSettingsVM, CircumferenceItem u_Item, double u_dbMinCircumference, double u_dbMaxCircumference)
        {
            m_DeviceSettingsVM = u_DeviceSettingsVM;
            CircumferenceData = u_Item;
            MinCircumference = u_dbMinCircumference;
            MaxCircumference = u_dbMaxCircumference;

            InitializeComponent();

            DataContext = this;
        }

        public CircumferenceItem CircumferenceData { get; private set; }

        public double MinCircumference { get; private set; }

        public double MaxCircumference { get; private set; }
    }
}
