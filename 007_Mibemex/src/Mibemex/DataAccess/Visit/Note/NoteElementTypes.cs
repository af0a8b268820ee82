namespace Mibemex.DataAccess.Visit.Note
{
    /// <summary>
    /// Element type IDs of the points of a visit note; the document editor treats type 5 as a
    /// note macro (the point's OtherGUID is the macro's NoteMacroID).
    /// </summary>
    public enum NoteElementTypes
    {
        MacroID = 5
    }
}
