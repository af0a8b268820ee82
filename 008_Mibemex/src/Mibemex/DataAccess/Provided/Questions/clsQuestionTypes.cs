/*
 * Caches every question type row in a static collection and answers which types apply to a service
 * type on a visit date. GetQuestionTypes() reads the table, and the first read of QuestionTypes or
 * a call to Initialize stores that result. Every other method filters the stored copy. A
 * ServiceTypeID of -1 matches any service type; otherwise ServiceType.isChildOf must return true.
 * Date windows include both ends.
 */
using ProvidedServer;
using System;
using System.Collections.Generic;
using System.Linq;
using Mibemex.DataAccess.Provided.ServiceTypes;

namespace Mibemex.DataAccess.Provided.Questions
{
    public class clsQuestionTypes
    {
        static IEnumerable<clsQuestionTypesData> questionTypes;
        public static IEnumerable<clsQuestionTypesData> QuestionTypes
        {
            get
            {
                if (questionTypes == null)
                {
                    questionTypes = GetQuestionTypes();
                }
                return questionTypes;
            }
        }

        public static void Initialize()
        {
            if (questionTypes == null)
            {
                questionTypes = GetQuestionTypes();
            }
        }

        public static List<int> GetAvailableQuestionTypeIDs(clsServiceTypesData ServiceType, DateTime VisitDate)
        {
            // Because || short-circuits, ServiceType is only dereferenced for types whose
            // ServiceTypeID is not -1.
            return QuestionTypes.Where(o => (o.ServiceTypeID == -1 || (ServiceType.isChildOf(o.ServiceTypeID))) && VisitDate >= o.BeginDate && VisitDate <= o.EndDate).Select(o => o.QuestionTypeID).ToList();
        }

        public static Dictionary<int, string> GetQuestionTypeNameDictionary()
        {
            Dictionary<int, string> dic = new Dictionary<int, string>();
            foreach (clsQuestionTypesData data in QuestionTypes)
            {
                // This uses indexer assignment rather than Add, so a duplicate QuestionTypeID
                // keeps the Description of the last row enumerated instead of throwing.
                dic[data.QuestionTypeID] = data.Description;
            }
            return dic;
        }

        /// <summary>
        /// Like GetAvailableQuestionTypeIDs, this treats ServiceTypeID -1 as matching
        /// every service type.
        /// </summary>
        public static bool CheckQuestionTypeAvailable(int QuestionTypeID, clsServiceTypesData ServiceType, DateTime VisitDate)
        {
            // True when at least one cached row with this ID passes the service-type and date
            // checks.
            return QuestionTypes.Where(o => (o.ServiceTypeID == -1 || ServiceType.isChildOf(o.ServiceTypeID)) && VisitDate >= o.BeginDate && VisitDate <= o.EndDate && o.QuestionTypeID == QuestionTypeID).Any();
        }

        public static List<clsQuestionTypesData> GetQuestionTypes(clsServiceTypesData ServiceType, DateTime visitDate)
        {
            clsQuestionTypesData[] _QT;
            using (efProvided _Provided = new clsProvided().GetEntity())
            {
                var questions = QuestionTypes.ToList();
                // Filters the cached list, not the database, by date first and then by service
                // type. The result goes into a new list, so adding or removing items does not
                // touch the cache.
                var q = questions.Where(p => p.BeginDate <= visitDate && p.EndDate >= visitDate).ToList().Where(o => o.ServiceTypeID == -1 || ServiceType.isChildOf(o.ServiceTypeID)).ToList();
                int i = 0;
                _QT = new clsQuestionTypesData[q.Count()];
                foreach (clsQuestionTypesData data in q){ _QT[i] = data; i++; }                
            }
            return _QT.ToList();
        }

        public static IEnumerable<clsQuestionTypesData> GetQuestionTypes()
        {
            clsQuestionTypesData[] _QT;
            using (efProvided _Provided = new clsProvided().GetEntity())
            {
                // Reads straight from the database, so calling this public overload directly
                // returns fresh rows without replacing the cache.
                IQueryable<QuestionTypes> _IQuery = _Provided.QuestionTypes.Select(p => p);
                int i = 0;
                _QT = new clsQuestionTypesData[_IQuery.Count()];
                foreach (QuestionTypes data in _IQuery) { _QT[i] = (clsQuestionTypesData)data; i++; }
            }
            return _QT.AsEnumerable();
        }

    }
}
