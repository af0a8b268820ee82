/*
 * Shows a modal list of sync conflicts and possible matches, lets the user choose how each one is
 * resolved, and after Done leaves those choices in the public lists and dictionary for the caller.
 * On Load each conflict becomes a SyncConflictControl row and each possible match a
 * MergeMatchControl row, stacked down pnlConflicts by GetNextWhereLocation. The handlers find a
 * row's child controls by their Tag strings and mark the row resolved or not by appending "true"
 * or "false" to the row's own Tag; RunCheckAllRowsComplete enables Done only when no Tag ends in
 * "false". For user rows, a new ID that isn't already taken opens the row's password group, whose
 * two boxes must match and pass the stored password settings. bttnDone_Click then reads every
 * row's radio buttons, grids and text boxes and sorts the source or target Data into the add,
 * update, exclude or match results.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Mibemex.UIControls;
using System.Text.RegularExpressions;
using Mibemex.Business.Sync;
using System.Security.Cryptography;
using Mibemex.DataAccess.Office.User;

using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Password_Settings;

namespace Mibemex.Business
{
    public partial class frmSyncConflictInterface : Form
    {
        /// <summary>
        /// One conflicting record: the target and source values go into the two grids as single
        /// rows, so each array must hold its values in the same order as the column names.
        /// </summary>
        public struct conflict
        {
            public object[] target;
            public object[] source;
            public string[] columns;

            /// <summary>
            /// The constructor is private, so code outside the struct fills the public fields
            /// directly instead of calling it.
            /// </summary>
            private conflict(object[] t, object[] s, string[] c)
            {
                target = t;
                source = s;
                columns = c;
            }
        }

        /// <summary>
        /// One resolved row as bttnDone_Click returns it: the row's hidden "Data" value, plus the
        /// new ID, password and add check box state for rows that are added back.
        /// </summary>
        public struct dataInfo
        {
            /// <summary>
            /// Value from the row's "Data" column, taken from the source grid or the target grid
            /// depending on the choice.
            /// </summary>
            public object data;
            public string newID;
            /// <summary>
            /// Null when the row's first password box is not visible at Done time, such as when its
            /// group box is hidden.
            /// </summary>
            public string newPwd;
            public bool addUserStuff;
        }

        /// <summary>
        /// After Done, holds the Data of the last conflict row processed, in the order the rows sit
        /// in the panel's Controls collection.
        /// </summary>
        public object indvRowSelectedData;
        private bool isUserImport = false;
        private bool adminPwdRqd = false;
        private bool alreadyEnteredAdminPassword = false;

        /// <summary>
        /// The public lists and dictionary start empty and are only filled by bttnDone_Click, so
        /// the caller should read them after ShowDialog returns OK.
        /// </summary>
        public List<dataInfo> dataToAddToServer = new List<dataInfo>();
        public List<dataInfo> dataToUpdateOnServer = new List<dataInfo>();
        public List<dataInfo> dataToExclude = new List<dataInfo>();
        /// <summary>
        /// Maps a match row's source Data to its target Data when the user keeps the target;
        /// Dictionary.Add throws if two match rows share the same source Data.
        /// </summary>
        public Dictionary<object, object> oldToNewRangeForMatch = new Dictionary<object, object>();

        /// <summary>
        /// Pairs of (ID, display value); an entered ID is compared with Item1, and with the whole
        /// pair using the row's source "Display" value.
        /// </summary>
        private List<Tuple<string, string>> addedItemsWithVal;

        private bool _CanCancel;

        /// <summary>
        /// Set while code empties the password boxes, so txtNewPwd2_TextChanged ignores those
        /// programmatic changes.
        /// </summary>
        private bool pwdClearing = false;
        /// <summary>
        /// Set by AddConflictRow to "Users" or "Specialties" and shared by all rows; with mixed
        /// rows, the last row that sets it wins.
        /// </summary>
        private string area = "";
        private bool addNewUsersData = true;

        private List<conflict> conflicts = new List<conflict>();
        private List<conflict> possibleMatches = new List<conflict>();

        /// <summary>
        /// Position of the next row added to the panel; starts at (3, 3) and moves down with each
        /// row.
        /// </summary>
        private Point nextWhereLocation = new Point(3, 3);

        /// <summary>
        /// Builds a dialog for a list of conflicts; isUserImport changes the radio buttons of every
        /// row and promptAdmin asks for an administrator once before a new user ID is accepted.
        /// </summary>
        public frmSyncConflictInterface(List<Tuple<string, string>> addedItemsWithVal, List<conflict> conflicts, bool isUserImport = false, bool promptAdmin = false, bool AllowCancel = false)
        {
            InitializeComponent();

            this.addedItemsWithVal = addedItemsWithVal;
            this.conflicts = conflicts;
            this.isUserImport = isUserImport;
            this.adminPwdRqd = promptAdmin;
            this.CanCancel = AllowCancel;
        }
        /// <summary>
        /// Builds a dialog that shows the conflicts first and then the possible matches below them.
        /// </summary>
        public frmSyncConflictInterface(List<Tuple<string, string>> addedItemsWithVal, List<conflict> conflicts, List<conflict> possibleMatches, bool AllowCancel = false)
        {
            InitializeComponent();

            this.addedItemsWithVal = addedItemsWithVal;
            this.conflicts = conflicts;
            this.possibleMatches = possibleMatches;
            this.CanCancel = AllowCancel;
        }

        /// <summary>
        /// Builds a dialog for a single conflict by adding it to the field's empty list.
        /// </summary>
        public frmSyncConflictInterface(List<Tuple<string, string>> addedItemsWithVal, conflict conflict, bool AllowCancel = false)
        {
            InitializeComponent();

            this.addedItemsWithVal = addedItemsWithVal;
            this.conflicts.Add(conflict);
            this.CanCancel = AllowCancel;
        }

        /// <summary>
        /// The Cancel button starts disabled and hidden in the designer, so only a true value shows
        /// it; setting false later does not hide it again.
        /// </summary>
        private bool CanCancel
        {
            get
            {
                return this._CanCancel;
            }

            set
            {
                this._CanCancel = value;

                if (value == true)
                {
                    this.bttnCancel.Enabled = true;
                    this.bttnCancel.Visible = true;
                }
            }
        }

        /// <summary>
        /// Builds one conflict row: columns and data go into both grids, radio button texts and
        /// event handlers depend on which column names are present, and the row is placed below the
        /// rows added before it.
        /// </summary>
        private void AddConflictRow(object[] target, object[] source, string[] columns)
        {
            // Scrolls the panel back to the top first, because a child's Location is measured from
            // the panel's scrolled origin and would otherwise be shifted by the current scroll
            // offset.
            pnlConflicts.AutoScrollPosition = new Point(0, 0);

            var conflictControlRow = new SyncConflictControl();

            // Appending "true" starts the row as resolved, so a row needing no input never blocks
            // Done.
            conflictControlRow.Tag = (conflictControlRow.Tag).ToString() + "true";

            // Each column name is used both as the column's key and as its header, so later
            // lookups such as Columns["Data"] use the same name.
            foreach (string c in columns)
            {
                conflictControlRow.dgvSource.Columns.Add(c, c);
                conflictControlRow.dgvTarget.Columns.Add(c, c);
            }

			// For user imports, source data can't be chosen for a same user: that option is hidden
			// and using the target is selected by default.
			if(this.isUserImport == true)
			{
				conflictControlRow.rbtnSameUseSource.Visible = false;
				conflictControlRow.rbtnSameUseTarget.Checked = true;
				conflictControlRow.rbtnSameUseTarget.Text = "Same User (use Target data)";
			}

            // Rows with a "Visit ID" column cannot be resolved as different records, only by
            // choosing source or target.
            if(columns.Contains("Visit ID"))
            {
                conflictControlRow.rbtnDifferent.Enabled = false;
                conflictControlRow.rbtnSameUseSource.Text = "Use Source";
                conflictControlRow.rbtnSameUseTarget.Text = "Use Target (don't update visit)";
            }

            // Only rows with a UserID column and a name column get the user handlers for the new
            // ID and password fields.
            if (columns.Contains("UserID"))
            {
                if (columns.Contains("FirstName") || columns.Contains("UserName"))
                {
                    conflictControlRow.rbtnDifferent.CheckedChanged += new EventHandler(rbtnDifferent_CheckedChanged);

                    conflictControlRow.cbxAddUserVisits.CheckedChanged += new EventHandler(cbxAddUserVisits_CheckedChanged);

                    conflictControlRow.txtNewPwd.Leave += new EventHandler(txtNewPwd_Leave);
                    conflictControlRow.txtNewPwd2.Leave += new EventHandler(txtNewPwd2_Leave);
                    conflictControlRow.txtNewPwd2.TextChanged += new EventHandler(txtNewPwd2_TextChanged);

                    area = "Users";
                }
            }

            // Checked after the user columns, so a row with both sets of columns leaves area as
            // "Specialties".
            if (columns.Contains("Specialty Number"))
            {
                area = "Specialties";
            }

            // The ID handlers are attached before DefaultNewID is copied into the box below, so
            // that copy already fires txtNewID_TextChanged.
            conflictControlRow.txtNewID.TextChanged += new EventHandler(txtNewID_TextChanged);
            conflictControlRow.txtNewID.Leave += new EventHandler(txtNewID_Leave);

            // The "Data" and "Display" columns stay in the grids but are hidden; bttnDone_Click
            // and the ID handlers still read their values from row 0.
            if (columns.Contains("Data"))
            {
                conflictControlRow.dgvTarget.Columns["Data"].Visible = false;
                conflictControlRow.dgvSource.Columns["Data"].Visible = false;
            }

            if (columns.Contains("Display"))
            {
                conflictControlRow.dgvTarget.Columns["Display"].Visible = false;
                conflictControlRow.dgvSource.Columns["Display"].Visible = false;
            }

            // Rows.Add takes the array as cell values in column order, so each grid gets exactly
            // one row at index 0.
            conflictControlRow.dgvSource.Rows.Add(source);
            conflictControlRow.dgvTarget.Rows.Add(target);

            if (columns.Contains("DefaultNewID"))
            {
                conflictControlRow.dgvTarget.Columns["DefaultNewID"].Visible = false;
                conflictControlRow.dgvSource.Columns["DefaultNewID"].Visible = false;

                // Prefills the new ID from the target row's DefaultNewID cell; this needs the row
                // added above, since it reads row 0.
                conflictControlRow.txtNewID.Text = conflictControlRow.dgvTarget["DefaultNewID", 0].Value.ToString();
            }

            // Reserves the row's height plus a 5 pixel gap for the next row.
            var whereLocation = GetNextWhereLocation(conflictControlRow.Height);

            conflictControlRow.Location = whereLocation;
            conflictControlRow.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));

            pnlConflicts.Controls.Add(conflictControlRow);
        }

        /// <summary>
        /// Builds one possible match row the same way as a conflict row, with hidden Data and
        /// Display columns, but without the ID, password or area handling.
        /// </summary>
        private void AddPotentialMatchRow(object[] target, object[] source, string[] columns)
        {
            pnlConflicts.AutoScrollPosition = new Point(0, 0);

            var matchControlRow = new MergeMatchControl();

            // Starts the row as resolved, like conflict rows, so match rows never block Done.
            matchControlRow.Tag = (matchControlRow.Tag).ToString() + "true";

            foreach (string c in columns)
            {
                matchControlRow.dgvSource.Columns.Add(c, c);
                matchControlRow.dgvTarget.Columns.Add(c, c);
            }

            if (columns.Contains("Data"))
            {
                matchControlRow.dgvTarget.Columns["Data"].Visible = false;
                matchControlRow.dgvSource.Columns["Data"].Visible = false;
            }

            if (columns.Contains("Display"))
            {
                matchControlRow.dgvTarget.Columns["Display"].Visible = false;
                matchControlRow.dgvSource.Columns["Display"].Visible = false;
            }

            matchControlRow.dgvSource.Rows.Add(source);
            matchControlRow.dgvTarget.Rows.Add(target);

            var whereLocation = GetNextWhereLocation(matchControlRow.Height);

            matchControlRow.Location = whereLocation;
            matchControlRow.Anchor = (AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right));

            pnlConflicts.Controls.Add(matchControlRow);
        }

        /// <summary>
        /// Re-checks a user row's new ID on each keystroke; only the "Users" area is checked here,
        /// and any other area just enables Done.
        /// </summary>
        private void txtNewID_TextChanged(object sender, EventArgs e)
        {
            TextBox txtNewID = (TextBox)sender;

            if (this.area == "Users")
            {
                // Parent.Parent is the conflict row, since the text box sits inside the row's
                // group tagged "2".
                if (txtNewID.Text.Trim() != "")
                {
                    // The source grid's hidden "Display" cell in row 0 is paired with the entered
                    // ID to find an exact match in addedItemsWithVal.
                    string sourceVal = txtNewID.Parent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "source")
                        .Select(o => ((DataGridView)o)["Display", 0].Value.ToString()).FirstOrDefault();

                    // Tuple is a reference type, so this is null when no added item has this ID.
                    var isRecentlyAdded = this.addedItemsWithVal.Where(o => o.Item1 == txtNewID.Text).FirstOrDefault();

                    // Tuple equality compares both items, so this is true only when the ID was
                    // added with this same display value; the row then needs no password and is
                    // resolved.
                    if (this.addedItemsWithVal.Contains(Tuple.Create(txtNewID.Text, sourceVal)))
                    {
                        txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "true";

                        this.SetPWDBoxes(txtNewID.Parent.Parent, new int[] { 4, 1 });

                        this.RunCheckAllRowsComplete();
                    }
                    else if (isRecentlyAdded != null)
                    {
                        // The ID was already added for another value, so the row is blocked and
                        // its password boxes are cleared and hidden.
                        txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "false";

                        this.SetPWDBoxes(txtNewID.Parent.Parent, new int[] { 4, 1 });

                        bttnDone.Enabled = false;
                    }
                    else
                    {
                        // An ID not yet added needs a new user, so the row is blocked until the
                        // passwords are entered.
                        txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "false";

                        bttnDone.Enabled = false;

                        this.SetPWDBoxes(txtNewID.Parent.Parent, new int[] { 4, 2 }); //tells the UI to blank the password boxes and only show the needed controls for add/update user
                    }
                }
                else
                {
                    // A blank ID blocks the row and hides the password boxes.
                    txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "false";

                    bttnDone.Enabled = false;

                    this.SetPWDBoxes(txtNewID.Parent.Parent, new int[] { 4, 1 });
                }
            }
            else
            {
                // Outside the Users area, typing alone enables Done; txtNewID_Leave does the
                // duplicate and length checks.
                bttnDone.Enabled = true;
            }
        }

        /// <summary>
        /// Fully checks a new ID when its box loses focus: it rejects blanks and duplicates with a
        /// message and returns focus, and for user rows with a new ID it may ask for an
        /// administrator and then opens the password group.
        /// </summary>
        private void txtNewID_Leave(object sender, EventArgs e)
        {
            TextBox txtNewID = (TextBox)sender;

            // True when a child tagged "1" or "3" of the row's group tagged "1" reports Focused;
            // FirstOrDefault of a bool gives false when none does.
            var passwordFocused = txtNewID.Parent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "1")                         
                        .Select(o => o.Controls.Cast<Control>().Where(p => p.Tag != null && (p.Tag.ToString() == "1" || p.Tag.ToString() == "3")).Where(q => q.Focused)
                            .Select(q => q != null).FirstOrDefault()).FirstOrDefault();

            // True when a checked check box in the row's group tagged "1" reports Focused.
            var showUserUpdateConfirmationFocused = ((Control)sender).Parent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "1")
            .Select(o => o.Controls.Cast<Control>().Where(p => p is CheckBox && ((CheckBox)p).Checked == true && p.Focused).Select(p => (CheckBox)p).FirstOrDefault() != null).FirstOrDefault();

            if (passwordFocused == false && (showUserUpdateConfirmationFocused == false || area != "Users"))
            {
                // Unticking a row's add check box disables that row's ID box, so these checks are
                // turned off for Users only in that row.
                if (txtNewID.Enabled || area != "Users")
                {
                    // Trim means an ID of only spaces counts as blank.
                    if (txtNewID.Text.Trim() != "")
                    {
                        string sourceVal = txtNewID.Parent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "source")
                        .Select(o => ((DataGridView)o)["Display", 0].Value.ToString()).FirstOrDefault();

                        var isRecentlyAdded = this.addedItemsWithVal.Where(o => o.Item1 == txtNewID.Text).FirstOrDefault();

                        // True when the ID was already added with this row's display value; such
                        // an ID is accepted even if another row shows it.
                        bool newIDWasRecentlyAddedProcessed = this.addedItemsWithVal.Contains(Tuple.Create(txtNewID.Text, sourceVal));

                        // Goes on when the ID is either an exact earlier pair or not used by any
                        // added item; an ID added with another value goes to the "already in use"
                        // branch at the end.
                        if (newIDWasRecentlyAddedProcessed || isRecentlyAdded == null)
                        {
                            // Collects, for each conflict row, the first visible text box in its
                            // group tagged "2" other than this one; for this row that gives null,
                            // so only other rows' IDs can match.
                            var customIDsFromRows = pnlConflicts.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString().StartsWith("conflictControl"))
                         .Select(o => o.Controls.Cast<Control>().Where(p => p.Tag != null && p.Tag.ToString() == "2")
                            .Select(p => p.Controls.Cast<Control>().Where(q => q is TextBox && q != txtNewID && q.Visible == true)
                            .Select(q => q.Text).FirstOrDefault()).FirstOrDefault()).ToList();

                            // The same ID typed into two rows is rejected, and focus returns here
                            // before any other check.
                            if (customIDsFromRows.Contains(txtNewID.Text) && newIDWasRecentlyAddedProcessed == false)
                            {
                                txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "false";

                                bttnDone.Enabled = false;

                                MessageBox.Show(this, "The entered ID is already in use.");

                                txtNewID.Focus();

                                return;
                            }
                            else if (newIDWasRecentlyAddedProcessed == true)
                            {
                                // An exact earlier pair resolves the row without a password.
                                txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "true";

                                this.SetPWDBoxes(txtNewID.Parent.Parent, new int[] { 4, 1 });

                                this.RunCheckAllRowsComplete();
                            }
                            else if (isRecentlyAdded == null && this.area == "Users")
                            {
                                txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "false";

                                bttnDone.Enabled = false;

                                var formGroup = txtNewID.Parent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "4" && o is GroupBox).Select(o => (GroupBox)o).FirstOrDefault();

                                // The administrator check is asked at most once per dialog;
                                // alreadyEnteredAdminPassword keeps a success for every later row.
                                if (this.adminPwdRqd == true && alreadyEnteredAdminPassword == false)
                                {
                                    using (var frm = new frmUnlock(null))
                                    {
                                        frm.bttnShutDown.Visible = false;
                                        frm.Text = "Administrator Required to Add User to Server";
                                        if (frm.ShowDialog() != DialogResult.OK)
                                        {
                                            // Cancelling the unlock dialog leaves the row blocked
                                            // and the password group closed, with focus back on
                                            // the ID.
                                            txtNewID.Focus();
                                            MyFilter.SuppressKeys = false;
                                            return;
                                        }
                                        else
                                        {
                                            this.alreadyEnteredAdminPassword = true;
                                        }
                                    }
                                }
                                
                                // Action 3 focuses the first password box and checks the current
                                // passwords, so a row whose boxes are already filled can be
                                // resolved at once.
                                if (formGroup != null)
                                {
                                    formGroup.Visible = true;

                                    this.SetPWDBoxes(txtNewID.Parent.Parent, new int[] { 3 });

                                }
                            }
                            else if (isRecentlyAdded == null && this.area == "Specialties")
                            {
                                // Specialty numbers longer than 10 characters after trimming are
                                // rejected; shorter ones change nothing here.
                                if (txtNewID.Text.Trim().Length > 10)
                                {
                                    txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "false";

                                    bttnDone.Enabled = false;

                                    MessageBox.Show(this, "The Specialty Number can not be longer than 10 characters.");

                                    txtNewID.Focus();
                                }
                            }
                            else
                            {
                                // In any other area, an ID no added item uses resolves the row.
                                txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "true";

                                this.SetPWDBoxes(txtNewID.Parent.Parent, new int[] { 4, 1 });

                                this.RunCheckAllRowsComplete();
                            }
                        }
                        else
                        {
                            // The ID is in addedItemsWithVal with a different display value.
                            txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "false";

                            bttnDone.Enabled = false;

                            MessageBox.Show(this, "The entered ID is already in use.");

                            txtNewID.Focus();
                        }
                    }
                    else
                    {
                        txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "false";

                        bttnDone.Enabled = false;

                        MessageBox.Show(this, "The ID may not be blank. Please enter a valid ID before exiting this field.");

                        txtNewID.Focus();
                    }
                }
            }
            else if (passwordFocused)
            {
                // Reached when focus is on a control tagged "1" or "3" in the row's group tagged
                // "1", or on a checked check box there in the Users area; the row is then resolved
                // and its password boxes are cleared and hidden.
                txtNewID.Parent.Parent.Tag = (txtNewID.Parent.Parent.Tag).ToString() + "true";

                this.SetPWDBoxes(txtNewID.Parent.Parent, new int[] { 4, 1 });

                this.RunCheckAllRowsComplete();
            }
        }

        /// <summary>
        /// Runs the given actions in order on the row's password group tagged "4": 1 hides it, 2
        /// shows it, 3 focuses the first box and checks both, 4 empties both boxes, 5 focuses the
        /// second box and checks both. For example { 4, 2 } empties the boxes and then shows the
        /// group.
        /// </summary>
        private void SetPWDBoxes(Control conflictControlRow, int[] actions)
        {
            var passwordBox = conflictControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "4" && o is GroupBox).Select(o => (GroupBox)o).FirstOrDefault();

            if (passwordBox != null)
            {
                var pwd1 = passwordBox.Controls.Cast<Control>().Where(o => o is TextBox && o.Tag != null && o.Tag.ToString() == "1").Select(o => (TextBox)o).FirstOrDefault();

                var pwd2 = passwordBox.Controls.Cast<Control>().Where(o => o is TextBox && o.Tag != null && o.Tag.ToString() == "2").Select(o => (TextBox)o).FirstOrDefault();

                // When both boxes are not found, the actions run only if the list holds neither 3
                // nor 4.
                if ((pwd1 != null && pwd2 != null) || (!actions.Contains(3) && !actions.Contains(4)))
                {
                    foreach (int action in actions)
                    {
                        switch (action)
                        {
                            case 1:

                                passwordBox.Visible = false;

                                break;

                            case 2:

                                passwordBox.Visible = true;

                                break;

                            case 3:

                                pwd1.Focus();

                                RunVerifyPasswordWithoutErrors(pwd1.Text, pwd2.Text, pwd1.Parent.Parent);

                                break;

                            case 4:

                                // pwdClearing stops txtNewPwd2_TextChanged from checking, and
                                // possibly showing an error, while the boxes are emptied.
                                this.pwdClearing = true;

                                pwd1.Text = "";
                                pwd2.Text = "";

                                this.pwdClearing = false;

                                break;

                            case 5:
                                
                                pwd2.Focus();

                                RunVerifyPasswordWithoutErrors(pwd1.Text, pwd2.Text, pwd1.Parent.Parent);

                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks two passwords without showing a message, appends the verdict to the row's Tag,
        /// and returns it; mismatched passwords fail before the settings are read.
        /// </summary>
        private bool RunVerifyPasswordWithoutErrors(string pwd1, string pwd2, Control conflictRow)
        {
            if (pwd1 == pwd2)
            {
                // The password settings are loaded again on each check, so changes to them apply
                // to the next check.
                var PasswordSettingsData = new PasswordSettings().GetPasswordSettings();

                if (VerifyPasswordRequirements(pwd1, pwd2, PasswordSettingsData, false))
                {
                    conflictRow.Tag = (conflictRow.Tag).ToString() + "true";

                    this.RunCheckAllRowsComplete();

                    return true;
                }
                else
                {
                    conflictRow.Tag = conflictRow.Tag.ToString() + "false";

                    bttnDone.Enabled = false;

                    return false;
                }
            }
            else
            {
                conflictRow.Tag = (conflictRow.Tag).ToString() + "false";

                bttnDone.Enabled = false;

                return false;
            }
        }
        /// <summary>
        /// Enables Done only when no panel child's Tag ends in "false". Since each verdict is
        /// appended, only the latest one counts: a Tag ending "falsetrue" is resolved, one ending
        /// "truefalse" is not.
        /// </summary>
        private void RunCheckAllRowsComplete()
        {
            var allRowsComplete = pnlConflicts.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString().EndsWith("false")).FirstOrDefault();

            if (allRowsComplete == null)
                bttnDone.Enabled = true;
            else
                bttnDone.Enabled = false;
        }

        /// <summary>
        /// When the row's first check box in its group tagged "1" is ticked and not focused,
        /// leaving the first password box moves focus to the second box and checks both; otherwise
        /// both boxes are emptied.
        /// </summary>
        private void txtNewPwd_Leave(object sender, EventArgs e)
        {
            var newIDFocused = ((Control)sender).Parent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "1")
            .Select(o => (CheckBox)o.Controls.Cast<Control>().Where(p => p is CheckBox).FirstOrDefault()).FirstOrDefault();

            if (newIDFocused != null && newIDFocused.Checked == true && newIDFocused.Focused == false)  //Still adding a new user -- verify other values
            {
                this.SetPWDBoxes(((Control)sender).Parent.Parent, new int[] { 5 });
            }
            else
            {
                this.SetPWDBoxes(((Control)sender).Parent.Parent, new int[] { 4 });
            }
        }

        /// <summary>
        /// Checks the passwords when the second box loses focus, with the same check box test as
        /// txtNewPwd_Leave; a failure empties both boxes and puts focus back in the first.
        /// </summary>
        private void txtNewPwd2_Leave(object sender, EventArgs e)
        {
            var newIDFocused = ((Control)sender).Parent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "1")
            .Select(o => (CheckBox)o.Controls.Cast<Control>().Where(p => p is CheckBox).FirstOrDefault()).FirstOrDefault();

            var pwd1 = ((Control)sender).Parent.Controls.Cast<Control>().Where(o => o is TextBox && o.Tag != null && o.Tag.ToString() == "1")
            .Select(o => (TextBox)o).FirstOrDefault();

            var pwd2 = ((Control)sender).Parent.Controls.Cast<Control>().Where(o => o is TextBox && o.Tag != null && o.Tag.ToString() == "2")
            .Select(o => (TextBox)o).FirstOrDefault();

            if (newIDFocused != null && newIDFocused.Checked == true && newIDFocused.Focused == false)  //Still adding a new user -- verify other values
            {
                if (pwd1 != null && pwd2 != null) //validate new-user passwords
                {
                    // The check runs silently, so a password that matches but breaks a rule blocks
                    // the row with no message here; only a mismatch is reported.
                    if (!this.RunVerifyPasswordWithoutErrors(pwd1.Text, pwd2.Text, pwd1.Parent.Parent))
                    {
                        newIDFocused.Parent.Parent.Tag = (newIDFocused.Parent.Parent.Tag).ToString() + "false";

                        bttnDone.Enabled = false;

                        this.pwdClearing = true;

                        if (pwd1.Text != pwd2.Text)
                            MessageBox.Show(this, "The user's password did not meet requirements.\nPasswords must match.", "Password Requirements Not Met");

                        pwd1.Text = "";
                        pwd2.Text = "";

                        pwd1.Focus();

                        this.pwdClearing = false;
                    }
                    else
                    {
                        newIDFocused.Parent.Parent.Tag = (newIDFocused.Parent.Parent.Tag).ToString() + "true";

                        this.RunCheckAllRowsComplete();
                    }
                }
            }
            else
            {
                // Without the ticked check box, the row is blocked and any typed passwords are
                // discarded.
                newIDFocused.Parent.Parent.Tag = (newIDFocused.Parent.Parent.Tag).ToString() + "false";

                bttnDone.Enabled = false;

                if (pwd1 != null && pwd2 != null) //clear pwd boxes otherwise
                {
                    this.pwdClearing = true;

                    pwd1.Text = "";
                    pwd2.Text = "";

                    this.pwdClearing = false;
                }
            }
        }

        /// <summary>
        /// Checks the passwords as the second box is typed in, once its text equals the first box;
        /// unlike the Leave handlers, this check shows a message listing every rule broken.
        /// </summary>
        private void txtNewPwd2_TextChanged(object sender, EventArgs e)
        {
            if (!this.pwdClearing)
            {
                TextBox pwd2 = (TextBox)sender;

                // The first box is looked up among the second box's siblings by Tag "1".
                var pwd1 = pwd2.Parent.Controls.Cast<Control>().Where(o => o is TextBox && o.Tag != null && o.Tag.ToString() == "1")
                    .Select(o => (TextBox)o).FirstOrDefault().Text;

                if (pwd2.Text == pwd1)
                {
                    var PasswordSettingsData = new PasswordSettings().GetPasswordSettings();

                    // With showErros left true, a failure shows its message while the user is
                    // still typing; for example, if MIN_LENGTH were 8, typing "abc" into both
                    // boxes would report "8 or more characters".
                    if (VerifyPasswordRequirements(pwd1, pwd2.Text, PasswordSettingsData))
                    {
                        pwd2.Parent.Parent.Tag = (pwd2.Parent.Parent.Tag).ToString() + "true";

                        this.RunCheckAllRowsComplete();
                    }
                    else
                    {
                        pwd2.Parent.Parent.Tag = (pwd2.Parent.Parent.Tag).ToString() + "false";

                        bttnDone.Enabled = false;
                    }
                }
                else
                {
                    pwd2.Parent.Parent.Tag = (pwd2.Parent.Parent.Tag).ToString() + "false";

                    bttnDone.Enabled = false;
                }
            }
        }

        /// <summary>
        /// Collects every rule the password breaks and passes only when none are broken; showErros
        /// decides whether they are listed in one message box.
        /// </summary>
        private bool VerifyPasswordRequirements(string password1, string password2, IEnumerable<clsPasswordSettingsData> PasswordSettingsData, bool showErros = true)
        {
            List<string> errors = new List<string>();

            // First throws if a setting name is missing, and Int32.Parse throws if its value is
            // not a whole number.
            var minLength = Int32.Parse(PasswordSettingsData.Where(o => o.PasswordSettingName == "MIN_LENGTH").First().PasswordSettingValue);
            var maxLength = Int32.Parse(PasswordSettingsData.Where(o => o.PasswordSettingName == "MAX_LENGTH").First().PasswordSettingValue);
            // PASSWORD_REQUIREMENTS is a ';' separated list; empty entries are dropped, so a value
            // like "M;;S" gives two rules.
            string[] requirements = PasswordSettingsData.Where(o => o.PasswordSettingName == "PASSWORD_REQUIREMENTS").First().PasswordSettingValue.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

            if (password2 != password1)
                errors.Add("Matching passwords");

            if (password1.Length < minLength)
                errors.Add(minLength.ToString() + " or more characters");

            // A MAX_LENGTH of zero or less means there is no upper limit.
            if (maxLength > 0)
                if (password1.Length > maxLength)
                    errors.Add(maxLength.ToString() + " or fewer characters");

            // Only the first letter of each entry picks its rule: 'M' needs a lower and an upper
            // case letter, 'A' a letter and a digit, 'S' a special character; other letters add no
            // rule. For example, with "M;S", "password1" breaks both rules and gets two errors.
            foreach (string pwdReqs in requirements)
            {
                switch (pwdReqs[0])
                {
                    case 'M':

                        Regex mixedCase = new Regex(@"^(?=.*[a-z])(?=.*[A-Z]).{0,}$");

                        if (!mixedCase.IsMatch(password1))
                            errors.Add("Mixed case");

                        break;

                    case 'A':

                        Regex alphaNumeric = new Regex(@"^(?=.*\d)(?=.*[a-zA-Z]).{0,}$");

                        if (!alphaNumeric.IsMatch(password1))
                            errors.Add("Alphanumeric characters");

                        break;

                    case 'S':

                        Regex specialChar = new Regex(@"^(?=.*[.,:;@#^\[\]()<>*$-+?_&=!%{}/\\|]).{0,}$");

                        if (!specialChar.IsMatch(password1))
                            errors.Add("Special characters");

                        break;
                }
            }

            if (errors.Count < 1)  //passes all visible rules
            {
                return true;
            }
            else
            {
                if (showErros == true)
                {
                    StringBuilder sbErrors = new StringBuilder();

                    sbErrors.AppendLine("The user's password did not meet requirements.\nPasswords must contain:");

                    foreach (string error in errors)
                        sbErrors.AppendLine("  " + error);

                    MessageBox.Show(this, sbErrors.ToString(), "Password Requirements Not Met");
                }

                return false;
            }
        }

        /// <summary>
        /// CheckedChanged fires both when the button is checked and when it is unchecked, so both
        /// states are handled: checking it asks for a new user, unchecking it resolves the row.
        /// </summary>
        private void rbtnDifferent_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is RadioButton)
            {
                RadioButton rbtnDifferent = (RadioButton)sender;

                CheckBox cbxAddUserVisits = rbtnDifferent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "4" && o is CheckBox)
                    .Select(o => (CheckBox)o).FirstOrDefault();

                // Ticking the add check box fires cbxAddUserVisits_CheckedChanged, which enables
                // the ID box and opens the password group; the row stays blocked until a valid ID
                // and password are given.
                if (rbtnDifferent.Checked == true)
                {
                    if (cbxAddUserVisits != null)
                    {
                        cbxAddUserVisits.Visible = true;
                        cbxAddUserVisits.Checked = true;
                    }

                    rbtnDifferent.Parent.Parent.Tag = (rbtnDifferent.Parent.Parent.Tag).ToString() + "false";

                    bttnDone.Enabled = false;
                }
                else
                {
                    // The check box is only hidden, not unticked, so its state is kept if the user
                    // selects this option again.
                    if (cbxAddUserVisits != null)
                        cbxAddUserVisits.Visible = false;

                    rbtnDifferent.Parent.Parent.Tag = (rbtnDifferent.Parent.Parent.Tag).ToString() + "true";

                    this.SetPWDBoxes(rbtnDifferent.Parent.Parent, new int[] { 4, 1 });

                    this.RunCheckAllRowsComplete();
                }
            }
        }

        /// <summary>
        /// Ticking the row's add check box enables the ID and password boxes and blocks the row
        /// until they are valid; unticking it disables and empties them and resolves the row.
        /// </summary>
        private void cbxAddUserVisits_CheckedChanged(object sender, EventArgs e)
        {
            if (sender is CheckBox)
            {
                CheckBox cbxAddUserVisits = (CheckBox)sender;

                // The new ID box is the first text box in the row's group tagged "2"; the password
                // boxes are the ones tagged "1" and "2" in the group tagged "4".
                var txtNewID = cbxAddUserVisits.Parent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "2")
                    .Select(o => o.Controls.Cast<Control>().Where(p => p is TextBox).Select(p => (TextBox)p).FirstOrDefault()).FirstOrDefault();

                var txtNewPwd = ((Control)sender).Parent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "4")
                    .Select(o => (TextBox)o.Controls.Cast<Control>().Where(p => p is TextBox && p.Tag != null && p.Tag.ToString() == "1")
                    .FirstOrDefault()).FirstOrDefault();

                var txtNewPwd2 = ((Control)sender).Parent.Parent.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "4")
                    .Select(o => (TextBox)o.Controls.Cast<Control>().Where(p => p is TextBox && p.Tag != null && p.Tag.ToString() == "2")
                    .FirstOrDefault()).FirstOrDefault();

                if (cbxAddUserVisits.Checked == true)
                {
                    cbxAddUserVisits.Parent.Parent.Tag = (cbxAddUserVisits.Parent.Parent.Tag).ToString() + "false";

                    this.SetPWDBoxes(cbxAddUserVisits.Parent.Parent, new int[] { 4, 2 });

                    bttnDone.Enabled = false;

                    if (txtNewPwd != null && txtNewPwd2 != null)
                    {
                        txtNewPwd.Enabled = true;
                        txtNewPwd2.Enabled = true;
                    }

                    if (txtNewID != null)
                    {
                        txtNewID.Enabled = true;

                        txtNewID.Focus();
                    }

                    // addNewUsersData is a single form-wide flag, so it holds the state of the
                    // last check box changed in any row.
                    addNewUsersData = true;
                }
                else
                {
                    // The boxes are emptied under pwdClearing so their TextChanged handler doesn't
                    // check them.
                    if (txtNewPwd != null && txtNewPwd2 != null)
                    {
                        txtNewPwd.Enabled = false;
                        txtNewPwd2.Enabled = false;

                        this.pwdClearing = true;

                        txtNewPwd.Text = "";
                        txtNewPwd2.Text = "";

                        this.pwdClearing = false;
                    }

                    if (txtNewID != null)
                    {
                        txtNewID.Enabled = false;
                    }

                    addNewUsersData = false;

                    cbxAddUserVisits.Parent.Parent.Tag = (cbxAddUserVisits.Parent.Parent.Tag).ToString() + "true";

                    this.SetPWDBoxes(cbxAddUserVisits.Parent.Parent, new int[] { 4, 1 });

                    this.RunCheckAllRowsComplete();
                }
            }
        }


        /// <summary>
        /// Returns the current slot and moves the next one down; Point is a struct, so the returned
        /// copy is unaffected. From (3, 3) with a height of 100, the row goes at (3, 3) and the
        /// next at (3, 108).
        /// </summary>
        private Point GetNextWhereLocation(int controlHeight)
        {
            Point whereLocation = nextWhereLocation;
            nextWhereLocation.Y += controlHeight + 5;
            return whereLocation;
        }

        /// <summary>
        /// Turns each row's choices into the results and closes the dialog with OK. Done is enabled
        /// only when RunCheckAllRowsComplete finds no row ending in "false".
        /// </summary>
        private void bttnDone_Click(object sender, EventArgs e)
        {
            // Only panel children whose Tag starts with "conflictControl" are read here; match
            // rows are read in the second loop.
            foreach (Control conflictControlRow in pnlConflicts.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString().StartsWith("conflictControl")))
            {
                // The radio button tagged "2" in the row's group tagged "1" means add back; the
                // one tagged "1", checked in the next branch, means replace.
                if (conflictControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "1").Select(o => o.Controls.Cast<Control>().Where(p => p.Tag != null && p.Tag.ToString() == "2" && p is RadioButton)
                    .Select(p => (RadioButton)p).FirstOrDefault()).FirstOrDefault().Checked == true) //add back
                {
                    var dataInfo = new dataInfo();

                    dataInfo.data = conflictControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "source")
                        .Select(o => ((DataGridView)o)["Data", 0].Value).FirstOrDefault();

                    dataInfo.newID = conflictControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "2")
                        .Select(o => o.Controls.Cast<Control>().Where(p => p is TextBox)
                        .Select(p => (TextBox)p).FirstOrDefault()).FirstOrDefault().Text;

                    // Visible is false while the password group is hidden, so then no box is found
                    // and newPwd stays null.
                    var pwd1 = conflictControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "4")
                        .Select(o => (TextBox)o.Controls.Cast<Control>().Where(p => p is TextBox && p.Tag != null && p.Tag.ToString() == "1" && p.Visible == true)
                        .Select(p => (TextBox)p).FirstOrDefault()).FirstOrDefault();

                    dataInfo.newPwd = (pwd1 == null ? null : pwd1.Text);

                    // The first check box in the row's group tagged "1" decides whether the record
                    // goes to the server or is only excluded.
                    dataInfo.addUserStuff = conflictControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "1")
                        .Select(o => o.Controls.Cast<Control>().Where(p => p is CheckBox)
                        .Select(p => (CheckBox)p).FirstOrDefault()).FirstOrDefault().Checked;

                    this.indvRowSelectedData = dataInfo.data;

                    if (dataInfo.addUserStuff == true)  //user wants to add the user + what is entered
                        dataToAddToServer.Add(dataInfo);
                    else  //will only update sync log vars
                        dataToExclude.Add(dataInfo);
                }
                else if (conflictControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "1").Select(o => o.Controls.Cast<Control>().Where(p => p.Tag != null && p.Tag.ToString() == "1" && p is RadioButton)
                    .Select(p => (RadioButton)p).FirstOrDefault()).FirstOrDefault().Checked == true)  //replace -- add to update table
                {
                    // A replaced record keeps its source Data with no new ID or password.
                    var dataInfo = new dataInfo();

                    dataInfo.data = conflictControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "source")
                        .Select(o => ((DataGridView)o)["Data", 0].Value).FirstOrDefault();

                    this.indvRowSelectedData = dataInfo.data;

                    dataToUpdateOnServer.Add(dataInfo);
                }
                else  //use target -- do nothing
                {
                    // Keeping the target adds nothing to the lists; only indvRowSelectedData is
                    // changed.
                    var dataInfo = new dataInfo()
                    {
                        data = conflictControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "target")
                        .Select(o => ((DataGridView)o)["Data", 0].Value).FirstOrDefault()
                    };

                    this.indvRowSelectedData = dataInfo.data;
                }
            }

            // Match rows are read only when possible matches were passed to the constructor.
            if (possibleMatches.Count > 0)
            {
                foreach (Control matchControlRow in pnlConflicts.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString().StartsWith("matchControl")))
                {
                    if (matchControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "1").Select(o => o.Controls.Cast<Control>().Where(p => p.Tag != null && p.Tag.ToString() == "2" && p is RadioButton)
                    .Select(p => (RadioButton)p).FirstOrDefault()).FirstOrDefault().Checked == true) //add back
                    {
                        var dataInfo = new dataInfo();

                        dataInfo.data = matchControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "source")
                            .Select(o => ((DataGridView)o)["Data", 0].Value).FirstOrDefault();

                        dataInfo.newID = null;

                        dataToAddToServer.Add(dataInfo);
                    }
                    else  //use target -- add to dictionary
                    {
                        // Keeping the target maps the source row's Data to the target row's Data;
                        // the source value is the key.
                        object dataNewID = matchControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "target")
                            .Select(o => ((DataGridView)o)["Data", 0].Value).FirstOrDefault();

                        object dataOldID = matchControlRow.Controls.Cast<Control>().Where(o => o.Tag != null && o.Tag.ToString() == "source")
                            .Select(o => ((DataGridView)o)["Data", 0].Value).FirstOrDefault();

                        oldToNewRangeForMatch.Add(dataOldID, dataNewID);
                    }
                }
            }

            // Setting DialogResult on a modal form closes it and is what ShowDialog returns.
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Rows are built in list order, conflicts first, so all match rows are stacked below the
        /// conflict rows.
        /// </summary>
        private void ConflictsResolution_Load(object sender, EventArgs e)
        {
            foreach(conflict conflict in conflicts)
            {
                AddConflictRow(conflict.target, conflict.source, conflict.columns);
            }

            foreach(conflict match in possibleMatches)
            {
                AddPotentialMatchRow(match.target, match.source, match.columns);
            }
        }

        /// <summary>
        /// Cancel leaves every result list empty, because only bttnDone_Click fills them.
        /// </summary>
        private void bttnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
