/*
 * Holds one visit's decision record as a change-notifying data object and converts it to and from
 * two storage entity types and an XML string. Values come in through the explicit casts from an
 * OfficeServer or OfficeServerSqlite entity or from XML. They go out through CopyProperties, which
 * fills a given or newly created entity of either type. The five integer counts hold -1 here where
 * the entities hold null, and the entity conversions translate between the two. The == operator
 * compares an instance with any iVisitTrailblazerDecision field by field, while Equals compares
 * references only.
 */
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data.Linq.Mapping;
using System.Xml.Linq;
using Mibemex;
using OfficeServerSqlite;
using System.ComponentModel;

namespace Mibemex.DataAccess.Office.VisitTrailblazerDecision
{
    /// <summary>
    /// Each property setter writes its backing field and raises PropertyChanged only when the new
    /// value differs, so assigning the same value twice notifies once.
    /// </summary>
    public class clsVisitTrailblazerDecisionData
    {
        /// <summary>
        /// Backing fields are read directly by GetHashCode; the properties below wrap each one with
        /// change notification.
        /// </summary>
        private string strVisitID;
        private bool blnAdmitHospital;
        private bool blnClosedTreatment;
        private bool blnComplexInsulin;
        private bool blnConservativeMeasures;
        private bool blnDiscussCaseDataReviewed;
        private bool blnDiscussCaseManagement_Options;
        private bool blnDiscussTestResults;
        /// <summary>
        /// The five int fields hold -1 when the entity value is null. The constructor and the
        /// entity casts set -1, and the private CopyProperties turns -1 back into null, so a real
        /// count of -1 cannot be stored in an entity.
        /// </summary>
        private int intIndependentVisualizations;
        private bool blnIVFluids;
        private bool blnJointInjection;
        private int intLabProcedures;
        private int intMedicalProcedures;
        private bool blnOpenProcedure;
        private bool blnOrderNoSummary;
        private bool blnOrderSummary;
        private bool blnOther;
        private bool blnPatientEducation;
        private bool blnPhysicalTherapy;
        private bool blnPhysiologicMonitoring;
        private int intProblemsEvident;
        private bool blnRadiationTherapy;
        private int intRadiologyProcedures;
        /// <summary>
        /// The byte arrays are kept as given. The == operator compares them by passing each through
        /// DataConversion.GZipToString, but the setters and GetHashCode go by array reference.
        /// </summary>
        private byte[] btDecisionProblems;
        private byte[] btDecisionRisk;

        /// <summary>
        /// Sets every field to its empty state: null for the string and arrays, false for flags and
        /// -1 for counts. The assignments go through the properties, but no handler can be attached
        /// yet, so no event reaches anyone.
        /// </summary>
        public clsVisitTrailblazerDecisionData()
        {
            // VisitID stays null until a cast or caller sets it; CopyProperties does not read it
            // and takes the key from its visitID argument instead.
            VisitID = null;
            AdmitHospital = false;
            ClosedTreatment = false;
            ComplexInsulin = false;
            ConservativeMeasures = false;
            DiscussCaseDataReviewed = false;
            DiscussCaseManagement_Options = false;
            DiscussTestResults = false;
            // -1 marks an absent count, matching the null the entities use for the same field.
            IndependentVisualizations = -1;
            IVFluids = false;
            JointInjection = false;
            LabProcedures = -1;
            MedicalProcedures = -1;
            OpenProcedure = false;
            OrderNoSummary = false;
            OrderSummary = false;
            Other = false;
            PatientEducation = false;
            PhysicalTherapy = false;
            PhysiologicMonitoring = false;
            ProblemsEvident = -1;
            RadiationTherapy = false;
            RadiologyProcedures = -1;
            DecisionProblems = null;
            DecisionRisk = null;
        }

        /// <summary>
        /// VisitID
        /// </summary>
        public string VisitID
        {
            get { return strVisitID; }
            set
            {
                // String != compares by value, so setting an equal but distinct string raises
                // nothing.
                if (strVisitID != value)
                {
                    strVisitID = value;
                    OnPropertyChanged("VisitID");
                }
            }
        }

