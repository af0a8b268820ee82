/*
 * Lists the offices that a login user can see, narrows them with a search box, and lets the user
 * create, rename, hide or browse offices through child dialogs before confirming one as the
 * current office. The list box is bound once to OData, and that list is refilled in place from
 * SelectedUser.UserOfficeSet, so each change to it is followed by a CurrencyManager refresh.
 * Search text reaches FilterOffices through a Debouncer. Locking is event driven: the lock
 * source's onLock calls Lock, which raises the Redacted panel over every control, and child
 * dialogs' onUnlock calls Unlock. This form re-raises both events to its own subscribers.
 */
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.Security.Administration;
using System.Timers;
using Mibemex.Dialog.DialogInfo;
using UserPermissions;

namespace Mibemex.Security.Office_Login
{
    public partial class frmOffices : Form, iLockable
    {
        /// <summary>
        /// Stays null while the form is open; FormClosed sets it to the screen that contains the
        /// form's location.
        /// </summary>
        public Screen CurrentScreen = null;
        clsLoadingImage cls_LoadingImage = new clsLoadingImage(null);
        /// <summary>
        /// Kept so that FormClosed can detach Lock from this source's onLock event.
        /// </summary>
        iLockable LockSource = null;

        /// <summary>
        /// Set to true after a create, rename, hide or browse changes the user's offices; nothing
        /// in this class sets it back to false.
        /// </summary>
        public bool UserOfficesChanged { get; private set; } = false;

        public event DataChangeEvent onDataChange;

        Debouncer SearchDebouncer = null;
        private string _SearchText = string.Empty;
        /// <summary>
        /// The setter trims and lowercases the text, and it stores the value and starts the
        /// debouncer only when the result differs. For example, typing "Main " after "main" gives
        /// "main" again, so no refilter happens. SearchDebouncer is created at the end of each
        /// constructor, so this setter must not run before then.
        /// </summary>
        private string SearchText
        {
            get => _SearchText;
            set
            {
                var ModVal = value?.Trim().ToLower();
                if (ModVal != _SearchText)
                {
                    _SearchText = ModVal;
                    SearchDebouncer.Invoke();
                }
            }
        }

        /// <summary>
        /// Timers from frmMain
        /// </summary>
        System.Timers.Timer frmMain_PollTimer = null, frmMain_IdleTimer = null;

        /// <summary>
        /// lockSource is dereferenced at once, so it must not be null. This overload leaves both
        /// frmMain timers null, so Load skips starting the idle timer.
        /// </summary>
        public frmOffices(iLoginUser SelectedUser, iLockable lockSource)
        {
            LockSource = lockSource;
            LockSource.onLock += Lock;
            // InitializeComponent function initializes all the components and subcomponents that are present in Windform.
            InitializeComponent();

            // ToolTip function in VS is used to assign title or give message to a specific control and it can be used to display help.
            // ToolTip1 is an object of Tooltip class.
            ToolTip ToolTip1 = new ToolTip();
            ToolTip1.ShowAlways = true;
            ToolTip ToopTip2 = new ToolTip();


            //The value in the ToolTip1.SetToolTip is what is used for tooltip display of a button when you hover the mouse over it.
            ToolTip1.SetToolTip(this.bttnHelpOffices, "Help");

            // Must be set before Load runs, because frmOffices_Load and FilterOffices read
            // SelectedUser.
            this.SelectedUser = SelectedUser;

            SearchDebouncer = new Debouncer(FilterOffices, this);
        }


        /// <summary>
        /// Works like the other constructor but also stores the timers passed in from frmMain; of
        /// the two, only the idle timer is started, in Load.
        /// </summary>
        public frmOffices(iLoginUser SelectedUser, iLockable lockSource, System.Timers.Timer frmMain_pollTimer, System.Timers.Timer frmMain_idleTimer)
        {
            LockSource = lockSource;
            LockSource.onLock += Lock;
            // InitializeComponent function initializes all the components and subcomponents that are present in Windform.
            InitializeComponent();

            // ToolTip function in VS is used to assign title or give message to a specific control and it can be used to display help.
            // ToolTip1 is an object of Tooltip class.
            ToolTip ToolTip1 = new ToolTip();
            ToolTip1.ShowAlways = true;
            ToolTip ToopTip2 = new ToolTip();


            //The value in the ToolTip1.SetToolTip is what is used for tooltip display of a button when you hover the mouse over it.
            ToolTip1.SetToolTip(this.bttnHelpOffices, "Help");

            this.SelectedUser = SelectedUser;

            this.frmMain_IdleTimer = frmMain_idleTimer;
            this.frmMain_PollTimer = frmMain_pollTimer;
            SearchDebouncer = new Debouncer(FilterOffices, this);
        }




