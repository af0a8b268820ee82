/*
 * Represents a requesting provider within an office, keyed by provider ID and office ID, with
 * names, a specialty reference, assistant and archive flags, and revision fields. Navigation
 * properties link it to its office, its Specialties row and visit records. The constructor starts
 * both visit collections empty, and the explicit interface members expose them as objects and cast
 * assignments back to the concrete types.
 */
using Mibemex.DataAccess.Office;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    /// <summary>
    /// The Table attribute fixes the table name as ProvidersRequesting instead of leaving it to
    /// convention.
    /// </summary>
    [Table("ProvidersRequesting")]
    public class ProvidersRequesting : iProvidersRequesting
    {
        public ProvidersRequesting()
        {
            this.VisitAuditPrep = new HashSet<VisitAuditPrep>();
            this.VisitMaster = new HashSet<VisitMaster>();
        }
        [Key]
        [Column(Order = 0)]
        [StringLength(50)]
        public string ProviderID { get; set; }
        [Key]
        [Column(Order = 1)]
        [StringLength(50)]
        public string OfficeID { get; set; }
        [StringLength(50)]
        public string FirstName { get; set; }
        [StringLength(50)]
        public string LastName { get; set; }
        [StringLength(50)]
        public string SpecialtyID { get; set; }
        /// <summary>
        /// PhysicianAssistant and Archive are plain bools, so both start as false on a new
        /// instance.
        /// </summary>
        public bool PhysicianAssistant { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime? RevisionDate { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual Specialties Specialties { get; set; }
        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }
        public virtual ICollection<VisitMaster> VisitMaster { get; set; }

        object iProvidersRequesting.Offices { get => Offices; set => Offices = (Offices)value; }
        object iProvidersRequesting.Specialties { get => Specialties; set => Specialties = (Specialties)value; }
        object iProvidersRequesting.VisitAuditPrep { get => VisitAuditPrep; set => VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        object iProvidersRequesting.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }
    }
}
