/*
 * Accumulates audit results for a group of visits: visit and EMCount counts, coding outcomes,
 * billed amounts, RVUs and quality points. Results come out as percentages on two scales, where
 * Excel properties give fractions and Word properties give 0-100 values. An instance is filled in
 * one of two ways. AddVisit takes one visit at a time, and percentages are then computed from the
 * counters over EMCount. The ReportInformation constructor copies totals in one step and stores
 * ready-made percentages, which then take precedence. Add merges another instance's counters into
 * this one.
 */
using System;

namespace ReportsGenerator.DataLoading
{
    public class AuditSummaryStatistics
    {
        public int VisitCount = 0;
        public int EMCount = 0;
        public int EMAccurate = 0;
        public int UnderCoded = 0;
        public int OverCoded = 0;
        public int WrongCategory = 0;
        public decimal UnderBilled = 0;
        public decimal OverBilled = 0;
        public decimal TotalBilled = 0;
        public decimal ProviderRVU = 0;
        public decimal UserRVU = 0;
        public int ProviderPointTotal = 0;
        public int ProviderPointPossible = 0;

        /// <summary>
        /// Set only by the ReportInformation constructor; while true, every percent property
        /// returns the stored fields below instead of dividing counters by EMCount.
        /// </summary>
        private bool UseSetPercent = false;
        private double _EMAccuratePercent = 0;
        private double _UnderCodedPercent = 0;
        private double _OverCodedPercent = 0;
        private double _WrongCategoryPercent = 0;

        public AuditSummaryStatistics() { }

        /// <summary>
        /// Each null source value becomes 0. EMCount is not filled here and stays 0, so the percent
        /// properties rely on the stored percentages set at the end.
        /// </summary>
        public AuditSummaryStatistics(ReportInformation reportInformation)
        {
            VisitCount = reportInformation.totalVisits ?? 0;

            EMAccurate = reportInformation.totalAccuratelyCoded ?? 0;
            UnderCoded = reportInformation.totalUnderCoded ?? 0;
            OverCoded = reportInformation.totalOverCoded ?? 0;
            WrongCategory = reportInformation.totalWrongCategory ?? 0;
            UnderBilled = reportInformation.amountUnderBilled ?? 0;
            OverBilled = reportInformation.amountOverBilled ?? 0;
            TotalBilled = reportInformation.totalBilled ?? 0;

            ProviderRVU = (decimal)(reportInformation.providerRVUTotal ?? 0);
            UserRVU = (decimal)(reportInformation.userRVUTotal ?? 0);

            //These are for the Quality Report (neg = opportunity missed)
            ProviderPointTotal = reportInformation.totalPointsAchieved ?? 0;
            ProviderPointPossible = reportInformation.totalPointsPossible ?? 0;

            UseSetPercent = true;
            // A null percent stays null through the division and ?? turns it into 0; otherwise the
            // value is stored as a fraction, e.g. 87.5 becomes 0.875.
            _EMAccuratePercent = reportInformation.percentAccuratelyCoded / 100.0 ?? 0;
            _UnderCodedPercent = reportInformation.percentUnderCoded / 100.0 ?? 0;
            _OverCodedPercent = reportInformation.percentOverCoded / 100.0 ?? 0;
            _WrongCategoryPercent = reportInformation.percentWrongCategory / 100.0 ?? 0;
        }

        /// <summary>
        /// Sums only the public counters. This instance's UseSetPercent and stored percentages are
        /// left unchanged and the other's are not carried over, so an instance built from
        /// ReportInformation keeps returning its own stored percentages after a merge.
        /// </summary>
        public void Add(AuditSummaryStatistics other)
        {
            VisitCount += other.VisitCount;
            EMCount += other.EMCount;
            EMAccurate += other.EMAccurate;
            UnderCoded += other.UnderCoded;
            OverCoded += other.OverCoded;
            WrongCategory += other.WrongCategory;
            UnderBilled += other.UnderBilled;
            OverBilled += other.OverBilled;
            TotalBilled += other.TotalBilled;
            ProviderRVU += other.ProviderRVU;
            UserRVU += other.UserRVU;
            ProviderPointTotal += other.ProviderPointTotal;
            ProviderPointPossible += other.ProviderPointPossible;
        }

        public string ProviderPointFraction
        {
            get
            {
                // A negative possible total shows "0/0"; otherwise both numbers use the current
                // culture's group separator, e.g. 1234 and 1500 give "1,234 / 1,500" under an
                // English culture.
                return (ProviderPointPossible >= 0) ? 
                    ProviderPointTotal.ToString("N0") + " / " + ProviderPointPossible.ToString("N0") : "0/0";
            }
        }

        public float ProviderPointPercent
        {
            get
            {
                if (ProviderPointPossible >= 0)
                {
                    return (LoadDataUtilities.CalculatePercent(ProviderPointTotal, ProviderPointPossible) / 100f);
                }
                else
                {
                    return 0.0f;
                }
            }
        }

        public double EMAccuratePercentExcel
        {
            get
            {
                if (UseSetPercent)
                    return _EMAccuratePercent;

                // The counter over EMCount is rounded to four places, or 0 when EMCount is 0; 7
                // accurate of 9 gives 0.7778. The Word form multiplies this rounded value, giving
                // about 77.78. The other three pairs below follow the same pattern with their own
                // counter.
                return (EMCount > 0) ? Math.Round((double)EMAccurate / EMCount, 4) : 0;
            }
        }
        public double EMAccuratePercentWord
        {
            get
            {
                // Stored percentages are fractions, so when the set percent is used, the Word
                // variant scales it back to the 0-100 range.
                if (UseSetPercent)
                    return _EMAccuratePercent * 100;

                return (EMCount > 0) ? Math.Round((double)EMAccurate / EMCount, 4) * 100 : 0;
            }
        }

