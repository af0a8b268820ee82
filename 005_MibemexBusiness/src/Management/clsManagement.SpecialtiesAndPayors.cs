/*
 * Manages specialties and payors on a management screen whose controls are looked up by name in
 * ht_Controls. Loaders read records for an office into DataTables that keep each source object in
 * a hidden "Data" column. Row-selection handlers then copy the selected values into the edit
 * boxes, and save and delete methods read those rows and boxes back. Each write also passes the
 * affected object to the audit helpers. LoadPayors must bind the fee-schedule combo first, because
 * the payor editors read its list and its selected item.
 */
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.FeeSchedules;
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.Payors;
using Mibemex.DataAccess.Office.SQLTypes;
using Mibemex.DataAccess.Office.Specialties;
using Mibemex.DataAccess.Office.User;
using Mibemex.Dialog;
using Mibemex.Dialog.DialogInfo;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Xml.Linq;

namespace Mibemex.Business.Management
{
	public partial class clsManagement
	{
		/// <summary>
		/// Builds the specialties grid for the current OfficeID; a null result from the data layer
		/// unbinds the grid instead of showing an empty table.
		/// </summary>
		public void LoadSpecialties()
		{
			try
			{
				IEnumerable<Mibemex.DataAccess.Office.Specialties.clsSpecialtiesData> specialtiesData = new Mibemex.DataAccess.Office.Specialties.Specialties().GetSpecialties(MibemexVariables.GetData<string>("OfficeID"));
				if (specialtiesData != null)
				{
					DataTable dataTable = new DataTable();
					dataTable.Columns.Add(new DataColumn("Specialty Code", typeof(string)));
					dataTable.Columns.Add(new DataColumn("Specialty", typeof(string)));
					// Keeps the whole record in the row so DeleteSpecialties can hand it to the
					// audit trail without reloading it.
					dataTable.Columns.Add(new DataColumn("Data", typeof(Mibemex.DataAccess.Office.Specialties.clsSpecialtiesData)));
					// Suspends notifications and index upkeep while the rows are added;
					// EndLoadData below turns them back on.
					dataTable.BeginLoadData();
					foreach (Mibemex.DataAccess.Office.Specialties.clsSpecialtiesData item in specialtiesData)
					{
						DataRow dataRow = dataTable.NewRow();
						dataRow["Specialty Code"] = item.SpecialtyNumber;
						dataRow["Specialty"] = item.Specialty;
						dataRow["Data"] = item;
						dataTable.Rows.Add(dataRow);
					}

					dataTable.EndLoadData();
					DataGridView gridView = (DataGridView)ht_Controls["grdSpecialties"];

					SetGridSource(gridView, dataTable);
				}
				else
				{
					((DataGridView)ht_Controls["grdSpecialties"]).DataSource = null;
				}

				// When ProductID is present and equals "1", the copy and send buttons are
				// disabled; nothing in this method enables them again.
				if (MibemexVariables.DataExists("ProductID") && MibemexVariables.GetData<string>("ProductID") == 1.ToString())
				{
					((Button)ht_Controls["bttnSpecialtyCopyFromOffice"]).Enabled = false;
					((Button)ht_Controls["bttnSpecialtySendToOffice"]).Enabled = false;
				}
			}
			catch (Exception ex)
			{
				// The error is written to the console and also shown in the dialog, so the failure
				// is not hidden when the dialog is dismissed.
				Console.WriteLine(ex.Message);
				Console.WriteLine(ex.StackTrace);
				Console.WriteLine(ex.InnerException);
				frmError obj = new frmError(new DialogInfo
				{
					DlgButtons = DialogButtons.OK,
					DlgType = DialogType.Error,
					DlgTitle = "Error Loading Specialties",
					DlgReason = "Unable to display Specialties.",
					DlgMessage = "Please check your read/write permissions or your network connection."
				});
				obj.e = ex;
				obj.ShowDialog(parentForm);
			}
		}

