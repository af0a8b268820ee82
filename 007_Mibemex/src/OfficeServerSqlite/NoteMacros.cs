/*
 * Maps a note macro owned by an office, with its name, contents, optional type and point value,
 * revision data and the visit records that use it. The constructor starts both visit collections
 * as empty sets so links can be added before saving.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;
using System.Data.Entity.Spatial;
using Mibemex.DataAccess.Office;

namespace OfficeServerSqlite
{
    public class NoteMacros : iNoteMacros
    {
        object iNoteMacros.Offices
        {
            get { return Offices; }
            set { Offices = (Offices)value; }
        }

        /// <summary>
        /// iNoteMacros gets explicit members only for Offices and VisitMaster here; VisitAuditPrep
        /// has no explicit iNoteMacros member.
        /// </summary>
        object iNoteMacros.VisitMaster
        {
            get { return VisitMaster; }
            set { VisitMaster = (ICollection<VisitMaster>)value; }
        }

        public NoteMacros()
        {
            VisitAuditPrep = new HashSet<VisitAuditPrep>();
            VisitMaster = new HashSet<VisitMaster>();
        }

        [Key]
        [StringLength(int.MaxValue)]
        public string NoteMacroID { get; set; }

        [Required]
        [StringLength(int.MaxValue)]
        public string OfficeID { get; set; }

        public int? MacroTypeID { get; set; }

        [Required]
        [StringLength(int.MaxValue)]
        public string MacroName { get; set; }

        [StringLength(int.MaxValue)]
        public string MacroContents { get; set; }

        public int? MacroPointValue { get; set; }

        public int Revision { get; set; }

        public DateTime? RevisionDate { get; set; }

        /// <summary>
        /// Archive defaults to false; MacroTypeID and MacroPointValue stay null when not given.
        /// </summary>
        public bool Archive { get; set; }

        public virtual Offices Offices { get; set; }

        public virtual ICollection<VisitAuditPrep> VisitAuditPrep { get; set; }

        public virtual ICollection<VisitMaster> VisitMaster { get; set; }
    }
}
