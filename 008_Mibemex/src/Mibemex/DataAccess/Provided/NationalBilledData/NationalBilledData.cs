/*
 * Public entry point for national billed data. The constructor creates one clsProvided and hands
 * it to a clsNationalBilledData, so every call on an instance shares that one provider. Each
 * method forwards its arguments unchanged to the same-named method there and returns its result.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mibemex.DataAccess.Provided.NationalBilledData
{
    public class NationalBilledData
    {
        clsProvided cls_Provided;
        clsNationalBilledData cls_NationalBilledData;

        public NationalBilledData()
        {
            cls_Provided = new clsProvided();
            cls_NationalBilledData = new clsNationalBilledData(cls_Provided);
        }

        public void AddNationalBilledData(clsNationalBilledDataData NBDData)
        {
            cls_NationalBilledData.AddNationalBilledData(NBDData);
        }

        public void UpdateNationalBilledData(clsNationalBilledDataData NBDData)
        {
            cls_NationalBilledData.UpdateNationalBilledData(NBDData);
        }

        public void DeleteNationalBilledData(int _ID)
        {
            cls_NationalBilledData.DeleteNationalBilledData(_ID);
        }

        public IEnumerable<clsNationalBilledDataData> GetNationalBilledData()
        {
            return cls_NationalBilledData.GetNationalBilledData();
        }
        /// <summary>
        /// This overload returns a DataTable of the rows in effect on the date, rather than typed
        /// objects.
        /// </summary>
        public DataTable GetNationalBilledData(DateTime _Date)
        {
            return cls_NationalBilledData.GetNationalBilledData(_Date);
        }


    }
}
