/*
 * Describes the central visit record. It holds the office, patient, provider, user, payor and
 * resident IDs, the visit and audit dates, status, service types, archive and deletion flags,
 * teaching and split-shared codes, and revision data. Each related record is exposed as an untyped
 * object property, from documents and offices through the decision, diagnosis, exam, history,
 * procedure and question sets. Code that reads these must cast them to the concrete type.
 */
using System;

namespace Mibemex.DataAccess.Office
{
	public interface iVisitMaster
	{
		string VisitID { get; set; }
		string OfficeID { get; set; }
		string PatientID { get; set; }
		/// <summary>
		/// Both dates are nullable; DateType names these two dates as Visit and Audit.
		/// </summary>
		DateTime? VisitDate { get; set; }
		DateTime? AuditDate { get; set; }
		string Status { get; set; }
		string AttendingProviderID { get; set; }
		string AdditionalProviderID { get; set; }
		string RequestingProviderID { get; set; }
		string UserID { get; set; }
		string PayorID { get; set; }
		int? ServiceTypeID { get; set; }
		int? SubServiceTypeID { get; set; }
		string Notes { get; set; }
		/// <summary>
		/// Archive and Deleted are independent flags, so a visit can have both set, and filters
		/// must test each.
		/// </summary>
		bool Archive { get; set; }
		bool Deleted { get; set; }
		string ChildVisitID { get; set; }
		bool MetConsultRequirements { get; set; }
		bool? MetIncidentToRequirements { get; set; }
		string ResidentID { get; set; }
		string TeachingCode { get; set; }
		string SplitSharedCode { get; set; }
		bool? RVUFacility { get; set; }
		string EditedVisitID { get; set; }
		/// <summary>
		/// FeeConversionFactor is a non-nullable double, so an unset value reads as 0.
		/// </summary>
		double FeeConversionFactor { get; set; }
		string AuditedDocumentID { get; set; }
		int Revision { get; set; }
		DateTime? RevisionDate { get; set; }
		int VisitSecondaryID { get; set; }
		/// <summary>
		/// ADUserSID is a string here, unlike the byte array in iVisitAuditPrep.
		/// </summary>
		string ADUserSID { get; set; }
		string ReviewerName { get; set; }
		string OriginalReviewerName { get; set; }
		object Documents { get; set; }
		object Offices { get; set; }
		object Patients { get; set; }
		object Payors { get; set; }
		object ProvidersAttending { get; set; }
		object AdditionalProvider { get; set; }
		object ProvidersRequesting { get; set; }
		object Residents { get; set; }
		object Users { get; set; }
		object VisitCMSDecision { get; set; }
		object VisitAMADecision { get; set; }
		object VisitDiagnosis { get; set; }
		object VisitExamElements { get; set; }
		object VisitFinal { get; set; }
		object VisitHistory { get; set; }
		object VisitHistoryUnobtainable { get; set; }
		object VisitMaster1 { get; set; }
		object ChildVisit { get; set; }
		object VisitMedicalNecessity { get; set; }
		object VisitProcedures { get; set; }
		object VisitTrailblazerDecision { get; set; }
		object NoteMacros { get; set; }
		object VisitHistoryLevels { get; set; }
		object VisitOtherQuestions { get; set; }
	}
}
