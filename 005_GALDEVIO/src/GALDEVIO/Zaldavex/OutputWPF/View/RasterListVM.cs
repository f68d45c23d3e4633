/*
 * Loads the raster entries of one device from a DBRasterListe store into an observable list,
 * optionally narrowed to one mesh, and lets the user add, modify, remove, import and export
 * entries. Every change goes to the store first. Add and modify then patch the in-memory list,
 * while remove and import rebuild it through LoadList. After a change SortListEvent is raised so a
 * subscriber can reorder the list; add and modify clear the selection before that event and set it
 * again afterwards. Registry and unit-manager COM objects are fetched for each use and released
 * afterwards. The show-all-rasters flag is read from, and written back to, the registry general
 * settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows;

using CalibrationLib;
using CAMInterOpLib;
using TextMgrLib;
using UnitMgrLib;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.Zaldavex.OutputWPF.Resources;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// View model for raster dialog.
    /// </summary>
    public class RasterListVM : ViewModelBase
    {
        // Delegate declaration, which will be used to create the event
        public delegate void SortListHandler(object sender, RasterListItem u_SelectedItem);

        /// <summary>
        /// Active device name, read from the settings view model at construction. It is the device
        /// key for add, modify, export and every load, and an empty value leaves the title without
        /// the device suffix.
        /// </summary>
        private string m_strDeviceName;
        /// <summary>
        /// Mesh number used to narrow the list. Zero means no mesh filter: LoadList then queries
        /// with an empty mesh string, the constructor forces show-all on, and
        /// ShowAllRasterDataAllowed is false.
        /// </summary>
        private UInt32 m_uiMesh;
        /// <summary>
        /// Passed to the edit dialog, and read by the export dialog for the policy setting.
        /// </summary>
        private DeviceSettingsVM m_DeviceSettingsVM;

        /// <summary>
        /// Starts from the constructor argument, then is overwritten at the end of every LoadList
        /// from the unit manager's current unit mode.
        /// </summary>
        private bool m_boIsMetric = true;
        /// <summary>
        /// Unit text that LoadList fetches from the unit manager; LpCMDescription formats it.
        /// </summary>
        private string m_strLpCMText = string.Empty;
        private string m_strTitleText;

        /// <summary>
        /// Backing collection bound to the list. LoadList replaces it with a newly built instance
        /// rather than clearing it.
        /// </summary>
        private ObservableCollection<RasterListItem> m_RasterList = new ObservableCollection<RasterListItem>();
        /// <summary>
        /// Multi-selection filled from the view. Commands index it directly, and adding to or
        /// clearing it in place raises no selection-count notifications unless OnItemListUpdated is
        /// called.
        /// </summary>
        private ObservableCollection<RasterListItem> m_SelectedItems = new ObservableCollection<RasterListItem>();
        /// <summary>
        /// Single focused item. Add and modify set it to null before SortListEvent and set it again
        /// afterwards.
        /// </summary>
        private RasterListItem m_SelectedItem;
        /// <summary>
        /// Show-all flag. The constructor writes this field directly, so loading the value from the
        /// registry neither writes it back nor starts an extra list reload.
        /// </summary>
        private Boolean m_boShowAllRasterData;
        /// <summary>
        /// Each command field is filled the first time its property is read and reused afterwards.
        /// </summary>
        private ICommand m_AddCommand;
        private ICommand m_ModifyCommand;
        private ICommand m_RemoveCommand;
        private ICommand m_ImportCommand;
        private ICommand m_ExportCommand;

        // Event decleration
        public event SortListHandler SortListEvent;


        /// <summary>
        /// Constructor.
        /// </summary>
        public RasterListVM(DeviceSettingsVM u_DeviceSettingsVM, UInt32 u_uiMesh, bool u_boMeshAllowed, bool u_boIsMetric)
        {
            // The device name is copied once here, so later changes to the settings view model's
            // active device do not reach this list.
            m_DeviceSettingsVM = u_DeviceSettingsVM;
            m_strDeviceName = u_DeviceSettingsVM.ActiveDeviceName;
            m_uiMesh = u_uiMesh;
            m_boIsMetric = u_boIsMetric;

            // With no mesh set there is nothing to narrow, so the show-all toggle is reported as
            // unavailable.
            ShowAllRasterDataAllowed = (m_uiMesh != 0);
            IsMeshAllowed = u_boMeshAllowed;

            // The title is the base text, followed by a space and the device-specific text when a
            // device name is known.
            string strTitle = Strings.RasterListTitle;
            if (!string.IsNullOrEmpty(m_strDeviceName))
            {
                strTitle += " ";
                strTitle += string.Format(Strings.RasterListTitleWithDevice, m_strDeviceName);
            }

            Title = strTitle;

            // Read Value for Show All Raster Data
            RegistryModuleLib.IGeneralSettings GeneralSettings = null;
            try
            {
                // The registry keeps the flag as an SByte; Convert.ToBoolean treats any non-zero
                // value as true.
                ArionGlobals.DllGetArionRegistry(ref GeneralSettings, false);

                SByte siValue;
                GeneralSettings.GetShowAllRasterData(out siValue);
                m_boShowAllRasterData = Convert.ToBoolean(siValue);

                // Make sure, that "show all" is a fallback for all other devices.
                // Otherwise CustomerDefault Rasters will not be visible.
                if (m_uiMesh == 0)
                {
                    m_boShowAllRasterData = true;
                }
            }
            finally
            {
                // The COM wrapper is released even when reading the flag throws.
                Marshal.ReleaseComObject(GeneralSettings);
            }
                
            // Must be done to get the correct button clicked.
            OnPropertyChanged("ShowAllRasterData");
            // LoadList filters by both the mesh and the show-all flag, so both must be set before
            // this first load.
            LoadList();
        }

        /// <summary>
        /// Nothing to dispose here: the COM objects this class uses are released in the methods
        /// that fetch them.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        protected override void DisposeUnmanagedResources()
        {
        }


        public DeviceSettingsVM GetDeviceSettingsVM
        {
            get { return m_DeviceSettingsVM; }
        }

        /// <summary>
        /// Raises the Title change only when the text actually differs.
        /// </summary>
        public string Title
        {
            get { return m_strTitleText; }
            set
            {
                if (value != m_strTitleText)
                {
                    m_strTitleText = value;
                    OnPropertyChanged("Title");
                }
            }
        }

        /// <summary>
        /// The setter compares references. Assigning a new collection with the same content still
        /// notifies, and assigning the same instance again does not.
        /// </summary>
        public ObservableCollection<RasterListItem> RasterList
        {
            get
            {
                return m_RasterList;
            }
            set
            {
                if (m_RasterList != value)
                {
                    m_RasterList = value;
                    OnPropertyChanged("RasterList");
                }
            }
        }

        /// <summary>
        /// Replacing the collection re-raises the two selection-count flags, but not a
        /// SelectedItems change.
        /// </summary>
        public ObservableCollection<RasterListItem> SelectedItems
        {
            get
            {
                return m_SelectedItems;
            }
            set
            {
                m_SelectedItems = value;
                OnPropertyChanged("IsOneItemSelected");
                OnPropertyChanged("IsAnythingSelected");
            }
        }

        /// <summary>
        /// Always raises the change, even when the same item is assigned again.
        /// </summary>
        public RasterListItem SelectedItem
        {
            get { return m_SelectedItem; }
            set
            {
                m_SelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// A real change reloads the list with the new filter before the flag is written to the
        /// registry. If LoadList throws, the registry write is skipped.
        /// </summary>
        public Boolean ShowAllRasterData
        {
            get { return m_boShowAllRasterData; }
            set
            {
                if (m_boShowAllRasterData != value)
                {
                    m_boShowAllRasterData = value;
                    OnPropertyChanged("ShowAllRasterData");
                    LoadList();

                    // Set Value for ShowAllRasterData
                    RegistryModuleLib.IGeneralSettings GeneralSettings = null;
                    try
                    {
                        ArionGlobals.DllGetArionRegistry(ref GeneralSettings, false);
                        // Written as an SByte of 0 or 1.
                        GeneralSettings.SetShowAllRasterData(Convert.ToSByte(value));
                    }
                    finally
                    {
                        Marshal.ReleaseComObject(GeneralSettings);
                    }
                }
            }
        }

        /// <summary>
        /// Set once by the constructor, to whether a mesh filter applies.
        /// </summary>
        public bool ShowAllRasterDataAllowed
        {
            get;
            set;
        }

        /// <summary>
        /// True when the active device name equals the name the module manager reports at index 0,
        /// 1 or 2. The module manager is queried on every read and released afterwards.
        /// </summary>
        public bool ShowAllDevices
        {
            get
            {
                IModuleMgr_InterOp ModuleMgr = null;
                try
                {
                    ArionGlobals.DllGetModuleMgr_InterOp(ref ModuleMgr);
                    string strDeviceName1; ModuleMgr.GetDeviceName_InterOp(Convert.ToUInt32(0), out strDeviceName1);
                    string strDeviceName2; ModuleMgr.GetDeviceName_InterOp(Convert.ToUInt32(1), out strDeviceName2);
                    string strDeviceName3; ModuleMgr.GetDeviceName_InterOp(Convert.ToUInt32(2), out strDeviceName3);

                    return (m_strDeviceName == strDeviceName1)
                        || (m_strDeviceName == strDeviceName2)
                        || (m_strDeviceName == strDeviceName3);
                }
                finally
                {
                    if (ModuleMgr != null)
                    {
                        Marshal.ReleaseComObject(ModuleMgr);
                    }
                }
            }
        }

        /// <summary>
        /// This flag and the five after it are true when at least one loaded item has the matching
        /// capability, and false for an empty list. They are recomputed on every read, and LoadList
        /// raises their change notifications.
        /// </summary>
        public bool ShowFormFactors
        {
            get 
            {
                foreach (RasterListItem item in m_RasterList)
                {
                    if (item.IsFormFactorAllowed)
                    {
                        return true;
                    }    
                }

                return false;
            }
        }

        public bool ShowFMParameters
        {
            get 
            {
                foreach (RasterListItem item in m_RasterList)
                {
                    if (item.IsFMRaster)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool ShowJitterParams
        {
            get
            {
                foreach (RasterListItem item in m_RasterList)
                {
                    if (item.UseJitter)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool ShowNoiseParams
        {
            get
            {
                foreach (RasterListItem item in m_RasterList)
                {
                    if (item.UseNoise)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool ShowXMNoiseJitter
        {
            get 
            {
                foreach (RasterListItem item in m_RasterList)
                {
                    if (item.IsXMNoiseJitterAllowed)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public bool ShowSmallDotOptimization
        {
            get
            {
                foreach (RasterListItem item in m_RasterList)
                {
                    if (item.IsSmallDotOptimizationAllowed)
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// Set by the constructor and copied into every item that DoAdd and LoadList build.
        /// </summary>
        public bool IsMeshAllowed
        {
            get;
            set;
        }

        /// <summary>
        /// Reads the current collection, so it follows LoadList's replacement once that change is
        /// raised.
        /// </summary>
        public bool AreRastersAvailable
        {
            get { return RasterList.Count > 0; }
        }

        public bool IsAnythingSelected
        {
            get { return SelectedItems.Count > 0; }
        }

        /// <summary>
        /// DoModify reads SelectedItems[0], so it needs at least one selected item.
        /// </summary>
        public bool IsOneItemSelected
        {
            get { return SelectedItems.Count == 1; }
        }

        public bool IsMetric
        {
            get { return m_boIsMetric; }
        }

        /// <summary>
        /// Inserts the unit text from the most recent LoadList.
        /// </summary>
        public string LpCMDescription
        {
            get
            {
                return string.Format(Strings.String_LpCMDescription, m_strLpCMText);
            }
        }


        #region Commands

        public ICommand AddCommand
        {
            get
            {
                if (m_AddCommand == null)
                {
                    m_AddCommand = new RelayCommand(DoAdd);
                }

                return m_AddCommand;
            }
        }

        private void DoAdd()
        {
            // A new item filled with defaults seeds the dialog; these are the values the user sees
            // before editing.
            RasterListItem ItemToAdd = new RasterListItem(IsMetric);

            // Default Values
            ItemToAdd.Angle = 45;
            ItemToAdd.Correction = (int)_ERasterCorr.RasterCorr_Y;
            ItemToAdd.CorrectionString = StringUtils.GetStringFromRasterCorrection(_ERasterCorr.RasterCorr_Y);
            ItemToAdd.DeviceName = m_strDeviceName;
            ItemToAdd.FMDotDrop = (int)_EFMDotDrop.FMDotDrop_None;
            ItemToAdd.FMDotDropString = StringUtils.GetStringFromRasterFMDotDrop(_EFMDotDrop.FMDotDrop_None);
            ItemToAdd.FMDotFreeSpace = 0.0;
            ItemToAdd.FMDotShape = (int)_EFMDotShape.FMDotShape_Box;
            ItemToAdd.FMDotShapeString = StringUtils.GetStringFromRasterFMDotShape(_EFMDotShape.FMDotShape_Box);
            ItemToAdd.FormFactor = 100.0;
            ItemToAdd.HRes = 20;
            ItemToAdd.JitterFadeOutBegin = 15;
            ItemToAdd.JitterFadeOutEnd = 25;
            // Fade-out begin 15 and end 25 give a range of 10, the same difference LoadList
            // derives from the stored ends.
            ItemToAdd.JitterFadeOutRange = 10;
            ItemToAdd.JitterIntensity = 25;
            ItemToAdd.Lines = 27;
            ItemToAdd.Mesh = 155; // 150lpi … 160 lpi = mesh 155
            ItemToAdd.IsMeshAllowed = IsMeshAllowed;
            ItemToAdd.Mode = (int)_ERasterMode.RasterMode_Magenta;
            ItemToAdd.ModeString = StringUtils.GetStringFromRasterMode(_ERasterMode.RasterMode_Magenta);
            ItemToAdd.NoiseIntensity = 3;
            ItemToAdd.NoiseMaxShading = 254;
            ItemToAdd.NoiseMinShading = 1;
            ItemToAdd.PointLimit = 0;
            ItemToAdd.PrintingMethod = (int)_EPrintingMethod.PrintingMethod_Screen;
            ItemToAdd.PrintingMethodString = StringUtils.GetStringFromPrintingMethod(_EPrintingMethod.PrintingMethod_Screen);
            ItemToAdd.Priority = 1;
            ItemToAdd.PriorityString = StringUtils.GetStringFromPriority(1);
            ItemToAdd.UseJitter = false;
            ItemToAdd.UseNoise = false;
            ItemToAdd.VRes = 20;
            ItemToAdd.OptimizeSmallDotMode = (int)_EOptimizeDotMode.OptimizeDotMode_None;
            ItemToAdd.OptimizeSmallDotBelow = 5.0;
            ItemToAdd.OptimizeSmallDotModeString = StringUtils.GetStringFromOptimizeDotDotMode(_EOptimizeDotMode.OptimizeDotMode_None);

            // DoAdd passes false as the last dialog argument, where DoModify passes true.
            ModifyRasterListDlg dlg = new ModifyRasterListDlg(m_DeviceSettingsVM, m_strDeviceName, ItemToAdd, false);
            if (dlg.ShowDialog() == true)
            {
                // The dialog returns its own item, which replaces the defaults object. Its display
                // strings are rebuilt from the numeric codes the user may have changed.
                ItemToAdd = dlg.GetRasterData();

                // Reset Strings.
                ItemToAdd.ModeString = StringUtils.GetStringFromRasterMode((_ERasterMode)ItemToAdd.Mode);
                ItemToAdd.CorrectionString = StringUtils.GetStringFromRasterCorrection((_ERasterCorr)ItemToAdd.Correction);
                ItemToAdd.FMDotDropString = StringUtils.GetStringFromRasterFMDotDrop((_EFMDotDrop)ItemToAdd.FMDotDrop);
                ItemToAdd.FMDotShapeString = StringUtils.GetStringFromRasterFMDotShape((_EFMDotShape)ItemToAdd.FMDotShape);
                ItemToAdd.PrintingMethodString = StringUtils.GetStringFromPrintingMethod((_EPrintingMethod)ItemToAdd.PrintingMethod);
                ItemToAdd.OptimizeSmallDotModeString = StringUtils.GetStringFromOptimizeDotDotMode((_EOptimizeDotMode)ItemToAdd.OptimizeSmallDotMode);
                ItemToAdd.PriorityString = StringUtils.GetStringFromPriority(ItemToAdd.Priority);
    
                // Set Noise and Jitter parameter structs.
                _SimpleNoiseParameterStruct NoiseParameters = new _SimpleNoiseParameterStruct();
                // The store takes noise and jitter as structs. Fade-out percentages are scaled by
                // 4095/100 with midpoint rounding away from zero: 15 gives 614.25, stored as 614,
                // and 25 gives 1023.75, stored as 1024.
                _SimpleJitterParameterStruct JitterParameters = new _SimpleJitterParameterStruct();

                NoiseParameters.boUseNoise = Convert.ToSByte(ItemToAdd.UseNoise);
                NoiseParameters.uiIntensity = ItemToAdd.NoiseIntensity;
                NoiseParameters.usMinShading = (UInt16)ItemToAdd.NoiseMinShading;
                NoiseParameters.usMaxShading = (UInt16)ItemToAdd.NoiseMaxShading;

                JitterParameters.boUseJitter = Convert.ToSByte(ItemToAdd.UseJitter);
                JitterParameters.uiIntensityPercent = ItemToAdd.JitterIntensity;
                JitterParameters.usFadeOutDotSizeBegin = (UInt16)Math.Round(((ItemToAdd.JitterFadeOutBegin) * 4095) / (double)100, MidpointRounding.AwayFromZero);
                JitterParameters.usFadeOutDotSizeEnd = (UInt16)Math.Round(((ItemToAdd.JitterFadeOutEnd) * 4095) / (double)100, MidpointRounding.AwayFromZero);

                // m_uiMesh is the list's filter mesh and ItemToAdd.Mesh is the raster's own mesh.
                // AddRasterDetails receives both; the existence check receives only the raster's
                // mesh.
                String strSelectedMesh = string.Format("{0}", m_uiMesh);
                String strRasterMesh = string.Format("{0}", ItemToAdd.Mesh);

                // Stays 0 unless the existence check reports a match.
                SByte siRasterAlreadyExists = 0;

                try
                {
                    // A new DBRasterListe is created for each operation. ExistRasterInList gets 0
                    // in the slot where DoModify passes 1, and AddRasterDetails runs only when the
                    // result is zero.
                    DBRasterListe DBRasterList = new DBRasterListe();

                    // Raster exists ?
                    DBRasterList.ExistRasterInList
                    (
                        m_strDeviceName,
                        strRasterMesh,
                        ItemToAdd.Angle,
                        ItemToAdd.Lines,
                        ItemToAdd.HRes,
                        ItemToAdd.VRes,
                        ItemToAdd.FormFactor,
                        ItemToAdd.Mode,
                        ItemToAdd.Correction,
                        ItemToAdd.PointLimit,
                        NoiseParameters,
                        JitterParameters,
                        ItemToAdd.Priority,
                        0,
                        ItemToAdd.PrintingMethod,
                        ItemToAdd.FMDotShape,
                        ItemToAdd.FMDotDrop,
                        ItemToAdd.FMDotFreeSpace,
                        ItemToAdd.OptimizeSmallDotMode,
                        ItemToAdd.OptimizeSmallDotBelow,
                        out siRasterAlreadyExists
                    );

                    // Raster doesn't exists.
                    if (!Convert.ToBoolean(siRasterAlreadyExists))
                    {
                        // Save
                        DBRasterList.AddRasterDetails
                        (
                            m_strDeviceName,
                            strSelectedMesh,
                            ItemToAdd.Angle,
                            ItemToAdd.Lines,
                            ItemToAdd.HRes,
                            ItemToAdd.VRes,
                            ItemToAdd.FormFactor,
                            ItemToAdd.Mode,
                            ItemToAdd.Correction,
                            strRasterMesh,
                            ItemToAdd.PointLimit,
                            NoiseParameters,
                            JitterParameters,
                            ItemToAdd.Priority,
                            ItemToAdd.PrintingMethod,
                            ItemToAdd.FMDotShape,
                            ItemToAdd.FMDotDrop,
                            ItemToAdd.FMDotFreeSpace,
                            ItemToAdd.OptimizeSmallDotMode,
                            ItemToAdd.OptimizeSmallDotBelow
                        );

                        // Add to List
                        RasterList.Add(ItemToAdd);
                        // The item is appended unsorted. The selection is cleared so the
                        // SortListEvent subscriber reorders with nothing selected, and the new
                        // item is selected afterwards.
                        SelectedItems.Clear();
                        SelectedItem = null;
                        if (SortListEvent != null)
                        {
                            SortListEvent(this, ItemToAdd);
                        }
                        SelectedItem = ItemToAdd;
                    }
                    // Raster already exists.
                    else
                    {
                        // Nothing is written to the store in this branch. The list is re-sorted,
                        // and the matching stored entry is selected in place of the rejected one.
                        ZaldavexTextMgr.ShowInfoDialog(EInfoNr.InfoNr_RasterAlreadyDefined);

                        OnPropertyChanged("RasterList");
                        SelectedItems.Clear();
                        SelectedItem = null;
                        // After sorting, the existing entry is found with EqualsToWithoutPriority,
                        // so a raster that differs only in priority counts as a match.
                        // SingleOrDefault yields null when nothing matches, and any exception it
                        // throws reaches the catch below.
                        if (SortListEvent != null)
                        {
                            SortListEvent(this, ItemToAdd);
                        }

                        // Find the item in the list again.
                        SelectedItem = RasterList.SingleOrDefault(x => x.EqualsToWithoutPriority(ItemToAdd));
                    }
                }
                catch (Exception ex)
                {
                    // If ExistRasterInList or AddRasterDetails throws, the list is not changed;
                    // the exception is converted and shown in an error dialog.
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }


        public ICommand ModifyCommand
        {
            get
            {
                if (m_ModifyCommand == null)
                {
                    m_ModifyCommand = new RelayCommand(DoModify);
                }

                return m_ModifyCommand;
            }
        }

        private void DoModify()
        {
            // The dialog edits a copy of the first selected item, so the original keeps its values
            // as the lookup key for ModifyRasterDetails. With several items selected, only the
            // first is edited.
            RasterListItem ItemToModify = new RasterListItem(SelectedItems[0]);

            // Set Noise and Jitter parameter structs from original item.
            _SimpleNoiseParameterStruct OldNoiseParameters = new _SimpleNoiseParameterStruct();
            // The old noise and jitter structs are built before the dialog opens, from the
            // unedited original, using the same 4095/100 scaling as DoAdd.
            _SimpleJitterParameterStruct OldJitterParameters = new _SimpleJitterParameterStruct();

            OldNoiseParameters.boUseNoise = Convert.ToSByte(SelectedItems[0].UseNoise);
            OldNoiseParameters.uiIntensity = SelectedItems[0].NoiseIntensity;
            OldNoiseParameters.usMinShading = (UInt16)SelectedItems[0].NoiseMinShading;
            OldNoiseParameters.usMaxShading = (UInt16)SelectedItems[0].NoiseMaxShading;

            OldJitterParameters.boUseJitter = Convert.ToSByte(SelectedItems[0].UseJitter);
            OldJitterParameters.uiIntensityPercent = SelectedItems[0].JitterIntensity;
            OldJitterParameters.usFadeOutDotSizeBegin = (UInt16)Math.Round(((SelectedItems[0].JitterFadeOutBegin) * 4095) / (double)100, MidpointRounding.AwayFromZero);
            OldJitterParameters.usFadeOutDotSizeEnd = (UInt16)Math.Round(((SelectedItems[0].JitterFadeOutEnd) * 4095) / (double)100, MidpointRounding.AwayFromZero);

            // Open Modify Dlg.
            ModifyRasterListDlg dlg = new ModifyRasterListDlg(m_DeviceSettingsVM, m_strDeviceName, ItemToModify, true);
            if (dlg.ShowDialog() == true)
            {
                // As in DoAdd, the returned item replaces the copy, and its display strings are
                // rebuilt from its codes.
                ItemToModify = dlg.GetRasterData();

                // Reset Strings.
                ItemToModify.ModeString = StringUtils.GetStringFromRasterMode((_ERasterMode)ItemToModify.Mode);
                ItemToModify.CorrectionString = StringUtils.GetStringFromRasterCorrection((_ERasterCorr)ItemToModify.Correction);
                ItemToModify.FMDotDropString = StringUtils.GetStringFromRasterFMDotDrop((_EFMDotDrop)ItemToModify.FMDotDrop);
                ItemToModify.FMDotShapeString = StringUtils.GetStringFromRasterFMDotShape((_EFMDotShape)ItemToModify.FMDotShape);
                ItemToModify.PrintingMethodString = StringUtils.GetStringFromPrintingMethod((_EPrintingMethod)ItemToModify.PrintingMethod);
                ItemToModify.OptimizeSmallDotModeString = StringUtils.GetStringFromOptimizeDotDotMode((_EOptimizeDotMode)ItemToModify.OptimizeSmallDotMode);
                ItemToModify.PriorityString = StringUtils.GetStringFromPriority(ItemToModify.Priority);

                // Set Noise and Jitter parameter structs from modified item.
                _SimpleNoiseParameterStruct NoiseParameters = new _SimpleNoiseParameterStruct();
                // Structs for the edited values, scaled the same way as the old ones.
                _SimpleJitterParameterStruct JitterParameters = new _SimpleJitterParameterStruct();

                NoiseParameters.boUseNoise = Convert.ToSByte(ItemToModify.UseNoise);
                NoiseParameters.uiIntensity = ItemToModify.NoiseIntensity;
                NoiseParameters.usMinShading = (UInt16)ItemToModify.NoiseMinShading;
                NoiseParameters.usMaxShading = (UInt16)ItemToModify.NoiseMaxShading;

                JitterParameters.boUseJitter = Convert.ToSByte(ItemToModify.UseJitter);
                JitterParameters.uiIntensityPercent = ItemToModify.JitterIntensity;
                JitterParameters.usFadeOutDotSizeBegin = (UInt16)Math.Round(((ItemToModify.JitterFadeOutBegin) * 4095) / (double)100, MidpointRounding.AwayFromZero);
                JitterParameters.usFadeOutDotSizeEnd = (UInt16)Math.Round(((ItemToModify.JitterFadeOutEnd) * 4095) / (double)100, MidpointRounding.AwayFromZero);


                // Three meshes are needed: the list's filter mesh, the original raster mesh that
                // locates the stored entry, and the edited raster mesh for the new values.
                String strSelectedMesh = string.Format("{0}", m_uiMesh);
                String strOldRasterMesh = string.Format("{0}", SelectedItems[0].Mesh);
                String strRasterMesh = string.Format("{0}", ItemToModify.Mesh);

                try
                {
                    SByte siRasterAlreadyExists = 0;
                    // ExistRasterInList gets 1 in the slot where DoAdd passes 0. A non-zero result
                    // rejects the edit with an info dialog, and nothing is written or reselected.
                    DBRasterListe DBRasterList = new DBRasterListe();

                    // Raster exists ?
                    DBRasterList.ExistRasterInList
                    (
                        m_strDeviceName,
                        strRasterMesh,
                        ItemToModify.Angle,
                        ItemToModify.Lines,
                        ItemToModify.HRes,
                        ItemToModify.VRes,
                        ItemToModify.FormFactor,
                        ItemToModify.Mode,
                        ItemToModify.Correction,
                        ItemToModify.PointLimit,
                        NoiseParameters,
                        JitterParameters,
                        ItemToModify.Priority,
                        1,
                        ItemToModify.PrintingMethod,
                        ItemToModify.FMDotShape,
                        ItemToModify.FMDotDrop,
                        ItemToModify.FMDotFreeSpace,
                        ItemToModify.OptimizeSmallDotMode,
                        ItemToModify.OptimizeSmallDotBelow,
                        out siRasterAlreadyExists
                    );

                    // Raster already exists.
                    if (Convert.ToBoolean(siRasterAlreadyExists))
                    {
                        ZaldavexTextMgr.ShowInfoDialog(EInfoNr.InfoNr_RasterAlreadyDefined);
                    }

                    // Raster doesn't exist.
                    else
                    {
                        // Question modify 
                        ZaldavexTextMgr.ShowQuestionDialog(EQuestionNr.QuestionNr_ModifyEntry, MessageBoxButton.YesNo);

                        // Do not modify
                        if (ZaldavexTextMgr.GetResult() != (Int32)MessageBoxResult.Yes)
                        {
                            // Any answer other than Yes leaves the store and the list untouched.
                            // On Yes, ModifyRasterDetails receives the original item's full key
                            // first and the edited values second.
                            return;
                        }

                        // Save
                        DBRasterList.ModifyRasterDetails
                        (
                            m_strDeviceName,
                            strSelectedMesh,
                            SelectedItems[0].Angle,
                            SelectedItems[0].Lines,
                            SelectedItems[0].HRes,
                            SelectedItems[0].VRes,
                            SelectedItems[0].FormFactor,
                            SelectedItems[0].Mode,
                            SelectedItems[0].Correction,
                            strOldRasterMesh,
                            SelectedItems[0].PointLimit,
                            OldNoiseParameters,
                            OldJitterParameters,
                            SelectedItems[0].Priority,
                            SelectedItems[0].PrintingMethod,
                            SelectedItems[0].FMDotShape,
                            SelectedItems[0].FMDotDrop,
                            SelectedItems[0].FMDotFreeSpace,
                            SelectedItems[0].OptimizeSmallDotMode,
                            SelectedItems[0].OptimizeSmallDotBelow,
                            ItemToModify.Angle,
                            ItemToModify.Lines,
                            ItemToModify.HRes,
                            ItemToModify.VRes,
                            ItemToModify.FormFactor,
                            ItemToModify.Mode,
                            ItemToModify.Correction,
                            strRasterMesh,
                            ItemToModify.PointLimit,
                            NoiseParameters,
                            JitterParameters,
                            ItemToModify.Priority,
                            ItemToModify.PrintingMethod,
                            ItemToModify.FMDotShape,
                            ItemToModify.FMDotDrop,
                            ItemToModify.FMDotFreeSpace,
                            ItemToModify.OptimizeSmallDotMode,
                            ItemToModify.OptimizeSmallDotBelow
                        );

                        // Update list.
                        for (int i = 0; i < m_RasterList.Count; i++)
                        {
                            // Finds the original by comparing list entries with ==, and puts the
                            // edited item at the same index, which the ObservableCollection
                            // reports as a replace.
                            if (RasterList[i] == SelectedItems[0])
                            {
                                m_RasterList[i] = ItemToModify;
                                break;
                            }
                        }

                        // Raised in addition to the replace notification. The same clear, sort and
                        // reselect sequence as in DoAdd then selects the edited item.
                        OnPropertyChanged("RasterList");
                        SelectedItems.Clear();
                        SelectedItem = null;
                        if (SortListEvent != null)
                        {
                            SortListEvent(this, ItemToModify);
                        }
                        SelectedItem = ItemToModify;
                    }
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }


        public ICommand RemoveCommand
        {
            get
            {
                if (m_RemoveCommand == null)
                {
                    m_RemoveCommand = new RelayCommand(DoRemove);
                }

                return m_RemoveCommand;
            }
        }

        /// <summary>
        /// The confirmation is asked before the selection is checked, so the question appears even
        /// when nothing is selected.
        /// </summary>
        private void DoRemove()
        {
            // Question delete 
            ZaldavexTextMgr.ShowQuestionDialog(EQuestionNr.QuestionNr_DeleteEntry, MessageBoxButton.YesNo);

            // Do not delete
            if (ZaldavexTextMgr.GetResult() != (Int32)MessageBoxResult.Yes)
            {
                return;
            }

            if (m_SelectedItems.Count > 0)
            {
                String strSelectedMesh = string.Format("{0}", m_uiMesh);
                // Both structs are reused for every selected item; each of their fields is
                // overwritten in each iteration, so no value carries over.
                _SimpleNoiseParameterStruct NoiseParameters = new _SimpleNoiseParameterStruct();
                _SimpleJitterParameterStruct JitterParameters = new _SimpleJitterParameterStruct();

                // Each selected raster is deleted by its own full key. If one delete fails, an
                // error is shown and the loop continues with the next item.
                for (int i = 0; i < m_SelectedItems.Count; i++)
                {
                    String strRasterMesh = string.Format("{0}", SelectedItems[i].Mesh);

                    // Set Noise and Jitter parameter structs from modified item.
                    NoiseParameters.boUseNoise = Convert.ToSByte(SelectedItems[i].UseNoise);
                    NoiseParameters.uiIntensity = SelectedItems[i].NoiseIntensity;
                    NoiseParameters.usMinShading = (UInt16)SelectedItems[i].NoiseMinShading;
                    NoiseParameters.usMaxShading = (UInt16)SelectedItems[i].NoiseMaxShading;

                    JitterParameters.boUseJitter = Convert.ToSByte(SelectedItems[i].UseJitter);
                    JitterParameters.uiIntensityPercent = SelectedItems[i].JitterIntensity;
                    JitterParameters.usFadeOutDotSizeBegin = (UInt16)Math.Round(((SelectedItems[i].JitterFadeOutBegin) * 4095) / (double)100, MidpointRounding.AwayFromZero);
                    JitterParameters.usFadeOutDotSizeEnd = (UInt16)Math.Round(((SelectedItems[i].JitterFadeOutEnd) * 4095) / (double)100, MidpointRounding.AwayFromZero);

                    try
                    {
                        DBRasterListe DBRasterList = new DBRasterListe();
                        // Uses the device name stored on the item, which LoadList fills from the
                        // stored product name, rather than the active device name that add and
                        // modify use.
                        DBRasterList.DeleteRasterDetails
                        (
                            m_SelectedItems[i].DeviceName,
                            strSelectedMesh,
                            SelectedItems[i].Angle,
                            SelectedItems[i].Lines,
                            SelectedItems[i].HRes,
                            SelectedItems[i].VRes,
                            SelectedItems[i].FormFactor,
                            SelectedItems[i].Mode,
                            SelectedItems[i].Correction,
                            strRasterMesh,
                            SelectedItems[i].PointLimit,
                            NoiseParameters,
                            JitterParameters,
                            SelectedItems[i].Priority,
                            SelectedItems[i].PrintingMethod,
                            SelectedItems[i].FMDotShape,
                            SelectedItems[i].FMDotDrop,
                            SelectedItems[i].FMDotFreeSpace,
                            SelectedItems[i].OptimizeSmallDotMode,
                            SelectedItems[i].OptimizeSmallDotBelow
                        );
                    }
                    catch (Exception ex)
                    {
                        ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                    }
                }

                // The list is reloaded from the store instead of removing items locally, so it
                // shows whatever the store holds after the deletes. SortListEvent then receives
                // SelectedItem, which is null at this point.
                LoadList();
                SelectedItems.Clear();
                SelectedItem = null;
                if (SortListEvent != null)
                {
                    SortListEvent(this, SelectedItem);
                }
            }
        }


        public ICommand ImportCommand
        {
            get
            {
                if (m_ImportCommand == null)
                {
                    m_ImportCommand = new RelayCommand(DoImport);
                }

                return m_ImportCommand;
            }
        }

        private void DoImport()
        {
            SelectFileDialog Dlg = new SelectFileDialog
            (
                "", 
                new string[] { ".xml" },
                true, 
                false, 
                false, 
                false, 
                false,
                0, 
                _EPDFLicenseMode.PDFLicenseMode_NoPDF, 
                0,
                true,
                false
            );

            // Cancelling the dialog returns before the store is touched.
            if (Dlg.ShowDialog() != true)
            {
                return;
            }

            // Open File
            Mouse.OverrideCursor = Cursors.Wait;
            // The wait cursor is reset in finally, whether the call succeeds or fails.
            try
            {
                DBRasterListe DBRasterList = new DBRasterListe();
                // After a successful import the list is reloaded, so imported entries appear under
                // the current mesh and show-all filter.
                DBRasterList.ImportRasterList(Dlg.SelectedFile);

                // Refresh list.
                LoadList();
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                return;
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }


        public ICommand ExportCommand
        {
            get
            {
                if (m_ExportCommand == null)
                {
                    m_ExportCommand = new RelayCommand(DoExport);
                }

                return m_ExportCommand;
            }
        }

        private void DoExport()
        {
            // The last argument comes from the device's policy settings; DoImport passes false in
            // that slot.
            SelectFileDialog Dlg = new SelectFileDialog
            (
                "", 
                new string[] { ".xml" },
                false, 
                false, 
                false, 
                false,
                false, 
                0, 
                _EPDFLicenseMode.PDFLicenseMode_NoPDF, 
                0,
                true, 
                m_DeviceSettingsVM.GetPolicySettings.UseSameOpenAndSaveDir
            );

            if (Dlg.ShowDialog() != true)
            {
                return;
            }

            // Save File
            Mouse.OverrideCursor = Cursors.Wait;
            try
            {
                DBRasterListe DBRasterList = new DBRasterListe();
                // Passes only the target path with extension and the active device name; the
                // loaded items are not read.
                DBRasterList.ExportRasterList(Dlg.SelectedFileAndExtension, m_strDeviceName);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                return;
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }
        }
        #endregion Commands


        /// <summary>
        /// Re-raises the selection-count flags. This is needed because adding to or clearing
        /// SelectedItems in place does not go through its setter.
        /// </summary>
        public void OnItemListUpdated()
        {
            OnPropertyChanged("IsOneItemSelected");
            OnPropertyChanged("IsAnythingSelected");
        }

        /// <summary>
        /// Rebuilds the whole list from the store. It counts entries for the device and mesh
        /// filter, reads each one by index, filters by mesh and unused devices, and converts each
        /// entry to a RasterListItem. It then assigns the new collection and refreshes every
        /// dependent flag and the unit text.
        /// </summary>
        private void LoadList()
        {
            DBRasterListe DBRasterList = new DBRasterListe();

            // An empty string is passed when show-all is on or no mesh is set. For example,
            // m_uiMesh 155 with show-all off passes "155".
            String strSelectedMesh = ShowAllRasterData || (m_uiMesh == 0) ? String.Empty : m_uiMesh.ToString();

            UInt32 uiNrofRasters = 0;
            // uiNrofRasters bounds the index loop below; a count of zero leaves the list empty.
            DBRasterList.GetNrOfRasters(m_strDeviceName, strSelectedMesh, out uiNrofRasters);

            // Walk all entries in the raster list ("Angle, Lines, Hres, Vres, FormFactor, Mode, Correction, PointLimit, Priority, PrintingMethod, FMDotShape, FMDotDrop, FMFreeSpace, ProductName, Mesh")
            double dAngle;
            double dHRes;
            double dLines;
            double dVRes;
            Int32 inMode;
            Int32 inCorrection;
            string strProductName;
            string strMesh;
            double dPointLimit;
            _SimpleNoiseParameterStruct NoiseParameters = new _SimpleNoiseParameterStruct();
            _SimpleJitterParameterStruct JitterParameters = new _SimpleJitterParameterStruct();
            UInt32 uiPriority;
            double dFormFactor;
            Int32 inPrintingMethod;
            Int32 inFMDotShape;
            Int32 inFMDotDrop;
            double dFMFreeSpace;
            Int32 inOptimizeSmallDotMode;
            double dOptimizeSmallDotBelow;

            // Entries are collected in a separate collection and assigned in one step, so the
            // bound list changes once per load.
            ObservableCollection<RasterListItem> TempList = new ObservableCollection<RasterListItem>();

            // Check for unused devices.
            string strUnusedDevices;
            string[] UnusedDevices = null;

            RegistryModuleLib.IGeneralSettings GeneralSettings = null;
            try
            {
                // GetUnusedDevices is reached by casting the general settings object to
                // ICAMSettings, and the comma-separated result is split into names.
                ArionGlobals.DllGetArionRegistry(ref GeneralSettings, false);

                (GeneralSettings as RegistryModuleLib.ICAMSettings).GetUnusedDevices(out strUnusedDevices);

                // Split keeps empty parts, so an empty string yields one empty name.
                UnusedDevices = strUnusedDevices.Split(',');
            }
            finally
            {
                // Released only if it was actually obtained.
                if (GeneralSettings != null)
                {
                    Marshal.ReleaseComObject(GeneralSettings);
                }
            }

            for (uint uiIndex = 0; uiIndex < uiNrofRasters; uiIndex++)
            {
                // Each entry is read by index. Unless show-all is on, the mesh filter that follows
                // also parses the returned mesh string as a number and compares it with m_uiMesh.
                DBRasterList.GetRasterDetails
                (
                    m_strDeviceName,
                    strSelectedMesh,
                    uiIndex,
                    out dAngle,
                    out dLines,
                    out dHRes,
                    out dVRes,
                    out dFormFactor,
                    out inMode,
                    out inCorrection,
                    out strMesh,
                    out strProductName,
                    out dPointLimit,
                    out NoiseParameters,
                    out JitterParameters,
                    out uiPriority,
                    out inPrintingMethod,
                    out inFMDotShape,
                    out inFMDotDrop,
                    out dFMFreeSpace,
                    out inOptimizeSmallDotMode,
                    out dOptimizeSmallDotBelow
                );

                // Filter entries from other meshes.
                if (ShowAllRasterData || (Convert.ToUInt32(strMesh) == m_uiMesh))
                {
                    // Filter unused devices.
                    bool IsUsedDevice = true;
                    // The check compares the active device name, not the entry's product name, so
                    // it gives the same answer for every entry: either all entries pass or none is
                    // added.
                    for (uint i = 0; i < UnusedDevices.Length; i++)
                    {
                        if (UnusedDevices[i] == m_strDeviceName)
                        {
                            IsUsedDevice = false;
                            break;
                        }
                    }

                    if (IsUsedDevice)
                    {
                        // Items are built with the IsMetric value from before this load, because
                        // the unit mode is read only after the loop.
                        RasterListItem NewItem = new RasterListItem(IsMetric);
                        NewItem.Angle = dAngle;
                        NewItem.Correction = inCorrection;
                        NewItem.CorrectionString = StringUtils.GetStringFromRasterCorrection((_ERasterCorr)inCorrection);
                        // DeviceName is taken from the stored product name, which DoRemove later
                        // passes back as the device key.
                        NewItem.DeviceName = strProductName;
                        NewItem.FMDotDrop = inFMDotDrop;
                        NewItem.FMDotDropString = StringUtils.GetStringFromRasterFMDotDrop((_EFMDotDrop)inFMDotDrop);
                        NewItem.FMDotFreeSpace = dFMFreeSpace;
                        NewItem.FMDotShape = inFMDotShape;
                        NewItem.FMDotShapeString = StringUtils.GetStringFromRasterFMDotShape((_EFMDotShape)inFMDotShape);
                        NewItem.FormFactor = dFormFactor;
                        NewItem.HRes = dHRes;
                        // Jitter values are turned back into percentages with 100/4095, rounding
                        // away from zero: 614 gives 14.99, shown as 15, and 1024 gives 25.01,
                        // shown as 25.
                        NewItem.JitterFadeOutBegin = (UInt32)Math.Round((JitterParameters.usFadeOutDotSizeBegin * 100) / (double)4095, MidpointRounding.AwayFromZero);
                        NewItem.JitterFadeOutEnd = (UInt32)Math.Round((JitterParameters.usFadeOutDotSizeEnd * 100) / (double)4095, MidpointRounding.AwayFromZero);
                        // The range is not stored but derived from the stored ends: (1024 - 614) *
                        // 100 / 4095 = 10.01, rounded to 10.
                        NewItem.JitterFadeOutRange = (UInt32)Math.Round((JitterParameters.usFadeOutDotSizeEnd - JitterParameters.usFadeOutDotSizeBegin) * 100 / (double)4095, MidpointRounding.AwayFromZero);
                        NewItem.JitterIntensity = JitterParameters.uiIntensityPercent;
                        NewItem.Lines = dLines;
                        // The mesh string is parsed again, this time as Int32, for the item.
                        NewItem.Mesh = Convert.ToInt32(strMesh);
                        NewItem.IsMeshAllowed = IsMeshAllowed;
                        NewItem.Mode = inMode;
                        NewItem.ModeString = StringUtils.GetStringFromRasterMode((_ERasterMode)inMode);
                        NewItem.NoiseIntensity = NoiseParameters.uiIntensity;
                        NewItem.NoiseMaxShading = NoiseParameters.usMaxShading;
                        NewItem.NoiseMinShading = NoiseParameters.usMinShading;
                        NewItem.PointLimit = dPointLimit;
                        NewItem.PrintingMethod = inPrintingMethod;
                        NewItem.PrintingMethodString = StringUtils.GetStringFromPrintingMethod((_EPrintingMethod)inPrintingMethod);
                        NewItem.Priority = uiPriority;
                        NewItem.PriorityString = StringUtils.GetStringFromPriority(uiPriority);
                        NewItem.UseJitter = Convert.ToBoolean(JitterParameters.boUseJitter);
                        NewItem.UseNoise = Convert.ToBoolean(NoiseParameters.boUseNoise);
                        NewItem.VRes = dVRes;
                        NewItem.OptimizeSmallDotMode = inOptimizeSmallDotMode;
                        NewItem.OptimizeSmallDotBelow = dOptimizeSmallDotBelow;
                        NewItem.OptimizeSmallDotModeString = StringUtils.GetStringFromOptimizeDotDotMode((_EOptimizeDotMode)inOptimizeSmallDotMode);

                        TempList.Add(NewItem);
                    }
                }
            }

            // Update list.
            RasterList = TempList;

            // Sorting is requested with a null item once the new collection has been assigned.
            if (SortListEvent != null)
            {
                SortListEvent(this, null);
            }
            // These flags read m_RasterList on demand, so they are notified only after the new
            // collection has been assigned.
            OnPropertyChanged("ShowFormFactors");
            OnPropertyChanged("ShowFMParameters");
            OnPropertyChanged("ShowJitterParams");
            OnPropertyChanged("ShowNoiseParams");
            OnPropertyChanged("ShowXMNoiseJitter");
            OnPropertyChanged("ShowSmallDotOptimization");
            OnPropertyChanged("IsMeshAllowed");
            OnPropertyChanged("AreRastersAvailable");

            // We use LUT Mode from DEVICE, not LUT Mode from Raster.
            IUnitManager UnitManager = null;
            // The unit manager is fetched on each load, asked for the current unit mode and its
            // unit text, and released right after.
            ArionGlobals.DllGetUnitMgr(ref UnitManager, false);

            _EUnitMode UnitMode;
            UnitManager.GetUnitMode(out UnitMode);
            UnitManager.GetLpCMUnitText(UnitMode, out m_strLpCMText, Convert.ToSByte(1));
            Marshal.ReleaseComObject(UnitManager);

            UnitManager = null;

            // Updates IsMetric for bindings and for the items built by the next load.
            // LpCMDescription is re-raised because m_strLpCMText has just changed.
            m_boIsMetric = (UnitMode == _EUnitMode.UnitMode_Metric);
            OnPropertyChanged("IsMetric");
            OnPropertyChanged("LpCMDescription");
        }

    }
}
