/*
 * Gives access to SQL Server using the DataAccess settings. OpenConnection must run first. It
 * builds the connection string from Path and Database plus either integrated security or Username
 * and Password, applies ConnectionStringParameters, and opens sql_Connection, which the other
 * members use. Each statement call replaces sql_Command with a new text command on that
 * connection. GetDataTable and UpdateTable reach it through sql_DataAdapter, so an update works
 * from the most recent command.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

namespace Mibemex.DataAccess
{
    public class SQLServer : DataAccess
    {
        public SqlConnection sql_Connection;
        private SqlCommand sql_Command;
        private SqlDataAdapter sql_DataAdapter;
        private SqlConnectionStringBuilder sql_ConnectionString;

        public SQLServer(bool _isWindowsAuthentication = false)
        {
            IsWindowsAuthentication = _isWindowsAuthentication;
        }

        public void OpenConnection()
        {
            sql_ConnectionString = new SqlConnectionStringBuilder();
            sql_ConnectionString.InitialCatalog = Database;
            sql_ConnectionString.DataSource = Path;

            if (IsWindowsAuthentication)
            {
                sql_ConnectionString.IntegratedSecurity = true;
            }
            else
            {
                sql_ConnectionString.UserID = Username;
                sql_ConnectionString.Password = Password;
            }

            // Runs after the credentials are set and before the string is read, so its settings
            // are part of the connection that opens.
            new ConnectionStringParameters(true).ApplySettings(sql_ConnectionString);

            sql_Connection = new SqlConnection(sql_ConnectionString.ConnectionString);
            sql_Connection.Open();
        }

        /// <summary>
        /// The builder is created only in OpenConnection, so reading this earlier throws a
        /// NullReferenceException.
        /// </summary>
        public string ConnectionString
        {
            get { return sql_ConnectionString.ConnectionString; }
        }

        public bool IsWindowsAuthentication { get; set; }

        public void CloseConnection()
        {
            sql_Connection.Close();
        }

        private void SetCommand(string str_Command)
        {
            sql_Command = new SqlCommand();
            // A timeout of 360 seconds, compared with the default of 30.
            sql_Command.CommandTimeout = 360;
            sql_Command.Connection = sql_Connection;
            sql_Command.CommandText = str_Command;
            sql_Command.CommandType = CommandType.Text;
        }

        private void SetDataAdapter()
        {
            sql_DataAdapter = new SqlDataAdapter();
            sql_DataAdapter.SelectCommand = sql_Command;
        }

        public DataTable GetSchema(string str_Filter)
        {
            return sql_Connection.GetSchema(str_Filter);
        }

        public DataTable GetSchema(string str_Filter, string[] str_Restrictions)
        {
            return sql_Connection.GetSchema(str_Filter, str_Restrictions);
        }

        public DataTable GetDataTable(string str_SQLStatement)
        {
            SetCommand(str_SQLStatement);
            SetDataAdapter();

            DataTable dt_Data = new DataTable();

            // AddWithKey loads primary key information into the table. SqlCommandBuilder needs it
            // to generate update and delete commands in UpdateTable.
            sql_DataAdapter.MissingSchemaAction = MissingSchemaAction.AddWithKey;

            sql_DataAdapter.Fill(dt_Data);

            return dt_Data;
        }

        /// <summary>
        /// SqlCommandBuilder derives INSERT, UPDATE and DELETE commands from the adapter's
        /// SelectCommand, which is the sql_Command left by the last SetCommand call. Run
        /// GetDataTable on the same table just before calling this.
        /// </summary>
        public void UpdateTable(DataTable _Source)
        {
            SetDataAdapter();
            SqlCommandBuilder sql_Builder = new SqlCommandBuilder(sql_DataAdapter);

            sql_DataAdapter.Update(_Source);
        }

        /// <summary>
        /// Returns the number of rows affected, or -1 for statements without a row count. A
        /// failure reaches the caller.
        /// </summary>
        public long ExecuteSQL(string str_SQLStatement)
        {
            try
            {
                SetCommand(str_SQLStatement);
                return sql_Command.ExecuteNonQuery();
            }
            catch
            {
                throw;
            }
        }

        public long ExecuteSQL(string str_SQLStatement, Hashtable ht_Params, Hashtable ht_Values)
        {
            try
            {
                SetCommand(str_SQLStatement);

                // Each key of ht_Params is a parameter name. Its ht_Params value only seeds
                // AddWithValue; the value actually sent is taken from ht_Values under the same
                // key.
                foreach (string _Param in ht_Params.Keys)
                {
                    sql_Command.Parameters.AddWithValue(_Param, ht_Params[_Param]);
                    sql_Command.Parameters[_Param].Value = ht_Values[_Param];
                }

                return sql_Command.ExecuteNonQuery();
            }
            catch (Exception exp)
            {
                Console.WriteLine(exp.Message);
                Console.WriteLine(exp.InnerException);
                Console.WriteLine(exp.StackTrace);
                throw;
            }
        }

        /// <summary>
        /// Like ExecuteSQL, this lets exceptions reach the caller. It returns null when the query
        /// yields no rows.
        /// </summary>
        public object ExecuteScalar(string str_SQLStatement)
        {
            SetCommand(str_SQLStatement);

            return sql_Command.ExecuteScalar();
        }

        /// <summary>
        /// No column mappings are set, so SqlBulkCopy matches columns by position.
        /// </summary>
        public void InsertTable(string str_TableName, DataTable dt_Insert)
        {
            SqlBulkCopy _BulkCopy = new SqlBulkCopy(sql_Connection);

            _BulkCopy.DestinationTableName = str_TableName;
            _BulkCopy.WriteToServer(dt_Insert);
            _BulkCopy.Close();
        }

        /// <summary>
        /// Any existing file at the chosen path is deleted first, and errors from that delete are
        /// ignored. In the name, "]" is doubled for the bracketed identifier, so a]b becomes
        /// [a]]b]. In the path, "'" is doubled for the string literal. The log file uses the same
        /// path with .ldf.
        /// </summary>
        public void CreateDatabase()
        {
            SaveFileDialog sv_File = new SaveFileDialog();

            sv_File.Filter = "SQL File (*.mdf)|*.mdf";

            if (sv_File.ShowDialog() == DialogResult.OK)
            {
                string str_SavePath = sv_File.FileName;

                try
                {
                    File.Delete(str_SavePath);
                }
                catch
                {
                }

                string str_Name = (Database ?? "").Replace("]", "]]");
                string str_File = str_SavePath.Replace("'", "''");

                string str_SQL = "CREATE DATABASE [" + str_Name + "] ON PRIMARY ";
                str_SQL += "(NAME = [" + str_Name + "_Data], ";
                str_SQL += "FILENAME = '" + str_File + "', ";
                str_SQL += "SIZE = 2MB, MAXSIZE = 10GB, FILEGROWTH = 10%) ";

                str_SQL += "LOG ON (NAME = [" + str_Name + "_Log], ";
                str_SQL += "FILENAME = '" + System.IO.Path.ChangeExtension(str_File, ".ldf") + "', ";
                str_SQL += "SIZE = 1MB, MAXSIZE = 50MB, FILEGROWTH = 10%)";

                ExecuteSQL(str_SQL);
            }
        }

        /// <summary>
        /// Maps text to ntext and varchar to nvarchar; any other name is returned unchanged.
        /// </summary>
        private string ConvertDataType(string _DataType)
        {
            string _RealDataType = _DataType;

            switch (_DataType)
            {
                case "text":
                    _RealDataType = "ntext";
                    break;
                case "varchar":
                    _RealDataType = "nvarchar";
                    break;
            }

            return _RealDataType;
        }

        /// <summary>
        /// ServerVersion needs an open connection.
        /// </summary>
        public string GetServerVersion()
        {
            return sql_Connection.ServerVersion;
        }
    }
}
