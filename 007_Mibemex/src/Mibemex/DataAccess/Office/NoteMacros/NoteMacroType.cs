namespace Mibemex.DataAccess.Office.NoteMacros
{
    /// <summary>
    /// The kind of a note macro, stored as clsNoteMacrosData.MacroTypeID (1 Issue, 2
    /// Recommendation, 3 Other, as the management audit log names them).
    /// </summary>
    public enum NoteMacroType
    {
        Issues = 1,
        Recommendations = 2,
        Other = 3
    }
}
