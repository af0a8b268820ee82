/*
 * Plain data holder for a procedure: code, description, display text, and begin and end dates.
 */
namespace Mibemex.Business.ProcedureList
{
    using System;

    public class clsProcedureList
    {
        public string Code { get; set; }

        public DateTime beginDate;

        public DateTime endDate;

        public string Description { get; set; }

        public string Display { get; set; }
    }
}
