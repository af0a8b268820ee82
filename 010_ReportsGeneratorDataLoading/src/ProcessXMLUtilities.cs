/*
 * Reads report rows from an XDocument laid out as table/ReportInformation/data, where each field
 * of a row is a child element that wraps Column/Value. The query methods filter, sort or
 * de-duplicate those rows by field text. Most of them return deferred LINQ sequences, so the work
 * runs on enumeration, and a missing element on the path throws NullReferenceException at that
 * time. The ParseNodeData overloads read a direct child of a node, undo entity escapes with
 * Unescape, and convert the text to a nullable type, giving null when the child is absent.
 */
#nullable enable
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading;

internal class ProcessXMLUtilities
{
    /// <summary>
    /// Distinct compares these structs with default value equality, which checks all three fields,
    /// so two entries merge only when name, ID and office all match.
    /// </summary>
    public struct DistinctProviderStruct
    {
        public string? name;
        public string? ID;
        public string? providerOfficeID;
    }

    /// <summary>
    /// zeroIsTrue flips only the integer meaning, and the words true, t, false and f (any case)
    /// mean the same either way. For example, "0" gives true with zeroIsTrue set and false without
    /// it, while "-3" gives false and true. Any other text throws FormatException.
    /// </summary>
    public static bool GetTrueFalse( string valueToTest, bool zeroIsTrue ) {
        if(zeroIsTrue) {
            var num1 = 0;
            if(int.TryParse(valueToTest, out num1)) {
                if(num1 == 0) {
                    return true;
                }
                return false;
            }
            if(string.Compare(valueToTest, "true", true) == 0 || string.Compare(valueToTest, "t", true) == 0) {
                return true;
            }
            if(string.Compare(valueToTest, "false", true) == 0 || string.Compare(valueToTest, "f", true) == 0) {
                return false;
            }
            throw new FormatException();
        }   
        var num2 = 0;
        if(int.TryParse(valueToTest, out num2)) {
            if(num2 == 0) {
                return false;
            }
            return true;
        }
        if(string.Compare(valueToTest, "true", true) == 0 || string.Compare(valueToTest, "t", true) == 0) {
            return true;
        }
        if(string.Compare(valueToTest, "false", true) == 0 || string.Compare(valueToTest, "f", true) == 0) {
            return false;
        }
        throw new FormatException();
    }

    public static List<string?> DistinctFieldList(XDocument xmlReportData, string whichField) {
        var x = new List<string?>();
        // Unlike the other queries, this one is materialized into a list at once, sorted with the
        // default culture-aware string comparison.
        x = xmlReportData.Element("table")!.Element("ReportInformation")!.Elements("data").OrderBy(o => o.Element(whichField)!.Element("Column")!.Element("Value")!.Value).Select(o => (string?)o.Element(whichField)!.Element("Column")!.Element("Value")!.Value).Distinct().ToList();
        return x;
    }

    public static IEnumerable<DistinctProviderStruct> DistinctProviderList(XDocument xmlReportData) {
        // Office is part of each entry, so one provider seen at two offices yields two entries.
        var x = xmlReportData.Element("table")!.Element("ReportInformation")!.Elements("data").OrderBy(o => o.Element("Provider")!.Element("Column")!.Element("Value")!.Value).Select(o => new DistinctProviderStruct { name = o.Element("Provider")!.Element("Column")!.Element("Value")!.Value, ID = o.Element("ProviderID")!.Element("Column")!.Element("Value")!.Value, providerOfficeID = o.Element("OfficeID")!.Element("Column")!.Element("Value")!.Value }).Distinct();
        return x;
    }

    public static IEnumerable<DistinctProviderStruct> DistinctProviderListCombinedAcrossOffices(XDocument xmlReportData) {
        // providerOfficeID stays null, so rows that differ only in office collapse into one entry.
        var x = xmlReportData.Element("table")!.Element("ReportInformation")!.Elements("data").OrderBy(o => o.Element("Provider")!.Element("Column")!.Element("Value")!.Value).Select(o => new DistinctProviderStruct { name = o.Element("Provider")!.Element("Column")!.Element("Value")!.Value, ID = o.Element("ProviderID")!.Element("Column")!.Element("Value")!.Value }).Distinct();
        return x;
    }

