/*
 * Manages the editor form's two document grids (originals and audited) and the mouse handling on
 * the page image. Each grid is rebuilt from a dictionary keyed by DocumentID through a DataTable,
 * and the clicked row's document is cloned into SelectedDocument before it is loaded. Selection
 * handlers first ask about unsaved edits when isDirtyDocument is set. Any selection change made by
 * code is wrapped in selectedOrigDocProgrammaticallyChanged or
 * selectedAuditedDocProgrammaticallyChanged so the handlers ignore it. The originals list is
 * refreshed incrementally against a stored revision timestamp, and closing the form detaches
 * events and releases images and data sources.
 */
using Mibemex;
using Mibemex.Business.DocumentEditor;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Document;
using Mibemex.DataAccess.Office.Documents;
using Mibemex.Dialog;
using Mibemex.UIControls;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitAuditPrep;
using System.Runtime.CompilerServices;
using System.Drawing.Imaging;


namespace MideLia
{
	public partial class frmEditor : Form, iPatient, iLockable
	{
		/// <summary>
		/// Returns a copy of theOriginals where the entry for selectedDocID is replaced by a clone
		/// of the visit's audited document. The displaced original is parked in dictReplaced so a
		/// later call can put it back. For example, with [A, B, C] and B selected, the result is
		/// [A, visitClone, C] and dictReplaced holds B's original.
		/// </summary>
		private List<clsDocumentsData> DocumentsListWithReplacedDataFromVisit(List<clsDocumentsData> theOriginals, string selectedDocID)
		{
			var newList = new List<clsDocumentsData>();

			foreach (var origDoc in theOriginals)
			{
				if (origDoc.DocumentID == selectedDocID)
				{
					// Parking before adding the clone means the original survives even though it
					// no longer appears in the returned list.
					this.dictReplaced[origDoc.DocumentID] = origDoc;
					newList.Add(this.parentForm.Visit.AuditedDocument.Clone() as clsDocumentsData);
				}
				else
				{
					newList.Add(origDoc);
				}
			}

			bool wasChanged = false;
			// Originals replaced on an earlier call for a different document are appended back
			// onto the list. Only the restored entries are removed from the dictionary, so an entry
			// for the current selectedDocID stays parked until another document is chosen.
			foreach (string dID in this.dictReplaced.Keys)
			{
				if (dID != selectedDocID)
				{
					newList.Add(this.dictReplaced[dID]);
					wasChanged = true;
				}
			}
			if (wasChanged)
			{
				// Keys are copied to a list first because removing from a Dictionary while
				// enumerating its Keys throws InvalidOperationException.
				var restoredIDs = this.dictReplaced.Keys.Where(k => k != selectedDocID).ToList();
				foreach (string restoredID in restoredIDs)
				{
					this.dictReplaced.Remove(restoredID);
				}
			}

			return newList;
		}


