/*
 * Contract for a named security-level setting and its object-typed setting data links.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iUserSecurityLevelSettingsData
    {
        string UserSecurityLevelSettingID { get; set; }

        string UserSecurityLevelSettingName { get; set; }

        object UserSecurityLevelSettingData { get; set; }
    }
}
