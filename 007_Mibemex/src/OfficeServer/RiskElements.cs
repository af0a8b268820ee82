/*
 * Describes one risk element for an office, with a single key, a required office ID and
 * description, integer category and level IDs, a nullable archive flag, and revision fields.
 */
using Mibemex.DataAccess.Office;
using System;
using System.ComponentModel.DataAnnotations;

namespace OfficeServer
{
    public class RiskElements : iRiskElements
    {
        [Key]
        [StringLength(50)]
        public string RiskElementID { get; set; }
        [Required]
        [StringLength(50)]
        public string OfficeID { get; set; }
        public int RiskCategoryID { get; set; }
        public int RiskLevelID { get; set; }
        [Required]
        [StringLength(255)]
        public string RiskDescription { get; set; }
        /// <summary>
        /// Archive here is bool?, so null is a third state besides true and false.
        /// </summary>
        public bool? Archive { get; set; }
        public int Revision { get; set; }
        public DateTime? RevisionDate { get; set; }

        public virtual Offices Offices { get; set; }

        object iRiskElements.Offices { get => Offices; set => Offices = (Offices)value; }
    }
}
