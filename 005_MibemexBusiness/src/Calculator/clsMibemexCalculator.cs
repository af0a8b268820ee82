/*
 * Scores the history, exam and decision-making parts of a visit and then picks a billing code from
 * those scores. Each part lives in an XDocument that the caller assigns through the properties,
 * and each score is kept as a Level number and a Value label on the scored element. The Calculate
 * methods read counts or lower-level scores, write the new Level and Value back onto the same
 * element, and the methods that produce a part's total raise a change event. Lower-level scores
 * must be computed before the totals that read them. CalculateCPTCode then reads the stored levels
 * and visit details from shared MibemexVariables entries, filters a dated code table, appends
 * add-on codes and publishes the result.
 */
using Mibemex.Business.Decision;
using Mibemex.Business.End;
using Mibemex.Business.Exam;
using Mibemex.Business.History;
using Mibemex.Business.Patient;
using Mibemex.DataAccess.Office.Patient;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.CPTCodes;
using Mibemex.Dialog;
using Mibemex.UIControls;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.Windows.Forms;
using System.Transactions;
using System.Data;

namespace Mibemex.Business.Calculator
{
	/// <summary>
	/// Holds references to the section documents it is given, so every calculation edits those same
	/// instances in place and callers see the new Level and Value attributes without any copy being
	/// returned.
	/// </summary>
	public class clsMibemexCalculator
	{
        /// <summary>
        /// Selects one of the two decision schemes: it picks the separate MDM document that
        /// GetDecisionLevel reads, and the child element name under Decision that CalculateMDMRisk
        /// reads.
        /// </summary>
        public enum MDMType
        {
            CMS,
            Trailblazer
        }

        /// <summary>
        /// Expected to have a History root that carries Level, Value and the HistoryUnobtainable
        /// attributes, with HPI, ROS and PFSH children. It may also hold IPPE or AWV children for
        /// the checklist service types.
        /// </summary>
        XDocument xdoc_History;
        /// <summary>
        /// Expected to have an Exam root with Level, Type and Current attributes, and nested Exam
        /// elements keyed by an ID attribute, each holding ExamArea elements with ExamItem
        /// children.
        /// </summary>
        XDocument xdoc_ExamElements;
        /// <summary>
        /// Expected to have a Decision root with CMS and Trailblazer children. Each child has its
        /// own Diagnosis, Risk and other elements, and every one of them carries Level and Value
        /// attributes.
        /// </summary>
        XDocument xdoc_Decision;
        /// <summary>
        /// These two documents, whose root is MDM, are read only by GetDecisionLevel. They are
        /// separate from the CMS and Trailblazer elements inside xdoc_Decision that the Calculate
        /// methods write.
        /// </summary>
        XDocument xdoc_CMSDecision;
        /// <summary>
        /// Add-on rules used when appending extra codes to the chosen code. CalculateCPTCode
        /// reloads this list when the shared entry is absent or this field is null.
        /// </summary>
        IEnumerable<clsAddonData> addOns;
        XDocument xdoc_TrailblazerDecision;

        /// <summary>
        /// The list is taken from the shared "Addons" entry when the calculator is built.
        /// CalculateCPTCode checks it again before use, so a calculator built before that entry
        /// exists can still pick up add-ons later.
        /// </summary>
        public clsMibemexCalculator()
        {
            addOns = MibemexVariables.GetData<IEnumerable<clsAddonData>>("Addons");
        }

        /// <summary>
        /// These events are raised after a total is written. Their arguments are read back from the
        /// XML, so handlers see exactly the stored label and number.
        /// </summary>
        public event HistoryLevelChange onHistoryLevelChange;
        public event ExamLevelChange onExamLevelChange;
        public event DecisionLevelChange onDecisionLevelChange;
        public event EMLevelChange onEmLevelChange;

        /// <summary>
        /// Both accessors work on the same field that CalculateExam reads and edits, so assigning a
        /// new document here changes what the next calculation scores.
        /// </summary>
        public XDocument ExamXML
        {
            get { return xdoc_ExamElements; }
            set { xdoc_ExamElements = value; }
        }

        public XDocument HistoryXML
        {
            get { return xdoc_History; }
            set { xdoc_History = value; }
        }

        public XDocument DecisionXML
        {
            get { return xdoc_Decision; }
            set { xdoc_Decision = value; }
        }

        /// <summary>
        /// Write-only. GetDecisionLevel(MDMType.CMS) reads this document, so it must be assigned
        /// before that call or before GetKeyComponentsEntered.
        /// </summary>
        public XDocument CMSDecisionXML
        {
            set { xdoc_CMSDecision = value; }
        }

        /// <summary>
        /// Write-only. It must be assigned before GetDecisionLevel(MDMType.Trailblazer) runs, and
        /// GetKeyComponentsEntered reaches that call whenever the CMS level is zero or below.
        /// </summary>
        public XDocument TrailblazerDecisionXML
        {
            set { xdoc_TrailblazerDecision = value; }
        }

        /// <summary>
        /// The last code chosen, possibly followed by "/code x multiplier" add-on fragments.
        /// CalculateCPTCode() passes this value back into the string overload when the
        /// assigned-code flag is set, so it must already hold that code.
        /// </summary>
        public string CPTCode { get; set; }

        /// <summary>
        /// Counts how many of the three parts have a level above zero, giving 0 to 3. Decision
        /// counts once when either scheme is above zero. Example: history 2, exam 0, CMS 0 and
        /// Trailblazer 3 give 2. Each level is parsed from its Level attribute, so a missing
        /// document, root or attribute throws instead of counting as zero.
        /// </summary>
        public int GetKeyComponentsEntered()
        {
            int iKeyComponents = 0;
            if (GetHistoryLevel() > 0)
                iKeyComponents++;
            if (GetSelectedExamLevel() > 0)
                iKeyComponents++;
            if (GetDecisionLevel(MDMType.CMS) > 0 || GetDecisionLevel(MDMType.Trailblazer) > 0)
                iKeyComponents++;
            return iKeyComponents;
        }

        public int GetHistoryLevel()
        {
            // Convert.ToInt32 throws FormatException on an empty or non-numeric Level, and a
            // missing History root or Level attribute throws NullReferenceException. There is no
            // default here.
            return Convert.ToInt32(xdoc_History.Element("History").Attribute("Level").Value);
        }

        public int GetSelectedExamLevel()
        {
            // Reads the root Exam Level attribute. CalculateExam writes its results on the nested
            // Exam element rather than on this root.
            return Convert.ToInt32(xdoc_ExamElements.Element("Exam").Attribute("Level").Value);
        }

        public string GetSelectedExamType()
        {
            return xdoc_ExamElements.Element("Exam").Attribute("Type").Value;
        }

        /// <summary>
        /// Reads the Level of the separate MDM document for the chosen scheme. The default branch
        /// answers 0 only for values outside the two enum members.
        /// </summary>
        public int GetDecisionLevel(MDMType mdm_type)
        {
            switch (mdm_type)
            {
                case MDMType.CMS:
                    return Convert.ToInt32(xdoc_CMSDecision.Element("MDM").Attribute("Level").Value);
                case MDMType.Trailblazer:
                    return Convert.ToInt32(xdoc_TrailblazerDecision.Element("MDM").Attribute("Level").Value);
                default:
                    return 0;
            }
        }

        #region History
        /// <summary>
        /// Sets the HPI level from two attributes. A Count above 3, or at least 3 ChronicDiseases,
        /// gives Extended (2). Any smaller positive count gives Brief (1). Otherwise the result is
        /// level 0 with an empty Value. Examples: Count 4 and chronic 0 give Extended; Count 2
        /// gives Brief; Count 0 and chronic 2 give Brief; both 0 give level 0. No event is raised;
        /// CalculateHistoryLevel reads the result later.
        /// </summary>
        public void CalculateHPILevel()
		{
			int int_HPICount = 0;
			int int_ChronicDiseasesCount = 0;

			// A missing HPI element, a missing Count attribute or a non-numeric value all land in
			// the catch and count as 0, so a partial document still scores.
			try
			{
				int_HPICount = Convert.ToInt32(
                    (from c in xdoc_History.Element("History").Element("HPI").Attributes("Count")
					 select c).First().Value);
			}
			catch
			{
				int_HPICount = 0;
			}

			// Removing "+" lets a value such as "3+" parse as 3. Anything still unparsable falls
			// to 0 in the catch.
			try
			{
				int_ChronicDiseasesCount = Convert.ToInt32(
                    ((from c in xdoc_History.Element("History").Element("HPI").Attributes("ChronicDiseases")
                      select c).First().Value).Replace("+", ""));
			}
			catch
			{
				int_ChronicDiseasesCount = 0;
			}

            // Unlike the reads above, this is not guarded: First throws when History has no HPI
            // child. The Level and Value attributes must already exist, because the code assigns
            // to them and does not create them.
            XElement xdoc_HPI = ((from h in xdoc_History.Element("History").Elements("HPI")
                                  select h).First());

            // Extended is tested first, so three or more chronic diseases win even when Count is
            // small.
            if (int_ChronicDiseasesCount >= 3 || int_HPICount > 3)
            {
                xdoc_HPI.Attribute("Level").Value = "2";
                xdoc_HPI.Attribute("Value").Value = "Extended";
                return;
            }

            // On reaching this test, Count is at most 3 and chronic at most 2, so any positive
            // value of either gives Brief.
            if ((int_HPICount > 0 && int_HPICount < 4) || (int_ChronicDiseasesCount < 3 && int_ChronicDiseasesCount > 0 && int_HPICount <= 3))
            {
                xdoc_HPI.Attribute("Level").Value = "1";
                xdoc_HPI.Attribute("Value").Value = "Brief";
                return;
            }

            // Reached only when both counts are zero or below.
            xdoc_HPI.Attribute("Level").Value = "0";
            xdoc_HPI.Attribute("Value").Value = "";
        }

		/// <summary>
		/// Sets the ROS level from Count and AllOthersNegative, which default to 0 and false when
		/// missing or unparsable. Exactly 1 without the flag gives Pertinent (1). Counts of 2 to 9
		/// without the flag give Extended (2). Ten or more, or the flag at any count below 10, give
		/// Complete (3). Examples: Count 5 and flag false give 2; Count 0 and flag true give 3;
		/// Count 0 and flag false give level 0.
		/// </summary>
		public void CalculateROSLevel()
		{
			int int_ROSCount = 0;
            bool bool_AllOthersNegative = false;

			try
			{
				int_ROSCount = Convert.ToInt32(
                    (from c in xdoc_History.Element("History").Element("ROS").Attributes("Count")
					 select c).First().Value);
			}
			catch
			{
				int_ROSCount = 0;
			}

            // Convert.ToBoolean accepts "True" or "False" in any case. Other text throws and is
            // caught as false.
            try
            {
                bool_AllOthersNegative = Convert.ToBoolean(
                    (from c in xdoc_History.Element("History").Element("ROS").Attributes("AllOthersNegative")
                     select c).First().Value);
            }
            catch
            {
                bool_AllOthersNegative = false;
            }

            // First throws when History has no ROS child. Level and Value must already exist as
            // attributes before they are assigned.
            XElement xdoc_ROS = ((from r in xdoc_History.Element("History").Elements("ROS")
                                  select r).First());

            // Pertinent
            if (int_ROSCount == 1 && bool_AllOthersNegative == false)
			{
				xdoc_ROS.Attribute("Level").Value = "1";
                xdoc_ROS.Attribute("Value").Value = "Pertinent";
				return;
			}

            // Extended
            if (int_ROSCount > 1 && int_ROSCount < 10 && bool_AllOthersNegative == false)
			{
				xdoc_ROS.Attribute("Level").Value = "2";
                xdoc_ROS.Attribute("Value").Value = "Extended";
                return;
			}

            // Complete
            if (int_ROSCount >= 10 || (int_ROSCount < 10 && bool_AllOthersNegative != false))
            {
                xdoc_ROS.Attribute("Level").Value = "3";
                xdoc_ROS.Attribute("Value").Value = "Complete";
                return;
            }

            // Reached only for a Count of 0 or below with the flag unset.
            xdoc_ROS.Attribute("Level").Value = "0";
            xdoc_ROS.Attribute("Value").Value = "";
		}