        /// <summary>
        /// AdmitHospital
        /// </summary>
        public bool AdmitHospital
        {
            get { return blnAdmitHospital; }
            set
            {
                // Every flag setter follows this pattern: the event fires only when the bool
                // actually flips.
                if (blnAdmitHospital != value)
                {
                    blnAdmitHospital = value;
                    OnPropertyChanged("AdmitHospital");
                }
            }
        }

        /// <summary>
        /// ClosedTreatment
        /// </summary>
        public bool ClosedTreatment
        {
            get { return blnClosedTreatment; }
            set
            {
                if (blnClosedTreatment != value)
                {
                    blnClosedTreatment = value;
                    OnPropertyChanged("ClosedTreatment");
                }
            }
        }

        /// <summary>
        /// ComplexInsulin
        /// </summary>
        public bool ComplexInsulin
        {
            get { return blnComplexInsulin; }
            set
            {
                if (blnComplexInsulin != value)
                {
                    blnComplexInsulin = value;
                    OnPropertyChanged("ComplexInsulin");
                }
            }
        }

        /// <summary>
        /// ConservativeMeasures
        /// </summary>
        public bool ConservativeMeasures
        {
            get { return blnConservativeMeasures; }
            set
            {
                if (blnConservativeMeasures != value)
                {
                    blnConservativeMeasures = value;
                    OnPropertyChanged("ConservativeMeasures");
                }
            }
        }

        /// <summary>
        /// DiscussCaseDataReviewed
        /// </summary>
        public bool DiscussCaseDataReviewed
        {
            get { return blnDiscussCaseDataReviewed; }
            set
            {
                if (blnDiscussCaseDataReviewed != value)
                {
                    blnDiscussCaseDataReviewed = value;
                    OnPropertyChanged("DiscussCaseDataReviewed");
                }
            }
        }

        /// <summary>
        /// DiscussCaseManagement_Options
        /// </summary>
        public bool DiscussCaseManagement_Options
        {
            get { return blnDiscussCaseManagement_Options; }
            set
            {
                if (blnDiscussCaseManagement_Options != value)
                {
                    blnDiscussCaseManagement_Options = value;
                    OnPropertyChanged("DiscussCaseManagement_Options");
                }
            }
        }

        /// <summary>
        /// DiscussTestResults
        /// </summary>
        public bool DiscussTestResults
        {
            get { return blnDiscussTestResults; }
            set
            {
                if (blnDiscussTestResults != value)
                {
                    blnDiscussTestResults = value;
                    OnPropertyChanged("DiscussTestResults");
                }
            }
        }

        /// <summary>
        /// IndependentVisualizations
        /// </summary>
        public int IndependentVisualizations
        {
            get { return intIndependentVisualizations; }
            set
            {
                // Counts compare as plain ints; setting -1 over a real count raises the event like
                // any other change.
                if (intIndependentVisualizations != value)
                {
                    intIndependentVisualizations = value;
                    OnPropertyChanged("IndependentVisualizations");
                }
            }
        }

        /// <summary>
        /// IVFluids
        /// </summary>
        public bool IVFluids
        {
            get { return blnIVFluids; }
            set
            {
                if (blnIVFluids != value)
                {
                    blnIVFluids = value;
                    OnPropertyChanged("IVFluids");
                }
            }
        }

        /// <summary>
        /// JointInjection
        /// </summary>
        public bool JointInjection
        {
            get { return blnJointInjection; }
            set
            {
                if (blnJointInjection != value)
                {
                    blnJointInjection = value;
                    OnPropertyChanged("JointInjection");
                }
            }
        }

        /// <summary>
        /// LabProcedures
        /// </summary>
        public int LabProcedures
        {
            get { return intLabProcedures; }
            set
            {
                if (intLabProcedures != value)
                {
                    intLabProcedures = value;
                    OnPropertyChanged("LabProcedures");
                }
            }
        }

        /// <summary>
        /// MedicalProcedures
        /// </summary>
        public int MedicalProcedures
        {
            get { return intMedicalProcedures; }
            set
            {
                if (intMedicalProcedures != value)
                {
                    intMedicalProcedures = value;
                    OnPropertyChanged("MedicalProcedures");
                }
            }
        }

