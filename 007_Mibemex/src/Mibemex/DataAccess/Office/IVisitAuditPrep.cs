/*
 * Describes a prepared visit audit. It holds the IDs of the patient, providers, user, fee
 * schedule, payor and office, a nullable visit date, notes and revision data. Procedures,
 * modifiers, diagnoses and note macros are held as byte arrays. Related records are exposed as
 * untyped object properties, so callers must cast them to their concrete types.
 */
using System;

namespace Mibemex.DataAccess.Office
{
	public interface iVisitAuditPrep
	{
		string VisitAuditPrepID { get; set; }
		string PatientID { get; set; }
		string AttendingProviderID { get; set; }
		string RequestingProviderID { get; set; }
		string UserID { get; set; }
		DateTime? VisitDate { get; set; }
		string FeeScheduleID { get; set; }
		string PayorID { get; set; }
		string Notes { get; set; }
		string OfficeID { get; set; }
		string PatientStatus { get; set; }
		bool? RVUFacility { get; set; }
		byte[] Procedures { get; set; }
		byte[] Modifiers { get; set; }
		byte[] Diagnosis { get; set; }
		byte[] NoteMacros { get; set; }
		string AuditedDocumentID { get; set; }
		int Revision { get; set; }
		DateTime? RevisionDate { get; set; }
		/// <summary>
		/// ADUserSID is a byte array here, while iVisitMaster declares the same name as a string.
		/// </summary>
		byte[] ADUserSID { get; set; }
		object Documents { get; set; }
		object FeeSchedules { get; set; }
		object Offices { get; set; }
		object Patients { get; set; }
		object Payors { get; set; }
		object ProvidersAttending { get; set; }
		object ProvidersRequesting { get; set; }
		object NoteMacros1 { get; set; }
	}
}
