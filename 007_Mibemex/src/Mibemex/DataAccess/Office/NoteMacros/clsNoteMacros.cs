/*
 * Reads and writes note macro records in the office database, converting between the entity type
 * OfficeServer.NoteMacros and clsNoteMacrosData. The add and update methods use a context passed
 * to the constructor when there is one, and leave saving to its owner; otherwise each call opens
 * its own context and saves before disposing it. Bulk insertion bypasses the entity context: the
 * records become a DataTable that SqlBulkCopy streams inside an ambient transaction. Every read
 * method opens a short-lived context, and several of them return null rather than an empty
 * collection when nothing matches.
 */
using Mibemex.DataAccess.Office.Audit_Trail;
using AuditTrail = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail;
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using System.Transactions;
using Mibemex;
namespace Mibemex.DataAccess.Office.NoteMacros
{
    class clsNoteMacros
    {
        /// <summary>
        /// Supplies both the entity contexts (GetEntity) and the raw SQL connections
        /// (GetSQLConnection) that the methods below use.
        /// </summary>
        clsOffice cls_Office;
        /// <summary>
        /// Optional context belonging to the caller; when it is set, the add and update methods
        /// only stage changes on it, and nothing is written until its owner calls SaveChanges.
        /// </summary>
        private OfficeServer.efOffice ef_Pass;

        public clsNoteMacros(clsOffice _Office, OfficeServer.efOffice _ef = null)
        {
            cls_Office = _Office;
            ef_Pass = _ef;
        }

        /// <summary>
        /// Copies the data object onto a new entity through CopyProperties, which is given the same
        /// context the entity is then added to.
        /// </summary>
        public void AddNoteMacros(clsNoteMacrosData MData)
        {
            if (ef_Pass != null)
            {
                OfficeServer.NoteMacros nm = new OfficeServer.NoteMacros();

                clsNoteMacrosData.CopyProperties(MData, nm, ef_Pass);

                // No SaveChanges here, so the insert is committed together with whatever else the
                // caller has pending on the shared context.
                ef_Pass.NoteMacros.Add(nm);
            }
            else
            {
                using (efOffice ef = cls_Office.GetEntity())
                {
                    OfficeServer.NoteMacros nm = new OfficeServer.NoteMacros();

                    clsNoteMacrosData.CopyProperties(MData, nm, ef);

                    ef.NoteMacros.Add(nm);
                    ef.SaveChanges();
                }
            }
        }

        /// <summary>
        /// The timeout covers the whole WriteToServer call, not each batch of 5000 rows.
        /// </summary>
        private const int bulkTimeoutSeconds = 180;  // 3 minutes
        private const int bulkBatchSize = 5000;

        /// <summary>
        /// Ignores ef_Pass and always works on its own connection; an input that yields no rows
        /// still opens a connection and commits an empty transaction.
        /// </summary>
        public void AddNoteMacros(IEnumerable<clsNoteMacrosData> MData)
        {
            DataTable dt = ConvertToDataTable(MData);
            if (dt != null)
            {
                // The connection opened inside this scope enlists in the transaction, so every
                // batch that was already sent is rolled back unless Complete is reached.
                using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
                {
                    using (SqlConnection sqlconn = cls_Office.GetSQLConnection())
                    {
                        sqlconn.Open();

                        // No column mappings are set, so SqlBulkCopy matches the DataTable columns
                        // to the table columns by position; the column order in ConvertToDataTable
                        // must follow the NoteMacros table layout.
                        SqlBulkCopy bulkCopy = new SqlBulkCopy(sqlconn)
                        {
                            BatchSize = bulkBatchSize,
                            BulkCopyTimeout = bulkTimeoutSeconds,
                            DestinationTableName = "NoteMacros"
                        };

                        bulkCopy.WriteToServer(dt);

                        bulkCopy.Close();
                    }

                    scope.Complete();
                }
            }
        }

