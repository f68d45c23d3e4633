using System.ComponentModel;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// One separation (screen) of a multi-separation file in LoadFileParams.Sep: its name, base
    /// colour and halftone flag as the CAM module reports them, and whether it is chosen for loading.
    /// </summary>
    public class Separations : INotifyPropertyChanged
    {
        private FileSelectionControl m_ParentControl;
        private bool m_boSelected;

        public Separations(FileSelectionControl u_Control)
        {
            m_ParentControl = u_Control;
        }

        public string ScreenName { get; set; }
        public uint BaseColor { get; set; }
        public bool IsHalfTone { get; set; }

        public bool Selected
        {
            get { return m_boSelected; }
            set
            {
                if (m_boSelected != value)
                {
                    m_boSelected = value;
                    if (PropertyChanged != null)
                        PropertyChanged(this, new PropertyChangedEventArgs("Selected"));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
