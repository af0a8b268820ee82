/*
 * Keeps the office audit log. Entries are built with the current office and user as XML, given a
 * SHA-256 checksum over their stored fields, and saved through a new efOffice context per call.
 * Visit logging can also store a generated report in AuditedXML with its own checksum. Reading
 * filters entries by office, visit, date, action, area and auditor, and keeps the last result of
 * GetAuditTrails so ValidateRows can recheck it. Save failures are not thrown; they are pushed
 * onto Exceptions and reported as false.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Transactions;
using System.Windows.Forms;
using System.Xml.Linq;

using Mibemex.DataAccess.Office.User;

namespace Mibemex.DataAccess.Office.Audit_Trail
{
    /// <summary>
    /// The audit service over the AuditTrail and AuditedXML tables of the office database: builds
    /// entries, signs and stores them, and reads them back for the audit log. OfficeServer.AuditTrail
    /// is only the stored row.
    /// </summary>
    public class AuditTrail
    {
        /// <summary>
        /// Management areas, numbered as LogArea.
        /// </summary>
        public enum TableNames
        {
            PATIENT = 2,
            ATTENDINGPROVIDER = 3,
            REQUESTINGPROVIDER = 4,
            RESIDENTS = 5,
            RISKELEMENTS = 6,
            FEESCHEDULE = 7,
            NOTEMACRO = 8,
            MODIFIER = 9,
            SPECIALTY = 10,
            PAYOR = 11,
        }

        /// <summary>
        /// A fresh context or connection is opened from it for each call below; none is kept
        /// between calls.
        /// </summary>
        private readonly clsOffice cls_Office;
        /// <summary>
        /// Replaced by each GetAuditTrails call and read only by ValidateRows; GetDeletedTrails
        /// does not touch it.
        /// </summary>
        private readonly List<AuditTrailData> lstLoaded = new List<AuditTrailData>();

        /// <summary>
        /// Errors met while saving; the callers drain them into the error log.
        /// </summary>
        public Stack<Exception> Exceptions { get; } = new Stack<Exception>();

        public AuditTrail()
        {
            cls_Office = new clsOffice();
        }

        #region Time stamps
        /// <summary>
        /// UTC time of the office server when fromServer is set, else of this machine.
        /// </summary>
        public static DateTime GetTimeStamp(bool fromServer = true)
        {
            // The server path opens its own connection and runs a query on every call.
            // CreateAuditTrailRow and the revision stamp in clsAttendingProviderData pass false
            // and use the local clock.
            if (fromServer)
            {
                using (SqlConnection conn = new clsOffice().GetSQLConnection())
                using (SqlCommand cmd = new SqlCommand("SELECT SYSUTCDATETIME()", conn))
                {
                    if (conn.State != System.Data.ConnectionState.Open)
                    {
                        conn.Open();
                    }
                    // SYSUTCDATETIME returns a datetime2, read here as a DateTime.
                    return (DateTime)cmd.ExecuteScalar();
                }
            }
            return DateTime.UtcNow;
        }

        public static string GetTimeStampString(bool fromServer = true)
        {
            // Keeps milliseconds to three places, on a 24-hour clock.
            return GetTimeStamp(fromServer).ToString("yyyy-MM-dd HH:mm:ss.fff");
        }
        #endregion

        #region Building entries
        /// <summary>
        /// A new entry for the current office (OfficeXML from the session's OfficeID and OfficeName).
        /// </summary>
        public static AuditTrailData CreateAuditTrailRow(string elementName, int actionID, int actionType, int areaID, XDocument primaryIDs)
        {
            // A null elementName is stored as "", and the time stamp comes from the local UTC
            // clock, not the server's.
            AuditTrailData row = new AuditTrailData
            {
                ElementName = elementName ?? "",
                ActionID = actionID,
                ActionType = actionType,
                AreaID = areaID,
                TimeStamp = GetTimeStamp(false),
            };
            // A null primaryIDs keeps whatever PrimaryIds the new row starts with.
            if (primaryIDs != null)
            {
                row.PrimaryIds = primaryIDs;
            }
            string officeID;
            // With no OfficeID in the session, or an empty one, OfficeXML stays as the row starts;
            // a missing OfficeName becomes "".
            if (MibemexVariables.TryGetData<string>("OfficeID", out officeID) && !string.IsNullOrEmpty(officeID))
            {
                string officeName;
                MibemexVariables.TryGetData<string>("OfficeName", out officeName);
                row.OfficeXML.Element("table").Add(new XElement("row", new XElement("OfficeID", officeID), new XElement("Name", officeName ?? "")));
            }
            return row;
        }

        public static void addAuditTrailRow(string elementName, int actionID, int actionType, List<AuditTrailData> rows, int areaID, XDocument primaryIDs)
        {
            rows.Add(CreateAuditTrailRow(elementName, actionID, actionType, areaID, primaryIDs));
        }

        /// <summary>
        /// user must not be null; its null fields become empty elements.
        /// </summary>
        public static XDocument MakeUserXML(iLoginUser user)
        {
            XDocument doc = XDocument.Parse("<table />");
            doc.Element("table").Add(new XElement("row",
                new XElement("UID", user.UserID ?? ""),
                new XElement("UserName", user.UserName ?? ""),
                new XElement("FirstName", user.FirstName ?? ""),
                new XElement("LastName", user.LastName ?? "")));
            return doc;
        }

        /// <summary>
        /// Entries saved without a user are signed by the Windows user running the program.
        /// </summary>
        private static XDocument MakeMachineUserXML()
        {
            // UID is empty, so a non-empty auditor in GetAuditTrails never matches these entries,
            // and an empty auditor skips that filter.
            XDocument doc = XDocument.Parse("<table />");
            doc.Element("table").Add(new XElement("row",
                new XElement("UID", ""),
                new XElement("UserName", Environment.UserName),
                new XElement("FirstName", ""),
                new XElement("LastName", Environment.UserName)));
            return doc;
        }

        /// <summary>
        /// Adds to doc one row per visit that uses the given item (a data object, or its ID), so the
        /// entry still names them once the item is changed or gone. For an office, the office itself.
        /// </summary>
        public void getAffectedIDs(object item, int areaID, ref XDocument doc)
        {
            // A null item adds nothing; otherwise doc gets a table element if it lacks one.
            if (item == null)
            {
                return;
            }
            if (doc.Element("table") == null)
            {
                doc.Add(new XElement("table"));
            }
            XElement table = doc.Element("table");
            // A string item has no OfficeID property, so the session's OfficeID is used for it.
            string officeID = GetMember(item, "OfficeID") ?? MibemexVariables.GetData<string>("OfficeID");

            // The office case is answered from item alone, without opening the database.
            if (areaID == (int)LogArea.Office)
            {
                table.Add(new XElement("row", new XElement("OfficeID", officeID), new XElement("Name", GetMember(item, "Name") ?? "")));
                return;
            }

            // A string item is taken as the ID itself. For any other object id is null here, and
            // each case below reads the named property instead.
            string id = item as string;
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity())
            {
                IQueryable<OfficeServer.VisitMaster> visits;
                switch (areaID)
                {
                    case (int)LogArea.Patient:
                        id = id ?? GetMember(item, "PatientID");
                        visits = ef_Office.VisitMaster.Where(v => v.PatientID == id);
                        break;
                    case (int)LogArea.AttendingProvider:
                        id = id ?? GetMember(item, "ProviderID");
                        // A provider counts whether it is the attending or the additional provider
                        // of the visit.
                        visits = ef_Office.VisitMaster.Where(v => v.AttendingProviderID == id || v.AdditionalProviderID == id);
                        break;
                    case (int)LogArea.RequestingProvider:
                        id = id ?? GetMember(item, "ProviderID");
                        visits = ef_Office.VisitMaster.Where(v => v.RequestingProviderID == id);
                        break;
                    case (int)LogArea.Resident:
                        id = id ?? GetMember(item, "ResidentID");
                        visits = ef_Office.VisitMaster.Where(v => v.ResidentID == id);
                        break;
                    case (int)LogArea.Payor:
                        id = id ?? GetMember(item, "PayorID");
                        visits = ef_Office.VisitMaster.Where(v => v.PayorID == id);
                        break;
                    case (int)LogArea.FeeSchedule:
                        id = id ?? GetMember(item, "FeeScheduleID");
                        // Visits without a VisitFinal are skipped.
                        visits = ef_Office.VisitMaster.Where(v => v.VisitFinal != null && v.VisitFinal.FeeScheduleID == id);
                        break;
                    case (int)LogArea.NoteMacro:
                        id = id ?? GetMember(item, "NoteMacroID");
                        visits = ef_Office.VisitMaster.Where(v => v.NoteMacros.Any(n => n.NoteMacroID == id));
                        break;
                    case (int)LogArea.Visit:
                        id = id ?? GetMember(item, "VisitID");
                        visits = ef_Office.VisitMaster.Where(v => v.VisitID == id);
                        break;
                    // Any other area returns with no rows added, though doc may already have
                    // gained an empty table.
                    default:
                        return;
                }
                // Only visits of officeID are kept, and ToList runs the query once before the
                // context closes. Each visit adds a row with visitID and SecondaryID, the same
                // shape LogVisit writes.
                foreach (var v in visits.Where(v => v.OfficeID == officeID).Select(v => new { v.VisitID, v.VisitSecondaryID }).ToList())
                {
                    table.Add(new XElement("row", new XElement("visitID", v.VisitID), new XElement("SecondaryID", v.VisitSecondaryID)));
                }
            }
        }

        private static string GetMember(object item, string name)
        {
            // Looks only for a public instance property. A missing property or a null value gives
            // null, and any other value is turned into text with ToString.
            var prop = item.GetType().GetProperty(name);
            return prop == null ? null : prop.GetValue(item)?.ToString();
        }
        #endregion

        #region Signatures
        /// <summary>
        /// SHA-256 of the bytes of stream from start up to end (exclusive); the position is put back.
        /// </summary>
        public static byte[] generateSignature(Stream stream, long start, long end)
        {
            // The stream must be seekable. The finally restores the position even when reading or
            // hashing throws.
            long position = stream.Position;
            try
            {
                stream.Position = start;
                using (SHA256 sha = SHA256.Create())
                {
                    // Reads in 81920-byte blocks: for start 0 and end 100000, one read of 81920
                    // and one of 18080. A read of 0 ends the loop early, so an end past the
                    // stream's length hashes only up to its end. An end at or before start hashes
                    // empty input.
                    byte[] buffer = new byte[81920];
                    long remaining = end - start;
                    while (remaining > 0)
                    {
                        int read = stream.Read(buffer, 0, (int)Math.Min(buffer.Length, remaining));
                        if (read <= 0)
                        {
                            break;
                        }
                        sha.TransformBlock(buffer, 0, read, null, 0);
                        remaining -= read;
                    }
                    // The empty final block completes the hash so Hash can be read.
                    sha.TransformFinalBlock(new byte[0], 0, 0);
                    return sha.Hash;
                }
            }
            finally
            {
                stream.Position = position;
            }
        }

        /// <summary>
        /// SHA-256 over every stored field of the entry but the checksum itself, the time stamp as
        /// its datetime column keeps it (to 1/300 s).
        /// </summary>
        public static byte[] generateSignature(AuditTrailData row)
        {
            // The field order, the '|' separators and every format here are part of each stored
            // checksum, so changing any of them makes older entries fail validation.
            StringBuilder sb = new StringBuilder();
            // SqlDateTime rounds the time stamp to 1/300 s as the datetime column stores it, so a
            // checksum made before saving still matches after reading back; .002 s becomes .003.
            sb.Append(row.LogMasterID).Append('|')
              .Append(row.AreaID).Append('|')
              .Append(row.ActionID).Append('|')
              .Append(row.ActionType).Append('|')
              .Append(row.ElementName).Append('|')
              .Append(new System.Data.SqlTypes.SqlDateTime(row.TimeStamp).Value.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append('|')
              .Append(Flat(row.AffectedIDs)).Append('|')
              .Append(Flat(row.UserXML)).Append('|')
              .Append(Flat(row.OfficeXML)).Append('|')
              .Append(Flat(row.PrimaryIds)).Append('|')
              .Append(row.AuditedXMLID).Append('|')
              .Append(row.ReasonID);
            using (SHA256 sha = SHA256.Create())
            {
                return sha.ComputeHash(Encoding.UTF8.GetBytes(sb.ToString()));
            }
        }

        private static string Flat(XDocument doc)
        {
            // Written without indentation, so whitespace in how a document was built does not
            // change the hash; a missing document contributes "".
            return doc == null ? "" : doc.ToString(SaveOptions.DisableFormatting);
        }

        public static bool ValidateSignature(AuditTrailData row)
        {
            // A row with no checksum fails; otherwise the stored bytes must equal a fresh hash
            // byte for byte.
            return row.CheckSum != null && row.CheckSum.SequenceEqual(generateSignature(row));
        }

        /// <summary>
        /// True when every entry read by the last GetAuditTrails still matches its checksum.
        /// </summary>
        public bool ValidateRows()
        {
            // With nothing loaded, All returns true.
            return lstLoaded.All(ValidateSignature);
        }
        #endregion

        #region Saving
        /// <summary>
        /// Signs and stores the entries. Without a user the Windows user signs them. Returns false
        /// and keeps the error in Exceptions when the save fails.
        /// </summary>
        public bool SaveUserAuditTrail(List<AuditTrailData> rows, bool hasUser)
        {
            try
            {
                // Everything, including getting the context, is inside the try, so any failure
                // comes back as false with the exception on Exceptions.
                using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity())
                {
                    foreach (AuditTrailData row in rows)
                    {
                        // With hasUser false, every row gets the Windows user; with hasUser true,
                        // only rows lacking a user row do.
                        if (!hasUser || row.UserXML == null || row.UserXML.Element("table")?.Element("row") == null)
                        {
                            row.UserXML = MakeMachineUserXML();
                        }
                        // The checksum is made after UserXML is final, so it covers the user
                        // actually stored.
                        row.CheckSum = generateSignature(row);
                        ef_Office.AuditTrail.Add(row.ToEntity());
                    }
                    // One SaveChanges stores all rows together, and when it fails none are stored.
                    // The rows in memory still keep their new UserXML and CheckSum.
                    ef_Office.SaveChanges();
                }
                return true;
            }
            catch (Exception ex)
            {
                Exceptions.Push(ex);
                return false;
            }
        }

        public bool DoSaveUserAuditTrailTransaction(List<AuditTrailData> rows, bool hasUser)
        {
            // The scope's options come from the session value "TransactionOptions", and the scope
            // joins an ambient transaction if one exists.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
            {
                // SaveUserAuditTrail reports failure as false instead of throwing, so leaving
                // without Complete rolls the scope back.
                if (SaveUserAuditTrail(rows, hasUser))
                {
                    scope.Complete();
                    return true;
                }
            }
            return false;
        }

        private string SaveDocument(byte[] document)
        {
            // Each document gets a new GUID as its key, which is returned for the entry's
            // AuditedXMLID.
            string id = Guid.NewGuid().ToString();
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity())
            {
                // The checksum covers the whole byte array through the stream overload. Errors
                // here are not caught and reach the caller.
                ef_Office.AuditedXML.Add(new OfficeServer.AuditedXML
                {
                    AuditedXMLID = id,
                    Document = document,
                    checksum = generateSignature(new MemoryStream(document), 0, document.Length),
                    Columns = "<table />",
                });
                ef_Office.SaveChanges();
            }
            return id;
        }

        private bool SaveEntry(string elementName, int actionID, int actionType, int areaID, XDocument primaryIDs, XDocument affectedIDs, iLoginUser user, string auditedXMLID = null)
        {
            // Shared by the logging jobs: one entry, saved alone, with hasUser true exactly when a
            // user is given.
            AuditTrailData row = CreateAuditTrailRow(elementName, actionID, actionType, areaID, primaryIDs);
            if (affectedIDs != null)
            {
                row.AffectedIDs = affectedIDs;
            }
            row.AuditedXMLID = auditedXMLID;
            if (user != null)
            {
                row.UserXML = MakeUserXML(user);
            }
            return SaveUserAuditTrail(new List<AuditTrailData> { row }, user != null);
        }

        private static XDocument PrimaryIdsFor(string uid, string officeID, string displayedName)
        {
            // Builds PrimaryIds, then table, then row, holding UID, OfficeID and displayedName,
            // with nulls stored as "".
            XDocument ids = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            ids.Element("PrimaryIds").Element("table").Add(new XElement("row",
                new XElement("UID", uid ?? ""),
                new XElement("OfficeID", officeID ?? ""),
                new XElement("displayedName", displayedName ?? "")));
            return ids;
        }
        #endregion

        #region Logging jobs
        public bool LogCreateReport(string reportName, int reportType, iLoginUser user)
        {
            // The report type number is stored as the UID, and the session's OfficeID as the
            // office.
            return SaveEntry(reportName, (int)LogAction.Created, (int)LogActionType.Viewed, (int)LogArea.Report,
                PrimaryIdsFor(reportType.ToString(), MibemexVariables.GetData<string>("OfficeID"), reportName), null, user);
        }

        public static bool LogDocument(Document.clsDocumentsData document, iLoginUser user)
        {
            // Runs on a new instance, so a failure reaches the caller only as the false return.
            return new AuditTrail().SaveEntry(document.DocumentName, (int)LogAction.Edited, (int)LogActionType.Edited, (int)LogArea.Document,
                PrimaryIdsFor(document.DocumentID, document.OfficeID, document.DocumentName), null, user);
        }

        /// <summary>
        /// Logs a visit action with the visit's Encounter Detail report (from generateReport, the
        /// action as its reason) kept as the audited document.
        /// </summary>
        private bool LogVisit(VisitMaster.clsVisitMasterData visit, LogAction action, Func<object, string, iLoginUser, string, byte[]> generateReport, Form form, iLoginUser user)
        {
            // Without generateReport, or when it returns null, the entry has no document.
            string auditedXMLID = null;
            if (generateReport != null)
            {
                // The summary covers only this visit, in its own office, from its own date to the
                // same date.
                VisitSummaries.VisitSummaryObject visitReport = new VisitSummaries.VisitSummaryObject
                {
                    visits = new VisitSummaries.VisitSummaries().GetVisitSummaries(new[] { visit.OfficeID }, passedVisit: visit).Rows.Cast<System.Data.DataRow>().ToList(),
                    offices = new List<Office.clsOfficesData> { visit.Office },
                    fromDate = visit.VisitDate,
                    toDate = visit.VisitDate,
                    blnUserOtherServices = DataConversion.ToBoolean(new MibemexConfiguration().GetValue("UseOtherService", false, false)),
                    blnDisplayPageNumbers = true
                };
                // generateReport receives the summary, the report name, the user and the action's
                // name as its reason. The report is stored before the entry.
                byte[] report = generateReport(visitReport, "Encounter Detail Report", user, action.ToString());
                if (report != null)
                {
                    auditedXMLID = SaveDocument(report);
                }
            }
            // Lists the visit in AffectedIDs in the row shape getAffectedIDs uses for visits.
            XDocument affected = XDocument.Parse("<table />");
            affected.Element("table").Add(new XElement("row", new XElement("visitID", visit.VisitID), new XElement("SecondaryID", visit.VisitSecondaryID)));
            return SaveEntry("Visit", (int)action, (int)LogActionType.Edited, (int)LogArea.Visit,
                PrimaryIdsFor(visit.VisitID, visit.OfficeID, visit.VisitSecondaryID.ToString()), affected, user, auditedXMLID);
        }

        /// <summary>
        /// This method and the four below differ only in the LogAction they pass.
        /// </summary>
        public bool LogVisitMovedToDeleted(VisitMaster.clsVisitMasterData visit, Func<object, string, iLoginUser, string, byte[]> generateReport, Form form, iLoginUser user)
        {
            return LogVisit(visit, LogAction.MoveDeleted, generateReport, form, user);
        }

        public bool LogVisitPermanentDelete(VisitMaster.clsVisitMasterData visit, Func<object, string, iLoginUser, string, byte[]> generateReport, Form form, iLoginUser user)
        {
            return LogVisit(visit, LogAction.Deleted, generateReport, form, user);
        }

        public bool LogVisitUnDeleted(VisitMaster.clsVisitMasterData visit, Func<object, string, iLoginUser, string, byte[]> generateReport, Form form, iLoginUser user)
        {
            return LogVisit(visit, LogAction.RestoreDeleted, generateReport, form, user);
        }

        public bool LogVisitArchived(VisitMaster.clsVisitMasterData visit, Func<object, string, iLoginUser, string, byte[]> generateReport, Form form, iLoginUser user)
        {
            return LogVisit(visit, LogAction.Archived, generateReport, form, user);
        }

        public bool LogVisitUnArchived(VisitMaster.clsVisitMasterData visit, Func<object, string, iLoginUser, string, byte[]> generateReport, Form form, iLoginUser user)
        {
            return LogVisit(visit, LogAction.RestoreArchived, generateReport, form, user);
        }
        #endregion

        #region Reading
        /// <summary>
        /// Entries of the given offices (or, with visitIDs, of those visits) between beginDate and
        /// endDate; an empty auditor or -1 for action/area leaves that filter out.
        /// </summary>
        public List<AuditTrailData> GetAuditTrails(List<string> officeIDs, string auditor, int action, int area, DateTime beginDate, DateTime endDate, List<string> visitIDs)
        {
            // A non-null visitIDs replaces both the date range and the office filter, and an empty
            // visitIDs list matches nothing. A null or empty officeIDs means all offices.
            List<AuditTrailData> result;
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity())
            {
                IQueryable<OfficeServer.AuditTrail> qry = ef_Office.AuditTrail.Include("AuditTrailReason");
                if (visitIDs != null)
                {
                    // logIDs stays a query, so it runs as a subquery inside the one SQL statement
                    // instead of as a separate load.
                    var logIDs = ef_Office.vwAuditLogMasterCrossVisit.Where(o => visitIDs.Contains(o.VisitID)).Select(o => o.LogMasterID);
                    qry = qry.Where(o => logIDs.Contains(o.LogMasterID));
                }
                else
                {
                    // Both ends of the date range are included.
                    qry = qry.Where(o => o.timestamp >= beginDate && o.timestamp <= endDate);
                    if (officeIDs != null && officeIDs.Any())
                    {
                        var logIDs = ef_Office.vwAuditLogMasterCrossOffice.Where(o => officeIDs.Contains(o.OfficeID)).Select(o => o.LogMasterID);
                        qry = qry.Where(o => logIDs.Contains(o.LogMasterID));
                    }
                }
                if (action != -1)
                {
                    qry = qry.Where(o => o.ActionID == action);
                }
                if (area != -1)
                {
                    qry = qry.Where(o => o.AreaID == area);
                }
                // Sorted oldest first. ToList loads the rows so the conversion to AuditTrailData
                // runs in memory.
                result = qry.OrderBy(o => o.timestamp).ToList().Select(o => (AuditTrailData)o).ToList();
            }
            // The auditor is matched in memory against the UID in each entry's UserXML.
            if (!string.IsNullOrEmpty(auditor))
            {
                result = result.Where(o => o.UserXML.Element("table")?.Element("row")?.Element("UID")?.Value == auditor).ToList();
            }
            // Only this method refreshes the rows that ValidateRows checks.
            lstLoaded.Clear();
            lstLoaded.AddRange(result);
            return result;
        }

        /// <summary>
        /// Entries that were deleted from the audit trail (stored procedure getDeletedTrails), with
        /// the same filters as GetAuditTrails.
        /// </summary>
        public List<AuditTrailData> GetDeletedTrails(List<string> officeIDs, string auditor, int action, int area, DateTime beginDate, DateTime endDate, List<string> visitIDs)
        {
            List<AuditTrailData> result;
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity())
            {
                // The {0} to {3} markers become SQL parameters. officeIDs is sent as one
                // comma-joined string ("" for null), and visitIDs as a comma-joined string, or
                // DBNull when null.
                result = ef_Office.Database.SqlQuery<OfficeServer.AuditTrail>(
                    "getDeletedTrails @officeIDs={0}, @beginDate={1}, @endDate={2}, @visitIDs={3}",
                    string.Join(",", officeIDs ?? new List<string>()), beginDate, endDate,
                    visitIDs == null ? (object)DBNull.Value : string.Join(",", visitIDs))
                    .ToList().Select(o => (AuditTrailData)o).ToList();
            }
            // Unlike GetAuditTrails, action, area and auditor are applied in memory after the
            // procedure returns.
            if (action != -1)
            {
                result = result.Where(o => o.ActionID == action).ToList();
            }
            if (area != -1)
            {
                result = result.Where(o => o.AreaID == area).ToList();
            }
            if (!string.IsNullOrEmpty(auditor))
            {
                result = result.Where(o => o.UserXML.Element("table")?.Element("row")?.Element("UID")?.Value == auditor).ToList();
            }
            // Marked as deleted for the caller; these rows are not kept for ValidateRows.
            result.ForEach(o => o.Deleted = true);
            return result;
        }

        public List<AuditTrailData> getDeletedOffices()
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity())
            {
                // Rows come from the context's getDeletedOffices function import and are converted
                // one by one.
                return ef_Office.getDeletedOffices().Select(o => (AuditTrailData)o).ToList();
            }
        }

        /// <summary>
        /// The document kept with an entry, or null when there is none.
        /// </summary>
        public byte[] GetDocument(string auditedXMLID)
        {
            using (OfficeServer.efOffice ef_Office = cls_Office.GetEntity())
            {
                // Only the Document column is read; the result is null when no entry has this ID.
                return ef_Office.AuditedXML.Where(o => o.AuditedXMLID == auditedXMLID).Select(o => o.Document).FirstOrDefault();
            }
        }
        #endregion
    }
}
