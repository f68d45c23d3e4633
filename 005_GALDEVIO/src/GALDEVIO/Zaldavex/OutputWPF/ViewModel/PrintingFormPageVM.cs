/*
 * Backs the printing-form page of a job wizard. The user picks a calibration data set by narrowing
 * screen use, mesh, screen type and customer, and the page keeps circumference and screen-length
 * values in line with the output module's tables. All data set queries go through one calibrator
 * COM object, obtained in the constructor and released on dispose. Changing a filter property
 * re-reads the lists that depend on it: screen use refreshes meshes, a new mesh refreshes data
 * sets, and the device and default-mode flags rerun Init. Each data set refresh tries to keep the
 * earlier selection by value equality and then calls the wizard's
 * PropertiesForCanMoveToPageChanged.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.CAMCLRLib;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using System.Windows;
using GALDEVIO.Zaldavex.OutputWPF.View;
using System.Windows.Forms;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    // ###########################################################################################
    // ###########################################################################################
    public class PrintingFormPageVM : JobWizardPageBaseVM
    {
        //==========================================================================================
        private string m_strDeviceName;
        /// <summary>
        /// Calibrator interface used for every mesh, customer and data set query, including the
        /// IEnumString enumeration in ReadAvailableDataSets; DisposeUnmanagedResources releases it.
        /// </summary>
        private CAMInterOpLib.ICalibrator m_pICalibrator;

        //==========================================================================================
        public PrintingFormPageVM(JobWizardVM u_JobWizardVM, _EGUIMode u_eGUIMode, bool u_boScreenTypesAvailable, bool u_boIsDarkTheme, string u_strDeviceName)
            : base(u_JobWizardVM, u_eGUIMode, u_boScreenTypesAvailable, u_boIsDarkTheme)
        {
            // The calibrator is fetched first because later queries depend on it; the
            // circumference and screen-length loads below use only the CAM output module.
            ArionGlobals.DllGetCalibrator(ref m_pICalibrator, false);
            m_ePageNr = EJobPage.JobPage_PrintingForm;
            m_strDeviceName = u_strDeviceName;

            // Both tables are loaded at construction, so AllCircums, AllScreenLengths and
            // IsListEditable are filled before the view binds. When the circumference list is not
            // editable, CircumferenceMM may already be snapped to the nearest listed value here.
            LoadCircumferences();
            LoadScreenLengths();

            //Command--------------------------------------------------------
            m_OpenDataSetCommand = new RelayCommand(() => OpenDataSet(), () => CanOpenDataSet);
            m_SelectDataSetCommand = new RelayCommand(() => SelectDataSet(), () => CanSelectDataSet);
            m_EditCircumferenceCommand = new RelayCommand(() => EditCircumferences());
            m_EditScreenLengthCommand = new RelayCommand(() => EditScreenLength());
        }

        //==========================================================================================
        #region DoubleSidedVisibility,AvailableSeparationTypes,AvailableScreenUse,SelectedScreenUse,SelectedSeparationType,AvailableDataSets

        private bool m_boDefaultDataSetMode = true;
        //..........................................................................................
        public bool DefaultDataSetMode
        {
            get { return m_boDefaultDataSetMode; }
            set
            {
                // Guarded so that only a real change triggers the Init(false) reload. That reload
                // re-queries meshes, customers and data sets with the new device and customer
                // filter.
                if (m_boDefaultDataSetMode != value)
                {
                    m_boDefaultDataSetMode = value;
                    OnPropertyChanged("DefaultDataSetMode");
                    // In default mode the calibrator queries are filtered by device name and use
                    // an empty customer; outside it, the selected customer and the
                    // OnlyForThisDevice flag decide the filter.
                    Init(false);
                }
            }
        }

        //..........................................................................................
        private ObservableCollection<DataSetCollection> m_AvailableDataSets = new ObservableCollection<DataSetCollection>();
        public ObservableCollection<DataSetCollection> AvailableDataSets
        {
            get { return m_AvailableDataSets; }
        }

        //..........................................................................................
        private DataSetCollection m_SelectedDataSet;
        /// <summary>
        /// Holds the chosen entry. IsValid needs it to be non-null, so the wizard is told on every
        /// assignment, even when the same value is set again.
        /// </summary>
        public DataSetCollection SelectedDataSet
        {
            get { return m_SelectedDataSet; }
            set
            {
                m_SelectedDataSet = value;
                OnPropertyChanged("SelectedDataSet");
                m_JobWizardVM.PropertiesForCanMoveToPageChanged();
            }
        }

        //..........................................................................................
        private int m_inScreenUse = 0; // 0 = Mono, 1 = Color
        /// <summary>
        /// Per the field comment, 0 and 1 select the two screen uses. ReadAvailableDataSets passes
        /// the value 1 to the calibrator as the quad flag.
        /// </summary>
        public int SelectedScreenUse
        {
            get { return m_inScreenUse; }
            set
            {
                m_inScreenUse = value;
                // Refreshing meshes may assign SelectedMesh, and that setter already rereads data
                // sets. The explicit call that follows still covers the case where no mesh is
                // found and SelectedMesh is left untouched.
                ReadAvailableMeshs();
                ReadAvailableDataSets();
                OnPropertyChanged("SelectedScreenUse");
            }
        }

        //..........................................................................................
        public bool SeparationTypeVisibility { get; set; }

        #endregion

        //==========================================================================================
        #region All Circumferences

        //..........................................................................................
        private BindingList<string> m_AllCircums = new BindingList<string>();
        public BindingList<string> AllCircums
        {
            get { return m_AllCircums; }
            set
            {
                m_AllCircums = value;
                OnPropertyChanged("AllCircums");
            }
        }

        //..........................................................................................
        private bool m_boIsListEditable;
        /// <summary>
        /// Mirrors the output module's free-entry flag read in LoadCircumferences. When it is
        /// false, the circumference is kept snapped to a listed value.
        /// </summary>
        public bool IsListEditable
        {
            get { return m_boIsListEditable; }
            set
            {
                if (m_boIsListEditable != value)
                {
                    m_boIsListEditable = value; OnPropertyChanged("IsListEditable");
                }
            }
        }

        #endregion

        //==========================================================================================
        #region All ScreenLengths

        //..........................................................................................
        private BindingList<string> m_AllScreenLengths = new BindingList<string>();
        public BindingList<string> AllScreenLengths
        {
            get { return m_AllScreenLengths; }
            set { m_AllScreenLengths = value; OnPropertyChanged("AllScreenLengths"); }
        }

        #endregion

        //==========================================================================================
        #region Meshs

        //..........................................................................................
        private readonly BindingList<string> Meshs = new BindingList<string>();
        public BindingList<string> AvailableMeshs
        {
            get { return Meshs; }
        }

        //..........................................................................................
        private string m_SelectedMesh;
        /// <summary>
        /// Mesh values are kept as strings. ReadAvailableDataSets parses them back to ushort, and a
        /// value that does not parse becomes 0.
        /// </summary>
        public string SelectedMesh
        {
            get { return m_SelectedMesh; }
            set
            {
                m_SelectedMesh = value;
                // A null mesh skips the data set query, so clearing the selection leaves the data
                // set list as it was.
                if (value != null) ReadAvailableDataSets();
                OnPropertyChanged("SelectedMesh");
            }
        }

        #endregion

        //==========================================================================================
        #region ScreenTypes

        //..........................................................................................
        private int m_inSelectedScreenType = 1; // 0 = Flat, 1 = Lack, 2 = Galvano
        /// <summary>
        /// Values 0, 1 and 2 map to the Flat, Lack and Galvano screen types in
        /// ReadAvailableDataSets and SelectDataSet. They are only used when AreScreenTypesAvailable
        /// is set; otherwise Lack is sent.
        /// </summary>
        public int SelectedScreenType
        {
            get { return m_inSelectedScreenType; }
            set
            {
                m_inSelectedScreenType = value;
                ReadAvailableDataSets();
                OnPropertyChanged("SelectedScreenType");
            }
        }

        #endregion

        //==========================================================================================
        #region CustomDataSets

        //..........................................................................................
        private readonly BindingList<string> CustomDatasetCustomerNames = new BindingList<string>();
        public BindingList<string> AvailableCustomDatasetCustomerNames { get { return CustomDatasetCustomerNames; } }

        //..........................................................................................
        private string m_strSelectedCustomer;
        public string SelectedCustomer
        {
            get { return m_strSelectedCustomer; }
            set
            {
                // Only a real, non-null change reloads data sets. LoadAvailableCustomers and
                // SelectDataSet write the field directly, so their changes bypass this reload.
                if (value != m_strSelectedCustomer)
                {
                    m_strSelectedCustomer = value;
                    if (value != null) ReadAvailableDataSets();
                    OnPropertyChanged("SelectedCustomer");
                }
            }
        }

        //..........................................................................................
        private bool m_boOnlyForThisDevice = true;
        /// <summary>
        /// When true, and whenever default mode is on, the device name is passed to the calibrator
        /// queries. It also chooses the per-device customer and calibration calls in
        /// LoadAvailableCustomers.
        /// </summary>
        public bool OnlyForThisDevice
        {
            get { return m_boOnlyForThisDevice; }
            set
            {
                if (value != m_boOnlyForThisDevice)
                {
                    m_boOnlyForThisDevice = value;
                    OnPropertyChanged("OnlyForThisDevice");
                    // Reruns the whole Init chain so that meshes, customers and data sets all
                    // reflect the new device filter.
                    Init(false);
                }                
            }
        }

        #endregion

        //==========================================================================================
        #region OpenDataSetCommand

        //..........................................................................................
        private RelayCommand m_OpenDataSetCommand;
        public ICommand OpenDataSetCommand
        {
            get { return m_OpenDataSetCommand; }
        }

        //..........................................................................................
        private void OpenDataSet()
        {
            // The module is fetched twice; both checks must pass before the data set dialog opens.
            if (CanOpenDataSet && (m_JobWizardVM != null) && (m_JobWizardVM.GetCAMOutputModule() != null))
            {
                m_JobWizardVM.GetCAMOutputModule().ShowDataSetDlg();                
            }
        }

        //..........................................................................................
        private bool CanOpenDataSet
        {
            get { return IsServiceAccess; }
        }

        #endregion

        //==========================================================================================
        #region SelectDataSetCommand

        //..........................................................................................
        private RelayCommand m_SelectDataSetCommand;
        public ICommand SelectDataSetCommand
        {
            get { return m_SelectDataSetCommand; }
        }

        //..........................................................................................
        private void SelectDataSet()
        {
            if (CanSelectDataSet)
            {
                // When no data set is selected yet, the dialog starts with customer "default" and
                // an empty calibration.
                CalibrationSelectDlg dlg = new CalibrationSelectDlg(m_strDeviceName, true,
                                                                    (IsEndless == true) ? _ETypeOfOutputDevice.TypeOfOutputDevice_Endless : _ETypeOfOutputDevice.TypeOfOutputDevice_Finite,
                                                                    (SelectedDataSet == null) ? "default" : SelectedDataSet.Customer,
                                                                    (SelectedDataSet == null) ? string.Empty : SelectedDataSet.Calibration);
                bool? result = dlg.ShowDialog();
                // Continues only on OK with both a customer and a calibration filled in; cancel or
                // an empty field leaves every selection unchanged.
                if ((result.HasValue) && (result.Value) &&
                    (!string.IsNullOrEmpty(dlg.Customer)) && (!string.IsNullOrEmpty(dlg.Calibration)))
                {
                    // Going through the property runs Init(false) when the flag changes. That
                    // reloads meshes, customers and data sets before the direct field writes below
                    // replace the selection.
                    OnlyForThisDevice = dlg.OnlyForThisDevice;
                    // Written to the field, not the property, so the SelectedCustomer setter does
                    // not trigger its own data set reload. The single ReadAvailableDataSets call
                    // further down covers it.
                    m_strSelectedCustomer = dlg.Customer;

                    // select screen use
                    int id;
                    // The calibration id is looked up by customer and calibration name and then
                    // cast to uint for the halftone query.
                    m_pICalibrator.GetCalibrationId(dlg.Customer, dlg.Calibration, out id);
                    _EHalftoneMode eHalftoneMode = _EHalftoneMode.HalftoneMode_0;
                    m_pICalibrator.GetHalftoneModeFromCalibration((uint)id, ref eHalftoneMode);
                    // Halftone mode 0 or 256 gives screen use 1, and any other mode gives 0. The
                    // field is set directly, so AvailableMeshs is not re-read for the new screen
                    // use here.
                    m_inScreenUse = (eHalftoneMode == _EHalftoneMode.HalftoneMode_0 || eHalftoneMode == _EHalftoneMode.HalftoneMode_256) ? 1 : 0;

                    // select mesh and screentype
                    _SimpleRasterParameterStruct newRaster = new _SimpleRasterParameterStruct();
                    // The calibration's raster structure provides the mesh, stored as its decimal
                    // string, and the screen type.
                    m_pICalibrator.GetRasterStructOfCalibration(dlg.Customer, dlg.Calibration, ref newRaster);
                    m_SelectedMesh = newRaster.usMesh.ToString();
                    // Screen type 1 is the fallback when screen types are unavailable. It matches
                    // the Lack default in ReadAvailableDataSets, so the data set query stays
                    // consistent.
                    m_inSelectedScreenType = 1;
                    if (AreScreenTypesAvailable)
                    {
                        if (newRaster.eScreenType == _EScreenType.ScreenType_Flat) m_inSelectedScreenType = 0;
                        else if (newRaster.eScreenType == _EScreenType.ScreenType_Lack) m_inSelectedScreenType = 1;
                        else if (newRaster.eScreenType == _EScreenType.ScreenType_Galvano) m_inSelectedScreenType = 2;
                    }
                    
                    // All four fields above were set without their setters, so the bindings are
                    // notified here in one go before the single data set reload.
                    OnPropertyChanged("SelectedScreenUse");
                    OnPropertyChanged("SelectedMesh");
                    OnPropertyChanged("SelectedCustomer");
                    OnPropertyChanged("SelectedScreenType");
                    ReadAvailableDataSets();

                    string dsname = dlg.Calibration;

                    // The display name is the part after the last '|'. For example, "CustA|Set1"
                    // becomes "Set1", and a name without '|' is kept whole.
                    int index = dsname.LastIndexOf('|');
                    if (index >= 0) dsname = dsname.Remove(0, index + 1);

                    // add new selected data set if not already in available data set list
                    var NewSelDataSet = new DataSetCollection
                    {
                        Customer = dlg.Customer,
                        Calibration = dlg.Calibration,
                        DisplayName = dsname
                    };

                    // DataSetCollection.Equals compares customer, calibration and display name.
                    // The entries built by ReadAvailableDataSets can differ in customer
                    // ("default") or carry a " (customer)" suffix, and then they will not match.
                    DataSetCollection FoundDS = null;
                    if (m_AvailableDataSets.Count > 0)
                    {
                        FoundDS = m_AvailableDataSets.FirstOrDefault((DataSetCollection s) => s.Equals(NewSelDataSet));
                    }

                    // With no match, the list is replaced by this single entry so that the
                    // dialog's choice can always be selected.
                    if (FoundDS == null)
                    {
                        m_AvailableDataSets.Clear();
                        m_AvailableDataSets.Add(NewSelDataSet);
                        FoundDS = NewSelDataSet;
                    }

                    OnPropertyChanged("AvailableDataSets");
                    // Assigning through the property notifies the wizard that the page's
                    // completeness may have changed.
                    SelectedDataSet = FoundDS;
                }
            }
        }

        //..........................................................................................
        private bool CanSelectDataSet
        {
            get { return (IsSmartGUI == false); }
        }

        #endregion

        //==========================================================================================
        #region EditListCommand

        //..........................................................................................
        private RelayCommand m_EditCircumferenceCommand;
        public ICommand EditCircumferenceCommand
        {
            get { return m_EditCircumferenceCommand; }
        }

        //..........................................................................................
        private void EditCircumferences()
        {
            // The current value is both the dialog's start value and the value written back on
            // cancel.
            double dbStartCircumValue = CircumferenceMM;
            double returnValue = CircumferenceMM;
            ModifyCircumferenceListDlg dlg = new ModifyCircumferenceListDlg(m_JobWizardVM.GetCAMOutputModule(), dbStartCircumValue,
                                                                            MinCircumferenceMM, MaxCircumferenceMM, EModifyFlag.ModifyFlag_Circumference);

            // The table is re-read whatever the result, because the dialog can add, remove or
            // disable entries even when it is cancelled. The re-read can also snap CircumferenceMM
            // when the list is not editable.
            bool? result = dlg.ShowDialog();
            // (re)read available circumference table
            LoadCircumferences();          

            if ((result.HasValue) && (result.Value))
            {
                returnValue = dlg.GetValue();
            } 

            // Written through the property every time, so a cancel reassigns the value captured
            // before the dialog opened.
            CircumferenceMM = returnValue;
        }

        #endregion

        //==========================================================================================
        #region EditScreenLengthCommand

        //..........................................................................................
        private RelayCommand m_EditScreenLengthCommand;
        public ICommand EditScreenLengthCommand
        {
            get { return m_EditScreenLengthCommand; }
        }

        //..........................................................................................
        private void EditScreenLength()
        {
            // Same flow as EditCircumferences, using the screen-length flag and limits;
            // LoadScreenLengths does not snap the value.
            double dbStartScreenLengthValue = ScreenLengthMM;
            double returnValue = ScreenLengthMM;
            ModifyCircumferenceListDlg dlg = new ModifyCircumferenceListDlg(m_JobWizardVM.GetCAMOutputModule(), dbStartScreenLengthValue,
                                                                            MinScreenLengthMM, MaxScreenLengthMM, EModifyFlag.ModifyFlag_ScreenLength);

            bool? result = dlg.ShowDialog();
            // (re)read available screen length table
            LoadScreenLengths();

            if ((result.HasValue) && (result.Value))
            {
                returnValue = dlg.GetValue();
            }

            ScreenLengthMM = returnValue;
        }

        #endregion

        //==========================================================================================
        #region Overridden

        //..........................................................................................
        public void Init(bool u_boFirstInitialize)
        {
            // Runs first because it may switch screen use to 1 when no calibrations exist for the
            // other screen use, and ReadAvailableMeshs must query with the final screen use.
            CheckForDataSetAvailability();
            ReadAvailableMeshs();

            // if no data set is available on first initialization in standalone mode, use the data sets of all devices
            if ((u_boFirstInitialize) && (AvailableMeshs.Count == 0) && (m_boDefaultDataSetMode) && !IsSmartGUI)
            {
                // Fields are written directly, not through the properties, so the fallback does
                // not fire two nested Init(false) reloads. The change notifications are raised by
                // hand instead.
                m_boDefaultDataSetMode = false;
                OnPropertyChanged("DefaultDataSetMode");
                m_boOnlyForThisDevice = false;
                OnPropertyChanged("OnlyForThisDevice");
                CheckForDataSetAvailability();
                ReadAvailableMeshs();
            }

            // Customers are loaded before data sets because LoadAvailableCustomers sets
            // m_strSelectedCustomer to the first customer, and the data set query uses that value
            // outside default mode.
            LoadAvailableCustomers();
            ReadAvailableDataSets();
        }

        //..........................................................................................
        private void CheckForDataSetAvailability()
        {
            uint uinMonoCount = 0;
            uint uinQuadCount = 0;
            ushort[] usMeshArray;
            try
            {
                // The first query uses quad flag false and gives the count for screen use 0; the
                // mesh array itself is discarded.
                m_pICalibrator.GetAllAvailableMeshsOfCalibrations(Convert.ToSByte(false),
                                                                    ((m_boDefaultDataSetMode == true) || (m_boOnlyForThisDevice)) ? m_strDeviceName : string.Empty,
                                                                    out uinMonoCount, out usMeshArray);

                // uint cannot be negative, so this checks for zero. When screen use 0 has no
                // calibrations, the page switches to screen use 1.
                if (uinMonoCount <= 0)
                {
                    m_inScreenUse = 1;
                    OnPropertyChanged("SelectedScreenUse");
                }
                m_pICalibrator.GetAllAvailableMeshsOfCalibrations(Convert.ToSByte(true),
                                                                    ((m_boDefaultDataSetMode == true) || (m_boOnlyForThisDevice)) ? m_strDeviceName : string.Empty,
                                                                    out uinQuadCount, out usMeshArray);
                // The screen-use choice is shown only when both screen uses have calibrations. For
                // example, counts 3 and 0 hide it.
                SeparationTypeVisibility = ((uinMonoCount > 0) && (uinQuadCount > 0)) ? true : false;
                OnPropertyChanged("SeparationTypeVisibility");
            }
            catch
            {
                // Any calibrator failure shows the choice. The flag is set without its change
                // notification, and AvailableMeshs is still notified below.
                SeparationTypeVisibility = true;
            }

            OnPropertyChanged("AvailableMeshs");
        }

        //..........................................................................................
        private void ReadAvailableMeshs()
        {
            // Remembered so the same mesh can be kept if it is still offered after the reload.
            string strLastSelMesh = SelectedMesh;
            Meshs.Clear();

            uint count;
            ushort[] meshs;
            // Screen use 1 maps to quad flag true. The device name is passed under the same
            // condition used in the other calibrator queries.
            m_pICalibrator.GetAllAvailableMeshsOfCalibrations(Convert.ToSByte(m_inScreenUse == 1),
                                                                ((m_boDefaultDataSetMode == true) || (m_boOnlyForThisDevice)) ? m_strDeviceName : string.Empty,
                                                                out count, out meshs);
            // The loop index is a ushort counter compared against the uint count from the
            // calibrator.
            for (ushort i = 0; i < count; ++i)
            {
                ushort mesh = meshs[i];
                // A zero mesh is dropped only when other meshes exist. For example, [0, 120, 150]
                // gives "120" and "150", while a single [0] gives "0".
                if (((count > 1) && (mesh > 0)) ||
                    ((count == 1)))
                {
                    Meshs.Add(mesh.ToString());
                }
            }
            OnPropertyChanged("AvailableMeshs");

            // When the list is empty, SelectedMesh keeps its old value. Otherwise the setter also
            // reloads the data sets, falling back to the first mesh when the old one is gone.
            if (Meshs.Count > 0)
            {
                if (Meshs.Contains(strLastSelMesh))
                {
                    SelectedMesh = strLastSelMesh;
                }
                else SelectedMesh = Meshs[0];
            }
        }

        //..........................................................................................
        private void ReadAvailableDataSets()
        {
            // memorize last sel data set for later again selection
            DataSetCollection LastSelDataSet = SelectedDataSet;

            // The list is cleared before the query. If the query throws, the list keeps only the
            // entries added before the exception.
            m_AvailableDataSets.Clear();
            IEnumString pEnumString = null;
            const uint inNameArraySize = 100;
            try
            {
                ushort usMesh;
                // A mesh that is null or not a number leaves usMesh at 0, and that value is still
                // sent to the calibrator.
                ushort.TryParse(SelectedMesh, out usMesh);
                sbyte boQuad = (m_inScreenUse == 1) ? (sbyte)1 : (sbyte)0;
                _EScreenType enumScreenType = _EScreenType.ScreenType_Lack;
                if (AreScreenTypesAvailable)
                {
                    if (m_inSelectedScreenType == 0) enumScreenType = _EScreenType.ScreenType_Flat;
                    else if (m_inSelectedScreenType == 1) enumScreenType = _EScreenType.ScreenType_Lack;
                    else if (m_inSelectedScreenType == 2) enumScreenType = _EScreenType.ScreenType_Galvano;
                }
                // Sets the filter (quad flag, mesh, screen type, device, customer) for the
                // enumeration below, so it must precede Reset and Next.
                m_pICalibrator.SetIEnumStringParameter(boQuad, usMesh, enumScreenType,
                                                        ((m_boDefaultDataSetMode == true) || (m_boOnlyForThisDevice)) ? m_strDeviceName : string.Empty,
                                                        (m_boDefaultDataSetMode == true) ? string.Empty : m_strSelectedCustomer);

                // If the calibrator does not implement IEnumString, the cast yields null. The
                // resulting exception goes to the catch and is shown as an error dialog.
                pEnumString = m_pICalibrator as IEnumString;
                pEnumString.Reset();

                // The loop runs while Next returns 0 (S_OK, a full batch). A return of 1 (S_FALSE,
                // a partial batch) ends it after that last batch is processed.
                for (int hr = 0; hr == 0; )
                {
                    // A fresh array per batch keeps names from the previous call out of this one.
                    string[] names = new string[inNameArraySize];
                    ulong received = 0;

                    IntPtr ptr = IntPtr.Zero;
                    // The fetched count is passed through an unmanaged buffer. It is zeroed before
                    // the call and read back after, and the finally block frees the buffer even
                    // when Next throws.
                    try
                    {
                        //allocate memory for the size of the out parameter
                        ptr = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(UInt64)));
                        //copy to unmanaged memory
                        Marshal.StructureToPtr(received, ptr, false);

                        hr = pEnumString.Next(names.Length, names, ptr);

                        received = (UInt64)Marshal.PtrToStructure(ptr, typeof(UInt64));
                    }
                    finally
                    {
                        Marshal.FreeHGlobal(ptr);
                    }

                    ulong nrOfNamesRead = 0;
                    ulong nameIdx = 0;

                    List<DataSetCollection> lstCusDS = new List<DataSetCollection>();
                    // Counts only non-empty entries against 'received' while 'nameIdx' walks the
                    // whole array, so gaps in the batch are skipped; 'nameIdx' also caps the scan at
                    // the array size of 100.
                    while ((nrOfNamesRead < received) && (nameIdx < inNameArraySize))
                    {
                        if (!string.IsNullOrEmpty(names[nameIdx]))
                        {
                            string csDataSetName = names[nameIdx];
                            int iSlashPos = csDataSetName.LastIndexOf('|');
                            if (iSlashPos >= 0) csDataSetName = csDataSetName.Remove(0, iSlashPos + 1);
                            // When calibrations from all devices are listed, the text before the
                            // first '|' is appended as the customer. For example, "CustA|Set1"
                            // shows as "Set1 (CustA)".
                            if ((!m_boOnlyForThisDevice) && (iSlashPos != -1))
                            {
                                string csCustomer = names[nameIdx];
                                int iPos = csCustomer.IndexOf('|');
                                if (iPos >= 0)
                                {
                                    csCustomer = csCustomer.Remove(iPos);
                                    csDataSetName += " (" + csCustomer + ")";
                                }
                            }

                            // A case-insensitive "standard" or "default" anywhere in the display
                            // name marks the entry as a default data set with customer "default".
                            // These keep enumeration order and come first in each batch.
                            int iSta = csDataSetName.IndexOf("standard", StringComparison.OrdinalIgnoreCase);
                            int iDef = csDataSetName.IndexOf("default", StringComparison.OrdinalIgnoreCase);

                            if ((iSta >= 0) || (iDef >= 0))
                            {
                                m_AvailableDataSets.Add(new DataSetCollection
                                {
                                    DisplayName = csDataSetName,
                                    Calibration = names[nameIdx],
                                    Customer = "default"
                                });
                            }
                            else
                            {
                                // Other entries are given the selected customer and are collected
                                // so they can be sorted by display name before being appended.
                                lstCusDS.Add(new DataSetCollection
                                {
                                    DisplayName = csDataSetName,
                                    Calibration = names[nameIdx],
                                    Customer = m_strSelectedCustomer
                                });
                            }

                            nrOfNamesRead++;
                            nameIdx++;
                        }
                        else
                        {
                            nameIdx++;
                        }
                    }

                    // Sorting happens per batch, so with more than 100 names each batch is ordered
                    // on its own, after that batch's default entries.
                    lstCusDS.Sort((DataSetCollection s1, DataSetCollection s2) => s1.DisplayName.CompareTo(s2.DisplayName));
                    lstCusDS.ForEach((DataSetCollection s) => m_AvailableDataSets.Add(s));
                }
            }
            catch (Exception except)
            {
                // Errors are shown, not rethrown, so the selection logic below still runs on
                // whatever was collected.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(except));
            }

            OnPropertyChanged("AvailableDataSets");

            if (m_AvailableDataSets.Count > 0)
            {
                DataSetCollection FoundDS = null;
                // The earlier selection is matched by value, since all entries are new objects.
                // When it is gone, the first entry is selected.
                if (LastSelDataSet != null)
                {
                    FoundDS = m_AvailableDataSets.FirstOrDefault((DataSetCollection s) => s.Equals(LastSelDataSet));
                }

                if (FoundDS != null)
                {
                    SelectedDataSet = FoundDS;
                }
                else SelectedDataSet = AvailableDataSets[0];
                OnPropertyChanged("SelectedDataSet");
                m_JobWizardVM.PropertiesForCanMoveToPageChanged();
            }
            else
            {
                // An empty list clears the selection, which makes IsValid false.
                SelectedDataSet = null;
                m_JobWizardVM.PropertiesForCanMoveToPageChanged();
            }
        }

        //..........................................................................................
        private void LoadAvailableCustomers()
        {
            try
            {
                uint inCount = 0;
                string[] strCustomerNames = null;
                // A missing device name or a cleared device flag uses the queries across all
                // devices; otherwise the per-device queries are used. The same test chooses the
                // calibration query in the loop below.
                if (string.IsNullOrEmpty(m_strDeviceName) || (!m_boOnlyForThisDevice))
                {
                    m_pICalibrator.GetAllCustomersWithProdProcessesSafeArray(IsEndless == true ? _ETypeOfOutputDevice.TypeOfOutputDevice_Endless : _ETypeOfOutputDevice.TypeOfOutputDevice_Finite,
                                                                                out strCustomerNames, out inCount, 1, 0);
                }
                else
                {
                    m_pICalibrator.GetAllCustomersWithProdProcessesAndDeviceSafeArray(m_strDeviceName,
                                                                                        IsEndless == true ? _ETypeOfOutputDevice.TypeOfOutputDevice_Endless : _ETypeOfOutputDevice.TypeOfOutputDevice_Finite,
                                                                                        out strCustomerNames, out inCount, 1, 0);
                }

                // Cleared only after a successful customer query; an exception leaves the previous
                // list in place.
                CustomDatasetCustomerNames.Clear();

                if (strCustomerNames != null)
                {
                    foreach (string strCustomerName in strCustomerNames)
                    {
                        uint inCalCount = 0;
                        string[] strCalNames = null;
                        if (string.IsNullOrEmpty(m_strDeviceName) || (!m_boOnlyForThisDevice))
                        {
                            m_pICalibrator.GetAllCalibrationsOfCustomerSafeArray(strCustomerName, IsEndless == true ? _ETypeOfOutputDevice.TypeOfOutputDevice_Endless : _ETypeOfOutputDevice.TypeOfOutputDevice_Finite,
                                                                                    out strCalNames, out inCalCount);
                        }
                        else
                        {
                            m_pICalibrator.GetAllCalibrationsOfCustomerAndDeviceSafeArray(m_strDeviceName, strCustomerName, IsEndless == true ? _ETypeOfOutputDevice.TypeOfOutputDevice_Endless : _ETypeOfOutputDevice.TypeOfOutputDevice_Finite,
                                                                                            out strCalNames, out inCalCount);
                        }

                        // Only customers with at least one calibration for this output device type
                        // are offered.
                        if (inCalCount > 0)
                        {
                            CustomDatasetCustomerNames.Add(strCustomerName);
                        }
                    }
                    // The first customer is selected directly, without the setter's data set
                    // reload. Init reloads the data sets right after this call. With no customers,
                    // the earlier value remains.
                    if (CustomDatasetCustomerNames.Count > 0) m_strSelectedCustomer = CustomDatasetCustomerNames[0];
                }
                OnPropertyChanged("AvailableCustomDatasetCustomerNames");
                OnPropertyChanged("SelectedCustomer");
            }
            catch (Exception except)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(except));
            }
        }

        //..........................................................................................
        private void LoadCircumferences()
        {
            BindingList<string> allCircs = new BindingList<string>();
            BindingList<double> circList = new BindingList<double>();
            uint outNumber;
            sbyte outFree;            
            // outFree, read together with the size, becomes IsListEditable below.
            m_JobWizardVM.GetCAMOutputModule().GetOutputCircumListSize(out outNumber, out outFree);
            for (uint i = 0; i < outNumber; ++i)
            {
                double outCircum;
                sbyte outEnab;
                m_JobWizardVM.GetCAMOutputModule().GetOutputCircumByNr(i, out outCircum, out outEnab);
                // Disabled entries are skipped, so they are neither listed nor used as snap
                // targets.
                if (Convert.ToBoolean(outEnab))
                {
                    allCircs.Add(outCircum.ToString());
                    circList.Add(outCircum);
                }
            }

            IsListEditable = Convert.ToBoolean(outFree);
            AllCircums = allCircs;

            // When the list is fixed, the current circumference snaps to the nearest enabled
            // entry. For example, with [500, 640, 820] and 700, the differences are 200, 60 and
            // 120, so the result is 640. On a tie the first entry wins, and an empty list leaves
            // the value unchanged.
            if (!IsListEditable)
            {
                // find the nearest circumference from the list and set the value to this nearest value
                double dbDiff = Double.MaxValue;
                double dbCircum = CircumferenceMM;
                double dbNearestCircum = dbCircum;
                foreach (double circ in circList)
                {
                    if (Math.Abs(circ - dbCircum) < dbDiff)
                    {
                        dbDiff = Math.Abs(circ - dbCircum);
                        dbNearestCircum = circ;
                    }
                }
                if (dbCircum != dbNearestCircum) CircumferenceMM = dbNearestCircum;
            }
        }

        //..........................................................................................
        private void LoadScreenLengths()
        {
            BindingList<string> allScrLens = new BindingList<string>();
            uint outNumber;

            // Same pattern as LoadCircumferences, without an editable flag and without snapping
            // the current length.
            m_JobWizardVM.GetCAMOutputModule().GetOutputLengthListSize(out outNumber);
            for (uint i = 0; i < outNumber; ++i)
            {
                double outLength;
                sbyte outEnab;
                m_JobWizardVM.GetCAMOutputModule().GetOutputLengthByNr(i, out outLength, out outEnab);
                if (Convert.ToBoolean(outEnab))
                {
                    allScrLens.Add(outLength.ToString());
                }
            }

            // A new list is assigned rather than edited in place, so the setter's change
            // notification rebinds the view.
            AllScreenLengths = allScrLens;
        }

        //..........................................................................................
        public override string DisplayName
        {
            get { return Resources.Strings.PrintingFormPage_Name; }
        }

        //..........................................................................................
        public override string DisplayNameUpper
        {
            get { return Resources.Strings.PrintingFormPage_Name.ToUpper(); }
        }

        //..........................................................................................
        internal override bool IsValid()
        {
            // The page is valid only with a selected data set and a template loaded in the wizard.
            return ((SelectedDataSet != null) && (m_JobWizardVM.IsAnyTemplateLoaded));
        }

        //..........................................................................................
        protected override void DisposeManagedResources()
        {
            // The commands are nulled and notified so that bindings drop their references before
            // the base class disposes.
            AvailableDataSets.Clear();
            AvailableMeshs.Clear();
            m_OpenDataSetCommand = null;
            OnPropertyChanged("OpenDataSetCommand");
            m_SelectDataSetCommand = null;
            OnPropertyChanged("SelectDataSetCommand");
            m_EditCircumferenceCommand = null;
            OnPropertyChanged("EditCircumferenceCommand");
            m_EditScreenLengthCommand = null;
            OnPropertyChanged("EditScreenLengthCommand");
            base.DisposeManagedResources();
        }

        //..........................................................................................
        protected override void DisposeUnmanagedResources()
        {
            if (m_pICalibrator != null)
            {
                // Releases the runtime callable wrapper for the calibrator obtained in the
                // constructor.
                Marshal.ReleaseComObject(m_pICalibrator);
            }
            base.DisposeUnmanagedResources();
        }

        #endregion

        //##########################################################################################
        public class DataSetCollection
        {
            /// <summary>
            /// Customer is "default" for standard or default entries and the selected customer for
            /// the others. Calibration holds the full enumerated name, and DisplayName holds the
            /// shortened label.
            /// </summary>
            public string Customer { get; set; }
            public string Calibration { get; set; }
            public string DisplayName { get; set; }

            /// <summary>
            /// Value equality over all three strings, compared ordinally. The FirstOrDefault
            /// lookups rely on it to find an earlier selection in a rebuilt list.
            /// </summary>
            public override bool Equals(object u_OtherObj)
            {
                if (u_OtherObj == null) return false;

                DataSetCollection pOther = u_OtherObj as DataSetCollection;
                if (pOther == null) return false;
                else return (Customer == pOther.Customer) &&
                            (Calibration == pOther.Calibration) &&
                            (DisplayName == pOther.DisplayName);
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
        }
    }
}
