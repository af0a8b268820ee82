/*
 * Shows a modal prompt with one text field and OK/Cancel buttons, copying the caller's string in
 * and the edited text back out through the ref parameter. All controls are built, laid out and
 * disposed within one call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Mibemex.UIControls
{
    public class InputBox
    {
        public static DialogResult Show(
            Form parent, string title, string promptText, ref string value, int MaxLength
        )
        {
            using (Form form = new Form())
            using (Label label = new Label())
            using (TextBox textBox = new TextBox())
            using (Button buttonOk = new Button())
            using (Button buttonCancel = new Button())
            {
                form.Text = title;
                label.Text = promptText;
                textBox.Text = value;
                buttonOk.Text = "OK";
                buttonCancel.Text = "Cancel";
                buttonOk.DialogResult = DialogResult.OK;
                buttonCancel.DialogResult = DialogResult.Cancel;
                label.SetBounds(9, 20, 372, 13);
                textBox.SetBounds(12, 36, 372, 20);
                buttonOk.SetBounds(228, 72, 75, 23);
                buttonCancel.SetBounds(309, 72, 75, 23);
                label.AutoSize = true;
                textBox.Anchor |= AnchorStyles.Right;
                // Zero or a negative length leaves the text box's default limit in place.
                if (MaxLength > 0)
                {
                    textBox.MaxLength = MaxLength;
                }
                buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                // The client area is 396 wide before the controls are added, so their anchors are
                // measured against that width; the resize two lines down then moves the
                // right-anchored buttons and stretches the text box.
                form.ClientSize = new Size(396, 107);
                form.Controls.AddRange(new Control[] { label, textBox, buttonOk, buttonCancel });
                // Width becomes the larger of 300 and the auto-sized label's right edge plus 10: a
                // prompt ending at 250 gives 300, one ending at 450 gives 460.
                form.ClientSize = new Size(Math.Max(300, label.Right + 10), form.ClientSize.Height);
                form.FormBorderStyle = FormBorderStyle.FixedDialog;
                form.StartPosition = FormStartPosition.CenterScreen;
                form.MinimizeBox = false;
                form.MaximizeBox = false;
                form.AcceptButton = buttonOk;
                form.CancelButton = buttonCancel;
                DialogResult dialogResult = form.ShowDialog(parent);
                // The text is copied back whichever button closed the dialog, so callers check the
                // returned result before using value.
                value = textBox.Text;
                return dialogResult;
            }
        }

    }
}
