/*
 * Contract for one numbered page of a document, linked to an image and its points.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iPages
    {
        object Images { get; set; }
        object Points { get; set; }
        string DocumentID { get; set; }
        string PageID { get; set; }
        string ImageID { get; set; }
        int PageNumber { get; set; }
    }
}
