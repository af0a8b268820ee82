/*
 * Writes the visit and totals reports as spreadsheets, each saved to filePath. The audit summary,
 * custom provider accuracy, productivity and provider summary reports go through
 * SpreadSheet.AddVisitGroups. Their visit cells therefore follow the report's headerColumns, and
 * each group ends in a Total row of label and value pairs. The first three of these then add a
 * Grand Total from SpreadSheet.Totals. The other reports use fixed columns. The billed code and
 * net fee reports pass every header, visit and total row through a private Columns helper, which
 * drops the same hidden cells from each row so the rows stay aligned.
 */
using System.Collections.Generic;
using System.Linq;
using ReportsGenerator.DataLoading;

namespace ReportsGenerator.ExcelReports
{
    // The visit and totals reports as spreadsheets: the visit rows and totals of the matching
    // Word report, group by group.

    public class AuditSummarySpreadSheet
    {
        public void CreatePackage(string filePath, auditSummaryData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // Groups keeps only providerVisitList entries of this group type and skips offices
            // whose list is null. Totals turns each group's Stats into label and value pairs and
            // leaves out any block whose statistics are null.
            sheet.AddVisitGroups(SpreadSheet.Groups<auditSummaryData.auditSummaryProviderClass>(data.officeData), data.headerColumns,
                o => o.ProviderName, o => SpreadSheet.Totals(o.Stats));
            // Here GrandTotal is itself the clsReportTotals, while the next two reports pass
            // GrandTotal.Stats.
            sheet.AddRow(new object[] { "Grand Total" }.Concat(SpreadSheet.Totals(data.GrandTotal)));
            sheet.Save(filePath);
        }
    }

    public class CustomProviderAccuracySpreadSheet
    {
        public void CreatePackage(string filePath, customProviderAccuracyData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // When a group's Stats has no AuditSummaryStats, its Total row starts directly with
            // the diagnosis pairs. If those counts are null too, the row holds only "Total".
            sheet.AddVisitGroups(SpreadSheet.Groups<customProviderAccuracyData.providerTotalsClass>(data.officeData), data.headerColumns,
                o => o.ProviderName, o => SpreadSheet.Totals(o.Stats));
            sheet.AddRow(new object[] { "Grand Total" }.Concat(SpreadSheet.Totals(data.GrandTotal.Stats)));
            sheet.Save(filePath);
        }
    }

    public class ProductivitySpreadsheet
    {
        public void CreatePackage(string filePath, productivityReportData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            sheet.AddVisitGroups(SpreadSheet.Groups<productivityReportData.TotalsClass>(data.officeData), data.headerColumns,
                o => o.GroupName, o => SpreadSheet.Totals(o.Stats));
            sheet.AddRow(new object[] { "Grand Total" }.Concat(SpreadSheet.Totals(data.GrandTotal.Stats)));
            sheet.Save(filePath);
        }
    }

    public class ProviderSummarySpreadSheet
    {
        public void CreatePackage(string filePath, providerSummaryData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // The totals come from the group's own fields, including possible points, and this
            // report adds no Grand Total row.
            sheet.AddVisitGroups(SpreadSheet.Groups<providerSummaryData.providerTotalsClass>(data.officeData), data.headerColumns,
                o => o.providerName, o => new object[]
                {
                    "Visits", o.totalVisits, "E/M", o.totalEM, "Accurate", o.totalAccuratelyCoded, "Accurate %", o.percentAccuratelyCoded,
                    "Under Coded", o.totalUnderCoded, "Over Coded", o.totalOverCoded, "Wrong Category", o.totalWrongCategory,
                    "Provider RVU", o.providerRVUs, "User RVU", o.userRVUs, "Points", o.totalPoints, "Possible Points", o.totalPossiblePoints,
                    "Diagnoses", o.totalDiagnoses, "Diagnoses Correct", o.totalDiagnosesCorrect,
                    "Procedures", o.totalProcedures, "Procedures Correct", o.totalProceduresCorrect
                });
            sheet.Save(filePath);
        }
    }

    public class ProviderAccuracySpreadSheet
    {
        public void CreatePackage(string filePath, providerAccuracyData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // These twelve columns are fixed, whatever headerColumns holds, and the visit rows
            // below must list their cells in this order.
            sheet.AddRow("Patient ID", "Visit Dt.", "Patient", "Rev Code", "DC", "TP", "IT", "Prov Code", "Var", "ProvRVU", "UserRVU", "Points");
            foreach (providerAccuracyData.providerTotalsClass provider in SpreadSheet.Groups<providerAccuracyData.providerTotalsClass>(data.officeData))
            {
                sheet.AddRow(provider.providerName);
                // Each group here needs a non-null visitList, because it is read without the
                // fallback that AddVisitGroups uses.
                foreach (LoadVisitData visit in provider.visitList)
                    sheet.AddRow(visit.patientID, visit.visitDate, visit.patient, visit.ReviewerCode, visit.DC, visit.teachingPhysicianCode,
                        visit.incidentTo, visit.ProviderCode, visit.variance, visit.providerRVU, visit.userRVU, visit.points);
                // After the "Total" label come label and value pairs, so this row's cells do not
                // line up under the header.
                sheet.AddRow("Total", "Visits", provider.totalVisits, "E/M", provider.totalEM, "Accurate", provider.totalAccuratelyCoded,
                    "Accurate %", provider.percentAccuratelyCoded, "Provider RVU", provider.providerRVUs, "User RVU", provider.userRVUs,
                    "Points", provider.totalPoints, "Possible Points", provider.totalPossiblePoints);
            }
            sheet.Save(filePath);
        }
    }

