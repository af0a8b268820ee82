using System;
using System.Linq;
using System.Collections.Generic;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitOtherQuestions;
using Mibemex.DataAccess.Provided.Questions;
using Mibemex.DataAccess.Provided.QuestionValidation;
using Mibemex.DataAccess.Provided.ServiceTypes;
using Mibemex;

namespace ReportsGenerator.DataLoading
{
    /// <summary>
    /// Holds one visit's supplementary questions keyed by question type ID, and tracks which types
    /// a report has already printed so the remainder can be listed afterwards.
    /// </summary>
    public class OtherQuestionSet
    {

        /// <summary>
        /// Keyed by question type ID; an entry exists only for types that have available questions
        /// and a name in TypeNames.
        /// </summary>
        public Dictionary<int, OtherQuestionData> OtherQuestions = new Dictionary<int, OtherQuestionData>();
        private HashSet<int> typesRetrieved = new HashSet<int>();

        /// <summary>
        /// Constructor. Inputs the key visit data for loading visit information.
        /// </summary>
        /// <param name="visit"></param>
        public OtherQuestionSet(clsVisitMasterData visit, bool isProblemWithDocumentation)
        {
            LoadOtherQuestions(visit, isProblemWithDocumentation);
        }

        /// <summary>
        /// Performs load for other questions.
        /// </summary>
        /// <param name="visitData"></param>
        private void LoadOtherQuestions(clsVisitMasterData visitData, bool isProblemWithDocumentation)
        {
            // A visit with no recorded other questions leaves OtherQuestions empty.
            if (visitData.OtherQuestion != null)
            {           
                // Get the service type for this visit
                clsServiceTypesData serviceType = Mibemex.MibemexVariables.GetData<IEnumerable<clsServiceTypesData>>("ServiceTypes").Where(o => o.BeginDate <= visitData.VisitDate && o.EndDate >= visitData.VisitDate && o.ServiceTypeID == (visitData.ServiceTypeID == -1 ? 1000 : visitData.ServiceTypeID)).FirstOrDefault();
                // Get other question types available at the visit date
                List<int> availableQuestionTypeIDs = clsQuestionTypes.GetAvailableQuestionTypeIDs(serviceType, visitData.VisitDate);
                // Get other questions available at the visit date
                List<clsOtherQuestionsData> availableQuestions = clsOtherQuestions.GetOtherQuestionsForReport(visitData.VisitDate, serviceType, availableQuestionTypeIDs,isProblemWithDocumentation);

                // Initialize other question data before adding other questions
                var LookupKeyCounts = new Dictionary<int, int>();
                // question number and question text
                var LookupKeyText = new Dictionary<string, string>();
                int existingCount;

                // Counts questions per type and maps each lookup key to its text; a repeated
                // lookup key makes Add throw.
                foreach (clsOtherQuestionsData OtherQuestion in availableQuestions)
                {
                    LookupKeyCounts.TryGetValue(OtherQuestion.QuestionTypeId, out existingCount);
                    LookupKeyCounts[OtherQuestion.QuestionTypeId] = existingCount + 1;
                    LookupKeyText.Add(OtherQuestion.LookupKey, OtherQuestion.Question);
                }

                // Check the other question counts
                string typeName;
                OtherQuestionData data;
                int count;

                foreach (int type in LookupKeyCounts.Keys)
                {                  
                    // Types with no entry in TypeNames are skipped, so their answers are dropped
                    // later too.
                    if (! OtherQuestions.ContainsKey(type) && TypeNames.TryGetValue(type, out typeName))
                    {
                        data = new OtherQuestionData(type, typeName, visitData.VisitDate, serviceType);

                        if (LookupKeyCounts.TryGetValue(type, out count))
                        {
                            data.QuestionCount = count;
                        }
                        else
                        {
                            // Unreachable, because the type comes from LookupKeyCounts' own keys.
                            data.QuestionCount = -1;
                        }

                        OtherQuestions[type] = data;
                    }
                }

                // Add visit other question data
                foreach (int setQuestionTypeID in visitData.OtherQuestion.Select(q => q.QuestionTypeID).Distinct())
                {
                    switch ((OtherQuestionTypes)setQuestionTypeID)
                    {
                        // Ignore referrals
                        case OtherQuestionTypes.LaboratoryReferral:
                        case OtherQuestionTypes.RadiologyReferral:
                        case OtherQuestionTypes.GenericReferral:
                        // Ignore notifications
                        case OtherQuestionTypes.QuestionableBilling:
                        // Ignore combined/deleted
                        case OtherQuestionTypes.CombinedEstablished:
                        case OtherQuestionTypes.CombinedNew:
                        // Ignore G codes
                        case OtherQuestionTypes.NoMedicalReason:
                        case OtherQuestionTypes.ContractualAdjustmentApplied:
                        // Ignore care plan usage
                        case OtherQuestionTypes.AmendCarePlan:
                        case OtherQuestionTypes.AppliedCarePlan:
                        case OtherQuestionTypes.ReviewedCarePlan:
                            continue;
                    }

                    // Add empty data and inform the validator that while the question is relevant, there's no answer for it
                    if (OtherQuestions.TryGetValue(setQuestionTypeID, out data))
                    {
                        // Numbers run from 1 to QuestionCount; a number with no matching
                        // "type:number" key is skipped, which shifts later answers to lower
                        // indices.
                        for (int setQuestionNumber = 1; setQuestionNumber <= data.QuestionCount; setQuestionNumber++)
                        {
                            //LookupKey is type:question number
                            string lookup = setQuestionTypeID.ToString() + ":" + setQuestionNumber.ToString();
                            string question;
                            if (LookupKeyText.TryGetValue(lookup, out question))
                            {
                                data.QuestionData.question.Add(question);
                                data.QuestionData.answer.Add("No");
                            }
                        }

                        // Reset to false here; the second pass sets it back to true only when an
                        // answer is non-null.
                        data.HasData = false;
                    }
                }

                // Second pass, in question-number order, so appended questions appear in numeric
                // order.
                foreach (clsVisitOtherQuestionsData setQuestion in visitData.OtherQuestion.OrderBy(q => q.QuestionNumber))
                {
                    string question;
                    OtherQuestionData otherData;

                    if (LookupKeyText.TryGetValue(setQuestion.LookupKey, out question) && OtherQuestions.TryGetValue(setQuestion.QuestionTypeID, out otherData))
                    {
                        if (otherData.Validator != null)
                        {
                            // The validator gets every answer, including the types whose display
                            // is skipped below; a null Continue counts as false.
                            otherData.Validator.SetAnswer(setQuestion.QuestionNumber, setQuestion.Continue == true);
                        }

                        switch ((OtherQuestionTypes)setQuestion.QuestionTypeID)
                        {
                            case OtherQuestionTypes.InteractiveComplexity:
                                // Outside documentation-problem reports, interactive complexity is
                                // shown only for the service types that
                                // GetHasInteractiveComplexity accepts.
                                if (isProblemWithDocumentation == false)
                                {
                                    if (GetHasInteractiveComplexity(visitData.ServiceTypeID.ToString()) == false)
                                    {
                                        //Only include this question on professional claims
                                        continue;
                                    }
                                }
                                otherData.QuestionData.question.Add(question);
                                // This type is appended rather than overwriting the pre-filled
                                // slot, and it never sets HasData.
                                otherData.QuestionData.answer.Add(setQuestion.Continue == true ? "Yes" : "No");
                                continue;
                            case OtherQuestionTypes.ExtendedDuration:
                            case OtherQuestionTypes.Duplicate:
                            case OtherQuestionTypes.GlobalSurgery:
                            case OtherQuestionTypes.HoldClaim:
                            case OtherQuestionTypes.JModifier:
                            case OtherQuestionTypes.AModifier:
                            case OtherQuestionTypes.RighttoLeftModifier:
                            case OtherQuestionTypes.UnlistedCode:
                            case OtherQuestionTypes.Miscellaneous1:
                            case OtherQuestionTypes.Miscellaneous2:
                            case OtherQuestionTypes.Miscellaneous3:
                            case OtherQuestionTypes.Miscellaneous4:
                            case OtherQuestionTypes.IncompleteTime:
                                // For these types, unanswered questions are left out and answered
                                // ones are appended after any pre-filled "No" rows.
                                if (setQuestion.Continue == null)
                                {
                                    continue;
                                }

                                otherData.HasData = true;
                                otherData.QuestionData.question.Add(question);
                                otherData.QuestionData.answer.Add(setQuestion.Continue == false ? "No" : "Yes");
                                continue;
                        }

                        if (setQuestion.Continue != null)
                        {
                            otherData.HasData = true;

                            if (setQuestion.Continue == true)
                            {
                                // Get the actual question index number
                                if (otherData.QuestionData.answer.Count >= setQuestion.QuestionNumber)
                                {
                                    int questionNumberIndex = setQuestion.QuestionNumber - 1;
                                    otherData.QuestionData.answer[questionNumberIndex] = "Yes";
                                }
                            }
                        }
                    }
                }

                foreach (OtherQuestionData data1 in OtherQuestions.Values)
                {
                    // Runs after both passes, so SetHasData sees the final answer lists.
                    data1.SetHasData();

                    // Performing post-load validations (results only matter for the report book)
                    if (data1.Validator != null)
                    {
                        // Validators are switched out of loading mode only after every answer has
                        // been set.
                        data1.Validator.TypeIsAllowed = true; // Always show, don't give warnings based on user selected fee schedules
                        data1.Validator.Loading = false;
                    }
                }
            }
        }

