namespace Mibemex.Business.Management
{
    public partial class frmManagement : System.Windows.Forms.Form, Mibemex.UIControls.Reports.iReportable, Mibemex.UIControls.iLockable
    {
        private void InitializeComponentPart7()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmManagement));
            tlpPayorsButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            tlpPayorsButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 30F));
            tlpPayorsButtons.Controls.Add(tableLayoutPanel10, 0, 5);
            tlpPayorsButtons.Controls.Add(bttnClosePayers, 0, 3);
            tlpPayorsButtons.Controls.Add(bttnPrintPayer, 0, 2);
            tlpPayorsButtons.Controls.Add(bttnDeletePayer, 0, 1);
            tlpPayorsButtons.Controls.Add(bttnSavePayer, 0, 0);
            tlpPayorsButtons.Controls.Add(bttnExportPayers, 1, 3);
            tlpPayorsButtons.Controls.Add(bttnImportPayers, 1, 2);
            tlpPayorsButtons.Controls.Add(bttnCopyPayers, 1, 1);
            tlpPayorsButtons.Controls.Add(bttnSendPayers, 1, 0);
            tlpPayorsButtons.Controls.Add(rbtnPayorID, 0, 4);
            tlpPayorsButtons.Controls.Add(rbtnPayorName, 1, 4);
            tlpPayorsButtons.Controls.Add(rbtnPayorFee, 2, 4);
            tlpPayorsButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpPayorsButtons.Location = new System.Drawing.Point(347, 25);
            tlpPayorsButtons.Margin = new System.Windows.Forms.Padding(10, 0, 8, 0);
            tlpPayorsButtons.Name = "tlpPayorsButtons";
            tlpPayorsButtons.RowCount = 6;
            pnlPayerMaintenance.SetRowSpan(tlpPayorsButtons, 7);
            tlpPayorsButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.35472F));
            tlpPayorsButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.35472F));
            tlpPayorsButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.57823F));
            tlpPayorsButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 17.57823F));
            tlpPayorsButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 14.06258F));
            tlpPayorsButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 16.07152F));
            tlpPayorsButtons.Size = new System.Drawing.Size(465, 191);
            tlpPayorsButtons.TabIndex = 8;
            //
            // tableLayoutPanel10
            //
            tableLayoutPanel10.ColumnCount = 2;
            tlpPayorsButtons.SetColumnSpan(tableLayoutPanel10, 3);
            tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tableLayoutPanel10.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            tableLayoutPanel10.Controls.Add(bttnClearPayorSearch, 1, 0);
            tableLayoutPanel10.Controls.Add(txtSearchPayors, 0, 0);
            tableLayoutPanel10.Dock = System.Windows.Forms.DockStyle.Fill;
            tableLayoutPanel10.Location = new System.Drawing.Point(0, 158);
            tableLayoutPanel10.Margin = new System.Windows.Forms.Padding(0);
            tableLayoutPanel10.Name = "tableLayoutPanel10";
            tableLayoutPanel10.RowCount = 1;
            tableLayoutPanel10.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            tableLayoutPanel10.Size = new System.Drawing.Size(465, 33);
            tableLayoutPanel10.TabIndex = 28;
            //
            // bttnClearPayorSearch
            //
            bttnClearPayorSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnClearPayorSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            bttnClearPayorSearch.ForeColor = System.Drawing.Color.Maroon;
            bttnClearPayorSearch.Location = new System.Drawing.Point(438, 7);
            bttnClearPayorSearch.Margin = new System.Windows.Forms.Padding(3, 7, 3, 5);
            bttnClearPayorSearch.Name = "bttnClearPayorSearch";
            bttnClearPayorSearch.Size = new System.Drawing.Size(24, 21);
            bttnClearPayorSearch.TabIndex = 16;
            bttnClearPayorSearch.Text = "X";
            bttnClearPayorSearch.UseVisualStyleBackColor = true;
            bttnClearPayorSearch.Click += bttnClearPayorSearch_Click;
            //
            // txtSearchPayors
            //
            txtSearchPayors.Dock = System.Windows.Forms.DockStyle.Fill;
            txtSearchPayors.Location = new System.Drawing.Point(3, 8);
            txtSearchPayors.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            txtSearchPayors.Name = "txtSearchPayors";
            txtSearchPayors.Size = new System.Drawing.Size(429, 20);
            txtSearchPayors.TabIndex = 15;
            txtSearchPayors.TextChanged += txtSearchPayors_TextChanged;
            //
            // bttnClosePayers
            //
            bttnClosePayers.BackColor = System.Drawing.Color.WhiteSmoke;
            bttnClosePayers.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnClosePayers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            bttnClosePayers.ForeColor = System.Drawing.Color.Maroon;
            bttnClosePayers.Location = new System.Drawing.Point(2, 101);
            bttnClosePayers.Margin = new System.Windows.Forms.Padding(2);
            bttnClosePayers.Name = "bttnClosePayers";
            bttnClosePayers.Size = new System.Drawing.Size(182, 29);
            bttnClosePayers.TabIndex = 10;
            bttnClosePayers.Text = "Close";
            bttnClosePayers.UseVisualStyleBackColor = false;
            bttnClosePayers.Click += bttnClosePayers_Click;
            //
            // bttnPrintPayer
            //
            bttnPrintPayer.BackColor = System.Drawing.Color.WhiteSmoke;
            bttnPrintPayer.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnPrintPayer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            bttnPrintPayer.ForeColor = System.Drawing.Color.Maroon;
            bttnPrintPayer.Location = new System.Drawing.Point(2, 68);
            bttnPrintPayer.Margin = new System.Windows.Forms.Padding(2);
            bttnPrintPayer.Name = "bttnPrintPayer";
            bttnPrintPayer.Size = new System.Drawing.Size(182, 29);
            bttnPrintPayer.TabIndex = 9;
            bttnPrintPayer.Text = "Print Report…";
            bttnPrintPayer.UseVisualStyleBackColor = false;
            bttnPrintPayer.Click += bttnPrintPayer_Click;
            //
            // bttnDeletePayer
            //
            bttnDeletePayer.BackColor = System.Drawing.Color.WhiteSmoke;
            bttnDeletePayer.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnDeletePayer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            bttnDeletePayer.ForeColor = System.Drawing.Color.Maroon;
            bttnDeletePayer.Location = new System.Drawing.Point(2, 35);
            bttnDeletePayer.Margin = new System.Windows.Forms.Padding(2);
            bttnDeletePayer.Name = "bttnDeletePayer";
            bttnDeletePayer.Size = new System.Drawing.Size(182, 29);
            bttnDeletePayer.TabIndex = 8;
            bttnDeletePayer.Text = "Delete…";
            bttnDeletePayer.UseVisualStyleBackColor = false;
            bttnDeletePayer.Click += bttnDeletePayer_Click;
            //
            // bttnSavePayer
            //
            bttnSavePayer.BackColor = System.Drawing.Color.WhiteSmoke;
            bttnSavePayer.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnSavePayer.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            bttnSavePayer.ForeColor = System.Drawing.Color.Maroon;
            bttnSavePayer.Location = new System.Drawing.Point(2, 2);
            bttnSavePayer.Margin = new System.Windows.Forms.Padding(2);
            bttnSavePayer.Name = "bttnSavePayer";
            bttnSavePayer.Size = new System.Drawing.Size(182, 29);
            bttnSavePayer.TabIndex = 7;
            bttnSavePayer.Text = "Save";
            bttnSavePayer.UseVisualStyleBackColor = false;
            bttnSavePayer.Click += bttnSavePayer_Click;
            //
            // bttnExportPayers
            //
            bttnExportPayers.BackColor = System.Drawing.Color.WhiteSmoke;
            tlpPayorsButtons.SetColumnSpan(bttnExportPayers, 2);
            bttnExportPayers.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnExportPayers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            bttnExportPayers.ForeColor = System.Drawing.Color.Maroon;
            bttnExportPayers.Location = new System.Drawing.Point(188, 101);
            bttnExportPayers.Margin = new System.Windows.Forms.Padding(2);
            bttnExportPayers.Name = "bttnExportPayers";
            bttnExportPayers.Size = new System.Drawing.Size(275, 29);
            bttnExportPayers.TabIndex = 14;
            bttnExportPayers.Text = "Export To File…";
            bttnExportPayers.UseVisualStyleBackColor = false;
            bttnExportPayers.Click += bttnExportPayers_Click;
            //
            // bttnImportPayers
            //
            bttnImportPayers.BackColor = System.Drawing.Color.WhiteSmoke;
            tlpPayorsButtons.SetColumnSpan(bttnImportPayers, 2);
            bttnImportPayers.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnImportPayers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            bttnImportPayers.ForeColor = System.Drawing.Color.Maroon;
            bttnImportPayers.Location = new System.Drawing.Point(188, 68);
            bttnImportPayers.Margin = new System.Windows.Forms.Padding(2);
            bttnImportPayers.Name = "bttnImportPayers";
            bttnImportPayers.Size = new System.Drawing.Size(275, 29);
            bttnImportPayers.TabIndex = 13;
            bttnImportPayers.Text = "Import From File…";
            bttnImportPayers.UseVisualStyleBackColor = false;
            bttnImportPayers.Click += bttnImportPayers_Click;
            //
            // bttnCopyPayers
            //
            bttnCopyPayers.BackColor = System.Drawing.Color.WhiteSmoke;
            tlpPayorsButtons.SetColumnSpan(bttnCopyPayers, 2);
            bttnCopyPayers.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnCopyPayers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            bttnCopyPayers.ForeColor = System.Drawing.Color.Maroon;
            bttnCopyPayers.Location = new System.Drawing.Point(188, 35);
            bttnCopyPayers.Margin = new System.Windows.Forms.Padding(2);
            bttnCopyPayers.Name = "bttnCopyPayers";
            bttnCopyPayers.Size = new System.Drawing.Size(275, 29);
            bttnCopyPayers.TabIndex = 12;
            bttnCopyPayers.Text = "Copy From Another Office…";
            bttnCopyPayers.UseVisualStyleBackColor = false;
            bttnCopyPayers.Click += bttnCopyPayers_Click;
            //
            // bttnSendPayers
            //
            bttnSendPayers.BackColor = System.Drawing.Color.WhiteSmoke;
            tlpPayorsButtons.SetColumnSpan(bttnSendPayers, 2);
            bttnSendPayers.Dock = System.Windows.Forms.DockStyle.Fill;
            bttnSendPayers.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            bttnSendPayers.ForeColor = System.Drawing.Color.Maroon;
            bttnSendPayers.Location = new System.Drawing.Point(188, 2);
            bttnSendPayers.Margin = new System.Windows.Forms.Padding(2);
            bttnSendPayers.Name = "bttnSendPayers";
            bttnSendPayers.Size = new System.Drawing.Size(275, 29);
            bttnSendPayers.TabIndex = 11;
            bttnSendPayers.Text = "Send To Another Office…";
            bttnSendPayers.UseVisualStyleBackColor = false;
            bttnSendPayers.Click += bttnSendPayers_Click;
            //
            // rbtnPayorID
            //
            rbtnPayorID.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            rbtnPayorID.AutoSize = true;
            rbtnPayorID.Checked = true;
            rbtnPayorID.Location = new System.Drawing.Point(25, 140);
            rbtnPayorID.Margin = new System.Windows.Forms.Padding(25, 3, 3, 1);
            rbtnPayorID.Name = "rbtnPayorID";
            rbtnPayorID.Size = new System.Drawing.Size(66, 17);
            rbtnPayorID.TabIndex = 16;
            rbtnPayorID.TabStop = true;
            rbtnPayorID.Text = "Payor ID";
            rbtnPayorID.UseVisualStyleBackColor = true;
            rbtnPayorID.CheckedChanged += rbtnPayorSearch_CheckedChanged;
            //
            // rbtnPayorName
            //
            rbtnPayorName.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            rbtnPayorName.AutoSize = true;
            rbtnPayorName.Location = new System.Drawing.Point(189, 140);
            rbtnPayorName.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            rbtnPayorName.Name = "rbtnPayorName";
            rbtnPayorName.Size = new System.Drawing.Size(83, 17);
            rbtnPayorName.TabIndex = 17;
            rbtnPayorName.Text = "Payor Name";
            rbtnPayorName.UseVisualStyleBackColor = true;
            rbtnPayorName.CheckedChanged += rbtnPayorSearch_CheckedChanged;
            //
            // rbtnPayorFee
            //
            rbtnPayorFee.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            rbtnPayorFee.AutoSize = true;
            rbtnPayorFee.Location = new System.Drawing.Point(328, 140);
            rbtnPayorFee.Margin = new System.Windows.Forms.Padding(3, 3, 3, 1);
            rbtnPayorFee.Name = "rbtnPayorFee";
            rbtnPayorFee.Size = new System.Drawing.Size(91, 17);
            rbtnPayorFee.TabIndex = 18;
            rbtnPayorFee.Text = "Fee Schedule";
            rbtnPayorFee.UseVisualStyleBackColor = true;
            rbtnPayorFee.CheckedChanged += rbtnPayorSearch_CheckedChanged;
            //
            // bttnHelpPayor
            //
            bttnHelpPayor.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            bttnHelpPayor.AutoSize = true;
            bttnHelpPayor.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            bttnHelpPayor.FlatAppearance.BorderColor = System.Drawing.Color.Gainsboro;
            bttnHelpPayor.FlatAppearance.BorderSize = 0;
            bttnHelpPayor.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            bttnHelpPayor.FlatAppearance.MouseOverBackColor = System.Drawing.Color.LightBlue;
            bttnHelpPayor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            bttnHelpPayor.Image = Mibemex.Business.Properties.Resources.paper_icon;
            bttnHelpPayor.Location = new System.Drawing.Point(795, 3);
            bttnHelpPayor.MaximumSize = new System.Drawing.Size(22, 22);
            bttnHelpPayor.MinimumSize = new System.Drawing.Size(22, 22);
            bttnHelpPayor.Name = "bttnHelpPayor";
            bttnHelpPayor.Size = new System.Drawing.Size(22, 22);
            bttnHelpPayor.TabIndex = 136;
            bttnHelpPayor.TabStop = false;
            bttnHelpPayor.UseVisualStyleBackColor = true;
            bttnHelpPayor.Click += bttnHelpPayor_Click;
            //
            // lblDefaultFeeSchedulePayor
            //
            lblDefaultFeeSchedulePayor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            lblDefaultFeeSchedulePayor.AutoSize = true;
            pnlPayerMaintenance.SetColumnSpan(lblDefaultFeeSchedulePayor, 2);
            lblDefaultFeeSchedulePayor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblDefaultFeeSchedulePayor.ForeColor = System.Drawing.Color.Navy;
            lblDefaultFeeSchedulePayor.Location = new System.Drawing.Point(10, 137);
            lblDefaultFeeSchedulePayor.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            lblDefaultFeeSchedulePayor.Name = "lblDefaultFeeSchedulePayor";
            lblDefaultFeeSchedulePayor.Size = new System.Drawing.Size(130, 13);
            lblDefaultFeeSchedulePayor.TabIndex = 5;
            lblDefaultFeeSchedulePayor.Text = "Default Fee Schedule";
            //
            // lblPayorHeading
            //
            lblPayorHeading.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            lblPayorHeading.Font = new System.Drawing.Font("Times New Roman", 12F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, 0);
            lblPayorHeading.ForeColor = System.Drawing.Color.Maroon;
            lblPayorHeading.Location = new System.Drawing.Point(189, 6);
            lblPayorHeading.Name = "lblPayorHeading";
            lblPayorHeading.Size = new System.Drawing.Size(145, 19);
            lblPayorHeading.TabIndex = 0;
            lblPayorHeading.Text = "Payors";
            lblPayorHeading.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // txtPayor
            //
            pnlPayerMaintenance.SetColumnSpan(txtPayor, 2);
            txtPayor.Dock = System.Windows.Forms.DockStyle.Fill;
            txtPayor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtPayor.Location = new System.Drawing.Point(10, 103);
            txtPayor.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            txtPayor.MaxLength = MAX_FS_CODE_LENGTH;
            txtPayor.Name = "txtPayor";
            txtPayor.Size = new System.Drawing.Size(317, 20);
            txtPayor.TabIndex = 4;
            //
            // lblPayorID
            //
            lblPayorID.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            lblPayorID.AutoSize = true;
            lblPayorID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblPayorID.ForeColor = System.Drawing.Color.Navy;
            lblPayorID.Location = new System.Drawing.Point(10, 37);
            lblPayorID.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            lblPayorID.Name = "lblPayorID";
            lblPayorID.Size = new System.Drawing.Size(56, 13);
            lblPayorID.TabIndex = 1;
            lblPayorID.Text = "Payor ID";
            //
            // lblPayor
            //
            lblPayor.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            lblPayor.AutoSize = true;
            lblPayor.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            lblPayor.ForeColor = System.Drawing.Color.Navy;
            lblPayor.Location = new System.Drawing.Point(10, 87);
            lblPayor.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            lblPayor.Name = "lblPayor";
            lblPayor.Size = new System.Drawing.Size(39, 13);
            lblPayor.TabIndex = 3;
            lblPayor.Text = "Payor";
            //
            // txtPayorID
            //
            txtPayorID.Dock = System.Windows.Forms.DockStyle.Fill;
            txtPayorID.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            txtPayorID.ForeColor = System.Drawing.Color.Black;
            txtPayorID.Location = new System.Drawing.Point(10, 53);
            txtPayorID.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            txtPayorID.MaxLength = MAX_FS_MOD_LENGTH;
            txtPayorID.Name = "txtPayorID";
            txtPayorID.Size = new System.Drawing.Size(125, 20);
            txtPayorID.TabIndex = 2;
            txtPayorID.Enter += ClearData_Click;
            txtPayorID.Leave += this.txtPayorID_Leave;
            //
            // lblPayorSearch
            //
            lblPayorSearch.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            lblPayorSearch.AutoSize = true;
            lblPayorSearch.Location = new System.Drawing.Point(290, 197);
            lblPayorSearch.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
            lblPayorSearch.Name = "lblPayorSearch";
            lblPayorSearch.Size = new System.Drawing.Size(44, 13);
            lblPayorSearch.TabIndex = 137;
            lblPayorSearch.Text = "Search:";
            lblPayorSearch.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            //
            // spellchkMain
            //
            spellchkMain.Editor = txtMacroContents;
            //
            // Redacted
            //
            Redacted.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            Redacted.BackColor = System.Drawing.Color.LightGray;
            Redacted.Controls.Add(lblUnlock);
            Redacted.Location = new System.Drawing.Point(0, 0);
            Redacted.Name = "Redacted";
            Redacted.Size = new System.Drawing.Size(1020, 700);
            Redacted.TabIndex = 21;
            Redacted.Click += Redacted_Click;
            //
            // lblUnlock
            //
            lblUnlock.Anchor = System.Windows.Forms.AnchorStyles.None;
            lblUnlock.AutoSize = true;
            lblUnlock.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            lblUnlock.Location = new System.Drawing.Point(274, 312);
            lblUnlock.Name = "lblUnlock";
            lblUnlock.Size = new System.Drawing.Size(473, 76);
            lblUnlock.TabIndex = 0;
            lblUnlock.Text = "Click to Unlock";
            lblUnlock.Click += Redacted_Click;
            //
            // clickBlocker
            //
            clickBlocker.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            clickBlocker.BackColor = System.Drawing.SystemColors.Control;
            clickBlocker.Location = new System.Drawing.Point(0, 0);
            clickBlocker.Name = "clickBlocker";
            clickBlocker.Size = new System.Drawing.Size(1020, 722);
            clickBlocker.TabIndex = 22;
            //
            // cbxFeeForQP
            //
            cbxFeeForQP.AutoSize = true;
            tableLayoutPanel1.SetColumnSpan(cbxFeeForQP, 5);
            cbxFeeForQP.Dock = System.Windows.Forms.DockStyle.Left;
            cbxFeeForQP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            cbxFeeForQP.ForeColor = System.Drawing.Color.Navy;
            cbxFeeForQP.Location = new System.Drawing.Point(10, 113);
            cbxFeeForQP.Margin = new System.Windows.Forms.Padding(10, 3, 0, 0);
            cbxFeeForQP.Name = "cbxFeeForQP";
            cbxFeeForQP.Size = new System.Drawing.Size(263, 22);
            cbxFeeForQP.TabIndex = 13;
            cbxFeeForQP.Text = "Fees for Qualified Participants in the APM";
            ttManagement.SetToolTip(cbxFeeForQP, "Download the Fee Schedule for Qualified Participants in the Alternative Payment Model");
            cbxFeeForQP.UseVisualStyleBackColor = true;
            cbxFeeForQP.Visible = false;
            //
            // ttManagement
            //
            ttManagement.AutomaticDelay = 250;
            //
            // frmManagement
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1012, 688);
            this.Controls.Add(tabcManagement);
            this.Controls.Add(clickBlocker);
            this.Controls.Add(Redacted);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(1028, 727);
            this.Name = "frmManagement";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Management";
            this.FormClosing += frmManagement_FormClosing;
            this.FormClosed += frmManagement_FormClosed;
            this.Load += frmManagement_Load;
            tabcManagement.ResumeLayout(false);
            tabcPatient.ResumeLayout(false);
            pnlPatientMaintenance.ResumeLayout(false);
            pnlPatientMaintenance.PerformLayout();
            pnlPatientGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grdPatients).EndInit();
            tlpPatientButtons.ResumeLayout(false);
            tlpPatientButtons.PerformLayout();
            tlpPatientSearch.ResumeLayout(false);
            tlpPatientSearch.PerformLayout();
            gbxPatientGender.ResumeLayout(false);
            tlpGender.ResumeLayout(false);
            tlpGender.PerformLayout();
            Attending_Provider.ResumeLayout(false);
            pnlAttendingProviderMaintenance.ResumeLayout(false);
            pnlAttendingProviderMaintenance.PerformLayout();
            tlpAttendingButtons.ResumeLayout(false);
            tlpAttendingButtons.PerformLayout();
            tlpAttendingSearch.ResumeLayout(false);
            tlpAttendingSearch.PerformLayout();
            pnlAttendingProviderPatientInformation.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grdAttendingProvider).EndInit();
            Requesting_Provider.ResumeLayout(false);
            pnlRequestingProviderMaintenance.ResumeLayout(false);
            pnlRequestingProviderMaintenance.PerformLayout();
            panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grdRequestingProviders).EndInit();
            tlpRequestingButtons.ResumeLayout(false);
            tlpRequestingButtons.PerformLayout();
            tlpRequestingSearch.ResumeLayout(false);
            tlpRequestingSearch.PerformLayout();
            Resident.ResumeLayout(false);
            pnlResidentMaintenance.ResumeLayout(false);
            pnlResidentMaintenance.PerformLayout();
            tlpResidentButtons.ResumeLayout(false);
            tlpResidentButtons.PerformLayout();
            tlpSearchResident.ResumeLayout(false);
            tlpSearchResident.PerformLayout();
            panel4.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grdResident).EndInit();
            Fee_Schedule.ResumeLayout(false);
            pnlCreateFeeschedule.ResumeLayout(false);
            pnlCreateFeeschedule.PerformLayout();
            pnlFeeScheduleMaintenance.ResumeLayout(false);
            pnlFeeScheduleMaintenance.PerformLayout();
            tlpFeeScheduleButtons.ResumeLayout(false);
            pnlFeeScheduleCPTRVU.Panel1.ResumeLayout(false);
            pnlFeeScheduleCPTRVU.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)pnlFeeScheduleCPTRVU).EndInit();
            pnlFeeScheduleCPTRVU.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grdFeeSchedule).EndInit();
            tableLayoutPanel1.ResumeLayout(false);
            tableLayoutPanel1.PerformLayout();
            Note_Macros.ResumeLayout(false);
            pnlNoteMacroMaintenance.ResumeLayout(false);
            pnlNoteMacroMaintenance.PerformLayout();
            tlpNoteMacroButtons.ResumeLayout(false);
            gbxArchiveNotes.ResumeLayout(false);
            gbxArchiveNotes.PerformLayout();
            tlpNoteMacroSearch.ResumeLayout(false);
            tlpNoteMacroSearch.PerformLayout();
            flpMacroPoints.ResumeLayout(false);
            flpMacroPoints.PerformLayout();
            flpMacroType.ResumeLayout(false);
            flpMacroType.PerformLayout();
            Modifiers.ResumeLayout(false);
            pnlModifierMaintenance.ResumeLayout(false);
            pnlModifierMaintenance.PerformLayout();
            pnlModifierGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grdModifiers).EndInit();
            tlpModifiersButtons.ResumeLayout(false);
            tlpSearchModifiers.ResumeLayout(false);
            tlpSearchModifiers.PerformLayout();
            Specialty.ResumeLayout(false);
            pnlSpecialtyMaintenance.ResumeLayout(false);
            pnlSpecialtyMaintenance.PerformLayout();
            pnlSpecialtyPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grdSpecialties).EndInit();
            tlpSpecialtyButtons.ResumeLayout(false);
            tlpSearchSpecialties.ResumeLayout(false);
            tlpSearchSpecialties.PerformLayout();
            Risk_Elements.ResumeLayout(false);
            pnlRiskElementMaintenance.ResumeLayout(false);
            pnlRiskElementMaintenance.PerformLayout();
            tlpRiskButtons.ResumeLayout(false);
            tlpSearchRisk.ResumeLayout(false);
            tlpSearchRisk.PerformLayout();
            panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grdRiskElements).EndInit();
            Payer.ResumeLayout(false);
            pnlPayerMaintenance.ResumeLayout(false);
            pnlPayerMaintenance.PerformLayout();
            pnlPayors.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)grdPayors).EndInit();
            tlpPayorsButtons.ResumeLayout(false);
            tlpPayorsButtons.PerformLayout();
            tableLayoutPanel10.ResumeLayout(false);
            tableLayoutPanel10.PerformLayout();
            Redacted.ResumeLayout(false);
            Redacted.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
