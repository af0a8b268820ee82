/*
 * Turns one visit's XML element into public fields and a map of provider/reviewer service pairs,
 * which report code reads afterwards. LoadData runs its steps in a fixed order: header variables,
 * then scalar columns read through each child's Column/Value path, then the visit flags, then the
 * procedure and diagnosis tables, then the accuracy counts and percentages, and last the audited
 * document if asked for. Three static lookups, filled by the first constructor and shared by all
 * instances, turn level codes into labels. GetHeaderData reads any public field by name through
 * reflection, and the nested types carry procedure rows from raw XML to formatted text.
 */
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Documents;
using System;

namespace ReportsGenerator.DataLoading
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml.Linq;

    public class LoadVisitData
    {
        /// <summary>
        /// Replaced on every LoadData call by ReportColumns.GetHeaderVariables(), so the empty
        /// dictionary created here is discarded.
        /// </summary>
        public Dictionary<string, string> HeaderVariables = new Dictionary<string, string>();
        /// <summary>
        /// Keyed by the procedure Ordinal. Each entry holds the provider and reviewer versions of
        /// that line, built in AddProceduresDiagnosesModifiers.
        /// </summary>
        public Dictionary<int, ProcessedServicesData> services = new Dictionary<int, ProcessedServicesData>();
        /// <summary>
        /// Both flags start false, and LoadData only ever sets them to true, never back to false.
        /// </summary>
        public bool isSickVisit, isPreventativeVisit;

        /// <summary>
        /// Keeps its default of 0 unless the FeeConversionFactor element and its Column child are
        /// both present.
        /// </summary>
        public float conversionFactorPercentage;
        /// <summary>
        /// AddSingleValues fills these from unescaped column values. ProviderCode, ReviewerCode,
        /// incidentTo and dateOfBirth are reshaped after reading, and subServiceType and notesHTML
        /// become "" when their element is absent.
        /// </summary>
        public string patientID,
        serviceType, subServiceType, history, exam, decision, ReviewerCode, DC, incidentTo, teachingPhysicianCode,
        ProviderCode,
        variance,
        patient, provider, reviewer, OriginalReviewer, resident, specialty, requester,
        office, officeID, visitDate, auditDate, revisionDate, dateOfBirth, status,
        examTypeID, providerID, specialtyID, reviewerID, residentID, requestingProviderID,
        notes, childVisitID, providerMod, reviewerMod,
        providerDiagnosis, reviewerDiagnosis, userProcedure, providerProcedure, userProcedureMod,
        providerProcedureMod, visitID, visitMasterID, notesHTML, payor, feeSchedule, SplitSharedCode, AdditionalProviderID, AdditionalProvider;
        /// <summary>
        /// The two fee columns have every "$" stripped before LoadDataUtilities.ParseDecimal reads
        /// them. The difference column is parsed as it stands.
        /// </summary>
        public decimal feeDifference, providerFee, userFee;
        public double providerRVU, userRVU;
        /// <summary>
        /// The totals and accurate counts come from the XML. The three inaccurate counts are
        /// derived later in GetAccuracyAndPercentages.
        /// </summary>
        public int proceduresTotal, proceduresAccurate,
            diagnosisTotal, diagnosisAccurate,
            modifiersTotal, modifiersAccurate,
            points, possiblePoints, diagnosisInaccurate, proceduresInaccurate, modifiersInaccurate;
        /// <summary>
        /// Labels looked up from the ProblemLevel, DataLevel and RiskLevel codes through the static
        /// AMA dictionaries.
        /// </summary>
        public string ProblemLevel, DataLevel, RiskLevel;

        /// <summary>
        /// Each pair shares one denominator, the matching total. For example, both procedure
        /// percentages divide by proceduresTotal.
        /// </summary>
        public float diagnosisAccuratePercent, diagnosisInaccuratePercent, proceduresAccuratePercent,
            proceduresInaccuratePercent, modifiersAccuratePercent, modifiersInaccuratePercent;

        //Attached Document Data
        public AttachedDocumentLoadUtilities attachedDocument = null;

        //AMA DICTS
        private static bool InitAMADics = false;
        /// <summary>
        /// Static, so every instance shares the same three maps. They are built once and only read
        /// afterwards.
        /// </summary>
        private static Dictionary<string, string> AMAProblemLookup;
        private static Dictionary<string, string> AMADataLookup;
        private static Dictionary<string, string> AMARiskLookup;

        /// <summary>
        /// Only the first construction builds the shared lookups. Later instances see the flag set
        /// and skip the rebuild.
        /// </summary>
        public LoadVisitData()
        {
            if (!InitAMADics) FillAMADicts();
        }

        /// <summary>
        /// Writes the static maps from an instance method. Each key is a level code as a string, so
        /// an unescaped XML value can index them directly.
        /// </summary>
        private void FillAMADicts()
        {
            // Problem Type's Name / Code Mapping
            AMAProblemLookup = new Dictionary<string, string>();
            AMAProblemLookup.Add(string.Empty, string.Empty); // No Code, do an empty string
            AMAProblemLookup.Add("0", string.Empty); // No Code, its a empty space
            AMAProblemLookup.Add("1", "Minimal"); // 99212
            AMAProblemLookup.Add("2", "Low"); // 99202, 99213
            AMAProblemLookup.Add("3", "Moderate"); // 99203, 99214
            AMAProblemLookup.Add("4", "High"); // 99204-5, 99215

            // Data Type's Name / Code Mapping
            AMADataLookup = new Dictionary<string, string>();
            // Unlike the Problem and Risk maps, the Data map turns an empty or "0" code into
            // "None" rather than an empty string.
            AMADataLookup.Add(string.Empty, "None"); // No Code (for 99202, 99212)
            AMADataLookup.Add("0", "None"); // No Code (for 99202, 99212) // Zero
            AMADataLookup.Add("1", "Minimal"); // 99202*, 99203-5, 99212-5
            AMADataLookup.Add("2", "Limited"); // 99212
            AMADataLookup.Add("3", "Moderate"); // 99213-5
            AMADataLookup.Add("4", "Extensive"); // 99204-5

            // Risk Type's Name / Code Mapping (for Established Patients only)
            AMARiskLookup = new Dictionary<string, string>();
            AMARiskLookup.Add(string.Empty, string.Empty); // No Code, do an empty string
            AMARiskLookup.Add("0", string.Empty); // No Code, its a empty space
            AMARiskLookup.Add("1", "Minimal"); // 99212
            AMARiskLookup.Add("2", "Low"); // 99213
            AMARiskLookup.Add("3", "Moderate"); // 99214
            AMARiskLookup.Add("4", "High"); // 99215

            // Set only after all three maps exist, so the constructor check never skips a partly
            // built set.
            InitAMADics = true;
        }

        /// <summary>
        /// This function strips all of the values out of one visit individually so that they can be used for processing later.
        /// </summary>
        /// <param name="i">The XElement to be processed for a single visit.</param>
        public void LoadData(XElement i, HashSet<string> childVisitIDs, bool ShowAttachedDocument = false)
        {            
            // The order matters: the flag checks read childVisitID and visitMasterID, and the
            // percentages read the totals, all of which AddSingleValues sets first.
            try
            {
                // Runs before any column is read, so HeaderVariables is set even when a later step
                // throws.
                AddDictionaries();
                AddSingleValues(i);

                if (childVisitID.Length == 32)
                {
                    //Is a preventative visit, as the Bundled Parent visit has the entire childVisitID as its childVisitID, since the bundled items aren't created by the parent
                    isPreventativeVisit = true;
                }
                // A visit counts as sick when its master ID appears among the child IDs gathered
                // by the caller. The HashSet comparison is exact and case-sensitive.
                if (childVisitIDs.Contains(visitMasterID))
                {
                    isSickVisit = true;
                }
                
                // Dictionary.Add throws on a repeated ordinal, so a second LoadData call on the
                // same instance fails at this step.
                AddProceduresDiagnosesModifiers(i);
                GetAccuracyAndPercentages();


                // Without this flag, attachedDocument stays null, and callers must check for that.
                if (ShowAttachedDocument) AddAttachedDocumentData(i);
            }
            catch (Exception ex)
            {
                // The visit ID is read again here rather than taken from the visitID field,
                // because the failure may have happened before AddSingleValues reached that field.
                string visitidnumber;
                try
                {
                    visitidnumber = ProcessXMLUtilities.Unescape(i.Element("VisitID").Element("Column").Element("Value").Value);
                }
                catch (Exception mex)
                {
                    // When even the ID cannot be read, the original failure is kept as the inner
                    // exception of the nested exception, so both causes survive.
                    throw new Exception("Error retrieving Visit ID number", new Exception(mex.Message, ex));
                }
                // For example, a visit whose ID is 57 yields the message "Error loading Visit
                // #57", with the original exception as its inner exception.
                throw new Exception(string.Concat("Error loading Visit #", visitidnumber), ex);
            }
        }

        /// <summary>
        /// Fills attachedDocument from the document named by AuditedDocumentID. An absent
        /// AuditedDocumentID element throws a NullReferenceException on its Element chain, which
        /// LoadData wraps.
        /// </summary>
        private void AddAttachedDocumentData(XElement i)
        {
            attachedDocument = new AttachedDocumentLoadUtilities();
            attachedDocument.attachedDocumentStruct = new AttachedDocumentLoadUtilities.AttachedDocumentStruct();
            clsDocumentsData aDocument = null;

            // The Value of an XElement is never null, so in practice only the empty-string test
            // decides this branch.
            if ((i.Element("AuditedDocumentID").Element("Column").Element("Value").Value != "") && (i.Element("AuditedDocumentID").Element("Column").Element("Value").Value != null))
            {
                aDocument = new Document().getDocument(i.Element("AuditedDocumentID").Element("Column").Element("Value").Value);
                // The flag is set before the fetch result is checked. If getDocument returns null,
                // attachedDocExists is true but no name or pages are added.
                attachedDocument.attachedDocumentStruct.attachedDocExists = true;
            }
            else
            {
                attachedDocument.attachedDocumentStruct.attachedDocExists = false;
            }

            // Both conditions are needed so a null fetch result is not dereferenced.
            if (attachedDocument.attachedDocumentStruct.attachedDocExists && aDocument != null)
            {
                attachedDocument.attachedDocumentStruct.DocumentName = aDocument.DocumentName;
                attachedDocument.AddPagesAndNotes(aDocument.Pages, false);
            }
        }

        /// <summary>
        /// Derives the inaccurate counts by subtraction. For example, 5 total and 3 accurate give 2
        /// inaccurate, and both percentages are then computed against the 5.
        /// </summary>
        private void GetAccuracyAndPercentages()
        {
            proceduresInaccurate = proceduresTotal - proceduresAccurate;
            diagnosisInaccurate = diagnosisTotal - diagnosisAccurate;
            modifiersInaccurate = modifiersTotal - modifiersAccurate;
            proceduresAccuratePercent = LoadDataUtilities.CalculatePercent(proceduresAccurate, proceduresTotal);
            proceduresInaccuratePercent = LoadDataUtilities.CalculatePercent(proceduresInaccurate, proceduresTotal);
            diagnosisAccuratePercent = LoadDataUtilities.CalculatePercent(diagnosisAccurate, diagnosisTotal);
            diagnosisInaccuratePercent = LoadDataUtilities.CalculatePercent(diagnosisInaccurate, diagnosisTotal);
            modifiersAccuratePercent = LoadDataUtilities.CalculatePercent(modifiersAccurate, modifiersTotal);
            modifiersInaccuratePercent = LoadDataUtilities.CalculatePercent(modifiersInaccurate, modifiersTotal);
        }

        /// <summary>
        /// Parses the escaped Diagnosis and Procedures tables stored inside single column values.
        /// It groups procedure rows by Ordinal, then splits each group into a provider side and a
        /// reviewer side.
        /// </summary>
        private void AddProceduresDiagnosesModifiers(XElement i)
        {
            // Reading Value directly throws a NullReferenceException when the Diagnosis element or
            // its Column/Value path is missing.
            string DiaQueryStr = i.Element("Diagnosis").Element("Column").Element("Value").Value;
            XDocument diaXDoc;
            // An empty column is replaced by an empty table, so the queries below yield no rows
            // instead of failing to parse.
            if (DiaQueryStr != "" && DiaQueryStr != null)
            {
                diaXDoc = XDocument.Parse(ProcessXMLUtilities.Unescape(DiaQueryStr));
            }
            else
            {
                diaXDoc = XDocument.Parse("<table></table>");
            }
            // The Procedures column follows the same path and the same empty-table fallback as the
            // diagnoses.
            string ProQueryStr = i.Element("Procedures").Element("Column").Element("Value").Value;
            XDocument proXDoc;
            if (ProQueryStr != "" && ProQueryStr != null)
            {
                // Each table row must carry Ordinal, Code, Description, modifier, Provider, Units
                // and SingleProcedure children. int.Parse throws on a non-numeric Ordinal or
                // Units.
                proXDoc = XDocument.Parse(ProcessXMLUtilities.Unescape(ProQueryStr));
            }
            else
            {
                proXDoc = XDocument.Parse("<table></table>");
            }

            //Combine procedures and diagnoses into one object.
            var services = proXDoc.Element("table").Elements()
                                .OrderBy(o => int.Parse(o.Element("Ordinal").Value))
                                .Select(o => new UnprocessedServicesData()
                                {
                                    procedureText = o.Element("Code").Value + " " + o.Element("Description").Value,
                                    diagnosisText = diaXDoc.Element("table").Elements()
                                    .Where(d => d.Element("Ordinal").Value == o.Element("Ordinal").Value && d.Element("Provider").Value == o.Element("Provider").Value)
                                    .OrderBy(d => Mibemex.DataConversion.ToInteger(d.Element("DiagnosisOrdinal").Value))
                                    .Select(d => d.Element("DiagnosisCode").Value + " " + d.Element("DiagnosisDescription").Value)
                                    .ToArray(),
                                    ordinal = int.Parse(o.Element("Ordinal").Value),
                                    modifiers = ProcessXMLUtilities.UnescapeSemiColon(o.Element("modifier").Value.Split(';')),
                                    isProvider = ProcessXMLUtilities.GetTrueFalse(o.Element("Provider").Value, false),
                                    Units = int.Parse(o.Element("Units").Value),
                                    SingleProcedure = ProcessXMLUtilities.GetTrueFalse(o.Element("SingleProcedure").Value, false)
                                }).ToArray()
                                .GroupBy(o => o.ordinal)
                                .Select(g => g);


            //Create provider and reviewer data separately so that container may display both
            foreach (var service in services)
            {
                // One ProcessedServicesData per ordinal. For example, ordinal 2 with rows whose
                // Provider values are true and false fills both sides from those rows.
                var _services = new ProcessedServicesData();
                // Splitting on isProvider lets one ordinal carry the procedure coded by the
                // provider and the one coded by the reviewer side by side.
                var providerService = service.Where(o => o.isProvider);
                var reviewerService = service.Where(o => !o.isProvider);

                // When only one side has a row, the other side gets a placeholder with that
                // ordinal and empty text. When a side has several rows for the same ordinal, only
                // the first is kept.
                _services.Provider = (providerService.Count() <= 0) ?
                    new ServicesData(service.Key) : //if the user didnt assign the procedure, make a empty procedure list
                    new ServicesData(providerService.FirstOrDefault());

                _services.Reviewer = (reviewerService.Count() <= 0) ?
                    new ServicesData(service.Key) : //if the user didnt assign the procedure, make a empty procedure list
                    new ServicesData(reviewerService.FirstOrDefault());

                // The this. prefix is needed here because the local variable named services
                // shadows the field.
                this.services.Add(service.Key, _services);
            }
        }

        /// <summary>
        /// Reads every scalar column through the Element("X").Element("Column").Element("Value")
        /// path. A missing element throws a NullReferenceException, except SubServiceType,
        /// notesHTML and FeeConversionFactor, which are checked first.
        /// </summary>
        private void AddSingleValues(XElement i)
        {
            patientID = ProcessXMLUtilities.Unescape(i.Element("PatID").Element("Column").Element("Value").Value);
            visitDate = ProcessXMLUtilities.Unescape(i.Element("VisitDt").Element("Column").Element("Value").Value);
            auditDate = ProcessXMLUtilities.Unescape(i.Element("AuditDt").Element("Column").Element("Value").Value);
            revisionDate = ProcessXMLUtilities.Unescape(i.Element("RevisionDt").Element("Column").Element("Value").Value);

            patient = ProcessXMLUtilities.Unescape(i.Element("Patient").Element("Column").Element("Value").Value);

            payor = ProcessXMLUtilities.Unescape(i.Element("Payor").Element("Column").Element("Value").Value);
            feeSchedule = ProcessXMLUtilities.Unescape(i.Element("FeeSchedule").Element("Column").Element("Value").Value);
            status = ProcessXMLUtilities.Unescape(i.Element("Stat").Element("Column").Element("Value").Value);
            serviceType = ProcessXMLUtilities.Unescape(i.Element("ServiceType").Element("Column").Element("Value").Value);
            // SubServiceType is optional in the XML, like notesHTML; ReportColumns maps its column here.
            subServiceType = i.Element("SubServiceType") != null ? ProcessXMLUtilities.Unescape(i.Element("SubServiceType").Element("Column").Element("Value").Value) : "";
            history = ProcessXMLUtilities.Unescape(i.Element("History").Element("Column").Element("Value").Value);
            exam = ProcessXMLUtilities.Unescape(i.Element("Exam").Element("Column").Element("Value").Value);
            decision = ProcessXMLUtilities.Unescape(i.Element("Decision").Element("Column").Element("Value").Value);
            examTypeID = ProcessXMLUtilities.Unescape(i.Element("ExamTypeId").Element("Column").Element("Value").Value);

            providerID = ProcessXMLUtilities.Unescape(i.Element("ProviderID").Element("Column").Element("Value").Value);
            provider = ProcessXMLUtilities.Unescape(i.Element("Provider").Element("Column").Element("Value").Value);
            specialtyID = ProcessXMLUtilities.Unescape(i.Element("SpecialtyID").Element("Column").Element("Value").Value);
            specialty = ProcessXMLUtilities.Unescape(i.Element("Specialty").Element("Column").Element("Value").Value);
            reviewerID = ProcessXMLUtilities.Unescape(i.Element("ReviewerID").Element("Column").Element("Value").Value);
            reviewer = ProcessXMLUtilities.Unescape(i.Element("Reviewer").Element("Column").Element("Value").Value);
            OriginalReviewer = ProcessXMLUtilities.Unescape(i.Element("OriginalReviewer").Element("Column").Element("Value").Value);
            ProviderCode = ProcessXMLUtilities.Unescape(i.Element("ProviderCode").Element("Column").Element("Value").Value);
            // Adds a space after each slash. For example, "A/B" becomes "A/ B".
            ProviderCode = ProviderCode.Replace("/", "/ ");
            teachingPhysicianCode = ProcessXMLUtilities.Unescape(i.Element("TP").Element("Column").Element("Value").Value);
            residentID = ProcessXMLUtilities.Unescape(i.Element("ResidentID").Element("Column").Element("Value").Value);
            resident = ProcessXMLUtilities.Unescape(i.Element("Resident").Element("Column").Element("Value").Value);
            ReviewerCode = ProcessXMLUtilities.Unescape(i.Element("ReviewerCode").Element("Column").Element("Value").Value);
            // Applies the same slash spacing to the reviewer code.
            ReviewerCode = ReviewerCode.Replace("/", "/ ");
            variance = ProcessXMLUtilities.Unescape(i.Element("Var").Element("Column").Element("Value").Value);

            feeDifference = LoadDataUtilities.ParseDecimal(ProcessXMLUtilities.Unescape(i.Element("Diff").Element("Column").Element("Value").Value));
            providerFee = LoadDataUtilities.ParseDecimal(ProcessXMLUtilities.Unescape(i.Element("ProviderFee").Element("Column").Element("Value").Value.Replace("$", "")));
            userFee = LoadDataUtilities.ParseDecimal(ProcessXMLUtilities.Unescape(i.Element("UserFee").Element("Column").Element("Value").Value.Replace("$", "")));
            providerRVU = LoadDataUtilities.ParseDouble(ProcessXMLUtilities.Unescape(i.Element("ProviderRVU").Element("Column").Element("Value").Value));
            userRVU = LoadDataUtilities.ParseDouble(ProcessXMLUtilities.Unescape(i.Element("UserRVU").Element("Column").Element("Value").Value));

            DC = ProcessXMLUtilities.Unescape(i.Element("DC").Element("Column").Element("Value").Value);

            //Handle iT value
            incidentTo = ProcessXMLUtilities.Unescape(i.Element("IT").Element("Column").Element("Value").Value);
            // The comparison is exact, so "true" in lowercase or any other non-empty text becomes
            // "N".
            incidentTo = string.IsNullOrEmpty(incidentTo) ? "N/A" : incidentTo == "True" ? "Y" : "N"; //IT = N/A by default, Y if true, N if false

            requestingProviderID = ProcessXMLUtilities.Unescape(i.Element("RequestingProviderID").Element("Column").Element("Value").Value);
            requester = ProcessXMLUtilities.Unescape(i.Element("Requester").Element("Column").Element("Value").Value);

            dateOfBirth = ProcessXMLUtilities.Unescape(i.Element("DOB").Element("Column").Element("Value").Value);
            DateTime timestore;
            // A value that does not parse as a date is kept as it is. Only a value that parses to
            // DateTime.MinValue is blanked.
            if (DateTime.TryParse(dateOfBirth, out timestore) && timestore == DateTime.MinValue) dateOfBirth = ""; //A minimum date means no date of birth, show it as empty


            notes = ProcessXMLUtilities.Unescape(i.Element("Notes").Element("Column").Element("Value").Value);

            // LoadData later tests the length of this value to set isPreventativeVisit.
            childVisitID = ProcessXMLUtilities.Unescape(i.Element("ChildVisitID").Element("Column").Element("Value").Value);

            proceduresTotal = LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(i.Element("ProceduresTotal").Element("Column").Element("Value").Value));
            proceduresAccurate = LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(i.Element("ProceduresAccurate").Element("Column").Element("Value").Value));
            diagnosisTotal = LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(i.Element("DiagnosisTotal").Element("Column").Element("Value").Value));
            diagnosisAccurate = LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(i.Element("DiagnosisAccurate").Element("Column").Element("Value").Value));
            modifiersTotal = LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(i.Element("ModifierTotal").Element("Column").Element("Value").Value));
            modifiersAccurate = LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(i.Element("ModifierAccurate").Element("Column").Element("Value").Value));

            providerMod = ProcessXMLUtilities.Unescape(i.Element("ProviderMod").Element("Column").Element("Value").Value);
            reviewerMod = ProcessXMLUtilities.Unescape(i.Element("ReviewerMod").Element("Column").Element("Value").Value);
            reviewerDiagnosis = ProcessXMLUtilities.Unescape(i.Element("ReviewerDx").Element("Column").Element("Value").Value);
            providerDiagnosis = ProcessXMLUtilities.Unescape(i.Element("ProviderDx").Element("Column").Element("Value").Value);
            userProcedure = ProcessXMLUtilities.Unescape(i.Element("UserProc").Element("Column").Element("Value").Value);
            providerProcedure = ProcessXMLUtilities.Unescape(i.Element("ProviderProc").Element("Column").Element("Value").Value);
            userProcedureMod = ProcessXMLUtilities.Unescape(i.Element("UserProcMod").Element("Column").Element("Value").Value);
            providerProcedureMod = ProcessXMLUtilities.Unescape(i.Element("ProviderProcMod").Element("Column").Element("Value").Value);
            office = ProcessXMLUtilities.Unescape(i.Element("Office").Element("Column").Element("Value").Value);
            officeID = ProcessXMLUtilities.Unescape(i.Element("OfficeID").Element("Column").Element("Value").Value);
            points = LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(i.Element("Points").Element("Column").Element("Value").Value));
            possiblePoints = LoadDataUtilities.ParseInt(ProcessXMLUtilities.Unescape(i.Element("PossiblePoints").Element("Column").Element("Value").Value));
            visitID = ProcessXMLUtilities.Unescape(i.Element("VisitID").Element("Column").Element("Value").Value);
            // LoadData checks visitMasterID against the caller's set of child visit IDs to set
            // isSickVisit.
            visitMasterID = ProcessXMLUtilities.Unescape(i.Element("VisitMasterID").Element("Column").Element("Value").Value);

            // Optional element, so an absent node yields "" rather than an exception.
            notesHTML = i.Element("notesHTML") != null ? ProcessXMLUtilities.Unescape(i.Element("notesHTML").Element("Column").Element("Value").Value) : "";

            AdditionalProviderID = ProcessXMLUtilities.Unescape(i.Element("AdditionalProviderID").Element("Column").Element("Value").Value);
            AdditionalProvider = ProcessXMLUtilities.Unescape(i.Element("AdditionalProvider").Element("Column").Element("Value").Value);

            SplitSharedCode = ProcessXMLUtilities.Unescape(i.Element("SplitShared").Element("Column").Element("Value").Value);

            var ProblemLevelXML = ProcessXMLUtilities.Unescape(i.Element("ProblemLevel").Element("Column").Element("Value").Value);
            var DataLevelXML = ProcessXMLUtilities.Unescape(i.Element("DataLevel").Element("Column").Element("Value").Value);
            var RiskLevelXML = ProcessXMLUtilities.Unescape(i.Element("RiskLevel").Element("Column").Element("Value").Value);

            // The dictionary indexer throws KeyNotFoundException for any code other than "" or "0"
            // through "4". LoadData wraps that exception with the visit ID.
            ProblemLevel = AMAProblemLookup[ProblemLevelXML];
            DataLevel = AMADataLookup[DataLevelXML];
            RiskLevel = AMARiskLookup[RiskLevelXML];


            // The value is read only when both levels of nodes exist. float.Parse uses the current
            // culture and throws on empty or non-numeric text.
            if (ProcessXMLUtilities.NodeChecker(i, "FeeConversionFactor"))
            {
                if (ProcessXMLUtilities.NodeChecker(i.Element("FeeConversionFactor"), "Column"))
                {
                    conversionFactorPercentage = float.Parse(ProcessXMLUtilities.Unescape(i.Element("FeeConversionFactor").Element("Column").Element("Value").Value));
                }
            }
        }

        private void AddDictionaries()
        {
            // Replaces the whole dictionary, not just its entries, with a fresh call on every
            // load.
            HeaderVariables = ReportColumns.GetHeaderVariables();
        }

        /// <summary>
        /// Retrieves a specified data object
        /// </summary>
        /// <param name="property">Name of property whose value we are retrieving</param>
        /// <returns>The value of the given property object</returns>
        public string GetHeaderData(string property)
        {
            // The property name must match a public instance field of this class exactly. GetField
            // returns null for any other name, and the GetValue call that follows then throws a
            // NullReferenceException.
            string property_value = string.Empty;

            if (string.Equals(property, "feeDifference"))
            {
                //In the event that they select feeDifference, we format the returned output based on specificity of monetary values.
                property_value = ((decimal)typeof(LoadVisitData).GetField(property).GetValue(this)).ToString("C2", System.Globalization.CultureInfo.CreateSpecificCulture("en-US"));
            }
            else
            {
                // Other fields use their default ToString. A bool yields "True" or "False", and a
                // string field still null throws a NullReferenceException.
                property_value = typeof(LoadVisitData).GetField(property).GetValue(this).ToString();
            }

            return property_value;
        }

        /// <summary>
        /// One side of a procedure line, holding its text, its diagnoses as ordered display
        /// strings, its cleaned modifiers, and its units.
        /// </summary>
        public class ServicesData
        {
            public string procedureText;
            public string[] diagnosisText;
            public List<string> modifiers;
            public int ordinal;
            public int Units;
            public bool SingleProcedure;

            /// <summary>
            /// Builds a side from a parsed row. AddProceduresDiagnosesModifiers passes no second
            /// argument, so UnescapeSemicolon stays false there.
            /// </summary>
            public ServicesData(UnprocessedServicesData service, bool UnescapeSemicolon = false)
            {
                this.procedureText = service.procedureText != null ? service.procedureText : string.Empty;
                this.Units = service.Units;
                this.ordinal = service.ordinal;
                this.SingleProcedure = service.SingleProcedure;
                // An empty diagnosis array is stored as null, so consumers must test for null
                // rather than for zero length.
                this.diagnosisText = service.diagnosisText.Length > 0 ? service.diagnosisText : null;
                this.modifiers = new List<string>();

                // Empty entries are dropped, such as the trailing "" left by splitting a value
                // that ends in ';'.
                foreach (var mod in service.modifiers) //remove spaces
                {
                    if (mod != "")
                    {
                        if (UnescapeSemicolon)
                            this.modifiers.Add(mod.Replace("&sc", ";"));
                        else
                            this.modifiers.Add(mod); //add new string
                    }
                }
            }
            
            /// <summary>
            /// Placeholder for a side with no row. Units is 1, so ProcedureWithUnits returns the
            /// empty text without a count prefix.
            /// </summary>
            public ServicesData(int intOrdinal)
            {
                this.procedureText = "";
                this.diagnosisText = null;
                this.ordinal = intOrdinal;
                this.modifiers = new List<string>();
                this.Units = 1;
                this.SingleProcedure = false;
            }

            /// <summary>
            /// Prefixes the unit count unless Units is 1 or ordinal is -1. For example, Units 3 and
            /// text "X1 Desc" give "3 X X1 Desc", and Units 0 gives "0 X X1 Desc".
            /// </summary>
            public string ProcedureWithUnits
            {
                get
                {
                    return (ordinal == -1 || Units == 1) ?
                        this.procedureText :
                        string.Format("{0} X {1}", this.Units, this.procedureText);
                }
            }
        }

        /// <summary>
        /// Pairs both sides for one ordinal. Provider and Reviewer are class references, so a
        /// default instance holds nulls until both are assigned.
        /// </summary>
        public struct ProcessedServicesData
        {
            public ServicesData Provider;
            public ServicesData Reviewer;

            /// <summary>
            /// Uses the "N Unit(s) text" form only when the chosen side has ordinal above -1,
            /// either side is SingleProcedure, and either side has more than one unit. For example,
            /// with provider Units 2 and reviewer Units 1, asking for the reviewer gives "1 Unit
            /// text". Every other case falls back to ProcedureWithUnits.
            /// </summary>
            public string GetProcedureText(bool isProvider)
            {
                var services = isProvider ? this.Provider : this.Reviewer;
                if (services.ordinal > -1)
                {
                    if ((this.Provider.SingleProcedure) || this.Reviewer.SingleProcedure)
                    {
                        if (this.Provider.Units>1 || this.Reviewer.Units>1)
                        {
                            // The singular or plural word depends only on the chosen side's own
                            // count, even though the branch was entered because of either side's
                            // count.
                            string units = (services.Units > 1 ? "Units" : "Unit");
                            return string.Format("{0} {1} {2}", services.Units, units, services.procedureText);
                        }
                        else
                        {
                            return services.ProcedureWithUnits;
                        }
                    }
                    else
                    {
                        return services.ProcedureWithUnits;
                    }
                }
                return services.ProcedureWithUnits;
            }


        }

        /// <summary>
        /// A raw procedure row as parsed from the XML table, kept before the rows are grouped by
        /// ordinal. isProvider decides which side of ProcessedServicesData it fills.
        /// </summary>
        public struct UnprocessedServicesData
        {
            public string procedureText;
            public string[] diagnosisText;
            public string[] modifiers;
            public int ordinal;
            public bool isProvider;
            public int Units;
            public bool SingleProcedure;
        }
    }
}