        #region Question Type Handling

        // The following functions only exist in OtherQuestionSet due to current usage structure.
        // No other data classes handle question types.

        public static Dictionary<int, string> TypeNames
        {
            get
            {
                // Lazily loaded once and shared by all instances; after that the dictionary is
                // reloaded only when it is empty or LoadQuestionTypes is called.
                if (_TypeNames == null)
                {
                    LoadQuestionTypes();
                }
                return _TypeNames;
            }
        }

        /// <summary>
        /// This method should not often need to be called.
        /// </summary>
        public static void LoadQuestionTypes()
        {
            // Temporary type load for functions below
            _TypeNames = clsQuestionTypes.GetQuestionTypeNameDictionary();
        }

        private static Dictionary<int, string> _TypeNames = null;
        /// <summary>
        /// Static, so names flagged as retrieved carry across every report in the process until
        /// ResetNamesRetrieved or ResetRetrieved clears them.
        /// </summary>
        private static HashSet<int> namesRetrieved = new HashSet<int>();

        /// <summary>
        /// Retrieves the name of a question type
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static string GetName(OtherQuestionTypes type)
        {
            return GetName((int)type);
        }

        public static string GetName(int type)
        {
            if (TypeNames.Count == 0)
            {
                LoadQuestionTypes();
            }

            // The type is marked retrieved even when it has no name and null is returned.
            namesRetrieved.Add(type);

            string name;
            if (TypeNames.TryGetValue(type, out name))
            {
                return name;
            }

            return null;
        }

