/*
 * Dialog code-behind that lists engraving regions from a view model built over the arranger and
 * device settings. It copies the list view's selection into the view model's SelectedItems and
 * enables OK from the view model's IsOneItemSelected flag. Clicking a column header sorts the
 * list's default collection view by that column's member name. The last header and direction are
 * kept so the view model's SortListEvent can reapply the same sort later. OK and Cancel set the
 * dialog result.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	public partial class EngravingRegionsDlg : ModernDialog
	{
		private EngravingRegionsVM		m_EngravingRegionsVM;

		private ArrangerVM						m_ArrangerVM;

		/// <summary>
		/// Sort state kept between header clicks, so a repeated click flips the direction and
		/// SortListEvent can reapply the sort; an empty header name means no sort has been chosen
		/// yet.
		/// </summary>
		private GridViewColumnHeader					m_LastHeaderClicked = null;
		private ListSortDirection						m_LastSortDirection = ListSortDirection.Ascending;

		private string												m_strLastSortHeader = "";


		public EngravingRegionsDlg(ArrangerVM u_ArrangerVM, DeviceSettingsVM u_DeviceSettingsVM, bool u_boReadOnly)
		{
			m_ArrangerVM		= u_ArrangerVM;
			m_EngravingRegionsVM = new EngravingRegionsVM(u_ArrangerVM, u_DeviceSettingsVM, u_boReadOnly);
			m_EngravingRegionsVM.SortListEvent += SortListEvent;

			InitializeComponent();

			DataContext = m_EngravingRegionsVM;

			// The selection is cleared at start, so the OK state here comes straight from the view
			// model's flag.
			ListView_EngravingRegions.SelectedItem = null;
			OkButton.IsEnabled = m_EngravingRegionsVM.IsOneItemSelected;
		}

		public ObservableCollection<EngravingRegionItem> GetRegions()
		{
			return (m_EngravingRegionsVM.RegionList);
		}

		/// <summary>
		/// Removed items are taken out of SelectedItems and added items put in, which keeps it
		/// matched to the list view; each cast assumes the items are EngravingRegionItem.
		/// </summary>
		private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			for (int i = 0; i < e.RemovedItems.Count; i++)
			{
				m_EngravingRegionsVM.SelectedItems.Remove((EngravingRegionItem)e.RemovedItems[i]);
			}

			for (int i = 0; i < e.AddedItems.Count; i++)
			{
				m_EngravingRegionsVM.SelectedItems.Add((EngravingRegionItem)e.AddedItems[i]);
			}

			m_EngravingRegionsVM.OnItemListUpdated();

			OkButton.IsEnabled = m_EngravingRegionsVM.IsOneItemSelected;
		}

		
		private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
		{
			GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

			// Padding is the filler header to the right of the real columns and has no column to
			// sort by.
			if (headerClicked		!= null && 
					headerClicked.Role != GridViewColumnHeaderRole.Padding)
			{
				ListSortDirection direction;
				// Clicking A sorts ascending, clicking A again sorts descending, and a third click
				// goes back to ascending; clicking B after A starts again at ascending.
				if (headerClicked != m_LastHeaderClicked)
				{
					direction = ListSortDirection.Ascending;
				}
				else
				{
					if (m_LastSortDirection == ListSortDirection.Ascending)
					{
						direction = ListSortDirection.Descending;
					}
					else
					{
						direction = ListSortDirection.Ascending;
					}
				}

				// MemberName is the property path handed to SortDescription.
				string strHeader = (headerClicked.Column as RasterListGridViewColumn).MemberName;
				SortHeader(strHeader, direction);
																											
				if (direction == ListSortDirection.Ascending)
				{
					headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
				}
				else
				{
					headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
				}
				
				// The arrow is removed from the previously sorted column so that only one header
				// shows it.
				if (m_LastHeaderClicked != null && (m_LastHeaderClicked != headerClicked))
				{
					m_LastHeaderClicked.Column.HeaderTemplate = null;
				}
				
				m_LastHeaderClicked		= headerClicked;
				m_LastSortDirection		= direction;
				m_strLastSortHeader		= strHeader;
			}
		}

		private void SortHeader(string u_strHeader, ListSortDirection u_eDirection)
		{
			ListCollectionView view = CollectionViewSource.GetDefaultView(ListView_EngravingRegions.ItemsSource) as ListCollectionView;
			if (view == null)
			{
				return;
			}
																
			Sort(u_strHeader, u_eDirection);
		}

		private void Sort(string sortBy, ListSortDirection direction)
		{
			ICollectionView dataView = CollectionViewSource.GetDefaultView(ListView_EngravingRegions.ItemsSource);

			// Clearing first makes each sort a single-key sort that replaces the earlier one.
			dataView.SortDescriptions.Clear();
			dataView.SortDescriptions.Add(new SortDescription(sortBy, direction));
			dataView.Refresh();
		}

		public void SortListEvent(object u_Sender, EngravingRegionItem u_SelectedItem)
		{
			// Nothing happens until a header has been clicked; afterwards the selected item is
			// scrolled into view, since re-sorting may move it.
			if (string.IsNullOrEmpty(m_strLastSortHeader) == false)
			{
				Sort(m_strLastSortHeader, m_LastSortDirection);
				if (u_SelectedItem != null)
				{
					ListView_EngravingRegions.ScrollIntoView(u_SelectedItem);
				}
			}
		}

		private void OnOK(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}

		private void OnCancel(object sender, RoutedEventArgs e)
		{
			DialogResult = false;
		}
	}
}
