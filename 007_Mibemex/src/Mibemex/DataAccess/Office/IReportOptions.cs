/*
 * Contract for a named report configuration per office and user, with nullable flags for history,
 * exam and decision levels, notes, and provider and reviewer modifiers, diagnoses and procedures,
 * plus string criteria and a visit summary XML.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iReportOptions
    {
        string OfficeID { get; set; }
        string UserID { get; set; }
        string VisitSummaryXML { get; set; }
        bool? HistoryLevel { get; set; }

        bool? ExamLevel { get; set; }

        bool? DecisionLevel { get; set; }

        bool? Notes { get; set; }

        bool? ProviderMod { get; set; }

        bool? ReviewerMod { get; set; }

        bool? ReviewerDx { get; set; }

        bool? ProviderDx { get; set; }

        bool? ProviderProcedure { get; set; }

        bool? ReviewerProcedure { get; set; }

        bool? ProviderProcedureModifiers { get; set; }

        bool? ReviewerProcedureModifiers { get; set; }

        string ReportOptionsID { get; set; }

        string ReportOptionsName { get; set; }

        string Status { get; set; }

        string Variance { get; set; }

        string BilledEM { get; set; }

        string Attending { get; set; }

        string Requesting { get; set; }

        string Specialty { get; set; }

        string Service { get; set; }

        string SubService { get; set; }

        string NoteMacro { get; set; }

        string Reviewer { get; set; }

        /// <summary>
        /// A user is identified here both by the string UserID and by this SID byte array.
        /// </summary>
        byte[] ADUserSID { get; set; }

        object Offices { get; set; }
        object Users { get; set; }
    }
}
