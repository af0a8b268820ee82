/*
 * Defines ImportException, an exception type nested in frmManagement, whose three constructors
 * take no message, a message, or a message with an inner exception.
 */
using System;
using System.Windows.Forms;
using Mibemex.UIControls;
using Mibemex.Business.Properties;
using Microsoft.Office.Interop.Word;
using Mibemex.UIControls.Reports;
using System.Data.OleDb;
using System.Security.Cryptography;

using Microsoft.Win32;
using System.Data.Entity;
using System.Runtime.Remoting.Messaging;

namespace Mibemex.Business.Management
{
	public partial class frmManagement : Form, iReportable, iLockable
	{

        /// <summary>
        /// Each constructor passes its arguments straight to the matching Exception constructor.
        /// </summary>
        public class ImportException : Exception
		{
            public ImportException() { }
            public ImportException(string p) : base(p) { }
            public ImportException(string p, Exception inner) : base(p, inner) { }
        }
    }
}
