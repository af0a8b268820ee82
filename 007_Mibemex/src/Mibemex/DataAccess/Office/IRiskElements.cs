/*
 * Contract for an office's risk element: integer category and level IDs, a description, a nullable
 * archive flag and revision tracking.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iRiskElements
    {
        string RiskElementID { get; set; }
        string OfficeID { get; set; }
        int RiskCategoryID { get; set; }
        int RiskLevelID { get; set; }
        string RiskDescription { get; set; }
        bool? Archive { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        object Offices { get; set; }
    }
}
