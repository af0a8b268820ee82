/*
 * Keeps every stored other-question row in a static in-memory cache and answers visit-time queries
 * from it. The first read of Questions, or a call to Initialize, loads the table once. Nothing in
 * this class reloads it, so database changes made afterwards are not seen by these methods. Each
 * filter keeps only questions whose BeginDate and EndDate enclose the visit date, with both ends
 * inclusive.
 */
using ProvidedServer;
using System;
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ServiceTypes;

namespace Mibemex.DataAccess.Provided.Questions
{
    public class clsOtherQuestions
    {
        static IEnumerable<clsOtherQuestionsData> questions;
        public static IEnumerable<clsOtherQuestionsData> Questions
        {
            get
            {
                if (questions == null)
                {
                    questions = GetAllOtherQuestions();
                }
                return questions;
            }
        }

        public static void Initialize()
        {
            if (questions == null)
            {
                questions = GetAllOtherQuestions();
            }
        }

        private static IEnumerable<clsOtherQuestionsData> GetAllOtherQuestions()
        {
            clsOtherQuestionsData[] _OQ;
            using (efProvided _Provided = new clsProvided().GetEntity())
            {
                IQueryable<OtherQuestions> _IQuery = _Provided.OtherQuestions.Select(p => p);
                int i = 0;
                _OQ = new clsOtherQuestionsData[_IQuery.Count()];
                foreach (OtherQuestions data in _IQuery) { _OQ[i] = (clsOtherQuestionsData)data; i++; }
            }
            return _OQ.AsEnumerable();
        }

        public static List<clsOtherQuestionsData> GetOtherQuestionsByTypeDescending(int TypeID, DateTime VisitDate, clsServiceTypesData ServiceType, bool isTypeAvailable, bool ForceAdd)
        {
            // ForceAdd skips the availability and service-type checks, but not the date and TypeID
            // tests. A question with no ServiceType fits any service type. Results run highest
            // Number first, so numbers 1, 3, 2 come back as 3, 2, 1.
            return Questions.Where(o => o.BeginDate <= VisitDate && o.EndDate >= VisitDate && o.QuestionTypeId == TypeID && (ForceAdd || (isTypeAvailable && (!o.ServiceType.HasValue || ServiceType.isChildOf(o.ServiceType.Value))))).OrderByDescending(o => o.Number).ToList();
        }

        public static List<clsOtherQuestionsData> GetOtherQuestionsByDate(DateTime VisitDate)
        {
            return Questions.Where(o => o.BeginDate <= VisitDate && o.EndDate >= VisitDate).ToList();
        }

        public static List<clsOtherQuestionsData> GetOtherQuestionsForReport(DateTime VisitDate, clsServiceTypesData ServiceType, List<int> AvaliableQuestionTypes, bool ForceAdd)
        {
            // Same rule as above, except that the question's type must appear in
            // AvaliableQuestionTypes instead of equalling one ID.
            return Questions.Where(o => o.BeginDate <= VisitDate && o.EndDate >= VisitDate && (ForceAdd || ((AvaliableQuestionTypes.Contains(o.QuestionTypeId)) && (!o.ServiceType.HasValue || ServiceType.isChildOf(o.ServiceType.Value))))).OrderByDescending(o => o.Number).ToList();
        }
    }
}
