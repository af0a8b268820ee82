/*
 * Patient entity scoped to an office, with collections of the visit records that refer to it. The
 * explicit iPatients members expose Offices and the two collections as object and cast on
 * assignment, so a value of the wrong type throws InvalidCastException. The constructor gives both
 * collections an empty HashSet, while Offices stays null until assigned or loaded.
 */
using System;
using System.Collections.Generic;

namespace OfficeServerSqlite
{
    public class Patients : global::Mibemex.DataAccess.Office.iPatients
    {
        object global::Mibemex.DataAccess.Office.iPatients.Offices { get => Offices; set => Offices = (Offices)value; }
        object global::Mibemex.DataAccess.Office.iPatients.VisitAuditPrep { get => VisitAuditPrep; set => VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        object global::Mibemex.DataAccess.Office.iPatients.VisitMaster { get => VisitMaster; set => VisitMaster = (ICollection<VisitMaster>)value; }
        public Patients()
        {
            this.VisitAuditPrep = new HashSet<VisitAuditPrep>();
            this.VisitMaster = new HashSet<VisitMaster>();
        }

        /// <summary>
        /// The two Key attributes with Column Order form a composite key, PatientID first and then
        /// OfficeID. The same PatientID may appear once in each office, but not twice in one
        /// office.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column(Order = 0)]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string PatientID { get; set; }
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string LastName { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string FirstName { get; set; }
        /// <summary>
        /// DOB is kept as text; nothing here parses it or checks its format.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string DOB { get; set; }
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string Gender { get; set; }
        /// <summary>
        /// Revision is a plain int that starts at zero, and RevisionDate is null until set; this
        /// class never updates either one.
        /// </summary>
        public int Revision { get; set; }
        public Nullable<System.DateTime> RevisionDate { get; set; }

        public virtual Offices Offices { get; set; }
        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }
        public virtual ICollection<VisitMaster> VisitMaster { get; set; }
    }
}
