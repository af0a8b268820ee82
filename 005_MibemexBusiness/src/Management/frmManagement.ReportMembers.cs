using System;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.ReportOptions;
using Mibemex.UIControls;
using Mibemex.UIControls.Reports;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, iReportable, iLockable
    {
        /// <summary>
        /// Like the members before it, the rest of the reporting interface reports no end date,
        /// visit data, provider or statistics, and takes no saved report profile.
        /// </summary>
        public DateTime endDate
        {
            get
            {
                return default(DateTime);
            }
        }

        public bool isVisit
        {
            get
            {
                return false;
            }
        }

        public string provider
        {
            get
            {
                return null;
            }
        }

        public summary stats
        {
            get
            {
                return default(summary);
            }
        }

        public void updateControl(clsReportOptionsData savedReport, bool FilterOverride, bool ColumnSortOverride, bool UseFilteredProviders)
        {
        }
    }
}
