/*
 * Contract for one fee-schedule row identified by schedule ID, code and modifier, giving facility
 * and non-facility fees, RVU values, and work and malpractice RVUs, all as decimals.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iFeeSchedulesData
    {
        string FeescheduleID { get; set; }
        string Code { get; set; }
        decimal NonFacilityFee { get; set; }
        decimal MalpracticeRVU { get; set; }
        decimal NonFacilityPERVU { get; set; }
        decimal WorkRVU { get; set; }
        decimal NonFacilityTotalRVU { get; set; }
        string Modifier { get; set; }
        decimal FacilityFee { get; set; }
        decimal FacilityPERVU { get; set; }
        decimal FacilityTotalRVU { get; set; }
        object FeeSchedules { get; set; }
    }
}