        /// <summary>
        /// OpenProcedure
        /// </summary>
        public bool OpenProcedure
        {
            get { return blnOpenProcedure; }
            set
            {
                if (blnOpenProcedure != value)
                {
                    blnOpenProcedure = value;
                    OnPropertyChanged("OpenProcedure");
                }
            }
        }

        /// <summary>
        /// OrderNoSummary
        /// </summary>
        public bool OrderNoSummary
        {
            get { return blnOrderNoSummary; }
            set
            {
                if (blnOrderNoSummary != value)
                {
                    blnOrderNoSummary = value;
                    OnPropertyChanged("OrderNoSummary");
                }
            }
        }

        /// <summary>
        /// OrderSummary
        /// </summary>
        public bool OrderSummary
        {
            get { return blnOrderSummary; }
            set
            {
                if (blnOrderSummary != value)
                {
                    blnOrderSummary = value;
                    OnPropertyChanged("OrderSummary");
                }
            }
        }

        /// <summary>
        /// Other
        /// </summary>
        public bool Other
        {
            get { return blnOther; }
            set
            {
                if (blnOther != value)
                {
                    blnOther = value;
                    OnPropertyChanged("Other");
                }
            }
        }

        /// <summary>
        /// PatientEducation
        /// </summary>
        public bool PatientEducation
        {
            get { return blnPatientEducation; }
            set
            {
                if (blnPatientEducation != value)
                {
                    blnPatientEducation = value;
                    OnPropertyChanged("PatientEducation");
                }
            }
        }

        /// <summary>
        /// PhysicalTherapy
        /// </summary>
        public bool PhysicalTherapy
        {
            get { return blnPhysicalTherapy; }
            set
            {
                if (blnPhysicalTherapy != value)
                {
                    blnPhysicalTherapy = value;
                    OnPropertyChanged("PhysicalTherapy");
                }
            }
        }

        /// <summary>
        /// PhysiologicMonitoring
        /// </summary>
        public bool PhysiologicMonitoring
        {
            get { return blnPhysiologicMonitoring; }
            set
            {
                if (blnPhysiologicMonitoring != value)
                {
                    blnPhysiologicMonitoring = value;
                    OnPropertyChanged("PhysiologicMonitoring");
                }
            }
        }

        /// <summary>
        /// ProblemsEvident
        /// </summary>
        public int ProblemsEvident
        {
            get { return intProblemsEvident; }
            set
            {
                if (intProblemsEvident != value)
                {
                    intProblemsEvident = value;
                    OnPropertyChanged("ProblemsEvident");
                }
            }
        }

        /// <summary>
        /// RadiationTherapy
        /// </summary>
        public bool RadiationTherapy
        {
            get { return blnRadiationTherapy; }
            set
            {
                if (blnRadiationTherapy != value)
                {
                    blnRadiationTherapy = value;
                    OnPropertyChanged("RadiationTherapy");
                }
            }
        }

        /// <summary>
        /// RadiologyProcedures
        /// </summary>
        public int RadiologyProcedures
        {
            get { return intRadiologyProcedures; }
            set
            {
                if (intRadiologyProcedures != value)
                {
                    intRadiologyProcedures = value;
                    OnPropertyChanged("RadiologyProcedures");
                }
            }
        }

        /// <summary>
        /// DecisionProblems
        /// </summary>
        public byte[] DecisionProblems
        {
            get { return btDecisionProblems; }
            set
            {
                // For arrays != compares references. A new array with the same bytes still counts
                // as a change and raises the event, while altering the stored array in place
                // raises nothing.
                if (btDecisionProblems != value)
                {
                    btDecisionProblems = value;
                    OnPropertyChanged("DecisionProblems");
                }
            }
        }

        /// <summary>
        /// DecisionRisk
        /// </summary>
        public byte[] DecisionRisk
        {
            get { return btDecisionRisk; }
            set
            {
                if (btDecisionRisk != value)
                {
                    btDecisionRisk = value;
                    OnPropertyChanged("DecisionRisk");
                }
            }
        }

