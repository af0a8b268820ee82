/*
 * Pairs a security level's string ID with its name; neither property is validated.
 */
namespace ProvidedServer
{
    public partial class UserSecurityLevels
    {
    
        public string UserSecurityLevelID { get; set; }
        public string UserSecurityLevelName { get; set; }

    }
}
