/*
 * Edits and tests the Office and Provided database connections. The constructor fills the fields
 * from the saved connection, falling back to the last saved one and then to an empty
 * clsConnection. Connection reads the fields back into a new object, and Program.Connect tests it.
 * Only a connection that connects is saved, and the dialog then closes with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;

namespace Mibemex
{
    /// <summary>
    /// The connection screen: server, database, user and password of the Office and Provided databases, or
    /// Windows authentication for both. A connection that tests good is saved and set in the session.
    /// </summary>
    public class frm_Connection : Form
    {
        private readonly MibemexConfiguration config;
        private TextBox txtOfficePath, txtOfficeDatabase, txtOfficeUsername, txtOfficePassword;
        private TextBox txtProvidedPath, txtProvidedDatabase, txtProvidedUsername, txtProvidedPassword;
        private CheckBox cbxWindowsAuthentication;
        private Label lblStatus;
        private Button bttnConnect, bttnCancel, bttnAdvanced;

        public frm_Connection(MibemexConfiguration config)
        {
            this.config = config;
            InitializeComponent();
            // Falls back to an empty clsConnection, so the fields never read from null.
            clsConnection saved = config.GetSavedConnection() ?? config.GetLastSavedConnection() ?? new clsConnection();
            txtOfficePath.Text = saved.OfficePath;
            txtOfficeDatabase.Text = saved.OfficeDatabase;
            txtOfficeUsername.Text = saved.OfficeUsername;
            txtOfficePassword.Text = saved.OfficePassword;
            txtProvidedPath.Text = saved.ProvidedPath;
            txtProvidedDatabase.Text = saved.ProvidedDatabase;
            txtProvidedUsername.Text = saved.ProvidedUsername;
            txtProvidedPassword.Text = saved.ProvidedPassword;
            // CheckedChanged fires only on a change, so the credential boxes are disabled only
            // when the saved value is true.
            cbxWindowsAuthentication.Checked = saved.IsWindowsAuthentication;
        }

        private void InitializeComponent()
        {
            Text = "Mibemex Connection";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(520, 250);
            TextBox Field(string name, int column, int row, bool password = false)
            {
                var box = new TextBox { Name = name, Location = new Point(110 + column * 205, 30 + row * 28), Size = new Size(195, 20), UseSystemPasswordChar = password };
                Controls.Add(box);
                return box;
            }
            string[] captions = { "Server:", "Database:", "User:", "Password:" };
            for (int row = 0; row < captions.Length; row++)
                Controls.Add(new Label { Text = captions[row], Location = new Point(12, 33 + row * 28), Size = new Size(95, 20) });
            Controls.Add(new Label { Text = "Office", Location = new Point(110, 10), Size = new Size(195, 18) });
            Controls.Add(new Label { Text = "Provided", Location = new Point(315, 10), Size = new Size(195, 18) });
            txtOfficePath = Field("txtOfficePath", 0, 0);
            txtOfficeDatabase = Field("txtOfficeDatabase", 0, 1);
            txtOfficeUsername = Field("txtOfficeUsername", 0, 2);
            txtOfficePassword = Field("txtOfficePassword", 0, 3, true);
            txtProvidedPath = Field("txtProvidedPath", 1, 0);
            txtProvidedDatabase = Field("txtProvidedDatabase", 1, 1);
            txtProvidedUsername = Field("txtProvidedUsername", 1, 2);
            txtProvidedPassword = Field("txtProvidedPassword", 1, 3, true);
            cbxWindowsAuthentication = new CheckBox { Name = "cbxWindowsAuthentication", Text = "Windows authentication", Location = new Point(110, 145), Size = new Size(300, 20) };
            cbxWindowsAuthentication.CheckedChanged += (s, e) =>
            {
                foreach (var box in new[] { txtOfficeUsername, txtOfficePassword, txtProvidedUsername, txtProvidedPassword })
                    box.Enabled = !cbxWindowsAuthentication.Checked;
            };
            lblStatus = new Label { Name = "lblStatus", Location = new Point(12, 172), Size = new Size(496, 34), ForeColor = Color.DarkRed };
            bttnConnect = new Button { Name = "bttnConnect", Text = "&Connect", Location = new Point(332, 212), Size = new Size(85, 26) };
            bttnCancel = new Button { Name = "bttnCancel", Text = "C&ancel", Location = new Point(423, 212), Size = new Size(85, 26), DialogResult = DialogResult.Cancel };
            bttnAdvanced = new Button { Name = "bttnAdvanced", Text = "A&dvanced...", Location = new Point(12, 212), Size = new Size(95, 26) };
            bttnConnect.Click += bttnConnect_Click;
            bttnAdvanced.Click += (s, e) => Security.Administration.frmAdvancedConnectionOptions.ShowAdvancedConnectionSettings(this, null);
            Controls.AddRange(new Control[] { cbxWindowsAuthentication, lblStatus, bttnConnect, bttnCancel, bttnAdvanced });
            AcceptButton = bttnConnect;
            CancelButton = bttnCancel;
        }

        /// <summary>
        /// Builds a new object on each read; every field except the passwords is trimmed, and
        /// IsServer is always true.
        /// </summary>
        public clsConnection Connection => new clsConnection
        {
            OfficePath = txtOfficePath.Text.Trim(),
            OfficeDatabase = txtOfficeDatabase.Text.Trim(),
            OfficeUsername = txtOfficeUsername.Text.Trim(),
            OfficePassword = txtOfficePassword.Text,
            ProvidedPath = txtProvidedPath.Text.Trim(),
            ProvidedDatabase = txtProvidedDatabase.Text.Trim(),
            ProvidedUsername = txtProvidedUsername.Text.Trim(),
            ProvidedPassword = txtProvidedPassword.Text,
            IsServer = true,
            IsWindowsAuthentication = cbxWindowsAuthentication.Checked
        };

        private void bttnConnect_Click(object sender, EventArgs e)
        {
            clsConnection conn = Connection;
            Cursor.Current = Cursors.WaitCursor;
            bool connected = Program.Connect(conn);
            Cursor.Current = Cursors.Default;
            if (!connected)
            {
                // A blank connection gets the entry hint; otherwise the message of
                // OfficeDatabase.error is shown, or a generic hint when it is null.
                lblStatus.Text = conn.IsBlank ? "Enter the server and database of both connections."
                    : "Could not connect: " + (OfficeDatabase.error?.Message ?? "check the server names and credentials.");
                return;
            }
            // Saved only after a successful test; setting DialogResult closes the modal dialog.
            config.SetSavedConnection(conn);
            DialogResult = DialogResult.OK;
        }
    }
}
