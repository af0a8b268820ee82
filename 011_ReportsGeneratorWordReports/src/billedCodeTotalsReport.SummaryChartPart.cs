/*
 * Builds a single-series clustered column chart of fee differences per billed code and stores it
 * as the chart XML of a Word chart part. The method walks the GraphData list once. Each codeTitle
 * goes into the category string cache and each feeDifference into the numeric cache, at matching
 * indices. The series is then wired into a bar chart whose category and value axes refer to each
 * other through fixed axis ids. Chart titles and data labels come from the WordCharts helpers, and
 * the finished ChartSpace is assigned to the part only as the last step.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ReportsGenerator.WordReports
{
    public partial class billedCodeTotalsReport
    {
        /// <summary>
        /// Reads feeDifferenceCodes.Count directly, so the list must not be null. An empty list
        /// gives both caches a point count of 0 and no points. The Sheet1 formulas are fixed text.
        /// The points the chart shows come from the caches filled from the list.
        /// </summary>
        private void GenerateSummaryChartPartContent(ChartPart part, List<GraphData> feeDifferenceCodes)
        {
            DocumentFormat.OpenXml.Drawing.Charts.ChartSpace chartSpace = new DocumentFormat.OpenXml.Drawing.Charts.ChartSpace();
            // Declaring the c, a and r prefixes on the root lets every chart, drawing and
            // relationship element below serialize under these short prefixes.
            chartSpace.AddNamespaceDeclaration("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
            chartSpace.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            chartSpace.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");

            // Readers that understand the c14 namespace take the choice and apply style 102. Other
            // readers fall back to the standard style 2.
            AlternateContent alternateContent1 = new AlternateContent();
            alternateContent1.AddNamespaceDeclaration("mc", "http://schemas.openxmlformats.org/markup-compatibility/2006");

            AlternateContentChoice alternateContentChoice1 = new AlternateContentChoice() { Requires = "c14" };
            alternateContentChoice1.AddNamespaceDeclaration("c14", "http://schemas.microsoft.com/office/drawing/2007/8/2/chart");
            DocumentFormat.OpenXml.Office2010.Drawing.Charts.Style style1 = new DocumentFormat.OpenXml.Office2010.Drawing.Charts.Style() { Val = (byte)102 };

            alternateContentChoice1.Append(style1);

            AlternateContentFallback alternateContentFallback1 = new AlternateContentFallback();
            DocumentFormat.OpenXml.Drawing.Charts.Style style2 = new DocumentFormat.OpenXml.Drawing.Charts.Style() { Val = (byte)2 };

            alternateContentFallback1.Append(style2);

            alternateContent1.Append(alternateContentChoice1);
            alternateContent1.Append(alternateContentFallback1);
            DocumentFormat.OpenXml.Drawing.Charts.Chart chart1 = new DocumentFormat.OpenXml.Drawing.Charts.Chart();

            PlotArea plotArea1 = new PlotArea();
            BarChart barChart1 = new BarChart();
            BarChartSeries barChartSeries1 = new BarChartSeries();
            CategoryAxisData categoryAxisData1 = new CategoryAxisData();

            // Both indices start at 0 and rise together, so the i-th title and the i-th value
            // share index i. For example, three items give indices 0, 1 and 2 with a point count
            // of 3.
            UInt32Value pointIndex = 0;
            UInt32Value numericIndex = 0;
            var numericPointCount = (UInt32)feeDifferenceCodes.Count;

            StringReference stringReference1 = new StringReference();
            Formula formula1 = new Formula();
            formula1.Text = "Sheet1!$B$1:$U$1";
            StringCache stringCache1 = new StringCache();
            PointCount pointCount1 = new PointCount() { Val = numericPointCount };

            // The point count goes in before any points, which are added later by the loop,
            // because the count element comes first inside the cache.
            stringCache1.Append(pointCount1);
            stringReference1.Append(formula1);

            Values values1 = new Values();
            NumberReference numberReference1 = new NumberReference();
            Formula formula2 = new Formula();
            formula2.Text = "Sheet1!$B$2:$U$2";
            numberReference1.Append(formula2);
            NumberingCache numberingCache1 = new NumberingCache();
            FormatCode formatCode1 = new FormatCode();
            // Dollar format with two decimals and negatives in parentheses. For example, -1234.5
            // displays as ($1,234.50) wherever the cached format is used.
            formatCode1.Text = "$#,##0.00_);($#,##0.00)";
            PointCount pointCount2 = new PointCount() { Val = numericPointCount };

            // The format code must come before the point count, and both must come before the
            // points that the loop appends.
            numberingCache1.Append(formatCode1);
            numberingCache1.Append(pointCount2);
            foreach (var item in feeDifferenceCodes)
            {
                StringPoint ptStr1 = new StringPoint() { Index = pointIndex };
                StringPoint stringPoint1 = ptStr1;
                // The NumericValue class is the SDK's c:v value element, which holds the text of
                // string points as well as numeric ones.
                stringPoint1.Append(new NumericValue() { Text = item.codeTitle });
                stringCache1.Append(stringPoint1);
                pointIndex += 1;

                NumericPoint numericPoint = new NumericPoint() { Index = numericIndex };
                NumericPoint numericPoint1 = numericPoint;
                // The value is written with the invariant culture, so a system with a comma decimal
                // separator still yields a cached value that parses as a chart number; the cache
                // expects invariant formatting.
                numericPoint1.Append(new NumericValue() { Text = Convert.ToString(item.feeDifference, System.Globalization.CultureInfo.InvariantCulture) });
                numberingCache1.Append(numericPoint1);
                numericIndex += 1;
            }
            // The string cache is attached after its formula and only once the loop has filled it,
            // which keeps the formula-then-cache element order.
            stringReference1.Append(stringCache1);
            categoryAxisData1.Append(stringReference1);

            numberReference1.Append(numberingCache1);
            values1.Append(numberReference1);
            ChartShapeProperties chartShapeProperties1 = new ChartShapeProperties();

            DocumentFormat.OpenXml.Drawing.Outline outline1 = new DocumentFormat.OpenXml.Drawing.Outline();
            SolidFill solidFill1 = new SolidFill();

            // Outlines every bar in the theme's Text1 scheme color.
            solidFill1.Append(new SchemeColor() { Val = SchemeColorValues.Text1, });
            outline1.Append(solidFill1);
            chartShapeProperties1.Append(outline1);

            // Index and order 0 identify this as the first and only series in the chart.
            barChartSeries1.Append(new Index() { Val = (UInt32Value)0U });
            barChartSeries1.Append(new Order() { Val = (UInt32Value)0U });
            barChartSeries1.Append(chartShapeProperties1);
            // False keeps negative fee differences drawn with the same fill as positive ones
            // instead of an inverted one.
            barChartSeries1.Append(new InvertIfNegative() { Val = false });
            barChartSeries1.Append(WordCharts.GenerateStandardDataLabels(true));

            // Category data is appended before values, as the series element requires.
            barChartSeries1.Append(categoryAxisData1);
            barChartSeries1.Append(values1);
            barChart1.Append(new BarDirection() { Val = BarDirectionValues.Column });
            barChart1.Append(new BarGrouping() { Val = BarGroupingValues.Clustered });
            // With a single series, true gives each bar its own color.
            barChart1.Append(new VaryColors() { Val = true });

            barChart1.Append(barChartSeries1);
            barChart1.Append(WordCharts.GenerateStandardDataLabels(true));
            barChart1.Append(new GapWidth() { Val = (UInt16Value)25U });
            // These two ids tie the bar chart to the category axis (64490112) and the value axis
            // (83066880). The same numbers reappear as each axis's AxisId and CrossingAxis, so
            // changing one means changing all matching uses.
            barChart1.Append(new AxisId() { Val = (UInt32Value)64490112U });
            barChart1.Append(new AxisId() { Val = (UInt32Value)83066880U });

            CategoryAxis categoryAxis1 = new CategoryAxis();
            Scaling scaling1 = new Scaling();
            scaling1.Append(new Orientation() { Val = OrientationValues.MinMax });

            MajorGridlines majorGridlines1 = new MajorGridlines();
            ChartShapeProperties chartShapeProperties2 = new ChartShapeProperties();
            DocumentFormat.OpenXml.Drawing.Outline outline2 = new DocumentFormat.OpenXml.Drawing.Outline();

            // The gridline element is present but its outline has no fill, so no vertical
            // gridlines are drawn.
            outline2.Append(new NoFill());
            chartShapeProperties2.Append(outline2);
            majorGridlines1.Append(chartShapeProperties2);
            Title title1 = WordCharts.GenerateChartTitle("Billed CPT");

            Layout layout1 = new Layout();
            ManualLayout manualLayout1 = new ManualLayout();
            manualLayout1.Append(new LeftMode() { Val = LayoutModeValues.Edge });
            manualLayout1.Append(new TopMode() { Val = LayoutModeValues.Edge });
            // Edge mode makes Left and Top fractions of the chart area. About 0.436 across and
            // 0.936 down puts the axis title near the bottom, close to horizontal centre.
            manualLayout1.Append(new Left() { Val = 0.43561068999920566D });
            manualLayout1.Append(new Top() { Val = 0.9363521920871003D });

            layout1.Append(manualLayout1);
            // Set through the Layout property so the element lands at its required position inside
            // the title.
            title1.Layout = layout1;

            ChartShapeProperties chartShapeProperties3 = new ChartShapeProperties();

            DocumentFormat.OpenXml.Drawing.Outline outline3 = new DocumentFormat.OpenXml.Drawing.Outline();
            SolidFill solidFill2 = new SolidFill();
            // Draws the category axis line in Accent6 darkened to 75% luminance (75000 in
            // thousandths of a percent).
            SchemeColor schemeColor1 = new SchemeColor(new LuminanceModulation() { Val = 75000 }) { Val = SchemeColorValues.Accent6 };

            solidFill2.Append(schemeColor1);
            outline3.Append(solidFill2);
            chartShapeProperties3.Append(outline3);

            TextProperties textProperties1 = new TextProperties();

            Paragraph paragraph1 = new Paragraph();
            ParagraphProperties paragraphProperties1 = new ParagraphProperties();

            paragraphProperties1.Append(new DefaultRunProperties());
            paragraph1.Append(paragraphProperties1);
            paragraph1.Append(new EndParagraphRunProperties() { Language = "en-US" });

            // Rotation is in 60000ths of a degree, so -5400000 is -90 degrees. The tick labels run
            // vertically, which lets long code titles fit under narrow bars.
            textProperties1.Append(new BodyProperties() { Rotation = -5400000, Vertical = TextVerticalValues.Horizontal, Anchor = TextAnchoringTypeValues.Center, AnchorCenter = true });
            textProperties1.Append(new ListStyle());
            textProperties1.Append(paragraph1);
            categoryAxis1.Append(new AxisId() { Val = (UInt32Value)64490112U });
            categoryAxis1.Append(scaling1);
            categoryAxis1.Append(new Delete() { Val = false });

            categoryAxis1.Append(new AxisPosition() { Val = AxisPositionValues.Bottom });
            categoryAxis1.Append(majorGridlines1);
            categoryAxis1.Append(title1);
            categoryAxis1.Append(new MajorTickMark() { Val = TickMarkValues.None });
            categoryAxis1.Append(new MinorTickMark() { Val = TickMarkValues.None });
            // Low places the labels at the bottom of the plot area rather than at the zero line.
            // Labels therefore stay clear of bars that fall below zero.
            categoryAxis1.Append(new TickLabelPosition() { Val = TickLabelPositionValues.Low });
            categoryAxis1.Append(chartShapeProperties3);
            categoryAxis1.Append(textProperties1);
            categoryAxis1.Append(new CrossingAxis() { Val = (UInt32Value)83066880U });
            categoryAxis1.Append(new Crosses() { Val = CrossesValues.AutoZero });
            categoryAxis1.Append(new AutoLabeled() { Val = false });
            categoryAxis1.Append(new LabelAlignment() { Val = LabelAlignmentValues.Center });
            categoryAxis1.Append(new LabelOffset() { Val = (UInt16Value)1U });
            // Skips of 1 show every category label and tick mark, even when labels crowd.
            categoryAxis1.Append(new TickLabelSkip() { Val = 1 });
            categoryAxis1.Append(new TickMarkSkip() { Val = 1 });
            categoryAxis1.Append(new NoMultiLevelLabels() { Val = false });
            ValueAxis valueAxis1 = new ValueAxis();
            Scaling scaling2 = new Scaling();
            scaling2.Append(new Orientation() { Val = OrientationValues.MinMax });

            MajorGridlines majorGridlines2 = new MajorGridlines();
            ChartShapeProperties chartShapeProperties4 = new ChartShapeProperties();
            DocumentFormat.OpenXml.Drawing.Outline outline4 = new DocumentFormat.OpenXml.Drawing.Outline();

            outline4.Append(new PresetDash() { Val = PresetLineDashValues.SystemDash });
            chartShapeProperties4.Append(outline4);
            majorGridlines2.Append(chartShapeProperties4);

            ChartShapeProperties chartShapeProperties5 = new ChartShapeProperties();
            DocumentFormat.OpenXml.Drawing.Outline outline5 = new DocumentFormat.OpenXml.Drawing.Outline();

            outline5.Append(new PresetDash() { Val = PresetLineDashValues.SystemDash });
            chartShapeProperties5.Append(outline5);

            valueAxis1.Append(new AxisId() { Val = (UInt32Value)83066880U });
            valueAxis1.Append(scaling2);
            valueAxis1.Append(new Delete() { Val = false });
            valueAxis1.Append(new AxisPosition() { Val = AxisPositionValues.Left });
            valueAxis1.Append(majorGridlines2);
            valueAxis1.Append(WordCharts.GenerateChartTitle("Sum of Fee Differences"));
            // Whole-dollar format with negatives in parentheses. SourceLinked false makes the axis
            // use this format instead of the two-decimal format in the cache.
            valueAxis1.Append(new NumberingFormat() { FormatCode = "\"$\"#,##0_);\\(\"$\"#,##0\\)", SourceLinked = false });
            valueAxis1.Append(new MajorTickMark() { Val = TickMarkValues.Outside });
            valueAxis1.Append(new MinorTickMark() { Val = TickMarkValues.None });
            valueAxis1.Append(new TickLabelPosition() { Val = TickLabelPositionValues.NextTo });
            valueAxis1.Append(chartShapeProperties5);
            valueAxis1.Append(new CrossingAxis() { Val = (UInt32Value)64490112U });
            // Places the value axis at category 1, the first category on the crossing category
            // axis.
            valueAxis1.Append(new CrossesAt() { Val = 1D });
            // Between centres each bar between tick marks instead of on them.
            valueAxis1.Append(new CrossBetween() { Val = CrossBetweenValues.Between });

            Layout layout2 = new Layout();
            ManualLayout manualLayout2 = new ManualLayout();
            // Inner makes the fractions describe the plot area excluding tick labels. Left 0.126
            // plus width 0.846 spans to about 0.971 of the chart width. Top 0.111 plus height
            // 0.701 ends at about 0.812, which leaves room below for the rotated labels and the
            // axis title at 0.936.
            manualLayout2.Append(new LayoutTarget() { Val = LayoutTargetValues.Inner });
            manualLayout2.Append(new LeftMode() { Val = LayoutModeValues.Edge });
            manualLayout2.Append(new TopMode() { Val = LayoutModeValues.Edge });
            manualLayout2.Append(new Left() { Val = 0.12552012248468938D });
            manualLayout2.Append(new Top() { Val = 0.11114875175486784D });
            manualLayout2.Append(new Width() { Val = 0.845574074074074D });
            manualLayout2.Append(new Height() { Val = 0.7013130205544242D });

            layout2.Append(manualLayout2);

            DocumentFormat.OpenXml.Drawing.Charts.ShapeProperties shapeProperties1 = new DocumentFormat.OpenXml.Drawing.Charts.ShapeProperties();
            // No fill and no outline make the plot area background and border transparent.
            shapeProperties1.Append(new NoFill());

            shapeProperties1.Append(new DocumentFormat.OpenXml.Drawing.Outline(new NoFill()));
            // Plot area children go in schema order: layout, chart, axes, then shape properties.
            plotArea1.Append(layout2);
            plotArea1.Append(barChart1);
            plotArea1.Append(categoryAxis1);
            plotArea1.Append(valueAxis1);
            plotArea1.Append(shapeProperties1);
            chart1.Append(WordCharts.GenerateChartTitle("Billed CPT Fee Differences"));

            // False keeps the chart title appended just above from being treated as deleted.
            chart1.Append(new AutoTitleDeleted() { Val = false });
            chart1.Append(plotArea1);
            chart1.Append(new PlotVisibleOnly() { Val = true });
            // Missing values show as gaps rather than as zero-height bars.
            chart1.Append(new DisplayBlanksAs() { Val = DisplayBlanksAsValues.Gap });
            chart1.Append(new ShowDataLabelsOverMaximum() { Val = false });

            // Points by relationship id rId1 to the chart part's external data. AutoUpdate false
            // keeps the cached values instead of refreshing them from that source.
            ExternalData externalData1 = new ExternalData() { Id = "rId1" };
            externalData1.Append(new AutoUpdate() { Val = false });

            // ChartSpace children are appended in schema order: rounded corners, style, chart,
            // then external data.
            chartSpace.Append(new RoundedCorners() { Val = false });
            chartSpace.Append(alternateContent1);
            chartSpace.Append(chart1);
            chartSpace.Append(externalData1);
            // Assigning the root only after the whole tree is built means the part receives the
            // complete chart in a single step.
            part.ChartSpace = chartSpace;
        }

    }
}
