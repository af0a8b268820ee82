/*
 * Shows a modal dialog that replaces one user's password. The constructor keeps the user's stored
 * hash in oldPassword. bttnOk_Click then checks, in order, that the new hash differs from it, that
 * both boxes match and that the configured rules pass, and only then calls SaveUser. SaveUser
 * hashes and stores the password, builds an audit row with LogUser, and writes it with SaveUserLog
 * inside a transaction. If saving fails, the old hash is put back and the pending audit row is
 * dropped.
 */
#region —»Ã‰çœAôÉ"Üé$Úó\
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using System.Linq;
using System.Transactions;
using System.Xml.Linq;
using System.Text.RegularExpressions;
using Mibemex;
using Mibemex.Encryption;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office.Password_Settings;

#endregion

namespace Mibemex.DataAccess.User_Login
{
    public class frmChangeUserPassword : Form
    {
        #region Member Variables

        /// <summary>
        /// Loaded again on every OK click, so rule changes made while the dialog is open take
        /// effect.
        /// </summary>
        PasswordSettings cls_PasswordSettings;
        Users cls_Users;
        clsUsersData SelectedUser;
        /// <summary>
        /// Shared between LogUser, which fills it, and SaveUserLog, which reads it and then sets it
        /// to null or trims it; LogUser must run first.
        /// </summary>
        XDocument primaryIDs;
        private IContainer components;
        private Label lblUsername;
        private Label label7;
        private Label label11;
        private TextBox txtUserPassword;
        private TextBox txtVerifyPassword;
        private Button bttnOk;
        private Button bttnCancel;
        /// <summary>
        /// Stored hash from when the dialog opened; used to reject an unchanged password and to
        /// restore the user object if saving fails.
        /// </summary>
        private string oldPassword = "";

        #endregion

        #region ***** Constructors *****
        /// <summary>
        /// The user must not be null, since its name and hash are read at once.
        /// </summary>
        public frmChangeUserPassword(clsUsersData user)
        {
            InitializeComponent();
            cls_PasswordSettings = new PasswordSettings();
            cls_Users = new Users();
            SelectedUser = user;
            lblUsername.Text = user.UserName;
            oldPassword = user.Password;
            StartPosition = FormStartPosition.CenterScreen;
        }
        #endregion

