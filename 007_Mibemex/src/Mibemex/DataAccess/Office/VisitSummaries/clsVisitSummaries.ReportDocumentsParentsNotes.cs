/*
 * Three private queries read visits from the office entity model and turn the results into
 * string-keyed lookups: audited document ID to document name, child visit ID to parent visit ID,
 * and visit ID to its note macros. Each query uses the same filter: the office list, the Deleted
 * and Archived flags, and a date window on either VisitDate or AuditDate, chosen by isVisitDate.
 * Each query opens its own context through GetEntity(true) and disposes it before returning, so
 * the three calls share no state and can run in any order. ClearData only resets the
 * dtVisitSummaries field.
 */
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Transactions;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        #region Private Methods

        /// <summary>
        /// Returns the distinct audited documents behind the matching visits. Because of the inner
        /// join, visits whose AuditedDocumentID matches no Documents row add nothing.
        /// </summary>
        private Dictionary<string, string> GetReportDocumentNames(clsOffice cls_Office
            , IEnumerable<string> OfficeIDs, bool Deleted, bool Archived, bool isVisitDate, DateTime StartDate, DateTime EndDate)
        {
            // Suppress runs these reads outside any ambient transaction the caller has open, so
            // they neither join nor depend on that transaction's outcome.
            using (TransactionScope ReportDocumentNamesTS = new TransactionScope(TransactionScopeOption.Suppress))
            {
                using (efOffice OfficeEntity = cls_Office.GetEntity(true))
                {
                    // Both branches are identical except for the date column: true filters on
                    // VisitDate and false filters on AuditDate. The window includes StartDate and
                    // excludes EndDate, so a visit stamped exactly at EndDate is left out.
                    if (isVisitDate)
                    {
                        // When Deleted is true, the Archive flag is ignored. When Deleted is
                        // false, Archive must equal Archived, so Deleted=false, Archived=true
                        // yields only live archived visits. Distinct collapses many visits sharing
                        // one document into a single pair, and ToList runs the query before
                        // ToDictionary builds the map in memory.
                        Dictionary<string, string> ReportDocumentNamesDictionary = OfficeEntity.VisitMaster
                        .Join(OfficeEntity.Documents,
                        v => v.AuditedDocumentID,
                        o => o.DocumentID,
                        (v, o) => new
                        {
                            v = v,
                            o = o
                        })
                        .Where(h => h.v.Deleted == Deleted && ((h.v.Deleted == true) || (h.v.Archive == Archived)) && h.v.VisitDate >= StartDate && h.v.VisitDate < EndDate && OfficeIDs.Contains(h.v.OfficeID))
                        .Select(h => new
                        {
                            DocumentID = h.o.DocumentID,
                            DocumentName = h.o.DocumentName
                        })
                        .Distinct()
                        .ToList()
                        .ToDictionary(o => o.DocumentID, o => o.DocumentName);

                        ReportDocumentNamesTS.Complete();

                        return ReportDocumentNamesDictionary;
                    }
                    else
                    {
                        Dictionary<string, string> ReportDocumentNamesDictionary = OfficeEntity.VisitMaster
                        .Join(OfficeEntity.Documents,
                        v => v.AuditedDocumentID,
                        o => o.DocumentID,
                        (v, o) => new
                        {
                            v = v,
                            o = o
                        })
                        .Where(h => h.v.Deleted == Deleted && ((h.v.Deleted == true) || (h.v.Archive == Archived)) && h.v.AuditDate >= StartDate && h.v.AuditDate < EndDate && OfficeIDs.Contains(h.v.OfficeID))
                        .Select(h => new
                        {
                            DocumentID = h.o.DocumentID,
                            DocumentName = h.o.DocumentName
                        })
                        .Distinct()
                        .ToList()
                        .ToDictionary(o => o.DocumentID, o => o.DocumentName);

                        ReportDocumentNamesTS.Complete();

                        return ReportDocumentNamesDictionary;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a map from each child visit to the visit whose ChildVisitID points at it. The
        /// self-join pairs parent v with child c.
        /// </summary>
        private Dictionary<string, string> GetReportParents(clsOffice cls_Office
            , IEnumerable<string> OfficeIDs, bool Deleted, bool Archived, bool isVisitDate, DateTime StartDate, DateTime EndDate)
        {
            using (TransactionScope ReportParentsMapTS = new TransactionScope(TransactionScopeOption.Suppress))
            {
                using (efOffice OfficeEntity = cls_Office.GetEntity(true))
                {
                    if (isVisitDate)
                    {
                        // Both parent and child must pass the deleted and archive rule, but only
                        // the parent's OfficeID is checked against OfficeIDs. A pair is kept when
                        // either visit's date falls inside the window, so a parent outside the
                        // range still appears if its child is inside.
                        var ReportParents = OfficeEntity.VisitMaster
                        .Join(OfficeEntity.VisitMaster,
                        v => v.ChildVisitID,
                        c => c.VisitID,
                        (v, c) => new
                        {
                            v = v,
                            c = c
                        })
                        .Where(h => h.v.Deleted == Deleted && ((h.v.Deleted == true) || (h.v.Archive == Archived)) && OfficeIDs.Contains(h.v.OfficeID)
                    && h.c.Deleted == Deleted && ((h.c.Deleted == true) || (h.c.Archive == Archived)) && ((h.v.VisitDate >= StartDate && h.v.VisitDate < EndDate) || (h.c.VisitDate >= StartDate && h.c.VisitDate < EndDate)))
                        .Select(h => new
                        {
                            ParentID = h.v.VisitID,
                            ChildID = h.c.VisitID
                        })
                        .Distinct()
                        .ToList();

                        // The query is already materialized by ToList, so completing the scope
                        // here does not affect the in-memory dictionary build that follows.
                        ReportParentsMapTS.Complete();

                        Dictionary<string, string> ReportParentsMap = new Dictionary<string, string>();
                        // The indexer overwrites instead of throwing. If two parents name the same
                        // child, for example rows (P1,C1) and (P2,C1), the later row wins and C1
                        // maps to P2.
                        foreach (var map in ReportParents)
                        {
                            ReportParentsMap[map.ChildID] = map.ParentID;
                        }

                        return ReportParentsMap;
                    }
                    else
                    {
                        // Same parent and child match as the branch above, but on AuditDate. A
                        // pair qualifies when either side's audit date is in the window.
                        var ReportParents = OfficeEntity.VisitMaster
                        .Join(OfficeEntity.VisitMaster,
                        v => v.ChildVisitID,
                        c => c.VisitID,
                        (v, c) => new
                        {
                            v = v,
                            c = c
                        })
                        .Where(h => h.v.Deleted == Deleted && ((h.v.Deleted == true) || (h.v.Archive == Archived)) && OfficeIDs.Contains(h.v.OfficeID)
                    && h.c.Deleted == Deleted && ((h.c.Deleted == true) || (h.c.Archive == Archived)) && ((h.v.AuditDate >= StartDate && h.v.AuditDate < EndDate) || (h.c.AuditDate >= StartDate && h.c.AuditDate < EndDate)))
                        .Select(h => new
                        {
                            ParentID = h.v.VisitID,
                            ChildID = h.c.VisitID
                        })
                        .Distinct()
                        .ToList();

                        ReportParentsMapTS.Complete();

                        Dictionary<string, string> ReportParentsMap = new Dictionary<string, string>();
                        foreach (var map in ReportParents)
                        {
                            ReportParentsMap[map.ChildID] = map.ParentID;
                        }

                        return ReportParentsMap;
                    }
                }
            }
        }

        /// <summary>
        /// Returns, for each visit that matches the filter, the list of NoteMacros entities reached
        /// through its navigation collection, keyed by VisitID.
        /// </summary>
        private Dictionary<string, List<OfficeServer.NoteMacros>> GetQueryNotes(clsOffice cls_Office
            , IEnumerable<string> OfficeIDs, bool Deleted, bool Archived, bool isVisitDate, DateTime StartDate, DateTime EndDate)
        {
            using (TransactionScope QueryNotesTS = new TransactionScope(TransactionScopeOption.Suppress))
            {
                using (efOffice OfficeEntity = cls_Office.GetEntity(true))
                {
                    if (isVisitDate)
                    {
                        // ToDictionary runs directly on the query. It fetches the projected visit
                        // and collection rows first, then copies each collection into a List in
                        // memory, after the context has already loaded them.
                        Dictionary<string, List<OfficeServer.NoteMacros>> QueryNotes = OfficeEntity.VisitMaster
                        .Where(v => v.Deleted == Deleted && ((v.Deleted == true) || (v.Archive == Archived)) && (v.VisitDate >= StartDate && v.VisitDate < EndDate) && OfficeIDs.Contains(v.OfficeID))
                        .Select(v => new
                        {
                            VisitID = v.VisitID,
                            NoteMacros = v.NoteMacros
                        })
                        .ToDictionary(v => v.VisitID, v => v.NoteMacros.ToList());

                        QueryNotesTS.Complete();

                        return QueryNotes;
                    }
                    else
                    {
                        // Audit-date variant of the same lookup, with the window again inclusive
                        // of StartDate and exclusive of EndDate.
                        Dictionary<string, List<OfficeServer.NoteMacros>> QueryNotes = OfficeEntity.VisitMaster
                        .Where(v => v.Deleted == Deleted && ((v.Deleted == true) || (v.Archive == Archived)) && (v.AuditDate >= StartDate && v.AuditDate < EndDate) && OfficeIDs.Contains(v.OfficeID))
                        .Select(v => new
                        {
                            VisitID = v.VisitID,
                            NoteMacros = v.NoteMacros
                        })
                        .ToDictionary(v => v.VisitID, v => v.NoteMacros.ToList());

                        QueryNotesTS.Complete();

                        return QueryNotes;
                    }
                }
            }
        }

        #endregion

        #region Public Methods

        #region Refresh

        /// <summary>
        /// Sets dtVisitSummaries to null so that any data this class held from an earlier load is
        /// no longer referenced.
        /// </summary>
        public void ClearData()
        {
            dtVisitSummaries = null;
        }

        #endregion

        #endregion
    }
}
