/*
 * Lists one specialty for an office under a single SpecialtyID key, with a required office ID, a
 * name, a number of up to 10 characters, and revision fields. It links to its office and to
 * attending and requesting providers. The constructor starts both provider collections empty, and
 * the explicit iSpecialties members expose them as objects and cast assigned values back.
 */
using Mibemex.DataAccess.Office;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    public class Specialties : iSpecialties
    {
        public Specialties()
        {
            this.ProvidersAttending = new HashSet<ProvidersAttending>();
            this.ProvidersRequesting = new HashSet<ProvidersRequesting>();
        }
        /// <summary>
        /// Because SpecialtyID alone is the key, each ID belongs to exactly one office, unlike the
        /// composite keys in Payors and Patients, where the office ID is part of the key.
        /// </summary>
        [Key]
        [StringLength(50)]
        public string SpecialtyID { get; set; }
        [Required]
        [StringLength(50)]
        public string OfficeID { get; set; }
        [StringLength(255)]
        public string Specialty { get; set; }
        [StringLength(10)]
        public string SpecialtyNumber { get; set; }
        public int Revision { get; set; }
        public DateTime? RevisionDate { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual ICollection<ProvidersAttending> ProvidersAttending { get; set; }
        public virtual ICollection<ProvidersRequesting> ProvidersRequesting { get; set; }

        object iSpecialties.Offices { get => Offices; set => Offices = (Offices)value; }
        object iSpecialties.ProvidersAttending { get => ProvidersAttending; set => ProvidersAttending = (ICollection<ProvidersAttending>)value; }
        object iSpecialties.ProvidersRequesting { get => ProvidersRequesting; set => ProvidersRequesting = (ICollection<ProvidersRequesting>)value; }
    }
}
