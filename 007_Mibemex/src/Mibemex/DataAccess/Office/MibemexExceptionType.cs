/*
 * Eight exception kinds, numbered 0 through 7 in declaration order because none is assigned.
 */
using System;

namespace Mibemex.DataAccess.Office
{
    public enum MibemexExceptionType
    {
        Provided,
        Office,
        Version,
        Connection,
        Both,
        Access,
        WrongDB,
        ProvidedFailed,
    }
}
