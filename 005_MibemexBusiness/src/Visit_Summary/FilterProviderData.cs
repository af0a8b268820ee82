namespace Mibemex.Business.Visit_Summary
{
    using Mibemex.DataAccess.Office.Attending_Provider;
    using Mibemex.DataAccess.Office.ProvidersRequesting;

    /// <summary>
    /// One entry of the attending or requesting provider filter. The display is the grid's
    /// "Provider #ProviderID" text that FilterVisits matches rows by. Two entries are equal when
    /// they show the same text, so Distinct drops a provider listed in several offices.
    /// </summary>
    public class FilterProviderData
    {
        public string ProviderID { get; private set; }
        public string ProviderName { get; private set; }
        public string ProviderDisplay { get; private set; }

        public FilterProviderData(clsAttendingProviderData provider) : this(provider.ProviderID, provider.LastName, provider.FirstName)
        {
        }

        public FilterProviderData(clsProvidersRequestingData provider) : this(provider.ProviderID, provider.LastName, provider.FirstName)
        {
        }

        private FilterProviderData(string providerID, string lastName, string firstName)
        {
            ProviderID = providerID;
            // "Last, First", or whichever part is present alone, as the visit summaries grid
            // writes its Provider and Requester columns.
            if (string.IsNullOrEmpty(lastName)) ProviderName = firstName ?? "";
            else if (string.IsNullOrEmpty(firstName)) ProviderName = lastName;
            else ProviderName = lastName + ", " + firstName;
            ProviderDisplay = ProviderName + " #" + providerID;
        }

        public override bool Equals(object obj)
        {
            FilterProviderData other = obj as FilterProviderData;
            return other != null && other.ProviderDisplay == ProviderDisplay;
        }

        public override int GetHashCode()
        {
            return ProviderDisplay.GetHashCode();
        }
    }
}
