/*
 * Contract for one marked element on a document page: element type, category and ID, start and end
 * coordinates, a note, an ordinal, an OtherGUID string and the owning document.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iPoints
    {
        string PointID { get; set; }
        string PageID { get; set; }
        int ElementTypeID { get; set; }
        int ElementCategoryID { get; set; }
        int ElementID { get; set; }
        int StartX { get; set; }
        int StartY { get; set; }
        int EndX { get; set; }
        int EndY { get; set; }
        string Note { get; set; }
        string OtherGUID { get; set; }
        int Ordinal { get; set; }
        string DocumentID { get; set; }
    }
}
