/*
 * Upgrades an office database to schema version 71 inside one SQL Server transaction on the
 * caller's connection. The build71 method runs a fixed sequence of batches through one SqlCommand.
 * First it adds two covering indexes keyed on OfficeID and a new PreferTime column on VisitFinal.
 * It then redefines the SendVisits procedure, the tr_VisitFinalInsert trigger and the
 * v_VisitSummaries view, each of which now carries PreferTime, so the column has to exist before
 * those three are redefined. The version row is written last, so it reads 71 only when every
 * earlier step succeeded and the transaction commits.
 */
using System;
using System.Data.SqlClient;


namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Applies the version 71 changes through connection. The connection must already be open,
        /// because BeginTransaction is called on it at once, and the method neither opens nor
        /// closes it, so its lifetime stays with the caller. All statements share one transaction.
        /// Either every schema change and the new version number are committed together, or the
        /// catch block rolls them all back and rethrows. Nothing is returned: success means
        /// returning without an exception. The schema is then at version 71, and every later caller
        /// of SendVisits, the VisitFinal trigger and the summary view sees the PreferTime column.
        /// </summary>
        private void build71(SqlConnection connection)
        {
            // This is the local transaction that every batch in the method runs under. SqlClient
            // requires any command executed on a connection with a pending local transaction to
            // carry that transaction. That holds here because the single command object is built
            // with trans and then reused. SQL Server treats CREATE INDEX, ALTER TABLE, ALTER
            // PROCEDURE, ALTER TRIGGER and ALTER VIEW inside a transaction as transactional. A
            // rollback therefore restores the earlier index set, column list and object
            // definitions, not only data rows, so a partly applied build does not remain.
            SqlTransaction trans = connection.BeginTransaction();
            // The first batch builds the covering index idxNoteOffice on NoteMacros, keyed on
            // OfficeID with the macro columns included. A query that filters note macros by office
            // can then read every listed column from the index without visiting the base rows. The
            // IF NOT EXISTS guard lets the batch run again without error. It checks sys.indexes by
            // name alone, so an index with this name on any table also causes the create to be
            // skipped. With ONLINE = OFF the table stays locked while the index is built.
            string cmdText = @"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name='idxNoteOffice')
                        BEGIN
                            CREATE NONCLUSTERED INDEX [idxNoteOffice] ON [dbo].[NoteMacros]
                            (
	                            [OfficeID] ASC
                            )
                            INCLUDE([NoteMacroID],[MacroTypeID],[MacroName],[MacroContents],[MacroPointValue],[Revision],[RevisionDate],[Archive]) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                        END";
            // The try block covers every statement from the first ExecuteNonQuery through Commit.
            // A failure at any step, including the final version update, therefore reaches the
            // rollback below. The batches run strictly in the order written, and later ones depend
            // on earlier ones. For example, the procedure, trigger and view definitions all name
            // the PreferTime column that an earlier batch adds, so moving the column batch after
            // them would make those redefinitions fail.
            try
            {
                // One command object is created here and reused for every later batch by replacing
                // CommandText. Its connection, transaction and timeout therefore stay the same
                // throughout: each batch executes under trans with the INDEX_TIMEOUT value. If a
                // batch is ever moved onto a new SqlCommand, that command must also be given trans
                // and a suitable timeout. Otherwise SqlClient refuses to execute it while the
                // local transaction is pending, and the resulting exception rolls the whole build
                // back.
                SqlCommand cmd = new SqlCommand(cmdText, connection, trans);
                // CommandTimeout is measured in seconds. Because the command is reused, this value
                // governs every batch below, not just the two index builds. Building an index on a
                // large NoteMacros or Specialties table, or compiling the long view, can take
                // longer than a short timeout. When a batch times out, SqlClient throws, control
                // lands in the catch block, and all changes made so far in this call are rolled
                // back.
                cmd.CommandTimeout = INDEX_TIMEOUT;
                // ExecuteNonQuery runs the batch, and the affected-row count it returns is not
                // used. A SqlException from any batch propagates from this call to the catch
                // block, and no later batch runs. Causes include a missing NoteMacros table or a
                // column named in the INCLUDE list that does not exist.
                cmd.ExecuteNonQuery();

                // The second index, idxSpecialtyOffice on Specialties, is built the same way:
                // OfficeID is the key, with the specialty name, number and revision columns
                // included. A query that selects one office's specialties by OfficeID can be
                // answered from this index alone. The name-only existence check again means a
                // rerun of this build skips the create instead of failing on a duplicate index
                // name. The index build holds its lock on Specialties until the surrounding
                // transaction ends.
                cmd.CommandText = @"IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name='idxSpecialtyOffice')
                                    BEGIN
                                        CREATE NONCLUSTERED INDEX [idxSpecialtyOffice] ON [dbo].[Specialties]
                                        (
	                                        [OfficeID] ASC
                                        )
                                        INCLUDE([Specialty],[SpecialtyNumber],[Revision],[RevisionDate]) WITH (PAD_INDEX = OFF, STATISTICS_NORECOMPUTE = OFF, SORT_IN_TEMPDB = OFF, DROP_EXISTING = OFF, ONLINE = OFF, ALLOW_ROW_LOCKS = ON, ALLOW_PAGE_LOCKS = ON) ON [PRIMARY]
                                    END";
                // Runs the Specialties index batch under the same transaction and timeout as the
                // NoteMacros one.
                cmd.ExecuteNonQuery();

                // Adds the bit column PreferTime to VisitFinal only when
                // INFORMATION_SCHEMA.COLUMNS shows it is absent, so a repeated run does not fail
                // on an existing column. NOT NULL together with DEFAULT 0 makes SQL Server fill
                // every existing row with 0. That is what allows a non-nullable column on a
                // populated table; without the default, the ALTER fails whenever VisitFinal
                // already holds rows. ALTER TABLE ADD appends the new column after all existing
                // ones, which matters for the positional INSERT into VisitFinal inside SendVisits.
                cmd.CommandText = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE Table_Name = 'VisitFinal' and COLUMN_NAME = 'PreferTime')
                           BEGIN
                               ALTER TABLE VisitFinal ADD PreferTime bit not null default 0;
                           END";
                // This batch must run before the next three. SQL Server checks column names
                // against existing tables when it compiles a procedure, trigger or view.
                // Redefining SendVisits, tr_VisitFinalInsert or v_VisitSummaries with PreferTime
                // before this column exists would therefore fail with an invalid column name error
                // and roll back the build.
                cmd.ExecuteNonQuery();

                // Redefines the existing SendVisits procedure; ALTER fails if the procedure is
                // absent, so it must already exist. The procedure copies a comma-separated set of
                // visits into another office. It first assigns each source visit a fresh ID in
                // #VisitIDs, then inserts copies into VisitMaster and each per-visit table listed,
                // swapping in replacement IDs from the table parameters where they are non-null.
                // It runs under its own named transaction with XACT_ABORT ON, so a runtime error
                // aborts and rolls back the whole copy. Example: sending two visits produces two
                // new 32-character lowercase IDs, each made from NEWID with its dashes removed.
                cmd.CommandText = @"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office
	                                           @sourceVisits nvarchar(max),  --this contains CSV with visitIDs being sent
	                                           @receivingOfficeID varchar(50),
	                                           @oldToNewParam VisitSendUpdates READONLY,--Table value parameter. Columns are sourceVisitID, oldItemOfficeID, targetOfficeID, newPatientID, newProviderID, newRequesterID, newPayorID, newResidentID, newDocumentID, newFeeScheduleID, newRisk.
	                                           @oldToNewNoteMacros NoteMacroChanges READONLY--Table value parameter. Columns are sourceVisitID, sourceNoteMacroID, targetNoteMacroID
	                                       AS
	                                       SET NOCOUNT OFF;
	                                       SET XACT_ABORT ON;
	                                      
	                                       BEGIN TRANSACTION VisitSend;
	                                      
	                                       SELECT * INTO #oldToNew FROM (SELECT * FROM @oldToNewParam) AS oldToNew --Throw the table parameter into a temp table.
	                                       SELECT * INTO #oldToNewNoteMacros FROM (SELECT * FROM @oldToNewNoteMacros) AS VNMChanges --Throw the table parameter into a temp table.
	                                      
	                                       CREATE TABLE #VisitIDs
	                                       (
	                                        sourceVisitID varchar(50),
	                                        targetVisitID varchar(50)
	                                       )
	                                       INSERT INTO #VisitIDs --Fill the table with source - target visit IDs. Create a new GUID for each sent visit
	                                       SELECT Split.Item as sourceVisitID, LOWER(REPLACE(NEWID(), '-', '')) as targetVisitID
	                                       FROM SplitStrings_CTE(@sourceVisits,',') as Split
	                                       DELETE visitIDs FROM #VisitIDs AS visitIDs INNER JOIN VisitMaster AS vmSource ON visitIDs.sourceVisitID = vmSource.VisitID WHERE vmSource.OfficeID = @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                       --Insert new rows based on existing visits, replacing some IDs. The underlying items should have already been copied by Mibemex
	                                       INSERT INTO VisitMaster
	                                           SELECT targetVisitID AS VisitID
		                                           ,@receivingOfficeID AS OfficeID
		                                           ,CASE WHEN oldToNew.newPatientID is not null THEN oldToNew.newPatientID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PatientID END AS PatientID 
		                                           ,vmSource.VisitDate
		                                           ,vmSource.AuditDate
		                                           ,vmSource.Status
		                                           ,CASE WHEN oldToNew.newProviderID is not null THEN oldToNew.newProviderID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AttendingProviderID END AS AttendingProviderID
		                                           ,CASE WHEN oldToNew.newRequesterID is not null THEN oldToNew.newRequesterID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.RequestingProviderID END AS RequestingProviderID
		                                           ,vmSource.UserID
		                                           ,CASE WHEN oldToNew.newPayorID is not null THEN oldToNew.newPayorID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PayorID END AS PayorID
		                                           ,vmSource.ServiceTypeID
		                                           ,vmSource.SubServiceTypeID
		                                           ,vmSource.Notes
		                                           ,vmSource.Archive
		                                           ,vmSource.Deleted
		                                           ,CASE WHEN vmSource.ChildVisitID is not null THEN (SELECT targetVisitID FROM #VisitIDs WHERE sourceVisitID = vmSource.ChildVisitID COLLATE SQL_Latin1_General_CP1_CS_AS) COLLATE SQL_Latin1_General_CP1_CS_AS ELSE NULL END AS ChildVisitID
		                                           ,vmSource.MetConsultRequirements
		                                           ,vmSource.MetIncidentToRequirements
		                                           ,CASE WHEN oldToNew.newResidentID is not null THEN oldToNew.newResidentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.ResidentID END AS ResidentID
		                                           ,vmSource.TeachingCode
		                                           ,vmSource.RVUFacility
		                                           ,vmSource.EditedVisitID
		                                           ,vmSource.FeeConversionFactor
		                                           ,CASE WHEN oldToNew.newDocumentID is not null THEN oldToNew.newDocumentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AuditedDocumentID END AS AuditedDocumentID
		                                           ,1 as Revision
		                                           ,GETUTCDATE() as RevisionDate
	                                           FROM VisitMaster vmSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = vmSource.VisitID
	                                           LEFT JOIN #oldToNew AS oldToNew
	                                           ON oldToNew.oldItemOfficeID = vmSource.OfficeID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           AND oldToNew.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
	                                           WHERE vmSource.OfficeID <> @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitFinal
	                                           SELECT targetVisitID AS VisitID
	                                                  ,vfSource.FaceToFaceTime
	                                                  ,vfSource.CounselingTime
	                                                  ,vfSource.ProviderCode
	                                                  ,vfSource.ProviderModifiers
		                                              ,vfSource.UserCode
	                                                  ,vfSource.UserModifiers
	                                                  ,CASE WHEN oldToNew.newFeeScheduleID is not null THEN oldToNew.newFeeScheduleID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE NULL END AS FeeScheduleID --Don't send the fee schedule ID, that's office-specific
	                                                  ,vfSource.Variance
	                                                  ,vfSource.HistoryLevel
	                                                  ,vfSource.ExamTypeID
	                                                  ,vfSource.ExamLevel
	                                                  ,vfSource.DecisionTypeID
	                                                  ,vfSource.DecisionLevel
	                                                  ,vfSource.DC
	                                                  ,vfSource.PsychTime
	                                                  ,vfSource.ProlongedTime
	                                                  ,vfSource.isNeonatalTransport
	                                                  ,vfSource.isHypothermic
	                                                  ,vfSource.DaysHypothermic
	                                                  ,vfSource.Area
	                                                  ,vfSource.ProviderEMFee
	                                                  ,vfSource.ReviewerEMFee
	                                                  ,vfSource.ProviderOtherFee
	                                                  ,vfSource.ReviewerOtherFee
	                                                  ,vfSource.ProviderEMRVU
	                                                  ,vfSource.ReviewerEMRVU
	                                                  ,vfSource.ProviderOtherRVU
	                                                  ,vfSource.ReviewerOtherRVU
	                                                  ,vfSource.ProcedureTotal
	                                                  ,vfSource.ProcedureAccurate
	                                                  ,vfSource.DiagnosisTotal
	                                                  ,vfSource.DiagnosisAccurate
	                                                  ,vfSource.TimeBased
			                                          ,vfSource.HistoryTypeID
			                                          ,vfSource.MDMRequired
													  ,vfSource.PreferTime
	                                           FROM VisitFinal AS vfSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = vfSource.VisitID
	                                           LEFT JOIN #oldToNew AS oldToNew
	                                           ON oldToNew.sourceVisitID = vfSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitCMSDecision
	                                           SELECT targetVisitID AS VisitID
	                                                 ,cmsSource.NumberOfDiagnosis
	                                                 ,cmsSource.EstablishedImproved
	                                                 ,cmsSource.EstablishedFailing
	                                                 ,cmsSource.NewNoAdditionalWork
	                                                 ,cmsSource.NewAdditionalWork
	                                                 ,cmsSource.ReviewLabTests
	                                                 ,cmsSource.ReviewRadiology
	                                                 ,cmsSource.ReviewMedicine
	                                                 ,cmsSource.DiscussTests
	                                                 ,cmsSource.IndependentReview
	                                                 ,cmsSource.DiscussOldRecords
	                                                 ,cmsSource.ReviewOldRecords
	                                                 ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE cmsSource.Risk END AS Risk 
	                                           FROM VisitCMSDecision AS cmsSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = cmsSource.VisitID
	                                           LEFT JOIN #oldToNew as oldToNew
	                                           ON oldToNew.sourceVisitID = cmsSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitTrailBlazerDecision
	                                           SELECT targetVisitID AS VisitID
	                                                 ,vtbDecisionSource.ProblemsEvident
	                                                 ,vtbDecisionSource.OpenProcedure
	                                                 ,vtbDecisionSource.PhysicalTherapy
	                                                 ,vtbDecisionSource.ClosedTreatment
	                                                 ,vtbDecisionSource.IVFluids
	                                                 ,vtbDecisionSource.ComplexInsulin
	                                                 ,vtbDecisionSource.ConservativeMeasures
	                                                 ,vtbDecisionSource.RadiationTherapy
	                                                 ,vtbDecisionSource.JointInjection
	                                                 ,vtbDecisionSource.PatientEducation
	                                                 ,vtbDecisionSource.AdmitHospital
	                                                 ,vtbDecisionSource.DiscussCaseManagement_Options
	                                                 ,vtbDecisionSource.Other
	                                                 ,vtbDecisionSource.LabProcedures
	                                                 ,vtbDecisionSource.RadiologyProcedures
	                                                 ,vtbDecisionSource.MedicalProcedures
	                                                 ,vtbDecisionSource.IndependentVisualizations
	                                                 ,vtbDecisionSource.DiscussTestResults
	                                                 ,vtbDecisionSource.DiscussCaseDataReviewed
	                                                 ,vtbDecisionSource.PhysiologicMonitoring
	                                                 ,vtbDecisionSource.OrderNoSummary
	                                                 ,vtbDecisionSource.OrderSummary
	                                                 ,vtbDecisionSource.DecisionProblems
	                                                 ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE vtbDecisionSource.DecisionRisk END AS DecisionRisk
	                                           FROM VisitTrailblazerDecision AS vtbDecisionSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = vtbDecisionSource.VisitID
	                                           LEFT JOIN #oldToNew as oldToNew
	                                           ON oldToNew.sourceVisitID = vtbDecisionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;
	                                      
	                                       INSERT INTO VisitNoteMacros 
	                                           SELECT targetVisitID AS VisitID
	                                             ,NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS AS NoteMacroID 
	                                             --,CASE WHEN NMChange.targetNoteMacroID is not null THEN NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE nmSource.NoteMacroID END AS NoteMacroID
	                                           FROM VisitNoteMacros AS nmSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = nmSource.VisitID
	                                           INNER JOIN #oldToNewNoteMacros AS NMChange
	                                           ON NMChange.sourceVisitID = nmSource.VisitID
	                                           AND NMChange.sourceNoteMacroID = nmSource.NoteMacroID
	                                           WHERE NMChange.targetNoteMacroID is not null --Shouldn't ever be null, but if it is, don't insert
	                                      
	                                       INSERT INTO VisitProcedures
	                                           SELECT targetVisitID AS VisitID
	                                                 ,procSource.Provider
	                                                 ,procSource.Ordinal
	                                                 ,procSource.Code
	                                                 ,procSource.Description
	                                                 ,procSource.modifier
	                                                 ,procSource.fee
	                                                 ,procSource.RVU
	                                           FROM VisitProcedures AS procSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = procSource.VisitID;
	                                      
	                                       INSERT INTO VisitDiagnosis
	                                           SELECT targetVisitID AS VisitID
	                                                 ,diagSource.Provider
	                                                 ,diagSource.Ordinal
	                                                 ,diagSource.ProcedureCode
	                                                 ,diagSource.DiagnosisCode
	                                                 ,diagSource.DiagnosisDescription
	                                                 ,diagSource.Version
	                                                 ,diagSource.DiagnosisOrdinal
	                                           FROM VisitDiagnosis AS diagSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = diagSource.VisitID;
	                                      
	                                       INSERT INTO VisitConsult
	                                           SELECT targetVisitID AS VisitID
	                                             ,consultSource.QuestionNumber
	                                             ,consultSource.[Continue]
	                                           FROM VisitConsult AS consultSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = consultSource.VisitID;
	                                      
	                                       INSERT INTO VisitExamElements
	                                           SELECT targetVisitID AS VisitID
	                                                 ,examSource.ExamTypeID
	                                                 ,examSource.ExamElementID
	                                           FROM VisitExamElements AS examSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = examSource.VisitID;
	                                      
	                                       INSERT INTO VisitHistory
	                                           SELECT targetVisitID AS VisitID
	                                                 ,historySource.HistoryItemID
	                                                 ,historySource.historyElementValue
	                                           FROM VisitHistory AS historySource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = historySource.VisitID;
	                                      
	                                       INSERT INTO VisitHistoryLevels
	                                           SELECT targetVisitID AS VisitID
	                                                 ,historySource.HPILevel
	                                                 ,historySource.ROSLevel
	                                                 ,historySource.PFSHLevel
	                                           FROM VisitHistoryLevels AS historySource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = historySource.VisitID;
	                                      
	                                       INSERT INTO VisitHistoryUnobtainable
	                                           SELECT targetVisitID AS VisitID
	                                             ,historySource.HistoryUnobtainableLevel
	                                             ,historySource.HistoryUnobtainableReason
	                                           FROM VisitHistoryUnobtainable AS historySource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = historySource.VisitID;
	                                      
	                                       INSERT INTO VisitIncidentTo
	                                           SELECT targetVisitID AS VisitID
	                                             ,incidentToSource.QuestionNumber
	                                             ,incidentToSource.[Continue]
	                                           FROM VisitIncidentTo AS incidentToSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = incidentToSource.VisitID;
	                                      
	                                       INSERT INTO VisitMedicalNecessity 
	                                           SELECT targetVisitID AS VisitID
	                                             ,vmnSource.QuestionNumber
	                                             ,vmnSource.Selection
	                                           FROM VisitMedicalNecessity AS vmnSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = vmnSource.VisitID;
	                                      
	                                       INSERT INTO VisitOtherQuestions
	                                           SELECT targetVisitID AS VisitID 
	                                             ,questionSource.QuestionTypeID
	                                             ,questionSource.QuestionNumber
	                                             ,questionSource.[Continue]
	                                           FROM VisitOtherQuestions AS questionSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = questionSource.VisitID;
	                                      
	                                       INSERT INTO VisitPreventiveSplitVisit
	                                           SELECT targetVisitID AS VisitID
	                                             ,splitSource.QuestionNumber
	                                             ,splitSource.[Continue]
	                                           FROM VisitPreventiveSplitVisit AS splitSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = splitSource.VisitID;
	                                      
	                                       INSERT INTO VisitTeachingPhysician
	                                           SELECT targetVisitID AS VisitID
	                                             ,tpSource.QuestionNumber
	                                             ,tpSource.[Continue]
	                                           FROM VisitTeachingPhysician AS tpSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = tpSource.VisitID;
	                                      
	                                       INSERT INTO VisitWelcomeToMedicare
	                                           SELECT targetVisitID AS VisitID
	                                             ,wtmSource.QuestionNumber
	                                             ,wtmSource.[Continue]
	                                           FROM VisitWelcomeToMedicare AS wtmSource
	                                           INNER JOIN #VisitIDs AS visitIDs
	                                           ON VisitIDs.sourceVisitID = wtmSource.VisitID;
	                                      
	                                       COMMIT TRANSACTION VisitSend;
	                                      
	                                       --Return the new IDs and the source visit ID
	                                       SELECT #VisitIDs.sourceVisitID AS SourceVisitID
	                                               , VisitMaster.VisitID AS TargetVisitID
	                                               , VisitMaster.VisitSecondaryID AS TargetSecondaryID
	                                       FROM VisitMaster
	                                       INNER JOIN #VisitIDs
	                                       ON #VisitIDs.targetVisitID = VisitMaster.VisitID";
                // Stores the new SendVisits body. Source visits already in the receiving office
                // are deleted from #VisitIDs before any copy is made, using a case-sensitive
                // comparison. ChildVisitID is remapped through #VisitIDs: when visit A's child B
                // is sent in the same call, A's copy points to B's new ID, and otherwise it gets
                // NULL. VisitFinal is filled by position, so PreferTime is selected last to match
                // the column appended earlier. A note macro link is copied only when
                // #oldToNewNoteMacros holds a non-null target for that visit and macro. The result
                // rows list source ID, new ID and generated secondary ID.
                cmd.ExecuteNonQuery();

                // Redefines the INSTEAD OF INSERT trigger on VisitFinal. It replaces every insert
                // into that table, including the one inside SendVisits. The trigger copies the
                // inserted rows to #tmp and sets FeeScheduleID to NULL wherever that ID has no
                // matching row in FeeSchedules, keeping it otherwise. It then performs the real
                // insert with an explicit column list. Example: a row arriving with an ID that
                // FeeSchedules still holds keeps it, while a row whose ID is not there is stored
                // with NULL. PreferTime is listed in both column lists so the incoming value
                // reaches the table.
                cmd.CommandText = @"ALTER TRIGGER [dbo].[tr_VisitFinalInsert] ON [dbo].[VisitFinal]
                                        INSTEAD OF INSERT
                                        AS
                                        BEGIN
                                            SELECT * INTO #tmp from inserted
                                            UPDATE #tmp
                                            SET FeeScheduleID =
    	                                        CASE WHEN FeeScheduleID is not null THEN --if provider ID not null, check if it still exists
    		                                        CASE WHEN FeeScheduleID not in (SELECT FeeScheduleID FROM FeeSchedules) THEN --Office ID may be important, but Final doesn't have it to compare and FSID is a GUID anyway
    			                                        NULL
    		                                        ELSE
    			                                        FeeScheduleID
    		                                        END
    	                                        ELSE
    		                                        NULL
    	                                        END
                                            INSERT INTO VisitFinal (VisitID, FaceToFaceTime, CounselingTime, ProviderCode, ProviderModifiers, UserCode, UserModifiers, 
	                                        FeeScheduleID, Variance, HistoryTypeID, HistoryLevel, ExamTypeID, ExamLevel, DecisionTypeID, DecisionLevel, DC, PsychTime, ProlongedTime, 
	                                        isNeonatalTransport, isHypothermic, DaysHypothermic, Area, ProviderEMFee, ReviewerEMFee, ProviderOtherFee, ReviewerOtherFee,
	                                        ProviderEMRVU, ReviewerEMRVU, ProviderOtherRVU, ReviewerOtherRVU, ProcedureTotal, ProcedureAccurate, DiagnosisTotal, 
	                                        DiagnosisAccurate, TimeBased, MDMRequired, PreferTime)
	                                        SELECT VisitID, FaceToFaceTime, CounselingTime, ProviderCode, ProviderModifiers, UserCode, UserModifiers, 
	                                        FeeScheduleID, Variance, HistoryTypeID, HistoryLevel, ExamTypeID, ExamLevel, DecisionTypeID, DecisionLevel, DC, PsychTime, ProlongedTime, 
	                                        isNeonatalTransport, isHypothermic, DaysHypothermic, Area, ProviderEMFee, ReviewerEMFee, ProviderOtherFee, ReviewerOtherFee,
	                                        ProviderEMRVU, ReviewerEMRVU, ProviderOtherRVU, ReviewerOtherRVU, ProcedureTotal, ProcedureAccurate, DiagnosisTotal, 
	                                        DiagnosisAccurate, TimeBased, MDMRequired, PreferTime
	                                        FROM #tmp
                                            DROP TABLE #tmp
                                        END";
                // Stores the trigger. SQL Server does not fire an INSTEAD OF trigger again for an
                // insert that the trigger itself issues against its own table, so the inner INSERT
                // writes straight to VisitFinal. Any column added to VisitFinal later must also be
                // named in both lists inside this trigger. Otherwise, inserts passing through it
                // store that column's default or NULL instead of the value the caller supplied.
                cmd.ExecuteNonQuery();

                // Redefines v_VisitSummaries. It starts from VisitMaster and uses only left joins,
                // so a visit still appears when its final, patient, provider or child rows are
                // missing. Patient, reviewer, provider, resident and requester names follow one
                // rule: both parts empty or null give '', one missing gives the other alone, and
                // otherwise the result is 'Last, First'. For example, 'Smith' with a null first
                // name gives 'Smith'. Var falls back, when Variance is empty, to '0' if provider
                // and reviewer codes match, else 'WC'. RVUFacility uses the office value when the
                // visit has none.
                cmd.CommandText = @"ALTER VIEW [dbo].[v_VisitSummaries] AS
	                                --XML Sections must do COALESCE on nullable fields for an element tag to be returned
	                                SELECT vm.PatientID as 'Pat. ID',
	                                CASE WHEN (p.LastName is null or p.LastName = '') and (p.FirstName is null or p.FirstName = '') THEN ''
	                                WHEN (p.LastName is null or p.LastName = '') THEN p.FirstName
	                                WHEN (p.FirstName is null or p.FirstName = '') THEN p.LastName
	                                ELSE p.LastName + ', ' + p.FirstName END as Patient,
	                                vm.UserID as ReviewerID,
	                                CASE WHEN (u.LastName is null or u.LastName = '') and (u.FirstName is null or u.FirstName = '') THEN ''
	                                WHEN (u.LastName is null or u.LastName = '') THEN u.FirstName --breaking this out is faster than nested case statements
	                                WHEN (u.FirstName is null or u.FirstName = '') THEN u.LastName
	                                ELSE u.LastName + ', ' + u.FirstName END as Reviewer,
	                                COALESCE(vm.VisitDate, 01/01/0001) as 'Visit Dt.', COALESCE(vm.AuditDate, 01/01/0001) as 'Audit Dt.',
	                                pa.ProviderID as 'ProviderID',
	                                CASE WHEN (pa.LastName is null or pa.LastName = '') and (pa.FirstName is null or pa.FirstName = '') THEN ''
	                                WHEN (pa.LastName is null or pa.LastName = '') THEN pa.FirstName
	                                WHEN (pa.FirstName is null or pa.FirstName = '') THEN pa.LastName
	                                 ELSE pa.LastName + ', ' + pa.FirstName END as Provider,
	                                COALESCE(vm.ServiceTypeID, -1) as 'ServicetypeID',
	                                -1 as 'SubserviceTypeID',
	                                vf.ProviderCode as 'Provider Code',
	                                vf.ProviderModifiers,
	                                vf.UserModifiers,
	                                CASE WHEN vf.Variance is null OR vf.Variance = '' THEN
	                                    CASE WHEN vf.ProviderCode = vf.UserCode THEN
	                                        '0'
	                                    ELSE 'WC'
	                                    END
	                                ELSE vf.Variance
	                                END as 'Var',
	                                vf.UserCode as 'Reviewer Code',
	                                CASE WHEN vf.DC = 1 THEN '-DC' ELSE '' END as 'DC',
	                                CASE WHEN vm.MetIncidentToRequirements is null THEN
	                                    ''
	                                WHEN vm.MetIncidentToRequirements = 1 THEN
	                                    'True'
	                                ELSE
	                                    'False'
	                                END as 'IT',
	                                CASE WHEN vm.MetConsultRequirements is null THEN
	                                    ''
	                                WHEN vm.MetConsultRequirements = 1 THEN
	                                    'True'
	                                ELSE
	                                    'False'
	                                END as 'MetConsultRequirements',
	                                --Diff calculated in Mibemex- (ProviderFee-ReviewerFee) - based on preference value useOtherServices in Fees and RVUs
	                                r.ResidentID,
	                                CASE WHEN (r.LastName is null or r.LastName = '') and (r.FirstName is null or r.FirstName = '') THEN ''
	                                WHEN (r.LastName is null or r.LastName = '') THEN r.FirstName
	                                WHEN (r.FirstName is null or r.FirstName = '') THEN r.LastName
	                                ELSE r.LastName + ', ' + r.FirstName END as Resident,
	                                s.SpecialtyID,
	                                s.Specialty as Specialty,
	                                CASE WHEN vm.RVUFacility is null THEN o.RVUFacility ELSE vm.RVUFacility END as 'RVUFacility',
	                                vm.TeachingCode as TP,
	                                COALESCE(vf.ProviderEMRVU, 0.0) as 'ProviderEMRVU', --used to get ProviderRVU in Mibemex
	                                COALESCE(vf.ProviderOtherRVU, 0.0) as 'ProviderOtherRVU', --used to get ProviderRVU in Mibemex
	                                COALESCE(vf.ReviewerEMRVU, 0.0) as 'ReviewerEMRVU', --used to get User RVU in Mibemex
	                                COALESCE(vf.ReviewerOtherRVU, 0.0) as 'ReviewerOtherRVU', --used to get User RVU in Mibemex
	                                COALESCE(vf.ProviderEMFee, 0.0) as ProviderEMFee, --Provider Fee
	                                COALESCE(vf.ProviderOtherFee, 0.0) as ProviderOtherFee,
	                                COALESCE(vf.ReviewerEMFee, 0.0) as ReviewerEMFee, --User Fee
	                                COALESCE(vf.ReviewerOtherFee, 0.0) as ReviewerOtherFee,
	                                vm.RequestingProviderID,
	                                CASE WHEN (pr.LastName is null or pr.LastName = '') and (pr.FirstName is null or pr.FirstName = '') THEN ''
	                                WHEN (pr.LastName is null or pr.LastName = '') THEN pr.FirstName
	                                WHEN (pr.FirstName is null or pr.FirstName = '') THEN pr.LastName
	                                ELSE pr.LastName + ', ' + pr.FirstName END as Requester,
	                                COALESCE(vf.ExamTypeID, -1) as 'Exam Type Id', COALESCE(vf.ExamLevel, -1) as 'ExamLevel',
	                                COALESCE(vf.DecisionTypeID, -1) as 'DecisionTypeID', COALESCE(vf.DecisionLevel, -1) as 'DecisionLevel',
	                                vf.HistoryTypeID,
	                                vf.HistoryLevel,
	                                COALESCE(vf.DiagnosisAccurate, 0) as 'DiagnosisAccurate', p.DOB as 'dateOfBirth', p.Gender, COALESCE(vf.DiagnosisTotal, 0) as 'DiagnosisTotal', COALESCE(vf.ProcedureAccurate, 0) as 'ProceduresAccurate', COALESCE(vf.ProcedureTotal, 0) as 'ProceduresTotal',
	                                vm.OfficeID, o.Name as Office, COALESCE(pay.PayorName, '') as 'Payor', pay.PayorID,
	                                vm.AuditedDocumentID, ad.DocumentName as AuditedDocumentName,
	                                vm.VisitSecondaryID as 'VisitID',
	                                fs.FeeScheduleName as 'Fee Schedule', fs.FeeScheduleID,
	                                vm.Status as 'Stat', --formatted in Mibemex
	                                CASE WHEN vm.RevisionDate is null THEN COALESCE(vm.AuditDate, 01/01/0001) ELSE vm.RevisionDate END as 'Revision Dt.',
	                                vm.Revision,
	                                vm.ChildVisitID as 'ChildVisitID',
	                                parentVM.VisitID as ParentVisitID,
	                                vm.FeeConversionFactor,
	                                vf.isNeonatalTransport as 'IsTransportingNeonate',
	                                vf.isHypothermic as 'isHypothermic',
	                                vf.DaysHypothermic,
	                                vf.TimeBased,
	                                vf.MDMRequired,
									vf.PreferTime,
	                                vf.Area,
	                                vf.PsychTime,
	                                vf.ProlongedTime as 'ProlongedFaceToFace',
	                                vf.CounselingTime,
	                                vf.FaceToFaceTime,
	                                vf.VisitID as 'VisitMasterID',
	                                vm.Deleted,
	                                vm.Archive,
	                                vm.Notes,
	                                COALESCE(Diagnoses.rowXML, '<table></table>') as 'Diagnosis',
	                                COALESCE(ProcsAndDxs.procXML, '<table></table>') as 'Procedures',
	                                COALESCE(VNoteMacros.xml, '') as 'issuesAndRecommendations',
	                                COALESCE(OfficePoints.rowXML, '<table></table>') as 'OfficePointPreferences',
	                                vhl.HPILevel as HPILevel,
	                                vhl.ROSLevel as ROSLevel,
	                                vhl.PFSHLevel as PFSHLevel,
	                                HistoryElements.rowXML as 'HistoryElements',
	                                CASE WHEN vhu.VisitID is null THEN 0 ELSE 1 END as 'hasHistoryUnobtainable',
	                                vhu.HistoryUnobtainableLevel,
	                                vhu.HistoryUnobtainableReason,
	                                ExamElements.rowXML as 'ExamElements',
	                                CMSDecisionElements.rowXML as 'CMSDecisionElements',
	                                TrailblazerDecisionElements.rowXML as 'TrailblazerDecisionElements',
	                                ConsultQuestions.rowXML as 'ConsultQuestions',
	                                IncidentToQuestions.rowXML as 'IncidentToQuestions',
	                                MedicalNecessityQuestions.rowXML as 'MedicalNecessityQuestions',
	                                OtherQuestions.rowXML as 'OtherQuestions',
	                                PreventiveSplitVisitQuestions.rowXML as 'PreventiveSplitVisitQuestions',
	                                TeachingPhysicianQuestions.rowXML as 'TeachingPhysicianQuestions',
	                                WelcomeToMedicareQuestions.rowXML as 'WelcomeToMedicareQuestions',
	                                COALESCE(DocumentData.rowXML, '<Document></Document>') as 'AuditedDocument'
	                                --select *
	                                FROM VisitMaster as vm
	                                left join (SELECT VisitID, ChildVisitID FROM VisitMaster WHERE ChildVisitID is not null) as parentVM
	                                on vm.VisitID = parentVM.ChildVisitID
	                                left join VisitFinal as vf
	                                on vm.VisitID = vf.VisitID
	                                left join Offices as o
	                                on vm.OfficeID = o.OfficeID
	                                left join Patients as p
	                                on vm.PatientID = p.PatientID
	                                AND vm.OfficeID = p.OfficeID
	                                left join Users as u
	                                on vm.UserID = u.UserID
	                                left join ProvidersAttending as pa
	                                on vm.AttendingProviderID = pa.ProviderID
	                                AND vm.OfficeID = pa.OfficeID
	                                left join Specialties as s
	                                on pa.SpecialtyID = s.SpecialtyID
	                                AND pa.OfficeID = s.OfficeID
	                                left join ProvidersRequesting as pr
	                                on vm.RequestingProviderID = pr.ProviderID
	                                AND vm.OfficeID = pr.OfficeID
	                                left join Residents as r
	                                on vm.ResidentID = r.ResidentID
	                                AND vm.OfficeID = r.OfficeID
	                                left join Payors as pay
	                                on vm.PayorID = pay.PayorID
	                                AND vm.OfficeID = pay.OfficeID
	                                left join FeeSchedules as fs
	                                on vf.FeeScheduleID = fs.FeeScheduleID
	                                left join (SELECT DocumentID, DocumentName FROM Documents WHERE DocumentParentID is not null) as ad --can only be used in visit if audited document.
	                                on vm.AuditedDocumentID = ad.DocumentID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    Provider as 'Provider',
	                                    Ordinal as 'Ordinal',
	                                    ProcedureCode as 'ProcedureCode',
	                                    DiagnosisCode as 'DiagnosisCode',
	                                    DiagnosisDescription as 'DiagnosisDescription',
	                                    [Version] as 'Version',
	                                    DiagnosisOrdinal as 'DiagnosisOrdinal'
	                                  FROM VisitDiagnosis as b
	                                  where a.VisitID = b.VisitID
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as rowXML
	                                  FROM VisitDiagnosis as a
	                                  GROUP BY VisitID
	                                ) as Diagnoses
	                                on vm.VisitID = Diagnoses.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    procb.VisitID as 'VisitID',
	                                    procb.Provider as 'Provider',
	                                    procb.Ordinal as 'Ordinal',
	                                    procb.Code as 'Code',
	                                    procb.[Description] as 'Description',
	                                    procb.modifier as 'modifier',
	                                    procb.fee as 'fee',
	                                    procb.RVU as 'RVU',
	                                    COALESCE(Diagnoses.rowXML, '') as 'Diagnoses'
	                                  FROM VisitProcedures as procb
	                                  left join
	                                  ( SELECT a.VisitID, a.Provider, a.Ordinal, a.ProcedureCode,
	                                     (SELECT
	                                        VisitID as 'VisitID',
	                                        Provider as 'Provider',
	                                        Ordinal as 'Ordinal',
	                                        ProcedureCode as 'ProcedureCode',
	                                        DiagnosisCode as 'DiagnosisCode',
	                                        DiagnosisDescription as 'DiagnosisDescription',
	                                        [Version] as 'Version',
	                                        DiagnosisOrdinal as 'DiagnosisOrdinal'
	                                     FROM VisitDiagnosis as b
	                                     where a.VisitID = b.VisitID
	                                     AND a.Provider = b.Provider
	                                     AND a.Ordinal = b.Ordinal
	                                     AND a.ProcedureCode = b.ProcedureCode
	                                     ORDER BY b.DiagnosisOrdinal
	                                     FOR XML PATH ('Dx'), TYPE
	                                     ) as rowXML
	                                   FROM VisitDiagnosis as a
	                                   GROUP BY VisitID, Provider, Ordinal, ProcedureCode
	                                  ) as Diagnoses
	                                  on Diagnoses.VisitID = procb.VisitID
	                                  and Diagnoses.ProcedureCode = procb.Code
	                                  and Diagnoses.Provider = procb.Provider
	                                  and Diagnoses.Ordinal = procb.Ordinal
	                                  where a.VisitID = procb.VisitID
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as procXML
	                                  FROM VisitProcedures as a
	                                  GROUP BY VisitID
	                                ) as ProcsAndDxs
	                                on vm.VisitID = ProcsAndDxs.VisitID
	                                left join
	                                (
	                                    select * FROM ( --this is for the grouping.
	                                        SELECT VisitID,
	                                        (
	                                            select * from ( --needs this to not complain about not being able to call FOR XML in subqueries and such..
	                                            SELECT 1 AS Tag,
	                                                0 AS Parent,
	                                                nm1.NoteMacroID					 AS [row!1!NoteMacroID!element],
	                                                COALESCE(nm1.MacroTypeID, -1)    AS [row!1!macroType!element],
	                                                nm1.MacroName					 AS [row!1!macroName!CDATA],
	                                                COALESCE(nm1.MacroContents, '')	 AS [row!1!macroContents!CDATA],
	                                                COALESCE(nm1.MacroPointValue, 0) AS [row!1!MacroPointValue!element]
	                                            FROM VisitNoteMacros as b1
	                                              inner join NoteMacros as nm1
	                                              on b1.NoteMacroID = nm1.NoteMacroID
	                                            WHERE b1.VisitID = b.VisitID
	                                            ) f --needs this to not complain about not being able to call FOR XML in subqueries and such..
	                                            FOR XML EXPLICIT, root('table')
	                                        ) as [xml]
	                                        FROM VisitNoteMacros as b
	                                        join NoteMacros as nm
	                                        on b.NoteMacroID = nm.NoteMacroID
	                                    ) as NMs
	                                    GROUP BY NMs.VisitID, NMs.[xml]
	                                ) as VNoteMacros
	                                on vm.VisitID = VNoteMacros.VisitID
	                                left join v_OfficePoints as OfficePoints
	                                on vm.OfficeID = OfficePoints.OfficeID
	                                left join VisitHistoryLevels as vhl
	                                on vhl.VisitID = vm.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    COALESCE(historyElementValue, '') as 'historyElementValue',
	                                    HistoryItemID as 'HistoryItemID'
	                                  FROM VisitHistory as b
	                                  where a.VisitID = b.VisitID
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as rowXML
	                                  FROM VisitHistory as a
	                                  GROUP BY VisitID
	                                ) as HistoryElements
	                                on vm.VisitID = HistoryElements.VisitID
	                                left join VisitHistoryUnobtainable as vhu
	                                on vhu.VisitID = vm.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    ExamTypeID as 'ExamTypeID',
	                                    ExamElementID as 'ExamElementID'
	                                  FROM VisitExamElements as b
	                                  where a.VisitID = b.VisitID
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as rowXML
	                                  FROM VisitExamElements as a
	                                  GROUP BY VisitID
	                                ) as ExamElements
	                                on vm.VisitID = ExamElements.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    COALESCE(NumberOfDiagnosis, -1) as 'NumberOfDiagnosis',
	                                    COALESCE(EstablishedImproved, -1) as 'EstablishedImproved',
	                                    COALESCE(EstablishedFailing, -1) as 'EstablishedFailing',
	                                    COALESCE(NewNoAdditionalWork, -1) as 'NewNoAdditionalWork',
	                                    COALESCE(NewAdditionalWork, -1) as 'NewAdditionalWork',
	                                    ReviewLabTests as 'ReviewLabTests',
	                                    ReviewRadiology as 'ReviewRadiology',
	                                    ReviewMedicine as 'ReviewMedicine',
	                                    DiscussTests as 'DiscussTests',
	                                    IndependentReview as 'IndependentReview',
	                                    DiscussOldRecords as 'DiscussOldRecords',
	                                    ReviewOldRecords as 'ReviewOldRecords',
	                                    COALESCE(Risk, '') as 'Risk'
	                                  FROM VisitCMSDecision as b
	                                  where a.VisitID = b.VisitID
	                                  FOR XML PATH ('CMSDecision')
	                                  ) as rowXML
	                                  FROM VisitCMSDecision as a
	                                  GROUP BY VisitID
	                                ) as CMSDecisionElements
	                                on vm.VisitID = CMSDecisionElements.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    COALESCE(ProblemsEvident, -1) as 'ProblemsEvident',
	                                    OpenProcedure as 'OpenProcedure',
	                                    PhysicalTherapy as 'PhysicalTherapy',
	                                    ClosedTreatment as 'ClosedTreatment',
	                                    IVFluids as 'IVFluids',
	                                    ComplexInsulin as 'ComplexInsulin',
	                                    ConservativeMeasures as 'ConservativeMeasures',
	                                    RadiationTherapy as 'RadiationTherapy',
	                                    JointInjection as 'JointInjection',
	                                    PatientEducation as 'PatientEducation',
	                                    AdmitHospital as 'AdmitHospital',
	                                    DiscussCaseManagement_Options as 'DiscussCaseManagement_Options',
	                                    Other as 'Other',
	                                    COALESCE(LabProcedures, -1) as 'LabProcedures',
	                                    COALESCE(RadiologyProcedures, -1) as 'RadiologyProcedures',
	                                    COALESCE(MedicalProcedures, -1) as 'MedicalProcedures',
	                                    COALESCE(IndependentVisualizations, -1) as 'IndependentVisualizations',
	                                    DiscussTestResults as 'DiscussTestResults',
	                                    DiscussCaseDataReviewed as 'DiscussCaseDataReviewed',
	                                    PhysiologicMonitoring as 'PhysiologicMonitoring',
	                                    OrderNoSummary as 'OrderNoSummary',
	                                    OrderSummary as 'OrderSummary',
	                                    COALESCE(DecisionProblems, '') as 'DecisionProblems',
	                                    COALESCE(DecisionRisk, '') as 'DecisionRisk'
	                                  FROM VisitTrailblazerDecision as b
	                                  where a.VisitID = b.VisitID
	                                  FOR XML PATH ('TrailblazerDecision')
	                                  ) as rowXML
	                                  FROM VisitTrailblazerDecision as a
	                                  GROUP BY VisitID
	                                ) as TrailblazerDecisionElements
	                                on vm.VisitID = TrailblazerDecisionElements.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    QuestionNumber as 'QuestionNumber',
	                                    COALESCE([Continue], '') as 'Continue'
	                                  FROM VisitConsult as b
	                                  where a.VisitID = b.VisitID
	                                  ORDER BY b.QuestionNumber
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as rowXML
	                                  FROM VisitConsult as a
	                                  GROUP BY VisitID
	                                ) as ConsultQuestions
	                                on vm.VisitID = ConsultQuestions.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    QuestionNumber as 'QuestionNumber',
	                                    COALESCE([Continue], '') as 'Continue'
	                                  FROM VisitIncidentTo as b
	                                  where a.VisitID = b.VisitID
	                                  ORDER BY b.QuestionNumber
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as rowXML
	                                  FROM VisitIncidentTo as a
	                                  GROUP BY VisitID
	                                ) as IncidentToQuestions
	                                on vm.VisitID = IncidentToQuestions.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    QuestionNumber as 'QuestionNumber',
	                                    Selection as 'Selection'
	                                  FROM VisitMedicalNecessity as b
	                                  where a.VisitID = b.VisitID
	                                  ORDER BY b.QuestionNumber
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as rowXML
	                                  FROM VisitMedicalNecessity as a
	                                  GROUP BY VisitID
	                                ) as MedicalNecessityQuestions
	                                on vm.VisitID = MedicalNecessityQuestions.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    QuestionNumber as 'QuestionNumber',
	                                    QuestionTypeID as 'QuestionTypeID',
	                                    COALESCE([Continue], '') as 'Continue'
	                                  FROM VisitOtherQuestions as b
	                                  where a.VisitID = b.VisitID
	                                  ORDER BY b.QuestionNumber
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as rowXML
	                                  FROM VisitOtherQuestions as a
	                                  GROUP BY VisitID
	                                ) as OtherQuestions
	                                on vm.VisitID = OtherQuestions.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    QuestionNumber as 'QuestionNumber',
	                                    COALESCE([Continue], '') as 'Continue'
	                                  FROM VisitPreventiveSplitVisit as b
	                                  where a.VisitID = b.VisitID
	                                  ORDER BY b.QuestionNumber
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as rowXML
	                                  FROM VisitPreventiveSplitVisit as a
	                                  GROUP BY VisitID
	                                ) as PreventiveSplitVisitQuestions
	                                on vm.VisitID = PreventiveSplitVisitQuestions.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    QuestionNumber as 'QuestionNumber',
	                                    COALESCE([Continue], '') as 'Continue'
	                                  FROM VisitTeachingPhysician as b
	                                  where a.VisitID = b.VisitID
	                                  ORDER BY b.QuestionNumber
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as rowXML
	                                  FROM VisitTeachingPhysician as a
	                                  GROUP BY VisitID
	                                ) as TeachingPhysicianQuestions
	                                on vm.VisitID = TeachingPhysicianQuestions.VisitID
	                                left join
	                                ( SELECT VisitID,
	                                  (SELECT
	                                    VisitID as 'VisitID',
	                                    QuestionNumber as 'QuestionNumber',
	                                    COALESCE([Continue], '') as 'Continue'
	                                  FROM VisitWelcomeToMedicare as b
	                                  where a.VisitID = b.VisitID
	                                  ORDER BY b.QuestionNumber
	                                  FOR XML PATH ('row'), ROOT('table')
	                                  ) as rowXML
	                                  FROM VisitWelcomeToMedicare as a
	                                  GROUP BY VisitID
	                                ) as WelcomeToMedicareQuestions
	                                on vm.VisitID = WelcomeToMedicareQuestions.VisitID
	                                left join
	                                (
	                                    SELECT DocumentID,
	                                        (SELECT
	                                            b.DocumentID as 'DocumentID',
	                                            b.DocumentSecondaryID as 'DocumentSecondaryID',
	                                            COALESCE(b.DocumentParentID, '') as 'DocumentParentID',
	                                            DocumentName as 'DocumentName',
	                                            COALESCE(DocPages.rowXML, '') as 'Pages'
	                                        FROM Documents as b
	                                        join
	                                            (SELECT DocumentID,
	                                                (SELECT p1.DocumentID as 'DocumentID', p1.PageID as 'PageID', p1.PageNumber as 'PageNumber', p1.ImageID as 'ImageID', img.PhysicalImage as 'Img', COALESCE(pagePoints.rowXML, '') as 'Points'
	                                                FROM Pages as p1
	                                                join Images as img
	                                                on img.ImageID = p1.ImageID
	                                                left join
	                                                (
	                                                    SELECT PageID,
	                                                    (
	                                                        SELECT DocumentID as 'DocumentID', PageID as 'PageID', PointID as 'PointID', ElementTypeID as 'ElementTypeID', ElementCategoryID as 'ElementCategoryID', ElementID as 'ElementID', StartX as 'StartX', StartY as 'StartY', EndX as 'EndX', EndY as 'EndY', Note as 'Note', COALESCE(OtherGUID, '') as 'OtherGUID', Ordinal as 'Ordinal'
	                                                        FROM Points as points1
	                                                        WHERE points1.PageID = points2.PageID
	                                                        ORDER BY StartY, StartX, ElementTypeID, ElementCategoryID, ElementID, Ordinal
	                                                        FOR XML PATH ('Point'), TYPE
	                                                    )as rowXML
	                                                    FROM Points as points2
	                                                    GROUP BY PageID
	                                                ) as pagePoints
	                                                on pagePoints.PageID = p1.PageID
	                                                WHERE p1.DocumentID = p2.DocumentID AND p1.DocumentID = a.DocumentID
	                                                ORDER BY PageNumber
	                                                FOR XML PATH ('Page'), TYPE
	                                                ) as rowXML
	                                            FROM Pages as p2
	                                            GROUP BY DocumentID
	                                            ) as DocPages
	                                        on DocPages.DocumentID = b.DocumentID
	                                        where a.DocumentID = b.DocumentID
	                                        AND b.DocumentParentID is not null --must be an Audited Document to be used in a visit
	                                        FOR XML PATH ('Document'), TYPE
	                                        ) as rowXML
	                                    FROM Documents as a
	                                    WHERE a.DocumentParentID is not null
	                                    GROUP BY DocumentID
	                                ) as DocumentData
	                                on DocumentData.DocumentID = vm.AuditedDocumentID";
                // Stores the view. The patient, attending provider, requester, resident and payor
                // joins also match vm.OfficeID, so a row with the same ID in another office is not
                // picked up. Child tables are rendered per visit by FOR XML PATH subqueries
                // grouped by VisitID, and visits without rows get '<table></table>' or '' through
                // COALESCE. Note macros use FOR XML EXPLICIT so their name and contents come out
                // as CDATA. The audited document XML nests pages and their points, ordered by page
                // number, then by StartY and StartX. Only documents with a DocumentParentID are
                // included.
                cmd.ExecuteNonQuery();

                // Records the schema as version 71, subversion 0. The statement has no WHERE
                // clause, so it sets every row of DatabaseVersion. It runs last inside the
                // transaction, so the stored version moves forward only together with all the
                // index, column, procedure, trigger and view changes above.
                cmd.CommandText = "UPDATE DatabaseVersion SET Version='71', SubVersion='0';";
                // Executes the version update under the same transaction; if this statement fails,
                // the catch block still rolls back every earlier batch.
                cmd.ExecuteNonQuery();
                // Commit makes the two indexes, the new column, the three redefined objects and
                // the new version number visible to other connections together, and it releases
                // the locks taken by the index builds.
                trans.Commit();
            }
            catch (Exception ex)
            {
                // Rollback undoes every batch that ran in this call, including the DDL. The
                // database therefore stays at its previous schema and version number, and build71
                // can be attempted again later from the same starting point.
                trans.Rollback();
                // Rethrows the caught exception so the failure reaches the caller after the
                // rollback. It is not logged or wrapped here.
                throw ex;
            }


        }
    }
}
