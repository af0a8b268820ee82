using System;
using System.Windows.Forms;
using Mibemex.UIControls;
using Mibemex.DataAccess.EntityFramework;
using Mibemex.Communications.Cryptography.Attributes;
using Mibemex.Business.Properties;
using Mibemex.DataAccess.Object;
using Mibemex.DataAccess.UITypes;
using Mibemex.Business.Constants;
using Microsoft.Office.Interop.Word;
using Mibemex.UIControls.Monitor.Observer;
using Mibemex.DataAccess.Facilities.Visit;
using Mibemex.DataAccess.Events;
using Mibemex.Facilities;
using Mibemex.DataAccess.Patient;
using Mibemex.Business.Generation.EDI;
using Mibemex.Business.Generation.PDF;
using Mibemex.UIControls.Grids;
using Mibemex.UIControls.Reports;
using Mibemex.Core;
using Mibemex.Core.Storage;
using Mibemex.BusinessTime.Export;
using Mibemex.Central.Network;
using System.Collections.Async;
using System.Data.OleDb;
using System.Security.Cryptography;
using Mibemex.DataAccess.Utility;
using System.Collections.Async.Extensions;
using Mibemex.BusinessTime.Encryption;
using Mibemex.DataAccess.Office.Messaging;
using Mibemex.BusinessCloud.LiveUpdate;
using Mibemex.DataAccess.Office.Reports;
using Mibemex.DataAccess.EntityFramework.Core;
using Mibemex.DataAccess.Constants;
using Mibemex.BusinessCloud.Payments;
using Mibemex.Central.Network.Constants;
using Mibemex.DataAccess.CentralNetwork;
using Mibemex.Graphics.Objects.QR;

using static Mibemex.DataAccess.Object.Linker;
using Microsoft.Win32;
using System.Web.Services.Description;
using Mibemex.UIControls.Authentication;
using NHunspell;
using System.Data.Entity;
using static Mibemex.UIControls.HelperFunctions;
using Mibemex.UIControls.Arguments;
using Mibemex.Business.RemindersCallTemplate;
using System.Runtime.Remoting.Messaging;
using Mibemex.Business.Management.Script.Outlook;

namespace Mibemex.Business.Management
{
	public partial class frmManagement : Form, iReportable, iLockable
	{

        /// <summary>
        /// Nested in frmManagement, so it is named frmManagement.ImportException. It adds no
        /// members, so callers tell import failures apart only by this type.
        /// </summary>
        public class ImportException : Exception
		{
            /// <summary>
            /// The three constructors match Exception's standard forms. The inner one keeps the
            /// underlying failure as InnerException.
            /// </summary>
            public ImportException() { }
            public ImportException(string p) : base(p) { }
            public ImportException(string p, Exception inner) : base(p, inner) { }
        }
    }
}
