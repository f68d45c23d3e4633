/*
 * Code-behind for a layout view that, once loaded outside the designer, scrolls the job template
 * library bar so its selected entry is visible.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// View Interaction logic for Plotter Layout
    /// </summary>
    public partial class JobLayoutView : UserControl
    {
        public JobLayoutView()
        {
            InitializeComponent();
        }

        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (DesignerProperties.GetIsInDesignMode(this))
                return;

            // A SelectedIndex of -1 means nothing is selected, so there is nothing to scroll to.
            if (this.JobTemplate_LibraryBar.SelectedIndex != -1 && this.JobTemplate_LibraryBar.SelectedItem != null)
                this.JobTemplate_LibraryBar.ScrollIntoView(this.JobTemplate_LibraryBar.SelectedItem);
        }
    }
}
