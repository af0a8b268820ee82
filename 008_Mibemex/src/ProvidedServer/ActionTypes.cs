/*
 * Entity for one action type row, with a numeric id, its name, and begin and end dates.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class ActionTypes
    {
        public int ActionTypeID { get; set; }
        public string ActionType { get; set; }
        public System.DateTime BeginDate { get; set; }
        public System.DateTime endDate { get; set; }
    }
}
