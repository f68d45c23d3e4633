/*
 * Builds a print preview of every job in the main window's selected job list as one fixed document
 * sized to the default printer's paper. Each job gives a main page, then one output page per
 * object read from the database, plus a marking page for objects that need one. Every page gets
 * its own freshly initialised view model, while database reads go through the main window's view
 * model. Pages are numbered consecutively across the whole document, and the wait cursor stays
 * until the document is handed to the viewer or the printer settings fail to load.
 */
using GALDEVIO.JobReportWPF.ReportTemplate;
using GALDEVIO.JobReportWPF.ViewModel;
using System;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;

namespace GALDEVIO.JobReportWPF.Printing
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

        #region Report Preview

        public void ReportPreview( )
        {
            MainWindow mainWnd = Application.Current.MainWindow as MainWindow;

            Mouse.OverrideCursor = Cursors.Wait;

            // A4 is standard units: 793 × 1122 png
            PageSettings pageSettings = new PageSettings();
            // An empty name selects the default printer. With no default printer the preview stops
            // with an error message and the cursor restored.
            pageSettings = GetPrinterPageInfo("");
            if (pageSettings is null)
            {
                Mouse.OverrideCursor = null;
                ModernUI.Windows.Controls.ModernDialog.ShowErrorMessage(JobReportWPF.Properties.Resources.String_Error_LoadPrinterPageSettings, JobReportWPF.Properties.Resources.String_Error, MessageBoxButton.OK);
                return;
            }

            FixedDocument document = new FixedDocument();
            // PaperSize is in hundredths of an inch and WPF uses 96 units per inch, so A4 at 827 ×
            // 1169 becomes about 793.9 × 1122.2.
            document.DocumentPaginator.PageSize = new Size(pageSettings.PaperSize.Width * 96.0 / 100.0, pageSettings.PaperSize.Height * 96.0 / 100.0);

            // Running page number shared by all pages. For one job whose first of two objects
            // needs a marking page, the pages are numbered 1 (job), 2 (output), 3 (marking) and 4
            // (output).
            uint uiIndex = 1;
            foreach (JobReportsDefines.CJobReportJobData jobData in mainWnd.GetJobReportsVM().SelectedJobList)
            {
                //FIRST THE JOB REPORT DATA
                //JobReportResult main page
                JobReportItemMainPage page = new JobReportItemMainPage();

                JobReportVM vm = new JobReportVM();
                vm.InitViewModel();
                page.DataContext = vm;

                //provide the view with the data from the selected Job
                vm.SelectedJob = jobData;
                vm.PageNumber = uiIndex;
                vm.ShowObjectList = false;

                #region Printing Page DataTemplate
                FixedPage fixedPage0 = new FixedPage();
                fixedPage0.Children.Add(page).ToString();
                fixedPage0.Margin = new Thickness(65, 50, 50, 50);

                PageContent pageContent0 = new PageContent();
                pageContent0.Child = fixedPage0;

                document.Pages.Add(pageContent0);
                #endregion // Printing Page DataTemplate
                uiIndex++;

                //THEN EVERY OUTPUT OF THE SELECTED JOB
                var jobObjectData = new ObservableCollection<JobReportsDefines.CJobReportObjectData>();
                // Every object returned for this job id gets its own output page.
                jobObjectData = mainWnd.GetJobReportsVM().m_DbAccessor.GetJobObjectDataFromDB(vm.SelectedJob.JobId);
                foreach (JobReportsDefines.CJobReportObjectData objectData in jobObjectData)
                {
                    JobReportItemOutputRasterPage outputRasterPage = new JobReportItemOutputRasterPage();
                    JobReportVM vm_obj = new JobReportVM();
                    vm_obj.InitViewModel();
                    outputRasterPage.DataContext = vm_obj;

                    //provide the view with the data from the selected JobObject
                    vm_obj.PageNumber = uiIndex;
                    // Only the job's id and name are copied onto this page's view model; the
                    // object details come from the main window's view model.
                    vm_obj.SelectedJob.JobId = vm.SelectedJob.JobId;
                    vm_obj.SelectedJob.JobName = vm.SelectedJob.JobName;
                    vm_obj.SelectedJobObjectDetailsData = mainWnd.GetJobReportsVM().LoadObjectDetails(objectData.SepId);
                    vm_obj.SelectedJobObjectDetailsData.ObjectData = objectData;

                    // The depth/power unit is percent by default. It becomes millimetres for
                    // gravure, or for relief whose material is not the default material.
                    vm_obj.DepthPowerLimitText = @"%";
                    if (vm_obj.SelectedJobObjectDetailsData.ObjectOutputData.PrintMethode == CAMInterOpLib._EPrintingMethod.PrintingMethod_Gravure ||
                        ((vm_obj.SelectedJobObjectDetailsData.ObjectOutputData.PrintMethode == CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief) &&
                        (vm_obj.SelectedJobObjectDetailsData.ObjectOutputData.PrintMaterial != @"Default material")))
                    {
                        vm_obj.DepthPowerLimitText = @"mm";
                    }

                    // With linework the label reads 100% followed by the dot size text, otherwise
                    // 99%.
                    vm_obj.ReliefLabelText = String.Format(@"{0}% {1}",
                                        vm_obj.SelectedJobObjectDetailsData.ObjectFlexoData.ReliefUseLinework ? 100 : 99,
                                        JobReportWPF.Properties.Resources.String_Dotsize);
                    vm_obj.Gravure3DAnalogScreenValueText = JobReportWPF.Properties.Resources.String_Angle;
                    vm_obj.Gravure3DAnalogScreenValueExtText = JobReportWPF.Properties.Resources.String_Degree;
                    vm_obj.Gravure3DAnalogScreenHeadertext = JobReportWPF.Properties.Resources.String_3DGravure;
                    // Screen printing reuses the same three fields, switching the labels from 3D
                    // gravure angle in degrees to analog screen size in millimetres.
                    if (vm_obj.SelectedJobObjectDetailsData.ObjectFlexoData.IsScreenPrinting)
                    {
                        vm_obj.Gravure3DAnalogScreenValueText = JobReportWPF.Properties.Resources.String_Size;
                        vm_obj.Gravure3DAnalogScreenValueExtText = JobReportWPF.Properties.Resources.EnumString_LenghtUnit_Mm;
                        vm_obj.Gravure3DAnalogScreenHeadertext = JobReportWPF.Properties.Resources.String_Analog_Screen;
                    }

                    FixedPage fixedPageOutput = new FixedPage();
                    fixedPageOutput.Children.Add(outputRasterPage).ToString();
                    fixedPageOutput.Margin = new Thickness(65, 50, 50, 65);

                    PageContent pageContentOutput = new PageContent();
                    pageContentOutput.Child = fixedPageOutput;

                    document.Pages.Add(pageContentOutput);

                    uiIndex++;

                    //RDT MARKING, if 2 or 3
                    if (
                        (vm_obj.SelectedJobObjectDetailsData.ObjectFlexoData.IsGravurePrinting ||
                        vm_obj.SelectedJobObjectDetailsData.ObjectFlexoData.IsReliefPrinting) &&
                        (vm_obj.SelectedJobObjectDetailsData.ObjectOutputData.PreProcessingInt == 2 ||
                        vm_obj.SelectedJobObjectDetailsData.ObjectOutputData.PreProcessingInt == 3) ||
                        //marking mode 'without Cutdie'
                        (vm_obj.SelectedJobObjectDetailsData.ObjectData.CamFileTypeInt == (int)CAMInterOpLib._ECAMFileType.CAMFileType_CylinderTransferFile ||
                        vm_obj.SelectedJobObjectDetailsData.HasInlayObject))
                    {
                        // This marking page is added when the object is gravure or relief with
                        // pre-processing value 2 or 3, or when it is a cylinder transfer file or
                        // has an inlay object. It shares the output page's view model.
                        JobReportItemFlexoMarkingPage flexoMarkingPage = new JobReportItemFlexoMarkingPage();
                        flexoMarkingPage.DataContext = vm_obj;

                        // The marking page's number is kept apart from PageNumber, since both
                        // pages bind to the same view model.
                        vm_obj.PageNumberForFlexo = uiIndex;

                        #region Printing Page DataTemplate
                        FixedPage fixedPageOutputFlexoMarkings = new FixedPage();
                        fixedPageOutputFlexoMarkings.Children.Add(flexoMarkingPage).ToString();
                        fixedPageOutputFlexoMarkings.Margin = new Thickness(65, 50, 50, 65);

                        PageContent pageContentOutputFlexoMarkings = new PageContent();
                        pageContentOutputFlexoMarkings.Child = fixedPageOutputFlexoMarkings;

                        document.Pages.Add(pageContentOutputFlexoMarkings);
                        #endregion // Printing Page DataTemplate
                        //next page
                        uiIndex++;
                    }
                }
            }

            // The document is assigned only after all pages are built.
            ReportViewer.Document = document;
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Returns the page settings of the named printer. For an empty or null name it returns
        /// those of the installed printer flagged as default, or null when no installed printer is
        /// the default.
        /// </summary>
        public static PageSettings GetPrinterPageInfo(String printerName)
        {
            // If no printer name specified use default printer
            if (string.IsNullOrEmpty(printerName))
            {
                foreach (var printer in PrinterSettings.InstalledPrinters)
                {
                    PrinterSettings pSettings = new PrinterSettings();
                    pSettings.PrinterName = printer.ToString();
                    if (pSettings.IsDefaultPrinter)
                    {
                        return pSettings.DefaultPageSettings;
                    }
                }
                return null;
            }
            else
            {
                PrinterSettings pSettings = new PrinterSettings();
                pSettings.PrinterName = printerName;
                return pSettings.DefaultPageSettings;
            }
        }

        #endregion // #region Report Preview
    }
}
