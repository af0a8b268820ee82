/*
 * Entity for one risk element, with a user-added flag, optional category and level ids, and a
 * description.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class RiskElements
    {
        public int ElementID { get; set; }
        public bool UserAdded { get; set; }
        public Nullable<int> CategoryID { get; set; }
        public Nullable<int> LevelID { get; set; }
        public string Description { get; set; }
    }
}
