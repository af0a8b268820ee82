/*
 * Defines the office entity that many of the other entities here point back to through their
 * Offices property. It holds the office's own columns, one navigation collection per kind of
 * dependent row, and a single PointPreferences reference. It implements iOffices twice: publicly
 * with concretely typed members, and explicitly through interface members that expose the same
 * properties as object or iPointPreferences and cast on assignment. Both views read and write the
 * same backing properties, so a change made through one is visible through the other. The
 * constructor gives each collection an empty HashSet, so callers can add children to a new office
 * without null checks.
 */
using System;
using System.Collections.Generic;

namespace OfficeServerSqlite
{
    public class Offices : global::Mibemex.DataAccess.Office.iOffices
    {
        /// <summary>
        /// The interface sees each collection as object. The getter hands back the live typed
        /// collection, and the setter casts to ICollection&lt;BilledFrequency&gt;. Assigning a
        /// List&lt;BilledFrequency&gt; works because List implements that interface, and null
        /// passes through the cast unchanged. Any other type, such as a collection of a different
        /// entity, throws InvalidCastException at the assignment. The explicit members below repeat
        /// this pattern for each collection.
        /// </summary>
        object global::Mibemex.DataAccess.Office.iOffices.BilledFrequency { get => BilledFrequency; set => BilledFrequency = (ICollection<BilledFrequency>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.Documents { get => Documents; set => Documents = (ICollection<Documents>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.FeeSchedules { get => FeeSchedules; set => FeeSchedules = (ICollection<FeeSchedules>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.Modifiers { get => Modifiers; set => Modifiers = (ICollection<Modifiers>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.NoteMacros { get => NoteMacros; set => NoteMacros = (ICollection<NoteMacros>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.Patients { get => Patients; set => Patients = (ICollection<Patients>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.Payors { get => Payors; set => Payors = (ICollection<Payors>)value; }
        /// <summary>
        /// Unlike the collections, this member is typed as iPointPreferences, so interface callers
        /// get a typed object back. The setter still demands the concrete
        /// OfficeServerSqlite.PointPreferences, so any other iPointPreferences implementation
        /// throws InvalidCastException.
        /// </summary>
        global::Mibemex.DataAccess.Office.iPointPreferences global::Mibemex.DataAccess.Office.iOffices.PointPreferences { get => PointPreferences; set => PointPreferences = (global::OfficeServerSqlite.PointPreferences)value; }
        object global::Mibemex.DataAccess.Office.iOffices.ProvidersAttending { get => ProvidersAttending; set => ProvidersAttending = (ICollection<ProvidersAttending>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.ProvidersRequesting { get => ProvidersRequesting; set => ProvidersRequesting = (ICollection<ProvidersRequesting>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.ReportOptions { get => ReportOptions; set => ReportOptions = (ICollection<ReportOptions>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.Residents { get => Residents; set => Residents = (ICollection<Residents>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.RiskElements { get => RiskElements; set => RiskElements = (ICollection<RiskElements>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.Specialties { get => Specialties; set => Specialties = (ICollection<Specialties>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.UserOffices { get => UserOffices; set => UserOffices = (ICollection<UserOffices>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.VisitAuditPrep { get => VisitAuditPrep; set => VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        object global::Mibemex.DataAccess.Office.iOffices.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }
        /// <summary>
        /// These lower-case aliases forward to Revision and RevisionDate, so both names read and
        /// write one value. NotMapped keeps them from being treated as extra columns that would
        /// duplicate that value.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public int revision { get => Revision; set => Revision = value; }
        [System.ComponentModel.DataAnnotations.Schema.NotMapped]
        public Nullable<System.DateTime> revisionDate { get => RevisionDate; set => RevisionDate = value; }
        /// <summary>
        /// Each collection starts as an empty HashSet, so a new office reports zero children rather
        /// than null. The public setters can still replace a collection, even with null, so an
        /// instance built elsewhere may not hold this guarantee.
        /// </summary>
        public Offices()
        {
            this.BilledFrequency = new HashSet<BilledFrequency>();
            this.Documents = new HashSet<Documents>();
            this.FeeSchedules = new HashSet<FeeSchedules>();
            this.Modifiers = new HashSet<Modifiers>();
            this.NoteMacros = new HashSet<NoteMacros>();
            this.Patients = new HashSet<Patients>();
            this.Payors = new HashSet<Payors>();
            this.ProvidersAttending = new HashSet<ProvidersAttending>();
            this.ProvidersRequesting = new HashSet<ProvidersRequesting>();
            this.ReportOptions = new HashSet<ReportOptions>();
            this.Residents = new HashSet<Residents>();
            this.RiskElements = new HashSet<RiskElements>();
            this.Specialties = new HashSet<Specialties>();
            this.UserOffices = new HashSet<UserOffices>();
            this.VisitAuditPrep = new HashSet<VisitAuditPrep>();
            this.VisitMaster = new HashSet<VisitMaster>();
        }

        /// <summary>
        /// OfficeID alone is the primary key. StringLength(int.MaxValue) here and on the text
        /// columns below sets no practical size limit, so validation never rejects these strings
        /// for length.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Name { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Address { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string City { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string State { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Zip { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Phone { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Fax { get; set; }
        /// <summary>
        /// Visible is a nullable bool with three states: true, false and unset. RVUFacility is a
        /// plain bool that defaults to false.
        /// </summary>
        public Nullable<bool> Visible { get; set; }
        public bool RVUFacility { get; set; }
        public Nullable<System.DateTime> RevisionDate { get; set; }
        public int Revision { get; set; }
    
        /// <summary>
        /// Navigation properties are virtual so that a generated subclass can override their
        /// accessors. PointPreferences is the one single reference among them; the rest are
        /// collections.
        /// </summary>
        public virtual ICollection<BilledFrequency> BilledFrequency { get; set; }
        public virtual ICollection<Documents> Documents { get; set; }
        public virtual ICollection<FeeSchedules> FeeSchedules { get; set; }
        public virtual ICollection<Modifiers> Modifiers { get; set; }
        public virtual ICollection<NoteMacros> NoteMacros { get; set; }
        public virtual ICollection<Patients> Patients { get; set; }
        public virtual ICollection<Payors> Payors { get; set; }
        public virtual PointPreferences PointPreferences { get; set; }
        public virtual ICollection<ProvidersAttending> ProvidersAttending { get; set; }
        public virtual ICollection<ProvidersRequesting> ProvidersRequesting { get; set; }
        public virtual ICollection<ReportOptions> ReportOptions { get; set; }
        public virtual ICollection<Residents> Residents { get; set; }
        public virtual ICollection<RiskElements> RiskElements { get; set; }
        public virtual ICollection<Specialties> Specialties { get; set; }
        public virtual ICollection<UserOffices> UserOffices { get; set; }
        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }
        public virtual ICollection<VisitMaster> VisitMaster { get; set; }
    }
}
