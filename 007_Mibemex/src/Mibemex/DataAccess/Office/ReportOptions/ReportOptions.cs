using System.Collections.Generic;
using Mibemex.DataAccess.Office.User;

namespace Mibemex.DataAccess.Office.ReportOptions
{
    /// <summary>
    /// Thin pass-through to clsReportOptions for the saved report layouts, as clsReportingXML
    /// uses them. Each instance creates its own clsOffice.
    /// </summary>
    public class ReportOptions
    {
        clsOffice cls_Office;
        clsReportOptions cls_ReportOptions;

        public ReportOptions()
        {
            cls_Office = new clsOffice();
            cls_ReportOptions = new clsReportOptions(cls_Office);
        }

        public void AddReportOption(clsReportOptionsData ROData)
        {
            cls_ReportOptions.AddReportOption(ROData);
        }

        public void UpdateReportOption(clsReportOptionsData ROData)
        {
            cls_ReportOptions.UpdateReportOption(ROData);
        }

        public void DeleteReportOption(clsReportOptionsData ROData)
        {
            cls_ReportOptions.DeleteReportOption(ROData);
        }

        /// <summary>
        /// The layouts this user may see in this office, or null when there are none.
        /// </summary>
        public IEnumerable<clsReportOptionsData> GetReportOptions(iLoginUser _User, string _OfficeID)
        {
            return cls_ReportOptions.GetReportOptions(_User, _OfficeID);
        }
    }
}
