/*
 * Contract for an office's archivable resident record with first and last names, revision
 * tracking, and links to the office and visits.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iResidents
    {
        string ResidentID { get; set; }
        string OfficeID { get; set; }
        string LastName { get; set; }
        string FirstName { get; set; }
        bool Archive { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        object Offices { get; set; }
        object VisitMaster { get; set; }
    }
}
