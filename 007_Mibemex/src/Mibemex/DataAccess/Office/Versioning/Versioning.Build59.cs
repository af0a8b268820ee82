/*
 * Upgrades a SQL Server office database to schema version 59 by running a fixed series of SQL
 * batches inside one client-side transaction. build59 opens the transaction on the caller's
 * connection. A single SqlCommand bound to that transaction then runs, in order: a new INSTEAD OF
 * INSERT trigger on VisitFinal, a new body for the VisitMaster insert trigger, two table types,
 * the SendVisits stored procedure that takes those types as parameters, and the v_VisitSummaries
 * view. It finishes by stamping the version row. The order matters because the procedure's
 * parameters need the types and its inserts pass through both triggers; any failure rolls back
 * every step and rethrows.
 */
using System;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Expects a connection that is already open and has no transaction pending on it.
        /// SqlConnection.BeginTransaction throws on a closed connection, and SqlClient allows only
        /// one local transaction per connection at a time. The method returns nothing and signals
        /// failure only by throwing after its own rollback, so a caller that catches the exception
        /// finds the database at its previous version. Every object except the VisitMaster trigger
        /// is made with CREATE, so if tr_VisitFinalInsert, either table type, SendVisits or
        /// v_VisitSummaries already exists, that batch fails and the whole upgrade is undone.
        /// </summary>
        private void build59(SqlConnection connection)
        {
            // Opened before the try block so the catch can always reach it; if BeginTransaction
            // itself throws, there is nothing to roll back. SQL Server runs CREATE TRIGGER, ALTER
            // TRIGGER, CREATE TYPE, CREATE PROCEDURE and CREATE VIEW inside a transaction. That is
            // what lets a failure in the view or the version update also remove the trigger, types
            // and procedure made by the earlier batches, instead of leaving a half-upgraded
            // schema.
            SqlTransaction transaction = connection.BeginTransaction();

            // Body of the trigger that replaces every insert into VisitFinal. The incoming rows
            // are copied into #tmp, and FeeScheduleID is set to NULL when it names no row in
            // FeeSchedules. The rows are then written with an explicit column list. Because this
            // is an INSTEAD OF trigger, SQL Server does not fire it again for its own insert into
            // the same table, so there is no recursion. Example: a row arriving with a
            // FeeScheduleID whose schedule has been deleted is stored with FeeScheduleID NULL,
            // while a row with a valid ID keeps it. Each \r\n matters, because otherwise the
            // inline -- comments would swallow the SQL that follows them.
            string sql0 = "CREATE TRIGGER [dbo].[tr_VisitFinalInsert] ON [dbo].[VisitFinal]\r\n" +
                          "	INSTEAD OF INSERT\r\n" +
                          "AS\r\n" +
                          "BEGIN\r\n" +
                          "	SELECT * INTO #tmp from inserted\r\n" +
                          "	UPDATE #tmp\r\n" +
                          "	SET FeeScheduleID =\r\n" +
                          "		CASE WHEN FeeScheduleID is not null THEN --if provider ID not null, check if it still exists\r\n" +
                          "			CASE WHEN FeeScheduleID not in (SELECT FeeScheduleID FROM FeeSchedules) THEN --Office ID may be important, but Final doesn't have it to compare and FSID is a GUID anyway\r\n" +
                          "				NULL\r\n" +
                          "			ELSE\r\n" +
                          "				FeeScheduleID\r\n" +
                          "			END\r\n" +
                          "		ELSE\r\n" +
                          "			NULL\r\n" +
                          "		END\r\n" +
                          "	INSERT INTO VisitFinal (VisitID, FaceToFaceTime, CounselingTime, ProviderCode, ProviderModifiers, UserCode, UserModifiers, \r\n" +
                          "	FeeScheduleID, Variance, HistoryLevel, ExamTypeID, ExamLevel, DecisionTypeID, DecisionLevel, DC, PsychTime, ProlongedTime, \r\n" +
                          "	isNeonatalTransport, isHypothermic, DaysHypothermic, Area, ProviderEMFee, ReviewerEMFee, ProviderOtherFee, ReviewerOtherFee,\r\n" +
                          "	ProviderEMRVU, ReviewerEMRVU, ProviderOtherRVU, ReviewerOtherRVU, ProcedureTotal, ProcedureAccurate, DiagnosisTotal, \r\n" +
                          "	DiagnosisAccurate, TimeBased)\r\n" +
                          "	SELECT VisitID, FaceToFaceTime, CounselingTime, ProviderCode, ProviderModifiers, UserCode, UserModifiers, \r\n" +
                          "	FeeScheduleID, Variance, HistoryLevel, ExamTypeID, ExamLevel, DecisionTypeID, DecisionLevel, DC, PsychTime, ProlongedTime, \r\n" +
                          "	isNeonatalTransport, isHypothermic, DaysHypothermic, Area, ProviderEMFee, ReviewerEMFee, ProviderOtherFee, ReviewerOtherFee,\r\n" +
                          "	ProviderEMRVU, ReviewerEMRVU, ProviderOtherRVU, ReviewerOtherRVU, ProcedureTotal, ProcedureAccurate, DiagnosisTotal, \r\n" +
                          "	DiagnosisAccurate, TimeBased\r\n" +
                          "	FROM #tmp\r\n" +
                          "	DROP TABLE #tmp\r\n" +
                          "END";
            // Every batch from here through the version update runs under this one try. The first
            // ExecuteNonQuery that throws skips all remaining batches and jumps to the catch,
            // while the batches that already ran are still uncommitted and can be undone together.
            try
            {
                // One command object is reused for every batch. It must carry the transaction
                // because SqlClient refuses to run a command on a connection that has a pending
                // local transaction unless the command's Transaction is set to that same
                // transaction. After this line only CommandText changes.
                SqlCommand comm = new SqlCommand(sql0, connection, transaction);
                // Runs the trigger creation as a batch of its own. SQL Server requires CREATE
                // TRIGGER, ALTER TRIGGER, CREATE PROCEDURE and CREATE VIEW to be the first
                // statement in their batch. That is why each of these statements gets a separate
                // ExecuteNonQuery instead of being joined into one script. From this call on,
                // inserts into VisitFinal within this transaction already go through the new fee
                // schedule check.
                comm.ExecuteNonQuery();

                // New body for the existing VisitMaster insert trigger; ALTER fails if
                // tr_VisitMasterInsert does not exist, and that failure rolls back the upgrade.
                // Before the real insert, AttendingProviderID, RequestingProviderID, PayorID and
                // ResidentID are each set to NULL unless ProvidersAttending, ProvidersRequesting,
                // Payors or Residents holds that ID under the visit's own OfficeID. UserID is
                // checked against all of Users. Example: a visit for office A whose PayorID exists
                // only under office B is stored with PayorID NULL. VisitSecondaryID is dropped
                // from #tmp and left out of the column list, so the new row gets whatever value
                // the table itself supplies.
                string sql1 = "ALTER TRIGGER [dbo].[tr_VisitMasterInsert] ON [dbo].[VisitMaster]\r\n" +
                              "	INSTEAD OF INSERT\r\n" +
                              "AS\r\n" +
                              "BEGIN\r\n" +
                              "	SELECT * INTO #tmp from inserted\r\n" +
                              "	UPDATE #tmp\r\n" +
                              "	SET AttendingProviderID =\r\n" +
                              "		CASE WHEN AttendingProviderID is not null THEN --if provider ID not null, check if it still exists\r\n" +
                              "			CASE WHEN AttendingProviderID not in (SELECT ProviderID FROM ProvidersAttending PA WHERE PA.OfficeID = #tmp.OfficeID) THEN\r\n" +
                              "				NULL\r\n" +
                              "			ELSE\r\n" +
                              "				AttendingProviderID\r\n" +
                              "			END\r\n" +
                              "		ELSE\r\n" +
                              "			NULL\r\n" +
                              "		END,\r\n" +
                              "	RequestingProviderID =\r\n" +
                              "		CASE WHEN RequestingProviderID is not null THEN --if provider ID not null, check if it still exists\r\n" +
                              "			CASE WHEN RequestingProviderID not in (SELECT ProviderID FROM ProvidersRequesting PR WHERE PR.OfficeID = #tmp.OfficeID) THEN\r\n" +
                              "				NULL\r\n" +
                              "			ELSE\r\n" +
                              "				RequestingProviderID\r\n" +
                              "			END\r\n" +
                              "		ELSE\r\n" +
                              "			NULL\r\n" +
                              "		END,\r\n" +
                              "	PayorID =\r\n" +
                              "		CASE WHEN PayorID is not null THEN --if payor ID not null, check if it still exists\r\n" +
                              "			CASE WHEN PayorID not in (SELECT PayorID FROM Payors P WHERE P.OfficeID = #tmp.OfficeID) THEN\r\n" +
                              "				NULL\r\n" +
                              "			ELSE\r\n" +
                              "				PayorID\r\n" +
                              "			END\r\n" +
                              "		ELSE\r\n" +
                              "			NULL\r\n" +
                              "		END,\r\n" +
                              "	ResidentID =\r\n" +
                              "		CASE WHEN ResidentID is not null THEN --if Resident ID not null, check if it still exists\r\n" +
                              "			CASE WHEN ResidentID not in (SELECT ResidentID FROM Residents Res WHERE Res.OfficeID = #tmp.OfficeID) THEN\r\n" +
                              "				NULL\r\n" +
                              "			ELSE\r\n" +
                              "				ResidentID\r\n" +
                              "			END\r\n" +
                              "		ELSE\r\n" +
                              "			NULL\r\n" +
                              "		END,\r\n" +
                              "	UserID = --this section is mainly here for send visits in case one user deletes the user in that visit and another user tries to send the visit\r\n" +
                              "		CASE WHEN UserID is not null THEN --if User ID not null, check if it still exists\r\n" +
                              "			CASE WHEN UserID not in (SELECT UserID FROM Users) THEN\r\n" +
                              "				NULL\r\n" +
                              "			ELSE\r\n" +
                              "				UserID\r\n" +
                              "			END\r\n" +
                              "		ELSE\r\n" +
                              "			NULL\r\n" +
                              "		END\r\n" +
                              "\r\n" +
                              "	ALTER TABLE #tmp DROP COLUMN VisitSecondaryID\r\n" +
                              "	INSERT INTO VisitMaster (VisitID, OfficeID, PatientID, VisitDate, AuditDate, Status, AttendingProviderID, RequestingProviderID, UserID, PayorID, ServiceTypeID, SubServiceTypeID, Notes, Archive, Deleted, ChildVisitID, \r\n" +
                              "		MetConsultRequirements, MetIncidentToRequirements, ResidentID, TeachingCode, RVUFacility, EditedVisitID, FeeConversionFactor, AuditedDocumentID, Revision, RevisionDate)\r\n" +
                              "		SELECT VisitID, OfficeID, PatientID, VisitDate, AuditDate, Status, AttendingProviderID, RequestingProviderID, UserID, PayorID, ServiceTypeID, SubServiceTypeID, Notes, Archive, Deleted, ChildVisitID, \r\n" +
                              "		MetConsultRequirements, MetIncidentToRequirements, ResidentID, TeachingCode, RVUFacility, EditedVisitID, FeeConversionFactor, AuditedDocumentID, Revision, RevisionDate FROM #tmp\r\n" +
                              "	DROP TABLE #tmp\r\n" +
                              "END";
                // Reusing comm keeps its connection and transaction. The ALTER therefore joins the
                // same transaction as the CREATE before it, so both triggers exist together or not
                // at all.
                comm.CommandText = sql1;
                // After this call, every insert into VisitMaster, including the ones SendVisits
                // makes later, goes through the per-office ID checks above.
                comm.ExecuteNonQuery();

                // Creates two user-defined table types that become the READONLY table-valued
                // parameters of SendVisits, so they must exist before that procedure is created.
                // NoteMacroChanges maps a source visit and note macro to a target note macro, and
                // all three columns are required. In VisitSendUpdates, the source visit, old
                // office and target office columns are required, and each row may also carry
                // replacement IDs and an image-typed risk value. A NULL in one of those optional
                // columns means SendVisits falls back to its own rule for that column. CREATE TYPE
                // does not have to start its batch, so both types share one command.
                string sql2 = "CREATE TYPE [dbo].[NoteMacroChanges] AS TABLE(\r\n" +
	                          "[sourceVisitID] [varchar](50) NOT NULL,\r\n" +
	                          "[sourceNoteMacroID] [varchar](50) NOT NULL,\r\n" +
	                          "[targetNoteMacroID] [varchar](50) NOT NULL\r\n" +
                              ");\r\n" +
                              "CREATE TYPE [dbo].[VisitSendUpdates] AS TABLE(\r\n" +
	                          "[sourceVisitID] [varchar](50) NOT NULL,\r\n" +
	                          "[oldItemOfficeID] [varchar](50) NOT NULL,\r\n" +
	                          "[targetOfficeID] [varchar](50) NOT NULL,\r\n" +
	                          "[newPatientID] [varchar](50) NULL,\r\n" +
	                          "[newProviderID] [varchar](50) NULL,\r\n" +
	                          "[newRequesterID] [varchar](50) NULL,\r\n" +
	                          "[newPayorID] [varchar](50) NULL,\r\n" +
	                          "[newResidentID] [varchar](50) NULL,\r\n" +
	                          "[newDocumentID] [varchar](50) NULL,\r\n" +
	                          "[newFeeScheduleID] [varchar](50) NULL,\r\n" +
	                          "[newRisk] [image] NULL\r\n" +
                              ");";
                // Both types must be in place before the next batch, because the procedure's
                // parameter list names them and its creation fails otherwise.
                comm.CommandText = sql2;
                comm.ExecuteNonQuery();

                // Procedure that copies visits and all their child rows into another office.
                // @sourceVisits is split on commas. Each resulting ID gets a new target ID made
                // from NEWID() with the dashes removed and the letters lower-cased, which gives 32
                // hex characters; the pair is stored in #VisitIDs, which every later insert joins
                // on. Office IDs are compared with a case-sensitive collation, so 'office1' and
                // 'Office1' count as different offices. With XACT_ABORT ON, any runtime error
                // rolls back VisitSend. The closing SELECT runs after the commit and returns, for
                // each visit actually inserted, its source ID, new ID and new VisitSecondaryID.
                string sql3 = "CREATE PROCEDURE [dbo].[SendVisits] --Sends to one office\r\n" +
                              "	    @sourceVisits nvarchar(max),  --this contains CSV with visitIDs being sent\r\n" +
                              "	    @receivingOfficeID varchar(50),\r\n" +
                              "	    @oldToNewParam VisitSendUpdates READONLY,--Table value parameter. Columns are sourceVisitID, oldItemOfficeID, targetOfficeID, newPatientID, newProviderID, newRequesterID, newPayorID, newResidentID, newDocumentID, newFeeScheduleID, newRisk.\r\n" +
                              "	    @oldToNewNoteMacros NoteMacroChanges READONLY--Table value parameter. Columns are sourceVisitID, sourceNoteMacroID, targetNoteMacroID\r\n" +
                              "    AS\r\n" +
                              "    SET NOCOUNT OFF;\r\n" +
                              "    SET XACT_ABORT ON;\r\n" +
                              "\r\n" +
                              "    BEGIN TRANSACTION VisitSend;\r\n" +
                              "\r\n" +
                              "    SELECT * INTO #oldToNew FROM (SELECT * FROM @oldToNewParam) AS oldToNew --Throw the table parameter into a temp table.\r\n" +
                              "    SELECT * INTO #oldToNewNoteMacros FROM (SELECT * FROM @oldToNewNoteMacros) AS VNMChanges --Throw the table parameter into a temp table.\r\n" +
                              "\r\n" +
                              //Table that will be used in all further statements. Associates source visit ids with new ones. Copy can then reference the new visit ids when copying underlying info
                              "    CREATE TABLE #VisitIDs\r\n" +
                              "    (\r\n" +
                              "     sourceVisitID varchar(50),\r\n" +
                              "     targetVisitID varchar(50)\r\n" +
                              "    )\r\n" +
                              "    INSERT INTO #VisitIDs --Fill the table with source - target visit IDs. Create a new GUID for each sent visit\r\n" +
                              "    SELECT Split.Item as sourceVisitID, LOWER(REPLACE(NEWID(), '-', '')) as targetVisitID\r\n" +
                              "    FROM SplitStrings_CTE(@sourceVisits,',') as Split\r\n" +
                              "    DELETE visitIDs FROM #VisitIDs AS visitIDs INNER JOIN VisitMaster AS vmSource ON visitIDs.sourceVisitID = vmSource.VisitID WHERE vmSource.OfficeID = @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS; --Visits already in the receiving office are not sent\r\n" +
                              "    --Insert new rows based on existing visits, replacing some IDs. The underlying items should have already been copied by Mibemex\r\n" +
                              "    INSERT INTO VisitMaster\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "		    ,@receivingOfficeID AS OfficeID\r\n" +
                              "		    ,CASE WHEN oldToNew.newPatientID is not null THEN oldToNew.newPatientID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PatientID END AS PatientID \r\n" + //When inserting a value from another table, it defaults to case insensitive. Force it to be case sensitive.
                              "		    ,vmSource.VisitDate\r\n" +
                              "		    ,vmSource.AuditDate\r\n" +
                              "		    ,vmSource.Status\r\n" +
                              "		    ,CASE WHEN oldToNew.newProviderID is not null THEN oldToNew.newProviderID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AttendingProviderID END AS AttendingProviderID\r\n" +
                              "		    ,CASE WHEN oldToNew.newRequesterID is not null THEN oldToNew.newRequesterID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.RequestingProviderID END AS RequestingProviderID\r\n" +
                              "		    ,vmSource.UserID\r\n" +
                              "		    ,CASE WHEN oldToNew.newPayorID is not null THEN oldToNew.newPayorID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PayorID END AS PayorID\r\n" +
                              "		    ,vmSource.ServiceTypeID\r\n" +
                              "		    ,vmSource.SubServiceTypeID\r\n" +
                              "		    ,vmSource.Notes\r\n" +
                              "		    ,vmSource.Archive\r\n" +
                              "		    ,vmSource.Deleted\r\n" +
                              "		    ,CASE WHEN vmSource.ChildVisitID is not null THEN (SELECT targetVisitID FROM #VisitIDs WHERE sourceVisitID = vmSource.ChildVisitID COLLATE SQL_Latin1_General_CP1_CS_AS) COLLATE SQL_Latin1_General_CP1_CS_AS ELSE NULL END AS ChildVisitID\r\n" + //The child visit is looked up among the visits being sent, whose IDs are held in the temp table
                              "		    ,vmSource.MetConsultRequirements\r\n" +
                              "		    ,vmSource.MetIncidentToRequirements\r\n" +
                              "		    ,CASE WHEN oldToNew.newResidentID is not null THEN oldToNew.newResidentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.ResidentID END AS ResidentID\r\n" +
                              "		    ,vmSource.TeachingCode\r\n" +
                              "		    ,vmSource.RVUFacility\r\n" +
                              "		    ,vmSource.EditedVisitID\r\n" +
                              "		    ,vmSource.FeeConversionFactor\r\n" +
                              "		    ,CASE WHEN oldToNew.newDocumentID is not null THEN oldToNew.newDocumentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AuditedDocumentID END AS AuditedDocumentID\r\n" +
                              "		    ,1 as Revision\r\n" +
                              "		    ,GETUTCDATE() as RevisionDate\r\n" +
                              "	    FROM VisitMaster vmSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = vmSource.VisitID\r\n" +
                              "	    LEFT JOIN #oldToNew AS oldToNew\r\n" +
                              "	    ON oldToNew.oldItemOfficeID = vmSource.OfficeID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                              "	    AND oldToNew.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                              "	    WHERE vmSource.OfficeID <> @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" + //Don't allow visits to be sent to the office they're already in to preserve data integrity.
                              "\r\n" +
                              "    INSERT INTO VisitFinal\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "               ,vfSource.FaceToFaceTime\r\n" +
                              "               ,vfSource.CounselingTime\r\n" +
                              "               ,vfSource.ProviderCode\r\n" +
                              "               ,vfSource.ProviderModifiers\r\n" +
                              "		       ,vfSource.UserCode\r\n" +
                              "               ,vfSource.UserModifiers\r\n" +
                              "               ,CASE WHEN oldToNew.newFeeScheduleID is not null THEN oldToNew.newFeeScheduleID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE NULL END AS FeeScheduleID --Don't send the fee schedule ID, that's office-specific\r\n" +
                              "               ,vfSource.Variance\r\n" +
                              "               ,vfSource.HistoryLevel\r\n" +
                              "               ,vfSource.ExamTypeID\r\n" +
                              "               ,vfSource.ExamLevel\r\n" +
                              "               ,vfSource.DecisionTypeID\r\n" +
                              "               ,vfSource.DecisionLevel\r\n" +
                              "               ,vfSource.DC\r\n" +
                              "               ,vfSource.PsychTime\r\n" +
                              "               ,vfSource.ProlongedTime\r\n" +
                              "               ,vfSource.isNeonatalTransport\r\n" +
                              "               ,vfSource.isHypothermic\r\n" +
                              "               ,vfSource.DaysHypothermic\r\n" +
                              "               ,vfSource.Area\r\n" +
                              "               ,vfSource.ProviderEMFee\r\n" +
                              "               ,vfSource.ReviewerEMFee\r\n" +
                              "               ,vfSource.ProviderOtherFee\r\n" +
                              "               ,vfSource.ReviewerOtherFee\r\n" +
                              "               ,vfSource.ProviderEMRVU\r\n" +
                              "               ,vfSource.ReviewerEMRVU\r\n" +
                              "               ,vfSource.ProviderOtherRVU\r\n" +
                              "               ,vfSource.ReviewerOtherRVU\r\n" +
                              "               ,vfSource.ProcedureTotal\r\n" +
                              "               ,vfSource.ProcedureAccurate\r\n" +
                              "               ,vfSource.DiagnosisTotal\r\n" +
                              "               ,vfSource.DiagnosisAccurate\r\n" +
                              "               ,vfSource.TimeBased\r\n" +
                              "        FROM VisitFinal AS vfSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = vfSource.VisitID\r\n" +
                              "	    LEFT JOIN #oldToNew AS oldToNew\r\n" +
                              "	    ON oldToNew.sourceVisitID = vfSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitCMSDecision\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "	          ,cmsSource.NumberOfDiagnosis\r\n" +
                              "	          ,cmsSource.EstablishedImproved\r\n" +
                              "	          ,cmsSource.EstablishedFailing\r\n" +
                              "	          ,cmsSource.NewNoAdditionalWork\r\n" +
                              "	          ,cmsSource.NewAdditionalWork\r\n" +
                              "	          ,cmsSource.ReviewLabTests\r\n" +
                              "	          ,cmsSource.ReviewRadiology\r\n" +
                              "	          ,cmsSource.ReviewMedicine\r\n" +
                              "	          ,cmsSource.DiscussTests\r\n" +
                              "	          ,cmsSource.IndependentReview\r\n" +
                              "	          ,cmsSource.DiscussOldRecords\r\n" +
                              "	          ,cmsSource.ReviewOldRecords\r\n" +
                              "	          ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE cmsSource.Risk END AS Risk \r\n" +
                              "	    FROM VisitCMSDecision AS cmsSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = cmsSource.VisitID\r\n" +
                              "	    LEFT JOIN #oldToNew as oldToNew\r\n" +
                              "	    ON oldToNew.sourceVisitID = cmsSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitTrailBlazerDecision\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "	          ,vtbDecisionSource.ProblemsEvident\r\n" +
                              "	          ,vtbDecisionSource.OpenProcedure\r\n" +
                              "	          ,vtbDecisionSource.PhysicalTherapy\r\n" +
                              "	          ,vtbDecisionSource.ClosedTreatment\r\n" +
                              "	          ,vtbDecisionSource.IVFluids\r\n" +
                              "	          ,vtbDecisionSource.ComplexInsulin\r\n" +
                              "	          ,vtbDecisionSource.ConservativeMeasures\r\n" +
                              "	          ,vtbDecisionSource.RadiationTherapy\r\n" +
                              "	          ,vtbDecisionSource.JointInjection\r\n" +
                              "	          ,vtbDecisionSource.PatientEducation\r\n" +
                              "	          ,vtbDecisionSource.AdmitHospital\r\n" +
                              "	          ,vtbDecisionSource.DiscussCaseManagement_Options\r\n" +
                              "	          ,vtbDecisionSource.Other\r\n" +
                              "	          ,vtbDecisionSource.LabProcedures\r\n" +
                              "	          ,vtbDecisionSource.RadiologyProcedures\r\n" +
                              "	          ,vtbDecisionSource.MedicalProcedures\r\n" +
                              "	          ,vtbDecisionSource.IndependentVisualizations\r\n" +
                              "	          ,vtbDecisionSource.DiscussTestResults\r\n" +
                              "	          ,vtbDecisionSource.DiscussCaseDataReviewed\r\n" +
                              "	          ,vtbDecisionSource.PhysiologicMonitoring\r\n" +
                              "	          ,vtbDecisionSource.OrderNoSummary\r\n" +
                              "	          ,vtbDecisionSource.OrderSummary\r\n" +
                              "	          ,vtbDecisionSource.DecisionProblems\r\n" +
                              "	          ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE vtbDecisionSource.DecisionRisk END AS DecisionRisk\r\n" +
                              "	    FROM VisitTrailblazerDecision AS vtbDecisionSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = vtbDecisionSource.VisitID\r\n" +
                              "	    LEFT JOIN #oldToNew as oldToNew\r\n" +
                              "	    ON oldToNew.sourceVisitID = vtbDecisionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                              	"\r\n" +
                              "    INSERT INTO VisitNoteMacros \r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "	      ,NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS AS NoteMacroID \r\n" +
                              "      --,CASE WHEN NMChange.targetNoteMacroID is not null THEN NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE nmSource.NoteMacroID END AS NoteMacroID\r\n" +
                              "	    FROM VisitNoteMacros AS nmSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = nmSource.VisitID\r\n" +
                              "	    INNER JOIN #oldToNewNoteMacros AS NMChange\r\n" +
                              "	    ON NMChange.sourceVisitID = nmSource.VisitID\r\n" +
                              "	    AND NMChange.sourceNoteMacroID = nmSource.NoteMacroID\r\n" +
                              "	    WHERE NMChange.targetNoteMacroID is not null --Shouldn't ever be null, but if it is, don't insert\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitProcedures\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "	          ,procSource.Provider\r\n" +
                              "	          ,procSource.Ordinal\r\n" +
                              "	          ,procSource.Code\r\n" +
                              "	          ,procSource.Description\r\n" +
                              "	          ,procSource.modifier\r\n" +
                              "	          ,procSource.fee\r\n" +
                              "	          ,procSource.RVU\r\n" +
                              "	    FROM VisitProcedures AS procSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = procSource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitDiagnosis\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "	          ,diagSource.Provider\r\n" +
                              "	          ,diagSource.Ordinal\r\n" +
                              "	          ,diagSource.ProcedureCode\r\n" +
                              "	          ,diagSource.DiagnosisCode\r\n" +
                              "	          ,diagSource.DiagnosisDescription\r\n" +
                              "	          ,diagSource.Version\r\n" +
                              "	          ,diagSource.DiagnosisOrdinal\r\n" +
                              "	    FROM VisitDiagnosis AS diagSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = diagSource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitConsult\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "          ,consultSource.QuestionNumber\r\n" +
                              "          ,consultSource.[Continue]\r\n" +
                              "	    FROM VisitConsult AS consultSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = consultSource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitExamElements\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "	          ,examSource.ExamTypeID\r\n" +
                              "	          ,examSource.ExamElementID\r\n" +
                              "	    FROM VisitExamElements AS examSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = examSource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitHistory\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "	          ,historySource.HistoryItemID\r\n" +
                              "	          ,historySource.historyElementValue\r\n" +
                              "	    FROM VisitHistory AS historySource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = historySource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitHistoryLevels\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "	          ,historySource.HPILevel\r\n" +
                              "	          ,historySource.ROSLevel\r\n" +
                              "	          ,historySource.PFSHLevel\r\n" +
                              "	    FROM VisitHistoryLevels AS historySource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = historySource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitHistoryUnobtainable\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "          ,historySource.HistoryUnobtainableLevel\r\n" +
                              "          ,historySource.HistoryUnobtainableReason\r\n" +
                              "	    FROM VisitHistoryUnobtainable AS historySource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = historySource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitIncidentTo\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "          ,incidentToSource.QuestionNumber\r\n" +
                              "          ,incidentToSource.[Continue]\r\n" +
                              "	    FROM VisitIncidentTo AS incidentToSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = incidentToSource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitMedicalNecessity \r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "          ,vmnSource.QuestionNumber\r\n" +
                              "          ,vmnSource.Selection\r\n" +
                              "	    FROM VisitMedicalNecessity AS vmnSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = vmnSource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitOtherQuestions\r\n" +
                              "	    SELECT targetVisitID AS VisitID \r\n" +
                              "          ,questionSource.QuestionTypeID\r\n" +
                              "          ,questionSource.QuestionNumber\r\n" +
                              "          ,questionSource.[Continue]\r\n" +
                              "	    FROM VisitOtherQuestions AS questionSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = questionSource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitPreventiveSplitVisit\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "          ,splitSource.QuestionNumber\r\n" +
                              "          ,splitSource.[Continue]\r\n" +
                              "	    FROM VisitPreventiveSplitVisit AS splitSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = splitSource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitTeachingPhysician\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "          ,tpSource.QuestionNumber\r\n" +
                              "          ,tpSource.[Continue]\r\n" +
                              "	    FROM VisitTeachingPhysician AS tpSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = tpSource.VisitID;\r\n" +
                              "\r\n" +
                              "    INSERT INTO VisitWelcomeToMedicare\r\n" +
                              "	    SELECT targetVisitID AS VisitID\r\n" +
                              "          ,wtmSource.QuestionNumber\r\n" +
                              "          ,wtmSource.[Continue]\r\n" +
                              "	    FROM VisitWelcomeToMedicare AS wtmSource\r\n" +
                              "	    INNER JOIN #VisitIDs AS visitIDs\r\n" +
                              "	    ON VisitIDs.sourceVisitID = wtmSource.VisitID;\r\n" +
                              "\r\n" +
                              "    COMMIT TRANSACTION VisitSend;\r\n" +
                              "\r\n" +
                              "    --Return the new IDs and the source visit ID\r\n" +
                              "    SELECT #VisitIDs.sourceVisitID AS SourceVisitID\r\n" +
		                      "        , VisitMaster.VisitID AS TargetVisitID\r\n" +
		                      "        , VisitMaster.VisitSecondaryID AS TargetSecondaryID\r\n" +
	                          "    FROM VisitMaster\r\n" +
	                          "    INNER JOIN #VisitIDs\r\n" +
	                          "    ON #VisitIDs.targetVisitID = VisitMaster.VisitID";
                // The VisitMaster and VisitFinal inserts inside the procedure have no column list,
                // so each SELECT's column order must match its table's column order, and both
                // inserts go through the INSTEAD OF triggers defined above. For VisitMaster, a
                // non-NULL replacement ID from @oldToNewParam wins; the match on that parameter
                // requires both the source visit and its old office. Otherwise the source value is
                // kept, and the trigger then sets it to NULL if the receiving office lacks that
                // provider, payor or resident. Example: a visit whose PayorID exists only in the
                // sending office, sent with newPayorID NULL, arrives with PayorID NULL. Revision
                // restarts at 1.
                comm.CommandText = sql3;
                // Further rules in SendVisits. ChildVisitID is remapped through #VisitIDs, so a
                // child that is not sent in the same call becomes NULL. If a source ID is listed
                // twice, it gets two target IDs and two copies, and a parent pointing at it makes
                // that scalar lookup return two rows, which raises an error and aborts the send.
                // FeeScheduleID comes only from newFeeScheduleID and is otherwise NULL. A non-NULL
                // newRisk replaces both Risk and DecisionRisk. Note macros are copied only when a
                // mapping row with a non-NULL target exists. All other child tables are copied
                // unchanged under the new VisitID.
                comm.ExecuteNonQuery();

                // View that turns each VisitMaster row into one summary row. It left-joins the
                // final coding, office, patient, reviewer, providers, specialty, resident, payor,
                // fee schedule and audited document, so a visit missing any of these still
                // appears, with NULL or default values in those columns. The patient, provider,
                // requester, resident, payor and specialty lookups also match on OfficeID; the
                // Users and FeeSchedules lookups do not. Each person's name is built as 'Last,
                // First', falls back to whichever part is non-empty, and becomes '' when both are
                // empty. Example: LastName 'Doe' with FirstName '' gives 'Doe', while 'Doe' and
                // 'Ann' give 'Doe, Ann'.
                string sql5 = "CREATE VIEW [dbo].[v_VisitSummaries] AS\r\n" +
                              "--XML Sections must do COALESCE on nullable fields for an element tag to be returned\r\n" +
                              		"SELECT vm.PatientID as 'Pat. ID',\r\n" +
                              		"CASE WHEN (p.LastName is null or p.LastName = '') and (p.FirstName is null or p.FirstName = '') THEN ''\r\n" +
                              		"WHEN (p.LastName is null or p.LastName = '') THEN p.FirstName\r\n" +
                              		"WHEN (p.FirstName is null or p.FirstName = '') THEN p.LastName\r\n" +
                              		"ELSE p.LastName + ', ' + p.FirstName END as Patient,\r\n" +
                              		"COALESCE(vm.UserID, '') as ReviewerID,\r\n" +
                              		"CASE WHEN (u.LastName is null or u.LastName = '') and (u.FirstName is null or u.FirstName = '') THEN ''\r\n" +
                              		"WHEN (u.LastName is null or u.LastName = '') THEN u.FirstName --breaking this out is faster than nested case statements\r\n" +
                              		"WHEN (u.FirstName is null or u.FirstName = '') THEN u.LastName\r\n" +
                              		"ELSE u.LastName + ', ' + u.FirstName END as Reviewer,\r\n" +
                              		"vm.VisitDate as 'Visit Dt.', vm.AuditDate as 'Audit Dt.',\r\n" +
                              		"COALESCE(pa.ProviderID, '') as 'ProviderID',\r\n" +
                              		"CASE WHEN (pa.LastName is null or pa.LastName = '') and (pa.FirstName is null or pa.FirstName = '') THEN ''\r\n" +
                              		"WHEN (pa.LastName is null or pa.LastName = '') THEN pa.FirstName\r\n" +
                              		"WHEN (pa.FirstName is null or pa.FirstName = '') THEN pa.LastName\r\n" +
                              		 "ELSE pa.LastName + ', ' + pa.FirstName END as Provider,\r\n" +
                              		"vm.ServiceTypeID as 'ServicetypeID',\r\n" +
                              		"vm.SubServiceTypeID as 'SubserviceTypeID',\r\n" +
                              		"COALESCE(vf.ProviderCode, '') as 'Provider Code',\r\n" +
                              		"vf.ProviderModifiers,\r\n" +
                              		"vf.UserModifiers,\r\n" +
                              		"CASE WHEN vf.Variance is null OR vf.Variance = '' THEN\r\n" +
                              			"CASE WHEN vf.ProviderCode = vf.UserCode THEN\r\n" +
                              				"'0'\r\n" +
                              			"ELSE 'WC'\r\n" +
                              			"END\r\n" +
                              		"ELSE vf.Variance\r\n" +
                              		"END as 'Var',\r\n" +
                              		"COALESCE(vf.UserCode, '') as 'Reviewer Code',\r\n" +
                              		"CASE WHEN vf.DC = 1 THEN '-DC' ELSE '' END as 'DC',\r\n" +
                              		"CASE WHEN vm.MetIncidentToRequirements is null THEN\r\n" +
                              			"''\r\n" +
                              		"WHEN vm.MetIncidentToRequirements = 1 THEN\r\n" +
                              			"'True'\r\n" +
                              		"ELSE\r\n" +
                              			"'False'\r\n" +
                              		"END as 'IT',\r\n" +
                              		"CASE WHEN vm.MetConsultRequirements is null THEN\r\n" +
                              			"''\r\n" +
                              		"WHEN vm.MetConsultRequirements = 1 THEN\r\n" +
                              			"'True'\r\n" +
                              		"ELSE\r\n" +
                              			"'False'\r\n" +
                              		"END as 'MetConsultRequirements',\r\n" +
                              		"--Diff calculated in Mibemex- (ProviderFee-ReviewerFee) - based on preference value useOtherServices in Fees and RVUs\r\n" +
                              		"r.ResidentID,\r\n" +
                              		"CASE WHEN (r.LastName is null or r.LastName = '') and (r.FirstName is null or r.FirstName = '') THEN ''\r\n" +
                              		"WHEN (r.LastName is null or r.LastName = '') THEN r.FirstName\r\n" +
                              		"WHEN (r.FirstName is null or r.FirstName = '') THEN r.LastName\r\n" +
                              		"ELSE r.LastName + ', ' + r.FirstName END as Resident,\r\n" +
                              		"s.SpecialtyID,\r\n" +
                              		"COALESCE(s.Specialty, '') as Specialty,\r\n" +
                              		"CASE WHEN vm.RVUFacility is null THEN o.RVUFacility ELSE vm.RVUFacility END as 'RVUFacility',\r\n" +
                              		"COALESCE(vm.TeachingCode, '') as TP,\r\n" +
                              		"COALESCE(vf.ProviderEMRVU, 0.0) as 'ProviderEMRVU', --used to get ProviderRVU in Mibemex\r\n" +
                              		"COALESCE(vf.ProviderOtherRVU, 0.0) as 'ProviderOtherRVU', --used to get ProviderRVU in Mibemex\r\n" +
                              		"COALESCE(vf.ReviewerEMRVU, 0.0) as 'ReviewerEMRVU', --used to get User RVU in Mibemex\r\n" +
                              		"COALESCE(vf.ReviewerOtherRVU, 0.0) as 'ReviewerOtherRVU', --used to get User RVU in Mibemex\r\n" +
                              		"COALESCE(vf.ProviderEMFee, 0.0) as ProviderEMFee, --Provider Fee\r\n" +
                              		"COALESCE(vf.ProviderOtherFee, 0.0) as ProviderOtherFee,\r\n" +
                              		"COALESCE(vf.ReviewerEMFee, 0.0) as ReviewerEMFee, --User Fee\r\n" +
                              		"COALESCE(vf.ReviewerOtherFee, 0.0) as ReviewerOtherFee,\r\n" +
                              		"vm.RequestingProviderID,\r\n" +
                              		"CASE WHEN (pr.LastName is null or pr.LastName = '') and (pr.FirstName is null or pr.FirstName = '') THEN ''\r\n" +
                              		"WHEN (pr.LastName is null or pr.LastName = '') THEN pr.FirstName\r\n" +
                              		"WHEN (pr.FirstName is null or pr.FirstName = '') THEN pr.LastName\r\n" +
                              		"ELSE pr.LastName + ', ' + pr.FirstName END as Requester,\r\n" +
                              		"COALESCE(vf.ExamTypeID, -1) as 'Exam Type Id', COALESCE(vf.ExamLevel, -1) as 'ExamLevel',\r\n" +
                              		"COALESCE(vf.DecisionTypeID, -1) as 'DecisionTypeID', COALESCE(vf.DecisionLevel, -1) as 'DecisionLevel',\r\n" +
                              		"vf.HistoryLevel,\r\n" +
                              		"COALESCE(vf.DiagnosisAccurate, 0) as 'DiagnosisAccurate', p.DOB as 'dateOfBirth', p.Gender, COALESCE(vf.DiagnosisTotal, 0) as 'DiagnosisTotal', COALESCE(vf.ProcedureAccurate, 0) as 'ProceduresAccurate', COALESCE(vf.ProcedureTotal, 0) as 'ProceduresTotal',\r\n" +
                              		"vm.OfficeID, o.Name as Office, COALESCE(pay.PayorName, '') as 'Payor', pay.PayorID,\r\n" +
                              		"vm.AuditedDocumentID, COALESCE(ad.DocumentName, '') as AuditedDocumentName,\r\n" +
                              		"vm.VisitSecondaryID as 'VisitID',\r\n" +
                              		"COALESCE(fs.FeeScheduleName, '') as 'Fee Schedule', fs.FeeScheduleID,\r\n" +
                              		"vm.Status as 'Stat', --formatted in Mibemex\r\n" +
                              		"CASE WHEN vm.RevisionDate is null THEN vm.AuditDate ELSE vm.RevisionDate END as 'Revision Dt.',\r\n" +
                              		"vm.Revision,\r\n" +
                              		"COALESCE(vm.ChildVisitID, '') as 'ChildVisitID',\r\n" +
                              		"COALESCE(parentVM.VisitID, '') as ParentVisitID,\r\n" +
                              		"vm.FeeConversionFactor,\r\n" +
                              		"COALESCE(vf.isNeonatalTransport, '') as 'IsTransportingNeonate',\r\n" +
                              		"vf.isHypothermic as 'isHypothermic',\r\n" +
                              		"vf.DaysHypothermic,\r\n" +
                              		"vf.TimeBased,\r\n" +
                              		"vf.Area,\r\n" +
                              		"vf.PsychTime,\r\n" +
                              		"vf.ProlongedTime as 'ProlongedFaceToFace',\r\n" +
                              		"vf.CounselingTime,\r\n" +
                              		"vf.FaceToFaceTime,\r\n" +
                              		"vf.VisitID as 'VisitMasterID',\r\n" +
                              		"vm.Deleted,\r\n" +
                              		"vm.Archive,\r\n" +
                              		"vm.Notes,\r\n" +
                              		"COALESCE(Diagnoses.rowXML, '<table></table>') as 'Diagnosis',\r\n" +
                              		"COALESCE(ProcsAndDxs.procXML, '<table></table>') as 'Procedures',\r\n" +
                              		"COALESCE(VNoteMacros.xml, '') as 'issuesAndRecommendations',\r\n" +
                              		"COALESCE(OfficePoints.rowXML, '<table></table>') as 'OfficePointPreferences',\r\n" +
                              		"vhl.HPILevel as HPILevel,\r\n" +
                              		"vhl.ROSLevel as ROSLevel,\r\n" +
                              		"vhl.PFSHLevel as PFSHLevel,\r\n" +
                              		"HistoryElements.rowXML as 'HistoryElements',\r\n" +
                              		"CASE WHEN vhu.VisitID is null THEN 0 ELSE 1 END as 'hasHistoryUnobtainable',\r\n" +
                              		"vhu.HistoryUnobtainableLevel,\r\n" +
                              		"vhu.HistoryUnobtainableReason,\r\n" +
                              		"ExamElements.rowXML as 'ExamElements',\r\n" +
                              		"CMSDecisionElements.rowXML as 'CMSDecisionElements',\r\n" +
                              		"TrailblazerDecisionElements.rowXML as 'TrailblazerDecisionElements',\r\n" +
                              		"ConsultQuestions.rowXML as 'ConsultQuestions',\r\n" +
                              		"IncidentToQuestions.rowXML as 'IncidentToQuestions',\r\n" +
                              		"MedicalNecessityQuestions.rowXML as 'MedicalNecessityQuestions',\r\n" +
                              		"OtherQuestions.rowXML as 'OtherQuestions',\r\n" +
                              		"PreventiveSplitVisitQuestions.rowXML as 'PreventiveSplitVisitQuestions',\r\n" +
                              		"TeachingPhysicianQuestions.rowXML as 'TeachingPhysicianQuestions',\r\n" +
                              		"WelcomeToMedicareQuestions.rowXML as 'WelcomeToMedicareQuestions',\r\n" +
                              		"COALESCE(DocumentData.rowXML, '<Document></Document>') as 'AuditedDocument'\r\n" +
                              		"--select *\r\n" +
                              		"FROM VisitMaster as vm\r\n" +
                              		"left join (SELECT VisitID, ChildVisitID FROM VisitMaster WHERE ChildVisitID is not null) as parentVM\r\n" +
                              		"on vm.VisitID = parentVM.ChildVisitID\r\n" +
                              		"left join VisitFinal as vf\r\n" +
                              		"on vm.VisitID = vf.VisitID\r\n" +
                              		"left join Offices as o\r\n" +
                              		"on vm.OfficeID = o.OfficeID\r\n" +
                              		"left join Patients as p\r\n" +
                              		"on vm.PatientID = p.PatientID\r\n" +
                              		"AND vm.OfficeID = p.OfficeID\r\n" +
                              		"left join Users as u\r\n" +
                              		"on vm.UserID = u.UserID\r\n" +
                              		"left join ProvidersAttending as pa\r\n" +
                              		"on vm.AttendingProviderID = pa.ProviderID\r\n" +
                              		"AND vm.OfficeID = pa.OfficeID\r\n" +
                              		"left join Specialties as s\r\n" +
                              		"on pa.SpecialtyID = s.SpecialtyID\r\n" +
                              		"AND pa.OfficeID = s.OfficeID\r\n" +
                              		"left join ProvidersRequesting as pr\r\n" +
                              		"on vm.RequestingProviderID = pr.ProviderID\r\n" +
                              		"AND vm.OfficeID = pr.OfficeID\r\n" +
                              		"left join Residents as r\r\n" +
                              		"on vm.ResidentID = r.ResidentID\r\n" +
                              		"AND vm.OfficeID = r.OfficeID\r\n" +
                              		"left join Payors as pay\r\n" +
                              		"on vm.PayorID = pay.PayorID\r\n" +
                              		"AND vm.OfficeID = pay.OfficeID\r\n" +
                              		"left join FeeSchedules as fs\r\n" +
                              		"on vf.FeeScheduleID = fs.FeeScheduleID\r\n" +
                              		"left join (SELECT DocumentID, DocumentName FROM Documents WHERE DocumentParentID is not null) as ad --can only be used in visit if audited document.\r\n" +
                              		"on vm.AuditedDocumentID = ad.DocumentID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	Provider as 'Provider',\r\n" +
                              			"	Ordinal as 'Ordinal',\r\n" +
                              			"	ProcedureCode as 'ProcedureCode',\r\n" +
                              			"	DiagnosisCode as 'DiagnosisCode',\r\n" +
                              			"	DiagnosisDescription as 'DiagnosisDescription',\r\n" +
                              			"	[Version] as 'Version',\r\n" +
                              			"	DiagnosisOrdinal as 'DiagnosisOrdinal'\r\n" +
                              			"  FROM VisitDiagnosis as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitDiagnosis as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as Diagnoses\r\n" +
                              		"on vm.VisitID = Diagnoses.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	procb.VisitID as 'VisitID',\r\n" +
                              			"	procb.Provider as 'Provider',\r\n" +
                              			"	procb.Ordinal as 'Ordinal',\r\n" +
                              			"	procb.Code as 'Code',\r\n" +
                              			"	procb.[Description] as 'Description',\r\n" +
                              			"	procb.modifier as 'modifier',\r\n" +
                              			"	procb.fee as 'fee',\r\n" +
                              			"	procb.RVU as 'RVU',\r\n" +
                              			"	COALESCE(Diagnoses.rowXML, '') as 'Diagnoses'\r\n" +
                              			"  FROM VisitProcedures as procb\r\n" +
                              			"  left join\r\n" +
                              			"  ( SELECT a.VisitID, a.Provider, a.Ordinal, a.ProcedureCode,\r\n" +
                              			" (SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	Provider as 'Provider',\r\n" +
                              			"	Ordinal as 'Ordinal',\r\n" +
                              			"	ProcedureCode as 'ProcedureCode',\r\n" +
                              			"	DiagnosisCode as 'DiagnosisCode',\r\n" +
                              			"	DiagnosisDescription as 'DiagnosisDescription',\r\n" +
                              			"	[Version] as 'Version',\r\n" +
                              			"	DiagnosisOrdinal as 'DiagnosisOrdinal'\r\n" +
                              			" FROM VisitDiagnosis as b\r\n" +
                              			" where a.VisitID = b.VisitID\r\n" +
                              			" AND a.Provider = b.Provider\r\n" +
                              			" AND a.Ordinal = b.Ordinal\r\n" +
                              			" AND a.ProcedureCode = b.ProcedureCode\r\n" +
                              			" ORDER BY b.DiagnosisOrdinal\r\n" +
                              			" FOR XML PATH ('Dx'), TYPE\r\n" +
                              			" ) as rowXML\r\n" +
                              		   "FROM VisitDiagnosis as a\r\n" +
                              		   "GROUP BY VisitID, Provider, Ordinal, ProcedureCode\r\n" +
                              			") as Diagnoses\r\n" +
                              			"on Diagnoses.VisitID = procb.VisitID\r\n" +
                              			"and Diagnoses.ProcedureCode = procb.Code\r\n" +
                              			"and Diagnoses.Provider = procb.Provider\r\n" +
                              			"and Diagnoses.Ordinal = procb.Ordinal\r\n" +
                              			"where a.VisitID = procb.VisitID\r\n" +
                              			"FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as procXML\r\n" +
                              			"  FROM VisitProcedures as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as ProcsAndDxs\r\n" +
                              		"on vm.VisitID = ProcsAndDxs.VisitID\r\n" +
                              		"left join\r\n" +
                              			"(\r\n" +
                              			"	select * FROM ( --this is for the grouping.\r\n" +
                              				"SELECT VisitID,\r\n" +
                              				"(\r\n" +
                              					"select * from ( --needs this to not complain about not being able to call FOR XML in subqueries and such..\r\n" +
                              					"SELECT 1 AS Tag,\r\n" +
                              						"0 AS Parent,\r\n" +
                              						"nm1.NoteMacroID\t\t\t\t\t AS [row!1!NoteMacroID!element],\r\n" +
                              						"COALESCE(nm1.MacroTypeID, -1)    AS [row!1!macroType!element],\r\n" +
                              						"nm1.MacroName\t\t\t\t\t AS [row!1!macroName!CDATA],\r\n" +
                              						"COALESCE(nm1.MacroContents, '')\t AS [row!1!macroContents!CDATA],\r\n" +
                              						"COALESCE(nm1.MacroPointValue, 0) AS [row!1!MacroPointValue!element]\r\n" +
                              					"FROM VisitNoteMacros as b1\r\n" +
                              					"  inner join NoteMacros as nm1\r\n" +
                              					"  on b1.NoteMacroID = nm1.NoteMacroID\r\n" +
                              					"WHERE b1.VisitID = b.VisitID\r\n" +
                              					") f --needs this to not complain about not being able to call FOR XML in subqueries and such..\r\n" +
                              					"FOR XML EXPLICIT, root('table')\r\n" +
                              				") as [xml]\r\n" +
                              				"FROM VisitNoteMacros as b\r\n" +
                              				"join NoteMacros as nm\r\n" +
                              				"on b.NoteMacroID = nm.NoteMacroID\r\n" +
                              			") as NMs\r\n" +
                              			"GROUP BY NMs.VisitID, NMs.[xml]\r\n" +
                              		") as VNoteMacros\r\n" +
                              		"on vm.VisitID = VNoteMacros.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT OfficeID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	OfficeID as 'OfficeID',\r\n" +
                              			"	DepartmentID as 'DepartmentID',\r\n" +
                              			"	COALESCE(VarianceNegative1, 0) as 'VarianceNegative1',\r\n" +
                              			"	COALESCE(VarianceNegative2, 0) as 'VarianceNegative2',\r\n" +
                              			"	COALESCE(VarianceNegative3, 0) as 'VarianceNegative3',\r\n" +
                              			"	COALESCE(VarianceNegative4, 0) as 'VarianceNegative4',\r\n" +
                              			"	COALESCE(VarianceNegative5, 0) as 'VarianceNegative5',\r\n" +
                              			"	COALESCE(VariancePositive1, 0) as 'VariancePositive1',\r\n" +
                              			"	COALESCE(VariancePositive2, 0) as 'VariancePositive2',\r\n" +
                              			"	COALESCE(VariancePositive3, 0) as 'VariancePositive3',\r\n" +
                              			"	COALESCE(VariancePositive4, 0) as 'VariancePositive4',\r\n" +
                              			"	COALESCE(VariancePositive5, 0) as 'VariancePositive5',\r\n" +
                              			"	COALESCE(VarianceWrongCategory, 0) as 'VarianceWrongCategory',\r\n" +
                              			"	COALESCE(DiagnosisError, -1) as 'DiagnosisError',\r\n" +
                              			"	COALESCE(IndividualDiagnosis, '') as 'IndividualDiagnosis',\r\n" +
                              			"	COALESCE(ProcedureError, -1) as 'ProcedureError',\r\n" +
                              			"	COALESCE(IndividualProcedure, '') as 'IndividualProcedure',\r\n" +
                              			"	COALESCE(IT, -1) as 'IT',\r\n" +
                              			"	COALESCE(TP, -1) as 'TP',\r\n" +
                              			"	COALESCE(DC, -1) as 'DC',\r\n" +
                              			"	COALESCE(CAST(PercentagesXML as XML), '<Percentages></Percentages>') as 'PercentagesXML'\r\n" +
                              			"  FROM PointPreferences as b\r\n" +
                              			"  where a.OfficeID = b.OfficeID\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table'), TYPE\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM PointPreferences as a\r\n" +
                              			"  GROUP BY OfficeID\r\n" +
                              			") as OfficePoints\r\n" +
                              		"on vm.OfficeID = OfficePoints.OfficeID\r\n" +
                              		"left join VisitHistoryLevels as vhl\r\n" +
                              		"on vhl.VisitID = vm.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	COALESCE(historyElementValue, '') as 'historyElementValue',\r\n" +
                              			"	HistoryItemID as 'HistoryItemID'\r\n" +
                              			"  FROM VisitHistory as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitHistory as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as HistoryElements\r\n" +
                              		"on vm.VisitID = HistoryElements.VisitID\r\n" +
                              		"left join VisitHistoryUnobtainable as vhu\r\n" +
                              		"on vhu.VisitID = vm.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	ExamTypeID as 'ExamTypeID',\r\n" +
                              			"	ExamElementID as 'ExamElementID'\r\n" +
                              			"  FROM VisitExamElements as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitExamElements as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as ExamElements\r\n" +
                              		"on vm.VisitID = ExamElements.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	COALESCE(NumberOfDiagnosis, -1) as 'NumberOfDiagnosis',\r\n" +
                              			"	COALESCE(EstablishedImproved, -1) as 'EstablishedImproved',\r\n" +
                              			"	COALESCE(EstablishedFailing, -1) as 'EstablishedFailing',\r\n" +
                              			"	COALESCE(NewNoAdditionalWork, -1) as 'NewNoAdditionalWork',\r\n" +
                              			"	COALESCE(NewAdditionalWork, -1) as 'NewAdditionalWork',\r\n" +
                              			"	ReviewLabTests as 'ReviewLabTests',\r\n" +
                              			"	ReviewRadiology as 'ReviewRadiology',\r\n" +
                              			"	ReviewMedicine as 'ReviewMedicine',\r\n" +
                              			"	DiscussTests as 'DiscussTests',\r\n" +
                              			"	IndependentReview as 'IndependentReview',\r\n" +
                              			"	DiscussOldRecords as 'DiscussOldRecords',\r\n" +
                              			"	ReviewOldRecords as 'ReviewOldRecords',\r\n" +
                              			"	COALESCE(Risk, '') as 'Risk'\r\n" +
                              			"  FROM VisitCMSDecision as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  FOR XML PATH ('CMSDecision')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitCMSDecision as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as CMSDecisionElements\r\n" +
                              		"on vm.VisitID = CMSDecisionElements.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	COALESCE(ProblemsEvident, -1) as 'ProblemsEvident',\r\n" +
                              			"	OpenProcedure as 'OpenProcedure',\r\n" +
                              			"	PhysicalTherapy as 'PhysicalTherapy',\r\n" +
                              			"	ClosedTreatment as 'ClosedTreatment',\r\n" +
                              			"	IVFluids as 'IVFluids',\r\n" +
                              			"	ComplexInsulin as 'ComplexInsulin',\r\n" +
                              			"	ConservativeMeasures as 'ConservativeMeasures',\r\n" +
                              			"	RadiationTherapy as 'RadiationTherapy',\r\n" +
                              			"	JointInjection as 'JointInjection',\r\n" +
                              			"	PatientEducation as 'PatientEducation',\r\n" +
                              			"	AdmitHospital as 'AdmitHospital',\r\n" +
                              			"	DiscussCaseManagement_Options as 'DiscussCaseManagement_Options',\r\n" +
                              			"	Other as 'Other',\r\n" +
                              			"	COALESCE(LabProcedures, -1) as 'LabProcedures',\r\n" +
                              			"	COALESCE(RadiologyProcedures, -1) as 'RadiologyProcedures',\r\n" +
                              			"	COALESCE(MedicalProcedures, -1) as 'MedicalProcedures',\r\n" +
                              			"	COALESCE(IndependentVisualizations, -1) as 'IndependentVisualizations',\r\n" +
                              			"	DiscussTestResults as 'DiscussTestResults',\r\n" +
                              			"	DiscussCaseDataReviewed as 'DiscussCaseDataReviewed',\r\n" +
                              			"	PhysiologicMonitoring as 'PhysiologicMonitoring',\r\n" +
                              			"	OrderNoSummary as 'OrderNoSummary',\r\n" +
                              			"	OrderSummary as 'OrderSummary',\r\n" +
                              			"	COALESCE(DecisionProblems, '') as 'DecisionProblems',\r\n" +
                              			"	COALESCE(DecisionRisk, '') as 'DecisionRisk'\r\n" +
                              			"  FROM VisitTrailblazerDecision as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  FOR XML PATH ('TrailblazerDecision')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitTrailblazerDecision as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as TrailblazerDecisionElements\r\n" +
                              		"on vm.VisitID = TrailblazerDecisionElements.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	QuestionNumber as 'QuestionNumber',\r\n" +
                              			"	COALESCE([Continue], '') as 'Continue'\r\n" +
                              			"  FROM VisitConsult as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  ORDER BY b.QuestionNumber\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitConsult as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as ConsultQuestions\r\n" +
                              		"on vm.VisitID = ConsultQuestions.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	QuestionNumber as 'QuestionNumber',\r\n" +
                              			"	COALESCE([Continue], '') as 'Continue'\r\n" +
                              			"  FROM VisitIncidentTo as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  ORDER BY b.QuestionNumber\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitIncidentTo as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as IncidentToQuestions\r\n" +
                              		"on vm.VisitID = IncidentToQuestions.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	QuestionNumber as 'QuestionNumber',\r\n" +
                              			"	Selection as 'Selection'\r\n" +
                              			"  FROM VisitMedicalNecessity as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  ORDER BY b.QuestionNumber\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitMedicalNecessity as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as MedicalNecessityQuestions\r\n" +
                              		"on vm.VisitID = MedicalNecessityQuestions.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	QuestionNumber as 'QuestionNumber',\r\n" +
                              			"	QuestionTypeID as 'QuestionTypeID',\r\n" +
                              			"	COALESCE([Continue], '') as 'Continue'\r\n" +
                              			"  FROM VisitOtherQuestions as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  ORDER BY b.QuestionNumber\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitOtherQuestions as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as OtherQuestions\r\n" +
                              		"on vm.VisitID = OtherQuestions.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	QuestionNumber as 'QuestionNumber',\r\n" +
                              			"	COALESCE([Continue], '') as 'Continue'\r\n" +
                              			"  FROM VisitPreventiveSplitVisit as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  ORDER BY b.QuestionNumber\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitPreventiveSplitVisit as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as PreventiveSplitVisitQuestions\r\n" +
                              		"on vm.VisitID = PreventiveSplitVisitQuestions.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	QuestionNumber as 'QuestionNumber',\r\n" +
                              			"	COALESCE([Continue], '') as 'Continue'\r\n" +
                              			"  FROM VisitTeachingPhysician as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  ORDER BY b.QuestionNumber\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitTeachingPhysician as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as TeachingPhysicianQuestions\r\n" +
                              		"on vm.VisitID = TeachingPhysicianQuestions.VisitID\r\n" +
                              		"left join\r\n" +
                              			"( SELECT VisitID,\r\n" +
                              			  "(SELECT\r\n" +
                              			"	VisitID as 'VisitID',\r\n" +
                              			"	QuestionNumber as 'QuestionNumber',\r\n" +
                              			"	COALESCE([Continue], '') as 'Continue'\r\n" +
                              			"  FROM VisitWelcomeToMedicare as b\r\n" +
                              			"  where a.VisitID = b.VisitID\r\n" +
                              			"  ORDER BY b.QuestionNumber\r\n" +
                              			"  FOR XML PATH ('row'), ROOT('table')\r\n" +
                              			"  ) as rowXML\r\n" +
                              			"  FROM VisitWelcomeToMedicare as a\r\n" +
                              			"  GROUP BY VisitID\r\n" +
                              			") as WelcomeToMedicareQuestions\r\n" +
                              		"on vm.VisitID = WelcomeToMedicareQuestions.VisitID\r\n" +
                              		"left join\r\n" +
                              		"(\r\n" +
                              			"SELECT DocumentID,\r\n" +
                              				"(SELECT\r\n" +
                              					"b.DocumentID as 'DocumentID',\r\n" +
                              					"b.DocumentSecondaryID as 'DocumentSecondaryID',\r\n" +
                              					"COALESCE(b.DocumentParentID, '') as 'DocumentParentID',\r\n" +
                              					"DocumentName as 'DocumentName',\r\n" +
                              					"COALESCE(DocPages.rowXML, '') as 'Pages'\r\n" +
                              				"FROM Documents as b\r\n" +
                              				"join\r\n" +
                              					"(SELECT DocumentID,\r\n" +
                              						"(SELECT p1.DocumentID as 'DocumentID', p1.PageID as 'PageID', p1.PageNumber as 'PageNumber', p1.ImageID as 'ImageID', img.PhysicalImage as 'Img', COALESCE(pagePoints.rowXML, '') as 'Points'\r\n" +
                              						"FROM Pages as p1\r\n" +
                              						"join Images as img\r\n" +
                              						"on img.ImageID = p1.ImageID\r\n" +
                              						"join\r\n" +
                              						"(\r\n" +
                              							"SELECT PageID,\r\n" +
                              							"(\r\n" +
                              								"SELECT DocumentID as 'DocumentID', PageID as 'PageID', PointID as 'PointID', ElementTypeID as 'ElementTypeID', ElementCategoryID as 'ElementCategoryID', ElementID as 'ElementID', StartX as 'StartX', StartY as 'StartY', EndX as 'EndX', EndY as 'EndY', Note as 'Note', COALESCE(OtherGUID, '') as 'OtherGUID', Ordinal as 'Ordinal'\r\n" +
                              								"FROM Points as points1\r\n" +
                              								"WHERE points1.PageID = points2.PageID\r\n" +
                              								"ORDER BY StartY, StartX, ElementTypeID, ElementCategoryID, ElementID, Ordinal\r\n" +
                              								"FOR XML PATH ('Point'), TYPE\r\n" +
                              							")as rowXML\r\n" +
                              							"FROM Points as points2\r\n" +
                              							"GROUP BY PageID\r\n" +
                              						") as pagePoints\r\n" +
                              						"on pagePoints.PageID = p1.PageID\r\n" +
                              						"WHERE p1.DocumentID = p2.DocumentID AND p1.DocumentID = a.DocumentID\r\n" +
                              						"ORDER BY PageNumber\r\n" +
                              						"FOR XML PATH ('Page'), TYPE\r\n" +
                              						") as rowXML\r\n" +
                              					"FROM Pages as p2\r\n" +
                              					"GROUP BY DocumentID\r\n" +
                              					") as DocPages\r\n" +
                              			"on DocPages.DocumentID = b.DocumentID\r\n" +
                              			"where a.DocumentID = b.DocumentID\r\n" +
                              			"AND b.DocumentParentID is not null --must be an Audited Document to be used in a visit\r\n" +
                              			"FOR XML PATH ('Document'), TYPE\r\n" +
                              			") as rowXML\r\n" +
                              		"FROM Documents as a\r\n" +
                              		"WHERE a.DocumentParentID is not null\r\n" +
                              		"GROUP BY DocumentID\r\n" +
                              		") as DocumentData\r\n" +
                              		"on DocumentData.DocumentID = vm.AuditedDocumentID";

                // Derived columns in the view. Var uses the stored Variance when it is non-empty.
                // Otherwise it is '0' when ProviderCode equals UserCode and 'WC' when they differ;
                // a NULL code also gives 'WC', because the equality test is then not true.
                // Example: 'X' against 'X' gives '0', and 'X' against 'Y' gives 'WC'. DC becomes
                // '-DC' when it is 1. IT and MetConsultRequirements become '', 'True' or 'False'.
                // RVUFacility falls back to the office's value, and Revision Dt. falls back to
                // AuditDate. ParentVisitID is the ID of the visit whose ChildVisitID points at
                // this one. Fees and RVUs default to 0.0, and type and level IDs default to -1.
                comm.CommandText = sql5;
                // The XML columns each collect one visit's child rows with FOR XML. Most produce
                // row elements under a table root, and the question sets are ordered by
                // QuestionNumber. Each procedure row nests its diagnoses as Dx elements ordered by
                // DiagnosisOrdinal. Note macros use FOR XML EXPLICIT, which emits the macro name
                // and contents as CDATA. The audited document nests its pages by PageNumber and
                // each page's points by StartY then StartX, together with the stored page image.
                // Only pages that have at least one point are included, because the points join is
                // an inner join. Diagnosis, Procedures, OfficePointPreferences and AuditedDocument
                // fall back to an empty root element; HistoryElements, ExamElements and the
                // decision and question columns stay NULL.
                comm.ExecuteNonQuery();

                // Written inside the same transaction as the schema changes, so the version row
                // reads 59 with subversion 0 only when every batch above has succeeded. Both
                // values are written as strings.
                string sql6 = "UPDATE DatabaseVersion SET Version='59', SubVersion='0';";
                comm.CommandText = sql6;
                // Runs as the last batch, and its row count is ignored. If DatabaseVersion has no
                // row, the UPDATE changes nothing and raises no error, so the commit still goes
                // ahead.
                comm.ExecuteNonQuery();

                // The commit is the one point where the triggers, types, procedure, view and new
                // version number all become visible to other connections at once.
                transaction.Commit();
            }
            catch (Exception e)
            {
                // Undoes every batch that ran before the failure, including the CREATE and ALTER
                // statements. The triggers, types, procedure, view and version row go back to
                // their state before the call.
                transaction.Rollback();
                // The exception is passed on after the rollback so the caller learns that the
                // upgrade did not apply. The method never closes the connection, so it stays with
                // the caller either way.
                throw e;
            }
        }
    }
}
