/*
 * Redefines the stored procedure getFeesAndRVUs through RunCommands, so the change and the version
 * 88.0 stamp commit or roll back together.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        private void build88(SqlConnection conn)
        {
            List<string> sqlCmds = new List<string>();

            // Both list parameters are inner-joined, so an empty @Modifiers list or a row with a
            // NULL Modifier yields no rows; DISTINCT removes duplicates caused by repeated list
            // items.
            sqlCmds.Add(@"ALTER PROCEDURE [dbo].[getFeesAndRVUs] 
						@FeeScheduleID varchar(50),
						@Procedures StringList READONLY,
						@Modifiers StringList READONLY
					      AS 
						SET NOCOUNT ON;
					
                        SELECT DISTINCT f.* FROM FeeScheduleData f
                        JOIN @Procedures p on p.item = f.Code
                        JOIN @Modifiers m on m.item = f.Modifier
                        WHERE FeescheduleID = @FeeScheduleID");

            RunCommands(conn, 88, 0, sqlCmds);
        }
    }
}
