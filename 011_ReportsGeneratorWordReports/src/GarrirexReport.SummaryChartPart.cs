/*
 * Builds the XML for a summary column chart and sets it as the root of the given chart part. The
 * method builds a chart space tree from the inside out. It holds a clustered bar chart with one
 * series for each data set of the first service code, and a category axis and a 0–100 value axis
 * tied to the chart by shared axis ids. It also places the plot area and legend by hand and adds a
 * reference to external data. Series come from GenerateChartSeries and GenerateStringReference,
 * and data labels from WordCharts.GenerateStandardDataLabels.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using System.Windows.Forms;

//Open XML
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Office2010.Drawing.Charts;
using a = DocumentFormat.OpenXml.Drawing;
using c = DocumentFormat.OpenXml.Drawing.Charts;
using pic = DocumentFormat.OpenXml.Drawing.Pictures;
using w = DocumentFormat.OpenXml.Wordprocessing;
using wp = DocumentFormat.OpenXml.Drawing.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    public partial class GarrirexReport
    {
        /* Description:
         * Methods for GenerateSummaryChartPartContent
         */
        private void GenerateSummaryChartPartContent(ChartPart part, GarrirexData.SubServiceStruct service)
        {
            // Children are appended in the order the chart schema sequences demand, so moving an
            // Append call can produce a chart part that does not validate.
            c.ChartSpace chartSpace1 = new c.ChartSpace();
            chartSpace1.AddNamespaceDeclaration("c", "http://schemas.openxmlformats.org/drawingml/2006/chart");
            chartSpace1.AddNamespaceDeclaration("a",
                "http://schemas.openxmlformats.org/drawingml/2006/main");
            chartSpace1.AddNamespaceDeclaration("r",
                "http://schemas.openxmlformats.org/officeDocument/2006/relationships");
            // Markup compatibility lets a consumer that understands the c14 namespace read the
            // Choice style (102), while any other consumer falls back to style 2.
            AlternateContent alternateContent2 = new AlternateContent();
            alternateContent2.AddNamespaceDeclaration("mc",
                "http://schemas.openxmlformats.org/markup-compatibility/2006");
            AlternateContentChoice alternateContentChoice1 = new AlternateContentChoice() { Requires = "c14" };
            alternateContentChoice1.AddNamespaceDeclaration("c14",
                "http://schemas.microsoft.com/office/drawing/2007/8/2/chart");
            alternateContentChoice1.Append(new DocumentFormat.OpenXml.Office2010.Drawing.Charts.Style() { Val = (ByteValue)102U });
            AlternateContentFallback alternateContentFallback1 = new AlternateContentFallback();
            alternateContentFallback1.Append(new c.Style() { Val = (ByteValue)2U });
            alternateContent2.Append(alternateContentChoice1);
            alternateContent2.Append(alternateContentFallback1);
            c.Chart chart1 = new c.Chart();
            c.PlotArea plotArea1 = new c.PlotArea();
            c.BarChart barChart1 = new c.BarChart();
            // The count of service codes is passed to both helpers for every series; with four
            // codes, item1 is 4.
            uint item1 = (uint)service.serviceCodes.Count();
            int chartSeriesCount = 0;

            /* Description:
             * BarChart Generation
             */
            barChart1.Append(new c.BarDirection() { Val = c.BarDirectionValues.Column });
            barChart1.Append(new c.BarGrouping() { Val = c.BarGroupingValues.Clustered });
            barChart1.Append(new c.VaryColors() { Val = false });
            // The loop reads serviceCodes[0], so at least one service code is required, and the
            // number of series equals that code's data set count.
            foreach (var u in service.serviceCodes[0].dataSets)
            {
                // chartSeriesCount gives each series its index, so three data sets yield series 0,
                // 1 and 2. Every call gets the same service, code list and count, and a freshly
                // generated string reference.
                barChart1.Append(GenerateChartSeries(chartSeriesCount, GenerateStringReference(service, item1), service.serviceCodes, item1));
                chartSeriesCount++;
            }

            // The schema places data labels, gap width, overlap and axis ids after all series,
            // which is why they are appended only after the loop.
            barChart1.Append(WordCharts.GenerateStandardDataLabels(true));
            // The gap between clusters is 75% of a bar's width, and the negative overlap leaves
            // 15% of a bar's width between bars within a cluster.
            barChart1.Append(new c.GapWidth() { Val = (UInt16Value)75U });
            barChart1.Append(new c.Overlap() { Val = (SByteValue)(-15) });
            // These two ids must match the AxisId of the category axis and the value axis below,
            // and each axis names the other in CrossingAxis; changing one id means changing all
            // its occurrences.
            barChart1.Append(new c.AxisId() { Val = (UInt32Value)100939264U });
            barChart1.Append(new c.AxisId() { Val = (UInt32Value)100940800U });
            /* ~ BarChart Generation */

            c.CategoryAxis categoryAxis1 = new c.CategoryAxis();
            c.Scaling scaling1 = new c.Scaling();
            scaling1.Append(new c.Orientation() { Val = c.OrientationValues.MinMax });
            categoryAxis1.Append(new c.AxisId() { Val = (UInt32Value)100939264U });
            categoryAxis1.Append(scaling1);
            categoryAxis1.Append(new c.Delete() { Val = false });
            categoryAxis1.Append(new c.AxisPosition() { Val = c.AxisPositionValues.Bottom });
            categoryAxis1.Append(new c.MajorGridlines());
            categoryAxis1.Append(new c.MajorTickMark() { Val = c.TickMarkValues.Cross });
            categoryAxis1.Append(new c.MinorTickMark() { Val = c.TickMarkValues.None });
            // Low places category labels at the low end of the value axis, below the plot, rather
            // than next to the crossing point.
            categoryAxis1.Append(new c.TickLabelPosition() { Val = c.TickLabelPositionValues.Low });
            categoryAxis1.Append(new c.CrossingAxis() { Val = (UInt32Value)100940800U });
            categoryAxis1.Append(new c.Crosses() { Val = c.CrossesValues.AutoZero });
            categoryAxis1.Append(new c.AutoLabeled() { Val = true });
            categoryAxis1.Append(new c.LabelAlignment() { Val = c.LabelAlignmentValues.Center });
            categoryAxis1.Append(new c.LabelOffset() { Val = (UInt16Value)100U });
            categoryAxis1.Append(new c.TickLabelSkip() { Val = 1 });
            categoryAxis1.Append(new c.TickMarkSkip() { Val = 1 });
            categoryAxis1.Append(new c.NoMultiLevelLabels() { Val = false });

            /* Description:
             * ValueAxis Generation
             *
             */
            c.ValueAxis valueAxis1 = new c.ValueAxis();
            c.Scaling scaling2 = new c.Scaling();
            scaling2.Append(new c.Orientation() { Val = c.OrientationValues.MinMax });
            // The value axis is fixed to 0–100 whatever the data holds, so a value above 100 falls
            // outside the plotted range.
            scaling2.Append(new c.MaxAxisValue() { Val = 100D });
            scaling2.Append(new c.MinAxisValue() { Val = 0D });
            c.MajorGridlines majorGridlines1 = new c.MajorGridlines();

            /* Description:
             * GenerateShapeProperties
             */
            c.ChartShapeProperties chartShapeProperties1 = new c.ChartShapeProperties();
            // This outline styles the value axis major gridlines: an Accent1 theme colour, a
            // system dash pattern and round caps.
            a.Outline outline1 = new a.Outline() { CapType = a.LineCapValues.Round };
            a.SolidFill solidFill1 = new a.SolidFill();
            solidFill1.Append(new a.SchemeColor() { Val = a.SchemeColorValues.Accent1 });

            outline1.Append(solidFill1);
            outline1.Append(new a.PresetDash() { Val = a.PresetLineDashValues.SystemDash });
            outline1.Append(new a.HeadEnd()
            {
                Type = a.LineEndValues.None,
                Width = a.LineEndWidthValues.Small,
                Length = a.LineEndLengthValues.Small
            });
            outline1.Append(new a.TailEnd()
            {
                Width = a.LineEndWidthValues.Small,
                Length = a.LineEndLengthValues.Small
            });
            chartShapeProperties1.Append(outline1);
            /* ~ GenerateShapeProperties */

            majorGridlines1.Append(chartShapeProperties1);

            valueAxis1.Append(new c.AxisId() { Val = (UInt32Value)100940800U });
            valueAxis1.Append(scaling2);
            valueAxis1.Append(new c.Delete() { Val = false });
            valueAxis1.Append(new c.AxisPosition() { Val = c.AxisPositionValues.Left });
            valueAxis1.Append(majorGridlines1);
            // The escaped percent sign in this format code is shown literally after each number,
            // so a tick at 40 reads "40%" without any scaling of the value.
            valueAxis1.Append(new c.NumberingFormat() { FormatCode = "General\\%", SourceLinked = false });
            valueAxis1.Append(new c.MajorTickMark() { Val = c.TickMarkValues.Inside });
            valueAxis1.Append(new c.MinorTickMark() { Val = c.TickMarkValues.None });
            valueAxis1.Append(new c.TickLabelPosition() { Val = c.TickLabelPositionValues.NextTo });
            valueAxis1.Append(new c.CrossingAxis() { Val = (UInt32Value)100939264U });
            valueAxis1.Append(new c.Crosses() { Val = c.CrossesValues.AutoZero });
            valueAxis1.Append(new c.CrossBetween() { Val = c.CrossBetweenValues.Between });
            // With a major unit of 20 on the 0–100 range, gridlines and labels appear at 0, 20,
            // 40, 60, 80 and 100.
            valueAxis1.Append(new c.MajorUnit() { Val = 20D });
            valueAxis1.Append(new c.MinorUnit() { Val = .5D });

            c.Layout layout1 = new c.Layout();
            // Values are fractions of the chart area measured from its edges, and the Inner target
            // positions the plotting rectangle itself, excluding axis labels.
            c.ManualLayout manualLayout1 = new c.ManualLayout();
            manualLayout1.Append(new c.LayoutTarget() { Val = c.LayoutTargetValues.Inner });
            manualLayout1.Append(new c.LeftMode() { Val = c.LayoutModeValues.Edge });
            manualLayout1.Append(new c.TopMode() { Val = c.LayoutModeValues.Edge });
            manualLayout1.Append(new c.Left() { Val = 3.7230533683289591E-2 });
            // The plot area starts 21.7% down the chart. This leaves room for the legend, whose
            // layout below covers the top 15%, so the two do not overlap.
            manualLayout1.Append(new c.Top() { Val = 0.21727198162729658 });
            manualLayout1.Append(new c.Width() { Val = 0.96221259842519683 });
            manualLayout1.Append(new c.Height() { Val = 0.63389271653543314 });
            layout1.Append(manualLayout1);

            plotArea1.Append(layout1);
            plotArea1.Append(barChart1);
            plotArea1.Append(categoryAxis1);
            plotArea1.Append(valueAxis1);
            
            /* Description:
             * Methods for LegendGeneration
             */ 
            c.Legend legend1 = new c.Legend();
            c.Layout layout2 = new c.Layout();
            c.ManualLayout manualLayout2 = new c.ManualLayout();
            manualLayout2.Append(new c.LeftMode() { Val = c.LayoutModeValues.Edge });
            manualLayout2.Append(new c.TopMode() { Val = c.LayoutModeValues.Edge });
            manualLayout2.Append(new c.Left() { Val = 0D });
            manualLayout2.Append(new c.Top() { Val = 0D });
            manualLayout2.Append(new c.Width() { Val = 1D });
            // The legend spans the full width (0 to 1) and the top 15% of the chart height,
            // starting at the top-left edge.
            manualLayout2.Append(new c.Height() { Val = .15D });

            layout2.Append(manualLayout2);

            legend1.Append(new c.LegendPosition() { Val = c.LegendPositionValues.TopRight });
            legend1.Append(layout2);
            legend1.Append(new c.Overlay() { Val = false });
            c.TextProperties textProperties1 = new c.TextProperties();
            a.BodyProperties bodyProperties1 = new a.BodyProperties();
            a.ListStyle listStyle1 = new a.ListStyle();
            a.Paragraph paragraph1 = new a.Paragraph();
            a.ParagraphProperties paragraphProperties1 = new a.ParagraphProperties();
            // Font size is in hundredths of a point, so 800 gives 8-point legend text.
            a.DefaultRunProperties defaultRunProperties1 = new a.DefaultRunProperties() { FontSize = 800 };

            paragraphProperties1.Append(defaultRunProperties1);
            a.EndParagraphRunProperties endParagraphRunProperties1 = new a.EndParagraphRunProperties() { Language = "en-US" };

            paragraph1.Append(paragraphProperties1);
            paragraph1.Append(endParagraphRunProperties1);

            textProperties1.Append(bodyProperties1);
            textProperties1.Append(listStyle1);
            textProperties1.Append(paragraph1);

            legend1.Append(textProperties1);
            /* ~ LegendGeneration*/

            chart1.Append(new c.AutoTitleDeleted() { Val = false });
            chart1.Append(plotArea1);
            chart1.Append(legend1);
            chart1.Append(new c.PlotVisibleOnly() { Val = true });
            // Empty data points leave a gap in the series rather than being drawn as zero.
            chart1.Append(new c.DisplayBlanksAs() { Val = c.DisplayBlanksAsValues.Gap });
            chart1.Append(new c.ShowDataLabelsOverMaximum() { Val = false });

            // The rId1 id must match a relationship on the chart part that points to the chart's
            // data, otherwise the reference cannot resolve.
            c.ExternalData externalData1 = new c.ExternalData() { Id = "rId1" };
            externalData1.Append(new c.AutoUpdate() { Val = false });

            chartSpace1.Append(new c.RoundedCorners() { Val = false });
            chartSpace1.Append(alternateContent2);
            chartSpace1.Append(chart1);
            chartSpace1.Append(externalData1);

            // Assigning the tree replaces whatever root the part held before.
            part.ChartSpace = chartSpace1;

        }
    }
}
