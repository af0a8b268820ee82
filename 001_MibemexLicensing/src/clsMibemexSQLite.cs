/*
 * Keeps per-product license, concurrent-user license and evaluation strings in a SQLite file named
 * by FileName inside MibemexVariables.MibemexDirectory. The constructor builds the connection
 * string and then calls CreateDatabase, which probes the existing file and, if it is absent or
 * fails the probe with certain errors, creates the file, its four same-shaped product tables and
 * an Everyone full-control access rule. The per-product Set/Get wrappers only supply a table name
 * to SetLicense, SetEvaluation and GetLicenseInfo. Each of those opens its own connection, treats
 * its table as a single-row store, logs failures through frmError.logException and does not
 * rethrow.
 */
using Mibemex.Dialog;
using System;
using System.Data.SQLite;
using System.IO;
using System.Security.AccessControl;
using System.Security.Principal;

namespace Mibemex.Licensing
{
    internal class clsMibemexSQLite
    {
        /// <summary>
        /// Set from CreateDatabase's result, so it is true only when the tables were built during
        /// that call; an existing healthy file leaves it false.
        /// </summary>
        public bool FileCreated = false;
        string ConnectionString;
        /// <summary>
        /// The static readonly FileName is initialized before any instance initializer runs, so the
        /// combined path is complete when this field is set.
        /// </summary>
        string FilePath = Path.Combine(MibemexVariables.MibemexDirectory, FileName);
        public static readonly string FileName = "ina.itlf";
        public clsMibemexSQLite()
        {
            // Order matters: the connection string is built from FilePath and must exist before
            // CreateDatabase opens any connection.
            ConnectionString = GetConnectionString();
            CreateDatabase();
        }
        /// <summary>
        /// Returns true only when a new file with all four tables was created; it returns false
        /// when the existing file passes the probe, when the probe fails with an unrecognized
        /// error, or when creation throws.
        /// </summary>
        public bool CreateDatabase()
        {
            if (File.Exists(FilePath))
            {
                try
                {
                    using (var connection = new SQLiteConnection(ConnectionString))
                    {
                        connection.Open();
                        using (var command = new SQLiteCommand(connection))
                        {
                            command.CommandType = System.Data.CommandType.Text;
                            command.CommandText = "SELECT * FROM Mibemex;";
                            // Only the Mibemex table is probed; if the file is not a readable
                            // database or lacks that table, the call throws.
                            command.ExecuteScalar();
                        }
                    }
                    // The existing file answered the probe, so it is left untouched and nothing is
                    // recreated.
                    return false;
                }
                catch (Exception ex)
                {
                    string ErrorMessage = ex.Message?.ToLower() ?? "";
                    // The lowercased message text decides the path: a message containing either
                    // phrase leads to deleting the file and rebuilding it below, and any other
                    // error is logged and returns false with the file kept as is.
                    if (ErrorMessage.Contains("missing database") || ErrorMessage.Contains("logic error"))
                    {
                        try
                        {
                            File.Delete(FilePath);
                        }
                        catch (Exception gex)
                        {
                            // A failed delete is only logged; execution still falls through to the
                            // re-creation steps.
                            frmError.logException(gex);
                        }
                    }
                    else
                    {
                        frmError.logException(ex);
                        return false;
                    }
                }
            }

            bool CreateTableStatus = false;


            // The folder must exist before CreateFile can place the database file in it.
            if (!Directory.Exists(MibemexVariables.MibemexDirectory))
            {
                Directory.CreateDirectory(MibemexVariables.MibemexDirectory);
            }

            try
            {
                // This creates an empty database file; the tables are added over the connection
                // opened next.
                SQLiteConnection.CreateFile(FilePath);

                using (var connection = new SQLiteConnection(ConnectionString))
                {
                    connection.Open();
                    using (var command = new SQLiteCommand(connection))
                    {
                        command.CommandType = System.Data.CommandType.Text;
                        // All four tables share one schema whose LicenseID primary key is filled
                        // with a new GUID by the insert paths of SetLicense and SetEvaluation.
                        command.CommandText = @"CREATE TABLE Garrirex ([LicenseID] nvarchar(50) PRIMARY KEY, [License] nvarchar(100), [ConcurrentUserLicense] nvarchar(100), [Evaluation] nvarchar(100));";
                        command.ExecuteNonQuery();

                        command.CommandText = "CREATE TABLE Mibemex ([LicenseID] nvarchar(50) PRIMARY KEY, [License] nvarchar(100), [ConcurrentUserLicense] nvarchar(100), [Evaluation] nvarchar(100));";
                        command.ExecuteNonQuery();

                        command.CommandText = "CREATE TABLE Editor ([LicenseID] nvarchar(50) PRIMARY KEY, [License] nvarchar(100), [ConcurrentUserLicense] nvarchar(100), [Evaluation] nvarchar(100));";
                        command.ExecuteNonQuery();

                        command.CommandText = "CREATE TABLE Intelimerge ([LicenseID] nvarchar(50) PRIMARY KEY, [License] nvarchar(100), [ConcurrentUserLicense] nvarchar(100), [Evaluation] nvarchar(100));";
                        command.ExecuteNonQuery();
                        // Reached only after all four CREATE TABLE statements succeed; if any one
                        // throws, the outer catch leaves the status false.
                        CreateTableStatus = true;
                    }
                }

                // A failure to change the access rule is logged but does not affect
                // CreateTableStatus, so the file still counts as created.
                try
                {
                    FileSecurity fSecurity = File.GetAccessControl(FilePath);
                    // WorldSid is the Everyone group, so the allow rule below gives every account
                    // full control of the file.
                    SecurityIdentifier Everyone = new SecurityIdentifier(WellKnownSidType.WorldSid, null);
                    fSecurity.AddAccessRule(new FileSystemAccessRule(Everyone, FileSystemRights.FullControl, AccessControlType.Allow));
                    File.SetAccessControl(FilePath, fSecurity);
                }
                catch (Exception ex)
                {
                    frmError.logException(ex);
                }
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                CreateTableStatus = false;
            }
            FileCreated = CreateTableStatus;
            return CreateTableStatus;
        }
        private string GetConnectionString()
        {
            // DefaultTimeout is in seconds, so a call waits up to 5 seconds on a locked database
            // before failing.
            var ffb = new SQLiteConnectionStringBuilder() { DataSource = FilePath, DateTimeFormat = SQLiteDateFormats.Ticks, Version = 3, DefaultTimeout = 5 };
            return ffb.ConnectionString;
        }


