#region SystemUsing Directives
using System;

using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;

using System.Runtime.InteropServices;
using GALDEVIO.Zaldavex.BasicCLRLib;

using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
#endregion SystemUsing Directives

namespace GALDEVIO.Zaldavex.OutputWPF
{
    /// <summary>
    /// Native callers bind to this vtable by GUID, so reordering members or changing any parameter
    /// type breaks existing callers without a compile error.
    /// </summary>
    [ComVisible(true)]
    [InterfaceType (ComInterfaceType.InterfaceIsIUnknown)]
    [Guid("B6B318C3-9934-4A4E-A190-DE3F8A56BE77")]
    public interface IJobWizardWPFDlg
    {
        /**
         * Shows the JobWizardWPF Dialog
         * @param[in]   u_hParentWnd            WindowHandle of the Parent               
         * @param[in]   u_eGUIStyle             Kind of GUI
         * @param[in]   u_boScreenTypesAvailable
         * @param[in]   u_dbCircumference       Circumference of the Image                     
         * @param[in]   u_dbMinCircumference,   Min. Circumference of the Device
         * @param[in]   u_dbMaxCircumference,   Max. Circumference of the Device      
         * @param[in]   u_dbScreenLength,       Screenlength of the Image 
         * @param[in]   u_dbMinScreenLength,    Min. ScreenLength of the Device
         * @param[in]   u_dbMaxScreenLength,    Max. ScreenLength of the Device     
         * @param[in]   u_dbLeftScreenOffset,   Left ScreenOffset of the Image
         * @param[in]   u_dbRightScreenOffset,  Right ScreenOffset of the Image
         * @param[in]   u_boIsEndless            Image is endless
         * @param[in]   u_boIsPowerAdjustable     Image is power adjustable         
         * @param[in]   u_pOutputModule         pointer to CAMOutputModule
         * @param[in]   u_pArranger             pointer to CAMArranger
         * @param[in]   u_pArrangerInconsistencyCB    Pointer to some consistency check info object to display in wizard (0 = not displayed)
         * @param[in]   u_boOwnerOfCOMObjects   If true the function will release the COM-Object           
         *
         * @param[out]  u_boLoadingAborted      True if loading of the job was aborted
         * @param[out]  u_boResult              True if OK was pressed
         */        
        void ShowJobWizardWPFDlg([In] IntPtr u_hParentWnd, [In] int u_eGUIStyle, [In] bool u_boScreenTypesAvailable, 
            [In] double u_dbCircumference, [In] double u_dbMinCircumference, [In] double u_dbMaxCircumference, 
            [In] double u_dbScreenLength,  [In] double u_dbMinScreenLength, [In] double u_dbMaxScreenLength, 
            [In] double u_dbLeftScreenOffset, [ In] double u_dbRightScreenOffset, 
            [In] bool u_boIsEndless, [In] bool u_boIsPowerAdjustable, 
            [In] CAMInterOpLib.ICAMOutputModule u_pOutputModule, 
            [In] CAMInterOpLib.IArranger u_pArranger,
            [In] CAMInterOpLib.IArrangerInconsistencyCB u_pArrangerInconsistencyCB, 
            [In] bool u_boOwnerOfCOMObjects, 
            out bool u_boLoadingAborted, out bool u_boResult);

        /**
         * Closes the JobWizardWPF Dialog
         */        
        void CloseJobWizardWPFDlg();
    }

    /// <summary>
    /// Interaction logic for CreateJobWizardDialog.xaml
    /// </summary>
    [
        Guid("8104DEBC-97E0-4BFA-A0CF-58E74F0BC939"),
        ClassInterface(ClassInterfaceType.None),
        ComVisible(true)
    ]
    public partial class CCreateJobWizardDialog : Window, IJobWizardWPFDlg
    {
        /// <summary>
        /// Declaring members
        /// </summary>
        private JobWizardVM     _JobWizardViewModel;

        /// <summary>
        /// Constructor
        /// </summary>
        public CCreateJobWizardDialog()
        {

        }
        /// <summary>
        /// Declaring Properties
        /// </summary>
        #region public Properties
        public bool Result
        {
            get
            {
                // Throws if read before ShowJobWizardWPFDlg has created the view model, because
                // _JobWizardViewModel is only assigned there.
                return _JobWizardViewModel.GetResult();
            }
        }
        #endregion Properties

