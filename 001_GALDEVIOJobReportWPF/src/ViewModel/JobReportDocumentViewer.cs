/*
 * Replaces the viewer's print command with a print dialog that allows a page range, and prints the
 * shown document as "Job report". Nothing is printed if the dialog is cancelled or no document is
 * loaded.
 */
using System.Windows.Controls;

namespace GALDEVIO.JobReportWPF.ViewModel
{
    class JobReportDocumentViewer : DocumentViewer
    {
        protected override void OnPrintCommand()
        {
            PrintDialog pd = new PrintDialog();
            pd.UserPageRangeEnabled = true;
            if (pd.ShowDialog() == true && Document != null)
            {
                pd.PrintDocument(Document.DocumentPaginator, "Job report");
            }
        }
    } 
}
