/*
 * Reads and writes diagnosis code rows through an Entity Framework context taken from the shared
 * clsProvided, opening and disposing one context per call so no tracked state survives between
 * methods. Single-record add and update copy properties by name with reflection between
 * clsDiagnosisCodesData and the entity, and update and delete locate rows by Code. Lookups return
 * converted data objects, display wrappers for combos, or a DataTable filtered by date. A year-end
 * import extends or creates codes for a given year.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.Entity;
using Mibemex.DataAccess.Provided.DiagnosisCodes;

namespace Mibemex.DataAccess.Provided.DiagnosisCodes
{
	internal class clsDiagnosisCodes
	{
		clsProvided cls_Provided;

		public clsDiagnosisCodes(clsProvided _Provided)
		{
			cls_Provided = _Provided;
		}

		public void AddDiagnosisCodes(clsDiagnosisCodesData CodeData)
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				ProvidedServer.DiagnosisCodes newCode = new ProvidedServer.DiagnosisCodes();
				Type ct = newCode.GetType();
				Type pt = CodeData.GetType();
				// Every entity property is filled from the data property of the same
				// case-sensitive name; where none exists, GetProperty returns null, the resulting
				// exception is swallowed and the property keeps its default.
				foreach (var pi in ct.GetProperties())
				{
					if (pi.Name == "MasterID")
					{
						try
						{
							// MasterID is given a new GUID.
							pi.SetValue(newCode, Guid.NewGuid().ToString("N"), null);
						}
						catch { }
						continue;
					}
					try
					{
						pi.SetValue(newCode, pt.GetProperty(pi.Name).GetValue(CodeData), null);
					}
					catch { }
				}
				efProvided.DiagnosisCodes.Add(newCode);
				efProvided.SaveChanges();
			}
		}

		public void UpdateDiagnosisCodes(clsDiagnosisCodesData CodeData)
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				// First throws when no row has this Code; when several rows share it, only the
				// first is changed. MasterID has no counterpart in clsDiagnosisCodesData, so it
				// keeps its stored value.
				var thisCode = efProvided.DiagnosisCodes.Where(p => p.Code == CodeData.Code).First();
				Type ct = thisCode.GetType();
				Type pt = CodeData.GetType();
				foreach (var pi in ct.GetProperties())
				{
					try
					{
						pi.SetValue(thisCode, pt.GetProperty(pi.Name).GetValue(CodeData), null);
					}
					catch { }
				}
				efProvided.SaveChanges();
			}
		}

		public void DeleteDiagnosisCodes(string _Code)
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				ProvidedServer.DiagnosisCodes thisCode = efProvided.DiagnosisCodes.Where(p => p.Code == _Code).First();
				efProvided.DiagnosisCodes.Remove(thisCode);
				efProvided.SaveChanges();
			}
		}

		/// <summary>
		/// Return list
		/// </summary>
		/// <returns></returns>
		public IEnumerable<clsDiagnosisCodesData> GetDiagnosisCodes()
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity(true))
			{
				efProvided.Configuration.LazyLoadingEnabled = false;              
				// The cast below unwraps BeginDate and EndDate with .Value, so a single row with a
				// null date makes the whole call throw.
				var resultSet = efProvided.DiagnosisCodes.OrderBy(p => p.Code).AsNoTracking().ToList();
				List<clsDiagnosisCodesData> result = new List<clsDiagnosisCodesData>();
				foreach (var line in resultSet)
				{
					result.Add((clsDiagnosisCodesData)line);
				}
				return result;
			}
		}

		/// <summary>
		/// To get a list of pairs for the combo
		/// </summary>
		/// <returns></returns>
		public IEnumerable<clsDiagnosisDisplay> GetDiagnosisDisplays()
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity(true))
			{
				efProvided.Configuration.LazyLoadingEnabled = false;
				efProvided.Database.CommandTimeout = 120;
				var resultSet = efProvided.DiagnosisCodes.OrderBy(p => p.Code).Select(p =>
							new clsDiagnosisCodesData
							{
								Code = p.Code,
								BeginDate = p.BeginDate ?? DateTime.MinValue,
								EndDate = p.EndDate ?? DateTime.MinValue,
								Description = p.Description,
								Version = p.version
							}).AsNoTracking().ToList();
				List<clsDiagnosisDisplay> result = new List<clsDiagnosisDisplay>();
				foreach (var line in resultSet)
				{
					result.Add(new clsDiagnosisDisplay(line));
				}
				return result;
			}
		}

		/// <summary>
		/// returns a list of the diagnosis acceptable at the time of _Date
		/// </summary>
		/// <param name="_Date"></param>
		/// <returns></returns>
		public DataTable GetDiagnosisCodes(DateTime _Date)
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				// Both bounds are inclusive; a row whose BeginDate or EndDate is null fails the
				// comparison and is left out.
				return DataConversion.LINQToDataTable(efProvided.DiagnosisCodes.Where(p => p.BeginDate <= _Date && p.EndDate >= _Date));
			}
		}

		/// <summary>
		/// To get the "new" diag list. Only used year-end
		/// </summary>
		/// <param name="dt_NewDiagCodes"></param>
		public void AddDiagnosisCodes(DataTable dt_NewDiagCodes, string _Year)
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				string currentCode = "";
				// For a year N, TestDate is Dec 31 of N-1 and the new span runs from Jan 1 to Dec
				// 31 of N.
				DateTime TestDate = new DateTime(DataConversion.ToInteger(_Year) - 1, 12, 31);
				DateTime newEndDate = new DateTime(DataConversion.ToInteger(_Year), 12, 31);
				DateTime newBeginDate = new DateTime(DataConversion.ToInteger(_Year), 1, 1);
				foreach (DataRow dr in dt_NewDiagCodes.Rows)
				{
					currentCode = dr["Code"].ToString();
					try
					{
						var existingCodeSet = efProvided.DiagnosisCodes.Where(f => f.Code == currentCode && f.EndDate == TestDate);
						// A code whose span ended on TestDate is extended by one year to Dec 31 of
						// N; if none matches, First throws and the catch adds the code as a new
						// row with a fresh MasterID. Any other failure in this block also falls
						// into that catch.
						existingCodeSet.First().EndDate = existingCodeSet.First().EndDate.Value.AddYears(1);
					}
					catch
					{
						ProvidedServer.DiagnosisCodes newCode = new ProvidedServer.DiagnosisCodes();
						newCode.MasterID = Guid.NewGuid().ToString("N");
						newCode.Code = dr["Code"].ToString();
						newCode.BeginDate = newBeginDate;
						newCode.EndDate = newEndDate;
						newCode.Description = dr["Description"].ToString();
						efProvided.DiagnosisCodes.Add(newCode);
					}
					// Saving after each row means earlier rows stay persisted even if a later one
					// fails.
					efProvided.SaveChanges();
				}
			}
		}

		/// <summary>
		/// Get the max date for diag codes for the backend updates
		/// </summary>
		/// <returns></returns>
		public DateTime? GetMaxDxDate()
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				// Max over the nullable EndDate gives null when the table has no rows.
				return efProvided.DiagnosisCodes.Select(d => d.EndDate).Max();
			}
		}
	}
}
