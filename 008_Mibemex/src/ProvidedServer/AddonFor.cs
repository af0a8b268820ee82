/*
 * Entity that pairs an addon code with a base code, both strings, under begin and end dates.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class AddonFor
    {
        public System.DateTime BeginDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public string Addon { get; set; }
        public string Base { get; set; }
    }
}
