/*
 * Gives the office server a single Entity Framework 6 context over the office database. It holds
 * stored-procedure wrappers for logins, lockouts, fee schedules and deletions, helpers for
 * starting, sharing and committing transactions, a batched save, the entity sets, and the fluent
 * mapping for those sets. The wrappers send their arguments as EF format-item parameters, then
 * either run the procedure or read its first row or all of its rows. BatchSaveChanges runs
 * SaveChanges inside its own transaction while IsBatching is set. It then replays whatever
 * DbCommands sit in BatchCommands as a few multi-statement requests with renumbered parameters,
 * and commits only after the last one. OnModelCreating fixes the column types, keys and cascade
 * rules that EF uses when it builds queries and updates.
 */
namespace OfficeServer
{
    using Mibemex.DataAccess.Office;
    using Mibemex.DataAccess.Office.Active_Directory;
    using Mibemex.DataAccess.Office.SQLTypes;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.ModelConfiguration.Conventions;
    using System.Data.SqlClient;
    using System.Linq;
    using System.Text;
    using System.Text.RegularExpressions;

    /// <summary>
    /// EF takes its code-based configuration for this context from clsOfficeEFConfiguration; the
    /// attribute ties that type to the context so EF finds it before the context is first used.
    /// </summary>
    [DbConfigurationType(typeof(clsOfficeEFConfiguration))]
    public class efOffice : DbContext
    {
        /// <summary>
        /// Upper bound on statements joined into one request by BatchSaveChanges. Once a request
        /// holds this many, it is flushed before the next command is added.
        /// </summary>
        const int MAXIMUM_BATCH_SIZE = 50;
        /// <summary>
        /// Upper bound on parameters in one batched request. A command that would push the running
        /// total past it starts a new request, unless it is the first command in the current one.
        /// </summary>
        const int PARAMETER_LIMIT = 1000;

        /// <summary>
        /// Set by BatchSaveChanges only while it gathers commands: before SaveChanges and again
        /// between flushes. It is false while each built request runs and after the method returns,
        /// including on failure.
        /// </summary>
        public bool IsBatching = false;
        /// <summary>
        /// Commands gathered during a batched save. BatchSaveChanges creates a fresh list before
        /// calling SaveChanges, then replays and disposes every command in it and sets it back to
        /// null, so it is null outside that call.
        /// </summary>
        public List<DbCommand> BatchCommands;

        /// <summary>
        /// Runs DeleteUsers for one user. EF turns the {0} format item into a DbParameter, so the
        /// ID is sent as a value rather than spliced into the SQL text; the wrappers below pass
        /// their arguments the same way.
        /// </summary>
        public void DeleteUsers(String UserID)
        {
            Database.ExecuteSqlCommand("DeleteUsers @UserID={0}", UserID);
        }

        public void UnlockUser(String UserID,bool all)
        {
            Database.ExecuteSqlCommand("UnlockUser @UserID={0}, @All={1}", UserID,all ? 1 : 0);
        }
        /// <summary>
        /// Calls HandleOrphanData with no arguments and discards the affected-row count that
        /// ExecuteSqlCommand returns.
        /// </summary>
        public void HandleOrphanData()
        {
            Database.ExecuteSqlCommand("HandleOrphanData");
        }

        /// <summary>
        /// Sends the row ID, office, table name and column name to
        /// sp_BeforeMangementRowDelete_Set_Null as four parameter values, so the table and column
        /// arrive as data, not as identifiers in the SQL text.
        /// </summary>
        public void SetRefsNull(String ItemID, String OfficeID, String Table, String Column)
        {
            Database.ExecuteSqlCommand("sp_BeforeMangementRowDelete_Set_Null @ID={0}, @OfficeID={1}, @TableName={2}, @ColumnName={3}", ItemID, OfficeID, Table, Column);
        }

        /// <summary>
        /// Runs DeleteVisitsWithNoteMacros with the office ID. Like the other void wrappers, it
        /// blocks until the procedure finishes and ignores the row count.
        /// </summary>
        public void DeleteVisitsInOffice(String OfficeID)
        {
            this.Database.ExecuteSqlCommand("DeleteVisitsWithNoteMacros @officeID={0}", OfficeID);
        }

