using System;
using System.Collections.ObjectModel;
using System.IO;
using CAMInterOpLib;
using RegistryModuleLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.TemplateInfo;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Second wizard page: the job template (smart template) and where the job lies on the screen
    /// (its start and width). Positioning 0 places the job at the left screen offset, any other
    /// positioning at the entered start.
    /// </summary>
    public class JobLayoutPageVM : JobWizardPageBaseVM
    {
        private ObservableCollection<JobTemplateInfo> m_TemplateInfoList = new ObservableCollection<JobTemplateInfo>();
        private JobTemplateInfo m_SelectedTemplate;
        private int m_inSelectedJobPositioning;
        private double m_dbJobWidthMM;
        private double m_dbJobStartXMM;

        private bool m_boLoadCancelled;

        public JobLayoutPageVM(JobWizardVM u_JobWizardVM, _EGUIMode u_eGUIMode, bool u_boScreenTypesAvailable, bool u_boIsDarkTheme)
            : base(u_JobWizardVM, u_eGUIMode, u_boScreenTypesAvailable, u_boIsDarkTheme)
        {
            m_ePageNr = EJobPage.JobPage_Layout;
        }

        /// <summary>
        /// The job starts at the left screen offset and fills the usable width; the smart
        /// templates are loaded in the background.
        /// </summary>
        public void Init()
        {
            m_dbJobStartXMM = LeftScreenOffsetMM;
            JobWidthMM = ScreenLengthMM;
            LoadSmartTemplates();
        }

        #region job size
        /// <summary>
        /// 0: the job starts at the left screen offset; otherwise at JobStartXMM.
        /// </summary>
        public int SelectedJobPositioning
        {
            get { return m_inSelectedJobPositioning; }
            set
            {
                if (m_inSelectedJobPositioning != value)
                {
                    m_inSelectedJobPositioning = value;
                    OnPropertyChanged("SelectedJobPositioning");
                    OnPropertyChanged("IsJobStartXEditable");
                    OnPropertyChanged("JobStartXMM");
                    // the width may not fit any more behind the new start
                    JobWidthMM = m_dbJobWidthMM;
                }
            }
        }

        public bool IsJobStartXEditable
        {
            get { return m_inSelectedJobPositioning != 0; }
        }

        /// <summary>
        /// Start of the job on the screen, at least the left screen offset; the width is cut so
        /// the job ends before the right screen offset.
        /// </summary>
        public double JobStartXMM
        {
            get { return (m_inSelectedJobPositioning == 0) ? LeftScreenOffsetMM : m_dbJobStartXMM; }
            set
            {
                double dbStartX = Math.Max(value, LeftScreenOffsetMM);
                if (m_dbJobStartXMM != dbStartX)
                {
                    m_dbJobStartXMM = dbStartX;
                    OnPropertyChanged("JobStartXMM");
                    JobWidthMM = m_dbJobWidthMM;
                }
            }
        }

        /// <summary>
        /// Widest job possible from the current start up to the right screen offset.
        /// </summary>
        public double MaxJobWidthMM
        {
            get { return Math.Max(0.0, ScreenLengthMM - RightScreenOffsetMM - JobStartXMM); }
        }

        /// <summary>
        /// Width of the job, limited to the room between its start and the right screen offset.
        /// </summary>
        public double JobWidthMM
        {
            get { return m_dbJobWidthMM; }
            set
            {
                double dbWidth = Math.Max(0.0, Math.Min(value, MaxJobWidthMM));
                if (m_dbJobWidthMM != dbWidth)
                {
                    m_dbJobWidthMM = dbWidth;
                    OnPropertyChanged("JobWidthMM");
                }
                OnPropertyChanged("MaxJobWidthMM");
                if (m_JobWizardVM != null)
                {
                    m_JobWizardVM.PropertiesForCanMoveToPageChanged();
                }
            }
        }

        /// <summary>
        /// The job is as high as the circumference.
        /// </summary>
        public double JobHeightMM
        {
            get { return CircumferenceMM; }
        }
        #endregion

        #region templates
        public ObservableCollection<JobTemplateInfo> TemplateInfoList
        {
            get { return m_TemplateInfoList; }
        }

        public JobTemplateInfo SelectedTemplate
        {
            get { return m_SelectedTemplate; }
            set
            {
                if (m_SelectedTemplate != value)
                {
                    m_SelectedTemplate = value;
                    OnPropertyChanged("SelectedTemplate");
                    if (m_JobWizardVM != null)
                    {
                        m_JobWizardVM.SelectedLayoutChanged();
                        m_JobWizardVM.PropertiesForCanMoveToPageChanged();
                    }
                }
            }
        }

        public bool NoValidTemplates
        {
            get { return m_TemplateInfoList.Count == 0; }
        }

        public string NoValidTemplatesText
        {
            get { return Resources.Strings.NoValidJobWizardTemplates; }
        }

        public override JobTemplateInfo GetSelectedLayoutTemplate()
        {
            return (m_SelectedTemplate != null) ? m_SelectedTemplate : base.GetSelectedLayoutTemplate();
        }

        /// <summary>
        /// Reads every job in the engraving job directory through the arranger; the ones the
        /// arranger accepts as smart templates are listed. One job is read per dispatcher turn
        /// (background priority), so the page stays usable until all are read or the loading is
        /// cancelled.
        /// </summary>
        private void LoadSmartTemplates()
        {
            string strJobDir = null;
            IGeneralSettings pRegistry = null;
            try
            {
                ArionGlobals.DllGetArionRegistry(ref pRegistry, false);
                pRegistry.GetEngravingJobDir(out strJobDir);
            }
            finally
            {
                if (pRegistry != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(pRegistry);
            }
            if (string.IsNullOrEmpty(strJobDir) || !Directory.Exists(strJobDir))
            {
                return;
            }

            string[] astrFiles = Directory.GetFiles(strJobDir, "*.job");
            Array.Sort(astrFiles, StringComparer.OrdinalIgnoreCase);
            m_boLoadCancelled = false;
            LoadNextTemplate(astrFiles, 0);
        }

        private void LoadNextTemplate(string[] u_astrFiles, int u_inFileIdx)
        {
            System.Windows.Threading.Dispatcher.CurrentDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)(() =>
            {
                if (m_boLoadCancelled || m_JobWizardVM == null || u_inFileIdx >= u_astrFiles.Length)
                    return;
                try
                {
                    JobTemplateInfo info = new JobTemplateInfo(m_boIsDarkTheme);
                    if (info.ReadInfosFromArranger(u_astrFiles[u_inFileIdx], m_JobWizardVM.GetArranger()))
                    {
                        info.TemplateIndex = m_TemplateInfoList.Count;
                        info.CurrentCircumference = CircumferenceMM;
                        info.CurrentScreenLength = ScreenLengthMM;
                        info.ScreenOffsetLeft = LeftScreenOffsetMM;
                        info.ScreenOffsetRight = RightScreenOffsetMM;
                        AddTemplate(info);
                    }
                }
                catch (Exception)
                {
                    // a job the arranger cannot open is no template
                }
                LoadNextTemplate(u_astrFiles, u_inFileIdx + 1);
            }));
        }

        private void AddTemplate(JobTemplateInfo u_Info)
        {
            m_TemplateInfoList.Add(u_Info);
            OnPropertyChanged("NoValidTemplates");
            if (m_SelectedTemplate == null && u_Info.IsTemplateValid == System.Windows.Visibility.Visible)
            {
                SelectedTemplate = u_Info;
            }
            m_JobWizardVM.PropertiesForCanMoveToPageChanged();
        }

        /// <summary>
        /// Stops the loading of the templates; the jobs not read yet are left out.
        /// </summary>
        public void LoadSmartTemplates_Cancel()
        {
            m_boLoadCancelled = true;
        }
        #endregion

        public override string DisplayName
        {
            get { return Resources.Strings.JobLayoutPage_Name; }
        }

        public override string DisplayNameUpper
        {
            get { return Resources.Strings.JobLayoutPage_Name.ToUpper(); }
        }

        /// <summary>
        /// Valid with a selected template that fits the screen and a job wide enough for it.
        /// </summary>
        internal override bool IsValid()
        {
            return (m_SelectedTemplate != null)
                && (m_SelectedTemplate.IsTemplateValid == System.Windows.Visibility.Visible)
                && (m_dbJobWidthMM > 0.0)
                && (m_dbJobWidthMM >= m_SelectedTemplate.MinJobWidth);
        }

        protected override void DisposeManagedResources()
        {
            LoadSmartTemplates_Cancel();
            m_TemplateInfoList.Clear();
            m_SelectedTemplate = null;
            base.DisposeManagedResources();
        }
    }
}
