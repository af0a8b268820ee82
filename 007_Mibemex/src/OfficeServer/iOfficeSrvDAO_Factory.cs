/*
 * Maps office, provider, audit, fee-schedule, document and macro tables to Entity Framework
 * code-first entity classes, using data-annotation attributes for table names, keys, column types,
 * lengths and required fields. Each class implements a Mibemex.DataAccess.Office interface, and
 * most expose their navigation properties through explicit interface members typed as object,
 * which cast back to the concrete entity or collection type on set. Constructors fill collection
 * navigations with empty HashSets, so a new entity can have related rows added before it is ever
 * saved or loaded.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Transactions;

using Mibemex;
using Mibemex.DataAccess.Office;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using Mibemex.DataAccess.Office.Images;



namespace OfficeServer
{
	//database tables
	#region Administrator

	[Table("Administrator")]
	public class Administrator : iAdmin
	{

		public Administrator()
		{
		}

		#region Model
		/// <summary>
		/// With no [Key] attribute, Entity Framework picks this as the primary key by its
		/// convention of class name plus "ID".
		/// </summary>
		[StringLength(50)]
		public string AdministratorID { get; set; }

		/// <summary>
		/// [Required] makes validation reject null and also makes the column non-nullable, while
		/// [StringLength(50)] caps both the validated length and the column size.
		/// </summary>
		[Required]
		[StringLength(50)]
		public string Password { get; set; }
		#endregion Model
	}
	#endregion Administrator
	#region ProvidersAttending
	/// <summary>
	/// One row per provider per office; the related fee schedule, payor, specialty and office are
	/// reached through the virtual navigations below.
	/// </summary>
	[Table("ProvidersAttending")]
	public class ProvidersAttending : Mibemex.DataAccess.Office.iAttendingProvider
	{
		/// <summary>
		/// Interface callers see these navigations as object; the setter casts, so passing anything
		/// other than the concrete type throws InvalidCastException, while null passes through and
		/// clears the navigation.
		/// </summary>
		object Mibemex.DataAccess.Office.iAttendingProvider.BilledFrequency { get { return BilledFrequency; } set { BilledFrequency = (ICollection<BilledFrequency>)value; } }
		object Mibemex.DataAccess.Office.iAttendingProvider.FeeSchedules { get { return FeeSchedules; } set { FeeSchedules = (FeeSchedules)value; } }
		object Mibemex.DataAccess.Office.iAttendingProvider.Offices { get { return Offices; } set { Offices = (Offices)value; } }
		object Mibemex.DataAccess.Office.iAttendingProvider.Payors { get { return Payors; } set { Payors = (Payors)value; } }
		object Mibemex.DataAccess.Office.iAttendingProvider.Specialties { get { return Specialties; } set { Specialties = (Specialties)value; } }
		object Mibemex.DataAccess.Office.iAttendingProvider.VisitAuditPrep { get { return VisitAuditPrep; } set { VisitAuditPrep = (ICollection<VisitAuditPrep>)value; } }
		object Mibemex.DataAccess.Office.iAttendingProvider.VisitMaster { get { return VisitMaster; } set { VisitMaster = (ICollection<VisitMaster>)value; } }
		/// <summary>
		/// Holds the same element type as VisitMaster but is a separate navigation, so it is a
		/// second relationship to the same table.
		/// </summary>
		object Mibemex.DataAccess.Office.iAttendingProvider.VisitMasterAdditional { get { return VisitMasterAdditional; } set { VisitMasterAdditional = (ICollection<VisitMaster>)value; } }
		/// <summary>
		/// Starting these collections empty lets code call Add on a new provider without a null
		/// check.
		/// </summary>
		public ProvidersAttending()
		{
			BilledFrequency = new HashSet<BilledFrequency>();
			VisitAuditPrep = new HashSet<VisitAuditPrep>();
			VisitMaster = new HashSet<VisitMaster>();
		}

		/// <summary>
		/// Key on two columns: Column Order 0 and 1 set ProviderID then OfficeID as the composite
		/// key order, so one provider ID can appear once per office.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[StringLength(255)]
		public string ProviderID { get; set; }

		[Key]
		[Column(Order = 1)]
		[StringLength(50)]
		public string OfficeID { get; set; }

		[StringLength(50)]
		public string LastName { get; set; }

		[StringLength(50)]
		public string FirstName { get; set; }

		[StringLength(50)]
		public string SpecialtyID { get; set; }

		public int? ExamTypeID { get; set; }

		[StringLength(50)]
		public string FeeScheduleID { get; set; }

		[StringLength(50)]
		public string PayorID { get; set; }

		public string Notes { get; set; }

		public bool PhysicianAssistant { get; set; }

		public bool Archive { get; set; }

		public DateTime? ReauditDate { get; set; }

		/// <summary>
		/// Revision and RevisionDate are plain columns with no concurrency attribute, so Entity
		/// Framework does not use them to detect conflicting updates.
		/// </summary>
		public int Revision { get; set; }

		public DateTime? RevisionDate { get; set; }

		public virtual ICollection<BilledFrequency> BilledFrequency { get; set; }

		public virtual FeeSchedules FeeSchedules { get; set; }

		public virtual Offices Offices { get; set; }

		public virtual Payors Payors { get; set; }

		public virtual Specialties Specialties { get; set; }

		public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }

		public virtual ICollection<VisitMaster> VisitMaster { get; set; }

		public virtual ICollection<VisitMaster> VisitMasterAdditional { get; set; }
	}
	#endregion ProvidersAttending
	#region AuditTrail

	/// <summary>
	/// One audit log entry, with its user, office, affected and primary IDs and columns stored as
	/// XML text and a required binary checksum.
	/// </summary>
	[Table("AuditTrail")]
	public class AuditTrail : iAuditTrail
	{
		/// <summary>
		/// ActionType1 is the navigation for the action type, named apart from the int ActionType
		/// column because a class cannot hold two members named ActionType.
		/// </summary>
		object iAuditTrail.ActionType1 { get { return ActionType1; } set { ActionType1 = (ActionType)value; } }
		object iAuditTrail.AuditedXML { get { return AuditedXML; } set { AuditedXML = (AuditedXML)value; } }
		object iAuditTrail.AuditTrailReason { get { return AuditTrailReason; } set { AuditTrailReason = (AuditTrailReason)value; } }
		[Key]
		[StringLength(50)]
		public string LogMasterID { get; set; }

		public int AreaID { get; set; }

		/// <summary>
		/// TypeName "xml" maps the string to a SQL Server xml column, so the stored text must parse
		/// as XML for the database to accept it.
		/// </summary>
		[Column(TypeName = "xml")]
		[Required]
		public string AffectedIds { get; set; }

		public int ActionID { get; set; }

		[Column(TypeName = "xml")]
		[Required]
		public string UserXML { get; set; }

		[Column(TypeName = "xml")]
		[Required]
		public string OfficeXML { get; set; }

		/// <summary>
		/// AllowEmptyStrings = true lets validation accept "" while still rejecting null.
		/// </summary>
		[Required(AllowEmptyStrings = true)]
		[StringLength(255)]
		public string ElementName { get; set; }

		/// <summary>
		/// An ordinary DateTime column; it carries no [Timestamp] attribute, so it is not a
		/// row-version token.
		/// </summary>
		public DateTime timestamp { get; set; }

		/// <summary>
		/// AuditedXMLID and ReasonID have no [Required], so an entry may exist without a linked XML
		/// document or reason.
		/// </summary>
		[StringLength(50)]
		public string AuditedXMLID { get; set; }

		[StringLength(50)]
		public string ReasonID { get; set; }

		public int ActionType { get; set; }

		/// <summary>
		/// A byte array with no TypeName maps to varbinary(max) by default; [Required] forbids null
		/// but allows an empty array.
		/// </summary>
		[Required]
		public byte[] CheckSum { get; set; }

		[Column(TypeName = "xml")]
		[Required]
		public string PrimaryIds { get; set; }

		[Column(TypeName = "xml")]
		[Required]
		public string Columns { get; set; }

		public bool? test { get; set; }

		public virtual ActionType ActionType1 { get; set; }

		public virtual AuditedXML AuditedXML { get; set; }

		public virtual AuditTrailReason AuditTrailReason { get; set; }
	}
	#endregion AuditTrail

	#region AuditTrailReason

	/// <summary>
	/// A reusable reason text that audit entries point to; the AuditTrail collection lists every
	/// entry using this reason.
	/// </summary>
	[Table("AuditTrailReason")]
	public class AuditTrailReason : iAuditTrailReason
	{

		object iAuditTrailReason.AuditTrail { get { return AuditTrail; } set { AuditTrail = (ICollection<AuditTrail>)value; } }

		public AuditTrailReason()
		{
			AuditTrail = new HashSet<AuditTrail>();
		}

		[Key]
		[StringLength(50)]
		public string ReasonID { get; set; }

		[Required]
		[StringLength(128)]
		public string Reason { get; set; }

		/// <summary>
		/// TypeName "image" selects the SQL Server image binary type instead of the default
		/// varbinary(max).
		/// </summary>
		[Column(TypeName = "image")]
		[Required]
		public byte[] checksum { get; set; }

		[Column(TypeName = "xml")]
		[Required]
		public string Columns { get; set; }

		public virtual ICollection<AuditTrail> AuditTrail { get; set; }
	}
	#endregion AuditTrailReason
	#region AuditedXML

	[Table("AuditedXML")]
	public class AuditedXML : iAuditedXMLData
	{
		object iAuditedXMLData.AuditTrail { get { return AuditTrail; } set { AuditTrail = (ICollection<AuditTrail>)value; } }
		public AuditedXML()
		{
			AuditTrail = new HashSet<AuditTrail>();
		}

		/// <summary>
		/// Primary key by the class-name-plus-"ID" convention, as with Administrator.
		/// </summary>
		[StringLength(50)]
		public string AuditedXMLID { get; set; }

		[Column(TypeName = "image")]
		public byte[] Document { get; set; }

		public int? XMLVersion { get; set; }

		[Column(TypeName = "image")]
		public byte[] diff { get; set; }

		[Column(TypeName = "image")]
		[Required]
		public byte[] checksum { get; set; }

		[Column(TypeName = "xml")]
		[Required]
		public string Columns { get; set; }

		public virtual ICollection<AuditTrail> AuditTrail { get; set; }
	}
	#endregion AuditedXML
	#region BilledFrequency
	/// <summary>
	/// Stores a named frequency list for an office, optionally tied to a provider, with its
	/// contents held as raw bytes.
	/// </summary>
	[Table("BilledFrequency")]
	public class BilledFrequency : iBilledFrequency
	{
		object iBilledFrequency.Offices { get { return Offices; } set { Offices = (Offices)value; } }
		object iBilledFrequency.ProvidersAttending { get { return ProvidersAttending; } set { ProvidersAttending = (ProvidersAttending)value; } }
		/// <summary>
		/// Primary key by the class-name-plus-"ID" convention; only OfficeID is required among the
		/// link columns.
		/// </summary>
		[StringLength(50)]
		public string BilledFrequencyID { get; set; }

		[Required]
		[StringLength(50)]
		public string OfficeID { get; set; }

		[StringLength(255)]
		public string ProviderID { get; set; }

		[StringLength(50)]
		public string SpecialtyID { get; set; }

		[StringLength(75)]
		public string BilledFrequencyListName { get; set; }

		[Column(TypeName = "image")]
		public byte[] BilledFrequencyData { get; set; }

		public virtual Offices Offices { get; set; }

		public virtual ProvidersAttending ProvidersAttending { get; set; }
	}
	#endregion BilledFrequency
	#region Documents
	/// <summary>
	/// With no [Table] attribute, the table name comes from Entity Framework naming conventions.
	/// </summary>
	public class Documents : iDocument
	{
		object iDocument.Offices { get { return Offices; } set { Offices = (Offices)value; } }
		object iDocument.VisitAuditPrep { get { return VisitAuditPrep; } set { VisitAuditPrep = (ICollection<VisitAuditPrep>)value; } }
		object iDocument.VisitMaster { get { return VisitMaster; } set { VisitMaster = (ICollection<VisitMaster>)value; } }
		object iDocument.Pages { get { return Pages; } set { Pages = (ICollection<Pages>)value; } }
		public Documents()
		{
			VisitAuditPrep = new HashSet<VisitAuditPrep>();
			VisitMaster = new HashSet<VisitMaster>();
			Documents1 = new HashSet<Documents>();
			Pages = new HashSet<Pages>();
		}

		[Key]
		[StringLength(50)]
		public string DocumentID { get; set; }

		[StringLength(50)]
		public string DocumentParentID { get; set; }

		[Required]
		[StringLength(255)]
		public string DocumentName { get; set; }

		[StringLength(50)]
		public string VisitID { get; set; }

		public bool? Visible { get; set; }

		[Required]
		[StringLength(50)]
		public string OfficeID { get; set; }

		public int Revision { get; set; }

		public DateTime? RevisionDate { get; set; }

		/// <summary>
		/// The database assigns this value on insert; after SaveChanges Entity Framework reads it
		/// back into the entity, and any value set beforehand is not sent.
		/// </summary>
		[DatabaseGenerated(DatabaseGeneratedOption.Identity)]
		public int DocumentSecondaryID { get; set; }

		public virtual Offices Offices { get; set; }

		public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }

		public virtual ICollection<VisitMaster> VisitMaster { get; set; }

		/// <summary>
		/// Documents1 is a collection and Documents2 a single reference of this same class, linking
		/// documents to one another; iDocument exposes neither.
		/// </summary>
		public virtual ICollection<Documents> Documents1 { get; set; }

		public virtual Documents Documents2 { get; set; }

		public virtual ICollection<Pages> Pages { get; set; }
	}
	#endregion Documents
	#region Images
	/// <summary>
	/// Holds one stored image as required binary data, with the pages that use it; unlike the other
	/// classes here it has no explicit interface members.
	/// </summary>
	public class Images : iImages
	{
		public Images()
		{
			Pages = new HashSet<Pages>();
		}

		[Key]
		[StringLength(50)]
		public string ImageID { get; set; }

		[Column(TypeName = "image")]
		[Required]
		public byte[] PhysicalImage { get; set; }

		public virtual ICollection<Pages> Pages { get; set; }
	}
	#endregion Images
	#region FeeSchedules
	/// <summary>
	/// A fee schedule belongs to one office and is referenced by payors, providers and visits; its
	/// Archive flag is a column, so archived schedules stay in the table.
	/// </summary>
	public class FeeSchedules : iFeeSchedules
	{
		object iFeeSchedules.FeeScheduleData { get { return FeeScheduleData; } set { FeeScheduleData = (ICollection<FeeScheduleData>)value; } }
		object iFeeSchedules.Offices { get { return Offices; } set { Offices = (Offices)value; } }
		object iFeeSchedules.Payors { get { return Payors; } set { Payors = (ICollection<Payors>)value; } }
		object iFeeSchedules.ProvidersAttending { get { return ProvidersAttending; } set { ProvidersAttending = (ICollection<ProvidersAttending>)value; } }
		object iFeeSchedules.VisitAuditPrep { get { return VisitAuditPrep; } set { VisitAuditPrep = (ICollection<VisitAuditPrep>)value; } }
		object iFeeSchedules.VisitFinal { get { return VisitFinal; } set { VisitFinal = (ICollection<VisitFinal>)value; } }
		public FeeSchedules()
		{
			FeeScheduleData = new HashSet<FeeScheduleData>();
			Payors = new HashSet<Payors>();
			ProvidersAttending = new HashSet<ProvidersAttending>();
			VisitAuditPrep = new HashSet<VisitAuditPrep>();
			VisitFinal = new HashSet<VisitFinal>();
		}

		[Key]
		[StringLength(50)]
		public string FeeScheduleID { get; set; }

		[Required]
		[StringLength(50)]
		public string OfficeID { get; set; }

		[StringLength(255)]
		public string FeeScheduleName { get; set; }

		public int Revision { get; set; }

		public DateTime? RevisionDate { get; set; }

		public bool Archive { get; set; }

		public virtual ICollection<FeeScheduleData> FeeScheduleData { get; set; }

		public virtual Offices Offices { get; set; }

		public virtual ICollection<Payors> Payors { get; set; }

		public virtual ICollection<ProvidersAttending> ProvidersAttending { get; set; }

		public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }

		public virtual ICollection<VisitFinal> VisitFinal { get; set; }
	}
	#endregion FeeSchedules
	#region FeeScheduleData
	[Table("FeeScheduleData")]
	public class FeeScheduleData : iFeeSchedulesData
	{
		/// <summary>
		/// Builds a new FeeScheduleData and copies every scalar column across; the FeeSchedules
		/// navigation is not copied and stays null on the copy.
		/// </summary>
		public FeeScheduleData Clone()
		{
			FeeScheduleData obj = new FeeScheduleData();
			if (obj == null)
				return null;

			// The three key fields are copied too, so the copy has the same FeescheduleID, Code
			// and Modifier as the source and names the same row unless one of them is changed
			// before it is added to a context.
			obj.FeescheduleID = FeescheduleID;
			obj.Code = Code;
			obj.NonFacilityFee = NonFacilityFee;
			obj.MalpracticeRVU = MalpracticeRVU;
			obj.NonFacilityPERVU = NonFacilityPERVU;
			obj.WorkRVU = WorkRVU;
			obj.NonFacilityTotalRVU = NonFacilityTotalRVU;
			obj.Modifier = Modifier;
			obj.FacilityFee = FacilityFee;
			obj.FacilityPERVU = FacilityPERVU;
			obj.FacilityTotalRVU = FacilityTotalRVU;
			return obj;


		}
		object iFeeSchedulesData.FeeSchedules { get { return FeeSchedules; } set { FeeSchedules = (FeeSchedules)value; } }
		/// <summary>
		/// Composite key in order FeescheduleID, Code, Modifier; e.g. code "A" with modifier "" and
		/// code "A" with modifier "X" are two rows in one schedule, and key parts cannot be null.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[StringLength(50)]
		public string FeescheduleID { get; set; }

		[Key]
		[Column(Order = 1)]
		[StringLength(255)]
		public string Code { get; set; }

		public decimal NonFacilityFee { get; set; }

		public decimal MalpracticeRVU { get; set; }

		public decimal NonFacilityPERVU { get; set; }

		public decimal WorkRVU { get; set; }

		public decimal NonFacilityTotalRVU { get; set; }

		[Key]
		[Column(Order = 2)]
		[StringLength(50)]
		public string Modifier { get; set; }

		public decimal FacilityFee { get; set; }

		public decimal FacilityPERVU { get; set; }

		public decimal FacilityTotalRVU { get; set; }

		public virtual FeeSchedules FeeSchedules { get; set; }
	}
	#endregion FeeScheduleData
	#region Modifiers

	/// <summary>
	/// The key is ModifierID, not Modifier, so the key alone does not stop the same Modifier text
	/// appearing twice in one office.
	/// </summary>
	public class Modifiers : iModifiers
	{
		object iModifiers.Offices { get { return Offices; } set { Offices = (Offices)value; } }
		[Required]
		[StringLength(50)]
		public string Modifier { get; set; }

		[Required]
		[StringLength(50)]
		public string OfficeID { get; set; }

		[StringLength(1056)]
		public string Description { get; set; }

		[Key]
		[StringLength(50)]
		public string ModifierID { get; set; }

		public int Revision { get; set; }

		public DateTime? RevisionDate { get; set; }

		public virtual Offices Offices { get; set; }
	}
	#endregion Modifiers
	#region NoteMacros
	/// <summary>
	/// Named text macros per office, with an optional type and point value; iNoteMacros exposes
	/// only Offices and VisitMaster of its navigations.
	/// </summary>
	public class NoteMacros : iNoteMacros
	{
		object iNoteMacros.Offices { get { return Offices; } set { Offices = (Offices)value; } }
		object iNoteMacros.VisitMaster { get { return VisitMaster; } set { VisitMaster = (ICollection<VisitMaster>)value; } }
		/// <summary>
		/// VisitAuditPrep is initialised here even though only VisitMaster is reachable through the
		/// interface, so both are non-null on a new instance.
		/// </summary>
		public NoteMacros()
		{
			VisitAuditPrep = new HashSet<VisitAuditPrep>();
			VisitMaster = new HashSet<VisitMaster>();
		}

		[Key]
		[StringLength(50)]
		public string NoteMacroID { get; set; }

		[Required]
		[StringLength(50)]
		public string OfficeID { get; set; }

		public int? MacroTypeID { get; set; }

		[Required]
		[StringLength(100)]
		public string MacroName { get; set; }

		public string MacroContents { get; set; }

		public int? MacroPointValue { get; set; }

		public int Revision { get; set; }

		public DateTime? RevisionDate { get; set; }

		public bool Archive { get; set; }

		public virtual Offices Offices { get; set; }

		public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }

		public virtual ICollection<VisitMaster> VisitMaster { get; set; }
	}
	#endregion NoteMacros
}
