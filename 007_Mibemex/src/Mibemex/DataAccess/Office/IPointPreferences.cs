/*
 * Contract for an office department's point preferences: nullable integers for five negative and
 * five positive variance levels, a wrong-category value, diagnosis and procedure errors with
 * per-item flags, three further integers, and a percentages XML string.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iPointPreferences
    {
        string DepartmentID { get; set; }
        string OfficeID { get; set; }
        /// <summary>
        /// Each variance level is its own numbered property, so adding a level changes the
        /// contract.
        /// </summary>
        int? VarianceNegative1 { get; set; }
        int? VarianceNegative2 { get; set; }
        int? VarianceNegative3 { get; set; }
        int? VarianceNegative4 { get; set; }
        int? VarianceNegative5 { get; set; }
        int? VariancePositive1 { get; set; }
        int? VariancePositive2 { get; set; }
        int? VariancePositive3 { get; set; }
        int? VariancePositive4 { get; set; }
        int? VariancePositive5 { get; set; }
        int? VarianceWrongCategory { get; set; }
        int? DiagnosisError { get; set; }
        bool? IndividualDiagnosis { get; set; }
        int? ProcedureError { get; set; }
        bool? IndividualProcedure { get; set; }
        int? IT { get; set; }
        int? TP { get; set; }
        int? DC { get; set; }
        string PercentagesXML { get; set; }
        iOffices Offices { get; set; }
    }
}
