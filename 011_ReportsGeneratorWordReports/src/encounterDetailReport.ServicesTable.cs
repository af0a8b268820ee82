using ReportsGenerator.DataLoading;


using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {

        /// <summary>
        /// Builds one four-column table for a visit: each service contributes a procedure row, then
        /// one row per diagnosis index, then one row per modifier index. Provider cells are always
        /// the left pair and reviewer cells the right pair, so every row appends exactly four cells
        /// to match the grid.
        /// </summary>
        Table GenerateServicesTable(encounterDetailData.visitStruct visit)
        {
            // Create an empty table.
            Table table = new Table();

            // Create a TableProperties object and specify its border information.
            TableProperties tblProp = new TableProperties(
                new TableWidth()
                {
                    Width = "4910",
                    Type = TableWidthUnitValues.Pct
                },
                new TableJustification() { Val = TableRowAlignmentValues.Center },
                new TableCellSpacing()
                {
                    Width = "14",
                    Type = TableWidthUnitValues.Dxa
                },
                WordTables.GenerateNoTableBorders(),
                new TableLayout()
                {
                    Type = TableLayoutValues.Fixed
                },
                WordTables.GenerateZeroDefaultMargins(),
                new TableLook() { Val = "0600" }

                );

            // Append the TableProperties object to the empty table.
            table.Append(tblProp);

            // Create a TableGrid object and specify its column information.

            table.Append(
                WordTables.GenerateTableGrid(new String[] { "1800", "3530", "1800", "3530" })
                );

            // Numbers only real service rows; the comparison row (key -1) does not advance it, so
            // labels start at 1 whatever position the comparison entry holds in the iteration.
            int procedureCount = 1;
            foreach (KeyValuePair<int, LoadVisitData.ProcessedServicesData> data in visit.services)
            {
                LoadVisitData.ProcessedServicesData servTemp = data.Value;

                // Each row must be built fresh per iteration; reusing one row object would attach
                // the same element to the table twice.
                var row = WordTables.GenerateStandardRow("14", 200, false);
                // Order of the cells for comparison row: Provider Procedure, Prov Procedure Text, Rev Procedure, Rev Procedure Text

                if (data.Key == -1)
                {
                    // This would be the comparison row
                    if (servTemp.Provider.procedureText.Length > 1 || servTemp.Reviewer.procedureText.Length > 1)
                    {
                        // In this case, there is no procedure code - we need to make the codes appear as just text
                        row.Append(WordTables.GenerateProcedureTitleCell("Provider Code", true));
                        // The comparison row reads procedureText directly, while service rows go
                        // through GetProcedureText; a length test above 1 means a single-character
                        // text is treated as nothing to flag and gets blank labels.
                        row.Append(WordTables.GenerateProcedureTextCell(servTemp.Provider.procedureText, true));
                        row.Append(WordTables.GenerateProcedureTitleCell("Reviewer Code", true));
                        row.Append(WordTables.GenerateProcedureTextCell(servTemp.Reviewer.procedureText, true));
                        table.Append(row);
                    }
                    else
                    {
                        // In this case, the comparison row is empty because it's not an egregious case
                        row.Append(WordTables.GenerateProcedureTitleCell("", true));
                        // The texts are still written even with blank labels, so the cell count
                        // stays at four and columns stay aligned.
                        row.Append(WordTables.GenerateProcedureTextCell(servTemp.Provider.procedureText, true));
                        row.Append(WordTables.GenerateProcedureTitleCell("", true));
                        row.Append(WordTables.GenerateProcedureTextCell(servTemp.Reviewer.procedureText, true));
                        table.Append(row);
                    }

                }
                else
                {
                    // These would be service rows
                    row.Append(WordTables.GenerateProcedureTitleCell("Provider Proc. Code " + procedureCount, true));
                    // true selects the provider side and false the reviewer side, matching the
                    // left and right column pairs.
                    row.Append(WordTables.GenerateProcedureTextCell(servTemp.GetProcedureText(true), true));
                    row.Append(WordTables.GenerateProcedureTitleCell("Reviewer Proc. Code " + procedureCount, true));
                    row.Append(WordTables.GenerateProcedureTextCell(servTemp.GetProcedureText(false), true));
                    table.Append(row);
                    procedureCount++;
                }

                // Row count is the longer of the two diagnosis lists as reported by
                // GetDiagnosisLength; the null checks below keep one side's missing list from
                // failing while the other side still has rows.
                int maxDiagLength = WordReportUtilities.GetDiagnosisLength(servTemp.Provider.diagnosisText, servTemp.Reviewer.diagnosisText);

                for (int i = 0; i < maxDiagLength; i++)
                {
                    var diagRow = WordTables.GenerateStandardRow("14", 200, false);
                    // A null provider list gives blank left cells on every row instead of an
                    // exception.
                    if (servTemp.Provider.diagnosisText != null)
                    {
                        if (i < servTemp.Provider.diagnosisText.Length)
                        {
                            // This is a normal case, provider diag has that index
                            diagRow.Append(WordTables.GenerateDiagnosisTitleCell("Provider Diagnosis " + (i + 1), true));
                            // Labels are 1-based: index 0 prints as Diagnosis 1.
                            diagRow.Append(WordTables.GenerateDiagnosisTextCell(servTemp.Provider.diagnosisText[i], true));
                        }
                        else
                        {
                            // Provider has fewer diagnoses than reviewer; leave the cells blank
                            diagRow.Append(WordTables.GenerateDiagnosisTitleCell("", true));
                            diagRow.Append(WordTables.GenerateDiagnosisTextCell("", true));
                        }

                    }
                    else
                    {
                        diagRow.Append(WordTables.GenerateDiagnosisTitleCell("", true));
                        diagRow.Append(WordTables.GenerateDiagnosisTextCell("", true));
                    }

                    // The reviewer side is checked independently, so each side pads to the longer
                    // list with blank cells. For example, 3 provider and 1 reviewer diagnosis give
                    // 3 rows, with the reviewer pair blank on rows 2 and 3.
                    if (servTemp.Reviewer.diagnosisText != null)
                    {
                        if (i < servTemp.Reviewer.diagnosisText.Length)
                        {
                            // This is a normal case, reviewer diag has that index
                            diagRow.Append(WordTables.GenerateDiagnosisTitleCell("Reviewer Diagnosis " + (i + 1), true));
                            diagRow.Append(WordTables.GenerateDiagnosisTextCell(servTemp.Reviewer.diagnosisText[i], true));
                        }
                        else
                        {
                            // Reviewer has fewer diagnoses than provider; leave the cells blank
                            diagRow.Append(WordTables.GenerateDiagnosisTitleCell("", true));
                            diagRow.Append(WordTables.GenerateDiagnosisTextCell("", true));
                        }

                    }
                    else
                    {
                        diagRow.Append(WordTables.GenerateDiagnosisTitleCell("", true));
                        diagRow.Append(WordTables.GenerateDiagnosisTextCell("", true));
                    }

                    table.Append(diagRow);
                }

                // Deal with Modifiers
                int maxModifierRows = 0;
                // Unlike diagnoses, modifiers are read without a null check, so both modifier
                // collections must be non-null for every service, including the comparison entry.
                // A tie picks the provider count, which is the same number either way.
                if (servTemp.Provider.modifiers.Count >= servTemp.Reviewer.modifiers.Count)
                {
                    maxModifierRows = servTemp.Provider.modifiers.Count;
                }
                else
                {
                    maxModifierRows = servTemp.Reviewer.modifiers.Count;
                }

                // Zero modifiers on both sides adds no modifier rows for this service.
                for (int i = 0; i < maxModifierRows; i++)
                {
                    var modRow = WordTables.GenerateStandardRow("14", 200, false);
                    if (i < servTemp.Provider.modifiers.Count)
                    {
                        // This is a normal case, provider modifier has that index
                        modRow.Append(GenerateModifiersTitleCell("Modifier " + (i + 1)));
                        modRow.Append(GenerateModifiersTextCell(servTemp.Provider.modifiers[i]));
                    }
                    else
                    {
                        // Provider has fewer modifiers than reviewer; leave the cells blank
                        modRow.Append(GenerateModifiersTitleCell(""));
                        modRow.Append(GenerateModifiersTextCell(""));
                    }

                    if (i < servTemp.Reviewer.modifiers.Count)
                    {
                        // This is a normal case, reviewer modifier has that index
                        modRow.Append(GenerateModifiersTitleCell("Modifier " + (i + 1)));
                        modRow.Append(GenerateModifiersTextCell(servTemp.Reviewer.modifiers[i]));
                    }
                    else
                    {
                        // Reviewer has fewer modifiers than provider; leave the cells blank
                        modRow.Append(GenerateModifiersTitleCell(""));
                        modRow.Append(GenerateModifiersTextCell(""));
                    }
                    // Modifier rows follow diagnosis rows of the same service, so rows stay
                    // grouped per service in dictionary iteration order.
                    table.Append(modRow);
                }
            }

            return table;
        }


        
    }
}
