namespace Mibemex.DataAccess.Forms
{
    /// <summary>
    /// History types of a visit, as the encounter detail data gives them.
    /// </summary>
    public static class AssessmentData
    {
        public const int HISTORY_MDM = 0;
        public const int HISTORY_IPPE = 1;
        public const int HISTORY_AWV = 2;
    }
}
