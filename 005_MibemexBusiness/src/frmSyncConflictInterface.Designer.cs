namespace Mibemex.Business
{
    partial class frmSyncConflictInterface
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
            this.label1 = new System.Windows.Forms.Label();
            this.bttnDone = new System.Windows.Forms.Button();
            this.pnlConflicts = new System.Windows.Forms.Panel();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(9, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(446, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "The following have been found with conflicting IDs and/or data. Please resolve the conflict(s)";
            // 
            // bttnDone
            // 
            this.bttnDone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnDone.Location = new System.Drawing.Point(602, 448);
            this.bttnDone.Name = "bttnDone";
            this.bttnDone.Size = new System.Drawing.Size(75, 23);
            this.bttnDone.TabIndex = 7;
            this.bttnDone.Text = "Done";
            this.bttnDone.UseVisualStyleBackColor = true;
            this.bttnDone.Click += new System.EventHandler(this.bttnDone_Click);
            // 
            // pnlConflicts
            // 
            this.pnlConflicts.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlConflicts.AutoScroll = true;
            this.pnlConflicts.Location = new System.Drawing.Point(12, 22);
            this.pnlConflicts.Name = "pnlConflicts";
            this.pnlConflicts.Size = new System.Drawing.Size(668, 411);
            this.pnlConflicts.TabIndex = 6;
            // 
            // bttnCancel
            // 
            this.bttnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnCancel.Enabled = false;
            this.bttnCancel.Location = new System.Drawing.Point(12, 448);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(75, 23);
            this.bttnCancel.TabIndex = 9;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = true;
            this.bttnCancel.Visible = false;
            this.bttnCancel.Click += new System.EventHandler(this.bttnCancel_Click);
            // 
            // frmSyncConflictInterface
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(686, 498);
            this.ControlBox = false;
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bttnDone);
            this.Controls.Add(this.pnlConflicts);
            this.MinimumSize = new System.Drawing.Size(702, 514);
            this.Name = "frmSyncConflictInterface";
            this.Text = "Merge Conflict Resolution";
            this.Load += new System.EventHandler(this.ConflictsResolution_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button bttnDone;
        private System.Windows.Forms.Panel pnlConflicts;
        private System.Windows.Forms.Button bttnCancel;
    }
}
