/*
 * Collects named sets of frequencies by code and turns them into one report document. A set comes
 * from a saved list read by ReadListData or from national data summed by NationalFrequencies, and
 * is stored through Add. ToReportXml then gives each code a service type, subservice type and
 * status code from the CPT and add-on lists. It works out each set's share of that group and
 * writes a header, the set names and one data element per code. Every set must be added before
 * ToReportXml runs, because a set's place in DataSets gives its Dataset1, Dataset2 … element
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Mibemex;

namespace Garrirex_11
{
    /// <summary>
    /// The data sets one billed frequency report compares: each a name and its frequencies by
    /// code. ToReportXml writes them in the shape the report loader (GarrirexData) reads.
    /// </summary>
    public class GarrirexReportList
    {
        /// <summary>
        /// The list keeps insertion order, which sets the DatasetN numbering, and accepts duplicate
        /// names.
        /// </summary>
        public readonly List<KeyValuePair<string, Dictionary<string, int>>> DataSets = new List<KeyValuePair<string, Dictionary<string, int>>>();

        public void Add(string name, Dictionary<string, int> frequencies)
        {
            DataSets.Add(new KeyValuePair<string, Dictionary<string, int>>(name, frequencies));
        }

        /// <summary>
        /// Reads a saved list (gzipped XML: a "table" with Year and Sampling attributes and one
        /// "row" per code with Code and Frequency) into its frequencies by code.
        /// </summary>
        public static Dictionary<string, int> ReadListData(byte[] BilledFrequencyData, out int? year, out int? sampling)
        {
            Dictionary<string, int> dic_Frequencies = new Dictionary<string, int>();
            year = null;
            sampling = null;
            // Malformed XML makes XDocument.Parse throw, and nothing here catches it; an empty
            // root only yields null year, null sampling and no codes.
            XElement xml_Data = XDocument.Parse(BilledFrequencyData.GZipToString()).Elements().FirstOrDefault();
            if (xml_Data != null)
            {
                if (xml_Data.Attributes("Year").Any())
                    year = xml_Data.Attribute("Year").Value.ToInteger();
                if (xml_Data.Attributes("Sampling").Any())
                    sampling = xml_Data.Attribute("Sampling").Value.ToInteger();
                foreach (XElement xelm_Row in xml_Data.Elements())
                {
                    // Every child element is read, whatever its name. Rows lacking either
                    // attribute are skipped, and a repeated code keeps the last frequency.
                    if (xelm_Row.Attribute("Code") != null && xelm_Row.Attribute("Frequency") != null)
                        dic_Frequencies[xelm_Row.Attribute("Code").Value] = xelm_Row.Attribute("Frequency").Value.ToInteger();
                }
            }
            return dic_Frequencies;
        }

        /// <summary>
        /// The national allowed services of one specialty in the year, summed by procedure code.
        /// </summary>
        public static Dictionary<string, int> NationalFrequencies(IEnumerable<ProvidedServer.NationalBilledData> lstNationalBilledData, string SpecialtyID, int year)
        {
            // A record counts when its dates reach into the year, and a missing date is
            // open-ended. For year 2020, begin 2019 and end 2021 is kept, while begin 2021 is not.
            // Only the stored specialty code is trimmed before comparing. A null AllowedServices
            // adds 0.
            return (from n in lstNationalBilledData
                    where n.SpecialtyCode != null && n.SpecialtyCode.Trim() == SpecialtyID
                    && n.ProcedureCode != null
                    && !(n.BeginDate.HasValue && n.BeginDate.Value.Year > year)
                    && !(n.EndDate.HasValue && n.EndDate.Value.Year < year)
                    group n by n.ProcedureCode.Trim() into g
                    select g).ToDictionary(g => g.Key, g => (int)g.Sum(n => n.AllowedServices ?? 0));
        }

        /// <summary>
        /// One row per code that any data set holds with a frequency above 0, under the service
        /// type, subservice type and status code the code has in the year (as the screen's grid
        /// places it). Each data set's percentage is its frequency over the data set's total of
        /// the same group; add-on codes get none.
        /// </summary>
        public XDocument ToReportXml(string title, Mibemex.DataAccess.Office.Office.clsOfficesData office, int year, string sampling,
            List<ProvidedServer.CPTCodes> lstCPTCodes, List<ProvidedServer.Addon> lstAddonCodes,
            List<ProvidedServer.ServiceTypes> lstServiceTypes, List<ProvidedServer.SubServiceTypes> lstSubServiceTypes)
        {
            var lstRows = new List<Tuple<int, int, byte, string>>();
            // Codes at 0 or below in every set are dropped; the rest appear once, sorted by code.
            foreach (string str_Code in DataSets.SelectMany(d => d.Value.Where(f => f.Value > 0).Select(f => f.Key)).Distinct().OrderBy(c => c))
            {
                // Only CPT entries with both dates are considered. When several match, the highest
                // ServiceTypeID wins, and a combined code such as "A/Bx2" places "A" and "B" as
                // well.
                ProvidedServer.CPTCodes cpt = (from c in lstCPTCodes
                                               where c.Code != null && c.EndDate.HasValue && c.BeginDate.HasValue
                                               && c.EndDate.Value.Year >= year && !(c.BeginDate.Value.Year > year)
                                               && GridCodes(c.Code).Contains(str_Code)
                                               orderby c.ServiceTypeID descending
                                               select c).FirstOrDefault();
                if (cpt != null)
                {
                    // New adds 1 and Established adds 2, so both give 3 and neither gives 0.
                    lstRows.Add(Tuple.Create(cpt.ServiceTypeID ?? 0, cpt.SubServiceTypeID ?? 0, (byte)((cpt.New ? 1 : 0) + (cpt.Established ? 2 : 0)), str_Code));
                }
                else if (lstAddonCodes.Any(a => a.Code == str_Code && a.EndDate.Year >= year && !(a.BeginDate.Year > year)))
                {
                    // Codes matching neither list get no row, so they also drop out of every group
                    // total below.
                    lstRows.Add(Tuple.Create(CombinedCodeRow.ADDON_SERVICE_ID, -1, (byte)0, str_Code));
                }
            }

            XElement xele_Header = new XElement("Header",
                new XElement("Title", title),
                new XElement("OfficeName", office != null ? office.Name : MibemexVariables.GetData<string>("OfficeName")),
                new XElement("OfficeAddress", office != null ? office.Address : ""),
                new XElement("OfficeCityStateZip", office != null ? (office.City + ", " + office.State + " " + office.Zip).Trim(' ', ',') : ""),
                new XElement("OfficePhone", office != null ? office.Phone : ""),
                new XElement("OfficeFax", office != null ? office.Fax : ""),
                new XElement("DataYear", year),
                new XElement("DataSampling", sampling));

            XElement xele_Names = new XElement("DataSetNames");
            for (int i = 0; i < DataSets.Count; i++)
            {
                // Each name element matches the DatasetNFrequency column the data rows use for the
                // same set.
                xele_Names.Add(new XElement("Dataset" + (i + 1) + "Frequency", DataSets[i].Key + " Utilization"));
            }

            XElement xele_Information = new XElement("ReportInformation");
            foreach (var r in lstRows)
            {
                ProvidedServer.ServiceTypes st = lstServiceTypes.FirstOrDefault(s => s.ServiceTypeID == r.Item1);
                ProvidedServer.SubServiceTypes sst = lstSubServiceTypes.FirstOrDefault(s => s.TypeID == r.Item1 && s.ID == r.Item2);
                XElement xele_Data = new XElement("data",
                    Column("ServiceTypeID", r.Item1),
                    Column("ServiceType", r.Item1 == CombinedCodeRow.ADDON_SERVICE_ID ? "Add-on Codes" : (st != null ? st.ServiceType : "")),
                    Column("SubServiceTypeID", r.Item2),
                    Column("SubServiceType", sst != null ? sst.Type : ""),
                    Column("StatusCode", r.Item3),
                    Column("Code", r.Item4));
                for (int i = 0; i < DataSets.Count; i++)
                {
                    Dictionary<string, int> dic_Set = DataSets[i].Value;
                    int int_Frequency = dic_Set.ContainsKey(r.Item4) ? dic_Set[r.Item4] : 0;
                    // The group is the rows sharing service type, subservice type and status code,
                    // and the sum counts only this set's frequencies. For example, codes A=3 and
                    // B=1 in one group give a total of 4.
                    double d_Sum = lstRows.Where(o => o.Item1 == r.Item1 && o.Item2 == r.Item2 && o.Item3 == r.Item3)
                                          .Sum(o => dic_Set.ContainsKey(o.Item4) ? (double)dic_Set[o.Item4] : 0);
                    // Continuing the example, A gets 0.75 and B 0.25. Add-on rows and groups whose
                    // total is 0 get 0.
                    double d_Percent = (r.Item1 != CombinedCodeRow.ADDON_SERVICE_ID && d_Sum > 0) ? int_Frequency / d_Sum : 0;
                    xele_Data.Add(Column("Dataset" + (i + 1) + "Frequency", int_Frequency));
                    // Invariant culture keeps a "." decimal point whatever the machine's locale.
                    xele_Data.Add(Column("Dataset" + (i + 1) + "Percent", d_Percent.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                }
                xele_Information.Add(xele_Data);
            }

            return new XDocument(new XElement("table", xele_Header, xele_Names, xele_Information));
        }

        private static XElement Column(string name, object value)
        {
            // Every field is nested as name/Column/Value.
            return new XElement(name, new XElement("Column", new XElement("Value", value)));
        }

        /// <summary>
        /// The codes a CPT code stands for in the grid: itself, or for "first/secondxN" both parts.
        /// </summary>
        private static string[] GridCodes(string code)
        {
            // Both "x" and "/" must be present; the check is case-sensitive. For "A/Bx2" the
            // result is {"A/Bx2", "A", "B"}, and extra parts after a second "/" are ignored.
            if (code.Contains("x") && code.Contains("/"))
            {
                string[] arr_1 = code.Split('/');
                return new[] { code, arr_1[0], arr_1[1].Split('x')[0] };
            }
            return new[] { code };
        }
    }
}
