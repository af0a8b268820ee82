/*
 * Creates, reads, updates, renames and deletes user security levels through the OfficeServer
 * Entity Framework context. Each method gets a fresh context from the shared clsOffice with
 * GetEntity(false) and disposes it before returning. Values move between clsUserSecurityData and
 * the entity through clsUserSecurityData.CopyProperties for writes, and through explicit
 * conversion for reads. Reads return null, not an empty collection, when nothing matches.
 */
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.User_Security
{
    /// <summary>
    /// With no access modifier this class is internal to its assembly.
    /// </summary>
    class clsUserSecurity
    {
        private clsOffice cls_Office;
        public clsUserSecurity(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// All new levels are added first and saved with a single SaveChanges, so an exception
        /// during copying saves none of them. A null USLData makes the foreach throw.
        /// </summary>
        public void AddUserSecurityLevels(IEnumerable<clsUserSecurityData> USLData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.UserSecurityLevels userLevel;
                foreach (var securityLevel in USLData)
                {
                    userLevel = new OfficeServer.UserSecurityLevels();
                    clsUserSecurityData.CopyProperties(securityLevel, userLevel, ef_Office, true);
                    ef_Office.UserSecurityLevels.Add(userLevel);
                }
                ef_Office.SaveChanges();
            }
        }

        public void AddUserSecurityLevel(clsUserSecurityData USLData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.UserSecurityLevels userLevel = new OfficeServer.UserSecurityLevels();
                // The copy's return value replaces the new entity, so it must be an
                // OfficeServer.UserSecurityLevels or the cast throws.
                userLevel = (OfficeServer.UserSecurityLevels)clsUserSecurityData.CopyProperties(USLData, userLevel, ef_Office, true);
                ef_Office.UserSecurityLevels.Add(userLevel);
                ef_Office.SaveChanges();
            }
        }

        public void UpdateUserSecurityLevel(clsUserSecurityData USData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // First throws InvalidOperationException when no level has this ID, whereas delete
                // and rename silently do nothing in that case.
                var userLevel = (from p in ef_Office.UserSecurityLevels where p.UserSecurityLevelID == USData.UserSecurityLevelID select p).First();
                clsUserSecurityData.CopyProperties(USData, userLevel, ef_Office, true);
                ef_Office.SaveChanges();
            }
        }

        public IEnumerable<clsUserSecurityData> GetUserSecurityLevels()
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // The Include calls load each level's setting data and their settings in the same
                // query, so the conversions below have them available.
                var q = (from o in ef_Office.UserSecurityLevels.Include("UserSecurityLevelSettingData").Include("UserSecurityLevelSettingData.UserSecurityLevelSettings") select o).ToList<OfficeServer.UserSecurityLevels>();
                if (q.Count() > 0)
                {
                    clsUserSecurityData[] arr = new clsUserSecurityData[q.Count()];
                    int i = 0;
                    foreach (var Data in q)
                    {
                        arr[i] = (clsUserSecurityData)Data;
                        i++;
                    }
                    return arr.AsEnumerable<clsUserSecurityData>();
                }
                return null;
            }
        }

        /// <summary>
        /// Returns null instead of an empty list when there are no levels.
        /// </summary>
        public List<string> GetUserSecurityLevelNames()
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                var s = (from o in ef_Office.UserSecurityLevels select o.UserSecurityLevelName).ToList<string>();
                if (s.Count > 0)
                {
                    return s;
                }
                return null;
            }
        }

        /// <summary>
        /// Names are matched exactly and more than one level may share a name, so a list is
        /// returned; null when none match.
        /// </summary>
        public List<clsUserSecurityData> GetUserSecurityLevel(string securitLevelName)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                var q = (from o in ef_Office.UserSecurityLevels where o.UserSecurityLevelName == securitLevelName select o).ToList<OfficeServer.UserSecurityLevels>();
                if (q.Count() > 0)
                {
                    List<clsUserSecurityData> s = new List<clsUserSecurityData>();
                    foreach (OfficeServer.UserSecurityLevels Data in q)
                    {
                        s.Add((clsUserSecurityData)Data);
                    }
                    return s;
                }
                return null;
            }
        }

        public void DeleteUserSecurityLevel(clsUserSecurityData SecurityData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                // Setting rows for the level are removed before the level row itself. Each removal
                // is saved on its own, so a failure partway through keeps the rows already
                // removed.
                var q = (from o in ef_Office.UserSecurityLevelSettingData where o.UserSecurityLevelID == SecurityData.UserSecurityLevelID select o).ToList<OfficeServer.UserSecurityLevelSettingData>();
                if (q != null && q.Any())
                {
                    foreach (var d in q)
                    {
                        ef_Office.UserSecurityLevelSettingData.Remove(d);
                        ef_Office.SaveChanges();
                    }
                }
                var s = (from o in ef_Office.UserSecurityLevels where o.UserSecurityLevelID == SecurityData.UserSecurityLevelID select o).FirstOrDefault<OfficeServer.UserSecurityLevels>();
                if (s != null)
                {
                    ef_Office.UserSecurityLevels.Remove(s);
                    ef_Office.SaveChanges();
                }
            }
        }
        /// <summary>
        /// Changes only the name; an unknown ID leaves the store untouched and raises no error.
        /// </summary>
        internal void RenameUserSecurityLevel(clsUserSecurityData SecurityData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                var s = (from o in ef_Office.UserSecurityLevels where o.UserSecurityLevelID == SecurityData.UserSecurityLevelID select o).FirstOrDefault<OfficeServer.UserSecurityLevels>();
                if (s != null)
                {
                    s.UserSecurityLevelName = SecurityData.UserSecurityLevelName;
                    ef_Office.SaveChanges();
                }
            }
        }
    }
}
