using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace Garrirex_11
{
    /// <summary>
    /// One item of the provider box: the blank first row keeps every field null.
    /// </summary>
    public class GarrirexProviderRow
    {
        public string ProviderID { get; set; }
        public string Name { get; set; }
        public string FeeScheduleID { get; set; }
        public string SpecialtyID { get; set; }
    }

    /// <summary>
    /// The details of one saved frequency list as the lists grid shows it.
    /// </summary>
    public class GarrirexListRow
    {
        public string ID;
        public string Name;
        public string ProviderID;
        public string Provider;
        public string FeeScheduleID;
        public string FeeSchedule;
        public string SpecialtyID;
        public string Specialty;
    }

    /// <summary>
    /// One code row of the frequency grid.
    /// </summary>
    public class GarrirexGridViewRow
    {
        public int ServiceTypeID;
        public int SubServiceTypeID;
        public byte StatusCode;
        public string Code;
        public string Fee;
        public string TotalFee;
        public int Frequency;
        public string Percentage;
    }

    /// <summary>
    /// The frequency grid's table: columns in the order they are added, one row per code.
    /// </summary>
    public class GarrirexGridView
    {
        private readonly DataTable dt_Grid = new DataTable("Garrirex");
        private readonly HashSet<string> hs_Codes = new HashSet<string>();

        /// <summary>
        /// A read-only column is shown read-only by the grid it is bound to; the table itself still
        /// takes the values the screen writes into it (totals and percentages).
        /// </summary>
        public void AddColumn(string name, Type type, bool readOnly)
        {
            DataColumn dc = dt_Grid.Columns.Add(name, type);
            dc.ExtendedProperties["ReadOnly"] = readOnly;
        }

        public bool CodeExists(string code)
        {
            return code != null && hs_Codes.Contains(code);
        }

        public void AddRow(GarrirexGridViewRow row)
        {
            DataRow dr = dt_Grid.NewRow();
            dr["ServiceTypeID"] = row.ServiceTypeID;
            dr["SubServiceTypeID"] = row.SubServiceTypeID;
            dr["StatusCode"] = row.StatusCode;
            dr["Code"] = row.Code;
            dr["Fee"] = row.Fee;
            dr["TotalFee"] = row.TotalFee;
            dr["Frequency"] = row.Frequency;
            dr["Percentage"] = row.Percentage;
            dt_Grid.Rows.Add(dr);
            hs_Codes.Add(row.Code);
        }

        public DataTable GetGarrirexGridView()
        {
            return dt_Grid;
        }
    }
}
