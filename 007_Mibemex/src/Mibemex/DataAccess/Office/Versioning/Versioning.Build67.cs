/*
 * Moves the database to version 67 in one transaction. It redefines the stored procedures
 * getAuditLogByVisitID, getAuditLog and SendVisits, rebuilds the Archive column of NoteMacros, and
 * writes 67 into DatabaseVersion. build67 opens the transaction on the caller's connection and
 * sends every statement through one SqlCommand bound to it, changing only CommandText between
 * steps. getAuditLog passes any call that carries visit IDs to getAuditLogByVisitID, so the two
 * procedures take the same parameters and share their filters. If any step throws, everything
 * already run is rolled back and the exception reaches the caller, so the version row changes only
 * when every step succeeded.
 */
namespace Mibemex.DataAccess.Office.Versioning {
    public partial class Versioning {
        /// <summary>
        /// The connection must already be open, because BeginTransaction fails on a closed one. The
        /// steps run strictly in this order: the three procedure redefinitions, the NoteMacros
        /// column rebuild, then the version update. ALTER PROCEDURE fails when the procedure does
        /// not exist. The procedure parameters use the table types StringList, VisitSendUpdates and
        /// NoteMacroChanges, so those types must already be defined, or the first failing step
        /// aborts the whole build. Nothing is returned: returning without an exception is the only
        /// sign of success.
        /// </summary>
        private void build67(System.Data.SqlClient.SqlConnection connection) {
            // This is the local transaction shared by all five commands. While it is pending,
            // SqlClient rejects any command on this connection that is not enlisted in it, which
            // is why the SqlCommand below is built with this object. Nothing commits until the
            // last statement has run. So a failure in the NoteMacros rebuild, for example, also
            // undoes the three procedure changes that already ran.
            System.Data.SqlClient.SqlTransaction transaction = connection.BeginTransaction();
            // Redefines getAuditLogByVisitID. #tmpVisitIDs starts as a copy of @VisitIDs and grows
            // as linked visits are found. #auditLog then receives AuditTrail rows joined to their
            // AuditedXML and AuditTrailReason rows. A row is kept when OfficeXML row 1 has no
            // OfficeID, or when vwAuditLogMasterCrossOffice lists one of the @officeID values for
            // that log. If visit IDs were passed, vwAuditLogMasterCrossVisit must also tie the log
            // to one of them. With an empty @officeID, only logs that lack an OfficeID survive.
            // The date, action, area and user filters wait until the final SELECT, so
            // link-following can start from logs outside the date range.
            string query = @"ALTER PROCEDURE [dbo].[getAuditLogByVisitID] 
                            @beginDate datetime, 
                            @endDate datetime,
                            @UserID nvarchar(50),
                            @actionID int,
                            @areaID int,
                            @officeID StringList READONLY,
                            @VisitIDs StringList READONLY
                        AS 
                            SET NOCOUNT ON;

                        DECLARE @HasOffices bit = CASE WHEN (SELECT COUNT(1) FROM @OfficeID) > 0 THEN 1 ELSE 0 END
                        DECLARE @HasVisits bit = CASE WHEN (SELECT COUNT(1) FROM @VisitIDs) > 0 THEN 1 ELSE 0 END
                        SELECT * INTO #tmpVisitIDs FROM (SELECT item FROM @VisitIDs) as IDs

                        --MAIN SECTION!!!!
                        SELECT AT.[LogMasterID]
                              ,AT.[AreaID]
                              ,AT.[AffectedIds]
                              ,AT.[ActionID]
                              ,AT.[UserXML]
                              ,AT.[OfficeXML]
                              ,AT.[ElementName]
                              ,AT.[timestamp]
                              ,AT.[AuditedXMLID]
                              ,AT.[ReasonID]
                              ,AT.[ActionType]
                              ,AT.[CheckSum] as ATCheckSum
                              ,AT.[PrimaryIds]
                              ,AT.[Columns] as ATColumns
                              ,AT.[test]
                              ,AXML.[Document]
                              ,AXML.[XMLVersion]
                              ,AXML.[diff]
                              ,AXML.[checksum] as AXMLCheckSum
                              ,AXML.[Columns] as AXMLColumns
                              ,ATR.[Reason]
                              ,ATR.[checksum] as ATRCheckSum
                              ,ATR.[Columns] as ATRColumns
                              INTO #auditLog
                        FROM [dbo].[AuditTrail] AT
                        LEFT JOIN AuditedXML AXML
                        ON AT.AuditedXMLID = AXML.AuditedXMLID
                        LEFT JOIN AuditTrailReason ATR
                        ON AT.ReasonID = ATR.ReasonID
                        where 
                        (OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') is null
                        --Query against the temp table and AuditLog-OfficeID view to find logs that belong to the queried offices.
                        or Exists(SELECT 1 FROM @officeID WHERE item IN (SELECT OfficeID FROM vwAuditLogMasterCrossOffice vwo WHERE vwo.LogMasterID = AT.LogMasterID))
                        )
                        and (@HasVisits = 0 or EXISTS (SELECT LogMasterID FROM vwAuditLogMasterCrossVisit vcv WHERE EXISTS ( SELECT 1 FROM #tmpVisitIDs WHERE item = vcv.VisitID) AND vcv.LogMasterID = AT.LogMasterID))

                        IF @HasVisits = 1 
                        BEGIN
                            DECLARE @tblLogsAlreadySearched TABLE
                            (
                                logID varchar(50)
                            )
                            DECLARE @continueLooping bit = 1
                            WHILE @continueLooping = 1
                            BEGIN --while
                                DECLARE @tblVisitsToAdd TABLE
                                (
                                    rowID int IDENTITY(1,1),
                                    visitToAdd varchar(50),
                                    officeIDToUse varchar(50),
                                    sentDate datetime
                                )
                                INSERT INTO @tblVisitsToAdd
                                SELECT visitToAdd =
                                    CASE
                                        WHEN Exists( SELECT 1 from #tmpVisitIDs WHERE item =  AffectedIds.value('(table/row[2]/visitID[1]/text())[1]','nvarchar(50)')) THEN  -- we want the OTHER visit ID, not the current office's visit ID..
                                            AffectedIds.value('(table/row[3]/visitID[1]/text())[1]','nvarchar(50)')
                                        WHEN AffectedIds.value('(table/row[2]/visitID[1]/text())[1]','nvarchar(50)') = PrimaryIds.value('(table/row[1]/UID[1]/text())[1]','nvarchar(50)') THEN
                                            AffectedIds.value('(table/row[3]/visitID[1]/text())[1]','nvarchar(50)')
                                        ELSE
                                            AffectedIds.value('(table/row[2]/visitID[1]/text())[1]','nvarchar(50)')
                                    END,
                                    officeIDToUse = AffectedIds.value('(table/row[1]/officeID[1]/text())[1]','nvarchar(50)'),
                                    sentDate = [timestamp]
                                FROM #auditLog
                                WHERE NOT EXISTS (SELECT 1 FROM @tblLogsAlreadySearched WHERE LogMasterID = logID)
                                AND AreaID = 1 AND ActionID = 6

                                IF NOT EXISTS (SELECT * FROM @tblVisitsToAdd)
                                BEGIN
                                    SET @continueLooping = 0 --if above yields no results, stop looping..
                                END

                                IF @continueLooping = 1
                                BEGIN
			                        INSERT INTO #tmpVisitIDs SELECT visitToAdd FROM @tblVisitsToAdd
                                    INSERT INTO @tblLogsAlreadySearched
                                    SELECT LogMasterID FROM #auditLog

                                    WHILE (SELECT COUNT(*) FROM @tblVisitsToAdd) > 0
                                    BEGIN

                                        INSERT INTO #auditLog
                                        SELECT AT.[LogMasterID]
					                          ,AT.[AreaID]
					                          ,AT.[AffectedIds]
					                          ,AT.[ActionID]
					                          ,AT.[UserXML]
					                          ,AT.[OfficeXML]
					                          ,AT.[ElementName]
					                          ,AT.[timestamp]
					                          ,AT.[AuditedXMLID]
					                          ,AT.[ReasonID]
					                          ,AT.[ActionType]
					                          ,AT.[CheckSum] as ATCheckSum
					                          ,AT.[PrimaryIds]
					                          ,AT.[Columns] as ATColumns
					                          ,AT.[test]
					                          ,AXML.[Document]
					                          ,AXML.[XMLVersion]
					                          ,AXML.[diff]
					                          ,AXML.[checksum] as AXMLCheckSum
					                          ,AXML.[Columns] as AXMLColumns
					                          ,ATR.[Reason]
					                          ,ATR.[checksum] as ATRCheckSum
					                          ,ATR.[Columns] as ATRColumns
			                            FROM [dbo].[AuditTrail] AT
				                        LEFT JOIN AuditedXML AXML
				                        ON AT.AuditedXMLID = AXML.AuditedXMLID
				                        LEFT JOIN AuditTrailReason ATR
				                        ON AT.ReasonID = ATR.ReasonID
				                        JOIN @tblVisitsToAdd tblVar
				                        ON (tblVar.sentDate is not null AND [timestamp] <= tblVar.sentDate)
				                        AND (tblVar.visitToAdd <> '' and Exists((Select TOP 1 1 from vwAuditLogMasterCrossVisit vw where vw.VisitID = tblVar.visitToAdd and vw.LogMasterID = AT.LogMasterID)))
				                        AND ((tblVar.officeIDToUse <> '' AND Exists(Select TOP 1 1 from vwAuditLogMasterCrossOffice vw where vw.LogMasterID = AT.LogMasterID AND vw.OfficeID = tblVar.officeIDToUse)) or OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') is null)
                                        --Clear the joined table variable
				                        DELETE FROM @tblVisitsToAdd WHERE 1=1
                                    END --while loop through visits to add
                                END --if
                            END --while
                        END
                        ;
                        --Get rid of duplicates.
                        WITH CTE (LogMasterID, RN) AS
                        (SELECT LogMasterID,RN=ROW_NUMBER() OVER(PARTITION BY LogMasterID ORDER BY LogMasterID) FROM #auditLog)
                        DELETE FROM CTE WHERE RN > 1

                        SELECT * FROM #auditLog
                        where [timestamp]>@beginDate and [timestamp]<@endDate
                        and (@actionID=-1 or @actionID = ActionID) 
                        and (@areaID=-1 or AreaID=@areaID) 
                        and (@UserID='' 
		                        or (@UserID=UserXML.value('(table/row[1]/*[1]/text())[1]','nvarchar(50)'))
		                        or ((AreaID<>16 and AreaID<>17) and UserXML.value('(table/row[1]/*[1]/text())[1]','nvarchar(50)') is null and @UserID=PrimaryIds.value('(PrimaryIds/table/row[1]/UID[1]/text())[1]','nvarchar(50)'))
	                        )
                        DROP TABLE #auditLog
                        DROP TABLE #tmpVisitIDs";
            // The transaction is opened before this try, so the catch only ever rolls back a
            // transaction that exists. An exception from any of the five ExecuteNonQuery calls or
            // from Commit, such as a missing procedure or table type, ends the sequence at that
            // step; the later statements never run.
            try {
                // Once installed, each pass of the visit loop reads the #auditLog rows not yet
                // searched that have AreaID 1 and ActionID 6, and queues one visit per row. The
                // visit comes from row 3 of AffectedIds when row 2's visitID is already in
                // #tmpVisitIDs or equals the row-1 UID in PrimaryIds; otherwise it comes from row
                // 2. Each queued visit also carries the row-1 officeID and the row's timestamp.
                // Example: searching visit A, a row whose rows 2 and 3 hold A and B queues B. Then
                // every AuditTrail row tied to B, stamped no later than that row and matching that
                // office or lacking an OfficeID, is appended.
                System.Data.SqlClient.SqlCommand myCmd = new System.Data.SqlClient.SqlCommand(query, connection, transaction);
                // Before the new rows are appended, every LogMasterID already in #auditLog is
                // copied into @tblLogsAlreadySearched. The next pass therefore examines only rows
                // added in this pass, and the outer loop stops on the first pass that queues
                // nothing. The table variables are declared inside the loop but live for the whole
                // batch, so @tblVisitsToAdd is emptied with DELETE after each pass. A log reached
                // along two paths lands in #auditLog twice, and the ROW_NUMBER CTE keeps one row
                // per LogMasterID. The semicolon before WITH is required because WITH must begin
                // its statement. Only then do the exclusive date bounds and the other filters
                // apply.
                myCmd.ExecuteNonQuery();
                
                // Redefines getAuditLog, using the same command object, which keeps its connection
                // and transaction. A non-empty @VisitIDs sends the whole call, with parameters
                // unchanged, to getAuditLogByVisitID, so the results then also include logs of
                // linked visits. Otherwise the procedure returns one joined SELECT with every
                // filter applied at once. The office rule is the same as in the by-visit
                // procedure. An @actionID or @areaID of -1 acts as a wildcard. Timestamps must
                // fall strictly between @beginDate and @endDate, so a log stamped exactly at
                // either bound is left out.
                myCmd.CommandText = @"ALTER PROCEDURE [dbo].[getAuditLog] 
                                        @beginDate datetime, 
                                        @endDate datetime,
                                        @UserID nvarchar(50),
                                        @actionID int,
                                        @areaID int,
                                        @officeID StringList READONLY,
                                        @VisitIDs StringList READONLY
                                    AS 
                                        SET NOCOUNT ON;
                                    DECLARE @HasOffices bit = CASE WHEN (SELECT COUNT(1) FROM @OfficeID) > 0 THEN 1 ELSE 0 END
                                    DECLARE @HasVisits bit = CASE WHEN (SELECT COUNT(1) FROM @VisitIDs) > 0 THEN 1 ELSE 0 END

                                    IF @HasVisits = 1
                                        BEGIN
    	                                    EXEC getAuditLogByVisitID @beginDate = @beginDate, @endDate = @endDate, @UserID = @UserID, @actionID = @actionID, @areaID = @areaID, @officeID = @officeID, @VisitIDs = @VisitIDs
                                        END
                                        ELSE
                                        BEGIN
                                            --Select from all of the AT tables so we don't have to make extra trips.
    	                                    SELECT AT.[LogMasterID]
                                                  ,AT.[AreaID]
                                                  ,AT.[AffectedIds]
                                                  ,AT.[ActionID]
                                                  ,AT.[UserXML]
                                                  ,AT.[OfficeXML]
                                                  ,AT.[ElementName]
                                                  ,AT.[timestamp]
                                                  ,AT.[AuditedXMLID]
                                                  ,AT.[ReasonID]
                                                  ,AT.[ActionType]
                                                  ,AT.[CheckSum] as ATCheckSum
                                                  ,AT.[PrimaryIds]
                                                  ,AT.[Columns] as ATColumns
                                                  ,AT.[test]
                                                  ,AXML.[Document]
                                                  ,AXML.[XMLVersion]
                                                  ,AXML.[diff]
                                                  ,AXML.[checksum] as AXMLCheckSum
                                                  ,AXML.[Columns] as AXMLColumns
                                                  ,ATR.[Reason]
                                                  ,ATR.[checksum] as ATRCheckSum
                                                  ,ATR.[Columns] as ATRColumns 
                                            FROM [dbo].[AuditTrail] AT
                                            LEFT JOIN AuditedXML AXML
                                            ON AT.AuditedXMLID = AXML.AuditedXMLID
                                            LEFT JOIN AuditTrailReason ATR
                                            ON AT.ReasonID = ATR.ReasonID
                                            WHERE 
		                                    (@UserID='' 
			                                    or (@UserID=UserXML.value('(table/row[1]/*[1]/text())[1]','nvarchar(50)'))
			                                    or ((AreaID<>16 and AreaID<>17) and UserXML.value('(table/row[1]/*[1]/text())[1]','nvarchar(50)') is null and @UserID=PrimaryIds.value('(PrimaryIds/table/row[1]/UID[1]/text())[1]','nvarchar(50)'))
		                                    )
		                                    and (@actionID=-1 or @actionID = ActionID) 
                                            and (@areaID=-1 or AreaID=@areaID) 
                                            and (OfficeXML.value('(table/row[1]/OfficeID[1]/text())[1]','nvarchar(50)') is null
                                                    --Query against the temp table and AuditLog-OfficeID view to find logs that belong to the queried offices.
                                                    or Exists(SELECT 1 FROM @officeID WHERE item IN (SELECT OfficeID FROM vwAuditLogMasterCrossOffice vwo WHERE vwo.LogMasterID = AT.LogMasterID))
                                                )
                                            and[timestamp]>@beginDate and [timestamp]<@endDate 
                                        END";
                // Both procedures share this user filter. An empty @UserID matches every row.
                // Otherwise a row matches when the text of the first element in UserXML row 1
                // equals @UserID. For an AreaID other than 16 and 17, it also matches when UserXML
                // yields no such value and the row-1 UID under PrimaryIds equals @UserID. Example:
                // with @UserID u1, a log with empty UserXML, AreaID 3 and u1 as that UID is
                // returned; the same log with AreaID 16 is not.
                myCmd.ExecuteNonQuery();
                
                // Redefines SendVisits, which copies visits into @receivingOfficeID under new IDs.
                // @sourceVisits is a comma-separated list split by SplitStrings_CTE.
                // @oldToNewParam supplies replacement IDs per source visit, and
                // @oldToNewNoteMacros maps note macros. With XACT_ABORT ON inside the named
                // transaction, any runtime error rolls back every insert, so a visit lands with
                // all its detail tables or not at all. FeeScheduleID is NULL unless mapped, and
                // Risk and DecisionRisk take newRisk when it is given. A note macro is copied only
                // when it has a non-null target. The other detail tables are copied unchanged
                // under the new VisitID.
                myCmd.CommandText = @"ALTER PROCEDURE [dbo].[SendVisits] --Sends to one office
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
	                        DELETE visitIDs FROM #VisitIDs AS visitIDs INNER JOIN VisitMaster AS vmSource ON visitIDs.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS WHERE vmSource.OfficeID = @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS;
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
	
	                        INSERT INTO VisitNoteMacros 
		                        SELECT DISTINCT targetVisitID AS VisitID
		                        ,NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS AS NoteMacroID 
		                        --,CASE WHEN NMChange.targetNoteMacroID is not null THEN NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE nmSource.NoteMacroID END AS NoteMacroID
		                        FROM VisitNoteMacros AS nmSource
		                        INNER JOIN #VisitIDs AS visitIDs
		                        ON VisitIDs.sourceVisitID = nmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
		                        INNER JOIN #oldToNewNoteMacros AS NMChange
		                        ON NMChange.sourceVisitID = nmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS
		                        AND NMChange.sourceNoteMacroID = nmSource.NoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS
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
                // Each source ID gets a new ID made from NEWID() with the hyphens stripped and
                // lowercased, giving 32 hex characters. IDs whose visit already belongs to the
                // receiving office are first deleted from #VisitIDs, so they are neither copied
                // nor returned. In VisitMaster a mapped ID replaces the source value only when it
                // is non-null, and only for a mapping row matching both the visit and its office.
                // ChildVisitID becomes the child's new ID when the child is in the same batch,
                // otherwise NULL. Example: sending A and its child C yields A' whose ChildVisitID
                // is C'. No INSERT lists columns, so the SELECT order must match each table's
                // column order.
                myCmd.ExecuteNonQuery();

                // Rebuilds NoteMacros.Archive as a non-null bit defaulting to 0. SQL Server
                // refuses to drop a column that a default constraint is bound to. So when the
                // column exists, the loop drops its default constraints one per pass and stops
                // once @@ROWCOUNT shows none left; only then is the column dropped. The ADD runs
                // whether or not the column existed, so running the script again gives the same
                // shape. Because the old column is dropped, every existing row ends with Archive =
                // 0 whatever its previous value was.
                myCmd.CommandText =
                    @"IF EXISTS(SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS c WHERE c.TABLE_NAME = 'NoteMacros' and c.COLUMN_NAME = 'Archive')
                                      BEGIN
	                                      --Drop any associated constraints
	                                      DECLARE @sql nvarchar(max);
	                                      WHILE 1=1
	                                      BEGIN
		                                      SELECT TOP 1 @sql = N'ALTER TABLE [dbo].[NoteMacros] DROP CONSTRAINT ['+dc.NAME+N']'
		                                      FROM sys.default_constraints dc
		                                      JOIN sys.columns c
			                                      ON c.default_object_id = dc.object_id
		                                      WHERE 
			                                      dc.parent_object_id = OBJECT_ID('NoteMacros')
			                                      AND c.name = N'Archive'
		                                      IF @@ROWCOUNT = 0 BREAK
		                                      EXEC (@sql)
	                                      END
	                                      ALTER TABLE [dbo].[NoteMacros] Drop Column Archive;
                                      END
                                      ALTER TABLE [dbo].[NoteMacros] ADD Archive bit not null default 0;";
                // Running this inside the shared transaction matters because SQL Server DDL is
                // transactional. If the version update or the commit fails afterwards, the
                // rollback restores the old Archive column, its values and its default
                // constraints, along with the procedure definitions.
                myCmd.ExecuteNonQuery();

                // This runs after every schema change, so the stored version reads 67, with
                // SubVersion 0, only once all the changes above have run. Both values are written
                // as strings.
                myCmd.CommandText =
                    @"UPDATE DatabaseVersion SET Version='67', SubVersion='0';";
                // The UPDATE has no WHERE clause, so it sets every row in DatabaseVersion. If the
                // table has no rows, it changes nothing, raises no error, and the build still
                // commits.
                myCmd.ExecuteNonQuery();
                // Commit makes the procedure changes, the column rebuild and the version row
                // visible together. An exception thrown by Commit itself also reaches the catch
                // below.
                transaction.Commit();
            } catch (System.Exception) {
                // Rolling back before rethrowing leaves the connection with no pending
                // transaction, so the caller can keep using it, and undoes every statement already
                // run, including the DDL.
                transaction.Rollback();
                // A bare throw keeps the original exception and its stack trace, so the caller
                // sees the SQL error that stopped the build, with the database left as it was
                // before the build started.
                throw;  //rethrow
            }


        }
    }
}
