/*
 * Reads and writes the procedures record of a visit, found by its VisitID. Each method opens its
 * own context from the shared clsOffice and disposes of it when it exits.
 */
using System;
using System.Linq;
using OfficeServer;

namespace Mibemex.DataAccess.Office.VisitProcedures
{
	internal class clsVisitProcedures
	{
		private clsOffice cls_Office;

		public clsVisitProcedures(clsOffice _Office)
		{
			cls_Office = _Office;
		}



		public void SaveVisitProcedures(clsVisitProceduresData VPData, string visitID)
        {
			using (var db = cls_Office.GetEntity(false))
            {
				OfficeServer.VisitProcedures pro = null;
                var VPs = db.VisitProcedures.Where(p => p.VisitID == visitID);
                // When a row exists, the first match is updated in place. Otherwise the call falls
                // through to AddVisitProcedures, which opens a second context while this one is
                // still open.
                if (VPs.Any())
				{
					pro = VPs.First();
					clsVisitProceduresData.CopyProperties(VPData, pro, db, visitID, true);
					db.SaveChanges();
				}
				else
                {
					AddVisitProcedures(VPData, visitID);
				}
			}
        }

		public void AddVisitProcedures(clsVisitProceduresData VPData, string visitID)
        {
			using (var db = cls_Office.GetEntity(false))
            {
				var VP = new OfficeServer.VisitProcedures();
				clsVisitProceduresData.CopyProperties(VPData, VP, db, visitID, true);
				db.VisitProcedures.Add(VP);
				db.SaveChanges();
            }
        }

		public void DeleteVisitProcedures(string _VisitID)
		{
			using (var db = cls_Office.GetEntity(false))
			{
                var VPs = db.VisitProcedures.Where(p => p.VisitID == _VisitID);
				// A row with this visit ID must exist, since First throws when nothing matches.
				var VP = VPs.First();
				db.VisitProcedures.Remove(VP);
				db.SaveChanges();
			}
		}

		public clsVisitProceduresData GetVisitProcedures(string _VisitID)
		{
			
			using (var db = cls_Office.GetEntity(false))
			{
                var VPs = db.VisitProcedures.Where(p => p.VisitID == _VisitID);
				// Returns null when the visit has no row. Otherwise the first match is cast to the
				// data type and returned.
				if (VPs.Count() > 0)
                {
					return (clsVisitProceduresData)VPs.First();
				}
				return null;
			}
        }
    }
}
