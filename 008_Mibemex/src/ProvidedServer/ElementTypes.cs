/*
 * Entity that names an element type by a numeric id and its type text.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class ElementTypes
    {
        public int ElementTypesID { get; set; }
        public string Type { get; set; }
    }
}
