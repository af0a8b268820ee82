/*
 * Public facade for history type records. It forwards add, update, delete and list calls unchanged
 * to the internal clsHistoryTypes. clsHistoryTypesData carries the values, and TypeID is the field
 * used to find a row for update or delete.
 */
using System.Collections.Generic;
using ProvidedServer;
using Mibemex.DataAccess.Provided.HistoryTypes;

namespace Mibemex.DataAccess.Provided.HistoryTypes
{
    public class clsHistoryTypesData
    {
        public int TypeID { get; set; }
        public string HistoryType { get; set; }
        /// <summary>
        /// Nullable, unlike the other fields, so callers may leave it unset.
        /// </summary>
        public int? HistoryScreenID { get; set; }
        public string HelpText { get; set; }
    }

    public class HistoryTypes
    {
        private clsProvided cls_Provided;
        private clsHistoryTypes cls_HistoryTypes;

        public HistoryTypes()
        {
            cls_Provided = new clsProvided();
            cls_HistoryTypes = new clsHistoryTypes(cls_Provided);
        }

        public void AddHistoryTypes(clsHistoryTypesData HTData)
        {
            cls_HistoryTypes.AddHistoryTypes(HTData);
        }

        public void UpdateHistoryTypes(clsHistoryTypesData HTData)
        {
            cls_HistoryTypes.UpdateHistoryTypes(HTData);
        }

        public void DeleteHistoryTypes(int _TypeID)
        {
            cls_HistoryTypes.DeleteHistoryTypes(_TypeID);
        }

        public IEnumerable<clsHistoryTypesData> GetHistoryTypes()
        {
            return cls_HistoryTypes.GetHistoryTypes();
        }
    }
}
