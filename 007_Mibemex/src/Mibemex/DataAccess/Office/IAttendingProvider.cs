/*
 * Property contract for an attending provider record: identifying and name fields, links to
 * office, specialty, fee schedule and payor by ID, flags, and a revision counter with an optional
 * date.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iAttendingProvider
    {
        string ProviderID { get; set; }
        string OfficeID { get; set; }
        string LastName { get; set; }
        string FirstName { get; set; }
        string SpecialtyID { get; set; }

        int? ExamTypeID { get; set; }

        string FeeScheduleID { get; set; }
        string PayorID { get; set; }
        string Notes { get; set; }
        bool PhysicianAssistant { get; set; }
        bool Archive { get; set; }
        DateTime? ReauditDate { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        /// <summary>
        /// Related records are typed as object, so implementers choose the concrete collection or
        /// entity type.
        /// </summary>
        object BilledFrequency { get; set; }
        object FeeSchedules { get; set; }
        object Offices { get; set; }
        object Payors { get; set; }
        object Specialties { get; set; }
        object VisitAuditPrep { get; set; }
        object VisitMaster { get; set; }
        object VisitMasterAdditional { get; set; }
    }
}
