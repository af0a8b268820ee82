/*
 * Holds one HistoryCompletePFSH row: its ServiceTypeID key, its Established flag, and its
 * BeginDate to EndDate range.
 */
using System;

namespace Mibemex.DataAccess.Provided.HistoryCompletePFSH {
    public class clsHistoryCompletePFSHData {
        public int ServiceTypeID { get; set; }
        public bool Established { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
