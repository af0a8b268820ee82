/*
 * Holds one office's point and variance settings. OfficeID is the sole key, so there is at most
 * one row per office, which fits the single PointPreferences reference on Offices. The explicit
 * iPointPreferences.Offices member is typed as iOffices and casts to the concrete Offices on
 * assignment, throwing InvalidCastException for any other implementation.
 */
using System;

namespace OfficeServerSqlite
{
    public class PointPreferences : Mibemex.DataAccess.Office.iPointPreferences
    {
        global::Mibemex.DataAccess.Office.iOffices global::Mibemex.DataAccess.Office.iPointPreferences.Offices { get => Offices; set => Offices = (Offices)value; }

        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string DepartmentID { get; set; }
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        /// <summary>
        /// Every numeric setting here is a nullable int, so an unset value is null rather than
        /// zero. No range, and no ordering between the negative and positive variants, is enforced
        /// in this class.
        /// </summary>
        public Nullable<int> VarianceNegative1 { get; set; }
        public Nullable<int> VarianceNegative2 { get; set; }
        public Nullable<int> VarianceNegative3 { get; set; }
        public Nullable<int> VarianceNegative4 { get; set; }
        public Nullable<int> VarianceNegative5 { get; set; }
        public Nullable<int> VariancePositive1 { get; set; }
        public Nullable<int> VariancePositive2 { get; set; }
        public Nullable<int> VariancePositive3 { get; set; }
        public Nullable<int> VariancePositive4 { get; set; }
        public Nullable<int> VariancePositive5 { get; set; }
        public Nullable<int> VarianceWrongCategory { get; set; }
        public Nullable<int> DiagnosisError { get; set; }
        public Nullable<bool> IndividualDiagnosis { get; set; }
        public Nullable<int> ProcedureError { get; set; }
        public Nullable<bool> IndividualProcedure { get; set; }
        public Nullable<int> IT { get; set; }
        public Nullable<int> TP { get; set; }
        public Nullable<int> DC { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string PercentagesXML { get; set; }

        public virtual Offices Offices { get; set; }
    }
}
