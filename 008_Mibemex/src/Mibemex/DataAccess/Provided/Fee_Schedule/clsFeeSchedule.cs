/*
 * Builds DataTables for an effective date formed from a year and a month. One lists the carriers
 * whose BeginDate to EndDate range covers that date. The other is one carrier's fee schedule: the
 * conversion factor and the carrier's three GPCI factors in force on that date are applied to each
 * RVU row in force on that date, giving one row per code with rounded facility and non-facility
 * fees plus the raw RVU values as strings. Each method opens its own efProvided context.
 */
using ProvidedServer;
using System;
using System.Data;
using System.Linq;

namespace Mibemex.DataAccess.Provided.Fee_Schedule {
    internal class clsFeeSchedule {
        private clsProvided cls_Provided;

        public clsFeeSchedule(clsProvided _Provided) {
            cls_Provided = _Provided;
        }

        public DataTable GetCarriers(int _Year, int month) {
            using (efProvided MTS = cls_Provided.GetEntity()) {
                // For month 3 and year 2015 the string is "3/1/2015"; DateTime.Parse reads it with
                // the current culture, so it means 1 March only where dates are month-first, as in
                // en-US.
                DateTime dt_Current = DateTime.Parse(month.ToString() + "/1/" + _Year.ToString());

                // The date filter runs in the database with both ends inclusive; ToArray then
                // materializes the carriers, so the ordering by State and FeeScheduleArea happens
                // in memory.
                var _Carriers = from o in MTS.Carriers
                                .Where(o => o.EndDate >= dt_Current && o.BeginDate <= dt_Current)
                                .ToArray()
                                orderby o.State, o.FeeScheduleArea
                                select o;

                DataTable dt = new DataTable();
                dt.Columns.Add(new DataColumn("CarrierID", typeof(string)));
                dt.Columns.Add(new DataColumn("Name", typeof(string)));
                dt.Columns.Add(new DataColumn("State", typeof(string)));
                dt.Columns.Add(new DataColumn("FeeScheduleArea", typeof(string)));
                dt.Columns.Add(new DataColumn("County", typeof(string)));

                foreach (Carriers c in _Carriers) {
                    DataRow dr = dt.NewRow();
                    dr["CarrierID"] = c.CarrierID;
                    // Name joins state and area, for example "CA - 18"; the area is null-guarded
                    // here and in the FeeScheduleArea column below.
                    dr["Name"] = c.State.Trim() + " - " + c.FeeScheduleArea?.Trim();
                    dr["State"] = c.State.Trim();
                    // The cast to object lets ?? fall back to DBNull.Value, so a null area is
                    // stored as a database null.
                    dr["FeeScheduleArea"] = (object)c.FeeScheduleArea?.Trim() ?? DBNull.Value;
                    // State and Counties are trimmed with no null check, unlike FeeScheduleArea.
                    dr["County"] = c.Counties.Trim();

                    dt.Rows.Add(dr);
                }

                return dt;
            }
        }


