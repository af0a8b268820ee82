/*
 * Defines an Entity Framework 6 context that maps office, user, document, fee-schedule, audit and
 * visit entities onto database tables and wires the relationships between them. A caller creates
 * the context in one of three ways: from a configured connection name, from a connection string,
 * or from an already built connection. Each set property below is filled in by the DbContext base,
 * and queries and saves go through those sets. OnModelCreating supplies the mapping that
 * conventions alone do not: non-Unicode string columns, decimal precision, foreign keys, delete
 * behaviour and join tables. Most required relationships hang off Offices, and VisitMaster is the
 * hub that the per-visit detail tables depend on.
 */
namespace OfficeServerSqlite
{
    using System;
    using System.Data.Entity;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Linq;

    /// <summary>
    /// Unit of work and query root for the whole schema; one instance tracks the entities it loads
    /// until it is disposed, and the mapping built in OnModelCreating is shared by every instance.
    /// </summary>
    public class efOfficeSqlite : DbContext
    {
        /// <summary>
        /// Passes "name=efOfficeSqlite" to the base, so the connection string must exist under that
        /// name in the application configuration; EF raises an error rather than treating it as a
        /// database name when the entry is absent. This constructor does not change the initializer
        /// itself, but SetInitializer is process-wide for the context type, so a call made by
        /// either other constructor also applies to instances built here.
        /// </summary>
        public efOfficeSqlite()
            : base("name=efOfficeSqlite")
        {
        }
        /// <summary>
        /// Accepts either a full connection string or a name, as the base DbContext does; no
        /// validation happens here, so a bad string only fails when the first query or save opens
        /// the connection.
        /// </summary>
        public efOfficeSqlite(string connectionString)
            : base(connectionString)
        {
            // Setting the initializer to null stops EF from creating, checking or seeding the
            // database for this context type; the tables must already exist and match the model
            // below, and edits to OnModelCreating are not carried to the database.
            Database.SetInitializer<efOfficeSqlite>(null);
        }
        /// <summary>
        /// The true argument hands ownership of the connection to the context, so disposing the
        /// context also disposes the connection; callers must not keep using or dispose that
        /// connection themselves afterwards.
        /// </summary>
        public efOfficeSqlite(System.Data.Common.DbConnection connection)
            : base(connection, true)
        {
            // Same initializer switch as the string constructor; it is needed here too because a
            // caller may never use that constructor, and without it EF's default initializer would
            // try to create the database on first use.
            Database.SetInitializer<efOfficeSqlite>(null);
        }

