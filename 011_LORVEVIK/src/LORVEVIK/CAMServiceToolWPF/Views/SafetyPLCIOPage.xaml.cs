/*
 * Keeps selection exclusive within two independent groups of lists: five DO lists and four DOB
 * lists. Selecting an item in one list clears the selection of every other list in the same group,
 * so at most one list per group holds a selection. When the page loads, it asks the
 * CAMServiceToolVM's PLCIO to refresh its I/O values.
 */
using System.Windows;
using System.Windows.Controls;

namespace LORVEVIK.CAMServiceToolWPF.Views
{
    /// <summary>
    /// Interaction logic for SafetyPLCIOPage.xaml
    /// </summary>
    public partial class SafetyPLCIOPage : Page
    {
        public SafetyPLCIOPage()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Clearing the other lists raises their own SelectionChanged with only removed items. This
        /// guard ignores those events, so they don't clear back and cascade.
        /// </summary>
        private void List_DO1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if( e.AddedItems != null && e.AddedItems.Count > 0)
            {
                List_DO2.SelectedItem = null;
                List_DO3.SelectedItem = null;
                List_DO4.SelectedItem = null;
                List_DO5.SelectedItem = null;
            }
        }
        private void List_DO2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                List_DO1.SelectedItem = null;
                List_DO3.SelectedItem = null;
                List_DO4.SelectedItem = null;
                List_DO5.SelectedItem = null;
            }
        }
        private void List_DO3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                List_DO1.SelectedItem = null;
                List_DO2.SelectedItem = null;
                List_DO4.SelectedItem = null;
                List_DO5.SelectedItem = null;
            }
        }
        private void List_DO4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                List_DO1.SelectedItem = null;
                List_DO2.SelectedItem = null;
                List_DO3.SelectedItem = null;
                List_DO5.SelectedItem = null;
            }
        }
        private void List_DO5_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                List_DO1.SelectedItem = null;
                List_DO2.SelectedItem = null;
                List_DO3.SelectedItem = null;
                List_DO4.SelectedItem = null;
            }
        }
        /// <summary>
        /// The DOB group is handled separately; selecting here leaves the DO lists as they are.
        /// </summary>
        private void List_DOB1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                List_DOB2.SelectedItem = null;
                List_DOB3.SelectedItem = null;
                List_DOB4.SelectedItem = null;
            }
        }
        private void List_DOB2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                List_DOB1.SelectedItem = null;
                List_DOB3.SelectedItem = null;
                List_DOB4.SelectedItem = null;
            }
        }
        private void List_DOB3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                List_DOB1.SelectedItem = null;
                List_DOB2.SelectedItem = null;
                List_DOB4.SelectedItem = null;
            }
        }
        private void List_DOB4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (e.AddedItems != null && e.AddedItems.Count > 0)
            {
                List_DOB1.SelectedItem = null;
                List_DOB2.SelectedItem = null;
                List_DOB3.SelectedItem = null;
            }
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The refresh runs only when the inherited DataContext is the tool view model. Loaded
            // can fire again whenever the page re-enters the visual tree, and the refresh then
            // repeats.
            if (DataContext != null && DataContext is CAMServiceToolVM)
            {
                (DataContext as CAMServiceToolVM).PLCIO.UpdateIOs();
            }
        }
    }
}
