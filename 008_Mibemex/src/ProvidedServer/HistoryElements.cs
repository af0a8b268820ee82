/*
 * Entity for one history element, with its id, an optional type id, its text and its help text.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class HistoryElements
    {
        public int HistoryElementID { get; set; }
        public Nullable<int> TypeID { get; set; }
        public string Element { get; set; }
        public string HelpText { get; set; }
    }
}
