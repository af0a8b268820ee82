/*
 * Maintains the office-level lists of risk elements, modifiers, residents and specialties on a
 * management form. Save methods read form controls from the shared ht_Controls table, choose
 * between creating and editing, write through the matching data-access class, and record the
 * change with LogManagement and SaveMangementLog. LoadModifiers and LoadResidents turn store
 * results into DataTables whose "Data" column carries the record object itself, and the delete and
 * edit paths later cast that object back out of the grid row. Edits collect audit IDs with
 * AuditTrail.getAffectedIDs and compare old against new with getChanges before the update call.
 * Deletes collect IDs first, remove the record and log afterwards, and the current office always
 * comes from MibemexVariables under "OfficeID" except where a row's own record supplies it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.Modifiers;
using Mibemex.DataAccess.Office.Residents;
using Mibemex.DataAccess.Office.RiskElements;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using DialogInfo = Mibemex.Dialog.DialogInfo;
using System.Xml.Linq;
using Mibemex.Security;

namespace Mibemex.Business.Management
{
	public partial class clsManagement
	{
		/// <summary>
		/// Validates the three risk element inputs, then either edits the record held by the
		/// selected grid row or, with no row selected, creates a new one. Either way it ends by
		/// refetching the office's risk elements into MibemexVariables under "OfficeRiskElements".
		/// Each failed check shows an information dialog owned by parentForm and returns before
		/// anything is written or refreshed.
		/// </summary>
		public void SaveRiskElement()
		{
			DataGridView dgvRiskElements = (DataGridView)ht_Controls["grdRiskElements"];
			RiskElements ref1 = new RiskElements();
			clsRiskElementsData riskElement = new clsRiskElementsData();

			if (((TextBox)ht_Controls["txtRiskElementContents"]).Text.Trim().Length == 0)
			{
				frmError error1 = new frmError(new DialogInfo.DialogInfo
				{
					DlgTitle = "Risk Element",
					DlgReason =
						"The Risk Element must have a description.",
					DlgMessage = "Enter a description for the Risk Element.",
					DlgButtons = DialogInfo.DialogButtons.OK,
					DlgType = DialogInfo.DialogType.Information
				});
				error1.ShowDialog(parentForm);
				return;
			}
			// Index 0 counts as no choice, so only positions 1 and up pass. The same index is
			// stored below as RiskCategoryID, so the combo's item order defines the ID: picking
			// the third item gives index 2 and ID 2.
			if (((ComboBox)ht_Controls["cboRiskType"]).SelectedIndex < 1)
			{
				frmError error2 = new frmError(new DialogInfo.DialogInfo
				{
					DlgTitle = "Risk Element",
					DlgReason = "The Risk Element must have a type.",
					DlgMessage = "Select a type for the Risk Element.",
					DlgButtons = DialogInfo.DialogButtons.OK,
					DlgType = DialogInfo.DialogType.Information
				});
				error2.ShowDialog(parentForm);
				return;
			}
			// Same rule as the type check: index 0 is rejected and the accepted index becomes
			// RiskLevelID.
			if (((ComboBox)ht_Controls["cboRiskLevel"]).SelectedIndex < 1)
			{
				frmError error3 = new frmError(new DialogInfo.DialogInfo
				{
					DlgTitle = "Risk Element",
					DlgReason = "The Risk Element must have a level.",
					DlgMessage = "Select a level for the Risk Element.",
					DlgButtons = DialogInfo.DialogButtons.OK,
					DlgType = DialogInfo.DialogType.Information
				});
				error3.ShowDialog(parentForm);
				return;
			}

			// Edit
			if (dgvRiskElements.SelectedRows.Count > 0)
			{
				// The object in the row's Data column is modified in place, so the clone on the
				// following line is taken before any field is assigned. It is the before-image
				// handed to getAffectedIDs and getChanges.
				riskElement  =
					(clsRiskElementsData)(dgvRiskElements.SelectedRows[0].Cells["Data"].Value);

                // Clone the old one..
                clsRiskElementsData oldRecord = riskElement.Clone();

                // The key is re-read from the visible RiskElementID cell rather than taken from
                // the record object.
                riskElement.RiskElementID =
					dgvRiskElements.SelectedRows[0].Cells["RiskElementID"].Value
						.ToString();
				riskElement.RiskDescription =
					((TextBox)ht_Controls["txtRiskElementContents"]).Text;
				riskElement.RiskCategoryID =
					((ComboBox)ht_Controls["cboRiskType"]).SelectedIndex;
				riskElement.RiskLevelID =
					((ComboBox)ht_Controls["cboRiskLevel"]).SelectedIndex;

                // Now create the audit trail..
                AuditTrail at = new AuditTrail();
                // Affected IDs come from the pre-edit clone into a fresh <table /> document.
                // LogManagement then receives the edited record with that document, and getChanges
                // compares old against new, all before UpdateRiskElements writes.
                XDocument elements = XDocument.Parse("<table />");
                at.getAffectedIDs(oldRecord, (int)AuditTrail.TableNames.RISKELEMENTS, ref elements);
                LogManagement(riskElement, "Risk Element", elements);
                getChanges(oldRecord, riskElement, (int)AuditTrail.TableNames.RISKELEMENTS, ht_Controls);
                ref1.UpdateRiskElements(riskElement);
				// The management log entry is written only after the update call returns, so a
				// throwing update leaves no "Edited" entry.
				SaveMangementLog(this.SelectedUser, "Edited", "Risk Element", null, false);
			}
			else
			{
				// A new record is keyed by a GUID in "N" format (32 hex digits, no dashes), starts
				// at revision 1 and is stamped with the current audit timestamp. The edit path
				// leaves Revision and RevisionDate as they were.
				riskElement.RiskElementID = Guid.NewGuid().ToString("N");
				riskElement.RiskDescription =
					((TextBox)ht_Controls["txtRiskElementContents"]).Text;
				riskElement.RiskCategoryID =
					((ComboBox)ht_Controls["cboRiskType"]).SelectedIndex;
				riskElement.RiskLevelID =
					((ComboBox)ht_Controls["cboRiskLevel"]).SelectedIndex;
                riskElement.OfficeID = MibemexVariables.GetData<String>("OfficeID");
                riskElement.Revision = 1;
                riskElement.RevisionDate = AuditTrail.GetTimeStamp();
                // Creation logs the record with no affected-ID document, because there is no
                // earlier version to collect IDs from.
                LogManagement(riskElement, "Risk Element", null);
                ref1.AddRiskElements(riskElement);
				SaveMangementLog(this.SelectedUser, "Created", "Risk Element", null, false);
			}

			// The shared list is replaced on both paths, so any other code reading
			// "OfficeRiskElements" sees the save at once.
			MibemexVariables.SetData("OfficeRiskElements",
				ref1.GetRiskElements(
					MibemexVariables.GetData<String>("OfficeID")));
		}

		/// <summary>
		/// Removes the record behind the given row, logs it, clears the editing controls and
		/// refreshes "OfficeRiskElements". The refresh uses the OfficeID on the row's own record,
		/// not the session office. Any exception along the way ends in an error dialog that carries
		/// the exception.
		/// </summary>
		public void DeleteRiskElement(DataGridViewRow RiskElementRow)
		{
			try
			{
				DataGridView dgvRiskElements =
					(DataGridView)ht_Controls["grdRiskElements"];
				RiskElements ref1 = new RiskElements();

                // IDs are collected from the row's record before DeleteRiskElements runs. The
                // object is still in the row afterwards, and LogManagement and the refresh read it
                // from there.
                AuditTrail at = new AuditTrail();
                XDocument elements = XDocument.Parse("<table />");
                Object obj = (clsRiskElementsData)(RiskElementRow.Cells["Data"].Value);
                at.getAffectedIDs(obj, (int)AuditTrail.TableNames.RISKELEMENTS, ref elements);

                // The delete is keyed by the visible RiskElementID cell only, with no office
                // argument.
                ref1.DeleteRiskElements(
					RiskElementRow.Cells["RiskElementID"].Value
						.ToString());
                LogManagement((clsRiskElementsData)(RiskElementRow.Cells["Data"].Value), "Risk Element", elements);
                ClearRiskElementData();

				MibemexVariables.SetData("OfficeRiskElements",
					ref1.GetRiskElements(
						((clsRiskElementsData)(RiskElementRow.Cells["Data"].Value)).OfficeID));
			}
            catch (Exception e)
			{
				frmError error1 = new frmError(new DialogInfo.DialogInfo
				{
					DlgButtons = DialogInfo.DialogButtons.OK,
					DlgType = DialogInfo.DialogType.Error,
					DlgTitle = "Error Deleting Risk Element(s)",
					DlgReason = "The Risk Element was not deleted.",
					DlgMessage =
						"Please check your read/write permissions or your network connection."
				});
				error1.e = e;
				error1.ShowDialog(parentForm);
			}
		}

		/// <summary>
		/// Copies the first selected row's description, level and type text into the editing
		/// controls. The combos are set by item text, so the matching relies on the grid cell text
		/// equalling a combo entry. With nothing selected the controls are left untouched, unlike
		/// LoadModifierData and LoadResidentData, which clear theirs.
		/// </summary>
		public void LoadRiskElement()
		{
			DataGridView dgvRiskElements = (DataGridView)ht_Controls["grdRiskElements"];

			if (dgvRiskElements.SelectedRows.Count > 0)
			{
				((TextBox)ht_Controls["txtRiskElementContents"]).Text =
					dgvRiskElements.SelectedRows[0].Cells["Risk Element"].Value
						.ToString();
				((ComboBox)ht_Controls["cboRiskLevel"]).SelectedItem =
					dgvRiskElements.SelectedRows[0].Cells["Risk Level"].Value
						.ToString();
				((ComboBox)ht_Controls["cboRiskType"]).SelectedItem =
					dgvRiskElements.SelectedRows[0].Cells["Type of Risk"].Value
						.ToString();
			}
		}

		public void ClearModifierData()
		{
			((TextBox)ht_Controls["txtModifierCode"]).Text = "";
			((TextBox)ht_Controls["txtModifierDescription"]).Text = "";
		}

        /// <summary>
        /// The typed code is the lookup key: GetModifier searches the current office by code, a
        /// miss creates a new modifier with a generated GUID ID, and a hit becomes an edit of an
        /// existing one. The empty check trims the code, but the untrimmed text is what gets
        /// stored.
        /// </summary>
        public void SaveModifiers()
        {
            try
            {
                bool blnNew = false;
                DialogInfo.DialogInfo info = new DialogInfo.DialogInfo();
                String strModifierCode = ((TextBox)ht_Controls["txtModifierCode"]).Text;

                if (strModifierCode.Trim().Length <= 0)
                {
                    frmError error1 = new frmError(new DialogInfo.DialogInfo
                    {
                        DlgButtons = DialogInfo.DialogButtons.OK,
                        DlgType = DialogInfo.DialogType.Information,
                        DlgTitle = "Error Saving Modifier",
                        DlgReason = "The Modifier must have a Code.",
                        DlgMessage = "Please enter a Code for the Modifier."
                    });


                    error1.ShowDialog(parentForm);
                    return;
                }
                Modifiers ref1 = new Modifiers();
                clsModifiersData data = ref1.GetModifier(
                    MibemexVariables.GetData<String>("OfficeID"),
                    strModifierCode);

                if (data == null)
                {
                    blnNew = true;
                    data = new clsModifiersData();
                    // We don't type the unique guid ID - we auto generate it..
                    data.ModifierID = Guid.NewGuid().ToString("N");
                }
                else
                {
                    // When the store returns a record, the selected grid rows are checked. A row
                    // with the same ModifierID ends the search and the stored record is kept;
                    // otherwise the last selected row whose code matches supplies its own object
                    // instead. Example: the store returns ID A for code 25 and the selection holds
                    // one row with ID B and code 25, so B's object is the one updated.
                    DataGridView dgv = (DataGridView)ht_Controls["grdModifiers"];
                    clsModifiersData selected = null;
                    bool found = false;
                    foreach (DataGridViewRow row in dgv.SelectedRows)
                    {
                        clsModifiersData current = (clsModifiersData)(row.Cells["Data"].Value);
                        if (data.ModifierID == current.ModifierID)
                        {
                            found = true;
                            break;
                        }
                        else if (data.Modifier == current.Modifier)
                        {
                            selected = current;
                        }
                    }
                    if (!found && selected != null)
                    {
                        data = selected;
                    }
                }
                // Taken before the form values are copied in, so getChanges receives the earlier
                // code and description.
                clsModifiersData oldRecord = data != null ? data.Clone() : null;

                data.Modifier = strModifierCode;
                data.Description =
                    ((TextBox)ht_Controls["txtModifierDescription"]).Text;
                data.OfficeID = MibemexVariables.GetData<String>("OfficeID");

                // An edit needs both a found record and its before-image; every other case goes
                // down the create path.
                if (!blnNew && oldRecord != null)
                {
                    // Record the Audit Trail..
                    AuditTrail at = new AuditTrail();
                    XDocument modifiers = XDocument.Parse("<table />");
                    at.getAffectedIDs(data, (int)AuditTrail.TableNames.MODIFIER, ref modifiers);
                    LogManagement(data, "Modifier", modifiers);
                    // Passing null instead of ht_Controls is the only difference from the risk
                    // element call to getChanges.
                    getChanges(oldRecord, data, (int)AuditTrail.TableNames.MODIFIER, null);
                    // We have an edit..
                    ref1.UpdateModifier(data);
                    SaveMangementLog(SelectedUser, "Edited", "Modifier", null, false);
                }
                else
                {
                    LogManagement(data, "Modifier", null);
                    ref1.AddModifier(data);
                    SaveMangementLog(SelectedUser, "Created", "Modifier", null, false);
                }

            }
            catch (Exception e)
            {
                frmError error1 = new frmError(new DialogInfo.DialogInfo
                {
                    DlgButtons = DialogInfo.DialogButtons.OK,
                    DlgType = DialogInfo.DialogType.Error,
                    DlgTitle = "Error Saving Modifier",
                    DlgReason =
                        "The Modifier did not save or update.",
                    DlgMessage =
                        "Please check your read/write permissions or your network connection."
                });
                error1.e = e;

                error1.ShowDialog(parentForm);
            }
        }

        /// <summary>
        /// Rebuilds the modifier grid from the current office's records. Each row keeps the record
        /// object in its Data column, which LoadModifierData, SaveModifiers and DeleteModifier rely
        /// on. After loading, the copy and send buttons may be disabled depending on ProductID.
        /// </summary>
        public void LoadModifiers()
        {
            try
            {
                Modifiers ref1 = new Modifiers();
                IEnumerable<clsModifiersData> dat =
                    ref1.GetModifiers(MibemexVariables.GetData<String>("OfficeID"));
                // A null result is swapped for an empty list, so the grid still receives a table
                // with its three columns but no rows.
                if (dat == null)
                {
                    dat = new System.Collections.Generic.List<clsModifiersData>();
                }
                if (dat != null)
                {
                    DataTable dataTable = new DataTable();

                    dataTable.Columns.Add(
                        new DataColumn("Modifier", typeof(string)));
                    dataTable.Columns.Add(
                        new DataColumn("Description", typeof(string)));
                    dataTable.Columns.Add(
                        new DataColumn("Data", typeof(clsModifiersData)));

                    // BeginLoadData suspends notifications, index upkeep and constraint checks
                    // while rows are added; EndLoadData turns them back on.
                    dataTable.BeginLoadData();
                    foreach (clsModifiersData item in dat)
                    {
                        DataRow newRow = dataTable.NewRow();

                        newRow["Modifier"] = item.Modifier;
                        newRow["Description"] = item.Description;
                        newRow["Data"] = item;
                        dataTable.Rows.Add(newRow);
                    }
                    dataTable.EndLoadData();
                    DataGridView dgvModifiers =
                        (DataGridView)ht_Controls["grdModifiers"];

                    SetGridSource(dgvModifiers, dataTable);
                }
                else
                {
                    ((DataGridView)ht_Controls["grdModifiers"]).DataSource =
                        null;
                }

                // The buttons are disabled only when the "ProductID" key exists and equals "1".
                // Otherwise their enabled state is left as it was, not re-enabled.
                if ((MibemexVariables.DataExists("ProductID")) &&
                    (MibemexVariables.GetData<String>("ProductID") == "1"))
                {
                    ((Button)ht_Controls["bttnCopyModifiers"]).Enabled = false;
                    ((Button)ht_Controls["bttnSendModifiers"]).Enabled = false;
                }
            }
            catch (Exception e)
            {
                // Exception details go to the console as well as to the dialog through error1.e.
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
                Console.WriteLine(e.InnerException);

                frmError error1 = new frmError(new DialogInfo.DialogInfo
                {
                    DlgButtons = DialogInfo.DialogButtons.OK,
                    DlgType = DialogInfo.DialogType.Error,
                    DlgTitle = "Error Loading Modifiers",
                    DlgReason =
                        "Unable to display Modifiers.",
                    DlgMessage =
                        "Please check your read/write permissions or your network connection."
                });
                error1.e = e;

                error1.ShowDialog(parentForm);
            }
        }

		/// <summary>
		/// Fills the code and description boxes from the first selected modifier row, or clears
		/// both when no row is selected.
		/// </summary>
		public void LoadModifierData()
		{
			DataGridView dgvModifiers = (DataGridView)ht_Controls["grdModifiers"];

			if (dgvModifiers.SelectedRows.Count > 0)
			{
				DataGridViewRow dgvrow = dgvModifiers.SelectedRows[0];
				((TextBox)ht_Controls["txtModifierCode"]).Text =
					dgvrow.Cells["Modifier"].Value.ToString();
				((TextBox)ht_Controls["txtModifierDescription"]).Text =
					dgvrow.Cells["Description"].Value.ToString();
			}
			else
			{
				ClearModifierData();
			}
		}

		/// <summary>
		/// Deletes the modifier behind the given row, keyed by the session office plus the
		/// ModifierID on the row's record. Unlike the risk element delete, no shared list is
		/// refreshed afterwards; the grid keeps its rows until the caller reloads.
		/// </summary>
		public void DeleteModifier(DataGridViewRow ModifierRow)
		{
			try
			{
				DataGridView dgvModifiers =
					(DataGridView)ht_Controls["grdModifiers"];

				Modifiers ref1 = new Modifiers();

                // Audit IDs are gathered from the row's record before DeleteModifier runs, and
                // LogManagement is called only once the delete has returned.
                AuditTrail at = new AuditTrail();
                XDocument modifiers = XDocument.Parse("<table />");
                Object obj = (clsModifiersData)(ModifierRow.Cells["Data"].Value);
                at.getAffectedIDs(obj, (int)AuditTrail.TableNames.MODIFIER, ref modifiers);

                ref1.DeleteModifier(
					MibemexVariables.GetData<String>("OfficeID"),
					((clsModifiersData)(ModifierRow.Cells["Data"].Value))
						.ModifierID);
                LogManagement((clsModifiersData)(ModifierRow.Cells["Data"].Value), "Modifier", modifiers);
                ClearModifierData();
			}
			catch (Exception e)
			{
				frmError error1 = new frmError(new DialogInfo.DialogInfo
				{
					DlgButtons = DialogInfo.DialogButtons.OK,
					DlgType = DialogInfo.DialogType.Error,
					DlgTitle = "Error Deleting Modifier",
					DlgReason = "The Modifier was not deleted.",
					DlgMessage =
						"Please check your read/write permissions or your network connection."
				});
				error1.e = e;
				error1.ShowDialog(parentForm);
			}
		}

		/// <summary>
		/// Resets the resident entry controls, including the physician assistant box.
		/// </summary>
		public void ClearResidentData()
		{
			((TextBox)ht_Controls["txtResidentID"]).Text = "";
			((TextBox)ht_Controls["txtResidentFirstName"]).Text = "";
			((TextBox)ht_Controls["txtResidentLastName"]).Text = "";
			((CheckBox)ht_Controls["cbxPhysicianAssistant"]).Checked = false;
			((CheckBox)ht_Controls["cbxArchiveResident"]).Checked = false;
		}

		/// <summary>
		/// Saves the resident whose ID is typed in txtResidentID and returns the saved record, or
		/// null when nothing was saved or an error was caught. A store hit becomes an edit only
		/// when the caller also passes oldResident, which is the before-image given to getChanges.
		/// With a hit and no oldResident the method returns null without writing anything. A miss
		/// creates a record keyed by the typed ID itself, so unlike modifiers and specialties no
		/// GUID is generated.
		/// </summary>
		public clsResidentsData SaveResident(clsResidentsData oldResident)
		{
			try
			{
				bool blnNew = false;
				String strResidentID = ((TextBox)ht_Controls["txtResidentID"]).Text;
				Residents ref1 = new Residents();
				clsResidentsData data = ref1.GetResident(
                    MibemexVariables.GetData<String>("OfficeID"),
					strResidentID);

				if (data == null)
				{
					blnNew = true;
					data = new clsResidentsData();
                    data.ResidentID = strResidentID;
					data.OfficeID =
						MibemexVariables.GetData<String>("OfficeID");
				}
			
				// Only names and the archive flag come from the form; the ID and OfficeID of an
				// existing record keep their stored values.
				data.FirstName = ((TextBox)ht_Controls["txtResidentFirstName"]).Text;
				data.LastName = ((TextBox)ht_Controls["txtResidentLastName"]).Text;
				data.Archive = ((CheckBox)ht_Controls["cbxArchiveResident"]).Checked;

				if (!blnNew && oldResident != null)
				{
                    // Record the Audit Trail..
                    AuditTrail at = new AuditTrail();
                    XDocument residents = XDocument.Parse("<table />");
                    at.getAffectedIDs(data, (int)AuditTrail.TableNames.RESIDENTS, ref residents);
                    LogManagement(data, "Resident", residents);
                    getChanges(oldResident, data, (int)AuditTrail.TableNames.RESIDENTS, null);
					// We have an edit..
					ref1.UpdateResidents(data);
					SaveMangementLog(SelectedUser, "Edited", "Resident", null, false);
				}
				else
				{
					// Reached with blnNew false only when oldResident is null, and that case
					// returns null with no write and no log entry.
					if (blnNew)
					{
                        LogManagement(data, "Resident", null);
                        ref1.AddResidents(data);
						SaveMangementLog(SelectedUser, "Created", "Resident", null, false);
					}
					else
					{
						return (null);
					}
				}
				return (data);
			}
			catch (Exception e)
			{
                // The shared primaryIDs and affectedIDs fields are reset to null before the error
                // is reported.
                primaryIDs = null;
                affectedIDs = null;
				frmError error1 = new frmError(new DialogInfo.DialogInfo
				{
					DlgButtons = DialogInfo.DialogButtons.OK,
					DlgType = DialogInfo.DialogType.Error,
					DlgTitle = "Error Saving Resident",
					DlgReason =
						"The Resident did not save or update.",
					DlgMessage =
						"Please check your read/write permissions or your network connection."
				});
				error1.e = e;
				error1.ShowDialog(parentForm);
				return (null);
			}
		}

		/// <summary>
		/// Fills the resident grid and hands the store result back through resList. resList is the
		/// store result on success and null when the store returns null or an exception is caught,
		/// since C# requires every path to assign an out parameter.
		/// </summary>
		public void LoadResidents(out IEnumerable<clsResidentsData> resList)
		{
			try
			{

				Residents ref1 = new Residents();

                IEnumerable<clsResidentsData> dat = ref1.GetResidents(
					MibemexVariables.GetData<String>("OfficeID"));
				if (dat != null)
				{
					resList = dat;

					// Columns are added as Resident ID, Last Name, First Name, Archived, Data;
					// rows are filled by column name, so the order of the assignments below does
					// not matter.
					DataTable dataTable = new DataTable();

					dataTable.Columns.Add(
						new DataColumn("Resident ID", typeof(string)));
					dataTable.Columns.Add(
						new DataColumn("Last Name", typeof(string)));
					dataTable.Columns.Add(
						new DataColumn("First Name", typeof(string)));
					dataTable.Columns.Add(
						new DataColumn("Archived", typeof(Boolean)));
					dataTable.Columns.Add(
						new DataColumn("Data", typeof(clsResidentsData)));

					dataTable.BeginLoadData();
					foreach (clsResidentsData item in dat)
					{
						DataRow newRow = dataTable.NewRow();

						newRow["Resident ID"] = item.ResidentID;
						newRow["First Name"] = item.FirstName;
						newRow["Last Name"] = item.LastName;
						newRow["Archived"] = item.Archive;
						newRow["Data"] = item;
						dataTable.Rows.Add(newRow);
					}
					dataTable.EndLoadData();
					DataGridView dgvResident =
						(DataGridView)ht_Controls["grdResident"];

					SetGridSource(dgvResident, dataTable);
				}
				else
				{
					// A null store result leaves the grid with no data source at all, unlike
					// LoadModifiers, which shows an empty table.
					resList = null;
					((DataGridView)ht_Controls["grdResident"]).DataSource = null;
				}

				// Same ProductID rule as for modifiers, applied to the resident copy and send
				// buttons.
				if ((MibemexVariables.DataExists("ProductID")) &&
					(MibemexVariables.GetData<String>("ProductID") == "1"))
				{
					((Button)ht_Controls["bttnCopyResident"]).Enabled = false;
					((Button)ht_Controls["bttnSendResident"]).Enabled = false;
				}
			}
			catch (Exception e)
			{
				resList = null;
				Console.WriteLine(e.Message);
				Console.WriteLine(e.StackTrace);
				Console.WriteLine(e.InnerException);

				frmError error1 = new frmError(new DialogInfo.DialogInfo
				{
					DlgButtons = DialogInfo.DialogButtons.OK,
					DlgType = DialogInfo.DialogType.Error,
					DlgTitle = "Error Loading Residents",
					DlgReason =
						"Unable to display Residents.",
					DlgMessage =
						"Please check your read/write permissions or your network connection."
				});
				error1.e = e;

				error1.ShowDialog(parentForm);
			}
		}

		/// <summary>
		/// Copies the first selected resident row into the entry controls, passing the Archived
		/// cell through DataConversion.ToBoolean; the physician assistant box is not touched. With
		/// no selection all resident controls are cleared.
		/// </summary>
		public void LoadResidentData()
		{
			DataGridView dgvResidents = (DataGridView)ht_Controls["grdResident"];

			if (dgvResidents.SelectedRows.Count > 0)
			{
				DataGridViewRow dgvrow = dgvResidents.SelectedRows[0];

				((TextBox)ht_Controls["txtResidentID"]).Text =
					dgvrow.Cells["Resident ID"].Value.ToString();
				((TextBox)ht_Controls["txtResidentFirstName"]).Text =
					dgvrow.Cells["First Name"].Value.ToString();
				((TextBox)ht_Controls["txtResidentLastName"]).Text =
					dgvrow.Cells["Last Name"].Value.ToString();
				((CheckBox)ht_Controls["cbxArchiveResident"]).Checked =
					DataConversion.ToBoolean(dgvrow.Cells["Archived"].Value);
			}
			else
			{
				ClearResidentData();
			}
		}

		/// <summary>
		/// Deletes the resident behind the given row, keyed by the session office plus the visible
		/// Resident ID cell. The row's Data value goes to getAffectedIDs and LogManagement as a
		/// plain object, without a cast.
		/// </summary>
		public void DeleteResidents(DataGridViewRow ResidentRow)
		{
			try
			{
				DataGridView dgvResident =
					(DataGridView)ht_Controls["grdResident"];
				Residents ref1 = new Residents();

                // Audit IDs are gathered before the delete, and the record is logged only after
                // DeleteResidents returns.
                AuditTrail at = new AuditTrail();
                XDocument residents = XDocument.Parse("<table />");
                at.getAffectedIDs(ResidentRow.Cells["Data"].Value, (int)AuditTrail.TableNames.RESIDENTS, ref residents);

                ref1.DeleteResidents(
					MibemexVariables.GetData<String>("OfficeID"),
					ResidentRow.Cells["Resident ID"].Value.ToString());
                LogManagement(ResidentRow.Cells["Data"].Value, "Resident", residents);
                ClearResidentData();
			}
			catch (Exception e)
			{
				frmError error1 = new frmError(new DialogInfo.DialogInfo
				{
					DlgButtons = DialogInfo.DialogButtons.OK,
					DlgType = DialogInfo.DialogType.Error,
					DlgTitle = "Error Deleting Resident",
					DlgReason = "The Resident was not deleted.",
					DlgMessage =
						"Please check your read/write permissions or your network connection."
				});
				error1.e = e;
				error1.ShowDialog(parentForm);
			}
		}

		public void ClearSpecialtiesData()
		{
			((TextBox)ht_Controls["txtSpecialtyCode"]).Text = "";
			((TextBox)ht_Controls["txtSpecialtyName"]).Text = "";
		}

		/// <summary>
		/// Creates or edits a specialty from the trimmed code and name, both of which are required.
		/// The caller's oldSpecialty decides the mode: a null oldSpecialty, or one whose clone has
		/// a null SpecialtyID, means a new record with a generated GUID, revision 1 and the current
		/// timestamp.
		/// </summary>
		public void SaveSpecialties(clsSpecialtiesData oldSpecialty)
		{
			try
			{
				bool blnNew = false;
				DialogInfo.DialogInfo info = new DialogInfo.DialogInfo();
				String strSpecialtyCode = ((TextBox)ht_Controls["txtSpecialtyCode"]).Text.Trim();
				String strSpecialtyName = ((TextBox)ht_Controls["txtSpecialtyName"]).Text.Trim();

				if (strSpecialtyCode.Length <= 0 || strSpecialtyName.Length <= 0)
				{
					frmError error1 = new frmError(new DialogInfo.DialogInfo
					{
						DlgButtons = DialogInfo.DialogButtons.OK,
						DlgType = DialogInfo.DialogType.Information,
						DlgTitle = "Error Saving Specialty",
						DlgReason = "The Specialty must have an Code and Name.",
						DlgMessage = "Please enter a Code and Name for the Specialty."
					});
					error1.ShowDialog(parentForm);
					return;
				}

				Specialties ref1 = new Specialties();
				// Fields are written to this clone rather than to oldSpecialty, so getChanges
				// compares the caller's before-image with the edited copy.
				clsSpecialtiesData data = oldSpecialty != null ? oldSpecialty.Clone() : null;
				if (data != null)
				{
					if (data.SpecialtyID == null)
					{
						data = null;
					}
				}
				if (data == null)
				{
					blnNew = true;
					data = new clsSpecialtiesData();
					// We don't type the unique guid ID - we auto generate it..
					data.SpecialtyID = Guid.NewGuid().ToString("N");
                    data.Revision = 1;
                    data.RevisionDate = AuditTrail.GetTimeStamp();
                }
		
				// The trimmed values are stored, unlike SaveModifiers, which stores the code as
				// typed.
				data.SpecialtyNumber = strSpecialtyCode;
				data.Specialty = strSpecialtyName;
                data.OfficeID = MibemexVariables.GetData<String>("OfficeID");

                if (!blnNew && oldSpecialty != null)
				{
                    // Record the Audit Trail..
                    AuditTrail at = new AuditTrail();
                    XDocument specialty = XDocument.Parse("<table />");
                    at.getAffectedIDs(data, (int)AuditTrail.TableNames.SPECIALTY, ref specialty);
                    LogManagement(data, "Specialty", specialty);
                    getChanges(oldSpecialty, data, (int)AuditTrail.TableNames.SPECIALTY, null);
					// We have an edit..
					ref1.UpdateSpecialties(data);
					SaveMangementLog(SelectedUser, "Edited", "Specialty", null, false);
				}
				else
				{
                    LogManagement(data, "Specialty", null);
					ref1.AddSpecialties(data);
					SaveMangementLog(SelectedUser, "Created", "Specialty", null, false);
				}
			}
			catch (ArgumentException ae)
			{
				frmError error1 = new frmError(new DialogInfo.DialogInfo
				{
					DlgButtons = DialogInfo.DialogButtons.OK,
					DlgType = DialogInfo.DialogType.Error,
					DlgTitle = "Error Saving Specialty",
					DlgReason =	"The Specialty did not save or update.",
					DlgMessage = ae.Message
				});
				error1.e = ae;

				error1.ShowDialog(parentForm);
			}
			catch (Exception e)
			{
				frmError error1 = new frmError(new DialogInfo.DialogInfo
				{
					DlgButtons = DialogInfo.DialogButtons.OK,
					DlgType = DialogInfo.DialogType.Error,
					DlgTitle = "Error Saving Specialty",
					DlgReason =	"The Specialty did not save or update.",
					DlgMessage =
						"Please check your read/write permissions or your network connection."
				});
				error1.e = e;

				error1.ShowDialog(parentForm);
			}
		}
	}
}
