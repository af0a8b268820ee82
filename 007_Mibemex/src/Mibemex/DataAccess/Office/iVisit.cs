/*
 * Declares five interfaces, one per visit kind named in its region. All five have the same
 * members: a visit id, a question number, a nullable Continue flag and an untyped VisitMaster.
 */
namespace Mibemex.DataAccess.Office
{
    #region Consultation Visit
    public interface iVisitConsult
    {
        string VisitID { get; set; }
        int QuestionNumber { get; set; }
        /// <summary>
        /// Being nullable, Continue also has a null state, separate from true and false.
        /// </summary>
        bool? Continue { get; set; }
        /// <summary>
        /// VisitMaster is typed as object, so code reading it must cast it to a concrete type.
        /// </summary>
        object VisitMaster { get; set; }
    }
    #endregion
    #region Incident To 
    public interface iVisitIncidentTo
    {
        string VisitID { get; set; }
        int QuestionNumber { get; set; }
        bool? Continue { get; set; }
        object VisitMaster { get; set; }
    }
    #endregion
    #region Preventive Split Visit
    public interface iVisitPreventiveSplitVisit
    {
        string VisitID { get; set; }
        int QuestionNumber { get; set; }
        bool? Continue { get; set; }
        object VisitMaster { get; set; }
    }
    #endregion
    #region Teaching Physician
    public interface iVisitTeachingPhysician
    {
        string VisitID { get; set; }
        int QuestionNumber { get; set; }
        bool? Continue { get; set; }
        object VisitMaster { get; set; }
    }
    #endregion
    #region Welcome To Medicare
    public interface iVisitWelcomeToMedicare
    {
        string VisitID { get; set; }
        int QuestionNumber { get; set; }
        bool? Continue { get; set; }
        object VisitMaster { get; set; }
    }
    #endregion
}
