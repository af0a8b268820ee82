/*
 * Manages the attending-provider and requesting-provider parts of a management screen. It reads
 * and writes WinForms controls that it looks up by name in the shared ht_Controls table.
 * LoadAttendingProviderData copies the attending-provider grid selection into the edit controls;
 * when several rows are selected it switches to a multi-edit mode that uses a doNotUpdateText
 * placeholder. LoadRequestingProviders fills the specialty combo and the requesting-provider grid,
 * and each grid row's Data column holds the record object that the save methods read back.
 * SaveRequestingProvider adds or edits one record, SaveRequestingProviders applies the controls to
 * every selected row in one SQL UPDATE, and each write is recorded through LogManagement and
 * SaveMangementLog, while failures show an frmError dialog owned by parentForm.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Data;
using System.Data.SqlClient;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.SQLTypes;
using Mibemex.DataAccess.Provided.ExamTypes;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.Business.Exam;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using System.Diagnostics;

namespace Mibemex.Business.Management
{
    #region Management Lists
    public partial class clsManagement{

        /// <summary>
        /// Copies the attending-provider grid selection into the edit controls. With two or more
        /// rows selected it enters multi-edit mode: the ID and name boxes are blanked and disabled,
        /// each combo gets a doNotUpdateText entry at index 0 that is then selected, and the
        /// archive box goes indeterminate. With exactly one row the placeholders are taken back out
        /// and the values come from that row; with none the controls are cleared.
        /// </summary>
        public void LoadAttendingProviderData() {
            // Returns at once while isLoadingAP is set, so nothing is read from the grid or
            // written to the controls during that time.
            if (isLoadingAP) return;
            
            DataGridView grdAttendingProvider = (DataGridView)ht_Controls["grdAttendingProvider"];
            
            // The selected-row count picks the mode: 0 clears the controls, 1 loads the row, and 2
            // or more enters multi-edit mode.
            int rowCount = grdAttendingProvider.Rows.GetRowCount(DataGridViewElementStates.Selected);
            if (rowCount > 0) {
                // In single-row mode this is the only selected row; in multi-edit mode it is
                // fetched but never read.
                DataGridViewRow AttendingProviderRow = grdAttendingProvider.SelectedRows[0];
                
                ComboBox cboAttendingProviderSpecialty = (ComboBox)ht_Controls["cboAttendingProviderSpecialty"];
                ComboBox cboAttendingProviderDefaultExam = (ComboBox)ht_Controls["cboAttendingProviderDefaultExam"];
                ComboBox cboAttendingProviderDefaultFeeSchedule = (ComboBox)ht_Controls["cboAttendingProviderDefaultFeeSchedule"];
                TextBox txtAttendingProviderID = (TextBox)ht_Controls["txtAttendingProviderID"];
                TextBox txtAttendingProviderFirstName = (TextBox)ht_Controls["txtAttendingProviderFirstName"];
                TextBox txtAttendingProviderLastName = (TextBox)ht_Controls["txtAttendingProviderLastName"];

                if (rowCount > 1) {
                    txtAttendingProviderID.Text = "";
                    txtAttendingProviderID.Enabled = false;

                    txtAttendingProviderFirstName.Text = "";
                    txtAttendingProviderFirstName.Enabled = false;

                    txtAttendingProviderLastName.Text = "";
                    txtAttendingProviderLastName.Enabled = false;

                    // Multi-edit mode uses the DropDown style; the single-row branch switches back
                    // to DropDownList, which limits the combo to its list items.
                    cboAttendingProviderSpecialty.DropDownStyle = ComboBoxStyle.DropDown;
                    // The cast expects the DataSource to be the bound List<clsSpecialtiesData>; a
                    // null DataSource skips the placeholder handling entirely.
                    List<clsSpecialtiesData> specialtyData = (List<clsSpecialtiesData>)cboAttendingProviderSpecialty.DataSource;
                    if (specialtyData != null) {
                        // Only index 0 is checked, so the placeholder is inserted once even though
                        // this runs on every selection change; an empty list also gets it, because
                        // FirstOrDefault returns null there.
                        if (specialtyData.FirstOrDefault()?.Specialty != doNotUpdateText) {
                            clsSpecialtiesData newSpecialtyData = new clsSpecialtiesData();
                            newSpecialtyData.SpecialtyID = "";
                            newSpecialtyData.Specialty = doNotUpdateText;
                            newSpecialtyData.SpecialtyNumber = "";

                            // Inserting into the same List object raises no change notification,
                            // so after the DataSource is reassigned the CurrencyManager is
                            // refreshed to make the combo re-read the list.
                            specialtyData.Insert(0, newSpecialtyData);
                            cboAttendingProviderSpecialty.DataSource = specialtyData;
                            (cboAttendingProviderSpecialty.BindingContext[specialtyData] as CurrencyManager).Refresh();
                        }
                        // Index 0 is now the placeholder, so selecting it shows that the field
                        // will not be changed.
                        if (cboAttendingProviderSpecialty.SelectedIndex != 0)
                            cboAttendingProviderSpecialty.SelectedIndex = 0;
                    }

                    cboAttendingProviderDefaultExam.DropDownStyle = ComboBoxStyle.DropDown;
                    List<clsExamTypesData> examTypeData = (List<clsExamTypesData>)cboAttendingProviderDefaultExam.DataSource;
                    if (examTypeData != null) {
                        // Unlike the specialty and fee-schedule lists, the exam-type list is
                        // searched anywhere for the placeholder, not just at index 0.
                        if (!examTypeData.Where(o => o.ExamType == doNotUpdateText).Any()) {
                            clsExamTypesData newExamTypeData = new clsExamTypesData();
                            // ExamTypeID is numeric, so this placeholder gets -1, whereas the
                            // other placeholders get an empty-string ID.
                            newExamTypeData.ExamTypeID = -1;
                            newExamTypeData.ExamType = doNotUpdateText;

                            examTypeData.Insert(0, newExamTypeData);
                            cboAttendingProviderDefaultExam.DataSource = examTypeData;
                            (cboAttendingProviderDefaultExam.BindingContext[examTypeData] as CurrencyManager).Refresh();
                        }
                        if (cboAttendingProviderDefaultExam.SelectedIndex != 0)
                            cboAttendingProviderDefaultExam.SelectedIndex = 0;
                    }

                    cboAttendingProviderDefaultFeeSchedule.DropDownStyle = ComboBoxStyle.DropDown;
                    List<clsFeeScheduleWithoutXMLData> feeScheduleData = (List<clsFeeScheduleWithoutXMLData>)cboAttendingProviderDefaultFeeSchedule.DataSource;
                    if (feeScheduleData != null) {
                        // Same index-0 check as for specialties: an empty list or a list without
                        // the placeholder at the front gets one inserted.
                        if (feeScheduleData.FirstOrDefault()?.FeeScheduleName != doNotUpdateText) {
                            clsFeeScheduleWithoutXMLData newFeeScheduleData = new clsFeeScheduleWithoutXMLData();
                            newFeeScheduleData.FeeScheduleID = "";
                            newFeeScheduleData.FeeScheduleName = doNotUpdateText;

                            feeScheduleData.Insert(0, newFeeScheduleData);
                            cboAttendingProviderDefaultFeeSchedule.DataSource = feeScheduleData;
                            (cboAttendingProviderDefaultFeeSchedule.BindingContext[feeScheduleData] as CurrencyManager).Refresh();

                        }
                        if (cboAttendingProviderDefaultFeeSchedule.SelectedIndex != 0)
                            cboAttendingProviderDefaultFeeSchedule.SelectedIndex = 0;
                    }

                    // The archive box is looked up here because multi-edit mode returns before the
                    // single-row code below fetches it again.
                    CheckBox cbxArchive = (CheckBox)ht_Controls["cbxArchiveAttendingProvider"];
                    // Indeterminate marks the archive flag as not to be changed; the single-row
                    // branch sets it back to Checked or Unchecked.
                    cbxArchive.CheckState = CheckState.Indeterminate;
                    
                    // Returning here keeps the single-row code below from overwriting the blanked
                    // fields with the first selected row's values.
                    return;
                }

                // The cell value is converted with ToString, so it must not be null; the text
                // appears exactly as the grid holds it.
                txtAttendingProviderID.Text = AttendingProviderRow.Cells["Provider ID"].Value.ToString();
                txtAttendingProviderID.Enabled = true;

                txtAttendingProviderFirstName.Text = AttendingProviderRow.Cells["First Name"].Value.ToString();
                txtAttendingProviderFirstName.Enabled = true;

                txtAttendingProviderLastName.Text = AttendingProviderRow.Cells["Last Name"].Value.ToString();
                txtAttendingProviderLastName.Enabled = true;

                // The specialty is matched by its display name against the row's Specialty cell;
                // when nothing matches, SelectedItem becomes null and the combo shows no
                // selection.
                clsSpecialtiesData spcl = cboAttendingProviderSpecialty.Items.Cast<clsSpecialtiesData>().Where(o => o.Specialty == AttendingProviderRow.Cells["Specialty"].Value.ToString()).FirstOrDefault();
                cboAttendingProviderSpecialty.SelectedItem = spcl;
                cboAttendingProviderSpecialty.DropDownStyle = ComboBoxStyle.DropDownList;

                List<clsSpecialtiesData> specialtyData_ = (List<clsSpecialtiesData>)cboAttendingProviderSpecialty.DataSource;
                if (specialtyData_ != null) {
                    // Only a placeholder at index 0 is removed, which is where the multi-edit
                    // branch inserts it.
                    if (specialtyData_.FirstOrDefault()?.Specialty == doNotUpdateText) {
                        specialtyData_.RemoveAt(0);
                        cboAttendingProviderSpecialty.DataSource = specialtyData_;
                        (cboAttendingProviderSpecialty.BindingContext[specialtyData_] as CurrencyManager).Refresh();
                    }
                }

                // Exam types are also matched by display name, here against the row's Default Exam
                // Type cell.
                clsExamTypesData examType = cboAttendingProviderDefaultExam.Items.Cast<clsExamTypesData>().Where(o => o.ExamType == AttendingProviderRow.Cells["Default Exam Type"].Value.ToString()).FirstOrDefault();
                cboAttendingProviderDefaultExam.SelectedItem = examType;
                cboAttendingProviderDefaultExam.DropDownStyle = ComboBoxStyle.DropDownList;

                List<clsExamTypesData> examTypeData_ = (List<clsExamTypesData>)cboAttendingProviderDefaultExam.DataSource;
                if (examTypeData_ != null) {
                    // Removes the placeholder wherever it sits in the exam-type list, consistent
                    // with the Any check used when inserting it.
                    clsExamTypesData removeThis = examTypeData_.Where(o => o.ExamType == doNotUpdateText).FirstOrDefault();
                    if (removeThis != null) {
                        examTypeData_.Remove(removeThis);
                        cboAttendingProviderDefaultExam.DataSource = examTypeData_;
                        (cboAttendingProviderDefaultExam.BindingContext[examTypeData_] as CurrencyManager).Refresh();
                    }
                }

                // With no items in the fee-schedule combo, the lookup is skipped and the selection
                // is left unchanged.
                if (cboAttendingProviderDefaultFeeSchedule.Items.Count > 0) {
                    clsFeeScheduleWithoutXMLData feeSchedule = cboAttendingProviderDefaultFeeSchedule.Items.Cast<clsFeeScheduleWithoutXMLData>().Where(o => o.FeeScheduleName == AttendingProviderRow.Cells["Default Fee Schedule"].Value.ToString()).FirstOrDefault();
                    cboAttendingProviderDefaultFeeSchedule.SelectedItem = feeSchedule;
                }
                cboAttendingProviderDefaultFeeSchedule.DropDownStyle = ComboBoxStyle.DropDownList;

                List<clsFeeScheduleWithoutXMLData> feeScheduleData_ = (List<clsFeeScheduleWithoutXMLData>)cboAttendingProviderDefaultFeeSchedule.DataSource;
                if (feeScheduleData_ != null) {
                    // Removes the fee-schedule placeholder only when it is at index 0.
                    if (feeScheduleData_.FirstOrDefault()?.FeeScheduleName == doNotUpdateText) {
                        feeScheduleData_.RemoveAt(0);
                        cboAttendingProviderDefaultFeeSchedule.DataSource = feeScheduleData_;
                        (cboAttendingProviderDefaultFeeSchedule.BindingContext[feeScheduleData_] as CurrencyManager).Refresh();
                    }
                }

                CheckBox cbxArchive_ = (CheckBox)ht_Controls["cbxArchiveAttendingProvider"];
                // The Archived cell value goes through DataConversion.ToBoolean before it is
                // applied to the box.
                bool archived = DataConversion.ToBoolean(AttendingProviderRow.Cells["Archived"].Value);
                // Setting CheckState explicitly clears the Indeterminate state left by multi-edit
                // mode; Checked is then set to the same value.
                cbxArchive_.CheckState = archived ? CheckState.Checked : CheckState.Unchecked;
                cbxArchive_.Checked = archived;
            } else {
                // With no selected row, the edit controls are reset through
                // ClearAttendingProviderData.
                ClearAttendingProviderData();
            }
        }

        /// <summary>
        /// Deletes the attending provider in the given row for the current office, logs the
        /// deletion and clears the edit controls. An exception from any of these steps shows an
        /// error dialog instead of propagating to the caller.
        /// </summary>
        public void DeleteAttendingProvider(DataGridViewRow AttendingProviderRow)
        {
            try
            {
                DataGridView grdAttendingProviders = (DataGridView)ht_Controls["grdAttendingProvider"];
                AttendingProvider attendingProvider = new AttendingProvider();
                AuditTrail at = new AuditTrail();
                // The affected-ID document starts as an empty table element, and getAffectedIDs
                // fills it in place through the ref argument.
                XDocument affectedIDs = XDocument.Parse("<table />");
                // The IDs are gathered from the row's Data object before the delete runs and are
                // passed to LogManagement after it.
                at.getAffectedIDs(AttendingProviderRow.Cells["Data"].Value, 3, ref affectedIDs);
                // The record is identified by OfficeID from MibemexVariables together with the
                // row's Provider ID text.
                attendingProvider.DeleteAttendingProvider(MibemexVariables.GetData<String>("OfficeID"), AttendingProviderRow.Cells["Provider ID"].Value.ToString());
                
                LogManagement(AttendingProviderRow.Cells["Data"].Value, "Attending Provider", affectedIDs);
                
                ClearAttendingProviderData();
            }
            catch (Exception error)
            {
                frmError f = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Error,
                    DlgTitle = "Error Deleting Attending Provider",
                    DlgReason = "The Attending Provider was not deleted.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                // The exception is attached to the dialog so its details go along with the
                // message.
                f.e = error;
                f.ShowDialog(parentForm);
            }
        }

        /// <summary>
        /// Resets the requesting-provider edit controls; setting SelectedItem to null leaves the
        /// specialty combo with nothing chosen.
        /// </summary>
        public void ClearRequestingProviderData() {
            ((TextBox)ht_Controls["txtRequestingProviderID"]).Text = "";
            ((TextBox)ht_Controls["txtRequestingProviderFirstName"]).Text = "";
            ((TextBox)ht_Controls["txtRequestingProviderLastName"]).Text = "";
            ((ComboBox)ht_Controls["cboRequestingProviderSpecialty"]).SelectedItem = null;
            ((CheckBox)ht_Controls["cbxRequestingProviderArchive"]).Checked = false;
        }

        /// <summary>
        /// Saves the requesting provider described by the edit controls, looking up
        /// txtRequestingProviderID in the current office. If no record exists, a new one is added.
        /// If one exists, it is updated only when oldRP is given, since getChanges compares against
        /// oldRP to record the edited fields. An existing ID with a null oldRP saves nothing and
        /// returns null, and any failure also returns null after showing an error dialog; otherwise
        /// the saved data object is returned.
        /// </summary>
        public clsProvidersRequestingData SaveRequestingProvider(clsProvidersRequestingData oldRP){
            try {
                Boolean newRecord = false;

                // The ID text is the lookup key, so typing an ID that already exists turns this
                // save into an edit of that record.
                String ProviderID = ((TextBox)ht_Controls["txtRequestingProviderID"]).Text;

                ProvidersRequesting requestingProvider = new ProvidersRequesting();

                clsProvidersRequestingData providerRequestingData = requestingProvider.GetProviderRequesting(
                    MibemexVariables.GetData<String>("OfficeID"),
                    ProviderID
                );
                //complete new requesting provider or exsiting requesting provider
                if (providerRequestingData == null) {
                    newRecord = true;
                    // A new record takes the typed ID and the current office; the remaining fields
                    // below are filled the same way for new and existing records.
                    providerRequestingData = new clsProvidersRequestingData();
                    providerRequestingData.ProviderID = ProviderID;
                    providerRequestingData.OfficeID = MibemexVariables.GetData<String>("OfficeID");
                }

                providerRequestingData.FirstName = ((TextBox)ht_Controls["txtRequestingProviderFirstName"]).Text;
                providerRequestingData.LastName = ((TextBox)ht_Controls["txtRequestingProviderLastName"]).Text;

                ComboBox cboSpecialty = (ComboBox)ht_Controls["cboRequestingProviderSpecialty"];
                clsSpecialtiesData self = null;
                // Only a selected item with a non-null OfficeID counts as a specialty; no
                // selection, or an item without an OfficeID, stores a null SpecialtyID.
                if(cboSpecialty.SelectedItem != null && ((clsSpecialtiesData)cboSpecialty.SelectedItem).OfficeID != null){
                    self = (clsSpecialtiesData)cboSpecialty.SelectedItem;
                }
                providerRequestingData.SpecialtyID = (self == null) ? null : self.SpecialtyID;
                providerRequestingData.PhysicianAssistant = ((CheckBox)ht_Controls["cbxRequestingProviderPhysicianAssistant"]).Checked;
                providerRequestingData.Archive = ((CheckBox)ht_Controls["cbxRequestingProviderArchive"]).Checked;
                
                // Edit path: the affected IDs and the change list from getChanges are collected,
                // then the record is updated and an Edited entry is saved. The value 4 is the same
                // one SaveRequestingProviders passes for requesting providers.
                if (!newRecord && oldRP != null) {
                    AuditTrail at = new AuditTrail();
                    XDocument ids = XDocument.Parse("<table />");
                    at.getAffectedIDs(providerRequestingData, 4, ref ids);
                    LogManagement(providerRequestingData, "Requesting Provider", ids);
                    getChanges(oldRP, providerRequestingData, 4, ht_Controls);
                    requestingProvider.UpdateProvidersRequesting(providerRequestingData);
                    SaveMangementLog(SelectedUser, "Edited", "Requesting Provider", null, false);
                } else if(newRecord) {
                    // A new record is logged with null affected IDs before it is added.
                    LogManagement(providerRequestingData, "Requesting Provider", null);
                    requestingProvider.AddProviderRequesting(providerRequestingData);
                    SaveMangementLog(SelectedUser, "Created", "Requesting Provider", null, false);
                } else {
                    // Reached when the ID already exists but no previous copy was passed in, so
                    // nothing is written.
                    return null;
                }

                return providerRequestingData;
            }
            catch (Exception error) {
                // Clears the shared primaryIDs and affectedIDs fields so that values left by a
                // failed save do not carry over to the next one.
                primaryIDs = null; affectedIDs = null;//cleanup debugging
                frmError f = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Error,
                    DlgTitle = "Error Saving Requesting Provider",
                    DlgReason = "The Requesting Provider did not save or update.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                f.e = error;
                f.ShowDialog(parentForm);
                // Null tells the caller that nothing was saved.
                return null;
            }
        }
        /// <summary>
        /// Updates multiple, selected Requesting Providers. The fields that are updated are
        /// taken from the controls on the management tab.
        /// </summary>
        /// <returns>the updated requestingProviderDatas</returns>
        public List<clsProvidersRequestingData> SaveRequestingProviders(string officeID)
        {
            // One UPDATE statement covers all selected rows, and its SET list holds only the
            // columns the controls ask to change; afterwards each row's earlier data object
            // decides whether that row gets an audit entry.
            try
            {
                var grdRequestingProviders = (DataGridView)ht_Controls["grdRequestingProviders"];
                var cboRequestingProviderSpecialty = (ComboBox)ht_Controls["cboRequestingProviderSpecialty"];
                var cbxRequestingProviderArchive = (CheckBox)ht_Controls["cbxRequestingProviderArchive"];

                // The Provider ID of each selected row becomes one item in the @ProviderList table
                // parameter.
                var requestingProviderIDs = grdRequestingProviders.SelectedRows.Cast<DataGridViewRow>()
                    .Select(o => o.Cells["Provider ID"].Value.ToString())
                    .ToList();

                // Kept as the text "True" or "False" for comparison with each provider's old
                // Archive value in the audit loop.
                var archive = cbxRequestingProviderArchive.Checked ? "True" : "False";
                // specialty has three states: true writes a chosen SpecialtyID, false clears it,
                // and null leaves the column out of the UPDATE.
                bool? specialty = null;
                var setStatement = "";
                string specialtyID = null;

                // A chosen specialty is any item past index 0 with non-blank text, and its ID is
                // passed through the @SpecialtyID parameter.
                if (cboRequestingProviderSpecialty.SelectedIndex != 0 && cboRequestingProviderSpecialty.Text.Trim() != "")
                {
                    setStatement += "SpecialtyID = @SpecialtyID";
                    specialtyID = ((clsSpecialtiesData)cboRequestingProviderSpecialty.SelectedItem).SpecialtyID;
                    specialty = true;
                }
                else if (cboRequestingProviderSpecialty.Text != doNotUpdateText)
                {
                    setStatement += "SpecialtyID = null";
                    specialty = false;
                }

                // Indeterminate leaves Archive out of the SET list; otherwise a literal 1 or 0 is
                // written.
                if (cbxRequestingProviderArchive.CheckState != CheckState.Indeterminate)
                {
                    if (setStatement != "")
                        setStatement += ", ";
                    setStatement += "Archive = " + (cbxRequestingProviderArchive.Checked ? "1" : "0");
                }

                // Revision and RevisionDate are always set, so the statement stays valid with no
                // other change. For example, a chosen specialty with the archive box checked gives
                // "SpecialtyID = @SpecialtyID, Archive = 1, Revision = Revision + 1, RevisionDate
                // = @RevisionDate", and neither gives only the two revision parts.
                if (setStatement != "")
                    setStatement += ", ";
                setStatement += "Revision = Revision + 1";
                setStatement += ", RevisionDate = @RevisionDate";

                // Rows are matched by joining on the ID list with a case-sensitive collation, so
                // IDs that differ only in letter case stay distinct; the WHERE clause limits the
                // update to one office.
                string updateSql = "UPDATE p SET " + setStatement +
                                "\r\n                                FROM ProvidersRequesting p\r\n" +
                                "                                join @ProviderList l on l.Item = p.ProviderID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n" +
                                "                                WHERE OfficeID = @OfficeID";

                var parameters = new List<SqlParameter>
                    {
                        new SqlParameter("@OfficeID", officeID),
                        clsSQLTypes.StringListParameter("@ProviderList", requestingProviderIDs),
                    };
                // @SpecialtyID is added only when the SET list refers to it.
                if (specialty == true)
                    parameters.Add(new SqlParameter("@SpecialtyID", specialtyID ?? ""));
                parameters.Add(new SqlParameter("@RevisionDate", AuditTrail.GetTimeStampString(false)));


                // The UPDATE runs once for all selected rows before any audit entries are written.
                new clsOffice().RunSQLCommand(updateSql, parameters);

                // this updates the Audit Trail for all the requesting
                // providers that were updated
                var requestingProviderDatas = grdRequestingProviders.SelectedRows.Cast<DataGridViewRow>().Select(o => (clsProvidersRequestingData)o.Cells["Data"].Value).ToList();
                AuditTrail at = new AuditTrail();

                // The Data cells still hold the objects loaded before this save, so the loop
                // compares against the old values, and those same unchanged objects are what the
                // method returns.
                foreach (clsProvidersRequestingData oldProvider in requestingProviderDatas)
                {
                    // lstChanges is a shared field that is reset for each provider, so each audit
                    // entry lists only that provider's changes.
                    lstChanges = new List<string>();
                    // A specialty change is noted when the old ID is non-empty and differs from
                    // the selected item's ID, or when the old ID is empty and the combo text is
                    // non-blank; with specialty false it is recorded as "Specialty - None".
                    if (specialty.HasValue)
                        if ((oldProvider.SpecialtyID != null && oldProvider.SpecialtyID != "" && oldProvider.SpecialtyID != ((clsSpecialtiesData)cboRequestingProviderSpecialty.SelectedItem).SpecialtyID) ||
                            ((oldProvider.SpecialtyID == null || oldProvider.SpecialtyID == "") && cboRequestingProviderSpecialty.Text.Trim() != ""))
                            if (specialty == true)
                                lstChanges.Add("Specialty - " + cboRequestingProviderSpecialty.Text.Trim());
                            else
                                lstChanges.Add("Specialty - None");

                    // Archive is compared as text ignoring case; for example, an old value
                    // printing "False" against "True" adds "Archive - True".
                    if (cbxRequestingProviderArchive.CheckState != CheckState.Indeterminate)
                        if (oldProvider.Archive.ToString().ToUpper() != archive.ToUpper())
                            lstChanges.Add("Archive - " + archive);

                    // Providers with no noted change get no audit entry, even though the UPDATE
                    // still raised their Revision.
                    if (lstChanges.Any())
                    {
                        XDocument affectedIDs = XDocument.Parse("<table />");
                        at.getAffectedIDs(oldProvider, 4, ref affectedIDs);
                        LogManagement(oldProvider, "Requesting Provider", affectedIDs);
                        SaveMangementLog(SelectedUser, "Edited", "Requesting Provider", null, false);
                    }
                }
                return requestingProviderDatas;
            }
            catch (Exception error)
            {
                primaryIDs = null; affectedIDs = null;//cleanup debugging
                frmError f = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Error,
                    DlgTitle = "Error Saving Requesting Providers",
                    DlgReason = "The Requesting Providers did not update.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                f.e = error;
                f.ShowDialog(parentForm);
                // On failure an empty list is returned, not null.
                return new List<clsProvidersRequestingData>();
            }
        }

        /// <summary>
        /// Loads the requesting providers and specialties for the current office, binds the
        /// specialty combo and fills the grid. rpList receives the provider records, or null when
        /// none are returned or loading fails.
        /// </summary>
        public void LoadRequestingProviders(out IEnumerable<clsProvidersRequestingData> rpList)
        {
            try
            {
                IEnumerable<clsProvidersRequestingData> requestingProvidersData = new ProvidersRequesting().GetProvidersRequesting(MibemexVariables.GetData<String>("OfficeID"));
                IEnumerable<clsSpecialtiesData> specialtyData = (new Specialties()).GetSpecialties(MibemexVariables.GetData<String>("OfficeID"));
                // ToDictionary throws on duplicate SpecialtyIDs; a null list gives no map.
                Dictionary<String, clsSpecialtiesData> specialtyIDToData = specialtyData == null ? null : specialtyData.ToDictionary(o => o.SpecialtyID);
                if (specialtyData != null)
                {
                    ComboBox cboRequestingProviderSpecialty = (ComboBox)ht_Controls["cboRequestingProviderSpecialty"];
                    // The combo displays specialty names, and its value is the SpecialtyID.
                    cboRequestingProviderSpecialty.ValueMember = "SpecialtyID";
                    cboRequestingProviderSpecialty.DisplayMember = "Specialty";
                    // Sorting happens after the lookup map above is built, so the map is
                    // unaffected.
                    specialtyData = specialtyData.OrderBy(o => o.Specialty);
                    var lstSpecialties = specialtyData.ToList();
                    // The blank entry at index 0 has a single-space name and empty IDs, and
                    // SaveRequestingProviders treats index 0 as clearing the specialty.
                    var blankSpecialty = new clsSpecialtiesData();
                    blankSpecialty.SpecialtyID = "";
                    blankSpecialty.Specialty = " ";
                    blankSpecialty.SpecialtyNumber = "";
                    lstSpecialties.Insert(0, blankSpecialty);
                    cboRequestingProviderSpecialty.DataSource = lstSpecialties;
                    // Binding a list selects its first item, so the selection is cleared
                    // afterwards to leave the combo empty.
                    cboRequestingProviderSpecialty.SelectedItem = null;
                }
                else
                {
                    ((ComboBox)ht_Controls["cboRequestingProviderSpecialty"]).DataSource = null;
                }

                if (requestingProvidersData != null)
                {
                    // The same sequence that fills the grid is handed back through rpList.
                    rpList = requestingProvidersData;
                    DataTable dt = new DataTable();
                    // Create Datatable columns
                    dt.Columns.Add(new DataColumn("Provider ID", typeof(string)));
                    dt.Columns.Add(new DataColumn("Last Name", typeof(string)));
                    dt.Columns.Add(new DataColumn("First Name", typeof(string)));
                    dt.Columns.Add(new DataColumn("Specialty", typeof(string)));
                    dt.Columns.Add(new DataColumn("Archived", typeof(bool)));
                    dt.Columns.Add(new DataColumn("Data", typeof(clsProvidersRequestingData)));

                    // BeginLoadData turns off notifications, index maintenance and constraints
                    // while the rows are added, and EndLoadData turns them back on.
                    dt.BeginLoadData();
                    foreach (clsProvidersRequestingData rpData in requestingProvidersData)
                    {
                        DataRow dr = dt.NewRow();
                        // Populate Datatable rows
                        dr["Provider ID"] = rpData.ProviderID;
                        dr["First Name"] = rpData.FirstName;
                        dr["Last Name"] = rpData.LastName;
                        // The record object itself goes into the Data column, from which the save
                        // and delete methods read it back.
                        dr["Data"] = rpData;
                        if (specialtyData != null && !String.IsNullOrEmpty(rpData.SpecialtyID))
                        {
                            // The specialtyData check also guarantees the map exists; an ID
                            // missing from the map shows as an empty name.
                            dr["Specialty"] = specialtyIDToData.ContainsKey(rpData.SpecialtyID) ? specialtyIDToData[rpData.SpecialtyID].Specialty : "";
                        }
                        else
                        {
                            dr["Specialty"] = "";
                        }
                        dr["Archived"] = rpData.Archive;
                        dt.Rows.Add(dr);
                    }
                    dt.EndLoadData();

                    DataGridView grdRequestingProviders = (DataGridView)ht_Controls["grdRequestingProviders"];
                    // The finished table is handed to SetGridSource rather than assigned directly
                    // to the grid.
                    SetGridSource(grdRequestingProviders, dt);
                }
                else
                {
                    // With no provider data, rpList is null and the grid is unbound.
                    rpList = null;
                    ((DataGridView)ht_Controls["grdRequestingProviders"]).DataSource = null;
                }
                // When ProductID is "1", the copy and send buttons are disabled.
                if (MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<String>("ProductID") == "1")
                {
                    ((Button)ht_Controls["bttnCopyRequestingProvider"]).Enabled = false;
                    ((Button)ht_Controls["bttnSendRequestingProvider"]).Enabled = false;
                }
            }
            catch (Exception error)
            {
                // The out parameter must be assigned on every path, including this failure path.
                rpList = null;
                // The message, stack trace and inner exception go to the console before the dialog
                // is shown.
                Console.WriteLine(error.Message);
                Console.WriteLine(error.StackTrace);
                Console.WriteLine(error.InnerException);
                frmError f = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Error,
                    DlgTitle = "Error Loading Requesting Providers",
                    DlgReason = "Unable to display Requesting Providers.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                f.e = error;
                f.ShowDialog(parentForm);
            }
        }
        #endregion
    }
}
