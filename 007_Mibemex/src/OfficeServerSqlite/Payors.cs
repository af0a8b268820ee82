/*
 * Payor entity scoped to an office, holding a name, a default fee schedule ID, and back-references
 * from attending providers and visit records. Explicit iPayors members expose the navigations as
 * object. Their setters cast to FeeSchedules, Offices or the matching ICollection type, and a
 * mismatched value throws InvalidCastException. Only the three collections get empty HashSets in
 * the constructor; FeeSchedules and Offices stay null until assigned or loaded.
 */
using System;
using System.Collections.Generic;

namespace OfficeServerSqlite
{
    public class Payors : global::Mibemex.DataAccess.Office.iPayors
    {
        object global::Mibemex.DataAccess.Office.iPayors.FeeSchedules { get => FeeSchedules; set => FeeSchedules = (FeeSchedules)value; }
        object global::Mibemex.DataAccess.Office.iPayors.Offices { get => Offices; set => Offices = (Offices)value; }
        object global::Mibemex.DataAccess.Office.iPayors.ProvidersAttending { get => ProvidersAttending; set => ProvidersAttending = (ICollection<ProvidersAttending>)value; }
        object global::Mibemex.DataAccess.Office.iPayors.VisitAuditPrep { get => VisitAuditPrep; set => VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        object global::Mibemex.DataAccess.Office.iPayors.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }
        public Payors()
        {
            this.ProvidersAttending = new HashSet<ProvidersAttending>();
            this.VisitAuditPrep = new HashSet<VisitAuditPrep>();
            this.VisitMaster = new HashSet<VisitMaster>();
        }

        /// <summary>
        /// PayorID and OfficeID form the composite key in that column order, so a payor ID is
        /// unique only within one office. For example, the same PayorID can exist once under each
        /// of two offices.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column(Order = 0)]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string PayorID { get; set; }
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string PayorName { get; set; }
        /// <summary>
        /// DefaultFeeScheduleID is a plain string. Nothing in this class copies it into or out of
        /// the FeeSchedules reference below, so code that needs the two to agree must set both.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string DefaultFeeScheduleID { get; set; }
        public int Revision { get; set; }
        public Nullable<System.DateTime> RevisionDate { get; set; }

        public virtual FeeSchedules FeeSchedules { get; set; }
        public virtual Offices Offices { get; set; }
        public virtual ICollection<ProvidersAttending> ProvidersAttending { get; set; }
        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }
        public virtual ICollection<VisitMaster> VisitMaster { get; set; }
    }
}
