/*
 * Tracks a session by sessionID, tied to a required licenseID, with its last timestamp kept as a
 * 32-bit integer.
 */
namespace OfficeServerSqlite
{
    public class sessions
    {

        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string sessionID { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string licenseID { get; set; }

        public int lastTimestamp { get; set; }

    }
}
