/*
 * Feeds report XML, built in the shape the screens write, into each report-data loader and checks
 * the rows, totals, columns and text that come out. Each column of a row is an element holding a
 * Column with Value, Visible and Ordinal, which decide whether it becomes a header and in what
 * order. Report wraps the rows in a Header with title, grouping flags, auditor and offices, and
 * adds summary comments. Visit fills every column the visit loader reads, so a test names only the
 * values it cares about. The statistics, attached-document and encounter loaders are called
 * directly with objects built in memory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using ReportsGenerator.DataLoading;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>
    /// 010 report data loading: the report XML the screens write, turned into report data.
    /// </summary>
    public class ReportsGeneratorDataLoadingTests
    {
        // Every column LoadVisitData reads from one visit row, with neutral values.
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
        /// Builds one column element; visible defaults to true and is written as the text "True" or
        /// "False".
        /// </summary>
        static XElement Col(string name, string value, int ordinal, bool visible = true) =>
            new XElement(name, new XElement("Column", new XElement("Value", value),
                new XElement("Visible", visible ? "True" : "False"), new XElement("Ordinal", ordinal)));

        /// <summary>
        /// Every listed column gets a value, empty unless given, and an ordinal in list order. Only
        /// PatID, Var and Provider are visible, so those three form the header. Given names outside
        /// the list are appended after them, visible, with later ordinals.
        /// </summary>
        static XElement Visit(params (string name, string value)[] values)
        {
            var given = values.ToDictionary(v => v.name, v => v.value);
            var row = new XElement("data");
            int ordinal = 0;
            foreach (var name in VisitColumns)
                row.Add(Col(name, given.TryGetValue(name, out var v) ? v : "", ordinal++, name == "PatID" || name == "Var" || name == "Provider"));
            foreach (var extra in given.Keys.Except(VisitColumns))
                row.Add(Col(extra, given[extra], ordinal++));
            return row;
        }

        /// <summary>
        /// One office of the header's Offices list; the loaders key offices by OfficeID and build a
        /// location line from city, state and zip.
        /// </summary>
        static XElement Office(string id, string name) =>
            new XElement("Office", new XElement("OfficeID", id), new XElement("OfficeName", name),
                new XElement("OfficeAddress", "1 Main St"), new XElement("OfficeCity", "Austin"),
                new XElement("OfficeState", "TX"), new XElement("OfficeZip", "78701"),
                new XElement("OfficePhone", ""), new XElement("OfficeFax", ""));

        /// <summary>
        /// ByProvider and ByOffice are written as "0" when true and "1" when false. The comments
        /// text contains an escaped ampersand that serialization escapes again, so after parsing it
        /// still reads "&amp;amp;", and the summary test expects the loader to turn it into a plain
        /// "&amp;".
        /// </summary>
        static string Report(string title, bool byProvider, bool byOffice, XElement[] offices, params XElement[] rows) =>
            new XElement("table",
                new XElement("Header", new XElement("Title", title), new XElement("displayPageNumbers", "0"),
                    new XElement("ByProvider", byProvider ? "0" : "1"), new XElement("ByOffice", byOffice ? "0" : "1"),
                    new XElement("ShowAttachedDocumentation", "1"), new XElement("Auditor", "Ann Auditor"),
                    new XElement("Offices", offices)),
                new XElement("ReportInformation", rows),
                new XElement("sumComments", "Fine &amp; well")).ToString();

        [Fact]
        public void ListReport_FeeSchedule_GivesRowsAndVisibleColumnsInOrdinalOrder()
        {
            // Ordinals are out of element order and NonFacilityFee is hidden, so the headers must
            // follow ordinal order and leave that column out.
            var row1 = new XElement("data", Col("Modifier", "26", 1), Col("Code", "99213/99214", 0),
                Col("FacilityFee", "50.5", 2), Col("NonFacilityFee", "75", 3, false), Col("WorkRVU", "1.3", 4),
                Col("FacilityPERVU", "0.5", 5), Col("FacilityTotalRVU", "1.9", 6), Col("NonFacilityPERVU", "1", 7),
                Col("NonFacilityTotalRVU", "2.4", 8), Col("MalpracticeRVU", "0.1", 9));
            // A deep copy of the first row with only the code changed.
            var row2 = new XElement(row1);
            row2.Element("Code").Element("Column").Element("Value").Value = "G0439";

            var data = new FeeScheduleData();
            data.LoadData(Report("Fee Schedule", false, true, new[] { Office("o1", "North") }, row1, row2), new ReportInformation.ReportPreferences());

            Assert.Equal(new[] { "Code", "Modifier", "FacilityFee", "WorkRVU" }, data.headerColumns.Take(4));
            Assert.DoesNotContain("NonFacilityFee", data.headerColumns);
            // The loader puts a space after the slash in a code, appends " Report" to the title
            // and joins city, state and zip into the location.
            Assert.Equal(new[] { "99213/ 99214", "G0439" }, data.feeScheduleList.Select(f => f.code));
            Assert.Equal(50.5f, data.feeScheduleList[0].facilityFee);
            Assert.Equal("Fee Schedule Report", data.reportData.title);
            Assert.Equal("Austin, TX 78701", data.officeData.dictOffices["o1"].location);
        }

        [Fact]
        public void AuditSummary_ByProvider_GroupsVisitsPerProviderAndTotalsThem()
        {
            // Grouping by provider is on and by office is off, so all groups sit under the
            // "MasterOffice" key. Var values 0, 1 and -1 count as accurate, over-coded and
            // under-coded. Billed is 100+120+80 = 300 from the dollar-formatted fees, and the fee
            // difference is 0+20-30 = -10.
            var xml = Report("Audit Summary", true, false, new[] { Office("o1", "North") },
                Visit(("Provider", "Dr A"), ("ProviderID", "1"), ("OfficeID", "o1"), ("VisitID", "1"), ("Var", "0"), ("ProviderFee", "$100.00"), ("ProviderRVU", "1.5"), ("UserRVU", "1.5")),
                Visit(("Provider", "Dr A"), ("ProviderID", "1"), ("OfficeID", "o1"), ("VisitID", "2"), ("Var", "1"), ("Diff", "20"), ("ProviderFee", "$120.00"), ("ProviderRVU", "2"), ("UserRVU", "1.5")),
                Visit(("Provider", "Dr B"), ("ProviderID", "2"), ("OfficeID", "o1"), ("VisitID", "3"), ("Var", "-1"), ("Diff", "-30"), ("ProviderFee", "$80.00"), ("ProviderRVU", "1"), ("UserRVU", "2")));

            var data = new auditSummaryData();
            data.LoadData(xml, true, new ReportInformation.ReportPreferences());

            // The provider list holds base-typed items that are cast to the audit summary provider
            // class.
            var groups = data.officeData.dictOffices["MasterOffice"].providerVisitList.Cast<auditSummaryData.auditSummaryProviderClass>().ToList();
            Assert.Equal(new[] { "Dr A", "Dr B" }, groups.Select(g => g.ProviderName));
            Assert.Equal(2, groups[0].visitList.Count);
            Assert.Equal(1, groups[0].Stats.AuditSummaryStats.EMAccurate);
            Assert.Equal(1, groups[0].Stats.AuditSummaryStats.OverCoded);
            Assert.Equal(1, groups[1].Stats.AuditSummaryStats.UnderCoded);
            Assert.Equal(3, data.GrandTotal.AuditSummaryStats.VisitCount);
            Assert.Equal(300m, data.GrandTotal.AuditSummaryStats.TotalBilled);
            Assert.Equal(-10m, data.reportData.totalFeeDifference);
            // Only the three visible columns of Visit, in ordinal order.
            Assert.Equal(new[] { "PatID", "Provider", "Var" }, data.headerColumns);
            Assert.Equal("Fine & well", data.summaryComments);
        }

        [Fact]
        public void AuditSummaryStatistics_CountsCategoriesAndPercentages()
        {
            var stats = new AuditSummaryStatistics();
            // Every visit is billed 100; only variance, fee difference and service type change.
            LoadVisitData V(string variance, decimal diff, string serviceType = "Office Visit") =>
                new LoadVisitData { variance = variance, feeDifference = diff, serviceType = serviceType, providerFee = 100 };
            stats.AddVisit(V("0", 0), true);
            stats.AddVisit(V("2", 40), true);
            stats.AddVisit(V("WC", -10), true);
            stats.AddVisit(V("-1", -10), true);
            // The procedure-only visit counts among the five visits but not among the four E/M
            // visits; the WC variance counts as wrong category.
            stats.AddVisit(V("1", 0, "Procedure Only"), true);

            Assert.Equal(5, stats.VisitCount);
            Assert.Equal(4, stats.EMCount);
            Assert.Equal(1, stats.WrongCategory);
            Assert.Equal(2, stats.UnderCoded);
            // Word percentages use a 0-100 scale and Excel ones a 0-1 scale: one accurate visit of
            // four E/M visits gives 25, and two under-coded of four gives 0.5. The financial
            // figures agree with a net fee difference of 20 and an absolute one of 60 set against
            // 500 billed.
            Assert.Equal(25, stats.EMAccuratePercentWord);
            Assert.Equal(0.5, stats.UnderCodedPercentExcel);
            Assert.Equal(4m, stats.GetFinancialErrorWord(true));
            Assert.Equal(12m, stats.GetFinancialErrorWord(false));
        }

        [Fact]
        public void AuditSummaryStatistics_StoredPercentagesShowOnTheWordScale()
        {
            // When built from saved percentages, the Excel properties divide by 100 while the Word
            // ones return the stored numbers.
            var stats = new AuditSummaryStatistics(new ReportInformation { percentAccuratelyCoded = 85, percentUnderCoded = 10, percentOverCoded = 4, percentWrongCategory = 1 });
            Assert.Equal(0.85, stats.EMAccuratePercentExcel, 6);
            Assert.Equal(85, stats.EMAccuratePercentWord, 6);
            Assert.Equal(10, stats.UnderCodedPercentWord, 6);
            Assert.Equal(4, stats.OverCodedPercentWord, 6);
            Assert.Equal(1, stats.WrongCategoryPercentWord, 6);
        }

        [Fact]
        public void ProviderSummary_ByOffice_TotalsOnlyThatOfficesRows()
        {
            // The same provider appears in two offices; with office grouping, each office's totals
            // see only its own row.
            var xml = Report("Provider Summary", true, true, new[] { Office("o1", "North"), Office("o2", "South") },
                Visit(("Provider", "Dr A"), ("ProviderID", "1"), ("OfficeID", "o1"), ("Var", "0"), ("DiagnosisTotal", "4"), ("DiagnosisAccurate", "4"), ("Points", "3"), ("PossiblePoints", "4")),
                Visit(("Provider", "Dr A"), ("ProviderID", "1"), ("OfficeID", "o2"), ("Var", "0"), ("DiagnosisTotal", "6"), ("DiagnosisAccurate", "3"), ("Points", "1"), ("PossiblePoints", "4")));

            var data = new providerSummaryData();
            data.LoadData(xml, new ReportInformation.ReportPreferences());

            var north = (providerSummaryData.providerTotalsClass)data.officeData.dictOffices["o1"].providerVisitList.Single();
            Assert.Equal(4, north.totalDiagnoses);
            // o1 alone: 4 of 4 diagnoses correct is 100 percent, and 3 of 4 points is 75 percent.
            Assert.Equal(100f, north.percentDiagnosesCorrect);
            Assert.Equal(75f, north.percentTotalPoints);
        }

        [Fact]
        public void ProviderNetFeeTotals_ByOffice_TotalsOnlyThatOfficesRows()
        {
            var xml = Report("Provider Net Fee Totals", true, true, new[] { Office("o1", "North"), Office("o2", "South") },
                Visit(("Provider", "Dr A"), ("ProviderID", "1"), ("OfficeID", "o1"), ("Diff", "10.25"), ("ProviderRVU", "1.5")),
                Visit(("Provider", "Dr A"), ("ProviderID", "1"), ("OfficeID", "o2"), ("Diff", "-4"), ("ProviderRVU", "2")));

            var data = new providerNetFeeTotalsData();
            data.LoadData(xml, new ReportInformation.ReportPreferences());

            var south = (providerNetFeeTotalsData.providerTotalsClass)data.officeData.dictOffices["o2"].providerVisitList.Single();
            // o2 alone gives a difference of -4 and 2 RVUs, not sums across both offices.
            Assert.Equal(-4m, south.feeDifferenceTotal);
            Assert.Equal(2.0, south.providerRVUsTotal);
        }

        [Fact]
        public void LoadVisitData_EveryReportColumnHasAHeaderValue()
        {
            var visit = new LoadVisitData();
            // SubServiceType is not in the column list, so Visit adds it as an extra column that
            // the loader still picks up.
            visit.LoadData(Visit(("SubServiceType", "Telehealth"), ("Diff", "12.5"), ("ProviderCode", "99213/99214")), new HashSet<string>());

            // Every mapped header field must return a value, even when its column was empty. The
            // fee difference comes back as currency with two decimals.
            foreach (var field in ReportColumns.GetHeaderVariables().Values)
                Assert.NotNull(visit.GetHeaderData(field));
            Assert.Equal("Telehealth", visit.GetHeaderData("subServiceType"));
            Assert.Equal("$12.50", visit.GetHeaderData("feeDifference"));
            Assert.Equal("99213/ 99214", visit.ProviderCode);
        }

        [Fact]
        public void MalformedReport_TakesTheLoadersErrorPath()
        {
            // Removing sumComments, and separately giving Var a non-numeric level, send the
            // loaders down their two error paths, each wrapped in originalStackTraceException with
            // its own user message. The first call passes an XDocument and null preferences.
            var noComments = XDocument.Parse(Report("Audit Summary", false, false, new[] { Office("o1", "North") }, Visit()));
            noComments.Root.Element("sumComments").Remove();
            var ex = Assert.Throws<originalStackTraceException>(() => new auditSummaryData().LoadData(noComments, false, null));
            Assert.Equal("There was a problem retrieving visit information.", ex.userFriendlyMessage);

            var badLevel = Report("Provider Summary", true, false, new[] { Office("o1", "North") }, Visit(("Var", "abc")));
            ex = Assert.Throws<originalStackTraceException>(() => new providerSummaryData().LoadData(badLevel, null));
            Assert.Equal("There was a problem with the format of the visit information.", ex.userFriendlyMessage);
        }

        [Fact]
        public void AttachedDocument_PagesBecomeJpegsInPageOrderWithOneNotePerDescription()
        {
            using (var landscape = new System.Drawing.Bitmap(800, 400))
            using (var portrait = new System.Drawing.Bitmap(400, 800))
            {
                // Both marks carry the note "Exam", which should become a single note with
                // subscript 1.
                var marks = new List<Mibemex.DataAccess.Office.Points.clsPointsData> {
                    new Mibemex.DataAccess.Office.Points.clsPointsData { StartX = 1, StartY = 1, EndX = 10, EndY = 10, ElementTypeID = 1, Note = "Exam" },
                    new Mibemex.DataAccess.Office.Points.clsPointsData { StartX = 12, StartY = 1, EndX = 18, EndY = 10, ElementTypeID = 2, Note = "Exam" } };
                // Pages are listed out of order: page 2 is landscape and carries the marks.
                var pages = new List<Mibemex.DataAccess.Office.Pages.clsPagesData> {
                    new Mibemex.DataAccess.Office.Pages.clsPagesData { PageNumber = 2, Image = new Mibemex.DataAccess.Office.Images.clsImagesData { PhysicalImage = landscape }, Points = marks },
                    new Mibemex.DataAccess.Office.Pages.clsPagesData { PageNumber = 1, Image = new Mibemex.DataAccess.Office.Images.clsImagesData { PhysicalImage = portrait } } };

                var doc = new AttachedDocumentLoadUtilities();
                doc.AddPagesAndNotes(pages, true);

                var encoded = doc.attachedDocumentStruct.base64Pages;
                Assert.Equal(2, encoded.Count);
                // Each page is JPEG-encoded, as its FF D8 start marker shows, and pages come back
                // in page-number order, so index 1 is the landscape page 2.
                Assert.All(encoded, p => Assert.Equal(new byte[] { 0xFF, 0xD8 }, System.Convert.FromBase64String(p.base64Page).Take(2)));
                // The landscape page is turned for the portrait report.
                Assert.True(encoded[1].pageHeight > encoded[1].pageWidth);
                var note = Assert.Single(doc.attachedDocumentStruct.Notes);
                Assert.Equal("Exam", note.description);
                Assert.Equal(1, note.subscript);
            }
        }

        [Fact]
        public void AttachedDocument_PageSizesAreTheScannedPageInEmus()
        {
            using (var letter = new System.Drawing.Bitmap(850, 1100))
            {
                // At 100 dpi, 850 by 1100 pixels is 8.5 by 11 inches.
                letter.SetResolution(100, 100);
                var doc = new AttachedDocumentLoadUtilities();
                doc.AddPagesAndNotes(new List<Mibemex.DataAccess.Office.Pages.clsPagesData> {
                    new Mibemex.DataAccess.Office.Pages.clsPagesData { PageNumber = 1, Image = new Mibemex.DataAccess.Office.Images.clsImagesData { PhysicalImage = letter } } }, true);

                // 8.5 by 11 inches at 914400 EMUs an inch.
                var page = Assert.Single(doc.attachedDocumentStruct.base64Pages);
                // 8.5 × 914400 = 7772400 and 11 × 914400 = 10058400.
                Assert.Equal(7772400, page.pageWidth);
                Assert.Equal(10058400, page.pageHeight);
            }
        }

        [Fact]
        public void EncounterDetail_LoadsOneVisitFromItsSummaryRow()
        {
            // The encounter loader resolves history, exam element and exam type IDs through these
            // global lists, so they must be set before loading.
            MibemexVariables.SetData("HistoryElements", new List<Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData> {
                new Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData { HistoryElementID = 2, TypeID = 1, Element = "Location" },
                new Mibemex.DataAccess.Provided.HistoryElements.clsHistoryElementsData { HistoryElementID = 41, TypeID = 1, Element = "Chief Complaint" } });
            MibemexVariables.SetData("ExamElements", new List<Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData> {
                new Mibemex.DataAccess.Provided.ExamElements.clsExamElementsData { ExamElementID = 7, Description = "Pulse" } });
            MibemexVariables.SetData("ExamTypes", new List<Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData> {
                new Mibemex.DataAccess.Provided.ExamTypes.clsExamTypesData { ExamTypeID = 1, ExamType = "1995" } });

            // OtherQuestion is null, which makes the audit reason text end with "None Entered".
            var visit = new Mibemex.DataAccess.Office.VisitMaster.clsVisitMasterData {
                VisitDate = new System.DateTime(2024, 3, 1), AuditDate = new System.DateTime(2024, 3, 2), Status = "New",
                ServiceTypeID = 10001010, OfficeID = "o1", ReviewerName = "Ann Auditor", OtherQuestion = null,
                Office = new Mibemex.DataAccess.Office.Office.clsOfficesData { OfficeID = "o1", Name = "North" },
                Patient = new Mibemex.DataAccess.Office.Patient.clsPatientData { LastName = "Smith", FirstName = "Jo", Gender = "F" },
                AttendingProviderID = "p1", AttendingProvider = new Mibemex.DataAccess.Office.Attending_Provider.clsAttendingProviderData { LastName = "Lee", FirstName = "" },
                Final = new Mibemex.DataAccess.Office.Visit_Final.clsVisitFinalData { ExamTypeID = 1, FaceToFaceTime = 15, ProviderCode = "99213/25", UserCode = "99214" } };
            // History item 2 with value 3 becomes the HPI line "3 Location"; item 41 becomes the
            // chief complaint.
            visit.History.Add(new Mibemex.DataAccess.Office.VisitHistory.clsVisitHistoryData { HistoryItemID = 2, HistoryElementValue = "3" });
            visit.History.Add(new Mibemex.DataAccess.Office.VisitHistory.clsVisitHistoryData { HistoryItemID = 41, HistoryElementValue = "Cough" });
            visit.ExamElements.Add(new Mibemex.DataAccess.Office.VisitExamElements.clsVisitExamElementsData { ExamTypeID = 1, ExamElementID = 7 });
            visit.Procedures.Add(new Mibemex.DataAccess.Office.VisitProcedures.clsVisitProceduresData { Provider = true, Ordinal = 0, Code = "99213", Description = "Office visit", Units = 1,
                Diagnoses = new List<Mibemex.DataAccess.Office.VisitDiagnosis.clsVisitDiagnosisData> { new Mibemex.DataAccess.Office.VisitDiagnosis.clsVisitDiagnosisData { DiagnosisCode = "R05", DiagnosisDescription = "Cough" } } });

            // The summary row is a DataTable row whose Data column holds the visit object itself;
            // every other column is a string, and unset columns get empty strings.
            var table = new System.Data.DataTable();
            var cells = new Dictionary<string, object> { { "Data", visit }, { "History", "Expanded" }, { "Exam", "" }, { "Decision", "Low" },
                { "Service Type", "Office Visit" }, { "Var", "-1" }, { "Diff", "-25.5" }, { "ProviderFee", "$75.00" }, { "Points", "3" } };
            foreach (var name in new[] { "Data", "History", "Exam", "Decision", "Service Type", "TimeTypeID", "Payor", "Specialty", "Reviewer", "ResidentID",
                "Additional Provider ID", "Var", "Fee Schedule", "Diff", "ProviderFee", "ProviderRVU", "Provider Proc", "Provider Dx", "UserFee", "UserRVU",
                "User Proc", "Reviewer Dx", "RequestingProviderID", "Points", "ChildVisitID" })
                table.Columns.Add(name, name == "Data" ? typeof(object) : typeof(string));
            var row = table.NewRow();
            foreach (System.Data.DataColumn c in table.Columns) row[c] = cells.TryGetValue(c.ColumnName, out var v) ? v : "";
            var summary = new Mibemex.DataAccess.Office.VisitSummaries.VisitSummaryObject { visits = new List<System.Data.DataRow> { row },
                offices = new List<Mibemex.DataAccess.Office.Office.clsOfficesData> { new Mibemex.DataAccess.Office.Office.clsOfficesData { OfficeID = "o1", Name = "North", City = "Austin", State = "TX", Zip = "78701" } } };

            var data = new encounterDetailData();
            data.LoadData(summary, false, new ReportInformation.ReportPreferences(), "");

            var v1 = Assert.Single(data.visits);
            Assert.Equal("Smith, Jo", v1.patient);
            Assert.Equal("Lee", v1.provider);
            Assert.Equal("New", v1.status);
            Assert.Equal("99213/ 25", v1.ProviderCode);
            Assert.Equal(-25.5f, v1.feeDifference);
            Assert.Equal(new[] { "3 Location" }, v1.PFSHLists.HPIList);
            Assert.Equal("Cough", v1.PFSHLists.chiefComplaint);
            Assert.Equal(new[] { "Pulse" }, v1.examList);
            // An empty Exam cell sets SkipEmptyExam. Only a provider procedure exists, so the
            // reviewer side's procedure text is empty.
            Assert.True(v1.SkipEmptyExam);
            Assert.Equal("99213 Office visit", v1.services[0].Provider.procedureText);
            Assert.Equal("", v1.services[0].Reviewer.procedureText);
            Assert.Equal("Marshfield", v1.decisionTypeText);
            Assert.StartsWith("Visit Edited by Ann Auditor", data.AuditReasonText);
            Assert.EndsWith("None Entered", data.AuditReasonText);
            Assert.Equal("North", data.officeData.dictOffices["o1"].name);

            // A visit with no face-to-face time recorded still loads.
            visit.Final.FaceToFaceTime = null;
            data = new encounterDetailData();
            data.LoadData(summary, false, new ReportInformation.ReportPreferences(), "");
            // The missing time comes out as an empty string rather than failing the load.
            Assert.Equal("", Assert.Single(data.visits).faceToFace);
        }

        [Fact]
        public void AuditLog_TakesOnlyAnotherAuditLogAndTitlesIt()
        {
            // dataRoot is only a string here. LoadData copies it and sets the title, but an
            // argument that is not an auditLogReportData, such as XML text, throws
            // ArgumentException.
            var source = new auditLogReportData { dataRoot = "rows" };
            var data = new auditLogReportData();
            data.LoadData(source);
            Assert.Equal("Audit Log Report", data.reportData.title);
            Assert.Equal("rows", data.dataRoot);
            Assert.Throws<System.ArgumentException>(() => data.LoadData("<table/>"));
        }
    }
}
