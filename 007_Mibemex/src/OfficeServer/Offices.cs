/*
 * Models one office and links it to the data held per office: a string key, length-limited contact
 * fields, two flags, revision fields, sixteen related collections and a single PointPreferences
 * object. The constructor fills every collection with an empty HashSet, so a new office can take
 * children before anything is loaded. Code that knows the office only through iOffices reaches the
 * same state through explicit members that hand out the collections as plain objects and cast
 * incoming values back.
 */
using Mibemex.DataAccess.Office;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace OfficeServer
{
    public class Offices : iOffices
    {
        /// <summary>
        /// Only the sixteen collections are created here; PointPreferences stays null until it is
        /// assigned or filled in, so code reading it from a new instance must check for null.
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
        /// OfficeID is the single key, up to 50 characters; child classes such as Patients and
        /// Payors carry it in their own OfficeID to point back here.
        /// </summary>
        [Key]
        [StringLength(50)]
        public string OfficeID { get; set; }
        [StringLength(100)]
        public string Name { get; set; }
        [StringLength(100)]
        public string Address { get; set; }
        [StringLength(50)]
        public string City { get; set; }
        [StringLength(50)]
        public string State { get; set; }
        [StringLength(50)]
        public string Zip { get; set; }
        [StringLength(50)]
        public string Phone { get; set; }
        [StringLength(50)]
        public string Fax { get; set; }
        /// <summary>
        /// Visible is nullable, so it has three states (true, false, unset), while RVUFacility is a
        /// plain bool that starts as false on a new instance.
        /// </summary>
        public Nullable<bool> Visible { get; set; }
        public bool RVUFacility { get; set; }
        public Nullable<DateTime> RevisionDate { get; set; }
        
        /// <summary>
        /// The navigation properties are virtual, so a derived class can override them, and their
        /// setters accept any ICollection, not just the HashSet the constructor puts there.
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

        /// <summary>
        /// Each explicit iOffices member returns the same collection the public property holds,
        /// typed as object, and its setter casts back to the concrete collection type. For example,
        /// a List&lt;Documents&gt; is accepted because it is an ICollection&lt;Documents&gt;. A
        /// value of any other type throws InvalidCastException, and null passes through and clears
        /// the property.
        /// </summary>
        object iOffices.BilledFrequency { get => BilledFrequency; set => BilledFrequency = (ICollection<BilledFrequency>)value; }
        object iOffices.Documents { get => Documents; set => Documents = (ICollection<Documents>)value; }
        object iOffices.FeeSchedules { get => FeeSchedules; set => FeeSchedules = (ICollection<FeeSchedules>)value; }
        object iOffices.Modifiers { get => Modifiers; set => Modifiers = (ICollection<Modifiers>)value; }
        object iOffices.NoteMacros { get => NoteMacros; set => NoteMacros = (ICollection<NoteMacros>)value; }
        object iOffices.Patients { get => Patients; set => Patients = (ICollection<Patients>)value; }
        object iOffices.Payors { get => Payors; set => Payors = (ICollection<Payors>)value; }
        /// <summary>
        /// This member is typed by its interface rather than object, but the setter still casts to
        /// the concrete PointPreferences class, so an iPointPreferences implemented by another
        /// class throws InvalidCastException.
        /// </summary>
        iPointPreferences iOffices.PointPreferences { get => PointPreferences; set => PointPreferences = (PointPreferences)value; }
        object iOffices.ProvidersAttending { get => ProvidersAttending; set => ProvidersAttending = (ICollection<ProvidersAttending>)value; }
        object iOffices.ProvidersRequesting { get => ProvidersRequesting; set => ProvidersRequesting = (ICollection<ProvidersRequesting>)value; }
        object iOffices.ReportOptions { get => ReportOptions; set => ReportOptions = (ICollection<ReportOptions>)value; }
        object iOffices.Residents { get => Residents; set => Residents = (ICollection<Residents>)value; }
        object iOffices.RiskElements { get => RiskElements; set => RiskElements = (ICollection<RiskElements>)value; }
        object iOffices.Specialties { get => Specialties; set => Specialties = (ICollection<Specialties>)value; }
        object iOffices.UserOffices { get => UserOffices; set => UserOffices = (ICollection<UserOffices>)value; }
        object iOffices.VisitAuditPrep { get => VisitAuditPrep; set => VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        object iOffices.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }

        public int Revision { get; set; }
    }
}