        /// <summary>
        /// Opens frmOfficeManagement with a null office, so the dialog creates a new one. Unlock is
        /// attached only while the dialog is shown, so an unlock in the child also unlocks this
        /// form.
        /// </summary>
        private void bttnCreateOffice_Click(object sender, EventArgs e)
        {
            using (Administration.frmOfficeManagement frmOfficeMan = new Administration.frmOfficeManagement(null, this.SelectedUser, this))
            {
                frmOfficeMan.onUnlock += Unlock;
                DialogResult frmOfficeCreate_result = frmOfficeMan.ShowDialog(this);
                frmOfficeMan.onUnlock -= Unlock;
                if (frmOfficeCreate_result == DialogResult.OK)
                {
                    UserOfficesChanged = true;
                    if (!OData.Contains(frmOfficeMan.SelectedOffice))
                    {
                        // The new office is listed only if it matches the current search. With the
                        // search "main", a new office "Main Street" lowers to "main street" and is
                        // added; an office "North" is not listed until the search is cleared.
                        if (string.IsNullOrEmpty(SearchText) || frmOfficeMan.SelectedOffice.Name.ToLower().Contains(SearchText))
                        {
                            OData.Add(frmOfficeMan.SelectedOffice);
                            // Sorting by Name keeps the new entry in the same alphabetical order
                            // that FilterOffices produces.
                            OData.Sort(new Comparison<clsOfficesData>((emp1, emp2) => emp1.Name.CompareTo(emp2.Name)));
                            ((CurrencyManager)lbxOffices.BindingContext[OData]).Refresh();
                        }
                        if (lbxOffices.SelectedValue != null && lbxOffices.SelectedValue.ToString() == MibemexVariables.GetData<string>("OfficeID"))
                        {
                            bttnRemoveOffice.Enabled = false;
                        }
                        else
                        {
                            bttnRemoveOffice.Enabled = true;
                        }
                    }
                }

                // An Abort from the child closes this form with Abort as well, which passes the
                // result up to its caller.
                if (frmOfficeCreate_result == DialogResult.Abort)
                {
                    this.DialogResult = DialogResult.Abort;
                    this.Close();
                }
            }
        }


