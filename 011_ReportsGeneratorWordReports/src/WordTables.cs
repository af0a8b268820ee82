#region - Using directives -

using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using static ReportsGenerator.DataLoading.OfficeInformation;
using System.Collections.Generic;
using static ReportsGenerator.WordReports.WordHeaders;

#endregion

namespace ReportsGenerator.WordReports {
  /// <summary>
  /// Controls generation of alL Word Report tables
  /// including standard record layout tables and
  /// the pre- and post-visit claim data tables
  /// </summary>
  class WordTables {
    #region - - - - - - Standard Record Layout Table Generation Methods - - - - - -

    #region - - - - - - Support Table Generators - - - - - -

    /// <summary>
    /// Generates a set of cell border properties with no borders.  This
    /// is used to create a cell properties element which is inserted into
    /// various tables
    /// </summary>
    /// <returns>A new set of table borders with all borders set to NIL</returns>
    public static TableCellBorders GenerateNoBorders() {
      //  Create a new set of table borders
      var tcb = new TableCellBorders();

      //  Create each individual border without borders
      tcb.Append(new OpenXmlElement[] {
               new TopBorder() {Val = BorderValues.Nil},
               new LeftBorder() {Val = BorderValues.Nil},
               new BottomBorder() {Val = BorderValues.Nil},
               new RightBorder() {Val = BorderValues.Nil},
               new InsideHorizontalBorder() {Val = BorderValues.Nil},
               new InsideVerticalBorder() {Val = BorderValues.Nil}
      });

      //  Return the constructed borders view
      return tcb;
    }

    #endregion

    #region - - - - - - Standard Table Generators - - - - - -

    /// <summary>
    /// Generates a set of table borders with no borders.  This is used to
    /// create a table properties element which is inserted into various tables
    /// </summary>
    /// <returns>A new set of table borders with all borders set to NIL</returns>
    public static TableBorders GenerateNoTableBorders() {
      //  Create a new set of table borders
      var tcb = new TableBorders();

      //  Create each individual table border without borders
      tcb.Append(new OpenXmlElement[] {
               new TopBorder() {Val = BorderValues.Nil},
               new LeftBorder() {Val = BorderValues.Nil},
               new BottomBorder() {Val = BorderValues.Nil},
               new RightBorder() {Val = BorderValues.Nil},
               new InsideHorizontalBorder() {Val = BorderValues.Nil},
               new InsideVerticalBorder() {Val = BorderValues.Nil}
      });

      //  Return the constructed table borders view
      return tcb;
    }

    /// <summary>
    /// Generates a set of outside table borders using a caller-defined color
    /// and border size.  This is used to create a table properties element
    /// which is inserted into various tables
    /// </summary>
    /// <returns>A new set of table borders with all borders with the given color and size</returns>
    public static TableBorders GenerateOutsideTableBorders(string borderColor, uint borderSize) {
      //  Create a new set of table borders
      var tb = new TableBorders();

      //  Create each individual table border with color and size provided
      tb.Append(new OpenXmlElement[] {
               new TopBorder()
               {
                  Val = BorderValues.Single,
                  Color = borderColor,
                  Size = borderSize,
                  Space = 0
               },
               new LeftBorder()
               {
                  Val = BorderValues.Single,
                  Color = borderColor,
                  Size = borderSize,
                  Space = 0
               },
               new BottomBorder()
               {
                  Val = BorderValues.Single,
                  Color = borderColor,
                  Size = borderSize,
                  Space = 0
               },
               new RightBorder()
               {
                  Val = BorderValues.Single,
                  Color = borderColor,
                  Size = borderSize,
                  Space = 0
               },
               new InsideHorizontalBorder()
               {
                  Val = BorderValues.None,
                  Color = "auto",
                  Size = 0,
                  Space = 0
               },
               new InsideVerticalBorder()
               {
                  Val = BorderValues.None,
                  Color = "auto",
                  Size = 0,
                  Space = 0
               }
      });

      //  Return the constructed table borders view
      return tb;
    }

    /// <summary>
    /// Generate a standard table row for atypical formatting use
    /// </summary>
    /// <param name="cellSpacing">Text view of twip cell spacing between cell border and text</param>
    /// <param name="rowHeight">Text view of twip row height if desired (0 for auto height)</param>
    /// <param name="exactHeight">TRUE to force exact row height; FALSE for auto height</param>
    public static TableRow GenerateStandardRow(string wTH = "0", uint rowHeight = 0) {
      return GenerateStandardRow(wTH, rowHeight, false, false);
    }

    public static TableRow GenerateStandardRow(string cellSpacing, uint rowHeight, bool exactHeight) {
      // This overload always allows the row to split across pages.
      return GenerateStandardRow(cellSpacing, rowHeight, exactHeight, false);
    }

    /// <summary>
    /// Generate a standard table row for atypical formatting use
    /// </summary>
    /// <param name="cellSpacing">Text view of twip cell spacing between cell border and text</param>
    /// <param name="rowHeight">Text view of twip row height if desired (0 for auto height)</param>
    /// <param name="exactHeight">TRUE to force exact row height; FALSE for auto height</param>
    /// <param name="doNotSplitAcrossPages">TRUE to keep the row from splitting across pages</param>
    /// <returns>Formatted, standardized table row</returns>
    public static TableRow GenerateStandardRow(string cellSpacing, uint rowHeight, bool exactHeight, bool doNotSplitAcrossPages) {
      //  Create the basic table row to insert data into
      var tr = new TableRow();

      //  Create table row properties standard element for insertion
      var trp = new TableRowProperties();
      // CantSplit keeps the whole row on one page. Without it, Word may break a tall row across a
      // page boundary.
      if (doNotSplitAcrossPages) {
        trp.Append(new CantSplit());
      }

      //  Add cell spacing view
      trp.Append(new TableCellSpacing() {
        Width = cellSpacing,
        Type = TableWidthUnitValues.Dxa
      });

      //  Adjust the row height to be of the desired height setting; exact
      //  setting is yes/no for exact or minimum row height
      if (exactHeight) {
        // With Exact, content taller than rowHeight is clipped rather than growing the row.
        trp.Append(new TableRowHeight() {
          Val = rowHeight,
          HeightType = HeightRuleValues.Exact
        });
      } else {
        // With no height rule, Word treats rowHeight as a minimum. A value of 0 lets the row size
        // to its content.
        trp.Append(new TableRowHeight() {
          Val = rowHeight
        });
      }

      //  Append the properties and return the row
      tr.Append(new OpenXmlElement[] { trp });
      return tr;
    }

