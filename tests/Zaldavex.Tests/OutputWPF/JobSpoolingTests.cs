using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// The pending job list as the spooler keeps it in PendingJobs.db (table jobs, the columns
    /// JobSpoolingView reads), written to a real SQLite file in a temporary engraving directory.
    /// </summary>
    public class JobSpoolingTests : IDisposable
    {
        private readonly string m_strDir;
        private readonly SQLiteConnection m_Connection;

        public JobSpoolingTests()
        {
            m_strDir = Path.Combine(Path.GetTempPath(), "h14_spool_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_strDir);
            string strDb = Path.Combine(m_strDir, "PendingJobs.db");
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + strDb, true))
            {
                conn.Open();
                using (SQLiteCommand cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "CREATE TABLE jobs (relative_job_path TEXT, archived INTEGER, status INTEGER, progress INTEGER, device_id INTEGER, " +
                        "loaded_device_id INTEGER, copies INTEGER, creator TEXT, created_time TEXT, remaining_time TEXT, estimated_time TEXT, " +
                        "order_number TEXT, I40params_valid INTEGER, priority INTEGER)";
                    cmd.ExecuteNonQuery();
                }
                AddJob(conn, "a/alpha.ejb", 0, "anna", "2026-12-01 08:00:00", "A-100");
                AddJob(conn, "b/beta.ejb", 2, "bert", "2026-12-03 08:00:00", "B-200");
                AddJob(conn, "c/gamma.ejb", 4, "anna", "2026-12-02 08:00:00", "C-300");
            }
            // alpha's job file exists, beta is done and has its done file
            Directory.CreateDirectory(Path.Combine(m_strDir, "a"));
            File.WriteAllText(Path.Combine(m_strDir, "a", "alpha.ejb"), "");
            Directory.CreateDirectory(Path.Combine(m_strDir, "b"));
            File.WriteAllText(Path.Combine(m_strDir, "b", "beta.done"), "");

            m_Connection = new SQLiteConnection("Data Source=" + strDb + ";Read Only=True;FailIfMissing=True", true);
            m_Connection.Open();
        }

        private static void AddJob(SQLiteConnection u_Conn, string u_strPath, int u_inStatus, string u_strCreator, string u_strCreated, string u_strOrder)
        {
            using (SQLiteCommand cmd = u_Conn.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO jobs VALUES (@p, 0, @s, 0, -1, -1, 1, @c, @t, '', '', @o, 0, 0)";
                cmd.Parameters.AddWithValue("@p", u_strPath);
                cmd.Parameters.AddWithValue("@s", u_inStatus);
                cmd.Parameters.AddWithValue("@c", u_strCreator);
                cmd.Parameters.AddWithValue("@t", u_strCreated);
                cmd.Parameters.AddWithValue("@o", u_strOrder);
                cmd.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
            m_Connection.Dispose();
            SQLiteConnection.ClearAllPools();
            try { Directory.Delete(m_strDir, true); } catch (IOException) { }
        }

        // Job: the pending list is read in the order of the stored sort field (here: creation
        // time, descending); states above "done" are shown as waiting and the files beside the
        // job set its flags.
        [Fact]
        public void ReadPendingJobs_SortedByTimeDescending_WithStateAndFileFlags()
        {
            int inSortField = (int)_ESortJobList.SortJobList_Time | (int)_ESortJobList.SortJobList_Desc;
            List<PendingJobStruct> jobs = PendingJobFilter.ReadPendingJobs(m_Connection, inSortField, m_strDir, null);

            Assert.Equal(new[] { "b/beta.ejb", "c/gamma.ejb", "a/alpha.ejb" }, jobs.Select(j => j.RelativePath));
            Assert.Equal(_EPendingJobState.JobState_ReadyForOutput, jobs[1].State);
            Assert.False(jobs[2].JobFileMissing);
            Assert.True(jobs[0].JobFileMissing);
            Assert.True(jobs[0].HasDoneJobs);
            Assert.False(jobs[0].DoneMissing);
        }

        // Job: the filters of the list (done jobs hidden, foreign users hidden, text) decide which
        // jobs stay.
        [Fact]
        public void Filter_HidesDoneForeignAndNonMatchingJobs()
        {
            List<PendingJobStruct> jobs = PendingJobFilter.ReadPendingJobs(m_Connection, (int)_ESortJobList.SortJobList_Name, m_strDir, null);
            PendingJobFilter filter = new PendingJobFilter { FilterDone = true };
            Assert.Equal(new[] { "a/alpha.ejb", "c/gamma.ejb" }, jobs.Where(j => filter.Accepts(j, "")).Select(j => j.RelativePath));

            filter = new PendingJobFilter { FilterForeignUsers = true, UserFilter = "anna", FilterText = "C-3" };
            Assert.Equal(new[] { "c/gamma.ejb" }, jobs.Where(j => filter.Accepts(j, "")).Select(j => j.RelativePath));
        }
    }
}
