/*
 * Drives the filter bar over a WPF DataGrid of pending jobs. It keeps one PendingJobFilter and
 * installs a predicate on the grid's item view whenever a filter changes. InitFilters copies the
 * stored settings into the filter, refreshes all bindings and applies the filter. Toggling a
 * filter also writes the four toggle flags back to the EJB list settings of the registry, while
 * text and date changes only re-filter. The archive command is enabled only while
 * IsJobArchivingActive is true, and it archives done jobs through the spooler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CAMInterOpLib;
using RegistryModuleLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.View;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// View model of the filter bar of the pending job list (JobSpoolingView): the filters of the
    /// EJB list settings, the text and date filter, and archiving of the done jobs.
    /// </summary>
    public class JobSpoolingVM : ViewModelBase
    {
        /// <summary>
        /// This is the grid whose item view is filtered; if it is null, ApplyFilter does nothing.
        /// </summary>
        private readonly DataGrid m_PendingJobsList;
        private readonly PendingJobFilter m_Filter = new PendingJobFilter();
        private bool m_boIsJobArchivingActive;
        private RelayCommand m_ArchivePendingCommand;

        public JobSpoolingVM(DataGrid u_PendingJobsList)
        {
            m_PendingJobsList = u_PendingJobsList;
            // CanExecute reads IsJobArchivingActive each time the command is queried.
            m_ArchivePendingCommand = new RelayCommand(ArchivePending, () => IsJobArchivingActive);
        }

        public bool IsJobArchivingActive
        {
            get { return m_boIsJobArchivingActive; }
            set
            {
                if (m_boIsJobArchivingActive != value)
                {
                    m_boIsJobArchivingActive = value;
                    OnPropertyChanged("IsJobArchivingActive");
                }
            }
        }

        /// <summary>
        /// Takes the EJB list settings read by the page and applies them to the list.
        /// </summary>
        public void InitFilters(bool u_boFilterDone, bool u_boFilterOtherMachines, bool u_boFilterForeignUsers, bool u_boFilterByDate,
            string u_strClientAddr, string u_strUserFilter, string u_strMachineFilter, bool u_boSortDESC, int u_inFilters)
        {
            m_Filter.FilterDone = u_boFilterDone;
            m_Filter.FilterOtherMachines = u_boFilterOtherMachines;
            m_Filter.FilterForeignUsers = u_boFilterForeignUsers;
            m_Filter.FilterByDate = u_boFilterByDate;
            m_Filter.ClientAddr = u_strClientAddr;
            m_Filter.UserFilter = u_strUserFilter;
            m_Filter.MachineFilter = u_strMachineFilter;
            m_Filter.SortDESC = u_boSortDESC;
            m_Filter.Filters = u_inFilters;
            // An empty property name notifies every binding at once, so all toggles show the
            // loaded values.
            OnPropertyChanged(string.Empty);
            ApplyFilter();
        }

        #region filter properties (toggles of the filter bar)
        public bool FilterDone
        {
            get { return m_Filter.FilterDone; }
            // Toggles are persisted, so FilterChanged is called with saving on.
            set { m_Filter.FilterDone = value; FilterChanged("FilterDone", true); }
        }

        public bool FilterOtherMachines
        {
            get { return m_Filter.FilterOtherMachines; }
            set { m_Filter.FilterOtherMachines = value; FilterChanged("FilterOtherMachines", true); }
        }

        public bool FilterForeignUsers
        {
            get { return m_Filter.FilterForeignUsers; }
            set { m_Filter.FilterForeignUsers = value; FilterChanged("FilterForeignUsers", true); }
        }

        public bool FilterByDate
        {
            get { return m_Filter.FilterByDate; }
            set { m_Filter.FilterByDate = value; FilterChanged("FilterByDate", true); }
        }

        public string FilterText
        {
            get { return m_Filter.FilterText; }
            // Text and dates are not stored in the registry; they only re-filter the list.
            set { m_Filter.FilterText = value; FilterChanged("FilterText", false); }
        }

        public DateTime? DateFrom
        {
            get { return m_Filter.DateFrom; }
            set { m_Filter.DateFrom = value; FilterChanged("DateFrom", false); }
        }

        public DateTime? DateTo
        {
            get { return m_Filter.DateTo; }
            set { m_Filter.DateTo = value; FilterChanged("DateTo", false); }
        }
        #endregion

        public ICommand ArchivePendingCommand
        {
            get { return m_ArchivePendingCommand; }
        }

        private void FilterChanged(string u_strName, bool u_boSaveSettings)
        {
            // The steps run in order: notify the view, optionally save, then re-filter. A failed
            // save still re-filters, because SaveFilterSettings catches its own errors.
            OnPropertyChanged(u_strName);
            if (u_boSaveSettings)
            {
                SaveFilterSettings();
            }
            ApplyFilter();
        }

        private void ApplyFilter()
        {
            if (m_PendingJobsList != null)
            {
                // Assigning a predicate makes the view re-evaluate every row against the current
                // m_Filter. Rows that are not PendingJobsViewRecord reach Accepts as null and are
                // rejected.
                m_PendingJobsList.Items.Filter = (o) =>
                {
                    PendingJobsViewRecord job = o as PendingJobsViewRecord;
                    return m_Filter.Accepts(job, (job != null) ? job.JobDevice : "");
                };
            }
        }

        /// <summary>
        /// The toggled filters are stored in the EJB list settings, with the other settings as read.
        /// </summary>
        private void SaveFilterSettings()
        {
            IGeneralSettings regSettings = null;
            try
            {
                ArionGlobals.DllGetArionRegistry(ref regSettings, false);
                sbyte boFilterDone, boFilterOtherMachines, boFilterForeignUsers, boSortDESC, boPapersRollFrame, boFilterByDate;
                int inSortField, inFilters;
                string bstrClientAddr, bstrUserFilter, bstrMachineFilter;
                // All eleven values are read first, so the sort order, client address, user and
                // machine filters, paper roll frame and Filters value are written back as read.
                // Only the four toggles come from m_Filter.
                regSettings.GetEJBListSettings(out boFilterDone, out boFilterOtherMachines, out boFilterForeignUsers, out boSortDESC,
                    out inSortField, out boPapersRollFrame, out bstrClientAddr, out bstrUserFilter, out bstrMachineFilter, out boFilterByDate, out inFilters);
                // Convert.ToSByte turns true into 1 and false into 0.
                regSettings.SetEJBListSettings(Convert.ToSByte(m_Filter.FilterDone), Convert.ToSByte(m_Filter.FilterOtherMachines), Convert.ToSByte(m_Filter.FilterForeignUsers), boSortDESC,
                    inSortField, boPapersRollFrame, bstrClientAddr, bstrUserFilter, bstrMachineFilter, Convert.ToSByte(m_Filter.FilterByDate), inFilters);
            }
            catch (Exception exc)
            {
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
            }
            finally
            {
                // The COM reference is released in both the success and the failure path.
                if (regSettings != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(regSettings);
            }
        }

        /// <summary>
        /// Moves every done, not yet archived job the list shows (as filtered) and no device holds
        /// to the archive: the spooler archives it (IJobSpooler.ArchiveSpoolerJob).
        /// </summary>
        private void ArchivePending()
        {
            try
            {
                OutputWPFDlg wndTES = Application.Current.MainWindow as OutputWPFDlg;
                // The spooler is the CAM output module of the main window's device view model.
                IJobSpooler jobSpooler = wndTES.GetDeviceVM().GetCAMOutputModule() as IJobSpooler;

                // Items yields only the rows the filter accepts, so hidden jobs are never
                // archived. ToList takes a snapshot, so the loop does not iterate the live view
                // while archiving.
                foreach (PendingJobsViewRecord job in m_PendingJobsList.Items.OfType<PendingJobsViewRecord>().ToList())
                {
                    // DevIDLoaded below 0 means the job is loaded on no device; for example, a
                    // done job with DevIDLoaded 2 is skipped.
                    if (job.State == _EPendingJobState.JobState_Done && !job.ArchivedJob && job.DevIDLoaded < 0)
                    {
                        jobSpooler.ArchiveSpoolerJob(job.Path);
                    }
                }
                // After archiving, the spooling list is reset and pending list updates are
                // re-enabled with 1.
                wndTES.GetArrangerVM().ResetSpoolingList();
                jobSpooler.EnablePendingListUpdates(1);
            }
            catch (Exception exc)
            {
                // An exception stops the loop at that job; jobs archived before it remain
                // archived.
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(exc));
            }
        }

        protected override void DisposeManagedResources()
        {
            // Only the command reference is dropped; the grid and the filter are kept.
            m_ArchivePendingCommand = null;
        }

        protected override void DisposeUnmanagedResources()
        {
        }
    }
}
