/*
 * Code-behind for a WPF page that lists pending output jobs, lets the user sort them, and keeps
 * the status of each visible row current. When the page is shown it does the following: it resets
 * the arranger's spooling list, reads the spooler's device and job-editor lists and archiving
 * parameters, loads filter and sort settings through the registry interface, opens a read-only
 * SQLite connection to the pending jobs database and turns the spooler's pending-list updates back
 * on. Rows are tracked as the DataGrid realizes and discards them. A five-second DispatcherTimer
 * re-reads every tracked row from the database and pushes the result into its record. Exceptions
 * raised in the row events are stored and rethrown on the next tick, so they reach the error
 * dialog. Leaving or unloading the page stops the timer, closes the connection and disables
 * spooler updates; leaving also saves column widths to the per-user registry, and the next visit
 * restores them.
 */
using CAMInterOpLib;
using RegistryModuleLib;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Microsoft.Win32;

using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using GALDEVIO.ModernUI.Windows;
using GALDEVIO.ModernUI.Windows.Navigation;
using System.Runtime.ExceptionServices;

#pragma warning disable 618

namespace GALDEVIO.Zaldavex.OutputWPF.View
{
	/// <summary>
	/// Interaction logic for JobSpoolingView.xaml
	/// </summary>
	public partial class JobSpoolingView : System.Windows.Controls.Page, IContent
	{
		/// <summary>
		/// Taken from the main window and bound to Grid_Pendings; holds the spooling list and the
		/// device and job-editor dictionaries filled in OnNavigatedTo.
		/// </summary>
		ArrangerVM	m_ArrangerVM;
		/// <summary>
		/// View model for the filter commands, created over the PendingJobs_List grid; carries the
		/// archiving flag and the filter state.
		/// </summary>
		JobSpoolingVM	m_SpoolingVM;
		/// <summary>
		/// Records whose rows the DataGrid currently has realized; only these are refreshed by the
		/// timer, and the Contains check in LoadingRow keeps each record in the list once.
		/// </summary>
		private List<PendingJobsViewRecord> m_ListLoadedJobs = new List<PendingJobsViewRecord>();
		/// <summary>
		/// Created lazily by the first loaded row and set back to null whenever it is stopped by
		/// navigation or unloading.
		/// </summary>
		DispatcherTimer				m_JobUpdateTimer = null;
		/// <summary>
		/// Null while no database is open; LoadingRow ignores rows while it is null, so rows are
		/// then never refreshed from the database.
		/// </summary>
		SQLiteConnection            m_JobDbConnection_RO = null;
		string m_strEngravingDbDir;
		string m_strArchiveDir;
		/// <summary>
		/// First exception caught in a row load or unload handler; while it is set both handlers do
		/// nothing, until the timer tick rethrows and clears it.
		/// </summary>
		Exception					m_excDuringLoadingUnloading = null;
		///<summary>Защитная последовательность обрезаемых символов для пути к архивированному заданию</summary> 
		char[] c_acTrimPath = new char[] { '.','\\','/'};

