/*
 * Holds a saved/new integer pair and a class that turns a visit's identifiers into a one-row XML
 * table. HandleVisitOpening reads the visit ID, secondary ID and revision, parses them into an
 * XDocument and then returns true.
 */
using System.Collections.Generic;
using System.Xml.Linq;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Provided;
using Mibemex.DataAccess.Office.VisitMaster;

namespace Mibemex.Business.Audit_Trail
{
    public struct clsChanges
    {
        public int SavedValue;
        public int NewValue;

        /// <summary>
        /// Building through this constructor sets NewValue to -1, while a default-constructed
        /// struct leaves both fields at 0.
        /// </summary>
        public clsChanges(int _SavedValue)
        {
            this.SavedValue = _SavedValue;
            this.NewValue = -1;
        }
    }

    /// <summary>
    /// This is a class that can present xml audit trail for provide queries
    /// </summary>
    public class clsAuditTrailXML
    {
        public bool idLoading;
        private List<AuditTrailData> lstAuditTrail;
        public bool isLoading;

        #region Constructors All private

        /// <summary>
        /// The only constructor is private, so instances can be created only from inside this
        /// class.
        /// </summary>
        private clsAuditTrailXML()
        {
            this.lstAuditTrail = new List<AuditTrailData>();
        }

        #endregion

        public bool HandleVisitOpening(clsVisitMasterData Visit)
        {
            #region read the visit identifiers

            string vid = Visit.VisitID;
            int SHID = Visit.VisitSecondaryID;
            int revision = Visit.Revision;



            #endregion

            #region create the detail section xdocument

            string strAuditTrailData = "<table>";
            // The visit ID is concatenated without escaping, so an ID containing < or & produces
            // invalid XML and XDocument.Parse throws before true is returned.
            strAuditTrailData += "<row><visitID>" + vid + "</visitID>" +
                                 "<SecondaryID>" + SHID.ToString() + "</SecondaryID>" +                                 
                                 "<revision>" + revision.ToString() + "</revision></row>";

            strAuditTrailData = strAuditTrailData + "</table>";
            XDocument doc = XDocument.Parse(strAuditTrailData);
            #endregion


            return true;
        }

    }
}
