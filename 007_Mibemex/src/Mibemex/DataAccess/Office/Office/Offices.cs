/*
 * Wraps a single clsOffices, built over its own clsOffice, and forwards office create, save,
 * update, delete and lookup calls to it unchanged. On top of that it produces audit-trail records.
 * GetOfficeLogs turns a new or edited office into AuditTrailData rows: one row per field
 * difference reported by GetChanges for an edit, or a single row for a new office. SaveOfficeLogs
 * then writes those rows inside a TransactionScope. A caller is expected to run GetOfficeLogs
 * first and pass both its list and its hasUser flag on to SaveOfficeLogs.
 */
using System.Collections.Generic;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using System.Xml.Linq;
using System.Transactions;
using System.Data.SqlClient;
using System.Data;

namespace Mibemex.DataAccess.Office.Office
{
    public class Offices
    {
        /// <summary>
        /// Handed to cls_Offices in the constructor, so both fields refer to the same clsOffice
        /// instance for the life of this object.
        /// </summary>
        private clsOffice cls_Office;
        private clsOffices cls_Offices;

        /// <summary>
        /// Creates the clsOffice first because clsOffices takes it as its constructor argument.
        /// </summary>
        public Offices()
        {
            cls_Office = new clsOffice();
            cls_Offices = new clsOffices(cls_Office);
        }

        public void AddOffice(clsOfficesData OData)
        {

            cls_Offices.AddOffice(OData);
        }

        public void SaveOffice(clsOfficesData OData)
        {
            cls_Offices.SaveOffice(OData);
        }

        public void UpdateOffice(clsOfficesData OData)
        {
            cls_Offices.UpdateOffice(OData);
        }

        /// <summary>
        /// The result comes straight from clsOffices for the given office ID.
        /// </summary>
        public bool CheckUsersLoggedIntoOffice(string officeid)
        {
            return cls_Offices.CheckUsersLoggedIntoOffice(officeid);
        }

        public void DeleteOffice(string _OfficeID)
        {
            cls_Offices.DeleteOffice(_OfficeID);
        }

        public IEnumerable<clsOfficesData> GetOffices()
        {
            return cls_Offices.GetOffices();
        }

        public IEnumerable<string> GetOfficeIDs()
        {
            return cls_Offices.GetOfficeIDs();
        }

        /// <summary>
        /// ReturnNullForDefault is passed through as given; its meaning lives in
        /// clsOffices.GetOffice.
        /// </summary>
        public clsOfficesData GetOffice(string _OfficeID, bool ReturnNullForDefault = false)
        {
            return cls_Offices.GetOffice(_OfficeID, ReturnNullForDefault);
        }

        public clsOfficesData GetOfficeByName(string _OfficeName)
        {
            return cls_Offices.GetOfficeByName(_OfficeName);
        }

        public List<clsOfficesData> FindByNames(IEnumerable<string> NameList)
        {
            return cls_Offices.FindByNames(NameList);
        }

