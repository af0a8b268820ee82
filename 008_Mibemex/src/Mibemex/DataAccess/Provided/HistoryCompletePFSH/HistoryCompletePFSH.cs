/*
 * Public entry point for HistoryCompletePFSH records: the constructor pairs a new clsProvided with
 * clsHistoryCompletePFSH, and each method forwards unchanged. Of the reads, only the parameterless
 * one, which returns every row as data objects, is exposed here.
 */
using System.Collections.Generic;

namespace Mibemex.DataAccess.Provided.HistoryCompletePFSH {
    public class HistoryCompletePFSH {
        private clsProvided cls_Provided;
        private clsHistoryCompletePFSH cls_HistoryCompletePFSH;

        public HistoryCompletePFSH() {
            cls_Provided = new clsProvided();
            cls_HistoryCompletePFSH = new clsHistoryCompletePFSH(cls_Provided);
        }

        #region "Actions"
        public void AddHistoryCompletePFSH(clsHistoryCompletePFSHData CPData) {
            cls_HistoryCompletePFSH.AddHistoryCompletePFSH(CPData);
        }

        public void UpdateHistoryCompletePFSH(clsHistoryCompletePFSHData CPData) {
            cls_HistoryCompletePFSH.UpdateHistoryCompletePFSH(CPData);
        }

        /// <summary>
        /// Throws when no record has this ServiceTypeID, since the inner lookup uses First().
        /// </summary>
        public void DeleteHistoryCompletePFSH(int _ServiceTypeID) {
            cls_HistoryCompletePFSH.DeleteHistoryCompletePFSH(_ServiceTypeID);
        }

        public IEnumerable< clsHistoryCompletePFSHData> GetHistoryCompletePFSH() {
            return cls_HistoryCompletePFSH.GetHistoryCompletePFSH();
        }
        #endregion "Actions"
    }
}
