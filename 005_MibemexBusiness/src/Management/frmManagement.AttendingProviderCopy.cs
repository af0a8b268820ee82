/*
 * Copies attending providers from offices the user picks into the currently selected office,
 * remapping each provider's specialty and fee schedule to records of the receiving office. The
 * click handler walks the picked offices in order and opens one data context per source office.
 * For each provider it either adds a new record or, after an overwrite prompt whose answers set
 * flags that carry over to all later offices, updates the existing one. Specialty and fee schedule
 * mappings are cached in dictionaries rebuilt for each source office, so a shared specialty or
 * schedule is resolved, copied or prompted for once per office; specialty conflicts go to
 * HandleSpecialtyConflict. Changes and the management log are saved per source office, and once
 * anything is copied the form reloads and raises onDataChange.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using System.Collections.Concurrent;
using DialogInfo = Mibemex.Dialog.DialogInfo;
using DialogButtons = Mibemex.Dialog.DialogInfo.DialogButtons;
using DialogResults = System.Windows.Forms.DialogResult;
using DialogType = Mibemex.Dialog.DialogInfo.DialogType;
using clsOffice = Mibemex.DataAccess.Office.clsOffice;
using AttendingProvider = Mibemex.DataAccess.Office.Attending_Provider.AttendingProvider;
using Specialties = Mibemex.DataAccess.Office.Specialties.Specialties;
using FeeSchedules = Mibemex.DataAccess.Office.FeeSchedules.FeeSchedules;

namespace Mibemex.Business.Management
{
    /// <summary>
    /// The user control<see cref="frmManagement"/> controls Offices' Management.
    /// It allows the user to do the following:
    /// * Manage the Attending Providers.
    /// </summary>
    public partial class frmManagement : Form, Mibemex.UIControls.Reports.iReportable, Mibemex.UIControls.iLockable
    {
        /*************************** AttendingProvider Tab Properties Start ********************************/

        /// <summary>
        /// Handles the copy click for loading all Attending Provider from one office to another.
        /// </summary>
        /// <param name="ev">The event arguments.</param>
        private void bttnCopyAttendingProvider_Click(object sender, EventArgs ev)
        {
            // Ask the user which offices to copy from.
            try
            {
                // The picker is seeded with the currently selected office. Only its OfficeIDs and
                // its OK or Abort result are used after it closes.
                Business.Management.frmOfficePicker frmFrom = new frmOfficePicker(this, this.SelectedOffice, null, false, true);
                // Unlock is subscribed only while the picker is open and removed right after
                // ShowDialog returns, so the handler does not stay attached to the picker.
                frmFrom.onUnlock += this.Unlock;
                DialogResults dr_Ok = frmFrom.ShowDialog(this);
                frmFrom.onUnlock -= this.Unlock;
                
                
                // OK starts the copy and Abort also closes this form. Any other result does
                // nothing beyond the finally block closing the working image.
                if (dr_Ok == DialogResults.OK)
                {
                    // Get the office ID of the office that is to be copied from.
                    this.cls_LoadingImage.ShowWorkingImage(false);

                    // OfficeIDs are the source offices; officeID is the receiving office for the
                    // whole run.
                    IEnumerable<string> lstOfficeIds = frmFrom.OfficeIDs;
                    string officeID = this.SelectedOffice.OfficeID;

                    // A null selection skips the copy without any message; the finally block still
                    // closes the working image.
                    if (lstOfficeIds != null)
                    {
                        clsOffice ClOffice = new clsOffice();
                        // isCancel is set by Abort on an overwrite prompt. After that, providers
                        // that already exist are skipped for this and all later source offices
                        // without asking again.
                        bool isCancel = false;
                        // skipCancel is set by Retry and makes later conflicts overwrite without
                        // prompting. It cannot be set together with isCancel, because each is only
                        // set inside the prompt branch, which requires both to be false.
                        bool skipCancel = false;
                        // Set by No and reset by a prompted overwrite. Only used to choose the
                        // wording of the message shown when nothing was copied.
                        bool skipOverwriteThis = false;
                        // Total of adds and updates over all source offices. Zero selects the
                        // "nothing copied" message instead of the completion message.
                        int successCopies = 0;
                        // Shared across all source offices, so a provider ID found in more than
                        // one office is copied only from the first office in pick order; later
                        // copies are ignored even if their data differs.
                        HashSet<string> providerIDs = new HashSet<string>();
                        
                        foreach (string fromOfficeID in lstOfficeIds)
                        {
                            // A fresh context is opened per source office and disposed at the end
                            // of that office's iteration; SaveChanges on it runs only if that
                            // office produced a write.
                            using (OfficeServer.efOffice ctx_Office = ClOffice.GetEntity(false))
                            {
                                // rebuild the dictionaries when new office gets involved
                                Dictionary<string, string> newFromSpecSideMap = null;

                                // Providers are read from the source office, not the receiving
                                // one.
                                AttendingProvider cls_AttendingProvider = new AttendingProvider();
                                IEnumerable<DataAccess.Office.Attending_Provider.clsAttendingProviderData> lstAttendingProvider = cls_AttendingProvider.GetAttendingProviders(fromOfficeID);
                                Specialties cls_Specialties = new Specialties();
                                FeeSchedules cls_FeeSchedule = new FeeSchedules();

                                // Pull in matching specialties so that we can match up copied specialty IDs based on SpecialtyNumber.
                                Dictionary<string, string> matchingSpecialties = cls_Specialties.GetMatchingSpecialties(officeID, fromOfficeID, "ProvidersAttending", null);
                                // matchingSpecialties is keyed by the specialty name concatenated
                                // with its number (e.g. "Cardiology" and 4 give "Cardiology4") and
                                // yields receiving-office specialty IDs. matchingFeeSchedules is
                                // keyed by source fee schedule ID. Both are written to below and
                                // act as caches for this source office.
                                Dictionary<string, string> matchingFeeSchedules = cls_FeeSchedule.GetMatchingFeeSchedules(officeID, fromOfficeID, "ProvidersAttending", null);
                                // Per-office count of adds and updates; decides whether this
                                // office's changes and log are saved.
                                int success = 0;

                                foreach (var provider in lstAttendingProvider)
                                {
                                    // The trimmed ID is used only for the duplicate and blank
                                    // checks. An ID of spaces trims to empty and is skipped; the
                                    // lookup and any new record use ProviderID as given.
                                    var providerID = provider.ProviderID.Trim();
                                    if (!providerIDs.Contains(providerID) && providerID.Length > 0)
                                    {
                                        providerIDs.Add(providerID);
                                        // Looks for a provider with the same ID in the receiving
                                        // office; a non-null result means a conflict.
                                        var existingAttProvider = cls_AttendingProvider.GetAttendingProvider(officeID, provider.ProviderID);
                                        DialogInfo.DialogInfo dlgInfo = null;
                                        DialogResult response;
                                        // Prompts only while neither Retry nor Abort has been
                                        // chosen earlier in the run.
                                        if (existingAttProvider != null && skipCancel == false && isCancel == false) // prompt for overwrite conflicting attending providers
                                        {
                                            dlgInfo = new DialogInfo.DialogInfo();
                                            // Yes overwrites this provider, Retry overwrites it
                                            // and all later conflicts silently, No skips it, Abort
                                            // skips it and all later conflicts, and Cancel ends
                                            // the whole copy.
                                            dlgInfo.DlgButtons = DialogButtons.YESNOCANCELABORTRETRY;
                                            dlgInfo.DlgTitle = "Copy Attending Provider(s)";
                                            dlgInfo.DlgReason = "Attending Provider [" + provider.ProviderID + "] Exists";
                                            dlgInfo.DlgMessage = "Would you like to overwrite the existing Attending Provider?";
                                            dlgInfo.DlgType = DialogType.APPLICATIONERROR;

                                            Dialog.frmError frm = new Dialog.frmError(dlgInfo);
                                            // The working image is closed while the prompt is up
                                            // and reopened after each answer except Cancel.
                                            this.cls_LoadingImage.CloseWorkingImage();
                                            response = frm.ShowDialog(this);

                                            // Retry takes the same overwrite path as Yes and
                                            // additionally sets skipCancel.
                                            if (response == DialogResults.Yes || response == DialogResults.Retry)
                                            {
                                                this.cls_LoadingImage.ShowWorkingImage(false);

                                                if (response == DialogResults.Retry) // default to overwrite all
                                                {
                                                    skipCancel = true; // Skip the cancel option moving forward.
                                                }
                                                existingAttProvider.FirstName = provider.FirstName;
                                                existingAttProvider.LastName = provider.LastName;

                                                // An empty source SpecialtyID clears the specialty
                                                // on the receiving record.
                                                if (string.IsNullOrEmpty(provider.SpecialtyID))
                                                {
                                                    existingAttProvider.SpecialtyID = null;
                                                }
                                                else if (provider.Specialty != null)
                                                {
                                                    // Cache hit: the name-plus-number key was already
                                                    // matched up front or resolved for an earlier
                                                    // provider from this office, so no lookup or prompt
                                                    // is repeated.
                                                    if (matchingSpecialties.ContainsKey(provider.Specialty.Specialty + provider.Specialty.SpecialtyNumber))
                                                    {
                                                        existingAttProvider.SpecialtyID = matchingSpecialties[provider.Specialty.Specialty + provider.Specialty.SpecialtyNumber];
                                                    }
                                                    else
                                                    {
                                                        // rebuild the dictionaries when new office gets involved
                                                        if (newFromSpecSideMap == null)
                                                        {
                                                            // The comparison map is built lazily, at most once
                                                            // per source office, and only when a specialty
                                                            // misses the cache.
                                                            newFromSpecSideMap = cls_Specialties.CompareOfficeSpecialties(fromOfficeID, officeID);
                                                        }
                                                        string mappedSpecialtyId = null;
                                                        // new dictionaries
                                                        if (newFromSpecSideMap != null && newFromSpecSideMap.ContainsKey(provider.Specialty.SpecialtyID))
                                                        {
                                                            // Each map value is split on '+': part 0 is a
                                                            // receiving-office specialty ID (possibly empty) and
                                                            // part 1 is a code. For "abc+1" this gives ["abc",
                                                            // "1"].
                                                            string match = newFromSpecSideMap[provider.Specialty.SpecialtyID];
                                                            string[] matchParts = match.Split('+');
                                                            // An empty part 0 short-circuits the check, so part
                                                            // 1 is not read. Otherwise code "3" also leads to
                                                            // AddGetSpecialty in the receiving office.
                                                            if (string.IsNullOrEmpty(matchParts[0]) || matchParts[1] == "3")
                                                            {
                                                                mappedSpecialtyId = cls_Specialties.AddGetSpecialty(officeID, provider.Specialty.SpecialtyID);
                                                            }
                                                            else
                                                            {
                                                                // Code "1" reuses part 0 as the receiving ID
                                                                // directly; any other code goes through the conflict
                                                                // prompt.
                                                                switch (matchParts[1])
                                                                {
                                                                    case "1":
                                                                        mappedSpecialtyId = matchParts[0];
                                                                        break;
                                                                    default:
                                                                        // The result is cached under the name-plus-number
                                                                        // key even when it is null (Cancel), so later
                                                                        // providers with this specialty get the same answer
                                                                        // without another prompt.
                                                                        mappedSpecialtyId = HandleSpecialtyConflict(cls_Specialties, provider.Specialty.SpecialtyID, matchParts[0], false);
                                                                        break;
                                                                }
                                                            }
                                                            // end new dictionaries

                                                            matchingSpecialties[provider.Specialty.Specialty + provider.Specialty.SpecialtyNumber] = mappedSpecialtyId;
                                                        }
                                                        // If the source SpecialtyID has no entry in the
                                                        // comparison map, mappedSpecialtyId stays null and
                                                        // the provider gets no specialty. That miss is not
                                                        // cached, so later providers with the same specialty
                                                        // repeat the lookup.
                                                        existingAttProvider.SpecialtyID = mappedSpecialtyId;
                                                    }
                                                }
                                                else
                                                {
                                                    // A SpecialtyID whose Specialty record did not load
                                                    // cannot be matched by name and number, so it is
                                                    // cleared.
                                                    existingAttProvider.SpecialtyID = null;
                                                }
                                                // Notes, archive flag, exam type and payor are
                                                // copied as is, without any mapping to the receiving
                                                // office.
                                                existingAttProvider.Notes = provider.Notes;
                                                existingAttProvider.Archive = provider.Archive;
                                                existingAttProvider.ExamTypeID = provider.ExamTypeID;

                                                // An empty source schedule clears it; a cached
                                                // source ID reuses the receiving schedule already
                                                // matched or copied.
                                                if (string.IsNullOrEmpty(provider.FeeScheduleID))
                                                {
                                                    existingAttProvider.FeeScheduleID = null;
                                                }
                                                else if (matchingFeeSchedules.ContainsKey(provider.FeeScheduleID))
                                                {
                                                    existingAttProvider.FeeScheduleID = matchingFeeSchedules[provider.FeeScheduleID];
                                                }
                                                else
                                                {
                                                    // With the "N" format the new ID is 32 hex digits
                                                    // with no hyphens.
                                                    string newFeeScheduleId = System.Guid.NewGuid().ToString("N");
                                                    cls_FeeSchedule.CopyFeeSchedule(fromOfficeID, officeID, newFeeScheduleId, provider.FeeScheduleID);
                                                    existingAttProvider.FeeScheduleID = newFeeScheduleId;
                                                    // Caching the new ID means other providers on the
                                                    // same source schedule share this one copy instead
                                                    // of creating another.
                                                    matchingFeeSchedules[provider.FeeScheduleID] = newFeeScheduleId;
                                                }

                                                existingAttProvider.PayorID = provider.PayorID;

                                                // The update and its log entry count toward success,
                                                // which later triggers SaveChanges for this office.
                                                cls_AttendingProvider.UpdateAttendingProvider(existingAttProvider);
                                                success += 1;
                                                // A successful overwrite clears the No flag, so a
                                                // later No is needed for the "already exist"
                                                // wording.
                                                skipOverwriteThis = false;
                                                
                                                // Send log here
                                                Business.Management.clsManagement.LogManagement(existingAttProvider, "Attending Provider");
                                                
                                                // Skips the silent-overwrite and add branches below
                                                // for this provider.
                                                continue;
                                            }
                                            else if (response == DialogResults.No)
                                            {
                                                this.cls_LoadingImage.ShowWorkingImage(false);
                                                // Leaves this provider unchanged; later conflicts
                                                // are still prompted.
                                                skipOverwriteThis = true;
                                                continue;
                                            }
                                            else if (response == DialogResults.Abort)
                                            {
                                                this.cls_LoadingImage.ShowWorkingImage(false);
                                                // The current provider is skipped too. Because
                                                // isCancel now blocks both the prompt and the
                                                // silent-overwrite branch, later existing providers
                                                // fall through to nothing.
                                                isCancel = true; // Skip overwriting for all moving forward. They don't want to lose records without warning.
                                                continue;
                                            }
                                            else if (response == DialogResults.Cancel)
                                            {
                                                // Returns before this office's SaveChanges and
                                                // SaveMangementLog and clears the pending log
                                                // entries. Offices already processed stay saved, and
                                                // the finally block still runs.
                                                this.cls_LoadingImage.CloseWorkingImage();
                                                Business.Management.clsManagement.ClearManagementLog();
                                                return;
                                            }
                                            // Any other dialog result skips this provider.
                                            continue;
                                        }
                                        // Reached only when the prompt branch was not entered.
                                        // With skipCancel set after Retry, every existing provider
                                        // is overwritten without asking.
                                        if (existingAttProvider != null && skipCancel != false) // Overwrite all without prompting.
                                        {
                                            // The working image is reshown per provider because a
                                            // specialty conflict prompt may have closed it.
                                            this.cls_LoadingImage.ShowWorkingImage(false);

                                            existingAttProvider.FirstName = provider.FirstName;
                                            existingAttProvider.LastName = provider.LastName;

                                            // Same specialty and fee schedule mapping as the
                                            // prompted overwrite, sharing the same caches.
                                            if (string.IsNullOrEmpty(provider.SpecialtyID))
                                            {
                                                existingAttProvider.SpecialtyID = null;
                                            }
                                            else if (provider.Specialty != null)
                                            {
                                                if (matchingSpecialties.ContainsKey(provider.Specialty.Specialty + provider.Specialty.SpecialtyNumber))
                                                {
                                                    existingAttProvider.SpecialtyID = matchingSpecialties[provider.Specialty.Specialty + provider.Specialty.SpecialtyNumber];
                                                }
                                                else
                                                {
                                                    // rebuild the dictionaries when new office gets involved
                                                    if (newFromSpecSideMap == null)
                                                    {
                                                        // Built at most once per source office, shared with
                                                        // the other branches.
                                                        newFromSpecSideMap = cls_Specialties.CompareOfficeSpecialties(fromOfficeID, officeID);
                                                    }

                                                    string mappedSpecialtyId = null;
                                                    // new dictionaries
                                                    if (newFromSpecSideMap != null && newFromSpecSideMap.ContainsKey(provider.Specialty.SpecialtyID))
                                                    {
                                                        string match = newFromSpecSideMap[provider.Specialty.SpecialtyID];
                                                        string[] matchParts = match.Split('+');
                                                        if (string.IsNullOrEmpty(matchParts[0]) || matchParts[1] == "3")
                                                        {
                                                            // An empty receiving ID or code "3" leads to
                                                            // AddGetSpecialty for the receiving office.
                                                            mappedSpecialtyId = cls_Specialties.AddGetSpecialty(officeID, provider.Specialty.SpecialtyID);
                                                        }
                                                        else
                                                        {
                                                            switch (matchParts[1])
                                                            {
                                                                case "1":
                                                                    mappedSpecialtyId = matchParts[0];
                                                                    break;
                                                                default:
                                                                    mappedSpecialtyId = HandleSpecialtyConflict(cls_Specialties, provider.Specialty.SpecialtyID, matchParts[0], false);
                                                                    break;
                                                            }
                                                        }
                                                        // end new dictionaries

                                                        matchingSpecialties[provider.Specialty.Specialty + provider.Specialty.SpecialtyNumber] = mappedSpecialtyId;
                                                    }
                                                    // Null here means no mapping was found or the
                                                    // conflict prompt was cancelled.
                                                    existingAttProvider.SpecialtyID = mappedSpecialtyId;
                                                }
                                            }
                                            else
                                            {
                                                existingAttProvider.SpecialtyID = null;
                                            }
                                            existingAttProvider.Notes = provider.Notes;
                                            existingAttProvider.Archive = provider.Archive;
                                            existingAttProvider.ExamTypeID = provider.ExamTypeID;

                                            // Fee schedule handling matches the prompted path; a
                                            // new copy is cached for later providers.
                                            if (string.IsNullOrEmpty(provider.FeeScheduleID))
                                            {
                                                existingAttProvider.FeeScheduleID = null;
                                            }
                                            else if (matchingFeeSchedules.ContainsKey(provider.FeeScheduleID))
                                            {
                                                existingAttProvider.FeeScheduleID = matchingFeeSchedules[provider.FeeScheduleID];
                                            }
                                            else
                                            {
                                                // New 32-hex-digit ID for the copied schedule.
                                                string newFeeScheduleId = System.Guid.NewGuid().ToString("N");
                                                cls_FeeSchedule.CopyFeeSchedule(fromOfficeID, officeID, newFeeScheduleId, provider.FeeScheduleID);
                                                existingAttProvider.FeeScheduleID = newFeeScheduleId;
                                                matchingFeeSchedules[provider.FeeScheduleID] = newFeeScheduleId;
                                            }

                                            existingAttProvider.PayorID = provider.PayorID;

                                            // Unlike the prompted path, skipOverwriteThis is left
                                            // as is here.
                                            cls_AttendingProvider.UpdateAttendingProvider(existingAttProvider);
                                            success += 1;

                                            // Send log here
                                            Business.Management.clsManagement.LogManagement(existingAttProvider, "Attending Provider");
                                        }
                                        else if (existingAttProvider == null)
                                        {
                                            // No conflict: a new record is built for the receiving
                                            // office instead of updating one.
                                            existingAttProvider = new DataAccess.Office.Attending_Provider.clsAttendingProviderData();
                                            // ProviderID is copied as given, untrimmed, and
                                            // OfficeID points at the receiving office.
                                            existingAttProvider.ProviderID = provider.ProviderID;
                                            existingAttProvider.OfficeID = officeID;
                                            existingAttProvider.FirstName = provider.FirstName;
                                            existingAttProvider.LastName = provider.LastName;

                                            if (string.IsNullOrEmpty(provider.SpecialtyID))
                                            {
                                                existingAttProvider.SpecialtyID = null;
                                            }
                                            else if (provider.Specialty != null)
                                            {
                                                if (matchingSpecialties.ContainsKey(provider.Specialty.Specialty + provider.Specialty.SpecialtyNumber))
                                                {
                                                    existingAttProvider.SpecialtyID = matchingSpecialties[provider.Specialty.Specialty + provider.Specialty.SpecialtyNumber];
                                                }
                                                else
                                                {
                                                    // rebuild the dictionaries when new office gets involved
                                                    if (newFromSpecSideMap == null)
                                                    {
                                                        // Same lazy per-office comparison map as the
                                                        // overwrite branches.
                                                        newFromSpecSideMap = cls_Specialties.CompareOfficeSpecialties(fromOfficeID, officeID);
                                                    }
                                                    string mappedSpecialtyId = null;
                                                    // new dictionaries
                                                    if (newFromSpecSideMap != null && newFromSpecSideMap.ContainsKey(provider.Specialty.SpecialtyID))
                                                    {
                                                        string match = newFromSpecSideMap[provider.Specialty.SpecialtyID];
                                                        string[] matchParts = match.Split('+');
                                                        if (string.IsNullOrEmpty(matchParts[0]) || matchParts[1] == "3")
                                                        {
                                                            // An empty receiving ID or code "3" leads to
                                                            // AddGetSpecialty for the receiving office.
                                                            mappedSpecialtyId = cls_Specialties.AddGetSpecialty(officeID, provider.Specialty.SpecialtyID);
                                                        }
                                                        else
                                                        {
                                                            switch (matchParts[1])
                                                            {
                                                                case "1":
                                                                    mappedSpecialtyId = matchParts[0];
                                                                    break;
                                                                default:
                                                                    mappedSpecialtyId = HandleSpecialtyConflict(cls_Specialties, provider.Specialty.SpecialtyID, matchParts[0], false);
                                                                    break;
                                                            }
                                                        }
                                                        // end new dictionaries

                                                        matchingSpecialties[provider.Specialty.Specialty + provider.Specialty.SpecialtyNumber] = mappedSpecialtyId;
                                                    }
                                                    // Unmatched or cancelled specialties leave the new
                                                    // provider without one.
                                                    existingAttProvider.SpecialtyID = mappedSpecialtyId;
                                                }
                                            }
                                            else
                                            {
                                                existingAttProvider.SpecialtyID = null;
                                            }
                                            existingAttProvider.Notes = provider.Notes;
                                            existingAttProvider.Archive = provider.Archive;
                                            existingAttProvider.ExamTypeID = provider.ExamTypeID;

                                            if (string.IsNullOrEmpty(provider.FeeScheduleID))
                                            {
                                                existingAttProvider.FeeScheduleID = null;
                                            }
                                            else if (matchingFeeSchedules.ContainsKey(provider.FeeScheduleID))
                                            {
                                                existingAttProvider.FeeScheduleID = matchingFeeSchedules[provider.FeeScheduleID];
                                            }
                                            else
                                            {
                                                // Copies the source schedule into the receiving
                                                // office under a fresh ID, once per source schedule
                                                // per source office.
                                                string newFeeScheduleId = System.Guid.NewGuid().ToString("N");
                                                cls_FeeSchedule.CopyFeeSchedule(fromOfficeID, officeID, newFeeScheduleId, provider.FeeScheduleID);
                                                existingAttProvider.FeeScheduleID = newFeeScheduleId;
                                                matchingFeeSchedules[provider.FeeScheduleID] = newFeeScheduleId;
                                            }

                                            existingAttProvider.PayorID = provider.PayorID;

                                            // Added rather than updated, since no record with this
                                            // ID exists in the receiving office.
                                            cls_AttendingProvider.AddAttendingProvider(existingAttProvider);
                                            success += 1;
                                            
                                            // Send log here
                                            Business.Management.clsManagement.LogManagement(existingAttProvider, "Attending Provider");
                                        }
                                    }
                                }
                                
                                // Only offices that produced at least one add or update are saved
                                // and logged.
                                if (success > 0) // Save here to avoid lock
                                {
                                    ctx_Office.SaveChanges();
                                    // Writes the accumulated management log entries for this
                                    // source office, tagged with the current user.
                                    Business.Management.clsManagement.SaveMangementLog(this.SelectedUser, "Received From", "Attending Provider", fromOfficeID);
                                }
                                // The per-office count feeds the run total before the context is
                                // disposed.
                                successCopies += success;
                            }
                        }
                        
                        // Zero copies means every provider was blank, duplicated, skipped or
                        // absent.
                        if (successCopies == 0)
                        {
                            var response = new DialogInfo.DialogInfo();
                            response.DlgTitle = "No Attending Providers Copied";
                            // Without Abort or No, the sources are reported as empty. Otherwise
                            // the message says everything left already exists in the receiving
                            // office.
                            if (!(isCancel || skipOverwriteThis))
                            {
                                // Counts the picked offices again only to choose singular or
                                // plural wording.
                                if (lstOfficeIds.Count() > 1)
                                {
                                    response.DlgReason = "The offices you attempted to copy from have no Attending Providers.";
                                }
                                else
                                {
                                    response.DlgReason = "The office you attempted to copy from has no Attending Providers.";
                                }
                            }
                            else
                            {
                                response.DlgReason = "There are no Attending Providers to copy that don't already exist in the current office.";
                            }
                            response.DlgType = DialogType.APPLICATIONERROR;
                            Dialog.frmError frm = new Dialog.frmError(response);
                            this.cls_LoadingImage.CloseWorkingImage();
                            DialogResults rslt = frm.ShowDialog(this);
                        }
                        else
                        {
                            // Reloads the form's data before showing the completion message so the
                            // copied providers are visible.
                            this.LoadData();
                            DialogInfo.DialogInfo response = new DialogInfo.DialogInfo();
                            response.DlgButtons = DialogButtons.OK;
                            response.DlgTitle = "Copying Attending Provider(s)";
                            response.DlgReason = "Copying Attending Provider(s) Completed.";
                            response.DlgMessage = "";
                            response.DlgType = DialogType.APPLICATIONERROR;
                            Dialog.frmError frm = new Dialog.frmError(response);
                            this.cls_LoadingImage.CloseWorkingImage();
                            // The dialog is modal, so onDataChange is raised only after the user
                            // dismisses it.
                            DialogResults rslt = frm.ShowDialog(this);
                            // Broadcast to any listeners that the copy is complete.
                            if (this.onDataChange != null)
                            {
                                // Listeners receive a null sender with Action "Save" and Area
                                // "Attending Provider".
                                this.onDataChange(null, new DataAccess.Office.DataChangeEventArg { Action = "Save", Area = "Attending Provider" });
                            }
                        }
                    }
                }
                else if (dr_Ok == DialogResults.Abort)
                {
                    // Abort from the picker is passed on as this form's result and closes this
                    // form.
                    DialogResult = DialogResults.Abort;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Clears pending log entries so entries from a failed office are not saved by a
                // later copy. Offices already saved keep their changes.
                Business.Management.clsManagement.ClearManagementLog();
                DialogInfo.DialogInfo dlgInfo = new DialogInfo.DialogInfo();
                dlgInfo.DlgButtons = DialogButtons.OK;
                dlgInfo.DlgTitle = "Error Copying Provider(s)";
                dlgInfo.DlgReason = "The Provider(s) did not Copy.";
                dlgInfo.DlgMessage = "Please check your read/write permissions or your network connection.";
                dlgInfo.DlgType = DialogType.Error;
                Dialog.frmError frm = new Dialog.frmError(dlgInfo);
                // The exception is attached to the error dialog for display.
                frm.e = ex;
                this.cls_LoadingImage.CloseWorkingImage();
                DialogResults rslt = frm.ShowDialog(this);
            }
            finally
            {
                // Runs on every exit path, including the Cancel return and an unhandled picker
                // result.
                this.cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Resolves a specialty whose number or name differs between offices by asking the user. It
        /// returns the receiving-office specialty ID to use, or null to leave the provider without
        /// one.
        /// </summary>
        private string HandleSpecialtyConflict(Specialties sp, string sourceSpecialtyID, string receivingOfficeSpecialtyID, bool isSend)
        {
            // Loads both specialties together; a null result ends the resolution with no
            // specialty.
            var comparables = sp.GetComparableSpecialties(sourceSpecialtyID, receivingOfficeSpecialtyID);
            if (comparables == null)
            {
                return null;
            }
            // Without the source specialty there is nothing to compare, so null is returned.
            var existingSourceSpecialty = comparables.Where(s => s.SpecialtyID == sourceSpecialtyID).FirstOrDefault();
            if (existingSourceSpecialty == null)
            {
                return null;
            }

            var existingOfficeSpecialty = comparables.Where(s => s.SpecialtyID == receivingOfficeSpecialtyID).FirstOrDefault();

            DialogInfo.DialogInfo dlgInfo = new DialogInfo.DialogInfo();
            dlgInfo.DlgButtons = DialogButtons.YesNoCancel;
            dlgInfo.DlgTitle = "Copy Specialty";
            // The prompt shows both number-and-name pairs so the user can compare them.
            dlgInfo.DlgReason = "Specialty Number " + existingSourceSpecialty.SpecialtyNumber + " - " + existingSourceSpecialty.Specialty +
                "\nAlready Exists as \nSpecialty Number " + existingOfficeSpecialty.SpecialtyNumber + " - " + existingOfficeSpecialty.Specialty;
            // isSend only changes the wording between sent and received; the copy handler always
            // passes false.
            dlgInfo.DlgMessage = "Would you like to overwrite the existing Specialty?" + "\nCanceling will remove this specialty from any " + (isSend ? "sent" : "received") + " providers.";
            dlgInfo.DlgType = DialogType.APPLICATIONERROR;

            Dialog.frmError frm = new Dialog.frmError(dlgInfo);
            // The working image is closed for the prompt and not reopened here; callers that need
            // it reshow it.
            this.cls_LoadingImage.CloseWorkingImage();
            switch (frm.ShowDialog(this))
            {
                case DialogResults.Yes:
                    // Yes overwrites the receiving specialty's number and name with the source
                    // values and saves it, keeping the receiving ID.
                    existingOfficeSpecialty.SpecialtyNumber = existingSourceSpecialty.SpecialtyNumber;
                    existingOfficeSpecialty.Specialty = existingSourceSpecialty.Specialty;
                    sp.SaveSpecialty(existingOfficeSpecialty);
                    return existingOfficeSpecialty.SpecialtyID;
                case DialogResults.No:
                    // No keeps the receiving specialty unchanged and maps the provider to it.
                    return existingOfficeSpecialty.SpecialtyID;
                case DialogResults.Cancel:
                // Cancel or any other result returns null, which the caller caches and stores as
                // no specialty.
                default:
                    return null;
            }
        }
        /*************************** AttendingProvider Tab Properties End ********************************/

    }
}
