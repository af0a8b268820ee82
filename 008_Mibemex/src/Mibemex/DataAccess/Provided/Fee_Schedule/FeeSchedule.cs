/*
 * Public entry point for fee schedules: it creates the clsProvided and clsFeeSchedule pair and
 * forwards both calls, each of which returns a DataTable.
 */
using System.Data;


namespace Mibemex.DataAccess.Provided.Fee_Schedule {
    public class FeeSchedule {
        private clsProvided cls_Provided;
        private clsFeeSchedule cls_FeeSchedule;

        public FeeSchedule() {
            cls_Provided = new clsProvided();
            cls_FeeSchedule = new clsFeeSchedule(cls_Provided);
        }

        /// <summary>
        /// month defaults to 1, so a year alone selects 1 January of that year.
        /// </summary>
        public DataTable DownloadFeeSchedule(string _CarrierID, int _Year, int month = 1) {
            return cls_FeeSchedule.DownloadFeeSchedule(_CarrierID, _Year, month);
        }

        public DataTable GetCarriers(int _Year, int month = 1) {
            return cls_FeeSchedule.GetCarriers(_Year, month);
        }
    }
}
