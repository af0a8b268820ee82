/*
 * Merges an exported office file, a SQLite database opened with a password, into the same office
 * on the SQL Server database, one entity type at a time. SyncOfficeToServer first copies the
 * chosen file and checks its signature and schema version. It then confirms that the file's office
 * is the logged-in office and walks patients, fee schedules, specialties, providers, residents,
 * modifiers, note macros, payors, risk elements, images, documents, users, visit audit prep and
 * visits, saving after each step. Rows missing on the server are inserted, and rows present with
 * different data are updated by revision rules or handed to frmSyncConflictInterface for the user
 * to settle. IDs the user renames are kept in dictionaries that the visit step reads to repoint
 * visits, and users excluded in the user step have their audit prep and visit rows skipped.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.IO;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Security.Cryptography;
using System.Transactions;
using Mibemex.Business.Management;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Images;
using Mibemex.DataAccess.Office.Versioning;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.Attending_Provider;
using Mibemex.DataAccess.Office.ProvidersRequesting;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.Modifiers;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.User;
using Mibemex.DataAccess.Office.UserOffices;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitAuditPrep;

namespace Mibemex.Business
{
    public partial class clsBusiness
    {
        /// <summary>
        /// Returns true only when the whole merge finishes. It returns false when the user cancels
        /// the file dialog, the copy fails, the user declines after an integrity or version
        /// warning, the file has no office or holds another office, the copy vanishes, or any
        /// exception reaches the outer catch. Office supplies the OfficeID that filters every
        /// office-scoped query, and SelectedUser is credited in each management log entry. The
        /// method also reads and writes the instance fields frmParent, importFile, config and
        /// usersToExclude.
        /// </summary>
        public bool SyncOfficeToServer(Mibemex.DataAccess.Office.Office.clsOfficesData Office, Mibemex.DataAccess.Office.User.iLoginUser SelectedUser)
        {
            // The busy indicator is closed before every modal prompt below and shown again after
            // it. Each early return that happens after the indicator is first shown closes it
            // first, and so does the outer catch.
            clsLoadingImage _workingImage = new clsLoadingImage(null);
            try
            {
                string path = Directory.GetCurrentDirectory();

                OpenFileDialog dlg = new OpenFileDialog();
                dlg.Title = "Choose an Mibemex Export File to Merge into Current Office";
                // The filter limits the dialog to .ited files. Because Multiselect is false,
                // dlg.FileName holds exactly one path.
                dlg.Filter = "Mibemex Export Data (*.ited) | *.ited";
                dlg.Multiselect = false;
                dlg.RestoreDirectory = true;
                // Only Cancel stops the merge here. Any other dialog result goes on with
                // dlg.FileName.
                if (dlg.ShowDialog(frmParent) == DialogResult.Cancel)
                {
                    return false;
                }
                else
                {
                    // attempt to make a copy of the file since we may have to write to it due to trail or audit conflicts
                    try
                    {
                        var sourceImportFile = dlg.FileName;
                        // The copy's name is the chosen path, then the current time as text, then
                        // a second .ited suffix. Slashes and colons are removed from the time text
                        // because Windows does not allow them in file names. The time format
                        // follows the current culture, so any spaces it contains stay in the name.
                        var targetImportFile = $"{dlg.FileName}{DateTime.Now.ToString().Replace("/", "").Replace(":", "")}.ited";
                        // File.Copy without the overwrite flag also throws if a file of that name
                        // already exists, and that case lands in the catch below as well.
                        File.Copy(sourceImportFile, targetImportFile);
                        // importFile is an instance field. From here on, the password read, the
                        // signature check and the SQLite open all use the copy, and the copy is
                        // deleted once the merge completes.
                        importFile = targetImportFile;
                    }
                    catch (Exception ex)
                    {
                        // Any copy failure is logged and reported to the user as a likely
                        // permission problem. The merge stops before the file is opened.
                        Dialog.frmError.logException(ex);
                        MessageBox.Show(frmParent, "You may not have read/write permission to this directory. Try copying the file to somewhere such as your desktop and try selecting the file from there.", "Error");
                        return false;
                    }

                    _workingImage.ShowWorkingImage(false);
                    // adding this line to reset the path to the working directory for the app by restoring the value from earlier
                    Directory.SetCurrentDirectory(path);

                    // getPassword reads a value from the file's boundary structure. For the
                    // integrity check below to pass, that value must have the form
                    // password:signature, where the part after the first colon equals the Base64
                    // signature rebuilt from the file.
                    string pwd = clsPass.getPassword(importFile);
                    // Fallback to common password if we can't find one in the boundary structure
                    if (pwd == null)
                    {
                        pwd = this.config.GetValue("COMMON_PWD", true);
                    }
                    // checkpwd is the text before the first colon. It is used both to open the
                    // SQLite file and as the prefix of the expected checksum. Example: pw:SIG
                    // gives checkpwd pw, while a value with no colon is used whole.
                    string checkpwd = pwd.Contains(':') ? pwd.Remove(pwd.IndexOf(':')) : pwd;

                    string checkSum;
                    // The stream opens the copy for read and write. getBoundaryPosition gives the
                    // end of the signed region, and generateSignature signs the bytes from offset
                    // 0 up to that position.
                    using (FileStream inFile = new FileStream(importFile, FileMode.Open, FileAccess.ReadWrite))
                    {
                        // The rebuilt value always contains a colon, so a stored password without
                        // one can never match and always leads to the prompt below. Example: a
                        // stored pw:SIG matches only when the Base64 of the recomputed signature
                        // is exactly SIG.
                        checkSum = $"{checkpwd}:{Convert.ToBase64String(AuditTrail.generateSignature(inFile, 0, clsPass.getBoundaryPosition(inFile)))}";
                    }
                    // A mismatch does not stop the merge on its own. Only answering No returns
                    // false.
                    if (checkSum != pwd)
                    {
                        _workingImage.CloseWorkingImage();
                        if (MessageBox.Show(frmParent, "The integrity of the data in the selected file cannot be verified. Would you like to continue anyway?", "Data Integrity Issue Detected", MessageBoxButtons.YesNo) == DialogResult.No)
                        {
                            return false;
                        }
                        _workingImage.ShowWorkingImage(false);
                    }

                    // The copy was made moments ago, so this check normally passes. If the copy
                    // was removed in the meantime, the else branch reports a missing file.
                    if (File.Exists(importFile))
                    {
                        var OfficeEntity = new clsOffice();
                        // The SQLite context opens with only the part of the password before the
                        // colon and stays open for the whole merge. Every sqlite query below reads
                        // from it.
                        using (var sqlite = OfficeEntity.GetSQLiteEntity(importFile, checkpwd))
                        {
                            // Only the first DatabaseVersion row is read. If that table is empty,
                            // dbVer is null, no version check runs and dataUnmatched stays false.
                            var dbVer = sqlite.DatabaseVersion.Select(o => o).FirstOrDefault();
                            bool dataUnmatched = false;
                            if (dbVer != null)
                            {
                                float oVer = 0;
                                string Version = dbVer.Version;
                                // Version is cut at its first dot so that only the major part
                                // remains. A dot at index 0 leaves the text unchanged. Example:
                                // Version 20.3 becomes 20.
                                int indexOf = Version.IndexOf('.');
                                if (indexOf > 0)
                                {
                                    Version = Version.Substring(0, indexOf);
                                }

                                int major, minor;

                                // fetch revised DB file format version
                                if (int.TryParse(Version, out major) && int.TryParse(dbVer.SubVersion, out minor))
                                {
                                    // This branch handles files whose major part and SubVersion
                                    // are both integers. Example: Version 20.3 with SubVersion 1
                                    // gives major 20 and minor 1, which is compared with
                                    // Versioning.cvOfficeVersion; any difference flags a mismatch.
                                    if (new ComparableVersion(major, minor) != Versioning.cvOfficeVersion)
                                    {
                                        dataUnmatched = true;
                                    }
                                }
                                // legacy <= v20, newer that v16
                                else
                                {
                                    // This legacy branch runs when either part is not an integer.
                                    // It first parses major.SubVersion as a float, then the major
                                    // part alone, and otherwise uses 0. Example: major 20 with
                                    // SubVersion 5b fails the first parse, and the second parse
                                    // yields 20.
                                    if (!float.TryParse(Version + "." + dbVer.SubVersion, out oVer) && !float.TryParse(Version, out oVer))
                                    {
                                        oVer = 0;
                                    }

                                    // A result of zero, whether parsed or left by a failed parse,
                                    // counts as unreadable and flags a mismatch. Otherwise the
                                    // float is turned back into text to build the
                                    // ComparableVersion.
                                    if (oVer != 0)
                                    {
                                        if (new ComparableVersion(oVer.ToString()) != Versioning.cvOfficeVersion)
                                        {
                                            dataUnmatched = true;
                                        }
                                    }
                                    else
                                    {
                                        dataUnmatched = true;
                                    }
                                }
                            }
                            // Like the integrity check, a version mismatch only warns. Answering
                            // Yes continues the import with the file as it is.
                            if (dataUnmatched)
                            {
                                _workingImage.CloseWorkingImage();
                                if (MessageBox.Show(frmParent, "The selected file is not from the same version as your current version of Mibemex. It is recommended that exports from the same version be used. Would you like to continue anyway?", "Version Mismatch", MessageBoxButtons.YesNo) == DialogResult.No)
                                {
                                    return false;
                                }
                                _workingImage.ShowWorkingImage(false);
                            }

                            // This is the OfficeID of the first office row in the file. It is null
                            // only when the file has no office rows.
                            var sqliteOfficeID = sqlite.Offices.Select(o => o.OfficeID).FirstOrDefault();

                            // Without an office there is nothing to match against, so the merge
                            // stops before the server context is created.
                            if (sqliteOfficeID == null)
                            {
                                _workingImage.CloseWorkingImage();
                                MessageBox.Show(frmParent, "The selected SQLite file does not contain any offices!", "Invalid Data");
                                return false;
                            }

                            // The server context is created here and disposed in the finally
                            // below. Each section ends with SaveChanges, so rows written by one
                            // section are already in the database when later sections query it.
                            // The section order matters for the same reason: users are saved
                            // before the visit steps that refer to them.
                            OfficeServer.efOffice db = OfficeEntity.GetEntity();

                            try
                            {

                                // Both conditions must hold, so a row is found only when the
                                // file's office is the logged-in office and that office exists on
                                // the server.
                                var sqliteOffice = db.Offices.Where(o => o.OfficeID == sqliteOfficeID && o.OfficeID == Office.OfficeID).FirstOrDefault();

                                // A file from a different office is refused here, and the message
                                // points the user to loading it as a new office instead.
                                if (sqliteOffice == null)
                                {
                                    _workingImage.CloseWorkingImage();
                                    MessageBox.Show(frmParent, "The office in the selected SQLite file is not the same office as the office you are currently logged into. Double-check that you are logged into the correct office. If you would like to import the data as a new office, you may do so in the Administrator Panel by choosing Load Office.", "Office Mismatch");
                                    return false;
                                }

                                // Despite its name, patientIDsAdded is reused by every section
                                // that has a conflict step. It is seeded with the server's ID and
                                // display pairs for the current entity type, grows with each
                                // insert, is passed to the conflict form, and is cleared at the
                                // end of the section.
                                var patientIDsAdded = new List<Tuple<string, string>>();
                                // users maps a UserID to that user's data. The user step fills it,
                                // and the visit audit prep and visit steps read each user's
                                // Offices and user record from it.
                                Dictionary<string, clsUsersData> users = new Dictionary<string, clsUsersData>();
                                // addedItems is rebuilt in each section as the set of IDs already
                                // on the server, or already inserted, for that entity type. It
                                // keeps repeated or known IDs from being inserted twice.
                                var addedItems = new HashSet<string>();
                                // conflicts collects rows whose ID exists on both sides with
                                // differing data. conflictsForIDChange is filled only by patients
                                // whose ID is new but whose demographics match a server patient.
                                var conflicts = new List<frmSyncConflictInterface.conflict>();
                                var conflictsForIDChange = new List<frmSyncConflictInterface.conflict>();
                                // Each of these dictionaries maps an ID from the file to the
                                // record the user chose to rename it to. The visit step reads the
                                // patient, provider, resident, payor and user dictionaries to
                                // rewrite each visit's references. Example: fixedPatID[A] holds
                                // the patient that now carries ID B.
                                var fixedPatID = new Dictionary<string, clsPatientData>();
                                var fixedAttendingID = new Dictionary<string, clsAttendingProviderData>();
                                var fixedReqProvID = new Dictionary<string, clsProvidersRequestingData>();
                                var fixedResidentID = new Dictionary<string, clsResidentsData>();
                                var fixedModifierID = new Dictionary<string, clsModifiersData>();
                                var fixedPayorIDID = new Dictionary<string, clsPayorsData>();
                                var fixedUserIDID = new Dictionary<string, clsUsersData>();

                                #region Patient
                                {
                                    var dataList = from o in db.Patients
                                                   where o.OfficeID == Office.OfficeID
                                                   select new { ID = o.PatientID, Display = o.LastName + ", " + o.FirstName };
                                    // ToList runs the projection on the server once. Each pair is
                                    // then an ID and a Last, First display string that the
                                    // conflict form receives.
                                    patientIDsAdded.AddRange(dataList.ToList().AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));

                                    // Only the file's patients for the logged-in office are
                                    // walked. Rows for other offices in the file are ignored.
                                    foreach (var pat in (from o in sqlite.Patients
                                                         where o.OfficeID == Office.OfficeID
                                                         select o))
                                    {
                                        // Looks up the same PatientID on the server, limited to
                                        // this office.
                                        OfficeServer.Patients patient = db.Patients.Where(o => o.OfficeID == Office.OfficeID && o.PatientID == pat.PatientID).FirstOrDefault();
                                        if (patient != null)
                                        {
                                            // A name difference becomes a conflict only when both
                                            // full names are non-empty. In that case `continue`
                                            // skips the revision check for this patient. If either
                                            // side's name is empty, the row falls through to the
                                            // revision check instead.
                                            if (patient.FirstName != pat.FirstName || patient.LastName != pat.LastName)
                                            {
                                                frmSyncConflictInterface.conflict conflict;
                                                if ((patient.FirstName + patient.LastName) != "" && (pat.FirstName + pat.LastName) != "")
                                                {
                                                    // DefaultPatID is a server patient whose first name,
                                                    // last name, gender and DOB equal the file
                                                    // patient's. If there is none it is empty. It fills
                                                    // the DefaultNewID column, the eighth value of each
                                                    // array.
                                                    string DefaultPatID = db.Patients.Where(o => o.OfficeID == Office.OfficeID && o.FirstName == pat.FirstName && o.LastName == pat.LastName && o.Gender == pat.Gender && o.DOB == pat.DOB).Select(o => o.PatientID).FirstOrDefault();
                                                    if (DefaultPatID == null) { DefaultPatID = ""; }
                                                    // Each array lines up with the column names by
                                                    // index. A DOB equal to the short-date text of
                                                    // DateTime.MinValue is shown as empty. Index 5 holds
                                                    // the entity itself under the Data column.
                                                    conflict.target = new object[] { patient.PatientID, patient.FirstName, patient.LastName, patient.DOB == DateTime.MinValue.ToShortDateString() ? "" : patient.DOB, patient.Gender, patient, patient.LastName + ", " + patient.FirstName, DefaultPatID };
                                                    conflict.source = new object[] { pat.PatientID, pat.FirstName, pat.LastName, pat.DOB == DateTime.MinValue.ToShortDateString() ? "" : pat.DOB, pat.Gender, pat, pat.LastName + ", " + pat.FirstName, DefaultPatID };
                                                    // conflict is a value type. Assigning target, source
                                                    // and columns makes it definitely assigned before it
                                                    // is added to the list.
                                                    conflict.columns = new string[] { "PatientID", "FirstName", "LastName", "DOB", "Gender", "Data", "Display", "DefaultNewID" };
                                                    conflicts.Add(conflict);
                                                    continue;
                                                }

                                            }

                                            // The casts select the comparison between the server's
                                            // data class and the file's interface. UseSource is
                                            // asked only when the two differ.
                                            if (((clsPatientData)patient) != ((iPatients)pat))
                                            {
                                                // UseSource receives the file's revision and date
                                                // first, with DateTime.MinValue standing for a
                                                // missing date, and the server's revision and date
                                                // second. Only a true result overwrites the server
                                                // row from the file. A false or null result leaves
                                                // the server row unchanged and adds no conflict.
                                                var patUpdate = UseSource(pat.Revision, pat.RevisionDate ?? DateTime.MinValue, patient.Revision, patient.RevisionDate);
                                                if (patUpdate != null)
                                                {
                                                    if (patUpdate == true)
                                                    {
                                                        Mibemex.DataAccess.Office.Patient.Patient BusinessUpdatePat = new Mibemex.DataAccess.Office.Patient.Patient();
                                                        // RevisionDate is restamped from
                                                        // AuditTrail.GetTimeStamp before each write. The
                                                        // stored row and its audit entry therefore carry
                                                        // that stamp rather than the file's date.
                                                        pat.RevisionDate = AuditTrail.GetTimeStamp();
                                                        BusinessUpdatePat.UpdatePatient(pat);
                                                        AddToAuditLog(pat, "Patient");
                                                    }
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // When no row has this ID, the code looks for a server
                                            // patient with the same first and last name, gender
                                            // and DOB and a non-empty name. A hit becomes an
                                            // ID-change conflict whose arrays hold 7 values,
                                            // without DefaultNewID.
                                            OfficeServer.Patients match = db.Patients.Where(o => o.OfficeID == Office.OfficeID && o.FirstName == pat.FirstName && o.LastName == pat.LastName && o.Gender == pat.Gender && o.DOB == pat.DOB && (o.FirstName + o.LastName) != "").FirstOrDefault();
                                            if (match != null)
                                            {
                                                frmSyncConflictInterface.conflict conflict;
                                                conflict.target = new object[] { match.PatientID, match.FirstName, match.LastName, match.DOB == DateTime.MinValue.ToShortDateString() ? "" : match.DOB, match.Gender, match, match.LastName + ", " + match.FirstName };
                                                conflict.source = new object[] { pat.PatientID, pat.FirstName, pat.LastName, pat.DOB == DateTime.MinValue.ToShortDateString() ? "" : pat.DOB, pat.Gender, pat, pat.LastName + ", " + pat.FirstName };
                                                conflict.columns = new string[] { "PatientID", "FirstName", "LastName", "DOB", "Gender", "Data", "Display" };
                                                conflictsForIDChange.Add(conflict);
                                            }
                                            else
                                            {
                                                // Otherwise the patient is new. Its properties are
                                                // copied into a fresh server entity and OfficeID is
                                                // set to the logged-in office.
                                                OfficeServer.Patients NewPat = new OfficeServer.Patients();

                                                pat.RevisionDate = AuditTrail.GetTimeStamp();
                                                Mibemex.DataAccess.Office.Patient.clsPatientData.CopyProperties(pat, NewPat, db);
                                                NewPat.OfficeID = Office.OfficeID;
                                                db.Patients.Add(NewPat);

                                                // The new patient's ID and display text join the
                                                // list, so the conflict form can offer it as a
                                                // choice later.
                                                patientIDsAdded.Add(new System.Tuple<string, string>(pat.PatientID, pat.LastName + ", " + pat.FirstName));

                                                AddToAuditLog(NewPat, "Patient");
                                            }
                                        }
                                    }
                                    // The form opens only if either conflict list has entries. The
                                    // three-argument constructor is used when there are ID-change
                                    // conflicts.
                                    if (conflicts.Count > 0 || conflictsForIDChange.Count > 0)
                                    {
                                        _workingImage.CloseWorkingImage();
                                        frmSyncConflictInterface frmInterface;
                                        if (conflictsForIDChange.Count > 0)
                                        {
                                            frmInterface = new frmSyncConflictInterface(patientIDsAdded, conflicts, conflictsForIDChange); ;
                                        }
                                        else
                                        {
                                            frmInterface = new frmSyncConflictInterface(patientIDsAdded, conflicts);
                                        }
                                        try
                                        {
                                            // Any result other than OK applies none of the form's
                                            // choices. The section still saves the plain inserts
                                            // and revision updates made above.
                                            if (frmInterface.ShowDialog(frmParent) == DialogResult.OK)
                                            {

                                                foreach (frmSyncConflictInterface.dataInfo patToAdd in frmInterface.dataToAddToServer)
                                                {
                                                    OfficeServer.Patients patAdd = new OfficeServer.Patients();
                                                    // data holds the file entity placed at index 5 of
                                                    // the conflict. It is cast back to the SQLite type
                                                    // and then converted to clsPatientData.
                                                    var pat = (clsPatientData)(OfficeServerSqlite.Patients)patToAdd.data;

                                                    bool patExists;
                                                    // When a new ID was chosen, existence is checked for
                                                    // that ID, the patient is renamed, and the old ID is
                                                    // mapped to the renamed record in fixedPatID.
                                                    // Dictionary.Add throws if the same old ID appears
                                                    // twice.
                                                    if (patToAdd.newID != null)
                                                    {
                                                        patExists = (db.Patients.Where(o => o.PatientID == patToAdd.newID && o.OfficeID == Office.OfficeID).FirstOrDefault()) != null;
                                                        string oldID = pat.PatientID;
                                                        pat.PatientID = patToAdd.newID;
                                                        fixedPatID.Add(oldID, pat);
                                                    }
                                                    else
                                                    {
                                                        // Without a new ID, existence is checked for the
                                                        // patient's own ID.
                                                        patExists = (db.Patients.Where(o => o.PatientID == pat.PatientID && o.OfficeID == Office.OfficeID).FirstOrDefault()) != null;
                                                    }
                                                    // The patient is inserted only when its target ID is
                                                    // absent. When the ID already exists, the patient is
                                                    // only listed, but a renamed patient's old ID still
                                                    // maps through fixedPatID.
                                                    if (!patExists)
                                                    {
                                                        pat.RevisionDate = AuditTrail.GetTimeStamp();
                                                        patAdd = (OfficeServer.Patients)Mibemex.DataAccess.Office.Patient.clsPatientData.CopyProperties(pat, patAdd, db);
                                                        patAdd.OfficeID = Office.OfficeID;
                                                        db.Patients.Add(patAdd);
                                                        AddToAuditLog(patAdd, "Patient");
                                                    }

                                                    // The patient is listed whether or not it was
                                                    // inserted, so later entries in this loop can refer
                                                    // to it.
                                                    patientIDsAdded.Add(new System.Tuple<string, string>(pat.PatientID, pat.LastName + ", " + pat.FirstName));
                                                }
                                                // dataToUpdateOnServer holds file patients whose
                                                // data should overwrite the server row with the same
                                                // ID. Each one is restamped, updated through the
                                                // Patient business class and audited.
                                                foreach (frmSyncConflictInterface.dataInfo patToUpdate in frmInterface.dataToUpdateOnServer)
                                                {
                                                    Mibemex.DataAccess.Office.Patient.Patient businessUpdatePat = new Mibemex.DataAccess.Office.Patient.Patient();
                                                    var pat = (clsPatientData)(OfficeServerSqlite.Patients)patToUpdate.data;
                                                    pat.RevisionDate = AuditTrail.GetTimeStamp();
                                                    businessUpdatePat.UpdatePatient(pat);

                                                    AddToAuditLog(pat, "Patient");
                                                }
                                                // oldToNewRangeForMatch pairs a file patient with a
                                                // server patient. Each file ID that is not yet
                                                // mapped is pointed at the server record, so visits
                                                // that refer to the file ID move to the existing
                                                // patient. The ContainsKey check keeps an ID already
                                                // renamed above from being added twice.
                                                if (frmInterface.oldToNewRangeForMatch.Count > 0)
                                                {
                                                    foreach (var v in frmInterface.oldToNewRangeForMatch)
                                                    {
                                                        var id = ((clsPatientData)(OfficeServerSqlite.Patients)v.Key).PatientID;
                                                        if (!fixedPatID.ContainsKey(id))
                                                        {
                                                            fixedPatID.Add(id, (clsPatientData)(OfficeServer.Patients)v.Value);
                                                        }
                                                    }
                                                }

                                            }
                                            // The indicator is shown again whether or not the user
                                            // pressed OK.
                                            _workingImage.ShowWorkingImage(false);
                                        }
                                        finally
                                        {
                                            // The form is disposed in finally, so it is released
                                            // even if applying a choice throws.
                                            if (frmInterface?.IsDisposed == false)
                                            {
                                                frmInterface.Dispose();
                                            }
                                        }
                                    }
                                    patientIDsAdded.Clear();
                                    conflicts.Clear();
                                    // The management log entry is written before SaveChanges
                                    // commits this section's patient inserts and updates.
                                    clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Patient");
                                    db.SaveChanges();
                                }
                                #endregion
                                #region Fee Schedule

                                // Lazy loading is turned off while fee schedules are handled and
                                // turned back on at the end of the section.
                                db.Configuration.LazyLoadingEnabled = false;
                                var localFeeSchedules = db.FeeSchedules.Where(o => o.OfficeID == Office.OfficeID).ToList();

                                var localFeeScheduleNames = new HashSet<string>(localFeeSchedules.Select(o => o.FeeScheduleName).ToList());
                                // A file schedule is skipped if its ID or its name is already on
                                // the server. A file schedule that shares a name with a server
                                // schedule under another ID is therefore not imported.
                                addedItems = new HashSet<string>(localFeeSchedules.Select(o => o.FeeScheduleID).ToList());

                                // Include loads each schedule's FeeScheduleData rows in the same
                                // query, and AsNoTracking returns detached objects. The query runs
                                // at Count, in the insert loop and again in the audit loop.
                                // Because the two sets do not change until the section ends, every
                                // run yields the same schedules.
                                var feeSchedules = (from o in sqlite.FeeSchedules.Include("FeeScheduleData")
                                                    where o.OfficeID == Office.OfficeID
                                                    && !addedItems.Contains(o.FeeScheduleID)
                                                    && !localFeeScheduleNames.Contains(o.FeeScheduleName)
                                                    select o).AsNoTracking();

                                if (feeSchedules.Count() > 0)
                                {
                                    // dt holds schedule header rows and dt2 holds their fee rows.
                                    // Their column names and types are the layout
                                    // BulkInsertFeeSchedules receives.
                                    DataTable dt = new DataTable();
                                    dt.Columns.Add("FeescheduleID", typeof(string));
                                    dt.Columns.Add("OfficeID", typeof(string));
                                    dt.Columns.Add("FeescheduleName", typeof(string));
                                    dt.Columns.Add("Revision", typeof(int));
                                    dt.Columns.Add("RevisionDate", typeof(DateTime));
                                    dt.Columns.Add("Archive", typeof(bool));

                                    DataTable dt2 = new DataTable();
                                    dt2.Columns.Add("FeescheduleID", typeof(string));
                                    dt2.Columns.Add("Code", typeof(string));
                                    dt2.Columns.Add("NonFacilityFee", typeof(decimal));
                                    dt2.Columns.Add("MalpracticeRVU", typeof(decimal));
                                    dt2.Columns.Add("NonFacilityPERVU", typeof(decimal));
                                    dt2.Columns.Add("WorkRVU", typeof(decimal));
                                    dt2.Columns.Add("NonFacilityTotalRVU", typeof(decimal));
                                    dt2.Columns.Add("Modifier", typeof(string));
                                    dt2.Columns.Add("FacilityFee", typeof(decimal));
                                    dt2.Columns.Add("FacilityPERVU", typeof(decimal));
                                    dt2.Columns.Add("FacilityTotalRVU", typeof(decimal));
                                    // i counts the schedules added since the last flush.
                                    int i = 0;

                                    // The bulk insert uses a plain SqlConnection instead of the EF
                                    // context. It runs inside a TransactionScope built from stored
                                    // TransactionOptions. If an exception leaves the scope before
                                    // Complete, the transaction is rolled back and the outer catch
                                    // reports it.
                                    using (SqlConnection cn = OfficeEntity.GetSQLConnection())
                                    {
                                        using (var tx = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
                                        {
                                            foreach (var v in feeSchedules)
                                            {
                                                DataRow dr = dt.NewRow();
                                                dr["FeescheduleID"] = v.FeeScheduleID;
                                                dr["OfficeID"] = v.OfficeID;
                                                dr["FeescheduleName"] = v.FeeScheduleName;
                                                dr["Revision"] = v.Revision;
                                                // Each header row gets a fresh timestamp in place of
                                                // the file's RevisionDate.
                                                dr["RevisionDate"] = AuditTrail.GetTimeStamp();
                                                dr["Archive"] = v.Archive;
                                                dt.Rows.Add(dr);
                                                foreach (var c in v.FeeScheduleData)
                                                {
                                                    DataRow dr2 = dt2.NewRow();
                                                    // Fee rows keep the FeescheduleID from the file,
                                                    // which is the ID the header row carries.
                                                    dr2["FeescheduleID"] = c.FeescheduleID;
                                                    dr2["Code"] = c.Code;
                                                    dr2["NonFacilityFee"] = c.NonFacilityFee;
                                                    dr2["MalpracticeRVU"] = c.MalpracticeRVU;
                                                    dr2["NonFacilityPERVU"] = c.NonFacilityPERVU;
                                                    dr2["WorkRVU"] = c.WorkRVU;
                                                    dr2["NonFacilityTotalRVU"] = c.NonFacilityTotalRVU;
                                                    dr2["Modifier"] = c.Modifier;
                                                    dr2["FacilityFee"] = c.FacilityFee;
                                                    dr2["FacilityPERVU"] = c.FacilityPERVU;
                                                    dr2["FacilityTotalRVU"] = c.FacilityTotalRVU;

                                                    dt2.Rows.Add(dr2);
                                                }
                                                ++i;
                                                // Every fifth schedule triggers a flush, preceded by
                                                // Application.DoEvents so the window keeps handling
                                                // messages. Example: 12 schedules flush after the
                                                // 5th and the 10th, and the last 2 are flushed after
                                                // the loop.
                                                if (i >= 5)
                                                {
                                                    Application.DoEvents();
                                                    BulkInsertFeeSchedules(cn, dt, dt2);
                                                    i = 0;
                                                }

                                            }
                                            // This flushes the remainder when the count is not a
                                            // multiple of five.
                                            if (i > 0)
                                            {
                                                Application.DoEvents();
                                                BulkInsertFeeSchedules(cn, dt, dt2);
                                            }
                                            // Complete marks the work for commit when the scope is
                                            // disposed at the end of the using block.
                                            tx.Complete();
                                        }
                                    }
                                }
                                // The file query runs again here so that each imported schedule is
                                // stamped and audited. The stamp only changes the detached object
                                // passed to AddToAuditLog.
                                foreach (var v in feeSchedules)
                                {
                                    var office = (clsFeeScheduleData)v;
                                    v.RevisionDate = AuditTrail.GetTimeStamp();
                                    AddToAuditLog(office, "Fee Schedule");
                                }

                                addedItems.Clear();
                                conflicts.Clear();

                                clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Fee Schedule");
                                // The schedules themselves were written by the bulk insert, so
                                // this SaveChanges commits only what the context tracks.
                                db.SaveChanges();
                                db.Configuration.LazyLoadingEnabled = true;
                                #endregion
                                #region Specialty

                                // Specialties are matched by SpecialtyNumber as well as by ID. A
                                // file specialty is added only when neither value is on the
                                // server.
                                var dataList2 = (from o in db.Specialties
                                                 where o.OfficeID == Office.OfficeID
                                                 select new { SpecialtyID = o.SpecialtyID, SpecialtyNumber = o.SpecialtyNumber }).ToList();
                                var localSpecNumbers = new HashSet<string>(dataList2.Select(o => o.SpecialtyNumber));
                                addedItems = new HashSet<string>(dataList2.Select(o => o.SpecialtyID));

                                var specialties = from o in sqlite.Specialties
                                                  where o.OfficeID == Office.OfficeID
                                                  select o;
                                // ToList reads all of the file's specialties first. Each inserted
                                // ID and number is added to the sets, so when two file rows share
                                // a number the first is added and the second is skipped.
                                foreach (var spec in specialties.ToList())
                                {
                                    if (!localSpecNumbers.Contains(spec.SpecialtyNumber) && !addedItems.Contains(spec.SpecialtyID))
                                    {
                                        OfficeServer.Specialties specAdd = new OfficeServer.Specialties();

                                        spec.RevisionDate = AuditTrail.GetTimeStamp();
                                        // The copy is followed by setting OfficeID, so the row
                                        // always belongs to the logged-in office whatever the file
                                        // says.
                                        clsSpecialtiesData.CopyProperties(spec, specAdd);
                                        specAdd.OfficeID = Office.OfficeID;
                                        db.Specialties.Add(specAdd);
                                        addedItems.Add(specAdd.SpecialtyID);
                                        localSpecNumbers.Add(spec.SpecialtyNumber);
                                        AddToAuditLog(specAdd, "Specialty");
                                    }
                                }
                                localSpecNumbers.Clear();
                                localSpecNumbers = null;
                                addedItems.Clear();
                                conflicts.Clear();

                                // Specialties have no conflict step. They are only added, and
                                // existing ones are never changed.
                                clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Specialty");
                                db.SaveChanges();
                                #endregion
                                #region Attending Provider
                                {
                                    // Attending providers follow the patient flow without the
                                    // demographic match. A new ID is always inserted, and an
                                    // existing ID with a different name becomes a conflict when
                                    // both names are non-empty.
                                    var dataList = from o in db.ProvidersAttending
                                                   where o.OfficeID == Office.OfficeID
                                                   select new { ID = o.ProviderID, Display = o.LastName + ", " + o.FirstName };
                                    patientIDsAdded.AddRange(dataList.ToList().AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));

                                    foreach (var prov in (from o in sqlite.ProvidersAttending
                                                          where o.OfficeID == Office.OfficeID
                                                          select o))
                                    {
                                        // Looks up the same ProviderID on the server, limited to
                                        // this office.
                                        OfficeServer.ProvidersAttending provider = db.ProvidersAttending.Where(o => o.OfficeID == Office.OfficeID && o.ProviderID == prov.ProviderID).FirstOrDefault();
                                        if (provider != null)
                                        {
                                            if (provider.FirstName != prov.FirstName || provider.LastName != prov.LastName)
                                            {
                                                frmSyncConflictInterface.conflict conflict;
                                                if ((provider.FirstName + provider.LastName) != "" && (prov.FirstName + prov.LastName) != "")
                                                {
                                                    // Specialty and fee schedule names are read through
                                                    // navigation properties and shown as empty when
                                                    // unset. The provider object sits at index 5 under
                                                    // Data.
                                                    conflict.target = new object[] { provider.ProviderID, provider.FirstName, provider.LastName, provider.Specialties != null ? provider.Specialties.Specialty : "", provider.FeeSchedules != null ? provider.FeeSchedules.FeeScheduleName : "", provider, provider.LastName + ", " + provider.FirstName };
                                                    conflict.source = new object[] { prov.ProviderID, prov.FirstName, prov.LastName, prov.Specialties != null ? prov.Specialties.Specialty : "", prov.FeeSchedules != null ? prov.FeeSchedules.FeeScheduleName : "", prov, prov.LastName + ", " + prov.FirstName };
                                                    conflict.columns = new string[] { "ProviderID", "FirstName", "LastName", "Specialty", "FeeSchedule", "Data", "Display" };
                                                    conflicts.Add(conflict);
                                                    continue;
                                                }
                                            }

                                            // As with patients, a true result from UseSource is
                                            // the only case in which the file overwrites the
                                            // server provider.
                                            if (((clsAttendingProviderData)provider) != ((iAttendingProvider)prov))
                                            {
                                                var provUpdate = UseSource(prov.Revision, prov.RevisionDate ?? DateTime.MinValue, provider.Revision, provider.RevisionDate);
                                                if (provUpdate != null)
                                                {
                                                    if (provUpdate == true)
                                                    {
                                                        AttendingProvider BusinessUpdateProv = new AttendingProvider();
                                                        prov.RevisionDate = AuditTrail.GetTimeStamp();
                                                        BusinessUpdateProv.UpdateAttendingProvider(prov);
                                                        AddToAuditLog(prov, "Attending Provider");
                                                    }
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // A provider that is not on the server is copied into
                                            // a new server entity, assigned to this office and
                                            // listed for the conflict form.
                                            OfficeServer.ProvidersAttending nprov = new OfficeServer.ProvidersAttending();

                                            prov.RevisionDate = AuditTrail.GetTimeStamp();
                                            clsAttendingProviderData.CopyProperties(prov, nprov, db);
                                            nprov.OfficeID = Office.OfficeID;
                                            db.ProvidersAttending.Add(nprov);

                                            patientIDsAdded.Add(new System.Tuple<string, string>(nprov.ProviderID, nprov.LastName + ", " + nprov.FirstName));

                                            AddToAuditLog(nprov, "Attending Provider");
                                        }
                                    }
                                    if (conflicts.Count > 0)
                                    {
                                        _workingImage.CloseWorkingImage();
                                        // Providers have no ID-change conflicts, so the two-list
                                        // constructor is used, and the form is disposed by the
                                        // using block.
                                        using (frmSyncConflictInterface frmInterface = new frmSyncConflictInterface(patientIDsAdded, conflicts))
                                        {
                                            if (frmInterface.ShowDialog(frmParent) == DialogResult.OK)
                                            {
                                                foreach (frmSyncConflictInterface.dataInfo provToAdd in frmInterface.dataToAddToServer)
                                                {
                                                    OfficeServer.ProvidersAttending provAdd = new OfficeServer.ProvidersAttending();
                                                    var prov = (clsAttendingProviderData)(OfficeServerSqlite.ProvidersAttending)provToAdd.data;

                                                    // Unlike patients, the new ID is taken from the form
                                                    // unconditionally and existence is checked for it.
                                                    // The old ID always goes into fixedAttendingID, so
                                                    // Dictionary.Add throws on a repeated old ID.
                                                    bool provExists = (db.ProvidersAttending.Where(o => o.OfficeID == Office.OfficeID && o.ProviderID == provToAdd.newID).FirstOrDefault()) != null;

                                                    string oldID = prov.ProviderID;
                                                    prov.ProviderID = provToAdd.newID;
                                                    fixedAttendingID.Add(oldID, prov);
                                                    // The row is inserted only when the chosen ID is
                                                    // free. Otherwise the mapping alone sends visits to
                                                    // the existing provider.
                                                    if (!provExists)
                                                    {
                                                        prov.RevisionDate = AuditTrail.GetTimeStamp();
                                                        provAdd = (OfficeServer.ProvidersAttending)Mibemex.DataAccess.Office.Attending_Provider.clsAttendingProviderData.CopyProperties(prov, provAdd, db);
                                                        provAdd.OfficeID = Office.OfficeID;
                                                        db.ProvidersAttending.Add(provAdd);
                                                        AddToAuditLog(provAdd, "Attending Provider");
                                                    }

                                                    patientIDsAdded.Add(new System.Tuple<string, string>(prov.ProviderID, prov.LastName + ", " + prov.FirstName));
                                                }
                                                // Providers chosen for update overwrite the server
                                                // row with the file's data, with a fresh stamp and
                                                // an audit entry.
                                                foreach (frmSyncConflictInterface.dataInfo provToUpdate in frmInterface.dataToUpdateOnServer)
                                                {
                                                    AttendingProvider businessUpdateProv = new AttendingProvider();
                                                    var prov = (clsAttendingProviderData)(OfficeServerSqlite.ProvidersAttending)provToUpdate.data;
                                                    prov.RevisionDate = AuditTrail.GetTimeStamp();
                                                    businessUpdateProv.UpdateAttendingProvider(prov);

                                                    AddToAuditLog(prov, "Attending Provider");
                                                }
                                            }
                                            _workingImage.ShowWorkingImage(false);
                                        }
                                    }
                                    patientIDsAdded.Clear();
                                    conflicts.Clear();
                                    clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Attending Provider");
                                    // Saving here makes this section's providers visible to the
                                    // queries that follow.
                                    db.SaveChanges();
                                }
                                #endregion
                                #region Providers Requesting
                                {
                                    // Requesting providers mirror the attending provider flow.
                                    // Their conflict rows show a specialty but no fee schedule.
                                    var dataList = from o in db.ProvidersRequesting
                                                   where o.OfficeID == Office.OfficeID
                                                   select new { ID = o.ProviderID, Display = o.LastName + ", " + o.FirstName };
                                    patientIDsAdded.AddRange(dataList.ToList().AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));

                                    foreach (var prov in (from o in sqlite.ProvidersRequesting
                                                          where o.OfficeID == Office.OfficeID
                                                          select o))
                                    {
                                        OfficeServer.ProvidersRequesting provider = db.ProvidersRequesting.Where(o => o.OfficeID == Office.OfficeID && o.ProviderID == prov.ProviderID).FirstOrDefault();
                                        if (provider != null)
                                        {
                                            if (provider.FirstName != prov.FirstName || provider.LastName != prov.LastName)
                                            {
                                                frmSyncConflictInterface.conflict conflict;
                                                if ((provider.FirstName + provider.LastName) != "" && (prov.FirstName + prov.LastName) != "")
                                                {
                                                    // There are six values here against six columns. The
                                                    // provider object is at index 4 under Data.
                                                    conflict.target = new object[] { provider.ProviderID, provider.FirstName, provider.LastName, provider.Specialties != null ? provider.Specialties.Specialty : "", provider, provider.LastName + ", " + provider.FirstName };
                                                    conflict.source = new object[] { prov.ProviderID, prov.FirstName, prov.LastName, prov.Specialties != null ? prov.Specialties.Specialty : "", prov, prov.LastName + ", " + prov.FirstName };
                                                    conflict.columns = new string[] { "ProviderID", "FirstName", "LastName", "Specialty", "Data", "Display" };
                                                    conflicts.Add(conflict);
                                                    continue;
                                                }
                                            }

                                            if (((clsProvidersRequestingData)provider) != ((iProvidersRequesting)prov))
                                            {
                                                var provUpdate = UseSource(prov.Revision, prov.RevisionDate ?? DateTime.MinValue, provider.Revision, provider.RevisionDate);
                                                if (provUpdate != null)
                                                {
                                                    if (provUpdate == true)
                                                    {
                                                        ProvidersRequesting BusinessUpdateProv = new ProvidersRequesting();
                                                        prov.RevisionDate = AuditTrail.GetTimeStamp();
                                                        BusinessUpdateProv.UpdateProvidersRequesting(prov);
                                                        AddToAuditLog(prov, "Requesting Provider");
                                                    }
                                                }
                                            }

                                        }
                                        else
                                        {
                                            OfficeServer.ProvidersRequesting nprov = new OfficeServer.ProvidersRequesting();

                                            prov.RevisionDate = AuditTrail.GetTimeStamp();
                                            clsProvidersRequestingData.CopyProperties(prov, nprov, db);
                                            nprov.OfficeID = Office.OfficeID;
                                            db.ProvidersRequesting.Add(nprov);

                                            patientIDsAdded.Add(new System.Tuple<string, string>(nprov.ProviderID, nprov.LastName + ", " + nprov.FirstName));

                                            AddToAuditLog(nprov, "Requesting Provider");
                                        }
                                    }
                                    if (conflicts.Count > 0)
                                    {
                                        _workingImage.CloseWorkingImage();
                                        using (frmSyncConflictInterface frmInterface = new frmSyncConflictInterface(patientIDsAdded, conflicts))
                                        {
                                            if (frmInterface.ShowDialog(frmParent) == DialogResult.OK)
                                            {
                                                foreach (frmSyncConflictInterface.dataInfo provToAdd in frmInterface.dataToAddToServer)
                                                {
                                                    OfficeServer.ProvidersRequesting provAdd = new OfficeServer.ProvidersRequesting();
                                                    var prov = (clsProvidersRequestingData)(OfficeServerSqlite.ProvidersRequesting)provToAdd.data;

                                                    // The new ID from the form is checked against the
                                                    // server, and the old ID is recorded in
                                                    // fixedReqProvID before any insert.
                                                    bool provExists = (db.ProvidersRequesting.Where(o => o.OfficeID == Office.OfficeID && o.ProviderID == provToAdd.newID).FirstOrDefault()) != null;

                                                    string oldID = prov.ProviderID;
                                                    prov.ProviderID = provToAdd.newID;
                                                    fixedReqProvID.Add(oldID, prov);
                                                    if (!provExists)
                                                    {
                                                        prov.RevisionDate = AuditTrail.GetTimeStamp();
                                                        provAdd = (OfficeServer.ProvidersRequesting)Mibemex.DataAccess.Office.ProvidersRequesting.clsProvidersRequestingData.CopyProperties(prov, provAdd, db);
                                                        provAdd.OfficeID = Office.OfficeID;
                                                        db.ProvidersRequesting.Add(provAdd);
                                                        AddToAuditLog(provAdd, "Requesting Provider");
                                                    }

                                                    patientIDsAdded.Add(new System.Tuple<string, string>(prov.ProviderID, prov.LastName + ", " + prov.FirstName));
                                                }
                                                foreach (frmSyncConflictInterface.dataInfo provToUpdate in frmInterface.dataToUpdateOnServer)
                                                {
                                                    ProvidersRequesting businessUpdateProv = new ProvidersRequesting();
                                                    var prov = (clsProvidersRequestingData)(OfficeServerSqlite.ProvidersRequesting)provToUpdate.data;
                                                    prov.RevisionDate = AuditTrail.GetTimeStamp();
                                                    businessUpdateProv.UpdateProvidersRequesting(prov);

                                                    AddToAuditLog(prov, "Requesting Provider");
                                                }
                                            }
                                            _workingImage.ShowWorkingImage(false);
                                        }
                                    }
                                    patientIDsAdded.Clear();
                                    conflicts.Clear();
                                    clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Requesting Provider");
                                    db.SaveChanges();
                                }
                                #endregion
                                #region Resident
                                {
                                    // Residents use the same pattern. The conflict row carries
                                    // only the ID and names.
                                    var dataList = from o in db.Residents
                                                   where o.OfficeID == Office.OfficeID
                                                   select new { ID = o.ResidentID, Display = o.LastName + ", " + o.FirstName };
                                    patientIDsAdded.AddRange(dataList.ToList().AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));

                                    foreach (var res in (from o in sqlite.Residents
                                                         where o.OfficeID == Office.OfficeID
                                                         select o))
                                    {
                                        OfficeServer.Residents resident = db.Residents.Where(o => o.OfficeID == Office.OfficeID && o.ResidentID == res.ResidentID).FirstOrDefault();
                                        if (resident != null)
                                        {
                                            if (resident.FirstName != res.FirstName || resident.LastName != res.LastName)
                                            {
                                                frmSyncConflictInterface.conflict conflict;
                                                if ((resident.FirstName + resident.LastName) != "" && (res.FirstName + res.LastName) != "")
                                                {
                                                    conflict.target = new object[] { resident.ResidentID, resident.FirstName, resident.LastName, resident, resident.LastName + ", " + resident.FirstName };
                                                    conflict.source = new object[] { res.ResidentID, res.FirstName, res.LastName, res, res.LastName + ", " + res.FirstName };
                                                    conflict.columns = new string[] { "ResidentID", "FirstName", "LastName", "Data", "Display" };
                                                    conflicts.Add(conflict);
                                                    continue;
                                                }
                                            }

                                            // A resident that differs without a name conflict is
                                            // overwritten only when UseSource returns true.
                                            if (((clsResidentsData)resident) != ((iResidents)res))
                                            {
                                                var resUpdate = UseSource(res.Revision, res.RevisionDate ?? DateTime.MinValue, resident.Revision, resident.RevisionDate);
                                                if (resUpdate != null)
                                                {
                                                    if (resUpdate == true)
                                                    {
                                                        Residents BusinessUpdateRes = new Residents();
                                                        res.RevisionDate = AuditTrail.GetTimeStamp();
                                                        BusinessUpdateRes.UpdateResidents((clsResidentsData)res);
                                                        AddToAuditLog(res, "Resident");
                                                    }
                                                }
                                            }

                                        }
                                        else
                                        {
                                            OfficeServer.Residents nres = new OfficeServer.Residents();

                                            res.RevisionDate = AuditTrail.GetTimeStamp();
                                            clsResidentsData.CopyProperties((clsResidentsData)res, nres, db);
                                            nres.OfficeID = Office.OfficeID;
                                            db.Residents.Add(nres);

                                            patientIDsAdded.Add(new System.Tuple<string, string>(nres.ResidentID, nres.LastName + ", " + nres.FirstName));

                                            AddToAuditLog(nres, "Resident");
                                        }
                                    }
                                    if (conflicts.Count > 0)
                                    {
                                        _workingImage.CloseWorkingImage();
                                        using (frmSyncConflictInterface frmInterface = new frmSyncConflictInterface(patientIDsAdded, conflicts))
                                        {
                                            if (frmInterface.ShowDialog(frmParent) == DialogResult.OK)
                                            {
                                                foreach (frmSyncConflictInterface.dataInfo resToAdd in frmInterface.dataToAddToServer)
                                                {
                                                    OfficeServer.Residents resAdd = new OfficeServer.Residents();
                                                    var res = (clsResidentsData)(OfficeServerSqlite.Residents)resToAdd.data;

                                                    // The chosen ID is checked, the resident is renamed,
                                                    // and the old ID is mapped in fixedResidentID. The
                                                    // resident is inserted only when the new ID is free.
                                                    bool resExists = (db.Residents.Where(o => o.OfficeID == Office.OfficeID && o.ResidentID == resToAdd.newID).FirstOrDefault()) != null;

                                                    string oldID = res.ResidentID;
                                                    res.ResidentID = resToAdd.newID;
                                                    fixedResidentID.Add(oldID, res);
                                                    if (!resExists)
                                                    {
                                                        res.RevisionDate = AuditTrail.GetTimeStamp();
                                                        resAdd = (OfficeServer.Residents)Mibemex.DataAccess.Office.Residents.clsResidentsData.CopyProperties(res, resAdd, db);
                                                        resAdd.OfficeID = Office.OfficeID;
                                                        db.Residents.Add(resAdd);
                                                        AddToAuditLog(resAdd, "Resident");
                                                    }

                                                    patientIDsAdded.Add(new System.Tuple<string, string>(res.ResidentID, res.LastName + ", " + res.FirstName));
                                                }
                                                foreach (frmSyncConflictInterface.dataInfo resToUpdate in frmInterface.dataToUpdateOnServer)
                                                {
                                                    Residents businessUpdateRes = new Residents();
                                                    var res = (clsResidentsData)(OfficeServerSqlite.Residents)resToUpdate.data;
                                                    res.RevisionDate = AuditTrail.GetTimeStamp();
                                                    businessUpdateRes.UpdateResidents(res);

                                                    AddToAuditLog(res, "Resident");
                                                }
                                            }
                                            _workingImage.ShowWorkingImage(false);
                                        }
                                    }
                                    patientIDsAdded.Clear();
                                    conflicts.Clear();
                                    clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Resident");
                                    db.SaveChanges();
                                }
                                #endregion
                                #region Modifier
                                {
                                    // A modifier's display text is its code and its description
                                    // joined by a dash.
                                    var dataList = from o in db.Modifiers
                                                   where o.OfficeID == Office.OfficeID
                                                   select new { ID = o.ModifierID, Display = o.Modifier + " - " + o.Description };
                                    patientIDsAdded.AddRange(dataList.ToList().AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));

                                    foreach (var mod in (from o in sqlite.Modifiers
                                                         where o.OfficeID == Office.OfficeID
                                                         select o))
                                    {
                                        OfficeServer.Modifiers modifier = db.Modifiers.Where(o => o.OfficeID == Office.OfficeID && o.ModifierID == mod.ModifierID).FirstOrDefault();
                                        if (modifier != null)
                                        {
                                            // Any difference in code or description is a conflict,
                                            // with no exception for empty values. The revision
                                            // check below therefore runs only for modifiers whose
                                            // code and description already match.
                                            if (modifier.Modifier != mod.Modifier || modifier.Description != mod.Description)
                                            {
                                                frmSyncConflictInterface.conflict conflict;
                                                conflict.target = new object[] { modifier.ModifierID, modifier.Modifier, modifier.Description, modifier, modifier.Modifier + " - " + modifier.Description };
                                                conflict.source = new object[] { mod.ModifierID, mod.Modifier, mod.Description, mod, mod.Modifier + " - " + mod.Description };
                                                conflict.columns = new string[] { "ModifierID", "Modifier", "Description", "Data", "Display" };
                                                conflicts.Add(conflict);
                                                continue;
                                            }

                                            if (((clsModifiersData)modifier) != ((iModifiers)mod))
                                            {
                                                var modUpdate = UseSource(mod.Revision, mod.RevisionDate ?? DateTime.MinValue, modifier.Revision, modifier.RevisionDate);
                                                if (modUpdate != null)
                                                {
                                                    if (modUpdate == true)
                                                    {
                                                        Modifiers BusinessUpdateMod = new Modifiers();
                                                        mod.RevisionDate = AuditTrail.GetTimeStamp();
                                                        BusinessUpdateMod.UpdateModifier((clsModifiersData)mod);
                                                        AddToAuditLog(mod, "Modifier");
                                                    }
                                                }
                                            }

                                        }
                                        else
                                        {
                                            OfficeServer.Modifiers nmod = new OfficeServer.Modifiers();

                                            mod.RevisionDate = AuditTrail.GetTimeStamp();
                                            // Modifiers are copied without the context argument
                                            // that the other entity types pass.
                                            clsModifiersData.CopyProperties((clsModifiersData)mod, nmod);
                                            nmod.OfficeID = Office.OfficeID;
                                            db.Modifiers.Add(nmod);

                                            patientIDsAdded.Add(new System.Tuple<string, string>(nmod.ModifierID, nmod.Modifier + " - " + nmod.Description));

                                            AddToAuditLog(nmod, "Modifier");
                                        }
                                    }
                                    if (conflicts.Count > 0)
                                    {
                                        _workingImage.CloseWorkingImage();
                                        using (frmSyncConflictInterface frmInterface = new frmSyncConflictInterface(patientIDsAdded, conflicts))
                                        {
                                            if (frmInterface.ShowDialog(frmParent) == DialogResult.OK)
                                            {
                                                foreach (frmSyncConflictInterface.dataInfo modToAdd in frmInterface.dataToAddToServer)
                                                {
                                                    OfficeServer.Modifiers modAdd = new OfficeServer.Modifiers();
                                                    var mod = (clsModifiersData)(OfficeServerSqlite.Modifiers)modToAdd.data;

                                                    // The chosen ID is checked, and the old ID is
                                                    // recorded in fixedModifierID before the modifier is
                                                    // renamed and, when the ID is free, inserted.
                                                    bool modExists = (db.Modifiers.Where(o => o.OfficeID == Office.OfficeID && o.ModifierID == modToAdd.newID).FirstOrDefault()) != null;

                                                    string oldID = mod.ModifierID;
                                                    mod.ModifierID = modToAdd.newID;
                                                    fixedModifierID.Add(oldID, mod);
                                                    if (!modExists)
                                                    {
                                                        mod.RevisionDate = AuditTrail.GetTimeStamp();
                                                        modAdd = (OfficeServer.Modifiers)Mibemex.DataAccess.Office.Modifiers.clsModifiersData.CopyProperties(mod, modAdd);
                                                        modAdd.OfficeID = Office.OfficeID;
                                                        db.Modifiers.Add(modAdd);
                                                        AddToAuditLog(modAdd, "Modifier");
                                                    }

                                                    patientIDsAdded.Add(new System.Tuple<string, string>(mod.ModifierID, mod.Modifier + " - " + mod.Description));
                                                }
                                                foreach (frmSyncConflictInterface.dataInfo modToUpdate in frmInterface.dataToUpdateOnServer)
                                                {
                                                    Modifiers businessUpdateMod = new Modifiers();
                                                    var mod = (clsModifiersData)(OfficeServerSqlite.Modifiers)modToUpdate.data;
                                                    mod.RevisionDate = AuditTrail.GetTimeStamp();
                                                    businessUpdateMod.UpdateModifier(mod);

                                                    AddToAuditLog(mod, "Modifier");
                                                }
                                            }
                                            _workingImage.ShowWorkingImage(false);
                                        }
                                    }
                                    patientIDsAdded.Clear();
                                    conflicts.Clear();
                                    clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Modifier");
                                    db.SaveChanges();
                                }
                                #endregion
                                #region NoteMacros

                                // Note macros are only ever added. A file macro whose ID is
                                // already on the server is ignored entirely.
                                addedItems = new HashSet<string>(db.NoteMacros.Where(o => o.OfficeID == Office.OfficeID).Select(o => o.NoteMacroID).ToList());

                                foreach (var macro in sqlite.NoteMacros.Where(o => o.OfficeID == Office.OfficeID))
                                {
                                    if (!addedItems.Contains(macro.NoteMacroID))
                                    {
                                        var newMacro = new OfficeServer.NoteMacros();

                                        macro.RevisionDate = AuditTrail.GetTimeStamp();
                                        clsNoteMacrosData.CopyProperties((clsNoteMacrosData)macro, newMacro);
                                        newMacro.OfficeID = Office.OfficeID;
                                        db.NoteMacros.Add(newMacro);

                                        // Adding the new ID keeps a macro ID repeated in the file
                                        // from being inserted twice.
                                        addedItems.Add(newMacro.NoteMacroID);

                                        AddToAuditLog(newMacro, "Note Macro");
                                    }
                                }

                                addedItems.Clear();
                                conflicts.Clear();
                                clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Note Macro");
                                db.SaveChanges();

                                #endregion
                                #region Payor
                                {
                                    // The payor display text is PayorName alone.
                                    var dataList = from o in db.Payors
                                                   where o.OfficeID == Office.OfficeID
                                                   select new { ID = o.PayorID, Display = o.PayorName };
                                    patientIDsAdded.AddRange(dataList.ToList().AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));

                                    foreach (var payor in (from o in sqlite.Payors
                                                           where o.OfficeID == Office.OfficeID
                                                           select o))
                                    {
                                        OfficeServer.Payors payors = db.Payors.Where(o => o.OfficeID == Office.OfficeID && o.PayorID == payor.PayorID).FirstOrDefault();
                                        if (payors != null)
                                        {
                                            // A conflict arises only when both names are non-empty
                                            // and differ. An empty name on either side falls
                                            // through to the revision check.
                                            if (payors.PayorName != payor.PayorName && payors.PayorName != "" && payor.PayorName != "")
                                            {
                                                frmSyncConflictInterface.conflict conflict;
                                                // The fee schedule name comes from the navigation
                                                // property and is empty when the payor has none. The
                                                // payor object sits at index 3 under Data.
                                                conflict.target = new object[] { payors.PayorID, payors.PayorName, payors.FeeSchedules != null ? payors.FeeSchedules.FeeScheduleName : "", payors, payors.PayorName };
                                                conflict.source = new object[] { payor.PayorID, payor.PayorName, payor.FeeSchedules != null ? payor.FeeSchedules.FeeScheduleName : "", payor, payor.PayorName };
                                                conflict.columns = new string[] { "PayorID", "PayorName", "FeeSchedule", "Data", "Display" };
                                                conflicts.Add(conflict);
                                                continue;
                                            }

                                            if (((clsPayorsData)payors) != ((iPayors)payor))
                                            {
                                                var payUpdate = UseSource(payor.Revision, payor.RevisionDate ?? DateTime.MinValue, payors.Revision, payors.RevisionDate);
                                                if (payUpdate != null)
                                                {
                                                    if (payUpdate == true)
                                                    {
                                                        Payors BusinessUpdatePayor = new Payors();
                                                        payor.RevisionDate = AuditTrail.GetTimeStamp();
                                                        BusinessUpdatePayor.UpdatePayors((clsPayorsData)payor);
                                                        AddToAuditLog(payor, "Payor");
                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            OfficeServer.Payors npay = new OfficeServer.Payors();
                                            payor.RevisionDate = AuditTrail.GetTimeStamp();
                                            clsPayorsData.CopyProperties((clsPayorsData)payor, npay, db);
                                            npay.OfficeID = Office.OfficeID;
                                            db.Payors.Add(npay);

                                            patientIDsAdded.Add(new System.Tuple<string, string>(npay.PayorID, npay.PayorName));

                                            AddToAuditLog(npay, "Payor");
                                        }
                                    }
                                    if (conflicts.Count > 0)
                                    {
                                        _workingImage.CloseWorkingImage();
                                        using (frmSyncConflictInterface frmInterface = new frmSyncConflictInterface(patientIDsAdded, conflicts))
                                        {
                                            if (frmInterface.ShowDialog(frmParent) == DialogResult.OK)
                                            {
                                                foreach (frmSyncConflictInterface.dataInfo payorToAdd in frmInterface.dataToAddToServer)
                                                {
                                                    OfficeServer.Payors payorAdd = new OfficeServer.Payors();
                                                    var payor = (clsPayorsData)(OfficeServerSqlite.Payors)payorToAdd.data;

                                                    // The chosen ID is checked, the payor is renamed,
                                                    // and the old ID is mapped in fixedPayorIDID, which
                                                    // the visit step reads.
                                                    bool payorExists = (db.Payors.Where(o => o.OfficeID == Office.OfficeID && o.PayorID == payorToAdd.newID).FirstOrDefault()) != null;

                                                    string oldID = payor.PayorID;
                                                    payor.PayorID = payorToAdd.newID;
                                                    fixedPayorIDID.Add(oldID, payor);
                                                    if (!payorExists)
                                                    {
                                                        payor.RevisionDate = AuditTrail.GetTimeStamp();
                                                        payorAdd = (OfficeServer.Payors)Mibemex.DataAccess.Office.Payors.clsPayorsData.CopyProperties(payor, payorAdd, db);
                                                        payorAdd.OfficeID = Office.OfficeID;
                                                        db.Payors.Add(payorAdd);
                                                        AddToAuditLog(payorAdd, "Payor");
                                                    }

                                                    patientIDsAdded.Add(new System.Tuple<string, string>(payor.PayorID, payor.PayorName));
                                                }
                                                foreach (frmSyncConflictInterface.dataInfo payorToUpdate in frmInterface.dataToUpdateOnServer)
                                                {
                                                    Payors businessUpdatePayor = new Payors();
                                                    var payor = (clsPayorsData)(OfficeServerSqlite.Payors)payorToUpdate.data;
                                                    payor.RevisionDate = AuditTrail.GetTimeStamp();
                                                    businessUpdatePayor.UpdatePayors(payor);

                                                    AddToAuditLog(payor, "Payor");
                                                }
                                            }
                                            _workingImage.ShowWorkingImage(false);
                                        }
                                    }

                                    patientIDsAdded.Clear();
                                    conflicts.Clear();
                                    clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Payor");
                                    db.SaveChanges();
                                }
                                #endregion
                                #region Risk Elements
                                {
                                    // Only non-archived server IDs go into the skip set. A file
                                    // element whose ID matches an active server row is skipped.
                                    // One that matches an archived server row overwrites it
                                    // through UpdateRiskElements without a revision check. One
                                    // that is not on the server is inserted.
                                    var localList = db.RiskElements.Where(o => o.OfficeID == Office.OfficeID && o.Archive == false).Select(o => o.RiskElementID).ToList();
                                    addedItems = new HashSet<string>(localList);

                                    foreach (var re in sqlite.RiskElements.Where(o => o.OfficeID == Office.OfficeID))
                                    {
                                        if (!addedItems.Contains(re.RiskElementID))
                                        {
                                            if (db.RiskElements.Where(o => o.OfficeID == Office.OfficeID && o.RiskElementID == re.RiskElementID).FirstOrDefault() != null)
                                            {
                                                RiskElements businessUpdateRiskElements = new RiskElements();
                                                re.RevisionDate = AuditTrail.GetTimeStamp();
                                                businessUpdateRiskElements.UpdateRiskElements((clsRiskElementsData)re);

                                                AddToAuditLog(re, "Risk Element");
                                                // Recording the ID keeps a risk element ID repeated
                                                // in the file from being handled again.
                                                addedItems.Add(re.RiskElementID);
                                            }
                                            else
                                            {
                                                OfficeServer.RiskElements newRiskElement = new OfficeServer.RiskElements();

                                                re.RevisionDate = AuditTrail.GetTimeStamp();
                                                clsRiskElementsData.CopyProperties((clsRiskElementsData)re, newRiskElement, db);
                                                newRiskElement.OfficeID = Office.OfficeID;
                                                db.RiskElements.Add(newRiskElement);

                                                addedItems.Add(newRiskElement.RiskElementID);

                                                AddToAuditLog(newRiskElement, "Risk Element");
                                            }
                                        }
                                    }
                                    addedItems.Clear();
                                    conflicts.Clear();
                                    clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Risk Element");
                                    db.SaveChanges();
                                }

                                #endregion
                                #region Images
                                // Images are matched by ImageID across the whole table, not by
                                // office. They are copied with only their ID and bytes, and no
                                // audit or management log entry is written for them.
                                addedItems = new HashSet<string>(db.Images.Select(o => o.ImageID).ToList());

                                foreach (var image in sqlite.Images.Select(o => o).ToList())
                                {
                                    if (!addedItems.Contains(image.ImageID))
                                    {
                                        db.Images.Add(new OfficeServer.Images() { ImageID = image.ImageID, PhysicalImage = image.PhysicalImage });
                                        addedItems.Add(image.ImageID);
                                    }
                                }
                                db.SaveChanges();
                                #endregion
                                #region Documents
                                // localDocList is taken before any file document is inserted, so
                                // it lists only documents that were on the server beforehand. The
                                // visit audit prep step uses it to decide whether a document may
                                // be shared.
                                var localDocList = db.Documents.Where(o => o.OfficeID == Office.OfficeID).Select(o => o.DocumentID).ToList();
                                {
                                    addedItems = new HashSet<string>(localDocList);

                                    foreach (var doc in sqlite.Documents.Where(o => o.OfficeID == Office.OfficeID))
                                    {
                                        // Existing documents are left as they are. Only document
                                        // IDs that are missing on the server are inserted.
                                        if (db.Documents.Where(o => o.OfficeID == Office.OfficeID && o.DocumentID == doc.DocumentID).FirstOrDefault() == null)
                                        {
                                            var newDocument = new OfficeServer.Documents();

                                            doc.RevisionDate = AuditTrail.GetTimeStamp();
                                            newDocument = (OfficeServer.Documents)Mibemex.DataAccess.Office.Document.clsDocumentsData.CopyProperties((Mibemex.DataAccess.Office.Document.clsDocumentsData)doc, newDocument, db);
                                            newDocument.OfficeID = Office.OfficeID;
                                            db.Documents.Add(newDocument);

                                            addedItems.Add(newDocument.DocumentID);

                                            AddToAuditLog(newDocument, "Document");
                                        }
                                    }
                                    addedItems.Clear();
                                    conflicts.Clear();
                                    clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Document");
                                    db.SaveChanges();
                                }
                                #endregion
                                #region Users
                                {
                                    // Users are not filtered by office. Every file user is
                                    // compared by UserID against all server users.
                                    users = new Dictionary<string, clsUsersData>();

                                    var dataList = from o in db.Users
                                                   select new { ID = o.UserID, Display = o.LastName + ", " + o.FirstName };
                                    patientIDsAdded.AddRange(dataList.ToList().AsEnumerable().Select(o => Tuple.Create(o.ID, o.Display)));

                                    foreach (var user in sqlite.Users.Select(o => o))
                                    {
                                        OfficeServer.Users currentUser = db.Users.Where(o => o.UserID == user.UserID).FirstOrDefault();
                                        if (currentUser != null)
                                        {
                                            if (currentUser.FirstName != user.FirstName || currentUser.LastName != user.LastName)
                                            {
                                                frmSyncConflictInterface.conflict conflict;
                                                if ((currentUser.FirstName + currentUser.LastName) != "" && (user.FirstName + user.LastName) != "")
                                                {
                                                    conflict.target = new object[] { currentUser.UserID, currentUser.FirstName, currentUser.LastName, currentUser, currentUser.LastName + ", " + currentUser.FirstName };
                                                    conflict.source = new object[] { user.UserID, user.FirstName, user.LastName, user, user.LastName + ", " + user.FirstName };
                                                    conflict.columns = new string[] { "UserID", "FirstName", "LastName", "Data", "Display" };
                                                    conflicts.Add(conflict);
                                                    continue;
                                                }
                                            }

                                            if (currentUser.UserOffices.Count == 0) //It is not possible for users to exist that do not have offices in the current database version
                                            {
                                                currentUser.RevisionDate = AuditTrail.GetTimeStamp();
                                                // When the server user has no office links, links
                                                // built by GetUserOffices for this office are copied
                                                // onto it, stamped with a fresh RevisionDate.
                                                clsUserOfficesData.CopyProperties(GetUserOffices(currentUser.UserID, Office), currentUser.UserOffices, db);
                                            }
                                            // Each matched user without a name conflict is
                                            // registered in users under its ID, so visits can find
                                            // it.
                                            users.Add(currentUser.UserID, (clsUsersData)currentUser);
                                        }
                                        else
                                        {
                                            // New users get the server's Read Only security level
                                            // when a level of that name exists. Otherwise the
                                            // level from the file is kept.
                                            string readOnlySecurityLevelID = db.UserSecurityLevels.Where(o => o.UserSecurityLevelName == "Read Only").Select(o => o.UserSecurityLevelID).FirstOrDefault();
                                            if (readOnlySecurityLevelID != null && readOnlySecurityLevelID != "")
                                            {
                                                user.UserSecurityLevelID = readOnlySecurityLevelID;
                                            }
                                            var newUser = new OfficeServer.Users();

                                            user.RevisionDate = AuditTrail.GetTimeStamp();
                                            clsUsersData.CopyProperties((clsUsersData)user, newUser, db);

                                            // The new user is linked to the logged-in office
                                            // before it is added to the context.
                                            clsUserOfficesData.CopyProperties(GetUserOffices(newUser.UserID, Office), newUser.UserOffices, db);
                                            db.Users.Add(newUser);

                                            patientIDsAdded.Add(new System.Tuple<string, string>(newUser.UserID, newUser.LastName + ", " + newUser.FirstName));

                                            users.Add(newUser.UserID, (clsUsersData)newUser);
                                            AddToAuditLog(newUser, "User");
                                        }
                                    }

                                    if (conflicts.Count > 0)
                                    {
                                        _workingImage.CloseWorkingImage();
                                        // The user form takes three extra flags whose effects are
                                        // defined in frmSyncConflictInterface. Its dataToExclude
                                        // list is read below.
                                        using (frmSyncConflictInterface frmInterface = new frmSyncConflictInterface(patientIDsAdded, conflicts, false, true, false))
                                        {
                                            if (frmInterface.ShowDialog(frmParent) == DialogResult.OK)
                                            {
                                                foreach (frmSyncConflictInterface.dataInfo userToAdd in frmInterface.dataToAddToServer)
                                                {
                                                    OfficeServer.Users userAdd = new OfficeServer.Users();
                                                    var user = (clsUsersData)(OfficeServerSqlite.Users)userToAdd.data;

                                                    // Despite its name, newUser is true when the chosen
                                                    // ID already exists on the server. The insert below
                                                    // therefore runs only when it is false.
                                                    bool newUser = (db.Users.Where(o => o.UserID == userToAdd.newID).FirstOrDefault()) != null;
                                                    string olduserID = user.UserID;
                                                    user.UserID = userToAdd.newID;

                                                    // adding a new changed password to this user profile
                                                    if (userToAdd.newPwd != null)
                                                    {
                                                        MD5 mD5 = MD5.Create();
                                                        // The user is renamed before hashing because the
                                                        // stored value is the MD5 of the MD5 of the new
                                                        // password concatenated with the UserID. Hashing
                                                        // with the old ID would store a different value.
                                                        user.Password = Mibemex.Encryption.Hash.GetMd5Hash(mD5, Mibemex.Encryption.Hash.GetMd5Hash(mD5, userToAdd.newPwd) + user.UserID);
                                                    }
                                                    // The old ID maps to the renamed user for the visit
                                                    // step. Dictionary.Add throws if the same old ID
                                                    // appears twice.
                                                    fixedUserIDID.Add(olduserID, user);

                                                    // This is a new user that does not exist on server
                                                    if (!newUser)
                                                    {
                                                        // set to read only on server initially
                                                        string readOnlySecurityLevelID = db.UserSecurityLevels.Where(o => o.UserSecurityLevelName == "Read Only").Select(o => o.UserSecurityLevelID).FirstOrDefault();
                                                        if (readOnlySecurityLevelID != null && readOnlySecurityLevelID != "")
                                                        {
                                                            user.UserSecurityLevelID = readOnlySecurityLevelID;
                                                        }

                                                        user.RevisionDate = AuditTrail.GetTimeStamp();
                                                        userAdd = (OfficeServer.Users)Mibemex.DataAccess.Office.User.clsUsersData.CopyProperties(user, userAdd, db);
                                                        clsUserOfficesData.CopyProperties(GetUserOffices(userAdd.UserID, Office), userAdd.UserOffices, db);
                                                        db.Users.Add(userAdd);
                                                        users.Add(userAdd.UserID, (clsUsersData)userAdd);
                                                        AddToAuditLog(userAdd, "User");
                                                    }
                                                    // This covers a chosen ID that already exists on the
                                                    // server, where nothing was inserted. The file user
                                                    // is registered with this office's links so visits
                                                    // can resolve it.
                                                    if (!users.ContainsKey(user.UserID))
                                                    {
                                                        user.Offices = GetUserOffices(user.UserID, Office);
                                                        users.Add(user.UserID, user);
                                                    }
                                                    patientIDsAdded.Add(new System.Tuple<string, string>(user.UserID, user.LastName + ", " + user.FirstName));
                                                }
                                                foreach (frmSyncConflictInterface.dataInfo userToUpdate in frmInterface.dataToUpdateOnServer)
                                                {
                                                    Users businessUpdateUser = new Users();
                                                    var user = (clsUsersData)(OfficeServerSqlite.Users)userToUpdate.data;

                                                    // The security level always comes from the server's
                                                    // copy, so an update from the file never changes a
                                                    // user's level.
                                                    user.SecurityLevel = GetUserSecurityLevelFromServer(user.UserID);
                                                    user.UserSecurityLevelID = user.SecurityLevel.UserSecurityLevelID;

                                                    user.RevisionDate = AuditTrail.GetTimeStamp();
                                                    businessUpdateUser.UpdateUser(user);

                                                    user.Offices = GetUserOffices(user.UserID, Office);
                                                    if (users.ContainsKey(user.UserID))
                                                    {
                                                        // An updated user replaces any entry already
                                                        // registered under its ID, so later steps see the
                                                        // updated data.
                                                        users[user.UserID] = user;
                                                    }
                                                    else
                                                    {
                                                        users.Add(user.UserID, user);
                                                    }

                                                    AddToAuditLog(user, "User");
                                                }

                                                // Users the form marks for exclusion go into the
                                                // usersToExclude field, which is created on first
                                                // use. Their visit audit prep and visit rows are
                                                // skipped below.
                                                foreach (frmSyncConflictInterface.dataInfo userToAdd in frmInterface.dataToExclude)
                                                {
                                                    var user = (clsUsersData)(OfficeServerSqlite.Users)userToAdd.data;
                                                    if (usersToExclude == null)
                                                    {
                                                        usersToExclude = new List<string>();
                                                    }
                                                    usersToExclude.Add(user.UserID);
                                                }
                                            }


                                            // This runs after the dialog whatever its result. Each
                                            // conflicting server user not yet registered is added
                                            // from target, where index 0 is the UserID and index 3
                                            // the server entity, so visits for that ID still find
                                            // the server user.
                                            foreach (var v in conflicts)
                                            {
                                                if (!users.ContainsKey(v.target[0].ToString()))
                                                {
                                                    var user = (clsUsersData)(OfficeServer.Users)v.target[3];
                                                    users.Add(v.target[0].ToString(), user);
                                                }
                                            }
                                            _workingImage.ShowWorkingImage(false);
                                        }
                                    }
                                    patientIDsAdded.Clear();
                                    conflicts.Clear();
                                    clsManagement.SaveMangementLog(SelectedUser, "Merged From", "User");
                                    db.SaveChanges();
                                }
                                #endregion
                                #region Visit Audit Prep

                                {
                                    // Visit audit prep rows are only added. A row whose ID is
                                    // already on the server is left untouched.
                                    var localList = db.VisitAuditPrep.Where(o => o.OfficeID == Office.OfficeID).Select(o => o.VisitAuditPrepID).ToList();
                                    addedItems = new HashSet<string>(localList);

                                    foreach (var s in sqlite.VisitAuditPrep.Where(o => o.OfficeID == Office.OfficeID))
                                    {
                                        // Rows owned by users excluded in the user step are
                                        // skipped. A null usersToExclude means nothing is
                                        // excluded.
                                        if (usersToExclude == null || !usersToExclude.Contains(s.UserID))
                                        {
                                            if (db.VisitAuditPrep.Where(o => o.OfficeID == Office.OfficeID && o.VisitAuditPrepID == s.VisitAuditPrepID).FirstOrDefault() == null)
                                            {
                                                var VisitAuditPrep = new OfficeServer.VisitAuditPrep();
                                                s.RevisionDate = AuditTrail.GetTimeStamp();
                                                // Only an audited document that was on the server
                                                // before the document step is checked for sharing.
                                                // If any visit or another prep row already points at
                                                // it, this prep gets its own copy.
                                                if (s.AuditedDocumentID != null && s.AuditedDocumentID != "" && localDocList.Contains(s.AuditedDocumentID))
                                                {
                                                    bool hasDocInUse = db.VisitMaster.Where(o => o.AuditedDocumentID == s.AuditedDocumentID).Any();
                                                    if (!hasDocInUse)
                                                    {
                                                        hasDocInUse = db.VisitAuditPrep.Where(o => o.AuditedDocumentID == s.AuditedDocumentID && o.VisitAuditPrepID != s.VisitAuditPrepID).Any();
                                                    }
                                                    if (hasDocInUse)
                                                    {
                                                        // The document is taken from the prep, and the
                                                        // prep's navigation property is cleared. The copy
                                                        // gets a new 32-digit hex ID in Guid format N,
                                                        // DocumentSecondaryID -1, revision 1 and a fresh
                                                        // stamp.
                                                        var vad = (clsDocumentsData)s.Documents; s.Documents = null;
                                                        var localDoc = new OfficeServer.Documents();
                                                        vad.DocumentID = Guid.NewGuid().ToString("N");
                                                        vad.DocumentSecondaryID = -1;
                                                        vad.Revision = 1;
                                                        vad.RevisionDate = AuditTrail.GetTimeStamp();
                                                        var dList = new List<clsPagesData>();
                                                        // Each page, its image and each of its points are
                                                        // rebuilt with new IDs that point at the new
                                                        // document and page. Page numbers, image bytes,
                                                        // coordinates, notes and element references are
                                                        // carried over.
                                                        foreach (var page in vad.Pages)
                                                        {
                                                            var p = new clsPagesData();
                                                            p.DocumentID = vad.DocumentID;
                                                            p.PageID = Guid.NewGuid().ToString("N");
                                                            p.PageNumber = page.PageNumber;
                                                            var i = new clsImagesData();
                                                            i.ImageID = Guid.NewGuid().ToString("N");
                                                            i.PhysicalImage = page.Image.PhysicalImage;
                                                            p.Image = i;
                                                            p.ImageID = i.ImageID;
                                                            var pList = new List<clsPointsData>();
                                                            foreach (var point in page.Points)
                                                            {
                                                                var npoint = new clsPointsData();
                                                                npoint.DocumentID = vad.DocumentID;
                                                                npoint.PageID = p.PageID;
                                                                npoint.PointID = Guid.NewGuid().ToString("N");
                                                                npoint.ElementCategoryID = point.ElementCategoryID;
                                                                npoint.ElementID = point.ElementID;
                                                                npoint.ElementTypeID = point.ElementTypeID;
                                                                npoint.EndX = point.EndX;
                                                                npoint.EndY = point.EndY;
                                                                npoint.Note = point.Note;
                                                                npoint.Ordinal = point.Ordinal;
                                                                npoint.OtherGUID = point.OtherGUID;
                                                                npoint.StartX = point.StartX;
                                                                npoint.StartY = point.StartY;
                                                                pList.Add(npoint);
                                                            }
                                                            p.Points = pList;
                                                            dList.Add(p);
                                                        }
                                                        vad.Pages = dList;
                                                        localDoc = (OfficeServer.Documents)Mibemex.DataAccess.Office.Document.clsDocumentsData.CopyProperties(vad, localDoc, db);
                                                        db.Documents.Add(localDoc);
                                                        // The copy is saved at once so that the new document
                                                        // exists before the prep row refers to it through
                                                        // AuditedDocumentID.
                                                        db.SaveChanges();
                                                        s.AuditedDocumentID = localDoc.DocumentID;
                                                    }
                                                }
                                                // The final true is a flag defined by
                                                // clsVisitAuditPrepData.CopyProperties.
                                                clsVisitAuditPrepData.CopyProperties((clsVisitAuditPrepData)s, VisitAuditPrep, db, true);
                                                // When the prep has a user registered in users, that
                                                // user's Offices are copied onto the prep's user.
                                                if (VisitAuditPrep.UserID != null && VisitAuditPrep.Users != null)
                                                {
                                                    if (users.ContainsKey(VisitAuditPrep.UserID))
                                                    {
                                                        ((clsUsersData)VisitAuditPrep.Users).Offices = users[VisitAuditPrep.UserID].Offices;
                                                    }
                                                }
                                                VisitAuditPrep.OfficeID = Office.OfficeID;
                                                db.VisitAuditPrep.Add(VisitAuditPrep);
                                                addedItems.Add(VisitAuditPrep.VisitAuditPrepID);
                                            }
                                        }
                                    }
                                    addedItems.Clear();
                                    conflicts.Clear();
                                    db.SaveChanges();
                                }
                                #endregion
                                #region Visit Master

                                {
                                    // The skip set is built from server VisitIDs, but the loop
                                    // below decides between insert and update by querying the
                                    // server for each visit.
                                    var localList = db.VisitMaster.Where(o => o.OfficeID == Office.OfficeID).Select(o => o.VisitID).ToList();
                                    addedItems = new HashSet<string>(localList);

                                    foreach (var visit in sqlite.VisitMaster.Where(o => o.OfficeID == Office.OfficeID))
                                    {
                                        // Visits of users excluded in the user step are skipped
                                        // entirely.
                                        if (usersToExclude == null || !usersToExclude.Contains(visit.UserID))
                                        {
                                            // create a clone of visitMaster for manipulation
                                            var vd = (clsVisitMasterData)visit; clsVisitMasterData nvd = (clsVisitMasterData)visit;

                                            // get fixed object for adds/updates
                                            if (nvd.Patient != null && fixedPatID.ContainsKey(nvd.Patient.PatientID))
                                            {
                                                // Each reference the user renamed is swapped for the
                                                // renamed record and its ID. Example: a visit for
                                                // patient A, renamed to B in the form, ends with
                                                // Patient set to that record and PatientID set to B.
                                                // References not found in a dictionary stay
                                                // unchanged.
                                                nvd.Patient = fixedPatID[nvd.Patient.PatientID];
                                                nvd.PatientID = nvd.Patient.PatientID;
                                            }
                                            if (nvd.AttendingProvider != null && fixedAttendingID.ContainsKey(nvd.AttendingProvider.ProviderID))
                                            {
                                                nvd.AttendingProvider = fixedAttendingID[nvd.AttendingProvider.ProviderID];
                                                nvd.AttendingProviderID = nvd.AttendingProvider.ProviderID;
                                            }
                                            if (nvd.RequestingProvider != null && fixedReqProvID.ContainsKey(nvd.RequestingProvider.ProviderID))
                                            {
                                                nvd.RequestingProvider = fixedReqProvID[nvd.RequestingProvider.ProviderID];
                                                nvd.RequestingProviderID = nvd.RequestingProvider.ProviderID;
                                            }
                                            if (nvd.Resident != null && fixedResidentID.ContainsKey(nvd.Resident.ResidentID))
                                            {
                                                nvd.Resident = fixedResidentID[nvd.Resident.ResidentID];
                                                nvd.ResidentID = nvd.Resident.ResidentID;
                                            }
                                            if (nvd.Payor != null && fixedPayorIDID.ContainsKey(nvd.Payor.PayorID))
                                            {
                                                nvd.Payor = fixedPayorIDID[nvd.Payor.PayorID];
                                                nvd.PayorID = nvd.Payor.PayorID;
                                            }
                                            if (nvd.User != null)
                                            {
                                                if (fixedUserIDID.ContainsKey(nvd.User.UserID))
                                                {
                                                    // A renamed user first takes the Offices registered
                                                    // under the visit's UserID in users, then the
                                                    // renamed record through SetUser. Users that were
                                                    // not renamed are replaced by their entry in users
                                                    // when one exists.
                                                    nvd.User.Offices = users[nvd.UserID].Offices;
                                                    nvd.SetUser(fixedUserIDID[nvd.User.UserID]);
                                                }
                                                else
                                                {
                                                    if (nvd.UserID != null)
                                                    {
                                                        if (users.TryGetValue(nvd.UserID, out clsUsersData tempUser))
                                                        {
                                                            nvd.SetUser(tempUser);
                                                        }
                                                    }
                                                }
                                            }


                                            // The visit is matched by VisitID within this office.
                                            var localVisit = db.VisitMaster.Where(o => o.OfficeID == Office.OfficeID && o.VisitID == visit.VisitID).FirstOrDefault();
                                            if (localVisit == null)
                                            {
                                                var newVisit = new OfficeServer.VisitMaster();
                                                nvd.RevisionDate = AuditTrail.GetTimeStamp();
                                                clsVisitMasterData.CopyProperties(nvd, newVisit, db, true, true, true, false); // save the SER, we need this data from the merge module, and because we are basing this on unique visitIDs... the v28 merge module should come up in a merge conflict
                                                newVisit.OfficeID = Office.OfficeID;
                                                db.VisitMaster.Add(newVisit);
                                                addedItems.Add(newVisit.VisitID);
                                                Console.WriteLine("saving {0}", newVisit.VisitID);
                                                // Each new visit is saved at once, one SaveChanges
                                                // per visit, and audited after that save.
                                                db.SaveChanges();
                                                AddToAuditLog(newVisit, "Visit");
                                                Console.WriteLine("saved {0}", newVisit.VisitID);
                                            }
                                            else
                                            {
                                                // An existing visit takes the server's
                                                // VisitSecondaryID, set on both vd and nvd before
                                                // the comparison. When both sides have a document,
                                                // it also takes the server document's
                                                // DocumentSecondaryID.
                                                nvd.VisitSecondaryID = localVisit.VisitSecondaryID;
                                                vd.VisitSecondaryID = localVisit.VisitSecondaryID;
                                                if (nvd.AuditedDocument != null && localVisit.Documents != null)
                                                {
                                                    nvd.AuditedDocument.DocumentSecondaryID = localVisit.Documents.DocumentSecondaryID;
                                                    vd.AuditedDocument.DocumentSecondaryID = localVisit.Documents.DocumentSecondaryID;
                                                }
                                                // Only visits whose surface data differs from the
                                                // server copy go to UseSource. A null result is a
                                                // hard conflict, true overwrites the server visit,
                                                // and false keeps the server visit.
                                                if (!clsVisitMasterData.surfaceDataMatches(vd, localVisit))
                                                {
                                                    var updateHelper = UseSource(nvd.Revision, nvd.RevisionDate, localVisit.Revision, localVisit.RevisionDate);
                                                    if (updateHelper == null)
                                                    {
                                                        // we have a hard conflict
                                                        frmSyncConflictInterface.conflict conflict;
                                                        // The service-type name for each side is resolved
                                                        // from its type ID and visit date.
                                                        string type1 = GetFullServiceTypeName(localVisit.ServiceTypeID, localVisit.VisitDate);
                                                        string type2 = GetFullServiceTypeName(nvd.ServiceTypeID, nvd.VisitDate);
                                                        // The 25 values match the 25 column names by
                                                        // position. UserCode appears under Reviewer Code,
                                                        // and the last slot holds the visit object under
                                                        // Data.
                                                        conflict.target = new object[] { localVisit.VisitSecondaryID, type1, localVisit.PatientID, localVisit.Patients?.FirstName ?? "", localVisit.Patients?.LastName ?? "", localVisit.VisitDate, localVisit.AuditDate, localVisit.Revision, localVisit.RevisionDate,
                                                        localVisit.VisitFinal.HistoryLevel, localVisit.VisitFinal.ExamLevel, localVisit.VisitFinal.ExamTypeID, localVisit.VisitFinal.DecisionLevel, localVisit.VisitFinal.DecisionTypeID, localVisit.VisitFinal.FaceToFaceTime, localVisit.VisitFinal.CounselingTime, localVisit.VisitFinal.PsychTime, localVisit.VisitFinal.UserCode, localVisit.VisitFinal.ProviderCode,
                                                        localVisit.ProvidersAttending == null ? "" : localVisit.ProvidersAttending.LastName + ", " + localVisit.ProvidersAttending.FirstName,
                                                        localVisit.ProvidersRequesting == null ? "" : localVisit.ProvidersRequesting.LastName + ", " + localVisit.ProvidersRequesting.FirstName, localVisit.PayorID,
                                                        localVisit.VisitFinal.FeeSchedules == null ? "" : localVisit.VisitFinal.FeeSchedules.FeeScheduleName, localVisit.UserID, localVisit
                                                        };
                                                        conflict.source = new object[] {nvd.VisitSecondaryID, type2, nvd.PatientID, nvd.Patient?.FirstName ?? "", nvd.Patient?.LastName ?? "", nvd.VisitDate, nvd.AuditDate, nvd.Revision, nvd.RevisionDate,
                                                        nvd.Final.HistoryLevel, nvd.Final.ExamLevel, nvd.Final.ExamTypeID, nvd.Final.DecisionLevel, nvd.Final.DecisionTypeID, nvd.Final.FaceToFaceTime, nvd.Final.CounselingTime, nvd.Final.PsychTime, nvd.Final.UserCode, nvd.Final.ProviderCode,
                                                        nvd.AttendingProvider == null ? "" : nvd.AttendingProvider.LastName + ", " + nvd.AttendingProvider.FirstName,
                                                        nvd.RequestingProvider == null ? "" : nvd.RequestingProvider.LastName + ", " + nvd.RequestingProvider.FirstName, nvd.PayorID,
                                                        nvd.Final.FeeSchedule == null ? "" : nvd.Final.FeeSchedule.FeeScheduleName, nvd.UserID, nvd
                                                        };
                                                        conflict.columns = new string[] { "Visit ID", "Service-Type", "Patient ID", "First Name", "Last Name", "Visit Date", "Audit Date", "Revision", "Revision Date", "History Level", "Exam Level", "Exam-Type ID",
                                                        "Decision Level", "Decision-Type ID", "Face-To-Face Time", "Counseling Time", "Psych Time", "Reviewer Code", "Provider Code", "Attending Provider", "Requesting Provider", "Payor ID", "Fee Schedule", "User ID", "Data" };
                                                        conflicts.Add(conflict);
                                                    }
                                                    else
                                                    {
                                                        if (updateHelper.Value)
                                                        {
                                                            // local visit is older than the remote one, save over it
                                                            VisitMaster bVisitMaster = new VisitMaster();
                                                            // The file's visit replaces the server row through
                                                            // UpdateVisitMaster, with a fresh stamp and an audit
                                                            // entry.
                                                            nvd.RevisionDate = AuditTrail.GetTimeStamp();
                                                            bVisitMaster.UpdateVisitMaster(nvd, true, true);
                                                            AddToAuditLog(nvd, "Visit");
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // For visits, only the rows chosen for update are applied. The
                                    // two flags passed to UpdateVisitMaster are the same as on the
                                    // automatic update path above.
                                    if (conflicts.Count > 0)
                                    {
                                        _workingImage.CloseWorkingImage();
                                        using (frmSyncConflictInterface frmInterface = new frmSyncConflictInterface(patientIDsAdded, conflicts))
                                        {
                                            if (frmInterface.ShowDialog(frmParent) == DialogResult.OK)
                                            {
                                                foreach (frmSyncConflictInterface.dataInfo visitToUpdate in frmInterface.dataToUpdateOnServer)
                                                {
                                                    VisitMaster businessUpdateVisit = new VisitMaster();
                                                    // data is cast straight to clsVisitMasterData, so an
                                                    // entry can be either side's object from the Data
                                                    // column.
                                                    var visit = (clsVisitMasterData)visitToUpdate.data;
                                                    visit.RevisionDate = AuditTrail.GetTimeStamp();
                                                    businessUpdateVisit.UpdateVisitMaster(visit, true, true);

                                                    AddToAuditLog(visit, "Visit");
                                                }
                                            }
                                            _workingImage.ShowWorkingImage(false);
                                        }
                                    }
                                    addedItems.Clear();
                                    conflicts.Clear();
                                    // In this section SaveChanges runs before the management log
                                    // entry, the reverse of the earlier sections.
                                    db.SaveChanges();
                                    clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Visit");
                                }
                                #endregion

                                // After all sections, the office itself is audited and logged, and
                                // HandleOrphanData is called on the server context.
                                AddToAuditLog(Office, "Office");
                                clsManagement.SaveMangementLog(SelectedUser, "Merged From", "Office");
                                db.HandleOrphanData();
                            }
                            finally
                            {
                                // The server context is disposed whether the merge finished or
                                // threw. The SQLite context is released by its using block.
                                db?.Dispose();
                            }
                        }
                    }
                    else
                    {
                        // This is reached only when the copy is gone by the time of the existence
                        // check.
                        _workingImage.CloseWorkingImage();
                        MessageBox.Show(frmParent, "The selected file could not be found", "Invalid File Location");
                        return false;
                    }

                    // Any failure to delete the copy is ignored, so a leftover file never turns a
                    // finished merge into an error.
                    try
                    {
                        // Deletes the local copy of the ITED file as it is no longer needed.
                        File.Delete(importFile);
                    }
                    catch { }

                    // The completion dialog suggests sending a fresh export to other stations.
                    frmError frmError = new frmError(new DialogInfo
                    {
                        DlgButtons = DialogButtons.OK,
                        DlgMessage = $"The office merge has completed.{Environment.NewLine}To ensure that others are using the most up-to-date information, consider updating other stations with a new export from this office where applicable.",
                        DlgTitle = "Office Merge Complete",
                        DlgType = Mibemex.Dialog.DialogInfo.DialogType.Information,
                    });
                    // The busy indicator is closed before the modal dialog appears.
                    _workingImage.CloseWorkingImage();
                    frmError.ShowDialog(frmParent);
                    return true;
                }
            }
            catch (Exception ex)
            {
                // Any exception from the process ends here. The message, plus the inner
                // exception's message when there is one, is shown with the exception attached, and
                // the method returns false. Sections already saved stay in the database.
                _workingImage.CloseWorkingImage();
                string message = ex.Message;
                message += ex.InnerException == null ? "" : Environment.NewLine + ex.InnerException.Message;

                frmError frmErrorComm = new frmError(new DialogInfo
                {
                    DlgButtons = DialogButtons.OK,
                    DlgMessage = message,
                    DlgReason = "The Office did not merge.",
                    DlgTitle = "Error writing to SQL Server",
                    DlgType = Mibemex.Dialog.DialogInfo.DialogType.Error,
                });
                // The exception object is passed to the error form along with the message text.
                frmErrorComm.e = ex;
                frmErrorComm.ShowDialog(frmParent);
                return false;
            }
        }
    }
}