		/// <summary>
		/// Only the first selected row fills the edit boxes; with no selection the boxes are
		/// cleared.
		/// </summary>
		public void LoadSpecialtiesData()
		{
			DataGridView dataGridView = (DataGridView)ht_Controls["grdSpecialties"];
			if (dataGridView.SelectedRows.Count > 0)
			{
				DataGridViewRow dataGridViewRow = dataGridView.SelectedRows[0];
				((TextBox)ht_Controls["txtSpecialtyName"]).Text = dataGridViewRow.Cells["Specialty"].Value.ToString();
				((TextBox)ht_Controls["txtSpecialtyCode"]).Text = dataGridViewRow.Cells["Specialty Code"].Value.ToString();
			}
			else
			{
				ClearSpecialtiesData();
			}
		}

		/// <summary>
		/// Removes one specialty, identified by its "Specialty Code" cell, from the current office
		/// and records the deletion in the audit log.
		/// </summary>
		public void DeleteSpecialties(DataGridViewRow SpecialtyRow)
		{
			try
			{
				_ = (DataGridView)ht_Controls["grdSpecialties"];
				Mibemex.DataAccess.Office.Specialties.Specialties specialties = new Mibemex.DataAccess.Office.Specialties.Specialties();
				AuditTrail auditTrail = new AuditTrail();
				XDocument affectedIDs = XDocument.Parse("<table />");
				// The affected IDs are gathered from the row's record before the delete runs,
				// while that record still exists.
				auditTrail.getAffectedIDs(SpecialtyRow.Cells["Data"].Value, 10, ref affectedIDs);
				specialties.DeleteSpecialties(MibemexVariables.GetData<string>("OfficeID"), SpecialtyRow.Cells["Specialty Code"].Value.ToString());
				LogManagement(SpecialtyRow.Cells["Data"].Value, "Specialty", affectedIDs);
				// The boxes are cleared after logging because they may still show the deleted
				// specialty.
				ClearSpecialtiesData();
			}
			catch (Exception ex)
			{
				frmError obj = new frmError(new DialogInfo
				{
					DlgButtons = DialogButtons.OK,
					DlgType = DialogType.Error,
					DlgTitle = "Error Deleting Specialty",
					DlgReason = "The Specialty was not deleted.",
					DlgMessage = "Please check your read/write permissions or your network connection."
				});
				obj.e = ex;
				obj.ShowDialog(parentForm);
			}
		}

		public void ClearPayorData()
		{
			((TextBox)ht_Controls["txtPayorID"]).Text = "";
			((TextBox)ht_Controls["txtPayor"]).Text = "";
			((ComboBox)ht_Controls["cboDefaultFeeSchedulePayor"]).SelectedItem = null;
		}

