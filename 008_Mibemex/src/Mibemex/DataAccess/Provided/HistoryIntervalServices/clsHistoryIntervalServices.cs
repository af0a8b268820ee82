/*
 * Maps history interval service data objects to and from the stored entity set, opening a fresh
 * context from clsProvided for every call. Add and update copy values between properties of the
 * same name by reflection, and any copy that throws is skipped silently. Update and delete locate
 * a single row by ServiceTypeID with First. The list read runs a deferred query and converts each
 * row with CopyProperties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using ProvidedServer;
using Mibemex.DataAccess.Provided;
using Mibemex.DataAccess.Provided.HistoryIntervalServices;

namespace Mibemex.DataAccess.Provided.HistoryIntervalServices
{
    internal class clsHistoryIntervalServices
    {
        private clsProvided cls_Provided;

        public clsHistoryIntervalServices(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }

        public void AddHistoryIntervalServices(clsHistoryIntervalServicesData HISData)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                ProvidedServer.HistoryIntervalServices x = new ProvidedServer.HistoryIntervalServices();

                Type tx = x.GetType();
                Type tHISData = HISData.GetType();

                foreach (PropertyInfo pi in tx.GetProperties())
                {
                    if (pi.Name == "ServiceTypeID")
                    {
                        try
                        {
                            pi.SetValue(x, Guid.NewGuid().ToString("N"), null);
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        try
                        {
                            // Copies the same-named value from HISData. If the source property is
                            // missing or the value does not fit, the call throws inside the try
                            // and that property keeps its constructed value.
                            pi.SetValue(x, tHISData.GetProperty(pi.Name).GetValue(HISData, null), null);
                        }
                        catch
                        {
                        }
                    }
                }
                _context.HistoryIntervalServices.Add(x);
                // The new entity is added and saved in one step, and a save failure reaches the
                // caller.
                _context.SaveChanges();
            }
        }

        public void UpdateHistoryIntervalServices(clsHistoryIntervalServicesData HISData)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // ServiceTypeID picks the row. With no match, First throws. With several matches,
                // only the row the database returns first is changed.
                ProvidedServer.HistoryIntervalServices i = _context.HistoryIntervalServices.Where(p => p.ServiceTypeID == HISData.ServiceTypeID).First();

                Type ti = i.GetType();
                Type tHISData = HISData.GetType();

                // Every entity property that has a same-named data property is overwritten,
                // including the dates and the Established flag.
                foreach (PropertyInfo pi in ti.GetProperties())
                {
                    try
                    {
                        pi.SetValue(i, tHISData.GetProperty(pi.Name).GetValue(HISData, null), null);
                    }
                    catch
                    {
                    }
                }
                _context.SaveChanges();
            }
        }

        public void DeleteHistoryIntervalServices(int _ServiceTypeID)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // Uses the same lookup as update: a missing ID throws, and when several rows match
                // only one is removed.
                ProvidedServer.HistoryIntervalServices x = _context.HistoryIntervalServices.Where(p => p.ServiceTypeID == _ServiceTypeID).First();

                _context.HistoryIntervalServices.Remove(x);
                _context.SaveChanges();
            }
        }

        public IEnumerable<clsHistoryIntervalServicesData> GetHistoryIntervalServices()
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // The query stays deferred, so Count() below and the foreach each run it against
                // the database separately.
                IQueryable<ProvidedServer.HistoryIntervalServices> historyintervalservicess = _context.HistoryIntervalServices.Select(p => p);

                int i = 0;
                clsHistoryIntervalServicesData[] _out = new clsHistoryIntervalServicesData[historyintervalservicess.Count()];
                foreach (ProvidedServer.HistoryIntervalServices _m in historyintervalservicess)
                {
                    // Each row becomes a new data object at index i, which advances in step with
                    // the loop.
                    _out[i] = _m.CopyProperties<clsHistoryIntervalServicesData, ProvidedServer.HistoryIntervalServices>(true);
                    i += 1;
                }
                // The array is filled before the context closes, so the returned sequence does not
                // touch the database.
                return _out.AsEnumerable();
            }
        }
    }
}
