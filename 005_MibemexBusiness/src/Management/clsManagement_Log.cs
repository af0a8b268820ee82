using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog.DialogInfo;

namespace Mibemex.Business.Management
{
    public partial class clsManagement
    {
        #region Management Log

        /// <summary>
        /// Names of the members that hold an item's ID, in the order they are tried.
        /// </summary>
        private static readonly string[] LogIDMembers = { "PatientID", "ProviderID", "ResidentID", "RiskElementID", "FeeScheduleID", "FeescheduleID", "NoteMacroID", "SpecialtyID", "PayorID", "Modifier" };
        /// <summary>
        /// Names of the members that hold an item's shown name, tried when it has no first and last
        /// name.
        /// </summary>
        private static readonly string[] LogNameMembers = { "FeeScheduleName", "MacroName", "Specialty", "PayorName", "Payor", "RiskDescription", "Description", "Name" };

        /// <summary>
        /// Gathers one item of a management change for the next SaveMangementLog: the item (a data
        /// object or its ID) goes into the primary IDs, and the rows of affected (the visits that
        /// use it) into the affected IDs.
        /// </summary>
        public static void LogManagement(object item, string area, XDocument affected = null)
        {
            if (primaryIDs == null)
            {
                primaryIDs = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            }
            if (item != null)
            {
                string uid = item as string ?? GetLogMember(item, LogIDMembers);
                string displayedName;
                string firstName = GetLogMember(item, "FirstName");
                string lastName = GetLogMember(item, "LastName");
                if (firstName != null || lastName != null)
                    displayedName = (lastName ?? "") + ", " + (firstName ?? "");
                else
                    displayedName = item is string ? (string)item : GetLogMember(item, LogNameMembers);
                primaryIDs.Element("PrimaryIds").Element("table").Add(new XElement("row",
                    new XElement("UID", uid ?? ""),
                    new XElement("OfficeID", GetLogMember(item, "OfficeID") ?? MibemexVariables.GetData<string>("OfficeID") ?? ""),
                    new XElement("displayedName", displayedName ?? "")));
            }
            if (affected != null && affected.Root != null)
            {
                if (affectedIDs == null)
                {
                    affectedIDs = XDocument.Parse("<table />");
                }
                affectedIDs.Root.Add(affected.Root.Elements());
            }
        }

        /// <summary>
        /// Writes the audit entry of one save: SaveState is the action ("Edited", "Created",
        /// "Deleted", "Imported", "Exported", "Sent To", "Received From", "Merged From"), RecordType
        /// the area ("Patient", "Attending Provider", ...), officeID the other office of a send or
        /// copy. The gathered IDs and changes are cleared afterwards unless keepLog is set.
        /// </summary>
        public static void SaveMangementLog(iLoginUser user, string SaveState, string RecordType, string officeID = null, bool keepLog = false)
        {
            AuditTrailData row = MakeManagementLogRow(user, SaveState, RecordType, officeID);
            AuditTrail auditTrail = new AuditTrail();
            if (!auditTrail.SaveUserAuditTrail(new List<AuditTrailData> { row }, user != null))
            {
                foreach (Exception ex in auditTrail.Exceptions)
                {
                    Dialog.frmError.logException(ex);
                }
            }
            if (!keepLog)
            {
                ClearManagementLog();
                lstChanges = null;
            }
        }

        /// <summary>
        /// The audit entry SaveMangementLog writes, from the items gathered by LogManagement and
        /// the changes getChanges listed.
        /// </summary>
        public static AuditTrailData MakeManagementLogRow(iLoginUser user, string SaveState, string RecordType, string officeID)
        {
            LogAction action;
            switch (SaveState)
            {
                case "Sent To": action = LogAction.Sent; break;
                case "Received From": action = LogAction.Received; break;
                case "Merged From": action = LogAction.Merged; break;
                default: action = (LogAction)Enum.Parse(typeof(LogAction), SaveState); break;
            }
            LogArea area = (LogArea)Enum.Parse(typeof(LogArea), RecordType.Replace(" ", ""));
            LogActionType actionType = action == LogAction.Merged ? LogActionType.Merged : LogActionType.Edited;

            AuditTrailData row = AuditTrail.CreateAuditTrailRow(RecordType, (int)action, (int)actionType, (int)area, primaryIDs ?? XDocument.Parse("<PrimaryIds><table /></PrimaryIds>"));
            if (affectedIDs != null)
            {
                row.AffectedIDs = new XDocument(affectedIDs);
            }
            if (user != null)
            {
                row.UserXML = AuditTrail.MakeUserXML(user);
            }
            if (officeID != null)
            {
                if (row.OfficeXML.Element("table") == null)
                {
                    row.OfficeXML.Add(new XElement("table"));
                }
                row.OfficeXML.Element("table").Add(new XElement("row", new XElement("OfficeID", officeID), new XElement("Name", SaveState)));
            }
            if (action == LogAction.Edited && lstChanges != null && lstChanges.Count > 0)
            {
                row.Columns = new XDocument(new XElement("table", lstChanges.Select(c => new XElement("row", new XElement("Change", c)))));
            }
            return row;
        }

