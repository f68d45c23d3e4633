/*
 * Reads and writes info-service server settings and per-user settings in a SQLite database file
 * through one connection held in m_SQLite. OpenDb must run first: it checks that the file exists,
 * clears a read-only attribute and opens the connection that every load and update command is
 * built on, while CloseDb releases it. Rows of info_service_settings are mapped field by field
 * into CInfoServiceParams, filtered by info_service_mode for the SMS and SMTP views, and written
 * back by a name-based insert-or-update, with the SMTP save also deleting stored rows that no
 * longer appear in the list. Every public method except the constructor, CloseDb and
 * IsInfoServiceUsedByUser converts failures through ZaldavexExceptions, appends the message and
 * rethrows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System.Data.SQLite;
using GALDEVIO.Zaldavex.BasicCLRLib.InfoService;


namespace GALDEVIO.InfoServiceSettingsWPF.Model
{
    /// <summary>
    /// Caches no settings: each load method queries the database again and returns newly built
    /// objects, so the caller owns what it gets back.
    /// </summary>
    internal class InfoServiceDBAccessor
    {
        /// <summary>
        /// Null until OpenDb succeeds and again after CloseDb; the load and update methods build
        /// their commands on this field and assume it holds an open connection.
        /// </summary>
        private SQLiteConnection m_SQLite;

        public InfoServiceDBAccessor()
        {
            m_SQLite = null;
        }

        /// <summary>
        /// u_strDbConnection is a file path rather than a connection string; it is checked on disk
        /// and then embedded as the Data Source.
        /// </summary>
        public void OpenDb(string u_strDbConnection)
        {
            try
            {
                if (!Directory.GetParent(u_strDbConnection).Exists || !File.Exists(u_strDbConnection))
                {
                    // The missing-file exception is thrown inside the try, so it also passes
                    // through the outer catch, which converts it and appends its message and the
                    // path again.
                    Exception ex = ZaldavexExceptions.CreateException(0, 0, 1);
                    ZaldavexExceptions.AddLangIndepStringToException(ref ex, u_strDbConnection);

                    throw ex;
                }

                // A second OpenDb closes the earlier connection before opening the new one, so
                // only one connection is held at a time.
                if (m_SQLite != null)
                {
                    m_SQLite.Close();
                    m_SQLite = null;
                }

                FileAttributes attributes = File.GetAttributes(u_strDbConnection);

                // The read-only flag is cleared because the update methods write to this file; if
                // clearing fails, the path is logged and the exception is rethrown to the outer
                // catch.
                if (attributes.HasFlag(FileAttributes.ReadOnly))
                {
                    try
                    {
                        File.SetAttributes(u_strDbConnection, attributes & ~FileAttributes.ReadOnly);
                    }
                    catch (Exception Ex)
                    {
                        ArionGlobals.LOGFORBASE($"Info: Unable to remove ReadOnly attribute from database file: {u_strDbConnection}");

                        throw Ex;
                    }
                }

                // Version=3 selects the SQLite 3 format; Journal Mode=Persist keeps the rollback
                // journal file after each transaction and zeroes its header instead of deleting
                // it.
                String strSQLiteCon = string.Format("Data Source={0};Version=3;Journal Mode=Persist", u_strDbConnection);

                // The second argument asks System.Data.SQLite to parse the connection string with
                // the framework's connection string parser.
                m_SQLite = new SQLiteConnection(strSQLiteCon, true);
                // OpenAndReturn returns the same connection object that the field already holds,
                // so its result is not kept.
                m_SQLite.OpenAndReturn();
            }
            catch (Exception e)
            {
                // Every failure in this method, whether from the checks, the attribute change or
                // the open, reaches the caller converted and tagged with the message and the path.
                Exception ex = ZaldavexExceptions.ExceptionToSPAException(e);
                ZaldavexExceptions.AddLangIndepStringToException(ref ex, e.Message + ": " + u_strDbConnection);

                throw ex;
            }
        }

        /// <summary>
        /// Closes the connection OpenDb made; a later call needs OpenDb again.
        /// </summary>
        public void CloseDb()
        {
            // Calling this twice, or before OpenDb, does nothing, because the field is null in
            // both cases.
            if (m_SQLite != null)
            {
                m_SQLite.Close();
                m_SQLite = null;
            }
        }

        /// <summary>
        /// Returns every row of info_service_settings whatever its mode, one new CInfoServiceParams
        /// per row in reader order; an empty table gives an empty collection.
        /// </summary>
        public ObservableCollection<CInfoServiceParams> LoadInfoServerSettingFromDb()
        {
            try
            {
                ObservableCollection<CInfoServiceParams> InfoServiceSettings = new ObservableCollection<CInfoServiceParams>();

                using (SQLiteCommand cSQLiteCmd = new SQLiteCommand(m_SQLite))
                {
                    cSQLiteCmd.CommandText = String.Format("SELECT * FROM info_service_settings");
                    using (SQLiteDataReader reader = cSQLiteCmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            CInfoServiceParams cParams = new CInfoServiceParams();
                            // Numeric columns go through Convert.ToUInt32, so a negative stored
                            // value throws OverflowException and ends the whole load through the
                            // catch below.
                            cParams.SettingsID = (int)Convert.ToUInt32(reader["id"]);
                            // The (bool) cast is a direct unbox, so it succeeds only when the
                            // reader returns a Boolean for this column; a NULL arrives as DBNull
                            // and throws InvalidCastException.
                            cParams.IsInfoServiceServerActive = (bool)reader["info_service_use_service"];
                            // A NULL text column becomes an empty string, since DBNull.ToString
                            // returns an empty string.
                            cParams.ConfigurationName = reader["info_service_name"].ToString();
                            // Enum casts do not validate, so any stored number becomes an
                            // EInfoServiceMode even when no member has that value.
                            cParams.Mode = (EInfoServiceMode)(int)Convert.ToUInt32(reader["info_service_mode"]);
                            cParams.HostIP = reader["info_service_host"].ToString();
                            cParams.Portnumber = Convert.ToUInt32(reader["info_service_port"]);
                            cParams.Domainname = reader["info_service_domain"].ToString();
                            cParams.Username = reader["info_service_user"].ToString();
                            cParams.Password = reader["info_service_password"].ToString();
                            cParams.SMTPConType = (ECommunicationTypeSMTP)(int)Convert.ToUInt32(reader["info_service_smtp_communication_type"]);
                            cParams.UseImpersonation = (bool)reader["info_service_use_impersonation"];
                            cParams.UseSMSServerLocalhost = (bool)reader["info_service_use_sms_localhost"];
                            cParams.UseSMSDefaultUser = (bool)reader["info_service_use_sms_default_user"];
                            InfoServiceSettings.Add(cParams);
                        }
                    }
                }
                return InfoServiceSettings;
            }

            catch (Exception e)
            {
                Exception ex = ZaldavexExceptions.ExceptionToSPAException(e);
                ZaldavexExceptions.AddLangIndepStringToException(ref ex, e.Message);

                throw ex;
            }
        }

        /// <summary>
        /// Returns a single object rather than a list, filled from the rows whose mode is
        /// ISTServerSMSSettings.
        /// </summary>
        public CInfoServiceParams LoadInfoServerSMSSettingFromDb()
        {
            try
            {

                // These defaults survive only when no SMS row exists; a matching row overwrites
                // both.
                CInfoServiceParams cParams = new CInfoServiceParams();
                cParams.UseImpersonation = true;
                cParams.ConfigurationName = "SMS Server";

                using (SQLiteCommand cSQLiteCmd = new SQLiteCommand(m_SQLite))
                {
                    cSQLiteCmd.CommandText = String.Format("SELECT * FROM info_service_settings WHERE info_service_mode = {0}", Convert.ToUInt32(EInfoServiceMode.ISTServerSMSSettings));

                    using (SQLiteDataReader reader = cSQLiteCmd.ExecuteReader())
                    {
                        // Every matching row overwrites the same object, so with two SMS rows the
                        // one read last wins.
                        while (reader.Read())
                        {
                            cParams.SettingsID = (int)Convert.ToUInt32(reader["id"]);
                            cParams.IsInfoServiceServerActive = (bool)reader["info_service_use_service"];
                            cParams.ConfigurationName = reader["info_service_name"].ToString();
                            cParams.Mode = (EInfoServiceMode)(int)Convert.ToUInt32(reader["info_service_mode"]);
                            cParams.HostIP = reader["info_service_host"].ToString();
                            cParams.Portnumber = Convert.ToUInt32(reader["info_service_port"]);
                            cParams.Domainname = reader["info_service_domain"].ToString();
                            cParams.Username = reader["info_service_user"].ToString();
                            cParams.Password = reader["info_service_password"].ToString();
                            cParams.SMTPConType = (ECommunicationTypeSMTP)(int)Convert.ToUInt32(reader["info_service_smtp_communication_type"]);
                            cParams.UseImpersonation = (bool)reader["info_service_use_impersonation"];
                            cParams.UseSMSServerLocalhost = (bool)reader["info_service_use_sms_localhost"];
                            cParams.UseSMSDefaultUser = (bool)reader["info_service_use_sms_default_user"];
                        }
                    }
                }
                return cParams;
            }
            catch (Exception e)
            {
                Exception ex = ZaldavexExceptions.ExceptionToSPAException(e);
                ZaldavexExceptions.AddLangIndepStringToException(ref ex, e.Message);

                throw ex;
            }
        }


        /// <summary>
        /// Maps rows exactly as the unfiltered load does, restricted to rows whose mode equals
        /// ISTServerSMTPSettings, one object per matching row.
        /// </summary>
        public ObservableCollection<CInfoServiceParams> LoadInfoServerSMPTSettingFromDb()
        {
            try
            {
                ObservableCollection<CInfoServiceParams> InfoServiceSettings = new ObservableCollection<CInfoServiceParams>();

                using (SQLiteCommand cSQLiteCmd = new SQLiteCommand(m_SQLite))
                {
                    // The en-US culture fixes how the inlined mode number is formatted; the query
                    // text contains the number itself, not a parameter.
                    cSQLiteCmd.CommandText = String.Format(CultureInfo.CreateSpecificCulture("en-US"), "SELECT * FROM info_service_settings WHERE info_service_mode = {0}", Convert.ToUInt32(EInfoServiceMode.ISTServerSMTPSettings));

                    using (SQLiteDataReader reader = cSQLiteCmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            CInfoServiceParams cParams = new CInfoServiceParams();
                            cParams.SettingsID = (int)Convert.ToUInt32(reader["id"]);
                            cParams.IsInfoServiceServerActive = (bool)reader["info_service_use_service"];
                            cParams.ConfigurationName = reader["info_service_name"].ToString();
                            cParams.Mode = (EInfoServiceMode)(int)Convert.ToUInt32(reader["info_service_mode"]);
                            cParams.HostIP = reader["info_service_host"].ToString();
                            cParams.Portnumber = Convert.ToUInt32(reader["info_service_port"]);
                            cParams.Domainname = reader["info_service_domain"].ToString();
                            cParams.Username = reader["info_service_user"].ToString();
                            cParams.Password = reader["info_service_password"].ToString();
                            cParams.SMTPConType = (ECommunicationTypeSMTP)(int)Convert.ToUInt32(reader["info_service_smtp_communication_type"]);
                            cParams.UseImpersonation = (bool)reader["info_service_use_impersonation"];
                            cParams.UseSMSServerLocalhost = (bool)reader["info_service_use_sms_localhost"];
                            cParams.UseSMSDefaultUser = (bool)reader["info_service_use_sms_default_user"];
                            InfoServiceSettings.Add(cParams);
                        }
                    }
                }
                return InfoServiceSettings;
            }

            catch (Exception e)
            {
                Exception ex = ZaldavexExceptions.ExceptionToSPAException(e);
                ZaldavexExceptions.AddLangIndepStringToException(ref ex, e.Message);

                throw ex;
            }
        }

        /// <summary>
        /// Binds the twelve values shared by the INSERT and UPDATE statements: null strings are
        /// stored as empty strings, enums as their unsigned numbers and booleans as 1 or 0.
        /// SettingsID is never bound, because the row id comes from the database.
        /// </summary>
        private static void AddInfoServiceParameters(SQLiteCommand u_SQLiteCmd, CInfoServiceParams u_Params)
        {
            u_SQLiteCmd.Parameters.AddWithValue("@name", u_Params.ConfigurationName ?? String.Empty);
            u_SQLiteCmd.Parameters.AddWithValue("@mode", Convert.ToUInt32(u_Params.Mode));
            u_SQLiteCmd.Parameters.AddWithValue("@host", u_Params.HostIP ?? String.Empty);
            u_SQLiteCmd.Parameters.AddWithValue("@port", u_Params.Portnumber);
            u_SQLiteCmd.Parameters.AddWithValue("@domain", u_Params.Domainname ?? String.Empty);
            u_SQLiteCmd.Parameters.AddWithValue("@user", u_Params.Username ?? String.Empty);
            u_SQLiteCmd.Parameters.AddWithValue("@password", u_Params.Password ?? String.Empty);
            u_SQLiteCmd.Parameters.AddWithValue("@smtpType", Convert.ToUInt32(u_Params.SMTPConType));
            u_SQLiteCmd.Parameters.AddWithValue("@smsLocalhost", u_Params.UseSMSServerLocalhost ? 1 : 0);
            u_SQLiteCmd.Parameters.AddWithValue("@smsDefaultUser", u_Params.UseSMSDefaultUser ? 1 : 0);
            u_SQLiteCmd.Parameters.AddWithValue("@impersonation", u_Params.UseImpersonation ? 1 : 0);
            u_SQLiteCmd.Parameters.AddWithValue("@useService", u_Params.IsInfoServiceServerActive ? 1 : 0);
        }

        /// <summary>
        /// Brings the SMTP rows in line with the given list in three passes: insert or update each
        /// entry by name, collect stored SMTP names that no entry carries, then delete those.
        /// Entries are matched by ConfigurationName, not SettingsID, so renaming an entry inserts a
        /// new row and deletes the old one. Each statement runs on its own with no enclosing
        /// transaction, so a failure partway leaves the earlier changes in place.
        /// </summary>
        public void UpdateInfoServiceSMTPSettingsToDb(ObservableCollection<CInfoServiceParams> u_InfoServiceSettings)
        {
            try
            {
                for (int i = 0; i < u_InfoServiceSettings.Count; i++)
                {
                    using (SQLiteCommand cSQLiteCmd = new SQLiteCommand(m_SQLite))
                    {
                        // The lookup filters by the SMTP mode, so an SMS row with the same name is
                        // never chosen for the update.
                        cSQLiteCmd.CommandText = String.Format(CultureInfo.CreateSpecificCulture("en-US"), "SELECT id FROM info_service_settings WHERE info_service_name = @name AND info_service_mode = {0}",
                            Convert.ToUInt32(EInfoServiceMode.ISTServerSMTPSettings));
                        cSQLiteCmd.Parameters.AddWithValue("@name", u_InfoServiceSettings[i].ConfigurationName ?? String.Empty);
                        // ExecuteScalar returns the first column of the first matching row, or
                        // null when none matches; with duplicate names only the first id found is
                        // updated.
                        var loID = cSQLiteCmd.ExecuteScalar();

                        if (loID == null)
                        {
                            // Clearing removes the lookup's @name so that AddInfoServiceParameters
                            // can bind the full set on the reused command without a leftover
                            // entry.
                            cSQLiteCmd.Parameters.Clear();
                            // The insert stores the entry's own Mode, while the lookup above and
                            // the delete pass below only see rows with the SMTP mode.
                            cSQLiteCmd.CommandText = "INSERT INTO info_service_settings ( info_service_name, info_service_mode, info_service_host, " +
                                "info_service_port, info_service_domain, info_service_user, info_service_password, info_service_smtp_communication_type, info_service_use_sms_localhost, " +
                                "info_service_use_sms_default_user, info_service_use_impersonation, info_service_use_service ) VALUES (@name,@mode,@host,@port,@domain,@user,@password,@smtpType,@smsLocalhost,@smsDefaultUser,@impersonation,@useService )";
                            AddInfoServiceParameters(cSQLiteCmd, u_InfoServiceSettings[i]);
                            cSQLiteCmd.ExecuteNonQuery();
                        }
                        else
                        {
                            cSQLiteCmd.Parameters.Clear();
                            cSQLiteCmd.CommandText = "UPDATE info_service_settings SET info_service_name = @name, info_service_mode = @mode, info_service_host = @host, info_service_port = @port, info_service_domain = @domain, info_service_user = @user, info_service_password = @password, info_service_smtp_communication_type = @smtpType, info_service_use_sms_localhost = @smsLocalhost, info_service_use_sms_default_user = @smsDefaultUser, info_service_use_impersonation = @impersonation, info_service_use_service = @useService WHERE id = @id";
                            AddInfoServiceParameters(cSQLiteCmd, u_InfoServiceSettings[i]);
                            // @id is the value the lookup returned, bound in addition to the
                            // shared set.
                            cSQLiteCmd.Parameters.AddWithValue("@id", loID);
                            cSQLiteCmd.ExecuteNonQuery();
                        }
                    }
                }

                // Collects the names of stored SMTP rows that no entry in the list carries.
                List<string> DataEntriesToDelete = new List<string>();

                using (SQLiteCommand cSQLiteCmd = new SQLiteCommand(m_SQLite))
                {
                    cSQLiteCmd.CommandText = String.Format("SELECT * FROM info_service_settings WHERE info_service_mode = {0}", Convert.ToUInt32(EInfoServiceMode.ISTServerSMTPSettings));

                    using (SQLiteDataReader reader = cSQLiteCmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string loName = reader["info_service_name"].ToString();

                            bool haveFind = false;

                            for (int i = 0; i < u_InfoServiceSettings.Count; i++)
                            {
                                // C# string equality is ordinal and case-sensitive, so names that
                                // differ only in letter case count as different entries.
                                if (u_InfoServiceSettings[i].ConfigurationName == loName)
                                {
                                    haveFind = true;
                                }
                            }

                            // Example: the list holds A and B and the table has SMTP rows A, B and
                            // C; the first pass updates A and B, this pass collects C, and the
                            // delete pass removes C.
                            if (haveFind == false)
                                DataEntriesToDelete.Add(loName);
                        }
                    }
                }

                using (SQLiteCommand cSQLiteCmd = new SQLiteCommand(m_SQLite))
                {

                    for (int i = 0; i < DataEntriesToDelete.Count; i++)
                    {
                        // Clearing before each row leaves only this iteration's @name and @mode
                        // bound on the command reused across the loop.
                        cSQLiteCmd.Parameters.Clear();
                        // The delete filters by name within the mail mode, so a text-message row
                        // with the same name as a removed mail entry stays.
                        cSQLiteCmd.CommandText = "DELETE FROM info_service_settings WHERE info_service_name = @name AND info_service_mode = @mode";
                        cSQLiteCmd.Parameters.AddWithValue("@name", DataEntriesToDelete[i]);
                        cSQLiteCmd.Parameters.AddWithValue("@mode", Convert.ToUInt32(EInfoServiceMode.ISTServerSMTPSettings));
                        cSQLiteCmd.ExecuteNonQuery();
                    }
                }

            }
            catch (Exception e)
            {
                Exception ex = ZaldavexExceptions.ExceptionToSPAException(e);
                ZaldavexExceptions.AddLangIndepStringToException(ref ex, e.Message);

                throw ex;
            }
        }

        /// <summary>
        /// Inserts or updates a single SMS entry found by name among the SMS-mode rows; unlike the
        /// SMTP save it never deletes, so renaming the entry leaves its old row in place.
        /// </summary>
        public void UpdateInfoServiceSMSSettingsToDb(CInfoServiceParams u_InfoServiceSettings)
        {
            try
            {
                using (SQLiteCommand cSQLiteCmd = new SQLiteCommand(m_SQLite))
                {
                    cSQLiteCmd.CommandText = String.Format(CultureInfo.CreateSpecificCulture("en-US"), "SELECT id FROM info_service_settings WHERE info_service_name = @name AND info_service_mode = {0}",
                        Convert.ToUInt32(EInfoServiceMode.ISTServerSMSSettings));
                    cSQLiteCmd.Parameters.AddWithValue("@name", u_InfoServiceSettings.ConfigurationName ?? String.Empty);
                    var loID = cSQLiteCmd.ExecuteScalar();

                    if (loID == null)
                    {
                        cSQLiteCmd.Parameters.Clear();
                        cSQLiteCmd.CommandText = "INSERT INTO info_service_settings ( info_service_name, info_service_mode, info_service_host, " +
                            "info_service_port, info_service_domain, info_service_user, info_service_password, info_service_smtp_communication_type, info_service_use_sms_localhost, " +
                            "info_service_use_sms_default_user, info_service_use_impersonation, info_service_use_service ) VALUES (@name,@mode,@host,@port,@domain,@user,@password,@smtpType,@smsLocalhost,@smsDefaultUser,@impersonation,@useService )";
                        AddInfoServiceParameters(cSQLiteCmd, u_InfoServiceSettings);
                        cSQLiteCmd.ExecuteNonQuery();
                    }
                    else
                    {
                        cSQLiteCmd.Parameters.Clear();
                        // Sets the same columns as the SMTP update in a different order; the named
                        // parameters make that order irrelevant.
                        cSQLiteCmd.CommandText = "UPDATE info_service_settings SET info_service_name = @name, info_service_mode = @mode, info_service_host = @host, info_service_port = @port, info_service_domain = @domain, info_service_user = @user, info_service_password = @password, info_service_smtp_communication_type = @smtpType, info_service_use_impersonation = @impersonation, info_service_use_sms_localhost = @smsLocalhost, info_service_use_sms_default_user = @smsDefaultUser, info_service_use_service = @useService WHERE id = @id";
                        AddInfoServiceParameters(cSQLiteCmd, u_InfoServiceSettings);
                        cSQLiteCmd.Parameters.AddWithValue("@id", loID);
                        cSQLiteCmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception e)
            {
                Exception ex = ZaldavexExceptions.ExceptionToSPAException(e);
                ZaldavexExceptions.AddLangIndepStringToException(ref ex, e.Message);

                throw ex;
            }
        }

        /// <summary>
        /// Reads every row of the user table into new CInfoServiceUserSettings objects; an empty
        /// table gives an empty collection.
        /// </summary>
        public ObservableCollection<CInfoServiceUserSettings> LoadInfoServiceUserSettingFromDb()
        {
            try
            {

                ObservableCollection<CInfoServiceUserSettings> UserInfoServiceSettings = new ObservableCollection<CInfoServiceUserSettings>();

                using (SQLiteCommand cSQLiteCmd = new SQLiteCommand(m_SQLite))
                {
                    cSQLiteCmd.CommandText = String.Format("SELECT * FROM user");

                    using (SQLiteDataReader reader = cSQLiteCmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            CInfoServiceUserSettings cParams = new CInfoServiceUserSettings();
                            cParams.UserID = Convert.ToInt32(reader["user_id"]);
                            cParams.UserName = reader["user_name"].ToString();
                            // IsInfoServiceUsedByUser compares this same column against a server
                            // id.
                            cParams.InfoServiceServerID = Convert.ToInt32(reader["info_service_server_id"]);
                            cParams.InfoServiceSendTo = reader["info_service_sendto"].ToString();
                            // Read through Convert.ToUInt32, so a negative stored value throws
                            // OverflowException and ends the load through the catch below.
                            cParams.InformForErrors = Convert.ToUInt32(reader["info_service_errors_to_send"]);
                            // Like the other boolean columns, this unbox succeeds only when the
                            // reader returns a Boolean; a NULL throws InvalidCastException.
                            cParams.UseInfoService = (bool)reader["info_service_active"];

                            UserInfoServiceSettings.Add(cParams);
                        }
                    }
                }
                return UserInfoServiceSettings;
            }
            catch (Exception e)
            {
                Exception ex = ZaldavexExceptions.ExceptionToSPAException(e);
                ZaldavexExceptions.AddLangIndepStringToException(ref ex, e.Message);

                throw ex;
            }
        }

        /// <summary>
        /// Updates an existing user row matched by user_id and never inserts one, so an unknown
        /// UserID changes nothing and raises no error.
        /// </summary>
        public void UpdateInfoServiceUserSettingsToDb(CInfoServiceUserSettings u_InfoServiceUserSettings)
        {
            try
            {
                using (SQLiteCommand cSQLiteCmd = new SQLiteCommand(m_SQLite))
                {
                    cSQLiteCmd.CommandText = "UPDATE user SET user_name = @userName, info_service_active = @active, info_service_sendto = @sendTo, info_service_errors_to_send = @errors, info_service_server_id = @serverId WHERE user_id = @userId";
                    cSQLiteCmd.Parameters.AddWithValue("@userId", u_InfoServiceUserSettings.UserID);
                    cSQLiteCmd.Parameters.AddWithValue("@userName", u_InfoServiceUserSettings.UserName ?? String.Empty);
                    // The flag is written as 1 or 0, the same encoding AddInfoServiceParameters
                    // uses for the settings rows.
                    cSQLiteCmd.Parameters.AddWithValue("@active", u_InfoServiceUserSettings.UseInfoService ? 1 : 0);
                    cSQLiteCmd.Parameters.AddWithValue("@sendTo", u_InfoServiceUserSettings.InfoServiceSendTo ?? String.Empty);
                    cSQLiteCmd.Parameters.AddWithValue("@errors", Convert.ToUInt32(u_InfoServiceUserSettings.InformForErrors));
                    cSQLiteCmd.Parameters.AddWithValue("@serverId", u_InfoServiceUserSettings.InfoServiceServerID);
                    cSQLiteCmd.ExecuteNonQuery();
                }
            }
            catch (Exception e)
            {
                Exception ex = ZaldavexExceptions.ExceptionToSPAException(e);
                ZaldavexExceptions.AddLangIndepStringToException(ref ex, e.Message);

                throw ex;
            }
        }

        /// <summary>
        /// Returns true if any user row is assigned to the server with this id.
        /// </summary>
        public bool IsInfoServiceUsedByUser(long u_loServerID)
        {
            // Scans all user rows in C# instead of filtering in SQL and returns at the first
            // match; the using blocks still dispose the reader and the command on that early
            // return. Errors are not converted here, so callers see the raw exception.
            using (SQLiteCommand cSQLiteCmd = new SQLiteCommand(m_SQLite))
            {
                cSQLiteCmd.CommandText = "SELECT * FROM user";

                using (SQLiteDataReader reader = cSQLiteCmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The column is converted to int and widened to long for the comparison,
                        // so a stored id beyond int range throws OverflowException instead of
                        // being compared.
                        if (Convert.ToInt32(reader["info_service_server_id"]) == u_loServerID)
                            return true;
                    }
                }
            }
            // An empty user table, or one where no row matches, gives false.
            return false;
        }
    }
}
