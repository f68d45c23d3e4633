using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.ModernUI.Windows.Controls;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.JobReportWPF.View
{
    /// <summary>
    /// Interaction logic for DBSelectionDlg.xaml
    /// </summary>
    public partial class DBSelectionDlg : ModernDialog
    {
        private string m_strDBFilePath = "";
        private string m_strInitDir = "";


        public DBSelectionDlg(string u_strDBFilePath)
    : base(MessageBoxButton.OKCancel)
        {
            InitializeComponent();

            this.m_strDBFilePath = u_strDBFilePath;
            this.TextBox_LogDir.Text = this.m_strDBFilePath;
            // The file picker starts in the folder of the current database file.
            this.m_strInitDir = Path.GetDirectoryName(this.m_strDBFilePath);
        }


        /// <summary>
        /// The database file chosen in the dialog (or the one passed in).
        /// </summary>
        public string DBFilePath
        {
            get { return this.m_strDBFilePath; }
        }

        private void SelectFile_Click(object sender, RoutedEventArgs e)
        {
            SelectFileDialog dlg = new SelectFileDialog(this.m_strInitDir, new string[] { ".db" }, true, true, false, false, false);

            bool? result = dlg.ShowDialog();

            if (result == true)
            {
                // Cancel leaves the text and the path unchanged.
                this.m_strDBFilePath = dlg.SelectedFile;
                this.TextBox_LogDir.Text = this.m_strDBFilePath;
            }
        }
    }
}
