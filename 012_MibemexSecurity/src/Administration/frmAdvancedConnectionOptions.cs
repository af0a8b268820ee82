using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.Security.Administration
{
    /// <summary>
    /// Edits the extra connection-string settings of the Office and Provided databases, which
    /// ConnectionStringParameters stores (encrypted) under AdvancedConnection in the configuration
    /// and applies to every connection it builds.
    /// </summary>
    public partial class frmAdvancedConnectionOptions : Form
    {
        private readonly ConnectionStringParameters OfficeParameters;
        private readonly ConnectionStringParameters ProvidedParameters;

        /// <summary>
        /// Shows the settings over owner and saves them on OK. The connection screen calls it before
        /// anyone has logged in, with no user.
        /// </summary>
        public static DialogResult ShowAdvancedConnectionSettings(Form owner, iLoginUser user)
        {
            using (frmAdvancedConnectionOptions options = new frmAdvancedConnectionOptions())
            {
                return options.ShowDialog(owner);
            }
        }

        public frmAdvancedConnectionOptions()
        {
            InitializeComponent();
            OfficeParameters = new ConnectionStringParameters(true);
            ProvidedParameters = new ConnectionStringParameters(false);
            foreach (DataGridView grid in new[] { dgvOffice, dgvProvided })
            {
                grid.Columns.Add("Setting", "Setting");
                grid.Columns.Add("Value", "Value");
            }
        }

        private void frmAdvancedConnectionOptions_Load(object sender, EventArgs e)
        {
            Fill(dgvOffice, OfficeParameters.Parameters);
            Fill(dgvProvided, ProvidedParameters.Parameters);
        }

        private static void Fill(DataGridView grid, Dictionary<string, string> parameters)
        {
            grid.Rows.Clear();
            foreach (var kvp in parameters)
            {
                grid.Rows.Add(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// The settings in the grid; rows with no setting name are skipped, a repeated name keeps the
        /// last value.
        /// </summary>
        private static Dictionary<string, string> Read(DataGridView grid)
        {
            var parameters = new Dictionary<string, string>();
            foreach (DataGridViewRow row in grid.Rows)
            {
                if (row.IsNewRow)
                    continue;
                string key = row.Cells[0].Value?.ToString().Trim();
                if (string.IsNullOrEmpty(key))
                    continue;
                parameters[key] = row.Cells[1].Value?.ToString().Trim() ?? "";
            }
            return parameters;
        }

        /// <summary>
        /// Each set is tried on a connection string first, so a setting SQL Server's client does not
        /// know is refused before anything is saved.
        /// </summary>
        private void bttnOK_Click(object sender, EventArgs e)
        {
            var office = Read(dgvOffice);
            var provided = Read(dgvProvided);
            try
            {
                OfficeParameters.Parameters = office;
                OfficeParameters.ApplySettings(new SqlConnectionStringBuilder());
                ProvidedParameters.Parameters = provided;
                ProvidedParameters.ApplySettings(new SqlConnectionStringBuilder());
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, "A setting is not valid: " + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                return;
            }
            try
            {
                OfficeParameters.SaveSettings();
                ProvidedParameters.SaveSettings();
            }
            catch (Exception ex)
            {
                frmError error = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Error,
                    DlgTitle = "Error Saving Settings",
                    DlgReason = "The advanced connection settings were not saved.",
                    DlgMessage = ex.Message
                });
                error.e = ex;
                error.ShowDialog(this);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
