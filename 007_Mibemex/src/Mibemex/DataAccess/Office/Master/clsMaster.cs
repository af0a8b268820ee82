/*
 * Finds which of a list of ids are deleted from a named table. It packs the ids into an XML
 * document and passes that, the table name and the key column names joined by "+", to the entity's
 * GetDeletedObject call. The clsOffice given to the constructor supplies that entity, which is
 * disposed once each query's results are copied out.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.Master
{
    internal class clsMaster
    {
        #region Private Memebers
        private clsOffice cls_Office;
        #endregion

        #region Constructor
        /// <summary>
        /// initializes class level variable for clsOffice class
        /// </summary>
        /// <param name="_Office"></param>
        public clsMaster(clsOffice _Office)
        {
            cls_Office = _Office;
        }
        #endregion

        #region Internal Methods
        /// <summary>Finds which of the given ids have been deleted from the given table</summary>
        /// <returns>list of deleted ids, or null when no ids are given</returns>
        internal List<string> GetDeletedManagementData(List<string> lstIDs, string OfficeID, string Table, List<string> Keys)
        {
            List<string> lst = new List<string>();
            // Null or empty input returns null rather than an empty list, so callers must test for
            // null.
            if(lstIDs == null || !lstIDs.Any())
            {
                return null;
            }
            System.Xml.Linq.XDocument X_DOC = System.Xml.Linq.XDocument.Parse("<table />");
            foreach (string key in lstIDs)
            {
                // With two or more key names, each keys element carries the id and OfficeID. With
                // one key name it carries only the id, and OfficeID is never sent.
                if(Keys.Count > 1)
                {
                    // Single quotes in the id are doubled before the id goes into the XML, so o'b
                    // becomes o''b.
                    X_DOC.Element("table").Add(DataConversion.ToXElement("keys", new string[] { "key", "key" }, new object[] { key.Replace("'", "''"), OfficeID }));
                }
                else
                {
                    X_DOC.Element("table").Add(DataConversion.ToXElement("keys", new string[] { "key" }, new object[] { key.Replace("'", "''") }));
                }
                
            }
            using (OfficeServer.efOffice entity = cls_Office.GetEntity(false))
            {
                // Key names are joined with "+", so ["A","B"] is sent as "A+B".
                foreach(string Id in entity.GetDeletedObject(Table, X_DOC.ToString(), string.Join("+", Keys)))
                {
                    lst.Add(Id);
                }
            }
            return lst;
        }
        #endregion

    }
}
