/*
 * Two button handlers on the management form move requesting-provider records between offices.
 * Sending pushes the selected office's providers (all of them, or only the grid's selected rows)
 * into each office chosen in the picker. Copying pulls providers from each chosen office into the
 * selected office. Both walk the source providers and match each one by provider ID: an existing
 * record is updated, possibly after an overwrite prompt, and a missing one is added, with its
 * specialty remapped to an ID of the receiving office. Prompt answers and specialty mappings are
 * kept in locals across the loops, SaveChanges and a management log entry follow each picked
 * office that had writes, and LoadData refreshes the form afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.Dialog;
using OfficeServer;
using DialogInfo = Mibemex.Dialog.DialogInfo;
using ProvidersRequesting = Mibemex.DataAccess.Office.ProvidersRequesting.ProvidersRequesting;
using Specialties = Mibemex.DataAccess.Office.Specialties.Specialties;

namespace Mibemex.Business.Management
{
    public partial class frmManagement
    {
        #region Button Events
        /// <summary>
        /// Sends requesting providers of SelectedOffice to one or more target offices. The user
        /// picks the targets, chooses selected rows or all rows, and then each target office is
        /// reconciled provider by provider against its existing list. An exception at any point
        /// ends the whole run in the catch below, but target offices handled before it have already
        /// had SaveChanges called.
        /// </summary>
        private void bttnSendRequestingProvider_Click(object sender, EventArgs e)
        {
            try
            {
                // The picker starts from the current office, and its OfficeIDs become the targets
                // when it returns OK.
                frmOfficePicker OfficePicker = new frmOfficePicker(this, SelectedOffice, null, false, true);
                // Unlock is attached only while the modal picker is open and detached as soon as
                // ShowDialog returns, so the picker's later onUnlock raises no longer reach this
                // form.
                OfficePicker.onUnlock += Unlock;
                DialogResult dlgResult = OfficePicker.ShowDialog(this);
                OfficePicker.onUnlock -= Unlock;
                // Only OK continues. Abort closes this form in the else branch, and any other
                // result does nothing.
                if (dlgResult == DialogResult.OK)
                {
                    IEnumerable<string> OfficeIDs = OfficePicker.OfficeIDs;
                    string strCurrentOfficeID = SelectedOffice.OfficeID;
                    // A null OfficeIDs skips all work without any message.
                    if (OfficeIDs != null)
                    {
                        DialogResult dlgResponse;
                        clsOffice RequestingProvider = new clsOffice();
                        // In the first prompt, Yes limits the run to the grid's selected rows, No
                        // takes every provider of the current office, and Cancel stops before
                        // anything is read or written.
                        DialogInfo.DialogInfo Message = new DialogInfo.DialogInfo();
                        Message.DlgButtons = DialogInfo.DialogButtons.YesNoCancel;
                        Message.DlgTitle = "Send Requesting Provider(s)";
                        Message.DlgReason = "Send Requesting Provider(s)";
                        Message.DlgMessage = "Would you like to send only the selected Requesting Providers?";
                        Message.DlgType = DialogInfo.DialogType.Alert;
                        frmError dlgError = new frmError(Message);
                        dlgResponse = dlgError.ShowDialog(this);

                        // These flags live across all target offices. Once an answer sets
                        // OverwriteAll or SkipAll, it also governs every later target office, not
                        // just the one being processed.
                        bool OverwriteAll = false;
                        bool SkipAll = false;
                        // ProviderCount totals the records added or updated over all targets and
                        // decides which closing message is shown.
                        int ProviderCount = 0;
                        if (dlgResponse != DialogResult.Cancel)
                        {
                            // The context from this entity supplies the source rows and is the one
                            // SaveChanges is called on after each target office. It is disposed
                            // when the using block ends, before LoadData runs.
                            using (efOffice _Offic = RequestingProvider.GetEntity())
                            {
                                // The busy image stays up while records are processed. It is
                                // closed before each prompt, shown again after the answer, and
                                // closed by the finally block on every exit.
                                cls_LoadingImage.ShowWorkingImage();
                                IEnumerable<OfficeServer.ProvidersRequesting> qrySourceProviders = null;
                                IEnumerable<string> qrySelectedProviders = null;
                                if (dlgResponse == DialogResult.Yes)
                                {
                                    // The query reads the "Provider ID" cell of each selected row.
                                    // It is deferred LINQ, so it is re-evaluated each time it is
                                    // enumerated, both in the Contains filter and when passed to
                                    // GetMatchingSpecialties for every target office.
                                    qrySelectedProviders = grdRequestingProviders.SelectedRows.Cast<DataGridViewRow>().Select(p => p.Cells["Provider ID"].Value).Cast<string>();
                                    // ToList materializes the source rows once, so the same list
                                    // is reused for every target office. The extra OfficeID test
                                    // means a selected ID is only taken from the current office's
                                    // rows.
                                    qrySourceProviders = _Offic.ProvidersRequesting.Where(p => qrySelectedProviders.Contains(p.ProviderID) && p.OfficeID == strCurrentOfficeID).ToList();
                                }
                                else
                                {
                                    // With no selection filter, every requesting provider of the
                                    // current office is a source row.
                                    qrySourceProviders = _Offic.ProvidersRequesting.Where(p => p.OfficeID == strCurrentOfficeID).ToList();
                                }
                                // The answer given for each ProviderID is remembered across all
                                // target offices. For example, answering No for provider P while
                                // handling office A also skips P in office B when P already exists
                                // there, without a second prompt.
                                Dictionary<string, DialogResult> ShowDialog = new Dictionary<string, DialogResult>();
                                foreach (string OfficeID in OfficeIDs)
                                {
                                    // The per-target specialty state starts here.
                                    // comparedMatchingSpecilties is loaded on first need, and
                                    // matchedSpecialties caches the ID chosen for each source
                                    // SpecialtyID. Together they let the comparison and any
                                    // conflict handling run once per source specialty per target
                                    // office.
                                    Dictionary<string, string> comparedMatchingSpecilties = null;
                                    Dictionary<string, string> matchedSpecialties = new Dictionary<string, string>();
                                    Specialties specialties = new Specialties();
                                    Dictionary<string, string> matchingSpecilties;
                                  
                                    if (dlgResponse == DialogResult.Yes)
                                    {
                                        // The returned map is looked up below by the concatenation
                                        // of a source provider's Specialty and SpecialtyNumber,
                                        // and its values are assigned directly as the target
                                        // SpecialtyID.
                                        matchingSpecilties = specialties.GetMatchingSpecialties(OfficeID, strCurrentOfficeID, "ProvidersRequesting", qrySelectedProviders);
                                    }
                                    else
                                    {
                                        matchingSpecilties = specialties.GetMatchingSpecialties(OfficeID, strCurrentOfficeID, "ProvidersRequesting", null);
                                    }
                                    ProvidersRequesting RequestProv = new ProvidersRequesting();
                                    // This is the target office's current list, searched by
                                    // ProviderID to choose between update and add. A null list is
                                    // tolerated by the ?. below, and then every source provider
                                    // takes the add branch.
                                    IEnumerable<clsProvidersRequestingData> ret = RequestProv.GetProvidersRequesting(OfficeID);
                                    // added keeps a ProviderID from being written twice into one
                                    // target office, for example when the source rows repeat an
                                    // ID. It is rebuilt for each target office.
                                    List<string> added = new List<string>(); // Track added ProviderIDs
                                    // SendNums counts this target's writes and gates both
                                    // SaveChanges and the log entry.
                                    int SendNums = 0;

                                    foreach (OfficeServer.ProvidersRequesting _Provider in qrySourceProviders)
                                    {
                                        // FirstOrDefault takes the first target record with the
                                        // same ID. Null means the provider is new to this target
                                        // office.
                                        clsProvidersRequestingData RequestProvider = ret?.Where(p => p.ProviderID == _Provider.ProviderID).FirstOrDefault();
                                        bool exist = ShowDialog.ContainsKey(_Provider.ProviderID);
                                        // The prompt branch requires three things: the provider
                                        // already exists in the target, it has not been written
                                        // there yet, and either no blanket answer is in force or
                                        // this ID has a remembered answer. A remembered answer
                                        // wins over OverwriteAll and SkipAll for that ID.
                                        if (RequestProvider != null && ((OverwriteAll == false && SkipAll == false) || exist == true) && added.Contains(_Provider.ProviderID) == false)
                                        {
                                            DialogResult option;
                                            // A remembered answer is replayed without showing a
                                            // dialog.
                                            if (exist == true)
                                            {
                                                option = ShowDialog[_Provider.ProviderID];
                                            }
                                            else
                                            {
                                                Message = new DialogInfo.DialogInfo();
                                                Message.DlgButtons = DialogInfo.DialogButtons.YesNoRetryAbort;
                                                Message.DlgTitle = "Send Requesting Provider(s)";
                                                Message.DlgReason = "Requesting Provider [" + _Provider.ProviderID + "] Exists";
                                                Message.DlgMessage = "Would you like to overwrite the existing Requesting Providers?";
                                                Message.DlgType = DialogInfo.DialogType.Alert;
                                                dlgError = new frmError(Message);
                                                cls_LoadingImage.CloseWorkingImage();
                                                // In this dialog, Yes overwrites this provider,
                                                // Retry overwrites this one and sets the
                                                // overwrite-all flag, No skips this one, Abort skips
                                                // it and sets the skip-all flag, and Cancel ends the
                                                // run.
                                                option = dlgError.ShowDialog(this);
                                                // The answer is stored before it is acted on, so
                                                // later target offices replay it for the same ID.
                                                ShowDialog[_Provider.ProviderID] = option;
                                            }

                                            if (option == DialogResult.Yes || option == DialogResult.Retry)
                                            {
                                                cls_LoadingImage.ShowWorkingImage();
                                                // Overwrite
                                                if (option == DialogResult.Retry)
                                                {
                                                    // From now on, existing providers without a
                                                    // remembered answer skip the prompt and take the
                                                    // silent overwrite branch further down.
                                                    OverwriteAll = true;
                                                }
                                                RequestProvider.FirstName = _Provider.FirstName;
                                                RequestProvider.LastName = _Provider.LastName;
                                                // The specialty is remapped, not copied. An empty
                                                // source ID clears it. When the Specialties
                                                // navigation is loaded, the ID is resolved through
                                                // matchingSpecilties, then the per-target cache,
                                                // then the comparison table. A non-empty ID whose
                                                // navigation is null is also cleared.
                                                if (string.IsNullOrEmpty(_Provider.SpecialtyID))
                                                {
                                                    RequestProvider.SpecialtyID = null;
                                                }
                                                else if (_Provider.Specialties != null)
                                                {
                                                    // The key joins the two values as strings. For
                                                    // example, Specialty "A" and SpecialtyNumber "7"
                                                    // give the key "A7".
                                                    if (matchingSpecilties.ContainsKey(_Provider.Specialties.Specialty + _Provider.Specialties.SpecialtyNumber))
                                                    {
                                                        RequestProvider.SpecialtyID = matchingSpecilties[_Provider.Specialties.Specialty + _Provider.Specialties.SpecialtyNumber];
                                                    }
                                                    else if (matchedSpecialties.ContainsKey(_Provider.SpecialtyID))
                                                    {
                                                        // This reuses the result already chosen for the same
                                                        // source SpecialtyID in this target office, so each
                                                        // one is resolved only once.
                                                        RequestProvider.SpecialtyID = matchedSpecialties[_Provider.SpecialtyID];
                                                    }
                                                    else
                                                    {
                                                        // The comparison is loaded only when a specialty
                                                        // misses both lookups above. If it comes back null,
                                                        // it is requested again for the next such specialty.
                                                        if(comparedMatchingSpecilties == null)
                                                        {
                                                            comparedMatchingSpecilties = specialties.CompareOfficeSpecialties(strCurrentOfficeID, OfficeID);
                                                        }
                                                        string matchingSpec = null;
                                                        // When the source SpecialtyID is absent from the
                                                        // comparison, matchingSpec stays null. That null is
                                                        // cached and assigned, so the provider reaches the
                                                        // target with no specialty.
                                                        if (comparedMatchingSpecilties != null && comparedMatchingSpecilties.ContainsKey(_Provider.SpecialtyID))
                                                        {
                                                            // Each comparison value has the form "<id>+<code>".
                                                            // For example, "12+1" splits into type[0] "12" and
                                                            // type[1] "1". When type[0] is empty, the ||
                                                            // short-circuits and type[1] is never read.
                                                            string[] type = comparedMatchingSpecilties[_Provider.SpecialtyID].Split('+');
                                                            if(string.IsNullOrEmpty(type[0]) || type[1] == "3")
                                                            {
                                                                // An empty id or code "3" resolves the specialty
                                                                // through AddGetSpecialty against the target office,
                                                                // using the source SpecialtyID.
                                                                matchingSpec = specialties.AddGetSpecialty(OfficeID, _Provider.SpecialtyID);
                                                            }
                                                            else if (type[1] == "1")
                                                            {
                                                                // With code "1", the id part is taken as it is, so
                                                                // "12+1" yields "12".
                                                                matchingSpec = type[0];
                                                            }
                                                            else
                                                            {
                                                                // Any other code is passed to
                                                                // HandleSpecialtyConflict with the candidate id.
                                                                // This handler passes true, while the copy handler
                                                                // passes false.
                                                                matchingSpec = HandleSpecialtyConflict(specialties, _Provider.SpecialtyID, type[0], true);
                                                            }
                                                        }

                                                        // Even a null result is cached, so later providers
                                                        // with the same source specialty in this target
                                                        // office neither repeat the comparison nor reach
                                                        // HandleSpecialtyConflict again.
                                                        matchedSpecialties[_Provider.SpecialtyID] = matchingSpec;
                                                        RequestProvider.SpecialtyID = matchingSpec;
                                                    }
                                                }
                                                else
                                                {
                                                    RequestProvider.SpecialtyID = null;
                                                }
                                                RequestProvider.Archive = _Provider.Archive;
                                                // An existing target record is updated in place. New
                                                // providers go through AddProviderRequesting in the
                                                // branch at the end of the loop.
                                                RequestProv.UpdateProvidersRequesting(RequestProvider);
                                                SendNums++;
                                                // The ID is marked as written, so a repeated source
                                                // row cannot be written into this target again.
                                                added.Add(_Provider.ProviderID);                                                
                                                clsManagement.LogManagement(RequestProvider, "Requesting Provider");
                                                // continue keeps the provider out of the silent
                                                // overwrite and add branches below, which would
                                                // otherwise process it a second time.
                                                continue;
                                            }

                                            // No skips only this provider. The answer stays
                                            // remembered for the same ID in later target offices.
                                            if (option == DialogResult.No)
                                            {
                                                cls_LoadingImage.ShowWorkingImage();
                                                // Skip
                                                continue;
                                            }

                                            if (option == DialogResult.Abort)
                                            {
                                                cls_LoadingImage.ShowWorkingImage();
                                                // SkipAll stops prompts for existing providers that
                                                // have no remembered answer. While OverwriteAll is
                                                // not set, those providers match neither branch
                                                // below and are left untouched, but new providers
                                                // are still added.
                                                SkipAll = true;
                                                continue;
                                            }

                                            // Cancel returns at once. This target's pending writes
                                            // get no SaveChanges and the management log is
                                            // cleared, while target offices finished earlier stay
                                            // saved.
                                            if (option == DialogResult.Cancel)
                                            {
                                                cls_LoadingImage.CloseWorkingImage();
                                                clsManagement.ClearManagementLog();
                                                return;
                                            }
                                            // Any other dialog result skips this provider.
                                            continue;
                                        }

                                        // This is the silent overwrite for existing providers once
                                        // Retry has set OverwriteAll. It uses the same field copy
                                        // and specialty resolution as the prompt branch.
                                        if (RequestProvider != null && OverwriteAll != false && added.Contains(_Provider.ProviderID) == false )
                                        {
                                            RequestProvider.FirstName = _Provider.FirstName;
                                            RequestProvider.LastName = _Provider.LastName;
                                            // The specialty resolution follows the same order as
                                            // in the prompt branch and shares its per-target
                                            // caches.
                                            if (string.IsNullOrEmpty(_Provider.SpecialtyID))
                                            {
                                                RequestProvider.SpecialtyID = null;
                                            }
                                            else if (_Provider.Specialties != null)
                                            {
                                                if (matchingSpecilties.ContainsKey(_Provider.Specialties.Specialty + _Provider.Specialties.SpecialtyNumber))
                                                {
                                                    RequestProvider.SpecialtyID = matchingSpecilties[_Provider.Specialties.Specialty + _Provider.Specialties.SpecialtyNumber];
                                                }
                                                else if (matchedSpecialties.ContainsKey(_Provider.SpecialtyID))
                                                {
                                                    RequestProvider.SpecialtyID = matchedSpecialties[_Provider.SpecialtyID];
                                                }
                                                else
                                                {
                                                    if (comparedMatchingSpecilties == null)
                                                    {
                                                        comparedMatchingSpecilties = specialties.CompareOfficeSpecialties(strCurrentOfficeID, OfficeID);
                                                    }
                                                    string matchingSpec = null;
                                                    if (comparedMatchingSpecilties != null && comparedMatchingSpecilties.ContainsKey(_Provider.SpecialtyID))
                                                    {
                                                        string[] type = comparedMatchingSpecilties[_Provider.SpecialtyID].Split('+');
                                                        if (string.IsNullOrEmpty(type[0]) || type[1] == "3")
                                                        {
                                                            matchingSpec = specialties.AddGetSpecialty(OfficeID, _Provider.SpecialtyID);
                                                        }
                                                        else if (type[1] == "1")
                                                        {
                                                            matchingSpec = type[0];
                                                        }
                                                        else
                                                        {
                                                            matchingSpec = HandleSpecialtyConflict(specialties, _Provider.SpecialtyID, type[0], true);
                                                        }
                                                    }

                                                    matchedSpecialties[_Provider.SpecialtyID] = matchingSpec;
                                                    RequestProvider.SpecialtyID = matchingSpec;
                                                }
                                            }
                                            else
                                            {
                                                RequestProvider.SpecialtyID = null;
                                            }
                                            RequestProvider.Archive = _Provider.Archive;
                                            // Only the fields set above (names, specialty and
                                            // Archive) are taken from the source. ProviderID and
                                            // OfficeID stay as they are in the target.
                                            RequestProv.UpdateProvidersRequesting(RequestProvider);
                                            SendNums++;
                                            added.Add(_Provider.ProviderID);
                                            clsManagement.LogManagement(RequestProvider, "Requesting Provider");
                                        }
                                        else if (RequestProvider == null && added.Contains(_Provider.ProviderID) == false)
                                        {
                                            // The provider is absent from the target, so a new
                                            // record is built with the source ProviderID and bound
                                            // to the target OfficeID.
                                            RequestProvider = new clsProvidersRequestingData();
                                            RequestProvider.ProviderID = _Provider.ProviderID;
                                            RequestProvider.OfficeID = OfficeID;
                                            RequestProvider.FirstName = _Provider.FirstName;
                                            RequestProvider.LastName = _Provider.LastName;
                                            // The specialty resolution here is identical to the
                                            // two branches above and fills the same caches.
                                            if (string.IsNullOrEmpty(_Provider.SpecialtyID))
                                            {
                                                RequestProvider.SpecialtyID = null;
                                            }
                                            else if (_Provider.Specialties != null)
                                            {
                                                if (matchingSpecilties.ContainsKey(_Provider.Specialties.Specialty + _Provider.Specialties.SpecialtyNumber))
                                                {
                                                    RequestProvider.SpecialtyID = matchingSpecilties[_Provider.Specialties.Specialty + _Provider.Specialties.SpecialtyNumber];
                                                }
                                                else if (matchedSpecialties.ContainsKey(_Provider.SpecialtyID))
                                                {
                                                    RequestProvider.SpecialtyID = matchedSpecialties[_Provider.SpecialtyID];
                                                }
                                                else
                                                {
                                                    if (comparedMatchingSpecilties == null)
                                                    {
                                                        comparedMatchingSpecilties = specialties.CompareOfficeSpecialties(strCurrentOfficeID, OfficeID);
                                                    }
                                                    string matchingSpec = null;
                                                    if (comparedMatchingSpecilties != null && comparedMatchingSpecilties.ContainsKey(_Provider.SpecialtyID))
                                                    {
                                                        string[] type = comparedMatchingSpecilties[_Provider.SpecialtyID].Split('+');
                                                        if (string.IsNullOrEmpty(type[0]) || type[1] == "3")
                                                        {
                                                            matchingSpec = specialties.AddGetSpecialty(OfficeID, _Provider.SpecialtyID);
                                                        }
                                                        else if (type[1] == "1")
                                                        {
                                                            matchingSpec = type[0];
                                                        }
                                                        else
                                                        {
                                                            matchingSpec = HandleSpecialtyConflict(specialties, _Provider.SpecialtyID, type[0], true);
                                                        }
                                                    }

                                                    matchedSpecialties[_Provider.SpecialtyID] = matchingSpec;
                                                    RequestProvider.SpecialtyID = matchingSpec;
                                                }
                                            }
                                            else
                                            {
                                                RequestProvider.SpecialtyID = null;
                                            }
                                            RequestProvider.Archive = _Provider.Archive;
                                            // Adding is the only path that sets ProviderID and
                                            // OfficeID, and it is taken only when no target record
                                            // with this ID was found.
                                            RequestProv.AddProviderRequesting(RequestProvider);
                                            SendNums++;
                                            added.Add(_Provider.ProviderID);
                                            clsManagement.LogManagement(RequestProvider, "Requesting Provider");
                                        }
                                    }

                                    // Target offices with no writes are neither saved nor logged.
                                    if (SendNums > 0)
                                    {
                                        _Offic.SaveChanges();
                                        // The log entry records the "Sent To" direction with this
                                        // target office as the counterpart.
                                        clsManagement.SaveMangementLog(SelectedUser, "Sent To", "Requesting Provider", OfficeID);
                                    }
                                    // This office's writes are added to the run total used for the
                                    // closing message.
                                    ProviderCount += SendNums;
                                }
                            }

                            // LoadData runs after every run that reaches this point, even when
                            // nothing was sent.
                            LoadData();

                            // Zero means no source provider was written, either because all were
                            // skipped or because the source list was empty. The message wording
                            // changes only with the number of targets.
                            if (ProviderCount == 0)
                            {
                                Message = new DialogInfo.DialogInfo();
                                Message.DlgTitle = "No Requesting Providers Sent";
                                // Count() enumerates OfficeIDs again, only to choose between the
                                // singular and plural wording.
                                if (OfficeIDs.Count() > 1)
                                {
                                    Message.DlgReason = "There are no Requesting Providers to send that don't already exist in the target offices.";
                                }
                                else
                                {
                                    Message.DlgReason = "There are no Requesting Providers to send that don't already exist in the target office.";
                                }
                                Message.DlgType = DialogInfo.DialogType.Alert;
                                dlgError = new frmError(Message);
                                cls_LoadingImage.CloseWorkingImage();
                                dlgResult = dlgError.ShowDialog(this);
                            }
                            else
                            {
                                // The completion dialog reports success without counts. The busy
                                // image is closed before it opens.
                                Message = new DialogInfo.DialogInfo();
                                Message.DlgButtons = DialogInfo.DialogButtons.OK;
                                Message.DlgTitle = "Sending Requesting Provider(s)";
                                Message.DlgReason = "Sending Requesting Provider(s) Completed.";
                                Message.DlgMessage = "";
                                Message.DlgType = DialogInfo.DialogType.Alert;
                                dlgError = new frmError(Message);
                                cls_LoadingImage.CloseWorkingImage();
                                dlgResult = dlgError.ShowDialog(this);
                            }
                        }
                    }
                }
                else if (dlgResult == DialogResult.Abort)
                {
                    // Abort from the picker closes this form and returns Abort as its result.
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
            catch (Exception x)
            {
                // Any exception from the picker, the database or the dialogs ends here. The
                // exception is attached to the error dialog through e before the dialog is shown.
                frmError dlgError = new frmError(new DialogInfo.DialogInfo()
                {
                    DlgButtons = DialogInfo.DialogButtons.OK,
                    DlgTitle = "Error Sending Requesting Provider(s)",
                    DlgReason = "The Requesting Provider(s) did not Send.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogInfo.DialogType.Error
                }
                );
                dlgError.e = x;
                cls_LoadingImage.CloseWorkingImage();
                dlgError.ShowDialog(this);
                return;
            }
            finally
            {
                // The finally block closes the busy image on every exit, including the Cancel
                // return inside the loop and the catch.
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Copies in the reverse direction. Each picked office is a source, and its requesting
        /// providers are written into SelectedOffice. IDs already handled from an earlier source
        /// office are skipped, so with duplicate IDs the first office in OfficeIDs order wins.
        /// Blanket answers and the specialty cache carry over across all source offices.
        /// </summary>
        private void bttnCopyRequestingProvider_Click(object sender, EventArgs e)
        {
            try
            {
                // The same picker is used as for sending, but here its OfficeIDs are the offices
                // to copy from.
                frmOfficePicker OfficePicker = new frmOfficePicker(this, SelectedOffice, null, false, true);
                OfficePicker.onUnlock += Unlock;
                DialogResult dlgResult = OfficePicker.ShowDialog(this);
                OfficePicker.onUnlock -= Unlock;
                if (dlgResult == DialogResult.OK)
                {
                    // The busy image is shown right after the picker returns OK, before the null
                    // check on OfficeIDs.
                    cls_LoadingImage.ShowWorkingImage();
                    IEnumerable<string> OfficeIDs = OfficePicker.OfficeIDs;
                    string strCurrentOffice = SelectedOffice.OfficeID;
                    if (OfficeIDs != null)
                    {
                        // This caches the current-office specialty chosen for each source
                        // SpecialtyID across every source office. For example, once ID "12" from
                        // office A is resolved, a provider with "12" from office B reuses that
                        // result without comparing office B's specialties.
                        Dictionary<string, string> matchingSpecilties = new Dictionary<string, string>();

                        DialogResult dlgResponse;
                        bool overwriteAll = false;
                        bool skipAll = false;
                        // overwriteAll, set by Retry, stops prompts and overwrites existing
                        // providers. CancelAll, set by Abort, stops prompts and leaves existing
                        // providers alone. skipAll, set by No, changes only the closing message.
                        bool CancelAll = false;
                        int copyRequestingProviders = 0;

                        // This holds the trimmed ProviderIDs seen from any source office. An ID is
                        // added before the existence check, so even a skipped provider blocks the
                        // same ID from later offices.
                        HashSet<string> entriesToCopy = new HashSet<string>();
                        foreach (string strOfficeID in OfficeIDs)
                        {
                            Dictionary<string, string> comparedMatchingSpecilties = null;
                            // A new context is opened for each source office, and SaveChanges is
                            // called on it after that office's providers when anything was
                            // written.
                            using (efOffice _Offic = new clsOffice().GetEntity())
                            {
                                ProvidersRequesting requestProv = new ProvidersRequesting();
                                // These are the requesting providers of the source office being
                                // copied from.
                                IEnumerable<clsProvidersRequestingData> Doctors = requestProv.GetProvidersRequesting(strOfficeID);
                                int backgroundCopied = 0;
                                foreach (clsProvidersRequestingData Doctor in Doctors)
                                {
                                    // The ID is trimmed only for this check, so " P1" and "P1"
                                    // count as the same entry. The lookup and any new record use
                                    // the untrimmed ProviderID.
                                    string dNumber = Doctor.ProviderID.Trim();
                                    if (entriesToCopy.Contains(dNumber) || dNumber.Length == 0)
                                    {
                                        continue;
                                    }
                                    entriesToCopy.Add(dNumber);



                                    // This looks for the same ProviderID in the current office.
                                    // Null means the provider will be added.
                                    clsProvidersRequestingData RequestingProvider = requestProv.GetProviderRequesting(strCurrentOffice, Doctor.ProviderID);
                                    // A prompt appears only for an existing provider while neither
                                    // overwriteAll nor CancelAll is set. Unlike sending, answers
                                    // are not remembered per ID.
                                    if (RequestingProvider != null && !(overwriteAll || CancelAll))
                                    {
                                        DialogInfo.DialogInfo Message = new DialogInfo.DialogInfo();
                                        Message.DlgButtons = DialogInfo.DialogButtons.YesNoRetryAbort;
                                        Message.DlgTitle = "Copy Provider(s)";
                                        Message.DlgReason = "Provider [" + Doctor.ProviderID + "] Exists";
                                        Message.DlgMessage = "Would you like to overwrite the existing Provider?";
                                        Message.DlgType = DialogInfo.DialogType.Alert;
                                        frmError dlgError = new frmError(Message);
                                        cls_LoadingImage.CloseWorkingImage();
                                        // In this dialog, Yes overwrites this provider, Retry
                                        // overwrites it and every later existing one, No skips it,
                                        // Abort skips all later existing ones too, and Cancel ends
                                        // the run.
                                        dlgResponse = dlgError.ShowDialog(this);
                                        if (dlgResponse == DialogResult.Yes || dlgResponse == DialogResult.Retry)
                                        {
                                            cls_LoadingImage.ShowWorkingImage();
                                            // Overwrite
                                            if (dlgResponse == DialogResult.Retry)
                                            {
                                                // After Retry, every later existing provider from
                                                // every remaining source office is overwritten by
                                                // the branch below without a prompt.
                                                overwriteAll = true;
                                            }
                                            RequestingProvider.FirstName = Doctor.FirstName;
                                            RequestingProvider.LastName = Doctor.LastName;
                                            // The specialty is resolved with the shared cache
                                            // first, then the comparison table. Unlike sending,
                                            // there is no Specialty plus SpecialtyNumber lookup
                                            // and no check of a Specialties navigation.
                                            if (string.IsNullOrEmpty(Doctor.SpecialtyID))
                                            {
                                                RequestingProvider.SpecialtyID = null;
                                            }
                                            else
                                            {
                                                Specialties specialties = new Specialties();
                                                if (matchingSpecilties.ContainsKey(Doctor.SpecialtyID))
                                                {
                                                    RequestingProvider.SpecialtyID = matchingSpecilties[Doctor.SpecialtyID];
                                                }
                                                else
                                                {
                                                    if (comparedMatchingSpecilties == null)
                                                    {
                                                        // The comparison is loaded once per source office,
                                                        // or again while it is still null. As in sending,
                                                        // the source office comes first and the receiving
                                                        // office second.
                                                        comparedMatchingSpecilties = specialties.CompareOfficeSpecialties(strOfficeID, strCurrentOffice);
                                                    }
                                                    string matchingSpec = null;
                                                    if (comparedMatchingSpecilties != null && comparedMatchingSpecilties.ContainsKey(Doctor.SpecialtyID))
                                                    {
                                                        string[] type = comparedMatchingSpecilties[Doctor.SpecialtyID].Split('+');
                                                        // The same "<id>+<code>" rule applies as in sending,
                                                        // but AddGetSpecialty runs against the current
                                                        // office, which receives the copy.
                                                        if (string.IsNullOrEmpty(type[0]) || type[1] == "3")
                                                        {
                                                            matchingSpec = specialties.AddGetSpecialty(strCurrentOffice, Doctor.SpecialtyID);
                                                        }
                                                        else if (type[1] == "1")
                                                        {
                                                            matchingSpec = type[0];
                                                        }
                                                        else
                                                        {
                                                            // false is what marks a copy rather than a send when
                                                            // HandleSpecialtyConflict is called.
                                                            matchingSpec = HandleSpecialtyConflict(specialties, Doctor.SpecialtyID, type[0], false);
                                                        }
                                                    }

                                                    // The result is cached, even when it is null, for
                                                    // all later providers with this SpecialtyID from
                                                    // every source office.
                                                    matchingSpecilties[Doctor.SpecialtyID] = matchingSpec;
                                                    RequestingProvider.SpecialtyID = matchingSpec;
                                                }
                                            }

                                            RequestingProvider.Archive = Doctor.Archive;
                                            requestProv.UpdateProvidersRequesting(RequestingProvider);
                                            // backgroundCopied counts writes for this source
                                            // office only and gates its SaveChanges and log entry.
                                            backgroundCopied++;
                                            clsManagement.LogManagement(RequestingProvider, "Requesting Provider");
                                            continue;
                                        }

                                        if (dlgResponse == DialogResult.No)
                                        {
                                            // No skips this provider only. The next existing
                                            // provider still prompts, because skipAll is read only
                                            // when the closing message is chosen.
                                            cls_LoadingImage.ShowWorkingImage();
                                            // Skip
                                            skipAll = true;
                                            continue;
                                        }

                                        if (dlgResponse == DialogResult.Abort)
                                        {
                                            cls_LoadingImage.ShowWorkingImage();
                                            // After Abort, later existing providers match neither
                                            // branch below and are left as they are, while
                                            // providers new to the current office are still added.
                                            CancelAll = true;
                                            continue;
                                        }

                                        if (dlgResponse == DialogResult.Cancel)
                                        {
                                            // Cancel returns at once. This source office's writes
                                            // are not saved and the log is cleared, while source
                                            // offices finished earlier stay saved.
                                            cls_LoadingImage.CloseWorkingImage();
                                            clsManagement.ClearManagementLog();
                                            return;
                                        }
                                    }

                                    // This is the silent overwrite once Retry has set
                                    // overwriteAll. It is reached without a prompt and re-shows
                                    // the busy image.
                                    if (RequestingProvider != null && overwriteAll != false)
                                    {
                                        cls_LoadingImage.ShowWorkingImage();
                                        RequestingProvider.FirstName = Doctor.FirstName;
                                        RequestingProvider.LastName = Doctor.LastName;
                                        if (string.IsNullOrEmpty(Doctor.SpecialtyID))
                                        {
                                            RequestingProvider.SpecialtyID = null;
                                        }
                                        else
                                        {
                                            Specialties specialties = new Specialties();
                                            if (matchingSpecilties.ContainsKey(Doctor.SpecialtyID))
                                            {
                                                RequestingProvider.SpecialtyID = matchingSpecilties[Doctor.SpecialtyID];
                                            }
                                            else
                                            {
                                                if (comparedMatchingSpecilties == null)
                                                {
                                                    comparedMatchingSpecilties = specialties.CompareOfficeSpecialties(strOfficeID, strCurrentOffice);
                                                }
                                                string matchingSpec = null;
                                                if (comparedMatchingSpecilties != null && comparedMatchingSpecilties.ContainsKey(Doctor.SpecialtyID))
                                                {
                                                    string[] type = comparedMatchingSpecilties[Doctor.SpecialtyID].Split('+');
                                                    if (string.IsNullOrEmpty(type[0]) || type[1] == "3")
                                                    {
                                                        matchingSpec = specialties.AddGetSpecialty(strCurrentOffice, Doctor.SpecialtyID);
                                                    }
                                                    else if (type[1] == "1")
                                                    {
                                                        matchingSpec = type[0];
                                                    }
                                                    else
                                                    {
                                                        matchingSpec = HandleSpecialtyConflict(specialties, Doctor.SpecialtyID, type[0], false);
                                                    }
                                                }

                                                matchingSpecilties[Doctor.SpecialtyID] = matchingSpec;
                                                RequestingProvider.SpecialtyID = matchingSpec;
                                            }
                                        }

                                        RequestingProvider.Archive = Doctor.Archive;
                                        requestProv.UpdateProvidersRequesting(RequestingProvider);
                                        backgroundCopied++;
                                        clsManagement.LogManagement(RequestingProvider, "Requesting Provider");
                                    }
                                    else if (RequestingProvider == null)
                                    {
                                        // The provider does not exist in the current office, so a
                                        // new record with the source ProviderID is created there.
                                        RequestingProvider = new clsProvidersRequestingData();
                                        RequestingProvider.ProviderID = Doctor.ProviderID;
                                        // New records belong to the receiving office, never to the
                                        // source office.
                                        RequestingProvider.OfficeID = strCurrentOffice;
                                        RequestingProvider.FirstName = Doctor.FirstName;
                                        RequestingProvider.LastName = Doctor.LastName;
                                        if (string.IsNullOrEmpty(Doctor.SpecialtyID))
                                        {
                                            RequestingProvider.SpecialtyID = null;
                                        }
                                        else
                                        {
                                            Specialties specialties = new Specialties();
                                            if (matchingSpecilties.ContainsKey(Doctor.SpecialtyID))
                                            {
                                                RequestingProvider.SpecialtyID = matchingSpecilties[Doctor.SpecialtyID];
                                            }
                                            else
                                            {
                                                if (comparedMatchingSpecilties == null)
                                                {
                                                    comparedMatchingSpecilties = specialties.CompareOfficeSpecialties(strOfficeID, strCurrentOffice);
                                                }
                                                string matchingSpec = null;
                                                if (comparedMatchingSpecilties != null && comparedMatchingSpecilties.ContainsKey(Doctor.SpecialtyID))
                                                {
                                                    string[] type = comparedMatchingSpecilties[Doctor.SpecialtyID].Split('+');
                                                    if (string.IsNullOrEmpty(type[0]) || type[1] == "3")
                                                    {
                                                        matchingSpec = specialties.AddGetSpecialty(strCurrentOffice, Doctor.SpecialtyID);
                                                    }
                                                    else if (type[1] == "1")
                                                    {
                                                        matchingSpec = type[0];
                                                    }
                                                    else
                                                    {
                                                        matchingSpec = HandleSpecialtyConflict(specialties, Doctor.SpecialtyID, type[0], false);
                                                    }
                                                }

                                                matchingSpecilties[Doctor.SpecialtyID] = matchingSpec;
                                                RequestingProvider.SpecialtyID = matchingSpec;
                                            }
                                        }
                                        RequestingProvider.Archive = Doctor.Archive;
                                        requestProv.AddProviderRequesting(RequestingProvider);
                                        backgroundCopied++;
                                        clsManagement.LogManagement(RequestingProvider, "Requesting Provider");
                                    }
                                }

                                // Source offices that produced no writes are neither saved nor
                                // logged.
                                if (backgroundCopied > 0)
                                {
                                    _Offic.SaveChanges();
                                    // The log entry records the "Received From" direction with the
                                    // source office as the counterpart.
                                    clsManagement.SaveMangementLog(SelectedUser, "Received From", "Requesting Provider", strOfficeID);
                                }
                                copyRequestingProviders += backgroundCopied;
                            }
                        }

                        // Zero writes across all source offices leads to an informational dialog
                        // instead of a reload.
                        if (copyRequestingProviders == 0)
                        {
                            DialogInfo.DialogInfo Message = new DialogInfo.DialogInfo();
                            Message.DlgTitle = "No Requesting Providers Copied";
                            // If neither No nor Abort was answered, the message says the sources
                            // had nothing to copy. Otherwise it says the remaining providers
                            // already exist in the current office.
                            if (!CancelAll && !skipAll)
                            {
                                if (OfficeIDs.Count() > 1)
                                {
                                    Message.DlgReason = "The offices you attempted to copy from have no Requesting Providers.";
                                }
                                else
                                {
                                    Message.DlgReason = "The office you attempted to copy from has no Requesting Providers.";
                                }
                            }
                            else
                            {
                                Message.DlgReason = "There are no Requesting Providers to copy that don't already exist in the current office.";
                            }
                            Message.DlgType = DialogInfo.DialogType.Alert;
                            frmError dlgError = new frmError(Message);
                            cls_LoadingImage.CloseWorkingImage();
                            dlgResult = dlgError.ShowDialog(this);
                        }
                        else
                        {
                            // LoadData refreshes the form only when something was copied.
                            LoadData();

                            DialogInfo.DialogInfo Message = new DialogInfo.DialogInfo();
                            Message.DlgButtons = DialogInfo.DialogButtons.OK;
                            Message.DlgTitle = "Copying Provider(s)";
                            Message.DlgReason = "Copying Provider(s) Completed.";
                            Message.DlgMessage = "";
                            Message.DlgType = DialogInfo.DialogType.Alert;
                            frmError dlgError = new frmError(Message);
                            cls_LoadingImage.CloseWorkingImage();
                            dlgResult = dlgError.ShowDialog(this);

                            // onDataChange listeners are told that requesting providers were
                            // saved. The send handler raises no such event.
                            onDataChange?.Invoke(null, new DataChangeEventArg()
                            {
                                Action = "Save",
                                Area = "Requesting Provider"
                            });
                        }
                    }
                }
                else if (dlgResult == DialogResult.Abort)
                {
                    // Abort from the picker closes this form with Abort as its result, the same as
                    // in sending.
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
            catch (Exception x)
            {
                // Pending management log entries are cleared before the error is reported, so a
                // failed copy leaves no half-built log behind.
                clsManagement.ClearManagementLog();
                frmError dlgError = new frmError(new DialogInfo.DialogInfo()
                {
                    DlgButtons = DialogInfo.DialogButtons.OK,
                    DlgTitle = "Error Copying Provider(s)",
                    DlgReason = "The Provider(s) did not Copy.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogInfo.DialogType.Error
                }
                );
                dlgError.e = x;
                cls_LoadingImage.CloseWorkingImage();
                dlgError.ShowDialog(this);
                return;
            }
            finally
            {
                // The busy image is closed on every exit from the copy handler, including the
                // early return after Cancel.
                cls_LoadingImage.CloseWorkingImage();
            }
        }
        #endregion
    }
}