		/// <summary>
		/// Scores PFSH by how many of the Past, Family and Social areas have a Count above zero,
		/// giving 0 to 3. Zero areas give level 0. Complete (2) needs all three areas, or only two
		/// when _IsExempt is true. Any lower nonzero number of areas gives Pertinent (1). Examples:
		/// exempt with 2 areas gives Complete; not exempt with 2 areas gives Pertinent.
		/// </summary>
		public void CalculatePFSHLevel(bool _IsExempt)
		{
			int int_PFSHCount = 0;
			int int_PastCount = 0;
			int int_FamilyCount = 0;
			int int_SocialCount = 0;

            // Each area's Count defaults to 0 when the area element, its attribute or a numeric
            // value is missing, so absent areas simply do not count.
            try
            {
                int_PastCount = Convert.ToInt32(
                    (from p in xdoc_History.Element("History").Element("PFSH").Element("Past").Attributes("Count")
                     select p).First().Value);
            }
            catch
            {
                int_PastCount = 0;
            }

            try
            {
                int_FamilyCount = Convert.ToInt32(
                     (from f in xdoc_History.Element("History").Element("PFSH").Element("Family").Attributes("Count")
                      select f).First().Value);
            }
            catch
            {
                int_FamilyCount = 0;
            }

            try
            {
                int_SocialCount = Convert.ToInt32(
                     (from s in xdoc_History.Element("History").Element("PFSH").Element("Social").Attributes("Count")
                      select s).First().Value);
            }
            catch
            {
                int_SocialCount = 0;
            }

            try
            {
                XElement xdoc_Temp = ((from e in xdoc_History.Elements("History")
                                       select e).First());
            }
            catch
            {

            }

            // Each area adds at most one however large its count is. Past 5, Family 0 and Social 1
            // give 2.
            if (int_PastCount > 0)
                int_PFSHCount++;
            if (int_FamilyCount > 0)
                int_PFSHCount++;
            if (int_SocialCount > 0)
                int_PFSHCount++;

            // First throws when History has no PFSH element. Its Level and Value attributes must
            // already exist.
            XElement xdoc_PFSH = ((from p in xdoc_History.Element("History").Elements("PFSH")
                                   select p).First());

            if (int_PFSHCount == 0)
            {
                xdoc_PFSH.Attribute("Level").Value = "0";
                xdoc_PFSH.Attribute("Value").Value = "";
                return;
            }

            // && binds tighter than ||, so this reads as (exempt and fewer than 2) or (not exempt
            // and fewer than 3).
            if (_IsExempt && int_PFSHCount < 2 || !_IsExempt && int_PFSHCount < 3)
            {
                xdoc_PFSH.Attribute("Level").Value = "1";
                xdoc_PFSH.Attribute("Value").Value = "Pertinent";
                return;
            }

            xdoc_PFSH.Attribute("Level").Value = "2";
            xdoc_PFSH.Attribute("Value").Value = "Complete";
        }

