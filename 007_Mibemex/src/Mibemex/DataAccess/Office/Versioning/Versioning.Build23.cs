/*
 * Upgrades the database to version 23 by adding a DocumentID column to points and filling it from
 * Pages. Each Pages row holds gzip-compressed XML listing page IDs, which becomes one UPDATE per
 * document stamping its DocumentID on matching points. A progress form runs on its own background
 * thread and is only touched through Invoke once its handle exists.
 */
namespace Mibemex.DataAccess.Office.Versioning
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml.Linq;

    public partial class Versioning
    {
        private string build23(object connection)
        {
            // The form is shown modally on a separate thread, so this thread stays free for the
            // SQL work.
            progress prog = new progress();
            Thread t = new Thread(() =>
            {
                prog.progAmountComplete.Maximum = 100;
                prog.Text = "Updating visitMaster(Part 1/2)";
                prog.ShowDialog();
            });
            t.IsBackground = true;
            t.Start();

            string strsql = "alter table points ADD DocumentID nvarchar(50) not null default ''";

            dynamic cmd = this.getCommand(strsql, connection);
            // A failing ALTER is swallowed, so the data step still runs.
            try
            {
                cmd.ExecuteNonQuery();
            }
            catch { }
            strsql = "select count(*) as max from Pages;";
            cmd = this.getCommand(strsql, connection);
            dynamic r = cmd.ExecuteReader();
            r.Read();
            int max = int.Parse(r["max"].ToString());
            r.Close();

            int tot = 0;

            // With no Pages rows, no updates are built and the form is simply closed.
            if (max > 0)
            {
                // Statements are gathered first and run only after this reader is closed.
                List<string> larrsql = new List<string>();
                strsql = "select DocumentID, Pages from Pages;";
                cmd = this.getCommand(strsql, connection);
                r = cmd.ExecuteReader();

                while (r.Read())
                {
                    XDocument xml = XDocument.Parse(Mibemex.DataConversion.GZipToString((byte[])r["Pages"]));
                    List<string> pages = new List<string>();
                    foreach (XElement row in xml.Element("table").Elements("row"))
                    {
                        string pageid = row.Attribute("PageID").Value;
                        // Quotes are doubled so each ID can sit inside an SQL string literal.
                        pages.Add(pageid.Replace("'", "''"));
                    }
                    // A document listing no rows yields IN (''), which matches only points with an
                    // empty PageID.
                    larrsql.Add("update points set DocumentID='" + r["DocumentID"].ToString().Replace("'", "''") + "' where PageID in ('" + string.Join("','", pages.ToArray()) + "')");
                    pages.Clear();
                }
                r.Close();

                // Invoke needs the form's handle, which appears only after ShowDialog starts on
                // the other thread; this polls every 50 ms.
                while (!prog.IsHandleCreated)
                {
                    Thread.Sleep(50);
                }
                prog.Invoke(new MethodInvoker(() =>
                {
                    prog.Text = "Saving Point data to visitMaster (Part 2/2)";
                    prog.progAmountComplete.Value = 0;
                }));

                tot = 0;
                max = 0;
                max = larrsql.Count;
                foreach (string s in larrsql)
                {
                    cmd = this.getCommand(s, connection);
                    cmd.ExecuteNonQuery();
                    tot++;

                    // Progress errors are ignored so they never stop the updates.
                    try
                    {
                        while (!prog.IsHandleCreated)
                        {
                            Thread.Sleep(50);
                        }
                        prog.Invoke(new MethodInvoker(() =>
                        {
                            // Invoke is synchronous, so tot and max are current; tot 3 of max 12
                            // gives 25, and clamping keeps 0–100.
                            int perc = (int)(((float)tot / (float)max) * 100);
                            if (perc < 0)
                                prog.progAmountComplete.Value = 0;
                            else if (perc > 100)
                                prog.progAmountComplete.Value = 100;
                            else
                                prog.progAmountComplete.Value = perc;

                            prog.Text = "Saving Visit: Record " + tot.ToString() + " of " + max.ToString() + " saved";
                        }));
                    }
                    catch (Exception) { }
                }
            }

            while (!prog.IsHandleCreated)
            {
                Thread.Sleep(50);
            }

            prog.Invoke(new MethodInvoker(() =>
            {
                prog.Close();
            }));

            // The version statement is returned rather than executed here.
            return "UPDATE DatabaseVersion SET Version='23.0';";
        }
    }

}
