/*
 * Handles the payor actions of the management form: save, delete, send payors to other offices,
 * and copy payors from other offices into the current one. Each handler shows the working image
 * through cls_LoadingImage while it works and closes it before showing any dialog, then reopens it
 * if work continues. Handlers that change data reload the grid with LoadData. They raise
 * onDataChange with an Action and Area "Payor" when it has subscribers. The send and copy handlers
 * first run frmOfficePicker, and an Abort from the picker closes this form. Copying also maps each
 * payor's default fee schedule into the current office. Schedules the current office lacks are
 * copied over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using OfficeServer;

namespace Mibemex.Business.Management;

public partial class frmManagement
{
    /// <summary>
    /// Saves the entered Payor, or the selected Payors
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void bttnSavePayer_Click(object sender, EventArgs e)
    {
        // The working image goes up before validation, so every early return below has to close it
        // first.
        cls_LoadingImage.ShowWorkingImage(false);
        // An empty ID is only accepted when more than one row is selected, because that case saves
        // the selection instead of the text boxes. For example, a blank ID with one row selected
        // stops here, while a blank ID with three rows selected goes on to the multi-row save.
        if (txtPayorID.Text.Trim().Length <= 0 && grdPayors.SelectedRows.Count <= 1)
        {
            cls_LoadingImage.CloseWorkingImage();
            frmError dlgNoID = new(new DialogInfo()
            {
                DlgButtons = DialogButtons.OK,
                DlgType = DialogType.Warning,
                DlgTitle = "Error Saving Payor",
                DlgReason = "The Payor must have an ID.",
                DlgMessage = "Please enter an ID for the Payor."
            });
            dlgNoID.ShowDialog(this);
            return;
        }

        bool savedMany = false;
        if (grdPayors.SelectedRows.Count <= 1)
        {
            // The data object comes only from a selected row whose "Payor ID" cell text equals
            // txtPayorID.Text exactly, without trimming. If the ID is typed for a payor that isn't
            // selected, or is new, PY stays null.
            clsPayorsData PY = grdPayors.SelectedRows.Cast<DataGridViewRow>()
                .Where(row => row.Cells["Payor ID"].Value.ToString() == txtPayorID.Text)
                .Select(row => (clsPayorsData)row.Cells["Data"].Value)
                .FirstOrDefault();

            // A null PY is only allowed through when a name is entered. In that case SavePayor
            // receives null.
            if (PY == null && txtPayor.Text.Trim().Length <= 0)
            {
                cls_LoadingImage.CloseWorkingImage();
                frmError dlgNoName = new(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Warning,
                    DlgTitle = "Error Saving Payor",
                    DlgReason = "The Payor must have a name.",
                    DlgMessage = "Please enter a name for the Payor."
                });
                dlgNoName.ShowDialog(this);
                return;
            }

            // The result is kept in lastSavedPY. A null result is read below as a save that was
            // refused.
            lastSavedPY = cls_Management.SavePayor(PY);
        }
        else
        {
            savedMany = true;
            // With several rows selected, the whole office is saved by officeID and only the first
            // returned payor is kept to signal success.
            lastSavedPY = cls_Management.SavePayors(officeID).FirstOrDefault();
        }

        // Listeners are told of the change only when the save returned a payor.
        if (onDataChange != null && lastSavedPY != null)
        {
            onDataChange(null, new DataChangeEventArg { Action = "Save", Area = "Payor" });
        }
        else if (lastSavedPY == null && !savedMany)
        {
            // A null result from a single save is reported as a duplicate ID created by another
            // user. A multi-row save with a null result shows nothing. The image is hidden around
            // the message box and shown again so the reload below runs under it.
            cls_LoadingImage.CloseWorkingImage();
            MessageBox.Show(this, "Another user has already created a Payor with this ID.");
            cls_LoadingImage.ShowWorkingImage(false);
        }

        // The grid is reloaded after both success and the duplicate-ID case, so the form always
        // reflects the stored payors.
        LoadData();
        cls_LoadingImage.CloseWorkingImage();
    }

    /// <summary>
    /// Deletes the selected Payors after confirmation
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void bttnDeletePayer_Click(object sender, EventArgs e)
    {
        try
        {
            // With no rows selected, the handler returns without asking.
            int count = grdPayors.SelectedRows.Count;
            if (count <= 0)
            {
                return;
            }

            // The title is made plural from the count, for example "Delete 1 Payor?" for one row
            // and "Delete 3 Payors?" for three.
            frmError dlgConfirm = new(new DialogInfo()
            {
                DlgButtons = DialogButtons.YesNo,
                DlgTitle = string.Format("Delete {0} Payor{1}?", count, count > 1 ? "s" : ""),
                DlgMessage = "Are you sure you want to delete the selected payor(s)?",
                DlgType = DialogType.Warning
            });

            if (dlgConfirm.ShowDialog(this) == DialogResult.Yes)
            {
                cls_LoadingImage.ShowWorkingImage(false);
                // Rows are deleted one at a time. A single management log entry is saved after the
                // loop, not one per row.
                foreach (DataGridViewRow row in grdPayors.SelectedRows)
                {
                    cls_Management.DeletePayor(row);
                }
                clsManagement.SaveMangementLog(SelectedUser, "Deleted", "Payor", null, false);

                if (onDataChange != null)
                {
                    onDataChange(null, new DataChangeEventArg { Action = "Delete", Area = "Payor" });
                }

                LoadData();
                cls_LoadingImage.CloseWorkingImage();
            }
        }
        catch (Exception err)
        {
            // Any exception from deleting, logging or reloading lands here. The image is closed
            // before the error dialog so the dialog isn't hidden behind it.
            frmError dlgError = new(new DialogInfo()
            {
                DlgButtons = DialogButtons.OK,
                DlgTitle = "Error Deleting Payor",
                DlgReason = "The Payor did not Delete.",
                DlgMessage = "Please check your read/write permissions or your network connection.",
                DlgType = DialogType.Error
            });
            dlgError.e = err;
            cls_LoadingImage.CloseWorkingImage();
            dlgError.ShowDialog(this);
        }
    }

    /// <summary>
    /// Sends the selected or all Payors to the picked offices
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void bttnSendPayers_Click(object sender, EventArgs e)
    {
        // The Unlock handler is attached only while the picker is open and is detached right after
        // it closes.
        frmOfficePicker picker = new(this, SelectedOffice, null, false, true);
        picker.onUnlock += Unlock;
        DialogResult pickResult = picker.ShowDialog(this);
        picker.onUnlock -= Unlock;

        if (pickResult == DialogResult.OK)
        {
            frmError dlgWhich = new(new DialogInfo()
            {
                DlgType = DialogType.Information,
                DlgButtons = DialogButtons.YesNoCancel,
                DlgTitle = "Send Payor(s)",
                DlgReason = "Send Payor(s)",
                DlgMessage = "Would you like to send only the selected Payor(s)?"
            });
            // Yes sends only the selected rows, No sends every row in the grid, and Cancel sends
            // nothing.
            DialogResult answer = dlgWhich.ShowDialog(this);

            if (answer == DialogResult.Yes || answer == DialogResult.No)
            {
                // When the picker returns no office IDs, nothing is sent and no completion message
                // is shown.
                IEnumerable<string> officeIDs = picker.OfficeIDs;
                if (officeIDs != null)
                {
                    if (answer == DialogResult.Yes)
                    {
                        // Each row's "Data" cell must hold a clsPayorsData, or the Cast fails. The
                        // query is lazy, so rows are read when SendPayors enumerates it. This
                        // happens before LoadData rebuilds the grid.
                        IEnumerable<clsPayorsData> selected = grdPayors.SelectedRows.Cast<DataGridViewRow>()
                            .Select(row => row.Cells["Data"].Value)
                            .Cast<clsPayorsData>();
                        cls_Management.SendPayors(officeIDs, selected);
                    }
                    else
                    {
                        IEnumerable<clsPayorsData> all = grdPayors.Rows.Cast<DataGridViewRow>()
                            .Select(row => row.Cells["Data"].Value)
                            .Cast<clsPayorsData>();
                        cls_Management.SendPayors(officeIDs, all);
                    }

                    // The working image covers only the reload, not the sending itself.
                    cls_LoadingImage.ShowWorkingImage(false);
                    LoadData();
                    cls_LoadingImage.CloseWorkingImage();

                    frmError dlgDone = new(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Sent Payors",
                        DlgReason = "Sending Payors Completed.",
                        DlgMessage = "",
                        DlgType = DialogType.Information
                    });
                    dlgDone.ShowDialog(this);
                }
            }
        }
        else if (pickResult == DialogResult.Abort)
        {
            // An Abort from the picker closes the whole management form and passes Abort on as its
            // result.
            DialogResult = DialogResult.Abort;
            Close();
        }
    }

    /// <summary>
    /// Copies the Payors of the picked offices into the current office
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void bttnCopyPayers_Click(object sender, EventArgs e)
    {
        try
        {
            frmOfficePicker picker = new(this, SelectedOffice, null, false, true);
            picker.onUnlock += Unlock;
            DialogResult pickResult = picker.ShowDialog(this);
            picker.onUnlock -= Unlock;

            if (pickResult == DialogResult.OK)
            {
                cls_LoadingImage.ShowWorkingImage(false);
                IEnumerable<string> officeIDs = picker.OfficeIDs;
                // All payors and fee schedules are written to this office, the one currently
                // selected in the form.
                string currentOfficeID = SelectedOffice.OfficeID;

                if (officeIDs != null)
                {
                    DataAccess.Office.FeeSchedules.FeeSchedules feeSchedules = new();
                    Dictionary<string, string> matchingFeeSchedules = null;
                    clsOffice office = new();
                    // These flags and handledIDs live across all picked source offices. A "to all"
                    // answer given for one office still applies to the offices after it. An ID
                    // handled from an earlier office is ignored in later ones, so the first office
                    // listing an ID wins.
                    bool overwriteAll = false;
                    bool skipAll = false;
                    bool skippedAny = false;
                    int totalCopied = 0;
                    HashSet<string> handledIDs = new();

                    // Returns the current office's fee schedule matching the source one, copying it over when missing
                    string MapFeeSchedule(string fromOfficeID, string feeScheduleID)
                    {
                        // A payor without a default fee schedule stays without one.
                        if (string.IsNullOrEmpty(feeScheduleID))
                        {
                            return null;
                        }
                        // matchingFeeSchedules is reassigned for each source office before any
                        // payor is handled, so it always maps that office's schedule IDs to
                        // current-office IDs.
                        if (matchingFeeSchedules.ContainsKey(feeScheduleID))
                        {
                            return matchingFeeSchedules[feeScheduleID];
                        }
                        // A missing schedule is copied under a new 32-character GUID ID. It is
                        // then recorded in the map, so later payors sharing the same source
                        // schedule reuse the copy instead of copying it again.
                        string newID = Guid.NewGuid().ToString("N");
                        feeSchedules.CopyFeeSchedule(fromOfficeID, currentOfficeID, newID, feeScheduleID);
                        matchingFeeSchedules[feeScheduleID] = newID;
                        return newID;
                    }

                    foreach (string sourceOfficeID in officeIDs)
                    {
                        // One office entity is opened per source office, and SaveChanges is called
                        // on it once after that office's payors are handled.
                        using (efOffice db = office.GetEntity(false))
                        {
                            DataAccess.Office.Payors.Payors payors = new();
                            IEnumerable<clsPayorsData> sourcePayors = payors.GetPayors(sourceOfficeID);
                            // The mapping is fetched per source office because schedule IDs differ
                            // between offices.
                            matchingFeeSchedules = feeSchedules.GetMatchingFeeSchedules(currentOfficeID, sourceOfficeID, "Payors", null);
                            int copied = 0;

                            foreach (clsPayorsData source in sourcePayors)
                            {
                                // Duplicates and blanks are detected on the trimmed ID, but lookup
                                // and creation below use the untrimmed source.PayorID. For
                                // example, "A1 " and "A1" count as the same payor here.
                                string payorID = source.PayorID.Trim();
                                if (handledIDs.Contains(payorID) || payorID.Length == 0)
                                {
                                    continue;
                                }
                                handledIDs.Add(payorID);

                                clsPayorsData existing = payors.GetPayor(currentOfficeID, source.PayorID);
                                // The question is asked only while no "to all" answer has been
                                // given. After skip-all, existing payors match none of the
                                // branches and are left untouched.
                                if (existing != null && !overwriteAll && !skipAll)
                                {
                                    frmError dlgExists = new(new DialogInfo()
                                    {
                                        DlgButtons = DialogButtons.YesNoYesToAllNoToAllCancel,
                                        DlgTitle = "Copy Payor(s)",
                                        DlgReason = "Payor [" + source.PayorID + "] Exists",
                                        DlgMessage = "Would you like to overwrite the exiting Payor?",
                                        DlgType = DialogType.Information
                                    });
                                    cls_LoadingImage.CloseWorkingImage();
                                    // The image is closed so the question is visible, and each
                                    // answer except Cancel reopens it.
                                    DialogResult answer = dlgExists.ShowDialog(this);

                                    // The handler reads Retry as overwrite-all and Abort as
                                    // skip-all. A Retry answer overwrites this payor and sets
                                    // overwriteAll, so later existing payors are overwritten
                                    // without asking.
                                    if (answer == DialogResult.Yes || answer == DialogResult.Retry)
                                    {
                                        cls_LoadingImage.ShowWorkingImage(false);
                                        if (answer == DialogResult.Retry)
                                        {
                                            overwriteAll = true;
                                        }
                                        // Only the name and the mapped default fee schedule are
                                        // overwritten. The existing record keeps its other fields.
                                        existing.PayorName = source.PayorName;
                                        existing.DefaultFeeScheduleID = MapFeeSchedule(sourceOfficeID, source.DefaultFeeScheduleID);
                                        payors.UpdatePayors(existing);
                                        copied++;
                                        clsManagement.LogManagement(existing, "Payor", null);
                                    }
                                    else if (answer == DialogResult.No)
                                    {
                                        cls_LoadingImage.ShowWorkingImage(false);
                                        // skippedAny only affects the wording of the "nothing
                                        // copied" message.
                                        skippedAny = true;
                                    }
                                    else if (answer == DialogResult.Abort)
                                    {
                                        cls_LoadingImage.ShowWorkingImage(false);
                                        skipAll = true;
                                    }
                                    else if (answer == DialogResult.Cancel)
                                    {
                                        // Cancel stops all copying. Payors from the current source
                                        // office are not saved, but earlier source offices were
                                        // already saved. Pending management log entries are
                                        // discarded.
                                        cls_LoadingImage.CloseWorkingImage();
                                        clsManagement.ClearManagementLog();
                                        return;
                                    }
                                }
                                else if (existing != null && overwriteAll)
                                {
                                    // Overwrite-all takes the same steps as a single Yes, without
                                    // the question.
                                    cls_LoadingImage.ShowWorkingImage(false);
                                    existing.PayorName = source.PayorName;
                                    existing.DefaultFeeScheduleID = MapFeeSchedule(sourceOfficeID, source.DefaultFeeScheduleID);
                                    payors.UpdatePayors(existing);
                                    copied++;
                                    clsManagement.LogManagement(existing, "Payor", null);
                                }
                                else if (existing == null)
                                {
                                    // A new payor takes the source ID and name but belongs to the
                                    // current office.
                                    clsPayorsData PY = new()
                                    {
                                        PayorID = source.PayorID,
                                        OfficeID = currentOfficeID,
                                        PayorName = source.PayorName
                                    };
                                    PY.DefaultFeeScheduleID = MapFeeSchedule(sourceOfficeID, source.DefaultFeeScheduleID);
                                    payors.AddPayors(PY);
                                    copied++;
                                    clsManagement.LogManagement(PY, "Payor", null);
                                }
                            }

                            // Nothing is saved or logged for a source office when none of its
                            // payors were copied.
                            if (copied > 0)
                            {
                                db.SaveChanges();
                                clsManagement.SaveMangementLog(SelectedUser, "Received From", "Payor", sourceOfficeID, false);
                            }
                            totalCopied += copied;
                        }
                    }

                    if (totalCopied == 0)
                    {
                        DialogInfo info = new()
                        {
                            DlgTitle = "No Payors Copied"
                        };
                        // When nothing was skipped, zero copies means the source offices had no
                        // usable payors. Otherwise the message explains that every candidate
                        // already existed.
                        if (!skipAll && !skippedAny)
                        {
                            // The wording follows how many offices were picked, for example the
                            // plural sentence when two offices were picked.
                            if (officeIDs.Count() > 1)
                            {
                                info.DlgReason = "The offices you attempted to copy from have no Payors.";
                            }
                            else
                            {
                                info.DlgReason = "The office you attempted to copy from has no Payors.";
                            }
                        }
                        else
                        {
                            info.DlgReason = "There are no Payors to copy that don't already exist in the current office.";
                        }
                        info.DlgType = DialogType.Information;
                        frmError dlgNone = new(info);
                        cls_LoadingImage.CloseWorkingImage();
                        dlgNone.ShowDialog(this);
                    }
                    else
                    {
                        // The reload and change event happen only when at least one payor was
                        // copied.
                        LoadData();
                        frmError dlgDone = new(new DialogInfo()
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = "Copying Payor(s)",
                            DlgReason = "Copying Payor(s) Completed.",
                            DlgMessage = "",
                            DlgType = DialogType.Information
                        });
                        cls_LoadingImage.CloseWorkingImage();
                        dlgDone.ShowDialog(this);

                        if (onDataChange != null)
                        {
                            onDataChange(null, new DataChangeEventArg { Action = "Save", Area = "Payor" });
                        }
                    }
                }
            }
            else if (pickResult == DialogResult.Abort)
            {
                DialogResult = DialogResult.Abort;
                Close();
            }
        }
        catch (Exception err)
        {
            // Log entries gathered before the failure are cleared so they aren't saved later with
            // another action.
            clsManagement.ClearManagementLog();
            frmError dlgError = new(new DialogInfo()
            {
                DlgButtons = DialogButtons.OK,
                DlgTitle = "Error Copying Payor(s)",
                DlgReason = "The Payor(s) did not copy.",
                DlgMessage = "Please check your read/write permissions or your network connection.",
                DlgType = DialogType.Error
            });
            dlgError.e = err;
            cls_LoadingImage.CloseWorkingImage();
            dlgError.ShowDialog(this);
        }
        finally
        {
            // This also runs after the Cancel return and after success, so the working image is
            // closed on every exit.
            cls_LoadingImage.CloseWorkingImage();
        }
    }
}