        #region ***** Database Methods *****
        #region Save User & Logging
        public bool SaveUser()
        {
            try
            {
                cls_Users = new Users();
                string PASSWORD_PRE_ENCRYPT = "";

                if (SelectedUser != (clsUsersData)null)
                {
                    MD5 md5Hash = MD5.Create();
                    PASSWORD_PRE_ENCRYPT = txtUserPassword.Text;
                    // The hash is applied twice: the hash of the typed text is joined with UserID
                    // and hashed again. isDifferentPassword must build it the same way or its
                    // comparison breaks.
                    SelectedUser.Password = Hash.GetMd5Hash(md5Hash, Hash.GetMd5Hash(md5Hash, PASSWORD_PRE_ENCRYPT) + SelectedUser.UserID);
                    // Stored in UTC regardless of the machine's time zone.
                    SelectedUser.PasswordAssignedDate = DateTime.UtcNow;

                    int actionId = 3; //Password editted
                    // Must run before SaveUserLog(true, …), which reads primaryIDs.
                    LogUser(SelectedUser);

                    cls_Users.SaveUser(SelectedUser);
                    // The audit trail is written only after cls_Users.SaveUser returns without
                    // throwing.
                    this.SaveUserLog(true, actionId);
                }
                frmError dlg_Password = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Information,
                    DlgTitle = "Password Updated Successfully",
                    DlgReason = "Password has been saved.",
                    DlgMessage = ""
                });
                dlg_Password.ShowDialog(this);
                return true;
            }
            catch (Exception eUsers)
            {
                // Puts the old hash back on the caller's object so it does not hold a hash that
                // was never saved.
                SelectedUser.Password = oldPassword;
                // With false, this only removes the audit row that LogUser queued.
                SaveUserLog(false, 0);
                frmError dlg_Password = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Error,
                    DlgTitle = "Error Saving User",
                    DlgReason = "The Password was not saved.",
                    DlgMessage = "Please check your read/write permissions or your network connection."
                });
                // Passes the caught exception to the error dialog.
                dlg_Password.e = eUsers;
                dlg_Password.ShowDialog(this);
                return false;
            }
        }

        /// <summary>
        /// Builds a PrimaryIds/table/row document naming the user. A blank UserID or UserName
        /// becomes an empty element rather than whitespace text, and OfficeID is always empty. For
        /// example, UserID "42" and UserName "" give &lt;UID&gt;42&lt;/UID&gt;&lt;OfficeID
        /// /&gt;&lt;displayedName /&gt;.
        /// </summary>
        private void LogUser(clsUsersData user)
        {
            primaryIDs = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            XElement Rows_XML = new XElement("row");

            if (user.UserID.Trim() == "")
                Rows_XML.Add(new XElement("UID"));
            else
                Rows_XML.Add(new XElement("UID", user.UserID));
            Rows_XML.Add(new XElement("OfficeID"));
            if (user.UserName.Trim() == "")
                Rows_XML.Add(new XElement("displayedName"));
            else
                Rows_XML.Add(new XElement("displayedName", user.UserName));
            Rows_XML.Add(new XElement("RevisionDate", user.RevisionDate));

            primaryIDs.Element("PrimaryIds").Element("table").Add(Rows_XML);

            AuditTrail a = new AuditTrail();
        }

        private void SaveUserLog(bool isSuccessful, int actionID)
        {
            if (isSuccessful)
            {
                List<AuditTrailData> rows = new List<AuditTrailData>();
                // The row is built from the primaryIDs that LogUser set up, and it has an empty
                // AffectedIDs table.
                AuditTrailData patAuditTrail = AuditTrail.CreateAuditTrailRow("Password", actionID, 2, 12, primaryIDs);
                patAuditTrail.AffectedIDs = XDocument.Parse("<table></table>");
                rows.Add(patAuditTrail);

                AuditTrail a = new AuditTrail();
                // The transaction takes its options from MibemexVariables.
                using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
                {
                    // Complete is called only when the save reports success. Otherwise the scope
                    // is disposed without it, so its work rolls back, and each queued exception is
                    // logged.
                    if (a.SaveUserAuditTrail(rows, false))
                    {
                        rows.Clear();
                        ts.Complete();
                    }
                    else
                        while (a.Exceptions.Count > 0)
                            frmError.logException(a.Exceptions.Pop());
                }
                // Cleared so the next save has to call LogUser again.
                primaryIDs = null;
            }
            else
            {
                // Drops only the last queued row, and only if the document and its rows exist.
                if ((primaryIDs != null) && (primaryIDs.Element("PrimaryIds").Element("table").HasElements))
                    primaryIDs.Element("PrimaryIds").Element("table").LastNode.Remove();
            }
        }
        #endregion
        #endregion

        #region Events
        private void bttnCancel_Click(object sender, EventArgs e)
        {
            // Callers can tell a cancel from a successful save by this result.
            DialogResult = DialogResult.Cancel;
            Close();
        }
        #endregion

        #region Private Methods


        #region Password Checking
        /// <summary>
        /// Hashes the typed text the same way SaveUser does and compares it with the stored hash.
        /// Example: typing the current password gives the same hash, so the result is false.
        /// </summary>
        private bool isDifferentPassword()
        {
            MD5 md5Hash = MD5.Create();
            string PASSWORD_PRE_ENCRYPT = txtUserPassword.Text;
            var newPassword = Hash.GetMd5Hash(md5Hash, Hash.GetMd5Hash(md5Hash, PASSWORD_PRE_ENCRYPT) + SelectedUser.UserID);

            return (newPassword != oldPassword);
        }

        private bool VerifyPasswordRequirements()
        {
            List<string> FailedPasswordRequirements = new List<string>();
            var currentSettings = cls_PasswordSettings.GetPasswordSettings();

            // Each of MIN_LENGTH, MAX_LENGTH and PASSWORD_REQUIREMENTS must exist, and the two
            // lengths must parse as integers. Otherwise First or int.Parse throws.
            int minValue = int.Parse(currentSettings.Where(x => x.PasswordSettingName == "MIN_LENGTH").First().PasswordSettingValue);
            int maxValue = int.Parse(currentSettings.Where(x => x.PasswordSettingName == "MAX_LENGTH").First().PasswordSettingValue);
            char[] delimiterChars = { ';' };
            // The rules are split on ';' with empty entries removed. "M;;S" becomes ["M", "S"].
            string[] requirements = currentSettings.Where(x => x.PasswordSettingName == "PASSWORD_REQUIREMENTS").First().PasswordSettingValue.Split(delimiterChars, StringSplitOptions.RemoveEmptyEntries);

            if (txtVerifyPassword.Text != txtUserPassword.Text)
            {
                FailedPasswordRequirements.Add("Matching passwords");
            }

            if (txtUserPassword.Text.Length < minValue)
            {
                FailedPasswordRequirements.Add(minValue.ToString() + " or more characters");
            }

            // A maximum of 0 or less turns off the upper length check.
            if ((maxValue > 0) && (txtUserPassword.Text.Length > maxValue))
            {
                FailedPasswordRequirements.Add(maxValue.ToString() + " or fewer characters");
            }

            foreach (string r in requirements)
            {
                // Only the first character of each entry counts: 'M', 'A' and 'S' choose a check
                // and any other letter is ignored.
                switch (r[0])
                {
                    case ('M'):
                        {

                            // Needs at least one lowercase and one uppercase ASCII letter
                            // anywhere.
                            Regex mixedPattern = new Regex("^(?=.*[a-z])(?=.*[A-Z]).{0,}$");
                            if (!mixedPattern.IsMatch(txtUserPassword.Text))
                                FailedPasswordRequirements.Add("Mixed case");
                            break;
                        }
                    case ('A'):
                        {
                            // Needs at least one digit and one ASCII letter.
                            Regex alphanumericPattern = new Regex("^(?=.*\\d)(?=.*[a-zA-Z]).{0,}$");
                            if (!alphanumericPattern.IsMatch(txtUserPassword.Text))
                                FailedPasswordRequirements.Add("Alphanumeric characters");
                            break;
                        }
                    case ('S'):
                        {
                            // Needs a character that is neither a word character nor whitespace,
                            // or an underscore, which \w would otherwise cover. "abc_" passes, and
                            // "abc1" fails.
                            Regex specialCharPattern = new Regex(@"^(?=.*([^\w\s]|_)).{0,}$");
                            if (!specialCharPattern.IsMatch(txtUserPassword.Text))
                                FailedPasswordRequirements.Add("Special characters");
                            break;
                        }
                }
            }

            // All failures are shown in one message. For "abc" with a minimum of 8 and rule "M",
            // both "8 or more characters" and "Mixed case" are listed.
            if (FailedPasswordRequirements.Count >= 1)
            {
                System.Text.StringBuilder strMessage = new System.Text.StringBuilder();

                strMessage.AppendLine("The user's password did not meet requirements.\nPasswords must contain:");
                foreach (string message in FailedPasswordRequirements)
                {
                    strMessage.AppendLine("  " + message);
                }

                MessageBox.Show(this, strMessage.ToString(), "Password Requirements Not Met");

                return false;
            }
            else
                return true;
        }

        #endregion

        #endregion

        #region Buttons
        /// <summary>
        /// The dialog closes with OK only when every check passes and SaveUser returns true. On any
        /// failure it stays open so the user can retry.
        /// </summary>
        private void bttnOk_Click(object sender, EventArgs e)
        {
            //Lets make sure the password is different
            if (isDifferentPassword())
            {
                if (txtUserPassword.Text == txtVerifyPassword.Text)
                {
                    if (VerifyPasswordRequirements())
                    {
                        if (SaveUser())
                        {
                            DialogResult = DialogResult.OK;
                            Close();
                        }
                    }
                }
                else
                {
                    MessageBox.Show(this, "Passwords must match in order to update the password.", "Passwords Do Not Match");
                }
            }
            else
            {
                MessageBox.Show(this, "Password may not be set to the same password as before.", "Password Not Updated");
            }
        }     
        #endregion

        /*
         * This event will handle disabling the 'Ok' button unless the passwords match
         */
        private void txtPassword_TextChanged(object sender, EventArgs e)
        {
            // Both password boxes share this handler, so it runs on each edit of either. Two empty
            // boxes count as matching and enable OK.
            if (txtUserPassword.Text != txtVerifyPassword.Text)
            {
                bttnOk.Enabled = false;
            }
            else
            {
                bttnOk.Enabled = true;
            }
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes designer-owned components before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both password boxes mask input with '*' and report changes to txtPassword_TextChanged.
        /// AcceptButton ties the Enter key to OK.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmChangeUserPassword));
            this.lblUsername = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.txtUserPassword = new System.Windows.Forms.TextBox();
            this.txtVerifyPassword = new System.Windows.Forms.TextBox();
            this.bttnOk = new System.Windows.Forms.Button();
            this.bttnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblUsername
            // 
            this.lblUsername.AutoSize = true;
            this.lblUsername.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold);
            this.lblUsername.Location = new System.Drawing.Point(5, 9);
            this.lblUsername.Name = "lblUsername";
            this.lblUsername.Size = new System.Drawing.Size(42, 17);
            this.lblUsername.TabIndex = 0;
            this.lblUsername.Text = "User";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.ForeColor = System.Drawing.Color.Navy;
            this.label7.Location = new System.Drawing.Point(6, 42);
            this.label7.Margin = new System.Windows.Forms.Padding(10, 0, 3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(53, 13);
            this.label7.TabIndex = 1;
            this.label7.Text = "Password";
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label11.ForeColor = System.Drawing.Color.Navy;
            this.label11.Location = new System.Drawing.Point(6, 76);
            this.label11.Margin = new System.Windows.Forms.Padding(7, 0, 3, 0);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(82, 13);
            this.label11.TabIndex = 3;
            this.label11.Text = "Verify Password";
            // 
            // txtUserPassword
            // 
            this.txtUserPassword.Location = new System.Drawing.Point(92, 39);
            this.txtUserPassword.Margin = new System.Windows.Forms.Padding(10, 3, 3, 3);
            this.txtUserPassword.Name = "txtUserPassword";
            this.txtUserPassword.PasswordChar = '*';
            this.txtUserPassword.Size = new System.Drawing.Size(160, 20);
            this.txtUserPassword.TabIndex = 2;
            this.txtUserPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // txtVerifyPassword
            // 
            this.txtVerifyPassword.Location = new System.Drawing.Point(92, 73);
            this.txtVerifyPassword.Margin = new System.Windows.Forms.Padding(7, 3, 3, 3);
            this.txtVerifyPassword.Name = "txtVerifyPassword";
            this.txtVerifyPassword.PasswordChar = '*';
            this.txtVerifyPassword.Size = new System.Drawing.Size(160, 20);
            this.txtVerifyPassword.TabIndex = 4;
            this.txtVerifyPassword.TextChanged += new System.EventHandler(this.txtPassword_TextChanged);
            // 
            // bttnOk
            // 
            this.bttnOk.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.bttnOk.ForeColor = System.Drawing.Color.Maroon;
            this.bttnOk.Location = new System.Drawing.Point(162, 107);
            this.bttnOk.Name = "bttnOk";
            this.bttnOk.Size = new System.Drawing.Size(75, 23);
            this.bttnOk.TabIndex = 5;
            this.bttnOk.Text = "O&K";
            this.bttnOk.UseVisualStyleBackColor = true;
            this.bttnOk.Click += new System.EventHandler(this.bttnOk_Click);
            // 
            // bttnCancel
            // 
            this.bttnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.bttnCancel.ForeColor = System.Drawing.Color.Maroon;
            this.bttnCancel.Location = new System.Drawing.Point(21, 107);
            this.bttnCancel.Name = "bttnCancel";
            this.bttnCancel.Size = new System.Drawing.Size(75, 23);
            this.bttnCancel.TabIndex = 6;
            this.bttnCancel.Text = "&Cancel";
            this.bttnCancel.UseVisualStyleBackColor = true;
            this.bttnCancel.Click += new System.EventHandler(this.bttnCancel_Click);
            // 
            // frmChangeUserPassword
            // 
            this.AcceptButton = this.bttnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(264, 141);
            this.Controls.Add(this.bttnCancel);
            this.Controls.Add(this.bttnOk);
            this.Controls.Add(this.txtVerifyPassword);
            this.Controls.Add(this.txtUserPassword);
            this.Controls.Add(this.label11);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.lblUsername);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(4000, 180);
            this.MinimumSize = new System.Drawing.Size(280, 180);
            this.Name = "frmChangeUserPassword";
            this.Text = "Password Change";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