        /// <summary>
        /// Builds audit rows for one office, choosing a designation of 4 for a new office and 3 for
        /// an edit, with the values 2 and 16 passed unchanged to every row. Each row also carries
        /// the office XML, and the user XML when LogUser is given. When isNewOffice is false,
        /// oldOfficeData must be non-null because GetChanges reads its properties. hasUser reports
        /// whether user XML was attached, so SaveOfficeLogs can be told the same thing.
        /// </summary>
        public List<AuditTrailData> GetOfficeLogs(bool isNewOffice, 
                                                  clsOfficesData cls_OfficeData, 
                                                  out bool hasUser,
                                                  clsOfficesData oldOfficeData=null,
                                                  string element = nameof(Office),
                                                  iLoginUser LogUser = null)
        {
            // getAffectedIDs fills this document through its ref parameter, and the result becomes
            // the OfficeXML of every row.
            XDocument retDes = XDocument.Parse("<table></table>");
            XDocument xDocId = XDocument.Parse("<PrimaryIds><table /></PrimaryIds>");

            // The row's UID and OfficeID elements both carry cls_OfficeData.OfficeID, and the name
            // is stored as displayedName.
            XElement newRow = new XElement("row");
            newRow.Add(new XElement("UID", cls_OfficeData.OfficeID));
            newRow.Add(new XElement("OfficeID", cls_OfficeData.OfficeID));
            newRow.Add(new XElement("displayedName", cls_OfficeData.Name));
            newRow.Add(new XElement("RevisionDate", cls_OfficeData.RevisionDate));

            xDocId.Element("PrimaryIds").Element("table").Add(newRow);
            
            XDocument XDoc_Office = XDocument.Parse("<table />");
            AuditTrail auditTrail = new AuditTrail();
            // The "<table />" document parsed just above is replaced here by retDes, so only the
            // output of getAffectedIDs reaches the rows.
            auditTrail.getAffectedIDs(cls_OfficeData, 16, ref retDes);
            XDoc_Office = retDes;
            int ColDesignation;
            List<string> changes = null;
            if (isNewOffice)
            {
                ColDesignation = 4;
            }
            else
            {
                ColDesignation = 3;
                // For an edit, changes is a list that may be empty. If no compared field differs,
                // the loop below runs zero times and the method returns an empty list rather than
                // falling back to the single-row branch.
                changes = GetChanges(oldOfficeData, cls_OfficeData);
            }
            XDocument XDoc_User = null;
            // User XML is built only once and shared by every row, so all rows of one call
            // reference the same XDocument.
            if(LogUser != null)
            {
                XDoc_User = AuditTrail.MakeUserXML(LogUser);
            }
            var logRows = new List<AuditTrailData>();
            if (changes != null)
            {
                foreach (var change in changes)
                {
                    var logRow = AuditTrail.CreateAuditTrailRow(change, ColDesignation,  2,  16, xDocId);
                    logRow.OfficeXML = XDoc_Office;
                    if(XDoc_User != null)
                    {
                        logRow.UserXML = XDoc_User;
                    }
                    logRows.Add(logRow);
                }
            }
            else
            {
                // A new office gets one row whose text is nameof(Office), which is the string
                // "Office".
                AuditTrailData logRow = AuditTrail.CreateAuditTrailRow(nameof(Office), ColDesignation, 2, 16, xDocId);
                logRow.OfficeXML = XDoc_Office;
                if (XDoc_User != null)
                {
                    logRow.UserXML = XDoc_User;
                }
                logRows.Add(logRow);
            }

            // Derived from whether LogUser was supplied, not from the rows themselves.
            hasUser = XDoc_User!= null;
            return logRows;
        }
        /// <summary>
        /// Writes the rows inside a required TransactionScope whose options are read from
        /// MibemexVariables under "TransactionOptions". On success, the list is cleared and the
        /// scope is completed. On failure, the scope is disposed without Complete, which rolls the
        /// transaction back, and logData is left intact.
        /// </summary>
        public void SaveOfficeLogs(List<AuditTrailData> logData, bool hasUser)
        {
            AuditTrail auditTrail = new AuditTrail();
            using (TransactionScope scope = new TransactionScope(
                        TransactionScopeOption.Required,
                        MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
            {

                if (auditTrail.SaveUserAuditTrail(logData, hasUser))
                {
                    logData.Clear();
                    scope.Complete();
                    return;
                }
                // Drains the audit trail's exception stack, logging the most recently pushed
                // exception first, until nothing is left.
                while (auditTrail.Exceptions.Count > 0)
                    frmError.logException(auditTrail.Exceptions.Pop());
            }
        }
        
        /// <summary>
        /// Compares eight fields and returns one line per difference, in the form "Label - old
        /// --&gt; new". For example, Name changing from "Main" to "North" yields "Office Name -
        /// Main --&gt; North". Visible, Revision, RevisionDate and PointPreferences are not
        /// compared, so a change to them alone gives an empty list. Both arguments must be
        /// non-null.
        /// </summary>
        public List<string> GetChanges(clsOfficesData oldOffice, clsOfficesData newOffice)
        {
            List<string> changes = new List<string>();

            if (oldOffice.Name != newOffice.Name)
            {
                changes.Add("Office Name - " + oldOffice.Name + " --> " + newOffice.Name);
            }
            if (oldOffice.Address != newOffice.Address)
            {
                changes.Add("Address - " + oldOffice.Address + " --> " + newOffice.Address);
            }
            if (oldOffice.City != newOffice.City)
            {
                changes.Add("City - " + oldOffice.City + " --> " + newOffice.City);
            }
            if (oldOffice.State != newOffice.State)
            {
                changes.Add("State - " + oldOffice.State + " --> " + newOffice.State);
            }
            if (oldOffice.Zip != newOffice.Zip)
            {
                changes.Add("Zip Code - " + oldOffice.Zip + " --> " + newOffice.Zip);
            }
            if (oldOffice.Phone != newOffice.Phone)
            {
                changes.Add("Phone Number - " + oldOffice.Phone + " --> " + newOffice.Phone);
            }
            if (oldOffice.Fax != newOffice.Fax)
            {
                changes.Add("Fax Number - " + oldOffice.Fax + " --> " + newOffice.Fax);
            }
            // The boolean is written as "Facility" or "Non-Facility" rather than True/False, for
            // example "RVU Facility - Non-Facility --> Facility".
            if(oldOffice.RVUFacility != newOffice.RVUFacility)
            {
                changes.Add("RVU Facility - " + (oldOffice.RVUFacility ? "Facility" : "Non-Facility") + " --> " + (newOffice.RVUFacility ? "Facility" : "Non-Facility"));
            }
            return changes;
        }

    }
}
