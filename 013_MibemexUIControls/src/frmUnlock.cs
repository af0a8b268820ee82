/*
 * Password dialog that unlocks the screens, either for a given user through LoginManager or, when
 * no user is given, against the administrator's stored hash. The OK button already has
 * DialogResult.OK, so bttnOK_Click sets None on failure to keep the dialog open. MyFilter is a
 * message filter whose static SuppressKeys flag swallows key-down and key-up messages. The
 * constructor turns that flag off and Cancel turns it back on. Cancel returns Cancel and the
 * shut-down button returns Abort.
 */
using System;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Drawing;
using Mibemex.DataAccess.Office.Administration;
using Mibemex.DataAccess.Office.User;
using Mibemex.Encryption;

namespace Mibemex.UIControls
{
    public class frmUnlock : Form
    {
        #region variables

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.Button bttnOK;
        private System.Windows.Forms.Button bttnCancel;
        /// <summary>
        /// Public so the calling code can change this button, for example its visibility.
        /// </summary>
        public System.Windows.Forms.Button bttnShutDown;

        /// <summary>
        /// Created on the first OK with a user and reused for every later attempt in this dialog.
        /// </summary>
        private LoginManager loginManager = null;
        private iLoginUser _SelectedUser = null;
        private iLoginUser SelectedUser
        {
            get { return _SelectedUser; }
            set
            {
                _SelectedUser = value;
            }
        }
        private string lockoutText = "Please Enter Password for {0}";

        #endregion

        #region constructor

        public frmUnlock(iLoginUser _SelectedUser = null)
        {
            InitializeComponent();

            if (_SelectedUser != null)
            {
                this.SelectedUser = _SelectedUser;
                label1.Text = string.Format(lockoutText, SelectedUser.UserName);
            }
            else
            {
                this.SelectedUser = null;
                label1.Text = string.Format(lockoutText, "Administrator Panel");
            }

            // Key messages must reach the password box while this dialog is open.
            MyFilter.SuppressKeys = false; 
        }

        #endregion

