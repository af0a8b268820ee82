/*
 * Entity holding a version and a subversion, both stored as strings.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class DatabaseVersion
    {
        public string Version { get; set; }
        public string SubVersion { get; set; }
    }
}
