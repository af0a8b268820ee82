/*
 * Maps a fee schedule owned by an office, with its data lines and the payors, providers and visit
 * records linked to it. Each of those five collections starts as an empty set in the constructor,
 * so a new schedule can collect lines and links before it is saved. The explicit iFeeSchedules
 * members hand every navigation to interface callers as object and cast it back on set, so
 * assigning a value of the wrong type throws InvalidCastException.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Mibemex.DataAccess.Office;

namespace OfficeServerSqlite
{
    public class FeeSchedules : iFeeSchedules
    {
        /// <summary>
        /// A set through the interface replaces the whole collection rather than merging into it.
        /// </summary>
        object iFeeSchedules.FeeScheduleData
        {
            get { return FeeScheduleData; }
            set { FeeScheduleData = (ICollection<FeeScheduleData>)value; }
        }

        object iFeeSchedules.Offices
        {
            get { return Offices; }
            set { Offices = (Offices)value; }
        }

        object iFeeSchedules.Payors
        {
            get { return Payors; }
            set { Payors = (ICollection<Payors>)value; }
        }

        object iFeeSchedules.ProvidersAttending
        {
            get { return ProvidersAttending; }
            set { ProvidersAttending = (ICollection<ProvidersAttending>)value; }
        }

        object iFeeSchedules.VisitAuditPrep
        {
            get { return VisitAuditPrep; }
            set { VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        }

        object iFeeSchedules.VisitFinal
        {
            get { return VisitFinal; }
            set { VisitFinal = (ICollection<VisitFinal>)value; }
        }

        public FeeSchedules()
        {
            FeeScheduleData = new HashSet<FeeScheduleData>();
            Payors = new HashSet<Payors>();
            ProvidersAttending = new HashSet<ProvidersAttending>();
            VisitAuditPrep = new HashSet<VisitAuditPrep>();
            VisitFinal = new HashSet<VisitFinal>();
        }

        [Key]
        [StringLength(int.MaxValue)]
        public string FeeScheduleID { get; set; }

        [Required]
        [StringLength(int.MaxValue)]
        public string OfficeID { get; set; }

        [StringLength(int.MaxValue)]
        public string FeeScheduleName { get; set; }

        /// <summary>
        /// Revision defaults to 0 and Archive to false on a new instance, while RevisionDate stays
        /// null until set.
        /// </summary>
        public int Revision { get; set; }

        public DateTime? RevisionDate { get; set; }

        public bool Archive { get; set; }

        public virtual ICollection<FeeScheduleData> FeeScheduleData { get; set; }

        public virtual Offices Offices { get; set; }

        public virtual ICollection<Payors> Payors { get; set; }

        public virtual ICollection<ProvidersAttending> ProvidersAttending { get; set; }

        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }

        public virtual ICollection<VisitFinal> VisitFinal { get; set; }
    }
}
