using System;
using System.Collections.ObjectModel;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.TemplateInfo;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Third wizard page: one entry per object of the selected template (file, marking or text
    /// object) in the order of the arranger info, where the files, separations and texts are
    /// chosen. Marking objects may be bound to the separation of a file.
    /// </summary>
    public class SelectJobFilesPageVM : JobWizardPageBaseVM
    {
        private ObservableCollection<SelectedFileTemplateInfo> m_TemplateFileList = new ObservableCollection<SelectedFileTemplateInfo>();

        public SelectJobFilesPageVM(JobWizardVM u_JobWizardVM, _EGUIMode u_eGUIMode, bool u_boScreenTypesAvailable, bool u_boIsDarkTheme)
            : base(u_JobWizardVM, u_eGUIMode, u_boScreenTypesAvailable, u_boIsDarkTheme)
        {
            m_ePageNr = EJobPage.JobPage_SelectFiles;
        }

        public void Init()
        {
            SelectedLayoutChanged();
        }

        public ObservableCollection<SelectedFileTemplateInfo> TemplateFileList
        {
            get { return m_TemplateFileList; }
        }

        /// <summary>
        /// Rebuilds the list for the template selected on the layout page; objects with a fixed
        /// file get it at once.
        /// </summary>
        public override void SelectedLayoutChanged()
        {
            foreach (SelectedFileTemplateInfo info in m_TemplateFileList)
            {
                info.ReleaseAllResources();
            }
            m_TemplateFileList.Clear();

            JobTemplateInfo template = m_JobWizardVM.Pages[(int)EJobPage.JobPage_Layout].GetSelectedLayoutTemplate();
            if (template != null && template.m_JobInfo != null)
            {
                for (int i = 0; i < template.m_JobInfo.SingleArrangerInfo.Count; i++)
                {
                    m_TemplateFileList.Add(new SelectedFileTemplateInfo(this, i, template.m_JobInfo.SingleArrangerInfo[i]));
                }
                foreach (SelectedFileTemplateInfo info in m_TemplateFileList)
                {
                    info.InitFixedFileObject();
                }
            }
            OnPropertyChanged("TemplateFileList");
        }

        private SelectedFileTemplateInfo FindFileObject(int u_inArrangerInfoObjNr)
        {
            foreach (SelectedFileTemplateInfo info in m_TemplateFileList)
            {
                if ((int)info.GetArrangerInfoObjNr() == u_inArrangerInfoObjNr && info.IsFileSelectableObject)
                {
                    return info;
                }
            }
            return null;
        }

        /// <summary>
        /// Print sequence number of the separation selected in the file a marking object is bound
        /// to; 1 if that file has none selected.
        /// </summary>
        public int GetSelectedSeparation(int u_inArrangerInfoObjNr)
        {
            SelectedFileTemplateInfo file = FindFileObject(u_inArrangerInfoObjNr);
            if (file == null || file.SelectedSeparation < 0 || file.SelectedSeparation >= file.AllSeparationInfos.Count)
            {
                return 1;
            }
            return (int)file.AllSeparationInfos[file.SelectedSeparation].PrintSequenceNr;
        }

        /// <summary>
        /// Number of separations of the file a marking object is bound to (at least 1).
        /// </summary>
        public int GetMaxSeparations(int u_inArrangerInfoObjNr)
        {
            SelectedFileTemplateInfo file = FindFileObject(u_inArrangerInfoObjNr);
            return (file == null) ? 1 : Math.Max(1, file.AllSeparationInfos.Count);
        }

        /// <summary>
        /// A file was chosen: marking objects bound to it may now bind to its separations.
        /// </summary>
        public void OnFileNameChanged(uint u_uiArrangerInfoObjNr, int u_inTemplateInfoNr, string u_strFileName)
        {
            SelectedFileTemplateInfo file = FindFileObject((int)u_uiArrangerInfoObjNr);
            bool boHasSelectableScreens = (file != null) && file.IsScreenSelectableObject && !string.IsNullOrEmpty(u_strFileName);
            foreach (SelectedFileTemplateInfo info in m_TemplateFileList)
            {
                info.BindingFileNameChanged(u_uiArrangerInfoObjNr, boHasSelectableScreens, true);
            }
            m_JobWizardVM.PropertiesForCanMoveToPageChanged();
        }

        /// <summary>
        /// Bound marking objects follow the separation chosen in their file.
        /// </summary>
        public void OnSelectedSeparationChanged(uint u_uiArrangerInfoObjNr, int u_inTemplateInfoNr, int u_inSelectedSeparation)
        {
            int inPrintSeqPos = GetSelectedSeparation((int)u_uiArrangerInfoObjNr);
            foreach (SelectedFileTemplateInfo info in m_TemplateFileList)
            {
                info.BindingScreenNrChanged(u_uiArrangerInfoObjNr, inPrintSeqPos);
            }
        }

        public void OnPicoBindingParamsChanged(uint u_uiArrangerInfoObjNr, int u_inTemplateInfoNr, int u_inBindingMode, int u_inPrintSeqPos, int u_inMaxPrintSeqPos)
        {
            m_JobWizardVM.PropertiesForCanMoveToPageChanged();
        }

        public override string DisplayName
        {
            get { return Resources.Strings.SelectFilesPage_Name; }
        }

        public override string DisplayNameUpper
        {
            get { return Resources.Strings.SelectFilesPage_Name.ToUpper(); }
        }

        /// <summary>
        /// Valid when every file object has a file.
        /// </summary>
        internal override bool IsValid()
        {
            foreach (SelectedFileTemplateInfo info in m_TemplateFileList)
            {
                if (info.IsFileSelectableObject && string.IsNullOrEmpty(info.FileName))
                {
                    return false;
                }
            }
            return m_TemplateFileList.Count > 0;
        }

        protected override void DisposeManagedResources()
        {
            foreach (SelectedFileTemplateInfo info in m_TemplateFileList)
            {
                info.ReleaseAllResources();
            }
            m_TemplateFileList.Clear();
            base.DisposeManagedResources();
        }
    }
}
