/*
 * Does the database work for billed frequencies. Every method takes a context from the shared
 * clsOffice's GetEntity inside a using block and works on its BilledFrequency set. Write methods
 * call SaveChanges once before that context is disposed. Data moves into entities through
 * clsBilledFrequencyData.CopyProperties and back out through explicit casts to
 * clsBilledFrequencyData.
 */
using OfficeServer;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.BilledFrequency
{
    internal class clsBilledFrequency
    {
        clsOffice cls_Office;

        public clsBilledFrequency(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        public string AddBilledFrequency(clsBilledFrequencyData BFData)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                var trgBF = new OfficeServer.BilledFrequency();
                clsBilledFrequencyData.CopyProperties(BFData, trgBF, ef_Office);
                ef_Office.BilledFrequency.Add(trgBF);
                ef_Office.SaveChanges();
            }

            // Returns the ID held by the caller's data object, not a value read back after the
            // save.
            return BFData.BilledFrequencyID;
        }

        public void AddBilledFrequencies(IEnumerable<clsBilledFrequencyData> BFData)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                foreach (var cData in BFData)
                {
                    var trgBF = new OfficeServer.BilledFrequency();
                    clsBilledFrequencyData.CopyProperties(cData, trgBF, ef_Office, true);
                    ef_Office.BilledFrequency.Add(trgBF);
                }

                // Every entity in the batch is added to the one context first and written by a
                // single SaveChanges call; an empty input still reaches SaveChanges with nothing
                // to write.
                ef_Office.SaveChanges();
            }
        }

        public void UpdateBilledFrequency(clsBilledFrequencyData BFData)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // First throws InvalidOperationException when no row has this ID, so updating a
                // missing record fails instead of inserting one.
                OfficeServer.BilledFrequency bfUpdate = ef_Office.BilledFrequency.Where(p => p.BilledFrequencyID == BFData.BilledFrequencyID).First();
                clsBilledFrequencyData.CopyProperties(BFData, bfUpdate, ef_Office, true);
                
                ef_Office.SaveChanges();
            }
        }

        public void DeleteBilledFrequency(string _BilledFrequencyID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                // As in the update, an unknown ID makes First throw before Remove is reached.
                OfficeServer.BilledFrequency bfDelete = ef_Office.BilledFrequency.Where(p => p.BilledFrequencyID == _BilledFrequencyID).First();
                ef_Office.BilledFrequency.Remove(bfDelete);
                ef_Office.SaveChanges();
            }
        }

        public clsBilledFrequencyData GetBilledFrequency(string _BilledFrequencyID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                var qBF = ef_Office.BilledFrequency.Where(p => p.BilledFrequencyID == _BilledFrequencyID);
                // Any and First each run a query; an unknown ID yields null here rather than an
                // exception.
                if (qBF.Any())
                {
                    return (clsBilledFrequencyData)qBF.First();
                }
                return null;
            }
        }

        public IEnumerable<clsBilledFrequencyData> GetBilledFreqencies(string _OfficeID)
        {
            using (var ef_Office = cls_Office.GetEntity())
            {
                var qBF = ef_Office.BilledFrequency.Where(p => p.OfficeID == _OfficeID);
                int iCnt = 0;
                if (qBF.Any())
                {
                    // Count issues its own query to size the array, and the foreach runs the query
                    // again to fill it, with iCnt walking the slots from 0.
                    var trg_BF = new clsBilledFrequencyData[qBF.Count()];
                    foreach (var bf in qBF)
                    {
                        trg_BF[iCnt] = (clsBilledFrequencyData)bf;
                        iCnt++;
                    }

                    return trg_BF.AsEnumerable();
                }

                return null;
            }
        }
    }
}
