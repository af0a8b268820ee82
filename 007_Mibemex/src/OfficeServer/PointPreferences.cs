/*
 * Holds one office's point settings, keyed by OfficeID so each office has at most one row,
 * matching the single PointPreferences property on Offices. The values are nullable integers and
 * flags, where null is distinct from zero or false, plus a PercentagesXML string.
 */
using Mibemex.DataAccess.Office;
using System.ComponentModel.DataAnnotations;

namespace OfficeServer
{
    public class PointPreferences : iPointPreferences
    {
        [StringLength(50)]
        public string DepartmentID { get; set; }
        [Key]
        [StringLength(50)]
        public string OfficeID { get; set; }
        public int? VarianceNegative1 { get; set; }
        public int? VarianceNegative2 { get; set; }
        public int? VarianceNegative3 { get; set; }
        public int? VarianceNegative4 { get; set; }
        public int? VarianceNegative5 { get; set; }
        public int? VariancePositive1 { get; set; }
        public int? VariancePositive2 { get; set; }
        public int? VariancePositive3 { get; set; }
        public int? VariancePositive4 { get; set; }
        public int? VariancePositive5 { get; set; }
        public int? VarianceWrongCategory { get; set; }
        public int? DiagnosisError { get; set; }
        public bool? IndividualDiagnosis { get; set; }
        public int? ProcedureError { get; set; }
        public bool? IndividualProcedure { get; set; }
        public int? IT { get; set; }
        public int? TP { get; set; }
        public int? DC { get; set; }
        public string PercentagesXML { get; set; }

        public virtual Offices Offices { get; set; }

        /// <summary>
        /// Unlike the object-typed members elsewhere, this one is typed iOffices. Its setter casts
        /// to Offices, so another iOffices implementation throws InvalidCastException, and null
        /// clears the link.
        /// </summary>
        iOffices iPointPreferences.Offices { get => Offices; set => Offices = (Offices)value; }
    }
}
