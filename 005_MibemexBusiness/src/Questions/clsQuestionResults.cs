/*
 * Tracks a yes, no or unanswered state for numbered questions in two bitmasks, one bit per
 * question, alongside running yes and no counts. SetAnswer reads the old state through GetAnswer,
 * adjusts the counts, rewrites both masks, passes the answer to the validator and raises a change
 * notification. It does this only when the answer actually changes. LoadValidation fills the
 * validator's list for a date and service type.
 */
using Mibemex.DataAccess.Provided.QuestionValidation;
using Mibemex.DataAccess.Provided.ServiceTypes;
using System;

namespace Mibemex.Business.Questions
{
    public class clsQuestionResults : clsNotifier
    {
        public int QuestionTypeID { get; set; }

        public uint YesAnswers { get; set; }

        public uint NoAnswers { get; set; }

        /// <summary>
        /// SetAnswer keeps these counts up to date step by step rather than deriving them from the
        /// masks, so assigning YesAnswers or NoAnswers directly leaves them stale.
        /// </summary>
        public int YesCount { get; set; }
        public int NoCount { get; set; }

        public string Validation { get { return Validator?.ValidationString; } }

        public bool ValidationPassed { get { return Validator?.ValidationPassed ?? false; } }

        public QuestionTypeValidator Validator { get; set; }

        public clsQuestionResults(int ID)
        {
            QuestionTypeID = ID;

            Validator = new QuestionTypeValidator(ID);

            Reset();
        }

        public void Reset()
        {
            YesAnswers = 0;
            NoAnswers = 0;

            YesCount = 0;
            NoCount = 0;

            Validator.Reset();
        }

        /// <summary>
        /// For example, if question 3 goes from yes to null, YesCount drops by one and bit 4 is
        /// cleared in both masks. The validator then receives false, because only true is passed as
        /// yes.
        /// </summary>
        public void SetAnswer(int number, bool? newValue)
        {
            bool? TrstOldAnswer = GetAnswer(number);
            
            if (TrstOldAnswer != newValue)
            {
                if (TrstOldAnswer != null)
                {
                    if (TrstOldAnswer == true) 
                        YesCount--; 
                    else 
                        NoCount--;
                }
 
                if (newValue == true) 
                    YesCount++;
                else if (newValue == false) NoCount++;


                SetQuestionBits(number, newValue);

                Validator.SetAnswer(number, newValue == true);

                base.OnPropertyChanged("Question");
            }
        }

        public bool? GetAnswer(int number)
        {
            if (isYes(number))
                return true;

            if (isNo(number))
                return false;

            return null;
        }

        /// <summary>
        /// Recreates the validator if it was set to null, so the list can load even after Validator
        /// was cleared.
        /// </summary>
        public void LoadValidation(DateTime date, clsServiceTypesData ServiceType)
        {
            if (Validator == null)
                Validator = new QuestionTypeValidator(QuestionTypeID);

            Validator.GetValidationList(date, ServiceType, QuestionTypeID);
            Validator.TypeIsAllowed = true;
        }


        private bool isYes(int number)
        {
            uint bitValue = GetQuestionBit(number);

            return (YesAnswers & bitValue) == bitValue;
        }

        private bool isNo(int number)
        {
            uint bitValue = GetQuestionBit(number);

            return (NoAnswers & bitValue) == bitValue;
        }

        /// <summary>
        /// Question numbers start at 1, so question 3 gives 1u &lt;&lt; 2 = 4. C# masks the shift
        /// count to five bits, so numbers above 32 wrap onto lower bits.
        /// </summary>
        private uint GetQuestionBit(int number)
        {
            return 1u << (number-1);
        }

        /// <summary>
        /// Clearing the opposite mask stops a question from being both yes and no, a state
        /// GetAnswer would report as yes.
        /// </summary>
        private void SetQuestionBits(int number, bool? state)
        {
            uint bitValue = GetQuestionBit(number);

            if (state == null)
            {
                YesAnswers &= ~bitValue;
                NoAnswers &= ~bitValue;
                return;
            }

            if (state == true)
            {
                YesAnswers |= bitValue;
                NoAnswers &= ~bitValue;
            }
            else
            {
                NoAnswers |= bitValue;
                YesAnswers &= ~bitValue;
            }
        }
    }
}
