/*
 * View model for the retainer size dialog: it holds a list of RetainerSizeItem copied from
 * DeviceSettingsVM, the current selection and the commands that change the list. Add, modify,
 * remove and import pass changes to DeviceSettingsVM and then reload, and each reload replaces
 * RetainerSizeList with a new collection. Every reload raises SortListEvent with null so the
 * dialog can reapply its sort. Add and modify then raise it again with the edited item, so it can
 * be scrolled into view, and select the matching entry by value. Width and print-length limits are
 * read once, at construction, and passed to the edit dialog.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows;

using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using TextMgrLib;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	#region public class RetainerSizesVM : ViewModelBase
	/// <summary>
	/// VM for RetainerSizesList
	/// </summary>
	public class RetainerSizesVM : ViewModelBase
	{
		#region private members
		private DeviceSettingsVM m_DeviceSettingsVM;

		private ObservableCollection<RetainerSizeItem> m_RetainerSizeList = new ObservableCollection<RetainerSizeItem>();

		/// <summary>
		/// Limits filled by InitVars and passed unchanged to every ModifyRetainerSizeDlg; they are
		/// not re-read after Import.
		/// </summary>
		private double m_dbMaxVarRetainerWidth;
		private double m_dbMinPrintLength;
		private double m_dbMaxPrintLength;

		/// <summary>
		/// Retainer number used only to look up the maximum width; -1 is the value when the dialog
		/// gets none.
		/// </summary>
		private int m_inRetainerNr = -1;
		#endregion private members

		#region constructor
		public RetainerSizesVM(DeviceSettingsVM u_DeviceSettingsVM, int u_inRetainerNr)
			: base()
		{
			m_DeviceSettingsVM = u_DeviceSettingsVM;
			m_inRetainerNr = u_inRetainerNr;
			InitVars();

			LoadList();
		}
		#endregion constructor

		#region public overrides
		protected override void DisposeManagedResources()
		{

		}

		protected override void DisposeUnmanagedResources()
		{

		}

		/// <summary>
		/// ValidRetainerSizesAvailable depends on the list's count, so it is raised together with
		/// the list itself.
		/// </summary>
		public ObservableCollection<RetainerSizeItem> RetainerSizeList
		{
			get
			{
				return m_RetainerSizeList;
			}
			set
			{
				if (m_RetainerSizeList != value)
				{
					m_RetainerSizeList = value;
					OnPropertyChanged("RetainerSizeList");
					OnPropertyChanged("ValidRetainerSizesAvailable");
				}
			}
		}
		#endregion public overrides
		
		private ObservableCollection<RetainerSizeItem> m_SelectedItems = new ObservableCollection<RetainerSizeItem>();
		/// <summary>
		/// The setter raises the count-based flags, but adding or removing items does not, so
		/// callers invoke OnItemListUpdated afterwards.
		/// </summary>
		public ObservableCollection<RetainerSizeItem> SelectedItems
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

		private RetainerSizeItem m_SelectedItem;
		public RetainerSizeItem SelectedItem
		{
			get
			{
				return m_SelectedItem;
			}
			set
			{
				m_SelectedItem = value;
				OnPropertyChanged("SelectedItem");
			}
		}

        public bool IsAnythingSelected
		{
			get
			{
				return SelectedItems.Count > 0;
			}
		}
        
        public bool IsOneItemSelected
        {
            get
            {
                return SelectedItems.Count == 1;
            }
        }
        
        public bool ValidRetainerSizesAvailable
        {
            get
            {
                return RetainerSizeList.Count > 0;
            }
        }
        
        public bool  IsServiceAccess
        {
            get { return m_DeviceSettingsVM.IsServiceAccess; }
        }
		#region commands
		private ICommand m_AddCommand;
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
		/// Edits a new empty item; only a result of true counts as confirmed, so null and false
		/// both leave the list unchanged.
		/// </summary>
		void DoAdd()
		{
			RetainerSizeItem ItemToAdd = new RetainerSizeItem();

			ModifyRetainerSizeDlg dlg = new ModifyRetainerSizeDlg(m_DeviceSettingsVM, ItemToAdd, m_dbMaxVarRetainerWidth, m_dbMinPrintLength, m_dbMaxPrintLength);
			bool? bModResult = dlg.ShowDialog();
			if (bModResult.HasValue == true && bModResult.Value == true)
			{
				ItemToAdd = dlg.RetainerData;
				m_DeviceSettingsVM.AddVariableRetainerItem(ItemToAdd, false);
				SelectedItems.Clear(); //before the LoadList, since OnItemListUpdated was called (cause OnPropertyChanged("IsAnythingSelected"))
				SelectedItem = null;

				LoadList(); //will be requested from the ListView

				if (SortListEvent != null)
					SortListEvent(this, ItemToAdd);

				// Finds the reloaded entry by value via EqualsTo: null if none matches, and
				// SingleOrDefault throws if more than one list entry equals the new item.
				SelectedItem = RetainerSizeList.Where(x => x.EqualsTo(ItemToAdd)).SingleOrDefault();
			}
		}

		#region command modify
		private ICommand m_ModifyCommand;
		public ICommand ModifyCommand
		{
			get
			{
				if (m_ModifyCommand == null)
					m_ModifyCommand = new RelayCommand(DoModify);
				return m_ModifyCommand;
			}
		}

		void DoModify()
		{
			// Edits a copy of the first selected item, so a cancelled dialog leaves the list entry
			// untouched; at least one item must be selected.
			RetainerSizeItem ItemToModify = new RetainerSizeItem(SelectedItems[0]);
			
			ModifyRetainerSizeDlg dlg = new ModifyRetainerSizeDlg(m_DeviceSettingsVM, ItemToModify, m_dbMaxVarRetainerWidth, m_dbMinPrintLength, m_dbMaxPrintLength);
			bool? bModResult = dlg.ShowDialog();
			if (bModResult.HasValue == true && bModResult.Value == true)
			{
				ItemToModify = dlg.RetainerData;

				// The change is stored only when the first selected item is still the same object
				// in the current list.
				foreach (RetainerSizeItem item in RetainerSizeList)
				{
					if (item == SelectedItems[0])
					{
						m_DeviceSettingsVM.ModifyVariableRetainerItem(SelectedItems[0], ItemToModify);
						break;
					}
				}

                SelectedItems.Clear(); //before the LoadList, since OnItemListUpdated was called (cause OnPropertyChanged("IsAnythingSelected"))
				SelectedItem = null;
				
				LoadList();

				if (SortListEvent != null)
					SortListEvent(this, ItemToModify);

                SelectedItem = RetainerSizeList.Where(x => x.EqualsTo(ItemToModify)).SingleOrDefault();
			}
		}
		#endregion command modify

		#region command delete
		private ICommand m_RemoveCommand;
		public ICommand RemoveCommand
		{
			get
			{
				if (m_RemoveCommand == null)
					m_RemoveCommand = new RelayCommand(DoRemove);
				return m_RemoveCommand;
			}
		}

		void DoRemove()
		{
			// Any answer other than Yes cancels the delete.
			ZaldavexTextMgr.ShowQuestionDialog(EQuestionNr.QuestionNr_DeleteEntry);

			if (ZaldavexTextMgr.GetResult() != (int)MessageBoxResult.Yes)
				return;

			if (m_SelectedItems.Count > 0)
			{
				// Removes each selected item from the device settings, last to first;
				// SelectedItems itself is left unchanged until the Clear below.
				for (int i = m_SelectedItems.Count - 1; i >= 0; i--)
					m_DeviceSettingsVM.RemoveVariableRetainerItem(m_SelectedItems[i]);
				SelectedItems.Clear(); //before the LoadList, since OnItemListUpdated was called (cause OnPropertyChanged("IsAnythingSelected"))
				SelectedItem = null;

				LoadList();
				if (SortListEvent != null)
					SortListEvent(this, SelectedItem);
			}
		}
		#endregion command delete

		#region command Import
		private ICommand m_ImportCommand;
		public ICommand ImportCommand
		{
			get
			{
				if (m_ImportCommand == null)
					m_ImportCommand = new RelayCommand(Import);
				return m_ImportCommand;
			}
		}

		/// <summary>
		/// Reloads after importing, which raises SortListEvent with null; the selection and the
		/// cached limits are not reset.
		/// </summary>
		void Import()
		{
			m_DeviceSettingsVM.ImportVariableRetainerList();

			LoadList();
		}
		#endregion command Import

		#region command Export
		private ICommand m_ExportCommand;
		public ICommand ExportCommand
		{
			get
			{
				if (m_ExportCommand == null)
					m_ExportCommand = new RelayCommand(Export);
				return m_ExportCommand;
			}
		}

		/// <summary>
		/// Export leaves the list unchanged, so no reload follows.
		/// </summary>
		void Export()
		{
			m_DeviceSettingsVM.ExportVariableRetainerList();
		}
		#endregion command Export
		#endregion

		#region public event handlers
		public delegate void SortListHandler(Object sender, RetainerSizeItem u_SelectedItem);
		public event SortListHandler SortListEvent;

		/// <summary>
		/// Raises the selection flags that depend on SelectedItems.Count, after the dialog has
		/// changed that collection directly.
		/// </summary>
		public void OnItemListUpdated()
		{
			OnPropertyChanged("IsOneItemSelected");
			OnPropertyChanged("IsAnythingSelected");

		}

		#endregion public event handlers

		#region private members
		void InitVars()
		{
			m_dbMaxVarRetainerWidth = m_DeviceSettingsVM.GetVariableRetainerMaxWidth(m_inRetainerNr);
			m_DeviceSettingsVM.GetVariableRetainerMinMaxPrintingLength(out m_dbMinPrintLength, out m_dbMaxPrintLength);
		}

		/// <summary>
		/// Fills a new collection each time, so the RetainerSizeList setter sees a different
		/// reference and notifies bindings.
		/// </summary>
		void LoadList()
		{
			ObservableCollection<RetainerSizeItem> Local = new ObservableCollection<RetainerSizeItem>();
			m_DeviceSettingsVM.GetVariableRetainerList(ref Local);
			RetainerSizeList = Local;

			if (SortListEvent != null)
				SortListEvent(this, null);
		}
		#endregion private members
	}
	#endregion public class RetainerSizesVM : ViewModelBase

	#region public class RetainerSizeItem : ViewModelBase
	/// <summary>
	/// Singe item of the RetainerSizeList
	/// </summary>
	public class RetainerSizeItem : ViewModelBase
	{
		#region private members
		private string m_strName;
		private double m_dbLeftWidth;
		private double m_dbRightWidth;
		private double m_dbPrintLength;
		private bool m_boEditablePrintLength;
		#endregion private members

		#region constructors
		public RetainerSizeItem()
		{
			IsDuringManipulation = false;
			LeftWidth			= 0.0;
			RightWidth			= 0.0;
			EditablePrintLength	= false;
			PrintLength = 0.0;
		}

		public RetainerSizeItem(string u_strName, double u_dbLeftWidth, double u_dbRightWidth, double u_dbPrintLength, bool u_boEditablePrintLength)
		{
			IsDuringManipulation	= false;
			Name					= u_strName;
			LeftWidth				= u_dbLeftWidth;
			RightWidth				= u_dbRightWidth;
			PrintLength				= u_dbPrintLength;
			EditablePrintLength		= u_boEditablePrintLength;
		}

		/// <summary>
		/// Copies the five value properties; IsSelected keeps its default of false.
		/// </summary>
		public RetainerSizeItem(RetainerSizeItem u_Other)
		{
			IsDuringManipulation	= false;
			Name					= u_Other.Name;
			LeftWidth				= u_Other.LeftWidth;
			RightWidth				= u_Other.RightWidth;
			PrintLength				= u_Other.PrintLength;
			EditablePrintLength		= u_Other.EditablePrintLength;
		}
		#endregion constructors

		/// <summary>
		/// Compares all five value properties, with exact equality for the doubles;
		/// IsDuringManipulation and IsSelected are ignored, and u_Other must not be null.
		/// </summary>
		public bool EqualsTo(RetainerSizeItem u_Other)
		{
			if (   this.Name != u_Other.Name
				|| this.LeftWidth != u_Other.LeftWidth
				|| this.RightWidth != u_Other.RightWidth
				|| this.PrintLength != u_Other.PrintLength
				|| this.EditablePrintLength != u_Other.EditablePrintLength)
				return false;
			else
				return true;
		}
		#region public properties
		public string Name
		{
			get
			{
				return m_strName;
			}
			set
			{
				if (m_strName != value)
				{
					m_strName = value;
					OnPropertyChanged("Name");
				}
			}
		}

		public double LeftWidth
		{
			get
			{
				return m_dbLeftWidth;
			}
			set
			{
				if (m_dbLeftWidth != value)
				{
					m_dbLeftWidth = value;
					OnPropertyChanged("LeftWidth");
				}
			}
		}

		public double RightWidth
		{
			get
			{
				return m_dbRightWidth;
			}
			set
			{
				if (m_dbRightWidth != value)
				{
					m_dbRightWidth = value;
					OnPropertyChanged("RightWidth");
				}
			}
		}

		public double PrintLength
		{
			get
			{
				return m_dbPrintLength;
			}
			set
			{
				if (m_dbPrintLength != value)
				{
					m_dbPrintLength = value;
					OnPropertyChanged("PrintLength");
				}
			}
		}

		public bool EditablePrintLength
		{
			get
			{
				return m_boEditablePrintLength;
			}
			set
			{
				if (m_boEditablePrintLength != value)
				{
					m_boEditablePrintLength = value;
					OnPropertyChanged("EditablePrintLength");
				}
			}
		}

		/// <summary>
		/// Plain auto-properties that, unlike the properties above, raise no change notification.
		/// </summary>
		public bool IsDuringManipulation { get; set; }

		public bool IsSelected { get; set; }
		#endregion public properties

		#region public overrides
		protected override void DisposeManagedResources()
		{

		}

		protected override void DisposeUnmanagedResources()
		{

		}
		#endregion public overrides
	}
	#endregion public class RetainerSizeItem : ViewModelBase
}
