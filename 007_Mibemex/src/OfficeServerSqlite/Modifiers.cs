/*
 * Maps an office's modifier code with an optional description and revision data, keyed by its own
 * ModifierID rather than by the code.
 */
using System;
using System.Data.Entity;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServerSqlite
{
    public class Modifiers : iModifiers
    {
        /// <summary>
        /// The office reference is reachable through iModifiers as object; setting a value of
        /// another type throws InvalidCastException.
        /// </summary>
        object iModifiers.Offices
        {
            get { return Offices; }
            set { Offices = (Offices)value; }
        }

        [Required]
        [StringLength(int.MaxValue)]
        public string Modifier { get; set; }

        [Required]
        [StringLength(int.MaxValue)]
        public string OfficeID { get; set; }

        [StringLength(int.MaxValue)]
        public string Description { get; set; }

        [Key]
        [StringLength(int.MaxValue)]
        public string ModifierID { get; set; }

        public int Revision { get; set; }

        public DateTime? RevisionDate { get; set; }

        public virtual Offices Offices { get; set; }
    }
}
