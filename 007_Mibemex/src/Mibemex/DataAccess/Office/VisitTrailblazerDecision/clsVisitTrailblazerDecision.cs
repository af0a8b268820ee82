/*
 * Reads and writes the VisitTrailblazerDecision record for a visit through an entity context
 * obtained from the supplied clsOffice. Each method opens its own context with GetEntity(false)
 * and disposes it on return, so no tracked entity outlives a call. SaveVisitTrailblazerDecision
 * updates a matching row or hands off to AddVisitTrailblazerDecision.
 */
using System.Linq;

namespace Mibemex.DataAccess.Office.VisitTrailblazerDecision
{
    class clsVisitTrailblazerDecision
    {
        #region Private
        clsOffice cls_Office;
        #endregion

        #region Constructors
        public clsVisitTrailblazerDecision(clsOffice _Office)
        {
            this.cls_Office = _Office;
        }
        #endregion

        #region Office Data Access
        public void SaveVisitTrailblazerDecision(clsVisitTrailblazerDecisionData VTDData, string visitID)
        {
            using (OfficeServer.efOffice ctx = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitTrailblazerDecision cht = null;
                var thischt = ctx.VisitTrailblazerDecision.Where(p => p.VisitID == visitID);

                // When rows match, only the first is updated: CopyProperties writes VTDData onto
                // the tracked entity, so SaveChanges issues an update; otherwise the add runs in a
                // second context while this one is still open.
                if (thischt.Any())
                {
                    cht = thischt.First();
                    clsVisitTrailblazerDecisionData.CopyProperties(VTDData, cht, visitID, true);
                    ctx.SaveChanges();
                }
                else
                    this.AddVisitTrailblazerDecision(VTDData, visitID);
            }
        }


        public void AddVisitTrailblazerDecision(clsVisitTrailblazerDecisionData VTDData, string visitID)
        {
            using (OfficeServer.efOffice ctx = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitTrailblazerDecision cht = new OfficeServer.VisitTrailblazerDecision();
                clsVisitTrailblazerDecisionData.CopyProperties(VTDData, cht, visitID, true);
                ctx.VisitTrailblazerDecision.Add(cht);
                ctx.SaveChanges();
            }
        }

        public void DeleteVisitTrailblazerDecision(string _VisitID)
        {
            using (OfficeServer.efOffice ctx = cls_Office.GetEntity(false))
            {
                var cht = ctx.VisitTrailblazerDecision.Where(p => p.VisitID == _VisitID);
                // Only the first matching row is removed; with no match nothing is saved and no
                // error is raised.
                if (cht.Count() > 0)
                {
                    ctx.VisitTrailblazerDecision.Remove(cht.First());
                    ctx.SaveChanges();
                }
            }
        }

        public clsVisitTrailblazerDecisionData GetVisitTrailblazerDecision(string _VisitID)
        {
            using (OfficeServer.efOffice ctx = cls_Office.GetEntity(false))
            {
                var cht = ctx.VisitTrailblazerDecision.Where(p => p.VisitID == _VisitID);
                // Returns null when the visit has no record; otherwise the first entity is
                // converted to the data class by an explicit cast.
                if (cht.Count() > 0)
                    return (clsVisitTrailblazerDecisionData)(cht.First());
                else
                    return null;
            }
        }
        #endregion
    }
}
