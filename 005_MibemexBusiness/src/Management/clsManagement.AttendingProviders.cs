/*
 * Loads and saves the current office's attending providers through form controls looked up by name
 * in ht_Controls. LoadAttendingProviders fills three lookup combo boxes and a provider grid from
 * the data-access classes, and it must run before either save method. The save methods rely on the
 * blank first entry it inserts and on the object types bound to each combo. SaveAttendingProvider
 * turns the edit fields into one clsAttendingProviderData and then inserts or updates it.
 * SaveAttendingProviders applies the same fields to every selected grid row with a single SQL
 * UPDATE, then writes audit entries for rows whose loaded values differ. All three methods share
 * the audit fields lstChanges, primaryIDs and affectedIDs, and they report failures with a modal
 * frmError over parentForm.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

using Mibemex.DataAccess.Provided.ExamTypes;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.SQLTypes;
using System.Data;
using Mibemex.DataAccess.Office;
using System.Data.SqlClient;

namespace Mibemex.Business.Management
{
    public partial class clsManagement
    {
        #region User Management User

        /// <summary>
        /// Saves the provider whose ID is typed in the ID text box for the current office, with
        /// oldAP as the caller's pre-edit copy used for the change diff. It returns the saved
        /// object, or null after an error or when an existing provider is saved without oldAP.
        /// </summary>
        public clsAttendingProviderData SaveAttendingProvider(clsAttendingProviderData oldAP)
        {
            try
            {
                Boolean isNewAP = false;
                // The typed ID is the lookup key, so entering the ID of a provider that already
                // exists edits that record instead of creating a duplicate.
                string sAttendingProviderID = ((TextBox)ht_Controls["txtAttendingProviderID"]).Text;

                AttendingProvider attendingProvider = new AttendingProvider();
                clsAttendingProviderData ap = attendingProvider.GetAttendingProvider(MibemexVariables.GetData<string>("OfficeID"), sAttendingProviderID);
                // No match means a new provider: it gets a fresh master ID (a GUID in "N" format,
                // 32 hex digits with no hyphens) and starts at revision 1.
                if (ap == null)
                {
                    isNewAP = true;
                    ap = new clsAttendingProviderData();

                    (ap as clsAttendingProviderData).ProviderMasterID = Guid.NewGuid().ToString("N");
                    (ap as clsAttendingProviderData).ProviderID = sAttendingProviderID;
                    (ap as clsAttendingProviderData).OfficeID = MibemexVariables.GetData<string>("OfficeID");
                    (ap as clsAttendingProviderData).RevisionDate = AuditTrail.GetTimeStamp(false);
                    (ap as clsAttendingProviderData).Revision = 1;
                }

                (ap as clsAttendingProviderData).FirstName = ((TextBox)ht_Controls["txtAttendingProviderFirstName"]).Text;
                (ap as clsAttendingProviderData).LastName = ((TextBox)ht_Controls["txtAttendingProviderLastName"]).Text;
                ComboBox cboSpecialty = (ComboBox)ht_Controls["cboAttendingProviderSpecialty"];
                // Yields null when nothing is selected or when the selected specialty has a null
                // OfficeID, such as a placeholder whose OfficeID was never assigned; either way
                // SpecialtyID is stored as null.
                clsSpecialtiesData specialty = cboSpecialty.SelectedItem == null ? null : cboSpecialty.SelectedItem as clsSpecialtiesData != null && (cboSpecialty.SelectedItem as clsSpecialtiesData).OfficeID == null ? null : (clsSpecialtiesData)cboSpecialty.SelectedItem;
                (ap as clsAttendingProviderData).SpecialtyID = specialty == null ? null : specialty.SpecialtyID;
                ComboBox cboDefaultExam = (ComboBox)ht_Controls["cboAttendingProviderDefaultExam"];
                // With no selection ExamTypeID is stored as -1. The blank first option that
                // LoadAttendingProviders adds also has ID -1, so both cases mean no default exam.
                clsExamTypesData defaultExamType = null;
                if (cboDefaultExam.SelectedItem != null)
                {
                    defaultExamType = (clsExamTypesData)cboDefaultExam.SelectedItem;
                }

                (ap as clsAttendingProviderData).ExamTypeID = defaultExamType == null ? -1 : defaultExamType.ExamTypeID;
                ComboBox cboDefaultFeeSchedule = (ComboBox)ht_Controls["cboAttendingProviderDefaultFeeSchedule"];
                // Same filtering as the specialty combo: no selection, or an entry with a null
                // OfficeID, stores a null FeeScheduleID.
                clsFeeScheduleWithoutXMLData defaultFeeSchedule = cboDefaultFeeSchedule.SelectedItem == null ? null : cboDefaultFeeSchedule.SelectedItem as clsFeeScheduleWithoutXMLData != null && (cboDefaultFeeSchedule.SelectedItem as clsFeeScheduleWithoutXMLData).OfficeID == null ? null : (clsFeeScheduleWithoutXMLData)cboDefaultFeeSchedule.SelectedItem;
                (ap as clsAttendingProviderData).FeeScheduleID = defaultFeeSchedule == null ? null : defaultFeeSchedule.FeeScheduleID;
                (ap as clsAttendingProviderData).PhysicianAssistant = ((CheckBox)ht_Controls["cbxAttendingProviderPhysicianAssistant"]).Checked;
                (ap as clsAttendingProviderData).Archive = ((CheckBox)ht_Controls["cbxArchiveAttendingProvider"]).Checked;

                // DateTime.MinValue marks a reaudit date that was never set, so only those records
                // get today's date; an existing date is kept.
                if ((ap as clsAttendingProviderData).ReauditDate == DateTime.MinValue)
                {
                    (ap as clsAttendingProviderData).ReauditDate = DateTime.Today;
                }

                // Takes the edit path only when the provider already existed and the caller
                // supplied the prior snapshot to diff against.
                if (isNewAP == false && oldAP != null)
                {
                    AuditTrail auditTrail = new AuditTrail();
                    XDocument auditXML = XDocument.Parse("<table />");
                    // Builds the audit XML from the updated object. getChanges below uses the same
                    // value 3, so keep the two calls in step.
                    auditTrail.getAffectedIDs(ap, 3, ref auditXML);
                    LogManagement(ap as clsAttendingProviderData, "Attending Provider", auditXML);

                    //Audit Stuff
                    getChanges(oldAP, ap as clsAttendingProviderData, 3, ht_Controls);

                    // The update runs after the audit entries are prepared. If it throws, the
                    // catch clears primaryIDs and affectedIDs so they don't carry into the next
                    // save.
                    attendingProvider.UpdateAttendingProvider(ap as clsAttendingProviderData);

                    // Records an "Edited" management log entry for SelectedUser once the update
                    // has returned.
                    SaveMangementLog(SelectedUser, "Edited", "Attending Provider", null, false);

                }
                else
                {
                    // Reached when the provider exists but oldAP is null: nothing is saved and
                    // null is returned without any error dialog.
                    if (isNewAP == false) { return null; }
                    // For a new provider no audit XML is built; it is logged and then inserted.
                    LogManagement(ap as clsAttendingProviderData, "Attending Provider", null);
                    attendingProvider.AddAttendingProvider(ap as clsAttendingProviderData);

                    SaveMangementLog(SelectedUser, "Created", "Attending Provider", null, false);
                }

                // The returned object carries the values just written, including a generated
                // master ID for a new provider.
                return ap as clsAttendingProviderData;
            }
            catch (Exception ex)
            {
                // Reset audit values
                primaryIDs = null;
                // Clearing these shared audit fields stops a half-finished save from leaving IDs
                // behind for the next audit.
                affectedIDs = null;

                frmError frmError403 = new frmError(new Mibemex.Dialog.DialogInfo.DialogInfo()
                {
                    DlgButtons = Mibemex.Dialog.DialogInfo.DialogButtons.OK,
                    DlgType = Mibemex.Dialog.DialogInfo.DialogType.Error,
                    DlgTitle = "Error Saving Attending Provider",
                    DlgReason = "The Attending Provider did not save or update.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                frmError403.e = ex;
                // Shows the dialog modally over parentForm with the exception attached; the caller
                // then gets null.
                frmError403.ShowDialog(parentForm);
                return null;
            }

        }

        /// <summary>
        /// Applies the edit controls to every selected grid row in the given office with one
        /// UPDATE. A combo with a real choice sets that field, and a blank combo clears it. A combo
        /// whose text equals doNotUpdateText leaves the field alone, as does an indeterminate
        /// archive checkbox. It returns the selected rows' loaded data objects, or an empty list
        /// after an error.
        /// </summary>
        public List<clsAttendingProviderData> SaveAttendingProviders(string officeID)
        {
            try
            {
                DataGridView dgvAttendingProviders = (DataGridView)ht_Controls["grdAttendingProvider"];
                ComboBox cboSpecialty = (ComboBox)ht_Controls["cboAttendingProviderSpecialty"];
                ComboBox cboDefaultExam = (ComboBox)ht_Controls["cboAttendingProviderDefaultExam"];
                ComboBox cboDefaultFeeSchedule = (ComboBox)ht_Controls["cboAttendingProviderDefaultFeeSchedule"];
                CheckBox cbxArchive = (CheckBox)ht_Controls["cbxArchiveAttendingProvider"];
                // Provider IDs come from each selected row's "Provider ID" cell and are later sent
                // as a list parameter.
                List<string> lstProvderIDs = dgvAttendingProviders.SelectedRows.Cast<DataGridViewRow>().Select(o => o.Cells["Provider ID"].Value.ToString()).ToList();
                // Held as text so it can be compared with bool.ToString() of each provider's
                // Archive flag.
                string isArchived = cbxArchive.Checked ? "True" : "False";
                // These three flags are tri-state: null leaves the field untouched, true sets the
                // chosen value, and false clears it; the audit loop reads them.
                bool? isSpecialtyUpdated = null;
                bool? isFeeScheduleUpdated = null;
                bool? isExamTypeUpdated = null;
                List<SqlParameter> parameters = new List<SqlParameter>();

                // Update Attending Providers
                string sqlSetClause = "";
                // Index 0 is the blank placeholder from LoadAttendingProviders, and
                // whitespace-only text also counts as no choice. The else branch then sets NULL
                // unless the text is doNotUpdateText.
                if (cboSpecialty.SelectedIndex != 0 && cboSpecialty.Text.Trim() != "")
                {
                    // specialty selected
                    sqlSetClause += "SpecialtyID = @SpecialtyID";
                    // A null SpecialtyID is sent as an empty string rather than NULL.
                    parameters.Add(new SqlParameter("@SpecialtyID", ((clsSpecialtiesData)cboSpecialty.SelectedItem).SpecialtyID ?? ""));
                    isSpecialtyUpdated = true;
                }
                else if (cboSpecialty.Text != doNotUpdateText)
                {
                    // unspecified - NULL
                    sqlSetClause += "SpecialtyID = null";
                    isSpecialtyUpdated = false;
                }
                // The exam type ID is an integer written straight into the SQL text; when it is
                // cleared it becomes -1, the same "no default" value the single save uses.
                if (cboDefaultExam.SelectedIndex != 0 && cboDefaultExam.Text.Trim() != "")
                {
                    // Each clause after the first is prefixed with a comma, so the order of the
                    // blocks below decides the column order.
                    if (sqlSetClause != "")
                    {
                        sqlSetClause += ", ";
                    }

                    // exam type selected
                    sqlSetClause += "ExamTypeID = " + ((clsExamTypesData)cboDefaultExam.SelectedItem).ExamTypeID.ToString();
                    isExamTypeUpdated = true;
                }
                else if (cboDefaultExam.Text != doNotUpdateText)
                {
                    if (sqlSetClause != "")
                    {
                        sqlSetClause += ", ";
                    }

                    // unspecified - default -1
                    sqlSetClause += "ExamTypeID = -1";
                    isExamTypeUpdated = false;
                }
                // Fee schedule follows the specialty pattern, with a parameter when chosen and
                // NULL when blank.
                if (cboDefaultFeeSchedule.SelectedIndex != 0 && cboDefaultFeeSchedule.Text.Trim() != "")
                {
                    if (sqlSetClause != "")
                    {
                        sqlSetClause += ", ";
                    }

                    // fee schedule selected
                    sqlSetClause += "FeeScheduleID = @FeeScheduleID";
                    parameters.Add(new SqlParameter("@FeeScheduleID", ((clsFeeScheduleWithoutXMLData)cboDefaultFeeSchedule.SelectedItem).FeeScheduleID ?? ""));
                    isFeeScheduleUpdated = true;
                }
                else if (cboDefaultFeeSchedule.Text != doNotUpdateText)
                {
                    if (sqlSetClause != "")
                    {
                        sqlSetClause += ", ";
                    }

                    // unspecified - NULL
                    sqlSetClause += "FeeScheduleID = null";
                    isFeeScheduleUpdated = false;
                }
                // An indeterminate checkbox means "leave Archive as is"; otherwise Archive is
                // written as 1 or 0.
                if (cbxArchive.CheckState != CheckState.Indeterminate)
                {
                    if (sqlSetClause != "")
                    {
                        sqlSetClause += ", ";
                    }

                    sqlSetClause += "Archive = " + (cbxArchive.Checked ? "1" : "0");
                }
                // Revision and RevisionDate are always set, so the statement is never empty. Even
                // when every control says do-not-update, each selected provider still gets a new
                // revision.
                if (sqlSetClause != "") { sqlSetClause += ", "; }
                // Example: a specialty chosen, exam at doNotUpdateText, fee schedule blank and
                // archive indeterminate give "SpecialtyID = @SpecialtyID, FeeScheduleID = null,
                // Revision = Revision + 1, RevisionDate = @RevisionDate".
                sqlSetClause += "Revision = Revision + 1";
                sqlSetClause += ", RevisionDate = @RevisionDate";
                parameters.Add(new SqlParameter("@RevisionDate", AuditTrail.GetTimeStampString(false) ?? ""));

                // Updates Attending Providers
                string sql = "UPDATE p SET " + sqlSetClause + @"
                                FROM ProvidersAttending p
                                join @ProviderList l on l.Item = p.ProviderID COLLATE SQL_Latin1_General_CP1_CS_AS
                                WHERE OfficeID = @OfficeID";
                // The UPDATE joins ProviderID to the list's Item column with a case-sensitive
                // collation, so IDs differing only in case don't match, and it is limited to
                // officeID.
                parameters.Add(new SqlParameter("@OfficeID", officeID));
                // StringListParameter builds the list parameter whose Item column the join reads.
                parameters.Add(clsSQLTypes.StringListParameter("@ProviderList", lstProvderIDs));

                clsOffice officeDB = new clsOffice();
                // One statement covers every selected provider and runs before any audit work; an
                // error after this point does not undo it.
                officeDB.RunSQLCommand(sql, parameters);

                // These are the objects stored in the grid at load time, so they still hold the
                // pre-update values, which the checks below compare against the controls.
                List<clsAttendingProviderData> lstAttendingProviders = dgvAttendingProviders.SelectedRows.Cast<DataGridViewRow>().Select(o => (clsAttendingProviderData)o.Cells["Data"].Value).ToList();
                AuditTrail auditTrail = new AuditTrail();
                foreach (clsAttendingProviderData clsAttendingProvider in lstAttendingProviders)
                {

                    // lstChanges is shared and reset for each provider, so it only ever describes
                    // the current one.
                    lstChanges = new List<string>();

                    if (isSpecialtyUpdated != null)
                    {
                        // Specialty changes are judged by trimmed display name, not ID. A provider
                        // already showing the chosen name gets no entry, and clearing a provider
                        // with no specialty gives none either, because the blank option's " "
                        // trims to "".
                        if ((clsAttendingProvider.Specialty != null && clsAttendingProvider.Specialty.Specialty.Trim() != cboSpecialty.Text.Trim()) ||
                            (clsAttendingProvider.Specialty == null && cboSpecialty.Text.Trim() != ""))
                        {
                            if (isSpecialtyUpdated == true)
                            {
                                string sSpecialty = cboSpecialty.Text.Trim();
                                lstChanges.Add("Specialty - " + sSpecialty);
                            }
                            else
                            {
                                lstChanges.Add("Specialty - None");
                            }
                        }
                    }

                    if (isFeeScheduleUpdated != null)
                    {
                        // Fee schedule changes use the same name comparison as specialty.
                        if ((clsAttendingProvider.FeeSchedule != null && clsAttendingProvider.FeeSchedule.FeeScheduleName.Trim() != cboDefaultFeeSchedule.Text.Trim()) ||
                            (clsAttendingProvider.FeeSchedule == null && cboDefaultFeeSchedule.Text.Trim() != ""))
                        {
                            if (isFeeScheduleUpdated == true)
                            {
                                string sFeeScheduleName = cboDefaultFeeSchedule.Text.Trim();
                                lstChanges.Add("Fee Schedule - " + sFeeScheduleName);
                            }
                            else
                            {
                                lstChanges.Add("Fee Schedule - None");
                            }
                        }
                    }

                    if (isExamTypeUpdated != null)
                    {
                        // Exam type is compared by ID: a set value differs when the IDs differ,
                        // and a cleared value differs when the provider's ID was not already -1.
                        if ((isExamTypeUpdated == true && clsAttendingProvider.ExamTypeID != ((clsExamTypesData)cboDefaultExam.SelectedItem).ExamTypeID) ||
                            (isExamTypeUpdated == false && clsAttendingProvider.ExamTypeID != -1))
                        {
                            if (isExamTypeUpdated == true)
                            {
                                string sExamType = cboDefaultExam.Text.Trim();
                                lstChanges.Add("Exam Type - " + sExamType);
                            }
                            else
                            {
                                lstChanges.Add("Exam Type - None");
                            }
                        }
                    }

                    if (cbxArchive.CheckState != CheckState.Indeterminate)
                    {
                        // Example: a provider with Archive false and the box checked gives "FALSE"
                        // versus "TRUE", so "Archive - True" is recorded.
                        if (clsAttendingProvider.Archive.ToString().ToUpper() != isArchived.ToUpper())
                        {
                            lstChanges.Add("Archive - " + isArchived);
                        }
                    }

                    // Providers with no detected difference get no audit entry, although the
                    // UPDATE above still raised their revision.
                    if (lstChanges.Any())
                    { 
                        //Audit Stuff
                        XDocument auditXML = XDocument.Parse("<table />");
                        // Uses the same value 3 as the single-provider save when collecting
                        // affected IDs.
                        auditTrail.getAffectedIDs(clsAttendingProvider, 3, ref auditXML);
                        LogManagement(clsAttendingProvider, "Attending Provider", auditXML);
                        SaveMangementLog(SelectedUser, "Edited", "Attending Provider", null, false);
                    }
                }

                // The returned objects are not refreshed from the database, so they do not show
                // the values just written.
                return lstAttendingProviders;
            }
            catch (Exception ex)
            {
                // Reset audit values
                primaryIDs = null;
                // Same reset of the shared audit fields as the single save.
                affectedIDs = null;

                frmError frmError408 = new frmError(new Mibemex.Dialog.DialogInfo.DialogInfo()
                {
                    DlgButtons = Mibemex.Dialog.DialogInfo.DialogButtons.OK,
                    DlgType = Mibemex.Dialog.DialogInfo.DialogType.Error,
                    DlgTitle = "Error Saving Attending Providers",
                    DlgReason = "The Attending Providers did not update.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                frmError408.e = ex;
                frmError408.ShowDialog(parentForm);

                // Returns an empty list rather than null, even when the UPDATE already ran and the
                // failure came during auditing.
                return new List<clsAttendingProviderData>();
            }
        }

        /// <summary>
        /// Fills the specialty, exam and fee schedule combos and the provider grid for the current
        /// office. It hands back the providers and fee schedules through the out parameters. Both
        /// are null after an error, and APList is also null when no providers come back.
        /// </summary>
        public void LoadAttendingProviders(out IEnumerable<clsAttendingProviderData> APList, out IEnumerable<clsFeeScheduleWithoutXMLData> FSList)
        {
            // Held true while data sources are replaced and cleared in the finally block, even
            // when loading fails.
            isLoadingAP = true;
            try
            {
                AttendingProvider attendingProviders = new AttendingProvider();
                IEnumerable<clsAttendingProviderData> attendingProvidersData = attendingProviders.GetAttendingProviders(MibemexVariables.GetData<string>("OfficeID"));
                Specialties specialty = new Specialties();
                ExamTypes examTypes = new ExamTypes();
                FeeSchedules feeSchedules = new FeeSchedules();

                IEnumerable<clsSpecialtiesData> lstSpecialties = specialty.GetSpecialties(MibemexVariables.GetData<string>("OfficeID"));
                // Keyed by SpecialtyID for the per-row lookup; ToDictionary throws on a duplicate
                // or null ID, which lands in the catch.
                Dictionary<string, clsSpecialtiesData> dctSpecialties = lstSpecialties != null ? lstSpecialties.ToDictionary(o => o.SpecialtyID) : new Dictionary<string, clsSpecialtiesData>();
                // Exam types are fetched without an office ID, unlike specialties and fee
                // schedules.
                IEnumerable<clsExamTypesData> lstDefaultExams = examTypes.GetExamTypes();

                IEnumerable<clsFeeScheduleWithoutXMLData> lstFeeSchedules = feeSchedules.GetFeeSchedulesWithoutXML(MibemexVariables.GetData<string>("OfficeID"));
                // Keyed by FeeScheduleID, with the same duplicate-key behaviour as the specialty
                // dictionary.
                Dictionary<string, clsFeeScheduleWithoutXMLData> dctFSchedules = lstFeeSchedules != null ? lstFeeSchedules.ToDictionary(o => o.FeeScheduleID) : new Dictionary<string, clsFeeScheduleWithoutXMLData>();

                if (lstSpecialties != null)
                {
                    ComboBox cboAttendingProviderSpecialty = (ComboBox)ht_Controls["cboAttendingProviderSpecialty"];
                    cboAttendingProviderSpecialty.ValueMember = "SpecialtyID";
                    cboAttendingProviderSpecialty.DisplayMember = "Specialty";
                    // Sorted by name and copied into a list so a placeholder can go in at index 0.
                    lstSpecialties = lstSpecialties.OrderBy(o => o.Specialty);
                    List<clsSpecialtiesData> lstSpecialtiesCopy = lstSpecialties.ToList();
                    // This placeholder is the index 0 entry the bulk save treats as "no value";
                    // its ID is empty, not null, and it displays as a single space.
                    clsSpecialtiesData specialtyFirstOption = new clsSpecialtiesData();
                    specialtyFirstOption.SpecialtyID = "";
                    specialtyFirstOption.Specialty = " ";
                    specialtyFirstOption.SpecialtyNumber = "";
                    lstSpecialtiesCopy.Insert(0, specialtyFirstOption);
                    cboAttendingProviderSpecialty.DataSource = lstSpecialtiesCopy;
                    // Clears the selection after binding so no specialty appears chosen until one
                    // is picked.
                    cboAttendingProviderSpecialty.SelectedItem = null;
                }
                else
                {
                    ((ComboBox)ht_Controls["cboAttendingProviderSpecialty"]).DataSource = null;
                }

                if (lstDefaultExams != null)
                {
                    ComboBox cboAttendingProviderDefaultExam = (ComboBox)ht_Controls["cboAttendingProviderDefaultExam"];
                    cboAttendingProviderDefaultExam.ValueMember = "ExamTypeID";
                    cboAttendingProviderDefaultExam.DisplayMember = "ExamType";
                    // Exam types are ordered by SortOrder; the placeholder's ID of -1 matches the
                    // stored "no default exam" value.
                    lstDefaultExams = lstDefaultExams.OrderBy(o => o.SortOrder);
                    List<clsExamTypesData> lstDefaultExamsCopy = lstDefaultExams.ToList();
                    clsExamTypesData defaultExamFirstOption = new clsExamTypesData();
                    defaultExamFirstOption.ExamTypeID = -1;
                    defaultExamFirstOption.ExamType = " ";
                    lstDefaultExamsCopy.Insert(0, defaultExamFirstOption);
                    cboAttendingProviderDefaultExam.DataSource = lstDefaultExamsCopy;
                    cboAttendingProviderDefaultExam.SelectedItem = null;
                }
                else
                {
                    ((ComboBox)ht_Controls["cboAttendingProviderDefaultExam"]).DataSource = null;
                }

                ComboBox cboAttendingProviderDefaultFeeSchedule = (ComboBox)ht_Controls["cboAttendingProviderDefaultFeeSchedule"];
                // Fee schedules keep their fetched order. FSList gets the list without the
                // placeholder, which is added only to the bound copy.
                if (lstFeeSchedules != null)
                {
                    FSList = lstFeeSchedules;
                    List<clsFeeScheduleWithoutXMLData> lstFeeSchedulesCopy = lstFeeSchedules.ToList();
                    clsFeeScheduleWithoutXMLData feeScheduleFirstOption = new clsFeeScheduleWithoutXMLData();
                    feeScheduleFirstOption.FeeScheduleID = "";
                    feeScheduleFirstOption.FeeScheduleName = " ";
                    lstFeeSchedulesCopy.Insert(0, feeScheduleFirstOption);
                    cboAttendingProviderDefaultFeeSchedule.ValueMember = "FeeScheduleID";
                    cboAttendingProviderDefaultFeeSchedule.DisplayMember = "FeeScheduleName";
                    cboAttendingProviderDefaultFeeSchedule.DataSource = lstFeeSchedulesCopy;
                    cboAttendingProviderDefaultFeeSchedule.SelectedItem = null;
                }
                else
                {
                    // An empty sequence rather than null is returned when no fee schedules are
                    // found.
                    FSList = new List<clsFeeScheduleWithoutXMLData>().AsEnumerable<clsFeeScheduleWithoutXMLData>();
                    cboAttendingProviderDefaultFeeSchedule.DataSource = null;
                }

                if (attendingProvidersData != null)
                {
                    APList = attendingProvidersData;
                    DataTable dt = new DataTable();
                    dt.Columns.Add(new DataColumn("Provider ID", typeof(string)));
                    dt.Columns.Add(new DataColumn("Last Name", typeof(string)));
                    dt.Columns.Add(new DataColumn("First Name", typeof(string)));
                    dt.Columns.Add(new DataColumn("Specialty", typeof(string)));
                    dt.Columns.Add(new DataColumn("Default Exam Type", typeof(string)));
                    dt.Columns.Add(new DataColumn("Default Fee Schedule", typeof(string)));
                    dt.Columns.Add(new DataColumn("Archived", typeof(Boolean)));
                    // The bulk save reads the "Provider ID" and "Data" columns back by name, so
                    // renaming them breaks it.
                    dt.Columns.Add(new DataColumn("Data", typeof(clsAttendingProviderData)));

                    // BeginLoadData suspends notifications and index upkeep while rows are added;
                    // EndLoadData restores them.
                    dt.BeginLoadData();
                    foreach (clsAttendingProviderData APData in attendingProvidersData)
                    {
                        DataRow dr = dt.NewRow();
                        dr["Provider ID"] = APData.ProviderID;
                        dr["First Name"] = APData.FirstName;
                        dr["Last Name"] = APData.LastName;
                        dr["Data"] = APData;
                        // A missing SpecialtyID, or one not in the dictionary, shows as blank.
                        if (lstSpecialties != null && !string.IsNullOrEmpty(APData.SpecialtyID))
                        {
                            dr["Specialty"] = dctSpecialties.ContainsKey(APData.SpecialtyID) ? dctSpecialties[APData.SpecialtyID].Specialty : "";
                        }
                        else
                        {
                            dr["Specialty"] = "";
                        }

                        if (lstDefaultExams != null)
                        {
                            // The search runs over the sorted list without the placeholder, so a
                            // provider with ExamTypeID -1 shows a blank default exam.
                            IEnumerable<clsExamTypesData> defaultExamType = lstDefaultExams.Where(o => o.ExamTypeID == APData.ExamTypeID);
                            dr["Default Exam Type"] = defaultExamType.Any() ? defaultExamType.First().ExamType : "";
                        }
                        else
                        {
                            dr["Default Exam Type"] = "";
                        }

                        if (lstFeeSchedules != null && !string.IsNullOrEmpty(APData.FeeScheduleID))
                        {
                            // Unknown or empty fee schedule IDs show as blank, like specialties.
                            dr["Default Fee Schedule"] = dctFSchedules.ContainsKey(APData.FeeScheduleID) ? dctFSchedules[APData.FeeScheduleID].FeeScheduleName : "";
                        }
                        else
                        {
                            dr["Default Fee Schedule"] = "";
                        }
                        dr["Archived"] = APData.Archive;

                        dt.Rows.Add(dr);
                    }

                    dt.EndLoadData();

                    DataGridView dgvAttendingProviders = (DataGridView)ht_Controls["grdAttendingProvider"];
                    // SetGridSource binds the built table to the grid.
                    SetGridSource(dgvAttendingProviders, dt);
                }
                else
                {
                    // The grid is unbound when no providers are returned, though FSList was
                    // already set above.
                    APList = null;
                    ((DataGridView)ht_Controls["grdAttendingProvider"]).DataSource = null;
                }

                // Disable copy and send buttons for product 1
                if (MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == "1")
                {
                    ((Button)ht_Controls["bttnCopyAttendingProvider"]).Enabled = false;
                    ((Button)ht_Controls["bttnSendAttendingProvider"]).Enabled = false;
                }
            }
            catch (Exception ex)
            {
                // Any exception nulls both outputs, even if FSList had been assigned, and skips
                // the product button changes.
                APList = null;
                FSList = null;
                #region debug
                // Writes the message, stack trace and inner exception to the console before the
                // dialog appears.
                Console.WriteLine(ex.Message);
                Console.WriteLine(ex.StackTrace);
                Console.WriteLine(ex.InnerException);
                #endregion

                frmError frmError402 = new frmError(new Mibemex.Dialog.DialogInfo.DialogInfo()
                {
                    DlgButtons = Mibemex.Dialog.DialogInfo.DialogButtons.OK,
                    DlgType = Mibemex.Dialog.DialogInfo.DialogType.Error,
                    DlgTitle = "Error Loading Attending Providers",
                    DlgReason = "Unable to display Attending Providers.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                frmError402.e = ex;
                // Shows the error modally over parentForm with the exception attached.
                frmError402.ShowDialog(parentForm);
            }
            finally
            {
                isLoadingAP = false;

                // Runs after every load, successful or not, and only once isLoadingAP is back to
                // false.
                LoadAttendingProviderData();
            }
        }

        #endregion
    }
}
