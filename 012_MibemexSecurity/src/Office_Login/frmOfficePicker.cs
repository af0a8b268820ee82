/*
 * Lists the offices in SelectedUser.UserOfficeSet that are marked not visible and are not already
 * among the caller's shownOffices, and makes the ones the user picks visible again. The
 * constructor takes the user from lockSource and subscribes to its onLock, so locking the caller
 * also locks this dialog. Load binds the filtered list. OK writes visibility for each selected
 * office and sets ShowOffices. While Locked, the Redacted panel covers the form, and clicking it
 * opens frmUnlock. An Abort from frmUnlock closes this dialog with Abort, and FormClosed removes
 * the onLock subscription.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;

namespace Mibemex.Security.Office_Login
{
    /// <summary>
    /// "Browse for Office": lists the user's offices that the Offices screen does not show (hidden
    /// ones) and shows the picked ones again.
    /// </summary>
    public partial class frmOfficePicker : Form, iLockable
    {
        private readonly List<clsOfficesData> ShownOffices;
        private readonly iLockable LockSource;

        /// <summary>
        /// True after OK made at least one office visible again, so the caller reloads its list.
        /// </summary>
        public bool ShowOffices { get; private set; } = false;

        public iLoginUser SelectedUser { get; set; }

        /// <summary>
        /// lockSource supplies the user; shownOffices are the offices already listed by the caller.
        /// </summary>
        public frmOfficePicker(iLockable lockSource, List<clsOfficesData> shownOffices)
        {
            InitializeComponent();
            // A null list counts as "nothing shown yet", so Load's Select over ShownOffices has a
            // list to read.
            ShownOffices = shownOffices ?? new List<clsOfficesData>();
            LockSource = lockSource;
            // lockSource is dereferenced here, so it must not be null; the handler is removed
            // again in FormClosed.
            LockSource.onLock += Lock;
            SelectedUser = LockSource.SelectedUser;
            // The overlay starts hidden and beneath the other controls; only the Locked setter
            // raises it.
            Redacted.SendToBack();
        }

        private void frmOfficePicker_Load(object sender, EventArgs e)
        {
            // Example: shown = {A}; user offices A (hidden), B (hidden), C (visible) gives a list
            // of just B. Entries whose Office is null are dropped before sorting by Office.Name.
            var shownIDs = new HashSet<string>(ShownOffices.Select(o => o.OfficeID));
            var hidden = SelectedUser.UserOfficeSet
                .Where(o => !o.Visible && !shownIDs.Contains(o.OfficeID) && o.Office != null)
                .OrderBy(o => o.Office.Name)
                .Select(o => o.Office)
                .ToList();
            // DisplayMember and ValueMember are set before DataSource, so items render by Name
            // from the first binding.
            lbxOffices.DisplayMember = "Name";
            lbxOffices.ValueMember = "OfficeID";
            lbxOffices.DataSource = hidden;
            // Binding a DataSource selects the first item, so the selection is cleared and OK then
            // needs an explicit choice.
            lbxOffices.ClearSelected();
        }

        /// <summary>
        /// Makes the selected offices visible for the user. The dialog stays open until at least one
        /// office is selected.
        /// </summary>
        private void bttnOK_Click(object sender, EventArgs e)
        {
            if (lbxOffices.SelectedItems.Count == 0)
            {
                MessageBox.Show(this, "Please select an Office to proceed.");
                return;
            }
            // ToList takes a snapshot of the selected items, cast to clsOfficesData, before any
            // visibility is changed.
            foreach (clsOfficesData office in lbxOffices.SelectedItems.Cast<clsOfficesData>().ToList())
            {
                SelectedUser.SetOfficeVisibility(office.OfficeID, true);
            }
            ShowOffices = true;
            // On a modal dialog, setting DialogResult already ends ShowDialog.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void lbxOffices_DoubleClick(object sender, EventArgs e)
        {
            // A double-click with nothing selected does nothing, rather than showing the prompt
            // from bttnOK_Click.
            if (lbxOffices.SelectedItems.Count > 0)
            {
                bttnOK_Click(sender, e);
            }
        }

        private void bttnAll_Click(object sender, EventArgs e)
        {
            // BeginUpdate/EndUpdate hold off redrawing while each item is selected in turn.
            lbxOffices.BeginUpdate();
            for (int i = lbxOffices.Items.Count - 1; i >= 0; i--)
            {
                lbxOffices.SetSelected(i, true);
            }
            lbxOffices.EndUpdate();
        }

        private void bttnNone_Click(object sender, EventArgs e)
        {
            lbxOffices.ClearSelected();
        }

        private void frmOfficePicker_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                // F1 reaches this handler from any child control because the form has KeyPreview
                // set.
                frmHelp.ShowHelp("Create_Office.htm");
            }
        }

        private void frmOfficePicker_FormClosed(object sender, FormClosedEventArgs e)
        {
            // This stops the lock source from calling Lock on a closed form.
            if (LockSource != null) LockSource.onLock -= Lock;
        }

        #region iLockable

        public event EventHandler onLock;
        public event EventHandler onUnlock;

        private void Redacted_Click(object sender, EventArgs e)
        {
            using (frmUnlock unlockForm = new frmUnlock(SelectedUser))
            {
                // OK unlocks. Abort sets this form's DialogResult, which closes it as Abort. Any
                // other result leaves it locked.
                DialogResult result = unlockForm.ShowDialog(this);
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

        private bool _locked;
        public bool Locked
        {
            get { return _locked; }
            set
            {
                // True puts the overlay on top with focus. False hides it, returns focus to the
                // form and raises onUnlock.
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
                    if (onUnlock != null) onUnlock(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Runs when the lock source raises onLock, and passes the source's EventArgs on to this
        /// form's own subscribers.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
            if (onLock != null) onLock.Invoke(this, e);
        }

        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            if (onUnlock != null) onUnlock(this, new EventArgs());
        }

        #endregion
    }
}
