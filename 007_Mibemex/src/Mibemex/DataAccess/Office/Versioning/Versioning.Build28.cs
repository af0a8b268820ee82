/*
 * Upgrades the database to version 28 by unpacking gzip-compressed XML answer blobs into
 * relational rows, while a progress dialog runs on its own thread. The method first checks whether
 * VisitPreventiveSplitVisit still has its blob column. If it does, it rebuilds that table, gathers
 * one INSERT statement per answer from the old preventive and other-question blobs, and runs them
 * all in one transaction. The remaining schema and status changes are returned as SQL text rather
 * than executed here.
 */
using Mibemex.DataAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Xml.Linq;
using System.Windows.Forms;

namespace Mibemex.DataAccess.Office.Versioning
{
    public partial class Versioning
    {

        /// <summary>
        /// The connection must be a SqlConnection whenever the blob column exists, because it is
        /// cast to one to start the transaction; the returned SQL is not run by this method.
        /// </summary>
        private string build28(dynamic connection)
        {
            var myprog = new progress();
            int numSteps = 5;
            int curStep = 1;
            // ShowDialog blocks, so the dialog gets its own background thread and message loop,
            // leaving the migration free to run on the calling thread.
            var t = new System.Threading.Thread(() =>
            {
                myprog.progAmountComplete.Maximum = 100;
                myprog.Text = "Updating VisitIncidentTo(Part " + curStep + "/" + numSteps + ")";
                myprog.ShowDialog();
            });
            // Waiting for HandleCreated makes sure the form has a window handle before any later
            // Invoke call, since Invoke needs one.
            var ready = new System.Threading.ManualResetEvent(false);
            myprog.HandleCreated += (sender, args) => ready.Set();
            t.IsBackground = true;
            t.Start();
            ready.WaitOne();
            // When VisitPreventiveSplitVisit no longer has its compressed PreventiveSplitVisit
            // column, no data is moved and only the returned SQL remains.
            var cmd = this.getCommand("select case when COLUMNPROPERTY( OBJECT_ID('dbo.VisitPreventiveSplitVisit'),'PreventiveSplitVisit','ColumnId') is null then 0 else 1 end as max;", connection);
            var rdr = cmd.ExecuteReader();
            rdr.Read();
            // max is 1 when the column exists and 0 otherwise; it is reused later as the progress
            // total.
            int max = int.Parse(rdr["max"].ToString());
            rdr.Close();
            int tot = 0;
            if (max > 0)
            {
                SqlConnection c = (SqlConnection)connection;
                // All steps from here share one transaction, so a failure anywhere rolls back the
                // table drop as well.
                var trans = c.BeginTransaction();
                try
                {
                    List<string> lst = new List<string>();
                    // The old rows are copied into tmpVisitPreventiveVisit before the drop, so the
                    // blobs can still be read after the table is recreated with one row per visit
                    // and question.
                    cmd = this.getCommand("" +
                        "select * into tmpVisitPreventiveVisit from VisitPreventiveSplitVisit;" +
                        "drop table VisitPreventiveSplitVisit;" +
                        "create table VisitPreventiveSplitVisit(VisitID varchar(50) not null foreign key references visitMaster(visitID) ON DELETE CASCADE,QuestionNumber int not null,[Continue] bit, primary key(visitID,QuestionNumber));"
                        , connection, trans);
                    cmd.ExecuteNonQuery();
                    cmd = this.getCommand("select * from tmpVisitPreventiveVisit where PreventiveSplitVisit is not null;", connection, trans);
                    rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        string visitID = rdr["VisitID"].ToString();
                        XDocument prevDoc = XDocument.Parse(DataConversion.GZipToString((byte[])rdr["PreventiveSplitVisit"]));
                        foreach (var row in prevDoc.Element("table").Elements("row"))
                        {
                            if (row.Attribute("Continue") != null)
                            {
                                // Only the first character is tested: "Yes" gives 'Y' and is true,
                                // "No" and "False" are false, and "-" is true. An empty attribute
                                // makes Value[0] throw, which rolls everything back.
                                var v = new[] { 'y', 'Y', '-', '1', 'T', 't' };
                                char charValue = row.Attribute("Continue").Value[0];
                                bool cont = v.Contains(charValue);
                                // Single quotes are doubled before being joined in. The T-SQL
                                // TRY/CATCH wrapper means an insert that fails in the database,
                                // such as a duplicate key, does not stop the other statements.
                                lst.Add("begin try insert into VisitPreventiveSplitVisit(visitID,QuestionNumber,[Continue]) values ('" + visitID.Replace("'", "''") + "','" + row.Attribute("QuestionNumber").Value.Replace("'", "''") + "','" + cont.ToString() + "') end try begin catch end catch;");
                            }
                        }
                    }
                    rdr.Close();
                    cmd = this.getCommand("select * from tmpVisitOtherQuestions where VisitOtherQuestionData is not null;", connection, trans);
                    rdr = cmd.ExecuteReader();
                    while (rdr.Read())
                    {
                        string visitID = rdr["VisitID"].ToString();
                        XDocument otherQuestions = XDocument.Parse(DataConversion.GZipToString((byte[])rdr["VisitOtherQuestionData"]));
                        // Each child of Questions is named like "Question3", and each of its
                        // children like "Row2". Removing the word leaves "3" and "2", which become
                        // QuestionTypeID and QuestionNumber.
                        foreach (XElement questionNode in otherQuestions.Element("Questions").Elements())
                        {
                            string questionNumber = questionNode.Name.ToString().Replace("Question", "");
                            // A name that is just "Question", or a row with a blank value, leaves
                            // nothing to insert and is skipped.
                            if (!string.IsNullOrWhiteSpace(questionNumber))
                            {
                                foreach (var row in questionNode.Elements())
                                {
                                    string rowNumber = row.Name.ToString().Replace("Row", "");
                                    if (!string.IsNullOrWhiteSpace(rowNumber) && !string.IsNullOrWhiteSpace(row.Value))
                                    {
                                        char[] v = new[] { 'y', 'Y', '-', '1', 'T', 't' };
                                        char charValue = row.Value[0];
                                        bool cont = v.Contains(charValue);
                                        lst.Add("begin try insert into VisitOtherQuestions(visitID,QuestionTypeID,QuestionNumber,[Continue]) values ('" + visitID.Replace("'", "''") + "','" + questionNumber.Replace("'", "''") + "','" + rowNumber.Replace("'", "''") + "','" + cont.ToString() + "') end try begin catch end catch;");
                                    }
                                }
                            }
                        }
                    }
                    rdr.Close();
                    myprog.Invoke(new MethodInvoker(() =>
                    {
                        myprog.Text = "Saving NoteMacros data (Part " + curStep + "/" + numSteps + ")";
                        myprog.progAmountComplete.Value = 0;
                    }));
                    tot = 0;
                    max = 0;
                    // The total is taken before duplicates are removed by Distinct, so the final
                    // "of N" count can exceed the number of statements actually run.
                    max = lst.Count;
                    lst = lst.Distinct().ToList();
                    foreach (string s in lst)
                    {
                        SqlCommand cm = new SqlCommand(s, c, trans);
                        try
                        {
                            cm.ExecuteNonQuery();
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }
                        tot++;
                        // A failure while updating the dialog is ignored, so a UI problem cannot
                        // abort the migration.
                        try
                        {
                            myprog.Invoke(new MethodInvoker(() =>
                            {
                                // For example, tot 3 of max 12 gives 0.25 × 100 = 25. The value is
                                // clamped to the 0–100 range of the bar.
                                int val = (int)(((float)tot / (float)max) * 100.0f);
                                if (val < 0)
                                {
                                    myprog.progAmountComplete.Value = 0;
                                }
                                else if (val > 100)
                                {
                                    myprog.progAmountComplete.Value = 100;
                                }
                                else
                                {

                                    myprog.progAmountComplete.Value = val;
                                }
                                myprog.Text = "Saving Visit: Record " + tot + " of " + max + " saved";
                            }));
                        }
                        catch (Exception)
                        {

                        }
                    }
                    // The commit happens only after every statement has run; any exception rolls
                    // back instead and is rethrown to the caller.
                    trans.Commit();
                }
                catch (Exception e)
                {
                    trans.Rollback();
                    throw e;
                }
            }
            // The dialog lives on the other thread, so it is closed through Invoke; this also runs
            // when no data was moved.
            myprog.Invoke(new MethodInvoker(() =>
            {
                myprog.Close();
            }));
            // The caller runs this SQL. It adds Offices.RVUFacility only if missing, maps Status
            // 'True' and 'False' to 'Established' and 'New', and then stamps the version as 28.0.
            return "if COLUMNPROPERTY( OBJECT_ID('dbo.Offices'),'RVUFacility','ColumnId') is null begin alter table Offices add RVUFacility bit not null default 0 end;update VisitMaster set Status='Established' where Status='True';update VisitMaster set Status='New' where Status='False';UPDATE DatabaseVersion SET Version='28.0';";
        }
    }
}
