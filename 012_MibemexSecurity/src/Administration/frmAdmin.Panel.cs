using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.User_Security;
using Mibemex.UIControls;

namespace Mibemex.Security.Administration
{
    /// <summary>
    /// Administrator Panel: the Active Directory principals (users and groups given offices and a
    /// security level) and the directory users known to the office database. It is opened after the
    /// administrator password was checked (frmUnlock with no user), so the logged-in user may be null.
    /// </summary>
    public partial class frmAdmin : Form, iLockable
    {
        /// <summary>
        /// Directory attributes the object picker fetches, in the order their values come back.
        /// </summary>
        private static readonly List<string> FetchAttributes = new List<string> { "ObjectSID", "Name" };

        /// <summary>
        /// Principals by SID string.
        /// </summary>
        private Dictionary<string, ADPrincipalData> ADPrincipalLookup = new Dictionary<string, ADPrincipalData>();
        /// <summary>
        /// Directory users by UserID (their SID string).
        /// </summary>
        private Dictionary<string, ADUser> ADUserLookup = new Dictionary<string, ADUser>();
        /// <summary>
        /// The principals that are single users (not groups), by SID string and as a list.
        /// </summary>
        private Dictionary<string, ADPrincipalData> ADUserPrincipalLookup = new Dictionary<string, ADPrincipalData>();
        private List<ADPrincipalData> ADUserPrincipalsData = new List<ADPrincipalData>();

        private ADPrincipalData SelectedPrincipal;
        private ADUser SelectedADUser;

        /// <summary>
        /// Audit entry staged by LogPrincipal or LogUser and written by SavePrincipalLog or SaveUserLog.
        /// </summary>
        private XDocument affectedIDs;
        private XDocument primaryIDs;

        /// <summary>
        /// Set for a user limited to their own offices; the panel opened with the administrator
        /// password is not limited.
        /// </summary>
        private bool UserOfficeLimited = false;
        private bool isPrincipalLoading = false;
        private bool CurrentUserHasGroup = false;
        private clsOfficesData currentLoggedInOffice;
        private List<clsOfficesData> AllOffices = new List<clsOfficesData>();

        /// <summary>
        /// True once the administrator password has been given; screens opened from the panel
        /// unlock without a prompt when there is no logged-in user.
        /// </summary>
        public bool bool_IsAdministrator { get; private set; }

        public event DataChangeEvent OnDataChanged;

        private clsLoadingImage cls_LoadingImage = new clsLoadingImage(null);
        private iLockable LockSource;

        public frmAdmin(iLoginUser user, iLockable lockSource)
        {
            InitializeComponent();
            SelectedUser = user;
            bool_IsAdministrator = true;
            LockSource = lockSource;
            // Removed in frmAdmin_FormClosed, so the lock source stops locking a closed panel.
            if (LockSource != null) LockSource.onLock += Lock;
            Redacted.SendToBack();
            SetPrincipalEditEnabled(false);
            SetADUserEditEnabled(false);
        }

