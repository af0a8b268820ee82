/*
 * Holds provider and user fees and RVU amounts as four decimals.
 */
namespace Mibemex.DataAccess.Office
{
    public struct FeeRVUData
    {
        public decimal ProviderFee, UserFee, ProviderRVU, UserRVU;
    }
}
