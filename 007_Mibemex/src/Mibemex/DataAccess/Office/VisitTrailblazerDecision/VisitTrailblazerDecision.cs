
namespace Mibemex.DataAccess.Office.VisitTrailblazerDecision
{
    /// <summary>
    /// Thin front for clsVisitTrailblazerDecision. Every call passes straight through, with no
    /// checks of its own.
    /// </summary>
    public class VisitTrailblazerDecision
    {
        private clsOffice cls_Office;
        private clsVisitTrailblazerDecision cls_VisitTrailblazerDecision;

        public VisitTrailblazerDecision()
        {
            // Each instance builds its own clsOffice and hands it to the worker, so separate
            // instances never share one.
            cls_Office = new clsOffice();
            cls_VisitTrailblazerDecision = new clsVisitTrailblazerDecision(cls_Office);
        }


        /// <summary>
        /// Insert a VisitTrailblazerDecision or Update VisitTrailblazerDecision in the database
        /// </summary>
        public void SaveVisitTrailblazerDecision(clsVisitTrailblazerDecisionData DData, string visitID)
        {
            cls_VisitTrailblazerDecision.SaveVisitTrailblazerDecision(DData, visitID);
        }
        /// <summary>
        /// Insert a VisitTrailblazerDecision in the database
        /// </summary>
        public void AddVisitTrailblazerDecision(clsVisitTrailblazerDecisionData VDData, string visitID)
        {
            cls_VisitTrailblazerDecision.AddVisitTrailblazerDecision(VDData, visitID);
        }

        /// <summary>
        /// Delete a VisitTrailblazerDecision from the database
        /// </summary>
        public void DeleteVisitTrailblazerDecision(string _VisitID)
        {
            cls_VisitTrailblazerDecision.DeleteVisitTrailblazerDecision(_VisitID);
        }

        /// <summary>
        /// Get a VisitTrailblazerDecision from the database
        /// </summary>
        public clsVisitTrailblazerDecisionData GetVisitTrailblazerDecision(string _VisitID)
        {
            return cls_VisitTrailblazerDecision.GetVisitTrailblazerDecision(_VisitID);
        }
    }
}
