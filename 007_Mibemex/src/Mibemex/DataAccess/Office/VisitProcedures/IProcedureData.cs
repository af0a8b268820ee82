/*
 * Adds the owning visit's ID to the base procedure fields.
 */
namespace Mibemex.DataAccess.Office.VisitProcedures
{
    public interface iProcedureData : iBaseVisitProcedure
    {
        string VisitID { get; set; }
    }
}
