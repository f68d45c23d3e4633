using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using CAMInterOpLib;
using GALDEVIO.JobReportWPF.JobReportsDefines;
using GALDEVIO.JobReportWPF.Model;
using GALDEVIO.JobReportWPF.Properties;
using Xunit;

namespace Zaldavex.Tests.JobReportWPF
{
    /// <summary>
    /// JobReportsDbAccessor on a real SQLite file built from the shipped schema and the test data.
    /// OpenDb reads the cache size from the host registry over COM (not marshalled on Linux), so each
    /// test opens the connection the way OpenDbInt does after that step and hands it to the accessor.
    /// </summary>
    public class JobReportsDbAccessorTests : IDisposable
    {
        private static readonly DateTime March1 = new DateTime(2026, 3, 1);
        private static readonly DateTime March31 = new DateTime(2026, 3, 31);
        private const string AllDevices = "All devices";
        private const string AllSerials = "All serial numbers";

        /// <summary>A fact that needs the host's text manager: skipped where the globals library gives none.</summary>
        public sealed class TextManagerFactAttribute : FactAttribute
        {
            public TextManagerFactAttribute()
            {
                TextMgrLib.ITextManager i_pTextMgr = null;
                try
                {
                    GALDEVIO.Zaldavex.BasicCLRLib.ArionGlobals.DllGetTextMgr(ref i_pTextMgr, false);
                }
                catch (Exception)
                {
                    // No globals library, or no COM to cross it.
                }
                if (i_pTextMgr == null)
                {
                    Skip = "The search reads an error text from the host's COM text manager (ZaldavexTextMgr.GetErrorText), which the globals library does not give here";
                }
            }
        }

        private readonly string m_strDbFile = Path.Combine(Path.GetTempPath(), "jobreport_" + Guid.NewGuid().ToString("N") + ".db");
        private readonly List<SQLiteConnection> m_Connections = new List<SQLiteConnection>();

