/*
 * Maps a stored image as a required byte array with the pages that use it; the constructor starts
 * Pages as an empty set.
 */
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Mibemex.DataAccess.Office.Images;

namespace OfficeServerSqlite
{
    public class Images : iImages
    {
        public Images()
        {
            Pages = new HashSet<Pages>();
        }

        [Key]
        [StringLength(int.MaxValue)]
        public string ImageID { get; set; }

        /// <summary>
        /// Required only rejects null here, so an empty array passes validation.
        /// </summary>
        [Required]
        [MaxLength(int.MaxValue)]
        public byte[] PhysicalImage { get; set; }

        public virtual ICollection<Pages> Pages { get; set; }
    }
}
