/*
 * Records one point placed on a page: its key, the required page and document IDs, three integer
 * element identifiers, start and end X and Y values, a required note, an OtherGUID string and an
 * ordinal, with a link back to its Pages object.
 */
using Mibemex.DataAccess.Office;
using System.ComponentModel.DataAnnotations;

namespace OfficeServer
{
    public class Points : iPoints
    {
        [Key]
        [StringLength(50)]
        public string PointID { get; set; }
        [Required]
        [StringLength(50)]
        public string PageID { get; set; }
        public int ElementTypeID { get; set; }
        public int ElementCategoryID { get; set; }
        public int ElementID { get; set; }
        public int StartX { get; set; }
        public int StartY { get; set; }
        public int EndX { get; set; }
        public int EndY { get; set; }
        /// <summary>
        /// Required on Note rejects null and, by default, an empty string.
        /// </summary>
        [Required]
        public string Note { get; set; }
        [StringLength(50)]
        public string OtherGUID { get; set; }
        public int Ordinal { get; set; }
        [Required]
        [StringLength(50)]
        public string DocumentID { get; set; }

        public virtual Pages Pages { get; set; }
    }
}