    public static IEnumerable<DistinctProviderStruct> DistinctReviewerList(XDocument xmlReportData) {
        // Reviewer name and ID go into the provider struct's name and ID fields, and the office
        // stays null.
        var x = xmlReportData.Element("table")!.Element("ReportInformation")!.Elements("data").OrderBy(o => o.Element("Reviewer")!.Element("Column")!.Element("Value")!.Value).Select(o => new DistinctProviderStruct { name = o.Element("Reviewer")!.Element("Column")!.Element("Value")!.Value ?? "", ID = o.Element("ReviewerID")!.Element("Column")!.Element("Value")!.Value ?? "" }).Distinct();
        return x;
    }

    public static IEnumerable<XElement> FieldVisitsList(XDocument xmlReportData, string queryValue, string whichField) {
        // Matching uses exact string equality on the raw text, with no unescaping, so queryValue
        // must be given in escaped form if the stored value contains entities.
        var x = xmlReportData.Element("table")!.Element("ReportInformation")!.Elements("data").Where(o => o.Element(whichField)!.Element("Column")!.Element("Value")!.Value == queryValue);
        return x;
    }

    public static IEnumerable<XElement> ProviderVisitsList( XDocument xmlReportData, string providerName, string providerID, string providerOfficeID ) {
        // A row must match all three values exactly, so this can return fewer rows than the
        // two-argument overload for the same provider.
        var x = xmlReportData.Element( "table" )!.Element( "ReportInformation" )!.Elements( "data" ).Where( o => o.Element( "Provider" )!.Element( "Column" )!.Element( "Value" )!.Value == providerName && o.Element( "ProviderID" )!.Element( "Column" )!.Element( "Value" )!.Value == providerID && o.Element( "OfficeID" )!.Element( "Column" )!.Element( "Value" )!.Value == providerOfficeID );
        return x;
    }

    public static IEnumerable<XElement> ProviderVisitsList(XDocument xmlReportData, string providerName, string providerID) {
        var x = xmlReportData.Element("table")!.Element("ReportInformation")!.Elements("data").Where(o => o.Element("Provider")!.Element("Column")!.Element("Value")!.Value == providerName && o.Element("ProviderID")!.Element("Column")!.Element("Value")!.Value == providerID);
        return x;
    }
     
    public static IEnumerable<XElement> GetVisitsSortedByProvider(XDocument xmlReportData) {
        // Rows are ordered by provider and then by office, which groups each provider's rows by
        // office.
        var x = xmlReportData.Element("table")!.Element("ReportInformation")!.Elements("data").OrderBy(o => o.Element("Provider")!.Element("Column")!.Element("Value")!.Value).ThenBy(o => o.Element("OfficeID")!.Element("Column")!.Element("Value")!.Value);
        return x;
    }

    public static IEnumerable<XElement> GetVisits(XDocument xmlReportData) {
        // This is the plain row sequence with no filter or sort.
        var x = xmlReportData.Element("table")!.Element("ReportInformation")!.Elements("data").Select(o => o );
        return x;
    }

    public static string Unescape(string input) {
        // &amp; is replaced last so that double-escaped text decodes only one level. For example,
        // "&amp;lt;" becomes "&lt;" and not "<".
        return input.Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
    }

