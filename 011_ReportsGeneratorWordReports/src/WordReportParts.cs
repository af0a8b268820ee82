/*
 * Static helpers that build WordprocessingML pieces for the reports: fixed text colours, styled
 * runs, a root Document with namespace prefixes declared, a four-column provider-versus-reviewer
 * services table, and visit notes converted from RTF. Every run goes through the four-argument
 * GenerateStandardRun, which the shorter overloads and GenerateRedAsterik feed with defaults.
 * GenerateServicesTable walks the services dictionary and appends up to three kinds of row per
 * entry (procedure, diagnosis, modifier), each row holding a title/text cell pair for the provider
 * and then one for the reviewer. AddVisitNotes parses and interprets an RTF string, hands the
 * result to the supplied converter, and copies the converted elements into a body. MergeBodies
 * folds extra Body elements into the first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Validation;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using Table = DocumentFormat.OpenXml.Wordprocessing.Table;
using TableCell = DocumentFormat.OpenXml.Wordprocessing.TableCell;
using TableRow = DocumentFormat.OpenXml.Wordprocessing.TableRow;
using Itenso.Rtf;
using Itenso.Rtf.Support;
using Itenso.Rtf.Parser;
using Itenso.Rtf.Interpreter;
using RichText2WordML;
using Mibemex.Dialog;

namespace ReportsGenerator.WordReports
{
    class WordReportParts
    {
        /// <summary>
        /// Colour values are six-digit RGB hex strings; 232369 is also the colour of the services
        /// table's left border.
        /// </summary>
        public static DocumentFormat.OpenXml.Wordprocessing.Color GenerateStandardBlue()
        {
            return new Color() { Val = "232369" };
        }

        public static DocumentFormat.OpenXml.Wordprocessing.Color GenerateDiagnosisBlue()
        {
            return new Color() { Val = "0000FF" };
        }

        public static DocumentFormat.OpenXml.Wordprocessing.Color GenerateModifierRed()
        {
            return new Color() { Val = "800000" };
        }

        public struct DiagnosisProceduresInfo
        {
            public String title;
            public long chartWidth;
            public long chartHeight;
            public int diagnoses;
            public int procedures;
            public int diagnosesCorrect;
            public int proceduresCorrect;
            public int diagnosesIncorrect;
            public int proceduresIncorrect;
            public float percentDiagnosesCorrect;
            public float percentProceduresCorrect;
            public float percentDiagnosesIncorrect;
            public float percentProceduresIncorrect;
        };

        
        /// <summary>
        /// Builds a Calibri run in red (FF0000) that holds a single asterisk, at the given
        /// half-point size.
        /// </summary>
        public static Run GenerateRedAsterik(String fontSize)
        {
            Run run = GenerateStandardRun(fontSize, false, "FF0000");
            run.Append(new Text() { Text = @"*" });
            return run;
        }

        /// <summary>
        /// Declares the usual Word namespace prefixes on the root so that markup using them, such
        /// as mc or wp14, serializes with the declarations it needs.
        /// </summary>
        /// <summary>
        /// The title as the package properties take it. Mono's packaging reads the title as XML markup, so there
        /// it is escaped ("Diagnosis & Procedures" would not save otherwise).
        /// </summary>
        public static string PackageTitle(string title)
        {
            // Type.GetType("Mono.Runtime") resolves only when running on Mono, so other runtimes
            // get the title unchanged. On Mono, SecurityElement.Escape turns &, <, >, quotes and
            // apostrophes into XML entities.
            return Type.GetType("Mono.Runtime") == null ? title : System.Security.SecurityElement.Escape(title);
        }

        /// <summary>
        /// A document holds one body, so the content of each later body is moved into the first.
        /// </summary>
        public static void MergeBodies(Document document)
        {
            // ToList takes a snapshot of the later bodies first, because removing them while still
            // enumerating Elements would change the collection being walked. Skip(1) leaves the
            // first body as the target.
            foreach (Body laterBody in document.Elements<Body>().Skip(1).ToList())
            {
                // Children are deep-cloned because the originals still belong to laterBody, and
                // the Open XML SDK refuses to append an element that already has a parent.
                document.GetFirstChild<Body>().Append(laterBody.ChildElements.Select(o => o.CloneNode(true)));
                laterBody.Remove();
            }
        }

        /// <summary>
        /// Declares the usual Word namespace prefixes on the root, so that markup using them, such
        /// as mc or wp14, serializes with the declarations it needs. The returned document has no
        /// body yet; callers add one.
        /// </summary>
        public static Document GenerateStandardDocument()
        {


            Document document = new Document();
            document.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
            document.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
            document.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
            document.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            document.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
            document.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
            document.AddNamespaceDeclaration("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
            document.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
            document.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
            document.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
            document.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
            document.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
            document.AddNamespaceDeclaration("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
            document.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
            document.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");


            return document;

        }

        public static RunFonts GenerateStandardFont()
        {
            // Calibri is used for ASCII and high-ANSI text and Times New Roman for East Asian
            // text; this is the default font for every run whose fontChoice is not 1 or 2.
            return new RunFonts() { Ascii = "Calibri", HighAnsi = "Calibri", EastAsia = "Times New Roman" };
        }

        /// <summary>
        /// Shorter overloads fill in defaults: not bold, black text (000000) and fontChoice 0,
        /// which falls to the Calibri default.
        /// </summary>
        public static Run GenerateStandardRun(String fontSize)
        {
            return GenerateStandardRun(fontSize, false, "000000");
        }

        public static Run GenerateStandardRun(String fontSize, Boolean isBold)
        {
            return GenerateStandardRun(fontSize, isBold, "000000");
        }

        public static Run GenerateStandardRun(String fontSize, Boolean bold, String colorHex)
        {
            return GenerateStandardRun(fontSize, bold, colorHex, 0);
        }

        /// <summary>
        /// fontSize is in half-points, as Word's sz element expects, so "24" gives 12 pt text. The
        /// returned run carries only its properties; callers append the Text.
        /// </summary>
        public static Run GenerateStandardRun(String fontSize, Boolean isBold, String textColor, int fontChoice)
        {
            Run run = new Run();
            RunProperties run1Properties = new RunProperties();


            // fontChoice 1 selects Georgia and 2 selects Gill Sans MT; any other value, including
            // 0, uses GenerateStandardFont.
            switch (fontChoice)
            {
                case 1:
                    {
                        run1Properties.Append(new RunFonts() { Ascii = "Georgia", HighAnsi = "Georgia", EastAsia="Times New Roman" });
                        break;
                    }
                case 2:
                    {
                        run1Properties.Append(new RunFonts() { Ascii = "Gill Sans MT", HighAnsi = "Gill Sans MT", EastAsia = "Times New Roman" });
                        break;
                    }
                default:
                    {
                        run1Properties.Append(GenerateStandardFont());
                        break;
                    }
            }

            // Bold is set for both ordinary and complex-script text, so right-to-left or
            // complex-script characters in the same run are also bold.
            if (isBold)
            {
                run1Properties.Append(new Bold());
                run1Properties.Append(new BoldComplexScript());
            }

            // Properties are appended in the rPr schema order (fonts, bold, colour, size); Word
            // validation expects that sequence.
            run1Properties.Append(new Color() { Val = textColor });
            run1Properties.Append(new FontSize() { Val = fontSize });
            run1Properties.Append(new FontSizeComplexScript() { Val = fontSize });

            run.Append(run1Properties);

            return run;
        }


        /// <summary>
        /// Each dictionary entry can contribute a procedure row, then one row per diagnosis index,
        /// then one row per modifier index, in the dictionary's enumeration order. Each row has
        /// four cells: provider title, provider text, reviewer title, reviewer text.
        /// </summary>
        public static Table GenerateServicesTable(Dictionary<Int32, LoadVisitData.ProcessedServicesData> services, Boolean printProcedures, Boolean printModifers, Boolean printDiagnosis)
        {


            Table table1 = new Table();

            TableProperties tableProperties1 = new TableProperties();

            TableBorders tableBorders1 = new TableBorders();

            // Only the left border is drawn. Size is in eighths of a point, so 6 gives a 3/4 pt
            // line, in the same blue as GenerateStandardBlue.
            LeftBorder leftBorder1 = new LeftBorder() { Val = new EnumValue<BorderValues>(BorderValues.Single), Color = "232369", Size = (UInt32Value)6U, Space = (UInt32Value)0U };

            tableBorders1.Append(leftBorder1);
            // Pct widths are in fiftieths of a percent, so 4850 makes the table 97% of the
            // available width; it is right-aligned within that width.
            TableWidth tableWidth1 = new TableWidth() { Width = "4850", Type = TableWidthUnitValues.Pct };
            TableJustification tableJustification1 = new TableJustification() { Val = TableRowAlignmentValues.Right };
            TableCellSpacing tableCellSpacing1 = new TableCellSpacing() { Width = "0", Type = TableWidthUnitValues.Dxa };


            // Table properties are appended in the tblPr schema order: width, justification, cell
            // spacing, borders, layout, margins, look.
            tableProperties1.Append(tableWidth1);
            tableProperties1.Append(tableJustification1);
            tableProperties1.Append(tableCellSpacing1);

            tableProperties1.Append(tableBorders1);
            // With a fixed layout, column widths come from the grid below instead of being resized
            // to fit cell content.
            tableProperties1.Append(new TableLayout() { Type = TableLayoutValues.Fixed });

            tableProperties1.Append(WordTables.GenerateZeroDefaultMargins());


            TableLook tableLook1 = new TableLook() { Val = "0600", FirstRow = false, LastRow = false, FirstColumn = false, LastColumn = false, NoHorizontalBand = true, NoVerticalBand = true };

            tableProperties1.Append(tableLook1);

            table1.Append(tableProperties1);
            // Four grid columns to match the four cells each row appends: narrow title and wide
            // text for the provider, then the same for the reviewer.
            table1.Append(WordTables.GenerateTableGrid(new string[] { "2200", "4800", "2200", "4800" }));

            // Numbers procedure rows across the whole table and is advanced only for entries whose
            // key is not -1. For keys -1, 5, 7 in that order the labels are "Code", "Procedure
            // Code 1", "Procedure Code 2".
            int diagnosisCount = 1;

            foreach (KeyValuePair<int, LoadVisitData.ProcessedServicesData> item in services)
            {
                LoadVisitData.ProcessedServicesData value = item.Value;


                if (printProcedures)
                {
                    // if both provider and reviewer have procedure text
                    if (value.Provider.procedureText != "" || value.Reviewer.procedureText != "")
                    {
                        TableRow tableProcedures = WordTables.GenerateStandardRow("0", 25, false);

                        String procedure;

                        if (item.Key == -1)
                            procedure = "Code";
                        else
                        {
                            procedure = "Procedure Code " + diagnosisCount;
                            diagnosisCount++;
                        }

                       
                        tableProcedures.Append(WordTables.GenerateProcedureTitleCell("Provider " + procedure, false));
                        tableProcedures.Append(WordTables.GenerateProcedureTextCell(value.GetProcedureText(true), false));
                        tableProcedures.Append(WordTables.GenerateProcedureTitleCell("Reviewer " + procedure, false));
                        tableProcedures.Append(WordTables.GenerateProcedureTextCell(value.GetProcedureText(false), false));
                        table1.Append(tableProcedures);
                    }
                }
                //Diangnosis
                if (printDiagnosis)
                {
                    //if both provider and reviewer have diagnosis
                    if (value.Provider.diagnosisText != null || value.Reviewer.diagnosisText != null)
                    {
                        // The number of diagnosis rows comes from
                        // WordReportUtilities.GetDiagnosisLength. Each side then fills its pair
                        // only while j is inside its own array and otherwise writes a blank pair,
                        // so the reviewer columns never shift left.
                        int count = WordReportUtilities.GetDiagnosisLength(value.Provider.diagnosisText, value.Reviewer.diagnosisText);

                        for (int j = 0; j < count; j++)
                        {

                            TableRow tableModifiers = WordTables.GenerateStandardRow("0", 25, false);

                            // A null array on either side produces blank cells for every row. For
                            // example, with count 3 and a null reviewer array, rows 1-3 show
                            // provider diagnoses 1-3 beside empty reviewer cells.
                            if (value.Provider.diagnosisText != null)
                            //makes sure the provider diagnosis' are printed first
                            {
                                if (j < value.Provider.diagnosisText.Length)
                                {


                                    tableModifiers.Append(WordTables.GenerateDiagnosisTitleCell("Provider Diagnosis " + (j + 1), false));
                                    tableModifiers.Append(WordTables.GenerateDiagnosisTextCell(value.Provider.diagnosisText[j], false));
                                }
                                else
                                {
                                    tableModifiers.Append(WordTables.GenerateDiagnosisTitleCell("", false));
                                    tableModifiers.Append(WordTables.GenerateDiagnosisTextCell("", false));
                                   
                                }

                            }
                            else
                            {
                                tableModifiers.Append(WordTables.GenerateDiagnosisTitleCell("", false));
                                tableModifiers.Append(WordTables.GenerateDiagnosisTextCell("", false));
                            }

                            if (value.Reviewer.diagnosisText != null)
                            //makes sure the reviewer diagnosis' are printed second
                            {
                                if (j < value.Reviewer.diagnosisText.Length)
                                {


                                    tableModifiers.Append(WordTables.GenerateDiagnosisTitleCell("Reviewer Diagnosis " + (j + 1), false));
                                    tableModifiers.Append(WordTables.GenerateDiagnosisTextCell(value.Reviewer.diagnosisText[j], false));
                                }
                                else
                                {
                                    tableModifiers.Append(WordTables.GenerateDiagnosisTitleCell("", false));
                                    tableModifiers.Append(WordTables.GenerateDiagnosisTextCell("", false));

                                }

                            }
                            else
                            {
                                
                                tableModifiers.Append(WordTables.GenerateDiagnosisTitleCell("", false));
                                tableModifiers.Append(WordTables.GenerateDiagnosisTextCell("", false));
                            }
                            table1.Append(tableModifiers);
                        }
                    }
                }

                // Modifier lists are read through Count without null checks, so both sides must
                // hold a list, even an empty one.
                if (printModifers)
                {
                    //if both provider and reviewer have modifiers
                    if (value.Provider.modifiers.Count > 0 || value.Reviewer.modifiers.Count > 0)
                    {
                        int count = 0;

                        // get largest number to loop on
                        if (value.Provider.modifiers.Count >= value.Reviewer.modifiers.Count)
                            count = value.Provider.modifiers.Count;
                        else
                            count = value.Reviewer.modifiers.Count;

                        for (int i = 0; i < count; i++)
                        {
                            TableRow tableModifiers = WordTables.GenerateStandardRow("0", 25, false);

                            if (i < value.Provider.modifiers.Count)
                            {
                                // Modifier labels are the same on both sides ("Modifier n"); only
                                // the column position tells provider and reviewer apart.
                                tableModifiers.Append(WordTables.GenerateModifiersTitleCell("Modifier " + (i + 1)));
                                tableModifiers.Append(WordTables.GenerateModifiersTextCell(value.Provider.modifiers[i]));
                            }
                            else
                            {
                                tableModifiers.Append(WordTables.GenerateModifiersTitleCell(""));
                                tableModifiers.Append(WordTables.GenerateModifiersTextCell(""));
                            }

                            if (i < value.Reviewer.modifiers.Count)
                            {
                                tableModifiers.Append(WordTables.GenerateModifiersTitleCell("Modifier " + (i + 1)));
                                tableModifiers.Append(WordTables.GenerateModifiersTextCell(value.Reviewer.modifiers[i]));
                            }
                            else
                            {
                                tableModifiers.Append(WordTables.GenerateModifiersTitleCell(""));
                                tableModifiers.Append(WordTables.GenerateModifiersTextCell(""));
                            }
                            table1.Append(tableModifiers);
                        }
                    }
                }

            }



            return table1;
           
        }

        // adds visit notes via an RTF string
        public static void AddVisitNotes(RtfOpenXMLConverter rtfConverter, DocumentFormat.OpenXml.Wordprocessing.Body bodyPart, String notes)
        {
            try
            {
                // Build up the RTF document
                IRtfParserListener[] parserListeners = new IRtfParserListener[0];
                IRtfParser rtfParser = RtfParserTool.Parse(rtfConverter.GetPrintableNotesRtf(notes), parserListeners);
                IRtfInterpreterListener[] interpreterListeners = new IRtfInterpreterListener[0];
                IRtfDocument rtfDocument = RtfInterpreterTool.BuildDoc(rtfParser, interpreterListeners);

                rtfConverter.RtfDocument = rtfDocument;
                OpenXmlElement serdElement = rtfConverter.Convert();
                
                // Converted elements are cloned before being appended, because each still has
                // serdElement as its parent and the SDK rejects appending an element that already
                // has one.
                foreach (OpenXmlElement element in serdElement)
                {
                    bodyPart.Append(element.CloneNode(true));
                }

            }
            catch (Exception ex)
            {
                frmError.logException(ex);
                Console.WriteLine(ex.Message);


            }

        }
    }
}
