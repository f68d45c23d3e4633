/*
 * Holds the job report state that the pages bind to, and drives all reads and writes of the job
 * database through one JobReportsDbAccessor. InitViewModel must run first: it fills the statistic
 * choice lists and, only for the instance the main window returns from GetJobReportsVM, opens the
 * database, loads the date ranges and devices, and runs the first search. After that the search
 * parameters feed DoSearchCommand, which replaces JobDataList. Setting SelectedJob loads its
 * objects and selects the first one, and that in turn loads that object's details. The statistics
 * settings feed UpdateChartData, which queries one date range per time bucket and merges the
 * counts into chart series. m_boDBPathOK guards every query: while it is false, searches, detail
 * loads and chart updates do nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.ModernUI.Presentation;
using GALDEVIO.JobReportWPF.JobChartDefines;
using GALDEVIO.JobReportWPF.JobReportsDefines;
using GALDEVIO.JobReportWPF.Model;
using GALDEVIO.JobReportWPF.Properties;

namespace GALDEVIO.JobReportWPF.ViewModel
{
    /// <summary>
    /// Raised by the SelectedJob setter after a new job and its first object have been loaded, so
    /// that subscribers can rebuild the menu for that job. MainWindow_Closed drops all subscribers.
    /// </summary>
    public delegate void RebuildMenuEventHandler(object sender);

    /// <summary>
    /// Central data of the job report program: the job database, the job search and selection, the
    /// details of the selected job and object, the statistics and the properties of the print pages.
    /// The main window's instance opens the database; the instances made for print pages only hold data.
    /// </summary>
    public class JobReportVM : INotifyPropertyChanged, IDisposable
    {
        #region Member
        /// <summary>Version the last step of ConvertDB writes; older databases are converted.</summary>
        private const int cinCurrentDBVersion = 58014;
        /// <summary>Read by the print preview through MainWindow.GetJobReportsVM().</summary>
        internal JobReportsDbAccessor m_DbAccessor = new JobReportsDbAccessor();
        /// <summary>True once a job database is open and checked.</summary>
        public bool m_boDBPathOK = false;

        /// <summary>
        /// Path of the database last in use. SelectDBCommandAction only overwrites it after a new
        /// file has opened, so it stays the fallback that is reopened when a newly chosen file
        /// fails.
        /// </summary>
        private string m_strDBFilePath = "";
        /// <summary>
        /// Set in InitViewModel. Only the instance that the main window returns from
        /// GetJobReportsVM opens a database; instances made for print pages keep this false.
        /// </summary>
        private bool m_boIsMainVM = false;

        /// <summary>
        /// DoSearchCommand replaces this collection with the one from the accessor instead of
        /// refilling it, so bindings follow the PropertyChanged of JobDataList, not collection
        /// changes.
        /// </summary>
        private ObservableCollection<CJobReportJobData> m_JobDataList = new ObservableCollection<CJobReportJobData>();
        /// <summary>
        /// The field is never replaced and its property has no setter. This class only clears and
        /// reads it: each search empties it, and deleting jobs and the report preview act on its
        /// entries.
        /// </summary>
        private ObservableCollection<CJobReportJobData> m_SelectedJobList = new ObservableCollection<CJobReportJobData>();
        /// <summary>
        /// A fresh CJobReportJobData stands for "no job"; the SelectedJob setter checks JobId
        /// against -1 before it queries anything.
        /// </summary>
        private CJobReportJobData m_SelectedJob = new CJobReportJobData();
        private ObservableCollection<CJobReportObjectData> m_JobObjectList = new ObservableCollection<CJobReportObjectData>();
        private CJobReportObjectData m_SelectedJobObjectData = new CJobReportObjectData();
        /// <summary>
        /// Created in the constructor so that bindings have a non-null details object before any
        /// object is selected.
        /// </summary>
        private CJobObjectDetailsData m_SelectedJobObjectDetailsData;
        /// <summary>
        /// Stays null for jobs whose measurement mode is None, so measurement pages must expect
        /// null here.
        /// </summary>
        private CJobReportPrintformMeasureData m_SelectedJobPrintformMeasureData;
        private EMainPageHelper m_eSelectedMainPage = EMainPageHelper.MainPage_Report;

        private string m_strSearchFilter = "";
        /// <summary>
        /// The search range defaults to the last month up to today, until LoadDatabaseRanges
        /// replaces it with the range of the open database.
        /// </summary>
        private DateTime m_dtSearchFrom = DateTime.Today.AddMonths(-1);
        private DateTime m_dtSearchTo = DateTime.Today;
        private uint m_uiSelectedJobType = 0;
        private ObservableCollection<string> m_DeviceList = new ObservableCollection<string>();
        private ObservableCollection<string> m_SerialList = new ObservableCollection<string>();
        /// <summary>
        /// This resource string is both the display text and the "no filter" value: FillSerialList
        /// compares against it, and searches pass it on to the accessor unchanged.
        /// </summary>
        private string m_strSelectedDevice = Resources.String_AllDevices;
        private string m_strSelectedSerial = Resources.String_AllDeviceSerials;

        /// <summary>
        /// Set by SetDetailsLinksByView to the same collection instance as m_VisibleDetailsLinks;
        /// nothing here filters it.
        /// </summary>
        private LinkCollection m_AvailableDetailsLinks;
        private LinkCollection m_VisibleDetailsLinks;

        private string m_strStatisticSearchFilter = "";
        private ObservableCollection<ChartSeries> m_StatisticSeries = new ObservableCollection<ChartSeries>();
        /// <summary>
        /// Null until InitViewModel runs; UpdateChartData checks the selected period for null
        /// before using it.
        /// </summary>
        private List<JobStatisticPeriodeParams> m_StatisticPeriodeList;
        private JobStatisticPeriodeParams m_SelectedJobStatisticPeriode;
        /// <summary>
        /// UpdateChartData looks up the chart title with First on this list, so a selected
        /// criterion that is missing from it throws, and that exception ends in the error dialog.
        /// </summary>
        private List<KeyValuePair<EJobStaticicType, string>> m_StatisticCriteriaList;
        private EJobStaticicType m_eSelectedStatisticCriterion = EJobStaticicType.JobStatus;
        private string m_strStatisticChartTitle = "";
        private DateTime m_dtStatisticFrom = DateTime.Today.AddMonths(-1);
        private DateTime m_dtStatisticTo = DateTime.Today;
        private string m_strSelectedStatisticDevice = Resources.String_AllDevices;
        private string m_strSelectedStatisticSerial = Resources.String_AllDeviceSerials;
        private ObservableCollection<string> m_StatisticSerialList = new ObservableCollection<string>();

        /// <summary>
        /// The page numbers and texts below are plain values that are set on instances made for
        /// print pages and shown by those pages; none of them starts a query.
        /// </summary>
        private uint m_uiPageNumber = 1;
        private uint m_uiPageNumberForFlexo = 1;
        private bool m_boShowObjectList = true;
        /// <summary>
        /// Defaults to a percent sign until the page that uses it sets another unit text.
        /// </summary>
        private string m_strDepthPowerLimitText = "%";
        private string m_strReliefLabelText = "";
        private string m_strGravure3DAnalogScreenValueText = "";
        private string m_strGravure3DAnalogScreenValueExtText = "";
        private string m_strGravure3DAnalogScreenHeadertext = "";

        /// <summary>
        /// Every command is created on the first read of its property and then reused, so a binding
        /// always gets the same instance.
        /// </summary>
        private RelayCommand m_SearchCommand;
        private RelayCommand m_SelectDBCommand;
        private RelayCommand m_DeleteJobsCommand;
        private RelayCommand m_ReportPreviewCommand;
        private RelayCommand m_StatisticPreviewCommand;
        private RelayCommand m_UpdateChartCommand;
        /// <summary>
        /// Lets Dispose run more than once while closing the accessor only on the first call.
        /// </summary>
        private bool m_boDisposed = false;
        #endregion Member

        public event RebuildMenuEventHandler RebuildMenuEvent;
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Builds only the details object; the choice lists wait for InitViewModel, and no database
        /// work happens here.
        /// </summary>
        public JobReportVM()
        {
            m_SelectedJobObjectDetailsData = new CJobObjectDetailsData();
        }

        #region Lifecycle
        /// <summary>
        /// Fills the choice lists. The main window's instance also opens the job database (from the
        /// command line, else the default file), checks it, converts an old version and loads the date
        /// ranges, devices and serials, then searches the jobs (the search page came in before the
        /// database was open). False: no database could be opened, the program ends.
        /// </summary>
        public bool InitViewModel()
        {
            // Day comes first because index 0 is taken as the default period just below.
            m_StatisticPeriodeList = new List<JobStatisticPeriodeParams>
            {
                new JobStatisticPeriodeParams { TimeGranularity = ETimeGranularity.Day, Name = Resources.String_Period_Day },
                new JobStatisticPeriodeParams { TimeGranularity = ETimeGranularity.WeekDay, Name = Resources.String_Period_WeekDay },
                new JobStatisticPeriodeParams { TimeGranularity = ETimeGranularity.Week, Name = Resources.String_Period_Week },
                new JobStatisticPeriodeParams { TimeGranularity = ETimeGranularity.Month, Name = Resources.String_Period_Month },
                new JobStatisticPeriodeParams { TimeGranularity = ETimeGranularity.Quarter, Name = Resources.String_Period_Quarter },
                new JobStatisticPeriodeParams { TimeGranularity = ETimeGranularity.Year, Name = Resources.String_Period_Year },
            };
            m_SelectedJobStatisticPeriode = m_StatisticPeriodeList[0];
            // JobStatus comes first to match the default of m_eSelectedStatisticCriterion.
            m_StatisticCriteriaList = new List<KeyValuePair<EJobStaticicType, string>>
            {
                new KeyValuePair<EJobStaticicType, string>(EJobStaticicType.JobStatus, Resources.String_JobStatus_All),
                new KeyValuePair<EJobStaticicType, string>(EJobStaticicType.Length, Resources.String_JobCriteria_MediumLength),
                new KeyValuePair<EJobStaticicType, string>(EJobStaticicType.Cicumference, Resources.String_JobCriteria_Circumference),
                new KeyValuePair<EJobStaticicType, string>(EJobStaticicType.Mesh, Resources.String_JobCriteria_Mesh),
            };
            m_strStatisticChartTitle = Resources.String_Jobs;

            // Application.Current is null when no WPF application is running, and MainWindow can
            // be a window of another type; both cases leave mainWnd null, and the instance counts
            // as a print-page instance.
            MainWindow mainWnd = Application.Current == null ? null : Application.Current.MainWindow as MainWindow;
            // This is a reference comparison: only the very object the main window holds is the
            // main instance. Every other instance returns true here with its lists filled and no
            // database open.
            m_boIsMainVM = (mainWnd != null && mainWnd.GetJobReportsVM() == this);
            if (!m_boIsMainVM)
                return true;

            // GetCommandLineArgs puts the program path at index 0, so args[1] is the first user
            // argument. Without one, the default database file under the common application data
            // folder is used.
            string[] args = Environment.GetCommandLineArgs();
            m_strDBFilePath = args.Length > 1 ? args[1] : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "bestIMAGE", "engraveprot.db");
            // OpenDatabase has already shown its own error. The loop then offers the file dialog
            // again, until a file opens or the user cancels, which makes InitViewModel return
            // false.
            while (!OpenDatabase(m_strDBFilePath))
            {
                // The user picks another file or gives up.
                string strNewPath;
                if (!SelectDBFile(out strNewPath))
                    return false;
                m_strDBFilePath = strNewPath;
            }
            // The search page was bound before any database was open, so this first search fills
            // the job list with the range that LoadDatabaseRanges just set.
            DoSearchCommand();
            return true;
        }

        /// <summary>
        /// Clearing the flag turns every later search, selection load and chart update into a
        /// no-op, and dropping the subscribers stops menu rebuilds. The database itself stays open
        /// until Dispose.
        /// </summary>
        public void MainWindow_Closed()
        {
            m_boDBPathOK = false;
            RebuildMenuEvent = null;
        }

        /// <summary>
        /// Safe to call twice: the flag makes CloseDb run only on the first call.
        /// </summary>
        public void Dispose()
        {
            if (m_boDisposed)
                return;
            m_boDisposed = true;
            m_DbAccessor.CloseDb();
        }
        #endregion Lifecycle

        #region Database
        /// <summary>
        /// Opens, checks and if needed converts the database, then loads date range, devices and
        /// serials. Errors are shown; false: this file cannot be used.
        /// </summary>
        private bool OpenDatabase(string u_strPath)
        {
            // Cleared before anything else, so any failed step below leaves searches and detail
            // loads disabled instead of reading a half-opened file.
            m_boDBPathOK = false;
            if (string.IsNullOrEmpty(u_strPath))
            {
                ModernUI.Windows.Controls.ModernDialog.ShowErrorMessage(Resources.String_EmptyDBName, Resources.String_Error, MessageBoxButton.OK);
                return false;
            }
            try
            {
                m_DbAccessor.OpenDb(u_strPath);
                if (!m_DbAccessor.IsJobDatabase())
                {
                    ModernUI.Windows.Controls.ModernDialog.ShowErrorMessage(string.Format(Resources.String_WrongDB, u_strPath), Resources.String_Error, MessageBoxButton.OK);
                    return false;
                }
                // Only older versions start a conversion; a version equal to or above the constant
                // is used as it is. Answering No returns false, and InitViewModel then asks for
                // another file.
                if (m_DbAccessor.GetCurrentDBVersion() < cinCurrentDBVersion)
                {
                    if (MessageBox.Show(Resources.String_Warning_WrongDBVersion, Resources.String_Warning, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                        return false;
                    m_DbAccessor.ConvertDB(u_strPath);
                }
                // This runs while m_boDBPathOK is still false, so FillSerialList skips its
                // database query inside the device setters. Both devices are set to "all" at that
                // point anyway, so each serial list holds only its "all serials" entry either way.
                LoadDatabaseRanges();
                m_boDBPathOK = true;
                return true;
            }
            catch (Exception ex)
            {
                // The exception text is added on a new line under the connect message, and the
                // file is treated as unusable.
                ModernUI.Windows.Controls.ModernDialog.ShowErrorMessage(string.Format(Resources.String_ConnectToDBFailed, u_strPath) + Environment.NewLine + ex.Message, Resources.String_Error, MessageBoxButton.OK);
                return false;
            }
        }

        /// <summary>Date range of the jobs, then the device list (all devices first).</summary>
        internal void LoadDatabaseRanges()
        {
            // Both dates start at today and are passed by ref, so today is what remains if the
            // accessor does not change them.
            DateTime dtLowest = DateTime.Today, dtHighest = DateTime.Today;
            m_DbAccessor.GetDateRangesOfDB(ref dtLowest, ref dtHighest);
            // Only the date part is kept, so the search and statistic ranges start at midnight of
            // the first and last job days.
            m_dtSearchFrom = dtLowest.Date;
            m_dtSearchTo = dtHighest.Date;
            m_dtStatisticFrom = dtLowest.Date;
            m_dtStatisticTo = dtHighest.Date;

            // The list is rebuilt with "all devices" as entry 0, and empty device names from the
            // database are skipped.
            m_DeviceList.Clear();
            m_DeviceList.Add(Resources.String_AllDevices);
            foreach (string strDevice in m_DbAccessor.GetDevicesOfDB())
            {
                if (!string.IsNullOrEmpty(strDevice))
                    m_DeviceList.Add(strDevice);
            }
            // Going through the setters instead of the fields refills both serial lists and resets
            // both selected serials to "all".
            SelectedDevice = Resources.String_AllDevices;
            SelectedStatisticDevice = Resources.String_AllDevices;
            // The date fields above were set without notification; a null property name tells WPF
            // bindings that all properties may have changed.
            OnPropertyChanged(null);
        }

        private bool SelectDBFile(out string u_strPath)
        {
            // The dialog opens with the current path filled in. The out value is set before
            // ShowDialog, so it holds the current path when the user cancels.
            View.DBSelectionDlg dlg = new View.DBSelectionDlg(m_strDBFilePath);
            u_strPath = m_strDBFilePath;
            // ShowDialog returns a nullable bool, so comparing with true treats both false and
            // null as a cancel.
            if (dlg.ShowDialog() != true)
                return false;
            u_strPath = dlg.DBFilePath;
            return true;
        }

        /// <summary>
        /// On success the new path is recorded, the selection is reset (which empties the object
        /// list and details and raises the menu rebuild) and the search runs again. On failure the
        /// previous file is reopened and the result of that call is ignored.
        /// </summary>
        private void SelectDBCommandAction()
        {
            string strPath;
            if (!SelectDBFile(out strPath))
                return;
            if (OpenDatabase(strPath))
            {
                m_strDBFilePath = strPath;
                SelectedJob = new CJobReportJobData();
                DoSearchCommand();
            }
            else
            {
                // OpenDb closed the previous database before the new one failed: it is opened again.
                OpenDatabase(m_strDBFilePath);
            }
        }

        public string DBFilePath
        {
            get { return m_strDBFilePath; }
        }
        #endregion Database

        #region Search
        /// <summary>
        /// The setter notifies on every assignment, without comparing values, so each search
        /// refreshes the job list binding.
        /// </summary>
        public ObservableCollection<CJobReportJobData> JobDataList
        {
            get { return m_JobDataList; }
            set { m_JobDataList = value; OnPropertyChanged("JobDataList"); }
        }

        public ObservableCollection<CJobReportJobData> SelectedJobList
        {
            get { return m_SelectedJobList; }
        }

        /// <summary>
        /// Unlike most setters here, this one notifies only when the page actually changes.
        /// </summary>
        public EMainPageHelper SelectedMainPage
        {
            get { return m_eSelectedMainPage; }
            set { if (m_eSelectedMainPage != value) { m_eSelectedMainPage = value; OnPropertyChanged("SelectedMainPage"); } }
        }

        /// <summary>Text searched in job, object and calibration names; setting it searches again.</summary>
        public string SearchFilter
        {
            get { return m_strSearchFilter; }
            set
            {
                m_strSearchFilter = value ?? "";
                OnPropertyChanged("SearchFilter");
                DoSearchCommand();
            }
        }

        /// <summary>
        /// Changing the dates, job type, device or serial does not search; only SearchCommand or a
        /// change of the filter text does.
        /// </summary>
        public DateTime DateSearchFrom
        {
            get { return m_dtSearchFrom; }
            set { m_dtSearchFrom = value; OnPropertyChanged("DateSearchFrom"); }
        }

        public DateTime DateSearchTo
        {
            get { return m_dtSearchTo; }
            set { m_dtSearchTo = value; OnPropertyChanged("DateSearchTo"); }
        }

        /// <summary>Job types (the printform measurement mode of the job): 0 output jobs, 1 and 2 measurements.</summary>
        public List<KeyValuePair<uint, string>> JobTypeList
        {
            get
            {
                return new List<KeyValuePair<uint, string>>
                {
                    new KeyValuePair<uint, string>(0, "Output"),
                    new KeyValuePair<uint, string>(1, "Printform measurement"),
                    new KeyValuePair<uint, string>(2, "Printform measurement without drum"),
                };
            }
        }

        public uint SelectedJobType
        {
            get { return m_uiSelectedJobType; }
            set { m_uiSelectedJobType = value; OnPropertyChanged("SelectedJobType"); }
        }

        public ObservableCollection<string> DeviceList
        {
            get { return m_DeviceList; }
        }

        public ObservableCollection<string> SerialList
        {
            get { return m_SerialList; }
        }

        /// <summary>Device of the search; the serial list follows it.</summary>
        public string SelectedDevice
        {
            get { return m_strSelectedDevice; }
            set
            {
                m_strSelectedDevice = value ?? Resources.String_AllDevices;
                FillSerialList(m_SerialList, m_strSelectedDevice);
                m_strSelectedSerial = Resources.String_AllDeviceSerials;
                OnPropertyChanged("SelectedDevice");
                OnPropertyChanged("SelectedSerial");
            }
        }

        public string SelectedSerial
        {
            get { return m_strSelectedSerial; }
            set { m_strSelectedSerial = value ?? Resources.String_AllDeviceSerials; OnPropertyChanged("SelectedSerial"); }
        }

        /// <summary>
        /// Shared by the search and statistic serial lists. Entry 0 is always "all serials"; the
        /// database is queried only while one is open and a single device is chosen, and empty
        /// serials are skipped.
        /// </summary>
        private void FillSerialList(ObservableCollection<string> u_List, string u_strDevice)
        {
            u_List.Clear();
            u_List.Add(Resources.String_AllDeviceSerials);
            if (m_boDBPathOK && u_strDevice != Resources.String_AllDevices)
            {
                foreach (string strSerial in m_DbAccessor.GetSerialsOfDevice(u_strDevice))
                {
                    if (!string.IsNullOrEmpty(strSerial))
                        u_List.Add(strSerial);
                }
            }
        }

        public ICommand SearchCommand
        {
            // The lazy getters below all follow this pattern: one RelayCommand per action, made on
            // first use.
            get { return m_SearchCommand ?? (m_SearchCommand = new RelayCommand(DoSearchCommand)); }
        }

        public ICommand SelectDBCommand
        {
            get { return m_SelectDBCommand ?? (m_SelectDBCommand = new RelayCommand(SelectDBCommandAction)); }
        }

        /// <summary>Searches the jobs with the date range, filter, job type, device and serial.</summary>
        public void DoSearchCommand()
        {
            if (!m_boDBPathOK)
                return;
            try
            {
                m_SelectedJobList.Clear();
                JobDataList = m_DbAccessor.GetJobDataFromDB(m_dtSearchFrom, m_dtSearchTo, m_strSearchFilter, m_uiSelectedJobType, m_strSelectedDevice, m_strSelectedSerial);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ex);
            }
        }
        #endregion Search

        #region Selection and details
        /// <summary>
        /// The job whose details are shown (JobId -1: none). Setting it loads its objects and the
        /// details of the first one, and rebuilds the menu.
        /// </summary>
        public CJobReportJobData SelectedJob
        {
            get { return m_SelectedJob; }
            set
            {
                m_SelectedJob = value ?? new CJobReportJobData();
                OnPropertyChanged("SelectedJob");
                if (m_boDBPathOK && m_SelectedJob.JobId != -1)
                {
                    try
                    {
                        JobObjectList = m_DbAccessor.GetJobObjectDataFromDB(m_SelectedJob.JobId);
                        SelectedJobPrintformMeasureData = m_SelectedJob.JobType != CAMInterOpLib._EPrintformMeasurementMode.PrintformMeasurementMode_None ? m_DbAccessor.GetJobPrintformMeasureDataFromDB(m_SelectedJob.JobId) : null;
                    }
                    catch (Exception ex)
                    {
                        ZaldavexTextMgr.ShowErrorDlg(ex);
                        JobObjectList = new ObservableCollection<CJobReportObjectData>();
                    }
                }
                else
                {
                    JobObjectList = new ObservableCollection<CJobReportObjectData>();
                }
                // Selecting the first object, or an empty one, chains into the
                // SelectedJobObjectData setter, which loads or clears the details; the menu
                // rebuild therefore sees job, objects and details together.
                SelectedJobObjectData = JobObjectList.Count > 0 ? JobObjectList[0] : new CJobReportObjectData();
                if (RebuildMenuEvent != null)
                    RebuildMenuEvent(this);
            }
        }

        public ObservableCollection<CJobReportObjectData> JobObjectList
        {
            get { return m_JobObjectList; }
            set { m_JobObjectList = value; OnPropertyChanged("JobObjectList"); }
        }

        /// <summary>The object shown in the object details; setting it loads its details.</summary>
        public CJobReportObjectData SelectedJobObjectData
        {
            get { return m_SelectedJobObjectData; }
            set
            {
                m_SelectedJobObjectData = value ?? new CJobReportObjectData();
                OnPropertyChanged("SelectedJobObjectData");
                if (m_boDBPathOK && m_SelectedJobObjectData.SepId != -1)
                {
                    try
                    {
                        CJobObjectDetailsData details = LoadObjectDetails(m_SelectedJobObjectData.SepId);
                        details.ObjectData = m_SelectedJobObjectData;
                        SelectedJobObjectDetailsData = details;
                    }
                    catch (Exception ex)
                    {
                        ZaldavexTextMgr.ShowErrorDlg(ex);
                    }
                }
                else
                {
                    SelectedJobObjectDetailsData = new CJobObjectDetailsData();
                }
            }
        }

        public CJobObjectDetailsData SelectedJobObjectDetailsData
        {
            get { return m_SelectedJobObjectDetailsData; }
            set { m_SelectedJobObjectDetailsData = value; OnPropertyChanged("SelectedJobObjectDetailsData"); }
        }

        public CJobReportPrintformMeasureData SelectedJobPrintformMeasureData
        {
            get { return m_SelectedJobPrintformMeasureData; }
            set { m_SelectedJobPrintformMeasureData = value; OnPropertyChanged("SelectedJobPrintformMeasureData"); }
        }

        /// <summary>Output, raster, flexo, marking and inlay data of one object (separation).</summary>
        public CJobObjectDetailsData LoadObjectDetails(int u_inSepId)
        {
            CJobObjectDetailsData details = new CJobObjectDetailsData();
            details.ObjectOutputData = m_DbAccessor.GetJobOutputDataFromDB(u_inSepId);
            details.ObjectRasterData = m_DbAccessor.GetJobRasterDataFromDB(u_inSepId);
            details.ObjectFlexoData = m_DbAccessor.GetJobFlexoDataFromDB(u_inSepId);
            details.ObjectFlexoData.IsGravurePrinting = details.ObjectOutputData.PrintMethode == CAMInterOpLib._EPrintingMethod.PrintingMethod_Gravure;
            details.ObjectFlexoData.IsReliefPrinting = details.ObjectOutputData.PrintMethode == CAMInterOpLib._EPrintingMethod.PrintingMethod_Relief;
            details.ObjectFlexoData.IsScreenPrinting = details.ObjectOutputData.PrintMethode == CAMInterOpLib._EPrintingMethod.PrintingMethod_Screen;
            details.ObjectMarkingData = m_DbAccessor.GetJobMarkingObjectDataFromDB(u_inSepId);
            details.ObjectInlayData = m_DbAccessor.GetJobInlayObjectDataFromDB(u_inSepId);
            details.HasInlayObject = details.ObjectInlayData.Count > 0;
            return details;
        }

        /// <summary>The detail page hands over its links; all of them are shown.</summary>
        public void SetDetailsLinksByView(LinkCollection u_AvailableLinksOfView)
        {
            m_AvailableDetailsLinks = u_AvailableLinksOfView;
            VisibleDetailsLinks = m_AvailableDetailsLinks;
        }

        public LinkCollection VisibleDetailsLinks
        {
            get { return m_VisibleDetailsLinks; }
            set { m_VisibleDetailsLinks = value; OnPropertyChanged("VisibleDetailsLinks"); }
        }

        public ICommand DeleteJobsCommand
        {
            get { return m_DeleteJobsCommand ?? (m_DeleteJobsCommand = new RelayCommand(DeleteJobsCommandAction)); }
        }

        /// <summary>Deleting jobs needs a granted access level (the default is no access) and a confirmation.</summary>
        private void DeleteJobsCommandAction()
        {
            if (!m_boDBPathOK || m_SelectedJobList.Count == 0)
                return;
            View.ServiceAccessValidationDialog dlgAccess = new View.ServiceAccessValidationDialog();
            if (dlgAccess.ShowDialog() != true || dlgAccess.GetAccessLevel == default(ArionInterOpTypesLib._EAccessLevel))
                return;
            if (MessageBox.Show(string.Format(Resources.String_Warning_DeleteJobs, m_SelectedJobList.Count), Resources.String_Warning, MessageBoxButton.YesNo, MessageBoxImage.Warning) != MessageBoxResult.Yes)
                return;
            try
            {
                // The loop runs over a copy of the selection. If one delete throws, the jobs
                // deleted before it stay deleted and the rest are not tried; the selection is
                // reset and the search runs again either way.
                foreach (CJobReportJobData jobData in m_SelectedJobList.ToList())
                    m_DbAccessor.DeleteJobDataFromDB(jobData.JobId);
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ex);
            }
            SelectedJob = new CJobReportJobData();
            DoSearchCommand();
        }

        public ICommand ReportPreviewCommand
        {
            get { return m_ReportPreviewCommand ?? (m_ReportPreviewCommand = new RelayCommand(ReportPreviewCommandAction)); }
        }

        /// <summary>
        /// Does nothing without selected jobs. Otherwise it opens the preview as a non-modal window
        /// owned by the main window, after ReportPreview has been called on it.
        /// </summary>
        private void ReportPreviewCommandAction()
        {
            if (m_SelectedJobList.Count == 0)
                return;
            Printing.JobReportViewer viewer = new Printing.JobReportViewer();
            viewer.Owner = Application.Current.MainWindow;
            viewer.ReportPreview();
            viewer.Show();
        }
        #endregion Selection and details

        #region Print page
        /// <summary>
        /// Page numbers that a print page shows for the main page and the flexo page; setting them
        /// only notifies.
        /// </summary>
        public uint PageNumber
        {
            get { return m_uiPageNumber; }
            set { m_uiPageNumber = value; OnPropertyChanged("PageNumber"); }
        }

        public uint PageNumberForFlexo
        {
            get { return m_uiPageNumberForFlexo; }
            set { m_uiPageNumberForFlexo = value; OnPropertyChanged("PageNumberForFlexo"); }
        }

        public bool ShowObjectList
        {
            get { return m_boShowObjectList; }
            set { m_boShowObjectList = value; OnPropertyChanged("ShowObjectList"); }
        }

        public string DepthPowerLimitText
        {
            get { return m_strDepthPowerLimitText; }
            set { m_strDepthPowerLimitText = value; OnPropertyChanged("DepthPowerLimitText"); }
        }

        public string ReliefLabelText
        {
            get { return m_strReliefLabelText; }
            set { m_strReliefLabelText = value; OnPropertyChanged("ReliefLabelText"); }
        }

        public string Gravure3DAnalogScreenValueText
        {
            get { return m_strGravure3DAnalogScreenValueText; }
            set { m_strGravure3DAnalogScreenValueText = value; OnPropertyChanged("Gravure3DAnalogScreenValueText"); }
        }

        public string Gravure3DAnalogScreenValueExtText
        {
            get { return m_strGravure3DAnalogScreenValueExtText; }
            set { m_strGravure3DAnalogScreenValueExtText = value; OnPropertyChanged("Gravure3DAnalogScreenValueExtText"); }
        }

        public string Gravure3DAnalogScreenHeadertext
        {
            get { return m_strGravure3DAnalogScreenHeadertext; }
            set { m_strGravure3DAnalogScreenHeadertext = value; OnPropertyChanged("Gravure3DAnalogScreenHeadertext"); }
        }
        #endregion Print page

        #region Statistics
        /// <summary>Setting the filter recomputes the charts.</summary>
        public string StatisticSearchFilter
        {
            get { return m_strStatisticSearchFilter; }
            set
            {
                m_strStatisticSearchFilter = value ?? "";
                OnPropertyChanged("StatisticSearchFilter");
                UpdateChartData();
            }
        }

        public ObservableCollection<ChartSeries> StatisticSeries
        {
            get { return m_StatisticSeries; }
            set { m_StatisticSeries = value; OnPropertyChanged("StatisticSeries"); }
        }

        public List<JobStatisticPeriodeParams> StatisticPeriodeList
        {
            get { return m_StatisticPeriodeList; }
        }

        public JobStatisticPeriodeParams SelectedJobStatisticPeriode
        {
            get { return m_SelectedJobStatisticPeriode; }
            set { m_SelectedJobStatisticPeriode = value; OnPropertyChanged("SelectedJobStatisticPeriode"); }
        }

        public List<KeyValuePair<EJobStaticicType, string>> StatisticCriteriaList
        {
            get { return m_StatisticCriteriaList; }
        }

        public EJobStaticicType SelectedStatisticCriterion
        {
            get { return m_eSelectedStatisticCriterion; }
            set { m_eSelectedStatisticCriterion = value; OnPropertyChanged("SelectedStatisticCriterion"); }
        }

        public string StatisticChartTitle
        {
            get { return m_strStatisticChartTitle; }
            set { m_strStatisticChartTitle = value; OnPropertyChanged("StatisticChartTitle"); }
        }

        public DateTime DateStatisticFrom
        {
            get { return m_dtStatisticFrom; }
            set { m_dtStatisticFrom = value; OnPropertyChanged("DateStatisticFrom"); }
        }

        public DateTime DateStatisticTo
        {
            get { return m_dtStatisticTo; }
            set { m_dtStatisticTo = value; OnPropertyChanged("DateStatisticTo"); }
        }

        /// <summary>
        /// Works like SelectedDevice but fills the statistic serial list and resets the statistic
        /// serial.
        /// </summary>
        public string SelectedStatisticDevice
        {
            get { return m_strSelectedStatisticDevice; }
            set
            {
                m_strSelectedStatisticDevice = value ?? Resources.String_AllDevices;
                FillSerialList(m_StatisticSerialList, m_strSelectedStatisticDevice);
                m_strSelectedStatisticSerial = Resources.String_AllDeviceSerials;
                OnPropertyChanged("SelectedStatisticDevice");
                OnPropertyChanged("SelectedStatisticSerial");
            }
        }

        public ObservableCollection<string> StatisticSerialList
        {
            get { return m_StatisticSerialList; }
        }

        public string SelectedStatisticSerial
        {
            get { return m_strSelectedStatisticSerial; }
            set { m_strSelectedStatisticSerial = value ?? Resources.String_AllDeviceSerials; OnPropertyChanged("SelectedStatisticSerial"); }
        }

        public ICommand UpdateChartCommand
        {
            get { return m_UpdateChartCommand ?? (m_UpdateChartCommand = new RelayCommand(UpdateChartData)); }
        }

        public ICommand StatisticPreviewCommand
        {
            get { return m_StatisticPreviewCommand ?? (m_StatisticPreviewCommand = new RelayCommand(StatisticPreviewCommandAction)); }
        }

        /// <summary>
        /// Opens the non-modal statistics preview only when there is at least one series to show.
        /// </summary>
        private void StatisticPreviewCommandAction()
        {
            if (m_StatisticSeries.Count == 0)
                return;
            Statistic.JobStatisticViewer viewer = new Statistic.JobStatisticViewer();
            viewer.Owner = Application.Current.MainWindow;
            viewer.StatisticPreview();
            viewer.Show();
        }

        /// <summary>
        /// One chart series per time bucket of the period (day, week, month, quarter, year; for
        /// WeekDay the seven weekdays summed over the period), each with the job counts of the
        /// chosen criterion.
        /// </summary>
        public void UpdateChartData()
        {
            if (!m_boDBPathOK || m_SelectedJobStatisticPeriode == null)
                return;
            try
            {
                StatisticSeries = BuildStatisticSeries(m_dtStatisticFrom.Date, m_dtStatisticTo.Date, m_SelectedJobStatisticPeriode.TimeGranularity, m_eSelectedStatisticCriterion);
                StatisticChartTitle = Resources.String_Jobs + " - " + m_StatisticCriteriaList.First(c => c.Key == m_eSelectedStatisticCriterion).Value;
            }
            catch (Exception ex)
            {
                ZaldavexTextMgr.ShowErrorDlg(ex);
            }
        }

        /// <summary>
        /// WeekDay always gives seven series, Monday to Sunday, even for an empty range, and runs
        /// one count query per day of the range for each weekday. For a range from one Monday to
        /// the Sunday thirteen days later, the Monday series sums the counts of its two Mondays.
        /// </summary>
        internal ObservableCollection<ChartSeries> BuildStatisticSeries(DateTime u_dtFrom, DateTime u_dtTo, ETimeGranularity u_eGranularity, EJobStaticicType u_eCriterion)
        {
            ObservableCollection<ChartSeries> series = new ObservableCollection<ChartSeries>();
            if (u_eGranularity == ETimeGranularity.WeekDay)
            {
                // Monday first; each weekday sums the counts of its days in the period.
                DayOfWeek[] days = { DayOfWeek.Monday, DayOfWeek.Tuesday, DayOfWeek.Wednesday, DayOfWeek.Thursday, DayOfWeek.Friday, DayOfWeek.Saturday, DayOfWeek.Sunday };
                foreach (DayOfWeek day in days)
                {
                    ChartSeries weekDaySeries = new ChartSeries
                    {
                        SeriesDisplayName = CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedDayName(day),
                        ChartSeriesItems = new ObservableCollection<ChartValues>()
                    };
                    for (DateTime dt = u_dtFrom; dt <= u_dtTo; dt = dt.AddDays(1))
                    {
                        if (dt.DayOfWeek == day)
                            AddCounts(weekDaySeries.ChartSeriesItems, GetCriterionCounts(dt, dt, u_eCriterion));
                    }
                    series.Add(weekDaySeries);
                }
                return series;
            }

            // The other periods step through buckets aligned to their start, such as the first of
            // the month. If the start date is after the end date, no bucket is made and the result
            // is empty.
            DateTime dtStart = BucketStart(u_dtFrom, u_eGranularity);
            while (dtStart <= u_dtTo)
            {
                DateTime dtNext = NextBucket(dtStart, u_eGranularity);
                // Only the first and last buckets are clipped to the range. For Month from the
                // 15th of January to the 10th of March, the queries cover 15–31 January, all of
                // February and 1–10 March, while the names still use the bucket starts.
                DateTime dtFrom = dtStart < u_dtFrom ? u_dtFrom : dtStart;
                DateTime dtTo = dtNext.AddDays(-1) > u_dtTo ? u_dtTo : dtNext.AddDays(-1);
                ChartSeries bucket = new ChartSeries
                {
                    SeriesDisplayName = BucketName(dtStart, u_eGranularity),
                    ChartSeriesItems = new ObservableCollection<ChartValues>()
                };
                AddCounts(bucket.ChartSeriesItems, GetCriterionCounts(dtFrom, dtTo, u_eCriterion));
                series.Add(bucket);
                dtStart = dtNext;
            }
            return series;
        }

        /// <summary>Counts of one date range: per job status, or per length, circumference or mesh value.</summary>
        internal List<KeyValuePair<string, int>> GetCriterionCounts(DateTime u_dtFrom, DateTime u_dtTo, EJobStaticicType u_eCriterion)
        {
            List<KeyValuePair<string, int>> counts = new List<KeyValuePair<string, int>>();
            ObservableCollection<CStatisticScreenCriteriaData> criteriaData = null;
            switch (u_eCriterion)
            {
                case EJobStaticicType.JobStatus:
                    KeyValuePair<EJobReportStatus, string>[] states =
                    {
                        new KeyValuePair<EJobReportStatus, string>(EJobReportStatus.Succeeded, Resources.String_JobStatus_Succeeded),
                        new KeyValuePair<EJobReportStatus, string>(EJobReportStatus.Failed, Resources.String_JobStatus_Failed),
                        new KeyValuePair<EJobReportStatus, string>(EJobReportStatus.Cancelled, Resources.String_JobStatus_Cancelled),
                        new KeyValuePair<EJobReportStatus, string>(EJobReportStatus.Aborted, Resources.String_JobStatus_Aborted),
                        new KeyValuePair<EJobReportStatus, string>(EJobReportStatus.Started, Resources.String_JobStatus_Started),
                    };
                    foreach (KeyValuePair<EJobReportStatus, string> state in states)
                        counts.Add(new KeyValuePair<string, int>(state.Value, m_DbAccessor.GetNrOfJobsFromStatusEnum(u_dtFrom, u_dtTo, m_strStatisticSearchFilter, (int)state.Key, m_strSelectedStatisticDevice, m_strSelectedStatisticSerial)));
                    return counts;
                case EJobStaticicType.Length:
                    criteriaData = m_DbAccessor.GetNrOfJobsFromScreenLength(u_dtFrom, u_dtTo, m_strStatisticSearchFilter, m_strSelectedStatisticDevice, m_strSelectedStatisticSerial);
                    break;
                case EJobStaticicType.Cicumference:
                    criteriaData = m_DbAccessor.GetNrOfJobsFromCircum(u_dtFrom, u_dtTo, m_strStatisticSearchFilter, m_strSelectedStatisticDevice, m_strSelectedStatisticSerial);
                    break;
                case EJobStaticicType.Mesh:
                    criteriaData = m_DbAccessor.GetNrOfJobsFromMesh(u_dtFrom, u_dtTo, m_strStatisticSearchFilter, m_strSelectedStatisticDevice, m_strSelectedStatisticSerial);
                    break;
            }
            if (criteriaData != null)
            {
                foreach (CStatisticScreenCriteriaData data in criteriaData)
                    counts.Add(new KeyValuePair<string, int>(data.Criteria.ToString("0.##", CultureInfo.CurrentCulture), data.Count));
            }
            return counts;
        }

        /// <summary>
        /// Merges counts by label: a label that is already present gets its count added, and a new
        /// label is appended. For example, Succeeded 3 on one Monday and Succeeded 2 on the next
        /// make one Succeeded item of 5, and items stay in the order their labels first appeared.
        /// </summary>
        private static void AddCounts(ObservableCollection<ChartValues> u_Items, List<KeyValuePair<string, int>> u_Counts)
        {
            foreach (KeyValuePair<string, int> count in u_Counts)
            {
                ChartValues item = u_Items.FirstOrDefault(v => v.Name == count.Key);
                if (item == null)
                    u_Items.Add(new ChartValues { Name = count.Key, Value = count.Value });
                else
                    item.Value += count.Value;
            }
        }

        /// <summary>
        /// For Week, (DayOfWeek + 6) % 7 is the number of days since Monday: Sunday (0) gives 6,
        /// Monday (1) gives 0 and Wednesday (3) gives 2. For Quarter, month 5 gives (4 / 3) * 3 + 1
        /// = 4, so April. Day and any other value return the date unchanged.
        /// </summary>
        private static DateTime BucketStart(DateTime u_dt, ETimeGranularity u_eGranularity)
        {
            switch (u_eGranularity)
            {
                case ETimeGranularity.Week: return u_dt.AddDays(-(((int)u_dt.DayOfWeek + 6) % 7));
                case ETimeGranularity.Month: return new DateTime(u_dt.Year, u_dt.Month, 1);
                case ETimeGranularity.Quarter: return new DateTime(u_dt.Year, (u_dt.Month - 1) / 3 * 3 + 1, 1);
                case ETimeGranularity.Year: return new DateTime(u_dt.Year, 1, 1);
                default: return u_dt;
            }
        }

        /// <summary>
        /// Steps to the next bucket start. Because month steps always start from the first of a
        /// month, AddMonths never has to shorten a day.
        /// </summary>
        private static DateTime NextBucket(DateTime u_dt, ETimeGranularity u_eGranularity)
        {
            switch (u_eGranularity)
            {
                case ETimeGranularity.Week: return u_dt.AddDays(7);
                case ETimeGranularity.Month: return u_dt.AddMonths(1);
                case ETimeGranularity.Quarter: return u_dt.AddMonths(3);
                case ETimeGranularity.Year: return u_dt.AddYears(1);
                default: return u_dt.AddDays(1);
            }
        }

        /// <summary>
        /// Names as the statistics preview reads them back: day "d NL M NL yyyy", week and quarter
        /// starting with two digits, month with the culture's abbreviated month name, year the number.
        /// </summary>
        private static string BucketName(DateTime u_dt, ETimeGranularity u_eGranularity)
        {
            switch (u_eGranularity)
            {
                case ETimeGranularity.Week:
                    return ISOWeek.GetWeekOfYear(u_dt).ToString("D2") + Environment.NewLine + ISOWeek.GetYear(u_dt);
                case ETimeGranularity.Month:
                    return CultureInfo.CurrentCulture.DateTimeFormat.GetAbbreviatedMonthName(u_dt.Month) + Environment.NewLine + u_dt.Year;
                case ETimeGranularity.Quarter:
                    return ((u_dt.Month - 1) / 3 + 1).ToString("D2") + Environment.NewLine + u_dt.Year;
                case ETimeGranularity.Year:
                    return u_dt.Year.ToString();
                default:
                    return u_dt.Day + Environment.NewLine + u_dt.Month + Environment.NewLine + u_dt.Year;
            }
        }
        #endregion Statistics

        /// <summary>
        /// The handler is copied to a local first, so the null check and the call use the same
        /// delegate even if a subscriber leaves between them.
        /// </summary>
        protected void OnPropertyChanged(string u_strPropertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(u_strPropertyName));
        }
    }
}
