/*
 * Reads three whole lookup tables (actions, action types and audit trail areas) from the
 * provided-data entity context and returns each as a list of plain data objects. Every method asks
 * the shared clsProvided for a fresh context, enumerates all rows of one table, and converts each
 * row with an explicit operator defined on the matching data class. The list is filled before the
 * using block disposes the context, so the returned objects stay usable after the context is gone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Data;
using System.Data.SqlClient;

namespace Mibemex.DataAccess.Provided.Actions
{
    public class Actions
    {
        /// <summary>
        /// Shared by all three methods; each call gets a new context from it rather than keeping
        /// one open between calls.
        /// </summary>
        private clsProvided cls_Provided;

        public Actions() { cls_Provided = new clsProvided(); }

        public List<clsActionsData> GetActions()
        {
            List<clsActionsData> AL = new List<clsActionsData>();
            using (ProvidedServer.efProvided ef_Provided = cls_Provided.GetEntity(false))
            {
                // Select(p => p) applies no filter, so every row of the table is returned.
                foreach (ProvidedServer.Action a in ef_Provided.Action.Select(p => p))
                {
                    AL.Add((clsActionsData)a);
                }
            }
            return AL;
        }

        public List<clsActionsTypesData> GetActionTypes()
        {
            List<clsActionsTypesData> AL = new List<clsActionsTypesData>();
            using (ProvidedServer.efProvided ef_Provided = cls_Provided.GetEntity(false))
            {
                foreach (ProvidedServer.ActionTypes a in ef_Provided.ActionTypes.Select(p => p))
                {
                    AL.Add((clsActionsTypesData)a);
                }
            }
            return AL;
        }

        public List<clsAuditTrailAreasData> GetAuditTrailAreas()
        {
            List<clsAuditTrailAreasData> AL = new List<clsAuditTrailAreasData>();
            using (ProvidedServer.efProvided ef_Provided = cls_Provided.GetEntity(false))
            {
                foreach (ProvidedServer.AuditTrailArea a in ef_Provided.AuditTrailArea.Select(p => p))
                {
                    AL.Add((clsAuditTrailAreasData)a);
                }
            }
            return AL;
        }
    }

    public class clsActionsData
    {
        public int ActionID { get; set; }
        public string ActionName { get; set; }
        public int ActionType { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime endDate { get; set; }

        public static explicit operator clsActionsData(ProvidedServer.Action orig)
        {
            // A null source yields null instead of throwing, so casting a missing entity passes
            // null through.
            if (orig == null)
                return null;

            return new clsActionsData()
            {
                ActionID = orig.ActionID,
                ActionName = orig.ActionName,
                ActionType = orig.ActionType ?? -1,
                BeginDate = orig.BeginDate,
                endDate = orig.endDate,
            };
        }
    }

    public class clsActionsTypesData
    {
        public int ActionTypeID { get; set; }
        public string ActionType { get; set; }
        public DateTime BeginDate { get; set; }
        public DateTime endDate { get; set; }

        /// <summary>
        /// Unlike the action conversion, every field here is copied as is, with no default
        /// substituted.
        /// </summary>
        public static explicit operator clsActionsTypesData(ProvidedServer.ActionTypes orig)
        {
            if (orig == null)
                return null;

            return new clsActionsTypesData()
            {
                ActionTypeID = orig.ActionTypeID,
                ActionType = orig.ActionType,
                BeginDate = orig.BeginDate,
                endDate = orig.endDate,
            };
        }
    }
}