		/// <summary>
		/// Handles a user-driven change of row in the audited grid. It asks about unsaved work,
		/// reselects the previous row if the user backs out, and otherwise loads the newly selected
		/// audited document.
		/// </summary>
		private void lsvAuditedDocuments_SelectionChanged(object sender, EventArgs e)
		{
			// Selections made by code set this flag around the change, so re-selecting the
			// previous row below does not re-enter this handler.
			if (!this.selectedAuditedDocProgrammaticallyChanged)
			{
				//Find if document is dirty, or has notes that need to be saved, then bring up a dialog to ask if they want to save changes.
				bool toCreateNewVisit = false;
				if (this.isDirtyDocument)
				{
					this.Activate();
					// Document was downloaded from eGet
					DialogResult result = DialogResult.None;
					bool isSameDoc = true;
					// The warning path applies only when no audit prep is active and the parent
					// form has an existing visit with an audited document. In that case, switching
					// documents alters visit information, so No here means "stay".
					if (this.selectedAuditPrep == null && this.parentForm != null && this.parentForm.Visit != null && !this.parentForm.Visit.isNewVisit && this.parentForm.Visit.AuditedDocument != null)
					{
						result = MessageBox.Show(this, "Changing documents will cause you to lose changes to the current document and will change the visit information. Would you like to change documents anyway?", "Warning!", MessageBoxButtons.YesNoCancel);
						isSameDoc = false;
						toCreateNewVisit = true;
					}
					else
					{
						// This condition is the exact opposite of the one above, so every dirty
						// document gets one of the two prompts.
						if (this.selectedAuditPrep != null || this.parentForm == null || this.parentForm.Visit == null || this.parentForm.Visit.isNewVisit || this.parentForm.Visit.AuditedDocument == null)
						{
							// No eget document associated
							result = MessageBox.Show(this, "Would you like to save the changes to your current document before continuing?", "Save Document?", MessageBoxButtons.YesNoCancel);
							isSameDoc = true;
						}
					}
					// Because && binds tighter than ||, this reads as Cancel, or No on the warning
					// prompt. No on the save prompt falls through and discards the edits.
					if (result == DialogResult.Cancel || result == DialogResult.No && !isSameDoc)
					{
						//Canceled change to a different document (program documentation was changed, so we need to re-select current document)
						if (this.SelectedDocument != null)
						{
							// Looks up the grid row index of the document still being edited, so
							// the highlight can be moved back to it.
							var recordIndex = this.lsvAuditedDocuments.Rows.Cast<DataGridViewRow>().Where(o => (o.Cells["DocumentID"].Value.ToString() == this.SelectedDocument.DocumentID)).Select(o => o.Index).FirstOrDefault();
							//Select item in lsvView without loading document
							if (recordIndex >= 0 && recordIndex < this.lsvAuditedDocuments.Rows.Count)
							{
								this.selectedAuditedDocProgrammaticallyChanged = true;
								this.lsvAuditedDocuments.ClearSelection();
								this.lsvAuditedDocuments.Rows[recordIndex].Selected = true;
								this.selectedAuditedDocProgrammaticallyChanged = false;
							}
						}
						return;
					}
					else if (result == DialogResult.Yes && isSameDoc)
					{
						//Saving current modifications
						string selectedDocID = (this.lsvAuditedDocuments.SelectedRows.Count > 0) ? this.lsvAuditedDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString() : "";
						// The selected ID is read before saving so that, if saving rebuilds the
						// grid, the same row can be reselected afterwards.
						this.saveDoc();
						//Select the item we were editing that was saved
						if (selectedDocID != "")
						{
							var recordIndex = this.lsvAuditedDocuments.Rows.Cast<DataGridViewRow>().Where(o => (o.Cells["DocumentID"].Value.ToString() == selectedDocID)).Select(o => o.Index).FirstOrDefault();
							//Select item in lsvView without loading document
							if (recordIndex >= 0 && recordIndex < this.lsvAuditedDocuments.Rows.Count)
							{
								this.selectedAuditedDocProgrammaticallyChanged = true;
								this.lsvAuditedDocuments.ClearSelection();
								this.lsvAuditedDocuments.Rows[recordIndex].Selected = true;
								this.selectedAuditedDocProgrammaticallyChanged = false;
							}
						}

						// The save and discard branches both request a reload. When the document
						// was not dirty, toCreateNewVisit stays false and LoadAuditedDocument is
						// not called below.
						toCreateNewVisit = true; //The selected document should be reloaded
					}
					else
					{
						//No Changes To Save - So once we drop out of this everything can be the same
						toCreateNewVisit = true; //The selected document should be reloaded
					}
				}

				//We have a document, so reset to line controls
				isChangingDocs = true;
				// Falls back to CurrentRow when nothing is selected. If neither exists, docId
				// stays null and SelectedDocument is cleared.
				string docId = null;
				if (lsvAuditedDocuments.SelectedRows.Count > 0)
				{
					docId = lsvAuditedDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString();
				}
				else if (this.lsvAuditedDocuments.CurrentRow != null)
				{
					docId = this.lsvAuditedDocuments.CurrentRow.Cells["DocumentID"].Value.ToString();
				}

				if (docId != null && this.dictAuditedDocuments.ContainsKey(docId))
				{
					// A Clone of the cached entry is assigned, so edits go to the object Clone
					// returns rather than to the one stored in dictAuditedDocuments.
					this.SelectedDocument = this.dictAuditedDocuments[docId].Clone() as clsDocumentsData;
				}
				else
				{
					this.SelectedDocument = null;
				}

				this.ResetMenu();
				LoadSelectedDocument(false);
				// LoadSelectedDocument(false) runs first to show the page; LoadAuditedDocument("")
				// follows only on the prompt paths and only while a row is selected.
				if (toCreateNewVisit && (lsvAuditedDocuments.SelectedRows != null && lsvAuditedDocuments.SelectedRows.Count > 0))
				{
					this.LoadAuditedDocument("");
				}
				isChangingDocs = false;
			}
		}