    /// <summary>
    /// Generates a borderless title table holding the provider text and the provider points
    /// </summary>
    /// <param name="providerText">Provider title text</param>
    /// <param name="providerPoints">Provider points text</param>
    /// <param name="textColor">The title text color to use</param>
    /// <returns>Formatted provider title table</returns>
    public static Table GenerateProviderTitleTable(Text providerText, Text providerPoints, string textColor) {
      var tb = new Table();
      var tp = new TableProperties();

      tp.Append(new OpenXmlElement[] {
        new TableWidth() {
          // 5000 fiftieths of a percent is 100%, so the table spans the full text width.
          Width = "5000",
          Type = TableWidthUnitValues.Pct
        },
        new TableCellSpacing() {
          Width = "0",
          Type = TableWidthUnitValues.Dxa
        },
        new TableLayout() {
          Type = TableLayoutValues.Fixed
        },
        GenerateZeroDefaultMargins(),
        new TableLook() {
          Val = "0600"
        },
        GenerateNoTableBorders()
      });
      // A deep clone is appended so the local tp stays detached from the table.
      tb.Append(new OpenXmlElement[] { tp.CloneNode(true) });

      // The row keeps a minimum height of 150 twips and is not allowed to split across pages.
      TableRow tr = GenerateStandardRow("0", 150, false, true);
      TableCell tc = GenerateStandardCell("200", 1);
      // This replaces the vertical alignment that GenerateStandardCell already set. The cell ends
      // up with a single alignment element.
      tc.TableCellProperties.TableCellVerticalAlignment = new TableCellVerticalAlignment() {
        Val = TableVerticalAlignmentValues.Top
      };

      Paragraph p = new Paragraph();
      var pp = new ParagraphProperties();

      pp.Append(new OpenXmlElement[] {
        new SpacingBetweenLines() {
          // 345 twips with AtLeast gives a minimum line height of 17.25 pt, and taller text still
          // grows the line. Before is 120 twips, which is 6 pt.
          Line = "345",
          LineRule = LineSpacingRuleValues.AtLeast,
          Before = "120",
          After = "0"
        }
      });
      pp.Append(new OpenXmlElement[] {
        new Indentation() {
          Left = "100",
          Right = "288",
          FirstLine = "300"
        }
      });
      p.Append(new OpenXmlElement[] { pp.CloneNode(true) });

      var r = new Run();
      var rp = new RunProperties();
      // Font sizes are in half-points, so 21 renders as 10.5 pt.
      rp.Append(new OpenXmlElement[] {
        WordReportParts.GenerateStandardFont(),
        new Bold(),
        new BoldComplexScript(),
        new Color() {
          Val = textColor
        },
        new FontSize() {
          Val = "21"
        },
        new FontSizeComplexScript() {
          Val = "21"
        }
      });
      // The properties are cloned rather than moved, so rp still has no parent after this append.
      r.Append(new OpenXmlElement[] { rp.CloneNode(true) });
      r.Append(new OpenXmlElement[] { providerText });

      p.Append(new OpenXmlElement[] { r });
      tc.Append(new OpenXmlElement[] { p });
      tr.Append(new OpenXmlElement[] { tc });
      // The points cell is built the same way as the title cell, only with a wider 500 width.
      tc = GenerateStandardCell("500", 1);
      tc.TableCellProperties.TableCellVerticalAlignment = new TableCellVerticalAlignment() {
        Val = TableVerticalAlignmentValues.Top
      };

      p = new Paragraph();
      pp = new ParagraphProperties();

      pp.Append(new OpenXmlElement[] {
        new SpacingBetweenLines() {
          Line = "345",
          LineRule = LineSpacingRuleValues.AtLeast,
          Before = "120",
          After = "0"
        }
      });
      pp.Append(new OpenXmlElement[] {
        new Indentation() {
          Left = "100",
          Right = "288",
          FirstLine = "300"
        }
      });
      p.Append(new OpenXmlElement[] { pp.CloneNode(true) });

      r = new Run();
      rp = new RunProperties();

      rp.Append(new OpenXmlElement[] {
        WordReportParts.GenerateStandardFont(),
        new Bold(),
        new BoldComplexScript(),
        new Color() {
          Val = textColor
        },
        new FontSize() {
          Val = "21"
        },
        new FontSizeComplexScript() {
          Val = "21"
        }
      });
      r.Append(new OpenXmlElement[] { rp.CloneNode(true) });
      r.Append(new OpenXmlElement[] { providerPoints });

      p.Append(new OpenXmlElement[] { r });
      tc.Append(new OpenXmlElement[] { p });
      tr.Append(new OpenXmlElement[] { tc });
      tb.Append(new OpenXmlElement[] { tr });

      return tb;
    }

    /// <summary>
    /// Generates a custom format cell that does not have standard settings
    /// </summary>
    /// <param name="cellWidth">String view of table cell width in fiftieths of a percent</param>
    /// <returns>Formatted table cell</returns>
    public static TableCell GenerateStandardCell(string cellWidth) {
      return GenerateStandardCell(cellWidth, 1);
    }

    /// <summary>
    /// Generates a custom format cell that does not have standard settings
    /// </summary>
    /// <param name="cellWidth">String view of table cell width in fiftieths of a percent</param>
    /// <param name="cellsSpanned">Number of cells this cell spans</param>
    /// <returns>Formatted table cell</returns>
    public static TableCell GenerateStandardCell(string cellWidth, int cellsSpanned) {
      //  Create a new table cell
      var tc = new TableCell();

      //  Create a standard table cell properties element
      var tcp = new TableCellProperties();
      tcp.Append(new OpenXmlElement[] {
        //  Add the width of the cell with type of width
        new TableCellWidth() {
          // The width is read as a percentage in fiftieths. For example, "1600" is 32% of the
          // table width.
          Width = cellWidth,
          Type = TableWidthUnitValues.Pct
        },
        //  Add the table cell span view
        new GridSpan() {
          Val = cellsSpanned
        },
        //  Add no borders to the cell
        GenerateNoBorders(),
        //  Set the text to be aligned at the top
        new TableCellVerticalAlignment() {
          Val = TableVerticalAlignmentValues.Top
        }
      });

      //  Place the cell into the row
      tc.Append(new OpenXmlElement[] { tcp });
      return tc;
    }

