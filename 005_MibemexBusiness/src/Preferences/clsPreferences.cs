/*
 * Reads and writes a preferences screen's settings, with no knowledge of the form itself: it finds
 * the screen's controls by name in a table, wires their change events, and fills them from stored
 * values. Simple choices are read from the registry through OfficeDatabase and from
 * MibemexConfiguration, and each change is written back as soon as its event fires. Scoring
 * settings are kept per office through PointPreferences, with the percentage thresholds packed
 * into one XML string. SetControls must run before SetHandlers or any load or save, because every
 * other method looks its controls up by name in the table it fills. A name missing from the table
 * gives null, so the cast and the member access that follows fail.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Collections.Generic;
using Mibemex.DataAccess.Office;
using Mibemex.DataAccess.Office.PointPreferences;
using Mibemex.DataAccess.Provided.ExamTypes;

namespace Mibemex.Business.Preferences
{
	/// <summary>
	/// Holds the control table and one OfficeDatabase for the life of the screen, and copies some
	/// results into MibemexVariables so other code can read them.
	/// </summary>
	public class clsPreferences
	{
		/// <summary>
		/// Maps each control's Name to the control. When two controls share a name, the first one
		/// found is kept and later ones are skipped.
		/// </summary>
		private Hashtable ht_Controls;
		/// <summary>
		/// The single instance used for every registry read and write made by this class.
		/// </summary>
		private OfficeDatabase cls_OfficeDatabase;
		/// <summary>
		/// Loads the exam type list into the MibemexVariables cache only when it is not already
		/// there, so later instances reuse the cached list and do not fetch it again.
		/// </summary>
		public clsPreferences()
		{
			ht_Controls = new Hashtable();
			cls_OfficeDatabase = new OfficeDatabase();
            if (!MibemexVariables.DataExists("ExamTypes"))
            {
                MibemexVariables.SetData("ExamTypes", new ExamTypes().GetExamTypes());
            }

        }

        /// <summary>
        /// Walks the control tree depth first and adds every named control at any depth. A control
        /// with an empty name is not added, but its children are still visited. Calling this again
        /// keeps the entries already in the table.
        /// </summary>
        public void SetControls(Control.ControlCollection _Controls)
        {
            foreach (Control c in _Controls)
            {
                if (c.Name.Length > 0 && ! ht_Controls.Contains(c.Name))
                {
                    ht_Controls.Add(c.Name, c);
                }
                if (c.HasChildren)
                    SetControls(c.Controls);
            }
        }

        /// <summary>
        /// Sets up the combo boxes and subscribes the change handlers, then calls LoadSettings.
        /// Because the handlers are subscribed first, the selections made while loading raise those
        /// handlers, which write the values straight back to the registry and MibemexVariables.
        /// </summary>
        public void SetHandlers()
		{
			((ComboBox)ht_Controls["cboExamTypes"]).DropDownStyle = ComboBoxStyle.DropDownList;
			((ComboBox)ht_Controls["cboExamTypes"]).DisplayMember = "ExamType";
			((ComboBox)ht_Controls["cboExamTypes"]).ValueMember = "ExamTypeID";
			// Sorts the cached exam types by SortOrder into a new list, so the insert below does
			// not change the cached sequence.
			var granularItems = MibemexVariables.GetData<IEnumerable<clsExamTypesData>>("ExamTypes").OrderBy(o=>o.SortOrder).ToList();
			// Puts a new, empty exam type object at index 0, so the list starts with a blank
			// choice ahead of the real types.
			granularItems.Insert(0, new clsExamTypesData());
			((ComboBox)ht_Controls["cboExamTypes"]).DataSource = granularItems;
			((ComboBox)ht_Controls["cboExamTypes"]).SelectedIndexChanged += cboExamTypes_SelectedIndexChanged;
	
			((ComboBox)ht_Controls["cboDxAutoText"]).DropDownStyle = ComboBoxStyle.DropDownList;
			((ComboBox)ht_Controls["cboDxAutoText"]).Items.Add("Code");
			((ComboBox)ht_Controls["cboDxAutoText"]).Items.Add("Description");
			((ComboBox)ht_Controls["cboDxAutoText"]).SelectedIndexChanged += cboDxAutoText_SelectedIndexChanged;

			((ComboBox)ht_Controls["cboCPTAutoText"]).DropDownStyle = ComboBoxStyle.DropDownList;
			((ComboBox)ht_Controls["cboCPTAutoText"]).Items.Add("Code");
			((ComboBox)ht_Controls["cboCPTAutoText"]).Items.Add("Description");
			((ComboBox)ht_Controls["cboCPTAutoText"]).SelectedIndexChanged += cboCPTAutoText_SelectedIndexChanged;

			((RadioButton)ht_Controls["rbtnRVUWork"]).CheckedChanged += clsPreferences_CheckedChanged;
			((RadioButton)ht_Controls["rbtnRVUPE"]).CheckedChanged += clsPreferences_CheckedChanged;
			((RadioButton)ht_Controls["rbtnRVUMalpractice"]).CheckedChanged += clsPreferences_CheckedChanged;
			((RadioButton)ht_Controls["rbtnRVUTotal"]).CheckedChanged += clsPreferences_CheckedChanged;
            ((CheckBox)ht_Controls["cbxRequireConsultVerification"]).CheckedChanged += cbxRequireConsultVerification_CheckedChanged;
            LoadSettings();
		}


        /// <summary>
        /// Shared by all four RVU radio buttons. It stores the sending button's Tag text as the RVU
        /// type, so each button's Tag carries the value that gets saved.
        /// </summary>
        private void clsPreferences_CheckedChanged(object sender, EventArgs e)
        {
            // Setting Checked from code, as LoadSettings does, also raises this event and saves
            // the Tag.
            cls_OfficeDatabase.SaveRVUTypeToRegistry(((RadioButton)sender).Tag.ToString());
        }


        /// <summary>
        /// Moves the stored registry values into the controls, then loads the consult verification
        /// flag from configuration.
        /// </summary>
        private void LoadSettings()
		{
			// Compares each list item's ExamTypeID with the stored default converted to an
			// integer. If no item matches, the current selection is left as it is.
			var currentExamTypes = ((ComboBox)ht_Controls["cboExamTypes"]).Items.Cast<clsExamTypesData>().Where(o => o.ExamTypeID == DataConversion.ToInteger(cls_OfficeDatabase.GetDefaultExamTypeFromRegistry()));
			if (currentExamTypes.Any())
			{
				((ComboBox)ht_Controls["cboExamTypes"]).SelectedItem = currentExamTypes.First();
			}

			// The check ignores case, so "true" or "True" selects index 1, "Description"; any
			// other value selects index 0, "Code". This is the reverse of the mapping used in
			// cboDxAutoText_SelectedIndexChanged, so a value saved there reads back as the same
			// choice.
			if(cls_OfficeDatabase.GetDiagnosisSearchFromRegistry().ToUpper() == "TRUE")
			{
				((ComboBox)ht_Controls["cboDxAutoText"]).SelectedIndex = 1;
			}
			else
			{
				((ComboBox)ht_Controls["cboDxAutoText"]).SelectedIndex = 0;
			}
			// Uses the same case-insensitive "TRUE" test for the CPT search as the diagnosis
			// search above: "TRUE" selects Description, anything else selects Code.
			if (cls_OfficeDatabase.GetCPTSearchFromRegistry().ToUpper() == "TRUE")
			{
				((ComboBox)ht_Controls["cboCPTAutoText"]).SelectedIndex = 1;
			}
			else
			{
				((ComboBox)ht_Controls["cboCPTAutoText"]).SelectedIndex = 0;
			}

			// Only the strings "1" to "4" are handled; any other stored value leaves all four
			// radio buttons as they were. Each case sets every button explicitly, so exactly one
			// ends up checked.
			switch (cls_OfficeDatabase.GetRVUTypeFromRegistry())
			{
				case "1":
					((RadioButton)ht_Controls["rbtnRVUWork"]).Checked = true;
					((RadioButton)ht_Controls["rbtnRVUPE"]).Checked = false;
					((RadioButton)ht_Controls["rbtnRVUMalpractice"]).Checked = false;
					((RadioButton)ht_Controls["rbtnRVUTotal"]).Checked = false;
					break;
				case "2":
					((RadioButton)ht_Controls["rbtnRVUWork"]).Checked = false;
					((RadioButton)ht_Controls["rbtnRVUPE"]).Checked = true;
					((RadioButton)ht_Controls["rbtnRVUMalpractice"]).Checked = false;
					((RadioButton)ht_Controls["rbtnRVUTotal"]).Checked = false;
					break;
				case "3":
					((RadioButton)ht_Controls["rbtnRVUWork"]).Checked = false;
					((RadioButton)ht_Controls["rbtnRVUPE"]).Checked = false;
					((RadioButton)ht_Controls["rbtnRVUMalpractice"]).Checked = true;
					((RadioButton)ht_Controls["rbtnRVUTotal"]).Checked = false;
					break;
				case "4":
					((RadioButton)ht_Controls["rbtnRVUWork"]).Checked = false;
					((RadioButton)ht_Controls["rbtnRVUPE"]).Checked = false;
					((RadioButton)ht_Controls["rbtnRVUMalpractice"]).Checked = false;
					((RadioButton)ht_Controls["rbtnRVUTotal"]).Checked = true;
					break;
			}
            // Called last so the consult verification checkbox is set after its CheckedChanged
            // handler has already been subscribed in SetHandlers.
            LoadPreferenceSettings();
		}



        /// <summary>
        /// Writes one configuration key and commits it at once, using a new configuration object
        /// for each call.
        /// </summary>
        private void SavePreferenceSettings(string el, string val)
        {
            MibemexConfiguration cfg = new MibemexConfiguration();
            cfg.SetValue(el, val, false);
            cfg.SaveChanges();
        }

        /// <summary>
        /// Public, and it checks that the checkbox exists, so the flag can be loaded into
        /// MibemexVariables even when the control table holds no such checkbox.
        /// </summary>
        public void LoadPreferenceSettings()
        {
            MibemexConfiguration cfg = new MibemexConfiguration();
            string re = cfg.GetValue("RequireConsultVerification", false, false);
            // A missing or empty setting counts as "true", so consult verification is on until
            // someone turns it off.
            if (string.IsNullOrEmpty(re))
            {
                re = "true";
            }
            bool reqVerificationFromConfig = DataConversion.ToBoolean(re);
            if (ht_Controls["cbxRequireConsultVerification"] != null)
            {
                ((CheckBox)ht_Controls["cbxRequireConsultVerification"]).Checked = reqVerificationFromConfig;
            }
            // Publishes the flag so other code can read it; this happens whether or not the
            // checkbox exists.
            MibemexVariables.SetData("IsRequireConsultVerification", reqVerificationFromConfig);
        }

        /// <summary>
        /// Saves the checkbox state as bool.ToString, giving "True" or "False".
        /// LoadPreferenceSettings reads that text back through DataConversion.ToBoolean.
        /// </summary>
        private void cbxRequireConsultVerification_CheckedChanged(object sender, EventArgs e)
        {
            bool value = ((CheckBox)ht_Controls["cbxRequireConsultVerification"]).Checked;
            SavePreferenceSettings("RequireConsultVerification", value.ToString());
        }



        /// <summary>
        /// Converts the selected item to clsExamTypesData through the helper and stores its
        /// ExamTypeID as the default. Choosing the blank first entry stores that empty object's ID.
        /// </summary>
        private void cboExamTypes_SelectedIndexChanged(object sender, EventArgs e)
        {
            var granularItem = new WindowsControlsFunctions((ComboBox)ht_Controls["cboExamTypes"]).GetItem<clsExamTypesData>(((ComboBox)ht_Controls["cboExamTypes"]).SelectedItem);
            cls_OfficeDatabase.SaveDefaultExamTypeToRegistry(granularItem.ExamTypeID.ToString());
        }

        private void cboDxAutoText_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The text "Code" gives "False"; "Description", or any other text, gives "True". The
			// same value goes to the registry and, as a bool, to MibemexVariables.
			string flag = ((ComboBox)ht_Controls["cboDxAutoText"]).Text == "Code" ? "False" : "True";
			cls_OfficeDatabase.SaveDiagnosisSearchToRegistry(flag);
			MibemexVariables.SetData("IsDiagnosisDescription", DataConversion.ToBoolean(flag));
		}

		private void cboCPTAutoText_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// Follows the same Code → "False", otherwise "True" rule as the diagnosis handler, but
			// writes the CPT search setting and its shared flag.
			string flag = ((ComboBox)ht_Controls["cboCPTAutoText"]).Text == "Code" ? "False" : "True";
			cls_OfficeDatabase.SaveCPTSearchToRegistry(flag);
			MibemexVariables.SetData("IsCPTDescription", DataConversion.ToBoolean(flag));
		}

		/// <summary>
		/// Reads every scoring control, builds the percentages XML, and then either inserts a new
		/// record for the current office or updates the one already stored.
		/// </summary>
		public void SavePointPreferences()
		{
			PointPreferences cls_ = new PointPreferences();

			TextBox txtVar1 = ((TextBox)ht_Controls["txtVar1"]);
			TextBox txtVar2 = ((TextBox)ht_Controls["txtVar2"]);
			TextBox txtVar3 = ((TextBox)ht_Controls["txtVar3"]);
			TextBox txtVar4 = ((TextBox)ht_Controls["txtVar4"]);
			TextBox txtVar5 = ((TextBox)ht_Controls["txtVar5"]);
			TextBox txtVarNeg1 = ((TextBox)ht_Controls["txtVarNeg1"]);
			TextBox txtVarNeg2 = ((TextBox)ht_Controls["txtVarNeg2"]);
			TextBox txtVarNeg3 = ((TextBox)ht_Controls["txtVarNeg3"]);
			TextBox txtVarNeg4 = ((TextBox)ht_Controls["txtVarNeg4"]);
			TextBox txtVarNeg5 = ((TextBox)ht_Controls["txtVarNeg5"]);
			TextBox txtIncidentTo = ((TextBox)ht_Controls["txtIncidentTo"]);
			TextBox txtTP = ((TextBox)ht_Controls["txtTP"]);
			TextBox txtWC = ((TextBox)ht_Controls["txtWC"]);
			TextBox txtNoCode = ((TextBox)ht_Controls["txtNoCode"]);
			TextBox txtDx = ((TextBox)ht_Controls["txtDx"]);
			TextBox txtProc = ((TextBox)ht_Controls["txtProc"]);
			RadioButton rbtnPerDx = ((RadioButton)ht_Controls["rbtnPerDx"]);
			RadioButton rbtnAllDx = ((RadioButton)ht_Controls["rbtnAllDx"]);
			RadioButton rbtnPerProc = ((RadioButton)ht_Controls["rbtnPerProc"]);
			RadioButton rbtnAllProc = ((RadioButton)ht_Controls["rbtnAllProc"]);

            // Builds a "Percentages" root. Levels One to Three carry Min, Max and Months; Four and
            // Five carry Min, Max and Days; after them come NoCode, BeginDate, EndDate and
            // Reaudit. LoadPointPreferences reads back this same layout.
            XDocument xd = new XDocument();
            XElement xe = new XElement("Percentages");

            ComboBox cboPercentMin1 = ((ComboBox)ht_Controls["cboPercentMin1"]);
            ComboBox cboPercentMax1 = ((ComboBox)ht_Controls["cboPercentMax1"]);
            ComboBox cboMonths1 = ((ComboBox)ht_Controls["cboMonths1"]);

            ComboBox cboPercentMin2 = ((ComboBox)ht_Controls["cboPercentMin2"]);
            ComboBox cboPercentMin3 = ((ComboBox)ht_Controls["cboPercentMin3"]);
            ComboBox cboPercentMin4 = ((ComboBox)ht_Controls["cboPercentMin4"]);
            ComboBox cboPercentMin5 = ((ComboBox)ht_Controls["cboPercentMin5"]);

            ComboBox cboPercentMax2 = ((ComboBox)ht_Controls["cboPercentMax2"]);
            ComboBox cboPercentMax3 = ((ComboBox)ht_Controls["cboPercentMax3"]);
            ComboBox cboPercentMax4 = ((ComboBox)ht_Controls["cboPercentMax4"]);
            ComboBox cboPercentMax5 = ((ComboBox)ht_Controls["cboPercentMax5"]);

            ComboBox cboMonths2 = ((ComboBox)ht_Controls["cboMonths2"]);
            ComboBox cboMonths3 = ((ComboBox)ht_Controls["cboMonths3"]);

            ComboBox cboDays1 = ((ComboBox)ht_Controls["cboDays1"]);
            ComboBox cboDays2 = ((ComboBox)ht_Controls["cboDays2"]);

            ComboBox cboReauditDays = ((ComboBox)ht_Controls["cboReauditDays"]);

            // Each null Text becomes an empty string, so every attribute is always written, even
            // when the combo is blank.
            xe.Add(new XElement("One", new XAttribute("Min", cboPercentMin1.Text != null ? cboPercentMin1.Text : ""),
                                       new XAttribute("Max", cboPercentMax1.Text != null ? cboPercentMax1.Text : ""),
                                       new XAttribute("Months", cboMonths1.Text != null ? cboMonths1.Text : "")));
            xe.Add(new XElement("Two", new XAttribute("Min", cboPercentMin2.Text != null ? cboPercentMin2.Text : ""),
                                       new XAttribute("Max", cboPercentMax2.Text != null ? cboPercentMax2.Text : ""),
                                       new XAttribute("Months", cboMonths2.Text != null ? cboMonths2.Text : "")));
            xe.Add(new XElement("Three", new XAttribute("Min", cboPercentMin3.Text != null ? cboPercentMin3.Text : ""),
                                       new XAttribute("Max", cboPercentMax3.Text != null ? cboPercentMax3.Text : ""),
                                       new XAttribute("Months", cboMonths3.Text != null ? cboMonths3.Text : "")));
            xe.Add(new XElement("Four", new XAttribute("Min", cboPercentMin4.Text != null ? cboPercentMin4.Text : ""),
                                       new XAttribute("Max", cboPercentMax4.Text != null ? cboPercentMax4.Text : ""),
                                       new XAttribute("Days", cboDays1.Text != null ? cboDays1.Text : "")));
            xe.Add(new XElement("Five", new XAttribute("Min", cboPercentMin5.Text != null ? cboPercentMin5.Text : ""),
                                       new XAttribute("Max", cboPercentMax5.Text != null ? cboPercentMax5.Text : ""),
                                       new XAttribute("Days", cboDays2.Text != null ? cboDays2.Text : "")));
            xe.Add(new XElement("NoCode", txtNoCode.Text != null ? txtNoCode.Text : ""));
            // The dates are stored as short date strings in the current culture.
            // LoadPointPreferences parses them with DateTime.Parse, which also uses the current
            // culture.
            xe.Add(new XElement("BeginDate", ((DateTimePicker)ht_Controls["dtpNotificationBegin"]).Value.ToShortDateString()));
            xe.Add(new XElement("EndDate", ((DateTimePicker)ht_Controls["dtpNotificationEnd"]).Value.ToShortDateString()));

            xe.Add(new XElement("Reaudit", cboReauditDays.Text != null ? cboReauditDays.Text : ""));

            xd.Add(xe);

			// Looks up the stored record by the OfficeID kept in MibemexVariables, so there is one
			// record per office.
			var pointprefs = cls_.GetPointPreferences(MibemexVariables.GetData<string>("OfficeID"));
			// With no stored record, a new one is built and saved, and the method returns before
			// reaching the update path below.
			if (pointprefs == (iPointPreferences)null)
			{
				pointprefs = new clsPointPreferencesData();
				// The "N" format gives 32 hex digits with no hyphens, for example 3f2a…9c, used as
				// the new record's key.
				pointprefs.PointPreferenceID = Guid.NewGuid().ToString("N");
				pointprefs.OfficeID = MibemexVariables.GetData<string>("OfficeID");
				pointprefs.VariancePositive1 = DataConversion.ToInteger(txtVar1.Text);
				pointprefs.VariancePositive2 = DataConversion.ToInteger(txtVar2.Text);
				pointprefs.VariancePositive3 = DataConversion.ToInteger(txtVar3.Text);
				pointprefs.VariancePositive4 = DataConversion.ToInteger(txtVar4.Text);
				pointprefs.VariancePositive5 = DataConversion.ToInteger(txtVar5.Text);
				pointprefs.VarianceNegative1 = DataConversion.ToInteger(txtVarNeg1.Text);
				pointprefs.VarianceNegative2 = DataConversion.ToInteger(txtVarNeg2.Text);
				pointprefs.VarianceNegative3 = DataConversion.ToInteger(txtVarNeg3.Text);
				pointprefs.VarianceNegative4 = DataConversion.ToInteger(txtVarNeg4.Text);
				pointprefs.VarianceNegative5 = DataConversion.ToInteger(txtVarNeg5.Text);
				pointprefs.VarianceWrongCategory = DataConversion.ToInteger(txtWC.Text);
				pointprefs.TP = DataConversion.ToInteger(txtTP.Text);
				pointprefs.IT = DataConversion.ToInteger(txtIncidentTo.Text);
				pointprefs.ProcedureError = DataConversion.ToInteger(txtProc.Text);
				// Only the per-procedure button is stored. IndividualProcedure is true when it is
				// checked, and false means the all-procedures choice.
				pointprefs.IndividualProcedure = rbtnPerProc.Checked;
				pointprefs.DiagnosisError = DataConversion.ToInteger(txtDx.Text);
				pointprefs.IndividualDiagnosis = rbtnPerDx.Checked;

                pointprefs.PercentagesXML = xd.ToString();

                cls_.SavePointPreferences(pointprefs);
				return;
			}
			// The existing record keeps its PointPreferenceID and OfficeID; only the values from
			// the screen are replaced before the update.
			pointprefs.VariancePositive1 = DataConversion.ToInteger(txtVar1.Text);
			pointprefs.VariancePositive2 = DataConversion.ToInteger(txtVar2.Text);
			pointprefs.VariancePositive3 = DataConversion.ToInteger(txtVar3.Text);
			pointprefs.VariancePositive4 = DataConversion.ToInteger(txtVar4.Text);
			pointprefs.VariancePositive5 = DataConversion.ToInteger(txtVar5.Text);
			pointprefs.VarianceNegative1 = DataConversion.ToInteger(txtVarNeg1.Text);
			pointprefs.VarianceNegative2 = DataConversion.ToInteger(txtVarNeg2.Text);
			pointprefs.VarianceNegative3 = DataConversion.ToInteger(txtVarNeg3.Text);
			pointprefs.VarianceNegative4 = DataConversion.ToInteger(txtVarNeg4.Text);
			pointprefs.VarianceNegative5 = DataConversion.ToInteger(txtVarNeg5.Text);
			pointprefs.VarianceWrongCategory = DataConversion.ToInteger(txtWC.Text);
			pointprefs.TP = DataConversion.ToInteger(txtTP.Text);
			pointprefs.IT = DataConversion.ToInteger(txtIncidentTo.Text);
			pointprefs.ProcedureError = DataConversion.ToInteger(txtProc.Text);
			pointprefs.IndividualProcedure = rbtnPerProc.Checked;
			pointprefs.DiagnosisError = DataConversion.ToInteger(txtDx.Text);
			pointprefs.IndividualDiagnosis = rbtnPerDx.Checked;

            pointprefs.PercentagesXML = xd.ToString();

			cls_.UpdatePointPreferences(pointprefs);
		}
        /// <summary>
        /// Fills the scoring controls from the current office's stored record. When no record
        /// exists, every control keeps its current value.
        /// </summary>
        public void LoadPointPreferences()
        {
            PointPreferences cls_ = new PointPreferences();
            var pointprefs = cls_.GetPointPreferences(MibemexVariables.GetData<string>("OfficeID"));
            if (pointprefs != (iPointPreferences)null)
            {
                ((TextBox)ht_Controls["txtVar1"]).Text = (pointprefs.VariancePositive1 == -1 ? "" : pointprefs.VariancePositive1.ToString());
                ((TextBox)ht_Controls["txtVar2"]).Text = (pointprefs.VariancePositive2 == -1 ? "" : pointprefs.VariancePositive2.ToString());
                ((TextBox)ht_Controls["txtVar3"]).Text = (pointprefs.VariancePositive3 == -1 ? "" : pointprefs.VariancePositive3.ToString());
                ((TextBox)ht_Controls["txtVar4"]).Text = (pointprefs.VariancePositive4 == -1 ? "" : pointprefs.VariancePositive4.ToString());
                ((TextBox)ht_Controls["txtVar5"]).Text = (pointprefs.VariancePositive5 == -1 ? "" : pointprefs.VariancePositive5.ToString());
                ((TextBox)ht_Controls["txtVarNeg1"]).Text = (pointprefs.VarianceNegative1 == -1 ? "" : pointprefs.VarianceNegative1.ToString());
                ((TextBox)ht_Controls["txtVarNeg2"]).Text = (pointprefs.VarianceNegative2 == -1 ? "" : pointprefs.VarianceNegative2.ToString());
                ((TextBox)ht_Controls["txtVarNeg3"]).Text = (pointprefs.VarianceNegative3 == -1 ? "" : pointprefs.VarianceNegative3.ToString());
                ((TextBox)ht_Controls["txtVarNeg4"]).Text = (pointprefs.VarianceNegative4 == -1 ? "" : pointprefs.VarianceNegative4.ToString());
                ((TextBox)ht_Controls["txtVarNeg5"]).Text = (pointprefs.VarianceNegative5 == -1 ? "" : pointprefs.VarianceNegative5.ToString());
                ((TextBox)ht_Controls["txtIncidentTo"]).Text = (pointprefs.IT == -1 ? "" : pointprefs.IT.ToString());
                ((TextBox)ht_Controls["txtTP"]).Text = (pointprefs.TP == -1 ? "" : pointprefs.TP.ToString());
                ((TextBox)ht_Controls["txtWC"]).Text = (pointprefs.VarianceWrongCategory == -1 ? "" : pointprefs.VarianceWrongCategory.ToString());

                // Fetched here but filled only further down, once the XML has been parsed.
                TextBox txtNoCode = ((TextBox)ht_Controls["txtNoCode"]);

                ((TextBox)ht_Controls["txtDx"]).Text = (pointprefs.DiagnosisError == -1 ? "" : pointprefs.DiagnosisError.ToString());
                ((TextBox)ht_Controls["txtProc"]).Text = (pointprefs.ProcedureError == -1 ? "" : pointprefs.ProcedureError.ToString());
                RadioButton rbtnPerDx = ((RadioButton)ht_Controls["rbtnPerDx"]);
                RadioButton rbtnAllDx = ((RadioButton)ht_Controls["rbtnAllDx"]);
                // The paired buttons are set to opposite states, so exactly one of each pair is
                // checked, matching the single flag SavePointPreferences stores.
                rbtnPerDx.Checked = pointprefs.IndividualDiagnosis;
                rbtnAllDx.Checked = !pointprefs.IndividualDiagnosis;

                RadioButton rbtnPerProc = ((RadioButton)ht_Controls["rbtnPerProc"]);
                RadioButton rbtnAllProc = ((RadioButton)ht_Controls["rbtnAllProc"]);
                rbtnPerProc.Checked = pointprefs.IndividualProcedure;
                rbtnAllProc.Checked = !pointprefs.IndividualProcedure;





                // Expects the XML layout written by SavePointPreferences, with a "Percentages"
                // root and child elements One to Five.
                XDocument xd = XDocument.Parse(pointprefs.PercentagesXML);

                ComboBox cboPercentMin1 = ((ComboBox)ht_Controls["cboPercentMin1"]);
                ComboBox cboPercentMin2 = ((ComboBox)ht_Controls["cboPercentMin2"]);
                ComboBox cboPercentMin3 = ((ComboBox)ht_Controls["cboPercentMin3"]);
                ComboBox cboPercentMin4 = ((ComboBox)ht_Controls["cboPercentMin4"]);
                ComboBox cboPercentMin5 = ((ComboBox)ht_Controls["cboPercentMin5"]);

                ComboBox cboPercentMax1 = ((ComboBox)ht_Controls["cboPercentMax1"]);
                ComboBox cboPercentMax2 = ((ComboBox)ht_Controls["cboPercentMax2"]);
                ComboBox cboPercentMax3 = ((ComboBox)ht_Controls["cboPercentMax3"]);
                ComboBox cboPercentMax4 = ((ComboBox)ht_Controls["cboPercentMax4"]);
                ComboBox cboPercentMax5 = ((ComboBox)ht_Controls["cboPercentMax5"]);

                ComboBox cboMonths1 = ((ComboBox)ht_Controls["cboMonths1"]);
                ComboBox cboMonths2 = ((ComboBox)ht_Controls["cboMonths2"]);

                ComboBox cboDays1 = ((ComboBox)ht_Controls["cboDays1"]);
                ComboBox cboDays2 = ((ComboBox)ht_Controls["cboDays2"]);

                ComboBox cboMonths3 = ((ComboBox)ht_Controls["cboMonths3"]);

                
                // Each read uses Value on the element and attribute directly, so every one of them
                // must be present in the stored XML.
                cboPercentMin1.Text = xd.Element("Percentages").Element("One").Attribute("Min").Value;
                cboPercentMin2.Text = xd.Element("Percentages").Element("Two").Attribute("Min").Value;
                cboPercentMin3.Text = xd.Element("Percentages").Element("Three").Attribute("Min").Value;
                cboPercentMin4.Text = xd.Element("Percentages").Element("Four").Attribute("Min").Value;
                cboPercentMin5.Text = xd.Element("Percentages").Element("Five").Attribute("Min").Value;
                
                cboPercentMax1.Text = xd.Element("Percentages").Element("One").Attribute("Max").Value;
                cboPercentMax2.Text = xd.Element("Percentages").Element("Two").Attribute("Max").Value;
                cboPercentMax3.Text = xd.Element("Percentages").Element("Three").Attribute("Max").Value;
                cboPercentMax4.Text = xd.Element("Percentages").Element("Four").Attribute("Max").Value;
                cboPercentMax5.Text = xd.Element("Percentages").Element("Five").Attribute("Max").Value;
                
                cboMonths1.Text = xd.Element("Percentages").Element("One").Attribute("Months").Value;
                cboMonths2.Text = xd.Element("Percentages").Element("Two").Attribute("Months").Value;
                
                

                // When level Three has no Months attribute, the parsed copy is changed to hold an
                // empty Months in place of its Days attribute, so cboMonths3 shows blank. Only
                // this in-memory copy changes; nothing is saved here.
                if(xd.Element("Percentages").Element("Three").Attributes("Months").Count() == 0)
                {
                    xd.Element("Percentages").Element("Three").Add(new XAttribute("Months", ""));
                    xd.Element("Percentages").Element("Three").Attribute("Days").Remove();
                }
                cboMonths3.Text = xd.Element("Percentages").Element("Three").Attribute("Months").Value;
                

                // Levels Four and Five hold Days rather than Months, matching how they are written
                // in SavePointPreferences.
                cboDays1.Text = xd.Element("Percentages").Element("Four").Attribute("Days").Value;
                cboDays2.Text = xd.Element("Percentages").Element("Five").Attribute("Days").Value;
                

                // NoCode may be absent from stored XML; when it is, the box is cleared instead of
                // keeping old text.
                if(xd.Element("Percentages").Elements("NoCode").Count() == 0)
                {
                    txtNoCode.Text = "";
                }else
                {
                    txtNoCode.Text = xd.Element("Percentages").Element("NoCode").Value;
                }

                // Any failure here, such as a missing BeginDate or EndDate element or text that
                // cannot be parsed, is caught by the bare catch, and the range is reset to one
                // year ago through today.
                try
                {
                    ((DateTimePicker)ht_Controls["dtpNotificationBegin"]).Value = DateTime.Parse(xd.Element("Percentages").Element("BeginDate").Value);
                    ((DateTimePicker)ht_Controls["dtpNotificationEnd"]).Value = DateTime.Parse(xd.Element("Percentages").Element("EndDate").Value);
                }
                catch
                {
                    ((DateTimePicker)ht_Controls["dtpNotificationBegin"]).Value = DateTime.Today.AddYears(-1);
                    ((DateTimePicker)ht_Controls["dtpNotificationEnd"]).Value = DateTime.Today;
                }

                ((ComboBox)ht_Controls["cboReauditDays"]).Text = xd.Element("Percentages").Element("Reaudit").Value;
                

            }
        }
    }
}