		/// <summary>
		/// Performs a full load of the office's original documents. It keeps the current selection,
		/// records the newest RevisionDate for later incremental refreshes, and stores the
		/// dictionary in the grid's Tag.
		/// </summary>
		private void LoadOriginalDocuments()
		{
			this.ResetMenu();
			string currentlySelectedOriginalDocumentID = "";
			if (this.lsvOriginalDocuments.SelectedRows.Count > 0)
			{
				currentlySelectedOriginalDocumentID = this.lsvOriginalDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString();
			}

			// Uses SelectedOffice.OfficeID here, while ReloadOriginalDocuments queries by
			// str_OfficeID.
			List<clsDocumentsData> docs = this.clsDocuments.GetOriginalDocuments(this.SelectedOffice.OfficeID);
			this.dictOriginalDocuments = new Dictionary<string, clsDocumentsData>();

			foreach (clsDocumentsData d in docs)
			{
				this.dictOriginalDocuments[d.DocumentID] = d;
				// originalDocumentTimestamp is never reset, so it only moves forward. With
				// revisions on day 3 and day 7, and a stored value of day 5, it ends at day 7.
				if (!this.originalDocumentTimestamp.HasValue)
				{
					this.originalDocumentTimestamp = d.RevisionDate;
				}
				else if (d.RevisionDate > this.originalDocumentTimestamp)
				{
					this.originalDocumentTimestamp = d.RevisionDate;
				}
			}

			this.ReloadDocumentGrid(this.dictOriginalDocuments, true);
			this.SelectOriginalDocument(currentlySelectedOriginalDocumentID);

			// ReloadOriginalDocuments reads the dictionary back from Tag. After this line, Tag and
			// dictOriginalDocuments refer to the same instance, so changes made through one are
			// seen through the other.
			this.lsvOriginalDocuments.Tag = this.dictOriginalDocuments;
			// This fixes a random bug where the form did not load correctly
			this.lsvOriginalDocuments.SelectionChanged -= lsvOriginalDocuments_SelectionChanged;
			// Removing before adding leaves exactly one subscription, because -= with a handler
			// that is not attached does nothing.
			this.lsvOriginalDocuments.SelectionChanged += lsvOriginalDocuments_SelectionChanged;
		}

		/// <summary>
		/// Incrementally refreshes the originals grid. It drops IDs that no longer exist, then
		/// applies the documents returned for the stored timestamp: visible ones are inserted or
		/// replaced, hidden ones are removed. isRefresh is passed through so reselecting does not
		/// reload the page.
		/// </summary>
		private void ReloadOriginalDocuments(bool isRefresh = false)
		{
			// A null or empty Tag means no full load has happened yet, so the method falls back to
			// LoadOriginalDocuments.
			var dictOriginalDocuments = (Dictionary<string, clsDocumentsData>)this.lsvOriginalDocuments.Tag;

			if (dictOriginalDocuments == null || dictOriginalDocuments.Count == 0)
			{
				this.LoadOriginalDocuments();
				return;
			}

			this.ResetMenu();

			// A HashSet keeps each membership test constant-time while the removal candidates are
			// filtered.
			var existingIDs = new HashSet<string>(clsDocuments.GetExistingDocumentIDs(this.str_OfficeID, true));
			var keysToRemove = dictOriginalDocuments.Keys.Where(id => !existingIDs.Contains(id)).ToList();

			foreach (var key in keysToRemove)
			{
				dictOriginalDocuments.Remove(key);
			}

			// Documents are fetched only after deletions are applied, so a document that comes
			// back is re-added from this result.
			List<clsDocumentsData> docs = this.clsDocuments.GetOriginalDocuments(this.str_OfficeID, this.originalDocumentTimestamp);

			foreach (clsDocumentsData d in docs)
			{
				// Invisible documents are removed even when their IDs still exist, so hiding a
				// document takes it out of the grid.
				if (d.Visible)
				{
					dictOriginalDocuments[d.DocumentID] = d;
				}
				else
				{
					dictOriginalDocuments.Remove(d.DocumentID);
				}
			}

			// The selection is read before ReloadDocumentGrid rebinds the grid, because rebinding
			// discards the selected rows.
			string currentlySelectedOriginalDocumentID = "";
			if (this.lsvOriginalDocuments.SelectedRows.Count > 0)
			{
				currentlySelectedOriginalDocumentID = this.lsvOriginalDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString();
			}

			this.ReloadDocumentGrid(dictOriginalDocuments, true);
			this.SelectOriginalDocument(currentlySelectedOriginalDocumentID, isRefresh);

			// The timestamp advances only when something was returned and its newest RevisionDate
			// is later than the stored one. An empty result leaves it unchanged.
			if (docs.Any())
			{
				var tsDocMax = docs.Max(d => d.RevisionDate);
				if (!this.originalDocumentTimestamp.HasValue || tsDocMax > this.originalDocumentTimestamp)
				{
					this.originalDocumentTimestamp = tsDocMax;
				}
			}

			// Reassigning Tag keeps it pointing at the dictionary just edited, for the next
			// refresh.
			this.lsvOriginalDocuments.Tag = dictOriginalDocuments;
			// This fixes a random bug where the form did not load correctly
			this.lsvOriginalDocuments.SelectionChanged -= lsvOriginalDocuments_SelectionChanged;
			this.lsvOriginalDocuments.SelectionChanged += lsvOriginalDocuments_SelectionChanged;
		}

