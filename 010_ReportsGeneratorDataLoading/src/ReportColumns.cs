/*
 * Static lookup tables that translate between the three ways a report column is named: display
 * header text, a compact variable name such as "VisitDt", and a visit field name such as
 * "visitDate". Each method builds and returns a new dictionary on every call, so a caller can
 * change its copy without affecting other callers. GetHeaderVariables, GetColumnHeaderText and
 * GetHeaderWidths are all keyed by the same 42 variable names. GetColumnCosts is keyed by display
 * text instead, so a variable name has to be turned into header text before its point width can be
 * looked up there.
 */
using System.Collections.Generic;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Tables of report columns and the values they're represented by. This dictionary is created
    /// within ReportsTable and client code is referring.
    /// </summary>
    public static class ReportColumns
    {
        /// <summary>
        /// This returns the table of associations between column values and their width in points. No conversion to centimema
        /// is made at this point
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, int> GetColumnCosts()
        {
            // Keys are display strings and are matched exactly, since the default string comparer
            // is case-sensitive and ordinal. Some keys have spaces and periods ("Pat. ID",
            // "Split/Shared") and others have none ("ProviderRVU", "DiagnosisTotal"). Of the 44
            // entries, "Reviewer Mod" and "Provider Mod" have no counterpart among the variable
            // names of the other tables. A duplicate key in this initializer would make every call
            // throw ArgumentException, because the initializer calls Add.
            return new Dictionary<string, int>
                {
                    {"Pat. ID", 60},
                    {"Visit Dt.", 53},
                    {"Audit Dt.", 53},
                    {"Revision Dt.", 53},
                    {"Stat", 30},
                    {"Service Type", 130},
                    {"SubService Type", 162},
                    {"Payor", 110},
                    {"Fee Schedule", 110},
                    {"History", 100},
                    {"Exam", 100},
                    {"Decision", 70},
                    {"Reviewer Code", 53},
                    {"Reviewer Mod", 35},
                    {"DC", 25},
                    {"IT", 25},
                    {"TP", 25},
                    {"Provider Code", 53},
                    {"Provider Mod", 35},
                    {"Var", 24},
                    {"Diff", 42},
                    {"Patient", 150},
                    {"Provider", 150},
                    {"Reviewer", 150},
                    {"Original Reviewer", 150},
                    {"Resident", 150},
                    {"Specialty", 130},
                    {"Requester", 150},
                    {"DOB", 80},
                    {"ProviderRVU", 50},
                    {"UserRVU", 50},
                    {"DiagnosisTotal", 40},
                    {"DiagnosisAccurate", 43},
                    {"Modifier Total", 40},
                    {"Modifier Accurate", 43},
                    {"Office", 150},
                    {"Points", 40},
                    {"ProviderID", 60},
                    {"Additional Provider", 150},
                    {"Additional Provider ID", 60},
                    {"Split/Shared", 45},
                    {"Problem Level", 60},
                    {"Data Level", 60},
                    {"Risk Level", 60}
                };
        }


        /// <summary>
        /// This returns the match between the displayed column header names and the values they are represented by.
        /// </summary>
        public static Dictionary<string, string> GetHeaderVariables()
        {
            // The key is the compact variable name, and the value is the visit field it reads; the
            // two often differ in case only ("History" to "history"). Some values are spelled out
            // rather than copied from the key: "IT" maps to "incidentTo", "TP" to
            // "teachingPhysicianCode", and "SplitShared" to "SplitSharedCode". Values keep their
            // exact casing ("ReviewerCode", "DC") because lookups are case-sensitive. The key set
            // here must stay the same as in GetColumnHeaderText and GetHeaderWidths.
            return new Dictionary<string, string>
                {
                    {"PatID", "patientID" },
                    {"VisitDt", "visitDate" },
                    {"AuditDt", "auditDate" },
                    {"RevisionDt", "revisionDate" },
                    {"Stat", "status" },
                    {"ServiceType", "serviceType" },
                    {"SubServiceType", "subServiceType" },
                    {"History", "history" },
                    {"Exam", "exam" },
                    {"Decision", "decision" },
                    {"ReviewerCode", "ReviewerCode" },
                    {"DC", "DC" },
                    {"IT", "incidentTo" },
                    {"TP", "teachingPhysicianCode" },
                    {"ProviderCode", "ProviderCode" },
                    {"Var", "variance" },
                    {"Diff", "feeDifference" },
                    {"Patient", "patient" },
                    {"Provider", "provider" },
                    {"ProviderID", "providerID" },
                    {"Reviewer", "reviewer" },
                    {"OriginalReviewer", "OriginalReviewer" },
                    {"Resident", "resident" },
                    {"Specialty", "specialty" },
                    {"Requester", "requester" },
                    {"DOB", "dateOfBirth" },
                    {"ProviderRVU", "providerRVU" },
                    {"UserRVU", "userRVU" },
                    {"DiagnosisTotal", "diagnosisTotal" },
                    {"DiagnosisAccurate", "diagnosisAccurate" },
                    {"ModifierTotal", "modifiersTotal" },
                    {"ModifierAccurate", "modifiersAccurate" },
                    {"Office", "office" },
                    {"Payor", "payor" },
                    {"FeeSchedule", "feeSchedule" },
                    {"Points", "points" },
                    {"AdditionalProvider", "AdditionalProvider" },
                    {"AdditionalProviderID", "AdditionalProviderID" },
                    {"SplitShared", "SplitSharedCode" },
                    {"ProblemLevel", "ProblemLevel" },
                    {"DataLevel", "DataLevel" },
                    {"RiskLevel", "RiskLevel" }
                };
        }

        /// <summary>
        /// This generates the real headers from the variable names in the report_params.xml, or Report Preferences exported data.
        /// </summary>
        /// <returns>Dictionary pairing variable name with Header text</returns>
        public static Dictionary<string, string> GetColumnHeaderText( bool Abbreviated = true )
        {
            // The map is filled with Add calls rather than an initializer so that the Abbreviated
            // flag can choose between two sets of texts. Add throws on a repeated key. That means
            // a variable name may appear either in the shared block or in both branches, but never
            // in both places.
            var map = new Dictionary<string, string>();

            // These 25 columns have the same header text in both modes, because their full names
            // are already short enough.
            map.Add("PatID", "Patient ID");
            map.Add("ServiceType", "Service Type");
            map.Add("SubServiceType", "SubService Type");
            map.Add("History", "History");
            map.Add("Exam", "Exam");
            map.Add("Decision", "Decision");
            map.Add("DC", "DC");
            map.Add("Patient", "Patient");
            map.Add("Provider", "Provider");
            map.Add("ProviderID", "Provider ID");
            map.Add("Reviewer", "Reviewer");
            map.Add("OriginalReviewer", "Original Reviewer");
            map.Add("Resident", "Resident");
            map.Add("Specialty", "Specialty");
            map.Add("Requester", "Requester");
            map.Add("Office", "Office");
            map.Add("Payor", "Payor");
            map.Add("FeeSchedule", "Fee Schedule");
            map.Add("Points", "Points");
            map.Add("AdditionalProvider", "Additional Provider");
            map.Add("AdditionalProviderID", "Additional Provider ID");
            map.Add("SplitShared", "Split / Shared");
            map.Add("ProblemLevel", "Problem Level");
            map.Add("DataLevel", "Data Level");
            map.Add("RiskLevel", "Risk Level");

            // The default is abbreviated, so for the "VisitDt" key GetColumnHeaderText() gives
            // "Visit Dt." while GetColumnHeaderText(false) gives "Visit Date".
            if (Abbreviated )
            {
                // These are the abbreviated texts for the 17 columns whose text depends on the
                // mode. Some of them are spelled exactly like GetColumnCosts keys, such as "Visit
                // Dt.", "Stat" and "DOB". Others differ, such as "Rev Code", where the costs table
                // uses "Reviewer Code".
                map.Add("VisitDt", "Visit Dt.");
                map.Add("AuditDt", "Audit Dt.");
                map.Add("RevisionDt", "Revision Dt.");
                map.Add("Stat", "Stat");
                map.Add("ReviewerCode", "Rev Code");
                map.Add("IT", "IT");
                map.Add("TP", "TP");
                map.Add("ProviderCode", "Prov Code");
                map.Add("Var", "Var");
                map.Add("Diff", "Diff");
                map.Add("DOB", "DOB");
                map.Add("ProviderRVU", "ProvRVU");
                map.Add("UserRVU", "UserRVU");
                map.Add("DiagnosisTotal", "DX Total");
                map.Add("DiagnosisAccurate", "DX Accurate");
                map.Add("ModifierTotal", "Mod Total");
                map.Add("ModifierAccurate", "Mod Accurate");
            }
            else
            {
                // These are the full texts for the same 17 keys as the abbreviated branch. Adding
                // a key to only one branch would make the two modes return different key sets.
                map.Add("VisitDt", "Visit Date");
                map.Add("AuditDt", "Audit Date");
                map.Add("RevisionDt", "Revision Date");
                map.Add("Stat", "Status");
                map.Add("ReviewerCode", "Reviewer Code");
                map.Add("IT", "Incident To");
                map.Add("TP", "Teaching Physican");
                map.Add("ProviderCode", "Provider Code");
                map.Add("Var", "Variance");
                map.Add("Diff", "Difference");
                map.Add("DOB", "Date Of Birth");
                map.Add("ProviderRVU", "Provider RVU");
                map.Add("UserRVU", "User RVU");
                map.Add("DiagnosisTotal", "Diagnosis Total");
                map.Add("DiagnosisAccurate", "Diagnosis Accurate");
                map.Add("ModifierTotal", "Modifier Total");
                map.Add("ModifierAccurate", "Modifier Accurate");
            }
            // Either way the map holds 42 entries, one for each key in GetHeaderVariables.
            return map;
        }

        /// <summary>
        /// This allows mapping from the variable names in the report_params.xml, or Report Preferences exported data, widths
        /// </summary>
        /// <returns>Dictionary pairing the variable name to width</returns>
        public static Dictionary<string, float> GetHeaderWidths()
        {
            // These are float widths keyed by variable name, on a different scale from the integer
            // widths in GetColumnCosts. They are not those widths divided by one fixed factor:
            // "Pat. ID" gives 60 / 7.45 ≈ 8.05, while "Visit Dt." gives 53 / 5.45 ≈ 9.72. Changing
            // one table therefore does not update the other.
            return new Dictionary<string, float>
                {
                    { "PatID", 7.45f },
                    { "VisitDt", 5.45f },
                    { "AuditDt", 5.45f },
                    { "RevisionDt", 5.45f },
                    { "Stat", 3.12f },
                    { "ServiceType", 13.73f },
                    { "SubServiceType", 17.11f },
                    { "History", 8.4f },
                    { "Exam", 10.53f },
                    { "Decision", 7.39f },
                    { "ReviewerCode", 5.6f },
                    { "DC", 2.32f },
                    { "IT", 2.32f },
                    { "TP", 2.32f },
                    { "ProviderCode", 5.6f },
                    { "Var", 2.53f },
                    { "Diff", 4.44f },
                    { "Patient", 15.74f },
                    { "ProviderID", 7.45f},
                    { "Provider", 15.74f },
                    { "Reviewer", 15.74f },
                    { "OriginalReviewer", 15.74f },
                    { "Resident", 15.74f },
                    { "Specialty", 13.73f },
                    { "Requester", 15.84f },
                    { "DOB", 8.45f },
                    { "ProviderRVU", 5.28f },
                    { "UserRVU", 5.28f },
                    { "DiagnosisTotal", 4.22f },
                    { "DiagnosisAccurate", 4.57f },
                    { "ModifierTotal", 4.22f },
                    { "ModifierAccurate", 4.57f },
                    { "Office", 15.74f },
                    { "Payor", 13.27f},  
                    { "FeeSchedule", 13.44f },
                    { "Points", 3.5f},
                    { "AdditionalProvider", 15.74f },
                    { "AdditionalProviderID", 7.45f },
                    { "SplitShared", 4.76f },
                    { "ProblemLevel", 7.45f },
                    { "DataLevel", 7.45f },
                    { "RiskLevel", 7.45f }
                };
        }  
    }
}
