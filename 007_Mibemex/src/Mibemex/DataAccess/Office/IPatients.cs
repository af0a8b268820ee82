/*
 * Contract for an office's patient record with name, birth date and gender stored as strings,
 * revision tracking, and links to visit records.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iPatients
    {

        string PatientID { get; set; }
        string OfficeID { get; set; }
        string LastName { get; set; }
        string FirstName { get; set; }
        string DOB { get; set; }
        string Gender { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        object Offices { get; set; }
        object VisitAuditPrep { get; set; }
        object VisitMaster { get; set; }
    }
}
