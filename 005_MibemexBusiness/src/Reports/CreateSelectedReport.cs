/*
 * Turns a report name, a numeric output kind and loaded data into a Word, Excel or PDF file, then
 * prints it, opens it, announces it or attaches it to a new Outlook message. CreateReport is the
 * entry point. It picks a temporary or user-chosen path, checks that the path can be opened for
 * writing, shows a busy image, and then switches on the kind. Every kind builds its content
 * through SelectAndCreateWordReport or SelectAndCreateExcelReport, which map the report name to a
 * DataLoading loader and a ReportsGenerator writer, and which turn exceptions into error dialogs
 * and a false result. The PDF_Open and email kinds first write a temporary .docx and then have a
 * Word automation instance export it as PDF through SaveToPDF. Only the plain PDF kind returns a
 * path; the other branches return null, and successful runs are logged through AuditTrail except a
 * PDF made with isAuditLog set.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Office.Interop.Word;
using Mibemex.DataAccess.Office.Audit_Trail;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Mibemex.Dialog.DialogInfo;
using Mibemex.Dialog;
using DataLoading = ReportsGenerator.DataLoading;
using WordReports = ReportsGenerator.WordReports;
using ExcelReports = ReportsGenerator.ExcelReports;

namespace Mibemex.Business.Reports
{
    /// <summary>
    /// Business Class to create a report based on the user's preference
    /// </summary>
    public static class CreateSelectedReport
    {

        #region Report Public Methods

        /// <summary>
        /// Returns the saved path only for the PDF kind when its Word report was built. On a
        /// cancelled dialog, a locked file, missing Office, a failed build or an unknown kind it
        /// returns null, after a message or error dialog has already told the user why. reportType
        /// is compared with ReportType enum values cast to int, so any other int reaches the
        /// default branch. When frmParent is given it owns the dialogs shown here; when it is null,
        /// the MessageBox calls show unowned and frmParent is passed to the error dialogs as is.
        /// </summary>
        public static string CreateReport(DataAccess.Office.User.iLoginUser SelectedUser, int reportType, string reportName, object xmlData, string location = null, bool isAuditLog = false, Form frmParent = null, ReportsGenerator.DataLoading.ReportInformation.ReportPreferences reportPreferences = null, string AuditReason = null)
        {
            // Callers may omit preferences, so the loaders are always handed a non-null object,
            // built here with the default constructor.
            if(reportPreferences == null)
            {
                reportPreferences = new ReportsGenerator.DataLoading.ReportInformation.ReportPreferences();

            }
            // One busy image, tied to the parent form, is shared by all branches below; each
            // branch closes it before returning so it does not stay up behind a message.
            clsLoadingImage _loader = new clsLoadingImage(frmParent);
            string fileLocation;
            string titleBar;
            Guid tempGuid;

            #region Report File Saving

            // With no location given, the Word, WordOpen and email kinds write to a new GUID-named
            // file in the temp folder. Every other kind, including an unknown code, goes through
            // the save dialog. For example, a Word print run writes to <temp folder><guid>.docx,
            // so nothing is left on the user's desktop.
            if (location == null) //create a temp file
            {
                //set the temp file path
                if (reportType == (int)DataAccess.Office.Reports.ReportType.Word || reportType == (int)DataAccess.Office.Reports.ReportType.WordOpen)
                {
                    var strTempFolder = Path.GetTempPath();
                    tempGuid = Guid.NewGuid();
                    // Path.GetTempPath returns a path ending in a directory separator, so plain
                    // concatenation with the GUID and extension forms a valid full path.
                    fileLocation = strTempFolder + tempGuid + ".docx";
                }
                else if (reportType == (int)DataAccess.Office.Reports.ReportType.EMail)
                {
                    var strTempFolder = Path.GetTempPath();
                    tempGuid = Guid.NewGuid();
                    // For email this temp .pdf path is only the default. If the user accepts a new
                    // name in the rename box further down, fileLocation is replaced; if they
                    // answer No, this path is the one exported and attached.
                    fileLocation = strTempFolder + tempGuid + ".pdf";
                }
                else
                {
                    //get file save location for other file types (excel, pdf)
                    fileLocation = GetSaveLocation(reportName, reportType, frmParent);
                    //if user cancels
                    if (fileLocation.Equals(string.Empty))
                    {
                        // GetSaveLocation returns an empty string on cancel and has already shown
                        // its own "Save Cancelled" dialog, so this returns quietly.
                        return null;
                    }
                }
            }
            else //use the current file saving location
            {
                // A caller-given path is used as is, without checking that its extension suits the
                // kind being made.
                fileLocation = location;
            }

            //check if the file is open in another program and inform user if it is
            if (CheckFileIsOpen(fileLocation, frmParent))
            {
                // CheckFileIsOpen has already shown the reason to the user. Its probe opens the
                // path with OpenOrCreate, so a path that did not exist before is left behind as an
                // empty file even when this method goes on.
                return null;
            }

            // The loader is shown only after any save dialog has closed and the file has passed
            // the lock check. A cancelled dialog or a locked file therefore returns without ever
            // showing it.
            _loader.ShowWorkingImage(false);

            #endregion

            // Caption shared by every plain MessageBox in this method.
            titleBar = "Mibemex Reporting";

            Mibemex.DataAccess.Office.Audit_Trail.AuditTrail auditTrail;
            // Created up front for all branches, but LogCreateReport is called only after a report
            // has been built and handed on.
            auditTrail = new DataAccess.Office.Audit_Trail.AuditTrail();

            // Used only by the PDF_Open and email branches: a Word automation instance, the temp
            // .docx path it converts, and the folder that path sits in.
            Microsoft.Office.Interop.Word.Application msWordInterop;
            string TempDoc;
            string TempFoldPath;

            // Every case ends in a return inside its own if/else, so no case falls through and
            // nothing after the switch is reached.
            switch (reportType)
            {
                // Word kind: builds the .docx at fileLocation, closes the busy image, then hands
                // the file to the shell print verb. SendToPrinter catches its own errors, so the
                // audit entry below is written once the report was built, whatever the print call
                // did.
                case (int)DataAccess.Office.Reports.ReportType.Word: //word

                        #region MS Word Print

                        //check for Microsoft Word installed
                        if (!IsInstalled("Word.Application"))
                        {
                            // Word is required by this branch even though the .docx itself comes
                            // from the report writer. IsInstalled only checks that the program ID
                            // is registered; the busy image is closed first so the message is not
                            // hidden behind it.
                            _loader.CloseWorkingImage();
                            string noOffice = "You do not have Microsoft Word installed.\nUnable to print the .docx file.";

                            if (frmParent != null)
                            {
                                MessageBox.Show(frmParent, noOffice, titleBar);
                            }
                            else
                            {
                                MessageBox.Show(noOffice, titleBar);
                            }
                            // Returning before SelectAndCreateWordReport means no document is
                            // written; the temp path itself may already exist as an empty file
                            // from the open-file probe.
                            return null;
                        }

                        //create word report
                        if (SelectAndCreateWordReport(reportName, xmlData, fileLocation, frmParent, reportPreferences, null))
                        {
                            //close loading image
                            _loader.CloseWorkingImage();

                            //send report to printer
                            SendToPrinter(fileLocation, frmParent);

                            //log report creation
                            auditTrail.LogCreateReport(reportName, reportType, SelectedUser);
                            // Printed reports give the caller no path back.
                            return null;
                        }
                        else
                        {
                            // A false result means SelectAndCreateWordReport has already shown an
                            // error dialog, so only the busy image needs closing.
                            _loader.CloseWorkingImage();
                            return null;
                        }
                #endregion

                // WordOpen kind: same build as the Word kind, but the finished .docx is handed to
                // the shell Open verb. Here the busy image is closed after the viewer is started
                // rather than before.
                case (int)DataAccess.Office.Reports.ReportType.WordOpen: //word

                        #region MS Word Print Preview

                        //check for Microsoft Word installed
                        if (!IsInstalled("Word.Application"))
                        {
                            // Same Word check as the print branch, with a message that speaks of
                            // opening rather than printing.
                            _loader.CloseWorkingImage();
                            string noOffice = "You do not have Microsoft Word installed.\nUnable to open the .docx file.";

                            if (frmParent != null)
                            {
                                MessageBox.Show(frmParent, noOffice, titleBar);
                            }
                            else
                            {
                                MessageBox.Show(noOffice, titleBar);
                            }
                            return null;
                        }

                        //create word report
                        if (SelectAndCreateWordReport(reportName, xmlData, fileLocation, frmParent, reportPreferences, null))
                        {
                            //open report to user
                            OpenReport(fileLocation, frmParent);

                            //close loading image
                            _loader.CloseWorkingImage();

                            //log report creation
                            auditTrail.LogCreateReport(reportName, reportType, SelectedUser);
                            // Opening the report also gives no path back to the caller.
                            return null;
                        }
                        else
                        {
                            _loader.CloseWorkingImage();
                            return null;
                        }
                #endregion

                // Excel kind: this branch makes no check for an installed Office program. The
                // spreadsheet is written entirely by SelectAndCreateExcelReport at the path chosen
                // in the save dialog or passed in.
                case (int)DataAccess.Office.Reports.ReportType.Excel: //excel

                        #region MS Excel report
                        // On success the user is told by a message instead of the file being
                        // opened.
                        if (SelectAndCreateExcelReport(reportName, xmlData, fileLocation, frmParent, reportPreferences))
            {
                            //close loading image
                            _loader.CloseWorkingImage();

                            //inform user report has been saved
                            string message;
                            // Avoids saying "report" twice. The test is case-insensitive because
                            // of ToLower, so "Productivity Report" gives "Productivity Report
                            // saved." and "Payor" gives "Payor report saved."
                            if (reportName.ToLower().EndsWith("report"))
                            {
                                message = reportName + " saved.";
                            }
                            else
                            {
                                message = reportName + " report saved.";
                            }
                            if (frmParent != null)
                            {
                                MessageBox.Show(frmParent, message, titleBar);
                            }
                            else
                            {
                                MessageBox.Show(message, titleBar);
                            }

                            //log report creation
                            auditTrail.LogCreateReport(reportName, reportType, SelectedUser);
                            // Excel output also returns null; only the PDF kind returns its path.
                            return null;
                        }
                        else
                        {
                            _loader.CloseWorkingImage();
                            return null;
                        }
                #endregion

                // PDF kind: the chosen .pdf path is passed straight to SelectAndCreateWordReport,
                // with no Word check and no automation instance. This is the only kind that
                // forwards AuditReason and the only one that returns fileLocation to the caller.
                case (int)DataAccess.Office.Reports.ReportType.PDF: //PDF

                        #region MS Word Create PDF
                        //create the report and return created file name
                        if (SelectAndCreateWordReport(reportName, xmlData, fileLocation, frmParent, reportPreferences, AuditReason))
            {
                            //close loading image
                            _loader.CloseWorkingImage();

                            //inform user report has been saved
                            if (!isAuditLog)
                            {
                                // With isAuditLog set, both the saved message and the audit entry
                                // are skipped, but the path is still returned below.
                                string message;
                                if (reportName.ToLower().EndsWith("report"))
                                {
                                    message = reportName + " saved.";
                                }
                                else
                                {
                                    message = reportName + " report saved.";
                                }

                                //log report creation
                                auditTrail.LogCreateReport(reportName, reportType, SelectedUser);

                                // Unlike the other branches, this message carries the Information
                                // icon.
                                if (frmParent != null)
                                {
                                    MessageBox.Show(frmParent, message, titleBar, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                                else
                                {
                                    MessageBox.Show(message, titleBar, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                }
                            }

                            // Returned whether or not a message was shown, so an audit-log caller
                            // can use the file silently.
                            return fileLocation;
                        }
                        else
                        {
                            // Failure has already been shown by SelectAndCreateWordReport; the
                            // caller gets null instead of a path.
                            _loader.CloseWorkingImage();
                            return null;
                        }

                #endregion

                // PDF_Open kind: builds a temporary .docx, has a Word automation instance export
                // it to fileLocation as PDF and open it, then SaveToPDF quits Word and deletes the
                // .docx.
                case (int)DataAccess.Office.Reports.ReportType.PDF_Open: //PDF

                        #region MS Word Create PDF And Open
                        //check for Microsoft Word installed
                        if (!IsInstalled("Word.Application"))
                        {
                            _loader.CloseWorkingImage();
                            string noOffice = "You do not have Microsoft Word installed.\nUnable to create the pdf file.";

                            if (frmParent != null)
                            {
                                MessageBox.Show(frmParent, noOffice, titleBar);
                            }
                            else
                            {
                                MessageBox.Show(noOffice, titleBar);
                            }
                            return null;
                        }

                        // Late-bound creation of a COM object from its class ID, cast to Word's
                        // Application interface. This instance is later quit inside SaveToPDF and
                        // cannot be reused after that.
                        msWordInterop = (Microsoft.Office.Interop.Word.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046")));

                        // Guards the cast result; the message is the same as for a missing program
                        // ID.
                        if (msWordInterop == null)
                        {
                            _loader.CloseWorkingImage();
                            string noOffice = "You do not have Microsoft Word installed.\nUnable to create the pdf file.";

                            if (frmParent != null)
                            {
                                MessageBox.Show(frmParent, noOffice, titleBar);
                            }
                            else
                            {
                                MessageBox.Show(noOffice, titleBar);
                            }
                            return null;
                        }

                        TempFoldPath = Path.GetTempPath();
                        tempGuid = Guid.NewGuid();
                        // The intermediate .docx gets its own GUID name in the temp folder. It
                        // therefore never matches fileLocation, which is where the PDF goes.
                        TempDoc = TempFoldPath + tempGuid + ".docx";

                        //create word report
                        if (SelectAndCreateWordReport(reportName, xmlData, TempDoc, frmParent, reportPreferences, null))
                        {
                            // SaveToPDF rethrows any Word or file error. This catch turns it into
                            // a save error dialog with a null result, and the audit entry is not
                            // written.
                            try
                            {
                                //save as pdf - word must be installed
                                SaveToPDF(fileLocation, TempDoc, msWordInterop, true); //true to open the file on save

                                //close loading image
                                _loader.CloseWorkingImage();

                                // The message text is fixed here and does not use the "report
                                // saved" wording of the Excel and PDF branches.
                                string message = reportName + " succesfully created";

                                if (frmParent != null)
                                {
                                    MessageBox.Show(frmParent, message, titleBar);
                                }
                                else
                                {
                                    MessageBox.Show(message, titleBar);
                                }

                                //log report creation
                                auditTrail.LogCreateReport(reportName, reportType, SelectedUser);
                                // The PDF has already been opened by Word because true was passed
                                // for openAfterExport.
                                return null;
                            }
                            catch (Exception ex)
                            {
                                // The busy image is closed before the error dialog so the dialog
                                // is visible.
                                _loader.CloseWorkingImage();
                                //show error dialog
                                frmError.ShowErrorDialog(new DialogInfo()
                                {
                                    DlgButtons = DialogButtons.OK,
                                    DlgTitle = "File Save Error",
                                    DlgReason = "File not accessible",
                                    DlgMessage = "There was an issue saving or creating the file on the hard drive.",
                                    DlgType = DialogType.Close
                                }, ex, frmParent);
                                return null;
                            }
                        }
                        else
                        {
                            _loader.CloseWorkingImage();
                            return null;
                        }
                #endregion

                // Email kind: checks for Outlook and then for Word, starts Word, lets the user
                // rename the PDF, exports it into the temp folder and attaches it to a new Outlook
                // message.
                case (int)DataAccess.Office.Reports.ReportType.EMail: //email

                        #region MS Word Create PDF And Email

                        //check if the user has Microsoft Outlook installed
                        if (!IsInstalled("Outlook.Application")) //if not, show message
                        {
                                    // Outlook is checked by program ID here. EmailReport later
                                    // also requires Outlook to be the machine's default mail
                                    // client, so passing this check alone does not guarantee an
                                    // attachment.
                                    frmError.ShowErrorDialog(new DialogInfo()
                                    {
                                        DlgButtons = DialogButtons.OK,
                                        DlgTitle = "Microsoft Outlook Needed",
                                        DlgMessage = "Microsoft Outlook is not installed. This feature will only work with Microsoft Outlook. To email a report, save the report to Word, Excel, or PDF, and then attach the file to an email.",
                                        DlgType = DialogType.Warning
                                        
                                    }, null, frmParent);
                                    // In this branch the dialog is shown before the busy image is
                                    // closed.
                                    _loader.CloseWorkingImage();
                                    return null;
                        }
                        //check for Microsoft Word installed
                        if (!IsInstalled("Word.Application"))
                        {
                            // Word is needed because the PDF is produced by Word's export, not by
                            // the report writer.
                            _loader.CloseWorkingImage();
                            string noOffice = "You do not have Microsoft Word installed.\nUnable to create the pdf file.";

                            if (frmParent != null)
                            {
                                MessageBox.Show(frmParent, noOffice, titleBar);
                            }
                            else
                            {
                                MessageBox.Show(noOffice, titleBar);
                            }
                            return null;
                        }

                            // Same late-bound Word creation as the PDF_Open branch; the instance
                            // is quit at the end of SaveToPDF.
                            msWordInterop = (Microsoft.Office.Interop.Word.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("000209FF-0000-0000-C000-000000000046")));

                        // The null check mirrors the PDF_Open branch and exits before any document
                        // is written.
                        if (msWordInterop == null)
                        {
                            _loader.CloseWorkingImage();
                            string noOffice = "You do not have Microsoft Word installed.\nUnable to create the pdf file.";

                            if (frmParent != null)
                            {
                                MessageBox.Show(frmParent, noOffice, titleBar);
                            }
                            else
                            {
                                MessageBox.Show(noOffice, titleBar);
                            }
                            return null;
                        }

                        TempFoldPath = Path.GetTempPath();
                        tempGuid = Guid.NewGuid();
                        // Temporary .docx that Word converts; SaveToPDF deletes it after export.
                        TempDoc = TempFoldPath + tempGuid + ".docx";

                        //pdf to be emailed
                        tempGuid = Guid.NewGuid();
                        // A second GUID provides the default name offered in the rename box,
                        // without a .pdf extension yet. If the user answers No, this name is
                        // dropped and fileLocation keeps the path set at the top of the method, or
                        // the caller's location.
                        string strEmailFileName = tempGuid.ToString();

                        // The busy image is hidden while the rename box is up so it does not cover
                        // the prompt, and it is shown again once the user answers.
                        _loader.CloseWorkingImage();

                        // bEmail gates report creation. It is true on No, and on Yes only when the
                        // typed name is non-empty and contains none of
                        // Path.GetInvalidFileNameChars.
                        bool bEmail = false;

                        //rename file?
                        if (InputBox("Rename File?", "Would you like to change the File Name?", ref strEmailFileName, frmParent) == DialogResult.Yes)
                        {
                            //check that file name doesn't have any invalid characters
                                    bEmail = (!String.IsNullOrEmpty(strEmailFileName) && strEmailFileName.IndexOfAny(System.IO.Path.GetInvalidFileNameChars()) < 0);

                            //ensure pdf is the file extention
                            if(!strEmailFileName.ToLower().EndsWith(".pdf"))
                            {
                                // The extension is appended only when missing, and the test is
                                // case-insensitive. For example, "Visit Summary" becomes "Visit
                                // Summary.pdf", while "x.PDF" is left without a second extension.
                                strEmailFileName += ".pdf";
                            }

                            // The accepted name is lowercased and placed in the temp folder. For
                            // example, "Visit Summary.pdf" becomes <temp folder>visit summary.pdf;
                            // any caller-given location is replaced here.
                            fileLocation = Path.GetTempPath() + strEmailFileName.ToLower();
                        }
                        else
                        {
                            // Keeping the default name needs no validation, because it came from
                            // fileLocation set earlier.
                            bEmail = true;
                        }

                        // Shown again for the build and export; the closing calls below take it
                        // down.
                        _loader.ShowWorkingImage(false);

                        //create word report
                                if (bEmail && SelectAndCreateWordReport(reportName, xmlData, TempDoc, frmParent, reportPreferences, null))
                        {
                            // SaveToPDF exports without opening the PDF, and then EmailReport
                            // attaches it; errors from either one are caught below. The && above
                            // short-circuits, so no report is built when the typed name was
                            // rejected.
                            try
                            {
                                        //save as pdf - word must be installed
                                        SaveToPDF(fileLocation, TempDoc, msWordInterop, false); 

                                        //email report to user
                                        EmailReport(fileLocation, frmParent);

                                //close loading image
                                _loader.CloseWorkingImage();

                                // Shown after EmailReport returns normally, then the audit entry
                                // is written.
                                string message = reportName + " sent to email";

                                if (frmParent != null)
                                {
                                    MessageBox.Show(frmParent, message, titleBar);
                                }
                                else
                                {
                                    MessageBox.Show(message, titleBar);
                                }

                                //log report creation
                                auditTrail.LogCreateReport(reportName, reportType, SelectedUser);
                                return null;
                            }
                            catch (Exception ex)
                            {
                                // The same handling as PDF_Open, with a message that does not
                                // mention the hard drive.
                                _loader.CloseWorkingImage();
                                //show error dialog
                                frmError.ShowErrorDialog(new DialogInfo()
                                {
                                    DlgButtons = DialogButtons.OK,
                                    DlgTitle = "File Save Error",
                                    DlgReason = "File not accessible",
                                    DlgMessage = "There was an issue saving or creating the file.",
                                    DlgType = DialogType.Close
                                }, ex, frmParent);
                                return null;
                            }
                        }
                        else
                        {
                            // Reached when the typed name was rejected or when
                            // SelectAndCreateWordReport returned false; in the second case that
                            // method has already shown its own error.
                            _loader.CloseWorkingImage();
                            if (frmParent != null)
                            {
                                MessageBox.Show(frmParent, "Invalid FileName, Please try again.", "File Name Check");
                            }
                            else
                            {
                                MessageBox.Show("Invalid FileName, Please try again.", "File Name Check");
                            }
                            return null;
                        }
                #endregion

                // An unknown code has already gone through the save dialog, which uses the Word
                // filter, and through the open-file probe before arriving here. No report is
                // written, and the busy image is closed first.
                default:
                    _loader.CloseWorkingImage();
                    frmError.ShowErrorDialog(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Report Creation Error",
                        DlgReason = "Report Not Created.",
                        DlgMessage = "There was a problem determining which format to use for the report. Please try printing your report again."
                        
                    },null,frmParent);
                    return null;
            }
        }

        #endregion

        #region Report Creation Method

        /// <summary>
        ///     Determine which report to create, and call the appropriate ReportsGenerator method
        /// </summary>
        /// <param name="reportName">name of the report to be put into the file</param>
        /// <param name="xmlData">xml containing the fee visit data used in creating the report</param>
        /// <param name="fileLocation">where to save the file (full directory and filename)</param>
        /// <param name="frmParent">Form calling the method, used for showing errors</param>
        /// <returns>
        ///     Returns true if the report was created.
        ///     Returns false if the report was not crated - in which case, an error has generally been shown and there's no reason to show additional suplimentary information.
        /// </returns>
        static bool SelectAndCreateWordReport(string reportName, object xmlData, string fileLocation, Form frmParent, ReportsGenerator.DataLoading.ReportInformation.ReportPreferences reportPreferences, string AuditReason = null)
        {
            // Every case follows one pattern: a DataLoading object loads xmlData using the
            // preferences, then a WordReports writer's CreatePackage writes the result to
            // fileLocation. The match on reportName is exact and case-sensitive, so "payor" falls
            // to the default error. Any exception from loading or writing is shown by one of the
            // catches and turned into false.
            try 
            { 
                //actually load a report and create it
                switch (reportName)
                {
                    // The local names and numbers (tObj, objReport2 and so on) differ per case
                    // only because C# switch sections share one scope.
                    case "Payor":

                        DataLoading.Payor tObj = new DataLoading.Payor();
                        tObj.LoadData(xmlData, reportPreferences);
                        
                        //creates a word report
                        WordReports.PayorReport objReport2 = new WordReports.PayorReport();
                        objReport2.CreatePackage(fileLocation, tObj);

                        break;
                    case "Patient":

                        DataLoading.Patients tObj1 = new DataLoading.Patients();
                        tObj1.LoadData(xmlData, reportPreferences);
                        
                        //creates a word report
                        WordReports.PatientReport objReport1 = new WordReports.PatientReport();
                        objReport1.CreatePackage(fileLocation, tObj1);

                        break;
                    case "Specialty":

                        DataLoading.SpecialtyData tObj3 = new DataLoading.SpecialtyData();
                        tObj3.LoadData(xmlData, reportPreferences);
                        
                        //creates a word report
                        WordReports.SpecialtyReport objReport3 = new WordReports.SpecialtyReport();
                        objReport3.CreatePackage(fileLocation, tObj3);

                        break;
                    case "Audit Summary":

                        DataLoading.auditSummaryData tObj4 = new DataLoading.auditSummaryData();
                        // The Word path passes true as the extra argument to this loader, whereas
                        // the Excel path passes false for the same loader.
                        tObj4.LoadData(xmlData, true, reportPreferences);

                        //creates a word report
                        WordReports.auditSummaryReport objReport4 = new WordReports.auditSummaryReport();
                        objReport4.CreatePackage(fileLocation, tObj4);

                        break;
                    case "Encounter Detail Report": //encounter detail

                        DataLoading.encounterDetailData tObj5 = new DataLoading.encounterDetailData();
                        // Encounter detail is the only Word report given AuditReason, which is
                        // non-null only when CreateReport runs the PDF kind; the Excel path passes
                        // false and null instead.
                        tObj5.LoadData(xmlData, true, reportPreferences, AuditReason);

                        //creates a word report
                        WordReports.encounterDetailReport objReport5 = new WordReports.encounterDetailReport();
                        objReport5.CreatePackage(fileLocation, tObj5);

                        break;
                    case "Risk Element":

                        DataLoading.RiskElement tObj6 = new DataLoading.RiskElement();
                        tObj6.LoadData(xmlData,reportPreferences);
                        //creates a word report
                        WordReports.RiskElementReport objReport6 = new WordReports.RiskElementReport();
                        objReport6.CreatePackage(fileLocation, tObj6);

                        break;
                    case "Resident":

                        DataLoading.ResidentData tObj7 = new DataLoading.ResidentData();
                        tObj7.LoadData(xmlData, reportPreferences);
                        
                        //creates a word report
                        WordReports.ResidentReport objReport7 = new WordReports.ResidentReport();
                        objReport7.CreatePackage(fileLocation, tObj7);

                        break;
                    case "Fee Schedule":

                        DataLoading.FeeScheduleData tObj8 = new DataLoading.FeeScheduleData();
                        tObj8.LoadData(xmlData, reportPreferences);

                        //creates a word report
                        WordReports.FeeScheduleReport objReport8 = new WordReports.FeeScheduleReport();
                        objReport8.CreatePackage(fileLocation, tObj8);

                        break;

                    case "Attending Providers":

                        DataLoading.AttendingProvidersData tObj9 = new DataLoading.AttendingProvidersData();
                        tObj9.LoadData(xmlData, reportPreferences);

                        //creates a word report
                        WordReports.AttendingProviderReport objReport9 = new WordReports.AttendingProviderReport();
                        objReport9.CreatePackage(fileLocation, tObj9);

                        break;

                    case "Custom Provider Accuracy Report":
                        DataLoading.customProviderAccuracyData tObj10 = new DataLoading.customProviderAccuracyData();
                        tObj10.LoadData(xmlData, reportPreferences);

                        WordReports.customProviderAccuracyReport objReport10 = new WordReports.customProviderAccuracyReport();
                        objReport10.CreatePackage(fileLocation, tObj10);
                        break;

                    case "Provider Summary":

                        DataLoading.providerSummaryData tObj11 = new DataLoading.providerSummaryData();
                        tObj11.LoadData(xmlData, reportPreferences);


                        WordReports.providerSummaryReport objReport11 = new WordReports.providerSummaryReport();
                        objReport11.CreatePackage(fileLocation, tObj11);

                        break;

                    case "Provider Accuracy Report":
                        DataLoading.providerAccuracyData tObj12 = new DataLoading.providerAccuracyData();
                        tObj12.LoadData(xmlData, reportPreferences);

                        WordReports.providerAccuracyReport objReport12 = new WordReports.providerAccuracyReport();
                        objReport12.CreatePackage(fileLocation, tObj12);
                        break;

                    case "Billed Code Totals":
                        DataLoading.billedCodeTotalsData tObj13 = new DataLoading.billedCodeTotalsData();
                        tObj13.LoadData(xmlData, reportPreferences);

                        WordReports.billedCodeTotalsReport objReport13 = new WordReports.billedCodeTotalsReport();
                        objReport13.CreatePackage(fileLocation, tObj13);
                        break;

                    case "Modifiers":
                        DataLoading.ModifiersData tObj14 = new DataLoading.ModifiersData();
                        tObj14.LoadData(xmlData, reportPreferences);

                        WordReports.ModifierReport objReport14 = new WordReports.ModifierReport();
                        objReport14.CreatePackage(fileLocation, tObj14);
                        break;

                    case "Note Macros":
                        DataLoading.NoteMacrosData tObj15 = new DataLoading.NoteMacrosData();
                        tObj15.LoadData(xmlData, reportPreferences);

                        WordReports.NoteMacroReport objReport15 = new WordReports.NoteMacroReport();
                        objReport15.CreatePackage(fileLocation, tObj15);
                        break;

                    case "Requesting Providers":
                        DataLoading.RequestingProviderData tObj16 = new DataLoading.RequestingProviderData();
                        tObj16.LoadData(xmlData, reportPreferences);

                        WordReports.RequestingProviderReport objReport16 = new WordReports.RequestingProviderReport();
                        objReport16.CreatePackage(fileLocation, tObj16);
                        break;

                    case "Diagnosis & Procedures":
                        DataLoading.diagnosisProceduresData tObj17 = new DataLoading.diagnosisProceduresData();
                        tObj17.LoadData(xmlData, reportPreferences);


                        WordReports.diagnosisProceduresReport objReport17 = new WordReports.diagnosisProceduresReport();
                        objReport17.CreatePackage(fileLocation, tObj17);
                        break;

                    case "Issues & Recommendations":
                        DataLoading.issuesRecommendationsData tObj18 = new DataLoading.issuesRecommendationsData();
                        tObj18.LoadData(xmlData, reportPreferences);


                        WordReports.issuesRecommendationsReport objReport18 = new WordReports.issuesRecommendationsReport();
                        objReport18.CreatePackage(fileLocation, tObj18);
                        break;

                    case "Provider Net Fee Totals":
                        DataLoading.providerNetFeeTotalsData tObj19 = new DataLoading.providerNetFeeTotalsData();
                        tObj19.LoadData(xmlData, reportPreferences);


                        WordReports.providerNetFeeTotalsReport objReport19 = new WordReports.providerNetFeeTotalsReport();
                        objReport19.CreatePackage(fileLocation, tObj19);
                        break;

                    case "Garrirex":
                        DataLoading.GarrirexData tObj20 = new DataLoading.GarrirexData();
                        tObj20.LoadData(xmlData, reportPreferences);


                        WordReports.GarrirexReport objReport20 = new WordReports.GarrirexReport();
                        objReport20.CreatePackage(fileLocation, tObj20);
                        break;

                    case "BraleNia":
                        DataLoading.braleNiaData tObj21 = new DataLoading.braleNiaData();
                        tObj21.LoadData(xmlData, reportPreferences);


                        WordReports.BraleNiaReport objReport21 = new WordReports.BraleNiaReport();
                        objReport21.CreatePackage(fileLocation, tObj21);
                        break;

                    // This name exists only in the Word method. Asking for it as Excel ends in
                    // SelectAndCreateExcelReport's default error.
                    case "Audit Log Report":
                        DataLoading.auditLogReportData tObj22 = new DataLoading.auditLogReportData();
                        tObj22.LoadData(xmlData, reportPreferences);


                        WordReports.auditLogReport objReport22 = new WordReports.auditLogReport();
                        objReport22.CreatePackage(fileLocation, tObj22);
                        break;

                    case "Productivity Report":
                        DataLoading.productivityReportData tObj23 = new DataLoading.productivityReportData();
                        tObj23.LoadData(xmlData, reportPreferences);


                        WordReports.productivityReport objReport23 = new WordReports.productivityReport();
                        objReport23.CreatePackage(fileLocation, tObj23);
                        break;
                    // An unknown name writes nothing, shows an error and returns false;
                    // CreateReport treats false as already reported.
                    default:
                        frmError.ShowErrorDialog(new DialogInfo() {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = "Error, Report Not Created!",
                            DlgMessage = "There was an error determining which report to create. Please try printing your report again."
                        },null,frmParent);
                        return false;
                }
                // Reached only after the matched case's CreatePackage returned without throwing.
                return true;
            }
            catch (FileNotFoundException ex)
                {
                // The specific catches must stay above SystemException and Exception.
                // FileNotFound, NullReference, OutOfMemory, Format and MissingField exceptions all
                // derive from SystemException, and C# rejects a catch that an earlier catch
                // already covers.
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "File not found",
                    DlgMessage = "There was an issue with locating the file.",
                    DlgType = DialogType.Close
                    
                },ex,frmParent);
                return false;
            }
            catch (NullReferenceException ex)
            {
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Null Reference",
                    DlgMessage = "There was a problem with retrieving visit information",
                    DlgType = DialogType.Close
                    
                },ex,frmParent);
                return false;
            } 
            catch (OutOfMemoryException ex)
            {
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Out of memory",
                    DlgMessage = "There is not enough free memory to load the report.",
                    DlgType = DialogType.Close
                    
                },ex,frmParent);
                return false;
            }
            catch (FormatException ex)
            {
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Format Exception",
                    DlgMessage = "There was a problem with the format of the visit information.",
                    DlgType = DialogType.Close
                    
                },ex,frmParent);
                return false;
            }
            catch (MissingFieldException ex)
            {
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Missing Field",
                    DlgMessage = "There was a problem loading data for the visit.",
                    DlgType = DialogType.Close
                    
                },ex,frmParent);
                return false;
            }
            catch (System.SystemException ex)
            {
                // A file held by another program is recognised only by this text in the exception
                // message. Any other SystemException shows a generic line with its message
                // appended.
                if (ex.Message.ToString().Contains("The process cannot access the file"))
                {
                    frmError.ShowErrorDialog(new DialogInfo() {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Data Error",
                        DlgReason = "System Exception",
                        DlgMessage = "The file you are attempting to write to or open is currently open. Please close the file and try again.",
                        DlgType = DialogType.Close
                        
                    },ex,frmParent);
                    return false;
                }
                else
                {
                    // For example, an exception whose message is "X failed" shows "There was an
                    // error with the system. X failed".
                    frmError.ShowErrorDialog(new DialogInfo() {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Data Error",
                        DlgReason = "System Exception",
                        DlgMessage = "There was an error with the system. " + ex.Message,
                        DlgType = DialogType.Close
                        
                    },ex,frmParent);
                    return false;
                }
            }
            catch (Exception ex)
            {
                // originalStackTraceException carries a user-friendly message and a saved stack
                // trace. The dialog is therefore built directly, so both the message and the trace
                // can be set before it is shown.
                if (ex is ReportsGenerator.DataLoading.originalStackTraceException)
                {
                    using (frmError frmErrorDialog = new frmError(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Data Error",
                        DlgReason = "Unhandled Exception",
                        DlgMessage = ((ReportsGenerator.DataLoading.originalStackTraceException)ex).userFriendlyMessage,
                        DlgType = DialogType.Close
                        
                    }))
                    {
                        frmErrorDialog.e = ex;
                        // Hands the trace saved inside the exception to the dialog along with the
                        // exception itself.
                        frmErrorDialog.originalStackTrace = ((ReportsGenerator.DataLoading.originalStackTraceException)ex).originalStackTrace;

                        if (frmParent != null)
                        {
                            frmErrorDialog.ShowDialog(frmParent);
                        }
                        else
                        {
                            frmErrorDialog.ShowDialog();
                        }
                    }
                }
                else
                {
                    // Any other exception shows its raw message text.
                    frmError.ShowErrorDialog(new DialogInfo() {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Data Error",
                        DlgReason = "Unhandled Exception",
                        DlgMessage = ex.Message,
                        DlgType = DialogType.Close
                        
                    },ex,frmParent);
                }
                // Every catch returns false, so CreateReport only closes the busy image and
                // returns null after an error.
                return false;
            }
        }

        /// <summary>
        /// Excel counterpart of SelectAndCreateWordReport. It uses the same names and loaders but
        /// ExcelReports writers, has no AuditReason parameter and no "Audit Log Report" case, and
        /// its final catch differs as noted below.
        /// </summary>
        static bool SelectAndCreateExcelReport(string reportName, object xmlData, string fileLocation, Form frmParent, ReportsGenerator.DataLoading.ReportInformation.ReportPreferences reportPreferences)
        {
            try
            {
                //actually load a report and create it
                switch (reportName)
                {
                    case "Payor":

                        DataLoading.Payor tObj = new DataLoading.Payor();
                        tObj.LoadData(xmlData, reportPreferences);
                        
                        //creates a excel report
                        ExcelReports.PayorSpreadSheet objReport2 = new ExcelReports.PayorSpreadSheet();
                        objReport2.CreatePackage(fileLocation, tObj);

                        break;
                    case "Patient":

                        DataLoading.Patients tObj1 = new DataLoading.Patients();
                        tObj1.LoadData(xmlData, reportPreferences);
                        
                        //creates a excel report
                        ExcelReports.PatientSpreadSheet objReport1 = new ExcelReports.PatientSpreadSheet();
                        objReport1.CreatePackage(fileLocation, tObj1);

                        break;
                    case "Specialty":

                        DataLoading.SpecialtyData tObj3 = new DataLoading.SpecialtyData();
                        tObj3.LoadData(xmlData, reportPreferences);
                        
                        //creates a excel report
                        ExcelReports.SpecialtySpreadSheet objReport3 = new ExcelReports.SpecialtySpreadSheet();
                        objReport3.CreatePackage(fileLocation, tObj3);

                        break;
                    case "Audit Summary":

                        DataLoading.auditSummaryData tObj4 = new DataLoading.auditSummaryData();
                        // false here, where the Word path passes true to the same loader.
                        tObj4.LoadData(xmlData, false, reportPreferences);

                        //creates a excel report
                        ExcelReports.AuditSummarySpreadSheet objReport4 = new ExcelReports.AuditSummarySpreadSheet();
                        objReport4.CreatePackage(fileLocation, tObj4);

                        break;
                    case "Encounter Detail Report": //encounter detail

                        DataLoading.encounterDetailData tObj5 = new DataLoading.encounterDetailData();
                        // Spreadsheets never receive an audit reason; null is passed even when
                        // CreateReport was given one.
                        tObj5.LoadData(xmlData, false, reportPreferences, null);

                        //creates an excel report
                        ExcelReports.EncounterDetailSpreadSheet objReport5 = new ExcelReports.EncounterDetailSpreadSheet();
                        objReport5.CreatePackage(fileLocation, tObj5);

                        break;
                    case "Risk Element":

                        DataLoading.RiskElement tObj6 = new DataLoading.RiskElement();
                        tObj6.LoadData(xmlData, reportPreferences);
                        
                        //creates excel report
                        ExcelReports.RiskElementSpreadSheet objReport6 = new ExcelReports.RiskElementSpreadSheet();
                        objReport6.CreatePackage(fileLocation, tObj6);

                        break;
                    case "Resident":

                        DataLoading.ResidentData tObj7 = new DataLoading.ResidentData();
                        tObj7.LoadData(xmlData, reportPreferences);
                        
                        //creates excel report
                        ExcelReports.ResidentSpreadSheet objReport7 = new ExcelReports.ResidentSpreadSheet();
                        objReport7.CreatePackage(fileLocation, tObj7);

                        break;
                    case "Fee Schedule":

                        DataLoading.FeeScheduleData tObj8 = new DataLoading.FeeScheduleData();
                        tObj8.LoadData(xmlData, reportPreferences);


                        ExcelReports.FeeScheduleSpreadSheet objReport8 = new ExcelReports.FeeScheduleSpreadSheet();
                        objReport8.CreatePackage(fileLocation, tObj8);

                        break;

                    case "Attending Providers":

                        DataLoading.AttendingProvidersData tObj9 = new DataLoading.AttendingProvidersData();
                        tObj9.LoadData(xmlData, reportPreferences);

                        ExcelReports.AttendingProviderSpreadSheet objReport9 = new ExcelReports.AttendingProviderSpreadSheet();
                        objReport9.CreatePackage(fileLocation, tObj9);

                        break;

                    case "Custom Provider Accuracy Report":
                        DataLoading.customProviderAccuracyData tObj10 = new DataLoading.customProviderAccuracyData();
                        tObj10.LoadData(xmlData, reportPreferences);

                        ExcelReports.CustomProviderAccuracySpreadSheet objReport10 = new ExcelReports.CustomProviderAccuracySpreadSheet();
                        objReport10.CreatePackage(fileLocation, tObj10);
                        break;

                    case "Provider Summary":

                        DataLoading.providerSummaryData tObj11 = new DataLoading.providerSummaryData();
                        tObj11.LoadData(xmlData, reportPreferences);

                        ExcelReports.ProviderSummarySpreadSheet objReport11 = new ExcelReports.ProviderSummarySpreadSheet();
                        objReport11.CreatePackage(fileLocation, tObj11);

                        break;

                    case "Provider Accuracy Report":
                        DataLoading.providerAccuracyData tObj12 = new DataLoading.providerAccuracyData();
                        tObj12.LoadData(xmlData, reportPreferences);

                        ExcelReports.ProviderAccuracySpreadSheet objReport12 = new ExcelReports.ProviderAccuracySpreadSheet();
                        objReport12.CreatePackage(fileLocation, tObj12);
                        break;

                    case "Billed Code Totals":
                        DataLoading.billedCodeTotalsData tObj13 = new DataLoading.billedCodeTotalsData();
                        tObj13.LoadData(xmlData, reportPreferences);

                        ExcelReports.BilledCodeTotalsSpreadSheet objReport13 = new ExcelReports.BilledCodeTotalsSpreadSheet();
                        objReport13.CreatePackage(fileLocation, tObj13);
                        break;

                    case "Modifiers":
                        DataLoading.ModifiersData tObj14 = new DataLoading.ModifiersData();
                        tObj14.LoadData(xmlData, reportPreferences);

                        ExcelReports.ModifiersSpreadSheet objReport14 = new ExcelReports.ModifiersSpreadSheet();
                        objReport14.CreatePackage(fileLocation, tObj14);
                        break;

                    case "Note Macros":
                        DataLoading.NoteMacrosData tObj15 = new DataLoading.NoteMacrosData();
                        tObj15.LoadData(xmlData, reportPreferences);

                        ExcelReports.NoteMacroSpreadSheet objReport15 = new ExcelReports.NoteMacroSpreadSheet();
                        objReport15.CreatePackage(fileLocation, tObj15);
                        break;

                    case "Requesting Providers":
                        DataLoading.RequestingProviderData tObj16 = new DataLoading.RequestingProviderData();
                        tObj16.LoadData(xmlData, reportPreferences);

                        ExcelReports.RequestingProvidersSpreadSheet objReport16 = new ExcelReports.RequestingProvidersSpreadSheet();
                        objReport16.CreatePackage(fileLocation, tObj16);
                        break;

                    case "Diagnosis & Procedures":
                        DataLoading.diagnosisProceduresData tObj17 = new DataLoading.diagnosisProceduresData();
                        tObj17.LoadData(xmlData, reportPreferences);

                        ExcelReports.DiagnosisProceduresSpreadSheet objReport17 = new ExcelReports.DiagnosisProceduresSpreadSheet();
                        objReport17.CreatePackage(fileLocation, tObj17);
                        break;

                    case "Issues & Recommendations":
                        DataLoading.issuesRecommendationsData tObj18 = new DataLoading.issuesRecommendationsData();
                        tObj18.LoadData(xmlData, reportPreferences);

                        ExcelReports.IssueRecommendationsSpreadSheet objReport18 = new ExcelReports.IssueRecommendationsSpreadSheet();
                        objReport18.CreatePackage(fileLocation, tObj18);
                        break;

                    case "Provider Net Fee Totals":
                        DataLoading.providerNetFeeTotalsData tObj19 = new DataLoading.providerNetFeeTotalsData();
                        tObj19.LoadData(xmlData, reportPreferences);

                        ExcelReports.ProviderNetFeeTotalsSpreadSheet objReport19 = new ExcelReports.ProviderNetFeeTotalsSpreadSheet();
                        objReport19.CreatePackage(fileLocation, tObj19);
                        break;

                    case "Garrirex":
                        DataLoading.GarrirexData tObj20 = new DataLoading.GarrirexData();
                        tObj20.LoadData(xmlData, reportPreferences);

                        // This Excel writer's class name ends in Report rather than SpreadSheet,
                        // but it comes from the ExcelReports namespace.
                        ExcelReports.GarrirexReport objReport20 = new ExcelReports.GarrirexReport();
                        objReport20.CreatePackage(fileLocation, tObj20);
                        break;

                    case "BraleNia":
                        DataLoading.braleNiaData tObj21 = new DataLoading.braleNiaData();
                        tObj21.LoadData(xmlData, reportPreferences);

                        ExcelReports.BraleNiaSpreadSheet objReport21 = new ExcelReports.BraleNiaSpreadSheet();
                        objReport21.CreatePackage(fileLocation, tObj21);
                        break;

                    // Last named case; there is no Excel case for "Audit Log Report", so that name
                    // falls to the default below.
                    case "Productivity Report":
                        DataLoading.productivityReportData tObj22= new DataLoading.productivityReportData();
                        tObj22.LoadData(xmlData, reportPreferences);

                         ExcelReports.ProductivitySpreadsheet objReport22 = new ExcelReports.ProductivitySpreadsheet();
                        objReport22.CreatePackage(fileLocation, tObj22);
                        break;

                    // Same handling as the Word method: nothing is written and false is returned
                    // after the dialog.
                    default:
                        frmError.ShowErrorDialog(new DialogInfo() {
                            DlgButtons = DialogButtons.OK,
                            DlgTitle = "Report Not Created!",
                            DlgMessage = "There was an error determining which report to create. Please try printing your report again."
                        },null,frmParent);
                        return false;
                }
                // Reached only when the matched writer returned without throwing.
                return true;
            }
            catch (FileNotFoundException ex)
            {
                frmError.ShowErrorDialog(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "File not found",
                    DlgMessage = "There was an issue with locating the file.",
                    DlgType = DialogType.Close
                    
                }, ex, frmParent);
                return false;
            }
            catch (NullReferenceException ex)
            {
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Null Reference",
                    DlgMessage = "There was a problem with retrieving visit information",
                    DlgType = DialogType.Close
                    
                },ex,frmParent);
                return false;
            } 
            catch (OutOfMemoryException ex)
            {
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Out of memory",
                    DlgMessage = "There is not enough free memory to load the report.",
                    DlgType = DialogType.Close
                    
                },ex,frmParent);
                return false;
            }
            catch (FormatException ex)
            {
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Format Exception",
                    DlgMessage = "There was a problem with the format of the visit information.",
                    DlgType = DialogType.Close
                    
                },ex,frmParent);
                return false;
            }
            catch (MissingFieldException ex)
            {
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Data Error",
                    DlgReason = "Missing Field",
                    DlgMessage = "There was a problem loading data for the visit.",
                    DlgType = DialogType.Close
                    
                },ex,frmParent);
                return false;
            }
            catch (SystemException ex)
            {
                if (ex.Message.ToString().Contains("The process cannot access the file"))
                {
                    frmError.ShowErrorDialog(new DialogInfo() {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Data Error",
                        DlgReason = "System Exception",
                        DlgMessage = "The file you are attempting to write to or open is currently open. Please close the file and try again.",
                        DlgType = DialogType.Close
                        
                    },ex,frmParent);
                    return false;
                }
                else
                {
                    frmError.ShowErrorDialog(new DialogInfo() {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Data Error",
                        DlgReason = "System Exception",
                        DlgMessage = "There was an error with the system. " + ex.Message,
                        DlgType = DialogType.Close
                        
                    },ex,frmParent);
                    return false;
                }
            }
            catch (Exception ex)
            {
                if (ex is ReportsGenerator.DataLoading.originalStackTraceException)
                {
                    using (frmError frmErrorDialog = new frmError(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Data Error",
                        DlgReason = "Unhandled Exception",
                        DlgMessage = ((ReportsGenerator.DataLoading.originalStackTraceException)ex).userFriendlyMessage,
                        DlgType = DialogType.Close
                        
                    }))
                    {
                        // Unlike the Word method, originalStackTrace is not copied to the dialog
                        // here; it receives only the exception.
                        frmErrorDialog.e = ex;
                        if (frmParent != null)
                        {
                            frmErrorDialog.ShowDialog(frmParent);
                        }
                        else
                        {
                            frmErrorDialog.ShowDialog();
                        }
                    }
                }
                else
                {
                    // Other exceptions get a fixed message here instead of ex.Message, though the
                    // exception is still handed to the dialog.
                    frmError.ShowErrorDialog(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Data Error",
                        DlgReason = "Unhandled Exception",
                        DlgMessage = "There was an error that was unhandled.",
                        DlgType = DialogType.Close
                        
                    }, ex, frmParent);
                }
                // As in the Word method, every catch path returns false.
                return false;
            }
        }

        #endregion

        #region Printing Document After Creation Method

        /// <summary>
        ///     Sends the generated document to the printer
        /// </summary>
        /// <param name="fileLocation">document file location</param>
        static void SendToPrinter(string fileLocation, Form frmParent)
        {
            // A separate busy image with no parent, distinct from CreateReport's, which has
            // already been closed before this call.
            clsLoadingImage _loader = new clsLoadingImage();

            // The shell decides which program prints, based on the file's registered type; the
            // error text below reflects that.
            ProcessStartInfo info = new ProcessStartInfo(fileLocation);
            info.CreateNoWindow = true;
            info.WindowStyle = ProcessWindowStyle.Hidden;
            // Must stay true: a Verb such as "Print" is only applied when the shell starts the
            // process.
            info.UseShellExecute = true;
            // Asks the program registered for .docx to print the file rather than open it.
            info.Verb = "Print";

            // Shown just before the start call and closed as soon as it returns or fails.
            _loader.ShowWorkingImage(false);

            //print the report
            try
            {
                // Process.Start returns once the handler has been launched, not when the page
                // prints. "sent to Printer" therefore means only that the file was handed off, and
                // p is not waited on.
                Process p = Process.Start(info);
                _loader.CloseWorkingImage();

                if (frmParent != null)
                {
                    MessageBox.Show(frmParent, "Report sent to Printer");
                }
                else
                {
                    MessageBox.Show("Report sent to Printer");
                }
            }
            catch (Exception e)
            {
                // Any start failure, such as no program registered for printing .docx, lands here;
                // the exception is passed to the dialog.
                _loader.CloseWorkingImage();
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Close,
                    DlgTitle = "Unable to Print Report",
                    DlgMessage = "Make sure you have the proper software installed and the default printer has been set (the software must be capable of printing a .docx file from the context menu)."
                    
                }, e, frmParent);
            }

        }

        #endregion

        #region Open Report After Creation Method

        /// <summary>
        ///     opens the generated document using the default viewer
        /// </summary>
        /// <param name="fileLocation">Document file location</param>
        public static void OpenReport(string fileLocation, Form frmParent)
        {

            // Starts the file through its registered viewer and returns without waiting;
            // CreateReport closes the busy image after this call returns.
            try
            {

                ProcessStartInfo myProcess = new ProcessStartInfo();

                myProcess.FileName = fileLocation;
                // The "Open" verb uses the shell's default action for the file's extension, such
                // as .docx for WordOpen.
                myProcess.Verb = "Open";

                //open the report
                Process.Start(myProcess);
            }
            catch (Exception)
            {

                // Every start failure is reported as missing Office, and the exception itself is
                // not passed to the dialog.
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgType = DialogType.Close,
                    DlgTitle = "Unable to Open Report",
                    DlgMessage = "Microsoft Office is required to view reports."
                    
                },null,frmParent);
            }
        }

        #endregion

        #region Save to PDF/Email/Check File Access Methods

        // Whether the Office program is registered. Where COM is missing, GetTypeFromProgID is not
        // implemented; that counts as not installed.
        static bool IsInstalled(string progID)
        {
            try
            {
                // For example, "Word.Application" yields a Type only when that program ID is
                // registered on the machine; a null result counts as not installed.
                return Type.GetTypeFromProgID(progID) != null;
            }
            catch (NotImplementedException)
            {
                return false;
            }
        }

        //saves word document as PDF
        static void SaveToPDF(string fileLocation, string tempFileLocation, Microsoft.Office.Interop.Word._Application msWordInterop, bool openAfterExport)
        {
            // Needs a live Word instance and an existing .docx at tempFileLocation. It opens the
            // document, exports it to fileLocation as PDF, closes it, quits Word and deletes the
            // .docx, in that order; if any step throws, the steps after it do not run.
            try
            {
                // Open word file
                Documents wordDocuments = msWordInterop.Documents;
                WdExportFormat exportFormat;
                object fileName = tempFileLocation;
                // Type.Missing lets Word use its default for each optional COM parameter. Each one
                // is a separate local because the interop Open method takes them by ref.
                object missing = Type.Missing;
                object readOnly = Type.Missing;
                object addToRecent = Type.Missing;
                object passwordDocument = Type.Missing;
                object passwordTemplate = Type.Missing;
                object revert = Type.Missing;
                object writePasswordDocument = Type.Missing;
                object writePasswordTemplate = Type.Missing;
                object format = Type.Missing;
                object encoding = Type.Missing;
                object visible = Type.Missing;
                object openConflictDocument = Type.Missing;
                object openAndRepair = Type.Missing;
                object document_Direction = Type.Missing;
                object noEncodingDialog = Type.Missing;

                // The document is opened through the Documents collection of the instance passed
                // in, which is the one CreateReport started.
                _Document wordDocument = (Microsoft.Office.Interop.Word._Document)wordDocuments.Open(
                    ref fileName, ref missing, ref readOnly, ref addToRecent,
                    ref passwordDocument, ref passwordTemplate,
                    ref revert, ref writePasswordDocument, ref writePasswordTemplate,
                    ref format, ref encoding, ref visible, ref openConflictDocument,
                    ref openAndRepair, ref document_Direction, ref noEncodingDialog);

                //PDF format
                exportFormat = WdExportFormat.wdExportFormatPDF;

                
                // Exports the whole document as PDF, optimised for print. openAfterExport makes
                // Word open the PDF once written: true for PDF_Open, false for email, where the
                // file is attached instead.
                wordDocument.ExportAsFixedFormat(fileLocation, exportFormat, openAfterExport,
                    WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange.wdExportAllDocument, 1, 1,
                    WdExportItem.wdExportDocumentContent, true, true,
                    WdExportCreateBookmarks.wdExportCreateNoBookmarks, true, true,
                    false, ref missing);



                //close doc
                object saveChanges = Type.Missing;
                object originalDoc = Type.Missing;
                object routeDoc = Type.Missing;

                // Type.Missing for every argument leaves the close behaviour to Word's defaults.
                wordDocument.Close(ref saveChanges, ref originalDoc, ref routeDoc);

                //close word
                object missingObj = Type.Missing;
                // Ends the Word instance created in CreateReport; the caller must not use it
                // afterwards.
                msWordInterop.Quit(ref missingObj, ref missingObj, ref missingObj);

                // Deleted only after Word has closed the document, because the open document keeps
                // the file in use.
                File.Delete(tempFileLocation);
            }
            catch (Exception)
            {
                // A bare throw keeps the original stack trace for the catch in CreateReport.
                throw; //just pass along the error
            }
        }

        //attaches the pdf to a new Outlook email for the user
        static void EmailReport(string fileLocation, Form frmParent)
        {

            try
            {
                // Reads the default value under HKLM's Clients\Mail key, with "none" as the
                // fallback for a missing value; only the exact text "Microsoft Outlook" leads to
                // an attachment.
                string userMail = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Clients\Mail", "", "none").ToString();

                if (userMail == "Microsoft Outlook")
                {
                    // Late-bound creation of an Outlook object from its class ID, cast to
                    // Outlook's Application interface.
                    Microsoft.Office.Interop.Outlook.Application msOutlook = (Microsoft.Office.Interop.Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
                    // A new, empty mail item; no recipient or subject is set here.
                    Microsoft.Office.Interop.Outlook._MailItem appLink = (Microsoft.Office.Interop.Outlook.MailItem)msOutlook.CreateItem(Microsoft.Office.Interop.Outlook.OlItemType.olMailItem);
                    string body = "";
                    appLink.Body = body;
                    // Attaches the PDF by value (type 1) at position Body.Length + 1, which is 1
                    // with this empty body, using the full file path as the display name.
                    appLink.Attachments.Add(fileLocation, 1, body.Length + 1, fileLocation);
                    // Display(false) shows the message without blocking, so the user reviews and
                    // sends it; nothing is sent from this code.
                    appLink.Display(false);
                }
                else
                {
                    // With another default client the user gets a warning and no message is
                    // created, and CreateReport still goes on to its success message.
                    frmError.ShowErrorDialog(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Microsoft Outlook Needed",
                        DlgMessage = "Microsoft Outlook is not your default email client. This feature will only work with Microsoft Outlook. To email a report, save the report to Word, Excel, or PDF, and then attach the file to an email.",
                        DlgType = DialogType.Warning
                        
                    },null,frmParent);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        //check if file is open in another process
        static bool CheckFileIsOpen(string fileLocation, Form frmParent)
        {
            //check if file is open in another program and inform user if it is
            try
            {
                // Opening for read and write with OpenOrCreate throws an IOException when another
                // program holds the file in a conflicting way. When it succeeds the stream is
                // closed at once and false is returned; a file that did not exist is created empty
                // and left in place.
                using (new FileStream(fileLocation, FileMode.OpenOrCreate))
                {
                    return false;
                }
            }
            catch (IOException ex)
            {
                // The message is lowercased so the text match below does not depend on case.
                string message = ex.Message.ToString().ToLower();
                // A sharing violation is identified only by this phrase in the message text.
                if (message.Contains("the process cannot access the file"))
                {
                    frmError.ShowErrorDialog(new DialogInfo()
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgTitle = "Report Cancelled!",
                        DlgMessage = "The selected file is open in another application." + Environment.NewLine + "Please close the file and try printing your report again."
                        
                    }, null, frmParent);
                    // true tells CreateReport to stop without building the report.
                    return true;
                }
                else if (ShowFileAccessMessage(message, fileLocation, frmParent, ex)) { return true; }
                else { throw; }
            }
            catch (UnauthorizedAccessException ex)
            {
                // Access denials arrive as UnauthorizedAccessException. When the text does not
                // match, the exception is rethrown and leaves CreateReport uncaught.
                if (ShowFileAccessMessage(ex.Message.ToString(), fileLocation, frmParent, ex)) { return true; }
                else { throw; }
            }
        }
        /// <summary>
        /// Returns true after showing a dialog only when the message matches "access to the path
        /// ... is denied." without regard to case. Otherwise it returns false so the caller
        /// rethrows.
        /// </summary>
        static bool ShowFileAccessMessage(string message, string fileLocation, Form frmParent, Exception ex)
        {
            if (System.Text.RegularExpressions.Regex.IsMatch(message,@"access to the path.*is denied\.", System.Text.RegularExpressions.RegexOptions.IgnoreCase))
            {
                DialogInfo dialogInfo = new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Report Failed",
                    DlgReason = "The file at '" + fileLocation + "' could not be accessed.",

                };
                // Temp-folder paths come from the program rather than the user, so the user is
                // told to contact an administrator; for a path the user chose, the advice is to
                // pick another place.
                if(fileLocation.StartsWith(Path.GetTempPath()))
                {
                    dialogInfo.DlgMessage = "Please contact your administrator.";
                }
                else
                {
                    dialogInfo.DlgMessage = "Please choose another location to save the file.";
                }
                frmError.ShowErrorDialog(dialogInfo,ex,frmParent);
                return true;
            }
            return false;
        }

        #endregion

        #region Get File Save Location

        //creates a save file dialog, then returns the selected location from it
        static string GetSaveLocation(string reportName, int reportType, Form frmParent = null)
        {
            // The Word filter is the default for every kind not listed below, including the plain
            // PDF kind; only Excel and PDF_Open get their own filters.
            string filter = "Microsoft Word Document | *.docx";

            switch (reportType)
            {
                case (int)DataAccess.Office.Reports.ReportType.Excel:
                    filter = "Microsoft Excel Document | *.xlsx";
                    break;
                case (int)DataAccess.Office.Reports.ReportType.PDF_Open:
                    filter = "Abobe Acrobat Document | *.pdf";
                    break;
            }

            SaveFileDialog saveFileDialog1;
            saveFileDialog1 = new SaveFileDialog();

            if (saveFileDialog1.InitialDirectory == null)
            {
                // Starts browsing at the user's desktop when the dialog has no initial folder set.
                saveFileDialog1.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
            }
            // The report name pre-fills the file name box.
            saveFileDialog1.FileName = reportName;
            saveFileDialog1.Filter = filter;
            // Restores the process's current directory after the dialog closes, so browsing does
            // not change it for the rest of the program.
            saveFileDialog1.RestoreDirectory = true;
            //show correct dialog
            if ((frmParent == null && saveFileDialog1.ShowDialog() != DialogResult.OK) || (frmParent != null && saveFileDialog1.ShowDialog(frmParent) != DialogResult.OK))

            {
                // Cancel or close shows a hint and returns an empty string, which CreateReport
                // treats as a cancelled save.
                frmError.ShowErrorDialog(new DialogInfo() {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Save Cancelled!",
                    DlgMessage = "To print your report, click print and choose a location and file name for your report."

                    
                },null,frmParent);

                return string.Empty;
            }

            // The full path the user chose.
            return saveFileDialog1.FileName;
        }
        #endregion

        #region InputBox Method
        /// <summary>
        /// Builds a modal Yes/No prompt with a text box prefilled from value. value is overwritten
        /// with the box's text whichever button closes it, so callers must check the result before
        /// using the text.
        /// </summary>
        public static System.Windows.Forms.DialogResult InputBox(string title, string promptText, ref string value, Form frmParent = null)
        {
            System.Windows.Forms.Form form = new System.Windows.Forms.Form();
            System.Windows.Forms.Label label = new System.Windows.Forms.Label();
            System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();
            System.Windows.Forms.Button yesButton = new System.Windows.Forms.Button();
            System.Windows.Forms.Button noButton = new System.Windows.Forms.Button();

            form.Text = title;
            label.Text = promptText;
            textBox.Text = value;
            yesButton.Text = "Yes";
            noButton.Text = "No";

            // Giving each button a DialogResult makes a click close the modal form and return that
            // result.
            yesButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            noButton.DialogResult = System.Windows.Forms.DialogResult.No;

            // Fixed pixel positions: the label across the top, the text box below it, and Yes and
            // No side by side in the lower right.
            label.SetBounds(9, 20, 372, 13);
            textBox.SetBounds(12, 36, 372, 20);
            yesButton.SetBounds(228, 72, 75, 23);
            noButton.SetBounds(309, 72, 75, 23);

            // AutoSize lets the label widen to fit promptText; its right edge is then used to size
            // the form.
            label.AutoSize = true;
            textBox.Anchor = textBox.Anchor | AnchorStyles.Right;
            yesButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            noButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;

            form.ClientSize = new System.Drawing.Size(396, 107);
            form.Controls.AddRange(new System.Windows.Forms.Control[] { label, textBox, yesButton, noButton });
            // The width becomes the larger of 300 and the label's right edge plus 10. A label
            // ending at 250 gives 300, and one ending at 380 gives 390; the height stays 107.
            form.ClientSize = new System.Drawing.Size(System.Math.Max(300, label.Right + 10), form.ClientSize.Height);
            form.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            // Centred on the screen rather than on the parent, even when a parent is given.
            form.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            form.MinimizeBox = false;
            form.MaximizeBox = false;
            // Enter answers Yes and Escape answers No.
            form.AcceptButton = yesButton;
            form.CancelButton = noButton;

            // Owned by the parent when one is given, so the prompt stays in front of it.
            System.Windows.Forms.DialogResult dialogResult = (frmParent != null) ? form.ShowDialog(frmParent) : form.ShowDialog();
            // Copied back after the dialog closes, whatever the result, including No and closing
            // the window.
            value = textBox.Text;
            return dialogResult;
        }
        #endregion
    }
}
