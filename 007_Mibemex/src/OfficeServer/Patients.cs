/*
 * Represents one patient within an office, with name, birth date and gender text and links to the
 * office and to visit records. The constructor starts both visit collections empty, and the
 * explicit iPatients members pass the navigations through as objects, casting on assignment.
 */
using Mibemex.DataAccess.Office;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace OfficeServer
{
    public class Patients : iPatients
    {
        public Patients()
        {
            this.VisitAuditPrep = new HashSet<VisitAuditPrep>();
            this.VisitMaster = new HashSet<VisitMaster>();
        }
        /// <summary>
        /// Column Order ranks the two [Key] properties, PatientID first and OfficeID second, so the
        /// same patient ID can occur once in each office.
        /// </summary>
        [Key]
        [Column(Order = 0)]
        [StringLength(255)]
        public string PatientID { get; set; }
        [Key]
        [Column(Order = 1)]
        [StringLength(50)]
        public string OfficeID { get; set; }
        [StringLength(50)]
        public string LastName { get; set; }
        [StringLength(50)]
        public string FirstName { get; set; }
        /// <summary>
        /// DOB is text of up to 50 characters rather than a DateTime, so no date format is enforced
        /// here.
        /// </summary>
        [StringLength(50)]
        public string DOB { get; set; }
        [StringLength(50)]
        public string Gender { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }
        public virtual ICollection<VisitMaster> VisitMaster { get; set; }

        object iPatients.Offices { get => Offices; set => Offices = (Offices)value; }
        object iPatients.VisitAuditPrep { get => VisitAuditPrep; set => VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        object iPatients.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }

        public int Revision { get; set; }

        public DateTime? RevisionDate { get; set; }
    }
}
