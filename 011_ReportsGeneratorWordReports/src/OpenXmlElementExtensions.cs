using DocumentFormat.OpenXml;

namespace ReportsGenerator.WordReports
{
    static class OpenXmlElementExtensions
    {
        // Lets collection initializers ({ new TableWidth(), ... }) append child elements.
        public static void Add(this OpenXmlElement parent, OpenXmlElement child)
        {
            parent.Append(child);
        }
    }
}