		/// <summary>
		/// Selects the row with the given ID in the originals grid without raising the
		/// user-selection logic. It scrolls the row into view and clones the document into
		/// SelectedDocument. An empty ID, or one no longer in dictOriginalDocuments, clears the
		/// selection instead.
		/// </summary>
		private void SelectOriginalDocument(string documentID, bool isRefresh = false)
		{
			if (documentID != "")
			{
				// Check whether the document exists
				if (this.dictOriginalDocuments?.ContainsKey(documentID)==true)
				{
					// Looks up the grid row index for documentID so that row can be selected by
					// code.
					var recordIndex = this.lsvOriginalDocuments.Rows.Cast<DataGridViewRow>().Where(o => (o.Cells["DocumentID"].Value.ToString() == documentID)).Select(o => o.Index).FirstOrDefault();
					//Select item in lsvView without loading document
					if (recordIndex >= 0 && recordIndex < this.lsvOriginalDocuments.Rows.Count)
					{
						this.selectedOrigDocProgrammaticallyChanged = true;
						this.lsvOriginalDocuments.ClearSelection();
						this.lsvOriginalDocuments.Rows[recordIndex].Selected = true;
						this.selectedOrigDocProgrammaticallyChanged = false;

						// Scrolls only when the row is off-screen, so a visible selection does not
						// make the list jump.
						if (!this.lsvOriginalDocuments.SelectedRows[0].Displayed)
						{
							this.lsvOriginalDocuments.FirstDisplayedScrollingRowIndex = this.lsvOriginalDocuments.SelectedRows[0].Index;
						}

						// SelectedDocument is set even on refresh, but the page is reloaded only
						// when isRefresh is false.
						this.SelectedDocument = this.dictOriginalDocuments.ContainsKey(documentID) ? this.dictOriginalDocuments[documentID].Clone() as clsDocumentsData : null;
						if (!isRefresh)
						{
							this.LoadSelectedDocument(true);
						}
					}
				}
				else
				{
					// Unselect documents that are not found
					this.UnselectDocuments(documentID, false);
					// Clearing happens under the flag so the SelectionChanged handler ignores it.
					this.selectedOrigDocProgrammaticallyChanged = true;
					this.lsvOriginalDocuments.ClearSelection();
					this.selectedOrigDocProgrammaticallyChanged = false;
				}
			}
			else
			{				
				// An empty ID means nothing was selected before, so any selection made by the
				// rebinding is removed.
				this.selectedOrigDocProgrammaticallyChanged = true;
				this.lsvOriginalDocuments.ClearSelection();
				this.selectedOrigDocProgrammaticallyChanged = false;
			}
		}
		/// <summary>
		/// Rebinds one grid from a dictionary through a DataTable ordered by DocumentName. Only the
		/// name column is shown, and the scroll position is restored when the new row count allows
		/// it.
		/// </summary>
		private void ReloadDocumentGrid(Dictionary<string, clsDocumentsData> source, bool isOriginal)
		{

			// Build DataTable we need to fill
			DataTable t = new DataTable();
			t.Columns.Add("DocumentID", typeof(string));
			t.Columns.Add("DocumentParentID", typeof(string));
			// AllowDBNull is set explicitly so documents without a parent can still be stored in
			// the table.
			t.Columns["DocumentParentID"].AllowDBNull = true;
			t.Columns.Add("DocumentName", typeof(string));

			// The sort is by display name, not by key, so the row order matches what the user
			// reads.
			foreach (var kv in source.OrderBy(d => d.Value.DocumentName))
			{
				var r = t.NewRow();
				r["DocumentID"] = kv.Key;
				r["DocumentName"] = kv.Value.DocumentName;
				r["DocumentParentID"] = kv.Value.DocumentParentID;
				t.Rows.Add(r);
			}

			DataGridView c;
			int rowIndex;

			if (isOriginal)
			{
				c = this.lsvOriginalDocuments;
				// FirstDisplayedScrollingRowIndex is captured before DataSource changes, because
				// rebinding resets the scroll. It is -1 when no row is displayed.
				rowIndex = c.FirstDisplayedScrollingRowIndex;
				// Binding a new DataSource raises SelectionChanged. The flag makes that handler
				// skip it, so the bound rows do not trigger a document load.
				selectedOrigDocProgrammaticallyChanged = true;
				c.DataSource = t;
				selectedOrigDocProgrammaticallyChanged = false;
			}
			else
			{
				c = this.lsvAuditedDocuments;
				rowIndex = c.FirstDisplayedScrollingRowIndex;
				selectedAuditedDocProgrammaticallyChanged = true;
				c.DataSource = t;
				selectedAuditedDocProgrammaticallyChanged = false;
			}

			// DocumentID and DocumentParentID stay bound for lookups but are hidden.
			foreach (DataGridViewColumn column in c.Columns)
			{
				if (column.Name == "DocumentName")
				{
					column.Visible = true;
					// Both grids take their width from lsvOriginalDocuments.
					column.Width = this.lsvOriginalDocuments.Width;
				}
				else
				{
					column.Visible = false;
				}
			}

			c.ColumnHeadersVisible = false;
			c.AllowUserToResizeRows = false;
			c.MultiSelect = false;
			c.CellBorderStyle = DataGridViewCellBorderStyle.None;
			// Restores the scroll only if that row still exists. For example, a list scrolled to
			// row 12 that now has 8 rows keeps the default position.
			if (rowIndex >= 0 && c.Rows.Count > rowIndex)
			{
				c.FirstDisplayedScrollingRowIndex = rowIndex;
			}
		}

