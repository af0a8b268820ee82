/*
 * Entity row with an ID key, a UID of at most 128 characters, required Content of any length, a
 * DB_Action of at most 25 characters and an optional Timestamp.
 */
namespace OfficeServerSqlite
{
    using System;
    using System.ComponentModel.DataAnnotations;

    public class One
    {

        public int ID { get; set; }

        [Required]
        [StringLength(128)]
        public string UID { get; set; }

        [Required]
        [StringLength(2147483647)]
        public string Content { get; set; }

        [Required]
        [StringLength(25)]
        public string DB_Action { get; set; }
        public Nullable<System.DateTime> Timestamp { get; set; }

    }
}
