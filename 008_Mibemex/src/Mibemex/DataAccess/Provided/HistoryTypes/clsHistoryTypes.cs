/*
 * Maps history type data objects to and from the stored entity set. Every method opens and
 * disposes its own context from clsProvided. Add and update copy values by reflection between
 * properties with matching names, and any copy that throws is ignored. Update and delete find one
 * row by TypeID. The list read runs a deferred query and converts each row with CopyProperties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using ProvidedServer;
using Mibemex.DataAccess.Provided;
using Mibemex.DataAccess.Provided.HistoryTypes;

namespace Mibemex.DataAccess.Provided.HistoryTypes
{
    internal class clsHistoryTypes
    {
        private clsProvided cls_Provided;

        public clsHistoryTypes(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }

        public void AddHistoryTypes(clsHistoryTypesData HTData)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                ProvidedServer.HistoryTypes x = new ProvidedServer.HistoryTypes();

                Type tx = x.GetType();
                Type tHTData = HTData.GetType();

                foreach (PropertyInfo pi in tx.GetProperties())
                {
                    if (pi.Name == "TypeID")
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
                            // Copies the same-named value from HTData. A missing source property
                            // or an unsuitable type throws inside the try, and that property stays
                            // at its default.
                            pi.SetValue(x, tHTData.GetProperty(pi.Name).GetValue(HTData, null), null);
                        }
                        catch
                        {
                        }
                    }
                }
                _context.HistoryTypes.Add(x);
                // A save failure is not caught here and reaches the caller.
                _context.SaveChanges();
            }
        }

        public void UpdateHistoryTypes(clsHistoryTypesData HTData)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // First throws InvalidOperationException when no row has this TypeID, so nothing
                // is inserted by an update.
                ProvidedServer.HistoryTypes i = _context.HistoryTypes.Where(p => p.TypeID == HTData.TypeID).First();

                Type ti = i.GetType();
                Type tHTData = HTData.GetType();

                // No property is excluded on this path, so TypeID, HistoryType, HistoryScreenID
                // and HelpText are all copied when the entity has them.
                foreach (PropertyInfo pi in ti.GetProperties())
                {
                    try
                    {
                        pi.SetValue(i, tHTData.GetProperty(pi.Name).GetValue(HTData, null), null);
                    }
                    catch
                    {
                    }
                }
                _context.SaveChanges();
            }
        }

        public void DeleteHistoryTypes(int _TypeID)
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // A missing TypeID makes First throw before Remove is reached.
                ProvidedServer.HistoryTypes x = _context.HistoryTypes.Where(p => p.TypeID == _TypeID).First();

                _context.HistoryTypes.Remove(x);
                _context.SaveChanges();
            }
        }

        public IEnumerable<clsHistoryTypesData> GetHistoryTypes()
        {
            using (efProvided _context = cls_Provided.GetEntity(false, false, false))
            {
                // The query is deferred: Count() sizes the array, and the foreach runs the query a
                // second time to read the rows.
                IQueryable<ProvidedServer.HistoryTypes> historytypess = _context.HistoryTypes.Select(p => p);

                int i = 0;
                clsHistoryTypesData[] _out = new clsHistoryTypesData[historytypess.Count()];
                foreach (ProvidedServer.HistoryTypes _m in historytypess)
                {
                    _out[i] = _m.CopyProperties<clsHistoryTypesData, ProvidedServer.HistoryTypes>(true);
                    i += 1;
                }
                // The array is complete before the context is disposed, and an empty table yields
                // an empty sequence.
                return _out.AsEnumerable();
            }
        }
    }
}
