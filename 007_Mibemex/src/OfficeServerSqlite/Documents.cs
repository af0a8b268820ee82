/*
 * Maps a document row owned by an office, with revision tracking, an optional visit link and
 * references to its pages and visit records. It also holds a single reference and a collection of
 * its own type alongside DocumentParentID. The constructor fills every collection with an empty
 * set, so code may add child documents, pages or visit records to a new instance before it is
 * attached or saved.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using Mibemex.DataAccess.Office;

namespace OfficeServerSqlite
{
    public class Documents : iDocument
    {
        /// <summary>
        /// Only Offices, VisitAuditPrep, VisitMaster and Pages have explicit iDocument members
        /// here; each casts on set and throws InvalidCastException for a value of another type.
        /// </summary>
        object iDocument.Offices
        {
            get { return Offices; }
            set { Offices = (Offices)value; }
        }

        object iDocument.VisitAuditPrep
        {
            get { return VisitAuditPrep; }
            set { VisitAuditPrep = (ICollection<VisitAuditPrep>)value; }
        }

        object iDocument.VisitMaster
        {
            get { return VisitMaster; }
            set { VisitMaster = (ICollection<VisitMaster>)value; }
        }

        object iDocument.Pages
        {
            get { return Pages; }
            set { Pages = (ICollection<Pages>)value; }
        }

        public Documents()
        {
            Documents1 = new HashSet<Documents>();
            Pages = new HashSet<Pages>();
            VisitAuditPrep = new HashSet<VisitAuditPrep>();
            VisitMaster = new HashSet<VisitMaster>();
        }

        [Key]
        [StringLength(int.MaxValue)]
        public string DocumentID { get; set; }

        [StringLength(int.MaxValue)]
        public string DocumentParentID { get; set; }

        [Required]
        [StringLength(int.MaxValue)]
        public string DocumentName { get; set; }

        [StringLength(int.MaxValue)]
        public string VisitID { get; set; }

        /// <summary>
        /// Nullable, so an unset visibility stays distinct from false.
        /// </summary>
        public bool? Visible { get; set; }

        [Required]
        [StringLength(int.MaxValue)]
        public string OfficeID { get; set; }

        /// <summary>
        /// Revision and DocumentSecondaryID are non-nullable ints and default to 0 on a new
        /// instance.
        /// </summary>
        public int Revision { get; set; }

        public DateTime? RevisionDate { get; set; }

        public int DocumentSecondaryID { get; set; }

        public virtual ICollection<Documents> Documents1 { get; set; }

        public virtual Documents Documents2 { get; set; }

        public virtual Offices Offices { get; set; }

        public virtual ICollection<Pages> Pages { get; set; }

        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }

        public virtual ICollection<VisitMaster> VisitMaster { get; set; }
    }
}
