/*
 * Maps one procedure line on a visit, with description, modifier, fee, RVU and units, plus the
 * diagnoses it is tied to.
 */
namespace OfficeServer
{
	using System.Collections.Generic;
	using System.ComponentModel.DataAnnotations;
	using System.ComponentModel.DataAnnotations.Schema;
	using Mibemex.DataAccess.Office;
	using Mibemex.DataAccess.Office.VisitProcedures;

	public class VisitProcedures : iVisitProcedures, iProcedureData, iBaseVisitProcedure
	{
		/// <summary>
		/// Casts from object as VisitMaster does, so a wrong type throws InvalidCastException.
		/// </summary>
		object iVisitProcedures.VisitMaster { get => VisitMaster; set => VisitMaster = (VisitMaster)value; }
		object iVisitProcedures.VisitDiagnosis { get => VisitDiagnosis; set => VisitDiagnosis = (ICollection<VisitDiagnosis>)value; }

		public VisitProcedures()
		{
			this.VisitDiagnosis = new HashSet<VisitDiagnosis>();
		}

		/// <summary>
		/// Four-part key of VisitID, Provider, Ordinal and Code, so one visit can hold the same
		/// code twice if the flag or ordinal differs, for example Ordinal 1 and Ordinal 2.
		/// </summary>
		[Key]
		[Column(Order = 0)]
		[StringLength(50)]
		public string VisitID { get; set; }

		[Key]
		[Column(Order = 1)]
		public bool Provider { get; set; }

		[Key]
		[Column(Order = 2)]
		[DatabaseGenerated(DatabaseGeneratedOption.None)]
		public int Ordinal { get; set; }

		[Key]
		[Column(Order = 3)]
		[StringLength(255)]
		public string Code { get; set; }

		/// <summary>
		/// Required with AllowEmptyStrings, so validation rejects null but accepts an empty string;
		/// modifier below follows the same rule.
		/// </summary>
		[Required(AllowEmptyStrings = true)]
		[StringLength(255)]
		public string Description { get; set; }

		[Required(AllowEmptyStrings = true)]
		[StringLength(2048)]
		public string modifier { get; set; }
		public decimal fee { get; set; }
		public decimal RVU { get; set; }
		public int Units { get; set; }
		public bool SingleProcedure { get; set; }

		public virtual ICollection<VisitDiagnosis> VisitDiagnosis { get; set; }
		public virtual VisitMaster VisitMaster { get; set; }
	}
}
