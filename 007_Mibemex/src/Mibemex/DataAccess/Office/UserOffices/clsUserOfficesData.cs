/*
 * Holds one user-to-office link (UserID, OfficeID, Visible) along with the office's details, and
 * raises change notifications for its own fields and for the nested office. Explicit conversions
 * build it from either the OfficeServer or the OfficeServerSqlite UserOffices entity. The
 * CopyProperties overloads write it back into such an entity. The generic list overload keeps an
 * entity collection in step with a list of these objects. It updates matches, reuses or creates
 * rows through the DbContext for new keys, and removes entries whose key no longer appears.
 * Equality and hashing use only UserID, OfficeID and Visible.
 */
using Mibemex.DataAccess.Office.Office;
using Mibemex.DataAccess.Office.User;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Data.Entity;

namespace Mibemex.DataAccess.Office.UserOffices
{
	public class clsUserOfficesData: iLoginUserOffice
	{
		/// <summary>
		/// Nested office; while it is assigned, its PropertyChanged events are re-raised through
		/// this object by SubElementPropertyChange.
		/// </summary>
		private clsOfficesData _Office;

		private string strUserID;
		private string strOfficeID;
		private bool blnVisible;
		#region properties

		public string UserID
		{
			get
			{
				return this.strUserID;
			}
			set
			{
				if (this.strUserID != value)
				{
					this.strUserID = value;
					this.OnPropertyChanged("UserID");
				}
			}
		}
		public string OfficeID
		{
			get
			{
				return this.strOfficeID;
			}
			set
			{
				if (this.strOfficeID != value)
				{
					this.strOfficeID = value;
					this.OnPropertyChanged("OfficeID");
				}
			}
		}
		public bool Visible
		{
			get
			{
				return this.blnVisible;
			}
			set
			{
				if (this.blnVisible != value)
				{
					this.blnVisible = value;
					this.OnPropertyChanged("Visible");
				}
			}
		}

		/// <summary>
		/// Reads and writes Office.Name directly, so Office must be non-null. It raises no event
		/// itself, but the nested office's own notification is forwarded.
		/// </summary>
		public string OfficeName
		{
			get
			{
				return this.Office.Name;
			}
			set
			{
				this.Office.Name = value;
			}
		}

		public clsOfficesData Office
		{
			get
			{
				return this._Office;
			}
			set
			{
				// The object casts make this a reference comparison, so assigning an equal but
				// distinct office still swaps the subscription.
				if ((System.Object)_Office != (System.Object)value)
				{
					if (_Office != null)
					{
						// Detaches from the old office so its later changes are no longer reported
						// as changes to this record.
						_Office.PropertyChanged -= this.SubElementPropertyChange;
					}
					this._Office = value;
					if (value != null)
					{
						// Keeps OfficeID in step with the assigned office; assigning null leaves
						// OfficeID as it was.
						this.OfficeID = value.OfficeID;
					}
					if (_Office != null)
					{
						_Office.PropertyChanged += this.SubElementPropertyChange;
					}
					this.OnPropertyChanged("Office");
				}
			}
		}
		#endregion

		/// <summary>
		/// Starts with an empty office rather than null, so OfficeName can be used at once. Visible
		/// defaults to true.
		/// </summary>
		public clsUserOfficesData()
		{
			UserID = null;
			Office = new clsOfficesData();
			Visible = true;
		}




		#region event handlers

		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

		#endregion
		/// <summary>
		/// Two records are equal when UserID, OfficeID and Visible match. A null Visible on the
		/// entity side counts as false, so false against null is equal. Office details are not
		/// compared.
		/// </summary>
		public static bool operator ==(clsUserOfficesData first, iUserOffices second)
		{
			bool returnValue = true;

			// The identity check also makes two nulls equal before the null test below returns
			// false for exactly one null.
			if ((System.Object)first == second)
			{
				return true;
			}
			if (((System.Object)first == null) || (second == null))
			{
				return false;
			}

			returnValue &= first.UserID == second.UserID;
			returnValue &= first.OfficeID == second.OfficeID;
			returnValue &= first.Visible == (second.Visible.HasValue && second.Visible.Value);

			return returnValue;
		}

