/*
 * Wraps a caught exception in a data-loading exception that keeps the wrapped exception's text as
 * the base message and fills three public text fields, Title, Reason and Message, for display. C#
 * picks the constructor by the compile-time type of the argument. File-not-found, null-reference,
 * out-of-memory, format and missing-field errors each have their own overload. The SystemException
 * overload looks for a file-in-use message, and the Exception overload covers the rest. The
 * parameterless and string constructors leave all three fields null.
 */
namespace Mibemex.Business.Reports
{
    using Mibemex.Business;
    using System;
    using System.IO;
    using ReportsGenerator.DataLoading;

    public class CustomDataLoadingException : Exception
    {
        /// <summary>
        /// Hides the inherited Exception.Message: a caller holding this object as Exception reads
        /// the wrapped exception's text, while one holding it as CustomDataLoadingException reads
        /// this display text.
        /// </summary>
        public string Message;
        public string Reason;
        public string Title;

        public CustomDataLoadingException()
        {
        }

        public CustomDataLoadingException(String p) : base(p)
        {
        }
        /// <summary>
        /// A FileNotFoundException held in a variable typed Exception reaches the Exception
        /// overload instead, because the overload is chosen at compile time.
        /// </summary>
        public CustomDataLoadingException(FileNotFoundException ex) : base(ex.Message)
        {
            Title = "Data Error";
            Reason = "File not found";
            Message = "There was an issue with locating the file.";
        }

        public CustomDataLoadingException(NullReferenceException ex) : base(ex.Message)
        {
            Title = "Data Error";
            Reason = "Null reference";
            Message = "There was a problem with retrieving visit information";
        }

        public CustomDataLoadingException(OutOfMemoryException ex) : base(ex.Message)
        {
            Title = "Data Error";
            Reason = "Out of memory";
            Message = "There is not enough free memory to load the report.";
        }

        public CustomDataLoadingException(FormatException ex) : base(ex.Message)
        {
            Title = "Data Error";
            Reason = "Format Exception";
            Message = "There was a problem with the format of the visit information.";
        }

        public CustomDataLoadingException(MissingFieldException ex) : base(ex.Message)
        {
            Title = "Data Error";
            Reason = "Missing Field";
            Message = "There was a problem loading data for the visit.";
        }

        public CustomDataLoadingException(System.SystemException ex) : base(ex.Message)
        {
            // Matches on message text only, so an IOException whose message starts with "The
            // process cannot access the file" gets the close-the-file advice, and any other system
            // error has its own message appended.
            if (ex.Message.ToString().Contains("The process cannot access the file"))
            {
                Title = "Data Error";
                Reason = "System Exception";
                Message = "The file you are attempting to write to or open is currently open. Please close the file and try again.";
            }
            else
            {
                Title = "Data Error";
                Reason = "System Exception";
                Message = "There was an error with the system. " + ex.Message;
            }
        }

        public CustomDataLoadingException(Exception ex) : base(ex.Message)
        {
            // The display text is copied from the wrapped exception's userFriendlyMessage; every
            // other exception type gets a fixed generic text.
            if (ex is originalStackTraceException)
            {
                Title = "Data Error";
                Reason = "Unhandled Exception";
                Message = ((originalStackTraceException)ex).userFriendlyMessage;
            }
            else
            {
                Title = "Data Error";
                Reason = "Unhandled Exception";
                Message = "There was an error that was unhandled.";
            }
        }

        public CustomDataLoadingException(String p, Exception inner) : base(p, inner)
        {
        }

    }
}
