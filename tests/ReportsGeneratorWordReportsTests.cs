/*
 * Tests that each report of ReportsGenerator is written as a .docx or .xlsx from the input the
 * report screens produce. For most reports that input is an XML table string with Header,
 * Statistics, ReportInformation and sumComments, which a data class loads through LoadData before
 * the report's CreatePackage writes it. Col, Row and Visit build the rows, Report wraps them, and
 * Load creates and fills a data object in one expression; a few reports instead take objects built
 * in code, and the encounter detail report takes a VisitSummaryObject built over a DataTable. Each
 * result is read back with the Open XML SDK: the text of body, headers and footers, table cells,
 * chart caches and the chart's embedded workbook. Some helpers write lookup lists and connection
 * values through SetData, which is state shared across tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using ReportsGenerator.WordReports;
using Xunit;
using C = DocumentFormat.OpenXml.Drawing.Charts;
using S = DocumentFormat.OpenXml.Spreadsheet;

namespace Mibemex.Tests
{
    /// <summary>
    /// 011 Word reports: each report written as a .docx from its 010 data, the RTF visit notes,
    /// the charts' embedded data, the footer; and the spreadsheet reports of ReportsGenerator.ExcelReports.
    /// </summary>
    public class ReportsGeneratorWordReportsTests
    {
        /// <summary>
        /// Every column a visit row carries, in the order Visit writes them; a name missing here
        /// cannot be set through Visit, and each column's ordinal is its index in this array.
        /// </summary>
        static readonly string[] VisitColumns = {
            "PatID", "VisitDt", "AuditDt", "RevisionDt", "Patient", "Payor", "FeeSchedule", "Stat", "ServiceType",
            "History", "Exam", "Decision", "ExamTypeId", "ProviderID", "Provider", "SpecialtyID", "Specialty",
            "ReviewerID", "Reviewer", "OriginalReviewer", "ProviderCode", "TP", "ResidentID", "Resident",
            "ReviewerCode", "Var", "Diff", "ProviderFee", "UserFee", "ProviderRVU", "UserRVU", "DC", "IT",
            "RequestingProviderID", "Requester", "DOB", "Notes", "ChildVisitID", "ProceduresTotal",
            "ProceduresAccurate", "DiagnosisTotal", "DiagnosisAccurate", "ModifierTotal", "ModifierAccurate",
            "ProviderMod", "ReviewerMod", "ReviewerDx", "ProviderDx", "UserProc", "ProviderProc", "UserProcMod",
            "ProviderProcMod", "Office", "OfficeID", "Points", "PossiblePoints", "VisitID", "VisitMasterID",
            "AdditionalProviderID", "AdditionalProvider", "SplitShared", "ProblemLevel", "DataLevel", "RiskLevel",
            "Diagnosis", "Procedures", "ParentVisitID" };

        /// <summary>
        /// A column in the shape the loaders read: a named element holding Value, Visible and
        /// Ordinal. Visible is always True here, and
        /// ListReport_DefaultRowHasAValueUnderEveryHeading switches it off afterwards.
        /// </summary>
        static XElement Col(string name, string value, int ordinal) =>
            new XElement(name, new XElement("Column", new XElement("Value", value),
                new XElement("Visible", "True"), new XElement("Ordinal", ordinal)));

        /// <summary>
        /// Ordinals follow argument position, so the first pair gets 0 and the third gets 2.
        /// </summary>
        static XElement Row(params (string name, string value)[] values) =>
            new XElement("data", values.Select((v, i) => Col(v.name, v.value, i)));

        static XElement Visit(params (string name, string value)[] values)
        {
            // ToDictionary throws if a name is given twice, so each column can be set only once
            // per visit.
            var given = values.ToDictionary(v => v.name, v => v.value);
            var row = new XElement("data");
            int ordinal = 0;
            foreach (var name in VisitColumns)
                row.Add(Col(name, given.TryGetValue(name, out var v) ? v : "", ordinal++));
            return row;
        }

        // Two visits of one provider and one of another, the codes 99213 and 99214.
        static XElement[] Visits() => new[] {
            Visit(("PatID", "P-1001"), ("Patient", "Smith, Ann"), ("VisitDt", "01/05/2024"), ("Provider", "Dr Able"), ("ProviderID", "1"), ("OfficeID", "o1"),
                ("VisitID", "1"), ("Var", "0"), ("Diff", "0"), ("ProviderFee", "$100.00"), ("ProviderRVU", "1.5"), ("UserRVU", "1.5"), ("ProviderCode", "99213"),
                ("ReviewerCode", "99213"), ("ServiceType", "Office Visit"), ("DiagnosisTotal", "2"), ("DiagnosisAccurate", "2"), ("ProceduresTotal", "1"),
                ("ProceduresAccurate", "1"), ("Points", "3"), ("PossiblePoints", "4")),
            Visit(("PatID", "P-1002"), ("Patient", "Jones, Bo"), ("VisitDt", "01/06/2024"), ("Provider", "Dr Able"), ("ProviderID", "1"), ("OfficeID", "o1"),
                ("VisitID", "2"), ("Var", "1"), ("Diff", "20.50"), ("ProviderFee", "$120.00"), ("ProviderRVU", "2"), ("UserRVU", "1.5"), ("ProviderCode", "99214"),
                ("ReviewerCode", "99213"), ("ServiceType", "Office Visit"), ("DiagnosisTotal", "2"), ("DiagnosisAccurate", "1"), ("ProceduresTotal", "1"),
                ("ProceduresAccurate", "0"), ("Points", "2"), ("PossiblePoints", "4")),
            Visit(("PatID", "P-1003"), ("Patient", "Brown, Cy"), ("VisitDt", "01/07/2024"), ("Provider", "Dr Baker"), ("ProviderID", "2"), ("OfficeID", "o1"),
                ("VisitID", "3"), ("Var", "-1"), ("Diff", "-30"), ("ProviderFee", "$80.00"), ("ProviderRVU", "1"), ("UserRVU", "2"), ("ProviderCode", "99213"),
                ("ReviewerCode", "99214"), ("ServiceType", "Office Visit"), ("DiagnosisTotal", "1"), ("DiagnosisAccurate", "1"), ("ProceduresTotal", "0"),
                ("ProceduresAccurate", "0"), ("Points", "4"), ("PossiblePoints", "4")) };

        /// <summary>
        /// The office in every report's Offices list, the one all visit rows name through OfficeID
        /// o1; phone and fax are left empty.
        /// </summary>
        static XElement Office(string id, string name) =>
            new XElement("Office", new XElement("OfficeID", id), new XElement("OfficeName", name),
                new XElement("OfficeAddress", "1 Main St"), new XElement("OfficeCity", "Austin"),
                new XElement("OfficeState", "TX"), new XElement("OfficeZip", "78701"),
                new XElement("OfficePhone", ""), new XElement("OfficeFax", ""));

        // Header flags take "0" for on, as the report screens write them.
        static string Report(string title, XElement[] rows, params XElement[] header) =>
            new XElement("table",
                new XElement("Header", new XElement("Title", title), new XElement("displayPageNumbers", "0"),
                    new XElement("ByProvider", "0"), new XElement("ByOffice", "1"), new XElement("WithGraph", "0"),
                    new XElement("WorkRVUTotals", "0"), new XElement("Diffs", "0"), new XElement("Modifiers", "0"),
                    new XElement("AuditPoints", "0"), new XElement("AuditPointTotals", "0"), new XElement("ShowAttachedDocumentation", "1"),
                    new XElement("Auditor", "Ann Auditor"), new XElement("Offices", Office("o1", "North Clinic")), header),
                new XElement("Statistics", Stats()),
                new XElement("ReportInformation", rows),
                new XElement("sumComments", "All reviewed")).ToString();

        // The report screens' totals of the three visits.
        static XElement[] Stats() => new[] {
            ("Visits", "3"), ("Billed", "300"), ("NumAccuratelyCoded", "1"), ("PercentAccuratelyCoded", "33.3"), ("NumUnderCoded", "1"),
            ("PercentUnderCoded", "33.3"), ("Underbilled", "30"), ("NumOverCoded", "1"), ("PercentOverCoded", "33.3"), ("Overbilled", "20.5"),
            ("NumWrongCategory", "0"), ("PercentWrongCategory", "0"), ("NumDiagnosisAccuracy", "5"), ("PercentDiagnosisAccuracy", "80"),
            ("NumProcedureAccuracy", "2"), ("PercentProcedureAccuracy", "50"), ("NumNonCompliantTP", "0"), ("PercentNonCompliantTP", "0"),
            ("PercentFinancialError", "16.8"), ("ProviderRVUTotal", "4.5"), ("UserRVUTotal", "5"), ("TotalPoints", "9"), ("PossiblePoints", "12")
        }.Select(o => new XElement(o.Item1, o.Item2)).ToArray();

        /// <summary>
        /// A new default preferences object on every read, so no report sees settings changed by
        /// another.
        /// </summary>
        static ReportInformation.ReportPreferences Prefs => new ReportInformation.ReportPreferences();

        /// <summary>
        /// A GUID name keeps the files of separate tests and theory cases apart in the shared temp
        /// folder.
        /// </summary>
        static string TempFile(string extension) => Path.Combine(Path.GetTempPath(), Guid.NewGuid() + extension);

        // The text of the document (some reports write one body per section), headers and footers.
        static string DocxText(string path)
        {
            using (var doc = WordprocessingDocument.Open(path, false))
            {
                var main = doc.MainDocumentPart;
                // The parts are joined with a newline so that an expected value cannot be matched
                // across the end of one part and the start of the next.
                return string.Join("\n", new[] { main.Document.InnerText }
                    .Concat(main.HeaderParts.Select(o => o.Header.InnerText))
                    .Concat(main.FooterParts.Select(o => o.Footer.InnerText)));
            }
        }

        static T Load<T>(Action<T> load) where T : new()
        {
            // T needs a parameterless constructor; the loader runs on the new object and that
            // object is returned whatever LoadData itself returns, which lets loading sit inside
            // CreatePackage's argument.
            var data = new T();
            load(data);
            return data;
        }

        // Each report: what it is written from, and the texts of its rows and totals.
        static string[] Write(string report, string path)
        {
            // Writes the named report to path and returns texts that must appear in it. Each name
            // in WordReports needs a case here, and an unknown name throws ArgumentException
            // carrying the name.
            switch (report)
            {
                case "Payor":
                    new PayorReport().CreatePackage(path, Load<Payor>(d => d.LoadData(Report("Payor", new[] {
                        Row(("PayorID", "PY-7"), ("Payor", "Blue Payor"), ("DefaultFeeSchedule", "Medicare 2024")) }), Prefs)));
                    return new[] { "PY-7", "Blue Payor", "Medicare 2024" };
                case "Patient":
                    new PatientReport().CreatePackage(path, Load<Patients>(d => d.LoadData(Report("Patient", new[] {
                        Row(("PatientID", "P-1001"), ("FirstName", "Ann"), ("LastName", "Smith"), ("Gender", "F"), ("DOB", "02/03/1950")) }), Prefs)));
                    // The patient's name is expected as LastName, FirstName even though the row
                    // gives the parts separately; the provider names below expect the same order.
                    return new[] { "P-1001", "Smith, Ann", "02/03/1950" };
                case "Specialty":
                    new SpecialtyReport().CreatePackage(path, Load<SpecialtyData>(d => d.LoadData(Report("Specialty", new[] {
                        Row(("SpecialtyCode", "08"), ("Specialty", "Family Practice")) }), Prefs)));
                    return new[] { "08", "Family Practice" };
                case "Risk Element":
                    new RiskElementReport().CreatePackage(path, Load<RiskElement>(d => d.LoadData(Report("Risk Element", new[] {
                        Row(("RiskElement", "Acute illness"), ("TypeofRisk", "Presenting Problem"), ("RiskLevel", "Moderate")) }), Prefs)));
                    return new[] { "Acute illness", "Presenting Problem", "Moderate" };
                case "Resident":
                    new ResidentReport().CreatePackage(path, Load<ResidentData>(d => d.LoadData(Report("Resident", new[] {
                        Row(("ResidentID", "R-55"), ("FirstName", "Cal"), ("LastName", "Reed"), ("Archived", "False")) }), Prefs)));
                    return new[] { "R-55", "Cal", "Reed" };
                case "Fee Schedule":
                    new FeeScheduleReport().CreatePackage(path, Load<FeeScheduleData>(d => d.LoadData(Report("Fee Schedule", new[] {
                        Row(("Code", "99213"), ("FacilityFee", "50.5"), ("NonFacilityFee", "75"), ("WorkRVU", "1.3"), ("FacilityPERVU", "0.5"),
                            ("FacilityTotalRVU", "1.9"), ("NonFacilityPERVU", "1"), ("NonFacilityTotalRVU", "2.4"), ("MalpracticeRVU", "0.1"), ("Modifier", "26")) }), Prefs)));
                    // Expects the code, the facility fee and the non-facility total RVU to appear
                    // as the row gives them.
                    return new[] { "99213", "50.5", "2.4" };
                case "Attending Providers":
                    new AttendingProviderReport().CreatePackage(path, Load<AttendingProvidersData>(d => d.LoadData(Report("Attending Providers", new[] {
                        Row(("ProviderID", "AP-3"), ("FirstName", "Dee"), ("LastName", "Able"), ("Specialty", "Cardiology"), ("DefaultExamType", "1997"),
                            ("DefaultFeeSchedule", "Medicare 2024"), ("Archived", "False")) }), Prefs)));
                    return new[] { "AP-3", "Able, Dee", "Cardiology" };
                case "Requesting Providers":
                    new RequestingProviderReport().CreatePackage(path, Load<RequestingProviderData>(d => d.LoadData(Report("Requesting Providers", new[] {
                        Row(("ProviderID", "RP-4"), ("FirstName", "Eve"), ("LastName", "Gray"), ("Specialty", "Neurology"), ("Archived", "False")) }), Prefs)));
                    return new[] { "RP-4", "Gray, Eve", "Neurology" };
                case "Modifiers":
                    new ModifierReport().CreatePackage(path, Load<ModifiersData>(d => d.LoadData(Report("Modifiers", new[] {
                        Row(("Modifier", "25"), ("Description", "Significant separate E/M")) }), Prefs)));
                    return new[] { "25", "Significant separate E/M" };
                case "Note Macros":
                    new NoteMacroReport().CreatePackage(path, Load<NoteMacrosData>(d => d.LoadData(Report("Note Macros", new[] {
                        Row(("MacroName", "Missing ROS"), ("MacroTypeID", "1"), ("MacroPointValue", "2"), ("MacroContents", "Document the review of systems.")) }), Prefs)));
                    // MacroTypeID 1 is expected to appear as the word Issue rather than the
                    // number.
                    return new[] { "Missing ROS", "Issue", "Document the review of systems." };
                case "Custom Provider Accuracy Report":
                    // The visit reports all take the three rows of Visits and the totals of Stats
                    // through Report, each with its own writer and data class.
                    new customProviderAccuracyReport().CreatePackage(path, Load<customProviderAccuracyData>(d => d.LoadData(Report("Custom Provider Accuracy", Visits()), Prefs)));
                    return new[] { "P-1002", "Dr Able", "Dr Baker" };
                case "Provider Accuracy Report":
                    new providerAccuracyReport().CreatePackage(path, Load<providerAccuracyData>(d => d.LoadData(Report("Provider Accuracy", Visits()), Prefs)));
                    return new[] { "P-1001", "Smith, Ann", "Dr Baker" };
                case "Provider Summary":
                    new providerSummaryReport().CreatePackage(path, Load<providerSummaryData>(d => d.LoadData(Report("Provider Summary", Visits()), Prefs)));
                    return new[] { "Dr Able", "Dr Baker" };
                case "Billed Code Totals":
                    new billedCodeTotalsReport().CreatePackage(path, Load<billedCodeTotalsData>(d => d.LoadData(Report("Billed Code Totals", Visits()), Prefs)));
                    // The Diff of 20.50 on P-1002 is expected back as currency, $20.50.
                    return new[] { "99213", "99214", "P-1003", "$20.50" };
                case "Provider Net Fee Totals":
                    new providerNetFeeTotalsReport().CreatePackage(path, Load<providerNetFeeTotalsData>(d => d.LoadData(Report("Provider Net Fee Totals", Visits()), Prefs)));
                    return new[] { "Dr Able", "P-1002", "$20.50" };
                case "Diagnosis & Procedures":
                    new diagnosisProceduresReport().CreatePackage(path, Load<diagnosisProceduresData>(d => d.LoadData(Report("Diagnosis & Procedures", Visits()), Prefs)));
                    // 80% is PercentDiagnosisAccuracy from Stats: 4 of the 5 diagnoses were
                    // accurate (2 + 1 + 1 out of 2 + 2 + 1).
                    return new[] { "Dr Able", "Dr Baker", "80%" };
                case "Productivity Report":
                    new productivityReport().CreatePackage(path, Load<productivityReportData>(d => d.LoadData(Report("Productivity", Visits()), Prefs)));
                    return new[] { "P-1001", "P-1003" };
                case "Issues & Recommendations":
                    // The macros table is turned into a string and stored as the Value of one
                    // column, so XElement escapes it and the report receives nested XML as text.
                    string macros = new XElement("table", new XElement("row", new XElement("macroName", "Missing ROS"),
                        new XElement("macroContents", "Document the review of systems."), new XElement("macroType", "1"))).ToString();
                    new issuesRecommendationsReport().CreatePackage(path, Load<issuesRecommendationsData>(d => d.LoadData(Report("Issues & Recommendations",
                        new[] { Row(("issuesAndRecommendations", macros)) }, new XElement("TwoSignatureLines", "1"), new XElement("OneSignatureLine", "0")), Prefs)));
                    return new[] { "Missing ROS", "Document the review of systems." };
                case "Garrirex":
                    // The Garrirex data is built directly, with no XML loader; for each data set
                    // the percents of the two codes add to 100 (Office 60 + 40, National 45 + 55).
                    var garrirex = new GarrirexData { reportTitle = "Garrirex Report", officeName = "North Clinic", dataYear = "2024" };
                    garrirex.services.Add(new GarrirexData.SubServiceStruct {
                        serviceTypeName = "Office Visit", subServiceTypeName = "Established",
                        serviceCodes = new List<GarrirexData.ServiceCodeStruct> {
                            new GarrirexData.ServiceCodeStruct { code = "99213", dataSets = new List<GarrirexData.DataSetStruct> {
                                new GarrirexData.DataSetStruct { name = "Office", frequency = 12, percent = 60 },
                                new GarrirexData.DataSetStruct { name = "National", frequency = 40, percent = 45 } } },
                            new GarrirexData.ServiceCodeStruct { code = "99214", dataSets = new List<GarrirexData.DataSetStruct> {
                                new GarrirexData.DataSetStruct { name = "Office", frequency = 8, percent = 40 },
                                new GarrirexData.DataSetStruct { name = "National", frequency = 49, percent = 55 } } } } });
                    new ReportsGenerator.WordReports.GarrirexReport().CreatePackage(path, garrirex);
                    return new[] { "Office Visit", "99213", "99214" };
                case "BraleNia":
                    string page;
                    // A blank 20 by 40 bitmap, saved as JPEG and base64 encoded, gives a small
                    // page image to embed.
                    using (var image = new System.Drawing.Bitmap(20, 40))
                    using (var jpeg = new MemoryStream())
                    {
                        image.Save(jpeg, System.Drawing.Imaging.ImageFormat.Jpeg);
                        page = Convert.ToBase64String(jpeg.ToArray());
                    }
                    // This input has its own shape: patient and visit fields at the top level, a
                    // notes list and a pages list, and a Header without a Title; numPages agrees
                    // with the single page given.
                    string braleNia = new XElement("table",
                        new XElement("Header", new XElement("displayPageNumbers", "0"), new XElement("Auditor", "Ann Auditor"), new XElement("Offices", Office("o1", "North Clinic"))),
                        new XElement("patName", "Smith, Ann"), new XElement("patID", "P-1001"), new XElement("gender", "F"), new XElement("DOB", "02/03/1950"),
                        new XElement("provName", "Dr Able"), new XElement("visitDate", "01/05/2024"), new XElement("numPages", "1"),
                        new XElement("notes", new XElement("note", new XElement("num", "1"), new XElement("descript", "Exam not documented"), new XElement("typeID", "2"))),
                        new XElement("pages", new XElement("p", new XElement("Page", page))), new XElement("DocumentName", "Scan 1")).ToString();
                    new BraleNiaReport().CreatePackage(path, Load<braleNiaData>(d => d.LoadData(braleNia, Prefs)));
                    return new[] { "Smith, Ann", "Exam not documented" };
                case "Encounter Detail Report":
                    // The audit reason passed to LoadData is expected in the text, as the last
                    // value shows.
                    new encounterDetailReport().CreatePackage(path, EncounterDetail("Late entry"));
                    // Smith, Jo is expected from the patient's name parts, Cough from history
                    // element 41 (also the diagnosis description), Pulse from exam element 7 as
                    // named in the ExamElements list, and the edited line from ReviewerName.
                    return new[] { "Smith, Jo", "Cough", "Pulse", "99213 Office visit", "Visit Edited by Ann Auditor", "Late entry" };
                case "Audit Log Report":
                    // The audit log report takes a TreeNode tree: the text of the root and of its
                    // one child must both appear.
                    var root = new System.Windows.Forms.TreeNode("Visit P-1001 saved");
                    root.Nodes.Add("History level changed");
                    var log = new auditLogReportData { dataRoot = root };
                    // reportData already exists after construction; only its title is set here.
                    log.reportData.title = "Audit Log Report";
                    new auditLogReport().CreatePackage(path, log);
                    return new[] { "Visit P-1001 saved", "History level changed" };
                default:
                    throw new ArgumentException(report);
            }
        }

        // One visit in memory, as the visit summary screen hands it to the encounter detail loader.
        static encounterDetailData EncounterDetail(string auditReason)
        {
            var data = new encounterDetailData();
            // The false argument and the preferences are passed through unchanged; auditReason may
            // be null, as the Excel test passes it.
            data.LoadData(EncounterDetailVisit(), false, new ReportInformation.ReportPreferences(), auditReason);
            return data;
        }

        static Mibemex.DataAccess.Office.VisitSummaries.VisitSummaryObject EncounterDetailVisit()
        {
            // The lists set here are keyed by ID: history element 41, exam element 7 and exam type
            // 1 match the IDs on the visit below, so changing the ID on one side only breaks that
            // match.
            MibemexVariables.SetData("HistoryElements", new List<Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData> {
                new Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData { HistoryElementID = 41, TypeID = 1, Element = "Chief Complaint" } });
            MibemexVariables.SetData("ExamElements", new List<Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData> {
                new Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData { ExamElementID = 7, Description = "Pulse" } });
            MibemexVariables.SetData("ExamTypes", new List<Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData> {
                new Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData { ExamTypeID = 1, ExamType = "1995" } });
            // ProviderCode 99213 and UserCode 99214 differ in the same way as the Var of -1 in the
            // row cells below.
            var visit = new Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData {
                VisitDate = new DateTime(2024, 3, 1), AuditDate = new DateTime(2024, 3, 2), Status = "New", ServiceTypeID = 10001010, OfficeID = "o1",
                ReviewerName = "Ann Auditor", OtherQuestion = null, Office = new Mibemex.DataAccess.Office.Office.clsOfficesData { OfficeID = "o1", Name = "North" },
                Patient = new Mibemex.DataAccess.Office.Patient.clsPatientData { LastName = "Smith", FirstName = "Jo", Gender = "F" },
                AttendingProviderID = "p1", AttendingProvider = new Mibemex.DataAccess.Office.Attending_Provider.clsAttendingProviderData { LastName = "Lee", FirstName = "" },
                Final = new Mibemex.DataAccess.Office.Visit_Final.clsVisitFinalData { ExamTypeID = 1, FaceToFaceTime = 15, ProviderCode = "99213", UserCode = "99214" } };
            visit.History.Add(new Mibemex.DataAccess.Office.VisitHistory.clsVisitHistoryData { HistoryItemID = 41, HistoryElementValue = "Cough" });
            visit.ExamElements.Add(new Mibemex.DataAccess.Office.VisitExamElements.clsVisitExamElementsData { ExamTypeID = 1, ExamElementID = 7 });
            visit.Procedures.Add(new Mibemex.DataAccess.Office.VisitProcedures.clsVisitProceduresData { Provider = true, Ordinal = 0, Code = "99213", Description = "Office visit", Units = 1,
                Diagnoses = new List<Mibemex.DataAccess.Office.VisitDiagnosis.clsVisitDiagnosisData> { new Mibemex.DataAccess.Office.VisitDiagnosis.clsVisitDiagnosisData { DiagnosisCode = "R05", DiagnosisDescription = "Cough" } } });

            // The summary screen hands over rows of a DataTable: the Data column, typed object,
            // carries the visit itself, and every other column is a string named as the screen
            // names it.
            var table = new System.Data.DataTable();
            var cells = new Dictionary<string, object> { { "Data", visit }, { "History", "Expanded" }, { "Exam", "Detailed" }, { "Decision", "Low" }, { "Service Type", "Office Visit" },
                { "Var", "-1" }, { "Diff", "-25.5" }, { "ProviderFee", "$75.00" }, { "Points", "3" } };
            foreach (var name in new[] { "Data", "History", "Exam", "Decision", "Service Type", "TimeTypeID", "Payor", "Specialty", "Reviewer", "ResidentID",
                "Additional Provider ID", "Var", "Fee Schedule", "Diff", "ProviderFee", "ProviderRVU", "Provider Proc", "Provider Dx", "UserFee", "UserRVU",
                "User Proc", "Reviewer Dx", "RequestingProviderID", "Points", "ChildVisitID" })
                table.Columns.Add(name, name == "Data" ? typeof(object) : typeof(string));
            var row = table.NewRow();
            // Each column takes its value from cells or an empty string, so every column exists
            // even when it is not set.
            foreach (System.Data.DataColumn c in table.Columns) row[c] = cells.TryGetValue(c.ColumnName, out var v) ? v : "";
            var summary = new Mibemex.DataAccess.Office.VisitSummaries.VisitSummaryObject { visits = new List<System.Data.DataRow> { row },
                offices = new List<Mibemex.DataAccess.Office.Office.clsOfficesData> { new Mibemex.DataAccess.Office.Office.clsOfficesData { OfficeID = "o1", Name = "North", City = "Austin", State = "TX", Zip = "78701" } } };
            return summary;
        }

        [Fact]
        public void AuditedVisitReport_IsTheEncounterDetailReportWithTheActionAsItsReason()
        {
            // As the audit trail asks for it when a visit is deleted, archived or restored; the
            // office connection as the connection screen leaves it (no server is reached).
            foreach (var key in new[] { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword" })
                MibemexVariables.SetData(key, "office");
            MibemexVariables.SetData("IsWindowsAuthentication", false);
            // generateReport returns the .docx as bytes; the last argument is the audit action,
            // expected in the text as the reason, and the third argument is passed as null.
            byte[] docx = Mibemex.Business.Reports.Reporting.frmReportOptionsMin.generateReport(EncounterDetailVisit(), "Encounter Detail Report", null, "MoveDeleted");

            string path = TempFile(".docx");
            // The bytes are written to a file so that DocxText can open them.
            File.WriteAllBytes(path, docx);
            Assert.Contains("for reason: MoveDeleted", DocxText(path));
        }

        /// <summary>
        /// Each name becomes one theory case through MemberData, and it must equal a case label of
        /// Write exactly.
        /// </summary>
        public static IEnumerable<object[]> WordReports => new[] {
            "Payor", "Patient", "Specialty", "Risk Element", "Resident", "Fee Schedule", "Attending Providers", "Requesting Providers",
            "Modifiers", "Note Macros", "Custom Provider Accuracy Report", "Provider Accuracy Report", "Provider Summary",
            "Billed Code Totals", "Provider Net Fee Totals", "Diagnosis & Procedures", "Productivity Report", "Issues & Recommendations", "Garrirex",
            "BraleNia", "Audit Log Report", "Encounter Detail Report"
        }.Select(o => new object[] { o });

        [Theory]
        [MemberData(nameof(WordReports))]
        public void WordReport_WritesADocxHoldingTheRowsAndTotalsOfItsData(string report)
        {
            string path = TempFile(".docx");
            // Write both creates the file and returns the values to look for, so each report and
            // its expectations are kept together in one place.
            string[] expected = Write(report, path);

            string text = DocxText(path);
            foreach (string value in expected)
                Assert.Contains(value, text);
        }

        // With no columns chosen, the default page heading names ten fee columns, four
        // requesting provider and six attending provider columns; each row carries a value
        // under every one of them.
        [Fact]
        public void ListReport_DefaultRowHasAValueUnderEveryHeading()
        {
            // Hidden sets every column's Visible to False, which stands for a report where no
            // column was chosen.
            XElement Hidden(XElement row) { foreach (var o in row.Descendants("Visible")) o.Value = "False"; return row; }
            string fees = TempFile(".docx"), requesters = TempFile(".docx"), attendings = TempFile(".docx");
            new FeeScheduleReport().CreatePackage(fees, Load<FeeScheduleData>(d => d.LoadData(Report("Fee Schedule", new[] { Hidden(
                Row(("Code", "99213"), ("FacilityFee", "50.5"), ("NonFacilityFee", "75"), ("WorkRVU", "1.3"), ("FacilityPERVU", "0.5"),
                    ("FacilityTotalRVU", "1.9"), ("NonFacilityPERVU", "1"), ("NonFacilityTotalRVU", "2.4"), ("MalpracticeRVU", "0.1"), ("Modifier", "26"))) }), Prefs)));
            new RequestingProviderReport().CreatePackage(requesters, Load<RequestingProviderData>(d => d.LoadData(Report("Requesting Providers", new[] { Hidden(
                Row(("ProviderID", "RP-4"), ("FirstName", "Eve"), ("LastName", "Gray"), ("Specialty", "Neurology"), ("Archived", "False"))) }), Prefs)));
            new AttendingProviderReport().CreatePackage(attendings, Load<AttendingProvidersData>(d => d.LoadData(Report("Attending Providers", new[] { Hidden(
                Row(("ProviderID", "AP-3"), ("FirstName", "Dee"), ("LastName", "Able"), ("Specialty", "Cardiology"), ("DefaultExamType", "1997"),
                    ("DefaultFeeSchedule", "Medicare 2024"), ("Archived", "True"))) }), Prefs)));

            // In each file the first table of the body must hold exactly count cells, the last
            // being the row's own last value: Modifier 26, Archived False and Archived True.
            foreach (var (path, count, last) in new[] { (fees, 10, "26"), (requesters, 4, "False"), (attendings, 6, "True") })
                using (var doc = WordprocessingDocument.Open(path, false))
                {
                    var cells = doc.MainDocumentPart.Document.Body.Elements<Table>().First().Descendants<TableCell>().ToList();
                    Assert.Equal(count, cells.Count);
                    Assert.Equal(last, cells.Last().InnerText);
                }
        }

        // Dr Baker's visit was under billed by $30 and Dr Able's over billed by $20.50; in the
        // report's totals each amount stands under its own heading.
        [Fact]
        public void CustomProviderAccuracy_BilledAmountsStandUnderTheirHeadings()
        {
            string path = TempFile(".docx");
            // Stats gives Underbilled 30 and Overbilled 20.5, the Diffs of -30 on P-1003 and 20.50
            // on P-1002; PercentFinancialError 16.8 is (30 + 20.5) / 300, where 300 is the fees
            // 100 + 120 + 80.
            new customProviderAccuracyReport().CreatePackage(path, Load<customProviderAccuracyData>(d => d.LoadData(
                Report("Custom Provider Accuracy", Visits(), new XElement("AdditionalStatistics", "True")), Prefs)));

            using (var doc = WordprocessingDocument.Open(path, false))
            {
                var rows = doc.MainDocumentPart.Document.Body.Descendants<TableRow>().ToList();
                // Grid position of the first cell with the given text, found by summing the widths
                // of the cells before it (GridSpan, or 1 where none is set); cells of width 2, 1
                // and 1 before it give 4. If the text is absent, the sum covers the whole row.
                int Column(TableRow row, string text) => row.Elements<TableCell>().TakeWhile(c => c.InnerText != text)
                    .Sum(c => c.TableCellProperties?.GridSpan?.Val?.Value ?? 1);
                // The last row holding the heading is used, and the amounts are expected two rows
                // below it.
                TableRow headings = rows.Last(r => r.InnerText.Contains("Under Coded/Billed"));
                TableRow amounts = rows[rows.IndexOf(headings) + 2];
                Assert.Equal(Column(headings, "Under Coded/Billed*"), Column(amounts, "$30.00"));
                Assert.Equal(Column(headings, "Over Coded/Billed(+)*"), Column(amounts, "$20.50"));
            }
        }

        // Where the decimal mark is a comma, the charts' cached values still hold plain numbers.
        [Fact]
        public void Chart_CachedValuesAreNumbersWhateverTheCulture()
        {
            // Both data objects are loaded before the culture changes, so only the writing runs
            // under de-DE.
            var billed = Load<billedCodeTotalsData>(d => d.LoadData(Report("Billed Code Totals", Visits()), Prefs));
            var net = Load<providerNetFeeTotalsData>(d => d.LoadData(Report("Provider Net Fee Totals", Visits()), Prefs));
            string billedPath = TempFile(".docx"), netPath = TempFile(".docx");
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // Under de-DE, culture-aware formatting writes 20.5 as 20,5.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                new billedCodeTotalsReport().CreatePackage(billedPath, billed);
                new providerNetFeeTotalsReport().CreatePackage(netPath, net);
            }
            finally
            {
                // The old culture is restored in finally, so other tests on this thread keep
                // theirs even if writing throws.
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            foreach (string path in new[] { billedPath, netPath })
                using (var doc = WordprocessingDocument.Open(path, false))
                {
                    // Each chart must hold exactly one series of values; they are parsed with the
                    // invariant culture, under which a cached 20,5 would read as 205 and the check
                    // for 20.5 would fail.
                    var values = doc.MainDocumentPart.ChartParts.Single().ChartSpace.Descendants<C.Values>().Single().Descendants<C.NumericPoint>()
                        .Select(o => decimal.Parse(o.InnerText, System.Globalization.CultureInfo.InvariantCulture));
                    Assert.Contains(20.5m, values);
                }
        }

        [Fact]
        public void Footer_ShowsTheTimeAndPageNumbersWhenAskedFor()
        {
            string path = TempFile(".docx");
            new PayorReport().CreatePackage(path, Load<Payor>(d => d.LoadData(Report("Payor", new[] {
                Row(("PayorID", "PY-7"), ("Payor", "Blue Payor"), ("DefaultFeeSchedule", "Medicare 2024")) }), Prefs)));

            using (var doc = WordprocessingDocument.Open(path, false))
            {
                Footer footer = doc.MainDocumentPart.FooterParts.First().Footer;
                // The date is expected as today's, in month/day/year form.
                Assert.Contains(DateTime.Now.ToString("MM/dd/yyyy"), footer.InnerText);
                // PAGE and NUMPAGES are the field codes for the current page and the page count;
                // Trim allows spaces around the instruction.
                Assert.Contains(footer.Descendants<SimpleField>(), o => o.Instruction.Value.Trim() == "PAGE");
                Assert.Contains(footer.Descendants<SimpleField>(), o => o.Instruction.Value.Trim() == "NUMPAGES");
            }
        }

        // Notes go through the program's RichTextBox first (GetPrintableNotesRtf), then the RTF
        // parser and RtfOpenXMLConverter. Mono's RichTextBox drops bullets, so the bullet is
        // checked on the converter alone.
        [Fact]
        public void VisitNotes_RtfBecomesRunsWithItsFormats()
        {
            // The converter and WordReportParts are looked up by name in the report assembly, and
            // the converter is created with nonPublic set to true so that a non-public constructor
            // can be used.
            Assembly program = typeof(PayorReport).Assembly;
            Type converterType = program.GetType("RichText2WordML.RtfOpenXMLConverter");
            object converter = Activator.CreateInstance(converterType, true);
            var body = new Body();
            // \b and \i switch bold and italic on, \b0 and \i0 switch them off, and each \par ends
            // a paragraph, so two non-empty paragraphs are expected.
            string rtf = @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\pard\f0\fs20 Plain \b bold words\b0  and \i italic words\i0\par second paragraph\par}";

            // AddVisitNotes is invoked as a static method, with a null target, taking the
            // converter, the body to fill and the RTF.
            program.GetType("ReportsGenerator.WordReports.WordReportParts").GetMethod("AddVisitNotes").Invoke(null, new[] { converter, body, rtf });

            var runs = body.Descendants<Run>().ToList();
            Assert.Contains(runs, o => o.InnerText.Contains("bold words") && o.RunProperties.GetFirstChild<Bold>() != null);
            Assert.Contains(runs, o => o.InnerText.Contains("italic words") && o.RunProperties.GetFirstChild<Italic>() != null);
            // Plain comes before \b, so no bold run may contain it.
            Assert.DoesNotContain(runs, o => o.InnerText.Contains("Plain") && o.RunProperties.GetFirstChild<Bold>() != null);
            Assert.Equal(2, body.Elements<Paragraph>().Count(o => o.InnerText.Length > 0));
            Assert.Contains("second paragraph", body.Elements<Paragraph>().Last(o => o.InnerText.Length > 0).InnerText);

            // Here the RTF is parsed and interpreted with the Itenso RTF tools directly and set on
            // the converter, so the RichTextBox step is skipped.
            var document = Itenso.Rtf.Support.RtfInterpreterTool.BuildDoc(Itenso.Rtf.Support.RtfParserTool.Parse(@"{\rtf1\ansi\pard\bullet  item\par}"));
            converterType.GetProperty("RtfDocument").SetValue(converter, document);
            var converted = (Body)converterType.GetMethod("Convert").Invoke(converter, null);
            Assert.StartsWith("•", converted.InnerText);
        }

        [Fact]
        public void Chart_EmbeddedWorkbookHoldsTheChartsSeries()
        {
            string path = TempFile(".docx");
            new billedCodeTotalsReport().CreatePackage(path, Load<billedCodeTotalsData>(d => d.LoadData(Report("Billed Code Totals", Visits()), Prefs)));

            using (var doc = WordprocessingDocument.Open(path, false))
            {
                ChartPart chart = doc.MainDocumentPart.ChartParts.Single();
                var categories = chart.ChartSpace.Descendants<C.CategoryAxisData>().Single().Descendants<C.StringPoint>().Select(o => o.InnerText).ToList();
                // These values are parsed in the current culture, unlike in the culture test
                // above.
                var values = chart.ChartSpace.Descendants<C.Values>().Single().Descendants<C.NumericPoint>().Select(o => decimal.Parse(o.InnerText)).ToList();
                Assert.Equal(new[] { "99213", "99214" }, categories);

                // The workbook embedded behind the chart must agree with the chart's cache: row 0
                // holds exactly the categories, and row 1 a leading cell followed by the values in
                // the same order.
                using (var stream = chart.EmbeddedPackagePart.GetStream())
                using (var book = SpreadsheetDocument.Open(stream, false))
                {
                    var rows = Rows(book);
                    Assert.Equal(categories, rows[0]);
                    Assert.Equal(values, rows[1].Skip(1).Select(decimal.Parse));
                }
            }
        }

        // The cells of the first sheet, row by row, as text.
        static List<List<string>> Rows(SpreadsheetDocument book)
        {
            // Only the first worksheet part is read, and each cell's InnerText is taken as stored,
            // without looking into the shared string table.
            var sheet = book.WorkbookPart.WorksheetParts.First().Worksheet;
            return sheet.Descendants<S.Row>().Select(r => r.Elements<S.Cell>().Select(c => c.InnerText).ToList()).ToList();
        }

        static List<List<string>> XlsxRows(string path)
        {
            // The workbook is disposed once its rows have been copied into lists.
            using (var book = SpreadsheetDocument.Open(path, false))
                return Rows(book);
        }

        [Fact]
        public void ExcelReport_ListReportHoldsItsHeaderAndRows()
        {
            string path = TempFile(".xlsx");
            // Two payor rows, so the test can check that both are written in input order.
            new ReportsGenerator.ExcelReports.PayorSpreadSheet().CreatePackage(path, Load<Payor>(d => d.LoadData(Report("Payor", new[] {
                Row(("PayorID", "PY-7"), ("Payor", "Blue Payor"), ("DefaultFeeSchedule", "Medicare 2024")),
                Row(("PayorID", "PY-8"), ("Payor", "Red Payor"), ("DefaultFeeSchedule", "Private")) }), Prefs)));

            var rows = XlsxRows(path);
            // Row 1 is the heading with display names; row 0 above it is not checked, and rows 2
            // and 3 follow the order of the input.
            Assert.Equal(new[] { "Payor ID", "Payor", "Default Fee Schedule" }, rows[1]);
            Assert.Equal(new[] { "PY-7", "Blue Payor", "Medicare 2024" }, rows[2]);
            Assert.Equal(new[] { "PY-8", "Red Payor", "Private" }, rows[3]);
        }

        [Fact]
        public void ExcelReport_AuditSummaryHoldsTheSelectedColumnsVisitsAndTotals()
        {
            string path = TempFile(".xlsx");
            // The LoadData of auditSummaryData takes an extra boolean before the preferences;
            // every column is Visible here, so all are selected.
            var data = Load<auditSummaryData>(d => d.LoadData(Report("Audit Summary", Visits()), false, Prefs));
            new ReportsGenerator.ExcelReports.AuditSummarySpreadSheet().CreatePackage(path, data);

            var rows = XlsxRows(path);
            Assert.Contains("Patient ID", rows[1]);
            // The visit row must have as many cells as the heading row, one value under every
            // selected column.
            Assert.Equal(rows[1].Count, rows.Single(r => r.Contains("P-1001")).Count);
            Assert.Contains(rows, r => r.Contains("P-1001"));
            Assert.Contains(rows, r => r.Contains("P-1003"));
            var grand = rows.Last();
            Assert.Equal("Grand Total", grand[0]);
            // The last row holds labels, each followed by its value; Visits must read 3, the
            // number of rows in Visits.
            Assert.Equal("3", grand[grand.IndexOf("Visits") + 1]);
        }

        [Fact]
        public void ExcelReport_EveryOtherReportWritesAReadableSheetOfItsRows()
        {
            // Writers keyed by report name; the key is also the message shown when a check fails.
            var written = new Dictionary<string, Action<string>> {
                { "Patient", p => new ReportsGenerator.ExcelReports.PatientSpreadSheet().CreatePackage(p, Load<Patients>(d => d.LoadData(Report("Patient", new[] {
                    Row(("PatientID", "P-1001"), ("FirstName", "Ann"), ("LastName", "Smith"), ("Gender", "F"), ("DOB", "02/03/1950")) }), Prefs))) },
                { "Modifiers", p => new ReportsGenerator.ExcelReports.ModifiersSpreadSheet().CreatePackage(p, Load<ModifiersData>(d => d.LoadData(Report("Modifiers", new[] {
                    Row(("Modifier", "25"), ("Description", "Significant separate E/M")) }), Prefs))) },
                { "Provider Accuracy", p => new ReportsGenerator.ExcelReports.ProviderAccuracySpreadSheet().CreatePackage(p,
                    Load<providerAccuracyData>(d => d.LoadData(Report("Provider Accuracy", Visits()), Prefs))) },
                { "Billed Code Totals", p => new ReportsGenerator.ExcelReports.BilledCodeTotalsSpreadSheet().CreatePackage(p,
                    Load<billedCodeTotalsData>(d => d.LoadData(Report("Billed Code Totals", Visits()), Prefs))) },
                { "Provider Net Fee Totals", p => new ReportsGenerator.ExcelReports.ProviderNetFeeTotalsSpreadSheet().CreatePackage(p,
                    Load<providerNetFeeTotalsData>(d => d.LoadData(Report("Provider Net Fee Totals", Visits()), Prefs))) },
                { "Encounter Detail", p => new ReportsGenerator.ExcelReports.EncounterDetailSpreadSheet().CreatePackage(p, EncounterDetail(null)) },
                { "Diagnosis & Procedures", p => new ReportsGenerator.ExcelReports.DiagnosisProceduresSpreadSheet().CreatePackage(p,
                    Load<diagnosisProceduresData>(d => d.LoadData(Report("Diagnosis & Procedures", Visits()), Prefs))) },
            };
            foreach (var report in written)
            {
                string path = TempFile(".xlsx");
                report.Value(path);
                // More than two rows means at least one row beyond the first two, so a sheet
                // holding only its top rows fails.
                Assert.True(XlsxRows(path).Count > 2, report.Key);
            }
        }
    }
}
