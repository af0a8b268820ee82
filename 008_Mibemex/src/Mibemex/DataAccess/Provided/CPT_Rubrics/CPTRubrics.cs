/*
 * Public entry point for reading CPT rubric rows. The constructor builds one clsProvided and hands
 * it to an internal clsCPTRubrics, and GetCPTRubrics forwards to it, returning null when the table
 * is empty.
 */
using System.Collections.Generic;
using Mibemex.DataAccess.Provided.CPT_Rubrics;


namespace Mibemex.DataAccess.Provided.CPT_Rubrics
{
	/// <summary>
	/// For Dealing with List routines
	/// </summary>
	public class CPTRubrics
    {
		clsProvided cls_Provided;
		clsCPTRubrics cls_CPTRubrics;
        

		#region Constructor
		public CPTRubrics()
		{
			cls_Provided = new clsProvided();
			cls_CPTRubrics = new clsCPTRubrics(cls_Provided);
		}
		#endregion
		#region Methods
		/// <summary>
		/// Return List
		/// </summary>
		/// <returns></returns>
		public IEnumerable<clsCPTRubricsData> GetCPTRubrics()
		{
			return cls_CPTRubrics.GetCPTRubrics();
		}
		#endregion
    }
}
