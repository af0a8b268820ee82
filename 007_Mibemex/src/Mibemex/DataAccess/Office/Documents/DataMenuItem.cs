using System.Windows.Forms;

namespace Mibemex.DataAccess.Office.Documents
{
    /// <summary>
    /// Menu item that keeps a reference to its parent menu item
    /// </summary>
    public class DataMenuItem : ToolStripMenuItem
    {
        /// <summary>
        /// Parent menu item
        /// </summary>
        public new DataMenuItem Parent { get; set; }

        public DataMenuItem()
        {
        }
    }
}
