/*
 * Holds the questions and answers of one question type for a visit and turns the "Yes" answers
 * into a Met, Not Met or blank verdict. The constructors set the type and choose a print flag, and
 * the longer one also looks up a validator from the visit date and service type. Callers fill the
 * lists from QuestionData, then read HasData and isMet. SetHasData computes HasData once and keeps
 * that value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using static ReportsGenerator.DataLoading.encounterDetailData;
using Mibemex.DataAccess.Provided.Questions;
using Mibemex.DataAccess.Provided.QuestionValidation;
using Mibemex.DataAccess.Provided.ServiceTypes;

namespace ReportsGenerator.DataLoading
{
	public class OtherQuestionData
	{
		public bool printOnlyIfYes;
		public bool printOnlyIfNotBlank;

		public int QuestionType;
		public int QuestionCount;
		private string _TypeName;

		public bool HasSetUpQA;
		public QuestionTypeValidator Validator;
		private bool? _HasData;

		private encounterDetailData.QAStruct _QuestionData;

		public OtherQuestionData(int type)
        {
			this.QuestionType = type;
            SetPrintOptions(type);
		}

		public OtherQuestionData(int type, string name, DateTime visitDate, clsServiceTypesData serviceType)
		{
			this.QuestionType = type;
			this.TypeName = name;
			this.Validator = QuestionTypeValidator.TryGetValidator(visitDate, serviceType, type);

            SetPrintOptions(type);
        }

		public string TypeName
		{
			get
			{
				return this._TypeName ?? string.Empty;
			}
			set
			{
				this._TypeName = value;
			}
		}


		private void SetPrintOptions(int type)
        {
            if (type == (int)OtherQuestionTypes.GoalsWhenMakingMedicalDecisions)
            {
                printOnlyIfYes = true;
            }
            else
            {
                printOnlyIfNotBlank = true;
            }
        }

		public bool HasData
		{
			get
			{
				return ((bool?)this._HasData) ?? false;
			}
			set
			{
				this._HasData = value;
			}
		}

		/// <summary>
		/// The first read creates a default QAStruct with empty question and answer lists and sets
		/// HasSetUpQA, so later reads return those same lists.
		/// </summary>
		public encounterDetailData.QAStruct QuestionData
		{
			get
			{
				if (!this.HasSetUpQA)
				{
					this.HasSetUpQA = true;
					this._QuestionData = default(QAStruct);
					this._QuestionData.question = new List<string>();
					this._QuestionData.answer = new List<string>();
				}
				
				return _QuestionData;
			}
		}

		public void SetHasData()
		{
			// Runs only while _HasData is null, so once HasData has a value, answers added later
			// do not change it.
			if (!this._HasData.HasValue)
			{
				// For this type only a "Yes" answer counts as data; for every other type any
				// answer in the list does, even a blank one.
				if (QuestionType == (int)OtherQuestionTypes.GoalsWhenMakingMedicalDecisions)
				{
                    this.HasData = this.QuestionData.answer
                        .Where(a => a == "Yes").Any();
                } else
				{
					this.HasData = this.QuestionData.answer.Any();
				}
			}
		}

		public string isMet
		{
			get
			{
				bool? flag;
				// PressureSoreRisk is Met at three or more "Yes" answers and FallRisk only at five
				// or more, so 4 gives Not Met. The default rule needs the "Yes" count to equal
				// QuestionCount: QuestionCount 4 with 3 "Yes" gives Not Met, while QuestionCount 0
				// with no answers gives Met.
				switch (this.QuestionType)
				{
					case (int)OtherQuestionTypes.ResidenceHasWorkingCook:
					case (int)OtherQuestionTypes.DetectorsSmokeCoCarbonMonoxide:
					case (int)OtherQuestionTypes.BloodPressure:
					case (int)OtherQuestionTypes.VisitIsVideo:
					case (int)OtherQuestionTypes.PreventiveGiven:
					case (int)OtherQuestionTypes.ADLs:
						flag = null;
						break;
					case (int)OtherQuestionTypes.GoalsWhenMakingMedicalDecisions:
						this.SetHasData();
						flag = new bool?(this.HasData);
						break;
					case (int)OtherQuestionTypes.PressureSoreRisk:
						int num1 = QuestionData.answer.Where(a => a == "Yes").Count();
						flag = num1 >= 3;
						break;
					case (int)OtherQuestionTypes.FallRisk:
						int num2 = QuestionData.answer.Where(a => a == "Yes").Count();
						flag = num2 > 4;
						break;
					default:
						if(QuestionType == (int)OtherQuestionTypes.Telehealth)
						{
							return "";
						}
						else
						{
							int num = QuestionData.answer.Where(a => a == "Yes").Count();
							flag = num == QuestionCount;
							break;
						}
				}

				// A null flag means the type has no verdict and yields an empty string; false
				// gives "Not Met" and true gives "Met".
				if (!flag.HasValue)
					return "";

				bool? nullable = flag;
				var flag1 = false;
				if (nullable.GetValueOrDefault() == flag1 && nullable != null)
					return "Not Met";
				else
					return "Met";
			}
		}
		
	}
}
