/*
 * Builds a two-row Word table that heads one visit in the encounter detail report. The first row
 * holds fixed labels, and the second holds the matching values taken from the visit record. The
 * outer border colour comes from WordReportUtilities.GetVisitColor, based on the visit's sick and
 * preventative flags, with one returned value swapped for another. Column widths are fixed by the
 * grid and repeated on each cell, so both rows line up in the same six columns.
 */
using System;
using System.Linq;
using DocumentFormat.OpenXml;
using ReportsGenerator.DataLoading;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// Cell i of the label row sits above cell i of the value row. If a width changes, update
        /// the grid string and the matching cell in both rows together, or the columns drift out of
        /// line.
        /// </summary>
        private Table GenerateVisitHeaderTable(encounterDetailData.visitStruct visit)
        {
            string visitType = WordReportUtilities.GetVisitColor(visit.isSickVisit, visit.isPreventativeVisit, false);
            // When GetVisitColor returns "800000", that value is replaced with "232369", so it
            // never reaches the border. The third argument is always false here, and the resulting
            // colour is used only for the outer borders.
            if (visitType.Equals("800000"))
            {
                visitType = "232369";
            }

            Table t = new Table();
            // A Pct width of 5000 is in fiftieths of a percent, so the table spans the full
            // available width. Fixed layout keeps the columns at the grid widths whatever the cell
            // content, and the outside borders use the chosen colour at size 8.
            t.Append(new TableProperties(new TableWidth() { Width = "5000", Type = TableWidthUnitValues.Pct }, new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa }, WordTables.GenerateOutsideTableBorders(visitType, 8), new TableLayout() { Type = TableLayoutValues.Fixed }, WordTables.GenerateZeroDefaultMargins(), new TableLook() { Val = "0600" }));
            // The six grid widths sum to 5095 and are listed in the same order in which cells are
            // appended to each row.
            t.Append(WordTables.GenerateTableGrid("1053", "1554", "420", "648", "710", "710"));
            TableRow tr = WordTables.GenerateStandardRow("14", 170);
            TableCell tc = WordTables.GenerateStandardCell("1053");
            Paragraph p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            // Only the Patient ID label gets a left indent, of 50; the other labels keep the
            // default indentation.
            p.ParagraphProperties.Indentation = new Indentation() { Left = "50" };
            Run r = WordReportParts.GenerateStandardRun("18", true, "232693");
            r.Append(new Text("Patient ID:"));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            tc = WordTables.GenerateStandardCell("1554");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            r = WordReportParts.GenerateStandardRun("18", true, "232693");
            r.Append(new Text("Patient Name:"));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            tc = WordTables.GenerateStandardCell("420");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            r = WordReportParts.GenerateStandardRun("18", true, "232693");
            r.Append(new Text("Sex:"));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            tc = WordTables.GenerateStandardCell("648");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            r = WordReportParts.GenerateStandardRun("18", true, "232693");
            r.Append(new Text("DOB:"));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            tc = WordTables.GenerateStandardCell("710");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            r = WordReportParts.GenerateStandardRun("18", true, "232693");
            r.Append(new Text("Visit Date:"));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            tc = WordTables.GenerateStandardCell("710");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            r = WordReportParts.GenerateStandardRun("18", true, "232693");
            r.Append(new Text("Audit Date:"));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            t.Append(tr);



            // The variables are reassigned to newly generated elements for every cell. An Open XML
            // element can belong to only one parent, so reusing an appended object would fail.
            tr = WordTables.GenerateStandardRow("14", 170);
            tc = WordTables.GenerateStandardCell("1053");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            p.ParagraphProperties.Indentation = new Indentation() { Left = "200" };
            r = WordReportParts.GenerateStandardRun("18");
            r.Append(new Text(visit.patientID));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            tc = WordTables.GenerateStandardCell("1554");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            p.ParagraphProperties.Indentation = new Indentation() { Left = "200" };
            r = WordReportParts.GenerateStandardRun("18");
            r.Append(new Text(visit.patient));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            tc = WordTables.GenerateStandardCell("420");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            // The Sex value uses a left indent of 140, while every other value cell uses 200.
            p.ParagraphProperties.Indentation = new Indentation() { Left = "140" };
            r = WordReportParts.GenerateStandardRun("18");
            r.Append(new Text(visit.gender));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            tc = WordTables.GenerateStandardCell("648");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            p.ParagraphProperties.Indentation = new Indentation() { Left = "200" };
            r = WordReportParts.GenerateStandardRun("18");
            r.Append(new Text(visit.dateOfBirth));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            tc = WordTables.GenerateStandardCell("710");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            p.ParagraphProperties.Indentation = new Indentation() { Left = "200" };
            r = WordReportParts.GenerateStandardRun("18");
            // visitDate is the only value that is formatted here. ToShortDateString follows the
            // current culture, so the text can differ between machines. The other fields are
            // inserted exactly as stored.
            r.Append(new Text(visit.visitDate.ToShortDateString()));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            tc = WordTables.GenerateStandardCell("710");
            p = WordParagraphs.GenerateStandardParagraph("180", "0", "0");
            p.ParagraphProperties.Indentation = new Indentation() { Left = "200" };
            r = WordReportParts.GenerateStandardRun("18");
            r.Append(new Text(visit.auditDate));
            p.Append(r);
            tc.Append(p);
            tr.Append(tc);
            t.Append(tr);
            // The returned table is not attached to any document, so the caller must append it
            // where it belongs.
            return t;
        }
    }
}
