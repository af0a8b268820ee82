/*
 * Two button handlers on the management form move note macros between offices: one pushes the
 * current office's macros out to offices picked in a picker dialog, the other pulls macros from
 * picked offices into the current office. Both follow the same path: pick offices, read the source
 * macros, then for each macro either add a new record or ask whether to overwrite one with the
 * same name. The overwrite answers drive shared flags for the rest of the run. Each changed record
 * is logged through clsManagement, and the log is saved per office once its changes are saved. The
 * working image is hidden before every modal dialog and shown again afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Office;

namespace Mibemex.Business.Management
{
    partial class frmManagement
    {
        #region Methods

        /// <summary>
        /// Sends note macros from the selected office to each office chosen in the picker, adding
        /// missing ones and optionally overwriting ones with the same name, then reloads the form
        /// data and reports the outcome.
        /// </summary>
        private void bttnNoteMacrosSendToAnotherOffice_Click(object sender, EventArgs e)
        {
            try
            {
                // The picker is opened with the current office passed in. Its OfficeIDs property
                // supplies the targets once it closes with OK.
                frmOfficePicker frm = new frmOfficePicker(this,
                                                          this.SelectedOffice,
                                                          null,
                                                          false,
                                                          true);
                // The Unlock handler is attached only while the picker is open and is detached
                // straight after ShowDialog returns, so the picker does not keep a reference to
                // this form.
                frm.onUnlock += Unlock;

                DialogResult ePickerResult = frm.ShowDialog(this);
                frm.onUnlock -= Unlock;

                // Only OK goes on to send. Abort from the picker closes this form in the else
                // branch, and any other result does nothing.
                if (ePickerResult == DialogResult.OK)
                {
                    IEnumerable<string> strOfficeList = frm.OfficeIDs;
                    string strCurrentOfficeID = this.SelectedOffice.OfficeID;

                    // A null list means nothing was picked, and the handler ends without any
                    // dialog.
                    if (strOfficeList != null)
                    {
                        DialogInfo objDialogInfo;
                        DialogResult eResult;
                        clsOffice objOffice = new clsOffice();
                        bool blnOverwriteAll = false;
                        bool blnAborted = false;

                        int iTotalSent = 0;

                        // First question: Yes sends only the macros selected in the list box, No
                        // sends every macro of the current office, and Cancel stops before any
                        // database work.
                        objDialogInfo = new DialogInfo();
                        objDialogInfo.DlgButtons = DialogButtons.YesNoCancel;
                        objDialogInfo.DlgTitle = "Send Note Macro(s)";
                        objDialogInfo.DlgReason = "Send Note Macro(s)";
                        objDialogInfo.DlgMessage = "Would you like to send only the selected Note Macro(s)?";
                        objDialogInfo.DlgType = DialogType.Question;

                        frmError frmSendSelectedDlg = new frmError(objDialogInfo);

                        eResult = frmSendSelectedDlg.ShowDialog(this);
                        if (eResult != DialogResult.Cancel)
                        {
                            // officeDb is used only to read the source macros. Each target office
                            // gets its own context further down.
                            using (var officeDb = objOffice.GetEntity(false))
                            {
                                cls_LoadingImage.ShowWorkingImage();
                                IEnumerable<OfficeServer.NoteMacros> qry2 = null;
                                // With Yes, the selected clsNoteMacrosData items in lbxMacros are
                                // mapped to their NoteMacroID, and only rows with one of those IDs
                                // that also belong to the current office are read.
                                if (eResult == DialogResult.Yes)
                                {
                                    IEnumerable<string> qrySelectedMacros = this.lbxMacros.SelectedItems.Cast<clsNoteMacrosData>().Select(n => n.NoteMacroID);
                                    // ToList runs the query once, so the same in-memory list of
                                    // source macros is reused for every target office.
                                    qry2 = officeDb.NoteMacros.Where(
                                        p =>
                                        qrySelectedMacros.Contains(p.NoteMacroID) &&
                                        p.OfficeID == strCurrentOfficeID).ToList();
                                }
                                else
                                {
                                    qry2 = officeDb.NoteMacros.Where(p => p.OfficeID == strCurrentOfficeID).ToList();
                                }
                                // Keeps the overwrite answer given for each macro name across all
                                // target offices. The user is asked once per name, and the same
                                // answer is reused when that name exists in a later office.
                                Dictionary<string, DialogResult> dictOverwrite = new Dictionary<string, DialogResult>();
                                // Each target office is handled with its own context, duplicate
                                // set and count. Its changes and its log are saved before the next
                                // office starts.
                                foreach (string strNoteMacroOfficeID in strOfficeList)
                                {
                                    using (var otherOfficeDb = objOffice.GetEntity(false))
                                    {
                                        var objNoteMacro = new Mibemex.DataAccess.Office.NoteMacros.NoteMacros(otherOfficeDb);
                                        // Keyed by name + contents + type ID. Two source macros
                                        // that match on all three are sent only once to this
                                        // office, while macros with the same name but different
                                        // contents are each processed.
                                        HashSet<string> dupNames = new HashSet<string>();
                                        int iSent = 0;

                                        // The target office's existing macros are searched by
                                        // exact MacroName. A null result is treated as an empty
                                        // office.
                                        var qry3 = objNoteMacro.GetNoteMacros(strNoteMacroOfficeID);

                                        foreach (OfficeServer.NoteMacros _NoteMacro in qry2)
                                        {
                                            // Example: name "Exam", contents "Normal", type 3
                                            // gives the key "ExamNormal3".
                                            string mName = _NoteMacro.MacroName + _NoteMacro.MacroContents + _NoteMacro.MacroTypeID.ToString();
                                            if (!dupNames.Contains(mName))
                                            {
                                                var objNoteMacroSave = qry3 == null ? null : qry3.Where(n => n.MacroName == _NoteMacro.MacroName).FirstOrDefault();
                                                // If the name already has a stored answer, it forces
                                                // the question branch below even after Yes-to-all or
                                                // stop-asking, so the earlier answer for that name
                                                // wins.
                                                bool blndictOverwriteExists = dictOverwrite.ContainsKey(_NoteMacro.MacroName);

                                                //macro exists
                                                if (objNoteMacroSave != null)
                                                {
                                                    //ask whether to overwrite this macro
                                                    if ((blnOverwriteAll == false && blnAborted == false) || blndictOverwriteExists)
                                                    {
                                                        // Reuses the stored answer. Cancel is never stored,
                                                        // because answering Cancel returns at once.
                                                        if (blndictOverwriteExists)
                                                        {
                                                            eResult = dictOverwrite[_NoteMacro.MacroName];
                                                        }
                                                        else
                                                        {
                                                            // The YesYesAllNoCancel dialog answers Yes for one
                                                            // macro, Retry for overwrite all, No for skip, Abort
                                                            // for stop asking, and Cancel for stop sending.
                                                            objDialogInfo = new DialogInfo();
                                                            objDialogInfo.DlgButtons = DialogButtons.YesYesAllNoCancel;
                                                            objDialogInfo.DlgTitle = "Send Note Macro(s)";
                                                            objDialogInfo.DlgReason = "Note Macro [" + _NoteMacro.MacroName + "] Exists";
                                                            objDialogInfo.DlgMessage = "Would you like to overwrite the existing Note Macro?";
                                                            objDialogInfo.DlgType = DialogType.Question;

                                                            frmError frmErrorDlg = new frmError(objDialogInfo);

                                                            // The working image is closed so it does not sit
                                                            // over the modal question.
                                                            cls_LoadingImage.CloseWorkingImage();

                                                            eResult = frmErrorDlg.ShowDialog(this);

                                                            // The answer is recorded before it is acted on, so
                                                            // later offices with the same macro name reuse it.
                                                            dictOverwrite[_NoteMacro.MacroName] = eResult;
                                                        }
                                                        if (eResult == DialogResult.Yes ||
                                                            eResult == DialogResult.Retry) //overwrite just this macro or overwrite all macros
                                                        {
                                                            cls_LoadingImage.ShowWorkingImage();
                                                            // Retry sets blnOverwriteAll. Later existing macros
                                                            // without a stored answer are then overwritten
                                                            // without a prompt in the else-if branch below.
                                                            if (eResult == DialogResult.Retry) //overwrite all macros
                                                            {
                                                                blnOverwriteAll = true;
                                                            }

                                                            // Nullable source columns are flattened for
                                                            // clsNoteMacrosData: a null type ID becomes -1 and a
                                                            // null point value becomes 0. The name and office of
                                                            // the existing record are kept.
                                                            objNoteMacroSave.MacroTypeID = _NoteMacro.MacroTypeID == null ? -1 : _NoteMacro.MacroTypeID.Value;
                                                            objNoteMacroSave.MacroContents = _NoteMacro.MacroContents;
                                                            objNoteMacroSave.MacroPointValue = _NoteMacro.MacroPointValue == null ? 0 : _NoteMacro.MacroPointValue.Value;
                                                            objNoteMacroSave.Archive = _NoteMacro.Archive;
                                                            objNoteMacro.UpdateNoteMacro(objNoteMacroSave);
                                                            iSent++;
                                                            // Only macros that were actually written go into
                                                            // dupNames. A skipped macro with the same key is
                                                            // checked again if it appears later in the list.
                                                            dupNames.Add(mName);
                                                            
                                                            // Records the change in the pending management log.
                                                            // The log is written per office by SaveMangementLog
                                                            // after SaveChanges.
                                                            clsManagement.LogManagement(objNoteMacroSave, "Note Macro");
                                                        }
                                                        else if (eResult ==
                                                                 DialogResult.No) //don't overwrite just this macro, but continue sending macros
                                                        {
                                                            // Skipping just re-shows the working image. No count
                                                            // or duplicate key changes, so the macro stays
                                                            // unsent.
                                                            cls_LoadingImage.ShowWorkingImage();
                                                        }
                                                        else if (eResult ==
                                                                 DialogResult.Abort) //stop asking to overwrite existing macros
                                                        {
                                                            // After Abort, existing macros that have no stored
                                                            // answer match neither branch and are left
                                                            // untouched, unless Yes-to-all was given earlier.
                                                            cls_LoadingImage.ShowWorkingImage();
                                                            blnAborted = true;
                                                        }
                                                        else if (eResult == DialogResult.Cancel) //stop sending macros
                                                        {
                                                            // Cancel drops the pending log entries and leaves
                                                            // the method. Offices finished before this one have
                                                            // already been saved. The finally block still closes
                                                            // the image, and LoadData is not called.
                                                            cls_LoadingImage.CloseWorkingImage();
                                                            clsManagement.ClearManagementLog();
                                                            return;
                                                        }
                                                    }
                                                    //overwrite all macros that exist
                                                    else if (objNoteMacroSave != null && blnOverwriteAll != false)
                                                    {
                                                        // Same field mapping as the prompted overwrite,
                                                        // applied without asking once blnOverwriteAll is
                                                        // set.
                                                        objNoteMacroSave.MacroTypeID = _NoteMacro.MacroTypeID == null ? -1 : _NoteMacro.MacroTypeID.Value;
                                                        objNoteMacroSave.MacroContents = _NoteMacro.MacroContents;
                                                        objNoteMacroSave.MacroPointValue = _NoteMacro.MacroPointValue == null ? 0 : _NoteMacro.MacroPointValue.Value;
                                                        objNoteMacroSave.Archive = _NoteMacro.Archive;
                                                        objNoteMacro.UpdateNoteMacro(objNoteMacroSave);
                                                        iSent++;
                                                        dupNames.Add(mName);

                                                        clsManagement.LogManagement(objNoteMacroSave, "Note Macro");
                                                    }
                                                }
                                                else if (objNoteMacroSave == null)
                                                {
                                                    // No macro with this name exists in the target
                                                    // office, so a new record is built for that office
                                                    // and added without any prompt.
                                                    objNoteMacroSave = new clsNoteMacrosData();
                                                    objNoteMacroSave.MacroTypeID = _NoteMacro.MacroTypeID == null ? -1 : _NoteMacro.MacroTypeID.Value;
                                                    objNoteMacroSave.OfficeID = strNoteMacroOfficeID;
                                                    objNoteMacroSave.MacroName = _NoteMacro.MacroName;
                                                    objNoteMacroSave.MacroContents = _NoteMacro.MacroContents;
                                                    objNoteMacroSave.MacroPointValue = _NoteMacro.MacroPointValue == null ? 0 : _NoteMacro.MacroPointValue.Value;
                                                    objNoteMacroSave.Archive = _NoteMacro.Archive;
                                                    objNoteMacro.AddNoteMacro(objNoteMacroSave);
                                                    iSent++;
                                                    dupNames.Add(mName);

                                                    clsManagement.LogManagement(objNoteMacroSave, "Note Macro");
                                                }

                                                // Flushes the target context each time iSent reaches
                                                // a multiple of MAX_MACRO_NAME_LENGTH. This check
                                                // runs for every macro whose key is not yet in
                                                // dupNames, including skipped ones.
                                                if (iSent % MAX_MACRO_NAME_LENGTH == 0)
                                                {
                                                    otherOfficeDb.SaveChanges();
                                                }
                                            }
                                        }

                                        // The final save and the per-office log entry ("Sent To",
                                        // target office ID) happen only if at least one macro was
                                        // added or updated for that office.
                                        if (iSent > 0)
                                        {
                                            otherOfficeDb.SaveChanges();
                                            clsManagement.SaveMangementLog(this.SelectedUser, "Sent To", "Note Macro", strNoteMacroOfficeID, false);
                                        }

                                        // iTotalSent decides which closing message appears.
                                        iTotalSent += iSent;
                                    }

                                }
                            }

                            // Reloads the form after all offices have been processed, whatever the
                            // count was.
                            LoadData();

                            // A zero total means every candidate already existed and none was
                            // overwritten. The wording is plural when more than one office was
                            // picked, for example three offices gives "target offices".
                            if (iTotalSent == 0)
                            {
                                objDialogInfo = new DialogInfo();
                                objDialogInfo.DlgTitle = "No Note Macros Sent";
                                if (strOfficeList.Count() > 1)
                                {
                                    objDialogInfo.DlgReason = "There are no Note Macros to send that don't already exist in the target offices.";
                                }
                                else
                                {
                                    objDialogInfo.DlgReason = "There are no Note Macros to send that don't already exist in the target office.";
                                }
                                objDialogInfo.DlgType = DialogType.Question;

                                frmError frmErrorDlg = new frmError(objDialogInfo);
                                cls_LoadingImage.CloseWorkingImage();
                                eResult = frmErrorDlg.ShowDialog(this);
                            }
                            else
                            {
                                // Success is reported whenever at least one macro was added or
                                // updated in any target office.
                                objDialogInfo = new DialogInfo();
                                objDialogInfo.DlgButtons = DialogButtons.OK;
                                objDialogInfo.DlgTitle = "Sending Note Macro(s)";
                                objDialogInfo.DlgReason = "Sending Note Macro(s) Completed.";
                                objDialogInfo.DlgMessage = "";
                                objDialogInfo.DlgType = DialogType.Question;

                                frmError frmErrorDlg = new frmError(objDialogInfo);
                                cls_LoadingImage.CloseWorkingImage();
                                eResult = frmErrorDlg.ShowDialog(this);
                            }
                        }
                    }
                }
                else if (frm.DialogResult == DialogResult.Abort)
                {
                    // The picker returned Abort, so this form returns Abort to its own caller and
                    // closes.
                    this.DialogResult = DialogResult.Abort;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // On any exception the pending log entries are discarded before the error dialog
                // is shown. Offices already saved keep both their changes and their saved logs.
                clsManagement.ClearManagementLog();
                frmError frmErrorDlg = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Sending Note Macro(s)",
                    DlgReason = "The Note Macro(s) did not Send.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                });
                // The exception is passed to the error dialog along with the fixed
                // permissions/network message.
                frmErrorDlg.e = ex;
                cls_LoadingImage.CloseWorkingImage();
                frmErrorDlg.ShowDialog(this);
            }
            finally
            {
                // Runs on every exit path, including the Cancel returns, so the working image is
                // never left showing.
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Copies note macros from each office chosen in the picker into the current office. It
        /// adds missing names, optionally overwrites existing ones, and raises onDataChange with
        /// the records that changed.
        /// </summary>
        private void bttnNoteMacrosCopyFromAnotherOffice_Click(object sender, EventArgs e)
        {
            try
            {
                frmOfficePicker frm = new frmOfficePicker(this,
                                                          this.SelectedOffice,
                                                          null,
                                                          false,
                                                          true);
                frm.onUnlock += Unlock;


                // Collects every record added or updated in the current office. It is passed to
                // onDataChange at the end.
                List<clsNoteMacrosData> objCopied = new List<clsNoteMacrosData>();
                DialogResult ePickerResult = frm.ShowDialog(this);
                frm.onUnlock -= Unlock;

                if (ePickerResult == DialogResult.OK)
                {
                    // The working image is shown right after the picker closes with OK, before any
                    // office is read.
                    cls_LoadingImage.ShowWorkingImage();

                    IEnumerable<string> strOfficeList = frm.OfficeIDs;
                    string strCurrentOfficeID = this.SelectedOffice.OfficeID;

                    if (strOfficeList != null)
                    {
                        DialogInfo objDialogInfo;
                        DialogResult eResult;
                        clsOffice objOffice = new clsOffice();
                        bool blnOverwriteAll = false;
                        bool blnAborted = false;
                        // Set when the user answers No to an overwrite. Together with blnAborted
                        // it picks the wording of the "nothing copied" message.
                        bool blnSkipped = false;

                        int iTotalCopied = 0;

                        // Shared across all source offices and keyed by the trimmed name only. The
                        // first source office that has a given name supplies it, and the same name
                        // in a later office is ignored.
                        HashSet<string> dupNames = new HashSet<string>();

                        // The loop runs over source offices. Every write goes into the current
                        // office, and changes are saved at the end of each source office's pass.
                        foreach (string strNoteMacroOfficeID in strOfficeList)
                        {
                            //copy from
                            using (var officeDb = objOffice.GetEntity(false))
                            {
                                // A single NoteMacros object both reads the source office's macros
                                // and reads and writes the current office's macros.
                                Mibemex.DataAccess.Office.NoteMacros.NoteMacros objNoteMacroCopyFrom = new Mibemex.DataAccess.Office.NoteMacros.NoteMacros();
                                var qry2 = objNoteMacroCopyFrom.GetNoteMacros(strNoteMacroOfficeID);

                                int iCopied = 0;
                                // A null result from GetNoteMacros counts as an office with no
                                // macros, and iCopied stays 0.
                                if (qry2 != null)
                                {
                                    foreach (clsNoteMacrosData _objNoteMacro in qry2)
                                    {
                                        // A null name is treated as empty. Empty or
                                        // whitespace-only names fail the length check and are
                                        // never copied.
                                        string strMacroName = _objNoteMacro.MacroName == null ? "" : _objNoteMacro.MacroName.Trim();
                                        if (!dupNames.Contains(strMacroName) && strMacroName.Length > 0)
                                        {
                                            // The name is marked as handled before the overwrite
                                            // question. A skipped or aborted name is therefore not
                                            // offered again from another source office.
                                            dupNames.Add(strMacroName);
                                            // The current office is looked up by the untrimmed
                                            // source name. A non-null result means a macro with
                                            // that name already exists there.
                                            var objNoteMacroSave = objNoteMacroCopyFrom.GetNoteMacro(strCurrentOfficeID, _objNoteMacro.MacroName) as clsNoteMacrosData;

                                            //macro exists
                                            if (objNoteMacroSave != null)
                                            {
                                                //ask whether to overwrite this macro
                                                if (blnOverwriteAll == false && blnAborted == false)
                                                {

                                                    // The same five-way question as when sending. Unlike
                                                    // sending, each answer applies only to this copy,
                                                    // because no answers are remembered per name.
                                                    objDialogInfo = new DialogInfo();
                                                    objDialogInfo.DlgButtons = DialogButtons.YesYesAllNoCancel;
                                                    objDialogInfo.DlgTitle = "Copy Note Macro(s)";
                                                    objDialogInfo.DlgReason = "Note Macro [" + _objNoteMacro.MacroName + "] Exists";
                                                    objDialogInfo.DlgMessage = "Would you like to overwrite the existing Note Macro?";
                                                    objDialogInfo.DlgType = DialogType.Question;

                                                    frmError frmErrorDlg = new frmError(objDialogInfo);
                                                    // Closed so the modal question is not covered. Each
                                                    // non-Cancel answer re-shows the image, except the
                                                    // fallback at the end.
                                                    cls_LoadingImage.CloseWorkingImage();
                                                    eResult = frmErrorDlg.ShowDialog(this);
                                                    if (eResult == DialogResult.Yes ||
                                                        eResult == DialogResult.Retry) //overwrite just this macro or overwrite all macros
                                                    {
                                                        cls_LoadingImage.ShowWorkingImage();
                                                        if (eResult == DialogResult.Retry) //overwrite all macros
                                                        {
                                                            blnOverwriteAll = true;
                                                        }

                                                        // Fields are copied one-to-one, since both sides are
                                                        // clsNoteMacrosData. The existing record keeps its
                                                        // name and office.
                                                        objNoteMacroSave.MacroTypeID = _objNoteMacro.MacroTypeID;
                                                        objNoteMacroSave.MacroContents = _objNoteMacro.MacroContents;
                                                        objNoteMacroSave.MacroPointValue = _objNoteMacro.MacroPointValue;
                                                        objNoteMacroSave.Archive = _objNoteMacro.Archive;
                                                        objNoteMacroCopyFrom.UpdateNoteMacro(objNoteMacroSave);
                                                        objCopied.Add(objNoteMacroSave);
                                                        iCopied++;
                                                        clsManagement.LogManagement(objNoteMacroSave, "Note Macro");
                                                        // continue skips the overwrite-all block below, so a
                                                        // macro answered here is not written a second time.
                                                        continue;
                                                    }
                                                    else if (eResult ==
                                                             DialogResult.No) //don't overwrite just this macro, but continue copying macros
                                                    {
                                                        cls_LoadingImage.ShowWorkingImage();
                                                        // The macro is left as it is in the current office,
                                                        // and the flag switches the final message to
                                                        // "already exist".
                                                        blnSkipped = true;
                                                        continue;
                                                    }
                                                    else if (eResult ==
                                                             DialogResult.Abort) //stop asking to overwrite existing macros
                                                    {
                                                        cls_LoadingImage.ShowWorkingImage();
                                                        // From now on, existing macros are neither prompted
                                                        // for nor overwritten unless Yes-to-all was given
                                                        // earlier, because both blocks are then skipped.
                                                        blnAborted = true;
                                                        continue;
                                                    }
                                                    else if (eResult == DialogResult.Cancel) //stop copying macros
                                                    {
                                                        cls_LoadingImage.CloseWorkingImage();
                                                        clsManagement.ClearManagementLog();
                                                        return;
                                                    }
                                                    else
                                                    {
                                                        // Any other dialog result is treated like skipping
                                                        // this macro, but without re-showing the image or
                                                        // setting blnSkipped.
                                                        continue;
                                                    }
                                                }

                                                //overwrite all macros that exist
                                                if (objNoteMacroSave != null && blnOverwriteAll != false)
                                                {
                                                    // Reached only when blnOverwriteAll is already set
                                                    // on entry, because a prompt that sets it ends with
                                                    // continue. The record is updated and added to
                                                    // objCopied, but iCopied is left unchanged.
                                                    cls_LoadingImage.ShowWorkingImage();

                                                    objNoteMacroSave.MacroTypeID = _objNoteMacro.MacroTypeID;
                                                    objNoteMacroSave.MacroContents = _objNoteMacro.MacroContents;
                                                    objNoteMacroSave.MacroPointValue = _objNoteMacro.MacroPointValue;
                                                    objNoteMacroSave.Archive = _objNoteMacro.Archive;
                                                    objNoteMacroCopyFrom.UpdateNoteMacro(objNoteMacroSave);
                                                    objCopied.Add(objNoteMacroSave);
                                                    clsManagement.LogManagement(objNoteMacroSave, "Note Macro");
                                                }
                                            }
                                            else if (objNoteMacroSave == null)
                                            {
                                                // The macro is missing in the current office, so a
                                                // new record is built for the current office's ID
                                                // with the source's fields.
                                                objNoteMacroSave = new clsNoteMacrosData();
                                                objNoteMacroSave.MacroTypeID = _objNoteMacro.MacroTypeID;
                                                objNoteMacroSave.OfficeID = strCurrentOfficeID;
                                                objNoteMacroSave.MacroName = _objNoteMacro.MacroName;
                                                objNoteMacroSave.MacroContents = _objNoteMacro.MacroContents;
                                                objNoteMacroSave.MacroPointValue = _objNoteMacro.MacroPointValue;
                                                objNoteMacroSave.Archive = _objNoteMacro.Archive;
                                                objNoteMacroCopyFrom.AddNoteMacro(objNoteMacroSave);
                                                objCopied.Add(objNoteMacroSave);
                                                iCopied++;
                                                clsManagement.LogManagement(objNoteMacroSave, "Note Macro");
                                            }
                                        }
                                    }
                                }

                                // Saves this pass and writes a "Received From" log entry naming
                                // the source office only when iCopied is above zero.
                                if (iCopied > 0)
                                {
                                    officeDb.SaveChanges();
                                    clsManagement.SaveMangementLog(this.SelectedUser, "Received From", "Note Macro", strNoteMacroOfficeID, false);
                                }

                                iTotalCopied += iCopied;
                            }
                        }

                        // Zero copies leads to an information dialog instead of the success path.
                        // LoadData and onDataChange are then not run.
                        if (iTotalCopied == 0)
                        {
                            objDialogInfo = new DialogInfo();
                            objDialogInfo.DlgTitle = "No Note Macros Copied";
                            // If the user never skipped or stopped asking, nothing was copied
                            // because the source offices had no usable macros. Otherwise the
                            // reason is that the names already exist, for example after answering
                            // No to every prompt.
                            if (blnAborted == false && blnSkipped == false)
                            {
                                if (strOfficeList.Count() > 1)
                                {
                                    objDialogInfo.DlgReason = "The offices you attempted to copy from have no Note Macros.";
                                }
                                else
                                {
                                    objDialogInfo.DlgReason = "The office you attempted to copy from has no Note Macros.";
                                }
                            }
                            else
                            {
                                objDialogInfo.DlgReason = "There are no Note Macros to copy that don't already exist in the current office.";
                            }
                            objDialogInfo.DlgType = DialogType.Question;

                            frmError frmErrorDlg = new frmError(objDialogInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            eResult = frmErrorDlg.ShowDialog(this);
                        }
                        else
                        {
                            // After a successful copy the form reloads its data, reports
                            // completion, and then notifies any onDataChange subscriber.
                            LoadData();
                            objDialogInfo = new DialogInfo();
                            objDialogInfo.DlgButtons = DialogButtons.OK;
                            objDialogInfo.DlgTitle = "Copying Note Macro(s)";
                            objDialogInfo.DlgReason = "Copying Note Macro(s) Completed.";
                            objDialogInfo.DlgMessage = "";
                            objDialogInfo.DlgType = DialogType.Question;

                            frmError frmErrorDlg = new frmError(objDialogInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            eResult = frmErrorDlg.ShowDialog(this);
                            // Subscribers receive the changed records as the sender, with Action
                            // "Save" and Area "Note Macro".
                            if (this.onDataChange != null)
                            {
                                DataChangeEventArg eventArg = new DataChangeEventArg();
                                eventArg.Action = "Save";
                                eventArg.Area = "Note Macro";
                                this.onDataChange(objCopied, eventArg);
                            }
                        }
                    }
                }
                else if (frm.DialogResult == DialogResult.Abort)
                {
                    // The picker returned Abort, so this form returns Abort to its own caller and
                    // closes.
                    this.DialogResult = DialogResult.Abort;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Discards log entries not yet saved. Source offices already processed keep their
                // saved changes and logs.
                clsManagement.ClearManagementLog();
                frmError frmErrorDlg = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Copying Note Macro(s)",
                    DlgReason = "The Note Macro(s) did not Copy.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                });
                frmErrorDlg.e = ex;
                cls_LoadingImage.CloseWorkingImage();
                frmErrorDlg.ShowDialog(this);
            }
            finally
            {
                // Guarantees the working image is closed after success, Cancel, or an error.
                cls_LoadingImage.CloseWorkingImage();
            }
        }
        #endregion
    }
}
