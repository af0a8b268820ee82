/*
 * Gives callers a public way to add, update, delete and list history element records, and each
 * call is passed unchanged to the internal clsHistoryElements worker. clsHistoryElementsData
 * carries values in both directions, and the worker matches its property names against the stored
 * entity.
 */
using System.Collections.Generic;
using ProvidedServer;
using Mibemex.DataAccess.Provided.HistoryElements;

namespace Mibemex.DataAccess.Provided.HistoryElements
{
    public class clsHistoryElementsData
    {
        public int HistoryElementID { get; set; }
        public int TypeID { get; set; }
        public string Element { get; set; }
        public string HelpText { get; set; }
    }

    public class HistoryElements
    {
        private clsProvided cls_Provided;
        private clsHistoryElements cls_HistoryElements;

        /// <summary>
        /// Each facade instance builds its own clsProvided and shares it only with its own worker.
        /// </summary>
        public HistoryElements()
        {
            cls_Provided = new clsProvided();
            cls_HistoryElements = new clsHistoryElements(cls_Provided);
        }

        public void AddHistoryElements(clsHistoryElementsData HEData)
        {
            cls_HistoryElements.AddHistoryElements(HEData);
        }

        public void UpdateHistoryElements(clsHistoryElementsData HEData)
        {
            cls_HistoryElements.UpdateHistoryElements(HEData);
        }

        public void DeleteHistoryElements(int _HistoryElementID)
        {
            cls_HistoryElements.DeleteHistoryElements(_HistoryElementID);
        }

        public IEnumerable<clsHistoryElementsData> GetHistoryElements()
        {
            return cls_HistoryElements.GetHistoryElements();
        }
    }
}
