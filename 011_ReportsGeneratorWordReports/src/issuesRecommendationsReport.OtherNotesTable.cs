/*
 * Builds the "Other Note Macros" table for the issues-and-recommendations Word report as an Open
 * XML table. It has one full-width column: a header row first, then two rows for each entry in the
 * shared report.OtherList, the macro name and then its contents. Sizes, spacing and borders come
 * from shared helpers in WordTables, WordParagraphs and WordReportParts.
 */
using System;

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

using ReportsGenerator.DataLoading;


namespace ReportsGenerator.WordReports {
    public partial class issuesRecommendationsReport {


        private Table GenerateOtherTable ( ) {

            Table the_table = new Table ( );

            // In Open XML a Pct width is measured in fiftieths of a percent, so 5000 spans the
            // full available width. The fixed layout keeps the column from resizing to fit long
            // macro text.
            TableProperties the_table_properties = new TableProperties (
                new TableStyle ( ) { Val = "TableGrid" },
                new TableWidth ( ) { Width = "5000", Type = TableWidthUnitValues.Pct },
                new TableJustification ( ) { Val = TableRowAlignmentValues.Left },
                new TableCellSpacing ( ) { Width = "0", Type = TableWidthUnitValues.Auto },
                WordTables.GenerateNoTableBorders ( ),
                new TableLayout ( ) { Type = TableLayoutValues.Fixed },
                WordTables.GenerateZeroDefaultMargins ( ),
                new TableLook ( ) {
                        Val = "0600",
                        FirstRow = false,
                        LastRow = false,
                        FirstColumn = false,
                        LastColumn = false,
                        NoHorizontalBand = true,
                        NoVerticalBand = true
                    }
            );

            // Properties are appended before the grid and the rows because the Open XML schema
            // expects the table properties first, then the grid, then the rows.
            the_table.Append ( the_table_properties );

            the_table.Append (
                WordTables.GenerateTableGrid (
                        "9576"
                    )
            );

            // Header row with a table header.
            TableRow the_table_row = WordTables.GenerateStandardRow ( "0", 576 );
            // TableHeader makes Word repeat this row at the top of each page the table spills
            // onto. This assumes GenerateStandardRow returns a row that already has
            // TableRowProperties.
            the_table_row.TableRowProperties.Append (
                    new TableHeader ( )
                );

            TableCell the_table_cell = WordTables.GenerateStandardCell (
                    "5000",
                    1
                );

            Paragraph the_paragraph = WordParagraphs.GenerateStandardParagraph ( "244", "0", "0" );

            Run the_run = WordReportParts.GenerateStandardRun ( "27", true );

            the_run.Append (
                    new Text ( "Other Note Macros" ) { Space = SpaceProcessingModeValues.Preserve }
                );

            the_paragraph.Append ( the_run );

            the_table_cell.Append ( the_paragraph );

            the_table_row.Append ( the_table_cell );

            the_table.Append ( the_table_row );


            // Each entry adds exactly two rows. An empty list leaves a table with only the header
            // row.
            foreach ( issuesRecommendationsData.IssuesAndRecommendations list_element in report.OtherList ) {

                //
                // Add row with the macro name
                //
                the_table_row = WordTables.GenerateStandardRow ( "0", 230 );

                the_table_cell = WordTables.GenerateStandardCell ( "5000", 1 );

                the_paragraph = WordParagraphs.GenerateStandardParagraph ( "230", "0", "60" );

                the_run = WordReportParts.GenerateStandardRun ( "20", true );

                // Preserve keeps any leading or trailing spaces in the text, which Word would
                // otherwise trim.
                the_run.Append (
                        new Text ( list_element.macroName ) { Space = SpaceProcessingModeValues.Preserve }
                    );

                the_paragraph.Append ( the_run );

                the_table_cell.Append ( the_paragraph );

                the_table_row.Append ( the_table_cell );

                the_table.Append ( the_table_row );

                //
                // Add a row with the contents of the macro
                //
                the_table_row = WordTables.GenerateStandardRow ( "0", 230 );

                the_table_cell = WordTables.GenerateStandardCell ( "5000", 2 );

                the_paragraph = WordParagraphs.GenerateStandardParagraph ( "230", "0", "175" );

                // This replaces any indentation the helper set. A left indent of 300 twentieths of
                // a point (15 pt) sets the contents off beneath the name.
                the_paragraph.ParagraphProperties.Indentation =
                    new Indentation ( ) { Left = "300" };

                // Same size as the name run, but the second flag is false instead of true, which
                // sets the contents apart from the name.
                the_run = WordReportParts.GenerateStandardRun ( "20", false );

                the_run.Append (
                        new Text ( list_element.macroContents ) { Space = SpaceProcessingModeValues.Preserve }
                    );

                the_paragraph.Append ( the_run );

                the_table_cell.Append ( the_paragraph );

                the_table_row.Append ( the_table_cell );

                the_table.Append ( the_table_row );

            }


            // The table is returned unattached, so the caller must insert it into the document
            // body.
            return the_table;
        }


    }

}
