/*
 * Thin facade over clsVisitFinal: it builds one clsOffice, hands it to a clsVisitFinal, and passes
 * each save, add, update, delete and list call straight through to that object without changing
 * the arguments or the result.
 */
using System.Collections.Generic;
using System.Transactions;

namespace Mibemex.DataAccess.Office.Visit_Final
{
    public class VisitFinal
    {
        clsOffice cls_Office;
        clsVisitFinal cls_VisitFinal;

        /// <summary>
        /// Both helpers live as long as this instance, and clsVisitFinal receives the same
        /// clsOffice that is created here.
        /// </summary>
        public VisitFinal()
        {
            cls_Office = new clsOffice();
            cls_VisitFinal = new clsVisitFinal(cls_Office);
        }



        public void SaveVisitFinal(clsVisitFinalData DData, string visitID)
        {
            cls_VisitFinal.SaveVisitFinal(DData, visitID);
        }


        public void AddVisitFinal(clsVisitFinalData VFData, string visitID)
        {
            cls_VisitFinal.AddVisitFinal(VFData, visitID);
        }

        public void UpdateVisitFinal(clsVisitFinalData VFData, string visitID)
        {
            cls_VisitFinal.UpdateVisitFinal(VFData, visitID);
        }

        public void DeleteVisitFinal(string _VisitFinalID)
        {
            cls_VisitFinal.DeleteVisitFinal(_VisitFinalID);
        }
        
        public IEnumerable<clsVisitFinalData> GetVisitFinal()
        {
            return cls_VisitFinal.GetVisitFinal();
        }
    }
}
