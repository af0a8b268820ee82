/*
 * Defines a shared contract for records that carry a code, a description, begin and end dates, a
 * version and first-display variants of code and description, so implementing types can be handled
 * through one interface.
 */
using System;

namespace Mibemex.DataAccess.Provided
{
    public interface iDiagnosisAndProcedures
    {
        string Code { get; set; }
        string Description { get; set; }

        DateTime BeginDate { get; set; }

        DateTime EndDate { get; set; }

        int Version { get; set; }
        string CodeFirstDisplay { get; set; }
        string DescriptionFirstDisplay { get; set; }
    }
}