		/// <summary>
		/// Saves the payor typed in the edit boxes and returns the saved record, or null when
		/// nothing was saved or an error occurred.
		/// </summary>
		public clsPayorsData SavePayor(clsPayorsData oldPayor)
		{
			try
			{
				bool flag = false;
				string pPayorID = ((TextBox)ht_Controls["txtPayorID"]).Text;
				Payors payors = new Payors();
				// The payor is looked up by the typed ID. If no payor has that ID, the method
				// builds a new record and sets flag to mark it as an insert.
				clsPayorsData payor = payors.GetPayor(MibemexVariables.GetData<string>("OfficeID"), pPayorID);
				if (payor == null)
				{
					flag = true;
					payor = new clsPayorsData();
					payor.PayorID = pPayorID;
					payor.OfficeID = MibemexVariables.GetData<string>("OfficeID");
				}
				ComboBox defaultFeeSchedulePayor = (ComboBox)ht_Controls["cboDefaultFeeSchedulePayor"];
				clsFeeScheduleWithoutXMLData clsFeeScheduleWithoutXMLData = null;
				// Any selected item with a null OfficeID leaves DefaultFeeScheduleID null. The
				// blank placeholder that LoadPayors inserts never has its OfficeID set.
				if (defaultFeeSchedulePayor.SelectedItem != null && ((clsFeeScheduleWithoutXMLData)defaultFeeSchedulePayor.SelectedItem).OfficeID != null)
				{
					clsFeeScheduleWithoutXMLData = (clsFeeScheduleWithoutXMLData)defaultFeeSchedulePayor.SelectedItem;
				}
				payor.DefaultFeeScheduleID = clsFeeScheduleWithoutXMLData == null ? null : clsFeeScheduleWithoutXMLData.FeeScheduleID;
				payor.PayorName = ((TextBox)ht_Controls["txtPayor"]).Text;
				// The update path needs both an existing record and oldPayor. getChanges receives
				// the old and new objects after the new values are applied and before UpdatePayors
				// writes them.
				if (!flag && oldPayor != null)
				{
					AuditTrail auditTrail = new AuditTrail();
					XDocument affectedIDs = XDocument.Parse("<table />");
					auditTrail.getAffectedIDs(payor, 11, ref affectedIDs);
					LogManagement(payor, "Payor", affectedIDs);
					getChanges(oldPayor, payor, 11, ht_Controls);
					payors.UpdatePayors(payor);
					SaveMangementLog(SelectedUser, "Edited", "Payor", null, false);
				}
				else
				{
					// When the typed ID already exists but oldPayor is null, the method returns
					// null and writes nothing, so an add cannot overwrite another payor with the
					// same ID.
					if (!flag)
					{
						return null;
					}
					LogManagement(payor, "Payor", null);
					payors.AddPayors(payor);
					SaveMangementLog(SelectedUser, "Created", "Payor", null, false);
				}
				return payor;
			}
			catch (Exception ex)
			{
				// These are the shared class fields; the local affectedIDs declared above is out
				// of scope here.
				primaryIDs = null;
				affectedIDs = null;
				frmError obj = new frmError(new DialogInfo
				{
					DlgButtons = DialogButtons.OK,
					DlgType = DialogType.Error,
					DlgTitle = "Error Saving Payor",
					DlgReason = "The Payor did not save or update.",
					DlgMessage = "Please check your read/write permissions or your network connection."
				});
				obj.e = ex;
				obj.ShowDialog(parentForm);

				return null;
			}
		}

