/*
 * Manages specialties on the management form: saving, deleting, exporting, searching and reacting
 * to selection in grdSpecialties, sending specialties to other offices, copying them in from other
 * offices and importing them from a file. Each handler that changes data follows the same path: it
 * writes through cls_Management or a Specialties instance, records entries with clsManagement's
 * log methods, raises onDataChange with Area "Specialty" and calls LoadData to refresh the grids.
 * Grid rows hold their clsSpecialtiesData object in a "Data" cell and their code in a "Specialty
 * Code" cell, and the save and send handlers read both back. Long operations wrap their work in
 * cls_LoadingImage show and close calls, closing the image before each modal prompt and reopening
 * it after the answer. The file import also stops the main form's idle and poll timers for its
 * whole run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office;
using System.Data.SqlClient;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;
using System.Timers;
using Mibemex.DataAccess.Office.Specialties;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        #region Modifiers Controls

        /// <summary>
        /// Every change of selection in the modifiers grid reloads the modifier detail fields
        /// through cls_Management.
        /// </summary>
        private void grdModifiers_SelectionChanged(Object sender, EventArgs e)
        {
            cls_Management.LoadModifierData();
        }

        #endregion

        /// <summary>
        /// Saves the specialty being edited, passing the grid's data object for it when one is
        /// found, then notifies listeners and reloads the grids.
        /// </summary>
        private void bttnSpecialtySave_Click(object sender, EventArgs e)
        {
            cls_LoadingImage.ShowWorkingImage();

            // Searches only the selected rows for one whose "Specialty Code" cell equals the code
            // text box. FirstOrDefault yields null when none matches, for example when a code not
            // yet in the grid has been typed, and SaveSpecialties receives that null.
            var eloc = (from s in grdSpecialties.SelectedRows.Cast<DataGridViewRow>()
                        where (s.Cells["Specialty Code"]).Value.ToString() == (txtSpecialtyCode).Text
                        select ((clsSpecialtiesData)(s.Cells["Data"]).Value)).FirstOrDefault();

            cls_Management.SaveSpecialties(eloc);

            // The event is raised with a null sender, so listeners can tell changes apart only by
            // Action and Area.
            onDataChange?.Invoke(null, new DataChangeEventArg { Action = "Save", Area = "Specialty" });
            LoadData();

            cls_LoadingImage.CloseWorkingImage();
        }

        /// <summary>
        /// Deletes the selected specialties after a Yes/No confirmation. Nothing happens when no
        /// row is selected or the answer is not Yes.
        /// </summary>
        private void bttnSpecialtyDelete_Click(object sender, EventArgs e)
        {
            int selectedRowsCount = grdSpecialties.SelectedRows.Count;

            if (selectedRowsCount <= 0)
                return;

            // The singular or plural ending comes from the row count: 1 row gives "Delete 1
            // Specialty?", 3 rows give "Delete 3 Specialties?".
            frmError msgBox = new frmError(new DialogInfo()
            {
                DlgButtons = DialogButtons.YesNo,
                DlgTitle = string.Format("Delete {0} Specialt{1}?", selectedRowsCount, selectedRowsCount > 1 ? "ies" : "y"),
                DlgMessage = string.Format("Are you sure you want to delete the selected specialt{0}?", selectedRowsCount > 1 ? "ies" : "y"),
                DlgType = DialogType.Warning
            });

            if (msgBox.ShowDialog(this) == DialogResult.Yes)
            {
                cls_LoadingImage.ShowWorkingImage();

                foreach (DataGridViewRow row in grdSpecialties.SelectedRows)
                {
                    var officeID = SelectedOffice.OfficeID;
                    var specialtyCode = (row.Cells["Specialty Code"]).Value.ToString();

                    // Each selected row is handed to DeleteSpecialties in turn, in the order
                    // SelectedRows yields them.
                    cls_Management.DeleteSpecialties(row);
                }

                // A single log entry covers the whole batch and is written only after every row
                // has been passed to DeleteSpecialties.
                clsManagement.SaveMangementLog(SelectedUser, "Deleted", "Specialty");

                onDataChange?.Invoke(null, new DataChangeEventArg { Action = "Delete", Area = "Specialty" });
                LoadData();

                cls_LoadingImage.CloseWorkingImage();
            }
        }

        private void bttnSpecialtyClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        private void bttnSpecialtyExport_Click(object sender, EventArgs e)
        {
            // Export takes the grid control itself and changes no data, so no reload or change
            // event follows.
            cls_Management.ExportToCSV("Specialty", grdSpecialties);
        }

        /// <summary>
        /// Sends specialties to offices chosen in the picker. Unlock is subscribed to the picker's
        /// onUnlock only while the picker is shown and is removed as soon as it closes, so the
        /// form's handler is not left attached to the picker.
        /// </summary>
        private void bttnSpecialtySendToOffice_Click(object sender, EventArgs e)
        {
            frmOfficePicker picker = new frmOfficePicker(this, SelectedOffice, null, false, true);
            picker.onUnlock += Unlock;
            DialogResult result = picker.ShowDialog(this);

            picker.onUnlock -= Unlock;

            if (result == DialogResult.OK)
            {
                var selectedRowsCount = grdSpecialties.SelectedRows.Count;

                // The answer to this CancelYesNo dialog decides the scope: Yes sends only the
                // selected rows, No sends every row in the grid, and Cancel sends nothing.
                DialogInfo info = new DialogInfo()
                {
                    DlgType = DialogType.Information,
                    DlgButtons = DialogButtons.CancelYesNo
                };

                // Only the dialog wording depends on the count; a single selected row gets the
                // singular text.
                if (selectedRowsCount > 1)
                {
                    info.DlgTitle = "Send Specialties";
                    info.DlgReason = "Send Specialties";
                    info.DlgMessage = "Would you like to send only the selected specialties?";
                }
                else
                {
                    info.DlgTitle = "Send Specialty";
                    info.DlgReason = "Send Specialty";
                    info.DlgMessage = "Would you like to send only the selected specialty?";
                }

                frmError msgBox = new frmError(info);

                DialogResult dialogResult = msgBox.ShowDialog(this);

                if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.No)
                {
                    var officeIDs = picker.OfficeIDs;

                    // When the picker returns no office list, nothing is sent, nothing is reloaded
                    // and no success box is shown.
                    if (officeIDs != null)
                    {
                        if (dialogResult == DialogResult.Yes)
                        {
                            var selectedSpecialty = from r in grdSpecialties.SelectedRows.Cast<DataGridViewRow>()
                                               select r.Cells["Data"].Value;

                            cls_Management.SendSpecialties(officeIDs, selectedSpecialty.Cast<clsSpecialtiesData>());
                        }
                        else
                        {
                            // No takes every row from grdSpecialties.Rows, including rows that are
                            // not selected.
                            var selectedSpecialty = from r in grdSpecialties.Rows.Cast<DataGridViewRow>()
                                               select r.Cells["Data"].Value;

                            cls_Management.SendSpecialties(officeIDs, selectedSpecialty.Cast<clsSpecialtiesData>());
                        }

                        // The working image wraps only the reload. The send call above runs
                        // without it.
                        cls_LoadingImage.ShowWorkingImage();
                        LoadData();
                        cls_LoadingImage.CloseWorkingImage();

                        frmError successfulBox = new frmError(new DialogInfo()
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = "Sent Specialties",
                            DlgReason = "Sending specialties Completed.",
                            DlgMessage = "",
                            DlgType = DialogType.Information
                        });
                        successfulBox.ShowDialog(this);
                    }
                }
            }
            else if (result == DialogResult.Abort)
            {
                // A picker result of Abort closes this form with Abort as its own DialogResult, so
                // the code that opened the form sees the abort.
                this.DialogResult = DialogResult.Abort;
                this.Close();
            }
        }

        /// <summary>
        /// Copies specialties from one or more picked offices into SelectedOffice. A code that
        /// already exists in the destination is updated only with the user's consent, and codes
        /// that do not exist there are added.
        /// </summary>
        private void bttnSpecialtyCopyFromOffice_Click(object sender, EventArgs e)
        {
            try
            {
                frmOfficePicker picker = new frmOfficePicker(this, SelectedOffice, null, false, true);
                picker.onUnlock += Unlock;
                DialogResult result = picker.ShowDialog(this);

                picker.onUnlock -= Unlock;

                if (result == DialogResult.OK)
                {
                    cls_LoadingImage.ShowWorkingImage();
                    var officeIDs = picker.OfficeIDs;

                    var destinationOfficeID = SelectedOffice.OfficeID;
                    if (officeIDs != null)
                    {
                        var clsOffice = new clsOffice();

                        // These flags carry the user's answers across rows and across source
                        // offices. overwrite, set by Retry, updates every later existing code
                        // without asking. abort stops all further prompts and leaves later
                        // existing codes untouched. skip only records that a code was declined, so
                        // the final message can say why nothing was copied.
                        bool overwrite = false;
                        bool abort = false;
                        bool skip = false;

                        int totalImport = 0;

                        // Holds trimmed codes already handled in this run across all source
                        // offices. A code is added before any prompt, so the first office in
                        // OfficeIDs that has a code decides it, and the same code from a later
                        // office, even a declined one, is never offered again. Blank codes are
                        // skipped.
                        HashSet<string> importedData = new HashSet<string>();

                        DialogInfo info;

                        foreach (var srcOfficeID in officeIDs)
                        {
                            // One context is opened per source office. Its SaveChanges and log
                            // save run only when that office produced at least one add or update.
                            using (OfficeServer.efOffice db = clsOffice.GetEntity())
                            {
                                var specialtiess = new Specialties();
                                var data = specialtiess.GetSpecialties(srcOfficeID);

                                int count = 0;

                                foreach (var row in data)
                                {
                                    string specialtyCode = row.SpecialtyNumber.Trim();

                                    if (importedData.Contains(specialtyCode) || specialtyCode.Length == 0)
                                    {
                                        continue;
                                    }

                                    importedData.Add(specialtyCode);

                                    // Looks up the same specialty number in the destination
                                    // office. A null result means the code is new there and is
                                    // added by the last branch.
                                    var destinationData = specialtiess.GetSpecialty(destinationOfficeID, row.SpecialtyNumber);

                                    // Prompts only when the code exists and no earlier answer
                                    // covers the remaining codes. When abort is set and overwrite
                                    // is not, none of the three branches matches an existing code,
                                    // so it is left as it is without a prompt.
                                    if (destinationData != null && overwrite == false && abort == false)
                                    {
                                        info = new DialogInfo();
                                        info.DlgButtons = DialogButtons.YesNoAbortCancel;
                                        info.DlgTitle = "Copy Specialty(ies)";
                                        info.DlgReason = "Specialty [" + row.SpecialtyNumber + "] Exists";
                                        info.DlgMessage = "Would you like to overwrite the existing Specialty?";
                                        info.DlgType = DialogType.Information;

                                        frmError msgBox = new frmError(info);

                                        // The working image is closed so the modal prompt is not
                                        // hidden behind it. It is reopened after every answer
                                        // except Cancel.
                                        this.cls_LoadingImage.CloseWorkingImage();

                                        DialogResult dialogResult = msgBox.ShowDialog(this);

                                        // Yes updates this code only. Retry updates it and also
                                        // sets overwrite, so later existing codes go silently
                                        // through the next branch.
                                        if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.Retry)
                                        {
                                            this.cls_LoadingImage.ShowWorkingImage();

                                            if (dialogResult == DialogResult.Retry)
                                                overwrite = true;

                                            destinationData.SpecialtyNumber = row.SpecialtyNumber;
                                            destinationData.Specialty = row.Specialty;
                                            specialtiess.UpdateSpecialties(destinationData);
                                            count++;

                                            clsManagement.LogManagement(destinationData, "Specialty");
                                        }
                                        else if (dialogResult == DialogResult.No)
                                        {
                                            this.cls_LoadingImage.ShowWorkingImage();
                                            skip = true;
                                        }
                                        else if (dialogResult == DialogResult.Abort)
                                        {
                                            this.cls_LoadingImage.ShowWorkingImage();
                                            abort = true;
                                        }
                                        else if (dialogResult == DialogResult.Cancel)
                                        {
                                            // Cancel discards pending log entries and leaves at
                                            // once. The SaveChanges and log save for the current
                                            // office are skipped, while offices finished earlier
                                            // are already saved. The finally block still closes
                                            // the working image.
                                            clsManagement.ClearManagementLog();
                                            return;
                                        }
                                    }
                                    else if (destinationData != null && overwrite != false)
                                    {
                                        this.cls_LoadingImage.ShowWorkingImage();
                                        destinationData.SpecialtyNumber = row.SpecialtyNumber;
                                        destinationData.Specialty = row.Specialty;
                                        specialtiess.UpdateSpecialties(destinationData);
                                        count++;
                                        clsManagement.LogManagement(destinationData, "Specialty");
                                    }
                                    else if (destinationData == null)
                                    {
                                        destinationData = new clsSpecialtiesData();
                                        destinationData.OfficeID = destinationOfficeID;
                                        destinationData.SpecialtyNumber = row.SpecialtyNumber;
                                        destinationData.Specialty = row.Specialty;
                                        specialtiess.AddSpecialties(destinationData);
                                        count++;
                                        clsManagement.LogManagement(destinationData, "Specialty");
                                    }
                                }

                                // For example, with two source offices where the first adds 3
                                // codes and the second only repeats them, the first office is
                                // saved and logged with its ID, the second has count 0 and is
                                // neither saved nor logged, and totalImport ends at 3.
                                if (count > 0)
                                {
                                    db.SaveChanges();
                                    clsManagement.SaveMangementLog(SelectedUser, "Received From", "Specialty", srcOfficeID);
                                }

                                totalImport += count;
                            }
                        }

                        // When nothing was copied and no prompt was declined or aborted, the
                        // message says the source office or offices have no specialties, picking
                        // singular or plural from the number of office IDs. Otherwise it says that
                        // everything already exists in this office.
                        if (totalImport == 0)
                        {
                            info = new DialogInfo();
                            info.DlgTitle = "No Specialties Copied";

                            if (!abort && !skip)
                            {
                                if (officeIDs.Count() > 1)
                                {
                                    info.DlgReason = "The offices you attempted to copy from have no Specialties.";
                                }
                                else
                                {
                                    info.DlgReason = "The office you attempted to copy from has no Specialties.";
                                }
                            }
                            else
                            {
                                info.DlgReason = "There are no Specialties to copy that don't already exisit in the currrent office.";
                            }

                            info.DlgType = DialogType.Information;

                            frmError msgBox = new frmError(info);

                            this.cls_LoadingImage.CloseWorkingImage();
                            DialogResult dialogResult = msgBox.ShowDialog(this);
                        }
                        else
                        {
                            // The reload and the change event happen only when at least one
                            // specialty was added or updated.
                            LoadData();

                            info = new DialogInfo();
                            info.DlgButtons = DialogButtons.OK;
                            info.DlgTitle = "Copying Specialty(s)";
                            info.DlgReason = "Copying Specialty(s) Completed.";
                            info.DlgMessage = "";
                            info.DlgType = DialogType.Information;

                            frmError msgBox = new frmError(info);

                            this.cls_LoadingImage.CloseWorkingImage();
                            DialogResult dialogResult = msgBox.ShowDialog(this);

                            onDataChange?.Invoke(null, new DataChangeEventArg { Action = "Save", Area = "Specialty" });
                        }
                    }

                    // Pending log entries are cleared whether or not anything was copied. Offices
                    // that copied something have already written theirs through SaveMangementLog.
                    clsManagement.ClearManagementLog();
                }
                else if (result == DialogResult.Abort)
                {
                    this.DialogResult = DialogResult.Abort;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Any failure discards pending log entries and shows the exception to the user
                // through the dialog's e property. Offices saved before the failure stay saved.
                clsManagement.ClearManagementLog();

                frmError msgBox = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Copying Specialties",
                    DlgReason = "The Specialties did not Copy.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                })
                { e = ex };

                this.cls_LoadingImage.CloseWorkingImage();
                msgBox.ShowDialog(this);
            }
            finally
            {
                // Runs on every exit, including the Cancel return from inside the loop, so the
                // working image never stays on screen.
                this.cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Imports specialties from a file table into the current office. Rows are validated,
        /// duplicates within the file are dropped, and existing codes go through the same overwrite
        /// prompt as the copy handler.
        /// </summary>
        private void bttnSpecialtyImport_Click(object sender, EventArgs e)
        {
            // The limits for file values are the editor text boxes' MaxLength values, so imported
            // rows must fit the same limits as typed ones. For example, with a code MaxLength of
            // 10, an 11-character code is counted and skipped.
            var specialtyNameLength = txtSpecialtyName.MaxLength;
            var specialtyCodeLength = txtSpecialtyCode.MaxLength;

            try
            {
                // Both main-form timers are stopped for the whole import and restarted on every
                // way out: no data, Cancel at a prompt, normal completion and each catch block.
                // Any new exit path must restart them as well.
                if (this.frm_Main_IdleTimer != null)
                    this.frm_Main_IdleTimer.Stop();

                if (this.frm_Main_PollTimer != null)
                    this.frm_Main_PollTimer.Stop();

                // A null table ends the handler with the timers restarted and nothing changed.
                var dt = doDataImport(this, "Specialty", true);

                if (dt == null)
                {
                    if (this.frm_Main_IdleTimer != null)
                        this.frm_Main_IdleTimer.Start();

                    if (this.frm_Main_PollTimer != null)
                        this.frm_Main_PollTimer.Start();

                    return;
                }

                this.cls_LoadingImage.ShowWorkingImage();

                using (OfficeServer.efOffice db = new clsOffice().GetEntity())
                {
                    // Holds codes written in this run. Any later file row with a code already
                    // written matches none of the branches below and is ignored, so the first such
                    // row in the file wins.
                    HashSet<string> cachedData = new HashSet<string>();

                    bool overwrite = false;
                    bool abort = false;
                    bool skip = false;

                    int totalImport = 0;

                    // Counters for rows rejected before any lookup, keyed by reason: blank code,
                    // blank name, code too long and name too long. A row increments only the
                    // counter for the first check it fails, in the order code blank, code length,
                    // name blank, name length.
                    int specialtyCodeIsValid = 0, specialtyIsValid = 0, specialtyCodeLength2 = 0, specialtyLength2 = 0;

                    DialogInfo info;

                    foreach (DataRow row in dt.Rows)
                    {
                        // A DBNull cell converts to an empty string through ToString, so a missing
                        // code is counted as blank rather than failing.
                        var code = (row["Specialty Code"] ?? "").ToString().Trim();

                        if(string.IsNullOrEmpty(code))
                        {
                            specialtyCodeIsValid++;
                            continue;
                        }

                        if(code.Length > specialtyCodeLength)
                        {
                            specialtyCodeLength2++;
                            continue;
                        }

                        // The name stays an object and is converted to a string at each check and
                        // at the final assignment.
                        var name = (row["Specialty"]) ?? "";

                        if(string.IsNullOrEmpty(name.ToString()))
                        {
                            specialtyIsValid++;
                            continue;
                        }

                        if (name.ToString().Length > specialtyNameLength)
                        {
                            specialtyLength2++;
                            continue;
                        }

                        var specialtiess = new Specialties();

                        // Existing specialties are looked up in the office stored in
                        // MibemexVariables under "OfficeID".
                        var data = specialtiess.GetSpecialty(MibemexVariables.GetData<string>("OfficeID"), code);

                        bool importData = false;

                        // Same prompt rules as the copy handler, except that codes already in
                        // cachedData never reach a prompt or any other branch.
                        if (data != null && overwrite == false && abort == false && !cachedData.Contains(code.ToString()))
                        {
                            info = new DialogInfo();
                            info.DlgButtons = DialogButtons.YesNoAbortCancel;
                            info.DlgTitle = "Import Specialty(s)";
                            info.DlgReason = "Specialty [" + code + "] Exists";
                            info.DlgMessage = "Would you like to overwrite the existing Specialty?";
                            info.DlgType = DialogType.Information;

                            frmError msgBox = new frmError(info);

                            this.cls_LoadingImage.CloseWorkingImage();

                            DialogResult dialogResult = msgBox.ShowDialog(this);

                            // Yes writes this code only. Retry writes it and sets overwrite so
                            // later existing codes are written without asking. No and Abort write
                            // nothing here, and abort also silences all later prompts.
                            if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.Retry)
                            {
                                this.cls_LoadingImage.ShowWorkingImage();

                                if (dialogResult == DialogResult.Retry)
                                    overwrite = true;

                                importData = true;
                                skip = false;
                            }
                            else if (dialogResult == DialogResult.No)
                            {
                                this.cls_LoadingImage.ShowWorkingImage();
                                skip = true;
                            }
                            else if (dialogResult == DialogResult.Abort)
                            {
                                this.cls_LoadingImage.ShowWorkingImage();
                                abort = true;
                            }
                            else if (dialogResult == DialogResult.Cancel)
                            {
                                // Cancel closes the image, restarts the timers, discards log
                                // entries and returns before db.SaveChanges, so this context saves
                                // nothing from the run.
                                this.cls_LoadingImage.CloseWorkingImage();

                                if (this.frm_Main_IdleTimer != null)
                                    this.frm_Main_IdleTimer.Start();

                                if (this.frm_Main_PollTimer != null)
                                    this.frm_Main_PollTimer.Start();

                                clsManagement.ClearManagementLog();
                                return;
                            }

                            if (overwrite)
                                this.cls_LoadingImage.ShowWorkingImage();
                        }
                        else if (data != null && overwrite != false && !cachedData.Contains(code.ToString()))
                        {
                            this.cls_LoadingImage.ShowWorkingImage();
                            importData = true;
                        }
                        else if(data == null && !cachedData.Contains(code.ToString()))
                        {
                            importData = true;
                        }

                        // Each accepted row is written once. An unknown code gets a new
                        // clsSpecialtiesData, otherwise the looked-up object is updated in place.
                        // Both are logged and counted, and the code is recorded in cachedData.
                        if (importData)
                        {
                            bool isNew = data == null;
                            if(isNew)
                            {
                                data = new clsSpecialtiesData();
                                // New specialties take their OfficeID from the form's officeID
                                // member.
                                data.OfficeID = officeID;
                            }

                            data.SpecialtyNumber = code;
                            data.Specialty = name.ToString();

                            if (isNew)
                            {
                                specialtiess.AddSpecialties(data);
                            }
                            else
                            {
                                specialtiess.UpdateSpecialties(data);
                            }

                            clsManagement.LogManagement(data, "Specialty");

                            totalImport++;
                            cachedData.Add(code.ToString());
                        }
                    }

                    bool anyInvalidSpecialtyCode = (specialtyCodeIsValid > 0);
                    bool anyInvalidSpecialty = (specialtyIsValid > 0);
                    bool invalidSpecialtyCodeLength = (specialtyCodeLength2 > 0);
                    bool invalidSpecialtyLength = (specialtyLength2 > 0);

                    if (anyInvalidSpecialtyCode || anyInvalidSpecialty || invalidSpecialtyCodeLength || invalidSpecialtyLength)
                    {
                        info = new DialogInfo();
                        info.DlgButtons = DialogButtons.OK;

                        // Counts rejected rows, not kinds of fault. One blank code plus one long
                        // name gives 2, so true, and two blank codes also give true. A single bad
                        // row gives false.
                        bool multipleFields = (specialtyCodeIsValid + specialtyIsValid + specialtyCodeLength2 + specialtyLength2) > 1;

                        // Each tuple pairs a field name with a limit. 0 marks a blank value and a
                        // positive number is the MaxLength that was exceeded, so "Specialty Code"
                        // can appear twice, once for each kind.
                        List<Tuple<string, int>> fields = new List<Tuple<string, int>>();

                        if (anyInvalidSpecialtyCode)
                            fields.Add(new Tuple<string, int>("Specialty Code", 0));
                        if (invalidSpecialtyCodeLength)
                            fields.Add(new Tuple<string, int>("Specialty Code", specialtyCodeLength));
                        if (anyInvalidSpecialty)
                            fields.Add(new Tuple<string, int>("Specialty Name", 0));
                        if (invalidSpecialtyLength)
                            fields.Add(new Tuple<string, int>("Specialty Name", specialtyNameLength));

                        // Item1 of the returned pair becomes the dialog title and Item2 the
                        // reason.
                        var infoFields = GetInvalidImportFieldMessage("Specialty", "Specialties", multipleFields, fields);

                        info.DlgTitle = infoFields.Item1;
                        info.DlgReason = infoFields.Item2;
                        info.DlgMessage = "";
                        info.DlgType = DialogType.Error;

                        frmError invalidType = new frmError(info);

                        this.cls_LoadingImage.CloseWorkingImage();
                        DialogResult result = invalidType.ShowDialog(this);
                    }

                    // This summary follows the invalid-row dialog when both apply, so a file made
                    // only of bad rows produces two dialogs, the second reporting that no
                    // specialties were imported.
                    if (totalImport == 0)
                    {
                        info = new DialogInfo();
                        info.DlgTitle = "No Specialties Imported";

                        if (!abort && !skip)
                        {
                            info.DlgReason = "The file you attempted to import from has no Specialties.";
                        }
                        else
                        {
                            info.DlgReason = "There are no Specialties to import that don't already exist in the current office.";
                        }

                        info.DlgType = DialogType.Information;

                        frmError msgBox = new frmError(info);

                        this.cls_LoadingImage.CloseWorkingImage();
                        DialogResult dialogResult = msgBox.ShowDialog(this);
                    }
                    else
                    {
                        // The handler's only SaveChanges, reached only when at least one row was
                        // added or updated. It is followed by one log entry for the whole import.
                        db.SaveChanges();
                        clsManagement.SaveMangementLog(SelectedUser, "Imported", "Specialty");

                        LoadData();

                        info = new DialogInfo();
                        info.DlgButtons = DialogButtons.OK;
                        info.DlgTitle = "Importing Specialty(s)";
                        info.DlgReason = "Importing Specialty(s) Completed.";
                        info.DlgMessage = "";
                        info.DlgType = DialogType.Information;

                        frmError msgBox = new frmError(info);

                        this.cls_LoadingImage.CloseWorkingImage();
                        DialogResult dialogResult = msgBox.ShowDialog(this);

                        onDataChange?.Invoke(null, new DataChangeEventArg { Action = "Save", Area = "Specialty" });
                    }
                }

                if (this.frm_Main_IdleTimer != null)
                    this.frm_Main_IdleTimer.Start();

                if (this.frm_Main_PollTimer != null)
                    this.frm_Main_PollTimer.Start();
            }
            catch (ImportException ex)
            {
                // ImportException is handled first and shows its own message, which describes the
                // file's contents. The later handlers show fixed advice and attach the exception
                // instead.
                clsManagement.ClearManagementLog();

                frmError msgBox = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing File",
                    DlgReason = "There was problem with the contents of the import file.",
                    DlgMessage = ex.Message,
                    DlgType = DialogType.Error
                });

                this.cls_LoadingImage.CloseWorkingImage();
                msgBox.ShowDialog(this);

                if (this.frm_Main_IdleTimer != null)
                    this.frm_Main_IdleTimer.Start();

                if (this.frm_Main_PollTimer != null)
                    this.frm_Main_PollTimer.Start();
            }
            catch (SystemException ex)
            {
                clsManagement.ClearManagementLog();

                frmError msgBox = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing File",
                    DlgReason = "The Specialty(ies) did not Import.",
                    DlgMessage = "Please check your read/write permission to the file and that it is not open in any other program.",
                    DlgType = DialogType.Error
                })
                { e = ex };

                this.cls_LoadingImage.CloseWorkingImage();
                msgBox.ShowDialog(this);

                if (this.frm_Main_IdleTimer != null)
                    this.frm_Main_IdleTimer.Start();

                if (this.frm_Main_PollTimer != null)
                    this.frm_Main_PollTimer.Start();
            }
            catch (Exception ex)
            {
                clsManagement.ClearManagementLog();

                frmError msgBox = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Importing File",
                    DlgReason = "The Specialty(ies) did not Import.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                })
                { e = ex };

                this.cls_LoadingImage.CloseWorkingImage();
                msgBox.ShowDialog(this);

                if (this.frm_Main_IdleTimer != null)
                    this.frm_Main_IdleTimer.Start();

                if (this.frm_Main_PollTimer != null)
                    this.frm_Main_PollTimer.Start();
            }
        }

        /// <summary>
        /// Filters the specialties table's default view from the search box. It does nothing when
        /// the grid is not bound to a DataTable or the table has no rows.
        /// </summary>
        private void SearchSpecialties()
        {
            DataTable dt = grdSpecialties.DataSource as DataTable;

            if (dt != null && dt != null && dt.Rows.Count > 0)
            {
                // Blank or whitespace-only search text clears the filter and shows every row.
                if (string.IsNullOrWhiteSpace(txtSearchSpecialties.Text))
                {
                    dt.DefaultView.RowFilter = string.Empty;
                    return;
                }

                string filterText = txtSearchSpecialties.Text.Trim();

                // Escapes characters special to RowFilter. [, ], * and % are wrapped in brackets
                // so they match literally, and a single quote is doubled to stay inside the quoted
                // literal. For example, "50%" becomes "50[%]" and "O'Neil" becomes "O''Neil".
                var escapedFilter = new StringBuilder();
                foreach (char ch in filterText)
                {
                    if (ch == '[' || ch == ']' || ch == '*' || ch == '%')
                        escapedFilter.Append('[').Append(ch).Append(']');
                    else if (ch == '\'')
                        escapedFilter.Append("''");
                    else
                        escapedFilter.Append(ch);
                }

                // Matches rows whose Specialty or Specialty Code contains the text anywhere. The
                // column names are bracketed because "Specialty Code" contains a space.
                dt.DefaultView.RowFilter = string.Format("[{0}] LIKE '%{2}%' OR [{1}] LIKE '%{2}%'", "Specialty", "Specialty Code", escapedFilter.ToString());
            }
        }
        private void txtSearchSpecialties_TextChanged(object sender, EventArgs e)
        {
            // Text changes do not filter directly; each one is passed to SpecialtySearchDebouncer.
            SpecialtySearchDebouncer.Invoke();
        }

        private void grdSpecialties_SelectionChanged(object sender, EventArgs e)
        {
            // Every change of selection reloads the specialty editor fields through
            // cls_Management, which the save handler then compares with the selected rows.
            cls_Management.LoadSpecialtiesData();
        }
    }
}
