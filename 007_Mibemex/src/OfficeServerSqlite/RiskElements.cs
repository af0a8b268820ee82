/*
 * Risk element entity for an office, holding integer category and level IDs and a required
 * description. The using directive inside the namespace lets iRiskElements be named without the
 * global prefix used elsewhere. Its Offices member casts on assignment and throws
 * InvalidCastException for a value that is not Offices.
 */
using System;

namespace OfficeServerSqlite
{
    using Mibemex.DataAccess.Office;

    public class RiskElements : iRiskElements
    {
        object iRiskElements.Offices { get => Offices; set => Offices = (Offices)value; }

        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string RiskElementID { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string OfficeID { get; set; }
        public int RiskCategoryID { get; set; }
        public int RiskLevelID { get; set; }
        [System.ComponentModel.DataAnnotations.Required]
        [System.ComponentModel.DataAnnotations.StringLength(int.MaxValue)]
        public string RiskDescription { get; set; }
        /// <summary>
        /// Archive is nullable here, so an unset value is null rather than false.
        /// </summary>
        public Nullable<bool> Archive { get; set; }
        public int Revision { get; set; }
        public Nullable<System.DateTime> RevisionDate { get; set; }

        public virtual Offices Offices { get; set; }
    }
}
