/*
 * Defines the column layout of the visit-summary DataTable, scores an audited visit, and flags
 * visits as deleted in the database. The three CalculatePoints overloads run the same deduction
 * sequence on different inputs: an entity row with typed preferences, a DataRow shaped by
 * GetVisitSummariesSchema with string settings, and a VisitSummariesObjects instance with string
 * settings. Each starts from the possible points (100 unless a positive value is configured) and
 * subtracts penalties for the variance band, an incident-to failure, a "*" teaching code, a
 * reviewer "No Code" against a coded provider, and procedure and diagnosis errors. It then
 * subtracts note-macro points and clamps the result between 0 and the possible points. The DataRow
 * overload reads columns by the names the schema method declares, so renaming a column there
 * changes what scoring sees.
 */
using Mibemex.DataAccess.Office.PointPreferences;
using Mibemex.DataAccess.Office.VisitMaster;
using OfficeServer;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Linq;
using System.Xml.Linq;

namespace Mibemex.DataAccess.Office.VisitSummaries
{
    public partial class clsVisitSummaries
    {
        /// <summary>
        /// Builds an empty table whose column order matches the trailing index comments, so
        /// inserting or removing a column shifts every later index. The DataRow overload of
        /// CalculatePoints looks up "Var", "Provider Code", "Reviewer Code", "IT", "TP",
        /// "ProceduresTotal", "ProceduresAccurate", "DiagnosisTotal", "DiagnosisAccurate" and
        /// "issuesAndRecommendations" by exact name, so those names and types must stay as declared
        /// here.
        /// </summary>
        private DataTable GetVisitSummariesSchema()
        {
            DataTable Table = new DataTable();
            AddDTColumn(Table, "Pat. ID", typeof(string));//0
            AddDTColumn(Table, "Patient", typeof(string));//1           
            AddDTColumn(Table, "DOB", typeof(DateTime));//2
            AddDTColumn(Table, "Reviewer", typeof(string));//3
            AddDTColumn(Table, "Original Reviewer", typeof(string));//4
            AddDTColumn(Table, "Visit Dt.", typeof(DateTime));//5
            AddDTColumn(Table, "Audit Dt.", typeof(DateTime));//6
            AddDTColumn(Table, "Provider", typeof(string));//7
            AddDTColumn(Table, "Requester", typeof(string));//8
            AddDTColumn(Table, "Additional Provider", typeof(string));//9
            AddDTColumn(Table, "Service Type", typeof(string));//10
            AddDTColumn(Table, "SubService Type", typeof(string));//11
            AddDTColumn(Table, "Reviewer Code", typeof(string));//12
            AddDTColumn(Table, "Provider Code", typeof(string));//13
            AddDTColumn(Table, "Var", typeof(string));//14
            AddDTColumn(Table, "DC", typeof(string));//15
            AddDTColumn(Table, "IT", typeof(string));//16
            AddDTColumn(Table, "Diff", typeof(string));//17
            AddDTColumn(Table, "Resident", typeof(string));//18
            AddDTColumn(Table, "Specialty", typeof(string));//19
            AddDTColumn(Table, "TP", typeof(string));//20
            // From here some columns get a caption that differs from the column name; lookups by
            // name use the first argument, and the caption is only the display text.
            AddDTColumn(Table, "SplitShared", typeof(string), "Split/Shared"); //21
            AddDTColumn(Table, "ProviderFee", typeof(string), "Provider Fee");//22
            AddDTColumn(Table, "UserFee", typeof(string), "Reviewer Fee");//23
            AddDTColumn(Table, "UserRVU", typeof(string), "User RVU");//24
            AddDTColumn(Table, "ProviderRVU", typeof(string), "Provider RVU");//25
            AddDTColumn(Table, "History", typeof(string));//26
            AddDTColumn(Table, "Exam", typeof(string));//27
            AddDTColumn(Table, "Decision", typeof(string));//28
            // These count columns are typed int, and the DataRow scoring overload unboxes the
            // procedure and diagnosis counts directly, so rows fed to it need real integers there
            // rather than DBNull.
            AddDTColumn(Table, "DiagnosisAccurate", typeof(int), "Diagnosis Accurate");//29
            AddDTColumn(Table, "DiagnosisTotal", typeof(int), "Diagnosis Total");//30
            AddDTColumn(Table, "Modifier Total", typeof(int));//31
            AddDTColumn(Table, "Modifier Accurate", typeof(int));//32
            AddDTColumn(Table, "Office", typeof(string));//33
            AddDTColumn(Table, "Payor", typeof(string));//34
            AddDTColumn(Table, "Points", typeof(int));//35
            AddDTColumn(Table, "PossiblePoints", typeof(int));//36
            AddDTColumn(Table, "AuditedDocumentName", typeof(string), "Audited Document Name");//37
            AddDTColumn(Table, "VisitID", typeof(int), "Visit ID");//38
            AddDTColumn(Table, "Fee Schedule", typeof(string));//39
            AddDTColumn(Table, "Stat", typeof(string));//40
            AddDTColumn(Table, "Revision Dt.", typeof(DateTime));//41
            AddDTColumn(Table, "Notes", typeof(string));//42
            // Columns typed as collections, documents or arbitrary classes simply hold object
            // references in the row; the DataTable does not convert them.
            AddDTColumn(Table, "NoteMacros", typeof(IQueryable<OfficeServer.NoteMacros>));//43
            AddDTColumn(Table, "issuesAndRecommendations", typeof(string));//44
            AddDTColumn(Table, "MacroNames", typeof(HashSet<string>));//45
            AddDTColumn(Table, "VisitMasterID", typeof(string));//46
            AddDTColumn(Table, "ChildVisitID", typeof(string));//47
            AddDTColumn(Table, "ParentVisitID", typeof(string));//48
            AddDTColumn(Table, "OfficeID", typeof(string));//49
            AddDTColumn(Table, "PatientID", typeof(string));//50
            AddDTColumn(Table, "ProviderID", typeof(string));//51
            AddDTColumn(Table, "RequestingProviderID", typeof(string));//52
            // "UserProc" and "User Proc", like "ReviewerDx" and "Reviewer Dx" further down, are
            // separate columns, because a single space makes the names differ.
            AddDTColumn(Table, "Additional Provider ID", typeof(string));//53
            AddDTColumn(Table, "FeeScheduleID", typeof(string));//54
            AddDTColumn(Table, "ResidentID", typeof(string));//55
            AddDTColumn(Table, "PayorID", typeof(string));//56
            AddDTColumn(Table, "ReviewerID", typeof(string));//57
            AddDTColumn(Table, "AuditedDocumentID", typeof(string));//58
            AddDTColumn(Table, "ProceduresTotal", typeof(int));//59
            AddDTColumn(Table, "ProceduresAccurate", typeof(int));//60
            AddDTColumn(Table, "Revision", typeof(int));//61
            AddDTColumn(Table, "DecisionTypeID", typeof(int));//62
            AddDTColumn(Table, "Risks", typeof(byte[]));//63
            AddDTColumn(Table, "Procedures", typeof(XDocument));//64
            AddDTColumn(Table, "Diagnosis", typeof(XDocument));//65
            // The last two columns carry the whole source objects, so a row can be taken back to
            // its summary object or master data without re-querying.
            AddDTColumn(Table, "TimeTypeID", typeof(byte));//66
            AddDTColumn(Table, "Provider Mod", typeof(string));//67
            AddDTColumn(Table, "Reviewer Mod", typeof(string));//68
            AddDTColumn(Table, "Provider Proc", typeof(string));//69
            AddDTColumn(Table, "Provider Dx", typeof(string));//70
            AddDTColumn(Table, "Reviewer Dx", typeof(string));//71
            AddDTColumn(Table, "UserProc", typeof(string));//72
            AddDTColumn(Table, "User Proc", typeof(string));//73
            AddDTColumn(Table, "ProviderProc", typeof(string));//74
            AddDTColumn(Table, "User Proc Mod", typeof(string));//75
            AddDTColumn(Table, "Provider Proc Mod", typeof(string));//76
            AddDTColumn(Table, "ExamTypeId", typeof(int));//77
            AddDTColumn(Table, "SpecialtyID", typeof(string));//78
            AddDTColumn(Table, "ReviewerDx", typeof(string));//79
            AddDTColumn(Table, "ProviderDx", typeof(string));//80
            AddDTColumn(Table, "Problem Level", typeof(string));//81
            AddDTColumn(Table, "Data Level", typeof(string));//82
            AddDTColumn(Table, "Risk Level", typeof(string));//83
            AddDTColumn(Table, "Gender", typeof(string));//84
            AddDTColumn(Table, "VisitSummariesObject", typeof(VisitSummariesObjects));//85
            AddDTColumn(Table, "Data", typeof(clsVisitMasterData));//86
            return Table;
        }

