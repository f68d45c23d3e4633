using System;
using System.ComponentModel;
using CAMInterOpLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// One inconsistency (conflict or warning) reported by the arranger for an object or the
    /// machine, as shown in the inconsistency lists.
    /// </summary>
    public class InconsistencyInfoEntry : INotifyPropertyChanged
    {
        private readonly string m_strDescription;
        private readonly _EConflictInfo m_eConflictInfo;
        private readonly bool m_boCanBeDeleted;
        private string m_strAdditionalDescriptionText = string.Empty;
        private bool m_boIsVisible = true;

        public InconsistencyInfoEntry(_SimpleObjectInconsistenceInfo u_Info)
        {
            m_strDescription = u_Info.m_strDescription ?? string.Empty;
            m_eConflictInfo = u_Info.m_eConflictInfo;
            m_boCanBeDeleted = Convert.ToBoolean(u_Info.m_boInfoCanBeDeleted);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The description as reported, followed by an additional text where one was set (e.g.
        /// the part count of a too-many-parts conflict).
        /// </summary>
        public string Description
        {
            get { return string.IsNullOrEmpty(m_strAdditionalDescriptionText) ? m_strDescription : m_strDescription + " " + m_strAdditionalDescriptionText; }
        }

        public _EConflictInfo ConflictInfo { get { return m_eConflictInfo; } }

        public bool CanBeDeleted { get { return m_boCanBeDeleted; } }

        /// <summary>
        /// Font conflicts and missing reference parameters have their own modes; every other
        /// reported conflict kind blocks the output, an undefined one is a plain machine warning.
        /// </summary>
        public _ERestrictionMode RestrictionMode
        {
            get
            {
                switch (m_eConflictInfo)
                {
                    case _EConflictInfo.ConflictInfo_Undefined:
                        return _ERestrictionMode.RestrictionMode_Machine;
                    case _EConflictInfo.ConflictInfo_Font:
                    case _EConflictInfo.ConflictInfo_InlayFont:
                        return _ERestrictionMode.RestrictionMode_FontConflict;
                    case _EConflictInfo.ConflictInfo_NoReferenceObjParams:
                        return _ERestrictionMode.RestrictionMode_WarningReferenceObject;
                    default:
                        return _ERestrictionMode.RestrictionMode_Conflict;
                }
            }
        }

        public bool IsVisible
        {
            get { return m_boIsVisible; }
            set
            {
                if (m_boIsVisible != value)
                {
                    m_boIsVisible = value;
                    OnPropertyChanged("IsVisible");
                }
            }
        }

        public void SetAdditionalDescriptionText(string u_strText)
        {
            m_strAdditionalDescriptionText = u_strText ?? string.Empty;
            OnPropertyChanged("Description");
        }

        /// <summary>
        /// Length of the shown text in characters; the lists size their description column by
        /// the longest entry.
        /// </summary>
        public double GetDescriptionLength()
        {
            return Description.Length;
        }

        private void OnPropertyChanged(string u_strName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(u_strName));
            }
        }
    }
}
