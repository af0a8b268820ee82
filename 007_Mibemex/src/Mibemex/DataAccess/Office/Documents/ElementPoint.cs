/*
 * Groups the tree nodes tied to one document element with that element's int and string
 * identifiers. As a struct, copying it copies the node references.
 */
using System.Windows.Forms;

namespace Mibemex.DataAccess.Office.Documents
{
       public struct ElementPoint
		{
			public TreeNode OtherElement;
			public TreeNode CategoryElement;
			public TreeNode TypeElement;
			public TreeNode Element;
            public int ID;
            public string GUID;
		}
}