		/// <summary>
		/// Handles a user-driven change of row in the originals grid. It prompts about unsaved
		/// audited edits, restores or clears both grids if the user backs out, and otherwise loads
		/// the chosen original and marks it clean.
		/// </summary>
		private void lsvOriginalDocuments_SelectionChanged(object sender, EventArgs e)
		{
			if (!this.selectedOrigDocProgrammaticallyChanged)
			{
				//Find if document is dirty, or has notes that need to be saved, then bring up a dialog to ask if they want to save changes.
				if (this.isDirtyDocument && this.lsvAuditedDocuments.SelectedRows.Count > 0)
				{
					DialogResult result = DialogResult.None;
					bool isSameDoc = true;
					// The prompt is the same as in the audited handler, but it is offered only
					// while an audited row is selected.
					if (this.selectedAuditPrep == null && this.parentForm != null && this.parentForm.Visit != null && !this.parentForm.Visit.isNewVisit && this.parentForm.Visit.AuditedDocument != null)
					{
						result = MessageBox.Show(this, "Changing documents will cause you to lose changes to the current document and will change the visit information. Would you like to change documents anyway?", "Warning!", MessageBoxButtons.YesNoCancel);
						isSameDoc = false;
					}
					else if (this.selectedAuditPrep != null || this.parentForm == null || this.parentForm.Visit == null || this.parentForm.Visit.isNewVisit || this.parentForm.Visit.AuditedDocument == null)
					{
						result = MessageBox.Show(this, "Would you like to save the changes to your current document before continuing?", "Save Document?", MessageBoxButtons.YesNoCancel);
						isSameDoc = true;
					}

					this.Activate();
					// When backing out with a SelectedDocument, the audited row is restored and
					// the originals selection is cleared. Without a SelectedDocument, both grids
					// are cleared. Either way the method returns before anything loads.
					if (result == DialogResult.Cancel || result == DialogResult.No && !isSameDoc)
					{
						//Canceled change to a different document (program documentation was changed, so we need to re-select current document)
						if (this.SelectedDocument != null)
						{
							var recordIndex = this.lsvAuditedDocuments.Rows.Cast<DataGridViewRow>().Where(o => (o.Cells["DocumentID"].Value.ToString() == this.SelectedDocument.DocumentID)).Select(o => o.Index).FirstOrDefault();
							//Select item in lsvView without loading document
							if (recordIndex >= 0 && recordIndex < this.lsvAuditedDocuments.Rows.Count)
							{
								this.selectedAuditedDocProgrammaticallyChanged = true;
								this.lsvAuditedDocuments.ClearSelection();
								this.lsvAuditedDocuments.Rows[recordIndex].Selected = true;
								this.selectedAuditedDocProgrammaticallyChanged = false;
							}
							this.selectedOrigDocProgrammaticallyChanged = true;
							this.lsvOriginalDocuments.ClearSelection();
							this.selectedOrigDocProgrammaticallyChanged = false;
							return;
						}
						else
						{
							// Both grids are cleared under their own flags so neither handler
							// reacts.
							this.selectedAuditedDocProgrammaticallyChanged = true;
							this.lsvAuditedDocuments.ClearSelection();
							this.selectedAuditedDocProgrammaticallyChanged = false;
							this.selectedOrigDocProgrammaticallyChanged = true;
							this.lsvOriginalDocuments.ClearSelection();
							this.selectedOrigDocProgrammaticallyChanged = false;
							return;
						}
					}
					else if (result == DialogResult.Yes && isSameDoc)
					{
						//Saving current modifications
						string selectedDocID = (this.lsvOriginalDocuments.SelectedRows.Count > 0 && this.lsvOriginalDocuments.SelectedRows[0].DataBoundItem != null) ? (this.lsvOriginalDocuments.SelectedRows[0].Cells["DocumentID"]?.Value?.ToString() ?? "") : "";
						// The ID captured before this save is the newly clicked original, which is
						// reselected once saving is done.
						this.saveDoc();
						//Select the item we were editing that was saved
						if (selectedDocID != "")
						{
							var recordIndex = this.lsvOriginalDocuments.Rows.Cast<DataGridViewRow>().Where(o => (o.Cells["DocumentID"].Value.ToString() == selectedDocID)).Select(o => o.Index).FirstOrDefault();
							//Select item in lsvView without loading document
							if (recordIndex >= 0 && recordIndex < this.lsvOriginalDocuments.Rows.Count)
							{
								this.selectedOrigDocProgrammaticallyChanged = true;
								this.lsvOriginalDocuments.ClearSelection();
								this.lsvOriginalDocuments.Rows[recordIndex].Selected = true;
								this.selectedOrigDocProgrammaticallyChanged = false;
							}
						}
					}
				}
				//We have a document, so reset to line controls
				isChangingDocs = true;

				// If neither a selected row nor a current row exists, SelectedDocument keeps its
				// previous value.
				if (this.lsvOriginalDocuments.SelectedRows.Count > 0)
				{
					string docId = this.lsvOriginalDocuments.SelectedRows[0].Cells["DocumentID"].Value.ToString();
					if (this.dictOriginalDocuments.ContainsKey(docId))
					{
						this.SelectedDocument = this.dictOriginalDocuments[docId].Clone() as clsDocumentsData;
					}
					else
					{
						this.SelectedDocument = null;
					}
				}
				else if (this.lsvOriginalDocuments.CurrentRow != null)
				{
					string docId = this.lsvOriginalDocuments.CurrentRow.Cells["DocumentID"].Value.ToString();
					if (this.dictOriginalDocuments.ContainsKey(docId))
					{
						this.SelectedDocument = this.dictOriginalDocuments[docId].Clone() as clsDocumentsData;
					}
					else
					{
						this.SelectedDocument = null;
					}
				}

				this.ResetMenu();
				this.LoadSelectedDocument(true);
				// A freshly loaded original starts clean, so the next switch does not prompt.
				isDirtyDocument = false;
				isChangingDocs = false;
			}
		}

