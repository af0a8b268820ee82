using System;
using System.Linq;
using Mibemex.DataAccess.Office.Active_Directory;
using Mibemex.DataAccess.Office.Office;
using System.DirectoryServices.AccountManagement;
using Mibemex.DataAccess.Office.Password_Settings;
using System.Security.Principal;

namespace Mibemex.DataAccess.Office.User
{
    /// <summary>
    /// Tracks who is logged in through static fields shared by every instance, and keeps the
    /// logged-in flags in the user tables in step with them. SetLogin and the iLoginUser
    /// constructor set either CurrentUserID or CurrentADUser and clear the other.
    /// </summary>
    public class LoginManager
    {
        #region Variables

        /// <summary>
        /// These are static, so constructing any LoginManager with arguments changes the state
        /// every other instance sees.
        /// </summary>
        private static string CurrentUserID;
        private static ADUser CurrentADUser;
        private static string CurrentOfficeID;
        
        Users userAccess;
        clsADUserAccess ADUserAccess;
        OfficeDatabase cls_OfficeDatabase;

        #endregion

        #region Constructor
        public LoginManager()
        {
            userAccess = new Users();
            cls_OfficeDatabase = new OfficeDatabase();
            ADUserAccess = new clsADUserAccess();
        }

        /// <summary>
        /// Null arguments leave the shared user and office untouched, so this overload can be used
        /// just to inject data-access objects.
        /// </summary>
        public LoginManager(
            string UserID = null, string OfficeID = null,
            Users users = null, clsADUserAccess ADUsers = null
        )
        {
            if (UserID != null)
                CurrentUserID = UserID;
            if (OfficeID != null)
                CurrentOfficeID = OfficeID;

            userAccess = (users ?? new Users());
            ADUserAccess = (ADUsers ?? new clsADUserAccess());
            cls_OfficeDatabase = new OfficeDatabase();
        }

        /// <summary>
        /// A user of neither type leaves both static identities as they were.
        /// </summary>
        public LoginManager(iLoginUser user, string OfficeID = null)
        {
            if (user is clsUsersData UData)
            {
                LoginManager.CurrentADUser = null;
                LoginManager.CurrentUserID = UData.UserID;
            }
            else if (user is ADUser ADUser)
            {
                LoginManager.CurrentADUser = ADUser;
                LoginManager.CurrentUserID = null;
            }

            if (OfficeID != null)
                LoginManager.CurrentOfficeID = OfficeID;

            userAccess = new Users();
            ADUserAccess = new clsADUserAccess();
            cls_OfficeDatabase = new OfficeDatabase();
        }
        #endregion

