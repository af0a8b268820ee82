namespace Mibemex.DataAccess.Office
{
    /// <summary>
    /// Element type IDs of the marker points on a page, as the editor and the calculators use
    /// them: 1 history, 2 exam, 3 decision, 4 diagnosis, 5 note macro.
    /// </summary>
    public static class FormEnum
    {
        public enum ElementTypes
        {
            History = 1,
            Exam = 2,
            Decision = 3,
            StoreDiagnosis = 4,
            Macro = 5,
        }
    }

    /// <summary>
    /// The element types and categories that count toward a document's marked totals
    /// (clsPointsData.IsCountedElement): history elements (type 1) and the decision elements
    /// (type 3) of its number, data and risk categories.
    /// </summary>
    public static class DataProvider
    {
        public enum _ElementTypes
        {
            Currents = 1,
            Devices = 3,
        }

        public enum _ElementCategories
        {
            FocalPlaneComponents = 1,
            IRArcVisCameraPlatformComponent = 2,
            UIDisplays = 3,
        }
    }

    /// <summary>
    /// Stored procedures of the office database that efOffice does not wrap itself.
    /// </summary>
    public static class efOfficeExtensions
    {
        /// <summary>
        /// Of the keys in keysXml (&lt;table&gt;&lt;keys&gt;&lt;key/&gt;…), those no longer in table,
        /// matched on the key columns joined by "+".
        /// </summary>
        public static System.Collections.Generic.List<string> GetDeletedObject(this OfficeServer.efOffice ef_Office, string table, string keysXml, string keyColumns)
        {
            return System.Linq.Enumerable.ToList(ef_Office.Database.SqlQuery<string>("GetDeletedObject @TableName={0}, @Keys={1}, @KeyColumns={2}", table, keysXml, keyColumns));
        }
    }
}