        #region public Methods
        /// <summary>
        /// Computes the Circumference of the Image
        /// </summary>
        /// <returns>Circumference of the Image</returns>
        public double GetCircumference()
        {
            return _JobWizardViewModel.GetNewCircumference();
        }

        /// <summary>
        /// Computes the ScreenLength of the Image
        /// </summary>
        /// <returns>ScreenLength of the Image</returns>
        public double GetScreenLength()
        {
            return _JobWizardViewModel.GetNewScreenLength();
        }

        #endregion Methods

        /// <summary>
        /// Handler to close the window
        /// </summary>
        /// <param name="sender">triggering object</param>
        /// <param name="e">event data</param>
        private void OnViewModelRequestClose(Object sender, EventArgs e)
        {
            // Setting DialogResult on a window shown with ShowDialog closes it, so this is what
            // ends the modal loop when the view model asks to close.
            DialogResult = Result;
        }

        #region IJobWizardWPFDlg Interface Implementation

        //**
        // * Showing the JobWizardWPF
        // * @param[in]    u_hParentWnd            Parent Window
        // * @param[in]    u_eGUIStyle             Kind of GUI
        // * @param[in]    u_boScreenTypesAvailable    
        // * @param[in]    u_dbCircumference       Circumference of the Image                     
        // * @param[in]    u_dbMinCircumference    Min. Circumference of the Device
        // * @param[in]    u_dbMaxCircumference    Max. Circumference of the Device   
        // * @param[in]    u_dbScreenLength        Screenlength of the Image
        // * @param[in]    u_dbMinScreenLength     Min. Screenlength of the Image
        // * @param[in]    u_dbMaxScreenLength     Max. Screenlength of the Image
        // * @param[in]    u_dbLeftScreenOffset    Left Offset
        // * @param[in]    u_dbRightScreenOffset   Right Offset
        // * @param[in]    u_boIsEndless           Endless-Image
        // * @param[in]    u_boIsPowerAdjustable   Power Adjustable Image
        // * @param[in]    u_pOutputModule         Pointer to CAMOutputModule
        // * @param[in]    u_pArranger             Pointer to CAMArranger
        // * @param[in]    u_pArrangerInconsistencyCB    Pointer to some consistency check info object to display in wizard (0 = not displayed)
        // * @param[in]    u_boOwnerOfCOMObjects   If true the function will release the COM-Object          
        // * 
        // * @param[out]   u_boLoadingAborted      True if loading of the job was aborted
        // * @param[out]   u_boResult             True if OK was pressed
        public void ShowJobWizardWPFDlg  
                      ([In] IntPtr u_hParentWnd, [In] int u_eGUIStyle, 
                       [In] bool u_boScreenTypesAvailable, 
                       [In] double u_dbCircumference, 
                       [In] double u_dbMinCircumference, 
                       [In] double u_dbMaxCircumference, 
                       [In] double u_dbScreenLength,
                       [In] double u_dbMinScreenLength, 
                       [In] double u_dbMaxScreenLength, 
                       [In] double u_dbLeftScreenOffset, 
                       [In] double u_dbRightScreenOffset, 
                       [In] bool u_boIsEndless, bool u_boIsPowerAdjustable, 
                       [In] CAMInterOpLib.ICAMOutputModule u_pOutputModule, 
                       [In] CAMInterOpLib.IArranger u_pArranger, 
                       [In] CAMInterOpLib.IArrangerInconsistencyCB u_pArrangerInconsistencyCB,
                       [In] bool u_boOwnerOfCOMObjects,
                       out bool u_boLoadingAborted, out bool u_boResult)
        {
            // Stays 0 (false) when no output module is passed, so the wizard then runs without
            // service access.
            sbyte       bIsServiceAccessAvailable   = 0;

            if(u_pOutputModule != null)
            {
                u_pOutputModule.IsServiceAccessAvailableForDevice(out bIsServiceAccessAvailable);
            }

            // The view model must exist before InitializeComponent, because the close handler and
            // the DataContext both depend on it.
            _JobWizardViewModel = new JobWizardVM
            (
                (CAMInterOpLib._EGUIMode)u_eGUIStyle, u_boScreenTypesAvailable,
                GALDEVIO.ModernUI.Presentation.AppearanceManager.Current.ThemeSource == GALDEVIO.ModernUI.Presentation.AppearanceManager.DarkThemeSource,
                u_dbCircumference, u_dbMinCircumference, u_dbMaxCircumference,
                u_dbScreenLength, u_dbMinScreenLength, u_dbMaxScreenLength,
                u_dbLeftScreenOffset, u_dbRightScreenOffset,
                 u_pOutputModule,
                 u_pArranger,
                 u_boOwnerOfCOMObjects,
                 Convert.ToBoolean(bIsServiceAccessAvailable),
                 u_boIsEndless, u_boIsPowerAdjustable, false
            );
            _JobWizardViewModel.RequestClose += OnViewModelRequestClose;                   

            InitializeComponent();
             
            // Only the smart GUI mode gets the larger font; every other mode keeps the default
            // size.
            if (u_eGUIStyle == (int)CAMInterOpLib._EGUIMode.GUIMode_smart)
            {
                this.FontSize = 14;
            }
            DataContext = _JobWizardViewModel;

            // Sets the native parent as owner so that the modal dialog stays above the caller's
            // window and blocks it.
            WindowInteropHelper wih = new WindowInteropHelper(this);
            wih.Owner = u_hParentWnd;
            this.ShowInTaskbar = false;

            // Blocks until the view model asks to close or CloseJobWizardWPFDlg is called.
            ShowDialog();

            u_boResult = GetResult();

            if(u_boResult == true)
            {
                // This cast needs the output module to also implement IArrangerInfoCB, and it
                // throws InvalidCastException if it does not. A null module gets through the cast
                // as null.
                u_boLoadingAborted = GetJobInfos(u_pArranger, (CAMInterOpLib.IArrangerInfoCB)u_pOutputModule, u_pArrangerInconsistencyCB);
            }
            else
            {
                // Cancel never loads a job, so nothing can have been aborted.
                u_boLoadingAborted = false;
            }
            
            // Only the inconsistency callback is released here, while the module and arranger were
            // handed to the view model together with the ownership flag.
            if(u_boOwnerOfCOMObjects == true)
            {
                if (u_pArrangerInconsistencyCB != null)
                {
                    Marshal.ReleaseComObject(u_pArrangerInconsistencyCB);
                }
            }
        }

