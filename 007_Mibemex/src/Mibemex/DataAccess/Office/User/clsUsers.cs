/*
 * Reads and writes user records in the office database through Entity Framework contexts obtained
 * from a shared clsOffice, converting between OfficeServer.Users entities and clsUsersData
 * objects. Each method opens its own context in a using block and disposes it before returning, so
 * entities never stay attached between calls and any changes are committed by SaveChanges within
 * the same method. Read methods turn off lazy loading, then either eager-load related offices and
 * security levels with Include or project into the query objects built by UserQuery. Login state,
 * lockouts and deletes are passed to methods on the context, and login events are written to the
 * audit trail as an XML row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Audit_Trail;
using AuditTrail = Mibemex.DataAccess.Office.Audit_Trail.AuditTrail;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User_Security;
using OfficeServer;

namespace Mibemex.DataAccess.Office.User
{
    /// <summary>
    /// Holds no state besides the clsOffice it was built with, so one instance can serve any number
    /// of calls.
    /// </summary>
    internal class clsUsers
    {
        /// <summary>
        /// Source of every database context used here; GetEntity is called once per method, and
        /// that context is disposed when the method ends.
        /// </summary>
        private clsOffice cls_Office;

        public clsUsers(clsOffice _Office)
        {
            cls_Office = _Office;
        }
        #region Database maintenance methods

        /// <summary>
        /// Copies UData onto a new entity, also passing the same context to CopyProperties, then
        /// inserts the row on SaveChanges.
        /// </summary>
        public void AddUser(clsUsersData UData)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                OfficeServer.Users user = new OfficeServer.Users();
                clsUsersData.CopyProperties(UData, user, ef_Office, true ,true);
                ef_Office.Users.Add(user);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Adds every element of UsersData to one context and saves once, so all inserts go through
        /// a single SaveChanges call and a failure commits none of them; an empty array leads to a
        /// SaveChanges with nothing to write.
        /// </summary>
        public void AddUsers(clsUsersData[] UsersData)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                foreach (var UData in UsersData)
                {
                    OfficeServer.Users user = new OfficeServer.Users();
                    clsUsersData.CopyProperties(UData, user, ef_Office, true, true);
                    ef_Office.Users.Add(user);
                }
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Any() lets the query stop at the first matching row instead of loading users.
        /// </summary>
        public bool UserExists(string _UserID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                return ef_Office.Users.Where(u => u.UserID == _UserID).Any();
            }
        }

        /// <summary>
        /// First() throws InvalidOperationException when no user has UData.UserID, so callers must
        /// check UserExists first or handle the exception; otherwise the tracked entity is
        /// overwritten by CopyProperties and saved.
        /// </summary>
        public void UpdateUser(clsUsersData UData)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                OfficeServer.Users user = ef_Office.Users
                    .Where(u => u.UserID == UData.UserID)
                    .First();
                clsUsersData.CopyProperties(UData, user, ef_Office, true, true);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Removal is done by the context's DeleteUsers for this one ID; SaveChanges afterwards
        /// commits anything tracked in the same context.
        /// </summary>
        public void DeleteUser(string _UserID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                ef_Office.DeleteUsers(_UserID);
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Walks every user row and calls DeleteUsers for each ID in turn, then saves once; with no
        /// users, DeleteUsers is never called.
        /// </summary>
        public void DeleteUsers()
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                foreach (OfficeServer.Users user in ef_Office.Users.Select(u => u))
                {
                    ef_Office.DeleteUsers(user.UserID);
                }
                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Returns all users with their security level and offices via the UserQuery projection,
        /// ordered by last name then first name, and writes timing figures to the console.
        /// </summary>
        public IEnumerable<clsUsersData> GetUsers()
        {
            clsUsersData[] dataarray = null;
            using (var ef_Office = cls_Office.GetEntity())
            {
                (var timer, long querytime, long casttime) = (new Stopwatch(), 0L, 0L);
                timer.Start();

                // Lazy loading is switched off for this context; the data converted below comes
                // from the single projected query.
                ef_Office.Configuration.LazyLoadingEnabled = false;
                // ToList runs the whole query, nested security settings and office lists included,
                // before the loop starts.
                List<UserQueryObject> queryResult = (from u in UserQuery(ef_Office)
                                                     orderby u.LastName, u.FirstName
                                                     select u).ToList();
                // The array is sized to the result count, so index i fills each slot exactly once.
                int i = 0;
                dataarray = new clsUsersData[queryResult.Count()];
                foreach (UserQueryObject user in queryResult)
                {
                    // Time is split into two sums: querytime gets everything outside a cast,
                    // starting on the first pass with the query itself, and casttime gets the
                    // conversions. For example, a 40 ms query and three 2 ms casts print three
                    // per-row lines of 2 and then roughly "Query: 40 cast: 6".
                    timer.Stop();
                    querytime += timer.ElapsedMilliseconds;
                    timer.Restart();
                    // Uses the explicit conversion from UserQueryObject to clsUsersData.
                    dataarray[i] = (clsUsersData)user;
                    timer.Stop();
                    long copytime = timer.ElapsedMilliseconds;
                    casttime += copytime;
                    Console.WriteLine("Cast ID {0}: {1}", user.UserID, copytime);
                    timer.Restart();
                    i++;
                }
                // Adds the time from the last cast to the end of the loop, or, when no rows came
                // back, the whole query time.
                timer.Stop();
                querytime += timer.ElapsedMilliseconds;
                Console.WriteLine("Query: {0} cast: {1}", querytime, casttime);
            }
            if (dataarray != null)
                return dataarray.AsEnumerable();
            return null;
        }

        /// <summary>
        /// Lists non-archived users linked to OfficeID through UserOffices, building clsUsersData
        /// directly in the query; null RevisionDate, UnlockTime and LastFailedLogin become
        /// DateTime.MinValue, and members not named in the projection are left unset.
        /// </summary>
        public IEnumerable<clsUsersData> GetOfficeUsers(string OfficeID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                ef_Office.Configuration.LazyLoadingEnabled = false;
                List<clsUsersData> queryResult = (from u in ef_Office.Users
                                                  join uo in ef_Office.UserOffices on u.UserID equals uo.UserID
                                                  where (uo.OfficeID == OfficeID && u.Archive == false)
                                                  select new clsUsersData() 
                                                  {UserID = u.UserID,
                                                   UserSecurityLevelID = u.UserSecurityLevelID,
                                                   FirstName = u.FirstName,
                                                   LastName = u.LastName,
                                                   Password = u.Password,
                                                   Revision = u.Revision,
                                                   RevisionDate = u.RevisionDate == null ? DateTime.MinValue : (DateTime)u.RevisionDate,
                                                   FailedLogins = u.FailedLogins,
                                                   LockedOut = u.LockedOut,
                                                   UnlockTime = u.UnlockTime == null ? DateTime.MinValue : (DateTime)u.UnlockTime,
                                                   LastFailedLogin = u.LastFailedLogin == null ? DateTime.MinValue : (DateTime)u.LastFailedLogin,
                                                   Archive = u.Archive
                                                  }).ToList();
                // The list is already materialized by ToList, so returning it from inside the
                // using block does not depend on the context after disposal.
                return queryResult;
            }
        }

        /// <summary>
        /// Same ordering and console timing as GetUsers, but loads plain Users entities with no
        /// Include; with lazy loading off, their navigation properties are not loaded before the
        /// conversion.
        /// </summary>
        public IEnumerable<clsUsersData> GetUsersOnly()
        {
            clsUsersData[] dataarray = null;
            using (var ef_Office = cls_Office.GetEntity())
            {
                (var timer, long querytime, long casttime) = (new Stopwatch(), 0L, 0L);
                timer.Start();

                ef_Office.Configuration.LazyLoadingEnabled = false;
                List<OfficeServer.Users> queryResult = (from p in ef_Office.Users
                                           orderby p.LastName, p.FirstName
                                           select p).ToList();
                int i = 0;
                dataarray = new clsUsersData[queryResult.Count()];
                foreach (OfficeServer.Users user in queryResult)
                {
                    timer.Stop();
                    querytime += timer.ElapsedMilliseconds;
                    timer.Restart();
                    dataarray[i] = (clsUsersData)user;
                    timer.Stop();
                    long copytime = timer.ElapsedMilliseconds;
                    casttime += copytime;
                    Console.WriteLine("Cast ID {0}: {1}", user.UserID, copytime);
                    timer.Restart();
                    i++;
                }
                timer.Stop();
                querytime += timer.ElapsedMilliseconds;
                Console.WriteLine("Query: {0} cast: {1}", querytime, casttime);
            }
            if (dataarray != null)
                return dataarray.AsEnumerable();
            return null;
        }

        /// <summary>
        /// Returns the boolean result of the context's CheckUserLockedOut for this ID.
        /// </summary>
        internal bool CheckUserLockedOut(string userid)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                return ef_Office.CheckUserLockedOut(userid);
            }
        }

        /// <summary>
        /// Returns whatever the context's UpdateFailedLogins reports for this ID.
        /// </summary>
        internal bool UpdateFailedLogins(string userid)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                return ef_Office.UpdateFailedLogins(userid);
            }
        }

        /// <summary>
        /// The all flag is passed through unchanged, and no SaveChanges follows the call.
        /// </summary>
        internal void UnlockUser(string userid, bool all)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                ef_Office.UnlockUser(userid, all);
            }
        }

        /// <summary>
        /// Change query: with LastTimestamp null every user matches; otherwise a user is returned
        /// if its own RevisionDate is later, or if its security level's RevisionDate is later. For
        /// example, with a noon timestamp, a user revised at 9:00 whose level was revised at 13:00
        /// is still returned. A user with a null RevisionDate matches only through the other
        /// conditions.
        /// </summary>
        internal IEnumerable<clsUsersData> GetUsers(DateTime? LastTimestamp)
        {
            clsUsersData[] dataarray = null;
            using (var ef_Office = cls_Office.GetEntity())
            {
                ef_Office.Configuration.LazyLoadingEnabled = false;
                // The Include chain eager-loads offices with their point preferences, plus the
                // security level with its setting data and setting definitions, because lazy
                // loading is off and nothing else would load them for the conversion.
                List<OfficeServer.Users> usersList = (from p in ef_Office.Users.Include("UserOffices")
                                                                   .Include("UserOffices.Offices")
                                                                   .Include("UserOffices.Offices.PointPreferences")
                                                                   .Include("UserSecurityLevels")
                                                                   .Include("UserSecurityLevels.UserSecurityLevelSettingData")
                                                                   .Include("UserSecurityLevels.UserSecurityLevelSettingData.UserSecurityLevelSettings")
                                         where p.RevisionDate > LastTimestamp || LastTimestamp == null || (p.UserSecurityLevels != null && p.UserSecurityLevels.RevisionDate > LastTimestamp)
                                         orderby p.LastName, p.FirstName
                                         select p).ToList();

                int i = 0;
                dataarray = new clsUsersData[usersList.Count];
                foreach (OfficeServer.Users user in usersList)
                {
                    dataarray[i] = (clsUsersData)user;
                    i++;
                }

            }
            if (dataarray != null)
                return dataarray.AsEnumerable();
            return null;
        }

        /// <summary>
        /// Filters the full UserQuery projection to one ID before it runs, so only that user's row
        /// and nested data are fetched; returns null when no user matches.
        /// </summary>
        public clsUsersData GetUser(string _UserID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                ef_Office.Configuration.LazyLoadingEnabled = false;
                var queryResult = UserQuery(ef_Office).
                    Where(u => u.UserID == _UserID).FirstOrDefault();

                if (queryResult != null)
                    return (clsUsersData)queryResult;
                else
                    return null;
            }
        }

        public clsUsersData GetUserOnly(string _UserID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // Fills only ID, names, password, archive flag, security level ID, revision and
                // revision date, with a null RevisionDate becoming DateTime.MinValue; login and
                // lockout fields are not set. FirstOrDefault gives null when no user matches.
                var queryResult = ef_Office.Users.Where(u => u.UserID == _UserID).
                                                Select(u => new clsUsersData { UserID = u.UserID, FirstName = u.FirstName, LastName = u.LastName, Password = u.Password, Archive = u.Archive, UserSecurityLevelID = u.UserSecurityLevelID, Revision = u.Revision, RevisionDate = u.RevisionDate == null ? DateTime.MinValue : (DateTime)u.RevisionDate }).FirstOrDefault();
                if (queryResult != null)
                    return queryResult;
                else
                    return null;
            }
        }

        /// <summary>
        /// Returns users linked to at least one office in OfficeIDs, with Contains translated into
        /// an IN list in SQL; the result is unordered, archived users are included, and an empty
        /// list matches no users.
        /// </summary>
        internal IEnumerable<clsUsersData> GetUsers(List<string> OfficeIDs)
        {
            clsUsersData[] dataarray = null;
            using (var ef_Office = cls_Office.GetEntity())
            {
                ef_Office.Configuration.LazyLoadingEnabled = false;
                var query = (from u in ef_Office.Users
                             where u.UserOffices.Where(o => OfficeIDs.Contains(o.OfficeID)).Any()
                             select u);
                                 
                var usersList = query.ToList();

                int i = 0;
                dataarray = new clsUsersData[usersList.Count()];
                foreach (OfficeServer.Users user in usersList)
                {
                    dataarray[i] = (clsUsersData)user;
                    i++;
                }

            }
            if (dataarray != null)
                return dataarray.AsEnumerable();
            return null;
        }

        /// <summary>
        /// Insert or update by UserID. The user is loaded with the same related graph as
        /// GetUsers(DateTime?), and CopyProperties is called with false as its last argument, where
        /// AddUser and UpdateUser pass true.
        /// </summary>
        internal void SaveUser(clsUsersData SelectedUser)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                ef_Office.Configuration.LazyLoadingEnabled = false;
                OfficeServer.Users user = ef_Office.Users.Include("UserOffices")
                                            .Include("UserOffices.Offices")
                                            .Include("UserOffices.Offices.PointPreferences")
                                            .Include("UserSecurityLevels")
                                            .Include("UserSecurityLevels.UserSecurityLevelSettingData")
                                            .Include("UserSecurityLevels.UserSecurityLevelSettingData.UserSecurityLevelSettings")
                                            .Where(o => o.UserID == SelectedUser.UserID).FirstOrDefault();
                if (user == null)
                {
                    //add user
                    user = new OfficeServer.Users();
                    // New users start at revision 1 with a timestamp from the audit trail; both
                    // are written onto SelectedUser itself before copying, so the caller's object
                    // carries them afterwards.
                    SelectedUser.Revision = 1;
                    SelectedUser.RevisionDate = AuditTrail.GetTimeStamp(false);
                    clsUsersData.CopyProperties(SelectedUser, user, ef_Office, true, false);
                    ef_Office.Users.Add(user);
                }
                else
                {
                    //update user
                    clsUsersData.CopyProperties(SelectedUser, user, ef_Office, true, false);
                }

                ef_Office.SaveChanges();
            }
        }

        /// <summary>
        /// Links a user to an office, creating the user first through SaveUser when no row exists.
        /// </summary>
        internal void AddUserOffice(clsUsersData SelectedUser, clsOfficesData Office)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                OfficeServer.Users user = ef_Office.Users.Include("UserOffices")
                                            .Where(o => o.UserID == SelectedUser.UserID).FirstOrDefault();
                // SaveUser opens its own context and only creates the user, so the new user is
                // read back into this context before the office link is added.
                if (user == null)
                {
                    //add user
                    SaveUser(SelectedUser);
                    // Reads the newly saved user into this context so the office link can be added
                    // to a tracked entity.
                    user = ef_Office.Users.Include("UserOffices")
                                          .Where(o => o.UserID == SelectedUser.UserID).FirstOrDefault();
                }
                // If the user still cannot be found, no link is added and SaveChanges has nothing
                // to write.
                if (user != null)
                {
                    // An existing link is reused and made visible instead of being duplicated; a
                    // new link starts visible, logged out and with no LastSeen.
                    var useroffice = user.UserOffices.Where(o => o.OfficeID == Office.OfficeID).FirstOrDefault();
                    if (useroffice == null)
                    {
                        user.UserOffices.Add(new OfficeServer.UserOffices()
                        {
                            OfficeID = Office.OfficeID,
                            UserID = SelectedUser.UserID,
                            Visible = true,
                            LoggedIn = false,
                            LastSeen = null
                        });
                    }
                    else
                    {
                        //update user's office
                        useroffice.Visible = true;
                    }
                }
                ef_Office.SaveChanges();
            }
        }

        internal void UpdateUserLoggedIn(string UserID, string OfficeID, bool LoggedIn)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // Passes Environment.MachineName and Environment.UserName along with the flag;
                // nothing is tracked in this context, so no SaveChanges follows.
                ef_Office.UpdateUserLoggedIn(UserID, OfficeID, LoggedIn, Environment.MachineName, Environment.UserName);
            }
        }

        internal bool CheckUserLoggedIn(string UserID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // The context call returns a sequence whose first value above zero means logged
                // in, checked against this machine and OS account; First() throws if the sequence
                // is empty.
                return ef_Office.CheckUserLoggedIn(UserID, Environment.MachineName, Environment.UserName).First() > 0;
            }
        }

        internal bool CheckUserLoggedIntoOffice(string UserID, string OfficeID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // Same pattern for one office, passing -1 as the third argument.
                return ef_Office.CheckOfficeLoggedIn(UserID, OfficeID, -1).First() > 0;
            }
        }

        internal bool GetHasUsersWithSecurityLevel(clsUserSecurityData SecurityData)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // True when any user references the given security level; the null test on the
                // navigation becomes part of the SQL condition.
                return ef_Office.Users.Where(u => u.UserSecurityLevels != null && u.UserSecurityLevels.UserSecurityLevelID == SecurityData.UserSecurityLevelID).Any();
            }
        }

        /// <summary>
        /// Composable projection of every user with their security level (at most one, through
        /// Take(1).FirstOrDefault), that level's setting data joined to the setting names, and
        /// their offices joined to office details. Nothing runs until a caller enumerates it, so
        /// GetUsers adds ordering and GetUser adds an ID filter, and the whole shape comes back
        /// from one query.
        /// </summary>
        private IQueryable<UserQueryObject> UserQuery(efOffice ef_Office)
        {
            var query = from u in ef_Office.Users
                        select new UserQueryObject
                        {
                            UserID = u.UserID,
                            FirstName = u.FirstName,
                            LastName = u.LastName,
                            Password = u.Password,
                            PasswordAssignedDate = u.PasswordAssignedDate,
                            Archive = u.Archive,
                            FailedLogins = u.FailedLogins,
                            LastSeen = u.LastSeen,
                            LoggedIn = u.LoggedIn,
                            LockedOut = u.LockedOut,
                            LastFailedLogin = u.LastFailedLogin,
                            Machine = u.Machine,
                            MachineUser = u.MachineUser,
                            UnlockTime = u.UnlockTime,
                            RevisionDate = u.RevisionDate,
                            Revision = u.Revision,
                            UserSecurityLevelID = u.UserSecurityLevelID,
                            UserSecurityLevels = (from sl in ef_Office.UserSecurityLevels
                                                  where sl.UserSecurityLevelID == u.UserSecurityLevelID
                                                  select new UserSecurityLevelQueryObject
                                                  {
                                                      UserSecurityLevelID = sl.UserSecurityLevelID,
                                                      UserSecurityLevelName = sl.UserSecurityLevelName,
                                                      Revision = sl.Revision,
                                                      RevisionDate = sl.RevisionDate,
                                                      UserSecuritySettings = from sd in ef_Office.UserSecurityLevelSettingData
                                                                             join sdd in ef_Office.UserSecurityLevelSettings on sd.UserSecurityLevelSettingID equals sdd.UserSecurityLevelSettingID
                                                                             where sd.UserSecurityLevelID == sl.UserSecurityLevelID
                                                                             select new UserSecurityDataQueryObject
                                                                             {
                                                                                 // UserSecurityLevelSettingName comes from the joined
                                                                                 // setting definition; the other values come from the
                                                                                 // per-level setting data row.
                                                                                 UserSecurityLevelSettingDataID = sd.UserSecurityLevelSettingDataID,
                                                                                 UserSecurityLevelSettingID = sd.UserSecurityLevelSettingID,
                                                                                 UserSecurityLevelSettingName = sdd.UserSecurityLevelSettingName,
                                                                                 UserSecurityLevelID = sd.UserSecurityLevelID,
                                                                                 Selected = sd.Selected
                                                                             }
                                                  }).Take(1).FirstOrDefault(),
                            UserOffices = from uo in ef_Office.UserOffices
                                          join o in ef_Office.Offices on uo.OfficeID equals o.OfficeID
                                          where uo.UserID == u.UserID
                                          select new UserOfficeQueryObject
                                          {
                                              // UOVisible is the link's own visibility and
                                              // OVisible the office's; LastSeen and LoggedIn here
                                              // are per office, separate from the user-level
                                              // fields above.
                                              UserID = uo.UserID,
                                              UOVisible = uo.Visible,
                                              OfficeID = uo.OfficeID,
                                              LastSeen = uo.LastSeen,
                                              LoggedIn = uo.LoggedIn,
                                              Name = o.Name,
                                              Address = o.Address,
                                              City = o.City,
                                              State = o.State,
                                              Zip = o.Zip,
                                              Phone = o.Phone,
                                              Fax = o.Fax,
                                              RVUFacility = o.RVUFacility,
                                              OVisible = o.Visible,
                                              Revision = o.Revision,
                                              RevisionDate = o.RevisionDate
                                          }
                        };
            return query;
        }

        #endregion
        #region AuditTableFunctions

        /// <summary>
        /// Adds a user login to the audit trail
        /// </summary>
        public bool AddUserLoginToAuditLog(iLoginUser UData, int actionTypeID)
        {
            // Builds <PrimaryIds><table><row> with UID, an always-empty OfficeID and
            // displayedName, where blank or whitespace-only values become empty elements; UserID
            // and UserName must not be null, since Trim is called on them.
            XDocument pids = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");
            XElement nrec = new XElement("row");

            if (UData.UserID.Trim() == "")
                nrec.Add(new XElement("UID"));
            else
                nrec.Add(new XElement("UID", UData.UserID));

            nrec.Add(new XElement("OfficeID"));

            if (UData.UserName.Trim() == "")
                nrec.Add(new XElement("displayedName"));
            else
                nrec.Add(new XElement("displayedName", UData.UserName));

            pids.Element("PrimaryIds").Element("table").Add(nrec);

            // plist starts empty and goes to addAuditTrailRow along with the XML, then a new
            // AuditTrail saves it in one call whose boolean result is returned.
            List<AuditTrailData> plist = new List<AuditTrailData>();
            AuditTrail.addAuditTrailRow("", actionTypeID, 4, plist, 13, pids);

            AuditTrail aud = new AuditTrail();
            return aud.DoSaveUserAuditTrailTransaction(plist, false);
        }
        #endregion
    }
}
