/*
 * Gives callers a parameterless entry point for resident records. It builds its own clsOffice and
 * clsResidents once, forwards each call to clsResidents unchanged, and returns whatever that
 * returns.
 */
using OfficeServer;
using System;
using System.Collections.Generic;

namespace Mibemex.DataAccess.Office.Residents {
    public class Residents {
        clsOffice cls_Office;
        clsResidents cls_Residents;

        /// <summary>
        /// Each Residents instance creates a separate clsOffice, so two instances never share one
        /// through this class.
        /// </summary>
        public Residents(){
            cls_Office = new clsOffice();
            cls_Residents = new clsResidents(cls_Office);
        }

        public void AddResidents(clsResidentsData RData){
            cls_Residents.AddResidents(RData);
        }
        /// <summary>
        /// The batch overload hands the whole sequence over in one call rather than looping here.
        /// </summary>
        public void AddResidents(IEnumerable<clsResidentsData> RData){
            cls_Residents.AddResidents(RData);
        }
        public void UpdateResidents(clsResidentsData RData){
            cls_Residents.UpdateResidents(RData);
        }
        public void DeleteResidents(string _OfficeID, string _ResidentID){
            cls_Residents.DeleteResidents(_OfficeID, _ResidentID);
        }
        public clsResidentsData GetResident(string _OfficeID, string _ResidentID){
            return cls_Residents.GetResident(_OfficeID, _ResidentID);
        }
        public IEnumerable<clsResidentsData> GetComparableResidents(string ResidentID, string Office1ID, string Office2ID){
            return cls_Residents.GetComparableResidents(ResidentID, Office1ID, Office2ID);
        }
        public IEnumerable<clsResidentsData> GetResidents(string _OfficeID){
            return cls_Residents.GetResidents(_OfficeID);
        }
        public IEnumerable<clsResidentsData> GetResidents(string _OfficeID, DateTime? LastTimestamp){
            return cls_Residents.GetResidents(_OfficeID, LastTimestamp);
        }
        public void SaveResident(clsResidentsData SelectedResident){
            cls_Residents.SaveResident(SelectedResident);
        }
    }
}
