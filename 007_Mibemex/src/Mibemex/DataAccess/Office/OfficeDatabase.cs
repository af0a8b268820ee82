/*
 * Tests SQL Server connectivity and keeps per-user office settings (last user and office, whether
 * directory sign-in was used, default exam type, search modes, sort string, RVU type) in the
 * registry under the Office key and its Settings subkey. Each setting has a Save method that
 * writes through Registry.SetEncrypted and a Get method that reads through
 * Registry.GetDecryptedOrDefault with a fallback, so a Get before any Save returns that fallback.
 * Booleans are stored as their ToString text, "True" or "False".
 */
namespace Mibemex.DataAccess.Office
{
    using System;
    using Mibemex.DataAccess.Registry;
    using Mibemex.Dialog;

    public class OfficeDatabase
    {
        public enum DatabaseType
        {
            SQL_Server = 0,
            SQL_CE = 1
        }

        /// <summary>
        /// Holds the exception from the last failed TestConnection; it is static, so it is shared
        /// by all instances, and a later successful test does not clear it.
        /// </summary>
        public static Exception error;

        public OfficeDatabase()
        {

        }

        //Tests a connection to the database
        public static bool TestConnection(string _Path, string _Database, string _Username, string _Password, bool _IsServer, bool isWindowsAuthentication)
        {
            // Only an empty path is rejected up front; any other value, including null, goes on to
            // a real open attempt.
            if (_Path == "")
            {
                return (false);
            }

            SQLServer dao = new SQLServer(isWindowsAuthentication);
            {
                dao.Path = _Path;
                dao.Database = _Database;
                dao.Username = _Username;
                dao.Password = _Password;

                try
                {
                    // Opening and then closing shows that the server, database and credentials
                    // work; a failure in either call is logged, stored in error and reported as
                    // false.
                    dao.OpenConnection();
                    dao.CloseConnection();
                    return (true);
                }
                catch (Exception ex)
                {
                    frmError.logException(ex);
                    error = ex;
                    return (false);
                }
            }

        }

        //Registry Access:
        public void SaveLastUserToRegistry(string _UserID)
        {
            // Saving a named user also writes "False" to the directory-sign-in flag, so
            // GetADUserUsed returns false afterwards.
            Mibemex.DataAccess.Registry.Registry.SetEncrypted(@"Software\Mibemex\Office", "ADUser", false.ToString());
            Mibemex.DataAccess.Registry.Registry.SetEncrypted(@"Software\Mibemex\Office", "LastUser", _UserID);
        }
        public void SaveADUserToRegistry()
        {
            // Sets the flag without touching LastUser, so the previously saved user name is kept.
            Mibemex.DataAccess.Registry.Registry.SetEncrypted(@"Software\Mibemex\Office", "ADUser", true.ToString());
        }
        public bool GetADUserUsed()
        {
            // Converts the stored text back to a bool, defaulting to false when nothing was saved.
            return Mibemex.DataConversion.ToBoolean(Mibemex.DataAccess.Registry.Registry.GetDecryptedOrDefault(@"Software\Mibemex\Office", "ADUser", false.ToString()));
        }
        public string GetLastUserFromRegistry()
        {
            return Mibemex.DataAccess.Registry.Registry.GetDecryptedOrDefault(@"Software\Mibemex\Office", "LastUser", "");
        }

        public void SaveLastOfficeToRegistry(string _OfficeID)
        {
            Mibemex.DataAccess.Registry.Registry.SetEncrypted(@"Software\Mibemex\Office", "LastOffice", _OfficeID);
        }
        public string GetLastOfficeFromRegistry()
        {
            return Mibemex.DataAccess.Registry.Registry.GetDecryptedOrDefault(@"Software\Mibemex\Office", "LastOffice", "");
        }

        public void SaveDefaultExamTypeToRegistry(string _ExamID)
        {
            Mibemex.DataAccess.Registry.Registry.SetEncrypted(@"Software\Mibemex\Office\Settings", "DefaultExamType", _ExamID);
        }
        public string GetDefaultExamTypeFromRegistry()
        {
            // Returns "-1" when no default exam type has been saved.
            return Mibemex.DataAccess.Registry.Registry.GetDecryptedOrDefault(@"Software\Mibemex\Office\Settings", "DefaultExamType", "-1");
        }

        public void SaveDiagnosisSearchToRegistry(string _IsDescription)
        {
            Mibemex.DataAccess.Registry.Registry.SetEncrypted(@"Software\Mibemex\Office\Settings", "DiagnosisSearch", _IsDescription);
        }
        public string GetDiagnosisSearchFromRegistry()
        {
            // The description-search flags default to the text "False", and callers receive a
            // string, not a bool.
            return Mibemex.DataAccess.Registry.Registry.GetDecryptedOrDefault(@"Software\Mibemex\Office\Settings", "DiagnosisSearch", false.ToString());
        }
        public void SaveCPTSearchToRegistry(string _IsDescription)
        {
            Mibemex.DataAccess.Registry.Registry.SetEncrypted(@"Software\Mibemex\Office\Settings", "CPTSearch", _IsDescription);
        }
        public string GetCPTSearchFromRegistry()
        {
            return Mibemex.DataAccess.Registry.Registry.GetDecryptedOrDefault(@"Software\Mibemex\Office\Settings", "CPTSearch", false.ToString());
        }

        public void SaveVSSortStringToRegistry(string strSort)
        {
            Mibemex.DataAccess.Registry.Registry.SetEncrypted(@"Software\Mibemex\Office\Settings", "VSSort", strSort);
        }
        public string GetVSSortStringFromRegistry()
        {
            return Mibemex.DataAccess.Registry.Registry.GetDecryptedOrDefault(@"Software\Mibemex\Office\Settings", "VSSort", "");
        }

        /// <summary>
        /// Returns a fixed value and does not read the registry.
        /// </summary>
        public static string GetDefaultMDMFromRegistry() {
            return "Marshfield";
        }

        public void SaveRVUTypeToRegistry(string _RVUType)
        {
            Mibemex.DataAccess.Registry.Registry.SetEncrypted(@"Software\Mibemex\Office\Settings", "RVUType", _RVUType);
        }
        public string GetRVUTypeFromRegistry()
        {
            // Returns "1" when no RVU type has been saved.
            return Mibemex.DataAccess.Registry.Registry.GetDecryptedOrDefault(@"Software\Mibemex\Office\Settings", "RVUType", "1");
        }
    }
}
