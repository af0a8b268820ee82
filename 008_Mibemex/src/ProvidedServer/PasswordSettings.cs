/*
 * Entity for one password setting, stored as a string id, a name, a value and an optional selected
 * flag.
 */
namespace ProvidedServer
{
    using System;
    
    public partial class PasswordSettings
    {
        public string PasswordSettingID { get; set; }
        public string PasswordSettingName { get; set; }
        public string PasswordSettingValue { get; set; }
        public Nullable<bool> Selected { get; set; }
    }
}
