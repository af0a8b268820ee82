/*
 * Migrates every visitAuditPrep record to the build 16 layout and returns the SQL that finishes
 * the schema change. Each record's gzip-compressed Procedures, Modifiers and Diagnosis XML is
 * decompressed, parsed and rewritten: modifiers are folded into their procedure rows, and
 * diagnosis rows are linked to procedures. The rewritten blobs are held in memory, keyed by record
 * ID, and written back only after the read loop has closed its reader. A progress dialog runs on
 * its own background thread the whole time, so the worker must wait for its handle and route every
 * UI change through Invoke.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Linq;

using Mibemex;

namespace Mibemex.DataAccess.Office.Versioning
{
    /// <summary>
    /// Class for handling DataBase versioning
    /// </summary>
    public partial class Versioning
    {
        /// <summary>
        /// Works on the given connection through getCommand. The returned script adds new
        /// visitFinal columns and sets DatabaseVersion to 16.0, so the record updates below happen
        /// before that script is produced.
        /// </summary>
        private string build16(dynamic connection)
        {
            progress myprog = new progress();
            // ShowDialog blocks, so the dialog gets its own thread and message loop while this
            // thread does the database work; IsBackground keeps that thread from holding the
            // process open.
            Thread bif = new Thread(() =>
            {
                myprog.progAmountComplete.Maximum = 100;
                myprog.Text = "Updating AuditPrep(Part 1/2)";
                myprog.ShowDialog();
            });
            bif.IsBackground = true;
            bif.Start();
            // The count only decides whether to scan; the later progress total comes from the
            // number of rewritten records instead.
            string sql = "select count(*) as max from visitAuditPrep;";
            dynamic cmd = getCommand(sql, connection);
            dynamic rdr = cmd.ExecuteReader();

            // Both maps share the same record ID keys, so the save loop can look up diag with each
            // key taken from proce.
            Dictionary<string, byte[]> proce = new Dictionary<string, byte[]>();
            Dictionary<string, byte[]> diag = new Dictionary<string, byte[]>();
            rdr.Read();
            int max = int.Parse(rdr["max"].ToString());
            rdr.Close();
            int tot = 0;
            if (max > 0)
            {
                sql = "select * from visitAuditPrep;";
                cmd = getCommand(sql, connection);
                rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    // Records with no Procedures blob are skipped entirely and never rewritten,
                    // even if they carry diagnoses.
                    if (rdr["Procedures"] != null && (object)rdr["Procedures"] != DBNull.Value)
                    {
                        XDocument htmlpro = XDocument.Parse(DataConversion.GZipToString((byte[])rdr["Procedures"]));
                        XDocument htmlpromod = XDocument.Parse("<table />");
                        // A missing Modifiers or Diagnosis blob falls back to an empty table, so
                        // the lookups below simply find no rows.
                        XDocument htmldiag = XDocument.Parse("<table />");
                        if (rdr["Modifiers"] != null && (object)rdr["Modifiers"] != DBNull.Value)
                        {
                            htmlpromod = XDocument.Parse(DataConversion.GZipToString((byte[])rdr["Modifiers"]));
                        }
                        if (rdr["Diagnosis"] != null && (object)rdr["Diagnosis"] != DBNull.Value)
                        {
                            htmldiag = XDocument.Parse(DataConversion.GZipToString((byte[])rdr["Diagnosis"]));
                        }
                        foreach (XElement row in htmlpro.Element("table").Elements("row"))
                        {
                            // The Provider attribute marks a procedure row that was already
                            // migrated; skipping it keeps modifiers and diagnoses from being
                            // processed twice when a record is run again.
                            if (row.Attribute("Provider") == null)//ignore this entry if has been upgraded
                            {
                                string modifiers = "";
                                if (htmlpromod.Element("table").Elements("row").Any())
                                {
                                    //get the modifiers for this row in the htmlpmod xdocument (if any) and create a list separated by ';'
                                    var res = htmlpromod.Element("table").Elements("row").Where(o => o.Attribute("Ordinal").Value == row.Attribute("Ordinal").Value).Select(o => o.Attribute("Modifier").Value);
                                    if (res != null)
                                    {
                                        // For example, two modifier rows with Ordinal "2" and
                                        // Modifier values "25" and "59" give "25;59" on procedure
                                        // row 2; when nothing matches, the value is an empty
                                        // string.
                                        modifiers = string.Join(";", res.ToArray());
                                    }                                    
                                }
                                //add the modifiers as an attribute to the row
                                row.SetAttributeValue("Modifier", modifiers);
                                row.SetAttributeValue("Provider", "1");
                                //update the diag table with the procedure and remove the old diagnosis 
                                if (htmldiag.Element("table").Elements("row").Any())
                                {
                                    // Diagnosis rows are tied to a procedure only through a
                                    // matching Ordinal, and each match takes that procedure's
                                    // ProcedureCode.
                                    var res = htmldiag.Element("table").Elements("row").Where(o => o.Attribute("Ordinal").Value == row.Attribute("Ordinal").Value);
                                    if (res != null)
                                    {
                                        foreach (XElement el in res)
                                        {
                                            el.SetAttributeValue("DiagnosisCode", el.Attribute("Diagnosis").Value);
                                            el.SetAttributeValue("ProcedureCode", row.Attribute("ProcedureCode").Value);
                                            el.SetAttributeValue("Provider", "1");
                                            // Diagnosis is copied into DiagnosisCode before it is
                                            // removed, so the step amounts to renaming the
                                            // attribute.
                                            el.Attribute("Diagnosis").Remove();
                                        }
                                    }
                                }
                            }
                        }
                        //save this updated data to the database
                        string id = rdr["VisitAuditPrepID"].ToString();
                        byte[] newproce = DataConversion.StringToGZip(htmlpro.ToString());
                        byte[] newdiag = DataConversion.StringToGZip(htmldiag.ToString());
                        // Add throws on a repeated key, so each VisitAuditPrepID is expected to
                        // appear only once.
                        proce.Add(id, newproce);
                        diag.Add(id, newdiag);
                    }
                }
                rdr.Close();
            }
            // The dialog thread may not have created its window yet, and Invoke needs a handle, so
            // the worker polls every 50 ms until the handle exists.
            while (!myprog.IsHandleCreated)
            {
                Thread.Sleep(50);
            }
            myprog.Invoke(new MethodInvoker(delegate
            {
                myprog.Text = "Saving visitAuditPrep data to Database (Part 2/2)";
                myprog.progAmountComplete.Value = 0;
            }));
            tot = 0;//reset variables
            max = 0;
            max = proce.Count;
            foreach (string update in proce.Keys)
            {
                sql = "update visitAuditPrep set Procedures=@Proc,Diagnosis=@diag where VisitAuditPrepID=@id";
                cmd = getCommand(sql, connection);
                cmd.Parameters.AddWithValue("@proc", proce[update]);
                cmd.Parameters.AddWithValue("@diag", diag[update]);
                cmd.Parameters.AddWithValue("@id", update);
                cmd.ExecuteNonQuery();
                tot++;
                // Failures while updating the dialog are swallowed, so a UI problem does not stop
                // the database writes.
                try
                {
                    myprog.Invoke(new MethodInvoker(delegate
                    {
                        // The percentage is tot/max scaled to 0-100 and truncated: record 3 of 8
                        // gives 37.5, shown as 37. The clamps keep the bar value inside its range.
                        int pro = (int)(((float)tot / (float)max) * 100.0f);
                        if (pro < 0) myprog.progAmountComplete.Value = 0;
                        else if (pro > 100) myprog.progAmountComplete.Value = 100;
                        else myprog.progAmountComplete.Value = pro;
                        myprog.Text = "Saving audit prep: Record " + tot.ToString() + " of " + max.ToString() + " saved";
                    }));
                }
                catch (Exception)
                {
                }
            }
            // Closing must also go through Invoke, because the dialog belongs to the other thread.
            myprog.Invoke(new MethodInvoker(delegate
            {
                myprog.Close();
            }));
            return "alter table visitFinal add PsychTime int not null default 0, ProlongedTime int not null default 0, isNeonatalTransport bit, isHypothermic bit, DaysHypothermic int not null default 0, Area int not null default 1; UPDATE DatabaseVersion SET Version='16.0';";
        }
    }
}
