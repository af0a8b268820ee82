/*
 * Renames one security setting inside every stored user security level and reports the version
 * statement to apply next, while a progress form on its own thread shows activity. Each level's
 * settings are gzip-compressed XML, which is unpacked, edited and recompressed through
 * DataConversion. The work runs in two phases: a read pass collects the changed documents, then a
 * write pass runs one parameterised update per changed level. The progress form is driven only
 * through Invoke calls, because it lives on the background thread.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        private string build11(dynamic connection)
        {
            var myprog = new progress();
            int max = 0;
            int tot = 0;
            System.Threading.Thread mythread;
            // The form gets its own thread so it can run while this thread queries. IsBackground
            // means that thread cannot keep the process alive.
            mythread = new System.Threading.Thread(new System.Threading.ThreadStart(delegate
            {
                myprog.opt1();
            }));

            mythread.IsBackground = true;
            mythread.Start();

            string query;
            query = "select count(*) as max from UserSecurityLevels;";
            var mycommand = getCommand(query, connection);
            dynamic reader = mycommand.ExecuteReader();
            reader.Read();
            max = int.Parse(reader["max"].ToString());
            reader.Close();

            query = "select * from UserSecurityLevels";
            var lst = new List<string>();
            // Keys are complete update statements with the level ID built in, and values are the
            // recompressed XML. They run only after the reader is closed, so no update runs while
            // rows are still being read.
            var upd = new Dictionary<string, byte[]>();
            mycommand = getCommand(query, connection);
            reader = mycommand.ExecuteReader();
            tot = 0;
            while (reader.Read())
            {
                XDocument dstns = XDocument.Parse(DataConversion.GZipToString((byte[])reader["UserSecuritySettings"]));
                // FirstOrDefault means only the first matching row in each document is renamed. A
                // level without the setting gets no update.
                var tmp = (from r in dstns.Element("table").Elements("row")
                           where (string)r.Attribute("UserSecurityLevelSettingName") == "Create And Edit Users"
                           select r).FirstOrDefault();
                if (tmp != null)
                {
                    tmp.SetAttributeValue("UserSecurityLevelSettingName", "Create And Edit Offices");
                    query = "update UserSecurityLevels set UserSecuritySettings=@vnm where UserSecurityLevelID='"
                    + reader["UserSecurityLevelID"].ToString().Replace("'", "''") + "'";
                    // Two levels with the same ID would make the same key, and Add would then
                    // throw.
                    upd.Add(query, DataConversion.StringToGZip(dstns.ToString()));
                    tot++;
                    try
                    {
                        // Invoke needs the form's window handle, so this waits in 50 ms steps
                        // until the form's thread has created it.
                        while(!myprog.IsHandleCreated )
                        {
                            System.Threading.Thread.Sleep(50);
                        }
                        myprog.Invoke((MethodInvoker)delegate
                        {
                            myprog.placelist();
                        });
                    }
                    catch (Exception ex)
                    {

                    }
                }
            }

            reader.Close();
            while (!myprog.IsHandleCreated)
            {
                System.Threading.Thread.Sleep(50);
            }
            myprog.Invoke((MethodInvoker)delegate
            {
                myprog.opt2();
            });
            tot = 0;
            max = 0;
            max = upd.Count;
            foreach (string key in upd.Keys)
            {
                query = key;
                mycommand = getCommand(query, connection);
                // The compressed bytes go in as @vnm rather than as text in the statement.
                mycommand.Parameters.AddWithValue("@vnm", upd[key]);
                mycommand.ExecuteNonQuery();
                tot++;
                try
                {
                    myprog.Invoke((MethodInvoker)delegate
                    {
                        myprog.placelist();
                    });
                }
                catch (Exception ex)
                {

                }
            }
            myprog.Invoke((MethodInvoker)delegate
            {
                myprog.Close();
            });
            // This version statement is returned for the caller to run, not run here.
            return "UPDATE DatabaseVersion SET Version='11.0';";
        }
    }
}
