/*
 * Maps administrator credentials to the Administrator table as an entity that also satisfies
 * iAdmin.
 */
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Images;

namespace OfficeServerSqlite
{
    [Table("Administrator")]
    public class Administrator : iAdmin
    {
        [StringLength(int.MaxValue)]
        public string AdministratorID { get; set; }

        /// <summary>
        /// Validation rejects a null, empty or whitespace-only password before saving.
        /// </summary>
        [Required]
        [StringLength(int.MaxValue)]
        public string Password { get; set; }
    }
}