    public class BilledCodeTotalsSpreadSheet
    {
        public void CreatePackage(string filePath, billedCodeTotalsData data)
        {
            // The flag is compared with true, so any flag that is not explicitly true hides its
            // columns.
            bool showRVUs = data.reportData.displayWorkRVUTotals == true;
            bool showDifference = data.reportData.displayFeeDifference == true;
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // Header, visit and total rows each pass exactly nine cells to Columns, so a hidden
            // column drops out of every row alike.
            sheet.AddRow(Columns(showRVUs, showDifference, "Patient ID", "Patient", "Visit Date.", "Rev Code", "Prov Code", "ProvRVU", "UserRVU", "Difference", "Count"));
            foreach (billedCodeTotalsData.providerTotalsStruct code in data.providerVisitsAndTotals)
            {
                // A row holding the billed code opens each code's group of visits.
                sheet.AddRow(code.billedCPT);
                foreach (LoadVisitData visit in code.visitList)
                    sheet.AddRow(Columns(showRVUs, showDifference, visit.patientID, visit.patient, visit.visitDate, visit.ReviewerCode, visit.ProviderCode,
                        visit.providerRVU, visit.userRVU, visit.feeDifference, null));
                // The total row fills the four visit cells after the label with null and puts the
                // visit count in the last cell.
                sheet.AddRow(Columns(showRVUs, showDifference, "Total", null, null, null, null, code.providerRVUsTotal, code.userRVUsTotal, code.totalFeeDifference, code.totalVisits));
            }
            // A grand total is written only when an RVU or difference column shows, and its count
            // cell stays empty.
            if (showRVUs || showDifference)
                sheet.AddRow(Columns(showRVUs, showDifference, "Grand Total", null, null, null, null, data.reportData.providerRVUTotal, data.reportData.userRVUTotal, data.totalFeeDifference, null));
            sheet.Save(filePath);
        }

        // Nine cells: five visit cells, the two RVU cells when shown, the difference when shown, the count.
        private static object[] Columns(bool showRVUs, bool showDifference, params object[] cells)
        {
            // For example, showRVUs true with showDifference false keeps cells 0 to 4, then 5, 6
            // and 8, seven cells in all. Both flags false keep six: the five visit cells and the
            // count.
            var shown = cells.Take(5).ToList();
            if (showRVUs)
                shown.AddRange(cells.Skip(5).Take(2));
            // Reading cells[7] and cells[8] needs at least nine cells, and a shorter array throws
            // IndexOutOfRangeException.
            if (showDifference)
                shown.Add(cells[7]);
            // The count cell is kept whichever flags are set.
            shown.Add(cells[8]);
            return shown.ToArray();
        }
    }

    public class ProviderNetFeeTotalsSpreadSheet
    {
        public void CreatePackage(string filePath, providerNetFeeTotalsData data)
        {
            bool showRVUs = data.reportData.displayWorkRVUTotals == true;
            bool showDifference = data.reportData.displayFeeDifference == true;
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // Every row hands Columns thirteen cells in this order, so hidden RVU and net fee
            // cells drop out of all rows alike.
            sheet.AddRow(Columns(showRVUs, showDifference, "Patient ID", "Patient", "Visit Date", "Service Type", "Rev Code", "DC", "IT", "TP", "Prov Code", "Var", "Prov RVU", "User RVU", "Net Fee"));
            foreach (providerNetFeeTotalsData.providerTotalsClass provider in data.allProviderVisitsAndTotals)
            {
                sheet.AddRow(provider.providerName);
                foreach (LoadVisitData visit in provider.visitList)
                    sheet.AddRow(Columns(showRVUs, showDifference, visit.patientID, visit.patient, visit.visitDate, visit.serviceType, visit.ReviewerCode,
                        visit.DC, visit.incidentTo, visit.teachingPhysicianCode, visit.ProviderCode, visit.variance, visit.providerRVU, visit.userRVU, visit.feeDifference));
                // The total row leaves the nine cells after the label null and puts the totals in
                // the RVU and net fee positions.
                sheet.AddRow(Columns(showRVUs, showDifference, "Total", null, null, null, null, null, null, null, null, null,
                    provider.providerRVUsTotal, provider.userRVUsTotal, provider.feeDifferenceTotal));
            }
            // The Grand Total appears only when at least one optional column is shown.
            if (showRVUs || showDifference)
                sheet.AddRow(Columns(showRVUs, showDifference, "Grand Total", null, null, null, null, null, null, null, null, null,
                    data.reportData.providerRVUTotal, data.reportData.userRVUTotal, data.reportData.totalFeeDifference));
            sheet.Save(filePath);
        }

