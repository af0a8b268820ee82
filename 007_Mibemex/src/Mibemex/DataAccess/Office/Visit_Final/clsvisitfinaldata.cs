/*
 * Holds the final coding record for one visit in memory and moves it between three shapes: the
 * entities OfficeServer.VisitFinal and OfficeServerSqlite.VisitFinal, and a System.Data.DataRow.
 * Explicit conversions build an instance from any of these, and CopyProperties writes an instance
 * back into a new or existing entity through iVisitFinal. Most property setters raise
 * PropertyChanged only on a real change, with names prefixed "VisitFinal.". Changes raised by an
 * attached fee schedule are forwarded under the same prefix until CleanVisit detaches the handler.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Mibemex.DataAccess.Office.FeeSchedules;

namespace Mibemex.DataAccess.Office.Visit_Final
{
    /// <summary>
    /// Each tracked property has a backing field with a type prefix, and Equals and GetHashCode
    /// read those fields directly. A new property therefore has to be added to the constructor,
    /// both entity conversions, the DataRow reader, CopyProperties, ==, Equals and GetHashCode.
    /// </summary>
    public class clsVisitFinalData
    {

        #region "Variable declaration"
        private string strVisitID;
        /// <summary>
        /// Nullable, unlike the other time fields; the entity conversions carry a null through,
        /// although the constructor starts it at 0.
        /// </summary>
        private int? intnFaceToFaceTime;
        private int intCounselingTime;
        private string strProviderCode;
        private string strProviderModifiers;
        private string strUserCode;
        private string strUserModifiers;
        private string strFeeScheduleID;
        private string strVariance;
        private int intHistoryTypeID;
        private int intHistoryLevel;
        private int intExamTypeID;
        private int intExamLevel;
        private int intDecisionTypeID;
        private int intDecisionLevel;
        private Boolean blnDC;
        private int intPsychTime;
        private int intProlongedTime;
        private int intClinicalStaffTime;
        private int intProlongedClinicalStaffTime;
        /// <summary>
        /// These two flags keep null distinct from false through every conversion; the DataRow
        /// reader maps an empty column to null.
        /// </summary>
        private bool? blnIsNeonatalTransport;
        private bool? blnIsHypothermic;
        private Boolean blnTimeBased;
        private Boolean blnMDMRequired;
        private Boolean blnPreferTime;
        private Boolean blnMultipleHPI;
        private int intDaysHypothermic;
        private int intArea;
        /// <summary>
        /// The attached fee schedule. While it is set, this instance is subscribed to its
        /// PropertyChanged, and FeeScheduleID mirrors its ID.
        /// </summary>
        private clsFeeScheduleWithoutXMLData _FeeSchedule;

        /// <summary>
        /// The four accuracy counters are plain properties with no change notification; the
        /// constructor and the conversions write their fields directly.
        /// </summary>
        private int intProcedureAccurate;
        public int ProcedureAccurate
        {
            get { return intProcedureAccurate; }
            set { intProcedureAccurate = value; }
        }
        private int intProcedureTotal;
        public int ProcedureTotal
        {
            get { return intProcedureTotal; }
            set { intProcedureTotal = value; }
        }
        private int intDiagnosisAccurate;
        public int DiagnosisAccurate
        {
            get { return intDiagnosisAccurate; }
            set { intDiagnosisAccurate = value; }
        }
        private int intDiagnosisTotal;
        public int DiagnosisTotal
        {
            get { return intDiagnosisTotal; }
            set { intDiagnosisTotal = value; }
        }
        

        #endregion

        #region "Properties"
        /// <summary>
        /// Like the setters below, this one compares before storing and raises PropertyChanged only
        /// when the value differs, so assigning the same value is silent.
        /// </summary>
        public string VisitID
        {
            get
            {
                return strVisitID;
            }
            set
            {
                if (strVisitID != value)
                {
                    strVisitID = value;
                    OnPropertyChanged("VisitID");
                }
            }
        }

        /// <summary>
        /// Nullable comparison treats null and 0 as different, so switching between them raises an
        /// event.
        /// </summary>
        public int? FaceToFaceTime
        {
            get
            {
                return intnFaceToFaceTime;
            }
            set
            {
                if (intnFaceToFaceTime != value)
                {
                    intnFaceToFaceTime = value;
                    OnPropertyChanged("FaceToFaceTime");
                }
            }
        }


        public int CounselingTime
        {
            get
            {
                return intCounselingTime;
            }
            set
            {
                if (intCounselingTime != value)
                {
                    intCounselingTime = value;
                    OnPropertyChanged("CounselingTime");
                }
            }
        }

        public string ProviderCode
        {
            get
            {
                return strProviderCode;
            }
            set
            {
                if (strProviderCode != value)
                {
                    strProviderCode = value;
                    OnPropertyChanged("ProviderCode");
                }
            }
        }
        public string ProviderModifiers
        {
            get
            {
                return strProviderModifiers;
            }
            set
            {
                if (strProviderModifiers != value)
                {
                    strProviderModifiers = value;
                    OnPropertyChanged("ProviderModifiers");
                }
            }
        }
        public string UserCode
        {
            get
            {
                return strUserCode;
            }
            set
            {
                // The change is raised as "VisitFinal.ReviewerCode" rather than UserCode, so
                // listeners have to watch that name; the DataRow reader also fills this property
                // from the "Reviewer Code" column.
                if (strUserCode != value)
                {
                    strUserCode = value;
                    OnPropertyChanged("ReviewerCode");
                }
            }
        }
        public string UserModifiers
        {
            get
            {
                return strUserModifiers;
            }
            set
            {
                if (strUserModifiers != value)
                {
                    strUserModifiers = value;
                    OnPropertyChanged("UserModifiers");
                }
            }
        }
        /// <summary>
        /// Set either directly or by the FeeSchedule setter, which copies the schedule's ID here;
        /// an explicitly assigned value is therefore overwritten when a non-null schedule is
        /// attached later.
        /// </summary>
        public string FeeScheduleID
        {
            get
            {
                return strFeeScheduleID;
            }
            set
            {
                if (strFeeScheduleID != value)
                {
                    strFeeScheduleID = value;
                    OnPropertyChanged("FeeScheduleID");
                }
            }
        }
        public string Variance
        {
            get
            {
                return strVariance;
            }
            set
            {
                if (strVariance != value)
                {
                    strVariance = value;
                    OnPropertyChanged("Variance");
                }
            }
        }

        public int HistoryTypeID
        {
            get
            {
                return intHistoryTypeID;
            }
            set
            {
                if (intHistoryTypeID != value)
                {
                    intHistoryTypeID = value;
                    OnPropertyChanged("HistoryTypeID");
                }
            }
        }

        public int HistoryLevel
        {
            get
            {
                return intHistoryLevel;
            }
            set
            {
                if (intHistoryLevel != value)
                {
                    intHistoryLevel = value;
                    OnPropertyChanged("HistoryLevel");
                }
            }
        }


        public int ExamTypeID
        {
            get
            {
                return intExamTypeID;
            }
            set
            {
                if (intExamTypeID != value)
                {
                    intExamTypeID = value;
                    OnPropertyChanged("ExamTypeID");
                }
            }
        }


        public int ExamLevel
        {
            get
            {
                return intExamLevel;
            }
            set
            {
                if (intExamLevel != value)
                {
                    intExamLevel = value;
                    OnPropertyChanged("ExamLevel");
                }
            }
        }

        public int DecisionTypeID
        {
            get
            {
                return intDecisionTypeID;
            }
            set
            {
                if (intDecisionTypeID != value)
                {
                    intDecisionTypeID = value;
                    OnPropertyChanged("DecisionTypeID");
                }
            }
        }


        public int DecisionLevel
        {
            get
            {
                return intDecisionLevel;
            }
            set
            {
                if (intDecisionLevel != value)
                {
                    intDecisionLevel = value;
                    OnPropertyChanged("DecisionLevel");
                }
            }
        }

        /// <summary>
        /// Stored as a flag here, but the DataRow reader sets it true for any non-empty value in
        /// the DC column.
        /// </summary>
        public Boolean DC
        {
            get
            {
                return blnDC;
            }
            set
            {
                if (blnDC != value)
                {
                    blnDC = value;
                    OnPropertyChanged("DC");
                }
            }
        }

        public int PsychTime
        {
            get
            {
                return intPsychTime;
            }
            set
            {
                if (intPsychTime != value)
                {
                    intPsychTime = value;
                    OnPropertyChanged("PsychTime");
                }
            }
        }

        public int ProlongedTime
        {
            get
            {
                return intProlongedTime;
            }
            set
            {
                if (intProlongedTime != value)
                {
                    intProlongedTime = value;
                    OnPropertyChanged("ProlongedTime");
                }
            }
        }

        public int ClinicalStaffTime
        {
            get
            {
                return intClinicalStaffTime;
            }
            set
            {
                if (intClinicalStaffTime != value)
                {
                    intClinicalStaffTime = value;
                    OnPropertyChanged("ClinicalStaffTime");
                }
            }
        }

        public int ProlongedClinicalStaffTime
        {
            get
            {
                return intProlongedClinicalStaffTime;
            }
            set
            {
                if (intProlongedClinicalStaffTime != value)
                {
                    intProlongedClinicalStaffTime = value;
                    OnPropertyChanged("ProlongedClinicalStaffTime");
                }
            }
        }


        public bool? isNeonatalTransport
        {
            get
            {
                return blnIsNeonatalTransport;
            }
            set
            {
                if (blnIsNeonatalTransport != value)
                {
                    blnIsNeonatalTransport = value;
                    OnPropertyChanged("isNeonatalTransport");
                }
            }
        }

        public Boolean TimeBased
        {
            get
            {
                return blnTimeBased;
            }
            set
            {
                if (blnTimeBased != value)
                {
                    blnTimeBased = value;
                    OnPropertyChanged("TimeBased");
                }
            }
        }

        public Boolean MDMRequired
        {
            get
            {
                return blnMDMRequired;
            }
            set
            {
                if (blnMDMRequired != value)
                {
                    blnMDMRequired = value;
                    OnPropertyChanged("MDMRequired");
                }
            }
        }

        public Boolean PreferTime
        {
            get
            {
                return blnPreferTime;
            }
            set
            {
                if (blnPreferTime != value)
                {
                    blnPreferTime = value;
                    OnPropertyChanged("PreferTime");
                }
            }
        }

        public Boolean MultipleHPI
        {
            get
            {
                return blnMultipleHPI;
            }
            set
            {
                if (blnMultipleHPI != value)
                {
                    blnMultipleHPI = value;
                    OnPropertyChanged("MultipleHPI");
                }
            }
        }

        public bool? isHypothermic
        {
            get
            {
                return blnIsHypothermic;
            }
            set
            {
                if (blnIsHypothermic != value)
                {
                    blnIsHypothermic = value;
                    OnPropertyChanged("isHypothermic");
                }
            }
        }
        /// <summary>
        /// Kept separately from isHypothermic; no setter here ties the day count to that flag.
        /// </summary>
        public int DaysHypothermic
        {
            get
            {
                return intDaysHypothermic;
            }
            set
            {
                if (intDaysHypothermic != value)
                {
                    intDaysHypothermic = value;
                    OnPropertyChanged("DaysHypothermic");
                }
            }
        }

        public int Area
        {
            get
            {
                return intArea;
            }
            set
            {
                if (intArea != value)
                {
                    intArea = value;
                    OnPropertyChanged("Area");
                }
            }
        }

            /// <summary>
            /// Moves the subscription from the old schedule to the new one, so that only the
            /// currently attached schedule's changes are forwarded into this instance.
            /// </summary>
            public clsFeeScheduleWithoutXMLData FeeSchedule
        {
            get
            {
                return _FeeSchedule;
            }
            set
            {
                if (_FeeSchedule != value)
                {
                    if (_FeeSchedule != null)
                    {
                        // Unhooks first, so that a schedule which has been replaced stops raising
                        // events through this instance.
                        _FeeSchedule.PropertyChanged -= SubElementPropertyChange;
                    }

                    _FeeSchedule = value;
                    // Keeps FeeScheduleID in step with the schedule, and clearing the schedule
                    // sets the ID to null. This assignment raises FeeScheduleID's own event before
                    // the FeeSchedule event below.
                    FeeScheduleID = _FeeSchedule?.FeeScheduleID;
                    if (_FeeSchedule != null)
                    {
                        _FeeSchedule.PropertyChanged += SubElementPropertyChange;
                    }
                    OnPropertyChanged("FeeSchedule");
                }
            }
        }



        #endregion
        #region "Constructor"
        /// <summary>
        /// Assigning through the setters runs the change checks, but no handler can be attached
        /// yet, so no events fire. Assignments that match the field defaults do nothing (VisitID
        /// and FeeSchedule null, the zero integers), while FaceToFaceTime goes from null to 0 and
        /// the strings go from null to "".
        /// </summary>
        public clsVisitFinalData()
        {
            VisitID = null;
            FaceToFaceTime = 0;
            CounselingTime = 0;
            ProviderCode = "";
            ProviderModifiers = "";
            UserCode = "";
            UserModifiers = "";
            FeeScheduleID = null;
            Variance = "";
            HistoryTypeID = -1;
            HistoryLevel = 0;
            ExamTypeID = -1;
            ExamLevel = 0;
            // DecisionTypeID starts at 1, while HistoryTypeID, ExamTypeID and Area start at -1.
            DecisionTypeID = 1;
            DecisionLevel = 0;
            DC = false;
            PsychTime = 0;
            ProlongedTime = 0;
            ClinicalStaffTime = 0;
            ProlongedClinicalStaffTime = 0;
            isNeonatalTransport = null;
            isHypothermic = null;
            TimeBased = false;
            MDMRequired = false;
            PreferTime = false;
            MultipleHPI = false;
            DaysHypothermic = 0;
            Area = -1;
            FeeSchedule = null;
            // The counters are written to their fields directly, since their properties have no
            // notification.
            intProcedureTotal = 0;
            intProcedureAccurate = 0;
            intDiagnosisTotal = 0;
            intDiagnosisAccurate = 0;

        }



        #endregion

        #region "Operators"
        /// <summary>
        /// Compares this model with an entity seen through iVisitFinal. The same reference, or both
        /// null, gives true; exactly one null gives false; otherwise every listed property has to
        /// match. Unlike Equals, it includes the fee schedule and leaves out the four accuracy
        /// counters.
        /// </summary>
        public static bool operator ==(clsVisitFinalData first, iVisitFinal second)
        {
            bool retval = true;

            // If both are null, or both are same instance, return true.
            if (System.Object.ReferenceEquals(first, second))
            {
                return true;
            }

            // If one is null, but not both, return false.
            if (((object)first == null) || ((object)second == null))
            {
                return false;
            }
            // Strings compare by value, so null and "" differ: a model whose FeeScheduleID is ""
            // compared with the entity CopyProperties wrote from it gives false, because that
            // entity holds null. The fee schedule check uses the == defined between
            // clsFeeScheduleWithoutXMLData and iFeeSchedules.
            retval = retval
                && first.VisitID == second.VisitID
                && first.FaceToFaceTime == second.FaceToFaceTime
                && first.CounselingTime == second.CounselingTime
                && first.ProviderCode == second.ProviderCode
                && first.ProviderModifiers == second.ProviderModifiers
                && first.UserCode == second.UserCode
                && first.UserModifiers == second.UserModifiers
                && first.FeeScheduleID == second.FeeScheduleID
                && first.Variance == second.Variance
                && first.HistoryTypeID == second.HistoryTypeID
                && first.HistoryLevel == second.HistoryLevel
                && first.ExamTypeID == second.ExamTypeID
                && first.ExamLevel == second.ExamLevel
                && first.DecisionTypeID == second.DecisionTypeID
                && first.DecisionLevel == second.DecisionLevel
                && first.DC == second.DC
                && first.PsychTime == second.PsychTime
                && first.ProlongedTime == second.ProlongedTime
                && first.ClinicalStaffTime == second.ClinicalStaffTime
                && first.ProlongedClinicalStaffTime == second.ProlongedClinicalStaffTime
                && first.isNeonatalTransport == second.isNeonatalTransport
                && first.isHypothermic == second.isHypothermic
                && first.TimeBased == second.TimeBased
                && first.MDMRequired == second.MDMRequired
                && first.PreferTime == second.PreferTime
                && first.MultipleHPI == second.MultipleHPI
                && first.DaysHypothermic == second.DaysHypothermic
                && first.Area == second.Area
                && first.FeeSchedule == (iFeeSchedules)second.FeeSchedules
                ;
            return retval;
            
        }

        /// <summary>
        /// The negation of ==, so the two operators always agree; C# requires them to be declared
        /// as a pair.
        /// </summary>
        public static bool operator !=(clsVisitFinalData first, iVisitFinal second) => !(first == second);


        /// <summary>
        /// Returns null for a null entity. The initializer assigns in written order through the
        /// setters: FeeScheduleID is set from the entity, then FeeSchedule. If the converted
        /// schedule is non-null, its ID overwrites FeeScheduleID; if it is null, the setter does
        /// nothing because the field is already null, so the entity's FeeScheduleID remains.
        /// </summary>
        public static explicit operator clsVisitFinalData(OfficeServer.VisitFinal orig)
        {
            if (orig == null)
                return null;

            // CounselingTime, HistoryLevel, ExamTypeID, ExamLevel, DecisionTypeID and
            // DecisionLevel are read through .Value, so each of them has to hold a value on the
            // entity.
            clsVisitFinalData retVal = new clsVisitFinalData()
            {
                VisitID = orig.VisitID,
                FaceToFaceTime = orig.FaceToFaceTime,
                CounselingTime = orig.CounselingTime.Value,
                ProviderCode = orig.ProviderCode,
                ProviderModifiers = orig.ProviderModifiers,
                UserCode = orig.UserCode,
                UserModifiers = orig.UserModifiers,
                Variance = orig.Variance,
                HistoryTypeID = orig.HistoryTypeID,
                HistoryLevel = orig.HistoryLevel.Value,
                ExamTypeID = orig.ExamTypeID.Value,
                ExamLevel = orig.ExamLevel.Value,
                DecisionTypeID = orig.DecisionTypeID.Value,
                DecisionLevel = orig.DecisionLevel.Value,
                DC = orig.DC,
                PsychTime = orig.PsychTime,
                ProlongedTime = orig.ProlongedTime,
                ClinicalStaffTime = orig.ClinicalStaffTime,
                ProlongedClinicalStaffTime = orig.ProlongedClinicalStaffTime,
                isNeonatalTransport = orig.isNeonatalTransport,
                isHypothermic = orig.isHypothermic,
                DaysHypothermic = orig.DaysHypothermic,
                TimeBased = orig.TimeBased,
                MDMRequired = orig.MDMRequired,
                PreferTime = orig.PreferTime,
                MultipleHPI = orig.MultipleHPI,
                Area = orig.Area,
                FeeScheduleID = orig.FeeScheduleID,
                FeeSchedule = (clsFeeScheduleWithoutXMLData)orig.FeeSchedules,
                intProcedureAccurate = orig.ProcedureAccurate,
                intProcedureTotal = orig.ProcedureTotal,
                intDiagnosisAccurate = orig.DiagnosisAccurate,
                intDiagnosisTotal = orig.DiagnosisTotal

            };
            return retVal;
        }

        /// <summary>
        /// Same mapping as the OfficeServer conversion, applied to the SQLite entity type; the two
        /// have to be kept in step when a field is added.
        /// </summary>
        public static explicit operator clsVisitFinalData(OfficeServerSqlite.VisitFinal orig)
        {
            if (orig == null)
                return null;

            clsVisitFinalData retVal = new clsVisitFinalData()
            {
                VisitID = orig.VisitID,
                FaceToFaceTime = orig.FaceToFaceTime,
                CounselingTime = orig.CounselingTime.Value,
                ProviderCode = orig.ProviderCode,
                ProviderModifiers = orig.ProviderModifiers,
                UserCode = orig.UserCode,
                UserModifiers = orig.UserModifiers,
                Variance = orig.Variance,
                HistoryTypeID = orig.HistoryTypeID,
                HistoryLevel = orig.HistoryLevel.Value,
                ExamTypeID = orig.ExamTypeID.Value,
                ExamLevel = orig.ExamLevel.Value,
                DecisionTypeID = orig.DecisionTypeID.Value,
                DecisionLevel = orig.DecisionLevel.Value,
                DC = orig.DC,
                PsychTime = orig.PsychTime,
                ProlongedTime = orig.ProlongedTime,
                ClinicalStaffTime = orig.ClinicalStaffTime,
                ProlongedClinicalStaffTime = orig.ProlongedClinicalStaffTime,
                isNeonatalTransport = orig.isNeonatalTransport,
                isHypothermic = orig.isHypothermic,
                DaysHypothermic = orig.DaysHypothermic,
                TimeBased = orig.TimeBased,
                MDMRequired = orig.MDMRequired,
                PreferTime = orig.PreferTime,
                MultipleHPI = orig.MultipleHPI,
                Area = orig.Area,
                FeeScheduleID = orig.FeeScheduleID,
                FeeSchedule = (clsFeeScheduleWithoutXMLData)orig.FeeSchedules,
                intProcedureAccurate = orig.ProcedureAccurate,
                intProcedureTotal = orig.ProcedureTotal,
                intDiagnosisAccurate = orig.DiagnosisAccurate,
                intDiagnosisTotal = orig.DiagnosisTotal

            };
            return retVal;
        }



        /// <summary>
        /// Reads a row whose column names differ from the property names (VisitMasterID, Provider
        /// Code, Reviewer Code, Var, Exam Type ID, ProlongedFaceToFace, IsTransportingNeonate,
        /// ProceduresAccurate, ProceduresTotal). Direct casts unbox, so those columns must hold
        /// exactly an int or a bool. ClinicalStaffTime and ProlongedClinicalStaffTime are not read
        /// and keep the constructor's 0.
        /// </summary>
        public static explicit operator clsVisitFinalData(System.Data.DataRow orig)
        {
            if (orig == null)
            {
                return null;
            }


            clsVisitFinalData retVal = new clsVisitFinalData()
            {
                VisitID = orig["VisitMasterID"].ToString()
                ,
                FaceToFaceTime = (int?)orig["FaceToFaceTime"]
                ,
                CounselingTime = (int)orig["CounselingTime"]
                ,
                ProviderCode = orig["Provider Code"].ToString()
                ,
                ProviderModifiers = orig["ProviderModifiers"].ToString()
                ,
                UserCode = orig["Reviewer Code"].ToString()
                ,
                UserModifiers = orig["UserModifiers"].ToString()
                ,
                Variance = orig["Var"].ToString()
                ,
                HistoryTypeID = (int)orig["HistoryTypeID"]

            };
            // DBNull turns into "" through ToString, which maps to -1; otherwise the boxed int is
            // used as it is, so 3 stays 3.
            retVal.HistoryLevel = orig["HistoryLevel"].ToString() == "" ? -1 : (int)orig["HistoryLevel"];
            retVal.ExamTypeID = (int)orig["Exam Type ID"];
            retVal.ExamLevel = (int)orig["ExamLevel"];
            retVal.DecisionTypeID = (int)orig["DecisionTypeID"];
            retVal.DecisionLevel = (int)orig["DecisionLevel"];
            // True whenever the column's text is non-empty, so DBNull gives false and any stored
            // value, including 0 or False, gives true.
            retVal.DC = !String.IsNullOrEmpty(orig["DC"].ToString());
            retVal.PsychTime = (int)orig["PsychTime"];
            retVal.ProlongedTime = (int)orig["ProlongedFaceToFace"];

            // Empty text (DBNull) gives null, "1" gives true, and any other text gives false.
            retVal.isNeonatalTransport = orig["IsTransportingNeonate"].ToString() == "" ? null : (bool?)(orig["IsTransportingNeonate"].ToString() == "1");
            // Compared with "True", the text that ToString produces for a boxed true bool; empty
            // text gives null and any other text gives false.
            retVal.isHypothermic = orig["isHypothermic"].ToString() == "" ? null : (bool?)(orig["isHypothermic"].ToString() == "True");
            retVal.DaysHypothermic = (int)orig["DaysHypothermic"];
            // These four columns are unboxed straight to bool, so they must hold a boxed bool.
            retVal.TimeBased = (bool)orig["TimeBased"];
            retVal.MDMRequired = (bool)orig["MDMRequired"];
            retVal.PreferTime = (bool)orig["PreferTime"];
            retVal.MultipleHPI = (bool)orig["MultipleHPI"];
            retVal.Area = (int)orig["Area"];

            // DBNull gives "" here, not null; CopyProperties later turns "" into null on the
            // entity.
            retVal.FeeScheduleID = orig["FeeScheduleID"].ToString();
            // Does nothing, because the constructor already left the schedule null, so
            // FeeScheduleID keeps the row's value; no schedule object is loaded from the row.
            retVal.FeeSchedule = null;

            // The counters go straight to their fields, bypassing the properties.
            retVal.intProcedureAccurate = (int)orig["ProceduresAccurate"];
            retVal.intProcedureTotal = (int)orig["ProceduresTotal"];
            retVal.intDiagnosisAccurate = (int)orig["DiagnosisAccurate"];
            retVal.intDiagnosisTotal = (int)orig["DiagnosisTotal"];
            return retVal;
        }

        /// <summary>
        /// Writes orig into an entity. A null orig returns null. A null dest is replaced by a new
        /// OfficeServer.VisitFinal or OfficeServerSqlite.VisitFinal, chosen by isOfficeServer, and
        /// the filled entity is returned, so callers that pass null must use the return value. A
        /// non-null dest must be of the type that isOfficeServer selects, or the cast throws
        /// InvalidCastException.
        /// </summary>
        public static iVisitFinal CopyProperties(clsVisitFinalData orig, object dest, System.Data.Entity.DbContext ef_Office, string visitID, bool isOfficeServer = true)
        {

            if (dest != null && orig == null)
            {
                // Only the local parameter is cleared; the check below then returns null.
                dest = null;
            }
            else if (dest == null && orig != null)
            {
                if (isOfficeServer)
                {
                    dest = new OfficeServer.VisitFinal();
                }
                else
                {
                    dest = new OfficeServerSqlite.VisitFinal();
                }
            }
            if (dest == null || orig == null)
            {
                return null;
            }

            // Casting dest to iVisitFinal selects the private overload, whose parameter order puts
            // isOfficeServer before visitID.
            if (isOfficeServer)
                return CopyProperties(orig, (iVisitFinal)((OfficeServer.VisitFinal)dest), ef_Office, isOfficeServer, visitID);
            else
                return CopyProperties(orig, (iVisitFinal)((OfficeServerSqlite.VisitFinal)dest), ef_Office, isOfficeServer, visitID);

        }
        /// <summary>
        /// Copies each field onto dest and returns that same object. VisitID comes from the visitID
        /// argument, not from orig, so the entity is keyed to the caller's visit.
        /// </summary>
        private static iVisitFinal CopyProperties(clsVisitFinalData orig, iVisitFinal dest, System.Data.Entity.DbContext ef_Office, bool isOfficeServer, string visitID)
        {
            dest.VisitID = visitID;
            dest.FaceToFaceTime = orig.FaceToFaceTime;
            dest.CounselingTime = orig.CounselingTime;
            dest.ProviderCode = orig.ProviderCode;
            dest.ProviderModifiers = orig.ProviderModifiers;
            dest.UserCode = orig.UserCode;
            dest.UserModifiers = orig.UserModifiers;
            // An empty ID becomes null, so "" read from a DataRow is stored as no fee schedule ID,
            // while any non-empty ID is copied unchanged.
            dest.FeeScheduleID = orig.FeeScheduleID == "" ? null : orig.FeeScheduleID;
            dest.Variance = orig.Variance;
            dest.HistoryTypeID = orig.HistoryTypeID;
            dest.HistoryLevel = orig.HistoryLevel;
            dest.ExamTypeID = orig.ExamTypeID;
            dest.ExamLevel = orig.ExamLevel;
            dest.DecisionTypeID = orig.DecisionTypeID;
            dest.DecisionLevel = orig.DecisionLevel;
            dest.DC = orig.DC;
            dest.PsychTime = orig.PsychTime;
            dest.ProlongedTime = orig.ProlongedTime;
            dest.ClinicalStaffTime = orig.ClinicalStaffTime;
            dest.ProlongedClinicalStaffTime = orig.ProlongedClinicalStaffTime;
            dest.isNeonatalTransport = orig.isNeonatalTransport;
            dest.isHypothermic = orig.isHypothermic;
            dest.DaysHypothermic = orig.DaysHypothermic;
            dest.TimeBased = orig.TimeBased;
            dest.MDMRequired = orig.MDMRequired;
            dest.PreferTime = orig.PreferTime;
            dest.MultipleHPI = orig.MultipleHPI;
            dest.Area = orig.Area;
            // The nested schedule is copied by its own CopyProperties, with the entity's current
            // schedule as the target and the same context and backend flag; whatever that call
            // returns replaces the entity's schedule.
            dest.FeeSchedules = clsFeeScheduleWithoutXMLData.CopyProperties(orig.FeeSchedule, dest.FeeSchedules, ef_Office, isOfficeServer);
            dest.ProcedureAccurate = orig.ProcedureAccurate;
            dest.ProcedureTotal = orig.ProcedureTotal;
            dest.DiagnosisAccurate = orig.DiagnosisAccurate;
            dest.DiagnosisTotal = orig.DiagnosisTotal;
            return dest;

        }
        #endregion

        #region "Methods"
        /// <summary>
        /// Detaches this instance's handler from the attached schedule so that the schedule stops
        /// forwarding into it; the schedule reference itself stays set.
        /// </summary>
        public void CleanVisit()
        {
            if (_FeeSchedule != null)
            {
                _FeeSchedule.PropertyChanged -= SubElementPropertyChange;
            }

        }
        #endregion
        #region "Events"

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Prefixes every name with "VisitFinal.", so Area is raised as "VisitFinal.Area"; the null
        /// check skips raising the event when nobody is listening.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("VisitFinal." + propertyName));
            }
        }
        #endregion
        #region "Event Handlers"

        /// <summary>
        /// Re-raises a fee schedule change under this object's prefix, so a schedule event named X
        /// reaches listeners as "VisitFinal.X".
        /// </summary>
        private void SubElementPropertyChange(Object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }
        #endregion

        /// <summary>
        /// Value equality over the private fields, including the four accuracy counters. The fee
        /// schedule object is not compared; only FeeScheduleID is.
        /// </summary>
        public override bool Equals(object obj)
        {
            var data = obj as clsVisitFinalData;
            return data != null
                && strVisitID == data.strVisitID
                && intnFaceToFaceTime == data.intnFaceToFaceTime
                && intCounselingTime == data.intCounselingTime
                && strProviderCode == data.strProviderCode
                && strProviderModifiers == data.strProviderModifiers
                && strUserCode == data.strUserCode
                && strUserModifiers == data.strUserModifiers
                && strFeeScheduleID == data.strFeeScheduleID
                && strVariance == data.strVariance
                && intHistoryTypeID == data.intHistoryTypeID
                && intHistoryLevel == data.intHistoryLevel
                && intExamTypeID == data.intExamTypeID
                && intExamLevel == data.intExamLevel
                && intDecisionTypeID == data.intDecisionTypeID
                && intDecisionLevel == data.intDecisionLevel
                && blnDC == data.blnDC
                && intPsychTime == data.intPsychTime
                && intProlongedTime == data.intProlongedTime
                && intClinicalStaffTime == data.intClinicalStaffTime
                && intProlongedClinicalStaffTime == data.intProlongedClinicalStaffTime
                && blnIsNeonatalTransport == data.blnIsNeonatalTransport
                && blnIsHypothermic == data.blnIsHypothermic
                && blnTimeBased == data.blnTimeBased
                && blnMDMRequired == data.blnMDMRequired
                && blnPreferTime == data.blnPreferTime
                && blnMultipleHPI == data.blnMultipleHPI
                && intDaysHypothermic == data.intDaysHypothermic
                && intArea == data.intArea
                && intProcedureAccurate == data.intProcedureAccurate
                && intProcedureTotal == data.intProcedureTotal
                && intDiagnosisAccurate == data.intDiagnosisAccurate
                && intDiagnosisTotal == data.intDiagnosisTotal;

            
        }

        /// <summary>
        /// Combines the fields by multiply-and-add, wrapping on overflow in the default unchecked
        /// context. ClinicalStaffTime and ProlongedClinicalStaffTime are left out, which still
        /// gives equal objects equal hashes because the hash uses a subset of the fields Equals
        /// compares. Changing any of the hashed properties after an instance is stored in a
        /// hash-based collection changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            var hashCode = -503217021;
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVisitID);
            hashCode = hashCode * -1521134295 + intnFaceToFaceTime.GetHashCode();
            hashCode = hashCode * -1521134295 + intCounselingTime.GetHashCode();
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strProviderCode);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strProviderModifiers);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserCode);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strUserModifiers);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strFeeScheduleID);
            hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(strVariance);
            hashCode = hashCode * -1521134295 + intHistoryTypeID.GetHashCode();
            hashCode = hashCode * -1521134295 + intHistoryLevel.GetHashCode();
            hashCode = hashCode * -1521134295 + intExamTypeID.GetHashCode();
            hashCode = hashCode * -1521134295 + intExamLevel.GetHashCode();
            hashCode = hashCode * -1521134295 + intDecisionTypeID.GetHashCode();
            hashCode = hashCode * -1521134295 + intDecisionLevel.GetHashCode();
            hashCode = hashCode * -1521134295 + blnDC.GetHashCode();
            hashCode = hashCode * -1521134295 + intPsychTime.GetHashCode();
            hashCode = hashCode * -1521134295 + intProlongedTime.GetHashCode();
            hashCode = hashCode * -1521134295 + blnIsNeonatalTransport.GetHashCode();
            hashCode = hashCode * -1521134295 + blnIsHypothermic.GetHashCode();
            hashCode = hashCode * -1521134295 + blnTimeBased.GetHashCode();
            hashCode = hashCode * -1521134295 + blnMDMRequired.GetHashCode();
            hashCode = hashCode * -1521134295 + blnPreferTime.GetHashCode();
            hashCode = hashCode * -1521134295 + blnMultipleHPI.GetHashCode();
            hashCode = hashCode * -1521134295 + intDaysHypothermic.GetHashCode();
            hashCode = hashCode * -1521134295 + intArea.GetHashCode();
            hashCode = hashCode * -1521134295 + intProcedureAccurate.GetHashCode();
            hashCode = hashCode * -1521134295 + intProcedureTotal.GetHashCode();
            hashCode = hashCode * -1521134295 + intDiagnosisAccurate.GetHashCode();
            hashCode = hashCode * -1521134295 + intDiagnosisTotal.GetHashCode();
            return hashCode;
        }
    }
}
