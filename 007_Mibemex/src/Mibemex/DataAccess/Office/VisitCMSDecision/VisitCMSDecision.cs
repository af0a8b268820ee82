/*
 * Gives callers one entry point for saving, adding, updating, deleting and listing visit CMS
 * decision records, and passes each call unchanged to a clsVisitCMSDecision built in the
 * constructor.
 */
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.VisitCMSDecision
{
    public class VisitCMSDecision
    {
        clsOffice cls_Office;
        clsVisitCMSDecision cls_VisitCMSDecision;

        public VisitCMSDecision()
        {
            cls_Office = new clsOffice();
            // The clsOffice made on the line above is handed to clsVisitCMSDecision, so each
            // instance of this class works through its own pair of objects.
            cls_VisitCMSDecision = new clsVisitCMSDecision(cls_Office);
        }

        public void SaveVisitCMSDecision(clsVisitCMSDecisionData DData, string visitID)
        {
            cls_VisitCMSDecision.SaveVisitCMSDecision(DData, visitID);
        }

        public void AddVisitCMSDecision(clsVisitCMSDecisionData VCDData, string visitID)
        {
            cls_VisitCMSDecision.AddVisitCMSDecision(VCDData, visitID);
        }

        public void UpdateVisitCMSDecision(clsVisitCMSDecisionData VCDData, string visitID)
        {
            cls_VisitCMSDecision.UpdateVisitCMSDecision(VCDData, visitID);
        }

        public void DeleteVisitCMSDecision(string _VisitCMSDecisionID)
        {
            cls_VisitCMSDecision.DeleteVisitCMSDecision(_VisitCMSDecisionID);
        }

        public IEnumerable<clsVisitCMSDecisionData> GetVisitCMSDecision()
        {
            return cls_VisitCMSDecision.GetVisitCMSDecision();
        }
    }
}