    /// <summary>
    /// Generates a standard table margin element without any margins
    /// </summary>
    /// <returns>Table cell margin default zero's</returns>
    public static TableCellMarginDefault GenerateZeroDefaultMargins() {
      //  Create the basic table cell margin default
      var tcmd = new TableCellMarginDefault();

      //  Create each individual margin
      tcmd.Append(new OpenXmlElement[] {
               new TableCellLeftMargin() {
                 // Only left and right cell margins are zeroed, and top and bottom keep Word's
                 // defaults. Zero margins let text touch the cell edge, and the indents in each
                 // paragraph supply the padding instead.
                 Width = 0,
                 Type = TableWidthValues.Dxa
               }
      });
      tcmd.Append(new OpenXmlElement[] {
               new TableCellRightMargin() {
                 Width = 0,
                 Type = TableWidthValues.Dxa
               }
      });

      return tcmd;
    }

    /// <summary>
    /// Generates a table grid with the given column widths
    /// </summary>
    /// <param name="widths">Array of table grid column widths</param>
    /// <returns>Table grid with column widths defined</returns>
    public static TableGrid GenerateTableGrid(params string[] widths) {
      //  Create basic grid
      var tbg = new TableGrid();

      //  Create column widths within grid
      foreach (string w in widths) {
        // Each width string is appended in array order, so the first string is the leftmost
        // column. An empty array gives a grid with no columns.
        tbg.Append(new OpenXmlElement[] {
          new GridColumn() {
            Width = w
          }
        });
      }

      return tbg;
    }

    /// <summary>
    /// Generate a visit data table formatted with specific list of header values and text
    /// </summary>
    /// <param name="visitData">Array of header values and widths</param>
    /// <returns>Formatted visit data table</returns>
    public static Table GenerateVisitDataTable(List<HeaderValues> visitData) {
      // The defaults in these overloads are no border, font size 15 (7.5 pt, in half-points) and
      // black text "000000".
      return GenerateVisitDataTable("noborder", visitData);
    }

    /// <summary>
    /// Generate a visit data table formatted with specific list of header values and text
    /// </summary>
    /// <param name="visitData">Array of header values and widths</param>
    /// <param name="textColor">The title text color to use</param>
    /// <returns>Formatted visit data table</returns>
    public static Table GenerateVisitDataTable(List<HeaderValues> visitData, string textColor) {
      return GenerateVisitDataTable("noborder", visitData, 15, textColor);
    }

    /// <summary>
    /// Generate a visit data table formatted with specific list of header values and text
    /// </summary>
    /// <param name="visitData">Array of header values and widths</param>
    /// <param name="fontSize">The font size to use</param>
    /// <returns>Formatted visit data table</returns>
    public static Table GenerateVisitDataTable(List<HeaderValues> visitData, int fontSize) {
      return GenerateVisitDataTable("noborder", visitData, fontSize, "000000");
    }
    
    /// <summary>
    /// Generate a visit data table formatted with specific list of header values and text
    /// </summary>
    /// <param name="visitData">Array of header values and widths</param>
    /// <param name="fontSize">The font size to use</param>
    /// <param name="textColor">The title text color to use</param>
    /// <returns>Formatted visit data table</returns>
    public static Table GenerateVisitDataTable(List<HeaderValues> visitData, int fontSize, string textColor) {
      return GenerateVisitDataTable("noborder", visitData, fontSize, textColor);
    }

    /// <summary>
    /// Generate a visit data table formatted with specific list of header values and text
    /// </summary>
    /// <param name="borderColor">The color to set the border to for visit data table</param>
    /// <param name="visitData">Array of header values and widths</param>
    /// <returns>Formatted visit data table</returns>
    public static Table GenerateVisitDataTable(string borderColor, List<HeaderValues> visitData) {
      return GenerateVisitDataTable(borderColor, visitData, 15, "000000");
    }

    /// <summary>
    /// Generate a visit data table formatted with specific list of header values and text
    /// </summary>
    /// <param name="borderColor">The color to set the border to for visit data table</param>
    /// <param name="visitData">Array of header values and widths</param>
    /// <param name="fontSize">The font size to use</param>
    /// <param name="textColor">The title text color to use</param>
    /// <returns>Formatted visit data table</returns>
    public static Table GenerateVisitDataTable(string borderColor, List<HeaderValues> visitData, int fontSize, string textColor){
      // Set flag to no border if match exists
      bool borderFlag = false;
      // The literal "noborder" is a sentinel value, not a color. Any other string is passed on as
      // the outside border color. borderColor must not be null, because calling Equals on null
      // throws.
      if (borderColor.Equals("noborder")){
        borderFlag = true;
      }

      var tb = new Table();

      // Create table properties
      var tp = new TableProperties {
        new TableWidth() {
          Width = "5000",
          Type = TableWidthUnitValues.Pct
        },
        new TableCellSpacing() {
          Width = "0",
          Type = TableWidthUnitValues.Dxa
        }
      };

      // Set borders on/off based on flag
      if (borderFlag) {
        // The sentinel gives a table with every border, inside and out, set to Nil.
        tp.Append(new OpenXmlElement[] { GenerateNoTableBorders() });
      } else {
        // An outline of size 8 is measured in eighths of a point, so this draws a 1 pt line.
        tp.Append(new OpenXmlElement[] { GenerateOutsideTableBorders(borderColor, 8) });
      }

      tp.Append(new OpenXmlElement[] {
        new TableLayout() {
          Type = TableLayoutValues.Fixed
        },
        GenerateZeroDefaultMargins(),
        new TableLook() {
          Val = "0600"
        }
      });

      tb.Append(new OpenXmlElement[] { tp });

      // Create table grid widths from incoming details
      var tg = new TableGrid();
      // There is one grid column per header value, and their order sets the left-to-right cell
      // order below. An empty list gives a table with no columns and a row with no cells.
      foreach (var hv in visitData) {
        // Grid and cell widths here are in fiftieths of a percent, and 5000 is the full table
        // width. For example, a widthPercent of 20 gives 1000 and 12.5 gives 625. The cast to uint
        // drops any fraction left after multiplying by 50.
        uint fraction = (uint)(hv.widthPercent * 50);
        tg.Append(new OpenXmlElement[] {
          new GridColumn() {
            Width = fraction.ToString()
          }
        });
      }
      tb.Append(new OpenXmlElement[] { tg });

      // Create the data row
      TableRow tr = GenerateStandardRow("0", 144, false, true);

      foreach (var hv in visitData) {
        // This must use the same formula as the grid column above, so each cell width matches its
        // column.
        uint fraction = (uint)(hv.widthPercent * 50);

        // Current view of table cell
        TableCell tc = GenerateStandardCell(fraction.ToString(), 1);

        // Create alignment for text; put into paragraph
        Paragraph progress = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
        ParagraphProperties par = progress.ParagraphProperties;

        Justification just = new Justification() {
          Val = JustificationValues.Center
        };
        // This replaces any justification the standard paragraph already had, so every header is
        // centered.
        par.Justification = just;

        Run r1 = WordReportParts.GenerateStandardRun(fontSize.ToString(), false, textColor);
        r1.Append(new OpenXmlElement[] {
          new Text(hv.text) {
            Space = SpaceProcessingModeValues.Preserve
          }
        });

        // Add the text cell to the paragraph
        progress.Append(new OpenXmlElement[] { r1 });

        tc.Append(new OpenXmlElement[] { progress });
        tr.Append(new OpenXmlElement[] { tc });
      }
      tb.Append(new OpenXmlElement[] { tr });
      return tb;
    }

