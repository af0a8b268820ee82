/*
 * Moves history element records between clsHistoryElementsData objects and the stored entity set.
 * Each method opens its own context from clsProvided.GetEntity and disposes it before returning,
 * so no tracked entity outlives a call. Writes copy values by reflection, pairing properties that
 * have the same name and silently skipping any pair that cannot be read or set. The list read
 * converts each row back with the CopyProperties extension.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using ProvidedServer;
using Mibemex.DataAccess.Provided;
using Mibemex.DataAccess.Provided.HistoryElements;

namespace Mibemex.DataAccess.Provided.HistoryElements
{
    internal class clsHistoryElements
    {
        private clsProvided cls_Provided;

        public clsHistoryElements(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }

        public void AddHistoryElements(clsHistoryElementsData HEData)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                ProvidedServer.HistoryElements x = new ProvidedServer.HistoryElements();

                Type tx = x.GetType();
                Type tHEData = HEData.GetType();

                // Walks the entity's public properties. If HEData has no property of that name,
                // GetProperty returns null and the call throws. The empty catch then leaves that
                // entity property at its default.
                foreach (PropertyInfo pi in tx.GetProperties())
                {
                    if (pi.Name == "HistoryElementID")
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
                            pi.SetValue(x, tHEData.GetProperty(pi.Name).GetValue(HEData, null), null);
                        }
                        catch
                        {
                        }
                    }
                }
                _context.HistoryElements.Add(x);
                // Failures while saving are not caught here and reach the caller.
                _context.SaveChanges();
            }
        }

        public void UpdateHistoryElements(clsHistoryElementsData HEData)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // First throws InvalidOperationException when no row has this ID, so an update
                // never inserts a row.
                ProvidedServer.HistoryElements i = _context.HistoryElements.Where(p => p.HistoryElementID == HEData.HistoryElementID).First();

                Type ti = i.GetType();
                Type tHEData = HEData.GetType();

                // Unlike the add path, no property is set aside here, so the ID is copied from
                // HEData as well.
                foreach (PropertyInfo pi in ti.GetProperties())
                {
                    try
                    {
                        pi.SetValue(i, tHEData.GetProperty(pi.Name).GetValue(HEData, null), null);
                    }
                    catch
                    {
                    }
                }
                _context.SaveChanges();
            }
        }

        public void DeleteHistoryElements(int _HistoryElementID)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // A missing ID makes First throw before anything is removed.
                ProvidedServer.HistoryElements x = _context.HistoryElements.Where(p => p.HistoryElementID == _HistoryElementID).First();

                _context.HistoryElements.Remove(x);
                _context.SaveChanges();
            }
        }

        public IEnumerable<clsHistoryElementsData> GetHistoryElements()
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // ToList loads every row once, so the count and the loop below read the same
                // in-memory list.
                var historyelementss = _context.HistoryElements.Select(p => p).ToList();

                int i = 0;
                clsHistoryElementsData[] _out = new clsHistoryElementsData[historyelementss.Count()];
                foreach (ProvidedServer.HistoryElements _m in historyelementss)
                {
                    _out[i] = _m.CopyProperties<clsHistoryElementsData, ProvidedServer.HistoryElements>(true);
                    i += 1;
                }
                // The array is complete before the context is disposed, so the result can be
                // enumerated after return. An empty table gives an empty sequence.
                return _out.AsEnumerable();
            }
        }
    }
}
