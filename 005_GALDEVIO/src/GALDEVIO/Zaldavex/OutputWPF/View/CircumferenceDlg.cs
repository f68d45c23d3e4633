/*
 * Provides a view model for a retainer's list of named circumference values, backed by a
 * DeviceSettingsVM that owns the stored entries. The constructor first reads the allowed
 * circumference range for the current retainer number, then pulls a fresh list from the device
 * settings. Add and modify open ModifyCircumferenceDlg with that range, write the result back
 * through the device settings, reload the list, raise SortListEvent and reselect the entry whose
 * values match. Remove asks for confirmation before deleting each selected entry, and import
 * reloads afterwards. CircumferenceItem holds a name and a circumference with change notification,
 * a copy constructor and a value comparison.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// VM for circumference list.
    /// </summary>
	public class CircumferenceListVM : ViewModelBase
    {
        /// <summary>
        /// Holds the stored entries and retainer settings; this class only keeps a copy of the
        /// list, which it reloads after every change.
        /// </summary>
        private DeviceSettingsVM m_DeviceSettingsVM = null;

        /// <summary>
        /// Replaced as a whole by LoadList instead of being edited in place, so the property
        /// setter's notifications reach the view.
        /// </summary>
        private ObservableCollection<CircumferenceItem> m_CircumferenceList;
        /// <summary>
        /// Its count drives IsAnythingSelected and IsOneItemSelected, but adding to or removing
        /// from it raises nothing here, so OnItemListUpdated must be called after its contents
        /// change.
        /// </summary>
        private ObservableCollection<CircumferenceItem> m_SelectedItems;

        private CircumferenceItem m_SelectedItem = null;

        //circumference range for new retainer number
        private double m_dbMinCircum = 0;
        /// <summary>
        /// Passed unchanged to every ModifyCircumferenceDlg; set once by InitVars in the
        /// constructor.
        /// </summary>
        private double m_dbMaxCircum = 0;

        private ICommand m_AddCommand;
        private ICommand m_ModifyCommand;
        private ICommand m_RemoveCommand;
        private ICommand m_ImportCommand;
        private ICommand m_ExportCommand;
       
        private int m_inCurrentRetainerNr = -1;

        #region delegate
        public delegate void SortListHandler(object sender, CircumferenceItem u_SelectedItem);
        /// <summary>
        /// Raised with null after every reload, then again with the added or modified item, so
        /// handlers must accept a null item.
        /// </summary>
        public event SortListHandler SortListEvent;        
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="u_DeviceSettingsVM">device settings.</param>
        /// <param name="u_inCurrentRetainerNr">current retainer number.</param>
        public CircumferenceListVM(DeviceSettingsVM u_DeviceSettingsVM,
                                    int u_inCurrentRetainerNr)
        {
            m_DeviceSettingsVM = u_DeviceSettingsVM;
            m_inCurrentRetainerNr = u_inCurrentRetainerNr;

            m_CircumferenceList = new ObservableCollection<CircumferenceItem>();
            m_SelectedItems = new ObservableCollection<CircumferenceItem>();

            // InitVars must run first so the range is in place before any dialog can open;
            // LoadList then fills the list.
            InitVars();
            LoadList();
        }

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        /// <summary>
        /// Dispose unmanaged resources.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
        }

        /// <summary>
        /// Retainer circumference list.
        /// </summary>
        public ObservableCollection<CircumferenceItem> CircumferenceList
        {
            set
            {
                // Compares references; LoadList always builds a new collection, so every reload
                // raises both notifications.
                if (m_CircumferenceList != value)
                {
                    m_CircumferenceList = value;
                    OnPropertyChanged("CircumferenceList");
                    OnPropertyChanged("ValidCircumferencesAvailable");
                }
            }
            get { return m_CircumferenceList; }
        }

        /// <summary>
        /// Indicating if any item is selected in the list.
        /// </summary>
        public ObservableCollection<CircumferenceItem> SelectedItems
        {
            set
            {
                // No equality check, so assigning always re-evaluates both selection flags in the
                // view.
                m_SelectedItems = value;
                OnPropertyChanged("IsOneItemSelected");
                OnPropertyChanged("IsAnythingSelected");
            }
            get { return m_SelectedItems; }
        }

        /// <summary>
        /// Selected item.
        /// </summary>
        public CircumferenceItem SelectedItem
        {
            set
            {
                m_SelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
            get { return m_SelectedItem; }
        }

        /// <summary>
        /// Indicating if an item is selected.
        /// </summary>
        public Boolean IsAnythingSelected
        {
            get { return (SelectedItems.Count > 0); }
        }

        /// <summary>
        /// Indicating if one item is selected.
        /// </summary>
        public Boolean IsOneItemSelected
        {
            get { return (SelectedItems.Count == 1); }
        }

        /// <summary>
        /// Indicating if circumference range available.
        /// </summary>
        public Boolean ValidCircumferencesAvailable
        {
            // Only refreshed when the collection is replaced, since the CircumferenceList setter
            // is what notifies this name.
            get { return (CircumferenceList.Count > 0); }
        }

        /// <summary>
        /// Indicating if service access.
        /// </summary>
        public bool IsServiceAccess
        {
            // Read live from the device settings on each access, with no change notification from
            // this class.
            get { return (m_DeviceSettingsVM.IsServiceAccess); }
        }

        #region command
        /// <summary>
        /// Command for adding a new item.
        /// </summary>
        public ICommand AddCommand
        {
            get
            {
                if (m_AddCommand == null)
                {
                    // Created on first access; later reads return the same command.
                    m_AddCommand = new RelayCommand(DoAdd);
                }
                return m_AddCommand;
            }
        }

        /// <summary>
        /// Do add a new item to the list.
        /// </summary>
        private void DoAdd()
        {
            // A blank item is handed to the dialog as its starting data.
            CircumferenceItem ItemToAdd = new CircumferenceItem();
            
            var window = new ModifyCircumferenceDlg(m_DeviceSettingsVM, ItemToAdd, m_dbMinCircum, m_dbMaxCircum);
            bool? dialogResult = window.ShowDialog();

            // Both false and null (dialog closed without a result) skip storing anything.
            if ((dialogResult == true))
            {
                // Uses the dialog's CircumferenceData, not the object passed in, as the value to
                // store.
                ItemToAdd = window.CircumferenceData;

                m_DeviceSettingsVM.AddVariableRetainerCircumferenceItem(ItemToAdd, false);

                // Selection is cleared before the reload because the old entries belong to the
                // collection about to be replaced.
                SelectedItems.Clear();
                SelectedItem = null;
                LoadList();

                if (SortListEvent != null)
                {
                    SortListEvent(this, ItemToAdd);
                }

                // Reselects by value in the reloaded list; yields null if no entry matches and
                // throws if two entries share both name and circumference.
                SelectedItem = CircumferenceList.SingleOrDefault(x => x.EqualsTo(ItemToAdd));
            }
        }

        /// <summary>
        /// Command for modifying an item.
        /// </summary>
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

        /// <summary>
        /// Do modify the selected item in the list.
        /// </summary>
        private void DoModify()
        {
            // Works on a copy so a cancelled dialog leaves the listed entry untouched; expects at
            // least one selected entry, since index 0 of an empty collection throws.
            CircumferenceItem ItemToModify = new CircumferenceItem(SelectedItems[0]);

            var window = new ModifyCircumferenceDlg(m_DeviceSettingsVM, ItemToModify, m_dbMinCircum, m_dbMaxCircum);
            bool? dialogResult = window.ShowDialog();

            if ((dialogResult == true))
            {
                ItemToModify = window.CircumferenceData;

                // The store is updated only when an entry of the current list matches
                // SelectedItems[0] under ==; otherwise the dialog's result is not stored, but the
                // list is still reloaded.
                foreach (var item in CircumferenceList)
                {
                    if (item == SelectedItems[0])
                    {
                        // Passes both the existing entry and the edited copy so the device
                        // settings can locate and replace the old value.
                        m_DeviceSettingsVM.ModifyVariableRetainerCircumferenceItem(SelectedItems[0], ItemToModify);
                        break;
                    }
                }

                // done, once value is stored
                SelectedItems.Clear();
                SelectedItem = null;
                LoadList();

                if (SortListEvent != null)
                {
                    SortListEvent(this, ItemToModify);
                }

                SelectedItem = CircumferenceList.SingleOrDefault(x => x.EqualsTo(ItemToModify));
            }
        }

        /// <summary>
        /// Command for removing an item.
        /// </summary>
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
        /// Do remove the selected item in the list.
        /// </summary>
        private void DoRemove()
        {
            // Modal question; any answer other than yes ends the removal with nothing changed.
            ZaldavexTextMgr.ShowQuestionDialog(TextMgrLib.EQuestionNr.QuestionNr_DeleteEntry, ZaldavexTextMgr.EDialogButtons.DB_YESNO);
            if (ZaldavexTextMgr.GetResult() != (int)ZaldavexTextMgr.EDialogResult.DR_YES)
            {
                return;
            }

            if (m_SelectedItems.Count > 0)
            {
                // Each selected entry, from last to first, is removed from the device settings;
                // the selection collection itself is cleared afterwards.
                for (Int32 i = m_SelectedItems.Count - 1; i >= 0; i--)
                {
                    m_DeviceSettingsVM.RemoveVariableRetainerCircumferenceItem(m_SelectedItems[i]);
                }

                // done, once value is stored
                SelectedItems.Clear();
                SelectedItem = null;
                LoadList();

                if (SortListEvent != null)
                {
                    // SelectedItem was just set to null, so handlers receive null here, as after
                    // LoadList.
                    SortListEvent(this, SelectedItem);
                }
            }
        }

        /// <summary>
        /// Command for importing list.
        /// </summary>
        public ICommand ImportCommand
        {
            get
            {
                if (m_ImportCommand == null)
                {
                    m_ImportCommand = new RelayCommand(Import);
                }
                return m_ImportCommand;
            }
        }

        /// <summary>
        /// Import variable retainer circumference list.
        /// </summary>
        private void Import()
        {
            // Reloads so the view shows the imported entries; the selection is left as it was.
            m_DeviceSettingsVM.ImportVariableRetainerCircumferenceList();
            LoadList();
        }

        /// <summary>
        /// Command for exporting list.
        /// </summary>
        public ICommand ExportCommand
        {
            get
            {
                if (m_ExportCommand == null)
                {
                    m_ExportCommand = new RelayCommand(Export);
                }
                return m_ExportCommand;
            }
        }

        /// <summary>
        /// Export variable retainer circumference list.
        /// </summary>
        private void Export()
        {
            // Works from the stored list, so nothing is reloaded afterwards.
            m_DeviceSettingsVM.ExportVariableRetainerCircumferenceList();
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Method called on item list update.
        /// </summary>
        public void OnItemListUpdated()
        {
            // Call after the view changes SelectedItems, because that collection's own changes do
            // not notify these flags.
            OnPropertyChanged("IsOneItemSelected");
            OnPropertyChanged("IsAnythingSelected");
        }
        #endregion

        #region Private helpers
        /// <summary>
        /// Init vars.
        /// </summary>
        private void InitVars()
        {
            // If no settings exist for the retainer, the range falls back to 0 through 6000;
            // otherwise both bounds come from the retainer's settings.
            m_dbMinCircum = m_DeviceSettingsVM.GetRetainerSettings(m_inCurrentRetainerNr) != null ? m_DeviceSettingsVM.GetRetainerSettings(m_inCurrentRetainerNr).MinCircumference : 0;
            m_dbMaxCircum = m_DeviceSettingsVM.GetRetainerSettings(m_inCurrentRetainerNr) != null ? m_DeviceSettingsVM.GetRetainerSettings(m_inCurrentRetainerNr).MaxCircumference : 6000;
        }

		/// <summary>
		/// Load list.
		/// </summary>
		private void LoadList()
		{
			// This local shadows the property name, so the assignment below uses this. to reach
			// the setter.
			ObservableCollection<CircumferenceItem> CircumferenceList = new ObservableCollection<CircumferenceItem>();

            // reload item list from device settings
            m_DeviceSettingsVM.GetVariableRetainerCircumferenceList(ref CircumferenceList);
			// Going through the setter raises change notifications for the list and for
			// ValidCircumferencesAvailable.
			this.CircumferenceList = CircumferenceList;

            if (SortListEvent != null)
            {
                // Null marks a plain reload, with no item to highlight.
                SortListEvent(this, null);
            }
		}
        #endregion
    }

    /// <summary>
    /// VM for a circumference list item.
    /// </summary>
	public class CircumferenceItem : ViewModelBase
    {
        private String m_strName;
        private Double m_dbCircumference;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CircumferenceItem() { }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="u_strName">name.</param>
        /// <param name="u_dbCircumference">circumference.</param>
        public CircumferenceItem(String u_strName, Double u_dbCircumference)
	    {
            Name = u_strName;
            Circumference = u_dbCircumference;
	    }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="u_Other">other object.</param>
        public CircumferenceItem(CircumferenceItem u_Other)
        {
            // Copies only the name and the circumference; IsSelected starts false on the copy.
            Name = u_Other.Name;
            Circumference = u_Other.Circumference;
        }

        /// <summary>
        /// Equals operator.
        /// </summary>
        /// <param name="u_Other">other object.</param>
        public Boolean EqualsTo(CircumferenceItem u_Other)
        {
            // Compares the name as a string value and the circumference as an exact double, so
            // 1200.0 and 1200.0000001 count as different; IsSelected is ignored.
            if (Name != u_Other.Name ||
                Circumference != u_Other.Circumference)
                return false;          

            return true;
        }

        /// <summary>
        /// Name.
        /// </summary>
        public String Name
        {
            set
            {
                // Raises a notification only on an actual change, so setting the same name again
                // does nothing.
                if (m_strName != value)
                {
                    m_strName = value;
                    OnPropertyChanged("Name");
                }
            }
            get { return m_strName; }
        }

        /// <summary>
        /// Circumference.
        /// </summary>
        public Double Circumference
        {
            set
            {
                // Exact double comparison, as in EqualsTo; any tiny difference counts as a change
                // and raises the notification.
                if (m_dbCircumference != value)
                {
                    m_dbCircumference = value;
                    OnPropertyChanged("Circumference");
                }
            }
            get { return m_dbCircumference; }
        }
        
        /// <summary>
        /// Selected flag.
        /// </summary>
        public bool IsSelected
        { get; set; }

        /// <summary>
        /// Dispose managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
        }

        /// <summary>
        /// Dispose unmanaged resources.
        /// </summary>
        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
