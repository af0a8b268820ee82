/*
 * Builds the two kinds of Open XML table cell used in the encounter detail report's summary area:
 * a label cell and a data cell. Both return a new cell with a fixed width in twentieths of a point
 * and one paragraph holding a single run of text. The paragraph has no space after it and single
 * line spacing. The two differ only in font styling and in whether the cell can span grid columns.
 */
using System;
using System.Data.SqlClient;
using System.Text;

using A = DocumentFormat.OpenXml.Drawing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Wordprocessing;
using DocumentFormat.OpenXml.VariantTypes;


namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// Creates a label cell whose text is bold Georgia, with Times New Roman for East Asian and
        /// complex scripts, in the colour given by the hex RGB value. cellWidth is passed straight
        /// through as a Dxa width string, so "1440" gives one inch.
        /// </summary>
        private TableCell GenerateSummaryLabelCell(string labelText, string cellWidth)
        {
            // FontSize is in half-points, so "15" prints at 7.5 pt. Line "240" with the Auto rule
            // means single spacing, and After "0" keeps rows tight. Preserve keeps any leading or
            // trailing spaces in labelText.
            TableCell tableCell = new TableCell(

                new TableCellProperties(
                    new TableCellWidth()
                    {
                        Width = cellWidth,
                        Type = TableWidthUnitValues.Dxa
                    }

                    ),



                    // Paragraph
                    new Paragraph(
                        new ParagraphProperties(
                            new SpacingBetweenLines()
                            {
                                After = "0",
                                Line = "240",
                                LineRule = LineSpacingRuleValues.Auto
                            }
                            ),



                        new Run(
                            new RunProperties(
                                new RunFonts()
                                {
                                    Ascii = "Georgia",
                                    HighAnsi = "Georgia",
                                    EastAsia = "Times New Roman",
                                    ComplexScript = "Times New Roman"
                                },
                                new Bold(),
                                new BoldComplexScript(),
                                new Color()
                                {
                                    Val = "232369"
                                },
                                new FontSize()
                                {
                                    Val = "15"
                                },
                                new FontSizeComplexScript()
                                {
                                    Val = "15"
                                }
                                ),



                                // Main text

                                new Text()
                                {
                                    Space = SpaceProcessingModeValues.Preserve,
                                    Text = labelText
                                }
                            )
                        )

                    );

            // A new element tree is built on every call, so each returned cell can be appended to
            // its own row without sharing children with another cell.
            return tableCell;


        }


        /// <summary>
        /// Creates a data cell at the same 7.5 pt size and spacing as the label cell. It takes its
        /// font from the shared WordReportParts helper and is neither bold nor coloured.
        /// </summary>
        private TableCell GenerateSummaryDataCell(string dataText, string cellWidth, int cellsSpanned)
        {
            // GridSpan merges this cell across cellsSpanned grid columns, and cellWidth should be
            // their combined width. For example, a cell spanning 3 columns of 1000 Dxa each would
            // pass "3000" and 3. A span of 1 is an ordinary single cell.
            TableCell tableCell = new TableCell(

                new TableCellProperties(
                    new TableCellWidth()
                    {
                        Width = cellWidth,
                        Type = TableWidthUnitValues.Dxa
                    },

                    new GridSpan()
                    {
                        Val = cellsSpanned
                    }
                    ),



                    // Paragraph
                    new Paragraph(
                        new ParagraphProperties(
                            new SpacingBetweenLines()
                            {
                                After = "0",
                                Line = "240",
                                LineRule = LineSpacingRuleValues.Auto
                            }
                            ),




                        new Run(
                            new RunProperties(

                                    WordReportParts.GenerateStandardFont(),

                                new FontSize()
                                {
                                    Val = "15"
                                },
                                new FontSizeComplexScript()
                                {
                                    Val = "15"
                                }
                                ),



                                // Main text

                                new Text()
                                {
                                    Space = SpaceProcessingModeValues.Preserve,
                                    Text = dataText
                                }
                            )
                        )

                    );

            // The caller places the cell in a row next to the matching label cell.
            return tableCell;


        }




    }
}
