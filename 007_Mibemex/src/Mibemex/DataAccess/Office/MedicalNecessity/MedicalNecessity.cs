/*
 * Wraps clsMedicalNecessity and passes each save, add, delete and read of a visit's medical
 * necessity data straight through to it with the same arguments.
 */
using OfficeServer;

namespace Mibemex.DataAccess.Office.MedicalNecessity
{
    public class MedicalNecessity
    {
        clsOffice cls_Office;
        clsMedicalNecessity cls_MedicalNecessity;

        /// <summary>
        /// Each instance creates its own clsOffice, and the clsMedicalNecessity built on it serves
        /// every call this wrapper makes.
        /// </summary>
        public MedicalNecessity()
        {
            cls_Office = new clsOffice();
            cls_MedicalNecessity = new clsMedicalNecessity(cls_Office);
        }

        public void SaveMedicalNecessity(clsVisitMedicalNecessityData DData, string visitID)
        {
            cls_MedicalNecessity.SaveMedicalNecessity(DData, visitID);
        }

        public void AddMedicalNecessity(clsVisitMedicalNecessityData VMNData, string visitID)
        {
            cls_MedicalNecessity.AddMedicalNecessity(VMNData, visitID);
        }

        public void DeleteMedicalNecessity(string _VisitID)
        {
            cls_MedicalNecessity.DeleteMedicalNecessity(_VisitID);
        }

        public clsVisitMedicalNecessityData GetVisitMedicalNecessity(string _VisitID)
        {

            return cls_MedicalNecessity.GetVisitMedicalNecessity(_VisitID);

        }
    }
}