        #region Login Helpers
        /// <summary> Attempt a login with the specified User Data </summary>
        /// <param name="UData"> The user data to log in with </param>
        /// <param name="password"> The password to log in with </param>
        /// <param name="parentForm"> A parent form that a password warning can be displayed on </param>
        /// <param name="LoadingImage"> A Loading Image that can be manipulated (it is in the loading process) </param>
        /// <returns> A login result after processing the login criteria with the given info </returns>
        private LoginResult AttemptLogin(
            clsUsersData UData, string password,
            System.Windows.Forms.Form parentForm = null, clsLoadingImage LoadingImage = null
        )
        {
            // The concurrent-login and expiry checks run only on a change of user. Re-entering the
            // password for the current user skips both.
            bool userSwitch = CurrentUserID != UData.UserID;
            if (userSwitch && userAccess.CheckUserLoggedIn(UData.UserID))
            {
                // If the audit write fails, LogFailure is returned in place of the specific
                // result. Every checked audit write in this method follows the same rule.
                if (userAccess.AddUserLoginToAuditLog(
                    UData: UData, 
                    actionTypeID: 15
                ))
                {
                    return LoginResult.ConcurrentUserFail;
                }
                else
                {
                    return LoginResult.LogFailure;
                }
            }

            // This runs before the password test, so a locked-out account neither has its password
            // tested nor its failed count raised.
            if (userAccess.CheckUserLockedOut(UData.UserID)) return LoginResult.LockOut;
            System.Security.Cryptography.MD5 md5Hash = System.Security.Cryptography.MD5.Create();

            // The stored value is the hash of the password's hex hash with the UserID appended.
            // The same password therefore stores differently per user, and a changed UserID no
            // longer matches.
            if (Mibemex.Encryption.Hash.GetMd5Hash(md5Hash, Mibemex.Encryption.Hash.GetMd5Hash(md5Hash, password) + UData.UserID) == UData.Password)
            {
                if (userSwitch)
                {
                    int DaysLeft = GetPasswordExpirationDays(UData);
                    // -1 means expiry is disabled and skips this block. 0 means the password has
                    // already expired.
                    if (DaysLeft >= 0 && DaysLeft <= 15)
                    {
                        // The loading image is closed before any dialog and shown again only when
                        // login carries on. An early return leaves it closed.
                        LoadingImage?.CloseWorkingImage();
                        LoginResult PasswordResult = HandlePasswordExpiration(UData, DaysLeft, parentForm);
                        // PasswordNearExpiry falls through, and the login completes.
                        if (PasswordResult == LoginResult.PasswordExpired || PasswordResult == LoginResult.PasswordUpdate) return PasswordResult;
                        LoadingImage?.ShowWorkingImage(false);
                    }
                }
                if (userAccess.AddUserLoginToAuditLog(
                    UData: UData,
                    actionTypeID: 13
                ))
                {
                    // Registry errors never change the Success result.
                    try
                    {
                        if (userSwitch)
                        {
                            // Clear Office ID if the user ID was switched
                            if (cls_OfficeDatabase.GetLastUserFromRegistry() != UData.UserID)
                                cls_OfficeDatabase.SaveLastOfficeToRegistry("");
                        }
                        // This is saved on every successful login, after the comparison above has
                        // read the previous value.
                        cls_OfficeDatabase.SaveLastUserToRegistry(UData.UserID);
                    }
                    catch { }   // If it fails, don't really care
                    return LoginResult.Success;
                }
                return LoginResult.LogFailure;
            }
            else
            {
                // The failed count is raised even when the audit write below fails.
                userAccess.UpdateFailedLogins(UData.UserID);
                if (userAccess.AddUserLoginToAuditLog(
                    UData: UData,
                    actionTypeID: 14
                ))
                {
                    return LoginResult.PasswordFail;
                }
                return LoginResult.LogFailure;
            }
        }

        /// <summary> Attempt a login with the specified AD User info </summary>
        /// <param name="UData"> The AD user to log in with </param>
        /// <param name="password">
        /// Null if Windows User has already logged in using this device.
        /// Non-Null if the password should be tested against the Windows User
        /// </param>
        /// <param name="parentForm"> A parent form that a password warning can be displayed on </param>
        /// <param name="LoadingImage"> A Loading Image that can be manipulated (it is in the loading process) </param>
        /// <returns> A login result after processing the login criteria with the given info </returns>
        private LoginResult AttemptLogin(
            ADUser UData, string password,
            System.Windows.Forms.Form parentForm = null, clsLoadingImage LoadingImage = null
        )
        {
            // A null password skips any credential check. Only this branch checks for a concurrent
            // login.
            if (password == null)
            {
                if (ADUserAccess.CheckUserLoggedIn(UData))
                {
                    if (userAccess.AddUserLoginToAuditLog(
                        UData: UData, 
                        actionTypeID: 15
                    ))
                    {
                        return LoginResult.ConcurrentUserFail;
                    }
                    return LoginResult.LogFailure;
                }
                
                cls_OfficeDatabase.SaveADUserToRegistry();
                if (userAccess.AddUserLoginToAuditLog(
                        UData: UData, 
                        actionTypeID: 13
                    ))
                {
                    return LoginResult.Success;
                }
                return LoginResult.LogFailure;
            }
            else
            {
                // This checks the password of the current Windows account against the local
                // machine, not the name held in UData.
                using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
                {
                    using (var info = new PrincipalContext(ContextType.Machine))
                    {
                        if (info.ValidateCredentials(identity.Name, password))
                        {
                            cls_OfficeDatabase.SaveADUserToRegistry();
                            // The audit result is not checked in this branch, so Success or
                            // PasswordFail is returned whatever the write reports.
                            userAccess.AddUserLoginToAuditLog(
                                UData: UData,
                                actionTypeID: 13
                            );
                            return LoginResult.Success;
                        }
                        else
                        {
                            userAccess.AddUserLoginToAuditLog(
                                UData: UData,
                                actionTypeID: 14
                            );
                            return LoginResult.PasswordFail;
                        }
                    }
                }
            }
        }

