/*
 * Carries one diagnosis code with its date span and version, plus two precomputed labels that the
 * explicit cast from the entity fills: code then description, and description then code.
 */
namespace Mibemex.DataAccess.Provided.DiagnosisCodes
{
	using System;

	public class clsDiagnosisCodesData : Provided.iDiagnosisAndProcedures
	{
		public string Code { get; set; }
		public string Description { get; set; }
		public DateTime BeginDate { get; set; }
		public DateTime EndDate { get; set; }
		public int Version { get; set; }

		private string _CodeFirstDisplay = "";
		private string _DescriptionFirstDisplay = "";
		public string CodeFirstDisplay
		{
			get
			{
				return _CodeFirstDisplay;
			}
			set
			{
				_CodeFirstDisplay = value;
			}
		}
		public string DescriptionFirstDisplay
		{
			get
			{
				return _DescriptionFirstDisplay;
			}
			set
			{
				_DescriptionFirstDisplay = value;
			}
		}

		/// <summary>
		/// BeginDate and EndDate use .Value, so a row with a null date makes this cast throw.
		/// </summary>
		public static explicit operator clsDiagnosisCodesData(ProvidedServer.DiagnosisCodes orig)
		{
			return new clsDiagnosisCodesData
			{
				Code = orig.Code,
				Description = orig.Description,
				BeginDate = orig.BeginDate.Value,
				EndDate = orig.EndDate.Value,
				Version = orig.version,
				CodeFirstDisplay = orig.Code + " " + orig.Description,
				DescriptionFirstDisplay = orig.Description + " " + orig.Code
			};
		}
	}
}
