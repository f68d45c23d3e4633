/*
 * Edits the arranger's engraving regions in a dialog. EngravingRegionsVM turns the Add, Modify,
 * Remove and Save commands into calls on EngravingRegionList, which holds copies of the arranger's
 * canvas regions. Each change builds a new list, removes all regions at the output module, adds
 * the new set in list order and replaces the observable collection, so the view model raises
 * RegionList and resets the selection afterwards. EngravingRegionItem wraps one _CCanvasRegion
 * value and exposes its fields as bindable properties, and saving flattens all regions into one
 * array of doubles.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CAMInterOpLib;
using TextMgrLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	#region public class EngravingRegionsVM : ViewModelBase
	/// <summary>
	/// VM of the engraving regions dialog (pattern of RetainerSizesVM): the positioning areas of
	/// the arranger, added, changed, removed and saved through the output module.
	/// </summary>
	public class EngravingRegionsVM : ViewModelBase
	{
		#region private members
		private ArrangerVM m_ArrangerVM;
		private DeviceSettingsVM m_DeviceSettingsVM;
		private bool m_boReadOnly;

		/// <summary>
		/// Set only by LoadList; the collection it exposes is swapped for a new one on every
		/// change, see Apply.
		/// </summary>
		private EngravingRegionList m_Regions;
		private ObservableCollection<EngravingRegionItem> m_SelectedItems = new ObservableCollection<EngravingRegionItem>();
		private EngravingRegionItem m_SelectedItem;
		#endregion private members

		#region constructor
		public EngravingRegionsVM(ArrangerVM u_ArrangerVM, DeviceSettingsVM u_DeviceSettingsVM, bool u_boReadOnly)
			: base()
		{
			m_ArrangerVM = u_ArrangerVM;
			m_DeviceSettingsVM = u_DeviceSettingsVM;
			m_boReadOnly = u_boReadOnly;

			// Reads the arranger's regions once; later edits go through EngravingRegionList and
			// the output module, not back into m_ArrangerVM.CanvasRegions.
			LoadList();
		}
		#endregion constructor

		#region public properties
		public ObservableCollection<EngravingRegionItem> RegionList
		{
			// Returns whatever collection the list holds at the moment, so bindings only see a
			// change once RegionList has been raised.
			get { return m_Regions.Regions; }
		}

		/// <summary>
		/// Filled by the dialog from the ListView; Remove needs one entry or more, Modify exactly one.
		/// </summary>
		public ObservableCollection<EngravingRegionItem> SelectedItems
		{
			get { return m_SelectedItems; }
			// Raises both selection flags for the Modify and Remove conditions; adding or removing
			// entries in the same collection raises nothing here, and OnItemListUpdated covers
			// that case.
			set
			{
				m_SelectedItems = value;
				OnPropertyChanged("IsOneItemSelected");
				OnPropertyChanged("IsAnythingSelected");
			}
		}

		public EngravingRegionItem SelectedItem
		{
			get { return m_SelectedItem; }
			set
			{
				m_SelectedItem = value;
				OnPropertyChanged("SelectedItem");
			}
		}

		public bool IsAnythingSelected
		{
			get { return SelectedItems.Count > 0; }
		}

		public bool IsOneItemSelected
		{
			get { return SelectedItems.Count == 1; }
		}

		public bool ValidRegionsAvailable
		{
			get { return RegionList.Count > 0; }
		}

		public bool IsReadOnly
		{
			get { return m_boReadOnly; }
		}
		#endregion public properties

		#region commands
		private ICommand m_AddCommand;
		public ICommand AddCommand
		{
			get
			{
				// Created on first access; nothing sets m_boReadOnly after the constructor, so
				// this condition stays fixed for the dialog.
				if (m_AddCommand == null)
					m_AddCommand = new RelayCommand(DoAdd, () => !m_boReadOnly);
				return m_AddCommand;
			}
		}

		void DoAdd()
		{
			EngravingRegionItem ItemToAdd = new EngravingRegionItem();
			ModifyEngravingRegionsDlg dlg = CreateModifyDlg(ItemToAdd, false);
			bool? bModResult = dlg.ShowDialog();
			// Only an explicit true result applies the region; false or null leaves the list
			// unchanged.
			if (bModResult.HasValue == true && bModResult.Value == true)
			{
				AddRegion(dlg.GetRegionData());
			}
		}

		private ICommand m_ModifyCommand;
		public ICommand ModifyCommand
		{
			get
			{
				if (m_ModifyCommand == null)
					m_ModifyCommand = new RelayCommand(DoModify, () => !m_boReadOnly && IsOneItemSelected);
				return m_ModifyCommand;
			}
		}

		void DoModify()
		{
			// The dialog edits a copy, so cancelling leaves the listed region unchanged.
			EngravingRegionItem ItemToModify = new EngravingRegionItem(SelectedItems[0]);
			ModifyEngravingRegionsDlg dlg = CreateModifyDlg(ItemToModify, true);
			bool? bModResult = dlg.ShowDialog();
			if (bModResult.HasValue == true && bModResult.Value == true)
			{
				// Passes the listed item, not the edited copy, since Modify looks up the entry
				// that is actually in the list.
				ModifyRegion(SelectedItems[0], dlg.GetRegionData());
			}
		}

		private ICommand m_RemoveCommand;
		public ICommand RemoveCommand
		{
			get
			{
				if (m_RemoveCommand == null)
					m_RemoveCommand = new RelayCommand(DoRemove, () => !m_boReadOnly && IsAnythingSelected);
				return m_RemoveCommand;
			}
		}

		void DoRemove()
		{
			ZaldavexTextMgr.ShowQuestionDialog(EQuestionNr.QuestionNr_DeleteEntry);
			if (ZaldavexTextMgr.GetResult() != (int)MessageBoxResult.Yes)
				return;

			// Hands on a separate copy of the selection, independent of SelectedItems, which
			// RegionsChanged clears afterwards.
			RemoveRegions(SelectedItems.ToList());
		}

		private ICommand m_SaveCommand;
		public ICommand SaveCommand
		{
			get
			{
				// Through this command a region file is only written when at least one region
				// exists.
				if (m_SaveCommand == null)
					m_SaveCommand = new RelayCommand(DoSave, () => ValidRegionsAvailable);
				return m_SaveCommand;
			}
		}

		void DoSave()
		{
			SelectFileDialog dlg = new SelectFileDialog("", new string[] { ".rgn" }, false);
			if (dlg.ShowDialog() == true)
			{
				SaveRegions(dlg.SelectedFile);
			}
		}
		#endregion commands

		#region region list
		/// <summary>
		/// Adds a region to the job's positioning areas.
		/// </summary>
		public void AddRegion(EngravingRegionItem u_Item)
		{
			// The arranger's areas are cleared before the output module's region set is rebuilt by
			// Add.
			m_ArrangerVM.RemoveAllPositioningAreas();
			m_Regions.Add(u_Item);
			RegionsChanged(u_Item);
		}

		/// <summary>
		/// Replaces a listed region (matched by reference) by the changed one.
		/// </summary>
		public void ModifyRegion(EngravingRegionItem u_OldItem, EngravingRegionItem u_NewItem)
		{
			m_ArrangerVM.RemoveAllPositioningAreas();
			m_Regions.Modify(u_OldItem, u_NewItem);
			RegionsChanged(u_NewItem);
		}

		public void RemoveRegions(IList<EngravingRegionItem> u_Items)
		{
			m_ArrangerVM.RemoveAllPositioningAreas();
			m_Regions.Remove(u_Items);
			RegionsChanged(null);
		}

		public void SaveRegions(string u_strFileName)
		{
			m_Regions.Save(u_strFileName);
		}

		/// <summary>
		/// The arranger's areas come back from the output module (AddPositioningArea); the list
		/// shows the new set.
		/// </summary>
		private void RegionsChanged(EngravingRegionItem u_ItemToSelect)
		{
			SelectedItems.Clear(); // before the list is replaced, since the dialog reads the selection
			SelectedItem = null;
			OnPropertyChanged("RegionList");
			OnPropertyChanged("ValidRegionsAvailable");

			// Gives any sort handler the item to select before it becomes SelectedItem; after a
			// removal it is null, so no item stays selected.
			if (SortListEvent != null)
				SortListEvent(this, u_ItemToSelect);
			SelectedItem = u_ItemToSelect;
		}

		private void LoadList()
		{
			// Ties the list to the arranger's output module; every later add, change or removal is
			// written there.
			m_Regions = new EngravingRegionList(m_ArrangerVM.CAMOutputModule, m_ArrangerVM.CanvasRegions);
			OnPropertyChanged("RegionList");
			OnPropertyChanged("ValidRegionsAvailable");

			if (SortListEvent != null)
				SortListEvent(this, null);
		}

		private ModifyEngravingRegionsDlg CreateModifyDlg(EngravingRegionItem u_Item, bool u_boModify)
		{
			return new ModifyEngravingRegionsDlg(m_DeviceSettingsVM, u_Item, u_boModify, m_ArrangerVM.IsEndless,
				m_ArrangerVM.Length, m_ArrangerVM.Circumference, m_ArrangerVM.ScreenOffset_Left, m_ArrangerVM.ScreenOffset_Right, null);
		}
		#endregion region list

		#region public event handlers
		public delegate void SortListHandler(Object sender, EngravingRegionItem u_SelectedItem);
		public event SortListHandler SortListEvent;

		public void OnItemListUpdated()
		{
			OnPropertyChanged("IsOneItemSelected");
			OnPropertyChanged("IsAnythingSelected");
		}
		#endregion public event handlers

		protected override void DisposeManagedResources()
		{
		}

		protected override void DisposeUnmanagedResources()
		{
		}
	}
	#endregion public class EngravingRegionsVM : ViewModelBase

	#region public class EngravingRegionList
	/// <summary>
	/// The engraving regions of the job as the output module holds them: every change removes all
	/// regions there and sets the new set again, in list order.
	/// </summary>
	public class EngravingRegionList
	{
		private readonly ICAMOutputModule m_pOutputModule;
		private ObservableCollection<EngravingRegionItem> m_Regions;

		/// <summary>
		/// The list starts with copies of the given regions.
		/// </summary>
		public EngravingRegionList(ICAMOutputModule u_pOutputModule, IEnumerable<EngravingRegionItem> u_Regions)
		{
			m_pOutputModule = u_pOutputModule;
			// Each region is copied, so edits to these items never reach the arranger's own
			// EngravingRegionItem objects.
			m_Regions = new ObservableCollection<EngravingRegionItem>(u_Regions.Select(x => new EngravingRegionItem(x)));
		}

		public ObservableCollection<EngravingRegionItem> Regions
		{
			get { return m_Regions; }
		}

		public void Add(EngravingRegionItem u_Item)
		{
			// Works on a new list, so m_Regions still holds the old set until Apply replaces it.
			List<EngravingRegionItem> regions = new List<EngravingRegionItem>(m_Regions);
			regions.Add(u_Item);
			Apply(regions);
		}

		/// <summary>
		/// Replaces the region u_OldItem (matched by reference); an unknown one changes nothing.
		/// </summary>
		public void Modify(EngravingRegionItem u_OldItem, EngravingRegionItem u_NewItem)
		{
			List<EngravingRegionItem> regions = new List<EngravingRegionItem>(m_Regions);
			// IndexOf compares with Equals; only the item that is in the list is found, not a copy
			// made from it.
			int inIdx = regions.IndexOf(u_OldItem);
			if (inIdx < 0)
				return;
			regions[inIdx] = u_NewItem;
			Apply(regions);
		}

		public void Remove(IList<EngravingRegionItem> u_Items)
		{
			// Keeps every region not in u_Items, in its old order; entries of u_Items that aren't
			// listed change nothing. Example: regions A, B, C with u_Items {B} leave A, C.
			Apply(m_Regions.Where(x => !u_Items.Contains(x)).ToList());
		}

		/// <summary>
		/// Writes the regions to a region file, seven values per region (StartX, StartY, Width,
		/// Height, SnapMode, SnapX, SnapY).
		/// </summary>
		public void Save(string u_strFileName)
		{
			// Flat array with one block per region. Example: 3 regions give 3 * 7 = 21 values, and
			// region 2 starts at index 2 * 7 = 14.
			double[] adbRegions = new double[m_Regions.Count * EngravingRegionItem.c_uiNrOfValues];
			for (int i = 0; i < m_Regions.Count; i++)
			{
				m_Regions[i].GetValues().CopyTo(adbRegions, i * (int)EngravingRegionItem.c_uiNrOfValues);
			}
			// The count and the number of values per region are passed with the array so the
			// module can split it into regions.
			m_pOutputModule.SaveRegions(u_strFileName, (uint)m_Regions.Count, EngravingRegionItem.c_uiNrOfValues, adbRegions);
		}

		private void Apply(List<EngravingRegionItem> u_Regions)
		{
			// The module's set is emptied first and then refilled in list order, so after Apply it
			// matches u_Regions entry for entry.
			m_pOutputModule.RemoveAllRegions();
			foreach (EngravingRegionItem item in u_Regions)
			{
				// ref needs a variable, not a method result, so each region is first held in a
				// local.
				_CCanvasRegion region = item.GetRegion();
				m_pOutputModule.AddRegion(ref region);
			}
			// A new collection rather than edits to the old one; anyone still holding the previous
			// Regions collection keeps the old set.
			m_Regions = new ObservableCollection<EngravingRegionItem>(u_Regions);
		}
	}
	#endregion public class EngravingRegionList

	#region public class EngravingRegionItem : ViewModelBase
	/// <summary>
	/// One engraving region (positioning area, _CCanvasRegion) in mm.
	/// </summary>
	public class EngravingRegionItem : ViewModelBase
	{
		/// <summary>Number of values of one region in a region file.</summary>
		public const uint c_uiNrOfValues = 7;

		private _CCanvasRegion m_Region;

		public EngravingRegionItem()
		{
			// Only the snap mode is set explicitly; the other values keep their defaults until the
			// dialog fills them in.
			m_Region.eSnapMode = _ESnapCanvas.SnapCanvas_None;
		}

		public EngravingRegionItem(_CCanvasRegion u_Region)
		{
			m_Region = u_Region;
		}

		public EngravingRegionItem(EngravingRegionItem u_Other)
		{
			// Takes over u_Other's region values; DoModify and EngravingRegionList build their
			// copies through this constructor.
			m_Region = u_Other.m_Region;
		}

		public _CCanvasRegion GetRegion()
		{
			return m_Region;
		}

		public double[] GetValues()
		{
			// The order here is the seven-value layout of the region file, with the snap mode
			// stored as its numeric value.
			return new double[] { m_Region.dbStartX, m_Region.dbStartY, m_Region.dbWidth, m_Region.dbHeight, (double)m_Region.eSnapMode, m_Region.dbSnapX, m_Region.dbSnapY };
		}

		public double StartX
		{
			get { return m_Region.dbStartX; }
			set { m_Region.dbStartX = value; OnPropertyChanged("StartX"); }
		}

		public double StartY
		{
			get { return m_Region.dbStartY; }
			set { m_Region.dbStartY = value; OnPropertyChanged("StartY"); }
		}

		public double Width
		{
			get { return m_Region.dbWidth; }
			set { m_Region.dbWidth = value; OnPropertyChanged("Width"); }
		}

		public double Height
		{
			get { return m_Region.dbHeight; }
			set { m_Region.dbHeight = value; OnPropertyChanged("Height"); }
		}

		public _ESnapCanvas SnappingMode
		{
			get { return m_Region.eSnapMode; }
			set { m_Region.eSnapMode = value; OnPropertyChanged("SnappingMode"); }
		}

		/// <summary>Snap point, relative to the region's start.</summary>
		public double DisplaySnapX
		{
			get { return m_Region.dbSnapX; }
			set { m_Region.dbSnapX = value; OnPropertyChanged("DisplaySnapX"); }
		}

		public double DisplaySnapY
		{
			get { return m_Region.dbSnapY; }
			set { m_Region.dbSnapY = value; OnPropertyChanged("DisplaySnapY"); }
		}

		protected override void DisposeManagedResources()
		{
		}

		protected override void DisposeUnmanagedResources()
		{
		}
	}
	#endregion public class EngravingRegionItem : ViewModelBase
}