		/// <summary>
		/// Builds the overall history level (0 to 4) from the HPI, ROS and PFSH levels. Those
		/// levels must already be written by the three methods above. Two groups of service types
		/// skip that grid and instead check a list of required checklist items. _IsInterval changes
		/// the labels and relaxes the PFSH need. Any exception in the body is logged, and the event
		/// is still raised with whatever the History root holds.
		/// </summary>
		public void CalculateHistoryLevel(bool _IsInterval)
		{
            int int_HistoryUnobtainableLevel = 0;
            int int_HPILevel = 0;
            int int_ROSLevel = 0;
            int int_PFSHLevel = 0;
            int int_HistoryLevel = 0;

            try
            {
                XElement xdoc_Temp = ((from h in xdoc_History.Elements("History")
                                       select h).First());

                // PSID is the visit's ServiceTypeID from the shared VisitMasterData entry. It is
                // compared with fixed IDs that switch the scoring to a checklist.
                int PSID = MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").ServiceTypeID;

                // For this service type, the level is Comprehensive (4) only when the IPPE section
                // holds an item for each required ID and at least one item with ID 66 or 67.
                // Otherwise it is level 0. The HPI, ROS and PFSH levels are not used on this path.
                if (PSID == 28003870)
                {
                    string[] str_RequiredItems = new string[] { "43", "44", "45", "48", "54", "55", "59", "60", "61", "62", "65", "68", "69", "70", "71", "74", "102" };
                    // The number of matching IPPEItem elements is compared with the 17 IDs in the
                    // array. Each IPPEItem must carry an ID attribute, or reading it throws and
                    // the catch below logs it.
                    var q1 = from h in xdoc_History.Element("History").Element("IPPE").Elements("IPPEItem") where str_RequiredItems.Contains(h.Attribute("ID").Value) select h;
                    var q2 = from h in xdoc_History.Element("History").Element("IPPE").Elements("IPPEItem") where h.Attribute("ID").Value == "66" || h.Attribute("ID").Value == "67" select h;
                    if (q1.Count() == str_RequiredItems.Count() && q2.Count() > 0)
                    {
                        xdoc_Temp.Attribute("Level").Value = "4";
                        xdoc_Temp.Attribute("Value").Value = "Comprehensive";
                    }
                    else
                    {
                        xdoc_Temp.Attribute("Level").Value = "0";
                        xdoc_Temp.Attribute("Value").Value = "";
                    }

                    // This path raises the event itself and returns, so the event call at the end
                    // of the method does not run a second time for it.
                    if (onHistoryLevelChange != null)
                    {
                        onHistoryLevelChange(new HistoryEventArg { strLevel = xdoc_Temp.Attribute("Value").Value, intLevel = DataConversion.ToInteger(xdoc_Temp.Attribute("Level").Value) });
                    }
                    return;
                }

                // The two AWV service types share one check. The first uses the 19 IDs in eAWV and
                // the second uses the 14 IDs in tAWV. Both also need at least one item from the
                // seven OnlyOneRequired IDs and one from the two OnlyOneRequired2 IDs.
                if (PSID == 28003880 || PSID == 28003890)
                {
                    string[] eAWV = new string[] { "76", "77", "79", "82", "83", "87", "88", "89", "90", "91", "92", "96", "97", "98", "99", "108", "109", "110", "111" };
                    string[] tAWV = new string[14] { "76", "77", "79", "82", "83", "92", "96", "97", "98", "99", "108", "109", "110", "111" };
                    string[] OnlyOneRequired = new string[7] { "101", "103", "104", "105", "106", "107", "113" };
                    string[] OnlyOneRequired2 = new string[2] { "100", "112" };
                    List<string> str_RequiredItems = new List<string>();
                    if (PSID == 28003880) str_RequiredItems = eAWV.ToList();
                    else str_RequiredItems = tAWV.ToList();
                     

                    var q1 = from h in xdoc_History.Element("History").Element("AWV").Elements("AWVItem") where str_RequiredItems.Contains(h.Attribute("ID").Value) select h;
                    bool q2 = xdoc_History.Element("History").Element("AWV").Elements("AWVItem").Where(o => OnlyOneRequired.Contains(o.Attribute("ID").Value)).Any();
                    bool q3 = xdoc_History.Element("History").Element("AWV").Elements("AWVItem").Where(o => OnlyOneRequired2.Contains(o.Attribute("ID").Value)).Any();
                    
                    // A passing check gives Comprehensive (4). If a required ID or either of the
                    // one-of groups is missing, the result is 0 with an empty Value.
                    if (q1.Count() == str_RequiredItems.Count() && q2 != false && q3 != false)
                    {
                        xdoc_Temp.Attribute("Level").Value = "4";
                        xdoc_Temp.Attribute("Value").Value = "Comprehensive";
                    }
                    else
                    {
                        xdoc_Temp.Attribute("Level").Value = "0";
                        xdoc_Temp.Attribute("Value").Value = "";
                    }

                    if (onHistoryLevelChange != null)
                    {
                        onHistoryLevelChange(new HistoryEventArg { strLevel = xdoc_Temp.Attribute("Value").Value, intLevel = DataConversion.ToInteger(xdoc_Temp.Attribute("Level").Value) });
                    }
                    return;

                }

                // The unobtainable flag is read here but applied only after the grid. When it is
                // set, the stored HistoryUnobtainableLevel replaces whatever the grid produced.
                bool historyUnobtainable = DataConversion.ToBoolean(xdoc_Temp.Attribute("HistoryUnobtainable").Value);
                int_HistoryUnobtainableLevel = DataConversion.ToInteger(xdoc_Temp.Attribute("HistoryUnobtainableLevel").Value);

                int_HPILevel = DataConversion.ToInteger(
                    (from h in xdoc_History.Element("History").Element("HPI").Attributes("Level")
                     select h).First().Value);

                int_ROSLevel = DataConversion.ToInteger(
                    (from h in xdoc_History.Element("History").Element("ROS").Attributes("Level")
                     select h).First().Value);

                int_PFSHLevel = DataConversion.ToInteger(
                    (from h in xdoc_History.Element("History").Element("PFSH").Attributes("Level")
                     select h).First().Value);

                // Grid traced with examples. HPI 0 gives 0. HPI 1 gives 1 without ROS and 2 with
                // any ROS. HPI 2 with ROS 0 gives 1, and with ROS 1 gives 2. HPI 2 with ROS 2
                // gives 2 without PFSH and 3 with PFSH or when _IsInterval is true. HPI 2 with ROS
                // 3 gives 4 when _IsInterval is true, otherwise 2, 3 or 4 for PFSH 0, 1 or 2. An
                // HPI level outside 0 to 2 leaves the level at 0.
                if (int_HPILevel == 0)
                    int_HistoryLevel = 0;
                else if (int_HPILevel == 1)
                {
                    if (int_ROSLevel <= 0)
                        int_HistoryLevel = 1;
                    else if (int_ROSLevel > 0)
                        int_HistoryLevel = 2;
                }
                else if (int_HPILevel == 2)
                {
                    if (int_ROSLevel <= 0)
                        int_HistoryLevel = 1;
                    else if (int_ROSLevel == 1)
                        int_HistoryLevel = 2;
                    else if (int_ROSLevel == 2)
                    {
                        // Both ifs run in order, so the second overwrites the 2 with a 3 whenever
                        // PFSH is positive or _IsInterval is true.
                        if(int_PFSHLevel <= 0)
                            int_HistoryLevel = 2;
                        if(int_PFSHLevel > 0 || _IsInterval == true)
                            int_HistoryLevel = 3;
                    }
                    else if (int_ROSLevel == 3)
                    {
                        // _IsInterval is tested before the PFSH levels, so an interval history
                        // with complete ROS reaches 4 whatever the PFSH level is.
                        if (int_PFSHLevel <= 0 && _IsInterval == false)
                            int_HistoryLevel = 2;
                        else if (_IsInterval == true)
                            int_HistoryLevel = 4;
                        else if (int_PFSHLevel == 1)
                            int_HistoryLevel = 3;
                        else if (int_PFSHLevel == 2)
                            int_HistoryLevel = 4;
                    }
                }

                // This override ignores the grid completely and can raise or lower the level.
                if (historyUnobtainable) int_HistoryLevel = int_HistoryUnobtainableLevel;

                // Level is written before the switch, so an out-of-range level keeps its number
                // even though the default branch gives it an empty Value.
                xdoc_Temp.Attribute("Level").Value = int_HistoryLevel.ToString();
                // Interval histories get the same four labels with "Interval History" added, for
                // example "Expanded Interval History" for level 2.
                switch (int_HistoryLevel)
                {
                    case 0:
                        xdoc_Temp.Attribute("Value").Value = "";
                        break;
                    case 1:
                        if (_IsInterval == false)
                            xdoc_Temp.Attribute("Value").Value = "Focused";
                        else
                            xdoc_Temp.Attribute("Value").Value = "Focused Interval History";
                        break;
                    case 2:
                        if (_IsInterval == false)
                            xdoc_Temp.Attribute("Value").Value = "Expanded";
                        else
                            xdoc_Temp.Attribute("Value").Value = "Expanded Interval History";
                        break;
                    case 3:
                        if (_IsInterval == false)
                            xdoc_Temp.Attribute("Value").Value = "Detailed";
                        else
                            xdoc_Temp.Attribute("Value").Value = "Detailed Interval History";
                        break;
                    case 4:
                        if (_IsInterval == false)
                            xdoc_Temp.Attribute("Value").Value = "Comprehensive";
                        else
                            xdoc_Temp.Attribute("Value").Value = "Comprehensive Interval History";
                        break;
                    default:
                        xdoc_Temp.Attribute("Value").Value = "";
                        break;
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine(ex.Message);
                frmError.logException(ex);

            }

      		// The History root is read again here so that handlers get the stored values even
      		// after the catch. If the root itself is missing, First throws here, outside the try.
      		if (onHistoryLevelChange != null)
			{
                XElement xdoc_Temp = ((from h in xdoc_History.Elements("History")
                                       select h).First());
                onHistoryLevelChange(new HistoryEventArg { strLevel = xdoc_Temp.Attribute("Value").Value, intLevel = DataConversion.ToInteger(xdoc_Temp.Attribute("Level").Value) });
			}
		}
        #endregion

        #region Exam
        /// <summary>
        /// Scores one exam type. The method picks the nested Exam element whose ID matches, records
        /// that ID in the root's Current attribute, and applies the rules for that ID. It writes
        /// Value and Level on the nested element and then raises onExamLevelChange. Most rules
        /// apply thresholds in rising order so that the last one met wins. An ID not handled by the
        /// switch leaves the attributes as they were, but the event is still raised.
        /// </summary>
        public void CalculateExam(int _ExamID)
		{
			// First throws InvalidOperationException when no nested Exam has this ID.
			XElement xdoc_Exam = ((from c in xdoc_ExamElements.Element("Exam").Elements("Exam")
								   where c.Attribute("ID").Value == _ExamID.ToString()
								   select c).First());

			IEnumerable<XElement> qExamAreas = from e in xdoc_Exam.Elements("ExamArea")
											   select e;

			xdoc_ExamElements.Element("Exam").Attribute("Current").Value = _ExamID.ToString();

			int int_BodyAreaCount = 0;
			int int_SystemCount = 0;
			Boolean bool_Comprehensive = true;
			int int_Count = 0;
            // This is the Detailed threshold used by the shared branch for IDs 2, 3, 5, 6, 8, 9
            // and 10, and by ID 11. It is 12 items, or 9 for exam ID 9.
            int TotalExamCount = 12;

            if (_ExamID == 9)
                TotalExamCount = 9;

            // Items whose subs attribute is one of these six values count as subsystem items in
            // the case 7 rules.
            string[] subsysids = new string[] { "17", "18", "19", "20", "21", "22" };

			switch (_ExamID)
			{
				// Case 1 uses three figures. Items counts all items across the areas, less one
				// when area 12 holds exactly one item. Systems counts areas that have any item,
				// and Subsystems counts areas with more than one item. Example: 13 items over 3
				// areas, with area 12 not holding a single item, give Items 13 and Systems 3,
				// which is Detailed. First throws when there is no area with ID 12.
				case 1:
					if ((from e in xdoc_Exam.Elements("ExamArea") where e.Attribute("ID").Value == "12" select e).First().Elements("ExamItem").Count() == 1)
						int_BodyAreaCount = qExamAreas.Elements("ExamItem").Count() - 1;
					else
						int_BodyAreaCount = qExamAreas.Elements("ExamItem").Count();

					int_SystemCount = (from e in xdoc_Exam.Elements("ExamArea") where e.Elements("ExamItem").Any() select e).Count();

					int int_Subsystems = (from e in xdoc_Exam.Elements("ExamArea") where e.Elements("ExamItem").Count() > 1 select e).Count();

					string str_Temp = "";
					string str_TempInt = "0";

					if (int_BodyAreaCount > 0)
					{
						str_Temp = "Focused (97)";
						str_TempInt = "1";
					}
					if (int_BodyAreaCount >= 6)
					{
						str_Temp = "Expanded (97)";
						str_TempInt = "2";
					}
					// Detailed needs six areas with more than one item, or at least 12 counted
					// items spread over more than one area.
					if (int_Subsystems >= 6 || (int_BodyAreaCount >= 12 && int_SystemCount > 1))
					{
						str_Temp = "Detailed (97)";
						str_TempInt = "3";
					}
					// Comprehensive needs nine areas with more than one item and more than one
					// counted item, and it overrides the lower levels.
					if (int_Subsystems >= 9 && int_BodyAreaCount > 1)
					{
						str_Temp = "Comprehensive (97)";
						str_TempInt = "4";
					}

					xdoc_Exam.Attribute("Value").Value = str_Temp;
					xdoc_Exam.Attribute("Level").Value = str_TempInt;
					break;
				// Case 4 adds up the items across all areas. Comprehensive is cancelled by any
				// empty area, or by a shaded area whose item count differs from its TotalCount.
				// The thresholds are 1 for Focused, 6 for Expanded and 9 for Detailed. Example: 10
				// items with every shaded area complete and no empty area give Comprehensive; one
				// empty area drops the result to Detailed.
				case 4:
					IEnumerable<XElement> qSystemExams = from se in qExamAreas
														 select se;
					foreach (XElement e in qSystemExams)
					{
						int int_ItemCount = e.Elements("ExamItem").Count();
						XAttribute xa_TotalCount = e.Attribute("TotalCount");

						int_Count += int_ItemCount;

						// Shaded must equal exactly "True". Because of &&, TotalCount is read only
						// for shaded areas, so unshaded areas need not carry it.
						if (e.Attribute("Shaded").Value == "True" && int_ItemCount != DataConversion.ToInteger(xa_TotalCount.Value))
							bool_Comprehensive = false;
						else if (int_ItemCount == 0)
							bool_Comprehensive = false;
					}

					xdoc_Exam.Attribute("Value").Value = "";
					xdoc_Exam.Attribute("Level").Value = "0";

					if (int_Count > 0)
					{
						xdoc_Exam.Attribute("Value").Value = "Focused (97)";
						xdoc_Exam.Attribute("Level").Value = "1";
					}
					if (int_Count >= 6)
					{
						xdoc_Exam.Attribute("Value").Value = "Expanded (97)";
						xdoc_Exam.Attribute("Level").Value = "2";
					}
					if (int_Count >= 9)
					{
						xdoc_Exam.Attribute("Value").Value = "Detailed (97)";
						xdoc_Exam.Attribute("Level").Value = "3";
					}
					if (bool_Comprehensive == true)
					{
						xdoc_Exam.Attribute("Value").Value = "Comprehensive (97)";
						xdoc_Exam.Attribute("Level").Value = "4";
					}
					break;
                // Case 7 works per area. It groups the items whose subs value is in subsysids, and
                // counts the distinct groups across all areas into int_Organ_Comp, where fewer
                // than 4 cancels Comprehensive. Area 14 needs at least four items. Area 13 needs
                // an exam count of 5 or more. Every other area must match its TotalCount exactly.
                // The thresholds are 1 to 5 for Focused, 6 for Expanded and 12 for Detailed.
                case 7:
                    bool_Comprehensive = true;
                    int_Count = 0;
                    int int_Organ = 0;
                    qExamAreas = from e in xdoc_Exam.Elements("ExamArea")
                                                       select e;
                    int int_Organ_Comp = 0;


                    foreach (XElement e in qExamAreas)
                    {
                        int int_SubCount = e.Elements("ExamItem").Count();
                        int int_ExamCount = 0;

                        string str = e.Attribute("ID").Value;
                        XAttribute xa_TotalCount;

                        // Every ExamArea in this exam must carry a subs attribute, because its
                        // Value is read here. Every ExamItem also needs a subs attribute for the
                        // filters below.
                        string[] subs = e.Attribute("subs").Value.Split(',');

                        for (int i = 0; i < subs.Length; i++)
                        {
                            string[] subSys = subs[i].Split(':');
                        }


                        xa_TotalCount = e.Attribute("TotalCount");

                        // Example: items with subs 17, 17 and 18 form two groups, one of two items
                        // and one of one item.
                        var qExamItemGroups = from o in e.Elements("ExamItem").Where(o => subsysids.Contains(o.Attribute("subs").Value)) group o by o.Attribute("subs").Value into sub select sub;

                        // For area 13, the exam count is the number of subsystem groups that hold
                        // exactly four items. Groups of 4 and 3 items give 1. Other areas use
                        // their raw item count.
                        if (str == "13")
                            int_ExamCount = qExamItemGroups.Where(o => o.Count() == 4).Count();
                        else
                            int_ExamCount = int_SubCount;

                        int_Organ_Comp += qExamItemGroups.Count();
                        int_Organ += e.Elements("ExamItem").Where(o => subsysids.Contains(o.Attribute("subs").Value)).Count();
                        // Items whose subs is "13" add to the exam count in every area. They are
                        // added after the count above is chosen.
                        int_ExamCount += e.Elements("ExamItem").Where(o => o.Attribute("subs").Value == "13").Count();

                        // Area 14 is judged only on its raw item count, needing 4 or more. Its
                        // TotalCount is not consulted.
                        if (str == "14")
                        {
                            if (int_SubCount < 4)
                                bool_Comprehensive = false;
                        }
                        else if (int_ExamCount != Convert.ToInt32(xa_TotalCount.Value) && e.Attribute("ID").Value != "13")
                            bool_Comprehensive = false;
                        else if (e.Attribute("ID").Value == "13" && int_ExamCount < 5)
                            bool_Comprehensive = false;
                        int_Count += int_SubCount;

                    }



                    if (int_Organ_Comp < 4)
                    {
                        bool_Comprehensive = false;
                    }

                    xdoc_Exam.Attribute("Value").Value = "";
                    xdoc_Exam.Attribute("Level").Value = "0";

                    // Comprehensive is applied last, so it overrides these thresholds even for
                    // small counts.
                    if (int_Count > 0 && int_Count < 6)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Focused (97)";
                        xdoc_Exam.Attribute("Level").Value = "1";
                    }
                    if (int_Count >= 6)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Expanded (97)";
                        xdoc_Exam.Attribute("Level").Value = "2";
                    }
                    if (int_Count >= 12)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Detailed (97)";
                        xdoc_Exam.Attribute("Level").Value = "3";
                    }
                    if (bool_Comprehensive == true)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Comprehensive (97)";
                        xdoc_Exam.Attribute("Level").Value = "4";
                    }