        /// <summary>
        /// Renaming needs a selected office; without one an error dialog is shown and nothing else
        /// happens. The child's onDataChange is forwarded only while the dialog is open, and on OK
        /// the refresh redraws the list so the edited name appears.
        /// </summary>
        private void bttnRenameOffice_Click(object sender, EventArgs e)
        {
            if (lbxOffices.SelectedItem == null)
            {
                Dialog.frmError frmDialogBox = new Dialog.frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Error,
                    DlgTitle = "Error Renaming Office",
                    DlgReason = "You must select an Office to Rename.",
                    DlgMessage = ""
                });
                frmDialogBox.ShowDialog(this);
                return;
            }
            using (Administration.frmOfficeManagement frmOffman = new Administration.frmOfficeManagement((clsOfficesData)this.lbxOffices.SelectedItem, this.SelectedUser, this))
            {
                frmOffman.onUnlock += Unlock;
                frmOffman.onDataChange += frm_OfficeManagement_onDataChange;
                DialogResult frmOffman_result = frmOffman.ShowDialog(this);
                frmOffman.onUnlock -= Unlock;
                frmOffman.onDataChange -= frm_OfficeManagement_onDataChange;
                if (frmOffman_result == DialogResult.OK)
                {
                    UserOfficesChanged = true;
                    ((CurrencyManager)this.lbxOffices.BindingContext[OData]).Refresh();
                    clsOfficesData selectedOffice = (clsOfficesData)this.lbxOffices.SelectedItem;

                }

                if (frmOffman_result == DialogResult.Abort)
                {
                    this.DialogResult = DialogResult.Abort;
                    this.Close();
                }
            }
        }


        /// <summary>
        /// Raises onDataChange only when it has subscribers, passing on the original sender and
        /// arguments.
        /// </summary>
        private void HandleDataChange(object sender, DataChangeEventArg e)
        {
            if (onDataChange != null)
            {
                onDataChange(sender, e);
            }
        }

        /// <summary>
        /// Passes on the data change raised when OFFICE details are updated
        /// </summary>
        private void frm_OfficeManagement_onDataChange(object sender, DataChangeEventArg e)
        {

            HandleDataChange(sender, e);
        }

        public iLoginUser SelectedUser { get; set; }

        /// <summary>
        /// Fills the list, then sets the buttons. Create needs the Create_And_Edit_Offices
        /// permission and a product id above 1; Rename needs the permission and an id above 0. For
        /// example, with the permission and an id of 1, Rename is enabled and Create is disabled.
        /// </summary>
        private void frmOffices_Load(object sender, EventArgs e)
        {
            LoadOffices(false, "", "");
            bool haspermission = this.SelectedUser.HasPermission(PermissionTypes.Create_And_Edit_Offices);
            int pID = MibemexVariables.GetData<string>("productid").ToInteger();
            this.bttnCreateOffice.Enabled = haspermission && pID > 1;
            this.bttnRenameOffice.Enabled = haspermission && pID > 0;
            // The Hide button is disabled while the selected office is the one stored as the
            // current OfficeID.
            if (lbxOffices.SelectedValue != null && lbxOffices.SelectedValue.ToString() == MibemexVariables.GetData<string>("OfficeID"))
            {
                bttnRemoveOffice.Enabled = false;
            }
            else
            {
                bttnRemoveOffice.Enabled = true;
            }
            if (frmMain_IdleTimer != null)
                this.frmMain_IdleTimer.Start();

            FormSizer.LoadSize(this);
        }

        private List<clsOfficesData> OData;
        /// <summary>
        /// Does work only when _IsLoad is false. The DataSource null check makes the ValueMember,
        /// DisplayMember and binding happen once, so later calls only refill OData through
        /// FilterOffices.
        /// </summary>
        public void LoadOffices(bool _IsLoad = false, string _Path = "", string _Password = "")
        {
            if (!_IsLoad)
            {
                new Offices();
                new DataAccess.Office.UserOffices.UserOffices();

                if (OData == null) OData = new List<clsOfficesData>();

                // Fill listbox with all available offices
                if (lbxOffices.DataSource == null)
                {
                    lbxOffices.ValueMember = "OfficeID";
                    lbxOffices.DisplayMember = "Name";
                    lbxOffices.DataSource = OData;
                }

                FilterOffices();
            }
        }

        /// <summary>
        /// Highlights the current office.
        /// </summary>
        private void HighlightOffice()
        {
            try
            {
                if (string.IsNullOrEmpty(SearchText))
                {
                    OfficeDatabase OfDb = new OfficeDatabase();
                    string str_OfficeID = OfDb.GetLastOfficeFromRegistry();

                    lbxOffices.SelectedItem = OData.Where(o => o.OfficeID == str_OfficeID).First();

                    if (!txtSearch.Focused)
                    {
                        bttnOK.Select();
                    }
                }
                else if (lbxOffices.Items.Count > 0)
                {
                    lbxOffices.SelectedIndex = 0;
                }

            }
            catch
            {
                lbxOffices.SelectedIndex = -1;
                lbxOffices.SelectedItem = null;
            }
        }

        /// <summary>
        /// Setting DialogResult to OK closes the modal form. Setting it to None after the message
        /// keeps the form open, because bttnOK carries DialogResult.OK from the designer and would
        /// otherwise close it.
        /// </summary>
        private void HandleSelection(object sender, EventArgs e)
        {
            if (lbxOffices.SelectedItem != null)
            {
                cls_LoadingImage.ShowWorkingImage(false);
                // LogInOffice runs before SelectedOffice is assigned and reads the list box
                // selection directly.
                LogInOffice();
                SelectedOffice = (clsOfficesData)lbxOffices.SelectedItem;
                this.DialogResult = DialogResult.OK;
                cls_LoadingImage.CloseWorkingImage();
            }
            else
            {
                MessageBox.Show(this, "Please select an Office.");
                DialogResult = DialogResult.None;
            }
        }

        /// <summary>
        /// Updated both when the selection changes and when a choice is confirmed.
        /// </summary>
        public clsOfficesData SelectedOffice = null;

        private void bttnOK_Click(object sender, EventArgs e)
        {
            HandleSelection(sender, e);
        }

        /// <summary>
        /// Requires a selected item, because SelectedValue is dereferenced. Writes the OfficeID and
        /// the display name (lbxOffices.Text) to MibemexVariables and saves the ID to the registry,
        /// where HighlightOffice reads it the next time the form opens.
        /// </summary>
        public void LogInOffice()
        {
            string str_OfficeID = lbxOffices.SelectedValue.ToString();
            string str_OfficeName = lbxOffices.Text;
            MibemexVariables.SetData<string>("OfficeID", str_OfficeID);
            MibemexVariables.SetData<string>("OfficeName", str_OfficeName);
            OfficeDatabase OfDb = new OfficeDatabase();
            OfDb.SaveLastOfficeToRegistry(str_OfficeID);

        }


        private void bttnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lbxOffices_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            // Intentionally left blank
        }

        /// <summary>
        /// The reload refilters from UserOfficeSet, where the office is now not Visible, so it
        /// stays out of the list.
        /// </summary>
        private void bttnRemoveOffice_Click(object sender, EventArgs e)
        {
            RemoveOffice();
            LoadOffices(false, "", "");

        }

        /// <summary>
        /// Does nothing when no office is selected. Otherwise it marks the office hidden for
        /// SelectedUser, removes it from OData, and refreshes the list so the selection moves and
        /// the Hide button state is recomputed.
        /// </summary>
        public void RemoveOffice()
        {
            if (lbxOffices.SelectedItem != null)
            {
                clsOfficesData office = (clsOfficesData)lbxOffices.SelectedItem;
                SelectedUser.SetOfficeVisibility(office.OfficeID, false);
                OData.Remove(office);
                UserOfficesChanged = true;
                ((CurrencyManager)lbxOffices.BindingContext[OData]).Refresh();

                if (lbxOffices.SelectedValue != null && lbxOffices.SelectedValue.ToString() == MibemexVariables.GetData<string>("OfficeID"))
                {
                    bttnRemoveOffice.Enabled = false;
                }
                else
                {
                    bttnRemoveOffice.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Passes OData to the picker. An Abort closes this form and returns at once. Otherwise the
        /// list is reloaded when the picker's ShowOffices is set, and is always refreshed before
        /// the Hide button state is updated.
        /// </summary>
        private void bttnBrowseForOffice_Click(object sender, EventArgs e)
        {
            using (frmOfficePicker frmoffpick = new frmOfficePicker(this, OData))
            {
                frmoffpick.onUnlock += Unlock;
                DialogResult resultOfficePicker = frmoffpick.ShowDialog(this);
                frmoffpick.onUnlock -= Unlock;
                if (resultOfficePicker == DialogResult.Abort)
                {
                    DialogResult = DialogResult.Abort;
                    Close();
                }
                else if (resultOfficePicker == DialogResult.OK)
                {
                    UserOfficesChanged = true;
                }
                if (resultOfficePicker == DialogResult.Abort)
                {
                    return;
                }
                if (frmoffpick.ShowOffices)
                {
                    LoadOffices(false, "", "");
                }
                ((CurrencyManager)lbxOffices.BindingContext[OData]).Refresh();
                if (lbxOffices.SelectedValue != null && lbxOffices.SelectedValue.ToString() == MibemexVariables.GetData<string>("OfficeID"))
                {
                    bttnRemoveOffice.Enabled = false;
                }
                else
                {
                    bttnRemoveOffice.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Processes the double-click event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lbxOffices_DoubleClick(object sender, EventArgs e)
        {
            // IndexFromPoint returns -1, or 65535 from the Windows list box, for a double-click
            // below the last item. Such clicks are ignored.
            int index = lbxOffices.IndexFromPoint((e as MouseEventArgs).Location);
            if (index >= 0 && index < lbxOffices.Items.Count)
            {
                HandleSelection(sender, e);
            }
        }

        /// <summary>
        /// Also fires when a refresh or a refill of OData moves the selection, which keeps the Hide
        /// button and SelectedOffice in step with the list.
        /// </summary>
        private void lbxOffices_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lbxOffices.SelectedValue != null && lbxOffices.SelectedValue.ToString() == MibemexVariables.GetData<string>("OfficeID"))
            {
                bttnRemoveOffice.Enabled = false;
            }
            else
            {
                bttnRemoveOffice.Enabled = true;
            }

            SelectedOffice = (clsOfficesData)lbxOffices.SelectedItem;
            
        }

        private void bttnHelpOffices_Click(object sender, EventArgs e)
        {
            frmHelp.ShowHelp("Create_Office.htm");
        }

        /// <summary>
        /// The designer sets KeyPreview to true, so F1 reaches this handler even when a child
        /// control has focus.
        /// </summary>
        private void frmOffices_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
                frmHelp.ShowHelp("Create_Office.htm");
        }

        public event System.EventHandler onUnlock;

        /// <summary>
        /// Shared by the Redacted panel and its label. OK unlocks the form. Abort sets
        /// DialogResult, which closes the modal form. Any other result leaves the form locked.
        /// </summary>
        private void Redacted_Click(object sender, EventArgs e)
        {
            frmUnlock frmUnlocking = new frmUnlock(SelectedUser);
            DialogResult unlockresult = frmUnlocking.ShowDialog(this);
            if (unlockresult == DialogResult.OK)
            {
                Locked = false;
            }
            else if (unlockresult == DialogResult.Abort)
            {
                DialogResult = DialogResult.Abort;
            }
        }

        private bool _locked = false;

        /// <summary>
        /// True brings Redacted, which spans the client area, to the front and gives it focus.
        /// False sends it behind panel1 and the other controls. Every assignment of false raises
        /// onUnlock, even if the form was already unlocked.
        /// </summary>
        public bool Locked
        {
            get
            {
                return _locked;
            }
            set
            {
                _locked = value;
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
        /// Re-raises onLock so that forms subscribed to this one lock as well.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
            if (onLock != null) onLock.Invoke(this, e);
        }

        public event EventHandler onLock;

        /// <summary>
        /// Attached to child dialogs' onUnlock while they are shown.
        /// </summary>
        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            if (onUnlock != null) onUnlock.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Detaching from LockSource here keeps a closed form from being locked by later onLock
        /// events.
        /// </summary>
        private void frmOffices_FormClosed(object sender, FormClosedEventArgs e)
        {
            FormSizer.SaveSize(this);
            CurrentScreen = Screen.FromPoint(Location);
            if (LockSource != null) LockSource.onLock -= Lock;

            if (SearchDebouncer != null) SearchDebouncer.Dispose();
        }

        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            SearchText = txtSearch.Text;
        }

        /// <summary>
        /// Takes the user's visible offices, keeps those whose lowercased OfficeName contains
        /// SearchText, and orders them by Office.Name. For example, with visible "Annex", hidden
        /// "Main" and the search "a", only "Annex" remains. The query is deferred, so Count and
        /// ToList each evaluate it. OData keeps the same instance the list box is bound to, which
        /// is why each refill is followed by a refresh.
        /// </summary>
        private void FilterOffices()
        {
            var MeetsSearchCriteria = string.IsNullOrEmpty(SearchText) ?
                SelectedUser.UserOfficeSet
                    .Where(o => o.Visible)
                    .OrderBy(o => o.Office.Name)
                    .Select(o => o.Office) :
                SelectedUser.UserOfficeSet
                    .Where(o => o.Visible && (o.OfficeName.ToLower().Contains(SearchText)))
                    .OrderBy(o => o.Office.Name)
                    .Select(o => o.Office);

            if (MeetsSearchCriteria.Count() > 0)
            {
                OData.Clear();
                OData.AddRange(MeetsSearchCriteria.ToList());
                ((CurrencyManager)lbxOffices.BindingContext[OData]).Refresh();
                HighlightOffice();
            }
            else
            {
                OData.Clear(); // Clear the list so we ask them to be more specific
                ((CurrencyManager)lbxOffices.BindingContext[OData]).Refresh();
            }
        }

        /// <summary>
        /// Clearing the text raises TextChanged, which sets SearchText to empty and leads through
        /// the debouncer to the full office list.
        /// </summary>
        private void bttnClearSearchOffice_Click(object sender, EventArgs e)
        {
            txtSearch.Text = string.Empty;
        }
    }
}
