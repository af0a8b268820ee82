/*
 * Builds table-valued parameters for SQL Server. Each method copies a sequence into a one-column
 * DataTable, adding one row per element, and wraps the table in a Structured SqlParameter. The
 * parameter's TypeName names a user-defined table type, and that type's column must match the
 * DataTable column.
 */
using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.SQLTypes
{
    public static class clsSQLTypes
    {
        public static System.Data.SqlClient.SqlParameter StringListParameter(string Name, IEnumerable<string> Values)
        {
            var list = new System.Data.DataTable();
            list.Columns.Add("Item", typeof(string));
            // A null sequence gives an empty table instead of an exception, so the parameter still
            // reaches the server with zero rows.
            if (Values != null)
            {
                foreach (var item in Values)
                {
                    var row = list.NewRow();
                    row["Item"] = item;
                    list.Rows.Add(row);
                }
            }

            var parameter = new System.Data.SqlClient.SqlParameter(Name, System.Data.SqlDbType.Structured)
            {
                Value = list,
                TypeName = "StringList"
            };
            return parameter;
        }
        /// <summary>
        /// Same pattern as StringListParameter, but the single column is "ID" holding byte arrays
        /// and the table type is "SIDList".
        /// </summary>
        public static System.Data.SqlClient.SqlParameter SIDListParameter(string Name, IEnumerable<byte[]> Values)
        {
            var list = new System.Data.DataTable();
            list.Columns.Add("ID", typeof(Byte[]));
            if (Values != null)
            {
                foreach (var item in Values)
                {
                    var row = list.NewRow();
                    row["ID"] = item;
                    list.Rows.Add(row);
                }
            }

            var parameter = new System.Data.SqlClient.SqlParameter(Name, System.Data.SqlDbType.Structured)
            {
                Value = list,
                TypeName = "SIDList"
            };
            return parameter;
        }
    }
}
