/*
 * Maps one named preference to an Entity Framework row, keyed by its name. A display name, a
 * description and a revision stamp are kept beside the value.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Mibemex.DataAccess.Office;

namespace OfficeServer
{
    public class Preferences : iOfficePreferences
    {
        /// <summary>
        /// The name is the primary key, so each name has at most one row, and saving a second row
        /// with the same name fails.
        /// </summary>
        [Key]
        [StringLength(255)]
        public string PreferenceName { get; set; }

        [Required]
        [StringLength(50)]
        public string PreferenceValue { get; set; }

        public int Revision { get; set; }

        public DateTime? RevisionDate { get; set; }

        [Column(TypeName = "ntext")]
        public string DisplayName { get; set; }

        [Column(TypeName = "ntext")]
        public string Description { get; set; }
    }
}
