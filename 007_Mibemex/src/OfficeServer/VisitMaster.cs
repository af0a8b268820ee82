/*
 * Maps one visit, the central row that links office, patient, payor, providers, resident and user
 * to the visit's decisions, diagnoses, procedures, history and exam data. The same navigations are
 * also exposed through iVisitMaster as untyped objects, so callers holding only the interface can
 * read and set them. A visit can point to a child visit through ChildVisitID and ChildVisit, and
 * it carries a revision number with its date.
 */
namespace OfficeServer
{
	using Mibemex.DataAccess.Office;
	using System;
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	[Table("VisitMaster")]
	public class VisitMaster : iVisitMaster
	{

		/// <summary>
		/// Each setter casts the object to the concrete type, so a value of another type throws
		/// InvalidCastException while null is accepted; for example, setting Documents to a
		/// Documents works, but setting it to a string fails.
		/// </summary>
		object iVisitMaster.Documents { get => Documents; set => Documents = (Documents)value; }
		object iVisitMaster.Offices { get => Offices; set => Offices = (Offices)value; }
		object iVisitMaster.Patients { get => Patients; set => Patients = (Patients)value; }
		object iVisitMaster.Payors { get => Payors; set => Payors = (Payors)value; }
		object iVisitMaster.ProvidersAttending { get => ProvidersAttending; set => ProvidersAttending = (ProvidersAttending)value; }
		/// <summary>
		/// AdditionalProvider is typed ProvidersAttending, so it takes the same kind of object as
		/// ProvidersAttending.
		/// </summary>
		object iVisitMaster.AdditionalProvider { get => AdditionalProvider; set => AdditionalProvider = (ProvidersAttending)value; }
		object iVisitMaster.ProvidersRequesting { get => ProvidersRequesting; set => ProvidersRequesting = (ProvidersRequesting)value; }
		object iVisitMaster.Residents { get => Residents; set => Residents = (Residents)value; }
		object iVisitMaster.Users { get => Users; set => Users = (Users)value; }
		object iVisitMaster.VisitCMSDecision { get => VisitCMSDecision; set => VisitCMSDecision = (VisitCMSDecision)value; }
		object iVisitMaster.VisitAMADecision { get => VisitAMADecision; set => VisitAMADecision = (VisitAMADecision)value; }
		/// <summary>
		/// Collection setters cast to ICollection&lt;T&gt;, so any collection of the right element
		/// type is accepted, such as a List&lt;VisitDiagnosis&gt;.
		/// </summary>
		object iVisitMaster.VisitDiagnosis { get => VisitDiagnosis; set => VisitDiagnosis = (ICollection<VisitDiagnosis>)value; }
		object iVisitMaster.VisitExamElements { get => VisitExamElements; set => VisitExamElements = (ICollection<VisitExamElements>)value; }
		object iVisitMaster.VisitFinal { get => VisitFinal; set => VisitFinal = (VisitFinal)value; }
		object iVisitMaster.VisitHistory { get => VisitHistory; set => VisitHistory = (ICollection<VisitHistory>)value; }
		object iVisitMaster.VisitHistoryUnobtainable { get => VisitHistoryUnobtainable; set => VisitHistoryUnobtainable = (VisitHistoryUnobtainable)value; }
		/// <summary>
		/// VisitMaster1 holds many VisitMaster rows and ChildVisit holds one; both refer back to
		/// this class, so visits reference other visits.
		/// </summary>
		object iVisitMaster.VisitMaster1 { get => VisitMaster1; set => VisitMaster1 = (ICollection<VisitMaster>)value; }
		object iVisitMaster.ChildVisit { get => ChildVisit; set => ChildVisit = (VisitMaster)value; }
		object iVisitMaster.VisitMedicalNecessity { get => VisitMedicalNecessity; set => VisitMedicalNecessity = (ICollection<VisitMedicalNecessity>)value; }
		object iVisitMaster.VisitProcedures { get => VisitProcedures; set => VisitProcedures = (ICollection<VisitProcedures>)value; }
		object iVisitMaster.VisitTrailblazerDecision { get => VisitTrailblazerDecision; set => VisitTrailblazerDecision = (VisitTrailblazerDecision)value; }
		object iVisitMaster.NoteMacros { get => NoteMacros; set => NoteMacros = (ICollection<NoteMacros>)value; }
		object iVisitMaster.VisitHistoryLevels { get => VisitHistoryLevels; set => VisitHistoryLevels = (VisitHistoryLevels)value; }
		object iVisitMaster.VisitOtherQuestions { get => VisitOtherQuestions; set => VisitOtherQuestions = (ICollection<VisitOtherQuestions>)value; }
		/// <summary>
		/// Not mapped and not on the interface, so it is never loaded; it stays null unless code
		/// sets it.
		/// </summary>
		[NotMapped]
		public VisitMaster ParentVisit { get; set; }

