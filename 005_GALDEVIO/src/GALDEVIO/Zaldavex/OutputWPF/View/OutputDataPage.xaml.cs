using System.Windows;
using System.Windows.Controls;

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
    /// <summary>
    /// Interaktionslogik für OutputDataPage.xaml
    /// </summary>
    public partial class OutputDataPage : UserControl
    {
        public OutputDataPage()
        {
            InitializeComponent();
            // Shares the main window's arranger view model, so this page edits the same state as
            // the other settings pages.
            OutputWPFDlg outputWPFDlg = Application.Current.MainWindow as OutputWPFDlg;
            this.DataContext = outputWPFDlg.GetArrangerVM();

            // e.g. TabControls hide inactive children therefore we need to 
            // make sure that all validations needed are updated
            GALDEVIO.Zaldavex.BasicCLRLib.TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }
    }
}
