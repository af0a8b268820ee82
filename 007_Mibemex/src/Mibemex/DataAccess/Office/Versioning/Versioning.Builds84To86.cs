/*
 * Three numbered database upgrade steps, each building a list of SQL statements and handing it to
 * RunCommands with its build number (84, 85 or 86), a 0 and null. Build 84 adds two security-level
 * settings with a value for every existing level. Build 85 renumbers the questions of one question
 * type. Build 86 moves the ReportOptions Provider column into a new XML column. Each step's
 * statements depend on earlier ones in its list, so their order must be kept.
 */
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        /// <summary>
        /// Each of the two new settings is added in three statements: reset the setting, insert
        /// rows for the fixed levels, then default every remaining level to unselected.
        /// </summary>
        private void build84(SqlConnection conn)
        {
            List<string> sqlOut = new List<string>();
            // Deleting the setting's data rows and the setting first makes the step re-runnable,
            // because the inserts that follow would otherwise repeat existing rows.
            sqlOut.Add(
           @"DELETE FROM UserSecurityLevelSettingData WHERE UserSecurityLevelSettingID = 'cb6c4d56f6a04e1bac7c699fd7fb4b85';
                           DELETE FROM UserSecurityLevelSettings WHERE UserSecurityLevelSettingID = 'cb6c4d56f6a04e1bac7c699fd7fb4b85';
                           INSERT INTO UserSecurityLevelSettings (UserSecurityLevelSettingID, UserSecurityLevelSettingName) VALUES('cb6c4d56f6a04e1bac7c699fd7fb4b85', 'Edit User Office Permissions');");

            // The same three fixed levels always get a row, and the fourth level gets one only
            // when it exists, so no row points at a missing level; in both branches only the
            // second listed level is set to Selected = 1.
            sqlOut.Add(
           @"IF EXISTS (SELECT 1 FROM UserSecurityLevels WHERE UserSecurityLevelID = 'ae0a8e1d39b7437aad7a2f5c44d60739')
                           BEGIN
                               INSERT [UserSecurityLevelSettingData] ([UserSecurityLevelSettingDataID], [UserSecurityLevelID], [UserSecurityLevelSettingID], [Selected]) VALUES 
	                             (N'cb3f0be435ed481d99398ea2e3a66876', N'55159b970bce405fb1ca399360e23ef2', N'cb6c4d56f6a04e1bac7c699fd7fb4b85', 0)
	                           , (N'd5cd414973714e28aa66d72e5086ed8b', N'8ed647c9ce3f45f5b253ae7e916fc4e3', N'cb6c4d56f6a04e1bac7c699fd7fb4b85', 1)
	                           , (N'b4707d6d9bf643309eb9ca58c3dbe1d5', N'a340daa8ddfc4479ac84907b9cc2c15d', N'cb6c4d56f6a04e1bac7c699fd7fb4b85', 0)
	                           , (N'a742c51a70a549dea7c471628c020b86', N'ae0a8e1d39b7437aad7a2f5c44d60739', N'cb6c4d56f6a04e1bac7c699fd7fb4b85', 0)
                           END
                           ELSE
                           BEGIN
	                           INSERT [UserSecurityLevelSettingData] ([UserSecurityLevelSettingDataID], [UserSecurityLevelID], [UserSecurityLevelSettingID], [Selected]) VALUES 
	                             (N'cb3f0be435ed481d99398ea2e3a66876', N'55159b970bce405fb1ca399360e23ef2', N'cb6c4d56f6a04e1bac7c699fd7fb4b85', 0)
	                           , (N'd5cd414973714e28aa66d72e5086ed8b', N'8ed647c9ce3f45f5b253ae7e916fc4e3', N'cb6c4d56f6a04e1bac7c699fd7fb4b85', 1)
	                           , (N'b4707d6d9bf643309eb9ca58c3dbe1d5', N'a340daa8ddfc4479ac84907b9cc2c15d', N'cb6c4d56f6a04e1bac7c699fd7fb4b85', 0)
                           END");

            // Covers every level not given an explicit row, including the fourth when it is
            // absent; newid() with hyphens removed and lowercased gives a 32-character ID in the
            // same form as the literal IDs above.
            sqlOut.Add(
           @"INSERT [UserSecurityLevelSettingData] ([UserSecurityLevelSettingDataID], [UserSecurityLevelID], [UserSecurityLevelSettingID], [Selected]) SELECT lower(replace(newid(),'-','')) as UserSecurityLevelSettingDataID, UserSecurityLevelID, 'cb6c4d56f6a04e1bac7c699fd7fb4b85' as UserSecurityLevelSettingID, 0 as Selected FROM UserSecurityLevels ul
                           where UserSecurityLevelID not in ('55159b970bce405fb1ca399360e23ef2','8ed647c9ce3f45f5b253ae7e916fc4e3','a340daa8ddfc4479ac84907b9cc2c15d','ae0a8e1d39b7437aad7a2f5c44d60739')");

            // The second setting repeats the reset, fixed-level and default pattern of the first,
            // with its own setting ID and row IDs.
            sqlOut.Add(
           @"DELETE FROM UserSecurityLevelSettingData WHERE UserSecurityLevelSettingID = 'dc5784bfec4a4c04a18bebe7da2fed3b';
                           DELETE FROM UserSecurityLevelSettings WHERE UserSecurityLevelSettingID = 'dc5784bfec4a4c04a18bebe7da2fed3b';
                           INSERT INTO UserSecurityLevelSettings (UserSecurityLevelSettingID, UserSecurityLevelSettingName) VALUES('dc5784bfec4a4c04a18bebe7da2fed3b', 'View the Audit Log');");

            sqlOut.Add(
           @"IF EXISTS (SELECT 1 FROM UserSecurityLevels WHERE UserSecurityLevelID = 'ae0a8e1d39b7437aad7a2f5c44d60739')
                           BEGIN
                               INSERT [UserSecurityLevelSettingData] ([UserSecurityLevelSettingDataID], [UserSecurityLevelID], [UserSecurityLevelSettingID], [Selected]) VALUES 
	                             (N'dddb6f17c8c3458887855fd319a650d3', N'55159b970bce405fb1ca399360e23ef2', N'dc5784bfec4a4c04a18bebe7da2fed3b', 0)
	                           , (N'4c21f538efc842cb90ee2af4f57a7c99', N'8ed647c9ce3f45f5b253ae7e916fc4e3', N'dc5784bfec4a4c04a18bebe7da2fed3b', 1)
	                           , (N'82866c5fed75423a95337fe02e0219f1', N'a340daa8ddfc4479ac84907b9cc2c15d', N'dc5784bfec4a4c04a18bebe7da2fed3b', 0)
	                           , (N'147687962f984f74bf7f1730108e66c8', N'ae0a8e1d39b7437aad7a2f5c44d60739', N'dc5784bfec4a4c04a18bebe7da2fed3b', 0)
                           END
                           ELSE
                           BEGIN
	                           INSERT [UserSecurityLevelSettingData] ([UserSecurityLevelSettingDataID], [UserSecurityLevelID], [UserSecurityLevelSettingID], [Selected]) VALUES 
	                             (N'dddb6f17c8c3458887855fd319a650d3', N'55159b970bce405fb1ca399360e23ef2', N'dc5784bfec4a4c04a18bebe7da2fed3b', 0)
	                           , (N'4c21f538efc842cb90ee2af4f57a7c99', N'8ed647c9ce3f45f5b253ae7e916fc4e3', N'dc5784bfec4a4c04a18bebe7da2fed3b', 1)
	                           , (N'82866c5fed75423a95337fe02e0219f1', N'a340daa8ddfc4479ac84907b9cc2c15d', N'dc5784bfec4a4c04a18bebe7da2fed3b', 0)
                           END");

            // Must stay after the fixed-level insert and use the same exclusion list, or a fixed
            // level would get a second row for this setting.
            sqlOut.Add(
           @"INSERT [UserSecurityLevelSettingData] ([UserSecurityLevelSettingDataID], [UserSecurityLevelID], [UserSecurityLevelSettingID], [Selected]) SELECT lower(replace(newid(),'-','')) as UserSecurityLevelSettingDataID, UserSecurityLevelID, 'dc5784bfec4a4c04a18bebe7da2fed3b' as UserSecurityLevelSettingID, 0 as Selected FROM UserSecurityLevels ul
                           where UserSecurityLevelID not in ('55159b970bce405fb1ca399360e23ef2','8ed647c9ce3f45f5b253ae7e916fc4e3','a340daa8ddfc4479ac84907b9cc2c15d','ae0a8e1d39b7437aad7a2f5c44d60739')");

            RunCommands(conn, 84, 0, sqlOut, null);
        }

        /// <summary>
        /// Removes question 3 of question type 20 and moves questions 1 and 2 up by one; for
        /// example, questions numbered 1, 2 and 3 end up as 2 and 3, the old 3 is gone and number 1
        /// is free.
        /// </summary>
        private void build85(SqlConnection conn)
        {

            List<string> sqlOut = new List<string>();
            sqlOut.Add(
           @"DELETE FROM VisitOtherQuestions where QuestionTypeID = 20 and QuestionNumber = 3");


            // Number 2 moves before number 1 because, in the reverse order, rows just moved from 1
            // to 2 would be caught by this update and also end up at 3.
            sqlOut.Add(
           @"UPDATE VisitOtherQuestions SET QuestionNumber = 3 WHERE QuestionTypeID = 20 and QuestionNumber = 2");

            sqlOut.Add(
           @"UPDATE VisitOtherQuestions SET QuestionNumber = 2 WHERE QuestionTypeID = 20 and QuestionNumber = 1");

            RunCommands(conn, 85, 0, sqlOut, null);
        }
        private void build86(SqlConnection conn)
        {

            List<string> sqlOut = new List<string>();
            // Only Attending is checked, and both columns are added together in one ALTER, so a
            // second run finds Attending and skips the step.
            sqlOut.Add(
           @"IF (NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ReportOptions' AND COLUMN_NAME = 'Attending'))
                        BEGIN
	                        ALTER TABLE ReportOptions ADD Attending xml null, Requesting xml null
                        END");


            // Wraps each non-null Provider value in XML before the column is dropped, e.g. 'abc'
            // becomes '<Providers><ID>abc</ID></Providers>'; rows with a null Provider keep a null
            // Attending. Once Provider is gone, the EXISTS check skips this step.
            sqlOut.Add(
           @"IF (EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = 'ReportOptions' AND COLUMN_NAME = 'Provider'))
                        BEGIN
                            UPDATE ReportOptions SET Attending = '<Providers><ID>' + [Provider] + '</ID></Providers>' WHERE [Provider] is not null
	                        ALTER TABLE ReportOptions Drop COLUMN Provider
                        END");

            RunCommands(conn, 86, 0, sqlOut, null);
        }
    }
}
