/*
 * Creates a new office or renames an existing one from a small dialog, and keeps that dialog
 * lockable. OK checks the trimmed name, looks for another office with that name, writes the office
 * through Offices, builds and saves audit logs, raises onDataChange and closes with OK. A new
 * office is linked to the current user at once. A rename also updates the passed object, and the
 * stored session office name when it is the current office. LockSource's onLock locks this form,
 * which then shows an overlay until frmUnlock succeeds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.UserOffices;
using Mibemex.UIControls;

namespace Mibemex.Security.Administration
{
    /// <summary>
    /// Creates an office (office null) or renames the given one. A new office is given to the user
    /// who creates it (through their principals for a directory user). Both are audit-logged.
    /// </summary>
    public partial class frmOfficeManagement : Form, iLockable
    {
        /// <summary>
        /// Office being renamed, or null when creating; this null test picks the title, the branch
        /// in the OK handler and the error text.
        /// </summary>
        private readonly clsOfficesData Office;
        /// <summary>
        /// Optional; when given, its onLock locks this form too.
        /// </summary>
        private readonly iLockable LockSource;

        /// <summary>
        /// The created office, or the renamed one, after OK.
        /// </summary>
        public clsOfficesData SelectedOffice { get; private set; }

        /// <summary>
        /// Raised after a successful create or rename, with Area "Office" and Action "Create" or
        /// "Rename".
        /// </summary>
        public event DataChangeEvent onDataChange;

        public frmOfficeManagement(clsOfficesData office, iLoginUser user, iLockable lockable)
        {
            InitializeComponent();
            Office = office;
            SelectedUser = user;
            LockSource = lockable;
            // Removed in FormClosed, so the lock source stops locking a closed form.
            if (LockSource != null) LockSource.onLock += Lock;
            // Keeps the hidden overlay behind the editing controls until Locked is set.
            Redacted.SendToBack();
            if (Office != null)
            {
                Text = "Rename Office";
                txtName.Text = Office.Name;
            }
        }

        private void frmOfficeManagement_Load(object sender, EventArgs e)
        {
            txtName.SelectAll();
            txtName.Focus();
        }

        private void frmOfficeManagement_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (LockSource != null) LockSource.onLock -= Lock;
        }

        private void bttnOK_Click(object sender, EventArgs e)
        {
            string name = txtName.Text.Trim();
            // The name is trimmed first, so a name of spaces only is refused too.
            if (name == "")
            {
                MessageBox.Show(this, "The office name can not be blank.", Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                Offices offices = new Offices();
                clsOfficesData sameName = offices.GetOfficeByName(name);
                // A match counts as a clash unless it is the office being renamed; for example,
                // renaming office 7 and finding office 7 itself passes, while finding office 3
                // stops here.
                if (sameName != null && (Office == null || sameName.OfficeID != Office.OfficeID))
                {
                    MessageBox.Show(this, "An office named \"" + name + "\" already exists.", Text, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    return;
                }

                bool hasUser;
                List<AuditTrailData> logs;
                if (Office == null)
                {
                    clsOfficesData office = new clsOfficesData { Name = name };
                    offices.AddOffice(office);
                    GiveOfficeToUser(office);
                    logs = offices.GetOfficeLogs(true, office, out hasUser, null, nameof(Office), SelectedUser);
                    SelectedOffice = office;
                }
                else
                {
                    // An unchanged name closes the form as Cancel without writing, logging or
                    // raising onDataChange.
                    if (name == Office.Name)
                    {
                        DialogResult = DialogResult.Cancel;
                        return;
                    }
                    // Two copies: oldOffice keeps the values from before the change for the audit
                    // log, and renamed carries the new name to UpdateOffice, so Office is
                    // untouched if the update throws.
                    clsOfficesData oldOffice = new clsOfficesData { OfficeID = Office.OfficeID };
                    oldOffice.CopyFields(Office);
                    clsOfficesData renamed = new clsOfficesData { OfficeID = Office.OfficeID };
                    renamed.CopyFields(Office);
                    renamed.Name = name;
                    offices.UpdateOffice(renamed);
                    logs = offices.GetOfficeLogs(false, renamed, out hasUser, oldOffice, nameof(Office), SelectedUser);
                    // The list showing this office holds the same object, so it shows the new name.
                    Office.Name = name;
                    // The session keeps the current office's ID and name; the stored name is
                    // refreshed only when this is that office.
                    if (MibemexVariables.DataExists("OfficeID") && MibemexVariables.GetData<string>("OfficeID") == Office.OfficeID)
                    {
                        MibemexVariables.SetData<string>("OfficeName", name);
                    }
                    SelectedOffice = Office;
                }
                // Logs are saved after the office change, inside the same try, so a failure here
                // also shows the error dialog.
                offices.SaveOfficeLogs(logs, hasUser);

                onDataChange?.Invoke(this, new DataChangeEventArg { Area = "Office", Action = Office == null ? "Create" : "Rename" });
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any exception in the try, including one from the duplicate lookup, ends here and
                // leaves the form open for another attempt.
                frmError error = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Error,
                    DlgTitle = Office == null ? "Error Creating Office" : "Error Renaming Office",
                    DlgReason = "The Office was not saved.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                error.e = ex;
                error.ShowDialog(this);
            }
        }

        /// <summary>
        /// A Mibemex user gets a visible link to the new office. A directory user gets it through
        /// each of their principals.
        /// </summary>
        private void GiveOfficeToUser(clsOfficesData office)
        {
            if (SelectedUser is clsUsersData user)
            {
                var link = new clsUserOfficesData { UserID = user.UserID, OfficeID = office.OfficeID, Office = office, Visible = true };
                new UserOffices().AddUserOffices(link);
                // The cached lists are changed only when both are loaded and the office is not yet
                // in the lookup, so they get no duplicate entry.
                if (user.Offices != null && user.OfficeLookup != null && !user.OfficeLookup.ContainsKey(office.OfficeID))
                {
                    user.Offices.Add(link);
                    user.OfficeLookup[office.OfficeID] = office;
                }
            }
            else if (SelectedUser is ADUser adUser)
            {
                if (adUser.Principals != null && adUser.Principals.Count > 0)
                {
                    // All principal SIDs go in one call; with no principals nothing is written
                    // here, but the office is still added to the user in memory below.
                    new clsADPrincipalAccess().AddUserOffices(office.OfficeID, adUser.Principals.Select(p => p.ObjectSID).ToList());
                }
                adUser.AddOffice(office);
            }
        }

        #region iLockable

        public iLoginUser SelectedUser { get; set; }

        public event EventHandler onLock;
        public event EventHandler onUnlock;

        private void Redacted_Click(object sender, EventArgs e)
        {
            // OK from frmUnlock unlocks this form; Abort closes it with Abort; any other result
            // leaves it locked.
            using (frmUnlock unlock = new frmUnlock(SelectedUser))
            {
                DialogResult result = unlock.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    Locked = false;
                }
                else if (result == DialogResult.Abort)
                {
                    DialogResult = DialogResult.Abort;
                }
            }
        }

        private bool _locked = false;
        /// <summary>
        /// Setting true shows the overlay, brings it in front of all controls and focuses it;
        /// setting false hides it, returns focus to the form and raises onUnlock.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                // The overlay is shown only while locked.
                Redacted.Visible = value;
                if (value)
                {
                    Redacted.BringToFront();
                    Redacted.Focus();
                }
                else
                {
                    Redacted.SendToBack();
                    this.Focus();
                    if (onUnlock != null) onUnlock.Invoke(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Subscribed to LockSource.onLock, so locking the source locks this form and passes the
        /// event on to this form's own listeners.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
            if (onLock != null) onLock.Invoke(this, e);
        }

        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            if (onUnlock != null) onUnlock.Invoke(this, new EventArgs());
        }

        #endregion
    }
}