        /// <summary>
        /// DbContext finds these public settable DbSet properties when an instance is constructed
        /// and assigns each one, so they are never null after construction. Types listed here but
        /// absent from OnModelCreating, such as Checksum or One, are mapped only by conventions and
        /// by any attributes on their classes. The properties are virtual, so a subclass can
        /// override them.
        /// </summary>
        public virtual DbSet<ActionType> ActionType { get; set; }
        public virtual DbSet<Administrator> Administrator { get; set; }
        public virtual DbSet<AuditedXML> AuditedXML { get; set; }
        public virtual DbSet<AuditTrail> AuditTrail { get; set; }
        public virtual DbSet<AuditTrailReason> AuditTrailReason { get; set; }
        public virtual DbSet<BilledFrequency> BilledFrequency { get; set; }
        public virtual DbSet<Checksum> Checksum { get; set; }
        public virtual DbSet<ConcurrentUsers> ConcurrentUsers { get; set; }
        public virtual DbSet<Credentials> Credentials { get; set; }
        public virtual DbSet<DatabaseVersion> DatabaseVersion { get; set; }
        public virtual DbSet<Documents> Documents { get; set; }
        public virtual DbSet<FeeScheduleData> FeeScheduleData { get; set; }
        public virtual DbSet<FeeSchedules> FeeSchedules { get; set; }
        public virtual DbSet<Images> Images { get; set; }
        public virtual DbSet<Master> Master { get; set; }
        public virtual DbSet<Modifiers> Modifiers { get; set; }
        public virtual DbSet<NoteMacros> NoteMacros { get; set; }
        public virtual DbSet<Offices> Offices { get; set; }
        public virtual DbSet<One> One { get; set; }
        public virtual DbSet<Pages> Pages { get; set; }
        public virtual DbSet<PasswordSettings> PasswordSettings { get; set; }
        public virtual DbSet<Patients> Patients { get; set; }
        public virtual DbSet<Payors> Payors { get; set; }
        public virtual DbSet<PointPreferences> PointPreferences { get; set; }
        public virtual DbSet<Points> Points { get; set; }
        public virtual DbSet<Preferences> Preferences { get; set; }
        public virtual DbSet<ProvidersAttending> ProvidersAttending { get; set; }
        public virtual DbSet<ProvidersRequesting> ProvidersRequesting { get; set; }
        public virtual DbSet<ReportOptions> ReportOptions { get; set; }
        public virtual DbSet<Residents> Residents { get; set; }
        public virtual DbSet<RiskElements> RiskElements { get; set; }
        public virtual DbSet<sessions> sessions { get; set; }
        public virtual DbSet<Specialties> Specialties { get; set; }
        public virtual DbSet<UserOffices> UserOffices { get; set; }
        public virtual DbSet<UserPreferences> UserPreferences { get; set; }
        public virtual DbSet<Users> Users { get; set; }
        public virtual DbSet<UserSecurityLevels> UserSecurityLevels { get; set; }
        public virtual DbSet<UserSecurityLevelSettingData> UserSecurityLevelSettingData { get; set; }
        public virtual DbSet<UserSecurityLevelSettings> UserSecurityLevelSettings { get; set; }
        public virtual DbSet<VisitAuditPrep> VisitAuditPrep { get; set; }
        public virtual DbSet<VisitChartNote> VisitChartNote { get; set; }
        public virtual DbSet<VisitCMSDecision> VisitCMSDecision { get; set; }
        public virtual DbSet<VisitAMADecision> VisitAMADecision { get; set; }
        public virtual DbSet<VisitDiagnosis> VisitDiagnosis { get; set; }
        public virtual DbSet<VisitExamElements> VisitExamElements { get; set; }
        public virtual DbSet<VisitFinal> VisitFinal { get; set; }
        public virtual DbSet<VisitHistory> VisitHistory { get; set; }
        public virtual DbSet<VisitHistoryLevels> VisitHistoryLevels { get; set; }
        public virtual DbSet<VisitHistoryUnobtainable> VisitHistoryUnobtainable { get; set; }
        public virtual DbSet<VisitMaster> VisitMaster { get; set; }
        public virtual DbSet<VisitMedicalNecessity> VisitMedicalNecessity { get; set; }
        public virtual DbSet<VisitOtherQuestions> VisitOtherQuestions { get; set; }
        public virtual DbSet<VisitProcedures> VisitProcedures { get; set; }
        public virtual DbSet<VisitTrailblazerDecision> VisitTrailblazerDecision { get; set; }

        /// <summary>
        /// EF calls this once per context type, when the first instance builds the model, and
        /// caches the result; changes made here take effect only after the process restarts. The
        /// calls fall into four kinds: IsUnicode(false) marks a string column as non-Unicode,
        /// HasPrecision sets decimal facets, HasMany/HasOptional chains declare relationships and
        /// their foreign keys, and Map names a join table for a many-to-many link.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // AuditTrail holds the key in a scalar property named ActionType, so its reference to
            // the ActionType row is the navigation ActionType1. The link is required, so every
            // audit row must point at an existing action type, and with cascade off an action type
            // that still has audit rows cannot be deleted.
            modelBuilder.Entity<ActionType>()
                .HasMany(e => e.AuditTrail)
                .WithRequired(e => e.ActionType1)
                .HasForeignKey(e => e.ActionType)
                .WillCascadeOnDelete(false);

            // Each IsUnicode(false) call sets the non-Unicode facet on one string column.
            // Providers that separate narrow and wide text types use it to pick the narrow one.
            // This block repeats the pattern for every identifier, name and text column that
            // follows unless a call says otherwise.
            modelBuilder.Entity<Administrator>()
                .Property(e => e.AdministratorID)
                .IsUnicode(false);

            modelBuilder.Entity<Administrator>()
                .Property(e => e.Password)
                .IsUnicode(false);

            modelBuilder.Entity<AuditTrail>()
                .Property(e => e.ReasonID)
                .IsUnicode(false);

            modelBuilder.Entity<AuditTrailReason>()
                .Property(e => e.ReasonID)
                .IsUnicode(false);

            modelBuilder.Entity<BilledFrequency>()
                .Property(e => e.BilledFrequencyID)
                .IsUnicode(false);

            modelBuilder.Entity<BilledFrequency>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<BilledFrequency>()
                .Property(e => e.ProviderID)
                .IsUnicode(false);

            modelBuilder.Entity<BilledFrequency>()
                .Property(e => e.SpecialtyID)
                .IsUnicode(false);

            modelBuilder.Entity<BilledFrequency>()
                .Property(e => e.BilledFrequencyListName)
                .IsUnicode(false);

