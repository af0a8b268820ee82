/*
 * Compares a provider's and a reviewer's code strings for one visit date and publishes the result
 * as the Variance string with a property-change notification. Each code string is slash-separated:
 * the first element is a CPT code and the rest are addons, and any element may carry an "x<count>"
 * multiplier. The CPT and addon tables are static, filled by whichever instance is constructed
 * first and shared by all later ones. Setting ProviderCode or ReviewerCode, or clearing the pause,
 * triggers CalculateVariance, and Pause holds it back so several values can be set before one
 * calculation. The VisitDate setter never recalculates, so set the date before the codes or while
 * paused.
 */
using Mibemex.DataAccess.Provided.Addons;
using Mibemex.DataAccess.Provided.CPTCodes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace Mibemex.Business.Calculator
{
    public class VarianceCalculator : clsNotifier
    {
        /// <summary>
        /// These fields are shared across every instance and are filled only while still null, so
        /// any later constructor arguments are ignored.
        /// </summary>
        private static IEnumerable<clsCPTCodeData> cptCodes;
        private static IEnumerable<clsAddonData> addonCodes;
        private DateTime dtVisitDate;
        private string strProviderCode;
        private string strReviewerCode;
        private bool _CalculationPaused;

        public VarianceCalculator()
        {
            if (cptCodes == null)
            {
                cptCodes = new Mibemex.DataAccess.Provided.CPTCodes.CPTCodes().GetCPTCodes();
            }
            if (addonCodes == null)
            {
                addonCodes = new DataAccess.Provided.Addons.Addons().getAddons();
            }
        }

        /// <summary>
        /// Added for backwards compatibility. Calling this constructor allows optimization by getting all the CPT and Addons once and using them throughout.
        /// </summary>
        public VarianceCalculator(IEnumerable<clsCPTCodeData> Codes,IEnumerable<clsAddonData> Addons)
        {
            // The supplied lists are used only if no earlier instance has set the static fields;
            // otherwise the arguments are ignored.
            if (cptCodes == null)
            {
                cptCodes = Codes;
            }
            if (addonCodes == null)
            {
                addonCodes = Addons;
            }
        }
        public DateTime VisitDate
        {
            get
            {
                return this.dtVisitDate;
            }
            set
            {
                // Only the date part is stored, so 3 PM and 9 AM on the same day count as no
                // change, and unlike the code setters no recalculation follows.
                if(value.Date != this.dtVisitDate.Date)
                {
                    this.dtVisitDate = value.Date;
                }
            }
        }

        public string ProviderCode
        {
            get
            {
                return this.strProviderCode;
            }
            set
            {
                // The calculation runs only when the string actually changes, so assigning the
                // current value again does nothing.
                if (value != this.strProviderCode)
                {
                    this.strProviderCode = value;
                    CalculateVariance();
                }
            }
        }

        public string ReviewerCode
        {
            get
            {
                return this.strReviewerCode;
            }
            set
            {
                if (value != this.strReviewerCode)
                {
                    this.strReviewerCode = value;
                    CalculateVariance();
                }
            }
        }

        /// <summary>
        /// Stop Calculation while setting multiple Variables
        /// </summary>
        public void Pause()
        {
            this.CalculationPaused = true;
        }

        /// <summary>
        /// Resume Calculation after setting multiple Variables
        /// </summary>
        public void Resume()
        {
            this.CalculationPaused = false;
        }
        /// <summary>
        ///  Interact to pause and resume calculation
        /// </summary>
        public bool CalculationPaused
        {
            get
            {
                return this._CalculationPaused;
            }
            set
            {
                // Going from paused to running calculates at once, applying everything set during
                // the pause. Pausing also calls CalculateVariance, but that call returns
                // immediately.
                if(value != this._CalculationPaused)
                {
                    this._CalculationPaused = value;
                    CalculateVariance();
                }
            }
        }

        /// <summary>
        /// Sets the CPT Codes
        /// </summary>
        public void CalculateVariance(string Provider, string Reviewer)
        {
            // Pausing around both setters gives a single calculation at the end instead of one per
            // setter. The final false always triggers that calculation, even when neither code
            // changed, and it leaves the calculator unpaused even if the caller had paused it.
            this.CalculationPaused = true;
            this.ProviderCode = Provider;
            this.ReviewerCode = Reviewer;
            this.CalculationPaused = false;
        }
        private string strVariance;
        public string Variance
        {
            get
            {
                return this.strVariance;
            }
            private set
            {
                this.strVariance = value;
                // Notification is raised on every assignment, including when the value is
                // unchanged.
                OnPropertyChanged("Variance");
            }

        }

        public void CalculateVariance()
        {
            // The early exits run in order: paused does nothing, a missing code gives an empty
            // string, and identical strings (e.g. both "99213/G2211") give "0" without any table
            // lookup.
            if (this.CalculationPaused) { return; }
            if (string.IsNullOrEmpty(ProviderCode) || string.IsNullOrEmpty(ReviewerCode))
            {
                this.Variance = string.Empty;
                return;
            }
            if (this.ProviderCode == this.ReviewerCode)
            {
                this.Variance = "0";
                return;
            }
            // Example: "99213x2/G2211" splits into the CPT element "99213x2" and one addon
            // "G2211".
            string[] ProvCodes = this.ProviderCode.Split('/');
            string[] RevCodes = this.ReviewerCode.Split('/');
            // A row qualifies when VisitDate falls on or between its BeginDate and EndDate. The
            // query is deferred and evaluated by the two ToList calls below.
            var CodesInDate = cptCodes.Where(o =>
                                             o.BeginDate <= this.VisitDate
                                          && o.EndDate >= this.VisitDate
                                             );

            List<Mibemex.DataAccess.Provided.Addons.clsAddonData> Addons = null;


            // The text before the first 'x' is the code that is looked up, e.g. "99213x2" gives
            // "99213".
            string providerBase = ProvCodes[0].Split('x')[0]; // Remove Multiplier For The Sake Of Code Search
            string reviewerBase = RevCodes[0].Split('x')[0];  // Remove Multiplier For The Sake Of Code Search
            var ProviderCPT = CodesInDate.Where(o => o.Code == providerBase).ToList();
            var ReviewerCPT = CodesInDate.Where(o => o.Code == reviewerBase).ToList();
            // If either base CPT code has no row valid on the visit date, the variance is empty.
            if (ProviderCPT.Count == 0 || ReviewerCPT.Count == 0)
            {
                this.Variance = string.Empty;
                return;
            }

            // Only provider rows whose New/Established pair matches some reviewer row are kept,
            // and Distinct removes repeats caused by several reviewer matches. The result can be
            // empty, in which case the lookup below falls back to a variance of 1.
            ProviderCPT = ProviderCPT.Join(ReviewerCPT,
                                         p => new { p.New, p.Established },
                                         r => new { r.New, r.Established },
                                         (p, r) => p).Distinct().ToList();

            // When the two sides share any service type, both CPT entries go into one "Match"
            // group and are compared directly. Otherwise they land in separate "Provider" and
            // "Reviewer" groups, which makes the group sets differ.
            bool sameService = ProviderCPT.Select(o => o.ServiceTypeID).Intersect(ReviewerCPT.Select(o => o.ServiceTypeID)).Any();


            Dictionary<string, int> ProviderGroups = new Dictionary<string, int>();
            Dictionary<string, int> ReviewerGroups = new Dictionary<string, int>();

            // Provider group keys are recorded in the order they are met, with repeats when a
            // group recurs, and CompareGroups walks them in that order. The reviewer side keeps no
            // such list.
            List<string> OrderedProviderGroups = new List<string>();
            #region Provider Main Implementation
            for (int i = 0; i < ProvCodes.Length; i++)
            {
                string[] _MultipliedCode = ProvCodes[i].Split('x');
                string ProviderCode = _MultipliedCode[0];
                int multiplier = 1;
                // A multiplier is read only when the element contains exactly one 'x', and a value
                // of 1 or less keeps it at 1, e.g. "x3" gives 3 and "x0" gives 1.
                if (_MultipliedCode.Length == 2)
                {
                    int _multiplier = DataConversion.ToInteger(_MultipliedCode[1]);
                    if (_multiplier > 1)
                    {
                        multiplier = _multiplier;
                    }
                }
                if (i == 0)
                {  // Add CPT Code Variance
                    string MatchCode = "";
                    if (sameService)
                    {
                        MatchCode = "Match";
                    }
                    else
                    { 
                        MatchCode = "Provider";
                    }
                    var cpt = ProviderCPT.Where(o => o.Code == ProviderCode).FirstOrDefault();
                    // A CPT VarianceValue of 3 with multiplier 2 stores 6, and a missing row
                    // counts as 1.
                    int variance = cpt?.VarianceValue ?? 1;
                    ProviderGroups[MatchCode] = variance * multiplier;
                    OrderedProviderGroups.Add(MatchCode);
                    continue;
                }
                // The date-valid addon list is built once, on the first addon met, and the
                // reviewer loop reuses it.
                if (Addons == null)
                {
                    Addons = addonCodes.Where(o =>
                                             o.BeginDate <= this.VisitDate
                                          && o.EndDate >= this.VisitDate
                                             ).ToList();
                }
                var addon = Addons.Where(o => o.Code == ProviderCode).FirstOrDefault();
                // Addon codes with no date-valid match are skipped silently. Addons sharing a
                // GroupID are summed, e.g. values 2 and then 1x3 in group "A" total 5.
                if (addon != null)
                {
                    if (ProviderGroups.TryGetValue(addon.GroupID, out int Variance))
                    {
                        ProviderGroups[addon.GroupID] = Variance + addon.VarianceValue * multiplier;
                    }
                    else
                    {
                        ProviderGroups[addon.GroupID] = addon.VarianceValue * multiplier;
                    }
                    OrderedProviderGroups.Add(addon.GroupID);
                }
            }
            #endregion
            #region Reviewer Main Implementation
            for (int i = 0; i < RevCodes.Length; i++)
            {
                string[] _MultipliedCode = RevCodes[i].Split('x');
                string ReviewerCode = _MultipliedCode[0];
                int multiplier = 1;
                if (_MultipliedCode.Length == 2)
                {
                    int _multiplier = DataConversion.ToInteger(_MultipliedCode[1]);
                    if (_multiplier > 1)
                    {
                        multiplier = _multiplier;
                    }
                }
                if (i == 0)
                {  // Add CPT Code Variance
                    string MatchCode = "";
                    if (sameService)
                    {
                        MatchCode = "Match";
                    }
                    else
                    {
                        MatchCode = "Reviewer";
                    }

                    var cpt = ReviewerCPT.Where(o => o.Code == ReviewerCode).FirstOrDefault();
                    int variance = cpt?.VarianceValue ?? 1;
                    // The reviewer's CPT value lands under "Match" or "Reviewer", built the same
                    // way as on the provider side.
                    ReviewerGroups[MatchCode] = variance * multiplier;
                    continue;
                }
                if (Addons == null)
                {
                    Addons = addonCodes.Where(o =>
                                             o.BeginDate <= this.VisitDate
                                          && o.EndDate >= this.VisitDate
                                             ).ToList();
                }
                var addon = Addons.Where(o => o.Code == ReviewerCode).FirstOrDefault();
                if (addon != null)
                {
                    if (ReviewerGroups.TryGetValue(addon.GroupID, out int Variance))
                    {
                        ReviewerGroups[addon.GroupID] = Variance + addon.VarianceValue * multiplier;
                    }
                    else
                    {
                        ReviewerGroups[addon.GroupID] = addon.VarianceValue * multiplier;
                    }
                }
            }
            #endregion
            this.Variance = CompareGroups(OrderedProviderGroups, ProviderGroups, ReviewerGroups);
        }


        /// <summary>
        /// When the group counts differ the result is "WC". Otherwise the provider groups are
        /// scanned in order, and the first group whose totals differ gives provider minus reviewer,
        /// clamped to -10..10. For example, 7 vs 2 gives "5" and 15 vs 1 gives "10". When all
        /// totals agree the result stays "0".
        /// </summary>
        public string CompareGroups(List<string> OrderedProviderGroups, Dictionary<string,int> ProviderGroups, Dictionary<string,int> ReviewerGroups)
        {
            string RetVal = "0";
            if (ReviewerGroups.Count != ProviderGroups.Count)
            {
                RetVal = "WC";
            }
            else
            {
                for (int t = 0; t < OrderedProviderGroups.Count; t++)
                {
                    string Group = OrderedProviderGroups[t];
                    if (ReviewerGroups.ContainsKey(Group))
                    {
                        if (ProviderGroups[Group] != ReviewerGroups[Group])
                        {
                            int Variance = ProviderGroups[Group] - ReviewerGroups[Group];
                            if (Variance > 10)
                            {
                                Variance = 10;
                            }
                            else if (Variance < -10)
                            {
                                Variance = -10;
                            }
                            RetVal = Variance.ToString();
                            break;
                        }
                    }
                    else
                    {
                        // A provider group missing on the reviewer side sets "WC", but only the
                        // first group stops the scan. After that, a later differing group
                        // overwrites "WC" with a number.
                        RetVal = "WC";
                        if (t == 0)
                        { // Hard Stop, No CPT Codes were the same.
                            break;
                        }
                    }
                }
            }

            return RetVal;
        }


    }
}
