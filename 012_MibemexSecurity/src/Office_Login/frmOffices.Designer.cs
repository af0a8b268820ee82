namespace Mibemex.Security.Office_Login
{
    partial class frmOffices
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOffices));
            this.bttnCreateOffice = new System.Windows.Forms.Button();
            this.bttnRenameOffice = new System.Windows.Forms.Button();
            this.bttnRemoveOffice = new System.Windows.Forms.Button();
            this.bttnBrowseForOffice = new System.Windows.Forms.Button();
            this.bttnOK = new System.Windows.Forms.Button();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.lbxOffices = new System.Windows.Forms.ListBox();
            this.bttnHelpOffices = new System.Windows.Forms.Button();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.bttnClearSearchOffice = new System.Windows.Forms.Button();
            this.lblSearch = new System.Windows.Forms.Label();
            this.txtSearch = new System.Windows.Forms.TextBox();
            this.Redacted.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bttnCreateOffice
            // 
            this.bttnCreateOffice.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnCreateOffice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCreateOffice.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCreateOffice.Location = new System.Drawing.Point(12, 51);
            this.bttnCreateOffice.Name = "bttnCreateOffice";
            this.bttnCreateOffice.Size = new System.Drawing.Size(178, 34);
            this.bttnCreateOffice.TabIndex = 1;
            this.bttnCreateOffice.Text = "Create O&ffice...";
            this.bttnCreateOffice.UseVisualStyleBackColor = false;
            this.bttnCreateOffice.Click += new System.EventHandler(this.bttnCreateOffice_Click);
            // 
            // bttnRenameOffice
            // 
            this.bttnRenameOffice.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnRenameOffice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnRenameOffice.ForeColor = System.Drawing.Color.Maroon;
            this.bttnRenameOffice.Location = new System.Drawing.Point(12, 91);
            this.bttnRenameOffice.Name = "bttnRenameOffice";
            this.bttnRenameOffice.Size = new System.Drawing.Size(178, 34);
            this.bttnRenameOffice.TabIndex = 2;
            this.bttnRenameOffice.Text = "&Rename Office...";
            this.bttnRenameOffice.UseVisualStyleBackColor = false;
            this.bttnRenameOffice.Click += new System.EventHandler(this.bttnRenameOffice_Click);
            // 
            // bttnRemoveOffice
            // 
            this.bttnRemoveOffice.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnRemoveOffice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnRemoveOffice.ForeColor = System.Drawing.Color.Maroon;
            this.bttnRemoveOffice.Location = new System.Drawing.Point(12, 131);
            this.bttnRemoveOffice.Name = "bttnRemoveOffice";
            this.bttnRemoveOffice.Size = new System.Drawing.Size(178, 34);
            this.bttnRemoveOffice.TabIndex = 3;
            this.bttnRemoveOffice.Text = "&Hide Office";
            this.bttnRemoveOffice.UseVisualStyleBackColor = false;
            this.bttnRemoveOffice.Click += new System.EventHandler(this.bttnRemoveOffice_Click);
            // 
            // bttnBrowseForOffice
            // 
            this.bttnBrowseForOffice.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnBrowseForOffice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnBrowseForOffice.ForeColor = System.Drawing.Color.Maroon;
            this.bttnBrowseForOffice.Location = new System.Drawing.Point(13, 171);
            this.bttnBrowseForOffice.Name = "bttnBrowseForOffice";
            this.bttnBrowseForOffice.Size = new System.Drawing.Size(178, 34);
            this.bttnBrowseForOffice.TabIndex = 4;
            this.bttnBrowseForOffice.Text = "&Browse for Office...";
            this.bttnBrowseForOffice.UseVisualStyleBackColor = false;
            this.bttnBrowseForOffice.Click += new System.EventHandler(this.bttnBrowseForOffice_Click);
            // 
            // bttnOK
            // 
            this.bttnOK.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnOK.ForeColor = System.Drawing.Color.Maroon;
            this.bttnOK.Location = new System.Drawing.Point(13, 211);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new System.Drawing.Size(178, 34);
            this.bttnOK.TabIndex = 5;
            this.bttnOK.Text = "&OK";
            this.bttnOK.UseVisualStyleBackColor = false;
            this.bttnOK.Click += new System.EventHandler(this.bttnOK_Click);
            // 
            // bttnCancel
            // 
            this.bttnCancel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCancel.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCancel.Location = new System.Drawing.Point(13, 251);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(178, 34);
            this.bttnCancel.TabIndex = 6;
            this.bttnCancel.Text = "&Cancel";
            this.bttnCancel.UseVisualStyleBackColor = false;
            this.bttnCancel.Click += new System.EventHandler(this.bttnCancel_Click);
            // 
            // label2
            // 
            this.label2.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.ForeColor = System.Drawing.Color.Maroon;
            this.label2.Location = new System.Drawing.Point(207, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(187, 20);
            this.label2.TabIndex = 0;
            this.label2.Text = "Offices and Departments";
            // 
            // lbxOffices
            // 
            this.lbxOffices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbxOffices.FormattingEnabled = true;
            this.lbxOffices.IntegralHeight = false;
            this.lbxOffices.Location = new System.Drawing.Point(211, 51);
            this.lbxOffices.Name = "lbxOffices";
            this.lbxOffices.Size = new System.Drawing.Size(377, 193);
            this.lbxOffices.TabIndex = 7;
            this.lbxOffices.SelectedIndexChanged += new System.EventHandler(this.lbxOffices_SelectedIndexChanged);
            this.lbxOffices.DoubleClick += new System.EventHandler(this.lbxOffices_DoubleClick);
            this.lbxOffices.KeyUp += new System.Windows.Forms.KeyEventHandler(this.lbxOffices_KeyUp);
            // 
            // bttnHelpOffices
            // 
            this.bttnHelpOffices.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnHelpOffices.AutoSize = true;
            this.bttnHelpOffices.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bttnHelpOffices.FlatAppearance.BorderColor = System.Drawing.SystemColors.Control;
            this.bttnHelpOffices.FlatAppearance.BorderSize = 0;
            this.bttnHelpOffices.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bttnHelpOffices.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            this.bttnHelpOffices.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpOffices.Image = global::Mibemex.Security.Properties.Resources.paper_icon;
            this.bttnHelpOffices.Location = new System.Drawing.Point(552, 2);
            this.bttnHelpOffices.MaximumSize = new System.Drawing.Size(21, 21);
            this.bttnHelpOffices.MinimumSize = new System.Drawing.Size(21, 21);
            this.bttnHelpOffices.Name = "bttnHelpOffices";
            this.bttnHelpOffices.Padding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.bttnHelpOffices.Size = new System.Drawing.Size(21, 21);
            this.bttnHelpOffices.TabIndex = 8;
            this.bttnHelpOffices.TabStop = false;
            this.bttnHelpOffices.UseVisualStyleBackColor = true;
            this.bttnHelpOffices.Click += new System.EventHandler(this.bttnHelpOffices_Click);
            // 
            // Redacted
            // 
            this.Redacted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Redacted.BackColor = System.Drawing.Color.LightGray;
            this.Redacted.Controls.Add(this.lblUnlock);
            this.Redacted.Location = new System.Drawing.Point(0, 0);
            this.Redacted.Name = "Redacted";
            this.Redacted.Size = new System.Drawing.Size(600, 299);
            this.Redacted.TabIndex = 22;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnlock.Location = new System.Drawing.Point(64, 111);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Size = new System.Drawing.Size(473, 76);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.Color.WhiteSmoke;
            this.panel1.Controls.Add(this.bttnClearSearchOffice);
            this.panel1.Controls.Add(this.lblSearch);
            this.panel1.Controls.Add(this.txtSearch);
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(600, 299);
            this.panel1.TabIndex = 23;
            // 
            // bttnClearSearchOffice
            // 
            this.bttnClearSearchOffice.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnClearSearchOffice.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnClearSearchOffice.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearSearchOffice.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClearSearchOffice.Location = new System.Drawing.Point(563, 264);
            this.bttnClearSearchOffice.Name = "bttnClearSearchOffice";
            this.bttnClearSearchOffice.Size = new System.Drawing.Size(25, 21);
            this.bttnClearSearchOffice.TabIndex = 10;
            this.bttnClearSearchOffice.Text = "X";
            this.bttnClearSearchOffice.UseVisualStyleBackColor = false;
            this.bttnClearSearchOffice.Click += new System.EventHandler(this.bttnClearSearchOffice_Click);
            // 
            // lblSearch
            // 
            this.lblSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.lblSearch.AutoSize = true;
            this.lblSearch.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSearch.ForeColor = System.Drawing.Color.Black;
            this.lblSearch.Location = new System.Drawing.Point(208, 248);
            this.lblSearch.Name = "lblSearch";
            this.lblSearch.Size = new System.Drawing.Size(44, 13);
            this.lblSearch.TabIndex = 1;
            this.lblSearch.Text = "Search:";
            // 
            // txtSearch
            // 
            this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSearch.Location = new System.Drawing.Point(211, 264);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new System.Drawing.Size(346, 20);
            this.txtSearch.TabIndex = 9;
            this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
            // 
            // frmOffices
            // 
            this.AcceptButton = this.bttnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new System.Drawing.Size(600, 301);
            this.Controls.Add(this.bttnHelpOffices);
            this.Controls.Add(this.lbxOffices);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.bttnBrowseForOffice);
            this.Controls.Add(this.bttnRemoveOffice);
            this.Controls.Add(this.bttnRenameOffice);
            this.Controls.Add(this.bttnCreateOffice);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.Redacted);
            this.ForeColor = System.Drawing.Color.Transparent;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(450, 340);
            this.Name = "frmOffices";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Offices";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmOffices_FormClosed);
            this.Load += new System.EventHandler(this.frmOffices_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmOffices_KeyDown);
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Button bttnCreateOffice;
        private System.Windows.Forms.Button bttnRenameOffice;
        private System.Windows.Forms.Button bttnRemoveOffice;
        private System.Windows.Forms.Button bttnBrowseForOffice;
        private System.Windows.Forms.Button bttnOK;
        private System.Windows.Forms.Button bttnCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox lbxOffices;
        private System.Windows.Forms.Button bttnHelpOffices;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.TextBox txtSearch;
        private System.Windows.Forms.Label lblSearch;
        private System.Windows.Forms.Button bttnClearSearchOffice;
    }
}
