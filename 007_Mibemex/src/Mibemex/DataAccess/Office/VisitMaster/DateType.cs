/*
 * Names the two visit dates a caller can pick: Visit (0) or Audit (1).
 */
namespace Mibemex.DataAccess.Office.VisitMaster
{
    public enum DateType
    {
        Visit, Audit
    }
}
