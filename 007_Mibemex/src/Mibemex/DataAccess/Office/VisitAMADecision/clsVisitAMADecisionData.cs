/*
 * Holds one visit's decision-making record in memory and converts it to and from two kinds of
 * database row: an OfficeServer row and an OfficeServerSqlite row. Problem and data values live in
 * two dictionaries keyed by enum value. The named properties are views over those dictionaries and
 * read a missing key as 0. The three level properties raise PropertyChanged with a prefixed name
 * when their value changes. Explicit casts build an instance from either row type, == compares an
 * instance with a row, and CopyProperties writes an instance into a row, loading or creating one
 * when no destination is given.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Entity;
using System.Linq;
using ias = OfficeServer;
using isa = OfficeServerSqlite;

namespace Mibemex.DataAccess.Office.VisitAMADecision
{
    public class clsVisitAMADecisionData
    {
        public string VisitID;
        /// <summary>
        /// Stored GZip-compressed. Comparisons decompress it with DataConversion.GZipToString and
        /// compare the resulting text.
        /// </summary>
        public byte[] Risk;
        /// <summary>
        /// Keyed by AMADecisionProblems value. The problem properties below read and write here, so
        /// an entry appears only once its property or SetProblem has been set.
        /// </summary>
        public Dictionary<int, int> Problems = new Dictionary<int, int>();
        /// <summary>
        /// Keyed by AMADecisionData value. Flags are stored as 1 or 0.
        /// </summary>
        public Dictionary<int, int> Data = new Dictionary<int, int>();

        /// <summary>
        /// Public backing fields. Writing them directly skips the change check and raises no
        /// PropertyChanged event.
        /// </summary>
        public byte? _ProblemLevel;
        public byte? _DataLevel;
        public byte? _RiskLevel;

        public byte? ProblemLevel
        {
            get { return _ProblemLevel; }
            set
            {
                // Setting a value equal to the current one, including null over null, raises
                // nothing.
                if (_ProblemLevel != value)
                {
                    _ProblemLevel = value;
                    OnPropertyChanged("ProblemLevel");
                }
            }
        }

        public byte? DataLevel
        {
            get { return _DataLevel; }
            set
            {
                if (_DataLevel != value)
                {
                    _DataLevel = value;
                    OnPropertyChanged("DataLevel");
                }
            }
        }

        public byte? RiskLevel
        {
            get { return _RiskLevel; }
            set
            {
                if (_RiskLevel != value)
                {
                    _RiskLevel = value;
                    OnPropertyChanged("RiskLevel");
                }
            }
        }

        private int GetProblem(AMADecisionProblems type)
        {
            return GetProblem((int)type);
        }

        private int GetProblem(int type)
        {
            int result;
            // An unset key reads as 0, so an absent entry and an explicit 0 look the same to every
            // property and every comparison.
            if (Problems.TryGetValue(type, out result))
                return result;
            return 0;
        }

        public void SetProblem(AMADecisionProblems problem, int value)
        {
            SetProblem((int)problem, value);
        }

        public void SetProblem(int problem, int value)
        {
            // Overwrites any earlier value for the key. Any int is accepted as a key, including
            // values outside the enum.
            Problems[problem] = value;
        }

        /// <summary>
        /// Each named property below is a typed view over one Problems key.
        /// </summary>
        public int SelfLimited
        {
            get { return GetProblem(AMADecisionProblems.SelfLimited); }
            set { SetProblem(AMADecisionProblems.SelfLimited, value); }
        }

        public int StableChronic
        {
            get { return GetProblem(AMADecisionProblems.StableChronic); }
            set { SetProblem(AMADecisionProblems.StableChronic, value); }
        }

        public int AcuteUncomplicated
        {
            get { return GetProblem(AMADecisionProblems.AcuteUncomplicated); }
            set { SetProblem(AMADecisionProblems.AcuteUncomplicated, value); }
        }

        public int StableAcute
        {
            get { return GetProblem(AMADecisionProblems.StableAcute); }
            set { SetProblem(AMADecisionProblems.StableAcute, value); }
        }

        public int AcuteUncomplicatedHospital
        {
            get { return GetProblem(AMADecisionProblems.AcuteUncomplicatedHospital); }
            set { SetProblem(AMADecisionProblems.AcuteUncomplicatedHospital, value); }
        }

        public int ChronicExacerbated
        {
            get { return GetProblem(AMADecisionProblems.ChronicExacerbated); }
            set { SetProblem(AMADecisionProblems.ChronicExacerbated, value); }
        }

        public int UndiagnosedNew
        {
            get { return GetProblem(AMADecisionProblems.UndiagnosedNew); }
            set { SetProblem(AMADecisionProblems.UndiagnosedNew, value); }
        }

        public int AcuteSystemic
        {
            get { return GetProblem(AMADecisionProblems.AcuteSystemic); }
            set { SetProblem(AMADecisionProblems.AcuteSystemic, value); }
        }

        public int AcuteComplicated
        {
            get { return GetProblem(AMADecisionProblems.AcuteComplicated); }
            set { SetProblem(AMADecisionProblems.AcuteComplicated, value); }
        }

        public int ChronicSevere
        {
            get { return GetProblem(AMADecisionProblems.ChronicSevere); }
            set { SetProblem(AMADecisionProblems.ChronicSevere, value); }
        }

        public int AcuteThreat
        {
            get { return GetProblem(AMADecisionProblems.AcuteThreat); }
            set { SetProblem(AMADecisionProblems.AcuteThreat, value); }
        }

        public int MultipleMorbidities
        {
            get { return GetProblem(AMADecisionProblems.MultipleMorbidities); }
            set { SetProblem(AMADecisionProblems.MultipleMorbidities, value); }
        }

        private int GetData(AMADecisionData type)
        {
            return GetData((int)type);
        }

        private int GetData(int type)
        {
            int result;
            if (Data.TryGetValue(type, out result))
                return result;
            return 0;
        }

        public void SetData(AMADecisionData data, int value)
        {
            SetData((int)data, value);
        }

        public void SetData(AMADecisionData data, bool value)
        {
            SetData((int)data, value);
        }

        public void SetData(int data, int value)
        {
            Data[data] = value;
        }

        public void SetData(int data, bool value)
        {
            // true is stored as 1 and false as 0. The bool properties read back true only for
            // exactly 1, so a value of 2 set through the int overload reads as false.
            Data[data] = value ? 1 : 0;
        }

        public int NoteReview
        {
            get { return GetData(AMADecisionData.NoteReview); }
            set { SetData(AMADecisionData.NoteReview, value); }
        }

        public int TestReview
        {
            get { return GetData(AMADecisionData.TestReview); }
            set { SetData(AMADecisionData.TestReview, value); }
        }

        public int TestOrder
        {
            get { return GetData(AMADecisionData.TestOrder); }
            set { SetData(AMADecisionData.TestOrder, value); }
        }

        public bool Historian
        {
            get { return GetData(AMADecisionData.Historian) == 1; }
            set { SetData(AMADecisionData.Historian, value); }
        }

        public bool Interpretation
        {
            get { return GetData(AMADecisionData.Interpretation) == 1; }
            set { SetData(AMADecisionData.Interpretation, value); }
        }

        public bool Discussion
        {
            get { return GetData(AMADecisionData.Discussion) == 1; }
            set { SetData(AMADecisionData.Discussion, value); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            // Listeners receive the name with a VisitAMADecision. prefix, for example
            // VisitAMADecision.RiskLevel, not the bare property name. The ?. operator skips the
            // call when nobody has subscribed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("VisitAMADecision." + propertyName));
        }

        /// <summary>
        /// Compares field by field against a database row. Risk is
        /// compared by its decompressed text, not by its bytes.
        /// </summary>
        public static bool operator ==(clsVisitAMADecisionData first, iVisitAMADecision second)
        {
            if (ReferenceEquals(first, second)) return true; //same object or both are null
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null)) return false; //one is null the other isn't

            // Problem and data values go through the property getters, so a key missing here and a
            // 0 on the row compare equal.
            return first.VisitID == second.VisitID
                && first.SelfLimited == second.SelfLimited
                && first.StableChronic == second.StableChronic
                && first.AcuteUncomplicated == second.AcuteUncomplicated
                && first.ChronicExacerbated == second.ChronicExacerbated
                && first.UndiagnosedNew == second.UndiagnosedNew
                && first.AcuteSystemic == second.AcuteSystemic
                && first.AcuteComplicated == second.AcuteComplicated
                && first.ChronicSevere == second.ChronicSevere
                && first.AcuteThreat == second.AcuteThreat
                && first.NoteReview == second.NoteReview
                && first.TestReview == second.TestReview
                && first.TestOrder == second.TestOrder
                && first.Historian == second.Historian
                && first.Interpretation == second.Interpretation
                && first.Discussion == second.Discussion
                && first.ProblemLevel == second.ProblemLevel
                && first.DataLevel == second.DataLevel
                && first.RiskLevel == second.RiskLevel
                && first.StableAcute == second.StableAcute
                && first.AcuteUncomplicatedHospital == second.AcuteUncomplicatedHospital
                && first.MultipleMorbidities == second.MultipleMorbidities
                && CompareGZIPFields(first.Risk, second.Risk);
        }

        public static bool operator !=(clsVisitAMADecisionData first, iVisitAMADecision second)
        {
            // Delegates to ==, so the null handling there also applies here.
            return !(first == second);
        }

        private static bool CompareGZIPFields(byte[] first, byte[] second)
        {
            // If decompressing either side throws, the fields count as different. So two identical
            // byte arrays that fail to decompress are still unequal.
            try
            {
                string firstString = DataConversion.GZipToString(first);
                string secondString = DataConversion.GZipToString(second);
                return firstString == secondString;
            }
            catch
            {
                return false;
            }
        }

        public override bool Equals(object obj)
        {
            // Only another clsVisitAMADecisionData can be equal. A row object passed here gives
            // false even when == with that row would give true.
            clsVisitAMADecisionData instance = obj as clsVisitAMADecisionData;
            if (instance == null) return false;
            return instance.VisitID == VisitID && instance.SelfLimited == SelfLimited && instance.StableChronic == StableChronic
                && instance.AcuteUncomplicated == AcuteUncomplicated && instance.ChronicExacerbated == ChronicExacerbated && instance.UndiagnosedNew == UndiagnosedNew
                && instance.AcuteSystemic == AcuteSystemic && instance.AcuteComplicated == AcuteComplicated && instance.ChronicSevere == ChronicSevere
                && instance.AcuteThreat == AcuteThreat && instance.NoteReview == NoteReview && instance.TestReview == TestReview && instance.TestOrder == TestOrder
                && instance.Historian == Historian && instance.Interpretation == Interpretation && instance.Discussion == Discussion
                && instance.ProblemLevel == ProblemLevel && instance.DataLevel == DataLevel && instance.RiskLevel == RiskLevel && instance.StableAcute == StableAcute
                && instance.AcuteUncomplicatedHospital == AcuteUncomplicatedHospital && instance.MultipleMorbidities == MultipleMorbidities
                && CompareGZIPFields(instance.Risk, Risk);
        }

        /// <summary>
        /// Uses only VisitID and the problem and data values, a subset of what Equals compares, so
        /// equal objects always share a hash code; Risk and the three levels do not affect it. Each
        /// step multiplies the running value by prime1 and adds the next field's hash. A null
        /// VisitID hashes through EqualityComparer without throwing.
        /// </summary>
        public override int GetHashCode()
        {
            const int prime1 = -1521134295;
            const int baseline = 274461405;
            int hashCode = baseline;
            hashCode = hashCode * prime1 + EqualityComparer<string>.Default.GetHashCode(VisitID);
            hashCode = hashCode * prime1 + SelfLimited.GetHashCode();
            hashCode = hashCode * prime1 + StableChronic.GetHashCode();
            hashCode = hashCode * prime1 + AcuteUncomplicated.GetHashCode();
            hashCode = hashCode * prime1 + ChronicExacerbated.GetHashCode();
            hashCode = hashCode * prime1 + UndiagnosedNew.GetHashCode();
            hashCode = hashCode * prime1 + AcuteSystemic.GetHashCode();
            hashCode = hashCode * prime1 + AcuteComplicated.GetHashCode();
            hashCode = hashCode * prime1 + ChronicSevere.GetHashCode();
            hashCode = hashCode * prime1 + AcuteThreat.GetHashCode();
            hashCode = hashCode * prime1 + NoteReview.GetHashCode();
            hashCode = hashCode * prime1 + TestReview.GetHashCode();
            hashCode = hashCode * prime1 + TestOrder.GetHashCode();
            hashCode = hashCode * prime1 + Historian.GetHashCode();
            hashCode = hashCode * prime1 + Interpretation.GetHashCode();
            hashCode = hashCode * prime1 + Discussion.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Returns null for a null row. Each property set fills a key in Problems or Data. The
        /// level setters raise no event here, because no handler can be attached yet inside the
        /// object initializer.
        /// </summary>
        public static explicit operator clsVisitAMADecisionData(ias.VisitAMADecision orig)
        {
            if (orig == null)
                return null;
            return new clsVisitAMADecisionData
            {
                VisitID = orig.VisitID,
                SelfLimited = orig.SelfLimited,
                StableChronic = orig.StableChronic,
                AcuteUncomplicated = orig.AcuteUncomplicated,
                ChronicExacerbated = orig.ChronicExacerbated,
                UndiagnosedNew = orig.UndiagnosedNew,
                AcuteSystemic = orig.AcuteSystemic,
                AcuteComplicated = orig.AcuteComplicated,
                ChronicSevere = orig.ChronicSevere,
                AcuteThreat = orig.AcuteThreat,
                NoteReview = orig.NoteReview,
                TestReview = orig.TestReview,
                TestOrder = orig.TestOrder,
                Historian = orig.Historian,
                Interpretation = orig.Interpretation,
                Discussion = orig.Discussion,
                Risk = orig.Risk,
                ProblemLevel = orig.ProblemLevel,
                DataLevel = orig.DataLevel,
                RiskLevel = orig.RiskLevel,
                StableAcute = orig.StableAcute,
                AcuteUncomplicatedHospital = orig.AcuteUncomplicatedHospital,
                MultipleMorbidities = orig.MultipleMorbidities,
            };
        }

        /// <summary>
        /// Same field-for-field mapping as the OfficeServer cast, but for the SQLite row type.
        /// </summary>
        public static explicit operator clsVisitAMADecisionData(isa.VisitAMADecision orig)
        {
            if (orig == null)
                return null;
            return new clsVisitAMADecisionData
            {
                VisitID = orig.VisitID,
                SelfLimited = orig.SelfLimited,
                StableChronic = orig.StableChronic,
                AcuteUncomplicated = orig.AcuteUncomplicated,
                ChronicExacerbated = orig.ChronicExacerbated,
                UndiagnosedNew = orig.UndiagnosedNew,
                AcuteSystemic = orig.AcuteSystemic,
                AcuteComplicated = orig.AcuteComplicated,
                ChronicSevere = orig.ChronicSevere,
                AcuteThreat = orig.AcuteThreat,
                NoteReview = orig.NoteReview,
                TestReview = orig.TestReview,
                TestOrder = orig.TestOrder,
                Historian = orig.Historian,
                Interpretation = orig.Interpretation,
                Discussion = orig.Discussion,
                Risk = orig.Risk,
                ProblemLevel = orig.ProblemLevel,
                DataLevel = orig.DataLevel,
                RiskLevel = orig.RiskLevel,
                StableAcute = orig.StableAcute,
                AcuteUncomplicatedHospital = orig.AcuteUncomplicatedHospital,
                MultipleMorbidities = orig.MultipleMorbidities,
            };
        }

        /// <summary>
        /// Returns a row filled from orig. If orig is null, dest comes back as given, which is null
        /// when dest is null. If dest is null, the existing row for visitID is loaded, or else
        /// a new entity is created that is not added to ef_Office here. isOfficeServer must match
        /// the types of both ef_Office and dest, otherwise the casts throw InvalidCastException.
        /// </summary>
        public static iVisitAMADecision CopyProperties(clsVisitAMADecisionData orig, object dest, DbContext ef_Office, string visitID, bool isOfficeServer = true)
        {
            // When orig is null nothing is copied. A given dest comes back untouched, and a null
            // dest falls through to the null return below.
            if (orig == null)
            {
                if (dest != null)
                    return (iVisitAMADecision)dest;
            }
            else if (dest == null)
            {
                if (isOfficeServer)
                {
                    // The lookup key is the visitID argument, which the copy below also writes
                    // into the row.
                    var temp = ((ias.efOffice)ef_Office).VisitAMADecision.Where(o => o.VisitID == visitID).FirstOrDefault();
                    // FirstOrDefault gives the first matching row or null. A new entity is created
                    // only when no row matches.
                    if (temp != null)
                        dest = temp;
                    else if (dest == null)
                        dest = new ias.VisitAMADecision();
                }
                else
                {
                    // Mirrors the OfficeServer branch, for the SQLite context and row type.
                    var temp = ((isa.efOfficeSqlite)ef_Office).VisitAMADecision.Where(o => o.VisitID == visitID).FirstOrDefault();
                    if (temp != null)
                        dest = temp;
                    else if (dest == null)
                        dest = new isa.VisitAMADecision();
                }
            }

            // Past this point both are set: dest is either the caller's object or the row found or
            // created above.
            if (dest == null || orig == null)
                return null;

            // The cast chooses the row type, and both row types are then written through the
            // shared iVisitAMADecision interface.
            if (isOfficeServer)
                return CopyProperties(orig, (ias.VisitAMADecision)dest, visitID);
            return CopyProperties(orig, (isa.VisitAMADecision)dest, visitID);
        }

        /// <summary>
        /// Writes every field, including Risk and the three levels. VisitID comes from the visitID
        /// argument, not from orig.VisitID, so the row takes the caller's key. Keys missing from
        /// orig's dictionaries are written as 0.
        /// </summary>
        private static iVisitAMADecision CopyProperties(clsVisitAMADecisionData orig, iVisitAMADecision dest, string visitID)
        {
            dest.VisitID = visitID;
            dest.SelfLimited = orig.SelfLimited;
            dest.StableChronic = orig.StableChronic;
            dest.AcuteUncomplicated = orig.AcuteUncomplicated;
            dest.ChronicExacerbated = orig.ChronicExacerbated;
            dest.UndiagnosedNew = orig.UndiagnosedNew;
            dest.AcuteSystemic = orig.AcuteSystemic;
            dest.AcuteComplicated = orig.AcuteComplicated;
            dest.ChronicSevere = orig.ChronicSevere;
            dest.AcuteThreat = orig.AcuteThreat;
            dest.NoteReview = orig.NoteReview;
            dest.TestReview = orig.TestReview;
            dest.TestOrder = orig.TestOrder;
            dest.Historian = orig.Historian;
            dest.Interpretation = orig.Interpretation;
            dest.Discussion = orig.Discussion;
            dest.Risk = orig.Risk;
            dest.ProblemLevel = orig.ProblemLevel;
            dest.DataLevel = orig.DataLevel;
            dest.RiskLevel = orig.RiskLevel;
            dest.StableAcute = orig.StableAcute;
            dest.AcuteUncomplicatedHospital = orig.AcuteUncomplicatedHospital;
            dest.MultipleMorbidities = orig.MultipleMorbidities;

            return dest;
        }
    }
}
