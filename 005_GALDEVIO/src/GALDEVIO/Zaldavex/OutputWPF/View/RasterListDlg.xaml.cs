/*
 * Shows a list of raster items in a dialog and lets the user pick exactly one. A view model owns
 * the items and the selection, and this code-behind copies the ListView selection into it.
 * Clicking a column header sorts by that column, toggling direction on repeated clicks. The view
 * model can ask for the last sort to be reapplied through its SortListEvent. The column display
 * order is restored from a per-user registry value when the dialog loads and saved back when it
 * unloads.
 */
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xml.Linq;


namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for RasterListDlg.xaml.
    /// </summary>
    public partial class RasterListDlg : ModernDialog
    {
        private RasterListVM m_RasterListVM;
        private GridViewColumnHeader m_LastHeaderClicked;
        private ListSortDirection m_LastSortDirection;
        /// <summary>
        /// Before any header is clicked, this and the default Ascending direction make
        /// SortListEvent sort by "Mesh" ascending.
        /// </summary>
        private String m_strLastSortHeader = "Mesh";

        /// <summary>
        /// Initializes a new instance of the <see cref="RasterListDlg" /> class.
        /// </summary>
        public RasterListDlg(DeviceSettingsVM u_DeviceSettingsVM, uint u_uiMesh, bool u_boMeshAllowed, bool u_boIsMetric)
        {
            m_RasterListVM = new RasterListVM(u_DeviceSettingsVM, u_uiMesh, u_boMeshAllowed, u_boIsMetric);
            // Subscribed before InitializeComponent so that sort requests the view model raises
            // during setup are already handled.
            m_RasterListVM.SortListEvent += this.SortListEvent;
            this.InitializeComponent();
            this.DataContext = m_RasterListVM;
            // Clears the initial selection, so OK starts in whatever state IsOneItemSelected
            // reports for the view model's own selection.
            ListView_RasterList.SelectedItem = null;
            OkButton.IsEnabled = m_RasterListVM.IsOneItemSelected;
        }

        public RasterListItem GetSelectedRasterData()
        {
            // Returns the first selected item. Callers are expected to call this after OK, which
            // is enabled only while IsOneItemSelected holds.
            return m_RasterListVM.SelectedItems[0];
        }

        private void ListView_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            // Removals are applied before additions, so an item that is deselected and reselected
            // in the same event stays in SelectedItems.
            for (int i = 0; i < e.RemovedItems.Count; ++i)
            {
                m_RasterListVM.SelectedItems.Remove((RasterListItem)e.RemovedItems[i]);
            }
            for (int i = 0; i < e.AddedItems.Count; ++i)
            {
                m_RasterListVM.SelectedItems.Add((RasterListItem)e.AddedItems[i]);
            }
            // Tells the view model the selection changed, so the IsOneItemSelected read on the
            // next line reflects the new selection.
            m_RasterListVM.OnItemListUpdated();

            OkButton.IsEnabled = m_RasterListVM.IsOneItemSelected;
        }

        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;
            // The Padding header is the filler area to the right of the last column and has no
            // column to sort.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                ListSortDirection direction;
                // A newly clicked header always starts ascending. Clicking the same header again
                // flips the stored direction, so Mesh, Mesh, Mesh gives ascending, descending,
                // ascending.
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
                // MemberName is the property path handed to SortDescription, and it is also the
                // name used in the saved column order.
                String strHeader = (headerClicked.Column as RasterListGridViewColumn).MemberName;
                SortHeader(strHeader, direction);

                if (direction == ListSortDirection.Ascending)
                {
                    headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowUp"] as DataTemplate;
                }
                else
                {
                    headerClicked.Column.HeaderTemplate = Resources["HeaderTemplateArrowDown"] as DataTemplate;
                }
                // Remove arrow from previously sorted header
                if (m_LastHeaderClicked != null && m_LastHeaderClicked != headerClicked)
                {
                    // Only the previous header is reset. A header clicked again keeps its column
                    // and gets the new arrow template above.
                    m_LastHeaderClicked.Column.HeaderTemplate = Resources["HeaderTemplateNoSorting"] as DataTemplate;
                }
                // These three fields are stored only after sorting succeeds and are reused by
                // SortListEvent.
                m_LastHeaderClicked = headerClicked;
                m_LastSortDirection = direction;
                m_strLastSortHeader = strHeader;
            }
        }

        private void SortHeader(String u_strHeader, ListSortDirection u_eDirection)
        {
            ListCollectionView myView = CollectionViewSource.GetDefaultView(this.ListView_RasterList.ItemsSource) as ListCollectionView;
            // A default view that is not a ListCollectionView is treated as an empty list, and no
            // sort is applied.
            if (myView == null) // no raster
            {
                return;
            }
            Sort(u_strHeader, u_eDirection);
        }

        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = CollectionViewSource.GetDefaultView(this.ListView_RasterList.ItemsSource);

            // Clearing first keeps a single sort key, so the newest column replaces any earlier
            // one rather than becoming a tiebreaker.
            dataView.SortDescriptions.Clear();
            dataView.SortDescriptions.Add(new SortDescription(sortBy, direction));
            // Refresh reorders the items that are already shown, using the new description.
            dataView.Refresh();
        }

        public void SortListEvent(Object u_Sender, RasterListItem u_SelectedItem)
        {
            if (!string.IsNullOrEmpty(m_strLastSortHeader))
            {
                // Reapplies the last header and direction so that items changed by the view model
                // fall back into the sorted order. The selected item is then scrolled into view,
                // since it may have moved.
                Sort(m_strLastSortHeader, m_LastSortDirection);
                if (u_SelectedItem != null)
                {
                    ListView_RasterList.ScrollIntoView(u_SelectedItem);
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

        private void ModernDialog_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // In the designer there is no real registry state to load or save.
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                LoadColumnSortOrder(GridView_RasterList.Columns);
            }
            catch (Exception ex)
            {
                // Registry or cast errors are reported in an error dialog rather than thrown out
                // of the Loaded handler.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        private void ModernDialog_Unloaded(object sender, RoutedEventArgs e)
        {
            try
            {
                if (DesignerProperties.GetIsInDesignMode(this))
                {
                    return;
                }
                SaveColumnSortOrder(GridView_RasterList.Columns);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        private void LoadColumnSortOrder(GridViewColumnCollection columns)
        {
            Object columnOrder = null;
            /* Get the value */
            columnOrder = Microsoft.Win32.Registry.CurrentUser
             .OpenSubKey(@"Software\VeldeVia\bestIMAGE\CAMDevice", true)?.GetValue("RasterListOrder");
            // The value is absent when the key or the name does not exist, and the designed column
            // order is then kept.
            if (columnOrder != null)
            {
                string[] headerOrder = ((string)columnOrder).Split(';');
                for (int i = 0; i < headerOrder.Length; ++i)
                {
                    // For each saved name in turn, the search starts at position i, because
                    // columns before i are already placed. For example, saved "A;B" and columns
                    // [B,A,C] give [A,B,C]. A name with no matching column moves nothing, but the
                    // next name still goes to the next position.
                    for (int j = i; j < columns.Count; ++j)
                    {
                        string strName = ((RasterListGridViewColumn)columns[j]).MemberName;
                        if (headerOrder[i] == strName)
                        {
                            columns.Move(j, i);
                            break;
                        }
                    }
                }
            }
        }

        private void SaveColumnSortOrder(GridViewColumnCollection columns)
        {
            StringBuilder sb = new StringBuilder();
            Boolean boFirst = true;
            String strName;
            // Column order is read as currently displayed, so any reordering the user did in the
            // grid is persisted.
            foreach (GridViewColumn column in columns)
            {
                strName = ((RasterListGridViewColumn)column).MemberName;
                if (boFirst)
                {
                    boFirst = false;
                }
                else
                {
                    sb.Append(";");
                }
                sb.Append(strName);
            }
            // CreateSubKey opens the key, or creates it if it is missing, so the first save works
            // without a prior load.
            Microsoft.Win32.Registry.CurrentUser
                .CreateSubKey(@"Software\VeldeVia\bestIMAGE\CAMDevice")
                .SetValue("RasterListOrder", sb.ToString(), Microsoft.Win32.RegistryValueKind.String);
        }
    }
}