        /// <summary>
        /// Compares field by field against any iVisitTrailblazerDecision, so an entity can be
        /// compared with this data object directly. The same reference, including both sides null,
        /// gives true; only one side null gives false.
        /// </summary>
        public static bool operator ==(clsVisitTrailblazerDecisionData first, iVisitTrailblazerDecision second)
        {
            bool blnEqual = true;
            // Casting to object makes this a reference test and keeps the comparison from calling
            // this operator again.
            if ((object)first == (object)second)
            {
                return true;
            }
            // second is compared as an interface against null, which has no user-defined operator
            // and so tests the reference; first is cast to object for the same reason.
            if (((object)first == null) || (second == (iVisitTrailblazerDecision)null))
            {
                return false;
            }
            // Each step ANDs into blnEqual, so once a field differs the later comparisons are
            // skipped by short-circuit.
            blnEqual = blnEqual && (first.VisitID == second.VisitID);
            blnEqual = blnEqual && (first.AdmitHospital == second.AdmitHospital);
            blnEqual = blnEqual && (first.ClosedTreatment == second.ClosedTreatment);
            blnEqual = blnEqual && (first.ComplexInsulin == second.ComplexInsulin);
            blnEqual = blnEqual && (first.ConservativeMeasures == second.ConservativeMeasures);
            blnEqual = blnEqual && (first.DiscussCaseDataReviewed == second.DiscussCaseDataReviewed);
            blnEqual = blnEqual && (first.DiscussCaseManagement_Options == second.DiscussCaseManagement_Options);
            blnEqual = blnEqual && (first.DiscussTestResults == second.DiscussTestResults);
            // A null count on the entity side matches -1 here. For example, an entity with
            // IndependentVisualizations null equals a data object holding -1, mirroring the casts.
            blnEqual = blnEqual && (first.IndependentVisualizations == (second.IndependentVisualizations == null ? -1 : second.IndependentVisualizations));
            blnEqual = blnEqual && (first.IVFluids == second.IVFluids);
            blnEqual = blnEqual && (first.JointInjection == second.JointInjection);
            blnEqual = blnEqual && (first.LabProcedures == (second.LabProcedures == null ? -1 : second.LabProcedures));
            blnEqual = blnEqual && (first.MedicalProcedures == (second.MedicalProcedures == null ? -1 : second.MedicalProcedures));
            blnEqual = blnEqual && (first.OpenProcedure == second.OpenProcedure);
            blnEqual = blnEqual && (first.OrderNoSummary == second.OrderNoSummary);
            blnEqual = blnEqual && (first.OrderSummary == second.OrderSummary);
            blnEqual = blnEqual && (first.Other == second.Other);
            blnEqual = blnEqual && (first.PatientEducation == second.PatientEducation);
            blnEqual = blnEqual && (first.PhysicalTherapy == second.PhysicalTherapy);
            blnEqual = blnEqual && (first.PhysiologicMonitoring == second.PhysiologicMonitoring);
            blnEqual = blnEqual && (first.ProblemsEvident == (second.ProblemsEvident == null ? -1 : second.ProblemsEvident));
            blnEqual = blnEqual && (first.RadiationTherapy == second.RadiationTherapy);
            blnEqual = blnEqual && (first.RadiologyProcedures == (second.RadiologyProcedures == null ? -1 : second.RadiologyProcedures));
            // Arrays are equal when their GZipToString results match as strings; any exception in
            // that step counts as unequal.
            blnEqual = blnEqual && CompareGZIPFields(first.DecisionProblems, second.DecisionProblems);
            blnEqual = blnEqual && CompareGZIPFields(first.DecisionRisk, second.DecisionRisk);
            return blnEqual;
        }

        /// <summary>
        /// Defined as the negation of ==, which C# requires as a pair, so the same reference and
        /// null rules apply.
        /// </summary>
        public static bool operator !=(clsVisitTrailblazerDecisionData first, iVisitTrailblazerDecision second)
        {
            return !(first == second);

        }

