/*
 * Handles the requesting-provider tab of the management form and the command that copies residents
 * into other offices. The import handler reads rows from doDataImport and rejects rows whose ID or
 * names break the text box length limits. For each provider that already exists it asks whether to
 * overwrite, and it caches specialty lookups; it then saves, logs and reloads the grid. Save,
 * delete, print, export and search work on grdRequestingProviders through cls_Management and
 * SearchDataGridView, and save, delete and import reload with LoadData and can raise onDataChange.
 * Log entries gathered with LogManagement are written by SaveMangementLog on success and dropped
 * by ClearManagementLog on cancel or error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.Dialog.DialogInfo;
using Mibemex.Dialog;
using System.Collections;
using System.Data;
using Mibemex.Business;
using System.Linq.Expressions;
using System.Data.Entity.Core.Objects;
using Mibemex.DataAccess.Office;
using Mibemex.Business.Reports.Reporting;
using System.Media;
using System.Transactions;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using System.Data.Entity.Core.EntityClient;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;
using System.Net.Mail;
using Mibemex.UIControls.Reports;
using System.Xml.Serialization;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        /// <summary>
        /// Imports requesting providers from a file chosen through doDataImport. Each row is
        /// validated, then inserted or updated in the current office, with the user asked about IDs
        /// that already exist. Changes are saved only when at least one provider was imported. The
        /// timers are stopped for the whole run and restarted in the finally block, so they resume
        /// on every exit path, including the early return when no file data comes back.
        /// </summary>
        private void bttnImportRequestingProvider_Click(object sender, EventArgs e)
        {
            try
            {
                // Pausing the idle and poll timers keeps them from firing while modal dialogs and
                // database work are in progress.
                if (frm_Main_IdleTimer != null) { frm_Main_IdleTimer.Stop(); }
                if (frm_Main_PollTimer != null) { frm_Main_PollTimer.Stop(); }

                // A null table means no data came back from the import step, so there is nothing
                // to process; the finally block still restarts the timers.
                DataTable dt = doDataImport(this, "RequestingProvider", true);
                if (dt == null) { return; }

                cls_LoadingImage.ShowWorkingImage(false);

                using (var efOffice = new DataAccess.Office.clsOffice().GetEntity(false))
                {
                    // Holds IDs already imported in this run, so a later row with the same
                    // Provider ID fails all three canImport branches and the first occurrence in
                    // the file wins.
                    HashSet<string> requestingProvidersToSkip = new HashSet<string>();
                    // Set when the user answers Retry, which this code treats as overwriting this
                    // and every later existing provider without asking again.
                    bool ignoreExistingRequestingProviders = false;
                    // Set by Abort: after that, existing providers are no longer prompted for or
                    // overwritten, but rows with new IDs are still inserted.
                    bool abortImport = false;
                    // Tracks the last per-provider answer: set by No, cleared by Yes or Retry. It
                    // is only read to pick the wording of the "nothing imported" message.
                    bool skipExistingRequestingProviders = false;
                    int rpCount = 0;

                    // Import-specific Errors
                    var rpMissingCount = 0; // Missing Requesting Provider ID  
                    var rpTooLonglastName = 0;
                    var rpTooLongFirstName = 0;
                    var rpTooLongCount = 0;  // Requesting Provider ID Too Long

                    // The limits come from the edit text boxes, so imported values can never be
                    // longer than the form itself would accept.
                    var rpIDMaxLength = txtRequestingProviderID.MaxLength;
                    var rpFirstNameMaxLength = txtRequestingProviderFirstName.MaxLength;
                    var rpLastNameMaxLength = txtRequestingProviderLastName.MaxLength;

                    // Key is the Specialty from the import; value is the SpecialtyID from our SW DB which matches the description
                    Dictionary<string, string?> SpecialtyMapping = new();

                    #region fill requesting providers with data from dt

                    // Each row passes the checks in order (missing ID, ID too long, last name too
                    // long, first name too long), and the first failure counts the row and skips
                    // it. A 25-character ID with a limit of 20 raises only rpTooLongCount, and its
                    // names are never checked.
                    foreach (DataRow importRow in dt.Rows)
                    {
                        // Trimming means an ID made only of spaces counts as missing, and
                        // surrounding spaces never reach the stored ID or the length check.
                        string rpID = importRow["ProviderID"].ToString().Trim();

                        #region error validation

                        if (string.IsNullOrEmpty(rpID))
                        {
                            rpMissingCount++;
                            continue;
                        }

                        if (rpID.Length > rpIDMaxLength)
                        {
                            rpTooLongCount++;
                            continue;
                        }

                        // NOTE: we aren't checking that First Name or Last Name are empty, because one of them might be empty.

                        var importLastName = importRow["Last Name"].ToString();
                        // An empty name passes, so a row with only a first or only a last name is
                        // still accepted.
                        if (!string.IsNullOrEmpty(importLastName) && importLastName.Length > rpLastNameMaxLength)
                        {
                            rpTooLonglastName++;
                            continue;
                        }

                        var importFirstName = importRow["First Name"].ToString();
                        if (!string.IsNullOrEmpty(importFirstName) && importFirstName.Length > rpFirstNameMaxLength)
                        {
                            rpTooLongFirstName++;
                            continue;
                        }
                        
                        #endregion

                        var pr = new DataAccess.Office.ProvidersRequesting.ProvidersRequesting();
                        // Looks up the provider by office and ID; a non-null result means the row
                        // will update an existing record instead of inserting one.
                        var prData = pr.GetProviderRequesting(MibemexVariables.GetData<string>("OfficeID"), rpID);

                        bool canImport = false;
                        
                        // Asks about an existing provider only while no blanket answer applies:
                        // not after Retry, not after Abort, and not for an ID already imported
                        // earlier in this file.
                        if (prData is not null && !ignoreExistingRequestingProviders && !abortImport && !requestingProvidersToSkip.Contains(rpID))
                        { // Does the requesting provider already exist? Would you like to overwrite?
                            DialogInfo dlgInfo = new DialogInfo()
                            {
                                DlgButtons = DialogButtons.AllNoAbortCancel,
                                DlgTitle = "Import Requesting Provider(s)",
                                DlgReason = $"Requesting Provider [{rpID}] Exists",
                                DlgMessage = $"Would you like to overwrite the existing Requesting Provider?",
                                DlgType = DialogType.OK
                            };

                            frmError box = new frmError(dlgInfo);

                            // The working image is closed before each modal prompt so it does not
                            // cover the dialog, and it is shown again after non-cancel answers.
                            cls_LoadingImage.CloseWorkingImage();
                            var res = box.ShowDialog(this);
                            if (res == DialogResult.Yes || res == DialogResult.Retry)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);

                                if (res == DialogResult.Retry) { ignoreExistingRequestingProviders = true; }
                                canImport = true;
                                skipExistingRequestingProviders = false;
                            }
                            else if (res == DialogResult.No)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                skipExistingRequestingProviders = true;
                            }
                            else if (res == DialogResult.Abort)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                abortImport = true;
                            }
                            else if (res == DialogResult.Cancel)
                            {
                                cls_LoadingImage.CloseWorkingImage();
                                if (frm_Main_IdleTimer != null) { frm_Main_IdleTimer.Start(); }
                                if (frm_Main_PollTimer != null) { frm_Main_PollTimer.Start(); }
                                clsManagement.ClearManagementLog();
                                return;
                            }

                            if (ignoreExistingRequestingProviders) { cls_LoadingImage.ShowWorkingImage(false); }
                        }
                        else if (prData is not null && ignoreExistingRequestingProviders && !requestingProvidersToSkip.Contains(rpID))
                        {
                            cls_LoadingImage.ShowWorkingImage(false);
                            canImport = true;
                        } else if (prData is null && !requestingProvidersToSkip.Contains(rpID))
                        {
                            canImport = true;
                        }

                        if (canImport)
                        {
                            // Decided before prData is replaced, because it later picks
                            // AddProviderRequesting or UpdateProvidersRequesting.
                            bool insert = prData is null;
                            if (insert) {
                                prData = new DataAccess.Office.ProvidersRequesting.clsProvidersRequestingData
                                {
                                    ProviderID = rpID,
                                    OfficeID = officeID
                                };
                            }

                            // An empty specialty clears SpecialtyID. Any other text is matched
                            // against the office's Specialties by description, and the result,
                            // including a null when nothing matches, is cached in SpecialtyMapping
                            // so each distinct text is queried once per import.
                            string? importSpecialty = importRow["Specialty"]?.ToString();

                            if (string.IsNullOrEmpty(importSpecialty))
                            {
                                prData.SpecialtyID = null;
                            } else if (SpecialtyMapping.ContainsKey(importSpecialty))
                            {
                                prData.SpecialtyID = SpecialtyMapping[importSpecialty];
                            } else
                            {
                                // FirstOrDefault gives null when no specialty with that exact text
                                // exists in the office, so an unknown specialty leaves the
                                // provider without one.
                                string specialtyID = efOffice.Specialties.Where(o => o.Specialty == importSpecialty && o.OfficeID == officeID).Select(o => o.SpecialtyID).FirstOrDefault();
                                SpecialtyMapping[importSpecialty] = specialtyID;
                                prData.SpecialtyID = specialtyID;
                            }

                            // Names are stored as read, without trimming, unlike the ID.
                            prData.FirstName = importFirstName.ToString();
                            prData.LastName = importLastName.ToString();
                            prData.Archive = DataConversion.ToBoolean(importRow["Archive"]);

                            if (insert)
                            {
                                pr.AddProviderRequesting(prData);
                            } else
                            {
                                pr.UpdateProvidersRequesting(prData);
                            }

                            // Queues a log entry. It is persisted by SaveMangementLog after a
                            // successful save, or dropped by ClearManagementLog on cancel or
                            // error.
                            clsManagement.LogManagement(prData, "Requesting Provider", null);

                            rpCount++;
                            // Marking the ID here stops duplicate rows later in the file from
                            // being written again.
                            requestingProvidersToSkip.Add(rpID);
                        }
                    }

                    #endregion

                    // The four flags turn the rejection counters into the list of problems for a
                    // single summary dialog shown after all rows are processed.
                    bool errorFoundRequestingProvidersIDMissing = rpMissingCount > 0;
                    bool errorFoundRequestingProvidersIDTooLong = rpTooLongCount > 0;
                    bool errorFoundRequestingProvidersFirstNameTooLong = rpTooLongFirstName > 0;
                    bool errorFoundRequestingProvidersLastNameTooLong = rpTooLonglastName > 0;

                    // Report any validation errors
                    if (errorFoundRequestingProvidersIDMissing | errorFoundRequestingProvidersIDTooLong | errorFoundRequestingProvidersFirstNameTooLong | errorFoundRequestingProvidersLastNameTooLong)
                    {
                        // Counts rejected rows across all categories, so one bad ID plus one long
                        // first name (total 2) uses the plural wording.
                        bool multipleRPs = (rpMissingCount + rpTooLongCount + rpTooLongFirstName + rpTooLonglastName) > 1;

                        List<Tuple<string, int>> fieldIssues = new();

                        if (errorFoundRequestingProvidersIDMissing)
                        {
                            // A zero length marks the missing-ID case; the other entries carry the
                            // limit that was exceeded.
                            fieldIssues.Add(new Tuple<string, int>("Provider ID", 0));
                        }
                        if (errorFoundRequestingProvidersIDTooLong)
                        {
                            fieldIssues.Add(new Tuple<string, int>("Provider ID", rpIDMaxLength));
                        }
                        if (errorFoundRequestingProvidersFirstNameTooLong)
                        {
                            fieldIssues.Add(new Tuple<string, int>("First Name", rpFirstNameMaxLength));
                        }
                        if (errorFoundRequestingProvidersLastNameTooLong)
                        {
                            fieldIssues.Add(new Tuple<string, int>("Last Name", rpLastNameMaxLength));
                        }

                        // Item1 and Item2 of the returned pair are used as the dialog title and
                        // reason.
                        var errorMessageParts = GetInvalidImportFieldMessage("Requesting Provider", "Requesting Providers", multipleRPs, fieldIssues);

                        DialogInfo dlgInfo = new DialogInfo
                        {
                            DlgButtons = DialogButtons.None,
                            DlgTitle = errorMessageParts.Item1,
                            DlgReason = errorMessageParts.Item2,
                            DlgMessage = "",
                            DlgType = DialogType.Error
                        };

                        frmError box = new frmError(dlgInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        var res = box.ShowDialog(this);
                    }                    

                    // Zero imported rows skips SaveChanges and the log write. The message blames
                    // existing providers when the user aborted or last chose No, and otherwise
                    // says the file had none.
                    if (rpCount == 0)
                    {
                        DialogInfo dlgInfo = new DialogInfo();
                        dlgInfo.DlgTitle = "No Requesting Provider Imported";
                        //Check for cancel transaction
                        if (!abortImport && !skipExistingRequestingProviders)
                        {
                            dlgInfo.DlgReason = "The file you attempted to import from has no Requesting Providers.";
                        }
                        else
                        {
                            dlgInfo.DlgReason = "There are no Requesting Providers to import that don't already exist in the current office.";
                        }
                        dlgInfo.DlgType = DialogType.OK;
                        frmError dlg2 = new frmError(dlgInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        var res = dlg2.ShowDialog(this);
                    }
                    else
                    {
                        // Saving, logging and reloading happen only after the whole file is
                        // processed, so the grid shows the final state once.
                        efOffice.SaveChanges();

                        clsManagement.SaveMangementLog(SelectedUser, "Imported", "Requesting Provider");

                        LoadData();

                        DialogInfo dlgInfo = new DialogInfo();
                        dlgInfo.DlgButtons = DialogButtons.None;
                        dlgInfo.DlgTitle = "Importing Requesting Provider(s)";
                        dlgInfo.DlgReason = $"Importing Requesting Provider(s) Completed.";
                        dlgInfo.DlgMessage = "";
                        dlgInfo.DlgType = DialogType.OK;

                        frmError dlg2 = new frmError(dlgInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        var res = dlg2.ShowDialog(this);

                        // Tells listeners that requesting-provider data changed, so other open
                        // views can refresh.
                        onDataChange?.Invoke(null, new DataChangeEventArg() { Action = "Save", Area = "Requesting Provider" });
                    }
                }

                return;
            }
            catch (ImportException iex)
            {
                clsManagement.ClearManagementLog();
                frmError boxx = new frmError(new DialogInfo { DlgButtons = DialogButtons.None, DlgTitle = "Error Importing Requesting Provider(s)", DlgReason = "There was problem with the contents of the import file.", DlgMessage = iex.Message, DlgType = DialogType.Error }) { e = iex };
                cls_LoadingImage.CloseWorkingImage();
                boxx.ShowDialog(this);
                return;
            }
            catch (SystemException sex)
            {
                clsManagement.ClearManagementLog();
                frmError box7 = new frmError(new DialogInfo { DlgButtons = DialogButtons.None, DlgTitle = "Error Importing Requesting Provider(s)", DlgReason = "The Requesting Provider(s) did not Import.", DlgMessage = "Please check your read/write permission to the file and that it is not open in any other program.", DlgType = DialogType.Error }) { e = sex };
                cls_LoadingImage.CloseWorkingImage();
                box7.ShowDialog(this);
                return;
            }
            catch (Exception ex)
            {
                clsManagement.ClearManagementLog();
                frmError box8 = new frmError(new DialogInfo { DlgButtons = DialogButtons.None, DlgTitle = "Error Importing Requesting Provider(s)", DlgReason = "The Requesting Provider(s) did not Import.", DlgMessage = "Please check your read/write permissions or your network connection.", DlgType = DialogType.Error }) { e = ex };
                cls_LoadingImage.CloseWorkingImage();
                box8.ShowDialog(this);
                return;
            }
            finally
            {
                if (frm_Main_IdleTimer != null) { frm_Main_IdleTimer.Start(); }
                if (frm_Main_PollTimer != null) { frm_Main_PollTimer.Start(); }
            }
        }

        /// <summary>
        /// Writes the rows of grdRequestingProviders to a CSV file under the title "Requesting
        /// Providers".
        /// </summary>
        private void bttnExportRequestingProvider_Click(object sender, EventArgs e)
        {
            cls_Management.ExportToCSV("Requesting Providers", grdRequestingProviders);
        }

        /// <summary>
        /// Works as a picker only when the form has a calling parent and is updating a visit. It
        /// stores the provider object kept in the row's hidden "Data" cell and sets DialogResult to
        /// OK, which closes a modally shown form. Header cells have index -1 and are ignored.
        /// </summary>
        private void grdRequestingProviders_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && callingParent is not null && isUpdatingVisit)
            {
                lastSavedPR = (DataAccess.Office.ProvidersRequesting.clsProvidersRequestingData)grdRequestingProviders.Rows[e.RowIndex].Cells["Data"].Value;
                DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Keeps the edit fields in step with the grid selection by reloading them through
        /// cls_Management on every selection change.
        /// </summary>
        private void grdRequestingProviders_SelectionChanged(object sender, EventArgs e)
        {
            cls_Management.LoadRequestingProviderData();
        }

        /// <summary>
        /// Builds report XML from the grid and opens the print-options dialog. Unlock is subscribed
        /// only while that dialog is open and removed afterwards, so the handler does not stay
        /// attached to a disposed form. An Abort from printing is passed on by closing this form
        /// with Abort.
        /// </summary>
        private void bttnPrintRequestingProvider_Click(object sender, EventArgs e)
        {
            var Title = "Requesting Providers";
            using (var print = new frmReportOptionsMin(makeXML(grdRequestingProviders, Title), Title, this))
            {
                if (!print.IsDisposed)
                {
                    print.onUnlock += Unlock;
                    var result = print.ShowDialog(this);
                    print.onUnlock -= Unlock;
                    if (result == DialogResult.Abort)
                    {
                        DialogResult = DialogResult.Abort;
                        Close();
                    }
                }
            }
        }

        /// <summary>
        /// Saves the provider being edited, or all selected rows when more than one is selected. It
        /// then reloads the grid; the working image is shown throughout and closed at the end.
        /// </summary>
        private void bttnSaveRequestingProvider_Click(object sender, EventArgs e)
        {
            cls_LoadingImage.ShowWorkingImage(false);

            // An ID is required only for a single-record save. With two or more rows selected the
            // check is skipped because a batch save is done instead.
            if (txtRequestingProviderID.Text.Trim().Length <= 0 && grdRequestingProviders.SelectedRows.Count <= 1)
            {
                cls_LoadingImage.CloseWorkingImage();
                frmError dlg = new frmError(new DialogInfo { DlgButtons = DialogButtons.None, DlgType = DialogType.Warning, DlgTitle = "Error Saving Requesting Provider", DlgReason = "The Requesting Provider must have an ID.", DlgMessage = "Please enter an ID for the Requesting Provider." });
                dlg.ShowDialog(this);
                return;
            }
            var batchSave = false;
            if (grdRequestingProviders.SelectedRows.Count <= 1)
            {
                // Finds the selected row whose Provider ID equals the text box. No match, for
                // example when the ID was typed for a new provider, passes null to
                // SaveRequestingProvider.
                var requestingProvidersDataDB =
                grdRequestingProviders.SelectedRows.Cast<DataGridViewRow>()
                    .Where(rp => rp.Cells["Provider ID"].Value.ToString() == txtRequestingProviderID.Text)
                    .Select(rp => (DataAccess.Office.ProvidersRequesting.clsProvidersRequestingData)rp.Cells["Data"].Value)
                    .FirstOrDefault();

                lastSavedPR = cls_Management.SaveRequestingProvider(requestingProvidersDataDB);
            } else
            {
                batchSave = true;
                // The batch path does not assign lastSavedPR, so the notification below uses
                // whatever value it already holds.
                cls_Management.SaveRequestingProviders(officeID).FirstOrDefault();
            }

            if (onDataChange is not null && lastSavedPR is not null)
            {
                onDataChange.Invoke(null, new DataChangeEventArg() { Action = "Save", Area = "Requesting Provider" });
            }
            else if (lastSavedPR is null && !batchSave)
            {
                cls_LoadingImage.CloseWorkingImage();
                MessageBox.Show(this, "Another user has already created a Requesting Provider with this ID.");
                cls_LoadingImage.ShowWorkingImage(false);
            }

            LoadData();

            cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Deletes every selected provider after one confirmation whose title carries the count,
        /// e.g. "Delete 3 Requesting Providers?" or "Delete 1 Requesting Provider?". It writes one
        /// log entry for the batch, notifies listeners and reloads the grid.
        /// </summary>
        private void bttnDeleteRequestingProvider_Click(object sender, EventArgs e)
        {
            if (grdRequestingProviders.SelectedRows.Count <= 0) { return; }
            var count = grdRequestingProviders.SelectedRows.Count;
            frmError dlg = new frmError(new DialogInfo { DlgButtons = DialogButtons.YesNo, DlgTitle = string.Format($"Delete {count} Requesting Provider{(count > 1 ? "s" : "")}?"), DlgMessage = $"Are you sure you want to delete the selected requesting provider(s)?", DlgType = DialogType.Warning });

            if (dlg.ShowDialog(this) == DialogResult.Yes)
            {
                cls_LoadingImage.ShowWorkingImage(false);

                foreach (DataGridViewRow dr in grdRequestingProviders.SelectedRows)
                {
                    string officeID = SelectedOffice.OfficeID;
                    string providerId = dr.Cells["Provider ID"].Value.ToString();
                    // Each grid row is handed to cls_Management, which performs the delete for
                    // that provider.
                    cls_Management.DeleteRequestingProvider(dr);
                }

                clsManagement.SaveMangementLog(SelectedUser, "Deleted", "Requesting Provider");

                if( onDataChange is not null )
                {
                    onDataChange.Invoke(null, new DataChangeEventArg() { Action = "Delete", Area = "Requesting Provider" });
                }   

                LoadData();

                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Chooses the grid column from the radio buttons. When neither the ID nor the first-name
        /// button is checked it falls back to "Last Name", then filters grdRequestingProviders by
        /// the search text.
        /// </summary>
        private void SearchRequesting()
        {
            string searchInColumn;

            if (rbtnRequestingProviderID.Checked)
            {
                searchInColumn = "Provider ID";
            }
            else if (rbtnRequestingProviderFirstName.Checked)
            {
                searchInColumn = "First Name";
            }
            else
            {
                searchInColumn = "Last Name";
            }

            SearchDataGridView(grdRequestingProviders, searchInColumn, txtSearchRequestingProvider.Text);
        }

        private void txtSearchRequestingProvider_TextChanged(object sender, EventArgs e)
        {
            // Typing goes through RequestingSearchDebouncer instead of calling SearchRequesting
            // directly.
            RequestingSearchDebouncer.Invoke();
        }

        private void rbtnRequestingProviderSearch_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged fires for the button being unchecked as well as the one being
            // checked; acting only on the checked one runs a single search per switch.
            if (sender is RadioButton rb && rb.Checked) { SearchRequesting(); }
        }

        private void bttnCloseRequestingProvider_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Copies residents of the current office into one or more offices picked by the user. It
        /// adds missing residents and, with the user's consent, overwrites existing ones. Each
        /// target office is saved and logged only when something was sent to it. An Abort from the
        /// office picker is passed on to this form's caller.
        /// </summary>
        private void bttnSendResident_Click(object sender, EventArgs e)
        {
            try
            {
                var pickOffice = new frmOfficePicker(this, SelectedOffice, null, false, true);
                pickOffice.onUnlock += Unlock;
                var pickResult = pickOffice.ShowDialog(this);
                pickOffice.onUnlock -= Unlock;
                if (pickResult == DialogResult.OK)
                {
                    var targetOfficeIDs = pickOffice.OfficeIDs;
                    var strCurrentOfficeID = SelectedOffice.OfficeID;
                    if (targetOfficeIDs is not null)
                    {
                        var office = new DataAccess.Office.clsOffice();
                        DialogResult res;
                        var ignoreExistingResidents = false;
                        var abortImport = false;
                        var totalResidentsSent = 0;
                        // Yes sends only the residents selected in grdResident, No sends every
                        // resident of the current office, and Cancel skips the send entirely; the
                        // finally block still closes the working image.
                        DialogInfo dialogInfo = new DialogInfo() { DlgButtons = DialogButtons.YesNoCancel, DlgTitle = "Send Resident(s)", DlgReason = "Send Resident(s)", DlgMessage = "Would you like to send only the selected Residents?", DlgType = DialogType.OK };
                        frmError frmResidentSelection = new frmError(dialogInfo);
                        var result = frmResidentSelection.ShowDialog(this);

                        cls_LoadingImage.ShowWorkingImage(false);

                        IEnumerable<OfficeServer.Residents> qryGetAllResidents = null;
                        if (result != DialogResult.Cancel)
                        {
                            using (var efOffice = office.GetEntity(false))
                            {
                                if (result == DialogResult.Yes)
                                {
                                    // Reads the "Resident ID" cells of the selected grid rows; the
                                    // query below also filters on the current office, so only
                                    // residents belonging to it are sent.
                                    IEnumerable<string> qrySelectedResidents = grdResident.SelectedRows.Cast<DataGridViewRow>().Select(p => p.Cells["Resident ID"].Value).Cast<string>();
                                    qryGetAllResidents = efOffice.Residents.Where(p => qrySelectedResidents.Contains(p.ResidentID) && p.OfficeID == strCurrentOfficeID).ToList(); //Get selected current residents for office
                                }
                                else
                                {
                                    qryGetAllResidents = efOffice.Residents.Where(p => p.OfficeID == strCurrentOfficeID).ToList(); //Get all current residents for office
                                }
                                // Remembers each resident's overwrite answer across all target
                                // offices. If R1 exists in offices X and Y and the user answers No
                                // for X, then Y reuses No for R1 without asking again.
                                Dictionary<string, DialogResult> residentOverwriteOption = new();
                                foreach (var strTargetOfficeID in targetOfficeIDs)
                                {
                                    DataAccess.Office.Residents.Residents resident = new DataAccess.Office.Residents.Residents();
                                    // Cleared for each target office, so a resident already
                                    // handled in this office is not sent to it a second time.
                                    HashSet<string> skipResidents = new();
                                    int totalResidentSent = 0;
                                    var residents = resident.GetResidents(strTargetOfficeID);
                                    foreach (var localResident in qryGetAllResidents) //Loop through each resident we have selected
                                    {
                                        string resID = localResident.ResidentID;
                                        // The null-conditional calls treat a null list from
                                        // GetResidents like an empty office, so every resident is
                                        // then added as new.
                                        DataAccess.Office.Residents.clsResidentsData residentData = residents?.Where(r => r.ResidentID == resID)?.FirstOrDefault();
                                        var overwriteOption = residentOverwriteOption.ContainsKey(resID);
                                        if (residentData is not null)
                                        {
                                            // The prompt block runs while no blanket answer
                                            // applies, or whenever a stored answer for this
                                            // resident exists. A stored answer is therefore still
                                            // applied after Abort or Retry.
                                            if (((!ignoreExistingResidents && !abortImport) || overwriteOption) && !skipResidents.Contains(resID))
                                            {
                                                if (overwriteOption)
                                                {
                                                    res = residentOverwriteOption[resID];
                                                }
                                                else
                                                {
                                                    dialogInfo = new DialogInfo() { DlgButtons = DialogButtons.AllNoAbortCancel, DlgTitle = "Send Resident(s)", DlgReason = $"Resident [{resID}] Exists", DlgMessage = $"Would you like to overwrite the existing Resident?", DlgType = DialogType.OK };
                                                    frmError frmOverwriteQuestion = new frmError(dialogInfo);
                                                    cls_LoadingImage.CloseWorkingImage();
                                                    res = frmOverwriteQuestion.ShowDialog(this);
                                                    residentOverwriteOption[resID] = res;
                                                }
                                                // Retry overwrites this resident and sets
                                                // ignoreExistingResidents. That makes later existing
                                                // residents without a stored answer skip this block
                                                // and be overwritten in the branch below, in this
                                                // and any later target office.
                                                if (res == DialogResult.Yes || res == DialogResult.Retry)
                                                {
                                                    cls_LoadingImage.ShowWorkingImage(false);
                                                    if (res == DialogResult.Retry) { ignoreExistingResidents = true; }

                                                    // Only first name, last name and archive flag are
                                                    // copied; the existing target record keeps its ID
                                                    // and office.
                                                    residentData.FirstName = localResident.FirstName;
                                                    residentData.LastName = localResident.LastName;
                                                    residentData.Archive = localResident.Archive;

                                                    resident.UpdateResidents(residentData);
                                                    totalResidentSent++;
                                                    skipResidents.Add(resID);
                                                    clsManagement.LogManagement(residentData, "Resident");
                                                    continue;
                                                }
                                                else if (res == DialogResult.No)
                                                {
                                                    cls_LoadingImage.ShowWorkingImage(false);
                                                    continue;
                                                }
                                                else if (res == DialogResult.Abort)
                                                {
                                                    cls_LoadingImage.ShowWorkingImage(false);
                                                    abortImport = true;
                                                    continue;
                                                }
                                                else if (res == DialogResult.Cancel)
                                                {
                                                    cls_LoadingImage.CloseWorkingImage();
                                                    clsManagement.ClearManagementLog();
                                                    // Cancel leaves the method at once. Log entries are
                                                    // cleared, SaveChanges is not called for this
                                                    // office, and LoadData is skipped.
                                                    return;
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        // Reached when no prompt was needed for an existing
                                        // resident: it is overwritten silently once Retry has been
                                        // chosen and this resident is not already handled.
                                        if (residentData is not null && ignoreExistingResidents != false && !skipResidents.Contains(resID))
                                        {
                                            residentData.FirstName = localResident.FirstName;
                                            residentData.LastName = localResident.LastName;
                                            residentData.Archive = localResident.Archive;

                                            resident.UpdateResidents(residentData);
                                            totalResidentSent++;
                                            skipResidents.Add(resID);
                                            clsManagement.LogManagement(residentData, "Resident");
                                        }
                                        else if (residentData is null && !skipResidents.Contains(resID))
                                        {
                                            residentData = new DataAccess.Office.Residents.clsResidentsData();
                                            residentData.ResidentID = resID;
                                            residentData.OfficeID = strTargetOfficeID;
                                            residentData.FirstName = localResident.FirstName;
                                            residentData.LastName = localResident.LastName;
                                            residentData.Archive = localResident.Archive;

                                            resident.AddResidents(residentData);
                                            totalResidentSent++;
                                            skipResidents.Add(resID);
                                            clsManagement.LogManagement(residentData, "Resident");
                                        }
                                    }
                                    // Each office is saved and logged separately, with the target
                                    // office ID in the log, and only when at least one resident
                                    // went to it.
                                    if (totalResidentSent > 0)
                                    {
                                        efOffice.SaveChanges();
                                        clsManagement.SaveMangementLog(SelectedUser, "Sent To", "Resident", strTargetOfficeID);
                                    }
                                    totalResidentsSent += totalResidentSent;
                                }
                            }

                            LoadData();

                            // The wording depends on how many offices were picked; reaching zero
                            // means no resident was added or overwritten anywhere.
                            if (totalResidentsSent == 0)
                            {
                                DialogInfo dlgInfo = new DialogInfo();
                                dlgInfo.DlgTitle = "No Residents Sent";
                                if (targetOfficeIDs.Count() > 1)
                                {
                                    dlgInfo.DlgReason = "There are no Residents to send that don't already exist in the target offices.";
                                }
                                else
                                {
                                    dlgInfo.DlgReason = "There are no Residents to send that don't already exist in the target office.";
                                }
                                dlgInfo.DlgType = DialogType.OK;
                                frmError dlg2 = new frmError(dlgInfo);
                                cls_LoadingImage.CloseWorkingImage();
                                res = dlg2.ShowDialog(this);
                            }
                            else
                            {
                                DialogInfo dlgInfo = new DialogInfo();
                                dlgInfo.DlgButtons = DialogButtons.None;
                                dlgInfo.DlgTitle = "Sending Resident(s)";
                                dlgInfo.DlgReason = $"Sending Resident(s) Completed.";
                                dlgInfo.DlgMessage = "";
                                dlgInfo.DlgType = DialogType.OK;

                                frmError dlg2 = new frmError(dlgInfo);
                                cls_LoadingImage.CloseWorkingImage();
                                res = dlg2.ShowDialog(this);
                            }
                        }
                    }
                }
                else if (pickResult == DialogResult.Abort)   //Pass the abort back to the parent.
                {
                    DialogResult = DialogResult.Abort;
                    Close();
                }
                return;
            }
            catch (Exception ex)
            {
                frmError dlg = new frmError(new DialogInfo { DlgButtons = DialogButtons.None, DlgTitle = "Error Sending Resident(s)", DlgReason = "The Resident(s) did not Send.", DlgMessage = "Please check your read/write permissions or your network connection.", DlgType = DialogType.Error }) { e = ex };
                cls_LoadingImage.CloseWorkingImage();
                dlg.ShowDialog(this);
                return;
            }
            finally
            {
                // Closes the working image on every exit, including the Cancel choice right after
                // it was shown.
                cls_LoadingImage.CloseWorkingImage();
            }
        }

    }
}
