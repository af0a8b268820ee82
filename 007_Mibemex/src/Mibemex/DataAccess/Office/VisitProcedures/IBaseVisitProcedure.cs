/*
 * Shared procedure line fields: a Provider flag, ordinal, code, description, modifier text,
 * decimal fee and RVU, a unit count, and a single-procedure flag.
 */
namespace Mibemex.DataAccess.Office.VisitProcedures
{
    public interface iBaseVisitProcedure

    {
        bool Provider { get; set; }
        int Ordinal { get; set; }
        string Code { get; set; }
        string Description { get; set; }
        string modifier { get; set; }
        decimal fee { get; set; }
        decimal RVU { get; set; }
        int Units { get; set; }
        bool SingleProcedure { get; set; }
    }
}
