/*
 * Shows an audit entry's AffectedIDs XML in a read-only grid, with a label naming the office read
 * from OfficeXML. Load fills both from the documents given to the constructor. The static ToTable
 * does the XML-to-DataTable conversion and needs no form. Locking works as in the other lockable
 * forms: a Redacted overlay is raised by Locked and cleared through frmUnlock. The one difference
 * is that an administrator's view opened with no user unlocks on a click.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.User;
using Mibemex.UIControls;

namespace Mibemex.Security
{
    /// <summary>
    /// Lists the items an audit-log entry affected (its AffectedIDs table), one row per item and one
    /// column per field, under the name of the entry's office.
    /// </summary>
    public partial class frmViewAffectedIDs : Form, iLockable
    {
        private readonly XDocument AffectedIDs;
        private readonly XDocument OfficeXML;
        private readonly bool IsAdministrator;

        public frmViewAffectedIDs(XDocument affectedIDs, XDocument officeXML, iLoginUser user, bool isAdministrator)
        {
            InitializeComponent();
            AffectedIDs = affectedIDs;
            OfficeXML = officeXML;
            SelectedUser = user;
            IsAdministrator = isAdministrator;
            // The overlay stays beneath the grid and button until Locked is set to true.
            Redacted.SendToBack();
        }

        private void frmViewAffectedIDs_Load(object sender, EventArgs e)
        {
            // Reads the Name of the first row under the root table. A missing document or element
            // at any level gives null, which shows as "(None)".
            string officeName = OfficeXML?.Element("table")?.Element("row")?.Element("Name")?.Value;
            lblOffice.Text = "Office: " + (string.IsNullOrEmpty(officeName) ? "(None)" : officeName);
            dgvAffected.DataSource = ToTable(AffectedIDs);
        }

        /// <summary>
        /// One row per child of the document's table element, with a text column per field name met
        /// in any of them (first met first).
        /// </summary>
        public static DataTable ToTable(XDocument affectedIDs)
        {
            DataTable table = new DataTable("AffectedIDs");
            // With a null document or no table root, the result is an empty table with no columns.
            var items = affectedIDs?.Element("table")?.Elements().ToList();
            if (items == null)
                return table;
            // The first pass collects every column, so items with differing fields share one
            // table. Example: items <i><A>1</A></i> and <i><B>2</B><A>3</A></i> give columns A, B
            // and rows (1, DBNull) and (3, 2).
            foreach (XElement item in items)
            {
                foreach (XElement field in item.Elements())
                {
                    string column = field.Name.LocalName;
                    if (!table.Columns.Contains(column))
                        table.Columns.Add(column, typeof(string));
                }
            }
            foreach (XElement item in items)
            {
                DataRow row = table.NewRow();
                foreach (XElement field in item.Elements())
                {
                    // A field repeated within one item overwrites the earlier value, and fields an
                    // item lacks stay DBNull.
                    row[field.Name.LocalName] = field.Value;
                }
                table.Rows.Add(row);
            }
            return table;
        }

        #region iLockable

        public iLoginUser SelectedUser { get; set; }

        public event EventHandler onLock;
        public event EventHandler onUnlock;

        /// <summary>
        /// With no user, an administrator's view unlocks without a prompt; otherwise frmUnlock asks.
        /// </summary>
        private void Redacted_Click(object sender, EventArgs e)
        {
            // Only an administrator with no user skips the prompt. A non-administrator with no
            // user still gets frmUnlock, which is passed null.
            if (SelectedUser == null && IsAdministrator)
            {
                Locked = false;
                return;
            }
            using (frmUnlock unlock = new frmUnlock(SelectedUser))
            {
                DialogResult result = unlock.ShowDialog(this);
                if (result == DialogResult.OK)
                {
                    Locked = false;
                }
                else if (result == DialogResult.Abort)
                {
                    // Abort ends the dialog with DialogResult.Abort; any other result leaves the
                    // overlay up.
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
                // True raises the overlay and focuses it. False hides it, returns focus and raises
                // onUnlock.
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
            // Forwards the caller's EventArgs, so onLock subscribers see the same event data that
            // locked this form.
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