        // Thirteen cells: ten visit cells, the two RVU cells when shown, the net fee when shown.
        private static object[] Columns(bool showRVUs, bool showDifference, params object[] cells)
        {
            // For example, both flags true keep all thirteen cells, showRVUs alone keeps twelve,
            // and both false keep only the ten visit cells. No count cell follows, unlike the
            // billed code helper.
            var shown = cells.Take(10).ToList();
            if (showRVUs)
                shown.AddRange(cells.Skip(10).Take(2));
            // Reading cells[12] needs thirteen cells, which every caller in this class passes.
            if (showDifference)
                shown.Add(cells[12]);
            return shown.ToArray();
        }
    }

    public class DiagnosisProceduresSpreadSheet
    {
        public void CreatePackage(string filePath, diagnosisProceduresData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // Eleven fixed columns; each provider row and the overall row fill them in this order.
            sheet.AddRow("Provider", "Diagnoses", "Diagnoses Correct", "Diagnoses Correct %", "Diagnoses Incorrect", "Diagnoses Incorrect %",
                "Procedures", "Procedures Correct", "Procedures Correct %", "Procedures Incorrect", "Procedures Incorrect %");
            foreach (diagnosisProceduresData.providerTotalsStruct o in data.providerVisitsAndTotals)
                sheet.AddRow(o.providerName, o.totalDiagnoses, o.totalDiagnosesCorrect, o.percentDiagnosesCorrect, o.totalDiagnosesIncorrect, o.percentDiagnosesIncorrect,
                    o.totalProcedures, o.totalProceduresCorrect, o.percentProceduresCorrect, o.totalProceduresIncorrect, o.percentProceduresIncorrect);
            // The overall row takes the report-wide totals held in reportData and does not sum the
            // rows above.
            ReportInformation r = data.reportData;
            sheet.AddRow("Overall Provider Summary", r.totalDiagnosisAccuracy, r.totalDiagnosisCorrect, r.percentDiagnosisCorrect, r.totalDiagnosisIncorrect, r.percentDiagnosisIncorrect,
                r.totalProcedureAccuracy, r.totalProceduresCorrect, r.percentProceduresCorrect, r.totalProceduresIncorrect, r.percentProceduresIncorrect);
            sheet.Save(filePath);
        }
    }

    public class IssueRecommendationsSpreadSheet
    {
        public void CreatePackage(string filePath, issuesRecommendationsData data)
        {
            SpreadSheet sheet = new SpreadSheet(data.reportData.title);
            // Since all three lists share one sheet, the Section cell tells which list each macro
            // row came from.
            sheet.AddRow("Section", "Macro", "Encounters", "Contents");
            foreach (var o in data.IssuesList)
                sheet.AddRow("Issues", o.macroName, o.encounters, o.macroContents);
            foreach (var o in data.RecommendationsList)
                sheet.AddRow("Recommendations", o.macroName, o.encounters, o.macroContents);
            // Other rows are written only when IncludeOtherNotes is set.
            if (data.IncludeOtherNotes)
                foreach (var o in data.OtherList)
                    sheet.AddRow("Other", o.macroName, o.encounters, o.macroContents);
            sheet.Save(filePath);
        }
    }

    public class GarrirexReport
    {
        public void CreatePackage(string filePath, GarrirexData data)
        {
            // This sheet has a fixed title instead of reportData.title.
            SpreadSheet sheet = new SpreadSheet("Garrirex");
            foreach (GarrirexData.SubServiceStruct service in data.services)
            {
                sheet.AddRow(service.serviceTypeName, service.subServiceTypeName);
                // Column headers come from the first code's data sets, so every code of a service
                // needs the same data sets in the same order. With data sets named A and B the
                // header reads Code, A Frequency, A %, B Frequency, B %. A service with no codes
                // gets no header row.
                if (service.serviceCodes.Count > 0)
                    sheet.AddRow(new object[] { "Code" }.Concat(service.serviceCodes[0].dataSets.SelectMany(o => new object[] { o.name + " Frequency", o.name + " %" })));
                // Each code row gives frequency then percent for each data set, matching the
                // header pairs.
                foreach (GarrirexData.ServiceCodeStruct code in service.serviceCodes)
                    sheet.AddRow(new object[] { code.code }.Concat(code.dataSets.SelectMany(o => new object[] { o.frequency, o.percent })));
            }
            sheet.Save(filePath);
        }
    }

    public class BraleNiaSpreadSheet
    {
        public void CreatePackage(string filePath, braleNiaData data)
        {
            // Under a fixed title, one header row and one data row describe a single patient
            // visit.
            SpreadSheet sheet = new SpreadSheet("BraleNia Report");
            sheet.AddRow("Patient", "Patient ID", "Gender", "DOB", "Attending Provider", "Visit Date", "Pages");
            sheet.AddRow(data.patName, data.patID, data.gender, data.DOB, data.attendingProv, data.visitDate, data.numPages);
            sheet.Save(filePath);
        }
    }
}
