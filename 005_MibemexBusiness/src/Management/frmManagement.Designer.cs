using System.Windows.Forms;
using Mibemex.UIControls.UI;

namespace Mibemex.Business.Management
{
    public partial class frmManagement
    {
        #region Attending Provider

        private DataGridView grdAttendingProvider;

        #endregion
    }
}
