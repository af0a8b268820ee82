namespace Mibemex.Business
{
    partial class SyncConflictControl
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
            this.components = new System.ComponentModel.Container();
            this.dgvTarget = new System.Windows.Forms.DataGridView();
            this.dgvSource = new System.Windows.Forms.DataGridView();
            this.gbxSameOrDiff = new System.Windows.Forms.GroupBox();
            this.rbtnSameUseTarget = new System.Windows.Forms.RadioButton();
            this.cbxAddUserVisits = new System.Windows.Forms.CheckBox();
            this.rbtnDifferent = new System.Windows.Forms.RadioButton();
            this.rbtnSameUseSource = new System.Windows.Forms.RadioButton();
            this.gbxNewID = new System.Windows.Forms.GroupBox();
            this.txtNewID = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.gbxNewPwd = new System.Windows.Forms.GroupBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.txtNewPwd2 = new System.Windows.Forms.TextBox();
            this.txtNewPwd = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.dgvTarget)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSource)).BeginInit();
            this.gbxSameOrDiff.SuspendLayout();
            this.gbxNewID.SuspendLayout();
            this.gbxNewPwd.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgvTarget
            // 
            this.dgvTarget.AllowUserToAddRows = false;
            this.dgvTarget.AllowUserToDeleteRows = false;
            this.dgvTarget.AllowUserToOrderColumns = true;
            this.dgvTarget.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvTarget.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTarget.Location = new System.Drawing.Point(47, 197);
            this.dgvTarget.MultiSelect = false;
            this.dgvTarget.Name = "dgvTarget";
            this.dgvTarget.ReadOnly = true;
            this.dgvTarget.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.dgvTarget.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvTarget.Size = new System.Drawing.Size(555, 75);
            this.dgvTarget.TabIndex = 23;
            this.dgvTarget.Tag = "target";
            // 
            // dgvSource
            // 
            this.dgvSource.AllowUserToAddRows = false;
            this.dgvSource.AllowUserToDeleteRows = false;
            this.dgvSource.AllowUserToOrderColumns = true;
            this.dgvSource.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvSource.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvSource.Location = new System.Drawing.Point(47, 116);
            this.dgvSource.MultiSelect = false;
            this.dgvSource.Name = "dgvSource";
            this.dgvSource.ReadOnly = true;
            this.dgvSource.ScrollBars = System.Windows.Forms.ScrollBars.Horizontal;
            this.dgvSource.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvSource.Size = new System.Drawing.Size(555, 75);
            this.dgvSource.TabIndex = 22;
            this.dgvSource.Tag = "source";
            // 
            // gbxSameOrDiff
            // 
            this.gbxSameOrDiff.Controls.Add(this.rbtnSameUseTarget);
            this.gbxSameOrDiff.Controls.Add(this.cbxAddUserVisits);
            this.gbxSameOrDiff.Controls.Add(this.rbtnDifferent);
            this.gbxSameOrDiff.Controls.Add(this.rbtnSameUseSource);
            this.gbxSameOrDiff.Location = new System.Drawing.Point(3, 3);
            this.gbxSameOrDiff.Name = "gbxSameOrDiff";
            this.gbxSameOrDiff.Size = new System.Drawing.Size(187, 107);
            this.gbxSameOrDiff.TabIndex = 20;
            this.gbxSameOrDiff.TabStop = false;
            this.gbxSameOrDiff.Tag = "1";
            this.gbxSameOrDiff.Text = "Resolve this conflict";
            // 
            // rbtnSameUseTarget
            // 
            this.rbtnSameUseTarget.AutoSize = true;
            this.rbtnSameUseTarget.Checked = true;
            this.rbtnSameUseTarget.Location = new System.Drawing.Point(6, 19);
            this.rbtnSameUseTarget.Name = "rbtnSameUseTarget";
            this.rbtnSameUseTarget.Size = new System.Drawing.Size(175, 17);
            this.rbtnSameUseTarget.TabIndex = 7;
            this.rbtnSameUseTarget.TabStop = true;
            this.rbtnSameUseTarget.Tag = "3";
            this.rbtnSameUseTarget.Text = "These are the same (use target)";
            this.toolTip1.SetToolTip(this.rbtnSameUseTarget, "Results in no changes being made to the server");
            this.rbtnSameUseTarget.UseVisualStyleBackColor = true;
            // 
            // cbxAddUserVisits
            // 
            this.cbxAddUserVisits.AutoSize = true;
            this.cbxAddUserVisits.Checked = true;
            this.cbxAddUserVisits.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbxAddUserVisits.Location = new System.Drawing.Point(28, 83);
            this.cbxAddUserVisits.Name = "cbxAddUserVisits";
            this.cbxAddUserVisits.Size = new System.Drawing.Size(136, 17);
            this.cbxAddUserVisits.TabIndex = 1;
            this.cbxAddUserVisits.Tag = "4";
            this.cbxAddUserVisits.Text = "Add source user's work";
            this.cbxAddUserVisits.UseVisualStyleBackColor = true;
            this.cbxAddUserVisits.Visible = false;
            // 
            // rbtnDifferent
            // 
            this.rbtnDifferent.AutoSize = true;
            this.rbtnDifferent.Location = new System.Drawing.Point(6, 65);
            this.rbtnDifferent.Name = "rbtnDifferent";
            this.rbtnDifferent.Size = new System.Drawing.Size(114, 17);
            this.rbtnDifferent.TabIndex = 6;
            this.rbtnDifferent.Tag = "2";
            this.rbtnDifferent.Text = "These are different";
            this.toolTip1.SetToolTip(this.rbtnDifferent, "Results in both items on the server");
            this.rbtnDifferent.UseVisualStyleBackColor = true;
            this.rbtnDifferent.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // rbtnSameUseSource
            // 
            this.rbtnSameUseSource.AutoSize = true;
            this.rbtnSameUseSource.Location = new System.Drawing.Point(6, 42);
            this.rbtnSameUseSource.Name = "rbtnSameUseSource";
            this.rbtnSameUseSource.Size = new System.Drawing.Size(180, 17);
            this.rbtnSameUseSource.TabIndex = 5;
            this.rbtnSameUseSource.Tag = "1";
            this.rbtnSameUseSource.Text = "These are the same (use source)";
            this.toolTip1.SetToolTip(this.rbtnSameUseSource, "Results in the item on the server being updated to match the source data");
            this.rbtnSameUseSource.UseVisualStyleBackColor = true;
            this.rbtnSameUseSource.CheckedChanged += new System.EventHandler(this.rbtn_CheckedChanged);
            // 
            // gbxNewID
            // 
            this.gbxNewID.Controls.Add(this.txtNewID);
            this.gbxNewID.Location = new System.Drawing.Point(196, 3);
            this.gbxNewID.Name = "gbxNewID";
            this.gbxNewID.Size = new System.Drawing.Size(170, 59);
            this.gbxNewID.TabIndex = 19;
            this.gbxNewID.TabStop = false;
            this.gbxNewID.Tag = "2";
            this.gbxNewID.Text = "New ID for source to be used in target office";
            this.gbxNewID.Visible = false;
            // 
            // txtNewID
            // 
            this.txtNewID.Location = new System.Drawing.Point(6, 28);
            this.txtNewID.MaxLength = 50;
            this.txtNewID.Name = "txtNewID";
            this.txtNewID.Size = new System.Drawing.Size(158, 20);
            this.txtNewID.TabIndex = 0;
            this.txtNewID.Tag = "";
            this.toolTip1.SetToolTip(this.txtNewID, "ID that will be used for the Source once added to the server. This must be a new ID.");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 197);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 13);
            this.label2.TabIndex = 18;
            this.label2.Text = "Target";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 116);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 17;
            this.label1.Text = "Source";
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 8000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // gbxNewPwd
            // 
            this.gbxNewPwd.Controls.Add(this.label4);
            this.gbxNewPwd.Controls.Add(this.label3);
            this.gbxNewPwd.Controls.Add(this.txtNewPwd2);
            this.gbxNewPwd.Controls.Add(this.txtNewPwd);
            this.gbxNewPwd.Location = new System.Drawing.Point(372, 3);
            this.gbxNewPwd.Name = "gbxNewPwd";
            this.gbxNewPwd.Size = new System.Drawing.Size(230, 107);
            this.gbxNewPwd.TabIndex = 24;
            this.gbxNewPwd.TabStop = false;
            this.gbxNewPwd.Tag = "4";
            this.gbxNewPwd.Text = "New Password";
            this.gbxNewPwd.Visible = false;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 65);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(82, 13);
            this.label4.TabIndex = 3;
            this.label4.Text = "Verify Password";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 13);
            this.label3.TabIndex = 2;
            this.label3.Text = "Password";
            // 
            // txtNewPwd2
            // 
            this.txtNewPwd2.Location = new System.Drawing.Point(6, 81);
            this.txtNewPwd2.Name = "txtNewPwd2";
            this.txtNewPwd2.PasswordChar = '*';
            this.txtNewPwd2.Size = new System.Drawing.Size(218, 20);
            this.txtNewPwd2.TabIndex = 1;
            this.txtNewPwd2.Tag = "2";
            // 
            // txtNewPwd
            // 
            this.txtNewPwd.Location = new System.Drawing.Point(6, 32);
            this.txtNewPwd.Name = "txtNewPwd";
            this.txtNewPwd.PasswordChar = '*';
            this.txtNewPwd.Size = new System.Drawing.Size(218, 20);
            this.txtNewPwd.TabIndex = 0;
            this.txtNewPwd.Tag = "1";
            // 
            // SyncConflictControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.gbxNewPwd);
            this.Controls.Add(this.dgvTarget);
            this.Controls.Add(this.dgvSource);
            this.Controls.Add(this.gbxSameOrDiff);
            this.Controls.Add(this.gbxNewID);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Name = "SyncConflictControl";
            this.Size = new System.Drawing.Size(605, 293);
            this.Tag = "conflictControl";
            ((System.ComponentModel.ISupportInitialize)(this.dgvTarget)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvSource)).EndInit();
            this.gbxSameOrDiff.ResumeLayout(false);
            this.gbxSameOrDiff.PerformLayout();
            this.gbxNewID.ResumeLayout(false);
            this.gbxNewID.PerformLayout();
            this.gbxNewPwd.ResumeLayout(false);
            this.gbxNewPwd.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolTip toolTip1;
        public System.Windows.Forms.DataGridView dgvTarget;
        public System.Windows.Forms.DataGridView dgvSource;
        public System.Windows.Forms.GroupBox gbxSameOrDiff;
        public System.Windows.Forms.RadioButton rbtnDifferent;
        public System.Windows.Forms.RadioButton rbtnSameUseSource;
        public System.Windows.Forms.GroupBox gbxNewID;
        public System.Windows.Forms.TextBox txtNewID;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        public System.Windows.Forms.RadioButton rbtnSameUseTarget;
        private System.Windows.Forms.GroupBox gbxNewPwd;
        public System.Windows.Forms.CheckBox cbxAddUserVisits;
        public System.Windows.Forms.TextBox txtNewPwd;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        public System.Windows.Forms.TextBox txtNewPwd2;
    }
}
