/*
 * Lets the user pick one value from a list of circumference or screen-length entries held by an
 * output module, and edit that list in place. The constructor loads the list according to the
 * modify flag. The add, modify, remove and reset commands each write their change to the module
 * first and then reload the whole list from it, so DefinedValues is only a sorted view of the
 * module's enabled entries. SelectedValue follows the list view and uses -1 to mean nothing is
 * selected. OK copies it into the value returned by GetValue.
 */
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System.Windows.Forms;
using System.Windows.Media.Effects;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.WPFControlLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    public partial class ModifyCircumferenceListDlg : ModernDialog, INotifyPropertyChanged
    {
        #region members

        /// <summary>
        /// Value returned by GetValue. It holds the constructor's value and is replaced by
        /// SelectedValue only when OK is pressed, so it may become -1.
        /// </summary>
        private double m_dbCurrentValue;
        /// <summary>
        /// Bounds passed to the value-entry dialog in add and modify; this class does not check
        /// them itself.
        /// </summary>
        private double m_dbMinValue;
        private double m_dbMaxValue;
        /// <summary>
        /// Chooses which module list the dialog works on: circumference, screen length, or neither
        /// for ModifyFlag_Value.
        /// </summary>
        private EModifyFlag m_eModifyFlag;
        private ICAMOutputModule m_pOutputModule;
        /// <summary>
        /// Sorted enabled entries shown in the list. Each reload replaces it with a new collection
        /// rather than changing it in place.
        /// </summary>
        private ObservableCollection<double> m_DefinedValues = new ObservableCollection<double>();
        /// <summary>
        /// -1 here means no selection, as read by IsAnythingSelected.
        /// </summary>
        private double m_dbSelectedValue;
        /// <summary>
        /// Each command field is created on the first read of its property and then reused, so
        /// bindings always get the same instance.
        /// </summary>
        private ICommand m_AddCommand;
        private ICommand m_ModifyCommand;
        private ICommand m_RemoveCommand;
        private ICommand m_ResetCommand;

        #endregion

        #region frontend properties

        #region generic properties        

        public double GetValue()
        {
            // get current value
            return m_dbCurrentValue;
        }

        #endregion

        #endregion

        #region constructor / destructor

        /// <summary>
        /// Fields are set before InitializeComponent and the data context, so the bindings see the
        /// final state. The list is then filled for the chosen flag. If u_dbValue is not among the
        /// enabled entries, for example 150 in a list of 100 and 200, the selection is set to -1
        /// and the list view is deselected.
        /// </summary>
        public ModifyCircumferenceListDlg(ICAMOutputModule u_pOutputModule, double u_dbValue, double u_dbMin, double u_dbMax, EModifyFlag u_eModifyFlag)
        {
            m_pOutputModule = u_pOutputModule;
            m_dbCurrentValue = u_dbValue;
            m_eModifyFlag = u_eModifyFlag;
            m_dbMinValue = u_dbMin;
            m_dbMaxValue = u_dbMax;

            InitializeComponent();
            
            // set data context
            this.DataContext = this;

            // texts
            this.Button_Add.Content = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_Add);
            this.Button_Modify.Content = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_Modify);
            this.Button_Remove.Content = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_Remove);
            this.Button_Reset.Content = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_ResetToDefaults);

            // Any other flag leaves Title unchanged.
            switch (m_eModifyFlag)
            {
                case EModifyFlag.ModifyFlag_Circumference:
                    Title = OutputWPF.Resources.Strings.ModifyCircumference;
                    break;
                case EModifyFlag.ModifyFlag_ScreenLength:
                    Title = OutputWPF.Resources.Strings.ModifyScreenLength;
                    break;
                case EModifyFlag.ModifyFlag_Value:
                    Title = OutputWPF.Resources.Strings.ModifyValue;
                    break;
            }

            // setze gültige circumferences
            if (m_eModifyFlag == EModifyFlag.ModifyFlag_Circumference)
                GetCircumferencesFromOutputModule();
            else if (m_eModifyFlag == EModifyFlag.ModifyFlag_ScreenLength)
                GetScreenLengthsFromOutputModule();
            else
                GetOtherValues();

            // setze aktuell gültigen circumference
            if (DefinedValues.IndexOf(u_dbValue) == -1)
            {
                SelectedValue = -1;
                ListView_List.SelectedIndex = -1;
            }
            else
                SelectedValue = u_dbValue;
        }



        #endregion

        #region data bindings

        public ObservableCollection<double> DefinedValues
        {
            get { return m_DefinedValues; }
            set
            {
                // Compares by reference. Each reload builds a new collection, so it always raises
                // the change and rebinds the list.
                if (value != m_DefinedValues)
                {
                    m_DefinedValues = value;
                    OnPropertyChanged("DefinedValues");
                }
            }
        }

        public double SelectedValue
        {
            get
            {
                return m_dbSelectedValue;
            }

            set
            {
                // Uses exact double comparison, so setting the same value again raises nothing.
                // Each change also notifies IsAnythingSelected, which is derived from this field.
                if (value != m_dbSelectedValue)
                {
                    m_dbSelectedValue = value;
                    OnPropertyChanged("SelectedValue");

                    OnPropertyChanged("IsAnythingSelected");
                }
            }
        }

        public bool IsAnythingSelected
        {
            get
            {
                // Any value other than exactly -1 counts as a selection, including 0.
                if (m_dbSelectedValue != -1)
                    return true;
                return false;
            }
        }

        public ICommand AddCommand
        {
            get
            {
                if (m_AddCommand == null)
                    m_AddCommand = new RelayCommand(DoAdd);
                return m_AddCommand;
            }
        }
        /// <summary>
        /// Asks for a new value within the bounds. Unless the dialog is cancelled, it appends the
        /// value to the module list when no entry, enabled or not, already equals it exactly, then
        /// reloads and selects it. The duplicate check sees disabled entries, but the list shows
        /// only enabled ones. A value that matches a disabled entry is therefore not added, and the
        /// selection ends up cleared.
        /// </summary>
        private void DoAdd()
        {
            ModifyValueDbDlg dlg = new ModifyValueDbDlg(640, ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_mm), m_dbMinValue, m_dbMaxValue);
            if (dlg.ShowDialog() == true)
            {
                double dbNewValue = dlg.Value;
                bool boTheSame = false;

                if (m_eModifyFlag == EModifyFlag.ModifyFlag_Circumference)
                {          
                    uint ulCircumSize;
                    sbyte cDeviceCom;
                    m_pOutputModule.GetOutputCircumListSize(out ulCircumSize, out cDeviceCom);

                    for (uint ii = 0; ii < ulCircumSize; ii++)
                    {
                        double dbCircumference;
                        sbyte cEnabled;
                        m_pOutputModule.GetOutputCircumByNr(ii, out dbCircumference, out cEnabled);
                        if (dbCircumference == dbNewValue)
                        {
                            boTheSame = true;
                            break;
                        }
                    }

                    // The new value is written at index ulCircumSize, one past the last existing
                    // entry; with 3 entries it goes to index 3.
                    if (boTheSame == false)
                        m_pOutputModule.SetOutputCircumByNr(ulCircumSize, dbNewValue);

                    GetCircumferencesFromOutputModule();
                }
                else if (m_eModifyFlag == EModifyFlag.ModifyFlag_ScreenLength)
                {
                    uint ulLengthSize;
                    m_pOutputModule.GetOutputLengthListSize(out ulLengthSize);

                    for (uint ii = 0; ii < ulLengthSize; ii++)
                    {
                        double dbLength;
                        sbyte cEnabled;
                        m_pOutputModule.GetOutputLengthByNr(ii, out dbLength, out cEnabled);
                        if (dbLength == dbNewValue)
                        {
                            boTheSame = true;
                            break;
                        }
                    }

                    if (boTheSame == false)
                        m_pOutputModule.SetOutputLengthByNr(ulLengthSize, dbNewValue);

                    GetScreenLengthsFromOutputModule();
                }
                else
                {
                    GetOtherValues();
                }

                // IndexOf on a double uses exact equality. With a valid index, Math.Min leaves it
                // unchanged, so the just-added value becomes the selection.
                int iIndex = DefinedValues.IndexOf(dbNewValue);
                if (iIndex != -1)
                    SelectedValue = DefinedValues[Math.Min(iIndex, DefinedValues.Count - 1)];
                else
                {
                    SelectedValue = -1;
                    ListView_List.SelectedIndex = -1;
                }
            }
        }

        public ICommand ModifyCommand
        {
            get
            {
                if (m_ModifyCommand == null)
                    m_ModifyCommand = new RelayCommand(DoModify);
                return m_ModifyCommand;
            }
        }
        /// <summary>
        /// Replaces the selected value in the module list with the entered one. It finds the first
        /// entry equal to the old value and the first equal to the new value, then overwrites the
        /// old slot. If the new value already sat in another slot, that slot is removed so the
        /// value is not listed twice. Example: entries 100, 200, 300, with 200 selected and 300
        /// entered, give ulNrOld 1 and ulNrChanged 2. Index 1 becomes 300 and index 2 is removed,
        /// leaving 100, 300.
        /// </summary>
        private void DoModify()
        {
            // The old value is kept before the dialog opens, so the search uses the value that was
            // selected when editing began.
            double dbValue = SelectedValue;

            ModifyValueDbDlg dlg = new ModifyValueDbDlg(SelectedValue, ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_mm), m_dbMinValue, m_dbMaxValue);
            if (dlg.ShowDialog() == true)
            {
                double dbNewValue = dlg.Value;

                if (m_eModifyFlag == EModifyFlag.ModifyFlag_Circumference)
                {          
                    uint ulCircumSize;
                    sbyte cDeviceCom;
                    m_pOutputModule.GetOutputCircumListSize(out ulCircumSize, out cDeviceCom);

                    // uint.MaxValue marks not found for both searches.
                    uint ulNrOld = uint.MaxValue;
                    for (uint ii = 0; ii < ulCircumSize; ii++)
                    {
                        double dbCircumference;
                        sbyte cEnabled;
                        m_pOutputModule.GetOutputCircumByNr(ii, out dbCircumference, out cEnabled);
                        if (dbCircumference == dbValue)
                        {                   
                            ulNrOld = ii;
                            break;
                        }
                    }

                    uint ulNrChanged = uint.MaxValue;
                    for (ushort ii = 0; ii < ulCircumSize; ii++)
                    {
                        double dbCircumference;
                        sbyte cEnabled;
                        m_pOutputModule.GetOutputCircumByNr(ii, out dbCircumference, out cEnabled);
                        if (dbCircumference == dbNewValue)
                        {
                            ulNrChanged = ii;
                            break;
                        }
                    }

                    // Overwriting first means the removal, which may shift later indices, cannot
                    // move the slot being written.
                    if (ulNrOld != uint.MaxValue)
                        m_pOutputModule.SetOutputCircumByNr(ulNrOld, dbNewValue);

                    // When the new value equals the old one, both searches find the same slot, so
                    // nothing is removed.
                    if (ulNrChanged != uint.MaxValue && ulNrChanged != ulNrOld)
                        m_pOutputModule.RemoveOutputCircumByNr(ulNrChanged);

                    GetCircumferencesFromOutputModule();
                }
                else if (m_eModifyFlag == EModifyFlag.ModifyFlag_ScreenLength)
                {
                    uint ulLengthSize;
                    m_pOutputModule.GetOutputLengthListSize(out ulLengthSize);

                    // Runs the same two searches as for circumferences, this time on the
                    // screen-length list.
                    uint ulNrOld = uint.MaxValue;
                    for (uint ii = 0; ii < ulLengthSize; ii++)
                    {
                        double dbLength;
                        sbyte cEnabled;
                        m_pOutputModule.GetOutputLengthByNr(ii, out dbLength, out cEnabled);
                        if (dbLength == dbValue)
                        {                   
                            ulNrOld = ii;
                            break;
                        }
                    }

                    uint ulNrChanged = uint.MaxValue;
                    for (ushort ii = 0; ii < ulLengthSize; ii++)
                    {
                        double dbLength;
                        sbyte cEnabled;
                        m_pOutputModule.GetOutputLengthByNr(ii, out dbLength, out cEnabled);
                        if (dbLength == dbNewValue)
                        {
                            ulNrChanged = ii;
                            break;
                        }
                    }

                    if (ulNrOld != uint.MaxValue)
                        m_pOutputModule.SetOutputLengthByNr(ulNrOld, dbNewValue);

                    if (ulNrChanged != uint.MaxValue && ulNrChanged != ulNrOld)
                        m_pOutputModule.RemoveOutputLengthByNr(ulNrChanged);

                    GetScreenLengthsFromOutputModule();
                }
                else
                {
                    GetOtherValues();
                }

                // Selects the entered value if it is now among the enabled entries; otherwise
                // clears the selection.
                int iIndex = DefinedValues.IndexOf(dbNewValue);
                if (iIndex != -1)
                    SelectedValue = DefinedValues[Math.Min(iIndex, DefinedValues.Count - 1)];
                else
                {
                    SelectedValue = -1;
                    ListView_List.SelectedIndex = -1;
                }
            }
        }

        public ICommand RemoveCommand
        {
            get
            {
                if (m_RemoveCommand == null)
                    m_RemoveCommand = new RelayCommand(DoRemove);
                return m_RemoveCommand;
            }
        }
        /// <summary>
        /// After a yes answer, deletes every module entry equal to the selected value, enabled or
        /// not. It then reloads and selects the entry that moved into the removed one's position.
        /// </summary>
        private void DoRemove()
        {
            ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_DeleteEntry, (int)System.Windows.MessageBoxButton.YesNo);
            // Any answer other than Yes leaves everything unchanged.
            if (ZaldavexTextMgr.GetResult() != (int)System.Windows.Forms.DialogResult.Yes)
                return;

            // The position is taken before the reload, because it is needed afterwards to pick the
            // neighbour.
            int iIndex = DefinedValues.IndexOf(SelectedValue);

            if (m_eModifyFlag == EModifyFlag.ModifyFlag_Circumference)
            {          
                uint ulCircumSize;
                sbyte cDeviceCom;
                m_pOutputModule.GetOutputCircumListSize(out ulCircumSize, out cDeviceCom);

                // Walks from the last index down. Removing an entry then shifts only entries
                // already checked, so every match is reached. With 0 entries the loop starts at -1
                // and does not run.
                for (int ii = ((int)ulCircumSize) - 1; ii >= 0; ii--)
                {
                    double dbCircumference;
                    sbyte cEnabled;
                    m_pOutputModule.GetOutputCircumByNr((uint)ii, out dbCircumference, out cEnabled);
                    if (dbCircumference == SelectedValue)
                    {
                        m_pOutputModule.RemoveOutputCircumByNr((uint)ii);
                    }
                }

                GetCircumferencesFromOutputModule();
            }
            else if (m_eModifyFlag == EModifyFlag.ModifyFlag_ScreenLength)
            {
                uint ulLengthSize;
                m_pOutputModule.GetOutputLengthListSize(out ulLengthSize);

                for (int ii = ((int)ulLengthSize) - 1; ii >= 0; ii--)
                {
                    double dbLength;
                    sbyte cEnabled;
                    m_pOutputModule.GetOutputLengthByNr((uint)ii, out dbLength, out cEnabled);
                    if (dbLength == SelectedValue)
                    {
                        m_pOutputModule.RemoveOutputLengthByNr((uint)ii);
                    }
                }

                GetScreenLengthsFromOutputModule();
            }
            else
            {
                GetOtherValues();
            }

            // Example: 100, 200, 300 with 300 (index 2) removed leaves 100, 200, and Math.Min(2,
            // 1) selects 200. An emptied list, or a selection that was not in the list, clears the
            // selection.
            if (iIndex != -1 && DefinedValues.Count > 0)
                SelectedValue = DefinedValues[Math.Min(iIndex, DefinedValues.Count - 1)];
            else
            {
                SelectedValue = -1;
                ListView_List.SelectedIndex = -1;
            }
        }

        public ICommand ResetCommand
        {
            get
            {
                if (m_ResetCommand == null)
                    m_ResetCommand = new RelayCommand(DoReset);
                return m_ResetCommand;
            }
        }
        /// <summary>
        /// After a yes answer, asks the module to reset its list and reloads it. The selection is
        /// always cleared, since the previous value may be gone.
        /// </summary>
        private void DoReset()
        {
            ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_Reset_LoadDefaultValues, (int)System.Windows.MessageBoxButton.YesNo);
            if (ZaldavexTextMgr.GetResult() != (int)System.Windows.Forms.DialogResult.Yes)
                return;

            if (m_eModifyFlag == EModifyFlag.ModifyFlag_Circumference)
            {
                m_pOutputModule.ResetOutputCircum();

                GetCircumferencesFromOutputModule();
            }
            else if (m_eModifyFlag == EModifyFlag.ModifyFlag_ScreenLength)
            {
                m_pOutputModule.ResetOutputLength();

                GetScreenLengthsFromOutputModule();
            }
            else
            {
                GetOtherValues();
            }

            SelectedValue = -1;
            ListView_List.SelectedIndex = -1;
        }

        #endregion

        #region event handling

        /// <summary>
        /// Only a newly added item changes SelectedValue. A deselection with no added item keeps
        /// the last value.
        /// </summary>
        private void ListView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // check if new item was added
            if(e.AddedItems.Count > 0)
                SelectedValue = (double)e.AddedItems[0];
        }

        /// <summary>
        /// Rebuilds DefinedValues from the module. It reads every entry, keeps those whose enabled
        /// flag is non-zero, sorts them ascending and assigns a new collection, which raises
        /// DefinedValues. The device value returned with the count is not used here.
        /// </summary>
        private void GetCircumferencesFromOutputModule()
        {
            List<double> listUnsorted = new List<double>();
            ObservableCollection<double> listSorted = new ObservableCollection<double>();

            uint ulCircumSize;
            sbyte cDeviceCom;
            m_pOutputModule.GetOutputCircumListSize(out ulCircumSize, out cDeviceCom);
            for (uint ii = 0; ii < ulCircumSize; ii++)
            {
                double dbCircumference;
                sbyte cEnabled;
                m_pOutputModule.GetOutputCircumByNr(ii, out dbCircumference, out cEnabled);
                if (Convert.ToBoolean(cEnabled))
                {
                    listUnsorted.Add(dbCircumference);
                }
            }

            listUnsorted.Sort(delegate (double item1, double item2)
            { return (item1.CompareTo(item2)); });

            listUnsorted.ForEach(delegate (double item)
            {
                listSorted.Add(item);
            });

            DefinedValues = listSorted;
        }

        /// <summary>
        /// Works like GetCircumferencesFromOutputModule, but on the screen-length list, whose size
        /// call returns no device value.
        /// </summary>
        private void GetScreenLengthsFromOutputModule()
        {
            List<double> listUnsorted = new List<double>();
            ObservableCollection<double> listSorted = new ObservableCollection<double>();

            uint ulLengthSize;
            m_pOutputModule.GetOutputLengthListSize(out ulLengthSize);
            for (uint ii = 0; ii < ulLengthSize; ii++)
            {
                double dbLength;
                sbyte cEnabled;
                m_pOutputModule.GetOutputLengthByNr(ii, out dbLength, out cEnabled);
                if (Convert.ToBoolean(cEnabled))
                {
                    listUnsorted.Add(dbLength);
                }
            }

            listUnsorted.Sort(delegate (double item1, double item2)
            { return (item1.CompareTo(item2)); });

            listUnsorted.ForEach(delegate (double item)
            {
                listSorted.Add(item);
            });

            DefinedValues = listSorted;
        }

        private void GetOtherValues()
        {
        }

        #endregion

        #region button handling

        /// <summary>
        /// Copies the selection, possibly -1, into the value read by GetValue, then closes with a
        /// true result.
        /// </summary>
        private void OnOK(object sender, System.Windows.RoutedEventArgs e)
        {
            // transfer values
            m_dbCurrentValue = SelectedValue;

            DialogResult = true;
        }
        /// <summary>
        /// Leaves the constructor's value in place for GetValue.
        /// </summary>
        private void OnCancel(object sender, System.Windows.RoutedEventArgs e)
        {
            DialogResult = false;
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local, so a subscriber leaving between the null check and the
        /// call cannot cause a call on null.
        /// </summary>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                PropertyChangedEventArgs args = new PropertyChangedEventArgs(propertyName);
                handler(this, args);
            }
        }

        /// <summary>
        /// Calls to this method exist only in DEBUG builds. A name unknown to TypeDescriptor throws
        /// only when ThrowOnInvalidPropertyName is true.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                if (ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }

        /// <summary>
        /// The setter is private, so only this class can turn throwing on; derived classes may
        /// override the getter.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName
        {
            get;
            private set;
        }

        #endregion

    }
}