    /// <summary>
    /// Generate a procedure's title cell for Word output
    /// </summary>
    /// <param name="titleText">Procedures title name</param>
    /// <param name="isEncounterDetail">Specific encounter detail report format</param>
    /// <returns>Formatted procedure title cell</returns>
    public static TableCell GenerateProcedureTitleCell(string titleText, bool isEncounterDetail = false) {
      // A title cell and a text cell are meant to sit side by side. In the standard format 800 +
      // 1760 = 2560, which is 51.2% of the row. In the encounter detail format 825 + 1640 = 2465,
      // which is 49.3%.
      string width;
      var spacing = new SpacingBetweenLines();
      if (isEncounterDetail) {
        width = "825";
        // Line 220 with the Auto rule is 220/240 of single spacing, slightly tighter than the
        // standard format's 240. That spacing is exactly single.
        spacing = new SpacingBetweenLines() {
          Line = "220",
          LineRule = LineSpacingRuleValues.Auto,
          Before = "60",
          After = "15"
        };
      } else {
        width = "800";
        // Before 40 twips adds 2 pt above the title.
        spacing = new SpacingBetweenLines() {
          Line = "240",
          LineRule = LineSpacingRuleValues.Auto,
          Before = "40",
          After = "0"
        };
      }

      //  Create the procedure title cell
      var tc = new TableCell();

      Paragraph cp = new Paragraph();
      Run cr = new Run();

      TableCellProperties tcp = new TableCellProperties();
      tcp.Append(new OpenXmlElement[] {
        new TableCellWidth() {
          Width = width,
          Type = TableWidthUnitValues.Pct
        },
      });
      // NoWrap keeps the title on one line instead of wrapping within the narrow cell.
      tcp.Append(new OpenXmlElement[] { new NoWrap() });
      tcp.Append(new OpenXmlElement[] {
        new TableCellVerticalAlignment() {
          Val = TableVerticalAlignmentValues.Center
        }
      });
      // HideMark lets an empty cell ignore the end-of-cell mark's height, so a row with blank
      // cells can shrink to its content.
      tcp.Append(new OpenXmlElement[] { new HideMark() });
      tc.Append(new OpenXmlElement[] { tcp });

      //  Create the paragraph to add to the cell
      var ppCell = new ParagraphProperties();
      ppCell.Append(new OpenXmlElement[] {
        spacing
      });
      // Only the standard format indents the first line. The encounter detail format starts flush
      // at the cell edge.
      if (!isEncounterDetail) {
        ppCell.Append(new OpenXmlElement[] {
          new Indentation() {
            FirstLine = "75"
          }
        });
      }
      ppCell.Append(new OpenXmlElement[] {
        new Justification() {
          Val = JustificationValues.Left
        }
      });

      cp.Append(new OpenXmlElement[] { ppCell });

      //  Create the run font formatting for the row
      var cpCell = new RunProperties();
      // Size 17 half-points is 8.5 pt bold, one step larger than the 7.5 pt text cells.
      cpCell.Append(new OpenXmlElement[] {
        WordReportParts.GenerateStandardFont(),
        new Bold(),
        new BoldComplexScript(),
        WordReportParts.GenerateStandardBlue(),
          new FontSize() {
            Val="17"
          },
          new FontSizeComplexScript() {
            Val="17"
          }
      });
      cr.Append(new OpenXmlElement[] { cpCell });

      // Insert the cell range title into the run element
      cr.Append(new OpenXmlElement[] {
        new Text(titleText)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });

      // Add the text cell to the paragraph
      cp.Append(new OpenXmlElement[] { cr });

      // Add the paragraph to the table cell
      tc.Append(new OpenXmlElement[] { cp });

      //  Return the completed cell
      return tc;
    }

