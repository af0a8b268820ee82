/*
 * Handles the risk-element and modifier buttons of the management form: copying risk elements from
 * other offices into the selected office, importing them from a file read into a DataTable, and
 * saving or deleting modifiers in the grid. The copy and import handlers work the same way: for
 * each incoming element they look up an element with that description in the target office and ask
 * before overwriting it. They then add or update it, record it with clsManagement.LogManagement,
 * and write one summary entry with SaveMangementLog. Their Yes/Retry/No/Abort/Cancel answers carry
 * across the loop, so after Retry later duplicates are overwritten without asking, and after Abort
 * they are skipped without asking while new elements are still added. After a change the form
 * reloads with LoadData and raises onDataChange, and the cls_LoadingImage working image is closed
 * before each modal dialog and shown again afterwards.
 */
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Provided;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;


namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        #region Form - Event Methods
        /// <summary>
        /// Copies risk elements from the offices chosen in the office picker into SelectedOffice.
        /// Elements missing in the target are added, and existing ones take the source's category
        /// and level once the overwrite prompt allows it. Changes are saved per source office. Any
        /// exception clears the management log and shows a generic error with the exception
        /// attached.
        /// </summary>
        private void bttnCopyRiskElement_Click(object sender, EventArgs e)
        {
            try
            {
                frmOfficePicker frm_OfficePicker = new frmOfficePicker(this, SelectedOffice, null, false, true);
                // Unlock is attached only while the picker is modal and is detached right after,
                // whatever the result, so the picker can raise onUnlock during ShowDialog without
                // keeping this handler afterwards.
                frm_OfficePicker.onUnlock += Unlock;
                DialogResult dlg = frm_OfficePicker.ShowDialog(this);
                frm_OfficePicker.onUnlock -= Unlock;
                if (dlg == DialogResult.OK)
                {
                    cls_LoadingImage.ShowWorkingImage(false);

                    // A null OfficeIDs skips the whole copy with no message, even though the
                    // picker returned OK.
                    IEnumerable<string> sourceOfficesID = frm_OfficePicker.OfficeIDs;
                    string targetOfficeID = SelectedOffice.OfficeID;

                    if (sourceOfficesID != null)
                    {
                        clsOffice cls_Office = new clsOffice();

                        // Flags shared across all source offices: RetryAll turns later duplicates
                        // into silent overwrites, AbortAll turns them into silent skips, and
                        // IgnoreAll only chooses the wording of the final empty-result message.
                        bool b_RetryAll = false;
                        bool b_AbortAll = false;
                        bool b_IgnoreAll = false;
                        int iCopied = 0;
                        // Trimmed descriptions already handled in this run, across all source
                        // offices; for example, if offices A and B both hold " Fever ", only A's
                        // is considered and B's is passed over before any lookup.
                        HashSet<string> riskElementAdded = new HashSet<string>();

                        foreach (string sourceOfficeID in sourceOfficesID)
                        {
                            // One context per source office; its SaveChanges below commits that
                            // office's batch.
                            using (OfficeServer.efOffice entities = cls_Office.GetEntity(false))
                            {
                                RiskElements cls_RiskElements = new RiskElements();
                                IEnumerable<clsRiskElementsData> riskElementsList = cls_RiskElements.GetRiskElements(sourceOfficeID);

                                // Counts adds and overwrites for the current source office only;
                                // it decides whether SaveChanges and the Received From log entry
                                // run, and is added to iCopied afterwards.
                                int iCopiedPerOffice = 0;

                                foreach (clsRiskElementsData source_RiskElements in riskElementsList)
                                {
                                    string sourceRiskDescription = source_RiskElements.RiskDescription.Trim();
                                    // Whitespace-only descriptions trim to length zero and are
                                    // skipped without being added to the set.
                                    if (!riskElementAdded.Contains(sourceRiskDescription) && sourceRiskDescription.Length > 0)
                                    {
                                        // Marked before any prompt, so a description declined with
                                        // No or Abort is not offered again from a later office.
                                        riskElementAdded.Add(sourceRiskDescription);

                                        //Check for existing Risk Element
                                        clsRiskElementsData target_RiskElements = cls_RiskElements.GetRiskElement(targetOfficeID, source_RiskElements.RiskDescription);
                                        //An Existing Risk Element Exists, inform user
                                        if (target_RiskElements != null && !b_RetryAll && !b_AbortAll)
                                        {
                                            // Shown only while neither Retry nor Abort has been
                                            // chosen: Yes overwrites this element, Retry
                                            // overwrites it and every later duplicate, No skips
                                            // it, Abort skips it and every later duplicate, and
                                            // Cancel stops the whole copy.
                                            DialogInfo dlgInfo = new DialogInfo();
                                            dlgInfo.DlgButtons = DialogButtons.YesRetryNoAbortCancel;
                                            dlgInfo.DlgTitle = "Copy Risk Element(s)";
                                            dlgInfo.DlgReason = "Risk Element [" + source_RiskElements.RiskDescription + "] Exists";
                                            dlgInfo.DlgMessage = "Would you like to overwrite the existing Risk Element?";
                                            dlgInfo.DlgType = DialogType.Information;

                                            Dialog.frmError frmError = new Dialog.frmError(dlgInfo);
                                            cls_LoadingImage.CloseWorkingImage();
                                            DialogResult dlgResult = frmError.ShowDialog(this);

                                            if (dlgResult == DialogResult.Yes | dlgResult == DialogResult.Retry)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);

                                                if (dlgResult == DialogResult.Retry)
                                                {
                                                    b_RetryAll = true;
                                                }

                                                // Only category and level are copied onto the
                                                // existing element; its description and office ID
                                                // stay unchanged.
                                                target_RiskElements.RiskCategoryID = source_RiskElements.RiskCategoryID;
                                                target_RiskElements.RiskLevelID = source_RiskElements.RiskLevelID;
                                                cls_RiskElements.UpdateRiskElements(target_RiskElements);
                                                iCopiedPerOffice++;
                                                clsManagement.LogManagement(target_RiskElements, "Risk Element", null);
                                            }
                                            else if (dlgResult == DialogResult.No)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);
                                                // No does not stop later prompts; the flag only
                                                // makes the final message say nothing new was left
                                                // to copy.
                                                b_IgnoreAll = true;
                                            }
                                            else if (dlgResult == DialogResult.Abort)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);
                                                // After Abort, later duplicates match none of the
                                                // three branches and are skipped, while elements
                                                // missing from the target are still added.
                                                b_AbortAll = true;
                                            }
                                            else if (dlgResult == DialogResult.Cancel)
                                            {
                                                // Elements copied before Cancel are already written.
                                                if (iCopiedPerOffice > 0)
                                                    clsManagement.SaveMangementLog(SelectedUser, "Received From", "Risk Element", sourceOfficeID, false);
                                                // Returning here leaves out the summary dialog,
                                                // LoadData and onDataChange; the finally block
                                                // closes the working image again.
                                                cls_LoadingImage.CloseWorkingImage();
                                                return;
                                            }

                                            continue;
                                        }
                                        else if (target_RiskElements != null && b_RetryAll != false)
                                        {
                                            // Retry was chosen on an earlier duplicate, so this
                                            // one is overwritten without asking.
                                            cls_LoadingImage.ShowWorkingImage(false);

                                            target_RiskElements.RiskCategoryID = source_RiskElements.RiskCategoryID;
                                            target_RiskElements.RiskLevelID = source_RiskElements.RiskLevelID;
                                            cls_RiskElements.UpdateRiskElements(target_RiskElements);
                                            iCopiedPerOffice++;
                                            clsManagement.LogManagement(target_RiskElements, "Risk Element", null);
                                        }
                                        else if (target_RiskElements == null)
                                        {
                                            // No element with this description exists in the
                                            // target office, so one is created from the source's
                                            // untrimmed description, category and level.
                                            target_RiskElements = new clsRiskElementsData();
                                            target_RiskElements.OfficeID = targetOfficeID;
                                            target_RiskElements.RiskDescription = source_RiskElements.RiskDescription;
                                            target_RiskElements.RiskCategoryID = source_RiskElements.RiskCategoryID;
                                            target_RiskElements.RiskLevelID = source_RiskElements.RiskLevelID;
                                            cls_RiskElements.AddRiskElements(target_RiskElements);
                                            iCopiedPerOffice++;
                                            clsManagement.LogManagement(target_RiskElements, "Risk Element", null);
                                        }
                                    }
                                }

                                // A source office that contributed nothing is neither saved nor
                                // logged, so Received From entries only name offices that changed
                                // the target.
                                if (iCopiedPerOffice > 0)
                                {
                                    entities.SaveChanges();
                                    clsManagement.SaveMangementLog(SelectedUser, "Received From", "Risk Element", sourceOfficeID, false);
                                }

                                iCopied += iCopiedPerOffice;
                            }
                        }

                        if (iCopied == 0)
                        {
                            DialogInfo dlgInfo = new DialogInfo();
                            dlgInfo.DlgTitle = "No Risk Elements Copied";
                            // Without Abort or No, an empty result means the sources had no usable
                            // elements; otherwise at least one duplicate was declined. Count()
                            // chooses the singular or plural wording.
                            if (!b_AbortAll && !b_IgnoreAll)
                            {
                                if (sourceOfficesID.Count() > 1) { dlgInfo.DlgReason = "The offices you attempted to copy from have no Risk Elements."; }
                                else { dlgInfo.DlgReason = "The office you attempted to copy from has no Risk Elements."; }
                            }
                            else
                            {
                                dlgInfo.DlgReason = "There are no Risk Elements to copy that don't already exist in the current office.";
                            }

                            dlgInfo.DlgType = DialogType.Information;

                            Dialog.frmError frmError = new Dialog.frmError(dlgInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult dlgResult = frmError.ShowDialog(this);
                        }
                        else
                        {
                            // Reloaded before the completion dialog so the form behind it already
                            // shows the copied elements.
                            LoadData();

                            DialogInfo dlgInfo = new DialogInfo();
                            dlgInfo.DlgButtons = DialogButtons.OK;
                            dlgInfo.DlgTitle = "Copying Risk Element(s)";
                            dlgInfo.DlgReason = "Copying Risk Element(s) Completed.";
                            dlgInfo.DlgMessage = "";
                            dlgInfo.DlgType = DialogType.Information;

                            Dialog.frmError frmError = new Dialog.frmError(dlgInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult dlgResult = frmError.ShowDialog(this);

                            // Listeners hear about the change after the reload; a null event means
                            // nobody has subscribed.
                            if (this.onDataChange != null)
                            {
                                this.onDataChange(null, new DataChangeEventArg()
                                {
                                    Action = "Save",
                                    Area = "Risk Element"
                                });
                            }
                        }
                    }
                }
                else if (dlg == DialogResult.Abort)
                {
                    // Abort from the picker also closes this management form, passing Abort on as
                    // its own result.
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Reached for any failure, including one in a later office after earlier offices
                // were already saved; the management log is cleared before the error is shown.
                clsManagement.ClearManagementLog();
                Dialog.frmError frmError = new Dialog.frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Copying Risk Element(s)",
                    DlgReason = "The Risk Element(s) did not Copy.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                });
                frmError.e = ex;

                cls_LoadingImage.CloseWorkingImage();
                DialogResult dlgResult = frmError.ShowDialog(this);
            }
            finally
            {
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Imports risk elements into this.officeID from a table returned by doDataImport. Each row
        /// needs Risk Element, Risk Type and Risk Level columns, and the type and level text are
        /// mapped to fixed IDs. An unknown value ends the import through ImportException. Empty or
        /// too-long names are counted and reported, not fatal. The main form's idle and poll timers
        /// stay stopped throughout.
        /// </summary>
        private void bttnImportRiskElement_Click(object sender, EventArgs e)
        {
            try
            {
                // Stopped before the file is read; every exit, including the null-table and
                // missing-column returns, passes through finally, which starts them again.
                if (frm_Main_IdleTimer != null)
                {
                    frm_Main_IdleTimer.Stop();
                }
                if (frm_Main_PollTimer != null)
                {
                    frm_Main_PollTimer.Stop();
                }

                DataTable importDataTable = doDataImport(this, "RiskElement", false);
                // A null table ends the import with no message.
                if (importDataTable == null) { return; }

                cls_LoadingImage.ShowWorkingImage(false);

                // Names must match the DataTable column names exactly; every missing one is listed
                // in a single error.
                string[] columns = { "Risk Element", "Risk Type", "Risk Level" };
                var missingColumns = new List<string>();
                foreach (string column in columns)
                {
                    if (!importDataTable.Columns.Contains(column)) { missingColumns.Add(column); }
                }
                if (missingColumns.Count > 0)
                {
                    DialogInfo dlgInfo = new DialogInfo();
                    dlgInfo.DlgButtons = DialogButtons.OK;
                    dlgInfo.DlgTitle = "Error Importing Risk Element(s)";
                    dlgInfo.DlgReason = "The import file was missing information.";
                    // The wording depends on how many are missing; with Risk Type and Risk Level
                    // absent it reads "The Risk Type and Risk Level columns must be included in
                    // the import file."
                    switch (missingColumns.Count)
                    {
                        case 1:
                            dlgInfo.DlgMessage = "The " + missingColumns[0] + " must be included in the import file.";
                            break;
                        case 2:
                            dlgInfo.DlgMessage = "The " + missingColumns[0] + " and " + missingColumns[1] + " columns must be included in the import file.";
                            break;
                        case 3:
                            dlgInfo.DlgMessage = "The " + missingColumns[0] + ", " + missingColumns[1] + ", and " + missingColumns[2] + " columns must be included in the import file.";
                            break;
                    }
                    dlgInfo.DlgType = DialogType.Error;

                    Dialog.frmError frmError = new Dialog.frmError(dlgInfo);
                    cls_LoadingImage.CloseWorkingImage();
                    frmError.ShowDialog(this);

                    // Returns before any row is read, so nothing is added or updated.
                    return;
                }

                clsOffice cls_Office = new clsOffice();
                clsProvided cls_Provided = new clsProvided();
                // Both contexts stay open for the whole import; office is saved once, after all
                // rows, and only if at least one row was imported.
                using (OfficeServer.efOffice office = cls_Office.GetEntity(false))
                using (ProvidedServer.efProvided provided = cls_Provided.GetEntity(false, false, false))
                {
                    HashSet<string> riskElementAdded = new HashSet<string>();

                    // Flags carried across rows as in copying: RetryAll overwrites later
                    // duplicates silently, AbortAll skips them silently, and IgnoreAll only
                    // chooses the final message wording.
                    bool b_RetryAll = false;
                    bool b_AbortAll = false;
                    bool b_IgnoreAll = false;
                    int iImported = 0;

                    // Maps risk level text to RiskLevelID; matching is exact and case-sensitive,
                    // so "high" is rejected.
                    Hashtable riskLevelIndex = new Hashtable
                    {
                        { "Minimal", 1 },
                        { "Low", 2 },
                        { "Moderate", 3 },
                        { "High", 4 }
                    };
                    // Maps risk type text to RiskCategoryID; the singular and plural of Presenting
                    // Problem both map to 1.
                    Hashtable riskAllTypesIndex = new Hashtable
                    {
                        { "Presenting Problem", 1 },
                        { "Presenting Problems", 1 },
                        { "Diagnostic Procedures", 2 },
                        { "Management Options", 3 }
                    };

                    // Names longer than the editor's text box allows are rejected; with MaxLength
                    // 100, a 101-character name is counted in iInvalidNames.
                    int riskElementLen = txtRiskElementContents.MaxLength;
                    int iInvalidNames = 0;
                    int iEmptyNames = 0;
                    foreach (DataRow dataRow in importDataTable.Rows)
                    {
                        //Import Data
                        string importRiskElements = dataRow["Risk Element"].ToString().Trim();

                        // Trimmed first, so a whitespace-only name counts as empty; the empty
                        // check runs before the length check, so a row is counted in at most one
                        // of them.
                        if (string.IsNullOrEmpty(importRiskElements))
                        {
                            iEmptyNames += 1;
                            continue;
                        }

                        if (importRiskElements.Length > riskElementLen)
                        {
                            iInvalidNames += 1;
                            continue;
                        }

                        string importRiskType = dataRow["Risk Type"].ToString().Trim();
                        string importRiskLevel = dataRow["Risk Level"].ToString().Trim();

                        // Key for rows already processed, built by concatenating with no
                        // separator: "Fever", "Presenting Problem", "Low" gives "FeverPresenting
                        // ProblemLow". An exact repeat is skipped, while the same name with
                        // another type or level is handled again.
                        string riskElementRecord = importRiskElements + importRiskType + importRiskLevel;

                        bool b_DoProcess = false;

                        RiskElements cls_RiskElements = new RiskElements();
                        // The existing entry is looked up in the same office that new entries
                        // are created with, this.officeID.
                        clsRiskElementsData res_cls_RiskElements = cls_RiskElements.GetRiskElement(this.officeID, importRiskElements);

                        // Prompts only for an existing element while no Retry or Abort has been
                        // chosen and this exact row has not been processed; Cancel returns, Yes
                        // and Retry set b_DoProcess, and No and Abort leave it false.
                        if (res_cls_RiskElements != null && !b_RetryAll && !b_AbortAll && !riskElementAdded.Contains(riskElementRecord))
                        {
                            DialogInfo dlgInfo = new DialogInfo();
                            dlgInfo.DlgButtons = DialogButtons.YesRetryNoAbortCancel;
                            dlgInfo.DlgTitle = "Import Risk Element(s)";
                            dlgInfo.DlgReason = "Risk Element [" + importRiskElements + "] Exists";
                            dlgInfo.DlgMessage = "Would you like to overwrite the existing Risk Element?";
                            dlgInfo.DlgType = DialogType.Information;

                            Dialog.frmError frmError = new Dialog.frmError(dlgInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult dlgResult = frmError.ShowDialog(this);

                            if (dlgResult == DialogResult.Yes || dlgResult == DialogResult.Retry)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                if (dlgResult == DialogResult.Retry)
                                {
                                    b_RetryAll = true;
                                }
                                // Yes or Retry clears IgnoreAll, so an earlier No no longer
                                // changes the final wording.
                                b_DoProcess = true;
                                b_IgnoreAll = false;
                            }
                            else if (dlgResult == DialogResult.No)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                b_IgnoreAll = true;
                            }
                            else if (dlgResult == DialogResult.Abort)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                b_AbortAll = true;
                            }
                            else if (dlgResult == DialogResult.Cancel)
                            {
                                // Cancel restarts the timers here before returning. The finally
                                // block starts them again as well. Rows imported before it are
                                // already written, so their log is saved.
                                if (iImported > 0)
                                    clsManagement.SaveMangementLog(SelectedUser, "Imported", "Risk Element", null, false);
                                cls_LoadingImage.CloseWorkingImage();
                                if (frm_Main_IdleTimer != null)
                                {
                                    frm_Main_IdleTimer.Start();
                                }
                                if (frm_Main_PollTimer != null)
                                {
                                    frm_Main_PollTimer.Start();
                                }
                                return;
                            }
                            if (b_RetryAll)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                            }
                        }
                        else if (res_cls_RiskElements != null && b_RetryAll != false && !riskElementAdded.Contains(riskElementRecord))
                        {
                            // Retry was chosen on an earlier row, so this existing element is
                            // overwritten without asking.
                            cls_LoadingImage.ShowWorkingImage(false);
                            b_DoProcess = true;
                        }
                        else if (res_cls_RiskElements == null && !riskElementAdded.Contains(riskElementRecord))
                        {
                            // No element with this name exists in this.officeID, so it is added
                            // unless this exact row was already processed.
                            b_DoProcess = true;
                        }
                        if (b_DoProcess)
                        {
                            // Type and level are checked only for rows actually processed; a row
                            // skipped as a duplicate or declined is never validated.
                            bool isNewRiskElement = res_cls_RiskElements == null;
                            if (isNewRiskElement)
                            {
                                res_cls_RiskElements = new clsRiskElementsData();
                                res_cls_RiskElements.OfficeID = this.officeID;
                            }
                            res_cls_RiskElements.RiskDescription = importRiskElements;
                            if (riskAllTypesIndex.ContainsKey(importRiskType))
                            {
                                res_cls_RiskElements.RiskCategoryID = (int)riskAllTypesIndex[importRiskType];
                            }
                            else
                            {
                                // Thrown mid-loop: later rows are not read, office.SaveChanges is
                                // not reached, and the ImportException handler clears the
                                // management log and shows this text.
                                throw new ImportException("The risk type may be either \"Presenting Problem\", \"Presenting Problems\", \"Diagnostic Procedures\", or \"Management Options\".");
                            }

                            if (riskLevelIndex.ContainsKey(importRiskLevel))
                            {
                                res_cls_RiskElements.RiskLevelID = (int)riskLevelIndex[importRiskLevel];
                            }
                            else
                            {
                                throw new ImportException("The risk level may be either \"Minimal\", \"Low\", \"Moderate\", or \"High\".");
                            }

                            if (isNewRiskElement)
                            {
                                cls_RiskElements.AddRiskElements(res_cls_RiskElements);
                            }
                            else
                            {
                                cls_RiskElements.UpdateRiskElements(res_cls_RiskElements);
                            }
                            clsManagement.LogManagement(res_cls_RiskElements, "Risk Element", null);
                            iImported++;

                            // Recorded only after an add or update, so an identical row after a
                            // declined one is prompted for again unless Retry or Abort has been
                            // chosen.
                            riskElementAdded.Add(riskElementRecord);
                        }
                    }

                    // Rejected names are reported after the loop in one dialog built by
                    // GetInvalidImportFieldMessage, with limit 0 for empty names and
                    // riskElementLen for long ones.
                    bool containsEmptyName = iEmptyNames > 0;
                    bool containsLongName = iInvalidNames > 0;
                    if (containsEmptyName || containsLongName)
                    {
                        // Plural wording when more than one row was rejected in total: one empty
                        // and one too-long name give true, a single empty name gives false.
                        bool manyElements = (iInvalidNames + iEmptyNames) > 1;
                        var errorImportParameters = new List<Tuple<string, int>>();

                        if (containsEmptyName) { errorImportParameters.Add(new Tuple<string, int>("Risk Element Name", 0)); }
                        if (containsLongName) { errorImportParameters.Add(new Tuple<string, int>("Risk Element Name", riskElementLen)); }

                        var errorMessages = GetInvalidImportFieldMessage("Risk Element", "Risk Elements", manyElements, errorImportParameters);

                        DialogInfo dlgErrorInfo = new DialogInfo();
                        dlgErrorInfo.DlgButtons = DialogButtons.OK;
                        dlgErrorInfo.DlgTitle = errorMessages.Item1;
                        dlgErrorInfo.DlgReason = errorMessages.Item2;
                        dlgErrorInfo.DlgMessage = "";
                        dlgErrorInfo.DlgType = DialogType.Error;

                        Dialog.frmError frmError = new Dialog.frmError(dlgErrorInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        frmError.ShowDialog(this);
                    }
                    // Can follow the rejected-names dialog; a file whose names are all blank shows
                    // both, the second saying the file has no Risk Elements.
                    if (iImported == 0)
                    {
                        var dlgInfo = new DialogInfo();
                        dlgInfo.DlgTitle = "No Risk Elements Imported";
                        if (!b_AbortAll && !b_IgnoreAll)
                        {
                            dlgInfo.DlgReason = "The file you attempted to import from has no Risk Elements.";
                        }
                        else
                        {
                            dlgInfo.DlgReason = "There are no Risk Elements to import that don't already exist in the current office.";
                        }

                        dlgInfo.DlgType = DialogType.Information;

                        Dialog.frmError frmError = new Dialog.frmError(dlgInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult dlgResult = frmError.ShowDialog(this);
                    }
                    else
                    {
                        // Saved once for the whole file, followed by one Imported log entry with
                        // no office named.
                        office.SaveChanges();
                        clsManagement.SaveMangementLog(SelectedUser, "Imported", "Risk Element", null, false);

                        LoadData();

                        DialogInfo dlgInfo = new DialogInfo();
                        dlgInfo.DlgButtons = DialogButtons.OK;
                        dlgInfo.DlgTitle = "Importing Risk Element(s)";
                        dlgInfo.DlgReason = "Importing Risk Element(s) Completed.";
                        dlgInfo.DlgMessage = "";
                        dlgInfo.DlgType = DialogType.Information;

                        Dialog.frmError frmError = new Dialog.frmError(dlgInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        DialogResult dlgResult = frmError.ShowDialog(this);

                        cls_LoadingImage.CloseWorkingImage();

                        if (this.onDataChange != null)
                        {
                            this.onDataChange(null, new DataChangeEventArg()
                            {
                                Action = "Save",
                                Area = "Risk Element"
                            });
                        }
                    }
                }
            }
            catch (ImportException ex)
            {
                // Raised for an unknown risk type or level; the message lists the accepted values.
                clsManagement.ClearManagementLog();
                Dialog.frmError frmError = new Dialog.frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing Risk Element(s)",
                    DlgReason = "There was problem with the contents of the import file.",
                    DlgMessage = ex.Message,
                    DlgType = DialogType.Error
                });
                frmError.e = ex;

                cls_LoadingImage.CloseWorkingImage();
                frmError.ShowDialog(this);
            }
            catch (SystemException ex)
            {
                // SystemException is caught before Exception, so system failures get the
                // file-access hint and anything else gets the network hint.
                clsManagement.ClearManagementLog();
                Dialog.frmError frmError = new Dialog.frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing Risk Element(s)",
                    DlgReason = "The Risk Element(s) did not Import.",
                    DlgMessage = "Please check your read/write permission to the file and that it is not open in any other program.",
                    DlgType = DialogType.Error
                });
                frmError.e = ex;

                cls_LoadingImage.CloseWorkingImage();
                frmError.ShowDialog(this);
            }
            catch (Exception ex)
            {
                clsManagement.ClearManagementLog();
                Dialog.frmError frmError = new Dialog.frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing Risk Element(s)",
                    DlgReason = "The Risk Element(s) did not Import.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                });
                frmError.e = ex;

                cls_LoadingImage.CloseWorkingImage();
                frmError.ShowDialog(this);
            }
            finally
            {
                if (frm_Main_IdleTimer != null)
                {
                    frm_Main_IdleTimer.Start();
                }
                if (frm_Main_PollTimer != null)
                {
                    frm_Main_PollTimer.Start();
                }
            }
        }

        /// <summary>
        /// Saves the modifier changes through cls_Management.SaveModifiers, raises onDataChange
        /// with a Save action for Modifier, then reloads the form while the working image is shown.
        /// </summary>
        private void bttnSaveModifiers_Click(object sender, EventArgs e)
        {
            cls_LoadingImage.ShowWorkingImage(false);
            cls_Management.SaveModifiers();
            if (this.onDataChange != null)
            {
                this.onDataChange(null, new DataChangeEventArg()
                {
                    Action = "Save",
                    Area = "Modifier"
                });
            }
            LoadData();
            cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Deletes the selected modifier rows after a Yes/No confirmation; nothing happens when no
        /// row is selected or the answer is No.
        /// </summary>
        private void bttnDeleteModifiers_Click(object sender, EventArgs e)
        {
            int iSelected = grdModifiers.SelectedRows.Count;
            if (iSelected <= 0) { return; }

            // Title example: one selected row gives "Delete 1 Modifier?", three give "Delete 3
            // Modifiers?".
            Dialog.frmError frmError = new Dialog.frmError(new DialogInfo()
            {
                DlgButtons = DialogButtons.YesNo,
                DlgTitle = string.Format("Delete {0} Modifier{1}?", iSelected, (iSelected > 1 ? "s" : "")),
                DlgMessage = "Are you sure you want to delete the selected modifier(s)?",
                DlgType = DialogType.Question
            });

            DialogResult dlgResult = frmError.ShowDialog(this);
            if (dlgResult == DialogResult.Yes)
            {
                cls_LoadingImage.ShowWorkingImage(false);
                // Each selected grid row is passed whole to cls_Management.DeleteModifier; one
                // Deleted log entry covers the whole batch afterwards.
                foreach (DataGridViewRow row in grdModifiers.SelectedRows)
                {
                    string officeID = this.SelectedOffice.OfficeID;
                    string modifier = row.Cells["Modifier"].Value.ToString();

                    cls_Management.DeleteModifier(row);
                }
                clsManagement.SaveMangementLog(this.SelectedUser, "Deleted", "Modifier", null, false);

                if (this.onDataChange != null)
                {
                    this.onDataChange(null, new DataChangeEventArg()
                    {
                        Action = "Delete",
                        Area = "Modifier"
                    });
                }
                // Reloaded after listeners are notified so the grid no longer lists the deleted
                // rows.
                LoadData();
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Closes the form without setting DialogResult.
        /// </summary>
        private void bttnCloseModifiers_Click(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
    }
}
