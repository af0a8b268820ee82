/*
 * Carries one question type row converted from the stored entity. A missing EndDate becomes
 * DateTime.MinValue, which keeps that type out of every date filter in clsQuestionTypes. A missing
 * BeginDate lets the type start from the earliest date.
 */
using ProvidedServer;
using System;

namespace Mibemex.DataAccess.Provided.Questions
{
    public class clsQuestionTypesData
    {
        public string MasterID
        {
            get;
            set;
        }
        public int QuestionTypeID
        {
            get;
            set;
        }
        public string QuestionType
        {
            get;
            set;
        }
        public string Description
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
        public int ServiceTypeID
        {
            get;
            set;
        }
        public bool Priority
        {
            get;
            set;
        }
        /// <summary>
        /// ServiceTypeID.Value throws InvalidOperationException when the stored type has none.
        /// clsQuestionTypes reads -1, not null, as every service type.
        /// </summary>
        public static explicit operator clsQuestionTypesData(QuestionTypes orig)
        {
            return new clsQuestionTypesData
            {
                MasterID = orig.MasterID,
                QuestionType = orig.QuestionType,
                BeginDate = orig.BeginDate ?? DateTime.MinValue,
                EndDate = orig.EndDate ?? DateTime.MinValue,
                Description = orig.Description,
                QuestionTypeID = orig.QuestionTypeID,
                ServiceTypeID = orig.ServiceTypeID.Value,
                Priority = orig.Priority,
            };
        }
    }
}
