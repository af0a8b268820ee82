/*
 * Contract for an office's payor with a name and default fee schedule ID, revision tracking, and
 * links to fee schedules, providers and visits.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iPayors
    {
        string PayorID { get; set; }
        string OfficeID { get; set; }
        string PayorName { get; set; }
        string DefaultFeeScheduleID { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        object FeeSchedules { get; set; }
        object Offices { get; set; }
        object ProvidersAttending { get; set; }
        object VisitAuditPrep { get; set; }
        object VisitMaster { get; set; }
    }
}
