/*
 * Reads and writes national billed data rows through a context from clsProvided.GetEntity, and
 * each method opens its own context and disposes it before returning. The single-record add and
 * update copy values between clsNationalBilledDataData and the stored entity by matching property
 * names through reflection. The reads copy entities back out or pass a date query to
 * DataConversion. The DataTable add rolls a yearly import forward: per procedure code it extends
 * last year's row or inserts a new one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ProvidedServer;
using System.Reflection;
using System.Data;

namespace Mibemex.DataAccess.Provided.NationalBilledData
{
    class clsNationalBilledData
    {
        clsProvided cls_Provided;

        public clsNationalBilledData(clsProvided _Provided)
        {
            cls_Provided = _Provided;
        }


        public void AddNationalBilledData(clsNationalBilledDataData NBDData)
        {
            using (efProvided _Provided = cls_Provided.GetEntity())
            {
                ProvidedServer.NationalBilledData _NationalBilledData = new ProvidedServer.NationalBilledData();
                Type _NationalBilledDataType = _NationalBilledData.GetType();
                Type _NationalBilledDataDataType = NBDData.GetType();

                // The MasterID property gets a new GUID string; every other property, ID included,
                // is copied from the input by name.
                foreach (PropertyInfo _PropertyInfo in _NationalBilledDataType.GetProperties())
                {
                    if (_PropertyInfo.Name == "MasterID")
                    {
                        try
                        {
                            _PropertyInfo.SetValue(_NationalBilledData, Guid.NewGuid().ToString("N"), null);
                            continue;
                        }
                        catch { continue; }
                    }
                    try
                    {
                        // When the input lacks a property of this name, GetProperty returns null
                        // and GetValue throws. The empty catch then leaves that entity property at
                        // its default, as it also does when the value can't be assigned.
                        _PropertyInfo.SetValue(_NationalBilledData, _NationalBilledDataDataType.GetProperty(_PropertyInfo.Name).GetValue(NBDData, null), null);
                    }
                    catch { }
                }
                _Provided.NationalBilledData.Add(_NationalBilledData);
                _Provided.SaveChanges();

            }
        }

        public void UpdateNationalBilledData(clsNationalBilledDataData NBDData)
        {
            using (efProvided _Provided = cls_Provided.GetEntity())
            {
                // First throws InvalidOperationException when no stored row has this ID.
                ProvidedServer.NationalBilledData _NationalBilledData = _Provided.NationalBilledData.Where(p => p.ID == NBDData.ID).First();
                Type _NationalBilledDataType = _NationalBilledData.GetType();
                Type _NationalBilledDataDataType = NBDData.GetType();

                foreach (PropertyInfo _PropertyInfo in _NationalBilledDataType.GetProperties())
                {
                    try
                    {
                        // MasterID has no counterpart on the input type, so it throws here and
                        // keeps its stored value. Each matched property, ID included, takes the
                        // input's value on the tracked entity.
                        _PropertyInfo.SetValue(_NationalBilledData, _NationalBilledDataDataType.GetProperty(_PropertyInfo.Name).GetValue(NBDData, null), null);
                    }
                    catch { }
                }
                _Provided.SaveChanges();
            }
        }

        public void DeleteNationalBilledData(int _ID)
        {
            using (efProvided _Provided = cls_Provided.GetEntity())
            {

                // As in the update, a missing ID throws from First rather than deleting nothing.
                ProvidedServer.NationalBilledData _NationalBilledData = _Provided.NationalBilledData.Where(p => p.ID == _ID).First();
                _Provided.NationalBilledData.Remove(_NationalBilledData);
                _Provided.SaveChanges();
            }
        }

        public IEnumerable<clsNationalBilledDataData> GetNationalBilledData()
        {
            clsNationalBilledDataData[] ClsNationalBilledData;

            using (efProvided _Provided = cls_Provided.GetEntity())
            {
                IQueryable<ProvidedServer.NationalBilledData> _IQuery = _Provided.NationalBilledData.Select(p => p);
                int currentIndex = 0;

                // Count runs its own query to size the array before the foreach reads the rows.
                ClsNationalBilledData = new clsNationalBilledDataData[_IQuery.Count()];

                foreach (ProvidedServer.NationalBilledData AttachDate in _IQuery)
                {
                    ClsNationalBilledData[currentIndex] = DataConversion.CopyProperties<clsNationalBilledDataData, ProvidedServer.NationalBilledData>(AttachDate, true);
                    currentIndex++;
                }
            }
            return ClsNationalBilledData.AsEnumerable();
        }

        public DataTable GetNationalBilledData(DateTime _Date)
        {
            using (efProvided _Provided = cls_Provided.GetEntity())
            {
                // Both bounds are inclusive, so a row whose BeginDate and EndDate both equal the
                // date still matches.
                return DataConversion.LINQToDataTable<ProvidedServer.NationalBilledData>(_Provided.NationalBilledData.Where(p => p.BeginDate <= _Date && p.EndDate >= _Date));
            }
        }

        public void AddNationalBilledData(DataTable dt_NewNBD, string _Year)
        {
            using (efProvided _Provided = cls_Provided.GetEntity())
            {

                string currentCode = "";
                // For _Year Y, _TestDate is 31 December of Y-1, _BeginDate is 1 January of Y and
                // _EndDate is 31 December of Y. Only rows ending exactly on _TestDate count as
                // carried over.
                DateTime _TestDate = new DateTime(DataConversion.ToInteger(_Year) - 1, 12, 31);
                DateTime _EndDate = new DateTime(DataConversion.ToInteger(_Year), 12, 31);
                DateTime _BeginDate = new DateTime(DataConversion.ToInteger(_Year), 1, 1);


                foreach (DataRow row in dt_NewNBD.Rows)
                {
                    currentCode = row["ProcedureCode"].ToString();

                    //check for already existing code
                    IQueryable<ProvidedServer.NationalBilledData> _Query;
                    try
                    {
                        _Query = _Provided.NationalBilledData.Where(f => f.ProcedureCode == currentCode && f.EndDate == _TestDate);
                        // First returns the entity the context tracks, so moving its EndDate
                        // forward one year, from _TestDate to _EndDate, is saved below. With no
                        // match First throws, and the catch inserts a new row instead.
                        _Query.First().EndDate = _Query.First().EndDate.Value.AddYears(1);
                    }
                    catch
                    {
                        //non existing
                        ProvidedServer.NationalBilledData _NBillData = new ProvidedServer.NationalBilledData
                        {
                            MasterID = Guid.NewGuid().ToString("N"),
                            BeginDate = _BeginDate,
                            EndDate = _EndDate,
                            ProcedureCode = row["ProcedureCode"].ToString(),
                            SpecialtyCode = row["SpecialtyCode"].ToString(),
                            AllowedServices = DataConversion.ToDouble(row["AllowedServices"]),
                            ID = DataConversion.ToInteger(row["ID"])
                        };

                        _Provided.NationalBilledData.Add(_NBillData);
                    }
                    // Saving per row keeps earlier rows stored if a later one throws. A code
                    // repeated later in the table is inserted again, because by then its row ends
                    // on _EndDate, not _TestDate.
                    _Provided.SaveChanges();
                }
            }
        }
    }
}
