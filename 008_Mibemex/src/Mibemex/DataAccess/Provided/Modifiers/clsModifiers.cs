/*
 * Keeps modifier codes in the stored entity set, opening and disposing a context from clsProvided
 * per call. Single-record add and update copy same-named properties by reflection and ignore any
 * that throw. Update and delete locate a row by its Modifier code. The reads return all rows or
 * those in force on a date. A separate bulk add rolls codes forward into a new year from a
 * DataTable.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using ProvidedServer;
using Mibemex.DataAccess.Provided;
using Mibemex.DataAccess.Provided.Modifiers;

namespace Mibemex.DataAccess.Provided.Modifiers
{
	internal class clsModifiers
	{
		private clsProvided cls_Provided;

		public clsModifiers(clsProvided _Provided)
		{
			cls_Provided = _Provided;
		}

		public void AddModifiers(clsModifiersData MData)
		{
			using (efProvided _context = cls_Provided.GetEntity(false,false,false))
			{
                ProvidedServer.Modifiers x = new ProvidedServer.Modifiers();

				Type tx = x.GetType();
				Type tMData = MData.GetType();

				foreach (PropertyInfo pi in tx.GetProperties())
				{
					if (pi.Name == "MasterID")
					{
						try
						{
							pi.SetValue(x, Guid.NewGuid().ToString("N"), null);
						}
						catch
						{
						}
					}
					else
					{
						try
						{
							// Every property except MasterID is copied from MData, and no check is
							// made for an existing row with the same Modifier code.
							pi.SetValue(x, tMData.GetProperty(pi.Name).GetValue(MData, null), null);
						}
						catch
						{
						}
					}
				}
				_context.Modifiers.Add(x);
				_context.SaveChanges();
			}
		}

		public void UpdateModifiers(clsModifiersData MData)
		{
			using (efProvided _context = cls_Provided.GetEntity(false,false,false))
			{
                // Finds the row by its Modifier code. If none exists, First throws. If the code is
                // stored more than once, only the first row returned is changed.
                ProvidedServer.Modifiers i = _context.Modifiers.Where(p => p.Modifier == MData.Modifier).First();

				Type ti = i.GetType();
				Type tMData = MData.GetType();

				// clsModifiersData has no MasterID, so that copy fails inside the try and the
				// stored key is kept.
				foreach (PropertyInfo pi in ti.GetProperties())
				{
					try
					{
						pi.SetValue(i, tMData.GetProperty(pi.Name).GetValue(MData, null), null);
					}
					catch
					{
					}
				}
				_context.SaveChanges();
			}
		}

		public void DeleteModifiers(string _Modifier)
		{
			using (efProvided _context = cls_Provided.GetEntity(false,false,false))
			{
                ProvidedServer.Modifiers x = _context.Modifiers.Where(p => p.Modifier == _Modifier).First();

                _context.Modifiers.Remove(x);
				_context.SaveChanges();
			}
		}

		public IEnumerable<clsModifiersData> GetModifiers()
		{
			using (efProvided _context = cls_Provided.GetEntity(false,false,false))
			{
                IQueryable<ProvidedServer.Modifiers> modifiers = _context.Modifiers.Select(p => p);

				int i = 0;
				clsModifiersData[] _out = new clsModifiersData[modifiers.Count()];
                foreach (ProvidedServer.Modifiers _m in modifiers)
				{
                    _out[i] = _m.CopyProperties<clsModifiersData, ProvidedServer.Modifiers>(true);
					i += 1;
				}
				return _out.AsEnumerable();
			}
		}

		public IEnumerable<clsModifiersData> GetModifiers(DateTime _Date)
		{
			using (efProvided _context = cls_Provided.GetEntity(false,false,false))
			{
                // The range test is inclusive at both ends, so a code whose EndDate equals _Date
                // is still returned.
                IQueryable<ProvidedServer.Modifiers> modifiers = _context.Modifiers.Where(p => p.BeginDate <= _Date && p.EndDate >= _Date);

				int i = 0;
				clsModifiersData[] _out = new clsModifiersData[modifiers.Count()];
                foreach (ProvidedServer.Modifiers _m in modifiers)
				{
                    _out[i] = _m.CopyProperties<clsModifiersData, ProvidedServer.Modifiers>(true);
					i += 1;
				}
				return _out.AsEnumerable();
			}
		}

		/// <summary>
		/// For each code in the table, either extends last year's row by one year or inserts a new
		/// row covering the whole of _Year. Each row is saved as it is processed.
		/// </summary>
		public void AddModifiers(DataTable dt_NewModifiers, string _Year)
		{
			using (efProvided _context = cls_Provided.GetEntity(false,false,false))
			{
				string currentCode = "";
				// For _Year Y, TestDate is 31 Dec of Y-1, and the new range runs from 1 Jan Y to
				// 31 Dec Y.
				DateTime TestDate = new DateTime(_Year.ToInteger() - 1, 12, 31);
				DateTime endDate = new DateTime(_Year.ToInteger(), 12, 31);
				DateTime beginDate = new DateTime(_Year.ToInteger(), 1, 1);
				IQueryable<ProvidedServer.Modifiers> query;

				foreach (DataRow dr in dt_NewModifiers.Rows)
				{
					// Read outside the try, so the table must have a Modifier column, or the
					// indexer throws and stops the loop.
					currentCode = dr["Modifier"].ToString();
					try
					{
						query = _context.Modifiers.Where(f => f.Modifier == currentCode && f.EndDate == TestDate);
						// A row ending on TestDate gets EndDate plus one year, so 31 Dec of Y-1
						// becomes 31 Dec of Y. Its Description is left as stored.
						query.First().EndDate = query.First().EndDate.Value.AddYears(1);
					}
					catch
					{
						// Reached when First finds no row ending on TestDate. The new row takes
						// its code and Description from the table row and gets a fresh MasterID.
						ProvidedServer.Modifiers _m = new ProvidedServer.Modifiers();
						_m.MasterID = System.Guid.NewGuid().ToString("N");
						_m.Modifier = dr["Modifier"].ToString();
						_m.BeginDate = beginDate;
						_m.EndDate = endDate;
						_m.Description = dr["Description"].ToString();
						_context.Modifiers.Add(_m);
					}
					// Saving per row means earlier rows stay saved if a later one throws. If a
					// code appears twice in the table, the second occurrence finds no row ending
					// on TestDate, because that row was already extended or inserted, so another
					// row is inserted.
					_context.SaveChanges();
				}
			}
		}
	}
}
