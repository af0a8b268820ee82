/*
 * Writes the fee entries held in xdoc_FeeSchedule to a CSV file that the user picks. Each row
 * starts with the name of the schedule selected in cboFeeSchedule. Controls are looked up by key
 * in ht_Controls. After the file is written, the export is recorded with LogManagement and
 * SaveMangementLog, and a completion dialog opens over parentForm. Nothing happens if no schedule
 * is selected or the save dialog is cancelled.
 */
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog.DialogInfo;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Mibemex.Business.Management
{
    public partial class clsManagement
    {
        public void ExportFeeScheduleToCSV()
        {
            var cbo_Schedules = (ComboBox)ht_Controls["cboFeeSchedule"];
            if (cbo_Schedules.SelectedItem != null) {
                var sfd = new SaveFileDialog();
                sfd.Title = "Export Fee Schedule";
                sfd.Filter = "Spreadsheet (*.csv)|*.csv";
                string filename = (cbo_Schedules.SelectedItem as clsFeeScheduleWithoutXMLData).FeeScheduleName;
                // Splitting on invalid file-name characters with RemoveEmptyEntries, then joining
                // with "_", turns each run of such characters into one underscore and drops them
                // at the ends. For example, "A/B:C" becomes "A_B_C", "A//B" becomes "A_B", and
                // "/X/" becomes "X".
                filename = string.Join("_", filename.Split(System.IO.Path.GetInvalidFileNameChars(), StringSplitOptions.RemoveEmptyEntries));
                sfd.FileName = filename;
                sfd.RestoreDirectory = true;

                // The dialog is modal to parentForm. Any result other than OK skips writing,
                // logging and the completion dialog.
                if (sfd.ShowDialog(this.parentForm) == DialogResult.OK) {
                    cls_LoadingImage.ShowWorkingImage();
                    if (sfd.FileName != "") {
                        using (Stream fs = sfd.OpenFile()) {
                            using (StreamWriter sw = new StreamWriter(fs)) {
                                // The header lists 11 columns, the same number and order as the
                                // values written for each fee entry below. Header names after the
                                // first carry a leading space.
                                sw.WriteLine("FeeScheduleName, Code, FacilityFee, NonFacilityFee, WorkRVU, FacilityPERVU, NonFacilityPERVU, MalpracticeRVU, FacilityTotalRVU, NonFacilityTotalRVU, Modifier");
                                // Quotes are doubled and the name is wrapped in quotes only when
                                // it holds a comma or quote, so a comma in the name does not shift the CSV
                                // columns. Line breaks in the name are not handled here.
                                string FeeSchduleName = (cbo_Schedules.SelectedItem as clsFeeScheduleWithoutXMLData).FeeScheduleName.Replace("\"", "\"\"");
                                if (FeeSchduleName.Contains(",") || FeeSchduleName.Contains("\"")) {
                                    FeeSchduleName = "\"" + FeeSchduleName + "\"";
                                }
                                // The schedule name is escaped once, outside the loop, and the
                                // same text starts every row. The numeric fields are written with
                                // their default ToString().
                                foreach (clsFeeSchedulesDataData s_Fee in this.xdoc_FeeSchedule) {
                                    sw.WriteLine(FeeSchduleName + "," + s_Fee.Code + "," + s_Fee.FacilityFee.ToString() + "," + s_Fee.NonFacilityFee.ToString() + "," + s_Fee.WorkRVU.ToString() + "," + s_Fee.FacilityPERVU.ToString() + "," + s_Fee.NonFacilityPERVU.ToString() + "," + s_Fee.MalpracticeRVU.ToString() + "," + s_Fee.FacilityTotalRVU.ToString() + "," + s_Fee.NonFacilityTotalRVU.ToString() + "," + s_Fee.Modifier);
                                }
                                sw.Close();
                            }
                            fs.Close();
                        }
                    }

                    // Logging runs after the streams are disposed. It also runs when FileName is
                    // empty and no file was written.
                    LogManagement(cbo_Schedules.SelectedItem, "Fee Schedule");
                    SaveMangementLog(this.SelectedUser, "Exported", "Fee Schedule");

                    var dlg_Error = new Dialog.frmError(new DialogInfo() { DlgButtons = DialogButtons.OK, DlgTitle = "Exporting Fee Schedule Completed.", DlgReason = "Exporting Fee Schedule Completed.", DlgMessage = "", DlgType = Dialog.DialogInfo.DialogType.Information });
                    // The working image is closed before the modal completion dialog opens, so it
                    // does not stay on screen while the dialog waits.
                    cls_LoadingImage.CloseWorkingImage();
                    dlg_Error.ShowDialog(parentForm);
                }
            }
        }
    }
}
