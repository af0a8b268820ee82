/*
 * Wraps a clsDiagnosisCodesData for combo display and exposes its code, dates and two labels. It
 * also provides upper-case copies of the labels, computed on first read, and an isValid flag that
 * is set when both code and description are non-empty.
 */
namespace Mibemex.DataAccess.Provided.DiagnosisCodes
{
	using System;

	public class clsDiagnosisDisplay
	{
		public clsDiagnosisCodesData Data;
		private string _CodeFirstUpper;
		private string _DescFirstUpper;
		public bool isValid;
		public string Code
		{
			get
			{
				return Data.Code;
			}
		}
		public string CodeFirstDefault
		{
			get
			{
				return Data.CodeFirstDisplay;
			}
		}
		public string DescriptionFirstDefault
		{
			get
			{
				return Data.DescriptionFirstDisplay;
			}
		}

		public DateTime BeginDate
		{
			get
			{
				return Data.BeginDate;
			}
		}
		public DateTime EndDate
		{
			get
			{
				return Data.EndDate;
			}
		}


		public string CodeFirstUpper
		{
			get
			{
				// The upper-case text is cached on first access, so later changes to Data's labels
				// are not reflected here.
				if (_CodeFirstUpper == null)
				{
					_CodeFirstUpper = CodeFirstDefault.ToUpper();
				}
				return _CodeFirstUpper;
			}
		}
		public string DescriptionFirstUpper
		{
			get
			{
				if (_DescFirstUpper == null)
				{
					_DescFirstUpper = DescriptionFirstDefault.ToUpper();
				}
				return _DescFirstUpper;
			}
		}

		public clsDiagnosisDisplay(clsDiagnosisCodesData data)
		{
			// The labels are rebuilt on the caller's own object. With Code "A1" and a null
			// Description, CodeFirstDisplay becomes "A1 " and isValid is false.
			data.CodeFirstDisplay = data.Code + " " + data.Description;
			data.DescriptionFirstDisplay = data.Description + " " + data.Code;
			Data = data;
			isValid = !String.IsNullOrEmpty(Code) && (!String.IsNullOrEmpty(Data.Description));
		}

		public clsDiagnosisDisplay(ProvidedServer.DiagnosisCodes orig)
		{
			Data = new clsDiagnosisCodesData
			{
				Code = orig.Code,
				Description = orig.Description,
				BeginDate = orig.BeginDate.Value,
				EndDate = orig.EndDate.Value,
				Version = orig.version,
				CodeFirstDisplay = orig.Code + " " + orig.Description,
				DescriptionFirstDisplay = orig.Description + " " + orig.Code
			};
			isValid = !String.IsNullOrEmpty(Code) && (!String.IsNullOrEmpty(Data.Description));
		}
	}
}