		public static bool operator !=(clsUserOfficesData first, iUserOffices second)
		{
			return !(first == second);
		}

		/// <summary>
		/// Initializer members run in order, so when Offices is non-null the Office setter
		/// overwrites OfficeID with the converted office's OfficeID. When Offices is null, Office
		/// becomes null and OfficeName can no longer be used. A null Visible becomes false.
		/// </summary>
		public static explicit operator clsUserOfficesData(OfficeServer.UserOffices orig)
		{
			if (orig == null)
			{
				return null;
			}

			var dest = new clsUserOfficesData()
			{
				UserID = orig.UserID,
				OfficeID = orig.OfficeID,
				Visible = orig.Visible.HasValue ? orig.Visible.Value : false,
				Office = orig.Offices == null ? null : (clsOfficesData)orig.Offices
			};

			return dest;
		}

		/// <summary>
		/// Same mapping as the OfficeServer conversion, for the SQLite entity type.
		/// </summary>
		public static explicit operator clsUserOfficesData(OfficeServerSqlite.UserOffices orig)
		{
			if (orig == null)
			{
				return null;
			}

			var dest = new clsUserOfficesData()
			{
				UserID = orig.UserID,
				OfficeID = orig.OfficeID,
				Visible = orig.Visible.HasValue ? orig.Visible.Value : false,
				Office = orig.Offices == null ? null : (clsOfficesData)orig.Offices
			};

			return dest;
		}

		/// <summary>
		/// Returns null when orig is null. When dest is null, a new OfficeServer entity is made
		/// only if isOfficeServer is set; otherwise the result is null. A non-null dest must be of
		/// the entity type that isOfficeServer selects, or the cast throws InvalidCastException.
		/// </summary>
		public static iUserOffices CopyProperties(clsUserOfficesData orig, object dest, DbContext ef_Office, bool isOfficeServer=true, bool isDeepCopy=true)
		{
			if (dest != null && orig == null)
			{
				dest = null;
			}
			else if (dest == null && orig != null)
			{
				if (isOfficeServer)
				{
					dest = new OfficeServer.UserOffices();
				}
			}

			if (dest == null || orig == null)
			{
				return null;
			}

			if (isOfficeServer)
			{
				return CopyProperties(orig, (iUserOffices)(OfficeServer.UserOffices)dest, ef_Office, isOfficeServer, isDeepCopy);
			}
			else
			{
				return CopyProperties(orig, (iUserOffices)(OfficeServerSqlite.UserOffices)dest, ef_Office, isOfficeServer, isDeepCopy);
			}
		}

		/// <summary>
		/// Copies the three key fields. With isDeepCopy, the office is copied into the entity's
		/// existing Offices object, if any, through clsOfficesData.CopyProperties.
		/// </summary>
		private static iUserOffices CopyProperties(clsUserOfficesData orig, iUserOffices dest, DbContext ef_Office, bool isOfficeServer, bool isDeepCopy)
		{
			dest.UserID = orig.UserID;
			dest.OfficeID = orig.OfficeID;
			dest.Visible = orig.Visible;
			if (isDeepCopy)
			{
				dest.Offices = clsOfficesData.CopyProperties(orig.Office, dest.Offices, ef_Office, isOfficeServer);
			}
			return dest;
		}

