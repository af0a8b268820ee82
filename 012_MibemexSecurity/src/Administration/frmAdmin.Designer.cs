namespace Mibemex.Security.Administration
{
    partial class frmAdmin
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.tsmiTools = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAuditLog = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiAdvancedConnectionSettings = new System.Windows.Forms.ToolStripMenuItem();
            this.grpPrincipals = new System.Windows.Forms.GroupBox();
            this.lbxPrincipals = new System.Windows.Forms.ListBox();
            this.bttnAddPrincipal = new System.Windows.Forms.Button();
            this.bttnDeletePrincipal = new System.Windows.Forms.Button();
            this.lblPrincipalName = new System.Windows.Forms.Label();
            this.txtPrincipalName = new System.Windows.Forms.TextBox();
            this.lblGroupPermission = new System.Windows.Forms.Label();
            this.clbxGroupPermission = new System.Windows.Forms.CheckedListBox();
            this.lblGroupOffices = new System.Windows.Forms.Label();
            this.clbxGroupOffices = new System.Windows.Forms.CheckedListBox();
            this.bttnADSelectAll = new System.Windows.Forms.Button();
            this.bttnADSelectNone = new System.Windows.Forms.Button();
            this.bttnADSavePrincipal = new System.Windows.Forms.Button();
            this.bttnADSaveAndExitPrincipal = new System.Windows.Forms.Button();
            this.grpADUsers = new System.Windows.Forms.GroupBox();
            this.lbxADUser = new System.Windows.Forms.ListBox();
            this.lblADFirst = new System.Windows.Forms.Label();
            this.txtADFirst = new System.Windows.Forms.TextBox();
            this.lblADLast = new System.Windows.Forms.Label();
            this.txtADLast = new System.Windows.Forms.TextBox();
            this.cbxUserAutoName = new System.Windows.Forms.CheckBox();
            this.bttnSaveADUser = new System.Windows.Forms.Button();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.menuStrip1.SuspendLayout();
            this.grpPrincipals.SuspendLayout();
            this.grpADUsers.SuspendLayout();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip1
            // 
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Size = new System.Drawing.Size(820, 24);
            this.menuStrip1.TabIndex = 0;
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiTools});
            this.menuStrip1.Name = "menuStrip1";
            // 
            // tsmiTools
            // 
            this.tsmiTools.Size = new System.Drawing.Size(46, 20);
            this.tsmiTools.Text = "&Tools";
            this.tsmiTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiAuditLog,
            this.tsmiAdvancedConnectionSettings});
            this.tsmiTools.Name = "tsmiTools";
            // 
            // tsmiAuditLog
            // 
            this.tsmiAuditLog.Size = new System.Drawing.Size(230, 22);
            this.tsmiAuditLog.Text = "&Audit Log...";
            this.tsmiAuditLog.Name = "tsmiAuditLog";
            this.tsmiAuditLog.Click += new System.EventHandler(this.tsmiAuditLog_Click);
            // 
            // tsmiAdvancedConnectionSettings
            // 
            this.tsmiAdvancedConnectionSettings.Size = new System.Drawing.Size(230, 22);
            this.tsmiAdvancedConnectionSettings.Text = "Advanced &Connection Settings...";
            this.tsmiAdvancedConnectionSettings.Name = "tsmiAdvancedConnectionSettings";
            this.tsmiAdvancedConnectionSettings.Click += new System.EventHandler(this.tsmiAdvancedConnectionSettings_Click);
            // 
            // grpPrincipals
            // 
            this.grpPrincipals.Location = new System.Drawing.Point(12, 32);
            this.grpPrincipals.Size = new System.Drawing.Size(500, 480);
            this.grpPrincipals.TabIndex = 1;
            this.grpPrincipals.TabStop = false;
            this.grpPrincipals.Text = "Principals (Active Directory Users and Groups)";
            this.grpPrincipals.Controls.Add(this.lbxPrincipals);
            this.grpPrincipals.Controls.Add(this.bttnAddPrincipal);
            this.grpPrincipals.Controls.Add(this.bttnDeletePrincipal);
            this.grpPrincipals.Controls.Add(this.lblPrincipalName);
            this.grpPrincipals.Controls.Add(this.txtPrincipalName);
            this.grpPrincipals.Controls.Add(this.lblGroupPermission);
            this.grpPrincipals.Controls.Add(this.clbxGroupPermission);
            this.grpPrincipals.Controls.Add(this.lblGroupOffices);
            this.grpPrincipals.Controls.Add(this.clbxGroupOffices);
            this.grpPrincipals.Controls.Add(this.bttnADSelectAll);
            this.grpPrincipals.Controls.Add(this.bttnADSelectNone);
            this.grpPrincipals.Controls.Add(this.bttnADSavePrincipal);
            this.grpPrincipals.Controls.Add(this.bttnADSaveAndExitPrincipal);
            this.grpPrincipals.Name = "grpPrincipals";
            // 
            // lbxPrincipals
            // 
            this.lbxPrincipals.FormattingEnabled = true;
            this.lbxPrincipals.IntegralHeight = false;
            this.lbxPrincipals.Location = new System.Drawing.Point(10, 20);
            this.lbxPrincipals.Size = new System.Drawing.Size(200, 406);
            this.lbxPrincipals.TabIndex = 0;
            this.lbxPrincipals.Name = "lbxPrincipals";
            this.lbxPrincipals.SelectedIndexChanged += new System.EventHandler(this.lbxPrincipals_SelectedIndexChanged);
            // 
            // bttnAddPrincipal
            // 
            this.bttnAddPrincipal.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnAddPrincipal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnAddPrincipal.ForeColor = System.Drawing.Color.Maroon;
            this.bttnAddPrincipal.Location = new System.Drawing.Point(10, 436);
            this.bttnAddPrincipal.Size = new System.Drawing.Size(95, 30);
            this.bttnAddPrincipal.TabIndex = 1;
            this.bttnAddPrincipal.Text = "&Add...";
            this.bttnAddPrincipal.UseVisualStyleBackColor = false;
            this.bttnAddPrincipal.Name = "bttnAddPrincipal";
            this.bttnAddPrincipal.Click += new System.EventHandler(this.bttnAddPrincipal_Click);
            // 
            // bttnDeletePrincipal
            // 
            this.bttnDeletePrincipal.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnDeletePrincipal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnDeletePrincipal.ForeColor = System.Drawing.Color.Maroon;
            this.bttnDeletePrincipal.Location = new System.Drawing.Point(115, 436);
            this.bttnDeletePrincipal.Size = new System.Drawing.Size(95, 30);
            this.bttnDeletePrincipal.TabIndex = 2;
            this.bttnDeletePrincipal.Text = "&Delete";
            this.bttnDeletePrincipal.UseVisualStyleBackColor = false;
            this.bttnDeletePrincipal.Name = "bttnDeletePrincipal";
            this.bttnDeletePrincipal.Click += new System.EventHandler(this.bttnDeletePrincipal_Click);
            // 
            // lblPrincipalName
            // 
            this.lblPrincipalName.AutoSize = true;
            this.lblPrincipalName.Location = new System.Drawing.Point(220, 20);
            this.lblPrincipalName.Text = "Name:";
            this.lblPrincipalName.TabIndex = 0;
            this.lblPrincipalName.Name = "lblPrincipalName";
            // 
            // txtPrincipalName
            // 
            this.txtPrincipalName.Location = new System.Drawing.Point(220, 38);
            this.txtPrincipalName.Size = new System.Drawing.Size(270, 20);
            this.txtPrincipalName.TabIndex = 3;
            this.txtPrincipalName.Name = "txtPrincipalName";
            // 
            // lblGroupPermission
            // 
            this.lblGroupPermission.AutoSize = true;
            this.lblGroupPermission.Location = new System.Drawing.Point(220, 66);
            this.lblGroupPermission.Text = "Security Level:";
            this.lblGroupPermission.TabIndex = 0;
            this.lblGroupPermission.Name = "lblGroupPermission";
            // 
            // clbxGroupPermission
            // 
            this.clbxGroupPermission.CheckOnClick = true;
            this.clbxGroupPermission.FormattingEnabled = true;
            this.clbxGroupPermission.IntegralHeight = false;
            this.clbxGroupPermission.Location = new System.Drawing.Point(220, 84);
            this.clbxGroupPermission.Size = new System.Drawing.Size(270, 100);
            this.clbxGroupPermission.TabIndex = 4;
            this.clbxGroupPermission.Name = "clbxGroupPermission";
            this.clbxGroupPermission.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.CheckedListBox_ItemCheckExclusive);
            // 
            // lblGroupOffices
            // 
            this.lblGroupOffices.AutoSize = true;
            this.lblGroupOffices.Location = new System.Drawing.Point(220, 192);
            this.lblGroupOffices.Text = "Offices:";
            this.lblGroupOffices.TabIndex = 0;
            this.lblGroupOffices.Name = "lblGroupOffices";
            // 
            // clbxGroupOffices
            // 
            this.clbxGroupOffices.CheckOnClick = true;
            this.clbxGroupOffices.FormattingEnabled = true;
            this.clbxGroupOffices.IntegralHeight = false;
            this.clbxGroupOffices.Location = new System.Drawing.Point(220, 210);
            this.clbxGroupOffices.Size = new System.Drawing.Size(270, 180);
            this.clbxGroupOffices.TabIndex = 5;
            this.clbxGroupOffices.Name = "clbxGroupOffices";
            this.clbxGroupOffices.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.clbxGroupOffices_ItemCheck);
            // 
            // bttnADSelectAll
            // 
            this.bttnADSelectAll.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnADSelectAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnADSelectAll.ForeColor = System.Drawing.Color.Maroon;
            this.bttnADSelectAll.Location = new System.Drawing.Point(220, 396);
            this.bttnADSelectAll.Size = new System.Drawing.Size(60, 26);
            this.bttnADSelectAll.TabIndex = 6;
            this.bttnADSelectAll.Text = "All";
            this.bttnADSelectAll.UseVisualStyleBackColor = false;
            this.bttnADSelectAll.Name = "bttnADSelectAll";
            this.bttnADSelectAll.Click += new System.EventHandler(this.bttnADSelectAll_Click);
            // 
            // bttnADSelectNone
            // 
            this.bttnADSelectNone.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnADSelectNone.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnADSelectNone.ForeColor = System.Drawing.Color.Maroon;
            this.bttnADSelectNone.Location = new System.Drawing.Point(285, 396);
            this.bttnADSelectNone.Size = new System.Drawing.Size(60, 26);
            this.bttnADSelectNone.TabIndex = 7;
            this.bttnADSelectNone.Text = "None";
            this.bttnADSelectNone.UseVisualStyleBackColor = false;
            this.bttnADSelectNone.Name = "bttnADSelectNone";
            this.bttnADSelectNone.Click += new System.EventHandler(this.bttnADSelectNone_Click);
            // 
            // bttnADSavePrincipal
            // 
            this.bttnADSavePrincipal.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnADSavePrincipal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnADSavePrincipal.ForeColor = System.Drawing.Color.Maroon;
            this.bttnADSavePrincipal.Location = new System.Drawing.Point(220, 436);
            this.bttnADSavePrincipal.Size = new System.Drawing.Size(130, 30);
            this.bttnADSavePrincipal.TabIndex = 8;
            this.bttnADSavePrincipal.Text = "&Save";
            this.bttnADSavePrincipal.UseVisualStyleBackColor = false;
            this.bttnADSavePrincipal.Name = "bttnADSavePrincipal";
            this.bttnADSavePrincipal.Click += new System.EventHandler(this.bttnADSavePrincipal_Click);
            // 
            // bttnADSaveAndExitPrincipal
            // 
            this.bttnADSaveAndExitPrincipal.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnADSaveAndExitPrincipal.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnADSaveAndExitPrincipal.ForeColor = System.Drawing.Color.Maroon;
            this.bttnADSaveAndExitPrincipal.Location = new System.Drawing.Point(360, 436);
            this.bttnADSaveAndExitPrincipal.Size = new System.Drawing.Size(130, 30);
            this.bttnADSaveAndExitPrincipal.TabIndex = 9;
            this.bttnADSaveAndExitPrincipal.Text = "Save && E&xit";
            this.bttnADSaveAndExitPrincipal.UseVisualStyleBackColor = false;
            this.bttnADSaveAndExitPrincipal.Name = "bttnADSaveAndExitPrincipal";
            this.bttnADSaveAndExitPrincipal.Click += new System.EventHandler(this.bttnADSaveAndExitPrincipal_Click);
            // 
            // grpADUsers
            // 
            this.grpADUsers.Location = new System.Drawing.Point(524, 32);
            this.grpADUsers.Size = new System.Drawing.Size(284, 480);
            this.grpADUsers.TabIndex = 2;
            this.grpADUsers.TabStop = false;
            this.grpADUsers.Text = "Active Directory Users";
            this.grpADUsers.Controls.Add(this.lbxADUser);
            this.grpADUsers.Controls.Add(this.lblADFirst);
            this.grpADUsers.Controls.Add(this.txtADFirst);
            this.grpADUsers.Controls.Add(this.lblADLast);
            this.grpADUsers.Controls.Add(this.txtADLast);
            this.grpADUsers.Controls.Add(this.cbxUserAutoName);
            this.grpADUsers.Controls.Add(this.bttnSaveADUser);
            this.grpADUsers.Name = "grpADUsers";
            // 
            // lbxADUser
            // 
            this.lbxADUser.FormattingEnabled = true;
            this.lbxADUser.IntegralHeight = false;
            this.lbxADUser.Location = new System.Drawing.Point(10, 20);
            this.lbxADUser.Size = new System.Drawing.Size(264, 270);
            this.lbxADUser.TabIndex = 0;
            this.lbxADUser.Name = "lbxADUser";
            this.lbxADUser.SelectedIndexChanged += new System.EventHandler(this.lbxADUser_SelectedIndexChanged);
            this.lbxADUser.MouseUp += new System.Windows.Forms.MouseEventHandler(this.lbxADUser_MouseUp);
            // 
            // lblADFirst
            // 
            this.lblADFirst.AutoSize = true;
            this.lblADFirst.Location = new System.Drawing.Point(10, 300);
            this.lblADFirst.Text = "First Name:";
            this.lblADFirst.TabIndex = 0;
            this.lblADFirst.Name = "lblADFirst";
            // 
            // txtADFirst
            // 
            this.txtADFirst.Location = new System.Drawing.Point(10, 318);
            this.txtADFirst.Size = new System.Drawing.Size(264, 20);
            this.txtADFirst.TabIndex = 1;
            this.txtADFirst.Name = "txtADFirst";
            // 
            // lblADLast
            // 
            this.lblADLast.AutoSize = true;
            this.lblADLast.Location = new System.Drawing.Point(10, 346);
            this.lblADLast.Text = "Last Name:";
            this.lblADLast.TabIndex = 0;
            this.lblADLast.Name = "lblADLast";
            // 
            // txtADLast
            // 
            this.txtADLast.Location = new System.Drawing.Point(10, 364);
            this.txtADLast.Size = new System.Drawing.Size(264, 20);
            this.txtADLast.TabIndex = 2;
            this.txtADLast.Name = "txtADLast";
            // 
            // cbxUserAutoName
            // 
            this.cbxUserAutoName.AutoSize = true;
            this.cbxUserAutoName.Location = new System.Drawing.Point(10, 394);
            this.cbxUserAutoName.TabIndex = 3;
            this.cbxUserAutoName.Text = "Take the name from the directory";
            this.cbxUserAutoName.UseVisualStyleBackColor = true;
            this.cbxUserAutoName.Name = "cbxUserAutoName";
            // 
            // bttnSaveADUser
            // 
            this.bttnSaveADUser.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnSaveADUser.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnSaveADUser.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSaveADUser.Location = new System.Drawing.Point(10, 436);
            this.bttnSaveADUser.Size = new System.Drawing.Size(130, 30);
            this.bttnSaveADUser.TabIndex = 4;
            this.bttnSaveADUser.Text = "Save &User";
            this.bttnSaveADUser.UseVisualStyleBackColor = false;
            this.bttnSaveADUser.Name = "bttnSaveADUser";
            this.bttnSaveADUser.Click += new System.EventHandler(this.bttnSaveADUser_Click);
            // 
            // Redacted
            // 
            this.Redacted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Redacted.BackColor = System.Drawing.Color.LightGray;
            this.Redacted.Location = new System.Drawing.Point(0, 0);
            this.Redacted.Size = new System.Drawing.Size(820, 524);
            this.Redacted.TabIndex = 99;
            this.Redacted.Visible = false;
            this.Redacted.Controls.Add(this.lblUnlock);
            this.Redacted.Name = "Redacted";
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(173, 224);
            this.lblUnlock.Size = new System.Drawing.Size(473, 76);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // frmAdmin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(820, 524);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Administrator Panel";
            this.Controls.Add(this.grpPrincipals);
            this.Controls.Add(this.grpADUsers);
            this.Controls.Add(this.Redacted);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmAdmin";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmAdmin_FormClosed);
            this.Load += new System.EventHandler(this.frmAdmin_Load);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.grpPrincipals.ResumeLayout(false);
            this.grpPrincipals.PerformLayout();
            this.grpADUsers.ResumeLayout(false);
            this.grpADUsers.PerformLayout();
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmiTools;
        private System.Windows.Forms.ToolStripMenuItem tsmiAuditLog;
        private System.Windows.Forms.ToolStripMenuItem tsmiAdvancedConnectionSettings;
        private System.Windows.Forms.GroupBox grpPrincipals;
        private System.Windows.Forms.ListBox lbxPrincipals;
        private System.Windows.Forms.Button bttnAddPrincipal;
        private System.Windows.Forms.Button bttnDeletePrincipal;
        private System.Windows.Forms.Label lblPrincipalName;
        private System.Windows.Forms.TextBox txtPrincipalName;
        private System.Windows.Forms.Label lblGroupPermission;
        private System.Windows.Forms.CheckedListBox clbxGroupPermission;
        private System.Windows.Forms.Label lblGroupOffices;
        private System.Windows.Forms.CheckedListBox clbxGroupOffices;
        private System.Windows.Forms.Button bttnADSelectAll;
        private System.Windows.Forms.Button bttnADSelectNone;
        private System.Windows.Forms.Button bttnADSavePrincipal;
        private System.Windows.Forms.Button bttnADSaveAndExitPrincipal;
        private System.Windows.Forms.GroupBox grpADUsers;
        private System.Windows.Forms.ListBox lbxADUser;
        private System.Windows.Forms.Label lblADFirst;
        private System.Windows.Forms.TextBox txtADFirst;
        private System.Windows.Forms.Label lblADLast;
        private System.Windows.Forms.TextBox txtADLast;
        private System.Windows.Forms.CheckBox cbxUserAutoName;
        private System.Windows.Forms.Button bttnSaveADUser;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
    }
}
