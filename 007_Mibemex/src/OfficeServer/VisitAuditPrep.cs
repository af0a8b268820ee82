/*
 * Stores one prepared visit record that is awaiting audit. It holds patient and provider IDs,
 * visit date, fee schedule, payor, notes, and procedure, modifier, diagnosis and note-macro data
 * as binary blobs, plus an audited document ID. Navigation properties to documents, fee schedules,
 * offices, patients, payors, both provider kinds and the user sit beside the plain ID fields.
 * Seven of these, plus NoteMacros1, are exposed to the interface as object and cast back on set.
 * OfficeID is the only column marked required.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    /// <summary>
    /// The table name is fixed so that Entity Framework's pluralizing convention does not change
    /// it.
    /// </summary>
    [Table("VisitAuditPrep")]
    public class VisitAuditPrep : iVisitAuditPrep
    {
        /// <summary>
        /// This is the key by convention, since its name is the class name plus ID, and it is
        /// capped at 50 characters.
        /// </summary>
        [StringLength(50)]
        public string VisitAuditPrepID { get; set; }

        /// <summary>
        /// PatientID and AttendingProviderID allow 255 characters, while the other ID columns here
        /// allow 50.
        /// </summary>
        [StringLength(255)]
        public string PatientID { get; set; }

        [StringLength(255)]
        public string AttendingProviderID { get; set; }

        [StringLength(50)]
        public string RequestingProviderID { get; set; }

        [StringLength(50)]
        public string UserID { get; set; }

        public DateTime? VisitDate { get; set; }

        [StringLength(50)]
        public string FeeScheduleID { get; set; }

        [StringLength(50)]
        public string PayorID { get; set; }

        public string Notes { get; set; }

        [Required]
        [StringLength(50)]
        public string OfficeID { get; set; }

        [StringLength(50)]
        public string PatientStatus { get; set; }

        public bool? RVUFacility { get; set; }

        /// <summary>
        /// The four image columns hold serialized bytes whose format this class does not define.
        /// </summary>
        [Column(TypeName = "image")]
        public byte[] Procedures { get; set; }

        [Column(TypeName = "image")]
        public byte[] Modifiers { get; set; }

        [Column(TypeName = "image")]
        public byte[] Diagnosis { get; set; }

        [Column(TypeName = "image")]
        public byte[] NoteMacros { get; set; }

        [StringLength(50)]
        public string AuditedDocumentID { get; set; }

        public DateTime? RevisionDate { get; set; }

        public int Revision { get; set; }

        /// <summary>
        /// Holds up to 85 bytes in a variable-length binary column, and longer arrays fail
        /// validation.
        /// </summary>
        [MaxLength(85)]
        [Column(TypeName = "varbinary")]
        public byte[] ADUserSID { get; set; }

        public virtual Documents Documents { get; set; }

        public virtual FeeSchedules FeeSchedules { get; set; }

        public virtual Offices Offices { get; set; }

        public virtual Patients Patients { get; set; }

        public virtual Payors Payors { get; set; }

        public virtual ProvidersAttending ProvidersAttending { get; set; }

        public virtual ProvidersRequesting ProvidersRequesting { get; set; }

        public virtual Users Users { get; set; }

        /// <summary>
        /// A value of the wrong entity type throws InvalidCastException in these setters, while
        /// null is stored as is.
        /// </summary>
        object iVisitAuditPrep.Documents { get => Documents; set => Documents = (Documents)value; }
        object iVisitAuditPrep.FeeSchedules { get => FeeSchedules; set => FeeSchedules = (FeeSchedules)value; }
        object iVisitAuditPrep.Offices { get => Offices; set => Offices = (Offices)value; }
        object iVisitAuditPrep.Patients { get => Patients; set => Patients = (Patients)value; }
        object iVisitAuditPrep.Payors { get => Payors; set => Payors = (Payors)value; }
        object iVisitAuditPrep.ProvidersAttending { get => ProvidersAttending; set => ProvidersAttending = (ProvidersAttending)value; }
        object iVisitAuditPrep.ProvidersRequesting { get => ProvidersRequesting; set => ProvidersRequesting = (ProvidersRequesting)value; }
        /// <summary>
        /// This cast expects ICollection&lt;NoteMacros&gt;. A HashSet or List of NoteMacros passes.
        /// </summary>
        object iVisitAuditPrep.NoteMacros1 { get => NoteMacros1; set => NoteMacros1 = (ICollection<NoteMacros>)value; }

        public VisitAuditPrep()
        {
            // The collection is called NoteMacros1 because NoteMacros is already the byte-array
            // property. It starts as an empty set so rows can be added straight away.
            NoteMacros1 = new HashSet<NoteMacros>();
        }

        public virtual ICollection<NoteMacros> NoteMacros1 { get; set; }
    }
}
