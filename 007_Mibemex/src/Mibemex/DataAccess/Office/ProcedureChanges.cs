/*
 * Bit flags for changed parts; All is 7, combining all three.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    [Flags]
    public enum ProcedureChanges
    {
        None = 0, Procedure = 1, Modifier = 2, Diagnosis = 4, All = 1 + 2 + 4
    }
}
