using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Master
{
    /// <summary>
    /// Holds the identifiers that tie a master record to a customer, office and location.
    /// </summary>
    public class clsMasterData
    {
        public string MasterID { get; set; }
        public string CustomerID { get; set; }
        public string OfficeID { get; set; }
        public string LocationID { get; set; }
    }
    /// <summary>
    /// Public entry point that hides clsMaster and shares one clsOffice instance with it.
    /// </summary>
    public class Master
    {
        #region Private Memebers
        private clsOffice cls_Office;
        private clsMaster cls_Master;
        #endregion
        #region Constructor
        /// <summary>
        /// Initializes class for subclasses
        /// </summary>
        public Master()
        {
            cls_Office = new clsOffice();
            // clsMaster reuses this clsOffice to open its database entity.
            cls_Master = new clsMaster(cls_Office);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Returns the Ids that have been deleted
        /// </summary>
        /// <param name="lstIDs"></param>
        /// <param name="OfficeID"></param>
        /// <param name="Table"></param>
        /// <param name="Keys"></param>
        /// <returns>list of deleted ids</returns>
        public List<string> GetDeletedManagementData(List<string> lstIDs, string OfficeID, string Table, List<string> Keys)
        {
            // Passes the null result through unchanged when lstIDs is null or empty.
            return cls_Master.GetDeletedManagementData(lstIDs, OfficeID, Table, Keys);
        }
        #endregion
    }
}
