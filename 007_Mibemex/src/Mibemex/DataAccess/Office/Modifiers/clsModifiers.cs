/*
 * Reads and writes the modifier rows of an office through short-lived efOffice contexts,
 * converting between the OfficeServer.Modifiers entity and clsModifiersData. Single adds, updates
 * and SaveModifier go through clsModifiersData.CopyProperties, which sets the revision number and
 * timestamp. AddModifiers bypasses Entity Framework and bulk copies a DataTable inside a
 * transaction. Updates and deletes key rows by ModifierID and OfficeID, but GetModifier looks a
 * row up by its Modifier code, and each method saves its changes with a single SaveChanges.
 */
#region
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Transactions;
using Mibemex.DataAccess.Office.Audit_Trail;
using AuditTrail = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail;
using OfficeServer;
#endregion

namespace Mibemex.DataAccess.Office.Modifiers
{
    internal class clsModifiers
    {
        /// <summary>
        /// Supplies both the Entity Framework contexts and the raw SqlConnection used by the bulk
        /// copy.
        /// </summary>
        private clsOffice cls_Office;

        public clsModifiers( clsOffice _Office )
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// Limits for AddModifiers: each bulk copy may run for up to 180 seconds and sends rows in
        /// batches of 5000, so 12000 rows go out as three batches of 5000, 5000 and 2000.
        /// </summary>
        private const int bulkTimeoutSeconds = 180; // seconds
        private const int bulkBatchSize = 5000;

