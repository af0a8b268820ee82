/*
 * Reads and writes visit rows, along with the patients, child visits and documents tied to them.
 * Each call opens a fresh Entity Framework context from the shared clsOffice and disposes of it
 * before returning. Entities become clsVisitMasterData through a cast and are filled from it
 * through clsVisitMasterData.CopyProperties. A visit may name one child visit through
 * ChildVisitID. Deletes remove the child before the parent, reads link each child back to its
 * parent, and SetVisitMasterType updates a parent and its child together. That last method runs
 * raw SQL on a connection enlisted in the ambient transaction instead of going through the
 * context.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data.SqlClient;
using System.Transactions;
using Mibemex.DataAccess.Office.SQLTypes;
using OfficeServer;
using Mibemex.DataAccess.Office.Patient;
using System.Data.Entity;

namespace Mibemex.DataAccess.Office.VisitMaster
{

    class clsVisitMaster
    {
        /// <summary>
        /// Supplied by the caller and kept for the object's life; every method asks it for a new
        /// context or connection.
        /// </summary>
        clsOffice cls_Office;

        public clsVisitMaster(clsOffice _Office)
        {
            cls_Office = _Office;
        }

        /// <summary>
        /// Updates the visit when a row with the same VisitID exists. Otherwise it inserts the
        /// visit through AddVisitMaster with user and management data not copied; that insert opens
        /// a second context while this one is still open.
        /// </summary>
        public void SaveVisitMaster(clsVisitMasterData VMData)
        {
            using (efOffice ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitMaster VM = null;


                if ((from p in ef_Office.VisitMaster where p.VisitID == VMData.VisitID select p).Any())
                {
                    // A patient flagged as new is written in its own SaveChanges before the visit
                    // fields are copied.
                    if (VMData.Patient.isNewPatient)
                    {
                        ef_Office.Patients.Add((Patients)clsPatientData.CopyProperties(VMData.Patient, null, ef_Office));
                        ef_Office.SaveChanges();
                    }

                    clsVisitMasterData.CopyProperties(VMData, VM, ef_Office, true, false, false, false);

                    ef_Office.BatchSaveChanges();
                }
                else
                    AddVisitMaster(VMData, false, false);
            }
        }

        /// <summary>
        /// Assumption: Patient in the Visit is already present in the Patient table 
        /// Bulk saving the visits contains no copyUsers setting, no copyManagementdata setting, and no visitIDoverwrite setting.
        /// No copying management data means that visit.status is always NEW, visit.Workflow = "", and visit.Prepared/verified/etc. is nulled out.
        /// 
        /// ASSUMED: ALL PRIMARY KEYS ARE RANDOMLY GENERATED (Ex: GUIDs)
        /// 
        /// NOTE: This also assumes that the provided VISITS ALREADY EXIST AS ONLY CURRENT VISITS. THERE ARE NO PREEXISTING VISITS (SINCE THE ENTITY FRAMEWORK AUTOMATICALLY JOINS AGAINST A PRIMARY KEY ON ADDITION)
        /// THIS ALGORITHM SHOULD NOT BE USED TO UPDATE A SERIES OF PREEXISTING VISITS. USE A DIFFERENT ALGORITHM TO ACHIEVE THIS.
        /// </summary>
        public void SaveBulkVisitMaster(IEnumerable<clsVisitMasterData> Visits)
        {
            using (var ef_Office = cls_Office.GetEntity(false))
            {
                var visits = new List<OfficeServer.VisitMaster>();
                // Each entity is built and filled without being attached. All of them are then
                // added with AddRange and written by one SaveChanges, so a list of N visits
                // becomes N inserts in one call.
                foreach (var visit in Visits)
                {
                    var visitEntity = new OfficeServer.VisitMaster();
                    clsVisitMasterData.CopyProperties(visit, visitEntity, ef_Office, true, false, false, true);
                    // Every bulk-inserted row starts at Revision 1, the same starting value
                    // AddVisitMaster uses.
                    visitEntity.Revision = 1;
                    visits.Add(visitEntity);
                }

                ef_Office.VisitMaster.AddRange(visits);
                ef_Office.SaveChanges();
            }

        }

        /// <summary>
        /// Inserts a new visit. The entity is added to the context before CopyProperties fills it,
        /// and CopyUsers and copyManagementData pass straight through to CopyProperties.
        /// </summary>
        public void AddVisitMaster(clsVisitMasterData VMData, bool CopyUsers = false, bool copyManagementData = true)
        {
            using (var ef_Office = cls_Office.GetEntity(false))
            {
                // A new patient is written in a separate SaveChanges before the visit is built.
                if (VMData.Patient.isNewPatient)
                {
                    ef_Office.Patients.Add((Patients)clsPatientData.CopyProperties(VMData.Patient, null, ef_Office));
                    ef_Office.SaveChanges();
                }

                var VM = new OfficeServer.VisitMaster();
                ef_Office.VisitMaster.Add(VM);

                clsVisitMasterData.CopyProperties(VMData, VM, ef_Office, true, CopyUsers, copyManagementData);

                // New visits start at Revision 1; SetVisitMasterType adds one to it on each update
                // it makes.
                VM.Revision = 1;

                ef_Office.BatchSaveChanges();

                // VisitSecondaryID is copied from the saved entity back onto the caller's object,
                // and onto its child when one is given, so the caller sees the stored values. This
                // relies on CopyProperties having set VM.ChildVisit whenever VMData.ChildVisit is
                // not null.
                VMData.VisitSecondaryID = VM.VisitSecondaryID;
                if (VMData.ChildVisit != null)
                    VMData.ChildVisit.VisitSecondaryID = VM.ChildVisit.VisitSecondaryID;
            }
        }

        public void UpdateVisitMaster(clsVisitMasterData VMData, bool CopyUsers = false, bool copyManagementData = true)
        {
            using (efOffice ef_Visit_Current = cls_Office.GetEntity(false))
            {
                // First throws when no visit has this VisitID, so the update needs an existing
                // row; the tracked entity is changed in place and written by one SaveChanges.
                var VM = (from p in ef_Visit_Current.VisitMaster where p.VisitID == VMData.VisitID select p).First();
                clsVisitMasterData.CopyProperties(VMData, VM, ef_Visit_Current, true, CopyUsers, copyManagementData);

                ef_Visit_Current.SaveChanges();
            }
        }

        /// <summary>
        /// Deletes a visit, its child visit and the audited document of each. It then saves, clears
        /// orphan data through HandleOrphanData and saves again.
        /// </summary>
        public void DeleteVisitMaster(string _VisitID)
        {
            using (efOffice ef_Visit_Current = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitMaster qry_VisitMaster = (from p in ef_Visit_Current.VisitMaster where p.VisitID == _VisitID select p).First();

                //if not done in this order, the database will throw an error
                if (qry_VisitMaster.ChildVisit != null)
                {
                    var qry_child_visitMaster = (from o in ef_Visit_Current.VisitMaster where o.VisitID == qry_VisitMaster.ChildVisit.VisitID select o).FirstOrDefault();

                    if (qry_child_visitMaster != null)
                    {

                        // The linked document is removed only when AuditedDocumentID is set.
                        if (!String.IsNullOrEmpty(qry_child_visitMaster.AuditedDocumentID))
                            ef_Visit_Current.Documents.Remove(qry_child_visitMaster.Documents);

                        ef_Visit_Current.VisitMaster.Remove(qry_child_visitMaster);
                    }
                }

                if (!String.IsNullOrEmpty(qry_VisitMaster.AuditedDocumentID))
                    ef_Visit_Current.Documents.Remove(qry_VisitMaster.Documents);
                ef_Visit_Current.VisitMaster.Remove(qry_VisitMaster);

                // HandleOrphanData sits between two SaveChanges calls, so it runs after the
                // removals are written, and its own changes are written after it.
                try
                {
                    ef_Visit_Current.SaveChanges();
                    ef_Visit_Current.HandleOrphanData();
                    ef_Visit_Current.SaveChanges();
                }
                catch (Exception ex)
                {
                    // A failure is handled only when its inner exception message contains SAME
                    // TABLE REFERENCE. Any other exception is rethrown with throw, which keeps its
                    // stack trace.
                    if (ex.InnerException != null && ex.InnerException.Message.Contains("SAME TABLE REFERENCE"))
                    {
                        //this means we tried to delete a sick visit that was still referencing this visit as its parent.
                        //because we did not know this, the database could not delete the parent first...
                        qry_VisitMaster = GetParent(ef_Visit_Current, _VisitID);

                        // With no parent found there is nothing to retry, so the original
                        // exception is wrapped in the new one.
                        if (qry_VisitMaster == null)
                            throw new Exception("Sick Visit failed to delete. The Preventative Visit could not be found.", ex);

                        // The parent found above is removed first, with its document, and saved.
                        // Its child, which is the visit asked for, is then looked up through the
                        // parent's ChildVisitID and removed.
                        if (!String.IsNullOrEmpty(qry_VisitMaster.AuditedDocumentID))
                            ef_Visit_Current.Documents.Remove(qry_VisitMaster.Documents);
                        ef_Visit_Current.VisitMaster.Remove(qry_VisitMaster);
                        ef_Visit_Current.SaveChanges();
                        ef_Visit_Current.HandleOrphanData();
                        ef_Visit_Current.SaveChanges();

                        //...now we can delete the child without a constraint problem
                        var qry_child_visitMaster = (from o in ef_Visit_Current.VisitMaster where o.VisitID == qry_VisitMaster.ChildVisitID select o).FirstOrDefault();
                        if (qry_child_visitMaster != null)
                        {
                            if (!String.IsNullOrEmpty(qry_child_visitMaster.AuditedDocumentID))
                                ef_Visit_Current.Documents.Remove(qry_child_visitMaster.Documents);
                            ef_Visit_Current.VisitMaster.Remove(qry_child_visitMaster);
                        }
                        ef_Visit_Current.SaveChanges();
                        ef_Visit_Current.HandleOrphanData();
                        ef_Visit_Current.SaveChanges();
                    }
                    else
                        throw;
                }
            }
        }

        /// <summary>
        /// Returns the office's visits that are not another visit's child, so a standalone visit or
        /// a parent comes back once. A child reaches the caller only through its parent.
        /// </summary>
        public IEnumerable<clsVisitMasterData> GetVisitMasterSingleOrParent(string _OfficeID)
        {
            IQueryable<OfficeServer.VisitMaster> result;
            clsVisitMasterData[] visits;

            Stopwatch sw = new Stopwatch();
            using (var ef_Office = cls_Office.GetEntity(false))
            {
                // Include makes Entity Framework load these related sets, and the nested
                // VisitProcedures.VisitDiagnosis, in the same query as the visits. The subquery
                // lists every non-null ChildVisitID, and any visit whose ID is in that list is
                // dropped. Example: with A whose child is B, and C alone, the result is A and C.
                result = ef_Office.VisitMaster
                .Include("VisitFinal")
                .Include("VisitCMSDecision")
                .Include("VisitTrailblazerDecision")
                .Include("VisitAMADecision")
                .Include("VisitExamElements")
                .Include("VisitHistory")
                .Include("VisitHistoryLevels")
                .Include("VisitProcedures")
                .Include("VisitDiagnosis")
                .Include("VisitProcedures.VisitDiagnosis")
                .Include("NoteMacros")
                .Include("VisitMedicalNecessity")
                .Include("VisitOtherQuestions")
                .Include("VisitHistoryUnobtainable")
                .Where(p => p.OfficeID == _OfficeID && !(from o in ef_Office.VisitMaster
                                                         where o.ChildVisitID != null
                                                         select o.ChildVisitID).Contains(p.VisitID));

                int count = 0;
                // Count runs its own query to size the array, and the foreach then runs the main
                // query again.
                visits = new clsVisitMasterData[result.Count()];

                foreach (OfficeServer.VisitMaster visit in result)
                {
                    // The stopwatch runs only around each cast, so the printed time is the total
                    // cast time across all visits, not the query time.
                    sw.Start();
                    clsVisitMasterData vmd = visit;
                    sw.Stop();
                    // The child entity gets a reference back to its parent after the cast.
                    if (visit.ChildVisit != null)
                        visit.ChildVisit.ParentVisit = visit;

                    visits[count++] = vmd;
                }
            }
            Console.WriteLine(String.Format("Cast time: {0}", sw.ElapsedMilliseconds));
            return visits.AsEnumerable();
        }

        /// <summary>
        /// Returns every visit of the office, children included, without the Include calls used
        /// above.
        /// </summary>
        public IEnumerable<clsVisitMasterData> GetVisitMaster(string _OfficeID)
        {
            IQueryable<OfficeServer.VisitMaster> result;
            clsVisitMasterData[] visits;

            using (var ef_Office = cls_Office.GetEntity(false))
            {
                result = ef_Office.VisitMaster.Where(p => p.OfficeID == _OfficeID);

                int count = 0;
                visits = new clsVisitMasterData[result.Count()];

                foreach (OfficeServer.VisitMaster visit in result)
                {
                    clsVisitMasterData vmd = visit;
                    if (visit.ChildVisit != null)
                        visit.ChildVisit.ParentVisit = visit;

                    visits[count++] = vmd;
                }

            }
            return visits.AsEnumerable();
        }
        /// <summary>
        /// Returns the visit matching both the visit ID and the office ID, found with
        /// FirstOrDefault and converted by the cast.
        /// </summary>
        public clsVisitMasterData GetVisitMaster(string visitID, string _OfficeID)
        {
            using (var ef_Office = cls_Office.GetEntity(false))
            {
                return (clsVisitMasterData)(from p in ef_Office.VisitMaster
                                            where p.VisitID == visitID && p.OfficeID == _OfficeID
                                            select p).FirstOrDefault();
            }
        }
        /// <summary>
        /// _Filler is not read; it only gives this overload a signature distinct from the one
        /// taking a visit ID and an office ID. Unlike that overload, no office is checked, and null
        /// is returned when no visit matches.
        /// </summary>
        public clsVisitMasterData GetVisitMaster(string _VisitID, bool _Filler)
        {
            using (var ef_Office = cls_Office.GetEntity(false))
            {
                var visit = (from o in ef_Office.VisitMaster where o.VisitID == _VisitID select o).FirstOrDefault();

                if (visit == null)
                    return null;

                var visitVMData = (clsVisitMasterData)visit;

                if (visit.ChildVisit != null)
                    visit.ChildVisit.ParentVisit = visit;

                return visitVMData;
            }
        }

        /// <summary>
        /// Takes the caller's context, so the returned entity is tracked there and can be removed
        /// in it, as DeleteVisitMaster does. Returns the visit whose ChildVisitID equals the given
        /// ID, or null.
        /// </summary>
        public OfficeServer.VisitMaster GetParent(efOffice ef_Office, string ChildVisitID)
        {
            return (from o in ef_Office.VisitMaster where o.ChildVisitID == ChildVisitID select o).FirstOrDefault();
        }

        /// <summary>
        /// Sets one bit column, named by field, to val on each listed visit and on its parent or
        /// child. It also stamps RevisionDate and adds one to Revision.
        /// </summary>
        internal void SetVisitMasterType(string[] visitIDs, string field, int val, string field2 = "", int val2 = -1)
        {
            // field is pasted into the SQL text, so it must start with a letter or underscore and
            // hold only letters, digits, underscores and dots. Null or anything else throws
            // ArgumentException.
            if (field == null || !Regex.IsMatch(field, @"^[A-Za-z_][A-Za-z0-9_.]*$"))
                throw new ArgumentException("Invalid column name.", "field");

            using (var sqlConnection = cls_Office.GetSQLConnection(false))
            {
                sqlConnection.Open();
                // Enlisting in Transaction.Current lets this update commit or roll back with the
                // caller's transaction scope.
                sqlConnection.EnlistTransaction(Transaction.Current);
                // v2 is the visit whose child is v. A row is updated when a listed ID equals its
                // VisitID, its ChildVisitID or its parent's VisitID, compared case-insensitively.
                // Example: for parent P with child C, listing P matches P directly and C through
                // v2. Listing C matches C directly and P through ChildVisitID, so both rows change
                // either way.
                SqlCommand sqlCommand = new SqlCommand(
                        @"UPDATE v
                            SET RevisionDate = '" + Audit_Trail.AuditTrail.GetTimeStampString(false) + @"'
                            , Revision = v.Revision + 1
                            , " + field + @" = @bitVal
                            FROM VisitMaster v
                            left join VisitMaster v2 on v.VisitID = v2.ChildVisitID            
                            join @VisitIDs l on 
                                l.Item = v.VisitID COLLATE SQL_Latin1_General_CP1_CI_AS        
                                or l.Item = v.ChildVisitID COLLATE SQL_Latin1_General_CP1_CI_AS
                                or (v2.VisitID is not null and v2.VisitID = l.Item COLLATE SQL_Latin1_General_CP1_CI_AS)",
                        sqlConnection);
                // The IDs go in as one table-valued parameter, whose column the query reads as
                // Item.
                var idsParam = SQLTypes.clsSQLTypes.StringListParameter("@VisitIDs", visitIDs.AsEnumerable());
                sqlCommand.Parameters.Add(idsParam);
                // @bitVal is typed as Bit and takes val.
                var param = new SqlParameter("@bitVal", System.Data.SqlDbType.Bit);
                param.Value = val;
                sqlCommand.Parameters.Add(param);

                sqlCommand.ExecuteNonQuery();
                sqlConnection.Close();
            }
        }

        /// <summary>
        /// Projects only VisitID, VisitSecondaryID and Revision for the visit in the given office,
        /// or returns null when none matches.
        /// </summary>
        public Audit_Trail.AffectedVisit GetAffectedVisit(string visitID, string _OfficeID)
        {
            using (var ef_Office = cls_Office.GetEntity(false))
            {
                return (from p in ef_Office.VisitMaster
                        where p.VisitID == visitID && p.OfficeID == _OfficeID
                        select new Audit_Trail.AffectedVisit()
                        {
                            VisitID = p.VisitID,
                            VisitSecondaryID = p.VisitSecondaryID,
                            Revision = p.Revision
                        }).FirstOrDefault();
            }
        }
    }
}
