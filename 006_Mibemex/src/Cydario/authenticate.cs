/*
 * Shows a proxy login dialog. When the remember box is ticked, it saves the username and password
 * to the current user's registry in encrypted hex form. On load it reads those values back,
 * decrypts them and fills in the text boxes. The OK and Cancel buttons close the form through
 * their DialogResult, so callers read UN, PWD and rememberCred after ShowDialog returns.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Cydario
{
    public class authenticate : Form
    {
        private IContainer components;
        public TextBox UN;
        public TextBox PWD;
        private Label label1;
        private Label label2;
        private Label label3;
        public CheckBox rememberCred;
        private Button btnOk;
        private Button btnNo;

        public authenticate()
        {
            InitializeComponent();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // The box starts checked in InitializeComponent, so credentials are written unless the
            // user clears it. They are stored under the names "pu" and "pp", which
            // authenticate_Load reads back.
            if (rememberCred.Checked)
            {
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Mibemex\\Mibemex", true);
                key.SetValue("pu", Mibemex.Encryption.Encryption.Encrypt(UN.Text, Mibemex.Encryption.EncryptionReturnTypes.HexString));
                key.SetValue("pp", Mibemex.Encryption.Encryption.Encrypt(PWD.Text, Mibemex.Encryption.EncryptionReturnTypes.HexString));
            }
        }

        private void authenticate_Load(object sender, EventArgs e)
        {
            try
            {
                // The empty catch below means that any problem opening the key, reading the values
                // or decrypting them leaves the fields blank, and the dialog still opens.
                RegistryKey key = Registry.CurrentUser.OpenSubKey("Software\\Mibemex\\Mibemex", true);
                string user = key.GetValue("pu").ToString();
                string pass = key.GetValue("pp").ToString();
                if (user != null && pass != null)
                {
                    UN.Text = Mibemex.Encryption.Encryption.Decrypt(user);
                    PWD.Text = Mibemex.Encryption.Encryption.Decrypt(pass);
                }
            }
            catch
            {
            }
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(authenticate));
            this.UN = new TextBox();
            this.PWD = new TextBox();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.rememberCred = new CheckBox();
            this.btnOk = new Button();
            this.btnNo = new Button();
            this.SuspendLayout();
            // 
            // UN
            // 
            this.UN.Location = new Point(12, 45);
            this.UN.Name = "UN";
            this.UN.Size = new Size(374, 20);
            this.UN.TabIndex = 0;
            // 
            // PWD
            // 
            this.PWD.Location = new Point(12, 115);
            this.PWD.Name = "PWD";
            this.PWD.PasswordChar = '*';
            this.PWD.Size = new Size(374, 20);
            this.PWD.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(86, 20);
            this.label1.Name = "label1";
            this.label1.Size = new Size(190, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Your Proxy is requesting authentication";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(9, 29);
            this.label2.Name = "label2";
            this.label2.Size = new Size(55, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Username";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(9, 99);
            this.label3.Name = "label3";
            this.label3.Size = new Size(53, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Password";
            // 
            // rememberCred
            // 
            this.rememberCred.AutoSize = true;
            this.rememberCred.Checked = true;
            this.rememberCred.CheckState = CheckState.Checked;
            this.rememberCred.Location = new Point(12, 159);
            this.rememberCred.Name = "rememberCred";
            this.rememberCred.Size = new Size(132, 17);
            this.rememberCred.TabIndex = 5;
            this.rememberCred.Text = "Remember Credentials";
            this.rememberCred.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(311, 155);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(75, 23);
            this.btnOk.TabIndex = 6;
            this.btnOk.Text = "Ok";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new EventHandler(this.btnOk_Click);
            // 
            // btnNo
            // 
            this.btnNo.DialogResult = DialogResult.Cancel;
            this.btnNo.Location = new Point(221, 155);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new Size(75, 23);
            this.btnNo.TabIndex = 7;
            this.btnNo.Text = "Cancel";
            this.btnNo.UseVisualStyleBackColor = true;
            // 
            // authenticate
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(394, 192);
            this.Controls.Add(this.btnNo);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.rememberCred);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.PWD);
            this.Controls.Add(this.UN);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MaximumSize = new Size(410, 231);
            this.MinimizeBox = false;
            this.MinimumSize = new Size(410, 231);
            this.Name = "authenticate";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.Text = "Proxy Authentication";
            this.Load += new EventHandler(this.authenticate_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