		/// <summary>
		/// Fills dest's office and OfficeID from an office record and returns dest, creating it and
		/// its Office when missing. A null orig returns null even when dest is given.
		/// </summary>
		public static clsUserOfficesData CopyProperties(clsOfficesData orig, clsUserOfficesData dest)
		{
			if (orig == null)
			{
				return null;
			}
			if (dest == null)
			{
				dest = new clsUserOfficesData();
				dest.Office = new clsOfficesData();
			}
			if (dest.Office == null)
			{
				dest.Office = new clsOfficesData();
			}

			dest.Office.OfficeID = orig.OfficeID;
			dest.Office.Name = orig.Name;
			dest.Office.Phone = orig.Phone;
			dest.Office.Fax = orig.Fax;
			dest.Office.RVUFacility = orig.RVUFacility;
			dest.Office.Address = orig.Address;
			dest.Office.City = orig.City;
			dest.Office.State = orig.State;
			dest.Office.Zip = orig.Zip;

			dest.OfficeID = orig.OfficeID;
			dest.OfficeName = orig.Name;

			return dest;
		}

		/// <summary>
		/// Compares element by element in order with the operator above, so the same records in a
		/// different order are unequal. Two nulls are equal because the first check is a reference
		/// test.
		/// </summary>
		public static bool CompareList(List<clsUserOfficesData> first, ICollection<OfficeServer.UserOffices> second)
		{
			if (first == second)
			{
				return true;
			}
			if (first == null || second == null)
			{
				return false;
			}
			if (first.Count != second.Count)
			{
				return false;
			}
			for (int idx = 0; idx < first.Count; idx++)
			{
				if (first[idx] != second.ElementAt(idx))
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// A null collection gives an empty list, never null; the same holds for the overloads
		/// below.
		/// </summary>
		public static List<clsUserOfficesData> ConvertList(ICollection<OfficeServer.UserOffices> orig)
		{
			if (orig == null)
			{
				return new List<clsUserOfficesData>();
			}

			var dest = new List<clsUserOfficesData>();
			foreach (var item in orig)
			{
				dest.Add((clsUserOfficesData)item);
			}

			return dest;
		}
		public static List<clsUserOfficesData> ConvertList(ICollection<OfficeServerSqlite.UserOffices> orig)
		{
			if (orig == null)
			{
				return new List<clsUserOfficesData>();
			}

			var dest = new List<clsUserOfficesData>();
			foreach (var item in orig)
			{
				dest.Add((clsUserOfficesData)item);
			}

			return dest;
		}
		/// <summary>
		/// Flattens joined query rows into records with a nested office. OfficeName is set before
		/// Office is replaced, so the name that remains is the new office's Name, which is also
		/// item.Name. Null visibility flags on both the link and the office become false.
		/// </summary>
		public static List<clsUserOfficesData> ConvertList(IEnumerable<UserOfficeQueryObject> orig)
		{
			if(orig == null)
			{
				return new List<clsUserOfficesData>();
			}

			var dest = new List<clsUserOfficesData>();
			foreach(var item in orig)
			{
				dest.Add(new clsUserOfficesData()
				{
					OfficeID = item.OfficeID,
					OfficeName = item.Name,
					UserID = item.UserID,
					Visible = item.UOVisible ?? false,
					Office = new clsOfficesData()
					{
						OfficeID = item.OfficeID,
						Name = item.Name,
						Visible = item.OVisible ?? false,
						Address = item.Address,
						City = item.City,
						Fax = item.Fax,
						Phone = item.Phone,
						RVUFacility = item.RVUFacility,
						State = item.State,
						Zip = item.Zip,
						Revision = item.Revision,
						RevisionDate = item.RevisionDate,
						PointPreferences = null
					}
				});
			}
			return dest;
		}

		/// <summary>
		/// orig must be non-null, and dest must be non-null when orig has items. Entries are
		/// matched on UserID and OfficeID joined into one string; for example "u1" and "o2" give
		/// "u1o2". Two dest entries, or two orig entries, with the same joined key make
		/// Dictionary.Add throw ArgumentException. An empty orig clears dest.
		/// </summary>
		public static ICollection<T> CopyProperties<T>(List<clsUserOfficesData> orig, ICollection<T> dest, DbContext ef_Office, bool isOfficeServer = true, bool isDeepCopy = true) where T : iUserOffices
		{
			if (orig.Any())
			{
				Dictionary<string, iUserOffices> dictKeyedOnUserIDOfficeID = new Dictionary<string, iUserOffices>();
				Dictionary<string, clsUserOfficesData> dictClsKeyedOnUserIDOfficeID = new Dictionary<string, clsUserOfficesData>();
				if (dest.Any())
				{
					foreach (var item in dest)
					{
						dictKeyedOnUserIDOfficeID.Add(item.UserID + item.OfficeID, item);
					}
				}
				iUserOffices copy;
				foreach (var dat in orig)
				{
					copy = null;
					if (dictKeyedOnUserIDOfficeID.ContainsKey(dat.UserID + dat.OfficeID))
					{
						// item found in both
						copy = dictKeyedOnUserIDOfficeID[dat.UserID + dat.OfficeID];
						// The existing entity is updated in place, so it stays tracked and keeps
						// its position in dest.
						CopyProperties(dat, copy, ef_Office, isOfficeServer, isDeepCopy);
					}
					else
					{
						// new item
						if(isOfficeServer)
						{
							// Looks in the context first, so a stored row that is missing from
							// dest is reused and re-added rather than duplicated as a new entity.
							var query = ((OfficeServer.efOffice)ef_Office).UserOffices.Where(o => o.UserID == dat.UserID && o.OfficeID == dat.OfficeID);
							if (query.Any())
							{
								copy = query.First();
							}
							else
							{
								copy = new OfficeServer.UserOffices();
							}
						}
						else
						{
							var query = ((OfficeServerSqlite.efOfficeSqlite)ef_Office).UserOffices.Where(o => o.UserID == dat.UserID && o.OfficeID == dat.OfficeID);
							if (query.Any())
							{
								copy = query.First();
							}
							else
							{
								copy = new OfficeServerSqlite.UserOffices();
							}
						}
						// The filled entity must be of type T; passing a T that does not match
						// isOfficeServer makes this cast throw.
						dest.Add((T)CopyProperties(dat, copy, ef_Office, isOfficeServer, isDeepCopy));
						
					}
					// Records every orig key so the pass below can tell which dest entries were
					// dropped.
					dictClsKeyedOnUserIDOfficeID.Add(dat.UserID + dat.OfficeID, dat);
				}
				// remove missing
				foreach (var item in dictKeyedOnUserIDOfficeID)
				{
					// The loop runs over the dictionary rather than dest, so removing from dest
					// here does not disturb the enumeration.
					if (!dictClsKeyedOnUserIDOfficeID.ContainsKey(item.Key))
					{
						// not found in destination (EF)
						dest.Remove((T)item.Value);
					}
				}
			}
			else if(dest != null && !orig.Any())
			{
				dest.Clear();
			}
			return dest;
		}

		#region private functions

		/// <summary>
		/// Prefixes every name with "UserOffices.", including names forwarded from the nested
		/// office, so an office event named "Name" is raised here as "UserOffices.Name".
		/// </summary>
		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs("UserOffices." + propertyName));
			}
		}

		private void SubElementPropertyChange(object sender, PropertyChangedEventArgs e)
		{
			this.OnPropertyChanged(e.PropertyName);
		}

		#endregion

		/// <summary>
		/// Uses the == operator, so Equals agrees with it and ignores Office.
		/// </summary>
		public override bool Equals(object obj)
		{
			return obj is clsUserOfficesData data &&
				   (System.Object)this == data;
		}

		public override int GetHashCode()
		{
			// Combines the same three fields that == compares, so equal records give equal hash
			// codes.
			int hashCode = -989398698;
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.strUserID);
			hashCode = hashCode * -1521134295 + EqualityComparer<string>.Default.GetHashCode(this.strOfficeID);
			hashCode = hashCode * -1521134295 + this.blnVisible.GetHashCode();
			return hashCode;
		}
	}
}