        /// <summary>
        /// Adds one typed column and sets its caption when one is given; without a caption, ADO.NET
        /// shows the column name as the caption. Adding a name that already exists in the table
        /// throws DuplicateNameException.
        /// </summary>
        private void AddDTColumn(DataTable dt, string Name, Type type, string caption = null)
        {
            if (caption != null)
            {
                DataColumn c = new DataColumn(Name, type);
                c.Caption = caption;
                dt.Columns.Add(c);
            }
            else
            {
                dt.Columns.Add(new DataColumn(Name, type));
            }
        }


        /// <summary>
        /// Calculate Points
        /// </summary>
        /// <returns></returns>
        public static int CalculatePoints(clsPointPreferencesData PPData, OfficeServer.VisitMaster _row, String Variance = null)
        {
            // Points is the running score and _Points the ceiling. When PPData is null, only the
            // note-macro deduction and the clamping below apply, so the result is 100 minus macro
            // points, bounded to 0..100.
            int Points = 100;
            int _Points = 100;


            if (PPData != null)
            {
                // PercentagesXML must be well-formed XML with a root "Percentages" element;
                // otherwise parsing or the element lookups below throw. It is parsed again on
                // every call.
                XDocument xDoc = XDocument.Parse(PPData.PercentagesXML);
                if (xDoc.Element("Percentages").Elements("PossiblePoints").Count() > 0)
                {
                    // Only the first PossiblePoints element is read, and a zero or negative value
                    // falls back to 100; for example, 80 gives a scale of 80, while 0 or -5 gives
                    // 100.
                    _Points = (int)DataConversion.ToInteger(xDoc.Element("Percentages").Element("PossiblePoints").Value);
                    if (_Points <= 0)
                    {
                        _Points = 100;
                    }
                }
                // The score starts at the full possible points, and _Points is kept unchanged as
                // the upper cap applied at the end.
                Points = _Points;
                int Pt = 0;

                // An explicit Variance argument wins; null means the stored final variance is
                // used.
                if (Variance == null)
                {
                    Variance = _row.VisitFinal.Variance;
                }

                // An empty variance, whether passed in or stored, is derived again from the
                // provider and reviewer codes, so passing "" forces that derivation.
                if (String.IsNullOrEmpty(Variance)) { Variance = ReadVariance(Variance, 
                    _row.VisitFinal.ProviderCode, _row.VisitFinal.UserCode); }

                bool? iMatch = _row.MetIncidentToRequirements;
                string tCode = _row.TeachingCode;
                string comparedA = _row.VisitFinal.ProviderCode;
                string comparedB = _row.VisitFinal.UserCode;

                // Maps the variance band to its configured deduction, and a negative configured
                // value counts as 0. Any other string, such as "0" or an unknown code, leaves Pt
                // at 0. Example: Variance "-2", VarianceNegative2 = 15 and possible points 100
                // give 85 after this step.
                switch (Variance)
                {
                    case "1":
                        if (PPData.VariancePositive1 < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VariancePositive1;
                        }
                        break;
                    case "2":
                        if (PPData.VariancePositive2 < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VariancePositive2;
                        }
                        break;
                    case "3":
                        if (PPData.VariancePositive3 < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VariancePositive3;
                        }
                        break;
                    case "4":
                        if (PPData.VariancePositive4 < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VariancePositive4;
                        }
                        break;
                    case "5":
                        if (PPData.VariancePositive5 < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VariancePositive5;
                        }
                        break;
                    case "-1":
                        if (PPData.VarianceNegative1 < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VarianceNegative1;
                        }
                        break;
                    case "-2":
                        if (PPData.VarianceNegative2 < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VarianceNegative2;
                        }
                        break;
                    case "-3":
                        if (PPData.VarianceNegative3 < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VarianceNegative3;
                        }
                        break;
                    case "-4":
                        if (PPData.VarianceNegative4 < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VarianceNegative4;
                        }
                        break;
                    case "-5":
                        if (PPData.VarianceNegative5 < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VarianceNegative5;
                        }
                        break;
                    // "WC" is matched as an exact, case-sensitive string, like every label in this
                    // switch.
                    case "WC":
                        if (PPData.VarianceWrongCategory < 0)
                        {
                            Pt = 0;
                        }
                        else
                        {
                            Pt = PPData.VarianceWrongCategory;
                        }
                        break;
                }

                Points = Points - Pt;

                // This is a comparison on a nullable bool, so an unknown (null) incident-to result
                // takes no deduction; only an explicit false does.
                if (iMatch == false)
                {
                    Points -= PPData.IT < 0 ? 0 : PPData.IT;
                }

                // The teaching-code penalty applies only when the code is exactly "*".
                if (tCode == "*")
                {
                    Points -= PPData.TP < 0 ? 0 : PPData.TP;
                }

                // The penalty applies only when the provider has a code and the reviewer recorded
                // "No Code". The amount comes from a NoCode element in the percentages XML, not
                // from a PPData property, and an absent element means no deduction.
                if ((comparedA != "No Code" && comparedB == "No Code"))
                {
                    int NoCode = 0;
                    if (xDoc.Element("Percentages").Element("NoCode") != null)
                    {
                        // Only -1 is treated as "off" here, whereas the other penalties in this
                        // overload skip any negative setting; the final clamp still bounds the
                        // result.
                        NoCode = (int)DataConversion.ToInteger(xDoc.Element("Percentages").Element("NoCode").Value.ToString());
                        Points -= NoCode == -1 ? 0 : NoCode;
                    }
                }

                var vProcsDoc = _row.VisitProcedures;
                // The procedure and diagnosis counts come from the final visit record; inaccurate
                // items are total minus accurate.
                int ptot = _row.VisitFinal.ProcedureTotal;
                int pacc = _row.VisitFinal.ProcedureAccurate;

                int dtot = _row.VisitFinal.DiagnosisTotal;
                int dacc = _row.VisitFinal.DiagnosisAccurate;

                // In per-item mode, each inaccurate procedure costs the configured error value.
                // For example, ProcedureError 5 with 4 total and 2 accurate deducts 10, while the
                // single-penalty branch would deduct 5 once.
                if (PPData.IndividualProcedure)
                {
                    Points -= (PPData.ProcedureError < 0 ? 0 : PPData.ProcedureError)
                        * (ptot - pacc);
                }
                else
                {
                    // In single-penalty mode, any shortfall, however large, costs the configured
                    // value exactly once.
                    if (pacc < ptot)
                    {
                        Points -= PPData.ProcedureError < 0 ? 0 : PPData.ProcedureError;
                    }
                }

                // Diagnosis errors follow the same per-item or single-penalty rule as procedures,
                // switched by their own flag.
                if (PPData.IndividualDiagnosis)
                {
                    Points -= (PPData.DiagnosisError < 0 ? 0 : PPData.DiagnosisError)
                        * (dtot - dacc);
                }
                else
                {
                    if (dacc < dtot)
                    {
                        Points -= PPData.DiagnosisError < 0 ? 0 : PPData.DiagnosisError;
                    }
                }
            }

            // Note macros are deducted even when no point preferences exist, outside the settings
            // block.
            var notesXml = _row.NoteMacros;

            if (notesXml.Any())
            {
                // Only macros with a positive value count; null or negative values are filtered
                // out. For example, macros worth 5, -3 and null deduct 5.
                Points -= notesXml
                    .Where(n => n.MacroPointValue > 0)
                    .Sum(n => n.MacroPointValue) ?? 0;
            }

            // Deductions larger than the scale end at 0 rather than a negative score.
            if (Points < 0)
            {
                Points = 0;
            }

            // The score can rise above the start when a multiplier goes negative, such as accurate
            // counts exceeding totals in per-item mode; this cap brings it back to the possible
            // points.
            if (Points > _Points)
            {
                Points = _Points;
            }

            return Points;
        }