        public void UpdateUserLoggedIn(String ItemID, String OfficeID, bool LoggedIn, String MachineName, String UserName)
        {
            Database.ExecuteSqlCommand("UpdateLoggedIn @UserID={0}, @OfficeID={1}, @LoggedIn={2}, @MachineName={3}, @MachineUser={4}", ItemID, OfficeID, LoggedIn ? 1 : 0, MachineName, UserName);
        }
        /// <summary>
        /// Sends the user's SID, first and last names and AutoName flag (as 1 or 0), plus the login
        /// state as 1 or 0 and the session number. The user must not be null, because its members
        /// are read before the call is made.
        /// </summary>
        public void UpdateADUserLoggedIn(ADUser user, String OfficeID, bool LoggedIn, String MachineName,int SessionID)
        {
            Database.ExecuteSqlCommand("UpdateADLoggedIn @UserSID={0}, @OfficeID={1}, @FirstName={2}, @LastName={3}, @AutoName={4}, @LoggedIn={5}, @MachineName={6}, @SessionID={7}"
                , user.UserSID, OfficeID,user.FirstName, user.LastName, user.AutoName ? 1 : 0, LoggedIn ? 1 : 0, MachineName, SessionID);
        }

        public void CopyFeeSchedule(String SourceOffice, String TargetOffice, String NewID, String OldID)
        {
            Database.ExecuteSqlCommand("CopyFeeSchedule @baseOfficeID={0}, @targetOfficeID={1}, @newFeeScheduleID={2}, @oldFeeScheduleID={3}", SourceOffice, TargetOffice, NewID, OldID);
        }
        public void CopyReplaceFeeSchedule(String SourceOffice, String TargetOffice, String NewID, String OldID)
        {
            Database.ExecuteSqlCommand("CopyReplaceFeeSchedule @baseOfficeID={0}, @targetOfficeID={1}, @targetFeeScheduleID={2}, @baseFeeScheduleID={3}", SourceOffice, TargetOffice, NewID, OldID);
        }

        /// <summary>
        /// Reads every integer row the procedure returns into a list, so an empty list means no
        /// rows came back. The timeout is passed through unchanged.
        /// </summary>
        public ICollection<int> CheckOfficeLoggedIn(String UserID, String OfficeID, int timeout)
        {
            return Database.SqlQuery<int>("CheckOfficeLoggedIn @UserID={0}, @OfficeID={1}, @timeout={2}", UserID, OfficeID, timeout).ToList();
        }

        /// <summary>
        /// Same shape as CheckOfficeLoggedIn: all int rows, selected by user ID, machine name and
        /// machine user.
        /// </summary>
        public ICollection<int> CheckUserLoggedIn(String UserID, String MachineName, String UserName)
        {
            return Database.SqlQuery<int>("CheckUserLoggedIn @UserID={0}, @MachineName={1}, @MachineUser={2}", UserID, MachineName, UserName).ToList();
        }

        /// <summary>
        /// Only the first row is read. With no row, FirstOrDefault gives 0, so an empty result
        /// looks the same as a count of zero.
        /// </summary>
        public int CheckUsersLoggedIntoOffice(String OfficeID)
        {
            return Database.SqlQuery<int>("CheckUsersLoggedIntoOffice @OfficeID={0}", OfficeID).FirstOrDefault();
        }

        /// <summary>
        /// Returns the first bool row, or false when the procedure returns nothing, so an empty
        /// result reads as not locked out.
        /// </summary>
        public bool CheckUserLockedOut(String UserID)
        {
            return Database.SqlQuery<bool>("CheckUserLockedOut @UserID={0}", UserID).FirstOrDefault();
        }

        /// <summary>
        /// The procedure is called for its update and its bool result alike; as above, no row
        /// yields false.
        /// </summary>
        public bool UpdateFailedLogins(String UserID)
        {
            return Database.SqlQuery<bool>("UpdateFailedLogins @UserID={0}", UserID).FirstOrDefault();
        }