        /// <summary>
        /// Builds one row per input record, taking most values from the record but setting Revision
        /// and RevisionDate itself.
        /// </summary>
        private DataTable ConvertToDataTable(IEnumerable<clsNoteMacrosData> macros)
        {
            try
            {
                DataTable table = new DataTable();
                table.Columns.Add("NoteMacroID", typeof(string));
                table.Columns.Add("OfficeID", typeof(string));
                table.Columns.Add("MacroTypeID", typeof(int));
                table.Columns.Add("MacroName", typeof(string));
                table.Columns.Add("MacroContents", typeof(string));
                table.Columns.Add("MacroPointValue", typeof(string));
                table.Columns.Add("Revision", typeof(int));
                table.Columns.Add("RevisionDate", typeof(DateTime));
                table.Columns.Add("Archive", typeof(bool));

                // Taken once before the loop, so every row in one bulk insert gets the same
                // RevisionDate.
                var currTime = AuditTrail.GetTimeStamp(false);

                // Rows are sent in string order of NoteMacroID, where "M10" sorts before "M2".
                foreach (var macro in macros.OrderBy(m => m.NoteMacroID))
                {
                    DataRow row = table.NewRow();
                    row["NoteMacroID"] = macro.NoteMacroID;
                    row["OfficeID"] = macro.OfficeID;
                    row["MacroTypeID"] = macro.MacroTypeID;
                    row["MacroName"] = macro.MacroName;
                    row["MacroContents"] = macro.MacroContents;
                    row["MacroPointValue"] = macro.MacroPointValue;
                    // Every bulk-inserted macro starts at revision 1, whatever Revision the input
                    // carries.
                    row["Revision"] = 1;
                    row["RevisionDate"] = currTime;
                    row["Archive"] = macro.Archive;
                    table.Rows.Add(row);
                }

                return table;
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Finds the row by both NoteMacroID and OfficeID; First throws InvalidOperationException
        /// when no row matches, so nothing is created.
        /// </summary>
        public void UpdateNoteMacro(clsNoteMacrosData MData)
        {
            if (ef_Pass != null)
            {
                var result = ef_Pass.NoteMacros.Where(p => p.NoteMacroID == MData.NoteMacroID && p.OfficeID == MData.OfficeID).First();

                clsNoteMacrosData.CopyProperties(MData, result, ef_Pass);
            }
            else
            {
                using (efOffice ef = cls_Office.GetEntity())
                {
                    var result = ef.NoteMacros.Where(p => p.NoteMacroID == MData.NoteMacroID && p.OfficeID == MData.OfficeID).First();
                    clsNoteMacrosData.CopyProperties(MData, result, ef);
                    ef.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Always uses its own context and saves at once, even when a shared context was given.
        /// </summary>
        public void DeleteNoteMacro(string _OfficeID, string _NoteMacrosID)
        {
            using (efOffice ef = cls_Office.GetEntity())
            {
                OfficeServer.NoteMacros macro = ef.NoteMacros.Where(p => p.NoteMacroID == _NoteMacrosID && p.OfficeID == _OfficeID).First();

                // Receives the key, the office, the table name "NoteMacros" and the key column
                // "NoteMacroID" before the row is removed; the single SaveChanges commits both
                // steps together.
                ef.SetRefsNull(macro.NoteMacroID, _OfficeID, nameof(NoteMacros), nameof(OfficeServer.NoteMacros.NoteMacroID));

                ef.NoteMacros.Remove(macro);

                ef.SaveChanges();
            }
        }

        public void DeleteNoteMacros(string _OfficeID)
        {
            using (efOffice ef = cls_Office.GetEntity())
            {
                // ToList loads the whole set before the loop, so removing entities does not change
                // the query that is being enumerated; an office with no macros saves nothing.
                foreach (OfficeServer.NoteMacros macro in ef.NoteMacros.Where(m => m.OfficeID == _OfficeID).ToList())
                {
                    ef.SetRefsNull(macro.NoteMacroID, _OfficeID, nameof(NoteMacros), nameof(OfficeServer.NoteMacros.NoteMacroID));

                    ef.NoteMacros.Remove(macro);
                }

                ef.SaveChanges();
            }
        }

        /// <summary>
        /// Looks up by name within one office; if two macros share a name, whichever row the query
        /// returns first is used, and no match gives null.
        /// </summary>
        public clsNoteMacrosData GetNoteMacro(string _OfficeID, string _NoteMacroName)
        {
            using (efOffice ef = cls_Office.GetEntity())
            {
                var result = ef.NoteMacros.Where(p => p.MacroName == _NoteMacroName && p.OfficeID == _OfficeID).FirstOrDefault();

                if (result != null)
                {
                    return (clsNoteMacrosData)result;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Matches on the ID alone, across all offices.
        /// </summary>
        public clsNoteMacrosData GetNoteMacroByID(string _NoteMacroID)
        {
            using (efOffice ef = cls_Office.GetEntity())
            {
                OfficeServer.NoteMacros nm = ef.NoteMacros.Where(p => p.NoteMacroID == _NoteMacroID).FirstOrDefault();

                if (nm != null)
                {
                    return (clsNoteMacrosData)nm;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Contains on the list becomes an SQL IN over the office IDs; an empty result gives null
        /// rather than an empty array.
        /// </summary>
        public clsNoteMacrosData[] GetNoteMacros(IEnumerable<string> _OfficeID)
        {
            using (efOffice ef = cls_Office.GetEntity())
            {
                var result = ef.NoteMacros.Where(o => _OfficeID.Contains(o.OfficeID)).ToList(); // uses contains instead of equals

                if (result.Count > 0)
                {
                    clsNoteMacrosData[] ret = new clsNoteMacrosData[result.Count];

                    int i = 0;

                    foreach (OfficeServer.NoteMacros macro in result)
                    {
                        ret[i] = (clsNoteMacrosData)macro;
                        i++;
                    }
                    return ret;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Collects same-named macros from two offices for side-by-side use; if both IDs are the
        /// same, only that office's rows come back, and no match gives null.
        /// </summary>
        public IEnumerable<clsNoteMacrosData> GetComparableNoteMacros(string _NoteMacroName, string Office1ID, string Office2ID)
        {
            using (efOffice ef = cls_Office.GetEntity())
            {
                var result = ef.NoteMacros.Where(o => o.MacroName == _NoteMacroName && (o.OfficeID == Office1ID || o.OfficeID == Office2ID)).ToList();

                if (result.Count > 0)
                {
                    clsNoteMacrosData[] ret = new clsNoteMacrosData[result.Count];

                    int i = 0;

                    foreach (OfficeServer.NoteMacros macro in result)
                    {
                        ret[i] = (clsNoteMacrosData)macro;
                        i++;
                    }
                    return ret.AsEnumerable();
                }
                else
                {
                    return null;
                }
            }
        }

        public IEnumerable<clsNoteMacrosData> GetNoteMacros(string _OfficeID)
        {
            using (efOffice ef = cls_Office.GetEntity())
            {
                var result = ef.NoteMacros.Where(o => o.OfficeID == _OfficeID).ToList();

                if (result.Count > 0)
                {
                    clsNoteMacrosData[] ret = new clsNoteMacrosData[result.Count];

                    int i = 0;

                    foreach (OfficeServer.NoteMacros macro in result)
                    {
                        ret[i] = (clsNoteMacrosData)macro;
                        i++;
                    }
                    return ret.AsEnumerable();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Unlike the other list readers, this returns an empty list rather than null when no ID
        /// matches.
        /// </summary>
        public List<clsNoteMacrosData> GetNoteMacros(List<string> macroIDs)
        {
            List<clsNoteMacrosData> ret = new List<clsNoteMacrosData>();

            using (efOffice ef = cls_Office.GetEntity())
            {
                var result = ef.NoteMacros.Where(p => macroIDs.Contains(p.NoteMacroID)).ToList();

                if (result.Count > 0)
                {
                    foreach (OfficeServer.NoteMacros macro in result)
                    {
                        ret.Add((clsNoteMacrosData)macro);
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs one query per ID, so the rows follow the order of macIDs and unknown IDs are
        /// skipped; an empty list gives "&lt;table&gt;&lt;/table&gt;".
        /// </summary>
        internal XDocument GetNoteMacrosXML(List<string> macIDs)
        {
            using (efOffice ef = cls_Office.GetEntity())
            {
                String sReturn = "<table>";

                foreach (String id in macIDs)
                {
                    var select = ef.NoteMacros.Where(p => p.NoteMacroID == id).FirstOrDefault();
                    if (select != null)
                    {
                        // A "]]>" inside the name or contents would close the CDATA section early,
                        // so it is split across two sections: "a]]>b" becomes
                        // "<![CDATA[a]]]]><![CDATA[>b]]>", which parses back to "a]]>b". Null
                        // contents become an empty string.
                        sReturn += "<row><NoteMacroID><![CDATA[" + select.NoteMacroID + "]]></NoteMacroID><macroName><![CDATA[" + select.MacroName.Replace("]]>", "]]]]><![CDATA[>") + "]]></macroName><macroContents><![CDATA[" + (select.MacroContents ?? "").Replace("]]>", "]]]]><![CDATA[>") + "]]></macroContents></row>";
                    }
                }
                sReturn += "</table>";

                return XDocument.Parse(sReturn);
            }
        }

        /// <summary>
        /// Updates the row when NoteMacroID exists, in any office, and inserts it otherwise; it
        /// always uses its own context and saves at once.
        /// </summary>
        internal void SaveNoteMacro(clsNoteMacrosData SelectedNoteMacro)
        {
            using (efOffice ef = cls_Office.GetEntity())
            {
                OfficeServer.NoteMacros nm = ef.NoteMacros.Where(o => o.NoteMacroID == SelectedNoteMacro.NoteMacroID).FirstOrDefault();
                if (nm == null)
                {
                    nm = new OfficeServer.NoteMacros();
                    clsNoteMacrosData.CopyProperties(SelectedNoteMacro, nm, ef);
                    ef.NoteMacros.Add(nm);
                }
                else
                {
                    clsNoteMacrosData.CopyProperties(SelectedNoteMacro, nm, ef);
                }
                ef.SaveChanges();
            }
        }

        public static Regex regNonPrintableCharacters = new Regex(@"", RegexOptions.Compiled);
    }
}
