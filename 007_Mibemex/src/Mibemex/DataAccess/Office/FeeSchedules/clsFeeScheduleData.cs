/*
 * Holds one fee schedule header with its list of line items and moves it between memory and two
 * entity stores, the server context and the SQLite context. The explicit conversions build
 * instances from either store's entity and read a null revision date as DateTime.MinValue.
 * CopyProperties finds or creates the destination entity by FeeScheduleID and compares it field by
 * field with the == operator. When the fields differ it bumps the revision and time stamp, copies
 * the header, and hands the line items to clsFeeSchedulesDataData.CopyProperties for merging.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Mibemex.DataAccess.Office.Audit_Trail;
using System.Diagnostics.Contracts;

namespace Mibemex.DataAccess.Office.FeeSchedules
{
    public class clsFeeScheduleData : clsFeeScheduleWithoutXMLData
    {
        #region Constructor
        /// <summary>
        /// Starts with a fresh GUID in format "N" (32 hex digits, no dashes), revision 0 and a
        /// RevisionDate of DateTime.MinValue, which CopyProperties later stores as null.
        /// </summary>
        public clsFeeScheduleData() {
			base.FeeScheduleID = Guid.NewGuid().ToString("N");
			base.OfficeID = null;
			base.FeeScheduleName = "";
			this.FeeScheduleData = new List<clsFeeSchedulesDataData>();
			base.Revision = 0;
			base.RevisionDate = DateTime.MinValue;
			base.Archive = false;
        }
		#endregion

		#region Definitions
		public List<clsFeeSchedulesDataData> FeeScheduleData { get; set; }
		#endregion

		#region Operators
		/// <summary>
		/// Compares header fields only, never the line items. RevisionDate is compared as short
		/// date strings, with a null on the other side read as MinValue, so two stamps on the same
		/// day at different times count as equal. Revision is part of the match, so orig at
		/// revision 3 against dest at revision 2 is a mismatch even when everything else agrees.
		/// </summary>
		public static bool operator ==(clsFeeScheduleData first, iFeeSchedules second)
        {
            if (ReferenceEquals(first, second)) { return true; }
            if (((object)first == null) || ((object)second == null)) return false;

            bool matches = true;
            matches &= ((first.FeeScheduleID == second.FeeScheduleID)
                     && (first.OfficeID == second.OfficeID)
                     && (first.FeeScheduleName == second.FeeScheduleName) 
                     && (first.Revision == second.Revision) 
                     && (first.RevisionDate.ToShortDateString() == (second.RevisionDate.HasValue ? second.RevisionDate.Value.ToShortDateString() : DateTime.MinValue.ToShortDateString()))
                     && (first.Archive == second.Archive)
                     );
            return matches;
        }

        public static bool operator !=(clsFeeScheduleData first, iFeeSchedules second)
        {
            return !(first == second);
        }

        public static explicit operator clsFeeScheduleData(OfficeServer.FeeSchedules orig)
        {
            if (orig == null) return null;
            return new clsFeeScheduleData()
            {
                FeeScheduleID      = orig.FeeScheduleID,
                OfficeID           = orig.OfficeID,
                FeeScheduleName    = orig.FeeScheduleName,
                FeeScheduleData    = clsFeeSchedulesDataData.ConvertList(orig.FeeScheduleData),
                Revision           = orig.Revision,
                RevisionDate       = orig.RevisionDate ?? DateTime.MinValue,
                Archive            = orig.Archive 
            };
        }

        public static explicit operator clsFeeScheduleData(OfficeServerSqlite.FeeSchedules orig) {
            if (orig == null) return null;
			return new clsFeeScheduleData() {
				FeeScheduleID = orig.FeeScheduleID,
				OfficeID = orig.OfficeID,
				FeeScheduleName = orig.FeeScheduleName,
				FeeScheduleData = clsFeeSchedulesDataData.ConvertList(orig.FeeScheduleData),
				Revision = orig.Revision,
				RevisionDate = orig.RevisionDate ?? DateTime.MinValue,
				Archive = orig.Archive 
			};
		}

        /// <summary>
        /// Copies header fields only; this conversion does not set the new entity's FeeScheduleData
        /// child collection. The null test goes through the == operator, whose ReferenceEquals
        /// check makes it a plain null test.
        /// </summary>
        public static explicit operator OfficeServer.FeeSchedules(clsFeeScheduleData orig)
        {
            if (orig == (iFeeSchedules)null) return null;
            return new OfficeServer.FeeSchedules()
            {
                FeeScheduleID      = orig.FeeScheduleID,
                OfficeID           = orig.OfficeID,
                FeeScheduleName    = orig.FeeScheduleName,
                Revision           = orig.Revision,
                RevisionDate       = orig.RevisionDate,
                Archive            = orig.Archive
            };
        }
		#endregion

		#region Methods
		/// <summary>
		/// With no dest given, looks up the stored schedule by FeeScheduleID in the context picked
		/// by isOfficeServer, and creates a fresh entity of that store's type if none is found.
		/// ef_Office must be the matching context type or the cast throws InvalidCastException. A
		/// null orig returns null.
		/// </summary>
		public static iFeeSchedules CopyProperties(clsFeeScheduleData orig, object dest, System.Data.Entity.DbContext ef_Office, bool isOfficeServer = true) {
			if (dest == null) {
				if (orig != (iFeeSchedules)null) {
					if (isOfficeServer) {
						var queryClient = ((OfficeServer.efOffice)ef_Office).FeeSchedules.Where(o => o.FeeScheduleID == orig.FeeScheduleID);
						if ((queryClient != null) && (queryClient.Any())) dest = queryClient.First();
					} else {
						var queryClient = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).FeeSchedules.Where(o => o.FeeScheduleID == orig.FeeScheduleID);
						if ((queryClient != null) && (queryClient.Any())) dest = queryClient.First();
					}
					if (dest == null) {
						if (isOfficeServer) {
							dest = new OfficeServer.FeeSchedules();
						} else {
							dest = new OfficeServerSqlite.FeeSchedules();
						}
					}
				}
			} else if (orig == (iFeeSchedules)null) {
				dest = null;
			}
			// Casting to the store's entity type and then to iFeeSchedules selects the private
			// overload rather than calling this one again.
			if ((dest == null) || (orig == (iFeeSchedules)null)) return null;
			if (isOfficeServer) {
				return CopyProperties(orig, (iFeeSchedules)(OfficeServer.FeeSchedules)dest, ef_Office, isOfficeServer);
			} else {
				return CopyProperties(orig, (iFeeSchedules)(OfficeServerSqlite.FeeSchedules)dest, ef_Office, isOfficeServer);
			}
		}

		/// <summary>
		/// The comparison runs before anything is copied, so it measures whether dest is stale.
		/// Example: orig and dest both at revision 3 with different names gives revision 4 and a
		/// new time stamp, while a full match leaves both at revision 3 with the old date.
		/// </summary>
		private static iFeeSchedules CopyProperties(clsFeeScheduleData orig, iFeeSchedules dest, System.Data.Entity.DbContext ef_Office, bool isOfficeServer) 
            {
            DateTime revisionDate = orig.RevisionDate;
            int intRevision = orig.Revision;
            if (orig != dest)
            {
                ++intRevision;
                revisionDate = AuditTrail.GetTimeStamp(false);
            }
            dest.FeeScheduleID = orig.FeeScheduleID;
            dest.OfficeID = orig.OfficeID;
            dest.FeeScheduleName = orig.FeeScheduleName;
			if (isOfficeServer) {
				var officeServerDest = (OfficeServer.FeeSchedules)dest;
				// Line items are merged into the entity's own child collection under this
				// schedule's ID, an overload that also rewrites each orig item's FeescheduleID.
				System.Collections.Generic.ICollection<OfficeServer.FeeScheduleData> feeScheduleList = officeServerDest.FeeScheduleData;
				clsFeeSchedulesDataData.CopyProperties(orig.FeeScheduleData, feeScheduleList, ef_Office, orig.FeeScheduleID);
			} else {
				var officeServerDest = (OfficeServerSqlite.FeeSchedules)dest;
				System.Collections.Generic.ICollection<OfficeServerSqlite.FeeScheduleData> feeScheduleList = officeServerDest.FeeScheduleData;
				clsFeeSchedulesDataData.CopyProperties(orig.FeeScheduleData, feeScheduleList, ef_Office, orig.FeeScheduleID, isOfficeServer);
			}
			dest.Revision = intRevision;
            // MinValue means no date yet and is stored as null, mirroring how the conversions read
            // null back as MinValue.
            dest.RevisionDate = (revisionDate != DateTime.MinValue) ? (DateTime?) revisionDate : null;
            // Writing the revision back to orig keeps it matching dest, so an immediate second
            // save finds no difference and does not bump it again.
            orig.Revision = intRevision;
            orig.RevisionDate = revisionDate;
            dest.Archive = orig.Archive;
            return dest;
        }
        #endregion

        #region Override Methods
        /// <summary>
        /// Equality is by reference only: two instances with identical fields are not Equal, unlike
        /// with the == operator.
        /// </summary>
        public override bool Equals(object obj)
        {
            var objAsClient = obj as clsFeeScheduleData;
            if (objAsClient == null) return false;
            if (!ReferenceEquals(objAsClient, this)) return false;

            return true;
        }

        /// <summary>
        /// Mixes the header fields by multiply-and-add; the line items do not take part.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine
            {
                int hash = 911006960;
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(FeeScheduleID);
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(OfficeID);
                hash = hash * -1521134295 + EqualityComparer<string>.Default.GetHashCode(FeeScheduleName);
                hash = hash * -1521134295 + Revision.GetHashCode();
                hash = hash * -1521134295 + RevisionDate.GetHashCode();
                hash = hash * -1521134295 + Archive.GetHashCode();
                return hash;
            }
        }
		#endregion
	}
}
