using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Mibemex.Licensing;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        /// <summary>
        /// Lays out the specialty, risk and payor tabs; their grids are read-only and share
        /// Delete_KeyDown.
        /// </summary>
        private void InitializeComponentPart6()
        {
            // 
            // pnlSpecialtyPanel
            // 
            pnlSpecialtyPanel.Name = "pnlSpecialtyPanel";
            pnlSpecialtyPanel.Size = new Size(800, 452);
            pnlSpecialtyPanel.TabIndex = 5;
            // 
            // grdSpecialties
            // 
            grdSpecialties.AllowUserToAddRows = false;
            grdSpecialties.AllowUserToDeleteRows = false;
            grdSpecialties.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            grdSpecialties.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            grdSpecialties.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.False;
            grdSpecialties.DefaultCellStyle = dataGridViewCellStyle2;
            grdSpecialties.Dock = DockStyle.Fill;
            grdSpecialties.Location = new System.Drawing.Point(0, 0);
            grdSpecialties.Name = "grdSpecialties";
            grdSpecialties.ReadOnly = true;
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            grdSpecialties.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            grdSpecialties.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            grdSpecialties.Size = new Size(796, 448);
            grdSpecialties.StandardTab = true;
            grdSpecialties.TabIndex = 0;
            this.grdSpecialties.SelectionChanged += new System.EventHandler(this.grdSpecialties_SelectionChanged);
            this.grdSpecialties.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Delete_KeyDown);
            // 
            // lblSpecialtyCode
            // 
            lblSpecialtyCode.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblSpecialtyCode.AutoSize = true;
            lblSpecialtyCode.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblSpecialtyCode.ForeColor = Color.Navy;
            lblSpecialtyCode.Location = new System.Drawing.Point(10, 29);
            lblSpecialtyCode.Margin = new Padding(10, 0, 3, 0);
            lblSpecialtyCode.Name = "lblSpecialtyCode";
            lblSpecialtyCode.Size = new Size(63, 26);
            lblSpecialtyCode.TabIndex = 1;
            lblSpecialtyCode.Text = "Specialty Code";
            // 
            // tlpSpecialtyButtons
            // 
            tlpSpecialtyButtons.ColumnCount = 2;
            pnlSpecialtyMaintenance.SetColumnSpan(tlpSpecialtyButtons, 2);
            tlpSpecialtyButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tlpSpecialtyButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            tlpSpecialtyButtons.Controls.Add(this.tlpSearchSpecialties, 0, 5);
            tlpSpecialtyButtons.Controls.Add(bttnSpecialtySave, 0, 0);
            tlpSpecialtyButtons.Controls.Add(bttnSpecialtyDelete, 0, 1);
            tlpSpecialtyButtons.Controls.Add(bttnSpecialtyPrint, 0, 2);
            tlpSpecialtyButtons.Controls.Add(bttnSpecialtyClose, 0, 3);
            tlpSpecialtyButtons.Controls.Add(bttnSpecialtyExport, 1, 3);
            tlpSpecialtyButtons.Controls.Add(bttnSpecialtyImport, 1, 2);
            tlpSpecialtyButtons.Controls.Add(bttnSpecialtyCopyFromOffice, 1, 1);
            tlpSpecialtyButtons.Controls.Add(bttnSpecialtySendToOffice, 1, 0);
            tlpSpecialtyButtons.Controls.Add(bttnSpecialtyFromProvided, 1, 4);
            tlpSpecialtyButtons.Dock = DockStyle.Fill;
            tlpSpecialtyButtons.Location = new System.Drawing.Point(346, 25);
            tlpSpecialtyButtons.Margin = new Padding(10, 0, 10, 0);
            tlpSpecialtyButtons.Name = "tlpSpecialtyButtons";
            tlpSpecialtyButtons.RowCount = 6;
            pnlSpecialtyMaintenance.SetRowSpan(tlpSpecialtyButtons, 6);
            tlpSpecialtyButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.35472F));
            tlpSpecialtyButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.35472F));
            tlpSpecialtyButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.57823F));
            tlpSpecialtyButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.57823F));
            tlpSpecialtyButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.07599F));
            tlpSpecialtyButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 13.05811F));
            tlpSpecialtyButtons.Size = new Size(464, 191);
            tlpSpecialtyButtons.TabIndex = 6;
            // 
            // tlpSearchSpecialties
            // 
            this.tlpSearchSpecialties.ColumnCount = 2;
            tlpSpecialtyButtons.SetColumnSpan(this.tlpSearchSpecialties, 2);
            this.tlpSearchSpecialties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSearchSpecialties.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpSearchSpecialties.Controls.Add(this.bttnClearSpecialtySearch, 1, 0);
            this.tlpSearchSpecialties.Controls.Add(this.txtSearchSpecialties, 0, 0);
            this.tlpSearchSpecialties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSearchSpecialties.Location = new System.Drawing.Point(0, 164);
            this.tlpSearchSpecialties.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSearchSpecialties.Name = "tlpSearchSpecialties";
            this.tlpSearchSpecialties.RowCount = 1;
            this.tlpSearchSpecialties.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSearchSpecialties.Size = new System.Drawing.Size(464, 27);
            this.tlpSearchSpecialties.TabIndex = 28;
            // 
            // bttnClearSpecialtySearch
            // 
            this.bttnClearSpecialtySearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnClearSpecialtySearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearSpecialtySearch.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClearSpecialtySearch.Location = new System.Drawing.Point(437, 2);
            this.bttnClearSpecialtySearch.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.bttnClearSpecialtySearch.Name = "bttnClearSpecialtySearch";
            this.bttnClearSpecialtySearch.Size = new System.Drawing.Size(24, 22);
            this.bttnClearSpecialtySearch.TabIndex = 16;
            this.bttnClearSpecialtySearch.Text = "X";
            this.bttnClearSpecialtySearch.UseVisualStyleBackColor = true;
            this.bttnClearSpecialtySearch.Click += new System.EventHandler(this.bttnClearSpecialtySearch_Click);
            // 
            // txtSearchSpecialties
            // 
            this.txtSearchSpecialties.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSearchSpecialties.Location = new System.Drawing.Point(3, 3);
            this.txtSearchSpecialties.Name = "txtSearchSpecialties";
            this.txtSearchSpecialties.Size = new System.Drawing.Size(428, 20);
            this.txtSearchSpecialties.TabIndex = 15;
            this.txtSearchSpecialties.TextChanged += new System.EventHandler(this.txtSearchSpecialties_TextChanged);
            // 
            // bttnSpecialtySave
            // 
            bttnSpecialtySave.BackColor = Color.WhiteSmoke;
            bttnSpecialtySave.Dock = DockStyle.Fill;
            bttnSpecialtySave.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSpecialtySave.ForeColor = Color.Maroon;
            bttnSpecialtySave.Location = new System.Drawing.Point(2, 2);
            bttnSpecialtySave.Margin = new Padding(2);
            bttnSpecialtySave.Name = "bttnSpecialtySave";
            bttnSpecialtySave.Size = new Size(181, 29);
            bttnSpecialtySave.TabIndex = 5;
            bttnSpecialtySave.Text = "Save";
            bttnSpecialtySave.UseVisualStyleBackColor = false;
            this.bttnSpecialtySave.Click += new System.EventHandler(this.bttnSpecialtySave_Click);
            // 
            // bttnSpecialtyDelete
            // 
            bttnSpecialtyDelete.BackColor = Color.WhiteSmoke;
            bttnSpecialtyDelete.Dock = DockStyle.Fill;
            bttnSpecialtyDelete.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSpecialtyDelete.ForeColor = Color.Maroon;
            bttnSpecialtyDelete.Location = new System.Drawing.Point(2, 35);
            bttnSpecialtyDelete.Margin = new Padding(2);
            bttnSpecialtyDelete.Name = "bttnSpecialtyDelete";
            bttnSpecialtyDelete.Size = new Size(181, 29);
            bttnSpecialtyDelete.TabIndex = 6;
            bttnSpecialtyDelete.Text = "Delete…";
            bttnSpecialtyDelete.UseVisualStyleBackColor = false;
            this.bttnSpecialtyDelete.Click += new System.EventHandler(this.bttnSpecialtyDelete_Click);
            // 
            // bttnSpecialtyPrint
            // 
            bttnSpecialtyPrint.BackColor = Color.WhiteSmoke;
            bttnSpecialtyPrint.Dock = DockStyle.Fill;
            bttnSpecialtyPrint.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSpecialtyPrint.ForeColor = Color.Maroon;
            bttnSpecialtyPrint.Location = new System.Drawing.Point(2, 68);
            bttnSpecialtyPrint.Margin = new Padding(2);
            bttnSpecialtyPrint.Name = "bttnSpecialtyPrint";
            bttnSpecialtyPrint.Size = new Size(181, 29);
            bttnSpecialtyPrint.TabIndex = 7;
            bttnSpecialtyPrint.Text = "Print Report…";
            bttnSpecialtyPrint.UseVisualStyleBackColor = false;
            this.bttnSpecialtyPrint.Click += new System.EventHandler(this.bttnSpecialtyPrint_Click);
            // 
            // bttnSpecialtyClose
            // 
            bttnSpecialtyClose.BackColor = Color.WhiteSmoke;
            bttnSpecialtyClose.Dock = DockStyle.Fill;
            bttnSpecialtyClose.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSpecialtyClose.ForeColor = Color.Maroon;
            bttnSpecialtyClose.Location = new System.Drawing.Point(2, 101);
            bttnSpecialtyClose.Margin = new Padding(2);
            bttnSpecialtyClose.Name = "bttnSpecialtyClose";
            bttnSpecialtyClose.Size = new Size(181, 29);
            bttnSpecialtyClose.TabIndex = 8;
            bttnSpecialtyClose.Text = "Close";
            bttnSpecialtyClose.UseVisualStyleBackColor = false;
            this.bttnSpecialtyClose.Click += new System.EventHandler(this.bttnSpecialtyClose_Click);
            // 
            // bttnSpecialtyExport
            // 
            bttnSpecialtyExport.BackColor = Color.WhiteSmoke;
            bttnSpecialtyExport.Dock = DockStyle.Fill;
            bttnSpecialtyExport.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSpecialtyExport.ForeColor = Color.Maroon;
            bttnSpecialtyExport.Location = new System.Drawing.Point(187, 101);
            bttnSpecialtyExport.Margin = new Padding(2);
            bttnSpecialtyExport.Name = "bttnSpecialtyExport";
            bttnSpecialtyExport.Size = new Size(275, 29);
            bttnSpecialtyExport.TabIndex = 12;
            bttnSpecialtyExport.Text = "Export To File…";
            bttnSpecialtyExport.UseVisualStyleBackColor = false;
            this.bttnSpecialtyExport.Click += new System.EventHandler(this.bttnSpecialtyExport_Click);
            // 
            // bttnSpecialtyImport
            // 
            bttnSpecialtyImport.BackColor = Color.WhiteSmoke;
            bttnSpecialtyImport.Dock = DockStyle.Fill;
            bttnSpecialtyImport.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSpecialtyImport.ForeColor = Color.Maroon;
            bttnSpecialtyImport.Location = new System.Drawing.Point(187, 68);
            bttnSpecialtyImport.Margin = new Padding(2);
            bttnSpecialtyImport.Name = "bttnSpecialtyImport";
            bttnSpecialtyImport.Size = new Size(275, 29);
            bttnSpecialtyImport.TabIndex = 11;
            bttnSpecialtyImport.Text = "Import From File…";
            bttnSpecialtyImport.UseVisualStyleBackColor = false;
            this.bttnSpecialtyImport.Click += new System.EventHandler(this.bttnSpecialtyImport_Click);
            // 
            // bttnSpecialtyCopyFromOffice
            // 
            bttnSpecialtyCopyFromOffice.BackColor = Color.WhiteSmoke;
            bttnSpecialtyCopyFromOffice.Dock = DockStyle.Fill;
            bttnSpecialtyCopyFromOffice.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSpecialtyCopyFromOffice.ForeColor = Color.Maroon;
            bttnSpecialtyCopyFromOffice.Location = new System.Drawing.Point(187, 35);
            bttnSpecialtyCopyFromOffice.Margin = new Padding(2);
            bttnSpecialtyCopyFromOffice.Name = "bttnSpecialtyCopyFromOffice";
            bttnSpecialtyCopyFromOffice.Size = new Size(275, 29);
            bttnSpecialtyCopyFromOffice.TabIndex = 10;
            bttnSpecialtyCopyFromOffice.Text = "Copy From Another Office…";
            bttnSpecialtyCopyFromOffice.UseVisualStyleBackColor = false;
            this.bttnSpecialtyCopyFromOffice.Click += new System.EventHandler(this.bttnSpecialtyCopyFromOffice_Click);
            // 
            // bttnSpecialtySendToOffice
            // 
            bttnSpecialtySendToOffice.BackColor = Color.WhiteSmoke;
            bttnSpecialtySendToOffice.Dock = DockStyle.Fill;
            bttnSpecialtySendToOffice.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSpecialtySendToOffice.ForeColor = Color.Maroon;
            bttnSpecialtySendToOffice.Location = new System.Drawing.Point(187, 2);
            bttnSpecialtySendToOffice.Margin = new Padding(2);
            bttnSpecialtySendToOffice.Name = "bttnSpecialtySendToOffice";
            bttnSpecialtySendToOffice.Size = new Size(275, 29);
            bttnSpecialtySendToOffice.TabIndex = 9;
            bttnSpecialtySendToOffice.Text = "Send To Another Office…";
            bttnSpecialtySendToOffice.UseVisualStyleBackColor = false;
            this.bttnSpecialtySendToOffice.Click += new System.EventHandler(this.bttnSpecialtySendToOffice_Click);
            // 
            // bttnSpecialtyFromProvided
            // 
            this.bttnSpecialtyFromProvided.BackColor = System.Drawing.Color.WhiteSmoke;
            this.bttnSpecialtyFromProvided.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnSpecialtyFromProvided.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.bttnSpecialtyFromProvided.ForeColor = System.Drawing.Color.Maroon;
            this.bttnSpecialtyFromProvided.Location = new System.Drawing.Point(187, 134);
            this.bttnSpecialtyFromProvided.Margin = new System.Windows.Forms.Padding(2);
            this.bttnSpecialtyFromProvided.Name = "bttnSpecialtyFromProvided";
            this.bttnSpecialtyFromProvided.Size = new System.Drawing.Size(275, 28);
            this.bttnSpecialtyFromProvided.TabIndex = 14;
            this.bttnSpecialtyFromProvided.Text = "Import From Provided…";
            this.bttnSpecialtyFromProvided.UseVisualStyleBackColor = false;
            this.bttnSpecialtyFromProvided.Click += new System.EventHandler(this.bttnSpecialtyFromProvided_Click);
            // 
            // txtSpecialtyName
            // 
            txtSpecialtyName.Dock = DockStyle.Fill;
            txtSpecialtyName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            pnlSpecialtyMaintenance.SetColumnSpan(txtSpecialtyName, 3);
            txtSpecialtyName.Location = new System.Drawing.Point(10, 118);
            txtSpecialtyName.Margin = new Padding(10, 3, 10, 3);
            txtSpecialtyName.MaxLength = MAX_FS_CODE_LENGTH;
            txtSpecialtyName.Name = "txtSpecialtyName";
            txtSpecialtyName.Size = new Size(316, 20);
            txtSpecialtyName.TabIndex = 4;
            // 
            // lblSpecialtyHeading
            // 
            lblSpecialtyHeading.Anchor = AnchorStyles.Bottom;
            lblSpecialtyHeading.Font = new Font("Times New Roman", 12F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
            lblSpecialtyHeading.ForeColor = Color.Maroon;
            lblSpecialtyHeading.Location = new System.Drawing.Point(234, 6);
            lblSpecialtyHeading.Name = "lblSpecialtyHeading";
            lblSpecialtyHeading.Size = new Size(87, 19);
            lblSpecialtyHeading.TabIndex = 0;
            lblSpecialtyHeading.Text = "Specialties";
            lblSpecialtyHeading.TextAlign = ContentAlignment.TopCenter;
            // 
            // lblSpecialtyName
            // 
            lblSpecialtyName.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblSpecialtyName.AutoSize = true;
            pnlSpecialtyMaintenance.SetColumnSpan(lblSpecialtyName, 2);
            lblSpecialtyName.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblSpecialtyName.ForeColor = Color.Navy;
            lblSpecialtyName.Location = new System.Drawing.Point(10, 102);
            lblSpecialtyName.Margin = new Padding(10, 0, 3, 0);
            lblSpecialtyName.Name = "lblSpecialtyName";
            lblSpecialtyName.Size = new Size(95, 13);
            lblSpecialtyName.TabIndex = 3;
            lblSpecialtyName.Text = "Specialty Name";
            // 
            // lblSearchSpecialties
            // 
            this.lblSearchSpecialties.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblSearchSpecialties.AutoSize = true;
            this.lblSearchSpecialties.Location = new System.Drawing.Point(289, 195);
            this.lblSearchSpecialties.Margin = new System.Windows.Forms.Padding(3, 20, 3, 0);
            this.lblSearchSpecialties.Name = "lblSearchSpecialties";
            this.lblSearchSpecialties.Size = new System.Drawing.Size(44, 13);
            this.lblSearchSpecialties.TabIndex = 13;
            this.lblSearchSpecialties.Text = "Search:";
            this.lblSearchSpecialties.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // Risk_Elements
            // 
            this.Risk_Elements.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Risk_Elements.Controls.Add(this.pnlRiskElementMaintenance);
            this.Risk_Elements.Location = new System.Drawing.Point(184, 4);
            this.Risk_Elements.Name = "Risk_Elements";
            this.Risk_Elements.Size = new System.Drawing.Size(824, 680);
            this.Risk_Elements.TabIndex = 10;
            this.Risk_Elements.Tag = "Risk Elements";
            this.Risk_Elements.Text = "Risk Elements";
            this.Risk_Elements.UseVisualStyleBackColor = true;
            // 
            // pnlRiskElementMaintenance
            // 
            this.pnlRiskElementMaintenance.BackColor = System.Drawing.Color.Silver;
            this.pnlRiskElementMaintenance.ColumnCount = 4;
            this.pnlRiskElementMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25F));
            this.pnlRiskElementMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 36F));
            this.pnlRiskElementMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 39F));
            this.pnlRiskElementMaintenance.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 265F));
            this.pnlRiskElementMaintenance.Controls.Add(this.lblRiskElementHeading, 1, 0);
            this.pnlRiskElementMaintenance.Controls.Add(this.tlpRiskButtons, 2, 1);
            this.pnlRiskElementMaintenance.Controls.Add(this.panel2, 0, 7);
            this.pnlRiskElementMaintenance.Controls.Add(this.cboRiskType, 1, 5);
            this.pnlRiskElementMaintenance.Controls.Add(this.cboRiskLevel, 0, 5);
            this.pnlRiskElementMaintenance.Controls.Add(this.lblRiskType, 1, 4);
            this.pnlRiskElementMaintenance.Controls.Add(this.txtRiskElementContents, 0, 2);
            this.pnlRiskElementMaintenance.Controls.Add(this.lblRiskLevel, 0, 4);
            this.pnlRiskElementMaintenance.Controls.Add(this.bttnHelpRiskElement, 3, 0);
            this.pnlRiskElementMaintenance.Controls.Add(this.lblRiskElementContents, 0, 1);
            this.pnlRiskElementMaintenance.Controls.Add(this.lblRiskSearch, 1, 6);
            this.pnlRiskElementMaintenance.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlRiskElementMaintenance.Location = new System.Drawing.Point(0, 0);
            this.pnlRiskElementMaintenance.Margin = new System.Windows.Forms.Padding(0);
            this.pnlRiskElementMaintenance.Name = "pnlRiskElementMaintenance";
            this.pnlRiskElementMaintenance.RowCount = 8;
            this.pnlRiskElementMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.pnlRiskElementMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlRiskElementMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlRiskElementMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlRiskElementMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlRiskElementMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.pnlRiskElementMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 41F));
            this.pnlRiskElementMaintenance.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.pnlRiskElementMaintenance.Size = new System.Drawing.Size(820, 676);
            this.pnlRiskElementMaintenance.TabIndex = 0;
            this.pnlRiskElementMaintenance.VisibleChanged += new System.EventHandler(this.pnlRiskElementMaintenance_VisibleChanged);
            // 
            // lblRiskElementHeading
            // 
            lblRiskElementHeading.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            lblRiskElementHeading.Font = new Font("Times New Roman", 12F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point, 0);
            lblRiskElementHeading.ForeColor = Color.Maroon;
            lblRiskElementHeading.Location = new System.Drawing.Point(167, 6);
            lblRiskElementHeading.Name = "lblRiskElementHeading";
            lblRiskElementHeading.Size = new Size(167, 19);
            lblRiskElementHeading.TabIndex = 0;
            lblRiskElementHeading.Text = "Risk Elements";
            lblRiskElementHeading.TextAlign = ContentAlignment.TopCenter;
            // 
            // tlpRiskButtons
            // 
            tlpRiskButtons.ColumnCount = 2;
            pnlRiskElementMaintenance.SetColumnSpan(tlpRiskButtons, 2);
            tlpRiskButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
            tlpRiskButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 60F));
            tlpRiskButtons.Controls.Add(this.tlpSearchRisk, 0, 5);
            tlpRiskButtons.Controls.Add(bttnNewRiskElement, 0, 0);
            tlpRiskButtons.Controls.Add(bttnSaveRiskElement, 0, 1);
            tlpRiskButtons.Controls.Add(bttnDeleteRiskElement, 0, 2);
            tlpRiskButtons.Controls.Add(bttnPrintRiskElement, 0, 3);
            tlpRiskButtons.Controls.Add(bttnCloseRiskElement, 0, 4);
            tlpRiskButtons.Controls.Add(bttnExportRiskElement, 1, 3);
            tlpRiskButtons.Controls.Add(bttnImportRiskElement, 1, 2);
            tlpRiskButtons.Controls.Add(bttnCopyRiskElement, 1, 1);
            tlpRiskButtons.Controls.Add(bttnSendRiskElement, 1, 0);
            tlpRiskButtons.Dock = DockStyle.Fill;
            tlpRiskButtons.Location = new System.Drawing.Point(347, 25);
            tlpRiskButtons.Margin = new Padding(10, 0, 10, 0);
            tlpRiskButtons.Name = "tlpRiskButtons";
            tlpRiskButtons.RowCount = 6;
            pnlRiskElementMaintenance.SetRowSpan(tlpRiskButtons, 6);
            tlpRiskButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.35425F));
            tlpRiskButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.35425F));
            tlpRiskButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.57848F));
            tlpRiskButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.57848F));
            tlpRiskButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 17.07623F));
            tlpRiskButtons.RowStyles.Add(new RowStyle(SizeType.Percent, 13.0583F));
            tlpRiskButtons.Size = new Size(463, 191);
            tlpRiskButtons.TabIndex = 8;
            // 
            // tlpSearchRisk
            // 
            this.tlpSearchRisk.ColumnCount = 2;
            tlpRiskButtons.SetColumnSpan(this.tlpSearchRisk, 2);
            this.tlpSearchRisk.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tlpSearchRisk.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tlpSearchRisk.Controls.Add(this.bttnClearRiskSearch, 1, 0);
            this.tlpSearchRisk.Controls.Add(this.txtSearchRisks, 0, 0);
            this.tlpSearchRisk.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpSearchRisk.Location = new System.Drawing.Point(0, 164);
            this.tlpSearchRisk.Margin = new System.Windows.Forms.Padding(0);
            this.tlpSearchRisk.Name = "tlpSearchRisk";
            this.tlpSearchRisk.RowCount = 1;
            this.tlpSearchRisk.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpSearchRisk.Size = new System.Drawing.Size(463, 27);
            this.tlpSearchRisk.TabIndex = 28;
            // 
            // bttnClearRiskSearch
            // 
            this.bttnClearRiskSearch.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bttnClearRiskSearch.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bttnClearRiskSearch.ForeColor = System.Drawing.Color.Maroon;
            this.bttnClearRiskSearch.Location = new System.Drawing.Point(436, 2);
            this.bttnClearRiskSearch.Margin = new System.Windows.Forms.Padding(3, 2, 3, 3);
            this.bttnClearRiskSearch.Name = "bttnClearRiskSearch";
            this.bttnClearRiskSearch.Size = new System.Drawing.Size(24, 22);
            this.bttnClearRiskSearch.TabIndex = 17;
            this.bttnClearRiskSearch.Text = "X";
            this.bttnClearRiskSearch.UseVisualStyleBackColor = true;
            this.bttnClearRiskSearch.Click += new System.EventHandler(this.bttnClearRiskSearch_Click);
            // 
            // txtSearchRisks
            // 
            this.txtSearchRisks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSearchRisks.Location = new System.Drawing.Point(3, 3);
            this.txtSearchRisks.Name = "txtSearchRisks";
            this.txtSearchRisks.Size = new System.Drawing.Size(427, 20);
            this.txtSearchRisks.TabIndex = 16;
            this.txtSearchRisks.TextChanged += new System.EventHandler(this.txtSearchRisks_TextChanged);
            // 
            // bttnNewRiskElement
            // 
            bttnNewRiskElement.BackColor = Color.WhiteSmoke;
            bttnNewRiskElement.Dock = DockStyle.Fill;
            bttnNewRiskElement.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnNewRiskElement.ForeColor = Color.Maroon;
            bttnNewRiskElement.Location = new System.Drawing.Point(2, 2);
            bttnNewRiskElement.Margin = new Padding(2);
            bttnNewRiskElement.Name = "bttnNewRiskElement";
            bttnNewRiskElement.Size = new Size(181, 29);
            bttnNewRiskElement.TabIndex = 7;
            bttnNewRiskElement.Text = "New Risk";
            bttnNewRiskElement.UseVisualStyleBackColor = false;
            this.bttnNewRiskElement.Click += new System.EventHandler(this.bttnNewRiskElement_Click);
            // 
            // bttnSaveRiskElement
            // 
            bttnSaveRiskElement.BackColor = Color.WhiteSmoke;
            bttnSaveRiskElement.Dock = DockStyle.Fill;
            bttnSaveRiskElement.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSaveRiskElement.ForeColor = Color.Maroon;
            bttnSaveRiskElement.Location = new System.Drawing.Point(2, 35);
            bttnSaveRiskElement.Margin = new Padding(2);
            bttnSaveRiskElement.Name = "bttnSaveRiskElement";
            bttnSaveRiskElement.Size = new Size(181, 29);
            bttnSaveRiskElement.TabIndex = 8;
            bttnSaveRiskElement.Text = "Save";
            bttnSaveRiskElement.UseVisualStyleBackColor = false;
            this.bttnSaveRiskElement.Click += new System.EventHandler(this.bttnSaveRiskElement_Click);
            // 
            // bttnDeleteRiskElement
            // 
            bttnDeleteRiskElement.BackColor = Color.WhiteSmoke;
            bttnDeleteRiskElement.Dock = DockStyle.Fill;
            bttnDeleteRiskElement.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnDeleteRiskElement.ForeColor = Color.Maroon;
            bttnDeleteRiskElement.Location = new System.Drawing.Point(2, 68);
            bttnDeleteRiskElement.Margin = new Padding(2);
            bttnDeleteRiskElement.Name = "bttnDeleteRiskElement";
            bttnDeleteRiskElement.Size = new Size(181, 29);
            bttnDeleteRiskElement.TabIndex = 9;
            bttnDeleteRiskElement.Text = "Delete…";
            bttnDeleteRiskElement.UseVisualStyleBackColor = false;
            this.bttnDeleteRiskElement.Click += new System.EventHandler(this.bttnDeleteRiskElement_Click);
            // 
            // bttnPrintRiskElement
            // 
            bttnPrintRiskElement.BackColor = Color.WhiteSmoke;
            bttnPrintRiskElement.Dock = DockStyle.Fill;
            bttnPrintRiskElement.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnPrintRiskElement.ForeColor = Color.Maroon;
            bttnPrintRiskElement.Location = new System.Drawing.Point(2, 101);
            bttnPrintRiskElement.Margin = new Padding(2);
            bttnPrintRiskElement.Name = "bttnPrintRiskElement";
            bttnPrintRiskElement.Size = new Size(181, 29);
            bttnPrintRiskElement.TabIndex = 10;
            bttnPrintRiskElement.Text = "Print Report…";
            bttnPrintRiskElement.UseVisualStyleBackColor = false;
            this.bttnPrintRiskElement.Click += new System.EventHandler(this.bttnPrintRiskElement_Click);
            // 
            // bttnCloseRiskElement
            // 
            bttnCloseRiskElement.BackColor = Color.WhiteSmoke;
            bttnCloseRiskElement.Dock = DockStyle.Fill;
            bttnCloseRiskElement.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnCloseRiskElement.ForeColor = Color.Maroon;
            bttnCloseRiskElement.Location = new System.Drawing.Point(2, 134);
            bttnCloseRiskElement.Margin = new Padding(2);
            bttnCloseRiskElement.Name = "bttnCloseRiskElement";
            bttnCloseRiskElement.Size = new Size(181, 28);
            bttnCloseRiskElement.TabIndex = 11;
            bttnCloseRiskElement.Text = "Close";
            bttnCloseRiskElement.UseVisualStyleBackColor = false;
            this.bttnCloseRiskElement.Click += new System.EventHandler(this.bttnCloseRiskElement_Click);
            // 
            // bttnExportRiskElement
            // 
            bttnExportRiskElement.BackColor = Color.WhiteSmoke;
            bttnExportRiskElement.Dock = DockStyle.Fill;
            bttnExportRiskElement.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnExportRiskElement.ForeColor = Color.Maroon;
            bttnExportRiskElement.Location = new System.Drawing.Point(187, 101);
            bttnExportRiskElement.Margin = new Padding(2);
            bttnExportRiskElement.Name = "bttnExportRiskElement";
            bttnExportRiskElement.Size = new Size(274, 29);
            bttnExportRiskElement.TabIndex = 15;
            bttnExportRiskElement.Text = "Export To File…";
            bttnExportRiskElement.UseVisualStyleBackColor = false;
            this.bttnExportRiskElement.Click += new System.EventHandler(this.bttnExportRiskElement_Click);
            // 
            // bttnImportRiskElement
            // 
            bttnImportRiskElement.BackColor = Color.WhiteSmoke;
            bttnImportRiskElement.Dock = DockStyle.Fill;
            bttnImportRiskElement.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnImportRiskElement.ForeColor = Color.Maroon;
            bttnImportRiskElement.Location = new System.Drawing.Point(187, 68);
            bttnImportRiskElement.Margin = new Padding(2);
            bttnImportRiskElement.Name = "bttnImportRiskElement";
            bttnImportRiskElement.Size = new Size(274, 29);
            bttnImportRiskElement.TabIndex = 14;
            bttnImportRiskElement.Text = "Import From File…";
            bttnImportRiskElement.UseVisualStyleBackColor = false;
            this.bttnImportRiskElement.Click += new System.EventHandler(this.bttnImportRiskElement_Click);
            // 
            // bttnCopyRiskElement
            // 
            bttnCopyRiskElement.BackColor = Color.WhiteSmoke;
            bttnCopyRiskElement.Dock = DockStyle.Fill;
            bttnCopyRiskElement.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnCopyRiskElement.ForeColor = Color.Maroon;
            bttnCopyRiskElement.Location = new System.Drawing.Point(187, 35);
            bttnCopyRiskElement.Margin = new Padding(2);
            bttnCopyRiskElement.Name = "bttnCopyRiskElement";
            bttnCopyRiskElement.Size = new Size(274, 29);
            bttnCopyRiskElement.TabIndex = 13;
            bttnCopyRiskElement.Text = "Copy From Another Office…";
            bttnCopyRiskElement.UseVisualStyleBackColor = false;
            this.bttnCopyRiskElement.Click += new System.EventHandler(this.bttnCopyRiskElement_Click);
            // 
            // bttnSendRiskElement
            // 
            bttnSendRiskElement.BackColor = Color.WhiteSmoke;
            bttnSendRiskElement.Dock = DockStyle.Fill;
            bttnSendRiskElement.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
            bttnSendRiskElement.ForeColor = Color.Maroon;
            bttnSendRiskElement.Location = new System.Drawing.Point(187, 2);
            bttnSendRiskElement.Margin = new Padding(2);
            bttnSendRiskElement.Name = "bttnSendRiskElement";
            bttnSendRiskElement.Size = new Size(274, 29);
            bttnSendRiskElement.TabIndex = 12;
            bttnSendRiskElement.Text = "Send To Another Office…";
            bttnSendRiskElement.UseVisualStyleBackColor = false;
            this.bttnSendRiskElement.Click += new System.EventHandler(this.bttnSendRiskElement_Click);
            // 
            // panel2
            // 
            panel2.BackColor = Color.Gainsboro;
            panel2.BorderStyle = BorderStyle.Fixed3D;
            pnlRiskElementMaintenance.SetColumnSpan(panel2, 4);
            panel2.Controls.Add(this.grdRiskElements);
            panel2.Dock = DockStyle.Fill;
            panel2.Location = new System.Drawing.Point(10, 219);
            panel2.Margin = new Padding(10, 3, 10, 5);
            panel2.Name = "panel2";
            panel2.Size = new Size(800, 452);
            panel2.TabIndex = 7;
            // 
            // grdRiskElements
            // 
            this.grdRiskElements.AllowUserToAddRows = false;
            this.grdRiskElements.AllowUserToDeleteRows = false;
            this.grdRiskElements.AllowUserToOrderColumns = true;
            this.grdRiskElements.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = DataGridViewTriState.True;
            this.grdRiskElements.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle4;
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle5.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle5.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle5.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle5.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle5.WrapMode = DataGridViewTriState.False;
            this.grdRiskElements.DefaultCellStyle = dataGridViewCellStyle5;
            this.grdRiskElements.Dock = DockStyle.Fill;
            this.grdRiskElements.Location = new System.Drawing.Point(0, 0);
            this.grdRiskElements.Name = "grdRiskElements";
            this.grdRiskElements.ReadOnly = true;
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle6.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle6.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle6.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = DataGridViewTriState.True;
            this.grdRiskElements.RowHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.grdRiskElements.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdRiskElements.Size = new Size(796, 448);
            this.grdRiskElements.StandardTab = true;
            this.grdRiskElements.TabIndex = 1;
            this.grdRiskElements.SelectionChanged += new System.EventHandler(this.grdRiskElements_SelectionChanged);
            this.grdRiskElements.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Delete_KeyDown);
            // 
            // cboRiskType
            // 
            this.cboRiskType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboRiskType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboRiskType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRiskType.FormattingEnabled = true;
            this.cboRiskType.Items.AddRange(new object[] {
            "",
            "Presenting Problems",
            "Diagnostic Procedures",
            "Management Options",
            "AMA"});
            this.cboRiskType.Location = new System.Drawing.Point(148, 148);
            this.cboRiskType.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.cboRiskType.Name = "cboRiskType";
            this.cboRiskType.Size = new System.Drawing.Size(179, 21);
            this.cboRiskType.TabIndex = 6;
            this.cboRiskType.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.allComboBoxesWithString_DrawItem);
            this.cboRiskType.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            // 
            // cboRiskLevel
            // 
            this.cboRiskLevel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboRiskLevel.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboRiskLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRiskLevel.FormattingEnabled = true;
            this.cboRiskLevel.Items.AddRange(new object[] {
            "",
            "Minimal",
            "Low",
            "Moderate",
            "High"});
            this.cboRiskLevel.Location = new System.Drawing.Point(10, 148);
            this.cboRiskLevel.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.cboRiskLevel.Name = "cboRiskLevel";
            this.cboRiskLevel.Size = new System.Drawing.Size(118, 21);
            this.cboRiskLevel.TabIndex = 4;
            this.cboRiskLevel.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.allComboBoxesWithString_DrawItem);
            this.cboRiskLevel.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            // 
            // lblRiskType
            // 
            lblRiskType.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblRiskType.AutoSize = true;
            lblRiskType.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblRiskType.ForeColor = Color.Navy;
            lblRiskType.Location = new System.Drawing.Point(148, 132);
            lblRiskType.Margin = new Padding(10, 0, 10, 0);
            lblRiskType.Name = "lblRiskType";
            lblRiskType.Size = new Size(81, 13);
            lblRiskType.TabIndex = 5;
            lblRiskType.Text = "Type Of Risk";
            // 
            // txtRiskElementContents
            // 
            txtRiskElementContents.Dock = DockStyle.Fill;
            pnlRiskElementMaintenance.SetColumnSpan(txtRiskElementContents, 2);
            txtRiskElementContents.Location = new System.Drawing.Point(10, 58);
            txtRiskElementContents.Margin = new Padding(10, 3, 10, 3);
            txtRiskElementContents.MaxLength = MAX_FS_CODE_LENGTH;
            txtRiskElementContents.Multiline = true;
            txtRiskElementContents.Name = "txtRiskElementContents";
            pnlRiskElementMaintenance.SetRowSpan(txtRiskElementContents, 2);
            txtRiskElementContents.Size = new Size(317, 54);
            txtRiskElementContents.TabIndex = 2;
            // 
            // lblRiskLevel
            // 
            lblRiskLevel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblRiskLevel.AutoSize = true;
            lblRiskLevel.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblRiskLevel.ForeColor = Color.Navy;
            lblRiskLevel.Location = new System.Drawing.Point(10, 132);
            lblRiskLevel.Margin = new Padding(10, 0, 10, 0);
            lblRiskLevel.Name = "lblRiskLevel";
            lblRiskLevel.Size = new Size(84, 13);
            lblRiskLevel.TabIndex = 3;
            lblRiskLevel.Text = "Level Of Risk";
            // 
            // bttnHelpRiskElement
            // 
            this.bttnHelpRiskElement.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.bttnHelpRiskElement.AutoSize = true;
            this.bttnHelpRiskElement.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.bttnHelpRiskElement.FlatAppearance.BorderColor = Color.Gainsboro;
            this.bttnHelpRiskElement.FlatAppearance.BorderSize = 0;
            this.bttnHelpRiskElement.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.bttnHelpRiskElement.FlatAppearance.MouseOverBackColor = Color.LightBlue;
            this.bttnHelpRiskElement.FlatStyle = FlatStyle.Flat;
            this.bttnHelpRiskElement.Image = global::Mibemex.Business.Properties.Resources.paper_icon;
            this.bttnHelpRiskElement.Location = new System.Drawing.Point(795, 3);
            this.bttnHelpRiskElement.MaximumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpRiskElement.MinimumSize = new System.Drawing.Size(22, 22);
            this.bttnHelpRiskElement.Name = "bttnHelpRiskElement";
            this.bttnHelpRiskElement.Size = new System.Drawing.Size(22, 22);
            this.bttnHelpRiskElement.TabIndex = 136;
            this.bttnHelpRiskElement.TabStop = false;
            this.bttnHelpRiskElement.UseVisualStyleBackColor = true;
            this.bttnHelpRiskElement.Click += new System.EventHandler(this.bttnHelpRiskElement_Click);
            // 
            // lblRiskElementContents
            // 
            lblRiskElementContents.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            lblRiskElementContents.AutoSize = true;
            lblRiskElementContents.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            lblRiskElementContents.ForeColor = Color.Navy;
            lblRiskElementContents.Location = new System.Drawing.Point(10, 42);
            lblRiskElementContents.Margin = new Padding(10, 0, 3, 0);
            lblRiskElementContents.Name = "lblRiskElementContents";
            lblRiskElementContents.Size = new Size(81, 13);
            lblRiskElementContents.TabIndex = 1;
            lblRiskElementContents.Text = "Risk Element";
            // 
            // lblRiskSearch
            // 
            this.lblRiskSearch.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.lblRiskSearch.AutoSize = true;
            this.lblRiskSearch.Location = new System.Drawing.Point(290, 195);
            this.lblRiskSearch.Margin = new System.Windows.Forms.Padding(3, 20, 3, 0);
            this.lblRiskSearch.Name = "lblRiskSearch";
            this.lblRiskSearch.Size = new System.Drawing.Size(44, 13);
            this.lblRiskSearch.TabIndex = 137;
            this.lblRiskSearch.Text = "Search:";
            this.lblRiskSearch.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // Payer
            // 
            Payer.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            Payer.Controls.Add(this.pnlPayerMaintenance);
            Payer.Location = new System.Drawing.Point(184, 4);
            Payer.Name = "Payer";
            Payer.Size = new Size(824, 680);
            Payer.TabIndex = 11;
            Payer.Tag = "Payor";
            Payer.Text = "Payors";
            Payer.UseVisualStyleBackColor = true;
            // 
            // pnlPayerMaintenance
            // 
            pnlPayerMaintenance.BackColor = Color.Silver;
            pnlPayerMaintenance.ColumnCount = 4;
            pnlPayerMaintenance.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25F));
            pnlPayerMaintenance.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 36F));
            pnlPayerMaintenance.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 39F));
            pnlPayerMaintenance.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 265F));
            pnlPayerMaintenance.Controls.Add(this.cboDefaultFeeSchedulePayor, 0, 6);
            pnlPayerMaintenance.Controls.Add(pnlPayors, 0, 8);
            pnlPayerMaintenance.Controls.Add(tlpPayorsButtons, 2, 1);
            pnlPayerMaintenance.Controls.Add(this.bttnHelpPayor, 3, 0);
            pnlPayerMaintenance.Controls.Add(this.lblDefaultFeeSchedulePayor, 0, 5);
            pnlPayerMaintenance.Controls.Add(lblPayorHeading, 1, 0);
            pnlPayerMaintenance.Controls.Add(this.txtPayor, 0, 4);
            pnlPayerMaintenance.Controls.Add(lblPayorID, 0, 1);
            pnlPayerMaintenance.Controls.Add(lblPayor, 0, 3);
            pnlPayerMaintenance.Controls.Add(txtPayorID, 0, 2);
            pnlPayerMaintenance.Controls.Add(this.lblPayorSearch, 1, 7);
            pnlPayerMaintenance.Dock = DockStyle.Fill;
            pnlPayerMaintenance.Location = new System.Drawing.Point(0, 0);
            pnlPayerMaintenance.Margin = new Padding(0);
            pnlPayerMaintenance.Name = "pnlPayerMaintenance";
            pnlPayerMaintenance.RowCount = 9;
            pnlPayerMaintenance.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            pnlPayerMaintenance.RowStyles.Add(new RowStyle(SizeType.Absolute, 25F));
            pnlPayerMaintenance.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            pnlPayerMaintenance.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            pnlPayerMaintenance.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            pnlPayerMaintenance.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            pnlPayerMaintenance.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            pnlPayerMaintenance.RowStyles.Add(new RowStyle(SizeType.Absolute, 33F));
            pnlPayerMaintenance.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            pnlPayerMaintenance.Size = new Size(820, 676);
            pnlPayerMaintenance.TabIndex = 0;
            // 
            // cboDefaultFeeSchedulePayor
            // 
            pnlPayerMaintenance.SetColumnSpan(this.cboDefaultFeeSchedulePayor, 2);
            this.cboDefaultFeeSchedulePayor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cboDefaultFeeSchedulePayor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawVariable;
            this.cboDefaultFeeSchedulePayor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDefaultFeeSchedulePayor.FormattingEnabled = true;
            this.cboDefaultFeeSchedulePayor.Location = new System.Drawing.Point(10, 153);
            this.cboDefaultFeeSchedulePayor.Margin = new System.Windows.Forms.Padding(10, 3, 10, 3);
            this.cboDefaultFeeSchedulePayor.Name = "cboDefaultFeeSchedulePayor";
            this.cboDefaultFeeSchedulePayor.Size = new System.Drawing.Size(317, 21);
            this.cboDefaultFeeSchedulePayor.TabIndex = 6;
            this.cboDefaultFeeSchedulePayor.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.FeeScheduleName_DrawItem);
            this.cboDefaultFeeSchedulePayor.MeasureItem += new System.Windows.Forms.MeasureItemEventHandler(this.allComboBoxes_MeasureItem);
            this.cboDefaultFeeSchedulePayor.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.cboDropDownStyleCombo_KeyPress);
            // 
            // pnlPayors
            // 
            pnlPayors.BackColor = Color.Gainsboro;
            pnlPayors.BorderStyle = BorderStyle.Fixed3D;
            pnlPayerMaintenance.SetColumnSpan(pnlPayors, 4);
            pnlPayors.Controls.Add(this.grdPayors);
            pnlPayors.Dock = DockStyle.Fill;
            pnlPayors.Location = new System.Drawing.Point(10, 219);
            pnlPayors.Margin = new Padding(10, 3, 10, 5);
            pnlPayors.Name = "pnlPayors";
            pnlPayors.Size = new Size(800, 452);
            pnlPayors.TabIndex = 7;
            // 
            // grdPayors
            // 
            this.grdPayors.AllowUserToAddRows = false;
            this.grdPayors.AllowUserToDeleteRows = false;
            this.grdPayors.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle7.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = DataGridViewTriState.True;
            this.grdPayors.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.grdPayors.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle8.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle8.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle8.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle8.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle8.WrapMode = DataGridViewTriState.False;
            this.grdPayors.DefaultCellStyle = dataGridViewCellStyle8;
            this.grdPayors.Dock = DockStyle.Fill;
            this.grdPayors.Location = new System.Drawing.Point(0, 0);
            this.grdPayors.Name = "grdPayors";
            this.grdPayors.ReadOnly = true;
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle9.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle9.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
            dataGridViewCellStyle9.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle9.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle9.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle9.WrapMode = DataGridViewTriState.True;
            this.grdPayors.RowHeadersDefaultCellStyle = dataGridViewCellStyle9;
            this.grdPayors.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.grdPayors.Size = new Size(796, 448);
            this.grdPayors.StandardTab = true;
            this.grdPayors.TabIndex = 1;
            this.grdPayors.CellMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.grdPayors_CellMouseDoubleClick);
            this.grdPayors.SelectionChanged += new System.EventHandler(this.grdPayors_SelectionChanged);
            this.grdPayors.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Delete_KeyDown);
            // 
            // tlpPayorsButtons
            // 
            tlpPayorsButtons.ColumnCount = 3;
            pnlPayerMaintenance.SetColumnSpan(tlpPayorsButtons, 2);
            tlpPayorsButtons.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40F));
        }
    }
}