    /// <summary>
    /// Generate a procedures text cell for insertion into Word output
    /// </summary>
    /// <param name="procedureText">Procedure's text needing output</param>
    /// <param name="isEncounterDetail">Specific Encounter Detail report format</param>
    /// <returns>Formatted procedure text cell</returns>
    public static TableCell GenerateProcedureTextCell(string procedureText, bool isEncounterDetail = false) {
      string procWidth;
      var spacing = new SpacingBetweenLines();
      var indentation = new Indentation();
      // In the encounter detail format, a left indent of 25 twips shifts every line, where the
      // standard format indents only the first line by 15 twips.
      if (isEncounterDetail) {
        procWidth = "1640";
        spacing = new SpacingBetweenLines() {
          Line = "220",
          LineRule = LineSpacingRuleValues.Auto,
          Before = "60",
          After = "15"
        };
        indentation = new Indentation() {
          Left = "25"
        };
      } else {
        procWidth = "1760";
        spacing = new SpacingBetweenLines() {
          Line = "240",
          LineRule = LineSpacingRuleValues.Auto,
          Before = "40",
          After = "0"
        };
        indentation = new Indentation() {
          FirstLine = "15"
        };
      }

      //  Create the procedure text cell
      var tc = new TableCell();

      Paragraph cp = new Paragraph();
      Run cr = new Run();

      TableCellProperties tcp = new TableCellProperties();
      tcp.Append(new OpenXmlElement[] {
        new TableCellWidth() {
          Width = procWidth,
          Type = TableWidthUnitValues.Pct
        },
      });
      tcp.Append(new OpenXmlElement[] { new NoWrap() });
      tcp.Append(new OpenXmlElement[] {
        new TableCellVerticalAlignment() {
          Val = TableVerticalAlignmentValues.Center
        }
      });
      tcp.Append(new OpenXmlElement[] { new HideMark() });
      tc.Append(new OpenXmlElement[] { tcp });

      //  Create the paragraph to add to the cell
      var ppCell = new ParagraphProperties();
      ppCell.Append(new OpenXmlElement[] {
        spacing
      });
      ppCell.Append(new OpenXmlElement[] {
        indentation
      });
      ppCell.Append(new OpenXmlElement[] {
        new Justification() {
          Val = JustificationValues.Left
        }
      });

      cp.Append(new OpenXmlElement[] { ppCell });

      //  Create the run font formatting for the row
      var cpCell = new RunProperties();
      // The text cell uses the same blue as the procedure title, but not bold, at 15 half-points
      // (7.5 pt).
      cpCell.Append(new OpenXmlElement[] {
        WordReportParts.GenerateStandardFont(),
        WordReportParts.GenerateStandardBlue(),
#pragma warning disable S109 // Magic numbers should not be used
        new FontSize() { Val = "15" },
        new FontSizeComplexScript() { Val = "15" }
#pragma warning restore S109 
      });
      cr.Append(new OpenXmlElement[] { cpCell });

      // Insert the procedure text into the run element
      cr.Append(new OpenXmlElement[] {
        new Text(procedureText) {
          Space = SpaceProcessingModeValues.Preserve
        }
      });

      // Add the text cell to the paragraph
      cp.Append(new OpenXmlElement[] { cr });

      // Add the paragraph to the table cell
      tc.Append(new OpenXmlElement[] { cp });

      //  Return the completed cell
      return tc;
    }

    /// <summary>
    /// Generate a diagnosis's title cell for Word output
    /// </summary>
    /// <param name="titleText">Diagnosis title name</param>
    /// <param name="isEncounterDetail">Encounter Detail specific report format</param>
    /// <returns>Formatted diagnosis title cell</returns>
    public static TableCell GenerateDiagnosisTitleCell(string titleText, bool isEncounterDetail = false) {
      string diagWidth;
      var spacing = new SpacingBetweenLines();
      var indentation = new Indentation();
      // In the encounter detail format, diagnosis titles have no space before or after and a
      // 175-twip left indent. This sets them in from the procedure rows above.
      if (isEncounterDetail) {
        diagWidth = "825";
        spacing = new SpacingBetweenLines() {
          Line = "220",
          LineRule = LineSpacingRuleValues.Auto,
          Before = "0",
          After = "0"
        };
        indentation = new Indentation() {
          Left = "175"
        };
      } else {
        diagWidth = "800";
        spacing = new SpacingBetweenLines() {
          Line = "240",
          LineRule = LineSpacingRuleValues.Auto,
          Before = "40",
          After = "0"
        };
        // The standard format uses a 330-twip first-line indent so diagnosis rows sit deeper than
        // procedure rows, which use 75.
        indentation = new Indentation() {
          FirstLine = "330"
        };
      }

      //  Create the diagnosis title cell
      var tc = new TableCell();

      Paragraph cp = new Paragraph();
      Run cr = new Run();

      TableCellProperties tcp = new TableCellProperties();
      tcp.Append(new OpenXmlElement[] {
        new TableCellWidth() {
          Width = diagWidth,
          Type = TableWidthUnitValues.Pct
        },
      });
      tcp.Append(new OpenXmlElement[] { new NoWrap() });
      tcp.Append(new OpenXmlElement[] {
        new TableCellVerticalAlignment() {
          Val = TableVerticalAlignmentValues.Center
        }
      });
      tcp.Append(new OpenXmlElement[] { new HideMark() });
      tc.Append(new OpenXmlElement[] { tcp });

      //  Create the paragraph to add to the cell
      var ppCell = new ParagraphProperties();
      ppCell.Append(new OpenXmlElement[] {
        spacing
      });
      ppCell.Append(new OpenXmlElement[] {
        indentation
      });
      ppCell.Append(new OpenXmlElement[] {
        new Justification() {
          Val = JustificationValues.Left
        }
      });

      cp.Append(new OpenXmlElement[] { ppCell });

      //  Create the run font formatting for the row
      var cpCell = new RunProperties();
      cpCell.Append(new OpenXmlElement[] {
        WordReportParts.GenerateStandardFont(),
        new Bold(),
        new BoldComplexScript(),
        WordReportParts.GenerateDiagnosisBlue(),
#pragma warning disable S109 // Magic numbers should not be used
        new FontSize() { Val="17" },
        new FontSizeComplexScript() { Val="17" }
#pragma warning restore S109 
      });
      cr.Append(new OpenXmlElement[] { cpCell });

      // Insert the cell range title into the run element
      cr.Append(new OpenXmlElement[] {
        new Text(titleText)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });

      // Add the text cell to the paragraph
      cp.Append(new OpenXmlElement[] { cr });

      // Add the paragraph to the table cell
      tc.Append(new OpenXmlElement[] { cp });

      //  Return the completed cell
      return tc;
    }

