namespace Mibemex.Business.Reports.Reporting
{
    partial class frmReportOptionsMin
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmReportOptionsMin));
            this.bttnPrint = new System.Windows.Forms.Button();
            this.rbtnEmailReport = new System.Windows.Forms.RadioButton();
            this.rbtnSendToWord = new System.Windows.Forms.RadioButton();
            this.rbtnSendToPDF = new System.Windows.Forms.RadioButton();
            this.pnlHistoryROS = new System.Windows.Forms.Panel();
            this.uxDisplayPageNums = new System.Windows.Forms.CheckBox();
            this.bttnHelpReportOptionsMin = new System.Windows.Forms.Button();
            this.bttnClose = new System.Windows.Forms.Button();
            this.gbxPatientControlPatientStatus = new System.Windows.Forms.GroupBox();
            this.rbtnPreview = new System.Windows.Forms.RadioButton();
            this.rbtnSendToExcel = new System.Windows.Forms.RadioButton();
            this.rbtnPrinter = new System.Windows.Forms.RadioButton();
            this.Redacted = new System.Windows.Forms.Panel();
            this.lblUnlock = new System.Windows.Forms.Label();
            this.pnlHistoryROS.SuspendLayout();
            this.gbxPatientControlPatientStatus.SuspendLayout();
            this.Redacted.SuspendLayout();
            this.SuspendLayout();
            // 
            // bttnPrint
            // 
            this.bttnPrint.FlatAppearance.BorderColor = System.Drawing.Color.Navy;
            this.bttnPrint.FlatAppearance.BorderSize = 2;
            this.bttnPrint.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnPrint.ForeColor = System.Drawing.Color.Maroon;
            this.bttnPrint.Location = new System.Drawing.Point(311, 29);
            this.bttnPrint.Name = "bttnPrint";
            this.bttnPrint.Size = new System.Drawing.Size(161, 28);
            this.bttnPrint.TabIndex = 2;
            this.bttnPrint.Text = "Print";
            this.bttnPrint.UseCompatibleTextRendering = true;
            this.bttnPrint.UseVisualStyleBackColor = true;
            this.bttnPrint.Click += new System.EventHandler(this.bttnPrint_Click);
            // 
            // rbtnEmailReport
            // 
            this.rbtnEmailReport.AutoSize = true;
            this.rbtnEmailReport.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnEmailReport.Location = new System.Drawing.Point(170, 75);
            this.rbtnEmailReport.Name = "rbtnEmailReport";
            this.rbtnEmailReport.Size = new System.Drawing.Size(97, 19);
            this.rbtnEmailReport.TabIndex = 6;
            this.rbtnEmailReport.Text = "Email Report";
            this.rbtnEmailReport.UseVisualStyleBackColor = true;
            // 
            // rbtnSendToWord
            // 
            this.rbtnSendToWord.AutoSize = true;
            this.rbtnSendToWord.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnSendToWord.Location = new System.Drawing.Point(23, 75);
            this.rbtnSendToWord.Name = "rbtnSendToWord";
            this.rbtnSendToWord.Size = new System.Drawing.Size(101, 19);
            this.rbtnSendToWord.TabIndex = 3;
            this.rbtnSendToWord.Text = "Save To Word";
            this.rbtnSendToWord.UseVisualStyleBackColor = true;
            // 
            // rbtnSendToPDF
            // 
            this.rbtnSendToPDF.AutoSize = true;
            this.rbtnSendToPDF.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnSendToPDF.Location = new System.Drawing.Point(170, 49);
            this.rbtnSendToPDF.Name = "rbtnSendToPDF";
            this.rbtnSendToPDF.Size = new System.Drawing.Size(96, 19);
            this.rbtnSendToPDF.TabIndex = 5;
            this.rbtnSendToPDF.Text = "Save To PDF";
            this.rbtnSendToPDF.UseVisualStyleBackColor = true;
            // 
            // pnlHistoryROS
            // 
            this.pnlHistoryROS.BackColor = System.Drawing.Color.Gainsboro;
            this.pnlHistoryROS.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlHistoryROS.Controls.Add(this.uxDisplayPageNums);
            this.pnlHistoryROS.Controls.Add(this.bttnHelpReportOptionsMin);
            this.pnlHistoryROS.Controls.Add(this.bttnClose);
            this.pnlHistoryROS.Controls.Add(this.bttnPrint);
            this.pnlHistoryROS.Controls.Add(this.gbxPatientControlPatientStatus);
            this.pnlHistoryROS.Location = new System.Drawing.Point(0, 0);
            this.pnlHistoryROS.Name = "pnlHistoryROS";
            this.pnlHistoryROS.Size = new System.Drawing.Size(479, 141);
            this.pnlHistoryROS.TabIndex = 0;
            // 
            // uxDisplayPageNums
            // 
            this.uxDisplayPageNums.AutoSize = true;
            this.uxDisplayPageNums.Checked = true;
            this.uxDisplayPageNums.CheckState = System.Windows.Forms.CheckState.Checked;
            this.uxDisplayPageNums.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.uxDisplayPageNums.ForeColor = System.Drawing.Color.Navy;
            this.uxDisplayPageNums.Location = new System.Drawing.Point(311, 98);
            this.uxDisplayPageNums.Name = "uxDisplayPageNums";
            this.uxDisplayPageNums.Size = new System.Drawing.Size(152, 19);
            this.uxDisplayPageNums.TabIndex = 8;
            this.uxDisplayPageNums.Text = "Display Page Numbers";
            this.uxDisplayPageNums.UseVisualStyleBackColor = true;
            // 
            // bttnHelpReportOptionsMin
            // 
            this.bttnHelpReportOptionsMin.AutoSize = true;
            this.bttnHelpReportOptionsMin.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.bttnHelpReportOptionsMin.FlatAppearance.BorderSize = 0;
            this.bttnHelpReportOptionsMin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.bttnHelpReportOptionsMin.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            this.bttnHelpReportOptionsMin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.bttnHelpReportOptionsMin.Image = global::Mibemex.Business.Properties.Resources.paper_icon;
            this.bttnHelpReportOptionsMin.Location = new System.Drawing.Point(452, 2);
            this.bttnHelpReportOptionsMin.MaximumSize = new System.Drawing.Size(21, 21);
            this.bttnHelpReportOptionsMin.MinimumSize = new System.Drawing.Size(21, 21);
            this.bttnHelpReportOptionsMin.Name = "bttnHelpReportOptionsMin";
            this.bttnHelpReportOptionsMin.Padding = new System.Windows.Forms.Padding(0, 0, 1, 1);
            this.bttnHelpReportOptionsMin.Size = new System.Drawing.Size(21, 21);
            this.bttnHelpReportOptionsMin.TabIndex = 6;
            this.bttnHelpReportOptionsMin.UseVisualStyleBackColor = true;
            this.bttnHelpReportOptionsMin.Click += new System.EventHandler(this.bttnHelpReportOptionsMin_Click);
            // 
            // bttnClose
            // 
            this.bttnClose.FlatAppearance.BorderColor = System.Drawing.Color.Navy;
            this.bttnClose.FlatAppearance.BorderSize = 2;
            this.bttnClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClose.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClose.Location = new System.Drawing.Point(311, 63);
            this.bttnClose.Name = "bttnClose";
            this.bttnClose.Size = new System.Drawing.Size(161, 28);
            this.bttnClose.TabIndex = 5;
            this.bttnClose.Text = "Close";
            this.bttnClose.UseCompatibleTextRendering = true;
            this.bttnClose.UseVisualStyleBackColor = true;
            this.bttnClose.Click += new System.EventHandler(this.bttnClose_Click);
            // 
            // gbxPatientControlPatientStatus
            // 
            this.gbxPatientControlPatientStatus.Controls.Add(this.rbtnEmailReport);
            this.gbxPatientControlPatientStatus.Controls.Add(this.rbtnSendToWord);
            this.gbxPatientControlPatientStatus.Controls.Add(this.rbtnSendToPDF);
            this.gbxPatientControlPatientStatus.Controls.Add(this.rbtnPreview);
            this.gbxPatientControlPatientStatus.Controls.Add(this.rbtnSendToExcel);
            this.gbxPatientControlPatientStatus.Controls.Add(this.rbtnPrinter);
            this.gbxPatientControlPatientStatus.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.gbxPatientControlPatientStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gbxPatientControlPatientStatus.ForeColor = System.Drawing.Color.Navy;
            this.gbxPatientControlPatientStatus.Location = new System.Drawing.Point(13, 8);
            this.gbxPatientControlPatientStatus.Name = "gbxPatientControlPatientStatus";
            this.gbxPatientControlPatientStatus.Size = new System.Drawing.Size(292, 109);
            this.gbxPatientControlPatientStatus.TabIndex = 1;
            this.gbxPatientControlPatientStatus.TabStop = false;
            this.gbxPatientControlPatientStatus.Text = "Select A Print Option";
            // 
            // rbtnPreview
            // 
            this.rbtnPreview.AutoSize = true;
            this.rbtnPreview.Checked = true;
            this.rbtnPreview.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnPreview.Location = new System.Drawing.Point(23, 49);
            this.rbtnPreview.Name = "rbtnPreview";
            this.rbtnPreview.Size = new System.Drawing.Size(147, 19);
            this.rbtnPreview.TabIndex = 2;
            this.rbtnPreview.TabStop = true;
            this.rbtnPreview.Text = "Preview / Print in Word";
            this.rbtnPreview.UseVisualStyleBackColor = true;
            // 
            // rbtnSendToExcel
            // 
            this.rbtnSendToExcel.AutoSize = true;
            this.rbtnSendToExcel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnSendToExcel.Location = new System.Drawing.Point(170, 24);
            this.rbtnSendToExcel.Name = "rbtnSendToExcel";
            this.rbtnSendToExcel.Size = new System.Drawing.Size(102, 19);
            this.rbtnSendToExcel.TabIndex = 4;
            this.rbtnSendToExcel.Text = "Save To Excel";
            this.rbtnSendToExcel.UseVisualStyleBackColor = true;
            // 
            // rbtnPrinter
            // 
            this.rbtnPrinter.AutoSize = true;
            this.rbtnPrinter.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rbtnPrinter.Location = new System.Drawing.Point(23, 24);
            this.rbtnPrinter.Name = "rbtnPrinter";
            this.rbtnPrinter.Size = new System.Drawing.Size(84, 19);
            this.rbtnPrinter.TabIndex = 1;
            this.rbtnPrinter.Text = "Quick Print";
            this.rbtnPrinter.UseVisualStyleBackColor = true;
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
            this.Redacted.Size = new System.Drawing.Size(490, 141);
            this.Redacted.TabIndex = 104;
            this.Redacted.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // lblUnlock
            // 
            this.lblUnlock.AutoSize = true;
            this.lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnlock.Location = new System.Drawing.Point(6, 28);
            this.lblUnlock.Name = "lblUnlock";
            this.lblUnlock.Size = new System.Drawing.Size(473, 76);
            this.lblUnlock.TabIndex = 0;
            this.lblUnlock.Text = "Click to Unlock";
            this.lblUnlock.Click += new System.EventHandler(this.Redacted_Click);
            // 
            // frmReportOptionsMin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(478, 138);
            this.Controls.Add(this.pnlHistoryROS);
            this.Controls.Add(this.Redacted);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(494, 177);
            this.MinimumSize = new System.Drawing.Size(494, 177);
            this.Name = "frmReportOptionsMin";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Report Options";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmReportOptionsMin_FormClosing);
            this.Load += new System.EventHandler(this.frmReportOptionsMin_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmReportOptionsMin_KeyDown);
            this.pnlHistoryROS.ResumeLayout(false);
            this.pnlHistoryROS.PerformLayout();
            this.gbxPatientControlPatientStatus.ResumeLayout(false);
            this.gbxPatientControlPatientStatus.PerformLayout();
            this.Redacted.ResumeLayout(false);
            this.Redacted.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Button bttnPrint;
        private System.Windows.Forms.RadioButton rbtnEmailReport;
        private System.Windows.Forms.RadioButton rbtnSendToWord;
        private System.Windows.Forms.RadioButton rbtnSendToPDF;
        private System.Windows.Forms.Panel pnlHistoryROS;
        private System.Windows.Forms.Button bttnClose;
        private System.Windows.Forms.GroupBox gbxPatientControlPatientStatus;
        private System.Windows.Forms.RadioButton rbtnPreview;
        private System.Windows.Forms.RadioButton rbtnSendToExcel;
        private System.Windows.Forms.RadioButton rbtnPrinter;
        private System.Windows.Forms.Button bttnHelpReportOptionsMin;
        private System.Windows.Forms.CheckBox uxDisplayPageNums;
        private System.Windows.Forms.Panel Redacted;
        private System.Windows.Forms.Label lblUnlock;
    }
}
