/*
 * Entity for one history type, with its id, its name, its help text and a history screen id.
 */
namespace ProvidedServer
{
    public partial class HistoryTypes
    {
        public int TypeID { get; set; }
        public string HistoryType { get; set; }
        public string HelpText { get; set; }
        public int HistoryScreenID { get; set; }
    }
}
