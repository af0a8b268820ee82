/*
 * Loads every addon definition from the provided-data context as clsAddonData objects, each
 * carrying the base codes it applies to. getAddons projects every Addon row into clsAddonData
 * within one query, fills AddonFor with a correlated subquery on the AddonFor table, and runs the
 * query with ToArray while the context is still open. clsAddonData is a property bag whose copy
 * constructor duplicates every field of another instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Provided.Addons
{
    public class Addons
    {
        private clsProvided cls_Provided;
        public Addons() { cls_Provided = new clsProvided(); }

        public IEnumerable<clsAddonData> getAddons()
        {
            clsAddonData[] oo;
            using (ProvidedServer.efProvided ef_Provided = cls_Provided.GetEntity(false))
            {
                var list = from p in ef_Provided.Addon
                           select new clsAddonData
                           {
                               BeginDate = p.BeginDate,
                               EndDate = p.EndDate,
                               Code = p.Code,
                               Interval = p.Interval,
                               IntervalType = p.IntervalType,
                               Area = p.Area,
                               MinimumInterval = p.MinimumInterval,
                               MaximumMultiplier = p.MaximumMultiplier,
                               GroupID = p.GroupID,
                               AddonFor = (ef_Provided.AddonFor.Where(o => o.Addon == p.Code && ((o.BeginDate <= p.BeginDate && o.EndDate >= p.BeginDate) || (o.EndDate >= p.EndDate && o.BeginDate <= p.EndDate))).Select(o => o.Base)),
                               QuestionTypeID = p.QuestionTypeID,
                               NumYes = p.NumYes,
                               NumNo = p.NumNo,
                               Facility = p.Facility,
                               MaxYes = p.MaxYes,
                               MaxNo = p.MaxNo,
                               ServiceType = p.ServiceType,
                               VarianceValue = p.VarianceValue


                           };

                // ToArray must run inside the using block, because the query is deferred and
                // enumerating it after the context is disposed would fail.
                oo = list.ToArray();
            }

            return oo.AsEnumerable();
        }

    }

    public class clsAddonData
    {
        public clsAddonData() { }
        /// <summary>
        /// Copies every property of another instance. AddonFor is assigned by reference, so both
        /// objects share the same sequence. A null argument throws NullReferenceException on the
        /// first read.
        /// </summary>
        public clsAddonData(clsAddonData old)
        {
            this.BeginDate = old.BeginDate;
            this.EndDate = old.EndDate;
            this.Code = old.Code;
            this.Interval = old.Interval;
            this.IntervalType = old.IntervalType;
            this.Area = old.Area;
            this.MinimumInterval = old.MinimumInterval;
            this.MaximumMultiplier = old.MaximumMultiplier;
            this.GroupID = old.GroupID;
            this.AddonFor = old.AddonFor;
            this.NumNo = old.NumNo;
            this.NumYes = old.NumYes;
            this.Facility = old.Facility;
            this.MaxNo = old.MaxNo;
            this.MaxYes = old.MaxYes;
            this.QuestionTypeID = old.QuestionTypeID;
            this.ServiceType = old.ServiceType;
            this.VarianceValue = old.VarianceValue;
        }
        public DateTime BeginDate { get; set; }
        public DateTime EndDate { get; set; }
        public string Code { get; set; }
        public int Interval { get; set; }
        public int IntervalType { get; set; }
        public int Area { get; set; }
        public int MinimumInterval { get; set; }
        public int MaximumMultiplier { get; set; }
        public string GroupID { get; set; }
        public IEnumerable<string> AddonFor { get; set; }
        public int QuestionTypeID { get; set; }
        public int NumYes { get; set; }
        public int NumNo { get; set; }
        /// <summary>
        /// Facility is the only nullable value-type field, so it can hold "unknown" as well as true
        /// and false.
        /// </summary>
        public bool? Facility { get; set; }
        public int MaxYes { get; set; }
        public int MaxNo { get; set; }
        public int ServiceType { get; set; }
        public byte VarianceValue { get; set; }

    }
}
