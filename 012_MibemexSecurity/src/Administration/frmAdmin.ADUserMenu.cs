/*
 * Handles the right-click menu on the AD user list of the admin form: deleting an AD user account
 * and jumping to that user's principal entry. It also covers the advanced connection settings item
 * and disposal. A right-click on lbxADUser builds a fresh ContextMenu whose items depend on
 * whether SelectedADUser's UserID is a key in ADPrincipalLookup. Users without an entry get a
 * delete item; users with one get a disabled notice and a select item. The delete path confirms,
 * refuses users found logged in, deletes through clsADUserAccess, logs the event and reloads the
 * list, all driven by the form's shared SelectedADUser and SelectedUser state.
 */
using System;
using System.Drawing;
using System.Xml.Linq;
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using Microsoft.Win32;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.User;
using Mibemex.Security;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.UIControls;

namespace Mibemex.Security.Administration
{
    public partial class frmAdmin : Form, iLockable
    {
        #region ADPrincipal context menu handlers

        private void mnuADUserDelete_Click(object sender, EventArgs e)
        {
            // The handler can run with no AD user selected, so it stops here with a message rather
            // than dereferencing null further down.
            if (SelectedADUser == null)
            {
                MessageBox.Show(this, "User was not selected. Please try again.");
                return;
            }

            // confirm if the user really wants to delete and then proceed
            DialogInfo userConfirm = new DialogInfo();
            userConfirm.DlgButtons = DialogButtons.YesNo;
            userConfirm.DlgTitle = "Delete User?";
            userConfirm.DlgReason = "Are you sure you want to delete " + SelectedADUser.UserDisplay + "?";
            userConfirm.DlgMessage = "This will delete the user's preferences and saved report layouts.";
            userConfirm.DlgType = DialogType.Error;

            DialogResult diagResult;
            // The dialog is disposed as soon as ShowDialog returns; only its result is kept.
            using (frmError dlg_userConfirm = new frmError(userConfirm))
            {
                diagResult = dlg_userConfirm.ShowDialog(this);
            }

            // Only a Yes answer proceeds; No or closing the dialog leaves the user untouched.
            if (diagResult == System.Windows.Forms.DialogResult.Yes)
            {
                // The working image stays up during the logged-in check and the delete, and each
                // branch below closes it just before showing its own modal dialog.
                cls_LoadingImage.ShowWorkingImage(false);
                // In the check below, a match on UserID with the non-IsMibemexUser SelectedUser
                // counts as logged in. Because || short-circuits, CheckUserLoggedIn is then never
                // called.
                clsADUserAccess ad_ua = new clsADUserAccess();

                // Make sure the user isn't logged in
                if ((SelectedUser != null && !SelectedUser.IsMibemexUser && SelectedUser.UserID == SelectedADUser.UserID) ||
                        ad_ua.CheckUserLoggedIn(SelectedADUser))
                {
                    DialogInfo userLoggedIn = new DialogInfo();
                    userLoggedIn.DlgButtons = DialogButtons.OK;
                    userLoggedIn.DlgTitle = "Delete Failed";
                    userLoggedIn.DlgReason = SelectedADUser.UserDisplay + " is currently logged in and can't be deleted at this time.";
                    userLoggedIn.DlgMessage = "";
                    userLoggedIn.DlgType = DialogType.Error;

                    using (frmError dlg_userLoggedIn = new frmError(userLoggedIn))
                    {
                        cls_LoadingImage.CloseWorkingImage();
                        dlg_userLoggedIn.ShowDialog(this);
                    }
                    return;
                }

                // now delete the iLogin account
                LogUser(SelectedADUser, true);

                // The success log entry, message and list reload are reached only if DeleteUser
                // returns without throwing.
                try
                {
                    ad_ua.DeleteUser(SelectedADUser);

                    // log that the user has been deleted
                    SaveUserLog(UserLogEvents.RemovedUserAccount, null);

                    DialogInfo userDeleted = new DialogInfo();
                    userDeleted.DlgButtons = DialogButtons.OK;
                    userDeleted.DlgTitle = "Delete Successful";
                    userDeleted.DlgReason = SelectedADUser.UserDisplay + " was deleted.";
                    userDeleted.DlgMessage = "";
                    userDeleted.DlgType = DialogType.Information;

                    using (frmError dlg_userDeleted = new frmError(userDeleted))
                    {
                        cls_LoadingImage.CloseWorkingImage();
                        dlg_userDeleted.ShowDialog(this);
                    }

                    // Reloading refreshes the list after the delete, and the selection index is
                    // then cleared so no stale row stays selected.
                    LoadADUsers();
                    lbxADUser.SelectedIndex = -1;
                }
                catch (Exception ex)
                {
                    // On failure affectedIDs and primaryIDs are cleared, and the exception object
                    // is passed to the dialog along with its message.
                    affectedIDs = null;
                    primaryIDs = null;

                    DialogInfo userNotDeleted = new DialogInfo();
                    userNotDeleted.DlgButtons = DialogButtons.OK;
                    userNotDeleted.DlgTitle = "Delete Failed";
                    userNotDeleted.DlgReason = SelectedADUser.UserDisplay + " was not deleted.";
                    userNotDeleted.DlgMessage = ex.Message;
                    userNotDeleted.DlgType = DialogType.Warning;

                    using (frmError dlg_userNotDeleted = new frmError(userNotDeleted))
                    {
                        dlg_userNotDeleted.e = ex;
                        cls_LoadingImage.CloseWorkingImage();
                        dlg_userNotDeleted.ShowDialog(this);
                    }
                }
            }
        }