        /// <summary>
        /// These wrappers differ only in the table name passed, which must match one of the four
        /// tables created in CreateDatabase.
        /// </summary>
        public void SetMibemexLicense(string _License, string _ConcurrentUserLicense) { SetLicense("Mibemex", _License, _ConcurrentUserLicense); }
        public void SetMibemexEvaluation(string _Evaluation) { SetEvaluation("Mibemex", _Evaluation); }

        public string GetMibemexLicense() { return GetLicenseInfo("Mibemex", "License"); }
        public string GetMibemexConcurrentUserLicense() { return GetLicenseInfo("Mibemex", "ConcurrentUserLicense"); }

        public string GetMibemexEvaluation() { return GetLicenseInfo("Mibemex", "Evaluation"); }

        public void SetEditorLicense(string _License, string _ConcurrentUserLicense) { SetLicense("Editor", _License, _ConcurrentUserLicense); }

        public void SetEditorEvaluation(string _Evaluation) { SetEvaluation("Editor", _Evaluation); }


        public string GetEditorLicense() { return GetLicenseInfo("Editor", "License"); }
        public string GetEditorConcurrentUserLicense() { return GetLicenseInfo("Editor", "ConcurrentUserLicense"); }

        public string GetEditorEvaluation() { return GetLicenseInfo("Editor", "Evaluation"); }


        public void SetIntelimergeLicense(string _License, string _ConcurrentUserLicense) { SetLicense("Intelimerge", _License, _ConcurrentUserLicense); }

        public void SetIntelimergeEvaluation(string _Evaluation) { SetEvaluation("Intelimerge", _Evaluation); }

        public string GetIntelimergeLicense() { return GetLicenseInfo("Intelimerge", "License"); }
        public string GetIntelimergeConcurrentUserLicense() { return GetLicenseInfo("Intelimerge", "ConcurrentUserLicense"); }

        public string GetIntelimergeEvaluation() { return GetLicenseInfo("Intelimerge", "Evaluation"); }


        public void SetGarrirexLicense(string _License, string _ConcurrentUserLicense) { SetLicense("Garrirex", _License, _ConcurrentUserLicense); }
        public void SetGarrirexEvaluation(string _Evaluation) { SetEvaluation("Garrirex", _Evaluation); }