                    break;
                // Case 12 reads only the first ExamArea. It counts items by their Category
                // attribute and uses the exam's Clarifier attribute. Order: Comprehensive for any
                // system with "Complete", or for 8 or more systems. Then, with "Limited", 5 or
                // more items give Expanded. With "Extended", 2 to 4 give Detailed. Exactly 1 gives
                // Focused. Otherwise 2 to 4 give Expanded and 5 or more give Detailed. Example: 3
                // body areas and 2 systems with Clarifier "Limited" give Expanded, and give
                // Detailed with any Clarifier other than "Limited", "Extended" or "Complete".
                case 12:
                    {
                        string str_Temp2 = "";
                        int int_OrganCount = 0;
                        int_BodyAreaCount = 0;

                        int_BodyAreaCount = (from b in (from e in xdoc_Exam.Element("ExamArea").Elements("ExamItem")
                                                        where e.Attribute("Category").Value == "Body Area"
                                                        select e)
                                             select b).Count();
                        int_SystemCount = (from o in (from e in xdoc_Exam.Element("ExamArea").Elements("ExamItem")
                                                      where e.Attribute("Category").Value == "Organ System"
                                                      select e)
                                           select o).Count();
                        // Body areas and organ systems are added into one count for the 1, 2 to 4
                        // and 5-or-more bands, while the 8-system test uses systems alone.
                        int_OrganCount = int_BodyAreaCount + int_SystemCount;
                        str_Temp2 = xdoc_Exam.Attribute("Clarifier").Value;

                        xdoc_Exam.Attribute("Value").Value = "";
                        xdoc_Exam.Attribute("Level").Value = "0";

                        if ((int_SystemCount > 0 && str_Temp2 == "Complete") || int_SystemCount >= 8)
                        {
                            xdoc_Exam.Attribute("Value").Value = "Comprehensive (95)";
                            xdoc_Exam.Attribute("Level").Value = "4";
                        }
                        else if (int_OrganCount >= 5 && int_SystemCount < 8 && str_Temp2 == "Limited")
                        {
                            xdoc_Exam.Attribute("Value").Value = "Expanded (95)";
                            xdoc_Exam.Attribute("Level").Value = "2";
                        }
                        else if (int_OrganCount > 1 && int_OrganCount < 5 && str_Temp2 == "Extended")
                        {
                            xdoc_Exam.Attribute("Value").Value = "Detailed (95)";
                            xdoc_Exam.Attribute("Level").Value = "3";
                        }
                        else if (int_OrganCount == 1)
                        {
                            xdoc_Exam.Attribute("Value").Value = "Focused (95)";
                            xdoc_Exam.Attribute("Level").Value = "1";
                        }
                        else if (int_OrganCount > 1 && int_OrganCount < 5)
                        {
                            xdoc_Exam.Attribute("Value").Value = "Expanded (95)";
                            xdoc_Exam.Attribute("Level").Value = "2";
                        }
                        else if (int_OrganCount >= 5 && int_SystemCount < 8)
                        {
                            xdoc_Exam.Attribute("Value").Value = "Detailed (95)";
                            xdoc_Exam.Attribute("Level").Value = "3";
                        }
                        else
                        {
                            xdoc_Exam.Attribute("Value").Value = "";
                            xdoc_Exam.Attribute("Level").Value = "0";
                        }
                    }
                    break;
                // Case 13 counts only Body Area items in the first area. Detailed is 2 to 4 with
                // "Extended", or 5 or more with any Clarifier except "Limited". Expanded is 2 to 4
                // otherwise, or 5 or more with "Limited". Focused is exactly 1, or none at all
                // with "Limited". Example: 6 body areas with "Limited" give Expanded.
                case 13:
                    {
                        string str_Temp2 = "";
                        int int_OrganCount = 0;
                        int_OrganCount = (from o in (from e in xdoc_Exam.Element("ExamArea").Elements("ExamItem")
                                                     where e.Attribute("Category").Value == "Body Area"
                                                     select e)
                                          select o).Count();
                        str_Temp2 = xdoc_Exam.Attribute("Clarifier").Value;

                        xdoc_Exam.Attribute("Value").Value = "";
                        xdoc_Exam.Attribute("Level").Value = "0";

                        // && binds tighter than ||, so the second half reads as (5 or more and not
                        // "Limited").
                        if ((int_OrganCount > 1 && int_OrganCount < 5 && str_Temp2 == "Extended") || int_OrganCount >= 5 && str_Temp2 != "Limited")
                        {
                            xdoc_Exam.Attribute("Value").Value = "Detailed (95)";
                            xdoc_Exam.Attribute("Level").Value = "3";
                        }
                        else if ((int_OrganCount > 1 && int_OrganCount < 5) || int_OrganCount >= 5 && str_Temp2 == "Limited")
                        {
                            xdoc_Exam.Attribute("Value").Value = "Expanded (95)";
                            xdoc_Exam.Attribute("Level").Value = "2";
                        }
                        else if ((str_Temp2 == "Limited" && int_OrganCount == 0) || int_OrganCount == 1)
                        {
                            xdoc_Exam.Attribute("Value").Value = "Focused (95)";
                            xdoc_Exam.Attribute("Level").Value = "1";
                        }
                        else
                        {
                            xdoc_Exam.Attribute("Value").Value = "";
                            xdoc_Exam.Attribute("Level").Value = "0";
                        }
                    }
                    break;
                // Case 14 counts only Organ System items in the first area. It follows the case 13
                // bands, and also gives Comprehensive for 8 or more systems, or for any system
                // with "Complete". Because 8 or more is handled first, the Detailed and Expanded
                // bands stop at 7. Example: 6 systems with "Extended" give Detailed.
                case 14:
                    {
                        string str_Temp2 = "";
                        int int_OrganCount = 0;
                        
                        int_OrganCount = (from o in (from e in xdoc_Exam.Element("ExamArea").Elements("ExamItem")
                                                     where e.Attribute("Category").Value == "Organ System"
                                                     select e)
                                          select o).Count();
                        str_Temp2 = xdoc_Exam.Attribute("Clarifier").Value;

                        xdoc_Exam.Attribute("Value").Value = "";
                        xdoc_Exam.Attribute("Level").Value = "0";

                        if ((int_OrganCount > 0 && str_Temp2 == "Complete") || int_OrganCount >= 8)
                        {
                            xdoc_Exam.Attribute("Value").Value = "Comprehensive (95)";
                            xdoc_Exam.Attribute("Level").Value = "4";
                        }
                        else if ((int_OrganCount > 1 && int_OrganCount < 5 && str_Temp2 == "Extended") || (int_OrganCount >= 5 && int_OrganCount < 8 && str_Temp2 != "Limited"))
                        {
                            xdoc_Exam.Attribute("Value").Value = "Detailed (95)";
                            xdoc_Exam.Attribute("Level").Value = "3";
                        }
                        else if ((int_OrganCount > 1 && int_OrganCount < 5) || (int_OrganCount >= 5 && int_OrganCount < 8 && str_Temp2 == "Limited"))
                        {
                            xdoc_Exam.Attribute("Value").Value = "Expanded (95)";
                            xdoc_Exam.Attribute("Level").Value = "2";
                        }
                        else if ((str_Temp2 == "Limited" && int_OrganCount == 0) || int_OrganCount == 1)
                        {
                            xdoc_Exam.Attribute("Value").Value = "Focused (95)";
                            xdoc_Exam.Attribute("Level").Value = "1";
                        }
                        else
                        {
                            xdoc_Exam.Attribute("Value").Value = "";
                            xdoc_Exam.Attribute("Level").Value = "0";
                        }
                    }
                    break;
                // This branch uses the case 4 rules, but the Detailed threshold is TotalExamCount.
                // Example: 9 items give Detailed for exam 9 and only Expanded for exam 2, which
                // needs 12. Comprehensive still overrides the thresholds when every shaded area is
                // complete and no area is empty.
                case 2:
                case 3:
                case 5:
                case 6:
                case 8:
                case 9:
                case 10:
                    bool_Comprehensive = true;
                    int_Count = 0;

                    qExamAreas = from e in xdoc_Exam.Elements("ExamArea")
                                 select e;

                    foreach (XElement e in qExamAreas)
                    {
                        int int_SubCount = e.Elements("ExamItem").Count();
                        XAttribute xa_TotalCount = e.Attribute("TotalCount");

                        int_Count += int_SubCount;

                        if (e.Attribute("Shaded").Value == "True" && int_SubCount != Convert.ToInt32(xa_TotalCount.Value))
                            bool_Comprehensive = false;
                        else if (int_SubCount == 0)
                            bool_Comprehensive = false;
                    }

                    xdoc_Exam.Attribute("Value").Value = "";
                    xdoc_Exam.Attribute("Level").Value = "0";

