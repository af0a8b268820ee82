/*
 * Represents a resident within an office, with names, an archive flag, revision fields, and links
 * to the office and to visit records. The constructor starts the visit collection empty, and the
 * explicit iResidents members pass both navigations through as objects, casting on assignment.
 */
using Mibemex.DataAccess.Office;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    public class Residents : iResidents
    {
        public Residents()
        {
            this.VisitMaster = new HashSet<VisitMaster>();
        }
        /// <summary>
        /// ResidentID allows up to 255 characters and comes first in the composite key, with
        /// OfficeID second.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(255)]
        public string ResidentID { get; set; }
        [Key]
        [Column(Order = 1)]
        [StringLength(50)]
        public string OfficeID { get; set; }
        [StringLength(50)]
        public string LastName { get; set; }
        [StringLength(50)]
        public string FirstName { get; set; }
        public bool Archive { get; set; }
        public int Revision { get; set; }
        public DateTime? RevisionDate { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual ICollection<VisitMaster> VisitMaster { get; set; }

        object iResidents.Offices { get => Offices; set => Offices = (Offices)value; }
        object iResidents.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }
    }
}
