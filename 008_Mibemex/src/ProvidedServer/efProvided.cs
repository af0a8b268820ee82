/*
 * Entity Framework context for the server tables. It exposes one DbSet per entity type for
 * querying and tracking, and one wrapper around a stored function. The model is meant to come from
 * a designer-generated mapping, not from code, which is why model building by convention throws.
 * Callers create an instance with a connection string or with the configured named connection,
 * then read through the sets or call the function.
 */
namespace ProvidedServer
{
    using System;
    using System.Data.Entity;
    using System.Data.Entity.Core.Objects;
    using System.Data.Entity.Infrastructure;
    
    public partial class efProvided : DbContext
    {
        /// <summary>
        /// Passes the string straight to DbContext, which treats it as a connection string or as
        /// "name=..." for a configured entry.
        /// </summary>
        public efProvided(string connectionString)
              : base(connectionString)
        {
        }

        /// <summary>
        /// The "name=" form makes Entity Framework look up the efProvided entry in the application
        /// configuration file instead of guessing a database by convention.
        /// </summary>
        public efProvided()
            : base("name=efProvided")
        {
        }
    
        /// <summary>
        /// Entity Framework calls this only when it has to build the model from code. Throwing here
        /// makes a connection string that lacks the mapping metadata fail loudly instead of
        /// producing a code-first model that does not match the database.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        /// <summary>
        /// Each set maps one entity type to its table; queries through a set are translated to SQL,
        /// and changes made through it are tracked by this context.
        /// </summary>
        public virtual DbSet<Action> Action { get; set; }
        public virtual DbSet<ActionTypes> ActionTypes { get; set; }
        public virtual DbSet<Addon> Addon { get; set; }
        public virtual DbSet<AddonFor> AddonFor { get; set; }
        public virtual DbSet<Areas> Areas { get; set; }
        public virtual DbSet<AuditTrailArea> AuditTrailArea { get; set; }
        public virtual DbSet<Carriers> Carriers { get; set; }
        public virtual DbSet<CPTCodes> CPTCodes { get; set; }
        public virtual DbSet<CPTRubrics> CPTRubrics { get; set; }
        public virtual DbSet<DatabaseVersion> DatabaseVersion { get; set; }
        public virtual DbSet<DiagnosisCodes> DiagnosisCodes { get; set; }
        public virtual DbSet<ElementTypes> ElementTypes { get; set; }
        public virtual DbSet<ExamElements> ExamElements { get; set; }
        public virtual DbSet<ExamGuideline> ExamGuideline { get; set; }
        public virtual DbSet<ExamSystemAreas> ExamSystemAreas { get; set; }
        public virtual DbSet<ExamTypes> ExamTypes { get; set; }
        public virtual DbSet<GPCI> GPCI { get; set; }
        public virtual DbSet<HistoryCompletePFSH> HistoryCompletePFSH { get; set; }
        public virtual DbSet<HistoryElements> HistoryElements { get; set; }
        public virtual DbSet<HistoryIntervalServices> HistoryIntervalServices { get; set; }
        public virtual DbSet<historyScreen> historyScreen { get; set; }
        public virtual DbSet<HistoryTypes> HistoryTypes { get; set; }
        public virtual DbSet<IntervalTypes> IntervalTypes { get; set; }
        public virtual DbSet<MDMElements> MDMElements { get; set; }
        public virtual DbSet<MDMTypes> MDMTypes { get; set; }
        public virtual DbSet<MedicalNecessityQuestions> MedicalNecessityQuestions { get; set; }
        public virtual DbSet<Modifiers> Modifiers { get; set; }
        public virtual DbSet<NationalBilledData> NationalBilledData { get; set; }
        public virtual DbSet<OtherQuestions> OtherQuestions { get; set; }
        public virtual DbSet<PasswordSettings> PasswordSettings { get; set; }
        public virtual DbSet<Procedures> Procedures { get; set; }
        public virtual DbSet<QuestionTypes> QuestionTypes { get; set; }
        public virtual DbSet<ReportOptions> ReportOptions { get; set; }
        public virtual DbSet<Reports> Reports { get; set; }
        public virtual DbSet<RiskElements> RiskElements { get; set; }
        public virtual DbSet<RVU> RVU { get; set; }
        public virtual DbSet<RVUConversion> RVUConversion { get; set; }
        public virtual DbSet<ServiceTypes> ServiceTypes { get; set; }
        public virtual DbSet<Specialties> Specialties { get; set; }
        public virtual DbSet<SubServiceTypes> SubServiceTypes { get; set; }
        public virtual DbSet<QuestionValidation> QuestionValidation { get; set; }
        public virtual DbSet<ConsultQuestions> ConsultQuestions { get; set; }
        public virtual DbSet<IncidentToQuestions> IncidentToQuestions { get; set; }
        public virtual DbSet<TeachingPhysicianQuestions> TeachingPhysicianQuestions { get; set; }
        public virtual DbSet<WelcomeToMedicareQuestions> WelcomeToMedicareQuestions { get; set; }
        public virtual DbSet<PreventiveSplitVisitQuestions> PreventiveSplitVisitQuestions { get; set; }
    
        /// <summary>
        /// Calls the stored function through the underlying ObjectContext. The non-generic
        /// ExecuteFunction returns an affected-row count, not the matching rows.
        /// </summary>
        public virtual int getDianosisCode(string searchString, Nullable<bool> codeFirst, Nullable<System.DateTime> visitDate)
        {
            // A null search string becomes a typed parameter with no value, so the database
            // receives a typed null.
            var searchStringParameter = searchString != null ?
                new ObjectParameter("SearchString", searchString) :
                new ObjectParameter("SearchString", typeof(string));
    
            // Same pattern: an unset flag or date is sent as a typed null, not omitted.
            var codeFirstParameter = codeFirst.HasValue ?
                new ObjectParameter("CodeFirst", codeFirst) :
                new ObjectParameter("CodeFirst", typeof(bool));
    
            var visitDateParameter = visitDate.HasValue ?
                new ObjectParameter("VisitDate", visitDate) :
                new ObjectParameter("VisitDate", typeof(System.DateTime));
    
            // The function name and the three parameter names must match the function import in
            // the model, or the call fails at run time.
            return ((IObjectContextAdapter)this).ObjectContext.ExecuteFunction("getDianosisCode", searchStringParameter, codeFirstParameter, visitDateParameter);
        }
    }
}
