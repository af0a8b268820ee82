/*
 * Runs the main window through login, office choice and idle locking. The login panel lists the
 * office users and, on a domain, the current Windows user. A successful login opens the office
 * picker. Choosing an office enables the Office menu and starts both timers. Each menu screen
 * opens modally through OpenScreen, and an Abort result there closes the whole window. When the
 * idle timer runs out with a user selected, Lock shows the Redacted cover and raises onLock for
 * listening screens. A click on the cover asks frmUnlock to lift the lock, and logging out or
 * closing ends the login through loginManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.Security;
using Mibemex.Security.Office_Login;
using Mibemex.UIControls;

namespace Mibemex
{
    /// <summary>
    /// The main window: hosts the login, then the logged-in office with the screens opened from its menu.
    /// Owns the poll and idle timers that the other screens pause; after UserTimeout seconds without input
    /// it raises onLock, each open screen covers itself and frmUnlock lifts the lock.
    /// </summary>
    public partial class frmMain : Form, iLockable
    {
        /// <summary>
        /// Checked only when the billed frequency tool is opened.
        /// </summary>
        private readonly Licensing.Licensing licence;
        /// <summary>
        /// Public because they are handed to frmOffices and frmManagement; SynchronizingObject =
        /// this makes Elapsed run on the form's UI thread.
        /// </summary>
        public System.Timers.Timer frmMain_PollTimer, frmMain_IdleTimer;
        /// <summary>
        /// Holds the current login across AttemptLogin, SetLogin and LogOut.
        /// </summary>
        private LoginManager loginManager = new LoginManager();

        private MenuStrip mnuMain;
        private ToolStripMenuItem mnuOffice;
        /// <summary>
        /// Redacted is the full-window lock cover, hidden until Locked becomes true.
        /// </summary>
        private Panel pnlLogin, Redacted;
        private ComboBox cboUsers;
        private TextBox txtPassword;
        private Button bttnLogin;
        private Label lblLoginMessage;
        private StatusStrip stsMain;
        private ToolStripStatusLabel lblStatus;

        public frmMain(Licensing.Licensing licence)
        {
            this.licence = licence;
            InitializeComponent();
            InitializeVisit();
            var config = new MibemexConfiguration();
            // UserTimeout is in seconds, with 300 passed as the default; Math.Max keeps it at
            // least 1, so a value of 0 gives a 1000 ms interval. AutoReset = false makes it fire
            // once per start; IdleFilter and the Locked setter restart it.
            frmMain_IdleTimer = new System.Timers.Timer(Math.Max(1, DataConversion.ToInteger(config.GetValue("UserTimeout", false), 300)) * 1000.0) { SynchronizingObject = this, AutoReset = false };
            frmMain_IdleTimer.Elapsed += (s, e) => Lock(this, EventArgs.Empty);
            // PollingInterval is in seconds with 60 as the default, floored at 1 second; unlike
            // the idle timer it keeps AutoReset at true and repeats.
            frmMain_PollTimer = new System.Timers.Timer(Math.Max(1, DataConversion.ToInteger(config.GetValue("PollingInterval", false), 60)) * 1000.0) { SynchronizingObject = this };
            Application.AddMessageFilter(new MyFilter());
            // A message filter sees the messages of the application thread before dispatch, so
            // input on modal screens also resets the idle countdown.
            Application.AddMessageFilter(new IdleFilter(this));
            // Runs last because it stops both timers and fills controls that must already exist.
            ShowLogin();
        }

        /// <summary>
        /// Builds the controls in code; the Office menu stays disabled until an office is chosen,
        /// and Redacted fills the client area, anchored on all sides, so it follows resizes.
        /// </summary>
        private void InitializeComponent()
        {
            Text = "Mibemex";
            ClientSize = new Size(1000, 700);
            StartPosition = FormStartPosition.CenterScreen;
            KeyPreview = true;
            mnuMain = new MenuStrip { Name = "mnuMain" };
            mnuOffice = new ToolStripMenuItem("&Office") { Name = "mnuOffice", Enabled = false };
            mnuOffice.DropDownItems.AddRange(new ToolStripItem[] {
                new ToolStripMenuItem("Office &Management...", null, (s, e) => OpenManagement()) { Name = "mnuManagement" },
                new ToolStripMenuItem("&Visit Summaries...", null, (s, e) => OpenVisitSummaries()) { Name = "mnuVisitSummaries" },
                new ToolStripMenuItem("&Billed Frequency...", null, (s, e) => OpenGarrirex()) { Name = "mnuGarrirex" },
                new ToolStripMenuItem("&Audit Log...", null, (s, e) => OpenAuditLog()) { Name = "mnuAuditLog" },
                new ToolStripMenuItem("&Preferences...", null, (s, e) => OpenPreferences()) { Name = "mnuPreferences" },
                new ToolStripSeparator(),
                new ToolStripMenuItem("&Switch Office...", null, (s, e) => ChooseOffice()) { Name = "mnuSwitchOffice" },
                new ToolStripMenuItem("&Change Password...", null, (s, e) => ChangePassword()) { Name = "mnuChangePassword" },
                new ToolStripMenuItem("&Log Out", null, (s, e) => LogOut()) { Name = "mnuLogOut" } });
            var mnuAdmin = new ToolStripMenuItem("Administrator &Panel...", null, (s, e) => OpenAdmin()) { Name = "mnuAdmin" };
            var mnuHelp = new ToolStripMenuItem("&Help") { Name = "mnuHelp" };
            mnuHelp.DropDownItems.AddRange(new ToolStripItem[] {
                new ToolStripMenuItem("&Help", null, (s, e) => ShowHelp()) { Name = "mnuHelpTopics", ShortcutKeys = Keys.F1 },
                new ToolStripMenuItem("&Tutorials", null, (s, e) => OpenScreen(new frmTutorials(""))) { Name = "mnuTutorials" } });
            mnuMain.Items.AddRange(new ToolStripItem[] { mnuOffice, mnuAdmin, mnuHelp });

            pnlLogin = new Panel { Name = "pnlLogin", Size = new Size(320, 150), Anchor = AnchorStyles.None };
            pnlLogin.Location = new Point((ClientSize.Width - pnlLogin.Width) / 2, (ClientSize.Height - pnlLogin.Height) / 2);
            pnlLogin.Controls.Add(new Label { Text = "User:", Location = new Point(10, 14), Size = new Size(70, 20) });
            cboUsers = new ComboBox { Name = "cboUsers", Location = new Point(85, 10), Size = new Size(220, 21), DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "UserDisplay" };
            pnlLogin.Controls.Add(new Label { Text = "Password:", Location = new Point(10, 44), Size = new Size(70, 20) });
            txtPassword = new TextBox { Name = "txtPassword", Location = new Point(85, 40), Size = new Size(220, 20), UseSystemPasswordChar = true };
            bttnLogin = new Button { Name = "bttnLogin", Text = "&Log In", Location = new Point(215, 70), Size = new Size(90, 26) };
            bttnLogin.Click += (s, e) => AttemptLogin();
            lblLoginMessage = new Label { Name = "lblLoginMessage", Location = new Point(10, 102), Size = new Size(300, 40), ForeColor = Color.DarkRed };
            pnlLogin.Controls.AddRange(new Control[] { cboUsers, txtPassword, bttnLogin, lblLoginMessage });

            Redacted = new Panel { Name = "Redacted", Bounds = ClientRectangle, Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, BackColor = SystemColors.ControlDark, Cursor = Cursors.Hand, Visible = false };
            Redacted.Controls.Add(new Label { Text = "Locked. Click to unlock.", Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter });
            Redacted.Controls[0].Click += Redacted_Click;
            Redacted.Click += Redacted_Click;

            stsMain = new StatusStrip();
            lblStatus = new ToolStripStatusLabel { Name = "lblStatus" };
            stsMain.Items.Add(lblStatus);
            Controls.AddRange(new Control[] { Redacted, pnlLogin, stsMain, mnuMain });
            MainMenuStrip = mnuMain;
            AcceptButton = bttnLogin;
        }

        #region Login

        /// <summary>Shows the login with the office users and the Windows user.</summary>
        public void ShowLogin()
        {
            // Stopped so no lock or poll fires while nobody is logged in.
            frmMain_IdleTimer.Stop();
            frmMain_PollTimer.Stop();
            mnuOffice.Enabled = false;
            pnlVisit.Visible = false;
            // Clearing SelectedUser also makes Lock a no-op until the next login.
            SelectedUser = null;
            SelectedOffice = null;
            lblStatus.Text = "";
            txtPassword.Text = "";
            pnlLogin.Visible = true;
            pnlLogin.BringToFront();
            var users = new List<iLoginUser>();
            try
            {
                // If reading fails, users keeps whatever was added before the exception, and the
                // message below is shown.
                users.AddRange(new Users().GetUsers());
                if (clsADUserAccess.OnDomain)
                    users.Add(new clsADUserAccess().GetCurrentUser());
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                lblLoginMessage.Text = "The users could not be read from the office database.";
            }
            cboUsers.DataSource = users;
            string lastUser = new OfficeDatabase().GetLastUserFromRegistry();
            // Preselects the last user saved in the registry, else the first entry; with an empty
            // list nothing is selected.
            cboUsers.SelectedItem = users.FirstOrDefault(u => u.UserID == lastUser) ?? users.FirstOrDefault();
        }

        /// <summary>Logs the chosen user in with the password typed, then asks for the office.</summary>
        public LoginResult AttemptLogin()
        {
            var user = cboUsers.SelectedItem as iLoginUser;
            if (user == null)
                return LoginResult.OtherFailure;
            LoginResult result;
            try
            {
                // An ADUser gets a null password when the office database reports AD users in use;
                // every other case passes the typed text.
                result = loginManager.AttemptLogin(user, user is ADUser && new OfficeDatabase().GetADUserUsed() ? null : txtPassword.Text, this);
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                // An exception counts as LogFailure and falls to the default message.
                result = LoginResult.LogFailure;
            }
            // Cleared whatever the outcome, so a password never stays in the box.
            txtPassword.Text = "";
            switch (result)
            {
                // Near-expiry and password-update results still count as a login and go on to the
                // office choice.
                case LoginResult.Success:
                case LoginResult.PasswordNearExpiry:
                case LoginResult.PasswordUpdate:
                    lblLoginMessage.Text = "";
                    SelectedUser = user;
                    ChooseOffice();
                    break;
                case LoginResult.PasswordFail:
                    lblLoginMessage.Text = "The password entered was incorrect.";
                    break;
                case LoginResult.LockOut:
                    lblLoginMessage.Text = "This user is locked out. Please contact your administrator.";
                    break;
                case LoginResult.ConcurrentUserFail:
                    lblLoginMessage.Text = "This user is already logged in on another computer.";
                    break;
                case LoginResult.PasswordExpired:
                    lblLoginMessage.Text = "Your password has expired. Log in with the new password.";
                    break;
                default:
                    lblLoginMessage.Text = "Login failed. Please contact your administrator.";
                    break;
            }
            // Returned for callers; the Log In button discards it.
            return result;
        }

        /// <summary>Opens the office picker; the office chosen is recorded for the login.</summary>
        public void ChooseOffice()
        {
            // The picker gets the timers and this form.
            using (var offices = new frmOffices(SelectedUser, this, frmMain_PollTimer, frmMain_IdleTimer))
            {
                DialogResult result = offices.ShowDialog(this);
                // Abort from the picker closes the program.
                if (result == DialogResult.Abort)
                {
                    Close();
                    return;
                }
                // Cancel, or no OfficeID in the session: on a first login (no office yet) this
                // logs out; when switching, the current office stays.
                if (result != DialogResult.OK || !MibemexVariables.DataExists("OfficeID"))
                {
                    if (SelectedOffice == null)
                        LogOut();
                    return;
                }
                string officeID = MibemexVariables.GetData<string>("OfficeID");
                // Prefers the picker's office, else looks the OfficeID up in the user's
                // OfficeLookup; this can still be null.
                SelectedOffice = offices.SelectedOffice ?? SelectedUser.OfficeLookup.Values.FirstOrDefault(o => o.OfficeID == officeID);
                // Records the office on the login before its data loads.
                loginManager.SetLogin(SelectedUser, officeID);
            }
            pnlLogin.Visible = false;
            mnuOffice.Enabled = true;
            LoadOfficeData();
            pnlVisit.Visible = true;
            // Reads, for example, "user display - office name".
            lblStatus.Text = SelectedUser.UserDisplay + " - " + MibemexVariables.GetData<string>("OfficeName");
            // Timers start only once an office is active.
            frmMain_IdleTimer.Start();
            frmMain_PollTimer.Start();
        }

        public void LogOut()
        {
            // Failures are only logged so the session keys are still cleared and the login shown.
            try { loginManager.LogOut(); }
            catch (Exception ex) { frmError.logException(ex); }
            // Removing OfficeID makes ChooseOffice's DataExists check fail until a new office is
            // picked.
            MibemexVariables.RemoveData("OfficeID");
            MibemexVariables.RemoveData("OfficeName");
            ShowLogin();
        }

        private void ChangePassword()
        {
            // Only a clsUsersData user gets the dialog; other user types and null do nothing.
            if (SelectedUser is clsUsersData user)
                using (var password = new DataAccess.User_Login.frmChangeUserPassword(user))
                    password.ShowDialog(this);
        }

        #endregion

        #region Screens

        /// <summary>Shows a screen modally; "Shut Down" (Abort) on it closes the program.</summary>
        private DialogResult OpenScreen(Form screen)
        {
            DialogResult result;
            // Disposes the screen once it closes.
            using (screen)
                result = screen.ShowDialog(this);
            if (result == DialogResult.Abort)
                Close();
            return result;
        }

        public void OpenManagement()
        {
            OpenScreen(new Business.Management.frmManagement("Patient", SelectedOffice, SelectedUser, null, null, null, this, frmMain_PollTimer, frmMain_IdleTimer));
        }

        public void OpenGarrirex()
        {
            if (licence.VerifyGarrirexInformation())
                OpenScreen(new Garrirex_11.frmGarrirex(SelectedUser, this));
            else
                frmError.ShowErrorDialog(new DialogInfo { DlgTitle = "Billed Frequency", DlgReason = "Not licensed", DlgMessage = "The billed frequency tool is not licensed on this computer.", DlgButtons = DialogButtons.OK, DlgType = DialogType.Information, DlgProduct = DialogProduct.Garrirex }, null, this);
        }

        public void OpenAuditLog()
        {
            var auditLog = new frmAuditLog(this, SelectedUser, SelectedOffice);
            // The audit log is subscribed to onLock only while it is open, and its onUnlock calls
            // Unlock here.
            auditLog.onUnlock += Unlock;
            onLock += auditLog.Lock;
            OpenScreen(auditLog);
            // Unsubscribed after close so a disposed form is not called on the next lock.
            onLock -= auditLog.Lock;
        }

        public void OpenAdmin()
        {
            // The admin panel opens only after frmUnlock returns OK.
            using (var unlock = new frmUnlock(null))
                if (unlock.ShowDialog(this) != DialogResult.OK)
                    return;
            OpenScreen(new Security.Administration.frmAdmin(SelectedUser, this));
        }

        public void OpenVisitSummaries()
        {
            var summaries = new Business.Visit_Summary.frmVisitSummaries(SelectedUser, this);
            // On OK, the chosen visit is loaded into the main window.
            if (OpenScreen(summaries) == DialogResult.OK)
                LoadVisit(summaries.SelectedVisitID);
        }

        public void OpenPreferences()
        {
            OpenScreen(new Business.Preferences.frmPreferences());
        }

        private void ShowHelp()
        {
            // A Win32Exception from starting the help is shown as an information dialog, not an
            // error.
            try { frmHelp.ShowHelp(); }
            catch (Win32Exception ex)
            {
                frmError.ShowErrorDialog(new DialogInfo { DlgTitle = "Help", DlgReason = "Help viewer not found", DlgMessage = "The help file could not be opened on this computer.", DlgButtons = DialogButtons.OK, DlgType = DialogType.Information }, ex, this);
            }
        }

        #endregion

        #region iLockable

        public event EventHandler onLock;
        public event EventHandler onUnlock;
        public iLoginUser SelectedUser { get; set; }
        public clsOfficesData SelectedOffice { get; set; }

        private bool _locked;
        /// <summary>
        /// Drives the whole lock UI. Locking does not stop the idle timer, since after Elapsed the
        /// one-shot timer has already stopped. Unlocking restarts it for a fresh countdown.
        /// </summary>
        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                MyFilter.SuppressKeys = value;
                Redacted.Visible = value;
                mnuMain.Enabled = !value;
                // Puts the cover above the login or visit panel.
                if (value)
                    Redacted.BringToFront();
                else
                    frmMain_IdleTimer.Start();
            }
        }

        public void Lock(object sender, EventArgs e)
        {
            // Ignores a second lock and any lock with no user logged in.
            if (Locked || SelectedUser == null)
                return;
            Locked = true;
            // Raised after Locked is set, so subscribers see the window already covered.
            onLock?.Invoke(this, e);
        }

        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            onUnlock?.Invoke(this, EventArgs.Empty);
        }

        private void Redacted_Click(object sender, EventArgs e)
        {
            using (var unlock = new frmUnlock(SelectedUser))
            {
                // OK unlocks, Abort closes the program, and any other result leaves the window
                // locked.
                DialogResult result = unlock.ShowDialog(this);
                if (result == DialogResult.OK)
                    Unlock(this, EventArgs.Empty);
                else if (result == DialogResult.Abort)
                    Close();
            }
        }

        /// <summary>Restarts the idle timer on every key press and mouse click of the program.</summary>
        private class IdleFilter : IMessageFilter
        {
            private readonly frmMain main;
            public IdleFilter(frmMain main) { this.main = main; }

            public bool PreFilterMessage(ref Message m)
            {
                // Only key presses and left or right button presses count as activity; mouse moves
                // do not.
                const int WM_KEYDOWN = 0x0100, WM_LBUTTONDOWN = 0x0201, WM_RBUTTONDOWN = 0x0204;
                // Skipped while locked or while the timer is stopped, so input before an office is
                // chosen or on the cover does not start it. Stop then Start resets the countdown
                // to its full interval.
                if ((m.Msg == WM_KEYDOWN || m.Msg == WM_LBUTTONDOWN || m.Msg == WM_RBUTTONDOWN) && !main.Locked && main.frmMain_IdleTimer.Enabled)
                {
                    main.frmMain_IdleTimer.Stop();
                    main.frmMain_IdleTimer.Start();
                }
                // Returning false lets every message go on to its control.
                return false;
            }
        }

        #endregion

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Ends the login on close, then disposes both timers.
            try { loginManager.LogOut(); }
            catch (Exception ex) { frmError.logException(ex); }
            frmMain_IdleTimer.Dispose();
            frmMain_PollTimer.Dispose();
            base.OnFormClosed(e);
        }
    }
}
