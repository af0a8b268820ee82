/*
 * Contract for an office record: name, address and contact fields, nullable visibility, an RVU
 * facility flag, revision tracking, and links to many kinds of office-scoped records.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iOffices
    {
        string OfficeID { get; set; }
        string Name { get; set; }
        string Address { get; set; }
        string City { get; set; }
        string State { get; set; }
        string Zip { get; set; }
        string Phone { get; set; }
        string Fax { get; set; }
        bool? Visible { get; set; }
        bool RVUFacility { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }

        object BilledFrequency { get; set; }
        object Documents { get; set; }
        object FeeSchedules { get; set; }
        object Modifiers { get; set; }
        object NoteMacros { get; set; }
        object Patients { get; set; }
        object Payors { get; set; }
        /// <summary>
        /// Unlike the other links, point preferences are strongly typed, and iPointPreferences
        /// refers back through its Offices member typed as iOffices.
        /// </summary>
        iPointPreferences PointPreferences { get; set; }
        object ProvidersAttending { get; set; }
        object ProvidersRequesting { get; set; }
        object ReportOptions { get; set; }
        object Residents { get; set; }
        object RiskElements { get; set; }
        object Specialties { get; set; }
        object UserOffices { get; set; }
        object VisitAuditPrep { get; set; }
        object VisitMaster { get; set; }
    }
}
