/*
 * Lets the user pick a CSV file as soon as the dialog appears. It parses the file with a small
 * quote-aware splitter and loads it into a DataTable of string columns, which a read-only grid
 * previews. The first line supplies the column names. Each header is matched against the column
 * list for origin, either ignoring case, spaces and underscores or through a fixed alias table; a
 * header with no match keeps its own text. origin and AddBlankColumns are read during the load
 * that the Shown handler starts, so they must be set before the dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Mibemex.DataAccess.FlatFile
{
    /// <summary>
    /// The import dialog of the management screens and the billed frequency screen: picks a CSV
    /// file, reads it into resultDT (one column per header of the file's first line) and maps its
    /// headers onto the columns the importer of origin reads, so "Provider ID" and "ProviderID"
    /// (or a management grid's "Archived" and "Archive") both arrive under the importer's name. With AddBlankColumns the importer's columns the file
    /// lacks are added empty.
    /// </summary>
    public class frmImport : Form
    {
        /// <summary>
        /// The columns each importer reads, by origin.
        /// </summary>
        private static readonly Dictionary<string, string[]> ImportColumns = new Dictionary<string, string[]>
        {
            { "Patient", new[] { "PatientID", "Last Name", "First Name", "DOB", "Gender" } },
            { "AttendingProvider", new[] { "Provider ID", "Last Name", "First Name", "Specialty", "Default Exam Type", "Default Fee Schedule", "Archive" } },
            { "RequestingProvider", new[] { "ProviderID", "Last Name", "First Name", "Specialty", "Archive" } },
            { "Resident", new[] { "ResidentID", "Last Name", "First Name", "Archive" } },
            { "FeeSchedule", new[] { "Code", "Modifier", "FacilityFee", "NonFacilityFee", "WorkRVU", "FacilityPERVU", "NonFacilityPERVU", "MalpracticeRVU", "FacilityTotalRVU", "NonFacilityTotalRVU" } },
            { "NoteMacro", new[] { "Macro Type", "Macro Name", "Macro Contents", "Macro Points", "Archive" } },
            { "RiskElement", new[] { "Risk Type", "Risk Level", "Risk Element" } },
            { "Modifier", new[] { "Modifier", "Description" } },
            { "Specialty", new[] { "Specialty Code", "Specialty" } },
            { "Payor", new[] { "PayorID", "Payor", "Default Fee Schedule" } },
            { "BilledFrequency", new[] { "Code", "Frequency" } },
        };

        /// <summary>
        /// The management grids' headers (as their exports write them) that name an importer's
        /// column otherwise, so a tab's export imports back whole.
        /// </summary>
        private static readonly Dictionary<string, string> HeaderAliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "Date of Birth", "DOB" },
            { "Archived", "Archive" },
            { "Type of Risk", "Risk Type" },
        };

        /// <summary>
        /// Key into ImportColumns. Null or an unknown key leaves every header unmapped and makes
        /// AddBlankColumns have no effect.
        /// </summary>
        public string origin;
        public bool AddBlankColumns;
        /// <summary>
        /// Null until a load succeeds, then replaced by each later successful load.
        /// </summary>
        public DataTable resultDT;

        private IContainer components = null;
        private Label lblFile;
        private DataGridView grdPreview;
        private Button bttnBrowse;
        private Button bttnOK;
        private Button bttnCancel;

        public frmImport()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reads the file into resultDT and maps its columns for origin.
        /// </summary>
        public void LoadFile(string fileName)
        {
            List<List<string>> lines;
            // The true flag lets a byte order mark choose the encoding; without a mark the file is
            // read as UTF-8. The whole file is read into memory before parsing.
            using (StreamReader sr = new StreamReader(fileName, Encoding.UTF8, true))
            {
                lines = ReadCSV(sr.ReadToEnd());
            }
            DataTable dt = new DataTable(Path.GetFileNameWithoutExtension(fileName));
            if (lines.Count > 0)
            {
                string[] expected;
                // The ?? avoids passing a null key, which Dictionary rejects. An unknown origin
                // leaves expected null.
                ImportColumns.TryGetValue(origin ?? "", out expected);
                foreach (string header in lines[0])
                {
                    string name = header.Trim();
                    string alias;
                    HeaderAliases.TryGetValue(name, out alias);
                    // Entries are tried in list order and the first match wins. For origin
                    // "RequestingProvider", the header "Provider ID" normalizes to "providerid"
                    // and matches "ProviderID". For origin "Patient", "Date of Birth" has no
                    // normalized match but its alias gives "DOB".
                    string mapped = expected == null ? null : expected.FirstOrDefault(c => Normalize(c) == Normalize(name) || c == alias);
                    name = mapped ?? name;
                    // A repeated header keeps its data under a numbered name.
                    string unique = name;
                    // Two "Last Name" headers become "Last Name" and "Last Name2".
                    for (int i = 2; dt.Columns.Contains(unique); i++)
                        unique = name + i;
                    dt.Columns.Add(unique, typeof(string));
                }
                foreach (List<string> fields in lines.Skip(1))
                {
                    // A blank line adds no row.
                    if (fields.All(f => f.Trim() == ""))
                        continue;
                    DataRow row = dt.NewRow();
                    for (int i = 0; i < dt.Columns.Count; i++)
                        row[i] = i < fields.Count ? fields[i] : "";
                    dt.Rows.Add(row);
                }
                // These columns are added after the rows exist, so each row is set to ""
                // explicitly instead of being left DBNull.
                if (AddBlankColumns && expected != null)
                {
                    foreach (string column in expected.Where(c => !dt.Columns.Contains(c)))
                    {
                        DataColumn blank = dt.Columns.Add(column, typeof(string));
                        foreach (DataRow row in dt.Rows)
                            row[blank] = "";
                    }
                }
            }
            resultDT = dt;
            lblFile.Text = fileName;
            grdPreview.DataSource = resultDT;
            // An empty file gives a table with no columns, so Import stays disabled.
            bttnOK.Enabled = resultDT.Columns.Count > 0;
        }

        private static string Normalize(string name)
        {
            // Example: "Provider_ID " becomes "providerid".
            return new string(name.Where(ch => !char.IsWhiteSpace(ch) && ch != '_').ToArray()).ToLowerInvariant();
        }

        /// <summary>
        /// Splits CSV text into lines of fields. A quoted field may hold commas, line breaks and
        /// doubled quotes.
        /// </summary>
        private static List<List<string>> ReadCSV(string text)
        {
            var lines = new List<List<string>>();
            var fields = new List<string>();
            var field = new StringBuilder();
            // A quote starts quoting anywhere in a field, not only at its start, so a"b"c reads as
            // abc.
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char ch = text[i];
                if (quoted)
                {
                    if (ch == '"')
                    {
                        // Inside quotes, a doubled quote adds one quote and skips the second
                        // character; a single quote ends quoting.
                        if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                        else quoted = false;
                    }
                    else
                        field.Append(ch);
                }
                else if (ch == '"')
                    quoted = true;
                else if (ch == ',')
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else if (ch == '\r' || ch == '\n')
                {
                    // CRLF counts as one break, and a lone CR or LF also ends a line. A blank line
                    // becomes one empty field, which LoadFile skips.
                    if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    fields.Add(field.ToString());
                    field.Clear();
                    lines.Add(fields);
                    fields = new List<string>();
                }
                else
                    field.Append(ch);
            }
            // Keeps a last line that has no trailing newline. After a trailing newline nothing is
            // pending, so no extra empty line is added.
            if (field.Length > 0 || fields.Count > 0)
            {
                fields.Add(field.ToString());
                lines.Add(fields);
            }
            return lines;
        }

        /// <summary>
        /// Returns false when the picker is cancelled or the load throws an IOException; any other
        /// exception propagates. On false, the previous resultDT and preview stay as they were.
        /// </summary>
        private bool Browse()
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "Import From File";
                ofd.Filter = "Spreadsheet (*.csv)|*.csv|All files (*.*)|*.*";
                ofd.RestoreDirectory = true;
                if (ofd.ShowDialog(this) != DialogResult.OK)
                    return false;
                try
                {
                    LoadFile(ofd.FileName);
                }
                catch (IOException ex)
                {
                    // Reports the error and leaves the dialog open.
                    MessageBox.Show(this, ex.Message, "Import From File", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return false;
                }
                return true;
            }
        }

        private void frmImport_Shown(object sender, EventArgs e)
        {
            // The file is picked at once; cancelling the picker cancels the import.
            if (!Browse())
            {
                // Setting DialogResult before Close makes the modal call return Cancel when the
                // first pick is abandoned or fails.
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        private void bttnBrowse_Click(object sender, EventArgs e)
        {
            // The result is ignored, so a cancelled or failed re-pick keeps the file already
            // loaded.
            Browse();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The two buttons carry DialogResult values, so clicking either closes
        /// the modal dialog with that result. AcceptButton and CancelButton bind Enter and Esc to
        /// them. Import starts disabled until LoadFile enables it.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblFile = new Label();
            this.grdPreview = new DataGridView();
            this.bttnBrowse = new Button();
            this.bttnOK = new Button();
            this.bttnCancel = new Button();
            ((ISupportInitialize)(this.grdPreview)).BeginInit();
            this.SuspendLayout();
            // 
            // lblFile
            // 
            this.lblFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lblFile.AutoEllipsis = true;
            this.lblFile.ForeColor = Color.Navy;
            this.lblFile.Location = new Point(12, 15);
            this.lblFile.Name = "lblFile";
            this.lblFile.Size = new Size(470, 13);
            this.lblFile.TabIndex = 0;
            // 
            // grdPreview
            // 
            this.grdPreview.AllowUserToAddRows = false;
            this.grdPreview.AllowUserToDeleteRows = false;
            this.grdPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grdPreview.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdPreview.Location = new Point(12, 40);
            this.grdPreview.Name = "grdPreview";
            this.grdPreview.ReadOnly = true;
            this.grdPreview.Size = new Size(560, 270);
            this.grdPreview.TabIndex = 1;
            // 
            // bttnBrowse
            // 
            this.bttnBrowse.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.bttnBrowse.Location = new Point(488, 10);
            this.bttnBrowse.Name = "bttnBrowse";
            this.bttnBrowse.Size = new Size(84, 24);
            this.bttnBrowse.TabIndex = 2;
            this.bttnBrowse.Text = "Browse…";
            this.bttnBrowse.UseVisualStyleBackColor = true;
            this.bttnBrowse.Click += new EventHandler(this.bttnBrowse_Click);
            // 
            // bttnOK
            // 
            this.bttnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bttnOK.BackColor = Color.WhiteSmoke;
            this.bttnOK.DialogResult = DialogResult.OK;
            this.bttnOK.Enabled = false;
            this.bttnOK.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bttnOK.ForeColor = Color.Maroon;
            this.bttnOK.Location = new Point(396, 320);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new Size(83, 27);
            this.bttnOK.TabIndex = 3;
            this.bttnOK.Text = "Import";
            this.bttnOK.UseVisualStyleBackColor = false;
            // 
            // bttnCancel
            // 
            this.bttnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bttnCancel.BackColor = Color.WhiteSmoke;
            this.bttnCancel.DialogResult = DialogResult.Cancel;
            this.bttnCancel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bttnCancel.ForeColor = Color.Maroon;
            this.bttnCancel.Location = new Point(489, 320);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new Size(83, 27);
            this.bttnCancel.TabIndex = 4;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = false;
            // 
            // frmImport
            // 
            this.AcceptButton = this.bttnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new Size(584, 359);
            this.Controls.Add(this.lblFile);
            this.Controls.Add(this.grdPreview);
            this.Controls.Add(this.bttnBrowse);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.bttnCancel);
            this.MinimizeBox = false;
            this.Name = "frmImport";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Import From File";
            this.Shown += new EventHandler(this.frmImport_Shown);
            ((ISupportInitialize)(this.grdPreview)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