                    if (int_Count > 0)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Focused (97)";
                        xdoc_Exam.Attribute("Level").Value = "1";
                    }
                    if (int_Count >= 6)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Expanded (97)";
                        xdoc_Exam.Attribute("Level").Value = "2";
                    }
                    if (int_Count >= TotalExamCount)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Detailed (97)";
                        xdoc_Exam.Attribute("Level").Value = "3";
                    }
                    if (bool_Comprehensive == true)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Comprehensive (97)";
                        xdoc_Exam.Attribute("Level").Value = "4";
                    }
                    break;

                // Case 11 follows the same thresholds, but area 14 is judged differently. It is
                // expected to total 3. One point comes when at least 8 items across all areas have
                // subs "25", and one more comes for each item across all areas with subs "14".
                // Example: 8 items with subs 25 and 2 with subs 14 give 3, which matches.
                case 11:
                    bool_Comprehensive = true;
                    int_Count = 0;                    

                    foreach (XElement e in qExamAreas)
                    {
                        int int_SubCount = e.Elements("ExamItem").Count();
                        int int_ExamCount = 0;

                        // The raw item count is added before area 14 replaces int_SubCount, so
                        // area 14's items still count toward the Focused, Expanded and Detailed
                        // thresholds.
                        int_Count += int_SubCount;

                        if (e.Attribute("ID").Value == "14")
                        {
                            int_ExamCount = 3;
                            int int_CoreExams = (from o in qExamAreas.Elements("ExamItem") where o.Attribute("subs").Value =="25" select o).Count() >= 8 ? 1 : 0;
                            int_SubCount = int_CoreExams;
                            int_SubCount += (from o in qExamAreas.Elements("ExamItem") where o.Attribute("subs").Value == "14" select o).Count();
                        }
                        else
                        {
                            int_ExamCount = Convert.ToInt32(e.Attribute("TotalCount").Value);
                        }

                        // As in the other branches, a shaded mismatch or a zero count cancels
                        // Comprehensive.
                        if (e.Attribute("Shaded").Value == "True" && int_SubCount != int_ExamCount)
                            bool_Comprehensive = false;
                        else if (int_SubCount == 0)
                            bool_Comprehensive = false;
                    }

                    xdoc_Exam.Attribute("Value").Value = "";
                    xdoc_Exam.Attribute("Level").Value = "0";

                    if (int_Count > 0)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Focused (97)";
                        xdoc_Exam.Attribute("Level").Value = "1";
                    }
                    if (int_Count >= 6)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Expanded (97)";
                        xdoc_Exam.Attribute("Level").Value = "2";
                    }
                    if (int_Count >= TotalExamCount)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Detailed (97)";
                        xdoc_Exam.Attribute("Level").Value = "3";
                    }
                    if (bool_Comprehensive == true)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Comprehensive (97)";
                        xdoc_Exam.Attribute("Level").Value = "4";
                    }
                    break;

                // Case 15 has only two outcomes. Seven or more items in the first area give
                // "Comprehensive", with no year suffix. Anything less gives level 0. ElementAt(0)
                // throws when the exam has no areas.
                case 15:

                    xdoc_Exam.Attribute("Value").Value = "";
                    xdoc_Exam.Attribute("Level").Value = "0";
                    if(qExamAreas.ElementAt(0).Elements("ExamItem").Count() >= 7)
                    {
                        xdoc_Exam.Attribute("Value").Value = "Comprehensive";
                        xdoc_Exam.Attribute("Level").Value = "4";
                    }
                    else
                    {
                        xdoc_Exam.Attribute("Value").Value = "";
                        xdoc_Exam.Attribute("Level").Value = "0";
                    }
                    break;
			}

			// Handlers get the values just written to the nested Exam element, not the root Exam
			// Level that GetSelectedExamLevel reads.
			if (onExamLevelChange != null)
			{
				onExamLevelChange(new ExamEventArg { strLevel = xdoc_Exam.Attribute("Value").Value, intLevel = DataConversion.ToInteger(xdoc_Exam.Attribute("Level").Value) });
			}
		}

        #endregion

        #region Decision
        /// <summary>
        /// Builds a weighted CMS diagnosis score from the DiagnosisItem elements. Items with IDs 1
        /// and 2 add their numeric text. ID 3 adds twice its text. ID 4 adds 3 and ID 5 adds 4 just
        /// by being present. Only the first item for each ID counts. The score maps to levels: 0
        /// gives none, 1 Minimal, 2 Limited, 3 Moderate, above 3 Extensive. Example: ID 1 with text
        /// "1" and ID 3 with text "1" give 3, Moderate. No event is raised;
        /// CalculateCMSDecisionLevel reads the result.
        /// </summary>
        public void CalculateCMSDiagnosisManagementOptions()
		{
            XElement xe_Temp = xdoc_Decision.Element("Decision").Element("CMS").Element("Diagnosis");
            XElement xe = null;
			int int_Count = 0;

            IEnumerable<XElement> qDiagnosisItems = from s in xdoc_Decision.Element("Decision").Element("CMS").Element("Diagnosis").Elements("DiagnosisItem")
                                                    where s.Attribute("ID").Value == "1"
												    select s;
			if (qDiagnosisItems.Any())
			{
                xe = qDiagnosisItems.First();
                // Convert.ToInt32 on the element text throws on empty or non-numeric text, and
                // nothing here catches it.
                int_Count += Convert.ToInt32(xe.Value);
			}

            qDiagnosisItems = from s in xdoc_Decision.Element("Decision").Element("CMS").Element("Diagnosis").Elements("DiagnosisItem")
                              where s.Attribute("ID").Value == "2"
                              select s;
            if (qDiagnosisItems.Any())
            {
                xe = qDiagnosisItems.First();
                int_Count += Convert.ToInt32(xe.Value);
            }

            qDiagnosisItems = from s in xdoc_Decision.Element("Decision").Element("CMS").Element("Diagnosis").Elements("DiagnosisItem")
                              where s.Attribute("ID").Value == "3"
                              select s;
            if (qDiagnosisItems.Any())
            {
                xe = qDiagnosisItems.First();
                int_Count += Convert.ToInt32(xe.Value) * 2;
            }

            qDiagnosisItems = from s in xdoc_Decision.Element("Decision").Element("CMS").Element("Diagnosis").Elements("DiagnosisItem")
                              where s.Attribute("ID").Value == "4"
                              select s;
            if (qDiagnosisItems.Any())
            {
                xe = qDiagnosisItems.First();
                // For IDs 4 and 5 the element text is never read, so their weight stays fixed
                // whatever value they hold.
                int_Count += 3;
            }

            qDiagnosisItems = from s in xdoc_Decision.Element("Decision").Element("CMS").Element("Diagnosis").Elements("DiagnosisItem")
                              where s.Attribute("ID").Value == "5"
                              select s;
            if (qDiagnosisItems.Any())
            {
                xe = qDiagnosisItems.First();
                int_Count += 4;
            }

			if (int_Count == 0)
			{
                xe_Temp.Attribute("Level").Value = "0";
                xe_Temp.Attribute("Value").Value = "";
				return;
			}

            if (int_Count == 1)
			{
                xe_Temp.Attribute("Level").Value = "1";
                xe_Temp.Attribute("Value").Value = "Minimal";
				return;
			}

            if (int_Count == 2)
			{
                xe_Temp.Attribute("Level").Value = "2";
                xe_Temp.Attribute("Value").Value = "Limited";
                return;
			}

            if (int_Count == 3)
			{
                xe_Temp.Attribute("Level").Value = "3";
                xe_Temp.Attribute("Value").Value = "Moderate";
                return;
			}

            if (int_Count > 3)
			{
                xe_Temp.Attribute("Level").Value = "4";
                xe_Temp.Attribute("Value").Value = "Extensive";
                return;
            }

            // Reached only when the weighted sum is negative.
            xe_Temp.Attribute("Level").Value = "0";
            xe_Temp.Attribute("Value").Value = "";
		}

		/// <summary>
		/// Adds the numeric text of every ComplexityItem and maps the sum with the same 0, 1, 2, 3
		/// and above-3 bands as the diagnosis score. Example: items "1" and "2" give 3, Moderate.
		/// int.Parse throws on any empty or non-numeric item, and an empty list sums to 0.
		/// </summary>
		public void CalculateCMSAmountComplexityOfData()
		{
            IEnumerable<XElement> DataCounter = from s in xdoc_Decision.Element("Decision").Element("CMS").Element("Complexity").Elements("ComplexityItem")
                                     select s;
            int DataCount = DataCounter.Sum(c => int.Parse(c.Value));

            XElement xe_Temp = xdoc_Decision.Element("Decision").Element("CMS").Element("Complexity");

            if (DataCount == 0)
			{
                xe_Temp.Attribute("Level").Value = "0";
                xe_Temp.Attribute("Value").Value = "";
                return;
			}

            if (DataCount == 1)
			{
                xe_Temp.Attribute("Level").Value = "1";
                xe_Temp.Attribute("Value").Value = "Minimal";
                return;
			}

            if (DataCount == 2)
			{
                xe_Temp.Attribute("Level").Value = "2";
                xe_Temp.Attribute("Value").Value = "Limited";
                return;
			}

            if (DataCount == 3)
			{
                xe_Temp.Attribute("Level").Value = "3";
                xe_Temp.Attribute("Value").Value = "Moderate";
                return;
			}

            if (DataCount > 3)
			{
                xe_Temp.Attribute("Level").Value = "4";
                xe_Temp.Attribute("Value").Value = "Extensive";
                return;
            }

            xe_Temp.Attribute("Level").Value = "0";
            xe_Temp.Attribute("Value").Value = "";
		}

        /// <summary>
        /// Unlike the CMS diagnosis, this reads a ready-made DiagnosisCount attribute instead of
        /// summing items. Level 3 is labelled "Multiple" rather than "Moderate". A count of 5, for
        /// example, gives level 4, Extensive.
        /// </summary>
        public void CalculateTrailblazerDiagnosis()
        {
            int int_Count = DataConversion.ToInteger(xdoc_Decision.Element("Decision").Element("Trailblazer").Element("Diagnosis").Attribute("DiagnosisCount").Value);
            XElement xe_Temp = xdoc_Decision.Element("Decision").Element("Trailblazer").Element("Diagnosis");

            if (int_Count == 0)
            {
                xe_Temp.Attribute("Level").Value = "0";
                xe_Temp.Attribute("Value").Value = "";
                return;
            }

            if (int_Count == 1)
            {
                xe_Temp.Attribute("Level").Value = "1";
                xe_Temp.Attribute("Value").Value = "Minimal";
                return;
            }

            if (int_Count == 2)
            {
                xe_Temp.Attribute("Level").Value = "2";
                xe_Temp.Attribute("Value").Value = "Limited";
                return;
            }

            if (int_Count == 3)
            {
                xe_Temp.Attribute("Level").Value = "3";
                xe_Temp.Attribute("Value").Value = "Multiple";
                return;
            }

            if (int_Count > 3)
            {
                xe_Temp.Attribute("Level").Value = "4";
                xe_Temp.Attribute("Value").Value = "Extensive";
                return;
            }

            xe_Temp.Attribute("Level").Value = "0";
            xe_Temp.Attribute("Value").Value = "";

        }

        /// <summary>
        /// Adds the numeric text of the ManagementItem elements and maps the sum with the 0, 1, 2,
        /// 3 and above-3 bands. Example: items "2" and "2" give 4, Extensive. Non-numeric text
        /// makes int.Parse throw.
        /// </summary>
        public void CalculateTrailblazerManagementOptions()
        {
            IEnumerable<XElement> DataCounter = from s in xdoc_Decision.Element("Decision").Element("Trailblazer").Element("Management").Elements("ManagementItem")
                                                select s;
            int ManagementCount = DataCounter.Sum(c => int.Parse(c.Value));

            XElement xe_Temp = xdoc_Decision.Element("Decision").Element("Trailblazer").Element("Management");

            if (ManagementCount == 0)
            {
                xe_Temp.Attribute("Level").Value = "0";
                xe_Temp.Attribute("Value").Value = "";
                return;
            }

            if (ManagementCount == 1)
            {
                xe_Temp.Attribute("Level").Value = "1";
                xe_Temp.Attribute("Value").Value = "Minimal";
                return;
            }

            if (ManagementCount == 2)
            {
                xe_Temp.Attribute("Level").Value = "2";
                xe_Temp.Attribute("Value").Value = "Limited";
                return;
            }

            if (ManagementCount == 3)
            {
                xe_Temp.Attribute("Level").Value = "3";
                xe_Temp.Attribute("Value").Value = "Multiple";
                return;
            }

            if (ManagementCount > 3)
            {
                xe_Temp.Attribute("Level").Value = "4";
                xe_Temp.Attribute("Value").Value = "Extensive";
                return;
            }

            xe_Temp.Attribute("Level").Value = "0";
            xe_Temp.Attribute("Value").Value = "";
        }

        /// <summary>
        /// Works the same way for the DataItem elements: the sum of their numeric text gives levels
        /// 0 to 4, with level 3 labelled "Multiple". Example: a single item "3" gives Multiple.
        /// </summary>
        public void CalculateTrailblazerDataReviewed()
        {
            IEnumerable<XElement> DataCounter = from s in xdoc_Decision.Element("Decision").Element("Trailblazer").Element("Data").Elements("DataItem")
                                                select s;
            int DataCount = DataCounter.Sum(c => int.Parse(c.Value));

            XElement xe_Temp = xdoc_Decision.Element("Decision").Element("Trailblazer").Element("Data");

            if (DataCount == 0)
            {
                xe_Temp.Attribute("Level").Value = "0";
                xe_Temp.Attribute("Value").Value = "";
                return;
            }

            if (DataCount == 1)
            {
                xe_Temp.Attribute("Level").Value = "1";
                xe_Temp.Attribute("Value").Value = "Minimal";
                return;
            }

            if (DataCount == 2)
            {
                xe_Temp.Attribute("Level").Value = "2";
                xe_Temp.Attribute("Value").Value = "Limited";
                return;
            }

            if (DataCount == 3)
            {
                xe_Temp.Attribute("Level").Value = "3";
                xe_Temp.Attribute("Value").Value = "Multiple";
                return;
            }

            if (DataCount > 3)
            {
                xe_Temp.Attribute("Level").Value = "4";
                xe_Temp.Attribute("Value").Value = "Extensive";
                return;
            }

            xe_Temp.Attribute("Level").Value = "0";
            xe_Temp.Attribute("Value").Value = "";
        }

        /// <summary>
        /// Sets the Risk level of the chosen scheme to the highest RiskItem Level found under
        /// Presenting, Diagnostic or Management. A section with no child elements counts as 0.
        /// Example: Presenting items at 1 and 2, no Diagnostic items, and Management at 3 give 3,
        /// Moderate. Levels above 4 fall through to level 0.
        /// </summary>
        public void CalculateMDMRisk(MDMType mdm_Type)
		{
            int int_HighestRisk = 0;

            string str_MDMType = "";
            switch (mdm_Type)
            {
                case MDMType.CMS:
                    str_MDMType = "CMS";
                    break;
                case MDMType.Trailblazer:
                    str_MDMType = "Trailblazer";
                    break;
            }

            XElement xe_Presenting = xdoc_Decision.Element("Decision").Element(str_MDMType).Element("Risk").Element("Presenting");
            XElement xe_Dianostic = xdoc_Decision.Element("Decision").Element(str_MDMType).Element("Risk").Element("Diagnostic");
            XElement xe_Management = xdoc_Decision.Element("Decision").Element(str_MDMType).Element("Risk").Element("Management");

            int int_PresentingRiskLevel = 0;
            // HasElements is true for any child element, so a section with children is expected to
            // hold RiskItem children with numeric Level attributes, because Max over no values or
            // int.Parse on bad text throws.
            if (xe_Presenting.HasElements)
                int_PresentingRiskLevel = xe_Presenting.Elements("RiskItem").Max(r => int.Parse(r.Attribute("Level").Value));

            int int_DiagnosticRiskLevel = 0;
            if (xe_Dianostic.HasElements)
                int_DiagnosticRiskLevel = xe_Dianostic.Elements("RiskItem").Max(r => int.Parse(r.Attribute("Level").Value));

            int int_ManagementRiskLevel = 0;
            if (xe_Management.HasElements)
                int_ManagementRiskLevel = xe_Management.Elements("RiskItem").Max(r => int.Parse(r.Attribute("Level").Value));

			int_HighestRisk = int_PresentingRiskLevel;
			if (int_DiagnosticRiskLevel > int_HighestRisk)
				int_HighestRisk = int_DiagnosticRiskLevel;
			if (int_ManagementRiskLevel > int_HighestRisk)
				int_HighestRisk = int_ManagementRiskLevel;

            XElement xe_Risk = xdoc_Decision.Element("Decision").Element(str_MDMType).Element("Risk");

            if (int_HighestRisk == 0)
			{
                xe_Risk.Attribute("Level").Value = "0";
                xe_Risk.Attribute("Value").Value = "";
                return;
			}

            if (int_HighestRisk == 1)
			{
                xe_Risk.Attribute("Level").Value = "1";
                xe_Risk.Attribute("Value").Value = "Minimal";
                return;
			}

            if (int_HighestRisk == 2)
			{
                xe_Risk.Attribute("Level").Value = "2";
                xe_Risk.Attribute("Value").Value = "Low";
                return;
			}

            if (int_HighestRisk == 3)
			{
                xe_Risk.Attribute("Level").Value = "3";
                xe_Risk.Attribute("Value").Value = "Moderate";
                return;
			}

            if (int_HighestRisk == 4)
			{
                xe_Risk.Attribute("Level").Value = "4";
                xe_Risk.Attribute("Value").Value = "High";
                return;
            }

            xe_Risk.Attribute("Level").Value = "0";
            xe_Risk.Attribute("Value").Value = "";
		}

        /// <summary>
        /// Combines the four Trailblazer levels by sorting them in descending order and taking the
        /// second value, which is the highest level reached by at least two of the four. Example:
        /// Diagnosis 4, Management 2, Data 3 and Risk 1 sort to 4, 3, 2, 1, giving 3, Moderate
        /// Complexity. The four lower methods must run first, because this only reads their Level
        /// attributes.
        /// </summary>
        public void CalculateTrailblazerDecisionLevel()
        {
            XElement xe_Trailblazer = xdoc_Decision.Element("Decision").Element("Trailblazer");

            int int_Diagnosis = DataConversion.ToInteger(xe_Trailblazer.Element("Diagnosis").Attribute("Level").Value);
            int int_Management = DataConversion.ToInteger(xe_Trailblazer.Element("Management").Attribute("Level").Value);
			int int_Data = DataConversion.ToInteger(xe_Trailblazer.Element("Data").Attribute("Level").Value);
			int int_Risk = DataConversion.ToInteger(xe_Trailblazer.Element("Risk").Attribute("Level").Value);

            int[] arr_Levels = (from o in new int[] { int_Diagnosis, int_Management, int_Data, int_Risk } orderby o descending select o).ToArray();
			
			int int_DecisionLevel = arr_Levels[1];

			if (int_DecisionLevel == 0)
			{
                xe_Trailblazer.Attribute("Level").Value = "0";
                xe_Trailblazer.Attribute("Value").Value = "";
			}
			else if (int_DecisionLevel == 1)
			{
                xe_Trailblazer.Attribute("Level").Value = "1";
                xe_Trailblazer.Attribute("Value").Value = "Straightforward";
			}
			else if (int_DecisionLevel == 2)
			{
                xe_Trailblazer.Attribute("Level").Value = "2";
                xe_Trailblazer.Attribute("Value").Value = "Low Complexity";
			}
			else if (int_DecisionLevel == 3)
			{
                xe_Trailblazer.Attribute("Level").Value = "3";
                xe_Trailblazer.Attribute("Value").Value = "Moderate Complexity";
			}
			else if (int_DecisionLevel == 4)
			{
                xe_Trailblazer.Attribute("Level").Value = "4";
                xe_Trailblazer.Attribute("Value").Value = "High Complexity";
			}
			else
			{
                xe_Trailblazer.Attribute("Level").Value = "0";
                xe_Trailblazer.Attribute("Value").Value = "";
			}

			// The event is tagged "Trailblazer", so handlers can tell it apart from the CMS
			// result, which is tagged "MDM".
			if (onDecisionLevelChange != null)
			{
                onDecisionLevelChange(
                    new DescisionEventArg
                    {
                        strLevel = xe_Trailblazer.Attribute("Value").Value, 
                        intLevel = DataConversion.ToInteger(xe_Trailblazer.Attribute("Level").Value),
                        strDecisionType = "Trailblazer"
                    });
			}			
		}

		/// <summary>
		/// Takes the middle of the three CMS levels (Diagnosis, Complexity, Risk), meaning the
		/// level reached by at least two of them. Examples: 3, 1 and 2 give 2, Low Complexity; 4, 4
		/// and 0 give 4. CalculateCMSDiagnosisManagementOptions, CalculateCMSAmountComplexityOfData
		/// and CalculateMDMRisk(CMS) must run first.
		/// </summary>
		public void CalculateCMSDecisionLevel()
		{
            XElement xe_CMS = xdoc_Decision.Element("Decision").Element("CMS");

			int int_Diagnosis = DataConversion.ToInteger(xe_CMS.Element("Diagnosis").Attribute("Level").Value);
			int int_CoD = DataConversion.ToInteger(xe_CMS.Element("Complexity").Attribute("Level").Value);
			int int_Risk = DataConversion.ToInteger(xe_CMS.Element("Risk").Attribute("Level").Value);

			int[] arr_Levels = (from o in new int[] { int_Diagnosis, int_CoD, int_Risk } orderby o descending select o).ToArray();
			int int_DecisionLevel = arr_Levels[1];

			if (int_DecisionLevel == 0)
			{
                xe_CMS.Attribute("Level").Value = "0";
                xe_CMS.Attribute("Value").Value = "";
			}
			else if (int_DecisionLevel == 1)
			{
                xe_CMS.Attribute("Level").Value = "1";
                xe_CMS.Attribute("Value").Value = "Straightforward";
			}
			else if (int_DecisionLevel == 2)
			{
                xe_CMS.Attribute("Level").Value = "2";
                xe_CMS.Attribute("Value").Value = "Low Complexity";
			}
			else if (int_DecisionLevel == 3)
			{
                xe_CMS.Attribute("Level").Value = "3";
                xe_CMS.Attribute("Value").Value = "Moderate Complexity";
			}
			else if (int_DecisionLevel == 4)
			{
                xe_CMS.Attribute("Level").Value = "4";
                xe_CMS.Attribute("Value").Value = "High Complexity";
			}
			else
			{
                xe_CMS.Attribute("Level").Value = "0";
                xe_CMS.Attribute("Value").Value = "";
			}

			if (onDecisionLevelChange != null)
			{
                onDecisionLevelChange(
                    new DescisionEventArg
                    {
                        strLevel = xe_CMS.Attribute("Value").Value, 
                        intLevel = DataConversion.ToInteger(xe_CMS.Attribute("Level").Value),
                        strDecisionType = "MDM"
                    });
			}			
        }
        #endregion


        /// <summary>
        /// Builds one add-on fragment, "Code" + "x" + multiplier. The multiplier is 1 plus the
        /// number of whole Interval steps by which time exceeds MinimumInterval, capped at
        /// MaximumMultiplier when that is positive. Example: minimum 30, interval 15 and time 62
        /// give 1 + 32/15 = 3, so "Codex3", or x2 with a cap of 2. Integer division rounds toward
        /// zero, so time 20 gives 1 + (-10/15) = 1. An Interval of 0 leaves x1.
        /// </summary>
        string getCodeFragment(clsAddonData theAddon, int time)
        {
            int mul = 1;
            string str = "";

            if (theAddon.Interval > 0)
                mul += (time - theAddon.MinimumInterval) / theAddon.Interval;

            if (mul > theAddon.MaximumMultiplier && theAddon.MaximumMultiplier > 0)
            {
                mul = theAddon.MaximumMultiplier;
            }

            return str + theAddon.Code + "x" + mul;
        }

        /// <summary>
        /// Chooses the visit's code. Two flags can hand the work to an overload. Otherwise the
        /// method loads the cached code and add-on tables, works out the patient's age, and takes
        /// the history, exam and decision levels from their shared entries. It filters the codes by
        /// date, service type, age, status, key components, answers and time, and adds a time-based
        /// candidate. The highest candidate is chosen, add-on fragments are appended, and the
        /// result goes to the label and onEmLevelChange.
        /// </summary>
        public void CalculateCPTCode()
        {
            // DataExists is checked first so that GetData runs only for entries that exist. The
            // assigned-code flag wins over the MDM flag. Neither overload raises onEmLevelChange.
            if (MibemexVariables.DataExists("IsMedicalNecessityAssignedCode") &&
                MibemexVariables.GetData<bool>("IsMedicalNecessityAssignedCode"))
            {
                CalculateCPTCode(CPTCode);
                return;
            }
            else if (MibemexVariables.DataExists("IsMedicalNecessityMDM") &&
                MibemexVariables.GetData<bool>("IsMedicalNecessityMDM"))
            {
                CalculateCPTCode(true);
                return;
            }

            // The code table is loaded once and cached in the shared entry, so later calls reuse
            // it.
            if (MibemexVariables.DataExists("CPTCodes") == false)
            {
                CPTCodes cptCodes = new CPTCodes();
                MibemexVariables.SetData<IEnumerable<clsCPTCodeData>>("CPTCodes", cptCodes.GetCPTCodes());
            }

            if (MibemexVariables.DataExists("Addons") == false)
            {
                Addons addon = new Addons();
                addOns = addon.getAddons();
                MibemexVariables.SetData<IEnumerable<clsAddonData>>("Addons", addOns);
            }

            // Covers a calculator built before the "Addons" entry existed, whose field was set
            // while the entry was still empty.
            if (addOns == null)
                addOns = MibemexVariables.GetData<IEnumerable<clsAddonData>>("Addons");

            int int_KeyComponents = 0;
            // A missing part stays at -1, so it can never satisfy a code requirement of 0 or more
            // in the key-component filter below.
            int int_HistoryLevel = -1;
            int int_ExamLevel = -1;
            int int_DecisionLevel = -1;

            // Age is counted as whole years times 365 plus leftover days. The loop steps back one
            // year at a time until the year matches the birth year. If the visit's month and day
            // fall before the birthday, one year is removed and 365 days are added, which offsets
            // the negative day difference. Example: five years apart by year number and 40 days
            // short of the birthday give 4 years and 365 - 40 = 325 days, so 1785. An unknown
            // birth date leaves the age at 0.
            DateTime datBirth = DataConversion.ToDateTime(
                MibemexVariables.GetData<clsPatientData>("PatientData").DOB);

            int int_AgeYears = 0;
            int int_AgeDays = 0;
            if (datBirth != DateTime.MinValue)
            {
                DateTime datVisit = MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").VisitDate;
                DateTime datCounter = datVisit;

                while (datCounter.Year > datBirth.Year)
                {
                    datCounter = datCounter.AddYears(-1);
                    int_AgeYears++;
                }

                if (datVisit.Month < datBirth.Month || (datVisit.Month == datBirth.Month && datVisit.Day < datBirth.Day))
                {
                    int_AgeYears--;
                    int_AgeDays = 365;
                }

                int_AgeDays += datCounter.Subtract(datBirth).Days;
            }

            int int_PatientAge = int_AgeYears * 365 + int_AgeDays;

            clsPatientXML _xml = MibemexVariables.GetData<clsPatientXML>("PatientXML");

            // Codes whose ServiceTypeID is in this collection qualify as well as codes for the
            // visit's own service type.
            var ids = _xml.Parents;

            int int_ServiceTypeID = MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").ServiceTypeID;

            int int_FaceToFaceTime = 0;
            int int_CounselingTime = 0;
            int int_ProlongedTime = 0;
            int int_PsychTime = 0;

            // When this is set, the age filter below is skipped entirely.
            bool bool_TransportingNeonate = _xml.isTransportingNeonate == true;

            List<clsCPTCodeData> lst_Candidates = new List<clsCPTCodeData>();

            // A nonzero unobtainable level is used in place of the history level. Each part with a
            // level other than empty or "0" adds one key component.
            if (MibemexVariables.DataExists("HistoryXML") && MibemexVariables.GetData<clsHistoryXML>("HistoryXML") != null)
            {
                string str_UnobtainableLevel = MibemexVariables.GetData<clsHistoryXML>("HistoryXML").HistoryUnobtainableLevel;
                string str_HistLevel = MibemexVariables.GetData<clsHistoryXML>("HistoryXML").HistoryLevel;
                if (str_UnobtainableLevel != "" && str_UnobtainableLevel != "0")
                {
                    int_HistoryLevel = DataConversion.ToInteger(str_UnobtainableLevel);
                    int_KeyComponents++;
                }
                else if (str_HistLevel != "" && str_HistLevel != "0")
                {
                    int_HistoryLevel = DataConversion.ToInteger(str_HistLevel);
                    int_KeyComponents++;
                }
            }

            if (MibemexVariables.DataExists("ExamXML"))
            {
                string str_ExamLevel = MibemexVariables.GetData<clsExamXML>("ExamXML").ExamLevel;
                if (str_ExamLevel != "" && str_ExamLevel != "0")
                {
                    int_ExamLevel = DataConversion.ToInteger(str_ExamLevel);
                    int_KeyComponents++;
                }
            }

            if (MibemexVariables.DataExists("DecisionXML"))
            {
                string str_DecLevel = MibemexVariables.GetData<clsDecisionXML>("DecisionXML").DecisionLevel;
                if (str_DecLevel != "" && str_DecLevel != "0")
                {
                    int_DecisionLevel = DataConversion.ToInteger(str_DecLevel);
                    int_KeyComponents++;
                }
            }

            // Both date bounds are inclusive against the shared "VisitDate" entry. Every filter
            // orders by Code text in descending order, so First picks the highest code string that
            // is left.
            var codes = from c in MibemexVariables.GetData<IEnumerable<clsCPTCodeData>>("CPTCodes")
                        where c.BeginDate <= MibemexVariables.GetData<DateTime>("VisitDate") &&
                              c.EndDate >= MibemexVariables.GetData<DateTime>("VisitDate") &&
                              (c.ServiceTypeID == int_ServiceTypeID || ids.Contains(c.ServiceTypeID))
                        orderby c.Code descending
                        select c;

            // AgeLow is inclusive and AgeHigh is exclusive here. A code with the range 0 to 365
            // excludes a patient aged exactly 365 days.
            if (!bool_TransportingNeonate)
                codes = from c in codes
                        where c.AgeLow <= int_PatientAge &&
                              c.AgeHigh > int_PatientAge
                        orderby c.Code descending
                        select c;

            // A Status containing "n" in any case keeps codes flagged New. Any other Status keeps
            // codes flagged Established.
            if (MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").Status.ToLower().Contains("n"))
                codes = from n in codes where n.New == true orderby n.Code descending select n;
            else if (MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").Status.ToLower().Contains("n") == false)
                codes = from n in codes where n.Established == true orderby n.Code descending select n;
            else
                codes = from n in codes where n.New == false && n.Established == false orderby n.Code descending select n;

            // A code qualifies when it needs no more key components than were entered. It also
            // needs: no levels at all when KeyComponents is 0; all three levels met when it is 1
            // or 3 or more; any two of the three met when it is 2. Example: with history 3, exam 2
            // and decision 2 entered, a code needing 2 components with history 4, exam 2 and
            // decision 2 qualifies through exam and decision.
            codes = from k in codes
                    where k.KeyComponents <= int_KeyComponents &&
                          (k.KeyComponents == 0 ||
                          (k.KeyComponents == 1 &&
                           k.HistoryLevel <= int_HistoryLevel &&
                           k.ExamLevel <= int_ExamLevel &&
                           k.DecisionLevel <= int_DecisionLevel) ||
                          (k.KeyComponents == 2 && (
                           (k.HistoryLevel <= int_HistoryLevel && k.ExamLevel <= int_ExamLevel) ||
                           (k.HistoryLevel <= int_HistoryLevel && k.DecisionLevel <= int_DecisionLevel) ||
                           (k.ExamLevel <= int_ExamLevel && k.DecisionLevel <= int_DecisionLevel))) ||
                          (k.KeyComponents >= 3 &&
                           k.HistoryLevel <= int_HistoryLevel &&
                           k.ExamLevel <= int_ExamLevel &&
                           k.DecisionLevel <= int_DecisionLevel))
                    orderby k.Code descending
                    select k;

            // Codes tied to a question type need at least NumYes yes answers and NumNo no answers
            // of that type in the patient XML. Codes without a question type pass.
            codes = from k in codes
                    where k.QuestionTypeID != null ? k.NumYes <= _xml.getNumberYes(k.QuestionTypeID.Value) && k.NumNo <= _xml.getNumberNo(k.QuestionTypeID.Value) : true
                    orderby k.Code descending
                    select k;

            if (MibemexVariables.DataExists("EndXML"))
            {
                string str_FaceToFace = MibemexVariables.GetData<clsEndXML>("EndXML").FaceToFace;
                string str_Counseling = MibemexVariables.GetData<clsEndXML>("EndXML").Counseling;
                string str_Prolonged = MibemexVariables.GetData<clsEndXML>("EndXML").Prolonged;
                string str_Psych = MibemexVariables.GetData<clsEndXML>("EndXML").Psychiatric;

                // Empty time strings count as 0 minutes.
                int_FaceToFaceTime = str_FaceToFace != "" ? DataConversion.ToInteger(str_FaceToFace) : 0;
                int_CounselingTime = str_Counseling != "" ? DataConversion.ToInteger(str_Counseling) : 0;
                int_ProlongedTime = str_Prolonged != "" ? DataConversion.ToInteger(str_Prolonged) : 0;
                int_PsychTime = str_Psych != "" ? DataConversion.ToInteger(str_Psych) : 0;
            }

            // Face-to-face time must fall within TimeLow to TimeHigh, both inclusive. With no
            // EndXML the time is 0, so only codes whose TimeLow is 0 or less remain.
            codes = from f in codes
                    where f.TimeLow <= int_FaceToFaceTime &&
                          f.TimeHigh >= int_FaceToFaceTime
                    orderby f.Code descending
                    select f;

            // The highest code that passed every filter becomes the first candidate.
            if (codes.Any())
                lst_Candidates.Add(codes.First());

            // Time-based candidate: when there is face-to-face or counseling time and no psych
            // time, the full table is searched again. A code qualifies when its TypicalTimeSpent
            // is positive and no more than the face-to-face time, and half of it, using integer
            // division, is no more than the counseling time. Example: typical 25, face-to-face 30
            // and counseling 13 pass, because 12 is at most 13. Age, key components and answers
            // are not checked on this path.
            if (int_FaceToFaceTime > 0 || int_CounselingTime > 0)
            {
                if (int_PsychTime <= 0)
                {
                    codes = from c in MibemexVariables.GetData<IEnumerable<clsCPTCodeData>>("CPTCodes")
                            where c.BeginDate <= MibemexVariables.GetData<DateTime>("VisitDate") &&
                                  c.EndDate >= MibemexVariables.GetData<DateTime>("VisitDate") &&
                                  (c.ServiceTypeID == int_ServiceTypeID || ids.Contains(c.ServiceTypeID)) &&
                                  c.TypicalTimeSpent <= int_FaceToFaceTime &&
                                  c.TypicalTimeSpent / 2 <= int_CounselingTime &&
                                  c.TypicalTimeSpent > 0
                            orderby c.Code descending
                            select c;

                    if (MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").Status.ToLower().Contains("n"))
                        codes = from n in codes where n.New == true orderby n.Code descending select n;
                    else if (MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").Status.ToLower().Contains("n") == false)
                        codes = from n in codes where n.Established == true orderby n.Code descending select n;
                    else
                        codes = from n in codes where n.New == false && n.Established == false orderby n.Code descending select n;

                    if (codes.Any())
                        lst_Candidates.Add(codes.First());
                }
            }

            string str_CPTCode = "";
            // Of at most two candidates, the higher code string wins. With none, the code stays
            // empty.
            clsCPTCodeData b = (from c in lst_Candidates orderby c.Code descending select c).FirstOrDefault();
            int int_ProlongedRawTime = 0;
            if (b != null)
            {
                str_CPTCode = b.Code;
                // Prolonged minutes are the face-to-face time beyond the chosen code's typical
                // time, floored at 0. Example: 75 minus 40 gives 35. A code with no typical time
                // leaves 0.
                if (b.TypicalTimeSpent > 0)
                {
                    int_ProlongedRawTime = int_FaceToFaceTime - b.TypicalTimeSpent;

                    if (int_ProlongedRawTime < 0)
                        int_ProlongedRawTime = 0;
                }
            }

            int_ProlongedTime = int_ProlongedRawTime;
            // The computed value replaces the Prolonged minutes that were read from EndXML and is
            // written back to that entry.
            if (MibemexVariables.DataExists("EndXML"))
                MibemexVariables.GetData<clsEndXML>("EndXML").Prolonged = int_ProlongedTime.ToString();

            CPTCode = str_CPTCode;

            // Candidate add-ons are those whose AddonFor refers to the chosen code and which are
            // in force on the visit date, with both bounds inclusive.
            var qAddons = from a in addOns
                          where a.AddonFor.Contains(CPTCode) &&
                                a.BeginDate <= MibemexVariables.GetData<DateTime>("VisitDate") &&
                                a.EndDate >= MibemexVariables.GetData<DateTime>("VisitDate")
                          select a;

            // This runs after the write-back above, so EndXML keeps the computed minutes while
            // psych visits ignore prolonged time when matching add-ons.
            if (int_PsychTime > 0)
                int_ProlongedTime = 0;

            // Rules by IntervalType. Type 1 needs face-to-face time at or above MinimumInterval.
            // Type 3 also needs counseling time of at least half that minimum. Type 4 uses psych
            // time and type 5 uses prolonged time. Types 1, 3, 4 and 5 all need a positive
            // Interval. Type 6 needs enough yes and no answers. The Facility must be unset or
            // equal to the visit's RVUFacility. Sorting by MinimumInterval in descending order
            // puts the largest threshold met first.
            var theAddons = from a in qAddons
                            where ((a.IntervalType == 1 && a.Interval > 0 && a.MinimumInterval <= int_FaceToFaceTime)
                                || (a.IntervalType == 3 && a.Interval > 0 && a.MinimumInterval <= int_FaceToFaceTime && (a.MinimumInterval / 2) <= int_CounselingTime)
                                || (a.IntervalType == 4 && a.Interval > 0 && a.MinimumInterval <= int_PsychTime)
                                || (a.IntervalType == 5 && a.Interval > 0 && a.MinimumInterval <= int_ProlongedTime)
                                || (a.IntervalType == 6 &&
                                    a.NumYes <= _xml.getNumberYes(a.QuestionTypeID) &&
                                    a.NumNo <= _xml.getNumberNo(a.QuestionTypeID)))
                                && (a.Facility == null || a.Facility == MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").RVUFacility)
                            orderby a.MinimumInterval descending
                            select a;

            clsAddonData theAddon = theAddons.FirstOrDefault();

            if (theAddon != null)
            {
                // This maps each interval type to the minutes that drive its multiplier. Type 6
                // has a multiplier of 1 because its interval is not counted. Type 3 counts
                // face-to-face time like type 1.
                Dictionary<int, int> data = new Dictionary<int, int>();
                // The filter only admits types 1, 3, 4, 5 and 6, so each lookup into this map
                // below finds a key.
                data[1] = int_FaceToFaceTime;
                data[3] = int_FaceToFaceTime;
                data[4] = int_PsychTime;
                data[5] = int_ProlongedTime;
                data[6] = 0;

                //Group by the GroupID field
                //in add-ons the function takes those in the group with the largest interval
                var tempAddonGroup1 = (from o in theAddons where o.GroupID == "1" orderby o.MinimumInterval descending select o);

                // When group "1" has members, its add-on with the largest threshold replaces the
                // overall first choice.
                if (tempAddonGroup1.Any())
                {
                    theAddon = tempAddonGroup1.First();
                }

                if (theAddons.Count() == 1 || tempAddonGroup1.Any())
                {
                    //check if there is a second addOn, with the established conditions,
                    //This is done when: 
                    //(1) An addon was already found and the number of addOns are only 1 
                    //(e.g. Prolonged Service is one but no others exist).
                    //(2) An addon was already found and the addon was from the group with the 
                    //largest time requirements.

                    string tempAppend = "/" + getCodeFragment(theAddon, data[theAddon.IntervalType]);
                    // Example: code "C" and a fragment "Ax2" become "C/Ax2". The second add-on, if
                    // any, is appended after it in the same way.
                    CPTCode += tempAppend;

                    // A second add-on must list the first add-on's code in AddonFor and meet the
                    // same time and answer rules. No facility test is applied here. The one with
                    // the largest MinimumInterval is taken.
                    clsAddonData theAddon2 = (from a in addOns
                                      where a.AddonFor.Contains(theAddon.Code) &&
                                        a.BeginDate <= MibemexVariables.GetData<DateTime>("VisitDate") &&
                                        a.EndDate >= MibemexVariables.GetData<DateTime>("VisitDate") &&
                                        ((a.IntervalType == 1 && a.Interval > 0 && a.MinimumInterval <= int_FaceToFaceTime)
                                        || (a.IntervalType == 3 && a.Interval > 0 && a.MinimumInterval <= int_FaceToFaceTime && (a.MinimumInterval / 2) <= int_CounselingTime)
                                        || (a.IntervalType == 4 && a.Interval > 0 && a.MinimumInterval <= int_PsychTime)
                                        || (a.IntervalType == 5 && a.Interval > 0 && a.MinimumInterval <= int_ProlongedTime)
                                        || (a.IntervalType == 6 &&
                                            a.NumYes <= _xml.getNumberYes(a.QuestionTypeID) &&
                                            a.NumNo <= _xml.getNumberNo(a.QuestionTypeID)))
                                      orderby a.MinimumInterval descending
                                      select a).FirstOrDefault();

                    if (theAddon2 != null)
                    {
                        CPTCode += "/" + getCodeFragment(theAddon2, data[theAddon2.IntervalType]);
                    }
                }
                else if (theAddons.Count() == 2)
                {
                    //if there are two addOns (e.g. Prolonged and a physician billed).

                    // since there are two there is an implied order, the addon lists that which it pairs with (AddonFor).
                    clsAddonData theAddonBase = theAddons.First();

                    clsAddonData theAddonSecond = theAddons.ElementAt(1);

                    // The add-on named in the other's AddonFor is appended first, followed by the
                    // one that refers to it. If neither refers to the other, nothing is appended.
                    // Nothing is appended either when more than two add-ons qualify and none of
                    // them is in group "1".
                    if (theAddonBase.AddonFor.Contains(theAddonSecond.Code))
                    {
                        CPTCode += "/" + getCodeFragment(theAddonSecond, data[theAddonSecond.IntervalType]);
                        CPTCode += "/" + getCodeFragment(theAddonBase, data[theAddonBase.IntervalType]);
                    }
                    else if (theAddonSecond.AddonFor.Contains(theAddonBase.Code))
                    {
                        CPTCode += "/" + getCodeFragment(theAddonBase, data[theAddonBase.IntervalType]);
                        CPTCode += "/" + getCodeFragment(theAddonSecond, data[theAddonSecond.IntervalType]);
                    }
                }

            }

			// The label comes from the shared "CPTCodeLabel" entry and shows the full string,
			// including any add-on fragments.
			MibemexVariables.GetData<Label>("CPTCodeLabel").Text = CPTCode;
			if (onEmLevelChange != null)
			{
				onEmLevelChange(new EMEventArg { strEM = CPTCode });
			}
        }

        /// <summary>
        /// Chooses a code on decision level alone. Candidates must be in force on the visit date,
        /// match the service type, cover the patient's age with both ends inclusive, need a
        /// DecisionLevel no higher than the stored one, and match the visit status. The highest
        /// code sets the label and CPTCode, and the provider code is refreshed when a ProviderEM is
        /// present. When nothing matches, the label and CPTCode keep their old values. No event is
        /// raised.
        /// </summary>
        public void CalculateCPTCode(bool bool_Filler)
        {
            DateTime datBirth;
            int int_DecisionLevel;
            int int_PatientAge;

            if (MibemexVariables.DataExists("CPTCodes") == false)
            {
                CPTCodes cptCodes = new CPTCodes();
                MibemexVariables.SetData<IEnumerable<clsCPTCodeData>>("CPTCodes", cptCodes.GetCPTCodes());
            }

            int_DecisionLevel = 0;

            if (MibemexVariables.DataExists("DecisionXML"))
            {
                string str_DecLevel = MibemexVariables.GetData<clsDecisionXML>("DecisionXML").DecisionLevel;
                // An empty level keeps 0, so only codes with DecisionLevel 0 or less qualify.
                if (str_DecLevel != "")
                    int_DecisionLevel = DataConversion.ToInteger(str_DecLevel);
            }

            datBirth = DataConversion.ToDateTime(
                MibemexVariables.GetData<clsPatientData>("PatientData").DOB);

            // Age here is the exact difference in days between the visit and the birth date. An
            // unknown birth date gives 0.
            int_PatientAge = datBirth == DateTime.MinValue ? 0 :
                MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").VisitDate.Subtract(datBirth).Days;

            clsPatientXML _xml = MibemexVariables.GetData<clsPatientXML>("PatientXML");

            var ids = _xml.Parents;

            int int_ServiceTypeID = MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").ServiceTypeID;

            var codes = from c in MibemexVariables.GetData<IEnumerable<clsCPTCodeData>>("CPTCodes")
                        where c.BeginDate <= MibemexVariables.GetData<DateTime>("VisitDate") &&
                              c.EndDate >= MibemexVariables.GetData<DateTime>("VisitDate") &&
                              (c.ServiceTypeID == int_ServiceTypeID || ids.Contains(c.ServiceTypeID)) &&
                              c.AgeLow <= int_PatientAge &&
                              c.AgeHigh >= int_PatientAge
                              && c.DecisionLevel <= int_DecisionLevel
                        orderby c.Code descending
                        select c;
            if (MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").Status.ToLower().Contains("n"))
                codes = from n in codes where n.New == true orderby n.Code descending select n;
            else if (MibemexVariables.GetData<clsVisitMasterData>("VisitMasterData").Status.ToLower().Contains("n") == false)
                codes = from n in codes where n.Established == true orderby n.Code descending select n;
            else
                codes = from n in codes where n.New == false && n.Established == false orderby n.Code descending select n;

            if (codes.Any())
            {
                MibemexVariables.GetData<Label>("CPTCodeLabel").Text = codes.First().Code == null ? "" : codes.First().Code;
                CPTCode = codes.First().Code == null ? "" : codes.First().Code;

                // EndXML is read here without a DataExists check, so the entry must be present
                // whenever a code matches.
                if (MibemexVariables.GetData<clsEndXML>("EndXML").ProviderEM != null &&
                    MibemexVariables.GetData<clsEndXML>("EndXML").ProviderEM != "")
                {
                    MibemexVariables.GetData<clsEndXML>("EndXML").SetProviderCode();
                }
            }
        }

        /// <summary>
        /// Applies a given code without recalculating: it sets the label and CPTCode, then
        /// refreshes the provider code when EndXML has a ProviderEM. Called from CalculateCPTCode()
        /// with the current CPTCode, it reapplies the stored value. No event is raised.
        /// </summary>
        public void CalculateCPTCode(string _Code)
        {
            MibemexVariables.GetData<Label>("CPTCodeLabel").Text = _Code;
            CPTCode = _Code;

            if (MibemexVariables.GetData<clsEndXML>("EndXML").ProviderEM != null &&
                MibemexVariables.GetData<clsEndXML>("EndXML").ProviderEM != "")
            {
                MibemexVariables.GetData<clsEndXML>("EndXML").SetProviderCode();
            }

        }
    }
}
