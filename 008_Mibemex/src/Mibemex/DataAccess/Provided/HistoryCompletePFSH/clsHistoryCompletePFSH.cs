/*
 * Adds, updates, deletes and reads HistoryCompletePFSH records, each call through its own
 * efProvided context from the shared clsProvided. Writes copy same-named properties by reflection
 * from clsHistoryCompletePFSHData onto the entity, silently skipping any that are missing or
 * cannot be set. Update and Delete find the record by ServiceTypeID. Reads come in two forms: the
 * rows in force on a given date as a DataTable, or every row as data objects.
 */
using ProvidedServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Mibemex.DataAccess.Provided.HistoryCompletePFSH {
    internal class clsHistoryCompletePFSH {
        private clsProvided cls_Provided;

        public clsHistoryCompletePFSH(clsProvided _Provided) {
            cls_Provided = _Provided;
        }

        #region "Add/Update/Delete"
        public void AddHistoryCompletePFSH(clsHistoryCompletePFSHData CPData) {
            using (efProvided MTS = cls_Provided.GetEntity()) {
                ProvidedServer.HistoryCompletePFSH newrecord = new ProvidedServer.HistoryCompletePFSH();
                System.Type typ = newrecord.GetType();
                System.Type typ2 = CPData.GetType();
                // An entity property with no match on the data class makes GetProperty return null
                // and GetValue throw; the empty catch skips it, as it skips type mismatches.
                foreach (System.Reflection.PropertyInfo pInfo in typ.GetProperties()) {
                    // ServiceTypeID is not copied from the input but set to a new 32-digit "N"
                    // GUID string; if the property cannot take it, the failure is swallowed and
                    // the default stays.
                    if (pInfo.Name == "ServiceTypeID") {
                        try {
                            pInfo.SetValue(newrecord, Guid.NewGuid().ToString("N"));
                        }
                        catch { }
                        continue;
                    }
                    try {
                        pInfo.SetValue(newrecord, typ2.GetProperty(pInfo.Name).GetValue(CPData));
                    }
                    catch { }
                }
                MTS.HistoryCompletePFSH.Add(newrecord);
                MTS.SaveChanges();
            }
        }

        public void UpdateHistoryCompletePFSH(clsHistoryCompletePFSHData CPData) {
            using (efProvided MTS = cls_Provided.GetEntity()) {
                // First throws InvalidOperationException when no row has this ServiceTypeID;
                // otherwise every matching property, the key included, is overwritten before
                // saving.
                ProvidedServer.HistoryCompletePFSH tmpCP = MTS.HistoryCompletePFSH.Where(p => p.ServiceTypeID == CPData.ServiceTypeID).First();
                System.Type typ = tmpCP.GetType();
                System.Type typ2 = CPData.GetType();
                foreach (System.Reflection.PropertyInfo pInfo in typ.GetProperties()) {
                    try {
                        pInfo.SetValue(tmpCP, typ2.GetProperty(pInfo.Name).GetValue(CPData));
                    }
                    catch { }
                }
                MTS.SaveChanges();
            }
        }

        public void DeleteHistoryCompletePFSH(int _ServiceTypeID) {
            using (efProvided MTS = cls_Provided.GetEntity()) {
                // Throws on an unknown key for the same reason; only the first match is removed.
                ProvidedServer.HistoryCompletePFSH _CP = MTS.HistoryCompletePFSH.Where(p => p.ServiceTypeID == _ServiceTypeID).First();
                MTS.HistoryCompletePFSH.Remove(_CP);
                MTS.SaveChanges();
            }
        }
        #endregion "Add/Update/Delete"

        #region "Get/Fetch"
        public DataTable GetHistoryCompletePFSH(DateTime _Date) {
            DataTable dt = new DataTable();
            using (efProvided MTS = cls_Provided.GetEntity()) {
                // Both ends of the range are inclusive, so a row with BeginDate 1 January and
                // EndDate 31 December covers both of those days.
                var _CP = from p in MTS.HistoryCompletePFSH
                          where p.BeginDate <= _Date && p.EndDate >= _Date
                          select p;

                // The conversion runs inside the using block, so the query executes before the
                // context is disposed.
                dt = DataConversion.LINQToDataTable(_CP);
            };

            return dt;
        }

        public IEnumerable<clsHistoryCompletePFSHData> GetHistoryCompletePFSH() {
            clsHistoryCompletePFSHData[] _CPData;
            using (efProvided MTS = cls_Provided.GetEntity()) {
                var _CP = from p in MTS.HistoryCompletePFSH
                          select p;

                int i = 0;
                // The query is not materialized, so Count() and the foreach each go to the
                // database; the count sizes the array.
                _CPData = new clsHistoryCompletePFSHData[_CP.Count()];
                foreach (ProvidedServer.HistoryCompletePFSH x in _CP) {
                    _CPData[i] = DataConversion.CopyProperties<clsHistoryCompletePFSHData, ProvidedServer.HistoryCompletePFSH>(x, true);
                    i++;
                }
            };

            return _CPData.AsEnumerable();
        }
        #endregion "Get/Fetch"
    }
}
