/*
 * Contract for a document record tied to a visit and office, with an optional parent document, a
 * secondary numeric ID, nullable visibility, revision tracking and object-typed links to its
 * pages.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iDocument
    {
        string DocumentID { get; set; }
        string DocumentParentID { get; set; }
        string DocumentName { get; set; }
        string VisitID { get; set; }
        bool? Visible { get; set; }
        string OfficeID { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        int DocumentSecondaryID { get; set; }
        object Pages { get; set; }
        object Offices { get; set; }
        object VisitAuditPrep { get; set; }
        object VisitMaster { get; set; }
    }
}
