/*
 * Gives every visitMaster row that has no VisitNoteMacros entry an entry holding a gzip-compressed
 * empty "table" XML document, then returns the statement that sets the database version to 24.0
 * without running it. A progress dialog runs on its own thread while the work happens. Missing
 * visit IDs are first gathered in memory, each with its blob, and then inserted one at a time. The
 * dialog is updated through Invoke after each insert.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Data.SqlClient;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.XPath;
namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        private string build24(dynamic connection)
        {
                progress myprog = new progress();
               // ShowDialog blocks, so it runs on a separate thread whose message loop keeps the
               // dialog live while this thread queries. Marking it background keeps it from
               // holding the process open.
               Thread myth = new Thread(() =>
                {
                    myprog.progAmountComplete.Maximum = 100;
                    myprog.Text = "Updating VistNoteMacros(Part 1/2)";
                    myprog.ShowDialog();
                });
            myth.IsBackground = true;
            myth.Start();
            string command = "select count(*) as max from visitMaster where visitID not in (select visitId from visitNoteMacros)";
            dynamic comm = getCommand(command, connection);

            dynamic rdr = comm.ExecuteReader();
            Dictionary<string, byte[]> cmds = new Dictionary<string, byte[]>();
            rdr.Read();
            // The count only decides whether the second query runs at all.
            int max = Int32.Parse(rdr["max"].ToString());
            rdr.Close();
            int tot = 0;
            if (max > 0)
            {

                command = "select * from visitMaster where visitID not in (select visitId from visitNoteMacros)";
                comm = getCommand(command, connection);
                rdr = comm.ExecuteReader();
                while (rdr.Read())
                {
                   
                            if (rdr["VisitID"] != null)
                            {
                                XDocument x = new XDocument();
                                x.Add(new XElement("table"));
                                byte[] blob = DataConversion.StringToGZip(x.ToString());

                                string visitId = rdr["VisitID"].ToString();
                                cmds.Add(visitId, blob);

                            }
                }
                rdr.Close();
            }
            // Invoke needs the dialog's window handle, which the other thread creates inside
            // ShowDialog, so this polls every 50 ms until it exists.
            while (!myprog.IsHandleCreated)
            {
                Thread.Sleep(50);
            }
            myprog.Invoke(new MethodInvoker(() =>
            {
                myprog.Text = "Saving VistNoteMacros data to Database (Part 2/2)";
                myprog.progAmountComplete.Value = 0;
            }));
            tot = 0;
            max = 0;
            // The progress total is now the number of collected blobs. When it is zero the loop
            // below never runs, so there is no division by zero.
            max = cmds.Count;
            command = "insert into VisitNoteMacros (visitID,[VisitNoteMacros]) values (@visitID,@feesched)";
            foreach (string visitKey in cmds.Keys)
            {
                
                    comm = getCommand(command, connection);
                    comm.Parameters.AddWithValue("@visitID", visitKey);
                    comm.Parameters.AddWithValue("@feesched", cmds[visitKey]);
                    comm.ExecuteNonQuery();
                    tot++;
                // Exceptions from updating the dialog are swallowed, but a failed insert above
                // still propagates.
                try
                {
                    myprog.Invoke(new MethodInvoker(() =>
                    {
                        // For example, 3 of 4 saved gives 0.75 × 100 = 75; the result is clamped
                        // to 0–100.
                        int amt = (int)(((float)tot / (float)max) * 100);
                        if (amt < 0)
                            myprog.progAmountComplete.Value = 0;
                        else if (amt > 100)
                            myprog.progAmountComplete.Value = 100;
                        else
                            myprog.progAmountComplete.Value = amt;
                        myprog.Text = "Saving VistNoteMacros: Record " + tot.ToString() + " of " + max.ToString() + " saved";
                    }));
                }
                catch (Exception)
                {

                }
            }
            // Closing through Invoke ends ShowDialog on the dialog's own thread.
            myprog.Invoke(new MethodInvoker(() =>
            {
                myprog.Close();
            }));
            return "UPDATE DatabaseVersion SET Version='24.0';";
        }
    }
}
