/*
 * Stores a saved set of report choices for an office and user. It holds nullable flags named for
 * levels, notes, modifiers, diagnoses and procedures, and text fields for status, variance, billed
 * E/M, specialty, service, note macro and reviewer. It also has an XML column each for attending
 * and requesting, and an optional binary SID. Navigation properties link the options to Offices
 * and Users, and the explicit iReportOptions members expose those as objects, casting on
 * assignment.
 */
using Mibemex.DataAccess.Office;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    public class ReportOptions : iReportOptions
    {
        [StringLength(50)]
        public string OfficeID { get; set; }
        [StringLength(50)]
        public string UserID { get; set; }
        public string VisitSummaryXML { get; set; }
        /// <summary>
        /// Each flag is nullable, so null is kept apart from false, and a new instance starts with
        /// every flag null.
        /// </summary>
        public bool? HistoryLevel { get; set; }
        public bool? ExamLevel { get; set; }
        public bool? DecisionLevel { get; set; }
        public bool? Notes { get; set; }
        public bool? ProviderMod { get; set; }
        public bool? ReviewerMod { get; set; }
        public bool? ReviewerDx { get; set; }
        public bool? ProviderDx { get; set; }
        public bool? ProviderProcedure { get; set; }
        public bool? ReviewerProcedure { get; set; }
        public bool? ProviderProcedureModifiers { get; set; }
        public bool? ReviewerProcedureModifiers { get; set; }
        [StringLength(50)]
        public string ReportOptionsID { get; set; }
        [StringLength(75)]
        public string ReportOptionsName { get; set; }
        [StringLength(50)]
        public string Status { get; set; }
        [StringLength(50)]
        public string Variance { get; set; }
        [StringLength(50)]
        public string BilledEM { get; set; }
        [StringLength(255)]
        public string Specialty { get; set; }
        [StringLength(250)]
        public string Service { get; set; }
        [StringLength(50)]
        public string SubService { get; set; }
        [StringLength(100)]
        public string NoteMacro { get; set; }
        [StringLength(256)]
        public string Reviewer { get; set; }
        /// <summary>
        /// MaxLength caps the byte array at 85 bytes, and the column is typed varbinary.
        /// </summary>
        [MaxLength(85)]
        [Column(TypeName = "varbinary")]
        public byte[] ADUserSID { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual Users Users { get; set; }

        /// <summary>
        /// Column TypeName "xml" maps Attending and Requesting to database xml columns, while the
        /// properties stay plain strings.
        /// </summary>
        [Column(TypeName = "xml")]
        public string Attending { get; set; }
        [Column(TypeName = "xml")]
        public string Requesting { get; set; }

        object iReportOptions.Offices { get => Offices; set => Offices = (Offices)value; }
        object iReportOptions.Users { get => Users; set => Users = (Users)value; }
    }
}
