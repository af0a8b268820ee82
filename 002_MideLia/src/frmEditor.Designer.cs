namespace MideLia
{
    partial class frmEditor : System.Windows.Forms.Form, Mibemex.UIControls.iPatient, Mibemex.UIControls.iLockable
    {
        private void frmEditor_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.F1)
            {
                Mibemex.frmHelp.ShowHelp("BraleNia.htm");
                return;
            }
            if (focusedPoint != null && !txtDocumentName.Focused && !txtPatientID.Focused && !treeView1.Focused && !bool_IsMouseDown)
            {
                int step = 1;
                if (e.Control && e.Shift)
                {
                    step = 5;
                }
                if (e.KeyCode == System.Windows.Forms.Keys.Delete)
                {
                    removeBoxAndUnsetCheck(false);
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == System.Windows.Forms.Keys.Down)
                {
                    if (e.Shift)
                    {
                        moveOrResizePoint(focusedPoint, moveAction.ResizeBottom, 0, step);
                    }
                    else
                    {
                        moveOrResizePoint(focusedPoint, moveAction.Move, 0, step);
                    }
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == System.Windows.Forms.Keys.Up)
                {
                    if (e.Shift)
                    {
                        moveOrResizePoint(focusedPoint, moveAction.ResizeBottom, 0, -step);
                    }
                    else
                    {
                        moveOrResizePoint(focusedPoint, moveAction.Move, 0, -step);
                    }
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == System.Windows.Forms.Keys.Left)
                {
                    if (e.Shift)
                    {
                        moveOrResizePoint(focusedPoint, moveAction.ResizeBottom, -step, 0);
                    }
                    else
                    {
                        moveOrResizePoint(focusedPoint, moveAction.Move, -step, 0);
                    }
                    e.Handled = true;
                    return;
                }
                if (e.KeyCode == System.Windows.Forms.Keys.Right)
                {
                    if (e.Shift)
                    {
                        moveOrResizePoint(focusedPoint, moveAction.ResizeBottom, step, 0);
                    }
                    else
                    {
                        moveOrResizePoint(focusedPoint, moveAction.Move, step, 0);
                    }
                    e.Handled = true;
                    return;
                }
                if ((e.KeyCode == System.Windows.Forms.Keys.Add || e.KeyCode == System.Windows.Forms.Keys.Oemplus) && e.Control)
                {
                    moveOrResizePoint(focusedPoint, moveAction.ResizeBottom, step, step);
                    return;
                }
                if ((e.KeyCode == System.Windows.Forms.Keys.Subtract || e.KeyCode == System.Windows.Forms.Keys.OemMinus) && e.Control)
                {
                    moveOrResizePoint(focusedPoint, moveAction.ResizeBottom, -step, -step);
                }
            }
        }

        private void moveOrResizePoint(Mibemex.DataAccess.Office.Points.clsPointsData point, moveAction Action, int deltaX, int deltaY)
        {
            System.Drawing.Point newStart = Action == moveAction.Move
                ? new System.Drawing.Point(point.StartX + deltaX, point.StartY + deltaY)
                : new System.Drawing.Point(point.StartX, point.StartY);
            System.Drawing.Point newEnd = new System.Drawing.Point(point.EndX + deltaX, point.EndY + deltaY);

            bool withinPage = newStart.X < pbxPage.Width && newStart.X >= 0 && newStart.Y < pbxPage.Height && newStart.Y >= 0
                && newEnd.X < pbxPage.Width && newEnd.Y < pbxPage.Height;
            bool tooSmall = newEnd.X - newStart.X < 10 || newEnd.Y - newStart.Y < 10;
            if (cls_Page.PageNotes.isEncroaching(newStart, newEnd, point) || !withinPage || tooSmall)
            {
                return;
            }

            Mibemex.DataAccess.Office.Documents.clsNotesData note = cls_Page.PageNotes.MoveResizeNote(point.PointID, newStart, newEnd);
            if (AuditedDocumentData != null)
            {
                AuditedDocumentData.replacePoint(point, note.point);
            }
            SelectedDocument_ReplacePoint(note.point);
            if (note.point != null)
            {
                focusedPoint = note.point;
            }
            cls_Page.CreateGraphics();
            pbxPage.Image = cls_Page.GetGraphics();
        }

        private void bttnHelpBraleNia_Click(object sender, System.EventArgs e)
        {
            Mibemex.frmHelp.ShowHelp("BraleNia.htm");
        }

        private void bttnCursor_Click(object sender, System.EventArgs e)
        {
            foreach (System.Windows.Forms.Control tool in pnlCursors.Controls)
            {
                tool.BackColor = DefaultToolBackColor;
                tool.ForeColor = DefaultToolForeColor;
            }
            System.Windows.Forms.Control selected = (System.Windows.Forms.Control)sender;
            selected.BackColor = SelectedToolBackColor;
            selected.ForeColor = SelectedToolForeColor;

            switch (selected.Tag.ToString())
            {
                case "Auto":
                    isAutoCursor = true;
                    pbxPage.Cursor = currentCursor;
                    break;
                case "Move":
                    isAutoCursor = false;
                    pbxPage.Cursor = curMove;
                    break;
                case "Resize":
                    isAutoCursor = false;
                    pbxPage.Cursor = curResize;
                    break;
                case "Draw":
                    isAutoCursor = false;
                    pbxPage.Cursor = pen;
                    break;
                case "Assign":
                    isAutoCursor = false;
                    pbxPage.Cursor = curChange;
                    break;
            }
        }

        private void tsmiCursors_Click(object sender, System.EventArgs e)
        {
            if (pnlTools.Visible)
            {
                bttnAuto.PerformClick();
            }
            tsmiCursors.Checked = !tsmiCursors.Checked;
            pnlTools.Visible = tsmiCursors.Checked;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
