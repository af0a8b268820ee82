/*
 * Public entry point for specialty records. The constructor creates one clsProvided and a
 * clsSpecialties built on it. Each method forwards to the clsSpecialties method of the same name.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace Mibemex.DataAccess.Provided.Specialties
{
    public class Specialties
    {
        clsProvided cls_Provided;
        clsSpecialties cls_Specialties;

        public Specialties()
        {
            cls_Provided = new clsProvided();
            cls_Specialties = new clsSpecialties(cls_Provided);
        }

        public void AddSpecialties(clsSpecialtiesData SData)
        {
            cls_Specialties.AddSpecialties(SData);
        }
        public void UpdateSpecialties(clsSpecialtiesData SData)
        {
            cls_Specialties.UpdateSpecialties(SData);
        }
        public void DeleteSpecialties(string _SpecialtyID)
        {
            cls_Specialties.DeleteSpecialties(_SpecialtyID);
        }
        public IEnumerable<clsSpecialtiesData> GetSpecialties()
        {
            return cls_Specialties.GetSpecialties();
        }

        /// <summary>
        /// When no specialty has this ID, the result is an empty clsSpecialtiesData with a null
        /// SpecialtyID, not null.
        /// </summary>
        public clsSpecialtiesData GetSpecialty(string SpecialityID)
        {
            clsSpecialtiesData dataOut = new clsSpecialtiesData();
            return cls_Specialties.GetSpecialty(SpecialityID);
        }
        public DataTable GetSpecialties(DateTime _Date)
        {
            return cls_Specialties.GetSpecialties(_Date);
        }
    }
}
