/*
 * Lets the user pick documents from a grid and bring them back into the editor's lists. On Load it
 * fills dt_Documents from one of two Documents queries, chosen by bool_IsOriginal. ShowDocuments
 * binds a table, hides the ID, parent-ID and Data columns, and reselects the row whose Document_ID
 * equals str_SelectedID. The search box filters the loaded table in memory without querying again.
 * AddItems, called by the owner, passes each selected row's Document_ID to Documents.Show.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.Documents;

namespace MideLia
{
    /// <summary>
    /// Lists the office's removed (hidden) original or audited documents; AddItems shows the
    /// chosen ones in the editor's lists again. An audited list keeps selectedID listed and
    /// selected (the document saved with the visit or audit prep).
    /// </summary>
    public class frmBrowseDocument : Form
    {
        private bool bool_IsOriginal;
        private string str_OfficeID;
        private string str_SelectedID;
        private Documents cls_Documents = new Documents();
        private DataTable dt_Documents;

        private IContainer components = null;
        private Label lblSearch;
        private TextBox txtSearch;
        private DataGridView grdDocuments;
        private Button bttnOK;
        private Button bttnCancel;

        public frmBrowseDocument(bool isOriginal, string officeID, string selectedID = "")
        {
            InitializeComponent();
            bool_IsOriginal = isOriginal;
            str_OfficeID = officeID;
            // A null selectedID becomes "" so the comparison in ShowDocuments never meets null.
            str_SelectedID = selectedID ?? "";
            this.Text = isOriginal ? "Add Original Documents" : "Add Audited Documents";
        }

        private void frmBrowseDocument_Load(object sender, EventArgs e)
        {
            // The original-documents query ignores the office and selectedID; the audited query
            // uses both.
            dt_Documents = bool_IsOriginal ? cls_Documents.LoadOriginalDocuments(false) : cls_Documents.GetHiddenAuditedDocuments(str_OfficeID, str_SelectedID);
            ShowDocuments(dt_Documents);
        }

        private void ShowDocuments(DataTable dt)
        {
            grdDocuments.DataSource = dt;
            foreach (string column in new[] { "Document_ID", "Document_Parent_ID", "Data" })
            {
                if (grdDocuments.Columns.Contains(column))
                    grdDocuments.Columns[column].Visible = false;
            }
            // Binding selects the first row by default. Clearing first leaves only the matching
            // row selected, or none when str_SelectedID matches nothing.
            grdDocuments.ClearSelection();
            foreach (DataGridViewRow row in grdDocuments.Rows)
            {
                // Hidden columns keep their cell values, so Document_ID can still be read here
                // after it was hidden above.
                if (row.Cells["Document_ID"].Value.ToString() == str_SelectedID)
                    row.Selected = true;
            }
        }

        /// <summary>
        /// A name typed in shows only the documents of that name; an empty box shows them all.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {
            // TextChanged can fire before Load has filled the table, and then there is nothing to
            // filter.
            if (dt_Documents == null)
                return;
            // Both branches go through ShowDocuments, so column hiding and reselection are applied
            // again. A null search result becomes Clone(), an empty table with the same columns,
            // which shows no rows.
            if (txtSearch.Text.Trim() == "")
                ShowDocuments(dt_Documents);
            else
                ShowDocuments(cls_Documents.SearchDocumentsByName(dt_Documents, txtSearch.Text.Trim()) ?? dt_Documents.Clone());
        }

        /// <summary>
        /// Shows the selected documents in the editor's lists again.
        /// </summary>
        public void AddItems()
        {
            // With FullRowSelect, SelectedRows holds every highlighted row. Nothing here checks
            // DialogResult, so the caller decides when to call this.
            foreach (DataGridViewRow row in grdDocuments.SelectedRows)
            {
                cls_Documents.Show(row.Cells["Document_ID"].Value.ToString());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblSearch = new Label();
            this.txtSearch = new TextBox();
            this.grdDocuments = new DataGridView();
            this.bttnOK = new Button();
            this.bttnCancel = new Button();
            ((ISupportInitialize)(this.grdDocuments)).BeginInit();
            this.SuspendLayout();
            // 
            // lblSearch
            // 
            this.lblSearch.AutoSize = true;
            this.lblSearch.Location = new Point(12, 15);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Text = "Document Name";
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new Point(100, 12);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(272, 20);
            this.txtSearch.TabIndex = 0;
            this.txtSearch.TextChanged += new EventHandler(this.txtSearch_TextChanged);
            // 
            // grdDocuments
            // 
            this.grdDocuments.AllowUserToAddRows = false;
            this.grdDocuments.AllowUserToDeleteRows = false;
            this.grdDocuments.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.grdDocuments.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.grdDocuments.Location = new Point(12, 40);
            this.grdDocuments.Name = "grdDocuments";
            this.grdDocuments.ReadOnly = true;
            this.grdDocuments.RowHeadersVisible = false;
            this.grdDocuments.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdDocuments.Size = new Size(360, 260);
            this.grdDocuments.TabIndex = 1;
            // 
            // bttnOK
            // 
            this.bttnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.bttnOK.BackColor = Color.WhiteSmoke;
            this.bttnOK.DialogResult = DialogResult.OK;
            this.bttnOK.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bttnOK.ForeColor = Color.Maroon;
            this.bttnOK.Location = new Point(289, 310);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new Size(83, 27);
            this.bttnOK.TabIndex = 2;
            this.bttnOK.Text = "Add";
            this.bttnOK.UseVisualStyleBackColor = false;
            // 
            // bttnCancel
            // 
            this.bttnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.bttnCancel.BackColor = Color.WhiteSmoke;
            this.bttnCancel.DialogResult = DialogResult.Cancel;
            this.bttnCancel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bttnCancel.ForeColor = Color.Maroon;
            this.bttnCancel.Location = new Point(12, 310);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new Size(83, 27);
            this.bttnCancel.TabIndex = 3;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = false;
            // 
            // frmBrowseDocument
            // 
            this.AcceptButton = this.bttnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new Size(384, 349);
            this.Controls.Add(this.lblSearch);
            this.Controls.Add(this.txtSearch);
            this.Controls.Add(this.grdDocuments);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.bttnCancel);
            this.MinimizeBox = false;
            this.Name = "frmBrowseDocument";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.frmBrowseDocument_Load);
            ((ISupportInitialize)(this.grdDocuments)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
