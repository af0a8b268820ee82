/*
 * Carries one specialty's ID, name and validity dates to and from clsSpecialties.
 */
using System;

namespace Mibemex.DataAccess.Provided.Specialties
{
    public class clsSpecialtiesData
    {
        public string SpecialtyID { get; set; }
        public string Specialty { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
    }
}
