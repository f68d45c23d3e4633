// The output module's part of the job spooler (stand-in, see HostOutputModule.cs): the spool, the
// pending jobs its caller puts there, by path relative to the engraving job directory. The spool is
// what PendingJobs.db in that directory holds (the jobs table the pending jobs page reads a row's data
// from), and while pending-list updates are on, its jobs are pushed to the arranger view model
// (IArrangerVM.UpdatePendingJob) when a job is spooled, saved or archived and when updates are turned on.
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using CAMInterOpLib;

namespace CAMHost
{
    public partial class HostOutputModule
    {
        /// <summary>The engraving job directory (the registry's): the spooled jobs' files and PendingJobs.db; none written while empty.</summary>
        public string EngravingJobDir { get; set; } = string.Empty;

        /// <summary>Puts a job in the spool; u_strRelativePath is its job file relative to the engraving job directory.</summary>
        public void SpoolJob(string u_strRelativePath, _SimplePendingJobInfoStruct u_Job)
        {
            PendingJobs[u_strRelativePath] = u_Job;
            PushPendingJobs();
        }

        /// <summary>The job file of a spooled job, as the page makes it: in the archive directory once archived.</summary>
        private string SpoolJobFile(string u_strRelativePath, bool u_boArchived)
        {
            if (Path.IsPathRooted(u_strRelativePath))
                return u_strRelativePath;
            string strDir = (u_boArchived && !string.IsNullOrEmpty(ArchiveDirectory)) ? ArchiveDirectory : EngravingJobDir;
            return Path.Combine(strDir, u_strRelativePath.TrimStart('.', '\\', '/'));
        }

        /// <summary>The spool's key of a job path the page hands back (its relative path or its job file).</summary>
        private string SpoolKey(string u_strJobPath)
        {
            string strPath = u_strJobPath ?? string.Empty;
            string strKey = PendingJobs.Keys.FirstOrDefault(k => string.Equals(k, strPath, StringComparison.OrdinalIgnoreCase)
                || string.Equals(SpoolJobFile(k, PendingJobs[k].boArchivedJob != 0), strPath, StringComparison.OrdinalIgnoreCase));
            return strKey ?? strPath;
        }

        /// <summary>An archived job's files (its name with any extension) go to the archive directory.</summary>
        private void MoveSpoolJobToArchive(string u_strRelativePath)
        {
            string strFile = SpoolJobFile(u_strRelativePath, false);
            string strSourceDir = Path.GetDirectoryName(strFile);
            if (string.IsNullOrEmpty(ArchiveDirectory) || !Directory.Exists(strSourceDir))
                return;
            string strTargetDir = Path.GetDirectoryName(SpoolJobFile(u_strRelativePath, true));
            Directory.CreateDirectory(strTargetDir);
            foreach (string strJobFile in Directory.GetFiles(strSourceDir, Path.GetFileNameWithoutExtension(strFile) + ".*"))
                File.Move(strJobFile, Path.Combine(strTargetDir, Path.GetFileName(strJobFile)), true);
        }

        /// <summary>PendingJobs.db takes the spool's jobs; while updates are on, the arranger view model gets the spool's list.</summary>
        private void PushPendingJobs()
        {
            WritePendingJobsDb();
            if (PendingListUpdatesEnabled)
                ArrangerVM?.UpdatePendingJob(PendingJobs.Keys.ToArray());
        }

        /// <summary>Each spooled job is the row of its relative path in the jobs table of PendingJobs.db.</summary>
        private void WritePendingJobsDb()
        {
            if (string.IsNullOrEmpty(EngravingJobDir))
                return;
            Directory.CreateDirectory(EngravingJobDir);
            SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder { DataSource = Path.Combine(EngravingJobDir, "PendingJobs.db") };
            using (SQLiteConnection connection = new SQLiteConnection(builder.ConnectionString))
            {
                connection.Open();
                using (SQLiteTransaction transaction = connection.BeginTransaction())
                {
                    using (SQLiteCommand cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS jobs (relative_job_path TEXT PRIMARY KEY, archived INTEGER, status INTEGER, progress INTEGER, device_id INTEGER, loaded_device_id INTEGER, copies INTEGER, creator TEXT, created_time TEXT, remaining_time TEXT, estimated_time TEXT, order_number TEXT, I40params_valid INTEGER, priority INTEGER)", connection, transaction))
                    {
                        cmd.ExecuteNonQuery();
                    }
                    foreach (var job in PendingJobs)
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand("DELETE FROM jobs WHERE relative_job_path=@path; INSERT INTO jobs (relative_job_path, archived, status, progress, device_id, loaded_device_id, copies, creator, created_time, remaining_time, estimated_time, order_number, I40params_valid, priority) VALUES (@path, @archived, @status, @progress, @device, @loaded, @copies, @creator, @created, @remaining, @estimated, @order, @i40, @priority)", connection, transaction))
                        {
                            cmd.Parameters.AddWithValue("@path", job.Key);
                            cmd.Parameters.AddWithValue("@archived", (int)job.Value.boArchivedJob);
                            cmd.Parameters.AddWithValue("@status", (int)job.Value.eState);
                            cmd.Parameters.AddWithValue("@progress", job.Value.inProgress);
                            cmd.Parameters.AddWithValue("@device", job.Value.inDevId);
                            cmd.Parameters.AddWithValue("@loaded", job.Value.inDevIdLoaded);
                            cmd.Parameters.AddWithValue("@copies", job.Value.inCopies);
                            cmd.Parameters.AddWithValue("@creator", job.Value.bstrCreator);
                            cmd.Parameters.AddWithValue("@created", job.Value.bstrTime);
                            cmd.Parameters.AddWithValue("@remaining", job.Value.bstrRemaining);
                            cmd.Parameters.AddWithValue("@estimated", job.Value.bstrEstimated);
                            cmd.Parameters.AddWithValue("@order", job.Value.bstrOrderNumber);
                            cmd.Parameters.AddWithValue("@i40", (int)job.Value.boValidI40Parameters);
                            cmd.Parameters.AddWithValue("@priority", job.Value.inPriority);
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transaction.Commit();
                }
            }
        }
    }
}
