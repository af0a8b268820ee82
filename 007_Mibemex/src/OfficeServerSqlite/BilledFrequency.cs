/*
 * Maps a billed-frequency list owned by an office and optionally tied to a provider and specialty,
 * with the list content kept as an opaque byte array. The office and provider references are
 * virtual for lazy loading and are also reachable through iBilledFrequency as object, where a
 * wrongly typed value throws InvalidCastException on set.
 */
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServerSqlite
{
    [Table("BilledFrequency")]
    public class BilledFrequency : iBilledFrequency
    {
        object iBilledFrequency.Offices
        {
            get { return Offices; }
            set { Offices = (Offices)value; }
        }

        object iBilledFrequency.ProvidersAttending
        {
            get { return ProvidersAttending; }
            set { ProvidersAttending = (ProvidersAttending)value; }
        }

        [StringLength(int.MaxValue)]
        public string BilledFrequencyID { get; set; }

        [Required]
        [StringLength(int.MaxValue)]
        public string OfficeID { get; set; }

        /// <summary>
        /// ProviderID and SpecialtyID carry no Required, so rows without them pass validation.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string ProviderID { get; set; }

        [StringLength(int.MaxValue)]
        public string SpecialtyID { get; set; }

        [StringLength(int.MaxValue)]
        public string BilledFrequencyListName { get; set; }

        [MaxLength(int.MaxValue)]
        public byte[] BilledFrequencyData { get; set; }

        public virtual Offices Offices { get; set; }

        public virtual ProvidersAttending ProvidersAttending { get; set; }
    }
}
