namespace Mibemex.Security.Administration
{
    partial class frmAdvancedConnectionOptions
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
            this.lblInfo = new System.Windows.Forms.Label();
            this.tabConnections = new System.Windows.Forms.TabControl();
            this.tabOffice = new System.Windows.Forms.TabPage();
            this.dgvOffice = new System.Windows.Forms.DataGridView();
            this.tabProvided = new System.Windows.Forms.TabPage();
            this.dgvProvided = new System.Windows.Forms.DataGridView();
            this.bttnOK = new System.Windows.Forms.Button();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.tabConnections.SuspendLayout();
            this.tabOffice.SuspendLayout();
            this.tabProvided.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOffice)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProvided)).BeginInit();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.Location = new System.Drawing.Point(12, 9);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "Extra connection string settings, e.g. Connect Timeout = 30 or Application Name = Mibemex.";
            this.lblInfo.Name = "lblInfo";
            // 
            // tabConnections
            // 
            this.tabConnections.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tabConnections.Location = new System.Drawing.Point(12, 30);
            this.tabConnections.SelectedIndex = 0;
            this.tabConnections.Size = new System.Drawing.Size(460, 278);
            this.tabConnections.TabIndex = 1;
            this.tabConnections.Controls.Add(this.tabOffice);
            this.tabConnections.Controls.Add(this.tabProvided);
            this.tabConnections.Name = "tabConnections";
            // 
            // tabOffice
            // 
            this.tabOffice.Location = new System.Drawing.Point(4, 22);
            this.tabOffice.Padding = new System.Windows.Forms.Padding(3);
            this.tabOffice.Size = new System.Drawing.Size(452, 252);
            this.tabOffice.TabIndex = 0;
            this.tabOffice.Text = "Office Database";
            this.tabOffice.UseVisualStyleBackColor = true;
            this.tabOffice.Controls.Add(this.dgvOffice);
            this.tabOffice.Name = "tabOffice";
            // 
            // dgvOffice
            // 
            this.dgvOffice.AllowUserToResizeRows = false;
            this.dgvOffice.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvOffice.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgvOffice.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvOffice.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvOffice.Location = new System.Drawing.Point(3, 3);
            this.dgvOffice.RowHeadersWidth = 24;
            this.dgvOffice.Size = new System.Drawing.Size(446, 246);
            this.dgvOffice.TabIndex = 0;
            this.dgvOffice.Name = "dgvOffice";
            // 
            // tabProvided
            // 
            this.tabProvided.Location = new System.Drawing.Point(4, 22);
            this.tabProvided.Padding = new System.Windows.Forms.Padding(3);
            this.tabProvided.Size = new System.Drawing.Size(452, 252);
            this.tabProvided.TabIndex = 1;
            this.tabProvided.Text = "Provided Database";
            this.tabProvided.UseVisualStyleBackColor = true;
            this.tabProvided.Controls.Add(this.dgvProvided);
            this.tabProvided.Name = "tabProvided";
            // 
            // dgvProvided
            // 
            this.dgvProvided.AllowUserToResizeRows = false;
            this.dgvProvided.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvProvided.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgvProvided.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvProvided.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgvProvided.Location = new System.Drawing.Point(3, 3);
            this.dgvProvided.RowHeadersWidth = 24;
            this.dgvProvided.Size = new System.Drawing.Size(446, 246);
            this.dgvProvided.TabIndex = 0;
            this.dgvProvided.Name = "dgvProvided";
            // 
            // bttnOK
            // 
            this.bttnOK.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnOK.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnOK.ForeColor = System.Drawing.Color.Maroon;
            this.bttnOK.Location = new System.Drawing.Point(272, 318);
            this.bttnOK.Size = new System.Drawing.Size(95, 30);
            this.bttnOK.TabIndex = 2;
            this.bttnOK.Text = "&OK";
            this.bttnOK.UseVisualStyleBackColor = false;
            this.bttnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Click += new System.EventHandler(this.bttnOK_Click);
            // 
            // bttnCancel
            // 
            this.bttnCancel.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnCancel.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCancel.Location = new System.Drawing.Point(377, 318);
            this.bttnCancel.Size = new System.Drawing.Size(95, 30);
            this.bttnCancel.TabIndex = 3;
            this.bttnCancel.Text = "&Cancel";
            this.bttnCancel.UseVisualStyleBackColor = false;
            this.bttnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right));
            this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnCancel.Name = "bttnCancel";
            // 
            // frmAdvancedConnectionOptions
            // 
            this.CancelButton = this.bttnCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(484, 360);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Advanced Connection Settings";
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.tabConnections);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.bttnCancel);
            this.Name = "frmAdvancedConnectionOptions";
            this.Load += new System.EventHandler(this.frmAdvancedConnectionOptions_Load);
            this.tabConnections.ResumeLayout(false);
            this.tabConnections.PerformLayout();
            this.tabOffice.ResumeLayout(false);
            this.tabOffice.PerformLayout();
            this.tabProvided.ResumeLayout(false);
            this.tabProvided.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvOffice)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dgvProvided)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.TabControl tabConnections;
        private System.Windows.Forms.TabPage tabOffice;
        private System.Windows.Forms.DataGridView dgvOffice;
        private System.Windows.Forms.TabPage tabProvided;
        private System.Windows.Forms.DataGridView dgvProvided;
        private System.Windows.Forms.Button bttnOK;
        private System.Windows.Forms.Button bttnCancel;
    }
}
