/*
 * Pairs a settable Area value with a settable Code string.
 */
using System.Windows.Forms;

namespace Mibemex.UIControls
{
	public class Modifier
	{
        public Area ModifierArea { get; set; }
        public string Code { get; set; }
	}
}
