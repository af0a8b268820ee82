/*
 * Maps one VisitMaster row, which holds a visit's scalar columns plus virtual navigation
 * properties to related office, patient, provider, decision and detail entities. The constructor
 * fills every collection navigation with an empty HashSet, while the single-reference navigations
 * start null. Each navigation is also exposed through iVisitMaster as an explicit object-typed
 * property. Its getter returns the typed property, and its setter casts the incoming object back
 * to the entity type. Code that holds only an iVisitMaster can read and assign related entities as
 * plain objects, but it must pass objects castable to the expected types.
 */
using Mibemex.DataAccess.Office;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
namespace OfficeServerSqlite
{

    [Table("VisitMaster")]
    public class VisitMaster : iVisitMaster
    {
        /// <summary>
        /// Collections start as empty HashSets so code can add related rows to a new visit without
        /// checking for null first.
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
        /// VisitID is the key; related classes such as VisitTrailblazerDecision use a key with the
        /// same name.
        /// </summary>
        [Key()]
        [StringLength(int.MaxValue)]
        public string VisitID { get; set; }

        /// <summary>
        /// OfficeID is the only column marked Required, so PatientID and the other ID columns may
        /// be null.
        /// </summary>
        [Required()]
        [StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        [StringLength(int.MaxValue)]
        public string PatientID { get; set; }
        public Nullable<System.DateTime> VisitDate { get; set; }
        public Nullable<System.DateTime> AuditDate { get; set; }
        [StringLength(int.MaxValue)]
        public string Status { get; set; }
        [StringLength(int.MaxValue)]
        public string AttendingProviderID { get; set; }
        [StringLength(int.MaxValue)]
        public string RequestingProviderID { get; set; }
        [StringLength(int.MaxValue)]
        public string UserID { get; set; }

        [StringLength(int.MaxValue)]
        public string PayorID { get; set; }
        public Nullable<int> ServiceTypeID { get; set; }
        public Nullable<int> SubServiceTypeID { get; set; }
        [StringLength(int.MaxValue)]
        public string Notes { get; set; }
        /// <summary>
        /// Plain bools cannot be null, so a new instance starts with Archive, Deleted and
        /// MetConsultRequirements set to false. MetIncidentToRequirements and RVUFacility, by
        /// contrast, can also hold null.
        /// </summary>
        public bool Archive { get; set; }
        public bool Deleted { get; set; }

        /// <summary>
        /// ChildVisitID is its own string column next to the ChildVisit navigation; both are plain
        /// auto-properties, so setting one does not update the other.
        /// </summary>
        [StringLength(int.MaxValue)]
        public string ChildVisitID { get; set; }
        public bool MetConsultRequirements { get; set; }
        public Nullable<bool> MetIncidentToRequirements { get; set; }

        [StringLength(int.MaxValue)]
        public string ResidentID { get; set; }

        [StringLength(int.MaxValue)]
        public string TeachingCode { get; set; }
        public Nullable<bool> RVUFacility { get; set; }

        [StringLength(int.MaxValue)]
        public string EditedVisitID { get; set; }

        /// <summary>
        /// Forces the column type to real instead of leaving the provider's default type for
        /// double.
        /// </summary>
        [Column(TypeName = "real")]
        public double FeeConversionFactor { get; set; }

        [StringLength(int.MaxValue)]
        public string AuditedDocumentID { get; set; }
        /// <summary>
        /// Revision cannot be null and starts at 0 on a new instance, while RevisionDate can stay
        /// null.
        /// </summary>
        public int Revision { get; set; }

        public Nullable<System.DateTime> RevisionDate { get; set; }
        public int VisitSecondaryID { get; set; }

        [StringLength(int.MaxValue)]
        public string AdditionalProviderID { get; set; }

        [StringLength(int.MaxValue)]
        public string SplitSharedCode { get; set; }
        /// <summary>
        /// ADUserSID is the only string here capped at 256 characters; every other string carries
        /// StringLength(int.MaxValue).
        /// </summary>
        [MaxLength(256)]
        public string ADUserSID { get; set; }

        [StringLength(int.MaxValue)]
        public string ReviewerName { get; set; }

        [StringLength(int.MaxValue)]
        public string OriginalReviewerName { get; set; }


        /// <summary>
        /// Single-reference navigations are virtual and the constructor does not set them, so they
        /// stay null until they are assigned or filled by whatever loads the entity.
        /// </summary>
        public virtual Documents Documents { get; set; }
        public virtual Offices Offices { get; set; }
        public virtual Patients Patients { get; set; }
        public virtual Payors Payors { get; set; }
        public virtual ProvidersAttending ProvidersAttending { get; set; }
        public virtual ProvidersRequesting ProvidersRequesting { get; set; }
        public virtual Residents Residents { get; set; }
        /// <summary>
        /// AdditionalProvider has the same type as ProvidersAttending but is a separate property,
        /// and its ID is kept in AdditionalProviderID.
        /// </summary>
        public virtual ProvidersAttending AdditionalProvider { get; set; }
        public virtual Users Users { get; set; }
        public virtual VisitCMSDecision VisitCMSDecision { get; set; }
        public virtual VisitAMADecision VisitAMADecision { get; set; }
        /// <summary>
        /// Collection navigations start as the constructor's HashSets but have public setters, so
        /// callers can replace them, including with null.
        /// </summary>
        public virtual ICollection<VisitDiagnosis> VisitDiagnosis { get; set; }
        public virtual ICollection<VisitExamElements> VisitExamElements { get; set; }
        public virtual VisitFinal VisitFinal { get; set; }
        public virtual ICollection<VisitHistory> VisitHistory { get; set; }
        public virtual VisitHistoryLevels VisitHistoryLevels { get; set; }
        public virtual VisitHistoryUnobtainable VisitHistoryUnobtainable { get; set; }
        /// <summary>
        /// VisitMaster1 holds further VisitMaster instances, which makes the entity refer to its
        /// own type, alongside ChildVisit.
        /// </summary>
        public virtual ICollection<VisitMaster> VisitMaster1 { get; set; }
        public virtual VisitMaster ChildVisit { get; set; }
        public virtual ICollection<VisitMedicalNecessity> VisitMedicalNecessity { get; set; }
        public virtual ICollection<VisitOtherQuestions> VisitOtherQuestions { get; set; }
        public virtual ICollection<VisitProcedures> VisitProcedures { get; set; }
        public virtual VisitTrailblazerDecision VisitTrailblazerDecision { get; set; }
        public virtual ICollection<NoteMacros> NoteMacros { get; set; }

        /// <summary>
        /// An explicit implementation is reachable only through an iVisitMaster reference. The
        /// getter returns the typed Documents instance itself. Because the setter casts, null
        /// passes through, but an object of any other type throws InvalidCastException.
        /// </summary>
        object iVisitMaster.Documents
        {
            get
            {
                return this.Documents;
            }
            set
            {
                this.Documents = (Documents)value;
            }
        }
        object iVisitMaster.Offices
        {
            get
            {
                return this.Offices;
            }
            set
            {
                this.Offices = (Offices)value;
            }
        }
        object iVisitMaster.Patients
        {
            get
            {
                return this.Patients;
            }
            set
            {
                this.Patients = (Patients)value;
            }
        }
        object iVisitMaster.Payors
        {
            get
            {
                return this.Payors;
            }

            set
            {
                this.Payors = (Payors)value;
            }
        }
        object iVisitMaster.ProvidersAttending
        {
            get
            {
                return this.ProvidersAttending;
            }
            set
            {
                this.ProvidersAttending = (ProvidersAttending)value;
            }
        }

        /// <summary>
        /// The setter casts to ProvidersAttending, the same type used by the ProvidersAttending
        /// property.
        /// </summary>
        object iVisitMaster.AdditionalProvider
        {
            get
            {
                return this.AdditionalProvider;
            }
            set
            {
                this.AdditionalProvider = (ProvidersAttending)value;
            }
        }
        
        object iVisitMaster.ProvidersRequesting
        {
            get
            {
                return this.ProvidersRequesting;
            }
            set
            {
                this.ProvidersRequesting = (ProvidersRequesting)value;
            }
        }
        object iVisitMaster.Residents
        {
            get
            {
                return this.Residents;
            }
            set
            {
                this.Residents = (Residents)value;
            }
        }
        object iVisitMaster.Users
        {
            get
            {
                return this.Users;
            }
            set
            {
                this.Users = (Users)value;
            }
        }
        object iVisitMaster.VisitCMSDecision
        {
            get
            {
                return this.VisitCMSDecision;
            }
            set
            {
                this.VisitCMSDecision = (VisitCMSDecision)value;
            }
        }

        object iVisitMaster.VisitAMADecision
        {
            get
            {
                return this.VisitAMADecision;
            }
            set
            {
                this.VisitAMADecision = (VisitAMADecision)value;
            }
        }
        /// <summary>
        /// Collection setters cast to ICollection&lt;T&gt;, so a List&lt;VisitDiagnosis&gt; is
        /// accepted as it is and replaces the HashSet, while a List&lt;object&gt; would throw.
        /// </summary>
        object iVisitMaster.VisitDiagnosis
        {
            get
            {
                return this.VisitDiagnosis;
            }
            set
            {
                this.VisitDiagnosis = (ICollection<VisitDiagnosis>)value;
            }
        }
        object iVisitMaster.VisitExamElements
        {
            get
            {
                return this.VisitExamElements;
            }
            set
            {
                this.VisitExamElements = (ICollection<VisitExamElements>)value;
            }
        }
        object iVisitMaster.VisitFinal
        {
            get
            {
                return this.VisitFinal;
            }
            set
            {
                this.VisitFinal = (VisitFinal)value;
            }
        }
        object iVisitMaster.VisitHistory
        {
            get
            {
                return this.VisitHistory;
            }
            set
            {
                this.VisitHistory = (ICollection<VisitHistory>)value;
            }
        }
        object iVisitMaster.VisitHistoryUnobtainable
        {
            get
            {
                return this.VisitHistoryUnobtainable;
            }
            set
            {
                this.VisitHistoryUnobtainable = (VisitHistoryUnobtainable)value;
            }
        }
        /// <summary>
        /// The getter returns the live collection, so items added after casting it back change the
        /// entity's own VisitMaster1.
        /// </summary>
        object iVisitMaster.VisitMaster1
        {
            get
            {
                return this.VisitMaster1;
            }
            set
            {
                this.VisitMaster1 = (ICollection<VisitMaster>)value;
            }
        }
        /// <summary>
        /// The cast only accepts a VisitMaster or a subclass of it, and assigning here leaves the
        /// ChildVisitID column unchanged.
        /// </summary>
        object iVisitMaster.ChildVisit
        {
            get
            {
                return this.ChildVisit;
            }
            set
            {
                this.ChildVisit = (VisitMaster)value;
            }
        }
        object iVisitMaster.VisitMedicalNecessity
        {
            get
            {
                return this.VisitMedicalNecessity;
            }
            set
            {
                this.VisitMedicalNecessity = (ICollection<VisitMedicalNecessity>)value;
            }
        }
        object iVisitMaster.VisitProcedures
        {
            get
            {
                return this.VisitProcedures;
            }
            set
            {
                this.VisitProcedures = (ICollection<VisitProcedures>)value;
            }
        }
        /// <summary>
        /// Pairs with VisitTrailblazerDecision.VisitMaster, which exposes the reverse link in the
        /// same way; assigning one side does not set the other.
        /// </summary>
        object iVisitMaster.VisitTrailblazerDecision
        {
            get
            {
                return this.VisitTrailblazerDecision;
            }
            set
            {
                this.VisitTrailblazerDecision = (VisitTrailblazerDecision)value;
            }
        }
        object iVisitMaster.VisitOtherQuestions
        {
            get
            {
                return this.VisitOtherQuestions;
            }
            set
            {
                this.VisitOtherQuestions = (ICollection<VisitOtherQuestions>)value;
            }
        }
        object iVisitMaster.NoteMacros
        {
            get
            {
                return this.NoteMacros;
            }
            set
            {
                this.NoteMacros = (ICollection<NoteMacros>)value;
            }
        }
        /// <summary>
        /// Every navigation declared above has an object-typed wrapper like this one, and each
        /// follows the same return-and-cast pattern.
        /// </summary>
        object iVisitMaster.VisitHistoryLevels
        {
            get
            {
                return this.VisitHistoryLevels;
            }
            set
            {
                this.VisitHistoryLevels = (VisitHistoryLevels)value;
            }
        }
    }
}
