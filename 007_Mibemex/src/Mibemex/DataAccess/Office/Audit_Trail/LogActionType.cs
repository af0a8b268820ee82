namespace Mibemex.DataAccess.Office.Audit_Trail
{
     /// <summary>
     /// Broad category of a logged action, kept apart from the specific LogAction code.
     /// </summary>
     public enum LogActionType
        {
              Viewed = 1, //<Action to keep track of when a user pulls up a set of data>
              Edited = 2, // Action to keep track of when a user edits a set of data
              Merged = 3, // Action to keep track of when users merge two sets of data
              Attempted = 4 // Action to keep track of when a user attempts an action that can result in one of several outcomes
        }
}
