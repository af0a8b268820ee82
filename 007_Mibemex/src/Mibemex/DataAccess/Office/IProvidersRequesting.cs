/*
 * Contract for a requesting provider: office, name and specialty fields, physician-assistant and
 * archive flags, revision tracking, and links to office, specialty and visit records. It lacks the
 * fee schedule and payor fields of iAttendingProvider.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iProvidersRequesting
    {
        string ProviderID { get; set; }
        string OfficeID { get; set; }
        string FirstName { get; set; }
        string LastName { get; set; }
        string SpecialtyID { get; set; }
        bool PhysicianAssistant { get; set; }
        bool Archive { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        object Offices { get; set; }
        object Specialties { get; set; }
        object VisitAuditPrep { get; set; }
        object VisitMaster { get; set; }
    }
}
