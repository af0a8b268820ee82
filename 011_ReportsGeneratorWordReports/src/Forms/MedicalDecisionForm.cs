namespace Mibemex.DataAccess.Forms
{
    /// <summary>
    /// Medical decision methods, as stored in a visit's final DecisionTypeID (1 is the default).
    /// </summary>
    public static class MedicalDecisionForm
    {
        public const int METHOD_MARSH = 1;
        public const int METHOD_GUIDELINES = 2;
        public const int METHOD_AMA = 3;
    }
}
