/*
 * Maintains the CPTCodes table of the provided-data context. It covers single-record add, update
 * and delete, reads returned as data objects or DataTables, and a yearly bulk load that either
 * extends last year's rows or inserts new ones. The public CPTCodes class creates one clsProvided,
 * passes it to the internal clsCPTCodes, and delegates every call to it unchanged. Each operation
 * opens its own context from that shared clsProvided, and each write path commits with SaveChanges
 * before the context is disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace Mibemex.DataAccess.Provided.CPTCodes
{
    class clsCPTCodes
    {
        private clsProvided cls_Provided;
        public clsCPTCodes(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }

        /// <summary>
        /// Builds a new entity by walking its public properties and copying the same-named
        /// property's value from CPTCodeData. When the data class lacks a property, GetProperty
        /// returns null and the resulting exception is swallowed, so that entity property keeps its
        /// default.
        /// </summary>
        public void AddCPTCodes(clsCPTCodeData CPTCodeData)
        {
            using (ProvidedServer.efProvided ef = cls_Provided.GetEntity(false))
            {
                ProvidedServer.CPTCodes oor = new ProvidedServer.CPTCodes();

                Type oType = oor.GetType();
                Type nType = CPTCodeData.GetType();

                foreach (PropertyInfo prop in oType.GetProperties())
                {
                    // MasterID is never taken from the input; it always gets a fresh key, and if
                    // setting it fails the property is skipped.
                    if (prop.Name == "MasterID")
                    {
                        try
                        {
                            // MasterID is always a new GUID in "N" form (32 hex digits, no dashes).
                            prop.SetValue(oor, Guid.NewGuid().ToString("N"), null);
                            continue;
                        }
                        catch
                        {
                            continue;
                        }
                    }

                    try
                    {
                        prop.SetValue(oor, nType.GetProperty(prop.Name).GetValue(CPTCodeData, null), null);
                    }
                    catch
                    {
                    }
                }

                ef.CPTCodes.Add(oor);
                ef.SaveChanges();
            }
        }

        /// <summary>
        /// Loads the first entity whose Code equals CPTCodeData.Code; First throws
        /// InvalidOperationException when none exists, so nothing changes for an unknown code.
        /// Every same-named property is then overwritten, failures are skipped as in the add path,
        /// and the tracked changes are saved.
        /// </summary>
        public void UpdateCPTCodes(clsCPTCodeData CPTCodeData)
        {
            using (ProvidedServer.efProvided ef = cls_Provided.GetEntity(false))
            {
                ProvidedServer.CPTCodes oor = ef.CPTCodes.Where(p => p.Code == CPTCodeData.Code).First();

                Type oType = oor.GetType();
                Type nType = CPTCodeData.GetType();

                foreach (PropertyInfo prop in oType.GetProperties())
                {
                    try
                    {
                        prop.SetValue(oor, nType.GetProperty(prop.Name).GetValue(CPTCodeData, null), null);
                    }
                    catch
                    {
                    }
                }

                ef.SaveChanges();
            }
        }
        public void DeleteCPTCodes(string _Code)
        {
            using (ProvidedServer.efProvided ef = cls_Provided.GetEntity(false))
            {
                // Only the first row with this code is removed, so any other rows sharing the code
                // remain. An unknown code makes First throw.
                ProvidedServer.CPTCodes oor = ef.CPTCodes.Where(p => p.Code == _Code).First();

                ef.CPTCodes.Remove(oor);
                ef.SaveChanges();
            }
        }

        public IEnumerable<clsCPTCodeData> GetCPTCodes()
        {
            clsCPTCodeData[] oo;
            using (ProvidedServer.efProvided ef = cls_Provided.GetEntity(false))
            {
                var list = ef.CPTCodes.Select(p => p);

                int count = 0;
                // Count runs as its own query before the rows are enumerated, and its result sizes
                // the array that the loop fills in order.
                oo = new clsCPTCodeData[list.Count()];
                foreach (ProvidedServer.CPTCodes a in list)
                {
                    oo[count] = (clsCPTCodeData)a;
                    count++;

                }
            }

            return oo.AsEnumerable();
        }

        /// <summary>
        /// Returns the codes in effect on _Date, with both ends of the range inclusive. The table
        /// is built inside the using block because the query runs only when it is enumerated.
        /// </summary>
        public DataTable GetCPTCodes(DateTime _Date)
        {
            using (ProvidedServer.efProvided ef = cls_Provided.GetEntity(false))
            {
                return DataConversion.LINQToDataTable(ef.CPTCodes.Where(p => p.BeginDate <= _Date && p.EndDate >= _Date));
            }
        }
        public DataTable GetAllCPTCodes()
        {
            using (ProvidedServer.efProvided ef = cls_Provided.GetEntity(false))
            {
                return DataConversion.LINQToDataTable(ef.CPTCodes.Select(p => p));
            }
        }
        /// <summary>
        /// Rolls a yearly code list forward. For _Year Y, a code with an entry ending on 31
        /// December of Y-1 has that entry extended one year, to 31 December of Y. Any other code
        /// gets a new entry spanning 1 January to 31 December of Y.
        /// </summary>
        public void AddCPTCodes(DataTable dt_NewCPTCodes, string _Year)
        {
            using (ProvidedServer.efProvided ef = cls_Provided.GetEntity(false))
            {
                string currentCode = "";
                DateTime TestDate = new DateTime(DataConversion.ToInteger(_Year) - 1, 12, 31);
                DateTime endDate = new DateTime(DataConversion.ToInteger(_Year), 12, 31);
                DateTime beginDate = new DateTime(DataConversion.ToInteger(_Year), 1, 1);
                foreach (DataRow dr in dt_NewCPTCodes.Rows)
                {
                    currentCode = dr["Code"].ToString();
                    IQueryable<ProvidedServer.CPTCodes> Fromprevious;
                    // The lookup relies on First throwing when no prior-year entry exists. That
                    // exception, or any other raised in this block, sends control to the catch,
                    // which inserts the row as new.
                    try
                    {
                        Fromprevious = ef.CPTCodes.Where(f => f.Code == currentCode && f.EndDate == TestDate);
                        Fromprevious.First().EndDate = Fromprevious.First().EndDate.Value.AddYears(1);
                    }
                    catch
                    {
                        // Columns are read by fixed names, so the DataTable must contain every
                        // column used here. The new entity gets a fresh MasterID, as in the
                        // single-record add.
                        ProvidedServer.CPTCodes oor = new ProvidedServer.CPTCodes();
                        oor.MasterID = Guid.NewGuid().ToString("N");
                        oor.Code = dr["Code"].ToString();
                        oor.BeginDate = beginDate;
                        oor.EndDate = endDate;
                        oor.AgeHigh = DataConversion.ToInteger(dr["AgeHigh"]);
                        oor.AgeLow = DataConversion.ToInteger(dr["AgeLow"]);
                        oor.DecisionLevel = DataConversion.ToInteger(dr["DecisionLevel"]);
                        oor.Description = dr["Description"].ToString();
                        oor.Established = DataConversion.ToBoolean(dr["Established"]);
                        oor.New = DataConversion.ToBoolean(dr["New"]);
                        oor.ExamLevel = DataConversion.ToInteger(dr["ExamLevel"]);
                        oor.HistoryLevel = DataConversion.ToInteger(dr["HistoryLevel"]);
                        oor.KeyComponents = DataConversion.ToInteger(dr["KeyComponents"]);
                        oor.ServiceTypeID = DataConversion.ToInteger(dr["ServiceTypeID"]);
                        oor.SubServiceTypeID = DataConversion.ToInteger(dr["SubServiceTypeID"]);
                        oor.TimeHigh = DataConversion.ToInteger(dr["TimeHigh"]);
                        oor.TimeLow = DataConversion.ToInteger(dr["TimeLow"]);
                        oor.TypicalTimeSpent = DataConversion.ToInteger(dr["TypicalTimeSpent"]);
                        ef.CPTCodes.Add(oor);
                    }
                    // Changes are saved after each row, so rows handled before a failing one stay
                    // committed.
                    ef.SaveChanges();
                }
                return;
            }
        }
    }

    public class CPTCodes
    {
        private clsProvided cls_Provided;
        private clsCPTCodes cls_CPTCodes;

        public CPTCodes()
        {
            cls_Provided = new clsProvided();
            cls_CPTCodes = new clsCPTCodes(cls_Provided);
        }

        public void AddCPTCodes(clsCPTCodeData CPTCodeData)
        {
            cls_CPTCodes.AddCPTCodes(CPTCodeData);
        }

        public void UpdateCPTCodes(clsCPTCodeData CPTCodeData)
        {
            cls_CPTCodes.UpdateCPTCodes(CPTCodeData);
        }

        public void DeleteCPTCodes(string _Code)
        {
            cls_CPTCodes.DeleteCPTCodes(_Code);
        }

        public DataTable GetCPTCodes(DateTime _Date)
        {
            return cls_CPTCodes.GetCPTCodes(_Date);
        }

        public DataTable GetAllCPTCodes()
        {
            return cls_CPTCodes.GetAllCPTCodes();
        }
        public IEnumerable<clsCPTCodeData> GetCPTCodes()
        {
            return cls_CPTCodes.GetCPTCodes();
        }
    }
}
