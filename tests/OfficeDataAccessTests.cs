/*
 * Checks rules of the office data layer that hold without SQL Server, mostly conversions between
 * the data classes and the server and local (SQLite) entity models. Conversions run through cast
 * operators in both directions, and the static CopyProperties methods write a data object onto
 * either model and stamp its revision. Where a query must run, an in-memory table store is given
 * rows and its Answer call runs the query while the store supplies the results. Other tests cover
 * password generation, registry settings, visit scoring, audit signatures and value equality by
 * calling the code directly. Session values are set in the constructor because xUnit builds a new
 * instance for every test.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Password_Settings;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.UserOffices;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitProcedures;
using Mibemex.DataAccess.Office.VisitSummaries;
using Xunit;

namespace Mibemex.Tests
{
    /// <summary>The office data layer (007 DataAccess/Office): the rules its jobs rest on that run without SQL Server.</summary>
    public class OfficeDataAccessTests
    {
        public OfficeDataAccessTests() { Program.SetSessionValues(); }

        [Fact]
        public void RowsWithoutTheirOfficeOrArchiveValueConvertWithTheirOwnValues()
        {
            // Casting the server entity to the data class keeps OfficeID but leaves the Office
            // reference null when the row carries no office.
            var link = (clsUserOfficesData)new OfficeServer.UserOffices { UserID = "U1", OfficeID = "O1", Visible = true };
            Assert.Equal("O1", link.OfficeID);
            Assert.Null(link.Office);
            // A local risk element with no Archive value is active, as on the server.
            Assert.False(((clsRiskElementsData)new OfficeServerSqlite.RiskElements { RiskElementID = "R1", OfficeID = "O1", Archive = null }).Archive);
        }

        [Fact]
        public void AUserLinkedToTwoOfficesIsListedWithBoth()
        {
            foreach (var key in new[] { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword" })
                MibemexVariables.SetData(key, "localhost");
            MibemexVariables.SetData("IsWindowsAuthentication", true);
            // The store holds two UserOffices rows for ann, and Answer runs the lookup while the
            // store supplies the results.
            var office = new OfficeTables();
            foreach (string officeID in new[] { "O1", "O2" })
                office.Insert("UserOffices", new Dictionary<string, object> { ["UserID"] = "ann", ["OfficeID"] = officeID, ["Visible"] = true, ["LastSeen"] = DBNull.Value, ["LoggedIn"] = false });
            // The result is keyed by office, and both O1 and O2 must come back, in that order.
            office.Answer(() => Assert.Equal(new[] { "O1", "O2" }, new UserOffices().GetUserOffices().Values.Select(o => o.OfficeID)));
        }

        [Fact]
        public void CopyPropertiesWritesBothModelsAndRaisesTheRevisionOnce()
        {
            var data = new clsRiskElementsData { OfficeID = "O1", RiskCategoryID = 2, RiskLevelID = 3, RiskDescription = "Drug therapy" };

            // CopyProperties writes the server model when its last argument is true and the local
            // model when it is false; a fresh row ends at revision 1 with a revision date set.
            var server = (OfficeServer.RiskElements)clsRiskElementsData.CopyProperties(data, new OfficeServer.RiskElements(), null, true);
            Assert.Equal(1, server.Revision);
            Assert.NotNull(server.RevisionDate);
            Assert.Equal("Drug therapy", server.RiskDescription);

            var local = (OfficeServerSqlite.RiskElements)clsRiskElementsData.CopyProperties(data, new OfficeServerSqlite.RiskElements(), null, false);
            Assert.Equal(1, local.Revision);
            // The copy keeps the data object's RiskElementID, and casting back yields the same ID.
            Assert.Equal(data.RiskElementID, ((clsRiskElementsData)local).RiskElementID);
            Assert.Equal(3, ((clsRiskElementsData)server).RiskLevelID);
        }

        [Fact]
        public void VisitWithItsProceduresCopiesOntoBothModelsAndReadsBack()
        {
            foreach (bool isServer in new[] { true, false })
            {
                // Runs for both the server and the local model, and each pass builds a fresh visit
                // so the revision starts over.
                var visit = new clsVisitMasterData { OfficeID = "O1", Status = "Established", ServiceTypeID = 4, VisitDate = new DateTime(2024, 3, 1) };
                // Modifiers are held as one comma-separated string, which the read-back splits
                // into 25 and 59.
                var proc = new clsVisitProceduresData { Provider = true, Ordinal = 1, Code = "99213", modifier = "25,59" };
                proc.Diagnoses.Add(new clsVisitDiagnosisData { DiagnosisCode = "I10" });
                visit.Procedures.Add(proc);

                object row = isServer ? (object)new OfficeServer.VisitMaster() : new OfficeServerSqlite.VisitMaster();
                iVisitMaster stored = clsVisitMasterData.CopyProperties(visit, row, null, isServer, false, false, true);
                Assert.Equal(1, stored.Revision);
                Assert.NotNull(stored.RevisionDate);
                // The stored visit must match the source on its surface fields.
                Assert.True(clsVisitMasterData.surfaceDataMatches(visit, stored));

                clsVisitMasterData back = isServer ? (clsVisitMasterData)(OfficeServer.VisitMaster)row : (clsVisitMasterData)(OfficeServerSqlite.VisitMaster)row;
                // Status Established reads back as not a new patient.
                Assert.False(back.IsNewPatient);
                Assert.Equal(new[] { "25", "59" }, back.Procedures.Single().lstModifiers);
                Assert.Equal("I10", back.Procedures.Single().Diagnoses.Single().DiagnosisCode);
                // A diagnosis added without a visit ID takes the visit's ID on the copy.
                Assert.Equal(visit.VisitID, back.Procedures.Single().Diagnoses.Single().VisitID);
            }
        }

        [Fact]
        public void AReportLayoutReadsBackTheProvidersItWasLastGiven()
        {
            var layout = new Mibemex.DataAccess.Office.ReportOptions.clsReportOptionsData();
            // Each Set call replaces the stored list, so the second pair must not add to the
            // first.
            layout.SetAttending(new List<string> { "7" });
            layout.SetRequesting(new List<string> { "3" });
            Assert.Equal(new[] { "7" }, layout.AttendingIDs);
            Assert.Equal(new[] { "3" }, layout.RequestingIDs);
            layout.SetAttending(new List<string> { "9" });
            layout.SetRequesting(new List<string> { "4" });
            Assert.Equal(new[] { "9" }, layout.AttendingIDs);
            Assert.Equal(new[] { "4" }, layout.RequestingIDs);
        }

        [Fact]
        public void GeneratedPasswordsTakeEachCharacterSetOncePerRound()
        {
            // The office connection as the connection screen leaves it; no server is reached.
            foreach (var key in new[] { "OfficePath", "OfficeDatabase", "OfficeUsername", "OfficePassword" })
                MibemexVariables.SetData(key, "office");
            MibemexVariables.SetData("IsWindowsAuthentication", false);
            var settings = new PasswordSettings();
            // Maps each character to its set: lower case 0, upper case 1, digit 2, anything else
            // 3.
            Func<char, int> set = c => char.IsLower(c) ? 0 : char.IsUpper(c) ? 1 : char.IsDigit(c) ? 2 : 3;
            // The output is random, so generation is repeated 100 times.
            for (int i = 0; i < 100; i++)
            {
                // Option names and values are parallel arrays; a minimum and maximum of 12 fix the
                // length, and special characters are turned on.
                string pwd = settings.GeneratePassword(new[] { "MIN_LENGTH", "MAX_LENGTH", "SPECIAL_CHARS" }, new[] { "12", "12", "true" });
                Assert.Equal(12, pwd.Length);
                // Four sets (lower, upper, digit, special): every round of four draws uses each once.
                for (int round = 0; round < 12; round += 4)
                    Assert.Equal(4, pwd.Substring(round, 4).Select(set).Distinct().Count());
            }
        }

        [Fact]
        public void OfficeSettingsRoundTripThroughTheRegistry()
        {
            // Each value is saved and then read back through its matching getter.
            var db = new OfficeDatabase();
            db.SaveLastUserToRegistry("user-7");
            Assert.Equal("user-7", db.GetLastUserFromRegistry());
            Assert.False(db.GetADUserUsed());
            db.SaveADUserToRegistry();
            Assert.True(db.GetADUserUsed());
            db.SaveVSSortStringToRegistry("VisitDate DESC");
            Assert.Equal("VisitDate DESC", db.GetVSSortStringFromRegistry());
        }

        [Fact]
        public void VisitPointsDeductVarianceIncidentToTeachingAndEachProcedureError()
        {
            // Point values are looked up by name as strings; the empty NoCode entry and the zero
            // for IndividualDiagnosis take nothing off.
            var lookup = new Dictionary<string, string>
            {
                ["PossiblePoints"] = "100", ["VariancePositive1"] = "5", ["IT"] = "3", ["TP"] = "2", ["NoCode"] = "",
                ["IndividualProcedure"] = "1", ["ProcedureError"] = "4", ["IndividualDiagnosis"] = "0", ["DiagnosisError"] = "6",
            };
            var visit = new VisitSummariesObjects
            {
                IT = false, TP = "*",
                VisitFinal = new ReportVisitFinal { ProviderCode = "99213", UserCode = "99214" },
                ProcedureTotal = 3, ProcedureAccurate = 1, DiagnosisTotal = 2, DiagnosisAccurate = 2,
                MacroList = new List<OfficeServer.NoteMacros>(),
            };
            // The expected 100 - 5 - 3 - 2 - 8 = 82 takes off VariancePositive1, IT, TP, and
            // ProcedureError once for each of the two inaccurate procedures out of three; both
            // diagnoses are accurate.
            Assert.Equal(100 - 5 - 3 - 2 - 4 * 2, clsVisitSummaries.CalculatePoints(lookup, visit, "1"));
        }

        [Fact]
        public void AuditSignatureAcceptsTheSignedRowAndRejectsAChangedOne()
        {
            AuditTrailData row = AuditTrail.CreateAuditTrailRow("Password", (int)LogAction.Edited, (int)LogActionType.Edited, (int)LogArea.User, null);
            // The checksum is stored on the row it signs, and ValidateSignature must accept the
            // row as signed.
            row.CheckSum = AuditTrail.generateSignature(row);
            Assert.True(AuditTrail.ValidateSignature(row));

            AuditTrailData changed = row.Clone();
            // The clone differs only in ActionID, and that one change must be enough to fail
            // validation.
            changed.ActionID = (int)LogAction.Deleted;
            Assert.False(AuditTrail.ValidateSignature(changed));
        }

        [Fact]
        public void NewOfficeAuditRowCarriesTheOfficeItNames()
        {
            var office = new Mibemex.DataAccess.Office.Office.clsOfficesData { OfficeID = "O1", Name = "Westside" };
            // The out flag is not checked; only the single row's office XML is read, whose root
            // holds a row element carrying the office's Name.
            var rows = new Mibemex.DataAccess.Office.Office.Offices().GetOfficeLogs(true, office, out bool hasUser);
            Assert.Equal("Westside", rows.Single().OfficeXML.Root.Element("row").Element("Name").Value);
        }

        [Fact]
        public void ALaterShorterDocumentKeepsOnlyItsOwnPages()
        {
            // Builds a document with count pages, each with its own image and an empty point list.
            Func<int, Mibemex.DataAccess.Office.Document.clsDocumentsData> scan = count => new Mibemex.DataAccess.Office.Document.clsDocumentsData
            {
                DocumentName = "Scan",
                Pages = Enumerable.Range(1, count).Select(n => new Mibemex.DataAccess.Office.Pages.clsPagesData { PageID = "p" + n, ImageID = "i" + n, PageNumber = n, Image = new Mibemex.DataAccess.Office.Images.clsImagesData { ImageID = "i" + n, PhysicalImage = new System.Drawing.Bitmap(40, 30) }, Points = new List<Mibemex.DataAccess.Office.Points.clsPointsData>() }).ToList()
            };
            var document = new Mibemex.DataAccess.Office.Documents.Document();
            document.LoadDocument(scan(3));
            // Loading one page after three must drop the pages left from the earlier load.
            document.LoadDocument(scan(1));
            Assert.Equal(1, document.TotalPages);
        }

        [Fact]
        public void CopiesHoldingTheSameValuesAreEqual()
        {
            var document = new Mibemex.DataAccess.Office.Document.clsDocumentsData { DocumentName = "Scan", Pages = new List<Mibemex.DataAccess.Office.Pages.clsPagesData> { new Mibemex.DataAccess.Office.Pages.clsPagesData { PageID = "p1", PageNumber = 1, Points = new List<Mibemex.DataAccess.Office.Points.clsPointsData>() } } };
            var copy = document.Clone();
            // Equality compares values, including nested pages, and equal objects must share a
            // hash code; changing one page number breaks equality.
            Assert.True(document.Equals(copy));
            Assert.Equal(document.GetHashCode(), copy.GetHashCode());
            copy.Pages[0].PageNumber = 2;
            Assert.False(document.Equals(copy));
            // The same slip in the report layouts, fee schedules, note macros and decision records.
            Assert.True(new Mibemex.DataAccess.Office.ReportOptions.clsReportOptionsData { ReportOptionsID = "r1" }.Equals(new Mibemex.DataAccess.Office.ReportOptions.clsReportOptionsData { ReportOptionsID = "r1" }));
            Assert.True(new Mibemex.DataAccess.Office.FeeSchedules.clsFeeScheduleWithoutXMLData { FeeScheduleID = "f1" }.Equals(new Mibemex.DataAccess.Office.FeeSchedules.clsFeeScheduleWithoutXMLData { FeeScheduleID = "f1" }));
            var macro = new Mibemex.DataAccess.Office.NoteMacros.clsNoteMacrosData { MacroName = "ROS" };
            Assert.True(macro.Equals(macro.Clone()));
            Assert.True(new Mibemex.DataAccess.Office.VisitAMADecision.clsVisitAMADecisionData { VisitID = "v1", SelfLimited = 2 }.Equals(new Mibemex.DataAccess.Office.VisitAMADecision.clsVisitAMADecisionData { VisitID = "v1", SelfLimited = 2 }));
        }

        [Fact]
        public void SavingAnUnchangedDocumentWithAnEmptyVisitKeepsItsRevision()
        {
            // Revision 3 with an empty VisitID; copying the row's own data back onto it changes
            // nothing, so the revision must not rise.
            var row = new OfficeServer.Documents { DocumentID = "d1", DocumentName = "Scan", VisitID = "", OfficeID = "O1", Visible = true, Revision = 3, RevisionDate = new DateTime(2024, 3, 1) };
            var data = (Mibemex.DataAccess.Office.Document.clsDocumentsData)row;
            Mibemex.DataAccess.Office.Document.clsDocumentsData.CopyProperties(data, row, null, true);
            Assert.Equal(3, row.Revision);
        }
    }
}