		/// <summary>
		/// Collections start empty so a new visit can take items without null checks. VisitMaster
		/// does not override Equals, so VisitMaster1 keeps a given visit object once however often
		/// it is added.
		/// </summary>
		public VisitMaster()
		{
			this.VisitDiagnosis = new HashSet<VisitDiagnosis>();
			this.VisitExamElements = new HashSet<VisitExamElements>();
			this.VisitHistory = new HashSet<VisitHistory>();
			this.VisitMaster1 = new HashSet<VisitMaster>();
			this.VisitMedicalNecessity = new HashSet<VisitMedicalNecessity>();
			this.VisitOtherQuestions = new HashSet<VisitOtherQuestions>();
			this.VisitProcedures = new HashSet<VisitProcedures>();
			this.NoteMacros = new HashSet<NoteMacros>();
		}

		/// <summary>
		/// String key with no generation, so the caller supplies VisitID before saving.
		/// </summary>
		[Key]
		[StringLength(50)]
		public string VisitID { get; set; }

		[Required]
		[StringLength(50)]
		public string OfficeID { get; set; }

		/// <summary>
		/// Patient and attending provider IDs allow 255 characters, while most other IDs allow 50.
		/// </summary>
		[StringLength(255)]
		public string PatientID { get; set; }
		public Nullable<System.DateTime> VisitDate { get; set; }
		public Nullable<System.DateTime> AuditDate { get; set; }

		[StringLength(50)]
		public string Status { get; set; }

		[StringLength(255)]
		public string AttendingProviderID { get; set; }

		[StringLength(50)]
		public string RequestingProviderID { get; set; }

		[StringLength(50)]
		public string UserID { get; set; }

		[StringLength(50)]
		public string PayorID { get; set; }
		public Nullable<int> ServiceTypeID { get; set; }
		public Nullable<int> SubServiceTypeID { get; set; }
		public string Notes { get; set; }
		public bool Archive { get; set; }
		public bool Deleted { get; set; }

		[StringLength(50)]
		public string ChildVisitID { get; set; }
		public bool MetConsultRequirements { get; set; }
		public Nullable<bool> MetIncidentToRequirements { get; set; }

		[StringLength(255)]
		public string ResidentID { get; set; }

		[StringLength(50)]
		public string TeachingCode { get; set; }
		public Nullable<bool> RVUFacility { get; set; }

		[StringLength(50)]
		public string EditedVisitID { get; set; }
		/// <summary>
		/// Non-nullable, so a new visit starts with a factor of 0, and Revision with 0, until they
		/// are set.
		/// </summary>
		public double FeeConversionFactor { get; set; }

		[StringLength(50)]
		public string AuditedDocumentID { get; set; }
		public int Revision { get; set; }
		public Nullable<System.DateTime> RevisionDate { get; set; }

		/// <summary>
		/// The database assigns this on insert; a new object reads 0 until it is saved.
		/// </summary>
		[DatabaseGeneratedAttribute(DatabaseGeneratedOption.Identity)]
		public int VisitSecondaryID { get; set; }

		[StringLength(255)]
		public string AdditionalProviderID { get; set; }

		[StringLength(50)]
		public string SplitSharedCode { get; set; }

		/// <summary>
		/// Held as text of up to 256 characters, unlike the byte-array SIDs in the directory
		/// tables, so matching the two needs a conversion.
		/// </summary>
		[MaxLength(256)]
		public string ADUserSID { get; set; }

		[StringLength(258)]
		public string ReviewerName { get; set; }

		[StringLength(258)]
		public string OriginalReviewerName { get; set; }

		/// <summary>
		/// Virtual so a runtime subclass can load them on first access; each is also reachable
		/// through the iVisitMaster members above.
		/// </summary>
		public virtual Documents Documents { get; set; }
		public virtual Offices Offices { get; set; }
		public virtual Patients Patients { get; set; }
		public virtual Payors Payors { get; set; }
		public virtual ProvidersAttending ProvidersAttending { get; set; }
		public virtual ProvidersRequesting ProvidersRequesting { get; set; }
		public virtual Residents Residents { get; set; }
		public virtual ProvidersAttending AdditionalProvider { get; set; }
		public virtual Users Users { get; set; }
		public virtual VisitCMSDecision VisitCMSDecision { get; set; }
		public virtual VisitAMADecision VisitAMADecision { get; set; }
		public virtual ICollection<VisitDiagnosis> VisitDiagnosis { get; set; }
		public virtual ICollection<VisitExamElements> VisitExamElements { get; set; }
		public virtual VisitFinal VisitFinal { get; set; }
		public virtual ICollection<VisitHistory> VisitHistory { get; set; }
		public virtual VisitHistoryLevels VisitHistoryLevels { get; set; }
		public virtual VisitHistoryUnobtainable VisitHistoryUnobtainable { get; set; }
		public virtual ICollection<VisitMaster> VisitMaster1 { get; set; }
		public virtual VisitMaster ChildVisit { get; set; }
		public virtual ICollection<VisitMedicalNecessity> VisitMedicalNecessity { get; set; }
		public virtual ICollection<VisitOtherQuestions> VisitOtherQuestions { get; set; }
		public virtual ICollection<VisitProcedures> VisitProcedures { get; set; }
		public virtual VisitTrailblazerDecision VisitTrailblazerDecision { get; set; }
		public virtual ICollection<NoteMacros> NoteMacros { get; set; }
	}
}
