/*
 * Shared base for the wizard's page view models: each page keeps a back-reference to the wizard
 * view model and reads or writes the shared circumference and screen-length values through it.
 * When that reference is null, for example after disposal, most properties answer zero or false.
 * The wizard sets IsCurrentPage on each page as it navigates, and that setter calls the PageOpened
 * or PageClosed hook that subclasses may override. MoveToCommand lets a page jump to itself
 * through the wizard, and the wizard calls PropertyForCanMoveToPageChanged so bindings re-read
 * whether that jump is allowed. Subclasses supply the display names, IsValid and the page number
 * behind GetPageIndex.
 */
using GALDEVIO.Zaldavex.OutputWPF.TemplateInfo;
using System.Windows.Input;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public abstract class JobWizardPageBaseVM : GALDEVIO.Zaldavex.BasicCLRLib.ViewModelBase
    {
        #region Fields
        private CAMInterOpLib._EGUIMode m_eGUIMode;
        private bool m_boScreenTypesAvailable = true;
        private bool m_boIsCurrentPage = false;
        private EPageSequenceType m_PageSequence = EPageSequenceType.Middle;

        private GALDEVIO.Zaldavex.BasicCLRLib.RelayCommand m_moveToCommand;

        /// <summary>
        /// GetPageIndex casts this to int, and the wizard uses that number as an index into its
        /// Pages list, so it has to match the page's position there.
        /// </summary>
        protected EJobPage m_ePageNr = EJobPage.JobPage_None;
        protected bool m_boIsDarkTheme = false;
        protected JobWizardVM m_JobWizardVM;

        #endregion Fields

        #region Constructors
        protected JobWizardPageBaseVM(JobWizardVM u_JobWizardVM, CAMInterOpLib._EGUIMode u_eGUIMode, bool u_boScreenTypesAvailable, bool u_boIsDarkTheme)
        {
            m_JobWizardVM = u_JobWizardVM;
            m_eGUIMode = u_eGUIMode;
            m_boScreenTypesAvailable = u_boScreenTypesAvailable;
            m_boIsDarkTheme = u_boIsDarkTheme;

            // Both delegates go back to the wizard: execute moves to this page's index, and
            // can-execute reads CanMoveToPage, which asks the wizard whether the page before this
            // one is valid.
            m_moveToCommand = new BasicCLRLib.RelayCommand(() => m_JobWizardVM.MoveToPage(GetPageIndex()), () => CanMoveToPage == true);
        }
        #endregion Constructors

        #region Properties

        public bool IsServiceAccess { get { if (m_JobWizardVM != null) { return m_JobWizardVM.IsServiceAccess; } else { return false; } } }

        public bool IsSmartGUI { get { return (m_eGUIMode == CAMInterOpLib._EGUIMode.GUIMode_smart); } }
        public bool IsNotSmartGUI { get { return (m_eGUIMode != CAMInterOpLib._EGUIMode.GUIMode_smart); } }

        public double CircumferenceMM 
        {
            get
            {
                // Values are held by the wizard, so every page sees the same circumference; with
                // no wizard the page reports 0.0.
                if (m_JobWizardVM != null) { return m_JobWizardVM.CircumferenceMM; } else { return 0.0; }
            }
            set
            {
                if (m_JobWizardVM != null) 
                {
                    m_JobWizardVM.CircumferenceMM = value;
                    // The change is announced only when it could be forwarded; with no wizard the
                    // value is dropped silently.
                    OnPropertyChanged("CircumferenceMM"); 
                }
            }
        }
        public double MinCircumferenceMM
        {
            get
            {
                if (m_JobWizardVM != null) { return m_JobWizardVM.MinCircumferenceMM; } else { return 0.0; }
            }

        }
        public double MaxCircumferenceMM
        {
            get
            {
                if (m_JobWizardVM != null) { return m_JobWizardVM.MaxCircumferenceMM; } else { return 0.0; }
            }

        }

        public double ScreenLengthMM
        {
            get
            {
                if (m_JobWizardVM != null) { return m_JobWizardVM.ScreenLengthMM; } else { return 0.0; }
            }
            set
            {
                if (m_JobWizardVM != null) { m_JobWizardVM.ScreenLengthMM = value; OnPropertyChanged("ScreenLengthMM"); }
            }
        }

        public double MinScreenLengthMM
        {
            get
            {
                if (m_JobWizardVM != null) { return m_JobWizardVM.MinScreenLengthMM; } else { return 0.0; }
            }

        }

        public double MaxScreenLengthMM
        {
            get
            {
                if (m_JobWizardVM != null) { return m_JobWizardVM.MaxScreenLengthMM; } else { return 0.0; }
            }

        }

        public double LeftScreenOffsetMM
        {
            get
            {
                if (m_JobWizardVM != null) { return m_JobWizardVM.LeftScreenOffsetMM; } else { return 0.0; }
            }

        }
        public double RightScreenOffsetMM
        {
            get
            {
                if (m_JobWizardVM != null) { return m_JobWizardVM.RightScreenOffsetMM; } else { return 0.0; }
            }

        }
        
        public bool AreScreenTypesAvailable { get { return m_boScreenTypesAvailable; } }

        public bool IsCurrentPage
        {
            get { return m_boIsCurrentPage; }
            set
            {
                // The equality guard keeps PageOpened or PageClosed from running twice for the
                // same transition; the wizard clears the old page before it sets the new one.
                if (value == m_boIsCurrentPage)
                {
                    return;
                }

                m_boIsCurrentPage = value;
                if (m_boIsCurrentPage == true)
                {
                    // The hook runs before the change notification; if it throws, the field
                    // already holds the new value and the wizard's CurrentPage setter switches the
                    // pages back.
                    PageOpened();
                }
                else
                {
                    PageClosed();
                }

                OnPropertyChanged("IsCurrentPage");
            }
        }

        public EPageSequenceType PageSequence
        {
            get { return m_PageSequence; }
            set
            {
                if (value == m_PageSequence)
                {
                    return;
                }
                m_PageSequence = value;
                OnPropertyChanged("PageSequence");
            }
        }

        public bool CanMoveToPage
        {
            // The wizard allows index 0 or below at any time, and any other index only when the
            // page right before it validates; for example, page 2 can be reached while page 1 is
            // valid.
            get { return (m_JobWizardVM != null && m_JobWizardVM.CanMoveToPage(GetPageIndex()) == true); }
        }
        #endregion Properties

        public JobWizardVM GetJobWizardVM()
        {
            return m_JobWizardVM;
        }

        public void PropertyForCanMoveToPageChanged()
        {
            // Only raises the notification; the wizard calls this on every page after a page's
            // validity may have changed.
            OnPropertyChanged("CanMoveToPage");
        }

        #region abstract 
        public abstract string DisplayName { get; }
        public abstract string DisplayNameUpper { get; }
        #endregion abstract 

        #region virtual
        public virtual void PageOpened()
        {
        }

        public virtual void PageClosed()
        {
        }

        #endregion virtual

        public bool IsEndless
        {
            get { return m_JobWizardVM.IsEndless; }
        }

        public virtual void SelectedLayoutChanged()
        {
        }

        #region abstract 

        public ICommand MoveToCommand
        {
            get { return m_moveToCommand; }
        }

        /// <summary>
        /// The wizard reads this to enable Next, to decide the final result on the last page, and
        /// to decide whether the following page may be entered.
        /// </summary>
        internal abstract bool IsValid();
        #endregion abstract 

        #region virtual 
        public virtual TemplateInfo.JobTemplateInfo GetSelectedLayoutTemplate()
        {
            // Base version builds a template info from the theme flag and null.
            return new JobTemplateInfo(m_boIsDarkTheme, null);
        }
        #endregion virtual 

        #region internal 
        public int GetPageIndex()
        {
            return (int)m_ePageNr;
        }
        #endregion internal 

        protected override void DisposeManagedResources()
        {
            // After this the forwarding properties fall back to zero or false and CanMoveToPage
            // reports false.
            m_moveToCommand = null;
            OnPropertyChanged("MoveToCommand");

            m_JobWizardVM = null;
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