        private void bttnOK_Click(object sender, EventArgs e)
        {
            bool userFound = false, passwordFailure = false;
           
            if (SelectedUser != null)
            {
                if (loginManager == null)
                {
                    string officeID = null;
                    // OfficeID is optional; without it LoginManager receives null.
                    if(MibemexVariables.DataExists("OfficeID"))
                    {
                        officeID = MibemexVariables.GetData<string>("OfficeID"); 
                    }

                    loginManager = new LoginManager(SelectedUser, officeID);
                }
                Cursor.Current = Cursors.WaitCursor;
                LoginResult result = loginManager.AttemptLogin(SelectedUser, txtPassword.Text);
                Cursor.Current = Cursors.Default;
                switch (result)
                {
                    case LoginResult.Success:
                        userFound = true;
                        break;
                    // Each failure branch sets passwordFailure so the generic message below is not
                    // shown as well.
                    case LoginResult.ConcurrentUserFail:
                        passwordFailure = true;
                        MessageBox.Show(this, "User is already logged in on another computer", "Mibemex Login", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    case LoginResult.PasswordFail:
                        passwordFailure = true;
                        MessageBox.Show(this, "The password entered was incorrect. Please enter the correct password or contact your Administrator.", "Mibemex Login", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                        break;
                    case LoginResult.LockOut:
                        passwordFailure = true;
                        MessageBox.Show(this, "User Account Locked. Please contact your System Administrator.", "Mibemex Login",  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    case LoginResult.OtherFailure:
                        passwordFailure = true;
                        MessageBox.Show(this, "Login failed. Please contact your System Administrator.", "Mibemex Login",  MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        break;
                    // An unlisted result leaves both flags false, so it ends with "Incorrect
                    // Password" and the dialog stays open.
                    default:
                        break;
                }
                
            }
            else
            {
                clsAdministratorData admin = new Administrator().GetAdministrator();
                MD5 md5 = MD5.Create();
                // An empty stored password is replaced in memory by the hash of the empty string,
                // so an empty entry then matches.
                if (admin.Password == "")
                {
                    admin.Password = Hash.GetHash(md5, "");
                }
                // Compares the hash string of the typed text with the stored one, in the format
                // Hash.GetHash produces.
                if (Hash.GetHash(md5, txtPassword.Text) == admin.Password)
                {
                    userFound = true;
                }
            }


            if (!userFound)
            {
                if(!passwordFailure)
                MessageBox.Show(this, "Incorrect Password");
                // Without None, the preset OK result of the button would close the dialog after a
                // failed attempt.
                this.DialogResult = DialogResult.None;
            }
            else
            {
                this.DialogResult = DialogResult.OK;                
            }
        }

        private void frmUnlock_Load(object sender, EventArgs e)
        {
            this.txtPassword.Focus();
        }

        private void textBox1_KeyUp(object sender, KeyEventArgs e)
        {
        }

        private void txtPassword_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Enter in the password box runs the same checks as clicking OK.
            if (e.KeyChar == (char)Keys.Return)
            {
                this.bttnOK.PerformClick();
            }
        }

        private void bttnCancel_Click(object sender, EventArgs e)
        {
            // Suppresses key messages again once the dialog is cancelled.
            MyFilter.SuppressKeys = true; 
        }

        #region Windows Form Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmUnlock));
            this.label1 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.bttnOK = new System.Windows.Forms.Button();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.bttnShutDown = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 21);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(327, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "Please Enter Password for Auditor A";
            // 
            // txtPassword
            // 
            this.txtPassword.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtPassword.Location = new System.Drawing.Point(18, 69);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(482, 27);
            this.txtPassword.TabIndex = 1;
            this.txtPassword.UseSystemPasswordChar = true;
            this.txtPassword.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPassword_KeyPress);
            this.txtPassword.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox1_KeyUp);
            // 
            // bttnOK
            // 
            this.bttnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.bttnOK.Location = new System.Drawing.Point(18, 114);
            this.bttnOK.Name = "bttnOK";
            this.bttnOK.Size = new System.Drawing.Size(137, 27);
            this.bttnOK.TabIndex = 2;
            this.bttnOK.Text = "OK";
            this.bttnOK.UseVisualStyleBackColor = true;
            this.bttnOK.Click += new System.EventHandler(this.bttnOK_Click);
            // 
            // bttnCancel
            // 
            this.bttnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bttnCancel.Location = new System.Drawing.Point(186, 114);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(137, 27);
            this.bttnCancel.TabIndex = 3;
            this.bttnCancel.Text = "Cancel";
            this.bttnCancel.UseVisualStyleBackColor = true;
            this.bttnCancel.Click += new System.EventHandler(this.bttnCancel_Click);
            // 
            // bttnShutDown
            // 
            this.bttnShutDown.DialogResult = System.Windows.Forms.DialogResult.Abort;
            this.bttnShutDown.Location = new System.Drawing.Point(363, 114);
            this.bttnShutDown.Name = "bttnShutDown";
            this.bttnShutDown.Size = new System.Drawing.Size(137, 27);
            this.bttnShutDown.TabIndex = 4;
            this.bttnShutDown.Text = "Shut Down Mibemex";
            this.bttnShutDown.UseVisualStyleBackColor = true;
            // 
            // frmUnlock
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 159);
            this.Controls.Add(this.bttnShutDown);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnOK);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmUnlock";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Unlock Screens";
            this.Load += new System.EventHandler(this.frmUnlock_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    public class MyFilter : IMessageFilter
    {
        /// <summary>
        /// Static, so one flag is shared by every MyFilter instance and by this dialog.
        /// </summary>
        public static bool SuppressKeys;
        const int WM_KEYDOWN = 0x0100;
        const int WM_KEYUP = 0x0101;

        public bool PreFilterMessage(ref Message m)
        {
            int key = m.Msg;
            
            // 0x0100 to 0x0101 covers only WM_KEYDOWN and WM_KEYUP; other messages, such as
            // character messages, always pass.
            if (key >= WM_KEYDOWN && key <= WM_KEYUP)
            {
                if (SuppressKeys == true)
                {
                    // Returning true removes the message before it is dispatched to any control.
                    return true;
                }

            }

            return false;
        }
    }
}
