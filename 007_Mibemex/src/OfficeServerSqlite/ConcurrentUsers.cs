namespace OfficeServerSqlite
{
    /// <summary>
    /// One row per running copy counted against a licence's concurrent-user limit.
    /// </summary>
    public class ConcurrentUsers
    {

        public int id { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string LicenseID { get; set; }

        public int timestamp { get; set; }

    }
}