        /// <summary>
        /// Scores a row of the table built by GetVisitSummariesSchema, with settings held as
        /// strings keyed by name. Apart from PossiblePoints, keys are read with the indexer, so a
        /// missing key that a branch reaches throws KeyNotFoundException, and a non-numeric value
        /// passed to int.Parse throws FormatException.
        /// </summary>
        public static int CalculatePoints(Dictionary<string, string> pointsLookup, DataRow _row, String Variance = null)
        {
            int Points = 100;
            int _Points = 100;

            if (pointsLookup != null)
            {
                // PossiblePoints is optional here, and a zero or negative value falls back to 100
                // as in the entity overload.
                if (pointsLookup.ContainsKey("PossiblePoints"))
                {
                    _Points = (int)DataConversion.ToInteger(pointsLookup["PossiblePoints"]);
                    if (_Points <= 0)
                    {
                        _Points = 100;
                    }
                }
                Points = _Points;
                int Pt = 0;

                // A DBNull in "Var" turns into an empty string through ToString, which sends the
                // row to ReadVariance below.
                if (Variance == null)
                {
                    Variance = _row["Var"].ToString();
                }

                if (String.IsNullOrEmpty(Variance)){ Variance = ReadVariance(Variance,
                    _row["Provider Code"].ToString(), _row["Reviewer Code"].ToString()); }

                // The IT column is text: "" (including DBNull) means unknown and takes no penalty,
                // "True" means met, and any other text counts as not met and is penalised.
                bool? iMatch = _row["IT"].ToString() == "" ? default(bool?) : _row["IT"].ToString() == "True" ? true : false;
                string tCode = _row["TP"].ToString();
                string comparedA = _row["Provider Code"].ToString();
                string comparedB = _row["Reviewer Code"].ToString();

                // The same band-to-setting mapping as the entity overload, with an empty setting
                // also meaning no penalty. An unmatched variance leaves Pt at 0.
                switch (Variance)
                {
                    case "1":
                        if (pointsLookup["VariancePositive1"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            // A non-numeric setting throws here instead of being ignored.
                            int x = int.Parse(pointsLookup["VariancePositive1"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "2":
                        if (pointsLookup["VariancePositive2"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VariancePositive2"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "3":
                        if (pointsLookup["VariancePositive3"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VariancePositive3"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "4":
                        if (pointsLookup["VariancePositive4"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VariancePositive4"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "5":
                        if (pointsLookup["VariancePositive5"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VariancePositive5"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "-1":
                        if (pointsLookup["VarianceNegative1"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceNegative1"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "-2":
                        if (pointsLookup["VarianceNegative2"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceNegative2"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "-3":
                        if (pointsLookup["VarianceNegative3"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceNegative3"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "-4":
                        if (pointsLookup["VarianceNegative4"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceNegative4"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "-5":
                        if (pointsLookup["VarianceNegative5"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceNegative5"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "WC":
                        if (pointsLookup["VarianceWrongCategory"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceWrongCategory"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                }

                // Subtracting the variance penalty first keeps the order identical to the other
                // overloads, although the clamping at the end makes the order irrelevant to the
                // final value.
                Points = Points - Pt;

                if (iMatch == false)
                {
                    // A null or empty IT setting or -1 means no penalty; other negative text is
                    // parsed and subtracted as is.
                    Points -= String.IsNullOrEmpty(pointsLookup["IT"]) || int.Parse(pointsLookup["IT"]) == -1 ? 0 : int.Parse(pointsLookup["IT"]);
                }

                if (tCode == "*")
                {
                    // The TP setting is only checked against "", so a null value reaches
                    // int.Parse; -1 means no penalty.
                    Points -= pointsLookup["TP"] == "" || int.Parse(pointsLookup["TP"]) == -1 ? 0 : int.Parse(pointsLookup["TP"]);
                }

                // The same provider-coded versus reviewer "No Code" rule, with the amount taken
                // from the "NoCode" key.
                if ((comparedA != "No Code" && comparedB == "No Code"))
                {
                    int NoCode = 0;
                    // An empty NoCode setting skips the penalty; -1 is also treated as off after
                    // conversion.
                    if (pointsLookup["NoCode"] != "")
                    {
                        NoCode = (int)DataConversion.ToInteger(pointsLookup["NoCode"]);
                        Points -= NoCode == -1 ? 0 : NoCode;
                    }
                }

                // These casts unbox the cell directly, so each count column must hold an int;
                // DBNull or another type throws InvalidCastException.
                int ptot = (int)_row["ProceduresTotal"];
                int pacc = (int)_row["ProceduresAccurate"];

                int dtot = (int)_row["DiagnosisTotal"];
                int dacc = (int)_row["DiagnosisAccurate"];

                // The per-item flag is on only for the exact text "1"; "true" or "Y" select the
                // single-penalty branch. The error value is skipped when it is "" or the literal
                // text "-1".
                if (pointsLookup["IndividualProcedure"] == "1")
                {
                    Points -= (pointsLookup["ProcedureError"] == "" || pointsLookup["ProcedureError"] == "-1" ? 0 : int.Parse(pointsLookup["ProcedureError"]))
                        * (ptot - pacc);
                }
                else
                {
                    if (pacc < ptot)
                    {
                        Points -= pointsLookup["ProcedureError"] == "" || pointsLookup["ProcedureError"] == "-1" ? 0 : int.Parse(pointsLookup["ProcedureError"]);
                    }
                }

                // Diagnosis uses its own flag and error value, with the same "1" and "-1" text
                // rules as procedures.
                if (pointsLookup["IndividualDiagnosis"] == "1")
                {
                    Points -= (pointsLookup["DiagnosisError"] == "" || pointsLookup["DiagnosisError"] == "-1" ? 0 : int.Parse(pointsLookup["DiagnosisError"]))
                        * (dtot - dacc);
                }
                else
                {
                    if (dacc < dtot)
                    {
                        Points -= pointsLookup["DiagnosisError"] == "" || pointsLookup["DiagnosisError"] == "-1" ? 0 : int.Parse(pointsLookup["DiagnosisError"]);
                    }
                }
            }

            // Macro deductions come from an XML string in the row and apply even without settings.
            // DBNull or an empty string means no macros.
            var notesXmlData = _row["issuesAndRecommendations"].ToString();

            if (notesXmlData != "")
            {
                // The string is expected to be a <table> element of <row> entries; a row-less
                // table deducts nothing.
                var notesXml = XDocument.Parse(notesXmlData);

                // Unlike the entity overload, every row's value is subtracted, including negative
                // ones, which add points back up to the cap. For example, rows with 5 and -2
                // deduct 3.
                foreach (var noteMacro in notesXml.Element("table").Elements("row"))
                {
                    var macroName = noteMacro.Element("macroName").Value;

                    // A missing or empty MacroPointValue counts as 0; otherwise the explicit
                    // XElement cast parses the text as an int and throws if it is not numeric.
                    int macroPoints = noteMacro.Element("MacroPointValue") == null || noteMacro.Element("MacroPointValue").Value == "" ? 0 : (int)noteMacro.Element("MacroPointValue");

                    Points -= macroPoints;
                }
            }

            // The same clamp to 0..possible points as the other overloads.
            if (Points < 0)
            {
                Points = 0;
            }

            if (Points > _Points)
            {
                Points = _Points;
            }

            return Points;
        }


        /// <summary>
        /// Scores an in-memory summary object. Variance is used exactly as given, with no fallback
        /// to stored data or ReadVariance, so null or an unmatched code means no variance penalty.
        /// </summary>
        public static int CalculatePoints(Dictionary<string, string> pointsLookup, VisitSummariesObjects visit, string Variance)
        {
            int Points = 100;
            int _Points = 100;

            if (pointsLookup != null)
            {
                // Points is only moved off 100 when the configured value is positive. A
                // non-positive or absent value leaves both the start and the cap at 100, the same
                // outcome as the other overloads.
                if (pointsLookup.ContainsKey("PossiblePoints"))
                {
                    _Points = (int)DataConversion.ToInteger(pointsLookup["PossiblePoints"]);
                    if (_Points > 0)
                    {
                        Points = _Points;
                    }
                    else
                    {
                        _Points = 100;
                    }
                }
                int Pt = 0;

                // IT and TP come straight from the object, with the same null-means-no-penalty
                // rule for IT and the exact "*" rule for TP.
                bool? iMatch = visit.IT;
                string tCode = visit.TP;
                // A missing VisitFinal yields empty codes, and "" never equals "No Code", so the
                // no-code penalty cannot apply in that case.
                string comparedA = visit.VisitFinal?.ProviderCode ?? string.Empty;
                string comparedB = visit.VisitFinal?.UserCode ?? string.Empty;

                // Same mapping and empty-or-negative-means-zero rule as the DataRow overload.
                switch (Variance)
                {
                    case "1":
                        if (pointsLookup["VariancePositive1"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VariancePositive1"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "2":
                        if (pointsLookup["VariancePositive2"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VariancePositive2"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "3":
                        if (pointsLookup["VariancePositive3"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VariancePositive3"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "4":
                        if (pointsLookup["VariancePositive4"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VariancePositive4"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "5":
                        if (pointsLookup["VariancePositive5"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VariancePositive5"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "-1":
                        if (pointsLookup["VarianceNegative1"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceNegative1"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "-2":
                        if (pointsLookup["VarianceNegative2"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceNegative2"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "-3":
                        if (pointsLookup["VarianceNegative3"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceNegative3"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "-4":
                        if (pointsLookup["VarianceNegative4"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceNegative4"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "-5":
                        if (pointsLookup["VarianceNegative5"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceNegative5"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                    case "WC":
                        if (pointsLookup["VarianceWrongCategory"] == "")
                        {
                            Pt = 0;
                        }
                        else
                        {
                            int x = int.Parse(pointsLookup["VarianceWrongCategory"]);
                            if (x < 0)
                            {
                                Pt = 0;
                            }
                            else
                            {
                                Pt = x;
                            }
                        }
                        break;
                }

                // From here the steps mirror the DataRow overload key for key, including the "1"
                // flags and the "-1" off values.
                Points = Points - Pt;

                if (iMatch == false)
                {
                    Points -= String.IsNullOrEmpty(pointsLookup["IT"]) || int.Parse(pointsLookup["IT"]) == -1 ? 0 : int.Parse(pointsLookup["IT"]);
                }

                if (tCode == "*")
                {
                    Points -= pointsLookup["TP"] == "" || int.Parse(pointsLookup["TP"]) == -1 ? 0 : int.Parse(pointsLookup["TP"]);
                }

                if ((comparedA != "No Code" && comparedB == "No Code"))
                {
                    int NoCode = 0;
                    if (pointsLookup["NoCode"] != "")
                    {
                        NoCode = (int)DataConversion.ToInteger(pointsLookup["NoCode"]);
                        Points -= NoCode == -1 ? 0 : NoCode;
                    }
                }

                // The counts come from the summary object itself rather than from VisitFinal, with
                // the same per-item or single-penalty arithmetic as above.
                int ptot = (int)visit.ProcedureTotal;
                int pacc = (int)visit.ProcedureAccurate;

                int dtot = (int)visit.DiagnosisTotal;
                int dacc = (int)visit.DiagnosisAccurate;

                if (pointsLookup["IndividualProcedure"] == "1")
                {
                    Points -= (pointsLookup["ProcedureError"] == "" || pointsLookup["ProcedureError"] == "-1" ? 0 : int.Parse(pointsLookup["ProcedureError"]))
                        * (ptot - pacc);
                }
                else
                {
                    if (pacc < ptot)
                    {
                        Points -= pointsLookup["ProcedureError"] == "" || pointsLookup["ProcedureError"] == "-1" ? 0 : int.Parse(pointsLookup["ProcedureError"]);
                    }
                }

                if (pointsLookup["IndividualDiagnosis"] == "1")
                {
                    Points -= (pointsLookup["DiagnosisError"] == "" || pointsLookup["DiagnosisError"] == "-1" ? 0 : int.Parse(pointsLookup["DiagnosisError"]))
                        * (dtot - dacc);
                }
                else
                {
                    if (dacc < dtot)
                    {
                        Points -= pointsLookup["DiagnosisError"] == "" || pointsLookup["DiagnosisError"] == "-1" ? 0 : int.Parse(pointsLookup["DiagnosisError"]);
                    }
                }
            }

            // All macro values are summed with no positive-only filter; Sum skips nulls and
            // returns 0 for an empty list, so negative values reduce the deduction. For example, 5
            // and -2 deduct 3.
            int notesXmlData = visit.MacroList.Sum(n => n.MacroPointValue) ?? 0;

            Points -= notesXmlData;

            // Clamps as in the other overloads, so the result always lies between 0 and the
            // possible points.
            if (Points < 0)
            {
                Points = 0;
            }

            if (Points > _Points)
            {
                Points = _Points;
            }

            return Points;
        }

        /// <summary>
        /// Performs a soft delete: each matching VisitMaster row gets its Deleted flag set, and
        /// nothing is removed. Ids that match no row are ignored, duplicates have no extra effect,
        /// and an empty collection saves no changes.
        /// </summary>
        public void MarkDeleted(IEnumerable<string> _VisitID)
        {
            using (efOffice _ef = cls_Office.GetEntity(false))
            {
                // Entity Framework turns Contains on the id collection into a single IN-style
                // query, matching VisitID as strings.
                var visit = _ef.VisitMaster.Where(o => _VisitID.Contains(o.VisitID));

                // Enumerating the query loads and tracks each entity, so setting the flag here
                // marks it as modified for the save below.
                foreach (var v in visit)
                {
                    v.Deleted = true;
                }

                // All flag changes are written in one SaveChanges call before the context is
                // disposed by the using block.
                _ef.SaveChanges();
            }
        }      
    }
}
