/*
 * Builds a dictionary of office records, each with a formatted location line and an empty
 * provider-visit list. The source is either a report document's Header element or a data-access
 * office object. When the Header has an Offices list, LoadData adds one entry per office keyed by
 * its id, or only the first office under the key MasterOffice when byOffice is false. A Header
 * without Offices is read as a single office. LoadData also sets onlyOfficeID when the result is a
 * single office and takes the reviewer from the Auditor element.
 */
using Mibemex.DataAccess.Office;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ReportsGenerator.DataLoading
{
    public class OfficeInformation
    {
        #region data
        /// <summary>
        /// Set only when exactly one office was loaded; it stays null when there is no Header or
        /// when several offices are loaded.
        /// </summary>
        public string onlyOfficeID;
        public string reviewer;
        public Dictionary<string, officeData> dictOffices = new Dictionary<string, officeData>();
        #endregion

        #region structs
        /// <summary>
        /// This is a struct stored by value in dictOffices, so the fields of an entry cannot be
        /// changed through the indexer. The providerVisitList reference is shared by every copy, so
        /// adding to it through any copy updates the stored entry.
        /// </summary>
        public struct officeData
        {
            public string id;
            public string name;
            public string streetAddress;
            public string location;
            public string phone;
            public string fax;
            public List<ProviderClassVisits> providerVisitList;
        }

        /// <summary>
        /// visitList is not created here, so a caller must assign a list before calling AddVisit,
        /// or the call throws NullReferenceException. AddVisit is virtual, so subclasses may
        /// override it.
        /// </summary>
        public class ProviderClassVisits
        {
            public List<LoadVisitData> visitList;
            public string OfficeKey;
            public string ProviderKey;
            public string OtherKey;

            public virtual void AddVisit(LoadVisitData visitData)
            {
                visitList.Add(visitData);
            }
        }
        #endregion

        public void LoadData(XDocument reportData, bool byOffice = true)
        {
            if (ProcessXMLUtilities.NodeChecker(reportData.Element("table"), "Header"))
            {
                var thisOffice = reportData.Element("table").Element("Header");
                if (ProcessXMLUtilities.NodeChecker(thisOffice, "Offices"))
                {
                    if (byOffice)
                    {
                        // Each office element is stored under its own OfficeID, so two offices
                        // with the same id make Dictionary.Add throw ArgumentException.
                        var officeSet = thisOffice.Element("Offices").Elements().Select(o => o);
                        foreach (XElement reportOffice in officeSet)
                        {
                            GetOfficeData(reportOffice, byOffice);

                            // officeSet is a deferred query, so Count() enumerates the Offices
                            // children again. With exactly one office, this records that office's
                            // id as onlyOfficeID.
                            if (officeSet.Count() == 1)
                            {
                                onlyOfficeID = dictOffices.Keys.FirstOrDefault();
                            }
                        }
                    }
                    else
                    {
                        // Only the first office element is read. With an empty Offices list this
                        // is null, and GetOfficeData throws NullReferenceException.
                        var reportOffice = thisOffice.Element("Offices").Elements().Select(o => o).FirstOrDefault();

                        GetOfficeData(reportOffice, byOffice);
                        // The single entry is keyed MasterOffice, so onlyOfficeID becomes that key
                        // rather than the office's own id.
                        onlyOfficeID = dictOffices.Keys.FirstOrDefault();

                    }
                }
                else
                {
                    // Without an Offices list, the Header itself carries the office fields.
                    GetOfficeData(thisOffice, byOffice);
                    onlyOfficeID = dictOffices.Keys.FirstOrDefault();
                }
                // A Header without an Auditor element throws NullReferenceException here, after
                // the offices have already been added.
                reviewer = ProcessXMLUtilities.Unescape(thisOffice.Element("Auditor").Value);
            }
        }

        /// <summary>
        /// Every Office* child element must exist, or reading its Value throws
        /// NullReferenceException.
        /// </summary>
        private void GetOfficeData(XElement reportOffice, bool byOffice)
        {
            officeData thisBuild = new officeData();
            
            thisBuild.id = ProcessXMLUtilities.Unescape(reportOffice.Element("OfficeID").Value);
            thisBuild.name = ProcessXMLUtilities.Unescape(reportOffice.Element("OfficeName").Value);

            thisBuild.streetAddress = ProcessXMLUtilities.Unescape(reportOffice.Element("OfficeAddress").Value);
            var cityValue = ProcessXMLUtilities.Unescape(reportOffice.Element("OfficeCity").Value);
            var stateValue = ProcessXMLUtilities.Unescape(reportOffice.Element("OfficeState").Value);
            var zipValue = ProcessXMLUtilities.Unescape(reportOffice.Element("OfficeZip").Value);

            // Joins city, state and zip. City "Town", state "ST" and zip "123" give "Town, ST
            // 123"; an empty state gives "Town 123"; both empty give "123". The middle branch
            // tests for a length greater than one, so a one-character city or state with the other
            // empty falls to the last branch and keeps the comma.
            if (cityValue.Length == 0 && stateValue.Length == 0) thisBuild.location = zipValue;
            else if (cityValue.Length == 0 && stateValue.Length > 1 || cityValue.Length > 1 && stateValue.Length == 0) thisBuild.location = cityValue + stateValue + " " + zipValue;
            else thisBuild.location = cityValue + ", " + stateValue + " " + zipValue;

            thisBuild.phone = ProcessXMLUtilities.Unescape(reportOffice.Element("OfficePhone").Value);
            thisBuild.fax = ProcessXMLUtilities.Unescape(reportOffice.Element("OfficeFax").Value);
            thisBuild.providerVisitList = new List<ProviderClassVisits>();
            if (byOffice)
            {
                dictOffices.Add(thisBuild.id, thisBuild);
            }
            else
            {
                dictOffices.Add("MasterOffice", thisBuild);
            }
        }

        /// <summary>
        /// Uses the same record and location rules as the XML path, but always keys the entry by
        /// OfficeID. A repeated id throws ArgumentException, and a null City or State throws when
        /// its Length is read.
        /// </summary>
        public void GetOfficeData(Mibemex.DataAccess.Office.Office.clsOfficesData reportOffice)
        {
            officeData thisBuild = new officeData();

            thisBuild.id = reportOffice.OfficeID;
            thisBuild.name = reportOffice.Name;

            thisBuild.streetAddress = reportOffice.Address;
            var cityValue = reportOffice.City;
            var stateValue = reportOffice.State;
            var zipValue = reportOffice.Zip;

            if (cityValue.Length == 0 && stateValue.Length == 0) thisBuild.location = zipValue;
            else if (cityValue.Length == 0 && stateValue.Length > 1 || cityValue.Length > 1 && stateValue.Length == 0) thisBuild.location = cityValue + stateValue + " " + zipValue;
            else thisBuild.location = cityValue + ", " + stateValue + " " + zipValue;

            thisBuild.phone = reportOffice.Phone;
            thisBuild.fax = reportOffice.Fax;
            thisBuild.providerVisitList = new List<ProviderClassVisits>();
            dictOffices.Add(thisBuild.id, thisBuild);
        }


    }
}
