/*
 * An exception that carries a caught exception's message, its stack trace as text, and a separate
 * plain message chosen by the thrower.
 */
using System;

namespace ReportsGenerator.DataLoading
{
    public class originalStackTraceException : Exception
    {
        public string originalStackTrace;
        public string userFriendlyMessage;

        public originalStackTraceException()
        {
        }

        public originalStackTraceException(string p) : base(p)
        {
        }
        /// <summary>
        /// Only the message and stack trace text of ex are copied. ex is not set as InnerException,
        /// so its type is lost unless the caller keeps it, and a null ex throws
        /// NullReferenceException.
        /// </summary>
        public originalStackTraceException(Exception ex, string simplifiedMessage) : base(ex.Message)
        {
            originalStackTrace = ex.StackTrace;
            userFriendlyMessage = simplifiedMessage;
        }

        public originalStackTraceException(string p, Exception inner) : base(p, inner)
        {
        }
    }
}