            modelBuilder.Entity<Credentials>()
                .Property(e => e.CredentialID)
                .IsUnicode(false);

            modelBuilder.Entity<Credentials>()
                .Property(e => e.CredentialName)
                .IsUnicode(false);

            modelBuilder.Entity<Credentials>()
                .Property(e => e.CredentialAbbreviation)
                .IsUnicode(false);

            modelBuilder.Entity<DatabaseVersion>()
                .Property(e => e.Version)
                .IsUnicode(false);

            modelBuilder.Entity<DatabaseVersion>()
                .Property(e => e.SubVersion)
                .IsUnicode(false);

            // Documents uses string identifiers throughout, including the parent and visit
            // references, all stored as non-Unicode text like the other IDs in this model.
            modelBuilder.Entity<Documents>()
                .Property(e => e.DocumentID)
                .IsUnicode(false);

            modelBuilder.Entity<Documents>()
                .Property(e => e.DocumentParentID)
                .IsUnicode(false);

            modelBuilder.Entity<Documents>()
                .Property(e => e.DocumentName)
                .IsUnicode(false);

            modelBuilder.Entity<Documents>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<Documents>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            // Self-reference that turns documents into a tree: Documents1 holds the children of a
            // document and Documents2 is its parent. DocumentParentID is the foreign key and the
            // link is optional, so a document whose DocumentParentID is null is a root.
            modelBuilder.Entity<Documents>()
                .HasMany(e => e.Documents1)
                .WithOptional(e => e.Documents2)
                .HasForeignKey(e => e.DocumentParentID);

            // Each page must belong to a document, and the foreign key is left to EF's conventions
            // because no HasForeignKey is given. With cascade off, a document that still has pages
            // cannot be deleted until its pages are removed first.
            modelBuilder.Entity<Documents>()
                .HasMany(e => e.Pages)
                .WithRequired(e => e.Documents)
                .WillCascadeOnDelete(false);

            // A visit-prep row may name the document that was audited; AuditedDocumentID is
            // nullable through WithOptional, so prep rows can exist before any document is
            // attached.
            modelBuilder.Entity<Documents>()
                .HasMany(e => e.VisitAuditPrep)
                .WithOptional(e => e.Documents)
                .HasForeignKey(e => e.AuditedDocumentID);

            // VisitMaster carries the same optional AuditedDocumentID link as VisitAuditPrep, so
            // one document can be referenced from both tables at once.
            modelBuilder.Entity<Documents>()
                .HasMany(e => e.VisitMaster)
                .WithOptional(e => e.Documents)
                .HasForeignKey(e => e.AuditedDocumentID);

