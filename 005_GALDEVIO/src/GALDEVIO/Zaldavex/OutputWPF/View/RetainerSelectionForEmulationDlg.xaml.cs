/*
 * A modal dialog for picking a retainer ID, which carries the starting ID and the allowed first
 * and last IDs. DataContext is the dialog itself, so the XAML binds straight to RetainerID,
 * RetainerIDMin and RetainerIDMax. OK or Cancel sets DialogResult, and the caller then reads
 * RetainerID.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using GALDEVIO.ModernUI.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// RetainerSelectionForEmulationDlg.xaml 的交互逻辑
    /// </summary>
    public partial class RetainerSelectionForEmulationDlg : ModernDialog
    {
        int m_inRetainerID;

        /// <summary>
        /// The values are stored as given, and the starting ID is not clamped to the range.
        /// TitleBlobBrush is set before InitializeComponent.
        /// </summary>
        public RetainerSelectionForEmulationDlg(int u_inRetainerID, int u_inFirstRetainerID, int u_inLastRetainerID)
        {
            m_inRetainerID = u_inRetainerID;
            RetainerIDMin = u_inFirstRetainerID;
            RetainerIDMax = u_inLastRetainerID;

            this.TitleBlobBrush = Brushes.Orange;
            InitializeComponent();
            this.DataContext = this;
        }

        /// <summary>
        /// Plain property with no change notification: bindings read it when they attach, and
        /// two-way bindings can write the user's choice back.
        /// </summary>
        public int RetainerID
        {
            get
            {
                return m_inRetainerID;
            }
            set
            {
                m_inRetainerID = value;
            }
        }

        public int RetainerIDMin
        {
            get;
            set;
        }

        public int RetainerIDMax
        {
            get;
            set;
        }

        private void OnOK(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a dialog opened with ShowDialog, and ShowDialog then
            // returns true.
            DialogResult = true;
        }

        private void OnCancel(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

    }
}