        private static string GetLogMember(object item, params string[] names)
        {
            foreach (string name in names)
            {
                PropertyInfo prop = item.GetType().GetProperty(name);
                if (prop != null && prop.GetIndexParameters().Length == 0)
                {
                    object value = prop.GetValue(item);
                    if (value != null)
                        return value.ToString();
                }
            }
            return null;
        }
        #endregion

        #region Export
        /// <summary>
        /// Asks for a file and writes the visible columns of the grid's rows to it as CSV (the
        /// column headers first), then logs the export of the rows' items.
        /// </summary>
        public void ExportToCSV(string title, DataGridView grid)
        {
            var sfd = new SaveFileDialog();
            sfd.Title = "Export " + title;
            sfd.Filter = "Spreadsheet (*.csv)|*.csv";
            sfd.FileName = title;
            sfd.RestoreDirectory = true;

            if (sfd.ShowDialog(this.parentForm) == DialogResult.OK && sfd.FileName != "")
            {
                cls_LoadingImage.ShowWorkingImage();
                try
                {
                    WriteGridToCSV(grid, sfd.FileName);

                    // "Patients", "Modifiers" ... name the area in the singular.
                    string area = title.EndsWith("s") ? title.Substring(0, title.Length - 1) : title;
                    if (grid.Columns.Contains("Data"))
                    {
                        foreach (DataGridViewRow row in grid.Rows)
                        {
                            LogManagement(row.Cells["Data"].Value, area);
                        }
                    }
                    SaveMangementLog(this.SelectedUser, "Exported", area);

                    var dlg_Done = new Dialog.frmError(new DialogInfo() { DlgButtons = DialogButtons.OK, DlgTitle = "Exporting " + title + " Completed.", DlgReason = "Exporting " + title + " Completed.", DlgMessage = "", DlgType = DialogType.Information });
                    cls_LoadingImage.CloseWorkingImage();
                    dlg_Done.ShowDialog(parentForm);
                }
                catch (IOException ex)
                {
                    cls_LoadingImage.CloseWorkingImage();
                    var dlg_Error = new Dialog.frmError(new DialogInfo() { DlgButtons = DialogButtons.OK, DlgTitle = "Exporting " + title, DlgReason = "The file could not be written.", DlgMessage = "Please check that the file is not open in another program.", DlgType = DialogType.Error });
                    dlg_Error.e = ex;
                    dlg_Error.ShowDialog(parentForm);
                }
            }
        }

        /// <summary>
        /// Writes the grid's visible columns as CSV; a field holding a quote, comma or line break is
        /// quoted, with its quotes doubled.
        /// </summary>
        public static void WriteGridToCSV(DataGridView grid, string fileName)
        {
            List<DataGridViewColumn> columns = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            using (StreamWriter sw = new StreamWriter(fileName))
            {
                sw.WriteLine(string.Join(",", columns.Select(c => CSVField(c.HeaderText))));
                foreach (DataGridViewRow row in grid.Rows)
                {
                    if (row.IsNewRow)
                        continue;
                    sw.WriteLine(string.Join(",", columns.Select(c => CSVField(Convert.ToString(row.Cells[c.Index].Value)))));
                }
            }
        }

        private static string CSVField(string value)
        {
            value = value ?? "";
            if (value.Contains("\"") || value.Contains(",") || value.Contains("\r") || value.Contains("\n"))
            {
                return "\"" + value.Replace("\"", "\"\"") + "\"";
            }
            return value;
        }
        #endregion
    }
}
