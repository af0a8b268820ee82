/*
 * Runs the Residents and Fee Schedules tabs of the management form. Residents can be copied in
 * from offices chosen in an office picker, imported from a table returned by doDataImport,
 * exported to CSV, printed, saved and deleted; fee schedules can be selected, exported, saved,
 * renamed or started from a create panel. Copy and import handle duplicate IDs the same way: a
 * five-button dialog lets the user overwrite this one (Yes), overwrite every later one too
 * (Retry), skip this one (No), skip every later one without asking (Abort), or stop (Cancel). Each
 * change is recorded with clsManagement.LogManagement, persisted by SaveChanges and then
 * SaveMangementLog, and the pending log is cleared on cancel or error. After a successful change
 * the form calls LoadData and raises onDataChange with an Action and an Area.
 */
using Mibemex.Business.Reports.Reporting;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Timers;
using System.Windows.Forms;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        #region Residents
        /// <summary>
        /// Copies residents from the offices picked in the picker into the office selected on this
        /// form. For each source office it reads that office's residents, skips blank or already
        /// handled IDs, then adds a new record or overwrites FirstName, LastName and Archive on the
        /// existing one, as the user decides. Changes are saved once per source office, and one
        /// summary dialog is shown at the end.
        /// </summary>
        private void bttnCopyResident_Click(object sender, EventArgs e)
        {
            try
            {
                // Bring up an Office Picker.
                frmOfficePicker frmOfficePicker = new frmOfficePicker(this, this.SelectedOffice, null, false, true);
                // Unlock is attached only while the picker is open and detached as soon as it
                // closes.
                frmOfficePicker.onUnlock += new EventHandler(Unlock);
                DialogResult result = frmOfficePicker.ShowDialog(this);
                frmOfficePicker.onUnlock -= new EventHandler(Unlock);
                if (result == DialogResult.OK)
                {
                    // The working image is closed before every dialog and shown again after it, so
                    // it never covers a prompt; the finally block closes it on every exit.
                    cls_LoadingImage.ShowWorkingImage(false);

                    // Get the list of Office IDs that were selected, and open a connection to Office Server.
                    IEnumerable<string> officeIDs = frmOfficePicker.OfficeIDs;
                    // The target office is read once, so every copied resident goes to the office
                    // that was selected when the copy started.
                    string selectedOfficeID = this.SelectedOffice.OfficeID;
                    if (officeIDs != null)
                    {

                        // eOff only hands out contexts: GetEntity opens a new one for each source
                        // office, and the using block disposes it when that office is done.
                        clsOffice eOff = new clsOffice();
                        // Loop through each one to add the Residents.
                        bool retry = false, abort = false, no = false;
                        int addedResidents = 0;
                        // The set spans all source offices, so an ID found in two of them is
                        // copied only from the first office listed. It stores the trimmed ID, so "
                        // R1 " and "R1" count as the same resident.
                        HashSet<string> processedIDs = new HashSet<string>();

                        foreach (string officeIDSelected in officeIDs)
                        {
                            using (var office = eOff.GetEntity(false))
                            {
                                Residents res = new Residents();
                                IEnumerable<clsResidentsData> residents = res.GetResidents(officeIDSelected);

                                // Counts only this source office's changes, so SaveChanges and the
                                // log save run only for offices that changed something.
                                int residentsAdded = 0;
                                foreach (clsResidentsData newResident in residents)
                                {
                                    String residentID = newResident.ResidentID?.Trim() ?? "";
                                    // A null ID becomes empty through the null-coalescing step, so
                                    // null, empty and all-whitespace IDs are all skipped here.
                                    if (processedIDs.Contains(residentID) || residentID.Length == 0) { continue; }
                                    processedIDs.Add(residentID);
                                    clsResidentsData existingResident = res.GetResident(selectedOfficeID, newResident.ResidentID);

                                    // If we encounter a resident that has the same ID, ask the User if they want to overwrite the resident.
                                    if (existingResident != null && !retry && !abort)
                                    {
                                        DialogInfo info = new DialogInfo();
                                        info.DlgButtons = DialogButtons.YesRetryNoAbortCancel;
                                        info.DlgTitle = "Copy Resident(s)";
                                        info.DlgReason = $"Resident [{newResident.ResidentID}] Exists";
                                        info.DlgMessage = $"Would you like to overwrite the existing Resident?";
                                        info.DlgType = DialogType.Information;

                                        frmError error = new frmError(info);
                                        cls_LoadingImage.CloseWorkingImage();
                                        DialogResult decision = error.ShowDialog(this);
                                        // Both answers overwrite this resident; Retry also sets
                                        // retry, so no prompt is shown for later duplicates. no is
                                        // reset because a write has now happened.
                                        if (decision == DialogResult.Yes || decision == DialogResult.Retry)
                                        {
                                            cls_LoadingImage.ShowWorkingImage(false);
                                            if (decision == DialogResult.Retry) { retry = true; }
                                            existingResident.FirstName = newResident.FirstName;
                                            existingResident.LastName = newResident.LastName;
                                            existingResident.Archive = newResident.Archive;
                                            res.UpdateResidents(existingResident);
                                            residentsAdded++;
                                            no = false;
                                            clsManagement.LogManagement(existingResident, "Resident");
                                            continue; //Found existing resident and requested to overwrite
                                        }
                                        else if (decision == DialogResult.No)
                                        {
                                            cls_LoadingImage.ShowWorkingImage(false);
                                            // Skips only this resident; the flag affects nothing
                                            // but the final message.
                                            no = true;
                                            continue; //Found existing resident and requested not to overwrite
                                        }
                                        else if (decision == DialogResult.Abort)
                                        {
                                            cls_LoadingImage.ShowWorkingImage(false);
                                            // After Abort, every later duplicate fails all three
                                            // branches below and is left unchanged, while
                                            // residents not yet in the target office are still
                                            // added.
                                            abort = true;
                                            continue;
                                        }
                                        else if (decision == DialogResult.Cancel)
                                        {
                                            // Cancel ends the whole copy. The log is cleared and
                                            // SaveChanges is never called for the current source
                                            // office; source offices finished earlier were already
                                            // saved.
                                            cls_LoadingImage.CloseWorkingImage();
                                            clsManagement.ClearManagementLog();
                                            return;
                                        } //End user decision
                                    }
                                    else if (existingResident != null && retry != false)
                                    {
                                        // Reached only after a Retry answer: the duplicate is
                                        // overwritten without asking.
                                        cls_LoadingImage.ShowWorkingImage(false);
                                        existingResident.FirstName = newResident.FirstName;
                                        existingResident.LastName = newResident.LastName;
                                        existingResident.Archive = newResident.Archive;
                                        res.UpdateResidents(existingResident);
                                        residentsAdded++;
                                        clsManagement.LogManagement(existingResident, "Resident");
                                    }
                                    else if (existingResident == null)
                                    {
                                        // A resident missing from the target office is created
                                        // under the target office's ID, with name and Archive
                                        // copied from the source.
                                        existingResident = new clsResidentsData();
                                        existingResident.ResidentID = newResident.ResidentID;
                                        existingResident.OfficeID = selectedOfficeID;
                                        existingResident.FirstName = newResident.FirstName;
                                        existingResident.LastName = newResident.LastName;
                                        existingResident.Archive = newResident.Archive;
                                        res.AddResidents(existingResident);
                                        residentsAdded++;
                                        clsManagement.LogManagement(existingResident, "Resident");
                                    }
                                }

                                // Save changes if residents exist to be saved
                                if (residentsAdded > 0)
                                {
                                    // One save per source office, logged as "Received From" with
                                    // that source office's ID.
                                    office.SaveChanges();
                                    clsManagement.SaveMangementLog(this.SelectedUser, "Received From", "Resident", officeIDSelected);
                                }
                                addedResidents += residentsAdded;
                            }
                        }
                        // No Residents added.
                        if (addedResidents == 0)
                        {
                            // If the user never declined or aborted, nothing was copied because
                            // the sources had nothing new, and the text is plural when more than
                            // one office was picked. Otherwise it says every resident already
                            // exists in this office.
                            DialogInfo info = new DialogInfo();
                            info.DlgTitle = "No Residents Copied";
                            if (!abort && !no)
                            {
                                if (officeIDs.Count() > 1) { info.DlgReason = $"The offices you attempted to copy from have no Residents."; }
                                else { info.DlgReason = $"The office you attempted to copy from has no Residents."; }
                            }
                            else { info.DlgReason = $"There are no Residents to copy that don't already exist in the current office."; }
                            info.DlgType = DialogType.Information;

                            frmError error = new frmError(info);
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult decision = error.ShowDialog(this);
                        }
                        else // Import was successful.
                        {
                            // Refreshes the form before the completion dialog, then tells
                            // listeners that residents were saved.
                            LoadData();
                            DialogInfo info = new DialogInfo();
                            info.DlgButtons = DialogButtons.OK;
                            info.DlgTitle = "Copying Resident(s)";
                            info.DlgReason = $"Copying Resident(s) Completed.";
                            info.DlgMessage = $"";
                            info.DlgType = DialogType.Information;

                            frmError error = new frmError(info);
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult decision = error.ShowDialog(this);
                            if (onDataChange != null) { onDataChange(null, new DataChangeEventArg() { Action = "Save", Area = "Resident" }); }
                        }
                    }
                }
                else if (result == DialogResult.Abort)
                {
                    // An Abort from the picker closes this form and passes Abort on as its own
                    // result.
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
            catch (Exception eGeneric)
            {
                // Any failure drops the pending log entries and shows a general error with the
                // exception attached.
                clsManagement.ClearManagementLog();
                DialogInfo info = new DialogInfo();
                info.DlgButtons = DialogButtons.OK;
                info.DlgTitle = $"Error Copying Resident(s)";
                info.DlgReason = "The Resident(s) did not Copy.";
                info.DlgMessage = $"Please check your read/write permissions or your network connection.";
                info.DlgType = DialogType.Error;
                frmError frmErr = new frmError(info);
                frmErr.e = eGeneric;
                cls_LoadingImage.CloseWorkingImage();
                frmErr.ShowDialog(this);
            }
            finally
            {
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Imports residents from the table returned by doDataImport into the office. Both timers
        /// are stopped for the whole import and restarted on every exit path. Each row is checked:
        /// a blank ID counts as an empty row, and an ID or name longer than its text box's
        /// MaxLength is counted and skipped. Unlike the copy, every write is saved with a single
        /// SaveChanges at the end.
        /// </summary>
        private void bttnImportResident_Click(object sender, EventArgs e)
        {
            try
            {
                // Stopping the idle and poll timers keeps them from firing during the file dialog
                // and the import loop.
                if (frm_Main_IdleTimer != null) { frm_Main_IdleTimer.Stop(); }
                if (frm_Main_PollTimer != null) { frm_Main_PollTimer.Stop(); }
                DataTable importData = doDataImport(this, "Resident", true);
                // When no table comes back the import ends with no changes and the timers are
                // restarted.
                if (importData == null)
                {
                    if (frm_Main_IdleTimer != null) { frm_Main_IdleTimer.Start(); }
                    if (frm_Main_PollTimer != null) { frm_Main_PollTimer.Start(); }
                    return;
                }
                cls_LoadingImage.ShowWorkingImage(false);
                using (var office = new clsOffice().GetEntity(false))
                {
                    // Holds every ID written in this import. All three branches below require the
                    // ID to be absent from it, so a second row with the same ID is dropped
                    // silently; for example, if two rows both have "R1", only the first is
                    // applied.
                    HashSet<string> overWritten = new HashSet<string>();

                    // Loop through each imported row to add the Resident to the office.
                    bool retry = false, abort = false, no = false;
                    int addedResidents = 0, emptyRowCount = 0;
                    // The limits come from the edit boxes, so imported values obey the same
                    // lengths as typed ones; for example, if txtResidentID.MaxLength is 10, an
                    // 11-character ID adds one to resIDErrCount and its row is skipped.
                    int idMax = txtResidentID.MaxLength;
                    int firstNameMax = txtResidentFirstName.MaxLength;
                    int lastNameMax = txtResidentLastName.MaxLength;

                    //Tracks of errors
                    int resIDErrCount = 0, resFirstErrCount = 0, resLastErrCount = 0;

                    foreach (DataRow row in importData.Rows)
                    {
                        // Only the ID is trimmed; names keep any spaces, and those spaces count
                        // toward their length limits.
                        string id = row["ResidentID"].ToString().Trim();
                        if (string.IsNullOrEmpty(id)) { emptyRowCount++; continue; }
                        else if (id.Length > idMax) { resIDErrCount++; continue; }

                        string lastName = row["Last Name"].ToString();
                        // Empty names are allowed; only names that are too long are rejected. The
                        // checks run ID, then last name, then first name, so a bad row is counted
                        // once, under the first check it fails.
                        if (!string.IsNullOrEmpty(lastName) && lastName.Length > lastNameMax) { resLastErrCount++; continue; }

                        string firstName = row["First Name"].ToString();
                        if (!string.IsNullOrEmpty(firstName) && firstName.Length > firstNameMax) { resFirstErrCount++; continue; }

                        bool addResident = false;

                        Residents res = new Residents();
                        clsResidentsData resident = res.GetResident(MibemexVariables.GetData<string>("OfficeID"), id);

                        // Asks about an existing resident only when no earlier choice applies; the
                        // prompt and its answers work as in the copy.
                        if (resident != null && !retry && !abort && !overWritten.Contains(id))
                        {
                            DialogInfo info = new DialogInfo();
                            info.DlgButtons = DialogButtons.YesRetryNoAbortCancel;
                            info.DlgTitle = "Import Resident(s)";
                            info.DlgReason = $"Resident [{id}] Exists";
                            info.DlgMessage = $"Would you like to overwrite the existing Resident?";
                            info.DlgType = DialogType.Information;

                            frmError error = new frmError(info);
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult decision = error.ShowDialog(this);
                            // These answers only set addResident; the write happens below, in one
                            // place for new and existing records.
                            if (decision == DialogResult.Yes || decision == DialogResult.Retry)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                if (decision == DialogResult.Retry) { retry = true; }
                                addResident = true;
                                no = false;
                            }
                            else if (decision == DialogResult.No)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                no = true;
                            }
                            else if (decision == DialogResult.Abort)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                abort = true;
                            }
                            else if (decision == DialogResult.Cancel)
                            {
                                // Cancel restarts the timers, clears the log and returns before
                                // the single SaveChanges, so that save never runs for this import.
                                cls_LoadingImage.CloseWorkingImage();
                                // Turn idle polling back on if Cancel
                                if (frm_Main_IdleTimer != null) { frm_Main_IdleTimer.Start(); }
                                if (frm_Main_PollTimer != null) { frm_Main_PollTimer.Start(); }
                                clsManagement.ClearManagementLog();
                                return;
                            }
                            if (retry) { cls_LoadingImage.ShowWorkingImage(false); }
                        }
                        else if (resident != null && retry != false && !overWritten.Contains(id))
                        {
                            cls_LoadingImage.ShowWorkingImage(false);
                            addResident = true;
                        }
                        else if (resident == null && !overWritten.Contains(id))
                        {
                            addResident = true;
                        }
                        // New residents get the trimmed ID and the officeID field; names are set
                        // as read, and Archive is converted from the row with
                        // DataConversion.ToBoolean. The ID is then added to overWritten.
                        if (addResident)
                        {
                            bool newResident = (resident == null);
                            if (newResident)
                            {
                                resident = new clsResidentsData();
                                resident.ResidentID = id;
                                resident.OfficeID = officeID;
                            }
                            resident.FirstName = firstName;
                            resident.LastName = lastName;
                            resident.Archive = DataConversion.ToBoolean(row["Archive"]);
                            if (newResident)
                            {
                                res.AddResidents(resident);
                            }
                            else
                            {
                                res.UpdateResidents(resident);
                            }
                            clsManagement.LogManagement(resident, "Resident");
                            addedResidents++;
                            overWritten.Add(id);
                        }
                    }
                    // Skipped rows are reported in their own error dialog before the summary, even
                    // when other rows were imported.
                    bool hadError = (emptyRowCount > 0) || (resIDErrCount > 0) || (resFirstErrCount > 0) || (resLastErrCount > 0);
                    if (hadError)
                    {
                        // The total across all four counters sets plural; for example, one empty
                        // row plus one over-long first name gives 2, so the text is plural.
                        bool plural = (emptyRowCount + resIDErrCount + resFirstErrCount + resLastErrCount) > 1;
                        var pairs = new List<Tuple<string, int>>();
                        if (emptyRowCount > 0)
                        {
                            // A limit of 0 marks the empty-ID case; the other entries carry the
                            // field's maximum length. GetInvalidImportFieldMessage turns these
                            // pairs into a title (Item1) and a reason (Item2).
                            pairs.Add(new Tuple<string, int>("Resident ID", 0));
                        }
                        if (resIDErrCount > 0)
                        {
                            pairs.Add(new Tuple<string, int>("Resident ID", idMax));
                        }
                        if (resFirstErrCount > 0)
                        {
                            pairs.Add(new Tuple<string, int>("First Name", firstNameMax));
                        }
                        if (resLastErrCount > 0)
                        {
                            pairs.Add(new Tuple<string, int>("Last Name", lastNameMax));
                        }
                        var hadErrorMessage = GetInvalidImportFieldMessage("Resident", "Residents", plural, pairs);
                        DialogInfo invalidInfo = new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = hadErrorMessage.Item1,
                            DlgReason = hadErrorMessage.Item2,
                            DlgMessage = "",
                            DlgType = DialogType.Error
                        };
                        frmError validationError = new frmError(invalidInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult decision = validationError.ShowDialog(this);
                    }
                    // Nothing was written: the text says the file had no residents unless the user
                    // declined or aborted, in which case every resident already exists.
                    if (addedResidents == 0)
                    {
                        DialogInfo info = new DialogInfo();
                        info.DlgTitle = "No Resident Imported";
                        if (!abort && !no)
                        {
                            info.DlgReason = $"The file you attempted to import from has no Residents.";
                        }
                        else { info.DlgReason = $"There are no Residents to import that don't already exist in the current office."; }
                        info.DlgType = DialogType.Information;

                        frmError error = new frmError(info);
                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult decision = error.ShowDialog(this);
                    }
                    else // Import was successful.
                    {
                        // One save for the whole import, logged as "Imported" with no office ID,
                        // then the form is refreshed and listeners are notified.
                        office.SaveChanges();
                        clsManagement.SaveMangementLog(this.SelectedUser, "Imported", "Resident", null);
                        LoadData();
                        DialogInfo info = new DialogInfo();
                        info.DlgButtons = DialogButtons.OK;
                        info.DlgTitle = "Importing Resident(s)";
                        info.DlgReason = $"Importing Resident(s) Completed.";
                        info.DlgMessage = $"";
                        info.DlgType = DialogType.Information;

                        frmError error = new frmError(info);
                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult decision = error.ShowDialog(this);
                        if (onDataChange != null) { onDataChange(null, new DataChangeEventArg() { Action = "Save", Area = "Resident" }); }
                    }
                }
            }
            catch (ImportException iEx)
            {
                // The catch order picks the message: problems with the import content show the
                // exception's own message, system exceptions point to file permissions or the file
                // being open elsewhere, and anything else points to permissions or the network.
                // Each clears the pending log.
                clsManagement.ClearManagementLog();
                DialogInfo info = new DialogInfo();
                info.DlgButtons = DialogButtons.OK;
                info.DlgTitle = $"Error Importing Resident(s)";
                info.DlgReason = "There was problem with the contents of the import file.";
                info.DlgMessage = iEx.Message;
                info.DlgType = DialogType.Error;
                frmError frmErr = new frmError(info);
                frmErr.e = iEx;
                cls_LoadingImage.CloseWorkingImage();
                frmErr.ShowDialog(this);
            }
            catch (SystemException sysEx)
            {
                clsManagement.ClearManagementLog();
                DialogInfo info = new DialogInfo();
                info.DlgButtons = DialogButtons.OK;
                info.DlgTitle = $"Error Importing Resident(s)";
                info.DlgReason = "The Resident(s) did not Import.";
                info.DlgMessage = $"Please check your read/write permission to the file and that it is not open in any other program.";
                info.DlgType = DialogType.Error;
                frmError frmErr = new frmError(info);
                frmErr.e = sysEx;
                cls_LoadingImage.CloseWorkingImage();
                frmErr.ShowDialog(this);
            }
            catch (Exception eGeneric)
            {
                clsManagement.ClearManagementLog();
                DialogInfo info = new DialogInfo();
                info.DlgButtons = DialogButtons.OK;
                info.DlgTitle = $"Error Importing Resident(s)";
                info.DlgReason = "The Resident(s) did not Import.";
                info.DlgMessage = $"Please check your read/write permissions or your network connection.";
                info.DlgType = DialogType.Error;
                frmError frmErr = new frmError(info);
                frmErr.e = eGeneric;
                cls_LoadingImage.CloseWorkingImage();
                frmErr.ShowDialog(this);
            }
            finally
            {
                // Turn idle polling back on
                if (frm_Main_IdleTimer != null) { frm_Main_IdleTimer.Start(); }
                if (frm_Main_PollTimer != null) { frm_Main_PollTimer.Start(); }
            }
        }

        private void bttnExportResident_Click(object sender, EventArgs e)
        {
            // Exports the rows of the resident grid to CSV.
            cls_Management.ExportToCSV("Resident", grdResident);
        }

        private void bttnCloseResident_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds XML from the resident grid and passes it to the report options dialog, with
        /// Unlock attached only while that dialog is open. If the dialog is already disposed after
        /// it is built, nothing is shown; an Abort answer closes this form with Abort.
        /// </summary>
        private void bttnPrintResident_Click(object sender, EventArgs e)
        {
            string type = "Resident";
            string printData = makeXML(grdResident, type);
            using (frmReportOptionsMin options = new frmReportOptionsMin(printData, type, this, null, false))
            {
                if (!options.IsDisposed)
                {
                    options.onUnlock += new EventHandler(Unlock);
                    DialogResult decision = options.ShowDialog(this);
                    options.onUnlock -= new EventHandler(Unlock);
                    if (decision == DialogResult.Abort)
                    {
                        DialogResult = DialogResult.Abort;
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// Saves the resident being edited. An ID that is empty after trimming is refused with a
        /// warning. Otherwise the record comes from the selected grid row whose "Resident ID" cell
        /// exactly equals the untrimmed text box value, and is null when no row matches.
        /// cls_Management.SaveResident returns the saved record or null; null is reported as the ID
        /// having been created by another user, and listeners are notified only when the save
        /// succeeds.
        /// </summary>
        private void bttnSaveResident_Click(object sender, EventArgs e)
        {
            cls_LoadingImage.ShowWorkingImage(false);
            if (txtResidentID.Text.Trim().Length <= 0)
            {
                cls_LoadingImage.CloseWorkingImage();
                DialogInfo info = new DialogInfo();
                info.DlgButtons = DialogButtons.OK;
                info.DlgType = DialogType.Warning;
                info.DlgTitle = $"Error Saving Resident";
                info.DlgReason = "The Resident must have an ID.";
                info.DlgMessage = $"Please enter an ID for the Resident.";

                frmError error = new frmError(info);
                error.ShowDialog(this);
                return;
            }
            clsResidentsData resident = grdResident.SelectedRows
            .Cast<DataGridViewRow>()
            .Where(p => p.Cells["Resident ID"].Value.ToString() == txtResidentID.Text)
            .Select(p => (clsResidentsData)p.Cells["Data"].Value)
            .FirstOrDefault();
            lastSavedRes = cls_Management.SaveResident(resident);
            if (onDataChange != null && lastSavedRes != null) { onDataChange(null, new DataChangeEventArg() { Action = "Save", Area = "Resident" }); }
            else if (lastSavedRes == null)
            {
                cls_LoadingImage.CloseWorkingImage();
                MessageBox.Show(this, "Another user has already created a Resident with this ID.");
                // The working image is shown again after the message so that it covers the
                // LoadData reload, and it is closed at the end.
                cls_LoadingImage.ShowWorkingImage(false);
            }
            LoadData();

            cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Deletes the selected residents after a Yes/No confirmation whose title carries the
        /// count: three rows give "Delete 3 Residents?", one gives "Delete 1 Resident?". Each row
        /// is passed to DeleteResidents, the log is saved once as "Deleted", listeners are
        /// notified, and the grid is reloaded.
        /// </summary>
        private void bttnDeleteResident_Click(object sender, EventArgs e)
        {
            if (grdResident.SelectedRows.Count <= 0) { return; }

            DialogInfo info = new DialogInfo();
            info.DlgButtons = DialogButtons.YesNo;
            int selected = grdResident.SelectedRows.Count;
            info.DlgTitle = $"Delete {selected} Resident{((selected > 1) ? "s" : "")}?";
            info.DlgMessage = $"Are you sure you want to delete the selected resident(s)?";
            info.DlgType = DialogType.Warning;

            frmError error = new frmError(info);
            DialogResult decision = error.ShowDialog(this);
            if (decision == DialogResult.Yes)
            {
                cls_LoadingImage.ShowWorkingImage(false);
                foreach (DataGridViewRow row in grdResident.SelectedRows)
                {
                    // Resident to delete is owned by Selected Office.
                    string officeID = this.SelectedOffice.OfficeID;
                    string serialID = row.Cells["Resident ID"].Value.ToString();

                    cls_Management.DeleteResidents(row);
                }
                clsManagement.SaveMangementLog(this.SelectedUser, "Deleted", "Resident");

                if (onDataChange != null) { onDataChange(null, new DataChangeEventArg() { Action = "Delete", Area = "Resident" }); }

                LoadData();
                {
                    cls_LoadingImage.CloseWorkingImage();
                }
            }
        }

        /// <summary>
        /// Each selection change reloads the resident data through cls_Management.
        /// </summary>
        private void grdResident_SelectionChanged(object sender, EventArgs e)
        {
            cls_Management.LoadResidentData();
        }
        #endregion

        #region FeeSchedules
        /// <summary>
        /// Exporting needs a selected schedule; the management log is cleared after the export.
        /// </summary>
        private void bttnExportFees_Click(object sender, EventArgs e)
        {
            if (cboFeeSchedule.SelectedItem == null)
            {
                MessageBox.Show(this, $"There is no Fee Schedule selected.", $"No Fee Schedule Selected");
                return;
            }
            cls_Management.ExportFeeScheduleToCSV();
            clsManagement.ClearManagementLog();
        }

        /// <summary>
        /// Switches to another fee schedule. The old selection and scroll position are reset first
        /// so they don't carry over to the new schedule. The schedule is then formatted and loaded,
        /// the archive box mirrors its Archive flag (false when it loads as null), and the tree
        /// selection is cleared before the grid is filled. The wait cursor is restored in finally,
        /// even if loading throws.
        /// </summary>
        private void cboFeeSchedule_SelectedIndexChanged(object sender, EventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // Reset the selection and scroll position when changing selected schedule
                this.grdFeeSchedule.ClearSelection();
                if (this.grdFeeSchedule.Rows.Count > 0)
                {
                    // Only set when rows exist; with an empty grid, row index 0 would be out of
                    // range.
                    this.grdFeeSchedule.FirstDisplayedScrollingRowIndex = 0;
                }

                cls_Management.FormatFeeSchedule();
                this.currentFeeSchedule = cls_Management.LoadFeeSchedule();
                cbxArchiveFeeSchedule.Checked = this.currentFeeSchedule?.Archive ?? false;
                // Reset the selected item in the tree.
                this.treeFeeSchedule.SelectedNode = null;
                cls_Management.LoadFeeScheduleGrid();
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Picking a tree node reloads the fee grid under the working image.
        /// </summary>
        private void treeFeeSchedule_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            cls_LoadingImage.ShowWorkingImage(false);
            cls_Management.LoadFeeScheduleGrid();
            cls_LoadingImage.CloseWorkingImage();
        }

        private void grdFeeSchedule_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Saves the selected schedule and notifies listeners. The name is read before LoadData
        /// repopulates the combo, so the same schedule can be selected again by name afterwards.
        /// </summary>
        private void bttnSave_Click(object sender, EventArgs e)
        {
            if (cboFeeSchedule.SelectedItem == null)
            {
                MessageBox.Show(this, $"There is no Fee Schedule selected.", $"No Fee Schedule Selected");
                return;
            }
            cls_LoadingImage.ShowWorkingImage(false);
            lastSavedFS = cls_Management.SaveFeeSchedule();

            if (onDataChange != null) { onDataChange(null, new DataChangeEventArg() { Action = "Save", Area = "Feeschedule" }); }

            string selected = currentFeeSchedule.FeeScheduleName;
            LoadData();
            cls_Management.SelectFeeSchedule(selected);
            cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Opens the cell editor as soon as a cell is entered, with its text selected, so typing
        /// replaces the value.
        /// </summary>
        private void grdFeeSchedule_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            grdFeeSchedule.BeginEdit(true);
        }
        /// <summary>
        /// Only reveals the create panel; nothing is saved here.
        /// </summary>
        private void bttnNew_Click(object sender, EventArgs e)
        {
            pnlCreateFeeschedule.Visible = true;
        }
        /// <summary>
        /// Renames the current schedule to the name entered in the dialog, reloads, selects it
        /// again by the new name and notifies listeners. Nothing happens unless the dialog returns
        /// OK.
        /// </summary>
        private void bttnRename_Click(object sender, EventArgs e)
        {
            using (frmFeeScheduleName frmName = new frmFeeScheduleName())
            {
                if (frmName.ShowDialog(this) == DialogResult.OK)
                {
                    string feeScheduleName = frmName.FeeScheduleName;

                    cls_Management.RenameFeeSchedule(feeScheduleName);

                    LoadData();
                    cls_Management.SelectFeeSchedule(feeScheduleName);
                    // Tell any applicable forms that the Fee Schedule has changed

                    if (onDataChange != null) { onDataChange(null, new DataChangeEventArg() { Action = "Save", Area = "Feeschedule" }); }

                    if (isUpdatingVisit && callingParent != null)
                    {
                        // When this form is updating a visit for a calling parent, the renamed
                        // schedule selected in the combo is recorded as the last saved one.
                        lastSavedFS = (clsFeeScheduleWithoutXMLData)cboFeeSchedule.SelectedItem;
                    }
                }
            }
        }
        #endregion
    }
}
