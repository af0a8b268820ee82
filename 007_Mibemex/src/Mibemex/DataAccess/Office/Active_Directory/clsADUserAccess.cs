using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.DirectoryServices.ActiveDirectory;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Principal;
using Mibemex.DataAccess.Office.SQLTypes;
using OfficeServer;


namespace Mibemex.DataAccess.Office.Active_Directory
{
    /// <summary>
    /// Reads and writes directory users and their office links through the office database, using
    /// stored procedures for login and delete and Entity Framework for names and offices.
    /// </summary>
    public class clsADUserAccess
    {
        /// <summary>
        /// Holds a value indicating whether the computer is domain joined.
        /// At normal execution of the application run, this should be set once
        /// </summary>
        private static bool? _OnDomain = null;
        /// <summary>
        /// does the computer have access to the domain
        /// </summary>
        private static bool? _isDomainUser = null;

        clsOffice cls_Office;

        /// <summary>
        /// Computed on first read and cached for the life of the process, so a later domain join or
        /// leave is not seen until restart. Any failure, not only a missing domain, is cached as
        /// false.
        /// </summary>
        public static bool OnDomain
        {
            get
            {
                if (_OnDomain == null)
                {
                    try
                    {
                        Domain domain = Domain.GetComputerDomain();   // don't need the domain, just need to test if the computer belongs to a domain
                        _OnDomain = true;
                    }
                    catch (ActiveDirectoryObjectNotFoundException adnfEx)
                    {
                        // there was no domain name, it was not found on the computer, so no active directory
                        _OnDomain = false;
                    }
                    catch (Exception e)
                    {
                        _OnDomain = false;
                    }
                }
                return (bool)_OnDomain;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the this computer is at all connected to a domain. Does not indicate if the user has
        /// permissions.
        /// </summary>
        public static bool IsDomainConnected
        {
            // Cached like OnDomain. True only when the network properties report a non-empty
            // domain name, and any exception is cached as false.
            get
            {
                if (_isDomainUser == null)
                {
                    try
                    {
                        IPGlobalProperties computerProperties = IPGlobalProperties.GetIPGlobalProperties();
                        _isDomainUser = !String.IsNullOrEmpty(computerProperties.DomainName);
                    }
                    catch
                    {
                        _isDomainUser = false;
                    }
                }
                return (bool)_isDomainUser;
            }
        }

        public clsADUserAccess()
        {
            cls_Office = new clsOffice();
        }

        /// <summary>
        /// Creates a new Aduser with the pertinate data from the data base
        /// </summary>
        /// <returns></returns>
        public ADUser GetCurrentUser()
        {
            ADUser au;
            try
            {
                // The identity is disposed at the end of this block, so every SID is copied to a
                // byte array before the database call.
                using (WindowsIdentity winID = WindowsIdentity.GetCurrent())
                {
                    //convert the sid of the current user to the 28 character long hexadecimal value that a
                    //WindowsIdentity.User uses.
                    byte[] bUserSid = new byte[winID.User.BinaryLength];
                    winID.User.GetBinaryForm(bUserSid, 0);
                    int userGroupCount = winID.Groups.Count;
                    List<byte[]> userGroups = new List<byte[]>();
                    // Each group SID goes into its own array sized from BinaryLength, because SIDs
                    // vary in length.
                    for (int k = 0; k < userGroupCount; k++)
                    {
                        //convert the SiD of the group string to a 28 character long hexadecimal value that the itl.SQLTypes.CLRHelper CheckActiveDirectoryGroup function uses.
                        SecurityIdentifier gsi = new SecurityIdentifier(winID.Groups[k].Value);
                        byte[] bGroupSid = new byte[gsi.BinaryLength];
                        gsi.GetBinaryForm(bGroupSid, 0);
                        userGroups.Add(bGroupSid);
                    }

                    //add the user's SID to the groups so the all groups and user exists in one parameter in the 
                    //procedure that the user sid is found within.
                    List<byte[]> lAllIds = userGroups.ToList();
                    lAllIds.Add(bUserSid);

                    //result table of the user and the user's groups, then extracted into Id's, names and group information.
                    DataSet dsADUser = new DataSet();

                    //A table returned that holds information regarding the user, the user parameters, user properties, and user groups
                    using (SqlConnection c = cls_Office.GetSQLConnection(false))
                    {
                        using (SqlCommand cADUser = new SqlCommand("GetADUser", c))
                        {
                            cADUser.CommandType = CommandType.StoredProcedure;
                            SqlParameter pUserSid = new SqlParameter();
                            pUserSid.Value = bUserSid;
                            pUserSid.SqlDbType = SqlDbType.VarBinary;
                            pUserSid.ParameterName = "@UserSID";
                            // Pass a list of all the SIDs found in active directory
                            SqlParameter lSids = clsSQLTypes.SIDListParameter("@AllIDs", lAllIds);

                            cADUser.Parameters.Add(pUserSid);
                            cADUser.Parameters.Add(lSids);

                            using (SqlDataAdapter da = new SqlDataAdapter(cADUser))
                            {
                                // Fill opens and closes the connection itself, so no explicit Open
                                // is needed here.
                                da.Fill(dsADUser);      // Fill the data set with the information.
                            }
                        }
                    }
                    au = new ADUser(bUserSid, userGroups, dsADUser);
                }
            }
            catch
            {
                //if the active directory access does not throw an error, then the user offices request
                //most likely did, if not, rethrow the exception
                throw;
            }

            return au;
        }

        /// <summary>
        /// Recieves a list of all users entered in office.
        /// </summary>
        /// <returns>List of AD Users</returns>
        public List<ADUser> GetADUsers()
        {
            List<ADUser> users = new List<ADUser>();
            using (efOffice efOffice = cls_Office.GetEntity(false))
            {
                efOffice.Configuration.LazyLoadingEnabled = false;

                List<ADUserData> aduList = (from o in efOffice.ADUserData
                                            orderby o.LastName, o.FirstName
                                            select o).ToList();
                foreach (ADUserData aduxOffice in aduList)
                {
                    users.Add(new ADUser(aduxOffice));
                }
            }
            return users;
        }

        /// <summary>
        /// Records the login state for this user on this machine and Windows session. A null office
        /// or name is sent as DBNull, and the flags are sent as 1 or 0.
        /// </summary>
        public void UpdateUserLoggedIn(ADUser User, string OfficeID, bool LoggedIn)
        {
            int SessionID = System.Diagnostics.Process.GetCurrentProcess().SessionId;
            string Machine = Environment.MachineName;

            using (SqlConnection cado = cls_Office.GetSQLConnection(false))
            {
                using (SqlCommand m = new SqlCommand("UpdateADLoggedIn", cado))
                {
                    m.CommandType = CommandType.StoredProcedure;
                    m.Parameters.Add(new SqlParameter() { ParameterName = "@UserSID", Value = User.UserSID });
                    if (OfficeID == null)
                        m.Parameters.Add(new SqlParameter() { ParameterName = "@OfficeID", Value = DBNull.Value });
                    else
                        m.Parameters.Add(new SqlParameter() { ParameterName = "@OfficeID", Value = OfficeID });
                    if (User.FirstName == null)
                        m.Parameters.Add(new SqlParameter() { ParameterName = "@FirstName", Value = DBNull.Value });
                    else
                        m.Parameters.Add(new SqlParameter() { ParameterName = "@FirstName", Value = User.FirstName });
                    if (User.LastName == null)
                        m.Parameters.Add(new SqlParameter() { ParameterName = "@LastName", Value = DBNull.Value });
                    else
                        m.Parameters.Add(new SqlParameter() { ParameterName = "@LastName", Value = User.LastName });

                    m.Parameters.Add(new SqlParameter() { ParameterName = "@AutoName", Value = User.AutoName ? 1 : 0 });

                    m.Parameters.Add(new SqlParameter() { ParameterName = "@LoggedIn", Value = LoggedIn ? 1 : 0 });
                    m.Parameters.Add(new SqlParameter() { ParameterName = "@MachineName", Value = Machine });
                    m.Parameters.Add(new SqlParameter() { ParameterName = "@SessionID", Value = SessionID });

                    if (cado.State != ConnectionState.Open)
                        cado.Open();

                    // effects no rows.
                    m.ExecuteNonQuery();
                    cado.Close();
                }
            }
        }

        /// <summary>
        /// Updates the name fields of an existing row, and LastSeen changes only when a field
        /// differs, so an unchanged user costs no write. A user not yet in the table is inserted
        /// from the ADUser conversion.
        /// </summary>
        public void SaveUserName(ADUser User)
        {
            using (efOffice efOffice = cls_Office.GetEntity(false))
            {
                ADUserData user = (from o in efOffice.ADUserData
                                   where o.UserSID == User.UserSID
                                   select o).FirstOrDefault();
                if (user != null)
                {
                    bool changed = false;
                    if (user.AutoName != User.AutoName)
                    {
                        user.AutoName = User.AutoName;
                        changed = true;
                    }
                    if (user.LastName != User.LastName)
                    {
                        user.LastName = User.LastName;
                        changed = true;
                    }
                    if (user.FirstName != User.FirstName)
                    {
                        user.FirstName = User.FirstName;
                        changed = true;
                    }
                    if (changed)
                    {
                        user.LastSeen = DateTime.UtcNow;
                        efOffice.SaveChanges();
                    }
                }
                else
                {
                    ADUserData aud = (ADUserData)User;
                    aud.LastSeen = DateTime.UtcNow;
                    efOffice.ADUserData.Add(aud);
                    efOffice.SaveChanges();
                }
            }
        }

        /// <summary>
        /// The first attempt assumes the parent user row exists. If saving fails and the user is
        /// missing, the user is added with its office in one save; if the user exists, the original
        /// error is rethrown.
        /// </summary>
        public void SaveUserOffice(ADUser User, ADUserOffice UserOffice)
        {
            using (efOffice efOffice = cls_Office.GetEntity(false))
            {
                try
                {
                    SaveUserOffice(efOffice, UserOffice);
                    efOffice.SaveChanges();
                }
                catch
                {
                    // Linq does not handle insert a parent defulatly. 
                    // so check to see if the user exists
                    ADUserData user = (from o in efOffice.ADUserData.Include("ADUserOffices")
                                       where o.UserSID == User.UserSID
                                       select o).FirstOrDefault();

                    // if no user is found, add one to the dataset as well as the user office.
                    if (user == null)
                    {
                        // drop the link queued by the first attempt so it is not inserted twice
                        foreach (ADUserOffices queued in efOffice.ADUserOffices.Local.ToList())
                            efOffice.ADUserOffices.Remove(queued);
                        user = (ADUserData)User;
                        user.LastSeen = DateTime.UtcNow;
                        efOffice.ADUserData.Add(user);
                        SaveUserOffice(efOffice, UserOffice, user);
                        efOffice.SaveChanges();
                    }
                    else
                        throw;
                }
            }
        }
        /// <summary>
        /// Inserts the office link when none matches the user SID and office ID, and otherwise
        /// copies Visible, LastSeen and LoggedIn onto it. When UserData is given, the new link goes
        /// through that user's collection, so EF inserts the parent first. The caller must call
        /// SaveChanges.
        /// </summary>
        public void SaveUserOffice(efOffice efOffice, ADUserOffice UserOffice, ADUserData UserData = null)
        {
            ADUserOffices adUserOffice = (from uo in efOffice.ADUserOffices
                                          where uo.UserSID == UserOffice.UserSID && uo.OfficeID == UserOffice.OfficeID
                                          select uo).FirstOrDefault();
            if (adUserOffice == null)
            {
                adUserOffice = (ADUserOffices)UserOffice;
                if (UserData != null)
                    UserData.ADUserOffices.Add(adUserOffice);
                else
                    efOffice.ADUserOffices.Add(adUserOffice);
            }
            else
            {
                adUserOffice.Visible = UserOffice.Visible;
                adUserOffice.LastSeen = UserOffice.LastSeen;
                adUserOffice.LoggedIn = UserOffice.LoggedIn;
            }
        }

        /// <summary>
        /// Checks the user to see if the user is logged in and if so where and are they on the same machine.
        /// </summary>
        /// <param name="User">The user</param>
        /// <returns></returns>
        public bool CheckUserLoggedIn(ADUser User)
        {
            int SessionID = System.Diagnostics.Process.GetCurrentProcess().SessionId;
            string Machine = Environment.MachineName;

            using (SqlConnection c = cls_Office.GetSQLConnection(false))
            {
                using (SqlCommand m = new SqlCommand("CheckADUserLoggedIn", c))
                {
                    m.CommandType = CommandType.StoredProcedure;
                    m.Parameters.Add(new SqlParameter() { ParameterName = "@UserSID", Value = User.UserSID });
                    m.Parameters.Add(new SqlParameter() { ParameterName = "@Machine", Value = Machine });
                    m.Parameters.Add(new SqlParameter() { ParameterName = "@SessionID", Value = SessionID });

                    if (c.State != ConnectionState.Open)
                        c.Open();

                    // With as int?, a DBNull or another type becomes null instead of throwing.
                    int? response = m.ExecuteScalar() as int?;
                    c.Close();
                    return response > 0;
                }
            }
        }
        /// <summary>
        /// Deletes this user from the database, does a raw delete.
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        public bool DeleteUser(ADUser user)
        {
            using (SqlConnection c = cls_Office.GetSQLConnection(false))
            {
                SqlTransaction t = null;
                try
                {
                    using (SqlCommand DeleteUser = new SqlCommand("DeleteADUsers", c))
                    {
                        DeleteUser.CommandType = CommandType.StoredProcedure;
                        DeleteUser.Parameters.Add(new SqlParameter() { ParameterName = "@SID", Value = user.UserSID });
                        DeleteUser.Parameters.Add(new SqlParameter() { ParameterName = "@SDDL", Value = user.UserID });

                        if (c.State != ConnectionState.Open)
                            c.Open();
                        t = c.BeginTransaction();
                        DeleteUser.Transaction = t;

                        DeleteUser.ExecuteNonQuery();

                        t.Commit();
                        c.Close();
                        return true;
                    }
                }
                catch
                {
                    // t stays null when the failure happens before BeginTransaction, so there is
                    // nothing to roll back then.
                    if (t != null)
                        t.Rollback();
                    throw; //re-rasie
                }
            }
        }
    }
}