		/// <summary>
		/// Keeps the main panel filling the form width beside tabControl1. For example, a
		/// 1200-pixel form with a 300-pixel tab control and padding of 20 gives a width of 880.
		/// </summary>
		private void frmEditor_Resize(object sender, EventArgs e)
		{
			this.pbxPage.Left = 0;
			this.pnlMain.Width = this.Width - (tabControl1.Width + this.padding);
		}

		/// <summary>
		/// Tears down the editor on close. It saves the window size, releases document images,
		/// detaches every event subscription, unbinds the grids, and gives focus back to the lock
		/// source form before dropping references.
		/// </summary>
		private void frmEditor_FormClosed(object sender, FormClosedEventArgs e)
		{
			FormSizer.SaveSize(this);
			this.isClosed = true;
			// The picture box is disabled before its resources are released, so it stops taking
			// mouse input during teardown.
			this.pbxPage.Enabled = false;

			MibemexVariables.RemoveData("Editor");

			// When a document object exists its own resources are released; otherwise only
			// SelectedDocument's images are released.
			if (this.cls_Document != null)
			{
				this.cls_Document.ReleaseDocumentResources();
			}
			else
			{
				this.SelectedDocument?.ReleaseImages();
			}
			this.pbxPage.Dispose();

			// The patient ID hover handlers are detached only when an audit prep is set.
			if (this.selectedAuditPrep != null)
			{
				this.txtPatientID.MouseLeave -= txtPatientID_MouseLeave;
				this.txtPatientID.MouseEnter -= txtPatientID_MouseEnter;
			}

			// These handlers are removed from parentForm before parentForm is set to null below,
			// since it can no longer be reached afterwards.
			this.parentForm.onPatientChange -= this.frm_MainPatientChange;
			this.parentForm.onProviderListUpdate -= this.frm_MainProviderListUpdated;
			this.parentForm.onNoteMacroUpdate -= this.frm_Main_NoteMacroChange;
			this.parentForm.onVisitDateChange -= this.frm_Main_onVisitDateChange;
			this.lsvAuditedDocuments.SelectionChanged -= lsvAuditedDocuments_SelectionChanged;
			this.lsvOriginalDocuments.SelectionChanged -= lsvOriginalDocuments_SelectionChanged;
			if (this.cls_DocumentEditorInterface != null)
			{
				this.cls_DocumentEditorInterface.ElementUnset -= cls_DocumentEditorInterface_ElementUnset;
				this.cls_DocumentEditorInterface = null;
			}
			// Unbinding both grids also releases the DataTables built by ReloadDocumentGrid.
			this.lsvAuditedDocuments.DataSource = null;
			this.lsvOriginalDocuments.DataSource = null;
			cboProvider.DataSource = null;
			cboProvider.Items.Clear();
			// Lock and unlock handlers are detached before LockSource is activated and cleared.
			// The cast yields null for a non-Form source, and then nothing is activated.
			this.LockSource.onLock -= this.Lock;
			this.LockSource.onUnlock -= this.Unlock;
			((this.LockSource as Form))?.Activate();
			LockSource = null;
			this.parentForm = null;
			this.onAbort = null;
			this.lsvAuditedDocuments.SelectionChanged -= lsvAuditedDocuments_SelectionChanged;
			this.lsvOriginalDocuments.SelectionChanged -= lsvOriginalDocuments_SelectionChanged;

			// Every image in the tree view's ImageList is disposed here, along with the form.
			foreach (var img in this.treeView1.ImageList.Images)
			{
				((Image)img).Dispose();
			}

			this.pbxPage = null;
			this.WorkingImage = null;
			this.SelectedDocument = null;
		}