        //**
        // * Closing the JobWizardWPF
        // * 
        public void CloseJobWizardWPFDlg()
        {
            // PreClose runs before Close and Dispose runs after it, so the view model is still
            // alive while the window closes.
            _JobWizardViewModel.PreClose();
            Close();
            _JobWizardViewModel.Dispose();
        }

        #region Private Methods
        //**
        // * Call the ViewModel to get the Result
        // *
        // * @return           True if OK was pressed. Otherwhise false.
        public bool GetResult()
        {
            return Result;
        }

        /**
         * Set the values of the new created job immediately, after the arranger was deactivated 
         * @param[in]    u_pArranger             Pointer to CAMArranger
         * @param[in]    u_pIArrangerInfoCB      Info Callback that implements a global info callback
         * @param[in]    u_pArrangerInconsistencyCB    Pointer to some consistency check info object to display in wizard (0 = not displayed)
         * 
         * @return       true if process is aborted while preload print data (Dialog canceled)
         */
        public bool GetJobInfos(CAMInterOpLib.IArranger u_pArranger, CAMInterOpLib.IArrangerInfoCB u_pIArrangerInfoCB, CAMInterOpLib.IArrangerInconsistencyCB u_pArrangerInconsistencyCB)
        {

            try
            {
                // Returns true when preloading was cancelled.
                return _JobWizardViewModel.CreateJobFromTemplateAndOpen(u_pArranger, u_pIArrangerInfoCB, 
                                                                       u_pArrangerInconsistencyCB);
            }
            catch(Exception e)
            {
                // On any exception the error is shown to the user and the load counts as not
                // aborted, so the exception never crosses the COM boundary.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e));
                return false;
            }
        }
        #endregion Private Methods
        #endregion
    }
}
