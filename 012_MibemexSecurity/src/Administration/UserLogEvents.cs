using Mibemex.DataAccess.Office.Audit_Trail;

namespace Mibemex.Security.Administration
{
    /// <summary>
    /// Audit-trail action IDs of the directory-user events the Administrator Panel logs.
    /// </summary>
    public static class UserLogEvents
    {
        public const int RemovedUserAccount = (int)LogAction.Deleted;
    }
}
