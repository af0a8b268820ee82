using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;

namespace ReportsGenerator.WordReports
{
    public partial class encounterDetailReport
    {
        /// <summary>
        /// The rounded frame around a section header table: the visit summary frame, one header
        /// band (22pt) tall. The shape auto-fits its table, so the sizes are starting sizes.
        /// </summary>
        private OpenXmlElement GenerateEncounterSectionHeaderRoundRectangle(Table headerTable, UInt32Value roundRectangleIds)
        {
            OpenXmlElement paragraph = GenerateVisitSummaryRoundRectangle(headerTable, roundRectangleIds);
            const long height = 279400L;
            foreach (DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent extent in paragraph.Descendants<DocumentFormat.OpenXml.Drawing.Wordprocessing.Extent>())
                extent.Cy = height;
            foreach (DocumentFormat.OpenXml.Drawing.Extents extents in paragraph.Descendants<DocumentFormat.OpenXml.Drawing.Extents>())
                extents.Cy = height;
            foreach (DocumentFormat.OpenXml.Vml.RoundRectangle rectangle in paragraph.Descendants<DocumentFormat.OpenXml.Vml.RoundRectangle>())
                rectangle.Style = rectangle.Style.Value.Replace("height:165pt", "height:22pt");
            return paragraph;
        }
    }
}
