/*
 * Plain carrier for one national billed data record. Its property names match the stored entity's,
 * which lets the reflection copy in clsNationalBilledData pair them by name.
 */
using System;

namespace Mibemex.DataAccess.Provided.NationalBilledData
{
    public class clsNationalBilledDataData
    {
        public int ID
        {
            get;
            set;
        }
        public string ProcedureCode
        {
            get;
            set;
        }
        public string SpecialtyCode
        {
            get;
            set;
        }
        public double AllowedServices
        {
            get;
            set;
        }
        public DateTime BeginDate
        {
            get;
            set;
        }
        public DateTime EndDate
        {
            get;
            set;
        }
    }
}
