/*
 * Public entry point for sub service types. The constructor creates one clsProvided and a
 * clsSubServiceTypes built on it. Each method forwards to that clsSubServiceTypes.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mibemex.DataAccess.Provided.SubServiceTypes
{
    public class SubServiceTypes
    {
        clsProvided clsProvided;
        clsSubServiceTypes clsSubServiceTypes;

        public SubServiceTypes()
        {
            clsProvided = new clsProvided();
            clsSubServiceTypes = new clsSubServiceTypes(clsProvided);
        }

        public void AddSubService_Types(clsSubServiceTypesData SSTData)
        {
            clsSubServiceTypes.AddSubService_Types(SSTData);
        }
        /// <summary>
        /// Throws if no row matches SSTData.ID and SSTData.BeginDate.
        /// </summary>
        public void UpdateSubService_Types(clsSubServiceTypesData SSTData)
        {
            clsSubServiceTypes.UpdateSubService_Types(SSTData);
        }
        /// <summary>
        /// Removes only the first row the query returns for this ID, and throws when there is none.
        /// </summary>
        public void DeleteSubService_Types(int _ID)
        {
            clsSubServiceTypes.DeleteSubService_Types(_ID);
        }
        public IEnumerable<clsSubServiceTypesData> GetSubService_Types()
        {
            return clsSubServiceTypes.GetSubService_Types();
        }
        /// <summary>
        /// Returns rows whose period includes _Date, with both ends inclusive.
        /// </summary>
        public DataTable GetSubService_Types(DateTime _Date)
        {
            return clsSubServiceTypes.GetSubService_Types(_Date);
        }

        /// <summary>
        /// Unlike the DateTime overload, this one filters on the TypeID column and orders by ID,
        /// across all date ranges.
        /// </summary>
        public DataTable GetSubService_Types(int _ServiceTypeID)
        {
            return clsSubServiceTypes.GetSubService_Types(_ServiceTypeID);
        }

        /// <summary>
        /// The argument is compared with the Type text column. The call throws when nothing
        /// matches.
        /// </summary>
        public clsSubServiceTypesData GetSubServiceType(string _ServiceTypeID)
        {
            return clsSubServiceTypes.GetSubServiceType(_ServiceTypeID);
        }
    }
}
