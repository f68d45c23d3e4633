/*
 * Lets the user pick a circumference from a sortable list built by CircumferenceListVM, and
 * returns it through GetSelectedItem after OK. Selection changes in the list view are copied into
 * the view model's SelectedItems, and OK follows the model's IsOneItemSelected flag. Clicking a
 * column header sorts the default collection view by that column, flips the direction on repeat
 * clicks and moves an arrow template to the clicked header. The remembered sort is applied again
 * whenever the view model raises SortListEvent.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaction logic for CircumferenceListDlg.xaml
    /// </summary>
    public partial class CircumferenceListDlg : GALDEVIO.ModernUI.Windows.Controls.ModernDialog
    {
        private CircumferenceListVM m_CircumferenceListVM;
        /// <summary>
        /// Last sorted header, direction and member name. An empty name means no sort has been
        /// chosen yet, and then SortListEvent does nothing.
        /// </summary>
        private GridViewColumnHeader m_LastHeaderClicked;
        private ListSortDirection m_LastSortDirection;
        private string m_strLastSortHeader = "";


        public CircumferenceListDlg(DeviceSettingsVM u_DeviceSettingsVM, int u_inCurrentRetainerNr)
        {
            m_CircumferenceListVM = new CircumferenceListVM(u_DeviceSettingsVM, u_inCurrentRetainerNr);
            m_CircumferenceListVM.SortListEvent += new CircumferenceListVM.SortListHandler(SortListEvent);
            InitializeComponent();
            DataContext = m_CircumferenceListVM;
            // The list starts with no selection, and OK starts in whatever state the view model
            // reports.
            ListView_Circumferences.SelectedItem = null;
            OkButton.IsEnabled = m_CircumferenceListVM.IsOneItemSelected;
        }


        public CircumferenceItem GetSelectedItem()
        {
            return m_CircumferenceListVM == null ? null : m_CircumferenceListVM.SelectedItem;
        }


        /// <summary>
        /// Removes, then adds, the changed items so that SelectedItems mirrors the list view. The
        /// view model is notified before OK is checked again.
        /// </summary>
        private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            for (int i = 0; i < e.RemovedItems.Count; ++i)
                m_CircumferenceListVM.SelectedItems.Remove(((CircumferenceItem)e.RemovedItems[i]));
            for (int i = 0; i < e.AddedItems.Count; ++i)
                m_CircumferenceListVM.SelectedItems.Add(((CircumferenceItem)e.AddedItems[i]));
            m_CircumferenceListVM.OnItemListUpdated();

            OkButton.IsEnabled = m_CircumferenceListVM.IsOneItemSelected;
        }


        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

            // The Padding header is the filler after the last column and is ignored. A new header
            // starts ascending; clicking the same header again flips the direction.
            if (headerClicked != null && headerClicked.Role != GridViewColumnHeaderRole.Padding)
            {
                ListSortDirection direction;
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

                // The column must be a RasterListGridViewColumn, and its MemberName is the
                // property the list is sorted on.
                string header = (headerClicked.Column as RasterListGridViewColumn).MemberName;
                SortHeader(header, direction);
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
                    m_LastHeaderClicked.Column.HeaderTemplate = null;
                }

                m_LastHeaderClicked = headerClicked;
                m_LastSortDirection = direction;
                m_strLastSortHeader = header;
            }
        }


        /// <summary>
        /// Sorts only when the default view is a ListCollectionView. Otherwise the click changes
        /// only the header arrows.
        /// </summary>
        private void SortHeader(string u_strHeader, ListSortDirection u_eDirection)
        {
            if (System.Windows.Data.CollectionViewSource.GetDefaultView(ListView_Circumferences.ItemsSource)
                as System.Windows.Data.ListCollectionView == null)
                return;
            Sort(u_strHeader, u_eDirection);
        }


        /// <summary>
        /// Replaces any earlier sort with this single key and refreshes the view.
        /// </summary>
        private void Sort(string sortBy, ListSortDirection direction)
        {
            ICollectionView dataView = System.Windows.Data.CollectionViewSource.GetDefaultView(ListView_Circumferences.ItemsSource);
            dataView.SortDescriptions.Clear();
            dataView.SortDescriptions.Add(new SortDescription(sortBy, direction));
            dataView.Refresh();
        }

        
        /// <summary>
        /// Raised by the view model. It applies the remembered sort again and scrolls the given
        /// item into view. Before the first header click it does nothing, not even the scroll.
        /// </summary>
        public void SortListEvent(object u_Sender, CircumferenceItem u_SelectedItem)
        {
            if (!string.IsNullOrEmpty(m_strLastSortHeader))
            {
                Sort(m_strLastSortHeader, m_LastSortDirection);
                if (u_SelectedItem != null)
                {
                    ListView_Circumferences.ScrollIntoView(u_SelectedItem);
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
