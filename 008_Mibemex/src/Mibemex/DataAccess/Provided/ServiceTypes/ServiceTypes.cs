/*
 * Public entry point for reading service types. The constructor creates one clsProvided and passes
 * it to a clsServiceTypes. Each method forwards its arguments to the clsServiceTypes method of the
 * same name and returns that result unchanged.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mibemex.DataAccess.Provided.ServiceTypes
{
    public class ServiceTypes
    {
        clsProvided cls_Provided;
        clsServiceTypes cls_ServiceTypes;

        public ServiceTypes()
        {
            cls_Provided = new clsProvided();
            cls_ServiceTypes = new clsServiceTypes(cls_Provided);
        }

        public IEnumerable<clsServiceTypesData> GetServiceTypes()
        {
            return cls_ServiceTypes.GetServiceTypes();
        }

        public DataTable GetServiceTypes(DateTime _Date)
        {
            return cls_ServiceTypes.GetServiceTypes(_Date);
        }
        public clsServiceTypesData GetServiceType(int? ServiceTypeID)
        {
            return cls_ServiceTypes.GetServiceType(ServiceTypeID);
        }
    }
}
