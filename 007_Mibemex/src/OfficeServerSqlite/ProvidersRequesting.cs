/*
 * Requesting-provider entity scoped to an office, with a specialty reference and collections of
 * the visit records that point to it. Explicit iProvidersRequesting members expose Offices,
 * Specialties and both collections as object and cast on assignment, so a wrong type throws
 * InvalidCastException. The constructor initialises only the two collections; the Offices and
 * Specialties references start null.
 */
using System;
using System.Collections.Generic;

namespace OfficeServerSqlite
{

    /// <summary>
    /// The Table attribute pins the table name, so renaming the class does not change which table
    /// it maps to.
    /// </summary>
    [System.ComponentModel.DataAnnotations.Schema.Table("ProvidersRequesting")]
    public class ProvidersRequesting : global::Mibemex.DataAccess.Office.iProvidersRequesting
    {
        object global::Mibemex.DataAccess.Office.iProvidersRequesting.Offices { get => Offices; set => Offices = (Offices)value; }
        object global::Mibemex.DataAccess.Office.iProvidersRequesting.Specialties { get => Specialties; set => Specialties = (Specialties)value; }
        object global::Mibemex.DataAccess.Office.iProvidersRequesting.VisitAuditPrep { get => VisitAuditPrep; set => VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        object global::Mibemex.DataAccess.Office.iProvidersRequesting.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }
        public ProvidersRequesting()
        {
            this.VisitAuditPrep = new HashSet<VisitAuditPrep>();
            this.VisitMaster = new HashSet<VisitMaster>();
        }

        /// <summary>
        /// ProviderID and then OfficeID form the composite key, so one provider ID can exist
        /// separately in each office.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column(Order = 0)]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string ProviderID { get; set; }
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string FirstName { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string LastName { get; set; }
        /// <summary>
        /// SpecialtyID is stored as a string next to the Specialties reference below. Nothing in
        /// this class keeps the two in step.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string SpecialtyID { get; set; }
        /// <summary>
        /// PhysicianAssistant and Archive are plain bools that default to false on a new instance.
        /// </summary>
        public bool PhysicianAssistant { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public Nullable<System.DateTime> RevisionDate { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual Specialties Specialties { get; set; }
        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }
        public virtual ICollection<VisitMaster> VisitMaster { get; set; }
    }
}