		/// <summary>
		/// A left click on a row of the originals grid refreshes that list through
		/// ReloadOriginalDocuments. Its reselection then loads the clicked document, and any
		/// audited document link is removed from the audit prep.
		/// </summary>
		private void lsvOriginalDocuments_MouseUp(object sender, MouseEventArgs e)
		{
			// A negative RowIndex means the click hit the header or empty space, so it is ignored.
			if (this.lsvOriginalDocuments.HitTest(e.X, e.Y).RowIndex >= 0)
			{
				try
				{
					if (e.Button == MouseButtons.Left && (this.lsvOriginalDocuments.SelectedRows != null && this.lsvOriginalDocuments.SelectedRows.Count > 0))
					{
						this.isChangingDocs = true;
						this.ReloadOriginalDocuments();
						// Opening an original detaches the audit prep from its audited document,
						// both the ID and the object.
						if (this.selectedAuditPrep != null)
						{
							this.selectedAuditPrep.AuditedDocumentID = null;
							this.selectedAuditPrep.AuditedDocument = null;
						}
						this.isChangingDocs = false;
					}
				}
				catch (Exception ex)
				{
					HandleDocumentLoadError(ex);
				}
			}
		}

		/// <summary>
		/// A left click on an audited row reloads it through LoadAuditedDocument. Failures go to
		/// the shared error handler.
		/// </summary>
		private void lsvAuditedDocuments_MouseUp(object sender, MouseEventArgs e)
		{
			if (this.lsvAuditedDocuments.HitTest(e.X, e.Y).RowIndex >= 0)
			{
				try
				{
					if (e.Button == MouseButtons.Left && (this.lsvAuditedDocuments.SelectedRows != null && this.lsvAuditedDocuments.SelectedRows.Count > 0))
					{
						isChangingDocs = true;
						this.LoadAuditedDocument("");
						isChangingDocs = false;
					}
				}
				catch (Exception ex)
				{
					HandleDocumentLoadError(ex);
				}
			}
		}

		/// <summary>
		/// Clears both grid selections, shows a modal error, and then drops the current document
		/// and page, so a later mouse-down on the page ends immediately.
		/// </summary>
		private void HandleDocumentLoadError(Exception ex)
		{
			try
			{
				// Any exception from unselecting is swallowed so the error dialog is still shown.
				UnselectDocuments(null, true);
			}
			catch
			{
				//This could throw an exception
			}

			using (frmError frm = frmError.MakeExceptionMessage(ex, "Document Load Failed", "The document was not selected.", null))
			{
				frm.ShowDialog(this);
				cls_Document = null;
				cls_Page = null;
			}
		}

		/// <summary>
		/// Draws feedback only while the button is held on a loaded page. A note with no point is a
		/// new one being drawn from pt_Start to pt_Current as shape typ; otherwise the page
		/// graphics are redrawn for a move or resize.
		/// </summary>
		private void pictureBox_Paint(object sender, PaintEventArgs e)
		{
			if (this.bool_IsMouseDown && this.cls_Page != null)
			{
				if (this.editingNote.point == null)
				{
					this.cls_Page.AddToGraphics(e.Graphics, pt_Start, pt_Current, typ);
				}
				else
				{
					this.cls_Page.refreshGraphics(e.Graphics);
				}
			}
		}

