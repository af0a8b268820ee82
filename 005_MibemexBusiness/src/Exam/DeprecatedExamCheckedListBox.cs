/*
 * Reports each item's height as two pixels more than the base checked list box's height.
 */
using System.Windows.Forms;

namespace Mibemex.Business.Exam;

public class DeprecatedExamCheckedListBox : CheckedListBox
{
    public override int ItemHeight
    {
        get => base.ItemHeight + 2;
        set => base.ItemHeight = value;
    }
}