        private void frmAdmin_Load(object sender, EventArgs e)
        {
            FormSizer.LoadSize(this);
            try
            {
                cls_LoadingImage.ShowWorkingImage(false);
                AllOffices = (new Offices().GetOffices() ?? Enumerable.Empty<clsOfficesData>()).OrderBy(o => o.Name).ToList();
                string officeID = MibemexVariables.DataExists("OfficeID") ? MibemexVariables.GetData<string>("OfficeID") : null;
                currentLoggedInOffice = AllOffices.FirstOrDefault(o => o.OfficeID == officeID);

                clbxGroupOffices.Items.Clear();
                clbxGroupOffices.DisplayMember = "Name";
                clbxGroupOffices.Items.AddRange(AllOffices.ToArray());

                clbxGroupPermission.Items.Clear();
                clbxGroupPermission.DisplayMember = "UserSecurityLevelName";
                clbxGroupPermission.Items.AddRange(new UserSecurity().GetUserSecurityLevels().OrderBy(o => o.UserSecurityLevelName).ToArray());

                LoadADData();
                LoadPrincipalData(null);
                LoadADUserData(null);
            }
            catch (Exception ex)
            {
                cls_LoadingImage.CloseWorkingImage();
                frmError error = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Error,
                    DlgTitle = "Error Loading Administrator Panel",
                    DlgReason = "The principals and users could not be loaded.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                error.e = ex;
                error.ShowDialog(this);
            }
            finally
            {
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        private void frmAdmin_FormClosed(object sender, FormClosedEventArgs e)
        {
            FormSizer.SaveSize(this);
            if (LockSource != null) LockSource.onLock -= Lock;
        }

        #region Loading

        /// <summary>
        /// Reloads principals and users.
        /// </summary>
        private void LoadADData()
        {
            LoadADPrincipals();
            LoadADUsers();
        }

        private void LoadADPrincipals()
        {
            var principals = new clsADPrincipalAccess().GetADPrincipals().OrderBy(o => o.DisplayName).ToList();
            ADPrincipalLookup = principals.ToDictionary(o => o.strSID);
            ADUserPrincipalsData = principals.Where(o => !o.IsGroup).ToList();
            ADUserPrincipalLookup = ADUserPrincipalsData.ToDictionary(o => o.strSID);

            isPrincipalLoading = true;
            lbxPrincipals.DataSource = null;
            lbxPrincipals.DisplayMember = "DisplayName";
            lbxPrincipals.ValueMember = "strSID";
            lbxPrincipals.DataSource = principals;
            lbxPrincipals.SelectedIndex = -1;
            isPrincipalLoading = false;
            SelectedPrincipal = null;
        }

        private void LoadADUsers()
        {
            var users = new clsADUserAccess().GetADUsers().OrderBy(o => o.UserDisplay).ToList();
            ADUserLookup = users.ToDictionary(o => o.UserID);

            lbxADUser.DataSource = null;
            lbxADUser.DisplayMember = "UserDisplay";
            lbxADUser.ValueMember = "UserID";
            lbxADUser.DataSource = users;
            lbxADUser.SelectedIndex = -1;
            SelectedADUser = null;
        }

        #endregion

        #region Audit log

        /// <summary>
        /// Stages the audit entry of a principal: its SID and name, and the offices it grants.
        /// </summary>
        private void LogPrincipal(ADPrincipalData principal)
        {
            primaryIDs = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            primaryIDs.Element("PrimaryIds").Element("table").Add(new XElement("row",
                new XElement("UID", principal.strSID),
                new XElement("OfficeID"),
                new XElement("displayedName", principal.DisplayName ?? "")));

            affectedIDs = XDocument.Parse("<table></table>");
            foreach (var officeID in principal.OfficeIDs)
            {
                var office = AllOffices.FirstOrDefault(o => o.OfficeID == officeID);
                affectedIDs.Element("table").Add(new XElement("row",
                    new XElement("OfficeID", officeID),
                    new XElement("Name", office?.Name ?? "")));
            }
        }

        private void SavePrincipalLog(LogAction action, List<string> changes = null)
        {
            SaveLog("Principal", (int)action, (int)LogArea.Principal, changes);
        }

        /// <summary>
        /// Stages the audit entry of a directory user; with withOffices the user's offices are
        /// recorded as the affected items.
        /// </summary>
        private void LogUser(ADUser user, bool withOffices)
        {
            primaryIDs = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            primaryIDs.Element("PrimaryIds").Element("table").Add(new XElement("row",
                new XElement("UID", user.UserID),
                new XElement("OfficeID"),
                new XElement("displayedName", user.UserName ?? "")));

            affectedIDs = XDocument.Parse("<table></table>");
            if (withOffices && user.OfficeLookup != null)
            {
                foreach (var office in user.OfficeLookup.Values)
                {
                    affectedIDs.Element("table").Add(new XElement("row",
                        new XElement("OfficeID", office.OfficeID),
                        new XElement("Name", office.Name ?? "")));
                }
            }
        }

        private void SaveUserLog(int actionID, List<string> changes)
        {
            SaveLog("User", actionID, (int)LogArea.User, changes);
        }

        /// <summary>
        /// Writes the staged entry, one row per listed change (or one row when there is no list), in
        /// one transaction. The rows carry the logged-in user when there is one.
        /// </summary>
        private void SaveLog(string element, int actionID, int areaID, List<string> changes)
        {
            if (primaryIDs == null)
                return;

            var rows = new List<AuditTrailData>();
            var elements = changes != null && changes.Count > 0 ? changes : new List<string> { element };
            foreach (var elementName in elements)
            {
                AuditTrailData row = AuditTrail.CreateAuditTrailRow(elementName, actionID, (int)LogActionType.Edited, areaID, primaryIDs);
                row.AffectedIDs = affectedIDs ?? XDocument.Parse("<table></table>");
                if (SelectedUser != null)
                    row.UserXML = AuditTrail.MakeUserXML(SelectedUser);
                rows.Add(row);
            }

            AuditTrail a = new AuditTrail();
            using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
            {
                if (a.SaveUserAuditTrail(rows, SelectedUser != null))
                {
                    ts.Complete();
                }
                else
                {
                    while (a.Exceptions.Count > 0)
                        frmError.logException(a.Exceptions.Pop());
                }
            }
            primaryIDs = null;
            affectedIDs = null;
        }

        #endregion

        private void tsmiAuditLog_Click(object sender, EventArgs e)
        {
            if (this.Locked)
                return;
            using (frmAuditLog auditLog = new frmAuditLog(this, AllOffices, currentLoggedInOffice))
            {
                auditLog.onUnlock += Unlock;
                onLock += auditLog.Lock;
                DialogResult result = auditLog.ShowDialog(this);
                onLock -= auditLog.Lock;
                auditLog.onUnlock -= Unlock;
                if (result == DialogResult.Abort)
                {
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
        }

        #region iLockable

        public iLoginUser SelectedUser { get; set; }

        public event EventHandler onLock;
        public event EventHandler onUnlock;

        /// <summary>
        /// With no logged-in user frmUnlock asks for the administrator password again.
        /// </summary>
        private void Redacted_Click(object sender, EventArgs e)
        {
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
