/*
 * Public entry point for billed-frequency records. Each method passes its arguments straight to
 * one internal clsBilledFrequency and returns that worker's result unchanged. The constructor
 * builds a single clsOffice and hands it to the worker, so every call made on one instance goes
 * through that same clsOffice.
 */
using System.Collections.Generic;
using Mibemex.DataAccess.Office;

namespace Mibemex.DataAccess.Office.BilledFrequency
{
    public class BilledFrequency
    {
        #region Private Variables

        clsOffice cls_Office;
        clsBilledFrequency cls_BilledFrequency;

        #endregion
        #region Constructor

        public BilledFrequency()
        {
            cls_Office = new clsOffice();
            cls_BilledFrequency = new clsBilledFrequency(cls_Office);
        }

        #endregion

        public string AddBilledFrequency(clsBilledFrequencyData BFData)
        {
            return cls_BilledFrequency.AddBilledFrequency(BFData);
        }

        public void AddBilledFrequencies(IEnumerable<clsBilledFrequencyData> BFData)
        {
            cls_BilledFrequency.AddBilledFrequencies(BFData);
        }

        public void UpdateBilledFrequency(clsBilledFrequencyData BFData)
        {
            cls_BilledFrequency.UpdateBilledFrequency(BFData);
        }

        public void DeleteBilledFrequency(string _BilledFrequencyID)
        {
            cls_BilledFrequency.DeleteBilledFrequency(_BilledFrequencyID);
        }

        /// <summary>
        /// Yields null when no record has this ID; the worker checks with Any before reading.
        /// </summary>
        public clsBilledFrequencyData GetBilledFrequency(string _BilledFrequencyID)
        {
            return cls_BilledFrequency.GetBilledFrequency(_BilledFrequencyID);
        }

        /// <summary>
        /// Yields null, not an empty sequence, when the office has no records, so callers must test
        /// for null before enumerating.
        /// </summary>
        public IEnumerable<clsBilledFrequencyData> GetBilledFreqencies(string _OfficeID)
        {
            return cls_BilledFrequency.GetBilledFreqencies(_OfficeID);
        }
    }
}
