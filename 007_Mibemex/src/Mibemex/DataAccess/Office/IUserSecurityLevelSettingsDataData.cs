/*
 * Contract joining one security level to one setting by their IDs, with a Selected flag for that
 * pairing.
 */
namespace Mibemex.DataAccess.Office
{
    public interface iUserSecurityLevelSettingsDataData
    {
        string UserSecurityLevelSettingDataID { get; set; }

        string UserSecurityLevelID { get; set; }

        string UserSecurityLevelSettingID { get; set; }

        bool Selected { get; set; }

        object UserSecurityLevels { get; set; }

        object UserSecurityLevelSettings { get; set; }
    }
}
