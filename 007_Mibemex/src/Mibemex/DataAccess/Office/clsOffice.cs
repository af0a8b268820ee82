/*
 * Creates access to the office database: SQL Server connection strings built from the Office
 * values in MibemexVariables, Entity Framework contexts over them, SQLite contexts for a given
 * file, and one-off SQL commands. clsOfficeEFConfiguration registers clsEntityCommandInterceptor,
 * which lets an efOffice context that is batching collect its non-query commands instead of
 * running them at once. clsOffice keeps one SqlConnectionStringBuilder from construction for
 * GetEntity, while GetSQLConnection and RunSQLCommand build a fresh one from MibemexVariables on
 * every call.
 */
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Office
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.Data.Entity;
    using System.Data.Entity.Core.EntityClient;
    using System.Data.Entity.Infrastructure.Interception;
    using System.Data.SQLite;
    using System.Linq;

    public class clsOfficeEFConfiguration : DbConfiguration
    {
        public clsOfficeEFConfiguration() {
            this.AddInterceptor(new clsEntityCommandInterceptor());
        }
    }
    public class clsEntityCommandInterceptor : DbCommandInterceptor {
        /// <summary>
        /// When the context is batching, setting Result before execution makes Entity Framework
        /// skip the command and treat it as having affected 1 row; the command is then added to
        /// BatchCommands. Otherwise the command runs normally.
        /// </summary>
        public override void NonQueryExecuting(DbCommand command, DbCommandInterceptionContext<int> interceptionContext) {
            // The interception context can hold several DbContexts, and only the first efOffice
            // among them is checked.
            OfficeServer.efOffice Context = interceptionContext.DbContexts.OfType<OfficeServer.efOffice>().FirstOrDefault();
            if (Context != null && Context.IsBatching && Context.BatchCommands != null) {
                interceptionContext.Result = 1;
                base.NonQueryExecuting(command, interceptionContext);
                Context.BatchCommands.Add(command);
            } else
                base.NonQueryExecuting(command, interceptionContext);
        }

        public override void ReaderExecuting(DbCommand command, DbCommandInterceptionContext<DbDataReader> interceptionContext) {
            base.ReaderExecuting(command, interceptionContext);
        }

        public override void ScalarExecuting(DbCommand command, DbCommandInterceptionContext<object> interceptionContext) {
            base.ScalarExecuting(command, interceptionContext);
        }
    }
    public class clsOffice
    {
        /// <summary>
        /// Built once in Initialize and reused by GetEntity, which may change its PacketSize in
        /// place; that change then applies to later GetEntity calls on this instance.
        /// </summary>
        private SqlConnectionStringBuilder scsb_ConnectionString;
        /// <summary>
        /// In kilobytes; multiplied by 1024 it gives 16384 bytes.
        /// </summary>
        private const int DEFAULT_LARGE_PACKET_SIZE = 16;

        /// <summary>
        /// Reads path, database and credentials from MibemexVariables once, at construction.
        /// </summary>
        public clsOffice() {
            string _Path = Mibemex.MibemexVariables.GetData<string>("OfficePath");
            string _Database = Mibemex.MibemexVariables.GetData<string>("OfficeDatabase");
            string _Username = Mibemex.MibemexVariables.GetData<string>("OfficeUsername");
            string _Password = Mibemex.MibemexVariables.GetData<string>("OfficePassword");
            Initialize(_Path, _Database, _Username, _Password);
        }

        public clsOffice(string str_Path, string str_Database, string str_Username, string str_Password) {
            Initialize(str_Path, str_Database, str_Username, str_Password);
        }

        private void Initialize(string str_Path, string str_Database, string str_Username, string str_Password) {
            this.scsb_ConnectionString = this.GetSqlConnectionStringBuilder(str_Path, str_Database, str_Username, str_Password);
        }

        /// <summary>
        /// Uses a Custom Packet Size, directly overriding the typical DAO.config option.
        /// </summary>
        /// <param name="useCustomPacketSize">When true, uses a custom packet size from the itl.Configuration file instead of a strongly typed and predefined packet size.</param>
        /// <returns>Entity used in Entity Framework</returns>
        public OfficeServer.efOffice GetEntity(bool useCustomPacketSize = false) {
            if (useCustomPacketSize) {
                int duf;
                // The configured PacketSize is in kilobytes: values below 0 or above 32 fall back
                // to 16, 0 keeps the builder's current packet size, and e.g. 8 sets 8192 bytes.
                if ((duf = DataConversion.ToInteger(new MibemexConfiguration().GetValue("PacketSize", true)) ) < 0 || duf > 32)
                    duf = DEFAULT_LARGE_PACKET_SIZE;
                if (duf != 0)
                    this.scsb_ConnectionString.PacketSize = duf * 1024;
            }
            return new OfficeServer.efOffice(this.scsb_ConnectionString.ConnectionString);
        }

        public OfficeServerSqlite.efOfficeSqlite GetSQLiteEntity(string file, string password) {
            EntityConnectionStringBuilder entityBuilder = new EntityConnectionStringBuilder();
            SQLiteConnectionStringBuilder sqliteBuilder = new SQLiteConnectionStringBuilder();
            sqliteBuilder.DataSource = file;
            // The password is set only when one is given, and dates are stored as ticks.
            if (password != null)
                sqliteBuilder.Password = password;
            sqliteBuilder.DateTimeFormat = SQLiteDateFormats.Ticks;
            entityBuilder.Provider = "System.Data.SQLite";
            entityBuilder.ProviderConnectionString = sqliteBuilder.ConnectionString;
            return new OfficeServerSqlite.efOfficeSqlite(new SQLiteConnection(sqliteBuilder.ConnectionString));
        }

        /// <summary>
        /// Returns a SQL connection based on the currently used Primary Database from the DAO.config file.
        /// </summary>
        /// <param name="useCustomPacketSize">When true, uses a custom packet size from the itl.Configuration file instead of a strongly typed and predefined packet size.</param>
        /// <returns>Unopened SQL connection.</returns>
        public SqlConnection GetSQLConnection(bool useCustomPacketSize = false) {
            // Rebuilt from MibemexVariables on every call, so values passed to the four-argument
            // constructor play no part here.
            SqlConnectionStringBuilder result = this.GetSqlConnectionStringBuilder();
            if (useCustomPacketSize) {
                int duf;
                // Same range rules as in GetEntity, but applied to this fresh builder, so the
                // instance's stored builder is left unchanged.
                if ((duf = DataConversion.ToInteger(new MibemexConfiguration().GetValue("PacketSize", true)) ) < 0 || duf > 32)
                    duf = DEFAULT_LARGE_PACKET_SIZE;
                if (duf != 0)
                    result.PacketSize = duf * 1024;
            }
            return new SqlConnection(result.ConnectionString);
        }

        private SqlConnectionStringBuilder GetSqlConnectionStringBuilder() {
            string _Path = Mibemex.MibemexVariables.GetData<string>("OfficePath");
            string _Database = Mibemex.MibemexVariables.GetData<string>("OfficeDatabase");
            string _Username = Mibemex.MibemexVariables.GetData<string>("OfficeUsername");
            string _Password = Mibemex.MibemexVariables.GetData<string>("OfficePassword");
            return this.GetSqlConnectionStringBuilder(_Path, _Database, _Username, _Password);
        }

        /// <summary>
        /// MARS and pooling are always on; when IsWindowsAuthentication is set, integrated security
        /// is used and the username and password are not placed in the string.
        /// </summary>
        private SqlConnectionStringBuilder GetSqlConnectionStringBuilder(string str_Path, string str_Database, string str_Username, string str_Password) {
            SqlConnectionStringBuilder result = new SqlConnectionStringBuilder();
            result.DataSource = str_Path;
            result.InitialCatalog = str_Database;
            result.MultipleActiveResultSets = true;
            result.Pooling = true;
            if (Mibemex.MibemexVariables.GetData<bool>("IsWindowsAuthentication")) {
                result.IntegratedSecurity = true;
            } else {
                result.UserID = str_Username;
                result.Password = str_Password;
            }
            // The shared connection-string settings are applied after the fields above are set.
            new Mibemex.ConnectionStringParameters(true).ApplySettings(result);
            return result;
        }

        /// <summary>
        /// Opens a new connection, runs sql as a non-query with the optional parameters, and
        /// returns the affected-row count; the using blocks dispose the command and connection on
        /// return or on an exception.
        /// </summary>
        public int RunSQLCommand(string sql, IEnumerable<SqlParameter> parameters = null) {
            using (var conn = GetSQLConnection()) {
                conn.Open();
                using (var cmd = new SqlCommand()) {
                    cmd.CommandText = sql;
                    cmd.Connection = conn;
                    if (parameters != null)
                        cmd.Parameters.AddRange(parameters.ToArray());
                    return cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
