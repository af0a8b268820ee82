namespace Mibemex.Security.Office_Login
{
    partial class frmOfficePicker
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblOffices = new System.Windows.Forms.Label();
            this.lbxOffices = new System.Windows.Forms.ListBox();
            this.bttnAll = new System.Windows.Forms.Button();
            this.bttnNone = new System.Windows.Forms.Button();
            this.bttnOK = new System.Windows.Forms.Button();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblOffices
            // 
            this.lblOffices.AutoSize = true;
            this.lblOffices.Location = new System.Drawing.Point(12, 12);
            this.lblOffices.TabIndex = 0;
            this.lblOffices.Text = "Hidden Offices:";
            this.lblOffices.Name = "lblOffices";
            // 
            // lbxOffices
            // 
            this.lbxOffices.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbxOffices.FormattingEnabled = true;
            this.lbxOffices.IntegralHeight = false;
            this.lbxOffices.Location = new System.Drawing.Point(12, 30);
            this.lbxOffices.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.lbxOffices.Size = new System.Drawing.Size(300, 220);
            this.lbxOffices.TabIndex = 1;
            this.lbxOffices.Name = "lbxOffices";
            this.lbxOffices.DoubleClick += new System.EventHandler(this.lbxOffices_DoubleClick);
            // 
            // bttnAll
            // 
            this.bttnAll.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnAll.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnAll.ForeColor = System.Drawing.Color.Maroon;
            this.bttnAll.Location = new System.Drawing.Point(12, 258);
            this.bttnAll.Size = new System.Drawing.Size(70, 28);
            this.bttnAll.TabIndex = 2;
            this.bttnAll.Text = "&All";
            this.bttnAll.UseVisualStyleBackColor = false;
            this.bttnAll.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.bttnAll.Name = "bttnAll";
            this.bttnAll.Click += new System.EventHandler(this.bttnAll_Click);
            // 
            // bttnNone
            // 
            this.bttnNone.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnNone.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnNone.ForeColor = System.Drawing.Color.Maroon;
            this.bttnNone.Location = new System.Drawing.Point(88, 258);
            this.bttnNone.Size = new System.Drawing.Size(70, 28);
            this.bttnNone.TabIndex = 3;
            this.bttnNone.Text = "&None";
            this.bttnNone.UseVisualStyleBackColor = false;
            this.bttnNone.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.bttnNone.Name = "bttnNone";
            this.bttnNone.Click += new System.EventHandler(this.bttnNone_Click);
            // 
            // bttnOK
            // 
            this.bttnOK.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnOK.ForeColor = System.Drawing.Color.Maroon;
            this.bttnOK.Location = new System.Drawing.Point(12, 294);
            this.bttnOK.Size = new System.Drawing.Size(145, 30);
            this.bttnOK.TabIndex = 4;
            this.bttnOK.Text = "&Show";
            this.bttnOK.UseVisualStyleBackColor = false;
            this.bttnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left));
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Click += new System.EventHandler(this.bttnOK_Click);
            // 
            // bttnCancel
            // 
            this.bttnCancel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCancel.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCancel.Location = new System.Drawing.Point(167, 294);
            this.bttnCancel.Size = new System.Drawing.Size(145, 30);
            this.bttnCancel.TabIndex = 5;
            this.bttnCancel.Text = "&Cancel";
            this.bttnCancel.UseVisualStyleBackColor = false;
            this.bttnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnCancel.Name = "bttnCancel";
            // 
            // Redacted
            // 
            this.Redacted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Redacted.BackColor = System.Drawing.Color.LightGray;
            this.Redacted.Location = new System.Drawing.Point(0, 0);
            this.Redacted.Size = new System.Drawing.Size(324, 336);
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
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(67, 152);
            this.lblUnlock.Size = new System.Drawing.Size(190, 31);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // frmOfficePicker
            // 
            this.AcceptButton = this.bttnOK;
            this.CancelButton = this.bttnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(324, 336);
            this.KeyPreview = true;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(300, 300);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Browse for Office";
            this.Controls.Add(this.lblOffices);
            this.Controls.Add(this.lbxOffices);
            this.Controls.Add(this.bttnAll);
            this.Controls.Add(this.bttnNone);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.Redacted);
            this.Name = "frmOfficePicker";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmOfficePicker_FormClosed);
            this.Load += new System.EventHandler(this.frmOfficePicker_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmOfficePicker_KeyDown);
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblOffices;
        private System.Windows.Forms.ListBox lbxOffices;
        private System.Windows.Forms.Button bttnAll;
        private System.Windows.Forms.Button bttnNone;
        private System.Windows.Forms.Button bttnOK;
        private System.Windows.Forms.Button bttnCancel;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
    }
}
