using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.View;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// The filters of the pending job list (EJB list settings of the registry plus the text and
    /// date filter of the page), and the reading of the spooler's job table (PendingJobs.db) in
    /// the order of the stored sort field.
    /// </summary>
    public class PendingJobFilter
    {
        public bool FilterDone { get; set; }
        public bool FilterOtherMachines { get; set; }
        public bool FilterForeignUsers { get; set; }
        public bool FilterByDate { get; set; }
        public string ClientAddr { get; set; }
        public string UserFilter { get; set; }
        public string MachineFilter { get; set; }
        public bool SortDESC { get; set; }
        public int Filters { get; set; }
        public string FilterText { get; set; }
        public DateTime? DateFrom { get; set; }
        public DateTime? DateTo { get; set; }

        /// <summary>
        /// True if the job stays in the list. u_strJobDevice is the name of the device the job is
        /// assigned to ("" if none).
        /// </summary>
        public bool Accepts(PendingJobStruct u_Job, string u_strJobDevice)
        {
            if (u_Job == null)
            {
                return false;
            }
            if (FilterDone && u_Job.State == _EPendingJobState.JobState_Done)
            {
                return false;
            }
            // Jobs of no device are kept; only jobs assigned to another machine are hidden.
            if (FilterOtherMachines && !string.IsNullOrEmpty(MachineFilter) && !string.IsNullOrEmpty(u_strJobDevice)
                && !string.Equals(u_strJobDevice, MachineFilter, StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }
            if (FilterForeignUsers)
            {
                string strUser = string.IsNullOrEmpty(UserFilter) ? Environment.UserName : UserFilter;
                if (!string.Equals(u_Job.Creator ?? "", strUser, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            if (FilterByDate)
            {
                DateTime dtCreated;
                if (!DateTime.TryParse(u_Job.Created, CultureInfo.InvariantCulture, DateTimeStyles.None, out dtCreated))
                {
                    return false;
                }
                if ((DateFrom.HasValue && dtCreated.Date < DateFrom.Value.Date) || (DateTo.HasValue && dtCreated.Date > DateTo.Value.Date))
                {
                    return false;
                }
            }
            if (!string.IsNullOrEmpty(FilterText))
            {
                string strName = System.IO.Path.GetFileNameWithoutExtension(u_Job.RelativePath ?? "");
                if (strName.IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) < 0
                    && (u_Job.OrderNumber ?? "").IndexOf(FilterText, StringComparison.OrdinalIgnoreCase) < 0)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Column of the jobs table for a sort field of the EJB list settings; null keeps the
        /// table order (priority is never sorted, see JobSpoolingView).
        /// </summary>
        private static string SortColumn(int u_inSortField)
        {
            int inField = u_inSortField & ~(int)_ESortJobList.SortJobList_Desc;
            switch ((_ESortJobList)inField)
            {
                case _ESortJobList.SortJobList_Name: return "relative_job_path";
                case _ESortJobList.SortJobList_Order: return "order_number";
                case _ESortJobList.SortJobList_Time: return "created_time";
                case _ESortJobList.SortJobList_Creator: return "creator";
                case _ESortJobList.SortJobList_State: return "status";
                case _ESortJobList.SortJobList_Progress: return "progress";
                case _ESortJobList.SortJobList_Remaining: return "remaining_time";
                case _ESortJobList.SortJobList_Device: return "device_id";
                default: return null;
            }
        }

        /// <summary>
        /// Reads every job of the spooler's table, sorted by u_inSortField (bit SortJobList_Desc:
        /// descending), with the state and file flags as JobSpoolingView shows them.
        /// </summary>
        public static List<PendingJobStruct> ReadPendingJobs(SQLiteConnection u_Connection, int u_inSortField, string u_strEngravingDir, string u_strArchiveDir)
        {
            List<PendingJobStruct> jobs = new List<PendingJobStruct>();
            string strColumn = SortColumn(u_inSortField);
            string strOrder = (strColumn == null) ? "rowid" :
                strColumn + (((u_inSortField & (int)_ESortJobList.SortJobList_Desc) != 0) ? " DESC" : " ASC") + ", rowid";
            using (SQLiteCommand cmd = u_Connection.CreateCommand())
            {
                cmd.CommandText = "SELECT * FROM jobs ORDER BY " + strOrder;
                using (SQLiteDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        PendingJobStruct job = new PendingJobStruct(reader["relative_job_path"].ToString());
                        _SimplePendingJobInfoStruct info = new _SimplePendingJobInfoStruct();
                        info.boArchivedJob = Convert.ToSByte(reader["archived"]);
                        info.bstrJobFileName = MakeJobPathAbsolute(job.RelativePath, Convert.ToBoolean(info.boArchivedJob) ? u_strArchiveDir : u_strEngravingDir);
                        // De-queued jobs (state above done) are shown as waiting.
                        int inState = Convert.ToInt32(reader["status"]);
                        info.eState = (_EPendingJobState)((inState > 2) ? 1 : inState);
                        info.inProgress = Convert.ToInt32(reader["progress"]);
                        info.inDevId = Convert.ToInt32(reader["device_id"]);
                        info.inDevIdLoaded = Convert.ToInt32(reader["loaded_device_id"]);
                        info.inCopies = Convert.ToInt32(reader["copies"]);
                        info.bstrCreator = reader["creator"].ToString();
                        info.bstrTime = reader["created_time"].ToString();
                        info.bstrRemaining = reader["remaining_time"].ToString();
                        info.bstrEstimated = reader["estimated_time"].ToString();
                        info.bstrOrderNumber = reader["order_number"].ToString();
                        info.boValidI40Parameters = Convert.ToSByte(reader["I40params_valid"]);
                        info.inPriority = Convert.ToInt32(reader["priority"]);
                        SetFileFlags(ref info);
                        job.AssignFrom(ref info);
                        jobs.Add(job);
                    }
                }
            }
            return jobs;
        }

        private static string MakeJobPathAbsolute(string u_strRelative, string u_strDir)
        {
            if (System.IO.Path.IsPathRooted(u_strRelative) || string.IsNullOrEmpty(u_strDir))
            {
                return u_strRelative;
            }
            return System.IO.Path.Combine(u_strDir, u_strRelative.TrimStart(new char[] { '.', '\\', '/' }));
        }

        /// <summary>
        /// Job file present (.ejb/.cjb), aborted (.int/.cint of an unloaded, unfinished job) and
        /// done files (.done*/.cdone*) beside the job file.
        /// </summary>
        private static void SetFileFlags(ref _SimplePendingJobInfoStruct u_Info)
        {
            u_Info.boJobExists = 0;
            u_Info.boAbortedJob = 0;
            u_Info.boHasDoneJobs = 0;
            string strDir = System.IO.Path.GetDirectoryName(u_Info.bstrJobFileName);
            if (!string.IsNullOrEmpty(strDir) && Directory.Exists(strDir))
            {
                foreach (FileInfo fileInfo in new DirectoryInfo(strDir).GetFiles(System.IO.Path.GetFileNameWithoutExtension(u_Info.bstrJobFileName) + ".*"))
                {
                    string strExt = fileInfo.Extension;
                    if (strExt == ".ejb" || strExt == ".cjb")
                        u_Info.boJobExists = 1;
                    if (u_Info.inDevIdLoaded < 0 && u_Info.inProgress < 100 && (strExt == ".int" || strExt == ".cint"))
                        u_Info.boAbortedJob = 1;
                    if (strExt.IndexOf(".done") == 0 || strExt.IndexOf(".cdone") == 0)
                        u_Info.boHasDoneJobs = 1;
                }
            }
            u_Info.boDoneMissing = Convert.ToSByte(u_Info.eState == _EPendingJobState.JobState_Done && u_Info.boHasDoneJobs == 0);
        }
    }
}
