/*
 * Handles mouse work on the page image, where note boxes are drawn, moved, resized and focused,
 * and the buttons that change pages, open files, save the document and add or remove originals.
 * MouseMove does nothing in its drag branch unless bool_IsMouseDown is set, and MouseUp always
 * clears it. During a drag, MouseMove shifts editingNote by the mouse delta, measured from
 * pt_Start. MouseUp then checks the final box against the page edges, the 10-pixel minimum and
 * other notes, and restores originalRectangle on failure. The page handlers keep CurrentPageIndex
 * and cls_Document.CurrentPage in step, load the page image through the shared ImagesLookup cache,
 * then draw the note layer over it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Input;
using System.Drawing.Printing;
using System.Windows.Forms;

using Mibemex;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.DataAccess.Office;
using Mibemex.UIControls;
using Mibemex.DocumentConversion;
using Mibemex.DataAccess.Office.Points;
using Mibemex.DataAccess.Office.Pages;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.Images;
using Mibemex.DataAccess.Office.Documents;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Audit_Trail;

namespace MideLia
{
    public partial class frmEditor : Form, iPatient, iLockable
    {
		
        #region Mouse Events
        private void pictureBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The drag branch needs the left button held since mouse-down and a loaded page. Any
            // other move on a page falls through to hover handling, which picks the cursor and
            // tooltip.
            if (bool_IsMouseDown && e.Button == System.Windows.Forms.MouseButtons.Left && cls_Page != null)
            {
                pt_Current = new Point(e.X, e.Y);

                if (editingNote.point != null)
                {
					// diff is start minus current, so subtracting it from a corner moves that
					// corner with the mouse. Example: pt_Start (100,100) and pt_Current (104,98)
					// give diff (-4,2), so StartX grows by 4 and StartY shrinks by 2.
					Point diff = new Point(pt_Start.X - pt_Current.X, pt_Start.Y - pt_Current.Y);
					Point newStart = new Point(editingNote.point.StartX, editingNote.point.StartY);
					Point newEnd = new Point(editingNote.point.EndX, editingNote.point.EndY);
					
					// Move shifts both corners. ResizeTop shifts only the top-left corner and
					// ResizeBottom only the bottom-right, so the other corner stays where it was.
					if (Action == moveAction.Move || Action == moveAction.ResizeTop) {
						newStart = new Point(editingNote.point.StartX - diff.X, editingNote.point.StartY - diff.Y);
					}
					
					if (Action == moveAction.Move || Action == moveAction.ResizeBottom) {
						newEnd = new Point(editingNote.point.EndX - diff.X, editingNote.point.EndY - diff.Y);
					}
					
					// Width may not drop below 10 pixels. Example: with EndX 100 and a ResizeTop
					// that asks for StartX 95, the width would be 5, so EndX stays 100 and StartX
					// becomes 90. In that case pt_Start.X is not advanced, so the rejected motion
					// keeps counting toward the next move.
					if (newEnd.X - newStart.X < 10) {
						if (Action == moveAction.ResizeBottom) {
							newStart.X = editingNote.point.StartX;
							newEnd.X = newStart.X + 10;
						} else {
							newEnd.X = editingNote.point.EndX;
							newStart.X = newEnd.X - 10;
						}
					} else {
						// pt_Start is moved up to the cursor only when the step is accepted,
						// because the note has already been moved by this delta. The next diff is
						// therefore incremental.
						pt_Start.X = pt_Current.X;
					}

                    // The same 10-pixel minimum and clamping rule, applied to the height.
                    if (newEnd.Y - newStart.Y < 10) {
						if (Action == moveAction.ResizeBottom) {
							newStart.Y = editingNote.point.StartY;
							newEnd.Y = newStart.Y + 10;
						} else {
							newEnd.Y = editingNote.point.EndY;
							newStart.Y = newEnd.Y - 10;
						}
                    } else {
                        pt_Start.Y = pt_Current.Y;
                    }

					// MoveResizeNote applies the new corners to the page's note list and returns
					// the resulting note.
					clsNotesData note = cls_Page.PageNotes.MoveResizeNote(editingNote, newStart, newEnd);
					// Passes the note's point to the audited document data as both arguments.
					if (AuditedDocumentData != null) {
						AuditedDocumentData.replacePoint(editingNote.point, editingNote.point);
					}

					// editingNote is replaced, and the selected document's copy of the point
					// synced, only when the returned note carries a point.
					if (note.point != null) {
						editingNote = note;
						SelectedDocument_ReplacePoint(note.point);
					}
                }

                // The page is redrawn after every drag step so the box follows the cursor.
                pbxPage.Image = cls_Page.GetGraphics();
            }
            else if (cls_Page != null)
            {
                pt_Current = new Point(e.X, e.Y);
                bool isFocused = focusedPoint != null;
                // These two points, 5 pixels down-right and up-left of the cursor, give a focused
                // note a small tolerance margin when it is looked up.
                Point wideningPoint = new Point(pt_Current.X + 5, pt_Current.Y + 5);
                Point lessenedPoint = new Point(pt_Current.X - 5, pt_Current.Y - 5);
                if (cls_Page.PageNotes.IsNote(pt_Current, isFocused))
                {
                    // The hovered note is looked up again only when none is held, or when the
                    // cursor (and, for a focused note, both offset points) has left its rectangle.
                    // This avoids a lookup and a tooltip reset on every move inside the same note.
                    if (HoveredNote.point == null || !HoveredNote.rectangle.Contains(pt_Current) && !(isFocused && HoveredNote.rectangle.Contains(wideningPoint)) && !(isFocused && HoveredNote.rectangle.Contains(lessenedPoint))) {
                        // If the lookup at the cursor throws, the widened and then the lessened
                        // point are tried. A throw from the last one leaves the handler.
                        try {
							HoveredNote = cls_Page.PageNotes.getNotePoint(pt_Current);
						} catch {
							try {
								HoveredNote = cls_Page.PageNotes.getNotePoint(wideningPoint);
							} catch {
								HoveredNote = cls_Page.PageNotes.getNotePoint(lessenedPoint);
							}
						}
						
                        tt_Description.SetToolTip(pbxPage, HoveredNote.point.Note);
                        tt_Description.Active = true;
                    }

                    // Cursor offset from the note's top-left corner, used to detect the corner hot
                    // zones.
                    int xDiff = pt_Current.X - HoveredNote.rectangle.X;
                    int yDiff = pt_Current.Y - HoveredNote.rectangle.Y;
                    int threshold = 10;

                    // A focused note under the cursor gets a 15-pixel corner zone instead of 10.
                    if (focusedPoint != null && cls_Page.PageNotes.IsSpecificNote(pt_Current, focusedPoint, false)) {
                        threshold = 15;
                    }

                    // Check to see if the cursor is on the top left corner or bottom right corner of the note
                    if ((xDiff <= threshold && yDiff <= threshold) || (xDiff >= HoveredNote.rectangle.Width - threshold && yDiff >= HoveredNote.rectangle.Height - threshold)) {
                        // ModifierKeys is compared for exact equality, so Shift together with
                        // Control matches neither branch. Cursors change only while isAutoCursor
                        // is set.
                        if (ModifierKeys == Keys.Shift && isAutoCursor) {
                            pbxPage.Cursor = curMove;
                        }
                        else {
                            if (isAutoCursor) {
                                // Control with a selected tree node shows the change cursor;
                                // otherwise a corner shows the resize cursor.
                                if (ModifierKeys == Keys.Control && selectedNode != null) {
                                    pbxPage.Cursor = curChange;
                                }
                                else {
                                    pbxPage.Cursor = curResize;
                                }
                            }
                        }
                    }
                    else if (isAutoCursor) {
                        // In a note's body, an unassigned note defaults to the change cursor when
                        // a tree node is selected, unless Shift is held. An assigned note defaults
                        // to move unless Control is held with a node selected.
                        if (cls_Page.PageNotes.IsUnassigned(pt_Current)) {
                            if (ModifierKeys == Keys.Shift || selectedNode == null) {
                                pbxPage.Cursor = curMove;
                            }
                            else {
                                pbxPage.Cursor = curChange;
                            }
                        }
                        else {
                            if (ModifierKeys == Keys.Control && selectedNode != null) {
                                pbxPage.Cursor = curChange;
                            }
                            else {
                                pbxPage.Cursor = curMove;
                            }
                        }
                    }
                }
                else
                {
                    // Off every note the tooltip is hidden and HoveredNote reset to an empty note
                    // with no point. Entering a note afterwards then always triggers a fresh
                    // lookup.
                    tt_Description.Active = false;
                    HoveredNote = new clsNotesData();
                    if (isAutoCursor) {
                        pbxPage.Cursor = currentCursor;
                    }
                }
            }
        }
		
		/// <summary>
		/// Syncs one point into SelectedDocument. It finds the page by PageID, removes any point
		/// with the same PointID, and appends the new one, so a replaced point moves to the end of
		/// the list. Nothing happens if the document, the point or the page is missing.
		/// </summary>
		private void SelectedDocument_ReplacePoint(clsPointsData newPoint) {
			if (SelectedDocument != null && newPoint != null) {
				clsPagesData page = SelectedDocument.Pages.Find(p => p.PageID == newPoint.PageID) as clsPagesData;
				if (page != null) {
					clsPointsData orgPoint = page.Points.Find(p => p.PointID == newPoint.PointID) as clsPointsData;
					if (orgPoint != null) {
						page.Points.Remove(orgPoint);
					}
					page.Points.Add(newPoint);
				}
			}
		}

        private void pictureBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (cls_Document != null && cls_Page != null)
            {
                // Only a left release that follows a mouse-down finishes a draw, move or resize. A
                // right release opens the context menu instead.
                if (bool_IsMouseDown && e.Button == System.Windows.Forms.MouseButtons.Left)
                {
                    pt_End = new Point(e.X, e.Y);
					
					// With no note being edited, the release ends the drawing of a new box from
					// pt_Start to pt_End.
					if (editingNote.point == null) {
						
                        // Only the upper bounds of the release position are tested here. A
                        // negative start is clamped in the block below.
                        bool isOnPage = e.X < pbxPage.Width && e.Y < pbxPage.Height;
                        if (!isOnPage) //if the mouse was not released on the page, set the coordinates as if it was
                        {
                            // Off-page corners are pulled back inside the image: a negative start
                            // becomes 0, and an end past the width or height becomes size minus 1.
                            // isOnPage is then checked again.
                            if (pt_Start.X < 0)
                            {
                                pt_Start.X = 0;
                            }
                            if (pt_Start.Y < 0)
                            {
                                pt_Start.Y = 0;
                            }
                            if (pt_End.X > pbxPage.Width)
                            {
                                pt_End.X = pbxPage.Width - 1;
                            }
                            if (pt_End.Y > pbxPage.Height)
                            {
                                pt_End.Y = pbxPage.Height - 1;
                            }

                            isOnPage = pt_End.X < pbxPage.Width && pt_End.Y < pbxPage.Height;
                        }

                        // A box is too small when either side is under 10 pixels. Example: a drag
                        // from (10,10) to (15,40) is 5 wide and is rejected.
                        bool boxIsTooSmall = pt_End.X - pt_Start.X < 10 || pt_End.Y - pt_Start.Y < 10;
                        // The size rule applies only to a forward drag, with start above and left
                        // of end. A plain click, where start equals end, or a reversed drag passes
                        // on to the focus handling below. Messages are chosen in this order: off
                        // page, then too small, then overlap.
                        if (cls_Page.PageNotes.isEncroaching(pt_Start, pt_End) || !isOnPage || (boxIsTooSmall && pt_Start != pt_End && pt_Start.X < pt_End.X && pt_Start.Y < pt_End.Y)) {
                            string message = !isOnPage ? "Box may not be drawn off of the page. Please draw again." :
                                boxIsTooSmall ? "Box is too small. Please draw again." :
                                "Box may not intersect another box. Please draw again.";

                            MessageBox.Show(this, message);
                            // The page is rebuilt from the model to wipe the rubber-band box, and
                            // the flag is cleared here because the early return skips the end of
                            // the handler.
                            cls_Page.CreateGraphics();
                            pbxPage.Image = cls_Page.GetGraphics();
                            bool_IsMouseDown = false;
                            return;
                        }

                        // A valid forward drag creates a box. It is a macro box when the selected
                        // tree node holds a note macro, and an element box otherwise, even with no
                        // node selected. The document is marked dirty and focus is cleared.
                        if (pt_Start != pt_End && pt_Start.X < pt_End.X && pt_Start.Y < pt_End.Y) {
                            treeView1.Tag = false;
                            isDirtyDocument = true;
                            if (selectedNode != null && selectedNode.Tag is clsNoteMacrosData) {
                                DrawNoteMacroBox(selectedNode);
                            }
                            else {
                                DrawElementBox(selectedNode);
                            }

                            MarkFocusedNote(pt_Start, pt_End);
                        }
                        else if (pbxPage.Cursor != curChange && pbxPage.Cursor != curMove) {
                            MarkFocusedNote(pt_Start, pt_End);
                        }
                        else {
                            MarkFocusedNote(pt_Start, pt_End, true);
                        }
                    }
                    else if (pbxPage.Cursor != curChange) {
						Point startPoint = new Point(editingNote.rectangle.X, editingNote.rectangle.Y);
						Point endPoint = new Point(editingNote.rectangle.X + editingNote.rectangle.Width, editingNote.rectangle.Y + editingNote.rectangle.Height);
						
                        MarkFocusedNote(startPoint, endPoint, true);
                        // Unlike the new-box check, this one also rejects negative start
                        // coordinates.
                        bool isOnPage = startPoint.X < pbxPage.Width && startPoint.X >= 0 && startPoint.Y < pbxPage.Height && startPoint.Y >= 0 && endPoint.X < pbxPage.Width && endPoint.Y < pbxPage.Height;
                        bool boxIsTooSmall = endPoint.X - startPoint.X < 10 || endPoint.Y - startPoint.Y < 10;
                        if (!isOnPage) {
                            // Clamping is applied only under the resize or move cursor. The
                            // clamped corners are then written back with MoveResizeNote, and both
                            // checks are run again.
                            if (pbxPage.Cursor == curResize || pbxPage.Cursor == curMove) {
                                if (startPoint.X < 0) {
                                    startPoint.X = 0;
                                }
                                if (startPoint.Y < 0) {
                                    startPoint.Y = 0;
                                }
                                if (endPoint.X > pbxPage.Width) {
                                    endPoint.X = pbxPage.Width - 1;
                                }
                                if (endPoint.Y > pbxPage.Height) {
                                    endPoint.Y = pbxPage.Height - 1;
                                }
                            }

                            isOnPage = startPoint.X < pbxPage.Width && startPoint.X >= 0 && startPoint.Y < pbxPage.Height && startPoint.Y >= 0 && endPoint.X < pbxPage.Width && endPoint.Y < pbxPage.Height;
                            cls_Page.PageNotes.MoveResizeNote(editingNote, startPoint, endPoint);
                            boxIsTooSmall = endPoint.X - startPoint.X < 10 || endPoint.Y - startPoint.Y < 10;
                        }

                        // This check skips editingNote itself in the overlap test. On failure the
                        // note goes back to originalRectangle, and oldDimensions is that
                        // rectangle's bottom-right corner. Example: an original rectangle of
                        // (20,30) sized 50 by 40 restores corners (20,30) and (70,70).
                        if ((cls_Page.PageNotes.isEncroaching(startPoint, endPoint, editingNote) || !isOnPage) || boxIsTooSmall) {
                            Point oldDimensions = new Point(originalRectangle.X + originalRectangle.Width, originalRectangle.Y + originalRectangle.Height);
                            string message = !isOnPage ? "Box may not be moved or resized off of the page." :
                                boxIsTooSmall ? "Box is too small." :
                                "Box may not intersect another box.";
                            MessageBox.Show(this, message);
							// The point is synced to the audited data and the selected document
							// before the note is moved back to its original rectangle.
							if (AuditedDocumentData != null) {
								AuditedDocumentData.replacePoint(editingNote.point, editingNote.point);
							}
							SelectedDocument_ReplacePoint(editingNote.point);
                            cls_Page.PageNotes.MoveResizeNote(editingNote, originalRectangle.Location, oldDimensions);
                            cls_Page.CreateGraphics();
                            pbxPage.Image = cls_Page.GetGraphics();
                        }
                        else {
                            isDirtyDocument = true;
                        }

                        // Resetting to an empty note makes the next release count as a new
                        // drawing, not as an edit.
                        editingNote = new clsNotesData();
                    }
                    else if (selectedNode != null) {
                        ChangeNode();
                        MarkFocusedNote(pt_Start, pt_End, true);
                        isDirtyDocument = true;
                    }
                }
                else if (e.Button == System.Windows.Forms.MouseButtons.Right) {
                    pt_Current = new Point(e.X, e.Y);
                    // The first menu item shows only when a tree node is selected. The menu opens
                    // at the click position.
                    if (cls_Page.PageNotes.IsNote(pt_Current)) {
                        if (selectedNode == null) {
                            cmnu_RightClick.MenuItems[0].Visible = false;
                        }
                        else {
                            cmnu_RightClick.MenuItems[0].Visible = true;
                        }

                        cmnu_RightClick.Show(pbxPage, pt_Current);
                    }
                }

                // Every release on a loaded page ends with a full redraw from the model.
                cls_Page.CreateGraphics();
                pbxPage.Image = cls_Page.GetGraphics();
            }
            // The flag is cleared even with no document or page, so a stale press can't start a
            // drag later.
            bool_IsMouseDown = false;
        }

        #region Private Methods
        /// <summary>
        /// Clears focus from the previous note first, so at most one note is focused. When asked,
        /// it looks up the point at pt_Start and focuses it; otherwise focusedPoint becomes null.
        /// </summary>
        private void MarkFocusedNote(Point pt_Start, Point pt_End, bool noteShouldHaveFocus = false)
        {
            if (focusedPoint != null) {
                cls_Page.SetFocusedPoint(focusedPoint, false);
            }

            if (noteShouldHaveFocus) {
                focusedPoint = cls_Page.PageNotes.GetPoint(pt_Start);
                cls_Page.SetFocusedPoint(focusedPoint, true);
            }
            else {
                focusedPoint = null;
            }
        }
        #endregion
        #endregion
		
		
        #region Button Events
        private void bttn_Previous_Click(object sender, System.EventArgs e)
        {
            // The index and the document's current page are both moved back one, so they stay in
            // step.
            if (CurrentPageIndex > 0){
                CurrentPageIndex -= 1;
                cls_Document.CurrentPage = cls_Document.CurrentPage - 1;
                // A saved, non-new visit with an audited document and no audit prep shows the
                // visit's own document pages. Otherwise the pages of SelectedDocument are used.
                if (selectedAuditPrep == null && parentForm != null
                && parentForm.Visit != null && !parentForm.Visit.isNewVisit && parentForm.Visit.AuditedDocument != null) {
                    if (parentForm.Visit.AuditedDocument != null) {
                        LoadPage(parentForm.Visit.AuditedDocument.Pages);
                    }
                    else
                    {
                        LoadPage(AuditedDocumentData.doc.Pages);
                    }
                }
                else {
                    LoadPage();
                }
                // The page object is fetched again and its drawn image, with the notes on it,
                // replaces the plain image LoadPage set.
                cls_Page = cls_Document.GetCurrentPage();
                pbxPage.Image = cls_Page.GetGraphics();
            }
        }

        private void bttn_Next_Click(object sender, System.EventArgs e)
        {
            // The upper bound comes from SelectedDocument's page count, even when pages are loaded
            // from the visit's audited document.
            if (SelectedDocument != null && SelectedDocument.Pages != null && CurrentPageIndex < SelectedDocument.Pages.Count - 1)
            {
                CurrentPageIndex += 1;
                cls_Document.CurrentPage = cls_Document.CurrentPage + 1;
                if (selectedAuditPrep == null && parentForm != null
                && parentForm.Visit != null && !parentForm.Visit.isNewVisit && parentForm.Visit.AuditedDocument != null) {
                    if (parentForm.Visit.AuditedDocument != null) {
                        LoadPage(parentForm.Visit.AuditedDocument.Pages);
                    }
                    else
                    {
                        LoadPage(AuditedDocumentData.doc.Pages);
                    }
                }
                else {
                    LoadPage();
                }
                cls_Page = cls_Document.GetCurrentPage();
                pbxPage.Image = cls_Page.GetGraphics();
            }
        }
		
		#region Private Methods
		/// <summary>
		/// Loads the current page image on first use. It takes it from ImagesLookup when the
		/// ImageID is cached; otherwise it reads the bytes through Images.GetImage, wraps them in a
		/// Bitmap and caches the result, so each image is fetched once.
		/// </summary>
		private void LoadPage()
		{
			RemoveFocusRectangle();
	
			Bitmap page = null;
			
			if (SelectedDocument.Pages[CurrentPageIndex].Image == null) {
				string imageID = SelectedDocument.Pages[CurrentPageIndex].ImageID;
				if (ImagesLookup.ContainsKey(imageID)) {
					SelectedDocument.Pages[CurrentPageIndex].Image = ImagesLookup[imageID];
				}
				else {
					var img = new Images();
					// The stream is not disposed; a GDI+ Bitmap built from a stream needs that
					// stream open for the bitmap's lifetime.
					Bitmap bmpTemp = new Bitmap(new MemoryStream(img.GetImage(imageID)));
					var row = new clsImagesData { ImageID = SelectedDocument.Pages[CurrentPageIndex].ImageID, PhysicalImage = bmpTemp };
					SelectedDocument.Pages[CurrentPageIndex].Image = row;
					ImagesLookup.Add(imageID, row);
				}
			}
			
			page = SelectedDocument.Pages[CurrentPageIndex].Image.PhysicalImage;
			
			pbxPage.Image = page;
			// The label is one-based. Example: CurrentPageIndex 1 of 5 pages shows "Page 2 of 5".
			lblPages.Text = "Page " + (CurrentPageIndex + 1) + " of " + SelectedDocument.Pages.Count;
		}

		/// <summary>
		/// The same lazy load and caching as the parameterless overload, but it reads from the
		/// given page list and counts its pages for the label.
		/// </summary>
		private void LoadPage(List<clsPagesData> pages)
		{
			RemoveFocusRectangle();
	
			Bitmap page = null;
			
			if (pages[CurrentPageIndex].Image == null) {
				string imageID = pages[CurrentPageIndex].ImageID;
				if (ImagesLookup.ContainsKey(imageID)) {
					pages[CurrentPageIndex].Image = ImagesLookup[imageID];
				}
				else {
					var img = new Images();
					Bitmap bmpTemp = new Bitmap(new MemoryStream(img.GetImage(imageID)));
					var row = new clsImagesData { ImageID = pages[CurrentPageIndex].ImageID, PhysicalImage = bmpTemp };
					pages[CurrentPageIndex].Image = row;
					ImagesLookup.Add(imageID, row);
				}
			}
			
			page = pages[CurrentPageIndex].Image.PhysicalImage;
			
			pbxPage.Image = page;
			lblPages.Text = "Page " + (CurrentPageIndex + 1) + " of " + pages.Count;
		}

		/// <summary>
		/// Draws one filled rectangle with a 1-pixel border on the bitmap, using the border and
		/// fill colors GetPointColor returns for the element type. The size is end minus start, so
		/// (10,20) to (60,50) gives 50 by 30. An end above or left of the start gives a negative
		/// size.
		/// </summary>
		public void DrawToGraphics(Point _start, Point _end, int _ElementType, Bitmap page) {
			Point location = _start;
			Size size = new Size((_end.X - _start.X), (_end.Y - _start.Y));
			Rectangle rec = new Rectangle(location, size);
			using (Graphics g = Graphics.FromImage(page)) {
	            Tuple<Color, Color> color = Points.GetPointColor(_ElementType);
	            Color borderColor = color.Item1;
	            Color fillColor = color.Item2;

	            using (Pen p = new Pen(borderColor, 1))
				using (SolidBrush brush = new SolidBrush(fillColor)) {
					// Filling before outlining keeps the border visible over the fill.
					g.FillRectangle(brush, rec);
					g.DrawRectangle(p, rec);
				}
			}
		}

        private void BrowseForDocument()
        {
            ofd_Open.Title = "Open File";
            string images = string.Join(";", Mibemex.DocumentConversion.Document.ImageFilter);
            string docs = string.Join(";", Mibemex.DocumentConversion.Document.DocumentFilter);
            // The label and the pattern use the same joined list, so documents and images show up
            // under one filter entry.
            ofd_Open.Filter = "Documents (" + docs + ";" + images + ")|" + docs + ";" + images;
            if (ofd_Open.ShowDialog(this) == DialogResult.OK)
            {
                // Unsupported files are reported and dropped before anything is opened.
                string[] files = RemoveUnsupportedFiles(ofd_Open.FileNames);
                LoadFiles(files);
            }
        }

        private void LoadFiles(string[] files) {
            // An empty list does nothing, not even showing the working image.
            if (files.Count() > 0) {
                WorkingImage.ShowWorkingImage(false);
                string[] failedToLoad;
                bool hasTriedOpeningWithWord;
                // Open reports which files failed and whether Word was tried. The original list is
                // then reloaded, and any audit prep loses its audited document link.
                new Documents().Open(files, out failedToLoad, out hasTriedOpeningWithWord);
                ReloadOriginalDocuments(false);
                if (selectedAuditPrep != null) {
                    selectedAuditPrep.AuditedDocumentID = null;
                    selectedAuditPrep.AuditedDocument = null;
                }

                int failedToLoadCount = failedToLoad.Length;

                if (failedToLoadCount > 0) {
                    DialogInfo dlg = new DialogInfo();
                    dlg.DlgButtons = DialogButtons.OK;
                    dlg.DlgType = DialogType.Warning;
                    string exceptionMessage = "";

                    // GetTypeFromProgID returns null when the Word automation ProgID is not
                    // registered, so the extra reason appears only when Word was needed but is not
                    // available.
                    Type type = Type.GetTypeFromProgID("Word.Application");

                    if (hasTriedOpeningWithWord && type == null) {
                        List<string> acceptedTypes = new List<string>();
                        foreach (string failedFile in failedToLoad) {
                            string extension = Path.GetExtension(failedFile);
                            // Collects each distinct document extension among the failed files.
                            // Image extensions and duplicates are skipped.
                            if (Mibemex.DocumentConversion.Document.DocumentFilter.Contains("*" + extension) && !acceptedTypes.Contains(extension)) {
                                acceptedTypes.Add(extension);
                            }
                        }

                        // The reason lists the extensions sorted. Zero gives no reason, one names
                        // it, two join with "and", and three or more read ".a, .b, and .c".
                        switch (acceptedTypes.Count) {
                        default:
                            acceptedTypes.Sort();
                            string fileTypes = "";
                            for (int i = 0; i < acceptedTypes.Count - 1; i++) {
                                fileTypes += acceptedTypes[i] + ", ";
                            }
                            fileTypes += "and " + acceptedTypes.Last();
                            dlg.DlgReason = "Microsoft Word is required to load " + fileTypes + " files.\n";
                            break;
                        case 0:
                            break;
                        case 1:
                            dlg.DlgReason = "Microsoft Word is required to load " + acceptedTypes[0] + " files.\n";
                            break;
                        case 2:
                            acceptedTypes.Sort();
                            dlg.DlgReason = "Microsoft Word is required to load " + acceptedTypes[0] + " and " + acceptedTypes[1] + " files.\n";
                            break;
                        }
                    }

                    // One failure names the file in the text; several are listed one per line with
                    // two spaces of indent.
                    if (failedToLoadCount == 1) {
                        dlg.DlgTitle = "File not loaded";
                        exceptionMessage += "The file \"" + failedToLoad[0] + "\" failed to load.\n";
                    }
                    else {
                        dlg.DlgTitle = "Files not loaded";
                        exceptionMessage += "The following files failed to load:\n  " + string.Join("\n  ", failedToLoad);
                    }

                    // The working image is closed before the modal dialog in both branches, so it
                    // never covers the dialog.
                    WorkingImage.CloseWorkingImage();
                    dlg.DlgMessage = exceptionMessage;
                    var error = new Mibemex.Dialog.frmError(dlg) { e = null };
                    error.ShowDialog(this);
                }
                else {
                    WorkingImage.CloseWorkingImage();
                }
            }
        }

        /// <summary>
        /// Keeps only files whose lower-cased extension, taken from the last dot and prefixed with
        /// "*", is in the image or document filter. Files with no dot are dropped with no message.
        /// A dot only in a folder name yields an extension that contains the rest of the path, so
        /// the file is rejected.
        /// </summary>
        private string[] RemoveUnsupportedFiles(string[] files) {
            List<string> acceptedFiles = new List<string>();
            acceptedFiles.AddRange(Mibemex.DocumentConversion.Document.ImageFilter);
            acceptedFiles.AddRange(Mibemex.DocumentConversion.Document.DocumentFilter);

            List<string> filteredFiles = new List<string>();
            List<string> unacceptedFiles = new List<string>();
            foreach (string file in files) {
                if (file.Contains('.')) {
                    string extension = file.Substring(file.LastIndexOf('.')).ToLower();
                    if (acceptedFiles.Contains("*" + extension)) {
                        filteredFiles.Add(file);
                    }
                    else {
                        unacceptedFiles.Add(file);
                    }
                }
            }
            
            int unacceptedFilesCount = unacceptedFiles.Count;

            // One rejected file gets a message naming it, several get a list, and none gets no
            // message.
            switch (unacceptedFilesCount) {
            case 1:
                {
                MessageBox.Show(this, "The file \"" + unacceptedFiles[0] + "\" could not be imported.\n" +
                    "The file type is not supported.", "Unsupported File Type", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                break;
                }
            default:
                if (unacceptedFilesCount > 1) {
                    string message = "The following files could not be imported because the file types are not supported:\n  " +
                        string.Join("\n  ", unacceptedFiles);
                    MessageBox.Show(this, message, "Unsupported File Type(s)", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                break;
            }

            return filteredFiles.ToArray();
        }

        private void bttnOpen_Click(object sender, System.EventArgs e)
        {
            BrowseForDocument();
        }

        private void bttnSave_Click(object sender, System.EventArgs e)
        {
            // Nothing is saved without a document that has at least one page.
            if (cls_Document != null && cls_Document.TotalPages > 0) {
                // When the document being edited is the visit's saved audited document and no
                // audit prep is selected, the name is updated and the visit data rebuilt, but
                // nothing is written until the visit is saved.
                if (selectedAuditPrep == null && parentForm != null
                && parentForm.Visit != null && !parentForm.Visit.isNewVisit && parentForm.Visit.AuditedDocument != null
                && parentForm.Visit.AuditedDocument.DocumentID == parentForm.SavedVisitsAuditedDocumentID) {
                    cls_Document.Name = txtDocumentName.Text;
                    // A blank or whitespace name becomes "Untitled Document" on the document and
                    // in the grid. The audited document itself gets the raw text box value.
                    if(cls_Document.Name.Trim() == "")
                    {
                        cls_Document.Name = "Untitled Document";
                    }
                    if (lsvAuditedDocuments.SelectedRows.Count > 0) {
                        lsvAuditedDocuments.SelectedRows[0].Cells["DocumentName"].Value = cls_Document.Name;
                    }
                    if (AuditedDocument != null && AuditedDocument.doc != null) {
                        AuditedDocument.doc.DocumentName = txtDocumentName.Text;
                    }
                    setDocument(AuditedDocumentData, selectedAuditPrep != null);
                    MessageBox.Show(this, "Changes to the document will not take effect until the visit is saved.", "Document Save Pending");
                    return;
                }
                saveDoc();
            }
        }
        
        /// <summary>
        /// Applies the name, runs pending element unsets, saves, reselects the saved row in the
        /// grid and logs the audit trail when changes were made.
        /// </summary>
        private void saveDoc() {
            cls_Document.Name = txtDocumentName.Text;
            if(cls_Document.Name.Trim() == "")
            {
                cls_Document.Name = "Untitled Document";
            }
            if (lsvAuditedDocuments.SelectedRows.Count > 0) {
                lsvAuditedDocuments.SelectedRows[0].Cells["DocumentName"].Value = cls_Document.Name;
            }
            if (AuditedDocument != null && AuditedDocument.doc != null) {
                AuditedDocument.doc.DocumentName = txtDocumentName.Text;
            }
            if(AuditedDocumentData != null) {
                // Pending unsets are kept under a shared key. Each is applied with false as the
                // second argument, and the key is then removed so they run only once.
                List<BraleNiaUnsetEventArgs> clearElements = MibemexVariables.GetData<List<BraleNiaUnsetEventArgs>>("ElementsToUnsetOnSaveVisitOrLoadDocument");
                if (clearElements != null) {
                    foreach(var elem in clearElements) {
                        cls_DocumentEditorInterface_ElementUnset(elem, false);
                    }

                    MibemexVariables.RemoveData("ElementsToUnsetOnSaveVisitOrLoadDocument");
                }
            }
            // With no audit prep, the visit receives a clone of SelectedDocument, so later edits
            // don't change the visit's copy.
            if (parentForm.Visit != null && parentForm.Visit.AuditedDocument != null && selectedAuditPrep == null
            && SelectedDocument != null) {
                parentForm.Visit.AuditedDocument = SelectedDocument.Clone();
            }
            string str_NewDocumentID = cls_Document.SaveDocument();
            setDocument(AuditedDocumentData, selectedAuditPrep != null);
            RefreshDocuments();
            // Looks for the grid row whose DocumentID matches the saved document's ID.
            // FirstOrDefault gives 0 when no row matches, so the first row is then selected if the
            // grid has any rows.
            var aDocIndex = lsvAuditedDocuments.Rows
                .Cast<DataGridViewRow>()
                .Where(a => a.Cells["DocumentID"].Value.ToString() == str_NewDocumentID)
                .Select(a => a.Index)
                .FirstOrDefault();
            // The range check stops an empty grid from being indexed.
            if (aDocIndex >= 0 && aDocIndex < lsvAuditedDocuments.Rows.Count) {
                // The flag is set only while this code changes the selection and is cleared before
                // LoadAuditedDocument runs.
                selectedAuditedDocProgrammaticallyChanged = true;
                lsvAuditedDocuments.ClearSelection();
                lsvAuditedDocuments.Rows[aDocIndex].Selected = true;
                selectedAuditedDocProgrammaticallyChanged = false;

                LoadAuditedDocument();
            }
            // The audit trail entry is written only for a dirty document, and the dirty flag is
            // then cleared in every case.
            if (isDirtyDocument) {
                AuditTrail.LogDocument(SelectedDocument, SelectedUser);
            }
            isDirtyDocument = false;
        }

        private void bttn_DocumentSearch_Click(object sender, EventArgs e) {
        }
        #endregion
        #endregion
		
        #region Add Original Button Events
        /// <summary>
        /// Button Event: opens up the browse for document dialog
        /// </summary>
        private void bttnOriginalBrowse_Click(object sender, EventArgs e)
        {
            // The form is disposed on leaving the block. Items are added, and the list refreshed,
            // only when the dialog returns OK.
            using (var frm = new frmBrowseDocument(true, str_OfficeID))
            {
                if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK) {
                    frm.AddItems();
                    RefreshDocuments();
                }
            }
        }
        #endregion
          #region Remove Original Button Events
        /// <summary>
        /// Button Event: removes the selected documents from the original folder
        /// </summary>
        private void bttnOriginalRemove_Click(object sender, EventArgs e)
        {
            if (cls_Document != null && lsvOriginalDocuments.SelectedRows.Count > 0)
            {
                // With unsaved changes, only Yes goes on; No or Cancel leaves everything as it
                // was.
                if (isDirtyDocument) {
                    DialogResult res = MessageBox.Show(this, "Proceeding with this action will revert any changes that have been made to the " +
                        "document. Do you wish to proceed?", "Unsaved Changes", MessageBoxButtons.YesNoCancel);
                    if (res == DialogResult.No || res == DialogResult.Cancel) {
                        return;
                    }
                }
                // Takes the DocumentID of the selected row, or falls back to the document's
                // ParentID when that cell is null.
                string rowID = lsvOriginalDocuments.SelectedRows.Count <= 0 || lsvOriginalDocuments.SelectedRows[0].Cells["DocumentID"].Value == null ? cls_Document.ParentID : lsvOriginalDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString();
                if (!String.IsNullOrEmpty(rowID)) {
                    Documents docs = new Documents();
                    // Only a document that is still visible is hidden. It is unselected first and
                    // the lists refreshed afterwards. Hide is called rather than a delete.
                    if (docs.GetDocumentByDocumentID(rowID).Visible) {
                        bool unselectOriginal = false;
                        if (lsvOriginalDocuments.SelectedRows.Count > 0) {
                            unselectOriginal = true;
                        }
                        UnselectDocuments(rowID, unselectOriginal);
                        docs.Hide(rowID);
                        RefreshDocuments();
                    }
                }
            }
        }
        #endregion
    }
}
