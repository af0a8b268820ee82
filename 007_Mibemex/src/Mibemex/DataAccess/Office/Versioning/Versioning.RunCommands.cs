/*
 * Runs lists of SQL commands in one transaction and stamps the database version inside that same
 * transaction. It also builds reusable command lists for dropping constraints and for extending
 * date ranges. The IEnumerable overload copies the commands to an array and calls the array
 * overload, which executes them in order on one reused SqlCommand.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        void RunCommands(SqlConnection connection, int MajorVersion, int MinorVersion, IEnumerable<string> commands, Dictionary<int, int> CustomTimeouts = null)
        {
            RunCommands(connection, MajorVersion, MinorVersion, commands.ToArray(), CustomTimeouts);
        }

        void RunCommands(SqlConnection connection, int MajorVersion, int MinorVersion, string[] commands, Dictionary<int, int> CustomTimeouts = null)
        {
            // An empty list returns before any transaction starts, so no version is recorded for
            // it.
            if (commands.Length == 0) return;

            SqlTransaction trans = connection.BeginTransaction();

            var cmdTxt = commands[0];
            // CustomTimeouts maps a command's index to its timeout in seconds. When the dictionary
            // is null the timeout is never set, so the SqlCommand keeps its own default and not
            // DEFAULT_COMMAND_TIMEOUT.
            int CommandTimeout = DEFAULT_COMMAND_TIMEOUT;

            try
            {
                var cmd = new SqlCommand(cmdTxt, connection, trans);
                if (CustomTimeouts != null)
                {
                    if (!CustomTimeouts.TryGetValue(0, out CommandTimeout))
                        CommandTimeout = DEFAULT_COMMAND_TIMEOUT;
                    cmd.CommandTimeout = CommandTimeout;
                }

                cmd.ExecuteNonQuery();
                // Example: four commands with CustomTimeouts {2: 600} run with
                // DEFAULT_COMMAND_TIMEOUT, DEFAULT_COMMAND_TIMEOUT, 600 and
                // DEFAULT_COMMAND_TIMEOUT; the last value set also applies to SetDBVersion.
                for (int i = 1; i < commands.Length; i++)
                {
                    if (CustomTimeouts != null)
                    {
                        if (!CustomTimeouts.TryGetValue(i, out CommandTimeout))
                            CommandTimeout = DEFAULT_COMMAND_TIMEOUT;
                        cmd.CommandTimeout = CommandTimeout;
                    }

                    cmd.CommandText = commands[i];
                    cmd.ExecuteNonQuery();
                }

                // The version stamp uses the same command and transaction, so it commits only when
                // every command has succeeded.
                SetDBVersion(cmd, MajorVersion, MinorVersion);

                trans.Commit();
            }
            catch (Exception ex)
            {
                // Rolls back every command of this call before the exception is rethrown to the
                // caller.
                trans.Rollback();
                throw ex;
            }
        }

        /// <summary>
        /// Returns two commands for the given table and columns, with the default-constraint drop
        /// first.
        /// </summary>
        List<string> GetDropConstraintCommands(string TableName, string[] Columns)
        {
            return new List<string> { GetDropDefaultConstraints(TableName, Columns), GetDropNonDefaultConstraints(TableName, Columns) };
        }

        List<string> GetCovidExtensionCommands(DateTime dtOldEnd, DateTime dtnewEnd)
        {
            List<string> sqlCmds = new List<string>();

            // The dates become quoted SQL literals: the old and new end dates are set to
            // 23:59:00.000, and the day after the new end is set to midnight.
            string OldParam = "'" + dtOldEnd.ToString("yyyy-MM-dd") + " 23:59:00.000'";
            string NewParam = "'" + dtnewEnd.ToString("yyyy-MM-dd") + " 23:59:00.000'";

            DateTime dtNextDay = dtnewEnd.AddDays(1);
            string NewNextDay = "'" + dtNextDay.ToString("yyyy-MM-dd") + " 00:00:00.000'";

            // Rows in QuestionTypes and CPTCodes move only when their EndDate equals the old end
            // literal exactly; questions 18 and 19 are set to begin the day after the new end.
            sqlCmds.Add("UPDATE TeachingPhysicianQuestions SET EndDate = " + NewParam + @" WHERE MasterID = '16' or MasterID = '20';
                                     UPDATE TeachingPhysicianQuestions SET BeginDate = " + NewNextDay + @" WHERE MasterID = '18' or MasterID = '19';
                                     UPDATE QuestionTypes SET EndDate = " + NewParam + " WHERE EndDate = " + OldParam + @";
                                     UPDATE CPTCodes SET EndDate = " + NewParam + " WHERE EndDate = " + OldParam + ";");

            // When the day after the new end falls in a later year than the old end, questions 18
            // and 19 also get an end date on the last day of that later year.
            if (dtOldEnd.Year < dtNextDay.Year)
            {
                string sYearEndDate = "'" + dtNextDay.Year.ToString() + @"-12-31 23:59:00.000'";

                sqlCmds.Add("UPDATE TeachingPhysicianQuestions SET EndDate = " + sYearEndDate + @" WHERE MasterID = '18' or MasterID = '19'");
            }

            return sqlCmds;
        }
    }
}
