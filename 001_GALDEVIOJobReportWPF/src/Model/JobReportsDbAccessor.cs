/*
 * Reads job report data from an SQLite file through one shared connection and turns table rows
 * into report objects for a WPF view. OpenDb checks that the file exists, clears its ReadOnly flag
 * and opens it through OpenDbInt. Every later query runs on the connection kept in m_SQLite until
 * CloseDb or the next OpenDb replaces it. GetJobDataFromDB finds matching job ids, loads each jobs
 * row and merges in that job's device_param values; objects, output, flexo, raster, marking, inlay
 * and measurement rows are fetched separately by job or separation id. Each column is read on its
 * own, so a NULL or unconvertible value becomes a sentinel or default instead of failing the row.
 * ConvertDB upgrades older files step by step in transactions, and the remaining methods supply
 * date ranges, device lists and grouped counts.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data.SQLite;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Media;
using CAMDeviceLib;
using CAMInterOpLib;
using _EOutputTechnologyType = CAMInterOpLib._EOutputTechnologyType;
using _EPrintformMeasurementMode = CAMInterOpLib._EPrintformMeasurementMode;
using _ETypeOfOutputDevice = CAMInterOpLib._ETypeOfOutputDevice;
using UnitMgrLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.JobReportWPF.JobReportsDefines;
using GALDEVIO.JobReportWPF.Properties;
using GALDEVIO.ModernUI.Presentation;

namespace GALDEVIO.JobReportWPF.Model
{
    /// <summary>
    /// Holds no state besides the connection field, so callers must have a successful OpenDb behind
    /// them before calling any query method: every command is built on m_SQLite and no reader
    /// checks for a missing connection first. Most query methods convert their failures through
    /// ExceptionToSPAException and attach the original message, so callers see the converted
    /// exception family rather than raw SQLite errors. DeleteJobDataFromDB and GetDateRangesOfDB
    /// have no catch at all, and ConvertDB builds its own exceptions with CreateException, so
    /// errors from those reach the caller in other forms.
    /// </summary>
    class JobReportsDbAccessor
    {
        #region Member
        /// <summary>
        /// Sentinel for a number that is NULL or could not be converted. It is stored in int, uint
        /// and double properties alike, so a report value of 2147483647 (2147483647.0 for doubles)
        /// marks a missing column value rather than a measurement. Several fields deviate and store
        /// 0, false or a fixed enum member instead, usually only for the conversion-failure case,
        /// so a maintainer must check each block before relying on the sentinel to mean 'NULL'.
        /// </summary>
        public const int cinErrorReadingDBValue = int.MaxValue;
        /// <summary>
        /// Unsigned counterpart of the sentinel, 4294967295. The readers below assign
        /// cinErrorReadingDBValue even to uint properties, where the implicit conversion of the
        /// positive constant gives 2147483647, so checks for missing uint values must compare with
        /// that number, not with this one.
        /// </summary>
        public const uint cuiErrorReadingDBValue = uint.MaxValue;
        /// <summary>
        /// Text placed in string properties whose column is NULL or whose read throws, so the
        /// report object carries this phrase in place of the value. GetJobDataFromDB relies on it
        /// being non-null: DeviceName is later searched with Contains, which would throw on null.
        /// </summary>
        public const string cstrErrorReadingDBValue = "Error reading table value";
        /// <summary>
        /// The single connection every query, delete and migration uses. It is null before the
        /// first OpenDb, set to null again by CloseDb and by OpenDb just before reopening, and only
        /// OpenDb assigns a new connection here.
        /// </summary>
        private SQLiteConnection m_SQLite;
        #endregion Member

        #region Functions

        /// <summary>
        /// Returns true only when both a 'jobs' and an 'objects' table exist, the two tables
        /// GetJobDataFromDB joins for its job list. The lookup does not inspect columns or content,
        /// so an empty or older-layout file still passes. Any exception during either lookup, for
        /// example querying with no open connection, is reported as false rather than propagated,
        /// so callers cannot tell a missing table from a failed query.
        /// </summary>
        public Boolean IsJobDatabase()
        {
            // The '=' test on sqlite_master compares names with SQLite's default binary collation,
            // so it is case-sensitive: a table created under the name 'Jobs' would not be found by
            // this query.
            String query = "SELECT name FROM sqlite_master WHERE type='table' AND name='jobs'";
            SQLiteCommand sqlComm = new SQLiteCommand(query, m_SQLite);
            try
            {
                // A row in sqlite_master with that table name means the table exists (whatever its
                // content). ExecuteScalar closes its reader, so no read lock stays on the file.
                if (sqlComm.ExecuteScalar() != null)
                {
                    // The second lookup only runs after 'jobs' was found; a file holding jobs but
                    // no objects table is rejected, since the job list query could never return a
                    // row from it.
                    query = "SELECT name FROM sqlite_master WHERE type='table' AND name='objects'";
                    SQLiteCommand sqlComm1 = new SQLiteCommand(query, m_SQLite);
                    try
                    {
                        if (sqlComm1.ExecuteScalar() != null)
                            return true;
                        else return false;
                    }
                    catch (System.Exception)
                    {
                        // A failure of the second lookup ends in false exactly like a missing
                        // 'objects' table.
                        return false;
                    }
                }
                else return false;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Replaces any open connection with one to the given existing file; no new database is
        /// ever created. The order of steps matters: the existence check comes before the old
        /// connection is closed, so a wrong path leaves the current connection untouched. Once the
        /// old connection is closed, any later failure (clearing ReadOnly or opening) leaves
        /// m_SQLite null, and queries cannot run until a later OpenDb succeeds.
        /// </summary>
        public void OpenDb(string u_strDbConnection)
        {
            // Both a missing parent folder and a missing file end in the same NOFIL exception with
            // the path attached, so the caller does not learn which of the two was absent.
            try
            {
                // Check if the file already exist. If not, throw the NOFIL error (nothing is created)
                if (Directory.GetParent(u_strDbConnection).Exists == false ||
                     File.Exists(u_strDbConnection) == false)
                {
                    // Built with an OK-button message type and the path appended as
                    // language-independent text. It is thrown inside this try, so the catch at the
                    // end converts it once more and appends the message and path again before it
                    // leaves the method.
                    System.Exception eNoFileDir = ZaldavexExceptions.CreateException(ZaldavexExceptions.cinSPADisplayErrorBase, ZaldavexExceptions.cuiARIONERROR_BITREPORT_NOFIL, (uint)EExceptionType.MB_BUTTON_OK);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eNoFileDir, u_strDbConnection);
                    throw eNoFileDir;
                }

                // Close an existing database connection
                if (m_SQLite != null)
                {
                    // Closing and nulling happen before the ReadOnly handling, so the accessor
                    // holds no connection to any file while attributes change. Setting the field
                    // to null here is also what leaves the accessor without a connection if a
                    // later step throws.
                    m_SQLite.Close();
                    m_SQLite = null;
                }

                //   try removing the ReadOnly attribute of the file
                System.IO.FileAttributes fA = File.GetAttributes(u_strDbConnection);

                // Only the ReadOnly bit is removed; the mask keeps all other attribute bits, e.g.
                // ReadOnly|Archive becomes Archive. ConvertDB and DeleteJobDataFromDB write to the
                // file over this connection, which needs a writable file.
                if (fA.HasFlag(FileAttributes.ReadOnly) == true)
                {
                    // The attribute change has its own try so that the failure can be logged with
                    // the path before it is rethrown to the outer catch.
                    try
                    {

                        // Necessary if someone copied the file from a CD before...
                        System.IO.File.SetAttributes(u_strDbConnection, fA & ~FileAttributes.ReadOnly);
                    }
                    catch (System.Exception exSetFileAttr)
                    {
                        // The open is abandoned after logging: the exception is rethrown, so the
                        // file is never opened read-only as a fallback.
                        ArionGlobals.LOGFORBASE(string.Format("Info: Unable to remove ReadOnly attribute from database file: {0}", u_strDbConnection));
                        throw exSetFileAttr;
                    }
                }

                // Open the database file
                m_SQLite = this.OpenDbInt(u_strDbConnection);
            }
            catch (System.Exception ex)
            {
                // Every failure in OpenDb, including the NOFIL exception built above and errors
                // already converted by OpenDbInt, passes through ExceptionToSPAException here and
                // gets ex.Message plus the path attached before it is rethrown.
                System.Exception eNoFileDir = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eNoFileDir, ex.Message + ": " + u_strDbConnection);
                throw eNoFileDir;
            }
        }
        /// <summary>
        /// Closes the database connection, if one is open.
        /// </summary>
        public void CloseDb()
        {
            // With no connection this does nothing, and after a close the field is null, so
            // calling it again also does nothing. Any query method called after this will fail,
            // because they all build commands on the field.
            if (m_SQLite != null)
            {
                m_SQLite.Close();
                m_SQLite = null;
            }
        }
        /// <summary>
        /// Opens and returns a new connection without storing it; only OpenDb assigns the result to
        /// m_SQLite, so a direct caller owns the returned connection and has to close it. The
        /// connection uses a persistent journal and a page cache size taken from the registry
        /// settings object.
        /// </summary>
        public SQLiteConnection OpenDbInt(string u_strDbConnection)
        {
            try
            {
                // Only an initial value: GetSQLiteDbCacheSize fills it through its out parameter
                // whenever that call returns normally.
                int cacheSizeKB = 3000;
                RegistryModuleLib.IGeneralSettings registry = null;
                // There is no catch in this inner block. If getting the registry object or reading
                // the size throws, the finally still releases the object when one was obtained,
                // and the exception then reaches the outer catch, so the database is not opened
                // with a fallback size.
                try
                {
                    ArionGlobals.DllGetArionRegistry(ref registry, false);
                    registry.GetSQLiteDbCacheSize(out cacheSizeKB);
                }
                finally
                {
                    // The COM registry object is released even if reading the cache size fails
                    // (if it was got at all, so a failing get keeps its own error).
                    if (registry != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(registry);
                }

                // The path and the cache size are formatted into the connection string as plain
                // text. Journal Mode=Persist keeps the rollback journal file in place after each
                // transaction instead of deleting it, which matters for the exclusive transactions
                // ConvertDB runs.
                SQLiteConnection connection = new SQLiteConnection(string.Format("Data Source={0};Version=3;Journal Mode=Persist;Cache Size ={1}", u_strDbConnection, cacheSizeKB), true);
                // OpenAndReturn opens this connection object and returns the same object, so its
                // return value is not needed.
                connection.OpenAndReturn();
                return connection;
            }
            catch (System.Exception ex)
            {
                // Same conversion as in OpenDb; an open that fails when called through OpenDb is
                // therefore converted twice, once here and once in OpenDb's catch, each time with
                // a message attached.
                System.Exception eSQLiteOpenEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eSQLiteOpenEx, ex.Message);
                throw eSQLiteOpenEx;
            }
        }
        /// <summary>
        /// Builds the job list in two passes. The first query collects the distinct ids of jobs in
        /// the date range whose joined name text matches the filter and whose job type, device and
        /// serial match. Then each id's full jobs row is read, its device_param values are merged
        /// in through GetJobDeviceDataFromDB, and the object is appended. There is no ORDER BY, so
        /// the list follows the order SQLite returns ids in. Returns an empty collection when
        /// nothing matches; any failure outside the per-field tries is converted and rethrown,
        /// discarding the partial list.
        /// </summary>
        public ObservableCollection<CJobReportJobData> GetJobDataFromDB(
                                DateTime u_dtFrom, 
                                DateTime u_dtTo, 
                                string u_strSearchFilter, 
                                uint u_uiJobType, 
                                string u_strDeviceName,
                                string u_strSerial)
        {
            try
            {
                // The collection is only returned on full success; nothing of it reaches the
                // caller if a later step throws.
                ObservableCollection<CJobReportJobData> observcollJobsData = new ObservableCollection<CJobReportJobData>();
                // One command object serves the id query and every per-job query; its parameters
                // are cleared in between because the per-job text has none.
                using (SQLiteCommand sql_cmdGetJobId = new SQLiteCommand(m_SQLite))
                {
                    // The from and to days are formatted as 'yyyy-MM-dd 00:00:00' and 'yyyy-MM-dd
                    // 23:59:59', and BETWEEN is inclusive, so both whole days count and the time
                    // parts of the DateTime arguments are ignored. Only these dates and the
                    // numeric job type are formatted into the text; all caller-supplied strings go
                    // through parameters. The join with objects means a job that has no objects
                    // row is never listed.
                    var query = string.Format("SELECT DISTINCT jobs.job_id FROM jobs,objects WHERE (engrave_time_start BETWEEN '{0}' AND '{1}') AND objects.job_id = jobs.job_id AND objects.name || jobs.job_name || objects.calib_name LIKE '%' || @searchFilter || '%' AND job_type = '{2}'",
                            u_dtFrom.ToString("yyyy-MM-dd 00:00:00"),
                            u_dtTo.ToString("yyyy-MM-dd 23:59:59"),
                            u_uiJobType);
                    // A null filter binds '' and the pattern becomes '%%', which matches every
                    // non-NULL joined text. Any '%' or '_' the user types acts as a LIKE wildcard,
                    // and ASCII letters match without regard to case.
                    sql_cmdGetJobId.Parameters.AddWithValue("@searchFilter", u_strSearchFilter ?? "");

                    // The device clause is added only for a real name: null, empty, or the exact
                    // 'all devices' resource text leave devices unrestricted. The comparison with
                    // the resource text is an ordinal, case-sensitive string comparison.
                    if ((!string.IsNullOrEmpty(u_strDeviceName)) &&
                        (u_strDeviceName != Properties.Resources.String_AllDevices))
                    {
                        query = query + " AND device_name = @deviceName";
                        sql_cmdGetJobId.Parameters.AddWithValue("@deviceName", u_strDeviceName);
                    }

                    // Same rule for the serial, compared against the 'all serials' resource text.
                    // Both optional clauses are appended with AND at the end, so they only narrow
                    // the set already limited by date, text and type.
                    if ((!string.IsNullOrEmpty(u_strSerial)) &&
                        (u_strSerial != Properties.Resources.String_AllDeviceSerials))
                    {
                        query = query + " AND machine_serial = @serial";
                        sql_cmdGetJobId.Parameters.AddWithValue("@serial", u_strSerial);
                    }

                    // SQLite binds || tighter than LIKE, so the test is (objects.name || job_name
                    // || calib_name) LIKE '%filter%'. The three texts are joined without a
                    // separator, so a match may span two columns: name 'ab' and job name 'cd' give
                    // 'abcd', which matches the filter 'bc'. A NULL in any of the three makes the
                    // joined text NULL and that object never matches. DISTINCT collapses a job
                    // with several matching objects to one id.
                    sql_cmdGetJobId.CommandText = query;
                    // All ids are collected, and their reader disposed, before the same command is
                    // reused for the per-job queries below.
                    List<int> lstiJobs = new List<int>();
                    using (SQLiteDataReader sql_reader = sql_cmdGetJobId.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            // Convert.ToInt32 accepts the 64-bit integer the provider returns for
                            // job_id; an id outside the int range throws OverflowException and
                            // fails the whole call through the outer catch.
                            lstiJobs.Add(Convert.ToInt32(sql_reader["job_id"]));
                        }
                    }
                    // The per-job query text has no parameters, so the filter, device and serial
                    // bindings are dropped before the command is reused.
                    sql_cmdGetJobId.Parameters.Clear();

                    // Text of error 2 from the text manager, fetched once for the whole list; a
                    // job whose status text equals it exactly is forced to status 3 further down.
                    string szError = ZaldavexTextMgr.GetErrorText(2);

                    // One jobs query per id, plus one device_param query inside, so n matching
                    // jobs cost 2n extra queries.
                    for (int i = 0; i < lstiJobs.Count(); i++)
                    {
                        // The id comes from the first query as an int, so the formatted text only
                        // ever holds digits and possibly a sign.
                        sql_cmdGetJobId.CommandText = 
                            string.Format("SELECT * FROM jobs WHERE jobs.job_id = '{0}'", 
                            Convert.ToString(lstiJobs[i]));

                        using (SQLiteDataReader sql_reader = sql_cmdGetJobId.ExecuteReader())
                        {
                            // With unique job ids this loop runs once per id; if several rows
                            // shared an id, each would be added as its own job.
                            while (sql_reader.Read())
                            {
                                #region Read job data
                                // The id and the first six text columns have no try of their own:
                                // a NULL becomes the error phrase, but a missing column makes the
                                // indexer throw, and that fails the whole call instead of just
                                // this field, unlike the guarded columns below.
                                CJobReportJobData JobData = new CJobReportJobData();
                                JobData.JobId = Convert.ToInt32(sql_reader["job_id"]);
                                JobData.JobName = (sql_reader["job_name"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["job_name"].ToString();
                                JobData.EngraveStartTime = (sql_reader["engrave_time_start"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["engrave_time_start"].ToString();
                                JobData.EngraveStopTime = (sql_reader["engrave_time_stop"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["engrave_time_stop"].ToString();
                                JobData.DeviceName = (sql_reader["device_name"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["device_name"].ToString();
                                JobData.HostName = (sql_reader["host_name"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["host_name"].ToString();
                                JobData.UserName = (sql_reader["user_name"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["user_name"].ToString();

                                try
                                {
                                    // NULL becomes the error phrase, which TryParse rejects, so a
                                    // NULL power ends up 0 rather than the numeric sentinel.
                                    // NumberStyles.Any with the invariant culture accepts a sign,
                                    // exponent and ',' as thousands separator, so '1,250.5' reads
                                    // as 1250.5.
                                    string laserPowerMin = (sql_reader["laser_power_min"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["laser_power_min"].ToString();
                                    double valueMin = 0;
                                    if (!double.TryParse(laserPowerMin, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out valueMin))
                                    {
                                        valueMin = 0; // just set the value to 0
                                    }
                                    // TryParse reports failure through its return value instead of
                                    // throwing, so the zero assigned above is what unparseable
                                    // text produces; the catch only covers the column read.
                                    JobData.LaserPwrMin = valueMin;
                                }
                                catch (FormatException)
                                {
                                    JobData.LaserPwrMin = 0;
                                }
                                try
                                {
                                    // Same handling for the maximum: a NULL, unreadable or
                                    // unparseable value gives 0, never the sentinel.
                                    string laserPowerMax = (sql_reader["laser_power_max"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["laser_power_max"].ToString();
                                    double valueMax = 0;
                                    if (!double.TryParse(laserPowerMax, NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out valueMax))
                                    {
                                        valueMax = 0; // just set the value to 0
                                    }
                                    JobData.LaserPwrMax = valueMax;
                                }
                                catch
                                {
                                    JobData.LaserPwrMax = 0;
                                }
                                try
                                {
                                    // Warnings and status text keep the raw column text; only NULL
                                    // or a failing read gives the error phrase. JobStatusText is
                                    // compared with the error text further down, so its exact
                                    // stored value matters.
                                    JobData.JobWarnings = (sql_reader["warnings"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["warnings"].ToString();
                                }
                                catch
                                {
                                    JobData.JobWarnings = cstrErrorReadingDBValue;
                                }
                                try
                                {
                                    JobData.JobStatusText = (sql_reader["job_status"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["job_status"].ToString();
                                }
                                catch
                                {
                                    JobData.JobStatusText = cstrErrorReadingDBValue;
                                }
                                try
                                {
                                    // Convert.ToUInt32 throws OverflowException for a negative
                                    // stored count and InvalidCastException for an unconvertible
                                    // value; both are caught and give the sentinel, the same as
                                    // NULL.
                                    JobData.DelayedRows = (sql_reader["delayed_rows"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToUInt32(sql_reader["delayed_rows"]);
                                }
                                catch
                                {
                                    JobData.DelayedRows = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // The cast is an unboxing conversion, so it succeeds only when
                                    // the provider hands back a boxed bool; a boxed integer or
                                    // string throws InvalidCastException and is read as false, the
                                    // same as NULL. ConvertDB's 57009 step rewrites 'True'/'False'
                                    // texts in this column to 1/0.
                                    JobData.IsMultibeam = (sql_reader["is_multibeam"]) == DBNull.Value ? false : (bool)sql_reader["is_multibeam"];
                                }
                                catch
                                {
                                    JobData.IsMultibeam = false;
                                }
                                try
                                {
                                    // Channel counts share the uint rule: NULL, negative or
                                    // unconvertible values all become the sentinel, 2147483647.
                                    JobData.NrOfChannels = (sql_reader["nrofchannels"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToUInt32(sql_reader["nrofchannels"]);
                                }
                                catch
                                {
                                    JobData.NrOfChannels = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // Steps follow the same uint rule, so 2147483647 here means
                                    // the count could not be read.
                                    JobData.EngravingSteps = (sql_reader["engraving_steps"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToUInt32(sql_reader["engraving_steps"]);
                                }
                                catch
                                {
                                    JobData.EngravingSteps = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // Minimum and maximum used channels are read independently;
                                    // nothing checks that the minimum does not exceed the maximum.
                                    JobData.NrOfChannelsMin = (sql_reader["nrofusedchannels_min"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToUInt32(sql_reader["nrofusedchannels_min"]);
                                }
                                catch
                                {
                                    JobData.NrOfChannelsMin = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    JobData.NrOfChannelsMax = (sql_reader["nrofusedchannels_max"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToUInt32(sql_reader["nrofusedchannels_max"]);
                                }
                                catch
                                {
                                    JobData.NrOfChannelsMax = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // NULL maps to enum value 0 and a read or conversion failure
                                    // to PrintformMeasurementMode_None. Any stored number is cast
                                    // as it is, even one without a named member, since casting a
                                    // number to an enum does not check the range.
                                    JobData.JobType = (_EPrintformMeasurementMode)((sql_reader["job_type"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["job_type"]));
                                }
                                catch
                                {
                                    JobData.JobType = _EPrintformMeasurementMode.PrintformMeasurementMode_None;
                                }
                                try
                                {
                                    JobData.OpenArea = (sql_reader["open_whole_area"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["open_whole_area"], CultureInfo.InvariantCulture );
                                }
                                catch
                                {
                                    JobData.OpenArea = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // NULL gives the sentinel, but a conversion failure gives 0,
                                    // so here the two cases end differently. Rows converted by
                                    // ConvertDB's 55012 step hold -1 when their status text
                                    // matched none of the known texts.
                                    JobData.JobStatus = (sql_reader["job_status_enum"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["job_status_enum"]);
                                }
                                catch
                                {
                                    JobData.JobStatus = 0;
                                }

                                // old versions used not to save the job_state to the engraveprot.db
                                if (JobData.JobStatusText == szError)
                                    JobData.JobStatus = 3;

                                try
                                {
                                    // NULL gives the sentinel and a failure 0; ConvertDB's 55020
                                    // step fills this column with 0, 1 or 2 from device-name
                                    // patterns.
                                    JobData.IndustrySectorMachineType = (sql_reader["industry_sector_machine_type"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["industry_sector_machine_type"]);
                                }
                                catch
                                {
                                    JobData.IndustrySectorMachineType = 0;
                                }
                                try
                                {
                                    // NULL becomes '' rather than the error phrase, which
                                    // GetDeviceNameAndSerialString treats as 'no serial' and
                                    // answers with the bare device name. A failed read stores
                                    // '2147483647', which is an integer text and passes through
                                    // the D3 formatting unchanged.
                                    JobData.MachineSerial = (sql_reader["machine_serial"]) == DBNull.Value ? "" : sql_reader["machine_serial"].ToString();
                                }
                                catch
                                {
                                    JobData.MachineSerial = string.Format("{0}",cinErrorReadingDBValue);
                                }
                                try
                                {
                                    // Exposer values share the double rule; ConvertDB's 56017 step
                                    // sets them to 0 for older jobs, so 0 and the sentinel both
                                    // appear in converted files.
                                    JobData.ExposerIntensity = (sql_reader["exposer_intensity"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["exposer_intensity"], CultureInfo.InvariantCulture);
                                }
                                catch
                                {
                                    JobData.ExposerIntensity = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // Same double rule as the exposer intensity above, for the
                                    // exposing time.
                                    JobData.ExposeTime = (sql_reader["exposing_time"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["exposing_time"], CultureInfo.InvariantCulture);
                                }
                                catch
                                {
                                    JobData.ExposeTime = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // NULL maps to enum value 0xF and a failed read to
                                    // OutputTechnologyType_Undefined. ConvertDB's 56017 step sets
                                    // 0 for old rows and then 1, 2 or 3 for device names matching
                                    // its patterns.
                                    JobData.OutputTechnologyType = (_EOutputTechnologyType)((sql_reader["output_technology_type"]) == DBNull.Value ? 0xF : Convert.ToUInt32(sql_reader["output_technology_type"]));
                                }
                                catch
                                {
                                    JobData.OutputTechnologyType = _EOutputTechnologyType.OutputTechnologyType_Undefined;
                                }
                                try
                                {
                                    // The column name is spelled exactly as ConvertDB's 56015 step
                                    // creates it; a change to one must be made in both places.
                                    JobData.AdditionalEncoderNullOffset = (sql_reader["additional_endocer_0offset"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["additional_endocer_0offset"], CultureInfo.InvariantCulture);
                                }
                                catch
                                {
                                    JobData.AdditionalEncoderNullOffset = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // NULL gives the sentinel but a failure gives 0, so 0 cannot
                                    // be told apart from a stored 0.
                                    JobData.GeneralLenghtUnit = (sql_reader["general_unit"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToUInt32(sql_reader["general_unit"]);
                                }
                                catch
                                {
                                    JobData.GeneralLenghtUnit = 0;
                                }
                                try
                                {
                                    // NULL gives the error phrase, while a failed read gives the
                                    // text '2147483647'. ConvertDB's 58002 step sets '' for old
                                    // jobs, so an empty BIVersion marks a converted row.
                                    JobData.BIVersion = (sql_reader["bestimage_version"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["bestimage_version"].ToString();
                                }
                                catch
                                {
                                    JobData.BIVersion = string.Format("{0}",cinErrorReadingDBValue);
                                }
                                try
                                {
                                    // ConvertDB's 58002 step sets -1.00 for old jobs, so -1 and
                                    // the sentinel are the two 'no value' markers that may reach
                                    // the report here.
                                    JobData.Humidity = (sql_reader["humidity_percent"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["humidity_percent"], CultureInfo.InvariantCulture);
                                }
                                catch
                                {
                                    JobData.Humidity = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // The column name is spelled as ConvertDB's 58002 step creates
                                    // it; the same -1.00 initial value applies to old jobs.
                                    JobData.EnvironmentTemp = (sql_reader["enviromentment_temperature"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["enviromentment_temperature"], CultureInfo.InvariantCulture);
                                }
                                catch
                                {
                                    JobData.EnvironmentTemp = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // ConvertDB's 58014 step sets -1 for these three flag columns
                                    // in old jobs; the readers pass -1 through, distinct from the
                                    // sentinel used for NULL.
                                    JobData.SkipFullAreasInt = (sql_reader["skip_full_areas"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["skip_full_areas"]);
                                }
                                catch
                                {
                                    JobData.SkipFullAreasInt = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // Same int rule as the skip flag above: -1 from conversion,
                                    // the sentinel for NULL or failure.
                                    JobData.MillFullAreasAfterEngraveInt = (sql_reader["mill_full_areas_after_engrave"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["mill_full_areas_after_engrave"]);
                                }
                                catch
                                {
                                    JobData.MillFullAreasAfterEngraveInt = cinErrorReadingDBValue;
                                }
                                try
                                {
                                    // Same int rule again; the three flags are read independently
                                    // and never checked against each other.
                                    JobData.HooverAfterEngraveInt = (sql_reader["hoover_after_engrave"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["hoover_after_engrave"]);
                                }
                                catch
                                {
                                    JobData.HooverAfterEngraveInt = cinErrorReadingDBValue;
                                }

                                // build the device name with jobs device serial
                                JobData.DeviceNameSNrString = GetDeviceNameAndSerialString(JobData.DeviceName, JobData.MachineSerial);

                                // The fresh object is replaced at once by the result of
                                // GetJobDeviceDataFromDB, which runs its own query on the same
                                // connection while this job's reader is still open. Just before,
                                // the name and serial were joined for display; a serial that is
                                // not integer text makes that join throw and ends the whole call
                                // through the outer catch.
                                CJobReportDeviceData deviceData = new CJobReportDeviceData();
                                deviceData = GetJobDeviceDataFromDB(JobData.JobId);
                                // Copies the device_param values into the job. A job without a
                                // device_param row gets the values of a newly constructed
                                // CJobReportDeviceData, whatever that type initialises them to.
                                JobData.OutputMode = deviceData.OutputMode; JobData.OutputModeString = deviceData.OutputModeString;
                                JobData.Retainer = deviceData.Retainer;
                                JobData.RetainerSizeLeft = deviceData.RetainerSizeLeft;
                                JobData.RetainerSizeRight = deviceData.RetainerSizeRight;
                                JobData.Circum = deviceData.Circum;
                                JobData.Width = deviceData.Width;
                                JobData.TestOutput = deviceData.TestOutput;
                                JobData.FastAdvance = deviceData.FastAdvance;
                                JobData.BlowUpSleeve = deviceData.BlowUpSleeve;
                                JobData.PowerOffAfter = deviceData.PowerOffAfter;
                                JobData.MoveAfterOutput = deviceData.MoveAfterOutput;
                                JobData.MoveAfterOutputString = deviceData.MoveAfterOutputString;
                                JobData.MoveAfterAngravePos = deviceData.MoveAfterAngravePos;
                                JobData.PowerOnAt = deviceData.PowerOnAt;
                                JobData.MoveHeadThickness = deviceData.MoveHeadThickness;
                                JobData.MoveHeadCircum = deviceData.MoveHeadCircum;
                                JobData.MoveAfterOutput = deviceData.MoveAfterOutput;
                                JobData.DeviceGraph = deviceData.DeviceGraph;
                                JobData.MaskExposeMode = deviceData.MaskExposeMode;
                                JobData.MaskExposeModeString = deviceData.MaskExposeModeString;
                                JobData.HasUVExposerOption = deviceData.HasUVExposerOption;
                                JobData.HasPulsExtentionOption = deviceData.HasPulsExtentionOption;
                                // Ordinal, case-sensitive substring test on the device name; a
                                // NULL name was replaced by the error phrase above, so Contains
                                // never receives null.
                                JobData.IsVariLex = JobData.DeviceName.Contains("variLEX");
                                #endregion

                                // Added only after every field and the device merge succeeded; a
                                // failure in the unguarded reads above leaves the whole call, not
                                // just this job.
                                observcollJobsData.Add(JobData);
                            }
                        }

                    }
                    // Returned from inside the using blocks, so the command is disposed on the way
                    // out.
                    return observcollJobsData;
                }
            }
            catch (System.Exception ex)
            {
                // Any failure not handled field by field, such as a missing jobs column, a bad
                // serial or a device_param error, is converted and rethrown; the partly filled
                // collection is discarded.
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Reads the device_param rows of one job into a single object. Every row overwrites the
        /// same fields, so with several rows the last one read wins, and with none the newly
        /// constructed object is returned unchanged. Each row's graph text is parsed before its
        /// fields.
        /// </summary>
        public CJobReportDeviceData GetJobDeviceDataFromDB(int u_inJobId)
        {
            try
            {
                CJobReportDeviceData encDevData = new CJobReportDeviceData();
                using (SQLiteCommand sql_cmdGetJobId = new SQLiteCommand(m_SQLite))
                {
                    // The int id is formatted into the text, so only digits and an optional sign
                    // can appear there.
                    sql_cmdGetJobId.CommandText = string.Format("SELECT * FROM device_param WHERE job_id = {0}", u_inJobId);
                    using (SQLiteDataReader sql_reader = sql_cmdGetJobId.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            // DBNull.ToString() returns '', so a NULL graph yields one empty piece
                            // that TryParse rejects, and the list stays empty. Pieces are parsed
                            // with the current culture and non-integers are dropped; TryParse's
                            // default style allows surrounding spaces, so '10, 20,x,30' gives 10,
                            // 20, 30.
                            var deviceGraph = sql_reader["device_graph"].ToString();
                            char chSeparator = ',';
                            String[] values = deviceGraph.Split(chSeparator);

                            List<int> lstiDevGraph = new List<int>();
                            foreach (string s in values)
                            {
                                int inValue;
                                if (Int32.TryParse(s, out inValue))
                                {
                                    lstiDevGraph.Add(inValue);
                                }
                            }
                            CJobReportDeviceData DeviceData = new CJobReportDeviceData();

                            #region Read device data
                            try
                            {
                                // NULL maps to enum value 1 and a read or conversion failure to
                                // TypeOfOutputDevice_Endless.
                                encDevData.OutputMode = (_ETypeOfOutputDevice)((sql_reader["mode"]) == DBNull.Value ? 1 : Convert.ToUInt32(sql_reader["mode"]));
                            }
                            catch
                            {
                                encDevData.OutputMode = _ETypeOfOutputDevice.TypeOfOutputDevice_Endless;
                            }
                            try
                            {
                                // Retainer follows the uint rule: NULL, negative or unconvertible
                                // values all become the sentinel.
                                encDevData.Retainer = (sql_reader["retainer"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToUInt32(sql_reader["retainer"]);
                            }
                            catch
                            {
                                encDevData.Retainer = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // Retainer sizes, circumference and width follow the double rule
                                // with the invariant culture; NULL and failures both give the
                                // sentinel.
                                encDevData.RetainerSizeLeft = (sql_reader["retainer_size_left"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["retainer_size_left"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                encDevData.RetainerSizeLeft = cinErrorReadingDBValue;
                            }
                            try
                            {
                                encDevData.RetainerSizeRight = (sql_reader["retainer_size_right"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["retainer_size_right"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                encDevData.RetainerSizeRight = cinErrorReadingDBValue;
                            }
                            try
                            {
                                encDevData.Circum = (sql_reader["circum"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["circum"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                encDevData.Circum = cinErrorReadingDBValue;
                            }
                            try
                            {
                                encDevData.Width = (sql_reader["width"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["width"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                encDevData.Width = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // The four option flags below use unboxing casts, so only a boxed
                                // bool reads as true or false as stored; NULL, integers or text
                                // all end as false. ConvertDB's 57009 step rewrites 'True'/'False'
                                // texts in these columns to 1/0.
                                encDevData.TestOutput = (sql_reader["test_output"]) == DBNull.Value ? false : (bool)sql_reader["test_output"];
                            }
                            catch
                            {
                                encDevData.TestOutput = false;
                            }
                            try
                            {
                                encDevData.FastAdvance = (sql_reader["fast_advance"]) == DBNull.Value ? false : (bool)sql_reader["fast_advance"];
                            }
                            catch
                            {
                                encDevData.FastAdvance = false;
                            }
                            try
                            {
                                encDevData.BlowUpSleeve = (sql_reader["blowup_sleeve"]) == DBNull.Value ? false : (bool)sql_reader["blowup_sleeve"];
                            }
                            catch
                            {
                                encDevData.BlowUpSleeve = false;
                            }
                            try
                            {
                                encDevData.PowerOffAfter = (sql_reader["poweroff_after"]) == DBNull.Value ? false : (bool)sql_reader["poweroff_after"];
                            }
                            catch
                            {
                                encDevData.PowerOffAfter = false;
                            }
                            try
                            {
                                // NULL maps to enum value 1 and a failed read to
                                // MoveAfterOutput_Home.
                                encDevData.MoveAfterOutput = (_EMoveAfterOutput)((sql_reader["move_after_engrave"]) == DBNull.Value ? 1 : Convert.ToUInt32(sql_reader["move_after_engrave"]));
                            }
                            catch
                            {
                                encDevData.MoveAfterOutput = _EMoveAfterOutput.MoveAfterOutput_Home;
                            }
                            try
                            {
                                encDevData.MoveAfterAngravePos = (sql_reader["move_after_engrave_pos"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["move_after_engrave_pos"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                encDevData.MoveAfterAngravePos = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // The power-on value is kept as raw text, not parsed; NULL or a
                                // failing read give the error phrase.
                                encDevData.PowerOnAt = (sql_reader["power_on_at"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["power_on_at"].ToString();
                            }
                            catch
                            {
                                encDevData.PowerOnAt = cstrErrorReadingDBValue;
                            }
                            try
                            {
                                // Head thickness and circumference moves follow the double rule;
                                // NULL and failures both give the sentinel.
                                encDevData.MoveHeadThickness = (sql_reader["move_head_thickness"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["move_head_thickness"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                encDevData.MoveHeadThickness = cinErrorReadingDBValue;
                            }
                            try
                            {
                                encDevData.MoveHeadCircum = (sql_reader["move_head_circum"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["move_head_circum"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                encDevData.MoveHeadCircum = cinErrorReadingDBValue;
                            }
                            // The property gets its own copy of this row's parsed graph; with
                            // several rows, the last row's graph remains.
                            encDevData.DeviceGraph = new List<int>(lstiDevGraph);

                            // *** since 5.7.0 ***
                            try
                            {
                                // NULL gives 0 and a failure MaskExposeMode_MaskOnly; ConvertDB's
                                // 58003 step sets 0 for old rows.
                                encDevData.MaskExposeMode = (_EMaskExposeMode)((sql_reader["mask_expose_mode"]) == DBNull.Value ? 0 : Convert.ToInt32(sql_reader["mask_expose_mode"]));
                            }
                            catch
                            {
                                encDevData.MaskExposeMode = _EMaskExposeMode.MaskExposeMode_MaskOnly;
                            }
                            try
                            {
                                // ConvertDB's 58003 step fills old rows with the text 'False'; as
                                // with the other flags, any value that is not a boxed bool reads
                                // as false.
                                encDevData.HasUVExposerOption = (sql_reader["uv_exposer_option"]) == DBNull.Value ? false : (bool)sql_reader["uv_exposer_option"];
                            }
                            catch
                            {
                                encDevData.HasUVExposerOption = false;
                            }
                            try
                            {
                                // Same rule for the pulse extension flag, which the 58003 step
                                // also initialises with the text 'False'.
                                encDevData.HasPulsExtentionOption = (sql_reader["puls_extention_option"]) == DBNull.Value ? false : (bool)sql_reader["puls_extention_option"];
                            }
                            catch
                            {
                                encDevData.HasPulsExtentionOption = false;
                            }
                            // *** END SINCE 5.7.0 ***
                            #endregion
                        }
                    }
                }
                // Never null: with no matching row the default object is returned, so callers
                // cannot tell 'no device data' from default values.
                return encDevData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Lists the objects of one job, one per objects row in query order, deriving a display
        /// FileName from the name and type and leaving out placeholder objects. Each object carries
        /// the job id passed in rather than a value read from the row.
        /// </summary>
        public ObservableCollection<CJobReportObjectData> GetJobObjectDataFromDB(int u_inJobId)
        {
            try
            {
                ObservableCollection<CJobReportObjectData> observcollObjecteData = new ObservableCollection<CJobReportObjectData>();
                using (SQLiteCommand sql_cmdGetJobId = new SQLiteCommand(m_SQLite))
                {
                    // The int id is formatted into the text, so only digits and an optional sign
                    // appear.
                    sql_cmdGetJobId.CommandText = string.Format("SELECT * FROM objects WHERE job_id = {0}", u_inJobId);
                    using (SQLiteDataReader sql_reader = sql_cmdGetJobId.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            CJobReportObjectData Object = new CJobReportObjectData();
                            Object.JobId = u_inJobId;
                            #region Read objects of job
                            try
                            {
                                // NULL gives the sentinel and a failed conversion 0. The
                                // separation id is what the output, flexo, raster, marking and
                                // inlay readers take, so an object with the sentinel makes those
                                // readers look for sep_id 2147483647.
                                Object.SepId = (sql_reader["sep_id"]) == DBNull.Value ? Convert.ToInt32(cinErrorReadingDBValue) : Convert.ToInt32(sql_reader["sep_id"]);
                            }
                            catch
                            {
                                Object.SepId = 0;
                            }
                            try
                            {
                                // A separation name of exactly '----' later stops a File object's
                                // name from being cut to its last path segment.
                                Object.SepName = (sql_reader["separation"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["separation"].ToString();
                            }
                            catch
                            {
                                Object.SepName = cstrErrorReadingDBValue;
                            }
                            try
                            {
                                // The object name is both the text searched by the job filter and
                                // the source of FileName below.
                                Object.ObjectName = (sql_reader["name"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["name"].ToString();
                            }
                            catch
                            {
                                Object.ObjectName = cstrErrorReadingDBValue;
                            }
                            try
                            {
                                // Dimensions and resolutions follow the double rule with the
                                // invariant culture; NULL and failures both give the sentinel.
                                Object.ObjectWidth = (sql_reader["width"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["width"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                Object.ObjectWidth = cinErrorReadingDBValue;
                            }
                            try
                            {
                                Object.ObjectHeight = (sql_reader["height"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["height"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                Object.ObjectHeight = cinErrorReadingDBValue;
                            }
                            try
                            {
                                Object.ObjectResX = (sql_reader["resx"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["resx"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                Object.ObjectResX = cinErrorReadingDBValue;
                            }
                            try
                            {
                                Object.ObjectResY = (sql_reader["resy"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["resy"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                Object.ObjectResY = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // Drop orientation follows the uint rule, so a negative stored
                                // value also ends as the sentinel.
                                Object.DropOrientation = (sql_reader["drop_orientation"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToUInt32(sql_reader["drop_orientation"]);
                            }
                            catch
                            {
                                Object.DropOrientation = cinErrorReadingDBValue;
                            }
                            try
                            {
                                Object.DropOffset = (sql_reader["drop_offset"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["drop_offset"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                Object.DropOffset = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // The per-object open area is read like the job-level one, as an
                                // invariant double with the sentinel for NULL or failure.
                                Object.OpenArea = (sql_reader["open_area"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["open_area"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                Object.OpenArea = cinErrorReadingDBValue;
                            }
                            try
                            {
                                Object.Remarks = (sql_reader["remarks"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["remarks"].ToString();
                            }
                            catch
                            {
                                Object.Remarks = cstrErrorReadingDBValue;
                            }
                            try
                            {
                                // The calibration name is the third text the job filter joins,
                                // after the object name and job name.
                                Object.CalibName = (sql_reader["calib_name"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["calib_name"].ToString();
                            }
                            catch
                            {
                                Object.CalibName = cstrErrorReadingDBValue;
                            }

                            // since 5.8.0
                            try
                            {
                                // Column added by ConvertDB's 57018 step and set to 1 for old rows
                                // by its 58002 step. NULL gives 0 and a failed read
                                // ECamFileType_None.
                                Object.CamFileType = (_ECamFileType)((sql_reader["type"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["type"]));
                            }
                            catch
                            {
                                Object.CamFileType = _ECamFileType.ECamFileType_None;
                            }

                            // FileName starts as the full object name. Marking and inlay objects
                            // with an empty name get their type's resource text instead. File
                            // objects are cut to the last path segment unless the separation is
                            // '----', e.g. 'C:\data\job\plate.tif' becomes 'plate.tif'. Any other
                            // type keeps the full name.
                            Object.FileName = Object.ObjectName;
                            if (Object.CamFileType == _ECamFileType.ECamFileType_MarkingObject &&
                                string.IsNullOrEmpty(Object.FileName))
                                Object.FileName = Resources.EnumString_FileType_Markingobject;
                            else if (Object.CamFileType == _ECamFileType.ECamFileType_InlayObject &&
                                string.IsNullOrEmpty(Object.FileName))
                                Object.FileName = Resources.EnumString_FileType_Inlayobject;
                            else if (Object.CamFileType == _ECamFileType.ECamFileType_File &&
                                Object.SepName != "----")
                            {
                                try
                                {
                                    // If Path.GetFileName throws, the exception is caught and
                                    // FileName keeps the full object name set above.
                                    Object.FileName = System.IO.Path.GetFileName(Object.ObjectName);
                                }
                                catch (Exception exPath)
                                {
                                    string strMessage = exPath.Message;
                                }
                            }
                            #endregion
                            // Placeholder objects are read and converted like the others but never
                            // added to the result.
                            if (Object.CamFileType != _ECamFileType.ECamFileType_Placeholder)
                                observcollObjecteData.Add(Object);
                        }
                    }
                }
                // Empty when the job has no objects or only placeholders.
                return observcollObjecteData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Fills one output object from the output_param rows with the given separation id. As in
        /// the device reader, each row overwrites the fields, the last row wins, and with no row
        /// the newly constructed object comes back.
        /// </summary>
        public CJobReportOutputData GetJobOutputDataFromDB(int u_inSepId)
        {
            try
            {
                CJobReportOutputData OutputData = new CJobReportOutputData();
                using (SQLiteCommand sql_cmdGetJobId = new SQLiteCommand(m_SQLite))
                {
                    // The int id is formatted into the text, so only digits and an optional sign
                    // appear.
                    sql_cmdGetJobId.CommandText = string.Format("SELECT * FROM output_param WHERE sep_id = {0}", u_inSepId);
                    using (SQLiteDataReader sql_reader = sql_cmdGetJobId.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            #region Read output data of jobs objects
                            // The material graph uses the same comma parsing as the device graph:
                            // NULL gives an empty list and non-integer pieces are skipped.
                            var materialGraph = sql_reader["material_graph"].ToString();
                            char chSeparator = ',';
                            String[] values = materialGraph.Split(chSeparator);
                            List<int> lstiMaterialGraph = new List<int>();
                            foreach (string s in values)
                            {
                                int inValue;
                                
                                if (Int32.TryParse(s, out inValue))
                                {
                                    lstiMaterialGraph.Add(inValue);
                                }
                            }

                            try
                            {
                                // NULL maps to enum value 1 and a failed read to
                                // OutputMode_Spiral.
                                OutputData.OutputMode = (_EOutputMode)((sql_reader["mode"]) == DBNull.Value ? 1 : Convert.ToUInt32(sql_reader["mode"]));
                            }
                            catch
                            {
                                OutputData.OutputMode = _EOutputMode.OutputMode_Spiral;
                            }
                            try
                            {
                                // NULL maps to enum value 0 and a failure to
                                // PrintingMethod_Screen. GetPrintMethodeInt reads the same column
                                // separately for the flexo reader.
                                OutputData.PrintMethode = (_EPrintingMethod)((sql_reader["engr_print_methode"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["engr_print_methode"]));
                            }
                            catch
                            {
                                OutputData.PrintMethode = _EPrintingMethod.PrintingMethod_Screen;
                            }
                            try
                            {
                                // NULL maps to enum value 0 and a failure to PrintMedium_Screen;
                                // the mesh statistics below filter on this column's numeric
                                // values.
                                OutputData.PrintMedium = (CAMInterOpLib._EPrintMedium)((sql_reader["print_medium"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["print_medium"]));
                            }
                            catch
                            {
                                OutputData.PrintMedium = CAMInterOpLib._EPrintMedium.PrintMedium_Screen;
                            }
                            try
                            {
                                // NULL maps to enum value 0 and a failure to
                                // ProductionPreProcessing_None.
                                OutputData.PreProcessing = (_EProductionPreProcessing)((sql_reader["pre_proc"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["pre_proc"]));
                            }
                            catch
                            {
                                OutputData.PreProcessing = _EProductionPreProcessing.ProductionPreProcessing_None;
                            }
                            try
                            {
                                // NULL maps to enum value 0 and a failure to ScreenType_Flat.
                                OutputData.ScreenType = (_EScreenType)((sql_reader["screen_type"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["screen_type"]));
                            }
                            catch
                            {
                                OutputData.ScreenType = _EScreenType.ScreenType_Flat;
                            }
                            try
                            {
                                OutputData.PrintMaterial = (sql_reader["print_material"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["print_material"].ToString();
                            }
                            catch
                            {
                                OutputData.PrintMaterial = cstrErrorReadingDBValue;
                            }
                            try
                            {
                                // Mesh follows the uint rule; the mesh statistics group on the raw
                                // column, not on this converted value.
                                OutputData.Mesh = (sql_reader["mesh"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToUInt32(sql_reader["mesh"]);
                            }
                            catch
                            {
                                OutputData.Mesh = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.Thickness = (sql_reader["thickness"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["thickness"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.Thickness = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // Engrave start, size, speed and device values below all follow
                                // the double rule with the invariant culture and the sentinel for
                                // NULL or failure.
                                OutputData.EngraveStartX = (sql_reader["engr_startx"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["engr_startx"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.EngraveStartX = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.EngraveStartY = (sql_reader["engr_starty"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["engr_starty"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.EngraveStartY = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.EngraveWidth = (sql_reader["engr_width"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["engr_width"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.EngraveWidth = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.EngraveHeight = (sql_reader["engr_hight"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["engr_hight"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.EngraveHeight = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.DeviceSpeed = (sql_reader["dev_speed"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["dev_speed"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.DeviceSpeed = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // NULL maps to enum value 4 and a failure to SpeedUnit_End.
                                OutputData.DeviceSpeedUnit = (_ESpeedUnit)((sql_reader["dev_speed_unit"]) == DBNull.Value ? 4 : Convert.ToUInt32(sql_reader["dev_speed_unit"]));
                            }
                            catch
                            {
                                OutputData.DeviceSpeedUnit = _ESpeedUnit.SpeedUnit_End;
                            }
                            try
                            {
                                OutputData.Depth_PwrLimit = (sql_reader["dev_depth_pwrlimit"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["dev_depth_pwrlimit"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.Depth_PwrLimit = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.PulseLength = (sql_reader["dev_pulse_length"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["dev_pulse_length"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.PulseLength = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.Focus = (sql_reader["dev_focus"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["dev_focus"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.Focus = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // The file detail values follow the same double rule; scale, drop
                                // offset and begin positions are read independently.
                                OutputData.FileDetailsWidth = (sql_reader["file_width"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["file_width"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.FileDetailsWidth = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.FileDetailsHeight = (sql_reader["file_height"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["file_height"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.FileDetailsHeight = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.FileDetailsScaleX = (sql_reader["file_scalex"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["file_scalex"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.FileDetailsScaleX = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.FileDetailsScaleY = (sql_reader["file_scaley"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["file_scaley"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.FileDetailsScaleY = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.FileDetailsDropOffset = (sql_reader["file_drop_offset"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["file_drop_offset"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.FileDetailsDropOffset = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.FileDetailsBeginAt = (sql_reader["file_begin_at"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["file_begin_at"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.FileDetailsBeginAt = cinErrorReadingDBValue;
                            }
                            try
                            {
                                OutputData.FileDetailsBeginAtY = (sql_reader["file_begin_at_y"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["file_begin_at_y"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.FileDetailsBeginAtY = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // NULL maps to enum value 0 and a failure to FlipMode_None.
                                OutputData.FlipMode = (_EFlipMode)((sql_reader["engr_flipmode"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["engr_flipmode"], CultureInfo.InvariantCulture));
                            }
                            catch
                            {
                                OutputData.FlipMode = _EFlipMode.FlipMode_None;
                            }
                            try
                            {
                                // ConvertDB's 55005 step adds this column when absent and its
                                // 57009 step rewrites 'True'/'False' texts to 1/0; a value that is
                                // not a boxed bool reads as false.
                                OutputData.FocusUserAdjustable = (sql_reader["dev_focus_user_adjustable"]) == DBNull.Value ? false : (bool)sql_reader["dev_focus_user_adjustable"];
                            }
                            catch
                            {
                                OutputData.FocusUserAdjustable = false;
                            }
                            // The property receives its own copy of the parsed graph list.
                            OutputData.MaterialGraph = new List<int>(lstiMaterialGraph);

                            // *** since 5.7.0 ***
                            try
                            {
                                // ConvertDB's 58003 step sets 1 for old rows; NULL or a failure
                                // give the sentinel.
                                OutputData.RepeatsPerCircum = (sql_reader["repeats_per_circum"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["repeats_per_circum"]);
                            }
                            catch
                            {
                                OutputData.RepeatsPerCircum = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // ConvertDB's 58005 step sets 75 for old rows, so 75 in a
                                // converted file is that initial value, not a stored measurement.
                                OutputData.ExposeIntensity = (sql_reader["expose_intensity"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["expose_intensity"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                OutputData.ExposeIntensity = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // NULL maps to enum value 0xF and a failure to
                                // OutputTechnologyType_Undefined, whose number ConvertDB's 58007
                                // step writes into old rows.
                                OutputData.OutputTechnology = (_EOutputTechnologyType)((sql_reader["output_technology_type"]) == DBNull.Value ? 0xF : Convert.ToUInt32(sql_reader["output_technology_type"]));
                            }
                            catch
                            {
                                OutputData.OutputTechnology = _EOutputTechnologyType.OutputTechnologyType_Undefined;
                            }
                            // *** END SINCE 5.7.0 ***
                            #endregion
                        }
                    }
                }

                return OutputData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Builds one flexo object for a separation: two curves parsed from stored comma lists and
        /// wrapped as read-only chart series, plus the relief and gravure numbers. The print method
        /// of the same separation, fetched through GetPrintMethodeInt, decides whether the falloff
        /// curve is flipped. With several flexo rows the last one wins; with none, the graph
        /// properties are not set here.
        /// </summary>
        public CJobReportFlexoData GetJobFlexoDataFromDB(int u_inSepId)
        {
            try
            {
                CJobReportFlexoData FlexoData = new CJobReportFlexoData();
                using (SQLiteCommand sql_cmdGetJobId = new SQLiteCommand(m_SQLite))
                {
                    // The int id is formatted into the text, so only digits and an optional sign
                    // appear.
                    sql_cmdGetJobId.CommandText = string.Format("SELECT * FROM flexo_param WHERE sep_id = {0}", u_inSepId);
                    using (SQLiteDataReader sql_reader = sql_cmdGetJobId.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            #region Read flexo data of jobs objects
                            /*///////////////////////////////////////////////////////////////////
                             * READ ALL FLEXO DATA FOR CALIBRATION CURVES
                            ////////////////////////////////////////////////////////////////////*/

                            // UNDERCUT GRAPH
                            var materialGraph = sql_reader["relief_undercut_graph_data"].ToString();
                            // Integers are added to a double collection because the chart series
                            // takes doubles; empty or non-integer pieces are skipped, so '12,,40'
                            // gives 12 and 40, and a NULL column gives no points.
                            char chSeparator = ',';
                            String[] values = materialGraph.Split(chSeparator);
                            ObservableCollection<double> lstiMaterialGraph = new ObservableCollection<double>();
                            int inValue;
                            foreach (string s in values)
                            {
                                if (Int32.TryParse(s, out inValue))
                                {
                                    lstiMaterialGraph.Add(inValue);
                                }
                            }
                            // A new brush in the accent color current at read time is created per
                            // series, so a later theme change does not recolor charts already
                            // built.
                            var brushUnder = new SolidColorBrush(AppearanceManager.Current.AccentColor);
                            ObservableCollection<ChartRequestInfo> lstChartUnderInfos = new ObservableCollection<ChartRequestInfo>();
                            // Exactly one series per chart, with an empty label and read-only
                            // input mode; the same argument pattern is used for every chart built
                            // in this class.
                            lstChartUnderInfos.Add(new ChartRequestInfo(brushUnder, 
                                                                    1, 1, 
                                                                    lstiMaterialGraph, 
                                                                    EGraphLineType.GraphLineType_Polyline, 
                                                                    "", 
                                                                    EGraphInputMode.GraphInputMode_ReadOnly,
                                                                    _ERasterGraphMode.RasterGraphMode_Normal));

                            // An extra output_param query for the same sep_id, run once per flexo
                            // row while this reader is open. It returns -1 when no output row
                            // exists; since it converts Screen to an unsigned 16-bit value, -1
                            // never equals Screen and the curve stays as stored.
                            _EPrintingMethod printMethode = (_EPrintingMethod)GetPrintMethodeInt(u_inSepId);

                            // GRAVURE FALLOFF GRAPH
                            var materialFalloffGraph = sql_reader["gravure_falloff_data"].ToString();
                            // The falloff curve is parsed exactly like the undercut curve above.
                            char chSeparatorFalloff = ',';
                            String[] valuesFalloff = materialFalloffGraph.Split(chSeparatorFalloff);
                            ObservableCollection<double> lstiMaterialFalloffGraph = new ObservableCollection<double>();
                            int inFalloffValue;
                            foreach (string s in valuesFalloff)
                            {
                                if (Int32.TryParse(s, out inFalloffValue))
                                {
                                    lstiMaterialFalloffGraph.Add(inFalloffValue);
                                }
                            }
                            // flexo curves are always inverted. So invert gravure curve here for proper visulization
                            if (printMethode == _EPrintingMethod.PrintingMethod_Screen)
                            {
                                // Each point v becomes 255 - v, e.g. 0 becomes 255, 40 becomes 215
                                // and 255 becomes 0; points within 0..255 stay within that range.
                                // The count is cached in c, which is fine since only values
                                // change.
                                for (int i = 0, c = lstiMaterialFalloffGraph.Count; i < c; i++)
                                {
                                    lstiMaterialFalloffGraph[i] = 255 - lstiMaterialFalloffGraph[i];
                                }
                            }

                            // Separate brush for the falloff chart, again from the current accent
                            // color.
                            var brushFallOff = new SolidColorBrush(AppearanceManager.Current.AccentColor);
                            ObservableCollection<ChartRequestInfo> lstChartFalloffInfos = new ObservableCollection<ChartRequestInfo>();
                            lstChartFalloffInfos.Add(new ChartRequestInfo(brushFallOff, 
                                                                        1, 1, 
                                                                        lstiMaterialFalloffGraph, 
                                                                        EGraphLineType.GraphLineType_Polyline, 
                                                                        "",
                                                                        EGraphInputMode.GraphInputMode_ReadOnly, 
                                                                        _ERasterGraphMode.RasterGraphMode_Normal));
                          
                            #region READ ALL FLEXO DATA AST
                            try
                            {
                                // Relief values below follow the double rule with the invariant
                                // culture and the sentinel for NULL or failure.
                                FlexoData.ReliefDepth = (sql_reader["relief_depth"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_depth"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefDepth = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.ReliefFirstStep0 = (sql_reader["relief_first_step_0"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_first_step_0"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefFirstStep0 = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.ReliefFirstStep100 = (sql_reader["relief_first_step_100"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_first_step_100"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefFirstStep100 = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.ReliefPlateau = (sql_reader["relief_plateau"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_plateau"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefPlateau = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.ReliefAngle0 = (sql_reader["relief_angle_0"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_angle_0"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefAngle0 = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.ReliefAngle100 = (sql_reader["relief_angle_100"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_angle_100"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefAngle100 = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // The two gain values are read independently; nothing relates them
                                // to the first-step values above.
                                FlexoData.ReliefGainLR = (sql_reader["relief_first_step_gain_lr"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_first_step_gain_lr"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefGainLR = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.ReliefGainUD = (sql_reader["relief_first_step_gain_ud"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_first_step_gain_ud"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefGainUD = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // ConvertDB's 57009 step rewrites 'True'/'False' texts to 1/0; any
                                // value that is not a boxed bool reads as false.
                                FlexoData.ReliefUseUndercut = (sql_reader["relief_use_undercut"]) == DBNull.Value ? false : (bool)sql_reader["relief_use_undercut"];
                            }
                            catch
                            {
                                FlexoData.ReliefUseUndercut = false;
                            }
                            try
                            {
                                FlexoData.ReliefUndercutMaxValue = (sql_reader["relief_undercut_max_value"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_undercut_max_value"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefUndercutMaxValue = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // UndercutCurveName receives the raw undercut graph text, the same
                                // comma list parsed above, not a separate name column.
                                FlexoData.UndercutCurveName = (sql_reader["relief_undercut_graph_data"]) == DBNull.Value ? cstrErrorReadingDBValue : Convert.ToString(sql_reader["relief_undercut_graph_data"]);
                            }
                            catch
                            {
                                FlexoData.UndercutCurveName = cstrErrorReadingDBValue;
                            }
                            try
                            {
                                // Same bool rule as the undercut flag; the linework values below
                                // are read whether or not it is set.
                                FlexoData.ReliefUseLinework = (sql_reader["relief_use_linework"]) == DBNull.Value ? false : (bool)sql_reader["relief_use_linework"];
                            }
                            catch
                            {
                                FlexoData.ReliefUseLinework = false;
                            }
                            try
                            {
                                FlexoData.ReliefLineworkValueForUndercut = (sql_reader["relief_linework_value_for_undercut"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_linework_value_for_undercut"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefLineworkValueForUndercut = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.ReliefLineworkFirststep = (sql_reader["relief_linework_firststep"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_linework_firststep"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefLineworkFirststep = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.ReliefLineworkContour = (sql_reader["relief_linework_contour"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_linework_contour"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefLineworkContour = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.ReliefLineworkAngle = (sql_reader["relief_linework_angle"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_linework_angle"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefLineworkAngle = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.ReliefLineworkDistance = (sql_reader["relief_linework_distance"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["relief_linework_distance"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.ReliefLineworkDistance = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // Gravure depth, angles and sizes follow the double rule with the
                                // sentinel for NULL or failure.
                                FlexoData.GravureDepth = (sql_reader["gravure_depth"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["gravure_depth"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.GravureDepth = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.GravureAngleX = (sql_reader["gravure_angle_x"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["gravure_angle_x"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.GravureAngleX = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.GravureAngleY = (sql_reader["gravure_angle_y"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["gravure_angle_y"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.GravureAngleY = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.GravureSizeX = (sql_reader["gravure_size_x"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["gravure_size_x"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.GravureSizeX = cinErrorReadingDBValue;
                            }
                            try
                            {
                                FlexoData.GravureSizeY = (sql_reader["gravure_size_y"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["gravure_size_y"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.GravureSizeY = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // The two auto-calc flags must be read before the dot sizes below,
                                // because those readings test them.
                                FlexoData.GravureUseAutoCalcX = (sql_reader["gravure_use_autocalc_x"]) == DBNull.Value ? false : (bool)sql_reader["gravure_use_autocalc_x"];
                            }
                            catch
                            {
                                FlexoData.GravureUseAutoCalcX = false;
                            }
                            try
                            {
                                FlexoData.GravureUseAutoCalcY = (sql_reader["gravure_use_autocalc_y"]) == DBNull.Value ? false : (bool)sql_reader["gravure_use_autocalc_y"];
                            }
                            catch
                            {
                                FlexoData.GravureUseAutoCalcY = false;
                            }
                            try
                            {
                                // Order of tests: NULL gives the sentinel, otherwise a false X
                                // auto-calc flag gives a fixed 100, and only with the flag set is
                                // the stored value used. A stored 37 thus reads as 100 when the
                                // flag is false and as 37 when it is true.
                                FlexoData.GravureDotSizeForAutoCalcX = (sql_reader["gravure_dotsize_x"]) == DBNull.Value ? cinErrorReadingDBValue : FlexoData.GravureUseAutoCalcX == false ? 100 : Convert.ToDouble(sql_reader["gravure_dotsize_x"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.GravureDotSizeForAutoCalcX = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // Same three-way rule for Y, depending on the Y auto-calc flag
                                // read just above.
                                FlexoData.GravureDotSizeForAutoCalcY = (sql_reader["gravure_dotsize_y"]) == DBNull.Value ? cinErrorReadingDBValue : FlexoData.GravureUseAutoCalcY == false ? 100 : Convert.ToDouble(sql_reader["gravure_dotsize_y"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                FlexoData.GravureDotSizeForAutoCalcY = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // NULL maps to enum value 2 and a failure to FallOffMode_Curve.
                                FlexoData.GravureFallOffMode = (_EFallOffMode)((sql_reader["gravure_falloff_mode"]) == DBNull.Value ? 2 : Convert.ToUInt32(sql_reader["gravure_falloff_mode"]));
                            }
                            catch
                            {
                                FlexoData.GravureFallOffMode = _EFallOffMode.FallOffMode_Curve;
                            }
                            // Both graph properties receive fresh collections built from the
                            // single-series lists above.
                            FlexoData.GravureFallOffGraph = new ObservableCollection<ChartRequestInfo>(lstChartFalloffInfos);
                            FlexoData.ReliefUndercutGraph = new ObservableCollection<ChartRequestInfo>(lstChartUnderInfos);
                            #endregion
                            #endregion
                        }
                    }
                }
                return FlexoData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Builds one raster object for a separation: a raster curve parsed in full, a dot-gain
        /// curve sampled from its stored list, and the raster settings. As elsewhere, each
        /// raster_param row overwrites the fields and the last row wins; with no row the graph
        /// properties are not set here.
        /// </summary>
        public CJobReportRasterData GetJobRasterDataFromDB(int u_inSepId)
        {
            try
            {
                CJobReportRasterData RasterData = new CJobReportRasterData();
                using (SQLiteCommand sql_cmdGetJobId = new SQLiteCommand(m_SQLite))
                {
                    // The int id is formatted into the text, so only digits and an optional sign
                    // appear.
                    sql_cmdGetJobId.CommandText = string.Format("SELECT * FROM raster_param WHERE sep_id = {0}", u_inSepId);
                    using (SQLiteDataReader sql_reader = sql_cmdGetJobId.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            #region Read raster data of jobs objects
                            /*///////////////////////////////////////////////////////////////////
                             * READ ALL RASTER DATA OBJECT VALUES FOR CALIBRATION CURVES
                            ////////////////////////////////////////////////////////////////////*/

                            // RASTER GRAPH
                            var materialGraph = sql_reader["graph_data"].ToString();
                            // The raster graph uses the same comma parsing as the other curves,
                            // skipping empty and non-integer pieces.
                            char chSeparator = ',';
                            String[] values = materialGraph.Split(chSeparator);
                            ObservableCollection<double> lstiMaterialGraph = new ObservableCollection<double>();
                            int inValue;
                            foreach (string s in values)
                            {
                                if (Int32.TryParse(s, out inValue))
                                {
                                    lstiMaterialGraph.Add(inValue);
                                }
                            }
                            // Accent-colored brush captured at read time, as for the flexo charts.
                            var brushRaster = new SolidColorBrush(AppearanceManager.Current.AccentColor);
                            ObservableCollection<ChartRequestInfo> lstChartInfos = new ObservableCollection<ChartRequestInfo>();
                            lstChartInfos.Add(new ChartRequestInfo(brushRaster, 1, 1, lstiMaterialGraph, EGraphLineType.GraphLineType_Polyline, "", EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal ));

                            // DOTGAIN GRAPH
                            materialGraph = sql_reader["dotgain_graph_data"].ToString();
                            // The dot-gain text is split the same way, but its pieces are sampled
                            // rather than all used.
                            chSeparator = ',';
                            values = materialGraph.Split(chSeparator);
                            ObservableCollection<double> lstiDotgainGraph = new ObservableCollection<double>();
                            // Takes every 16th piece starting at index 0, and the bound Count - 1
                            // leaves the last piece out. With 257 pieces (indexes 0..256) it reads
                            // 0, 16, ..., 240, giving 16 points; with 33 pieces it reads indexes 0
                            // and 16. A NULL column yields one piece, so c is 0 and there are no
                            // points.
                            for (int i = 0, c = values.Count() - 1; i < c; i=i+16)
                            {
                                // Convert.ToInt32 has no TryParse guard here: an empty or
                                // non-integer piece at a sampled index throws FormatException, and
                                // since this is outside any per-field try, the whole call fails
                                // through the outer catch.
                                lstiDotgainGraph.Add(Convert.ToInt32(values.GetValue(i)));
                            }
                            // Separate accent-colored brush for the dot-gain chart.
                            var brushDotGain = new SolidColorBrush(AppearanceManager.Current.AccentColor);
                            ObservableCollection<ChartRequestInfo> lstDotGainChartInfos = new ObservableCollection<ChartRequestInfo>();
                            lstDotGainChartInfos.Add(new ChartRequestInfo(brushDotGain, 1, 1, lstiDotgainGraph, EGraphLineType.GraphLineType_Polyline, "", EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal));
                            
                            #region READ ALL RASTER DATA AST
                            try
                            {
                                // No DBNull test: Convert.ToInt32 throws InvalidCastException on
                                // DBNull, which the catch maps to the sentinel, so NULL and bad
                                // values end the same way.
                                RasterData.SepId = Convert.ToInt32(sql_reader["sep_id"]);
                            }
                            catch
                            {
                                RasterData.SepId = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // NULL maps to enum value 0 and a failure to RasterMode_2Level.
                                RasterData.RasterMode = (_ERasterMode)((sql_reader["mode"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["mode"]));
                            }
                            catch
                            {
                                RasterData.RasterMode = _ERasterMode.RasterMode_2Level;
                            }
                            try
                            {
                                // NULL maps to enum value 4 and a failure to
                                // RasterCorr_Uncorrected.
                                RasterData.RasterCorrection = (_ERasterCorr)((sql_reader["correction"]) == DBNull.Value ? 4 : Convert.ToUInt32(sql_reader["correction"]));
                            }
                            catch
                            {
                                RasterData.RasterCorrection = _ERasterCorr.RasterCorr_Uncorrected;
                            }
                            try
                            {
                                // Resolutions, lines, level, angle and form factor follow the
                                // double rule with the sentinel for NULL or failure.
                                RasterData.RasterResX = (sql_reader["resx"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["resx"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                RasterData.RasterResX = cinErrorReadingDBValue;
                            }
                            try
                            {
                                RasterData.RasterResY = (sql_reader["resy"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["resy"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                RasterData.RasterResY = cinErrorReadingDBValue;
                            }
                            try
                            {
                                RasterData.RasterLines = (sql_reader["lines"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["lines"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                RasterData.RasterLines = cinErrorReadingDBValue;
                            }

                            try
                            {
                                RasterData.RasterLevel = (sql_reader["raster_level"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["raster_level"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                RasterData.RasterLevel = cinErrorReadingDBValue;
                            }

                            try
                            {
                                RasterData.RasterAngle = (sql_reader["angle"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["angle"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                RasterData.RasterAngle = cinErrorReadingDBValue;
                            }
                            try
                            {
                                RasterData.RasterFormFact = (sql_reader["form_factor"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["form_factor"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                RasterData.RasterFormFact = cinErrorReadingDBValue;
                            }
                            // *** since 5.7.0 ***
                            try
                            {
                                // ConvertDB's 56017 step adds this flag with the text 'False' and
                                // its 57009 step rewrites such texts to 0/1; any value that is not
                                // a boxed bool reads as false.
                                RasterData.UseFraming = (sql_reader["raster_use_framing"]) == DBNull.Value ? false : (bool)sql_reader["raster_use_framing"];
                            }
                            catch
                            {
                                RasterData.UseFraming = false;
                            }
                            try
                            {
                                // The frame sizes are set to 0 for old rows by the same 56017
                                // step.
                                RasterData.RasterFrameX = (sql_reader["raster_frame_x"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["raster_frame_x"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                RasterData.RasterFrameX = cinErrorReadingDBValue;
                            }
                            try
                            {
                                RasterData.RasterFrameY = (sql_reader["raster_frame_y"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["raster_frame_y"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                RasterData.RasterFrameY = cinErrorReadingDBValue;
                            }
                            RasterData.RasterGraphData = new ObservableCollection<ChartRequestInfo>(lstChartInfos);
                            RasterData.DotGainGraph = new ObservableCollection<ChartRequestInfo>(lstDotGainChartInfos);
                            // True exactly when at least one dot-gain point was sampled; a stored
                            // list with fewer than two pieces gives false because of the Count - 1
                            // bound.
                            RasterData.IsPreLinearize = lstiDotgainGraph.Count > 0 ? true : false;

                            try
                            {
                                // ConvertDB's 57009 step adds this flag and the point limit with 0
                                // values for old rows.
                                RasterData.UsePointLimit = (sql_reader["raster_use_pointlimit"]) == DBNull.Value ? false : (bool)sql_reader["raster_use_pointlimit"];
                            }
                            catch
                            {
                                RasterData.UsePointLimit = false;
                            }
                            try
                            {
                                RasterData.PointLimit = (sql_reader["raster_pointlimit"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["raster_pointlimit"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                RasterData.PointLimit = cinErrorReadingDBValue;
                            }
                            try
                            {
                                RasterData.UseNoise = (sql_reader["raster_use_noise"]) == DBNull.Value ? false : (bool)sql_reader["raster_use_noise"];
                            }
                            catch
                            {
                                RasterData.UseNoise = false;
                            }
                            try
                            {
                                // Noise and jitter integers follow the int rule and are set to 0
                                // for old rows by the 57009 step.
                                RasterData.NoiseIntensity = (sql_reader["raster_noise_intensity"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["raster_noise_intensity"]);
                            }
                            catch
                            {
                               RasterData.NoiseIntensity = cinErrorReadingDBValue;
                            }
                            try
                            {
                               RasterData.NoiseMinShading = (sql_reader["raster_noise_shading_min"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["raster_noise_shading_min"]);
                            }
                            catch
                            {
                               RasterData.NoiseMinShading = cinErrorReadingDBValue;
                            }
                            try
                            {
                               RasterData.NoiseMaxShading = (sql_reader["raster_noise_shading_max"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["raster_noise_shading_max"]);
                            }
                            catch
                            {
                               RasterData.NoiseMaxShading = cinErrorReadingDBValue;
                            }
                            try
                            {
                               RasterData.UseJitter = (sql_reader["raster_use_jitter"]) == DBNull.Value ? false : (bool)sql_reader["raster_use_jitter"];
                            }
                            catch
                            {
                               RasterData.UseJitter = false;
                            }
                            try
                            {
                               RasterData.JitterIntensity = (sql_reader["raster_jitter_intensity"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["raster_jitter_intensity"]);
                            }
                            catch
                            {
                               RasterData.JitterIntensity = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // The jitter fade-out bounds are read independently; nothing
                                // checks that begin does not exceed end.
                                RasterData.JitterFadeoutDotsizeBegin = (sql_reader["raster_jitter_dotsize_min"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["raster_jitter_dotsize_min"]);                               
                            }
                            catch
                            {
                               RasterData.JitterFadeoutDotsizeBegin = cinErrorReadingDBValue;
                            }
                            try
                            {
                                RasterData.JitterFadeoutDotsizeEnd = (sql_reader["raster_jitter_dotsize_max"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["raster_jitter_dotsize_max"]);
                            }
                            catch
                            {
                               RasterData.JitterFadeoutDotsizeEnd = cinErrorReadingDBValue;
                            }
                            try
                            {
                               // NULL maps to enum value 0 and a failure to FMDotShape_Box.
                               RasterData.FMDotShape = (_EFMDotShape)((sql_reader["raster_dot_shape"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["raster_dot_shape"]));
                            }
                            catch
                            {
                               RasterData.FMDotShape = _EFMDotShape.FMDotShape_Box;
                            }
                            try
                            {
                               // NULL maps to enum value 0 and a failure to FMDotDrop_None.
                               RasterData.FMDotDrop = (_EFMDotDrop)((sql_reader["raster_dot_drop"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["raster_dot_drop"]));
                            }
                            catch
                            {
                               RasterData.FMDotDrop = _EFMDotDrop.FMDotDrop_None;
                            }
                            try
                            {
                               RasterData.FMDotFreeSpace = (sql_reader["raster_dot_free_space"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["raster_dot_free_space"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                               RasterData.FMDotFreeSpace = cinErrorReadingDBValue;
                            }
                            try
                            {
                               // NULL maps to enum value 1 and a failure to OptimizeDotMode_None;
                               // ConvertDB's 58001 step sets type 0 and value 5.00 in old rows, so
                               // converted rows never take the NULL path.
                               RasterData.OptimizeDotMode = (_EOptimizeDotMode)((sql_reader["raster_dotsbelow_optimization_type"]) == DBNull.Value ? 1 : Convert.ToUInt32(sql_reader["raster_dotsbelow_optimization_type"]));
                            }
                            catch
                            {
                               RasterData.OptimizeDotMode = _EOptimizeDotMode.OptimizeDotMode_None;
                            }
                            try
                            {
                               RasterData.OptimizeDotValue = (sql_reader["raster_dotsbelow_optimization_value"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["raster_dotsbelow_optimization_value"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                               RasterData.OptimizeDotValue = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // The dot file name is raw text; ConvertDB's 57009 step sets ''
                                // for old rows.
                                RasterData.RasterDotfileName = (sql_reader["raster_dotfile_name"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["raster_dotfile_name"].ToString();
                            }
                            catch
                            {
                               RasterData.RasterDotfileName = cstrErrorReadingDBValue;
                            }
                            // *** END SINCE 5.7.0 ***
                            #endregion
                            #endregion
                        }
                    }
                }
                return RasterData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Reads the measurement settings of one job and turns each stored measurement row into a
        /// chart series on a common scale. The scale is centred on the desired circumference and
        /// wide enough for the larger of the measured spread and half the tolerance, rounded up to
        /// whole pixel steps. MaxValue and MinValue are first turned into description texts and
        /// then overwritten with their chart positions, so after this call those properties hold
        /// chart coordinates.
        /// </summary>
        public CJobReportPrintformMeasureData GetJobPrintformMeasureDataFromDB(int u_inJobId)
        {
            try
            {
                CJobReportPrintformMeasureData PrintFromMeasureData = new CJobReportPrintformMeasureData();
                using (SQLiteCommand sql_cmdGetJobId = new SQLiteCommand(m_SQLite))
                {
                    // The int id is formatted into the text, so only digits and an optional sign
                    // appear.
                    sql_cmdGetJobId.CommandText = string.Format("SELECT * FROM printform_measure_params WHERE job_id = {0}", u_inJobId);
                    using (SQLiteDataReader sql_reader = sql_cmdGetJobId.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            #region Read measure param
                            try
                            {
                                // Tolerance and sensor resolution feed the scale computation
                                // below; a sentinel here also flows into that arithmetic.
                                PrintFromMeasureData.Tolerance = (sql_reader["tolerance"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["tolerance"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                PrintFromMeasureData.Tolerance = cinErrorReadingDBValue;
                            }
                            try
                            {
                                PrintFromMeasureData.SensorResolution = (sql_reader["sensor_resolution"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["sensor_resolution"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                PrintFromMeasureData.SensorResolution = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // The desired circumference is read as uint, so a negative stored
                                // value ends as the sentinel.
                                PrintFromMeasureData.RefPulseDesiredCircumference = (sql_reader["ref_pulse_desired_circum"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToUInt32(sql_reader["ref_pulse_desired_circum"]);
                            }
                            catch
                            {
                                PrintFromMeasureData.RefPulseDesiredCircumference = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // Min and max are read as int; the description and chart position
                                // below are both derived from them.
                                PrintFromMeasureData.MinValue = (sql_reader["min_value"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["min_value"]);
                            }
                            catch
                            {
                                PrintFromMeasureData.MinValue = cinErrorReadingDBValue;
                            }
                            try
                            {
                                PrintFromMeasureData.MaxValue = (sql_reader["max_value"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["max_value"]);
                            }
                            catch
                            {
                                PrintFromMeasureData.MaxValue = cinErrorReadingDBValue;
                            }

                            //calculate actual engraved difference to show as 0 to 
                            // and get resolinear sets
                            uint difference = Math.Max((uint)Math.Max(Math.Abs((int)((long)PrintFromMeasureData.MaxValue - PrintFromMeasureData.RefPulseDesiredCircumference)), Math.Abs((int)((long)PrintFromMeasureData.MinValue - PrintFromMeasureData.RefPulseDesiredCircumference))), (uint)(PrintFromMeasureData.Tolerance / 2d * PrintFromMeasureData.SensorResolution));
                            // Worked example: desired 100000, max 100300, min 99900, tolerance
                            // 0.1, resolution 10000. The spreads from the desired value are 300
                            // and 100, half the tolerance gives 0.05 × 10000 = 500, so difference
                            // = 500. Here pixelSteps = 0.005 × 10000 = 50; Convert.ToUInt32 rounds
                            // to the nearest integer.
                            const double fPixelmm = 0.005;
                            uint pixelSteps = Convert.ToUInt32(fPixelmm * PrintFromMeasureData.SensorResolution);
                            // In the example sets = ceil(500 / 50) = 10, a half-range of 10 × 50 =
                            // 500 and a full range of 1000. A difference of 501 would give 11 sets
                            // and a half-range of 550, so the half-range is always a whole number
                            // of pixel steps.
                            uint sets = (uint)Math.Ceiling((float)difference / (float)pixelSteps);

                            // When the full range would exceed 32767, sets drops to 32767 /
                            // pixelSteps by integer division; with pixelSteps 50 that is 655 sets,
                            // a half-range of 32750 and a full range of 65500.
                            if ((long)(2 * sets * pixelSteps) > short.MaxValue)
                                sets = (uint)short.MaxValue / pixelSteps;

                            //shifting value to draw as registermark and new maximum for graph
                            int offset = (int)(PrintFromMeasureData.RefPulseDesiredCircumference - sets * pixelSteps);
                            // In the example offset = 100000 - 500 = 99500 and maxforGraph = 1000,
                            // so the desired circumference lands at 500, the middle of the chart
                            // range.
                            uint maxforGraph = 2 * sets * pixelSteps;

                            #endregion
                            // The data rows are read by job id inside the settings-row loop, so
                            // with several settings rows the series are rebuilt each time and only
                            // the last set remains.
                            using (SQLiteCommand sql_cmdGetData = new SQLiteCommand(m_SQLite))
                            {
                                sql_cmdGetData.CommandText = string.Format("SELECT * FROM printform_measure_params_data WHERE job_id = {0}", u_inJobId);
                                using (SQLiteDataReader sql_reader_measurement = sql_cmdGetData.ExecuteReader())
                                {
                                    ObservableCollection<ChartRequestInfo> lstGraphInfo = new ObservableCollection<ChartRequestInfo>();
                                    // Numbers the rows from 1 for the series labels.
                                    int colorCnt = 1;
                                    // Each row advances the KnownColor member by one before using
                                    // it, so the first series takes the member after Blue, not
                                    // Blue itself.
                                    System.Drawing.KnownColor knownColor = System.Drawing.KnownColor.Blue;
                                    var valuePos = new ObservableCollection<double>();
                                    while (sql_reader_measurement.Read())
                                    {

                                        knownColor++;
                                        
                                        valuePos.Add(Convert.ToDouble(sql_reader_measurement["x_pos"], CultureInfo.InvariantCulture));
                                        // Produces labels such as '1 row at 12.5mm'; the number is
                                        // formatted with the current culture.
                                        var strXPos = string.Format("{0} row at {1}mm", colorCnt, Convert.ToDouble(sql_reader_measurement["x_pos"], CultureInfo.InvariantCulture));

                                        var data = sql_reader_measurement["row_measure_data"].ToString();
                                        char chSeparator = ',';
                                        String[] values = data.Split(chSeparator);
                                        ObservableCollection<double> lstiData = new ObservableCollection<double>();
                                        foreach (string s in values)
                                        {
                                            int inValue;
                                            if (Int32.TryParse(s, out inValue))
                                            {
                                                // Each raw value v is plotted as maxforGraph - (v -
                                                // offset). In the example 100000 becomes 500, 100300
                                                // becomes 200 and 99900 becomes 600, so higher raw
                                                // values plot lower and the desired value sits in
                                                // the middle. Non-integer pieces are skipped.
                                                lstiData.Add(maxforGraph - (inValue - offset));
                                            }
                                        }
                                        // A member whose R, G and B are all zero is stepped over
                                        // once, so such colors are not used for a series; the step
                                        // carries over, and the next row continues from the member
                                        // after it.
                                        if (System.Drawing.Color.FromKnownColor(knownColor).R == 0)
                                            if (System.Drawing.Color.FromKnownColor(knownColor).G == 0)
                                                if (System.Drawing.Color.FromKnownColor(knownColor).B == 0)
                                                {
                                                    knownColor++;
                                                }
                                        // Only the A, R, G and B bytes are copied from the drawing
                                        // color into a WPF color for the brush.
                                        var brushErrors = new SolidColorBrush(System.Windows.Media.Color.FromArgb(System.Drawing.Color.FromKnownColor(knownColor).A, System.Drawing.Color.FromKnownColor(knownColor).R, System.Drawing.Color.FromKnownColor(knownColor).G, System.Drawing.Color.FromKnownColor(knownColor).B));
                                        lstGraphInfo.Add(new ChartRequestInfo(brushErrors, 1, 1, lstiData, EGraphLineType.GraphLineType_Polyline, strXPos, EGraphInputMode.GraphInputMode_ReadOnly, _ERasterGraphMode.RasterGraphMode_Normal ));
                                        colorCnt++;
                                    }
                                    // The x positions collected in read order become the
                                    // collection the string below is built from.
                                    PrintFromMeasureData.XPosValues = valuePos;
                                    PrintFromMeasureData.PrintformMeasureGraph = new ObservableCollection<ChartRequestInfo>(lstGraphInfo);
                                }

                                // Builds '[1-12.50][2-40.00]' for x positions 12.5 and 40: a
                                // 1-based row number and the position with two decimals, formatted
                                // with the current culture.
                                string strXPosValues = "";
                                int counter = 1;
                                foreach (double xPos in PrintFromMeasureData.XPosValues)
                                {
                                    string printPattern = string.Format("[{0}-{1:F2}]", counter, xPos);

                                    strXPosValues += printPattern;
                                    counter++;
                                }
                                // Offsets from the desired value scaled by 1000 / resolution and
                                // truncated toward zero: in the example (100300 - 100000) × 1000 /
                                // 10000 = 30 and (99900 - 100000) × 1000 / 10000 = -10.
                                PrintFromMeasureData.MaxValueForDescription = Convert.ToString((int)(((long)PrintFromMeasureData.MaxValue - PrintFromMeasureData.RefPulseDesiredCircumference) * 1000.0 / PrintFromMeasureData.SensorResolution));
                                PrintFromMeasureData.MinValueForDescription = Convert.ToString((int)(((long)PrintFromMeasureData.MinValue - PrintFromMeasureData.RefPulseDesiredCircumference) * 1000.0 / PrintFromMeasureData.SensorResolution));

                                // Must run after the two descriptions, because it overwrites
                                // MaxValue and MinValue with chart positions: 1000 - (100300 -
                                // 99500) = 200 and 1000 - (99900 - 99500) = 600 in the example,
                                // the same transform the series points use.
                                PrintFromMeasureData.MaxValue = (int)((long)maxforGraph - (PrintFromMeasureData.MaxValue - offset));
                                PrintFromMeasureData.MinValue = (int)((long)maxforGraph - (PrintFromMeasureData.MinValue - offset));
                                PrintFromMeasureData.XPosValuesString = strXPosValues;
                               
                            }
                        }
                    }
                }
                return PrintFromMeasureData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }

        /// <summary>
        /// Read the marking object parameters from the database, parameters to displayed on the GUI
        /// </summary>
        /// <param name="u_inSepId"> the object id, the master key</param>
        /// <returns>a object with the marking parameters to displayed on the GUI</returns>
        public CJobReportMarkingObjectData GetJobMarkingObjectDataFromDB(int u_inSepId)
        {
            try
            {
                // One object for the separation: each marking row overwrites it, so the last row
                // wins, and with no row the new object comes back without the MarkingType set
                // below.
                CJobReportMarkingObjectData MarkingData = new CJobReportMarkingObjectData();
                using (SQLiteCommand sql_cmdGetJobId = new SQLiteCommand(m_SQLite))
                {
                    sql_cmdGetJobId.CommandText = string.Format("SELECT * FROM marking_object_param WHERE sep_id = {0}", u_inSepId);
                    using (SQLiteDataReader sql_reader = sql_cmdGetJobId.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            #region Read marking param
                            try
                            {
                                // NULL maps to enum value 0 and a failure to
                                // EngravableMarkingType_Round.
                                MarkingData.MarkingForm = (_EEngravableMarkingType)((sql_reader["marking_type"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["marking_type"]));
                            }
                            catch
                            {
                                MarkingData.MarkingForm = _EEngravableMarkingType.EngravableMarkingType_Round;
                            }
                            try
                            {
                                // NULL maps to enum value 2 and a failure to
                                // EngravableMarkingUse_HairCross.
                                MarkingData.MarkingUse = (_EEngravableMarkingUse)((sql_reader["marking_use"]) == DBNull.Value ? 2 : Convert.ToUInt32(sql_reader["marking_use"]));
                            }
                            catch
                            {
                                MarkingData.MarkingUse = _EEngravableMarkingUse.EngravableMarkingUse_HairCross;
                            }
                            try
                            {
                                // NULL maps to enum value 1 and a failure to
                                // EngravableMarkingMode_Binding.
                                MarkingData.MarkingMode = (_EEngravableMarkingMode)((sql_reader["marking_mode"]) == DBNull.Value ? 1 : Convert.ToUInt32(sql_reader["marking_mode"]));
                            }
                            catch
                            {
                                MarkingData.MarkingMode = _EEngravableMarkingMode.EngravableMarkingMode_Binding;
                            }
                            try
                            {
                                // NULL maps to enum value 0 and a failure to OrientationMode_0.
                                MarkingData.MarkingOrientation = (_EOrientationMode)((sql_reader["marking_orientation"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["marking_orientation"]));
                            }
                            catch
                            {
                                MarkingData.MarkingOrientation = _EOrientationMode.OrientationMode_0;
                            }
                            try
                            {
                                // The four marking flags use unboxing casts: only a boxed bool
                                // keeps its stored value, anything else reads as false.
                                MarkingData.AutoOrderOffset = (sql_reader["auto_order_offset"]) == DBNull.Value ? false : (bool)sql_reader["auto_order_offset"];
                            }
                            catch
                            {
                                MarkingData.AutoOrderOffset = false;
                            }
                            try
                            {
                                MarkingData.AdditionalRegisterMark = (sql_reader["additional_register_mark"]) == DBNull.Value ? false : (bool)sql_reader["additional_register_mark"];
                            }
                            catch
                            {
                                MarkingData.AdditionalRegisterMark = false;
                            }
                            try
                            {
                                MarkingData.RegisterMarkFrame = (sql_reader["register_mark_frame"]) == DBNull.Value ? false : (bool)sql_reader["register_mark_frame"];
                            }
                            catch
                            {
                                MarkingData.RegisterMarkFrame = false;
                            }
                            try
                            {
                                MarkingData.InvertMarking = (sql_reader["invert_marking"]) == DBNull.Value ? false : (bool)sql_reader["invert_marking"];
                            }
                            catch
                            {
                                MarkingData.InvertMarking = false;
                            }
                            try
                            {
                                // Binding index and sequence number follow the int rule with the
                                // sentinel for NULL or failure.
                                MarkingData.BindingIndex = (sql_reader["binding_index"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["binding_index"]);
                            }
                            catch
                            {
                                MarkingData.BindingIndex = cinErrorReadingDBValue;
                            }
                            try
                            {
                                MarkingData.SeqNumber = (sql_reader["seq_number"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["seq_number"]);
                            }
                            catch
                            {
                                MarkingData.SeqNumber = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // Offset and stroke width follow the double rule; the table
                                // created by ConvertDB's 58004 step gives them no default, so old
                                // rows may hold NULL here.
                                MarkingData.OffsetY = (sql_reader["offset_y"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["offset_y"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                MarkingData.OffsetY = cinErrorReadingDBValue;
                            }
                            try
                            {
                                MarkingData.StrokeWidth = (sql_reader["stroke_width"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["stroke_width"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                MarkingData.StrokeWidth = cinErrorReadingDBValue;
                            }
                            // Fixed value, set only after a row has been read.
                            MarkingData.MarkingType = 1; // inlay marking
                            #endregion
                        }
                    }
                }
                return MarkingData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }

        /// <summary>
        /// Read the inlay object parameters from the database, parameters to displayed on the GUI
        /// </summary>
        /// <param name="u_inSepId"> the object id, the master key</param>
        /// <returns>a list with inlay objects with the parameters to displayed on the GUI</returns>
        public ObservableCollection<CJobReportInlayObjectData> GetJobInlayObjectDataFromDB(int u_inSepId)
        {
            try
            {
                // Unlike the marking reader, this returns one object per row in query order, so a
                // separation may carry several inlay items.
                ObservableCollection<CJobReportInlayObjectData> observcollInlayData = new ObservableCollection<CJobReportInlayObjectData>();
                using (SQLiteCommand sql_cmdGetJobId = new SQLiteCommand(m_SQLite))
                {
                    // The int id is formatted into the text, so only digits and an optional sign
                    // appear.
                    sql_cmdGetJobId.CommandText = string.Format("SELECT * FROM inlay_object_param WHERE sep_id = {0}", u_inSepId);
                    using (SQLiteDataReader sql_reader = sql_cmdGetJobId.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            CJobReportInlayObjectData InlayData = new CJobReportInlayObjectData();
                            #region Read inlay param
                            try
                            {
                                // NULL maps to enum value 0 and a failure to InlayObjectType_Text.
                                InlayData.InlayType = (_EInlayObjectType)((sql_reader["inlay_type"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["inlay_type"]));
                            }
                            catch
                            {
                                InlayData.InlayType = _EInlayObjectType.InlayObjectType_Text;
                            }
                            try
                            {
                                // NULL maps to enum value 0 and a failure to FlipMode_None.
                                InlayData.FlipMode = (_EFlipMode)((sql_reader["flip_mode"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["flip_mode"]));
                            }
                            catch
                            {
                                InlayData.FlipMode = _EFlipMode.FlipMode_None;
                            }
                            try
                            {
                                // NULL maps to enum value 0 and a failure to
                                // InlayObjectDisplayMode_Normal.
                                InlayData.DisplayMode = (_EInlayObjectDisplayMode)((sql_reader["display_mode"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["display_mode"]));
                            }
                            catch
                            {
                                InlayData.DisplayMode = _EInlayObjectDisplayMode.InlayObjectDisplayMode_Normal;
                            }
                            try
                            {
                                // NULL maps to enum value 0 and a failure to
                                // InlayObjectPrintingMode_Normal.
                                InlayData.PrintingMode = (_EInlayObjectPrintingMode)((sql_reader["printing_mode"]) == DBNull.Value ? 0 : Convert.ToUInt32(sql_reader["printing_mode"]));
                            }
                            catch
                            {
                                InlayData.PrintingMode = _EInlayObjectPrintingMode.InlayObjectPrintingMode_Normal;
                            }
                            try
                            {
                                // Text and logo name are raw strings; NULL or a failing read give
                                // the error phrase.
                                InlayData.InlayText = (sql_reader["inlay_text"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["inlay_text"].ToString();
                            }
                            catch
                            {
                                InlayData.InlayText = cstrErrorReadingDBValue;
                            }
                            try
                            {
                                InlayData.InlayLogoName = (sql_reader["logo_name"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["logo_name"].ToString();
                            }
                            catch
                            {
                                InlayData.InlayLogoName = cstrErrorReadingDBValue;
                            }
                            try
                            {
                                // Depth, position, size and gap follow the double rule with the
                                // sentinel for NULL or failure.
                                InlayData.DepthPercent = (sql_reader["depth_percent"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["depth_percent"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                InlayData.DepthPercent = cinErrorReadingDBValue;
                            }
                            try
                            {
                                InlayData.StartX = (sql_reader["start_x"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["start_x"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                InlayData.StartX = cinErrorReadingDBValue;
                            }
                            try
                            {
                                InlayData.StartY = (sql_reader["start_y"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["start_y"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                InlayData.StartY = cinErrorReadingDBValue;
                            }
                            try
                            {
                                InlayData.Width = (sql_reader["width"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["width"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                InlayData.Width = cinErrorReadingDBValue;
                            }
                            try
                            {
                                InlayData.Height = (sql_reader["height"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["height"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                InlayData.Height = cinErrorReadingDBValue;
                            }
                            try
                            {
                                InlayData.GapWidth = (sql_reader["gap_width"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["gap_width"], CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                InlayData.GapWidth = cinErrorReadingDBValue;
                            }
                            try
                            {
                                // Only a boxed bool keeps its stored value; the column is declared
                                // boolean with default 0 by ConvertDB's 58004 step.
                                InlayData.AutoPositioning = (sql_reader["auto_positioning"]) == DBNull.Value ? false : (bool)sql_reader["auto_positioning"];
                            }
                            catch
                            {
                                InlayData.AutoPositioning = false;
                            }

                            #endregion
                            // Each row becomes its own object, unlike the single-object readers
                            // above.
                            observcollInlayData.Add(InlayData);
                        }
                    }
                }
                return observcollInlayData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Deletes one jobs row and returns true when no error occurs; there is no try here, so
        /// SQLite errors reach the caller unconverted. Rows in other tables go with it only where
        /// their foreign keys declare ON DELETE CASCADE, such as the marking and inlay tables
        /// ConvertDB creates, which cascade from objects.
        /// </summary>
        public bool DeleteJobDataFromDB(int u_inJobId)
        {
            using (SQLiteCommand sql_cmdDelete = new SQLiteCommand(m_SQLite))
            {
                sql_cmdDelete.CommandText = string.Format(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), "PRAGMA foreign_keys = true;");
                sql_cmdDelete.ExecuteNonQuery();
                // An id with no row deletes nothing and the method still returns true.
                sql_cmdDelete.CommandText = string.Format(System.Globalization.CultureInfo.CreateSpecificCulture("en-US"), "DELETE FROM jobs WHERE job_id = {0}", u_inJobId);
                sql_cmdDelete.ExecuteNonQuery();
            }
            return true;
        }
        /// <summary>
        /// Sets the earliest and the latest engrave_time_start; with an empty jobs table both refs
        /// keep the values the caller passed in. Ordering is SQLite's comparison of the stored
        /// values, which for text timestamps in the 'yyyy-MM-dd HH:mm:ss' layout matches time
        /// order. Exceptions are not caught or converted here.
        /// </summary>
        public void GetDateRangesOfDB(ref DateTime u_dtLowest, ref DateTime u_dtHighest)
        {
            using (SQLiteCommand sql_cmdDateRange = new SQLiteCommand(m_SQLite))
            {
                sql_cmdDateRange.CommandText = "SELECT engrave_time_start FROM jobs ORDER BY engrave_time_start LIMIT 1";
                // ExecuteScalar returns null only when the query yields no row, i.e. the table is
                // empty; the same command text is then run again as a reader to fetch the value.
                if (sql_cmdDateRange.ExecuteScalar() != null)
                {
                    using (SQLiteDataReader sql_reader = sql_cmdDateRange.ExecuteReader())
                    {
                        sql_reader.Read();
                        string szEngraveTimeStart = (sql_reader["engrave_time_start"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["engrave_time_start"].ToString();
                        // Convert.ToDateTime parses with the current culture; a text it cannot
                        // read throws, and nothing here catches it.
                        u_dtLowest = Convert.ToDateTime(szEngraveTimeStart);
                    }
                    // The descending query gives the latest start; with a single job both refs get
                    // the same value.
                    sql_cmdDateRange.CommandText = "SELECT engrave_time_start FROM jobs ORDER BY engrave_time_start DESC LIMIT 1";
                    using (SQLiteDataReader sql_reader = sql_cmdDateRange.ExecuteReader())
                    {
                        sql_reader.Read();
                        string szEngraveTimeStart = (sql_reader["engrave_time_start"]) == DBNull.Value ? cstrErrorReadingDBValue : sql_reader["engrave_time_start"].ToString();
                        u_dtHighest = Convert.ToDateTime(szEngraveTimeStart);
                    }
                }
            }
        }
        /// <summary>
        /// Lists each distinct device name and serial pair once, as display strings such as 'name |
        /// 007', leaving out jobs with an empty or NULL device name.
        /// </summary>
        public List<string> GetDevicesAndSerialsOfDB()
        {
            try
            {
                List<string> lstDevices = new List<string>();
                using (SQLiteCommand sqlGetDev = new SQLiteCommand(m_SQLite))
                {
                    // GROUP BY on both columns returns each combination once, so one device used
                    // with serials 7 and 12 yields two entries; with no ORDER BY the list order is
                    // whatever SQLite returns.
                    sqlGetDev.CommandText = "SELECT device_name,machine_serial FROM jobs GROUP BY device_name, machine_serial";
                    using (SQLiteDataReader sql_reader = sqlGetDev.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            #region Read job data
                            string szDevName;
                            string szSerial;
                            try
                            {
                                // NULL becomes '' here so the skip below also drops NULL names; a
                                // failed read gives the error phrase, which is not skipped.
                                szDevName = (sql_reader["device_name"]) == DBNull.Value ? "" : sql_reader["device_name"].ToString();
                            }
                            catch
                            {
                                szDevName = cstrErrorReadingDBValue;
                            }
                            try
                            {
                                // A NULL serial becomes '' and yields the bare device name in the
                                // list.
                                szSerial = (sql_reader["machine_serial"]) == DBNull.Value ? "" : sql_reader["machine_serial"].ToString();
                            }
                            catch
                            {
                                szSerial = cstrErrorReadingDBValue;
                            }
                            #endregion
                            // remove sample jobs with no device name
                            if (szDevName != "")
                            {
                                // build full device name to display in dropbox
                                lstDevices.Add(GetDeviceNameAndSerialString(szDevName, szSerial));
                            }
                        }
                        // Any failure in building a display string, such as a serial that is not
                        // integer text, leaves through the catch below, so no partial list is
                        // returned.
                        return lstDevices;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Distinct device names with NULL turned into ''; unlike GetDevicesAndSerialsOfDB, the
        /// empty name is kept in the list.
        /// </summary>
        public List<string> GetDevicesOfDB()
        {
            try
            {
                List<string> lstDevices = new List<string>();
                using (SQLiteCommand sqlGetDev = new SQLiteCommand(m_SQLite))
                {
                    // A NULL name and a stored '' form two separate groups, so '' may appear twice
                    // in the result.
                    sqlGetDev.CommandText = "SELECT device_name FROM jobs GROUP BY device_name";
                    using (SQLiteDataReader sql_reader = sqlGetDev.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            string szDevName;
                            szDevName = (sql_reader["device_name"]) == DBNull.Value ? "" : sql_reader["device_name"].ToString();
                            lstDevices.Add(szDevName);
                        }
                        return lstDevices;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Distinct serials used with one device name, which is bound as a parameter. A null
        /// argument binds '', which matches only rows storing an empty name, never NULL names,
        /// because '=' with NULL is never true.
        /// </summary>
        public List<string> GetSerialsOfDevice(string u_strDeviceName)
        {
            try
            {
                List<string> lstSerials = new List<string>();
                using (SQLiteCommand sqlGetSrl = new SQLiteCommand(m_SQLite))
                {
                    sqlGetSrl.CommandText = "SELECT machine_serial FROM jobs WHERE device_name=@deviceName GROUP BY machine_serial";
                    sqlGetSrl.Parameters.AddWithValue("@deviceName", u_strDeviceName ?? "");
                    using (SQLiteDataReader sql_reader = sqlGetSrl.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            String strSerial;
                            // NULL serials become '', so a device having both NULL and '' serials
                            // lists '' twice, once per group.
                            strSerial = (sql_reader["machine_serial"]) == DBNull.Value ? "" : sql_reader["machine_serial"].ToString();
                            lstSerials.Add(strSerial);
                        }
                        return lstSerials;
                    }
                }
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Joins name and serial as 'name | serial' with the serial zero-padded to at least three
        /// digits: '7' gives 'name | 007', '1234' stays '1234' and '-5' gives '-005'. A null or
        /// empty serial returns the name alone. Any other serial must be integer text; otherwise
        /// Convert.ToInt32 throws, which ends the calling query method through its catch.
        /// </summary>
        private string GetDeviceNameAndSerialString(string u_strDeviceName, string u_strSerial)
        {
            string strResultDeviceName;
            // add a formated (3 digit) serial to a devicename for further usage
            if (string.IsNullOrEmpty(u_strSerial))
            {
                strResultDeviceName = u_strDeviceName;
            }
            else
            {
                strResultDeviceName = u_strDeviceName + " | " + Convert.ToInt32(u_strSerial).ToString("D3");
            }
            return strResultDeviceName;
        }
        /// <summary>
        /// Returns the highest version_id in the versions table. An empty table hits the explicit
        /// throw below and a missing table makes ExecuteReader throw; either way the caller gets a
        /// converted exception, so -1 is never returned.
        /// </summary>
        public int GetCurrentDBVersion()
        {
            try
            {
                int iDbVersion = -1;
                using (SQLiteCommand sqlGetDev = new SQLiteCommand(m_SQLite))
                {
                    sqlGetDev.CommandText = "SELECT * FROM versions ORDER BY version_id DESC";
                    using (SQLiteDataReader sql_reader = sqlGetDev.ExecuteReader())
                    {
                        // Read() moves to the first row, which the DESC order makes the highest
                        // id; HasRows is true when the result has any row at all.
                        sql_reader.Read();
                        if (sql_reader.HasRows)
                        {
                            // A version_id outside the int range throws OverflowException and is
                            // converted like any other failure.
                            iDbVersion = Convert.ToInt32(sql_reader["version_id"]);
                        }
                        else
                        {
                            // no versions table found = old db version before 4.40.01  
                            throw ZaldavexExceptions.CreateException(6014, 0, 1);
                        }
                    }
                }
                return iDbVersion;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Upgrades an older file in place to the newest layout, steered by the stored version read
        /// once at the start. Each step runs when that starting version is below its threshold; the
        /// value is never re-read, so one call applies every pending step. Structural steps come
        /// first, then data and version-record steps in a second sequence, so some thresholds
        /// appear twice. Returns true when every pending step commits; a failing step throws.
        /// </summary>
        public bool ConvertDB(string u_strDBFilePath)
        {
            // Overwritten by the versions query below; if that query finds no row or fails, the
            // method throws before this value is used.
            long lDBVersion = 10000;

            // Check if the file already exist.
            if (Directory.GetParent(u_strDBFilePath).Exists == false ||
                    File.Exists(u_strDBFilePath) == false)
            {
                // Unlike OpenDb, this NOFIL exception is created with different arguments and
                // thrown straight out, with no converting catch around it.
                System.Exception eNoFileDir = ZaldavexExceptions.CreateException((int)ZaldavexExceptions.cuiARIONERROR_BITREPORT_NOFIL, 0, 1);
                ZaldavexExceptions.AddLangIndepStringToException(ref eNoFileDir, u_strDBFilePath);
                throw eNoFileDir;
            }

            // Works on the connection already open in m_SQLite, not on the path argument; the path
            // only serves the existence check above.
            using (SQLiteCommand sqlGetDev = new SQLiteCommand(m_SQLite))
            {
                sqlGetDev.CommandText = "SELECT * FROM versions ORDER BY version_id DESC";
                using (SQLiteDataReader sql_reader = sqlGetDev.ExecuteReader())
                {
                    sql_reader.Read();
                    if (sql_reader.HasRows)
                    {
                        // The highest version id read decides every step below.
                        lDBVersion = Convert.ToInt32(sql_reader["version_id"]);
                    }
                    else
                    {
                        // no versions table found = old db version before 4.40.01
                        throw ZaldavexExceptions.CreateException(6014, 0, 1);
                    }
                }
            }

            // Updated to 5.50.01 
            if (lDBVersion < 55005)
            {
                // The 55005 step uses no transaction: it probes for dev_focus_user_adjustable by
                // selecting it and adds the column only when the probe throws. Selecting a missing
                // column fails when the statement is prepared, so the inner catch is the 'column
                // absent' signal; a failure of the ALTER itself reaches the outer catch and
                // becomes exception 4165 with the message.
                try
                {
                    try
                    {
                        using (SQLiteCommand sqlGetDev = new SQLiteCommand(m_SQLite))
                        {
                            sqlGetDev.CommandText = "SELECT dev_focus_user_adjustable FROM output_param";
                            using (SQLiteDataReader sql_reader = sqlGetDev.ExecuteReader())
                            {
                                // Read() on an empty table just returns false; the probe only
                                // needs the statement to compile.
                                sql_reader.Read();
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // Read failed --> column does not exist so add it
                        using (SQLiteCommand sqlGetDev = new SQLiteCommand(m_SQLite))
                        {
                            // YESNO is not one of SQLite's type names; SQLite accepts it and, by
                            // its affinity rules, gives the column NUMERIC affinity.
                            sqlGetDev.CommandText = "ALTER TABLE output_param ADD dev_focus_user_adjustable YESNO NULL DEFAULT FALSE";
                            sqlGetDev.ExecuteScalar();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Structural half of 55012: adds job_status_enum with default -1. Its values and the
            // version row are written in the data half further down, after all structural steps.
            if (lDBVersion < 55012)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        // EXCLUSIVE takes the write lock at once, so other connections can neither
                        // read nor write the file until COMMIT or ROLLBACK.
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD job_status_enum integer DEFAULT -1";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!
                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    // On any failure inside the step, a separate command rolls back, so this
                    // step's changes vanish as a whole while steps already committed stay; the
                    // error is then rethrown as exception 4165 carrying the original message.
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Structural half of 55020: adds industry_sector_machine_type with default 0 and
            // machine_serial with no default; both are filled in the 55020 data half later.
            if (lDBVersion < 55020)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD industry_sector_machine_type integer DEFAULT 0";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD machine_serial text";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!
                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Structural half of 56017: adds the framing columns to raster_param and the exposure
            // and technology columns to jobs, then sets them all explicitly; the device-name
            // mapping of output_technology_type follows in the data half.
            if (lDBVersion < 56017)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_frame_x DOUBLE default 0";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_frame_y DOUBLE default 0";
                        sqlCreateDb.ExecuteScalar();
                        // 'False' is stored here as text in a column declared BOOLEAN; the 57009
                        // step later rewrites such texts in raster_use_framing to 0 and 1.
                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_use_framing BOOLEAN default 'False'";
                        sqlCreateDb.ExecuteScalar();

                        // Every existing row is set explicitly to the same values the column
                        // defaults give.
                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_frame_x = 0";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_frame_y = 0";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_framing = 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD exposer_intensity DOUBLE default 0";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD exposing_time DOUBLE default 0";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD output_technology_type integer default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE jobs SET exposer_intensity = 0";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET exposing_time = 0";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET output_technology_type = 0";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction
                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Structural half of 58001: adds the dots-below columns and sets every row to type 0
            // and value 5.00; the version row comes in the data half.
            if (lDBVersion < 58001)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();



                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_dotsbelow_optimization_type int default 0";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_dotsbelow_optimization_value double default 0";
                        sqlCreateDb.ExecuteScalar();

                        // init old and new object for DotDrop removal
                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_dotsbelow_optimization_value = 5.00, raster_dotsbelow_optimization_type = 0";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Structural half of 58002: adds three jobs columns and marks old rows with '' and
            // -1.00, the 'no value' markers the job reader passes through unchanged.
            if (lDBVersion < 58002)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();



                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD bestimage_version text";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD humidity_percent double";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD enviromentment_temperature double";
                        sqlCreateDb.ExecuteScalar();

                        // init old and new object for display
                        sqlCreateDb.CommandText = "UPDATE jobs SET bestimage_version = ''";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET humidity_percent = -1.00";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET enviromentment_temperature = -1.00";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Structural half of 58003: adds the mask expose and option columns to device_param
            // and repeats_per_circum to output_param, then sets 0, 'False', 'False' and 1 for
            // existing rows.
            if (lDBVersion < 58003)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE device_param ADD mask_expose_mode int";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "ALTER TABLE device_param ADD uv_exposer_option BOOLEAN";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "ALTER TABLE device_param ADD puls_extention_option BOOLEAN";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "ALTER TABLE output_param ADD repeats_per_circum int";
                        sqlCreateDb.ExecuteScalar();

                        // init old and new object for display
                        sqlCreateDb.CommandText = "UPDATE device_param SET mask_expose_mode = 0";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE device_param SET uv_exposer_option = 'False'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE device_param SET puls_extention_option = 'False'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE output_param SET repeats_per_circum = 1";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            if (lDBVersion < 58004)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // create marking_objects parameter table
                        sqlCreateDb.CommandText = "CREATE TABLE marking_object_param ( sep_id \t\t\t\t\t\tinteger, "
                             + "marking_use\t\t\t\t\tinteger DEFAULT 0, "
                             + "marking_type\t\t\t\tinteger DEFAULT 0, "
                             + "marking_mode\t\t\t\tinteger DEFAULT 0, "
                             + "marking_orientation\t\t\tinteger DEFAULT 0, "
                             + "auto_order_offset\t\t\tboolean DEFAULT 0, "
                             + "additional_register_mark\tboolean DEFAULT 0, "
                             + "register_mark_frame\t\t\tboolean DEFAULT 0, "
                             + "invert_marking\t\t\t\tboolean DEFAULT 0, "
                             + "binding_index\t\t\t\tinteger DEFAULT 0, "
                             + "seq_number\t\t\t\t\tinteger DEFAULT 0, "
                             + "offset_y\t\t\t\t\tREAL, "
                             + "stroke_width\t\t\t\tREAL, "
                             + "/* Foreign keys */ "
                             + "FOREIGN KEY (sep_id) REFERENCES objects(sep_id) ON DELETE CASCADE ON UPDATE CASCADE " + " )";

                        // The tab characters in the statement text are plain whitespace to SQLite.
                        sqlCreateDb.ExecuteScalar();

                        // create inlay_object_param parameter table
                        sqlCreateDb.CommandText = "CREATE TABLE inlay_object_param (sep_id \t\t\t\t\t\tinteger, "
                             + "inlay_type\t\t\t\t\tinteger DEFAULT 0, "
                             + "flip_mode\t\t\t\t\tinteger DEFAULT 0, "
                             + "display_mode\t\t\t\tinteger DEFAULT 0, "
                             + "printing_mode\t\t\t\tinteger DEFAULT 0, "
                             + "auto_positioning\t\t\tboolean DEFAULT 0, "
                             + "logo_name\t\t\t\t\ttext, "
                             + "depth_percent\t\t\t\treal, "
                             + "start_x\t\t\t\t\t\treal, "
                             + "start_y\t\t\t\t\t\treal, "
                             + "width\t\t\t\t\t\treal, "
                             + "height\t\t\t\t\t\treal, "
                             + "gap_width\t\t\t\t\treal, "
                             + "inlay_text\t\t\t\t\ttext, "
                             + "/* Foreign keys */ "
                             + "FOREIGN KEY (sep_id) REFERENCES objects(sep_id) ON DELETE CASCADE ON UPDATE CASCADE " + " )";

                        sqlCreateDb.ExecuteScalar();


                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Structural half of 58005: adds expose_intensity to output_param and sets 75 for all
            // existing rows.
            if (lDBVersion < 58005)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE output_param ADD expose_intensity double";
                        sqlCreateDb.ExecuteScalar();

                        // init old and new object for display
                        sqlCreateDb.CommandText = "UPDATE output_param SET expose_intensity = 75";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Structural half of 58007: #01# is replaced with the integer value of
            // OutputTechnologyType_Undefined, used both as the column default and for every
            // existing row; the output reader maps a failed read to the same member.
            if (lDBVersion < 58007)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // SQLite's ADD COLUMN fails if the column already exists, so the version
                        // gate is the only guard against adding it twice.
                        sqlCreateDb.CommandText = "ALTER TABLE output_param ADD output_technology_type int default #01#";
                        sqlCreateDb.CommandText = sqlCreateDb.CommandText.Replace("#01#", Convert.ToString((int)_EOutputTechnologyType.OutputTechnologyType_Undefined));
                        sqlCreateDb.ExecuteScalar();

                        // init all old jobs default values for output_technology_type = 'undefined'
                        sqlCreateDb.CommandText = "UPDATE output_param SET output_technology_type = #01#";
                        sqlCreateDb.CommandText = sqlCreateDb.CommandText.Replace("#01#", Convert.ToString((int)_EOutputTechnologyType.OutputTechnologyType_Undefined));
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // JOB STATUS TYPO - FIRST VERSION HAD A BUG 
            if (lDBVersion < 55012)
            {
                // Data half of 55012, run after all structural steps so that job_status_enum
                // exists. Every job is reset to -1, then status texts are mapped one UPDATE at a
                // time; a job matching none keeps -1, and a text matching several patterns keeps
                // the last number set.
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // enum value for jobstates; initialze with -1 = invalid value
                        sqlCreateDb.CommandText = "UPDATE jobs SET job_status_enum = -1";
                        sqlCreateDb.ExecuteScalar();

                        // put "outputting failed" to job with status text 'job_status = OUTPUT_MASTER_FAILED'
                        sqlCreateDb.CommandText = "UPDATE jobs SET job_status_enum = 0 WHERE job_status LIKE '#01#'";
                        // The resource text is pasted into the LIKE pattern as it is, so matching
                        // depends on the text the resource class returns, ignores case for ASCII
                        // letters, and treats any '%' or '_' in it as wildcards.
                        sqlCreateDb.CommandText = sqlCreateDb.CommandText.Replace("#01#", Resources.String_JobStatus_OutputMasterFaild);
                        sqlCreateDb.ExecuteScalar();

                        // put "outputting sucessful" to job with status text 'job_status = OUTPUT_OK'
                        sqlCreateDb.CommandText = "UPDATE jobs SET job_status_enum = 1 WHERE job_status LIKE '#01#'";
                        sqlCreateDb.CommandText = sqlCreateDb.CommandText.Replace("#01#", Resources.String_JobStatus_OutputOK);
                        sqlCreateDb.ExecuteScalar();

                        // put "outputting canceled by the user" to job with status text 'job_status = OUTPUT_CANCELED'
                        sqlCreateDb.CommandText = "UPDATE jobs SET job_status_enum = 2 WHERE job_status LIKE '#01#'";
                        sqlCreateDb.CommandText = sqlCreateDb.CommandText.Replace("#01#", Resources.String_JobStatus_OutputCancelled);
                        sqlCreateDb.ExecuteScalar();

                        // put "started file preparation" to job with status text 'job_status = JOB_START'
                        sqlCreateDb.CommandText = "UPDATE jobs SET job_status_enum = 3 WHERE job_status LIKE '#01#'";
                        // Started jobs get 3, the same number GetJobDataFromDB forces for jobs
                        // whose status text equals the error text.
                        sqlCreateDb.CommandText = sqlCreateDb.CommandText.Replace("#01#", Resources.String_JobStatus_Started);
                        sqlCreateDb.ExecuteScalar();

                        // put "measure progress finished!" to job with status text 'job_status = MEASURE_OK'
                        sqlCreateDb.CommandText = "UPDATE jobs SET job_status_enum = 1 WHERE job_status LIKE '#01#'";
                        sqlCreateDb.CommandText = sqlCreateDb.CommandText.Replace("#01#", Resources.String_JobStatus_MeasureOK);
                        sqlCreateDb.ExecuteScalar();

                        // put "measure progress cancelled by the user" to job with status text 'job_status = MEASURE_CANCELED'
                        sqlCreateDb.CommandText = "UPDATE jobs SET job_status_enum = 2 WHERE job_status LIKE '#01#'";
                        sqlCreateDb.CommandText = sqlCreateDb.CommandText.Replace("#01#", Resources.String_JobStatus_MeasureCancelled);
                        sqlCreateDb.ExecuteScalar();

                        // insert version 55012
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 55012, '5.50.01: Add job_status_enum to jobs table in engraveprot.db', 'True' )";
                        // The version row is written inside the same transaction, so the data and
                        // its version record commit or roll back together.
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            if (lDBVersion < 55020)
            {
                // Data half of 55020: resets the machine type to 0, then maps device-name
                // substrings to 1 or 2 with LIKE, ignoring case for ASCII. The UPDATEs run in
                // order, so a name matching both a type-1 and a type-2 pattern ends as 2. Serials
                // of old jobs become '', which the readers treat as 'no serial'.
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // enum value for industry_sector_machine_type; initialze with 0 = default
                        sqlCreateDb.CommandText = "UPDATE jobs SET industry_sector_machine_type = 0";
                        sqlCreateDb.ExecuteScalar();

                        // map device names to machine type
                        sqlCreateDb.CommandText = "UPDATE jobs SET industry_sector_machine_type = 1 WHERE device_name LIKE '%LEN%'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET industry_sector_machine_type = 1 WHERE device_name LIKE '%LEX%'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET industry_sector_machine_type = 1 WHERE device_name LIKE '%MAX%'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET industry_sector_machine_type = 1 WHERE device_name LIKE '%DLE%'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET industry_sector_machine_type = 2 WHERE device_name LIKE '%AGRIOS%'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET industry_sector_machine_type = 2 WHERE device_name LIKE '%MORPHEUS%'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET industry_sector_machine_type = 2 WHERE device_name LIKE '%HELIOS%'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET industry_sector_machine_type = 2 WHERE device_name LIKE '%Neos%'";
                        sqlCreateDb.ExecuteScalar();

                        // empty machine serial as default
                        sqlCreateDb.CommandText = "UPDATE jobs SET machine_serial = ''";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 55020
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 55020, '5.50.02: map device name to textile/graphical machine type', 'True' )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!


                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // ADDITIONAL ENCODER OFFSET
            if (lDBVersion < 56015)
            {
                // The 56015 step adds and zeroes the encoder-offset column in one transaction
                // together with its version row; it has no separate structural half.
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // add new offset column
                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD additional_endocer_0offset real DEFAULT 0";
                        sqlCreateDb.ExecuteScalar();

                        // initialize offset with 0
                        sqlCreateDb.CommandText = "UPDATE jobs SET additional_endocer_0offset = 0";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 56015
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 56015, '5.60.01: add AdditionalEndocer0Offset to db', 'True' )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!


                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // FRAME / DEVICE TECHNOLOGY / EXPOSE TIME
            if (lDBVersion < 56017)
            {
                // Data half of 56017: maps device-name substrings to output technology 1, 2 or 3
                // over the zeros set in the structural half. A name matching two patterns gets the
                // later number, and one matching none keeps 0.
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // map device names to output technology
                        sqlCreateDb.CommandText = "UPDATE jobs SET output_technology_type = 1 WHERE device_name LIKE '%LEX%'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET output_technology_type = 2 WHERE device_name LIKE '%MAX%'";
                        sqlCreateDb.ExecuteScalar();
                        sqlCreateDb.CommandText = "UPDATE jobs SET output_technology_type = 3 WHERE device_name LIKE '%DLX%'";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 56017
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 56017, '5.60.01: add FrameX, FrameY, ExposeIntensity, ExposingTime, OutputTechnologyType', 'True' )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            if (lDBVersion < 57003)
            {
                try
                {
                    // The 57003 step adds job_order_number with no default, so old rows hold NULL
                    // there.
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // add new column
                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD job_order_number text";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 57003
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 57003, '5.70.01: add JobOrderNr', 'True' )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            if (lDBVersion < 57009)
            {
                // The 57009 step adds the point-limit, noise, jitter and dot columns to
                // raster_param with explicit zero or empty values, then rewrites boolean columns
                // stored as 'True'/'False' text into 1/0 across jobs, device_param, flexo_param,
                // output_param and raster_param, all in one transaction with the version row.
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_use_pointlimit boolean default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_pointlimit = 0";
                        sqlCreateDb.ExecuteScalar();


                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_pointlimit double default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_pointlimit = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_use_noise boolean default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_noise = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_noise_intensity integer default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_noise_intensity = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_noise_shading_min integer default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_noise_shading_min = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_noise_shading_max integer default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_noise_shading_max = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_use_jitter boolean default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_jitter = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_jitter_intensity integer default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_jitter_intensity = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_jitter_dotsize_min integer default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_jitter_dotsize_min = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_jitter_dotsize_max integer default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_jitter_dotsize_max = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_dot_shape integer default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_dot_shape = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_dot_drop integer default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_dot_drop = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_dot_free_space double default 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_dot_free_space = 0";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "ALTER TABLE raster_param ADD raster_dotfile_name text";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_dotfile_name = ''";
                        sqlCreateDb.ExecuteScalar();

                        // replace true strings to 1
                        sqlCreateDb.CommandText = "UPDATE jobs SET is_multibeam = 1 WHERE is_multibeam LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE jobs SET is_multibeam = 0 WHERE is_multibeam LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE device_param SET test_output = 1 WHERE test_output LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE device_param SET test_output = 0 WHERE test_output LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE device_param SET fast_advance = 1 WHERE fast_advance LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE device_param SET fast_advance = 0 WHERE fast_advance LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE device_param SET blowup_sleeve = 1 WHERE blowup_sleeve LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE device_param SET blowup_sleeve = 0 WHERE blowup_sleeve LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE device_param SET poweroff_after = 1 WHERE poweroff_after LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE device_param SET poweroff_after = 0 WHERE poweroff_after LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE flexo_param SET gravure_use_autocalc_x = 1 WHERE gravure_use_autocalc_x LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE flexo_param SET gravure_use_autocalc_x = 0 WHERE gravure_use_autocalc_x LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE flexo_param SET gravure_use_autocalc_y = 1 WHERE gravure_use_autocalc_y LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE flexo_param SET gravure_use_autocalc_y = 0 WHERE gravure_use_autocalc_y LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE flexo_param SET relief_use_undercut = 1 WHERE relief_use_undercut LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE flexo_param SET relief_use_undercut = 0 WHERE relief_use_undercut LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE flexo_param SET relief_use_linework = 1 WHERE relief_use_linework LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE flexo_param SET relief_use_linework = 0 WHERE relief_use_linework LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE output_param SET dev_focus_user_adjustable = 1 WHERE dev_focus_user_adjustable LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE output_param SET dev_focus_user_adjustable = 0 WHERE dev_focus_user_adjustable LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_framing = 1 WHERE raster_use_framing LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_framing = 0 WHERE raster_use_framing LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_pointlimit = 1 WHERE raster_use_pointlimit LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_pointlimit = 0 WHERE raster_use_pointlimit LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_noise = 1 WHERE raster_use_noise LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_noise = 0 WHERE raster_use_noise LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_jitter = 1 WHERE raster_use_jitter LIKE 'True'";
                        sqlCreateDb.ExecuteScalar();

                        sqlCreateDb.CommandText = "UPDATE raster_param SET raster_use_jitter = 0 WHERE raster_use_jitter LIKE 'False'";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 57009
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 57009, '5.70.01: add Jitter, Noise, PointLimit, ClearDot; update all boolean values (True/False) to int-type (1/0)', 'True' )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            if (lDBVersion < 57018)
            {
                try
                {
                    // The 57018 step adds objects.type and sets every row to 0; for files below
                    // 58002 the later 58002 step then sets all rows to 1, so a file starting at
                    // 57009 ends with type 1 everywhere.
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // add new column
                        sqlCreateDb.CommandText = "ALTER TABLE objects ADD type integer default 0";
                        sqlCreateDb.ExecuteScalar();

                        // default to 0 all
                        sqlCreateDb.CommandText = "UPDATE objects SET type = 0";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 57018
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 57018, '57018: add Object type (text/fillfile/pico/ect)', 'True' )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            if (lDBVersion < 58001)
            {
                try
                {
                    // Data half of 58001 writes only the version row; its columns were added in
                    // the structural half.
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 58001
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 58001, '5.80.01: Optimize dots below', 'True'  )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }

            }

            if (lDBVersion < 58002)
            {
                try
                {
                    // Data half of 58002: sets every object's type to 1, which needs the column
                    // added by the 57018 step; that step runs earlier in this sequence, and files
                    // at 57018 or above already have it. With type 1 and a separation other than
                    // '----', the object reader cuts these names to their last path segment.
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // init old objects with type 1 (which was the default file object in previous versions)
                        sqlCreateDb.CommandText = "UPDATE objects SET type = 1";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 58002
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 58002, '5.80.01: Insert bestIMAGE Version, Humidity, Temperature, update default CAMFileType auf 1 (=File)', 'True'  )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }

            }

            // Data half of 58003 writes only the version row.
            if (lDBVersion < 58003)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 58003
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 58003, '5.80.01: Add MaskExposeMode, UVExposerOption, PulsExtentionOption, RepeatsPerCircum', 'True'  )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }

            }

            // Data half of 58004 writes only the version row; the two tables were created in the
            // structural half.
            if (lDBVersion < 58004)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 58004
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 58004, '5.80.01: Create Marking/Inlay object table', 'True'  )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Data half of 58005 writes only the version row.
            if (lDBVersion < 58005)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 58005
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 58005, '5.80.03: Add ExposeIntensity', 'True'  )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Data half of 58007 writes only the version row.
            if (lDBVersion < 58007)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 58007
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 58007, '5.80.03: Add OutputTechnologyType', 'True'  )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // The 58014 step adds three jobs columns at -1 together with its version row; the job
            // reader passes -1 through to the int properties, distinct from the sentinel used for
            // NULL.
            if (lDBVersion < 58014)
            {
                try
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        // START TRANSACTION
                        sqlCreateDb.CommandText = "BEGIN EXCLUSIVE TRANSACTION";
                        sqlCreateDb.ExecuteScalar();

                        // add new column
                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD skip_full_areas integer DEFAULT -1";
                        sqlCreateDb.ExecuteScalar();

                        // init old and new object for display
                        sqlCreateDb.CommandText = "UPDATE jobs SET skip_full_areas = -1";
                        sqlCreateDb.ExecuteScalar();

                        // add new column
                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD mill_full_areas_after_engrave integer DEFAULT -1";
                        sqlCreateDb.ExecuteScalar();

                        // init old and new object for display
                        sqlCreateDb.CommandText = "UPDATE jobs SET mill_full_areas_after_engrave = -1";
                        sqlCreateDb.ExecuteScalar();

                        // add new column
                        sqlCreateDb.CommandText = "ALTER TABLE jobs ADD hoover_after_engrave integer DEFAULT -1";
                        sqlCreateDb.ExecuteScalar();

                        // init old and new object for display
                        sqlCreateDb.CommandText = "UPDATE jobs SET hoover_after_engrave = -1";
                        sqlCreateDb.ExecuteScalar();

                        // insert version 58014
                        sqlCreateDb.CommandText = "INSERT INTO versions ( version_id, version_comments, version_byscript ) VALUES ( 58014, '5.80.07: Add OutputTechnologyType', 'True'  )";
                        sqlCreateDb.ExecuteScalar();

                        // ends transaction; if rollback; abort all actions above!!!
                        // MUST HAPPEN BEFORE DB ACCESS IS BEING CLOSED!!!

                        sqlCreateDb.CommandText = "COMMIT";
                        sqlCreateDb.ExecuteScalar();
                    }
                }
                catch (System.Exception ex)
                {
                    using (SQLiteCommand sqlCreateDb = new SQLiteCommand(m_SQLite))
                    {
                        sqlCreateDb.CommandText = "ROLLBACK";
                        sqlCreateDb.ExecuteScalar();
                    }

                    System.Exception eOtherEx = ZaldavexExceptions.CreateException(4165, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                    throw eOtherEx;
                }
            }
            // Reached only when every pending step committed; a file already at 58014 or above
            // runs no step and returns true at once.
            return true;
        }

        /// <summary>
        /// Returns the print method of a separation as an int, or -1 when no output_param row
        /// exists; with several rows the last one wins, and NULL counts as Screen. Convert.ToUInt16
        /// throws for negative or too-large values, which is converted and rethrown.
        /// </summary>
        private int GetPrintMethodeInt(int u_inSepId)
        {
            try
            {
                int iPrintMethode = -1;
                using (SQLiteCommand sql_cmdGetSeparation = new SQLiteCommand(m_SQLite))
                {
                    // The int id is formatted into the text, so only digits and an optional sign
                    // appear.
                    sql_cmdGetSeparation.CommandText = string.Format("SELECT * FROM output_param WHERE sep_id = {0}", u_inSepId);
                    using (SQLiteDataReader sql_reader = sql_cmdGetSeparation.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            iPrintMethode = (sql_reader["engr_print_methode"]) == DBNull.Value ? System.Convert.ToUInt16(_EPrintingMethod.PrintingMethod_Screen) : Convert.ToUInt16(sql_reader["engr_print_methode"]);                             
                        }
                    }
                }
                return iPrintMethode;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Counts distinct jobs with a given status value in the date range that match the text
        /// filter, device and serial, with the same join and filter rules as GetJobDataFromDB. Two
        /// status values get their own query shapes, so that canceled-measure jobs whose status
        /// text equals the error text are counted as errors instead of as canceled.
        /// </summary>
        public int GetNrOfJobsFromStatusEnum(
                                DateTime u_dtFrom, 
                                DateTime u_dtTo, 
                                string u_strSearchFilter,
                                int u_inJobStatus,
                                string u_strDeviceName, 
                                string u_strDeviceSerial)
        {
            try
            {
                int iCount = 0;
                using (SQLiteCommand sql_cmdGetJobStates = new SQLiteCommand(m_SQLite))
                {
                    if (u_inJobStatus == (int)JobReportsUserControl.ECommonJobStatus.MeasureJobCanceled)   // Measure cancled by user
                    {
                        string szError = ZaldavexTextMgr.GetErrorText(2);
                        // The canceled-measure count leaves out jobs whose status text equals the
                        // error text. IS NOT treats NULL as a comparable value, so a job with NULL
                        // status text is still counted, where '<>' would have dropped it.
                        sql_cmdGetJobStates.CommandText = string.Format("SELECT DISTINCT jobs.job_id FROM jobs,objects WHERE (engrave_time_start BETWEEN '{0}' AND '{1}') AND objects.job_id = jobs.job_id AND objects.name || jobs.job_name || objects.calib_name LIKE '%' || @searchFilter || '%' AND job_status_enum = {2} AND job_status IS NOT @errorText",
                                u_dtFrom.ToString("yyyy-MM-dd 00:00:00"),
                                u_dtTo.ToString("yyyy-MM-dd 23:59:59"),
                                u_inJobStatus);
                        sql_cmdGetJobStates.Parameters.AddWithValue("@errorText", szError ?? "");
                    }
                    else if (u_inJobStatus == (int)JobReportsUserControl.ECommonJobStatus.JobError)   // Error
                    {
                        string szError = ZaldavexTextMgr.GetErrorText(2);
                        // The error count takes jobs stored as errors plus canceled-measure jobs
                        // whose text equals the error text; together with the branch above, every
                        // canceled-measure job falls into exactly one of the two counts, NULL
                        // texts included.
                        sql_cmdGetJobStates.CommandText = string.Format("SELECT DISTINCT jobs.job_id FROM jobs,objects WHERE (engrave_time_start BETWEEN '{0}' AND '{1}') AND objects.job_id = jobs.job_id AND objects.name || jobs.job_name || objects.calib_name LIKE '%' || @searchFilter || '%' AND (job_status_enum = {2} OR (job_status_enum = {3} AND job_status = @errorText))",
                                u_dtFrom.ToString("yyyy-MM-dd 00:00:00"),
                                u_dtTo.ToString("yyyy-MM-dd 23:59:59"),
                                u_inJobStatus,
                                (int)JobReportsUserControl.ECommonJobStatus.MeasureJobCanceled);
                        sql_cmdGetJobStates.Parameters.AddWithValue("@errorText", szError ?? "");
                    }
                    else
                    {
                        // Every other status is a plain match on job_status_enum, so jobs still
                        // holding -1 from conversion are never counted for a real status.
                        sql_cmdGetJobStates.CommandText = string.Format("SELECT DISTINCT jobs.job_id FROM jobs,objects WHERE (engrave_time_start BETWEEN '{0}' AND '{1}') AND objects.job_id = jobs.job_id AND objects.name || jobs.job_name || objects.calib_name LIKE '%' || @searchFilter || '%' AND job_status_enum = {2}",
                                u_dtFrom.ToString("yyyy-MM-dd 00:00:00"),
                                u_dtTo.ToString("yyyy-MM-dd 23:59:59"),
                                u_inJobStatus);
                    }
                    // Bound after the branch so all three shapes share it; the error text
                    // parameter, where used, is already bound.
                    sql_cmdGetJobStates.Parameters.AddWithValue("@searchFilter", u_strSearchFilter ?? "");
                    

                    // add device filter
                    if ((!string.IsNullOrEmpty(u_strDeviceName)) &&
                        (u_strDeviceName != Properties.Resources.String_AllDevices))
                    {
                        // Device and serial clauses follow the same rules as in GetJobDataFromDB:
                        // skipped for null, empty or the 'all' resource texts.
                        sql_cmdGetJobStates.CommandText = sql_cmdGetJobStates.CommandText + " AND device_name = @deviceName";
                        sql_cmdGetJobStates.Parameters.AddWithValue("@deviceName", u_strDeviceName);
                    }

                    // add device serial filter
                    if ((!string.IsNullOrEmpty(u_strDeviceSerial)) &&
                        (u_strDeviceSerial != Resources.String_AllDeviceSerials))
                    {
                        sql_cmdGetJobStates.CommandText = sql_cmdGetJobStates.CommandText + " AND machine_serial = @deviceSerial";
                        sql_cmdGetJobStates.Parameters.AddWithValue("@deviceSerial", u_strDeviceSerial);
                    }

                    // The count is taken by stepping through every returned id, which equals the
                    // number of distinct matching jobs because of DISTINCT.
                    using (SQLiteDataReader sql_reader = sql_cmdGetJobStates.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            iCount ++;  // loop throu all jobs to get count 
                        }
                    }
                }
                return iCount;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Groups jobs in the date range by their device_param width rounded to two decimals and
        /// returns one entry per group, most frequent first, with optional device and serial
        /// filters. count(*) counts joined rows, so a job with two device_param rows counts twice.
        /// </summary>
        public ObservableCollection<CStatisticScreenCriteriaData> GetNrOfJobsFromScreenLength(
                                                                            DateTime u_dtFrom, 
                                                                            DateTime u_dtTo, 
                                                                            string u_strSearchFilter,
                                                                            string u_strDeviceName, 
                                                                            string u_strDeviceSerial)
        {
            try
            {
                int iCount = 0;
                ObservableCollection<CStatisticScreenCriteriaData> observcollStatData = new ObservableCollection<CStatisticScreenCriteriaData>();
                using (SQLiteCommand sql_cmdGetJobStates = new SQLiteCommand(m_SQLite))
                {
                    // The date bounds here are strict, unlike the BETWEEN of the job list, so a
                    // start time equal to a bound string is not counted. #01# marks where the
                    // optional filter text is spliced in before GROUP BY.
                    sql_cmdGetJobStates.CommandText =
                        string.Format("SELECT width, ROUND(width,2) AS round_value, count(*) AS nrof FROM [jobs],[device_param] WHERE [jobs].[job_id] = [device_param].[job_id] " +
                        "AND [jobs].[engrave_time_start] > '{0}' AND [jobs].[engrave_time_start] < '{1}' #01# GROUP BY round_value ORDER BY nrof DESC",
                                        u_dtFrom.ToString("yyyy-MM-dd 00:00:00"),
                                        u_dtTo.ToString("yyyy-MM-dd 23:59:59"));

                    // Starts empty, so with no filters #01# is replaced by nothing. The first
                    // clause is assigned and the second appended with a leading space, giving 'AND
                    // device_name = @deviceName AND machine_serial = @deviceSerial' when both
                    // apply.
                    string sqlFilter = "";
                    // add device filter
                    if ((!string.IsNullOrEmpty(u_strDeviceName)) &&
                        (u_strDeviceName != Properties.Resources.String_AllDevices))
                    {
                        sqlFilter = "AND device_name = @deviceName";
                        sql_cmdGetJobStates.Parameters.AddWithValue("@deviceName", u_strDeviceName);
                    }

                    // add device serial filter
                    if ((!string.IsNullOrEmpty(u_strDeviceSerial)) &&
                        (u_strDeviceSerial != Resources.String_AllDeviceSerials))
                    {
                        sqlFilter += " AND machine_serial = @deviceSerial";
                        sql_cmdGetJobStates.Parameters.AddWithValue("@deviceSerial", u_strDeviceSerial);
                    }

                    // The placeholder is replaced in every case, so the query never reaches SQLite
                    // with #01# in it.
                    sql_cmdGetJobStates.CommandText = sql_cmdGetJobStates.CommandText.Replace("#01#", sqlFilter);

                    using (SQLiteDataReader sql_reader = sql_cmdGetJobStates.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            CStatisticScreenCriteriaData CriteriaData = new CStatisticScreenCriteriaData();
                            // Criteria is the bare width column, which SQLite takes from one row
                            // of the group: widths 1000.001 and 1000.004 share the group 1000.0
                            // with nrof 2, and Criteria shows one of the two raw widths.
                            CriteriaData.Criteria = (sql_reader["width"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["width"], CultureInfo.InvariantCulture);
                            CriteriaData.Count = (sql_reader["nrof"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["nrof"]);
                            observcollStatData.Add(CriteriaData);
                            iCount++;  // loop throu all jobs to get count 
                        }
                    }
                }
                return observcollStatData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Same grouping, ordering, date bounds and filters as the width statistic, applied to
        /// device_param circum.
        /// </summary>
        public ObservableCollection<CStatisticScreenCriteriaData> GetNrOfJobsFromCircum(
                                                                            DateTime u_dtFrom, 
                                                                            DateTime u_dtTo, 
                                                                            string u_strSearchFilter,
                                                                            string u_strDeviceName, 
                                                                            string u_strDeviceSerial)
        {
            try
            {
                int iCount = 0;
                ObservableCollection<CStatisticScreenCriteriaData> observcollStatData = new ObservableCollection<CStatisticScreenCriteriaData>();
                using (SQLiteCommand sql_cmdGetJobStates = new SQLiteCommand(m_SQLite))
                {
                    // Rounded to two decimals for grouping; as with width, the bare circum value
                    // comes from one row of each group.
                    sql_cmdGetJobStates.CommandText =
                        string.Format("SELECT circum, ROUND(circum,2) AS round_value, count(*) AS nrof FROM [jobs],[device_param] WHERE [jobs].[job_id] = [device_param].[job_id] " +
                        "AND [jobs].[engrave_time_start] > '{0}' AND [jobs].[engrave_time_start] < '{1}' #01# GROUP BY round_value ORDER BY nrof DESC",
                                        u_dtFrom.ToString("yyyy-MM-dd 00:00:00"),
                                        u_dtTo.ToString("yyyy-MM-dd 23:59:59"));

                    string sqlFilter = "";
                    // add device filter
                    if ((!string.IsNullOrEmpty(u_strDeviceName)) &&
                        (u_strDeviceName != Properties.Resources.String_AllDevices))
                    {
                        sqlFilter = "AND device_name = @deviceName";
                        sql_cmdGetJobStates.Parameters.AddWithValue("@deviceName", u_strDeviceName);
                    }

                    // add device serial filter
                    if ((!string.IsNullOrEmpty(u_strDeviceSerial)) &&
                        (u_strDeviceSerial != Resources.String_AllDeviceSerials))
                    {
                        sqlFilter += " AND machine_serial = @deviceSerial";
                        sql_cmdGetJobStates.Parameters.AddWithValue("@deviceSerial", u_strDeviceSerial);
                    }

                    // Same placeholder replacement as in the width statistic.
                    sql_cmdGetJobStates.CommandText = sql_cmdGetJobStates.CommandText.Replace("#01#", sqlFilter);

                    using (SQLiteDataReader sql_reader = sql_cmdGetJobStates.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            CStatisticScreenCriteriaData CriteriaData = new CStatisticScreenCriteriaData();
                            // NULL circumferences form their own group and get the sentinel as
                            // Criteria.
                            CriteriaData.Criteria = (sql_reader["circum"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["circum"], CultureInfo.InvariantCulture);
                            CriteriaData.Count = (sql_reader["nrof"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["nrof"]);
                            observcollStatData.Add(CriteriaData);
                            iCount++;  // loop throu all jobs to get count 
                        }
                    }
                }
                return observcollStatData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        /// <summary>
        /// Counts distinct jobs per mesh value among separations printed on screen or
        /// screen-on-drum media, most frequent first. A job with several such separations of one
        /// mesh counts once for that mesh, and once more for each other mesh it uses.
        /// </summary>
        public ObservableCollection<CStatisticScreenCriteriaData> GetNrOfJobsFromMesh(
                                                                            DateTime u_dtFrom, 
                                                                            DateTime u_dtTo, 
                                                                            string u_strSearchFilter,
                                                                            string u_strDeviceName, 
                                                                            string u_strDeviceSerial)
        {
            try
            {
                int iCount = 0;
                ObservableCollection<CStatisticScreenCriteriaData> observcollStatData = new ObservableCollection<CStatisticScreenCriteriaData>();
                using (SQLiteCommand sql_cmdGetJobStates = new SQLiteCommand(m_SQLite))
                {
                    // The two media are inserted as their numeric enum values; the join runs from
                    // jobs to objects by job_id and on to output_param by sep_id, and the date
                    // bounds are strict as in the other statistics.
                    sql_cmdGetJobStates.CommandText =
                        string.Format("SELECT mesh, count(DISTINCT objects.job_id) AS nrof FROM [jobs],[objects],[output_param] WHERE ( [output_param].[print_medium] = {2} OR [output_param].[print_medium] = {3} ) AND "
                        + "[jobs].[job_id] = [objects].[job_id] AND [objects].[sep_id] = [output_param].[sep_id] "
                        + "AND [jobs].[engrave_time_start] > '{0}' AND [jobs].[engrave_time_start] < '{1}' #01# GROUP BY mesh ORDER BY nrof DESC",
                                    u_dtFrom.ToString("yyyy-MM-dd 00:00:00"),
                                    u_dtTo.ToString("yyyy-MM-dd 23:59:59"),
                                    Convert.ToUInt32(CAMDeviceLib._EPrintMedium.PrintMedium_Screen),
                                    Convert.ToUInt32(CAMDeviceLib._EPrintMedium.PrintMedium_ScreenOnDrum));

                    string sqlFilter = "";
                    // add device filter
                    if ((!string.IsNullOrEmpty(u_strDeviceName)) &&
                        (u_strDeviceName != Properties.Resources.String_AllDevices))
                    {
                        sqlFilter = "AND device_name = @deviceName";
                        sql_cmdGetJobStates.Parameters.AddWithValue("@deviceName", u_strDeviceName);
                    }

                    // add device serial filter
                    if ((!string.IsNullOrEmpty(u_strDeviceSerial)) &&
                        (u_strDeviceSerial != Resources.String_AllDeviceSerials))
                    {
                        sqlFilter += " AND machine_serial = @deviceSerial";
                        sql_cmdGetJobStates.Parameters.AddWithValue("@deviceSerial", u_strDeviceSerial);
                    }


                    // Same placeholder replacement as in the other statistics; filters apply to
                    // columns of the jobs table.
                    sql_cmdGetJobStates.CommandText = sql_cmdGetJobStates.CommandText.Replace("#01#", sqlFilter);

                    using (SQLiteDataReader sql_reader = sql_cmdGetJobStates.ExecuteReader())
                    {
                        while (sql_reader.Read())
                        {
                            CStatisticScreenCriteriaData CriteriaData = new CStatisticScreenCriteriaData();
                            // mesh is grouped as stored, so NULL meshes form their own group and
                            // get the sentinel as Criteria.
                            CriteriaData.Criteria = (sql_reader["mesh"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToDouble(sql_reader["mesh"], CultureInfo.InvariantCulture);
                            CriteriaData.Count = (sql_reader["nrof"]) == DBNull.Value ? cinErrorReadingDBValue : Convert.ToInt32(sql_reader["nrof"]);
                            observcollStatData.Add(CriteriaData);
                            iCount++;  // loop throu all jobs to get count 
                        }
                    }

                }
                return observcollStatData;
            }
            catch (System.Exception ex)
            {
                System.Exception eOtherEx = ZaldavexExceptions.ExceptionToSPAException(ex);
                ZaldavexExceptions.AddLangIndepStringToException(ref eOtherEx, ex.Message);
                throw eOtherEx;
            }
        }
        #endregion Functions

    }

}
