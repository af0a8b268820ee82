/*
 * Describes one page of a document: its own key, the required document and image IDs, a page
 * number, and the points placed on it. The constructor starts the Points collection empty, and
 * iPages exposes it as an object whose setter casts back.
 */
using Mibemex.DataAccess.Office;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace OfficeServer
{
    public class Pages : iPages
    {
        public Pages()
        {
            this.Points = new HashSet<Points>();
        }
        [Required]
        [StringLength(50)]
        public string DocumentID { get; set; }
        [Key]
        [StringLength(50)]
        public string PageID { get; set; }
        [Required]
        [StringLength(50)]
        public string ImageID { get; set; }
        public int PageNumber { get; set; }

        public virtual Documents Documents { get; set; }
        public virtual Images Images { get; set; }
        public virtual ICollection<Points> Points { get; set; }

        object iPages.Images { get => Images; set => Images = (Images)value; }
        object iPages.Points { get => Points; set => Points = (ICollection<Points>)value; }
    }
}
