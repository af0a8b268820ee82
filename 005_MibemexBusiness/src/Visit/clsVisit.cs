/*
 * Tracks UI objects for a visit shared between two providers, and saves the visit's document.
 * Setting IsShared to true creates empty primary and secondary lists. AddSharedVisitItem files
 * each object under whichever provider IsPrimary names, and each IsPrimary assignment enables one
 * list's controls and disables the other's. Save stamps the audited document ID on the patient
 * data and saves the document editor inside a transaction. Two static helpers map a service type
 * to a key and turn XML entities back into characters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Transactions;
using System.Drawing;

using Mibemex.Business.Patient;
using Mibemex.Business.DocumentEditor;
using Mibemex.DataAccess.Office.VisitMaster;
using Mibemex.DataAccess.Office.VisitHistory;
using Mibemex.Business;
using Mibemex.DataAccess.Office.Audit_Trail;

namespace Mibemex.Business.Visit
{
    public class clsVisit
    {
        /// <summary>
        /// May hold Controls and ListViewItems; objects of any other type are kept but skipped by
        /// every loop.
        /// </summary>
        private List<object> lstPrimaryProvider;
        private List<object> lstSecondaryProvider;

        private bool  bool_IsShared;
        public bool IsShared
        {
            get { return bool_IsShared; }
            // True rebuilds both lists empty; false re-enables registered controls but keeps the
            // lists.
            set { bool_IsShared = value;
            if (value)
                CreateSharedVisit();
            else
                ClearSharedVisit();
            }
        }

        private bool bool_IsPrimary;
        public bool IsPrimary
        {
            get { return bool_IsPrimary; }
            // Every assignment, even of the same value, re-applies the enabled state; both lists
            // must exist, or the loops throw NullReferenceException.
            set { bool_IsPrimary = value; SwitchSharedVisitProvider(); }
        }

        /// <summary>
        /// Before the lists are replaced, re-enables their controls and recolours their list view
        /// items: dark gray for primary, maroon for secondary.
        /// </summary>
        private void CreateSharedVisit()
        {
            if (lstPrimaryProvider != null)
            {
                foreach (Control c in lstPrimaryProvider.Where(o => o is Control))
                {
                    c.Enabled = true;
                }
                // Matches the exact type, so subclasses of ListViewItem are skipped, unlike the
                // Control filter above.
                foreach (ListViewItem c in lstPrimaryProvider.Where(o => o.GetType() == typeof(ListViewItem)))
                {
                    c.ForeColor = Color.DarkGray;
                }
            }
            if (lstSecondaryProvider != null)
            {
                foreach (Control c in lstSecondaryProvider.Where(o => o is Control))
                {
                    c.Enabled = true;
                }
                foreach (ListViewItem c in lstSecondaryProvider.Where(o => o.GetType() == typeof(ListViewItem)))
                {
                    c.ForeColor = Color.Maroon;
                }
            }

            // Any earlier registrations are forgotten from here on.
            lstPrimaryProvider = new List<object>();
            lstSecondaryProvider = new List<object>();
        }

        /// <summary>
        /// Only re-enables controls; list view item colours and the lists themselves stay as they
        /// are.
        /// </summary>
        private void ClearSharedVisit()
        {
            if (lstPrimaryProvider != null)
            {
                foreach (object c in lstPrimaryProvider)
                {
                    if (c is Control)
                    {
                        Control _Control = (Control)c;
                        _Control.Enabled = true;
                    }
                }
            }

            if (lstSecondaryProvider != null)
            {
                foreach (object c in lstSecondaryProvider)
                {
                    if (c is Control)
                    {
                        Control _Control = (Control)c;
                        _Control.Enabled = true;
                    }
                }
            }
        }

        /// <summary>
        /// IsShared must have been set to true first, or the target list is null and Add throws.
        /// </summary>
        public void AddSharedVisitItem(object _Control)
        {
            if (IsPrimary)
                lstPrimaryProvider.Add(_Control);
            else
                lstSecondaryProvider.Add(_Control);
        }

        /// <summary>
        /// If IsPrimary changed since the item was added, this searches the other list and removes
        /// nothing.
        /// </summary>
        public void RemoveSharedVisitItem(object _Control)
        {
            if (IsPrimary)
                lstPrimaryProvider.Remove(_Control);
            else
                lstSecondaryProvider.Remove(_Control);
        }

        /// <summary>
        /// For example, IsPrimary = false disables every primary control and enables every
        /// secondary one.
        /// </summary>
        private void SwitchSharedVisitProvider()
        {
            foreach (object c in lstPrimaryProvider)
            {
                if (c is Control)
                {
                    Control _Control = (Control)c;
                    _Control.Enabled = IsPrimary;
                }
            }
            foreach (object c in lstSecondaryProvider)
            {
                if (c is Control)
                {
                    Control _Control = (Control)c;
                    _Control.Enabled = !IsPrimary;
                }
            }
        }

        /// <summary>
        /// With no audited document, the patient's audited ID is cleared to null.
        /// </summary>
        public void Save()
        {
            if (MibemexVariables.GetData<clsDocumentEditorXML>("BraleNia").AuditedDocument != null)
                MibemexVariables.GetData<clsPatientXML>("PatientXML").auditedDocumentID = MibemexVariables.GetData<clsDocumentEditorXML>("BraleNia").AuditedDocument.doc.DocumentID;

            else
                MibemexVariables.GetData<clsPatientXML>("PatientXML").auditedDocumentID = null;

            // A Required scope joins any ambient transaction; leaving without Complete, such as on
            // an exception from Save, rolls the work back.
            using (TransactionScope scope = new TransactionScope(TransactionScopeOption.Required, MibemexVariables.GetData<TransactionOptions>("TransactionOptions")))
            {
                // The instance is not kept, so only its construction inside the scope matters.
                new AuditTrail();
                MibemexVariables.GetData<clsDocumentEditorXML>("BraleNia").Save();
                // Reached only if Save did not throw.
                MibemexVariables.SetData<bool>("DataChanged", true);
                scope.Complete();
            }

        }

        /// <summary>
        /// For example, 28003870 gives 3, 28003880 or 28003890 gives 2, and any other ID gives 1.
        /// </summary>
        public static int getHistory(clsVisitMasterData VMData)
        {
            int Key = 1;
            if (VMData.ServiceTypeID == 28003870)
            {
                Key = 3;
            }
            else if (VMData.ServiceTypeID == 28003880 || VMData.ServiceTypeID == 28003890)
            {
                Key = 2;
            }
            else
            {
                Key = 1;
            }
            return Key;
        }

        /// <summary>
        /// Handles only these five named entities; numeric references stay as written, and null
        /// input throws.
        /// </summary>
        public static string Unescape(string input)
        {
            // &amp; is replaced last, so "&amp;lt;" yields "&lt;" rather than "<".
            return input.Replace("&quot;", "\"").Replace("&apos;", "'").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&amp;", "&");
        }
    }
}
