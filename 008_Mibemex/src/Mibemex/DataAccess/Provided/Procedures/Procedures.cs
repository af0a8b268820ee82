/*
 * Public entry point for procedure codes. The constructor pairs a new clsProvided with a
 * clsProcedures, and both methods return that object's results unchanged.
 */
using System.Collections.Generic;
using ProvidedServer;

namespace Mibemex.DataAccess.Provided.Procedures
{
    public class Procedures
    {
        clsProvided cls_Provided;
        clsProcedures cls_Procedures;

        public Procedures()
        {
            cls_Provided = new clsProvided();
            cls_Procedures = new clsProcedures(cls_Provided);

        }


        public IEnumerable<clsProceduresData> GetProcedures()
        {
            return cls_Procedures.GetProcedures();
        }
        public IEnumerable<clsProcedureDisplay> GetProcedureDisplays()
        {
            return cls_Procedures.GetProcedureDisplays();
        }
    }
}
