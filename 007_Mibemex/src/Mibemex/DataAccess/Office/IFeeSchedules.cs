/*
 * Contract for a named, archivable fee schedule owned by an office, with a revision number, an
 * optional date, and object-typed links to its fee data, payors, providers and visits.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iFeeSchedules
    {
        string FeeScheduleID { get; set; }
        string OfficeID { get; set; }
        string FeeScheduleName { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        bool Archive { get; set; }
        object FeeScheduleData { get; set; }
        object Offices { get; set; }
        object Payors { get; set; }
        object ProvidersAttending { get; set; }
        object VisitAuditPrep { get; set; }
        object VisitFinal { get; set; }
    }
}