        public string GetGarrirexLicense() { return GetLicenseInfo("Garrirex", "License"); }
        public string GetGarrirexConcurrentUserLicense() { return GetLicenseInfo("Garrirex", "ConcurrentUserLicense"); }
        public string GetGarrirexEvaluation() { return GetLicenseInfo("Garrirex", "Evaluation"); }


        /// <summary>
        /// Writes License and ConcurrentUserLicense into the table's row, leaving Evaluation as it
        /// was; null arguments are stored as empty strings, and any error is logged so the caller
        /// cannot see that the write failed.
        /// </summary>
        public void SetLicense(string table, string _License, string _ConcurrentUserLicense)
        {
            using (var connection = new SQLiteConnection(ConnectionString))
            {
                using (var command = new SQLiteCommand())
                {
                    try
                    {
                        connection.Open();
                        command.Connection = connection;

                        // The table name is joined into the SQL text because identifiers cannot be
                        // bound as parameters; the values below are bound as parameters.
                        command.CommandText = "SELECT COUNT(*) FROM " + table;
                        // Example: on an empty Editor table the count is 0, so a row with a new ID
                        // is inserted; a second call sees 1 and updates it. The UPDATE has no
                        // WHERE clause, so it changes every row in the table.
                        if (Convert.ToInt32(command.ExecuteScalar()) > 0)
                        {
                            command.CommandText = "UPDATE " + table + " SET License = @License, ConcurrentUserLicense = @ConcurrentUserLicense";
                        }
                        else
                        {
                            command.CommandText = @"INSERT INTO " + table + @" (LicenseID, License, ConcurrentUserLicense) VALUES
                                                    (@LicenseID, @License, @ConcurrentUserLicense)";
                            // Format "N" gives 32 hex digits without hyphens, which fits the
                            // nvarchar(50) key.
                            command.Parameters.AddWithValue("@LicenseID", Guid.NewGuid().ToString("N"));
                        }
                        command.Parameters.AddWithValue("@License", _License ?? "");
                        command.Parameters.AddWithValue("@ConcurrentUserLicense", _ConcurrentUserLicense ?? "");

                        command.ExecuteNonQuery();

                        connection.Close();
                    }
                    catch (Exception eErr) { frmError.logException(eErr); }
                }
            }
        }

        /// <summary>
        /// Same count-then-update-or-insert path as SetLicense, but it touches only Evaluation; a
        /// row first created here leaves License and ConcurrentUserLicense null.
        /// </summary>
        public void SetEvaluation(string table, string _Evaluation)
        {
            using (var connection = new SQLiteConnection(ConnectionString))
            {
                using (var command = new SQLiteCommand())
                {
                    try
                    {
                        connection.Open();
                        command.Connection = connection;

                        command.CommandText = "SELECT COUNT(*) FROM " + table;
                        if (Convert.ToInt32(command.ExecuteScalar()) > 0)
                        {
                            command.CommandText = "UPDATE " + table + " SET Evaluation = @Evaluation";
                        }
                        else
                        {
                            command.CommandText = @"INSERT INTO " + table + @" (LicenseID, Evaluation) VALUES
                                                    (@LicenseID, @Evaluation)";
                            command.Parameters.AddWithValue("@LicenseID", Guid.NewGuid().ToString("N"));
                        }
                        command.Parameters.AddWithValue("@Evaluation", _Evaluation ?? "");

                        command.ExecuteNonQuery();

                        connection.Close();
                    }
                    catch (Exception eErr) { frmError.logException(eErr); }
                }
            }
        }

        /// <summary>
        /// Reads the field from the first row returned; an empty table gives a null scalar and a
        /// null column gives DBNull, whose ToString is empty, so both cases, and any logged error,
        /// return "".
        /// </summary>
        private string GetLicenseInfo(string table, string field)
        {
            using (var connection = new SQLiteConnection(ConnectionString))
            {
                using (var command = new SQLiteCommand())
                {
                    try
                    {
                        connection.Open();
                        command.Connection = connection;

                        command.CommandText = "SELECT " + field + " FROM " + table;

                        return command.ExecuteScalar()?.ToString() ?? "";
                    }
                    catch (Exception err) { frmError.logException(err); return ""; }
                }
            }
        }
    }
}
