/*
 * Builds the Open XML parts of a bar chart for one sub-service: category labels from service
 * codes, one bar series per data set, and the embedded workbook bytes behind the chart.
 * CompileChartData splits a sub-service's codes into groups of at most five, which matches the
 * five-row sheet ranges (rows 2 to 6) that every formula here names. GenerateStringReference
 * produces the category labels that GenerateChartSeries wraps as the category axis data of a
 * series. The series number passed to GenerateChartSeries picks both the sheet column and the data
 * set read from each code.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Drawing;
using DocumentFormat.OpenXml.Wordprocessing;
using ReportsGenerator.DataLoading;
using DocumentFormat.OpenXml.Drawing.Charts;
using Drawing = DocumentFormat.OpenXml.Drawing;


namespace ReportsGenerator.WordReports
{
    public partial class GarrirexReport
    {
        /// <summary>
        /// Builds the category labels: one string point per service code, holding the code text,
        /// plus a formula that always points at column A rows 2 to 6 of the embedded sheet.
        /// </summary>
        private Drawing.Charts.StringReference GenerateStringReference(GarrirexData.SubServiceStruct service, UInt32Value totalNumberOfCodes)
        {
            // StringReference1
            Drawing.Charts.StringReference stringReference1 = new Drawing.Charts.StringReference();

            // StringCache1
            Drawing.Charts.StringCache stringCache1 = new Drawing.Charts.StringCache();

            // The cache declares the caller's count; the loop below appends one point per service
            // code, so the two agree only when the caller passes the number of codes.
            Drawing.Charts.PointCount pointCount1 = new Drawing.Charts.PointCount(){ Val = totalNumberOfCodes };
            stringCache1.Append(pointCount1);

            // StringPoints
            UInt32Value i = 0;//iterator
            foreach (GarrirexData.ServiceCodeStruct sc in service.serviceCodes)
            {
                // Indices are zero-based and consecutive, so three codes give points 0, 1 and 2.
                Drawing.Charts.StringPoint stringPoint1 = new Drawing.Charts.StringPoint(){ Index = i };
                Drawing.Charts.NumericValue numericValue1 = new Drawing.Charts.NumericValue();
                numericValue1.Text = sc.code;

                stringPoint1.Append(numericValue1);

                stringCache1.Append(stringPoint1);
                i++;
            }
            // The formula is appended before the cache because the chart schema requires that
            // order inside a string reference.
            Drawing.Charts.Formula formula1 = new Drawing.Charts.Formula();
            formula1.Text = "Sheet1!$A$2:$A$6";

            stringReference1.Append(formula1);
            stringReference1.Append(stringCache1);

            return stringReference1;//stringReference1 is the XML element for the care codes
        }

    /// <summary>
    /// Builds one bar series. For example, seriesCount 2 gives header cell D1, values D2:D6, and
    /// index and order 2. Any value outside 0 to 4 falls back to column B and index 0, while
    /// dataSets is still read at the original seriesCount.
    /// </summary>
    private BarChartSeries GenerateChartSeries(int seriesCount, Drawing.Charts.StringReference stringPointLabels, List<GarrirexData.ServiceCodeStruct> theCodes, UInt32Value numberOfPoints)
    {
      string theColumnRef = "";
      string theDataListRef = "";
      UInt32Value SeriesNumber = null;
      switch (seriesCount)
      {
        case 0:
        theColumnRef = "Sheet1!$B$1";
        theDataListRef = "Sheet1!$B$2:$B$6";
        SeriesNumber = 0U;
        break;
        case 1:
        theColumnRef = "Sheet1!$C$1";
        theDataListRef = "Sheet1!$C$2:$C$6";
        SeriesNumber = 1U;
        break;
        case 2:
        theColumnRef = "Sheet1!$D$1";
        theDataListRef = "Sheet1!$D$2:$D$6";
        SeriesNumber = 2U;
        break;
        case 3:
        theColumnRef = "Sheet1!$E$1";
        theDataListRef = "Sheet1!$E$2:$E$6";
        SeriesNumber = 3U;
        break;
        case 4:
        theColumnRef = "Sheet1!$F$1";
        theDataListRef = "Sheet1!$F$2:$F$6";
        SeriesNumber = 4U;
        break;
        default:
        theColumnRef = "Sheet1!$B$1";
        theDataListRef = "Sheet1!$B$2:$B$6";
        SeriesNumber = 0U;
        break;
      }

        // bar chart Series 
        Drawing.Charts.BarChartSeries barChartSeries1 = new Drawing.Charts.BarChartSeries();
        Drawing.Charts.Index index1 = new Drawing.Charts.Index(){ Val = SeriesNumber };
        Drawing.Charts.Order order1 = new Drawing.Charts.Order(){ Val = SeriesNumber };
        Drawing.Charts.InvertIfNegative invertIfNegative1 = new Drawing.Charts.InvertIfNegative(){ Val = false };

        // SeriesText -- Column Header
        Drawing.Charts.SeriesText seriesText1 = new Drawing.Charts.SeriesText();

        // StringReference -- columnrefLabels
        Drawing.Charts.StringReference stringReference2 = new Drawing.Charts.StringReference();
        Drawing.Charts.Formula formula2 = new Drawing.Charts.Formula();
        formula2.Text = theColumnRef;

        // StringCache
        Drawing.Charts.StringCache stringCache2 = new Drawing.Charts.StringCache();
        // The series title cache holds exactly one point, the header cell's text.
        Drawing.Charts.PointCount pointCount2 = new Drawing.Charts.PointCount(){ Val = (UInt32Value)1U };
        Drawing.Charts.StringPoint stringPoint2 = new Drawing.Charts.StringPoint(){ Index = (UInt32Value)0U };
        Drawing.Charts.NumericValue numericValue2 = new Drawing.Charts.NumericValue();
        // The title comes from the first code's data set, so theCodes must be non-empty and each
        // code must have more than seriesCount data sets, or the indexing throws.
        numericValue2.Text = theCodes[0].dataSets[seriesCount].name;//get datasetname

        stringPoint2.Append(numericValue2);

        stringCache2.Append(pointCount2);
        stringCache2.Append(stringPoint2);
        stringReference2.Append(formula2);
        stringReference2.Append(stringCache2);
        //stringReference2 is XML for the column name
        seriesText1.Append(stringReference2);


        // Values // numberReference1 is XML for the data values
        Drawing.Charts.Values values1 = new Drawing.Charts.Values();

        Drawing.Charts.NumberReference numberReference1 = new Drawing.Charts.NumberReference();
        Drawing.Charts.Formula formula3 = new Drawing.Charts.Formula();
        formula3.Text = theDataListRef;

        Drawing.Charts.NumberingCache numberingCache1 = new Drawing.Charts.NumberingCache();
        Drawing.Charts.FormatCode formatCode1 = new Drawing.Charts.FormatCode();
        // In Excel format codes the backslash makes the next character literal, so a value is
        // shown with a plain percent sign and no scaling; 42.5 displays as 42.5%.
        formatCode1.Text = "General\\%";
        numberingCache1.Append(formatCode1);
        Drawing.Charts.PointCount pointCount3 = new Drawing.Charts.PointCount() { Val = numberOfPoints };
        numberingCache1.Append(pointCount3);
        // NumericPoints
        uint j = 0;
        foreach (GarrirexData.ServiceCodeStruct sc in theCodes)
        {

          Drawing.Charts.NumericPoint numericPoint1 = new Drawing.Charts.NumericPoint() { Index = j };
          Drawing.Charts.NumericValue numericValue3 = new Drawing.Charts.NumericValue();
          GarrirexData.DataSetStruct ds = sc.dataSets[seriesCount];
          // Invariant culture keeps the decimal point as '.', which chart XML expects; 12.5 stays
          // "12.5" instead of "12,5" under a comma-decimal culture.
          numericValue3.Text = ds.percent.ToString(System.Globalization.CultureInfo.InvariantCulture);
          numericPoint1.Append(numericValue3);
          numberingCache1.Append(numericPoint1);
          j++;
        }
        numberReference1.Append(formula3);
        numberReference1.Append(numberingCache1);

        values1.Append(numberReference1);  

        // CategoryAxisData
        Drawing.Charts.CategoryAxisData categoryAxisData1 = new Drawing.Charts.CategoryAxisData();
        categoryAxisData1.Append(stringPointLabels);//categorieAxis contains x-axis lat names contained in the StringReference xml gen earlier

        // Combine all XML for the barChartSeries
        barChartSeries1.Append(index1);
        // Together with the index append above, these appends follow the series element order the
        // schema demands: index, order, title, invertIfNegative, data labels, categories, then
        // values. Reordering them makes the chart part invalid.
        barChartSeries1.Append(order1);
        barChartSeries1.Append(seriesText1);
        barChartSeries1.Append(invertIfNegative1);
        // Labels are requested with the percent option on, so each bar shows its value.
        barChartSeries1.Append(WordCharts.GenerateStandardDataLabels(showPercent : true));
        barChartSeries1.Append(categoryAxisData1);    
        barChartSeries1.Append(values1);
        return barChartSeries1;

    }

        /// <summary>
        /// Splits one sub-service into copies that share its IDs and names and hold at most five
        /// codes each. The iterator starts at 1 and rises after each add, so it reaches 6 on the
        /// fifth code, which closes the group. For example, 12 codes give groups of 5, 5 and 2.
        /// </summary>
        private List<GarrirexData.SubServiceStruct> CompileChartData(GarrirexData.SubServiceStruct dataList)
        {
            List<GarrirexData.SubServiceStruct> returnList = new List<GarrirexData.SubServiceStruct>();
            GarrirexData.SubServiceStruct currentData = new GarrirexData.SubServiceStruct();
            currentData.serviceTypeID = dataList.serviceTypeID;
            currentData.serviceTypeName = dataList.serviceTypeName;
            currentData.subServiceTypeID = dataList.subServiceTypeID;
            currentData.subServiceTypeName = dataList.subServiceTypeName;
            currentData.serviceCodes = new List<GarrirexData.ServiceCodeStruct>();
            int iterator = 1;
            foreach(GarrirexData.ServiceCodeStruct sc in dataList.serviceCodes)
            {
                currentData.serviceCodes.Add(sc);
                iterator++;
                if (iterator > 5)
                {
                    returnList.Add(currentData);
                    currentData = new GarrirexData.SubServiceStruct();
                    currentData.serviceTypeID = dataList.serviceTypeID;
                    currentData.serviceTypeName = dataList.serviceTypeName;
                    currentData.subServiceTypeID = dataList.subServiceTypeID;
                    currentData.subServiceTypeName = dataList.subServiceTypeName;
                    currentData.serviceCodes = new List<GarrirexData.ServiceCodeStruct>();
                    iterator = 1;
                }
            }

            // An iterator above 1 means the open group has codes. An exact multiple of five
            // therefore adds no empty group, and empty input returns an empty list.
            if (iterator > 1)    //add the remaining ppsCodes as their own report (so not all codes fit on one )
            {
                returnList.Add(currentData);
            }
            return returnList;
        }

        /// <summary>
        /// Writes the ChartData bytes into the embedded package part, which supplies the workbook
        /// the chart formulas point at. The stream is closed once FeedData has copied it.
        /// </summary>
        void GenerateSummaryEmbeddedPackagePartContent(EmbeddedPackagePart embeddedPackagePart1)
        {
            Stream data = WordReportUtilities.GetBinaryDataStream(ChartData);
            embeddedPackagePart1.FeedData(data);
            data.Close();
        }
    }
}
