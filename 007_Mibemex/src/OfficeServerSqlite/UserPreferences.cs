/*
 * Holds one user's saved settings, keyed by UserID, with a navigation to the Users entity.
 * Nullable fields let a row leave any setting unset instead of storing a default.
 */
using System;

namespace OfficeServerSqlite
{
    public class UserPreferences
    {
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string UserID { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string LastOffice { get; set; }

        /// <summary>
        /// Null means no choice has been saved, so readers must handle a missing value.
        /// </summary>
        public Nullable<int> DefaultExamType { get; set; }

        public Nullable<bool> DiagnosisByCode { get; set; }

        public Nullable<bool> ProcedureByCode { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(2147483647)]
        public string DefaultMDM { get; set; }

        public Nullable<bool> LinkedProcedureDiagnosis { get; set; }

        public Nullable<int> RVULocality { get; set; }

        public Nullable<int> RVUType { get; set; }

        public Nullable<int> FeeMultiplier { get; set; }

        /// <summary>
        /// Because this is virtual, Entity Framework can put a lazy-loading proxy in this
        /// reference.
        /// </summary>
        public virtual Users Users { get; set; }
    }
}