        /// <summary>
        /// Maps each row of getDeletedOffices onto AuditTrail by column name. Database.SqlQuery
        /// results are not tracked by the context, so changing them and calling SaveChanges writes
        /// nothing.
        /// </summary>
        public ICollection<AuditTrail> getDeletedOffices()
        {
            return Database.SqlQuery<AuditTrail>("getDeletedOffices").ToList();
        }

        /// <summary>
        /// List overload. Both code lists are built by clsSQLTypes.StringListParameter and passed,
        /// with the schedule ID, as ready-made SqlParameters whose names appear directly in the SQL
        /// text. No format items are used. Rows come back as untracked FeeScheduleData.
        /// </summary>
        public ICollection<FeeScheduleData> getFeesAndRVUs(IEnumerable<String> Procedures, IEnumerable<String> Modifiers, String FeeScheduleID)
        {
            SqlParameter procedures = clsSQLTypes.StringListParameter("@Procedures",Procedures);
            SqlParameter modifiers = clsSQLTypes.StringListParameter("@Modifiers",Modifiers);
            SqlParameter fsID = new SqlParameter("@FeeScheduleID", FeeScheduleID);

            return Database.SqlQuery<FeeScheduleData>("getFeesAndRVUs @Procedures=@Procedures, @Modifiers=@Modifiers, @FeeScheduleID=@FeeScheduleID",procedures,modifiers,fsID).ToList();
        }
        public ICollection<FeeScheduleData> getFeesAndRVUs(String Procedures, String Modifiers, String FeeScheduleID)
        {
            return Database.SqlQuery<FeeScheduleData>("getFeesAndRVUs @p={0}, @m={1}, @FeeScheduleID={2}", Procedures, Modifiers, FeeScheduleID).ToList();
        }

        /// <summary>
        /// Returns the procedure's first int row.
        /// </summary>
        public int CreateFeeSchedule(String FeeScheduleID, String OfficeID, String Name, DateTime EffectiveDate, String ProvDB)
        {            
            try
            {
                return Database.SqlQuery<int>("CreateFeeSchedule @FeescheduleID={0}, @OfficeID={1}, @FeescheduleName={2}, @EffectiveDate={3}, @dbname={4}", FeeScheduleID, OfficeID, Name, EffectiveDate, ProvDB).First();
            }
            catch
            {
                // Any exception is turned into -1, whether it comes from the call or from First
                // finding no row.
                return -1;
            }
        }
        public int DeletePatients(String PatientIDs, String OfficeID)
        {	
            return Database.SqlQuery<int>("DeletePatients @p={0}, @o={1}", PatientIDs, OfficeID)
                .First();
        }
        /// <summary>
        /// Uses the connection string named efOffice from the application config and leaves the
        /// initializer setting untouched.
        /// </summary>
        public efOffice()
            : base("name=efOffice")
        {
        }

        /// <summary>
        /// Accepts either a full connection string or the name=... form, as the DbContext base
        /// constructor does.
        /// </summary>
        public efOffice(string connectionString)
            : base(connectionString)
        {
            // SetInitializer is static per context type. Once this constructor has run, database
            // initialization is off for every efOffice in the AppDomain, including ones created
            // later with the parameterless constructor.
            Database.SetInitializer<efOffice>(null);
        }

        /// <summary>
        /// The caller owns the returned transaction and must commit or roll it back and dispose it.
        /// While it is open, this context's commands and SaveChanges run inside it.
        /// </summary>
        public DbContextTransaction StartTransaction(System.Data.IsolationLevel level)
        {
            return Database.BeginTransaction(level);
        }

        /// <summary>
        /// Joins the underlying DbTransaction of a transaction started on another context, so the
        /// work of both contexts commits or rolls back together. The transaction has to be on the
        /// connection this context uses.
        /// </summary>
        public void UseTransaction(DbContextTransaction transaction)
        {
            Database.UseTransaction(transaction.UnderlyingTransaction);
        }

        /// <summary>
        /// Same as above for a raw DbTransaction; passing null detaches the context from any
        /// external transaction.
        /// </summary>
        public void UseTransaction(DbTransaction transaction)
        {
            Database.UseTransaction(transaction);
        }