        /// <summary>
        /// Builds a data object from an OfficeServer entity; a null entity yields null rather than
        /// an empty object.
        /// </summary>
        public static explicit operator clsVisitTrailblazerDecisionData(OfficeServer.VisitTrailblazerDecision orig)
        {
            if (orig == null)
            {
                return null;
            }
            // Nullable counts become -1 when null, e.g. LabProcedures null gives -1 and 3 gives 3.
            // Flags and VisitID are taken as they are, and the byte arrays are assigned without
            // conversion.
            var retVal = new clsVisitTrailblazerDecisionData
            {
                VisitID = orig.VisitID,
                AdmitHospital = orig.AdmitHospital,
                ClosedTreatment = orig.ClosedTreatment,
                ComplexInsulin = orig.ComplexInsulin,
                ConservativeMeasures = orig.ConservativeMeasures,
                DiscussCaseDataReviewed = orig.DiscussCaseDataReviewed,
                DiscussCaseManagement_Options = orig.DiscussCaseManagement_Options,
                DiscussTestResults = orig.DiscussTestResults,
                IndependentVisualizations = orig.IndependentVisualizations == null ? -1 : orig.IndependentVisualizations.Value,
                IVFluids = orig.IVFluids,
                JointInjection = orig.JointInjection,
                LabProcedures = orig.LabProcedures == null ? -1 : orig.LabProcedures.Value,
                MedicalProcedures = orig.MedicalProcedures == null ? -1 : orig.MedicalProcedures.Value,
                OpenProcedure = orig.OpenProcedure,
                OrderNoSummary = orig.OrderNoSummary,
                OrderSummary = orig.OrderSummary,
                Other = orig.Other,
                PatientEducation = orig.PatientEducation,
                PhysicalTherapy = orig.PhysicalTherapy,
                PhysiologicMonitoring = orig.PhysiologicMonitoring,
                ProblemsEvident = orig.ProblemsEvident == null ? -1 : orig.ProblemsEvident.Value,
                RadiationTherapy = orig.RadiationTherapy,
                RadiologyProcedures = orig.RadiologyProcedures == null ? -1 : orig.RadiologyProcedures.Value,
                DecisionProblems = orig.DecisionProblems,
                DecisionRisk = orig.DecisionRisk
            };
            return retVal;
        }

        /// <summary>
        /// Same mapping as the OfficeServer cast, for the OfficeServerSqlite entity type. A field
        /// added to one cast belongs in the other as well, so both entity types convert alike.
        /// </summary>
        public static explicit operator clsVisitTrailblazerDecisionData(OfficeServerSqlite.VisitTrailblazerDecision orig)
        {
            if (orig == null)
            {
                return null;
            }
            var retVal = new clsVisitTrailblazerDecisionData
            {
                VisitID = orig.VisitID,
                AdmitHospital = orig.AdmitHospital,
                ClosedTreatment = orig.ClosedTreatment,
                ComplexInsulin = orig.ComplexInsulin,
                ConservativeMeasures = orig.ConservativeMeasures,
                DiscussCaseDataReviewed = orig.DiscussCaseDataReviewed,
                DiscussCaseManagement_Options = orig.DiscussCaseManagement_Options,
                DiscussTestResults = orig.DiscussTestResults,
                IndependentVisualizations = orig.IndependentVisualizations == null ? -1 : orig.IndependentVisualizations.Value,
                IVFluids = orig.IVFluids,
                JointInjection = orig.JointInjection,
                LabProcedures = orig.LabProcedures == null ? -1 : orig.LabProcedures.Value,
                MedicalProcedures = orig.MedicalProcedures == null ? -1 : orig.MedicalProcedures.Value,
                OpenProcedure = orig.OpenProcedure,
                OrderNoSummary = orig.OrderNoSummary,
                OrderSummary = orig.OrderSummary,
                Other = orig.Other,
                PatientEducation = orig.PatientEducation,
                PhysicalTherapy = orig.PhysicalTherapy,
                PhysiologicMonitoring = orig.PhysiologicMonitoring,
                ProblemsEvident = orig.ProblemsEvident == null ? -1 : orig.ProblemsEvident.Value,
                RadiationTherapy = orig.RadiationTherapy,
                RadiologyProcedures = orig.RadiologyProcedures == null ? -1 : orig.RadiologyProcedures.Value,
                DecisionProblems = orig.DecisionProblems,
                DecisionRisk = orig.DecisionRisk
            };
            return retVal;
        }

