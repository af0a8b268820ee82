/*
 * Contract for a named user security level whose settings and setting data are stored as byte
 * arrays, with revision tracking and user links.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public interface iUserSecurityLevels
    {
        string UserSecurityLevelID { get; set; }
        string UserSecurityLevelName { get; set; }
        byte[] UserSecuritySettings { get; set; }
        byte[] UserSecuritySettingsData { get; set; }
        int Revision { get; set; }
        DateTime? RevisionDate { get; set; }
        object Users { get; set; }
        object UserSecurityLevelSettingData { get; set; }
    }
}
