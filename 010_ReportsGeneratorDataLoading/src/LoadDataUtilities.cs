/*
 * Static helpers shared by the data-loading classes: null-tolerant sums, header lookups that
 * delegate to ReportColumns, a set of child-visit ids read from a report document, percentage
 * math, and parsers that turn unreadable text into zero. None of them keeps state, so they can be
 * called in any order.
 */
using Mibemex.DataAccess.Office;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading
{
    public class LoadDataUtilities
    {
        #region basic queries
        /// <summary>
        /// A null sequence sums to zero instead of throwing, and an empty one also gives zero
        /// through Enumerable.Sum.
        /// </summary>
        public static float sumFunction(IEnumerable<float> value)
        {
            float Sum = 0;
            if (value is null) { return Sum; }
            Sum = value.Sum();
            return Sum;
        }

        public static double sumFunction(IEnumerable<double> value)
        {
            double Sum = 0.00;
            if (value is null) { return Sum; }
            Sum = value.Sum();
            return Sum;
        }

        public static decimal sumFunction(IEnumerable<decimal> value)
        {
            decimal Sum = 0.0M;
            if (value is null) return Sum;
            else return Sum = value.Sum();
        }

        /// <summary>
        /// Enumerable.Sum on int is checked, so a total past int.MaxValue throws OverflowException
        /// instead of wrapping around. The decimal overload throws the same way on overflow.
        /// </summary>
        public static int sumFunction(IEnumerable<int> value)
        {
            int Sum = 0;
            if (value is null) { return Sum; }
            Sum = value.Sum();
            return Sum;
        }

        public static Dictionary<string, string> AddPageHeaderText()
        {
            return ReportColumns.GetColumnHeaderText(true);
        }

        public static Dictionary<string, float> AddPageHeaderWidth()
        {
            return ReportColumns.GetHeaderWidths();
        }

        /// <summary>
        /// Copies the array into a new list in the same order. A null array throws
        /// NullReferenceException in the foreach.
        /// </summary>
        public static List<string> CreateHeaderColumnList(string[] headers)
        {
            List<string> listColumnNames = new List<string>();
            foreach (string header in headers) listColumnNames.Add(header);
            return listColumnNames;
        }

        public static HashSet<string> CreateChildVisitIdList(XDocument reportData)
        {
            // Keeps every child of ReportInformation whose ParentVisitID value is exactly 32
            // characters long and collects its VisitMasterID. Children with a shorter or empty
            // parent id are skipped, the set drops repeated ids, and a child missing either
            // element throws NullReferenceException.
            return new HashSet<string>(reportData.Element("table").Element("ReportInformation").Elements().Where(o => o.Element("ParentVisitID").Element("Column").Element("Value").Value.Length == 32).Select(o => o.Element("VisitMasterID").Element("Column").Element("Value").Value).ToList());
        }
        #endregion

        #region aggregate queries
        public static float CalculatePercent(int amount, int totalAmount)
        {
            // A zero on either side returns 0, so a zero total never divides. Otherwise the work
            // goes to the float overload; for example, 1 of 3 gives 33.33.
            if (amount == 0 || totalAmount == 0) return 0;
            return CalculatePercent((float)amount, (float)totalAmount);
        }

        public static float CalculatePercent(float amount, float totalAmount)
        {
            if (amount == 0 || totalAmount == 0) return 0;
            // Math.Round rounds to two places using its default to-even midpoint rule; for
            // example, 2 of 3 gives 66.67 and 1 of 8 gives 12.5.
            var result = (amount / totalAmount) * 100;
            return (float)Math.Round(result, 2);
        }
        #endregion

        #region parsing
        public static float ParseFloat(string toParse)
        {
            float res;
            // An unreadable string yields 0, so a result of 0 can also mean the text did not
            // parse. The decimal and group separators follow the current culture.
            if (!float.TryParse(toParse, out res)) res = 0;
            return res;
        }

        public static double ParseDouble(string toParse)
        {
            double res;
            if (!double.TryParse(toParse, out res)) res = 0;
            return res;
        }

        public static double ParseDoubleCurrency(string toParse)
        {
            double res;
            // NumberStyles.Currency also accepts the current culture's currency symbol, thousands
            // separators and parentheses for negatives, so "(1.00)" reads as -1 under a culture
            // with a dot decimal separator.
            if (!double.TryParse(toParse, NumberStyles.Currency, CultureInfo.CurrentCulture, out res)) res = 0;
            return res;
        }

        public static decimal ParseDecimal(string toParse)
        {
            decimal res;
            if (!decimal.TryParse(toParse, out res)) res = 0;
            return res;
        }

        public static decimal ParseDecimalCurrency(string toParse)
        {
            decimal res;
            if (!decimal.TryParse(toParse, NumberStyles.Currency, CultureInfo.CurrentCulture, out res)) res = 0;
            return res;
        }

        public static int ParseInt(string toParse)
        {
            int res;
            if (!int.TryParse(toParse, out res)) res = 0;
            return res;
        }
        #endregion
    }
}
