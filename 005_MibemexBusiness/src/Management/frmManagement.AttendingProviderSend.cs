/*
 * Copies attending providers from the selected office into one or more target offices when the
 * send button is clicked. The handler asks for the target offices, then asks whether to send only
 * the grid's selected rows or every provider of the current office, and loads those source rows
 * once through an entity context. For each target office it maps each provider's specialty and fee
 * schedule onto that office, then either updates the provider with the same ID there or adds a new
 * one. The overwrite answers, the Retry and Abort flags and the running send count carry across
 * target offices. The specialty and fee schedule mappings are rebuilt for each office, and saving
 * and logging happen per office only when that office received at least one provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.FeeSchedules;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        #region ATTENDING PROVIDER

        #region EVENTS

        #region SEND

        /// <summary>
        /// Runs the whole send on the UI thread. Every dialog is modal and owned by this form, so
        /// the working image is closed before each prompt and shown again after it. The
        /// try/catch/finally makes sure the working image is closed and the pending management log
        /// is cleared on any exception.
        /// </summary>
        private void bttnSendAttendingProvider_Click(object sender, EventArgs ev)
        {
            try
            {
                // The picker starts from the current office. Its remaining constructor arguments
                // are passed through unchanged. Its OfficeIDs list drives the outer loop below.
                frmOfficePicker frmPdS = new frmOfficePicker(this, this.SelectedOffice, null, false, true);
                // Unlock is attached only while the picker is open. Removing it right after
                // ShowDialog keeps later picker instances from piling up handlers on this form.
                frmPdS.onUnlock += new EventHandler(Unlock);
                DialogResult resultPdS = frmPdS.ShowDialog(this);
                // A new delegate built from the same target and method compares equal to the one
                // added, so this removes the handler subscribed above.
                frmPdS.onUnlock -= new EventHandler(Unlock);
                if (resultPdS == System.Windows.Forms.DialogResult.OK)
                {
                    // An OK result with a null office list does nothing. No prompt is shown and no
                    // summary appears.
                    if (frmPdS.OfficeIDs != null)
                    {
                        clsOffice officeData = new clsOffice();
                        // The current office ID is copied into a local before the query so the
                        // LINQ-to-Entities filter can use it as a plain value.
                        string strCurrentOfficeID = this.SelectedOffice.OfficeID;

                        // Yes sends only the grid's selected rows, No sends every provider of the
                        // current office, and Cancel skips the whole send without opening the
                        // entity context.
                        DialogInfo diRorDY = new DialogInfo();
                        diRorDY.DlgButtons = DialogButtons.YesNoCancel;
                        diRorDY.DlgTitle = "Send Provider(s)";
                        diRorDY.DlgReason = "Send Provider(s)";
                        diRorDY.DlgMessage = "Would you like to send only the selected Providers?";
                        diRorDY.DlgType = DialogType.Warning;
                        frmError frmRorDY = new frmError(diRorDY);
                        System.Windows.Forms.DialogResult resultRorDY = frmRorDY.ShowDialog(this);

                        // These three values are declared outside the per-office loop. A Retry or
                        // Abort chosen while sending to one office therefore still applies in
                        // later offices, and intSendCount totals the providers sent across all of
                        // them.
                        bool blnRetryAll = false;
                        bool blnAbortAll = false;
                        int intSendCount = 0;
                        if (resultRorDY != System.Windows.Forms.DialogResult.Cancel)
                        {
                            // The using block disposes the context on normal exit, on the early
                            // return after Cancel, and on an exception.
                            using (OfficeServer.efOffice officeX = officeData.GetEntity(false))
                            {
                                // The working image goes up before the source query and per-office
                                // lookups, which may take a while.
                                cls_LoadingImage.ShowWorkingImage(false);

                                IEnumerable<OfficeServer.ProvidersAttending> Providers = null;
                                IEnumerable<String> qrySelectedProviders = null;
                                if (resultRorDY == System.Windows.Forms.DialogResult.Yes)
                                {

                                    // This is a deferred query over the grid's SelectedRows. It
                                    // reads the "Provider ID" cell again each time it is
                                    // enumerated, both in the filter below and in each per-office
                                    // matching call. The selection must therefore not change
                                    // during the send.
                                    qrySelectedProviders = from DataGridViewRow dgrAP in grdAttendingProvider.SelectedRows
                                                           select (String)dgrAP.Cells["Provider ID"].Value;
                                    // The source query is filtered both by selected ID and by the
                                    // current office, so a selected ID that belongs to another
                                    // office is dropped. ToList runs the query once, so every
                                    // target office iterates over the same materialized rows.
                                    Providers = (from tblProv in officeX.ProvidersAttending
                                                 where qrySelectedProviders.Contains(tblProv.ProviderID) && tblProv.OfficeID == strCurrentOfficeID
                                                 select tblProv).ToList();
                                }
                                else
                                {
                                    // When the user answered No, every provider of the current
                                    // office is sent.
                                    Providers = (from tblProv in officeX.ProvidersAttending
                                                 where tblProv.OfficeID == strCurrentOfficeID
                                                 select tblProv).ToList();
                                }

                                // Overwrite answers are keyed by provider ID and shared by all
                                // target offices. For example, if provider P exists in offices O1
                                // and O2, the user is asked about P only in O1, and that answer is
                                // reused for P in O2.
                                Dictionary<string, DialogResult> dicUserResponses = new Dictionary<string, DialogResult>();
                                // Each pass handles one target office, strValue, with its own
                                // lookups, seen set and send count.
                                foreach (string strValue in frmPdS.OfficeIDs)
                                {
                                    // The full specialty comparison between the current and target
                                    // office is fetched only when the first unmatched specialty
                                    // appears. It is then cached for the rest of this office.
                                    Dictionary<string, string> dicSpec = null;
                                    Specialties specServer = new Specialties();
                                    FeeSchedules feeTypeMine = new FeeSchedules();
                                    Dictionary<string, string> dicSpecMatch = null;
                                    Dictionary<string, string> dicIDMatch = null;

                                    // A null selection is passed when all providers are being
                                    // sent. Otherwise the matching is limited to the selected
                                    // provider IDs.
                                    if (qrySelectedProviders != null)
                                    {
                                        // dicSpecMatch is keyed by the specialty text concatenated
                                        // with its number and gives the target office's specialty
                                        // ID. dicIDMatch maps a source fee schedule ID to the
                                        // target's ID. Both dictionaries gain entries as
                                        // specialties and schedules are created below.
                                        dicSpecMatch = specServer.GetMatchingSpecialties(strValue, strCurrentOfficeID, "ProvidersAttending", qrySelectedProviders);
                                        dicIDMatch = feeTypeMine.GetMatchingFeeSchedules(strValue, strCurrentOfficeID, "ProvidersAttending", qrySelectedProviders);
                                    }
                                    else
                                    {
                                        dicSpecMatch = specServer.GetMatchingSpecialties(strValue, strCurrentOfficeID, "ProvidersAttending", null);
                                        dicIDMatch = feeTypeMine.GetMatchingFeeSchedules(strValue, strCurrentOfficeID, "ProvidersAttending", null);
                                    }

                                    // Get existing Attending Provider data
                                    AttendingProvider apDataObj = new AttendingProvider();
                                    // This set is rebuilt per office. It holds IDs already written
                                    // to this office, so a provider ID that appears twice in the
                                    // source list is written only once. This matters because
                                    // dbProviders is not refreshed after adds.
                                    HashSet<string> seenProviderIDs = new HashSet<string>();
                                    // This counts providers updated or added in this office only.
                                    // It decides whether this office is saved and logged, and it
                                    // is added into intSendCount afterwards.
                                    int intSendCnt = 0;

                                    // This loads the providers that already exist in the target
                                    // office, once per office. If the result is null, the ?. below
                                    // yields null for every provider, so each one takes the add
                                    // branch.
                                    IEnumerable<clsAttendingProviderData> dbProviders = apDataObj.GetAttendingProviders(strValue);

                                    foreach (OfficeServer.ProvidersAttending Provider in Providers)
                                    {
                                        string pID = Provider.ProviderID;

                                        // A match on ProviderID alone decides whether this is an
                                        // overwrite, meaning an update, or a new add in the target
                                        // office.
                                        clsAttendingProviderData apData = dbProviders?.FirstOrDefault(p => p.ProviderID == pID);
                                        bool alreadyResponded = dicUserResponses.ContainsKey(pID);

                                        // The prompted path is taken when the provider exists in
                                        // the target, has not been written yet in this office, and
                                        // either no Retry or Abort flag is set or an answer for
                                        // this ID is already stored. Once a flag is set, only
                                        // providers with stored answers come here. The rest fall
                                        // to the branches below.
                                        if (apData != null && (!(blnRetryAll || blnAbortAll) || alreadyResponded) &&
                                            !seenProviderIDs.Contains(pID)) // If the Provider exists in the other office
                                        {
                                            if (alreadyResponded)
                                            {
                                                // This reuses the stored answer and overwrites the
                                                // shared resultRorDY. The value of resultRorDY is
                                                // only meaningful right after this if/else.
                                                resultRorDY = dicUserResponses[pID];
                                            }
                                            else
                                            {
                                                DialogInfo diRorDYA = new DialogInfo();
                                                diRorDYA.DlgButtons = DialogButtons.YesNoRetryAbort;
                                                diRorDYA.DlgTitle = "Send Attending Provider(s)";
                                                diRorDYA.DlgReason = "Attending Provider [" + pID + "] Exists";
                                                diRorDYA.DlgMessage = "Would you like to overwrite the existing Attending Provider?";
                                                diRorDYA.DlgType = DialogType.Warning;
                                                frmError frmRorDYA = new frmError(diRorDYA);
                                                // The working image is closed so it does not sit
                                                // over the modal prompt.
                                                cls_LoadingImage.CloseWorkingImage();
                                                resultRorDY = frmRorDYA.ShowDialog(this);
                                                // The answer is stored before it is acted on, so
                                                // later offices apply the same choice to this
                                                // provider ID, including No and Abort.
                                                dicUserResponses[pID] = resultRorDY;
                                            }

                                            // Yes overwrites this provider only. Retry overwrites
                                            // it and also sets the flag that overwrites later
                                            // existing providers without asking.
                                            if ((resultRorDY == System.Windows.Forms.DialogResult.Yes ||
                                                 resultRorDY == System.Windows.Forms.DialogResult.Retry))
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);
                                                if (resultRorDY == System.Windows.Forms.DialogResult.Retry)
                                                {
                                                    // With this flag set, later existing providers that
                                                    // have no stored answer take the second branch and
                                                    // are overwritten silently.
                                                    blnRetryAll = true;
                                                }

                                                apData.FirstName = Provider.FirstName;
                                                apData.LastName = Provider.LastName;
                                                // A source provider with no specialty clears the
                                                // target's specialty rather than keeping the old
                                                // one.
                                                if (string.IsNullOrEmpty(Provider.SpecialtyID))
                                                {
                                                    apData.SpecialtyID = null;
                                                }
                                                else if (Provider.Specialties != null)
                                                {
                                                    // The key is the concatenation of the specialty text
                                                    // and its number. For example, text "Ortho" with
                                                    // number "2" looks up "Ortho2".
                                                    if (dicSpecMatch.ContainsKey(Provider.Specialties.Specialty + Provider.Specialties.SpecialtyNumber))
                                                    {
                                                        apData.SpecialtyID = dicSpecMatch[Provider.Specialties.Specialty + Provider.Specialties.SpecialtyNumber];
                                                    }
                                                    else
                                                    {
                                                        clsSpecialtiesData ourSpec = new clsSpecialtiesData();
                                                        // The comparison is fetched at most once per target
                                                        // office and shared by all three branches below.
                                                        if (dicSpec == null)
                                                        {
                                                            dicSpec = specServer.CompareOfficeSpecialties(strCurrentOfficeID, strValue);
                                                        }
                                                        
                                                        // If the comparison has no entry for this source
                                                        // SpecialtyID, strNewMine stays null, so the target
                                                        // provider ends up with no specialty.
                                                        string strNewMine = null;
                                                        if (dicSpec != null && dicSpec.ContainsKey(Provider.Specialties.SpecialtyID)) // Adding that specialty
                                                        {
                                                            // Each comparison value has the form
                                                            // "targetID+status". For example, "ABC+1" splits
                                                            // into "ABC" and "1", which selects the existing
                                                            // target ID "ABC". A value starting with "+" has an
                                                            // empty ID and leads to adding the specialty.
                                                            string[] strSpecRes = dicSpec[Provider.Specialties.SpecialtyID].Split('+');
                                                            if (string.IsNullOrEmpty(strSpecRes[0]) || strSpecRes[1] == "3") // If theirs doesn't exist in mine, or mine is inactive
                                                            {
                                                                strNewMine = specServer.AddGetSpecialty(strValue, Provider.Specialties.SpecialtyID);
                                                            }
                                                            else if (strSpecRes[1] == "1") // If mine exists
                                                            {
                                                                strNewMine = strSpecRes[0];
                                                            }
                                                            else // Conflict
                                                            {
                                                                // Any status other than the two handled above goes
                                                                // to the conflict handler. The true argument is
                                                                // passed through unchanged, and the returned ID is
                                                                // used.
                                                                strNewMine = HandleSpecialtyConflict(specServer, Provider.Specialties.SpecialtyID, strSpecRes[0], true);
                                                            }
                                                            
                                                            // The result is cached under the same
                                                            // text-plus-number key, so later providers with this
                                                            // specialty in the same office skip the comparison,
                                                            // and no second add or conflict prompt occurs.
                                                            dicSpecMatch[Provider.Specialties.Specialty + Provider.Specialties.SpecialtyNumber] = strNewMine;
                                                        }
                                                        apData.SpecialtyID = strNewMine;
                                                    }
                                                }
                                                else
                                                {
                                                    // A provider whose SpecialtyID is set but whose
                                                    // Specialties navigation is null also gets no
                                                    // specialty in the target.
                                                    apData.SpecialtyID = null;
                                                }

                                                apData.Notes = Provider.Notes;
                                                apData.Archive = Provider.Archive;
                                                // A missing exam type is stored as -1 instead of
                                                // null.
                                                apData.ExamTypeID = (Provider.ExamTypeID.HasValue) ? Provider.ExamTypeID.Value : -1;

                                                // The fee schedule resolves in three ways: empty
                                                // clears it, a known mapping reuses the target's ID,
                                                // and anything else copies the source schedule into
                                                // the target under a new ID.
                                                if (string.IsNullOrEmpty(Provider.FeeScheduleID))
                                                {
                                                    apData.FeeScheduleID = null;
                                                }
                                                else if (dicIDMatch.ContainsKey(Provider.FeeScheduleID))
                                                {
                                                    apData.FeeScheduleID = dicIDMatch[Provider.FeeScheduleID];
                                                }
                                                else
                                                {
                                                    // The new ID is a GUID in "N" format, which is 32
                                                    // hex digits without hyphens.
                                                    string strID = Guid.NewGuid().ToString("N");
                                                    feeTypeMine.CopyFeeSchedule(strCurrentOfficeID, strValue, strID, Provider.FeeScheduleID);
                                                    apData.FeeScheduleID = strID;
                                                    // The copy is recorded so providers sharing this
                                                    // source schedule reuse it. For example, two
                                                    // providers both on schedule F1 produce one copy
                                                    // with ID X, and the second provider gets X
                                                    // directly.
                                                    dicIDMatch[Provider.FeeScheduleID] = strID;
                                                }

                                                // PayorID is copied as-is and is not mapped to the
                                                // target office.
                                                apData.PayorID = Provider.PayorID;

                                                apDataObj.UpdateAttendingProvider(apData);
                                                intSendCnt++;
                                                // Only written providers are marked as seen. A
                                                // provider answered No can still be asked again, or
                                                // can reuse its stored No, if its ID occurs again in
                                                // the list.
                                                seenProviderIDs.Add(pID);
                                                // Each written provider is logged here. The log is
                                                // saved only after the office loop finishes, or it
                                                // is cleared on Cancel or an error.
                                                clsManagement.LogManagement(apData, "Attending Provider");
                                            }
                                            else if (resultRorDY == System.Windows.Forms.DialogResult.Abort)
                                            {
                                                // Abort skips this provider and sets a flag that
                                                // skips later existing providers with no stored
                                                // answer. Providers missing from the target are
                                                // still added.
                                                cls_LoadingImage.ShowWorkingImage(false);
                                                blnAbortAll = true;
                                            }
                                            else if (resultRorDY == System.Windows.Forms.DialogResult.Cancel)
                                            {
                                                // Cancel leaves the handler at once. Earlier target
                                                // offices have already been saved and logged. This
                                                // office is not saved, the log is cleared, the grid
                                                // is not reloaded, and no summary is shown.
                                                cls_LoadingImage.CloseWorkingImage();
                                                clsManagement.ClearManagementLog();
                                                return;
                                            }
                                            else if (resultRorDY == System.Windows.Forms.DialogResult.No)
                                            {
                                                // No skips only this provider. The working image is
                                                // shown again for the rest of the loop.
                                                cls_LoadingImage.ShowWorkingImage(false);
                                            }
                                        }
                                        else if (apData != null && blnRetryAll != false && !seenProviderIDs.Contains(pID))
                                        {
                                            // Silent overwrite applies once Retry is set and no
                                            // answer is stored for this provider. The mapping here
                                            // is the same as in the prompted path and in the add
                                            // path, so any change to the field mapping must be
                                            // made in all three places.
                                            apData.FirstName = Provider.FirstName;
                                            apData.LastName = Provider.LastName;
                                            if (string.IsNullOrEmpty(Provider.SpecialtyID))
                                            {
                                                apData.SpecialtyID = null;
                                            }
                                            else if (Provider.Specialties != null)
                                            {
                                                if (dicSpecMatch.ContainsKey(Provider.Specialties.Specialty + Provider.Specialties.SpecialtyNumber))
                                                {
                                                    apData.SpecialtyID = dicSpecMatch[Provider.Specialties.Specialty + Provider.Specialties.SpecialtyNumber];
                                                }
                                                else
                                                {
                                                    clsSpecialtiesData ourSpec = new clsSpecialtiesData();
                                                    if (dicSpec == null)
                                                    {
                                                        dicSpec = specServer.CompareOfficeSpecialties(strCurrentOfficeID, strValue);
                                                    }

                                                    string strNewMine = null;
                                                    if (dicSpec != null && dicSpec.ContainsKey(Provider.Specialties.SpecialtyID)) // Adding that specialty
                                                    {
                                                        string[] strSpecRes = dicSpec[Provider.Specialties.SpecialtyID].Split('+');
                                                        if (string.IsNullOrEmpty(strSpecRes[0]) || strSpecRes[1] == "3") // If theirs doesn't exist in mine, or mine is inactive
                                                        {
                                                            strNewMine = specServer.AddGetSpecialty(strValue, Provider.Specialties.SpecialtyID);
                                                        }
                                                        else if (strSpecRes[1] == "1") // If mine exists
                                                        {
                                                            strNewMine = strSpecRes[0];
                                                        }
                                                        else // Conflict
                                                        {
                                                            strNewMine = HandleSpecialtyConflict(specServer, Provider.Specialties.SpecialtyID, strSpecRes[0], true);
                                                        }

                                                        dicSpecMatch[Provider.Specialties.Specialty + Provider.Specialties.SpecialtyNumber] = strNewMine;
                                                    }
                                                    apData.SpecialtyID = strNewMine;
                                                }
                                            }
                                            else
                                            {
                                                apData.SpecialtyID = null;
                                            }

                                            apData.Notes = Provider.Notes;
                                            apData.Archive = Provider.Archive;
                                            apData.ExamTypeID = (Provider.ExamTypeID.HasValue) ? Provider.ExamTypeID.Value : -1;

                                            if (string.IsNullOrEmpty(Provider.FeeScheduleID))
                                            {
                                                apData.FeeScheduleID = null;
                                            }
                                            else if (dicIDMatch.ContainsKey(Provider.FeeScheduleID))
                                            {
                                                apData.FeeScheduleID = dicIDMatch[Provider.FeeScheduleID];
                                            }
                                            else
                                            {
                                                string strID = Guid.NewGuid().ToString("N");
                                                feeTypeMine.CopyFeeSchedule(strCurrentOfficeID, strValue, strID, Provider.FeeScheduleID);
                                                apData.FeeScheduleID = strID;
                                                dicIDMatch[Provider.FeeScheduleID] = strID;
                                            }

                                            apData.PayorID = Provider.PayorID;

                                            apDataObj.UpdateAttendingProvider(apData);
                                            intSendCnt++;
                                            seenProviderIDs.Add(pID);
                                            clsManagement.LogManagement(apData, "Attending Provider");
                                        }
                                        else if (apData == null && !seenProviderIDs.Contains(pID))
                                        {
                                            // This provider ID does not exist in the target
                                            // office, so a new record is built with the same
                                            // ProviderID and the target OfficeID. Adds happen even
                                            // after Abort and never prompt.
                                            apData = new clsAttendingProviderData();
                                            apData.ProviderID = pID;
                                            apData.OfficeID = strValue;

                                            apData.FirstName = Provider.FirstName;
                                            apData.LastName = Provider.LastName;
                                            if (string.IsNullOrEmpty(Provider.SpecialtyID))
                                            {
                                                apData.SpecialtyID = null;
                                            }
                                            else if (Provider.Specialties != null)
                                            {
                                                if (dicSpecMatch.ContainsKey(Provider.Specialties.Specialty + Provider.Specialties.SpecialtyNumber))
                                                {
                                                    apData.SpecialtyID = dicSpecMatch[Provider.Specialties.Specialty + Provider.Specialties.SpecialtyNumber];
                                                }
                                                else
                                                {
                                                    clsSpecialtiesData ourSpec = new clsSpecialtiesData();
                                                    if (dicSpec == null)
                                                    {
                                                        dicSpec = specServer.CompareOfficeSpecialties(strCurrentOfficeID, strValue);
                                                    }

                                                    string strNewMine = null;
                                                    if (dicSpec != null && dicSpec.ContainsKey(Provider.Specialties.SpecialtyID)) // Adding that specialty
                                                    {
                                                        string[] strSpecRes = dicSpec[Provider.Specialties.SpecialtyID].Split('+');
                                                        if (string.IsNullOrEmpty(strSpecRes[0]) || strSpecRes[1] == "3") // If theirs doesn't exist in mine, or mine is inactive
                                                        {
                                                            strNewMine = specServer.AddGetSpecialty(strValue, Provider.Specialties.SpecialtyID);
                                                        }
                                                        else if (strSpecRes[1] == "1") // If mine exists
                                                        {
                                                            strNewMine = strSpecRes[0];
                                                        }
                                                        else // Conflict
                                                        {
                                                            strNewMine = HandleSpecialtyConflict(specServer, Provider.Specialties.SpecialtyID, strSpecRes[0], true);
                                                        }

                                                        dicSpecMatch[Provider.Specialties.Specialty + Provider.Specialties.SpecialtyNumber] = strNewMine;
                                                    }
                                                    apData.SpecialtyID = strNewMine;
                                                }
                                            }
                                            else
                                            {
                                                apData.SpecialtyID = null;
                                            }

                                            apData.Notes = Provider.Notes;
                                            apData.Archive = Provider.Archive;
                                            apData.ExamTypeID = (Provider.ExamTypeID.HasValue) ? Provider.ExamTypeID.Value : -1;

                                            if (string.IsNullOrEmpty(Provider.FeeScheduleID))
                                            {
                                                apData.FeeScheduleID = null;
                                            }
                                            else if (dicIDMatch.ContainsKey(Provider.FeeScheduleID))
                                            {
                                                apData.FeeScheduleID = dicIDMatch[Provider.FeeScheduleID];
                                            }
                                            else
                                            {
                                                string strID = Guid.NewGuid().ToString("N");
                                                feeTypeMine.CopyFeeSchedule(strCurrentOfficeID, strValue, strID, Provider.FeeScheduleID);
                                                apData.FeeScheduleID = strID;
                                                dicIDMatch[Provider.FeeScheduleID] = strID;
                                            }

                                            apData.PayorID = Provider.PayorID;

                                            // New providers go through AddAttendingProvider.
                                            // Existing ones above go through
                                            // UpdateAttendingProvider.
                                            apDataObj.AddAttendingProvider(apData);
                                            intSendCnt++;
                                            seenProviderIDs.Add(pID);
                                            clsManagement.LogManagement(apData, "Attending Provider");
                                        }
                                    }

                                    // An office where nothing was written is neither saved nor
                                    // logged.
                                    if (intSendCnt > 0)
                                    {
                                        // SaveChanges runs on the source entity context once per
                                        // office, after all of that office's providers have been
                                        // handled.
                                        officeX.SaveChanges();
                                        // The log is saved with the current user and the target
                                        // office ID, once per office that received providers.
                                        clsManagement.SaveMangementLog(this.SelectedUser, "Sent To", "Attending Provider", strValue);
                                    }
                                    intSendCount = intSendCount + intSendCnt;
                                }
                            }

                            // The grid is reloaded after every target office has been processed
                            // and before the summary is shown.
                            LoadData();

                            // A zero total means nothing was added or overwritten in any office.
                            // This covers both "all existed" and "all declined or skipped".
                            if (intSendCount == 0)
                            {
                                DialogInfo diROK = new DialogInfo();
                                diROK.DlgTitle = "No Attending Providers Sent";
                                // The office count only picks singular or plural wording in the
                                // message.
                                if (frmPdS.OfficeIDs.Count() > 1)
                                {
                                    diROK.DlgReason = "There are no Attending Providers to send that don't already exist in the target offices.";
                                }
                                else
                                {
                                    diROK.DlgReason = "There are no Attending Providers to send that don't already exist in the target office.";
                                }
                                diROK.DlgType = DialogType.Warning;
                                frmError frmROK = new frmError(diROK);
                                cls_LoadingImage.CloseWorkingImage();
                                // The result is assigned but not read afterwards.
                                resultRorDY = frmROK.ShowDialog(this);
                            }
                            else
                            {
                                DialogInfo diROK = new DialogInfo();
                                diROK.DlgButtons = DialogButtons.OK;
                                diROK.DlgTitle = "Sending Attending Provider(s)";
                                diROK.DlgReason = "Sending Attending Provider(s) Completed.";
                                diROK.DlgMessage = "";
                                diROK.DlgType = DialogType.Warning;
                                frmError frmROK = new frmError(diROK);
                                cls_LoadingImage.CloseWorkingImage();
                                // The completion dialog has only an OK button, and its result is
                                // not used.
                                resultRorDY = frmROK.ShowDialog(this);
                            }
                        }
                    }
                }
                else if (resultPdS == System.Windows.Forms.DialogResult.Abort)
                {
                    // Abort from the office picker closes this whole form with an Abort result
                    // instead of only cancelling the send.
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                    this.Close();
                }
            }
            catch (Exception e)
            {
                // Entries logged for the office in progress are cleared instead of saved. Offices
                // saved before the exception stay saved.
                clsManagement.ClearManagementLog();

                frmError frm = new frmError(new DialogInfo() { DlgButtons = DialogButtons.OK, DlgTitle = "Error Sending Attending Provider(s)", DlgReason = "The Attending Provider(s) did not Send.", DlgMessage = "Please check your read/write permissions or your network connection.", DlgType = DialogType.Error });
                // The exception is attached to the error dialog so the dialog can show its
                // details.
                frm.e = e;
                cls_LoadingImage.CloseWorkingImage();
                frm.ShowDialog(this);
            }
            finally
            {
                // The working image is closed on every exit path, including the early return after
                // Cancel.
                cls_LoadingImage.CloseWorkingImage();
            }
        }
        #endregion

        #endregion


        #region CONTROLS



        #endregion

        #endregion

        #region SPECIALITIES

        #region CONTROLS



        #endregion

        #endregion

        #region "PROPERTIES"
        #endregion

        #region "MEMBERS"
        #endregion
    }
}
