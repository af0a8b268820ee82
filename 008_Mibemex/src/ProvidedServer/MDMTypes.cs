/*
 * Entity that names a type by its numeric id and its text.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class MDMTypes
    {
        public int TypeID { get; set; }
        public string Type { get; set; }
    }
}
