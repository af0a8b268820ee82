/*
 * Reads and writes VisitAuditPrep records for an office. Each call opens its own Entity Framework
 * context from the shared clsOffice and disposes it before returning. Writes copy a
 * clsVisitAuditPrepData into an entity with CopyProperties and then save it. Reads turn each
 * entity back into clsVisitAuditPrepData with an explicit cast. One method skips the context and
 * runs raw SQL inside a TransactionScope to find which supplied IDs have no row. The office-wide
 * read puts a note-macro lookup into MibemexVariables under "noteMacroLookup" before any cast
 * runs.
 */
using Mibemex.DataAccess.Office.SQLTypes;
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Data.SqlClient;
using System.Data;
using System.Text.RegularExpressions;
using System.Data.Entity;
using VisitAuditPrepOService = OfficeServer.VisitAuditPrep;

namespace Mibemex.DataAccess.Office.VisitAuditPrep
{
    class clsVisitAuditPrep
    {
        /// <summary>
        /// Supplies every context and SQL connection used here, so all methods work against the
        /// same office's database.
        /// </summary>
        private readonly clsOffice cls_Office;
        public clsVisitAuditPrep(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public bool AddVisitAuditPrep(clsVisitAuditPrepData CNData)
        {
            // This is never set to false, so a failed save shows up as an exception from
            // SaveChanges rather than as a false result.
            bool blnSucessfull = true;
            using (efOffice Context = cls_Office.GetEntity(false))
            {
                VisitAuditPrepOService efVisitAuditPrep = new VisitAuditPrepOService();
                clsVisitAuditPrepData.CopyProperties(CNData, efVisitAuditPrep, Context, true);
                Context.VisitAuditPrep.Add(efVisitAuditPrep);
                Context.SaveChanges();
            }
            return blnSucessfull;
        }

        public bool SaveAuditPrep(clsVisitAuditPrepData orig)
        {
            using (efOffice Context = cls_Office.GetEntity(false))
            {
                // An upsert keyed on VisitAuditPrepID: update the row if it exists, otherwise
                // insert a new one.
                VisitAuditPrepOService ef = Context.VisitAuditPrep.Where(o => o.VisitAuditPrepID == orig.VisitAuditPrepID).FirstOrDefault();
                if(ef == null)
                {
                    // ef is null on this branch, so the entity that gets added is whatever
                    // CopyProperties returns, cast through object.
                    ef = (VisitAuditPrepOService)(object)clsVisitAuditPrepData.CopyProperties(orig, ef, Context, true);
                    Context.VisitAuditPrep.Add(ef);
                }
                else
                {
                    clsVisitAuditPrepData.CopyProperties(orig, ef, Context, true);
                }
                Context.SaveChanges();
            }
            return true;
        }

        internal List<string> GetDeletedAuditPrepIDs(IEnumerable<string> CheckIDs)
        {
            // Stays null rather than becoming an empty list when every checked ID already exists.
            List<string> ids = null;
            using (efOffice Context = cls_Office.GetEntity(false))
            {
                TransactionOptions transactionOption = MibemexVariables.GetData<TransactionOptions>("TransactionOptions");
                using (TransactionScope trScope = new TransactionScope(TransactionScopeOption.Required, transactionOption))
                {
                    // The IDs travel as one table-valued parameter, so the query cost does not
                    // depend on building a parameter per ID.
                    SqlParameter checkIDs = clsSQLTypes.StringListParameter("@CheckIDs", CheckIDs);
                    using (SqlConnection conn = cls_Office.GetSQLConnection(false))
                    {
                        // With the null filter, the full outer join keeps only the supplied IDs
                        // that have no matching row. The collation makes the match
                        // case-insensitive: checking {"A1","B2"} against a stored "a1" returns
                        // only "B2".
                        SqlCommand cmd = new SqlCommand
                        {
                            Connection = conn,
                            CommandText = @"SELECT IDs.item from @CheckIDs IDs
                                        FULL OUTER JOIN VisitAuditPrep v on v.VisitAuditPrepID = IDs.Item COLLATE SQL_Latin1_General_CP1_CI_AS
                                        WHERE v.VisitAuditPrepID is null",
                            CommandType = CommandType.Text
                        };
                        // The scope's timeout in whole seconds is reused for the command. A
                        // negative value is clamped to 0, which SqlCommand treats as no time
                        // limit.
                        int sqlTimeout = DataConversion.ToInteger((object)transactionOption.Timeout.TotalSeconds);
                        if (sqlTimeout < 0) { sqlTimeout = 0; }
                        cmd.CommandTimeout = sqlTimeout;
                        cmd.Parameters.Add(checkIDs);
                        

                        SqlDataAdapter da = new SqlDataAdapter(cmd);
                        DataTable dt = new DataTable();
                        da.Fill(dt);
                        // Complete is called once the fill has succeeded. If Fill throws, the
                        // scope is disposed without completing.
                        trScope.Complete();
                        if(dt.Rows.Count > 0)
                        {
                            ids = dt.AsEnumerable().Select(o => (string)o[0]).ToList();
                        }
                    }
                }
            }
            return ids;
        }
        public void DeleteVisitAuditPrep(string _VisitAuditPrepID)
        {
            using (efOffice Context = cls_Office.GetEntity(false))
            {
                // Deleting an ID that is not present does nothing and does not throw.
                VisitAuditPrepOService efVisitAudit = Context.VisitAuditPrep.Where(p => p.VisitAuditPrepID == _VisitAuditPrepID).FirstOrDefault();
                if (efVisitAudit == null)
                    return;
                Context.VisitAuditPrep.Remove(efVisitAudit);
                Context.SaveChanges();
            }
        }

        /// <summary>
        /// Replaces angle brackets with words and double quotes with single quotes, then encodes
        /// any '&amp;' that does not already start "amp;". For example, "a&lt;b &amp; &amp;lt;"
        /// becomes "a less than b &amp;amp; &amp;amp;lt;". A null input throws.
        /// </summary>
        private string escapeForXML(string input)
        {
            return ampersReg.Replace(input.Replace("<", " less than ").Replace(">", " greater than ").Replace("\"", "'"), "&amp;");
        }

        /// <summary>
        /// The negative lookahead leaves existing "&amp;amp;" sequences alone, so encoding twice
        /// does not double them.
        /// </summary>
        Regex ampersReg = new Regex("[&](?!amp;)", RegexOptions.Compiled);
        public IEnumerable<clsVisitAuditPrepData> GetVisitAuditPrep(string _OfficeID)
        {
            clsVisitAuditPrepData[] services;
            using (efOffice Context = cls_Office.GetEntity(false))
            {
                var efVisitAudit = Context.VisitAuditPrep.Where(p => p.OfficeID == _OfficeID).ToList();
                // The lookup maps each NoteMacroID to "Name - Contents" followed by CRLF. A
                // duplicate NoteMacroID would make ToDictionary throw.
                var efNoteMacros = Context.NoteMacros.Where(o => o.OfficeID == _OfficeID).AsEnumerable().ToDictionary(p => p.NoteMacroID,
                                                                                                                    p => p.MacroName + " - " + p.MacroContents + "\r\n");
                // Stored before the entities are converted below.
                MibemexVariables.SetData("noteMacroLookup", efNoteMacros);
                int i = 0;
                // The array is sized from the list that has already been loaded, so the index i
                // never goes past its end.
                services = new clsVisitAuditPrepData[efVisitAudit.Count()];
                foreach (VisitAuditPrepOService ef in efVisitAudit)
                {
                    services[i] = (clsVisitAuditPrepData)ef;
                    i++;
                }
            }
            return services.AsEnumerable();
        }

        public clsVisitAuditPrepData getSavedAuditPrep(string auditPrepID)
        {
            using (efOffice Context = cls_Office.GetEntity(false))
            {
                var ef = Context.VisitAuditPrep.Where(p => p.VisitAuditPrepID == auditPrepID).FirstOrDefault();
                // Returns null when the ID is unknown.
                if (ef == null) { return null; }
                return (clsVisitAuditPrepData)ef;
            }
        }

        internal IEnumerable<clsVisitAuditPrepData> GetVisitAuditPrep(string _OfficeID, DateTime? RevisionDate)
        {
            clsVisitAuditPrepData[] services;
            using (efOffice Context = cls_Office.GetEntity(false))
            {
                List<VisitAuditPrepOService> efVisitAudit;
                // A null RevisionDate or DateTime.MinValue means no cutoff, so every record for
                // the office is loaded.
                if (RevisionDate == DateTime.MinValue || RevisionDate == null)
                {
                    RevisionDate = null;
                    // The Include calls load the macros, documents, pages, images and points in
                    // the same query, before the context is disposed.
                    efVisitAudit = Context.VisitAuditPrep.Include("NoteMacros1").Include("Documents")
                                                     .Include("Documents.Pages")
                                                     .Include("Documents.Pages.Images")
                                                     .Include("Documents.Pages.Points")
                                                    .Where(o => o.OfficeID == _OfficeID).OrderBy(o => o.VisitDate).ToList();
                }
                else
                {
                    // A record is returned if the latest of its own, its patient's or its
                    // attending provider's revision date is after RevisionDate. A change to the
                    // patient alone is therefore enough to return it.
                    efVisitAudit = Context.VisitAuditPrep.Include("NoteMacros1").Include("Documents")
                                                     .Include("Documents.Pages")
                                                     .Include("Documents.Pages.Images")
                                                     .Include("Documents.Pages.Points")
                                                    .Where(o => o.OfficeID == _OfficeID && RevisionDate < new DateTime?[] { o.RevisionDate, o.Patients.RevisionDate, o.ProvidersAttending.RevisionDate }.Max()).OrderBy(o => o.VisitDate).ToList();
                }
                int i = 0;
                services = new clsVisitAuditPrepData[efVisitAudit.Count()];
                foreach (VisitAuditPrepOService ef in efVisitAudit)
                {
                    services[i] = (clsVisitAuditPrepData)ef;
                    i++;
                }
            }
            return services.AsEnumerable();
        }
    }
}