        private static string RepoFile(string u_strRelPath)
        {
            DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "Zaldavex.sln")))
                dir = dir.Parent;
            return Path.Combine(dir.FullName, u_strRelPath);
        }

        private SQLiteConnection Connect()
        {
            SQLiteConnection connection = new SQLiteConnection(string.Format("Data Source={0};Version=3;Journal Mode=Persist;Cache Size ={1}", m_strDbFile, 3000), true);
            connection.OpenAndReturn();
            m_Connections.Add(connection);
            return connection;
        }

        internal void Execute(string u_strSql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(u_strSql, Connect()))
                cmd.ExecuteNonQuery();
        }

        private long Scalar(string u_strSql)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(u_strSql, Connect()))
                return Convert.ToInt64(cmd.ExecuteScalar());
        }

        /// <summary>Builds the job database and returns an accessor on it.</summary>
        internal JobReportsDbAccessor CreateJobDb()
        {
            Execute(File.ReadAllText(RepoFile("001_GALDEVIOJobReportWPF/src/Model/JobReports.sql")));
            Execute(File.ReadAllText(RepoFile("tests/Zaldavex.Tests/JobReportWPF/JobReportsTestData.sql")));
            return Open();
        }

        private JobReportsDbAccessor Open()
        {
            JobReportsDbAccessor accessor = new JobReportsDbAccessor();
            typeof(JobReportsDbAccessor).GetField("m_SQLite", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(accessor, Connect());
            return accessor;
        }

        public void Dispose()
        {
            foreach (SQLiteConnection connection in m_Connections)
                connection.Dispose();
            SQLiteConnection.ClearAllPools();
            File.Delete(m_strDbFile);
        }

        // Search and filter. GetJobDataFromDB reads error text 2 from the host's COM text manager
        // (ZaldavexTextMgr.GetErrorText), so this runs where the globals library gives one.
        [TextManagerFact]
        public void Search_FilterDeviceAndSerial_FindTheMatchingJobs()
        {
            JobReportsDbAccessor accessor = CreateJobDb();

            Assert.Equal(new[] { 1 }, accessor.GetJobDataFromDB(March1, March31, "Logo", 0, AllDevices, AllSerials).Select(j => j.JobId));
            Assert.Equal(new[] { 3 }, accessor.GetJobDataFromDB(March1, March31, "", 0, "MAX 2", AllSerials).Select(j => j.JobId));
            Assert.Equal(new[] { 1, 2 }, accessor.GetJobDataFromDB(March1, March31, "Calib", 0, "LEX 1", "7").Select(j => j.JobId));
        }

        // The device and serial choice lists of the search come from the jobs of the database.
        [Fact]
        public void DevicesAndSerials_ListEachDeviceAndItsSerials()
        {
            JobReportsDbAccessor accessor = CreateJobDb();

            Assert.Equal(new[] { "LEX 1", "MAX 2" }, accessor.GetDevicesOfDB());
            Assert.Equal(new[] { "7" }, accessor.GetSerialsOfDevice("LEX 1"));
            Assert.Equal(new[] { "LEX 1 | 007", "MAX 2 | 012" }, accessor.GetDevicesAndSerialsOfDB());
            DateTime dtLowest = DateTime.MinValue, dtHighest = DateTime.MinValue;
            accessor.GetDateRangesOfDB(ref dtLowest, ref dtHighest);
            Assert.Equal(new DateTime(2026, 3, 2, 10, 0, 0), dtLowest);
            Assert.Equal(new DateTime(2026, 3, 10, 14, 0, 0), dtHighest);
        }

        // Details of a job: its objects (with their job id) and each object's output and marking data.
        [Fact]
        public void JobDetails_ListTheObjectsOfTheJobWithTheirData()
        {
            JobReportsDbAccessor accessor = CreateJobDb();

            var objects = accessor.GetJobObjectDataFromDB(1);
            Assert.Equal(new[] { "Logo.tif", "Text.tif" }, objects.Select(o => o.FileName));
            Assert.All(objects, o => Assert.Equal(1, o.JobId));
            Assert.Equal("CalibFlexo", objects[0].CalibName);

            var output = accessor.GetJobOutputDataFromDB(objects[0].SepId);
            Assert.Equal(1.14, output.Thickness, 3);
            Assert.Equal(new List<int> { 0, 50, 100 }, output.MaterialGraph);
            Assert.Equal(5.0, accessor.GetJobMarkingObjectDataFromDB(objects[1].SepId).OffsetY, 3);
            Assert.Empty(accessor.GetJobInlayObjectDataFromDB(objects[0].SepId));
        }

        // Details of an object's output: a copy of a gravure output with dot generation shows the
        // same pre-processing text as the original, not the screen's analog screen calculation.
        [Fact]
        public void ObjectOutputCopy_KeepsThePreProcessingTextOfItsPrintingMethod()
        {
            CJobReportOutputData output = new CJobReportOutputData();
            output.PrintMethode = _EPrintingMethod.PrintingMethod_Gravure;
            output.PreProcessing = _EProductionPreProcessing.ProductionPreProcessing_DotGenerate;
            Assert.Equal(Resources.EnumString_ProductionPreProcessing_DotGenerate, new CJobReportOutputData(output).PreProcessingString);

            output.PreProcessing = _EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate;
            Assert.Equal(Resources.EnumString_ProductionPreProcessing_Rasterize_DotGenerate, new CJobReportOutputData(output).PreProcessingString);
        }

        // Details of a marking object: its form and orientation texts follow the square form and
        // the 90° it was made with, and a page bound to the form text hears when the form changes.
        [Fact]
        public void MarkingObject_FormAndOrientationTextsFollowTheirValues()
        {
            CJobReportMarkingObjectData marking = new CJobReportMarkingObjectData(2, _EEngravableMarkingType.EngravableMarkingType_Square,
                _EEngravableMarkingUse.EngravableMarkingUse_Pico, _EEngravableMarkingMode.EngravableMarkingMode_Edit, _EOrientationMode.OrientationMode_90,
                false, false, false, false, 0, 1, 1, 5.0, 0.2);
            Assert.Equal(Resources.EnumString_Square, marking.MarkingFormString);
            Assert.Equal(Resources.EnumString_Orientation_90, marking.MarkingOrientationString);

            List<string> changed = new List<string>();
            marking.PropertyChanged += (sender, e) => changed.Add(e.PropertyName);
            marking.MarkingForm = _EEngravableMarkingType.EngravableMarkingType_Round;
            Assert.Equal(Resources.EnumString_Round, marking.MarkingFormString);
            Assert.Contains("MarkingFormString", changed);
        }

        // Delete jobs: the job's objects and parameter rows go with it, other jobs stay.
        [Fact]
        public void DeleteJob_RemovesItsRowsByCascade()
        {
            JobReportsDbAccessor accessor = CreateJobDb();

            Assert.True(accessor.DeleteJobDataFromDB(1));

            Assert.Equal(0, Scalar("SELECT count(*) FROM jobs WHERE job_id = 1"));
            Assert.Equal(0, Scalar("SELECT count(*) FROM objects WHERE job_id = 1"));
            Assert.Equal(0, Scalar("SELECT count(*) FROM device_param WHERE job_id = 1"));
            Assert.Equal(0, Scalar("SELECT count(*) FROM output_param WHERE sep_id IN (1, 2)"));
            Assert.Equal(0, Scalar("SELECT count(*) FROM raster_param WHERE sep_id = 1") + Scalar("SELECT count(*) FROM flexo_param") + Scalar("SELECT count(*) FROM marking_object_param"));
            Assert.Equal(2, Scalar("SELECT count(*) FROM jobs"));
            Assert.Equal(2, Scalar("SELECT count(*) FROM output_param"));
        }

        // Statistics: jobs per status, per medium length (width), per circumference and per screen mesh.
        [Fact]
        public void Statistics_CountJobsPerCriterion()
        {
            JobReportsDbAccessor accessor = CreateJobDb();

            Assert.Equal(2, accessor.GetNrOfJobsFromStatusEnum(March1, March31, "", 1, AllDevices, AllSerials));
            Assert.Equal(1, accessor.GetNrOfJobsFromStatusEnum(March1, March31, "", 1, "LEX 1", AllSerials));
            Assert.Equal(0, accessor.GetNrOfJobsFromStatusEnum(March1, March31, "Screen", 0, AllDevices, AllSerials));

            var widths = accessor.GetNrOfJobsFromScreenLength(March1, March31, "", AllDevices, AllSerials);
            Assert.Equal(new[] { (1000.5, 2), (800.0, 1) }, widths.Select(w => (w.Criteria, w.Count)));
            var circums = accessor.GetNrOfJobsFromCircum(March1, March31, "", AllDevices, AllSerials);
            Assert.Equal(new[] { (600.25, 2), (400.0, 1) }, circums.Select(c => (c.Criteria, c.Count)));
            var meshes = accessor.GetNrOfJobsFromMesh(March1, March31, "", AllDevices, AllSerials);
            Assert.Equal(new[] { (305.0, 1) }, meshes.Select(m => (m.Criteria, m.Count)));
        }

        // Opening a database of an older version converts it to the current one (58007 -> 58014).
        [Fact]
        public void ConvertDB_UpgradesAnOlderDatabase()
        {
            CreateJobDb();
            Execute("ALTER TABLE jobs DROP COLUMN skip_full_areas; ALTER TABLE jobs DROP COLUMN mill_full_areas_after_engrave; ALTER TABLE jobs DROP COLUMN hoover_after_engrave;" +
                    "DELETE FROM versions; INSERT INTO versions (version_id, version_comments, version_byscript) VALUES (58007, '5.80.03: Add OutputTechnologyType', 'True');");
            JobReportsDbAccessor accessor = Open();
            Assert.Equal(58007, accessor.GetCurrentDBVersion());

            Assert.True(accessor.ConvertDB(m_strDbFile));

            Assert.Equal(58014, accessor.GetCurrentDBVersion());
            Assert.Equal(3, Scalar("SELECT count(*) FROM jobs WHERE skip_full_areas = -1 AND mill_full_areas_after_engrave = -1 AND hoover_after_engrave = -1"));
        }

        // Opening a file that is not a job database is refused.
        [Fact]
        public void IsJobDatabase_RefusesOtherDatabases()
        {
            Execute("CREATE TABLE jobs (job_id integer); CREATE TABLE log (id integer);");
            Assert.False(Open().IsJobDatabase());

            Execute("CREATE TABLE objects (sep_id integer);");
            Assert.True(Open().IsJobDatabase());
        }

        // A database without version rows (before 4.40.01) cannot be converted.
        [Fact]
        public void GetCurrentDBVersion_WithoutVersionRowsFails()
        {
            CreateJobDb();
            Execute("DELETE FROM versions;");

            Exception ex = Assert.ThrowsAny<Exception>(() => Open().GetCurrentDBVersion());
            Assert.StartsWith("SPA:6014;", ex.Message);
        }
    }
}
