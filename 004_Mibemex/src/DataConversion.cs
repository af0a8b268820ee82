/*
 * Converts loosely typed values, grids, tables and objects into other forms. The scalar converters
 * parse an object's ToString text into a typed value and return a fallback (-1, 0, false,
 * DateTime.MinValue, null or an empty string) instead of throwing. The XML and JSON writers
 * flatten DataSets, DataTables, DataGridViews and object sequences into markup strings or streams.
 * LINQToDataTable builds a table whose "Data" column holds each source object, and the fragment
 * writers' callback reads that column back. The reflection helpers copy properties between objects
 * by name, and the GZip pair compresses UTF-8 text with Ionic.Zlib and restores it.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Globalization;
using System.Collections.Generic;
using System.Xml.Linq;
using Ionic.Zlib;
using System.Collections;
using System.Linq;
using System.Text;

namespace Mibemex {
    public static class DataConversion {
        /// <summary>
        /// Parses the value's ToString text with int.TryParse in the current culture. Null and
        /// unparsable text both give -1, so "-1", "abc" and null all return the same value.
        /// Surrounding whitespace and a leading sign are accepted, but "1,000" and "2.5" fail.
        /// </summary>
        public static int ToInteger(object _value) {
            if(_value == null){ return -1; }
            int i; if(int.TryParse(_value.ToString(), out i)){return i;}else{return -1;}
        }

        /// <summary>
        /// Uses the same parse as ToInteger, but null and unparsable text give null, so a failed
        /// parse can be told apart from a real -1.
        /// </summary>
        public static int? ToIntegerNullable(object _value)
        {
            if (_value == null) { return null; }
            int i; if (int.TryParse(_value.ToString(), out i)) { return i; }
            else { return null; }
        }
        /// <summary>
        /// Lets the caller choose the fallback: ToInteger("x", 0) returns 0, and ToInteger("7", 0)
        /// returns 7.
        /// </summary>
        public static int ToInteger(object _value, int _default) {
            if(_value == null){ return _default; }
            int i; if(int.TryParse(_value.ToString(), out i)){return i;}else{return _default;}
        }

        /// <summary>
        /// Builds Root with one child per index i, named Tags[i] and holding Values[i]. The arrays
        /// are paired by position, so their lengths must match. A null value yields an empty
        /// element, and a tag that is not a valid XML name makes XElement throw.
        /// </summary>
        public static XElement ToXElement(string Root, string[] Tags, object[] Values)
        {
            if(Tags.Length != Values.Length){throw new ArgumentException("Tags must have the same number of elements as Values");}
            XElement x = new XElement(Root);
            for(int i=0; i<Tags.Length; i++){
                string t = Tags[i];
                object v = Values[i];
                XElement xt = new XElement(t, v);
                x.Add(xt);
            }
            return x;
        }

        /// <summary>
        /// Adds one RowName element per row under Root. Row i takes its tag names from Tags[i] and
        /// its values from Values[i], and ToXElement checks each row's own pair of lengths. Two
        /// rows give &lt;Root&gt;&lt;Row&gt;…&lt;/Row&gt;&lt;Row&gt;…&lt;/Row&gt;&lt;/Root&gt;.
        /// </summary>
        public static XDocument ToXDocument(string Root, string RowName, string[][] Tags, object[][] Values){
            if(Tags.Length != Values.Length){throw new ArgumentException("Tags must have the same number of elements as Values");}
            XDocument x = new XDocument();
            XElement top = new XElement(Root);
            x.Add(top);
            for(int i=0; i<Tags.Length; i++){
                string[] t = Tags[i];
                object[] v = Values[i];
                top.Add(ToXElement(RowName, t, v));
            }
            return x;
        }

        /// <summary>
        /// Single-row form: the document holds exactly one RowName element under Root.
        /// </summary>
        public static XDocument ToXDocument(string Root, string RowName, string[] Tags, object[] Values){
            if(Tags.Length != Values.Length){throw new ArgumentException("Tags must have the same number of elements as Values");}
            XDocument x = new XDocument();
            XElement top = new XElement(Root);
            x.Add(top);
            top.Add(ToXElement(RowName, Tags, Values));
            return x;
        }


        /// <summary>
        /// Parses with decimal.TryParse in the current culture, which also accepts thousands
        /// separators. Failure and null both give -1.
        /// </summary>
        public static decimal ToDecimal(object _value) {
            if(_value == null){ return -1; }
            decimal i; if(decimal.TryParse(_value.ToString(), out i)){return i;}else{return -1;}
        }

        /// <summary>
        /// Parses the text as a date in the current culture. Null or unparsable input gives
        /// DateTime.MinValue, which ToDataRow and LINQToDataTable then treat as no date.
        /// </summary>
        public static DateTime ToDateTime(object _value) {
            if (_value == null) { return DateTime.MinValue; }
            DateTime i; if (DateTime.TryParse(_value.ToString(), CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out i)) { return i; } else { return DateTime.MinValue; }
        }

        /// <summary>
        /// Works like ToDateTime, but failure yields null instead of DateTime.MinValue.
        /// </summary>
        public static DateTime? ToDateTimeNullable(object _value) {
            if (_value == null) { return null; }
            DateTime i; if (DateTime.TryParse(_value.ToString(), CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out i)) { return i; } else { return null; }
        }

        /// <summary>
        /// Accepts either date text or a plain number. A number is read as an OLE Automation date,
        /// the form spreadsheets store: whole days counted from the OLE base date, with the
        /// fraction as the time of day, so an extra 0.5 adds twelve hours.
        /// </summary>
        public static DateTime ToDateFromImport(object _value) {
            if (_value == null) { return DateTime.MinValue; }
            DateTime i; 
            if (DateTime.TryParse(_value.ToString(), CultureInfo.CurrentCulture, System.Globalization.DateTimeStyles.None, out i)) { return i; } else {
                double dbl=0;
                if (double.TryParse(_value.ToString(), out dbl)) {
                    try
                    {
                        // FromOADate throws for numbers outside its range, and the catch turns
                        // that into DateTime.MinValue.
                        i = DateTime.FromOADate(dbl);
                        return i;
                    }
                    catch {
                        return DateTime.MinValue;
                    }
                }
                else { 
                    return DateTime.MinValue; 
                }
            }
        }

        /// <summary>
        /// Null becomes an empty string; anything else, DBNull included, uses its own ToString.
        /// </summary>
        public static string ToString(object _value) {
            if(_value == null){ return ""; }
            return _value.ToString();
        }

        /// <summary>
        /// The MemoryStream is not disposed here because Image.FromStream needs its stream open for
        /// the image's lifetime. Bytes in a format GDI+ does not recognise make FromStream throw.
        /// </summary>
        public static System.Drawing.Image ToImage(byte[] _value) {
            return System.Drawing.Image.FromStream(new MemoryStream(_value, 0, _value.Length));
        }

        /// <summary>
        /// bool.TryParse accepts only "True" or "False", in any case and with surrounding
        /// whitespace. "1", "yes" and every failed parse give false.
        /// </summary>
        public static bool ToBoolean(object _value) {
            if(_value == null){return false;}
            bool _bool = false;
            bool works = bool.TryParse(_value.ToString(), out _bool);
            if(works){return _bool;} else{ return works; }
        }

        /// <summary>
        /// Null, empty text and unparsable text all give null; only text that bool.TryParse accepts
        /// gives a value.
        /// </summary>
        public static bool? ToBooleanNullable(object _value) {
            if (_value == null) { return null; }
            if (_value.ToString() == "") { return null; }
            bool _bool = false;
            if (bool.TryParse(_value.ToString(), out _bool)) { return _bool; } else { return null; }
        }

        /// <summary>
        /// Null and unparsable text give 0, so a real zero and a failure return the same value.
        /// </summary>
        public static double ToDouble(object _value) {
            if(_value == null){return 0;}
            double f = 0;
            if(Double.TryParse(_value.ToString(), out f)){return f;}else{return 0;}
        }

        public static float ToFloat(object _value) {
            if(_value == null){return 0;}
            float f = 0;
            if(Single.TryParse(_value.ToString(), out f)){return f;}else{return 0;}
        }

        /// <summary>
        /// A direct cast: a byte[] comes back as is and null passes through as null. Any other type
        /// throws InvalidCastException, which the catch turns into null.
        /// </summary>
        public static byte[] ToBytes(object _value) {
            try {
                return (byte[])_value;
            }
            catch {
                return null;
            }
        }

		/// <summary>
		/// Concatenates the whole set into one string: a DataSetName root, one element per table,
		/// and each cell as a CDATA element named after its column. There is no per-row wrapper, so
		/// each row's cells follow the previous row's as repeated column elements. Names are used
		/// unchanged, and DBNull cells become empty CDATA.
		/// </summary>
		public static string ToXML(DataSet _ds){
			string xml = "";
            xml += "<"+_ds.DataSetName+">";
			foreach(DataTable dt in _ds.Tables){
				xml += "<"+dt.TableName+">";
				foreach(DataRow row in dt.Rows){
					foreach(DataColumn col in dt.Columns){
						xml += "<"+col.ColumnName+">";
							xml += "<![CDATA["+row[col].ToString()+"]]>";
						xml += "</"+col.ColumnName+">";
					}
				}
				xml += "</"+dt.TableName+">";
			}

            xml += "</" + _ds.DataSetName + ">";
			return xml;
		}
		

        /// <summary>
        /// Writes one &lt;row&gt; per table row, with a CDATA element per cell. Column tag names
        /// lose spaces, dots and ampersands, so "Pat. ID" becomes "PatID".
        /// </summary>
        public static string ToXML(DataTable _dt) {
            System.Text.StringBuilder _sb = new System.Text.StringBuilder();
            // An unnamed table is renamed "table" in place, so the caller's DataTable keeps that
            // name afterwards.
            if (_dt.TableName == "") { _dt.TableName = "table"; }
            _sb.Append("<" + _dt.TableName + ">");
            int rows = _dt.Rows.Count;
            int cols = _dt.Columns.Count;

            for (int i = 0; i < rows; i++) {
                _sb.Append("<row>");
                for (int j = 0; j < cols; j++) {
                    string _colname = _dt.Columns[j].ColumnName;
                    _sb.Append("<" + _colname.Replace(" ", "").Replace(".","").Replace("&","") + ">");
                    _sb.Append("<![CDATA[" + _dt.Rows[i][j].ToString() + "]]>");
                    _sb.Append("</" + _colname.Replace(" ", "").Replace(".", "").Replace("&", "") + ">");
                }
                _sb.Append("</row>");
            }

            _sb.Append("</" + _dt.TableName + ">");
            return _sb.ToString();
        }

        /// <summary>
        /// Reads cell values from the grid, not from its data source, so every grid row is written,
        /// including the new-row placeholder when the grid shows one. Each cell carries its
        /// column's visibility and DisplayIndex beside the value, so a reader can restore the
        /// column order. Null cells become empty CDATA.
        /// </summary>
        public static string ToXML(DataGridView _dt)
        {
            System.Text.StringBuilder _sb = new System.Text.StringBuilder();
            string xTablename = "table";
            _sb.Append("<" + xTablename + ">");
            int rows = _dt.Rows.Count;
            int cols = _dt.Columns.Count;

            for (int i = 0; i < rows; i++)
            {
                _sb.Append("<data>");
                for (int j = 0; j < cols; j++)
                {
                    string _colname = _dt.Columns[j].Name;
                    _sb.Append("<" + _colname.Replace(" ", "").Replace(".", "").Replace("&", "") + ">");
                    DataGridViewColumn column = _dt.Columns[j];
                    _sb.Append("<Column>");
                    _sb.Append("<Visible>" + column.Visible.ToString() + "</Visible>"); 
                    _sb.Append("<Ordinal>" + column.DisplayIndex.ToString() + "</Ordinal>");
                    _sb.Append("<Value><![CDATA[" + (_dt.Rows[i].Cells[j].Value == null ? "" : _dt.Rows[i].Cells[j].Value.ToString()) + "]]></Value>");
                    _sb.Append("</Column>");
                    _sb.Append("</" + _colname.Replace(" ", "").Replace(".", "").Replace("&", "") + ">");
                }
                _sb.Append("</data>");
            }

            _sb.Append("</" + xTablename + ">");
            return _sb.ToString();
        }
        /// <summary>
        /// Writes the fragment into a MemoryStream and decodes it as UTF-8. The two match because
        /// StreamWriter(Stream) writes UTF-8 without a byte order mark. The fragment writer flushes
        /// its writer instead of disposing it, so the stream is still open for ToArray.
        /// </summary>
        public static string ToXMLFragment(DataGridView _dt, string fieldName )
        {
            MemoryStream theOutput = new MemoryStream();
            ToXMLFragment(_dt, fieldName, theOutput);
            return System.Text.Encoding.UTF8.GetString(theOutput.ToArray());
        }
        /// <summary>
        /// Callback the fragment writers use to add extra text to each row's element or object. It
        /// receives a value taken from the row plus the row's "Pat. ID" text, and whatever it
        /// returns is written verbatim.
        /// </summary>
        public delegate String getXML(object xml, string patientID);
        /// <summary>
        /// A DataTable source is read through its DefaultView, so rows follow the view's sort and
        /// filter. Each table column is written under the name of the grid column bound to it; a
        /// table column the grid shows no column for is left out. Any other source is read cell by
        /// cell from the grid.
        /// </summary>
        public static void ToXMLFragment(DataGridView _dgv, string fieldName, System.IO.Stream thestream, bool showOrdinals=true, getXML callback =null)
        {
            // The writer is flushed but never disposed, so thestream stays open for the caller to
            // read or keep writing.
            StreamWriter tw = new StreamWriter(thestream);
            string xTablename = fieldName;
            tw.Write("<" + xTablename + ">" + "\n");
            if (_dgv.DataSource is DataTable)
            {
                DataTable _dt = (DataTable)_dgv.DataSource;
                int rows = _dt.Rows.Count;
                int cols = _dt.Columns.Count;
                // Mono's grid makes no column for a byte[] table column, so grid and table columns
                // are paired by the grid column's DataPropertyName, not by position.
                DataGridViewColumn[] gridColumns = new DataGridViewColumn[cols];
                // A table column with no bound grid column keeps a null slot in gridColumns and is
                // skipped below. Example: table columns Name, Photo and Age, with the grid showing
                // only Name and Age, give the slots [Name, null, Age].
                foreach (DataGridViewColumn gridColumn in _dgv.Columns)
                    if (_dt.Columns.Contains(gridColumn.DataPropertyName))
                        gridColumns[_dt.Columns.IndexOf(gridColumn.DataPropertyName)] = gridColumn;

                // Column j indexes both the view row and gridColumns, which is why gridColumns is
                // laid out by table column position.
                for (int i = 0; i < rows; i++)
                {
                    tw.Write("<data>" + "\n");
                    for (int j = 0; j < cols; j++)
                    {
                        DataGridViewColumn column = gridColumns[j];
                        if (column == null)
                            continue;
                        // The element takes the grid column's Name, not the table column's name,
                        // with spaces, dots and ampersands removed.
                        string _colname = column.Name;
                        tw.Write("<" + _colname.Replace(" ", "").Replace(".", "").Replace("&", "") + ">" + "\n");
                        string data = "";
                        if (_dt.DefaultView[i][j]!=null)
                        {
                            // Dates are written with ToShortDateString in the current culture,
                            // which drops the time of day.
                            if (_dt.DefaultView[i][j].GetType() == typeof(DateTime))
                            {
                                if (_dt.DefaultView[i][j] != DBNull.Value)
                                {
                                    data = ((DateTime)_dt.DefaultView[i][j]).ToShortDateString();
                                }
                                else
                                {
                                    data = "";
                                }
                            }
                            else
                            {
                                // Other values have NUL characters removed and are escaped with
                                // SecurityElement.Escape, even though they go inside a CDATA
                                // section. So "a<b" is written as "a&lt;b", and a reader must
                                // unescape it; UnescapeString reverses exactly these entities.
                                data = System.Security.SecurityElement.Escape(_dt.DefaultView[i][j].ToString().Replace("\0", ""));
                            }
                        }

                        // With showOrdinals, each value is wrapped in a Column element that also
                        // carries the grid column's visibility and display position. Without it,
                        // only the CDATA value is written.
                        if(showOrdinals){
                            tw.Write("<Column>" + "\n");
                            tw.Write("<Visible>" + column.Visible.ToString() + "</Visible>" + "\n");
                            tw.Write("<Ordinal>" + column.DisplayIndex.ToString() + "</Ordinal>" + "\n");
                            tw.Write("<Value><![CDATA[" + (_dt.DefaultView[i][j] == null ? "" : data) + "]]></Value>" + "\n");
                            tw.Write("</Column>" + "\n");
                        }else{
                            tw.Write("<![CDATA[" + (_dt.DefaultView[i][j] == null ? "" : data) + "]]>" + "\n");
                        }
                        tw.Write("</" + _colname.Replace(" ", "").Replace(".", "").Replace("&", "") + ">" + "\n");
                    }
                    // The callback needs the view to have "Data" and "Pat. ID" columns. A table
                    // built by LINQToDataTable supplies "Data", which holds each row's source
                    // object.
                    if (callback != null)
                    {
                        tw.Write(callback(_dt.DefaultView[i]["Data"],_dt.DefaultView[i]["Pat. ID"].ToString()));
                    }
                    tw.Write("</data>" + "\n");
                    // Flushing after each row pushes every finished row into the stream as soon as
                    // it is written.
                    tw.Flush();
                } 

                tw.Write("</" + xTablename + ">" + "\n");
            }
            else
            {
                // Without a DataTable source, the grid's own cells are read by position, and the
                // grid's new-row placeholder is skipped.
                int rows = _dgv.Rows.Count;
                int cols = _dgv.Columns.Count;

                for (int i = 0; i < rows; i++)
                {
                    if (!_dgv.Rows[i].IsNewRow)
                    {
                        tw.Write("<data>" + "\n");
                        for (int j = 0; j < cols; j++)
                        {
                            string _colname = _dgv.Columns[j].Name;
                            tw.Write("<" + _colname.Replace(" ", "").Replace(".", "").Replace("&", "") + ">" + "\n");
                            DataGridViewColumn column = _dgv.Columns[j];
                            string data = "";
                            if (_dgv.Rows[i].Cells[j].Value != null)
                            {
                                // Here the date test uses the cell's declared ValueType, not the
                                // runtime type of its value.
                                if (_dgv.Rows[i].Cells[j].ValueType == typeof(DateTime))
                                {
                                    if (_dgv.Rows[i].Cells[j].Value != DBNull.Value)
                                    {
                                        data = ((DateTime)_dgv.Rows[i].Cells[j].Value).ToShortDateString();
                                    }
                                    else
                                    {
                                        data = "";
                                    }
                                }
                                else
                                {
                                    data = System.Security.SecurityElement.Escape(_dgv.Rows[i].Cells[j].Value.ToString().Replace("\0", ""));
                                }
                            }
                            if (showOrdinals) { 
                                tw.Write("<Column>" + "\n");
                                tw.Write("<Visible>" + column.Visible.ToString() + "</Visible>" + "\n");
                                tw.Write("<Ordinal>" + column.DisplayIndex.ToString() + "</Ordinal>" + "\n");
                                tw.Write("<Value><![CDATA[" + (_dgv.Rows[i].Cells[j].Value == null ? "" : data) + "]]></Value>" + "\n");
                                tw.Write("</Column>" + "\n");
                            }else{
                                tw.Write("<![CDATA[" + (_dgv.Rows[i].Cells[j].Value == null ? "" : data) + "]]>" + "\n");
                            }
                            tw.Write("</" + _colname.Replace(" ", "").Replace(".", "").Replace("&", "") + ">" + "\n");
                        }
                        if (callback!=null)
                        {
                            // This path reads grid cells named "Data" and "Pat. ID". The grid
                            // needs both columns and a non-null patient ID cell, or the lookup or
                            // the ToString call throws.
                            tw.Write(callback(_dgv.Rows[i].Cells["Data"].Value,_dgv.Rows[i].Cells["Pat. ID"].Value.ToString()));
                        }
                        tw.Write("</data>" + "\n");
                        tw.Flush();
                    }
                } 

                tw.Write("</" + xTablename + ">" + "\n");
            }
            tw.Flush();
        }

		/// <summary>
		/// Escapes the five XML-special characters &amp;, &lt;, &gt;, " and ' as entities.
		/// </summary>
		public static string escapeString(string thestring){
			return System.Security.SecurityElement.Escape(thestring);
		}

		/// <summary>
		/// Reverses those five entities. &amp;amp; is replaced last so that "&amp;amp;lt;" becomes
		/// "&amp;lt;" and not "&lt;"; replacing it first would unescape that text twice.
		/// </summary>
		public static string UnescapeString(string input){
			return input.Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
		}
		/// <summary>
		/// Writes the grid as a JSON member that starts with a comma, so it must follow another
		/// member inside an enclosing object: ,"name":{"data":[{...},{...}]}. Each grid row becomes
		/// an object keyed by cleaned column name, and the new-row placeholder is skipped. Values
		/// are always read from grid cells, never from a data source.
		/// </summary>
		public static void ToJSONFragment(DataGridView _dt, string fieldName, System.IO.Stream thestream, bool showOrdinals = true, getXML callback = null)
		{
			StreamWriter tw = new StreamWriter(thestream);
			string xTablename = fieldName;
			tw.Write("," + "\"" + xTablename + "\":{");

			tw.Write("\"data\":[");
			int rows = _dt.Rows.Count;
			int cols = _dt.Columns.Count;
			// Rows are collected as strings and joined with commas at the end, so no comma follows
			// the last row.
			ArrayList dataArray = new ArrayList();
			for (int i = 0; i < rows; i++)
			{
				if (!_dt.Rows[i].IsNewRow)
				{
					StringBuilder rowData = new StringBuilder();
					ArrayList columnData = new ArrayList();

					for (int j = 0; j < cols; j++)
					{
						StringBuilder columnBuffer = new StringBuilder();
						string _colname = _dt.Columns[j].Name;
						string data = "";
						if (_dt.Rows[i].Cells[j].Value != null)
						{
							if (_dt.Rows[i].Cells[j].ValueType == typeof(DateTime))
							{
								if (_dt.Rows[i].Cells[j].Value != DBNull.Value)
								{
									data = ((DateTime)_dt.Rows[i].Cells[j].Value).ToShortDateString();
								}
								else
								{
									data = "";
								}
							}
							else
							{
								data = _dt.Rows[i].Cells[j].Value.ToString();
							}
						}

						// Only the grid named grd_Garrirex keeps spaces in its keys: "Pat. ID"
						// becomes "Pat ID" there and "PatID" elsewhere.
						if (_dt.Name == "grd_Garrirex")
						{
							columnBuffer.Append(@"""" + _colname.Replace(".", "").Replace("&", "").Replace("\"", "\\\"") + @""":");
						}
						else
						{
							// Key cleanup removes spaces, dots and ampersands and escapes double
							// quotes.
							columnBuffer.Append(@"""" + _colname.Replace(" ", "").Replace(".", "").Replace("&", "").Replace("\"", "\\\"") + @""":");
						}
						DataGridViewColumn column = _dt.Columns[j];
						if (showOrdinals)
						{
							// With showOrdinals, each key maps to
							// {"Column":{"Visible":"True","Ordinal":"0","Value":"..."}}, with
							// every field written as a string. Visible uses .NET's capitalised
							// True or False.
							columnBuffer.Append(@"{""Column"":{");
							columnBuffer.Append(@"""Visible"":" + @"""" + column.Visible.ToString() + @""",");
							columnBuffer.Append(@"""Ordinal"":" + @"""" + column.DisplayIndex.ToString() + @""",");
							// Backslashes are escaped first, so the backslashes added before
							// quotes are not doubled again. Carriage returns then become newlines,
							// and every newline becomes \n, so a CR-LF pair ends up as two escaped
							// newlines.
							columnBuffer.Append(
								@"""Value"":" + @"""" + (_dt.Rows[i].Cells[j].Value == null ? "" : data)
									.Replace(@"\", @"\\")
									.Replace(@"""", @"\""")
									.Replace("\r", "\n")
									.Replace("\n", @"\n") + @"""");
							columnBuffer.Append("}}");
						}
						else
						{
							// Without ordinals, the key maps directly to the escaped value string.
							columnBuffer.Append(@"""" + (_dt.Rows[i].Cells[j].Value == null ? "" : 
								data
								.Replace(@"\", @"\\")
								.Replace(@"""", @"\""")
								.Replace("\r","\n")
								.Replace("\n", @"\n")) + @"""");
						}
						columnData.Add(columnBuffer.ToString());
					}

					rowData.Append("{");
					rowData.Append(string.Join(",", (string[])columnData.ToArray(typeof(string))));

					if (callback != null)
					{
						// The callback's text is placed right after the last column with no comma
						// added, so it must begin with its own comma. Here it receives the row's
						// "VisitID" and "Pat. ID" cell text, and both cells must exist and be
						// non-null.
						rowData.Append(callback(_dt.Rows[i].Cells["VisitID"].Value.ToString(), _dt.Rows[i].Cells["Pat. ID"].Value.ToString()));
					}
					rowData.Append("}");
					dataArray.Add((rowData.ToString()));
				}
			}
			string fullString = string.Join(",", (string[])dataArray.ToArray(typeof(string)));
			tw.Write(fullString);
			tw.Write("]}");
			tw.Flush();
		}


        /// <summary>
        /// Reads the property list from the first item's runtime type and reuses it for every later
        /// item. Each property becomes an element holding its value's ToString text, not escaped
        /// and with no per-item wrapper. A null query gives "", and an empty one gives
        /// "&lt;table&gt;&lt;/table&gt;".
        /// </summary>
        public static string ToXML<T>(IEnumerable<T> _query)
        {
            string xml = "";
            PropertyInfo[] pro = null;
            xml += "<table>";
            if (_query == null) { return ""; }
            foreach (var t in _query)
            {
                if (pro == null)
                {
                    pro = t.GetType().GetProperties();
                }
                foreach (PropertyInfo p in pro)
                {
                    Type theType = p.PropertyType;

                    xml += "<" + p.Name + ">";
                    xml += (p.GetValue(t, null) == null ? "" : p.GetValue(t, null));
                    xml += "</" + p.Name + ">";
                }

            }
            xml += "</table>";
            return xml;
        }


        /// <summary>
        /// Builds a schema from the object's public properties and returns a row made with NewRow.
        /// The row is never added to the table's Rows, so it stays detached, though its Table
        /// property still holds the schema. Null input gives null.
        /// </summary>
        public static DataRow ToDataRow(Object _query)
        {
            DataTable dtResult = new DataTable();
            PropertyInfo[] pro = null;
            var _Data = _query;
            if (_query == null) { return null; }

            DataRow theRow;
            if (pro == null)
            {
                pro = _Data.GetType().GetProperties();
                // Get each property's name and type and create the
                // column schema based on those properties. Since I'm
                // using late binding and PropertyInfo, I need to use
                // the overloaded
                // Add(new DataColumn().ColumnName, theType) method.
                foreach (PropertyInfo p in pro)
                {
                    Type theType = p.PropertyType;
                    // Nullable<T> properties are unwrapped to T because DataColumn does not accept
                    // Nullable types. A null value is stored as DBNull instead.
                    if (theType.IsGenericType &&  
                        theType.GetGenericTypeDefinition() == typeof(Nullable<>))
                    {
                        theType = theType.GetGenericArguments()[0];
                    }

                    // DOB is always typed DateTime, whatever the property's own type.
                    if (p.Name == "DOB")
                    {
                        // Prevents datetime conversion err
                        dtResult.Columns.Add(new DataColumn(p.Name, typeof(DateTime)));
                    }
                    else
                    {
                        dtResult.Columns.Add(new DataColumn(p.Name, theType));
                    }


                }
            }
            theRow = dtResult.NewRow();
            // Take the proerties array and load the actual values:
            foreach (PropertyInfo p in pro)
            {
                // Trace for a null DOB: it becomes DBNull, whose ToString is empty, so ToDateTime
                // returns MinValue and the check below stores DBNull. Text that does not parse as
                // a date ends the same way.
                if (p.Name == "DOB")
                {
                    // Prevents datetime conversion err
                    theRow[p.Name] = ToDateTime(p.GetValue(_Data, null) ==
                                                null ? DBNull.Value : p.GetValue(_Data, null));
                    // Prevents weird dates (01/01/0001) from appearing in grid as 12/31/0999
                    if (((DateTime)theRow[p.Name]).Date == DateTime.MinValue.Date)
                    {
                        theRow[p.Name] = DBNull.Value;
                    }
                }
                else
                {
                    // Use a ternary operator to store a null value
                    // as DBNull.
                    theRow[p.Name] = p.GetValue(_Data, null) ==
                                                null ? DBNull.Value : p.GetValue(_Data, null);
                }

            }

            return theRow;
        }

        // Create a data table using the properties of each object within an IEnumerable
        public static DataTable LINQToDataTable<T>(IEnumerable<T> _query)
        {
            // Schema for our result table
            DataTable dtResult = new DataTable();
            // The schema comes from the first item's runtime type, and later items are read with
            // the same PropertyInfo objects, so an item not of that type makes GetValue throw. An
            // empty sequence returns a table with no columns, not even "Data".
            PropertyInfo[] pro = null;
            /* Don't bother if theres no selection, otherwise
            you'll get an exception on the first DataSet
            instantiation: */
            if (_query == null) { return dtResult; }
            /* Notify the DataTable that we're about to start loading a bunch of results */
            dtResult.BeginLoadData();
            foreach (var t in _query)
            {
                DataRow theRow;
                if (pro == null)
                {
                    pro = t.GetType().GetProperties();
                    // Get each property's name and type and create the
                    // column schema based on those properties. Since I'm
                    // using late binding and PropertyInfo, I need to use
                    // the overloaded
                    // Add(new DataColumn().ColumnName, theType) method.
                    foreach (PropertyInfo p in pro)
                    {
                        Type theType = p.PropertyType;
                        if (theType.IsGenericType &&  
                            theType.GetGenericTypeDefinition() == typeof(Nullable<>))
                        {
                            theType = theType.GetGenericArguments()[0];
                        }

                        if (p.Name == "DOB")
                        {
                            // Prevents datetime conversion err
                            dtResult.Columns.Add(new DataColumn(p.Name, typeof(DateTime)));
                        }
                        else
                        {
                            dtResult.Columns.Add(new DataColumn(p.Name, theType));
                        }


                    }
                    // Add one more column to our schema, which
                    // will store the actual object in its current state:
                    dtResult.Columns.Add(new DataColumn("Data", typeof(T)));
                }
                theRow = dtResult.NewRow();
                // Take the proerties array and load the actual values:
                foreach (PropertyInfo p in pro)
                {
                    if (p.Name == "DOB")
                    {
                        // Prevents datetime conversion err
                        theRow[p.Name] = ToDateTime(p.GetValue(t, null) ==
                                                    null ? DBNull.Value : p.GetValue(t, null));
                        // Prevents weird dates (01/01/0001) from appearing in grid as 12/31/0999
                        DateTime pDOB = ((DateTime)theRow[p.Name]).Date;
                        // .Date forces date only:
                        if (pDOB == DateTime.MinValue.Date)
                        {
                            theRow[p.Name] = DBNull.Value;
                        }
                    }
                    else
                    {
                        // Use a ternary operator to store a null value
                        // as DBNull.
                        theRow[p.Name] = p.GetValue(t, null) ==
                                                    null ? DBNull.Value : p.GetValue(t, null);
                    }
                    
                }
                // Finally, store the object itself for later use:
                theRow["Data"] = t;
                // The "Data" column, typed T, holds each source object, and ToXMLFragment's
                // callback reads it back by name.
                dtResult.Rows.Add(theRow);
            }
            // Tell the table we're done loading the results
            dtResult.EndLoadData();

            return dtResult;
        }
        /// <summary>
        /// A plain cast: throws InvalidCastException when o is not a T.
        /// </summary>
        public static T Cast<T>(Object o)
        {
            return (T)o;
        }

        /// <summary>
        /// Copies every public property of the source onto the target property of the same name,
        /// skipping any property whose name contains "Entity". Each copied property must exist and
        /// be writable on the target, or GetProperty or SetValue throws. A null argument is
        /// replaced by a new T from GetNewObject before copying.
        /// </summary>
        public static void CopyEntityObject<T>(T _Source, T _Target)
        {
            // Gets the type
            if (_Source == null) { _Source = GetNewObject<T>(); }
            if (_Target == null) { _Target = GetNewObject<T>(); }
            Type _SourceType = _Source.GetType();
            Type _TargetType = _Target.GetType();

            // Loops through all properties
            foreach (PropertyInfo prop in _SourceType.GetProperties())
            {
                if (prop.Name.Contains("Entity") == false)
                {
                    _TargetType.GetProperty(prop.Name).SetValue(_Target, prop.GetValue(_Source, null), null);
                }

            }
        }

        /// <summary>
        /// Copies writable properties whose declaring type is not abstract, so properties declared
        /// on an abstract base are left untouched. Both arguments must be non-null, and the target
        /// must have every copied property by name.
        /// </summary>
        public static void CopyProperties<T>(T _Source, T _Target)
        {

            // Gets the type
            Type _SourceType = _Source.GetType();
            Type _TargetType = _Target.GetType();

            // Loops through all properties
            foreach (PropertyInfo prop in _SourceType.GetProperties())
            {
                if (prop.CanWrite == true)
                {   
                    if (prop.DeclaringType.IsAbstract == false) {
                        _TargetType.GetProperty(prop.Name).SetValue(_Target, prop.GetValue(_Source, null), null);
                    }
                }

            }
        }

        // Copy properties between anonymous classes and presently defined classes
        public static T CopyProperties<T, V>(V _Data, bool GetPropertiesFromTarget)
        {
            // Creates a new T and fills it by property name from _Data. With
            // GetPropertiesFromTarget, every publicly settable target property must also exist on
            // the source; a missing one makes GetProperty return null and the call throw.
            // Otherwise the source's properties drive the copy, and those the target lacks are
            // skipped. Any exception discards the partly filled object and returns default(T). T
            // needs a public parameterless constructor, or _Return is null and GetType throws
            // before the try.
            T _Return = GetNewObject<T>();
            Type _SourceType = _Data.GetType();
            Type _TargetType = _Return.GetType();

            try
            {

                if (GetPropertiesFromTarget == true) {
                    // Loops through all properties
                    foreach (PropertyInfo prop in _TargetType.GetProperties())
                    {
                        string name = prop.Name;
                         
                        if (prop.CanWrite == true)
                        {
                            MethodInfo mi = prop.SetMethod;
                            if (mi != null && mi.IsPublic)
                            {
                                prop.SetValue(_Return, _SourceType.GetProperty(prop.Name).GetValue(_Data, null), null);
                            }

                        }

                    }
                    return _Return;
                } else {
                    // Loops through all properties
                    foreach (PropertyInfo prop in _SourceType.GetProperties())
                    {
                        string name = prop.Name;

                        PropertyInfo targetProp = _TargetType.GetProperty(prop.Name);
                        if (targetProp != null && targetProp.CanWrite == true)
                        {
                            MethodInfo mi = targetProp.SetMethod;
                            if (mi != null && mi.IsPublic)
                            {
                                targetProp.SetValue(_Return, prop.GetValue(_Data, null), null);
                            }

                        }

                    }
                    return _Return;
                }

            }
            catch (Exception)
            {
                return default(T);
            }
        }

        /// <summary>
        /// Calls T's public parameterless constructor through reflection. When there is none,
        /// GetConstructor returns null, the failed Invoke is caught, and the result is default(T):
        /// null for a class, the zero value for a struct.
        /// </summary>
        public static T GetNewObject<T>()
        {
            try
            {
                ConstructorInfo info = typeof(T).GetConstructor(Type.EmptyTypes);
                T t = (T)info.Invoke(null);
                return t;
            }
            catch
            {
                return default(T);
            }
        }

        /// <summary>
        /// Writes the string through a StreamWriter, which encodes it as UTF-8 without a byte order
        /// mark, then compresses those bytes into a gzip stream at best compression. Null input
        /// gives null.
        /// </summary>
        public static byte[] StringToGZip(string source)
        {
            if (source == null) { return null; }
            
            byte[] toReturn = new byte[1];
            MemoryStream m = new MemoryStream();
            MemoryStream source2 = new MemoryStream();
            StreamWriter w = new StreamWriter(source2);
            w.Write(source);
            w.Flush();
            source2.Seek(0, SeekOrigin.Begin);

            using (GZipStream g = new GZipStream(m,CompressionMode.Compress, CompressionLevel.BestCompression)) {
                source2.WriteTo(g);
                // Closing the gzip stream writes its last block and trailer, and only then is
                // m.ToArray read. MemoryStream.ToArray still works after the stream is closed.
                g.Close();
                toReturn = m.ToArray();
            }
            return toReturn;
        }
        /// <summary>
        /// Decompresses in 255-byte chunks until Read returns nothing. Null gives null, and an
        /// empty array gives a one-byte zero array, not an empty one.
        /// </summary>
        static byte[] GunZip(byte[] source) {
            if (source == null) { return null; }
            byte[] toReturn = new byte[1];
            if (source.Length == 0) { return toReturn; }
            MemoryStream m = new MemoryStream();
            MemoryStream dest = new MemoryStream();
            m.Write(source, 0, source.Length);
            m.Flush();
            m.Seek(0, SeekOrigin.Begin);
            using (GZipStream g = new GZipStream(m,CompressionMode.Decompress)) {
                byte[] buffer = new byte[255];
                while (true)
                {
                    int read = g.Read(buffer, 0, 255);
                    if (read <= 0) { break; }
                    dest.Write(buffer, 0, read);
                }
                g.Close();
                toReturn = dest.ToArray();
            }

            return toReturn;
        }
        /// <summary>
        /// Writes the bytes to foo.bin in MibemexVariables.MibemexDirectory, replacing any existing
        /// file.
        /// </summary>
        public static void writeToFile(byte[] source) {
            FileStream f = File.Open(MibemexVariables.MibemexDirectory + "/foo.bin", FileMode.Create, FileAccess.Write);
            f.Write(source,0,source.Length);
        }
        /// <summary>
        /// Decodes the decompressed bytes as UTF-8, matching StringToGZip's encoding. Only results
        /// longer than one byte are decoded, so GunZip's one-byte result for empty input, and any
        /// one-byte payload such as a single ASCII character, give an empty string.
        /// </summary>
        public static string GZipToString(byte[] source) {
            string toReturn = "";
            if (source == null) { return toReturn; }
            byte[] dbyte = GunZip(source);
            if (dbyte.Length > 1)
            {
                toReturn = System.Text.Encoding.UTF8.GetString(dbyte);
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the first item, or default(T) for an empty sequence; a null sequence throws.
        /// </summary>
        public static T GetFirst<T>(IEnumerable<T> _Enumerable) {
            foreach (T item in _Enumerable)
            {
                // return the first one found:
                return item;
            }
            return default(T);
        }

        /// <summary>
        /// Type.GetType finds a bare type name only in the calling assembly or mscorlib. Other
        /// types need an assembly-qualified name; otherwise it returns null and GetAssembly throws.
        /// </summary>
        public static string AssemblyPath(string _Class)
        {
            return Path.GetDirectoryName(Assembly.GetAssembly(Type.GetType(_Class)).Location);
        }

        /// <summary>
        /// Removes one leading ", " or, when there is none, one trailing ", ", never both, so ", a,
        /// " becomes "a, ". Ordinal comparison keeps the test independent of culture.
        /// </summary>
        public static string ClearComma(string value)
        {
            if (value == null) { return ""; }
            if (value == "") { return ""; }
            if (value.StartsWith(", ", StringComparison.Ordinal)) { return value.Substring(2, value.Length - 2); }
            if (value.EndsWith(", ", StringComparison.Ordinal)) { return value.Substring(0, value.Length - 2); } 
            return value;
        }

    }
}
