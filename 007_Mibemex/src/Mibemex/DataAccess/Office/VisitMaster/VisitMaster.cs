/*
 * Passes each visit master operation on to a clsVisitMaster built over its own clsOffice, with no
 * logic of its own. The four deleted and archived setters all call SetVisitMasterType and differ
 * only in the type name and the 1 or 0 they pass.
 */
using Mibemex.DataAccess.Office.Audit_Trail;
using Mibemex.DataAccess.Office.VisitDiagnosis;
using Mibemex.DataAccess.Office.VisitHistory;
using System.Collections.Generic;
using System.Data.Entity;

namespace Mibemex.DataAccess.Office.VisitMaster
{
    public class VisitMaster
    {
        private clsOffice cls_Office;
        private clsVisitMaster cls_VisitMaster;

        /// <summary>
        /// Each VisitMaster creates its own clsOffice and clsVisitMaster, so separate instances
        /// share neither.
        /// </summary>
        public VisitMaster()
        {
            cls_Office = new clsOffice();
            cls_VisitMaster  = new clsVisitMaster(cls_Office);
        }
        public void SaveVisitMaster(clsVisitMasterData VMData)
        {
            cls_VisitMaster.SaveVisitMaster(VMData);
        }
        public void SaveBulkVisitMaster(IEnumerable<clsVisitMasterData> Visits)
        {
            cls_VisitMaster.SaveBulkVisitMaster(Visits);
        }
        /// <summary>
        /// CopyUsers defaults to false and copyManagementData to true, and both are passed on
        /// unchanged, as in UpdateVisitMaster.
        /// </summary>
        public void AddVisitMaster(clsVisitMasterData VMData, bool CopyUsers = false, bool copyManagementData = true)
        {
            cls_VisitMaster.AddVisitMaster(VMData, CopyUsers, copyManagementData);
        }
        public void UpdateVisitMaster(clsVisitMasterData VMData, bool CopyUsers = false, bool copyManagementData = true)
        {
            cls_VisitMaster.UpdateVisitMaster(VMData, CopyUsers, copyManagementData);
        }
        public void DeleteVisitMaster(string _VisitID)
        {
            cls_VisitMaster.DeleteVisitMaster(_VisitID);
        }
        public IEnumerable<clsVisitMasterData> GetVisitMasterSingleOrParent(string _OfficeID)
        {
            return cls_VisitMaster.GetVisitMasterSingleOrParent(_OfficeID);
        }
        /// <summary>
        /// GetVisitMaster is overloaded by office only, by visit and office, and by visit with a
        /// bool _Filler, and each returns whatever clsVisitMaster returns for the same arguments.
        /// </summary>
        public IEnumerable<clsVisitMasterData> GetVisitMaster(string _OfficeID)
        {
            return cls_VisitMaster.GetVisitMaster(_OfficeID);
        }
        public clsVisitMasterData GetVisitMaster(string visitID, string _OfficeID)
        {
            return cls_VisitMaster.GetVisitMaster(visitID, _OfficeID);
        }
        public clsVisitMasterData GetVisitMaster(string _VisitID, bool _Filler)
        {
            return cls_VisitMaster.GetVisitMaster(_VisitID, _Filler);
        }
        /// <summary>
        /// Marking a visit deleted sends "Deleted" with 1 and restoring it sends the same name with
        /// 0, while the "" and -1 are the same for all four setters.
        /// </summary>
        public void SetVisitMasterDeleted(string[] visitIDs)
        {
            cls_VisitMaster.SetVisitMasterType(visitIDs, "Deleted", 1, "", -1);
        }
        public void SetVisitMasterRestoredFromDeleted(string[] visitIDs)
        {
            cls_VisitMaster.SetVisitMasterType(visitIDs, "Deleted", 0, "", -1);
        }
        /// <summary>
        /// Archiving and its restore mirror the deleted pair, with "Archive" as the name.
        /// </summary>
        public void SetVisitMasterArchived(string[] visitIDs)
        {
            cls_VisitMaster.SetVisitMasterType(visitIDs, "Archive", 1, "", -1);
        }
        public void SetVisitMasterRestoredFromArchived(string[] visitIDs)
        {
            cls_VisitMaster.SetVisitMasterType(visitIDs, "Archive", 0, "", -1);
        }
        public AffectedVisit GetAffectedVisit(string visitID, string _OfficeID)
        {
            return cls_VisitMaster.GetAffectedVisit(visitID, _OfficeID);
        }
    }
}