        private void mnuADUserSelect_Click(object sender, EventArgs e)
        {
            // Select the user principal from the list

            if (SelectedADUser != null)
            {
                ADPrincipalData d;
                // The AD user is matched to a principal entry by UserID; when no entry exists, the
                // principal list is left as it is.
                if (ADPrincipalLookup.TryGetValue(SelectedADUser.UserID, out d))
                {
                    // If assigning the item throws, the principal list is left with no selection
                    // instead.
                    try
                    {
                        lbxPrincipals.SelectedItem = d;
                    }
                    catch
                    {
                        lbxPrincipals.SelectedItem = null;
                    }
                }
            }
        }

        #endregion

        private void lbxADUser_MouseUp(object sender, MouseEventArgs e)
        {
            // Only right clicks on a list with a selected row open a menu. SelectCurrentADUser is
            // asked to fill SelectedADUser when it is still null, and no menu appears if it stays
            // null.
            if (e.Button == MouseButtons.Right && lbxADUser.SelectedIndex >= 0)
            {
                if (SelectedADUser == null)
                {
                    SelectCurrentADUser();
                }

                if (SelectedADUser != null)
                {
                    // Users with an entry in ADPrincipalLookup cannot be deleted from here; they
                    // get a disabled notice and a shortcut to their principal instead. A new menu
                    // is built on every click and shown at the mouse position.
                    if (!ADPrincipalLookup.ContainsKey(SelectedADUser.UserID))
                    {
                        ContextMenu Menu = new ContextMenu();

                        MenuItem miDelUser = new MenuItem("Delete User...");
                        miDelUser.Click += new EventHandler(mnuADUserDelete_Click);
                        Menu.MenuItems.Add(miDelUser);

                        Menu.Show(lbxADUser, new Point(e.X, e.Y));
                    }
                    else
                    {
                        ContextMenu Menu = new ContextMenu();
                        MenuItem miNotAllowed = new MenuItem("User deletion disabled for users with direct permissions" );
                        miNotAllowed.Enabled = false;
                        Menu.MenuItems.Add(miNotAllowed);

                        MenuItem miSelectPrincipal = new MenuItem("Select User Principal");
                        miSelectPrincipal.Click += new EventHandler(mnuADUserSelect_Click);
                        Menu.MenuItems.Add(miSelectPrincipal);

                        Menu.Show(lbxADUser, new Point(e.X, e.Y));
                    }
                }
            }
        }
        #region iLocking Methods

        private void tsmiAdvancedConnectionSettings_Click(object sender, EventArgs e)
        {
            // The settings dialog opens only when the office user is not limited and the form is
            // not locked; otherwise the click does nothing.
            if (!UserOfficeLimited && !this.Locked)
            {
                frmAdvancedConnectionOptions.ShowAdvancedConnectionSettings(this, SelectedUser);
            }
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on an explicit dispose, while the base form is
            // disposed in both cases.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
