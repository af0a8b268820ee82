/*
 * Reads and writes VisitCMSDecision rows keyed by VisitID through cls_Office.GetEntity(false).
 * Each method opens its own context in a using block and disposes it before returning. Values move
 * between clsVisitCMSDecisionData and the entity through CopyProperties and an explicit cast.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using OfficeServer;

namespace Mibemex.DataAccess.Office
{
    namespace VisitCMSDecision
    {
	    class clsVisitCMSDecision
	    {
        private clsOffice cls_Office;

        public clsVisitCMSDecision(clsOffice _Office)
        {
            this.cls_Office = _Office;
        }


        public void SaveVisitCMSDecision(clsVisitCMSDecisionData DData, string visitID)
        {
            using (var ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitCMSDecision visitcmsdecision = null;

                var opdracht = from p in ef_Office.VisitCMSDecision
                               where p.VisitID == visitID
                               select p;

                // When a row exists, the first match is updated in place. When none does,
                // AddVisitCMSDecision inserts one through a second context of its own.
                if (opdracht.Any())
                {
                    visitcmsdecision = opdracht.First();
                    clsVisitCMSDecisionData.CopyProperties(DData, visitcmsdecision, ef_Office, visitID);
                    ef_Office.SaveChanges();
                    return;
                }
                else
                {
                    this.AddVisitCMSDecision(DData, visitID);

                }
            }
        }

        public void AddVisitCMSDecision(clsVisitCMSDecisionData DData, string visitID)
        {
            using (var ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitCMSDecision dpt = new OfficeServer.VisitCMSDecision();

                clsVisitCMSDecisionData.CopyProperties(DData, dpt, ef_Office,visitID);

                ef_Office.VisitCMSDecision.Add(dpt);

                ef_Office.SaveChanges();
            }
        }

        public void UpdateVisitCMSDecision(clsVisitCMSDecisionData DData, string visitID)
        {
            using (var ef_Office = cls_Office.GetEntity(false))
            {

                // The row is found by visitID, which also goes to CopyProperties.
                // First throws InvalidOperationException when no row matches.
                OfficeServer.VisitCMSDecision dpt = ef_Office.VisitCMSDecision.Where(p => p.VisitID == visitID).First();

                clsVisitCMSDecisionData.CopyProperties(DData, dpt, ef_Office,visitID);

                ef_Office.SaveChanges();
            }

        }

        /// <summary>
        /// First throws InvalidOperationException when no row has this VisitID, and then nothing is
        /// removed.
        /// </summary>
        public void DeleteVisitCMSDecision(string _VisitID)
        {
            using (var ef_Office = cls_Office.GetEntity(false))
            {
                OfficeServer.VisitCMSDecision dpt =
                ef_Office.VisitCMSDecision.Where(p => p.VisitID == _VisitID).First();


                ef_Office.VisitCMSDecision.Remove(dpt);
                ef_Office.SaveChanges();
            }
        }

     

        public IEnumerable<clsVisitCMSDecisionData> GetVisitCMSDecision()
        {
            clsVisitCMSDecisionData[] visitcmsdecision;
            using (var ef_Office = cls_Office.GetEntity(false))
            {
                var opdracht = from p in ef_Office.VisitCMSDecision
                               select p;
                int i = 0;
                // Count() and the foreach each query the table. The array is filled before the
                // context is disposed, so the returned sequence no longer needs the context.
                visitcmsdecision = new clsVisitCMSDecisionData[opdracht.Count()];
                foreach (var subopdracht in opdracht)
                {
                    visitcmsdecision[i++] = (clsVisitCMSDecisionData)subopdracht;
                }

            }
            return visitcmsdecision.AsEnumerable<clsVisitCMSDecisionData>();
        }

	    }
    }
}
