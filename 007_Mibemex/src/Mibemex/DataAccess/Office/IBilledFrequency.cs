/*
 * Contract for a named billed-frequency list held as raw bytes, scoped by office, provider and
 * specialty IDs.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iBilledFrequency
    {
        string BilledFrequencyID { get; set; }
        string OfficeID { get; set; }
        string ProviderID { get; set; }
        string SpecialtyID { get; set; }
        string BilledFrequencyListName { get; set; }
        byte[] BilledFrequencyData { get; set; }
        object Offices { get; set; }
        object ProvidersAttending { get; set; }
    }
}