        /// <summary>
        /// CopyProperties works out the stored revision: a new clsModifiersData starts at revision
        /// 0, so it is written as revision 1 with a fresh timestamp.
        /// </summary>
        public void AddModifier(clsModifiersData MData) {
            using (efOffice ef_Office = cls_Office.GetEntity()) {
                var m = new OfficeServer.Modifiers();
                clsModifiersData.CopyProperties(MData, m);
                ef_Office.Modifiers.Add(m);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// WriteToServer and Complete are inside the transaction, so a failed copy rolls back on
        /// disposal. If conversion fails, nothing is written and the error is passed on. Every row is
        /// stored as revision 1 with one shared timestamp, and the MData objects are not updated.
        /// </summary>
        public void AddModifiers(IEnumerable<clsModifiersData> MData)
        {
            DataTable bulkData = ConvertToDataTable(MData);
            if (bulkData != null)
            {
                using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
                {
                    using (SqlConnection conn = cls_Office.GetSQLConnection())
                    {
                        conn.Open();
                        SqlBulkCopy bulk = new SqlBulkCopy(conn)
                        {
                            BatchSize = bulkBatchSize,
                            BulkCopyTimeout = bulkTimeoutSeconds,
                            DestinationTableName = "Modifiers"
                        };
                        bulk.WriteToServer(bulkData);
                        bulk.Close();
                    }
                    ts.Complete();
                }
            }
        }

        /// <summary>
        /// Without column mappings SqlBulkCopy maps by position, so column order must follow the
        /// Modifiers table. Any exception is passed on to the caller.
        /// </summary>
        private DataTable ConvertToDataTable(IEnumerable<clsModifiersData> modifiers)
        // for bulk copies
        {
            try
            {
                // The bulk copy relies on the order in which these six columns are added;
                // inserting or reordering a column here shifts every later value into the wrong
                // table column.
                DataTable result = new DataTable();
                result.Columns.Add("Modifier", typeof(String));
                result.Columns.Add("OfficeID", typeof(String));
                result.Columns.Add("Description", typeof(String));
                result.Columns.Add("ModifierID", typeof(String));
                result.Columns.Add("Revision", typeof(Int32));
                result.Columns.Add("RevisionDate", typeof(DateTime));

                DateTime dt = AuditTrail.GetTimeStamp(false);

                // Rows are written in ModifierID order using the default string comparer, not in
                // the order the caller supplied them.
                foreach (var mo in modifiers.OrderBy(m => m.ModifierID))
                {
                    DataRow row = result.NewRow();
                    row["Modifier"] = mo.Modifier;
                    row["OfficeID"] = mo.OfficeID;
                    row["Description"] = mo.Description;
                    row["ModifierID"] = mo.ModifierID;
                    row["Revision"] = 1;
                    row["RevisionDate"] = dt;
                    result.Rows.Add(row);
                }
                return result;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The row is found by ModifierID and OfficeID together, and First throws
        /// InvalidOperationException when none matches. CopyProperties raises the revision and
        /// timestamp only when the stored values differ from MData, and it writes the resulting
        /// revision back into MData.
        /// </summary>
        public void UpdateModifier(clsModifiersData MData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                var modi = ef_Office.Modifiers.Where(p => p.ModifierID == MData.ModifierID && p.OfficeID == MData.OfficeID);
                clsModifiersData.CopyProperties(MData, modi.First());
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Loads every row of the office once and matches each incoming item in memory by
        /// ModifierID and OfficeID. Items with no matching row, including items whose OfficeID
        /// differs from the OfficeID argument, are skipped without error, and no new rows are ever
        /// added here.
        /// </summary>
        public void UpdateModifiers(IEnumerable<clsModifiersData> MData, string OfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                var modi = ef_Office.Modifiers.Where(p => p.OfficeID == OfficeID).ToList();
                foreach (var data in MData)
                {
                    var first = modi.Where(p => p.ModifierID == data.ModifierID && p.OfficeID == data.OfficeID).FirstOrDefault();
                    if (first != null)
                    {
                        clsModifiersData.CopyProperties(data, first);
                    }
                }
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// _Modifier is compared with the ModifierID column, not the Modifier code, and First
        /// throws InvalidOperationException when no row matches.
        /// </summary>
        public void DeleteModifier(string _OfficeID, string _Modifier)
        {
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                var modi = ef_Office.Modifiers.Where(p => p.ModifierID == _Modifier && p.OfficeID == _OfficeID);
                var mod = modi.First();

                // make sure no dependencies (need to set reference to null)
                ef_Office.SetRefsNull(mod.ModifierID, _OfficeID, "Modifiers", "ModifierID");

                ef_Office.Modifiers.Remove(mod);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Each row of the office has its references cleared and is then queued for removal, and
        /// all deletions are saved with one SaveChanges; an office with no rows saves nothing.
        /// </summary>
        public void DeleteModifiers(string _OfficeID)
        {
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                var res = ef_Office.Modifiers.Where(m => m.OfficeID == _OfficeID).ToList();
                foreach (var mod in res)
                {
                    // make sure no dependencies (need to set reference to null)
                    ef_Office.SetRefsNull(mod.ModifierID, _OfficeID, "Modifiers", "ModifierID");

                    ef_Office.Modifiers.Remove(mod);
                }
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Unlike the other lookups, this one matches the Modifier code, not ModifierID, and
        /// returns null when no row matches. If several rows share the code, FirstOrDefault takes
        /// whichever row the database returns first.
        /// </summary>
        public clsModifiersData GetModifier( string _OfficeID, string _Modifier )
        {
            using( efOffice ef_Office = cls_Office.GetEntity() )
            {
                OfficeServer.Modifiers modi = ef_Office.Modifiers.Where( p => p.Modifier == _Modifier && p.OfficeID == _OfficeID ).FirstOrDefault();
                if( modi != null )
                {
                    return ( clsModifiersData )modi;
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns null rather than an empty sequence when the office has no rows, so callers must
        /// check for null before enumerating.
        /// </summary>
        public IEnumerable<clsModifiersData> GetModifiers( string _OfficeID )
        {
            using( efOffice ef_Office = cls_Office.GetEntity() )
            {
                List<OfficeServer.Modifiers> modi = ef_Office.Modifiers.Where( o => o.OfficeID == _OfficeID ).ToList();
                if( ( modi ).Count() > 0 )
                {
                    // The materialised list is copied into an array sized from its count, and each
                    // entity is converted through the explicit operator, which maps a null
                    // RevisionDate to DateTime.MinValue.
                    clsModifiersData[] modiout = new clsModifiersData[( modi ).Count()];
                    int indx = 0;
                    foreach( OfficeServer.Modifiers mo in modi )
                    {
                        modiout[indx] = ( clsModifiersData )mo;
                        indx++;
                    }
                    return ( modiout ).AsEnumerable<clsModifiersData>();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the Modifier codes of the office in the order the query yields them, or null
        /// when there are none.
        /// </summary>
        public IEnumerable<string> GetModifierCodes( string _OfficeID )
        {
            using( efOffice ef_Office = cls_Office.GetEntity() )
            {
                List<string> modi = ( from m in ef_Office.Modifiers
                                      where m.OfficeID == _OfficeID
                                      select m.Modifier ).ToList();
                if( ( modi ).Count() > 0 )
                {
                    string[] modiout = new string[( modi ).Count()];
                    int indx = 0;
                    foreach( string mo in modi )
                    {
                        modiout[indx] = mo;
                        indx++;
                    }
                    return ( modiout ).AsEnumerable<string>();
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Inserts or updates by ModifierID and OfficeID; an existing row is overwritten through
        /// CopyProperties, which raises its revision only if something changed.
        /// </summary>
        internal void SaveModifier(clsModifiersData SelectedModifier)
        {
            using (efOffice ef_Office = cls_Office.GetEntity())
            {
                var cdsql = ef_Office.Modifiers.Where(o => o.ModifierID == SelectedModifier.ModifierID && o.OfficeID == SelectedModifier.OfficeID).FirstOrDefault();
                if (cdsql == null)
                {
                    // A row missing from the database is always stored as revision 1. For example,
                    // a SelectedModifier carrying revision 3 is reset to 1 and stamped with the
                    // current time.
                    cdsql = new OfficeServer.Modifiers();
                    // must be set before CopyProperties or copy will automatically update Audit trail.
                    SelectedModifier.Revision = 1;
                    SelectedModifier.RevisionDate = AuditTrail.GetTimeStamp(false);
                    clsModifiersData.CopyProperties(SelectedModifier, cdsql);
                    ef_Office.Modifiers.Add(cdsql);
                }
                else
                {
                    clsModifiersData.CopyProperties(SelectedModifier, cdsql);
                }
                ef_Office.SaveChanges();
            }
        }
    }
}
