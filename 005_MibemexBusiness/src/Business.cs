using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Dialog;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User_Security;
using Mibemex.DataAccess.Office.UserOffices;
using Mibemex.DataAccess.Provided.ServiceTypes;

namespace Mibemex.Business
{
    /// <summary>
    /// The business half of the office merge: the owner form, the working copy of the export
    /// file, settings, and the helpers SyncOfficeToServer calls.
    /// </summary>
    public partial class clsBusiness
    {
        private Form frmParent;
        private string importFile;
        private MibemexConfiguration config;
        /// <summary>
        /// Users left off the server in a conflict; their own work (audit prep, visits) is skipped.
        /// </summary>
        private List<string> usersToExclude;

        public clsBusiness(Form _Parent)
        {
            frmParent = _Parent;
            config = new MibemexConfiguration();
        }

        /// <summary>
        /// Which copy of a record that differs wins: true when the source (export) is the newer
        /// edit, false when the target (server) is, null when both were edited since they parted
        /// (a conflict the user resolves). A missing date counts as the earliest.
        /// </summary>
        private bool? UseSource(int sourceRevision, DateTime? sourceRevisionDate, int targetRevision, DateTime? targetRevisionDate)
        {
            DateTime sourceDate = sourceRevisionDate ?? DateTime.MinValue;
            DateTime targetDate = targetRevisionDate ?? DateTime.MinValue;

            if (sourceRevision > targetRevision && sourceDate >= targetDate)
                return true;
            if (sourceRevision < targetRevision && sourceDate <= targetDate)
                return false;
            return null;
        }

        /// <summary>
        /// Logs one merged record in the audit trail: area is the LogArea name with spaces ("Fee
        /// Schedule"), the visits the record touches are listed as affected.
        /// </summary>
        private void AddToAuditLog(object item, string area)
        {
            LogArea logArea = (LogArea)Enum.Parse(typeof(LogArea), area.Replace(" ", ""));
            string[] idNames = { "PatientID", "ProviderID", "ResidentID", "ModifierID", "NoteMacroID", "PayorID", "RiskElementID", "SpecialtyID", "FeeScheduleID", "DocumentID", "UserID", "VisitID", "OfficeID" };
            string id = idNames.Select(n => item.GetType().GetProperty(n)?.GetValue(item)?.ToString()).FirstOrDefault(v => v != null) ?? "";
            string officeID = item.GetType().GetProperty("OfficeID")?.GetValue(item)?.ToString() ?? MibemexVariables.GetData<string>("OfficeID");

            XDocument primaryIDs = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            primaryIDs.Element("PrimaryIds").Element("table").Add(new XElement("row",
                new XElement("UID", id),
                new XElement("OfficeID", officeID ?? ""),
                new XElement("displayedName", area)));

            AuditTrail auditTrail = new AuditTrail();
            AuditTrailData row = AuditTrail.CreateAuditTrailRow(area, (int)LogAction.Merged, (int)LogActionType.Merged, (int)logArea, primaryIDs);
            XDocument affected = XDocument.Parse("<table />");
            auditTrail.getAffectedIDs(item, (int)logArea, ref affected);
            row.AffectedIDs = affected;

            if (!auditTrail.SaveUserAuditTrail(new List<AuditTrailData> { row }, false))
            {
                while (auditTrail.Exceptions.Count > 0)
                    frmError.logException(auditTrail.Exceptions.Pop());
            }
        }

        /// <summary>
        /// Writes the collected fee schedules (dt) and their fees (dt2) to the server in bulk, then
        /// empties both tables for the next batch. Columns are matched by name.
        /// </summary>
        private void BulkInsertFeeSchedules(SqlConnection cn, DataTable dt, DataTable dt2)
        {
            if (cn.State != ConnectionState.Open)
                cn.Open();

            foreach (var pair in new[] { Tuple.Create("FeeSchedules", dt), Tuple.Create("FeeScheduleData", dt2) })
            {
                using (SqlBulkCopy bulk = new SqlBulkCopy(cn) { DestinationTableName = pair.Item1 })
                {
                    foreach (DataColumn column in pair.Item2.Columns)
                        bulk.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                    bulk.WriteToServer(pair.Item2);
                }
            }

            dt.Clear();
            dt2.Clear();
        }

        /// <summary>
        /// The user's offices on the server, with the merged office added when the user lacks it.
        /// </summary>
        private List<clsUserOfficesData> GetUserOffices(string userID, clsOfficesData office)
        {
            List<clsUserOfficesData> offices = new UserOffices().GetUserOffices(userID) ?? new List<clsUserOfficesData>();
            if (!offices.Any(o => o.OfficeID == office.OfficeID))
            {
                clsUserOfficesData userOffice = clsUserOfficesData.CopyProperties(office, null);
                userOffice.UserID = userID;
                userOffice.OfficeID = office.OfficeID;
                userOffice.Visible = true;
                offices.Add(userOffice);
            }
            return offices;
        }

        /// <summary>
        /// The security level the user already has on the server, which an update from the export
        /// keeps; null when the user is not on the server.
        /// </summary>
        private clsUserSecurityData GetUserSecurityLevelFromServer(string userID)
        {
            using (OfficeServer.efOffice db = new clsOffice().GetEntity())
            {
                OfficeServer.UserSecurityLevels level = db.Users.Where(o => o.UserID == userID).Select(o => o.UserSecurityLevels).FirstOrDefault();
                return level == null ? null : (clsUserSecurityData)level;
            }
        }

        /// <summary>
        /// The service type's name with its parents' in front, as of the visit date, e.g.
        /// "Office or Other Outpatient - Established Patient".
        /// </summary>
        private string GetFullServiceTypeName(int? serviceTypeID, DateTime? visitDate)
        {
            DateTime date = visitDate ?? DateTime.Now;
            List<clsServiceTypesData> serviceTypes = new ServiceTypes().GetServiceTypes().Where(o => o.BeginDate <= date && o.EndDate >= date).ToList();

            List<string> names = new List<string>();
            clsServiceTypesData serviceType = serviceTypes.FirstOrDefault(o => o.ServiceTypeID == serviceTypeID);
            while (serviceType != null && names.Count < 10)
            {
                names.Insert(0, serviceType.ServiceType);
                serviceType = serviceTypes.FirstOrDefault(o => o.ServiceTypeID == serviceType.ParentID);
            }
            return string.Join(" - ", names);
        }
    }
}
