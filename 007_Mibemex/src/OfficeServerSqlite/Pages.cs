/*
 * Describes one page of a document: PageID is its key, DocumentID and ImageID are required string
 * references, and Points holds the marks placed on it. The explicit iPages members cast assigned
 * values to Images or ICollection<Points> and throw InvalidCastException on any other type.
 */
using System.Collections.Generic;

namespace OfficeServerSqlite
{
    public class Pages : global::Mibemex.DataAccess.Office.iPages
    {
        object global::Mibemex.DataAccess.Office.iPages.Images { get => Images; set => Images = (Images)value; }
        object global::Mibemex.DataAccess.Office.iPages.Points { get => Points; set => Points = (ICollection<Points>)value; }
        /// <summary>
        /// Points starts empty rather than null on a new page, while Images and Documents start
        /// null.
        /// </summary>
        public Pages()
        {
            this.Points = new HashSet<Points>();
        }

        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string DocumentID { get; set; }
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string PageID { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string ImageID { get; set; }
        public int PageNumber { get; set; }

        public virtual Documents Documents { get; set; }
        public virtual Images Images { get; set; }
        public virtual ICollection<Points> Points { get; set; }
    }
}
