/*
 * Pairs a security-level setting's string ID with its name; nothing validates either value.
 */
namespace ProvidedServer
{
    public partial class UserSecurityLevelSettings
    {
    
        public string UserSecurityLevelSettingID { get; set; }
        public string UserSecurityLevelSettingName { get; set; }

    }
}
