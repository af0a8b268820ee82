/*
 * A modal dialog that lists the offices of the lock source's user and returns the ones picked. The
 * list fills on Load from the user's visible offices, minus an exclusion list that defaults to the
 * current office. Callers then read Offices or OfficeIDs. The form also takes part in locking: it
 * subscribes to the lock source's onLock in the constructor, covers itself with the Redacted panel
 * while locked, and unsubscribes when closed.
 */
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;



namespace Mibemex.Business.Management
{
    public partial class frmOfficePicker : Form, iLockable
    {
        private List<string> _offices;
        private clsOfficesData CurrentOffice;
        private bool displayCurrentOffice;
        private iLockable LockSource;

        public iLoginUser SelectedUser { get; set; }

        /// <summary>
        /// offices is the list of office IDs to hide. With MultiSelect false, the list allows one
        /// pick and the Select All and Select None buttons are hidden.
        /// </summary>
        public frmOfficePicker(iLockable lockSource, clsOfficesData CurrentOffice, List<string> offices = null, bool displayCurrentOffice = false, bool MultiSelect = true)
        {
            InitializeComponent();
            _offices = offices;
            

            LockSource = lockSource;
            // This subscription makes a lock on the owner also lock this dialog. It is removed in
            // frmOfficePicker_FormClosed.
            LockSource.onLock += Lock;
            SelectedUser = LockSource.SelectedUser;
            this.CurrentOffice = CurrentOffice;
            this.displayCurrentOffice = displayCurrentOffice;
            if (!MultiSelect)
            {

                bttnAll.Visible = false;
                bttnNone.Visible = false;
                Text = "Pick Office";
                lbxOffices.SelectionMode = SelectionMode.One;
            }
        }

        public IEnumerable<clsOfficesData> Offices => GetOfficesForTransfer();


        /// <summary>
        /// Returns null rather than an empty sequence when nothing is selected. The Cast is
        /// deferred, so it reads the selection when the result is enumerated.
        /// </summary>
        public IEnumerable<clsOfficesData> GetOfficesForTransfer()
        {
            if (lbxOffices.SelectedItems.Count > 0)
            {
                return lbxOffices.SelectedItems.Cast<clsOfficesData>();
            }
            return null;
        }

        public IEnumerable<string> OfficeIDs => GetOfficeIDsForTransfer();

        /// <summary>
        /// Returns the same selection as GetOfficesForTransfer, projected to OfficeID, and likewise
        /// null when nothing is selected.
        /// </summary>
        public IEnumerable<string> GetOfficeIDsForTransfer()
        {
            if (lbxOffices.SelectedItems.Count > 0)
            {
                return lbxOffices.SelectedItems.Cast<clsOfficesData>().Select(o => o.OfficeID);
            }
            return null;
        }

        private void bttnOK_Click(object sender, EventArgs e)
        {
            // OK closes the form only when something is selected; otherwise it warns and the
            // dialog stays open.
            if (lbxOffices.SelectedItems.Count > 0)
            {
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            MessageBox.Show(this, "Please select an Office to proceed.");
        }

        private void frmOfficePicker_Load(object sender, EventArgs e)
        {
            GetOfficesForTransfer(_offices);
        }

        /// <summary>
        /// For example, with the current office A and the user holding visible offices A and B, the
        /// list shows only B. With displayCurrentOffice set, the whole exclusion list is ignored
        /// and both show.
        /// </summary>
        public void GetOfficesForTransfer(List<string> offices = null)
        {
            string currentOfficeID = CurrentOffice.OfficeID;
            // A null list falls back to hiding just the current office.
            if (offices == null)
            {
                offices = new List<string> { currentOfficeID };
            }

            var officesToTransfer = SelectedUser
                .UserOfficeSet
                .Where(o => (!offices.Contains(o.OfficeID) || displayCurrentOffice) && o.Visible)
                .OrderBy(o => o.OfficeName)
                .Select(o => o.Office);

            new WindowsControlsFunctions(lbxOffices).LoadItems(officesToTransfer.ToList(), "OfficeID", "Name");
        }

        private void ShowHelp()
        {
            frmHelp.ShowHelp(@"Copy_and_Send_Between_Offices.htm");
        }

        private void bttnHelpOfficePicker_Click(object sender, EventArgs e)
        {
            ShowHelp();
        }



        private void frmOfficePicker_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F1)
            {
                ShowHelp();
            }
            else if (e.KeyCode == Keys.A && e.Control && bttnAll.Visible)
            {
                SelectAll();
            }
        }

        public event EventHandler onUnlock;

        private void Redacted_Click(object sender, EventArgs e)
        {
            frmUnlock unlockForm = new frmUnlock(SelectedUser);
            DialogResult result = unlockForm.ShowDialog(this);
            if (result == DialogResult.OK)
            {
                Locked = false;
            }
            else if (result == DialogResult.Abort)
            {
                // Setting DialogResult on a modal form closes it, so Abort from the unlock prompt
                // ends the picker.
                DialogResult = DialogResult.Abort;
            }
        }

        public bool Locked
        { get { return _locked; } 
          // Locking brings the Redacted overlay to the front, above the list and buttons.
          // Unlocking sends it back and raises onUnlock.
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
                    if (onUnlock != null) onUnlock(this, new EventArgs());
                }
            }
        }
        private bool _locked;

        /// <summary>
        /// Re-raises the lock to this form's own onLock subscribers, so forms that listen to this
        /// one lock too.
        /// </summary>
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
            if(onLock != null)
            {
                onLock.Invoke(this, e);
            }
        }
        public event EventHandler onLock;

        public void Unlock(object sender, EventArgs e)
        {
            Locked = false;
            if (onUnlock != null) onUnlock(this, new EventArgs());
        }

        private void bttnAll_Click(object sender, EventArgs e)
        {
            SelectAll();
        }

        private void bttnNone_Click(object sender, EventArgs e)
        {
            lbxOffices.ClearSelected();
        }

        private void SelectAll()
        {
            // BeginUpdate and EndUpdate suppress redrawing while every item is selected one by
            // one.
            lbxOffices.BeginUpdate();
            for (int i = lbxOffices.Items.Count - 1; i >= 0; i--)
            {
                lbxOffices.SetSelected(i, true);
            }
            lbxOffices.EndUpdate();
        }

        private void frmOfficePicker_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (LockSource != null) LockSource.onLock -= Lock;
        }
    }
}
