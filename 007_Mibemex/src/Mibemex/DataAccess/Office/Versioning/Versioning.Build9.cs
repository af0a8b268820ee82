/*
 * Upgrades the database to version 9 by rebuilding each visit's stored list of note macros. It
 * loads every macro, then reads each visit's notes and turns them into plain text. It marks the
 * macros of the visit's office whose text appears in the notes, merges them with the ids already
 * stored in the gzipped XML, and writes the lists back. A background thread shows a progress
 * window that the worker updates through Invoke using shared ProgressState counters. The method
 * returns the SQL that records version 9.0 and does not run it.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using static Mibemex.DataConversion;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {
        private string build9(dynamic connection)
        {
            var stuff = new ProgressState { myprog = new progress() };

            // ShowProgress runs on its own thread, so every later Invoke first waits until the
            // window handle exists, since Invoke needs a created handle.
            System.Threading.Thread t = new System.Threading.Thread(stuff.ShowProgress);
            t.IsBackground = true;
            t.Start();


            string sql = "select * from noteMacros";
            var macrocommand = getCommand(sql, connection);
            var myreader = macrocommand.ExecuteReader();
            RichTextBox r = new RichTextBox();
            // Keyed by NoteMacroID; each value pairs the office id with "name - contents", which
            // is the exact text looked for in the notes. A repeated id would make Add throw.
            Dictionary<string, dbPair> visitNoteMacros = new Dictionary<string, dbPair>();
            while (myreader.Read())
            {
                visitNoteMacros.Add(myreader["NoteMacroID"].ToString(), new dbPair(myreader["officeID"].ToString(), myreader["MacroName"].ToString() + " - " + myreader["MacroContents"].ToString()));
            }
            myreader.Close();
            sql = "select count(*) as max from visitMaster;";
            macrocommand = getCommand(sql, connection);
            myreader = macrocommand.ExecuteReader();
            myreader.Read();
            // The visit count serves as the progress total for the read phase.
            stuff.max = Int32.Parse(myreader["max"].ToString());
            myreader.Close();

            List<string> visitsUsingIt = new List<string>();
            Dictionary<string, byte[]> data = new Dictionary<string, byte[]>();

            // A visit with no joined row returns DBNull for vnm, whose string form is empty, so it
            // starts with no existing ids.
            sql = "select m.Notes,m.VisitID,m.officeID,n.visitID as vid,n.visitNoteMacros as vnm from visitMaster as m left join visitNoteMacros as n on m.visitID=n.visitID;";
            macrocommand = getCommand(sql, connection);
            myreader = macrocommand.ExecuteReader();

            stuff.tot = 0;
            while (myreader.Read())
            {
                // The RichTextBox turns the RTF notes into plain text so macro text can be matched
                // with Contains.
                r.Rtf = myreader["Notes"].ToString();
                string notes = r.Text;
                if (!(myreader["vnm"]==null))
                {
                    XDocument xdoc = new XDocument();
                    if (myreader["vnm"] != null && myreader["vnm"].ToString() != "")
                    {
                        try
                        {
                            // If the decompressed text is not valid XML, it is written to the
                            // console and xdoc stays empty, so the list then holds only macros
                            // matched in the notes.
                            xdoc = XDocument.Parse(GZipToString((byte[])myreader["vnm"]));
                        }
                        catch (Exception)
                        {
                            Console.WriteLine(GZipToString((byte[])myreader["vnm"]));
                        }
                    }
                    visitsUsingIt = xdoc.Descendants("row").Select(element => element.Attribute("NoteMacroID").Value).ToList();
                    if (visitsUsingIt == null) visitsUsingIt = new List<string>();
                    foreach (string key in visitNoteMacros.Keys)
                    {
                        // Only macros of the visit's own office are checked, and the Contains test
                        // keeps the list free of duplicates.
                        if (!(visitNoteMacros[key].officeid != myreader["officeID"].ToString()))
                        {
                            string macro = visitNoteMacros[key].macros;
                            if (notes.Contains(macro) && !visitsUsingIt.Contains(key))
                            {
                                visitsUsingIt.Add(key);
                            }
                        }
                    }

                    // For example, ids 3 and 7 give <table><row NoteMacroID="3" /><row
                    // NoteMacroID="7" /></table>, which is gzipped and stored under the visit id.
                    // If the join returns the same VisitID twice, Add throws.
                    string output = "<table>";
                    if (visitsUsingIt.Count > 0)
                    {
                        output += string.Join("", visitsUsingIt.Select(s => "<row NoteMacroID=\"" + s + "\" />").ToArray());
                    }
                    output += "</table>";
                    string visitId = myreader["VisitID"].ToString();
                    data.Add(visitId, StringToGZip(output));
                }
                stuff.tot++;
                try
                {
                    // Errors from progress updates are swallowed so they cannot stop the
                    // migration.
                    while (!stuff.myprog.IsHandleCreated) { System.Threading.Thread.Sleep(50); }
                    stuff.myprog.Invoke(new MethodInvoker(stuff.ReportReadProgress));
                }catch(Exception e)
                {
                }
            }
            myreader.Close();
            while (!stuff.myprog.IsHandleCreated) { System.Threading.Thread.Sleep(50); }
            stuff.myprog.Invoke(new MethodInvoker(stuff.EndReadProgress));
            stuff.tot = 0;
            stuff.max = 0;
            // The counters are reused for the write phase, with the number of visits to update as
            // the total.
            stuff.max = data.Count;
            foreach (string key in data.Keys)
            {
                // If a visit has no visitNoteMacros row, the update matches nothing, so no row is
                // written for it.
                sql = "update visitNoteMacros set visitNoteMacros=@vnm where visitID=@visitID";
                var command = getCommand(sql, connection);
                command.Parameters.AddWithValue("@vnm", data[key]);
                command.Parameters.AddWithValue("@visitID", key);
                command.ExecuteNonQuery();
                stuff.tot++;
                try
                {
                    while (!stuff.myprog.IsHandleCreated) { System.Threading.Thread.Sleep(50); }
                    stuff.myprog.Invoke(new MethodInvoker(stuff.ReportWriteProgress));
                }catch(Exception)
                { }
            }
            stuff.myprog.Invoke(new MethodInvoker(stuff.EndWriteProgress));
            return "UPDATE DatabaseVersion SET Version='9.0';";
        }

        private sealed partial class ProgressState
        {
            /// <summary>
            /// The read and write methods run on the UI thread and use these fields: myprog is the
            /// window, max is the phase total and tot is the count done so far.
            /// </summary>
            public progress myprog;
            public int max;
            public int tot;
        }
    }
}
