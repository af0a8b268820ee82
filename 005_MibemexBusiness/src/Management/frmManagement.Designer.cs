using System.Windows.Forms;

namespace Mibemex.Business.Management
{
    public partial class frmManagement
    {
        #region Attending Provider

        private DataGridView grdAttendingProvider;

        #endregion
    }
}