    /// <summary>
    /// Generate a diagnosis text cell for batch Word reports
    /// </summary>
    /// <param name="diagnosisText">Diagnosis string for insertion into table</param>
    /// <param name="isEncounterDetail">Encounter Detail specific report format</param>
    /// <returns>Formatted diagnosis text cell</returns>
    public static TableCell GenerateDiagnosisTextCell(string diagnosisText, bool isEncounterDetail = false) {
      string diagWidth;
      var spacing = new SpacingBetweenLines();
      var indentation = new Indentation();
      // Diagnosis text indents by 200 twips in the encounter detail format, 25 more than its
      // title, so wrapped lines stay under the text.
      if (isEncounterDetail) {
        diagWidth = "1640";
        spacing = new SpacingBetweenLines() {
          Line = "220",
          LineRule = LineSpacingRuleValues.Auto,
          Before = "0",
          After = "0"
        };
        indentation = new Indentation() {
          Left = "200"
        };
      } else {
        diagWidth = "1760";
        spacing = new SpacingBetweenLines() {
          Line = "240",
          LineRule = LineSpacingRuleValues.Auto,
          Before = "40",
          After = "0"
        };
        indentation = new Indentation() {
          FirstLine = "330"
        };
      }

      //  Create the diagnosis text cell
      var tc = new TableCell();

      Paragraph cp = new Paragraph();
      Run cr = new Run();

      TableCellProperties tcp = new TableCellProperties();
      tcp.Append(new OpenXmlElement[] {
        new TableCellWidth() {
          Width = diagWidth,
          Type = TableWidthUnitValues.Pct
        },
      });
      tcp.Append(new OpenXmlElement[] { new NoWrap() });
      tcp.Append(new OpenXmlElement[] {
        new TableCellVerticalAlignment() {
          Val = TableVerticalAlignmentValues.Center
        }
      });
      tcp.Append(new OpenXmlElement[] { new HideMark() });
      tc.Append(new OpenXmlElement[] { tcp });

      //  Create the paragraph to add to the cell
      var ppCell = new ParagraphProperties();
      ppCell.Append(new OpenXmlElement[] {
        spacing
      });
      ppCell.Append(new OpenXmlElement[] {
        indentation
      });
      ppCell.Append(new OpenXmlElement[] {
        new Justification() {
          Val = JustificationValues.Left
        }
      });

      cp.Append(new OpenXmlElement[] { ppCell });

      //  Create the run font formatting for the row
      var cpCell = new RunProperties();
      cpCell.Append(new OpenXmlElement[] {
        WordReportParts.GenerateStandardFont(),
        WordReportParts.GenerateDiagnosisBlue(),
        new FontSize() {
          Val="15"
        },
        new FontSizeComplexScript() {
          Val="15"
        }
      });
      cr.Append(new OpenXmlElement[] { cpCell });

      // Insert the diagnosis text  into the run element
      cr.Append(new OpenXmlElement[] {
        new Text(diagnosisText)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });

      // Add the text cell to the paragraph
      cp.Append(new OpenXmlElement[] { cr });

      // Add the paragraph to the table cell
      tc.Append(new OpenXmlElement[] { cp });

      //  Return the completed cell
      return tc;
    }

    /// <summary>
    /// Generate a modifier's title cell for batch Word reports
    /// </summary>
    /// <param name="titleText">Modifier title name</param>
    /// <returns>Formatted modifier title cell</returns>
    public static TableCell GenerateModifiersTitleCell(string titleText) {
      //  Create the modifiers title cell
      var tc = new TableCell();

      var cp = new Paragraph();
      var cr = new Run();

      var tcp = new TableCellProperties();
      tcp.Append(new OpenXmlElement[] {
        new TableCellWidth() {
          // Modifier cells have one fixed layout, matching the standard diagnosis widths: 800 for
          // the title and 1760 for the text, with a 330-twip indent.
          Width = "800",
          Type = TableWidthUnitValues.Pct
        },
      });
      tcp.Append(new OpenXmlElement[] { new NoWrap() });
      tcp.Append(new OpenXmlElement[] {
        new TableCellVerticalAlignment() {
          Val = TableVerticalAlignmentValues.Center
        }
      });
      tcp.Append(new OpenXmlElement[] { new HideMark() });
      tc.Append(new OpenXmlElement[] { tcp });

      //  Create the paragraph to add to the cell
      var ppCell = new ParagraphProperties();
      ppCell.Append(new OpenXmlElement[] {
        new SpacingBetweenLines() {
          Line = "240",
          LineRule = LineSpacingRuleValues.Auto,
          Before = "40",
          After = "0"
        }
      });
      ppCell.Append(new OpenXmlElement[] {
        new Indentation() {
          FirstLine = "330"
        }
      });
      ppCell.Append(new OpenXmlElement[] {
        new Justification() {
          Val = JustificationValues.Left
        }
      });

      cp.Append(new OpenXmlElement[] { ppCell });

      //  Create the run font formatting for the row
      var cpCell = new RunProperties();
      cpCell.Append(new OpenXmlElement[] {
        WordReportParts.GenerateStandardFont(),
        new Bold(),
        new BoldComplexScript(),
        WordReportParts.GenerateModifierRed(),
#pragma warning disable S109 // Magic numbers should not be used
        new FontSize() { Val="17" },
        new FontSizeComplexScript() { Val="17" }
#pragma warning restore S109 
      });
      cr.Append(new OpenXmlElement[] { cpCell });

      // Insert the cell range title into the run element
      cr.Append(new OpenXmlElement[] {
        new Text(titleText)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });

      // Add the text cell to the paragraph
      cp.Append(new OpenXmlElement[] { cr });

      // Add the paragraph to the table cell
      tc.Append(new OpenXmlElement[] { cp });

      //  Return the completed cell
      return tc;
    }

