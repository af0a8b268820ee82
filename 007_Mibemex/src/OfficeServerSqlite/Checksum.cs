/*
 * Maps rows of the Checksum table, each holding a required byte-array checksum, an ID and an
 * optional timestamp.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;


namespace OfficeServerSqlite
{
    [Table("Checksum")]
    public class Checksum
    {
        /// <summary>
        /// C# forbids a member with the same name as its class, so the property is Checksum1 and
        /// Column maps it back to the Checksum column.
        /// </summary>
        [Column("Checksum")]
        [Required()]
        [MaxLength(int.MaxValue)]
        public byte[] Checksum1 { get; set; }
        [DatabaseGenerated(DatabaseGeneratedOption.None)]
        public int ID { get; set; }
        public Nullable<System.DateTime> Timestamp { get; set; }
    }
}
