/*
 * Entity for one history screen, with its id, its type text and its help text.
 */
namespace ProvidedServer
{
    public partial class historyScreen
    {
        public int historyScreenID { get; set; }
        public string HistoryScreenType { get; set; }
        public string HelpText { get; set; }
    }
}
