/*
 * Upgrades an office database schema to build 78 by building an ordered list of T-SQL commands and
 * handing it to RunCommands with the build number. The first command adds two VisitMaster columns,
 * AdditionalProviderID and SplitSharedCode. The next redefines the VisitMaster insert trigger so
 * it also carries the two new columns. The rest drop and recreate the SendVisits procedure and its
 * VisitSendUpdates table type so that sending a visit to another office also copies and remaps the
 * additional provider. Each command relies on objects made or changed by the ones before it, so
 * the list order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Runs no SQL while building the list: the five command strings are collected first and
        /// then passed to RunCommands in one call with build number 78.
        /// </summary>
        private void build78(SqlConnection connection)
        {
            // Order is significant: the trigger and procedure name the new columns, so the column
            // command comes first, and the procedure takes the recreated table type as a
            // parameter, so the type must exist before the procedure is created.
            List<string> commands = new List<string>();

            // Adds both columns and the composite foreign key only when neither column exists; the
            // count covers both names, so on a rerun with both present the count is 2 and nothing
            // changes. The key pairs AdditionalProviderID with OfficeID against
            // ProvidersAttending, so an additional provider must be an attending provider of the
            // same office. The column uses the case-sensitive collation, the same one SendVisits
            // uses in its ID comparisons.
            commands.Add("IF ((SELECT Count(1) FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'VisitMaster' and COLUMN_NAME IN ('AdditionalProviderID','SplitSharedCode')) = 0)\r\n" +
                "                           BEGIN\r\n" +
                "\t                           ALTER TABLE [dbo].[VisitMaster] ADD AdditionalProviderID varchar(255) COLLATE SQL_Latin1_General_CP1_CS_AS null, SplitSharedCode varchar(50) null, FOREIGN KEY([AdditionalProviderID], [OfficeID]) REFERENCES [dbo].[ProvidersAttending] ([ProviderID], [OfficeID])\r\n" +
                "                           END");

            // INSTEAD OF INSERT means the incoming rows are not stored directly: they are copied
            // to #tmp, cleaned, and inserted by the trigger itself. SQL Server does not fire an
            // INSTEAD OF trigger again for that inner insert. Each reference is nulled when no
            // matching row exists for the row's office. For example, AttendingProviderID 'p1' with
            // OfficeID 'o2' and no ProvidersAttending row for 'o2' becomes NULL. UserID is checked
            // against all Users with no office filter. VisitSecondaryID is dropped from #tmp and
            // left out of the column list, so callers' values for it are never inserted.
            commands.Add("ALTER TRIGGER [dbo].[tr_VisitMasterInsert] ON [dbo].[VisitMaster]\r\n" +
                "\t                           INSTEAD OF INSERT\r\n" +
                "                           AS\r\n" +
                "                           BEGIN\r\n" +
                "\t                           SELECT * INTO #tmp from inserted\r\n" +
                "\t                           UPDATE #tmp\r\n" +
                "\t                           SET AttendingProviderID =\r\n" +
                "\t\t                           CASE WHEN AttendingProviderID is not null THEN --if provider ID not null, check if it still exists\r\n" +
                "\t\t\t                           CASE WHEN AttendingProviderID not in (SELECT ProviderID FROM ProvidersAttending PA WHERE PA.OfficeID = #tmp.OfficeID) THEN\r\n" +
                "\t\t\t\t                           NULL\r\n" +
                "\t\t\t                           ELSE\r\n" +
                "\t\t\t\t                           AttendingProviderID\r\n" +
                "\t\t\t                           END\r\n" +
                "\t\t                           ELSE\r\n" +
                "\t\t\t                           NULL\r\n" +
                "\t\t                           END,\r\n" +
                "\t                           RequestingProviderID =\r\n" +
                "\t\t                           CASE WHEN RequestingProviderID is not null THEN --if provider ID not null, check if it still exists\r\n" +
                "\t\t\t                           CASE WHEN RequestingProviderID not in (SELECT ProviderID FROM ProvidersRequesting PR WHERE PR.OfficeID = #tmp.OfficeID) THEN\r\n" +
                "\t\t\t\t                           NULL\r\n" +
                "\t\t\t                           ELSE\r\n" +
                "\t\t\t\t                           RequestingProviderID\r\n" +
                "\t\t\t                           END\r\n" +
                "\t\t                           ELSE\r\n" +
                "\t\t\t                           NULL\r\n" +
                "\t\t                           END,\r\n" +
                "\t                           PayorID =\r\n" +
                "\t\t                           CASE WHEN PayorID is not null THEN --if payor ID not null, check if it still exists\r\n" +
                "\t\t\t                           CASE WHEN PayorID not in (SELECT PayorID FROM Payors P WHERE P.OfficeID = #tmp.OfficeID) THEN\r\n" +
                "\t\t\t\t                           NULL\r\n" +
                "\t\t\t                           ELSE\r\n" +
                "\t\t\t\t                           PayorID\r\n" +
                "\t\t\t                           END\r\n" +
                "\t\t                           ELSE\r\n" +
                "\t\t\t                           NULL\r\n" +
                "\t\t                           END,\r\n" +
                "\t                           ResidentID =\r\n" +
                "\t\t                           CASE WHEN ResidentID is not null THEN --if Resident ID not null, check if it still exists\r\n" +
                "\t\t\t                           CASE WHEN ResidentID not in (SELECT ResidentID FROM Residents Res WHERE Res.OfficeID = #tmp.OfficeID) THEN\r\n" +
                "\t\t\t\t                           NULL\r\n" +
                "\t\t\t                           ELSE\r\n" +
                "\t\t\t\t                           ResidentID\r\n" +
                "\t\t\t                           END\r\n" +
                "\t\t                           ELSE\r\n" +
                "\t\t\t                           NULL\r\n" +
                "\t\t                           END,\r\n" +
                "\t                           UserID = --this section is mainly here for send visits in case one user deletes the user in that visit and another user tries to send the visit\r\n" +
                "\t\t                           CASE WHEN UserID is not null THEN --if User ID not null, check if it still exists\r\n" +
                "\t\t\t                           CASE WHEN UserID not in (SELECT UserID FROM Users) THEN\r\n" +
                "\t\t\t\t                           NULL\r\n" +
                "\t\t\t                           ELSE\r\n" +
                "\t\t\t\t                           UserID\r\n" +
                "\t\t\t                           END\r\n" +
                "\t\t                           ELSE\r\n" +
                "\t\t\t                           NULL\r\n" +
                "\t\t                           END,\r\n" +
                "\t                           AdditionalProviderID =\r\n" +
                "\t\t                           CASE WHEN AdditionalProviderID is not null THEN --if provider ID not null, check if it still exists\r\n" +
                "\t\t\t                           CASE WHEN AdditionalProviderID not in (SELECT ProviderID FROM ProvidersAttending PA WHERE PA.OfficeID = #tmp.OfficeID) THEN\r\n" +
                "\t\t\t\t                           NULL\r\n" +
                "\t\t\t                           ELSE\r\n" +
                "\t\t\t\t                           AdditionalProviderID\r\n" +
                "\t\t\t                           END\r\n" +
                "\t\t                           ELSE\r\n" +
                "\t\t\t                           NULL\r\n" +
                "\t\t                           END\r\n" +
                "\t                           ALTER TABLE #tmp DROP COLUMN VisitSecondaryID\r\n" +
                "\t                           INSERT INTO VisitMaster (VisitID, OfficeID, PatientID, VisitDate, AuditDate, Status, AttendingProviderID, RequestingProviderID, UserID, PayorID, ServiceTypeID, SubServiceTypeID, Notes, Archive, Deleted, ChildVisitID, \r\n" +
                "\t\t                           MetConsultRequirements, MetIncidentToRequirements, ResidentID, TeachingCode, RVUFacility, EditedVisitID, FeeConversionFactor, AuditedDocumentID, Revision, RevisionDate, AdditionalProviderID, SplitSharedCode)\r\n" +
                "\t\t                           SELECT VisitID, OfficeID, PatientID, VisitDate, AuditDate, Status, AttendingProviderID, RequestingProviderID, UserID, PayorID, ServiceTypeID, SubServiceTypeID, Notes, Archive, Deleted, ChildVisitID, \r\n" +
                "\t\t                           MetConsultRequirements, MetIncidentToRequirements, ResidentID, TeachingCode, RVUFacility, EditedVisitID, FeeConversionFactor, AuditedDocumentID, Revision, RevisionDate, AdditionalProviderID, SplitSharedCode FROM #tmp\r\n" +
                "\t                           DROP TABLE #tmp\r\n" +
                "                           END");

            // SendVisits takes VisitSendUpdates as a parameter type, and SQL Server will not drop
            // a type while a procedure still references it. The procedure is therefore dropped
            // first, then the type. Both drops are guarded by existence checks, so the command
            // also runs on a database where neither object exists yet.
            commands.Add("IF(OBJECT_ID('SendVisits') is not null)\r\n" +
                "                           BEGIN\r\n" +
                "\t                           DROP PROCEDURE [dbo].[SendVisits]\r\n" +
                "                           END\r\n" +
                "\r\n" +
                "                           IF(TYPE_ID('VisitSendUpdates') is not null)\r\n" +
                "                           BEGIN\r\n" +
                "\t                           DROP TYPE [dbo].[VisitSendUpdates]\r\n" +
                "                           END");

            // Recreates the table type with newAdditionalProviderID added as the last column.
            // Callers that fill the table-valued parameter must supply that column. Every column
            // after the three NOT NULL keys is an optional override; a NULL override leaves the
            // source visit's own value in place. newRisk is an image column because it replaces
            // the Risk and DecisionRisk values copied into the three decision tables.
            commands.Add("CREATE TYPE [dbo].[VisitSendUpdates] AS TABLE(\r\n" +
                "\t                       [sourceVisitID] [varchar](50) NOT NULL,\r\n" +
                "\t                       [oldItemOfficeID] [varchar](50) NOT NULL,\r\n" +
                "\t                       [targetOfficeID] [varchar](50) NOT NULL,\r\n" +
                "\t                       [newPatientID] [varchar](50) NULL,\r\n" +
                "\t                       [newProviderID] [varchar](50) NULL,\r\n" +
                "\t                       [newRequesterID] [varchar](50) NULL,\r\n" +
                "\t                       [newPayorID] [varchar](50) NULL,\r\n" +
                "\t                       [newResidentID] [varchar](50) NULL,\r\n" +
                "\t                       [newDocumentID] [varchar](50) NULL,\r\n" +
                "\t                       [newFeeScheduleID] [varchar](50) NULL,\r\n" +
                "\t                       [newRisk] [image] NULL,\r\n" +
                "\t                       [newAdditionalProviderID] [varchar](50) NULL\r\n" +
                "                           )");

            // Runs in one named transaction with XACT_ABORT ON, so any failing statement rolls
            // back every copy. The CSV is split into #VisitIDs, and each source ID gets a new
            // 32-character lowercase ID made from NEWID with its dashes removed. IDs whose visit
            // already belongs to the receiving office are deleted: for 'a,b' where 'b' is already
            // in that office, only 'a' is copied. ChildVisitID is remapped through #VisitIDs and
            // becomes NULL when the child was not sent. Revision restarts at 1. Note macros are
            // copied only when a non-null mapping row exists. After the commit, the procedure
            // returns source ID, new ID and the new row's VisitSecondaryID.
            commands.Add("CREATE PROCEDURE [dbo].[SendVisits] --Sends to one office\r\n" +
                "\t\t                       @sourceVisits nvarchar(max),  --this contains CSV with visitIDs being sent\r\n" +
                "\t\t                       @receivingOfficeID varchar(50),\r\n" +
                "\t\t                       @oldToNewParam VisitSendUpdates READONLY,--Table value parameter. Columns are sourceVisitID, oldItemOfficeID, targetOfficeID, newPatientID, newProviderID, newRequesterID, newPayorID, newResidentID, newDocumentID, newFeeScheduleID, newRisk.\r\n" +
                "\t\t                       @oldToNewNoteMacros NoteMacroChanges READONLY--Table value parameter. Columns are sourceVisitID, sourceNoteMacroID, targetNoteMacroID\r\n" +
                "\t                       AS\r\n" +
                "\t                       SET NOCOUNT OFF;\r\n" +
                "\t                       SET XACT_ABORT ON;\r\n" +
                "\t\r\n" +
                "\t                       BEGIN TRANSACTION VisitSend;\r\n" +
                "\t\r\n" +
                "\t                       SELECT * INTO #oldToNew FROM (SELECT * FROM @oldToNewParam) AS oldToNew --Throw the table parameter into a temp table.\r\n" +
                "\t                       SELECT * INTO #oldToNewNoteMacros FROM (SELECT * FROM @oldToNewNoteMacros) AS VNMChanges --Throw the table parameter into a temp table.\r\n" +
                "\t\r\n" +
                "\t                       CREATE TABLE #VisitIDs\r\n" +
                "\t                       (\r\n" +
                "\t                       sourceVisitID varchar(50),\r\n" +
                "\t                       targetVisitID varchar(50)\r\n" +
                "\t                       )\r\n" +
                "\t                       INSERT INTO #VisitIDs --Fill the table with source - target visit IDs. Create a new GUID for each sent visit\r\n" +
                "\t                       SELECT Split.Item as sourceVisitID, LOWER(REPLACE(NEWID(), '-', '')) as targetVisitID\r\n" +
                "\t                       FROM SplitStrings_CTE(@sourceVisits,',') as Split\r\n" +
                "\t                       DELETE visitIDs FROM #VisitIDs AS visitIDs INNER JOIN VisitMaster AS vmSource ON visitIDs.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS WHERE vmSource.OfficeID = @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t                       --Insert new rows based on existing visits, replacing some IDs. The underlying items should have already been copied by Mibemex\r\n" +
                "\t                       INSERT INTO VisitMaster\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t\t                       ,@receivingOfficeID AS OfficeID\r\n" +
                "\t\t\t                       ,CASE WHEN oldToNew.newPatientID is not null THEN oldToNew.newPatientID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PatientID END AS PatientID \r\n" +
                "\t\t\t                       ,vmSource.VisitDate\r\n" +
                "\t\t\t                       ,vmSource.AuditDate\r\n" +
                "\t\t\t                       ,vmSource.Status\r\n" +
                "\t\t\t                       ,CASE WHEN oldToNew.newProviderID is not null THEN oldToNew.newProviderID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AttendingProviderID END AS AttendingProviderID\r\n" +
                "\t\t\t                       ,CASE WHEN oldToNew.newRequesterID is not null THEN oldToNew.newRequesterID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.RequestingProviderID END AS RequestingProviderID\r\n" +
                "\t\t\t                       ,vmSource.UserID\r\n" +
                "\t\t\t                       ,CASE WHEN oldToNew.newPayorID is not null THEN oldToNew.newPayorID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.PayorID END AS PayorID\r\n" +
                "\t\t\t                       ,vmSource.ServiceTypeID\r\n" +
                "\t\t\t                       ,vmSource.SubServiceTypeID\r\n" +
                "\t\t\t                       ,vmSource.Notes\r\n" +
                "\t\t\t                       ,vmSource.Archive\r\n" +
                "\t\t\t                       ,vmSource.Deleted\r\n" +
                "\t\t\t                       ,CASE WHEN vmSource.ChildVisitID is not null THEN (SELECT targetVisitID FROM #VisitIDs WHERE sourceVisitID = vmSource.ChildVisitID COLLATE SQL_Latin1_General_CP1_CS_AS) COLLATE SQL_Latin1_General_CP1_CS_AS ELSE NULL END AS ChildVisitID\r\n" +
                "\t\t\t                       ,vmSource.MetConsultRequirements\r\n" +
                "\t\t\t                       ,vmSource.MetIncidentToRequirements\r\n" +
                "\t\t\t                       ,CASE WHEN oldToNew.newResidentID is not null THEN oldToNew.newResidentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.ResidentID END AS ResidentID\r\n" +
                "\t\t\t                       ,vmSource.TeachingCode\r\n" +
                "\t\t\t                       ,vmSource.RVUFacility\r\n" +
                "\t\t\t                       ,vmSource.EditedVisitID\r\n" +
                "\t\t\t                       ,vmSource.FeeConversionFactor\r\n" +
                "\t\t\t                       ,CASE WHEN oldToNew.newDocumentID is not null THEN oldToNew.newDocumentID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AuditedDocumentID END AS AuditedDocumentID\r\n" +
                "\t\t\t                       ,1 as Revision\r\n" +
                "\t\t\t                       ,GETUTCDATE() as RevisionDate\r\n" +
                "\t\t\t                       ,CASE WHEN oldToNew.newAdditionalProviderID is not null THEN oldToNew.newAdditionalProviderID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE vmSource.AdditionalProviderID END AS AdditionalProviderID\r\n" +
                "\t\t\t                       ,vmSource.SplitSharedCode\r\n" +
                "\t\t                       FROM VisitMaster vmSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                "\t\t                       LEFT JOIN #oldToNew AS oldToNew\r\n" +
                "\t\t                       ON oldToNew.oldItemOfficeID = vmSource.OfficeID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                "\t\t                       AND oldToNew.sourceVisitID = vmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                "\t\t                       WHERE vmSource.OfficeID <> @receivingOfficeID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitFinal\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t\t\t                       ,vfSource.FaceToFaceTime\r\n" +
                "\t\t\t\t                       ,vfSource.CounselingTime\r\n" +
                "\t\t\t\t                       ,vfSource.ProviderCode\r\n" +
                "\t\t\t\t                       ,vfSource.ProviderModifiers\r\n" +
                "\t\t\t                       ,vfSource.UserCode\r\n" +
                "\t\t\t\t                       ,vfSource.UserModifiers\r\n" +
                "\t\t\t\t                       ,CASE WHEN oldToNew.newFeeScheduleID is not null THEN oldToNew.newFeeScheduleID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE NULL END AS FeeScheduleID --Don't send the fee schedule ID, that's office-specific\r\n" +
                "\t\t\t\t                       ,vfSource.Variance\r\n" +
                "\t\t\t\t                       ,vfSource.HistoryLevel\r\n" +
                "\t\t\t\t                       ,vfSource.ExamTypeID\r\n" +
                "\t\t\t\t                       ,vfSource.ExamLevel\r\n" +
                "\t\t\t\t                       ,vfSource.DecisionTypeID\r\n" +
                "\t\t\t\t                       ,vfSource.DecisionLevel\r\n" +
                "\t\t\t\t                       ,vfSource.DC\r\n" +
                "\t\t\t\t                       ,vfSource.PsychTime\r\n" +
                "\t\t\t\t                       ,vfSource.ProlongedTime\r\n" +
                "\t\t\t\t                       ,vfSource.isNeonatalTransport\r\n" +
                "\t\t\t\t                       ,vfSource.isHypothermic\r\n" +
                "\t\t\t\t                       ,vfSource.DaysHypothermic\r\n" +
                "\t\t\t\t                       ,vfSource.Area\r\n" +
                "\t\t\t\t                       ,vfSource.ProcedureTotal\r\n" +
                "\t\t\t\t                       ,vfSource.ProcedureAccurate\r\n" +
                "\t\t\t\t                       ,vfSource.DiagnosisTotal\r\n" +
                "\t\t\t\t                       ,vfSource.DiagnosisAccurate\r\n" +
                "\t\t\t\t                       ,vfSource.TimeBased\r\n" +
                "\t\t\t\t                       ,vfSource.HistoryTypeID\r\n" +
                "\t\t\t\t                       ,vfSource.MDMRequired\r\n" +
                "\t\t\t\t                       ,vfSource.PreferTime\r\n" +
                "\t\t\t\t                       ,vfSource.MultipleHPI\r\n" +
                "\t\t\t\t                       ,vfSource.ClinicalStaffTime\r\n" +
                "\t\t\t\t                       ,vfSource.ProlongedClinicalStaffTime\r\n" +
                "\t\t                       FROM VisitFinal AS vfSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = vfSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                "\t\t                       LEFT JOIN #oldToNew AS oldToNew\r\n" +
                "\t\t                       ON oldToNew.sourceVisitID = vfSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitCMSDecision\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t\t                       ,cmsSource.NumberOfDiagnosis\r\n" +
                "\t\t\t                       ,cmsSource.EstablishedImproved\r\n" +
                "\t\t\t                       ,cmsSource.EstablishedFailing\r\n" +
                "\t\t\t                       ,cmsSource.NewNoAdditionalWork\r\n" +
                "\t\t\t                       ,cmsSource.NewAdditionalWork\r\n" +
                "\t\t\t                       ,cmsSource.ReviewLabTests\r\n" +
                "\t\t\t                       ,cmsSource.ReviewRadiology\r\n" +
                "\t\t\t                       ,cmsSource.ReviewMedicine\r\n" +
                "\t\t\t                       ,cmsSource.DiscussTests\r\n" +
                "\t\t\t                       ,cmsSource.IndependentReview\r\n" +
                "\t\t\t                       ,cmsSource.DiscussOldRecords\r\n" +
                "\t\t\t                       ,cmsSource.ReviewOldRecords\r\n" +
                "\t\t\t                       ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE cmsSource.Risk END AS Risk \r\n" +
                "\t\t\t                       ,cmsSource.OptionLevel\r\n" +
                "\t\t\t                       ,cmsSource.DataLevel\r\n" +
                "\t\t\t                       ,cmsSource.RiskLevel\r\n" +
                "\t\t                       FROM VisitCMSDecision AS cmsSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = cmsSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                "\t\t                       LEFT JOIN #oldToNew as oldToNew\r\n" +
                "\t\t                       ON oldToNew.sourceVisitID = cmsSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitTrailBlazerDecision\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t\t                       ,vtbDecisionSource.ProblemsEvident\r\n" +
                "\t\t\t                       ,vtbDecisionSource.OpenProcedure\r\n" +
                "\t\t\t                       ,vtbDecisionSource.PhysicalTherapy\r\n" +
                "\t\t\t                       ,vtbDecisionSource.ClosedTreatment\r\n" +
                "\t\t\t                       ,vtbDecisionSource.IVFluids\r\n" +
                "\t\t\t                       ,vtbDecisionSource.ComplexInsulin\r\n" +
                "\t\t\t                       ,vtbDecisionSource.ConservativeMeasures\r\n" +
                "\t\t\t                       ,vtbDecisionSource.RadiationTherapy\r\n" +
                "\t\t\t                       ,vtbDecisionSource.JointInjection\r\n" +
                "\t\t\t                       ,vtbDecisionSource.PatientEducation\r\n" +
                "\t\t\t                       ,vtbDecisionSource.AdmitHospital\r\n" +
                "\t\t\t                       ,vtbDecisionSource.DiscussCaseManagement_Options\r\n" +
                "\t\t\t                       ,vtbDecisionSource.Other\r\n" +
                "\t\t\t                       ,vtbDecisionSource.LabProcedures\r\n" +
                "\t\t\t                       ,vtbDecisionSource.RadiologyProcedures\r\n" +
                "\t\t\t                       ,vtbDecisionSource.MedicalProcedures\r\n" +
                "\t\t\t                       ,vtbDecisionSource.IndependentVisualizations\r\n" +
                "\t\t\t                       ,vtbDecisionSource.DiscussTestResults\r\n" +
                "\t\t\t                       ,vtbDecisionSource.DiscussCaseDataReviewed\r\n" +
                "\t\t\t                       ,vtbDecisionSource.PhysiologicMonitoring\r\n" +
                "\t\t\t                       ,vtbDecisionSource.OrderNoSummary\r\n" +
                "\t\t\t                       ,vtbDecisionSource.OrderSummary\r\n" +
                "\t\t\t                       ,vtbDecisionSource.DecisionProblems\r\n" +
                "\t\t\t                       ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE vtbDecisionSource.DecisionRisk END AS DecisionRisk\r\n" +
                "\t\t                       FROM VisitTrailblazerDecision AS vtbDecisionSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = vtbDecisionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                "\t\t                       LEFT JOIN #oldToNew as oldToNew\r\n" +
                "\t\t                       ON oldToNew.sourceVisitID = vtbDecisionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitAMADecision\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t\t                       ,amaSource.SelfLimited\r\n" +
                "\t\t\t                       ,amaSource.StableChronic\r\n" +
                "\t\t\t                       ,amaSource.AcuteUncomplicated\r\n" +
                "\t\t\t                       ,amaSource.ChronicExacerbated\r\n" +
                "\t\t\t                       ,amaSource.UndiagnosedNew\r\n" +
                "\t\t\t                       ,amaSource.AcuteSystemic\r\n" +
                "\t\t\t                       ,amaSource.AcuteComplicated\r\n" +
                "\t\t\t                       ,amaSource.ChronicSevere\r\n" +
                "\t\t\t                       ,amaSource.AcuteThreat\r\n" +
                "\t\t\t                       ,amaSource.NoteReview\r\n" +
                "\t\t\t                       ,amaSource.TestReview\r\n" +
                "\t\t\t                       ,amaSource.TestOrder\r\n" +
                "\t\t\t                       ,amaSource.Historian\r\n" +
                "\t\t\t                       ,amaSource.Interpretation\r\n" +
                "\t\t\t                       ,amaSource.Discussion\r\n" +
                "\t\t\t                       ,CASE WHEN oldToNew.newRisk is not null THEN oldToNew.newRisk ELSE amaSource.Risk END AS Risk \r\n" +
                "\t\t\t                       ,amaSource.ProblemLevel\r\n" +
                "\t\t\t                       ,amaSource.DataLevel\r\n" +
                "\t\t\t                       ,amaSource.RiskLevel\r\n" +
                "\t\t                       FROM VisitAMADecision AS amaSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = amaSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                "\t\t                       LEFT JOIN #oldToNew as oldToNew\r\n" +
                "\t\t                       ON oldToNew.sourceVisitID = amaSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\r\n" +
                "\t                       INSERT INTO VisitNoteMacros \r\n" +
                "\t\t                       SELECT DISTINCT targetVisitID AS VisitID\r\n" +
                "\t\t                       ,NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS AS NoteMacroID \r\n" +
                "\t\t                       --,CASE WHEN NMChange.targetNoteMacroID is not null THEN NMChange.targetNoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS ELSE nmSource.NoteMacroID END AS NoteMacroID\r\n" +
                "\t\t                       FROM VisitNoteMacros AS nmSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = nmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                "\t\t                       INNER JOIN #oldToNewNoteMacros AS NMChange\r\n" +
                "\t\t                       ON NMChange.sourceVisitID = nmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                "\t\t                       AND NMChange.sourceNoteMacroID = nmSource.NoteMacroID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                "\t\t                       WHERE NMChange.targetNoteMacroID is not null --Shouldn't ever be null, but if it is, don't insert\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitProcedures\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t\t                       ,procSource.Provider\r\n" +
                "\t\t\t                       ,procSource.Ordinal\r\n" +
                "\t\t\t                       ,procSource.Code\r\n" +
                "\t\t\t                       ,procSource.Description\r\n" +
                "\t\t\t                       ,procSource.modifier\r\n" +
                "\t\t\t                       ,procSource.fee\r\n" +
                "\t\t\t                       ,procSource.RVU\r\n" +
                "\t\t\t                       ,procSource.Units\r\n" +
                "\t\t\t                       ,procSource.SingleProcedure\r\n" +
                "\t\t                       FROM VisitProcedures AS procSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = procSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitDiagnosis\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t\t                       ,diagSource.Provider\r\n" +
                "\t\t\t                       ,diagSource.Ordinal\r\n" +
                "\t\t\t                       ,diagSource.ProcedureCode\r\n" +
                "\t\t\t                       ,diagSource.DiagnosisCode\r\n" +
                "\t\t\t                       ,diagSource.DiagnosisDescription\r\n" +
                "\t\t\t                       ,diagSource.Version\r\n" +
                "\t\t\t                       ,diagSource.DiagnosisOrdinal\r\n" +
                "\t\t                       FROM VisitDiagnosis AS diagSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = diagSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitConsult\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t                       ,consultSource.QuestionNumber\r\n" +
                "\t\t                       ,consultSource.[Continue]\r\n" +
                "\t\t                       FROM VisitConsult AS consultSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = consultSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitExamElements\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t\t                       ,examSource.ExamTypeID\r\n" +
                "\t\t\t                       ,examSource.ExamElementID\r\n" +
                "\t\t                       FROM VisitExamElements AS examSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = examSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitHistory\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t\t                       ,historySource.HistoryItemID\r\n" +
                "\t\t\t                       ,historySource.historyElementValue\r\n" +
                "\t\t                       FROM VisitHistory AS historySource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = historySource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitHistoryLevels\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t\t                       ,historySource.HPILevel\r\n" +
                "\t\t\t                       ,historySource.ROSLevel\r\n" +
                "\t\t\t                       ,historySource.PFSHLevel\r\n" +
                "\t\t                       FROM VisitHistoryLevels AS historySource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = historySource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitHistoryUnobtainable\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t                       ,historySource.HistoryUnobtainableLevel\r\n" +
                "\t\t                       ,historySource.HistoryUnobtainableReason\r\n" +
                "\t\t                       FROM VisitHistoryUnobtainable AS historySource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = historySource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitIncidentTo\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t                       ,incidentToSource.QuestionNumber\r\n" +
                "\t\t                       ,incidentToSource.[Continue]\r\n" +
                "\t\t                       FROM VisitIncidentTo AS incidentToSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = incidentToSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitMedicalNecessity \r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t                       ,vmnSource.QuestionNumber\r\n" +
                "\t\t                       ,vmnSource.Selection\r\n" +
                "\t\t                       FROM VisitMedicalNecessity AS vmnSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = vmnSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitOtherQuestions\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID \r\n" +
                "\t\t                       ,questionSource.QuestionTypeID\r\n" +
                "\t\t                       ,questionSource.QuestionNumber\r\n" +
                "\t\t                       ,questionSource.[Continue]\r\n" +
                "\t\t                       FROM VisitOtherQuestions AS questionSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = questionSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitPreventiveSplitVisit\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t                       ,splitSource.QuestionNumber\r\n" +
                "\t\t                       ,splitSource.[Continue]\r\n" +
                "\t\t                       FROM VisitPreventiveSplitVisit AS splitSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = splitSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitTeachingPhysician\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t                       ,tpSource.QuestionNumber\r\n" +
                "\t\t                       ,tpSource.[Continue]\r\n" +
                "\t\t                       FROM VisitTeachingPhysician AS tpSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = tpSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       INSERT INTO VisitWelcomeToMedicare\r\n" +
                "\t\t                       SELECT targetVisitID AS VisitID\r\n" +
                "\t\t                       ,wtmSource.QuestionNumber\r\n" +
                "\t\t                       ,wtmSource.[Continue]\r\n" +
                "\t\t                       FROM VisitWelcomeToMedicare AS wtmSource\r\n" +
                "\t\t                       INNER JOIN #VisitIDs AS visitIDs\r\n" +
                "\t\t                       ON VisitIDs.sourceVisitID = wtmSource.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS;\r\n" +
                "\t\r\n" +
                "\t                       COMMIT TRANSACTION VisitSend;\r\n" +
                "\t\r\n" +
                "\t                       --Return the new IDs and the source visit ID\r\n" +
                "\t                       SELECT #VisitIDs.sourceVisitID AS SourceVisitID\r\n" +
                "\t\t\t                       , VisitMaster.VisitID AS TargetVisitID\r\n" +
                "\t\t\t                       , VisitMaster.VisitSecondaryID AS TargetSecondaryID\r\n" +
                "\t                       FROM VisitMaster\r\n" +
                "\t                       INNER JOIN #VisitIDs\r\n" +
                "\t                       ON #VisitIDs.targetVisitID = VisitMaster.VisitID COLLATE SQL_Latin1_General_CP1_CS_AS");

            // Passes the ordered list with 78, the build this method applies. The 0 and null
            // arguments are passed through unchanged. Commands must keep their order here, since
            // later ones depend on objects made by earlier ones.
            RunCommands(connection, 78, 0, commands, null);
        }
    }
}
