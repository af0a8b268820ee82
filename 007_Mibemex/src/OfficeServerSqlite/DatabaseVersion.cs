/*
 * Maps the DatabaseVersion table, keyed by the Version string, with a required SubVersion stored
 * beside it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServerSqlite
{
    [Table("DatabaseVersion")]
    public class DatabaseVersion
    {
        [Key()]
        [StringLength(int.MaxValue)]
        public string Version { get; set; }

        [Required()]
        [StringLength(int.MaxValue)]
        public string SubVersion { get; set; }
    }
}
