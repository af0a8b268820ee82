/*
 * Supplies fixed metadata for copying Office database data: table names with a processing sequence
 * and a dependency level, a map from table name to key column, and a builder for SQL MERGE text.
 * GetMergeStatement reads column and primary key metadata from INFORMATION_SCHEMA over the
 * caller's connection. It returns a statement that upserts rows from a temporary table of the same
 * name into the real table. The file also declares an exception type that carries an error kind, a
 * version string and an optional flag.
 */
using System.Data;

namespace Mibemex.DataAccess.Office
{
    public class OfficeTables
    {
        /// <summary>
        /// get table dependency order for Office database schema.
        /// </summary>
        /// <remarks>
        /// in the result table "lvl" is the dependency, 0 = no dependency,  1 = one  dependency is a level 0 table, 2 = 2 tables
        /// in the result table "seq" is the defined order for dependency sorted processing.  
        /// </remarks> 
        public static DataTable tblDepOrder()
        {
            // Every column is typed string, so the integer seq and lvl values passed to Rows.Add
            // are stored as text; for example, 1 becomes "1".
            DataTable DepTable = new DataTable();
            DepTable.Columns.Add("seq", typeof(string));
            DepTable.Columns.Add("lvl", typeof(string));
            DepTable.Columns.Add("tblName", typeof(string));
            DepTable.Columns.Add("schema", typeof(string));
            // Each row holds seq, lvl, table name and schema, in that order; a row given only
            // three values leaves schema as DBNull.
            DepTable.Rows.Add(1, 0, "ActionType", "dbo");
            DepTable.Rows.Add(2, 0, "Administrator", "dbo");
            DepTable.Rows.Add(3, 0, "AuditedXML", "dbo");
            DepTable.Rows.Add(4, 0, "AuditTrailReason");
            DepTable.Rows.Add(5, 0, "Checksum", "dbo");
            DepTable.Rows.Add(6, 0, "ConcurrentUsers");
            DepTable.Rows.Add(7, 0, "Credentials", "dbo");
            DepTable.Rows.Add(8, 0, "DatabaseVersion", "dbo");
            DepTable.Rows.Add(9, 0, "Offices", "dbo");
            DepTable.Rows.Add(10, 0, "Documents", "dbo");
            DepTable.Rows.Add(11, 0, "Images", "dbo");
            DepTable.Rows.Add(12, 0, "Master", "dbo");
            DepTable.Rows.Add(13, 0, "One", "dbo");
            DepTable.Rows.Add(14, 0, "Pages", "dbo");
            DepTable.Rows.Add(15, 0, "PasswordSettings", "dbo");
            DepTable.Rows.Add(16, 0, "Points", "dbo");
            DepTable.Rows.Add(17, 0, "ReportOptionsGarrirex", "dbo");
            DepTable.Rows.Add(18, 0, "Residents", "dbo");
            DepTable.Rows.Add(19, 0, "sessions", "dbo");
            // The seq values set the processing order, not the order of these Add calls:
            // UserSecurityLevels is added before Users, UserOffices and UserPreferences but
            // carries seq 23, after their 22, 20 and 21.
            DepTable.Rows.Add(23, 0, "UserSecurityLevels", "dbo");
            DepTable.Rows.Add(22, 0, "Users", "dbo");
            DepTable.Rows.Add(20, 0, "UserOffices", "dbo");
            DepTable.Rows.Add(21, 0, "UserPreferences", "dbo");
            DepTable.Rows.Add(24, 0, "UserSecurityLevelSettingData", "dbo");
            DepTable.Rows.Add(25, 0, "UserSecurityLevelSettings", "dbo");
            DepTable.Rows.Add(26, 0, "VisitChartNote", "dbo");
            // dependency level 1 (need level zero table in database first by seq)
            DepTable.Rows.Add(27, 1, "AuditTrail", "dbo");
            // FeeSchedules sits in the level 1 block but carries lvl 0, and its seq 28 comes before
            // FeeScheduleData's 29.
            DepTable.Rows.Add(28, 0, "FeeSchedules", "dbo");
            DepTable.Rows.Add(29, 1, "FeeScheduleData", "dbo");
            DepTable.Rows.Add(30, 1, "Modifiers", "dbo");
            DepTable.Rows.Add(31, 1, "NoteMacros", "dbo");
            DepTable.Rows.Add(32, 1, "Patients", "dbo");
            DepTable.Rows.Add(33, 1, "Payors", "dbo");
            DepTable.Rows.Add(34, 1, "PointPreferences", "dbo");
            DepTable.Rows.Add(35, 1, "ReportOptions", "dbo");
            DepTable.Rows.Add(36, 1, "RiskElements", "dbo");
            DepTable.Rows.Add(37, 1, "Specialties", "dbo");
            // dependency level 2 (dependent on level 1 done in database first by seq) 
            DepTable.Rows.Add(38, 2, "BilledFrequency", "dbo");
            DepTable.Rows.Add(39, 2, "ProvidersAttending", "dbo");
            DepTable.Rows.Add(40, 2, "ProvidersRequesting", "dbo");
            // dependency level 3 (dependent on level 2 done in database first by seq) 
            DepTable.Rows.Add(41, 3, "VisitAuditPrep", "dbo");
            DepTable.Rows.Add(42, 3, "VisitMaster", "dbo");
            // dependency level 4 (dependent on level 3 done in database first by seq) 
            DepTable.Rows.Add(43, 4, "VisitCMSDecision", "dbo");
            DepTable.Rows.Add(44, 4, "VisitAMADecision", "dbo");
            DepTable.Rows.Add(45, 4, "VisitConsult", "dbo");
            DepTable.Rows.Add(46, 4, "VisitExamElements", "dbo");
            DepTable.Rows.Add(47, 4, "VisitFinal", "dbo");
            DepTable.Rows.Add(48, 4, "VisitHistoryUnobtainable", "dbo");
            DepTable.Rows.Add(49, 4, "VisitHistoryLevels", "dbo");
            DepTable.Rows.Add(50, 4, "VisitHistory", "dbo");
            DepTable.Rows.Add(51, 4, "VisitIncidentTo", "dbo");
            DepTable.Rows.Add(52, 4, "VisitMedicalNecessity", "dbo");
            DepTable.Rows.Add(53, 4, "VisitNoteMacros", "dbo");
            DepTable.Rows.Add(54, 4, "VisitOtherQuestions", "dbo");
            DepTable.Rows.Add(55, 4, "VisitPreventiveSplitVisit", "dbo");
            DepTable.Rows.Add(56, 4, "VisitProcedures", "dbo");
            DepTable.Rows.Add(57, 4, "VisitTeachingPhysician", "dbo");
            DepTable.Rows.Add(58, 4, "VisitTrailblazerDecision", "dbo");
            DepTable.Rows.Add(59, 4, "VisitWelcomeToMedicare", "dbo");
            // The two lvl 5 rows take the last seq numbers, after every level 4 table.
            DepTable.Rows.Add(60, 5, "VisitDiagnosis", "dbo");
            DepTable.Rows.Add(61, 5, "VisitAuditPrepNoteMacros", "dbo");
            return DepTable;
        }
        /// <summary>
        /// get a table that has the key field names and the data sequence to use for each table that is part of the Office data.
        /// </summary>
        public static DataTable OfficeDataSeqNameKey()
        {
            // Seq here is an int column, unlike in tblDepOrder; each row pairs a table name with
            // the column used as its key, so Pages and Points are both keyed by DocumentID.
            DataTable Key = new DataTable();
            Key.Columns.Add("Seq", typeof(int));
            Key.Columns.Add("Name", typeof(string));
            Key.Columns.Add("Key", typeof(string));
            Key.Rows.Add(4, "Images", "ImageID");
            Key.Rows.Add(49, "Pages", "DocumentID");
            Key.Rows.Add(50, "Points", "DocumentID");
            return Key;
        }
        /// <summary>
        /// generate a merge string from a TT temp table into the table
        /// </summary>
        /// <param name="tableName"></param>
        /// <param name="prefixTT">"#" = local temporary directory table, "##" = global temporary directory table</param>
        /// <returns></returns>
        public static string GetMergeStatement(string tableName, System.Data.SqlClient.SqlConnection connection, string prefixTT = "#")
        {
            // Three lists are built in step from the same columns: Columns for the INSERT list,
            // DCColumns for the VALUES read from SRC, and OnStatement for the UPDATE SET
            // assignments, which are not the ON clause.
            string Columns = "(";
            string DCColumns = "(";
            string OnStatement = "";
            string keyStr = "";

            // Only non-identity columns are listed, in ordinal order, so the generated INSERT
            // never supplies an identity value.
            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(
                "SELECT COLUMN_NAME " +
                "FROM INFORMATION_SCHEMA.COLUMNS " +
                "WHERE TABLE_NAME = @tableName AND COLUMNPROPERTY(object_id(TABLE_NAME), COLUMN_NAME, 'IsIdentity') = 0 " +
                "ORDER BY ORDINAL_POSITION",
                connection);
            // A null tableName is sent as an empty string, which matches no table, so no columns
            // are returned.
            da.SelectCommand.Parameters.AddWithValue("@tableName", tableName ?? string.Empty);
            DataTable dtTTByName = new DataTable();
            da.Fill(dtTTByName);
            foreach (DataRow row in dtTTByName.Rows)
            {
                // A column whose name contains "master" in any letter case is left out of all
                // three lists, so it is neither updated nor inserted; VisitMasterID, for example,
                // would be skipped.
                if (!row["COLUMN_NAME"].ToString().ToLower().Contains("master"))
                {
                    Columns = Columns + row["COLUMN_NAME"].ToString() + ",";
                    DCColumns = DCColumns + "SRC." + row["COLUMN_NAME"].ToString() + ",";
                    OnStatement = OnStatement + "TGT." + row["COLUMN_NAME"].ToString() + "=SRC." + row["COLUMN_NAME"].ToString() + ",";
                }
            }

            // Names containing "continue", a reserved word in T-SQL, are wrapped in brackets: once
            // "[" is inserted at i, the word spans i+1 to i+8, so "]" goes at i+9. Trace:
            // "(a,continue," gives i=3 and becomes "(a,[continue],", and the next search starts at
            // 12, past the new bracket. The i > 0 test holds because each string starts with "("
            // or "TGT.".
            if (Columns.ToLower().Contains("continue"))
            {
                int i = Columns.ToLower().IndexOf("continue");
                while (i > 0)
                {
                    Columns = Columns.Insert(i, "[");
                    Columns = Columns.Insert(i + 9, "]");
                    i = Columns.ToLower().IndexOf("continue", i + 9);
                }
            };

            if (DCColumns.ToLower().Contains("continue"))
            {
                int i = DCColumns.ToLower().IndexOf("continue");
                while (i > 0)
                {
                    DCColumns = DCColumns.Insert(i, "[");
                    DCColumns = DCColumns.Insert(i + 9, "]");
                    i = DCColumns.ToLower().IndexOf("continue", i + 9);
                }
            };
            // In OnStatement each name appears twice, as TGT.x and SRC.x, and the loop brackets
            // both.
            if (OnStatement.ToLower().Contains("continue"))
            {
                int i = OnStatement.ToLower().IndexOf("continue");
                while (i > 0)
                {
                    OnStatement = OnStatement.Insert(i, "[");
                    OnStatement = OnStatement.Insert(i + 9, "]");
                    i = OnStatement.ToLower().IndexOf("continue", i + 9);
                }
            };

            // Strips the trailing comma; if no columns were found, Columns and DCColumns end up as
            // "()" and OnStatement stays empty.
            Columns = Columns.TrimEnd(','); Columns += ")";
            DCColumns = DCColumns.TrimEnd(','); DCColumns += ")";
            OnStatement = OnStatement.TrimEnd(',');

            // Lists the table's primary key columns with their data types, in key order; these
            // form the MERGE match condition.
            System.Data.SqlClient.SqlDataAdapter da2 = new System.Data.SqlClient.SqlDataAdapter(
                "SELECT TC.TABLE_NAME AS [TABLE]," +
                " KCU.COLUMN_NAME AS [COLUMN], KCU.ORDINAL_POSITION AS SEQ, C.DATA_TYPE" +
                "   FROM INFORMATION_SCHEMA.TABLE_CONSTRAINTS TC " + 
                " INNER JOIN INFORMATION_SCHEMA.KEY_COLUMN_USAGE KCU " +
                " ON TC.CONSTRAINT_NAME = KCU.CONSTRAINT_NAME " +
                " INNER JOIN INFORMATION_SCHEMA.COLUMNS C " +
                " ON KCU.TABLE_NAME = C.TABLE_NAME " +
                " AND KCU.COLUMN_NAME = C.COLUMN_NAME" +
                " WHERE TC.TABLE_NAME = @tableName " +
                " AND TC.CONSTRAINT_TYPE = 'PRIMARY KEY' " +
                " ORDER BY KCU.ORDINAL_POSITION;", connection);
            da2.SelectCommand.Parameters.AddWithValue("@tableName", tableName ?? string.Empty);
            dtTTByName = new DataTable();
            da2.Fill(dtTTByName);
            foreach (DataRow row in dtTTByName.Rows)
            {
                // Only character key types get a case-sensitive collation so
                // that keys differing only by case stay distinct rows.
                if (System.Array.IndexOf(new[] { "char", "varchar", "nchar", "nvarchar", "text", "ntext" }, row["DATA_TYPE"].ToString()) < 0)
                {
                    keyStr = keyStr + "TGT." + row["COLUMN"].ToString() + "=SRC." + row["COLUMN"].ToString() + " AND ";
                }
                else
                {
                    keyStr = keyStr + "TGT." + row["COLUMN"].ToString() + "=SRC." + row["COLUMN"].ToString() + " COLLATE SQL_Latin1_General_CP1_CS_AS AND ";
                }
            }
            // Drops the final " AND " (5 characters); if the table has no primary key, keyStr is
            // empty and Substring throws ArgumentOutOfRangeException.
            keyStr = keyStr.Substring(0, keyStr.Length - 5);

            // Example for table T with int key Id and column Name, prefix "#": Merge T TGT USING
            // (SELECT * FROM #T) SRC ON TGT.Id=SRC.Id WHEN MATCHED THEN UPDATE SET
            // TGT.Id=SRC.Id,TGT.Name=SRC.Name WHEN NOT MATCHED THEN INSERT (Id,Name) VALUES
            // (SRC.Id,SRC.Name); the temp table must already exist and be visible to the session
            // that runs it.
            string strReturn =
                "Merge " + tableName + " TGT" +
                " USING (" +
                "SELECT * FROM " + prefixTT + tableName +
                ") " +
                "SRC " +
                "ON " + keyStr +
                " WHEN MATCHED THEN UPDATE SET " + OnStatement +
                " WHEN NOT MATCHED THEN INSERT " + Columns +
                " VALUES " + DCColumns + ";";
            return strReturn;
        }

    }

    /// <summary>
    /// Carries an error kind, a version string and an optional flag alongside the message; only the
    /// constructors taking those arguments set them, otherwise type holds the enum default and the
    /// other two stay null.
    /// </summary>
    public class mibemexException : System.Exception
    {
        public MibemexExceptionType type;
        public string VersionNumber;
        public bool? IsProvided;

        public mibemexException()
        {
        }

        public mibemexException(string p) : base(p)
        {
        }

        public mibemexException(string p,
            MibemexExceptionType PassedType
        ) : base(p)
        {
            type = PassedType;
        }

        /// <summary>
        /// isProvided defaults to null, so a caller can pass a version without setting the flag.
        /// </summary>
        public mibemexException(string p,
            MibemexExceptionType PassedType,
            string version,
            bool? isProvided=null
        ) : base(p)
        {
            type = PassedType;
            VersionNumber = version;
            IsProvided = isProvided;
        }

        public mibemexException(string p, System.Exception inner) : base(p, inner)
        {
        }
    }
}