		//---------------------------------------------------------------------------
		public JobSpoolingView()
		{
			InitializeComponent();

			// The main window must be an OutputWPFDlg, otherwise wndTES is null and the next line
			// throws.
			OutputWPFDlg wndTES	= Application.Current.MainWindow as OutputWPFDlg;
			m_ArrangerVM		= wndTES.GetArrangerVM();
			m_SpoolingVM		= new JobSpoolingVM(PendingJobs_List);
			Grid_Pendings.DataContext			= m_ArrangerVM;
			Panel_FilterCommands.DataContext	= m_SpoolingVM;

			// The archive button's visibility is computed by MultiBooleanToVisibilityConverter
			// from the arranger's IsJobEditor and the spooling view model's IsJobArchivingActive,
			// both bound one-way.
			MultiBinding  multiBnd = new MultiBinding();
			multiBnd.Converter = new MultiBooleanToVisibilityConverter();
			multiBnd.Bindings.Add(new Binding("IsJobEditor") { Source = m_ArrangerVM, Mode = BindingMode.OneWay });
			multiBnd.Bindings.Add(new Binding("IsJobArchivingActive") { Source = m_SpoolingVM, Mode = BindingMode.OneWay  });
			ArchivePending_Button.SetBinding(Button.VisibilityProperty, multiBnd);
			// The column selection is visible while its toggle is checked.
			Border_ColumnSelect.SetBinding(Border.VisibilityProperty, new Binding("IsChecked") { Source = Button_HideColumns, Converter = new BooleanToVisibilityConverter() });
		}
		//---------------------------------------------------------------------------
		private void ColumnSelect_Changed(object sender, RoutedEventArgs e)
		{
			// A column unchecked in the column selection is hidden (its width is then saved as NaN).
			CheckBox checkColumn = sender as CheckBox;
			// Only checkboxes whose DataContext is a DataGridColumn change a column; any other
			// sender is ignored.
			DataGridColumn column = checkColumn.DataContext as DataGridColumn;
			if (column != null)
				column.Visibility = (checkColumn.IsChecked == true) ? Visibility.Visible : Visibility.Collapsed;
		}
		//---------------------------------------------------------------------------
		private void PendingJobs_List_Sorting(object sender, DataGridSortingEventArgs e)
		{
			_ESortJobList	jobSortList;
			// The column's SortMemberPath must name a _ESortJobList member; if it does not,
			// nothing is changed apart from marking the event handled.
			if (Enum.TryParse(e.Column.SortMemberPath, out jobSortList))
			{
				IGeneralSettings	regSettings = null;
				try
				{
					// The registry interface is a COM object; the finally block releases it even
					// when a read or write throws.
					ArionGlobals.DllGetArionRegistry(ref regSettings, false);
					sbyte			boFilterDone, boFilterOtherMachines, boFilterForeignUsers, boSortDESC, boPapershowFrame, boAcceptHfOnly;
					int				inSortField;
					string			bstrClientAddr, bstrUserFilter, bstrMachineFilter;
					sbyte				boFilterByDate;
					int					inFilters;
					regSettings.GetEJBListSettings(out boFilterDone, out boFilterOtherMachines, out boFilterForeignUsers, out boSortDESC,
						out inSortField, out boPapershowFrame, out bstrClientAddr, out bstrUserFilter, out bstrMachineFilter, out boFilterByDate, out inFilters);
					// The new sort value starts as the column's enum value and may gain the Desc
					// flag below.
					int inSortFieldNew = (int)jobSortList;
					// With the SortIfFlashing filter bit set, the Desc flag is added at once;
					// without it, the priority column maps to 0.
					if ((inFilters & (int)_EEJBListFilters.EJBList_SortIfFlashing) == (int)_EEJBListFilters.EJBList_SortIfFlashing)	
						inSortFieldNew |= (int)_ESortJobList.SortJobList_Desc;
					else if (jobSortList == _ESortJobList.SortJobList_Priority)
						inSortFieldNew = 0;		// no sorting for the priority

					// The first click on a column sets ascending. Later clicks toggle direction
					// only for values above 1, and the Desc flag is added when switching to
					// descending, so values 0 and 1 never change direction after the first click.
					if (!e.Column.SortDirection.HasValue)
						e.Column.SortDirection = ListSortDirection.Ascending;
					else if (inSortFieldNew > 1 && e.Column.SortDirection.Value == ListSortDirection.Ascending)
					{
						e.Column.SortDirection = ListSortDirection.Descending;
						inSortFieldNew |= (int)_ESortJobList.SortJobList_Desc;
					}
					else if (inSortFieldNew > 1 && e.Column.SortDirection.Value == ListSortDirection.Descending)
					{
						e.Column.SortDirection = ListSortDirection.Ascending;
					}
					// update EJB list sort settings for CAM device
					if (inSortFieldNew != inSortField)
					{
						regSettings.SetEJBListSettings(boFilterDone, boFilterOtherMachines, boFilterForeignUsers, boSortDESC,
								inSortFieldNew, boPapershowFrame, bstrClientAddr, bstrUserFilter, bstrMachineFilter, boFilterByDate, inFilters);
						// re-init the pending list
						m_ArrangerVM.ResetSpoolingList();
						// enable device updates
						OutputWPFDlg wndTES	= Application.Current.MainWindow as OutputWPFDlg;
						IJobSpooler	jobSpooler = (wndTES.GetDeviceVM().GetCAMOutputModule() as IJobSpooler);
						if (jobSpooler != null)
						{
							jobSpooler.EnablePendingListUpdates(1);
						}
					}
				}
				finally
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(regSettings);
				}
			}
			// Always handled, so the DataGrid never reorders rows itself; the order comes only
			// from the spooler's list.
			e.Handled = true;
		}
		//---------------------------------------------------------------------------
		public void OnFragmentNavigation(FragmentNavigationEventArgs e)
		{
		}

