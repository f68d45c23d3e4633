/*
 * View models for a three-page calibration wizard. AutoDepthCalibrationVM owns the shared settings
 * (circumference, thickness, power limit, drum speed and resolution), builds the pages once on
 * first open, and steps through them with Previous, Next and Cancel commands. Pages call back into
 * it to engrave or measure test patterns; it fills an engrave-info struct from its own settings
 * plus the caller's geometry and passes it to the device's output module.
 * SetAutoDepthCalibrationMeasuringReady shows measured data in a graph dialog and returns the
 * values the user confirmed, adding stored surface-compensation data when asked. The
 * Circumference, Resolution and PowerLimit setters need the pages that OpenAutoDepthCalibWizard
 * creates, and while the check page is current, speed, circumference or resolution changes rebuild
 * its material list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using TextMgrLib;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.View.Measurement;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Last wizard page. It reuses the calibrate page's base behaviour, adds a choice of material,
    /// and forwards its engrave and measure commands to the parent's calibrated variants.
    /// </summary>
    public class CheckTestPatternVM : CalibrateTestPatternVM
    {
        /// <summary>
        /// Becomes null when a rebuild of the material list no longer contains the previous choice.
        /// </summary>
        private string m_strSelectedMaterial;
        private RelayCommand<CalibrationCheckParams> m_EngraveCalibratedTestPatternStartCommand;
        private RelayCommand<CalibrationMeasuringParams> m_MeasureCalibratedTestPatternStartCommand;
        /// <summary>
        /// Cleared and refilled in place by UpdateAvailableMaterialList, so bindings keep the same
        /// collection instance.
        /// </summary>
        private ObservableCollection<string> m_AvailableMaterials = new ObservableCollection<string>();

        public CheckTestPatternVM(AutoDepthCalibrationVM u_AutoDepthCalibrationVM, DeviceVM u_DeviceVM, CAMDeviceLib.ICAMDevice u_pCAMDevice)
            : base(u_AutoDepthCalibrationVM, u_DeviceVM, u_pCAMDevice)
        {
            // The parent casts the current page to CheckTestPatternVM when its Page is
            // AutoDepthCalibPage_Check, so this page number must stay on this class.
            m_ePageNr = EAutoDepthCalibPage.AutoDepthCalibPage_Check;
        }

        public ObservableCollection<string> AvailableMaterials
        {
            get
            {
                return m_AvailableMaterials;
            }
        }

        /// <summary>
        /// Computed from the collection, so it raises no change event by itself;
        /// UpdateAvailableMaterialList raises it by hand after each rebuild.
        /// </summary>
        public bool AvailableMaterialsFound
        {
            get
            {

                return (m_AvailableMaterials.Count > 0);
            }
        }


        public string SelectedMaterial
        {
            get
            {
                return (m_strSelectedMaterial);
            }
            set
            {
                // Assigning the value already held raises no PropertyChanged, which is why
                // restoring an unchanged selection after a rebuild is silent.
                if (m_strSelectedMaterial != value)
                {
                    m_strSelectedMaterial = value;
                    this.OnPropertyChanged("SelectedMaterial");
                }
            }
        }


        public ICommand EngraveCalibratedTestPatternStartCommand
        {
            get
            {
                // Created on the first read and then reused, so every binding shares one command
                // instance.
                if (m_EngraveCalibratedTestPatternStartCommand == null)
                {
                    m_EngraveCalibratedTestPatternStartCommand = new RelayCommand<CalibrationCheckParams>(EngraveCalibratedTestPattern);
                }
                return m_EngraveCalibratedTestPatternStartCommand;
            }
        }


        /// <summary>
        /// The parent looks up the material ID from the name in u_Params before engraving.
        /// </summary>
        private void EngraveCalibratedTestPattern(CalibrationCheckParams u_Params)
        {
            m_AutoDepthCalibrationVM.EngraveCalibratedTestPattern(u_Params);
        }



        public ICommand MeasureCalibratedTestPatternStartCommand
        {
            get
            {
                if (m_MeasureCalibratedTestPatternStartCommand == null)
                {
                    m_MeasureCalibratedTestPatternStartCommand = new RelayCommand<CalibrationMeasuringParams>(MeasureCalibratedTestPattern);
                }
                return m_MeasureCalibratedTestPatternStartCommand;
            }
        }


        /// <summary>
        /// The parent starts the measurement with the check flag set, unlike the calibrate page's
        /// measurement.
        /// </summary>
        private void MeasureCalibratedTestPattern(CalibrationMeasuringParams u_Params)
        {
            m_AutoDepthCalibrationVM.MeasureCalibratedTestPattern(u_Params);
        }


        /// <summary>
        /// Called once from CreatePages, after the page list exists.
        /// </summary>
        public void InitCheck()
        {
            Init();
        }




        /// <summary>
        /// Rebuilds the material list from the output module's material names. It drops the
        /// arranger's default material and repeats of the previous accepted name, and keeps only
        /// materials the module reports as usable at the wizard's current drum speed, circumference
        /// and resolution. Afterwards the earlier selection is kept if still listed, otherwise
        /// cleared.
        /// </summary>
        public void UpdateAvailableMaterialList()
        {
            // The arranger supplies the default material name, which is never offered here.
            ArrangerVM arrangerVM = (Application.Current.MainWindow as OutputWPFDlg).GetArrangerVM();

            // Throws when no output module is set. PageOpened catches this, but the parent's
            // property setters call this method directly and let it propagate.
            if (m_DeviceVM.GetCAMOutputModule() == null)
            {
                throw ZaldavexExceptions.CreateException(ErrorLibCS.EReturnValue.RetVal_STATEOBJECT_DEVICE_NOT_SET,
                                                      (int)ErrorLibCS.EErrorClass.RetVal_CLS_VIEW_MODEL,
                                                      (int)ErrorLibCS.EErrorModule.RetVal_MOD_VM_DEVICE_VM);
            }

            /// reset current settings
            bool boMaterialStillSelected = false;
            // Captured before Clear so the selection can be restored once the list is rebuilt.
            string strCurrentSelectedMaterial = this.SelectedMaterial;

            m_AvailableMaterials.Clear();

            uint uiNrOfMaterials = 0;
            string[] ppszMaterialNames = null;
            m_DeviceVM.GetCAMOutputModule().GetMaterialList( out uiNrOfMaterials, out ppszMaterialNames );

            // Duplicates are only skipped when adjacent: names A, A, B, A give A, B, A if all are
            // available. The previous name is updated before the availability check, so an
            // unavailable name also suppresses its direct repeat.
            string strPreviousMaterialName = "";
            for (int i = 0; i < (int)uiNrOfMaterials; i++)
            {
                if ((ppszMaterialNames[i] != arrangerVM.GetDefaultMaterialName()) &&
                    (ppszMaterialNames[i] != strPreviousMaterialName))
                {
                    strPreviousMaterialName = ppszMaterialNames[i];

                    // Any nonzero value the module writes counts as available after
                    // Convert.ToBoolean.
                    SByte yAvailableForSpeed = 0;
                    m_DeviceVM.GetCAMOutputModule().IsMaterialAvailableForSpeedCircumRes(ppszMaterialNames[i], m_AutoDepthCalibrationVM.DrumSpeedMPS, m_AutoDepthCalibrationVM.Circumference, m_AutoDepthCalibrationVM.Resolution, out yAvailableForSpeed);

                    if (Convert.ToBoolean( yAvailableForSpeed ))
                    {
                        m_AvailableMaterials.Add(ppszMaterialNames[i]);
                        if (strCurrentSelectedMaterial == ppszMaterialNames[i])
                        {
                            boMaterialStillSelected = true;
                        }
                    }
                }

            }
            
            // The collection notifies its own Clear and Add calls; AvailableMaterialsFound has to
            // be raised here because it is derived from the count.
            this.OnPropertyChanged("AvailableMaterials");
            this.OnPropertyChanged("AvailableMaterialsFound");
            
            // Reassigning an unchanged name raises nothing; setting null raises SelectedMaterial
            // only if something was selected.
            if (boMaterialStillSelected)
            {
                SelectedMaterial = strCurrentSelectedMaterial;
            }
            else
            {
                SelectedMaterial = null;
            }
        }


        public override string DisplayName
        {
            get
            {
                return (OutputWPF.Resources.Strings.AutoDepthCalibWizard_Check);
            }
        }

        public override string DisplayNameUpper
        {
            get
            {
                // ToUpper uses the current culture's casing rules.
                return (OutputWPF.Resources.Strings.AutoDepthCalibWizard_Check.ToUpper());
            }
        }

        /// <summary>
        /// True while the device runs a machine action, which blocks the wizard's Previous and Next
        /// commands.
        /// </summary>
        public override bool IsBusy
        {
            get
            {
                return (m_DeviceVM.MachineActionActive);
            }
        }

        /// <summary>
        /// Always valid, so Next on this last page finishes the wizard as soon as no machine action
        /// is running.
        /// </summary>
        internal override bool IsValid()
        {
            return true;
        }

        /// <summary>
        /// The base handling runs before the list is rebuilt. Any exception from either is shown as
        /// an error dialog instead of reaching the navigation code.
        /// </summary>
        public override void PageOpened()
        {
            try
            {
                base.PageOpened();

                UpdateAvailableMaterialList();
            }
            catch (Exception exception)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exception));
            }
        }

        /// <summary>
        /// Errors from the base are shown as a dialog, like in PageOpened.
        /// </summary>
        public override void PageClosed()
        {
            try
            {
                base.PageClosed();
            }
            catch (Exception exception)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exception));
            }
        }


        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();

        }


        protected override void DisposeUnmanagedResources()
        {
            base.DisposeUnmanagedResources();
        }
    }






    /// <summary>
    /// Wizard controller and shared state for the calibration pages. It holds the settings every
    /// page reads, limits the drum speed, builds the engrave commands sent to the output module,
    /// and raises RequestClose when the wizard ends. GetResult reports whether it ended through
    /// Next on the last page.
    /// </summary>
    public class AutoDepthCalibrationVM : ViewModelBase
    {
        /// <summary>
        /// Cleared in DisposeManagedResources, after which the methods that use the device can no
        /// longer run.
        /// </summary>
        protected DeviceVM m_DeviceVM;
        protected CAMDeviceLib.ICAMDevice m_pCAMDevice;

        private RelayCommand m_cancelCommand;
        private RelayCommand m_moveNextCommand;
        private RelayCommand m_movePreviousCommand;

        /// <summary>
        /// Null until the first OpenAutoDepthCalibWizard. Several members treat null as "wizard
        /// never opened".
        /// </summary>
        private ReadOnlyCollection<AutoDepthCalibPageBaseVM> m_AutoDepthCalibPages;
        private AutoDepthCalibPageBaseVM m_currentAutoDepthCalibPage;
        private CheckPowerLimitVM m_CheckPowerLimitVM;
        private CalibrateTestPatternVM m_CalibrateTestPatternVM;
        private CheckTestPatternVM m_CheckTestPatternVM;

        /// <summary>
        /// Set only by Next on the last page, and reset to false at each open.
        /// </summary>
        private bool m_boResultOK = false;

        /// <summary>
        /// Copy of the last surface-compensation measurement, passed on by
        /// SetAutoDepthCalibrationMeasuringReady when compensation is requested.
        /// </summary>
        private int[] m_ainArraySurfaceCompensation = null;
        private uint m_uiArraySizeSurfaceCompensation = 0;
        private int m_inMeasureMinValueSurfaceCompensation = 0;
        private int m_inMeasureMaxValueSurfaceCompensation = 0;
        private int m_inMeasureReferenceValueSurfaceCompensation = 0;

        private double m_dbCircumference;
        private double m_dbThickness;
        private double m_dbPowerLimit;
        private double m_dbDrumSpeedMPS;
        private double m_dbResolution;
        private bool m_boSpeedClippedByCentrifugalForce;


        /// <summary>
        /// The constructor replaces this initial value with the device's maximum.
        /// </summary>
        private double m_dbMaxDrumSpeedMPS = 20.0;



        
        /// <summary>
        /// Creates no pages or commands; those are built on the first OpenAutoDepthCalibWizard.
        /// </summary>
        public AutoDepthCalibrationVM(DeviceVM u_DeviceVM, CAMDeviceLib.ICAMDevice u_pCAMDevice)
        {
            m_DeviceVM = u_DeviceVM;
            m_pCAMDevice = u_pCAMDevice;
            m_dbMaxDrumSpeedMPS = m_DeviceVM.MaxDrumSpeedMPS;
        }



        public AutoDepthCalibPageBaseVM CurrentPage
        {
            get
            {
                return m_currentAutoDepthCalibPage;
            }
            set
            {
                // Assigning the current page again changes no flags and raises no notifications.
                if( value == m_currentAutoDepthCalibPage )
                {
                    return;
                }

                AutoDepthCalibPageBaseVM previousCalibPage = m_currentAutoDepthCalibPage;
                // If either IsCurrentPage assignment throws, the previous page is reinstated as
                // current before the exception is rethrown, so the flags and the field stay
                // consistent.
                try
                {
                    if( m_currentAutoDepthCalibPage != null )
                    {
                        m_currentAutoDepthCalibPage.IsCurrentPage = false;
                    }

                    m_currentAutoDepthCalibPage = value;

                    if( m_currentAutoDepthCalibPage != null )
                    {
                        m_currentAutoDepthCalibPage.IsCurrentPage = true;
                    }
                }
                catch(Exception exception)
                {
                    if( m_currentAutoDepthCalibPage != null )
                    {
                        m_currentAutoDepthCalibPage.IsCurrentPage = false;
                    }

                    m_currentAutoDepthCalibPage = previousCalibPage;

                    if( m_currentAutoDepthCalibPage != null )
                    {
                        m_currentAutoDepthCalibPage.IsCurrentPage = true;
                    }
                    throw exception;
                }
                // Raised only after a successful switch; IsOnLastPage depends on the current page,
                // so it is refreshed here too.
                this.OnPropertyChanged("CurrentPage");
                this.OnPropertyChanged("IsOnLastPage");
            }
        }


        public bool IsOnLastPage
        {
            get
            {
                if (Pages == null)
                {
                    return false;
                }

                // With three pages, only index 2 counts as the last; a page missing from Pages
                // gives index -1 and false.
                return CurrentPageIndex == (Pages.Count - 1);
            }
        }


        public ReadOnlyCollection<AutoDepthCalibPageBaseVM> Pages
        {
            get
            {
                return m_AutoDepthCalibPages;
            }
        }


        public DeviceVM GetDeviceVM
        {
            get
            {
                return m_DeviceVM;
            }
        }

        public double Circumference
        {
            get
            {
                return m_dbCircumference;
            }
            set
            {
                if (m_dbCircumference != value)
                {
                    m_dbCircumference = value;
                    OnPropertyChanged("Circumference");
                    // May lower MaxDrumSpeedMPS and DrumSpeedMPS and update
                    // SpeedClippedByCentrifugalForce.
                    CheckSpeedRange();

                    // Dereferences the current page; OpenAutoDepthCalibWizard sets one before
                    // first assigning Circumference.
                    if (this.CurrentPage.Page == EAutoDepthCalibPage.AutoDepthCalibPage_Check)
                    {
                        (this.CurrentPage as CheckTestPatternVM).UpdateAvailableMaterialList();
                    }
                }
            }
        }

        public double Thickness
        {
            get
            {
                return m_dbThickness;
            }
            set
            {
                if (m_dbThickness != value)
                {
                    m_dbThickness = value;
                    OnPropertyChanged("Thickness");
                    // Thickness feeds the device's min/max speed query in CheckSpeedRange.
                    CheckSpeedRange();
                }
            }
        }

        public double PowerLimit
        {
            get
            {
                return m_dbPowerLimit;
            }
            set
            {
                if (m_dbPowerLimit != value)
                {
                    m_dbPowerLimit = value;
                    OnPropertyChanged("PowerLimit");
                    // Pushes the value to the power-limit page, which exists only after
                    // CreatePages has run.
                    m_CheckPowerLimitVM.PowerLimit = value;
                }
            }
        }

        public double DrumSpeedMPS
        {
            get
            {
                return m_dbDrumSpeedMPS;
            }
            set
            {
                if (m_dbDrumSpeedMPS != value)
                {
                    m_dbDrumSpeedMPS = value;
                    OnPropertyChanged("DrumSpeedMPS");
                    // Only when the check page is current is its material list rebuilt, since
                    // availability depends on the speed.
                    if ((this.CurrentPage != null) && (this.CurrentPage.IsCurrentPage))
                    {
                        if (CurrentPage.Page == EAutoDepthCalibPage.AutoDepthCalibPage_Check)
                        {
                            (this.CurrentPage as CheckTestPatternVM).UpdateAvailableMaterialList();
                        }
                    }
                }
            }
        }


        public double MaxDrumSpeedMPS
        {
            get
            {
                return m_dbMaxDrumSpeedMPS;
            }
            set
            {
                if (m_dbMaxDrumSpeedMPS != value)
                {
                    m_dbMaxDrumSpeedMPS = value;
                    OnPropertyChanged("MaxDrumSpeedMPS");
                }
            }
        }

        public double Resolution
        {
            get
            {
                return m_dbResolution;
            }
            set
            {
                if (m_dbResolution != value)
                {
                    m_dbResolution = value;
                    OnPropertyChanged("Resolution");
                    
                    // Material availability also depends on resolution, so the check page's list
                    // is rebuilt while it is shown.
                    if (this.CurrentPage.Page == EAutoDepthCalibPage.AutoDepthCalibPage_Check)
                    {
                        (this.CurrentPage as CheckTestPatternVM).UpdateAvailableMaterialList();
                    }
                }
            }
        }

        public bool SpeedClippedByCentrifugalForce
        {
            get
            {
                return m_boSpeedClippedByCentrifugalForce;
            }
            set
            {
                if (m_boSpeedClippedByCentrifugalForce != value)
                {
                    m_boSpeedClippedByCentrifugalForce = value;
                    OnPropertyChanged("SpeedClippedByCentrifugalForce");
                }
            }
        }

        public ICommand CancelCommand
        {
            get
            {
                return m_cancelCommand;
            }
        }

        /// <summary>
        /// Closes without touching the result, so GetResult keeps reporting false for this run.
        /// </summary>
        private void CancelOrder()
        {
            this.OnRequestClose();
        }


        public ICommand MovePreviousCommand
        {
            get
            {
                return m_movePreviousCommand;
            }
        }


        private bool CanMoveToPreviousPage
        {
            get
            {
                // First check that we're not on the first page,
                // and that the current page can move to the previous page.
                return 0 < CurrentPageIndex &&
                       this.CurrentPage != null &&
                       this.CurrentPage.IsValid() &&
                       !this.CurrentPage.IsBusy;
            }
        }

        private void MoveToPreviousPage()
        {
            // Repeats the command's CanExecute test, since Execute can be invoked without it.
            if (this.CanMoveToPreviousPage)
            {

                this.CurrentPage = this.Pages[this.CurrentPageIndex - 1];
            }
        }


        public ICommand MoveNextCommand
        {
            get
            {
                return m_moveNextCommand;
            }
        }


        private bool CanMoveToNextPage
        {
            get
            {
                // Make sure the current page can be left; on the last page
                // Next finishes the wizard.
                return (this.CurrentPage != null) &&
                       this.CurrentPage.IsValid() &&
                       !this.CurrentPage.IsBusy;
            }
        }

        private void MoveToNextPage()
        {
            if (this.CanMoveToNextPage)
            {
                // On the last page Next finishes: the result is set OK and the wizard asks to close.
                if (this.CurrentPageIndex < (this.Pages.Count - 1))
                {
                    this.CurrentPage = this.Pages[this.CurrentPageIndex + 1];
                }
                else
                {
                    // Since there are no pages after we can close the wizard.
                    if (IsOnLastPage)
                    {
                        if (this.CurrentPage.IsValid())
                        {
                            m_boResultOK = true;
                        }
                    }
                    // RequestClose is raised even if the result stayed false.
                    this.OnRequestClose();
                }
            }
        }


        public void OpenAutoDepthCalibWizard()
        {
            bool boInit = false;

            // Commands and pages are created only once. Reopening reuses them.
            // The result of an earlier run is not this run's.
            m_boResultOK = false;
            // The page list doubles as the first-open marker for the later boInit block.
            if (m_AutoDepthCalibPages == null)
            {
                boInit = true;
                //  Setup the actions that can be performed on this view.
                this.m_movePreviousCommand = new RelayCommand(() => this.MoveToPreviousPage(), () => this.CanMoveToPreviousPage);
                this.m_moveNextCommand = new RelayCommand(() => this.MoveToNextPage(), () => this.CanMoveToNextPage);
                this.m_cancelCommand = new RelayCommand(() => this.CancelOrder());
                // The page bound these properties before the wizard was first opened.
                OnPropertyChanged("MovePreviousCommand");
                OnPropertyChanged("MoveNextCommand");
                OnPropertyChanged("CancelCommand");

                // Pages are created after the commands so the command notifications above are
                // already out.
                this.CreatePages();
            }

            // Each open starts again at the first page, whichever page was current at the last
            // close.
            this.CurrentPage = this.Pages[0];
            // Called explicitly once the first page is current.
            this.CurrentPage.PageOpened();



            // Refreshed on every open, since the device maximum can differ between runs.
            this.MaxDrumSpeedMPS = m_DeviceVM.MaxDrumSpeedMPS;

            // If the circumference is unchanged since the last run, the setter does nothing and no
            // speed check runs.
            this.Circumference = m_DeviceVM.CurrentCircumference;

            // Only the first open loads these from the device; reopening keeps the values from the
            // previous run.
            if (boInit)
            {
                this.Thickness = m_DeviceVM.TestPatternThickness;
                this.PowerLimit = m_DeviceVM.TestPatternPowerLimit;
                this.DrumSpeedMPS = m_DeviceVM.TestPatternDrumSpeedMPS;
                this.Resolution = m_DeviceVM.TestPatternResX;
            }
        }


        /// <summary>
        /// Does nothing before the first open; otherwise only the current page is told it closed.
        /// </summary>
        public void CloseAutoDepthCalibWizard()
        {
            if (this.Pages != null)
            {
                if (this.CurrentPage != null)
                {
                    this.CurrentPage.PageClosed();
                }
            }
        }


        /// <summary>
        /// Lets every page re-raise the properties that decide whether it can be reached.
        /// </summary>
        public void PropertiesForCanMoveToPageChanged()
        {
            foreach (AutoDepthCalibPageBaseVM calibPage in m_AutoDepthCalibPages)
            {
                calibPage.PropertyForCanMoveToPageChanged();
            }
        }


        public void MoveToPage(int u_inPageIndex)
        {
            if (CanMoveToPage(u_inPageIndex))
            {
                this.CurrentPage = this.Pages[u_inPageIndex];
            }
        }


        /// <summary>
        /// Index 0 is always reachable once pages exist. A later index needs every earlier page
        /// valid: index 2 needs pages 0 and 1. Negative or too large indexes give false.
        /// </summary>
        public bool CanMoveToPage(int u_inPageIndex)
        {
            if (m_AutoDepthCalibPages != null)
            {
                if (u_inPageIndex == 0)
                {
                    return true;  // Can always move to first page
                }
                else if ((u_inPageIndex > 0) && (u_inPageIndex < this.Pages.Count))
                {
                    // Check that all previous pages that are required are valid.
                    for (int k = 0; k < u_inPageIndex; k++)
                    {
                        if (Pages[k].IsValid() == false)
                        {
                            return false;
                        }
                    }
                    return true;
                }
                else return false; // out of range 
            }
            else return false;
        }






        /// <summary>
        /// Builds the three pages in wizard order and tags them First, Middle and Last. Their list
        /// position is the index used by navigation and CanMoveToPage.
        /// </summary>
        private void CreatePages()
        {
            List<AutoDepthCalibPageBaseVM> AutoDepthCalibPages = new List<AutoDepthCalibPageBaseVM>();

            m_CheckPowerLimitVM = new CheckPowerLimitVM(this, m_DeviceVM, m_pCAMDevice);
            m_CheckPowerLimitVM.PageSequence = EPageSequenceType.First;

            m_CalibrateTestPatternVM = new CalibrateTestPatternVM(this, m_DeviceVM, m_pCAMDevice);
            m_CalibrateTestPatternVM.PageSequence = EPageSequenceType.Middle;

            m_CheckTestPatternVM = new CheckTestPatternVM(this, m_DeviceVM, m_pCAMDevice);
            m_CheckTestPatternVM.PageSequence = EPageSequenceType.Last;

            AutoDepthCalibPages.Add(m_CheckPowerLimitVM);
            AutoDepthCalibPages.Add(m_CalibrateTestPatternVM);
            AutoDepthCalibPages.Add(m_CheckTestPatternVM);

            this.m_AutoDepthCalibPages = new ReadOnlyCollection<AutoDepthCalibPageBaseVM>(AutoDepthCalibPages);
            // The pages are initialised only after the read-only list has been assigned.
            m_CheckPowerLimitVM.Init();
            m_CalibrateTestPatternVM.Init();
            m_CheckTestPatternVM.InitCheck();
        }





        /// <summary>
        /// Returns -1 when no page is current.
        /// </summary>
        private int CurrentPageIndex
        {
            get
            {
                if (this.CurrentPage == null)
                {
                    return -1;
                }
                return this.Pages.IndexOf(this.CurrentPage);
            }
        }



        public event EventHandler RequestClose;

        private void OnRequestClose()
        {
            // Copying the delegate first means a handler removed between the null test and the
            // call cannot cause a null invocation.
            EventHandler handler = this.RequestClose;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }



        /// <summary>
        /// Limits the drum speed by three bounds. The first is the device maximum. The second is a
        /// pixel-clock bound, frequency * 1000 / resolution; for example 1.0 and 100 give 10.0,
        /// which replaces a device maximum of 20.0. The third is the device's speed maximum for the
        /// current thickness and circumference, truncated to the unit's decimals, which also sets
        /// SpeedClippedByCentrifugalForce.
        /// </summary>
        private void CheckSpeedRange()
        {
            // Resetting to the device value first keeps limits from earlier calls from building
            // up.
            MaxDrumSpeedMPS = m_DeviceVM.MaxDrumSpeedMPS;

            // Stays 1.0 when the device does not implement IDrum.
            double dbFrequencyMHz = 1.0;

            CAMDeviceLib.IDrum pIDrum = m_pCAMDevice as CAMDeviceLib.IDrum;
            if (pIDrum != null)
            {
                pIDrum.GetPixelFrequency(ref dbFrequencyMHz);
            }


            // With a resolution of zero (as on the first open before Resolution is loaded), a
            // positive frequency gives positive infinity, so the following branch is skipped.
            double dbMaxDrumSpeedMPSUsed = (dbFrequencyMHz * 1000) / m_dbResolution;

            // This branch only runs when the device maximum is above the pixel-clock bound. Both
            // Min calls then pick the pixel-clock bound, so MaxDrumSpeedMPS ends up equal to it.
            if (m_dbMaxDrumSpeedMPS > dbMaxDrumSpeedMPSUsed)
            {
                dbMaxDrumSpeedMPSUsed = Math.Min(dbMaxDrumSpeedMPSUsed, m_dbMaxDrumSpeedMPS);
                MaxDrumSpeedMPS = Math.Min(m_dbMaxDrumSpeedMPS, dbMaxDrumSpeedMPSUsed);
            }

            double dbSpeedMinimum = 0;
            double dbSpeedMaximum = 0;
            ((m_pCAMDevice as CAMDeviceLib.IhybridBase)).GetMinMaxSpeedForMaterialThicknessAndCircumference(Thickness, Circumference, out dbSpeedMinimum, out dbSpeedMaximum);
            // Only when the device-limited maximum exceeds the thickness-based maximum is the
            // speed clipped against the latter.
            if (m_dbMaxDrumSpeedMPS > dbSpeedMaximum)
            {
                // Truncates toward zero: two digits give factor 100, and a maximum of 12.349
                // becomes (int)1234.9 / 100 = 12.34.
                double dbFactor10 = Math.Pow(10, m_DeviceVM.GetUnitFractalDigits());
                double dbMaxPossibleSpeed = ((int)(dbSpeedMaximum * dbFactor10)) / dbFactor10;

                // Flags clipping when the current speed reaches or exceeds the limit, including an
                // exact match.
                SpeedClippedByCentrifugalForce = (DrumSpeedMPS >= dbMaxPossibleSpeed);

                // Goes through the DrumSpeedMPS setter, so the check page's list may be rebuilt.
                DrumSpeedMPS = Math.Min(DrumSpeedMPS, dbMaxPossibleSpeed);
            }
            else
            {
                SpeedClippedByCentrifugalForce = false;
            }

            // Final clamp against the possibly lowered MaxDrumSpeedMPS.
            if (DrumSpeedMPS > MaxDrumSpeedMPS)
            {
                DrumSpeedMPS = MaxDrumSpeedMPS;
            }


        }


        public void PreClose()
        {
        }


        /// <summary>
        /// False until Next on the last page finishes a valid run.
        /// </summary>
        public bool GetResult()
        {
            return m_boResultOK;
        }



        /// <summary>
        /// Engraves the power-limit test pattern from the wizard's speed, circumference, resolution
        /// and thickness. Power and step size come from u_Params instead of PowerLimit. If the
        /// module's test-output option is active, only an info dialog is shown.
        /// </summary>
        public void AutoPowerLimitStart(SimpleAutoPowerLimitParams u_Params)
        {
            // first do the engraving

            sbyte yOutput_Mode, yOnlyEngraveOutput;



            if (m_DeviceVM.GetCAMOutputModule() == null)
            {
                throw ZaldavexExceptions.CreateException(ErrorLibCS.EReturnValue.RetVal_STATEOBJECT_DEVICE_NOT_SET,
                                                      (int)ErrorLibCS.EErrorClass.RetVal_CLS_VIEW_MODEL,
                                                      (int)ErrorLibCS.EErrorModule.RetVal_MOD_VM_DEVICE_VM);
            }


            // A nonzero output-mode value suppresses engraving.
            m_DeviceVM.GetCAMOutputModule().GetOptionsTestOutput(out yOutput_Mode, out yOnlyEngraveOutput);
            if (Convert.ToBoolean(yOutput_Mode))
            {
                ZaldavexTextMgr.ShowInfoDialog(EInfoNr.InfoNr_EngraveAutoPowerLimitTestOutputMode);
            }
            else
            {
                // Declared without new, so C# requires every field to be assigned before it is
                // passed by ref; a field added to this struct must be set in all three engrave
                // methods.
                _EEngraveTestPatternInfo engraveParams;

                engraveParams.eEngraveCmdMode = _EEngraveCmdMode.EngraveCmdMode_AutoPowerLimit;
                engraveParams.dbDrumSpeed = this.DrumSpeedMPS;
                engraveParams.dbCircumference = this.Circumference;
                // The spacing becomes the step size; the calibration engravings use 0 instead.
                engraveParams.dbStepSize = u_Params.m_dbSpacingY;
                engraveParams.dbPower = u_Params.m_dbPowerLimit;
                engraveParams.dbResX = this.Resolution;
                engraveParams.dbResY = this.Resolution;
                engraveParams.dbThickness = this.Thickness;
                engraveParams.dbStartX = u_Params.m_dbStartX;
                engraveParams.dbStartY = u_Params.m_dbStartY;
                engraveParams.uiNrOfPartsToEngrave = 1;
                engraveParams.eEngravingMode = _EEngravingMode.EngravingMode_Analog;
                engraveParams.dbOutputWidth = u_Params.m_dbWidth;
                engraveParams.dbOutputHeight = u_Params.m_dbHeight;
                engraveParams.eFocusWizardEngraveMode = _EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_PowerStripes;
                engraveParams.ePrintMediumMode = _EPrintMedium.PrintMedium_Sleeve;
                // Stays uint.MaxValue here; only EngraveCalibratedTestPattern replaces it with a
                // looked-up material ID.
                engraveParams.uiMaterialID = uint.MaxValue;
                engraveParams.dbFirstValue = 0;
                engraveParams.uiChannelNr = 0;

                m_DeviceVM.GetCAMOutputModule().EngraveTestPattern(ref engraveParams);
            }

        }


        /// <summary>
        /// Engraves the calibration pattern with the wizard's PowerLimit as power, in the same way
        /// as AutoPowerLimitStart otherwise.
        /// </summary>
        public void EngraveTestPattern(CalibrationEngravingParams u_Params)
        {
            sbyte yOutput_Mode, yOnlyEngraveOutput;



            if (m_DeviceVM.GetCAMOutputModule() == null)
            {
                throw ZaldavexExceptions.CreateException(ErrorLibCS.EReturnValue.RetVal_STATEOBJECT_DEVICE_NOT_SET,
                                                      (int)ErrorLibCS.EErrorClass.RetVal_CLS_VIEW_MODEL,
                                                      (int)ErrorLibCS.EErrorModule.RetVal_MOD_VM_DEVICE_VM);
            }


            m_DeviceVM.GetCAMOutputModule().GetOptionsTestOutput(out yOutput_Mode, out yOnlyEngraveOutput);
            if (Convert.ToBoolean(yOutput_Mode))
            {
                ZaldavexTextMgr.ShowInfoDialog(EInfoNr.InfoNr_EngraveAutoDepthCalibTestOutputMode);
            }
            else
            {
                _EEngraveTestPatternInfo engraveParams;

                engraveParams.eEngraveCmdMode = _EEngraveCmdMode.EngraveCmdMode_AutoDepthCalibration;
                engraveParams.dbDrumSpeed = this.DrumSpeedMPS;
                engraveParams.dbCircumference = this.Circumference;
                engraveParams.dbPower = this.PowerLimit;
                engraveParams.dbResX = this.Resolution;
                engraveParams.dbResY = this.Resolution;
                engraveParams.dbThickness = this.Thickness;
                engraveParams.dbStartX = u_Params.m_dbStartX;
                engraveParams.dbStartY = u_Params.m_dbStartY;
                engraveParams.uiNrOfPartsToEngrave = 1;
                engraveParams.eEngravingMode = _EEngravingMode.EngravingMode_Analog;
                engraveParams.dbOutputWidth = u_Params.m_dbWidth;
                engraveParams.dbOutputHeight = u_Params.m_dbHeight;
                engraveParams.dbStepSize = 0;
                engraveParams.eFocusWizardEngraveMode = _EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_PowerStripes;
                engraveParams.ePrintMediumMode = _EPrintMedium.PrintMedium_Sleeve;
                engraveParams.uiMaterialID = uint.MaxValue;
                engraveParams.dbFirstValue = 0;
                engraveParams.uiChannelNr = 0;

                m_DeviceVM.GetCAMOutputModule().EngraveTestPattern(ref engraveParams);
            }
        }


        /// <summary>
        /// Starts a depth measurement over the given X range with the check flag false;
        /// Convert.ToSByte turns the booleans into 0 or 1.
        /// </summary>
        public void MeasureTestPattern(CalibrationMeasuringParams u_Params)
        {
            m_DeviceVM.GetCAMOutputModule().StartAutoDepthCalibrationMeasure(this.Circumference,
                                                                             this.Thickness,
                                                                             u_Params.m_dbStartX,
                                                                             u_Params.m_dbWidth,
                                                                             Convert.ToSByte(false),
                                                                             Convert.ToSByte(u_Params.m_boSurfaceCompensation));
        }


        /// <summary>
        /// Same as EngraveTestPattern, plus the ID of the chosen material when the module knows its
        /// name.
        /// </summary>
        public void EngraveCalibratedTestPattern(CalibrationCheckParams u_Params)
        {
            sbyte yOutput_Mode, yOnlyEngraveOutput;



            if (m_DeviceVM.GetCAMOutputModule() == null)
            {
                throw ZaldavexExceptions.CreateException(ErrorLibCS.EReturnValue.RetVal_STATEOBJECT_DEVICE_NOT_SET,
                                                      (int)ErrorLibCS.EErrorClass.RetVal_CLS_VIEW_MODEL,
                                                      (int)ErrorLibCS.EErrorModule.RetVal_MOD_VM_DEVICE_VM);
            }


            m_DeviceVM.GetCAMOutputModule().GetOptionsTestOutput(out yOutput_Mode, out yOnlyEngraveOutput);
            if (Convert.ToBoolean(yOutput_Mode))
            {
                ZaldavexTextMgr.ShowInfoDialog(EInfoNr.InfoNr_EngraveAutoDepthCalibTestOutputMode);
            }
            else
            {
                _EEngraveTestPatternInfo engraveParams;

                engraveParams.eEngraveCmdMode = _EEngraveCmdMode.EngraveCmdMode_AutoDepthCalibration;
                engraveParams.dbDrumSpeed = this.DrumSpeedMPS;
                engraveParams.dbCircumference = this.Circumference;
                engraveParams.dbPower = this.PowerLimit;
                engraveParams.dbResX = this.Resolution;
                engraveParams.dbResY = this.Resolution;
                engraveParams.dbThickness = this.Thickness;
                engraveParams.dbStartX = u_Params.m_dbStartX;
                engraveParams.dbStartY = u_Params.m_dbStartY;
                engraveParams.uiNrOfPartsToEngrave = 1;
                engraveParams.eEngravingMode = _EEngravingMode.EngravingMode_Analog;
                engraveParams.dbOutputWidth = u_Params.m_dbWidth;
                engraveParams.dbOutputHeight = u_Params.m_dbHeight;
                engraveParams.dbStepSize = 0;
                engraveParams.eFocusWizardEngraveMode = _EFocusWizardEngravingMode.FocusWizardEngravingMode_Analog_PowerStripes;
                engraveParams.ePrintMediumMode = _EPrintMedium.PrintMedium_Sleeve;
                engraveParams.uiMaterialID = uint.MaxValue;
                engraveParams.dbFirstValue = 0;
                engraveParams.uiChannelNr = 0;

                int inMaterialID = -1;
                m_DeviceVM.GetCAMOutputModule().GetMaterialIDFromName(u_Params.m_strMaterialName, out inMaterialID);
                // A result of -1 leaves the ID at uint.MaxValue.
                if (inMaterialID != -1)
                {
                    engraveParams.uiMaterialID = (uint)inMaterialID;
                }

                m_DeviceVM.GetCAMOutputModule().EngraveTestPattern(ref engraveParams);
            }
        }

        /// <summary>
        /// Same as MeasureTestPattern but with the check flag true.
        /// </summary>
        public void MeasureCalibratedTestPattern(CalibrationMeasuringParams u_Params)
        {
            m_DeviceVM.GetCAMOutputModule().StartAutoDepthCalibrationMeasure(this.Circumference,
                                                                             this.Thickness,
                                                                             u_Params.m_dbStartX,
                                                                             u_Params.m_dbWidth,
                                                                             Convert.ToSByte(true),
                                                                             Convert.ToSByte(u_Params.m_boSurfaceCompensation));
        }


        /// <summary>
        /// Returns the wizard's geometry and speed through out parameters, shows the measured array
        /// in a modal graph dialog, and on confirmation returns the offset, step width and start
        /// index chosen there. On cancel it returns false with those three left at 0; the other
        /// outputs are filled either way.
        /// </summary>
        public bool SetAutoDepthCalibrationMeasuringReady(bool u_boOnlyForCheck,
                                                          bool u_boSurfaceCompensation,
                                                          uint u_uiArraySize,
                                                          int[] u_pinArray,
                                                          int u_inMinValue,
                                                          int u_inMaxValue,
                                                          int u_inReferencePulseValue,
                                                          double u_dbMeasuredCircumference,
                                                          out double u_dbStartY,
                                                          out double u_dbEngraveHeight,
                                                          out double u_dbCircumferenceMaterial,
                                                          out double u_dbCircumference,
                                                          out double u_dbSpeedMPS,
                                                          out double u_dbRes,
                                                          out uint u_uiMoveOffset,
                                                          out uint u_uiStepWidth,
                                                          out uint u_uiIndexForMeasureBegin,
                                                          out uint u_uiDepthArraySize,
                                                          out uint u_uiArraySizeSurfaceCompensation,
                                                          out int[] u_pinArraySurfaceCompensation)
        {
            double dbThickness= this.Thickness;
            u_dbCircumference = this.Circumference;
            u_dbSpeedMPS = this.DrumSpeedMPS;
            u_dbRes = this.Resolution;
            u_dbStartY = GetDeviceVM.TestPatternStartY;
            u_dbEngraveHeight = GetDeviceVM.TestPatternHeight;
            // Circumference at the outer surface: C + 2πt, so 400 with thickness 1.5 gives about
            // 409.42.
            u_dbCircumferenceMaterial = u_dbCircumference + (2.0 * dbThickness * Math.PI);
            // Stays 1.0 if the device has no moveable output head; it is truncated to uint for the
            // dialog.
            double dbSensorOffsetUM = 1.0;
            double dbNotUsed = 0.0;
            (m_pCAMDevice as CAMDeviceLib.IOutputHeadMoveable)?.GetFocusSensorParams(ref dbSensorOffsetUM, ref dbNotUsed);
            // Stays 0 if the device has no output head, giving a depth array size of 0.
            uint uiChannelCount = 0;
            (m_pCAMDevice as CAMDeviceLib.IOutputHead)?.GetNrOfChannels(out uiChannelCount);

            u_uiDepthArraySize = 0;

            // One, two and three channels give 30, 33 and 40; any other count gives 0.
            switch (uiChannelCount)
            {
                case 1:
                    u_uiDepthArraySize = 30;
                    break;
                case 2:
                    u_uiDepthArraySize = 33;
                    break;
                case 3:
                    u_uiDepthArraySize = 40;
                    break;
                default:
                    break;
            }

            u_uiMoveOffset = 0;
            u_uiStepWidth = 0;
            u_uiIndexForMeasureBegin = 0;

            // Without surface compensation, size 0 and a null array are returned and passed to the
            // dialog.
            u_uiArraySizeSurfaceCompensation = (u_boSurfaceCompensation) ? m_uiArraySizeSurfaceCompensation : 0;
            u_pinArraySurfaceCompensation    = (u_boSurfaceCompensation) ? m_ainArraySurfaceCompensation : null;

            AutoMeasureGraphDlg autoMeasureDlg = new AutoMeasureGraphDlg(u_dbCircumferenceMaterial,
                                                                         u_dbStartY,
                                                                         u_dbEngraveHeight,
                                                                         u_uiArraySize,
                                                                         u_pinArray,
                                                                         u_uiDepthArraySize,
                                                                         (uint)dbSensorOffsetUM,
                                                                         u_boSurfaceCompensation ? m_uiArraySizeSurfaceCompensation : 0,
                                                                         u_boSurfaceCompensation ? m_ainArraySurfaceCompensation : null,
                                                                         u_boOnlyForCheck);
            // ShowDialog can return true, false or null; only true counts as confirmation.
            Nullable<bool> boDialogResult = autoMeasureDlg.ShowDialog();

            if (boDialogResult.HasValue && boDialogResult.Value)
            {
                u_uiMoveOffset = (UInt32) autoMeasureDlg.Offset;
                // The product is truncated toward zero when cast to UInt32.
                u_uiStepWidth = (UInt32) (autoMeasureDlg.StepWidth * autoMeasureDlg.StepWidthRes);
                u_uiIndexForMeasureBegin = autoMeasureDlg.MeasureBegin;

                return true;
            }
            else
            {
                return false;
            }
        }


        /// <summary>
        /// Stores the surface-compensation measurement for later
        /// SetAutoDepthCalibrationMeasuringReady calls, replacing any earlier one.
        /// </summary>
        public void SetAutoDepthCalibrationMeasuringSurfaceCompensationReady( bool u_boOnlyForCheck, 
                                                                               uint u_uiArraySize,
                                                                               int[] u_pinSurfaceArray,
                                                                               int u_inMinValue,
                                                                               int u_inMaxValue,
                                                                               int u_inReferencePulseValue)
        {
            // ToArray copies the array, so later changes to the caller's buffer do not affect the
            // stored data.
            m_ainArraySurfaceCompensation = u_pinSurfaceArray.ToArray();
            m_uiArraySizeSurfaceCompensation = u_uiArraySize;
            m_inMeasureMinValueSurfaceCompensation = u_inMinValue;
            m_inMeasureMaxValueSurfaceCompensation = u_inMaxValue;
            m_inMeasureReferenceValueSurfaceCompensation = u_inReferencePulseValue;
        }


        /// <summary>
        /// Nulls the commands and raises their notifications so bound controls release them, then
        /// drops the device references.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            m_cancelCommand = null;
            m_moveNextCommand = null;
            m_movePreviousCommand = null;

            OnPropertyChanged("CancelCommand");
            OnPropertyChanged("MoveNextCommand");
            OnPropertyChanged("MovePreviousCommand");

            m_DeviceVM = null;
            m_pCAMDevice = null;
        }



        protected override void DisposeUnmanagedResources()
        {
        }

    }

    /// <summary>
    /// Geometry and power for AutoPowerLimitStart; m_dbSpacingY becomes the step size and
    /// m_dbPowerLimit the engraving power.
    /// </summary>
    public class SimpleAutoPowerLimitParams
    {
        public double m_dbStartX;
        public double m_dbStartY;
        public double m_dbWidth;
        public double m_dbHeight;
        public double m_dbSpacingY;
        public double m_dbPowerLimit;

        public SimpleAutoPowerLimitParams(double u_dbStartX, double u_dbStartY, double u_dbWidth, double u_dbHeight, double u_dbSpacingY, double u_dbPowerLimit)
        {
            m_dbStartX = u_dbStartX;
            m_dbStartY = u_dbStartY;
            m_dbWidth = u_dbWidth;
            m_dbHeight = u_dbHeight;
            m_dbSpacingY = u_dbSpacingY;
            m_dbPowerLimit = u_dbPowerLimit;
        }

    }


    /// <summary>
    /// Start position and size of the pattern for EngraveTestPattern.
    /// </summary>
    public class CalibrationEngravingParams
    {
        public double m_dbStartX;
        public double m_dbStartY;
        public double m_dbWidth;
        public double m_dbHeight;

        public CalibrationEngravingParams(double u_dbStartX, double u_dbStartY, double u_dbWidth, double u_dbHeight)
        {
            m_dbStartX = u_dbStartX;
            m_dbStartY = u_dbStartY;
            m_dbWidth = u_dbWidth;
            m_dbHeight = u_dbHeight;
        }
    }

}
