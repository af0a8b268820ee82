/*
 * Stores one visit prepared for audit. It holds the ids of the patient, providers, user, fee
 * schedule, payor, office and audited document, along with notes and byte-array payloads for
 * procedures, modifiers, diagnoses and note macros. It has a navigation to each related row. The
 * explicit iVisitAuditPrep members return those navigations as object and cast assigned values
 * back. An object of the wrong type throws InvalidCastException, while null clears the link. The
 * Table attribute fixes the table name.
 */
namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    [Table("VisitAuditPrep")]
    public class VisitAuditPrep : iVisitAuditPrep
    {
        object iVisitAuditPrep.Documents
        {
            get
            {
                return this.Documents;
            }
            set
            {
                this.Documents = (Documents)value;
            }
        }

        object iVisitAuditPrep.FeeSchedules
        {
            get
            {
                return this.FeeSchedules;
            }
            set
            {
                this.FeeSchedules = (FeeSchedules)value;
            }
        }

        object iVisitAuditPrep.Offices
        {
            get
            {
                return this.Offices;
            }
            set
            {
                this.Offices = (Offices)value;
            }
        }

        object iVisitAuditPrep.Patients
        {
            get
            {
                return this.Patients;
            }
            set
            {
                this.Patients = (Patients)value;
            }
        }

        object iVisitAuditPrep.Payors
        {
            get
            {
                return this.Payors;
            }
            set
            {
                this.Payors = (Payors)value;
            }
        }

        object iVisitAuditPrep.ProvidersAttending
        {
            get
            {
                return this.ProvidersAttending;
            }
            set
            {
                this.ProvidersAttending = (ProvidersAttending)value;
            }
        }

        object iVisitAuditPrep.ProvidersRequesting
        {
            get
            {
                return this.ProvidersRequesting;
            }
            set
            {
                this.ProvidersRequesting = (ProvidersRequesting)value;
            }
        }

        /// <summary>
        /// Unlike the other explicit members, this one maps to a collection, so the value must be
        /// an ICollection of NoteMacros.
        /// </summary>
        object iVisitAuditPrep.NoteMacros1
        {
            get
            {
                return NoteMacros1;
            }
            set
            {
                NoteMacros1 = (ICollection<NoteMacros>)value;
            }
        }
        /// <summary>
        /// Only NoteMacros1 is set up here, and every single-reference navigation, Users included,
        /// starts null.
        /// </summary>
        public VisitAuditPrep()
        {
            this.NoteMacros1 = new HashSet<NoteMacros>();
        }
        [StringLength(int.MaxValue)]
        public string VisitAuditPrepID { get; set; }
        [StringLength(int.MaxValue)]
        public string PatientID { get; set; }
        [StringLength(int.MaxValue)]
        public string AttendingProviderID { get; set; }
        [StringLength(int.MaxValue)]
        public string RequestingProviderID { get; set; }
        [StringLength(int.MaxValue)]
        public string UserID { get; set; }
        public Nullable<System.DateTime> VisitDate { get; set; }
        [StringLength(int.MaxValue)]
        public string FeeScheduleID { get; set; }
        [StringLength(int.MaxValue)]
        public string PayorID { get; set; }
        [StringLength(int.MaxValue)]
        public string Notes { get; set; }
        /// <summary>
        /// OfficeID is the only id that validation requires. Every other foreign id may be null, so
        /// a row can exist with only an office.
        /// </summary>
        [Required]
        [StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        [StringLength(int.MaxValue)]
        public string PatientStatus { get; set; }
        /// <summary>
        /// RVUFacility is nullable, so not set can be told apart from false.
        /// </summary>
        public Nullable<bool> RVUFacility { get; set; }
        [MaxLength(int.MaxValue)]
        public byte[] Procedures { get; set; }
        [MaxLength(int.MaxValue)]
        public byte[] Modifiers { get; set; }
        [MaxLength(int.MaxValue)]
        public byte[] Diagnosis { get; set; }
        /// <summary>
        /// C# forbids two members with one name, so the byte array is NoteMacros and the collection
        /// is reached as NoteMacros1. Writing one does not change the other.
        /// </summary>
        [MaxLength(int.MaxValue)]
        public byte[] NoteMacros { get; set; }
        [StringLength(int.MaxValue)]
        public string AuditedDocumentID { get; set; }
        public Nullable<System.DateTime> RevisionDate { get; set; }
        /// <summary>
        /// Revision is a plain int that starts at 0 for a new row, while RevisionDate stays null
        /// until set.
        /// </summary>
        public int Revision { get; set; }
        /// <summary>
        /// Validation accepts arrays of up to 85 bytes and rejects longer ones. This is the only
        /// byte field here with a real cap.
        /// </summary>
        [MaxLength(85)]
        public byte[] ADUserSID { get; set; }

        public virtual Documents Documents { get; set; }
        public virtual FeeSchedules FeeSchedules { get; set; }
        public virtual Offices Offices { get; set; }
        public virtual Patients Patients { get; set; }
        public virtual Payors Payors { get; set; }
        public virtual ProvidersAttending ProvidersAttending { get; set; }
        public virtual ProvidersRequesting ProvidersRequesting { get; set; }
        public virtual Users Users { get; set; }
        public virtual ICollection<NoteMacros> NoteMacros1 { get; set; }
    }
}
