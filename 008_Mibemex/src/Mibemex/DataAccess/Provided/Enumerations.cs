namespace Mibemex.DataAccess.Provided
{
    /// <summary>
    /// Type codes shared with the office data: note macro types (MacroTypeID, shown as I, R and O
    /// in the management screen) and the category of editor marks that are no visit element.
    /// </summary>
    public static class Enumerations
    {
        public enum NoteMacroDataType
        {
            Diagnosis = 1,
            Treatment = 2,
            Other = 3,
        }

        public enum CategoryType
        {
            Other = -1,
        }
    }
}
