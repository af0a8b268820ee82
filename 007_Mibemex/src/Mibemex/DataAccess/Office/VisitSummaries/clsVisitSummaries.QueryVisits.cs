/*
 * Builds visit summary records for a set of offices within a date window and places them on the
 * shared queue qVisitSummaries. QueryVSEntity starts ten background lookups for related data while
 * it composes the main visit query. It then waits for all of them, enumerates the visits, attaches
 * any matching lookup entries, and enqueues each visit under QueueLock. QueryFinished is false
 * from the start and becomes true only after the last visit is enqueued and the lookups are
 * cleared. Any failure cancels the caller's token source and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Diagnostics;
using System.Linq;
using System.Transactions;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
	public partial class clsVisitSummaries
	{
		#region VisitSummariesObjects
		/// <summary>
		/// The office IDs come from column 0 of dtOffices. When isVisitDate is true, dtBegin and
		/// dtEnd bound VisitDate; otherwise they bound AuditDate. The window includes dtBegin and
		/// excludes dtEnd.
		/// </summary>
		private void QueryVSEntity(System.Threading.CancellationTokenSource cancellationTokenSource, DataTable dtOffices, bool deleted, bool archived, int VisitCount, bool isVisitDate, DateTime dtBegin, DateTime dtEnd)
		{
			// Both are reset before any work, and a new queue instance replaces the old one, so a
			// reference taken to the previous queue will not see these visits.
			QueryFinished = false;
			qVisitSummaries = new Queue<VisitSummariesObjects>();
			// Stop followed by Start resumes the count rather than resetting it. The first figure
			// printed covers the lookups, and the second covers the whole method.
			Stopwatch Delete = new Stopwatch();
			Delete.Start();
			try
			{
				// The ambient transaction uses the class's transactionOptions. It is created
				// without async flow, so the lookup delegates passed to Task.Run execute on pool
				// threads outside it.
				using (TransactionScope ts = new TransactionScope(TransactionScopeOption.Required, transactionOptions))
				{
					using (OfficeServer.efOffice db = cls_Office.GetEntity(true))
					{
						// With lazy loading off, a visit has only the related data the projection
						// below selects explicitly.
						db.Configuration.LazyLoadingEnabled = false;
						// Allows up to 300 seconds per command for the large joined query.
						db.Database.CommandTimeout = 300;
						// Contains is translated into an IN list over these IDs. An empty table
						// yields no visits, and a null cell becomes an empty string.
						List<string> officeIDs = dtOffices.AsEnumerable().Select(r => r[0].ToString()).ToList();
						// Every lookup gets the same office, flag and date arguments as the main
						// query, so it can cover the same set of visits. Task.Run starts each one
						// at once, so they run while the query below is being composed.
						System.Threading.Tasks.Task<Dictionary<string, string>> GetParents = System.Threading.Tasks.Task.Run(() =>
						{
							return GetReportParents(cls_Office, officeIDs, deleted, archived, isVisitDate, dtBegin, dtEnd);
						});
						System.Threading.Tasks.Task<Dictionary<string, ReportUser>> GetUsers = System.Threading.Tasks.Task.Run(() =>
						{
							return GetReportUsers(cls_Office, officeIDs, deleted, archived, isVisitDate, dtBegin, dtEnd);
						});
						System.Threading.Tasks.Task<Dictionary<string, Dictionary<string, ReportPatient>>> GetPatients = System.Threading.Tasks.Task.Run(() =>
						{
							return GetReportPatients(cls_Office, officeIDs, deleted, archived, isVisitDate, dtBegin, dtEnd);
						});
						System.Threading.Tasks.Task<Dictionary<string, Dictionary<string, ReportAttendingProvider>>> GetAttending = System.Threading.Tasks.Task.Run(() =>
						{
							return GetReportAttendings(cls_Office, officeIDs, deleted, archived, isVisitDate, dtBegin, dtEnd);
						});
						System.Threading.Tasks.Task<Dictionary<string, Dictionary<string, ReportRequestingProvider>>> GetRequesting = System.Threading.Tasks.Task.Run(() =>
						{
							return GetReportRequestings(cls_Office, officeIDs, deleted, archived, isVisitDate, dtBegin, dtEnd);
						});
						System.Threading.Tasks.Task<Dictionary<string, Dictionary<string, ReportResident>>> GetResidents = System.Threading.Tasks.Task.Run(() =>
						{
							return GetReportResidents(cls_Office, officeIDs, deleted, archived, isVisitDate, dtBegin, dtEnd);
						});
						System.Threading.Tasks.Task<Dictionary<string, Dictionary<string, ReportPayor>>> GetPayors = System.Threading.Tasks.Task.Run(() =>
						{
							return GetReportPayors(cls_Office, officeIDs, deleted, archived, isVisitDate, dtBegin, dtEnd);
						});
						System.Threading.Tasks.Task<Dictionary<string, string>> GetFeeScheduleNames = System.Threading.Tasks.Task.Run(() =>
						{
							return GetReportFeeScheduleNames(cls_Office, officeIDs, deleted, archived, isVisitDate, dtBegin, dtEnd);
						});
						System.Threading.Tasks.Task<Dictionary<string, string>> GetDocumentNames = System.Threading.Tasks.Task.Run(() =>
						{
							return GetReportDocumentNames(cls_Office, officeIDs, deleted, archived, isVisitDate, dtBegin, dtEnd);
						});
						System.Threading.Tasks.Task<Dictionary<string, List<OfficeServer.NoteMacros>>> GetNotes = System.Threading.Tasks.Task.Run(() =>
						{
							return GetQueryNotes(cls_Office, officeIDs, deleted, archived, isVisitDate, dtBegin, dtEnd);
						});
						// A deferred query: the database is not hit until the foreach further down
						// enumerates it.
						IEnumerable<VisitSummariesObjects> lts;

						// The two branches are identical apart from which date column is
						// range-checked.
						if (isVisitDate)
						{
							// The inner join drops visits with no VisitFinal row. When deleted is
							// true, any archive state matches; when deleted is false, Archive must
							// equal archived. For example, deleted=false and archived=true returns
							// only live archived visits.
							lts = (from v in db.VisitMaster
								   join f in db.VisitFinal on v.VisitID equals f.VisitID
								   where v.Deleted == deleted
								   && (v.Deleted == true || v.Archive == archived)
								   && v.VisitDate >= dtBegin && v.VisitDate < dtEnd
								   && officeIDs.Contains(v.OfficeID)
								   select new VisitSummariesObjects()
								   {
									   // Projects into report objects, not tracked entities.
									   // FeeScheduleID is copied both onto the visit and into
									   // VisitFinal. AMALevels stays null when the visit has no
									   // VisitAMADecision.
									   VisitID = v.VisitID,
									   VisitSecondaryID = v.VisitSecondaryID,
									   AuditDate = v.AuditDate,
									   VisitDate = v.VisitDate,
									   RevisionDate = v.RevisionDate,
									   Revision = v.Revision,
									   Status = v.Status,
									   OfficeID = v.OfficeID,
									   Notes = v.Notes,
									   ChildVisitID = v.ChildVisitID,
									   FeeConversionFactor = v.FeeConversionFactor,
									   IT = v.MetIncidentToRequirements,
									   ServiceType = v.ServiceTypeID,
									   SubServiceType = v.SubServiceTypeID,
									   TP = v.TeachingCode,
									   VisitFinal = new ReportVisitFinal
									   {
										   FeeScheduleID = f.FeeScheduleID,
										   ProviderCode = f.ProviderCode,
										   UserCode = f.UserCode,
										   ProviderModifiers = f.ProviderModifiers,
										   UserModifiers = f.UserModifiers,
										   Variance = f.Variance,
										   HistoryLevel = f.HistoryLevel,
										   ExamLevel = f.ExamLevel,
										   DecisionLevel = f.DecisionLevel,
										   HistoryTypeID = f.HistoryTypeID,
										   ExamTypeID = f.ExamTypeID,
										   DecisionTypeID = f.DecisionTypeID,
										   DC = f.DC
									   },
									   PatientID = v.PatientID,
									   AttendingProviderID = v.AttendingProviderID,
									   RequestingProviderID = v.RequestingProviderID,
									   AdditionalProviderID = v.AdditionalProviderID,
									   ResidentID = v.ResidentID,
									   PayorID = v.PayorID,
									   UserID = v.UserID,
									   ADUserSID = v.ADUserSID,
									   ReviewerName = v.ReviewerName,
									   OriginalReviewerName = v.OriginalReviewerName,
									   FeeScheduleID = f.FeeScheduleID,
									   Procedures = v.VisitProcedures.Select(p => new ReportProcedure()
									   {
										   Ordinal = p.Ordinal,
										   Provider = p.Provider,
										   Code = p.Code,
										   Description = p.Description,
										   modifier = p.modifier,
										   fee = p.fee,
										   RVU = p.RVU,
										   SingleProcedure = p.SingleProcedure,
										   Units = p.Units,
										   Diagnoses = p.VisitDiagnosis.Select(d => new ReportDiagnosis()
										   {
											   Ordinal = d.Ordinal,
											   Provider = d.Provider,
											   DiagnosisOrdinal = d.DiagnosisOrdinal,
											   DiagnosisCode = d.DiagnosisCode,
											   DiagnosisDescription = d.DiagnosisDescription,
											   ProcedureCode = d.ProcedureCode,
											   Version = d.Version,
										   }),
									   }).AsQueryable(),
									   AMALevels = v.VisitAMADecision == null ? null : new ReportAMALevels
											   {
												   ProblemLevel = v.VisitAMADecision.ProblemLevel,
												   DataLevel = v.VisitAMADecision.DataLevel,
												   RiskLevel = v.VisitAMADecision.RiskLevel,
											   },
									   AuditedDocumentID = v.AuditedDocumentID,
									   SplitSharedCode = v.SplitSharedCode,
								   }).AsNoTracking();
						}
						else
						{
							// Same projection as the visit-date branch, filtered on AuditDate
							// instead.
							lts = (from v in db.VisitMaster
								   join f in db.VisitFinal on v.VisitID equals f.VisitID
								   where v.Deleted == deleted
								   && (v.Deleted == true || v.Archive == archived)
								   && v.AuditDate >= dtBegin && v.AuditDate < dtEnd
								   && officeIDs.Contains(v.OfficeID)
								   select new VisitSummariesObjects()
								   {
									   VisitID = v.VisitID,
									   VisitSecondaryID = v.VisitSecondaryID,
									   AuditDate = v.AuditDate,
									   VisitDate = v.VisitDate,
									   RevisionDate = v.RevisionDate,
									   Revision = v.Revision,
									   Status = v.Status,
									   OfficeID = v.OfficeID,
									   Notes = v.Notes,
									   ChildVisitID = v.ChildVisitID,
									   FeeConversionFactor = v.FeeConversionFactor,
									   IT = v.MetIncidentToRequirements,
									   ServiceType = v.ServiceTypeID,
									   SubServiceType = v.SubServiceTypeID,
									   TP = v.TeachingCode,
									   VisitFinal = new ReportVisitFinal
									   {
										   FeeScheduleID = f.FeeScheduleID,
										   ProviderCode = f.ProviderCode,
										   UserCode = f.UserCode,
										   ProviderModifiers = f.ProviderModifiers,
										   UserModifiers = f.UserModifiers,
										   Variance = f.Variance,
										   HistoryLevel = f.HistoryLevel,
										   ExamLevel = f.ExamLevel,
										   DecisionLevel = f.DecisionLevel,
										   HistoryTypeID = f.HistoryTypeID,
										   ExamTypeID = f.ExamTypeID,
										   DecisionTypeID = f.DecisionTypeID,
										   DC = f.DC
									   },
									   PatientID = v.PatientID,
									   AttendingProviderID = v.AttendingProviderID,
									   RequestingProviderID = v.RequestingProviderID,
									   AdditionalProviderID = v.AdditionalProviderID,
									   ResidentID = v.ResidentID,
									   PayorID = v.PayorID,
									   UserID = v.UserID,
									   ADUserSID = v.ADUserSID,
									   ReviewerName = v.ReviewerName,
									   OriginalReviewerName = v.OriginalReviewerName,
									   FeeScheduleID = f.FeeScheduleID,
									   Procedures = v.VisitProcedures.Select(p => new ReportProcedure()
									   {
										   Ordinal = p.Ordinal,
										   Provider = p.Provider,
										   Code = p.Code,
										   Description = p.Description,
										   modifier = p.modifier,
										   fee = p.fee,
										   RVU = p.RVU,
										   SingleProcedure = p.SingleProcedure,
										   Units = p.Units,
										   Diagnoses = p.VisitDiagnosis.Select(d => new ReportDiagnosis()
										   {
											   Ordinal = d.Ordinal,
											   Provider = d.Provider,
											   DiagnosisOrdinal = d.DiagnosisOrdinal,
											   DiagnosisCode = d.DiagnosisCode,
											   DiagnosisDescription = d.DiagnosisDescription,
											   ProcedureCode = d.ProcedureCode,
											   Version = d.Version,
										   }),
									   }).AsQueryable(),
									   AMALevels = v.VisitAMADecision == null ? null : new ReportAMALevels
											   {
												   ProblemLevel = v.VisitAMADecision.ProblemLevel,
												   DataLevel = v.VisitAMADecision.DataLevel,
												   RiskLevel = v.VisitAMADecision.RiskLevel,
											   },
									   AuditedDocumentID = v.AuditedDocumentID,
									   SplitSharedCode = v.SplitSharedCode,
								   }).AsNoTracking();
						}
						// This call blocks until every lookup ends. If any lookup threw, it raises
						// an AggregateException, which reaches the catch below.
						System.Threading.Tasks.Task.WaitAll(GetUsers, GetPatients, GetAttending, GetRequesting, GetResidents, GetPayors, GetFeeScheduleNames, GetDocumentNames, GetParents, GetNotes);
						// Users are keyed by UserID alone. The patient, provider, resident and
						// payor maps are keyed first by office and then by ID, so the same ID can
						// resolve differently per office.
						var users = GetUsers.Result;
						var patients = GetPatients.Result;
						var attendings = GetAttending.Result;
						var requestings = GetRequesting.Result;
						var residents = GetResidents.Result;
						var payors = GetPayors.Result;
						var feeSchedules = GetFeeScheduleNames.Result;
						var documents = GetDocumentNames.Result;
						var parents = GetParents.Result;
						var queryNotes = GetNotes.Result;
						// Stops the clock to print the lookup time, then resumes it for the
						// enumeration.
						Delete.Stop();
						Console.WriteLine($"Get Associations: {Delete.ElapsedMilliseconds}");
						Delete.Start();

						// Enumerating lts runs the SQL query and materializes the visits.
						foreach (var visit in lts)
						{
							// Each link is set only when the ID is non-null and a match exists;
							// otherwise the property is left unset rather than failing.
							if (visit.UserID != null && users.TryGetValue(visit.UserID, out ReportUser user))
								visit.User = user;
							var officeID = visit.OfficeID;
							// The nested lookup needs both the visit's office and a non-null inner
							// map before it can search for the ID.
							if (visit.PatientID != null && patients.TryGetValue(officeID, out var ps) && ps != null && ps.TryGetValue(visit.PatientID, out ReportPatient patient))
								visit.Patient = patient;
							if (visit.AttendingProviderID != null && attendings.TryGetValue(officeID, out var ats) && ats != null && ats.TryGetValue(visit.AttendingProviderID, out ReportAttendingProvider attending))
								visit.AttendingProvider = attending;
							// The additional provider is resolved from the same attending-provider
							// map as the attending provider.
							if (visit.AdditionalProviderID != null && attendings.TryGetValue(officeID, out var adts) && adts != null && adts.TryGetValue(visit.AdditionalProviderID, out ReportAttendingProvider addittional))
								visit.AdditionalProvider = addittional;
							if (visit.RequestingProviderID != null && requestings.TryGetValue(officeID, out var rts) && rts != null && rts.TryGetValue(visit.RequestingProviderID, out ReportRequestingProvider requesting))
								visit.RequestingProvider = requesting;
							if (visit.ResidentID != null && residents.TryGetValue(officeID, out var rss) && rss != null && rss.TryGetValue(visit.ResidentID, out ReportResident resident))
								visit.Resident = resident;
							if (visit.PayorID != null && payors.TryGetValue(officeID, out var pyrs) && pyrs != null && pyrs.TryGetValue(visit.PayorID, out ReportPayor payor))
								visit.Payor = payor;
							// Fee schedule names and document names are keyed globally, not per
							// office.
							if (visit.FeeScheduleID != null && feeSchedules.TryGetValue(visit.FeeScheduleID, out string feeName))
								visit.FeeScheduleName = feeName;
							if (visit.AuditedDocumentID != null && documents.TryGetValue(visit.AuditedDocumentID, out string docName))
								visit.AuditedDocumentName = docName;
							// Parent IDs and note macros are keyed by VisitID; visits without an
							// entry keep the default value.
							if (parents.TryGetValue(visit.VisitID, out string parent))
								visit.ParentVisitID = parent;
							if (queryNotes.TryGetValue(visit.VisitID, out var all))
								visit.MacroList = all;
							// Enqueue happens under QueueLock, one visit at a time, so each
							// addition is serialized with any other code that locks QueueLock.
							lock (QueueLock)
							{
								qVisitSummaries.Enqueue(visit);
							}
						}
						// Clearing removes only the dictionary entries. Objects already attached
						// to visits stay reachable through those visits.
						users.Clear();
						patients.Clear();
						attendings.Clear();
						requestings.Clear();
						residents.Clear();
						payors.Clear();
						feeSchedules.Clear();
						documents.Clear();
						parents.Clear();
						queryNotes.Clear();
						// Reached only when enumeration succeeds. After an exception,
						// QueryFinished stays false.
						QueryFinished = true;
					}
					// The scope commits only if this line runs. Any earlier exception disposes the
					// scope uncompleted, and the transaction is rolled back.
					ts.Complete();
				}
			}
			catch
			{
				// Cancels the caller's token source so its holders see the failure. The bare throw
				// then rethrows the original exception.
				cancellationTokenSource.Cancel();
				throw;
			}
			finally
			{
				// Runs on success and failure alike. It prints the accumulated time of both
				// phases.
				Delete.Stop();
				Console.WriteLine($"Querying for VisitSummariesObjects: {Delete.ElapsedMilliseconds}");
			}
		}
		#endregion ReportTransactions
	}
}