		/// <summary>
		/// Updates the default fee schedule of every selected payor in one SQL statement and
		/// returns their row records; an empty list means nothing was written.
		/// </summary>
		public List<clsPayorsData> SavePayors(string officeID)
		{
			try
			{
				DataGridView dataGridView = (DataGridView)ht_Controls["grdPayors"];
				// Reading row 0 throws when nothing is selected, which sends control to the error
				// dialog.
				_ = dataGridView.SelectedRows[0];
				ComboBox comboBox = (ComboBox)ht_Controls["cboDefaultFeeSchedulePayor"];
				List<string> lstPayors = (from o in dataGridView.SelectedRows.Cast<DataGridViewRow>()
										  select o.Cells["Payor ID"].Value.ToString()).ToList();
				// flag means: true sets a chosen schedule, false clears it, null leaves it alone.
				bool? flag = null;
				string text = "";

				// Index 0 is the placeholder row, so only a later, non-blank entry counts as a
				// real schedule. Any other text except doNotUpdateText clears the schedule.
				// Example: the combo shows doNotUpdateText → no clause is built and nothing is
				// updated.
				if (comboBox.SelectedIndex > 0 && comboBox.Text.Trim() != "")
				{
					text += "DefaultFeeScheduleID = @FeeScheduleID";
					flag = true;
				}
				else if (comboBox.Text != doNotUpdateText)
				{
					text += "DefaultFeeScheduleID = null";
					flag = false;
				}

				if (text == "")
				{
					return new List<clsPayorsData>();
				}

				// Whenever an update runs, each matched row also gets its Revision raised by one
				// and RevisionDate set to the current timestamp.
				text += ", Revision = Revision + 1";
				text = text + ", RevisionDate = @RevisionDate";

				// The selected IDs are passed as a list parameter and joined with a case-sensitive
				// collation, so IDs that differ only in letter case match different payors.
				string pSQL = "UPDATE p SET " + text + "\r\n                                FROM Payors p\r\n                                join @PayorList l on l.Item = p.PayorID COLLATE SQL_Latin1_General_CP1_CS_AS\r\n                                WHERE OfficeID = @OfficeID";

				List<SqlParameter> pParams = new List<SqlParameter>
		{
			new SqlParameter("@OfficeID", officeID),
			clsSQLTypes.StringListParameter("@PayorList", lstPayors),
			new SqlParameter("@RevisionDate", AuditTrail.GetTimeStampString(false))
		};

				if (flag == true)
				{
					// @FeeScheduleID is added only when the SET clause uses it; a null ID is sent
					// as "".
					pParams.Add(new SqlParameter("@FeeScheduleID", ((clsFeeScheduleWithoutXMLData)comboBox.SelectedItem).FeeScheduleID ?? ""));
				}

				(new DataAccess.Office.clsOffice()).RunSQLCommand(pSQL, pParams);

				// These are the objects stored in the rows when the grid was loaded. This method
				// does not change them, so their DefaultFeeScheduleID still holds the value from
				// before the update.
				List<clsPayorsData> payors = (from o in dataGridView.SelectedRows.Cast<DataGridViewRow>()
											  select (clsPayorsData)o.Cells["Data"].Value).ToList();

				AuditTrail auditTrail = new AuditTrail();
				foreach (clsPayorsData payor in payors)
				{
					// lstChanges is a shared field and is reset for each payor so one payor's
					// entries do not carry over to the next.
					lstChanges = new List<string>();

					if (flag.HasValue)
					{
						// Only payors whose earlier schedule differs from the chosen one get a log
						// entry. Example: a payor already on "FS1" with "FS1" selected is still
						// updated in SQL but is not logged.
						if ((payor.DefaultFeeScheduleID ?? "") != ((comboBox.SelectedItem as clsFeeScheduleWithoutXMLData)?.FeeScheduleID ?? ""))
						{
							if (flag == true)
							{
								string item = comboBox.Text.Trim();
								lstChanges.Add("Fee Schedule - " + item);
							}
							else
							{
								lstChanges.Add("Fee Schedule - None");
							}
						}
					}

					// Payors with no recorded change are skipped, so no management log entry is
					// saved for them.
					if (lstChanges.Any())
					{
						XDocument affectedIDs = XDocument.Parse("<table />");
						auditTrail.getAffectedIDs(payor, 11, ref affectedIDs);
						LogManagement(payor, "Payor", affectedIDs);
                        SaveMangementLog(SelectedUser, "Edited", "Payor", null, false);
					}
				}

				return payors;
			}
			catch (Exception ex)
			{
				primaryIDs = null;
				affectedIDs = null;
				frmError errorForm = new frmError(new DialogInfo
				{
					DlgButtons = DialogButtons.OK,
					DlgType = DialogType.Error,
					DlgTitle = "Error Saving Payors",
					DlgReason = "The Payors did not update.",
					DlgMessage = "Please check your read/write permissions or your network connection."
				});
				errorForm.e = ex;
				errorForm.ShowDialog(parentForm);

				return new List<clsPayorsData>();
			}
		}

