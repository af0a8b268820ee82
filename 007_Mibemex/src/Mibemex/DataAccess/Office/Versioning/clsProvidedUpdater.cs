/*
 * Checks a remote service for a newer minor release of the Provided database at the major version
 * the application expects. If one exists and the user may run it, it asks for confirmation,
 * downloads and extracts a zip, runs the last .sql script in it, and reports the result as a
 * DialogInfo. RunUpdateProcess drives the flow. CheckForUpdate fills the instance fields
 * (installed and expected versions, FileURL, NewVersion, UpdateNote) that
 * GetUpdateAvailableDialogInfo and DoUpdate read later, so it must return true before either is
 * used. After a failed update, CheckProvidedPassesVersioning decides whether the database was left
 * changed and a restart is needed.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Mibemex;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Downloader;
using Mibemex.DataAccess.Provided;
using Cydario;

namespace Mibemex.DataAccess.Office.Versioning {
    /// <summary>
    /// Keeps state between calls in instance fields, so one instance serves one check-and-update
    /// cycle.
    /// </summary>
    public class clsProvidedUpdater {

        const string SITE_ADDRESS = "https://updates.example";

        // Provided querying
        const string PROVIDED_TARGET = "/provided/retrieve";


        /// <summary>
        /// Major version the application expects, copied from Versioning.cvProvidedVersion; -1
        /// until GetCurrentVersionNumbers runs, and CheckForUpdate only queries the service when it
        /// is positive.
        /// </summary>
        private int VersioningProvidedMajorVersion = -1;
        /// <summary>
        /// Installed major and minor versions read from the DatabaseVersion table;
        /// GetCurrentVersionNumbers sets both to -1 when the CPTCodes table is missing and to 0
        /// when a value does not parse.
        /// </summary>
        private int CurrentProvidedMajorVersion = -1;
        private int CurrentProvidedMinorVersion = -1;
        /// <summary>
        /// Minor version offered by the service, used in NewVersion and in the downloaded zip's
        /// file name.
        /// </summary>
        private int NewSubVersion = -1;

        /// <summary>
        /// Set true only when the service returns a well-formed absolute URL for a qualifying
        /// version; it is cleared only when that URL is malformed.
        /// </summary>
        public bool UpdateAvailable = false;
        public string UpdateNote;
        public string NewVersion;

        /// <summary>
        /// Download location taken from the service response and consumed by DoUpdate; null after a
        /// malformed URL was rejected.
        /// </summary>
        private string FileURL;

        /// <summary>
        /// restartNeeded is set after a successful script run, or after a failure that left the
        /// database failing CheckProvidedPassesVersioning. cancelUpdate is set when the user
        /// declines, lacks permission, or DoUpdate reports ScriptSaved. specificDialog carries the
        /// result message, if any, for the caller to show.
        /// </summary>
        public void RunUpdateProcess(Form ParentForm, clsLoadingImage cls_LoadingImage, out bool restartNeeded, out bool cancelUpdate,
            out DialogInfo specificDialog) {
            restartNeeded = false;
            cancelUpdate = false;
            specificDialog = null;
            // Receives DoUpdate's ScriptSaved flag. When it is true, no failure dialog is built
            // and cancelUpdate is forced at the end.
            bool invalidDownload = false;

            if(CheckForUpdate()) {

                bool isLocal = clsProvided.IsLocal(null) == true;
                bool canExecuteProvided = clsProvided.CanExecuteProvidedScript(null);

                // With neither local access nor script permission, the user is not prompted; the
                // no-permission dialog is handed back instead.
                if(isLocal || canExecuteProvided) {
                    DialogInfo confirmUpdate = GetUpdateAvailableDialogInfo(isLocal, canExecuteProvided);
                    // The working image is closed before the modal prompt and reopened only after
                    // the user answers Yes.
                    cls_LoadingImage.CloseWorkingImage();
                    frmError frmUpdateError = new frmError(confirmUpdate);

                    if(frmUpdateError.ShowDialog(ParentForm) == DialogResult.Yes) {
                        // These start true. Out arguments write straight into these locals, so if
                        // DoUpdate throws, the catch block sees the flags as far as DoUpdate had
                        // set them.
                        bool DownloadFailed = true;
                        bool ExtractionFailed = true;
                        bool ExecutionFailed = true;

                        cls_LoadingImage.ShowWorkingImage(false);

                        try {
                            if(DoUpdate(ParentForm, out DownloadFailed, out ExtractionFailed, out ExecutionFailed, out invalidDownload)) {
                                restartNeeded = true;
                                specificDialog = new DialogInfo();
                                specificDialog.DlgType = DialogType.Information;
                                specificDialog.DlgTitle = "Provided Database Updated";
                                specificDialog.DlgReason = "Mibemex will restart.";
                                specificDialog.DlgMessage = "";
                                specificDialog.DlgButtons = DialogButtons.None;
                            } else if(invalidDownload == false) {
                                // A failed run may still have changed the database. If it no
                                // longer passes the version check, a restart is requested, and the
                                // message says the database was modified.
                                restartNeeded = (CheckProvidedPassesVersioning() == false);
                                specificDialog = GetFailureMessage(DownloadFailed, ExtractionFailed, ExecutionFailed, restartNeeded);
                                specificDialog.DlgButtons = DialogButtons.None;
                            }
                        } catch(Exception err) {
                            frmError.logException(err);
                            if(invalidDownload == false) {
                                restartNeeded = (CheckProvidedPassesVersioning() == false);
                                specificDialog = GetFailureMessage(DownloadFailed, ExtractionFailed, ExecutionFailed, restartNeeded);
                            }
                        }
                    } else {
                        cancelUpdate = true;
                    }
                } else {
                    cancelUpdate = true;
                    specificDialog = GetUpdateAvailableDialogInfo(isLocal, canExecuteProvided);
                }
                if(invalidDownload == true) {
                    cancelUpdate = true;
                }
            }
        }

        /// <summary>
        /// The first true flag wins, checked in the order download, extraction, execution; with all
        /// false a generic message is used. For example, download false, extraction false and
        /// execution true gives the running-the-update text. Every branch sets includeLink, so the
        /// manual-script link is always attached.
        /// </summary>
        private DialogInfo GetFailureMessage(bool FailedDownload, bool FailedExtract, bool FailedExecute, bool RestartNeeded) {
            DialogInfo specificDialog = new DialogInfo();
            specificDialog.DlgTitle = "Provided Database Update Failed";
            specificDialog.DlgType = DialogType.Warning;
            specificDialog.DlgButtons = DialogButtons.None;

            bool includeLink = false;

            if(FailedDownload) {
                specificDialog.DlgReason = "Mibemex was unable to download the update. " +
                    "Please check your internet connection and try again or download the Provided script manually.";
                includeLink = true;
            } else if(FailedExtract) {
                specificDialog.DlgReason = "Mibemex was unable to open the downloaded file. " +
                    "Please try again or download the Provided script manually.";
                includeLink = true;
            } else if(FailedExecute) {
                specificDialog.DlgReason = "An error occurred while running the update. " +
                    "Please try again or download and run the Provided script manually.";
                includeLink = true;
            } else {
                specificDialog.DlgReason = "An error occurred while performing the update. Please try again or download and run the Provided script manually.";
                includeLink = true;
            }

            if(RestartNeeded) {
                specificDialog.DlgMessage = "The Provided database was modified.\nMibemex will restart.";
            } else {
                specificDialog.DlgMessage = "The Provided database was not modified.";
            }

            if(includeLink) {
                specificDialog.LinkText = "Latest Provided Script";
                specificDialog.LinkURL = @"http://updates.example/update#script";
            }

            return specificDialog;
        }
        /// <summary>
        /// Asks the service for the expected major and the installed minor, then accepts the reply
        /// only if its major matches the expected one. An update is offered when the installed
        /// major equals the expected one and the offered minor is higher, or when the installed
        /// major is lower; &amp;&amp; binds tighter than ||. Example: expected 5, installed 5.2 and
        /// offered 5.3 gives true with NewVersion "5.3"; installed -1.-1 (no CPTCodes table) and
        /// offered 5.0 also gives true.
        /// </summary>
        public bool CheckForUpdate() {
            try {
                GetCurrentVersionNumbers();

                // The default -1 or any non-positive expected major skips the request, and the
                // method returns false.
                if(VersioningProvidedMajorVersion > 0) {
                    NameValueCollection parameters = new NameValueCollection
                {
                    { "major", VersioningProvidedMajorVersion.ToString() },
                    { "minor", CurrentProvidedMinorVersion.ToString() }
                };

                    Exception requestException;
                    ErrorJson requestError;
                    ProvidedData newVersion = smallRequest.GetJsonRequest<ProvidedData>(SITE_ADDRESS, PROVIDED_TARGET, parameters,
                        out requestException, out requestError);

                    // A null reply or a reply for another major lands in the else branch, which
                    // logs any transport exception or service error before returning false.
                    if(newVersion != null && newVersion.major == VersioningProvidedMajorVersion) {
                        NewSubVersion = newVersion.minor;

                        if(CurrentProvidedMajorVersion == VersioningProvidedMajorVersion && NewSubVersion > CurrentProvidedMinorVersion || CurrentProvidedMajorVersion < VersioningProvidedMajorVersion) {
                            UpdateNote = newVersion.notes;
                            FileURL = newVersion.url;
                            // An empty URL falls through to the final return false and leaves
                            // UpdateAvailable as it was.
                            if(!string.IsNullOrEmpty(FileURL)) {
                                if(Uri.IsWellFormedUriString(FileURL, UriKind.Absolute)) {
                                    UpdateAvailable = true;
                                    NewVersion = string.Format("{0}.{1}",  VersioningProvidedMajorVersion, NewSubVersion);
                                    return true;
                                } else {
                                    FileURL = null;
                                    UpdateAvailable = false;
                                }
                            }
                        }
                    } else {
                        if(requestException != null) {
                            frmError.logException(requestException);
                        }
                        if(requestError != null) {
                            frmError.logException(new Exception(requestError.message));
                        }
                        return false;
                    }
                }
            } catch(Exception err) {
                frmError.logException(err);

                return false;
            }

            return false;
        }

        /// <summary>
        /// Reads NewVersion and UpdateNote, so CheckForUpdate must have succeeded first. Local
        /// users get a plain Yes/No prompt. Users who can run scripts on a shared database also get
        /// ConfirmText asking them to confirm that others have exited. Anyone else gets no buttons
        /// and a link, which RunUpdateProcess returns without showing.
        /// </summary>
        public DialogInfo GetUpdateAvailableDialogInfo(bool isLocal, bool canExecuteProvided) {
            DialogInfo specificDialog = new DialogInfo();

            specificDialog.DlgType = DialogType.Information;

            if(isLocal || canExecuteProvided) {
                specificDialog.DlgButtons = DialogButtons.YesNo;
            } else {
                specificDialog.DlgButtons = DialogButtons.None;
            }

            specificDialog.DlgTitle = "Provided Database Update Available";
            // Example: NewVersion "5.3" with installed 5.2 reads "version 5.3 is available… Your
            // Provided database version is 5.2.", followed by the change notes.
            specificDialog.DlgReason = string.Format("Provided database version {0} is available.\n\nYour Provided database version is {1}.{2}.",
                NewVersion, CurrentProvidedMajorVersion, CurrentProvidedMinorVersion) + "\n\nChange Notes:\n" + UpdateNote;

            if(isLocal) {
                specificDialog.DlgMessage = "Do you want to update the Provided database now?\nMibemex will be restarted after the update is complete.";
            } else if(canExecuteProvided) {
                specificDialog.DlgMessage = "Do you want to update the Provided database now?\nMibemex will be restarted after the update is complete.\n\nOther users should close Mibemex before proceeding, or errors may occur.";
                specificDialog.ConfirmText = "I have verified that all other users have exited Mibemex and I am ready to proceed.";
            } else {
                specificDialog.DlgMessage = "You do not have permission to run the update.\nPlease contact your administrator to perform this update.";
                specificDialog.LinkURL = @"http://updates.example/update";
                specificDialog.LinkText = "Mibemex Updates";
            }

            return specificDialog;
        }

        /// <summary>
        /// Downloads FileURL, unpacks it into a temp folder and runs one .sql script. It returns
        /// true only when that script runs. DownloadFailed and ExtractionFailed start true and are
        /// cleared as each stage passes, so the flags show the stage that failed. If the zip holds
        /// no .sql file, all three flags end false and GetFailureMessage falls back to its generic
        /// text.
        /// </summary>
        public bool DoUpdate(Form ParentForm, out bool DownloadFailed, out bool ExtractionFailed, out bool ExecutionFailed, out bool ScriptSaved) {

            DownloadFailed = true;
            ExtractionFailed = true;
            ExecutionFailed = false;
            ScriptSaved = false;

            smallRequest providedRequest = smallRequest.GetProvidedFileRequest(FileURL);

            if(providedRequest.FileData != null) {
                DownloadFailed = false;
                string providedDirectory = Path.Combine(Path.GetTempPath(), "Mibemex", "Provided");
                string targetFile = Path.Combine(providedDirectory, string.Format("Provided_v{0}.{1}.zip", VersioningProvidedMajorVersion, NewSubVersion));

                // The folder is emptied first so that .sql files left from an earlier run cannot
                // be picked up below. A failed delete is only logged and extraction still
                // proceeds.
                if(Directory.Exists(providedDirectory)) {
                    try {
                        Directory.Delete(providedDirectory, true);
                    } catch(Exception err) {
                        frmError.logException(err);
                    }
                }
                if(clsZipFile.ExtractZip(providedRequest.FileData, targetFile, providedDirectory)) {
                    // The downloaded bytes are released once extraction has succeeded.
                    providedRequest.FileData = null;
                    ExtractionFailed = false;

                    string[] filenames = Directory.GetFiles(providedDirectory, "*.sql");
                    if(filenames.Length > 0) {
                        // The pick is by string order of full paths, which all share the folder,
                        // so the file name decides. For example, "a_02.sql" runs rather than
                        // "a_01.sql", but "a_9.sql" sorts after "a_10.sql".
                        string latestFileName = filenames.OrderBy(x => x).LastOrDefault();
                        if(string.IsNullOrEmpty(latestFileName)) {
                            return false;
                        } else {
                            bool scriptSaved;
                            // The script runner's success is inverted into ExecutionFailed; its
                            // scriptSaved output is passed back to the caller as ScriptSaved.
                            ExecutionFailed = !Versioning.RunDatabaseScript(true, out scriptSaved, latestFileName, false, ParentForm);
                            ScriptSaved = scriptSaved;
                            return !ExecutionFailed;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Copies the expected major and reads the installed version from the first row only.
        /// Opening the connection or running the query can throw; that exception reaches
        /// CheckForUpdate's catch. With no connection builder, the installed fields keep their
        /// previous values.
        /// </summary>
        private void GetCurrentVersionNumbers() {
            VersioningProvidedMajorVersion = Versioning.cvProvidedVersion.MajorVersion;

            SqlConnectionStringBuilder sqlconnstrBuilder = clsProvided.GetSqlConnectionStringBuilder();
            if(sqlconnstrBuilder != null) {
                using(SqlConnection sqlDBConnnection = new SqlConnection(sqlconnstrBuilder.ConnectionString)) {
                    sqlDBConnnection.Open();
                    // Without the CPTCodes table the batch returns the row -1,-1, so the installed
                    // version becomes -1.-1 and any positive expected major counts as newer.
                    using(SqlCommand sqlCommand = new SqlCommand(@"IF EXISTS (SELECT 1 FROM Information_Schema.Tables WHERE TABLE_NAME = 'CPTCodes')
                                         BEGIN
                                            SELECT * FROM DatabaseVersion;
                                         END
                                         ELSE
                                         BEGIN
                                            SELECT -1,-1;
                                         END", sqlDBConnnection)) {

                        string column1 = "";
                        string column2 = "";

                        int columnval1 = 0;
                        int columnval2 = 0;
                        using(SqlDataReader sqlReader = sqlCommand.ExecuteReader()) {
                            while(sqlReader.Read()) {
                                column1 = sqlReader[0]?.ToString();
                                // Values are cut at the first '.'. For example, "5.0" becomes "5",
                                // and "-1" has no '.' and stays "-1".
                                int indexOfDecimal = column1.IndexOf('.');
                                if(indexOfDecimal > 0) {
                                    column1 = column1.Substring(0, indexOfDecimal);
                                }
                                // When the row does not have exactly two columns, the minor
                                // version is taken as 0. Both paths leave the loop after the first
                                // row.
                                if(sqlReader.FieldCount == 2) {
                                    column2 = sqlReader[1]?.ToString();
                                    indexOfDecimal = column2.IndexOf('.');
                                    if(indexOfDecimal > 0) {
                                        column2 = column2.Substring(0, indexOfDecimal);
                                    } else {
                                        break;
                                    }
                                } else {
                                    column2 = "0";
                                }
                                break;
                            }
                        }
                        // Text that does not parse, such as an empty value from a NULL column,
                        // becomes 0.
                        if(!int.TryParse(column1, out columnval1)) {
                            columnval1 = 0;
                        }
                        if(!int.TryParse(column2, out columnval2)) {
                            columnval2 = 0;
                        }

                        CurrentProvidedMajorVersion = columnval1;
                        CurrentProvidedMinorVersion = columnval2;
                    }
                }
            }
        }

        /// <summary>
        /// Compares the first DatabaseVersion row with Versioning.ProvidedVersion split at '.',
        /// with missing or unparsable parts taken as 0. The check passes when the majors are equal
        /// and the database minor is at least the required one. Example: required "5.2" passes for
        /// 5.2 and 5.3 but fails for 5.1 and 6.0. An empty table, no connection builder or any
        /// exception returns false, which RunUpdateProcess treats as a modified database that needs
        /// a restart.
        /// </summary>
        public bool CheckProvidedPassesVersioning() {
            try {
                SqlConnectionStringBuilder sqlconnstrBuilder = clsProvided.GetSqlConnectionStringBuilder();

                if(sqlconnstrBuilder != null) {
                    using(SqlConnection sqlDBConnnection = new SqlConnection(sqlconnstrBuilder.ConnectionString)) {
                        sqlDBConnnection.Open();

                        using(SqlCommand sqlCommand = new SqlCommand(@"SELECT Version, SubVersion FROM DatabaseVersion", sqlDBConnnection)) {
                            using(SqlDataReader sqlReader = sqlCommand.ExecuteReader()) {
                                while(sqlReader.Read()) {
                                    int dbMajorVer = DataConversion.ToInteger(sqlReader[0]);
                                    int dbMinorVer = DataConversion.ToInteger(sqlReader[1]);
                                    int intVersionMajor = 0, intVersionMinor = 0;

                                    string sVersion = Versioning.ProvidedVersion.ToString();

                                    if(sVersion.Contains('.')) {
                                        string[] parts = sVersion.Split(new string[] { "." }, StringSplitOptions.RemoveEmptyEntries);
                                        if(parts.Count() > 0) {
                                            int.TryParse(parts[0], out intVersionMajor);
                                        }
                                        if(parts.Count() > 1) {
                                            int.TryParse(parts[1], out intVersionMinor);
                                        }
                                    } else {
                                        int.TryParse(sVersion, out intVersionMajor);
                                    }
                                    return dbMajorVer == intVersionMajor && dbMinorVer >= intVersionMinor;
                                }
                            }
                        }
                    }
                }
                return false;
            } catch(Exception err) {
                frmError.logException(err);
                return false;
            }
        }
    }
}
