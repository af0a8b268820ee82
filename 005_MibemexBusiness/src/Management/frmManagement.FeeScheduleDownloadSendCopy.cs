/*
 * Handles the fee schedule actions on the management form: downloading a schedule from a remote
 * server, deleting the selected one, sending it to other offices, and copying other offices'
 * schedules into the current office. Picking a year fills the quarter list and the carrier list,
 * and those three selections feed the download. The download handler builds a name, then download
 * fetches a comma-separated body and turns it into a string DataTable for cls_Management to store.
 * Send and copy both open an office picker and loop over the chosen offices, with one entity
 * context per office. Each ends by saving that context and a management log entry, and clears
 * pending log entries on any exception.
 */
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using Mibemex.DataAccess.Office.Audit_Trail;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;
using Mibemex.DataAccess.Office;
using Mibemex.UIControls;
using System.Transactions;
using Mibemex.DataAccess.Office.FeeSchedules;
using OfficeServer;
using System.Data.Entity;
using Cydario;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, Mibemex.UIControls.Reports.iReportable, iLockable
    {
        /// <summary>
        /// Returns a table of string columns built from the server's comma-separated reply, or null
        /// after showing an error dialog for any status other than "200". The first line gives the
        /// column names and each later line gives one row. The two Stopwatch readings are written
        /// only to the console.
        /// </summary>
        private DataTable download(string quarter, string year, string state, string locality, string county)
        {

            var stopWatch = new Stopwatch();
            stopWatch.Start();
            // The quarter argument is the end month of the chosen quarter, so the second quarter
            // of 2024 ("4:6") gives "6/01/2024".
            var dateText = quarter + "/01/" + year;
            // State, area and county are escaped for a URL and the date is appended as it is. The
            // account parameters go on the same query string.
            var para = "state=" + Uri.EscapeUriString(state) + "&feeScheduleArea=" + Uri.EscapeUriString(locality) + "&counties=" + Uri.EscapeUriString(county) + "&beginDate=" + dateText + "&un=YOUR_USERNAME&ps=YOUR_PASSWORD";
            // The "qp" flag is only sent when the checkbox is both shown and checked, so a checked
            // but hidden box from an earlier year has no effect.
            if (cbxFeeForQP.Visible && cbxFeeForQP.Checked)
            {
                para += "&qp=true";
            }
            var host = "feeserver.example";
            var relativePath = "/FeeSchedules/getFeeSchedule.php?" + para;

            var request = new smallRequest(host, relativePath);
            // Status is compared as text, so only the exact string "200" counts as success.
            if (request.headers["status"] != "200")
            {
                DialogInfo dlgInfo = new DialogInfo();
                dlgInfo.DlgType = DialogType.Error;
                dlgInfo.DlgTitle = "Mibemex";
                dlgInfo.DlgButtons = DialogButtons.OK;
                // The dialog is created before the branches so each branch can fill in dlgInfo and
                // attach an exception or link to dlgError before it is shown.
                frmError dlgError = new frmError(dlgInfo);

                // A 404 that comes with a recorded lastError is shown as a connection failure with
                // a link to a test page. Without lastError it is shown as a missing page.
                if (request.headers["status"] == "404")
                {
                    if (request.lastError != null)
                    {
                        dlgInfo.DlgTitle = "Connection Error";
                        dlgInfo.DlgReason = "Unable to connect to the Mibemex server.";
                        dlgInfo.DlgMessage = "Please make sure you have access to the internet.\nTo test your internet access to our server please click the link on the right.\nIf you are unable to load the test page, please contact your IT Department.";
                        dlgError.e = request.lastError;
                        dlgError.linkLocation = "http://feeserver.example/FeeSchedules/test.html";
                        dlgError.LinkMsg = "Fee Schedule\nTest Page";
                    }
                    else
                    {
                        dlgInfo.DlgTitle = "Page Not Found";
                        dlgInfo.DlgReason = "The Fee Schedule page was not found";
                        dlgInfo.DlgMessage = "The Fee Schedule page has moved or is missing. Please contact Mibemex Support at 800-555-0100 or send an email to support@feeserver.example.";

                    }
                }
                else if (request.headers["status"] == "403")
                {
                    dlgInfo.DlgTitle = "Request Denied";
                    dlgInfo.DlgReason = "Unauthorized Access";
                    dlgInfo.DlgMessage = "The access credentials were denied by the server\n If you continue to have problems please contact Mibemex Support at 800-555-0100 or send an email to support@feeserver.example.";
                }
                else if (request.headers["status"] == "204")
                {
                    dlgInfo.DlgTitle = "Not Available";
                    dlgInfo.DlgReason = "Fee Schedule Not Available";
                    dlgInfo.DlgMessage = "The requested fee schedule was not available on the server. Please try again later\n If you continue to have problems, please contact Mibemex Support at 800-555-0100 or send an email to support@feeserver.example.";
                }
                else if (request.headers["status"] == "500")
                {
                    dlgInfo.DlgTitle = "Mibemex Server Error";
                    dlgInfo.DlgReason = "Unable to retrieve fee schedule";
                    dlgInfo.DlgMessage = "There was an error communicating with the server. Please try again.\n If you continue to have problems, please contact Mibemex Support at 800-555-0100 or send an email to support@feeserver.example.";

                    // A recorded exception takes priority. Otherwise a "reason" header, if the
                    // reply has one, becomes the exception text shown in the dialog.
                    if (request.lastError != null)
                    {
                        dlgError.e = request.lastError;
                    }
                    else if (request.headers.ContainsKey("reason"))
                    {
                        dlgError.e = new Exception(request.headers["reason"]);
                    }
                }
                else
                {
                    dlgInfo.DlgTitle = "Mibemex";
                    dlgInfo.DlgReason = "Fee Schedule Error";
                    dlgInfo.DlgMessage = "There was an unknown error retrieving the fee schedule. Please try again.\n If you continue to have problems please contact Mibemex Support at 800-555-0100 or send an email to support@feeserver.example.";
                    if (request.lastError != null)
                    {
                        dlgError.e = request.lastError;
                    }
                    else
                    {
                        // With no exception to show, the dialog gets the status followed by every
                        // header as "key: value" lines, so the raw reply can be read from it.
                        var response = request.headers["status"] + "\n";
                        foreach (var pair in request.headers)
                        {
                            response += pair.Key + ": " + pair.Value + "\n";
                        }
                        var e = new Exception(response);
                        dlgError.e = e;
                    }
                }
                dlgError.BringToFront();
                dlgError.ShowDialog(this);
                // Callers treat null as "already reported" and show nothing more.
                return null;
            }
            stopWatch.Stop();
            var ts = stopWatch.ElapsedMilliseconds;
            Console.WriteLine("download: {0}", ts);

            stopWatch.Restart();
            // The body is split on '\n' only. A trailing newline leaves an empty last line, which
            // the length check below drops.
            var lines = request.headers["body"].Split('\n');
            var columns = lines[0].Split(',');
            var table = new DataTable();
            for (var i = 0; i < columns.Length; i++)
            {
                table.Columns.Add(new DataColumn(columns[i], typeof(string)));
            }
            for (var i = 1; i < lines.Length; i++)
            {
                var vals = lines[i].Split(',');
                // Lines with zero or one field are skipped, so blank lines never become rows. Each
                // value is placed in the column at the same position.
                if (vals.Length > 1)
                {
                    var row = table.NewRow();
                    for (var j = 0; j < vals.Length; j++)
                    {
                        row[j] = vals[j];
                    }
                    table.Rows.Add(row);
                }
            }

            stopWatch.Stop();
            ts = stopWatch.ElapsedMilliseconds;
            Console.WriteLine("processing {0}", ts);

            return table;
        }

        /// <summary>
        /// Checks the selections, builds a schedule name, rejects names that already exist,
        /// downloads and stores the schedule, then reloads the list and raises the data change
        /// event. The working image is closed on every path, including each error dialog.
        /// </summary>
        private void bttnDownload_Click(object sender, EventArgs e)
        {
            cls_LoadingImage.ShowWorkingImage(false);

            if (cboYear.SelectedItem != null && cboMedicareAllowableFee.SelectedItem != null && cboQuarter.SelectedItem != null)
            {
                var carrier = (DataRowView)cboMedicareAllowableFee.SelectedItem;
                // The quarter's value is "start:end" in months, and only the end month is used.
                // For example, "7:9" gives 9.
                var quarter = int.Parse(((string)cboQuarter.SelectedValue).Split(':')[1]);
                var edition = "1";
                // End months map to editions: 3 gives "1", 6 gives "2", 9 gives "3", and 12 gives
                // "4". The pre-2012 "ALL" entry ("1:12") therefore also gets edition "4".
                if (quarter > 3)
                {
                    edition = "2";
                }
                if (quarter > 6)
                {
                    edition = "3";
                }
                if (quarter > 9)
                {
                    edition = "4";
                }
                var fsLastName = string.Empty;
                if (cbxFeeForQP.Visible && cbxFeeForQP.Checked)
                {
                    fsLastName =  " QP";
                }

                // With year 2024, end month 6 and no QP, this gives "(2024Q2) " followed by the
                // carrier name. With QP checked it gives "(2026Q1 QP) ...".
                var feeScheduleName = $"({(DataConversion.ToInteger(cboYear.SelectedItem))}Q{edition}{fsLastName}) " + carrier["Name"];

                // The name must not match any schedule already in the fee schedule list exactly. A
                // match stops the download before any network call.
                if (cboFeeSchedule.Items.Cast<clsFeeScheduleWithoutXMLData>().Where(o => o.FeeScheduleName == feeScheduleName).Count() > 0)
                {
                    frmError error = new frmError(new DialogInfo()
                    {
                        DlgTitle = "Duplicate Fee Schedule",
                        DlgReason = "Fee schedule already exists.",
                        DlgMessage = "Please delete or rename the fee schedule:\n " + feeScheduleName + "\nOr choose a different fee schedule to download.",
                        DlgButtons = DialogButtons.OK,
                        DlgType = DialogType.Warning
                    });


                    cls_LoadingImage.CloseWorkingImage();
                    error.BringToFront();
                    error.ShowDialog(this);

                    return;
                }
                // Passes the end month as the quarter text and the carrier row's state, area and
                // county columns as the location.
                var table = download(((string)cboQuarter.SelectedValue).Split(':')[1], cboYear.SelectedItem.ToString(), carrier["State"].ToString(), carrier["FeeScheduleArea"].ToString(), carrier["County"].ToString());
                // A table with one row or fewer is treated as not found, so a usable download
                // needs a header line plus at least two data lines.
                if (table != null && table.Rows.Count > 1)
                {
                    clsFeeScheduleData downloadedFs;
                    try
                    {
                        // The parsed table is handed to cls_Management for storage. A SqlException
                        // is reported as a permissions or network problem, and any other exception
                        // as a retrieval failure.
                        downloadedFs = cls_Management.DownloadFeeSchedule(feeScheduleName, carrier["CarrierID"].ToString(), carrier["Name"].ToString(), DataConversion.ToInteger(cboYear.SelectedItem), int.Parse(((string)cboQuarter.SelectedValue).Split(':')[1]), table);
                    }
                    catch (Exception ex)
                    {
                        DialogInfo dlg = new DialogInfo() { DlgButtons = DialogButtons.OK };
                        if (ex is System.Data.SqlClient.SqlException)
                        {
                            dlg.DlgTitle = "Error Downloading Fee Schedule";
                            dlg.DlgReason = "The Fee Schedule did not download.";
                            dlg.DlgMessage = "Please check your read/write permissions or your network connection.";
                        }
                        else
                        {
                            dlg.DlgTitle = "Fee Schedule Not Found";
                            dlg.DlgReason = "There was an error retrieving the fee schedule. Please try again.\n If you continue to have problems please contact Mibemex Support at 800-555-0100 or send an email to support@feeserver.example.";

                        }
                        dlg.DlgType = DialogType.Error;
                        var frmError = new frmError(dlg) { e = ex };
                        frmError.BringToFront();

                        cls_LoadingImage.CloseWorkingImage();
                        frmError.ShowDialog(this);
                        return;
                    }

                    // lastSavedFS keeps its earlier value when nothing is returned.
                    if (downloadedFs != null)
                    {
                        lastSavedFS = downloadedFs;
                    }
                    // LoadData runs before SelectFeeSchedule so the selection by name is made
                    // against the reloaded list.
                    LoadData();
                    cls_Management.SelectFeeSchedule(feeScheduleName);

                    if (onDataChange != null)
                    {
                        // The handler is copied to a local before being invoked, so a subscriber
                        // removed between the null check and the call cannot cause a null
                        // invocation.
                        Mibemex.DataAccess.Office.DataChangeEvent tempdataChange = onDataChange;
                        DataAccess.Office.DataChangeEventArg dataChangeEventArgs = new DataAccess.Office.DataChangeEventArg()
                        {
                            Action = "Save",
                            Area = "Feeschedule"
                        };
                        tempdataChange(null, dataChangeEventArgs);
                    }

                    cls_LoadingImage.CloseWorkingImage();
                }
                else if (table != null && table.Rows.Count <= 1)
                {
                    cls_LoadingImage.CloseWorkingImage();

                    frmError error = new frmError(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Fee Schedule Not Found",
                        DlgReason = "There was an error retrieving the fee schedule. Please try again.\n If you continue to have problems please contact Mibemex Support at 800-555-0100 or send an email to support@feeserver.example.",
                        DlgType = DialogType.Error
                    });

                    error.BringToFront();
                    error.ShowDialog(this);
                    return;
                }
                else if (table == null)
                { cls_LoadingImage.CloseWorkingImage(); }
            }
            else
            {
                cls_LoadingImage.CloseWorkingImage();
                // The user did not select a Medicare area, quarter, or year.
                frmError error = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Invalid Selection",
                    DlgReason = "Please select a year, quarter, and locality",
                    DlgType = DialogType.Error
                });
                error.BringToFront();
                error.ShowDialog(this);
            }
        }
        

        /// <summary>
        /// Rebuilds the quarter list for the chosen year, shows the QP checkbox only from 2026 on,
        /// and reloads the carrier list for the first quarter.
        /// </summary>
        private void cboYear_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboYear.SelectedItem != null)
            {
                var table = new DataTable();
                table.Columns.Add("Name", typeof(string));
                table.Columns.Add("Duration", typeof(string));
                var year = DataConversion.ToInteger(cboYear.SelectedItem);
                
                DataRow row;
                // From 2012 on, quarters are listed separately. Earlier years get a single "ALL"
                // entry covering months 1 to 12.
                if (year > 2011)
                {
                    // For the current year, a quarter is listed only once its start month has been
                    // reached. In May, for example, month is 5, so only First and Second are
                    // listed.
                    if (cboYear.SelectedItem.ToString() == DateTime.Now.Year.ToString())
                    {
                        int month = DateTime.Now.Month;
                        
                        row = table.NewRow();
                        row["Name"] = "First";
                        row["Duration"] = "1:3";
                        table.Rows.Add(row);
                        
                        if (month > 3)
                        {
                            row = table.NewRow();
                            row["Name"] = "Second";
                            row["Duration"] = "4:6";
                            table.Rows.Add(row);
                        }
                        if (month > 6)
                        {
                            row = table.NewRow();
                            row["Name"] = "Third";
                            row["Duration"] = "7:9";
                            table.Rows.Add(row);
                        }
                        if (month > 9)
                        {
                            row = table.NewRow();
                            row["Name"] = "Fourth";
                            row["Duration"] = "10:12";
                            table.Rows.Add(row);
                        }
                    } else
                    {
                        row = table.NewRow();
                        row["Name"] = "First";
                        row["Duration"] = "1:3";
                        table.Rows.Add(row);
                        
                        row = table.NewRow();
                        row["Name"] = "Second";
                        row["Duration"] = "4:6";
                        table.Rows.Add(row);
                        
                        row = table.NewRow();
                        row["Name"] = "Third";
                        row["Duration"] = "7:9";
                        table.Rows.Add(row);
                        
                        row = table.NewRow();
                        row["Name"] = "Fourth";
                        row["Duration"] = "10:12";
                        table.Rows.Add(row);
                        
                    }
                }
                else if (year < 2012)
                {
                    row = table.NewRow();
                    row["Name"] = "ALL";
                    row["Duration"] = "1:12";
                    table.Rows.Add(row);
                }

                if (year >= 2026)
                {
                    cbxFeeForQP.Visible = true;
                }
                else
                {
                    cbxFeeForQP.Visible = false;
                }

                // The value and display members are set before DataSource so the combo binds
                // straight to the "Duration" and "Name" columns.
                cboQuarter.ValueMember = "Duration";
                cboQuarter.DisplayMember = "Name";
                cboQuarter.DataSource = table;

                // After binding, SelectedValue is the first row's Duration. The carriers are
                // therefore loaded for end month 3, or 12 for the "ALL" entry.
                cls_Management.SetFeeScheduleCarriers(cboMedicareAllowableFee, DataConversion.ToInteger(cboYear.SelectedItem), int.Parse(((string)cboQuarter.SelectedValue).Split(':')[1]));
            }
        }

        /// <summary>
        /// Asks for confirmation, deletes through cls_Management, raises a "Delete" data change
        /// event and reloads the list.
        /// </summary>
        private void bttnDeleteFees_Click(object sender, EventArgs e)
        {
            if (cboFeeSchedule.SelectedItem == null)
            {
                MessageBox.Show(this, "There is no Fee Schedule selected.", "No Fee Schedule Selected");
                return;
            }
            // Only a Yes answer deletes. Any other result leaves everything unchanged.
            if (new frmError(new DialogInfo()
            {
                DlgButtons = DialogButtons.YesNo,
                DlgTitle = "Delete Fee Schedule(s)?",
                DlgMessage = "Are you sure you want to delete the selected fee schedule(s)?",
                DlgType = DialogType.Warning
            }).ShowDialog(this) == DialogResult.Yes)
            {
                cls_LoadingImage.ShowWorkingImage(false);
                cls_Management.DeleteFeeSchedule();
                if (onDataChange != null)
                {
                    Mibemex.DataAccess.Office.DataChangeEvent tempdataChange = onDataChange;
                    DataAccess.Office.DataChangeEventArg dataChangeEventArgs = new DataAccess.Office.DataChangeEventArg()
                    {
                        Action = "Delete",
                        Area = "Feeschedule"
                    };
                    tempdataChange(null, dataChangeEventArgs);
                }
                LoadData();
                cls_LoadingImage.CloseWorkingImage();
            }
        }

        /// <summary>
        /// Copies the selected schedule from the current office into each office chosen in the
        /// picker. The user is asked before overwriting a schedule of the same name, and one entity
        /// context is saved per office.
        /// </summary>
        private void bttnSendFees_Click(object sender, EventArgs e)
        {

            if (cboFeeSchedule.SelectedItem == null)
            {
                MessageBox.Show(this, "There is no Fee Schedule selected.", "No Fee Schedule Selected");
                return;
            }

            try
            {
                frmOfficePicker frm = new frmOfficePicker(this, this.SelectedOffice, null, false, true);
                // Unlock is subscribed only while the picker is open and is removed as soon as it
                // closes.
                frm.onUnlock += Unlock;
                DialogResult dialogResult;
                var ordialog = frm.ShowDialog(this);
                frm.onUnlock -= Unlock;
                if (ordialog == DialogResult.OK)
                {
                    var ids = frm.OfficeIDs;
                    var myOfficeID = SelectedOffice.OfficeID;
                    if (ids != null)
                    {
                        clsOffice Offices = new clsOffice();
                        var userResponse = new Dictionary<string, DialogResult>();
                        // The source ID is captured before the loop because the new-copy branch
                        // overwrites the selected item's FeeScheduleID. Later offices would
                        // otherwise copy from the wrong ID.
                        var sourceFeeScheduleID = (cboFeeSchedule.SelectedItem as clsFeeScheduleWithoutXMLData)?.FeeScheduleID;
                        foreach (var id in ids)
                        {
                            using (efOffice officeEntity = Offices.GetEntity())
                            {
                                cls_LoadingImage.ShowWorkingImage(false);
                                if (cboFeeSchedule.SelectedItem == null)
                                {
                                    frmError FSComplete = new frmError(new DialogInfo()
                                    {
                                        DlgButtons = DialogButtons.OK,
                                        DlgTitle = "Error Sending Fee Schedule",
                                        DlgReason = "The Fee Schedule did not Send.",
                                        DlgMessage = "Please select a Fee Schedule to send.",
                                        DlgType = DialogType.Warning
                                    });
                                    cls_LoadingImage.CloseWorkingImage();
                                    dialogResult = FSComplete.ShowDialog(this);
                                    return;
                                }
                                clsFeeScheduleWithoutXMLData selectedFS = (clsFeeScheduleWithoutXMLData)cboFeeSchedule.SelectedItem;
                                DataAccess.Office.FeeSchedules.FeeSchedules fs = new DataAccess.Office.FeeSchedules.FeeSchedules();
                                // Looks in the target office for a schedule with the same name as
                                // the selected one. A non-null result means an overwrite.
                                var newFeeScheduleID = fs.GetFeeScheduleID(id, selectedFS.FeeScheduleName);
                                var sentToFeeSchedule = fs.GetFeeSchedule(newFeeScheduleID);
                                if (sentToFeeSchedule != null)
                                {
                                    // Answers are cached by schedule name. Because every lookup
                                    // uses the selected name, one Yes or All answer is reused for
                                    // every later office without asking again.
                                    if (userResponse.ContainsKey(((clsFeeScheduleWithoutXMLData)sentToFeeSchedule).FeeScheduleName))
                                    {
                                        dialogResult = userResponse[((clsFeeScheduleWithoutXMLData)sentToFeeSchedule).FeeScheduleName];
                                    }
                                    else
                                    {
                                        frmError feeSchedExists = new frmError(new DialogInfo()
                                        {
                                            DlgButtons = DialogButtons.YesNoAll,
                                            DlgTitle = "Send Fee Schedule",
                                            DlgReason = "Fee Schedule [" + ((clsFeeScheduleWithoutXMLData)sentToFeeSchedule).FeeScheduleName + "] Exists",
                                            DlgMessage = "Would you like to overwrite the existing Fee Schedule?",
                                            DlgType = DialogType.Information
                                        });
                                        // The working image is closed while the question is shown
                                        // and reopened afterwards so it does not cover the dialog.
                                        cls_LoadingImage.CloseWorkingImage();
                                        dialogResult = feeSchedExists.ShowDialog(this);
                                        cls_LoadingImage.ShowWorkingImage(false);
                                        userResponse[((clsFeeScheduleWithoutXMLData)sentToFeeSchedule).FeeScheduleName] = dialogResult;
                                    }

                                    // Any answer other than Yes or All ends the whole send. Offices
                                    // already processed keep their copies and their saved log
                                    // entries.
                                    if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.Retry)
                                    {
                                        // Copies from the current office to the target office,
                                        // replacing the existing schedule under its existing ID.
                                        fs.CopyReplaceFeeSchedule(myOfficeID, id, newFeeScheduleID, sourceFeeScheduleID);
                                        clsManagement.LogManagement((clsFeeScheduleWithoutXMLData)sentToFeeSchedule, "Fee Schedule");
                                    }
                                    else
                                    {
                                        cls_LoadingImage.CloseWorkingImage();
                                        return;
                                    }
                                }
                                else if (sentToFeeSchedule == null)
                                {
                                    // A new ID in "N" format is 32 hex digits with no hyphens.
                                    var temp = Guid.NewGuid().ToString("N");
                                    fs.CopyFeeSchedule(myOfficeID, id, temp, sourceFeeScheduleID);
                                    // The selected item object is changed in place to describe the
                                    // new copy, so the log entry records the target office, new ID
                                    // and revision 0.
                                    selectedFS.OfficeID = id;
                                    selectedFS.FeeScheduleID = temp;
                                    selectedFS.Revision = 0;
                                    selectedFS.RevisionDate = DataAccess.Office.Audit_Trail.AuditTrail.GetTimeStamp(false);
                                    clsManagement.LogManagement(selectedFS, "Fee Schedule");
                                }
                                // Changes are saved per office, and the "Sent To" log entry is
                                // recorded for that office right after.
                                officeEntity.SaveChanges();
                                clsManagement.SaveMangementLog(SelectedUser, "Sent To", "Fee Schedule", id);

                            }
                        }
                        // The completion dialog is reached only when the loop finishes without a
                        // refused overwrite or an exception. LoadData then refreshes the list.
                        frmError FSComplete2 = new frmError(new DialogInfo()
                        {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = "Sending Fee Schedule",
                            DlgReason = "Sending Fee Schedule Completed.",
                            DlgMessage = "",
                            DlgType = DialogType.Information
                        });
                        cls_LoadingImage.CloseWorkingImage();
                        dialogResult = FSComplete2.ShowDialog(this);
                        LoadData();
                    }
                }
                else if (ordialog == DialogResult.Abort)
                {
                    // An Abort from the picker closes this whole form and passes Abort on as its
                    // result.
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Log entries still waiting to be saved are discarded. Offices already saved in
                // earlier iterations keep their copies.
                clsManagement.ClearManagementLog();
                frmError error = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Sending Fee Schedule",
                    DlgReason = "The Fee Schedule did not Send.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                });
                error.e = ex;
                cls_LoadingImage.CloseWorkingImage();
                error.ShowDialog(this);
            }
        }

        /// <summary>
        /// Copies schedules from each picked office into the current office, skipping names already
        /// handled. Existing schedules prompt for Yes, No, All, Abort or Cancel, and the working
        /// image is always closed by the finally block.
        /// </summary>
        private void bttnCopyFees_Click(object sender, EventArgs e)
            {
            try
            {
                frmOfficePicker frm = new frmOfficePicker(this, this.SelectedOffice, null, false, true);
                frm.onUnlock += Unlock;
                var ordialog = frm.ShowDialog(this);
                frm.onUnlock -= Unlock;
                DialogInfo dlgInfo;
                DialogResult dialogResult;
                if (ordialog == DialogResult.OK)
                {
                    cls_LoadingImage.ShowWorkingImage(false);
                    var officeIds = frm.OfficeIDs;
                    var myOfficeID = SelectedOffice.OfficeID;
                    if (officeIds != null)
                    {
                        clsOffice cOffice = new clsOffice();
                        // Both flags last for the whole run across offices. retry (All) overwrites
                        // every later existing schedule without asking. skip (Abort) passes over
                        // every later existing schedule without asking.
                        bool retry = false;
                        bool skip = false;
                        DataAccess.Office.FeeSchedules.FeeSchedules fs = new DataAccess.Office.FeeSchedules.FeeSchedules();
                        // Names are tracked across all offices after trimming, so the first office
                        // in the picker's order supplies each name. The same name from a later
                        // office is ignored.
                        var existingFSNameSet = new HashSet<String>();
                        int totalCopiedFSCount = 0;

                        foreach (var id in officeIds)
                        {
                            using (efOffice officeEntity = cOffice.GetEntity())
                            {
                                var feeScheduleList = fs.GetFeeSchedulesWithoutXML(id);

                                int copiedFSCount = 0;
                                if (feeScheduleList != null)
                                {
                                    foreach (var feeSchedule in feeScheduleList)
                                    {
                                        // A null name becomes an empty string, so every schedule
                                        // can be checked against the set.
                                        String normalizedFeeScheduleName = (feeSchedule.FeeScheduleName ?? "").Trim();
                                        if(existingFSNameSet.Contains(normalizedFeeScheduleName))
                                        {
                                            //ignore the duplicates
                                            continue;
                                        }

                                        // Empty names are recorded but never copied, so
                                        // blank-named schedules are skipped in every office.
                                        existingFSNameSet.Add(normalizedFeeScheduleName);
                                        if(normalizedFeeScheduleName.Length != 0)
                                        {
                                            
                                            // The lookup runs in the current office. A non-null
                                            // result means the copy would overwrite an existing
                                            // schedule.
                                            var newFeeScheduleId = fs.GetFeeScheduleID(myOfficeID, feeSchedule.FeeScheduleName);
                                            var existFeeSchedule = fs.GetFeeScheduleWithoutXML(newFeeScheduleId);
                                            // The question is asked only while neither All nor
                                            // Abort has been chosen. With skip set, an existing
                                            // schedule matches none of the branches and is left
                                            // alone.
                                            if (existFeeSchedule != null && retry is false && skip is false)
                                            {
                                                dlgInfo = new DialogInfo();
                                                dlgInfo.DlgButtons = DialogButtons.YesNoAllAbort;
                                                dlgInfo.DlgTitle = "Copy Fee Schedule(s)";
                                                dlgInfo.DlgReason = "Fee Schedule [" + feeSchedule.FeeScheduleName + "] Exists";
                                                dlgInfo.DlgMessage = "Would you like to overwrite the existing Fee Schedule?";
                                                dlgInfo.DlgType = DialogType.Information;
                                                frmError feeSchedExists = new frmError(dlgInfo);

                                                cls_LoadingImage.CloseWorkingImage();
                                                dialogResult = feeSchedExists.ShowDialog(this);

                                                // Retry is the result treated as All here. It both
                                                // overwrites this schedule and sets retry for the
                                                // rest of the run.
                                                if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.Retry)
                                                {
                                                    cls_LoadingImage.ShowWorkingImage(false);
                                                    if (dialogResult == DialogResult.Retry)
                                                    { retry = true; }
                                                    // The argument order is the reverse of sending:
                                                    // source office id, then the current office as
                                                    // target.
                                                    fs.CopyReplaceFeeSchedule(id, myOfficeID, newFeeScheduleId, feeSchedule.FeeScheduleID);
                                                    copiedFSCount++;
                                                    clsManagement.LogManagement((clsFeeScheduleWithoutXMLData)existFeeSchedule, "Fee Schedule");
                                                }
                                                else if (dialogResult == DialogResult.No)
                                                {
                                                    cls_LoadingImage.ShowWorkingImage(false);
                                                    continue;
                                                }
                                                else if (dialogResult == DialogResult.Abort)
                                                {
                                                    cls_LoadingImage.ShowWorkingImage(false);
                                                    skip = true;
                                                    continue;
                                                }
                                                else if (dialogResult == DialogResult.Cancel)
                                                {
                                                    cls_LoadingImage.CloseWorkingImage();
                                                    clsManagement.ClearManagementLog();
                                                    return;//Cancel All
                                                }
                                            }
                                            else if (existFeeSchedule != null && retry != false)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);
                                                fs.CopyReplaceFeeSchedule(id, myOfficeID, newFeeScheduleId, feeSchedule.FeeScheduleID);
                                                copiedFSCount++;
                                                clsManagement.LogManagement((clsFeeScheduleWithoutXMLData)existFeeSchedule, "Fee Schedule");
                                            }
                                            else if (existFeeSchedule == null)
                                            {
                                                var temp = Guid.NewGuid().ToString("N");
                                                fs.CopyFeeSchedule(id, myOfficeID, temp, feeSchedule.FeeScheduleID);
                                                feeSchedule.OfficeID = myOfficeID;
                                                feeSchedule.FeeScheduleID = temp;
                                                feeSchedule.Revision = 0;
                                                feeSchedule.RevisionDate = DataAccess.Office.Audit_Trail.AuditTrail.GetTimeStamp(false);
                                                copiedFSCount++;
                                                clsManagement.LogManagement(feeSchedule, "Fee Schedule");
                                            }
                                        }
                                    }
                                }
                                // An office whose schedules were all skipped is neither saved nor
                                // logged as "Received From".
                                if (copiedFSCount > 0)
                                {
                                    officeEntity.SaveChanges();
                                    clsManagement.SaveMangementLog(SelectedUser, "Received From", "Fee Schedule", id);
                                }
                                totalCopiedFSCount += copiedFSCount;

                            }
                        }
                        // Zero copies across all offices shows an information dialog without
                        // reloading the list or raising the data change event.
                        if (totalCopiedFSCount == 0)
                        {
                            dlgInfo = new DialogInfo();
                            dlgInfo.DlgTitle = "No Fee Schedules Copied";
                            dlgInfo.DlgReason = "There are no Fee Schedules to copy that don't already exist in the current office.";
                            dlgInfo.DlgType = DialogType.Information;
                            frmError feeSchedExists = new frmError(dlgInfo);

                            cls_LoadingImage.CloseWorkingImage();
                            dialogResult = feeSchedExists.ShowDialog(this);
                        }
                        else
                        {
                            LoadData();
                            dlgInfo = new DialogInfo();
                            dlgInfo.DlgButtons = DialogButtons.OK;
                            dlgInfo.DlgTitle = "Copying Fee Schedule(s)";
                            dlgInfo.DlgReason = "Copying Fee Schedule(s) Completed.";
                            dlgInfo.DlgMessage = "";
                            dlgInfo.DlgType = DialogType.Information;
                            frmError copyComplete = new frmError(dlgInfo);
                            cls_LoadingImage.CloseWorkingImage();
                            dialogResult = copyComplete.ShowDialog(this);
                            if (onDataChange != null)
                            {
                                Mibemex.DataAccess.Office.DataChangeEvent tempdataChange = onDataChange;
                                DataAccess.Office.DataChangeEventArg dataChangeEventArgs = new DataAccess.Office.DataChangeEventArg()
                                {
                                    Action = "Save",
                                    Area = "Feeschedule"
                                };
                                tempdataChange(null, dataChangeEventArgs);
                            }
                        }
                    }
                }
                else if (ordialog == DialogResult.Abort)
                {
                    DialogResult = DialogResult.Abort;
                    Close();
                }
            }
            catch (Exception ex)
            {
                // Log entries still waiting to be saved are discarded. Offices already saved keep
                // their copied schedules.
                clsManagement.ClearManagementLog();
                frmError error = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Copying Fee Schedule(s)",
                    DlgReason = "The Fee Schedule(s) did not Copy.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                });
                error.e = ex;
                cls_LoadingImage.CloseWorkingImage();
                error.ShowDialog(this);
            }
            finally
            {
                // Runs after every path, including the Cancel return and the error dialog, so the
                // working image never stays open.
                cls_LoadingImage.CloseWorkingImage();
            }
        }
    }
}
