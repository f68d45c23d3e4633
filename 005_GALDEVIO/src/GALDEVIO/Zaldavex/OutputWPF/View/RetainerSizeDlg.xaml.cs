/*
 * Dialog for choosing one variable retainer size from a list owned by a RetainerSizesVM that the
 * constructor creates. Selection changes in the list view are copied into the view model's
 * SelectedItems, and the OK button is enabled only while exactly one item is selected. Clicking a
 * column header sorts the list's default collection view by that column's MemberName and shows an
 * arrow template for the direction. The last sort column and direction are remembered, so each
 * SortListEvent from the view model after a reload reapplies the same sort.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	#region public partial class RetainerSizeDlg : ModernDialog
	/// <summary>
	/// Interaction logic for RetainerSizeDlg.xaml
	/// </summary>
	public partial class RetainerSizeDlg : GALDEVIO.ModernUI.Windows.Controls.ModernDialog
	{
		#region private members
		private RetainerSizesVM m_RetainerSizesVM;

		/// <summary>
		/// Remembered sort state; while m_strLastSortHeader is empty no column has been sorted, and
		/// SortListEvent reapplies nothing.
		/// </summary>
		private GridViewColumnHeader m_LastHeaderClicked = null;
		private ListSortDirection m_LastSortDirection = ListSortDirection.Ascending;
		private string m_strLastSortHeader = "";
		#endregion private members

		#region constructor
		public RetainerSizeDlg(DeviceSettingsVM u_DeviceSettingsVM, int u_inRetainerNr = -1)
			: base()
		{
			m_RetainerSizesVM = new RetainerSizesVM(u_DeviceSettingsVM, u_inRetainerNr);
			// The view model constructor has already loaded the list, so that first load raises no
			// SortListEvent here; only later reloads do.
			m_RetainerSizesVM.SortListEvent += SortListEvent;

			InitializeComponent();
			DataContext = m_RetainerSizesVM;

            ListView_RetainerSizes.SelectedItem = null;
			// The OK state is read once here; after this, only ListView_SelectionChanged updates
			// it.
			OkButton.IsEnabled = m_RetainerSizesVM.IsOneItemSelected;
		}
		#endregion constructor

		#region public members
		/// <summary>
		/// Returns the view model's single SelectedItem, not the SelectedItems collection mirrored
		/// below; null when there is no view model.
		/// </summary>
		public RetainerSizeItem GetSelectedItem()
		{
			if (m_RetainerSizesVM != null)
				return m_RetainerSizesVM.SelectedItem;
			return null;
		}
		#endregion public members

        #region private members   
		private void ListView_SelectionChanged(Object sender, SelectionChangedEventArgs e)
		{
			for (int i = 0; i < e.RemovedItems.Count; i++)
				m_RetainerSizesVM.SelectedItems.Remove((RetainerSizeItem)e.RemovedItems[i]);

			for (int i = 0; i < e.AddedItems.Count; i++)
				m_RetainerSizesVM.SelectedItems.Add((RetainerSizeItem)e.AddedItems[i]);

			// Adding to or removing from SelectedItems raises no notification for the derived
			// flags, so they are raised explicitly here.
			m_RetainerSizesVM.OnItemListUpdated();
            OkButton.IsEnabled = m_RetainerSizesVM.IsOneItemSelected;
		}

		/// <summary>
		/// Clicking a new header sorts ascending; clicking the same header again flips the
		/// direction, e.g. ascending, then descending, then ascending. Padding headers (the filler
		/// area past the last column) are ignored.
		/// </summary>
		private void GridViewColumnHeaderClickedHandler(Object sender, RoutedEventArgs e)
		{
			var headerClicked = e.OriginalSource as GridViewColumnHeader;
			if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
			{
				ListSortDirection direction;
				if (headerClicked != m_LastHeaderClicked)
					direction = ListSortDirection.Ascending;
				else if (m_LastSortDirection == ListSortDirection.Ascending)
					direction = ListSortDirection.Descending;
				else
					direction = ListSortDirection.Ascending;
					
				// The column must be a RasterListGridViewColumn; its MemberName is the property
				// path used as the sort key.
				string strHeader = (headerClicked.Column as RasterListGridViewColumn).MemberName;
				SortHeader(strHeader, direction);

                if (direction == ListSortDirection.Ascending) 
					headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
				else
					headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;

				// Remove arrow from previously sorted header  
				if (m_LastHeaderClicked != null && m_LastHeaderClicked != headerClicked)
					m_LastHeaderClicked.Column.HeaderTemplate = null;

				m_LastHeaderClicked = headerClicked;
				m_LastSortDirection = direction;
				m_strLastSortHeader = strHeader;
			}
		}

		private void SortHeader(string u_strHeader, ListSortDirection u_eDirection)
		{
			// With no default view, for example while ItemsSource is null, nothing is sorted.
			if (CollectionViewSource.GetDefaultView(ListView_RetainerSizes.ItemsSource) == null)
				return;
			Sort(u_strHeader, u_eDirection);
		}

		private void Sort(string sortBy, ListSortDirection direction)
        {

            ICollectionView dataView = CollectionViewSource.GetDefaultView(ListView_RetainerSizes.ItemsSource);
			// Clearing first keeps a single sort key, so the previous column's order does not act
			// as a secondary key.
			dataView.SortDescriptions.Clear();
			dataView.SortDescriptions.Add(new SortDescription(sortBy, direction));
			dataView.Refresh();
		}
		#endregion private members

		#region public event handlers
		/// <summary>
		/// Reapplies the remembered sort after the view model reloads its list. LoadList passes
		/// null, so only the later call from add or modify scrolls to an item.
		/// </summary>
		public void SortListEvent(Object u_Sender, RetainerSizeItem u_SelectedItem)
		{
			if (!String.IsNullOrEmpty(m_strLastSortHeader))
			{
				Sort(m_strLastSortHeader, m_LastSortDirection);
				//Since the List is updated, the SelectedItems is now contain other data ...
				if (u_SelectedItem != null)
					ListView_RetainerSizes.ScrollIntoView(u_SelectedItem);
			}
		}
		#endregion public event handlers

		#region simulations-onOK
		void OnOK(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		void OnCancel(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
		#endregion simulations-onOK
	}
	#endregion public partial class RetainerSizeDlg : ModernDialog
}
