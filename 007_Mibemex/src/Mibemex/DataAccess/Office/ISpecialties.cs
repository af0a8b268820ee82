/*
 * Contract for an office's specialty with a name and a number string, revision tracking, and links
 * to attending and requesting providers.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iSpecialties
    {
        string SpecialtyID { get; set; }
        string OfficeID { get; set; }
        string Specialty { get; set; }
        string SpecialtyNumber { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        object Offices { get; set; }
        object ProvidersAttending { get; set; }
        object ProvidersRequesting { get; set; }
    }
}
