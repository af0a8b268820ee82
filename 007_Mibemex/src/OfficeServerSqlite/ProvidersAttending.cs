/*
 * Maps an attending provider within an office, with name, specialty, exam type, fee schedule,
 * payor, notes and audit flags, and its links to billed-frequency lists and visit records. The key
 * is the pair of ProviderID and OfficeID, so one provider ID can appear once per office. Single
 * references to the office, fee schedule, payor and specialty sit beside their string ID columns,
 * and every navigation is also exposed through iAttendingProvider as object, casting back on set.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Mibemex.DataAccess.Office;

namespace OfficeServerSqlite
{
    [Table("ProvidersAttending")]
    public class ProvidersAttending : iAttendingProvider
    {
        /// <summary>
        /// A wrongly typed value throws InvalidCastException; a null clears the reference or
        /// collection.
        /// </summary>
        object iAttendingProvider.BilledFrequency
        {
            get { return BilledFrequency; }
            set { BilledFrequency = (ICollection<BilledFrequency>)value; }
        }

        object iAttendingProvider.FeeSchedules
        {
            get { return FeeSchedules; }
            set { FeeSchedules = (FeeSchedules)value; }
        }

        object iAttendingProvider.Offices
        {
            get { return Offices; }
            set { Offices = (Offices)value; }
        }

        object iAttendingProvider.Payors
        {
            get { return Payors; }
            set { Payors = (Payors)value; }
        }

        object iAttendingProvider.Specialties
        {
            get { return Specialties; }
            set { Specialties = (Specialties)value; }
        }

        object iAttendingProvider.VisitAuditPrep
        {
            get { return VisitAuditPrep; }
            set { VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        }

        object iAttendingProvider.VisitMaster
        {
            get { return VisitMaster; }
            set { VisitMaster = (ICollection<VisitMaster>)value; }
        }

        object iAttendingProvider.VisitMasterAdditional
        {
            get { return VisitMasterAdditional; }
            set { VisitMasterAdditional = (ICollection<VisitMaster>)value; }
        }

        /// <summary>
        /// VisitMasterAdditional is not initialized here, so on a new instance it stays null until
        /// assigned or loaded, unlike the other three collections.
        /// </summary>
        public ProvidersAttending()
        {
            BilledFrequency = new HashSet<BilledFrequency>();
            VisitAuditPrep = new HashSet<VisitAuditPrep>();
            VisitMaster = new HashSet<VisitMaster>();
        }

        /// <summary>
        /// Column Order puts ProviderID first and OfficeID second in the composite key; the same
        /// provider ID with two offices yields two separate rows.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(int.MaxValue)]
        public string ProviderID { get; set; }

        [Key]
        [Column(Order = 1)]
        [StringLength(int.MaxValue)]
        public string OfficeID { get; set; }

        [StringLength(int.MaxValue)]
        public string LastName { get; set; }

        [StringLength(int.MaxValue)]
        public string FirstName { get; set; }

        [StringLength(int.MaxValue)]
        public string SpecialtyID { get; set; }

        public int? ExamTypeID { get; set; }

        [StringLength(int.MaxValue)]
        public string FeeScheduleID { get; set; }

        [StringLength(int.MaxValue)]
        public string PayorID { get; set; }

        [StringLength(int.MaxValue)]
        public string Notes { get; set; }

        /// <summary>
        /// PhysicianAssistant and Archive default to false and Revision to 0; ReauditDate and
        /// RevisionDate stay null until set.
        /// </summary>
        public bool PhysicianAssistant { get; set; }

        public bool Archive { get; set; }

        public DateTime? ReauditDate { get; set; }

        public int Revision { get; set; }

        public DateTime? RevisionDate { get; set; }

        public virtual ICollection<BilledFrequency> BilledFrequency { get; set; }

        public virtual FeeSchedules FeeSchedules { get; set; }

        public virtual Offices Offices { get; set; }

        public virtual Payors Payors { get; set; }

        public virtual Specialties Specialties { get; set; }

        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }

        public virtual ICollection<VisitMaster> VisitMaster { get; set; }

        /// <summary>
        /// A second VisitMaster collection, held apart from VisitMaster above and exposed through
        /// its own explicit interface member.
        /// </summary>
        public virtual ICollection<VisitMaster> VisitMasterAdditional { get; set; }
    }
}
