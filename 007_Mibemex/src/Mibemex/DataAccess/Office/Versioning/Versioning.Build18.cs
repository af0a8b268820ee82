/*
 * Runs the build 14 step on the connection, then returns SQL that sets the stored database version
 * to 18.0.
 */
using System;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        #region .. build 18 ..
        private string build18(dynamic connection)
        {
            // The string that build14 returns is ignored, so only its work on the connection
            // carries over.
            build14(connection);
            return @"UPDATE DatabaseVersion SET Version='18.0';";
        }
        #endregion
    }
}