        /// <summary>
        /// Initializes a question type in the table that remains unavailable to retrieve for use.
        /// </summary>
        /// <param name="type"></param>
        public static void FlagNameRetrieved(OtherQuestionTypes type)
        {
            FlagNameRetrieved((int)type);
        }

        /// <summary>
        /// Initializes a question type in the table that remains unavailable to retrieve for use.
        /// </summary>
        /// <param name="type"></param>
        public static void FlagNameRetrieved(int type)
        {
            namesRetrieved.Add(type);
        }

        /// <summary>
        /// Gets all question names not yet retrieved using GetName method.
        /// </summary>
        /// <returns></returns>
        public static IEnumerable<string> GetRemainingNames()
        {
            // Build the list
            List<string> remainingNames = new List<string>();
            // Names come back in ascending type ID order.
            foreach (int key in TypeNames.Keys.OrderBy(o => o))
            {
                if (! namesRetrieved.Contains(key))
                {
                    remainingNames.Add(TypeNames[key]);
                }
            }

            return remainingNames;
        }

        public static Dictionary<int, string> GetRemainingTypes()
        {
            Dictionary<int, string> remainingTypes = new Dictionary<int, string>();
            foreach (int key in TypeNames.Keys.OrderBy(o => o))
            {
                if (! namesRetrieved.Contains(key))
                {
                    remainingTypes[key] = TypeNames[key];
                }
            }
            return remainingTypes;
        }

