using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using CAMHost;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.View;
using Xunit;

namespace Zaldavex.Tests.OutputWPF
{
    /// <summary>
    /// The pending jobs page (JobSpoolingView) on the CAMHost stand-in's spool: a row's data
    /// is what the page reads from the spooler's PendingJobs.db (UpdateJobData, on showing a row and
    /// every 5 s). The page and its rows need WPF's run time (and the output window), so the facts run
    /// on Windows and are skipped elsewhere.
    /// </summary>
    public class PendingJobsTests
    {
        private static void SetField(Type u_Type, object u_Obj, string u_strName, object u_Value)
        {
            u_Type.GetField(u_strName, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(u_Obj, u_Value);
        }

        /// <summary>The spooler holds one job of the user "anna", its job file in the engraving job directory.</summary>
        private static HostOutputModule SpoolJob(out string u_strDir)
        {
            u_strDir = Path.Combine(Path.GetTempPath(), "zaldavex_spool_" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(u_strDir);
            File.WriteAllText(Path.Combine(u_strDir, "job.ejb"), "{}");
            HostOutputModule module = new HostOutputModule { EngravingJobDir = u_strDir, ArchiveDirectory = Path.Combine(u_strDir, "Archive") };
            module.SpoolJob("job.ejb", new _SimplePendingJobInfoStruct { eState = _EPendingJobState.JobState_Done, inDevId = -1, inDevIdLoaded = -1,
                inCopies = 1, bstrCreator = "anna", bstrTime = "2026-12-01 08:00:00", bstrOrderNumber = "A-1" });
            return module;
        }

        /// <summary>
        /// The page as OnNavigatedTo leaves it (the registry's directories, PendingJobs.db opened read-only);
        /// its constructor needs the output window.
        /// </summary>
        private static object OpenPage(string u_strDir, SQLiteConnection u_Connection)
        {
            object page = RuntimeHelpers.GetUninitializedObject(typeof(JobSpoolingView));
            SetField(typeof(JobSpoolingView), page, "m_strEngravingDbDir", u_strDir);
            SetField(typeof(JobSpoolingView), page, "m_strArchiveDir", Path.Combine(u_strDir, "Archive"));
            SetField(typeof(JobSpoolingView), page, "c_acTrimPath", new char[] { '.', '\\', '/' });
            SetField(typeof(JobSpoolingView), page, "m_JobDbConnection_RO", u_Connection);
            u_Connection.Open();
            return page;
        }

        /// <summary>A row the pushed list adds, as its constructor leaves a job of no device, shown by the page.</summary>
        private static PendingJobsViewRecord ShowRow(object u_Page, string u_strRelativePath)
        {
            PendingJobsViewRecord row = (PendingJobsViewRecord)RuntimeHelpers.GetUninitializedObject(typeof(PendingJobsViewRecord));
            row.RelativePath = u_strRelativePath;
            row.Path = u_strRelativePath;
            row.DevIDLoaded = -1;
            SetField(typeof(PendingJobStruct), row, "m_inDevID", -1);
            SetField(typeof(PendingJobsViewRecord), row, "m_strSelectedDevice", "");
            typeof(JobSpoolingView).GetMethod("UpdateJobData", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(u_Page, new object[] { row });
            return row;
        }

        private static SQLiteConnection PendingJobsDb(string u_strDir)
        {
            return new SQLiteConnection(string.Format("Data Source={0};Read Only=True;FailIfMissing=True;Journal Mode=Memory;Synchronous=Off;Cache Size ={1}", Path.Combine(u_strDir, "PendingJobs.db"), 3000), true);
        }

        // Pending jobs page: a spooled job's row shows the spooler's data for it, and an edited
        // row (the Copies column: PendingJobsViewRecord.SavePendingJob hands AssignTo's struct to
        // IJobSpooler.SavePendingJob) is what the row shows when it is read again.
        [DeviceVMTests.WpfRuntimeFact]
        public void SpooledJob_RowShowsItAndKeepsEdit()
        {
            string strDir;
            HostOutputModule module = SpoolJob(out strDir);
            using (SQLiteConnection connection = PendingJobsDb(strDir))
            {
                object page = OpenPage(strDir, connection);
                PendingJobsViewRecord row = ShowRow(page, "job.ejb");
                Assert.Equal(Path.Combine(strDir, "job.ejb"), row.Path);
                Assert.Equal("anna", row.Creator);
                Assert.Equal("A-1", row.OrderNr);
                Assert.False(row.JobFileMissing);

                SetField(typeof(PendingJobStruct), row, "m_inCopies", 3);
                _SimplePendingJobInfoStruct saved = new _SimplePendingJobInfoStruct();
                row.AssignTo(ref saved);
                sbyte boDone;
                ((IJobSpooler)module).SavePendingJob(ref saved, out boDone);

                Assert.Equal("3", ShowRow(page, "job.ejb").NrOfCopies);
            }
        }

        // Archive (JobSpoolingVM.ArchivePending hands each done job's path to
        // IJobSpooler.ArchiveSpoolerJob): the job stays in the list, shown as archived, its file read
        // in the archive directory.
        [DeviceVMTests.WpfRuntimeFact]
        public void ArchivedJob_ShownAsArchivedFromArchive()
        {
            string strDir;
            HostOutputModule module = SpoolJob(out strDir);
            using (SQLiteConnection connection = PendingJobsDb(strDir))
            {
                object page = OpenPage(strDir, connection);
                ((IJobSpooler)module).ArchiveSpoolerJob(ShowRow(page, "job.ejb").Path);

                PendingJobsViewRecord row = ShowRow(page, "job.ejb");
                Assert.True(row.ArchivedJob);
                Assert.Equal(Path.Combine(strDir, "Archive", "job.ejb"), row.Path);
                Assert.False(row.JobFileMissing);
            }
        }
    }
}