    /// <summary>
    /// Generates a cell that contains modifier text
    /// </summary>
    /// <param name="modifierText">Text to be contained within the cell</param>
    /// <returns>Formatted modifier text cell</returns>
    public static TableCell GenerateModifiersTextCell(string modifierText) {
      //  Create the modifier text cell
      var tc = new TableCell();

      Paragraph cp = new Paragraph();
      Run cr = new Run();

      TableCellProperties tcp = new TableCellProperties();
      tcp.Append(new OpenXmlElement[] {
        new TableCellWidth() {
          Width = "1760",
          Type = TableWidthUnitValues.Pct
        },
      });
      tcp.Append(new OpenXmlElement[] { new NoWrap() });
      tcp.Append(new OpenXmlElement[] {
        new TableCellVerticalAlignment() {
          Val = TableVerticalAlignmentValues.Center
        }
      });
      tcp.Append(new OpenXmlElement[] { new HideMark() });
      tc.Append(new OpenXmlElement[] { tcp });

      //  Create the paragraph to add to the cell
      var ppCell = new ParagraphProperties();
      ppCell.Append(new OpenXmlElement[] {
        new SpacingBetweenLines() {
          Line = "240",
          LineRule = LineSpacingRuleValues.Auto,
          Before = "40",
          After = "0"
        }
      });
      ppCell.Append(new OpenXmlElement[] {
        new Indentation() {
          FirstLine = "330"
        }
      });
      ppCell.Append(new OpenXmlElement[] {
        new Justification() {
          Val = JustificationValues.Left
        }
      });

      cp.Append(new OpenXmlElement[] { ppCell });

      //  Create the run font formatting for the row
      var cpCell = new RunProperties();
      cpCell.Append(new OpenXmlElement[] {
        WordReportParts.GenerateStandardFont(),
        WordReportParts.GenerateModifierRed(),
#pragma warning disable S109 // Magic numbers should not be used
        new FontSize() { Val="15" }, 
        new FontSizeComplexScript() { Val="15" }
#pragma warning restore S109 
      });
      cr.Append(new OpenXmlElement[] { cpCell });

      // Insert the modifier text into the run element
      cr.Append(new OpenXmlElement[] {
        new Text(modifierText)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });

      // Add the text cell to the paragraph
      cp.Append(new OpenXmlElement[] { cr });

      // Add the paragraph to the table cell
      tc.Append(new OpenXmlElement[] { cp });

      //  Return the completed cell
      return tc;
    }
    #endregion

    #region - - - - - - Report Specific Table Generators - - - - - -

    /// <summary>
    /// Generates a table for displaying Office information into Word Batch Reports
    /// </summary>
    /// <param name="currentOffice">Current office that is listed for claims</param>
    /// <param name="textColor">The text color to use</param>
    /// <param name="backColor">The cell shading color to use</param>
    /// <returns>Formatted Office Information Table for File</returns>
    public static Table GenerateOfficeTable(officeData currentOffice, string textColor, string backColor) {

      // Create the basic table within the document
      var tb = new Table();

      // Create the standard table properties for inclusion in all tables
      var tp = new TableProperties {
        new TableWidth() {
          Width = "5000",
          Type = TableWidthUnitValues.Pct
        },
        new TableCellSpacing() {
          Width = "0",
          Type = TableWidthUnitValues.Dxa
        },
        new TableLayout() {
          Type = TableLayoutValues.Fixed
        },
        GenerateZeroDefaultMargins(),
        new TableLook() {
          Val = "0600"
        },
        GenerateNoTableBorders()
      };
      tb.Append(new OpenXmlElement[] { tp });

      // Add the grid of the table
      tb.Append(new OpenXmlElement[] { GenerateTableGrid(new string[] { "1600", "3000" }) });

      // Create the standard table run formatting for inclusion in all tables
      var rp = new RunProperties {
        WordReportParts.GenerateStandardFont(),
        new Bold(),
        new BoldComplexScript(),
        new Color() {
          Val = textColor
        },
        new FontSize() {
          Val = "22"
        },
        new FontSizeComplexScript() {
          Val = "22"
        }
      };

      // Create three rows (Name/Phone, Address/Fax, Location)
      TableRow tr = GenerateStandardRow("0", 240, false);
      // Each cell's width goes through GenerateStandardCell, so it is read as fiftieths of a
      // percent.
      TableCell tc = GenerateStandardCell("1600", 1);
#pragma warning disable S109 // Magic numbers should not be used
      // The shading fill is the caller's backColor, given as a hex color string, and applies
      // to this cell only.
      tc.TableCellProperties.Shading = new Shading() {Fill=backColor};
#pragma warning restore S109 
      Paragraph cp = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
      Run cr = WordReportParts.GenerateStandardRun("20");
      // Each run gets its own deep copy of rp. An Open XML element can have only one parent, so
      // appending the same instance twice would throw.
      cr.Append(new OpenXmlElement[] { rp.CloneNode(true) });
      cr.Append(new OpenXmlElement[] {
        new Text("Office - " + currentOffice.name) {
          Space = SpaceProcessingModeValues.Preserve
        }
      });
      cp.Append(new OpenXmlElement[] { cr });
      tc.Append(new OpenXmlElement[] { cp });
      tr.Append(new OpenXmlElement[] { tc });
      tc = GenerateStandardCell("1600", 1);
#pragma warning disable S109 // Magic numbers should not be used
      tc.TableCellProperties.Shading = new Shading() {Fill=backColor};
#pragma warning restore S109 
      cp = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
      // The phone and fax cells are right-justified so they line up against the right edge,
      // opposite the name and address.
      cp.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Right };
      cr = WordReportParts.GenerateStandardRun("20");
      cr.Append(new OpenXmlElement[] { rp.CloneNode(true) });
      cr.Append(new OpenXmlElement[] {
        new Text(currentOffice.phone != "" ? "Phone: " + currentOffice.phone : "")
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });
      cp.Append(new OpenXmlElement[] { cr });
      tc.Append(new OpenXmlElement[] { cp });
      tr.Append(new OpenXmlElement[] { tc });
      tb.Append(new OpenXmlElement[] { tr });
      tr = GenerateStandardRow("0", 240, false);
      tc = GenerateStandardCell("1600", 1);
#pragma warning disable S109 // Magic numbers should not be used
      tc.TableCellProperties.Shading = new Shading() {Fill=backColor};
#pragma warning restore S109 
      cp = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
      cr = WordReportParts.GenerateStandardRun("20");
      cr.Append(new OpenXmlElement[] { rp.CloneNode(true) });
      cr.Append(new OpenXmlElement[] {
        new Text(currentOffice.streetAddress)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });
      cp.Append(new OpenXmlElement[] { cr });
      tc.Append(new OpenXmlElement[] { cp });
      tr.Append(new OpenXmlElement[] { tc });
      tc = GenerateStandardCell("1600", 1);
#pragma warning disable S109 // Magic numbers should not be used
      tc.TableCellProperties.Shading = new Shading() {Fill=backColor};
#pragma warning restore S109 
      cp = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
      cp.ParagraphProperties.Justification = new Justification() { Val = JustificationValues.Right };
      cr = WordReportParts.GenerateStandardRun("20");
      cr.Append(new OpenXmlElement[] { rp.CloneNode(true) });
      cr.Append(new OpenXmlElement[] {
        new Text(currentOffice.fax != "" ? "Fax: " + currentOffice.fax : "")
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });
      cp.Append(new OpenXmlElement[] { cr });
      tc.Append(new OpenXmlElement[] { cp });
      tr.Append(new OpenXmlElement[] { tc });
      tb.Append(new OpenXmlElement[] { tr });
      tr = GenerateStandardRow("0", 240, false);
      // The location row's cell is given a span of 3 so it runs across the table below the
      // two-column rows.
      tc = GenerateStandardCell("1600", 3);
#pragma warning disable S109 // Magic numbers should not be used
      tc.TableCellProperties.Shading = new Shading() {Fill=backColor};
#pragma warning restore S109 
      cp = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
      cr = WordReportParts.GenerateStandardRun("20");
      cr.Append(new OpenXmlElement[] { rp.CloneNode(true) });
      cr.Append(new OpenXmlElement[] {
        new Text(currentOffice.location)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });
      cp.Append(new OpenXmlElement[] { cr });
      tc.Append(new OpenXmlElement[] { cp });
      tr.Append(new OpenXmlElement[] { tc });
      tb.Append(new OpenXmlElement[] { tr });
      return tb;
    }

