/*
 * Builds the Word (Open XML) table that summarizes one visit from an
 * encounterDetailData.visitStruct. The table is full-width and fixed-layout over an eight-column
 * grid. Each row comes from WordTables.GenerateStandardRow and is filled with label cells from
 * GenerateSummaryLabelCell and value cells from GenerateSummaryDataCell. In every row, one per
 * label cell plus the last argument of each data cell adds up to eight, the number of grid widths.
 * The rows are built first and then appended in a fixed order after the properties and grid. The
 * clinical-staff row is included only when that value is not "0".
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Security;
using System.IO.Packaging;
using Microsoft.Win32;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

using ReportsGenerator.DataLoading;


namespace ReportsGenerator.WordReports
{
	public partial class encounterDetailReport
	{

        /// <summary>
        /// Returns a new table that is not yet attached to any document, so the caller must insert
        /// it into a body.
        /// </summary>
        Table GenerateVisitSummaryTable(encounterDetailData.visitStruct visit)
        {

            Table table2 = new Table();

            TableProperties tableProperties11 = new TableProperties();
            // Default cell margins are 0 on the left and 72 dxa (twentieths of a point) on the
            // right, so label text starts flush with the cell edge.
            TableCellMarginDefault tableCellMarginDefault2 = new TableCellMarginDefault(new OpenXmlElement[] {
        new TableCellLeftMargin() { Width = (Int16Value)(short)0, Type = TableWidthValues.Dxa }});

            tableCellMarginDefault2.Append(new OpenXmlElement[] {
        new TableCellRightMargin() { Width = (Int16Value)(short)72, Type = TableWidthValues.Dxa }});

            // A Pct width of "5000" is in fiftieths of a percent, so 5000 / 50 = 100% of the
            // available width.
            tableProperties11.Append(new OpenXmlElement[] {
        new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct },
        new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa },
        new TableIndentation() { Width = 60, Type = TableWidthUnitValues.Dxa },
        new TableLayout() { Type = TableLayoutValues.Fixed },
        tableCellMarginDefault2,
        new TableLook() { Val = "0600" }});

            // These are eight column widths summing to 10855 (1519 + 1302 + ... + 1303). Each
            // row's cell spans must add up to this column count.
            string[] gridString = { "1519", "1302", "1303", "1303", "1411", "1303", "1411", "1303" };

            TableGrid tableGrid2 = WordTables.GenerateTableGrid(gridString);

            // The descriptive rows use 374 as the row-height argument, and the code, RVU and fee
            // rows further down use 288.
            TableRow tableRow74 = WordTables.GenerateStandardRow("0", 374, false);
            tableRow74.Append(GenerateSummaryLabelCell("Service Type:", "700"));
            tableRow74.Append(GenerateSummaryDataCell(visit.serviceType, "1800", 7));


            TableRow tableRow60 = WordTables.GenerateStandardRow("0", 374, false);
            tableRow60.Append(GenerateSummaryLabelCell("Provider:", "700"));
            tableRow60.Append(GenerateSummaryDataCell(visit.provider, "1800", 3));
            tableRow60.Append(GenerateSummaryLabelCell("Specialty:", "650"));
            tableRow60.Append(GenerateSummaryDataCell(visit.specialty, "1850", 3));

            TableRow tableRow59 = WordTables.GenerateStandardRow("0", 374, false);
            tableRow59.Append(GenerateSummaryLabelCell("Requester:", "700"));
            tableRow59.Append(GenerateSummaryDataCell(visit.requester, "1800", 3));
            tableRow59.Append(GenerateSummaryLabelCell("Reviewer:", "650"));
            tableRow59.Append(GenerateSummaryDataCell(visit.reviewer, "1850", 3));

            TableRow tableRow58 = WordTables.GenerateStandardRow("0", 374, false);
            tableRow58.Append(GenerateSummaryLabelCell("Fee Schedule:", "700"));
            tableRow58.Append(GenerateSummaryDataCell(visit.feeSchedule, "1800", 3));
            tableRow58.Append(GenerateSummaryLabelCell("Conv. Factor:", "650"));
            // The percentage is a bare number with "%" appended, so a factor of 85 shows as "85%".
            tableRow58.Append(GenerateSummaryDataCell(visit.conversionFactorPercentage.ToString() + "%", "600", 1));
            tableRow58.Append(GenerateSummaryLabelCell("Status:", "650"));
            tableRow58.Append(GenerateSummaryDataCell(visit.status, "600", 1));

            TableRow tableRow57 = WordTables.GenerateStandardRow("0", 374, false);
            tableRow57.Append(GenerateSummaryLabelCell("Payor:", "650"));
            tableRow57.Append(GenerateSummaryDataCell(visit.payor, "600", 7));


            TableRow tableRow48 = WordTables.GenerateStandardRow("0", 374, false);
            // The first label comes from visit.TimeType rather than fixed text. A colon is added,
            // so the wording follows the data.
            tableRow48.Append(GenerateSummaryLabelCell(visit.TimeType + ":", "700"));
            tableRow48.Append(GenerateSummaryDataCell(visit.faceToFace + " Minutes", "600", 1));
            tableRow48.Append(GenerateSummaryLabelCell("Counseling:", "600"));
            tableRow48.Append(GenerateSummaryDataCell(visit.counseling + " Minutes", "600", 1));
            tableRow48.Append(GenerateSummaryLabelCell("Psychotherapy Face to Face:", "650"));
            tableRow48.Append(GenerateSummaryDataCell(visit.psychotherapyFaceToFace + " Minutes", "600", 1));
            tableRow48.Append(GenerateSummaryLabelCell("Prolonged Time:", "650"));
            tableRow48.Append(GenerateSummaryDataCell(visit.prolongedFaceToFace + " Minutes", "600", 1));

            // Null marks the optional clinical-staff row as omitted. It is checked again before
            // appending.
            TableRow tableRow47 = null;

            // This is a string comparison, so only the exact text "0" suppresses the row. Any
            // other text, including an empty string, still produces it.
            if (visit.clinicalStaff != "0")
            {
                tableRow47 = WordTables.GenerateStandardRow("0", 374, false);
                tableRow47.Append(GenerateSummaryLabelCell("Additional Clinical Staff:", "700"));
                tableRow47.Append(GenerateSummaryDataCell(visit.clinicalStaff + " Minutes", "600", 3));
                tableRow47.Append(GenerateSummaryLabelCell("Prolonged Clinical Staff:", "600"));
                tableRow47.Append(GenerateSummaryDataCell(visit.prolongedClinicalStaff + " Minutes", "600", 3));
            }

            TableRow tableRow89 = WordTables.GenerateStandardRow("0", 288, false);
            tableRow89.Append(GenerateSummaryLabelCell("Provider Code:", "700"));
            tableRow89.Append(GenerateSummaryDataCell(visit.ProviderCode, "1800", 3));
            tableRow89.Append(GenerateSummaryLabelCell("Reviewer Code:", "650"));
            // The reviewer code and visit.DC share one cell, joined by a single space.
            tableRow89.Append(GenerateSummaryDataCell(visit.ReviewerCode + " " + visit.DC, "1850", 3));

            TableRow tableRow91 = WordTables.GenerateStandardRow("0", 288, false);
            tableRow91.Append(GenerateSummaryLabelCell("Provider RVU:", "700"));
            tableRow91.Append(GenerateSummaryDataCell(visit.providerRVU.ToString(), "600", 1));
            tableRow91.Append(GenerateSummaryLabelCell("Reviewer RVU:", "600"));
            tableRow91.Append(GenerateSummaryDataCell(visit.userRVU.ToString(), "600", 1));
            // An empty label and value pair fills the fifth and sixth columns, which keeps
            // "Points" aligned under the fourth label column of the time row.
            tableRow91.Append(GenerateSummaryLabelCell("", "650"));
            tableRow91.Append(GenerateSummaryDataCell("", "600", 1));
            tableRow91.Append(GenerateSummaryLabelCell("Points", "650"));
            tableRow91.Append(GenerateSummaryDataCell(visit.points.ToString(), "600", 1));

            TableRow tableRow82 = WordTables.GenerateStandardRow("0", 288, false);
            tableRow82.Append(GenerateSummaryLabelCell("Provider Fee:", "700"));
            tableRow82.Append(GenerateSummaryDataCell(WordReportUtilities.DisplayAsMoney(visit.providerFee), "600", 1));
            tableRow82.Append(GenerateSummaryLabelCell("Reviewer Fee:", "600"));
            tableRow82.Append(GenerateSummaryDataCell(WordReportUtilities.DisplayAsMoney(visit.userFee), "600", 1));
            // The sign of feeDifference picks the label, and the amount itself is passed
            // unchanged. For example, -12.50 gives "Under Billed:", +12.50 gives "Over Billed:",
            // and exactly 0 keeps "No Difference:".
            string differenceString = "No Difference:";
            if (visit.feeDifference < 0) { differenceString = "Under Billed:"; }
            else if (visit.feeDifference > 0) { differenceString = "Over Billed:"; }

            tableRow82.Append(GenerateSummaryLabelCell(differenceString, "650"));
            tableRow82.Append(GenerateSummaryDataCell(WordReportUtilities.DisplayAsMoney(visit.feeDifference), "600", 1));
            
            tableRow82.Append(GenerateSummaryLabelCell("Variance", "650"));
            tableRow82.Append(GenerateSummaryDataCell(visit.variance, "600", 1));

            // Properties and grid must come before any row, because the Open XML table schema
            // orders tblPr, then tblGrid, then tr. Rows appear in the document in the order they
            // are appended.
            table2.Append(new OpenXmlElement[] {
            tableProperties11,
            tableGrid2,
            tableRow74,
            tableRow60,
            tableRow59,
            tableRow58,
            tableRow57,
            tableRow48
        });



            // When present, the clinical-staff row sits between the time row and the
            // provider/reviewer code row.
            if (tableRow47 != null)
            {
                table2.Append(tableRow47);
            }

            // The code, RVU and fee rows are appended last, so they follow the optional row
            // whether or not it was added.
            table2.Append(tableRow89);
            table2.Append(tableRow91);
            table2.Append(tableRow82);





            return table2;
        }


		
	}
}
