/*
 * Exposes point-preference operations (saving, updating, batch upserting across offices, fetching
 * one office's preferences, listing applied points over a date range, and checking which offices
 * already have points). Each call is forwarded unchanged to a clsPointPreferences instance, which
 * is built in the constructor over its own clsOffice. The wrapper keeps no other state and imposes
 * no call order.
 */
using System;
using System.Data;
using System.Threading;
using System.Collections.Generic;
using Mibemex.DataAccess.Office.Office;

namespace Mibemex.DataAccess.Office.PointPreferences
{
    public class PointPreferences
    {
        private clsOffice cls_Office;
        private clsPointPreferences cls_PointPreferences;

        public PointPreferences()
        {
            this.cls_Office = new clsOffice();
            // The clsOffice has to exist first because it is handed to the clsPointPreferences
            // constructor, so each PointPreferences object gets its own pair.
            this.cls_PointPreferences = new clsPointPreferences(this.cls_Office);
        }

        public void SavePointPreferences(clsPointPreferencesData PPData)
        {
            this.cls_PointPreferences.SavePointPreferences(PPData);
        }

        public void UpdatePointPreferences(clsPointPreferencesData PPData)
        {
            this.cls_PointPreferences.UpdatePointPreferences(PPData);
        }

        public void DoBatchUpsert(HashSet<string> ExistingOffices, IEnumerable<string> TargetOffices, clsPointPreferencesData SourceData)
        {
            this.cls_PointPreferences.DoBatchUpsert(ExistingOffices, TargetOffices, SourceData);
        }

        public clsPointPreferencesData GetPointPreferences(string _OfficeID)
        {
            return (this.cls_PointPreferences.GetPointPreferences(_OfficeID));
        }

        /// <summary>
        /// The caller's CancellationTokenSource is passed through as is, so cancellation is
        /// controlled by whoever created it.
        /// </summary>
        public DataTable GetAppliedPoints(DateTime _BeginDate, DateTime _EndDate, clsOfficesData OfficeId, CancellationTokenSource cancellationTokenSource)
        {
            return (this.cls_PointPreferences.GetAppliedPoints(_BeginDate, _EndDate, OfficeId, cancellationTokenSource));
        }

        public IEnumerable<string> CheckExistingPoints(IEnumerable<string> OfficeIDs)
        {
            return (this.cls_PointPreferences.CheckExistingPoints(OfficeIDs));
        }
    }
}
