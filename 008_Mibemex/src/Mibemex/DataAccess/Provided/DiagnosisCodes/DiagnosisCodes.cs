namespace Mibemex.DataAccess.Provided.DiagnosisCodes
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using Mibemex.DataAccess.Provided;

	/// <summary>
	/// For Dealing with List routines
	/// </summary>
	public class DiagnosisCodes
	{
		/// <summary>
		/// Each facade instance owns its own clsProvided, shared only with its worker.
		/// </summary>
		clsProvided cls_Provided;
		clsDiagnosisCodes cls_DiagnosisCodes;


		/// <summary>
		/// Public entry point for diagnosis codes; every method forwards unchanged to the internal
		/// worker.
		/// </summary>
		public DiagnosisCodes()
		{
			cls_Provided = new clsProvided();
			cls_DiagnosisCodes = new clsDiagnosisCodes(cls_Provided);
		}

		public void AddDiagnosisCodes(clsDiagnosisCodesData CodeData)
		{
			cls_DiagnosisCodes.AddDiagnosisCodes(CodeData);
		}
		public void UpdateDiagnosisCodes(clsDiagnosisCodesData CodeData)
		{
			cls_DiagnosisCodes.UpdateDiagnosisCodes(CodeData);
		}

		/// <summary>
		/// Throws if no row has this code.
		/// </summary>
		public void DeleteDiagnosisCodes(string _Code)
		{
			cls_DiagnosisCodes.DeleteDiagnosisCodes(_Code);
		}

		/// <summary>
		/// Return List
		/// </summary>
		/// <returns></returns>	
		public IEnumerable<clsDiagnosisCodesData> GetDiagnosisCodes()
		{
			return cls_DiagnosisCodes.GetDiagnosisCodes();
		}
		/// <summary>
		/// To get a list of pairs for the combo
		/// </summary>
		/// <returns></returns>
		public IEnumerable<clsDiagnosisDisplay> GetDiagnosisDisplays()
		{
			return cls_DiagnosisCodes.GetDiagnosisDisplays();
		}

		/// <summary>
		/// returns a list of the diagnosis acceptable at the time of _Date
		/// </summary>
		/// <param name="_Date"></param>
		/// <returns></returns>
		public DataTable GetDiagnosisCodes(DateTime _Date)
		{
			return cls_DiagnosisCodes.GetDiagnosisCodes(_Date);
		}

		/// <summary>
		/// Get the max date for diag codes for the backend updates
		/// </summary>
		/// <returns></returns>
		public DateTime? GetMaxDxDate()
		{
			return cls_DiagnosisCodes.GetMaxDxDate();
		}

	}
}
