/*
 * Shows a dialog for choosing, adding and deleting named PDF import presets that are stored in a
 * settings object obtained through ArionGlobals.DllGetArionRegistry. Each operation fetches its
 * own settings object and releases it with ReleaseComObject. The constructor reads every listed
 * preset into a PDFPresetParams that is bound to the combo box, and every selection change records
 * the chosen preset as current. Adding a preset swaps the combo for a text box; OK, Return or Tab
 * confirm the name, and Cancel or Escape drop it. PDFPresetParams holds one preset's values for
 * binding.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using GALDEVIO.ModernUI.Windows.Controls;
using RegistryModuleLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using TextMgrLib;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary> Interaktionslogik für PDFPresetDlg.xaml </summary>
    public partial class PDFPresetDlg : ModernDialog
    {
        /// <summary>
        /// Filled before InitializeComponent and used as the combo's ItemsSource, so each combo
        /// index is also an index into this list.
        /// </summary>
        public ObservableCollection<PDFPresetParams> PDFPresets;

        public PDFPresetDlg(string u_strCurrentPreset, string[] u_astrPresets, CAMInterOpLib._EPDFLicenseMode u_ePDFLicMode)
            : base(MessageBoxButton.OKCancel)
        {
            // With no default or cancel button, Enter and Escape in the name text box reach
            // NewPreset_Text_PreviewKeyDown instead of pressing a dialog button; OnOK and OnCancel
            // call Close themselves.
            OkButton.IsDefault = false; CancelButton.IsCancel = false;
            m_boCloseWindowAfterOK_Cancel = false;

            // Stays 0 if u_strCurrentPreset is not in the list, so the first preset is then
            // selected.
            int iCurPreset = 0;

            IGeneralSettings zaldavexReg = null;
            try
            {
                ArionGlobals.DllGetArionRegistry(ref zaldavexReg, false);
                PDFPresets = new ObservableCollection<PDFPresetParams>();
                // The preset at index 0 is built with u_boDefault true; it cannot be deleted and
                // cannot change the layer-conversion option.
                for (int i= 0; i<u_astrPresets.Length; i++)
                {
                    zaldavexReg.GetPDFImportPreset(u_astrPresets[i],
                        out _SimplePDFPresetParams reg_data);

                    // Exact, case-sensitive match; if a name appears twice, the later index wins.
                    if (u_astrPresets[i] == u_strCurrentPreset)
                        iCurPreset = i;

                    PDFPresets.Add(new PDFPresetParams(u_astrPresets[i], 
                        reg_data, i==0, u_ePDFLicMode));
                }
            }
            finally
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(zaldavexReg);
            }

            InitializeComponent();
            Preset_Combo.ItemsSource = PDFPresets;
            // Setting the index raises Preset_Combo_SelectionChanged, which writes this preset
            // back to the registry as the current one.
            Preset_Combo.SelectedIndex = iCurPreset;
        }

        protected override void OnOK()
        {
            // A visible text box means a new name is being entered, so OK commits that name and
            // keeps the dialog open.
            if (NewPreset_Text.Visibility == Visibility.Visible)
            {
                m_boCloseWindowAfterOK_Cancel = false;

                NewPresetNameEntered(NewPreset_Text.Text);
                NewPreset_Text.Visibility = Visibility.Collapsed;
                Preset_Combo.Visibility = Visibility.Visible;
            }
            else
            {
                DialogResult = true;
                Close();
            }
        }

        protected override void OnCancel()
        {
            // In name-entry mode, Cancel throws away the typed name and shows the combo again
            // without closing.
            if (NewPreset_Text.Visibility == Visibility.Visible)
            {
                m_boCloseWindowAfterOK_Cancel = false;

                NewPreset_Text.Visibility = Visibility.Collapsed;
                Preset_Combo.Visibility = Visibility.Visible;
            }
            else
            {
                DialogResult = false;
                Close();
            }
        }

        private void SelectProfileFile_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The chooser starts from the selected preset's current profile file and offers
                // ICC profile extensions.
                var dlg = new SelectFileDialog(PDFPresets[Preset_Combo.SelectedIndex].ProfileFile,
                    new[] { "*.icm;*.icc" }, true, false, false, false, false, 0,
                    CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF, FileSelectOptions.None, true, false);

                // Assigning ProfileFile raises change notifications, so the bound file name
                // display updates.
                if (dlg.ShowDialog() == true)
                    PDFPresets[Preset_Combo.SelectedIndex].ProfileFile = dlg.SelectedFile;
            }
            catch(Exception ex)
            {
                // Errors are shown in a dialog and are not passed on to the caller.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        private void AddPreset_Button_Click(object sender, RoutedEventArgs e)
        {
            // The combo stays hidden until the name is confirmed or dropped through OnOK, OnCancel
            // or the text box key handler.
            Preset_Combo.Visibility = Visibility.Collapsed;
            NewPreset_Text.Visibility = Visibility.Visible;
            NewPreset_Text.Focus();
        }

        private void DeletePreset_Button_Click(object sender, RoutedEventArgs e)
        {
            IGeneralSettings zaldavexReg = null;
            try
            {
                int iPresetIdx = Preset_Combo.SelectedIndex;
                // Index 0 is the default preset and is never deleted.
                if (iPresetIdx == 0)
                    return;

                ArionGlobals.DllGetArionRegistry(ref zaldavexReg, false);
                zaldavexReg.DeletePDFImportPreset(PDFPresets[Preset_Combo.SelectedIndex].Name);
                // The selection moves to the previous entry before removal. For example, deleting
                // index 3 selects index 2 first, which also makes that preset current in the
                // registry through SelectionChanged, and only then removes index 3.
                Preset_Combo.SelectedIndex = iPresetIdx - 1;
                PDFPresets.RemoveAt(iPresetIdx);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
            finally
            {
                if (zaldavexReg != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(zaldavexReg);
                }
            }
        }

        /// <summary>
        /// Escape closes name entry without a change. Return and Tab commit the name. Marking the
        /// key handled stops Tab from moving focus away.
        /// </summary>
        private void NewPreset_Text_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if(e.Key == Key.Escape)
            {
                NewPreset_Text.Visibility = Visibility.Collapsed;
                Preset_Combo.Visibility = Visibility.Visible;
                e.Handled = true;
            }
            if(e.Key == Key.Return || e.Key == Key.Tab)
            {
                NewPresetNameEntered(NewPreset_Text.Text);
                e.Handled = true;
            }
        }

        private void Preset_Combo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            IGeneralSettings zaldavexReg = null;
            try
            {
                // Without the list there is nothing to record as current, so the registry is left
                // alone.
                if (PDFPresets == null)
                    return;

                ArionGlobals.DllGetArionRegistry(ref zaldavexReg, false);
                zaldavexReg.SetPDFCurrentImportPreset(PDFPresets[Preset_Combo.SelectedIndex].Name);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
            finally
            {
                if (zaldavexReg != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(zaldavexReg);
                }
            }
        }

        void NewPresetNameEntered(string strNewName)
        {
            try
            {
                int iExists = -1;
                // Names are compared case-insensitively, so "Print" and "print" count as the same
                // preset.
                for(int i=0; i<PDFPresets.Count; i++)
                {
                    if(PDFPresets[i].Name.ToLower() == strNewName.ToLower())
                    {
                        iExists = i;
                        break;
                    }
                }

                // An empty or existing name creates nothing. An existing name is selected instead,
                // which makes it current through SelectionChanged.
                if(iExists >= 0 || string.IsNullOrEmpty(strNewName))
                {
                    if(iExists>= 0 && iExists != Preset_Combo.SelectedIndex)
                        Preset_Combo.SelectedIndex = iExists;

                    NewPreset_Text.Visibility = Visibility.Collapsed;
                    Preset_Combo.Visibility = Visibility.Visible;
                    return;
                }

                IGeneralSettings zaldavexReg = null;
                try
                {
                    ArionGlobals.DllGetArionRegistry(ref zaldavexReg, false);
                    // The new preset's stored values are copied from the registry entry of the
                    // preset that is selected now, saved under the new name, and marked current.
                    zaldavexReg.GetPDFImportPreset(PDFPresets[Preset_Combo.SelectedIndex].Name, out
                        _SimplePDFPresetParams reg_data);
                    zaldavexReg.SetPDFImportPreset(strNewName, reg_data);
                    zaldavexReg.SetPDFCurrentImportPreset(strNewName);
                }
                finally
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(zaldavexReg);
                }

                // The list entry is cloned from the selected entry's in-memory values. IsDefault
                // stays false because the copy constructor does not set it.
                PDFPresets.Add(new PDFPresetParams(strNewName, PDFPresets[Preset_Combo.SelectedIndex]));
                // Selecting the appended entry fires SelectionChanged, which sets it as current
                // again.
                Preset_Combo.SelectedIndex = PDFPresets.Count -1;
            }
            catch (Exception ex)
            {
                // Whether it succeeds or fails, name entry ends below, so the combo comes back.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }

            NewPreset_Text.Visibility = Visibility.Collapsed;
            Preset_Combo.Visibility = Visibility.Visible;
        }
    }

    /// <summary>
    /// Holds one preset's values for data binding in the dialog. Only ProfileFile and
    /// ProfileFileName raise PropertyChanged.
    /// </summary>
    public class PDFPresetParams : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the handler first, so a subscriber removed on another thread between check and
        /// call cannot cause a null call.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Calls are compiled only in DEBUG builds. In this class ThrowOnInvalidPropertyName is
        /// never set, so an unknown name only builds the message unless a subclass overrides the
        /// getter.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        [System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (System.ComponentModel.TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;

                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

        public PDFPresetParams() //set defaults
        {
            IsDefault = false;

            // The order fixes what each index means: 0 is none, 1 is any, and from 2 on a specific
            // version string that is matched against the stored bstrPDFXVersion.
            PDFXCheckVersions = new[]{
                ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_None),
                ZaldavexTextMgr.GetSingleText(ETextNr.TextNr_Any),
                "PDF/X-3:2002", "PDF/X-3:2003", "PDF/X-4" };
            CurSelPDFXCheck = 0;
        }

        private string m_strProfileFile;

        /// <summary>
        /// Copies the editable values but not IsDefault. PDFXCheckVersions is rebuilt by this().
        /// </summary>
        public PDFPresetParams(string u_strName, PDFPresetParams u_refOther)
            : this()
        {
            Name = u_strName;
            ImportRes = u_refOther.ImportRes;
            IsConvertCheckPossible = u_refOther.IsConvertCheckPossible;
            ConvertToLyr = u_refOther.ConvertToLyr;
            Invert = u_refOther.Invert;
            AssignProfile = u_refOther.AssignProfile;
            ProfileFile = u_refOther.ProfileFile;
            CurSelPDFXCheck= u_refOther.CurSelPDFXCheck;
        }

        public PDFPresetParams(string u_strPresetName, _SimplePDFPresetParams u_structPreset, bool u_boDefault, CAMInterOpLib._EPDFLicenseMode u_ePDFLicMode)
            : this()
        {
            IsDefault = u_boDefault;
            Name = u_strPresetName;
            ImportRes = u_structPreset.dbImportRes;
            // OnlyImport forces true; ImportAndOnfly keeps the stored flag; any other mode gives
            // false. For example, a stored true under NoPDF yields false.
            ConvertToLyr = (Convert.ToBoolean(u_structPreset.boCAMConvertToLyr) &&
                                u_ePDFLicMode == CAMInterOpLib._EPDFLicenseMode.PDFLicenceMode_ImportAndOnfly) ||
                                u_ePDFLicMode == CAMInterOpLib._EPDFLicenseMode.PDFLicenceMode_OnlyImport;

                                
            // The option is editable only in ImportAndOnfly mode and never for the default preset.
            IsConvertCheckPossible = u_ePDFLicMode == CAMInterOpLib._EPDFLicenseMode.PDFLicenceMode_ImportAndOnfly && !u_boDefault;
            Invert = Convert.ToBoolean(u_structPreset.boInvert);
            AssignProfile = Convert.ToBoolean(u_structPreset.boCalibrated);
            ProfileFile = u_structPreset.bstrProfileFile;

            // A stored value of 0 maps to none and CheckPDFX_Any maps to 1. Otherwise the version
            // string is searched, and if it is not found CurSelPDFXCheck keeps the 0 set by
            // this().
            if ((int)u_structPreset.eCheckPDFX == 0)
                CurSelPDFXCheck = 0;
            else if (u_structPreset.eCheckPDFX == _ECheckPDFX.CheckPDFX_Any)
                CurSelPDFXCheck = 1;
            else
                for (int i = 2; i < PDFXCheckVersions.Length; i++)
                {
                    if (PDFXCheckVersions[i] == u_structPreset.bstrPDFXVersion)
                        CurSelPDFXCheck = i;
                }
        }

        public bool IsDefault { get; private set; }

        public string Name { get; private set; }

		public double ImportRes { get; set; }

        public bool IsConvertCheckPossible { get; private set; }
        public bool ConvertToLyr { get; set; }

        public bool Invert { get; set; }

        public bool AssignProfile { get; set; }

        public string ProfileFile
        {
            get
            {
                return m_strProfileFile;
            }
            set
            {
                // Notifies only on a real change. ProfileFileName is derived from the path, so
                // "profiles\sRGB.icc" gives "sRGB".
                if(value != m_strProfileFile)
                {
                    m_strProfileFile = value;
                    OnPropertyChanged("ProfileFile");

                    ProfileFileName = System.IO.Path.GetFileNameWithoutExtension(m_strProfileFile);
                    OnPropertyChanged("ProfileFileName");
                }
            }
        }

        public string ProfileFileName { get; private set; }

        /// <summary>
        /// Index into PDFXCheckVersions, using the meanings set in the parameterless constructor.
        /// </summary>
        public int CurSelPDFXCheck { get; set; }

        public string[] PDFXCheckVersions { get; private set; }
    }
}
