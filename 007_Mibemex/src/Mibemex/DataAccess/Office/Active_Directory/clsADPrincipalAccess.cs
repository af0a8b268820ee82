/*
 * Reads and writes directory principals and their office assignments through an entity context
 * from clsOffice.GetEntity(false), opening a new context for each call and disposing it at the
 * end. Saving a principal reconciles its office links with the given list, while the bulk add
 * methods insert only rows the database lacks. RemoveDeletedOffice works only on in-memory objects
 * and does not touch the database.
 */
using Mibemex.DataAccess.Office.Office;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using dsEF = OfficeServer;
using System.Data.Entity;
using Mibemex.DataAccess.Office.User;
using System.Data;

namespace Mibemex.DataAccess.Office.Active_Directory
{
    public class clsADPrincipalAccess
    {
        private clsOffice cls_Office;
        public clsADPrincipalAccess()
        {
            cls_Office = new clsOffice();
        }

        /// <summary>
        /// Offices are loaded eagerly and lazy loading is turned off, so the conversion's read of
        /// principal.Offices uses the collection already fetched. Results are ordered by display
        /// name.
        /// </summary>
        public List<ADPrincipalData> GetADPrincipals()
        {
            var principals = new List<ADPrincipalData>();
            using (var db = cls_Office.GetEntity(false))
            {
                db.Configuration.LazyLoadingEnabled = false;
                var dbSet = db.ADPrincipals.Include(nameof(dsEF.ADPrincipals.Offices));
                foreach (var principal in dbSet.OrderBy(o => o.DisplayName).ToList())
                {
                    var user = (ADPrincipalData)principal;
                    if (user != null) principals.Add(user);
                }
            }
            return principals;
        }
        /// <summary>
        /// Inserts or updates by ObjectSID. An update changes the security level and display name
        /// but not IsGroup, then compares office links: stored {A, B} with requested {B, C} removes
        /// A and adds C. Removals are collected first because removing while enumerating
        /// existing.Offices would change the collection being iterated.
        /// </summary>
        public void SaveADPrincipal(ADPrincipalData data)
        {
            using (var db = cls_Office.GetEntity(false))
            {
                db.Configuration.LazyLoadingEnabled = false;
                var dbSet = db.ADPrincipals.Include(nameof(dsEF.ADPrincipals.Offices));
                var existing = dbSet.Where(o => o.ObjectSID == data.ObjectSID).FirstOrDefault();
                if (existing == null)
                {
                    existing = new dsEF.ADPrincipals
                    {
                        ObjectSID = data.ObjectSID,
                        DisplayName = data.DisplayName,
                        IsGroup = data.IsGroup,
                        UserSecurityLevelID = data.UserSecurityLevelID
                    };
                    foreach (var officeID in data.OfficeIDs)
                        existing.Offices.Add(new dsEF.ADOffices
                        {
                            ObjectSID = data.ObjectSID,
                            OfficeID = officeID
                        });
                    db.ADPrincipals.Add(existing);
                }
                else
                {
                    existing.UserSecurityLevelID = data.UserSecurityLevelID;
                    existing.DisplayName = data.DisplayName;

                    var inDBOffices = existing.Offices.Select(o => o.OfficeID).ToList();
                    var removeOffices = new List<dsEF.ADOffices>();
                    foreach (var office in existing.Offices)
                    {
                        if (!data.OfficeIDs.Contains(office.OfficeID))
                            removeOffices.Add(office);
                    }
                    foreach (var officeID in data.OfficeIDs)
                    {
                        if (!inDBOffices.Contains(officeID))
                        {
                            existing.Offices.Add(new dsEF.ADOffices
                            {
                                ObjectSID = data.ObjectSID,
                                OfficeID = officeID
                            });
                        }
                    }
                    foreach (var office in removeOffices)
                        existing.Offices.Remove(office);
                }
                db.SaveChanges();
            }
        }
        public void DeletePrincipal(ADPrincipalData data) { DeletePrincipal(data.ObjectSID); }
        /// <summary>
        /// Does nothing when no principal has this SID.
        /// </summary>
        public void DeletePrincipal(byte[] ObjectSID)
        {
            using (var db = cls_Office.GetEntity(false))
            {
                var principal = db.ADPrincipals.Where(o => o.ObjectSID == ObjectSID).FirstOrDefault();
                if (principal != null)
                {
                    db.ADPrincipals.Remove(principal);
                    db.SaveChanges();
                }
            }
        }

        /// <summary>
        /// Each existence check queries the database, so it does not see principals added earlier
        /// in the same loop. The principals' OfficeIDs are not saved here, users whose conversion
        /// to ADUserData yields null are skipped, and all inserts are committed by one SaveChanges.
        /// </summary>
        public void AddPrincipals(IEnumerable<ADPrincipalData> principals, IEnumerable<ADUser> users)
        {
            using (var db = cls_Office.GetEntity(false))
            {
                foreach (var principal in principals)
                {
                    if (!db.ADPrincipals.Any(o => o.ObjectSID == principal.ObjectSID))
                    {
                        db.ADPrincipals.Add(new dsEF.ADPrincipals
                        {
                            ObjectSID = principal.ObjectSID,
                            DisplayName = principal.DisplayName,
                            IsGroup = principal.IsGroup,
                            UserSecurityLevelID = principal.UserSecurityLevelID
                        });
                    }
                }
                foreach (var user in users)
                {
                    if (!db.ADUserData.Any(o => o.UserSID == user.UserSID))
                    {
                        var dbUser = (dsEF.ADUserData)user;
                        if (dbUser != null) db.ADUserData.Add(dbUser);
                    }
                }
                db.SaveChanges();
            }
        }

        /// <summary>
        /// Adds a link for each SID not already linked to the office and commits them together in
        /// one save.
        /// </summary>
        public void AddUserOffices(string OfficeID, List<byte[]> ObjectSIDs)
        {
            using (var db = cls_Office.GetEntity(false))
            {
                foreach (var ID in ObjectSIDs)
                {
                    if (!db.ADOffices.Any(o => o.ObjectSID == ID && o.OfficeID == OfficeID))
                    {
                        db.ADOffices.Add(new dsEF.ADOffices
                        {
                            OfficeID = OfficeID,
                            ObjectSID = ID
                        });
                    }
                }
                db.SaveChanges();
            }
        }

        /// <summary>
        /// True when any stored principal references the security level.
        /// </summary>
        public bool IsSecurityLevelInUse(string UserSecurityLevelID)
        {
            using (var db = cls_Office.GetEntity(false))
            {
                return db.ADPrincipals.Any(o => o.UserSecurityLevelID == UserSecurityLevelID);
            }
        }

        /// <summary>
        /// Changes only the in-memory lists, removing one occurrence of the office ID from each
        /// principal that has it.
        /// </summary>
        public static void RemoveDeletedOffice(IEnumerable<ADPrincipalData> principals, clsOfficesData office)
        {
            foreach (var principal in principals)
                if (principal.OfficeIDs.Contains(office.OfficeID)) principal.OfficeIDs.Remove(office.OfficeID);
        }
    }
}
