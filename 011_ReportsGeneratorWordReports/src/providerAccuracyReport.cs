/*
 * Builds a Word document that reports, office by office, each provider's visits, with each visit's
 * codes, RVUs and points, plus a one-row summary of that provider's totals. CreatePackage stores
 * the report data and fills the page-header column list, then opens the package and calls
 * CreateParts. CreateParts builds the body through GenerateMainDocumentPart1Content and then adds
 * two headers and two footers under fixed relationship ids. Each provider is laid out by
 * GenerateProviderTable and GenerateProviderSummary. The report data and column list are instance
 * state that every later step reads, so CreatePackage must run first and is the only public entry
 * point.
 */
using System;
using System.Collections.Generic;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using System.Linq;

namespace ReportsGenerator.WordReports {
	public class providerAccuracyReport {
		/// <summary>
		/// Set by CreatePackage and read by every generator method, including the header, which
		/// uses it to choose the office title.
		/// </summary>
		providerAccuracyData report;
		/// <summary>
		/// Page-header column titles and widths, rebuilt on each CreatePackage call and read by
		/// GenerateHeaderDefault when each header part is built.
		/// </summary>
		List<WordHeaders.HeaderValues> pageHeaderColumns = new List<WordHeaders.HeaderValues>();

		/// <summary>
		/// Opens a new .docx at filePath and fills it. The using block disposes the package after
		/// CreateParts has saved it, which closes the file even if generation throws partway.
		/// </summary>
		public void CreatePackage(string filePath, providerAccuracyData a) {
			report = a;

			// These widths must stay identical to the visit row widths set in
			// GenerateMainDocumentPart1Content, or the columns will not line up.
			pageHeaderColumns.Clear();
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Patient ID", 10));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Visit Dt.", 5.6f));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Patient", 15.84f));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Rev Code", 5.6f));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("DC", 2.32f));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("TP", 2.32f));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("IT", 2.32f));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Prov Code", 5.6f));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Var", 2.53f));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("ProvRVU", 5.28f));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("UserRVU", 5.28f));
			pageHeaderColumns.Add(new WordHeaders.HeaderValues("Points", 3));

			using (WordprocessingDocument document = WordprocessingDocument.Create(filePath, WordprocessingDocumentType.Document)) {
				CreateParts(document);
			}
		}

		/// <summary>
		/// The order here only matters for ids: rId1 to rId4 must match the HeaderReference and
		/// FooterReference ids written into the section properties. Changing one without the other
		/// leaves the section pointing at a missing part.
		/// </summary>
		private void CreateParts(WordprocessingDocument document) {
			MainDocumentPart mainDocumentPart1 = document.AddMainDocumentPart();
			GenerateMainDocumentPart1Content(mainDocumentPart1);

			// Captured once so both footers show the same timestamp even if generating the first
			// one takes time.
			DateTime creationTime = System.DateTime.Now;

			FooterPart footerPart1 = mainDocumentPart1.AddNewPart<FooterPart>("rId3");
			WordFooter.GenerateFooter(footerPart1, false, report.reportData.displayPageNumbers, creationTime);
			// Relationship ids are scoped to their owning part, so each footer can reuse rId7 for
			// its own image part and rId8 for its logo link without clashing.
			ImagePart imagePart26 = footerPart1.AddNewPart<ImagePart>("image/png", "rId7");
			WordFooter.GenerateFooterImagePart(imagePart26);
			footerPart1.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

			// The default header (rId1) and the first-page header (rId2) get identical content.
			// TitlePage in the section enables the first-page variants, so both must exist.
			HeaderPart headerPart1 = mainDocumentPart1.AddNewPart<HeaderPart>("rId1");
			GenerateHeaderDefault(headerPart1);

			FooterPart footerPart2 = mainDocumentPart1.AddNewPart<FooterPart>("rId4");
			WordFooter.GenerateFooter(footerPart2, false, report.reportData.displayPageNumbers, creationTime);
			ImagePart imagePart27 = footerPart2.AddNewPart<ImagePart>("image/png", "rId7");
			WordFooter.GenerateFooterImagePart(imagePart27);
			footerPart2.AddExternalRelationship("http://schemas.openxmlformats.org/officeDocument/2006/relationships/image", WordReportUtilities.GetLogoImageURI(), "rId8");

			HeaderPart headerPart2 = mainDocumentPart1.AddNewPart<HeaderPart>("rId2");
			GenerateHeaderDefault(headerPart2);

			// Package metadata is set here; the title is derived from the report's title through
			// the shared helper.
			document.PackageProperties.Creator = "MIBEMEX®";
			document.PackageProperties.Title = WordReportParts.PackageTitle(report.reportData.title);


			// Writes the main document XML into its part. The other parts are written when the
			// package is disposed.
			document.MainDocumentPart.Document.Save();
		}

		/// <summary>
		/// Lays out the body: for each office, for each provider, one bordered table that holds the
		/// provider name, the visit rows and the summary. After all offices come the summary
		/// comments, then the section properties, which must be the body's last child.
		/// </summary>
		private void GenerateMainDocumentPart1Content(MainDocumentPart mainDocumentPart1) {
			Document document1 = WordReportParts.GenerateStandardDocument();
			Body body1 = new Body();

			foreach (KeyValuePair<string, DataLoading.OfficeInformation.officeData> kvp in report.officeData.dictOffices) {
				// The office banner is only emitted when there are several offices. With a single
				// office the page header already names it (see GenerateHeaderDefault), so a banner
				// would repeat it.
				if (report.officeData.dictOffices.Count > 1) {
					body1.Append(WordTables.GenerateOfficeTable(kvp.Value, "232369", "D7FCFE"));
					body1.Append(WordParagraphs.GenerateSpaceParagraph());
				}

				foreach (DataLoading.OfficeInformation.ProviderClassVisits providerVisits in kvp.Value.providerVisitList) {
					// The provider visit entry is cast to the totals type to read its precomputed
					// counts and percentages.
					providerAccuracyData.providerTotalsClass totals = (providerAccuracyData.providerTotalsClass)providerVisits;

					// Provider Visit
					Table providerTitleTable = GenerateProviderTable();
					// Table child indexes follow the append order in GenerateProviderTable: 0
					// properties, 1 grid, 2 top row, 3 middle row, 4 bottom row. Inside a row,
					// index 1 is taken to be the cell appended after GenerateStandardRow's own
					// content. So the name goes in the top row's cell, the one with the bottom
					// rule.
					providerTitleTable.ElementAt(2).ElementAt(1).Append(WordParagraphs.GenerateProviderTitleParagraph(new Text {
						Text = totals.providerName
					}, "000000", "DEFADE"));

					// Each visit becomes its own small table stacked inside the middle row's cell.
					// Values must be listed in the same order as the header columns, not just with
					// the same widths. For example, swapping two 2.32 entries would keep the
					// alignment but put the values under the wrong titles.
					foreach (LoadVisitData visit in providerVisits.visitList) {
						List<WordHeaders.HeaderValues> visitValues = new List<WordHeaders.HeaderValues>
						{
							new WordHeaders.HeaderValues(visit.patientID, 10),
							new WordHeaders.HeaderValues(visit.visitDate, 5.6f),
							new WordHeaders.HeaderValues(visit.patient, 15.84f),
							new WordHeaders.HeaderValues(visit.ReviewerCode, 5.6f),
							new WordHeaders.HeaderValues(visit.DC, 2.32f),
							new WordHeaders.HeaderValues(visit.teachingPhysicianCode, 2.32f),
							new WordHeaders.HeaderValues(visit.incidentTo, 2.32f),
							new WordHeaders.HeaderValues(visit.ProviderCode, 5.6f),
							new WordHeaders.HeaderValues(visit.variance, 2.53f),
							new WordHeaders.HeaderValues(visit.providerRVU.ToString(), 5.28f),
							new WordHeaders.HeaderValues(visit.userRVU.ToString(), 5.28f),
							new WordHeaders.HeaderValues(visit.points.ToString(), 3)
						};

						// Row shading is derived from the visit type flags. The third argument is
						// passed as a constant true for this report.
						string color = WordReportUtilities.GetVisitColor(visit.isSickVisit, visit.isPreventativeVisit, true);
						providerTitleTable.ElementAt(3).ElementAt(1).Append(WordTables.GenerateVisitDataTable(visitValues, color));
					}

					// WordprocessingML requires a table cell to end with a paragraph. Without
					// this, the cell would end with the last visit table, and Word can report the
					// file as corrupt.
					providerTitleTable.ElementAt(3).ElementAt(1).Append(WordParagraphs.GenerateStandardParagraph("240", "0", "0"));

					// Copies the provider's totals into the local struct so the summary builder
					// does not depend on the data-loading types. The two display flags choose
					// which optional column groups appear.
					Table summaryTable = GenerateProviderSummary(new CodingTotals {
						visits = totals.totalVisits,
						accuratelyCoded = totals.totalAccuratelyCoded,
						accuratelyCodedPercent = totals.percentAccuratelyCoded,
						providerRVUs = totals.providerRVUs,
						userRVUs = totals.userRVUs,
						pointsAchieved = totals.totalPoints,
						pointsTotal = totals.totalPossiblePoints,
						pointsPercent = totals.percentTotalPoints
					}, (bool)report.reportData.displayWorkRVUTotals, (bool)report.reportData.displayPoints);
					// The summary goes in the bottom row's cell. The paragraph after it is again
					// the required trailing paragraph of a cell that ends with a table.
					providerTitleTable.ElementAt(4).ElementAt(1).Append(summaryTable);
					providerTitleTable.ElementAt(4).ElementAt(1).Append(WordParagraphs.GenerateStandardParagraph("240", "0", "0"));

					// Three spacer paragraphs separate consecutive provider blocks. They also keep
					// tables from touching, since adjacent tables in a body merge into one when
					// Word opens the file.
					body1.Append(providerTitleTable);
					body1.Append(WordParagraphs.GenerateSpaceParagraph());
					body1.Append(WordParagraphs.GenerateSpaceParagraph());
					body1.Append(WordParagraphs.GenerateSpaceParagraph());
				}
			}

			// Summary Comments
			body1.Append(WordParagraphs.GenerateSummaryCommentsTitle());
			// Summary comments appear once, after every office and provider, not per provider.
			body1.Append(WordParagraphs.GenerateSummaryCommentsParagraph(report.summaryComments));

			// SectionProperties
			SectionProperties sectionProperties = new SectionProperties();
			// These ids must equal those passed to AddNewPart in CreateParts: rId1 and rId2
			// headers, rId3 and rId4 footers.
			HeaderReference headerReference1 = new HeaderReference() { Type = HeaderFooterValues.Default, Id = "rId1" };
			HeaderReference headerReference2 = new HeaderReference() { Type = HeaderFooterValues.First, Id = "rId2" };
			FooterReference footerReference1 = new FooterReference() { Type = HeaderFooterValues.Default, Id = "rId3" };
			FooterReference footerReference2 = new FooterReference() { Type = HeaderFooterValues.First, Id = "rId4" };
			// Sizes are in twips (1/1440 inch): 12240 x 15840 is 8.5 x 11 inch portrait. With
			// 720-twip side margins the usable width is 12240 - 1440 = 10800, which the provider
			// table's 10600-twip grid fits within.
			PageSize pageSize1 = new PageSize() { Width = 12240U, Height = 15840U, Orient = PageOrientationValues.Portrait };
			// Top and bottom margins are 432 twips (0.3 inch) and the sides 720 (0.5 inch). Header
			// and footer sit 720 twips from the page edge.
			PageMargin pageMargin1 = new PageMargin() { Top = 432, Right = 720U, Bottom = 432, Left = 720U, Header = 720U, Footer = 720U };
			TitlePage titlePage = new TitlePage();

			// The schema fixes the child order of section properties: header and footer
			// references, then page size, then margins, then title page. Appending in another
			// order produces an invalid document.
			sectionProperties.Append(headerReference1);
			sectionProperties.Append(headerReference2);
			sectionProperties.Append(footerReference1);
			sectionProperties.Append(footerReference2);
			sectionProperties.Append(pageSize1);
			sectionProperties.Append(pageMargin1);
			sectionProperties.Append(titlePage);

			body1.Append(sectionProperties);
			document1.Append(body1);
			mainDocumentPart1.Document = document1;
		}

		/// <summary>
		/// Builds an empty one-column shell with three rows that the caller fills by index: name in
		/// the first, visits in the second, summary in the third. Rows must stay in this order and
		/// count, or the ElementAt lookups land in the wrong place.
		/// </summary>
		private Table GenerateProviderTable() {
			Table providerTitleTable = new Table();

			TableGrid providerTitleTableGrid = new TableGrid();
			GridColumn providerTitleTableColumn = new GridColumn { Width = "10600" };
			providerTitleTableGrid.Append(providerTitleTableColumn);

			TableProperties tableProperties = new TableProperties();
			tableProperties.Append(new TableStyle { Val = "TableGrid" });
			// Pct widths are in fiftieths of a percent, so 5000 is 100% of the text width.
			tableProperties.Append(new TableWidth { Width = "5000", Type = TableWidthUnitValues.Pct });
			tableProperties.Append(new TableJustification { Val = TableRowAlignmentValues.Left });
			// Only the outer border is drawn, in grey. Internal separation comes from the top
			// cell's bottom rule set below.
			tableProperties.Append(WordTables.GenerateOutsideTableBorders("808080", 8));
			tableProperties.Append(WordTables.GenerateZeroDefaultMargins());
			tableProperties.Append(new TableLook {
				Val = "04A0",
				FirstRow = false,
				LastRow = false,
				FirstColumn = false,
				LastColumn = false,
				NoHorizontalBand = true,
				NoVerticalBand = true
			});

			TableRow topEmptyRow = WordTables.GenerateStandardRow("0", 240, false);
			TableCell topEmptyCell = WordTables.GenerateStandardCell("5000");
			// Only the bottom edge of the top cell is drawn, making a rule under the provider
			// name. The other sides are explicitly nil so the table's own settings are overridden
			// for this cell.
			topEmptyCell.TableCellProperties.TableCellBorders = new TableCellBorders {
				TopBorder = new TopBorder { Val = BorderValues.Nil },
				LeftBorder = new LeftBorder { Val = BorderValues.Nil },
				BottomBorder = new BottomBorder { Val = BorderValues.Single, Color = "404040", ThemeTint = "BF", Size = 12, Space = 0 },
				RightBorder = new RightBorder { Val = BorderValues.Nil }
			};
			topEmptyRow.Append(topEmptyCell);
			TableRow providerRow = WordTables.GenerateStandardRow("0", 240, false);
			providerRow.Append(WordTables.GenerateStandardCell("5000"));
			// The bottom row is taller (500 versus 240) and takes a different third flag from the
			// other two. It holds the summary table.
			TableRow bottomEmptyRow = WordTables.GenerateStandardRow("0", 500, true);
			bottomEmptyRow.Append(WordTables.GenerateStandardCell("5000"));

			providerTitleTable.Append(tableProperties);
			providerTitleTable.Append(providerTitleTableGrid);
			providerTitleTable.Append(topEmptyRow);
			providerTitleTable.Append(providerRow);
			providerTitleTable.Append(bottomEmptyRow);

			return providerTitleTable;
		}

		/// <summary>
		/// Value holder for one provider's summary. Percentages are stored already computed;
		/// nothing here derives them from the counts.
		/// </summary>
		struct CodingTotals {
			public int visits;
			public int accuratelyCoded;
			public int pointsAchieved;
			public int pointsTotal;
			public float pointsPercent;
			public double providerRVUs;
			public double userRVUs;
			public float accuratelyCodedPercent;

		}

		/// <summary>
		/// Emits a single-row table of label and value cell pairs. The first five cells (visits
		/// label and value, accurately coded label, value and percent) are always present, four RVU
		/// cells are added when showRVUs is set, and two points cells when showPoints is set. With
		/// both set there are 11 cells, one per grid column.
		/// </summary>
		private static Table GenerateProviderSummary(CodingTotals totals, bool showRVUs, bool showPoints) {
			Table providerTransposeSummaryTable = new Table();

			// Create the Table Properties for the Table
			TableProperties tableProperties_Summary = new TableProperties();
			// 4850 fiftieths of a percent is 97% of the containing cell's width, right-justified,
			// so the summary sits slightly inset from the left.
			tableProperties_Summary.Append(new TableWidth { Width = "4850", Type = TableWidthUnitValues.Pct });
			tableProperties_Summary.Append(new TableJustification { Val = TableRowAlignmentValues.Right });
			tableProperties_Summary.Append(new TableCellSpacing { Width = "0", Type = TableWidthUnitValues.Dxa });
			tableProperties_Summary.Append(WordTables.GenerateNoTableBorders());
			tableProperties_Summary.Append(WordTables.GenerateZeroDefaultMargins());
			tableProperties_Summary.Append(new TableLook {
				Val = "0600",
				FirstRow = false,
				LastRow = false,
				FirstColumn = false,
				LastColumn = false,
				NoHorizontalBand = true,
				NoVerticalBand = true
			});

			providerTransposeSummaryTable.Append(tableProperties_Summary);
			// The 11 grid widths add to 10598 twips. The per-cell widths passed below add to
			// 420+290+664+250+415 = 2039 for the fixed cells, plus 1664 for the RVU cells and 1300
			// for the points cells, 5003 in all when every group is shown.
			providerTransposeSummaryTable.Append(WordTables.GenerateTableGrid("890", "615", "1407", "528", "880", "1231", "706", "969", "617", "788", "1967"));

			TableRow providerTransposeSummaryTableRow = WordTables.GenerateStandardRow("0", 200, false);

			// Visits
			Paragraph providerVisitsParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
			// Assumes GenerateStandardParagraph returns a paragraph with ParagraphProperties
			// already attached. If it returned none, this line would throw. Labels are
			// right-aligned and values centered throughout.
			ParagraphProperties providerVisitsParagraphProperties = providerVisitsParagraph.ParagraphProperties;
			providerVisitsParagraphProperties.Justification = new Justification { Val = JustificationValues.Right };

			TableCell providerVisitsLabelCell = WordTables.GenerateStandardCell("420");

			Run providerVisitsLabelRun = WordReportParts.GenerateStandardRun("17", true, "232369");
			// Preserve keeps leading and trailing spaces in the text instead of letting Word
			// collapse them.
			providerVisitsLabelRun.Append(new Text {
				Space = SpaceProcessingModeValues.Preserve,
				Text = "Total Visits:"
			});

			providerVisitsParagraph.Append(providerVisitsLabelRun);
			providerVisitsLabelCell.Append(providerVisitsParagraph);
			providerTransposeSummaryTableRow.Append(providerVisitsLabelCell);


			// The variables are reused for the value cell. Each cell still gets a fresh paragraph,
			// because an element can only have one parent.
			providerVisitsParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
			providerVisitsParagraphProperties = providerVisitsParagraph.ParagraphProperties;
			providerVisitsParagraphProperties.Justification = new Justification { Val = JustificationValues.Center };

			TableCell providerVisitsDataCell = WordTables.GenerateStandardCell("290");

			Run providerVisitsDataRun = WordReportParts.GenerateStandardRun("17", true, "232369");
			providerVisitsDataRun.Append(new Text {
				Space = SpaceProcessingModeValues.Preserve,
				Text = totals.visits.ToString()
			});

			providerVisitsParagraph.Append(providerVisitsDataRun);
			providerVisitsDataCell.Append(providerVisitsParagraph);
			providerTransposeSummaryTableRow.Append(providerVisitsDataCell);


			// Accurately coded
			Paragraph accuratelyCodedParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
			ParagraphProperties accuratelyCodedProperties = accuratelyCodedParagraph.ParagraphProperties;
			accuratelyCodedProperties.Justification = new Justification { Val = JustificationValues.Right };

			TableCell accuratelyCodedLabelCell = WordTables.GenerateStandardCell("664");

			Run accuratelyCodedLabelRun = WordReportParts.GenerateStandardRun("17", true, "232369");
			accuratelyCodedLabelRun.Append(new Text {
				Space = SpaceProcessingModeValues.Preserve,
				Text = "Accurately Coded:"
			});

			accuratelyCodedParagraph.Append(accuratelyCodedLabelRun);
			accuratelyCodedLabelCell.Append(accuratelyCodedParagraph);
			providerTransposeSummaryTableRow.Append(accuratelyCodedLabelCell);

			accuratelyCodedParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
			accuratelyCodedProperties = accuratelyCodedParagraph.ParagraphProperties;
			accuratelyCodedProperties.Justification = new Justification { Val = JustificationValues.Center };

			TableCell accuratelyCodedDataCell = WordTables.GenerateStandardCell("250");

			Run accuratelyCodedDataRun = WordReportParts.GenerateStandardRun("17", true, "232369");
			accuratelyCodedDataRun.Append(new Text {
				Space = SpaceProcessingModeValues.Preserve,
				Text = totals.accuratelyCoded.ToString()
			});

			accuratelyCodedParagraph.Append(accuratelyCodedDataRun);
			accuratelyCodedDataCell.Append(accuratelyCodedParagraph);
			providerTransposeSummaryTableRow.Append(accuratelyCodedDataCell);

			Paragraph accuratelyCodedPercentParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
			ParagraphProperties accuratelyCodedPercentProperties = accuratelyCodedPercentParagraph.ParagraphProperties;
			accuratelyCodedPercentProperties.Justification = new Justification { Val = JustificationValues.Center };

			TableCell accuratelyCodedPercentDataCell = WordTables.GenerateStandardCell("415");

			Run accuratelyCodedPercentDataRun = WordReportParts.GenerateStandardRun("17", true, "232369");
			// The percent is formatted with default float ToString in the current culture,
			// unrounded. For example, 87.5 prints as "87.5%", and in a comma-decimal culture as
			// "87,5%".
			accuratelyCodedPercentDataRun.Append(new Text {
				Space = SpaceProcessingModeValues.Preserve,
				Text = totals.accuratelyCodedPercent.ToString() + "%"
			});

			accuratelyCodedPercentParagraph.Append(accuratelyCodedPercentDataRun);
			accuratelyCodedPercentDataCell.Append(accuratelyCodedPercentParagraph);
			providerTransposeSummaryTableRow.Append(accuratelyCodedPercentDataCell);

			// Display the RVU columns
			if (showRVUs) {
				// Provider RVUs
				Paragraph providerRVUsParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				ParagraphProperties providerRVUsProperties = providerRVUsParagraph.ParagraphProperties;
				providerRVUsProperties.Justification = new Justification { Val = JustificationValues.Right };

				TableCell providerRVUsLabelCell = WordTables.GenerateStandardCell("581", 2);

				Run providerRVUsLabelRun = WordReportParts.GenerateStandardRun("17", true, "232369");
				providerRVUsLabelRun.Append(new Text {
					Space = SpaceProcessingModeValues.Preserve,
					Text = "Provider RVUs:"
				});

				providerRVUsParagraph.Append(providerRVUsLabelRun);
				providerRVUsLabelCell.Append(providerRVUsParagraph);
				providerTransposeSummaryTableRow.Append(providerRVUsLabelCell);

				providerRVUsParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				providerRVUsProperties = providerRVUsParagraph.ParagraphProperties;
				providerRVUsProperties.Justification = new Justification { Val = JustificationValues.Center };

				TableCell providerRVUsDataCell = WordTables.GenerateStandardCell("335", 2);

				Run providerRVUsDataRun = WordReportParts.GenerateStandardRun("17", true, "232369");
				// RVU doubles use default ToString, so a total such as 12.3 may print with many
				// decimal digits if the sum carries floating-point error.
				providerRVUsDataRun.Append(new Text {
					Space = SpaceProcessingModeValues.Preserve,
					Text = totals.providerRVUs.ToString()
				});

				providerRVUsParagraph.Append(providerRVUsDataRun);
				providerRVUsDataCell.Append(providerRVUsParagraph);
				providerTransposeSummaryTableRow.Append(providerRVUsDataCell);

				// User RVUs
				Paragraph userRVUsParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				ParagraphProperties userRVUsProperties = userRVUsParagraph.ParagraphProperties;
				userRVUsProperties.Justification = new Justification { Val = JustificationValues.Right };

				TableCell userRVUsLabelCell = WordTables.GenerateStandardCell("457", 2);

				Run userRVUsLabelRun = WordReportParts.GenerateStandardRun("17", true, "232369");
				userRVUsLabelRun.Append(new Text {
					Space = SpaceProcessingModeValues.Preserve,
					Text = "User RVUs:"
				});

				userRVUsParagraph.Append(userRVUsLabelRun);
				userRVUsLabelCell.Append(userRVUsParagraph);
				providerTransposeSummaryTableRow.Append(userRVUsLabelCell);

				userRVUsParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				userRVUsProperties = userRVUsParagraph.ParagraphProperties;
				userRVUsProperties.Justification = new Justification { Val = JustificationValues.Center };

				TableCell userRVUsDataCell = WordTables.GenerateStandardCell("291", 2);

				Run userRVUsDataRun = WordReportParts.GenerateStandardRun("17", true, "232369");
				userRVUsDataRun.Append(new Text {
					Space = SpaceProcessingModeValues.Preserve,
					Text = totals.userRVUs.ToString()
				});

				userRVUsParagraph.Append(userRVUsDataRun);
				userRVUsDataCell.Append(userRVUsParagraph);
				providerTransposeSummaryTableRow.Append(userRVUsDataCell);
			}

			if (showPoints) {
				// Points
				Paragraph pointsParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				ParagraphProperties pointsProperties = pointsParagraph.ParagraphProperties;
				pointsProperties.Justification = new Justification { Val = JustificationValues.Right };

				TableCell pointsLabelCell = WordTables.GenerateStandardCell("372", 2);

				Run pointsLabelRun = WordReportParts.GenerateStandardRun("17", true, "232369");
				pointsLabelRun.Append(new Text {
					Space = SpaceProcessingModeValues.Preserve,
					Text = "Points:"
				});

				pointsParagraph.Append(pointsLabelRun);
				pointsLabelCell.Append(pointsParagraph);
				providerTransposeSummaryTableRow.Append(pointsLabelCell);

				pointsParagraph = WordParagraphs.GenerateStandardParagraph("200", "0", "0");
				pointsProperties = pointsParagraph.ParagraphProperties;
				pointsProperties.Justification = new Justification { Val = JustificationValues.Center };

				TableCell pointsDataCell = WordTables.GenerateStandardCell("928", 2);

				Run pointsDataRun = WordReportParts.GenerateStandardRun("17", true, "232369");
				// Shows achieved out of possible with the percentage. For example, 45, 50 and 90
				// give "45 / 50 (90%)".
				pointsDataRun.Append(new Text {
					Space = SpaceProcessingModeValues.Preserve,
					Text = totals.pointsAchieved.ToString() + " / " + totals.pointsTotal.ToString() + " (" + totals.pointsPercent.ToString() + "%)"
				});

				pointsParagraph.Append(pointsDataRun);
				pointsDataCell.Append(pointsParagraph);
				providerTransposeSummaryTableRow.Append(pointsDataCell);
			}

			// Every cell is appended to one row, so the whole summary is a single line. The
			// optional groups simply leave the trailing grid columns unused when they are hidden.
			providerTransposeSummaryTable.Append(providerTransposeSummaryTableRow);
			return providerTransposeSummaryTable;
		}

		// Generates content of headerPart1.
		private void GenerateHeaderDefault(HeaderPart headerPart2) {
			// Builds one header that is used for both header parts, despite the parameter name.
			// The Ignorable list names w14 and wp14, so both prefixes must stay declared below or
			// readers will reject the part.
			Header header1 = new Header() { MCAttributes = new MarkupCompatibilityAttributes() { Ignorable = "w14 wp14" } };
			header1.AddNamespaceDeclaration("wpc", "http://schemas.microsoft.com/office/word/2010/wordprocessingCanvas");
			header1.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");
			header1.AddNamespaceDeclaration("o", "urn:schemas-microsoft-com:office:office");
			header1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
			header1.AddNamespaceDeclaration("m", "http://schemas.openxmlformats.org/officeDocument/2006/math");
			header1.AddNamespaceDeclaration("v", "urn:schemas-microsoft-com:vml");
			header1.AddNamespaceDeclaration("wp14", "http://schemas.microsoft.com/office/word/2010/wordprocessingDrawing");
			header1.AddNamespaceDeclaration("wp", "http://schemas.openxmlformats.org/drawingml/2006/wordprocessingDrawing");
			header1.AddNamespaceDeclaration("w10", "urn:schemas-microsoft-com:office:word");
			header1.AddNamespaceDeclaration("w", "http://schemas.openxmlformats.org/wordprocessingml/2006/main");
			header1.AddNamespaceDeclaration("w14", "http://schemas.microsoft.com/office/word/2010/wordml");
			header1.AddNamespaceDeclaration("wpg", "http://schemas.microsoft.com/office/word/2010/wordprocessingGroup");
			header1.AddNamespaceDeclaration("wpi", "http://schemas.microsoft.com/office/word/2010/wordprocessingInk");
			header1.AddNamespaceDeclaration("wne", "http://schemas.microsoft.com/office/word/2006/wordml");
			header1.AddNamespaceDeclaration("wps", "http://schemas.microsoft.com/office/word/2010/wordprocessingShape");

			// Office title choice: several offices give a fixed "Multiple Offices" title, and a
			// set single-office id looks that office up in the dictionary. Otherwise a generic
			// "Office" label is used. The lookup throws if onlyOfficeID is not a key of
			// dictOffices.
			if (report.officeData.dictOffices.Count > 1)
				header1.Append(WordHeaders.GenerateOfficeHeaderTable("Multiple Offices", report.reportData));
			else if (report.officeData.onlyOfficeID != null)
				header1.Append(WordHeaders.GenerateOfficeHeaderTable(report.officeData.dictOffices[report.officeData.onlyOfficeID], report.reportData));
			else
				header1.Append(WordHeaders.GenerateOfficeHeaderTable("Office", report.reportData));

			header1.Append(WordParagraphs.GenerateSpaceParagraph());

			// The column-title table lives in the header so it repeats on every page above the
			// visit rows. It is built from pageHeaderColumns, which CreatePackage must fill before
			// CreateParts runs.
			header1.Append(WordHeaders.GeneratePageHeaderTable(pageHeaderColumns));

			header1.Append(WordParagraphs.GenerateSpaceParagraph());

			// Assigning the Header root ties this content to the given part. It is written out
			// when the package is saved and closed.
			headerPart2.Header = header1;
		}
	}
}
