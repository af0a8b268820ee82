/*
 * Upgrades a SQL Server database so Active Directory users and groups can work alongside the
 * existing Users table. The upgrade creates four tables for AD principals, their office grants,
 * per-user login data and per-office login state. It also adds SID and reviewer-name columns to
 * visit and report tables and backfills reviewer names from Users. VisitMaster's INSTEAD OF INSERT
 * trigger and the SendVisits procedure are redefined so the new VisitMaster columns survive
 * inserts and cross-office sends. New procedures load an AD user's data, record logins and detect
 * a concurrent session. build81 keeps every script as a constant string and hands them to
 * RunCommands as one ordered list, so dependency order lives entirely in that list.
 */
using System;
using System.Linq;
using System.Data.SqlClient;

using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Holds each SQL script for this schema step as a local constant, then runs them through
        /// RunCommands. Most scripts check INFORMATION_SCHEMA, sys.types or sys.procedures first,
        /// so a second run skips tables, columns and types that already exist. The ALTER TRIGGER
        /// and ALTER PROCEDURE scripts replace their definitions on every run, and each
        /// drop-then-create pair reinstalls its procedure every time. Only two scripts run with no
        /// guard at all: the Reviewer column change and the ReviewerName backfill. Both give the
        /// same end state when repeated, though the backfill rewrites ReviewerName from Users data
        /// again on each run.
        /// </summary>
        private void build81(SqlConnection conn)
        {
            #region Script Consts

            #region Create tables

            //ADPrincipals Table - Contains security identifiers of AD users and groups with their permission level.
            const string STRING195 = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'ADPrincipals')
                BEGIN

                    CREATE TABLE [dbo].[ADPrincipals]
                    (
                        ObjectSID varbinary(85) NOT NULL primary key clustered,
                        UserSecurityLevelID varchar(50) NULL foreign key references UserSecurityLevels(UserSecurityLevelID),
                        DisplayName nVarchar(1024) NOT NULL,
                        IsGroup bit NOT NULL
                    )
                END";
            //ADOffices Table - Office assignments per AD principal
            const string STRING196 = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'ADOffices')
                BEGIN

                    CREATE TABLE [dbo].[ADOffices]
                    (
                        ObjectSID varbinary(85) NOT NULL foreign key references ADPrincipals(ObjectSID) ON DELETE CASCADE,
                        OfficeID varchar(50) COLLATE SQL_Latin1_General_CP1_CS_AS NOT NULL foreign key references Offices(OfficeID) ON DELETE CASCADE,
                        PRIMARY KEY CLUSTERED
                        (
                            ObjectSID,
                            OfficeID
                        )
                    )
                END";

            //AD User Data Table - Contains timeout info and names for login. When logged in from a machine, last seen info is also kept here.
            const string STRING197 = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'ADUserData')
                BEGIN

                    CREATE TABLE [dbo].[ADUserData]
                    (
                        UserSID varbinary(85) NOT NULL primary key clustered,
                        FirstName nVarchar(128) NULL,
                        LastName nVarchar(128) NULL,
                        AutoName bit NOT NULL,
                        LastSeen DateTime NULL,
                        LoggedIn bit NOT NULL,
                        Machine varchar(50) NULL,
                        SessionID int NULL,
                        Locked bit not null
                    )
                END";

            //ADUserOffices Table - Contains information about logged in status for users per office.
            const string STRING198 = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = 'ADUserOffices')
                BEGIN

                    CREATE TABLE [dbo].[ADUserOffices]
                    (
                        UserSID varbinary(85) NOT NULL foreign key references ADUserData(UserSID) ON DELETE CASCADE,
                        OfficeID varchar(50) COLLATE SQL_Latin1_General_CP1_CS_AS NOT NULL foreign key references Offices(OfficeID) ON DELETE CASCADE,
                        Visible bit NOT NULL,
                        LastSeen DateTime NULL,
                        LoggedIn bit NOT NULL,
                        PRIMARY KEY CLUSTERED
                        (
                            UserSID,
                            OfficeID
                        )
                    )
                END";
            #endregion

            #region Add columns
            // Adds ADUserSID to VisitMaster only when INFORMATION_SCHEMA reports no such column,
            // so a rerun leaves the table unchanged. The column is a nullable varchar(256), so
            // existing visits read NULL. ALTER TABLE ADD places a new column after the existing
            // ones, so this script and the next two make ADUserSID, ReviewerName and
            // OriginalReviewerName the last three VisitMaster columns, in that order. SendVisits
            // inserts into VisitMaster by position and selects those three last in the same order.
            // The trigger names all three in its column list, so both scripts need these columns
            // to exist before they run.
            const string STRING199 = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitMaster' AND COLUMN_NAME = 'ADUserSID')
                BEGIN
	                ALTER TABLE VisitMaster ADD ADUserSID varchar(256) null
                END";
            // Adds a nullable nvarchar(258) ReviewerName to VisitMaster under the same existence
            // guard. Every existing row starts as NULL. The backfill script later in the list then
            // fills it for each visit whose UserID matches a Users row. Rows without such a match
            // keep NULL. The backfill depends on this column, so this script must stay ahead of it
            // in the command list.
            const string STRING200 = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitMaster' AND COLUMN_NAME = 'ReviewerName')
                BEGIN
	                ALTER TABLE VisitMaster ADD ReviewerName nvarchar(258) NULL
                END";
            // Adds a nullable nvarchar(258) OriginalReviewerName to VisitMaster under the same
            // existence guard. No script in this step derives a value for it. The trigger and
            // SendVisits only copy whatever value an inserted or source row already carries, so
            // existing visits keep NULL here after the upgrade.
            const string STRING201 = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitMaster' AND COLUMN_NAME = 'OriginalReviewerName')
                BEGIN
	                ALTER TABLE VisitMaster ADD OriginalReviewerName nvarchar(258) NULL
                END";
            // Adds a nullable varbinary(85) ADUserSID to VisitAuditPrep when the column is
            // missing. The text after the double dash sits inside the SQL string as a T-SQL
            // comment, so no foreign key is created. Any binary value up to 85 bytes is accepted
            // here, whether or not it matches an ADUserData row. The 85-byte width matches the SID
            // columns of ADPrincipals and ADUserData.
            const string STRING202 = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitAuditPrep' AND COLUMN_NAME = 'ADUserSID')
                BEGIN
	                ALTER TABLE VisitAuditPrep ADD ADUserSID varbinary(85) NULL --foreign key references ADUserData(UserSID)
                END";
            // Adds ADUserSID to ReportOptions as a foreign key to ADUserData.UserSID with ON
            // DELETE CASCADE. Deleting an ADUserData row therefore also deletes every
            // ReportOptions row that points at it, while NULL values are allowed and point at
            // nothing. The ADUserData table script must run earlier in the list, or the REFERENCES
            // clause fails. The existence guard means the column and its constraint are created
            // together on the first run only.
            const string STRING203 = @"IF NOT EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ReportOptions' AND COLUMN_NAME = 'ADUserSID')
                BEGIN
	                ALTER TABLE ReportOptions ADD ADUserSID varbinary(85) NULL foreign key references ADUserData(UserSID) ON DELETE CASCADE
                END";
            //Alter column, reviewer can be empty now
            const string STRING204 = @"ALTER TABLE ReportOptions ALTER COLUMN Reviewer varchar(256) NULL";

            // Backfills ReviewerName for every visit whose UserID joins to Users; other visits are
            // left untouched. A last name that is NULL or only spaces yields FirstName as stored.
            // Otherwise a blank or NULL first name yields LastName, and otherwise the result is
            // "LastName, FirstName". Examples: Smith and Ann give "Smith, Ann"; a blank last name
            // and Ann give "Ann"; Smith and NULL give "Smith". When both names are blank, the raw
            // FirstName value, NULL or spaces, is written. The script is unguarded, so each run
            // recomputes the value from current Users data.
            const string STRING205 = @"UPDATE v
                  SET v.ReviewerName = CASE WHEN u.LastName is NULL or len(ltrim(rtrim(u.LastName))) = 0
                                       THEN u.FirstName
                                       ELSE
                                           CASE WHEN u.FirstName is NULL or len(ltrim(rtrim(u.FirstName))) = 0
                                           THEN u.LastName
                                           ELSE
                                           u.LastName + ', ' + u.FirstName
                                           END
                                       END
                  from VisitMaster v
                  join users u on u.UserID = v.UserID";
            #endregion

            #region Alter Triggers
            // Redefines the INSTEAD OF INSERT trigger, so every insert into VisitMaster passes
            // through this body instead of inserting directly. The trigger copies the inserted
            // rows into #tmp. Provider, payor and resident IDs that are not found in their table
            // for the row's own OfficeID become NULL. UserID is checked against Users with no
            // office filter. VisitSecondaryID is dropped from #tmp, and the rows are inserted with
            // an explicit column list that now ends with the three new columns. SQL Server does
            // not fire an INSTEAD OF trigger again for its own insert into the same table, so this
            // does not loop.
            const string STRING206 = @"ALTER TRIGGER [dbo].[tr_VisitMasterInsert] ON [dbo].[VisitMaster]
	                           INSTEAD OF INSERT
                           AS
                           BEGIN
	                           SELECT * INTO #tmp from inserted
	                           UPDATE #tmp
	                           SET AttendingProviderID =
		                           CASE WHEN AttendingProviderID is not null THEN --if provider ID not null, check if it still exists
			                           CASE WHEN AttendingProviderID not in (SELECT ProviderID FROM ProvidersAttending PA WHERE PA.OfficeID = #tmp.OfficeID) THEN
				                           NULL
			                           ELSE
				                           AttendingProviderID
			                           END
		                           ELSE
			                           NULL
		                           END,
	                           RequestingProviderID =
		                           CASE WHEN RequestingProviderID is not null THEN --if provider ID not null, check if it still exists
			                           CASE WHEN RequestingProviderID not in (SELECT ProviderID FROM ProvidersRequesting PR WHERE PR.OfficeID = #tmp.OfficeID) THEN
				                           NULL
			                           ELSE
				                           RequestingProviderID
			                           END
		                           ELSE
			                           NULL
		                           END,
	                           PayorID =
		                           CASE WHEN PayorID is not null THEN --if payor ID not null, check if it still exists
			                           CASE WHEN PayorID not in (SELECT PayorID FROM Payors P WHERE P.OfficeID = #tmp.OfficeID) THEN
				                           NULL
			                           ELSE
				                           PayorID
			                           END
		                           ELSE
			                           NULL
		                           END,
	                           ResidentID =
		                           CASE WHEN ResidentID is not null THEN --if Resident ID not null, check if it still exists
			                           CASE WHEN ResidentID not in (SELECT ResidentID FROM Residents Res WHERE Res.OfficeID = #tmp.OfficeID) THEN
				                           NULL
			                           ELSE
				                           ResidentID
			                           END
		                           ELSE
			                           NULL
		                           END,
	                           UserID = --this section is mainly here for send visits in case one user deletes the user in that visit and another user tries to send the visit
		                           CASE WHEN UserID is not null THEN --if User ID not null, check if it still exists
			                           CASE WHEN UserID not in (SELECT UserID FROM Users) THEN
				                           NULL
			                           ELSE
				                           UserID
			                           END
		                           ELSE
			                           NULL
		                           END,
	                           AdditionalProviderID =
		                           CASE WHEN AdditionalProviderID is not null THEN --if provider ID not null, check if it still exists
			                           CASE WHEN AdditionalProviderID not in (SELECT ProviderID FROM ProvidersAttending PA WHERE PA.OfficeID = #tmp.OfficeID) THEN
				                           NULL
			                           ELSE
				                           AdditionalProviderID
			                           END
		                           ELSE
			                           NULL
		                           END
	                           ALTER TABLE #tmp DROP COLUMN VisitSecondaryID
	                           INSERT INTO VisitMaster (VisitID, OfficeID, PatientID, VisitDate, AuditDate, Status, AttendingProviderID, RequestingProviderID, UserID, PayorID, ServiceTypeID, SubServiceTypeID, Notes, Archive, Deleted, ChildVisitID, 
		                           MetConsultRequirements, MetIncidentToRequirements, ResidentID, TeachingCode, RVUFacility, EditedVisitID, FeeConversionFactor, AuditedDocumentID, Revision, RevisionDate, AdditionalProviderID, SplitSharedCode, ADUserSID, ReviewerName, OriginalReviewerName)
		                           SELECT VisitID, OfficeID, PatientID, VisitDate, AuditDate, Status, AttendingProviderID, RequestingProviderID, UserID, PayorID, ServiceTypeID, SubServiceTypeID, Notes, Archive, Deleted, ChildVisitID, 
		                           MetConsultRequirements, MetIncidentToRequirements, ResidentID, TeachingCode, RVUFacility, EditedVisitID, FeeConversionFactor, AuditedDocumentID, Revision, RevisionDate, AdditionalProviderID, SplitSharedCode, ADUserSID, ReviewerName, OriginalReviewerName FROM #tmp
	                           DROP TABLE #tmp
                           END";
            // Copies a set of visits into one receiving office inside a single transaction.
            // XACT_ABORT makes any runtime error roll back every insert. Each CSV visit ID gets a
            // new lowercase 32-character ID from NEWID with hyphens removed. IDs already in the
            // receiving office are deleted from #VisitIDs first, so those visits and their child
            // rows are skipped. The VisitMaster insert passes through the trigger, which nulls any
            // mapped provider, payor or resident ID not found in the receiving office.
            // ChildVisitID is remapped only when the child is sent too, otherwise NULL. Note
            // macros copy only when they have a non-NULL mapping. The final result set pairs
            // source and new IDs.
            const string STRING207 = @"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office

                                       @sourceVisits nvarchar(max), --this contains CSV with visitIDs being sent

                                       @receivingOfficeID varchar(50),
                                       @oldToNewParam VisitSendUpdates READONLY, --Table value parameter.Columns are sourceVisitID, oldItemOfficeID, targetOfficeID, newPatientID, newProviderID, newRequesterID, newPayorID, newResidentID, newDocumentID, newFeeScheduleID, newRisk.

                                       @oldToNewNoteMacros NoteMacroChanges READONLY--Table value parameter.Columns are sourceVisitID, sourceNoteMacroID, targetNoteMacroID

                                   AS

                                   SET NOCOUNT OFF;
                                   SET XACT_ABORT ON;

                    BEGIN TRANSACTION VisitSend;

                    SELECT* INTO #oldToNew FROM (SELECT * FROM @oldToNewParam) AS oldToNew --Throw the table parameter into a temp table.
	                               SELECT* INTO #oldToNewNoteMacros FROM (SELECT * FROM @oldToNewNoteMacros) AS VNMChanges --Throw the table parameter into a temp table.
	

                                   CREATE TABLE #VisitIDs
	                               (
                                   sourceVisitID varchar(50),
	                               targetVisitID varchar(50)
	                               )
	                               INSERT INTO #VisitIDs --Fill the table with source - target visit IDs. Create a new GUID for each sent visit
	                               SELECT Split.Item as sourceVisitID, LOWER(REPLACE(NEWID(), '-', '')) as targetVisitID

                                   FROM SplitStrings_CTE(@sourceVisits,',') as Split
                                   DELETE visitIDs FROM #VisitIDs AS visitIDs INNER JOIN VisitMaster AS vmSource ON visitIDs.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS WHERE vmSource.OfficeID = @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS;

                                   --Insert new rows based on existing visits, replacing some IDs. The underlying items should have already been copied by Mibemex

                                   INSERT INTO VisitMaster
                                       SELECT targetVisitID AS VisitID
			                               ,@receivingOfficeID AS OfficeID
			                               ,CASE WHEN oldToNew.newPatientID is not null THEN oldToNew.newPatientID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PatientID END AS PatientID
                                           , vmSource.VisitDate
			                               ,vmSource.AuditDate
			                               ,vmSource.Status
			                               ,CASE WHEN oldToNew.newProviderID is not null THEN oldToNew.newProviderID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AttendingProviderID END AS AttendingProviderID
                                           , CASE WHEN oldToNew.newRequesterID is not null THEN oldToNew.newRequesterID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.RequestingProviderID END AS RequestingProviderID
                                            , vmSource.UserID
			                               ,CASE WHEN oldToNew.newPayorID is not null THEN oldToNew.newPayorID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PayorID END AS PayorID
                                           , vmSource.ServiceTypeID
			                               ,vmSource.SubServiceTypeID
			                               ,vmSource.Notes
			                               ,vmSource.Archive
			                               ,vmSource.Deleted
			                               ,CASE WHEN vmSource.ChildVisitID is not null THEN(SELECT targetVisitID FROM #VisitIDs WHERE sourceVisitID = vmSource.ChildVisitID COLLATE SQL_Latin1_General_CP1_CS_AS) COLLATE SQL_Latin1_General_CP1_CS_AS ELSE NULL END AS ChildVisitID
			                               , vmSource.MetConsultRequirements
                                           , vmSource.MetIncidentToRequirements
                                           , CASE WHEN oldToNew.newResidentID is not null THEN oldToNew.newResidentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.ResidentID END AS ResidentID
                                           , vmSource.TeachingCode
                                           , vmSource.RVUFacility
                                           , vmSource.EditedVisitID
                                           , vmSource.FeeConversionFactor
                                           , CASE WHEN oldToNew.newDocumentID is not null THEN oldToNew.newDocumentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AuditedDocumentID END AS AuditedDocumentID
                                           , COALESCE(vmSource.Revision, 1) as Revision
                                           , GETUTCDATE() as RevisionDate
                                           , CASE WHEN oldToNew.newAdditionalProviderID is not null THEN oldToNew.newAdditionalProviderID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AdditionalProviderID END AS AdditionalProviderID
                                           , vmSource.SplitSharedCode
								           , vmSource.ADUserSID
								           , vmSource.ReviewerName
								           , vmSource.OriginalReviewerName
                                       FROM VisitMaster vmSource

                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS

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
				                               ,vfSource.ProcedureTotal
				                               ,vfSource.ProcedureAccurate
				                               ,vfSource.DiagnosisTotal
				                               ,vfSource.DiagnosisAccurate
				                               ,vfSource.TimeBased
				                               ,vfSource.HistoryTypeID
				                               ,vfSource.MDMRequired
				                               ,vfSource.PreferTime
				                               ,vfSource.MultipleHPI
				                               ,vfSource.ClinicalStaffTime
				                               ,vfSource.ProlongedClinicalStaffTime
                                       FROM VisitFinal AS vfSource
                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = vfSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS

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
                                           , cmsSource.OptionLevel
			                               ,cmsSource.DataLevel
			                               ,cmsSource.RiskLevel
                                       FROM VisitCMSDecision AS cmsSource
                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = cmsSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS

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
		                               ON VisitIDs.sourceVisitID = vtbDecisionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS

                                       LEFT JOIN #oldToNew as oldToNew
		                               ON oldToNew.sourceVisitID = vtbDecisionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitAMADecision
                        SELECT targetVisitID AS VisitID
			                               ,amaSource.SelfLimited
			                               ,amaSource.StableChronic
			                               ,amaSource.AcuteUncomplicated
			                               ,amaSource.ChronicExacerbated
			                               ,amaSource.UndiagnosedNew
			                               ,amaSource.AcuteSystemic
			                               ,amaSource.AcuteComplicated
			                               ,amaSource.ChronicSevere
			                               ,amaSource.AcuteThreat
			                               ,amaSource.NoteReview
			                               ,amaSource.TestReview
			                               ,amaSource.TestOrder
			                               ,amaSource.Historian
			                               ,amaSource.Interpretation
			                               ,amaSource.Discussion
			                               ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE amaSource.Risk END AS Risk
                                           ,amaSource.ProblemLevel
			                               ,amaSource.DataLevel
			                               ,amaSource.RiskLevel
			                               ,amaSource.StableAcute
			                               ,amaSource.AcuteUncomplicatedHospital
			                               ,amaSource.MultipleMorbidities
                                       FROM VisitAMADecision AS amaSource
                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = amaSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS

                                       LEFT JOIN #oldToNew as oldToNew
		                               ON oldToNew.sourceVisitID = amaSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitNoteMacros
                        SELECT DISTINCT targetVisitID AS VisitID
                        , NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS AS NoteMacroID
                         --,CASE WHEN NMChange.targetNoteMacroID is not null THEN NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE nmSource.NoteMacroID END AS NoteMacroID

                                       FROM VisitNoteMacros AS nmSource

                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = nmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS

                                       INNER JOIN #oldToNewNoteMacros AS NMChange
		                               ON NMChange.sourceVisitID = nmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS

                                       AND NMChange.sourceNoteMacroID = nmSource.NoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS

                                       WHERE NMChange.targetNoteMacroID is not null--Shouldn't ever be null, but if it is, don't insert


                                   INSERT INTO VisitProcedures
                                       SELECT targetVisitID AS VisitID
			                               ,procSource.Provider
			                               ,procSource.Ordinal
			                               ,procSource.Code
			                               ,procSource.Description
			                               ,procSource.modifier
			                               ,procSource.fee
			                               ,procSource.RVU
			                               ,procSource.Units
			                               ,procSource.SingleProcedure
                                       FROM VisitProcedures AS procSource
                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = procSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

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
		                               ON VisitIDs.sourceVisitID = diagSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitConsult
                        SELECT targetVisitID AS VisitID
		                               ,consultSource.QuestionNumber
		                               ,consultSource.[Continue]

                                       FROM VisitConsult AS consultSource

                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = consultSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitExamElements
                        SELECT targetVisitID AS VisitID
			                               ,examSource.ExamTypeID
			                               ,examSource.ExamElementID
                                       FROM VisitExamElements AS examSource
                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = examSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitHistory
                        SELECT targetVisitID AS VisitID
			                               ,historySource.HistoryItemID
			                               ,historySource.historyElementValue
                                       FROM VisitHistory AS historySource
                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = historySource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitHistoryLevels
                        SELECT targetVisitID AS VisitID
			                               ,historySource.HPILevel
			                               ,historySource.ROSLevel
			                               ,historySource.PFSHLevel
                                       FROM VisitHistoryLevels AS historySource
                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = historySource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitHistoryUnobtainable
                        SELECT targetVisitID AS VisitID
		                               ,historySource.HistoryUnobtainableLevel
		                               ,historySource.HistoryUnobtainableReason
                                       FROM VisitHistoryUnobtainable AS historySource
                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = historySource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitIncidentTo
                        SELECT targetVisitID AS VisitID
		                               ,incidentToSource.QuestionNumber
		                               ,incidentToSource.[Continue]

                                       FROM VisitIncidentTo AS incidentToSource

                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = incidentToSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitMedicalNecessity
                        SELECT targetVisitID AS VisitID
		                               ,vmnSource.QuestionNumber
		                               ,vmnSource.Selection
                                       FROM VisitMedicalNecessity AS vmnSource
                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = vmnSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitOtherQuestions
                        SELECT targetVisitID AS VisitID
		                               ,questionSource.QuestionTypeID
		                               ,questionSource.QuestionNumber
		                               ,questionSource.[Continue]

                                       FROM VisitOtherQuestions AS questionSource

                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = questionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitPreventiveSplitVisit
                        SELECT targetVisitID AS VisitID
		                               ,splitSource.QuestionNumber
		                               ,splitSource.[Continue]

                                       FROM VisitPreventiveSplitVisit AS splitSource

                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = splitSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitTeachingPhysician
                        SELECT targetVisitID AS VisitID
		                               ,tpSource.QuestionNumber
		                               ,tpSource.[Continue]

                                       FROM VisitTeachingPhysician AS tpSource

                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = tpSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    INSERT INTO VisitWelcomeToMedicare
                        SELECT targetVisitID AS VisitID
		                               ,wtmSource.QuestionNumber
		                               ,wtmSource.[Continue]

                                       FROM VisitWelcomeToMedicare AS wtmSource

                                       INNER JOIN #VisitIDs AS visitIDs
		                               ON VisitIDs.sourceVisitID = wtmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;

                    COMMIT TRANSACTION VisitSend;

                    --Return the new IDs and the source visit ID
                    SELECT #VisitIDs.sourceVisitID AS SourceVisitID
			                               , VisitMaster.VisitID AS TargetVisitID
			                               , VisitMaster.VisitSecondaryID AS TargetSecondaryID
                                   FROM VisitMaster
                                   INNER JOIN #VisitIDs
	                               ON #VisitIDs.targetVisitID = VisitMaster.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS";

            //SID List table - For storing list of incoming AD SIDs
            const string STRING208 = @"IF NOT EXISTS (SELECT 1 FROM sys.types WHERE is_table_type = 1 AND name = 'SIDList')
                BEGIN
                CREATE TYPE [dbo].[SIDList] AS TABLE(
	                [ID] [Varbinary](85) NOT NULL
                )
                END";

            // Drops GetADUser when sys.procedures lists it. CREATE PROCEDURE fails if the name
            // already exists, and it must be the first statement in its batch, so the drop runs as
            // its own script just before the create. This pair reinstalls the current definition,
            // including its parameter list, on every run. Between the two scripts, the procedure
            // briefly does not exist.
            const string STRING209 = @"IF EXISTS (SELECT 1 FROM sys.procedures where name = 'GetADUser')
                BEGIN
                    DROP PROCEDURE GetADUser
                END";

            // Returns five result sets in a fixed order that callers must read in sequence. They
            // are the user's ADUserData row, that user's ADUserOffices rows, distinct selected
            // security setting IDs, the offices, and the ADPrincipals rows for every SID in
            // @AllIDs. Office grants are the union over all SIDs in @AllIDs, deduplicated with
            // DISTINCT: two SIDs both granting office A give one row for A. Joining ADUserOffices
            // to #tmpOffices hides offices whose grant was removed. Permissions come only from
            // UserSecurityLevelSettingData rows with Selected = 1, under each principal's security
            // level. Principals with a NULL level contribute none.
            const string STRING210 = @"CREATE PROCEDURE [dbo].[GetADUser] 
                    @UserSID varbinary(85),
                    @AllIDs SIDList READONLY
                AS 
                    SET NOCOUNT OFF;

	                --Output current user's data
	                SELECT * FROM ADUserData WHERE UserSID = @UserSID;
	
	                --Get the office permissions. Not output at this point.
	                SELECT Distinct o.* into #tmpOffices From ADOffices ao
	                JOIN @AllIDs list on list.ID = ao.ObjectSID
	                JOIN Offices o on o.OfficeID = ao.OfficeID;

	                --Output office settings. Join on permissions to prevent offices from appearing after permissions were removed.
	                SELECT a.* FROM ADUserOffices a
	                join #tmpOffices o on o.OfficeID = a.OfficeID
	                WHERE UserSID = @UserSID;

	                --Output user permissions - Unique GUIDs for each permission granted
	                SELECT distinct d.UserSecurityLevelSettingID FROM ADPrincipals p
	                JOIN @AllIDs list on list.ID = p.ObjectSID
	                JOIN UserSecurityLevels l on l.UserSecurityLevelID = p.UserSecurityLevelID
	                JOIN UserSecurityLevelSettingData d on d.UserSecurityLevelID = l.UserSecurityLevelID
	                WHERE d.Selected = 1;

	                --Output office permissions.
	                SELECT * FROM #tmpOffices;

	                --Output principal data
	                SELECT p.* FROM ADPrincipals p 
	                JOIN @AllIDs list on list.ID = p.ObjectSID
                ";

            // Drops UpdateADLoggedIn when it exists, so the create script that follows can run as
            // the first statement of its own batch without a name clash. Like the GetADUser pair,
            // this reinstalls the definition on every run, and the two scripts must stay adjacent
            // and in this order in the command list.
            const string STRING211 = @"IF EXISTS (SELECT 1 FROM sys.procedures where name = 'UpdateADLoggedIn')
                BEGIN

                    DROP PROCEDURE UpdateADLoggedIn
                END";

            // Records a login or heartbeat for an AD user. LastSeen is UTC time with its
            // milliseconds removed: 12:00:05.437 becomes 12:00:05.000. An existing ADUserData row
            // gets new LastSeen, LoggedIn, machine and session values. Its stored names are
            // replaced only when @AutoName is 1, though the AutoName flag is always stored. A
            // missing row is inserted with Locked = 0. The whole ADUserOffices IF/ELSE is skipped
            // when @OfficeID is NULL. Otherwise an existing user-office row gets LastSeen and
            // LoggedIn updated, and a missing one is inserted as Visible = 1.
            const string STRING212 = @"CREATE PROCEDURE [dbo].[UpdateADLoggedIn] 
                    @UserSID varbinary(85),
                    @OfficeID varchar(50),
                    @FirstName nvarchar(128),
                    @LastName nvarchar(128),
                    @AutoName bit,
                    @LoggedIn bit,
                    @MachineName varchar(255),
                    @SessionID int
                AS

                    SET NOCOUNT OFF;
	                DECLARE @LastSeen DateTime = DATEADD(MILLISECOND, -DATEPART(millisecond, GETUTCDATE()), GETUTCDATE())

	                --ADUserData
	                IF EXISTS (SELECT 1 FROM ADUserData WHERE UserSID = @UserSID) --Update existing
	                BEGIN
		                IF (@AutoName = 1)
		                BEGIN --Update existing and update name
			                UPDATE ADUserData SET
			                LastSeen = @LastSeen
			                ,LoggedIn = @LoggedIn
			                ,Machine = @MachineName
			                ,SessionID = @SessionID
			                ,FirstName = @FirstName
			                ,LastName = @LastName
			                ,AutoName = @AutoName
		                WHERE UserSID = @UserSID;
		                END
		                ELSE --Update existing without updating name
		                BEGIN
			                UPDATE ADUserData SET
			                LastSeen = @LastSeen
			                ,LoggedIn = @LoggedIn
			                ,Machine = @MachineName
			                ,SessionID = @SessionID
			                ,AutoName = @AutoName
			                WHERE UserSID = @UserSID;
		                END
	                END
	                ELSE --Add new row
	                BEGIN
		                INSERT ADUserData (UserSID, FirstName, LastName, AutoName, LastSeen, LoggedIn, Machine, SessionID, Locked) 
		                VALUES (@UserSID, @FirstName, @LastName, @AutoName, @LastSeen, @LoggedIn, @MachineName, @SessionID, 0) 
	                END
	                IF @OfficeID is not null
	                --ADUserOffices
                    IF @OfficeID is not null and EXISTS (SELECT 1 FROM ADUserOffices WHERE UserSID = @UserSID and OfficeID = @OfficeID) --Update if existing
	                BEGIN
		                UPDATE ADUserOffices SET
		                LastSeen = @LastSeen
		                ,LoggedIn = @LoggedIn
		                WHERE UserSID = @UserSID and OfficeID = @OfficeID; 
	                END
	                ELSE --Add new row
	                BEGIN
		                INSERT ADUserOffices (UserSID, OfficeID, Visible, LastSeen, LoggedIn) VALUES (@UserSID, @OfficeID, 1, @LastSeen, @LoggedIn)
	                END";

            // Drops CheckADUserLoggedIn when it exists, for the same reason as the other drop
            // scripts: the following CREATE PROCEDURE must start its own batch and would fail if
            // the name were already taken. Keeping drop and create as separate consecutive
            // commands reinstalls the latest definition each time this step runs.
            const string STRING213 = @"IF EXISTS (SELECT 1 FROM sys.procedures where name = 'CheckADUserLoggedIn')
                BEGIN

                    DROP PROCEDURE CheckADUserLoggedIn
                END";

            // Returns a count that is nonzero when this AD user looks logged in elsewhere. The
            // user's row must be LoggedIn, LastSeen must be within ServerTimeout plus one second,
            // and the Machine or SessionID must differ from the caller's. For example, with a
            // timeout of 30, a row seen 25 seconds ago on another machine counts 1. The same
            // machine and session counts 0, so a user can reconnect. With no ServerTimeout row,
            // @TimeoutNum and the cutoff are NULL, the LastSeen test is never true, and the count
            // is 0. A non-numeric value makes CONVERT raise an error.
            const string STRING214 = @"CREATE PROCEDURE [dbo].[CheckADUserLoggedIn]
                    @UserSID varbinary(85),
	                @Machine varchar(255),
	                @SessionID int
                AS 

                    SET NOCOUNT OFF;
                    declare @TimeoutNum int;
                    select @TimeoutNum=CONVERT(int,PreferenceValue) from Preferences where PreferenceName='ServerTimeout';

                    select COUNT(*)
	                from ADUserData u 
	                where u.LoggedIn=1
	                and u.LastSeen > DATEADD(second,(@TimeoutNum + 1)*-1,getutcdate())
	                and u.UserSID=@UserSID
	                and (u.Machine <> @Machine
	                or u.SessionID <> @SessionID) --if machine or user session logged into the machine either one do not match, then user should not be able to log in. If both machine name and session are matches, this is the same person as far as we can tell so let them in.
                ";

            // Alters the existing procedure so it counts classic users and AD users logged into
            // one office and returns their sum as one value. A user counts when their office row
            // has LoggedIn = 1 and a LastSeen newer than ServerTimeout seconds ago. This window
            // has no extra second, unlike CheckADUserLoggedIn. The WHERE conditions on the joined
            // office table reject rows with no office match, so each count uses only users with a
            // row for @OfficeID. A NULL timeout makes both counts 0.
            const string STRING215 = @"ALTER PROCEDURE [dbo].[CheckUsersLoggedIntoOffice] 
                    @OfficeID varchar(50)
                AS 

                    SET NOCOUNT OFF;
                    declare @TimeoutNum int;
                    select @TimeoutNum=CONVERT(int,PreferenceValue) from Preferences where PreferenceName='ServerTimeout';
	                DECLARE @UserCount int;
	                DECLARE @ADCount int;
                    SELECT @UserCount = COUNT(*) from Users u left join UserOffices o on u.UserID=o.UserID where ((o.LoggedIn=1 and o.LastSeen is not null and o.LastSeen > DATEADD(second,@TimeoutNum*-1,getutcdate())) ) and (o.OfficeID=@OfficeID)
	                SELECT @ADCount = COUNT(*) from ADUserData u left join ADUserOffices o on u.UserSID=o.UserSID where ((o.LoggedIn=1 and o.LastSeen is not null and o.LastSeen > DATEADD(second,@TimeoutNum*-1,getutcdate())) ) and (o.OfficeID=@OfficeID)
	                SELECT @UserCount + @ADCount;";
            #endregion

            #endregion

            // The position in this list is the execution order, so dependencies must stay ahead of
            // what needs them. ADPrincipals comes before ADOffices, which references it.
            // ADUserData comes before both ADUserOffices and the ReportOptions foreign key. The
            // three VisitMaster columns come before the backfill, the trigger and SendVisits,
            // which all read or write them. The SIDList type comes before GetADUser, which takes
            // it as a parameter. Each procedure's drop script sits just before its create script.
            var commands = new List<string>
            { STRING195,
            STRING196,
            STRING197,
            STRING198,
            STRING199,
            STRING200,
            STRING201,
            STRING202,
            STRING203,
            STRING204,
            STRING205,
            STRING206,
            STRING207,
            STRING208,
            STRING209,
            STRING210,
            STRING211,
            STRING212,
            STRING213,
            STRING214,
            STRING215};

            // Passes the connection and the ordered script list to RunCommands, together with the
            // literal arguments 81, 0 and null. The list is built fresh on each call, so every
            // script runs in the order shown above.
            RunCommands(conn, 81, 0, commands, null);
        }
    }
}
