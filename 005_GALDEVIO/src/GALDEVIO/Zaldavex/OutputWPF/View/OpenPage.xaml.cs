/*
 * Provides the page for opening files. After a navigation brings the page in, its Loaded handler
 * picks a start folder from the registry, asks the CAM output module for file filters and the PDF
 * license mode, and fills the file-selection control. After a navigation takes the page away, its
 * Unloaded handler saves the selected folder back to the registry and clears the control. The
 * IContent callbacks only set flags, so Loaded and Unloaded do their work only after a navigation.
 * The rotation choices are folded into a LoadFileParams object exposed for binding, and OK and
 * Cancel both switch back to a main page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.ComponentModel;

using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using GALDEVIO.ModernUI.Windows.Controls;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.WPFControlLib;
using System.Runtime.InteropServices;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{

    public partial class OpenPage : Page, INotifyPropertyChanged, IContent
    {

        public OpenPage()
        {
            m_strCurrentPath = "";
            m_LoadFileParams = new LoadFileParams();

            OutputWPFDlg wnd = Application.Current.MainWindow as OutputWPFDlg;
            m_ArrangerVM = wnd.GetArrangerVM();
            m_DeviceSettingsVM = wnd.GetDeviceSettingsVM();

            InitializeComponent();

            // Loaded and Unloaded fire whenever the page enters or leaves the visual tree, so both
            // handlers first check a navigation flag.
            this.Loaded += OpenPage_Loaded;
            this.Unloaded += OpenPage_Unloaded;

            // The page is its own binding source for CurrentPath, PDFLicMode, Options and the
            // rotation properties, while the load button binds to the arranger view model.
            this.DataContext = this;
            Button_Load.DataContext = m_ArrangerVM;
        }

        #region Event handler
        void OpenPage_Unloaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            // Works only after OnNavigatingFrom set the flag. The flag is cleared at the end, so a
            // later unload without navigation does nothing.
            if (!m_boWasNavigatedFrom) return;

            // Taken before ParentClosed and ClearTreeStruct run, so the value saved to the
            // registry is the folder selected while the page was open.
            string strSelectedPath = FileSelection.SelectedPath;

            FileSelection.ParentClosed(true);
            FileSelection.ClearTreeStruct();

            RegistryModuleLib.IGeneralSettings registry = null;
            try
            {
                ArionGlobals.DllGetArionRegistry(ref registry, false);
                registry.SetLastUsedDir(strSelectedPath);
            }
            finally
            {
                // In finally, so the COM reference is released even when reading the registry or
                // saving the directory throws.
                Marshal.ReleaseComObject(registry);
            }


            m_boWasNavigatedFrom = false;
        }

        void OpenPage_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this)) return;

            // Same guard as in the Unloaded handler, using the flag set by OnNavigatedTo and
            // cleared at the end of this handler.
            if (!m_boWasNavigatedTo) return;

            m_ArrangerVM.OutputPreviewActive = false;

            // Verify startpath
            string strPath;

            RegistryModuleLib.IGeneralSettings registry = null;
            try
            {
                ArionGlobals.DllGetArionRegistry(ref registry, false);
                registry.GetLastUsedDir(out strPath);


                // Falls back to the pattern directory when no last directory is stored, or when
                // the stored one is hidden. GetValueOrDefault turns a null result from IsHiddenDir
                // into false, so an unknown state keeps the stored path.
                if (string.IsNullOrEmpty(strPath))
                {
                    registry.GetPatternDir(out strPath);
                }
                else if (InfoHelper.IsHiddenDir(strPath).GetValueOrDefault())
                {
                    registry.GetPatternDir(out strPath);
                }
            }
            finally
            {
                Marshal.ReleaseComObject(registry);
            }

            // Get the machine parameters LOAD dialog settings
            string strFilters;
            CAMInterOpLib._EPDFLicenseMode eLicMode;

            // eFilterNomsLicense is chosen when the GUI is smart, when policy forbids creating
            // jobs, or when the job does not allow adding exchanges; otherwise
            // eFilterNonCustomNomsLicense. For example, IsSmartGUI false, NoCreateJob false and
            // IsAddExchangeAllowedByJob true give eFilterNonCustomNomsLicense.
            m_ArrangerVM.CAMOutputModule.GetFileSelectFilter(m_ArrangerVM.IsSmartGUI
                || m_DeviceSettingsVM.GetPolicySettings.NoCreateJob || !m_ArrangerVM.IsAddExchangeAllowedByJob
                ? CAMInterOpLib._EFileSelectFilter.eFilterNomsLicense
                : CAMInterOpLib._EFileSelectFilter.eFilterNonCustomNomsLicense, out strFilters, out eLicMode);

            // The module returns all filters in one string separated by '#', and each piece
            // becomes one entry passed to SetFilters.
            string[] astrFilters = strFilters.Split('#');

            // PDFLicMode and Options are auto-properties without notification, so the change is
            // announced by hand after each assignment.
            PDFLicMode = eLicMode;
            OnPropertyChanged("PDFLicMode");

            Options = FileSelectOptions.AllowCompressed
                    | FileSelectOptions.AllowCompressedFolders
                    | FileSelectOptions.AllowLocalFolders
                    | FileSelectOptions.ShowHiddenFolders
                    | FileSelectOptions.ShowNewFolder
                    | FileSelectOptions.ShowRemove
                    | FileSelectOptions.ShowSubFolders;
            OnPropertyChanged("Options");

            FileSelection.MultiSeparationSelectionAllowed = true;
            FileSelection.SetFilters(astrFilters, -1);
            // Built last, after multi-selection and the filters are set, starting from the folder
            // chosen above.
            FileSelection.RebuildTreeStruct(strPath, true);

            m_boWasNavigatedTo = false;
        }
        #endregion

        #region Properties
        public string CurrentPath
        {
            get
            {
                return m_strCurrentPath;
            }
            set
            {
                if (m_strCurrentPath != value)
                {
                    m_strCurrentPath = value;
                    OnPropertyChanged("CurrentPath");
                }
            }
        }

        public CAMInterOpLib._EPDFLicenseMode PDFLicMode
        {
            get;
            private set;
        }

        public FileSelectOptions Options
        {
            get;
            private set;
        }

        public LoadFileParams LoadFileParams 
        {
            get
            {
                return m_LoadFileParams;
            }
        }

        public bool OpenRotated
        {
            get
            {
                return m_boRotate;
            }
            set
            {
                if (m_boRotate != value)
                {
                    m_boRotate = value;
                    // Rotate depends on both flags. Not rotated gives RotateMode_None, rotated
                    // with OpenRotateCW true gives RotateMode_CW, and rotated otherwise gives
                    // RotateMode_CCW. For example, setting OpenRotated true while OpenRotateCW is
                    // false gives RotateMode_CCW.
                    m_LoadFileParams.Rotate = value ? (m_boRotateCW ? CAMInterOpLib._ERotateMode.RotateMode_CW : CAMInterOpLib._ERotateMode.RotateMode_CCW) : CAMInterOpLib._ERotateMode.RotateMode_None;

                    OnPropertyChanged("OpenRotated");
                }
            }
        }

        public bool OpenRotateCW
        {
            get
            {
                return m_boRotateCW;
            }
            set
            {
                if (m_boRotateCW != value)
                {
                    m_boRotateCW = value;
                    // Same mapping as in OpenRotated, so changing the direction while not rotated
                    // leaves Rotate at RotateMode_None; the direction takes effect only once
                    // OpenRotated turns true.
                    m_LoadFileParams.Rotate = m_boRotate ? (m_boRotateCW ? CAMInterOpLib._ERotateMode.RotateMode_CW : CAMInterOpLib._ERotateMode.RotateMode_CCW) : CAMInterOpLib._ERotateMode.RotateMode_None;

                    OnPropertyChanged("OpenRotateCW");
                }
            }
        }
        #endregion

        #region Event handler
        /// <summary>
        /// Runs before the button's command, which hands the chosen files to the arranger: the page
        /// goes back to the arranger as Cancel does.
        /// </summary>
        private void Button_OK_Click(object sender, RoutedEventArgs e)
        {
            Button_Cancel_Click(sender, e);
        }

        private void Button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Thumbnail processing is stopped before the page switch. The main window then shows
            // the default main page, with the arranger sub page when DetailsPageAsDefaultAfterOpen
            // or IsJobEditor is true, and the default sub page otherwise.
            FileSelection.StopThumbnailProcessing();

            (Application.Current.MainWindow as OutputWPFDlg).SelectPage(true, GALDEVIO.ModernUI.Presentation.EMainPage.eDefaultMainPage, ((Application.Current.MainWindow as OutputWPFDlg).DetailsPageAsDefaultAfterOpen || m_ArrangerVM.IsJobEditor) ? GALDEVIO.ModernUI.Presentation.ESubPage.eArrangerPage : GALDEVIO.ModernUI.Presentation.ESubPage.eDefaultSubPage);
        }

        #region IContent Member
        public void OnFragmentNavigation(FragmentNavigationEventArgs e)
        {
        }

        public void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        public void OnNavigatedTo(NavigationEventArgs e)
        {
            // Only marks the arrival; the folder and filter setup runs in OpenPage_Loaded, which
            // checks this flag and clears it.
            m_boWasNavigatedTo = true;
        }

        public void OnNavigatingFrom(NavigatingCancelEventArgs e)
        {
            // Only marks the departure; saving the folder and clearing the control run in
            // OpenPage_Unloaded, which checks this flag and clears it.
            m_boWasNavigatedFrom = true;
        }
        #endregion
        #endregion

        #region INotifyPropertyChanged Member
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged for the given name and writes a debug trace either way. With no
        /// subscriber yet, only the trace is written.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
                System.Diagnostics.Debug.WriteLine(this.GetType().Name + "Data Binding Source proprty changed " + propertyName);
            }
            else
            {
                System.Diagnostics.Debug.WriteLine("Data Binding Source Not Used yet " + propertyName);
            }
        }


        /// <summary>
        /// Conditional("DEBUG") drops calls to this method from non-DEBUG builds. It looks the name
        /// up among the page's properties through TypeDescriptor, and for an unknown name it throws
        /// when ThrowOnInvalidPropertyName is true and asserts otherwise.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
                else
                    System.Diagnostics.Debug.Fail(msg);
            }
        }

        /// <summary>
        /// The setter is private and this class never assigns it, so the value stays false unless a
        /// subclass overrides the property.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }
        #endregion

        #region Member variables
        string m_strCurrentPath;
        /// <summary>
        /// Backing fields for OpenRotated and OpenRotateCW; both start false.
        /// </summary>
        bool m_boRotate, m_boRotateCW;
        LoadFileParams m_LoadFileParams;

        ArrangerVM m_ArrangerVM;
        DeviceSettingsVM m_DeviceSettingsVM;

        /// <summary>
        /// Set by the IContent navigation callbacks and cleared by the Loaded and Unloaded handlers
        /// once their work is done.
        /// </summary>
        bool m_boWasNavigatedTo, m_boWasNavigatedFrom;
        #endregion
    }
}
