namespace Mibemex.Business.Management
{
    partial class frmOfficePicker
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmOfficePicker));
            this.lbxOffices = new System.Windows.Forms.ListBox();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.bttnOK = new System.Windows.Forms.Button();
            this.bttnHelpOfficePicker = new System.Windows.Forms.Button();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.clickBlocker = new System.Windows.Forms.Panel();
            this.bttnNone = new System.Windows.Forms.Button();
            this.bttnAll = new System.Windows.Forms.Button();
            this.Redacted.SuspendLayout();
            this.clickBlocker.SuspendLayout();
            this.SuspendLayout();
            // 
            // lbxOffices
            // 
            this.lbxOffices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lbxOffices.FormattingEnabled = true;
            this.lbxOffices.Location = new System.Drawing.Point(13, 25);
            this.lbxOffices.Name = "lbxOffices";
            this.lbxOffices.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxOffices.Size = new System.Drawing.Size(317, 251);
            this.lbxOffices.TabIndex = 0;
            // 
            // bttnCancel
            // 
            this.bttnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnCancel.Location = new System.Drawing.Point(12, 287);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(75, 23);
            this.bttnCancel.TabIndex = 4;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = true;
            // 
            // bttnOK
            // 
            this.bttnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnOK.Location = new System.Drawing.Point(253, 288);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new System.Drawing.Size(75, 23);
            this.bttnOK.TabIndex = 3;
            this.bttnOK.Text = "OK";
            this.bttnOK.UseVisualStyleBackColor = true;
            this.bttnOK.Click += new System.EventHandler(this.bttnOK_Click);
            // 
            // bttnHelpOfficePicker
            // 
            this.bttnHelpOfficePicker.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.bttnHelpOfficePicker.AutoSize = true;
            this.bttnHelpOfficePicker.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bttnHelpOfficePicker.FlatAppearance.BorderSize = 0;
            this.bttnHelpOfficePicker.FlatAppearance.MouseDownBackColor = System.Drawing.SystemColors.Control;
            this.bttnHelpOfficePicker.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            this.bttnHelpOfficePicker.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpOfficePicker.Image = global::Mibemex.Business.Properties.Resources.paper_icon;
            this.bttnHelpOfficePicker.Location = new System.Drawing.Point(319, 2);
            this.bttnHelpOfficePicker.MaximumSize = new System.Drawing.Size(21, 21);
            this.bttnHelpOfficePicker.MinimumSize = new System.Drawing.Size(21, 21);
            this.bttnHelpOfficePicker.Name = "bttnHelpOfficePicker";
            this.bttnHelpOfficePicker.Size = new System.Drawing.Size(21, 21);
            this.bttnHelpOfficePicker.TabIndex = 5;
            this.bttnHelpOfficePicker.TabStop = false;
            this.bttnHelpOfficePicker.UseVisualStyleBackColor = true;
            this.bttnHelpOfficePicker.Click += new System.EventHandler(this.bttnHelpOfficePicker_Click);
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
            this.Redacted.Size = new System.Drawing.Size(351, 328);
            this.Redacted.TabIndex = 23;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 37F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblUnlock.Location = new System.Drawing.Point(-2, 135);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Size = new System.Drawing.Size(354, 58);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // clickBlocker
            // 
            this.clickBlocker.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.clickBlocker.BackColor = System.Drawing.SystemColors.Control;
            this.clickBlocker.Controls.Add(this.bttnNone);
            this.clickBlocker.Controls.Add(this.bttnAll);
            this.clickBlocker.Location = new System.Drawing.Point(-9, -4);
            this.clickBlocker.Name = "clickBlocker";
            this.clickBlocker.Size = new System.Drawing.Size(360, 328);
            this.clickBlocker.TabIndex = 25;
            // 
            // bttnNone
            // 
            this.bttnNone.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnNone.Location = new System.Drawing.Point(102, 291);
            this.bttnNone.Name = "bttnNone";
            this.bttnNone.Size = new System.Drawing.Size(75, 23);
            this.bttnNone.TabIndex = 27;
            this.bttnNone.Text = "Select None";
            this.bttnNone.UseVisualStyleBackColor = true;
            this.bttnNone.Click += new System.EventHandler(this.bttnNone_Click);
            // 
            // bttnAll
            // 
            this.bttnAll.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.bttnAll.Location = new System.Drawing.Point(181, 292);
            this.bttnAll.Name = "bttnAll";
            this.bttnAll.Size = new System.Drawing.Size(75, 23);
            this.bttnAll.TabIndex = 26;
            this.bttnAll.Text = "Select All";
            this.bttnAll.UseVisualStyleBackColor = true;
            this.bttnAll.Click += new System.EventHandler(this.bttnAll_Click);
            // 
            // frmOfficePicker
            // 
            this.AcceptButton = this.bttnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new System.Drawing.Size(343, 320);
            this.Controls.Add(this.bttnHelpOfficePicker);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.lbxOffices);
            this.Controls.Add(this.clickBlocker);
            this.Controls.Add(this.Redacted);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimumSize = new System.Drawing.Size(359, 200);
            this.Name = "frmOfficePicker";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Pick Office(s)";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmOfficePicker_FormClosed);
            this.Load += new System.EventHandler(this.frmOfficePicker_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmOfficePicker_KeyDown);
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.clickBlocker.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ListBox lbxOffices;
        private System.Windows.Forms.Button bttnCancel;
        private System.Windows.Forms.Button bttnOK;
        private System.Windows.Forms.Button bttnHelpOfficePicker;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
        private System.Windows.Forms.Panel clickBlocker;
        private System.Windows.Forms.Button bttnNone;
        private System.Windows.Forms.Button bttnAll;
    }
}