        /// <summary>
        /// Reads the XML form: a root element TrailblazerDecision with one child element per
        /// property. Null or empty text yields null.
        /// </summary>
        public static explicit operator clsVisitTrailblazerDecisionData(string orig)
        {
            if (orig == null || orig == "")
            {
                return null;
            }
            // XDocument.Parse throws XmlException on malformed text, and this cast lets that
            // exception propagate to the caller.
            var strXML = XDocument.Parse(orig);
            // Element on the document returns the root only if it is named TrailblazerDecision.
            // Otherwise xElem is null and the next line throws NullReferenceException.
            var xElem = strXML.Element("TrailblazerDecision");
            // A root with no child elements, such as an empty TrailblazerDecision tag, gives null
            // instead of an object.
            if (!xElem.HasElements)
            {
                return null;
            }

            // Every child must exist, since Element returns null for a missing name and .Value on
            // it throws. Flags are true only for the exact text "1", so "true" or "0" give false.
            // Counts go through int.Parse, which throws on empty or non-numeric text and keeps -1
            // as given. The two arrays are Base64-decoded, with empty text meaning null and
            // invalid Base64 throwing FormatException.
            return new clsVisitTrailblazerDecisionData
            {
                VisitID = xElem.Element("VisitID").Value,
                AdmitHospital = xElem.Element("AdmitHospital").Value == "1",
                ClosedTreatment = xElem.Element("ClosedTreatment").Value == "1",
                ComplexInsulin = xElem.Element("ComplexInsulin").Value == "1",
                ConservativeMeasures = xElem.Element("ConservativeMeasures").Value == "1",
                DiscussCaseDataReviewed = xElem.Element("DiscussCaseDataReviewed").Value == "1",
                DiscussCaseManagement_Options = xElem.Element("DiscussCaseManagement_Options").Value == "1",
                DiscussTestResults = xElem.Element("DiscussTestResults").Value == "1",
                IndependentVisualizations = int.Parse(xElem.Element("IndependentVisualizations").Value),
                IVFluids = xElem.Element("IVFluids").Value == "1",
                JointInjection = xElem.Element("JointInjection").Value == "1",
                LabProcedures = int.Parse(xElem.Element("LabProcedures").Value),
                MedicalProcedures = int.Parse(xElem.Element("MedicalProcedures").Value),
                OpenProcedure = xElem.Element("OpenProcedure").Value == "1",
                OrderNoSummary = xElem.Element("OrderNoSummary").Value == "1",
                OrderSummary = xElem.Element("OrderSummary").Value == "1",
                Other = xElem.Element("Other").Value == "1",
                PatientEducation = xElem.Element("PatientEducation").Value == "1",
                PhysicalTherapy = xElem.Element("PhysicalTherapy").Value == "1",
                PhysiologicMonitoring = xElem.Element("PhysiologicMonitoring").Value == "1",
                ProblemsEvident = int.Parse(xElem.Element("ProblemsEvident").Value),
                RadiationTherapy = xElem.Element("RadiationTherapy").Value == "1",
                RadiologyProcedures = int.Parse(xElem.Element("RadiologyProcedures").Value),
                DecisionProblems = xElem.Element("DecisionProblems").Value != "" ? Convert.FromBase64String(xElem.Element("DecisionProblems").Value) : null,
                DecisionRisk = xElem.Element("DecisionRisk").Value != "" ? Convert.FromBase64String(xElem.Element("DecisionRisk").Value) : null

            };
        }

