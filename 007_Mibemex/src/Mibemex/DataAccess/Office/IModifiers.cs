/*
 * Contract for an office-scoped modifier code with a description, its own ID and revision
 * tracking.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iModifiers
    {
        string Modifier { get; set; }
        string OfficeID { get; set; }
        string Description { get; set; }
        string ModifierID { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        object Offices { get; set; }
    }
}
