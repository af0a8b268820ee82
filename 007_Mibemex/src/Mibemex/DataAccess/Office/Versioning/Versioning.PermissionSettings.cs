/*
 * Builds, without running them, the SQL commands that add or re-add one permission setting and
 * give user security levels a Selected flag for it. The first command deletes the setting and its
 * data rows and inserts the setting again, so running it twice for the same ID replaces the
 * setting instead of duplicating it. The second command fills rows for up to four fixed level IDs
 * and the third fills rows for every other level. Callers get the list back and can pass it to
 * RunCommands.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office.Versioning
{
	public partial class Versioning
	{
		private List<string> AddPermissionSetting(string SettingID, string name, byte Admin = 0, byte User = 0, byte ReadOnly = 0, byte CustomDefault = 0, bool GrantOnUserGroups = false)
		{
			List<string> sqlCmds = new List<string>();

			// Doubling single quotes lets the values sit inside the SQL string literals below; a
			// null stays null and concatenates as an empty string.
			SettingID = SettingID?.Replace("'", "''");
			name = name?.Replace("'", "''");

			sqlCmds.Add(@"DELETE FROM UserSecurityLevelSettingData WHERE UserSecurityLevelSettingID = '" + SettingID + @"';
                           DELETE FROM UserSecurityLevelSettings WHERE UserSecurityLevelSettingID = '" + SettingID + @"';
                           INSERT INTO UserSecurityLevelSettings (UserSecurityLevelSettingID, UserSecurityLevelSettingName) VALUES('" + SettingID + "', '" + name + "');");

			// Each "N" GUID is 32 hex digits with no hyphens and keys one data row; guid1, guid3,
			// guid2 and guid4 go to the first through fourth fixed levels, in that order.
			string guid1 = Guid.NewGuid().ToString("N");
			string guid2 = Guid.NewGuid().ToString("N");
			string guid3 = Guid.NewGuid().ToString("N");
			string guid4 = Guid.NewGuid().ToString("N");

			// Selected comes from the byte parameters: the first fixed level gets ReadOnly, the
			// second Admin, the third User, and the fourth CustomDefault, but the fourth only when
			// that level's row exists. Arguments 12 to 20 repeat arguments 0 to 8, and only one
			// branch runs, so no data ID is used twice.
			sqlCmds.Add(string.Format(@"IF EXISTS (SELECT 1 FROM UserSecurityLevels WHERE UserSecurityLevelID = 'ae0a8e1d39b7437aad7a2f5c44d60739')
                           BEGIN
                               INSERT [UserSecurityLevelSettingData] ([UserSecurityLevelSettingDataID], [UserSecurityLevelID], [UserSecurityLevelSettingID], [Selected]) VALUES 
	                             (N'{0}', N'55159b970bce405fb1ca399360e23ef2', N'{1}', {2})
	                           , (N'{3}', N'8ed647c9ce3f45f5b253ae7e916fc4e3', N'{4}', {5})
	                           , (N'{6}', N'a340daa8ddfc4479ac84907b9cc2c15d', N'{7}', {8})
	                           , (N'{9}', N'ae0a8e1d39b7437aad7a2f5c44d60739', N'{10}', {11})
                           END
                           ELSE
                           BEGIN
	                           INSERT [UserSecurityLevelSettingData] ([UserSecurityLevelSettingDataID], [UserSecurityLevelID], [UserSecurityLevelSettingID], [Selected]) VALUES 
	                             (N'{12}', N'55159b970bce405fb1ca399360e23ef2', N'{13}', {14})
	                           , (N'{15}', N'8ed647c9ce3f45f5b253ae7e916fc4e3', N'{16}', {17})
	                           , (N'{18}', N'a340daa8ddfc4479ac84907b9cc2c15d', N'{19}', {20})
                           END",
							guid1,
							SettingID,
							ReadOnly,
							guid3,
							SettingID,
							Admin,
							guid2,
							SettingID,
							User,
							guid4,
							SettingID,
							CustomDefault,
							guid1,
							SettingID,
							ReadOnly,
							guid3,
							SettingID,
							Admin,
							guid2,
							SettingID,
							User));

			// Levels outside the four fixed IDs each get a fresh lower-case, hyphen-free newid()
			// key; with GrantOnUserGroups their Selected is CustomDefault, otherwise 0.
			if (GrantOnUserGroups)
			{
				sqlCmds.Add(string.Format(@"INSERT [UserSecurityLevelSettingData] ([UserSecurityLevelSettingDataID], [UserSecurityLevelID], [UserSecurityLevelSettingID], [Selected]) SELECT lower(replace(newid(),'-','')) as UserSecurityLevelSettingDataID, UserSecurityLevelID, '{0}' as UserSecurityLevelSettingID, {1} as Selected FROM UserSecurityLevels
                            where UserSecurityLevelID not in ('55159b970bce405fb1ca399360e23ef2','8ed647c9ce3f45f5b253ae7e916fc4e3','a340daa8ddfc4479ac84907b9cc2c15d','ae0a8e1d39b7437aad7a2f5c44d60739')", SettingID, CustomDefault));
			}
			else
			{
				sqlCmds.Add(@"INSERT [UserSecurityLevelSettingData] ([UserSecurityLevelSettingDataID], [UserSecurityLevelID], [UserSecurityLevelSettingID], [Selected]) SELECT lower(replace(newid(),'-','')) as UserSecurityLevelSettingDataID, UserSecurityLevelID, '" + SettingID + @"' as UserSecurityLevelSettingID, 0 as Selected FROM UserSecurityLevels
                            where UserSecurityLevelID not in ('55159b970bce405fb1ca399360e23ef2','8ed647c9ce3f45f5b253ae7e916fc4e3','a340daa8ddfc4479ac84907b9cc2c15d','ae0a8e1d39b7437aad7a2f5c44d60739')");
			}

			return sqlCmds;
		}
	}
}
