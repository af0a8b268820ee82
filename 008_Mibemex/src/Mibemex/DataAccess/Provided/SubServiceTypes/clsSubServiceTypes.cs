/*
 * Creates, updates, deletes and reads SubServiceTypes rows, opening and disposing one efProvided
 * context per call. Writes copy clsSubServiceTypesData onto the entity by reflection, matching
 * properties by name. Reads return either DataTables built by DataConversion.LINQToDataTable or
 * clsSubServiceTypesData objects made by the explicit conversion. AddServiceSubCategory rolls
 * imported rows into a new year, extending last year's period or inserting a new one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.SubServiceTypes
{
    class clsSubServiceTypes
    {
        clsProvided cls_Provided;
        public clsSubServiceTypes(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }

        public void AddSubService_Types(clsSubServiceTypesData SSTData)
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                ProvidedServer.SubServiceTypes SST = new ProvidedServer.SubServiceTypes();
                Type TEntity = SST.GetType();
                Type TEntityData = SSTData.GetType();
                foreach (System.Reflection.PropertyInfo pi in TEntity.GetProperties())
                {
                    // A property named MasterID is filled with a new GUID in "N" form instead of the
                    // caller's value. If the MasterID property is not a string, SetValue throws, the
                    // catch swallows it, and MasterID stays at its default.
                    if (pi.Name == "MasterID")
                    {
                        try { pi.SetValue(SST, Guid.NewGuid().ToString("N"), null); }
                        catch { }
                        continue;
                    }
                    // If clsSubServiceTypesData has no property with this name, GetProperty
                    // returns null. The exception is swallowed and the entity property keeps its
                    // default, as it also does on a type mismatch.
                    try { pi.SetValue(SST, TEntityData.GetProperty(pi.Name).GetValue(SSTData, null), null); }
                    catch { }
                }
                ent.SubServiceTypes.Add(SST);
                ent.SaveChanges();
            }
        }

        /// <summary>
        /// The row is the one of this ID whose period begins on SSTData.BeginDate, as IDs repeat
        /// across yearly date ranges. Throws InvalidOperationException when no row matches, because
        /// First() is used. Every property with a matching name is overwritten, including the key
        /// and dates.
        /// </summary>
        public void UpdateSubService_Types(clsSubServiceTypesData SSTData)
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                ProvidedServer.SubServiceTypes SST = ent.SubServiceTypes.Where(p => p.ID == SSTData.ID && p.BeginDate == SSTData.BeginDate).First();

                Type TEntity = SST.GetType();
                Type TEntityData = SSTData.GetType();
                foreach (System.Reflection.PropertyInfo pi in TEntity.GetProperties())
                {
                    try { pi.SetValue(SST, TEntityData.GetProperty(pi.Name).GetValue(SSTData, null), null); }
                    catch { }
                }
                ent.SaveChanges();
            }
        }

        public void DeleteSubService_Types(int _ID)
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                // Only the ID is matched. Where an ID has one row per year, a single row is
                // removed, and which one is not fixed by any ordering. The call throws when no row
                // matches.
                ProvidedServer.SubServiceTypes SST = ent.SubServiceTypes.Where(p => p.ID == _ID).First();
                ent.SubServiceTypes.Remove(SST);
                ent.SaveChanges();
            }
        }
        public IEnumerable<clsSubServiceTypesData> GetSubService_Types()
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                var entity = ent.SubServiceTypes.Select(p => p);

                int refe = 0;
                // The array is sized from a count query that runs before enumeration.
                clsSubServiceTypesData[] Out = new clsSubServiceTypesData[entity.Count()];
                foreach (ProvidedServer.SubServiceTypes SST in entity)
                {
                    // The conversion turns a null ID or TypeID into -1 and throws on null dates.
                    Out[refe] = (clsSubServiceTypesData)SST;
                    refe += 1;
                }
                return Out.AsEnumerable();
            }
        }
        public DataTable GetSubService_Types(DateTime _Date)
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                // Both ends of the range are inclusive.
                var entity = ent.SubServiceTypes.Where(p => p.BeginDate <= _Date && p.EndDate >= _Date);
                return DataConversion.LINQToDataTable<ProvidedServer.SubServiceTypes>(entity);
            }
        }

        public clsSubServiceTypesData GetSubServiceType(string ServiceTypeID)
        {
            using (efProvided ent = cls_Provided.GetEntity())
            {
                // The Type text column is matched against the argument. First() throws
                // InvalidOperationException when nothing matches.
                var entity = ent.SubServiceTypes.Where(p => p.Type == ServiceTypeID).First();
                return (clsSubServiceTypesData)entity;
            }
        }
        public DataTable GetSubService_Types(int _SubServiceType)
        {
            using (efProvided dc = cls_Provided.GetEntity())
            {
                // Rows from every date range are included, ordered by ID.
                var entity = dc.SubServiceTypes.Where(p => p.TypeID == _SubServiceType).OrderBy(p => p.ID);
                return DataConversion.LINQToDataTable<ProvidedServer.SubServiceTypes>(entity);
            }
        }

        /// <summary>
        /// Example with _Year "2025": TestDate is 2024-12-31, BeginDate is 2025-01-01 and EndDate
        /// is 2025-12-31. A row with the same ID that ends on 2024-12-31 is extended to 2025-12-31.
        /// If no such row exists, First() throws and the catch inserts a new row covering all of
        /// 2025. The DataTable must supply the ID, HelpText, Type and TypeID columns.
        /// </summary>
        public void AddServiceSubCategory(DataTable dt_NewSSC, string _Year)
        {
            using (efProvided SE = cls_Provided.GetEntity())
            {
                int currentCode = -1;
                DateTime TestDate = new DateTime((DataConversion.ToInteger(_Year) - 1), 12, 31);
                DateTime EndDate = new DateTime((DataConversion.ToInteger(_Year)), 12, 31);
                DateTime BeginDate = new DateTime((DataConversion.ToInteger(_Year)), 1, 1);
                foreach (DataRow dr in dt_NewSSC.Rows)
                {
                    currentCode = DataConversion.ToInteger(dr["ID"]);
                    try
                    {
                        {
                            var queryed = SE.SubServiceTypes.Where(f => f.ID == currentCode && f.EndDate == TestDate);
                            // Both First() calls read the same matching row, so its EndDate moves
                            // forward exactly one year.
                            queryed.First().EndDate = queryed.First().EndDate.Value.AddYears(1);
                        }
                    }
                    catch
                    {
                        ProvidedServer.SubServiceTypes SST = new ProvidedServer.SubServiceTypes();
                        SST.MasterID = Guid.NewGuid().ToString("N");
                        SST.BeginDate = BeginDate;
                        SST.EndDate = EndDate;
                        SST.HelpText = dr["HelpText"].ToString();
                        SST.ID = DataConversion.ToInteger(dr["ID"]);
                        SST.Type = dr["Type"].ToString();
                        SST.TypeID = DataConversion.ToInteger(dr["TypeID"]);
                        SE.SubServiceTypes.Add(SST);
                    }
                    // Changes are saved after every row, so rows handled before a later failure
                    // stay saved.
                    SE.SaveChanges();
                }
            }
        }
    }
}
