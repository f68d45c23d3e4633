/*
 * Builds a printable report preview and shows it in the window's ReportViewer. ReportPreview goes
 * through the jobs checked in the main window's view model. For each job it adds one main page.
 * For each of that job's objects read from the database it adds an output and raster page, plus a
 * flexo page when the print method and pre-processing call for one. Every page gets its own fresh
 * JobReportVM, which carries a page counter that runs across the whole document.
 * GetPrinterPageInfo supplies the page size from the default or a named printer.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using GALDEVIO.JobReportWPF.ReportTemplate;
using GALDEVIO.JobReportWPF.JobReportsDefines;
using GALDEVIO.JobReportWPF.ViewModel;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.JobReportWPF.Report
{
    /// <summary>
    /// Interaction logic for JobReportViewer.xaml
    /// </summary>
    public partial class JobReportViewer : Window
    {
        public JobReportViewer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the whole document from the current selection on each call, and shows a wait
        /// cursor while the database reads and page layout run.
        /// </summary>
        public void ReportPreview()
        {
            MainWindow mainWnd = Application.Current.MainWindow as MainWindow;
            Mouse.OverrideCursor = Cursors.Wait;
            System.Drawing.Printing.PageSettings oPrinterInfo = new System.Drawing.Printing.PageSettings();
            // Empty name means the default printer. GetPrinterPageInfo returns null when no
            // installed printer is the default; the document then keeps its own page size.
            oPrinterInfo = GetPrinterPageInfo("");
            FixedDocument document = new FixedDocument();
            // PaperSize is in hundredths of an inch and WPF sizes in 1/96 inch, so the numbers are
            // converted; for example a 827 x 1169 paper gives a 793 x 1122 unit page.
            if (oPrinterInfo != null)
            {
                document.DocumentPaginator.PageSize = new Size(oPrinterInfo.PaperSize.Width * 96.0 / 100.0, oPrinterInfo.PaperSize.Height * 96.0 / 100.0);
            }

            // The checked jobs are collected first, in the order of JobDataList. If no job is
            // checked, the viewer gets a document with no pages.
            ObservableCollection<CJobReportJobData> oSelectedJobs = new ObservableCollection<CJobReportJobData>();
            foreach (CJobReportJobData oJobData in mainWnd.GetJobReportsVM().JobDataList)
            {
                if (oJobData.IsInfoSelected == true)
                {
                    oSelectedJobs.Add(oJobData);
                }
            }

            // The counter is never reset between jobs. For example, job A with two objects that
            // get no flexo page takes pages 1 to 3, and the next job's main page is then 4.
            UInt32 PageNumber = 1; //Start with the first page

            foreach (CJobReportJobData oJobData in oSelectedJobs)
            {
                JobReportItemMainPage oItem = new JobReportItemMainPage();
                // A new view model per page lets each page bind its own page number and job,
                // independent of the main window's view model.
                JobReportVM vm = new JobReportVM();
                vm.InitViewModel();
                oItem.DataContext = vm;
                vm.SelectedJob = oJobData;
                vm.PageNumber = PageNumber;
                // The main page is bound with ShowObjectList set to false.
                vm.ShowObjectList = false;

                FixedPage Page = new FixedPage();
                PageContent pageContent = new PageContent();
                Page.Children.Add(oItem);
                // Thickness takes left, top, right, bottom, so this is 65 left, 50 top, 50 right
                // and 65 bottom in 1/96-inch units. The same margins are used on every page.
                Page.Margin = new Thickness(65, 50, 50, 65);
                pageContent.Child = Page;
                document.Pages.Add(pageContent);
                PageNumber++;
                
                ObservableCollection<CJobReportObjectData> oObjectDataArray = new ObservableCollection<CJobReportObjectData>();
                // The database result replaces the empty collection created on the line above. A
                // job with no objects adds only its main page.
                oObjectDataArray = mainWnd.GetJobReportsVM().m_DbAccessor.GetJobObjectDataFromDB(vm.SelectedJob.JobId);

                foreach (CJobReportObjectData oObjectData in oObjectDataArray)
                {
                    JobReportItemOutputRasterPage oOutputRasterItem = new JobReportItemOutputRasterPage();
                    JobReportVM OutVM = new JobReportVM();
                    OutVM.InitViewModel();
                    oOutputRasterItem.DataContext = OutVM;
                    OutVM.PageNumber = PageNumber;
                    // Only the job's id and name are set on the SelectedJob that the fresh view
                    // model holds, because the raster page needs only these from the job.
                    OutVM.SelectedJob.JobId = vm.SelectedJob.JobId;
                    OutVM.SelectedJob.JobName = vm.SelectedJob.JobName;
                    OutVM.SelectedJobObjectDetailsData.ObjectData = oObjectData;
                    // Output, raster and flexo data are each read by the object's SepId, not by
                    // the job id.
                    OutVM.SelectedJobObjectDetailsData.ObjectOutputData = mainWnd.GetJobReportsVM().m_DbAccessor.GetJobOutputDataFromDB(oObjectData.SepId);
                    OutVM.SelectedJobObjectDetailsData.ObjectRasterData = mainWnd.GetJobReportsVM().m_DbAccessor.GetJobRasterDataFromDB(oObjectData.SepId);
                    OutVM.SelectedJobObjectDetailsData.ObjectFlexoData = mainWnd.GetJobReportsVM().m_DbAccessor.GetJobFlexoDataFromDB(oObjectData.SepId);
                    // A single print method cannot equal both values, so at most one of the
                    // gravure and relief flags is true.
                    OutVM.SelectedJobObjectDetailsData.ObjectFlexoData.IsGravurePrinting = OutVM.SelectedJobObjectDetailsData.ObjectOutputData.PrintMethode == _EPrintingMethod.PrintingMethod_Gravure ? true : false;
                    OutVM.SelectedJobObjectDetailsData.ObjectFlexoData.IsReliefPrinting = OutVM.SelectedJobObjectDetailsData.ObjectOutputData.PrintMethode == _EPrintingMethod.PrintingMethod_Relief ? true : false; 
                    OutVM.DepthPowerLimitText = "%";
                    // The unit is "mm" for gravure, or for relief with a material other than
                    // "Default material" and a thickness above 0. For example, relief on "Default
                    // material", or relief with thickness 0, keeps "%".
                    if (OutVM.SelectedJobObjectDetailsData.ObjectOutputData.PrintMethode == _EPrintingMethod.PrintingMethod_Gravure ||
                        (OutVM.SelectedJobObjectDetailsData.ObjectOutputData.PrintMethode == _EPrintingMethod.PrintingMethod_Relief && OutVM.SelectedJobObjectDetailsData.ObjectOutputData.PrintMaterial != "Default material" && OutVM.SelectedJobObjectDetailsData.ObjectOutputData.Thickness > 0))
                    {
                        OutVM.DepthPowerLimitText = "mm";
                    }

                    // The percentage is 100 when ReliefUseLinework is true and 99 otherwise. This
                    // gives, for example, the first-step text, then "100%", then the dot-size
                    // text, joined by spaces.
                    OutVM.ReliefFirstStepLabelText = Properties.Resources.String_FirstStep + " " +
                        string.Format("{0}%", OutVM.SelectedJobObjectDetailsData.ObjectFlexoData.ReliefUseLinework == true ? 100 : 99) + 
                        " " + Properties.Resources.String_Dotsize;
                    // Built the same way as the first-step label, but with the angle text in
                    // front.
                    OutVM.ReliefAngleLabelText = Properties.Resources.String_Angle + " " +
                        string.Format("{0}%", OutVM.SelectedJobObjectDetailsData.ObjectFlexoData.ReliefUseLinework == true ? 100 : 99) + 
                        " " + Properties.Resources.String_Dotsize;

                    FixedPage OutPutRasterPage = new FixedPage();
                    PageContent pageOuputRasterContent = new PageContent();
                    OutPutRasterPage.Children.Add(oOutputRasterItem);
                    OutPutRasterPage.Margin = new Thickness(65, 50, 50, 65);
                    pageOuputRasterContent.Child = OutPutRasterPage;
                    document.Pages.Add(pageOuputRasterContent);
                    PageNumber++;
                    
                    // The flexo page gets its own view model copied from OutVM, so it carries its
                    // own PageNumber.
                    if (OutVM.SelectedJobObjectDetailsData.ObjectFlexoData.IsGravurePrinting || OutVM.SelectedJobObjectDetailsData.ObjectFlexoData.IsReliefPrinting)
                    {
                        // A flexo page is added only for gravure or relief objects whose
                        // PreProcessingInt is 1 or 3. Any other value leaves the object with just
                        // its raster page.
                        if (OutVM.SelectedJobObjectDetailsData.ObjectOutputData.PreProcessingInt == 1 || OutVM.SelectedJobObjectDetailsData.ObjectOutputData.PreProcessingInt == 3)
                        {
                            JobReportItemFlexoPage oFlexoPageItem = new JobReportItemFlexoPage();
                            JobReportVM FlexoVM = new JobReportVM();
                            FlexoVM.InitViewModel();
                            oFlexoPageItem.DataContext = FlexoVM;
                            FlexoVM.PageNumber = PageNumber;
                            FlexoVM.SelectedJob.JobId = OutVM.SelectedJob.JobId;
                            FlexoVM.SelectedJob.JobName = OutVM.SelectedJob.JobName;
                            // The flexo page reuses the data and label texts that were already set
                            // on OutVM, so the database is not queried again.
                            FlexoVM.SelectedJobObjectDetailsData.ObjectData = OutVM.SelectedJobObjectDetailsData.ObjectData;
                            FlexoVM.SelectedJobObjectDetailsData.ObjectOutputData = OutVM.SelectedJobObjectDetailsData.ObjectOutputData;
                            FlexoVM.SelectedJobObjectDetailsData.ObjectRasterData = OutVM.SelectedJobObjectDetailsData.ObjectRasterData;
                            FlexoVM.SelectedJobObjectDetailsData.ObjectFlexoData = OutVM.SelectedJobObjectDetailsData.ObjectFlexoData;
                            FlexoVM.DepthPowerLimitText = OutVM.DepthPowerLimitText;
                            FlexoVM.ReliefFirstStepLabelText = OutVM.ReliefFirstStepLabelText;
                            FlexoVM.ReliefAngleLabelText = OutVM.ReliefAngleLabelText;
                            FixedPage p = new FixedPage();
                            PageContent pC = new PageContent();
                            p.Children.Add(oFlexoPageItem);
                            p.Margin = new Thickness(65, 50, 50, 65);
                            pC.Child = p;
                            document.Pages.Add(pC);
                            PageNumber++;
                        }
                    }
                }
            }
            // The document is handed to the viewer only once every page has been added, and then
            // the normal cursor is restored.
            ReportViewer.Document = document;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// With a null or empty name, checks each installed printer and returns the default
        /// printer's DefaultPageSettings, or null if none is the default. With a name, returns that
        /// printer's DefaultPageSettings without looking through the installed list.
        /// </summary>
        public static System.Drawing.Printing.PageSettings GetPrinterPageInfo(string printerName)
        {
            if (string.IsNullOrEmpty(printerName))
            {
                foreach (string sPrinterName in System.Drawing.Printing.PrinterSettings.InstalledPrinters)
                {
                    // Setting PrinterName points this settings object at that printer, so
                    // IsDefaultPrinter is tested for that name.
                    System.Drawing.Printing.PrinterSettings settings = new System.Drawing.Printing.PrinterSettings();
                    settings.PrinterName = sPrinterName;
                    if (settings.IsDefaultPrinter)
                    {
                        return settings.DefaultPageSettings;
                    }
                }
                return null;
            }
            System.Drawing.Printing.PrinterSettings tmpSettings = new System.Drawing.Printing.PrinterSettings();
            tmpSettings.PrinterName = printerName;
            return tmpSettings.DefaultPageSettings;
        }
    }
}
