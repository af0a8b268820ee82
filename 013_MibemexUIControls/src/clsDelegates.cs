/*
 * Declares elemClicked, a click-handler delegate taking a sender and an interfaceArg.
 */
using System.Windows.Forms;

namespace Mibemex.UIControls
{
    public class clsDelegates
    {
        public clsDelegates()
        {

        }

        public delegate void elemClicked(object sender, interfaceArg e);

    }
}
