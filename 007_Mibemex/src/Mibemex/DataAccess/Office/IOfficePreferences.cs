/*
 * Contract for one named preference stored as a string value, with a description, display name and
 * revision tracking.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iOfficePreferences
    {
        string PreferenceName { get; set; }

        string PreferenceValue { get; set; }

        string Description { get; set; }

        string DisplayName { get; set; }

        int Revision { get; set; }

        DateTime? RevisionDate { get; set; }

    }
}
