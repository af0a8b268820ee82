/*
 * Keeps a visit's history as an in-memory XML tree and keeps that tree in step with a WinForms
 * history screen. The constructor builds an empty skeleton with HPI, ROS, PFSH, IPPE and AWV
 * sections and caches reference lists in a shared data store. SetControls must then register the
 * screen's controls by name, and only after that can the Load*Elements methods match checkboxes to
 * element IDs and attach change handlers. Each handler adds or removes an item element, passes the
 * tree to the calculator stored under "Calculator" and calls CalculateHistory, which recounts the
 * sections, recomputes the levels and refreshes the labels. Load fills the controls from saved
 * rows, and SaveHistory flattens the tree back into rows on a visit object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Mibemex.DataAccess.Provided.HistoryElements;
using Mibemex.DataAccess.Provided.HistoryTypes;
using Mibemex.DataAccess.Provided.HistoryCompletePFSH;
using Mibemex.Properties;
using System.Collections;
using Mibemex.DataAccess.Provided.HistoryIntervalServices;

namespace Mibemex.Business.History
{
    /// <summary>
    /// Implements the event hook interface through the Click event, which is raised from the
    /// generic handlers that SetControls attaches to every checkbox and combo box. The rest of the
    /// state lives in the history tree and the control table below.
    /// </summary>
    public class clsHistoryXML : Mibemex.UIControls.iBraleNiaEventHook
    {
        /// <summary>
        /// Working history tree. The constructor creates it with one History root, and every
        /// property and item method navigates from that root by element name. Renaming or removing
        /// a section element therefore breaks the getters, setters and counters that look it up.
        /// </summary>
        private XDocument xdoc_History;
        private Hashtable Properties = null;
        /// <summary>
        /// Controls registered by SetControls, keyed by Control.Name. Lookups such as
        /// "cboChronicIllness" or "cbxAllOthersReviewed" return null until a control with that name
        /// has been passed in.
        /// </summary>
        private Hashtable ht_Controls;

        /// <summary>
        /// Counts constructions across the whole process; each new instance takes the value after
        /// incrementing, so the first object gets 1 and the second gets 2.
        /// </summary>
        private static int numInstances = 0;
        private int instanceNum;

        #region "Variables"
        /// <summary>
        /// Element and attribute names used to build and navigate the tree. The same string serves
        /// several sections, so "Level", "Value" and "Count" appear on HPI, ROS and PFSH alike.
        /// </summary>
        private string m_strHistory = "History";
        private string m_strHistoryUnobtainable = "HistoryUnobtainable";
        private string m_strHistoryUnobtainableLevel = "HistoryUnobtainableLevel";
        private string m_strLevel = "Level";
        private string m_strValue = "Value";
        private string m_strHPI = "HPI";
        private string m_strHPIItem = "HPIItem";
        private string m_strID = "ID";
        private string m_strDetail = "Detail";
        private string m_strChronicDiseases = "ChronicDiseases";
        private string m_strCount = "Count";

        private string m_strROS = "ROS";
        private string m_strROSItem = "ROSItem";
        private string m_strAllOthersNegative = "AllOthersNegative";

        private string m_strPFSH = "PFSH";
        private string m_strPFSHPastItem = "PFSHPastItem";
        private string m_strPast = "Past";
        private string m_strFamily = "Family";
        private string m_strPFSHFamilyItem = "PFSHFamilyItem";
        private string m_strSocial = "Social";
        private string m_strPFSHSocialItem = "PFSHSocialItem";

        private string m_strIPPE = "IPPE";
        private string m_strIPPEItem = "IPPEItem";

        private string m_strAWV = "AWV";
        private string m_strAWVItem = "AWVItem";

        #endregion

        public clsHistoryXML()
        {
            numInstances++;
            instanceNum = numInstances;

            // The tree must exist before CreateHistoryXML runs. The control table is only created
            // afterwards, so nothing in the skeleton build may touch ht_Controls.
            xdoc_History = new XDocument();
            CreateHistoryXML();
            ht_Controls = new Hashtable();
            Properties = new Hashtable();
            // Fills the shared reference lists that LoadHPIElements and the other Load*Elements
            // methods read through the "HistoryElements" key.
            LoadElements();
        }

        /// <summary>
        /// Builds the empty skeleton. The section properties used as initial values are read while
        /// their section does not yet exist, so each one returns "": HPILevel finds no HPI element
        /// through its Any check, and the others catch the null reference. After construction the
        /// tree is a History root with four empty attributes, an HPI child with Level, Value,
        /// ChronicDiseases and Count all "", and similar ROS, PFSH, IPPE and AWV children.
        /// </summary>
        private void CreateHistoryXML()
        {
            // The root's four attributes are created here, which is why the HistoryUnobtainable
            // setter and the other root setters can assign without a try block.
            xdoc_History.Add(new XElement(m_strHistory,
                                          new XAttribute(m_strHistoryUnobtainable, ""),
                                          new XAttribute(m_strHistoryUnobtainableLevel, ""),
                                          new XAttribute(m_strLevel, ""),
                                          new XAttribute(m_strValue, "")));
            xdoc_History.Element(m_strHistory).Add(new XElement(m_strHPI,
                                       new XAttribute(m_strLevel, HPILevel),
                                       new XAttribute(m_strValue, HPIValue),
                                       new XAttribute(m_strChronicDiseases, ChronicDiseases),
                                       new XAttribute(m_strCount, HPICount)));

            xdoc_History.Element(m_strHistory).Add(new XElement(m_strROS,
                                       new XAttribute(m_strLevel, ROSLevel),
                                       new XAttribute(m_strValue, ROSValue),
                                       new XAttribute(m_strAllOthersNegative, AllOthersNegative),
                                       new XAttribute(m_strCount, ROSCount)));

            // PFSH keeps its items one level deeper than HPI and ROS do, inside Past, Family and
            // Social children, and each of these children has its own Count attribute.
            xdoc_History.Element(m_strHistory).Add(new XElement(m_strPFSH,
                                       new XAttribute(m_strLevel, PFSHLevel),
                                       new XAttribute(m_strValue, PFSHValue),
                                       new XElement(m_strPast, new XAttribute(m_strCount, PFSHPastCount)),
                                       new XElement(m_strFamily, new XAttribute(m_strCount, PFSHFamilyCount)),
                                       new XElement(m_strSocial, new XAttribute(m_strCount, PFSHSocialCount))));

            // IPPE and AWV carry no Count attribute. Their items are only added and removed by
            // IPPECheckedChanged and AWVCheckedChanged.
            xdoc_History.Element(m_strHistory).Add(new XElement(m_strIPPE,
                                        new XAttribute(m_strLevel, ""),
                                        new XAttribute(m_strValue, "")));

            xdoc_History.Element(m_strHistory).Add(new XElement(m_strAWV,
                            new XAttribute(m_strLevel, ""),
                            new XAttribute(m_strValue, "")));
        }

        /// <summary>
        /// Raised by handleCheckChange and handleIndexChange with an interfaceArg whose TypeID is 1
        /// and whose ElementID comes from the sender's Tag.
        /// </summary>
        public event UIControls.clsDelegates.elemClicked Click;

        /// <summary>
        /// Attached to every checkbox by SetControls. It raises Click only when a box becomes
        /// unchecked, with CatagoryID 0; checking a box raises nothing here.
        /// </summary>
        private void handleCheckChange(object sender, EventArgs e)
        {
            if (Click != null)
            {
                CheckBox cbx = (CheckBox)sender;
                if (!cbx.Checked)
                {
                    interfaceArg arg = default(interfaceArg);
                    arg.TypeID = 1;

                    // Tags are "" after SetControls, or an element ID after a Load*Elements call.
                    // An untagged box therefore fails the parse and reports 0, while a tag of 17
                    // gives ElementID 17.
                    if (!int.TryParse(cbx.Tag.ToString(), out arg.ElementID))
                    { arg.ElementID = 0; }

                    arg.CatagoryID = 0;
                    Click(sender, arg);
                }
            }

        }

        /// <summary>
        /// Attached to every combo box by SetControls. Unlike the checkbox handler, it raises Click
        /// on every index change while a subscriber exists, with CatagoryID 1.
        /// </summary>
        private void handleIndexChange(object sender, EventArgs e)
        {
            if (Click != null)
            {
                ComboBox cbx = (ComboBox)sender;
                interfaceArg arg = default(interfaceArg);
                arg.TypeID = 1;

                if (!int.TryParse(cbx.Tag.ToString(), out arg.ElementID))
                { arg.ElementID = 0; }

                arg.CatagoryID = 1;
                Click(sender, arg);
            }
        }
        #region "History Values"

        /// <summary>
        /// The Any check returns "" instead of throwing when the root lacks the attribute; the same
        /// pattern is used by the three root properties below.
        /// </summary>
        public string HistoryUnobtainable
        {
            get
            {
                return (xdoc_History.Element(m_strHistory).Attributes(m_strHistoryUnobtainable).Any()) ? xdoc_History.Element(m_strHistory).Attribute(m_strHistoryUnobtainable).Value : "";
            }
            set
            {
                xdoc_History.Element(m_strHistory).Attribute(m_strHistoryUnobtainable).Value = value;
            }
        }

        /// <summary>
        /// Holds the level as text. SaveHistory converts it with DataConversion.ToInteger into the
        /// unobtainable record on the visit.
        /// </summary>
        public string HistoryUnobtainableLevel
        {
            get
            {
                return (xdoc_History.Element(m_strHistory).Attributes(m_strHistoryUnobtainableLevel).Any()) ? xdoc_History.Element(m_strHistory).Attribute(m_strHistoryUnobtainableLevel).Value : "";
            }
            set
            {
                xdoc_History.Element(m_strHistory).Attribute(m_strHistoryUnobtainableLevel).Value = value;
            }
        }

        public string HistoryLevel
        {
            get
            {
                return (xdoc_History.Element(m_strHistory).Attributes(m_strLevel).Any()) ? xdoc_History.Element(m_strHistory).Attribute(m_strLevel).Value : "";
            }
            set
            {
                xdoc_History.Element(m_strHistory).Attribute(m_strLevel).Value = value;
            }
        }

        /// <summary>
        /// Overall history value. CalculateHistory copies it to the component label after the
        /// calculator has run.
        /// </summary>
        public string HistoryValue
        {
            get
            {
                return (xdoc_History.Element(m_strHistory).Attributes(m_strValue).Any()) ? xdoc_History.Element(m_strHistory).Attribute(m_strValue).Value : "";
            }
            set
            {
                xdoc_History.Element(m_strHistory).Attribute(m_strValue).Value = value;
            }
        }

        #endregion

        #region "HPI"
        /// <summary>
        /// Uses an Any check instead of a try block, so it returns "" before the HPI element
        /// exists; CreateHistoryXML relies on this when it reads the property during construction.
        /// The setter swallows any failure, so an assignment made before the skeleton exists has no
        /// effect.
        /// </summary>
        public string HPILevel
        {
            get
            {
                return (xdoc_History.Element(m_strHistory).Elements(m_strHPI).Any()) ? xdoc_History.Element(m_strHistory).Element(m_strHPI).Attribute(m_strLevel).Value : "";
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strHPI).Attribute(m_strLevel).Value = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Both accessors swallow exceptions, like the other section properties: a missing element
        /// or attribute reads as "", and a write to it is silently dropped.
        /// </summary>
        public string HPIValue
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strHPI).Attribute(m_strValue).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strHPI).Attribute(m_strValue).Value = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Kept equal to the number of HPIItem children only by AddHPIItem and RemoveHPIItem,
        /// because CalculateHistory recounts ROS and PFSH but not HPI.
        /// </summary>
        public string HPICount
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strHPI).Attribute(m_strCount).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strHPI).Attribute(m_strCount).Value = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Stores the number as text in the HPI ChronicDiseases attribute, so 3 becomes "3".
        /// </summary>
        public void SetChronicDiseases(int _Num)
        {
            this.ChronicDiseases = _Num.ToString();
        }

        /// <summary>
        /// Returns -1 while no count has been stored (the attribute is still ""), so callers such
        /// as SaveHistoryNode can tell "unset" apart from 0. Otherwise the stored text is
        /// converted, so "2" gives 2.
        /// </summary>
        public int GetChronicDiseases()
        {
            if (this.ChronicDiseases != "")
            {
                return DataConversion.ToInteger(ChronicDiseases);
            }
            else
            {
                return -1;
            }
        }

        private string ChronicDiseases
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strHPI).Attribute(m_strChronicDiseases).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strHPI).Attribute(m_strChronicDiseases).Value = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Appends a new item even when one with the same ID already exists, so two adds of ID 7
        /// without a removal leave two items and a Count of "2". The count is taken from the
        /// children after the add: adding ID 7 to an empty section gives one HPIItem with ID "7"
        /// and sets Count to "1".
        /// </summary>
        public void AddHPIItem(int _ID, string _Detail)
        {
            XElement xelement = new XElement(m_strHPIItem, new XAttribute(m_strID, _ID.ToString()), new XAttribute(m_strDetail, _Detail));
            xdoc_History.Element(m_strHistory).Element(m_strHPI).Add(xelement);
            int count = xdoc_History.Element(m_strHistory).Element(m_strHPI).Elements(m_strHPIItem).Count();
            HPICount = count.ToString();
        }

        public void RemoveHPIItem(int _ID)
        {
            // Removes only the first item whose ID text matches. First throws
            // InvalidOperationException when none matches, so only IDs that were added may be
            // removed.
            xdoc_History.Element(m_strHistory).Element(m_strHPI).Elements(m_strHPIItem).Where(e => e.Attribute(m_strID).Value == _ID.ToString()).First().Remove();
            int count = xdoc_History.Element(m_strHistory).Element(m_strHPI).Elements(m_strHPIItem).Count();
            HPICount = count.ToString();
        }
        #endregion

        #region "ROS"
        /// <summary>
        /// ROS accessors follow the same pattern as HPI: a missing element reads as "" and a failed
        /// write is ignored.
        /// </summary>
        public string ROSLevel
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strROS).Attribute(m_strLevel).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strROS).Attribute(m_strLevel).Value = value;
                }
                catch { }
            }
        }

        public string ROSValue
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strROS).Attribute(m_strValue).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strROS).Attribute(m_strValue).Value = value;
                }
                catch { }
            }
        }

        public string ROSCount
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strROS).Attribute(m_strCount).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strROS).Attribute(m_strCount).Value = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// bool.ToString stores "True" or "False" in the ROS AllOthersNegative attribute.
        /// </summary>
        public void SetAllOthersNegative(bool _bAllOthers)
        {
            AllOthersNegative = _bAllOthers.ToString();
        }

        /// <summary>
        /// Converts the stored text back. Before any call to SetAllOthersNegative the attribute is
        /// "", and the result then depends on how DataConversion.ToBoolean treats empty text.
        /// </summary>
        public bool GetAllOthersNegaive()
        {
            return DataConversion.ToBoolean(AllOthersNegative);
        }

        private string AllOthersNegative
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strROS).Attribute(m_strAllOthersNegative).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strROS).Attribute(m_strAllOthersNegative).Value = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Same append-then-recount pattern as AddHPIItem, with the recount done through
        /// RecalcROSCount.
        /// </summary>
        public void AddROSItem(int _ID, string _Detail)
        {
            var xelement = new XElement(m_strROSItem, new XAttribute(m_strID, _ID.ToString()), new XAttribute(m_strDetail, _Detail));
            xdoc_History.Element(m_strHistory).Element(m_strROS).Add(xelement);
            RecalcROSCount();
        }

        /// <summary>
        /// Recounts the ROSItem children. CalculateHistory also calls it, so the Count attribute is
        /// set again on every recalculation.
        /// </summary>
        private void RecalcROSCount()
        {
            var count = xdoc_History.Element(m_strHistory).Element(m_strROS).Elements(m_strROSItem).Count();
            ROSCount = count.ToString();
        }

        /// <summary>
        /// Compares the ID attribute as text. First throws InvalidOperationException when no item
        /// has that ID.
        /// </summary>
        private XElement GetROSItem(int _ID)
        {
            return xdoc_History.Element(m_strHistory).Element(m_strROS).Elements(m_strROSItem).Where(e => e.Attribute(m_strID).Value == _ID.ToString()).First();
        }

        public void RemoveROSItem(int _ID)
        {
            GetROSItem(_ID).Remove();
            RecalcROSCount();
        }
        #endregion

        #region "PFSH"
        public string PFSHLevel
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strPFSH).Attribute(m_strLevel).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strPFSH).Attribute(m_strLevel).Value = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Read by SaveHistory into the table's PFSHValue attribute, and by CalculateHistory into
        /// lblPFSHLevel.
        /// </summary>
        public string PFSHValue
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strPFSH).Attribute(m_strValue).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strPFSH).Attribute(m_strValue).Value = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// The count lives on the Past child, not on the PFSH element itself.
        /// </summary>
        public string PFSHPastCount
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strPast).Attribute(m_strCount).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strPast).Attribute(m_strCount).Value = value;
                }
                catch { }
            }
        }

        /// <summary>
        /// Items go under PFSH/Past, and the count is recomputed from that child only.
        /// </summary>
        public void AddPFSHPastItem(int _ID, string _Detail)
        {
            var xelement = new XElement(m_strPFSHPastItem, new XAttribute(m_strID, _ID.ToString()), new XAttribute(m_strDetail, _Detail));
            xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strPast).Add(xelement);
            RecalcPFSHPastCount();
        }

        private void RecalcPFSHPastCount()
        {
            var count = xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strPast).Elements(m_strPFSHPastItem).Count();
            PFSHPastCount = count.ToString();
        }

        private XElement GetPFSHPastItem(int _ID)
        {
            return xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strPast).Elements(m_strPFSHPastItem).Where(e => e.Attribute(m_strID).Value == _ID.ToString()).First();
        }

        public void RemovePFSHPastItem(int _ID)
        {
            GetPFSHPastItem(_ID).Remove();
            RecalcPFSHPastCount();
        }

        public string PFSHFamilyCount
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strFamily).Attribute(m_strCount).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strFamily).Attribute(m_strCount).Value = value;
                }
                catch { }
            }
        }

        public void AddPFSHFamilyItem(int _ID, string _Detail)
        {
            // The ID is passed as an int. XAttribute writes it as the same decimal text that
            // ToString gives, so the string comparison in GetPFSHFamilyItem still matches.
            var xelement = new XElement(m_strPFSHFamilyItem, new XAttribute(m_strID, _ID), new XAttribute(m_strDetail, _Detail));
            xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strFamily).Add(xelement);
            // Recounts inline with the same query that RecalcPFSHFamilyItemCount uses.
            var count = xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strFamily).Elements(m_strPFSHFamilyItem).Count();
            PFSHFamilyCount = count.ToString();
        }

        private void RecalcPFSHFamilyItemCount()
        {
            var count = xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strFamily).Elements(m_strPFSHFamilyItem).Count();
            PFSHFamilyCount = count.ToString();
        }

        /// <summary>
        /// Same text comparison and First behaviour as GetROSItem, applied to the Family child.
        /// </summary>
        private XElement GetPFSHFamilyItem(int _ID)
        {
            return xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strFamily).Elements(m_strPFSHFamilyItem).Where(e => e.Attribute(m_strID).Value == _ID.ToString()).First();
        }

        public void RemovePFSHFamilyItem(int _ID)
        {
            GetPFSHFamilyItem(_ID).Remove();
            RecalcPFSHFamilyItemCount();
        }

        public string PFSHSocialCount
        {
            get
            {
                try
                {
                    return xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strSocial).Attribute(m_strCount).Value;
                }
                catch
                {
                    return "";
                }
            }
            set
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strSocial).Attribute(m_strCount).Value = value;
                }
                catch { }
            }
        }

        public void AddPFSHSocialItem(int _ID, string _Detail)
        {
            var xelement = new XElement(m_strPFSHSocialItem, new XAttribute(m_strID, _ID.ToString()), new XAttribute(m_strDetail, _Detail));
            xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strSocial).Add(xelement);
            RecalcPFSHSocialItem();
        }

        /// <summary>
        /// Recounts the Social items and writes the total to PFSHSocialCount; AddPFSHSocialItem,
        /// RemovePFSHSocialItem and CalculateHistory all call it.
        /// </summary>
        private void RecalcPFSHSocialItem()
        {
            var count = xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strSocial).Elements(m_strPFSHSocialItem).Count();
            PFSHSocialCount = count.ToString();
        }

        private XElement GetPFSHSocialItem(int _ID)
        {
            return xdoc_History.Element(m_strHistory).Element(m_strPFSH).Element(m_strSocial).Elements(m_strPFSHSocialItem).Where(e => e.Attribute(m_strID).Value == _ID.ToString()).First();
        }

        public void RemovePFSHSocialItem(int _ID)
        {
            GetPFSHSocialItem(_ID).Remove();
            RecalcPFSHSocialItem();
        }
        #endregion

        /// <summary>
        /// Registers a control tree by walking the collection recursively. It gives every null Tag
        /// the value "", so later Tag.ToString() calls in Load, SaveHistory and the AWV and IPPE
        /// loaders have a string to compare. It also attaches the generic Click handlers and stores
        /// each control by Name. Each call attaches the handlers again, so registering the same
        /// controls twice raises Click twice per change.
        /// </summary>
        public void SetControls(System.Windows.Forms.Control.ControlCollection _Controls)
        {
            foreach (System.Windows.Forms.Control _ctrl in _Controls)
            {
                // Control.Invoke runs the tag update synchronously on the thread that owns the
                // control. It needs the control's handle to exist, so the screen must be created
                // before SetControls is called.
                _ctrl.Invoke(new MethodInvoker(() =>
                {
                    if (_ctrl.Tag == null) { _ctrl.Tag = ""; }
                }));
                // The is tests also match subclasses of CheckBox and ComboBox, whereas the
                // Load*Elements filters compare exact types.
                if (_ctrl is System.Windows.Forms.CheckBox)
                {
                    ((System.Windows.Forms.CheckBox)_ctrl).CheckedChanged += new EventHandler(handleCheckChange);
                }
                else if (_ctrl is System.Windows.Forms.ComboBox)
                {
                    ((System.Windows.Forms.ComboBox)_ctrl).SelectedIndexChanged += new EventHandler(handleIndexChange);
                }

                // Hashtable.Add throws on an existing key, so a later control with the same Name
                // replaces the earlier one. Controls with an empty Name all share the key "", and
                // only the last of them stays in the table.
                if (ht_Controls.ContainsKey(_ctrl.Name))
                {
                    ht_Controls.Remove(_ctrl.Name);
                    ht_Controls.Add(_ctrl.Name, _ctrl);
                }
                else
                {
                    ht_Controls.Add(_ctrl.Name, _ctrl);
                }

                // The recursion registers nested controls, such as checkboxes inside group boxes
                // and table panels, which the AWV and IPPE loaders later find in the table.
                if (_ctrl.HasChildren)
                {
                    SetControls(_ctrl.Controls);
                }
            }

        }

        /// <summary>
        /// Returns a new list of the registered controls. The order follows the hashtable's
        /// enumeration order, not the order in which the controls were registered.
        /// </summary>
        public List<Control> HistoryControls
        {
            get
            {
                if (this.ht_Controls == null) {return null;}
                return this.ht_Controls.Values.Cast<Control>().ToList();
            }
        }

        /// <summary>
        /// Loads the four reference lists into the shared store. Only the "HistoryElements" key is
        /// checked, so once it exists, later instances reuse the lists already loaded.
        /// </summary>
        private void LoadElements()
        {
            if (!MibemexVariables.DataExists("HistoryElements"))
            {
                HistoryElements HistoryElementsDA = new HistoryElements();
                HistoryTypes HistoryTypesDA = new HistoryTypes();
                HistoryCompletePFSH HistoryCompletePFSHDA = new HistoryCompletePFSH();
                HistoryIntervalServices HistoryIntervalServicesDA = new HistoryIntervalServices();

                MibemexVariables.SetData("HistoryElements", HistoryElementsDA.GetHistoryElements());
                MibemexVariables.SetData("HistoryTypes", HistoryTypesDA.GetHistoryTypes());
                MibemexVariables.SetData("HistoryCompletePFSH", HistoryCompletePFSHDA.GetHistoryCompletePFSH());
                MibemexVariables.SetData("HistoryIntervalServices", HistoryIntervalServicesDA.GetHistoryIntervalServices());
                
            }
        }

        /// <summary>
        /// Matches each checkbox placed directly on the panel to an HPI element (TypeID 1) by
        /// caption, ignoring case and turning "&amp;&amp;", which WinForms shows as a single
        /// ampersand, into "&amp;". First throws if a caption has no matching element. The box with
        /// element ID 41 gets no HPI handler, so checking it adds no HPIItem, and SaveHistory
        /// writes its row separately. SetControls must run first, because cboChronicIllness is
        /// taken from the control table.
        /// </summary>
        public void LoadHPIElements(System.Windows.Forms.Panel _HPIPanel)
        {
            foreach (Control _result in _HPIPanel.Controls.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.CheckBox)))
            {
                var resultElement = MibemexVariables.GetData<IEnumerable<clsHistoryElementsData>>("HistoryElements").Where<clsHistoryElementsData>(e => e.TypeID == 1 && e.Element.ToUpper() == _result.Text.Replace("&&", "&").ToUpper()).First();
                // The Tag now holds an int. The handlers convert it back with
                // DataConversion.ToInteger, and SaveHistory and Load compare it through ToString.
                _result.Tag = resultElement.HistoryElementID;
                if (resultElement.HistoryElementID != 41)
                {
                    ((CheckBox)_result).CheckedChanged += new EventHandler(clsHistoryXML_HPICheckedChanged);
                }
            }
            ((ComboBox)ht_Controls["cboChronicIllness"]).SelectedIndexChanged += new EventHandler(clsHistoryXML_SelectedIndexChanged);
        }

        /// <summary>
        /// Combo text such as "3+" loses its "+" and is stored as 3. The HPI level is recalculated
        /// here because CalculateHistory recomputes the PFSH and overall levels but not HPI.
        /// </summary>
        void clsHistoryXML_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.SetChronicDiseases(DataConversion.ToInteger(((ComboBox)sender).Text.Replace("+", "")));
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").HistoryXML = xdoc_History;
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").CalculateHPILevel();
            CalculateHistory();
        }

        /// <summary>
        /// Checking adds an HPIItem with the element ID that LoadHPIElements put in the Tag, and
        /// unchecking removes it. The handler then recomputes the HPI level before running the full
        /// recalculation.
        /// </summary>
        void clsHistoryXML_HPICheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx.Checked)
            {
                this.AddHPIItem(DataConversion.ToInteger(cbx.Tag), cbx.Text);
            }
            else
            {
                this.RemoveHPIItem(DataConversion.ToInteger(cbx.Tag));
            }                        
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").HistoryXML = xdoc_History;
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").CalculateHPILevel();
            CalculateHistory();
        }

        /// <summary>
        /// Same caption matching as LoadHPIElements, for ROS elements (TypeID 2). The box with
        /// element ID 23 gets the all-others handler instead of the item handler, so it never
        /// becomes an ROSItem.
        /// </summary>
        public void LoadROSElements(System.Windows.Forms.Panel _ROSPanel)
        {
            foreach (Control _result in _ROSPanel.Controls.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.CheckBox)))
            {
                var resultElement = MibemexVariables.GetData<IEnumerable<clsHistoryElementsData>>("HistoryElements").Where<clsHistoryElementsData>(e => e.TypeID == 2 && e.Element.ToUpper() == _result.Text.Replace("&&", "&").ToUpper()).First();
                _result.Tag = resultElement.HistoryElementID;
                if (resultElement.HistoryElementID != 23)
                {
                    ((CheckBox)_result).CheckedChanged += new EventHandler(clsHistoryXML_ROSCheckedChanged);
                }
                else
                {
                    ((CheckBox)_result).CheckedChanged += new EventHandler(clsHistoryXML_AllOthersReviewed);
                }
            }
        }

        /// <summary>
        /// Stores the box state as "True" or "False", recomputes the ROS level, then runs the full
        /// recalculation.
        /// </summary>
        void clsHistoryXML_AllOthersReviewed(object sender, EventArgs e)
        {
            SetAllOthersNegative(((CheckBox)sender).Checked);
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").HistoryXML = xdoc_History;
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").CalculateROSLevel();
            CalculateHistory();
        }

        void clsHistoryXML_ROSCheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx.Checked)
            {
                this.AddROSItem(DataConversion.ToInteger(cbx.Tag), cbx.Text);
            }
            else
            {
                this.RemoveROSItem(DataConversion.ToInteger(cbx.Tag));
            }

            // The all-others box is enabled only while at least one ROS item is selected. When the
            // last item is removed, the box is unchecked before it is disabled; if it was checked,
            // this fires clsHistoryXML_AllOthersReviewed, which clears AllOthersNegative. The box
            // must be registered as cbxAllOthersReviewed.
            if (DataConversion.ToInteger(ROSCount) > 0) { ((CheckBox)ht_Controls["cbxAllOthersReviewed"]).Enabled = true; }
            else
            {
                ((CheckBox)ht_Controls["cbxAllOthersReviewed"]).Checked = false;
                ((CheckBox)ht_Controls["cbxAllOthersReviewed"]).Enabled = false;
            }

            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").HistoryXML = xdoc_History;
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").CalculateROSLevel();
            CalculateHistory();
        }

        /// <summary>
        /// Decides whether a PFSH rule applies to the visit; the PFSH handlers and CalculateHistory
        /// pass the answer to CalculatePFSHLevel. A rule matches when its date range covers the
        /// visit date, the patient's service is a child of the rule's service type, and the status
        /// test below passes. Any exception during the lookups, such as a missing store entry,
        /// returns false.
        /// </summary>
        public bool IsExempt()
        {
            try
            {
                // UseStatus is true for visits on or before a fixed cutoff date, and only then
                // does the visit status take part in the match.
                bool UseStatus = MibemexVariables.GetData<DateTime>("VisitDate") <= DateTime.Parse("01/01/2015");

                // The status test passes when the rule is not marked Established, when the visit
                // is after the cutoff, or when Established equals "the status contains no letter
                // n, in any case". For example, a rule with Established true, a visit before the
                // cutoff and status "N" fails all three tests, so that rule does not match.
                return MibemexVariables.GetData<IEnumerable<clsHistoryCompletePFSHData>>("HistoryCompletePFSH")
               .Where(o => o.BeginDate <= MibemexVariables.GetData<DateTime>("VisitDate")
                        && o.EndDate >= MibemexVariables.GetData<DateTime>("VisitDate")
                        && MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").Service.isChildOf(o.ServiceTypeID)
                        && (o.Established == !MibemexVariables.GetData<DataAccess.Office.VisitMaster.clsVisitMasterData>("VisitMasterData").Status.ToLower().Contains("n") || ((o.Established != true) || (!UseStatus)))
                        )
                .FirstOrDefault() != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same caption matching for Social elements (TypeID 5); every matched box gets the social
        /// handler.
        /// </summary>
        public void LoadSocialElements(System.Windows.Forms.Control _GroupSocial)
        {
            foreach (Control _result in _GroupSocial.Controls.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.CheckBox)))
            {
                var resultElement = MibemexVariables.GetData<IEnumerable<clsHistoryElementsData>>("HistoryElements").Where<clsHistoryElementsData>(e => e.TypeID == 5 && e.Element.ToUpper() == _result.Text.Replace("&&", "&").ToUpper()).First();
                _result.Tag = resultElement.HistoryElementID;
                ((CheckBox)_result).CheckedChanged += new EventHandler(clsHistoryXML_SocialCheckedChanged);
            }
        }

        /// <summary>
        /// The PFSH handlers pass IsExempt to CalculatePFSHLevel, and CalculateHistory then repeats
        /// that call before computing the overall level.
        /// </summary>
        void clsHistoryXML_SocialCheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx.Checked)
            {
                this.AddPFSHSocialItem(DataConversion.ToInteger(cbx.Tag), cbx.Text);
            }
            else
            {
                this.RemovePFSHSocialItem(DataConversion.ToInteger(cbx.Tag));
            }
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").HistoryXML = xdoc_History;
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").CalculatePFSHLevel(IsExempt());
            CalculateHistory();
        }

        /// <summary>
        /// Family elements use TypeID 4, with the same caption matching and First behaviour as the
        /// other loaders.
        /// </summary>
        public void LoadFamilyElements(System.Windows.Forms.Control _GroupFamily)
        {
            foreach (Control _result in _GroupFamily.Controls.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.CheckBox)))
            {
                var resultElement = MibemexVariables.GetData<IEnumerable<clsHistoryElementsData>>("HistoryElements").Where<clsHistoryElementsData>(e => e.TypeID == 4 && e.Element.ToUpper() == _result.Text.Replace("&&", "&").ToUpper()).First();
                _result.Tag = resultElement.HistoryElementID;
                ((CheckBox)_result).CheckedChanged += new EventHandler(clsHistoryXML_FamilyCheckedChanged);
            }
        }

        void clsHistoryXML_FamilyCheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx.Checked)
            {
                this.AddPFSHFamilyItem(DataConversion.ToInteger(cbx.Tag), cbx.Text);
            }
            else
            {
                this.RemovePFSHFamilyItem(DataConversion.ToInteger(cbx.Tag));
            }
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").HistoryXML = xdoc_History;
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").CalculatePFSHLevel(IsExempt());
            CalculateHistory();
        }

        /// <summary>
        /// Past elements use TypeID 3, with the same caption matching and First behaviour as the
        /// other loaders.
        /// </summary>
        public void LoadPastElements(System.Windows.Forms.Control _GroupPast)
        {
            foreach (Control _result in _GroupPast.Controls.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.CheckBox)))
            {
                var resultElement = MibemexVariables.GetData<IEnumerable<clsHistoryElementsData>>("HistoryElements").Where<clsHistoryElementsData>(e => e.TypeID == 3 && e.Element.ToUpper() == _result.Text.Replace("&&", "&").ToUpper()).First();
                _result.Tag = resultElement.HistoryElementID;
                ((CheckBox)_result).CheckedChanged += new EventHandler(clsHistoryXML_PastCheckedChanged);
            }
        }

        void clsHistoryXML_PastCheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx.Checked)
            {
                this.AddPFSHPastItem(DataConversion.ToInteger(cbx.Tag), cbx.Text);
            }
            else
            {
                this.RemovePFSHPastItem(DataConversion.ToInteger(cbx.Tag));
            }
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").HistoryXML = xdoc_History;
            MibemexVariables.GetData<Mibemex.Business.Calculator.clsMibemexCalculator>("Calculator").CalculatePFSHLevel(IsExempt());
            CalculateHistory();
        }

        /// <summary>
        /// Walks every registered TableLayoutPanel and uses its Tag as the element TypeID.
        /// Checkboxes are matched by their existing numeric Tag rather than by caption, and each
        /// matched box gets the AWV handler. Boxes whose Tag is still "" are then hidden, while a
        /// box with a numeric tag that matches no element stays visible but has no handler. For
        /// example, a panel tagged "5" hooks a box tagged "92" if an element with TypeID 5 and ID
        /// 92 exists.
        /// </summary>
        public void LoadAWVElements()
        {
            foreach (Control _tablePanel in ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.TableLayoutPanel)))
            {
                int int_Type = DataConversion.ToInteger(_tablePanel.Tag);
                var controls = _tablePanel.Controls.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.CheckBox));
                foreach (var resultElement in MibemexVariables.GetData<IEnumerable<clsHistoryElementsData>>("HistoryElements").Where(o => o.TypeID == int_Type))
                {
                    var result = controls.Where(o => DataConversion.ToInteger(o.Tag) == resultElement.HistoryElementID);
                    if (result.Count() > 0)
                    {
                        // Reassigning the Tag turns the string "92" into the integer 92. ToString
                        // still gives "92", so the later text comparisons in SaveHistory, Load and
                        // ChangeAWVElements keep matching.
                        result.First().Tag = resultElement.HistoryElementID;
                        ((CheckBox)result.First()).CheckedChanged += new EventHandler(AWVCheckedChanged);
                    }
                }
                // Compares Tag.ToString(), which relies on SetControls having replaced null tags
                // with "".
                foreach (var controlToHide in controls.Where(o => o.Tag.ToString() == ""))
                {
                    ((CheckBox)controlToHide).Visible = false;
                }
            }
        }

        /// <summary>
        /// Switches the AWV captions between the initial and subsequent wording. Checkboxes tagged
        /// "92" or "100" take their text from the chosen dictionary, and a group box whose string
        /// Tag is "11" takes its title. Any other group box has "Establish " swapped with "Update
        /// ", and a group box tagged "18" or "12" is shown only in initial mode.
        /// </summary>
        public void ChangeAWVElements(bool initial = true)
        {
            string[] awvIDs = { "18", "12" };
            Dictionary<string, string> initialTranslation = new Dictionary<string, string>();
            initialTranslation.Add("92", "Height, weight, body mass index (or waist circumference, if appropriate) and blood pressure");
            initialTranslation.Add("100", "List of risk factors and conditions for which interventions are recommended or underway");

            Dictionary<string, string> subTranslation = new Dictionary<string, string>();
            subTranslation.Add("92", "Weight (or waist circumference, if appropriate) and blood pressure");
            subTranslation.Add("100", "List of risk factors and conditions for which interventions are recommended or underway from previous AWV");

            Dictionary<string, string> initialGroupTranslation = new Dictionary<string, string>();
            initialGroupTranslation.Add("11", "Health Risk Assessment");

            Dictionary<string, string> subGroupTranslation = new Dictionary<string, string>();
            subGroupTranslation.Add("11", "Update Health Risk Assessment");

            Dictionary<string, string> translation;
            Dictionary<string, string> groupTranslation;
            if (initial)
            {
                translation = initialTranslation;
                groupTranslation = initialGroupTranslation;
            }
            else
            {
                translation = subTranslation;
                groupTranslation = subGroupTranslation;
            }

            // Filters with the keys of the initial dictionary. Both dictionaries have the same
            // keys, so the indexer on the chosen dictionary finds every tag.
            var controls = ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.CheckBox) && initialTranslation.Keys.Contains(o.Tag.ToString()));
            if (controls.Any())
            {
                foreach (CheckBox cbx in controls)
                {
                    cbx.Text = translation[cbx.Tag.ToString()];
                }
            }
            
            var groups = ht_Controls.Values.Cast<Control>().Where(o => o is GroupBox).ToList();

            foreach (GroupBox gbx in groups)
            {
                if (gbx.Tag != null && gbx.Tag is String && groupTranslation.ContainsKey((string)gbx.Tag))
                {
                    gbx.Text = groupTranslation[(string)gbx.Tag];
                    continue;
                }
                else
                {
                    if (!initial)
                    {
                        // The Contains test ignores case, but Replace is case-sensitive and needs
                        // the trailing space. "Establish Goals" therefore becomes "Update Goals",
                        // while "establish goals" is left unchanged.
                        if (gbx.Text.ToLower().Contains("establish")) { gbx.Text = gbx.Text.Replace("Establish ", "Update "); }
                    }
                    else
                    {
                        if (gbx.Text.ToLower().Contains("update")) { gbx.Text = gbx.Text.Replace("Update ", "Establish "); }
                    }

                    // A group box tagged "18" or "12" is visible only in initial mode; every other
                    // group box keeps its current visibility.
                    if (awvIDs.Contains(gbx.Tag.ToString())) { gbx.Visible = initial; } 
                }
            }

        }

        /// <summary>
        /// When the box is checked, adds an AWVItem with the Tag as its ID. When it is unchecked,
        /// the Remove extension deletes every item with that ID, not only the first, and any
        /// exception is swallowed. CalculateHistory follows, with no AWV-specific level call.
        /// </summary>
        private void AWVCheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx.Checked)
            {
                var xelement = new XElement(m_strAWVItem, new XAttribute(m_strID, cbx.Tag.ToString()), new XAttribute(m_strDetail, cbx.Text));
                xdoc_History.Element(m_strHistory).Element(m_strAWV).Add(xelement);
            }
            else
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strAWV).Elements(m_strAWVItem).Where(o => o.Attribute(m_strID).Value == cbx.Tag.ToString()).Remove();
                }
                catch { }
            }

            CalculateHistory();
        }

        /// <summary>
        /// Same as LoadAWVElements, except that checkboxes are matched to elements by caption,
        /// ignoring case, instead of by tag.
        /// </summary>
        public void LoadIPPEElements()
        {
            foreach (Control _tablePanel in ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.TableLayoutPanel)))
            {
                int int_Type = DataConversion.ToInteger(_tablePanel.Tag);
                var controls = _tablePanel.Controls.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.CheckBox)); 
                foreach (var resultElement in MibemexVariables.GetData<IEnumerable<clsHistoryElementsData>>("HistoryElements").Where(o => o.TypeID == int_Type))
                {
                    var result = controls.Where(o => o.Text.ToLower() == resultElement.Element.ToLower());
                    if (result.Count() > 0)
                    {
                        result.First().Tag = resultElement.HistoryElementID;
                        ((CheckBox)result.First()).CheckedChanged += new EventHandler(IPPECheckedChanged);
                    }
                }

                // Boxes that no element matched keep the "" set by SetControls and are hidden
                // here.
                foreach (var controlToHide in controls.Where(o => o.Tag.ToString() == ""))
                {
                    ((CheckBox)controlToHide).Visible = false;
                }
            }
        }

        /// <summary>
        /// Same add and remove-all pattern as AWVCheckedChanged, applied under the IPPE element.
        /// </summary>
        private void IPPECheckedChanged(object sender, EventArgs e)
        {
            CheckBox cbx = (CheckBox)sender;
            if (cbx.Checked)
            {
                var xelement = new XElement(m_strIPPEItem, new XAttribute(m_strID, cbx.Tag.ToString()), new XAttribute(m_strDetail, cbx.Text));
                xdoc_History.Element(m_strHistory).Element(m_strIPPE).Add(xelement);
            }
            else
            {
                try
                {
                    xdoc_History.Element(m_strHistory).Element(m_strIPPE).Elements(m_strIPPEItem).Where(o => o.Attribute(m_strID).Value == cbx.Tag.ToString()).Remove();
                }
                catch { }

            }
            CalculateHistory();
        }

        /// <summary>
        /// Restores a saved visit into the controls. It expects a table element with row children
        /// that carry HistoryItemID and HistoryElementValue attributes, plus optional
        /// HistoryUnobtainable attributes on the table. Checking a box fires that box's handlers,
        /// so the tree, counts and levels are rebuilt through the normal add path rather than
        /// written directly.
        /// </summary>
        public void Load(XDocument HistoryElements)
        {
            // Clears the chief-complaint combo before the rows are applied, so a visit without a
            // row 41 leaves it empty.
            if (ht_Controls.Contains("cboAddChiefComplaint")) { ((ComboBox)ht_Controls["cboAddChiefComplaint"]).SelectedIndex = -1; }
            if (HistoryElements != null)
            {
                // Each row is applied on its own, and a row whose ID matches no registered control
                // is ignored.
                foreach (var HistoryElementData in HistoryElements.Element("table").Elements("row"))
                {
                    // Finds controls whose Tag text equals the row's ID, ignoring radio buttons
                    // because their tags hold unobtainable levels. This depends on SetControls
                    // having replaced null tags with "", and only the first match is used.
                    var result = ht_Controls.Values.Cast<Control>().Where(o => o.Tag.ToString() == HistoryElementData.Attribute("HistoryItemID").Value && o.GetType() != typeof(System.Windows.Forms.RadioButton));
                    if (result.Any())
                    {
                        if (result.First().GetType() == typeof(System.Windows.Forms.CheckBox))
                        {
                            ((System.Windows.Forms.CheckBox)result.First()).Checked = true;
                        }
                        else if (HistoryElementData.Attribute("HistoryItemID").Value == "42")
                        {
                            // Stored chronic counts are mapped back to combo items: "3" becomes
                            // "3+", and "-1", the unset value from GetChronicDiseases, becomes "".
                            // A value such as "2" is left as it is.
                            string value = HistoryElementData.Attribute("HistoryElementValue").Value;
                            value = value == "3" ? "3+" : value;
                            value = value == "-1" ? "" : value;
                            ((System.Windows.Forms.ComboBox)ht_Controls["cboChronicIllness"]).SelectedItem = value;
                        }
                        // Row 41 also sets the chief-complaint combo, in addition to checking the
                        // control tagged "41" in the branch above.
                        if (HistoryElementData.Attribute("HistoryItemID").Value == "41")
                        {
                            ((ComboBox)ht_Controls["cboAddChiefComplaint"]).SelectedItem = HistoryElementData.Attribute("HistoryElementValue").Value;
                        }
                    }
                }
                // A non-blank HistoryUnobtainable attribute checks cbxAdditionalHistory. The code
                // then selects the radio button whose tag equals the saved level and restores the
                // reason text, where those attributes exist.
                if (HistoryElements.Element("table").Attributes("HistoryUnobtainable").Any() && HistoryElements.Element("table").Attribute("HistoryUnobtainable").Value.Trim().Length > 0)
                {
                    ((System.Windows.Forms.CheckBox)ht_Controls["cbxAdditionalHistory"]).Checked = true;
                    if (HistoryElements.Element("table").Attributes("HistoryUnobtainableLevel").Any())
                    {
                        string _HistoryUnobtainableLevel = HistoryElements.Element("table").Attribute("HistoryUnobtainableLevel").Value;
                        // FirstOrDefault with an as-cast leaves the radio buttons unchanged when
                        // no tag matches the saved level.
                        RadioButton button = ht_Controls.Values.Cast<Control>().Where(r => r.Tag.ToString() == _HistoryUnobtainableLevel && r.GetType() == typeof(System.Windows.Forms.RadioButton)).FirstOrDefault() as RadioButton;
                        if (button != null) { button.Checked = true; }
                    }
                    if (HistoryElements.Element("table").Attributes("HistoryUnobtainableReason").Any())
                    {
                        ((System.Windows.Forms.TextBox)ht_Controls["txtHistoryUnobtainable"]).Text = HistoryElements.Element("table").Attribute("HistoryUnobtainableReason").Value;
                    }
                }
            }
        }

        public void Load(DataAccess.Office.VisitHistory.clsVisitHistoryData HistoryElements)
        {
        }

        /// <summary>
        /// Flattens the tree depth-first: an element with children is descended into, and each leaf
        /// with an ID attribute becomes a row. A section element with no items is a leaf without an
        /// ID and produces nothing. For example, an HPIItem with ID "7" under History/HPI gives a
        /// row with HistoryItemID "7" and an empty HistoryElementValue.
        /// </summary>
        private void SaveHistoryNode(XElement _SourceNode, XElement _TargetNode)
        {
            if (_SourceNode.HasElements)
            {
                foreach (var childNode in _SourceNode.Elements())
                {
                    SaveHistoryNode(childNode, _TargetNode);
                }
            }
            else
            {
                if (_SourceNode.Attributes(m_strID).Any())
                {
                    // A leaf with ID "42" carries the chronic disease count when one is set. The
                    // value -1 means unset, and such a leaf gets an empty value like any other
                    // row.
                    if (_SourceNode.Attribute(m_strID).Value == "42" && this.GetChronicDiseases() != -1)
                    {
                        _TargetNode.Add(new XElement("row", new XAttribute("HistoryItemID", _SourceNode.Attribute(m_strID).Value), new XAttribute("HistoryElementValue", this.GetChronicDiseases().ToString())));
                    }
                    else
                    {
                        _TargetNode.Add(new XElement("row", new XAttribute("HistoryItemID", _SourceNode.Attribute(m_strID).Value), new XAttribute("HistoryElementValue", "")));
                    }
                }
            }
        }

        /// <summary>
        /// Builds a table element from the section values, the unobtainable data and the tree rows.
        /// It then appends rows for the controls tagged 41, 42 and 23, whose handlers add no item
        /// elements for them, and finally converts all rows into history records on the visit.
        /// </summary>
        public void SaveHistory(DataAccess.Office.VisitMaster.clsVisitMasterData Visit)
        {
            XDocument historyxml = new XDocument();
            XElement xmlelement = new XElement("table");
            xmlelement.Add(new XAttribute("HPIValue", this.HPIValue));
            xmlelement.Add(new XAttribute("ROSValue", this.ROSValue));
            xmlelement.Add(new XAttribute("PFSHValue", this.PFSHValue));
            xmlelement.Add(new XAttribute("HistoryUnobtainable", this.HistoryUnobtainable));
            xmlelement.Add(new XAttribute("HistoryUnobtainableLevel", this.HistoryUnobtainableLevel));
            // The reason is "" when no txtHistoryUnobtainable control was registered.
            xmlelement.Add(new XAttribute("HistoryUnobtainableReason", (ht_Controls.ContainsKey("txtHistoryUnobtainable")) ? ((TextBox)ht_Controls["txtHistoryUnobtainable"]).Text : ""));
            SaveHistoryNode(xdoc_History.Element(m_strHistory), xmlelement);
            // The control tagged "41" is cast to CheckBox. When it is checked, its row value is
            // the text of the chief-complaint combo.
            var cbx = ht_Controls.Values.Cast<Control>().Where(o => o.Tag.ToString() == "41").FirstOrDefault();
            if (cbx != null)
            {
                if (((CheckBox)cbx).Checked)
                {
                    xmlelement.Add(new XElement("row", new XAttribute("HistoryItemID", 41), new XAttribute("HistoryElementValue", ((ComboBox)ht_Controls["cboAddChiefComplaint"]).Text)));
                }
            }
            // Cast<ComboBox> throws InvalidCastException if the control tagged "42" is not a combo
            // box. A row is written only when an item is selected.
            var cboCC = ht_Controls.Values.Cast<Control>().Where(o => o.Tag.ToString() == "42").Cast<ComboBox>().FirstOrDefault();
            if (cboCC != null)
            {
                if (cboCC.SelectedIndex != -1)
                {
                    xmlelement.Add(new XElement("row", new XAttribute("HistoryItemID", 42), new XAttribute("HistoryElementValue", cboCC.Text)));
                }
            }
            // The all-others box has no ROSItem, so its row is added here, with an empty value,
            // when the box is checked.
            var cbxAllReviewed = ht_Controls.Values.Cast<Control>().Where(o => o.Tag.ToString() == "23").FirstOrDefault();
            if (cbxAllReviewed != null)
            {
                if (((CheckBox)cbxAllReviewed).Checked)
                {
                    xmlelement.Add(new XElement("row", new XAttribute("HistoryItemID", 23), new XAttribute("HistoryElementValue", "")));
                }
            }
            historyxml.Add(xmlelement);
            // The visit takes the rows and the unobtainable history in the office database's form.
            Visit.History = xmlelement.Elements("row").Select(o => new DataAccess.Office.VisitHistory.clsVisitHistoryData { VisitID = Visit.VisitID, HistoryItemID = DataConversion.ToInteger(o.Attribute("HistoryItemID").Value), HistoryElementValue = o.Attribute("HistoryElementValue").Value }).ToList();
            // An empty HistoryUnobtainable gives null. Otherwise the visit gets a record whose
            // level is converted to an integer and whose reason is taken from the table attribute.
            Visit.HistoryUnobtainable = this.HistoryUnobtainable.Length == 0 ? null : new DataAccess.Office.VisitHistory.clsVisitHistoryUnobtainableData { VisitID = Visit.VisitID, HistoryUnobtainableLevel = DataConversion.ToInteger(this.HistoryUnobtainableLevel), HistoryUnobtainableReason = xmlelement.Attribute("HistoryUnobtainableReason").Value };
        }

        /// <summary>
        /// Returns true when at least one interval-service row has a date range that covers the
        /// visit date and a service type that the patient's service is a child of. First throws
        /// when no row matches, and that exception, or any failed lookup, gives false.
        /// </summary>
        private bool IsIntervalHistory()
        {
            try
            {
                var service = MibemexVariables.GetData<IEnumerable<clsHistoryIntervalServicesData>>("HistoryIntervalServices").Where(o => o.BeginDate <= MibemexVariables.GetData<DateTime>("VisitDate") && 
                                                                                                                o.EndDate >= MibemexVariables.GetData<DateTime>("VisitDate") && 
                                                                                                                MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").Service.isChildOf(o.ServiceTypeID)
                                                                                                                ).First();
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            
        }

        /// <summary>
        /// Central recalculation called by the handlers. It recounts ROS and the PFSH groups (HPI
        /// is counted on add and remove), hands the tree to the calculator and computes the PFSH
        /// and overall levels. It then copies the section values to any registered labels, updates
        /// the component label and finally recalculates the CPT code.
        /// </summary>
        public void CalculateHistory()
        {
            // The counts are refreshed first, so the Count attributes are current when the tree is
            // handed to the calculator.
            RecalcPFSHSocialItem();
            RecalcPFSHFamilyItemCount();
            RecalcPFSHPastCount();
            RecalcROSCount();
            Calculator.clsMibemexCalculator objCalc = MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator");
            objCalc.HistoryXML = this.xdoc_History;
            objCalc.CalculatePFSHLevel(IsExempt());
            // IsIntervalHistory is evaluated on every call, reading the shared store each time.
            objCalc.CalculateHistoryLevel(IsIntervalHistory());
            if (ht_Controls.ContainsKey("lblHPILevel")) { ((System.Windows.Forms.Label)ht_Controls["lblHPILevel"]).Text = this.HPIValue; }
            if (ht_Controls.ContainsKey("lblROSLevel")) { ((System.Windows.Forms.Label)ht_Controls["lblROSLevel"]).Text = this.ROSValue; }
            if (ht_Controls.ContainsKey("lblPFSHLevel")) { ((System.Windows.Forms.Label)ht_Controls["lblPFSHLevel"]).Text = this.PFSHValue; }
            // The component label shows HistoryValue only while the control stored as
            // "historycontrol" is visible.
            if (MibemexVariables.GetData<Control>("historycontrol").Visible) { MibemexVariables.GetData<Label>("ComponentLabel").Text = this.HistoryValue; }            
            MibemexVariables.GetData<Calculator.clsMibemexCalculator>("Calculator").CalculateCPTCode();
        }

        /// <summary>
        /// Unlike HistoryControls, this returns a lazy view rather than a new list, so it also sees
        /// controls registered after the call.
        /// </summary>
        public IEnumerable<Control> Controls
        {
            get
            {
                return ht_Controls.Values.Cast<Control>();
            }
        }

        /// <summary>
        /// Reads the selected item's text and throws NullReferenceException when nothing is
        /// selected or cboChronicIllness is not registered.
        /// </summary>
        public string ChronicIllness
        {
            get
            {
                return ((ComboBox)ht_Controls["cboChronicIllness"]).SelectedItem.ToString();
            }
            set
            {
                ((ComboBox)ht_Controls["cboChronicIllness"]).SelectedItem = value;
            }
        }

        /// <summary>
        /// True only when the patient has a service whose HistoryScreenID is 2; IsAWV tests for 3
        /// in the same way.
        /// </summary>
        public bool IsIPPE()
        {
            bool isIPPE = false;
            var service = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").Service;
            if (service != null) { isIPPE = service.HistoryScreenID == 2; }
            return isIPPE;
        }

        public bool IsAWV()
        {
            bool isIPPE = false;
            var service = MibemexVariables.GetData<Business.Patient.clsPatientXML>("PatientXML").Service;
            if (service != null) { isIPPE = service.HistoryScreenID == 3; }
            return isIPPE;
        }

        /// <summary>
        /// Unchecks every registered checkbox that is checked. Each uncheck fires that box's
        /// handlers, so items leave the tree and the levels are recalculated one box at a time. The
        /// chronic-illness and chief-complaint combos are cleared afterwards.
        /// </summary>
        public void Reset()
        {
            foreach (CheckBox cbx in ht_Controls.Values.Cast<Control>().Where(o => o.GetType() == typeof(System.Windows.Forms.CheckBox)))
            {
                if (cbx.Checked) { cbx.Checked = false; }
            }

            if (ht_Controls.Contains("cboChronicIllness")) { ((ComboBox)ht_Controls["cboChronicIllness"]).SelectedItem = ""; }
            if (ht_Controls.Contains("cboAddChiefComplaint")) { ((ComboBox)ht_Controls["cboAddChiefComplaint"]).SelectedIndex = -1; }
        }

        /// <summary>
        /// Rewrites the "ChiefComplaint" configuration value from the combo's current items. The
        /// old value is deleted and set to empty, each non-blank item is added as an Item element,
        /// and the changes are saved. The trim test skips the " " placeholder that
        /// LoadChiefComplaint adds. Items must be strings, because the foreach casts each one.
        /// </summary>
        public void SaveChiefComplaint()
        {
            MibemexConfiguration ICConfig = new MibemexConfiguration();
            ICConfig.DeleteValue("ChiefComplaint");
            ICConfig.SetValue("ChiefComplaint", "", false);
            foreach (string strItem in (ht_Controls["cboAddChiefComplaint"] as ComboBox).Items)
            {
                if(strItem.Trim().Length > 0)
                ICConfig.SetValue("ChiefComplaint", new XElement("Item",strItem), false);
            }
            ICConfig.SaveChanges();
        }

        /// <summary>
        /// Shows the help text of the element whose name matches, ignoring case. When no element
        /// matches or its help text is null, the element name itself is shown.
        /// </summary>
        public void GetHistoryHelpText(string _Element)
        {
            var _Help = MibemexVariables.GetData<IEnumerable<clsHistoryElementsData>>("HistoryElements").Where(h => h.Element.ToLower() == _Element.ToLower()).Select(h => h.HelpText).FirstOrDefault();
            if (_Help != null)
            {
                MibemexVariables.GetData<RichTextBox>("HelpText").Text = _Help;
            }
            else
            {
                MibemexVariables.GetData<RichTextBox>("HelpText").Text = _Element;
            }
        }

        /// <summary>
        /// Matches the history type whose TypeID, as text, equals the tag. When nothing matches,
        /// the help box keeps its current text.
        /// </summary>
        public void GetHistoryTypeHelpText(string _Tag)
        {
            var _Help = MibemexVariables.GetData<IEnumerable<clsHistoryTypesData>>("HistoryTypes").Where(h => h.TypeID.ToString() == _Tag).Select(h => h.HelpText).FirstOrDefault();
            if (_Help != null)
            {
                MibemexVariables.GetData<RichTextBox>("HelpText").Text = _Help;
            }
        }

        /// <summary>
        /// Refills the chief-complaint combo on its UI thread. It clears the combo and adds a
        /// single-space placeholder; if the history data access returns a list, it then turns on
        /// sorting and adds each saved complaint. The load call sits inside the Invoke delegate, so
        /// it runs on the UI thread too. cboAddChiefComplaint must already be registered by
        /// SetControls.
        /// </summary>
        public void LoadChiefComplaint()
        {
            MibemexConfiguration ICConfig = new MibemexConfiguration();

            System.Windows.Forms.ComboBox cboAddChiefComplaint = (System.Windows.Forms.ComboBox)ht_Controls["cboAddChiefComplaint"];

            DataAccess.Office.VisitHistory.VisitHistory vh = new DataAccess.Office.VisitHistory.VisitHistory();
            cboAddChiefComplaint.Invoke(new MethodInvoker(() =>
            {
                cboAddChiefComplaint.Items.Clear();
                var lstCC = vh.LoadChiefComplaint();
                cboAddChiefComplaint.Items.Add(" ");
                if (lstCC != null)
                {
                    // Setting Sorted sorts the items already present, including the placeholder,
                    // and keeps the items added afterwards in sorted order.
                    cboAddChiefComplaint.Sorted = true; 
                    foreach (string strCC in lstCC)
                    {
                        cboAddChiefComplaint.Items.Add(strCC);
                    }
                }
            }));

        }
    }
}
