using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Office.RiskElements
{
    /// <summary>
    /// Public entry point for risk elements. Every method hands straight over to clsRiskElements.
    /// </summary>
    public class RiskElements
    {
        clsOffice cls_Office;
        clsRiskElements cls_RiskElements;

        /// <summary>
        /// Each instance owns its own clsOffice, shared only with the clsRiskElements made here.
        /// </summary>
        public RiskElements()
        {
            cls_Office = new clsOffice();
            cls_RiskElements = new clsRiskElements(cls_Office);
        }

        /// <summary>
        /// Add a new RiskElement to the Database.
        /// </summary>
        public void AddRiskElements(clsRiskElementsData REData)
        {
            cls_RiskElements.AddRiskElements(REData);
        }

        public void AddRiskElements(IEnumerable<clsRiskElementsData> REData)
        {
            cls_RiskElements.AddRiskElements(REData);
        }

        /// <summary>
        /// Update RiskElements in the Database.
        /// </summary>
        public void UpdateRiskElements(clsRiskElementsData REData)
        {
            cls_RiskElements.UpdateRiskElements(REData);
        }

        /// <summary>
        /// Delete a new RiskElement from the Database.
        /// </summary>
        public void DeleteRiskElements(string _RiskElementID)
        {
            cls_RiskElements.DeleteRiskElements(_RiskElementID);
        }

        /// <summary>
        /// Returns the RiskElement data.
        /// </summary>
        public IEnumerable<clsRiskElementsData> GetRiskElements(string _OfficeID, DateTime? Timestamp)
        {
            return cls_RiskElements.GetRiskElements(_OfficeID, Timestamp);
        }

        /// <summary>
        /// Returns the RiskElement data.
        /// </summary>
        public IEnumerable<clsRiskElementsData> GetRiskElements(string _OfficeID)
        {
            return cls_RiskElements.GetRiskElements(_OfficeID);
        }

        /// <summary>
        /// Returns the RiskElement data.
        /// </summary>
        public clsRiskElementsData GetRiskElement(string _OfficeID, string _RiskDescription)
        {
            return cls_RiskElements.GetRiskElement(_OfficeID, _RiskDescription);
        }

        public clsRiskElementsData GetRiskElementByID(string RiskElementID)
        {
            return cls_RiskElements.GetRiskElementByID(RiskElementID);
        }

        /// <summary>
        /// Updates the incoming RiskElement in the Database. If it does not exists
        /// it is added to the Database.
        /// </summary>
        public void SaveRiskElement(clsRiskElementsData SelectedRiskElement)
        {
            cls_RiskElements.SaveRiskElement(SelectedRiskElement);
        }
    }
}
