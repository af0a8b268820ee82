/*
 * Users is a thin pass-through to a clsUsers instance, and clsUsers is given the clsOffice that
 * Users creates in its constructor. Every public method forwards its arguments unchanged and
 * returns clsUsers' result, so all lookups, writes, login-state changes and audit logging happen
 * there. LoginManager uses this class for the login flow: it checks logged-in and lock-out state,
 * counts failed logins, writes audit entries and marks users logged in or out. The query-object
 * classes below only carry fields, so user, security-level and office data can be shaped into
 * nested objects.
 */
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User_Security;
using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.User
{
    public class Users
    {
        clsOffice cls_Office;
        clsUsers cls_Users;

        /// <summary>
        /// A new Users always gets its own clsOffice, so two Users instances never share one;
        /// LoginManager.LoadNewConnection depends on this, replacing its Users to get new
        /// connections back to the server.
        /// </summary>
        public Users()
        {
            cls_Office = new clsOffice();
            cls_Users = new clsUsers(cls_Office);
        }

        public void AddUser(clsUsersData UData)
        {
            cls_Users.AddUser(UData);
        }

        public void AddUsers(clsUsersData[] UserData)
        {
            cls_Users.AddUsers(UserData);
        }

        public void UpdateUser(clsUsersData UData)
        {
            cls_Users.UpdateUser(UData);
        }

        public void DeleteUser(string _UserID)
        {
            cls_Users.DeleteUser(_UserID);
        }

        public void DeleteUsers()
        {
            cls_Users.DeleteUsers();
        }

        /// <summary>
        /// This overload passes the nullable timestamp through as given; passing null still picks
        /// this overload, not the parameterless GetUsers below.
        /// </summary>
        public IEnumerable<clsUsersData> GetUsers(DateTime? LastTimestamp)
        {
            return cls_Users.GetUsers(LastTimestamp);
        }

        public IEnumerable<clsUsersData> GetUsers()
        {
            return cls_Users.GetUsers();
        }

        public IEnumerable<clsUsersData> GetOfficeUsers (string OfficeID)
        {
            return cls_Users.GetOfficeUsers(OfficeID);
        }

        /// <summary>
        /// Despite the parameter name, this takes a list of office IDs and forwards the whole list
        /// in one call.
        /// </summary>
        public IEnumerable<clsUsersData> GetUsers(List<string> OfficeID)
        {
            return cls_Users.GetUsers(OfficeID);
        }

        public clsUsersData GetUser(string _UserID)
        {
            return cls_Users.GetUser(_UserID);
        }

        [Obsolete("Would retrieve Mibemex user from the database but we need to use AD or Mibemex user.")]
        public clsUsersData GetUserOnly(string _UserID)
        {
            return cls_Users.GetUserOnly(_UserID);
        }

        /// <summary>
        /// Retrieve users only bypassing the need for the foreign object data such as offices, security settings, or login status
        /// </summary>
        /// <returns> Enumerable instance of users as clsUsersData </returns>
        public IEnumerable<clsUsersData> GetUsersOnly()
        {
            return cls_Users.GetUsersOnly();
        }


        public bool UserExists(string _UserID)
        {
            return cls_Users.UserExists(_UserID);
        }

        public void SaveUser(clsUsersData SelectedUser)
        {
            cls_Users.SaveUser(SelectedUser);
        }

        public void AddUserOffice(clsUsersData SelectedUser, clsOfficesData Office)
        {
            cls_Users.AddUserOffice(SelectedUser, Office);
        }

        /// <summary>
        /// LoginManager calls this with LoggedIn false for the previous user and office before
        /// calling it with true for the new one, so the order of those calls matters there.
        /// </summary>
        public void UpdateUserLoggedIn(string UserID, string OfficeID, bool LoggedIn)
        {
            cls_Users.UpdateUserLoggedIn(UserID, OfficeID, LoggedIn);
        }

        public bool CheckUserLoggedIn(string UserID)
        {
            return cls_Users.CheckUserLoggedIn(UserID);
        }

        public bool CheckUserLoggedIntoOffice(string UserID, string OfficeID)
        {
            return cls_Users.CheckUserLoggedIntoOffice(UserID, OfficeID);
        }
        
        public bool CheckUserLockedOut(string userid)
        {
            return cls_Users.CheckUserLockedOut(userid);
        }

        /// <summary>
        /// LoginManager calls this after a password hash mismatch and ignores the returned bool.
        /// </summary>
        public bool UpdateFailedLogins(string userid)
        {
            return cls_Users.UpdateFailedLogins(userid);
        }

        public void UnlockUser (string userid, bool all)
        {
            cls_Users.UnlockUser(userid, all);
        }

        public bool GetHasUsersWithSecurityLevel(clsUserSecurityData SecurityData)
        {
            return cls_Users.GetHasUsersWithSecurityLevel(SecurityData);
        }

        /// <summary>
        /// LoginManager passes a different action type ID for each login outcome and turns a false
        /// result into LoginResult.LogFailure, even when the password check itself succeeded.
        /// </summary>
        public bool AddUserLoginToAuditLog (iLoginUser UData, int actionTypeID)
        {
            return cls_Users.AddUserLoginToAuditLog(UData, actionTypeID);
        }
    }

    /// <summary>
    /// The nested UserSecurityLevels and UserOffices members let one user's security level, its
    /// settings and its offices travel together as one object graph.
    /// </summary>
    public class UserQueryObject
    {
        public string UserID;
        public string FirstName;
        public string LastName;
        public string Password;
        public DateTime? PasswordAssignedDate;
        public bool Archive;
        public int FailedLogins;
        public DateTime? LastSeen;
        public bool LoggedIn;
        public bool LockedOut;
        public DateTime? LastFailedLogin;
        public string Machine;
        public string MachineUser;
        public DateTime? UnlockTime;
        public DateTime? RevisionDate;
        public int Revision;
        public string UserSecurityLevelID;

        public UserSecurityLevelQueryObject UserSecurityLevels;

        public IEnumerable<UserOfficeQueryObject> UserOffices;
    }

    public class UserSecurityLevelQueryObject
    {
        public string UserSecurityLevelID;
        public string UserSecurityLevelName;
        public int Revision;
        public DateTime? RevisionDate;

        public IEnumerable<UserSecurityDataQueryObject> UserSecuritySettings;
    }

    public class UserSecurityDataQueryObject
    {
        public string UserSecurityLevelSettingDataID;
        public string UserSecurityLevelSettingID;
        public string UserSecurityLevelSettingName;
        public string UserSecurityLevelID;
        public bool Selected;
    }

    /// <summary>
    /// Fields from the user-office link (UOVisible, LastSeen, LoggedIn) sit beside the office's own
    /// fields, so one row describes one user in one office; UOVisible and OVisible are separate
    /// nullable flags.
    /// </summary>
    public class UserOfficeQueryObject
    {
        public string UserID;
        public bool? UOVisible;
        public DateTime? LastSeen;
        public bool LoggedIn;

        public string OfficeID;
        public string Name;
        public string Address;
        public string City;
        public string State;
        public string Zip;
        public string Phone;
        public string Fax;
        public bool RVUFacility;
        public bool? OVisible;
        public int Revision;
        public DateTime? RevisionDate;
    }
}
