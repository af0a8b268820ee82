namespace Mibemex.Security
{
    partial class frmViewAffectedIDs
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
            this.lblOffice = new System.Windows.Forms.Label();
            this.dgvAffected = new System.Windows.Forms.DataGridView();
            this.bttnClose = new System.Windows.Forms.Button();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.Redacted.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAffected)).BeginInit();
            this.SuspendLayout();
            // 
            // lblOffice
            // 
            this.lblOffice.AutoSize = true;
            this.lblOffice.Location = new System.Drawing.Point(12, 12);
            this.lblOffice.TabIndex = 0;
            this.lblOffice.Text = "Office:";
            this.lblOffice.Name = "lblOffice";
            // 
            // dgvAffected
            // 
            this.dgvAffected.AllowUserToAddRows = false;
            this.dgvAffected.AllowUserToDeleteRows = false;
            this.dgvAffected.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.dgvAffected.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvAffected.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgvAffected.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvAffected.Location = new System.Drawing.Point(12, 32);
            this.dgvAffected.ReadOnly = true;
            this.dgvAffected.RowHeadersVisible = false;
            this.dgvAffected.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgvAffected.Size = new System.Drawing.Size(460, 280);
            this.dgvAffected.TabIndex = 1;
            this.dgvAffected.Name = "dgvAffected";
            // 
            // bttnClose
            // 
            this.bttnClose.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClose.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClose.Location = new System.Drawing.Point(377, 322);
            this.bttnClose.Size = new System.Drawing.Size(95, 30);
            this.bttnClose.TabIndex = 2;
            this.bttnClose.Text = "&Close";
            this.bttnClose.UseVisualStyleBackColor = false;
            this.bttnClose.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.bttnClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttnClose.Name = "bttnClose";
            // 
            // Redacted
            // 
            this.Redacted.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.Redacted.BackColor = System.Drawing.Color.LightGray;
            this.Redacted.Location = new System.Drawing.Point(0, 0);
            this.Redacted.Size = new System.Drawing.Size(484, 364);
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
            this.lblUnlock.Location = new System.Drawing.Point(147, 166);
            this.lblUnlock.Size = new System.Drawing.Size(190, 31);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // frmViewAffectedIDs
            // 
            this.AcceptButton = this.bttnClose;
            this.CancelButton = this.bttnClose;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(484, 364);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(320, 240);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Affected Items";
            this.Controls.Add(this.lblOffice);
            this.Controls.Add(this.dgvAffected);
            this.Controls.Add(this.bttnClose);
            this.Controls.Add(this.Redacted);
            this.Name = "frmViewAffectedIDs";
            this.Load += new System.EventHandler(this.frmViewAffectedIDs_Load);
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvAffected)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblOffice;
        private System.Windows.Forms.DataGridView dgvAffected;
        private System.Windows.Forms.Button bttnClose;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
    }
}
