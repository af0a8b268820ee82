/*
 * Entity for one element, with its id, its type id, a description and a display order.
 */
namespace ProvidedServer
{
    public partial class MDMElements
    {
        public int ElementID { get; set; }
        public int TypeID { get; set; }
        public string Description { get; set; }
        public int DisplayOrder { get; set; }
    }
}
