/*
 * Modal dialog with one text box, used either to name a billed frequency list or, in import mode,
 * to enter a whole-number total of billed visits. The bool constructor turns on import mode: it
 * filters keystrokes to digits, and the Load handler swaps the caption and prompt. OK refuses
 * blank input and shows an error dialog, otherwise closes with DialogResult.OK. The caller then
 * reads BilledFrequencyListName or UtilizationTotal.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;

namespace Garrirex_11
{
    public class frmBilledFrequencyListName : Form
    {
        /// <summary>
        /// Set only by the bool constructor and read in the Load handler, which runs later, when
        /// the form is first shown.
        /// </summary>
        private  bool bool_IsImport;

        private IContainer components = null;
        private Label label1;
        private TextBox txtBilledFrequencyListName;
        private Button bttnOK;
        private Button bttnCancel;

        //Constructors
        public frmBilledFrequencyListName(string defaultValue = "")
        {
            // Must run before the next line, because the text box is created here.
            this.InitializeComponent();
            this.txtBilledFrequencyListName.Text = defaultValue;
        }

        /// <summary>
        /// Leaves the text box empty; passing false gives name mode without the digit filter.
        /// </summary>
        public frmBilledFrequencyListName(bool _IsImport)
        {
            this.InitializeComponent();
            bool_IsImport = _IsImport;
            if (_IsImport == true)
            {
                this.txtBilledFrequencyListName.KeyPress += new KeyPressEventHandler(txtBilledFrequencyListName_KeyPress);
            }
        }

        /// <summary>
        /// Digits and control keys such as Backspace pass through; setting Handled on any other key
        /// stops it being inserted.
        /// </summary>
        private void txtBilledFrequencyListName_KeyPress(object sender, KeyPressEventArgs e) 
        {
            if (Char.IsDigit(e.KeyChar) || Char.IsControl(e.KeyChar))
                e.Handled = false;
            else
                e.Handled = true;
        }
          
        //Public Properties
        public string BilledFrequencyListName
        {
            get
            {
                return this.txtBilledFrequencyListName.Text;
            }
        }

        /// <summary>
        /// Empty text, or text that is not a valid int, gives 0; otherwise the text is parsed as an int.
        /// </summary>
        public int UtilizationTotal
        {
            get
            {
                int value;
                // For example, "42" gives 42, while "99999999999" overflows int, so TryParse fails
                // and 0 is returned.
                if (this.txtBilledFrequencyListName.Text.Length > 0 && int.TryParse(this.txtBilledFrequencyListName.Text, out value))
                    return value;
                else
                    return 0;
            }
        }

        //EVENT HANDLERS:

        private void bttnOK_Click(object sender, EventArgs e)
        {
            // Trim makes whitespace-only text count as blank, in both modes.
            if (this.txtBilledFrequencyListName.Text.Trim() == "")
            {
                frmError frmError = new frmError(
                    new DialogInfo {
                        DlgButtons = Mibemex.Dialog.DialogInfo.DialogButtons.OK, 
                        DlgProduct = Mibemex.Dialog.DialogInfo.DialogProduct.software_universe, 
                        DlgReason = "You must enter a Billed Frequency List Name.", 
                        DlgTitle = "Billed Frequency List Name", 
                        DlgType = Mibemex.Dialog.DialogInfo.DialogType.Error, 
                        DlgMessage = "Please enter a Billed Frequency List Name in the designated area."
                    }
                );
               
                frmError.ShowDialog(this);
                // DialogResult stays None, so the form stays open for another try.
                return;
            }

            // Setting DialogResult on a modal form closes it and makes ShowDialog return OK.
            this.DialogResult = DialogResult.OK;
        }

        private void frmBilledFrequencyListName_Load(object sender, EventArgs e)
        {
            if (bool_IsImport == true)
            {
                this.Text = "Utilization Total";
                this.label1.Text = "Please enter the total amount of billed visits.";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter triggers the OK validation through AcceptButton; Escape or Cancel closes with
        /// DialogResult.Cancel without validating. Input is capped at 75 characters.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmBilledFrequencyListName));
            this.label1 = new Label();
            this.txtBilledFrequencyListName = new TextBox();
            this.bttnOK = new Button();
            this.bttnCancel = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(33, 12);
            this.label1.Name = "label1";
            this.label1.Size = new Size(276, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please enter a name for the current Billed Frequency List.";
            // 
            // txtBilledFrequencyListName
            // 
            this.txtBilledFrequencyListName.Location = new Point(35, 33);
            this.txtBilledFrequencyListName.MaxLength = 75;
            this.txtBilledFrequencyListName.Name = "txtBilledFrequencyListName";
            this.txtBilledFrequencyListName.Size = new Size(273, 20);
            this.txtBilledFrequencyListName.TabIndex = 1;
            // 
            // bttnOK
            // 
            this.bttnOK.BackColor = Color.WhiteSmoke;
            this.bttnOK.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bttnOK.ForeColor = Color.Maroon;
            this.bttnOK.Location = new Point(225, 60);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new Size(83, 27);
            this.bttnOK.TabIndex = 10;
            this.bttnOK.Text = "OK";
            this.bttnOK.UseVisualStyleBackColor = false;
            this.bttnOK.Click += new EventHandler(this.bttnOK_Click);
            // 
            // bttnCancel
            // 
            this.bttnCancel.BackColor = Color.WhiteSmoke;
            this.bttnCancel.DialogResult = DialogResult.Cancel;
            this.bttnCancel.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.bttnCancel.ForeColor = Color.Maroon;
            this.bttnCancel.Location = new Point(36, 60);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new Size(83, 27);
            this.bttnCancel.TabIndex = 9;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = false;
            // 
            // frmBilledFrequencyListName
            // 
            this.AcceptButton = this.bttnOK;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.bttnCancel;
            this.ClientSize = new Size(342, 95);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.txtBilledFrequencyListName);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBilledFrequencyListName";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Billed Frequency List Name";
            this.Load += new EventHandler(this.frmBilledFrequencyListName_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