        public DataTable DownloadFeeSchedule(string _CarrierID, int _Year, int month) {

            DataTable dt = new DataTable();

            using (efProvided MTS = cls_Provided.GetEntity()) {
                DateTime dt_Current = DateTime.Parse(month.ToString() +"/1/" + _Year.ToString());

                // GPCI
                var _RVUConversion = from o in MTS.RVUConversion
                                     .Where(o => o.EndDate >= dt_Current && o.BeginDate <= dt_Current)
                                     select o.Conversion;

                // First throws if no conversion row covers the date; with no ordering, overlapping
                // rows leave the pick to the database.
                double CF = _RVUConversion.First();

                // The carrier's GPCI row in force on the date; First throws when there is none,
                // before any column is added.
                var _GPCI = (from o in MTS.GPCI
                             .Where(o => o.CarrierID == _CarrierID
                             && o.EndDate >= dt_Current && o.BeginDate <= dt_Current)
                             select o).First();

                // GPCI Calculations
                double _GPCIWork = DataConversion.ToDouble(_GPCI.Work_GPCI);
                double _GPCIPractice = DataConversion.ToDouble(_GPCI.PracticeGPCI);
                double _GPCIMedLambda = DataConversion.ToDouble(_GPCI.MalPracticeGPCI);

                // RVUs
                var _RVUs = from o in MTS.RVU
                            .Where(o => o.EndDate >= dt_Current && o.BeginDate <= dt_Current)
                            select o;

                dt.Columns.Add(new DataColumn("Code", typeof(string)));
                dt.Columns.Add(new DataColumn("FacilityFee", typeof(string)));
                dt.Columns.Add(new DataColumn("NonFacilityFee", typeof(string)));
                dt.Columns.Add(new DataColumn("WorkRVU", typeof(string)));
                dt.Columns.Add(new DataColumn("FacilityTotalRVU", typeof(string)));
                dt.Columns.Add(new DataColumn("FacilityPERVU", typeof(string)));
                dt.Columns.Add(new DataColumn("NonFacilityTotalRVU", typeof(string)));
                dt.Columns.Add(new DataColumn("NonFacilityPERVU", typeof(string)));
                dt.Columns.Add(new DataColumn("MalPracticeRVU", typeof(string)));
                dt.Columns.Add(new DataColumn("Modifier", typeof(string)));
                dt.Columns.Add(new DataColumn("FeeScheduleRowID", typeof(string)));

                // Only years from 2010 on fill rows; earlier years get the table with its columns
                // but no rows, though the lookups above still run and can still throw.
                if (_Year >= 2010) {
                    // The RVU query is enumerated here, inside the using block, so it runs while
                    // the context is open.
                    foreach (ProvidedServer.RVU code in _RVUs) {
                        DataRow dr = dt.NewRow();
                        dr["Code"] = code.Code;
                        // Fee = (Work × work GPCI + practice expense × practice GPCI + Malpractice
                        // × the third GPCI) × CF, rounded to 2 places with Math.Round's default
                        // to-even rule. For example, Work 1.0, practice expense 0.5 and
                        // Malpractice 0.1 with GPCIs 1.0, 1.2 and 0.8 give 1.0 + 0.6 + 0.08 =
                        // 1.68, and with CF 36 the fee is 60.48.
                        dr["FacilityFee"] = Math.Round(DataConversion.ToDouble(
                            ((code.Work * _GPCIWork) + (code.FacilityPracticeExpense * _GPCIPractice)) +
                            (code.Malpractice * _GPCIMedLambda)) * CF, 2);

                        // Same formula with NonFacilityPracticeExpense in place of the facility
                        // practice expense.
                        dr["NonFacilityFee"] = Math.Round(DataConversion.ToDouble(
                            ((code.Work * _GPCIWork) + (code.NonFacilityPracticeExpense * _GPCIPractice)) +
                            (code.Malpractice * _GPCIMedLambda)) * CF, 2);

                        dr["WorkRVU"] = code.Work.ToString();
                        dr["FacilityTotalRVU"] = code.FacilityTotal.ToString();
                        dr["FacilityPERVU"] = code.FacilityPracticeExpense.ToString();
                        dr["NonFacilityTotalRVU"] = code.NonFacilityTotal.ToString();
                        dr["NonFacilityPERVU"] = code.NonFacilityPracticeExpense.ToString();
                        dr["MalPracticeRVU"] = code.Malpractice.ToString();
                        // A null modifier becomes an empty string.
                        dr["Modifier"] = code.Mod == null ? "" : code.Mod;
                        // A fresh GUID for each row, so row IDs differ on every call, even for the
                        // same carrier and date.
                        dr["FeeScheduleRowID"] = Guid.NewGuid().ToString("N");
                        dt.Rows.Add(dr);
                    }
                }
                
            };

            return dt;
        }
    }
}
