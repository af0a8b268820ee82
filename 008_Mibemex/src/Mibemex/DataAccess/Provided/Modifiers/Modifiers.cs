/*
 * Public facade for modifier codes. It forwards add, update, delete, a full list and a
 * date-filtered list to the internal clsModifiers. clsModifiersData carries the values, and the
 * Modifier string itself is the key used for update and delete.
 */
using System;
using System.Collections.Generic;
using ProvidedServer;
using Mibemex.DataAccess.Provided.Modifiers;

namespace Mibemex.DataAccess.Provided.Modifiers
{
	public class clsModifiersData
	{
		public string Modifier { get; set; }
		public string Description { get; set; }
		public DateTime BeginDate { get; set; }
		public DateTime EndDate { get; set; }
	}

	public class Modifiers
	{
		private clsProvided cls_Provided;
		private clsModifiers cls_Modifiers;

		public Modifiers()
		{
			cls_Provided = new clsProvided();
			cls_Modifiers = new clsModifiers(cls_Provided);
		}

		public void AddModifiers(clsModifiersData MData)
		{
			cls_Modifiers.AddModifiers(MData);
		}

		public void UpdateModifiers(clsModifiersData MData)
		{
			cls_Modifiers.UpdateModifiers(MData);
		}

		/// <summary>
		/// Deletion is by code: the worker removes the first row whose Modifier equals this string.
		/// </summary>
		public void DeleteModifiers(string _Modifier)
		{
			cls_Modifiers.DeleteModifiers(_Modifier);
		}

		public IEnumerable<clsModifiersData> GetModifiers()
		{
			return cls_Modifiers.GetModifiers();
		}

		public IEnumerable<clsModifiersData> GetModifiers(DateTime _Date)
		{
			return cls_Modifiers.GetModifiers(_Date);
		}
	}
}
