/*
 * Builds a Word table of documentation and coding issues from report.IssuesList, using Open XML
 * SDK elements and the shared WordTables, WordParagraphs and WordReportParts helpers for rows,
 * cells, paragraphs and runs. One header row comes first. Each issue then adds two rows: a bold
 * count label beside the italic name, and an indented row holding its contents. The finished table
 * is returned to the caller, not inserted into a document here.
 */
using System;
using System.Linq;
using ReportsGenerator;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
// need this to get rid of conflict with Excel.....
using Wordprocessing = DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
  // the generation of the document is split up into parts based on purpose.
  public partial class issuesRecommendationsReport
  {
    // this function generates the table for issues.
    private Wordprocessing.Table GenerateIssuesTable()
    {
      // general table formatting
      Wordprocessing.Table table = new Wordprocessing.Table();
      Wordprocessing.TableProperties tableProperties = new Wordprocessing.TableProperties();

      // Only the bottom edge is drawn, as a thin black single line (Size 6 is in eighths of a
      // point, so 3/4 pt). Every other edge and all inside lines are Nil, so rows are not ruled
      // off from each other.
      Wordprocessing.TableBorders tableBorders = new Wordprocessing.TableBorders();
      tableBorders.Append(new Wordprocessing.TopBorder() { Val = Wordprocessing.BorderValues.Nil });
      tableBorders.Append(new Wordprocessing.LeftBorder() { Val = Wordprocessing.BorderValues.Nil });
      tableBorders.Append(new Wordprocessing.BottomBorder() { Val = Wordprocessing.BorderValues.Single, Color = "000000", Size = 6, Space = 0 });
      tableBorders.Append(new Wordprocessing.RightBorder() { Val = Wordprocessing.BorderValues.Nil });
      tableBorders.Append(new Wordprocessing.InsideHorizontalBorder() { Val = Wordprocessing.BorderValues.Nil });
      tableBorders.Append(new Wordprocessing.InsideVerticalBorder() { Val = Wordprocessing.BorderValues.Nil });

      tableProperties.Append(new Wordprocessing.TableStyle() { Val = "TableGrid" });
      // Pct widths are in fiftieths of a percent, so 5000 means 100% of the available width.
      tableProperties.Append(new Wordprocessing.TableWidth() { Width = "5000", Type = Wordprocessing.TableWidthUnitValues.Pct });
      tableProperties.Append(new Wordprocessing.TableJustification() { Val = Wordprocessing.TableRowAlignmentValues.Center });
      tableProperties.Append(new Wordprocessing.TableCellSpacing() { Width = "0", Type=Wordprocessing.TableWidthUnitValues.Dxa});
      tableProperties.Append(tableBorders);
      // Fixed layout makes Word keep the grid widths below instead of autofitting columns to their
      // text.
      tableProperties.Append(new Wordprocessing.TableLayout() { Type = Wordprocessing.TableLayoutValues.Fixed });
      tableProperties.Append(WordTables.GenerateZeroDefaultMargins());
      // Turns off the style's first row, last row, first column, last column and banding emphasis,
      // so the TableGrid style adds no conditional formatting and each row's look comes only from
      // the explicit run settings.
      tableProperties.Append(new Wordprocessing.TableLook()
      {
        Val = "0600",
        FirstRow = false,
        LastRow = false,
        FirstColumn = false,
        LastColumn = false,
        NoHorizontalBand = true,
        NoVerticalBand = true
      });

      table.Append(tableProperties);

      // table grid defines the column widths based on twentieths of points
      table.Append(WordTables.GenerateTableGrid(new string[] { "3240", "5765" }));

      // table header
      Wordprocessing.TableRow tr = WordTables.GenerateStandardRow("0", 576, false);
      // Marks this row as a header row, so Word repeats it at the top of each page the table
      // breaks onto.
      tr.TableRowProperties.Append(new Wordprocessing.TableHeader());
      // The header cell and the contents cell pass 2 where the label and name cells pass 1,
      // matching the two grid columns.
      Wordprocessing.TableCell tc = WordTables.GenerateStandardCell("182", 2);
      Wordprocessing.Paragraph p = WordParagraphs.GenerateStandardParagraph("244", "0", "0");
      Wordprocessing.Run r = WordReportParts.GenerateStandardRun("27", true);
      r.Append(new Wordprocessing.Text("Documentation and Coding Issues") { Space = SpaceProcessingModeValues.Preserve });
      p.Append(r);
      tc.Append(p);
      tr.Append(tc);
      table.Append(tr);

      // loop through all issues and recommendations
      foreach (var j in report.IssuesList)
      {
        // Each issue appends exactly two rows. If IssuesList is empty, the table holds only the
        // header row.
        tr = WordTables.GenerateStandardRow("0", 230, false);
        tc = WordTables.GenerateStandardCell("1750", 1);
        p = WordParagraphs.GenerateStandardParagraph("230", "0", "60");
        p.ParagraphProperties.Indentation = new Wordprocessing.Indentation() { Left = "150" };
        r = WordReportParts.GenerateStandardRun("20", true);
        // The count is joined into the label, so 3 encounters gives "3 Encounter(s) had the Issues
        // of:". Preserve keeps the spaces as written.
        r.Append(new Wordprocessing.Text() { Space = SpaceProcessingModeValues.Preserve, Text = j.encounters + " Encounter(s) had the Issues of:" });
        p.Append(r);
        tc.Append(p);
        tr.Append(tc);

        tc = WordTables.GenerateStandardCell("3250", 1);
        p = WordParagraphs.GenerateStandardParagraph("230", "0", "60");
        r = WordReportParts.GenerateStandardRun("20", false);
        // Italic is set for both regular and complex-script text, so the name shows italic in
        // either kind of script.
        r.RunProperties.Italic = new Wordprocessing.Italic();
        r.RunProperties.ItalicComplexScript = new Wordprocessing.ItalicComplexScript();
        r.Append(new Wordprocessing.Text() { Space = SpaceProcessingModeValues.Preserve, Text = j.macroName });
        p.Append(r);
        tc.Append(p);
        tr.Append(tc);
        table.Append(tr);

        // 2nd row of issue
        tr = WordTables.GenerateStandardRow("0", 230, false);
        tc = WordTables.GenerateStandardCell("182", 2);
        p = WordParagraphs.GenerateStandardParagraph("230", "0", "175");
        // Indentation is in twentieths of a point, so 300 is 15 pt. That is twice the 150 used on
        // the count label, which sets the contents further in beneath it.
        p.ParagraphProperties.Indentation = new Wordprocessing.Indentation() { Left = "300" };
        r = WordReportParts.GenerateStandardRun("20", false);
        r.Append(new Wordprocessing.Text() { Space = SpaceProcessingModeValues.Preserve, Text = j.macroContents });
        p.Append(r);
        tc.Append(p);
        tr.Append(tc);
        table.Append(tr);
      }

      // Returns the table without inserting it, so the caller decides where it goes in the
      // document body.
      return table;
    }
  }
}
