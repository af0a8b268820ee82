/*
 * Holds one CPT code record (service type, history, exam and decision levels, age and time ranges,
 * date span and yes/no counts) as plain settable properties. The explicit cast below fills it from
 * a ProvidedServer.CPTCodes entity. The cast copies fields one to one and unwraps most nullable
 * columns into non-nullable ones, while QuestionTypeID, NumYes and NumNo stay nullable.
 */
using System;
using Mibemex.DataAccess;
using Mibemex.DataAccess.Provided;

namespace Mibemex.DataAccess.Provided.CPTCodes
{
	/// <summary>
	/// For Dealing with cpt_Code routines
	/// </summary>
	public class clsCPTCodeData
	{
		public string Code { get; set; }
		public int ServiceTypeID { get; set; }
		public int SubServiceTypeID { get; set; }
		public int KeyComponents { get; set; }
		public int HistoryLevel { get; set; }
		public int ExamLevel { get; set; }
		public int DecisionLevel { get; set; }
		public int AgeLow { get; set; }
		public int AgeHigh { get; set; }
		public int TimeLow { get; set; }
		public int TimeHigh { get; set; }
		public bool New { get; set; }
		public bool Established { get; set; }
		public int TypicalTimeSpent { get; set; }
		public string Description { get; set; }
		public DateTime BeginDate { get; set; }
		public DateTime EndDate { get; set; }
		/// <summary>
		/// Copied straight from the entity without .Value, so a null there stays null here rather
		/// than making the cast throw.
		/// </summary>
		public int? QuestionTypeID { get; set; }
		public int? NumYes { get; set; }
		public int? NumNo { get; set; }
		public int TypicalClinical { get; set; }
		public bool AppropriateHistoryExam { get; set; }
		public int MaxYes { get; set; }
		public int MaxNo { get; set; }
		public byte VarianceValue { get; set; }

		/// <summary>
		/// To copy only allowable params
		/// </summary>
		/// <param name="orig"></param>
		/// <returns></returns>
		public static explicit operator clsCPTCodeData(ProvidedServer.CPTCodes orig)
		{
			// Each .Value call unwraps a nullable entity column, so a null in any of them (for
			// example an unset EndDate) makes the cast throw InvalidOperationException instead of
			// producing a partly filled object; only rows with all those columns set convert.
			return new clsCPTCodeData
				{
					Code = orig.Code ,
					ServiceTypeID = orig.ServiceTypeID.Value ,
					SubServiceTypeID = orig.SubServiceTypeID.Value ,
					KeyComponents = orig.KeyComponents.Value ,
					HistoryLevel = orig.HistoryLevel.Value ,
					ExamLevel = orig.ExamLevel.Value ,
					DecisionLevel = orig.DecisionLevel.Value ,
					AgeLow = orig.AgeLow.Value ,
					AgeHigh = orig.AgeHigh.Value ,
					TimeLow = orig.TimeLow.Value ,
					TimeHigh = orig.TimeHigh.Value ,
					New = orig.New ,
					Established = orig.Established ,
					TypicalTimeSpent = orig.TypicalTimeSpent.Value ,
					Description = orig.Description ,
					BeginDate = orig.BeginDate.Value ,
					EndDate = orig.EndDate.Value,
					QuestionTypeID = orig.QuestionTypeID ,
					NumYes = orig.NumYes ,
					NumNo = orig.NumNo ,
					TypicalClinical = orig.TypicalClinical ,
					AppropriateHistoryExam = orig.AppropriateHistoryExam ,
					MaxYes = orig.MaxYes ,				
					MaxNo = orig.MaxNo , 			
					VarianceValue = orig.VarianceValue
				};
		}
	}
}
