/*
 * Saved report filter settings for an office and a user. They hold string filters such as Status,
 * Variance, Specialty and Reviewer, plus nullable flags such as HistoryLevel and ReviewerDx.
 * Explicit iReportOptions members cast assigned values to Offices or OfficeServerSqlite.Users, and
 * any other type throws InvalidCastException. No constructor runs any setup, so both navigation
 * references start null.
 */
using System;

namespace OfficeServerSqlite
{
    public class ReportOptions : global::Mibemex.DataAccess.Office.iReportOptions
    {
        object global::Mibemex.DataAccess.Office.iReportOptions.Offices { get => Offices; set => Offices = (Offices)value; }
        object global::Mibemex.DataAccess.Office.iReportOptions.Users { get => Users; set => Users = (global::OfficeServerSqlite.Users)value; }

        /// <summary>
        /// OfficeID and UserID are not marked Required, so validation accepts a row with either one
        /// left null.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string UserID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string VisitSummaryXML { get; set; }
        /// <summary>
        /// Each flag is a nullable bool with three states. Code that reads them must handle null
        /// separately from false, for example by calling GetValueOrDefault().
        /// </summary>
        public Nullable<bool> HistoryLevel { get; set; }
        public Nullable<bool> ExamLevel { get; set; }
        public Nullable<bool> DecisionLevel { get; set; }
        public Nullable<bool> Notes { get; set; }
        public Nullable<bool> ProviderMod { get; set; }
        public Nullable<bool> ReviewerMod { get; set; }
        public Nullable<bool> ReviewerDx { get; set; }
        public Nullable<bool> ProviderDx { get; set; }
        public Nullable<bool> ProviderProcedure { get; set; }
        public Nullable<bool> ReviewerProcedure { get; set; }
        public Nullable<bool> ProviderProcedureModifiers { get; set; }
        public Nullable<bool> ReviewerProcedureModifiers { get; set; }
        /// <summary>
        /// ReportOptionsID and ReportOptionsName are optional strings, so validation accepts a row
        /// without either.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string ReportOptionsID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string ReportOptionsName { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Status { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Variance { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string BilledEM { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Specialty { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Service { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string SubService { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string NoteMacro { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Reviewer { get; set; }
        /// <summary>
        /// MaxLength(85) makes validation reject a byte array longer than 85 bytes. A null array
        /// passes.
        /// </summary>
        [System.ComponentModel.DataAnnotations.MaxLength(85)]
        public byte[] ADUserSID { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual Users Users { get; set; }

        /// <summary>
        /// Attending and Requesting are free-text strings with no navigation property behind them.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Attending { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Requesting { get; set; }
    }
}