        public double UnderCodedPercentExcel
        {
            get
            {
                if (UseSetPercent)
                    return _UnderCodedPercent;

                return (EMCount > 0) ? Math.Round((double)UnderCoded / EMCount, 4) : 0;
            }
        }
        public double UnderCodedPercentWord
        {
            get
            {
                if (UseSetPercent)
                    return _UnderCodedPercent * 100;

                return (EMCount > 0) ? Math.Round((double)UnderCoded / EMCount, 4) * 100 : 0;
            }
        }

        public double OverCodedPercentExcel
        {
            get
            {
                if (UseSetPercent)
                    return _OverCodedPercent;

                return (EMCount > 0) ? Math.Round((double)OverCoded / EMCount, 4) : 0;
            }
        }
        public double OverCodedPercentWord
        {
            get
            {
                if (UseSetPercent)
                    return _OverCodedPercent * 100;

                return (EMCount > 0) ? Math.Round((double)OverCoded / EMCount, 4) * 100 : 0;
            }
        }

        public double WrongCategoryPercentExcel
        {
            get
            {
                if (UseSetPercent)
                    return _WrongCategoryPercent;

                return (EMCount > 0) ? Math.Round((double)WrongCategory / EMCount, 4) : 0;
            }
        }
        public double WrongCategoryPercentWord
        {
            get
            {
                if (UseSetPercent)
                    return _WrongCategoryPercent * 100;

                return (EMCount > 0) ? Math.Round((double)WrongCategory / EMCount, 4) * 100 : 0;
            }
        }

        /// <summary>
        /// A zero or negative TotalBilled returns 0, avoiding a division by zero. Net lets over-
        /// and under-billing cancel, and gross adds them: OverBilled 150, UnderBilled 50 and
        /// TotalBilled 1000 give 0.1 net and 0.2 gross.
        /// </summary>
        public decimal GetFinancialErrorExcel(bool isNet)
        {
            if (TotalBilled <= 0)
                return 0;

            if (isNet)
                return Math.Round((OverBilled - UnderBilled) / TotalBilled, 4);

            return Math.Round((OverBilled + UnderBilled) / TotalBilled, 4);
        }
        /// <summary>
        /// Scales by 100 before rounding to two places, so the same figures give 10.00 net and
        /// 20.00 gross.
        /// </summary>
        public decimal GetFinancialErrorWord(bool isNet)
        {
            if (TotalBilled <= 0)
                return 0;

            if (isNet)
                return Math.Round(((OverBilled - UnderBilled) / TotalBilled) * 100, 2);

            return Math.Round(((OverBilled + UnderBilled) / TotalBilled) * 100, 2);
        }

        /// <summary>
        /// Visit count, RVUs, billed amount, points and over- or under-billed amounts are added for
        /// every visit; the procedure-only exclusion below only keeps a visit out of EMCount and
        /// the coding categories.
        /// </summary>
        public void AddVisit(LoadVisitData visitData, bool ExcludeProcedurePreference)
        {
            VisitCount++;

            UserRVU += (decimal)visitData.userRVU;
            ProviderRVU += (decimal)visitData.providerRVU;

            TotalBilled += visitData.providerFee;

            ProviderPointPossible += visitData.possiblePoints;
            ProviderPointTotal += visitData.points;

            // Records the direction of the fee difference for the wrong-category case. UnderBilled
            // stays positive by subtracting a negative difference, so -25 adds 25.
            sbyte feeDifferenceSign = 0;

            if (visitData.feeDifference > 0)
            {
                feeDifferenceSign = 1;
                OverBilled += visitData.feeDifference;
            }
            else if (visitData.feeDifference < 0)
            {
                feeDifferenceSign = -1;
                UnderBilled -= visitData.feeDifference;
            }

            //Don't count if there's a preference set to exclude procedure only visits, and this is a procedure-only visit
            if (ExcludeProcedurePreference && visitData.serviceType == "Procedure Only")
                return;

            //Don't count the visit in the following categories if the service type is procedure-only
            EMCount++;

            string strVariance = visitData.variance;
            int variance = Mibemex.DataConversion.ToInteger(strVariance);

            // Checked in order: a converted variance of 0 counts as accurate, a positive one as
            // over-coded; the "-" and "WC" text tests run only when neither numeric test matched.
            if (variance == 0)
            {
                EMAccurate++;
            }
            else if (variance > 0)
            {
                OverCoded++;
            }
            else if (strVariance.Contains("-"))
            {
                UnderCoded++;
            }
            else if (strVariance.Equals("WC"))
            {
                // A wrong-category visit is counted here and may also count once in OverCoded or
                // UnderCoded, so the category counters can add up to more than EMCount.
                WrongCategory++;

                //If over-billed, add to over-coded stat
                if (feeDifferenceSign > 0)
                {
                    OverCoded++;
                }
                else if (feeDifferenceSign == 0) //should never occur, wrong category does not indicate correct level
                {
                    // With no fee difference the RVU comparison decides; equal RVUs add nothing
                    // beyond WrongCategory.
                    if (visitData.providerRVU > visitData.userRVU)
                    {
                        OverCoded++;
                    }
                    else if (visitData.providerRVU < visitData.userRVU)
                    {
                        UnderCoded++;
                    }
                }
                else //if under-billed, add to under-coded stat
                {
                    UnderCoded++;
                }
            }
        }
    }
}
