/*
 * Exposes the DataConversion helpers as extension methods on object, byte[], string and sequences.
 * Each one passes its argument straight through, so results on null or bad input are whatever
 * DataConversion returns.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mibemex
{
    /// <summary>The extension forms of the DataConversion helpers that callers use.</summary>
    public static class DataConversionExtensions
    {
        public static int ToInteger(this object value) { return DataConversion.ToInteger(value); }
        public static double ToDouble(this object value) { return DataConversion.ToDouble(value); }
        public static DateTime ToDateTime(this object value) { return DataConversion.ToDateTime(value); }
        public static bool ToBoolean(this object value) { return DataConversion.ToBoolean(value); }
        public static string GZipToString(this byte[] source) { return DataConversion.GZipToString(source); }
        public static byte[] StringToGZip(this string source) { return DataConversion.StringToGZip(source); }
        /// <summary>
        /// C# infers type arguments all or none, and T appears only in the return type, so callers
        /// must name both, as in data.CopyProperties&lt;Target, Source&gt;(flag).
        /// </summary>
        public static T CopyProperties<T, V>(this V data, bool getPropertiesFromTarget) { return DataConversion.CopyProperties<T, V>(data, getPropertiesFromTarget); }
        public static DataTable LINQToDataTable<T>(this IEnumerable<T> query) { return DataConversion.LINQToDataTable(query); }
    }
}
