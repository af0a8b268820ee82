/*
 * Reads ServiceTypes rows and rolls them into a new year. Each call opens its own efProvided
 * context from the shared clsProvided and disposes it before returning. The parameterless
 * GetServiceTypes converts every row to clsServiceTypesData and links each one to a parent whose
 * date range touches its own; this also builds each object's Parents chain. The dated overload
 * returns a DataTable of rows active on one day. AddServiceCategory extends last year's periods or
 * inserts new ones.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.ServiceTypes
{
    class clsServiceTypes
    {
        clsProvided cls_Provided;
        public clsServiceTypes(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }

        public IEnumerable<clsServiceTypesData> GetServiceTypes()
        {
            Dictionary<int, clsServiceTypesData> parents = new Dictionary<int, clsServiceTypesData>();
            using (efProvided ent = cls_Provided.GetEntity())
            {
                var entity = ent.ServiceTypes.OrderBy(p => p.ServiceTypeID);
                int refe = 0;
                // The array is sized by a separate count query that runs before the rows are
                // enumerated, and refe fills it in ServiceTypeID order.
                clsServiceTypesData[] Out = new clsServiceTypesData[entity.Count()];
                foreach (ProvidedServer.ServiceTypes DC in entity)
                {
                    Out[refe] = (clsServiceTypesData)DC;
                    refe += 1;
                }
                // Linking follows array order, and the Parent setter copies the parent's Parents
                // at that moment. A parent's full chain is therefore passed on only if that parent
                // was linked earlier, which means it has a lower ServiceTypeID.
                foreach (clsServiceTypesData _code in Out)
                {
                    // A candidate must have ServiceTypeID equal to this row's ParentID, and its
                    // period must cover the child's whole range, its begin or its end. Example: a
                    // child running from 2024-01-01 to 2024-12-31 and a candidate running from
                    // 2023-01-01 to 2024-06-30 match, because the candidate covers the begin date.
                    // FirstOrDefault takes the lowest-ordered match, or null when there is none.
                    _code.Parent = Out.Where(o =>
                    {
                        if (o.ServiceTypeID == _code.ParentID)
                        {
                            if ((o.BeginDate <= _code.BeginDate && o.EndDate >= _code.EndDate) ||
                                (o.BeginDate <= _code.BeginDate && o.EndDate >= _code.BeginDate) ||
                                (o.BeginDate <= _code.EndDate && o.EndDate >= _code.EndDate))
                                return true;
                        }
                        return false;
                    }).FirstOrDefault();
                }
                return Out.AsEnumerable();
            }
        }

        public clsServiceTypesData GetServiceType(int? ServiceTypeID)
        {
            using (efProvided dc = cls_Provided.GetEntity())
            {
                // First() throws InvalidOperationException when no row has this ID. The returned
                // object's Parent is not set, so its Parents holds only itself.
                var entity = dc.ServiceTypes.Where(p => p.ServiceTypeID == ServiceTypeID).First();
                return (clsServiceTypesData)entity;
            }
        }

        public DataTable GetServiceTypes(DateTime _Date)
        {
            using (efProvided dc = cls_Provided.GetEntity())
            {
                // Both ends of the range are inclusive, so a row ending on _Date is still
                // included.
                var entity = dc.ServiceTypes.Where(p => p.BeginDate <= _Date && p.EndDate >= _Date);
                return DataConversion.LINQToDataTable<ProvidedServer.ServiceTypes>(entity);
            }
        }

        /// <summary>
        /// Example with _Year "2025": TestDate is 2024-12-31, BeginDate is 2025-01-01 and EndDate
        /// is 2025-12-31. For each input row, an existing row with the same ServiceTypeID that ends
        /// on 2024-12-31 is extended to 2025-12-31. If no such row exists, First() throws and the
        /// catch inserts a new row covering all of 2025.
        /// </summary>
        public void AddServiceCategory(DataTable dt_NewSC, string _Year)
        {
            using (efProvided SE = cls_Provided.GetEntity())
            {
                int currentCode = -1;
                DateTime TestDate = new DateTime((DataConversion.ToInteger(_Year) - 1), 12, 31);
                DateTime EndDate = new DateTime((DataConversion.ToInteger(_Year)), 12, 31);
                DateTime BeginDate = new DateTime((DataConversion.ToInteger(_Year)), 1, 1);
                foreach (DataRow dr in dt_NewSC.Rows)
                {
                    currentCode = DataConversion.ToInteger(dr["ServiceTypeID"]);
                    try
                    {
                        {
                            var queryed = SE.ServiceTypes.Where(f => f.ServiceTypeID == currentCode && f.EndDate == TestDate);
                            // Both First() calls read the same matching row, so its EndDate moves
                            // forward exactly one year.
                            queryed.First().EndDate = queryed.First().EndDate.Value.AddYears(1);
                        }
                    }
                    catch
                    {
                        ProvidedServer.ServiceTypes ST = new ProvidedServer.ServiceTypes();
                        ST.MasterID = Guid.NewGuid().ToString("N");
                        ST.BeginDate = BeginDate;
                        ST.EndDate = EndDate;
                        ST.HelpText = dr["HelpText"].ToString();
                        ST.ServiceTypeID = DataConversion.ToInteger(dr["ServiceTypeID"]);
                        ST.ServiceType = dr["ServiceType"].ToString();
                        SE.ServiceTypes.Add(ST);
                    }
                    // Changes are saved after every row, so rows handled before a later failure
                    // stay saved.
                    SE.SaveChanges();
                }
            }
        }
    }
}