        /// <summary>
        /// Does nothing when no transaction is current; otherwise it commits. The transaction is
        /// not disposed here.
        /// </summary>
        public void CommitTransaction()
        {
            if (Database.CurrentTransaction != null)
            {
                Database.CurrentTransaction.Commit();
                // Clears the context's current transaction so later commands and saves do not try
                // to run in the committed one.
                Database.UseTransaction(null);
            }
        }

        /// <summary>
        /// Batches individual saves at the Database level
        /// </summary>
        public int BatchSaveChanges(System.Data.IsolationLevel level = IsolationLevel.ReadCommitted)
        {
            // Reads the BatchSave setting. When it is off, the call is a plain SaveChanges and the
            // isolation level argument is ignored; when it is on, the steps below run.
            if (new Mibemex.MibemexConfiguration().GetBool("BatchSave", false, false, true))
            {
                // Declared outside the try so that the catch and finally can roll it back and
                // dispose it. It stays null if BeginTransaction throws, which is why those calls
                // are null-conditional.
                DbContextTransaction transaction = null;
                // The fresh list and the flag are in place before SaveChanges runs, so any command
                // gathered during it lands in a new, empty list.
                BatchCommands = new List<DbCommand>();
                IsBatching = true;
                // This becomes the method's result: the count SaveChanges reports, not the number
                // of statements replayed afterwards.
                int changes = 0;
                // cmd holds the SQL text of the request being built and ps its parameters; both
                // are cleared after every flush.
                StringBuilder cmd = new StringBuilder();
                List<SqlParameter> ps = new List<SqlParameter>();

                try
                {
                    // The whole save, including every flushed request, runs in this one
                    // transaction, so a failure in any request rolls all of it back.
                    transaction = Database.BeginTransaction(level);
                    changes = SaveChanges();

                    // With no gathered commands there is nothing to flush; the save is still
                    // committed below.
                    if (BatchCommands.Count > 0)
                    {
                        // paramCounter runs across the whole save and is not reset on flush, so
                        // names never repeat. If one request used @p1 to @p3, the next starts at
                        // @p4.
                        int paramCounter = 1;
                        // Counts the statements in the request being built, toward
                        // MAXIMUM_BATCH_SIZE.
                        int opCounter = 0;

                        foreach (DbCommand c in BatchCommands)
                        {
                            // Trimmed so the trailing-semicolon check below sees the real last
                            // character.
                            string query = c.CommandText?.Trim();

                            // limit 50 queries per batch or 1000 parameters per batch
                            if (opCounter >= MAXIMUM_BATCH_SIZE || (opCounter > 0 && c.Parameters.Count + ps.Count > PARAMETER_LIMIT))
                            {
                                // Worked example: after 41 commands of 24 parameters each, ps
                                // holds 984, and a 42nd command with 24 would make 1008. The 41
                                // are therefore sent first and the 42nd opens a new request. The
                                // count uses every parameter of the command, named or not. The
                                // opCounter > 0 guard lets a single command with more than 1000
                                // parameters go alone instead of flushing an empty request. The
                                // flag reads false while the request runs.
                                IsBatching = false;
                                // DoNotEnsureTransaction keeps EF from opening a transaction of
                                // its own. The request runs in the one begun above, which the
                                // context still holds as current.
                                this.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, cmd.ToString(), ps.ToArray());
                                // Resetting the text, parameters and statement count starts the
                                // next request; paramCounter keeps counting.
                                cmd.Clear();
                                ps.Clear();
                                opCounter = 0;
                                IsBatching = true;
                            }

                            // Each named parameter is copied under a new sequential name, and the
                            // query text is rewritten to match. Parameters with a null or empty
                            // name are neither copied nor numbered.
                            foreach (DbParameter orig in c.Parameters)
                            {
                                if (!String.IsNullOrEmpty(orig.ParameterName))
                                {
                                    // Sequential names of the form @p1, @p2 and so on replace the
                                    // names the command came with.
                                    string paramName = "@p" + paramCounter.ToString();

                                    // Only Value and DbType carry over to the copy; the original's
                                    // size, precision, scale and direction are not set on it.
                                    SqlParameter p = new SqlParameter(paramName, orig.Value)
                                    {
                                        DbType = orig.DbType
                                    };
                                    
                                    ps.Add(p);

                                    // The negative lookahead stops a name from matching the start
                                    // of a longer one, so replacing @1 leaves @10 alone. Example:
                                    // as the first command, text using @0 and @1 becomes text
                                    // using @p1 and @p2.
                                    Regex rgx = new Regex(orig.ParameterName + @"(?!\d)");
                                    query = rgx.Replace(query, paramName);
                                    // Advanced only when a parameter was actually copied, so the
                                    // numbering has no gaps.
                                    paramCounter++;
                                }
                            }

                            // Statements are joined with a semicolon and a newline. Text that
                            // already ends in a semicolon is appended as it is, with no newline
                            // added.
                            if (!query.EndsWith(";"))
                            {
                                query += ";\n";
                            }

                            cmd.Append(query);
                            // Counts statements, not parameters, toward the 50-statement limit.
                            opCounter++;
                        }
                        // Cleared before the final request; the finally block clears it again on
                        // every path.
                        IsBatching = false;
                        // Sends whatever the loop left in cmd, skipping the call if the text is
                        // empty or whitespace.
                        if (!String.IsNullOrEmpty(cmd.ToString().Trim()))
                        {
                            this.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, cmd.ToString(), ps.ToArray());
                        }
                    }
                    // Commit happens only after SaveChanges and every replayed request have
                    // succeeded.
                    transaction.Commit();
                }
                catch (Exception exc)
                {
                    // A failure in BeginTransaction, SaveChanges or any replayed request rolls the
                    // whole save back before the exception is rethrown to the caller.
                    transaction?.Rollback();
                    throw exc;
                }
                finally
                {
                    // Runs on success and failure alike. It disposes the transaction, clears the
                    // flag, disposes every gathered command and drops the list, so BatchCommands
                    // is null again once the method returns.
                    transaction?.Dispose();
                    IsBatching = false;
                    foreach (DbCommand c in BatchCommands)
                    {
                        c?.Dispose();
                    }
                    BatchCommands = null;
                }
                return changes;
            }
            else
                return SaveChanges();
        }

        /// <summary>
        /// Entity sets for LINQ queries and change tracking. Types that need non-default column
        /// types, keys or relationships are configured in OnModelCreating.
        /// </summary>
        public virtual DbSet<ActionType> ActionType { get; set; }
        public virtual DbSet<Administrator> Administrator { get; set; }
        public virtual DbSet<ADOffices> ADOffices { get; set; }
        public virtual DbSet<ADUserData> ADUserData { get; set; }
        public virtual DbSet<ADPrincipals> ADPrincipals { get; set; }
        public virtual DbSet<ADUserOffices> ADUserOffices { get; set; }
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
        /// These three sets are queried like the others; OnModelCreating only marks their ID
        /// columns as non-Unicode.
        /// </summary>
        public virtual DbSet<v_OfficePoints> v_OfficePoints { get; set; }
        public virtual DbSet<vwAuditLogMasterCrossOffice> vwAuditLogMasterCrossOffice { get; set; }
        public virtual DbSet<vwAuditLogMasterCrossVisit> vwAuditLogMasterCrossVisit { get; set; }


        /// <summary>
        /// EF runs this once per context type when it first builds the model and caches the result
        /// for later instances, so changes here take effect only in a new AppDomain.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Tables with no explicit schema map to dbo.
            modelBuilder.HasDefaultSchema("dbo");
            // Every AuditTrail row needs an ActionType, joined on its ActionType column. The
            // navigation is ActionType1 because a class cannot have two members with the same
            // name. With cascade off, EF will not delete audit rows along with their action type.
            modelBuilder.Entity<ActionType>()
                .HasMany(e => e.AuditTrail)
                .WithRequired(e => e.ActionType1)
                .HasForeignKey(e => e.ActionType)
                .WillCascadeOnDelete(false);

            // IsUnicode(false) maps the string to varchar rather than nvarchar. EF then sends
            // non-Unicode parameters for the column, and every similar call below does the same
            // for its column.
            modelBuilder.Entity<Administrator>()
                .Property(e => e.AdministratorID)
                .IsUnicode(false);

            modelBuilder.Entity<Administrator>()
                .Property(e => e.Password)
                .IsUnicode(false);

            modelBuilder.Entity<ADOffices>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<ADPrincipals>()
                .Property(e => e.UserSecurityLevelID)
                .IsUnicode(false);

            // Each ADPrincipals row owns its office links, joined on ObjectSID. No cascade setting
            // is given here, so EF's convention for required relationships applies.
            modelBuilder.Entity<ADPrincipals>()
                .HasMany(e => e.Offices)
                .WithRequired(e => e.ADPrincipal)
                .HasForeignKey(e => e.ObjectSID);

            // One-way optional link to a security level, with no navigation back and no foreign
            // key named here, so EF picks the key column by convention.
            modelBuilder.Entity<ADPrincipals>()
                .HasOptional(e => e.UserSecurityLevel);


            // ADUserOffices rows need their ADUserData, joined on UserSID, and deleting the user
            // data does not cascade to them.
            modelBuilder.Entity<ADUserData>()
                .HasMany(e => e.ADUserOffices)
                .WithRequired(e => e.ADUserData)
                .HasForeignKey(e => e.UserSID)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<ADUserData>()
                .Property(e => e.Machine)
                .IsUnicode(false);

            modelBuilder.Entity<ADUserOffices>()
                .Property(e => e.OfficeID)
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

            // A document can be the audited document of many prep rows and visits, each pointing
            // at it through AuditedDocumentID. The link is optional, so those rows may have none.
            modelBuilder.Entity<Documents>()
                .HasMany(e => e.VisitAuditPrep)
                .WithOptional(e => e.Documents)
                .HasForeignKey(e => e.AuditedDocumentID);

            modelBuilder.Entity<Documents>()
                .HasMany(e => e.VisitMaster)
                .WithOptional(e => e.Documents)
                .HasForeignKey(e => e.AuditedDocumentID);

            // Self-reference: Documents2 is a document's parent, found through DocumentParentID,
            // and Documents1 lists its children. A null DocumentParentID marks a top-level
            // document.
            modelBuilder.Entity<Documents>()
                .HasMany(e => e.Documents1)
                .WithOptional(e => e.Documents2)
                .HasForeignKey(e => e.DocumentParentID);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.FeescheduleID)
                .IsUnicode(false);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.Code)
                .IsUnicode(false);

            // decimal(9,2) allows seven digits before the point, so fees go up to 9,999,999.99 and
            // are stored at two decimal places.
            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.NonFacilityFee)
                .HasPrecision(9, 2);

            // decimal(9,5) allows four digits before the point and five after, so an RVU can reach
            // 9,999.99999. The RVU columns that follow use the same setting.
            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.MalpracticeRVU)
                .HasPrecision(9, 5);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.NonFacilityPERVU)
                .HasPrecision(9, 5);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.WorkRVU)
                .HasPrecision(9, 5);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.NonFacilityTotalRVU)
                .HasPrecision(9, 5);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.Modifier)
                .IsUnicode(false);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.FacilityFee)
                .HasPrecision(9, 2);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.FacilityPERVU)
                .HasPrecision(9, 5);

            modelBuilder.Entity<FeeScheduleData>()
                .Property(e => e.FacilityTotalRVU)
                .HasPrecision(9, 5);

            modelBuilder.Entity<FeeSchedules>()
                .Property(e => e.FeeScheduleID)
                .IsUnicode(false);

            modelBuilder.Entity<FeeSchedules>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<FeeSchedules>()
                .Property(e => e.FeeScheduleName)
                .IsUnicode(false);

            // A payor's DefaultFeeScheduleID may point at one fee schedule, whose Payors
            // collection then lists that payor.
            modelBuilder.Entity<FeeSchedules>()
                .HasMany(e => e.Payors)
                .WithOptional(e => e.FeeSchedules)
                .HasForeignKey(e => e.DefaultFeeScheduleID);

            modelBuilder.Entity<Images>()
                .Property(e => e.ImageID)
                .IsUnicode(false);

            // Every page needs an image. No foreign key is named here, so EF picks it by
            // convention, and deleting an image does not cascade to its pages.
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

            // Many-to-many through the VisitAuditPrepNoteMacros table, which has no entity class.
            // It holds NoteMacroID and VisitAuditPrepID pairs, and EF inserts or deletes those
            // rows as either collection changes.
            modelBuilder.Entity<NoteMacros>()
                .HasMany(e => e.VisitAuditPrep)
                .WithMany(e => e.NoteMacros1)
                .Map(m => m.ToTable("VisitAuditPrepNoteMacros").MapLeftKey("NoteMacroID").MapRightKey("VisitAuditPrepID"));

            // Same pattern for visits, through VisitNoteMacros with its VisitID column.
            modelBuilder.Entity<NoteMacros>()
                .HasMany(e => e.VisitMaster)
                .WithMany(e => e.NoteMacros)
                .Map(m => m.ToTable("VisitNoteMacros").MapLeftKey("NoteMacroID").MapRightKey("VisitID"));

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

            // One-to-zero-or-one: PointPreferences shares its office's key, and deleting the
            // office deletes its preferences too.
            modelBuilder.Entity<Offices>()
                .HasOptional(e => e.PointPreferences)
                .WithRequired(e => e.Offices)
                .WillCascadeOnDelete();

            // Report options may belong to an office; when one does, deleting the office deletes
            // them as well.
            modelBuilder.Entity<Offices>()
                .HasMany(e => e.ReportOptions)
                .WithOptional(e => e.Offices)
                .WillCascadeOnDelete();

            modelBuilder.Entity<Pages>()
                .Property(e => e.DocumentID)
                .IsUnicode(false);

            modelBuilder.Entity<Pages>()
                .Property(e => e.PageID)
                .IsUnicode(false);

            modelBuilder.Entity<Pages>()
                .Property(e => e.ImageID)
                .IsUnicode(false);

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

            // Patients has a two-part key, so each prep row and visit carries both a patient ID
            // and an office ID to reference it. Either kind of row may have no patient.
            modelBuilder.Entity<Patients>()
                .HasMany(e => e.VisitAuditPrep)
                .WithOptional(e => e.Patients)
                .HasForeignKey(e => new { e.PatientID, e.OfficeID });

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

            // Payors also has a two-part key. Attending providers, prep rows and visits each refer
            // to a payor through a pair of their own columns, and every one of these links is
            // optional.
            modelBuilder.Entity<Payors>()
                .HasMany(e => e.ProvidersAttending)
                .WithOptional(e => e.Payors)
                .HasForeignKey(e => new { e.OfficeID, e.PayorID });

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

            // A billed-frequency list may belong to an attending provider, found through its
            // ProviderID and OfficeID.
            modelBuilder.Entity<ProvidersAttending>()
                .HasMany(e => e.BilledFrequency)
                .WithOptional(e => e.ProvidersAttending)
                .HasForeignKey(e => new { e.ProviderID, e.OfficeID });

            // Prep rows and visits name their attending provider through AttendingProviderID
            // together with OfficeID.
            modelBuilder.Entity<ProvidersAttending>()
                .HasMany(e => e.VisitAuditPrep)
                .WithOptional(e => e.ProvidersAttending)
                .HasForeignKey(e => new { e.AttendingProviderID, e.OfficeID });

            modelBuilder.Entity<ProvidersAttending>()
                .HasMany(e => e.VisitMaster)
                .WithOptional(e => e.ProvidersAttending)
                .HasForeignKey(e => new { e.AttendingProviderID, e.OfficeID });

            // A second, separate link from visits to the same provider table, through
            // AdditionalProviderID. A visit can name one attending and one additional provider,
            // and both keys share the visit's OfficeID.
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

            // Requesting providers are linked the same way, through RequestingProviderID together
            // with OfficeID.
            modelBuilder.Entity<ProvidersRequesting>()
                .HasMany(e => e.VisitAuditPrep)
                .WithOptional(e => e.ProvidersRequesting)
                .HasForeignKey(e => new { e.RequestingProviderID, e.OfficeID });

            modelBuilder.Entity<ProvidersRequesting>()
                .HasMany(e => e.VisitMaster)
                .WithOptional(e => e.ProvidersRequesting)
                .HasForeignKey(e => new { e.RequestingProviderID, e.OfficeID });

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

            // A visit may name a resident, found through ResidentID and OfficeID.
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

            // Only licenseID needs a non-default column type on this table.
            modelBuilder.Entity<sessions>()
                .Property(e => e.licenseID)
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

            // A user's office links need the user, and with cascade off EF will not remove them
            // along with the user.
            modelBuilder.Entity<Users>()
                .HasMany(e => e.UserOffices)
                .WithRequired(e => e.Users)
                .WillCascadeOnDelete(false);

            // UserPreferences shares the user's key and is deleted together with the user.
            modelBuilder.Entity<Users>()
                .HasOptional(e => e.UserPreferences)
                .WithRequired(e => e.Users)
                .WillCascadeOnDelete();

            modelBuilder.Entity<UserSecurityLevels>()
                .Property(e => e.UserSecurityLevelID)
                .IsUnicode(false);

            modelBuilder.Entity<UserSecurityLevels>()
                .Property(e => e.UserSecurityLevelName)
                .IsUnicode(false);

            // UserSecurityLevelSettingData rows need both a security level and a setting. A delete
            // of either parent does not cascade to them.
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

            // Second required parent of the setting data rows, also without cascade.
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


            modelBuilder.Entity<VisitCMSDecision>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitAMADecision>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitDiagnosis>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            // Unlike most ID and code columns here, the diagnosis codes and description stay
            // nvarchar.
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

            // The decision and detail tables in this group share VisitMaster's key as
            // one-to-zero-or-one dependents and are deleted along with their visit.
            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitCMSDecision)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete();

            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitAMADecision)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete();

            // Diagnoses need their visit but are not deleted with it. They also need their
            // procedure, which is configured further down.
            modelBuilder.Entity<VisitMaster>()
                .HasMany(e => e.VisitDiagnosis)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete(false);

            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitFinal)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete();

            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitHistoryLevels)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete();

            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitHistoryUnobtainable)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete();

            // Self-reference: a visit's ChildVisitID points at ChildVisit, and VisitMaster1 lists
            // every visit whose ChildVisitID names this one.
            modelBuilder.Entity<VisitMaster>()
                .HasMany(e => e.VisitMaster1)
                .WithOptional(e => e.ChildVisit)
                .HasForeignKey(e => e.ChildVisitID);

            modelBuilder.Entity<VisitMaster>()
                .HasOptional(e => e.VisitTrailblazerDecision)
                .WithRequired(e => e.VisitMaster)
                .WillCascadeOnDelete();

            modelBuilder.Entity<VisitMedicalNecessity>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitOtherQuestions>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.Code)
                .IsUnicode(true);

            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.Description)
                .IsUnicode(true);

            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.modifier)
                .IsUnicode(false);

            // Fee uses the same decimal(9,2) as the fee schedule's fee columns, allowing values up
            // to 9,999,999.99.
            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.fee)
                .HasPrecision(9, 2);

            // RVU uses decimal(9,5), as the fee schedule's RVU columns do.
            modelBuilder.Entity<VisitProcedures>()
                .Property(e => e.RVU)
                .HasPrecision(9, 5);

            // A diagnosis belongs to exactly one procedure through the four-part key VisitID,
            // Provider, Ordinal and ProcedureCode, so VisitProcedures has a four-part key.
            modelBuilder.Entity<VisitProcedures>()
                .HasMany(e => e.VisitDiagnosis)
                .WithRequired(e => e.VisitProcedures)
                .HasForeignKey(e => new { e.VisitID, e.Provider, e.Ordinal, e.ProcedureCode });

            modelBuilder.Entity<VisitTrailblazerDecision>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            // The last three sets need only their ID column marked non-Unicode.
            modelBuilder.Entity<v_OfficePoints>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<vwAuditLogMasterCrossOffice>()
                .Property(e => e.OfficeID)
                .IsUnicode(false);

            modelBuilder.Entity<vwAuditLogMasterCrossVisit>()
                .Property(e => e.VisitID)
                .IsUnicode(false);

            
        }
    }
}
