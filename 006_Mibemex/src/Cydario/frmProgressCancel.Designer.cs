namespace Cydario
{
    partial class frmProgressCancel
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProgressCancel));
            this.pbDownloadProgress = new System.Windows.Forms.ProgressBar();
            this.lblProgress = new System.Windows.Forms.Label();
            this.bttnRun = new System.Windows.Forms.Button();
            this.bttnOpenFolder = new System.Windows.Forms.Button();
            this.lblDownloaded = new System.Windows.Forms.Label();
            this.lblTotal = new System.Windows.Forms.Label();
            this.lblSlash = new System.Windows.Forms.Label();
            this.bttnClose = new System.Windows.Forms.Button();
            this.bttnCancelRetry = new System.Windows.Forms.Button();
            this.lblPercent = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // pbDownloadProgress
            // 
            this.pbDownloadProgress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pbDownloadProgress.Location = new System.Drawing.Point(12, 35);
            this.pbDownloadProgress.Name = "pbDownloadProgress";
            this.pbDownloadProgress.Size = new System.Drawing.Size(243, 23);
            this.pbDownloadProgress.TabIndex = 0;
            // 
            // lblProgress
            // 
            this.lblProgress.AutoSize = true;
            this.lblProgress.Location = new System.Drawing.Point(13, 13);
            this.lblProgress.Name = "lblProgress";
            this.lblProgress.Size = new System.Drawing.Size(75, 13);
            this.lblProgress.TabIndex = 2;
            this.lblProgress.Text = "Downloading: ";
            // 
            // bttnRun
            // 
            this.bttnRun.Enabled = false;
            this.bttnRun.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.bttnRun.Location = new System.Drawing.Point(12, 93);
            this.bttnRun.Name = "bttnRun";
            this.bttnRun.Size = new System.Drawing.Size(107, 23);
            this.bttnRun.TabIndex = 2;
            this.bttnRun.Text = "Run File";
            this.bttnRun.UseVisualStyleBackColor = true;
            this.bttnRun.Click += new System.EventHandler(this.bttnRun_Click);
            // 
            // bttnOpenFolder
            // 
            this.bttnOpenFolder.Enabled = false;
            this.bttnOpenFolder.Location = new System.Drawing.Point(12, 64);
            this.bttnOpenFolder.Name = "bttnOpenFolder";
            this.bttnOpenFolder.Size = new System.Drawing.Size(107, 23);
            this.bttnOpenFolder.TabIndex = 1;
            this.bttnOpenFolder.Text = "Open File Location";
            this.bttnOpenFolder.UseVisualStyleBackColor = true;
            this.bttnOpenFolder.Click += new System.EventHandler(this.bttnOpenFolder_Click);
            // 
            // lblDownloaded
            // 
            this.lblDownloaded.Location = new System.Drawing.Point(84, 13);
            this.lblDownloaded.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblDownloaded.Name = "lblDownloaded";
            this.lblDownloaded.Size = new System.Drawing.Size(62, 13);
            this.lblDownloaded.TabIndex = 6;
            this.lblDownloaded.Text = "00.00 MB";
            this.lblDownloaded.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblTotal
            // 
            this.lblTotal.AutoSize = true;
            this.lblTotal.Location = new System.Drawing.Point(152, 13);
            this.lblTotal.Name = "lblTotal";
            this.lblTotal.Size = new System.Drawing.Size(53, 13);
            this.lblTotal.TabIndex = 7;
            this.lblTotal.Text = "00.00 MB";
            // 
            // lblSlash
            // 
            this.lblSlash.AutoSize = true;
            this.lblSlash.Location = new System.Drawing.Point(143, 13);
            this.lblSlash.Name = "lblSlash";
            this.lblSlash.Size = new System.Drawing.Size(12, 13);
            this.lblSlash.TabIndex = 8;
            this.lblSlash.Text = "/";
            // 
            // bttnClose
            // 
            this.bttnClose.Location = new System.Drawing.Point(148, 93);
            this.bttnClose.Name = "bttnClose";
            this.bttnClose.Size = new System.Drawing.Size(107, 23);
            this.bttnClose.TabIndex = 3;
            this.bttnClose.Text = "Close";
            this.bttnClose.UseVisualStyleBackColor = true;
            this.bttnClose.Click += new System.EventHandler(this.bttnClose_Click);
            // 
            // bttnCancelRetry
            // 
            this.bttnCancelRetry.Location = new System.Drawing.Point(148, 64);
            this.bttnCancelRetry.Name = "bttnCancelRetry";
            this.bttnCancelRetry.Size = new System.Drawing.Size(107, 23);
            this.bttnCancelRetry.TabIndex = 0;
            this.bttnCancelRetry.Text = "Cancel Download";
            this.bttnCancelRetry.UseVisualStyleBackColor = true;
            this.bttnCancelRetry.Click += new System.EventHandler(this.bttnCancelRetry_Click);
            // 
            // lblPercent
            // 
            this.lblPercent.Location = new System.Drawing.Point(221, 13);
            this.lblPercent.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new System.Drawing.Size(37, 13);
            this.lblPercent.TabIndex = 9;
            this.lblPercent.Text = "0 %";
            this.lblPercent.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // frmProgressCancel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(267, 126);
            this.Controls.Add(this.lblPercent);
            this.Controls.Add(this.bttnClose);
            this.Controls.Add(this.bttnCancelRetry);
            this.Controls.Add(this.lblTotal);
            this.Controls.Add(this.lblDownloaded);
            this.Controls.Add(this.bttnOpenFolder);
            this.Controls.Add(this.bttnRun);
            this.Controls.Add(this.lblProgress);
            this.Controls.Add(this.pbDownloadProgress);
            this.Controls.Add(this.lblSlash);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmProgressCancel";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Download Progress";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmProgressCancel_FormClosing);
            this.Load += new System.EventHandler(this.frmProgressCancel_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar pbDownloadProgress;
        private System.Windows.Forms.Label lblProgress;
        private System.Windows.Forms.Button bttnRun;
        private System.Windows.Forms.Button bttnOpenFolder;
        private System.Windows.Forms.Label lblDownloaded;
        private System.Windows.Forms.Label lblTotal;
        private System.Windows.Forms.Label lblSlash;
        private System.Windows.Forms.Button bttnClose;
        private System.Windows.Forms.Button bttnCancelRetry;
        private System.Windows.Forms.Label lblPercent;
    }
}
