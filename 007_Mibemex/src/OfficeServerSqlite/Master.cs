/*
 * Maps rows of the Master table, tying a master ID to customer, office and location IDs. Only
 * OfficeID is required.
 */
namespace OfficeServerSqlite
{
    [System.ComponentModel.DataAnnotations.Schema.Table("Master")]
    public class Master
    {
        /// <summary>
        /// There is no Key attribute here, so Entity Framework's class-name-plus-ID convention
        /// selects MasterID as the key. A length of int.MaxValue leaves strings effectively
        /// unbounded.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string MasterID { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string CustomerID { get; set; }

        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string OfficeID { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string LocationID { get; set; }
    }
}
