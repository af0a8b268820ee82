/*
 * Covers a form with a full-size panel whose "Click to Unlock" label opens an unlock dialog.
 * Locking arrives through the caller's onLock into Lock, which shows the panel and raises this
 * object's onLock. Unlocking goes out through the Locked setter, which hides the panel and raises
 * onUnlock, wired to the caller's Unlock. Dispose removes both subscriptions; until then the
 * caller's event keeps this helper reachable.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Mibemex.UIControls
{
    public class LockHelper : IDisposable
    {
        iLockable LockForm, LockParent;
        Form frmLock;
        private bool _locked;
        Panel pnlLock;

        
        static Font UnlockFont = new Font("Microsoft Sans Serif", 50, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));

        /// <summary>
        /// Covers the locked form with a panel until the user unlocks it.
        /// </summary>
        public LockHelper(iLockable Caller, iLockable lockForm)
        {
            
            LockParent = Caller;
            LockForm = lockForm;
            // The cast throws unless lockForm is a Form, so only forms can be locked.
            frmLock = (Form)lockForm;
            LockParent.onLock += new EventHandler(Lock);
            onUnlock += new EventHandler(LockParent.Unlock);
        }

        private void Redacted_Click(object sender, EventArgs e)
        {
            using (frmUnlock fu = new frmUnlock(LockForm.SelectedUser))
            {
                DialogResult r = fu.ShowDialog(frmLock);
                // OK clears the lock. Abort sets the locked form's DialogResult, which closes it
                // when it was shown with ShowDialog. Any other result leaves the form covered.
                if (r == DialogResult.OK)
                {
                    Locked = false;
                }
                else if (r == DialogResult.Abort)
                {
                    frmLock.DialogResult = DialogResult.Abort;
                }
            }
        }

        public bool Locked
        {
            get { return _locked; }
            set
            {
                _locked = value;
                if (value) { ShowLocked(); }
                else
                {
                    if (pnlLock != null)
                    {
                        pnlLock.SendToBack();
                        pnlLock.Visible = false;
                    }
                    // Focus returns to the form before onUnlock runs. onUnlock fires on every
                    // assignment of false, even when the form is already unlocked.
                    frmLock.Focus();
                    if (onUnlock != null)
                        onUnlock(this, new EventArgs());
                }
            }
        }
        
        void ShowLocked()
        {
            if (frmLock == null) { return; }
            // The lock can be triggered from another thread through the caller's event, so the
            // call is re-run on the form's UI thread.
            if (frmLock.InvokeRequired)
            {
                frmLock.Invoke((MethodInvoker)(() => ShowLocked()));
                return;
            }
            // The panel and label are built once; later locks only resize the existing panel and
            // bring it to the front.
            if (pnlLock == null)
            {
                pnlLock = new Panel();
                frmLock.Controls.Add(pnlLock);
                pnlLock.Location = new Point(0, 0);
                pnlLock.Size = frmLock.ClientSize;
                
                Label lbl = new Label();
                lbl.Text = "Click to Unlock";
                lbl.Click += Redacted_Click;
                // With no anchor, the label stays centered as the panel is resized with the form.
                lbl.Anchor = AnchorStyles.None;
                lbl.Font = UnlockFont;
                lbl.AutoSize = true;

                pnlLock.Controls.Add(lbl);
                lbl.Location = new Point((pnlLock.Width - lbl.Width) / 2, (pnlLock.Height - lbl.Height) / 2);
            }
            pnlLock.Location = new Point(0, 0);
            pnlLock.Size = frmLock.ClientSize;
            pnlLock.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            
            pnlLock.Visible = true;
            pnlLock.BringToFront();
        }
    
           
        
        public event EventHandler onLock, onUnlock;

        
        
        public void Lock(object sender, EventArgs e)
        {
            Locked = true;
            if(onLock != null)
            onLock(this, e);
        }

        public void Unlock(object sender, EventArgs e) {
            // The Locked setter raises onUnlock.
            Locked = false;
        }

        #region IDisposable Members

        public void Dispose()
        {
            // A new delegate to the same target and method compares equal, so these lines remove
            // the handlers added in the constructor.
            LockParent.onLock -= new EventHandler(Lock);
            onUnlock -= new EventHandler(LockParent.Unlock);
            LockParent = null;
            frmLock = null;
            LockForm = null;
            if(pnlLock != null)
            pnlLock.Dispose();
        }

        #endregion
    }
}
