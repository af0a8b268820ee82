/*
 * Modal prompt for one line of text. The caller passes an owner, title, message, blank allowance,
 * an optional list of taken values and default text. It then reads userInput after the dialog
 * returns OK. The Okay button, also the Enter key through AcceptButton, checks the text and only
 * closes the form when it is accepted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    public class frmGetUserInput : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the accepted text untrimmed; it stays empty unless the dialog ends with OK.
        /// </summary>
        public string userInput = "";
        private bool blankTextAcceptable = false;
        List<string> forbiddenInput;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.TextBox txtUserInput;
        private System.Windows.Forms.Button bttnOkay;

        public frmGetUserInput(Form frmParent, string title, string message, bool blankAllowed = false, List<string> forbiddenInput = null, string defaultText = "")
        {
            this.InitializeComponent();
            this.Owner = frmParent;
            this.Text = title;
            this.StartPosition = FormStartPosition.CenterParent;
            this.lblMessage.Text = message;
            this.blankTextAcceptable = blankAllowed;
            this.forbiddenInput = forbiddenInput;

            // A whitespace-only default is ignored and the box starts empty; a real default is
            // preselected so typing replaces it.
            if (defaultText.Trim() != "")
            {
                this.txtUserInput.Text = defaultText;
                this.txtUserInput.SelectAll();
            }
        }
        #region Component Designer generated code		
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

		private void InitializeComponent() {
            this.lblMessage = new System.Windows.Forms.Label();
            this.txtUserInput = new System.Windows.Forms.TextBox();
            this.bttnOkay = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(12, 9);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(31, 13);
            this.lblMessage.TabIndex = 0;
            this.lblMessage.Text = "Input";
            // 
            // txtUserInput
            // 
            this.txtUserInput.Location = new System.Drawing.Point(15, 25);
            this.txtUserInput.Name = "txtUserInput";
            this.txtUserInput.Size = new System.Drawing.Size(253, 20);
            this.txtUserInput.TabIndex = 1;
            // 
            // bttnOkay
            // 
            this.bttnOkay.Location = new System.Drawing.Point(274, 22);
            this.bttnOkay.Name = "bttnOkay";
            this.bttnOkay.Size = new System.Drawing.Size(75, 23);
            this.bttnOkay.TabIndex = 2;
            this.bttnOkay.Text = "O&k";
            this.bttnOkay.UseVisualStyleBackColor = true;
            this.bttnOkay.Click += new System.EventHandler(this.bttnOkay_Click);
            // 
            // frmGetUserInput
            // 
            this.AcceptButton = this.bttnOkay;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 57);
            this.Controls.Add(this.bttnOkay);
            this.Controls.Add(this.txtUserInput);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "frmGetUserInput";
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private void bttnOkay_Click(object sender, EventArgs e)
        {
            // Blank means empty after trimming; when blanks are allowed, text such as "  " passes
            // straight to the duplicate check.
            if (blankTextAcceptable || txtUserInput.Text.Trim() != "")
            {
                if (forbiddenInput != null)
                {
                    // The trimmed text is matched exactly and case-sensitively; with "Exam1"
                    // taken, " Exam1 " is rejected but "exam1" is accepted.
                    if (forbiddenInput.Contains(txtUserInput.Text.Trim()))
                    {
                        MessageBox.Show(this, "The text entered is already in use. Please enter a unique name.", "Duplicate Entry");
                    }
                    else
                    {
                        userInput = txtUserInput.Text;
                        // Setting DialogResult ends a modal form; Close covers the case where it
                        // is shown modelessly.
                        this.DialogResult = DialogResult.OK;
                        this.Close();
                    }
                }
                else
                {
                    userInput = txtUserInput.Text;
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            else
            {
                MessageBox.Show(this, "Text cannot be blank!", "Invalid Input");
            }
        }
    }
}
