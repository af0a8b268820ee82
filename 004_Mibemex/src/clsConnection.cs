/*
 * Holds two sets of connection details, office and provided, each with a server path, database,
 * username and password, plus flags for server mode and Windows authentication.
 */
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Mibemex {
    public class clsConnection {
        public string OfficePath { get; set; }
        public string OfficeDatabase { get; set; }
        public string OfficeUsername { get; set; }
        public string OfficePassword { get; set; }
        public string ProvidedPath { get; set; }
        public string ProvidedDatabase { get; set; }
        public string ProvidedUsername { get; set; }
        public string ProvidedPassword { get; set; }
        public bool IsServer { get; set; }
        public bool IsWindowsAuthentication { get; set; }
        /// <summary>
        /// True when any path or database of either set is null or empty; usernames, passwords and
        /// both flags are not checked.
        /// </summary>
        public bool IsBlank => string.IsNullOrEmpty(OfficePath)
            || string.IsNullOrEmpty(OfficeDatabase)
            || string.IsNullOrEmpty(ProvidedPath)
            || string.IsNullOrEmpty(ProvidedDatabase);
    }
}
