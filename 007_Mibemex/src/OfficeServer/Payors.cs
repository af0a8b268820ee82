/*
 * Represents a payor scoped to one office, with a name, a default fee schedule reference and
 * revision fields. Its navigation properties connect it to the office, that fee schedule,
 * attending providers and visit records. The constructor starts the three collections empty, and
 * the explicit iPayors members hand them out as objects and cast assigned values back.
 */
using Mibemex.DataAccess.Office;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    public class Payors : iPayors
    {
        public Payors()
        {
            this.ProvidersAttending = new HashSet<ProvidersAttending>();
            this.VisitAuditPrep = new HashSet<VisitAuditPrep>();
            this.VisitMaster = new HashSet<VisitMaster>();
        }
        /// <summary>
        /// PayorID and OfficeID together form the key, ordered by Column Order, so one payor ID can
        /// be reused across offices.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(50)]
        public string PayorID { get; set; }
        [Key]
        [Column(Order = 1)]
        [StringLength(50)]
        public string OfficeID { get; set; }
        [StringLength(255)]
        public string PayorName { get; set; }
        /// <summary>
        /// DefaultFeeScheduleID is optional text; FeeSchedules is the matching object and is not
        /// set by the constructor.
        /// </summary>
        [StringLength(50)]
        public string DefaultFeeScheduleID { get; set; }
        public int Revision { get; set; }
        public DateTime? RevisionDate { get; set; }

        public virtual FeeSchedules FeeSchedules { get; set; }
        public virtual Offices Offices { get; set; }
        public virtual ICollection<ProvidersAttending> ProvidersAttending { get; set; }
        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }
        public virtual ICollection<VisitMaster> VisitMaster { get; set; }

        object iPayors.FeeSchedules { get => FeeSchedules; set => FeeSchedules = (FeeSchedules)value; }
        object iPayors.Offices { get => Offices; set => Offices = (Offices)value; }
        object iPayors.ProvidersAttending { get => ProvidersAttending; set => ProvidersAttending = (ICollection<ProvidersAttending>)value; }
        object iPayors.VisitAuditPrep { get => VisitAuditPrep; set => VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        object iPayors.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }
    }
}
