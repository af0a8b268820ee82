/*
 * Specialty entity for an office, listing the attending and requesting providers that refer to it.
 * Explicit iSpecialties members expose Offices and both collections as object and cast on
 * assignment, so a mismatched type throws InvalidCastException. The constructor starts both
 * provider collections empty; Offices stays null until assigned or loaded.
 */
using System;
using System.Collections.Generic;

namespace OfficeServerSqlite
{
    public class Specialties : global::Mibemex.DataAccess.Office.iSpecialties
    {
        object global::Mibemex.DataAccess.Office.iSpecialties.Offices { get => Offices; set => Offices = (Offices)value; }
        object global::Mibemex.DataAccess.Office.iSpecialties.ProvidersAttending { get => ProvidersAttending; set => ProvidersAttending = (ICollection<ProvidersAttending>)value; }
        object global::Mibemex.DataAccess.Office.iSpecialties.ProvidersRequesting { get => ProvidersRequesting; set => ProvidersRequesting = (ICollection<ProvidersRequesting>)value; }

        public Specialties()
        {
            this.ProvidersAttending = new HashSet<ProvidersAttending>();
            this.ProvidersRequesting = new HashSet<ProvidersRequesting>();
        }

        /// <summary>
        /// SpecialtyID alone is the key, unlike the composite keys on the provider entities.
        /// OfficeID is Required, so validation rejects a null or empty office ID.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string SpecialtyID { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Specialty { get; set; }
        /// <summary>
        /// Specialty and SpecialtyNumber are optional strings; SpecialtyNumber is stored as text,
        /// and no numeric format is checked.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string SpecialtyNumber { get; set; }
        public int Revision { get; set; }
        public Nullable<System.DateTime> RevisionDate { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual ICollection<ProvidersAttending> ProvidersAttending { get; set; }
        public virtual ICollection<ProvidersRequesting> ProvidersRequesting { get; set; }
    }
}