        /// <summary> Attempt a login with the specified User Data </summary>
        /// <param name="UData"> The user data to log in with </param>
        /// <param name="password">
        /// Null if Windows User has already logged in using this device.
        /// Non-Null if the password should be tested against the Windows User
        /// </param>
        /// <param name="parentForm"> A parent form that a password warning can be displayed on </param>
        /// <param name="LoadingImage"> A Loading Image that can be manipulated (it is in the loading process) </param>
        /// <returns> A login result after processing the login criteria with the given info </returns>
        public LoginResult AttemptLogin(
            iLoginUser UData, string password,
            System.Windows.Forms.Form parentForm = null, clsLoadingImage LoadingImage = null
        )
        {
            if (UData is clsUsersData UsersData)
                return AttemptLogin(UsersData, password, parentForm, LoadingImage);
            if (UData is ADUser ADUser)
                return AttemptLogin(ADUser, password, parentForm, LoadingImage);
            // Any other iLoginUser implementation is rejected.
            return LoginResult.OtherFailure;
        }

        /// <summary>
        /// Returns -1 when RESET_DAYS is 0 or less; otherwise it returns whole days left, floored
        /// at 0. It throws when the setting is missing (First) or not an integer (int.Parse).
        /// </summary>
        public int GetPasswordExpirationDays(clsUsersData UData)
        {
            PasswordSettings PS = new PasswordSettings();
            int PasswordDays = int.Parse(
                PS.GetPasswordSettings().Where(
                    o => o.PasswordSettingName == "RESET_DAYS"
                ).Select(o => o.PasswordSettingValue).First()
            );

            int DaysLeft = -1;

            if (PasswordDays > 0)
            {
                DateTime ExpireDate = UData.PasswordAssignedDate.AddDays(PasswordDays);
                // TimeSpan.Days truncates. With RESET_DAYS 90 and a password assigned 80.5 days
                // ago, 9.5 days remain and 9 is returned.
                DaysLeft = ExpireDate.Subtract(DateTime.Now).Days;
                if (DaysLeft < 0)
                    DaysLeft = 0;
            }
            return DaysLeft;
        }

        /// <summary>
        /// Above 0, the change is optional and the login may continue. At 0 or less, the change
        /// dialog is forced and PasswordExpired is always returned, whatever the dialog result.
        /// </summary>
        public LoginResult HandlePasswordExpiration ( clsUsersData UData, int DaysLeft, System.Windows.Forms.Form parentForm )
        {
            if (DaysLeft > 0)
            {
                if (System.Windows.Forms.MessageBox.Show(
                    owner: parentForm,
                    text: "Your password will expire in " + DaysLeft + " days. Would you like to change it now?",
                    caption: "Password Expiring Soon",
                    buttons: System.Windows.Forms.MessageBoxButtons.YesNo
                ) == System.Windows.Forms.DialogResult.Yes)
                {
                    using (Mibemex.DataAccess.User_Login.frmChangeUserPassword Pwd = new Mibemex.DataAccess.User_Login.frmChangeUserPassword(UData))
                    {
                        if (Pwd.ShowDialog(parentForm) == System.Windows.Forms.DialogResult.OK)
                        {
                            return LoginResult.PasswordUpdate;
                        }
                    }
                }
                return LoginResult.PasswordNearExpiry;
            }
            System.Windows.Forms.MessageBox.Show(
                owner: parentForm, 
                text: "Your password has expired. Please update your password.", 
                caption: "Password Expired"
            );
            using (Mibemex.DataAccess.User_Login.frmChangeUserPassword Pwd = new Mibemex.DataAccess.User_Login.frmChangeUserPassword(UData))
            {
                Pwd.ShowDialog(parentForm);
                return LoginResult.PasswordExpired;
            }
        }