    /// <summary>
    /// The same replacements are applied to each string, and the results go into a new list, so the
    /// input list is not changed.
    /// </summary>
    public static List<string> Unescape(List<string> inputList) {
        var list = new List<string>();
        foreach(var input in inputList) {
            list.Add(input.Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&"));
        }
        return list;
    }

    public static bool NodeChecker(XElement parentNode, string nodeToCheck) {
        // The string cast gives null only when the child is absent. An empty child gives "" and
        // counts as present.
        if ((string?)parentNode.Element(nodeToCheck) != null) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only the first child with this name is read, and its full text content is unescaped.
    /// </summary>
    public static void ParseNodeData(XElement parentNode, string nodeToParse, out string? valueToReturn) {
        if(NodeChecker(parentNode, nodeToParse)) {
            valueToReturn = Unescape(parentNode.Element(nodeToParse)!.Value);
            return;
        }
        valueToReturn = null;
    }

    /// <summary>
    /// int.Parse throws for text such as "" or "1.5", so an empty child element throws rather than
    /// returning null.
    /// </summary>
    public static void ParseNodeData( XElement parentNode, string nodeToParse, out int? valueToReturn ) {
        if(NodeChecker(parentNode, nodeToParse)) {
            valueToReturn = int.Parse(Unescape(parentNode.Element(nodeToParse)!.Value));
            return;
        }
        valueToReturn = null;
    }

    /// <summary>
    /// An empty or unrecognized value reaches GetTrueFalse and raises FormatException.
    /// </summary>
    public static void ParseNodeData(XElement parentNode, string nodeToParse, out bool? valueToReturn, bool zeroIsTrue) {
        if(NodeChecker(parentNode, nodeToParse)) {
            valueToReturn = GetTrueFalse(Unescape((string)parentNode.Element(nodeToParse)!.Value), zeroIsTrue);
            return;
        }
        valueToReturn = null;
    }

    /// <summary>
    /// float.Parse uses the current culture, so a decimal separator in the data must match that
    /// culture.
    /// </summary>
    public static void ParseNodeData(XElement parentNode, string nodeToParse, out float? valueToReturn) {
        if(NodeChecker(parentNode, nodeToParse)) {
            valueToReturn = float.Parse(Unescape((string)parentNode.Element(nodeToParse)!.Value));
            return;
        }
        valueToReturn = null;
    }

    /// <summary>
    /// Like the float overload, this parses with the current culture and throws on empty text.
    /// </summary>
    public static void ParseNodeData(XElement parentNode, string nodeToParse, out double? valueToReturn) {
        if(NodeChecker(parentNode, nodeToParse)) {
            valueToReturn = double.Parse(Unescape((string)parentNode.Element(nodeToParse)!.Value));
            return;
        }
        valueToReturn = null;
    }

    /// <summary>
    /// decimal.Parse keeps exact decimal digits, and it throws on empty text just as the other
    /// numeric overloads do.
    /// </summary>
    public static void ParseNodeData(XElement parentNode, string nodeToParse, out decimal? valueToReturn) {
        if(NodeChecker(parentNode, nodeToParse)) {
            valueToReturn = decimal.Parse(Unescape((string)parentNode.Element(nodeToParse)!.Value));
            return;
        }
        valueToReturn = null;
    }

    /// <summary>
    /// Presence is tested only on the first data child. When that child has the field, every data
    /// child is then read through Column/Value, so each of them must carry that path, and the
    /// unescaped values go through ParseInt before being passed to sumFunction. Otherwise the
    /// result is 0.
    /// </summary>
    public static int FindNumAccurate(XElement parentNode, string nodeToParse) {
        if(NodeChecker(parentNode.Element("data")!, nodeToParse)) {
            return LoadDataUtilities.sumFunction(parentNode.Elements("data").Select(a => LoadDataUtilities.ParseInt(Unescape(a.Element(nodeToParse)!.Element("Column")!.Element("Value")!.Value))));
        }
        return 0;
    }

    /// <summary>
    /// The array is changed in place and the same array is returned. A null entry throws
    /// NullReferenceException.
    /// </summary>
    public static string?[] UnescapeSemiColon(string?[] modifiers) {
        for(int i = 0; i < modifiers.Count(); i++) {
            modifiers[i] = modifiers[i]!.Replace("&sc", ";");
        }
        return modifiers;
    }
}
