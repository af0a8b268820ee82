using System;
using System.Linq;
using System.Data.SqlClient;
using System.Linq.Expressions;
using itlda = global::Mibemex.DataAccess;
using System.Transactions;

namespace Mibemex.DataAccess.Office.Versioning
{
    /// <summary>
    /// Klas koja vrsi verzionisanje bx i office strukture podataka.
    /// </summary>
    public partial class Versioning
    {
        /// <summary>
        /// Adresa web stranice za download.
        /// </summary>
        public const string UpdatePage = "http://vendor.example/update";
        /// <summary>
        /// Adresa web stranice za podrsku.
        /// </summary>
        public const string SupportPage = "http://vendor.example/support";

        /// <summary>
        /// Indeksni timeout.
        /// </summary>
        const int INDEX_TIMEOUT = 500;

        /// <summary>
        /// A null transaction leaves the command outside any transaction.
        /// </summary>
        private SqlCommand getCommand(string command, dynamic connection, dynamic Transaction = null)
        {
            return new SqlCommand(command, connection, Transaction);
        }

        /// <summary>
        /// Konekcija putem koje se vrsi verzionisanje.
        /// </summary>
        public SqlConnection sqlCon;

        /// <summary>
        /// Da li se provajduje verzija ili office
        /// </summary>
        public bool isProv;

        const int DEFAULT_COMMAND_TIMEOUT = 30;

        /// <summary>
        /// Metoda koja na osnovu sql konekcije ispituje trenutnu verziju u bazi.
        /// </summary>
        public ComparableVersion checkVersion(dynamic sqlcon)
        {
            // Only the first row is read; any further rows are ignored.
            dynamic command = getCommand("select * from DatabaseVersion", sqlcon);

            string version = "";
            string dbAccessVersion = "";
            int intVersion = 0;
            int intVersionAccess = 0;

            using (dynamic reader = command.ExecuteReader())
            {
                if (reader.Read())
                {
                    version = (string)reader[0];
                    // Only the part before the first dot is kept, so "12.4" becomes "12". A
                    // leading dot (index 0) leaves the string whole, and it then fails to parse.
                    int index = version.IndexOf('.');
                    if (index > 0)
                        version = version.Substring(0, index);

                    // A table with only one column yields access version 0.
                    if (reader.FieldCount == 2)
                    {
                        dbAccessVersion = (string)reader[1];
                        index = dbAccessVersion.IndexOf('.');
                        if (index > 0)
                            dbAccessVersion = dbAccessVersion.Substring(0, index);
                    }
                    else
                    {
                        dbAccessVersion = "0";
                    }
                }
            }

            // A missing row, empty or non-numeric text falls back to 0, so every change up to the
            // shipped version would run.
            if (!int.TryParse(version, out intVersion))
                intVersion = 0;
            
            if (!int.TryParse(dbAccessVersion, out intVersionAccess))
                intVersionAccess = 0;

            return new ComparableVersion(intVersion, intVersionAccess);
        }

        /// <summary>
        /// Vrsi verzionisanje na osnovu sql konekcije i trenutne vrednosti sloga o verziji u bazi.
        /// </summary>
        public void RunChanges(SqlConnection connection, ComparableVersion dbVersion, bool isProvided)
        {
            ComparableVersion currentVersion = isProvided ? cvProvidedVersion : cvOfficeVersion;
            // Changes run in the order the changes collection holds them, not sorted here.
            foreach (Change c in changes)
            {
                // A change runs only if its version is above the stored one and not above the
                // shipped one, so re-running never repeats a change. Example: stored 3, shipped 5
                // runs changes 4 and 5.
                bool isChangeToRun = dbVersion < c.Version && c.Version <= currentVersion;
                if (isChangeToRun)
                    c.Script(connection);
            }
        }
    }
}
