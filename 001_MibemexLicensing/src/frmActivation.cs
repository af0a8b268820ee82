/*
 * Runs the licence activation dialog for a Licensing object. It shows the activation errors
 * collected on that object and this machine's system ID, then takes a pasted licence string or a
 * chosen licence file. Both buttons clear the old errors and hand a loader delegate to Activate.
 * Activate then loads, verifies, saves to the registry and copies the file, stopping at the first
 * step that fails and showing the errors again.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex.Dialog;

namespace Mibemex.Licensing
{
    /// <summary>
    /// The activation screen: shows why the licence was refused and this computer's system ID, and takes a
    /// licence string or a licence file. A licence that verifies is saved to the registry and the key file.
    /// </summary>
    public class frmActivation : Form
    {
        private readonly Licensing licence;
        private TextBox txtErrors, txtSystemID, txtLicense;
        private Button bttnLoadFile, bttnActivate, bttnCancel;

        public frmActivation(Licensing licence)
        {
            this.licence = licence;
            InitializeComponent();
            ShowErrors();
        }

        private void InitializeComponent()
        {
            Text = "Mibemex Activation";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = MinimizeBox = false;
            ClientSize = new Size(480, 330);
            txtErrors = new TextBox { Location = new Point(12, 12), Size = new Size(456, 80), Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Name = "txtErrors" };
            var lblSystemID = new Label { Location = new Point(12, 102), Size = new Size(80, 20), Text = "System ID:" };
            txtSystemID = new TextBox { Location = new Point(96, 100), Size = new Size(372, 20), ReadOnly = true, Name = "txtSystemID" };
            var lblLicense = new Label { Location = new Point(12, 130), Size = new Size(456, 20), Text = "Paste your licence, or load your licence file (.tsikey):" };
            txtLicense = new TextBox { Location = new Point(12, 152), Size = new Size(456, 120), Multiline = true, ScrollBars = ScrollBars.Vertical, Name = "txtLicense" };
            bttnLoadFile = new Button { Location = new Point(12, 290), Size = new Size(110, 26), Text = "Load &File...", Name = "bttnLoadFile" };
            bttnActivate = new Button { Location = new Point(282, 290), Size = new Size(90, 26), Text = "&Activate", Name = "bttnActivate" };
            bttnCancel = new Button { Location = new Point(378, 290), Size = new Size(90, 26), Text = "&Cancel", DialogResult = DialogResult.Cancel, Name = "bttnCancel" };
            bttnLoadFile.Click += bttnLoadFile_Click;
            bttnActivate.Click += bttnActivate_Click;
            Controls.AddRange(new Control[] { txtErrors, lblSystemID, txtSystemID, lblLicense, txtLicense, bttnLoadFile, bttnActivate, bttnCancel });
            AcceptButton = bttnActivate;
            CancelButton = bttnCancel;
        }

        private void ShowErrors()
        {
            // Errors are sorted by priorityLevel and repeated messages are dropped, so a message
            // raised by two checks shows once. An empty list shows a generic not-activated line
            // instead.
            txtErrors.Text = licence.activationErrors.Count == 0
                ? "Mibemex is not activated on this computer."
                : string.Join(Environment.NewLine, licence.activationErrors.OrderBy(e => e.priorityLevel).Select(e => e.message).Distinct());
            // A failure to read the system ID is logged and written into the box, so the form
            // still opens.
            try
            {
                txtSystemID.Text = licence.GetCPUID();
            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                txtSystemID.Text = "(the system ID could not be read: " + ex.Message + ")";
            }
        }

        private void bttnLoadFile_Click(object sender, EventArgs e)
        {
            using (var dlg = new OpenFileDialog { Filter = "Mibemex licence (*.tsikey)|*.tsikey|All files (*.*)|*.*" })
            {
                if (dlg.ShowDialog(this) != DialogResult.OK)
                    return;
                licence.activationErrors.Clear();
                Activate(() => licence.LoadLicenseFile(dlg.FileName));
            }
        }

        private void bttnActivate_Click(object sender, EventArgs e)
        {
            licence.activationErrors.Clear();
            // Carriage returns are stripped so the pasted licence reaches LoadLicenseString with
            // bare \n line breaks.
            Activate(() => licence.LoadLicenseString(txtLicense.Text.Replace("\r", "")));
        }

        /// <summary>Loads a licence, verifies it and, when it holds, saves it and closes with OK.</summary>
        public bool Activate(Func<bool> load)
        {
            bool loaded;
            // An exception from the loader counts as a failed load and is logged; ShowErrors then
            // lists whatever errors the load recorded.
            try { loaded = load(); }
            catch (Exception ex) { frmError.logException(ex); loaded = false; }
            // The && chain short-circuits: nothing is saved unless the licence verifies, and the
            // file copy runs only after the registry save succeeds.
            if (loaded && licence.VerifyMibemexInformation() && licence.SaveLicenseToRegistry() && licence.CopyLicenseToFile())
            {
                DialogResult = DialogResult.OK;
                return true;
            }
            ShowErrors();
            return false;
        }
    }
}