        /// <summary> Sets the current Login info with the specified user data </summary>
        /// <param name="user"> The user to log in with </param>
        public void SetLogin(iLoginUser user, string OfficeID)
        {
            // Other iLoginUser types change nothing.
            if (user is clsUsersData UData)
                SetLogin(UData.UserID, OfficeID);
            else if (user is ADUser AUser)
                SetLogin(AUser, OfficeID);
        }

        /// <summary> Sets the current Login info with the specified UserID and OfficeID </summary>
        /// <param name="UserID"> The UserID to save </param>
        private void SetLogin(string UserID, string OfficeID)
        {
            // Previous sessions are flagged out using the stored IDs, so these calls must stay
            // ahead of the assignments below.
            if (LoginManager.CurrentADUser != null)
            {
                ADUserAccess.UpdateUserLoggedIn(LoginManager.CurrentADUser, LoginManager.CurrentOfficeID, false);
                LoginManager.CurrentADUser = null;
            }
            else if (UserID != LoginManager.CurrentUserID)
                userAccess.UpdateUserLoggedIn(LoginManager.CurrentUserID, LoginManager.CurrentOfficeID, false);

            // With an empty OfficeID the stored office is kept, but the flag below is still
            // written with the empty value passed in.
            if (!String.IsNullOrEmpty(OfficeID)) // Sometimes we don't pass an office ID
            {
                if (OfficeID != LoginManager.CurrentOfficeID)
                    userAccess.UpdateUserLoggedIn(LoginManager.CurrentUserID, LoginManager.CurrentOfficeID, false);
                LoginManager.CurrentOfficeID = OfficeID;
            }
            userAccess.UpdateUserLoggedIn(UserID, OfficeID, true);
            LoginManager.CurrentUserID = UserID;
        }

        /// <summary> Sets the current Login info with the specified UserID and OfficeID </summary>
        /// <param name="adUser"> The user to save </param>
        private void SetLogin(ADUser adUser, string OfficeID)
        {
            // Same ordering rule as the overload above: the old IDs are used before being
            // replaced.
            if (LoginManager.CurrentUserID != null)
            {
                userAccess.UpdateUserLoggedIn(LoginManager.CurrentUserID, LoginManager.CurrentOfficeID, false);
                LoginManager.CurrentUserID = null;
            }

            if (!String.IsNullOrEmpty(OfficeID)) // Sometimes we don't pass an office ID
            {
                if (LoginManager.CurrentOfficeID != OfficeID)
                    ADUserAccess.UpdateUserLoggedIn(adUser, LoginManager.CurrentOfficeID, false);
                LoginManager.CurrentOfficeID = OfficeID;
            }
            ADUserAccess.UpdateUserLoggedIn(adUser, OfficeID, true);
            LoginManager.CurrentADUser = adUser;
        }

        /// <summary> Logs out all currently tracked login sessions from the User Access tables </summary>
        public void LogOut()
        {
            // A database user takes precedence over an AD user. If the update throws, the static
            // fields are not cleared.
            if (LoginManager.CurrentUserID != null)
                userAccess.UpdateUserLoggedIn(LoginManager.CurrentUserID, LoginManager.CurrentOfficeID, false);
            else if(LoginManager.CurrentADUser != null)
                ADUserAccess.UpdateUserLoggedIn(LoginManager.CurrentADUser, LoginManager.CurrentOfficeID, false);

            LoginManager.CurrentUserID = null;
            LoginManager.CurrentOfficeID = null;
            LoginManager.CurrentADUser = null;
        }

        /// <summary> Creates a new DB connection and resets all stored info about where it left off </summary>
        public void LoadNewConnection()
        {
            // Attempt to log out the current user from their current office
            try
            {
                // Errors are logged and swallowed so a new Users object is still built. After a
                // failure, the old static login stays in place.
                LogOut();
            }
            catch (Exception ex)
            { Mibemex.Dialog.frmError.logException(ex); }

            // Need to re-create connections back to server if LogOut fails
            try
            {
                userAccess = new Users();
            } 
            catch 
            { 
                throw; 
            }
        }
        #endregion
    }
}