        /// <summary>
        /// Writes orig into an entity and returns it as iVisitTrailblazerDecision. A given dest is
        /// reused; otherwise a new OfficeServer or OfficeServerSqlite entity is created according
        /// to isOfficeServer. A null orig always yields null.
        /// </summary>
        public static iVisitTrailblazerDecision CopyProperties(clsVisitTrailblazerDecisionData orig, object dest, string visitID, bool isOfficeServer = true)
        {
            if (dest != null)
            {
                // orig == null here goes through this class's == with a null interface, which is
                // true only when orig itself is null.
                if (orig == (iVisitTrailblazerDecision)null)
                {
                    // Only the local parameter is cleared; the caller's object is untouched, and
                    // the check below returns null.
                    dest = null;
                }
            }
            else if (orig != (iVisitTrailblazerDecision)null)
            {
                // With no dest given, the flag picks which entity type is created.
                if (isOfficeServer)
                {
                    dest = new OfficeServer.VisitTrailblazerDecision();
                }
                else
                {
                    dest = new OfficeServerSqlite.VisitTrailblazerDecision();
                }
            }
            // Covers a null orig and a null dest alike, whichever branch above ran.
            if ((dest == null) || (orig == (iVisitTrailblazerDecision)null))
            {
                return null;
            }
            
            // dest is cast to the type chosen by isOfficeServer, so an entity of the other type
            // throws InvalidCastException. The cast and the bool-before-string argument order
            // select the private overload rather than this method.
            if(isOfficeServer)
            {
                return CopyProperties(orig, (OfficeServer.VisitTrailblazerDecision)dest, isOfficeServer, visitID);
            }
            else
            {
                return CopyProperties(orig, (OfficeServerSqlite.VisitTrailblazerDecision)dest, isOfficeServer, visitID);
            }
        }

        /// <summary>
        /// Assigns every field onto dest and returns the same instance. Counts of -1 become null,
        /// e.g. ProblemsEvident -1 gives null and 2 gives 2, undoing the mapping in the entity
        /// casts.
        /// </summary>
        private static iVisitTrailblazerDecision CopyProperties(clsVisitTrailblazerDecisionData orig, iVisitTrailblazerDecision dest, bool isOfficeServer, string visitID)
        {
            // The key comes from the caller, so a record can be written under a visit other than
            // orig.VisitID.
            dest.VisitID = visitID;
            dest.AdmitHospital = orig.AdmitHospital;
            dest.ClosedTreatment = orig.ClosedTreatment;
            dest.ComplexInsulin = orig.ComplexInsulin;
            dest.ConservativeMeasures = orig.ConservativeMeasures;
            dest.DiscussCaseDataReviewed = orig.DiscussCaseDataReviewed;
            dest.DiscussCaseManagement_Options = orig.DiscussCaseManagement_Options;
            dest.DiscussTestResults = orig.DiscussTestResults;
            dest.IndependentVisualizations = orig.IndependentVisualizations == -1 ? (int?)null : orig.IndependentVisualizations;
            dest.IVFluids = orig.IVFluids;
            dest.JointInjection = orig.JointInjection;
            dest.LabProcedures = orig.LabProcedures == -1 ? (int?)null : orig.LabProcedures;
            dest.MedicalProcedures = orig.MedicalProcedures == -1 ? (int?)null : orig.MedicalProcedures;
            dest.OpenProcedure = orig.OpenProcedure;
            dest.OrderNoSummary = orig.OrderNoSummary;
            dest.OrderSummary = orig.OrderSummary;
            dest.Other = orig.Other;
            dest.PatientEducation = orig.PatientEducation;
            dest.PhysicalTherapy = orig.PhysicalTherapy;
            dest.PhysiologicMonitoring = orig.PhysiologicMonitoring;
            dest.ProblemsEvident = orig.ProblemsEvident == -1 ? (int?)null : orig.ProblemsEvident;
            dest.RadiationTherapy = orig.RadiationTherapy;
            dest.RadiologyProcedures = orig.RadiologyProcedures == -1 ? (int?)null : orig.RadiologyProcedures;
            // The arrays are handed over as they are, with no compression or Base64 step.
            dest.DecisionProblems = orig.DecisionProblems;
            dest.DecisionRisk = orig.DecisionRisk;
            return dest;
           
        }

