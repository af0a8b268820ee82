/*
 * Maps one user's preference row, keyed by UserID, holding defaults such as last office, exam
 * type, coding choices and RVU and fee settings; every preference beyond the key is nullable, so
 * null means no stored choice.
 */
namespace OfficeServer {
	using System;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;

	public class UserPreferences {

		[Key]
		[StringLength(50)]
		public string UserID { get; set; }

		[StringLength(50)]
		public string LastOffice { get; set; }
		public Nullable<int> DefaultExamType { get; set; }
		public Nullable<bool> DiagnosisByCode { get; set; }
		public Nullable<bool> ProcedureByCode { get; set; }

		[StringLength(50)]
		public string DefaultMDM { get; set; }
		public Nullable<bool> LinkedProcedureDiagnosis { get; set; }
		public Nullable<int> RVULocality { get; set; }
		public Nullable<int> RVUType { get; set; }
		public Nullable<int> FeeMultiplier { get; set; }

		public virtual Users Users { get; set; }
	}
}
