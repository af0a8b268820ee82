/*
 * Contract for a named, archivable note macro in an office, with an optional type and point value,
 * its text contents, revision tracking and links to visits.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iNoteMacros
    {
        string NoteMacroID { get; set; }
        string OfficeID { get; set; }
        int? MacroTypeID { get; set; }
        string MacroName { get; set; }
        string MacroContents { get; set; }
        int? MacroPointValue { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        bool Archive { get; set; }
        object Offices { get; set; }
        object VisitMaster { get; set; }
    }
}