		/// <summary>
		/// Decides on mouse-down whether the press edits an existing note, starts a new one, or is
		/// ignored. It records the start point, the original rectangle, and a moveAction for later
		/// mouse handling.
		/// </summary>
		private void pictureBox_MouseDown(object sender, MouseEventArgs e)
		{
			// Without a page there is nothing to edit, so the press is not treated as held.
			if (this.cls_Page == null)
			{
				this.bool_IsMouseDown = false;
				return;
			}

			this.ActiveControl = this.lblAuditedDocuments;

			this.bool_IsMouseDown = true;
			this.Action = moveAction.None;
			pt_Start = new System.Drawing.Point(e.X, e.Y);
			// Note hit-testing uses pt_Current, while pt_Start comes from this event. firstChecked
			// tells IsNote whether a note already has focus.
			var firstChecked = focusedPoint != null;
			// These corners are 5 pixels below-right and above-left of pt_Current. For example,
			// (100, 40) gives (105, 45) and (95, 35).
			var downCorner = new Point(pt_Current.X + 5, pt_Current.Y + 5);
			var upCorner = new Point(pt_Current.X - 5, pt_Current.Y - 5);
			// Figure what notes we clicked on, and hence, if we are moving, resizing or adding a new one
			if (this.cls_Page.PageNotes.IsNote(pt_Current, firstChecked))
			{
				// Load data of clicked note. We must try twice because the mouse can
				// sometimes be one pixel off (hence the downCorner and upCorner)
				try
				{
					// getNotePoint signals a miss by throwing. The third attempt is not wrapped,
					// so a miss on all three leaves the handler with an exception.
					editingNote = this.cls_Page.PageNotes.getNotePoint(pt_Current);
				}
				catch
				{
					// Try the more inclusive lower right corner
					try
					{
						editingNote = this.cls_Page.PageNotes.getNotePoint(downCorner);
					}
					catch
					{
						// Try the more inclusive upper left corner
						editingNote = this.cls_Page.PageNotes.getNotePoint(upCorner);
					}
				}

				// We are selecting an existing note first, meaning we may be
				// moving or resizing.
				this.originalRectangle = this.editingNote.rectangle;
				// Remember the note's starting point
				this.startOffset = new Point
				{
					X = this.editingNote.point.StartX,
					Y = this.editingNote.point.StartY
				};

				// Move versus resize is inferred from the cursor already shown on the picture box,
				// not from coordinates. If neither cursor is showing, Action stays None.
				if (this.pbxPage.Cursor == this.curMove)
				{
					this.Action = moveAction.Move;
				}
				if (this.pbxPage.Cursor == this.curResize)
				{
					// Resize handles are measured against HoveredNote's rectangle, not
					// editingNote's.
					int distance = 10;
					if (focusedPoint != null && this.cls_Page.PageNotes.IsSpecificNote(pt_Current, this.focusedPoint, false))
					{
						// If this point is "very close", the cursor will jump to the
						// smallest note. So we need to give the user some more pixels to catch the focused note.
						distance = 15;
					}
					// Example: a rectangle at X=100, Y=50 with size 80 by 40 and a distance of 10.
					// The point (106, 57) gives 6 and 7, both within 10, so it is ResizeTop. The
					// point (175, 86) gives 75 and 36, at least 70 and 30, so it is ResizeBottom.
					var widthSinceLeft = pt_Current.X - this.HoveredNote.rectangle.X;
					var heightSinceTop = pt_Current.Y - this.HoveredNote.rectangle.Y;
					// Any other point leaves Action as None even though the resize cursor is
					// showing.
					if (widthSinceLeft <= distance && heightSinceTop <= distance)
					{
						// User grabbed in the upper left corner, resizing from the EdgeTop
						this.Action = moveAction.ResizeTop;
					}
					else if (widthSinceLeft >= this.HoveredNote.rectangle.Width - distance && heightSinceTop >= this.HoveredNote.rectangle.Height - distance)
					{
						// User grabbed in the bottom right corner, resizing from the EdgeBottom
						this.Action = moveAction.ResizeBottom;
					}
				}
			}
			else if (pbxPage.Cursor != this.pen && !this.isAutoCursor)
			{
				// Off any note, a press counts only when the pen or auto cursor is active;
				// otherwise it is dropped.
				this.bool_IsMouseDown = false;
			}
			else
			{
				// Resets editingNote so this press starts a new note instead of reusing the
				// previously edited one.
				this.editingNote = default(clsNotesData);
			}
		}
	}
}