            // FeeScheduleData keys its rows by schedule ID and code as non-Unicode strings; the
            // fee and RVU columns below get explicit decimal facets.
            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.FeescheduleID)
                .IsUnicode(false);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.Code)
                .IsUnicode(false);

            // HasPrecision(53, 0) gives these decimal columns precision 53 and scale 0, so the
            // model allows 53 digits with none after the decimal point; how a stored value such as
            // 12.5 round-trips depends on the provider's handling of that facet. The same facet is
            // applied to every fee and RVU column in this method.
            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.NonFacilityFee)
                .HasPrecision(53, 0);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.MalpracticeRVU)
                .HasPrecision(53, 0);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.NonFacilityPERVU)
                .HasPrecision(53, 0);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.WorkRVU)
                .HasPrecision(53, 0);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.NonFacilityTotalRVU)
                .HasPrecision(53, 0);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.Modifier)
                .IsUnicode(false);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.FacilityFee)
                .HasPrecision(53, 0);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.FacilityPERVU)
                .HasPrecision(53, 0);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.FacilityTotalRVU)
                .HasPrecision(53, 0);

            modelBuilder.Entity<FeeSchedules>()
                .Property(e => e.FeeScheduleID)
                .IsUnicode(false);

            modelBuilder.Entity<FeeSchedules>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<FeeSchedules>()
                .Property(e => e.FeeScheduleName)
                .IsUnicode(false);

            // Every data row must belong to a fee schedule, with the foreign key found by
            // convention; cascade is off, so a schedule's rows must be removed before the schedule
            // itself.
            modelBuilder.Entity<FeeSchedules>()
                .HasMany(e => e.FeeScheduleData)
                .WithRequired(e => e.FeeSchedules)
                .WillCascadeOnDelete(false);

            // A payor may name a default fee schedule through DefaultFeeScheduleID; the link is
            // optional, so payors without a default keep that column null and deleting a schedule
            // is not blocked by that alone.
            modelBuilder.Entity<FeeSchedules>()
                .HasMany(e => e.Payors)
                .WithOptional(e => e.FeeSchedules)
                .HasForeignKey(e => e.DefaultFeeScheduleID);

            modelBuilder.Entity<Images>()
                .Property(e => e.ImageID)
                .IsUnicode(false);

            // Pages is a required child of both Documents and Images, so each page ties exactly
            // one image to one document, and neither parent can be deleted while a page still
            // points at it.
            modelBuilder.Entity<Images>()
                .HasMany(e => e.Pages)
                .WithRequired(e => e.Images)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Modifiers>()
                .Property(e => e.Modifier)
                .IsUnicode(false);

            modelBuilder.Entity<Modifiers>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<Modifiers>()
                .Property(e => e.Description)
                .IsUnicode(false);

            modelBuilder.Entity<Modifiers>()
                .Property(e => e.ModifierID)
                .IsUnicode(false);

            modelBuilder.Entity<NoteMacros>()
                .Property(e => e.NoteMacroID)
                .IsUnicode(false);

            modelBuilder.Entity<NoteMacros>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<NoteMacros>()
                .Property(e => e.MacroName)
                .IsUnicode(false);

            modelBuilder.Entity<NoteMacros>()
                .Property(e => e.MacroContents)
                .IsUnicode(false);

            modelBuilder.Entity<Offices>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<Offices>()
                .Property(e => e.Name)
                .IsUnicode(false);

            modelBuilder.Entity<Offices>()
                .Property(e => e.Address)
                .IsUnicode(false);

            modelBuilder.Entity<Offices>()
                .Property(e => e.City)
                .IsUnicode(false);

            modelBuilder.Entity<Offices>()
                .Property(e => e.State)
                .IsUnicode(false);

            modelBuilder.Entity<Offices>()
                .Property(e => e.Zip)
                .IsUnicode(false);

            modelBuilder.Entity<Offices>()
                .Property(e => e.Phone)
                .IsUnicode(false);

            modelBuilder.Entity<Offices>()
                .Property(e => e.Fax)
                .IsUnicode(false);

            // Offices is the principal for the required, non-cascading relationships from here
            // through VisitMaster below. Deleting an office therefore needs all of its billed
            // frequencies, documents, fee schedules, modifiers, macros, patients, payors,
            // providers, residents, risk elements, specialties, user links and visits removed
            // first; otherwise EF or the database rejects the delete.
            modelBuilder.Entity<Offices>()
                .HasMany(e => e.BilledFrequency)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.Documents)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.FeeSchedules)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.Modifiers)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.NoteMacros)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.Patients)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.Payors)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            // One-to-zero-or-one link: an office may have one PointPreferences row, and that row
            // cannot exist without its office. With HasOptional/WithRequired, EF uses the
            // dependent's primary key as the foreign key, so a PointPreferences row's key equals
            // its office's key.
            modelBuilder.Entity<Offices>()
                .HasOptional(e => e.PointPreferences)
                .WithRequired(e => e.Offices);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.ProvidersAttending)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.ProvidersRequesting)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.Residents)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.RiskElements)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.Specialties)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.UserOffices)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.VisitAuditPrep)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<Offices>()
                .HasMany(e => e.VisitMaster)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete(false);

            // Pages stores its own ID plus the document and image IDs it joins, all as non-Unicode
            // strings matching the key columns they refer to.
            modelBuilder.Entity<Pages>()
                .Property(e => e.DocumentID)
                .IsUnicode(false);

            modelBuilder.Entity<Pages>()
                .Property(e => e.PageID)
                .IsUnicode(false);

            modelBuilder.Entity<Pages>()
                .Property(e => e.ImageID)
                .IsUnicode(false);

            // Every point must sit on a page, so a page with points cannot be deleted until those
            // points are gone.
            modelBuilder.Entity<Pages>()
                .HasMany(e => e.Points)
                .WithRequired(e => e.Pages)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<PasswordSettings>()
                .Property(e => e.PasswordSettingID)
                .IsUnicode(false);

            modelBuilder.Entity<PasswordSettings>()
                .Property(e => e.PasswordSettingName)
                .IsUnicode(false);

            modelBuilder.Entity<PasswordSettings>()
                .Property(e => e.PasswordSettingValue)
                .IsUnicode(false);

            modelBuilder.Entity<Patients>()
                .Property(e => e.PatientID)
                .IsUnicode(false);

            modelBuilder.Entity<Patients>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<Patients>()
                .Property(e => e.LastName)
                .IsUnicode(false);

            modelBuilder.Entity<Patients>()
                .Property(e => e.FirstName)
                .IsUnicode(false);

            modelBuilder.Entity<Patients>()
                .Property(e => e.DOB)
                .IsUnicode(false);

            modelBuilder.Entity<Patients>()
                .Property(e => e.Gender)
                .IsUnicode(false);

            // Visit-prep rows reference a patient through the pair PatientID and OfficeID, which
            // EF pairs with the key properties of Patients in key order; the link is optional, so
            // a prep row may have no patient yet. Because OfficeID is also the prep row's required
            // office key, a linked patient always belongs to that same office.
            modelBuilder.Entity<Patients>()
                .HasMany(e => e.VisitAuditPrep)
                .WithOptional(e => e.Patients)
                .HasForeignKey(e => new { e.PatientID, e.OfficeID });

            // Visits use the same composite patient reference, so a visit with OfficeID "A" can
            // only point at a patient whose office is also "A".
            modelBuilder.Entity<Patients>()
                .HasMany(e => e.VisitMaster)
                .WithOptional(e => e.Patients)
                .HasForeignKey(e => new { e.PatientID, e.OfficeID });

            modelBuilder.Entity<Payors>()
                .Property(e => e.PayorID)
                .IsUnicode(false);

            modelBuilder.Entity<Payors>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<Payors>()
                .Property(e => e.PayorName)
                .IsUnicode(false);

            modelBuilder.Entity<Payors>()
                .Property(e => e.DefaultFeeScheduleID)
                .IsUnicode(false);

            // Attending providers can carry an optional payor reference built from OfficeID and
            // PayorID; a provider with no payor keeps the PayorID side null.
            modelBuilder.Entity<Payors>()
                .HasMany(e => e.ProvidersAttending)
                .WithOptional(e => e.Payors)
                .HasForeignKey(e => new { e.OfficeID, e.PayorID });

            // Prep rows and visits both name their payor through PayorID plus the row's own
            // OfficeID, so the payor, like the patient, is always from the visit's office.
            modelBuilder.Entity<Payors>()
                .HasMany(e => e.VisitAuditPrep)
                .WithOptional(e => e.Payors)
                .HasForeignKey(e => new { e.PayorID, e.OfficeID });

            modelBuilder.Entity<Payors>()
                .HasMany(e => e.VisitMaster)
                .WithOptional(e => e.Payors)
                .HasForeignKey(e => new { e.PayorID, e.OfficeID });

            modelBuilder.Entity<PointPreferences>()
                .Property(e => e.DepartmentID)
                .IsUnicode(false);

            modelBuilder.Entity<PointPreferences>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<PointPreferences>()
                .Property(e => e.PercentagesXML)
                .IsUnicode(false);

            modelBuilder.Entity<Points>()
                .Property(e => e.PointID)
                .IsUnicode(false);

            modelBuilder.Entity<Points>()
                .Property(e => e.PageID)
                .IsUnicode(false);

            modelBuilder.Entity<Points>()
                .Property(e => e.Note)
                .IsUnicode(false);

            modelBuilder.Entity<Points>()
                .Property(e => e.OtherGUID)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersAttending>()
                .Property(e => e.ProviderID)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersAttending>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersAttending>()
                .Property(e => e.LastName)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersAttending>()
                .Property(e => e.FirstName)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersAttending>()
                .Property(e => e.SpecialtyID)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersAttending>()
                .Property(e => e.FeeScheduleID)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersAttending>()
                .Property(e => e.PayorID)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersAttending>()
                .Property(e => e.Notes)
                .IsUnicode(false);

            // Billed-frequency rows may point at one attending provider through ProviderID and
            // OfficeID; with that pair null the row is not tied to a provider.
            modelBuilder.Entity<ProvidersAttending>()
                .HasMany(e => e.BilledFrequency)
                .WithOptional(e => e.ProvidersAttending)
                .HasForeignKey(e => new { e.ProviderID, e.OfficeID });

            // Prep rows reference their attending provider by AttendingProviderID together with
            // the shared OfficeID.
            modelBuilder.Entity<ProvidersAttending>()
                .HasMany(e => e.VisitAuditPrep)
                .WithOptional(e => e.ProvidersAttending)
                .HasForeignKey(e => new { e.AttendingProviderID, e.OfficeID });

            // ProvidersAttending has two separate collections of visits: this one through
            // AttendingProviderID, and VisitMasterAdditional below through AdditionalProviderID. A
            // single provider can appear in both, for example as the attending provider of one
            // visit and the additional provider of another.
            modelBuilder.Entity<ProvidersAttending>()
                .HasMany(e => e.VisitMaster)
                .WithOptional(e => e.ProvidersAttending)
                .HasForeignKey(e => new { e.AttendingProviderID, e.OfficeID });

            // AdditionalProvider is a second, optional provider on a visit; it uses its own
            // foreign key column, so setting it leaves the attending provider link untouched.
            modelBuilder.Entity<ProvidersAttending>()
                .HasMany(e => e.VisitMasterAdditional)
                .WithOptional(e => e.AdditionalProvider)
                .HasForeignKey(e => new { e.AdditionalProviderID, e.OfficeID });

            modelBuilder.Entity<ProvidersRequesting>()
                .Property(e => e.ProviderID)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersRequesting>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersRequesting>()
                .Property(e => e.FirstName)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersRequesting>()
                .Property(e => e.LastName)
                .IsUnicode(false);

            modelBuilder.Entity<ProvidersRequesting>()
                .Property(e => e.SpecialtyID)
                .IsUnicode(false);

            // Requesting providers form a separate table from attending providers, and visits and
            // prep rows link to them through RequestingProviderID plus OfficeID, both optional.
            modelBuilder.Entity<ProvidersRequesting>()
                .HasMany(e => e.VisitAuditPrep)
                .WithOptional(e => e.ProvidersRequesting)
                .HasForeignKey(e => new { e.RequestingProviderID, e.OfficeID });

            modelBuilder.Entity<ProvidersRequesting>()
                .HasMany(e => e.VisitMaster)
                .WithOptional(e => e.ProvidersRequesting)
                .HasForeignKey(e => new { e.RequestingProviderID, e.OfficeID });

            // ReportOptions stores saved report filters as non-Unicode strings; no relationships
            // are configured for it here, so OfficeID and UserID are plain columns as far as this
            // method goes.
            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.UserID)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.VisitSummaryXML)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.ReportOptionsID)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.ReportOptionsName)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.Status)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.Variance)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.BilledEM)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.Attending)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.Requesting)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.Specialty)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.Service)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.SubService)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.NoteMacro)
                .IsUnicode(false);

            modelBuilder.Entity<ReportOptions>()
                .Property(e => e.Reviewer)
                .IsUnicode(false);

            modelBuilder.Entity<Residents>()
                .Property(e => e.ResidentID)
                .IsUnicode(false);

            modelBuilder.Entity<Residents>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<Residents>()
                .Property(e => e.LastName)
                .IsUnicode(false);

            modelBuilder.Entity<Residents>()
                .Property(e => e.FirstName)
                .IsUnicode(false);

            // A visit may name a resident through ResidentID and OfficeID; prep rows have no
            // resident link in this mapping.
            modelBuilder.Entity<Residents>()
                .HasMany(e => e.VisitMaster)
                .WithOptional(e => e.Residents)
                .HasForeignKey(e => new { e.ResidentID, e.OfficeID });

            modelBuilder.Entity<RiskElements>()
                .Property(e => e.RiskElementID)
                .IsUnicode(false);

            modelBuilder.Entity<RiskElements>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<RiskElements>()
                .Property(e => e.RiskDescription)
                .IsUnicode(false);

            modelBuilder.Entity<Specialties>()
                .Property(e => e.SpecialtyID)
                .IsUnicode(false);

            modelBuilder.Entity<Specialties>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<Specialties>()
                .Property(e => e.Specialty)
                .IsUnicode(false);

            modelBuilder.Entity<Specialties>()
                .Property(e => e.SpecialtyNumber)
                .IsUnicode(false);

            modelBuilder.Entity<UserOffices>()
                .Property(e => e.UserID)
                .IsUnicode(false);

            modelBuilder.Entity<UserOffices>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<UserPreferences>()
                .Property(e => e.UserID)
                .IsUnicode(false);

            modelBuilder.Entity<UserPreferences>()
                .Property(e => e.LastOffice)
                .IsUnicode(false);

            modelBuilder.Entity<UserPreferences>()
                .Property(e => e.DefaultMDM)
                .IsUnicode(false);

            modelBuilder.Entity<Users>()
                .Property(e => e.UserID)
                .IsUnicode(false);

            modelBuilder.Entity<Users>()
                .Property(e => e.UserSecurityLevelID)
                .IsUnicode(false);

            modelBuilder.Entity<Users>()
                .Property(e => e.FirstName)
                .IsUnicode(false);

            modelBuilder.Entity<Users>()
                .Property(e => e.LastName)
                .IsUnicode(false);

            modelBuilder.Entity<Users>()
                .Property(e => e.Password)
                .IsUnicode(false);

            modelBuilder.Entity<Users>()
                .Property(e => e.CredentialID)
                .IsUnicode(false);

            modelBuilder.Entity<Users>()
                .Property(e => e.Machine)
                .IsUnicode(false);

            modelBuilder.Entity<Users>()
                .Property(e => e.MachineUser)
                .IsUnicode(false);

            // UserOffices is the link between users and offices; it is required on both sides with
            // cascade off, so a user or an office with link rows cannot be deleted until those
            // rows are removed.
            modelBuilder.Entity<Users>()
                .HasMany(e => e.UserOffices)
                .WithRequired(e => e.Users)
                .WillCascadeOnDelete(false);

            // Each user may have one preferences row whose primary key is also its reference to
            // the user, following the same shared-key pattern as PointPreferences.
            modelBuilder.Entity<Users>()
                .HasOptional(e => e.UserPreferences)
                .WithRequired(e => e.Users);

            modelBuilder.Entity<UserSecurityLevels>()
                .Property(e => e.UserSecurityLevelID)
                .IsUnicode(false);

            modelBuilder.Entity<UserSecurityLevels>()
                .Property(e => e.UserSecurityLevelName)
                .IsUnicode(false);

            // UserSecurityLevelSettingData is required by both UserSecurityLevels here and
            // UserSecurityLevelSettings below, so each data row pairs one security level with one
            // setting. Neither parent can be deleted while such rows remain.
            modelBuilder.Entity<UserSecurityLevels>()
                .HasMany(e => e.UserSecurityLevelSettingData)
                .WithRequired(e => e.UserSecurityLevels)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<UserSecurityLevelSettingData>()
                .Property(e => e.UserSecurityLevelID)
                .IsUnicode(false);

            modelBuilder.Entity<UserSecurityLevelSettings>()
                .Property(e => e.UserSecurityLevelSettingName)
                .IsUnicode(false);

            modelBuilder.Entity<UserSecurityLevelSettings>()
                .HasMany(e => e.UserSecurityLevelSettingData)
                .WithRequired(e => e.UserSecurityLevelSettings)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.VisitAuditPrepID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.PatientID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.AttendingProviderID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.RequestingProviderID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.UserID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.FeeScheduleID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.PayorID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.Notes)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.PatientStatus)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAuditPrep>()
                .Property(e => e.AuditedDocumentID)
                .IsUnicode(false);

            // Many-to-many between prep rows and note macros, stored in the join table
            // VisitAuditPrepNoteMacros. MapLeftKey belongs to the entity being configured, so
            // VisitAuditPrepID holds the prep row's key and NoteMacroID the macro's; swapping the
            // two names would point each column at the wrong table.
            modelBuilder.Entity<VisitAuditPrep>()
                .HasMany(e => e.NoteMacros1)
                .WithMany(e => e.VisitAuditPrep)
                .Map(m => m.ToTable("VisitAuditPrepNoteMacros")
                    .MapLeftKey("VisitAuditPrepID")
                    .MapRightKey("NoteMacroID"));

            modelBuilder.Entity<VisitCMSDecision>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAMADecision>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitDiagnosis>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            // These three columns, like Code and Description on VisitProcedures, are explicitly
            // Unicode, unlike the IDs around them; ProcedureCode is also part of the composite
            // foreign key to VisitProcedures configured at the end of this method.
            modelBuilder.Entity<VisitDiagnosis>()
                .Property(e => e.ProcedureCode)
                .IsUnicode(true);

            modelBuilder.Entity<VisitDiagnosis>()
                .Property(e => e.DiagnosisCode)
                .IsUnicode(true);

            modelBuilder.Entity<VisitDiagnosis>()
                .Property(e => e.DiagnosisDescription)
                .IsUnicode(true);

            modelBuilder.Entity<VisitExamElements>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            // VisitFinal keeps the provider's and user's codes and modifiers side by side, plus
            // fee schedule and variance text, all non-Unicode.
            modelBuilder.Entity<VisitFinal>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitFinal>()
                .Property(e => e.ProviderCode)
                .IsUnicode(false);

            modelBuilder.Entity<VisitFinal>()
                .Property(e => e.ProviderModifiers)
                .IsUnicode(false);

            modelBuilder.Entity<VisitFinal>()
                .Property(e => e.UserCode)
                .IsUnicode(false);

            modelBuilder.Entity<VisitFinal>()
                .Property(e => e.UserModifiers)
                .IsUnicode(false);

            modelBuilder.Entity<VisitFinal>()
                .Property(e => e.FeeScheduleID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitFinal>()
                .Property(e => e.Variance)
                .IsUnicode(false);

            modelBuilder.Entity<VisitHistory>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitHistoryLevels>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitHistoryUnobtainable>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.PatientID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.Status)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.AttendingProviderID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.RequestingProviderID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.UserID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.PayorID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.Notes)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.ChildVisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.ResidentID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.TeachingCode)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.AuditedDocumentID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.AdditionalProviderID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.SplitSharedCode)
                .IsUnicode(false);

            modelBuilder.Entity<VisitMaster>()
                .Property(e => e.ADUserSID)
                .IsUnicode(false);

            // VisitCMSDecision, VisitAMADecision, VisitFinal, VisitHistoryLevels,
            // VisitHistoryUnobtainable and VisitTrailblazerDecision are each one-to-zero-or-one
            // with a visit. Each of those rows uses the visit's key as its own primary key, so a
            // visit has at most one row in each of those tables, and none of them can be inserted
            // before its visit.
            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitCMSDecision)
                .WithRequired(e => e.VisitMaster);

            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitAMADecision)
                .WithRequired(e => e.VisitMaster);

            // Visit detail tables that hold many rows per visit, such as diagnoses, exam elements,
            // history, medical necessity, other questions and procedures, are required,
            // non-cascading children. Deleting a visit therefore needs every such row removed
            // first, and procedures can only be removed after the diagnoses that point at them.
            modelBuilder.Entity<VisitMaster>()
                .HasMany(e => e.VisitDiagnosis)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<VisitMaster>()
                .HasMany(e => e.VisitExamElements)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitFinal)
                .WithRequired(e => e.VisitMaster);

            modelBuilder.Entity<VisitMaster>()
                .HasMany(e => e.VisitHistory)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitHistoryLevels)
                .WithRequired(e => e.VisitMaster);

            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitHistoryUnobtainable)
                .WithRequired(e => e.VisitMaster);

            // Self-reference between visits: ChildVisitID on a visit points at another visit,
            // exposed as ChildVisit, and VisitMaster1 collects the visits pointing at this one. If
            // visit B has ChildVisitID = "A", then B.ChildVisit is A and B appears in
            // A.VisitMaster1. The link is optional, so a null ChildVisitID means no link.
            modelBuilder.Entity<VisitMaster>()
                .HasMany(e => e.VisitMaster1)
                .WithOptional(e => e.ChildVisit)
                .HasForeignKey(e => e.ChildVisitID);

            modelBuilder.Entity<VisitMaster>()
                .HasMany(e => e.VisitMedicalNecessity)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<VisitMaster>()
                .HasMany(e => e.VisitOtherQuestions)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<VisitMaster>()
                .HasMany(e => e.VisitProcedures)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitTrailblazerDecision)
                .WithRequired(e => e.VisitMaster);

            // Note macros attached to a visit are kept in the join table VisitNoteMacros, with
            // VisitID as the visit side and NoteMacroID as the macro side, separate from the join
            // table used by prep rows.
            modelBuilder.Entity<VisitMaster>()
                .HasMany(e => e.NoteMacros)
                .WithMany(e => e.VisitMaster)
                .Map(m => m.ToTable("VisitNoteMacros")
                    .MapLeftKey("VisitID")
                    .MapRightKey("NoteMacroID"));

            modelBuilder.Entity<VisitMedicalNecessity>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitOtherQuestions>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            // Procedure code and description are Unicode, while the modifier below stays
            // non-Unicode like the other short codes in this model.
            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.Code)
                .IsUnicode(true);

            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.Description)
                .IsUnicode(true);

            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.modifier)
                .IsUnicode(false);

            // Per-procedure fee and RVU use the same precision 53, scale 0 facet as the fee
            // schedule columns they are copied or compared against.
            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.fee)
                .HasPrecision(53, 0);

            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.RVU)
                .HasPrecision(53, 0);

            // Each diagnosis belongs to one procedure row of the same visit. The four-part key
            // VisitID, Provider, Ordinal and ProcedureCode is paired in key order with the key of
            // VisitProcedures, so a diagnosis with Ordinal 2 and code "X" for a visit only matches
            // the procedure with that same visit, provider, ordinal and code. No cascade is set
            // here, so EF's default for required links applies to deletes.
            modelBuilder.Entity<VisitProcedures>()
                .HasMany(e => e.VisitDiagnosis)
                .WithRequired(e => e.VisitProcedures)
                .HasForeignKey(e => new { e.VisitID, e.Provider, e.Ordinal, e.ProcedureCode });

            // VisitTrailblazerDecision is keyed by VisitID alone, matching its one-to-zero-or-one
            // link to VisitMaster configured above.
            modelBuilder.Entity<VisitTrailblazerDecision>()
                .Property(e => e.VisitID)
                .IsUnicode(false);
        }
    }
}
