/*
 * Provides three kinds of data access, using a database context and a SQL connection string
 * obtained from clsProvided. Service types whose CPT codes differ in New or Established status are
 * loaded once into a static dictionary of date ranges, which HasDifferentStatusCodes then searches
 * for a visit date. Risk elements and reports are added, updated, deleted and listed through thin
 * public wrappers that forward to internal classes, which copy same-named properties between data
 * objects and entities by reflection. Question validation rules are read once into static caches
 * grouped by question type. A QuestionTypeValidator picks the rules for one service type and date,
 * tracks yes and no answers as bitmasks, and raises events when the governing rule or its message
 * changes.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using ProvidedServer;
using System.Data;
using System.Reflection;
using Mibemex.DataAccess.Provided.ServiceTypes;

namespace Mibemex.DataAccess.Provided.Service_Types
{
    /// <summary>
    /// Holds its data in static state, so every caller in the process shares one load of ranges.
    /// </summary>
    public class clsServiceStatus
    {
        /// <summary>
        /// An inclusive begin/end pair read from one query row; a date equal to either end counts
        /// as inside.
        /// </summary>
        private class ServiceDateRange
        {
            private DateTime BeginDate;
            private DateTime EndDate;
            public ServiceDateRange(DateTime Begin, DateTime End)
            {
                BeginDate = Begin;
                EndDate = End;
            }
            public bool ContainsDate(DateTime date)
            {
                return BeginDate <= date && date <= EndDate;
            }
        }

        /// <summary>
        /// Maps ServiceTypeID to every range returned for it; stays null until
        /// FillServiceStatusData completes, and is null again after a final failure.
        /// </summary>
        static Dictionary<int, List<ServiceDateRange>> ServiceData;

        /// <summary>
        /// Loads ServiceData only when it is null, so later calls return at once. tries counts
        /// attempts: the first call makes it 1, a failure recurses with 1 → 2, another with 2 → 3,
        /// and a third failure rethrows. At most three attempts are made, and the last exception
        /// passes out through each enclosing catch.
        /// </summary>
        public static void FillServiceStatusData(int tries = 0)
        {
            tries++;
            if (ServiceData == null)
            {
                // The dictionary is assigned before the query runs, so it is visible but partly
                // filled while rows are added; the catch resets it to null to discard a partial
                // load.
                ServiceData = new Dictionary<int, List<ServiceDateRange>>();
                DataTable StatusData = new DataTable();
                StatusData.Columns.Add("ServiceTypeID", typeof(int));
                StatusData.Columns.Add("BeginDate", typeof(DateTime));
                StatusData.Columns.Add("EndDate", typeof(DateTime));
                try
                {
                    using (var Connection = new SqlConnection(clsProvided.GetSqlConnectionStringBuilder().ConnectionString))
                    {
                        // Selects CPT code ranges that lie within their service type's range and
                        // that share a service type and EndDate with a different code whose New or
                        // Established flag differs. DISTINCT keeps one row per ServiceTypeID,
                        // BeginDate and EndDate.
                        using (var command = new SqlCommand(@"SELECT DISTINCT c.ServiceTypeID, c.BeginDate, c.EndDate 
                                FROM CPTCodes c
                                JOIN ServiceTypes s 
                                    ON s.ServiceTypeID = c.ServiceTypeID AND (c.BeginDate BETWEEN s.BeginDate AND s.EndDate) AND (c.EndDate BETWEEN s.BeginDate AND s.EndDate)
                                JOIN cptcodes c2 
                                    ON c.ServiceTypeID = c2.ServiceTypeID AND c.code <> c2.Code AND (c.New <> c2.new OR c.Established <> c2.Established) AND c.EndDate = c2.EndDate
                                WHERE c.New <> c2.New OR c.Established <> c2.Established", Connection))
                        {
                            using (var adapter = new SqlDataAdapter(command))
                            {
                                adapter.Fill(StatusData);
                            }
                        }
                    }
                    foreach (DataRow row in StatusData.Rows)
                    {
                        int sid = (int)row["ServiceTypeID"];
                        DateTime beginDate = (DateTime)row["BeginDate"];
                        DateTime endDate = (DateTime)row["EndDate"];
                        List<ServiceDateRange> List;
                        // Groups rows by service type; a type with several qualifying ranges gets
                        // one list holding all of them.
                        if (ServiceData.TryGetValue(sid, out List))
                        {
                            List.Add(new ServiceDateRange(beginDate, endDate));
                        }
                        else
                        {
                            List<ServiceDateRange> NewList = new List<ServiceDateRange>();
                            NewList.Add(new ServiceDateRange(beginDate, endDate));
                            ServiceData[sid] = NewList;
                        }
                    }
                }
                catch
                {
                    if (tries < 3)
                    {
                        // Clearing before the retry lets the recursive call pass its null check
                        // and reload from scratch.
                        ServiceData = null;
                        FillServiceStatusData(tries);
                    }
                    else
                    {
                        // Leaves ServiceData null so a later call can try loading again.
                        ServiceData = null;
                        throw;
                    }
                }
            }
        }
        /// <summary>
        /// A missing service type or visit date counts as no difference rather than an error.
        /// </summary>
        public static bool HasDifferentStatusCodes(int? ServiceTypeID, DateTime? VisitDate)
        {
            if (!ServiceTypeID.HasValue || !VisitDate.HasValue)
                return false;
            return HasDifferentStatusCodes(ServiceTypeID.Value, VisitDate.Value);
        }
        /// <summary>
        /// Needs FillServiceStatusData to have loaded ServiceData first, because nothing here loads
        /// it. Returns true as soon as any range for the type contains the date, and false when the
        /// type has no ranges.
        /// </summary>
        public static bool HasDifferentStatusCodes(int ServiceTypeID, DateTime VisitDate)
        {
            List<ServiceDateRange> ServiceRanges;
            if (ServiceData.TryGetValue(ServiceTypeID, out ServiceRanges))
            {
                foreach (var range in ServiceRanges)
                {
                    if (range.ContainsDate(VisitDate))
                        return true;
                }
                return false;
            }
            return false;
        }
    }
}
namespace Mibemex.DataAccess.Provided.RiskElements
{
    /// <summary>
    /// Each method opens its own context from cls_Provided.GetEntity(false) and disposes it before
    /// returning, so no context outlives a call.
    /// </summary>
    internal class clsRiskElements
    {
        private clsProvided cls_Provided;

        public clsRiskElements(clsProvided _Provided) { cls_Provided = _Provided; }

        /// <summary>
        /// Builds a new entity by walking its public properties and copying each from the property
        /// of the same name on REData. A property with no match on REData, or whose value can't be
        /// assigned, is skipped by the empty catch and keeps its default, so names in
        /// clsRiskElementsData must match the entity's to be copied.
        /// </summary>
        public void AddRiskElements(clsRiskElementsData REData)
        {
            using (var db = cls_Provided.GetEntity(false))
            {

                ProvidedServer.RiskElements newRE = new ProvidedServer.RiskElements();
                var propInfos = newRE.GetType();
                var myrecordsPropInfo = REData.GetType();
                foreach (PropertyInfo prop in propInfos.GetProperties())
                {
                    // The key is never copied from REData; it is given a new Guid formatted with
                    // "N" as 32 hex digits without hyphens, and any failure to assign that string
                    // is ignored.
                    if (prop.Name == nameof(newRE.ElementID))
                    {
                        try
                        {
                            prop.SetValue(newRE, (Guid.NewGuid()).ToString("N"));
                        }
                        catch { }
                        continue;
                    }
                    try
                    {
                        prop.SetValue(newRE, myrecordsPropInfo.GetProperty(prop.Name).GetValue(REData));
                    }
                    catch
                    {
                    }
                }
                db.RiskElements.Add(newRE);


                db.SaveChanges();
            }
        }
        /// <summary>
        /// First throws InvalidOperationException when no row has REData.ElementID. Otherwise every
        /// same-named property, the key included, is overwritten on the tracked entity, and
        /// SaveChanges writes the changes.
        /// </summary>
        public void UpdateRiskElements(clsRiskElementsData REData)
        {
            using (var db = cls_Provided.GetEntity(false))
            {
                var RE = db.RiskElements.Where(p => p.ElementID == REData.ElementID).First();
                var propInfos = RE.GetType();
                var myrecordsPropInfo = REData.GetType();
                foreach (PropertyInfo prop in propInfos.GetProperties())
                {
                    try
                    {
                        prop.SetValue(RE, myrecordsPropInfo.GetProperty(prop.Name).GetValue(REData));
                    }
                    catch { }
                }
                db.SaveChanges();
            }
        }
        /// <summary>
        /// First throws when no row matches, so deleting a missing ID fails before anything is
        /// removed.
        /// </summary>
        public void DeleteRiskElements(int _ElementID)
        {
            using (var db = cls_Provided.GetEntity(false))
            {
                var RE = db.RiskElements.Where(p => p.ElementID == _ElementID).First();
                db.RiskElements.Remove(RE);
                db.SaveChanges();
            }
        }
        /// <summary>
        /// ToList reads all rows before the array is sized, so the array length matches the rows
        /// copied; each row is converted with DataConversion.CopyProperties.
        /// </summary>
        public IEnumerable<clsRiskElementsData> GetRiskElements()
        {
            using (var db = cls_Provided.GetEntity(false))
            {
                var qry = db.RiskElements.Select(p => p).ToList();
                var recs = new clsRiskElementsData[qry.Count()];
                int irec = 0;
                foreach (var rec in qry)
                {
                    recs[irec] = DataConversion.CopyProperties<clsRiskElementsData, ProvidedServer.RiskElements>(rec, true);
                    irec++;
                }
                return recs;
            }
        }
    }

    /// <summary>
    /// Transfer object whose property names are the keys the reflection copy uses to match entity
    /// properties.
    /// </summary>
    public class clsRiskElementsData
    {
        public int ElementID { get; set; }
        public int CategoryID { get; set; }
        public int LevelID { get; set; }
        public string Description { get; set; }
        public bool UserAdded { get; set; }
    }

    /// <summary>
    /// Each instance creates its own clsProvided and forwards every call unchanged to
    /// clsRiskElements.
    /// </summary>
    public class RiskElements
    {
        private clsProvided cls_Provided;
        private clsRiskElements cls_RiskElements;

        public RiskElements()
        {
            cls_Provided = new clsProvided();
            cls_RiskElements = new clsRiskElements(cls_Provided);
        }

        public void AddRiskElements(clsRiskElementsData REData)
        { cls_RiskElements.AddRiskElements(REData); }
        public void UpdateRiskElements(clsRiskElementsData REData)
        { cls_RiskElements.UpdateRiskElements(REData); }
        public void DeleteRiskElements(int _ElementID)
        { cls_RiskElements.DeleteRiskElements(_ElementID); }
        public IEnumerable<clsRiskElementsData> GetRiskElements()
        { return cls_RiskElements.GetRiskElements(); }
    }

}

namespace Mibemex.DataAccess.Provided.Reports
{
    /// <summary>
    /// Mirrors the risk element methods for report rows, each call using its own disposed context.
    /// </summary>
    internal class clsReports
    {
        private clsProvided cls_Provided;

        public clsReports(clsProvided _Provided) { cls_Provided = _Provided; }

        /// <summary>
        /// ReportID is given a new "N"-formatted Guid string instead of a copied value. Other
        /// properties are copied by name from RData, and missing or unassignable ones are left at
        /// their defaults.
        /// </summary>
        public void AddReports(clsReportsData RData)
        {
            using (var db = cls_Provided.GetEntity(false))
            {

                ProvidedServer.Reports newRep = new ProvidedServer.Reports();
                var propInfos = newRep.GetType();
                var myrecordsPropInfo = RData.GetType();
                foreach (PropertyInfo prop in propInfos.GetProperties())
                {
                    if (prop.Name == nameof(newRep.ReportID))
                    {
                        try
                        {
                            prop.SetValue(newRep, (Guid.NewGuid()).ToString("N"));
                        }
                        catch { }
                        continue;
                    }
                    try
                    {
                        prop.SetValue(newRep, myrecordsPropInfo.GetProperty(prop.Name).GetValue(RData));
                    }
                    catch
                    {
                    }
                }
                db.Reports.Add(newRep);


                db.SaveChanges();
            }
        }
        /// <summary>
        /// Finds the row by ReportID, where First throws if there is none, and copies every
        /// same-named property onto it before saving.
        /// </summary>
        public void UpdateReports(clsReportsData RData)
        {
            using (var db = cls_Provided.GetEntity(false))
            {
                var Rep = db.Reports.Where(p => p.ReportID == RData.ReportID).First();
                var propInfos = Rep.GetType();
                var myrecordsPropInfo = RData.GetType();
                foreach (PropertyInfo prop in propInfos.GetProperties())
                {
                    try
                    {
                        prop.SetValue(Rep, myrecordsPropInfo.GetProperty(prop.Name).GetValue(RData));
                    }
                    catch { }
                }

                db.SaveChanges();
            }
        }
        public void DeleteReports(int _ReportID)
        {
            using (var db = cls_Provided.GetEntity(false))
            {
                var Rep = db.Reports.Where(p => p.ReportID == _ReportID).First();
                db.Reports.Remove(Rep);
                db.SaveChanges();
            }
        }
        /// <summary>
        /// The query is not materialized first, so Count and the foreach each run their own query
        /// against the context.
        /// </summary>
        public IEnumerable<clsReportsData> GetReports()
        {
            using (var db = cls_Provided.GetEntity(false))
            {
                var qry = db.Reports.Select(p => p);
                var recs = new clsReportsData[qry.Count()];
                int irec = 0;
                foreach (var rec in qry)
                {
                    recs[irec] = DataConversion.CopyProperties<clsReportsData, ProvidedServer.Reports>(rec, true);
                    irec++;
                }
                return recs;
            }
        }
    }

    /// <summary>
    /// Transfer object for report rows; property names, including the lower-case ones, must match
    /// the entity's for the reflection copy to fill them.
    /// </summary>
    public class clsReportsData
    {
        public int ReportID { get; set; }
        public int SortOrderID { get; set; }
        public int TypeID { get; set; }
        public string Name { get; set; }
        public string SampleReportName { get; set; }
        public string columns { get; set; }
        public string defaults { get; set; }
        public string special { get; set; }
    }

    /// <summary>
    /// Each instance creates its own clsProvided and forwards every call to clsReports.
    /// </summary>
    public class Reports
    {
        private clsProvided cls_Provided;
        private clsReports cls_Reports;

        public Reports()
        {
            cls_Provided = new clsProvided();
            cls_Reports = new clsReports(cls_Provided);
        }

        public void AddReports(clsReportsData RData)
        { cls_Reports.AddReports(RData); }
        public void UpdateReports(clsReportsData RData)
        { cls_Reports.UpdateReports(RData); }
        public void DeleteReports(int _ReportID)
        { cls_Reports.DeleteReports(_ReportID); }
        public IEnumerable<clsReportsData> GetReports()
        { return cls_Reports.GetReports(); }
    }

}

namespace Mibemex.DataAccess.Provided.QuestionValidation
{
    /// <summary>
    /// Caches every validation rule in two static forms: a flat sequence in validationData and
    /// lists by question type in ValidationByType. Both forms hold the same row objects.
    /// </summary>
    public class clsQuestionValidation
    {


        /// <summary>
        /// QuestionTypeID to its rules in database read order; rebuilt on each call to
        /// GetQuestionValidationData.
        /// </summary>
        static Dictionary<int, List<clsQuestionValidationData>> ValidationByType;
        private static IEnumerable<clsQuestionValidationData> validationData;
        /// <summary>
        /// Allow the caller to get the validation data without knowing Question 
        /// type
        /// </summary>
        public static IEnumerable<clsQuestionValidationData> ValidationData
        {
            get
            {
                // Loads on first read only, which also fills ValidationByType as a side effect.
                if (validationData == null)
                {
                    validationData = GetQuestionValidationData();
                }
                return validationData;
            }
        }
        /// <summary>
        /// Return a collection of validation methods used for a specific 
        /// QuestionType.
        /// </summary>
        /// <param name="QuestionType"></param>
        /// <returns></returns>
        public static IEnumerable<clsQuestionValidationData> GetValidationData(int QuestionType)
        {
            // Loads the cache without storing the returned array, so validationData can still be
            // null afterwards, and the first read of ValidationData will then read the table
            // again.
            if (ValidationByType == null)
            {
                GetQuestionValidationData();
            }
            List<clsQuestionValidationData> qv;
            if (ValidationByType.TryGetValue(QuestionType, out qv))
            {
                // The cached list itself is returned, so a caller that modifies it modifies the
                // cache.
                return qv;
            }
            // Returns null, not an empty list, when no rule exists for the type; GetValidationList
            // tests for that.
            return null;
        }
        private static IEnumerable<clsQuestionValidationData> GetQuestionValidationData()
        {
            // Replaces the dictionary before reading, so a rebuilt cache holds new objects while
            // lists handed out earlier keep the old ones.
            ValidationByType = new Dictionary<int, List<clsQuestionValidationData>>();
            var cls_Provided = new clsProvided();
            clsQuestionValidationData[] result;
            using (var db = cls_Provided.GetEntity(false))
            {
                var qry = db.QuestionValidation.Select(p => p);
                result = new clsQuestionValidationData[qry.Count()];
                int index = 0;
                // Each row is converted once, and the same object is placed both in the array and
                // in its type's list.
                foreach (var rec in qry)
                {
                    result[index] = (clsQuestionValidationData)rec;
                    List<clsQuestionValidationData> qv;
                    if (ValidationByType.TryGetValue(rec.QuestionTypeID, out qv))
                    {
                        qv.Add(result[index]);
                    }
                    else
                    {
                        List<clsQuestionValidationData> qvnew = new List<clsQuestionValidationData>();
                        qvnew.Add(result[index]);
                        ValidationByType[rec.QuestionTypeID] = qvnew;
                    }
                    index++;
                }
            }
            return result;
        }
    }

    /// <summary>
    /// One validation rule, plus the outcome of its last evaluation in Result.
    /// </summary>
    public class clsQuestionValidationData
    {
        public int MasterID { get; set; } 
        public int QuestionTypeID { get; set; } 
        public int? ServiceTypeID { get; set; } 
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public byte Priority { get; set; }
        public int ValidationMask { get; set; } 
        public ValidationMethod ComparisonType { get; set; }
        public string Success { get; set; }
        public string Fail { get; set; }
        public int NoValidationMask { get; set; } 
        public bool UnansweredBlank { get; set; }
        /// <summary>
        /// Copies every field one to one; a stored ComparisonType number that matches no case in
        /// Check makes Check return false.
        /// </summary>
        public static explicit operator clsQuestionValidationData(ProvidedServer.QuestionValidation orig)
        {
            return new clsQuestionValidationData()
            {
                MasterID = orig.MasterID,
                QuestionTypeID = orig.QuestionTypeID,
                ServiceTypeID = orig.ServiceTypeID,
                BeginDate = orig.BeginDate,
                EndDate = orig.EndDate,
                Priority = orig.Priority,
                ValidationMask = orig.ValidationMask,
                ComparisonType = (ValidationMethod)orig.ComparisonType,
                Success = orig.Success,
                Fail = orig.Fail,
                NoValidationMask = orig.NoValidationMask,
                UnansweredBlank = orig.UnansweredBlank
            };
        }
        /// <summary>
        /// Written by Check and cleared by QuestionTypeValidator.Check. Because rule objects come
        /// from the static cache, every validator using a rule sees the same value.
        /// </summary>
        public bool? Result;
        /// <summary>
        /// Treats ValidationMask and NoValidationMask as bit sets over question numbers. Example
        /// with ValidationMask 5 (questions 1 and 3) and YesAnswers 7 (questions 1 to 3): YesEquals
        /// is false since 7 ≠ 5, YesAND is true since 7 &amp; 5 = 5, and YesANYMask is true since 7
        /// &amp; 5 &gt; 0. Result starts false, so the value returned is never null.
        /// </summary>
        public bool? Check(uint YesAnswers, uint NoAnswers)
        {
            Result = false;
            switch (ComparisonType)
            {
                case ValidationMethod.YesEquals:
                    Result = ValidationMask == YesAnswers;
                    break;
                case ValidationMethod.YesAND:
                    Result = (YesAnswers & ValidationMask) == ValidationMask;
                    break;
                case ValidationMethod.YesAny:
                    Result = YesAnswers != 0;
                    break;
                case ValidationMethod.YesANYMask:
                    Result = (YesAnswers & ValidationMask) > 0;
                    break;
                // Both requires every masked yes bit and every masked no bit to be set; Either
                // needs only one of the two. An empty mask satisfies its half, so ANDEitherMask
                // with NoValidationMask 0 is always true.
                case ValidationMethod.ANDBothMask:
                    Result = (YesAnswers & ValidationMask) == ValidationMask && (NoAnswers & NoValidationMask) == (NoValidationMask);
                    break;
                case ValidationMethod.ANDEitherMask:
                    Result = (YesAnswers & ValidationMask) == ValidationMask || (NoAnswers & NoValidationMask) == (NoValidationMask);
                    break;
                case ValidationMethod.NoEquals:
                    Result = NoAnswers == NoValidationMask;
                    break;
                case ValidationMethod.AndNo:
                    Result = (NoAnswers & NoValidationMask) == NoValidationMask;
                    break;
                case ValidationMethod.AnyNo:
                    Result = NoAnswers != 0;
                    break;
            }

            return Result;
        }
        /// <summary>
        /// Stateless form covering only the four yes methods; any other Comparison returns false.
        /// </summary>
        public static bool CheckValue(uint Mask, uint Answers, ValidationMethod Comparison = ValidationMethod.YesEquals)
        {
            bool Result = false;
            switch (Comparison)
            {
                case ValidationMethod.YesEquals:
                    Result = Mask == Answers;
                    break;
                case ValidationMethod.YesAND:
                    Result = (Answers & Mask) == Mask;
                    break;
                case ValidationMethod.YesAny:
                    Result = Answers != 0;
                    break;
                case ValidationMethod.YesANYMask:
                    Result = (Answers & Mask) != 0;
                    break;
            }
            return Result;
        }
        /// <summary>
        /// Null before any Check and after the result is cleared; otherwise Success when the rule
        /// passed and Fail when it did not.
        /// </summary>
        public string ValidationString
        {
            get
            {
                if (!Result.HasValue)
                    return null;
                else
                    return (Result == true ? Success : Fail);
            }
        }
    }
    /// <summary>
    /// Tracks answers to numbered yes/no questions of one question type and reports, through
    /// events, which rule now governs and what its message is.
    /// </summary>
    public class QuestionTypeValidator : clsNotifier
    {
        
        /// <summary>
        /// While false, Check clears the chosen rule's Result, so ValidationPassed is false and
        /// ValidationString is null whatever the answers.
        /// </summary>
        public bool TypeIsAllowed = false;
        /// <summary>
        /// Returns null when no rule applies to the date and service type. Otherwise the validator
        /// starts in loading state, so answers can be set without running checks until Loading is
        /// set to false.
        /// </summary>
        public static QuestionTypeValidator TryGetValidator(DateTime date, clsServiceTypesData serviceType, int questionTypeID)
        { 
            QuestionTypeValidator newVal = new QuestionTypeValidator(questionTypeID);
            newVal.GetValidationList(date, serviceType, questionTypeID);
            if (newVal.ValidationMethods.Count == 0)
                return null;
            else
            {
                newVal.isLoading = true;
                return newVal;
            }
        }
        List<clsQuestionValidationData> ValidationMethods = new List<clsQuestionValidationData>();
        /// <summary>
        /// MasterID of the rule last reported; at -1, the first Check that picks a rule with a
        /// different MasterID raises events.
        /// </summary>
        int PriorValidationMethod = -1;
        private bool isLoading;
        private string CurrentValidationString;
        /// <summary>
        /// MasterIDs of the current rules, compared with a new selection to decide whether the rule
        /// set changed.
        /// </summary>
        private List<int> ValidationIDs = new List<int>();
        private bool? isValid;



        public QuestionTypeValidator(int type)
        {
            this.QuestionTypeID = type;
        }

        public int QuestionTypeID { get; private set; }

        public event ValidationAction ValidationResponse;
        public event ValidationChanged onValidationChanged;

        public string ValidationString
        {
            get
            {
                return CurrentValidationString;
            }
        }
        /// <summary>
        /// False both when the governing rule failed and when no result is available.
        /// </summary>
        public bool ValidationPassed
        {
            get
            {
                return isValid.GetValueOrDefault();
            }
        }

        /// <summary>
        /// Setting false ends loading and runs Check at once; setting true only suppresses later
        /// checks.
        /// </summary>
        public bool Loading
        {
            set
            {
                isLoading = value;
                if (!isLoading)
                    Check();
            }
        }

        /// <summary>
        /// Associate a validation event with this class. There must be a 1 to 1 relationship
        /// between the QuestionTypeValidator and its associated Answer control
        /// </summary>
        public void SetValidationAction(ValidationAction action)
        { ValidationResponse = action; }


        /// <summary>
        /// Bit n-1 is set when question n is answered yes; NoAnswers uses the same layout for no
        /// answers.
        /// </summary>
        private UInt32 _YesAnswers;
        public UInt32 NoAnswers { get; set; }
        public int YesCount { get; set; }
        public int NoCount { get; set; }


        /// <summary>
        /// Does nothing when the answer is unchanged. Example: question 2 going from yes to no
        /// decrements YesCount, increments NoCount, moves bit 2 from the yes mask to the no mask,
        /// re-checks, and notifies with the name "Question". Clearing to null only decrements the
        /// old count.
        /// </summary>
        public void SetAnswer(int number, bool? newValue)
        {
            var oldVal = GetAnswer(number);
            if (oldVal != newValue)
            {
                if (oldVal.HasValue)
                {
                    if (oldVal == true)
                        YesCount--;
                    else
                        NoCount--;
                }
                if (newValue == true)
                    YesCount++;
                else if (newValue == false)
                    NoCount++;
                SetQuestionBits(number, newValue);
                Check();
                OnPropertyChanged("Question");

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
        private bool isYes(int number)
        {
            UInt32 bit = GetQuestionBit(number);
            return (_YesAnswers & bit) == bit;
        }
        private bool isNo(int number)
        {
            UInt32 bit = GetQuestionBit(number);
            return (NoAnswers & bit) == bit;
        }
        /// <summary>
        /// Question numbers are 1-based: question 1 maps to 1 and question 3 to 4. C# masks an int
        /// shift count to five bits, so only numbers 1 to 32 give distinct bits.
        /// </summary>
        private UInt32 GetQuestionBit(int number)
        {
            return (UInt32)(1 << (number - 1));
        }
        /// <summary>
        /// null clears both bits; true or false sets one bit and clears the other, so a question's
        /// yes and no bits are never both set.
        /// </summary>
        private void SetQuestionBits(int number, bool? state)
        {
            UInt32 Bit = GetQuestionBit(number);
            if (!state.HasValue)
            {
                _YesAnswers = (uint)(_YesAnswers & ~Bit);
                NoAnswers = (uint)(NoAnswers & ~Bit);
            }
            else
            {
                if (state == true)
                {
                    _YesAnswers = _YesAnswers | Bit;
                    NoAnswers = (uint)(NoAnswers & ~Bit);
                }
                else
                {
                    NoAnswers = NoAnswers | Bit;
                    _YesAnswers = (uint)(_YesAnswers & ~Bit);
                }
            }
        }

        /// <summary>
        /// Clears all answers and runs Check, which still does nothing while loading.
        /// </summary>
        public void Reset()
        {
            _YesAnswers = 0;
            NoAnswers = 0;
            YesCount = 0;
            NoCount = 0;
            Check();
        }
        /// <summary>
        /// Tries the rules in the order set by GetValidationList and stops at the first that
        /// passes. If none passes, the last rule governs with its failing result, and with no rules
        /// nothing changes. Events fire when the pass state or message changes, or when a different
        /// rule becomes the governing one.
        /// </summary>
        public void Check()
        {
            if(!isLoading)
            { 
                clsQuestionValidationData Validator = null;
                int I;
                bool? ValidationResult = null;
                for (I = 0; I < ValidationMethods.Count; I++)
                {
                    Validator = ValidationMethods[I];
                    ValidationResult = Validator.Check(_YesAnswers, NoAnswers);
                    if (ValidationResult == true)
                        break;
                }
                if (Validator != null)
                {
                    
                    if (!TypeIsAllowed)
                    {
                        Validator.Result = null;
                    }
                    // Compares with the previous isValid before it is overwritten.
                    bool UpdateNeeded = 0 != (isValid != Validator.Result ? 1 : 0);
                    isValid = Validator.Result;
                    string ValidationMethod = Validator.ValidationString;
                    // When the rule asks for it and no question is answered, an empty message
                    // replaces Success or Fail.
                    if (Validator.UnansweredBlank==true &&  (this.YesCount + this.NoCount) == 0)
                    {
                        ValidationMethod = String.Empty;
                    }
                    UpdateNeeded |= 0 != (CurrentValidationString != ValidationMethod ? 1 : 0);
                    CurrentValidationString = ValidationMethod;
                    if (UpdateNeeded || PriorValidationMethod != Validator.MasterID)
                    {
                        PriorValidationMethod = Validator.MasterID;
                        RaiseValidationEvents(Validator);
                    }
                        
                }
            }
        }
        public bool CheckMask(UInt32 Mask, ValidationMethod Comparison = ValidationMethod.YesEquals)
        {
            return clsQuestionValidationData.CheckValue(Mask, _YesAnswers, Comparison);
        }

        /// <summary>
        /// Keeps rules whose inclusive date range holds CurrentDate and which either have no
        /// ServiceTypeID, or apply because ServiceType.IsProblemWithDocumentation is set, or
        /// because ServiceType.isChildOf returns true for their ServiceTypeID. ServiceType is read
        /// only for rules that carry a ServiceTypeID.
        /// </summary>
        public void GetValidationList(DateTime CurrentDate, clsServiceTypesData ServiceType, int QuestionTypeID)
        { 
            /// we need to set the CurrentValidationString to null and
            /// isValid to null before raising the events
            List<clsQuestionValidationData> newSet = null;
            bool ResetNeeded = false;
            var allForType = clsQuestionValidation.GetValidationData(QuestionTypeID);
            List<int> newList = null;
            if (allForType != null)
            {
                // Sorted by Priority, then MasterID, which is the order Check tries them in.
                newSet = allForType.Where(o => { if ((!o.ServiceTypeID.HasValue || ServiceType.IsProblemWithDocumentation || ServiceType.isChildOf(o.ServiceTypeID.Value)) && CurrentDate >= o.BeginDate && CurrentDate <= o.EndDate) return true; return false; })
                    .OrderBy(o => o.Priority)
                    .ThenBy(o => o.MasterID).ToList();
                newList = new List<int>(newSet.Select(v => v.MasterID));
                // Detects a change in the set of rule IDs. Example: old {4, 7} and new {4, 9} have
                // equal counts, but the intersection {4} has one element, not two, so a reset is
                // flagged.
                ResetNeeded = newList.Count != ValidationIDs.Count || newList.Intersect(ValidationIDs).Count() != ValidationIDs.Count;
                ValidationMethods = newSet;
                ValidationIDs = newList;
            }
            else if (ValidationMethods.Count > 0)
            {
                // The type has no rules any more but rules were held, so they are dropped and a
                // reset is flagged.
                ResetNeeded = true;
                ValidationMethods.Clear();
                ValidationIDs.Clear();
            }
            if (ResetNeeded)
            { 
                if (newList == null || newList.Count == 0)
                {
                    /// we are reloading the answer for a question type that used
                    /// validation, but the new value doesn't. We need to reset the 
                    /// ValidatePassed value so the PelvicTypeWork displays all images
                    CurrentValidationString = null;
                    isValid = null;
                    RaiseValidationEvents(null);
                }
            }
        }

        /// <summary>
        /// Stores the rule, or null, in ValidationData before invoking the assigned action and any
        /// onValidationChanged subscribers, so handlers can read it from the sender.
        /// </summary>
        private void RaiseValidationEvents(clsQuestionValidationData validation)
        {
            ValidationData = validation;
            ValidationResponse?.Invoke(this, validation);
            onValidationChanged?.Invoke(this, validation);

        }


        public clsQuestionValidationData ValidationData { get; set; }
        public bool HasValidationMethods
        {
            get
            {
                return ValidationMethods.Any();
            }
        }
        
    }

}
