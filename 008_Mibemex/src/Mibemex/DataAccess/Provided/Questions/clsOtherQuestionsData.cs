/*
 * Carries one other-question row, built from the stored entity by the explicit conversion. It adds
 * two derived strings that are computed on first read and then cached: LabelText gives the
 * numbered prompt, and LookupKey joins type and number into one string key.
 */
using ProvidedServer;
using System;

namespace Mibemex.DataAccess.Provided.Questions
{
    public class clsOtherQuestionsData
    {
        public string MasterID
        {
            get;
            set;
        }
        public string Question
        {
            get;
            set;
        }
        public DateTime BeginDate
        {
            get;
            set;
        }
        public DateTime EndDate
        {
            get;
            set;
        }
        public int Number
        {
            get;
            set;
        }
        public bool? Continue
        {
            get;
            set;
        }
        public int? ServiceType
        {
            get;
            set;
        }
        public int QuestionTypeId
        {
            get;
            set;
        }
        string _LabelText;
        public string LabelText
        {
            get
            {
                if (_LabelText == null)
                {
                    // Number 4 with Question " Pain? " gives "4. Pain?". A null Question throws
                    // here.
                    _LabelText = Number.ToString() + ". " + Question.Trim();
                }
                return _LabelText;
            }
        }
        string _LookupKey;
        public string LookupKey
        {
            get
            {
                if (_LookupKey == null)
                {
                    // QuestionTypeId 2 with Number 4 gives "2:4".
                    _LookupKey = QuestionTypeId.ToString() + ":" + Number.ToString();
                }
                return _LookupKey;
            }
        }

        /// <summary>
        /// A missing EndDate becomes DateTime.MinValue, so the clsOtherQuestions filters, which
        /// need EndDate on or after the visit, never select such a row. A missing Number becomes
        /// -1.
        /// </summary>
        public static explicit operator clsOtherQuestionsData(OtherQuestions orig)
        {
            return new clsOtherQuestionsData
            {
                MasterID = orig.MasterID,
                Question = orig.Question,
                BeginDate = orig.BeginDate ?? DateTime.MinValue,
                EndDate = orig.EndDate ?? DateTime.MinValue,
                Number = orig.Number ?? -1,
                Continue = orig.Continue,
                ServiceType = orig.ServiceType,
                QuestionTypeId = orig.QuestionTypeId,
            };
        }

    }
}
