/*
 * Reads every CPT rubric row through a context from the shared clsProvided and copies each into a
 * clsCPTRubricsData with DataConversion.CopyProperties.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mibemex.DataAccess.Provided.CPT_Rubrics
{
	/// <summary>
	/// For Dealing with List routines
	/// </summary>
	internal class clsCPTRubrics
	{
		clsProvided cls_Provided;

		public clsCPTRubrics(clsProvided _Provided)
		{
			cls_Provided = _Provided;
		}

		/// <summary>
		/// Return List
		/// </summary>
		/// <returns></returns>
		public IEnumerable<clsCPTRubricsData> GetCPTRubrics()
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				// resultSet is an unexecuted query, so each Count() call and the foreach each run
				// against the database.
				var resultSet = efProvided.CPTRubrics.Select(o => o);
				if (resultSet.Count() > 0)
				{
					int i = 0; 
					clsCPTRubricsData[] result = new clsCPTRubricsData[resultSet.Count()];
					foreach(ProvidedServer.CPTRubrics o in resultSet)
					{
						result[i] = DataConversion.CopyProperties<clsCPTRubricsData, ProvidedServer.CPTRubrics>(o, true); 
						i++; 
					}
					return result.AsEnumerable(); 
				}
				// An empty table yields null, not an empty sequence, so callers must check for
				// null before enumerating.
				return null;
			}
		}

	}

	public class clsCPTRubricsData
	{
		public int RubricID { get; set; }
		public int ParentRubricID { get; set; }
		public string LowRange { get; set; }
		public string HiRange { get; set; }
		public string Description { get; set; }
	}
}
