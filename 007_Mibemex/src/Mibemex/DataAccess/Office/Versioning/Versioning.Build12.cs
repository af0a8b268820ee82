/*
 * Converts the stored administrator password for database version 12. If the administrator table
 * has rows, the first row's Password goes to Hash.GetHash with an MD5 hasher, and the result is
 * written back. The method then returns, without running it, the statement that records version
 * 12.0.
 */
using System;
using System.Linq;
using System.Security.Cryptography;
using Mibemex.Encryption;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        private string build12(dynamic connection)
        {
            string Query = "select count(*) as max from administrator;";
            var me = this.getCommand(Query, connection);
            var reader = me.ExecuteReader();
            reader.Read();
            // count(*) is read back as an object and parsed from its string form; a count of zero
            // skips the migration.
            int max = int.Parse(reader["max"].ToString());
            reader.Close();
            if (max > 0)
            {
                Query = "select * from administrator;";
               me = this.getCommand(Query, connection);
               reader = me.ExecuteReader();
               reader.Read();
                string pass = "";
                MD5 md5Hasher = MD5.Create();
                // An empty password is not hashed, so an empty string is written instead.
                if(reader["Password"].ToString() !="")
                    pass=Hash.GetHash(md5Hasher, reader["Password"].ToString());
                reader.Close();
                // With no WHERE clause, every administrator row receives the value taken from the
                // first row.
                Query = "update administrator set password=@password";
                me = this.getCommand(Query, connection);
                me.Parameters.AddWithValue("@password", pass);
                me.ExecuteNonQuery();
            }
            return "UPDATE DatabaseVersion SET Version='12.0';";
        }
    }
}