		/// <summary>
		/// Loads fee schedules and payors for the given office. It binds the combo and the payor
		/// grid and returns the raw sequences through the out parameters.
		/// </summary>
		public void LoadPayors(DataAccess.Office.Office.clsOfficesData Office, out IEnumerable<Mibemex.DataAccess.Office.Payors.clsPayorsData> payorList, out IEnumerable<Mibemex.DataAccess.Office.FeeSchedules.clsFeeScheduleWithoutXMLData> fsList)
		{
			try
			{
				IEnumerable<clsPayorsData> payors = new Payors().GetPayors(Office.OfficeID);
				IEnumerable<clsFeeScheduleWithoutXMLData> feeSchedules = new FeeSchedules().GetFeeSchedulesWithoutXML(Office.OfficeID);
				Dictionary<string, clsFeeScheduleWithoutXMLData> dictionary;
				if (feeSchedules != null)
				{
					// ToDictionary throws on a duplicate FeeScheduleID; the catch then nulls both
					// outputs and shows the error.
					dictionary = feeSchedules.ToDictionary(o => o.FeeScheduleID);
				}
				else
				{
					dictionary = new Dictionary<string, clsFeeScheduleWithoutXMLData>();
				}

				ComboBox obj = (ComboBox)ht_Controls["cboDefaultFeeSchedulePayor"];
				if (feeSchedules != null)
				{
					fsList = feeSchedules;
					// The combo is bound to a copy that starts with a blank entry (ID "", name "
					// "), while fsList keeps the sequence without it.
					List<clsFeeScheduleWithoutXMLData> list = feeSchedules.ToList();
					clsFeeScheduleWithoutXMLData clsFeeScheduleWithoutXMLData = new clsFeeScheduleWithoutXMLData();
					clsFeeScheduleWithoutXMLData.FeeScheduleID = "";
					clsFeeScheduleWithoutXMLData.FeeScheduleName = " ";
					list.Insert(0, clsFeeScheduleWithoutXMLData);
					obj.ValueMember = "FeeScheduleID";
					obj.DisplayMember = "FeeScheduleName";
					obj.DataSource = list;
					// Clearing the selection after binding leaves the combo empty instead of
					// selecting the first item.
					obj.SelectedItem = null;
				}
				else
				{
					fsList = new List<clsFeeScheduleWithoutXMLData>().AsEnumerable();
					obj.DataSource = null;
				}

				if (payors != null)
				{
					payorList = payors;
					DataTable dataTable = new DataTable();
					dataTable.Columns.Add(new DataColumn("Payor ID", typeof(string)));
					dataTable.Columns.Add(new DataColumn("Payor", typeof(string)));
					dataTable.Columns.Add(new DataColumn("Default Fee Schedule", typeof(string)));
					dataTable.Columns.Add(new DataColumn("Data", typeof(clsPayorsData)));
					dataTable.BeginLoadData();
					foreach (clsPayorsData item in payors)
					{
						DataRow dataRow = dataTable.NewRow();
						dataRow["Payor ID"] = item.PayorID;
						dataRow["Payor"] = item.PayorName;
						dataRow["Data"] = item;
						// The grid shows the schedule name, or "" when the payor has no schedule
						// or its ID is not among the office's schedules.
						if (feeSchedules != null && !string.IsNullOrEmpty(item.DefaultFeeScheduleID))
						{
							dataRow["Default Fee Schedule"] = (dictionary.ContainsKey(item.DefaultFeeScheduleID) ? dictionary[item.DefaultFeeScheduleID].FeeScheduleName : "");
						}
						else
						{
							dataRow["Default Fee Schedule"] = "";
						}

						dataTable.Rows.Add(dataRow);
					}

					dataTable.EndLoadData();
					DataGridView dataGridView = (DataGridView)ht_Controls["grdPayors"];
					SetGridSource(dataGridView, dataTable);
				}
				else
				{
					payorList = null;
					((DataGridView)ht_Controls["grdPayors"]).DataSource = null;
				}
			}
			catch (Exception ex)
			{
				payorList = null;
				fsList = null;
				Console.WriteLine(ex.Message);
				Console.WriteLine(ex.StackTrace);
				Console.WriteLine(ex.InnerException);
				frmError obj = new frmError(new DialogInfo
				{
					DlgButtons = DialogButtons.OK,
					DlgType = DialogType.Error,
					DlgTitle = "Error Loading Payors",
					DlgReason = "Unable to display Payors.",
					DlgMessage = "Please check your read/write permissions or your network connection."
				});
				obj.e = ex;
				obj.ShowDialog(parentForm);
			}
		}