        /// <summary>
        /// Raises PropertyChanged with the name prefixed, e.g. AdmitHospital is reported as
        /// "VisitTrailblazerDecision.AdmitHospital". Handlers that match bare property names
        /// therefore see no match.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("VisitTrailblazerDecision." + propertyName));
            }
        }

        /// <summary>
        /// Runs both arrays through DataConversion.GZipToString and compares the two strings with
        /// ordinal ==. Arrays with different bytes but the same resulting string compare equal.
        /// </summary>
        static bool CompareGZIPFields(byte[] first, byte[] second)
        {
            try
            {
                string strFirst = Mibemex.DataConversion.GZipToString(first);
                string strSecond = Mibemex.DataConversion.GZipToString(second);

                return strFirst == strSecond;
            }
            catch
            {
                // Any exception from either conversion makes the fields count as different, so
                // data that fails conversion never compares equal, not even to identical bytes.
                return false;
            }

        }

        /// <summary>
        /// Raised through OnPropertyChanged by every property setter on a real change.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
    
        /// <summary>
        /// Default override of the Equals method for this class
        /// </summary>
        public override bool Equals(object obj)
        {
            // as yields null for other types, including the entity types, so Equals is false for
            // them even when == would be true.
            var obj2 = obj as clsVisitTrailblazerDecisionData;
            // Only the same instance counts as equal here, unlike ==, which compares field
            // contents; two objects holding identical values are not Equals.
            return ((object)obj2 != null) && ((object)obj2 == (object)this);
        }

        /// <summary>
        /// Default override of the GetHashCode
        /// </summary>
        public override int GetHashCode()
        {
            // Folds every backing field into one number with a fixed seed and multiplier; the int
            // arithmetic wraps on overflow in the default unchecked context.
            var hashCode = -1939946768;
            // A null VisitID contributes 0 instead of throwing, since the default comparer hashes
            // null as 0.
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitID);
            hashCode = hashCode * -1521134295 + blnAdmitHospital.GetHashCode();
            hashCode = hashCode * -1521134295 + blnClosedTreatment.GetHashCode();
            hashCode = hashCode * -1521134295 + blnComplexInsulin.GetHashCode();
            hashCode = hashCode * -1521134295 + blnConservativeMeasures.GetHashCode();
            hashCode = hashCode * -1521134295 + blnDiscussCaseDataReviewed.GetHashCode();
            hashCode = hashCode * -1521134295 + blnDiscussCaseManagement_Options.GetHashCode();
            hashCode = hashCode * -1521134295 + blnDiscussTestResults.GetHashCode();
            hashCode = hashCode * -1521134295 + intIndependentVisualizations.GetHashCode();
            hashCode = hashCode * -1521134295 + blnIVFluids.GetHashCode();
            hashCode = hashCode * -1521134295 + blnJointInjection.GetHashCode();
            hashCode = hashCode * -1521134295 + intLabProcedures.GetHashCode();
            hashCode = hashCode * -1521134295 + intMedicalProcedures.GetHashCode();
            hashCode = hashCode * -1521134295 + blnOpenProcedure.GetHashCode();
            hashCode = hashCode * -1521134295 + blnOrderNoSummary.GetHashCode();
            hashCode = hashCode * -1521134295 + blnOrderSummary.GetHashCode();
            hashCode = hashCode * -1521134295 + blnOther.GetHashCode();
            hashCode = hashCode * -1521134295 + blnPatientEducation.GetHashCode();
            hashCode = hashCode * -1521134295 + blnPhysicalTherapy.GetHashCode();
            hashCode = hashCode * -1521134295 + blnPhysiologicMonitoring.GetHashCode();
            hashCode = hashCode * -1521134295 + intProblemsEvident.GetHashCode();
            hashCode = hashCode * -1521134295 + blnRadiationTherapy.GetHashCode();
            hashCode = hashCode * -1521134295 + intRadiologyProcedures.GetHashCode();
            // EqualityComparer<byte[]>.Default hashes arrays by reference, so two arrays with the
            // same bytes generally hash differently, and a null array hashes to 0.
            hashCode = hashCode * -1521134295 + EqualityComparer<byte[]>.Default.GetHashCode(btDecisionProblems);
            hashCode = hashCode * -1521134295 + EqualityComparer<byte[]>.Default.GetHashCode(btDecisionRisk);
            return hashCode;
        }
    }
}
