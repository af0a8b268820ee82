/*
 * Builds the data model for an encounter detail report from a visit summary object and the report
 * preferences. LoadData stores the preference flags, fills report-level and office information,
 * and then calls AddVisits. AddVisits turns each DataRow into a visitStruct through a fixed series
 * of helpers that each write into the same struct by ref: single values, sick or preventive flags,
 * service groups, the attached document, decision level and the decision block for its type,
 * question sets, history lists and exam list. The nested structs and classes only hold report
 * sections; the AMA classes also turn counts and levels into display text. The HasDecision flags
 * record which decision types appeared in any visit, and SickOrPreventativeVisit rescans the
 * shared dataList for every visit.
 */
using Mibemex;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitHistory;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitOtherQuestions;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Provided.Questions;
using Mibemex.DataAccess.Provided.Service_Types;
using Mibemex.DataAccess.Provided.ServiceTypes;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Imaging;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Call LoadData before reading any field, because visits, the header collections and the
    /// decision flags are all filled there. A second LoadData call on the same instance appends
    /// five more header columns and adds more entries to visits, since both lists are added to
    /// rather than replaced.
    /// </summary>
    public class encounterDetailData
    {
        /// <summary>
        /// Created new in LoadData, then GetOfficeData is called once for each office in the
        /// summary. What it holds after several offices depends on that method.
        /// </summary>
        public OfficeInformation officeData;

        /// <summary>
        /// Rebuilt in LoadData. The date range, visit count, page-number flag and calculation type
        /// are copied from the summary, and the title is fixed.
        /// </summary>
        public ReportInformation reportData;

        /// <summary>
        /// Gets one entry per row of dataList.visits, in row order. Each entry is a struct copy
        /// taken after every helper has written to it.
        /// </summary>
        public List<visitStruct> visits = new List<visitStruct>();

        /// <summary>
        /// Set by a direct cast in LoadData. Passing an object of another type throws
        /// InvalidCastException, which is not one of the four exception types LoadData wraps.
        /// </summary>
        private Mibemex.DataAccess.Office.VisitSummaries.VisitSummaryObject dataList;

        /// <summary>
        /// Replaced as a whole by LoadDataUtilities.AddPageHeaderText in LoadData, so the empty
        /// dictionary created here only lasts until then.
        /// </summary>
        public Dictionary<string, string> pageHeaderText = new Dictionary<string, string>();

        /// <summary>
        /// Replaced by LoadDataUtilities.AddPageHeaderWidth in LoadData. It is paired with
        /// pageHeaderText by key.
        /// </summary>
        public Dictionary<string, float> pageHeaderWidth = new Dictionary<string, float>();

        /// <summary>
        /// LoadData appends PatID, Pt. Name, Sex, Visit Dt and Audit Dt in that order.
        /// </summary>
        public List<string> headerColumns = new List<string>();

        /// <summary>
        /// The preferences object as passed to LoadData. Its ShowServiceStatus flag may have been
        /// switched off by LoadData if the service status data could not be filled.
        /// </summary>
        public ReportInformation.ReportPreferences ReportPreferences;

        /// <summary>
        /// Copied from SplitEncounterDetailMDM in LoadData.
        /// </summary>
        public bool SplitDecisionSubcategories;

        /// <summary>
        /// Set to true by AddVisits when any visit has decision type 3. It is never set back to
        /// false here.
        /// </summary>
        public bool HasDecisionAMA;

        /// <summary>
        /// Set to true by AddVisits for any visit whose decision type is neither 2 nor 3, so an
        /// unset type of 0 also sets it.
        /// </summary>
        public bool HasDecisionMarshfield;

        /// <summary>
        /// Set to true by AddVisits when any visit has decision type 2.
        /// </summary>
        public bool HasDecisionTB;

        /// <summary>
        /// Copied from SkipEmptyHxEx. AddSingleValues consults it only for visits dated before
        /// 2023, because later visits are always treated as skippable.
        /// </summary>
        private bool SkipEmptyHistoryExam;

        /// <summary>
        /// Is true only when the preference asked for service status and
        /// clsServiceStatus.FillServiceStatusData(0) returned without throwing. AddSingleValues
        /// reads it to decide whether to add a patient-status suffix.
        /// </summary>
        private bool ShowServiceStatus;

        /// <summary>
        /// Starts as the reason passed to LoadData. AddVisits then puts an edit line built from the
        /// first visit in front of it, or sets it to that line plus None Entered when the reason is
        /// empty. A null reason stays null.
        /// </summary>
        public string AuditReasonText;

        /// <summary>
        /// Filled by LoadCMSAmountComplexity from CMSDecision. review70000 comes from
        /// ReviewRadiology, review80000 from ReviewLabTests, review90000 from ReviewMedicine, and
        /// decisionOld from DiscussOldRecords. level is text for DataLevel values 1 to 4 and empty
        /// otherwise.
        /// </summary>
        public struct CMSAmountComplexityStruct
        {
            public bool review80000;

            public bool review70000;

            public bool review90000;

            public bool discussion;

            public bool independent;

            public bool decisionOld;

            public bool reviewOld;

            public string level;
        }

        /// <summary>
        /// Copied one field at a time from TrailblazerDecision by LoadTBAmountComplexity. The four
        /// int fields are counts and the bools are taken over unchanged.
        /// </summary>
        public struct TrailblazerAmountComplexityStruct
        {
            public bool discussTestResults;

            public bool discussCaseDataReviewed;

            public bool physiologicMonitoring;

            public bool orderNoSummary;

            public bool orderSummary;

            public int labProcedures;

            public int radiologyProcedures;

            public int medicalProcedures;

            public int independentVisualizations;
        }

        /// <summary>
        /// Filled by the LoadRisks overloads, which sort element descriptions into the lists by
        /// category id and set riskLevel from the highest element level. The byte-array overload
        /// writes title-case level text, and the XElement overload writes upper-case text.
        /// </summary>
        public struct RiskStruct
        {
            public List<string> managementOptions;

            public List<string> diagnosticProcedures;

            public List<string> presentingProblems;

            public List<string> amaRisks;

            public string riskLevel;
        }

        /// <summary>
        /// Is a class, so AddVisits must create it and its problems and data objects with new
        /// before AddAMAMedicalDecisionData writes into them. Copies of the visit struct share the
        /// same instance.
        /// </summary>
        public class AMAReportDecision
        {
            /// <summary>
            /// Counts per problem category, copied from AMADecision. The Text properties turn each
            /// count into a report line.
            /// </summary>
            public AMAReportProblem problems;

            public AMAReportDataItems data;

            /// <summary>
            /// Filled by the XElement overload of LoadRisks from AMADecision.Risk, so its riskLevel
            /// is upper case. The riskLevel field below is set separately from
            /// AMADecision.RiskLevel.
            /// </summary>
            public RiskStruct risks;

            /// <summary>
            /// Title-case text for AMADecision.RiskLevel 1 to 4. Any other value gives an empty
            /// string.
            /// </summary>
            public string riskLevel;
        }

        /// <summary>
        /// Each Text property prints the count and then a label. The label is plural when the count
        /// is above 1, and a count of 4 or more prints as 4+.
        /// </summary>
        public class AMAReportProblem
        {
            public int SelfLimited;

            public int StableChronic;

            public int AcuteUncomplicated;

            public int StableAcute;

            public int AcuteUncomplicatedHospital;

            public int ChronicExacerbated;

            public int UndiagnosedNew;

            public int AcuteSystemic;

            public int AcuteComplicated;

            public int ChronicSevere;

            public int AcuteThreat;

            public int MultipleMorbidities;

            /// <summary>
            /// Written only by the level setter. It stays empty until level is assigned and goes
            /// back to empty for null or unmapped values.
            /// </summary>
            public string strLevel = string.Empty;

            /// <summary>
            /// Worked cases: a count of 0 gives 0 Self-limited or minor problem, 1 gives the same
            /// singular form, 3 gives 3 Self-limited or minor problems, and 7 gives 4+ Self-limited
            /// or minor problems. A negative count falls to the singular branch with its sign.
            /// </summary>
            public string SelfLimitedText
            {
                get
                {
                    if (this.SelfLimited > 1)
                    {
                        return ((this.SelfLimited >= 4) ? "4+" : this.SelfLimited.ToString()) + " Self-limited or minor problems";
                    }
                    return this.SelfLimited.ToString() + " Self-limited or minor problem";
                }
            }

            public string StableChronicText
            {
                get
                {
                    if (this.StableChronic > 1)
                    {
                        return ((this.StableChronic >= 4) ? "4+" : this.StableChronic.ToString()) + " Stable chronic illnesses";
                    }
                    return this.StableChronic.ToString() + " Stable chronic illness";
                }
            }

            public string AcuteUncomplicatedText
            {
                get
                {
                    if (this.AcuteUncomplicated > 1)
                    {
                        return ((this.AcuteUncomplicated >= 4) ? "4+" : this.AcuteUncomplicated.ToString()) + " Acute, uncomplicated illnesses or injuries";
                    }
                    return this.AcuteUncomplicated.ToString() + " Acute, uncomplicated illness or injury";
                }
            }

            public string StableAcuteText
            {
                get
                {
                    if (this.StableAcute > 1)
                    {
                        return ((this.StableAcute >= 4) ? "4+" : this.StableAcute.ToString()) + " Stable acute illnesses";
                    }
                    return this.StableAcute.ToString() + " Stable acute illness";
                }
            }

            public string AcuteUncomplicatedHospitalText
            {
                get
                {
                    if (this.AcuteUncomplicatedHospital > 1)
                    {
                        // The 4+ cap and the plural switch follow the same rule as the other
                        // problem texts. Only the wording differs.
                        return ((this.AcuteUncomplicatedHospital >= 4) ? "4+" : this.AcuteUncomplicatedHospital.ToString()) + " Acute, uncomplicated illnesses or injuries requiring hospital inpatient or observation level of care";
                    }
                    return this.AcuteUncomplicatedHospital.ToString() + " Acute, uncomplicated illness or injury requiring hospital inpatient or observation level of care";
                }
            }

            public string ChronicExacerbatedText
            {
                get
                {
                    if (this.ChronicExacerbated > 1)
                    {
                        return ((this.ChronicExacerbated >= 4) ? "4+" : this.ChronicExacerbated.ToString()) + " Chronic illnesses with exacerbation, progression, or side effects of treatment";
                    }
                    return this.ChronicExacerbated.ToString() + " Chronic illness with exacerbation, progression, or side effects of treatment";
                }
            }

            public string UndiagnosedNewText
            {
                get
                {
                    if (this.UndiagnosedNew > 1)
                    {
                        return ((this.UndiagnosedNew >= 4) ? "4+" : this.UndiagnosedNew.ToString()) + " Undiagnosed new problems with uncertain prognoses";
                    }
                    return this.UndiagnosedNew.ToString() + " Undiagnosed new problem with uncertain prognosis";
                }
            }

            public string AcuteSystemicText
            {
                get
                {
                    if (this.AcuteSystemic > 1)
                    {
                        return ((this.AcuteSystemic >= 4) ? "4+" : this.AcuteSystemic.ToString()) + " Acute illnesses with systemic symptoms";
                    }
                    return this.AcuteSystemic.ToString() + " Acute illness with systemic symptoms";
                }
            }

            public string AcuteComplicatedText
            {
                get
                {
                    if (this.AcuteComplicated > 1)
                    {
                        return ((this.AcuteComplicated >= 4) ? "4+" : this.AcuteComplicated.ToString()) + " Acute complicated injuries";
                    }
                    return this.AcuteComplicated.ToString() + " Acute complicated injury";
                }
            }

            public string ChronicSevereText
            {
                get
                {
                    if (this.ChronicSevere > 1)
                    {
                        return ((this.ChronicSevere >= 4) ? "4+" : this.ChronicSevere.ToString()) + " Chronic illnesses with severe exacerbation, progression, or side effects of treatment";
                    }
                    return this.ChronicSevere.ToString() + " Chronic illness with severe exacerbation, progression, or side effects of treatment";
                }
            }

            public string AcuteThreatText
            {
                get
                {
                    if (this.AcuteThreat > 1)
                    {
                        return ((this.AcuteThreat >= 4) ? "4+" : this.AcuteThreat.ToString()) + " Acute or chronic illnesses or injuries that pose a threat to life or bodily function";
                    }
                    return this.AcuteThreat.ToString() + " Acute or chronic illness or injury that poses a threat to life or bodily function";
                }
            }

            public string MultipleMorbiditiesText
            {
                get
                {
                    if (this.MultipleMorbidities > 1)
                    {
                        // The wording uses Morbidities in the plural for counts of 2 and above,
                        // and counts of 4 or more print as 4+.
                        return ((this.MultipleMorbidities >= 4) ? "4+" : this.MultipleMorbidities.ToString()) + " Morbidities requiring intensive management";
                    }
                    return this.MultipleMorbidities.ToString() + " Morbidity requiring intensive management";
                }
            }

            /// <summary>
            /// Write-only: the byte is not stored, only its text. 1 to 4 map to Minimal, Low,
            /// Moderate and High. Null, 0 and anything above 4 leave strLevel empty, which differs
            /// from AMAReportDataItems, where 0 means None.
            /// </summary>
            public byte? level
            {
                set
                {
                    if (value.HasValue)
                    {
                        switch (value.GetValueOrDefault())
                        {
                            case 1:
                                this.strLevel = "Minimal";
                                return;
                            case 2:
                                this.strLevel = "Low";
                                return;
                            case 3:
                                this.strLevel = "Moderate";
                                return;
                            case 4:
                                this.strLevel = "High";
                                return;
                        }
                    }
                    // Reached for null and for any value the switch does not return on.
                    this.strLevel = string.Empty;
                }
            }
        }

        /// <summary>
        /// The three counts print with a 3+ cap instead of 4+. The three bools only decide whether
        /// a caller shows the fixed texts below.
        /// </summary>
        public class AMAReportDataItems
        {
            public int NoteReview;

            public int TestReview;

            public int TestOrder;

            public bool Historian;

            public bool Interpretation;

            public bool Discussion;

            /// <summary>
            /// Backing store for level. It keeps null as null even though the getter hides that.
            /// </summary>
            private byte? btLevel;

            /// <summary>
            /// Set only through the level setter. It starts empty.
            /// </summary>
            public string strLevel = string.Empty;

            /// <summary>
            /// Worked cases: 1 gives 1 Prior external note source reviewed, 2 gives 2 Prior
            /// external note sources reviewed, and 5 gives 3+ Prior external note sources reviewed.
            /// </summary>
            public string NoteReviewText
            {
                get
                {
                    if (this.NoteReview > 1)
                    {
                        return ((this.NoteReview >= 3) ? "3+" : this.NoteReview.ToString()) + " Prior external note sources reviewed";
                    }
                    return this.NoteReview.ToString() + " Prior external note source reviewed";
                }
            }

            /// <summary>
            /// Uses the same rule as NoteReviewText: plural above 1, and 3 or more shown as 3+.
            /// </summary>
            public string TestReviewText
            {
                get
                {
                    if (this.TestReview > 1)
                    {
                        return ((this.TestReview >= 3) ? "3+" : this.TestReview.ToString()) + " Unique test results reviewed";
                    }
                    return this.TestReview.ToString() + " Unique test result reviewed";
                }
            }

            /// <summary>
            /// Uses the same rule: for example 3 gives 3+ Unique tests ordered, and 0 gives 0
            /// Unique test ordered.
            /// </summary>
            public string TestOrderText
            {
                get
                {
                    if (this.TestOrder > 1)
                    {
                        return ((this.TestOrder >= 3) ? "3+" : this.TestOrder.ToString()) + " Unique tests ordered";
                    }
                    return this.TestOrder.ToString() + " Unique test ordered";
                }
            }

            /// <summary>
            /// The three texts are constants. They do not read Historian, Interpretation or
            /// Discussion, so the caller must check those flags before printing them.
            /// </summary>
            public string HistorianText => "- Assessment requiring an independent historian";

            public string InterpretationText => "- Independent interpretation of a test performed by another physician/other qualified health care professional";

            public string DiscussionText => "- Discussion of management or test interpretation with external physician/other qualified health care professional/appropriate source";

            /// <summary>
            /// The getter returns GetValueOrDefault, so a stored null reads back as 0, not null,
            /// while strLevel stays empty. Setting 0 gives None, and 2 gives Limited.
            /// </summary>
            public byte? level
            {
                get
                {
                    return this.btLevel.GetValueOrDefault();
                }
                set
                {
                    this.btLevel = value;
                    if (value.HasValue)
                    {
                        switch (value.GetValueOrDefault())
                        {
                            case 0:
                                this.strLevel = "None";
                                return;
                            case 1:
                                this.strLevel = "Minimal";
                                return;
                            case 2:
                                this.strLevel = "Limited";
                                return;
                            case 3:
                                this.strLevel = "Moderate";
                                return;
                            case 4:
                                this.strLevel = "Extensive";
                                return;
                        }
                    }
                    // Reached for null and for values above 4. btLevel has already been stored by
                    // then.
                    this.strLevel = string.Empty;
                }
            }
        }

        /// <summary>
        /// Filled by AddCMSMedicalDecisionData. self comes from NumberOfDiagnosis and
        /// establishedInadequately from EstablishedFailing. level is text for OptionLevel, where 3
        /// reads Multiple rather than Moderate.
        /// </summary>
        public struct ManagementMarshfieldStruct
        {
            public int self;

            public int establishedImproved;

            public int establishedInadequately;

            public int newProblemNoWorkUp;

            public int newProblemAdditionalWorkUp;

            public string level;
        }

        /// <summary>
        /// One flag for each boolean of TrailblazerDecision, copied by AddTBMedicalDecisionData.
        /// The field name discussCaseMaganagement_Options is spelled as it stands.
        /// </summary>
        public struct ManagementTrailblazerStruct
        {
            public bool openProcedure;

            public bool physicalTherapy;

            public bool closedTreatment;

            public bool IVFluids;

            public bool complexInsulin;

            public bool conservativeMeasures;

            public bool radiationTherapy;

            public bool jointInjection;

            public bool patientEducation;

            public bool admitHospital;

            public bool discussCaseMaganagement_Options;

            public bool other;
        }

        /// <summary>
        /// Lookup entry that LoadRisks builds for each provided and office risk element. It holds
        /// the category id as a string, the description and a numeric level.
        /// </summary>
        private struct riskElementData
        {
            public string typeId;

            public string description;

            public int level;

            /// <summary>
            /// A null level becomes 0, and 0 never raises the maximum in LoadRisks, so such
            /// elements are listed but do not affect the risk level text.
            /// </summary>
            public riskElementData(string id, string text, int? _level = null)
            {
                this.typeId = id;
                this.description = text;
                if (_level.HasValue)
                {
                    this.level = _level.Value;
                }
                else
                {
                    this.level = 0;
                }
            }
        }

        /// <summary>
        /// The two lists are parallel: question[i] is answered by answer[i]. Every writer here adds
        /// to both lists in step.
        /// </summary>
        public struct QAStruct
        {
            public List<string> question;

            public List<string> answer;
        }

        /// <summary>
        /// Each entry of problems is a three-string array of the Problem, PlausibleDiagnoses and
        /// NewOrCurrentDrugs attributes of one XML row.
        /// </summary>
        public struct TrailblazerStruct
        {
            public TrailblazerAmountComplexityStruct amountComplexity;

            public RiskStruct risks;

            public List<string[]> problems;

            public ManagementTrailblazerStruct TrailblazerManagement;
        }

        /// <summary>
        /// riskLevel is taken from CMSDecision.RiskLevel. risks.riskLevel is worked out separately
        /// from the matched elements, so the two can differ.
        /// </summary>
        public struct marshfieldStruct
        {
            public ManagementMarshfieldStruct MarshfieldManagement;

            public CMSAmountComplexityStruct amountComplexity;

            public RiskStruct risks;

            public string riskLevel;
        }

        /// <summary>
        /// Filled in AddVisits from HistoryLevels and from history items. chronicDiseaseCount and
        /// chiefComplaint come from the two special element ids, 42 and 41.
        /// </summary>
        public struct PFSHStruct
        {
            public string HPILevel;

            public string ROSLevel;

            public string PFSHLevel;

            public List<string> HPIList;

            public List<string> ROSList;

            public List<string> SocialList;

            public List<string> PastList;

            public List<string> FamilyList;

            public string chronicDiseaseCount;

            public bool chiefComplaintIsDocumented;

            public string chiefComplaint;
        }

        /// <summary>
        /// A value type: each helper receives it by ref, so its writes reach the local tempStruct
        /// that is finally added to visits. Copying it and editing the copy does not change the
        /// list entry, but reference fields such as lists, amaDecision and attachedDocument stay
        /// shared between copies.
        /// </summary>
        public struct visitStruct
        {
            /// <summary>
            /// Cast to float from visitData.FeeConversionFactor in AddSingleValues.
            /// </summary>
            public float conversionFactorPercentage;

            /// <summary>
            /// Taken from visitData.PatientID when a patient object exists, otherwise from the Pat.
            /// ID column. It stays null when both are missing.
            /// </summary>
            public string patientID;

            /// <summary>
            /// Service type text from the row. It may get a New Patient or Established Patient
            /// suffix, and GetHistoryType and the AWV height rewrite later search it for codes.
            /// </summary>
            public string serviceType;

            /// <summary>
            /// Text from clsServiceTypesData.GetTimeType for the TimeTypeID column, or for 0 when
            /// the column does not parse.
            /// </summary>
            public string TimeType;

            /// <summary>
            /// Raw Decision column. AddMedicalDecisionLevel copies the same column into
            /// decisionLevel.
            /// </summary>
            public string decision;

            public string ReviewerCode;

            /// <summary>
            /// DC when Final.DC is true, otherwise empty.
            /// </summary>
            public string DC;

            /// <summary>
            /// Met only when MetIncidentToRequirements is true. Null and false both give Not Met.
            /// </summary>
            public string incidentTo;

            /// <summary>
            /// Raw TeachingCode. AddTeachingPhysicianQA turns * into Not Met.
            /// </summary>
            public string teachingPhysicianCode;

            public string SplitSharedCode;

            public string ProviderCode;

            public string variance;

            public string patient;

            public string provider;

            public string reviewer;

            public string resident;

            public string additionalProvider;

            public string specialty;

            public string payor;

            public string requester;

            public string office;

            public string officeID;

            /// <summary>
            /// Copied from visitData.VisitDate. Its year decides ServiceHasSkippableHxEx.
            /// </summary>
            public DateTime visitDate;

            /// <summary>
            /// Short date string in the current culture.
            /// </summary>
            public string auditDate;

            /// <summary>
            /// Either the object's DOB string or a short date parsed from the DOB column. It is
            /// cleared when it parses to DateTime.MinValue.
            /// </summary>
            public string dateOfBirth;

            /// <summary>
            /// New or Established, from IsNewPatient.
            /// </summary>
            public string status;

            public string examTypeID;

            public string providerID;

            public string specialtyID;

            public string reviewerID;

            public string residentID;

            public string additionalProviderID;

            public string requestingProviderID;

            public string notes;

            /// <summary>
            /// A non-empty value marks this visit as preventive. Another row naming this visitID
            /// here marks that other visit as sick.
            /// </summary>
            public string childVisitID;

            public string providerMod;

            public string reviewerMod;

            public string providerDiagnosis;

            public string reviewerDiagnosis;

            public string userProcedure;

            public string providerProcedure;

            public string userProcedureMod;

            public string providerProcedureMod;

            public string visitID;

            public string notesHTML;

            public string gender;

            public string faceToFace;

            public string counseling;

            public string prolongedFaceToFace;

            public string psychotherapyFaceToFace;

            public string clinicalStaff;

            public string prolongedClinicalStaff;

            public string feeSchedule;

            /// <summary>
            /// From the Diff column through ParseFloat, so text that does not parse becomes 0.
            /// </summary>
            public float feeDifference;

            /// <summary>
            /// Parsed from the ProviderFee column with LoadDataUtilities.ParseDecimalCurrency. The
            /// RVU fields use ParseDecimal instead.
            /// </summary>
            public decimal providerFee;

            public decimal userFee;

            public decimal providerRVU;

            public decimal userRVU;

            /// <summary>
            /// From the Points column through ParseInt, so 0 when the text does not parse as an
            /// integer.
            /// </summary>
            public int points;

            public int proceduresTotal;

            public int proceduresAccurate;

            public int diagnosisTotal;

            public int diagnosisAccurate;

            public string examLevel;

            public string examType;

            public string decisionLevel;

            /// <summary>
            /// Copied from Final.DecisionTypeID. 2 selects the Trailblazer block, 3 the AMA block,
            /// and any other value the Marshfield block.
            /// </summary>
            public int decisionType;

            public string decisionTypeText;

            public bool isSickVisit;

            public bool isPreventativeVisit;

            public string consultationRequirementsLevel;

            /// <summary>
            /// Result of GetHistoryType. The values 1 and 2 make AddVisits fill IPPEQA.
            /// </summary>
            public int historyType;

            public string historyLevel;

            /// <summary>
            /// True when visitData.HistoryUnobtainable is present. In that case the reason text is
            /// copied, and otherwise the reason is an empty string.
            /// </summary>
            public bool historyIsUnobtainable;

            public string historyUnobtainableReason;

            public AttachedDocumentLoadUtilities attachedDocument;

            public OtherQuestionSet otherQuestions;

            /// <summary>
            /// Descriptions of exam elements whose exam type matches the final exam type. It is
            /// empty, not null, when there are none.
            /// </summary>
            public List<string> examList;

            public bool hasIncidentToRequirements;

            public bool hasConsultRequirements;

            public bool hasTeachingPhysician;

            public bool hasMedicalNecessity;

            /// <summary>
            /// Declared for incident-to answers. AddIncidentQA sets only hasIncidentToRequirements.
            /// </summary>
            public QAStruct incidentToRequirementsQA;

            public QAStruct consultRequirementsQA;

            public QAStruct TeachingPhysicianQA;

            /// <summary>
            /// Filled by AddMedicalNecessityQA. Its lists stay null when no answers exist.
            /// </summary>
            public QAStruct medicalNecessityQA;

            public TrailblazerStruct trailblazer;

            public marshfieldStruct marshfield;

            public AMAReportDecision amaDecision;

            /// <summary>
            /// Holds the question data for the IPPE or AWV set, or one empty question and answer
            /// when the visit has history type 1 or 2 but no such data.
            /// </summary>
            public QAStruct IPPEQA;

            /// <summary>
            /// Set when any history item of type 6 to 10 or 16 is added.
            /// </summary>
            public bool hasIPPEHistory;

            /// <summary>
            /// Set when any history item of type 11 to 15 or 17 to 21 is added.
            /// </summary>
            public bool hasAWVHistory;

            /// <summary>
            /// Set in AddSingleValues from the visit year, the service type id and
            /// SkipEmptyHistoryExam. It gates both skip flags below.
            /// </summary>
            public bool ServiceHasSkippableHxEx;

            /// <summary>
            /// True only when the service is skippable, the History column is empty and, if
            /// HistoryLevels exists, all three of its levels are empty too.
            /// </summary>
            public bool SkipEmptyHistory;

            public bool SkipEmptyExam;

            /// <summary>
            /// Keyed by procedure ordinal, with one entry per distinct ordinal.
            /// </summary>
            public Dictionary<int, LoadVisitData.ProcessedServicesData> services;

            public PFSHStruct PFSHLists;

            public IPPEListsStruct IPPELists;

            public AWVListsStruct AWVLists;
        }

        /// <summary>
        /// Every list is created for each visit in AddVisits, so none is null. They are filled from
        /// history items with type ids 6 to 10 and 16.
        /// </summary>
        public struct IPPEListsStruct
        {
            public List<string> HistoryList;

            public List<string> RequiredScreeningList;

            public List<string> EndOfLifePlanningList;

            public List<string> ExamComponenetsRequiredList;

            public List<string> EducationCounselingAndReferralsList;

            public List<string> ReviewPotentialRiskFactorsList;
        }

        /// <summary>
        /// Created for each visit and filled from history items with type ids 11 to 15 and 17 to
        /// 21. Field names such as PotentialRiskFacorsList are spelled as they stand.
        /// </summary>
        public struct AWVListsStruct
        {
            public List<string> HealthRiskAssessmentList;

            public List<string> PotentialRiskFacorsList;

            public List<string> AssessmentList;

            public List<string> CounselBeneficiaryList;

            public List<string> PersonalizedHealthAdviceList;

            public List<string> FunctionalAbilityLevelSafetyList;

            public List<string> CognitiveImpairmentList;

            public List<string> EstablishMedicalFamilyHistoryList;

            public List<string> ProvidersAndSuppliersList;

            public List<string> RiskFactorsAndConditionsList;
        }

        /// <summary>
        /// isTransportingNeonate is nullable, so it can hold an unanswered state besides true and
        /// false.
        /// </summary>
        public struct NeonateStruct
        {
            public QAStruct transportingOrHypothermic;

            public bool? isTransportingNeonate;
        }

        /// <summary>
        /// Steps run in a fixed order: store the preferences and probe service status, cast the
        /// summary, fill report and office data and the headers, then load visits.
        /// NullReferenceException, MissingFieldException, OutOfMemoryException and FormatException
        /// are rethrown wrapped with a message. Any other exception passes out unwrapped.
        /// </summary>
        public void LoadData(object visitSummariesObject, bool ShowDocuments, ReportInformation.ReportPreferences reportPreferences, string AuditReason = null)
        {
            try
            {
                this.ReportPreferences = reportPreferences;
                this.AuditReasonText = AuditReason;
                this.SkipEmptyHistoryExam = reportPreferences.SkipEmptyHxEx;
                // FillServiceStatusData(0) acts as the check: any exception it throws turns
                // service status off instead of failing the report.
                if (reportPreferences.ShowServiceStatus)
                {
                    try
                    {
                        clsServiceStatus.FillServiceStatusData(0);
                    }
                    catch
                    {
                        // Writes to the parameter, and the field assignment below reads the
                        // parameter, so the flag picks up the change. Whether the caller's object
                        // changes too depends on whether ReportPreferences is a class or a struct.
                        reportPreferences.ShowServiceStatus = false;
                    }
                }
                this.ShowServiceStatus = reportPreferences.ShowServiceStatus;
                this.SplitDecisionSubcategories = reportPreferences.SplitEncounterDetailMDM;
                // The cast must come before any dataList access below. A null visitSummariesObject
                // casts to null and then fails at the next line with a NullReferenceException,
                // which is wrapped.
                dataList = (Mibemex.DataAccess.Office.VisitSummaries.VisitSummaryObject)visitSummariesObject;
                this.reportData = new ReportInformation();
                this.reportData.displayPageNumbers = this.dataList.blnDisplayPageNumbers;
                // Both dates are formatted with ToShortDateString, so the text follows the current
                // culture.
                this.reportData.dateFrom = this.dataList.fromDate.ToShortDateString();
                this.reportData.dateTo = this.dataList.toDate.ToShortDateString();
                // Counts the summary rows, which is also the number of entries AddVisits will add.
                this.reportData.totalVisits = this.dataList.visits.Count;
                this.reportData.calculationTypeIsEM = this.dataList.blnUserOtherServices;
                this.reportData.sortedBy = "";
                this.reportData.title = "Encounter Detail Report";
                this.officeData = new OfficeInformation();
                foreach (clsOfficesData office in this.dataList.offices)
                {
                    this.officeData.GetOfficeData(office);
                }
                // Both header dictionaries are replaced here, not merged with earlier contents.
                this.pageHeaderText = LoadDataUtilities.AddPageHeaderText();
                this.pageHeaderWidth = LoadDataUtilities.AddPageHeaderWidth();
                this.headerColumns.Add("PatID");
                this.headerColumns.Add("Pt. Name");
                this.headerColumns.Add("Sex");
                this.headerColumns.Add("Visit Dt");
                this.headerColumns.Add("Audit Dt");
                // Must run last because it reads dataList, AuditReasonText, ShowServiceStatus and
                // SkipEmptyHistoryExam, all set above.
                this.AddVisits(ShowDocuments);
            }
            catch (NullReferenceException ex)
            {
                // Keeps the original exception inside originalStackTraceException and adds a
                // message. The same pattern is used for the three catches below.
                throw new originalStackTraceException(ex, "There was a problem retrieving visit information.");
            }
            catch (MissingFieldException ex2)
            {
                throw new originalStackTraceException(ex2, "There was a problem loading data for a visit.");
            }
            catch (OutOfMemoryException ex3)
            {
                throw new originalStackTraceException(ex3, "Out of memory");
            }
            catch (FormatException ex4)
            {
                throw new originalStackTraceException(ex4, "There was a problem with the format of the visit information.");
            }
        }

        /// <summary>
        /// Builds three id lookups once, then turns each row into a visitStruct. The helpers must
        /// run in the order shown because later steps read fields that earlier steps set, such as
        /// visitID, decisionType, otherQuestions and historyLevel.
        /// </summary>
        private void AddVisits(bool ShowDocuments)
        {
            // Element lists come from the GetData cache by name. Each lookup uses Dictionary.Add,
            // so a duplicate id throws ArgumentException, which LoadData does not wrap.
            IEnumerable<Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData> historyElements = MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData>>("HistoryElements");
            Dictionary<int, Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData> historyElementLookup = new Dictionary<int, Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData>();
            foreach (Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData historyElement in historyElements)
            {
                historyElementLookup.Add(historyElement.HistoryElementID, historyElement);
            }
            IEnumerable<Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData> examElements = MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData>>("ExamElements");
            Dictionary<int, Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData> examElementLookup = new Dictionary<int, Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData>();
            foreach (Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData examElement in examElements)
            {
                examElementLookup.Add(examElement.ExamElementID, examElement);
            }
            IEnumerable<Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData> examTypes = MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData>>("ExamTypes");
            Dictionary<int, Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData> examTypeLookup = new Dictionary<int, Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData>();
            foreach (Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData examType in examTypes)
            {
                examTypeLookup.Add(examType.ExamTypeID, examType);
            }
            // Makes the audit reason prefix use the first visit's reviewer and revision date only.
            // After that row, the flag stays true and no later row changes AuditReasonText.
            bool blnFirstRecord = false;
            foreach (DataRow row in this.dataList.visits)
            {
                clsVisitMasterData visitData = (clsVisitMasterData)row["Data"];
                visitStruct tempStruct = default(visitStruct);
                if (!blnFirstRecord && AuditReasonText != null)
                {
                    DateTime revisionDate = visitData.RevisionDate;
                    // The revision date is formatted twice, once as MM/dd/yyyy and once as
                    // HH:mm:ss, and the text ends with for reason: followed by the entered reason.
                    string strText = string.Format("Visit Edited by {0} on {1:MM/dd/yyyy} at {2:HH:mm:ss} UTC for reason: ", visitData.ReviewerName, revisionDate, revisionDate);
                    // An empty reason becomes None Entered. A null reason never gets here because
                    // of the outer check, so it stays null.
                    if (string.IsNullOrEmpty(AuditReasonText))
                    {
                        AuditReasonText = strText + "None Entered";
                    }
                    else
                    {
                        AuditReasonText = strText + AuditReasonText;
                    }
                    blnFirstRecord = true;
                }
                // AddSingleValues must come first: SickOrPreventativeVisit compares visitID and
                // childVisitID, and AddTeachingPhysicianQA reads teachingPhysicianCode, all of
                // which it sets.
                this.AddSingleValues(row, ref tempStruct);
                this.SickOrPreventativeVisit(ref tempStruct);
                this.ProcessDiagnosisProceduresTables(row, ref tempStruct);
                if (ShowDocuments)
                {
                    // The document loader is created only when documents are requested. Without
                    // ShowDocuments, attachedDocument stays null.
                    if (tempStruct.attachedDocument == null)
                    {
                        tempStruct.attachedDocument = new AttachedDocumentLoadUtilities();
                    }
                    // A document counts as attached only when AuditedDocumentID is neither null
                    // nor empty. Its name and pages are then copied, with AddPagesAndNotes called
                    // with true.
                    if (visitData.AuditedDocumentID != null && visitData.AuditedDocumentID != "")
                    {
                        tempStruct.attachedDocument.attachedDocumentStruct.attachedDocExists = true;
                        tempStruct.attachedDocument.attachedDocumentStruct.DocumentName = visitData.AuditedDocument.DocumentName;
                        tempStruct.attachedDocument.AddPagesAndNotes(visitData.AuditedDocument.Pages, true);
                    }
                    else
                    {
                        tempStruct.attachedDocument.attachedDocumentStruct.attachedDocExists = false;
                    }
                }
                // Sets decisionType, which the switch below needs to choose a decision block.
                this.AddMedicalDecisionLevel(ref tempStruct, visitData, row);
                switch (tempStruct.decisionType)
                {
                    // The lists are created before the loader runs, so a visit without
                    // TrailblazerDecision data still has empty, non-null risk lists for the
                    // report.
                    case 2:
                        this.HasDecisionTB = true;
                        tempStruct.trailblazer = default(TrailblazerStruct);
                        tempStruct.trailblazer.amountComplexity = default(TrailblazerAmountComplexityStruct);
                        tempStruct.trailblazer.risks = default(RiskStruct);
                        tempStruct.trailblazer.risks.diagnosticProcedures = new List<string>();
                        tempStruct.trailblazer.risks.managementOptions = new List<string>();
                        tempStruct.trailblazer.risks.presentingProblems = new List<string>();
                        tempStruct.trailblazer.risks.amaRisks = new List<string>();
                        if (visitData.TrailblazerDecision != null)
                        {
                            this.AddTBMedicalDecisionData(visitData, ref tempStruct);
                        }
                        break;
                    // AMAReportDecision and its two parts are classes, so they are created with
                    // new here. AddAMAMedicalDecisionData only assigns their fields.
                    case 3:
                        this.HasDecisionAMA = true;
                        tempStruct.amaDecision = new AMAReportDecision();
                        tempStruct.amaDecision.risks = default(RiskStruct);
                        tempStruct.amaDecision.problems = new AMAReportProblem();
                        tempStruct.amaDecision.data = new AMAReportDataItems();
                        tempStruct.amaDecision.risks.diagnosticProcedures = new List<string>();
                        tempStruct.amaDecision.risks.managementOptions = new List<string>();
                        tempStruct.amaDecision.risks.presentingProblems = new List<string>();
                        tempStruct.amaDecision.risks.amaRisks = new List<string>();
                        if (visitData.AMADecision != null)
                        {
                            this.AddAMAMedicalDecisionData(visitData, ref tempStruct);
                        }
                        break;
                    // Catches every type other than 2 and 3, including an unset 0, so
                    // HasDecisionMarshfield becomes true for those visits.
                    default:
                        this.HasDecisionMarshfield = true;
                        tempStruct.marshfield = default(marshfieldStruct);
                        tempStruct.marshfield.MarshfieldManagement = default(ManagementMarshfieldStruct);
                        tempStruct.marshfield.amountComplexity = default(CMSAmountComplexityStruct);
                        tempStruct.marshfield.risks = default(RiskStruct);
                        tempStruct.marshfield.risks.diagnosticProcedures = new List<string>();
                        tempStruct.marshfield.risks.managementOptions = new List<string>();
                        tempStruct.marshfield.risks.presentingProblems = new List<string>();
                        tempStruct.marshfield.risks.amaRisks = new List<string>();
                        if (visitData.CMSDecision != null)
                        {
                            this.AddCMSMedicalDecisionData(visitData, ref tempStruct);
                        }
                        break;
                }
                // The same flag goes into OtherQuestionSet and into the incident-to and consult
                // checks, so any of them can be active regardless of the service type id prefix.
                bool blnProblemWithDocumentation = clsServiceTypesData.CheckProblemWithDocumentation(visitData.ServiceTypeID);
                // Called before every OtherQuestionSet is constructed, once per visit.
                OtherQuestionSet.ResetNamesRetrieved();
                tempStruct.otherQuestions = new OtherQuestionSet(visitData, blnProblemWithDocumentation);
                // These four helpers rely on otherQuestions, which was just created. The teaching
                // helper also relies on teachingPhysicianCode from AddSingleValues.
                this.AddIncidentQA(visitData, ref tempStruct, blnProblemWithDocumentation);
                this.AddConsultQA(visitData, ref tempStruct, blnProblemWithDocumentation);
                this.AddTeachingPhysicianQA(visitData, ref tempStruct);
                this.AddMedicalNecessityQA(visitData, ref tempStruct);
                // History level text comes from the row. An empty value on a skippable service
                // starts SkipEmptyHistory as true, and HistoryLevels may clear it again below.
                tempStruct.historyLevel = row["History"].ToString();
                if (tempStruct.ServiceHasSkippableHxEx && string.IsNullOrEmpty(tempStruct.historyLevel))
                {
                    tempStruct.SkipEmptyHistory = true;
                }
                else
                {
                    tempStruct.SkipEmptyHistory = false;
                }
                // Passes the service type text, whether the service type id as text starts with
                // 4100, and the final history type id. GetHistoryType uses the id only in the 4100
                // case.
                tempStruct.historyType = GetHistoryType(tempStruct.serviceType, visitData.ServiceTypeID.ToString().StartsWith("4100"), visitData.Final.HistoryTypeID);
                if (visitData.HistoryUnobtainable != null)
                {
                    tempStruct.historyIsUnobtainable = true;
                    tempStruct.historyUnobtainableReason = visitData.HistoryUnobtainable.HistoryUnobtainableReason;
                }
                else
                {
                    tempStruct.historyIsUnobtainable = false;
                    tempStruct.historyUnobtainableReason = "";
                }
                // Only history types 1 and 2 take the IPPE question path. Other visits keep IPPEQA
                // at its default, with null lists.
                if (tempStruct.historyType == 1 || tempStruct.historyType == 2)
                {
                    OtherQuestionTypes otherQuestionTypes = default(OtherQuestionTypes);
                    // These three service type IDs pick which IPPE question set to read. Any other
                    // ID keeps no type, and the history level text is left as it is.
                    switch (visitData.ServiceTypeID)
                    {
                        case 28003870:
                            otherQuestionTypes = OtherQuestionTypes.IPPE;
                            break;
                        case 28003880:
                            otherQuestionTypes = OtherQuestionTypes.InitAWV;
                            break;
                        case 28003890:
                            otherQuestionTypes = OtherQuestionTypes.SubsAWV;
                            break;
                    }
                    bool hasIPPEQuestions = false;
                    if (otherQuestionTypes != default(OtherQuestionTypes))
                    {
                        OtherQuestionData questions = tempStruct.otherQuestions.GetQuestions(otherQuestionTypes);
                        if (questions != null)
                        {
                            hasIPPEQuestions = true;
                            tempStruct.IPPEQA = questions.QuestionData;
                        }
                        // For the three listed service types, a Comprehensive history is shown as
                        // Requirements Met and an empty one as Requirements Not Met. Any other
                        // level text is left unchanged.
                        if (tempStruct.historyLevel == "Comprehensive")
                        {
                            tempStruct.historyLevel = "Requirements Met";
                        }
                        else if (tempStruct.historyLevel == "")
                        {
                            tempStruct.historyLevel = "Requirements Not Met";
                        }
                    }
                    // Ensures IPPEQA has one empty question and answer whenever no question data
                    // was found, so the report has a row to print.
                    if (!hasIPPEQuestions && tempStruct.historyType != -1)
                    {
                        tempStruct.IPPEQA = default(QAStruct);
                        tempStruct.IPPEQA.answer = new List<string>();
                        tempStruct.IPPEQA.question = new List<string>();
                        tempStruct.IPPEQA.answer.Add("");
                        tempStruct.IPPEQA.question.Add("");
                    }
                }
                // All lists are created for every visit before the history items are read, so
                // sections stay empty, not null, when a visit has no history.
                tempStruct.PFSHLists.ROSList = new List<string>();
                tempStruct.PFSHLists.HPIList = new List<string>();
                tempStruct.PFSHLists.FamilyList = new List<string>();
                tempStruct.PFSHLists.PastList = new List<string>();
                tempStruct.PFSHLists.SocialList = new List<string>();
                tempStruct.IPPELists.HistoryList = new List<string>();
                tempStruct.IPPELists.RequiredScreeningList = new List<string>();
                tempStruct.IPPELists.EndOfLifePlanningList = new List<string>();
                tempStruct.IPPELists.ExamComponenetsRequiredList = new List<string>();
                tempStruct.IPPELists.EducationCounselingAndReferralsList = new List<string>();
                tempStruct.IPPELists.ReviewPotentialRiskFactorsList = new List<string>();
                tempStruct.AWVLists.HealthRiskAssessmentList = new List<string>();
                tempStruct.AWVLists.PotentialRiskFacorsList = new List<string>();
                tempStruct.AWVLists.AssessmentList = new List<string>();
                tempStruct.AWVLists.CounselBeneficiaryList = new List<string>();
                tempStruct.AWVLists.PersonalizedHealthAdviceList = new List<string>();
                tempStruct.AWVLists.FunctionalAbilityLevelSafetyList = new List<string>();
                tempStruct.AWVLists.CognitiveImpairmentList = new List<string>();
                tempStruct.AWVLists.EstablishMedicalFamilyHistoryList = new List<string>();
                tempStruct.AWVLists.ProvidersAndSuppliersList = new List<string>();
                tempStruct.AWVLists.RiskFactorsAndConditionsList = new List<string>();
                // A non-empty HPI, ROS or PFSH level clears SkipEmptyHistory. The flag stays true
                // only when it was already true and all three levels are empty. When HistoryLevels
                // is null, the earlier value is kept.
                if (visitData.HistoryLevels != null)
                {
                    tempStruct.PFSHLists.HPILevel = visitData.HistoryLevels.HPIValue;
                    tempStruct.PFSHLists.ROSLevel = visitData.HistoryLevels.ROSValue;
                    tempStruct.PFSHLists.PFSHLevel = visitData.HistoryLevels.PFSHValue;
                    if (tempStruct.SkipEmptyHistory && string.IsNullOrEmpty(tempStruct.PFSHLists.HPILevel) && string.IsNullOrEmpty(tempStruct.PFSHLists.ROSLevel) && string.IsNullOrEmpty(tempStruct.PFSHLists.PFSHLevel))
                    {
                        tempStruct.SkipEmptyHistory = true;
                    }
                    else
                    {
                        tempStruct.SkipEmptyHistory = false;
                    }
                }
                // Each item is matched to the history element lookup, then routed by the element's
                // type id into one of the lists.
                if (visitData.History != null)
                {
                    foreach (clsVisitHistoryData historyItem in visitData.History)
                    {
                        // Items whose id is not in the lookup are skipped, so they add nothing to
                        // any list.
                        if (!historyElementLookup.ContainsKey(historyItem.HistoryItemID))
                        {
                            continue;
                        }
                        int historyItemID = historyItem.HistoryItemID;
                        int typeID = historyElementLookup[historyItemID].TypeID;
                        string elementText = historyElementLookup[historyItemID].Element;
                        string historyElementValue = historyItem.HistoryElementValue;
                        int elementID = historyItemID;
                        // Element 41 is stored as the chief complaint and element 42 as the
                        // chronic disease count. Both are handled here and never reach the
                        // type-based routing below.
                        if (elementID != 41)
                        {
                            if (elementID == 42)
                            {
                                // Worked cases: 1 becomes 1 Chronic Disease Reviewed, 2 becomes 2
                                // Chronic Diseases Reviewed, and 3+ becomes 3+ Chronic Diseases
                                // Reviewed. Any other value, such as 0 or an empty string, is
                                // stored as it is.
                                if (historyElementValue == "1")
                                {
                                    historyElementValue += " Chronic Disease Reviewed";
                                }
                                else if (historyElementValue == "2" || historyElementValue == "3+")
                                {
                                    historyElementValue += " Chronic Diseases Reviewed";
                                }
                                tempStruct.PFSHLists.chronicDiseaseCount = historyElementValue;
                                continue;
                            }
                        }
                        else
                        {
                            tempStruct.PFSHLists.chiefComplaint = historyElementValue;
                            tempStruct.PFSHLists.chiefComplaintIsDocumented = true;
                            continue;
                        }
                        // Ids 1 to 8 carry a count. An empty value or -1 drops the item, and any
                        // other value is put in front of the element text; for example, value 2
                        // and element text X give 2 X.
                        if (historyItemID > 0 && historyItemID < 9)
                        {
                            if (string.IsNullOrEmpty(historyElementValue) || !(historyElementValue != "-1"))
                            {
                                continue;
                            }
                            elementText = historyElementValue + " " + elementText;
                        }
                        // Type ids 1 to 5 fill the PFSH lists, 6 to 10 and 16 the IPPE lists, and
                        // 11 to 15 and 17 to 21 the AWV lists. Any other type id is dropped, and
                        // each IPPE or AWV add also sets the matching has flag.
                        switch (typeID)
                        {
                            case 1:
                                tempStruct.PFSHLists.HPIList.Add(elementText);
                                break;
                            case 2:
                                tempStruct.PFSHLists.ROSList.Add(elementText);
                                break;
                            case 3:
                                tempStruct.PFSHLists.PastList.Add(elementText);
                                break;
                            case 4:
                                tempStruct.PFSHLists.FamilyList.Add(elementText);
                                break;
                            case 5:
                                tempStruct.PFSHLists.SocialList.Add(elementText);
                                break;
                            case 6:
                                tempStruct.IPPELists.HistoryList.Add(elementText);
                                tempStruct.hasIPPEHistory = true;
                                break;
                            case 7:
                                tempStruct.IPPELists.RequiredScreeningList.Add(elementText);
                                tempStruct.hasIPPEHistory = true;
                                break;
                            case 8:
                                tempStruct.IPPELists.EndOfLifePlanningList.Add(elementText);
                                tempStruct.hasIPPEHistory = true;
                                break;
                            case 9:
                                tempStruct.IPPELists.ExamComponenetsRequiredList.Add(elementText);
                                tempStruct.hasIPPEHistory = true;
                                break;
                            case 10:
                                tempStruct.IPPELists.EducationCounselingAndReferralsList.Add(elementText);
                                tempStruct.hasIPPEHistory = true;
                                break;
                            case 11:
                                tempStruct.AWVLists.HealthRiskAssessmentList.Add(elementText);
                                tempStruct.hasAWVHistory = true;
                                break;
                            case 12:
                                tempStruct.AWVLists.FunctionalAbilityLevelSafetyList.Add(elementText);
                                tempStruct.hasAWVHistory = true;
                                break;
                            case 13:
                                // For service type text containing G0439, an assessment element
                                // whose text contains Height is replaced by the fixed weight and
                                // blood pressure wording before it is added.
                                if (tempStruct.serviceType.Contains("G0439") && elementText.Contains("Height"))
                                {
                                    elementText = "Weight (or waist circumference, if appropriate) and blood pressure";
                                }
                                tempStruct.AWVLists.AssessmentList.Add(elementText);
                                tempStruct.hasAWVHistory = true;
                                break;
                            case 14:
                                tempStruct.AWVLists.CounselBeneficiaryList.Add(elementText);
                                tempStruct.hasAWVHistory = true;
                                break;
                            case 15:
                                tempStruct.AWVLists.PersonalizedHealthAdviceList.Add(elementText);
                                tempStruct.hasAWVHistory = true;
                                break;
                            case 16:
                                tempStruct.IPPELists.ReviewPotentialRiskFactorsList.Add(elementText);
                                tempStruct.hasIPPEHistory = true;
                                break;
                            case 17:
                                tempStruct.AWVLists.EstablishMedicalFamilyHistoryList.Add(elementText);
                                tempStruct.hasAWVHistory = true;
                                break;
                            case 18:
                                tempStruct.AWVLists.PotentialRiskFacorsList.Add(elementText);
                                tempStruct.hasAWVHistory = true;
                                break;
                            case 19:
                                tempStruct.AWVLists.ProvidersAndSuppliersList.Add(elementText);
                                tempStruct.hasAWVHistory = true;
                                break;
                            case 20:
                                tempStruct.AWVLists.CognitiveImpairmentList.Add(elementText);
                                tempStruct.hasAWVHistory = true;
                                break;
                            case 21:
                                tempStruct.AWVLists.RiskFactorsAndConditionsList.Add(elementText);
                                tempStruct.hasAWVHistory = true;
                                break;
                        }
                    }
                }
                tempStruct.examList = new List<string>();
                tempStruct.examLevel = row["Exam"].ToString();
                // Text of the final exam type, or an empty string when its id is not in the
                // lookup.
                tempStruct.examType = (examTypeLookup.ContainsKey(visitData.Final.ExamTypeID) ? examTypeLookup[visitData.Final.ExamTypeID].ExamType : "");
                // Unlike SkipEmptyHistory, this flag depends only on the Exam column being empty
                // for a skippable service. No per-level check follows.
                if (tempStruct.ServiceHasSkippableHxEx && string.IsNullOrEmpty(tempStruct.examLevel))
                {
                    tempStruct.SkipEmptyExam = true;
                }
                else
                {
                    tempStruct.SkipEmptyExam = false;
                }
                // Keeps only elements whose exam type equals the final exam type. The lookup
                // indexer throws KeyNotFoundException for an element id it does not hold.
                if (visitData.ExamElements != null && visitData.ExamElements.Count > 0)
                {
                    tempStruct.examList = (from o in visitData.ExamElements.Where(delegate (Mibemex.DataAccess.Office.VisitExamElements.clsVisitExamElementsData o)
                                           {
                                               return visitData.Final.ExamTypeID == o.ExamTypeID;
                                           })
                                           select examElementLookup[o.ExamElementID].Description).ToList();
                }
                // Adds a copy of the finished struct. Any later change to tempStruct would not
                // reach the list.
                visits.Add(tempStruct);
            }
        }

        /// <summary>
        /// Searches the installed image encoders in order for an exact MimeType match. It returns
        /// the first match, or null when the loop runs past the end.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int index;
            ImageCodecInfo[] imageEncoders = ImageCodecInfo.GetImageEncoders();
            for (index = 0; index < imageEncoders.Length && !(imageEncoders[index].MimeType == mimeType); index++)
            {
            }
            if (index >= imageEncoders.Length)
            {
                return null;
            }
            return imageEncoders[index];
        }

        /// <summary>
        /// Codes are checked in order: text containing G0438 or G0439 gives 2, then G0402 gives 1.
        /// Otherwise the result is 0 unless isNoCodeServiceType is set, in which case a positive
        /// historyTypeID is lowered by one; for example 3 gives 2, while 0 or a negative id gives
        /// 0.
        /// </summary>
        private int GetHistoryType(string serviceType, bool isNoCodeServiceType = false, int historyTypeID = 0)
        {
            if (serviceType.Contains("G0438") || serviceType.Contains("G0439"))
            {
                return 2;
            }
            if (serviceType.Contains("G0402"))
            {
                return 1;
            }
            if (!isNoCodeServiceType)
            {
                return 0;
            }
            if (historyTypeID > 0)
            {
                return historyTypeID - 1;
            }
            return 0;
        }

        /// <summary>
        /// Returns the unescaped value of the first row whose name attribute contains containsWhat.
        /// A missing row or the value 0 gives an empty string, and a chronic disease count gets its
        /// label; for example 1 gives 1 Chronic Disease Reviewed and 2 gives 2 Chronic Diseases
        /// Reviewed.
        /// </summary>
        private string GetHistoryCData(XElement visit, string containsWhat)
        {
            string value = (from i in visit.Elements("row")
                            where i.Attribute("name").Value.Contains(containsWhat)
                            select ProcessXMLUtilities.Unescape(i.Value)).FirstOrDefault();
            if (value == "0" || value == null)
            {
                value = "";
            }
            if (containsWhat == "Chronic Diseases Reviewed" && value != "")
            {
                value += ((value == "1") ? " Chronic Disease Reviewed" : " Chronic Diseases Reviewed");
            }
            return value;
        }

        /// <summary>
        /// Unlike the overload above, nodeFound tells a missing row (false) apart from a row whose
        /// value is 0 or empty (true). All three cases return an empty string, and no label is
        /// added.
        /// </summary>
        private string GetHistoryCData(XElement visit, string containsWhat, ref bool nodeFound)
        {
            string value = (from i in visit.Elements("row")
                            where i.Attribute("name").Value.Contains(containsWhat)
                            select ProcessXMLUtilities.Unescape(i.Value)).FirstOrDefault();
            if (value == null)
            {
                nodeFound = false;
                value = "";
            }
            else if (value == "0" || value == "")
            {
                nodeFound = true;
                value = "";
            }
            else
            {
                nodeFound = true;
            }
            return value;
        }

        /// <summary>
        /// Procedures are ordered by Ordinal, projected with codes, diagnoses and modifiers, and
        /// grouped by ordinal. In each group, the first provider entry and the first reviewer entry
        /// become the two sides of one service; a side with no entry gets a ServicesData built from
        /// the ordinal alone.
        /// </summary>
        private void ProcessDiagnosisProceduresTables(DataRow visit, ref visitStruct tempStruct)
        {
            IEnumerable<IGrouping<int, LoadVisitData.UnprocessedServicesData>> serviceGroups = from service in (from procedure in (from o in ((clsVisitMasterData)visit["Data"]).Procedures
                                                                                                                                  orderby o.Ordinal
                                                                                                                                  select o).ToArray()
                                                                                                              select new LoadVisitData.UnprocessedServicesData
                                                                                                              {
                                                                                                                  procedureText = procedure.Code + " " + procedure.Description,
                                                                                                                  diagnosisText = (from d in procedure.Diagnoses
                                                                                                                                   orderby d.DiagnosisOrdinal
                                                                                                                                   select d.DiagnosisCode + " " + d.DiagnosisDescription).ToArray(),
                                                                                                                  ordinal = procedure.Ordinal,
                                                                                                                  modifiers = procedure.lstModifiers.ToArray(),
                                                                                                                  isProvider = procedure.Provider,
                                                                                                                  Units = procedure.Units,
                                                                                                                  SingleProcedure = procedure.SingleProcedure
                                                                                                              }).ToArray()
                                                                                               group service by service.ordinal into g
                                                                                               select g;
            // Rebuilt for each visit. Grouping makes the ordinals unique, so the Add calls below
            // cannot collide.
            tempStruct.services = new Dictionary<int, LoadVisitData.ProcessedServicesData>();
            foreach (IGrouping<int, LoadVisitData.UnprocessedServicesData> item in serviceGroups)
            {
                LoadVisitData.ProcessedServicesData processedServicesData = default(LoadVisitData.ProcessedServicesData);
                IEnumerable<LoadVisitData.UnprocessedServicesData> providerServices = item.Where((LoadVisitData.UnprocessedServicesData o) => o.isProvider);
                IEnumerable<LoadVisitData.UnprocessedServicesData> reviewerServices = item.Where((LoadVisitData.UnprocessedServicesData o) => !o.isProvider);
                // Only the first provider entry in a group is kept. For example, an ordinal with
                // two provider rows and no reviewer row gives the first provider row and an empty
                // reviewer built from the ordinal.
                LoadVisitData.ServicesData provider = ((providerServices.Count() <= 0) ? new LoadVisitData.ServicesData(item.Key) : new LoadVisitData.ServicesData(providerServices.FirstOrDefault(), UnescapeSemicolon: true));
                LoadVisitData.ServicesData reviewer = ((reviewerServices.Count() <= 0) ? new LoadVisitData.ServicesData(item.Key) : new LoadVisitData.ServicesData(reviewerServices.FirstOrDefault(), UnescapeSemicolon: true));
                processedServicesData.Provider = provider;
                processedServicesData.Reviewer = reviewer;
                tempStruct.services.Add(item.Key, processedServicesData);
            }
        }

        /// <summary>
        /// Answers are ordered by QuestionNumber and shown as Yes or No. They are paired by
        /// position with up to three fixed questions, and answers past the third are ignored. A
        /// null or empty answer list leaves hasMedicalNecessity false and medicalNecessityQA with
        /// null lists.
        /// </summary>
        private void AddMedicalNecessityQA(clsVisitMasterData visitData, ref visitStruct tempStruct)
        {
            if (visitData.MedicalNecessity != null)
            {
                List<string> answers = new List<string>();
                int answerCount = 0;
                if (visitData.MedicalNecessity.Count > 0)
                {
                    tempStruct.hasMedicalNecessity = true;
                    answers = (from o in visitData.MedicalNecessity
                               orderby o.QuestionNumber
                               select o.Selection ? "Yes" : "No").ToList();
                    answerCount = answers.Count;
                }
                else
                {
                    tempStruct.hasMedicalNecessity = false;
                    answerCount = 0;
                }
                if (answerCount > 0)
                {
                    tempStruct.medicalNecessityQA = default(QAStruct);
                    tempStruct.medicalNecessityQA.question = new List<string>();
                    tempStruct.medicalNecessityQA.answer = new List<string>();
                    tempStruct.medicalNecessityQA.question.Add("Does the presenting problem support the level of service?");
                    tempStruct.medicalNecessityQA.answer.Add(answers[0]);
                }
                // The question lists exist by this point because answerCount above 1 means the
                // first branch already created them. For example, two answers fill the first two
                // questions only.
                if (answerCount > 1)
                {
                    tempStruct.medicalNecessityQA.question.Add("Do you want to manually override the Reviewer EM based on the presenting problem?");
                    tempStruct.medicalNecessityQA.answer.Add(answers[1]);
                }
                if (answerCount > 2)
                {
                    tempStruct.medicalNecessityQA.question.Add("Do you want to base the Reviewer EM on the MDM?");
                    tempStruct.medicalNecessityQA.answer.Add(answers[2]);
                }
            }
            else
            {
                tempStruct.hasMedicalNecessity = false;
            }
        }

        private void AddTeachingPhysicianQA(clsVisitMasterData visitData, ref visitStruct tempStruct)
        {
            // The section shows if the teaching physician questions have answers or a teaching code
            // is present. "*" is shown as "Not Met".
            if (tempStruct.otherQuestions.HasAnswers(OtherQuestionTypes.TeachingPhysician) || !string.IsNullOrEmpty(tempStruct.teachingPhysicianCode))
            {
                tempStruct.hasTeachingPhysician = true;
                if (tempStruct.teachingPhysicianCode == "*")
                {
                    tempStruct.teachingPhysicianCode = "Not Met";
                }
            }
        }

        /// <summary>
        /// Consult questions are read when the service has a documentation problem or its id starts
        /// with 1300. Met or Not Met comes from the question set's validator. In the else branch,
        /// consultationRequirementsLevel is left unset.
        /// </summary>
        private void AddConsultQA(clsVisitMasterData visitData, ref visitStruct tempStruct, bool isProblemWithDocumentation)
        {
            if (isProblemWithDocumentation || GetHasConsultations(visitData.ServiceTypeID.ToString()))
            {
                OtherQuestionData questions = tempStruct.otherQuestions.GetQuestions(OtherQuestionTypes.Consult);
                tempStruct.hasConsultRequirements = questions.HasData;
                tempStruct.consultationRequirementsLevel = (questions.Validator.ValidationPassed ? "Met" : "Not Met");
            }
            else
            {
                tempStruct.hasConsultRequirements = false;
            }
        }

        /// <summary>
        /// Numeric text is judged by whether it equals 0: with zeroIsYes, 0 gives Yes and 5 gives
        /// No, and the reverse otherwise. Other text gives Yes only when its first character is Y
        /// or y, so yes gives Yes, No gives No and an empty string gives No.
        /// </summary>
        private string GetYesNo(string valueToTest, bool zeroIsYes)
        {
            int result = 0;
            if (int.TryParse(valueToTest, out result))
            {
                if (zeroIsYes)
                {
                    if (result == 0)
                    {
                        return "Yes";
                    }
                    return "No";
                }
                if (result == 0)
                {
                    return "No";
                }
                return "Yes";
            }
            if (valueToTest == "")
            {
                return "No";
            }
            if (valueToTest.ElementAt(0).ToString() == "Y" || valueToTest.ElementAt(0).ToString() == "y")
            {
                return "Yes";
            }
            return "No";
        }

        /// <summary>
        /// Incident-to requirements count only when the question set has answers and either a
        /// documentation problem exists or the service id prefix qualifies.
        /// </summary>
        private void AddIncidentQA(clsVisitMasterData visitData, ref visitStruct tempStruct, bool isProblemWithDocumentation)
        {
            if (isProblemWithDocumentation || GetHasIncidentTo(visitData.ServiceTypeID.ToString()))
            {
                tempStruct.hasIncidentToRequirements = tempStruct.otherQuestions.HasAnswers(OtherQuestionTypes.IncidentTo);
            }
            else
            {
                tempStruct.hasIncidentToRequirements = false;
            }
        }

        private void AddInteractiveComplexityQA(clsVisitOtherQuestionsData interactiveComplexityNode, ref visitStruct tempStruct)
        {
        }

        /// <summary>
        /// Matches on the decimal text of the service type id, so only leading digits matter. For
        /// example, any id whose text starts with 4200 returns true.
        /// </summary>
        private bool GetHasIncidentTo(string serviceTypeID)
        {
            if (serviceTypeID.StartsWith("100") || serviceTypeID.StartsWith("160") || serviceTypeID.StartsWith("340") || serviceTypeID.StartsWith("1000") || serviceTypeID.StartsWith("1300") || serviceTypeID.StartsWith("4300") || serviceTypeID.StartsWith("4200"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Four prefixes plus four exact ids qualify. An exact id must match the whole text, not
        /// just its start.
        /// </summary>
        private bool GetHasInteractiveComplexity(string serviceTypeID)
        {
            if (serviceTypeID.StartsWith("1000") || serviceTypeID.StartsWith("1100") || serviceTypeID.StartsWith("1200") || serviceTypeID.StartsWith("1300") || serviceTypeID.StartsWith("2000") || serviceTypeID.StartsWith("2100") || serviceTypeID.StartsWith("2300") || serviceTypeID == "35003510" || serviceTypeID == "35003520" || serviceTypeID == "35003545" || serviceTypeID == "36006500")
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only ids whose text starts with 1300 count as consultations.
        /// </summary>
        private bool GetHasConsultations(string serviceTypeID)
        {
            if (serviceTypeID.StartsWith("1300"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The problems blob is gzip-compressed XML. Each row gives one three-string entry, and
        /// only the Problem attribute is unescaped; a row without one of the three attributes
        /// throws NullReferenceException, which LoadData wraps.
        /// </summary>
        private void AddTBMedicalDecisionData(clsVisitMasterData visitData, ref visitStruct tempStruct)
        {
            tempStruct.trailblazer.problems = new List<string[]>();
            // Amount and complexity are loaded whether or not the problems blob exists.
            tempStruct.trailblazer.amountComplexity = LoadTBAmountComplexity(visitData);
            if (visitData.TrailblazerDecision.DecisionProblems != null)
            {
                XElement problemsXml = XElement.Parse(DataConversion.GZipToString(visitData.TrailblazerDecision.DecisionProblems));
                if (ProcessXMLUtilities.NodeChecker(problemsXml, "row"))
                {
                    foreach (XElement item in problemsXml.Elements("row"))
                    {
                        string[] problem = new string[3]
                        {
                        ProcessXMLUtilities.Unescape(item.Attribute("Problem").Value),
                        item.Attribute("PlausibleDiagnoses").Value,
                        item.Attribute("NewOrCurrentDrugs").Value
                        };
                        tempStruct.trailblazer.problems.Add(problem);
                    }
                }
            }
            // Management flags are copied whether or not the problems blob existed.
            tempStruct.trailblazer.TrailblazerManagement.openProcedure = visitData.TrailblazerDecision.OpenProcedure;
            tempStruct.trailblazer.TrailblazerManagement.physicalTherapy = visitData.TrailblazerDecision.PhysicalTherapy;
            tempStruct.trailblazer.TrailblazerManagement.closedTreatment = visitData.TrailblazerDecision.ClosedTreatment;
            tempStruct.trailblazer.TrailblazerManagement.IVFluids = visitData.TrailblazerDecision.IVFluids;
            tempStruct.trailblazer.TrailblazerManagement.complexInsulin = visitData.TrailblazerDecision.ComplexInsulin;
            tempStruct.trailblazer.TrailblazerManagement.conservativeMeasures = visitData.TrailblazerDecision.ConservativeMeasures;
            tempStruct.trailblazer.TrailblazerManagement.radiationTherapy = visitData.TrailblazerDecision.RadiationTherapy;
            tempStruct.trailblazer.TrailblazerManagement.jointInjection = visitData.TrailblazerDecision.JointInjection;
            tempStruct.trailblazer.TrailblazerManagement.patientEducation = visitData.TrailblazerDecision.PatientEducation;
            tempStruct.trailblazer.TrailblazerManagement.admitHospital = visitData.TrailblazerDecision.AdmitHospital;
            tempStruct.trailblazer.TrailblazerManagement.discussCaseMaganagement_Options = visitData.TrailblazerDecision.DiscussCaseManagement_Options;
            tempStruct.trailblazer.TrailblazerManagement.other = visitData.TrailblazerDecision.Other;
            // Risks are replaced only when a risk blob exists and holds rows. Otherwise the empty
            // lists set up in AddVisits stay. This path uses the byte-array LoadRisks, so its
            // level text is title case.
            if (visitData.TrailblazerDecision.DecisionRisk != null)
            {
                XElement riskXml = XElement.Parse(DataConversion.GZipToString(visitData.TrailblazerDecision.DecisionRisk));
                if (ProcessXMLUtilities.NodeChecker(riskXml, "row"))
                {
                    tempStruct.trailblazer.risks = LoadRisks(riskXml, "Trailblazer");
                }
            }
        }

        /// <summary>
        /// Uses the XElement LoadRisks overload, so risks.riskLevel is upper case.
        /// marshfield.riskLevel is set separately in title case from CMSDecision.RiskLevel.
        /// </summary>
        private void AddCMSMedicalDecisionData(clsVisitMasterData visitData, ref visitStruct tempStruct)
        {
            tempStruct.marshfield.risks = LoadRisks(visitData.CMSDecision.Risk, "Marshfield");
            switch (visitData.CMSDecision.RiskLevel)
            {
                case 1:
                    tempStruct.marshfield.riskLevel = "Minimal";
                    break;
                case 2:
                    tempStruct.marshfield.riskLevel = "Low";
                    break;
                case 3:
                    tempStruct.marshfield.riskLevel = "Moderate";
                    break;
                case 4:
                    tempStruct.marshfield.riskLevel = "High";
                    break;
                default:
                    tempStruct.marshfield.riskLevel = string.Empty;
                    break;
            }
            tempStruct.marshfield.MarshfieldManagement.self = visitData.CMSDecision.NumberOfDiagnosis;
            tempStruct.marshfield.MarshfieldManagement.establishedImproved = visitData.CMSDecision.EstablishedImproved;
            tempStruct.marshfield.MarshfieldManagement.establishedInadequately = visitData.CMSDecision.EstablishedFailing;
            tempStruct.marshfield.MarshfieldManagement.newProblemAdditionalWorkUp = visitData.CMSDecision.NewAdditionalWork;
            tempStruct.marshfield.MarshfieldManagement.newProblemNoWorkUp = visitData.CMSDecision.NewNoAdditionalWork;
            // OptionLevel 1 gives Minimal, 2 Limited, 3 Multiple and 4 Extensive. Null or any
            // other value gives an empty string.
            tempStruct.marshfield.MarshfieldManagement.level = ((!visitData.CMSDecision.OptionLevel.HasValue) ? string.Empty : ((visitData.CMSDecision.OptionLevel.Value == 1) ? "Minimal" : ((visitData.CMSDecision.OptionLevel.Value == 2) ? "Limited" : ((visitData.CMSDecision.OptionLevel.Value == 3) ? "Multiple" : ((visitData.CMSDecision.OptionLevel.Value != 4) ? string.Empty : "Extensive")))));
            tempStruct.marshfield.amountComplexity = LoadCMSAmountComplexity(visitData);
        }

        /// <summary>
        /// Same shape as the CMS loader. Counts and flags are copied as they stand, and the two
        /// level setters turn ProblemLevel and DataLevel into text as they are assigned.
        /// </summary>
        private void AddAMAMedicalDecisionData(clsVisitMasterData visitData, ref visitStruct tempStruct)
        {
            tempStruct.amaDecision.risks = LoadRisks(visitData.AMADecision.Risk, "AMA");
            switch (visitData.AMADecision.RiskLevel)
            {
                case 1:
                    tempStruct.amaDecision.riskLevel = "Minimal";
                    break;
                case 2:
                    tempStruct.amaDecision.riskLevel = "Low";
                    break;
                case 3:
                    tempStruct.amaDecision.riskLevel = "Moderate";
                    break;
                case 4:
                    tempStruct.amaDecision.riskLevel = "High";
                    break;
                default:
                    tempStruct.amaDecision.riskLevel = string.Empty;
                    break;
            }
            tempStruct.amaDecision.problems.SelfLimited = visitData.AMADecision.SelfLimited;
            tempStruct.amaDecision.problems.StableChronic = visitData.AMADecision.StableChronic;
            tempStruct.amaDecision.problems.AcuteUncomplicated = visitData.AMADecision.AcuteUncomplicated;
            tempStruct.amaDecision.problems.StableAcute = visitData.AMADecision.StableAcute;
            tempStruct.amaDecision.problems.AcuteUncomplicatedHospital = visitData.AMADecision.AcuteUncomplicatedHospital;
            tempStruct.amaDecision.problems.ChronicExacerbated = visitData.AMADecision.ChronicExacerbated;
            tempStruct.amaDecision.problems.UndiagnosedNew = visitData.AMADecision.UndiagnosedNew;
            tempStruct.amaDecision.problems.AcuteSystemic = visitData.AMADecision.AcuteSystemic;
            tempStruct.amaDecision.problems.AcuteComplicated = visitData.AMADecision.AcuteComplicated;
            tempStruct.amaDecision.problems.ChronicSevere = visitData.AMADecision.ChronicSevere;
            tempStruct.amaDecision.problems.AcuteThreat = visitData.AMADecision.AcuteThreat;
            tempStruct.amaDecision.problems.MultipleMorbidities = visitData.AMADecision.MultipleMorbidities;
            // Assigning through the setter fills problems.strLevel; for example, 3 gives Moderate
            // and 0 gives an empty string.
            tempStruct.amaDecision.problems.level = visitData.AMADecision.ProblemLevel;
            tempStruct.amaDecision.data.NoteReview = visitData.AMADecision.NoteReview;
            tempStruct.amaDecision.data.TestReview = visitData.AMADecision.TestReview;
            tempStruct.amaDecision.data.TestOrder = visitData.AMADecision.TestOrder;
            tempStruct.amaDecision.data.Historian = visitData.AMADecision.Historian;
            tempStruct.amaDecision.data.Interpretation = visitData.AMADecision.Interpretation;
            tempStruct.amaDecision.data.Discussion = visitData.AMADecision.Discussion;
            // Here 0 gives None, unlike the problem level. A null DataLevel gives an empty
            // strLevel but reads back as 0 from the getter.
            tempStruct.amaDecision.data.level = visitData.AMADecision.DataLevel;
        }

        /// <summary>
        /// decisionTypeText follows the same 2, 3 and other split as the switch in AddVisits, so
        /// the two must be changed together.
        /// </summary>
        private void AddMedicalDecisionLevel(ref visitStruct tempStruct, clsVisitMasterData visitData, DataRow visit)
        {
            tempStruct.decisionType = visitData.Final.DecisionTypeID;
            switch (tempStruct.decisionType)
            {
                case 2:
                    tempStruct.decisionTypeText = "Trailblazer";
                    break;
                case 3:
                    tempStruct.decisionTypeText = "AMA";
                    break;
                default:
                    tempStruct.decisionTypeText = "Marshfield";
                    break;
            }
            // Same source column as decision in AddSingleValues.
            tempStruct.decisionLevel = visit["Decision"].ToString();
        }

        /// <summary>
        /// A visit is sick when any row in the summary names its visitID as ChildVisitID, and
        /// preventive when its own childVisitID is non-empty, so one visit can be both. Every call
        /// rescans all rows, so n visits cost n full scans.
        /// </summary>
        private void SickOrPreventativeVisit(ref visitStruct tempStruct)
        {
            if (dataList.visits.Cast<DataRow>().Where(delegate (DataRow o)
            {
                if (o["ChildVisitID"].ToString() != null)
                {
                    return o["ChildVisitID"].ToString() != "";
                }
                return false;
            }).Select(delegate (DataRow o)
            {
                return o["ChildVisitID"].ToString();
            })
                .ToList()
                .Contains(tempStruct.visitID))
            {
                tempStruct.isSickVisit = true;
            }
            if (tempStruct.childVisitID != null && tempStruct.childVisitID.Length > 0)
            {
                tempStruct.isPreventativeVisit = true;
            }
        }

        /// <summary>
        /// Object data is preferred and the row columns are used when an object is missing. Person
        /// names print as Last, First when both parts are present; otherwise the parts are joined
        /// without a separator, so a missing first name gives just the last name.
        /// </summary>
        private void AddSingleValues(DataRow visit, ref visitStruct tempStruct)
        {
            clsVisitMasterData visitData = (clsVisitMasterData)visit["Data"];
            if (visitData.Patient != null)
            {
                tempStruct.patientID = visitData.PatientID;
                if (string.IsNullOrEmpty(visitData.Patient.LastName) || string.IsNullOrEmpty(visitData.Patient.FirstName))
                {
                    tempStruct.patient = visitData.Patient.LastName + visitData.Patient.FirstName;
                }
                else
                {
                    tempStruct.patient = visitData.Patient.LastName + ", " + visitData.Patient.FirstName;
                }
                tempStruct.dateOfBirth = visitData.Patient.DOB;
                tempStruct.gender = visitData.Patient.Gender;
            }
            else if (!string.IsNullOrEmpty(visit["Pat. ID"].ToString()))
            {
                tempStruct.patientID = visit["Pat. ID"].ToString();
                tempStruct.patient = visit["Patient"].ToString();
                string dobText = "";
                // An empty DOB column or a value that converts to DateTime.MinValue leaves the
                // date of birth empty. Other values are shown as short dates.
                if (visit["DOB"].ToString() != "")
                {
                    DateTime dob = DataConversion.ToDateTime(visit["DOB"].ToString());
                    if (dob != DateTime.MinValue)
                    {
                        dobText = dob.ToShortDateString();
                    }
                }
                tempStruct.dateOfBirth = dobText;
                tempStruct.gender = visit["Gender"].ToString();
            }
            tempStruct.visitDate = visitData.VisitDate;
            tempStruct.auditDate = visitData.AuditDate.ToShortDateString();
            tempStruct.status = (visitData.IsNewPatient ? "New" : "Established");
            tempStruct.serviceType = visit["Service Type"].ToString();
            // When the service type has different status codes on the visit date, a New Patient or
            // Established Patient suffix is added. It is skipped if the text already contains it,
            // so running this twice does not add it twice.
            if (ShowServiceStatus && clsServiceStatus.HasDifferentStatusCodes(visitData.ServiceTypeID, visitData.VisitDate))
            {
                if (visitData.IsNewPatient)
                {
                    if (!tempStruct.serviceType.Contains("New Patient"))
                    {
                        tempStruct.serviceType += " - New Patient";
                    }
                }
                else if (!tempStruct.serviceType.Contains("Established Patient"))
                {
                    tempStruct.serviceType += " - Established Patient";
                }
            }
            // Visits dated 2023 or later are always skippable. Earlier visits are skippable only
            // when the preference is on, the year is 2021 or later and the service type id text
            // starts with 1000; for example, a 2022 visit on such an id with the preference on is
            // skippable, and a 2020 visit is not.
            if (tempStruct.visitDate.Year >= 2023)
            {
                tempStruct.ServiceHasSkippableHxEx = true;
            }
            else if (SkipEmptyHistoryExam)
            {
                if (tempStruct.visitDate.Year >= 2021 && visitData.ServiceTypeID.ToString().StartsWith("1000"))
                {
                    tempStruct.ServiceHasSkippableHxEx = true;
                }
                else
                {
                    tempStruct.ServiceHasSkippableHxEx = false;
                }
            }
            else
            {
                tempStruct.ServiceHasSkippableHxEx = false;
            }
            int timeTypeID = 0;
            // A missing column value or non-numeric text falls back to GetTimeType(0).
            if (int.TryParse(visit["TimeTypeID"]?.ToString(), out timeTypeID))
            {
                tempStruct.TimeType = clsServiceTypesData.GetTimeType(timeTypeID);
            }
            else
            {
                tempStruct.TimeType = clsServiceTypesData.GetTimeType(0);
            }
            // Null column values become an empty string. The other columns use ToString directly.
            tempStruct.payor = visit["Payor"]?.ToString() ?? "";
            tempStruct.decision = visit["Decision"].ToString();
            tempStruct.examTypeID = visitData.Final.ExamTypeID.ToString();
            if (visitData.AttendingProvider != null)
            {
                tempStruct.providerID = visitData.AttendingProviderID;
                if (string.IsNullOrEmpty(visitData.AttendingProvider.LastName) || string.IsNullOrEmpty(visitData.AttendingProvider.FirstName))
                {
                    tempStruct.provider = visitData.AttendingProvider.LastName + visitData.AttendingProvider.FirstName;
                }
                else
                {
                    tempStruct.provider = visitData.AttendingProvider.LastName + ", " + visitData.AttendingProvider.FirstName;
                }
                tempStruct.specialtyID = visitData.AttendingProvider.SpecialtyID;
            }
            else if (!string.IsNullOrEmpty(visit["ProviderID"].ToString()))
            {
                tempStruct.providerID = visit["ProviderID"].ToString();
                tempStruct.provider = visit["Provider"].ToString();
                tempStruct.specialtyID = visit["SpecialtyID"].ToString();
            }
            tempStruct.specialty = visit["Specialty"].ToString();
            tempStruct.reviewer = visit["Reviewer"]?.ToString();
            // Adds a space after each slash, so A/B becomes A/ B. ReviewerCode below gets the same
            // treatment.
            tempStruct.ProviderCode = visitData.Final.ProviderCode;
            if (tempStruct.ProviderCode != null)
            {
                tempStruct.ProviderCode = tempStruct.ProviderCode.Replace("/", "/ ");
            }
            // Stored raw here. AddTeachingPhysicianQA later uses it to decide whether the section
            // shows and turns * into Not Met.
            tempStruct.teachingPhysicianCode = visitData.TeachingCode;
            if (visitData.Resident != null)
            {
                tempStruct.residentID = visitData.ResidentID;
                if (string.IsNullOrEmpty(visitData.Resident.LastName) || string.IsNullOrEmpty(visitData.Resident.FirstName))
                {
                    tempStruct.resident = visitData.Resident.LastName + visitData.Resident.FirstName;
                }
                else
                {
                    tempStruct.resident = visitData.Resident.LastName + ", " + visitData.Resident.FirstName;
                }
            }
            else if (!string.IsNullOrEmpty(visit["ResidentID"].ToString()))
            {
                tempStruct.residentID = visit["ResidentID"].ToString();
                tempStruct.resident = visit["Resident"].ToString();
            }
            tempStruct.SplitSharedCode = visitData.SplitSharedCode;
            if (visitData.AdditionalProvider != null)
            {
                tempStruct.additionalProviderID = visitData.AdditionalProviderID;
                if (string.IsNullOrEmpty(visitData.AdditionalProvider.LastName) || string.IsNullOrEmpty(visitData.AdditionalProvider.FirstName))
                {
                    tempStruct.additionalProvider = visitData.AdditionalProvider.LastName + visitData.AdditionalProvider.FirstName;
                }
                else
                {
                    tempStruct.additionalProvider = visitData.AdditionalProvider.LastName + ", " + visitData.AdditionalProvider.FirstName;
                }
            }
            else if (!string.IsNullOrEmpty(visit["Additional Provider ID"].ToString()))
            {
                tempStruct.additionalProviderID = visit["Additional Provider ID"].ToString();
                tempStruct.additionalProvider = visit["Additional Provider"].ToString();
            }
            tempStruct.ReviewerCode = visitData.Final.UserCode;
            if (tempStruct.ReviewerCode != null)
            {
                tempStruct.ReviewerCode = tempStruct.ReviewerCode.Replace("/", "/ ");
            }
            tempStruct.variance = visit["Var"].ToString();
            // A missing FaceToFaceTime gives an empty string.
            tempStruct.faceToFace = visitData.Final.FaceToFaceTime.ToString();
            tempStruct.counseling = visitData.Final.CounselingTime.ToString();
            tempStruct.psychotherapyFaceToFace = visitData.Final.PsychTime.ToString();
            tempStruct.prolongedFaceToFace = visitData.Final.ProlongedTime.ToString();
            tempStruct.clinicalStaff = visitData.Final.ClinicalStaffTime.ToString();
            tempStruct.prolongedClinicalStaff = visitData.Final.ProlongedClinicalStaffTime.ToString();
            // The fee schedule object's name wins, then the Fee Schedule column. When both are
            // missing, feeSchedule stays null.
            if (visitData.Final.FeeSchedule != null)
            {
                tempStruct.feeSchedule = visitData.Final.FeeSchedule.FeeScheduleName;
            }
            else if (!string.IsNullOrEmpty(visit["Fee Schedule"].ToString()))
            {
                tempStruct.feeSchedule = visit["Fee Schedule"].ToString();
            }
            tempStruct.feeDifference = ParseFloat(visit["Diff"].ToString());
            tempStruct.providerFee = default(decimal);
            tempStruct.userFee = default(decimal);
            tempStruct.providerRVU = default(decimal);
            tempStruct.userRVU = default(decimal);
            // Currency parsing is used for fees and plain decimal parsing for RVUs, so the fee
            // columns can hold currency-formatted text.
            tempStruct.providerFee = LoadDataUtilities.ParseDecimalCurrency(visit["ProviderFee"].ToString());
            tempStruct.providerRVU = LoadDataUtilities.ParseDecimal(visit["ProviderRVU"].ToString());
            tempStruct.providerProcedure = visit["Provider Proc"].ToString();
            tempStruct.providerDiagnosis = visit["Provider Dx"].ToString();
            tempStruct.userFee = LoadDataUtilities.ParseDecimalCurrency(visit["UserFee"].ToString());
            tempStruct.userRVU = LoadDataUtilities.ParseDecimal(visit["UserRVU"].ToString());
            tempStruct.userProcedure = visit["User Proc"].ToString();
            tempStruct.reviewerDiagnosis = visit["Reviewer Dx"].ToString();
            tempStruct.DC = (visitData.Final.DC ? "DC" : "");
            // A null MetIncidentToRequirements counts as not met.
            if (visitData.MetIncidentToRequirements != null && visitData.MetIncidentToRequirements == true)
            {
                tempStruct.incidentTo = "Met";
            }
            else
            {
                tempStruct.incidentTo = "Not Met";
            }
            if (visitData.RequestingProvider != null)
            {
                tempStruct.requestingProviderID = visitData.RequestingProviderID;
                if (string.IsNullOrEmpty(visitData.RequestingProvider.LastName) || string.IsNullOrEmpty(visitData.RequestingProvider.FirstName))
                {
                    tempStruct.requester = visitData.RequestingProvider.LastName + visitData.RequestingProvider.FirstName;
                }
                else
                {
                    tempStruct.requester = visitData.RequestingProvider.LastName + ", " + visitData.RequestingProvider.FirstName;
                }
            }
            else if (!string.IsNullOrEmpty(visit["RequestingProviderID"].ToString()))
            {
                tempStruct.requestingProviderID = visit["RequestingProviderID"].ToString();
                tempStruct.requester = visit["Requester"].ToString();
            }
            // Catches the case where the object's DOB string parses to DateTime.MinValue and
            // clears it. Strings that do not parse are kept as they are.
            if (DateTime.TryParse(tempStruct.dateOfBirth, out var parsedDOB) && parsedDOB == DateTime.MinValue)
            {
                tempStruct.dateOfBirth = "";
            }
            tempStruct.notes = visitData.Notes;
            tempStruct.childVisitID = visitData.ChildVisitID;
            tempStruct.providerMod = visitData.Final.ProviderModifiers;
            tempStruct.userProcedureMod = visitData.Final.UserModifiers;
            tempStruct.office = visitData.Office.Name;
            tempStruct.officeID = visitData.OfficeID;
            // Text that does not parse as an integer gives 0 points.
            tempStruct.points = ParseInt(visit["Points"].ToString());
            tempStruct.visitID = visitData.VisitID;
            tempStruct.conversionFactorPercentage = (float)visitData.FeeConversionFactor;
        }

        /// <summary>
        /// Uses the current culture with integer rules, so an empty string gives 0 and 12.5 also
        /// gives 0.
        /// </summary>
        private int ParseInt(string val)
        {
            if (int.TryParse(val, out var result))
            {
                return result;
            }
            return 0;
        }

        /// <summary>
        /// Uses the default number style, which allows thousands separators but not a currency
        /// symbol, so text with a currency symbol gives 0.
        /// </summary>
        private float ParseFloat(string val)
        {
            if (float.TryParse(val, out var result))
            {
                return result;
            }
            return 0f;
        }

        /// <summary>
        /// Accepts the current culture's currency format, so text with that culture's symbol and
        /// separators parses. Text that fails gives 0.
        /// </summary>
        private float ParseFloatCurrency(string val)
        {
            if (float.TryParse(val, NumberStyles.Currency, Thread.CurrentThread.CurrentCulture.NumberFormat, out var result))
            {
                return result;
            }
            return 0f;
        }

        /// <summary>
        /// A missing CMSDecision gives the default struct: all flags false and level null rather
        /// than empty.
        /// </summary>
        private CMSAmountComplexityStruct LoadCMSAmountComplexity(clsVisitMasterData visitData)
        {
            if (visitData.CMSDecision != null)
            {
                CMSAmountComplexityStruct result = default(CMSAmountComplexityStruct);
                result.review70000 = visitData.CMSDecision.ReviewRadiology;
                result.review80000 = visitData.CMSDecision.ReviewLabTests;
                result.review90000 = visitData.CMSDecision.ReviewMedicine;
                result.independent = visitData.CMSDecision.IndependentReview;
                result.discussion = visitData.CMSDecision.DiscussTests;
                result.decisionOld = visitData.CMSDecision.DiscussOldRecords;
                result.reviewOld = visitData.CMSDecision.ReviewOldRecords;
                // DataLevel 1 gives Minimal, 2 Limited, 3 Moderate and 4 Extensive. Null or any
                // other value gives an empty string.
                result.level = ((!visitData.CMSDecision.DataLevel.HasValue) ? string.Empty : ((visitData.CMSDecision.DataLevel.Value == 1) ? "Minimal" : ((visitData.CMSDecision.DataLevel.Value == 2) ? "Limited" : ((visitData.CMSDecision.DataLevel.Value == 3) ? "Moderate" : ((visitData.CMSDecision.DataLevel.Value != 4) ? string.Empty : "Extensive")))));
                return result;
            }
            return default(CMSAmountComplexityStruct);
        }

        /// <summary>
        /// A missing TrailblazerDecision gives all counts 0 and all flags false.
        /// </summary>
        private TrailblazerAmountComplexityStruct LoadTBAmountComplexity(clsVisitMasterData visitData)
        {
            if (visitData.TrailblazerDecision != null)
            {
                TrailblazerAmountComplexityStruct trailblazerAmountComplexityStruct = default(TrailblazerAmountComplexityStruct);
                trailblazerAmountComplexityStruct.labProcedures = visitData.TrailblazerDecision.LabProcedures;
                trailblazerAmountComplexityStruct.radiologyProcedures = visitData.TrailblazerDecision.RadiologyProcedures;
                trailblazerAmountComplexityStruct.medicalProcedures = visitData.TrailblazerDecision.MedicalProcedures;
                trailblazerAmountComplexityStruct.independentVisualizations = visitData.TrailblazerDecision.IndependentVisualizations;
                trailblazerAmountComplexityStruct.discussTestResults = visitData.TrailblazerDecision.DiscussTestResults;
                trailblazerAmountComplexityStruct.discussCaseDataReviewed = visitData.TrailblazerDecision.DiscussCaseDataReviewed;
                trailblazerAmountComplexityStruct.physiologicMonitoring = visitData.TrailblazerDecision.PhysiologicMonitoring;
                trailblazerAmountComplexityStruct.orderNoSummary = visitData.TrailblazerDecision.OrderNoSummary;
                trailblazerAmountComplexityStruct.orderSummary = visitData.TrailblazerDecision.OrderSummary;
                return trailblazerAmountComplexityStruct;
            }
            return default(TrailblazerAmountComplexityStruct);
        }

        /// <summary>
        /// Builds the combined element lookup on every call, from provided elements and then office
        /// elements. A key present in both sets makes Dictionary.Add throw ArgumentException,
        /// because both use the element id text as key.
        /// </summary>
        private RiskStruct LoadRisks(byte[] riskLevelByteArray, string whichStruct)
        {
            Dictionary<string, riskElementData> riskElements = new Dictionary<string, riskElementData>();
            IEnumerable<Mibemex.DataAccess.Provided.RiskElements.clsRiskElementsData> providedRiskElements = MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Provided.RiskElements.clsRiskElementsData>>("ProvidedRiskElements");
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> officeRiskElements = MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData>>("OfficeRiskElements");
            foreach (Mibemex.DataAccess.Provided.RiskElements.clsRiskElementsData item in providedRiskElements)
            {
                riskElements.Add(item.ElementID.ToString(), new riskElementData(item.CategoryID.ToString(), item.Description, item.LevelID));
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData item2 in officeRiskElements)
            {
                riskElements.Add(item2.RiskElementID.ToString(), new riskElementData(item2.RiskCategoryID.ToString(), item2.RiskDescription, item2.RiskLevelID));
            }
            RiskStruct result = default(RiskStruct);
            result.managementOptions = new List<string>();
            result.diagnosticProcedures = new List<string>();
            result.presentingProblems = new List<string>();
            result.amaRisks = new List<string>();
            // The blob is gzip text that is decompressed and parsed as XML. Each row names its
            // element by its first attribute.
            XElement riskXml = XElement.Parse(DataConversion.GZipToString(riskLevelByteArray));
            if (ProcessXMLUtilities.NodeChecker(riskXml, "row"))
            {
                // Tracks the highest level among matched rows; for example, rows with levels 2, 0
                // and 3 give 3, which is Moderate. When no row matches, the maximum stays 0 and
                // riskLevel becomes an empty string.
                int maxLevel = 0;
                foreach (XElement row in riskXml.Elements("row"))
                {
                    if (row.FirstAttribute == null || !riskElements.ContainsKey(row.FirstAttribute.Value))
                    {
                        continue;
                    }
                    riskElementData element = riskElements[row.FirstAttribute.Value];
                    // Category 4 goes to amaRisks, 3 to managementOptions, 2 to
                    // diagnosticProcedures and 1 to presentingProblems. Other categories are not
                    // listed but their level still counts toward the maximum.
                    switch (element.typeId)
                    {
                        case "4":
                            result.amaRisks.Add(element.description);
                            break;
                        case "3":
                            result.managementOptions.Add(element.description);
                            break;
                        case "2":
                            result.diagnosticProcedures.Add(element.description);
                            break;
                        case "1":
                            result.presentingProblems.Add(element.description);
                            break;
                    }
                    int level = element.level;
                    if (level > maxLevel)
                    {
                        maxLevel = level;
                    }
                }
                switch (maxLevel)
                {
                    case 1:
                        result.riskLevel = "Minimal";
                        break;
                    case 2:
                        result.riskLevel = "Low";
                        break;
                    case 3:
                        result.riskLevel = "Moderate";
                        break;
                    case 4:
                        result.riskLevel = "High";
                        break;
                    default:
                        result.riskLevel = "";
                        break;
                }
                return result;
            }
            // Returned when the XML has no rows. riskLevel is null here, while rows that exist but
            // match nothing give an empty string.
            return new RiskStruct
            {
                diagnosticProcedures = new List<string>(),
                managementOptions = new List<string>(),
                presentingProblems = new List<string>(),
                amaRisks = new List<string>()
            };
        }

        /// <summary>
        /// Differs from the byte-array overload in three ways: it takes parsed XML, it reads the id
        /// from the RiskElementID attribute, and it writes upper-case level text. Category 4
        /// elements are not listed here, though their level still counts toward the maximum.
        /// </summary>
        private RiskStruct LoadRisks(XElement riskLevelData, string whichStruct)
        {
            Dictionary<string, riskElementData> riskElements = new Dictionary<string, riskElementData>();
            IEnumerable<Mibemex.DataAccess.Provided.RiskElements.clsRiskElementsData> providedRiskElements = MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Provided.RiskElements.clsRiskElementsData>>("ProvidedRiskElements");
            IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> officeRiskElements = MibemexVariables.GetData<IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData>>("OfficeRiskElements");
            foreach (Mibemex.DataAccess.Provided.RiskElements.clsRiskElementsData item in providedRiskElements)
            {
                riskElements.Add(item.ElementID.ToString(), new riskElementData(item.CategoryID.ToString(), item.Description, item.LevelID));
            }
            foreach (Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData item2 in officeRiskElements)
            {
                riskElements.Add(item2.RiskElementID.ToString(), new riskElementData(item2.RiskCategoryID.ToString(), item2.RiskDescription, item2.RiskLevelID));
            }
            RiskStruct result = default(RiskStruct);
            result.managementOptions = new List<string>();
            result.diagnosticProcedures = new List<string>();
            result.presentingProblems = new List<string>();
            result.amaRisks = new List<string>();
            if (ProcessXMLUtilities.NodeChecker(riskLevelData, "row"))
            {
                int maxLevel = 0;
                foreach (XElement row in riskLevelData.Elements("row"))
                {
                    if (row.Attribute("RiskElementID") == null || !riskElements.ContainsKey(row.Attribute("RiskElementID").Value.ToString()))
                    {
                        continue;
                    }
                    // IDs not in the combined element list are skipped.
                    riskElementData element = riskElements[row.Attribute("RiskElementID").Value.ToString()];
                    switch (element.typeId)
                    {
                        case "3":
                            result.managementOptions.Add(element.description);
                            break;
                        case "2":
                            result.diagnosticProcedures.Add(element.description);
                            break;
                        case "1":
                            result.presentingProblems.Add(element.description);
                            break;
                    }
                    int level = element.level;
                    if (level > maxLevel)
                    {
                        maxLevel = level;
                    }
                }
                // The upper-case text is what the CMS and AMA risk blocks receive, while
                // Trailblazer risks get the title-case text of the other overload.
                switch (maxLevel)
                {
                    case 1:
                        result.riskLevel = "MINIMAL";
                        break;
                    case 2:
                        result.riskLevel = "LOW";
                        break;
                    case 3:
                        result.riskLevel = "MODERATE";
                        break;
                    case 4:
                        result.riskLevel = "HIGH";
                        break;
                    default:
                        result.riskLevel = "";
                        break;
                }
                return result;
            }
            // Returned when there are no rows, with null riskLevel and four empty lists.
            return new RiskStruct
            {
                diagnosticProcedures = new List<string>(),
                managementOptions = new List<string>(),
                presentingProblems = new List<string>(),
                amaRisks = new List<string>()
            };
        }

        /// <summary>
        /// Returns the unescaped name attribute of every row whose type contains containsWhat.
        /// (HPI) also drops rows named Chief Complaint Documented or Chronic Diseases Reviewed.
        /// Otherwise a non-empty doesNotContain drops matching types; for example, with A and B, a
        /// type A row is kept and a type AB row is dropped.
        /// </summary>
        public List<string> GetList(XElement visit, string containsWhat, string doesNotContain = "")
        {
            List<string> result = new List<string>();
            if (containsWhat == "(HPI)")
            {
                result = (from o in visit.Elements("row")
                          where o.Attribute("type").Value.Contains(containsWhat) && !o.Attribute("name").Value.Contains("Chief Complaint Documented") && !o.Attribute("name").Value.Contains("Chronic Diseases Reviewed")
                          select ProcessXMLUtilities.Unescape(o.Attribute("name").Value)).ToList();
            }
            else if (doesNotContain != "")
            {
                result = (from o in visit.Elements("row")
                          where o.Attribute("type").Value.Contains(containsWhat) && !o.Attribute("type").Value.Contains(doesNotContain)
                          select ProcessXMLUtilities.Unescape(o.Attribute("name").Value)).ToList();
            }
            else
            {
                result = (from o in visit.Elements("row")
                          where o.Attribute("type").Value.Contains(containsWhat)
                          select ProcessXMLUtilities.Unescape(o.Attribute("name").Value)).ToList();
            }
            return result;
        }
    }
}
