/*
 * Adds, edits and deletes the directory principals and directory users behind the administration
 * form. Picking a row in the principal or user list box loads that item into its edit controls and
 * clears the other list's selection. All handlers share SelectedPrincipal, SelectedADUser and the
 * lookup dictionaries keyed by SID string or user id. Every change follows one order: stage an
 * audit entry, call the data-access client, write the log, reload the lookups, then reselect the
 * item if it still exists. Failures are caught and shown in an frmError dialog instead of being
 * rethrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security.Principal;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.User_Security;
using Tulpep.ActiveDirectoryObjectPicker;
using Mibemex.UIControls;

namespace Mibemex.Security.Administration
{
    public partial class frmAdmin : Form, iLockable
    {
        /// <summary>
        /// Opens the directory object picker, adds each chosen object not yet in ADPrincipalLookup,
        /// and reports the ones that were already there. Objects are matched by SID string, so an
        /// account picked under another name still counts as existing.
        /// </summary>
        private void bttnAddPrincipal_Click(object sender, EventArgs e)
        {
            // The picker starts in the joined domain only when both flags are true; otherwise it
            // starts on the local computer.
            bool onDomain = clsADUserAccess.IsDomainConnected && clsADUserAccess.OnDomain;
            using (var dlg = new DirectoryObjectPickerDialog())
            {
                dlg.AllowedObjectTypes = ObjectTypes.Users | ObjectTypes.Groups | ObjectTypes.BuiltInGroups | ObjectTypes.WellKnownPrincipals;
                dlg.AllowedLocations = Locations.All;
                dlg.DefaultLocations = onDomain ? Locations.JoinedDomain : Locations.LocalComputer;
                dlg.MultiSelect = true;
                dlg.ShowAdvancedView = true;

                dlg.AttributesToFetch = FetchAttributes;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    bool addedNewPrincipal = false;
                    bool addedNewUser = false;
                    // Maps each picked name to the principal already stored, so the message can
                    // show when it is stored under a different display name.
                    var existings = new Dictionary<string, ADPrincipalData>();

                    var principals = new List<ADPrincipalData>();
                    var users = new List<ADUser>();

                    foreach (DirectoryObject result in dlg.SelectedObjects)
                    {
                        // att walks FetchedAttributes in step with FetchAttributes, pairing each
                        // value with the attribute name at the same position.
                        int att = 0;
                        var att_vals = new Dictionary<string, object>();
                        foreach (var attr in FetchAttributes)
                        {
                            att_vals[attr] = result.FetchedAttributes[att];
                            att++;
                        }

                        // Reading "ObjectSID" and "Name" from att_vals requires both names to be
                        // in FetchAttributes, or the dictionary throws KeyNotFoundException. An
                        // object whose SID comes back null is neither added nor reported.
                        var objSid = att_vals["ObjectSID"];
                        if (objSid != null)
                        {
                            // The SID is parsed from its binary form at offset 0. Its Value string
                            // is the key that ADPrincipalLookup and ADUserLookup are searched by.
                            var sid = new SecurityIdentifier((byte[])objSid, 0);
                            string strSid = sid.Value;

                            if (ADPrincipalLookup.TryGetValue(strSid, out ADPrincipalData principal))
                            {
                                // An existing principal is recorded and skipped. If the same name
                                // is picked twice, the dictionary keeps one entry.
                                existings[result.Name] = principal;
                                continue;
                            }
                            addedNewPrincipal = true;
                            // Only schema class "user", in any letter case, becomes a user. Every
                            // other class, including well-known principals, is stored as a group.
                            bool isUser = result.SchemaClassName?.ToLower() == "user";
                            // Re-serialising the SID gives an array of exactly BinaryLength bytes,
                            // whatever the length of the array the picker returned.
                            var objsidByte = new byte[sid.BinaryLength];
                            sid.GetBinaryForm(objsidByte, 0);

                            // Falls back to the picker's object name when the fetched Name
                            // attribute is null or empty.
                            var displayName = att_vals["Name"]?.ToString();
                            if (string.IsNullOrEmpty(displayName))
                                displayName = result.Name;

                            var adPrincipalData = new ADPrincipalData
                            {
                                ObjectSID = objsidByte,
                                DisplayName = displayName,
                                IsGroup = !isUser
                            };

                            principals.Add(adPrincipalData);
                            // A user principal also gets an ADUser record, but only when
                            // ADUserLookup has no entry for its SID, so an existing user record is
                            // not added twice.
                            if (isUser && !ADUserLookup.ContainsKey(strSid))
                            {
                                users.Add(new ADUser(adPrincipalData));
                                addedNewUser = true;
                            }
                        }
                    }

                    var clientAccess = new clsADPrincipalAccess();
                    try
                    {
                        // Remember the first added principal.
                        var SelectedPrincipal = principals.FirstOrDefault();
                        // Add users and principals.
                        clientAccess.AddPrincipals(principals, users);
                        // Log principals.
                        foreach (var item in principals)
                        {
                            // LogPrincipal stages the entry for one principal and SavePrincipalLog
                            // writes it, so the two calls stay paired inside the loop.
                            LogPrincipal(item);
                            SavePrincipalLog(LogAction.Created);
                        }

                        // Only reset the lookup information if information has changed.
                        if (addedNewUser)
                            LoadADData();
                        else if (addedNewPrincipal)
                            LoadADPrincipals();

                        // Select the first added principal.
                        if (SelectedPrincipal != null && ADPrincipalLookup.TryGetValue(SelectedPrincipal.strSID, out var curent_principal))
                        {
                            // The local variable has the same name as the form's field, so this.
                            // is needed to set the field. Setting SelectedItem can also raise
                            // lbxPrincipals_SelectedIndexChanged, which loads the principal into
                            // the editor.
                            this.SelectedPrincipal = curent_principal;
                            lbxPrincipals.SelectedItem = curent_principal;
                        }

                        // Reported only after the save, so new principals are stored even when
                        // some of the picks already existed.
                        if (existings.Count != 0)
                        {
                            var info = new DialogInfo();
                            info.DlgButtons = DialogButtons.OK;
                            info.DlgType = DialogType.Information;
                            if (existings.Count > 1)
                            {
                                info.DlgTitle = "Principals already exist";
                                info.DlgReason = "Multiple principals already exist and were not added:";
                                string message = "";
                                foreach (var item in existings)
                                {
                                    // Shows the stored display name only when it differs from the
                                    // picked name. For example, picking "Sales" stored as "Sales
                                    // Team" gives the line "Sales as Sales Team". The Trim below
                                    // drops the last newline.
                                    if (item.Key != item.Value.DisplayName)
                                        message = $"{message}{item.Key} as {item.Value.DisplayName}\n";
                                    else
                                        message = $"{message}{item.Key}\n";
                                }
                                info.DlgMessage = message.Trim();
                            }
                            else
                            {
                                info.DlgTitle = "Principal already exists.";
                                var existing = existings.First();

                                if (existing.Key != existing.Value.DisplayName)
                                {
                                    info.DlgReason = $"Principal \"{existing.Key}\" was not added.";
                                    info.DlgMessage = $"This principal already exists as \"{existing.Value.DisplayName}\".";
                                }
                                else
                                {
                                    info.DlgReason = $"Principal \"{existing.Key}\" was not added.";
                                }
                            }
                            frmError error = new frmError(info);
                            error.ShowDialog();
                        }
                    }
                    catch (Exception ex)
                    {
                        // On any failure both fields are reset to null before the error dialog is
                        // shown.
                        affectedIDs = null;
                        primaryIDs = null;
                        var dialogInfo = new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgType = DialogType.Error,
                            DlgTitle = "Error Adding Principals",
                            DlgReason = "The principals were not added.",
                            DlgMessage = ex.Message
                        };
                        frmError error = new frmError(dialogInfo);
                        error.e = ex;
                        error.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the selected principal after an OK answer. The audit entry is staged before the
        /// delete call and written after it.
        /// </summary>
        private void bttnDeletePrincipal_Click(object sender, EventArgs e)
        {
            // Falls back to the list box's current value when no principal is held in
            // SelectedPrincipal.
            if (SelectedPrincipal == null)
                SelectCurrentADPrincipal();

            if (SelectedPrincipal != null)
            {
                var dialogInfo = new DialogInfo();
                dialogInfo.DlgButtons = DialogButtons.OKCancel;
                dialogInfo.DlgTitle = "Delete Principal?";
                dialogInfo.DlgMessage = "Are you sure you want to delete " + SelectedPrincipal.DisplayName + "?";
                dialogInfo.DlgType = DialogType.Question;

                DialogResult result;
                using (frmError frmConfirm = new frmError(dialogInfo))
                    result = frmConfirm.ShowDialog(this);

                // Only OK goes on; Cancel or closing the dialog leaves the principal.
                if (result == DialogResult.OK)
                {
                    try
                    {
                        // Read before the delete so the user-specific cleanup below can be chosen.
                        bool isUser = !SelectedPrincipal.IsGroup;

                        var clientAccess = new clsADPrincipalAccess();
                        LogPrincipal(SelectedPrincipal);
                        clientAccess.DeletePrincipal(SelectedPrincipal);
                        SavePrincipalLog(LogAction.Deleted);
                        // Only a user principal has an entry in ADUserPrincipalLookup and
                        // ADUserPrincipalsData, keyed by SID string, and both are removed here.
                        if (isUser && ADUserPrincipalLookup.TryGetValue(SelectedPrincipal.strSID, out var user))
                        {
                            ADUserPrincipalLookup.Remove(SelectedPrincipal.strSID);
                            ADUserPrincipalsData.Remove(user);
                        }

                        // After the reload, the list box selection decides the next
                        // SelectedPrincipal. When nothing is selected, LoadPrincipalData(null)
                        // clears the editor and disables editing.
                        LoadADData();
                        SelectCurrentADPrincipal();
                        LoadPrincipalData(SelectedPrincipal);
                        ADUpdateNeeded = true;
                    }
                    catch (Exception ex)
                    {
                        affectedIDs = null;
                        primaryIDs = null;
                        var dialogInfo2 = new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgType = DialogType.Error,
                            DlgTitle = "Error Deleting Principal",
                            DlgReason = "The principal was not deleted.",
                            DlgMessage = ex.Message
                        };
                        frmError error = new frmError(dialogInfo2);
                        error.e = ex;
                        error.ShowDialog();
                    }
                }
            }
        }

        /// <summary>
        /// Refreshes SelectedADUser from the list box value. An empty or non-string value gives
        /// null, and an unknown id also leaves null, because TryGetValue sets its out argument to
        /// default.
        /// </summary>
        private void SelectCurrentADUser()
        {
            if (lbxADUser.SelectedValue is string id && !string.IsNullOrEmpty(id))
            {
                ADUserLookup.TryGetValue(id, out SelectedADUser);
            }
            else
            {
                SelectedADUser = null;
            }
        }
        /// <summary>
        /// Saves the typed first name, last name and auto-name flag for the selected directory
        /// user, working on the result of Clone. It then writes a log that lists only the changed
        /// fields and reloads the user list.
        /// </summary>
        private void SaveADUser()
        {
            if (SelectedADUser == null)
            {
                if (lbxADUser.SelectedValue is string id && !string.IsNullOrEmpty(id))
                {
                    ADUserLookup.TryGetValue(id, out SelectedADUser);
                }
            }
            if (SelectedADUser != null)
            {
                SelectedADUser = SelectedADUser.Clone();
                try
                {
                    // At least one trimmed name must be non-empty. First "" with last "Smith"
                    // passes, while both blank shows the message instead of saving.
                    if (txtADFirst.Text.Trim().Length + txtADLast.Text.Trim().Length > 0)
                    {
                        string newFirst = txtADFirst.Text.Trim();
                        string newLast = txtADLast.Text.Trim();

                        // Compares against the trimmed stored names, so a difference in
                        // surrounding spaces alone is not a change. A null stored name against ""
                        // counts as changed, because null != "".
                        bool nameChanged = SelectedADUser.FirstName?.Trim() != newFirst || SelectedADUser.LastName?.Trim() != newLast;
                        bool autoChanged = SelectedADUser.AutoName != cbxUserAutoName.Checked;

                        // Read before the save so the log line can show the old UserName next to
                        // the saved one.
                        string oldName = SelectedADUser.UserName;

                        var accessClient = new clsADUserAccess();

                        SelectedADUser.FirstName = newFirst;
                        SelectedADUser.LastName = newLast;
                        SelectedADUser.AutoName = cbxUserAutoName.Checked;

                        // Log user.
                        LogUser(SelectedADUser, nameChanged);
                        // Save user.
                        accessClient.SaveUserName(SelectedADUser);

                        // Only the changed fields go into the log. A save that changes nothing
                        // still writes an Edited entry with an empty list.
                        var log = new List<string>();
                        // Log specific user changes.
                        if (nameChanged)
                            log.Add($"User Name - {oldName} --> {SelectedADUser.UserName}");
                        if (autoChanged)
                            log.Add($"Auto Name - {(SelectedADUser.AutoName ? "Enabled" : "Disabled")}");
                        // Save user log.
                        SaveUserLog((int)LogAction.Edited, log);

                        // The reload rebuilds ADUserLookup, so the user is found again by UserID
                        // rather than by the old instance.
                        LoadADUsers();

                        // reselect the edited user.
                        if (ADUserLookup.TryGetValue(SelectedADUser.UserID, out var user))
                        {
                            this.lbxADUser.SelectedItem = user;
                        }
                        ADUpdateNeeded = true;

                        var dialogInfo = new DialogInfo
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgType = DialogType.Information,
                            DlgTitle = "User Saved Successfully",
                            DlgReason = "User has been saved.",
                            DlgMessage = ""
                        };
                        // The working image is closed before any dialog is shown, on both the
                        // success and the error path.
                        cls_LoadingImage.CloseWorkingImage();
                        frmError error = new frmError(dialogInfo);
                        error.ShowDialog(this);
                    }
                    else
                    {
                        MessageBox.Show(this, "The user name can not be blank.", "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
                catch (Exception ex)
                {
                    affectedIDs = null;
                    primaryIDs = null;
                    var dialogInfo = new DialogInfo
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgType = DialogType.Error,
                        DlgTitle = "Error Saving User",
                        DlgReason = "The User was not saved.",
                        DlgMessage = "Please check your read/write permissions or your network connection."
                    };
                    frmError error = new frmError(dialogInfo);
                    error.e = ex;
                    cls_LoadingImage.CloseWorkingImage();
                    error.ShowDialog(this);
                }
            }
            else
            {
                MessageBox.Show(this, "No user was selected.", "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
        }

        /// <summary>
        /// SaveADUser already reloads after a successful save. This second reload also runs after a
        /// blank-name, no-selection or failed save.
        /// </summary>
        private void bttnSaveADUser_Click(object sender, EventArgs e)
        {
            SaveADUser();
            LoadADUsers();
        }

        private void lbxPrincipals_SelectedIndexChanged(object sender, EventArgs e)
        {
            LoadSelectedPrincipal();
        }

        /// <summary>
        /// Reads the principal's SID string from the list box. A missing or unknown SID loads null,
        /// which clears and disables the editor.
        /// </summary>
        public void LoadSelectedPrincipal()
        {
            string strSID = (string)lbxPrincipals.SelectedValue;
            if (!string.IsNullOrEmpty(strSID) && ADPrincipalLookup.TryGetValue(strSID, out var principal))
            {
                LoadPrincipalData(principal);
            }
            else
            {
                LoadPrincipalData(null);
            }
        }
        public void LoadPrincipalData(ADPrincipalData principal)
        {
            // Stays true while boxes are checked from code, so clbxGroupOffices_ItemCheck does not
            // treat those changes as user edits. It is reset at the end of the method.
            isPrincipalLoading = true;
            if (principal == null)
            {
                txtPrincipalName.Text = string.Empty;
                new WindowsControlsFunctions(clbxGroupPermission).UncheckAll();
                new WindowsControlsFunctions(clbxGroupOffices).UncheckAll();
            }
            else
            {
                txtPrincipalName.Text = principal.DisplayName;
                var permissionFunctions = new WindowsControlsFunctions(clbxGroupPermission);

                if (!string.IsNullOrEmpty(principal.UserSecurityLevelID))
                {
                    // Checks only the first item whose UserSecurityLevelID matches, after
                    // unchecking the rest, so at most one level ends up checked. An ID with no
                    // matching item leaves every level unchecked.
                    var secPerms = clbxGroupPermission.Items.Cast<clsUserSecurityData>().Where(o => o.UserSecurityLevelID == principal.UserSecurityLevelID);
                    if (secPerms.Any())
                    {
                        int index = clbxGroupPermission.Items.IndexOf(secPerms.First());
                        permissionFunctions.UncheckAll(index);
                        clbxGroupPermission.SetItemChecked(index, true);
                    }
                    else
                    {
                        permissionFunctions.UncheckAll();
                    }
                }
                else
                {
                    permissionFunctions.UncheckAll();
                }
                new WindowsControlsFunctions(clbxGroupOffices).UncheckAll();

                // Checks every office whose OfficeID is in the principal's set. The loop stops
                // early once as many offices are checked as the set holds.
                var OfficeIDs = new HashSet<string>(principal.OfficeIDs);
                var officeIndexes = new List<int>();
                for (var i = 0; i < clbxGroupOffices.Items.Count; i++)
                {
                    // An item that is not clsOfficesData yields a null ID, which is looked up in
                    // the set like any other value instead of throwing.
                    if (OfficeIDs.Contains((clbxGroupOffices.Items[i] as clsOfficesData)?.OfficeID))
                    {
                        officeIndexes.Add(i);
                        clbxGroupOffices.SetItemChecked(i, true);
                    }
                    if (officeIndexes.Count == OfficeIDs.Count)
                        break;
                }

                // Clears the directory user list so that only one of the two editors has a
                // selection. LoadADUserData clears the principal list the same way.
                lbxADUser.SelectedIndex = -1;

            }
            clbxGroupPermission.SelectedItems.Clear();
            SetPrincipalEditEnabled(principal != null);
            // Stored before CheckIsADUserMember, which reads SelectedPrincipal.
            SelectedPrincipal = principal;
            CheckIsADUserMember();
            isPrincipalLoading = false;
        }

        /// <summary>
        /// Sets CurrentUserHasGroup when the logged-in directory user is covered by the selected
        /// principal. For a group this means the group SID is among the user's group SIDs; for a
        /// user it means its SID equals the user's SID. Mibemex users never count.
        /// </summary>
        private void CheckIsADUserMember()
        {
            // Cleared first, so any condition that fails below leaves the flag false.
            CurrentUserHasGroup = false;

            if (SelectedUser != null && !SelectedUser.IsMibemexUser && SelectedPrincipal != null)
            {
                if (SelectedUser is ADUser user)
                {
                    if (SelectedPrincipal.IsGroup)
                    {
                        foreach (var id in user.GroupIDs)
                        {
                            // Compares SIDs byte by byte and stops at the first match, whatever
                            // order GroupIDs are in.
                            if (SelectedPrincipal.ObjectSID.SequenceEqual(id))
                            {
                                CurrentUserHasGroup = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        CurrentUserHasGroup = SelectedPrincipal.ObjectSID.SequenceEqual(user.UserSID);
                    }
                }
            }
        }

        private void lbxADUser_SelectedIndexChanged(object sender, EventArgs e)
        {
            string id = (string)lbxADUser.SelectedValue;
            if (!string.IsNullOrEmpty(id) && ADUserLookup.TryGetValue(id, out ADUser user))
            {
                LoadADUserData(user);
            }
            else
            {
                LoadADUserData(null);
            }
        }
        public void LoadADUserData(ADUser user)
        {
            if (user == null)
            {
                txtADFirst.Text = string.Empty;
                txtADLast.Text = string.Empty;
                cbxUserAutoName.Checked = false;
            }
            else
            {
                txtADFirst.Text = user.FirstName;
                txtADLast.Text = user.LastName;
                cbxUserAutoName.Checked = user.AutoName;

                // Mirrors LoadPrincipalData: selecting a user clears the principal list's
                // selection.
                lbxPrincipals.SelectedIndex = -1;
            }
            SetADUserEditEnabled(user != null);
            SelectedADUser = user;
        }
        private void SetADUserEditEnabled(bool enabled)
        {
            // When UserOfficeLimited is set, the method returns at once and the controls keep
            // their current enabled state.
            if (UserOfficeLimited)
            {
                return;
            }

            cbxUserAutoName.Enabled = enabled;
            txtADFirst.Enabled = enabled;
            txtADLast.Enabled = enabled;
            bttnSaveADUser.Enabled = enabled;
        }


        private void SetPrincipalEditEnabled(bool enabled)
        {
            // Same early return as SetADUserEditEnabled: UserOfficeLimited leaves the principal
            // controls unchanged.
            if (UserOfficeLimited)
            {
                return;
            }

            clbxGroupOffices.Enabled = enabled;
            clbxGroupPermission.Enabled = enabled;
            bttnADSaveAndExitPrincipal.Enabled = enabled;
            bttnADSavePrincipal.Enabled = enabled;
            bttnADSelectAll.Enabled = enabled;
            bttnADSelectNone.Enabled = enabled;
            txtPrincipalName.Enabled = enabled;
            bttnDeletePrincipal.Enabled = enabled;
        }
        /// <summary>
        /// Keeps at most one item checked. When an item changes to checked, every other checked
        /// item is unchecked. Those inner SetItemChecked calls raise ItemCheck with NewValue
        /// Unchecked, which this handler ignores, so it does not recurse.
        /// </summary>
        private void CheckedListBox_ItemCheckExclusive(object sender, ItemCheckEventArgs e)
        {
            if (e.NewValue == CheckState.Checked && e.CurrentValue != CheckState.Checked)
            {
                if (sender is CheckedListBox checkedList)
                {
                    int index = e.Index;
                    for (int i = 0; i < checkedList.Items.Count; i++)
                    {
                        if (i != index && checkedList.GetItemChecked(i))
                        {
                            checkedList.SetItemChecked(i, false);
                        }
                    }
                }
            }
        }

        private void bttnADSelectAll_Click(object sender, EventArgs e)
        {
            new WindowsControlsFunctions(clbxGroupOffices).CheckAll();
        }

        private void bttnADSelectNone_Click(object sender, EventArgs e)
        {
            new WindowsControlsFunctions(clbxGroupOffices).UncheckAll();
        }

        private void bttnADSavePrincipal_Click(object sender, EventArgs e)
        {
            if (SaveADPrincipal())
            {
                frmError error = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Information,
                    DlgTitle = "Principal Saved Successfully",
                    DlgReason = "Principal has been saved.",
                    DlgMessage = ""
                });
                cls_LoadingImage.CloseWorkingImage();
                error.ShowDialog(this);
            }
        }

        private void bttnADSaveAndExitPrincipal_Click(object sender, EventArgs e)
        {
            if (SaveADPrincipal())
            {
                Close();
            }
        }

        private void SelectCurrentADPrincipal()
        {
            if (lbxPrincipals.SelectedValue is string id && !string.IsNullOrEmpty(id))
            {
                ADPrincipalLookup.TryGetValue(id, out SelectedPrincipal);
            }
            else
            {
                SelectedPrincipal = null;
            }
        }
        /// <summary>
        /// Set after a principal is deleted or saved and after a user is saved; nothing in this
        /// form clears it.
        /// </summary>
        public bool ADUpdateNeeded { get; set; }
        /// <summary>
        /// With isExit true, the reload and reselection are skipped. Both buttons here call it with
        /// the default false and act on the returned success flag.
        /// </summary>
        private bool SaveADPrincipal(bool isExit = false)
        {
            if (SelectedPrincipal == null)
            {
                SelectCurrentADPrincipal();
            }
            if (SelectedPrincipal != null)
            {
                SelectedPrincipal = SelectedPrincipal.Clone();
                string newName = txtPrincipalName.Text.Trim();
                // A blank name returns false before any log entry is staged or any data is saved.
                if (string.IsNullOrEmpty(newName))
                {
                    MessageBox.Show(this, "The principal name can not be blank.", "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return false;
                }

                try
                {
                    var logs = new List<string>();

                    var oldOfficeIDs = SelectedPrincipal.OfficeIDs.ToList();
                    // The new set starts from the stored IDs, so stored offices missing from the
                    // box are kept. Only listed items can be added or removed, matched to the box
                    // by position through i.
                    var newOfficeIDs = new HashSet<string>(SelectedPrincipal.OfficeIDs);

                    int i = 0;
                    foreach (var item in clbxGroupOffices.Items.Cast<clsOfficesData>())
                    {
                        bool currentItemChecked = clbxGroupOffices.GetItemChecked(i);

                        if (newOfficeIDs.Contains(item.OfficeID))
                        {
                            if (!currentItemChecked)
                                newOfficeIDs.Remove(item.OfficeID);
                        }
                        else if (currentItemChecked)
                            newOfficeIDs.Add(item.OfficeID);
                        i++;
                    }

                    var OfficeIDs = newOfficeIDs.ToList();

                    SelectedPrincipal.OfficeIDs.Clear();
                    SelectedPrincipal.OfficeIDs.AddRange(OfficeIDs);
                    // Logged when the count changes or any old ID is missing. For example, old
                    // {A,B} and new {A,C} have equal counts but share one ID, so the change is
                    // logged.
                    var is_uncMod = OfficeIDs.Count() != oldOfficeIDs.Count() ||
                        OfficeIDs.Intersect(oldOfficeIDs).Count() != oldOfficeIDs.Count();

                    if (is_uncMod)
                        logs.Add("Office Permissions");

                    // Takes the first checked level. With none checked, the ID becomes null and
                    // the log reads "Permissions - None".
                    var newPermission = clbxGroupPermission.CheckedItems.Cast<clsUserSecurityData>().FirstOrDefault();
                    var newSecID = newPermission?.UserSecurityLevelID;
                    if (SelectedPrincipal.UserSecurityLevelID != newSecID)
                        logs.Add($"Permissions - {newPermission?.UserSecurityLevelName ?? "None"}");
                    SelectedPrincipal.UserSecurityLevelID = newSecID;

                    // Each comparison runs before its assignment, so the log records the old value
                    // against the new one.
                    if (SelectedPrincipal.DisplayName != newName)
                        logs.Add($"Display Name - {SelectedPrincipal.DisplayName} --> {newName}");
                    SelectedPrincipal.DisplayName = newName;

                    var clientAccess = new clsADPrincipalAccess();
                    // The entry is staged from the edited values, then written after
                    // SaveADPrincipal succeeds. If the save throws, the staged entry is not
                    // written.
                    LogPrincipal(SelectedPrincipal);
                    clientAccess.SaveADPrincipal(SelectedPrincipal);
                    SavePrincipalLog(LogAction.Edited, logs);

                    if (!isExit)
                    {
                        // The reload replaces the lookup objects, so the principal is found again
                        // by its SID string to reselect it.
                        LoadADData();
                        // reselect the edited principal.
                        if (ADPrincipalLookup.TryGetValue(SelectedPrincipal.strSID, out var user))
                        {
                            lbxPrincipals.SelectedItem = user;
                        }
                    }
                    ADUpdateNeeded = true;
                    return true;
                }
                catch (Exception ex)
                {
                    affectedIDs = null;
                    primaryIDs = null;
                    var dialogInfo = new DialogInfo
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgType = DialogType.Error,
                        DlgTitle = "Error Saving Principal",
                        DlgReason = "The Principal was not saved.",
                        DlgMessage = "Please check your read/write permissions or your network connection."
                    };
                    frmError error = new frmError(dialogInfo);
                    error.e = ex;
                    cls_LoadingImage.CloseWorkingImage();
                    error.ShowDialog(this);
                    return false;
                }
            }
            else
            {
                MessageBox.Show(this, "No Principal was selected.", "Save Error", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return false;
            }
        }

        /// <summary>
        /// Passes the event to any OnDataChanged subscribers and does nothing when there are none.
        /// </summary>
        public void HandleDataChanged(object sender, DataChangeEventArg e)
        {
            OnDataChanged?.Invoke(sender, e);
        }

        /// <summary>
        /// Stops the logged-in directory user from unchecking the office they are logged into, when
        /// the selected principal covers them and already holds that office. Changes made while
        /// isPrincipalLoading is true, and changes to checked, pass through.
        /// </summary>
        private void clbxGroupOffices_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (!isPrincipalLoading && SelectedPrincipal != null &&
                CurrentUserHasGroup && currentLoggedInOffice != null && SelectedUser != null &&
                !SelectedUser.IsMibemexUser &&
                sender is CheckedListBox checkedList &&
                e.NewValue != CheckState.Checked)
            {
                var office = (clsOfficesData)checkedList.Items[e.Index];
                string id = office.OfficeID;
                if (currentLoggedInOffice.OfficeID == id && SelectedPrincipal.OfficeIDs.Contains(office.OfficeID))
                {
                    string name = office.Name;
                    MessageBox.Show(this, $"{SelectedUser.UserDisplay} is currently logged into {name}");
                    // Setting NewValue back to CurrentValue cancels the uncheck, so the box stays
                    // checked.
                    e.NewValue = e.CurrentValue;
                }
            }
        }
    }
}
