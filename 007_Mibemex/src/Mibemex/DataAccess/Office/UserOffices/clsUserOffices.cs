/*
 * Reads and writes links between users and offices, one row per UserID and OfficeID pair, through
 * the Entity Framework context that clsOffice hands out. Each method opens its own context with
 * GetEntity, works on the UserOffices set and disposes the context before returning, so no tracked
 * entity outlives a call. Writes fill entity rows through clsUserOfficesData.CopyProperties, and
 * reads turn rows into clsUserOfficesData by explicit cast. Adding, updating and saving differ
 * only in whether an existing pair is looked up first and what happens when none is found.
 */
using Mibemex.DataAccess.Office;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Mibemex.DataAccess.Office.UserOffices
{
    class clsUserOffices
    {
        private clsOffice cls_Office;
        /// <summary>
        /// Lets callers share one clsOffice, and so one source of contexts, with other data-access
        /// classes.
        /// </summary>
        public clsUserOffices(clsOffice _Office)
        {
            cls_Office = _Office;
        }
        /// <summary>
        /// Builds its own clsOffice when none is passed in.
        /// </summary>
        public clsUserOffices()
        {
            cls_Office = new clsOffice();
        }
        public void AddUserOffices(clsUserOfficesData UOData)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                var DbItem = new OfficeServer.UserOffices();
                clsUserOfficesData.CopyProperties(UOData, DbItem, ef_Office);
                ef_Office.UserOffices.Add(DbItem);
                ef_Office.SaveChanges();
            }
        }
        public void UpdateUserOffices(clsUserOfficesData UOData)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // The pair OfficeID and UserID picks the row; if none matches, the call returns
                // without saving or reporting anything.
                var UOEdit = ef_Office.UserOffices.Where(o => o.OfficeID == UOData.OfficeID && o.UserID == UOData.UserID).FirstOrDefault();
                if (UOEdit != null)
                {
                    clsUserOfficesData.CopyProperties(UOData, UOEdit, ef_Office);
                    ef_Office.SaveChanges();
                }
            }
        }
        public void DeleteUserOffices(string _UserID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // Removes every link of the user, whatever the office; the counter lets
                // SaveChanges run only when at least one row was marked for removal.
                var DeleteList = ef_Office.UserOffices.Where(o => o.UserID == _UserID).ToList();
                if (DeleteList == null)
                    return;
                int cnt = 0;
                foreach (var UO in DeleteList)
                {
                    cnt++;
                    ef_Office.UserOffices.Remove(UO);
                }
                if (cnt > 0)
                    ef_Office.SaveChanges();
            }
        }
        /// <summary>
        /// Keyed by UserID followed by OfficeID, one entry per link, so a user linked to more than
        /// one office is listed once per office. With no rows the result is null, not an empty
        /// dictionary.
        /// </summary>
        public Dictionary<string,clsUserOfficesData> GetUserOffices()
        {
            Dictionary<string,clsUserOfficesData> dict = new Dictionary<string,clsUserOfficesData>();
            using (var ef_Office = cls_Office.GetEntity())
            {
                var lstUO = ef_Office.UserOffices.Select(p => p).ToList();

                if (lstUO.Count > 0)
                {
                    foreach(var UO in lstUO)
                        dict.Add(UO.UserID + UO.OfficeID, (clsUserOfficesData)UO);
                    return dict;
                }
                else
                    return null;
            }
        }
        /// <summary>
        /// Returns the user's links as data objects, or null rather than the empty list it built
        /// when the user has none.
        /// </summary>
        public List<clsUserOfficesData> GetUserOffices(string _UserID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                var lstUO = ef_Office.UserOffices.Where(p => p.UserID == _UserID).ToList();
                var lstOUData = new List<clsUserOfficesData>();
                if (lstUO.Count > 0)
                {
                    foreach (var UO in lstUO)
                        lstOUData.Add((clsUserOfficesData)UO);
                    return lstOUData;
                }
                else
                    return null;
            }
        }
        internal void SaveUserOffices(clsUserOfficesData OData)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // Looks up by OfficeID and UserID. A matching row is overwritten; otherwise a new
                // row is added.
                var DbItem = ef_Office.UserOffices.Where(o => o.OfficeID == OData.OfficeID && o.UserID == OData.UserID).FirstOrDefault();
                if (DbItem == null)
                {
                    DbItem = new OfficeServer.UserOffices();
                    clsUserOfficesData.CopyProperties(OData, DbItem, ef_Office);
                    ef_Office.UserOffices.Add(DbItem);
                }
                else
                    clsUserOfficesData.CopyProperties(OData, DbItem, ef_Office);
                // One SaveChanges covers both the insert branch and the overwrite branch.
                ef_Office.SaveChanges();
            }
        }
    }
}
