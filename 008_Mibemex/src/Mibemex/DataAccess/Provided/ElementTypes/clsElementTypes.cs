/*
 * Adds, updates, deletes and lists element type rows, opening one Entity Framework context from
 * the shared clsProvided per call. Add and update copy same-named properties from
 * clsElementTypesData onto the entity with reflection, swallowing failures per property. Update
 * and delete find the row by ElementTypesID.
 */
namespace Mibemex.DataAccess.Provided.ElementTypes
{
	using System;
	using System.Collections.Generic;
	using System.Linq;

	internal class clsElementTypes
	{
		private clsProvided cls_Provided;

		//ctor
		public clsElementTypes(clsProvided _Provided)
		{
			cls_Provided = _Provided;
		}

		/// <summary>
		/// To add an Elemnt
		/// </summary>
		/// <param name="ETData"></param>
		public void AddElementTypes(clsElementTypesData ETData)
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				ProvidedServer.ElementTypes newET = new ProvidedServer.ElementTypes();
				Type et = newET.GetType();
				Type pt = ETData.GetType();
				foreach (var pi in et.GetProperties())
				{
					// An entity property named ElementTypes, if present and settable as a string,
					// receives a new GUID in "N" form (32 hex digits); any failure leaves it
					// unset.
					if (pi.Name == "ElementTypes")
					{
						try
						{
							pi.SetValue(newET, Guid.NewGuid().ToString("N"), null);
						}
						catch { }
						continue;
					}
					try
					{
						pi.SetValue(newET, pt.GetProperty(pi.Name).GetValue(ETData), null);
					}
					catch { }

				}
				efProvided.ElementTypes.Add(newET);
				efProvided.SaveChanges();
			}
		}
		/// <summary>
		/// To update an element
		/// </summary>
		/// <param name="ETData"></param>
		public void UpdateElementTypes(clsElementTypesData ETData)
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				// First throws InvalidOperationException when no row has this ID; entity
				// properties without a same-named data property keep their stored values.
				var thisET = efProvided.ElementTypes.Where(p => p.ElementTypesID == ETData.ElementTypesID).First();
				Type et = thisET.GetType();
				Type pt = ETData.GetType();
				foreach (var pi in et.GetProperties())
				{
					try
					{
						pi.SetValue(thisET, pt.GetProperty(pi.Name).GetValue(ETData), null);
					}
					catch { }
				}
				efProvided.SaveChanges();
			}
		}

		/// <summary>
		/// To Delete an Element
		/// </summary>
		/// <param name="_ElementTypesID"></param>
		public void DeleteElementTypes(int _ElementTypesID)
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				// First throws when the ID is missing, so nothing is removed or saved in that
				// case.
				ProvidedServer.ElementTypes thisET = efProvided.ElementTypes.Where(p => p.ElementTypesID == _ElementTypesID).First();
				efProvided.ElementTypes.Remove(thisET);
				efProvided.SaveChanges();
			}
		}

		/// <summary>
		/// To get the list of Elements from the database
		/// </summary>
		/// <returns></returns>
		public IEnumerable<clsElementTypesData> GetElementTypes()
		{
			using (ProvidedServer.efProvided efProvided = cls_Provided.GetEntity())
			{
				var resultSet = efProvided.ElementTypes.Select(p => p);

				// Count() runs its own query before the foreach runs another, and an empty table
				// gives an empty array rather than null.
				clsElementTypesData[] result = new clsElementTypesData[resultSet.Count()];
				int rowCount = 0;
				foreach (var aLine in resultSet)
				{
					result[rowCount] = DataConversion.CopyProperties<clsElementTypesData, ProvidedServer.ElementTypes>(aLine, true);
					rowCount++;
				}
				return result.AsEnumerable();
			}
		}


	}
}