    /// <summary>
    /// Generate a table for displaying Office information into Word Batch Report People folder files
    /// </summary>
    /// <param name="currentOffice">Current office that is listed for claims</param>
    /// <returns>Formatted office information table</returns>
    public static Table GenerateOfficesParagraph(officeData currentOffice) {
      var tb = new Table();

      var tp = new TableProperties();
      tp.Append(new OpenXmlElement[] {
        //  Set the physical width of the table
        new TableWidth() {
          // 3000 fiftieths of a percent makes this table 60% of the text width, not full width.
          Width = "3000",
          Type = TableWidthUnitValues.Pct
        },
        //  Set the spacing between cells of the table
        new TableCellSpacing() {
          Width = "0",
          Type = TableWidthUnitValues.Dxa
        },
        new TableLayout() {
          Type = TableLayoutValues.Fixed
        },
        GenerateZeroDefaultMargins(),
        new TableLook() {
          Val = "0600"
        },
        GenerateOutsideTableBorders("000000", 8)
      });

      tb.Append(new OpenXmlElement[] { tp });

      // The grid strings are "1600" and "1400".
      tb.Append(new OpenXmlElement[] {
        GenerateTableGrid(new string[] { "1600", "1400" })
      });

      // Create the name and phone row
      TableRow tr = GenerateStandardRow("0", 240, false);
      // Cell widths still go through GenerateStandardCell as "1600" each.
      TableCell tc = GenerateStandardCell("1600", 1);

      Paragraph cp = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
      // These runs take only the standard run formatting. Unlike GenerateOfficeTable, no bold,
      // color or size override is cloned in.
      Run cr1 = WordReportParts.GenerateStandardRun("20");
      cr1.Append(new OpenXmlElement[] {
        new Text(currentOffice.name) {
          Space = SpaceProcessingModeValues.Preserve
        }
      });
      cp.Append(new OpenXmlElement[] { cr1 });

      tc.Append(new OpenXmlElement[] { cp });
      tr.Append(new OpenXmlElement[] { tc });

      tc = GenerateStandardCell("1600", 1);

      cp = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
      // The phone cell is right-justified so its value lines up with the fax value in the row
      // below.
      cp.ParagraphProperties.Justification = new Justification() {
        Val = JustificationValues.Right
      };
      cr1 = WordReportParts.GenerateStandardRun("20");

      // Phone and fax are written raw, with no "Phone: " or "Fax: " label and no check for empty
      // values.
      cr1.Append(new OpenXmlElement[] {
        new Text(currentOffice.phone)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });
      cp.Append(new OpenXmlElement[] { cr1 });

      tc.Append(new OpenXmlElement[] { cp });
      tr.Append(new OpenXmlElement[] { tc });

      tb.Append(new OpenXmlElement[] { tr });

      tr = GenerateStandardRow("0", 240, false);

      tc = GenerateStandardCell("1600", 1);

      cp = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
      cr1 = WordReportParts.GenerateStandardRun("20");

      cr1.Append(new OpenXmlElement[] {
        new Text(currentOffice.streetAddress)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });
      cp.Append(new OpenXmlElement[] { cr1 });

      tc.Append(new OpenXmlElement[] { cp });
      tr.Append(new OpenXmlElement[] { tc });

      tc = GenerateStandardCell("1600", 1);

      cp = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
      cp.ParagraphProperties.Justification = new Justification() {
        Val = JustificationValues.Right
      };
      cr1 = WordReportParts.GenerateStandardRun("20");

      cr1.Append(new OpenXmlElement[] {
        new Text(currentOffice.fax)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });
      cp.Append(new OpenXmlElement[] { cr1 });

      tc.Append(new OpenXmlElement[] { cp });
      tr.Append(new OpenXmlElement[] { tc });

      tb.Append(new OpenXmlElement[] { tr });

      tr = GenerateStandardRow("0", 240, false);

      // The span of 3 follows GenerateOfficeTable, so both office layouts put the location on one
      // wide row.
      tc = GenerateStandardCell("1600", 3);

      cp = WordParagraphs.GenerateStandardParagraph("240", "0", "0");
      cr1 = WordReportParts.GenerateStandardRun("20");

      cr1.Append(new OpenXmlElement[] {
        new Text(currentOffice.location)
        {
          Space = SpaceProcessingModeValues.Preserve
        }
      });
      cp.Append(new OpenXmlElement[] { cr1 });

      tc.Append(new OpenXmlElement[] { cp });
      tr.Append(new OpenXmlElement[] { tc });

      tb.Append(new OpenXmlElement[] { tr });

      return tb;
    }
    #endregion
    #endregion
  }
}
