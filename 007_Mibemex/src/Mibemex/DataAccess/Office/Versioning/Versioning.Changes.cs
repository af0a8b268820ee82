/*
 * Keeps the ordered list of database upgrade steps and the helpers those steps use to change a SQL
 * Server schema. Each Change pairs a target ComparableVersion with a script run on an open
 * SqlConnection. Older steps that return SQL text are wrapped by StringChange, so every entry has
 * the same shape. The helper methods build T-SQL that drops the default and other constraints of
 * given columns. AddIndexCreationCommands with GetIndexDropAdd capture the indexes on those
 * columns as drop and create commands, so the indexes can be dropped and then created again.
 * RunDatabaseScript runs a script file outside the step list, or saves it for running by hand, and
 * ProgressState moves a progress window from a read phase to a write phase.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.Versioning
{
    /// <summary>
    /// One upgrade step: the version it brings a database to and the script that does it.
    /// </summary>
    public class Change
    {
        /// <summary>
        /// The version the database reports once Script has run.
        /// </summary>
        public ComparableVersion Version;
        /// <summary>
        /// Receives an open connection; everything the step does goes through it.
        /// </summary>
        public Action<SqlConnection> Script;

        public Change(ComparableVersion version, Action<SqlConnection> script)
        {
            Version = version;
            Script = script;
        }
    }

    public partial class Versioning
    {
        /// <summary>
        /// The office database version this program is written for.
        /// </summary>
        public static ComparableVersion cvOfficeVersion = new ComparableVersion(88, 0);

        /// <summary>
        /// The Provided database version this program is written for.
        /// </summary>
        public static ComparableVersion cvProvidedVersion = new ComparableVersion(125, 5);

        /// <summary>
        /// A read-only view of the static field; the field itself stays public and assignable.
        /// </summary>
        public static ComparableVersion ProvidedVersion
        {
            get { return cvProvidedVersion; }
        }

        /// <summary>
        /// Every upgrade step, oldest first. Office steps end at 88 and Provided steps start at
        /// 125, so RunChanges picks only the steps of the database it is given. build14 is run by
        /// build18, and build32 changes nothing.
        /// </summary>
        public List<Change> changes;

        /// <summary>
        /// Each instance builds its own list, in the order the steps must run.
        /// </summary>
        public Versioning()
        {
            // Steps up to 46 return SQL text and go through StringChange; from 48 on, each method
            // takes the connection and does all its own work.
            changes = new List<Change>
            {
                StringChange(8, 0, buildUpdate),
                StringChange(9, 0, build9),
                StringChange(11, 0, build11),
                StringChange(12, 0, build12),
                StringChange(13, 0, build13),
                StringChange(16, 0, build16),
                StringChange(18, 0, build18),
                StringChange(19, 0, build19),
                StringChange(23, 0, build23),
                StringChange(24, 0, build24),
                StringChange(25, 0, build25),
                StringChange(28, 0, build28),
                StringChange(30, 0, build30),
                StringChange(42, 0, build42),
                StringChange(43, 0, build43),
                StringChange(44, 0, build44),
                StringChange(46, 0, build46),
                new Change(new ComparableVersion(48, 0), build48),
                new Change(new ComparableVersion(49, 0), build49),
                new Change(new ComparableVersion(50, 0), build50),
                new Change(new ComparableVersion(51, 0), build51),
                new Change(new ComparableVersion(52, 0), build52),
                new Change(new ComparableVersion(53, 0), build53),
                new Change(new ComparableVersion(54, 0), build54),
                new Change(new ComparableVersion(55, 0), build55),
                new Change(new ComparableVersion(57, 2), build57Sub2),
                new Change(new ComparableVersion(57, 3), build57Sub3),
                new Change(new ComparableVersion(57, 4), build57Sub4),
                new Change(new ComparableVersion(58, 0), build58),
                new Change(new ComparableVersion(59, 0), build59),
                new Change(new ComparableVersion(60, 0), build60),
                new Change(new ComparableVersion(61, 0), build61),
                new Change(new ComparableVersion(61, 1), build61Sub1),
                new Change(new ComparableVersion(61, 2), build61Sub2),
                new Change(new ComparableVersion(62, 0), build62),
                new Change(new ComparableVersion(62, 1), build62Sub1),
                new Change(new ComparableVersion(63, 0), build63),
                new Change(new ComparableVersion(63, 1), build63Sub1),
                new Change(new ComparableVersion(64, 0), build64),
                new Change(new ComparableVersion(64, 1), build64Sub1),
                new Change(new ComparableVersion(65, 0), build65),
                new Change(new ComparableVersion(66, 0), build66),
                new Change(new ComparableVersion(67, 0), build67),
                new Change(new ComparableVersion(68, 0), build68),
                new Change(new ComparableVersion(69, 1), build69Sub1),
                new Change(new ComparableVersion(70, 0), build70),
                new Change(new ComparableVersion(70, 1), build70Sub1),
                new Change(new ComparableVersion(71, 0), build71),
                new Change(new ComparableVersion(71, 1), build71Sub1),
                new Change(new ComparableVersion(71, 2), build71Sub2),
                new Change(new ComparableVersion(72, 1), build72Sub1),
                new Change(new ComparableVersion(73, 0), build73),
                new Change(new ComparableVersion(74, 0), build74),
                new Change(new ComparableVersion(75, 0), build75),
                new Change(new ComparableVersion(76, 0), build76),
                new Change(new ComparableVersion(77, 0), build77),
                new Change(new ComparableVersion(78, 0), build78),
                new Change(new ComparableVersion(78, 1), build78Sub1),
                new Change(new ComparableVersion(79, 0), build79),
                new Change(new ComparableVersion(79, 1), build79Sub1),
                new Change(new ComparableVersion(80, 0), build80),
                new Change(new ComparableVersion(80, 1), build80Sub1),
                new Change(new ComparableVersion(81, 0), build81),
                new Change(new ComparableVersion(81, 1), build81Sub1),
                new Change(new ComparableVersion(81, 2), build81Sub2),
                new Change(new ComparableVersion(81, 3), build81Sub3),
                new Change(new ComparableVersion(82, 0), build82),
                new Change(new ComparableVersion(83, 0), build83),
                new Change(new ComparableVersion(84, 0), build84),
                new Change(new ComparableVersion(85, 0), build85),
                new Change(new ComparableVersion(86, 0), build86),
                new Change(new ComparableVersion(87, 0), build87),
                new Change(new ComparableVersion(87, 1), build87Sub1),
                new Change(new ComparableVersion(88, 0), build88),
                new Change(new ComparableVersion(125, 2), provV125Sub2),
                new Change(new ComparableVersion(125, 3), provV125Sub3),
                new Change(new ComparableVersion(125, 4), provV125Sub4),
                new Change(new ComparableVersion(125, 5), provV125Sub5),
            };
        }

        /// <summary>
        /// The older steps hand back the SQL that finishes them (the version row, sometimes more);
        /// the change runs it right after the step.
        /// </summary>
        private Change StringChange(int MajorVersion, int MinorVersion, Func<SqlConnection, string> build)
        {
            // The lambda keeps build and runs it when the change runs, not when the list is built.
            return new Change(new ComparableVersion(MajorVersion, MinorVersion), connection =>
            {
                string sql = build(connection);
                // Null, empty or blank text means the step had nothing left to run.
                if (!string.IsNullOrWhiteSpace(sql))
                {
                    // Runs on the same connection that build just used.
                    using (SqlCommand command = getCommand(sql, connection))
                    {
                        command.ExecuteNonQuery();
                    }
                }
            });
        }

        /// <summary>
        /// Runs a T-SQL script file (batches split on GO lines) against the Provided database, or
        /// the office database when isProvided is false. With saveScript the script is not run but
        /// saved where the user chooses, to run it by hand. Returns true when every batch ran.
        /// </summary>
        public static bool RunDatabaseScript(bool isProvided, out bool scriptSaved, string scriptFile, bool saveScript, Form parentForm)
        {
            // Stays false unless the user confirms the save dialog.
            scriptSaved = false;
            if (saveScript)
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    // The dialog offers the script's own file name.
                    dialog.FileName = System.IO.Path.GetFileName(scriptFile);
                    dialog.Filter = "SQL Script (*.sql)|*.sql";
                    if (dialog.ShowDialog(parentForm) == DialogResult.OK)
                    {
                        // Overwrites any file already at the chosen path.
                        System.IO.File.Copy(scriptFile, dialog.FileName, true);
                        scriptSaved = true;
                    }
                }
                // Nothing ran, so this returns false even when the script was saved; callers tell
                // the two cases apart by scriptSaved.
                return false;
            }

            // GO is a client-side batch separator that SQL Server does not accept, so it is cut
            // out here. Multiline lets ^ and $ match at each line, so only a line holding GO
            // alone, in any case and with an optional semicolon, splits the text. "CREATE TABLE a
            // (x int)\nGO\nINSERT ..." gives two batches, while "GOTO" or a GO inside another line
            // does not split.
            string[] batches = Regex.Split(System.IO.File.ReadAllText(scriptFile), @"^\s*GO\s*;?\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase);

            SqlConnection connection;
            if (isProvided)
            {
                SqlConnectionStringBuilder builder = Provided.clsProvided.GetSqlConnectionStringBuilder();
                // Without connection settings nothing runs and false is returned.
                if (builder == null) return false;
                connection = new SqlConnection(builder.ConnectionString);
                // Opening happens before the try block, so a failure here reaches the caller
                // rather than being logged.
                connection.Open();
            }
            else
            {
                // The office connection is built from the settings stored under these keys.
                SQLServer office = new SQLServer(MibemexVariables.GetData<bool>("IsWindowsAuthentication"));
                office.Path = MibemexVariables.GetData<string>("OfficePath");
                office.Database = MibemexVariables.GetData<string>("OfficeDatabase");
                office.Username = MibemexVariables.GetData<string>("OfficeUsername");
                office.Password = MibemexVariables.GetData<string>("OfficePassword");
                office.OpenConnection();
                connection = office.sql_Connection;
            }

            try
            {
                // The using disposes the connection whichever branch opened it, after the last
                // batch or on failure.
                using (connection)
                {
                    // Blank pieces, such as the one after a trailing GO, are skipped.
                    foreach (string batch in batches.Where(b => !string.IsNullOrWhiteSpace(b)))
                    {
                        using (SqlCommand command = new SqlCommand(batch, connection))
                        {
                            // Each batch gets INDEX_TIMEOUT instead of the default command
                            // timeout.
                            command.CommandTimeout = INDEX_TIMEOUT;
                            // The batches are not wrapped in a transaction, so those that ran
                            // before a failing one stay applied.
                            command.ExecuteNonQuery();
                        }
                    }
                }
                return true;
            }
            catch (Exception err)
            {
                // The error is logged and the caller gets false.
                Mibemex.Dialog.frmError.logException(err);
                return false;
            }
        }

        /// <summary>
        /// Writes the version row with the command of the step, so it is part of the step's
        /// transaction.
        /// </summary>
        void SetDBVersion(SqlCommand cmd, int MajorVersion, int MinorVersion)
        {
            // There is no WHERE, so every row of DatabaseVersion takes the new values; both
            // numbers go in as text.
            cmd.CommandText = "UPDATE DatabaseVersion SET Version=@Version, SubVersion=@SubVersion;";
            // Clears parameters left on the shared command by the step's earlier statements.
            cmd.Parameters.Clear();
            cmd.Parameters.AddWithValue("@Version", MajorVersion.ToString());
            cmd.Parameters.AddWithValue("@SubVersion", MinorVersion.ToString());
            cmd.ExecuteNonQuery();
            // Leaves the command without parameters for the step's next statement.
            cmd.Parameters.Clear();
        }

        private static string SqlText(string value)
        {
            // Example: O'Brien gives N'O''Brien', a Unicode literal with the quote doubled.
            return "N'" + value.Replace("'", "''") + "'";
        }

        private static string SqlColumnList(string[] Columns)
        {
            // Example: ["Name", "Code"] gives N'Name',N'Code' for an IN list.
            return string.Join(",", Columns.Select(SqlText));
        }

        /// <summary>
        /// SQL that drops the default constraints of the given columns of a table.
        /// </summary>
        string GetDropDefaultConstraints(string TableName, string[] Columns)
        {
            // The SELECT appends one ALTER TABLE ... DROP CONSTRAINT per matching row onto the
            // variable, with names bracketed by QUOTENAME, and sp_executesql runs them all at
            // once. With no default constraints the variable stays empty and nothing is dropped.
            return @"DECLARE @dropDefaults nvarchar(max) = N'';
                     SELECT @dropDefaults = @dropDefaults + N'ALTER TABLE ' + QUOTENAME(OBJECT_SCHEMA_NAME(dc.parent_object_id)) + N'.' + QUOTENAME(OBJECT_NAME(dc.parent_object_id)) + N' DROP CONSTRAINT ' + QUOTENAME(dc.name) + N';'
                     FROM sys.default_constraints dc
                     INNER JOIN sys.columns c ON c.object_id = dc.parent_object_id AND c.column_id = dc.parent_column_id
                     WHERE dc.parent_object_id = OBJECT_ID(" + SqlText(TableName) + @") AND c.name IN (" + SqlColumnList(Columns) + @");
                     EXEC sp_executesql @dropDefaults;";
        }

        /// <summary>
        /// SQL that drops the other constraints (foreign keys first, then primary keys, unique and
        /// check constraints) that use any of the given columns of a table.
        /// </summary>
        string GetDropNonDefaultConstraints(string TableName, string[] Columns)
        {
            // The shared FROM and WHERE used by both SELECTs below; a constraint matches when any
            // one of its columns is in the list.
            string constraints = @"FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS tc
                     WHERE tc.TABLE_NAME = " + SqlText(TableName) + @"
                       AND EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.CONSTRAINT_COLUMN_USAGE ccu
                                   WHERE ccu.CONSTRAINT_NAME = tc.CONSTRAINT_NAME AND ccu.TABLE_NAME = tc.TABLE_NAME
                                     AND ccu.COLUMN_NAME IN (" + SqlColumnList(Columns) + @"))";
            // One drop statement per constraint, with schema and names bracketed by QUOTENAME.
            string dropText = @"N'ALTER TABLE ' + QUOTENAME(tc.TABLE_SCHEMA) + N'.' + QUOTENAME(tc.TABLE_NAME) + N' DROP CONSTRAINT ' + QUOTENAME(tc.CONSTRAINT_NAME) + N';'";
            // Foreign keys are collected first, so they are dropped before any primary key or
            // unique constraint they may rely on.
            return @"DECLARE @dropConstraints nvarchar(max) = N'';
                     SELECT @dropConstraints = @dropConstraints + " + dropText + @"
                     " + constraints + @" AND tc.CONSTRAINT_TYPE = 'FOREIGN KEY';
                     SELECT @dropConstraints = @dropConstraints + " + dropText + @"
                     " + constraints + @" AND tc.CONSTRAINT_TYPE <> 'FOREIGN KEY';
                     EXEC sp_executesql @dropConstraints;";
        }

        /// <summary>
        /// The commands are appended rather than run, so they run in the order the calls were made.
        /// </summary>
        void AddDropConstraintCommands(List<string> commands, string TableName, params string[] Columns)
        {
            commands.AddRange(GetDropConstraintCommands(TableName, Columns));
        }

        /// <summary>
        /// Reads from the live schema every index of the table that uses one of the columns, as a
        /// key or included column, and records for each its drop command (key) and the command
        /// that creates it again (value). Indexes already recorded are kept as they are.
        /// </summary>
        void AddIndexCreationCommands(Dictionary<string, Dictionary<string, string>> tablesWithIndexes, SqlConnection conn, string TableName, string[] Columns)
        {
            Dictionary<string, string> indexes;
            // Each table gets one inner map, made on its first call and filled further by later
            // calls for other columns.
            if (!tablesWithIndexes.TryGetValue(TableName, out indexes))
            {
                indexes = new Dictionary<string, string>();
                tablesWithIndexes.Add(TableName, indexes);
            }

            // Per index: name, clustered, unique, primary key, unique constraint and filter.
            var found = new List<Tuple<string, bool, bool, bool, bool, string>>();
            // Per index, its columns in order: name, descending and included.
            var indexColumns = new Dictionary<string, List<Tuple<string, bool, bool>>>();
            // Types 1 and 2 are clustered and nonclustered rowstore indexes. The ordering puts key
            // columns before included ones, each in the index's own order, so the rebuilt key list
            // keeps that order.
            using (SqlCommand cmd = new SqlCommand(@"SELECT i.name, i.type, i.is_unique, i.is_primary_key, i.is_unique_constraint, i.filter_definition,
                                                            c.name AS column_name, ic.is_descending_key, ic.is_included_column
                                                     FROM sys.indexes i
                                                     INNER JOIN sys.index_columns ic ON ic.object_id = i.object_id AND ic.index_id = i.index_id
                                                     INNER JOIN sys.columns c ON c.object_id = ic.object_id AND c.column_id = ic.column_id
                                                     WHERE i.object_id = OBJECT_ID(@table) AND i.type IN (1, 2)
                                                     ORDER BY i.type, i.name, ic.is_included_column, ic.key_ordinal, ic.index_column_id", conn))
            {
                cmd.Parameters.AddWithValue("@table", TableName);
                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string name = reader.GetString(0);
                        // The first row of an index records its properties, and every row adds one
                        // column.
                        if (!indexColumns.ContainsKey(name))
                        {
                            indexColumns.Add(name, new List<Tuple<string, bool, bool>>());
                            found.Add(Tuple.Create(name, Convert.ToInt32(reader[1]) == 1, reader.GetBoolean(2), reader.GetBoolean(3), reader.GetBoolean(4),
                                reader.IsDBNull(5) ? null : reader.GetString(5)));
                        }
                        indexColumns[name].Add(Tuple.Create(reader.GetString(6), reader.GetBoolean(7), reader.GetBoolean(8)));
                    }
                }
            }

            // Bracketed with any ] doubled, so the name can be put into SQL text.
            string table = "[" + TableName.Replace("]", "]]") + "]";
            foreach (var index in found)
            {
                var cols = indexColumns[index.Item1];
                // Indexes that touch none of the given columns are left alone; column names match
                // without regard to case.
                if (!cols.Any(c => Columns.Contains(c.Item1, StringComparer.OrdinalIgnoreCase)))
                    continue;

                string name = "[" + index.Item1.Replace("]", "]]") + "]";
                string clustered = index.Item2 ? "CLUSTERED" : "NONCLUSTERED";
                string keys = string.Join(", ", cols.Where(c => !c.Item3).Select(c => "[" + c.Item1.Replace("]", "]]") + "]" + (c.Item2 ? " DESC" : " ASC")));
                string drop, create;
                // Primary keys and unique constraints must be dropped and created with ALTER TABLE
                // rather than DROP INDEX, and they are built here without INCLUDE or a filter.
                if (index.Item4 || index.Item5)
                {
                    drop = "ALTER TABLE " + table + " DROP CONSTRAINT " + name;
                    create = "ALTER TABLE " + table + " ADD CONSTRAINT " + name + (index.Item4 ? " PRIMARY KEY " : " UNIQUE ") + clustered + " (" + keys + ")";
                }
                else
                {
                    drop = "DROP INDEX " + name + " ON " + table;
                    create = "CREATE " + (index.Item3 ? "UNIQUE " : "") + clustered + " INDEX " + name + " ON " + table + " (" + keys + ")";
                    var included = cols.Where(c => c.Item3).Select(c => "[" + c.Item1.Replace("]", "]]") + "]").ToList();
                    if (included.Count > 0)
                        create += " INCLUDE (" + string.Join(", ", included) + ")";
                    // The filter text from sys.indexes is used as stored.
                    if (index.Item6 != null)
                        create += " WHERE " + index.Item6;
                }
                // The drop text is the key, so an index recorded by an earlier call keeps its
                // first create command.
                if (!indexes.ContainsKey(drop))
                    indexes.Add(drop, create);
            }
        }

        /// <summary>
        /// Turns the recorded indexes into drop commands (nonclustered before clustered) and create
        /// commands (clustered before nonclustered).
        /// </summary>
        void GetIndexDropAdd(out List<string> indexDrop, out List<string> indexCreate, Dictionary<string, Dictionary<string, string>> tablesWithIndexes)
        {
            indexDrop = new List<string>();
            indexCreate = new List<string>();
            foreach (var table in tablesWithIndexes.Values)
            {
                // Reversing each table's drops puts the nonclustered indexes, which were read
                // after the clustered one, ahead of it; the creates keep the read order.
                indexDrop.AddRange(table.Keys.Reverse());
                indexCreate.AddRange(table.Values);
            }
        }

        /// <summary>
        /// Matches an ampersand that does not already start "&amp;amp;".
        /// </summary>
        private static readonly Regex ampersReg = new Regex(@"[&](?!amp;)", RegexOptions.Compiled);

        /// <summary>
        /// Matches an ampersand escaped more than once ("&amp;amp;", "&amp;amp;amp;"), so it can
        /// be put back to a single "&amp;amp;".
        /// </summary>
        private static readonly Regex fudgedAmpersReg = new Regex(@"&amp;(amp;)+", RegexOptions.Compiled);

        /// <summary>
        /// The procedure rows of a visit as they are matched against its diagnosis rows.
        /// </summary>
        private static XElement SelectRow(XElement row)
        {
            return row;
        }

        private sealed partial class ProgressState
        {
            /// <summary>
            /// Runs on its own thread: shows the window modally until the step closes it.
            /// </summary>
            public void ShowProgress()
            {
                // The bar runs from 0 to 100 because Percent gives a percentage.
                myprog.progAmountComplete.Maximum = 100;
                myprog.Text = "Updating Database (Part 1/2)";
                // ShowDialog blocks this thread until EndWriteProgress closes the window.
                myprog.ShowDialog();
            }

            private int Percent()
            {
                // A zero or negative total shows 0 instead of dividing by zero.
                if (max <= 0) return 0;
                // Example: tot 250 of max 1000 gives 25; values past max are held at 100.
                return Math.Max(0, Math.Min(100, tot * 100 / max));
            }

            public void ReportReadProgress()
            {
                myprog.progAmountComplete.Value = Percent();
                myprog.Text = "Reading: Record " + tot.ToString() + " of " + max.ToString();
            }

            /// <summary>
            /// Ends the read phase and starts the write phase from an empty bar.
            /// </summary>
            public void EndReadProgress()
            {
                // Clearing the bar here lets the write phase start again from 0.
                myprog.progAmountComplete.Value = 0;
                myprog.Text = "Saving to Database (Part 2/2)";
            }

            public void ReportWriteProgress()
            {
                myprog.progAmountComplete.Value = Percent();
                myprog.Text = "Saving: Record " + tot.ToString() + " of " + max.ToString() + " saved";
            }

            public void EndWriteProgress()
            {
                // Closing ends the ShowDialog in ShowProgress, so its thread can finish.
                myprog.Close();
            }
        }
    }
}
