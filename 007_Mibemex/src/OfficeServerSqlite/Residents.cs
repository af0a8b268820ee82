/*
 * Resident entity scoped to an office, with a collection of the visit records that refer to it.
 * The explicit iResidents members cast assigned values to Offices or ICollection<VisitMaster> and
 * throw InvalidCastException on any other type. The constructor gives VisitMaster an empty
 * HashSet, while Offices starts null.
 */
using System;
using System.Collections.Generic;

namespace OfficeServerSqlite
{
    public class Residents : global::Mibemex.DataAccess.Office.iResidents
    {
        object global::Mibemex.DataAccess.Office.iResidents.Offices { get => Offices; set => Offices = (Offices)value; }
        object global::Mibemex.DataAccess.Office.iResidents.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }

        public Residents()
        {
            this.VisitMaster = new HashSet<VisitMaster>();
        }

        /// <summary>
        /// ResidentID and OfficeID form the composite key in that order, so resident IDs are unique
        /// only within each office.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column(Order = 0)]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string ResidentID { get; set; }
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string LastName { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string FirstName { get; set; }
        /// <summary>
        /// Archive is a plain bool and defaults to false on a new resident.
        /// </summary>
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public Nullable<System.DateTime> RevisionDate { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual ICollection<VisitMaster> VisitMaster { get; set; }
    }
}
