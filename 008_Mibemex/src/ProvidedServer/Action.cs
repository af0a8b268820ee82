/*
 * Entity for one action row, with an id, a name, and begin and end dates.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class Action
    {
        public int ActionID { get; set; }
        public string ActionName { get; set; }
        /// <summary>
        /// Nullable, so an action row may have no type number.
        /// </summary>
        public Nullable<int> ActionType { get; set; }
        public System.DateTime BeginDate { get; set; }
        public System.DateTime endDate { get; set; }
    }
}
