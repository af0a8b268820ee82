/*
 * Moves the database to version 25 by rewriting the stored XML visit history of visits with
 * service type 2800 and sub-service type 3870, 3880 or 3890. Every matching row is read and
 * rebuilt in memory first, keyed by VisitID. Only then is each one written back with its own
 * UPDATE, so nothing is written until all rows have been rebuilt. A progress dialog runs on its
 * own thread: the worker waits for the dialog's handle before each Invoke, and the finally block
 * closes the dialog whether or not the migration succeeds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Mibemex.DataAccess.Office.Versioning
{
        /// <summary>
        /// Provides common API for Versioning of Databases
        /// </summary>
        public partial class Versioning
        {
            /// <summary>
            /// Returns the version statement for the caller to run instead of executing it here, so
            /// the history rewrite and the version bump are separate steps.
            /// </summary>
            private String build25(dynamic connection)
            {
                #region INITIALIZE
                progress _progress = new progress();
                // ShowDialog blocks until the form closes, so it runs on its own thread while the
                // migration continues on the calling thread.
                System.Threading.Thread t = new System.Threading.Thread(delegate ()
                {
                    _progress.progAmountComplete.Maximum = 100;
                    _progress.Text = "Updating VistHistory(Part 1/2)";
                    _progress.ShowDialog();

                });
                t.Start();
                dynamic reader = null;
                try
                {
                //build visit history item IDs for code change
                Dictionary<int, int> oldVisitHIDs = new Dictionary<int, int>(); ;
                // Maps each old HistoryItemID to the ID that replaces it, and several old IDs fold
                // into one: 44, 46 and 47 all become 44, and 72, 73 and 102 become 102. Every
                // target here is also a key of NewFeeValues, so the decrement below always finds
                // its entry.
                oldVisitHIDs[43] = 43;
                oldVisitHIDs[44] = 44;
                oldVisitHIDs[45] = 45;
                oldVisitHIDs[46] = 44;
                oldVisitHIDs[47] = 44;
                oldVisitHIDs[48] = 48;
                oldVisitHIDs[53] = 54;
                oldVisitHIDs[54] = 54;
                oldVisitHIDs[55] = 55;
                oldVisitHIDs[59] = 59;
                oldVisitHIDs[60] = 60;
                oldVisitHIDs[61] = 61;
                oldVisitHIDs[62] = 62;
                oldVisitHIDs[65] = 65;
                oldVisitHIDs[66] = 66;
                oldVisitHIDs[67] = 67;
                oldVisitHIDs[68] = 68;
                oldVisitHIDs[69] = 69;
                oldVisitHIDs[70] = 70;
                oldVisitHIDs[71] = 71;
                oldVisitHIDs[72] = 102;
                oldVisitHIDs[73] = 102;
                oldVisitHIDs[74] = 74;
                oldVisitHIDs[102] = 102;
                String SQL = "select count(*) as max from VisitHistory as h left join VisitMaster as m on m.VisitID=h.VisitID where ServiceTypeID=2800 and SubServiceTypeID in (3870,3880,3890);";
                var command = getCommand(SQL, connection);
                reader = command.ExecuteReader();
                Dictionary<string, Byte[]> UpdatedVisits = new Dictionary<string, byte[]>();
                reader.Read();
                // The count only decides whether the full query runs; max is later reset to the
                // number of rebuilt visits for the save progress.
                int max = Int32.Parse(reader["max"].ToString());
                reader.Close();
                int tot = 0;
                if (max > 0)
                {
                    SQL = "select h.*,m.ServiceTypeID,m.SubServiceTypeID from VisitHistory as h left join VisitMaster as m on m.VisitID=h.VisitID where ServiceTypeID=2800 and SubServiceTypeID in (3870,3880,3890);";
                    command = getCommand(SQL, connection);
                    reader = command.ExecuteReader();
                    while (reader.Read())
                    {
                        if (reader["VisitID"] != null)
                        {
                            //recalculate visit history item id values list
                            var NewFeeValues = new Dictionary<int, int>();
                            // Each target starts at 1, so a value of 0 or less after the scan
                            // means at least one old row mapped to that ID.
                            NewFeeValues[43] = 1;
                            NewFeeValues[44] = 1;
                            NewFeeValues[45] = 1;
                            NewFeeValues[48] = 1;
                            NewFeeValues[54] = 1;
                            NewFeeValues[55] = 1;
                            NewFeeValues[59] = 1;
                            NewFeeValues[60] = 1;
                            NewFeeValues[61] = 1;
                            NewFeeValues[62] = 1;
                            NewFeeValues[65] = 1;
                            NewFeeValues[66] = 1;
                            NewFeeValues[67] = 1;
                            NewFeeValues[68] = 1;
                            NewFeeValues[69] = 1;
                            NewFeeValues[70] = 1;
                            NewFeeValues[71] = 1;
                            NewFeeValues[74] = 1;
                            NewFeeValues[102] = 1;
                            var history = (byte[])reader["VisitHistory"];
                            var doc = System.Xml.Linq.XDocument.Parse(Mibemex.DataConversion.GZipToString(history));
                            foreach (System.Xml.Linq.XElement row in doc.Element("table").Elements("row"))
                            {
                                // Rows with no HistoryItemID, or with -1, are skipped and do not
                                // count toward any target.
                                if (row.Attribute("HistoryItemID") != null && DataConversion.ToInteger(row.Attribute("HistoryItemID").Value) != -1)
                                {
                                    if (oldVisitHIDs.ContainsKey(DataConversion.ToInteger(row.Attribute("HistoryItemID").Value)))
                                    {
                                        // For example, rows with IDs 46 and 47 both decrement
                                        // target 44, taking it from 1 to -1.
                                        NewFeeValues[oldVisitHIDs[DataConversion.ToInteger(row.Attribute("HistoryItemID").Value)]] -= 1;
                                    }
                                }

                            }
                            //clear out all history elements
                            doc.Element("table").RemoveNodes();
                            foreach (System.Collections.Generic.KeyValuePair<int, int> vhid in NewFeeValues)
                            {
                                // Only 3870 visits get rows back, one per target that was hit,
                                // always with value "1" however many old rows fed it. Visits of
                                // 3880 or 3890 are saved with an empty table.
                                if (vhid.Value <= 0 && reader["SubServiceTypeID"] == 3870)
                                {
                                    System.Xml.Linq.XElement ele = new System.Xml.Linq.XElement("row");
                                    ele.SetAttributeValue("HistoryItemID", vhid.Key.ToString());
                                    ele.SetAttributeValue("HistoryElementValue", "1");
                                    doc.Element("table").Add(ele);
                                }
                            }
                            Byte[] updated_history = Mibemex.DataConversion.StringToGZip(doc.ToString());
                            // Dictionary.Add needs each VisitID to occur once in the result set; a
                            // repeated VisitID throws and ends the migration before any save.
                            UpdatedVisits.Add(reader["VisitID"].ToString(), updated_history);
                        }
                    }
                    reader.Close();
                }
                #endregion
                #region SAVE DATA
                // The handle is created on the dialog thread when ShowDialog runs, which may not
                // have happened yet, and Invoke needs that handle.
                while (!_progress.IsHandleCreated)
                {
                    System.Threading.Thread.Sleep(50);
                }
                _progress.Invoke(new MethodInvoker(delegate
                {
                    _progress.Text = "Saving VisHistory data to Database (Part 2/2)";
                    _progress.progAmountComplete.Value = 0;
                }));

                tot = 0;
                max = 0;
                max = UpdatedVisits.Count;
                foreach (string visitID in UpdatedVisits.Keys)
                {
                    SQL = "update VisitHistory set [VisitHistory]=@feesched where visitID=@visitid";
                    command = getCommand(SQL, connection);
                    // The rebuilt bytes replace the whole stored history for that visit.
                    command.Parameters.AddWithValue("@feesched", UpdatedVisits[visitID]);
                    command.Parameters.AddWithValue("@visitid", visitID);
                    command.ExecuteNonQuery();
                    tot++;
                    // Errors while updating the display are swallowed, so a progress failure
                    // cannot stop the remaining updates.
                    try
                    {
                        _progress.Invoke(new MethodInvoker(delegate
                        {
                            // Invoke runs synchronously, so tot is current. For example, 3 of 12
                            // saved gives (3 / 12) * 100 = 25, and the value is clamped to the
                            // bar's 0–100 range.
                            int prog = (int)(((float)tot / (float)max) * 100f);
                            if (prog < 0)
                            { _progress.progAmountComplete.Value = 0; }
                            else if (prog > 100)
                            {
                                _progress.progAmountComplete.Value = 100;
                            }
                            else
                            {
                                _progress.progAmountComplete.Value = prog;
                            }

                            _progress.Text = "Saving VistHistory: Record " + tot.ToString() + " of " + max.ToString() + " saved";
                        }));
                    }
                    catch (Exception) { }
                }
                }
                finally
                {
                // The reader may still be open if an exception happened mid-read.
                if (reader != null)
                {
                    reader.Close();
                }
                // The dialog thread may not have created its handle yet if the work failed early,
                // so the same wait is needed before closing.
                while (!_progress.IsHandleCreated)
                {
                    System.Threading.Thread.Sleep(50);
                }
                // Closing on the dialog's own thread ends ShowDialog, which lets thread t finish.
                _progress.Invoke(new MethodInvoker(delegate
                {
                    _progress.Close();
                }));
                }
                #endregion
                return "UPDATE DatabaseVersion SET Version='25.0';";
            }
        }
}
