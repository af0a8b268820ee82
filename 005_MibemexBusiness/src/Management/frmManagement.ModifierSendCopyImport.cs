/*
 * Adds or updates modifier records in three ways from the management form: sending the current
 * office's modifiers to picked offices, copying picked offices' modifiers into the current office,
 * and importing them from a file. Each handler compares every incoming code with the destination's
 * existing modifiers and asks through a Yes/No/Yes-to-all/No-to-all/Cancel dialog when a code
 * already exists. It then adds or updates the record and logs it with clsManagement.LogManagement.
 * SaveChanges on an efOffice context and SaveMangementLog follow only when something was written,
 * per office for send and copy and once for the import. Cancel in an overwrite prompt, or any
 * caught exception, calls ClearManagementLog instead, and the loading image is closed before each
 * modal dialog and reopened while work goes on.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Modifiers;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        #region Modifier Events

        /// <summary>
        /// Sends the current office's modifiers to the offices chosen in the picker. Source rows
        /// are read once from db_Office for strCurrentOfficeID, either the grid's selected codes or
        /// all of them, then checked against each target office's list from Modifiers.GetModifiers.
        /// Existing codes are overwritten only on a Yes or overwrite-all answer, and missing codes
        /// are added with the target's OfficeID. Answers are remembered per code across target
        /// offices, so each code is asked about at most once per run.
        /// </summary>
        private void bttnSendModifiers_Click(object sender, EventArgs e)
        {
            try
            {
                // The picker starts from SelectedOffice; Unlock is attached only while the modal
                // picker is open and detached as soon as ShowDialog returns.
                frmOfficePicker pickerDialog = new frmOfficePicker(this, SelectedOffice, null, false, true);
                pickerDialog.onUnlock += Unlock;

                DialogResult dlgRes = pickerDialog.ShowDialog(this);

                pickerDialog.onUnlock -= Unlock;


                // Only OK continues; Abort from the picker closes this form too, and any other
                // result does nothing.
                if (dlgRes == DialogResult.OK)
                {

                    IEnumerable<string> pickerOffices = pickerDialog.OfficeIDs;
                    // The source office for every query below; all targets receive copies of this
                    // office's modifiers.
                    string strCurrentOfficeID = SelectedOffice.OfficeID;

                    if (pickerOffices != null)
                    {
                            clsOffice office = new clsOffice();

                            // Set by the Retry and Abort answers of the overwrite prompt
                            // respectively; once either is true, codes without a remembered answer
                            // are no longer prompted for. Neither is reset during a run, so they
                            // span later target offices too.
                            bool blnOverwriteYesToAll = false;
                            bool blnOverwriteNoToAll = false;

                            // Total of adds and updates over all target offices; zero selects the
                            // 'No Modifiers Sent' message.
                            int intSavedCount = 0;

                            DialogInfo dlgInfo = new DialogInfo
                            {
                                DlgButtons = DialogButtons.YesNoCancel,
                                DlgTitle = "Send Modifier(s)",
                                DlgReason = "Send Modifier(s)",
                                DlgMessage = "Would you like to send only the selected Modifier(s)?",
                                DlgType = DialogType.Information
                            };
                            frmError question = new frmError(dlgInfo);
                            // Yes sends only the rows selected in grdModifiers, No sends every
                            // modifier of the current office, and Cancel skips the send entirely
                            // without touching the management log or reloading data.
                            DialogResult selectedAsk = question.ShowDialog(this);

                            if (selectedAsk != DialogResult.Cancel)
                            {
                                // One context serves both for reading the source modifiers and for
                                // SaveChanges after each target office, so it stays open across
                                // the whole office loop.
                                using (OfficeServer.efOffice db_Office = ((clsOffice)office).GetEntity(false))
                                {
                                    cls_LoadingImage.ShowWorkingImage(false);

                                    IEnumerable<OfficeServer.Modifiers> query = null;

                                    if (selectedAsk == DialogResult.Yes)
                                    {
                                        // Cell values are taken as strings via Cast<string>; the
                                        // Contains filter below matches the stored Modifier column
                                        // against these codes, limited to the current office.
                                        var qrySelectedModifiers = grdModifiers.SelectedRows.Cast<DataGridViewRow>().Select<DataGridViewRow, object>(p => p.Cells["Modifier"].Value).Cast<string>();
                                        // ToList loads the rows once, so the same list is reused
                                        // for each target office instead of querying again per
                                        // office.
                                        query = db_Office.Modifiers
                                        .Where(qP => qrySelectedModifiers.Contains(qP.Modifier) && qP.OfficeID == strCurrentOfficeID)
                                        .ToList();
                                    }
                                    else
                                    {
                                        query = db_Office.Modifiers
                                            .Where(qP => qP.OfficeID == strCurrentOfficeID)
                                            .ToList();
                                    }

                                    // Maps a modifier code to the answer given for it; a code
                                    // answered in one target office reuses that answer in later
                                    // offices without a new prompt. Example: code X answered Yes
                                    // in office A is updated in office B with no dialog.
                                    Dictionary<string, DialogResult> dictDialogResults = new Dictionary<string, DialogResult>();

                                    foreach (string officeID in pickerOffices)
                                    {
                                        Modifiers modifiers = new Modifiers();


                                        // Created per target office, so a code can be written once
                                        // in each office; it stops a code that appears twice in
                                        // the source list from being written twice.
                                        HashSet<string> hashProcessed = new HashSet<string>();

                                        int intOfficeSaved = 0;

                                        // The target office's existing modifiers; a null result is
                                        // treated as none existing, so every source code is added.
                                        var queryOffice = modifiers.GetModifiers(officeID);

                                        foreach (OfficeServer.Modifiers _Modifier in query)
                                        {
                                            string strMod = _Modifier.Modifier;

                                            // Matches on the Modifier value; null here means the
                                            // code is new to this target office.
                                            clsModifiersData clsModifier = queryOffice != null ? queryOffice.Where(m => m.Modifier == _Modifier.Modifier).FirstOrDefault() : null;

                                            bool itemSelected = dictDialogResults.ContainsKey(_Modifier.Modifier);

                                            // Enters the prompt path for an existing, not yet
                                            // written code when neither to-all flag is set, or
                                            // when an answer for this code is already remembered;
                                            // a remembered answer takes effect even after a to-all
                                            // flag was set.
                                            if (clsModifier != (iModifiers)null && ((!blnOverwriteYesToAll && !blnOverwriteNoToAll) || itemSelected) && !hashProcessed.Contains(strMod))
                                            {
                                                if (itemSelected)
                                                {
                                                    // Reuses the earlier answer, so no dialog is shown
                                                    // for this code in later offices.
                                                    dlgRes = dictDialogResults[_Modifier.Modifier];
                                                }
                                                else
                                                {
                                                    dlgInfo = new DialogInfo
                                                    {
                                                        DlgButtons = DialogButtons.YesNoYesToAllNoToAllCancel,
                                                        DlgTitle = "Send Modifier(s)",
                                                        DlgReason = string.Format("Modifier [{0}] Exists", _Modifier.Modifier),
                                                        DlgMessage = "Would you like to overwrite the existing Modifier?",
                                                        DlgType = DialogType.Information
                                                    };
                                                    question = new frmError(dlgInfo);
                                                    cls_LoadingImage.CloseWorkingImage();
                                                    // The working image is closed first so the prompt is
                                                    // shown on its own; each answer that continues the
                                                    // work reopens it.
                                                    dlgRes = question.ShowDialog(this);

                                                    dictDialogResults[_Modifier.Modifier] = dlgRes;
                                                }

                                                // Retry is the result this code treats as
                                                // overwrite-all: the current code is updated here
                                                // and blnOverwriteYesToAll lets the block below
                                                // update later existing codes without asking.
                                                if (dlgRes == DialogResult.Yes || dlgRes == DialogResult.Retry)
                                                {
                                                    cls_LoadingImage.ShowWorkingImage(false);
                                                    if (dlgRes == DialogResult.Retry)
                                                    {
                                                        blnOverwriteYesToAll = true;
                                                    }

                                                    // Only Description is copied onto the target's
                                                    // record; its code and OfficeID stay as loaded.
                                                    clsModifier.Description = _Modifier.Description;

                                                    modifiers.UpdateModifier(clsModifier);
                                                    intOfficeSaved++;
                                                    hashProcessed.Add(strMod);

                                                    clsManagement.LogManagement(clsModifier, "Modifier");
                                                }
                                                else if (dlgRes == DialogResult.No)
                                                {
                                                    cls_LoadingImage.ShowWorkingImage(false);
                                                    // Skips just this code; it is not added to
                                                    // hashProcessed, so a repeated code in the source
                                                    // list meets the remembered No again.
                                                    continue;
                                                }
                                                else if (dlgRes == DialogResult.Abort)
                                                {
                                                    cls_LoadingImage.ShowWorkingImage(false);
                                                    // Abort is treated as no-to-all: later existing
                                                    // codes without a remembered answer are skipped
                                                    // without prompts, while codes missing from the
                                                    // target are still added.
                                                    blnOverwriteNoToAll = true;
                                                    continue;
                                                }
                                                else if (dlgRes == DialogResult.Cancel)
                                                {
                                                    // Stops the whole send. Target offices finished
                                                    // earlier have already had SaveChanges and
                                                    // SaveMangementLog run; this office gets no
                                                    // SaveChanges, ClearManagementLog is called, and
                                                    // LoadData and the summary dialog are skipped.
                                                    cls_LoadingImage.CloseWorkingImage();
                                                    clsManagement.ClearManagementLog();
                                                    return;
                                                }
                                            }

                                            // Overwrite-all path, reached for existing codes once
                                            // Retry was chosen; the hashProcessed check keeps the
                                            // code just updated in the prompt block from being
                                            // written a second time.
                                            if (clsModifier != (iModifiers)null && blnOverwriteYesToAll != false && !hashProcessed.Contains(strMod))
                                            {
                                                clsModifier.Description = _Modifier.Description;

                                                modifiers.UpdateModifier(clsModifier);
                                                intOfficeSaved++;
                                                hashProcessed.Add(strMod);

                                                clsManagement.LogManagement(clsModifier, "Modifier");
                                            }
                                            else if (clsModifier == (iModifiers)null && !hashProcessed.Contains(strMod))
                                            {
                                                // Codes absent from the target are always added,
                                                // whatever the to-all flags, unless already written
                                                // for this office.
                                                clsModifier = new clsModifiersData();

                                                clsModifier.Modifier = _Modifier.Modifier;
                                                // The new record belongs to the target office, not
                                                // the source.
                                                clsModifier.OfficeID = officeID;
                                                clsModifier.Description = _Modifier.Description;

                                                modifiers.AddModifier(clsModifier);
                                                intOfficeSaved++;
                                                hashProcessed.Add(strMod);

                                                clsManagement.LogManagement(clsModifier, "Modifier");
                                            }
                                        }

                                        // SaveChanges and the 'Sent To' log entry are issued per
                                        // target office only when something was added or updated
                                        // for it, so an office with nothing written gets no log
                                        // entry.
                                        if (intOfficeSaved > 0)
                                        {
                                            db_Office.SaveChanges();

                                            clsManagement.SaveMangementLog(SelectedUser, "Sent To", "Modifier", officeID, false);
                                        }

                                        intSavedCount += intOfficeSaved;
                                    }
                                }

                                // Runs after every non-cancelled send, even when nothing was
                                // saved.
                                LoadData();

                                // With zero writes over all offices, the wording depends only on
                                // how many offices were picked; two picked offices give the plural
                                // 'target offices' text.
                                if (intSavedCount == 0)
                                {
                                    dlgInfo = new DialogInfo
                                    {
                                        DlgTitle = "No Modifiers Sent"
                                    };

                                    if (pickerOffices.Count() > 1)
                                    {
                                        dlgInfo.DlgReason = "There are no Modifiers to send that don't already exist in the target offices.";
                                    }
                                    else
                                    {
                                        dlgInfo.DlgReason = "There are no Modifiers to send that don't already exist in the target office.";
                                    }

                                    dlgInfo.DlgType = DialogType.Information;
                                    frmError dataReceived = new frmError(dlgInfo);
                                    cls_LoadingImage.CloseWorkingImage();
                                    dlgRes = dataReceived.ShowDialog(this);
                                }
                                else
                                {
                                    dlgInfo = new DialogInfo
                                    {
                                        DlgButtons = DialogButtons.OK,
                                        DlgTitle = "Sending Modifier(s)",
                                        DlgReason = "Sending Modifier(s) Completed.",
                                        DlgMessage = "",
                                        DlgType = DialogType.Information
                                    };

                                    frmError dataReceived = new frmError(dlgInfo);
                                    cls_LoadingImage.CloseWorkingImage();
                                    dlgRes = dataReceived.ShowDialog(this);
                                }
                            }
                    }
                }
                else if (dlgRes == DialogResult.Abort)
                {
                    // An Abort result from the picker is passed on: this form closes with
                    // DialogResult.Abort.
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
            catch (Exception dbe)
            {
                // Any failure, including one after some offices were already saved, calls
                // ClearManagementLog and shows the exception in frmError.
                clsManagement.ClearManagementLog();

                DialogInfo dlgInfo = new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Sending Modifier(s)",
                    DlgReason = "The Modifier(s) did not Send.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                };

                frmError dataNotReceived = new frmError(dlgInfo)
                {
                    e = dbe
                };
                cls_LoadingImage.CloseWorkingImage();
                var result = dataNotReceived.ShowDialog(this);
            }
            finally
            {
                // Closes the working image on every exit, including the return on Cancel.
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Copies modifiers from each picked office into the current office, which is taken from
        /// MibemexVariables. The code set is shared across all source offices, so when two sources
        /// hold the same code, only the first office in picker order supplies it. Blank codes are
        /// ignored after trimming.
        /// </summary>
        private void bttnCopyModifiers_Click(object sender, EventArgs e)
        {
            try
            {
                // Unlock is attached only for the duration of the modal picker.
                frmOfficePicker pickerDialog = new frmOfficePicker(this, SelectedOffice, null, false, true);
                pickerDialog.onUnlock += Unlock;

                DialogResult pickerResult = pickerDialog.ShowDialog(this);

                pickerDialog.onUnlock -= Unlock;


                if (pickerResult == DialogResult.OK)
                {
                    // Shown before any work; each overwrite prompt closes it and an answer that
                    // continues reopens it.
                    cls_LoadingImage.ShowWorkingImage(false);

                    IEnumerable<string> pickerOffices = pickerDialog.OfficeIDs;
                    // The destination is read from MibemexVariables rather than SelectedOffice;
                    // every lookup and new record below targets this office.
                    string officeID = MibemexVariables.GetData<string>("OfficeID");

                    if (pickerOffices != null)
                    {
                        clsOffice office = new clsOffice();

                        // Retry sets overwrite-all and Abort sets skip-all; neither is reset, so
                        // they carry over to later source offices.
                        bool blnOverwriteYesToAll = false;
                        bool blnOverwriteNoToAll = false;
                        // Set on a No answer and cleared on a Yes; it only chooses the wording
                        // when nothing was copied.
                        bool blnNoExistingModifiers = false;

                        int intSavedCount = 0;

                        // A code is added here before its prompt is shown, so a declined or
                        // skipped code is consumed too and no later source office can offer it
                        // again.
                        HashSet<string> hashProcessed = new HashSet<string>();

                        foreach (string strOfficeID in pickerOffices)
                        {
                            // A new context is opened per source office and disposed after its
                            // SaveChanges.
                            using (OfficeServer.efOffice db_Office = ((clsOffice)office).GetEntity(false))
                            {
                                Modifiers modifiers = new Modifiers();

                                // All modifiers of the source office; each is looked up in the
                                // destination by its untrimmed code.
                                var query = modifiers.GetModifiers(strOfficeID);

                                int intOfficeSaved = 0;

                                foreach (clsModifiersData _Modifier in query)
                                {
                                    // Trim is called directly on Modifier, so a null code throws
                                    // and ends in the catch below.
                                    string modifier = _Modifier.Modifier.Trim();
                                    if (!hashProcessed.Contains(modifier) && modifier.Length != 0)
                                    {
                                        hashProcessed.Add(modifier);
                                        clsModifiersData clsModifier = modifiers.GetModifier(officeID, _Modifier.Modifier);

                                        // Prompts only while neither to-all flag is set; after one
                                        // is set, existing codes go straight to the overwrite-all
                                        // check below.
                                        if (clsModifier != (iModifiers)null && !blnOverwriteYesToAll && !blnOverwriteNoToAll)
                                        {
                                            var dlgInfo = new DialogInfo
                                            {
                                                DlgButtons = DialogButtons.YesNoYesToAllNoToAllCancel,
                                                DlgTitle = "Copy Modifier(s)",
                                                DlgReason = string.Format("Modifier [{0}] Exists", _Modifier.Modifier),
                                                DlgMessage = "Would you like to overwrite the existing Modifier?",
                                                DlgType = DialogType.Information
                                            };
                                            frmError question = new frmError(dlgInfo);
                                            cls_LoadingImage.CloseWorkingImage();
                                            DialogResult dlgRes = question.ShowDialog(this);

                                            // Retry counts as yes-to-all here. The continue skips
                                            // the overwrite-all block below, which would otherwise
                                            // update the same record a second time now that the
                                            // flag is set.
                                            if (dlgRes == DialogResult.Yes || dlgRes == DialogResult.Retry)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);
                                                if (dlgRes == DialogResult.Retry)
                                                {
                                                    blnOverwriteYesToAll = true;
                                                }

                                                clsModifier.Description = _Modifier.Description;

                                                modifiers.UpdateModifier(clsModifier);
                                                intOfficeSaved++;
                                                blnNoExistingModifiers = false;

                                                clsManagement.LogManagement(clsModifier, "Modifier");
                                                continue;
                                            }
                                            else if (dlgRes == DialogResult.No)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);
                                                // Records that an existing code was declined, so a
                                                // run with nothing copied reports that the codes
                                                // already exist rather than that the source was
                                                // empty.
                                                blnNoExistingModifiers = true;
                                                continue;
                                            }
                                            else if (dlgRes == DialogResult.Abort)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);
                                                // No-to-all: later existing codes are left unchanged
                                                // without prompts, while codes missing from the
                                                // destination are still added.
                                                blnOverwriteNoToAll = true;
                                                continue;
                                            }
                                            else if (dlgRes == DialogResult.Cancel)
                                            {
                                                // Ends the copy; source offices processed earlier
                                                // have already been saved and logged, while this
                                                // office gets no SaveChanges.
                                                cls_LoadingImage.CloseWorkingImage();
                                                clsManagement.ClearManagementLog();
                                                return;
                                            }
                                        }

                                        // Reached without a prompt once overwrite-all is on; when
                                        // skip-all is on instead, existing codes fall through both
                                        // branches and stay unchanged.
                                        if (clsModifier != (iModifiers)null && blnOverwriteYesToAll != false)
                                        {
                                            cls_LoadingImage.ShowWorkingImage(false);

                                            clsModifier.Description = _Modifier.Description;

                                            modifiers.UpdateModifier(clsModifier);
                                            intOfficeSaved++;

                                            clsManagement.LogManagement(clsModifier, "Modifier");
                                        }
                                        else if (clsModifier == (iModifiers)null)
                                        {
                                            // A code missing from the destination is added
                                            // whatever the to-all flags are.
                                            clsModifier = new clsModifiersData();

                                            clsModifier.Modifier = _Modifier.Modifier;
                                            clsModifier.OfficeID = officeID;
                                            clsModifier.Description = _Modifier.Description;

                                            modifiers.AddModifier(clsModifier);
                                            intOfficeSaved++;

                                            clsManagement.LogManagement(clsModifier, "Modifier");
                                        }
                                    }
                                }

                                // The 'Received From' log entry names the source office and is
                                // written only when that office contributed at least one write.
                                if (intOfficeSaved > 0)
                                {
                                    db_Office.SaveChanges();

                                    clsManagement.SaveMangementLog(SelectedUser, "Received From", "Modifier", strOfficeID, false);
                                }

                                intSavedCount += intOfficeSaved;
                            }
                        }

                        if (intSavedCount == 0)
                        {
                            var dlgInfo = new DialogInfo
                            {
                                DlgTitle = "No Modifiers Copied"
                            };

                            // Chooses the wording for an empty result. Example: one source office
                            // whose codes all exist, each answered No, gives the 'already exist'
                            // text; a source with no usable codes gives 'has no Modifiers',
                            // singular or plural by the picked office count.
                            if (!(blnOverwriteNoToAll || blnNoExistingModifiers))
                            {
                                if (pickerOffices.Count() > 1)
                                {
                                    dlgInfo.DlgReason = "The offices you attempted to copy from have no Modifiers.";
                                }
                                else
                                {
                                    dlgInfo.DlgReason = "The office you attempted to copy from has no Modifiers.";
                                }
                            }
                            else
                            {
                                dlgInfo.DlgReason = "There are no Modifiers to copy that don't already exist in the current office.";
                            }

                            dlgInfo.DlgType = DialogType.Information;
                            frmError dataReceived = new frmError(dlgInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult dlgRes = dataReceived.ShowDialog(this);
                        }
                        else
                        {
                            // Data is reloaded and onDataChange raised only when at least one
                            // modifier was written.
                            LoadData();

                            var dlgInfo = new DialogInfo
                            {
                                DlgButtons = DialogButtons.OK,
                                DlgTitle = "Copying Modifier(s)",
                                DlgReason = "Copying Modifier(s) Completed.",
                                DlgMessage = "",
                                DlgType = DialogType.Information
                            };

                            frmError dataReceived = new frmError(dlgInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            DialogResult dlgRes = dataReceived.ShowDialog(this);

                            // Listeners receive Action 'Save' and Area 'Modifier'; the
                            // null-conditional call skips it when nothing is subscribed.
                            this.onDataChange?.Invoke(null, new DataChangeEventArg { Action = "Save", Area = "Modifier" });
                        }
                    }
                }
                else if (pickerResult == DialogResult.Abort)
                {
                    // An Abort result from the picker closes this form with DialogResult.Abort.
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
            catch (Exception dbe)
            {
                // Clears the pending management log; writes saved for earlier source offices
                // remain.
                clsManagement.ClearManagementLog();
                var dlgInfo = new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Copying Modifier(s)",
                    DlgReason = "The Modifier(s) did not Copy.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                };

                frmError dataNotReceived = new frmError(dlgInfo)
                {
                    e = dbe
                };
                cls_LoadingImage.CloseWorkingImage();
                var result = dataNotReceived.ShowDialog(this);
            }
            finally
            {
                // Closes the working image on every exit, including the Cancel return.
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Imports modifiers from a table returned by doDataImport into the current office. Rows
        /// with blank codes or codes longer than txtModifierCode.MaxLength are counted and skipped,
        /// descriptions longer than MODIFIER_DESC_MAX_LENGTH are cut, and existing codes go through
        /// the overwrite prompt. SaveChanges is called once after all rows, so Cancel ends the
        /// import before any SaveChanges call. The idle and poll timers are stopped for the whole
        /// run and restarted in finally.
        /// </summary>
        private void bttnImportModifiers_Click(object sender, EventArgs e)
        {
            try
            {
                // Both timers are stopped for the file dialog and the modal prompts; the null
                // checks allow either one to be absent.
                if (this.frm_Main_IdleTimer != null)
                {
                    this.frm_Main_IdleTimer.Stop();
                }
                if (this.frm_Main_PollTimer != null)
                {
                    this.frm_Main_PollTimer.Stop();
                }
                const string strFileArea = "Modifier";

                const string requiredColumns = "Modifier";

                // A null table means nothing is imported; the handler returns after restarting the
                // timers.
                DataTable dt = doDataImport(this, strFileArea, false);

                if (dt == null)
                {
                    if (this.frm_Main_IdleTimer != null)
                    {
                        this.frm_Main_IdleTimer.Start();
                    }
                    if (this.frm_Main_PollTimer != null)
                    {
                        this.frm_Main_PollTimer.Start();
                    }
                    return;
                }

                cls_LoadingImage.ShowWorkingImage(false);

                // Only the Modifier column is required; Description is optional and added below
                // when missing.
                if (!dt.Columns.Contains(requiredColumns))
                {
                    frmError dataNColumnNotReceived = new frmError(new DialogInfo
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Error Importing Modifier(s)",
                        DlgReason = "The import file was missing information.",
                        DlgMessage = "The Modifier column must be included in the import file.",
                        DlgType = DialogType.Error
                    });
                    cls_LoadingImage.CloseWorkingImage();
                    var result = dataNColumnNotReceived.ShowDialog(this);
                    return;
                }

                clsOffice office = new clsOffice();
                using (OfficeServer.efOffice db_Office = ((clsOffice)office).GetEntity(false))
                {
                    HashSet<string> hashProcessed = new HashSet<string>();
                    bool blnOverwriteYesToAll = false;
                    bool blnSkipYesToAll = false;
                    bool blnSkipAll = false;
                    int intSavedCount = 0;
                    int invalidModifierCodeCount = 0;
                    int blankRowsCount = 0;
                    // The code length limit comes from the Modifier text box on this form.
                    // Example: with MaxLength 5, a trimmed code 'ABCDEF' is counted as invalid and
                    // skipped.
                    int originalModifierLength = txtModifierCode.MaxLength;
                    // Codes whose description was truncated, listed in the truncation dialog after
                    // the loop.
                    List<string> modifiersWithLongDesc = new List<string>();

                    if (!dt.Columns.Contains("Description"))
                    {
                        // Adding the column lets row["Description"] be read for every row; the new
                        // column holds DBNull, which ToString turns into an empty description.
                        dt.Columns.Add("Description");
                    }

                    foreach (DataRow row in dt.Rows)
                    {
                        // Codes are trimmed before the blank check, the length check, the lookup
                        // and the save, so ' AB ' is stored as 'AB'.
                        string strModifier = row["Modifier"].ToString().Trim();

                        if (string.IsNullOrEmpty(strModifier))
                        {
                            // Blank rows are only counted for the invalid-rows dialog; they do not
                            // stop the import.
                            blankRowsCount++;
                            continue;
                        }

                        if (strModifier.Length > originalModifierLength)
                        {
                            invalidModifierCodeCount++;
                            continue;
                        }


                        Modifiers modifiers = new Modifiers();

                        // Looks up the code in the office from MibemexVariables; null means it is
                        // new there.
                        clsModifiersData clsModifier = modifiers.GetModifier(MibemexVariables.GetData<string>("OfficeID"), strModifier);

                        DialogResult dlgRes;

                        bool blSaveRow = false;

                        // Prompts only for an existing code when neither overwrite-all nor
                        // skip-all is set and the code was not already saved from an earlier row.
                        if (clsModifier != (iModifiers)null && (!blnOverwriteYesToAll && !blnSkipAll && !hashProcessed.Contains(strModifier)))
                        {
                            var dlgInfo = new DialogInfo
                            {
                                DlgButtons = DialogButtons.YesNoYesToAllNoToAllCancel,
                                DlgTitle = "Import Modifier(s)",
                                DlgReason = string.Format("Modifer [{0}] Exists", strModifier),
                                DlgMessage = "Would you like to overwrite the existing Modifier?",
                                DlgType = DialogType.Information
                            };
                            frmError question = new frmError(dlgInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            dlgRes = question.ShowDialog(this);

                            // Retry is treated as overwrite-all; the row is saved below and later
                            // existing codes take the next branch without prompting.
                            if (dlgRes == DialogResult.Yes || dlgRes == DialogResult.Retry)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                if (dlgRes == DialogResult.Retry)
                                {
                                    blnOverwriteYesToAll = true;
                                }

                                blSaveRow = true;
                                blnSkipYesToAll = false;

                            }
                            else if (dlgRes == DialogResult.No)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                // Set when an existing code is declined and cleared when a later
                                // row is saved; it only affects the wording when nothing was
                                // imported.
                                blnSkipYesToAll = true;
                            }
                            else if (dlgRes == DialogResult.Abort)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                // Skip-all: later existing codes get no prompt and stay as they
                                // are, while new codes are still imported.
                                blnSkipAll = true;
                            }
                            else if (dlgRes == DialogResult.Cancel)
                            {
                                // Stops the import before SaveChanges; the timers are restarted
                                // and the pending management log cleared.
                                cls_LoadingImage.CloseWorkingImage();
                                if (this.frm_Main_IdleTimer != null)
                                {
                                    this.frm_Main_IdleTimer.Start();
                                }
                                if (this.frm_Main_PollTimer != null)
                                {
                                    this.frm_Main_PollTimer.Start();
                                }
                                clsManagement.ClearManagementLog();
                                return;
                            }
                            if (blnOverwriteYesToAll)
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                            }
                        }

                        else if (clsModifier != (iModifiers)null && blnOverwriteYesToAll != false && !hashProcessed.Contains(strModifier))
                        {
                            // Overwrite-all branch for existing codes after Retry was chosen.
                            cls_LoadingImage.ShowWorkingImage(false);

                            blSaveRow = true;
                            blnSkipYesToAll = false;
                        }

                        else if (clsModifier == (iModifiers)null && !hashProcessed.Contains(strModifier))
                        {
                            // New codes are saved unless an earlier row with the same code was
                            // already saved. Example: rows 'A, first' and 'A, second' for a new
                            // code A store only 'first'.
                            blSaveRow = true;
                        }


                        if (blSaveRow == true)
                        {
                            bool blNewModifier = false;
                            // A null lookup result means a new record; it takes the form's
                            // officeID member, while the lookup above used MibemexVariables.
                            if (clsModifier == null)
                            {
                                blNewModifier = true;
                                clsModifier = new clsModifiersData();
                                clsModifier.OfficeID = officeID;
                            }

                            clsModifier.Modifier = strModifier;


                            // The indexer returns DBNull rather than null for an empty cell, so
                            // ToString yields an empty string there.
                            string description = row["Description"]?.ToString() ?? ""; ;
                            // Example: with a limit of N, a description of N + 10 characters keeps
                            // its first N characters and the code is listed in the truncation
                            // dialog.
                            if(description.Length > MODIFIER_DESC_MAX_LENGTH)
                            {
                                modifiersWithLongDesc.Add(clsModifier.Modifier);
                                description = description.Substring(0, MODIFIER_DESC_MAX_LENGTH);
                            }
                            clsModifier.Description = description;

                            if(blNewModifier)
                            {
                                modifiers.AddModifier(clsModifier);
                            }
                            else
                            {
                                modifiers.UpdateModifier(clsModifier);
                            }                            

                            // Each saved row is logged before SaveChanges; ClearManagementLog is
                            // called instead on Cancel or error.
                            clsManagement.LogManagement(clsModifier, "Modifier");

                            // Counts rows written; zero means SaveChanges and the 'Imported' log
                            // entry are skipped.
                            intSavedCount++;
                            hashProcessed.Add(strModifier);
                        }

                    }

                    bool blankRows = blankRowsCount > 0;
                    bool invalidModifierCodeRows = invalidModifierCodeCount > 0;
                    if (blankRows || invalidModifierCodeRows)
                    {
                        // Example: one blank row and two overlong codes give a count of 3, so
                        // plural wording is requested.
                        bool multipleRows = blankRowsCount + invalidModifierCodeCount > 1;
                        List<Tuple<string, int>> rows = new List<Tuple<string, int>>();

                        // One entry per kind of problem, both labelled 'Modifier Code'; the second
                        // carries the length limit.
                        if (blankRows) rows.Add(new Tuple<string, int>("Modifier Code", 0));
                        if (invalidModifierCodeRows) rows.Add(new Tuple<string, int>("Modifier Code", originalModifierLength));


                        // Item1 becomes the dialog title and Item2 the reason.
                        var invalidDataMsgs = GetInvalidImportFieldMessage("Modifier", "Modifiers", multipleRows, rows);

                        var dlgInfo = new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = invalidDataMsgs.Item1,
                            DlgReason = invalidDataMsgs.Item2,
                            DlgMessage = "",
                            DlgType = DialogType.Error
                        };

                        frmError dataRowsDeleted = new frmError(dlgInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        var dlgRes = dataRowsDeleted.ShowDialog(this);
                    }

                    // Handle when an import file contains description with length greater than 1056 character
                    // Inform the user of the cut off actions
                    int modifiersCutOffCount = modifiersWithLongDesc.Count;
                    if (modifiersCutOffCount > 0) 
                    {
                        // Plural title and a comma-separated code list for several truncations, a
                        // single quoted code otherwise.
                        bool multipleRows = modifiersCutOffCount > 1;
                        
                         var dlgInfo = new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = $"Truncated Modifier{(multipleRows ? "s" : "")}",
                            // Provide information of the modifiers in the import file which were affected by the description truncation
                            DlgReason = multipleRows 
                                ? $"The file contained Modifiers with descriptions longer than the {MODIFIER_DESC_MAX_LENGTH} character limit.\r\nThe following Modifiers were truncated:\r\n{string.Join(", ",modifiersWithLongDesc)}"
                                : $"The file contained a Modifier with a description longer than the {MODIFIER_DESC_MAX_LENGTH} character limit.\r\nModifier \"{modifiersWithLongDesc[0]}\" was truncated:",
                            DlgMessage = "",
                            DlgType = DialogType.Error
                        };

                        frmError dataRowsDeleted = new frmError(dlgInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        var dlgRes = dataRowsDeleted.ShowDialog(this);
                    }



                    // Shown after the invalid-row and truncation dialogs, so one run can produce
                    // up to three dialogs.
                    if (intSavedCount == 0)
                    {
                        var dlgInfo = new DialogInfo()
                        {
                            DlgTitle = "No Modifiers Imported",
                        };

                        // Example: a file whose codes all exist and were declined gives the
                        // 'already exist' text; a file of only blank rows gives 'has no
                        // Modifiers'.
                        if (!(blnSkipAll || blnSkipYesToAll))
                        {
                            dlgInfo.DlgReason = "The file you attempted to import from has no Modifiers.";
                        }
                        else
                        {
                            dlgInfo.DlgReason = "There are no Modifiers to import that don't already exist in the current office.";
                        }

                        dlgInfo.DlgType = DialogType.Information;
                        frmError dataReceived = new frmError(dlgInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        var result = dataReceived.ShowDialog(this);
                    }
                    else
                    {
                        // The single SaveChanges for the whole import, reached only when at least
                        // one row was written.
                        db_Office.SaveChanges();

                        // Logged as 'Imported' with no office ID.
                        clsManagement.SaveMangementLog(SelectedUser, "Imported", "Modifier", null, false);

                        LoadData();

                        var dlgInfo = new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = "Importing Modifier(s)",
                            DlgReason = "Importing Modifier(s) Completed.",
                            DlgMessage = "",
                            DlgType = DialogType.Information
                        };

                        frmError dataReceived = new frmError(dlgInfo);
                        cls_LoadingImage.CloseWorkingImage();
                        var result = dataReceived.ShowDialog(this);

                        cls_LoadingImage.CloseWorkingImage();
                        // Raised only after a successful import, with Action 'Save' and Area
                        // 'Modifier'.
                        this.onDataChange?.Invoke(null, new DataChangeEventArg
                        {
                            Action = "Save",
                            Area = "Modifier"
                        });
                    }
                }
            }
            catch (ImportException ie)
            {
                // ImportException is handled first so its own message becomes the dialog text.
                clsManagement.ClearManagementLog();

                DialogInfo dlgInfo = new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing Modifier(s)",
                    DlgReason = "There was problem with the contents of the import file.",
                    DlgMessage = ie.Message,
                    DlgType = DialogType.Error
                };

                frmError dataNotReceived = new frmError(dlgInfo)
                {
                    e = ie
                };
                cls_LoadingImage.CloseWorkingImage();
                var result = dataNotReceived.ShowDialog(this);

            }
            catch (SystemException se)
            {
                // Other SystemException types get the file-access message.
                clsManagement.ClearManagementLog();

                DialogInfo dlgInfo = new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing Modifier(s)",
                    DlgReason = "The Modifier(s) did not Import.",
                    DlgMessage = "Please check your read/write permission to the file " +
                        "and that it is not open in any other program.",
                    DlgType = DialogType.Error
                };

                frmError dataNotReceived = new frmError(dlgInfo)
                {
                    e = se
                };
                cls_LoadingImage.CloseWorkingImage();
                var result = dataNotReceived.ShowDialog(this);
            }
            catch (Exception dbe)
            {
                // Anything else gets the permissions or network message; each catch clears the
                // pending management log.
                clsManagement.ClearManagementLog();

                DialogInfo dlgInfo = new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing Modifier(s)",
                    DlgReason = "The Modifier(s) did not Import.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                };

                frmError dataNotReceived = new frmError(dlgInfo)
                {
                    e = dbe
                };
                cls_LoadingImage.CloseWorkingImage();
                var result = dataNotReceived.ShowDialog(this);
            }
            finally
            {
                // Restarts both timers on every exit, including the early returns for a null
                // table, a missing column and Cancel.
                if (this.frm_Main_IdleTimer != null)
                {
                    this.frm_Main_IdleTimer.Start();
                }
                if (this.frm_Main_PollTimer != null)
                {
                    this.frm_Main_PollTimer.Start();
                }
            }


        }
        #endregion

    }

}
