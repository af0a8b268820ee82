/*
 * Public entry point for payor data access, where each method forwards its arguments unchanged to
 * an internal clsPayors. That clsPayors and this object share one clsOffice, which is created in
 * the constructor. Every call opens and disposes its own database context inside clsPayors, so no
 * context or tracked entity is held between calls.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Transactions;
using OfficeServer;
using OfficeServerSqlite;
using Mibemex.DataAccess.Office.Audit_Trail;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Linq.Expressions;
using System.Data.Common;
using Mibemex.DataAccess.Office.FeeSchedules;

namespace Mibemex.DataAccess.Office.Payors
{
    public class Payors
    {
        private clsOffice cls_Office;
        private clsPayors cls_Payors;

        /// <summary>
        /// Each Payors instance builds a new clsOffice and hands it to clsPayors, so two Payors
        /// instances never share a clsOffice.
        /// </summary>
        public Payors()
        {
            cls_Office = new clsOffice();
            cls_Payors = new clsPayors(cls_Office);
        }

        public void AddPayors(clsPayorsData PData)
        {
            cls_Payors.AddPayors(PData);
        }

        public void AddPayors(IEnumerable<clsPayorsData> PData)
        {
            cls_Payors.AddPayors(PData);
        }

        public void UpdatePayors(clsPayorsData PData)
        {
            cls_Payors.UpdatePayors(PData);
        }

        public void DeletePayors(string _OfficeID, string _PayorID)
        {
            cls_Payors.DeletePayors(_OfficeID, _PayorID);
        }

        public clsPayorsData GetPayor(string _OfficeID, string _PayorID)
        {
            return cls_Payors.GetPayor(_OfficeID, _PayorID);
        }

        public IEnumerable<clsPayorsData> GetPayors(string _OfficeID)
        {
            return cls_Payors.GetPayors(_OfficeID);
        }

        /// <summary>
        /// Returns the rows with this PayorID that belong to either of the two offices, ordered by
        /// name.
        /// </summary>
        public IEnumerable<clsPayorsData> GetComparablePayors(string PayorID, string Office1ID, string Office2ID)
        {
            return cls_Payors.GetComparablePayors(PayorID,Office1ID, Office2ID);
        }

        public IEnumerable<clsPayorsData> GetPayors()
        {
            return cls_Payors.GetPayors();
        }

        /// <summary>
        /// A null LastTimestamp returns every payor of the office; otherwise only payors revised
        /// strictly after it are returned.
        /// </summary>
        public IEnumerable<clsPayorsData> GetPayors(string _OfficeID, DateTime? LastTimestamp)
        {
            return cls_Payors.GetPayors(_OfficeID, LastTimestamp);
        }

        /// <summary>
        /// Inserts or updates by PayorID and OfficeID, whereas UpdatePayors requires the row to
        /// exist and AddPayors always inserts.
        /// </summary>
        public void SavePayor(clsPayorsData SelectedPayor)
        {
            cls_Payors.SavePayor(SelectedPayor);
        }
    }
}
