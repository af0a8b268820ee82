/*
 * A public wrapper that creates one clsOffice, hands it to a clsVisitProcedures, and passes each
 * save, add, delete and get call, keyed by a visit ID, straight through to that inner object.
 */
using OfficeServer;

namespace Mibemex.DataAccess.Office.VisitProcedures
{
    public class VisitProcedures
    {

        private clsOffice cls_Office;
        private clsVisitProcedures cls_VisitProcedures;

        public VisitProcedures()
        {

            cls_Office = new clsOffice();

            // The inner object keeps this same office instance, so every call forwarded to it gets
            // its database context through this one instance.
            cls_VisitProcedures = new clsVisitProcedures(cls_Office);

        }

        public void SaveVisitProcedures(clsVisitProceduresData VPData, string visitID)
        {
            cls_VisitProcedures.SaveVisitProcedures(VPData, visitID);
        }

        public void AddVisitProcedures(clsVisitProceduresData VPData, string visitID)
        {
            cls_VisitProcedures.AddVisitProcedures(VPData, visitID);
        }

        public void DeleteVisitProcedures(string _VisitID)
        {
            cls_VisitProcedures.DeleteVisitProcedures(_VisitID);
        }

        public clsVisitProceduresData GetVisitProcedures(string _VisitID)
        {
            return cls_VisitProcedures.GetVisitProcedures(_VisitID);
        }
    }
}
