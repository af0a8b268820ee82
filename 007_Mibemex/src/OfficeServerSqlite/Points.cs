/*
 * Records one mark on a page: its element type, category and ID, a rectangle given by start and
 * end coordinates, a required note, and an ordinal. It has no explicit interface members and no
 * constructor, so Pages is null until assigned or loaded.
 */
namespace OfficeServerSqlite
{
    public class Points : global::Mibemex.DataAccess.Office.iPoints
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string PointID { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string PageID { get; set; }
        public int ElementTypeID { get; set; }
        public int ElementCategoryID { get; set; }
        public int ElementID { get; set; }
        /// <summary>
        /// The coordinates are plain ints with no check, so StartX may exceed EndX and negative
        /// values are accepted.
        /// </summary>
        public int StartX { get; set; }
        public int StartY { get; set; }
        public int EndX { get; set; }
        public int EndY { get; set; }
        /// <summary>
        /// Plain Required rejects an empty or whitespace Note as well as null during validation, so
        /// each point needs non-empty note text.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Note { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string OtherGUID { get; set; }
        public int Ordinal { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string DocumentID { get; set; }

        public virtual Pages Pages { get; set; }
    }
}