		//---------------------------------------------------------------------------
		public void OnNavigatedFrom(NavigationEventArgs e)
		{
		}

		//---------------------------------------------------------------------------
		public void OnNavigatedTo(NavigationEventArgs e)
		{
			try
			{
				// Cleared first so the updates enabled further down fill an empty list.
				m_ArrangerVM.ResetSpoolingList();
				m_ArrangerVM.OutputPreviewActive = false;
				// get list of all available devices
				OutputWPFDlg			wndTES = Application.Current.MainWindow as OutputWPFDlg;
				IJobSpooler				jobSpooler = (wndTES.GetDeviceVM().GetCAMOutputModule() as IJobSpooler);
				string[]				astrDevices = null;
				int[]					aiDevIds = null;
				string[]				astrJobEditors = null;
				int[]					aiJobEditorIds = null;
				// The arrays come back in pairs: astrDevices[i] belongs to aiDevIds[i], and
				// astrJobEditors[i] to aiJobEditorIds[i].
				jobSpooler.GetSpoolerDeviceList( out astrDevices, out aiDevIds, out astrJobEditors, out aiJobEditorIds);
				sbyte					boArchivedJobs = 0;
				sbyte					boJobArchivingInterval = 0;
				string					bstrSuffix;
				string					bstrTime;
				sbyte					boSaveArchivedI40;
				// m_strArchiveDir is filled here and later used by MakeJobPathAbsolute to resolve
				// archived jobs.
				jobSpooler.GetJobArchivingParams(_EGetJobArchiveSetting.Setting_Default, out boArchivedJobs, out boJobArchivingInterval, 
					out m_strArchiveDir, out bstrSuffix, out bstrTime, out boSaveArchivedI40);
				m_SpoolingVM.IsJobArchivingActive = Convert.ToBoolean(boArchivedJobs);
					// Rebuilt on every visit. Add throws on a repeated device name or id, and the
					// outer catch then shows the error and skips the rest of the setup.
					m_ArrangerVM.SpoolingDevices = new List<string>();
					m_ArrangerVM.DeviceNameToIdDict = new Dictionary<string, int>();
					m_ArrangerVM.DeviceIdToNameDict = new Dictionary<int, string>();
					m_ArrangerVM.JobEditorIdToNameDict = new Dictionary<int, string>();
					
					for (int i = 0; i < astrDevices.Count(); ++i)
					{
						m_ArrangerVM.DeviceNameToIdDict.Add(astrDevices[i], aiDevIds[i]);
						m_ArrangerVM.DeviceIdToNameDict.Add(aiDevIds[i], astrDevices[i]);

						// Names ending in ")" and the "*" entry are always listed. Any other name
						// is listed only when more than two names contain it, itself included. For
						// example, "A" alongside "A (1)" and "A (2)" counts 3 and is listed, while
						// a lone "B" counts 1 and is not.
						if (!astrDevices[i].EndsWith(")") && astrDevices[i] != "*")
						{ 
							if (astrDevices.Count(x => x.Contains(astrDevices[i])) > 2)
							{
								m_ArrangerVM.SpoolingDevices.Add(astrDevices[i]);
							}
						} else
						{ 
							m_ArrangerVM.SpoolingDevices.Add(astrDevices[i]);
						}
					}
					for (int i = 0; i < astrJobEditors.Count(); i++)
					{
						m_ArrangerVM.JobEditorIdToNameDict.Add(aiJobEditorIds[i], astrJobEditors[i]);
					}

				// init pending jobs settings
				sbyte						boFilterDone, boFilterOtherMachines, boFilterForeignUsers, boSortDESC, boUseCompression;
				sbyte						boPapersRollFrame;
				int							inSortField, inFilters;
				// This default applies only if GetSQLiteDbCacheSize does not overwrite it.
				int                         inDbCacheSize = 3000;
				string						bstrClientAddr, bstrUserFilter, bstrMachineFilter;
				sbyte						boFilterByDate;
				IGeneralSettings			pRegistry = null;
				try
				{
					ArionGlobals.DllGetArionRegistry(ref pRegistry, false);
					pRegistry.GetEJBListSettings(out boFilterDone, out boFilterOtherMachines,out boFilterForeignUsers, out boSortDESC, 
						out inSortField, out boPapersRollFrame, out bstrClientAddr, out bstrUserFilter, out bstrMachineFilter, out boFilterByDate, out inFilters);
					pRegistry.GetEngravingJobDir(out m_strEngravingDbDir);
					pRegistry.GetSQLiteDbCacheSize(out inDbCacheSize);
				}
				finally
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(pRegistry);
				}

				m_SpoolingVM.InitFilters(Convert.ToBoolean(boFilterDone), Convert.ToBoolean(boFilterOtherMachines),
					Convert.ToBoolean(boFilterForeignUsers), Convert.ToBoolean(boFilterByDate), bstrClientAddr, bstrUserFilter, bstrMachineFilter,
					Convert.ToBoolean(boSortDESC), inFilters);

				// Tracked rows and the timer are dropped; the first row loaded afterwards creates
				// a new timer.
				m_ListLoadedJobs.Clear();
				if (m_JobUpdateTimer != null)
					m_JobUpdateTimer.Stop();
				m_JobUpdateTimer = null;
				// Opened at most once while the page stays shown. With FailIfMissing a missing
				// file makes Open throw, and the catch then skips re-enabling updates and
				// restoring the widths.
				if (!string.IsNullOrEmpty(m_strEngravingDbDir) && m_JobDbConnection_RO == null)
				{
					string bstrPath = Path.Combine(m_strEngravingDbDir, "PendingJobs.db");
					m_JobDbConnection_RO = new SQLiteConnection(string.Format("Data Source={0};Read Only=True;FailIfMissing=True;Journal Mode=Memory;Synchronous=Off;Cache Size ={1}", bstrPath, inDbCacheSize), true);
					m_JobDbConnection_RO.Open();
				}
				// enable device updates: the spooler pushes its pending list again into the list reset above
				jobSpooler.EnablePendingListUpdates(1);

				// Widths are stored by OnNavigatingFrom as comma-separated invariant-culture
				// numbers, one per column in index order.
				RegistryKey	regVeldevia		= Microsoft.Win32.Registry.CurrentUser.OpenSubKey("Software\\VeldeVia\\bestIMAGE\\CAMDevice");
				object		valueWidthColumns = (regVeldevia != null) ? regVeldevia.GetValue("PendingListColumnsWidth") : null;
				if (regVeldevia != null)
					regVeldevia.Close();
				if (valueWidthColumns != null && valueWidthColumns is string)
				{
					string[] values = ((string)valueWidthColumns).Split(new char[] { ',' });
					// Surplus values and surplus columns are ignored. "NaN" entries, written for
					// hidden columns, leave the width as it is, as do columns that are currently
					// hidden.
					int iMin = Math.Min(values.Length, PendingJobs_List.Columns.Count);
					for (int i = 0; i < iMin; ++i)
					{
						double dblWidth = double.NaN;
						double.TryParse(values[i], System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture, out dblWidth);
						if (!double.IsNaN(dblWidth) && PendingJobs_List.Columns[i].Visibility == Visibility.Visible)
						{
							PendingJobs_List.Columns[i].Width = dblWidth;
						}
					}
				}
			}
			catch (Exception exc)
			{
				// Any failure in the setup is reported in a dialog, and the steps after it are
				// skipped.
				ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
			}
		}

		//---------------------------------------------------------------------------
		public void OnNavigatingFrom(NavigatingCancelEventArgs e)
		{
			try
			{
				// Updates stop before the widths are read, so no refresh runs while the page is
				// being left.
				StopTimerAndUpdates();
				string			bstrNewValuePendingList = string.Empty;
				for (int i = 0; i < PendingJobs_List.Columns.Count; ++i)
				{
					// Hidden columns are saved as NaN. For example, widths 120, a hidden column
					// and 80.5 give "120,NaN,80.5".
					double			dblWidth = PendingJobs_List.Columns[i].ActualWidth;
					if (PendingJobs_List.Columns[i].Visibility != Visibility.Visible)
					{
						dblWidth = double.NaN;
					}
					bstrNewValuePendingList	+= dblWidth.ToString(CultureInfo.InvariantCulture);
					if (i < PendingJobs_List.Columns.Count - 1)
					{
						bstrNewValuePendingList += ",";
					}
				}
				// CreateSubKey opens the key or creates it if it does not exist yet.
				RegistryKey	regVeldevia = Microsoft.Win32.Registry.CurrentUser.CreateSubKey("Software\\VeldeVia\\bestIMAGE\\CAMDevice");
				regVeldevia.SetValue("PendingListColumnsWidth", bstrNewValuePendingList, RegistryValueKind.String);
				regVeldevia.Close();
			}
			catch (Exception exc)
			{
				ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
			}
		}
		//---------------------------------------------------------------------------
		private void Page_Unloaded(object sender, RoutedEventArgs e)
		{
			try
			{
				// exit with no code in the design mode
				if (DesignerProperties.GetIsInDesignMode(this))
					return;

				// The null checks in StopTimerAndUpdates let it run again after OnNavigatingFrom
				// has already called it.
				StopTimerAndUpdates();
			}
			catch (Exception exc)
			{
				ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
			}
		}
		//---------------------------------------------------------------------------
		private void StopTimerAndUpdates()
		{
			// Clearing the tracked records and dropping the timer means a later tick finds nothing
			// to refresh.
			m_ListLoadedJobs.Clear();
			if (m_JobUpdateTimer != null)
				m_JobUpdateTimer.Stop();
			m_JobUpdateTimer = null;
			if (m_JobDbConnection_RO != null)
			{
				m_JobDbConnection_RO.Close();
				m_JobDbConnection_RO = null;
			}
			// Stop updates on device's side
			OutputWPFDlg wndTES = Application.Current.MainWindow as OutputWPFDlg;
			if (wndTES != null)
			{
				DeviceVM	deviceVM = wndTES.GetDeviceVM();
				if (deviceVM != null)
				{
					// Unlike the other lookups this is a direct cast, so a module that is not an
					// IJobSpooler throws here.
					IJobSpooler	jobSpooler = (IJobSpooler)deviceVM.GetCAMOutputModule();
					// Setting this to 0 ends the spooler's pending-list updates. Showing the
					// page, sorting and archiving turn them back on with 1.
					jobSpooler.EnablePendingListUpdates(0);
				}
			}
		}
		//---------------------------------------------------------------------------
		private void PendingJobs_List_LoadingRow(object sender, DataGridRowEventArgs e)
		{
			// Rows are skipped while a stored exception is waiting for the timer or while no
			// database is open.
			if (m_excDuringLoadingUnloading != null || m_JobDbConnection_RO == null)
				return;
			try
			{
				if (e.Row.Item is PendingJobsViewRecord)
				{
					PendingJobsViewRecord job = e.Row.Item as PendingJobsViewRecord;
					// The DataGrid may load a row again for a record it already tracks; the check
					// keeps it from being added twice.
					if (!m_ListLoadedJobs.Contains(job))
					{
						m_ListLoadedJobs.Add(job);
						
						// start or continue the job status update timer
						if (m_JobUpdateTimer == null)
						{
							m_JobUpdateTimer = new DispatcherTimer();
							m_JobUpdateTimer.Tick += new EventHandler(m_JobUpdateTimer_Tick);
							m_JobUpdateTimer.Interval = new System.TimeSpan(0, 0, 0, 5);	// run every five seconds
							// The timer is stopped and then started, so the first tick comes five
							// seconds after this row.
							m_JobUpdateTimer.Stop();
							m_JobUpdateTimer.Start();
						}
						// update job data
						UpdateJobData(job);
					}
				}
			}
			catch (Exception exc)
			{
				// Errors are not shown here but stored for m_JobUpdateTimer_Tick to rethrow.
				m_excDuringLoadingUnloading = exc;
			}
		}
		//---------------------------------------------------------------------------
		private void PendingJobs_List_UnloadingRow(object sender, DataGridRowEventArgs e)
		{
			if (m_excDuringLoadingUnloading != null)
				return;
			try
			{
				if (e.Row.Item is PendingJobsViewRecord)
				{
					PendingJobsViewRecord job = e.Row.Item as PendingJobsViewRecord;
					// Removing a record that is not tracked leaves the list unchanged.
					m_ListLoadedJobs.Remove(job);
				}
			}
			catch (Exception exc)
			{
				m_excDuringLoadingUnloading = exc;
			}
		}
		//---------------------------------------------------------------------------
		private void m_JobUpdateTimer_Tick(object sender, EventArgs e)
		{
			try
			{
				// The timer is stopped while the rows are refreshed so that a slow pass cannot
				// overlap the next tick. It restarts at the end of a pass, and also after an error
				// dialog has been closed, so the periodic refresh continues.
				m_JobUpdateTimer.Stop();
				// check if there are current load exceptions that weren't cathced 
				if (m_excDuringLoadingUnloading != null)
				{
					// The field is cleared before the throw, so each stored exception is shown
					// once.
					Exception	excCopy = m_excDuringLoadingUnloading;
					m_excDuringLoadingUnloading = null;
					throw excCopy;
				}
				// Each tracked record is re-read, one query per record per tick.
				if (m_ListLoadedJobs.Count > 0)
				{
					foreach(PendingJobsViewRecord job in m_ListLoadedJobs)
					{
						UpdateJobData(job);
					}
				}
				m_JobUpdateTimer.Start();
			}
			catch (Exception exc)
			{
				// The error dialog is shown, then the timer restarts unless a stop has set it to
				// null meanwhile.
				ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
				if (m_JobUpdateTimer != null)
					m_JobUpdateTimer.Start();
			}
		}
		//---------------------------------------------------------------------------
		private string MakeJobPathAbsolute(string u_strRelative, bool u_boLookInArchive)
		{
			// Rooted paths are returned unchanged.
			if (Path.IsPathRooted(u_strRelative))
			{
				return u_strRelative;
			}
			// start with the engraving job directory
			string bstrEngravingDir = m_strEngravingDbDir;
			// update it if archiving is enabled
			if (!string.IsNullOrEmpty(m_strArchiveDir) & u_boLookInArchive)
			{
				bstrEngravingDir = m_strArchiveDir;
			}
			// Leading dots and slashes are trimmed so the path cannot step outside the base. For
			// example, "..\\Job1\\a.ejb" under "C:\\Jobs" becomes "C:\\Jobs\\Job1\\a.ejb".
			return Path.Combine(bstrEngravingDir,u_strRelative.TrimStart(c_acTrimPath));
		}
		//---------------------------------------------------------------------------
		private bool IsInsideJobArchiveDirectory(string u_strAbsolute)
		{
			// Without an archive directory no path counts as archived.
			if (string.IsNullOrEmpty(m_strArchiveDir))
			{
				return false;
			}
			// This is a prefix test: true only when the path starts with the archive directory
			// text exactly, compared case-sensitively.
			return u_strAbsolute.IndexOf(m_strArchiveDir) == 0;
		}
		
		//---------------------------------------------------------------------------
		private void UpdateJobData(PendingJobsViewRecord u_Job)
		{
			// Requires an open connection; callers reach this only after LoadingRow has checked
			// the connection, or while the timer runs.
			using (var cmd = m_JobDbConnection_RO.CreateCommand())
			{
				// The query is parameterised; only the first matching row is read, and when none
				// matches the record is left unchanged.
				cmd.CommandText = "SELECT * FROM jobs WHERE relative_job_path=@relativePath";
				cmd.Parameters.AddWithValue("@relativePath", u_Job.RelativePath);
				using (var reader = cmd.ExecuteReader())
				{
					try
					{
						if (reader.Read())
						{
							_SimplePendingJobInfoStruct		UpdateData = new _SimplePendingJobInfoStruct();
							UpdateData.boArchivedJob = Convert.ToSByte(reader["archived"]);
							UpdateData.bstrJobFileName = MakeJobPathAbsolute(u_Job.RelativePath,System.Convert.ToBoolean(UpdateData.boArchivedJob));
							// modify job state to display "de-queued" as "waiting" plus display basic info about state of engraving file(s)
							int iState = Convert.ToInt32(reader["status"]);
							// States beyond Done are shown as ReadyForOutput.
							if (iState > (int)_EPendingJobState.JobState_Done)
								iState = (int)_EPendingJobState.JobState_ReadyForOutput;
							// Enum.Parse accepts the numeric string even when no member has that
							// value.
							UpdateData.eState = (_EPendingJobState)Enum.Parse(typeof(_EPendingJobState), iState.ToString());
							UpdateData.inProgress = Convert.ToInt32(reader["progress"]);
							UpdateData.inDevId = Convert.ToInt32(reader["device_id"]);
							UpdateData.inDevIdLoaded = Convert.ToInt32(reader["loaded_device_id"]);
							UpdateData.inCopies = Convert.ToInt32(reader["copies"]);
							UpdateData.bstrCreator = reader["creator"].ToString();
							UpdateData.bstrTime = reader["created_time"].ToString();
							UpdateData.bstrRemaining = reader["remaining_time"].ToString();
							UpdateData.bstrEstimated = reader["estimated_time"].ToString();
							UpdateData.bstrOrderNumber = reader["order_number"].ToString();
							UpdateData.boValidI40Parameters = Convert.ToSByte(reader["I40params_valid"]);
							UpdateData.boJobExists = Convert.ToSByte(false);
							UpdateData.boAbortedJob = Convert.ToSByte(false);
							UpdateData.boHasDoneJobs = Convert.ToSByte(false);
							
							// check what files exist and report this in flags
							string			bstrLocalStorage = Path.GetDirectoryName(UpdateData.bstrJobFileName);
							if (Directory.Exists(bstrLocalStorage))
							{
								DirectoryInfo	Info = new DirectoryInfo(bstrLocalStorage);
								foreach (FileInfo fileInfo in Info.GetFiles(Path.GetFileNameWithoutExtension(UpdateData.bstrJobFileName) + ".*"))
								{
									string				bstrFileExt = Path.GetExtension(fileInfo.FullName);
									if (bstrFileExt == ".ejb" || bstrFileExt == ".cjb")
										UpdateData.boJobExists = Convert.ToSByte(true);
									// A job counts as aborted only while it is not loaded on a
									// device (id below 0), its progress is under 100, and an .int
									// or .cint file exists.
									if (UpdateData.inDevIdLoaded < 0 && UpdateData.inProgress < 100)
									{
										if (bstrFileExt == ".int" || bstrFileExt == ".cint")
											UpdateData.boAbortedJob = Convert.ToSByte(true);
									}
									// The test matches extensions that begin with ".done" or
									// ".cdone".
									if (bstrFileExt.IndexOf(".done")==0 || bstrFileExt.IndexOf(".cdone") == 0)
										UpdateData.boHasDoneJobs = Convert.ToSByte(true);
								}
							}
							// Flags a job in the Done state that has no done file beside it.
							UpdateData.boDoneMissing = Convert.ToSByte(UpdateData.eState == _EPendingJobState.JobState_Done
								&& Convert.ToBoolean(UpdateData.boHasDoneJobs) == false);
							UpdateData.inPriority = Convert.ToInt32(reader["priority"]);
							// The collected values are passed by reference to the record, which
							// updates itself through its Update method.
							u_Job.Update(ref UpdateData);
						}
					}
					finally
					{
						reader.Close();
					}
				}
			}
		}
	}
}