        /// <summary>
        /// Resets names retrieved after having used GetName method.
        /// </summary>
        public static void ResetNamesRetrieved()
        {
            namesRetrieved.Clear();
        }

        /// <summary>
        /// Resets questions/questions names retrieved after having used GetQuestions or GetName method.
        /// </summary>
        public void ResetRetrieved()
        {
            // Clears the static name set as well as this instance's, which affects every other
            // OtherQuestionSet.
            typesRetrieved.Clear();
            namesRetrieved.Clear();
        }

        /// <summary>
        /// Retrieves questions pertaining to this type's section.
        /// </summary>
        /// <returns></returns>
        public OtherQuestionData GetQuestions(OtherQuestionTypes type)
        {
            return GetQuestions((int)type);
        }

        /// <summary>
        /// Initializes a question type in the table that remains unavailable to retrieve for use.
        /// </summary>
        /// <param name="type"></param>
        public void FlagQuestionRetrieved(int type)
        {
            typesRetrieved.Add(type);
        }

        /// <summary>
        /// Returns true if the question exists AND has data. Does not flag as retrieved.
        /// </summary>
        public bool HasAnswers(OtherQuestionTypes type)
        {
            return HasAnswers((int)type);
        }
        public bool HasAnswers(int type)
        {
            OtherQuestionData data;
            return OtherQuestions.TryGetValue(type, out data) && data.HasData;
        }

        /// <summary>
        /// Retrieves questions pertaining to this type's section.
        /// </summary>
        /// <returns></returns>
        public OtherQuestionData GetQuestions(int type)
        {
            // The type is flagged even when the visit has no data for it, so it is left out of the
            // remaining lists.
            typesRetrieved.Add(type);

            OtherQuestionData data;
            if (OtherQuestions.TryGetValue(type, out data))
            {
                return data;
            }

            return null;
        }

        /// <summary>
        /// Gets all questions not yet retrieved using GetQuestions method.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<OtherQuestionData> GetRemainingQuestions()
        {
            List<OtherQuestionData> remainingQuestions = new List<OtherQuestionData>();
            foreach (int key in OtherQuestions.Keys.OrderBy(o => o))
            {
                if (! typesRetrieved.Contains(key))
                {
                    // Calling GetQuestions here flags each key, so a second call returns an empty
                    // list.
                    remainingQuestions.Add(GetQuestions(key));
                }
            }

            return remainingQuestions;
        }

        /// <summary>
        /// Gets all questions not yet retrieved using GetQuestions method.
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, OtherQuestionData> GetRemainingQuestionDict()
        {
            Dictionary<int, OtherQuestionData> remainingQuestions = new Dictionary<int, OtherQuestionData>();
            foreach (int key in OtherQuestions.Keys.OrderBy(o => o))
            {
                if (! typesRetrieved.Contains(key))
                {
                    remainingQuestions[key] = GetQuestions(key);
                }
            }
            return remainingQuestions;
        }

        #endregion

        #region Legacy Functions

        /// <summary>
        /// Gets whether or not a service type ID has interactive complexity capabilities.
        /// </summary>
        /// <param name="serviceTypeID"></param>
        /// <returns></returns>
        private bool GetHasInteractiveComplexity(string serviceTypeID)
        {
            // Matches on the decimal text of the ID: the prefixes catch any ID that begins with
            // those digits, and the four full IDs must match exactly.
            if (serviceTypeID.StartsWith("1000")
                || serviceTypeID.StartsWith("1100")
                || serviceTypeID.StartsWith("1200")
                || serviceTypeID.StartsWith("1300")
                || serviceTypeID.StartsWith("2000")
                || serviceTypeID.StartsWith("2100")
                || serviceTypeID.StartsWith("2300")
                || serviceTypeID == "35003510"
                || serviceTypeID == "35003520"
                || serviceTypeID == "35003545"
                || serviceTypeID == "36006500")
            {
                return true;
            }
            return false;
        }


        #endregion
    }
}