		/// <summary>
		/// Adapts the edit controls to the selection: one row fills them, several rows switch to a
		/// bulk-edit mode for the fee schedule, and none clears them.
		/// </summary>
		public void LoadPayorData()
		{
			DataGridView dataGridView = (DataGridView)ht_Controls["grdPayors"];
			int rowCount = dataGridView.Rows.GetRowCount(DataGridViewElementStates.Selected);
			if (rowCount > 0)
			{
				DataGridViewRow PayorRow = dataGridView.SelectedRows[0];
				TextBox textBox = (TextBox)ht_Controls["txtPayorID"];
				TextBox textBox2 = (TextBox)ht_Controls["txtPayor"];
				ComboBox comboBox = (ComboBox)ht_Controls["cboDefaultFeeSchedulePayor"];
				// For a multi-row selection the ID and name boxes are disabled, and the combo
				// becomes editable so it can show doNotUpdateText.
				if (rowCount > 1)
				{
					textBox.Text = "";
					textBox.Enabled = false;
					textBox2.Text = "";
					textBox2.Enabled = false;
					comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDown;
					object dataSource = comboBox.DataSource;
					if (dataSource is List<clsFeeScheduleWithoutXMLData> list)
					{
						// The doNotUpdateText entry is inserted at index 0 only if the list does
						// not already have it. Because the bound list changes in place, the
						// currency manager is refreshed so the combo shows the new entry.
						if (!list.Where(o => o.FeeScheduleName == doNotUpdateText).Any())
						{
							clsFeeScheduleWithoutXMLData clsFeeScheduleWithoutXMLData = new clsFeeScheduleWithoutXMLData();
							clsFeeScheduleWithoutXMLData.FeeScheduleID = "";
							clsFeeScheduleWithoutXMLData.FeeScheduleName = doNotUpdateText;
							list.Insert(0, clsFeeScheduleWithoutXMLData);
							comboBox.DataSource = list;
							((CurrencyManager)comboBox.BindingContext[list]).Refresh();
						}

						if (comboBox.SelectedIndex != 0)
						{
							// Index 0 is then doNotUpdateText, so a bulk save with no new choice
							// leaves the schedules unchanged in SavePayors.
							comboBox.SelectedIndex = 0;
							return;
						}
					}
				}
				else
				{
					textBox.Text = PayorRow.Cells["Payor ID"].Value.ToString();
					textBox.Enabled = true;
					textBox2.Text = PayorRow.Cells["Payor"].Value.ToString();
					textBox2.Enabled = true;
					if (comboBox.Items.Count > 0)
					{
						// The matching entry is found by display name, and the first match wins. A
						// payor with no schedule shows "" in the grid, which does not match the
						// placeholder's " ", so nothing is selected.
						clsFeeScheduleWithoutXMLData selectedItem = comboBox.Items.Cast<clsFeeScheduleWithoutXMLData>().Where((clsFeeScheduleWithoutXMLData o) => o.FeeScheduleName == PayorRow.Cells["Default Fee Schedule"].Value.ToString()).FirstOrDefault();
						comboBox.SelectedItem = selectedItem;
					}

					comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
					object dataSource2 = comboBox.DataSource;
					if (dataSource2 is List<clsFeeScheduleWithoutXMLData> list2)
					{
						// Returning to single-row mode removes the doNotUpdateText entry and
						// refreshes the binding, so it cannot be chosen for a single payor.
						clsFeeScheduleWithoutXMLData clsFeeScheduleWithoutXMLData2 = list2.Where((clsFeeScheduleWithoutXMLData o) => o.FeeScheduleName == doNotUpdateText).FirstOrDefault();
						if (clsFeeScheduleWithoutXMLData2 != null)
						{
							list2.Remove(clsFeeScheduleWithoutXMLData2);
							comboBox.DataSource = list2;
							((CurrencyManager)comboBox.BindingContext[list2]).Refresh();
						}
					}
				}
			}
			else
			{
				ClearPayorData();
			}
		}

		/// <summary>
		/// Removes one payor, identified by its "Payor ID" cell, from the current office. As with
		/// specialties, the affected IDs are collected from the row's record before the delete
		/// call.
		/// </summary>
		public void DeletePayor(DataGridViewRow PayorRow)
		{
			try
			{
				_ = (DataGridView)ht_Controls["grdPayors"];
				Payors payors = new Payors();
				AuditTrail auditTrail = new AuditTrail();
				XDocument affectedIDs = XDocument.Parse("<table />");
				auditTrail.getAffectedIDs(PayorRow.Cells["Data"].Value, 11, ref affectedIDs);
				payors.DeletePayors(MibemexVariables.GetData<string>("OfficeID"), PayorRow.Cells["Payor ID"].Value.ToString());
				LogManagement(PayorRow.Cells["Data"].Value, "Payor", affectedIDs);
				ClearPayorData();
			}
			catch (Exception ex)
			{
				frmError obj = new frmError(new DialogInfo
				{
					DlgButtons = DialogButtons.OK,
					DlgType = DialogType.Error,
					DlgTitle = "Error Deleting Payor",
					DlgReason = "The Payor was not deleted.",
					DlgMessage = "Please check your read/write permissions or your network connection."
				});
				obj.e = ex;
				obj.ShowDialog(parentForm);
			}
		}
	}
}
