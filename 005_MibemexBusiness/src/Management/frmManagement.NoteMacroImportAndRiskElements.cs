/*
 * Imports note macros from a file and manages risk elements: saving, deleting, printing and
 * sending them to other offices. The import pauses the main idle and poll timers and reads rows
 * from the DataTable returned by doDataImport. It matches each row by name against the office's
 * existing macros, asks before overwriting, then adds or updates through the NoteMacros manager.
 * Both the import and the send flow record each change with clsManagement.LogManagement. That log
 * is written by SaveMangementLog on success and dropped by ClearManagementLog on cancel or error.
 * The send flow copies risk elements into each picked office, matching by description and saving
 * once per office.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.NoteMacros;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.User;
using OfficeServer;
using System.Data.OleDb;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq.Expressions;
using System.Dynamic;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using Mibemex.Business.Reports.Reporting;

namespace Mibemex.Business.Management
{
    public partial class frmManagement : Form, Mibemex.UIControls.Reports.iReportable, Mibemex.UIControls.iLockable
    {
		/// <summary>
		/// Runs the whole import on the UI thread, so every prompt below is modal. The timers stay
		/// stopped from here until the finally block restarts them, whatever path ends the method.
		/// </summary>
		private void bttnNoteMacrosImportFromFile_Click(object sender, EventArgs e)
		{
			try
			{
				if (frm_Main_IdleTimer != null)
				{
					frm_Main_IdleTimer.Stop();
				}

				if (frm_Main_PollTimer != null)
				{
					frm_Main_PollTimer.Stop();
				}

				// A null table means nothing was read, so the timers are restarted and the method
				// returns before any work or logging.
				var dataTable = doDataImport(this, "NoteMacro", true);

				if (dataTable == null)
				{
					if (frm_Main_IdleTimer != null)
					{
						frm_Main_IdleTimer.Start();
					}

					if (frm_Main_PollTimer != null)
					{
						frm_Main_PollTimer.Start();
					}

					return;
				}

				cls_LoadingImage.ShowWorkingImage(false);

				DialogInfo dialogInfo;
				DialogResult dialogResult;
				clsOffice officeManager = new clsOffice();
				// Maps the first letter of the "Macro Type" cell to a macro type ID; an unknown
				// letter ends the import with an ImportException.
				Hashtable macroTypeIDsByMacroTypeLetter = new Hashtable()
					{
						{ "I", 1 // 1 = IntraOp, iClsInterventionTypes.IntraOperativeInterventionID.
						},
						{ "R", 2 // 2 = Recovery Room, iClsInterventionTypes.RecoveryRoomInterventionID.
						},
						{ "O", 3 // 3 = Other, iClsInterventionTypes.OtherInterventionID.
						}
					};
				List<clsNoteMacrosData> newNoteMacros = new List<clsNoteMacrosData>();
				int invalidCount = 0;
				int nullCount = 0;
				// Collects names of IntraOp macros whose point value was outside 0..100; these
				// rows are still saved, only their points stay unchanged.
				List<string> invalidMacroNames = new List<string>();
				// The overwrite flags hold the user's answers across rows: overwriteAll makes
				// every later existing macro overwrite without asking, cancelOverwriteAll skips
				// every later existing macro, and skipOverwriteAll only picks the wording of the
				// "nothing imported" message.
				bool overwriteAll = false;
				bool cancelOverwriteAll = false;
				bool skipOverwriteAll = false;
				// Counts rows actually added or updated; zero means no SaveChanges and no
				// management log save.
				int dtCount = 0;

				using (OfficeServer.efOffice officeServer = officeManager.GetEntity())
				{
					// Only the first row for each trimmed name is handled; later rows with the
					// same name are ignored without being counted as invalid.
					HashSet<string> processedMacroNames = new HashSet<string>();

					DataAccess.Office.NoteMacros.NoteMacros noteMacrosManager = new DataAccess.Office.NoteMacros.NoteMacros();
					// Existing macros are read once before the loop, so macros added by earlier
					// rows are not in this list; duplicates within the file are caught by
					// processedMacroNames instead.
					var existingMacros = noteMacrosManager.GetNoteMacros(MibemexVariables.GetData<string>("OfficeID"));

					foreach (DataRow dataRow in dataTable.Rows)
					{
						// The DataTable indexer throws ArgumentException if a column such as
						// "Macro Name" is missing, which lands in the SystemException handler
						// below.
						string macroName = dataRow["Macro Name"].ToString().Trim();

						if (string.IsNullOrEmpty(macroName))
						{
							nullCount++;
							continue;
						}

						if (macroName.Length > MAX_MACRO_NAME_LENGTH)
						{
							invalidCount++;
							continue;
						}

						if (!processedMacroNames.Contains(macroName))
						{
							// The match is an exact, case-sensitive string comparison, so "Pain"
							// and "pain" count as different macros.
							var existingMacro = existingMacros?.Where(m => m.MacroName == macroName).FirstOrDefault();
							bool overwriteData = false;

							//note macro exists chech.
							if (existingMacro != null && !overwriteAll && !cancelOverwriteAll)
							{
								dialogInfo = new DialogInfo()
								{
									DlgButtons = DialogButtons.YesNoCancelAll,
									DlgTitle = "Import Note Macro(s)",
									DlgReason = "Note Macro [" + macroName + "] Exists",
									DlgMessage = "Would you like to overwrite the existing Note Macro?",
									DlgType = DialogType.Question,
								};

								cls_LoadingImage.CloseWorkingImage();
								// The dialog's results are read as: Yes overwrites this macro,
								// Retry overwrites this and all later ones, No skips this one,
								// Abort skips this and all later existing ones, Cancel stops the
								// import.
								dialogResult = new frmError(dialogInfo).ShowDialog(this);

								if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.Retry)
								{
									cls_LoadingImage.ShowWorkingImage(false);

									if (dialogResult == DialogResult.Retry)
									{
										overwriteAll = true;
									}

									overwriteData = true;
									skipOverwriteAll = false;
								}
								else if (dialogResult == DialogResult.No)
								{
									cls_LoadingImage.ShowWorkingImage(false);

									skipOverwriteAll = true;
								}
								else if (dialogResult == DialogResult.Abort)
								{
									cls_LoadingImage.ShowWorkingImage(false);
									cancelOverwriteAll = true;
								}
								else if (dialogResult == DialogResult.Cancel)
								{
									// Cancel drops the pending log entries and returns without
									// SaveChanges, reloading or the summary dialogs.
									cls_LoadingImage.CloseWorkingImage();

									if (frm_Main_IdleTimer != null)
									{
										frm_Main_IdleTimer.Start();
									}

									if (frm_Main_PollTimer != null)
									{
										frm_Main_PollTimer.Start();
									}

									clsManagement.ClearManagementLog();
									return;
								}

								if (overwriteAll)
								{
									cls_LoadingImage.ShowWorkingImage(false);
								}
							}
							else if (existingMacro != null && overwriteAll)
							{
								cls_LoadingImage.ShowWorkingImage(false);

								overwriteData = true;
							}
							else if (existingMacro == null)
							{
								overwriteData = true;
							}

							// The name is marked even when the row was skipped, so a later row
							// with the same name cannot be asked about again.
							processedMacroNames.Add(macroName);

							if (overwriteData)
							{
								bool isNoteMacroNew = (existingMacro == null);

								if (isNoteMacroNew)
								{
									existingMacro = new clsNoteMacrosData();
									// This uses the officeID field, while the existing macros were
									// looked up by the OfficeID value in MibemexVariables.
									existingMacro.OfficeID = officeID;
								}

								existingMacro.MacroName = macroName;

								existingMacro.Archive = DataConversion.ToBoolean(dataRow["Archive"]);

								// A non-string cell (such as DBNull) falls back to "O". Longer
								// text keeps only its first letter, so "recovery" becomes "R" and
								// "Xray" becomes "X", which then throws.
								string macroTypeLetter = (dataRow["Macro Type"] as string)?.Trim().ToUpper() ?? "O";

								if (macroTypeLetter.Length > 1)
								{
									macroTypeLetter = macroTypeLetter[0].ToString();
								}
								else if (macroTypeLetter.Length == 0)
								{
									macroTypeLetter = "O";
								}

								if (macroTypeIDsByMacroTypeLetter.ContainsKey(macroTypeLetter))
								{
									existingMacro.MacroTypeID = (int)macroTypeIDsByMacroTypeLetter[macroTypeLetter];
								}
								else
								{
									// The throw abandons the remaining rows; the ImportException
									// handler clears the log and shows this message to the user.
									throw new ImportException("The macro type must be either \"I\", \"R\", or \"O\".");
								}

								// set -or- ZERO the Point Value based on a Type of Intraop
								if (existingMacro.MacroTypeID != 1) // 1 = IntraOp, iClsInterventionTypes.IntraOperativeInterventionID.
								{
									existingMacro.MacroPointValue = 0;
								}
								else
								{
									var pointsSource = dataRow["Macro Points"].ToString();

									// An empty points cell leaves the current point value as it
									// was (the type default for a new macro).
									if (!string.IsNullOrEmpty(pointsSource))
									{
										var macroPointValue = DataConversion.ToInteger(pointsSource);

										// Example: a value of 150 adds the name to
										// invalidMacroNames and keeps the old points, while 40 is
										// stored.
										if (macroPointValue < 0 || macroPointValue > 100)
										{
											invalidMacroNames.Add(existingMacro.MacroName);
										}
										else
										{
											existingMacro.MacroPointValue = macroPointValue;
										}
									}
								}

								existingMacro.MacroContents = dataRow["Macro Contents"].ToString();

								if (isNoteMacroNew)
								{
									//will create the new note macros and add it to the database
									noteMacrosManager.AddNoteMacro(existingMacro);
								}
								else
								{
									//will update the note macro property values and save it to the database
									noteMacrosManager.UpdateNoteMacro(existingMacro);
								}

								// The list collects every written macro and is handed to
								// onDataChange listeners after the save.
								newNoteMacros.Add(existingMacro);
								clsManagement.LogManagement(existingMacro, "Note Macro");

								dtCount++;
							}
						}
					}

					var invalidNames = (invalidCount > 0);
					var nullNames = (nullCount > 0);

					if (nullNames || invalidNames)
					{
						// Example: two empty names and no long names give a total of 2, so the
						// plural wording is used.
						bool hasMultipleInvalidValuesFound = ((invalidCount + nullCount) > 1);
						var invalidNamingRules = new List<Tuple<string, int>>();

						// A length of 0 in the rule tuple stands for the empty-name case, while
						// MAX_MACRO_NAME_LENGTH stands for the too-long case;
						// GetInvalidImportFieldMessage returns the title and reason text as a
						// pair.
						if (nullNames)
						{
							invalidNamingRules.Add(new Tuple<string, int>("Name", 0));
						}

						if (invalidNames)
						{
							invalidNamingRules.Add(new Tuple<string, int>("Name", MAX_MACRO_NAME_LENGTH));
						}

						var messages = GetInvalidImportFieldMessage("Note Macro", "Note Macros", hasMultipleInvalidValuesFound, invalidNamingRules);

						dialogInfo = new DialogInfo()
						{
							DlgButtons = DialogButtons.OK,
							DlgTitle = messages.Item1,
							DlgReason = messages.Item2,
							DlgMessage = "",
							DlgType = DialogType.Error,
						};

						cls_LoadingImage.CloseWorkingImage();
						dialogResult = new frmError(dialogInfo).ShowDialog(this);
					}

					if (dtCount == 0)
					{
						// The reason says the file was empty unless the user skipped at least one
						// existing macro, in which case everything left already existed.
						dialogInfo = new DialogInfo()
						{
							DlgTitle = "No Note Macros Imported",
							DlgReason = (!skipOverwriteAll && !cancelOverwriteAll) ? "The file you attempted to import from has no Note Macros." : "There are no Note Macros to import that don't already exist in the current office.",
							DlgType = DialogType.Question,
						};

						cls_LoadingImage.CloseWorkingImage();
						dialogResult = new frmError(dialogInfo).ShowDialog(this);
					}
					else //otherwise we should list how many records were imported.
					{
						// Changes are committed only when at least one row was written, followed
						// by the log save and a reload of the form's data.
						officeServer.SaveChanges();
						clsManagement.SaveMangementLog(SelectedUser, "Imported", "Note Macro");
						LoadData();

						dialogInfo = new DialogInfo()
						{
							DlgButtons = DialogButtons.OK,
							DlgTitle = "Importing Note Macro(s)",
							DlgReason = "Importing Note Macro(s) Completed.",
							DlgMessage = "",
							DlgType = DialogType.Question
						};

						cls_LoadingImage.CloseWorkingImage();
						dialogResult = new frmError(dialogInfo).ShowDialog(this);

						// The point-value warning is shown after the completion message, naming
						// the macro when only one was affected.
						if (invalidMacroNames.Count > 0)
						{
							dialogInfo = new DialogInfo()
							{
								DlgButtons = DialogButtons.OK,
								DlgTitle = "Importing Note Macro(s)"
							};

							if (invalidMacroNames.Count > 1)
							{
								dialogInfo.DlgReason = string.Format("The Note Macro file had {0} Note Macros with invalid point values.", invalidMacroNames.Count);
								dialogInfo.DlgMessage = "Points for these Note Macros were not changed.";
							}
							else
							{
								dialogInfo.DlgReason = "The Note Macro file had a Note Macro with an invalid point value.";
								dialogInfo.DlgMessage = "Points were not set for \"" + invalidMacroNames.First() + ".\"";
							}

							dialogInfo.DlgReason += Environment.NewLine + "Point values should be a whole number between 0 and 100";
							dialogInfo.DlgType = DialogType.Question;

							cls_LoadingImage.CloseWorkingImage();
							dialogResult = new frmError(dialogInfo).ShowDialog(this);
						}

						cls_LoadingImage.CloseWorkingImage();

						if (onDataChange != null)
						{
							onDataChange?.Invoke(newNoteMacros, new DataChangeEventArg() { Action = "Save", Area = "Note Macro" });
						}
					}
				}
			}
			catch (ImportException importException)
			{
				clsManagement.ClearManagementLog();
				frmError customerSiteCodeMessageDialog = new frmError(new DialogInfo()
				{
					DlgButtons = DialogButtons.OK,
					DlgTitle = "Error Importing Note Macro(s)",
					DlgReason = "There was problem with the contents of the import file.",
					DlgMessage = importException.Message,
					DlgType = DialogType.Error
				});
				customerSiteCodeMessageDialog.e = importException;
				cls_LoadingImage.CloseWorkingImage();
				customerSiteCodeMessageDialog.ShowDialog(this);
			}
			catch (System.SystemException ex)
			{
				clsManagement.ClearManagementLog();
				frmError customerSiteCodeMessageDialog = new frmError(new DialogInfo()
				{
					DlgButtons = DialogButtons.OK,
					DlgTitle = "Error Importing Note Macro(s)",
					DlgReason = "The Note Macro(s) did not Import.",
					DlgMessage = "Please check your read/write permission to the file and that it is not open in any other program.",
					DlgType = DialogType.Error
				});
				customerSiteCodeMessageDialog.e = ex;
				cls_LoadingImage.CloseWorkingImage();
				customerSiteCodeMessageDialog.ShowDialog(this);
			}
			catch (Exception e1)
			{
				clsManagement.ClearManagementLog();
				frmError customerSiteCodeMessageDialog = new frmError(new DialogInfo()
				{
					DlgButtons = DialogButtons.OK,
					DlgTitle = "Error Importing Note Macro(s)",
					DlgReason = "The Note Macro(s) did not Import.",
					DlgMessage = "Please check your read/write permissions or your network connection.",
					DlgType = DialogType.Error
				});
				customerSiteCodeMessageDialog.e = e1;
				cls_LoadingImage.CloseWorkingImage();
				customerSiteCodeMessageDialog.ShowDialog(this);
			}
			finally
			{

				if (frm_Main_IdleTimer != null)
				{
					frm_Main_IdleTimer.Start();
				}

				if (frm_Main_PollTimer != null)
				{
					frm_Main_PollTimer.Start();
				}
			}
		}




        private void bttnRemoveMacro_Click(object sender, EventArgs e)
        {
            // After removing, focus and selection are reset so the next button click has a target.
            RemoveMacroFromVisit();
			lbxMacroToInsert.Focus();

			// Need to ensure that there is always something in the Macro Box highlighted so that you can add
			// items by simply clicking on the Macro Template button.
			// If we re-select then we can keep clicking on the same button to remove all the items from this list.

			if (lbxMacroToInsert.Items.Count > 0)
			{
				lbxMacroToInsert.ClearSelected();
				lbxMacroToInsert.SelectedIndex = 0; // select the top list item/first item always.
				return;
			}

			// The else branch runs both when lbxMacros is empty and when it already has a
			// selection, and in both cases it clicks the New button.
			if (lbxMacros.SelectedItems.Count == 0 && lbxMacros.Items.Count > 0)
			{
				lbxMacros.ClearSelected();
				lbxMacros.SelectedIndex = 0;
			}
			else // auto click the New button if all things are cleared/empty
			{
				bttnNoteMacroNew.PerformClick();
			}
        }

        private void lbxMacros_DoubleClick(object sender, EventArgs e)
		{
			MouseEventArgs me = e as MouseEventArgs;

			// IndexFromPoint returns -1 when the double-click is not over an item, so clicks on
			// empty list space add nothing.
			if (lbxMacros.IndexFromPoint(me.Location) >= 0)
			{
				AddMacroToVisit();
				AddMacrosToVisit();
			}
        }

        private void lbxMacroToInsert_DoubleClick(object sender, EventArgs e)
        {
            RemoveMacroFromVisit();
        }

        private void bttnSaveRiskElement_Click(object sender, EventArgs e)
        {
            // Saves the edited risk element, tells listeners with no data object, then reloads the
            // form.
            cls_LoadingImage.ShowWorkingImage(false);
            cls_Management.SaveRiskElement();

            if (onDataChange != null)
            {
                onDataChange(null, new DataChangeEventArg() { Action = "Save", Area = "Risk Element" });
            }

            LoadData();
            cls_LoadingImage.CloseWorkingImage();
        }

        private void bttnDeleteRiskElement_Click(object sender, EventArgs e)
        {
            // Example: three selected rows give the title "Delete 3 Risk Elements?", one row gives
            // "Delete 1 Risk Element?".
            int rowCount = grdRiskElements.SelectedRows.Count;

            if (rowCount > 0)
            {
                frmError _frmError = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.YesNo,
                    DlgTitle = String.Format("Delete {0} Risk Element{1}?", rowCount, rowCount > 1 ? "s" : ""),
                    DlgMessage = "Are you sure you want to delete the selected risk element(s)?",
                    DlgType = DialogType.Warning,
                });

                if (_frmError.ShowDialog(this) == DialogResult.Yes)
                {
                    cls_LoadingImage.ShowWorkingImage(false);

                    foreach (DataGridViewRow r in grdRiskElements.SelectedRows)
                    {
                        var officeID = SelectedOffice.OfficeID;
                        var riskElementID = r.Cells["RiskElementID"].Value.ToString();

                        // Each selected row is deleted in turn; a single log save with "Deleted"
                        // follows for the whole batch.
                        cls_Management.DeleteRiskElement(r);
                    }

					clsManagement.SaveMangementLog(SelectedUser, "Deleted", "Risk Element");

                    if (onDataChange != null)
					{
						onDataChange(null, new DataChangeEventArg() { Action = "Delete", Area = "Risk Element" });
					}

                    LoadData();
                    cls_LoadingImage.CloseWorkingImage();
                }
            }
        }

        private void bttnPrintRiskElement_Click(object sender, EventArgs e)
        {
            const string reportTypeText = "Risk Element";

            // The report options form receives the grid's contents as XML produced by makeXML.
            using (var _frmReportOptionsMin = new Mibemex.Business.Reports.Reporting.frmReportOptionsMin(makeXML(grdRiskElements, reportTypeText), reportTypeText, this))
            {
				if (!_frmReportOptionsMin.IsDisposed)
				{
					// Unlock is attached only while the report dialog is open, so the handler does
					// not outlive it.
					_frmReportOptionsMin.onUnlock += Unlock;
					DialogResult _DialogResult = _frmReportOptionsMin.ShowDialog(this);
					_frmReportOptionsMin.onUnlock -= Unlock;

					// An Abort from the report dialog closes this form with Abort as its own
					// result, passing the signal to its caller.
					if (_DialogResult == DialogResult.Abort)
					{
						DialogResult = DialogResult.Abort;
						Close();
					}
				}
            }
        }

        private void bttnCloseRiskElement_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void grdRiskElements_SelectionChanged(object sender, EventArgs e)
        {
            // Runs on every change of grid selection, including those made by code such as
            // reloading the grid.
            cls_Management.LoadRiskElement();
        }

        private void bttnNewRiskElement_Click(object sender, EventArgs e)
        {
            // Clears the editor fields and puts the cursor in the contents box, ready for a new
            // entry.
            cls_Management.ClearRiskElementData();
            txtRiskElementContents.Focus();
        }

        private void bttnSendRiskElement_Click(object sender, EventArgs e)
        {
            try
            {
                // The picker returns the target office IDs; Abort from it closes this form with
                // Abort.
                var officePicker = new frmOfficePicker(this, this.SelectedOffice, null, false, true);
                officePicker.onUnlock += Unlock;
                DialogResult dialogResult = officePicker.ShowDialog(this);
                officePicker.onUnlock -= Unlock;

                if (dialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    IEnumerable<string> officeIDs = officePicker.OfficeIDs;
                    var strCurrentOfficeID = this.SelectedOffice.OfficeID;

                    if (officeIDs != null)
                    {
                        var officesMngr = new Mibemex.DataAccess.Office.clsOffice();

                        bool overwriteAll = false;
                        bool cancelOverwriteAll = false;

                        var _frmError = new frmError(new DialogInfo()
                        {
                            DlgButtons = DialogButtons.YesNoCancel,
                            DlgTitle = "Send Risk Element(s)",
                            DlgReason = "Send Risk Element(s)",
                            DlgMessage = "Would you like to send only the selected Risk Element(s)?",
                            DlgType = DialogType.Question,
                        });

                        // Yes sends only the selected grid rows, No sends all of the current
                        // office's risk elements, Cancel sends nothing.
                        dialogResult = _frmError.ShowDialog(this);

                        if (dialogResult != DialogResult.Cancel)
                        {
                            using (efOffice eFSource = officesMngr.GetEntity())
                            {
                                cls_LoadingImage.ShowWorkingImage(false);

                                IEnumerable<OfficeServer.RiskElements> sourceRiskElements = null;

                                if (dialogResult == DialogResult.Yes)
                                {
                                    // Cell values are cast to string, so the RiskElementID column
                                    // must hold strings; the query is only run inside the Where
                                    // below.
                                    IEnumerable<string> qrySelectedRiskElements = grdRiskElements.SelectedRows.Cast<DataGridViewRow>().Select(p => p.Cells["RiskElementID"].Value).Cast<string>();
                                    // ToList loads the source elements once, and the same list is
                                    // reused for every target office.
                                    sourceRiskElements = eFSource.RiskElements.Where(p => qrySelectedRiskElements.Contains(p.RiskElementID) && p.OfficeID == strCurrentOfficeID).ToList();
                                }
                                else
                                {
                                    sourceRiskElements = eFSource.RiskElements.Where(p => p.OfficeID == strCurrentOfficeID).ToList();
                                }

                                // Keeps the answer given for each description across all offices.
                                // Example: answering No for "Falls" at the first office makes
                                // every later office reuse No for "Falls" without asking.
                                Dictionary<string, DialogResult> overwriteDialogResults = new Dictionary<string, DialogResult>();

                                foreach (string officeID in officeIDs)
                                {
                                    Mibemex.DataAccess.Office.RiskElements.RiskElements riskElementsManager = new Mibemex.DataAccess.Office.RiskElements.RiskElements();
                                    // Tracks description, category and level per office so the
                                    // same combination is not written twice to one office.
                                    HashSet<string> processedRiskElements = new HashSet<string>();

                                    IEnumerable<Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData> targetRiskElements = riskElementsManager.GetRiskElements(officeID);

                                    foreach (OfficeServer.RiskElements _RiskElement in sourceRiskElements)
                                    {
                                        // The key joins the three values with no separator.
                                        // Example: description "Falls", category 2 and level 3
                                        // give "Falls23".
                                        var matchedRiskElementProperties = _RiskElement.RiskDescription + _RiskElement.RiskCategoryID.ToString() + _RiskElement.RiskLevelID.ToString();
                                        Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData _RiskElementData = null;

                                        if (targetRiskElements != null)
                                        {
                                            // Target elements are matched by description only;
                                            // category and level are then copied over.
                                            _RiskElementData = targetRiskElements.Where(r => r.RiskDescription == _RiskElement.RiskDescription).FirstOrDefault();
                                        }

                                        bool overwrite = overwriteDialogResults.ContainsKey(_RiskElement.RiskDescription);

                                        // A prompt or stored answer is used when no all-answer is
                                        // in force, or when this description already has a stored
                                        // answer, which then wins over overwriteAll and
                                        // cancelOverwriteAll.
                                        if (_RiskElementData != null && ((!overwriteAll && !cancelOverwriteAll) || overwrite) && !processedRiskElements.Contains(matchedRiskElementProperties))
                                        {
                                            if (overwrite)
                                            {
                                                dialogResult = overwriteDialogResults[_RiskElement.RiskDescription];
                                            }
                                            else
                                            {
                                                _frmError = new frmError(new DialogInfo()
                                                {
                                                    DlgButtons = DialogButtons.YesNoCancelAll,
                                                    DlgTitle = "Send Risk Element(s)",
                                                    DlgReason = "Risk Element [" + _RiskElement.RiskDescription + "] Exists",
                                                    DlgMessage = "Would you like to overwrite the existing Risk Element?",
                                                    DlgType = DialogType.Question,
                                                });

                                                cls_LoadingImage.CloseWorkingImage();
                                                dialogResult = _frmError.ShowDialog(this);
                                                overwriteDialogResults[_RiskElement.RiskDescription] = dialogResult;
                                            }

                                            // Retry is handled as overwrite-all and Abort as
                                            // skip-all, the same as in the note macro import.
                                            if (dialogResult == DialogResult.Yes || dialogResult == DialogResult.Retry)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);

                                                if (dialogResult == DialogResult.Retry)
                                                {
                                                    overwriteAll = true;
                                                }

                                                // An overwrite copies only category and level, since
                                                // the description is the match key and is already
                                                // equal.
                                                _RiskElementData.RiskCategoryID = _RiskElement.RiskCategoryID;
                                                _RiskElementData.RiskLevelID = _RiskElement.RiskLevelID;
                                                riskElementsManager.UpdateRiskElements(_RiskElementData);
                                                processedRiskElements.Add(matchedRiskElementProperties);
												clsManagement.LogManagement(_RiskElementData, "Risk Element");
											}
                                            else if (dialogResult == DialogResult.No)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);
                                            }
                                            else if (dialogResult == DialogResult.Abort)
                                            {
                                                cls_LoadingImage.ShowWorkingImage(false);
                                                cancelOverwriteAll = true;
                                            }
                                            else if (dialogResult == DialogResult.Cancel)
                                            {
                                                cls_LoadingImage.CloseWorkingImage();
                                                // Cancel returns from inside the office loop.
                                                // SaveChanges has already run for earlier offices,
                                                // and this office's pending log entries are
                                                // dropped.
                                                clsManagement.ClearManagementLog();
                                                return;
                                            }

                                            // Skips the remaining branches for this element once
                                            // the answer has been handled.
                                            continue;
                                        }
                                        else if (_RiskElementData != null && overwriteAll && !processedRiskElements.Contains(matchedRiskElementProperties))
                                        {
                                            _RiskElementData.RiskCategoryID = _RiskElement.RiskCategoryID;
                                            _RiskElementData.RiskLevelID = _RiskElement.RiskLevelID;
                                            riskElementsManager.UpdateRiskElements(_RiskElementData);
                                            processedRiskElements.Add(matchedRiskElementProperties);
											clsManagement.LogManagement(_RiskElementData, "Risk Element");
                                        }
                                        else if (_RiskElementData == null && !processedRiskElements.Contains(matchedRiskElementProperties))
                                        {
                                            _RiskElementData = new Mibemex.DataAccess.Office.RiskElements.clsRiskElementsData();
                                            _RiskElementData.OfficeID = officeID;
                                            _RiskElementData.RiskDescription = _RiskElement.RiskDescription;
                                            _RiskElementData.RiskCategoryID = _RiskElement.RiskCategoryID;
                                            _RiskElementData.RiskLevelID = _RiskElement.RiskLevelID;
                                            riskElementsManager.AddRiskElements(_RiskElementData);
                                            processedRiskElements.Add(matchedRiskElementProperties);
											clsManagement.LogManagement(_RiskElementData, "Risk Element");
                                        }
                                    }

                                    // Each office is committed and logged separately, naming that
                                    // office in the log.
                                    eFSource.SaveChanges();
					                clsManagement.SaveMangementLog(SelectedUser, "Sent To", "Risk Element", officeID);
                                }
                            }

                            // The reload and completion message run only after every office has
                            // been processed.
                            LoadData();

                            _frmError = new frmError(new DialogInfo()
                            {
                                DlgButtons = DialogButtons.OK,
                                DlgTitle = "Sending Risk Element(s)",
                                DlgReason = "Sending Risk Element(s) Completed.",
                                DlgMessage = "",
                                DlgType = DialogType.Question
                            });

                            cls_LoadingImage.CloseWorkingImage();
                            dialogResult = _frmError.ShowDialog(this);
                        }
                    }
                }
                else if (dialogResult == System.Windows.Forms.DialogResult.Abort)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Abort;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Any error drops pending log entries; offices committed before the error keep
                // their changes.
                clsManagement.ClearManagementLog();
                frmError _frmError = new frmError(new DialogInfo()
                {
                    DlgButtons = DialogButtons.OK,
                    DlgTitle = "Error Sending Risk Element(s)",
                    DlgReason = "The Risk Element(s) did not Send.",
                    DlgMessage = "Please check your read/write permissions or your network connection.",
                    DlgType = DialogType.Error
                });
                _frmError.e = ex;
                cls_LoadingImage.CloseWorkingImage();
                _frmError.ShowDialog(this);
            }
        }
    }
}
