/*
 * Builds the XML of a Word chart that draws one column per provider. Each column is labelled with
 * the provider name and its height is the provider's fee difference. The method fills a string
 * cache of labels and a number cache of values from the same list, in the same order, so point i
 * of both caches describes the same provider. It then joins a category axis and a value axis to
 * the bar chart through a shared pair of axis ids. Finally it places everything in a plot area
 * with a manual layout and sets the finished tree as the root of the given chart part.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Office2010.Drawing.Charts;
using DocumentFormat.OpenXml.Packaging;
using Itenso.Rtf.Interpreter;
using Itenso.Rtf.Support;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;

namespace ReportsGenerator.WordReports
{
    public partial class providerNetFeeTotalsReport
    {
        /// <summary>
        /// Nothing is read back from the part; its chart space is replaced only at the end, after
        /// the whole tree is built. An empty list gives caches with a point count of zero and no
        /// columns. A null list throws when Count is read.
        /// </summary>
        private void GenerateSummaryChartPartContent(ChartPart part, List<GraphData> feeDifferenceCodes)
        {
            // Declaring the c, a and r prefixes on the root lets every chart, drawing and
            // relationship element below it be written with those short prefixes.
            ChartSpace chartSpace1 = new ChartSpace();
            chartSpace1.AddNamespaceDeclaration("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
            chartSpace1.AddNamespaceDeclaration("a", "http://schemas.openxmlformats.org/drawingml/2006/main");
            chartSpace1.AddNamespaceDeclaration("r", "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            // Markup compatibility: a reader that understands the c14 namespace takes the Choice
            // and applies style 102, and any other reader falls back to style 2.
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
            // Each loop has its own zero-based counter, so both caches start at point 0. For
            // providers A, B and C, both caches get points with indexes 0, 1 and 2.
            UInt32Value index1 = (UInt32Value)0U;
            UInt32Value order1 = (UInt32Value)0U;
            // The same count goes into both caches. It matches the number of points appended
            // because both loops walk the same list once.
            uint ptCount = (uint)feeDifferenceCodes.Count;
            StringReference stringReference1 = new StringReference();
            DocumentFormat.OpenXml.Drawing.Charts.Formula formula1 = new DocumentFormat.OpenXml.Drawing.Charts.Formula();
            // The formula names the workbook cells the labels belong to, while what Word draws
            // comes from the cache appended after it.
            formula1.Text = "Sheet1!$B$1:$U$1";
            StringCache stringCache1 = new StringCache();
            PointCount pointCount1 = new PointCount() { Val = ptCount };
            stringCache1.Append(pointCount1);
            stringReference1.Append(formula1);
            foreach (GraphData feeDifferenceCode in feeDifferenceCodes)
            {
                // NumericValue is the SDK class for the plain v element, so it also carries the
                // text of a string point.
                StringPoint stringPoint1 = new StringPoint() { Index = index1 };
                NumericValue numericValue1 = new NumericValue();
                numericValue1.Text = WordReportUtilities.truncateText(feeDifferenceCode.provider, 30); // label of X chart values
                stringPoint1.Append(numericValue1);
                stringCache1.Append(stringPoint1);
                index1 += 1U;

            }

            // The cache is appended after the formula because strRef requires f before strCache.
            // Reversing them gives XML that does not match the schema.
            stringReference1.Append(stringCache1);
            categoryAxisData1.Append(stringReference1);

            NumberReference numberReference1 = new NumberReference();
            DocumentFormat.OpenXml.Drawing.Charts.Formula formula2 = new DocumentFormat.OpenXml.Drawing.Charts.Formula();
            formula2.Text = "Sheet1!$B$2:$U$2";

            DocumentFormat.OpenXml.Drawing.Charts.NumberingCache numberingCache1 = new DocumentFormat.OpenXml.Drawing.Charts.NumberingCache();
           
            DocumentFormat.OpenXml.Drawing.Charts.FormatCode formatCode1 = new DocumentFormat.OpenXml.Drawing.Charts.FormatCode();
            // Positive values show with two decimals and negatives in parentheses: 1234.5 becomes
            // $1,234.50 and -1234.5 becomes ($1,234.50). The _) pads positives by the width of a
            // parenthesis so the digits line up.
            formatCode1.Text = "$#,##0.00_);($#,##0.00)";
            PointCount pointCount2 = new PointCount() { Val = ptCount };
            numberingCache1.Append(formatCode1);
            numberingCache1.Append(pointCount2);
            foreach (GraphData feeDifferenceCode in feeDifferenceCodes)
            {
                NumericPoint numericPoint1 = new NumericPoint() { Index = order1 };
                NumericValue numericValue2 = new NumericValue();
                // The value goes in through ToString with the invariant culture, so the cached
                // number always uses a period as the decimal mark and parses as a chart number.
                numericValue2.Text = feeDifferenceCode.feeDifference.ToString(System.Globalization.CultureInfo.InvariantCulture);
                numericPoint1.Append(numericValue2);
                numberingCache1.Append(numericPoint1);

                order1 += 1U;
            }

            numberReference1.Append(formula2);
            numberReference1.Append(numberingCache1);

            DocumentFormat.OpenXml.Drawing.Charts.Values values1 = new DocumentFormat.OpenXml.Drawing.Charts.Values();

            values1.Append(numberReference1);

            ChartShapeProperties chartShapeProperties1 = new ChartShapeProperties();
            // The series outline uses the theme's Text1 colour, so every column gets an edge in
            // the document's main text colour.
            DocumentFormat.OpenXml.Drawing.Outline outline3 = new DocumentFormat.OpenXml.Drawing.Outline();

            SolidFill solidFill4 = new SolidFill();
            SchemeColor schemeColor3 = new SchemeColor() { Val = SchemeColorValues.Text1 };

            solidFill4.Append(schemeColor3);

            outline3.Append(solidFill4);

            chartShapeProperties1.Append(outline3);
            // This is a second name for the same series object; all appends below go to the one
            // series created earlier.
            BarChartSeries barChartSeries2 = barChartSeries1;
            // Index and order 0 mark this as the chart's only series.
            barChartSeries2.Append(new Index() { Val = (UInt32Value)0U });
            barChartSeries2.Append(new Order() { Val = (UInt32Value)0U });
            barChartSeries2.Append(chartShapeProperties1);
            // With false, columns for negative values keep their normal fill instead of switching
            // to an inverted one.
            barChartSeries2.Append(new InvertIfNegative() { Val = false });

            // Data labels are set on the series and again on the bar chart. Each append sits where
            // the schema sequence expects it: series dLbls before cat and val, chart dLbls after
            // ser.
            barChartSeries2.Append(WordCharts.GenerateStandardDataLabels(true));
            barChartSeries2.Append(categoryAxisData1);
            barChartSeries2.Append(values1);

            // Column direction draws vertical bars. VaryColors gives each point of the single
            // series its own colour instead of one colour for the whole series.
            barChart1.Append(new BarDirection() { Val = BarDirectionValues.Column });
            barChart1.Append(new BarGrouping() { Val = BarGroupingValues.Clustered });
            barChart1.Append(new VaryColors() { Val = true });
            barChart1.Append(barChartSeries2);
            barChart1.Append(WordCharts.GenerateStandardDataLabels(true));
            // The gap between columns is 25 percent of a column's width, which keeps the columns
            // wide.
            barChart1.Append(new GapWidth() { Val = (UInt16Value)25U });

            // These two ids must equal the AxisId of the category axis and of the value axis built
            // below. Each axis names the other in CrossingAxis, and changing one id without the
            // others detaches the axes from the chart.
            barChart1.Append(new AxisId() { Val = (UInt32Value)64490112U });
            barChart1.Append(new AxisId() { Val = (UInt32Value)83066880U });

            CategoryAxis categoryAxis1 = new CategoryAxis();
            Scaling scaling1 = new Scaling();
            DocumentFormat.OpenXml.Drawing.Charts.Orientation orientation1 = new DocumentFormat.OpenXml.Drawing.Charts.Orientation() { Val = OrientationValues.MinMax };

            scaling1.Append(orientation1);

            // The category gridlines element is present, but its NoFill outline makes the lines
            // invisible.
            MajorGridlines majorGridlinesX1 = new MajorGridlines();
            ChartShapeProperties ChartShapeProperties2 = new ChartShapeProperties();

            DocumentFormat.OpenXml.Drawing.Outline outline2 = new DocumentFormat.OpenXml.Drawing.Outline();
            outline2.Append(new NoFill());

            ChartShapeProperties2.Append(outline2);

            majorGridlinesX1.Append(ChartShapeProperties2);
            ChartShapeProperties chartShapeProperties2 = new ChartShapeProperties();
            DocumentFormat.OpenXml.Drawing.Outline outline1 = new DocumentFormat.OpenXml.Drawing.Outline();

            SolidFill solidFill1 = new SolidFill();
            SchemeColor schemeColor1 = new SchemeColor() { Val = SchemeColorValues.Accent6 };
            // DrawingML percentages are in thousandths, so 75000 is 75 percent luminance. This
            // gives a darker shade of Accent6 for the category axis line.
            LuminanceModulation luminanceModulation1 = new LuminanceModulation() { Val = 75000 };

            schemeColor1.Append(luminanceModulation1);

            solidFill1.Append(schemeColor1);

            outline1.Append(solidFill1);

            chartShapeProperties2.Append(outline1);
            TextProperties textProperties1 = new TextProperties();
            DocumentFormat.OpenXml.Drawing.Paragraph paragraph1 = new DocumentFormat.OpenXml.Drawing.Paragraph();
            ParagraphProperties paragraphProperties1 = new ParagraphProperties();
            paragraphProperties1.Append(new DefaultRunProperties());

            paragraph1.Append(paragraphProperties1);
            paragraph1.Append(new EndParagraphRunProperties() { Language = "en-US" });

            // Angles are in 60000ths of a degree, so -5400000 / 60000 turns the provider labels by
            // -90 degrees, reading bottom to top.
            textProperties1.Append(new BodyProperties() { Rotation = -5400000, Vertical = TextVerticalValues.Horizontal, Anchor = TextAnchoringTypeValues.Center, AnchorCenter = true });
            textProperties1.Append(new ListStyle());
            textProperties1.Append(paragraph1);
            // The axis children are appended in schema order: axId, scaling, delete, axPos,
            // gridlines, tick marks, tickLblPos, spPr, txPr, crossAx, crosses, then the label
            // settings.
            categoryAxis1.Append(new AxisId() { Val = (UInt32Value)64490112U });
            categoryAxis1.Append(scaling1);
            categoryAxis1.Append(new Delete() { Val = false });
            categoryAxis1.Append(new AxisPosition() { Val = AxisPositionValues.Bottom });
            categoryAxis1.Append(majorGridlinesX1);
            categoryAxis1.Append(new MajorTickMark() { Val = TickMarkValues.None });
            categoryAxis1.Append(new MinorTickMark() { Val = TickMarkValues.None });
            // Low places the provider names at the low end of the value axis. When some columns
            // fall below zero, the names stay under the plot instead of sitting on the zero line
            // among the bars.
            categoryAxis1.Append(new TickLabelPosition() { Val = TickLabelPositionValues.Low });
            categoryAxis1.Append(chartShapeProperties2);
            categoryAxis1.Append(textProperties1);
            categoryAxis1.Append(new CrossingAxis() { Val = (UInt32Value)83066880U });
            categoryAxis1.Append(new Crosses() { Val = CrossesValues.AutoZero });
            categoryAxis1.Append(new AutoLabeled() { Val = false });
            categoryAxis1.Append(new LabelAlignment() { Val = LabelAlignmentValues.Center });
            categoryAxis1.Append(new LabelOffset() { Val = (UInt16Value)1U });
            categoryAxis1.Append(new TickLabelSkip() { Val = 1 });
            categoryAxis1.Append(new TickMarkSkip() { Val = 1 });
            categoryAxis1.Append(new NoMultiLevelLabels() { Val = false });

            ValueAxis valueAxis1 = new ValueAxis();
            Scaling scaling2 = new Scaling();
            DocumentFormat.OpenXml.Drawing.Charts.Orientation orientation3 = new DocumentFormat.OpenXml.Drawing.Charts.Orientation() { Val = OrientationValues.MinMax };

            scaling2.Append(orientation3);

            MajorGridlines majorGridlinesY1 = new MajorGridlines();
            ChartShapeProperties chartShapeProperties4 = new ChartShapeProperties();

            DocumentFormat.OpenXml.Drawing.Outline outline4 = new DocumentFormat.OpenXml.Drawing.Outline();
            // The value gridlines and the value axis line both use the system dash, so they draw
            // as dashed lines.
            PresetDash presetDash1 = new PresetDash() { Val = PresetLineDashValues.SystemDash };

            outline4.Append(presetDash1);

            chartShapeProperties4.Append(outline4);

            majorGridlinesY1.Append(chartShapeProperties4);
            ChartShapeProperties chartShapeProperties3 = new ChartShapeProperties();

            DocumentFormat.OpenXml.Drawing.Outline outline5 = new DocumentFormat.OpenXml.Drawing.Outline();
            PresetDash presetDash2 = new PresetDash() { Val = PresetLineDashValues.SystemDash };

            outline5.Append(presetDash2);

            chartShapeProperties3.Append(outline5);
            valueAxis1.Append(new AxisId() { Val = (UInt32Value)83066880U });
            valueAxis1.Append(scaling2);
            valueAxis1.Append(new Delete() { Val = false });
            valueAxis1.Append(new AxisPosition() { Val = AxisPositionValues.Left });
            valueAxis1.Append(majorGridlinesY1);
            // The value axis gets its own title, placed after the gridlines and before numFmt as
            // the schema sequence requires.
            valueAxis1.Append(WordCharts.GenerateChartTitle("Sum of Fee Differences"));
            // SourceLinked false makes the axis use this whole-dollar format instead of the cache
            // format. A tick at 2500 shows $2,500 and one at -500 shows ($500).
            valueAxis1.Append(new NumberingFormat() { FormatCode = @"""$""#,##0_);\(""$""#,##0\)", SourceLinked = false });
            valueAxis1.Append(new MajorTickMark() { Val = TickMarkValues.Outside });
            valueAxis1.Append(new MinorTickMark() { Val = TickMarkValues.None });
            valueAxis1.Append(new TickLabelPosition() { Val = TickLabelPositionValues.NextTo });
            valueAxis1.Append(chartShapeProperties3);
            valueAxis1.Append(new CrossingAxis() { Val = (UInt32Value)64490112U });
            // The value axis uses a fixed crossing value of 1, where the category axis uses
            // autoZero.
            valueAxis1.Append(new CrossesAt() { Val = 1D });
            // Between makes the value axis cross between categories, so each column sits centred
            // between two category tick marks.
            valueAxis1.Append(new CrossBetween() { Val = CrossBetweenValues.Between });

            DocumentFormat.OpenXml.Drawing.Charts.Layout layout1 = new DocumentFormat.OpenXml.Drawing.Charts.Layout();

            ManualLayout manualLayout1 = new ManualLayout();
            // Inner puts the plot rectangle, without its tick labels, at fractions of the chart
            // size. With top 0.0646 and height 0.6020, the rectangle ends near 0.667, so about a
            // third of the height below it holds the rotated labels. Left 0.1255 plus width 0.8456
            // reaches about 0.971.
            LayoutTarget layoutTarget1 = new LayoutTarget() { Val = LayoutTargetValues.Inner };
            LeftMode leftMode1 = new LeftMode() { Val = LayoutModeValues.Edge };
            TopMode topMode1 = new TopMode() { Val = LayoutModeValues.Edge };
            Left left1 = new Left() { Val = 0.12552012248468938D };
            Top top1 = new Top() { Val = 0.06456409384012184D };
            Width width1 = new Width() { Val = 0.845574074074074D };
            Height height1 = new Height() { Val = 0.6020088056122614D };

            manualLayout1.Append(layoutTarget1);
            manualLayout1.Append(leftMode1);
            manualLayout1.Append(topMode1);
            manualLayout1.Append(left1);
            manualLayout1.Append(top1);
            manualLayout1.Append(width1);
            manualLayout1.Append(height1);

            layout1.Append(manualLayout1);
            // The plot area has no fill and no outline, so only the columns, gridlines and axes
            // are drawn inside it.
            DocumentFormat.OpenXml.Drawing.Charts.ShapeProperties shapeProperties2 = new DocumentFormat.OpenXml.Drawing.Charts.ShapeProperties();

            shapeProperties2.Append(new NoFill());
            shapeProperties2.Append(new DocumentFormat.OpenXml.Drawing.Outline(new NoFill()));

            // The plot area requires the layout first, then the chart type, then the axes, then
            // spPr.
            plotArea1.Append(layout1);
            plotArea1.Append(barChart1);
            plotArea1.Append(categoryAxis1);
            plotArea1.Append(valueAxis1);
            plotArea1.Append(shapeProperties2);

            // rId1 must match the id of a relationship on this chart part. AutoUpdate false keeps
            // the values in the caches above instead of refreshing them from that source.
            ExternalData externalData1 = new ExternalData() { Id = "rId1" };
            externalData1.Append(new AutoUpdate() { Val = false });
            // The title must be the first child of the chart, ahead of autoTitleDeleted and the
            // plot area.
            chart1.Append(WordCharts.GenerateChartTitle("Fee Differences by Provider"));

            chart1.Append(new AutoTitleDeleted() { Val = false });
            chart1.Append(plotArea1);
            chart1.Append(new PlotVisibleOnly() { Val = true });
            // Blank points are left as gaps rather than drawn as zero.
            chart1.Append(new DisplayBlanksAs() { Val = DisplayBlanksAsValues.Gap });
            chart1.Append(new ShowDataLabelsOverMaximum() { Val = false });

            // The chart space children follow the schema order: roundedCorners, the style choice,
            // chart, then externalData.
            chartSpace1.Append(new RoundedCorners() { Val = false });
            chartSpace1.Append(alternateContent1);
            chartSpace1.Append(chart1);
            chartSpace1.Append(externalData1);

            // Setting the root only after the tree is complete means the part never holds a
            // half-built chart.
            part.ChartSpace = chartSpace1;
        }
    }
}
